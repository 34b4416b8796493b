using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using TorlaRio.Licenses.Models;

namespace TorlaRio.Licenses.MvcApplication.Controllers
{
    public partial class LicensesController
    {
        HttpResponseMessage CreateErrorResponse(List<ApplicationError> errorList)
        {
            return errorList.Count == 0 ? null : this.Request.CreateResponse(HttpStatusCode.BadRequest, errorList);
        }
    }

    public partial class SessionsController
    {
        HttpResponseMessage CreateErrorResponse(List<ApplicationError> errorList)
        {
            return errorList.Count == 0 ? null : this.Request.CreateResponse(HttpStatusCode.BadRequest, errorList);
        }
    }
}
