using Xunit;

namespace EVVOTEC.Tests
{
    // HallBookingController.IsAuthenticated, the directory login check, through the directory stand-in (stubs/directory).
    // (The mail stand-in is reached by the mail jobs' own tests, such as HallBookingTests.Mail_intimation_to_the_team.)
    public class DirectoryLoginTests
    {
        [Fact]
        public void Directory_login_check()
        {
            // The password goes last so each case only appends its URL-encoded value; %3D and %40
            // carry '=' and '@'.
            string route = "api/HallBooking?srvr=LDAP://127.0.0.1:10389/dc=hospital,dc=example&usr=uid%3Dhallbooking,ou%3Dpeople,dc%3Dhospital,dc%3Dexample&pwd=";
            Assert.Equal("true", (string)Site.Post(route + "Hall%40123", null));
            Assert.Equal("false", (string)Site.Post(route + "Wrong%40123", null));
        }
    }
}
