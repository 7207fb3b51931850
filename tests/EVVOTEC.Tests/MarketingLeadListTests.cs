/*
 * Seeds leads in several source tables at once, so each campaign route can be checked for which
 * numbers it keeps and which it drops from the same pool. The ci_lead_master numbers ending 01 to
 * 06 are the base list. The other inserts attach a web appointment, a visit from abroad, a CRM
 * record or a call to particular numbers, which makes each route's exclusions visible.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License marketing automation: mobile-number lists of leads for campaigns (test.ci_lead_master, the web
    // appointments, lead_management.lead_crm_data, reports.`patient visit`, intranet.ci_ameyo); every seeded number
    // starts with 91717 and every date falls in February 2001.
    public class MarketingLeadListTests
    {
        /// <summary>
        /// Date window for the filtered routes. Lead 04, created in the following month, falls
        /// outside it.
        /// </summary>
        static readonly object Feb = new { FromDate = "2001-02-01", ToDate = "2001-02-28" };

        [Fact]
        public void Marketing_automation_lead_mobile_number_lists_for_campaigns()
        {
            Site.Sql("delete from test.ci_lead_master where mobile_no like '91717%'; delete from test.appointment_details_from_website where `MOBILE NO` like '91717%';" +
                     "delete from reports.`patient visit` where `Mobile number` like '91717%'; delete from intranet.ci_ameyo where phone like '%91717%';" +
                     "delete from lead_management.lead_crm_data where India_ContactNo like '91717%';" +
                     "insert into test.ci_lead_master (mobile_no,lead_created_date) values ('9171700001','2001-02-10 10:00'),('9171700002','2001-02-11 10:00'),('9171700003','2001-02-12 10:00'),('9171700004','2001-03-01 10:00'),('9171700005','2001-02-13 10:00'),('9171700006','2001-02-14 10:00');" +
                     "insert into test.appointment_details_from_website (`APP DATE`,UHID,`MOBILE NO`,`APP BOOKED BY USER NAME`,`APPIONTMENT STATUS`) values ('2001-02-11','T17K-1','9171700002','WEBBOOKING@HIS.EXAMPLE','DONE');" +
                     "insert into reports.`patient visit` (UHID,`Visit Date`,`Mobile number`,Country) values ('T17K-2','2001-02-12 09:00','9171700003','Oman');" +
                     "insert into intranet.ci_ameyo (phone,call_time,campaign_name) values ('+919171700009','2001-02-05 12:00','VALRALIN_CI_Inbound'),('+919171700008','2001-02-05 12:00','Outbound');" +
                     "insert into lead_management.lead_crm_data (India_ContactNo,Country_Code,Source,Sub_Source,Entered_On) values ('9171700011','+91','9','1','2001-02-03 10:00'),('91717 00012','+91','9','1','2001-02-04 10:00'),('9171700005','+91','9','1','2001-02-05 10:00'),('9171700013','+44','9','1','2001-02-05 10:00')");

            // The unfiltered route returns one comma-joined string, so the test only checks that
            // all six seeded numbers, including 04, appear in it.
            string all = (string)Site.Post("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Digital", new { })["Mobile_No"];
            Assert.Contains("9171700001,9171700002,9171700003,9171700004,9171700005,9171700006", all);

            var digital = Site.Post("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Digital_Updated", Feb).ToList();
            // less the web appointments, the CRM's e-mail leads and the patients from abroad
            Assert.Equal(new[] { "9171700001", "9171700006" }, digital.Select(d => (string)d["Mobile_No"]));
            // Each row also carries the whole kept list joined in Mobile_No1.
            Assert.Equal("9171700001,9171700006", (string)digital[1]["Mobile_No1"]);
            // The count of 5 matches the seeded leads inside the window (01, 02, 03, 05, 06)
            // before the exclusions.
            Assert.Equal(5, (int)digital[0]["Leads_MGMHC_Digital_Count"]);

            var pelmelix = Site.Post("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Digital_PELMELIX", Feb);
            // This variant drops only 03, the patient from abroad. It keeps 02 with its web
            // appointment and 05 with its CRM record.
            Assert.Equal(new[] { "9171700001", "9171700002", "9171700005", "9171700006" }, pelmelix.Select(d => (string)d["Mobile_No"]));
            // Only the call from the inbound campaign is listed, and its number comes back without
            // the +91 prefix.
            Assert.Equal("9171700009", (string)Site.Post("api/License/Get_Mobile_Nos_for_In_Bound_Call_for_PELMELIX", Feb).Single()["Mobile_No1"]);

            var email = Site.Post("api/License/Get_Mobile_Nos_for_Leads_MGMHC_EMail", Feb);
            // Count 3 covers the three +91 CRM rows in the window (11, 12 and 05); the +44 row is
            // not counted.
            Assert.Equal(3, (int)email["Leads_MGMHC_EMail_Count"]);
            // The list holds 11 and 12 but not 05, which is also a digital lead. The spaced number
            // comes back without its space.
            Assert.Equal(new[] { "9171700011", "9171700012" }, ((string)email["Mobile_No"]).Split(',').OrderBy(m => m));
        }
    }
}
