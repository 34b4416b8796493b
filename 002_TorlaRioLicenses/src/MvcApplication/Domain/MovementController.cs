namespace TorlaRio.Licenses.MvcApplication.Domain
{
    public class MovementController
    {
    }
}
