/*
 * Returns a reduced view of the server information: only CompanyName and ExpiryDate are copied
 * from Repository.Instance.GetServerInfo into a fresh LicenseInformation, so no other server
 * fields reach the client.
 */
using TorlaRio.Licenses.Models;
using System.Web.Http;

namespace TorlaRio.Licenses.MvcApplication.Controllers
{
    public class LicenseInformationController : ApiController
    {
        public LicenseInformation Get()
        {
            var info = TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.GetServerInfo();

            var licenseInformation = new LicenseInformation();
            licenseInformation.CompanyName = info.CompanyName;
            licenseInformation.ExpiryDate = info.ExpiryDate;

            return licenseInformation;
        }
    }
}
