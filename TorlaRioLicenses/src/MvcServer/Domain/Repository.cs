using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using TorlaRio.Licenses.Models;
using TorlaRio.Licenses.MvcApplication.Domain;
using TorlaRio.Licenses.MvcApplication.Models;

namespace TorlaRio.Licenses.MvcServer.Domain
{
    /// <summary>
    /// Der Zustand des Lizenzservers: Lizenzen, Sitzungen und gesperrte Benutzer, aus dem Bewegungsjournal wiederhergestellt.
    /// </summary>
    public class Repository : IRepository
    {
        /// <summary>
        /// Der öffentliche Schlüssel des Lizenzgebers, gegen den die Signatur der Serverlizenz geprüft wird.
        /// </summary>
        const string IssuerPublicKey = "<RSAKeyValue><Modulus>oC9oBjMTB6KgEoQJUCaN0q9u+iFoYOB3AXJRDg4c5Yi8dr/EtVI5u9+gQcY7bv/Lj8z7r5YbYUlvzAiXuFnPRk41PJlhTfhD9QkDfY6JPoCGzlb5GLXRTOndPKR8waAST1DZxbsxVeMu0FOdzFHL2cyGsCa+X5d6EMQCnNlG21osrenttKghlA8LXpePciRjXvy1PEu9xHbY2H8B2RSNND3Mb4gGXg5hrUdTgmdwEeu6Z7Uj1HBMbD+MZXk/D26D/b+DNo/7VIFEFumZSwcNwbMNRE8CvmR+p/1F3jM8Kl3OEyoPPH/IG6D4lrzGFmDeu/bAKG4Y3WGPedTh8ePmQw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        static readonly Lazy<Repository> _instance = new Lazy<Repository>(
            () => new Repository(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data")));

        readonly object _lock = new object();
        readonly string _dataFolder;
        readonly EntityCollection<License> _licenses;
        readonly EntityCollection<PersistedSession> _sessions;
        readonly EntityCollection<LockedUser> _lockedUsers;

        public Repository(string dataFolder)
        {
            _dataFolder = dataFolder;
            var movementController = new MovementController(Path.Combine(dataFolder, "Movements"));
            _licenses = new EntityCollection<License>(movementController);
            _sessions = new EntityCollection<PersistedSession>(movementController);
            _lockedUsers = new EntityCollection<LockedUser>(movementController);

            foreach (Movement movement in movementController.GetMovements())
                if (!_licenses.ProcessMovement(movement.MovementType, movement)
                    && !_sessions.ProcessMovement(movement.MovementType, movement))
                    _lockedUsers.ProcessMovement(movement.MovementType, movement);
        }

        /// <summary>
        /// Das Repository der Webanwendung über ihrem Ordner App_Data.
        /// </summary>
        public static Repository Instance
        {
            get { return _instance.Value; }
        }

        #region Sessions

        public void RequestNewSession(Session sessionRequest, List<ApplicationError> errorList)
        {
            lock (_lock)
            {
                if (sessionRequest.SessionId != null)
                {
                    errorList.Add(new ApplicationError(ErrorCodes.NewSessionHasId, "Eine neue Sitzung darf keine Sitzungskennung haben."));
                    return;
                }

                License license = GetLicenseForUser(sessionRequest.UserId) ?? CreateLicenseForUser(sessionRequest.UserId, errorList);
                if (license == null)
                    return;

                if (_sessions.GetByUser(sessionRequest.UserId) != null)
                {
                    errorList.Add(new ApplicationError(ErrorCodes.LicenseInUse, "Die Lizenz des Benutzers ist schon in einer anderen Sitzung belegt."));
                    return;
                }

                sessionRequest.AllowOffline = license.AllowOffline;
                license.LastSessionStart = DateTime.Now;
                license.LastSessionSystem = sessionRequest.System;
                _licenses.Add(license);
                _sessions.Add(new PersistedSession { Session = sessionRequest, LastHeartBeat = DateTime.Now });
            }
        }

        public void UpdateSession(Session sessionRequest, List<ApplicationError> errorList)
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty(sessionRequest.SessionId))
                {
                    errorList.Add(new ApplicationError(ErrorCodes.SessionIdMissing, "Die Sitzungskennung fehlt."));
                    return;
                }

                PersistedSession persistedSession = _sessions.GetById(sessionRequest.SessionId);
                if (persistedSession == null)
                {
                    errorList.Add(new ApplicationError(ErrorCodes.ResourceNotFound, "Die Sitzung ist auf dem Server nicht bekannt."));
                    return;
                }

                persistedSession.LastHeartBeat = DateTime.Now;
                persistedSession.Session.RequestTime = sessionRequest.RequestTime;
                _sessions.Add(persistedSession);
            }
        }

        public bool DeleteSession(string id)
        {
            return Delete(_sessions, id);
        }

        #endregion

        #region Licenses

        public License[] GetLicenses()
        {
            lock (_lock)
                return _licenses.GetAllEntities();
        }

        public License CreateLicenseForUser(string userId, List<ApplicationError> errorList)
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty(userId))
                {
                    errorList.Add(new ApplicationError(ErrorCodes.IdMissing, "Der Benutzer fehlt."));
                    return null;
                }

                ServerInformation serverInfo = GetServerInfo();
                if (_licenses.Count >= (serverInfo.IsValid ? serverInfo.NumberOfLicenses : 0))
                {
                    errorList.Add(new ApplicationError(ErrorCodes.NoMoreLicenses, "Die Lizenzverwaltung hat keine Lizenzen mehr."));
                    return null;
                }

                var license = new License { UserId = userId };
                _licenses.Add(license);
                return license;
            }
        }

        public License GetLicense(string id)
        {
            lock (_lock)
                return Find(_licenses.GetById, id);
        }

        public License GetLicenseForUser(string userId)
        {
            lock (_lock)
                return Find(_licenses.GetByUser, userId);
        }

        public void UpdateLicense(License license, List<ApplicationError> errorList)
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty(license.Id))
                {
                    errorList.Add(new ApplicationError(ErrorCodes.IdMissing, "Die Lizenzkennung fehlt."));
                    return;
                }

                License persistedLicense = _licenses.GetById(license.Id);
                if (persistedLicense == null)
                {
                    errorList.Add(new ApplicationError(ErrorCodes.ResourceNotFound, "Die Lizenz ist auf dem Server nicht bekannt."));
                    return;
                }

                persistedLicense.AllowOffline = license.AllowOffline;
                _licenses.Add(persistedLicense);
            }
        }

        public bool DeleteLicense(string id)
        {
            return Delete(_licenses, id);
        }

        #endregion

        #region Locked users

        public LockedUser CreateLockedUser(string userId)
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty(userId))
                    return null;

                var lockedUser = new LockedUser { UserId = userId };
                _lockedUsers.Add(lockedUser);
                return lockedUser;
            }
        }

        public LockedUser[] GetLockedUsers()
        {
            lock (_lock)
                return _lockedUsers.GetAllEntities();
        }

        public LockedUser GetLockedUser(string id)
        {
            lock (_lock)
                return Find(_lockedUsers.GetById, id);
        }

        public LockedUser GetLockedUserByUser(string userId)
        {
            lock (_lock)
                return Find(_lockedUsers.GetByUser, userId);
        }

        public bool DeleteLockedUser(string id)
        {
            return Delete(_lockedUsers, id);
        }

        public bool CanUnlockUser()
        {
            bool canUnlockUser;
            bool.TryParse(ConfigurationManager.AppSettings["CanUnlockUser"], out canUnlockUser);
            return canUnlockUser;
        }

        #endregion

        #region Server license

        public ServerInformation GetServerInfo()
        {
            var serverInfo = new ServerInformation
            {
                SystemKey = GetSystemKey(),
                Version = typeof(Repository).Assembly.GetName().Version.ToString()
            };
            string path = Path.Combine(_dataFolder, "ServerLicense.xml");

            lock (_lock)
            {
                if (!File.Exists(path))
                {
                    serverInfo.InvalidReason = "Die Serverlizenz fehlt.";
                    return serverInfo;
                }

                ServerLicense serverLicense;
                using (var stream = File.OpenRead(path))
                    serverLicense = XmlSerializeHelper.GetObjectFromStream<ServerLicense>(stream);

                serverInfo.NumberOfLicenses = serverLicense.NumberOfLicenses;
                serverInfo.Date = serverLicense.Date;
                serverInfo.ExpiryDate = serverLicense.ExpiryDate;
                serverInfo.CompanyName = serverLicense.CompanyName;

                if (serverLicense.SystemKey != serverInfo.SystemKey)
                    serverInfo.InvalidReason = "Die Serverlizenz gehört zu einem anderen Server.";
                else if (DateTime.Today < serverLicense.Date || DateTime.Today > serverLicense.ExpiryDate)
                    serverInfo.InvalidReason = "Die Serverlizenz ist heute nicht gültig.";
                else if (!HasValidSignature(serverLicense))
                    serverInfo.InvalidReason = "Die Signatur der Serverlizenz ist ungültig.";

                serverInfo.IsValid = serverInfo.InvalidReason == null;
                return serverInfo;
            }
        }

        static string GetSystemKey()
        {
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "");
        }

        static bool HasValidSignature(ServerLicense serverLicense)
        {
            string text = string.Join("|", serverLicense.NumberOfLicenses, serverLicense.Date.ToString("o"),
                serverLicense.ExpiryDate.ToString("o"), serverLicense.CompanyName, serverLicense.SystemKey);

            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(IssuerPublicKey);
                try
                {
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(text), "SHA256", Convert.FromBase64String(serverLicense.Signature ?? ""));
                }
                catch (FormatException)
                {
                    return false;
                }
            }
        }

        #endregion

        static T Find<T>(Func<string, T> lookup, string key) where T : class
        {
            return string.IsNullOrEmpty(key) ? null : lookup(key);
        }

        bool Delete<T>(EntityCollection<T> collection, string id) where T : class
        {
            lock (_lock)
            {
                T entity = Find(collection.GetById, id);
                if (entity == null)
                    return false;

                collection.Delete(entity);
                return true;
            }
        }

        public void Dispose()
        {
            _licenses.Dispose();
            _sessions.Dispose();
            _lockedUsers.Dispose();
        }
    }
}
