namespace TorlaRio.Licenses.Models
{
    /// <summary>
    /// Fehlertyp für die Applikation.
    /// </summary>
    public class ApplicationError
    {
        /// <summary>
        /// Der ursprüngliche Konstruktor.
        /// </summary>
        /// <param name="key">Eindeutiger, nur für die Serveranwendung!, gültiger Shlüssel.</param>
        /// <param name="text">Text für den Benutzer.</param>
        public ApplicationError(string key, string text)
        {
            Key = "Licenses.Server." + key;
            Text = text;
        }

        /// <summary>
        /// Der vom WCF verlangte Konstruktor.
        /// </summary>
        public ApplicationError() { }

        /// <summary>
        /// Die Fehlerkennung.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Der Fehlertext für den Benutzer.
        /// </summary>
        public string Text { get; set; }
    }
}
