/*
 * Two independent tests, each deleting and reseeding its own T17W rows. One reads WhatsApp
 * templates by Msg_Type and logs sent messages; the other lists IPSG locations. API results are
 * filtered to T17W and sorted, so other rows and server order do not matter.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License WhatsApp message templates and sent log (lab_reports) and the IPSG location list (his_db);
    // every seeded value starts with T17W.
    public class WhatsAppAndIpsgTests
    {
        [Fact]
        public void WhatsApp_message_templates_and_sent_log()
        {
            Site.Sql("delete from lab_reports.whatsapp_content_template where Msg_Type like 'T17W%'; delete from lab_reports.whatsapp_msg_sent_details where Customer_Name like 'T17W%';" +
                     "insert into lab_reports.whatsapp_content_template (Msg_Type,Content) values ('T17W-Greet','Hello from us'),('T17W-Bye','Get well soon')");
            Assert.Equal("Get well soon", (string)Site.Post("api/License/Get_Content_Message", new { Msg_Type = "T17W-Bye" })["Content"]);
            // An unknown Msg_Type returns a null Content rather than an error.
            Assert.Null((string)Site.Post("api/License/Get_Content_Message", new { Msg_Type = "T17W-None" })["Content"]);

            // The response is ignored; the log read back at 244 shows both entries.
            Site.Post("api/License/Insert_WhatsApp_Conent_Sent_Details", new { Customer_Name = "T17W Anu", MobileNo = "900", Content = "Hello from us", Sent_By = "T17 Agent" });
            Site.Post("api/License/Insert_WhatsApp_Conent_Sent_Details", new { Customer_Name = "T17W Babu", MobileNo = "901", Content = "Get well soon", Sent_By = "T17 Agent" });
            var log = Site.Post("api/License/Get_WhatsApp_Conent_Sent_Details", new { }).Where(m => ((string)m["Customer_Name"]).StartsWith("T17W")).OrderBy(m => (string)m["Customer_Name"]).ToList();
            Assert.Equal(new[] { "T17W Anu 900 Hello from us T17 Agent", "T17W Babu 901 Get well soon T17 Agent" },
                         log.Select(m => m["Customer_Name"] + " " + m["MobileNo"] + " " + m["Content"] + " " + m["Sent_By"]));
            // The server stamps Sent_Time, which comes back as dd/MM/yyyy.
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)log[0]["Sent_Time"]);
        }

        [Fact]
        public void IPSG_location_list()
        {
            Site.Sql("delete from his_db.location_master_for_ipsg where Location like 'T17W%';" +
                     "insert into his_db.location_master_for_ipsg (Location) values ('T17W ICU'),('T17W Ward 5')");
            var list = Site.Post("api/License/Get_Location_Details_for_IPSG", new { }).Select(l => (string)l["Location"]).Where(l => l.StartsWith("T17W"));
            // Sorted before comparing, since the route's order is not relied on.
            Assert.Equal(new[] { "T17W ICU", "T17W Ward 5" }, list.OrderBy(l => l));
        }
    }
}
