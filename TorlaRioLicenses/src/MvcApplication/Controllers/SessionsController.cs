/*
 * Manages client sessions over Web API: it opens a session, updates it and ends it by id. Post and
 * Put collect repository problems in an error list and turn that list into a response through
 * CreateErrorResponse.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using System.Web.Http;
using TorlaRio.Licenses.MvcApplication.Models;
using TorlaRio.Licenses.Models;

namespace TorlaRio.Licenses.MvcApplication.Controllers
{
    public partial class SessionsController : ApiController
    {
        public HttpResponseMessage Post([FromBody] Session session)
        {
            List<ApplicationError> errorList = new List<ApplicationError>();
            
            TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.RequestNewSession(session, errorList);

            // When CreateErrorResponse yields null, the same session instance passed to
            // RequestNewSession is returned with 200 OK, so any fields the repository filled in
            // reach the client.
            return CreateErrorResponse(errorList) ??
                this.Request.CreateResponse<Session>(HttpStatusCode.OK, session);
        }

        public HttpResponseMessage Put(string id, [FromBody] Session session)
        {
            List<ApplicationError> errorList = new List<ApplicationError>();

            TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.UpdateSession(session, errorList);

            return CreateErrorResponse(errorList) ?? this.Request.CreateResponse(HttpStatusCode.OK);
        }
        
        public HttpResponseMessage Delete(string id)
        {
            // The boolean from DeleteSession decides between 200 OK and 404 Not Found.
            if (TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.DeleteSession(id))
                return this.Request.CreateResponse(HttpStatusCode.OK);
            else
                return this.Request.CreateResponse(HttpStatusCode.NotFound);
        }
    }
}
