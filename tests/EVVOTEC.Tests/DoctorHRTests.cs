/*
 * Exercises api/DoctorHR: login for users with a Doctor_HR right, doctor lists filtered by
 * AdminPriority, a single-doctor read, and two updates, one for credential fields and one for
 * document paths. P prefixes the controller route. SeedDoctors resets the T10 doctor rows before
 * each test that reads them, and the login test seeds its own user rows. Lists are filtered to the
 * T10 prefix because the tables are shared with other data.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/DoctorHR (Controllers/DoctorHRController.cs): the CEO office's doctor credential files in
    // doctors_details_ceo_office, for the users with a Doctor_HR right. Every seeded value starts with T10.
    public class DoctorHRTests
    {
        /// <summary>
        /// Lets each call name only the action.
        /// </summary>
        static JToken P(string route, object body) { return Site.Post("api/DoctorHR/" + route, body); }

        /// <summary>
        /// Two doctors at MGMHC and one at PELMELIX let the per-priority filter be told apart. Only
        /// DR1 has an Others_FilePath.
        /// </summary>
        static void SeedDoctors()
        {
            Site.Sql("delete from doctors_details_ceo_office.doctors_details where `EMPLOYEE ID` like 'T10%';" +
                     "insert into doctors_details_ceo_office.doctors_details (Location,`DOCTOR NAME`,DEPARTMENT,DESIGNATION,`EMPLOYEE ID`,`TNMC number`,`TNMC expiry date`,Others_FilePath) values " +
                     "('MGMHC','T10 Dr Vani','Cardiology','Consultant','T10-DR1','TN1','2030-01-01','/files/t10-1.pdf'),('MGMHC','T10 Dr Wasim','Neurology','Registrar','T10-DR2','TN2','2031-01-01','')," +
                     "('PELMELIX','T10 Dr Xena','Oncology','Consultant','T10-DR3','TN3','2032-01-01','')");
        }

        [Fact]
        public void Doctor_hr_login()
        {
            // The three users cover a valid user with Doctor_HR 2, one with Doctor_HR 0, and a
            // blocked user with Doctor_HR 1.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T10%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,Department,Blocked,Doctor_HR) values " +
                     "('T10-dh1','pw1','T10 Yamuna','T10-DE1','T10-HR','0','2'),('T10-dh2','pw2','T10 Zubair','T10-DE2','T10-HR','0','0'),('T10-dh3','pw3','T10 Anil','T10-DE3','T10-HR','1','1')");
            var ok = P("LoginCheck_Doctor_HR", new { UserName = "T10-dh1", Password = "pw1" });
            // On success ReturnStatus is "1" and AdminPriority carries the user's Doctor_HR value,
            // here "2".
            Assert.Equal(new[] { "1", "T10 Yamuna", "T10-HR", "2" }, new[] { "ReturnStatus", "EmpName", "Department", "AdminPriority" }.Select(k => (string)ok[k]));
            Assert.Equal("Invalid Login", (string)P("LoginCheck_Doctor_HR", new { UserName = "T10-dh1", Password = "bad" })["ReturnMessage"]);
            // A Doctor_HR of "0" gives ReturnStatus 0 even with the right password.
            Assert.Equal(0, (int)P("LoginCheck_Doctor_HR", new { UserName = "T10-dh2", Password = "pw2" })["ReturnStatus"]);
            // The name lookup matches the employee number (empno), not the Username column.
            Assert.Equal("T10 Yamuna", (string)P("Get_User_Name_for_Doctor_HR", new { UserName = "T10-DE1" })["EmpName"]);
            // The blocked user's lookup yields no EmpName.
            Assert.Null((string)P("Get_User_Name_for_Doctor_HR", new { UserName = "T10-DE3" })["EmpName"]);
        }

        [Fact]
        public void View_doctor_credential_files()
        {
            SeedDoctors();
            // AdminPriority 1 gives the MGMHC doctors.
            var mgmhc = P("Get_Doctor_Details", new { AdminPriority = "1" }).Where(d => ((string)d["EmployeeID"]).StartsWith("T10")).ToList();
            // Vani is expected before Wasim, which both seed order and name order give.
            Assert.Equal(new[] { "T10 Dr Vani", "T10 Dr Wasim" }, mgmhc.Select(d => (string)d["DoctorName"]));
            // Column names are remapped, for example DOCTOR NAME to DoctorName and TNMC number to
            // TNMC_number.
            Assert.Equal(new[] { "Cardiology", "Consultant", "TN1", "2030-01-01", "/files/t10-1.pdf" }, new[] { "Department", "DESIGNATION", "TNMC_number", "TNMC_expiry_date", "Others_FilePath" }.Select(k => (string)mgmhc[0][k]));
            // AdminPriority 2 gives the PELMELIX doctor only.
            Assert.Equal(new[] { "T10-DR3" }, P("Get_Doctor_Details", new { AdminPriority = "2" }).Select(d => (string)d["EmployeeID"]).Where(e => e.StartsWith("T10")));
            // Priority 3 is checked without the T10 filter, so it must return nothing at all.
            Assert.Empty(P("Get_Doctor_Details", new { AdminPriority = "3" }));

            var one = P("Get_Particular_Doctor_Details", new { EmployeeID = "T10-DR2" }).Single();
            Assert.Equal(new[] { "T10 Dr Wasim", "Neurology", "TN2" }, new[] { "DoctorName", "Department", "TNMC_number" }.Select(k => (string)one[k]));
        }

        [Fact]
        public void Update_doctor_credentials_and_document_paths()
        {
            SeedDoctors();
            // The field update returns ReturnStatus 1.
            Assert.Equal(1, (int)P("Update_Upload_Details", new { EmployeeID = "T10-DR1", OfferLetter = "Yes", ContractStartDate = "2020-04-01", Expiry_date = "2025-03-31", TNMC_number = "TN9", Indeminity_Amount = "500000", Annual_Performance_Appraisal = "Done" })["ReturnStatus"]);
            Assert.Equal(1, (int)P("Update_Upload_Files_Details", new { EmployeeID = "T10-DR1", Qualification_FilePath = "/files/q.pdf", OfferLetter_FilePath = "/files/o.pdf" })["ReturnStatus"]);
            var doc = P("Get_Particular_Doctor_Details", new { EmployeeID = "T10-DR1" }).Single();
            // Date fields the update was not given read back as "No", which replaces DR1's seeded
            // TNMC expiry. Job_Description reads back empty.
            Assert.Equal(new[] { "Yes", "2020-04-01", "2025-03-31", "TN9", "No", "No", "No", "500000", "Done", "" },
                new[] { "OfferLetter", "ContractStartDate", "Expiry_date", "TNMC_number", "TNMC_expiry_date", "Indeminity_Start_Date", "Indeminity_Expiry_date", "Indeminity_Amount", "Annual_Performance_Appraisal", "Job_Description" }.Select(k => (string)doc[k]));
            // Path fields not sent read back empty, so DR1's seeded Others_FilePath no longer
            // shows.
            Assert.Equal(new[] { "/files/q.pdf", "/files/o.pdf", "", "" }, new[] { "Qualification_FilePath", "OfferLetter_FilePath", "Indeminity_FilePath", "Others_FilePath" }.Select(k => (string)doc[k]));
            // The updates are keyed by EmployeeID, so DR2 keeps TN2.
            Assert.Equal("TN2", Site.Query("select `TNMC number` from doctors_details_ceo_office.doctors_details where `EMPLOYEE ID`='T10-DR2'").Rows[0][0]);
        }
    }
}
