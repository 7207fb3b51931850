using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Configuration;


namespace EVVOTEC
{
    /// <summary>
    /// Lets a request through only when its AppApiKey header carries the expected key name and the
    /// key configured under AppApiKey in appSettings. Every other request gets a 400 with a short
    /// text body.
    /// </summary>
    public class ApplicationAuthenticationHandler : DelegatingHandler
    {   
        private const string InvalidToken = "Invalid Authorization-Token";
        private const string MissingToken = "Missing Authorization-Token";

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // I use the IEnumerable<> type because the TryGetValues function requires one.
            IEnumerable<string> apiKeyHeaderValues = null;

            // I look for the HTTP Header called AppApiKey here.
            if (request.Headers.TryGetValues("AppApiKey", out apiKeyHeaderValues))
            {
                
                
                // Only the first AppApiKey header value is read. It is expected in the form
                // name:key and is split on every colon.
                string[] apiKeyHeaderValue = apiKeyHeaderValues.First().Split(':'); // KeyName:KeyValue

                // A value with no colon, or with more than one colon, does not give exactly two
                // parts and is answered as a missing token.
                if (apiKeyHeaderValue.Length == 2)
                {
                    var apiKey = apiKeyHeaderValue[0];
                    var keys = apiKeyHeaderValue[1];

                    var expectedKey = WebConfigurationManager.AppSettings["AppApiKey"];
                    // Both comparisons are ordinal and case-sensitive. If the appSettings entry is
                    // empty or absent, every request is rejected as invalid.
                    if (apiKey.Equals("AppX123") && !string.IsNullOrEmpty(expectedKey) && keys.Equals(expectedKey))
                    {
                        // If the token matches the one I have stored in the header of the HTTP request, 
                        // I then create a cliam and create an "application identity" from it.

                        var claims = new[] { new Claim(ClaimTypes.Name, apiKey) };
                        var identity = new ClaimsIdentity(claims, "SampleAppApiKey");
                        var principal = new ClaimsPrincipal(identity);
                        // I then set the current running thread principal using this identity. This makes our basic authentication
                        // available to the entire application.
                        Thread.CurrentPrincipal = principal;
                        // HttpContext.Current is null outside the ASP.NET pipeline, so in that
                        // case only the thread principal is set.
                        if (HttpContext.Current != null)
                        {
                            HttpContext.Current.User = principal;
                        }
                    }
                    else
                    {
                        return requestCancel(request, cancellationToken, InvalidToken);
                    }
                }
                else
                {
                    return requestCancel(request, cancellationToken, MissingToken);
                }
            }
            else
            {
                return requestCancel(request, cancellationToken, MissingToken);
            }

            return base.SendAsync(request, cancellationToken);
        }
        private Task<HttpResponseMessage> requestCancel(HttpRequestMessage request, CancellationToken cancellationToken, string message)
        {
            // If the token wasn't supplied or wasn.t valid the request is cancelled here.

            var tokenCancellationSource = new CancellationTokenSource();
            cancellationToken = tokenCancellationSource.Token;
            tokenCancellationSource.Cancel();

            HttpResponseMessage response = new HttpResponseMessage();
            response = request.CreateResponse(HttpStatusCode.BadRequest);
            response.Content = new StringContent(message);


            // The continuation ignores the inner handler's result, so the caller always gets this
            // 400 response with the given message as its body.
            return base.SendAsync(request, cancellationToken).ContinueWith(task => response);
        }
    }
}
