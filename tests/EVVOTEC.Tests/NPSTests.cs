/*
 * Posts grooming audits and reads them back, then seeds login users and checks login, the failure
 * reply and a password change. Each test first deletes its own T11N rows, so reruns start from the
 * same data. IncidentTests.Pick takes several fields in a given order, so each record is checked
 * in one comparison.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/NPS routes of Controllers/NPSController.cs: the staff grooming audit (his_db.nps_grooming_details) and the module's login
    // and password change (helpdesk_it.userdetails_complaint); every seeded value starts with T11N.
    public class NPSTests
    {
        [Fact]
        public void Staff_grooming_audit()
        {
            Site.Sql("delete from his_db.nps_grooming_details where empno like 'T11N%'");
            var audit = new { EmployeeID = "T11N-E1", Name = "T11N One", Department = "Security", Uniform = "1", Shave = "1", Hair = "1", Face = "1", Accessories = "0", Shoes = "1", Nails = "1", IDCard = "1",
                Remarks = "no watch", Total = "7", Entered_By = "T11N Auditor" };
            Assert.Equal(1, (int)Site.Post("api/NPS/Insert_Grooming_Detail", audit)["ReturnStatus"]);
            // The second audit sends only a name, a total and the auditor, to check how absent
            // fields are stored.
            Assert.Equal(1, (int)Site.Post("api/NPS/Insert_Grooming_Detail", new { EmployeeID = "T11N-E2", Name = "T11N Two", Total = "5", Entered_By = "T11N Auditor" })["ReturnStatus"]);

            var rows = Site.Get("api/NPS/Get_NPS_Details").Where(r => ((string)r["EmployeeID"]).StartsWith("T11N")).OrderBy(r => (string)r["EmployeeID"]).ToList();
            Assert.Equal(new[] { "T11N One", "Security", "1", "0", "no watch", "7", "T11N Auditor" }, IncidentTests.Pick(rows[0], "Name", "Department", "Uniform", "Accessories", "Remarks", "Total", "Entered_By"));
            // Entered_Time is filled in by the route, since the request carries no time.
            Assert.NotEmpty((string)rows[0]["Entered_Time"]);
            // fields left out are stored as ""
            Assert.Equal(new[] { "T11N Two", "", "", "5" }, IncidentTests.Pick(rows[1], "Name", "Department", "Uniform", "Total"));
            // The direct query shows the empty strings are stored and not only returned: neither
            // Department nor Shoes is null for T11N-E2.
            Assert.Equal(0, Site.Query("select * from his_db.nps_grooming_details where empno='T11N-E2' and (Department is null or Shoes is null)").Rows.Count);
        }

        [Fact]
        public void NPS_login_and_password()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T11N%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Username,Password,empname,Department,adminpriority,Blocked,NPS) values " +
                     "('T11N-E1','t11n.one','pw1','T11N One','HR','1','0','1'),('T11N-E2','t11n.two','pw2','T11N Two','HR','0','0','0');");
            // t11n.one has the NPS flag 1 and is not blocked, so its correct password logs in.
            var ok = Site.Post("api/NPS/LoginCheck_NPS", new { UserName = "t11n.one", Password = "pw1" });
            Assert.Equal(new[] { "1", "T11N One", "1", "HR" }, IncidentTests.Pick(ok, "ReturnStatus", "EmpName", "AdminPriority", "Department"));
            // A wrong password and a user without the NPS flag get the same reply, so the message
            // does not show which check failed.
            foreach (var bad in new[] { new { UserName = "t11n.one", Password = "pw2" }, new { UserName = "t11n.two", Password = "pw2" } })
                Assert.Equal(new[] { "0", "Invalid Login" }, IncidentTests.Pick(Site.Post("api/NPS/LoginCheck_NPS", bad), "ReturnStatus", "ReturnMessage"));

            var changed = Site.Post("api/NPS/ChangePasswordDetails", new { UserName = "t11n.one", newpassword = "pw9" });
            Assert.Equal(new[] { "1", "Password Changed Successfully" }, IncidentTests.Pick(changed, "ReturnStatus", "ReturnMessage"));
            Assert.Equal(1, (int)Site.Post("api/NPS/LoginCheck_NPS", new { UserName = "t11n.one", Password = "pw9" })["ReturnStatus"]);
            // The other user's password is unchanged, so the change touches only the named user.
            Assert.Equal("pw2", Site.Query("select Password from helpdesk_it.userdetails_complaint where empno='T11N-E2'").Rows[0][0]);
        }
    }
}
