/*
 * Serves the site's start page by rendering the Index view without a model.
 */
using System.Web.Mvc;

namespace TorlaRio.Licenses.MvcApplication.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
