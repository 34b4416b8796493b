/*
 * Plain data holder for details of the license server, with no behaviour of its own. It carries a
 * license count, two dates, a company name, a system key and a version. It also has a validity
 * flag paired with a text reason.
 */
using System;

namespace TorlaRio.Licenses.MvcApplication.Models
{
    public class ServerInformation
    {
        #region Properties

        public int NumberOfLicenses
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }

        public DateTime ExpiryDate
        {
            get;
            set;
        }

        public string CompanyName
        {
            get;
            set;
        }

        public string SystemKey
        {
            get;
            set;
        }

        public string Version
        {
            get;
            set;
        }

        public bool IsValid
        {
            get;
            set;
        }

        /// <summary>
        /// Set independently of IsValid; nothing here keeps the two consistent.
        /// </summary>
        public string InvalidReason
        {
            get;
            set;
        }

        #endregion
    }
}
