// Stand-in for System.Web.Http.Cors (package Microsoft.AspNet.WebApi.Cors, not served here).
// Only what the site calls: [EnableCors]/EnableCorsAttribute on controllers and HttpConfiguration.EnableCors.
// A cross-origin request (one with an Origin header) is answered with the Access-Control-Allow-* headers of the policy.
using System.Net.Http;
using System.Web.Http.Filters;

namespace System.Web.Http.Cors
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class EnableCorsAttribute : ActionFilterAttribute
    {
        internal const string EnabledKey = "System.Web.Http.Cors.Enabled";

        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            Origins = origins; Headers = headers; Methods = methods;
        }

        public string Origins { get; private set; }
        public string Headers { get; private set; }
        public string Methods { get; private set; }
        public override bool AllowMultiple { get { return true; } }

        public override void OnActionExecuted(HttpActionExecutedContext context)
        {
            var request = context.Request;
            if (context.Response == null || !request.Headers.Contains("Origin")) return;
            if (!context.ActionContext.ControllerContext.Configuration.Properties.ContainsKey(EnabledKey)) return;
            string origin = string.Join(",", request.Headers.GetValues("Origin"));
            bool allowed = Origins == "*";
            foreach (var o in Origins.Split(','))
                if (string.Equals(o.Trim(), origin, StringComparison.OrdinalIgnoreCase)) allowed = true;
            if (!allowed) return;
            var headers = context.Response.Headers;
            headers.Remove("Access-Control-Allow-Origin");
            headers.TryAddWithoutValidation("Access-Control-Allow-Origin", Origins == "*" ? "*" : origin);
            headers.TryAddWithoutValidation("Access-Control-Allow-Headers", Headers);
            headers.TryAddWithoutValidation("Access-Control-Allow-Methods", Methods);
        }
    }

    public static class CorsHttpConfigurationExtensions
    {
        // Turns on the policies that [EnableCors] attributes give their controllers.
        public static void EnableCors(this HttpConfiguration httpConfiguration)
        {
            httpConfiguration.Properties[EnableCorsAttribute.EnabledKey] = true;
        }

        // Turns them on and gives every controller the default policy.
        public static void EnableCors(this HttpConfiguration httpConfiguration, EnableCorsAttribute defaultPolicy)
        {
            EnableCors(httpConfiguration);
            httpConfiguration.Filters.Add(defaultPolicy);
        }
    }
}
