/*
 * Seeds leads, website appointments, CI leads, patient visits, registrations and revenue lines,
 * then checks the counts, mobile numbers, UHIDs and revenue that the lead routes derive from them.
 * The two revenue tests share one seeding helper and one request body, and each reseeds before it
 * reads.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License lead and revenue routes of Controllers/LicenseController.LeadRevenueByUhid.cs: lead mobile numbers per source, their
    // UHIDs and the revenue of those UHIDs. Seeded UHIDs and bill numbers start with T19L, mobile numbers with 9190000,
    // on days (2031-02-10/11) that no other test uses.
    public class LeadsRevenueTests
    {
        /// <summary>
        /// The window covers both days in full: a lead entered at 2031-02-11 10:00 is counted,
        /// while rows on 2031-02-12 or 2031-03-01 are seeded to fall outside it.
        /// </summary>
        const string From = "2031-02-10", To = "2031-02-11";

        [Fact]
        public void Lead_mobile_numbers_per_source()
        {
            // Source '1' with sub-source '504' gives the four Practo leads and source '7' the two
            // website leads; the other tables hold rows that should knock numbers out of the
            // lists: a website booking for 9190000002, a CI lead for 9190000012 and a
            // corporate-client visit for 9190000003.
            Site.Sql("delete from lead_management.lead_crm_data where India_ContactNo like '9190000%';" +
                     "delete from test.appointment_details_from_website where UHID like 'T19L%'; delete from test.ci_lead_master where mobile_no like '9190000%';" +
                     "delete from reports.`patient visit` where UHID like 'T19L%';" +
                     "insert into lead_management.lead_crm_data (India_ContactNo,MobileNo,Country_Code,Source,Sub_Source,Entered_On) values " +
                     "('9190000001','9190000001','+91','1','504','2031-02-10 09:00'),('9190000002','9190000002','+91','1','504','2031-02-10 10:00')," +
                     "('9190000003','9190000003','+91','1','504','2031-02-11 10:00'),('9190000004','9190000004','+91','1','504','2031-02-12 10:00')," +
                     "('9190000011','9190000011','+91','7','','2031-02-10 11:00'),('9190000012','9190000012','+91','7','','2031-02-11 11:00');" +
                     "insert into test.appointment_details_from_website (UHID,`MOBILE NO`,`APP DATE`,`APP BOOKED BY USER NAME`,`APPIONTMENT STATUS`) values " +
                     "('T19L-A1','9190000021','2031-02-10','WEBTEST@BOOKING.EXAMPLE','CHECKEDIN'),('T19L-A2','9190000002','2031-02-11','WEBTEST@BOOKING.EXAMPLE','DONE')," +
                     "('NR','9190000023','2031-02-10','WEBTEST@BOOKING.EXAMPLE','DONE'),('T19L-A4','9190000024','2031-02-10','WEBTEST@BOOKING.EXAMPLE','BOOKED');" +
                     "insert into test.ci_lead_master (mobile_no,lead_created_date) values ('9190000012','2031-02-10 12:00');" +
                     "insert into reports.`patient visit` (UHID,`Mobile number`,`Visit Date`,Country,`Referral Type`) values ('T19L-C1','9190000003','2031-02-11 09:00','India','Corporate Client');");
            var q = new { FromDate = From, ToDate = To };

            // Practo: 3 leads in the window; one booked on the website, one a corporate client
            var practo = Site.Post("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Practo", q);
            // The count is all three Practo leads of the window, but the listed number is only
            // 9190000001, since 9190000002 and 9190000003 are knocked out.
            Assert.Equal((3, "9190000001"), ((int)practo["Leads_MGMHC_Practo_Count"], (string)practo["Mobile_No"]));
            // website: 2 leads, one already a CI lead
            var web = Site.Post("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Website", q);
            // 9190000012 is counted but not listed because it is already in ci_lead_master.
            Assert.Equal((2, "9190000011"), ((int)web["Leads_MGMHC_Website_Count"], (string)web["Mobile_No"]));
            // website bookings: 2 done (no 'NR', no open booking); the Practo lead's number is not listed
            var booked = Site.Post("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Website_Appointment_Bookings", q);
            // The CHECKEDIN booking of 9190000021 and the DONE booking of 9190000002 make the 2;
            // the 'NR' and BOOKED rows are not counted.
            Assert.Equal((2, "9190000021"), ((int)booked["Website_Booking_Appointment_Count"], (string)booked["Mobile_No"]));
        }

        [Fact]
        public void Resolve_lead_mobile_numbers_to_UHIDs()
        {
            Site.Sql("delete from his.`new registration report` where UHID like 'T19L%';" +
                     "insert into his.`new registration report` (UHID,`Mobile No`) values ('T19L-U1','9190000031'),('T19L-U2','9190000032'),('T19L-U3','9190000033');");
            // Mobile numbers go in as one comma-separated string; 9190000039 has no registration,
            // so two rows come back, with the UHID in each row's Mobile_No field.
            var rows = Site.Post("api/License/Get_UHID_for_requested_MobileNos", new { Mobile_No = "9190000031,9190000032,9190000039" });
            Assert.Equal(new[] { "T19L-U1", "T19L-U2" }, rows.Select(r => (string)r["Mobile_No"]).OrderBy(u => u));
            // An empty list of numbers is expected to give no rows rather than an error.
            Assert.Empty(Site.Post("api/License/Get_UHID_for_requested_MobileNos", new { Mobile_No = "" }));
        }

        /// <summary>
        /// Bill T19L-B1 has two Cardiology lines (100 and 50) in the window, T19L-B2 one Medical
        /// Oncology line (300), and T19L-B3 a line of 999 dated after the window.
        /// </summary>
        const string Lines = " (revenue_bill_date,revenue_bill_no,revenue_mrn,revenue_patient_name,revenue_adm_doctor,revenue_department,revenue_encounter_type,revenue_bill_amount) values " +
            "('2031-02-10 10:00','T19L-B1','T19L-U1','Anu','Dr A','Cardiology','OP',100),('2031-02-10 10:00','T19L-B1','T19L-U1','Anu','Dr A','Cardiology','OP',50)," +
            "('2031-02-11 12:00','T19L-B2','T19L-U2','Bala','Dr B','Medical Oncology','IP',300),('2031-03-01 12:00','T19L-B3','T19L-U1','Anu','Dr A','Cardiology','OP',999);";

        static void SeedRevenue()
        {
            // The same lines go into both ci_revenue tables, and the old T19L rows are deleted
            // first, so repeated runs don't add to the sums.
            Site.Sql("delete from test.ci_revenue where revenue_mrn like 'T19L%'; delete from reports.ci_revenue where revenue_mrn like 'T19L%';" +
                     "insert into test.ci_revenue" + Lines + "insert into reports.ci_revenue" + Lines);
        }

        /// <summary>
        /// UHID is already an SQL-quoted, comma-separated list, passed as one string.
        /// </summary>
        static readonly object Uhids = new { UHID = "'T19L-U1','T19L-U2'", FromDate = From, ToDate = To };

        [Fact]
        public void Revenue_totals_for_lead_UHIDs()
        {
            SeedRevenue();
            // main site: oncology bills left out of the sum, every line of the window counted
            var main = Site.Post("api/License/Get_Revenue_for_Given_UHID", Uhids);
            // Revenue 150.00 is 100 + 50 from T19L-B1; the 300 oncology line is left out of the
            // sum but counted, giving 3 lines, and the 999 line is outside the window.
            Assert.Equal(("150.00", "3"), ((string)main["Revenue"], (string)main["Patient_Count"]));
            // PELMELIX: the sum of every bill, the count of oncology lines
            var pel = Site.Post("api/License/Get_Revenue_for_Given_UHID_for_PELMELIX", Uhids);
            // Revenue 450.00 is 100 + 50 + 300; the count 1 is the single Medical Oncology line of
            // T19L-B2.
            Assert.Equal(("450.00", "1"), ((string)pel["Revenue"], (string)pel["Patient_Count"]));
        }

        [Fact]
        public void Bill_level_revenue_rows_for_lead_UHIDs()
        {
            SeedRevenue();
            // Each of the three raw-data routes is expected to return just the two T19L-B1 lines,
            // without the oncology bill or the out-of-window one.
            foreach (var route in new[] { "Get_Revenue_for_Given_UHID_Raw_Data", "Get_Revenue_for_Given_UHID_Raw_Data_for_EMail", "Get_Revenue_for_Given_UHID_Raw_Data_for_Website" })
            {
                var lines = Site.Post("api/License/" + route, Uhids);
                // The amounts are sorted as strings, so "100.00" comes before "50.00".
                Assert.Equal(new[] { "100.00", "50.00" }, lines.Select(l => (string)l["revenue_bill_amount"]).OrderBy(a => a));
                Assert.All(lines, l => Assert.Equal(("T19L-B1", "T19L-U1", "Anu", "Dr A", "Cardiology", "OP"), ((string)l["revenue_bill_no"], (string)l["revenue_mrn"],
                    (string)l["revenue_patient_name"], (string)l["revenue_adm_doctor"], (string)l["revenue_department"], (string)l["revenue_encounter_type"])));
            }
            // PELMELIX: one line per bill of the window, oncology included
            foreach (var route in new[] { "Get_Revenue_for_Given_UHID_for_PELMELIX_Raw_Data", "Get_Revenue_for_Given_UHID_for_PELMELIX_Raw_Data_Inbound" })
            {
                var bills = Site.Post("api/License/" + route, Uhids);
                // T19L-B1's two lines come back as one row, so each bill number appears once.
                Assert.Equal(new[] { "T19L-B1", "T19L-B2" }, bills.Select(l => (string)l["revenue_bill_no"]).OrderBy(b => b));
                Assert.Equal("Medical Oncology", (string)bills.Single(l => (string)l["revenue_bill_no"] == "T19L-B2")["revenue_department"]);
            }
        }
    }
}
