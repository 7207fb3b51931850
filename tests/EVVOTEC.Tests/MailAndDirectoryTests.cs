using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // The outside servers as the jobs reach their stand-ins: a hall booking mail through the mail stand-in
    // (stubs/mail), and the directory login check through the directory stand-in (stubs/directory). Values start with TMD.
    public class MailAndDirectoryTests
    {
        [Fact]
        public void Hall_booking_mail_reaches_its_recipients()
        {
            string evt = "TMD Event " + Guid.NewGuid().ToString("N");
            Site.Post("api/HallBooking/Mail_Send_for_Hall_Booking", new { To_Mail_ID = "tmd.one@hospital.example,tmd.two@hospital.example", CC_Mail_ID = "tmd.cc@hospital.example",
                HallName = "TMD Hall", EventName = evt, From_Date = "11/12/2026", To_Date = "12/12/2026", Booking_Person_MailID = "tmd.booker@hospital.example", Booking_Person_ContactNo = "9000000001" });

            string mail = Site.Mails(evt).Single();
            Assert.Contains("\nTo: tmd.one@hospital.example, tmd.two@hospital.example", mail);
            Assert.Contains("Cc: tmd.cc@hospital.example", mail);
            Assert.Contains("X-RcptTo: tmd.one@hospital.example, tmd.two@hospital.example, tmd.cc@hospital.example", mail);
            Assert.Contains("Subject: Hall Booking Details - Intimation", mail);
            Assert.Contains("<td>Hall Name:</td><td>TMD Hall</td></tr><tr><td>Event Name:</td><td>" + evt + "</td>", mail);
            Assert.Contains("<td>Event Start Date:</td><td>11/12/2026</td></tr><tr><td>Event End Date:</td><td>12/12/2026</td>", mail);
            Assert.Contains("<td>tmd.booker@hospital.example</td></tr><tr><td>Contact Number:</td><td>9000000001</td>", mail);
        }

        [Fact]
        public void Directory_login_check()
        {
            string route = "api/HallBooking?srvr=LDAP://127.0.0.1:10389/dc=hospital,dc=example&usr=uid%3Dhallbooking,ou%3Dpeople,dc%3Dhospital,dc%3Dexample&pwd=";
            Assert.Equal("true", (string)Site.Post(route + "Hall%40123", null));
            Assert.Equal("false", (string)Site.Post(route + "Wrong%40123", null));
        }
    }
}
