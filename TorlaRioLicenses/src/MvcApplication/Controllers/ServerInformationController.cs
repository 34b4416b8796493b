/*
 * Returns the full ServerInformation from Repository.Instance.GetServerInfo unchanged, unlike
 * LicenseInformationController, which copies only two of its fields.
 */
using System.Net.Http;
using System.Web.Http;
using TorlaRio.Licenses.MvcApplication.Models;

namespace TorlaRio.Licenses.MvcApplication.Controllers
{
    public class ServerInformationController : ApiController
    {
        public ServerInformation Get()
        {
            return TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.GetServerInfo();
        }
    }
}
