/*
 * Tests the sample collection, IPSG and training assessment logins and name lookups, sample
 * container entry and its reports, the bill copy mail with its sent log, and the lab report
 * message log, all on rows prefixed T18C. Users seeds three accounts whose per-module flags decide
 * which logins and lookups succeed. Login flattens a login reply into one pipe-joined string for
 * exact comparison. PostAt sends its own request so it can add the Location header that the
 * container route stores. The mail test checks captured mail through Site.Mails before reading the
 * sent log.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.SampleCollection.cs: the sample collection, IPSG and training assessment logins,
    // sample containers and their reports, the bill copy mail and the lab report WhatsApp log; every seeded value starts with T18C.
    public class LicenseSampleCollectionTests
    {
        static void Users()
        {
            // E1 has Sample_Collection and Training_Assessment, E2 has only IPSG, and E3 has every
            // flag but is blocked, so it must fail every login.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T18C%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Username,Password,empname,Department,Blocked,Sample_Collection,IPSG,Training_Assessment) values " +
                     "('T18C-E1','t18c-lab','pw1','T18C Lata','Lab','0','1','0','1'),('T18C-E2','t18c-nur','pw2','T18C Nila','Ward','0','0','1','0'),('T18C-E3','t18c-old','pw3','T18C Old','Lab','1','1','1','1')");
        }

        /// <summary>
        /// Joins status, message, name, department and AdminPriority with pipes; missing values
        /// turn into empty text, so a refusal reads 0|Invalid Login|||.
        /// </summary>
        static string Login(string route, string user, string pw)
        {
            var r = Site.Post(route, new { UserName = user, Password = pw });
            return r["ReturnStatus"] + "|" + r["ReturnMessage"] + "|" + r["EmpName"] + "|" + r["Department"] + "|" + r["AdminPriority"];
        }

        [Fact]
        public void Sample_collection_login_user_name_password_change()
        {
            Users();
            // A success carries an empty message and AdminPriority 1.
            Assert.Equal("1||T18C Lata|Lab|1", Login("api/License/LoginCheck_Sample_Collection", "t18c-lab", "pw1"));
            // A wrong password, a blocked user and a user without the module flag all get the same
            // refusal.
            Assert.Equal("0|Invalid Login|||", Login("api/License/LoginCheck_Sample_Collection", "t18c-lab", "pw2"));
            Assert.Equal("0|Invalid Login|||", Login("api/License/LoginCheck_Sample_Collection", "t18c-old", "pw3"));
            Assert.Equal("0|Invalid Login|||", Login("api/License/LoginCheck_Sample_Collection", "t18c-nur", "pw2"));
            // The name lookup takes the employee number, not the user name, and returns a null
            // EmpName when the module flag is off.
            Assert.Equal("T18C Lata", (string)Site.Post("api/License/Get_User_Name_Sample_Collection", new { UserName = "T18C-E1" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_Sample_Collection", new { UserName = "T18C-E2" })["EmpName"]);

            var changed = Site.Post("api/License/ChangePasswordDetails_for_Sample_Collection", new { UserName = "t18c-lab", NewPassword = "new1" });
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            Assert.Equal("1||T18C Lata|Lab|1", Login("api/License/LoginCheck_Sample_Collection", "t18c-lab", "new1"));
            // Changing one user's password must leave the other users' rows untouched.
            Assert.Equal("pw2", Site.Query("select Password from helpdesk_it.userdetails_complaint where empno='T18C-E2'").Rows[0][0]);
        }

        [Fact]
        public void IPSG_login_and_user_name()
        {
            Users();
            // The IPSG login follows the IPSG flag, so the results flip: E2 passes and E1 fails.
            Assert.Equal("1||T18C Nila|Ward|1", Login("api/License/LoginCheck_IPSG", "t18c-nur", "pw2"));
            Assert.Equal("0|Invalid Login|||", Login("api/License/LoginCheck_IPSG", "t18c-lab", "pw1"));
            Assert.Equal("T18C Nila", (string)Site.Post("api/License/Get_User_Name_IPSG", new { UserName = "T18C-E2" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_IPSG", new { UserName = "T18C-E1" })["EmpName"]);
        }

        [Fact]
        public void Training_assessment_employee_name_lookup()
        {
            Users();
            // This lookup follows the Training_Assessment flag, which E1 has and E2 lacks.
            Assert.Equal("T18C Lata", (string)Site.Post("api/License/Get_User_Name_Training_Assessment", new { UserName = "T18C-E1" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_Training_Assessment", new { UserName = "T18C-E2" })["EmpName"]);
        }

        // POSTs with the Location header that the container entry reads
        static JToken PostAt(string location, string route, object body)
        {
            // The client is built for this one call, so the Location header goes only on this
            // request; the API key header is added here because Site.Post is not used.
            using (var client = new HttpClient { BaseAddress = new Uri(Site.BaseAddress) })
            {
                client.DefaultRequestHeaders.Add("AppApiKey", Site.ApiKeyHeader);
                client.DefaultRequestHeaders.Add("Location", location);
                // Blocks on Result because the tests are synchronous; the body is parsed as JSON
                // without checking the status code.
                var response = client.PostAsync(route, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result;
                return JToken.Parse(response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void Sample_containers_record_per_patient_and_list()
        {
            Site.Sql("delete from his_db.sample_collection_container_details where UHID like 'T18C%'");
            // The row's Location comes from the header, not from a body field; zero container
            // counts are sent as strings.
            Assert.Equal(1, (int)PostAt("T18C-OPD", "api/License/Update_sample_collection_container_details", new { UHID = "T18C-U1", EncounterNo = "T18C-EN1", PatientName = "Ravi", DoctorName = "Dr A", Department = "Cardio", PLAIN = "1", EDTA = "2", FLUORIDE = "0", CITRATE = "1", ESR = "0", URINE_C_S = "1", URINE_R = "0", AEROBIC = "0", ANAEROBIC = "1", Entered_By = "T18C Lata" })["ReturnStatus"]);
            // U2 is sent from a different location with only EDTA among the containers.
            PostAt("T18C-IPD", "api/License/Update_sample_collection_container_details", new { UHID = "T18C-U2", EncounterNo = "T18C-EN2", PatientName = "Sita", EDTA = "3", Entered_By = "T18C Nila" });

            var rows = Site.Post("api/License/Get_Sample_Container_Details", new { FromDate = Site.Today, ToDate = Site.Today }).Where(r => ((string)r["UHID"]).StartsWith("T18C")).OrderBy(r => (string)r["UHID"]).ToList();
            // Sorted by UHID, U1 comes first, so its OPD location leads.
            Assert.Equal(new[] { "T18C-OPD", "T18C-IPD" }, rows.Select(r => (string)r["Location"]));
            Assert.Equal("Dr A", (string)rows[0]["DoctorName"]);
            Assert.Equal("2", (string)rows[0]["EDTA"]);
            // URINE_C_S and ANAEROBIC check that fields late in the body are stored as sent.
            Assert.Equal("1", (string)rows[0]["URINE_C_S"]);
            Assert.Equal("1", (string)rows[0]["ANAEROBIC"]);
            Assert.Equal("T18C Nila", (string)rows[1]["Entered_By"]);
            // Report_Date is the stored ENTERED TIME formatted day-first to the minute, so it is
            // compared with the database value rather than the clock.
            var entered = (DateTime)Site.Query("select `ENTERED TIME` from his_db.sample_collection_container_details where UHID='T18C-U1'").Rows[0][0];
            Assert.Equal(entered.ToString("dd/MM/yyyy HH:mm"), (string)rows[0]["Report_Date"]);
        }

        [Fact]
        public void Sample_collection_reports_collection_times_and_container_totals()
        {
            // R3 was collected before the range but its container row is inside it, and R4's
            // container row is after it, so the two reports must filter on different columns.
            Site.Sql("delete from his_db.sample_collection_details where UHID like 'T18C%'; delete from his_db.sample_collection_container_details where UHID like 'T18C%';" +
                     "insert into his_db.sample_collection_details (UHID,ENCOUNTER,`PATIENT NAME`,`DOCTOR NAME`,DEPARTMENT,`SERVICE CODE`,`SERVICE GROUPNAME`,`SERVICE NAME`,`CT TIME`,`COLLECTED BY`,`IT TIME`,`IT COLLECTED BY`) values " +
                     "('T18C-R1','E1','Ravi','Dr A','Cardio','S1','Lab','CBC','1998-03-18 09:30:00','T18C Lata','1998-03-18 10:00:00','T18C Nila')," +
                     "('T18C-R2','E2','Sita','Dr B','Ortho','S2','Lab','ESR','1998-03-19 11:00:00','T18C Lata',null,'')," +
                     "('T18C-R3','E3','Old','Dr B','Ortho','S2','Lab','ESR','1998-03-17 11:00:00','T18C Lata',null,'');" +
                     "insert into his_db.sample_collection_container_details (UHID,PLAIN,EDTA,ESR,`URINE C/S`,`ENTERED TIME`,LOCATION) values " +
                     "('T18C-R1',1,2,0,1,'1998-03-18 09:00:00','T18C-OPD'),('T18C-R2',2,1,1,0,'1998-03-18 12:00:00','T18C-OPD'),('T18C-R3',1,1,1,1,'1998-03-18 13:00:00','T18C-IPD'),('T18C-R4',5,5,5,5,'1998-03-20 13:00:00','T18C-OPD')");

            // Filtered on CT TIME: R1 and R2 fall in range, R3 does not.
            var samples = Site.Post("api/License/Get_Sample_Collection_Details_for_Report", new { FromDate = "1998-03-18", ToDate = "1998-03-19" }).Where(r => ((string)r["UHID"]).StartsWith("T18C")).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(new[] { "T18C-R1", "T18C-R2" }, samples.Select(s => (string)s["UHID"]));
            Assert.Equal("CBC", (string)samples[0]["Service_Name"]);
            Assert.Equal("T18C Nila", (string)samples[0]["IT_Collected_By"]);
            // CT_Time is parsed rather than compared as text, so only the time value matters, not
            // its format.
            Assert.Equal(new DateTime(1998, 3, 18, 9, 30, 0), DateTime.Parse((string)samples[0]["CT_Time"]));

            // Container totals are grouped by location and by the day of ENTERED TIME; the three
            // in-range rows all fall on the first day, and R4 is excluded.
            var totals = Site.Post("api/License/Get_Number_of_Sample_Container_Used", new { FromDate = "1998-03-18", ToDate = "1998-03-19" }).Where(r => ((string)r["Location"]).StartsWith("T18C")).OrderBy(r => (string)r["Location"]).ToList();
            Assert.Equal(new[] { "T18C-IPD", "T18C-OPD" }, totals.Select(t => (string)t["Location"]));
            Assert.All(totals, t => Assert.Equal("18/03/1998", (string)t["BillDate"]));
            // UHID holds the patient count: OPD has R1 and R2, giving 2, PLAIN 1+2=3, EDTA 2+1=3
            // and URINE C/S 1+0=1; IPD has only R3, giving ESR 1. All totals come back as strings.
            Assert.Equal("2", (string)totals[1]["UHID"]);
            Assert.Equal("3", (string)totals[1]["PLAIN"]);
            Assert.Equal("3", (string)totals[1]["EDTA"]);
            Assert.Equal("1", (string)totals[1]["URINE_C_S"]);
            Assert.Equal("1", (string)totals[0]["ESR"]);
        }

        [Fact]
        public void Bill_copy_e_mail_to_the_billing_partner_with_sent_log()
        {
            Site.Sql("delete from his_db.lab_report_mail_sent_to_patients where UHID like 'T18C%'");
            // A random UHID per run lets the mail search match only this run's messages, since the
            // delete above clears only the log table.
            string uhid = "T18C-" + Guid.NewGuid().ToString("N").Substring(0, 10);
            foreach (var bill in new[] { "T18C-B1", "T18C-B2" })
                Assert.Equal(1, (int)Site.Post("api/License/Send_Mail_Bill_Copy_To_Patients", new { UHID = uhid, EncounterNo = "T18C-EN9", PatientName = "Ravi Kumar", Encounter_Type = "OP", BillDate = "2026-12-10", BillNo = bill, BillCopy = "http://bills.example/" + bill + ".pdf", Report_Triggered_By = "T18C Lata" })["ReturnStatus"]);

            // Mails are found by the UHID cell in their HTML body.
            var mails = Site.Mails("<td>" + uhid + "</td>");
            Assert.Equal(2, mails.Count);
            string mail = mails.Single(m => m.Contains("T18C-B2"));
            // The bill goes to one To and two Cc recipients, and the envelope recipients add two
            // more addresses that are not in To or Cc.
            Assert.Contains("\nTo: billing.contact1@billing-partner.example", mail);
            Assert.Contains("Cc: billing.contact2@billing-partner.example, billing.contact3@billing-partner.example", mail);
            Assert.Contains("X-RcptTo: billing.contact1@billing-partner.example, billing.contact2@billing-partner.example, billing.contact3@billing-partner.example, cc.tl@lakeview-hospital.example, digital.marketing@lakeview-hospital.example", mail);
            // The subject must match exactly, spacing included.
            Assert.Contains("Subject: LVH - " + uhid + " - Ravi Kumar -  Bill Copy - Reg.", mail);
            Assert.Contains("<td>Ravi Kumar</td>", mail);
            Assert.Contains("<td><b>Bill Date:</b></td><td>2026-12-10</td><td><b>Bill No:</b></td><td>T18C-B2</td>", mail);
            Assert.Contains("<a href=http://bills.example/T18C-B2.pdf target='pdf - frame'>", mail);

            // The sent log takes an empty body and is filtered to this run's UHID.
            var log = Site.Post("api/License/Mail_Sent_Report", new { }).Where(r => (string)r["UHID"] == uhid).OrderBy(r => (string)r["BillNo"]).ToList();
            Assert.Equal(new[] { "T18C-B1", "T18C-B2" }, log.Select(r => (string)r["BillNo"]));
            Assert.Equal("http://bills.example/T18C-B1.pdf", (string)log[0]["Report_URL"]);
            Assert.Equal("Ravi Kumar", (string)log[0]["Patient_Name"]);
            Assert.Equal("2026-12-10", (string)log[0]["Bill_Date"]);
            // The trigger time is stamped by the server day-first, so only its date part is
            // compared with the local clock.
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)log[0]["Report_Triggered_Time"]);
        }

        [Fact]
        public void Lab_report_WhatsApp_log_count_per_lab_no_and_daily_list()
        {
            // L1 is sent twice on the same day, and L2 once on the following day.
            Site.Sql("delete from lab_reports.lab_report_whatsapp_sent_to_patients where UHID like 'T18C%';" +
                     "insert into lab_reports.lab_report_whatsapp_sent_to_patients (UHID,EncounterNo,Patient_Name,Encounter_Type,MobileNo,Lab_No,Department,Report_Date,Report_Triggered_By,Report_Triggered_Time) values " +
                     "('T18C-W1','E1','Ravi','OP','9100','T18C-L1','Cardio','1998-04-01','T18C Lata','1998-04-02 08:15:00')," +
                     "('T18C-W1','E1','Ravi','OP','9100','T18C-L1','Cardio','1998-04-01','T18C Lata','1998-04-02 17:45:00')," +
                     "('T18C-W2','E2','Sita','IP','9200','T18C-L2','Ortho','1998-04-02','T18C Nila','1998-04-03 09:00:00')");
            // The count is per lab number: L1's two sends give 2, and an unknown number gives 0
            // rather than an error.
            Assert.Equal(2, (int)Site.Post("api/License/Get_Lab_Reports_Sent_Count", new { Lab_No = "T18C-L1" })["Lab_Count"]);
            Assert.Equal(0, (int)Site.Post("api/License/Get_Lab_Reports_Sent_Count", new { Lab_No = "T18C-none" })["Lab_Count"]);

            // The daily list filters on the day of Report_Triggered_Time, not Report_Date: the
            // requested day is L1's trigger day, and L2, whose Report_Date equals it, is left out.
            var day = Site.Post("api/License/Lab_Report_WhatsApp_Sent", new { Report_Date = "1998-04-02" }).Where(r => ((string)r["UHID"]).StartsWith("T18C")).ToList();
            // Newest first: the evening send comes before the morning one, each formatted
            // day-first to the minute.
            Assert.Equal(new[] { "02/04/1998 17:45", "02/04/1998 08:15" }, day.Select(r => (string)r["Report_Triggered_Time"]));
            Assert.Equal("01/04/1998", (string)day[0]["Report_Date"]);
            Assert.Equal("9100", (string)day[0]["MobileNo"]);
            Assert.Equal("Ravi", (string)day[0]["Patient_Name"]);
            Assert.Equal("T18C-L1", (string)day[0]["Lab_No"]);
        }
    }
}
