using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Web.Http;
using System.Web.Mvc;
using TorlaRio.Licenses.Models;
using TorlaRio.Licenses.MvcApplication;
using TorlaRio.Licenses.MvcApplication.Controllers;
using TorlaRio.Licenses.MvcApplication.Models;
using Xunit;

namespace TorlaRio.Licenses.Tests
{
    // The routes as Global.asax joins them, over Repository.Instance and the App_Data beside the test assembly.
    public class RouteTests
    {
        static readonly HttpClient Client;

        static RouteTests()
        {
            string dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            if (Directory.Exists(dataFolder))
                Directory.Delete(dataFolder, true);
            RepositoryTests.StoreLicenses(dataFolder, "session-user", "delete-user");

            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            Client = new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
        }

        static HttpResponseMessage Send(HttpMethod method, string uri, object body = null)
        {
            var request = new HttpRequestMessage(method, uri);
            if (body != null)
                request.Content = new ObjectContent(body.GetType(), body, new System.Net.Http.Formatting.JsonMediaTypeFormatter());
            return Client.SendAsync(request).Result;
        }

        static T Read<T>(HttpResponseMessage response)
        {
            return response.Content.ReadAsAsync<T>().Result;
        }

        [Fact]
        public void ValuesRoutesAnswerAsTheControllerSays()
        {
            Assert.Equal(new[] { "value1", "value2" }, Read<string[]>(Send(HttpMethod.Get, "api/values")));
            Assert.Equal("value", Read<string>(Send(HttpMethod.Get, "api/values/5")));
            Assert.Equal(HttpStatusCode.NoContent, Send(HttpMethod.Post, "api/values", "x").StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, Send(HttpMethod.Put, "api/values/5", "x").StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, Send(HttpMethod.Delete, "api/values/5").StatusCode);
        }

        [Fact]
        public void IndexHasItsView()
        {
            var result = (ViewResult)new HomeController().Index();
            string viewName = string.IsNullOrEmpty(result.ViewName) ? "Index" : result.ViewName;
            Assert.Contains("~/Content/css", File.ReadAllText(Path.Combine(WebRoot(), "Views", "Home", viewName + ".cshtml")));
        }

        static string WebRoot([CallerFilePath] string path = "")
        {
            return Path.Combine(Path.GetDirectoryName(path), "..", "TorlaRioLicenses", "src", "MvcApplication");
        }

        [Fact]
        public void ServerWithoutLicenceSaysWhy()
        {
            var info = Read<ServerInformation>(Send(HttpMethod.Get, "api/serverinformation"));
            Assert.False(info.IsValid);
            Assert.Equal("Die Serverlizenz fehlt.", info.InvalidReason);
            Assert.NotEmpty(info.SystemKey);
            Assert.Null(Read<LicenseInformation>(Send(HttpMethod.Get, "api/licenseinformation")).CompanyName);
        }

        [Fact]
        public void LicencesAreListedRefusedAndDeleted()
        {
            Assert.Contains(Read<License[]>(Send(HttpMethod.Get, "api/licenses")), license => license.UserId == "delete-user");
            Assert.Equal(HttpStatusCode.Conflict, Send(HttpMethod.Post, "api/licenses", new License { UserId = "delete-user" }).StatusCode);

            var refused = Send(HttpMethod.Post, "api/licenses", new License { UserId = "new-user" });
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            Assert.Equal("Licenses.Server." + ErrorCodes.NoMoreLicenses, Read<ApplicationError[]>(refused).Single().Key);

            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, "api/licenses/lic-delete-user").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Delete, "api/licenses/lic-delete-user").StatusCode);
        }

        [Fact]
        public void LockedUsersAreAddedListedAndRemoved()
        {
            var created = Send(HttpMethod.Post, "api/lockedusers", new LockedUser { UserId = "locked-user" });
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            Assert.Equal(HttpStatusCode.Conflict, Send(HttpMethod.Post, "api/lockedusers", new LockedUser { UserId = "locked-user" }).StatusCode);

            string id = Read<LockedUser[]>(Send(HttpMethod.Get, "api/lockedusers")).Single().Id;
            Assert.Equal("/api/lockedusers/" + id, created.Headers.GetValues("Location").Single());
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, "api/lockedusers/" + id).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Delete, "api/lockedusers/" + id).StatusCode);
        }

        [Fact]
        public void SessionsStartBeatAndEnd()
        {
            var started = Send(HttpMethod.Post, "api/sessions", new Session { UserId = "session-user", System = "pc" });
            Assert.Equal(HttpStatusCode.OK, started.StatusCode);
            var session = Read<Session>(started);
            Assert.NotNull(session.SessionId);

            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "api/sessions/" + session.SessionId, session).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, "api/sessions/" + session.SessionId).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Delete, "api/sessions/" + session.SessionId).StatusCode);
        }
    }
}
