using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorlaRio.Licenses.Models;
using TorlaRio.Licenses.MvcApplication.Domain;
using TorlaRio.Licenses.MvcServer;
using TorlaRio.Licenses.MvcServer.Domain;
using Xunit;

namespace TorlaRio.Licenses.Tests
{
    public class RepositoryTests
    {
        // A licence given while the server was licensed: a stored movement, as the server itself writes it.
        internal static string StoreLicenses(string dataFolder, params string[] userIds)
        {
            IMovementPersister persister = new MovementController(Path.Combine(dataFolder, "Movements"));
            foreach (string userId in userIds)
                persister.PersistMovement(MovementType.Create, new License { Id = "lic-" + userId, UserId = userId });
            return dataFolder;
        }

        static string NewDataFolder(params string[] userIds)
        {
            return StoreLicenses(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), userIds);
        }

        static string Errors(Action<List<ApplicationError>> action)
        {
            var errorList = new List<ApplicationError>();
            action(errorList);
            return string.Join(",", errorList.Select(error => error.Key.Replace("Licenses.Server.", "")));
        }

        [Fact]
        public void NewSessionsFollowTheRules()
        {
            var repository = new Repository(NewDataFolder("anna"));

            Assert.Equal(ErrorCodes.NewSessionHasId, Errors(e => repository.RequestNewSession(new Session { UserId = "anna", SessionId = "x" }, e)));
            Assert.Equal(ErrorCodes.IdMissing, Errors(e => repository.RequestNewSession(new Session(), e)));
            Assert.Equal(ErrorCodes.NoMoreLicenses, Errors(e => repository.RequestNewSession(new Session { UserId = "bert" }, e)));

            var session = new Session { UserId = "anna", System = "pc" };
            Assert.Equal("", Errors(e => repository.RequestNewSession(session, e)));
            Assert.NotNull(session.SessionId);
            Assert.Equal("pc", repository.GetLicenseForUser("anna").LastSessionSystem);
            Assert.Equal(ErrorCodes.LicenseInUse, Errors(e => repository.RequestNewSession(new Session { UserId = "anna" }, e)));
        }

        [Fact]
        public void HeartbeatUpdatesAKnownSession()
        {
            string dataFolder = NewDataFolder("anna");
            var repository = new Repository(dataFolder);
            Assert.Equal(ErrorCodes.SessionIdMissing, Errors(e => repository.UpdateSession(new Session(), e)));
            Assert.Equal(ErrorCodes.ResourceNotFound, Errors(e => repository.UpdateSession(new Session { SessionId = "x" }, e)));

            var session = new Session { UserId = "anna" };
            repository.RequestNewSession(session, new List<ApplicationError>());
            var requestTime = new DateTime(2026, 12, 18, 10, 0, 0);
            Assert.Equal("", Errors(e => repository.UpdateSession(new Session { SessionId = session.SessionId, RequestTime = requestTime }, e)));

            Movement stored = new MovementController(Path.Combine(dataFolder, "Movements")).GetMovements().Last();
            Assert.Equal(MovementType.Update, stored.MovementType);
            Assert.Equal(requestTime, stored.Session.Session.RequestTime);
        }

        [Fact]
        public void StateOutlivesARestart()
        {
            string dataFolder = NewDataFolder("anna");
            var session = new Session { UserId = "anna" };
            using (var repository = new Repository(dataFolder))
            {
                Assert.Equal(ErrorCodes.IdMissing, Errors(e => repository.UpdateLicense(new License(), e)));
                Assert.Equal(ErrorCodes.ResourceNotFound, Errors(e => repository.UpdateLicense(new License { Id = "x" }, e)));
                Assert.Equal("", Errors(e => repository.UpdateLicense(new License { Id = "lic-anna", AllowOffline = true }, e)));
                repository.RequestNewSession(session, new List<ApplicationError>());
                Assert.True(session.AllowOffline);

                repository.CreateLockedUser("bert");
                Assert.True(repository.DeleteLockedUser(repository.CreateLockedUser("carl").Id));
            }

            using (var repository = new Repository(dataFolder))
            {
                Assert.True(repository.GetLicense("lic-anna").AllowOffline);
                Assert.Equal("bert", repository.GetLockedUsers().Single().UserId);
                Assert.Equal(ErrorCodes.LicenseInUse, Errors(e => repository.RequestNewSession(new Session { UserId = "anna" }, e)));
                Assert.True(repository.DeleteSession(session.SessionId));
            }

            // An update that moves the licence to another user leaves no entry under the former one.
            IMovementPersister persister = new MovementController(Path.Combine(dataFolder, "Movements"));
            persister.PersistMovement(MovementType.Update, new License { Id = "lic-anna", UserId = "dora" });
            var reloaded = new Repository(dataFolder);
            Assert.Null(reloaded.GetLicenseForUser("anna"));
            Assert.Equal("lic-anna", reloaded.GetLicenseForUser("dora").Id);
        }

        [Fact]
        public void ServerLicenceNamesTheFirstCheckThatFailed()
        {
            string dataFolder = NewDataFolder();
            var repository = new Repository(dataFolder);
            Assert.Equal("Die Serverlizenz fehlt.", repository.GetServerInfo().InvalidReason);

            string systemKey = repository.GetServerInfo().SystemKey;
            var license = new ServerLicense { NumberOfLicenses = 5, Date = DateTime.Today.AddDays(-1), ExpiryDate = DateTime.Today.AddDays(1), SystemKey = "other" };
            Assert.Equal("Die Serverlizenz gehört zu einem anderen Server.", Reason(repository, dataFolder, license));

            license.SystemKey = systemKey;
            license.ExpiryDate = DateTime.Today.AddDays(-1);
            Assert.Equal("Die Serverlizenz ist heute nicht gültig.", Reason(repository, dataFolder, license));

            license.ExpiryDate = DateTime.Today.AddDays(1);
            license.Signature = Convert.ToBase64String(new byte[256]);
            Assert.Equal("Die Signatur der Serverlizenz ist ungültig.", Reason(repository, dataFolder, license));
            license.Signature = "no signature";
            Assert.Equal("Die Signatur der Serverlizenz ist ungültig.", Reason(repository, dataFolder, license));

            // An invalid licence gives no seats, whatever number it names.
            Assert.Equal(5, repository.GetServerInfo().NumberOfLicenses);
            Assert.Equal(ErrorCodes.NoMoreLicenses, Errors(e => repository.CreateLicenseForUser("anna", e)));
        }

        static string Reason(Repository repository, string dataFolder, ServerLicense license)
        {
            XmlSerializeHelper.StreamObjectAndClose(File.Create(Path.Combine(dataFolder, "ServerLicense.xml")), license);
            var info = repository.GetServerInfo();
            Assert.False(info.IsValid);
            return info.InvalidReason;
        }
    }
}
