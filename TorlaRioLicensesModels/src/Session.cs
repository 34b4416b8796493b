using System;
using System.Runtime.Serialization;

namespace TorlaRio.Licenses.Models
{
    /// <summary>
    /// Eine Sitzung zwischen Benutzer und Anwendung.
    /// </summary>
    [DataContract]
    public class Session
    {
        /// <summary>
        /// Die vom Applicationsserver an jede Anfrage zurück gegebene Sitzungsnummer.
        /// </summary>
        [DataMember]
        [StandardKey(KeyName = "Id")]
        public string SessionId { get; set; }

        /// <summary>
        /// Der vom Benutzer im Client eingegebene Benutzername.
        /// </summary>
        [DataMember]
        [StandardKey(KeyName = "UserId")]
        public string UserId { get; set; }

        /// <summary>
        /// Der vom Applicationsserver mit der Signatur geprüfte Zeistempel.
        /// </summary>
        [DataMember]
        public DateTime RequestTime { get; set; }

        /// <summary>
        /// Der Name des Rechners, auf dem der Client läuft.
        /// </summary>
        [DataMember]
        public string System { get; set; }

        /// <summary>
        /// true if license info needs no checking
        /// </summary>
        [DataMember]
        public bool AllowOffline { get; set; }

        /// <summary>
        /// Die (verschlüsselte) Signatur, die den Anfragezeitpunkt enthält.
        /// </summary>
        [DataMember]
        public string Signature { get; set; }
    }
}
