using System;

namespace TorlaRio.Licenses.Models
{
    /// <summary>
    /// Die Eigenschaften einer Lizenz.
    /// </summary>
    public class License
    {
        /// <summary>
        /// Die Identifikation im Client.
        /// </summary>
        [StandardKey(KeyName = "Id")]
        public string Id { get; set; }

        /// <summary>
        /// Der letzte Benutzer, der diese Lizenz besetzt hat.
        /// </summary>
        [StandardKey(KeyName = "UserId")]
        public string UserId { get; set; }

        /// <summary>
        /// Der Anfang des letzten Besetzens.
        /// </summary>
        public DateTime LastSessionStart { get; set; }

        /// <summary>
        /// Der Rechnername im Client.
        /// </summary>
        public string LastSessionSystem { get; set; }

        /// <summary>
        /// allow usage without checking signatures
        /// </summary>
        public bool AllowOffline { get; set; }
    }
}
