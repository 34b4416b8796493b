/*
 * Web API endpoint for locking users out: it lists locked users, creates one lock per user and
 * removes a lock by id. Creation follows the same flow as licenses, checking for an existing lock
 * before asking Repository.Instance to create one.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using TorlaRio.Licenses.Models;
using System.Web.Http;
using TorlaRio.Licenses.MvcApplication.Models;

namespace TorlaRio.Licenses.MvcApplication.Controllers
{
    public class LockedUsersController : ApiController
    {
        public IEnumerable<LockedUser> Get()
        {
            return TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.GetLockedUsers();
        }

        public HttpResponseMessage Post([FromBody] LockedUser requestedLockedUser)
        {
            IRepository repository = TorlaRio.Licenses.MvcServer.Domain.Repository.Instance;

            // Each user id can have only one lock, so an existing lock returns 409 Conflict.
            LockedUser lockedUser = repository.GetLockedUserByUser(requestedLockedUser.UserId);

            if (lockedUser != null)
                return this.Request.CreateResponse(HttpStatusCode.Conflict);

            lockedUser = repository.CreateLockedUser(requestedLockedUser.UserId);
            // A null from CreateLockedUser is reported as 304 Not Modified, because this path has
            // no error list.
            if (lockedUser == null)
                return this.Request.CreateResponse(HttpStatusCode.NotModified);
            
            HttpResponseMessage response = this.Request.CreateResponse(HttpStatusCode.Created);
            response.Headers.Add(HttpResponseHeader.Location.ToString(),
                "/api/lockedusers/" + lockedUser.Id);

            return response;
        }

        public HttpResponseMessage Delete(string id)
        {
            // The permission check runs first, so a caller who may not unlock gets 403 Forbidden
            // even for an id that does not exist. Otherwise a missing id gives 404.
            if (!TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.CanUnlockUser())
                return this.Request.CreateResponse(HttpStatusCode.Forbidden);
            else if (TorlaRio.Licenses.MvcServer.Domain.Repository.Instance.DeleteLockedUser(id))
                return this.Request.CreateResponse(HttpStatusCode.OK);
            else
                return this.Request.CreateResponse(HttpStatusCode.NotFound);
        }
    }
}
