using System;

namespace TorlaRio.Licenses.Models
{
    /// <summary>
    /// Rückgabewert des GetInformation.
    /// </summary>
    public class LicenseInformation
    {
        /// <summary>
        /// Das Ablaufdatum des Lizernzschlüssels.
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Der Name der Firma des Applicationsservers.
        /// </summary>
        public string CompanyName { get; set; }
    }
}
