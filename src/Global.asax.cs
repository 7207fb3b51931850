/*
 * Registers the Web API configuration once at application start through
 * GlobalConfiguration.Configure, and adds a wildcard Access-Control-Allow-Origin header to every
 * response as each request begins.
 */
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Routing;
using System.Web.Security;
using System.Web;
using System;
using System.Web.SessionState;

namespace EVVOTEC
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
        //code enables the header Access-Control-Allow-Origin in the response
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            HttpContext.Current.Response.AddHeader("Access-Control-Allow-Origin", "*");
            if (HttpContext.Current.Request.HttpMethod == "OPTIONS")
            {
                HttpContext.Current.Response.AddHeader("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                HttpContext.Current.Response.AddHeader("Access-Control-Allow-Headers", "Content-Type, Accept");
                // Ending the response here answers an OPTIONS request with only these headers, so
                // it never reaches Web API routing or handlers.
                HttpContext.Current.Response.End();
            }
        }
    }
}
