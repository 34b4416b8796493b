/*
 * Exposes the license store over Web API: it lists all licenses, issues one license per user and
 * deletes a license by id. Each action calls Repository.Instance and maps the repository's result
 * onto an HTTP status.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using TorlaRio.Licenses.Models;
using System.Web.Http;
using TorlaRio.Licenses.MvcApplication.Models;

namespace TorlaRio.Licenses.MvcApplication.Controllers
{
    public partial class LicensesController : ApiController
    {
        public IEnumerable<License> Get()
        {
            return TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.GetLicenses();
        }
        
        public HttpResponseMessage Post([FromBody] License license)
        {
            IRepository repository = TorlaRio.Licenses.MvcServer.Domain.Repository.Instance;

            // A user may hold only one license, so an existing one yields 409 Conflict before
            // anything is created.
            License userLicense = repository.GetLicenseForUser(license.UserId);

            if (userLicense != null)
                return this.Request.CreateResponse(HttpStatusCode.Conflict);

            List<ApplicationError> errorList = new List<ApplicationError>();
            userLicense = repository.CreateLicenseForUser(license.UserId, errorList);

            // A null result with an empty error list becomes 304 Not Modified, and a null result
            // with errors is handed to CreateErrorResponse.
            if (userLicense == null)
                if (errorList.Count == 0)
                    return this.Request.CreateResponse(HttpStatusCode.NotModified);
                else
                    return CreateErrorResponse(errorList);

            HttpResponseMessage response = this.Request.CreateResponse(HttpStatusCode.Created);
            // The Location header points at the new resource; for example, id abc gives
            // /api/licenses/abc.
            response.Headers.Add(HttpResponseHeader.Location.ToString(),
                "/api/licenses/" + userLicense.Id);

            return response;
        }

        public HttpResponseMessage Delete(string id)
        {
            if (TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.DeleteLicense(id))
            {
                return this.Request.CreateResponse(HttpStatusCode.OK);
            }
            else
                return this.Request.CreateResponse(HttpStatusCode.NotFound);
        }
    }
}
