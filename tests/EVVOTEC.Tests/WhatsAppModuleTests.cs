/*
 * Covers api/License routes that share fixtures. SeedUsers writes three users who differ in one
 * chosen rights column and in the blocked flag, and links one to a doctor record.
 * AssertInvalidLogins checks that each bad login gets the same failure reply. The later tests seed
 * their own T19W template, sent-log, employee and gate-pass rows and read them back through the
 * API or directly with Site.Query. Local functions filter API lists to T19W and sort them so other
 * data and server order do not affect the asserts.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.WhatsAppSendingModule.cs: MOSC score card login, the WhatsApp
    // sending module (login, templates, send log, recipient employees) and the transport gate pass. Seeded values start with T19W.
    public class WhatsAppModuleTests
    {
        /// <summary>
        /// The right argument is spliced into the insert as a column name, so it must name a real
        /// column. The three users are active with the right, blocked with the right, and active
        /// without it. The doctor row links the first user's Username to a DoctorID.
        /// </summary>
        static void SeedUsers(string right)
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T19W%'; delete from his.`doctor masters` where MGMID like 'T19W%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,empno," + right + ") values " +
                     "('T19W-ok','pw1','Wani','Quality','0','T19W-E1','1'),('T19W-gone','pw1','Gone','Quality','1','T19W-E2','1'),('T19W-none','pw1','None','Quality','0','T19W-E3','0');" +
                     "insert into his.`doctor masters` (DoctorID,MGMID) values ('T19W-D1','T19W-ok')");
        }

        static void AssertInvalidLogins(string route)
        {
            // Covers a wrong password, a blocked user and a user lacking the right, and each must
            // get the same reply.
            foreach (var bad in new[] { new { UserName = "T19W-ok", Password = "pw9" }, new { UserName = "T19W-gone", Password = "pw1" }, new { UserName = "T19W-none", Password = "pw1" } })
            {
                var no = Site.Post(route, bad);
                Assert.Equal((0, "Invalid Login"), ((int)no["ReturnStatus"], (string)no["ReturnMessage"]));
            }
        }

        [Fact]
        public void MOSC_score_card_login()
        {
            SeedUsers("MOSC_Score_Card_Quality");
            var ok = Site.Post("api/License/LoginCheck_MOSC_Score_Card", new { UserName = "T19W-ok", Password = "pw1" });
            // AdminPriority echoes the seeded right value 1. DoctorID comes from the doctor row
            // whose MGMID equals the Username.
            Assert.Equal((1, "Wani", "Quality", "1", "T19W-D1"), ((int)ok["ReturnStatus"], (string)ok["EmpName"], (string)ok["Department"], (string)ok["AdminPriority"], (string)ok["DoctorID"]));
            AssertInvalidLogins("api/License/LoginCheck_MOSC_Score_Card");
            // This lookup takes the employee number, not the login name. The user without the
            // right gets null at 295.
            Assert.Equal("Wani", (string)Site.Post("api/License/Get_User_Name_MOSC_Score_Card", new { UserName = "T19W-E1" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_MOSC_Score_Card", new { UserName = "T19W-E3" })["EmpName"]);
        }

        [Fact]
        public void WhatsApp_sending_module_login_and_password()
        {
            SeedUsers("WhatsApp_Sending_Module");
            var ok = Site.Post("api/License/LoginCheck_WhatsApp_Sending_Module", new { UserName = "T19W-ok", Password = "pw1" });
            Assert.Equal((1, "Wani", "Quality", "1"), ((int)ok["ReturnStatus"], (string)ok["EmpName"], (string)ok["Department"], (string)ok["AdminPriority"]));
            AssertInvalidLogins("api/License/LoginCheck_WhatsApp_Sending_Module");
            Assert.Equal("Wani", (string)Site.Post("api/License/Get_User_Name_WhatsApp_Sending_Module", new { UserName = "T19W-E1" })["EmpName"]);

            // Logging in with the new password right after proves the change was stored.
            var changed = Site.Post("api/License/ChangePasswordDetails_for_WhatsApp_Sending_Module", new { UserName = "T19W-ok", NewPassword = "pw2" });
            Assert.Equal((1, "Password Changed Successfully"), ((int)changed["ReturnStatus"], (string)changed["ReturnMessage"]));
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_WhatsApp_Sending_Module", new { UserName = "T19W-ok", Password = "pw2" })["ReturnStatus"]);
        }

        [Fact]
        public void WhatsApp_message_templates_and_send_log()
        {
            Site.Sql("delete from his_db.whatsapp_template_list where Template_Name like 'T19W%'; delete from lab_reports.whatsapp_content_template where Template_Name like 'T19W%';" +
                     "delete from his_db.whatsapp_sms_sent_details where Template_Name like 'T19W%';" +
                     "insert into his_db.whatsapp_template_list (Template_Name,Content,Type) values ('T19W greet','Hello {1}','Text'),('T19W camp','Health camp on {1}','Text'),('T19W poster','poster.jpg','Image');" +
                     "insert into lab_reports.whatsapp_content_template (Template_Name,Content,Msg_Type,STATUS) values ('T19W report','Your report is ready','Text','0'),('T19W old','Old','Text','1'),('T19W map','map.png','Image','0')");
            // Posts an empty body, keeps T19W templates, joins the chosen fields with spaces and
            // the sorted rows with "|".
            string Mine(string route, params string[] fields) => string.Join("|", Site.Post("api/License/" + route, new { }).Where(t => ((string)t["Template_Name"]).StartsWith("T19W"))
                .Select(t => string.Join(" ", fields.Select(f => (string)t[f]))).OrderBy(s => s));
            // The Text list keeps only Type Text rows from the template list, so the image
            // template is absent.
            Assert.Equal("T19W camp Health camp on {1}|T19W greet Hello {1}", Mine("Get_Content_List_for_Text", "Template_Name", "Content"));
            Assert.Equal("T19W poster poster.jpg", Mine("Get_Content_List_for_Image", "Template_Name", "Content"));
            // The call-center list reads the other template table and keeps STATUS 0 rows of both
            // types, dropping the STATUS 1 row.
            Assert.Equal("T19W map Image|T19W report Text", Mine("Get_Content_List_for_Text_for_Call_Center", "Template_Name", "Msg_Type"));

            foreach (var emp in new[] { "T19W-E1", "T19W-E2" })
                Assert.Equal(1, (int)Site.Post("api/License/Insert_SMS_Sent_Details", new { Template_Name = "T19W greet", EmpNo = emp, EmpName = "Emp " + emp, MobileNo = "9190000081", SMS_Sent_BY = "T19W-ok" })["ReturnStatus"]);
            // Filtering on a non-null SMS_Sent_Time checks that the route stamps a send time.
            var log = Site.Query("select EmpNo,EmpName,MobileNo,SMS_Sent_BY from his_db.whatsapp_sms_sent_details where Template_Name='T19W greet' and SMS_Sent_Time is not null order by EmpNo").Rows.Cast<System.Data.DataRow>();
            Assert.Equal(new[] { "T19W-E1 Emp T19W-E1 9190000081 T19W-ok", "T19W-E2 Emp T19W-E2 9190000081 T19W-ok" }, log.Select(r => string.Join(" ", r.ItemArray)));
        }

        [Fact]
        public void WhatsApp_recipient_employee_list_maintenance()
        {
            Site.Sql("delete from his_db.employee_db where empno like 'T19W%'");
            // Mobile numbers are built by suffix: "919000009" + "1" gives "9190000091".
            foreach (var n in new[] { "1", "2" })
                Site.Post("api/License/Insert_Employee_Details", new { EmpNo = "T19W-E" + n, EmpName = "Emp " + n, Department = "Nursing", Designation = "Staff Nurse", MobileNo = "919000009" + n });
            string Mine() => string.Join("|", Site.Post("api/License/Get_Employee_Details", new { }).Where(e => ((string)e["EmpNo"]).StartsWith("T19W")).Select(e => e["EmpNo"] + " " + e["EmpName"] + " " + e["Designation"] + " " + e["MobileNo"]).OrderBy(s => s));
            Assert.Equal("T19W-E1 Emp 1 Staff Nurse 9190000091|T19W-E2 Emp 2 Staff Nurse 9190000092", Mine());

            // Disabling echoes the EmpNo, sets blocked to 1 with the reason, and drops the
            // employee from Get_Employee_Details.
            var disabled = Site.Post("api/License/User_Disable_for_Employee", new { EmpNo = "T19W-E1", Reason = "resigned" });
            Assert.Equal("T19W-E1", (string)disabled["EmpNo"]);
            Assert.Equal("T19W-E2 Emp 2 Staff Nurse 9190000092", Mine());
            Assert.Equal(new object[] { "1", "resigned" }, Site.Query("select blocked,Reason_for_Disable from his_db.employee_db where empno='T19W-E1'").Rows[0].ItemArray);
            // the particular lookup finds a disabled employee too
            Assert.Equal("Nursing", (string)Site.Post("api/License/Get_Employee_Details_for_Particular", new { EmpNo = "T19W-E1" }).Single()["Department"]);
            // An unknown EmpNo gives an empty list.
            Assert.Empty(Site.Post("api/License/Get_Employee_Details_for_Particular", new { EmpNo = "T19W-none" }));
        }

        [Fact]
        public void Transport_vehicle_gate_pass_entry()
        {
            // The gate-pass lookup reads employee_current_data and renames its columns: Code to
            // EmpNo, `Employee Name` to EmpName, Phone to MobileNo.
            Site.Sql("delete from his_db.employee_current_data where Code like 'T19W%'; delete from his_db.gate_pass_entry_transport_department where empno like 'T19W%';" +
                     "insert into his_db.employee_current_data (Code,`Employee Name`,Department,Designation,Phone) values ('T19W-E1','Wani','Quality','Manager','9190000095')");
            var emp = Site.Post("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass", new { EmpNo = "T19W-E1" }).Single();
            Assert.Equal(("T19W-E1", "Wani", "Quality", "Manager", "9190000095"), ((string)emp["EmpNo"], (string)emp["EmpName"], (string)emp["Department"], (string)emp["Designation"], (string)emp["MobileNo"]));
            Assert.Empty(Site.Post("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass", new { EmpNo = "T19W-none" }));

            Site.Post("api/License/Insert_Vehicle_Gate_Pass_Details", new { EmpNo = "T19W-E1", EmpName = "Wani", Department = "Quality", Designation = "Manager", MobileNo = "9190000095",
                No_of_Vehicle = "2", Type_of_Vehicle1 = "Car", Vehicle_Number1 = "tn01ab1234", Type_of_Vehicle2 = "Bike", Vehicle_Number2 = "tn02cd5678", Updated_By = "T19W-ok" });
            // The second pass has one vehicle, so its second type and number are empty.
            Site.Post("api/License/Insert_Vehicle_Gate_Pass_Details", new { EmpNo = "T19W-E2", EmpName = "Babu", Department = "IT", Designation = "Engineer", MobileNo = "9190000096",
                No_of_Vehicle = "1", Type_of_Vehicle1 = "Bike", Vehicle_Number1 = "tn03ef9012", Type_of_Vehicle2 = "", Vehicle_Number2 = "", Updated_By = "T19W-ok" });
            var passes = Site.Post("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass_All", new { }).Where(p => ((string)p["EmpNo"]).StartsWith("T19W")).OrderBy(p => (string)p["EmpNo"]).ToList();
            // Vehicle numbers are stored upper-cased (tn01ab1234 becomes TN01AB1234), the empty
            // second vehicle leaves adjacent spaces, and new passes have Status 0.
            Assert.Equal(new[] { "T19W-E1 2 Car TN01AB1234 Bike TN02CD5678 T19W-ok 0", "T19W-E2 1 Bike TN03EF9012   T19W-ok 0" }, passes.Select(p => p["EmpNo"] + " " + p["No_of_Vehicle"] + " " + p["Type_of_Vehicle1"] + " " +
                p["Vehicle_Number1"] + " " + p["Type_of_Vehicle2"] + " " + p["Vehicle_Number2"] + " " + p["Updated_By"] + " " + p["Status"]));
        }
    }
}
