namespace TorlaRio.Licenses.Models
{
    /// <summary>
    /// Die Fehlerkennungen der Serveranwendung.
    /// </summary>
    public class ErrorCodes
    {
        /// <summary>
        /// Ein nicht geplanter Fehler.
        /// </summary>
        public const string InternalError = "InternalError";

        /// <summary>
        /// Die Lizenz ist im Moment von einem anderen Benutzer belegt.
        /// </summary>
        public const string LicenseInUse = "LicenseInUse";

        /// <summary>
        /// Die Lizenzverwaltung hat keine Lizenzen mehr.
        /// </summary>
        public const string NoMoreLicenses = "NoMoreLicenses";

        /// <summary>
        /// Beim Starten einer neuen Sitzung wurde fälschlicherweise eine Sitzungskennung mitgegeben.
        /// </summary>
        public const string NewSessionHasId = "NewSessionHasId";

        /// <summary>
        /// Bei einer neuen Anfrage wurde keine Sitzungskennung mitgegeben.
        /// </summary>
        public const string SessionIdMissing = "SessionIdMissing";

        /// <summary>
        /// Die Sitzung (Session) ist auf dem Server nicht bekannt.
        /// </summary>
        public const string ResourceNotFound = "ResourceNotFound";

        /// <summary>
        /// Die Anwendung akzeptiert die vom Server gegebene Signatur nicht.
        /// </summary>
        public const string LicenseDenied = "LicenseDenied";

        /// <summary>
        /// Die Signatur ist nicht korrekt.
        /// </summary>
        public const string InvalidSignature = "InvalidSignature";

        /// <summary>
        /// Die Signatur wird nicht vom gewünschten Server nicht anerkannt.
        /// </summary>
        public const string InvalidServer = "InvalidServer";

        /// <summary>
        /// Ein notwendiges Objekt ist nicht definiert worden.
        /// </summary>
        public const string IdMissing = "IdMissing";

        /// <summary>
        /// Als letzter Versuch wird eine evtl dangling session trotz Besetzung der benötigten Lizenz gelöscht.
        /// Es wurde aber die Maximalanzahl der Löschversuche überschritten.
        /// </summary>
        public const string MaxDeleteCountReached = "MaxDeleteCountReached";
    }
}
