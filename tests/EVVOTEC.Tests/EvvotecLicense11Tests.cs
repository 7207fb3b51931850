/*
 * Checks the lab-report sending and sample-collection endpoints of the License API against rows it
 * seeds itself. PostAs sends requests that need user and location headers, which Site.Post does
 * not add. Mine cuts a result list down to sorted T16 values. The sample-collection test depends
 * on its order of calls: list the day's visits, record collected services, read them back, then
 * record IT times and see the pending list empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.LabReportSending.cs: the Lab Reports app's login, the WhatsApp lab report worklists and sent log, and the
    // sample collection screens. Every seeded value starts with T16; the visits are on 6 May 1991, a day no other test uses.
    public class EvvotecLicense11Tests
    {
        /// <summary>
        /// A single client shared by every PostAs call, pointed at the same base address as Site.
        /// </summary>
        static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri(Site.BaseAddress) };

        // the sample collection routes read the user and location from request headers
        static JToken PostAs(string route, object body, string user, string location)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, route) { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") };
            // Carries the same API key header value that Site exposes, alongside the caller's user
            // and location.
            request.Headers.Add("AppApiKey", Site.ApiKeyHeader);
            request.Headers.Add("Username", user);
            request.Headers.Add("Location", location);
            // The test blocks on .Result, and a non-success status fails it before the body is
            // parsed.
            var response = Client.SendAsync(request).Result;
            Assert.True(response.IsSuccessStatusCode);
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// Projects one field and drops nulls and non-T16 values before sorting. If nothing matches
        /// it returns an empty array, which the final check of the WhatsApp test relies on.
        /// </summary>
        static string[] Mine(JToken list, string field) { return list.Select(r => (string)r[field]).Where(v => v != null && v.StartsWith("T16")).OrderBy(v => v).ToArray(); }

        [Fact]
        public void Lab_Reports_app_login_user_name_password_change()
        {
            // T16lina exists in both databases with Lab_Reports '1' in his_db and '2' in
            // helpdesk_it. T16mira has '0'.
            Site.Sql("delete from his_db.userdetails_complaint where Username like 'T16%'; delete from helpdesk_it.userdetails_complaint where Username like 'T16%';" +
                     "insert into his_db.userdetails_complaint (empno,empname,Username,Password,Blocked,Department,Lab_Reports) values ('T16-E1','T16 Lina','T16lina','pw1','0','Lab','1'),('T16-E2','T16 Mira','T16mira','pw2','0','Lab','0');" +
                     "insert into helpdesk_it.userdetails_complaint (empno,empname,Username,Password,Blocked,Department,Lab_Reports) values ('T16-E1','T16 Lina','T16lina','pw1','0','Lab','2');");
            var ok = Site.Post("api/License/LoginCheck_For_Lab_Reports_Cloud", new { UserName = "T16lina", Password = "pw1" });
            // AdminPriority comes back as "1", the his_db value, so this login reads the his_db
            // row.
            Assert.Equal(new[] { "1", "T16 Lina", "1", "Lab" }, new[] { "ReturnStatus", "EmpName", "AdminPriority", "Department" }.Select(f => (string)ok[f]));
            // T16mira is refused even with her own password, since her Lab_Reports is '0'.
            foreach (var wrong in new[] { new { UserName = "T16lina", Password = "pw2" }, new { UserName = "T16mira", Password = "pw2" } })
                Assert.Equal("Invalid Login", (string)Site.Post("api/License/LoginCheck_For_Lab_Reports_Cloud", wrong)["ReturnMessage"]);

            // The name lookups are passed the empno in the UserName field.
            Assert.Equal("T16 Lina", (string)Site.Post("api/License/Get_User_Name_For_Lab_Reports", new { UserName = "T16-E1" })["EmpName"]);
            Assert.Equal("T16 Lina", (string)Site.Post("api/License/Get_User_Name_For_Lab_Reports_Cloud", new { UserName = "T16-E1" })["EmpName"]);
            // For T16-E2, whose Lab_Reports is '0', the cloud lookup gives a null EmpName.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_For_Lab_Reports_Cloud", new { UserName = "T16-E2" })["EmpName"]);

            var changed = Site.Post("api/License/ChangePasswordDetails_for_Lab_Reports", new { UserName = "T16lina", NewPassword = "pw9" });
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            // The change is read back from helpdesk_it, not from the his_db table the login
            // matched.
            Assert.Equal("pw9", Site.Query("select Password from helpdesk_it.userdetails_complaint where Username='T16lina'").Rows[0][0]);
        }

        [Fact]
        public void Lab_reports_WhatsApp_dispatch_worklist_and_sent_log()
        {
            Site.Sql("delete from his_db.finalized_bill_servicewise_details where UHID like 'T16%'; delete from lab_reports.patient_details_lab where UHID like 'T16%';" +
                     "delete from lab_reports.lab_report_whatsapp_sent_to_patients where UHID like 'T16%'; delete from his_db.lab_report_whatsapp_sent_to_patients where Lab_No like 'T16%';" +
                     "insert into his_db.finalized_bill_servicewise_details (UHID,ENCOUNTER,`BILL DATE`,`SERVICE CODE`) values ('T16-B1','T16-BE1',date_format(curdate(),'%d-%M-%Y'),'MHCM000039'),('T16-B2','T16-BE2',date_format(curdate(),'%d-%M-%Y'),'MHCM000001')," +
                     "('T16-B3','T16-BE3',date_format(curdate() - interval 1 day,'%d-%M-%Y'),'MHCM000039'),('T16-B4','T16-BE4',date_format(curdate(),'%d-%M-%Y'),'MHCM000039');" +
                     "insert into lab_reports.patient_details_lab (UHID,`ENCOUNTER NO`,`LAB NO`,DEPARTMENT,Location,STATUS) values ('T16-U1','T16-X1','T16-LAB1','Biochemistry','MGMHC',0),('T16-U1','T16-X1','T16-LAB2','Haematology','MGMHC',0),('T16-U2','T16-X2','T16-LAB3','Histopathology','MGMHC',0)," +
                     "('T16-U3','T16-X3','T16-LAB4','Biochemistry','PELMELIX',0),('T16-U4','T16-X4','T16-LAB5','Biochemistry','MGMHC',1);" +
                     "insert into his_db.lab_report_whatsapp_sent_to_patients (Lab_No) values ('T16-LAB9'),('T16-LAB9');");
            // Only bills dated today with service code MHCM000039 are listed. BE2 has another code
            // and BE3 is dated the day before.
            var bills = Site.Get("api/License/Get_Bill_Details_for_Lab_Reports_Sending").Where(b => ((string)b["UHID"]).StartsWith("T16")).OrderBy(b => (string)b["UHID"]).ToArray();
            Assert.Equal(new[] { "T16-BE1", "T16-BE4" }, bills.Select(b => (string)b["EncounterNo"]));
            // BillDate returns in the seeded '%d-%M-%Y' shape, rebuilt here with an invariant
            // culture so month names do not depend on the machine.
            Assert.Equal(DateTime.Today.ToString("dd-MMMM-yyyy", System.Globalization.CultureInfo.InvariantCulture), (string)bills[0]["BillDate"]);
            // X1 is listed once although it has two lab numbers. X2 (Histopathology) and X4
            // (STATUS 1) are left out, and PELMELIX rows go to a separate route.
            Assert.Equal(new[] { "T16-X1" }, Mine(Site.Get("api/License/Get_Patient_Details_for_Lab_Reports_Sending"), "EncounterNo"));
            Assert.Equal(new[] { "T16-X3" }, Mine(Site.Get("api/License/Get_Patient_Details_for_Lab_Reports_Sending_for_PELMELIX"), "EncounterNo"));
            // The count is 2 because the seeded Lab_No is deliberately duplicated.
            Assert.Equal(2, (int)Site.Post("api/License/Get_Lab_No_Count", new { Lab_No = "T16-LAB9" })["Lab_Count"]);

            foreach (var lab in new[] { "T16-LAB1", "T16-LAB2" })
            {
                var sent = Site.Post("api/License/Insert_for_Lab_Reports", new { UHID = "T16-U1", EncounterNo = "T16-X1", Patient_Name = "Usha", MobileNo = "9100", Encounter_Type = "OP", Department = "Lab", Report_Date = "2024-01-02", Lab_No = lab, Report_URL = "https://reports.example/" + lab, Report_Triggered_By = "T16 Tech", Location = "MGMHC" });
                Assert.Equal(1, (int)sent["ReturnStatus"]);
                // Each insert is followed by its lab number's count in the lab_reports log
                // becoming 1.
                Assert.Equal(1, (int)Site.Post("api/License/Get_Lab_No_Count_for_Lab_Reports", new { Lab_No = lab })["Lab_Count"]);
            }
            // LAB5 has STATUS 1 but was never logged through Insert_for_Lab_Reports, so its count
            // is 0, since the count reads the sent log.
            Assert.Equal(0, (int)Site.Post("api/License/Get_Lab_No_Count_for_Lab_Reports", new { Lab_No = "T16-LAB5" })["Lab_Count"]);
            // Report_Triggered_Time is not among the posted fields but is expected to be filled.
            var row = Site.Query("select Patient_Name,Report_URL,Location,Report_Triggered_Time is not null from lab_reports.lab_report_whatsapp_sent_to_patients where Lab_No='T16-LAB2'").Rows[0].ItemArray;
            Assert.Equal(new object[] { "Usha", "https://reports.example/T16-LAB2", "MGMHC", 1 }, row);
            // Once both of X1's lab numbers are logged as sent, the worklist no longer includes
            // X1.
            Assert.Empty(Mine(Site.Get("api/License/Get_Patient_Details_for_Lab_Reports_Sending"), "EncounterNo"));
        }

        [Fact]
        public void Sample_collection_record_collection_and_IT_times()
        {
            Site.Sql("delete from his.`patient visit` where UHID like 'T16-S%'; delete from his_db.sample_collection_details where UHID like 'T16%';" +
                     "insert into his.`patient visit` (UHID,`Visit ID`,PatientName,`Visit Date`,Careprovider,Department,Locationame,`Patient Visit Type`) values " +
                     "('T16-S1','T16-V1','Sam','1991-05-06 09:15','Dr A','Cardiology','VALRALIN','OP'),('T16-S2','T16-V2','Tara','1991-05-06 14:20','Dr B','Neurology','PELMELIX','OP')," +
                     "('T16-S3','T16-V3','Uday','1991-05-06 11:00','Dr C','Emergency','VALRALIN','Emergency'),('T16-S4','T16-V4','Vani','1991-05-06 12:00','Dr D','Ortho','ELSEWHERE','OP'),('T16-S5','T16-V5','Wali','1991-05-07 09:00','Dr A','Cardiology','VALRALIN','OP');");
            // On the requested day, only VALRALIN and PELMELIX OP visits come back, latest first.
            // S3 is an Emergency visit, S4's location is ELSEWHERE, and S5 is on the next day.
            var visits = Site.Post("api/License/Get_Patient_Details_for_Sample_Collection", new { FromDate = "1991-05-06" }).Where(v => ((string)v["UHID"]).StartsWith("T16")).ToArray();
            Assert.Equal(new[] { "T16-V2", "T16-V1" }, visits.Select(v => (string)v["EncounterNo"]));
            // Visit_Date is reformatted to dd/MM/yyyy HH:mm, and the location is returned under
            // Location.
            Assert.Equal(new[] { "Tara", "06/05/1991 14:20", "Dr B", "Neurology", "PELMELIX" }, new[] { "PatientName", "Visit_Date", "DoctorName", "Department", "Location" }.Select(f => (string)visits[0][f]));

            // Builds one dictionary per service, keyed by the table's own spaced column names, so
            // two rows are posted for encounter V1.
            var services = new[] { "CBC", "LFT" }.Select(s => new Dictionary<string, string> { { "UHID", "T16-S1" }, { "ENCOUNTER", "T16-V1" }, { "PATIENT NAME", "Sam" }, { "DOCTOR NAME", "Dr A" },
                { "SPECIALITY", "Cardiology" }, { "SERVICE CODE", "L-" + s }, { "SERVICE GROUPNAME", "Lab" }, { "SERVICE NAME", s } }).ToArray();
            PostAs("api/License/Insert_Sample_Collection_Data", services, "T16 Nurse", "VALRALIN");
            // Collected-by and location come from the headers, not the body. CT TIME is stamped
            // and IT TIME is still null.
            Assert.Equal(2, Site.Query("select * from his_db.sample_collection_details where ENCOUNTER='T16-V1' and `COLLECTED BY`='T16 Nurse' and LOCATION='VALRALIN' and `CT TIME` is not null and `IT TIME` is null").Rows.Count);
            var collected = Site.Post("api/License/Get_Sample_Collection_Details", new { EncounterNo = "T16-V1" }).OrderBy(s => (string)s["Service_Name"]).ToArray();
            Assert.Equal(new[] { "CBC", "LFT" }, collected.Select(s => (string)s["Service_Name"]));
            Assert.Equal(new[] { "T16-S1", "Sam", "L-LFT", "Lab" }, new[] { "UHID", "PatientName", "Service_Code", "Service_Group_Name" }.Select(f => (string)collected[1][f]));
            // Both rows are still pending here and carry the doctor and department.
            var pending = Site.Post("api/License/Get_Sample_Collection_Details_CT", new { EncounterNo = "T16-V1" });
            Assert.Equal(new[] { "Dr A", "Dr A" }, pending.Select(s => (string)s["DoctorName"]));
            Assert.Equal("Cardiology", (string)pending[0]["Department"]);
            Assert.Equal(2, (int)Site.Post("api/License/Get_Encounter_Details", new { EncounterNo = "T16-V1" })["RecordCount"]);
            // An encounter with no collected rows gives RecordCount 0 rather than an error.
            Assert.Equal(0, (int)Site.Post("api/License/Get_Encounter_Details", new { EncounterNo = "T16-V9" })["RecordCount"]);

            // The body only needs EncounterNo. Both of V1's rows get the header user as IT
            // collector and an IT time, which empties the pending list.
            PostAs("api/License/Insert_CT_Time_Data", new[] { new { EncounterNo = "T16-V1" } }, "T16 IT", "VALRALIN");
            Assert.Empty(Site.Post("api/License/Get_Sample_Collection_Details_CT", new { EncounterNo = "T16-V1" }));
            Assert.Equal(2, Site.Query("select * from his_db.sample_collection_details where ENCOUNTER='T16-V1' and `IT COLLECTED BY`='T16 IT' and `IT TIME` is not null").Rows.Count);
        }
    }
}
