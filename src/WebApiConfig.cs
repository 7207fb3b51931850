using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Net.Http.Headers;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.Tracing;

namespace EVVOTEC
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.EnableCors();
            //the first param is the website url. Second, is for which headers to accept. Third, stands for which HTTP methods to accept.
            //in our example we have allowed access to entire API application
            var cors = new EnableCorsAttribute("*", "*", "*");
            // Any origin, header and method is allowed; an EnableCors attribute on a controller or
            // action takes the place of this global policy there.
            config.EnableCors(cors);
            // every request carries the AppApiKey header that this handler checks
            config.MessageHandlers.Add(new ApplicationAuthenticationHandler());
            // Web API configuration and services
            //backend URL api/controler. For e.g. api/Students
            // Web API configuration and services

            // Web API routes
            config.MapHttpAttributeRoutes();
            // Attribute routes are mapped first, so they are matched before this one; id is
            // optional, so api/Students matches too.
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
