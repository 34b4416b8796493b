/*
 * Declares the data-access contract that the MVC application uses for sessions, licenses, locked
 * users and server information. Several create and update calls take a caller-supplied list of
 * ApplicationError alongside their input. Being IDisposable, an implementation should be disposed
 * by whoever creates it.
 */
using System;
using System.Collections.Generic;
using TorlaRio.Licenses.Models;

namespace TorlaRio.Licenses.MvcApplication.Models
{
    public interface IRepository : IDisposable
    {
        /// <summary>
        /// Session operations return nothing; any outcome beyond the passed session must come
        /// through the error list.
        /// </summary>
        void RequestNewSession(Session sessionRequest, List<ApplicationError> errorList);
        void UpdateSession(Session sessionRequest, List<ApplicationError> errorList);
        bool DeleteSession(string id);

        License[] GetLicenses();
        License CreateLicenseForUser(string userId, List<ApplicationError> errorList);
        License GetLicense(string id);
        License GetLicenseForUser(string userId);
        void UpdateLicense(License license, List<ApplicationError> errorList);
        bool DeleteLicense(string id);

        LockedUser CreateLockedUser(string userId);
        LockedUser[] GetLockedUsers();
        LockedUser GetLockedUser(string id);
        LockedUser GetLockedUserByUser(string userId);
        bool DeleteLockedUser(string id);

        /// <summary>
        /// Takes no user, so the answer cannot depend on any particular user.
        /// </summary>
        bool CanUnlockUser();

        ServerInformation GetServerInfo();
    }
}
