/*
 * Checks the referral automation routes under api/License: the login, the user name lookup, the
 * list by date range, the single-record read and the update. Users come from
 * LicenseLoginTests.User with right values 1 and 2, and only the first is expected to log in.
 * Referral rows are inserted directly after deleting earlier T17R rows and then read back through
 * the API. The update uses an id taken from the list result, so the list call has to come first.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License referral automation: login (helpdesk_it) and the referral records of his_db.referral_automation_details;
    // every seeded value starts with T17R.
    public class ReferralAutomationTests
    {
        [Fact]
        public void Referral_automation_login_and_referral_records()
        {
            LicenseLoginTests.User("T17R-U1", "Referral_Automation", "1");
            LicenseLoginTests.User("T17R-U2", "Referral_Automation", "2");
            var login = Site.Post("api/License/LoginCheck_Referral_Automation", new { UserName = "T17R-U1", Password = "pw" });
            Assert.Equal(1, (int)login["ReturnStatus"]);
            // AdminPriority is expected to echo the right value "1" given to T17R-U1.
            Assert.Equal(new[] { "T17R-U1 Name", "T17 Dept", "1" }, new[] { (string)login["EmpName"], (string)login["Department"], (string)login["AdminPriority"] });
            var refused = Site.Post("api/License/LoginCheck_Referral_Automation", new { UserName = "T17R-U2", Password = "pw" });
            // ReturnStatus is compared as the string "0" here, not as an int.
            Assert.Equal(new[] { "0", "Invalid Login" }, new[] { (string)refused["ReturnStatus"], (string)refused["ReturnMessage"] });
            Assert.Equal("T17R-U1 Name", (string)Site.Post("api/License/Get_User_Name_for_Referral_Automation", new { UserName = "T17R-U1" })["EmpName"]);

            Site.Sql("delete from his_db.referral_automation_details where Patient_Name like 'T17R%';" +
                     "insert into his_db.referral_automation_details (EmployeeID,Patient_Name,Age,Phone_No,Appointment_Date,Patient_Vist,Referred_To,Referred_By,Referred_Department,Registered_Date,Location) values " +
                     "('E1','T17R Anu','40','900','2001-05-03','OP','Dr A','Dr X','Ortho','2001-05-02 09:15','MGMHC'),('E2','T17R Babu','55','901','2001-05-04','IP','Dr B','Dr Y','ENT','2001-05-03 10:00','PELMELIX')," +
                     "('E3','T17R Chitra','30','902','2001-06-04','OP','Dr C','Dr Z','ENT','2001-06-01 10:00','MGMHC')");
            // Sorting by Patient_Name fixes list[0] as Anu and list[1] as Babu.
            var list = Site.Post("api/License/Get_Patient_List_Referral_Automation", new { FromDate = "2001-05-01", ToDate = "2001-05-31" }).Where(r => ((string)r["Patient_Name"]).StartsWith("T17R")).OrderBy(r => (string)r["Patient_Name"]).ToList();
            Assert.Equal(new[] { "T17R Anu", "T17R Babu" }, list.Select(r => (string)r["Patient_Name"]));
            // Appointment_Date keeps its yyyy-MM-dd form, while Registered_Date '2001-05-02 09:15'
            // is reformatted as "02/05/2001 09:15".
            Assert.Equal(new[] { "E1", "40", "900", "2001-05-03", "OP", "Dr A", "Dr X", "Ortho", "02/05/2001 09:15", "MGMHC" },
                         new[] { "EmployeeID", "Age", "Phone_No", "Appointment_Date", "Patient_Vist", "Referred_To", "Referred_By", "Referred_Department", "Registered_Date", "Location" }.Select(f => (string)list[0][f]));

            string id = (string)list[1]["id"];
            // The update sends every editable field except Registered_Date and Location.
            var upd = Site.Post("api/License/Update_Referral_Details", new { id, EmployeeID = "E9", Patient_Name = "T17R Babu K", Age = "56", Phone_No = "909", Appointment_Date = "2001-05-09", Patient_Vist = "OP", Referred_To = "Dr Q", Referred_By = "Dr Y", Referred_Department = "Neuro" });
            Assert.Equal(1, (int)upd["ReturnStatus"]);
            var one = Site.Post("api/License/Get_Particular_Patient_List_Referral_Automation", new { id }).Single();
            // All the sent fields come back changed, but Registered_Date stays "03/05/2001 10:00",
            // so the update leaves it alone.
            Assert.Equal(new[] { "E9", "T17R Babu K", "56", "909", "2001-05-09", "Dr Q", "Neuro", "03/05/2001 10:00" },
                         new[] { "EmployeeID", "Patient_Name", "Age", "Phone_No", "Appointment_Date", "Referred_To", "Referred_Department", "Registered_Date" }.Select(f => (string)one[f]));
            // Anu's row still has Dr A, so the update touched only the row with the given id.
            Assert.Equal("Dr A", Site.Query("select Referred_To from his_db.referral_automation_details where Patient_Name='T17R Anu'").Rows[0][0]);
        }
    }
}
