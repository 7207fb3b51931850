/*
 * Sends raw POSTs with a missing, malformed, wrong or correct AppApiKey header and checks the
 * status code and body text the request gets back.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;

namespace EVVOTEC.Tests
{
    // ApplicationAuthenticationHandler, registered in WebApiConfig.Register, stands before every route.
    public class AuthenticationTests
    {
        /// <summary>
        /// Uses its own HttpClient rather than Site.Post, so the header can be left out or set to
        /// any value. It blocks on .Result and returns status and body as a pair.
        /// </summary>
        static (HttpStatusCode, string) Call(string apiKey)
        {
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Site.BaseAddress + "api/DietPM/Get_Attender_Food_Master_Details")
                {
                    Content = new StringContent("{\"Menu_Type\":\"T-AU\"}", Encoding.UTF8, "application/json")
                };
                if (apiKey != null) request.Headers.Add("AppApiKey", apiKey);
                var response = client.SendAsync(request).Result;
                return (response.StatusCode, response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void Requests_without_the_right_key_are_refused()
        {
            // An empty JSON array with OK shows the route itself ran. A key without a colon counts
            // as missing, while one with a colon but the wrong secret counts as invalid.
            Assert.Equal((HttpStatusCode.OK, "[]"), Call(Site.ApiKeyHeader));
            Assert.Equal((HttpStatusCode.BadRequest, "Missing Authorization-Token"), Call(null));
            Assert.Equal((HttpStatusCode.BadRequest, "Missing Authorization-Token"), Call("AppX123"));
            Assert.Equal((HttpStatusCode.BadRequest, "Invalid Authorization-Token"), Call("AppX123:wrong"));
        }
    }
}
