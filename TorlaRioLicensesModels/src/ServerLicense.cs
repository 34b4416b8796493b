using System;

namespace TorlaRio.Licenses.Models
{
    /// <summary>
    /// The server license provides the information about the license allocated for this server.
    /// </summary>
    public class ServerLicense
    {        
        /// <summary>
        /// The number of possible parallel requests.
        /// </summary>
        public int NumberOfLicenses { get; set; }

        /// <summary>
        /// The date that the license is valid from.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// The date that the license is valid to.
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// The name of the company that is linked to the license.
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// The system key that was used to generate the license key.
        /// </summary>
        public string SystemKey { get; set; }

        /// <summary>
        /// The generated signature of the above information.
        /// </summary>
        public string Signature { get; set; }           
    }
}
