/*
 * Runs the WiFi SMS endpoints against a live database and checks their JSON replies, using
 * Site.Post for the endpoints, Site.Sql to seed rows and Site.Query to read them back. Each test
 * first deletes its own T10-prefixed rows and then inserts fresh ones, so reruns start from the
 * same state. Replies are filtered to the T10 prefix because other rows may share these tables.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Wifi (Controllers/WifiController.cs): the portal of the admission WiFi SMS, over
    // his_db.`discharged patient list_for_wifi_service`. Every seeded value starts with T10.
    public class WifiTests
    {
        /// <summary>
        /// Each seeded values tuple must follow this column order, ending with the sent flag, the
        /// sent time and the location.
        /// </summary>
        const string Patients = "insert into his_db.`discharged patient list_for_wifi_service` (`Admission Date`,Time,UHID,EncounterNo,`Patient Name`,MobileNo,isSMSSent,SMS_Sent_Time,Location) values ";

        /// <summary>
        /// A route such as "LoginCheck" becomes api/Wifi/LoginCheck.
        /// </summary>
        static JToken P(string route, object body) { return Site.Post("api/Wifi/" + route, body); }

        static void SeedPatients()
        {
            // W1 is marked sent with a time. W2 and W3 are unsent, have an empty time and carry
            // the longer location value that the location-specific list selects on.
            Site.Sql("delete from his_db.`discharged patient list_for_wifi_service` where UHID like 'T10%';" + Patients +
                     "('14-July-2003','09:10','T10-W1','T10-WE1','T10 Priya','9000010091','1','2003-07-14 09:30:00','VALRALIN')," +
                     "('15-July-2003','11:00','T10-W2','T10-WE2','T10 Qadir','9000010092','0','','VALRALINQuametro')," +
                     "('16-July-2003','08:00','T10-W3','T10-WE3','T10 Rosy','9000010093','0','','VALRALINQuametro')");
        }

        [Fact]
        public void Wifi_portal_login()
        {
            // Only wf1 is expected to log in. Its AdminPriority of "2" matches its wifisms value,
            // not its LessonLearnt value of "1".
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T10%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,wifisms,LessonLearnt) values " +
                     "('T10-wf1','pw1','T10 Sara','T10-IT','0','2','1'),('T10-wf2','pw2','T10 Tarun','T10-IT','0','0','2'),('T10-wf3','pw3','T10 Usha','T10-IT','1','1','1')");
            var ok = P("LoginCheck", new { UserName = "T10-wf1", Password = "pw1" });
            Assert.Equal(new[] { "1", "T10 Sara", "T10-IT", "2" }, new[] { "ReturnStatus", "EmpName", "Department", "AdminPriority" }.Select(k => (string)ok[k]));
            Assert.Equal("Invalid Login", (string)P("LoginCheck", new { UserName = "T10-wf1", Password = "bad" })["ReturnMessage"]);
            // wf2 has the correct password but wifisms set to 0.
            Assert.Equal(0, (int)P("LoginCheck", new { UserName = "T10-wf2", Password = "pw2" })["ReturnStatus"]);
            // wf3 differs from wf1 by having Blocked set and wifisms set to 1.
            Assert.Equal(0, (int)P("LoginCheck", new { UserName = "T10-wf3", Password = "pw3" })["ReturnStatus"]);
        }

        [Fact]
        public void Wifi_sms_delivery_lists()
        {
            SeedPatients();
            // This range returns W1 and W2 but not W3, whose admission falls a day later.
            var all = P("Get_Patient_List", new { FromDate = "2003-07-14", ToDate = "2003-07-15" }).Where(p => ((string)p["UHID"]).StartsWith("T10")).ToList();
            Assert.Equal(new[] { "T10-W1", "T10-W2" }, all.Select(p => (string)p["UHID"]));
            // The admission date and time come back joined by a space, and the stored sent time is
            // reformatted as day/month/year hour:minute.
            Assert.Equal(new[] { "T10-WE1", "T10 Priya", "9000010091", "14-July-2003 09:10", "1", "14/07/2003 09:30", "VALRALIN" },
                new[] { "EncounterNo", "Patient_Name", "MobileNo", "AdmissionDate", "Status", "SMS_Sent_Time", "Location" }.Select(k => (string)all[0][k]));
            Assert.Equal("", (string)all[1]["SMS_Sent_Time"]);

            // This range covers all three rows, but W1 is left out because its location value
            // differs.
            var quametro = P("Get_Patient_List_for_VALRALIN_Quametro", new { FromDate = "2003-07-14", ToDate = "2003-07-16" }).Where(p => ((string)p["UHID"]).StartsWith("T10"));
            Assert.Equal(new[] { "T10-W2", "T10-W3" }, quametro.Select(p => (string)p["UHID"]));
        }

        [Fact]
        public void Correct_mobile_number_and_requeue_sms()
        {
            SeedPatients();
            var one = P("Get_Single_Patient_List", new { EncounterNo = "T10-WE1" }).Single();
            Assert.Equal(new[] { "T10-W1", "T10 Priya", "9000010091", "14-July-2003 09:10" }, new[] { "UHID", "Patient_Name", "MobileNo", "AdmissionDate" }.Select(k => (string)one[k]));
            Assert.Empty(P("Get_Single_Patient_List", new { EncounterNo = "T10-none" }));

            // The update is expected to set the sent flag back to 0, clear the sent time and stamp
            // the modifier and the time, while W2 stays unchanged.
            Assert.Equal(1, (int)P("Update_MobileNo", new { EncounterNo = "T10-WE1", MobileNo = "9000010099", Modified_By = "T10 Sara" })["ReturnStatus"]);
            var rows = Site.Query("select MobileNo,isSMSSent,SMS_Sent_Time,Modified_By,Modified_Time is not null from his_db.`discharged patient list_for_wifi_service` where UHID like 'T10%' order by UHID");
            Assert.Equal(new object[] { "9000010099", "0", "", "T10 Sara", 1 }, rows.Rows[0].ItemArray);
            Assert.Equal("9000010092", rows.Rows[1]["MobileNo"]);
        }
    }
}
