/*
 * Posts two website enquiry forms and reads the stored rows back in name order. Enquiry builds a
 * full form body with fixed values except the name, the message flag and the activity code, so the
 * two rows differ only in those fields.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Websitedata/Insert_records_Website_Data (OnlineModel/Controllers/WebsitedataController.cs): website enquiries stored through
    // his_db.sp_web_site_digispoc_data_insert. Seeded names start with T19S.
    public class WebsitedataTests
    {
        /// <summary>
        /// A false message flag also empties the message content, so the two enquiries differ in
        /// name, flag, content and activity code.
        /// </summary>
        static object Enquiry(string name, bool message, string activity) => new { f_headerfrm = "Book an appointment", f_name = name, f_email = "t19s@example.org", f_phnno = "9190000121",
            f_msgstatus = message, f_Msg_content_if_yes = message ? "call me" : "", f_Source = "google", f_Campaign = "heart", f_Medium = "cpc", f_URL = "https://example.org/heart", f_Dept = "Cardiology",
            f_loc = "VALRALIN", f_Org = "", f_country = "India", f_state = "Tamil Nadu", f_city = "Chennai", f_speciality = "Cardiology", f_pastvisited = "No", f_Formname = "contact",
            f_age = "45", f_procedure = "angiogram", f_Designation = "", f_Activitycodes = activity };

        [Fact]
        public void Website_enquiry_lead_capture()
        {
            Site.Sql("delete from his_db.web_site_digispoc_data where f_name like 'T19S%'");
            Assert.Equal(1, (int)Site.Post("api/Websitedata/Insert_records_Website_Data", Enquiry("T19S One", true, "A12"))["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/Websitedata/Insert_records_Website_Data", Enquiry("T19S Two", false, ""))["ReturnStatus"]);
            var rows = Site.Query("select f_name,f_msgstatus,f_Msg_content_if_yes,f_Dept,f_city,f_procedure,f_Activitycodes from his_db.web_site_digispoc_data where f_name like 'T19S%' order by f_name").Rows.Cast<System.Data.DataRow>();
            // The bool flag is stored as 1 or 0, and empty fields come back empty, leaving
            // adjacent separators in the joined row.
            Assert.Equal(new[] { "T19S One|1|call me|Cardiology|Chennai|angiogram|A12", "T19S Two|0||Cardiology|Chennai|angiogram|" }, rows.Select(r => string.Join("|", r.ItemArray)));
        }
    }
}
