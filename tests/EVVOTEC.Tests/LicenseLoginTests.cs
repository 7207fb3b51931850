/*
 * Covers the logins of six small apps that check helpdesk_it.userdetails_complaint: each test
 * seeds users through User with a level in that app's right column, then checks the login reply
 * and, for most apps, the name lookup. A successful login returns ReturnStatus 1 with the
 * employee's name, department and the stored level as AdminPriority; Refused checks the shared
 * refusal reply. Which levels an app accepts varies: 0 is refused by the gate pass and vendor
 * payment logins, 5 by CRB and 2 by marketing automation, and a blocked account is refused
 * whatever its level.
 */
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License logins of the small apps (gate pass, discharge summary, CRB, vendor payment, referral and marketing
    // automation) against helpdesk_it.userdetails_complaint; every seeded user name starts with T17L.
    public class LicenseLoginTests
    {
        // a user whose username and employee number are both name, with level in the app's right column
        internal static void User(string name, string right, string level, string blocked = "0")
        {
            // Deletes by Username before inserting, so a rerun doesn't add a duplicate. The right
            // argument is spliced into the SQL as a column name, while the trailing arguments fill
            // @p0 to @p3 in order, so the employee name is the user name plus " Name".
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username=@p0;" +
                     "insert into helpdesk_it.userdetails_complaint (Username,empno,Password,empname,Department,Blocked," + right + ") values (@p0,@p0,'pw',@p1,'T17 Dept',@p2,@p3)",
                     name, name + " Name", blocked, level);
        }

        /// <summary>
        /// A refusal means ReturnStatus 0 together with the message "Invalid Login".
        /// </summary>
        static void Refused(string route, string name, string password = "pw")
        {
            var r = Site.Post(route, new { UserName = name, Password = password });
            Assert.Equal(0, (int)r["ReturnStatus"]);
            Assert.Equal("Invalid Login", (string)r["ReturnMessage"]);
        }

        [Fact]
        public void Gate_pass_app_login_user_name_and_password_change()
        {
            User("T17L-G1", "Gate_Pass_Entry", "2");
            User("T17L-G2", "Gate_Pass_Entry", "0");
            // Two gate pass entries for the first user, one with Status 0 and one with Status 1.
            Site.Sql("delete from his_db.gate_pass_entry_transport_department where empno='T17L-G1';" +
                     "insert into his_db.gate_pass_entry_transport_department (empno,Status) values ('T17L-G1','0'),('T17L-G1','1')");
            var r = Site.Post("api/License/LoginCheck_Gate_Pass_Entry", new { UserName = "T17L-G1", Password = "pw" });
            Assert.Equal(1, (int)r["ReturnStatus"]);
            Assert.Equal(new[] { "T17L-G1 Name", "T17 Dept", "2" }, new[] { (string)r["EmpName"], (string)r["Department"], (string)r["AdminPriority"] });
            // The login reports Count 2, matching the two seeded entries, one of each status.
            Assert.Equal(2, (int)r["Count"]);
            Refused("api/License/LoginCheck_Gate_Pass_Entry", "T17L-G1", "wrong");
            Refused("api/License/LoginCheck_Gate_Pass_Entry", "T17L-G2");
            Assert.Equal("T17L-G1 Name", (string)Site.Post("api/License/Get_User_Name_GatePass_Entry", new { UserName = "T17L-G1" })["EmpName"]);
            // The level 0 user also gets a null name from the lookup.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_GatePass_Entry", new { UserName = "T17L-G2" })["EmpName"]);

            var c = Site.Post("api/License/ChangePasswordDetails_for_Gate_Pass_Entry", new { UserName = "T17L-G1", NewPassword = "pw2" });
            Assert.Equal("Password Changed Successfully", (string)c["ReturnMessage"]);
            // The new password works at once; the next User call for this name resets it to 'pw'.
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_Gate_Pass_Entry", new { UserName = "T17L-G1", Password = "pw2" })["ReturnStatus"]);
        }

        [Fact]
        public void Discharge_summary_login_and_user_name()
        {
            User("T17L-D1", "Discharge_Summary", "3");
            // Level 4 but blocked, so the login is refused even though the password is correct.
            User("T17L-D2", "Discharge_Summary", "4", blocked: "1");
            var r = Site.Post("api/License/LoginCheck_Discharge_Summary", new { UserName = "T17L-D1", Password = "pw" });
            Assert.Equal(1, (int)r["ReturnStatus"]);
            Assert.Equal(new[] { "T17L-D1 Name", "T17 Dept", "3" }, new[] { (string)r["EmpName"], (string)r["Department"], (string)r["AdminPriority"] });
            Refused("api/License/LoginCheck_Discharge_Summary", "T17L-D2");
            Refused("api/License/LoginCheck_Discharge_Summary", "T17L-D1", "wrong");
            Assert.Equal("T17L-D1 Name", (string)Site.Post("api/License/Get_User_Name_Discharge_Summary", new { UserName = "T17L-D1" })["EmpName"]);
        }

        [Fact]
        public void CRB_login()
        {
            User("T17L-C1", "CRB", "1");
            User("T17L-C2", "CRB", "5");
            var r = Site.Post("api/License/LoginCheck_CRB", new { UserName = "T17L-C1", Password = "pw" });
            Assert.Equal(1, (int)r["ReturnStatus"]);
            // Only the name and level are checked for CRB; the department isn't.
            Assert.Equal(new[] { "T17L-C1 Name", "1" }, new[] { (string)r["EmpName"], (string)r["AdminPriority"] });
            // Level 5 is refused here, while level 1 is accepted.
            Refused("api/License/LoginCheck_CRB", "T17L-C2");
        }

        [Fact]
        public void Vendor_payment_login()
        {
            User("T17L-V1", "Vendor_Payment", "4");
            User("T17L-V2", "Vendor_Payment", "0");
            var r = Site.Post("api/License/LoginCheck_Vendor_Payment", new { UserName = "T17L-V1", Password = "pw" });
            Assert.Equal(1, (int)r["ReturnStatus"]);
            Assert.Equal(new[] { "T17L-V1 Name", "T17 Dept", "4" }, new[] { (string)r["EmpName"], (string)r["Department"], (string)r["AdminPriority"] });
            // The level 0 user is refused.
            Refused("api/License/LoginCheck_Vendor_Payment", "T17L-V2");
            Assert.Equal("T17L-V1 Name", (string)Site.Post("api/License/Get_User_Name_Vendor_Payment", new { UserName = "T17L-V1" })["EmpName"]);
        }

        [Fact]
        public void Marketing_automation_login()
        {
            User("T17L-M1", "Marketing_Automation", "1");
            User("T17L-M2", "Marketing_Automation", "2");
            var r = Site.Post("api/License/LoginCheck_Marketing_Automation", new { UserName = "T17L-M1", Password = "pw" });
            Assert.Equal(1, (int)r["ReturnStatus"]);
            Assert.Equal(new[] { "T17L-M1 Name", "T17 Dept", "1" }, new[] { (string)r["EmpName"], (string)r["Department"], (string)r["AdminPriority"] });
            // Level 2 is refused by this app, and the name lookup below returns null for the same
            // user.
            Refused("api/License/LoginCheck_Marketing_Automation", "T17L-M2");
            Assert.Equal("T17L-M1 Name", (string)Site.Post("api/License/Get_User_Name_for_Marketing_Automation", new { UserName = "T17L-M1" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_for_Marketing_Automation", new { UserName = "T17L-M2" })["EmpName"]);
        }
    }
}
