/*
 * Drives the reckoner routes over HTTP with Site.Post and Site.Get, and seeds or clears tables
 * directly with Site.Sql. Each test deletes its own T11R rows before inserting, so a rerun starts
 * from the same state. The three login tests share two helpers: Users writes two accounts into one
 * module's right column, and Login posts credentials and checks the status, the name and the
 * message together. List results are filtered down to T11R rows before comparing. Password tests
 * change the password and then log in with the new one, so the order of calls inside them matters.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Reckoner routes of Controllers/ReckonerController.cs: the reckoner, financial counselling and interpreter list logins
    // (helpdesk_it.userdetails_complaint), the IP cost estimate (his_db.doctor_master, reckoner.item_details), the
    // counselling estimates and estimate-versus-billed report (reckoner); every seeded value starts with T11R.
    public class ReckonerTests
    {
        // two users of one module right: T11R-E1 (pw1) may use it, T11R-E2 (pw2) is blocked
        static void Users(string right)
        {
            // The right column name is joined into the SQL text, so it must be a real column of
            // userdetails_complaint. Both users get right '1' and differ only in Blocked ('0'
            // against '1'), so a refused T11R-E2 login can only come from the blocked flag. The
            // delete runs first so that the insert does not add a second row with the same empno
            // on a rerun.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T11R%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Username,Password,empname,Blocked," + right + ") values ('T11R-E1','T11R-E1','pw1','T11R One','0','1'),('T11R-E2','T11R-E2','pw2','T11R Two','1','1');");
        }

        /// <summary>
        /// Expects ReturnStatus to equal status. On 1 the name must be "T11R One"; on 0 the name
        /// must be null and the message "Invalid Login". Because the success name is fixed, this
        /// helper can only check a successful login as T11R-E1.
        /// </summary>
        static void Login(string route, string user, string password, int status)
        {
            var res = Site.Post("api/Reckoner/" + route, new { UserName = user, Password = password });
            Assert.Equal(status, (int)res["ReturnStatus"]);
            // The ternary selects the expected name. For example, status 0 expects a null EmpName,
            // so a failed login must not leak the name.
            Assert.Equal(status == 1 ? "T11R One" : null, (string)res["EmpName"]);
            if (status == 0) Assert.Equal("Invalid Login", (string)res["ReturnMessage"]);
        }

        [Fact]
        public void Reckoner_login_and_password()
        {
            Users("Reckoner");
            Login("LoginCheck", "T11R-E1", "pw1", 1);
            // The password here is T11R-E2's. It must still fail for T11R-E1, which shows the
            // password is checked per user.
            Login("LoginCheck", "T11R-E1", "pw2", 0);
            // This is the right password for a user with the right set but Blocked '1', so the
            // refusal comes from the block.
            Login("LoginCheck", "T11R-E2", "pw2", 0);
            var res = Site.Post("api/Reckoner/ChangePassword_Details_for_Reckoner", new { UserName = "T11R-E1", NewPassword = "pw9" });
            Assert.Equal("Password Changed Successfully", (string)res["ReturnMessage"]);
            Login("LoginCheck", "T11R-E1", "pw9", 1);
        }

        [Fact]
        public void IP_cost_estimate()
        {
            Site.Sql("delete from his_db.doctor_master where Name like 'T11R%'; delete from reckoner.item_details where Particulars like 'T11R%'; delete from reckoner.list_of_excluded_items where Item_Name like 'T11R%';" +
                     "insert into his_db.doctor_master (Name,Specialty) values ('T11R Dr Anil','T11R Cardiology'),('T11R Dr Bose','T11R Cardiology'),('T11R Dr Chand','T11R Neurology');" +
                     "insert into reckoner.item_details (Particulars,Bed_Category,Measurements,Units_Prices) values ('T11R Angio','Twin','Per day',1500),('T11R Angio','Twin','Once',20000),('T11R Angio','Single','Once',25000),('T11R Bypass','Twin','Once',90000);" +
                     "insert into reckoner.list_of_excluded_items (Item_Name,Status) values ('T11R Implants','0'),('T11R Old','1');");
            // Only Contains is checked, since other specialties may exist in the shared table.
            var specialties = Site.Get("api/Reckoner/Get_Doctor_Department_Details").Select(s => (string)s["Specialty"]).ToList();
            Assert.Contains("T11R Cardiology", specialties);
            Assert.Contains("T11R Neurology", specialties);
            // The expected list is exact and ordered: the two Cardiology doctors come back as Anil
            // then Bose, and Chand (Neurology) is absent.
            Assert.Equal(new[] { "T11R Dr Anil", "T11R Dr Bose" }, Site.Post("api/Reckoner/Get_Doctor_Details", new { Specialty = "T11R Cardiology" }).Select(d => (string)d["DoctorName"]));
            // T11R Angio has two Twin lines but is expected once, so the package list yields each
            // particular a single time. The test sorts the names itself, so the server order does
            // not matter here.
            Assert.Equal(new[] { "T11R Angio", "T11R Bypass" }, Site.Post("api/Reckoner/Get_Package_Details", new { Bed_Category = "Twin" }).Select(p => (string)p["Particulars"]).Where(p => p.StartsWith("T11R")).OrderBy(p => p));

            var angio = new { Particulars = "T11R Angio", Bed_Category = "Twin" };
            // Pick flattens each line into Measurements and Units_Prices. Prices come back as text
            // with two decimals (1500 becomes "1500.00"), and the Per day line comes before the
            // Once line.
            Assert.Equal(new[] { "Per day", "1500.00", "Once", "20000.00" }, Site.Post("api/Reckoner/Get_Particular_Package_Details", angio).SelectMany(l => IncidentTests.Pick(l, "Measurements", "Units_Prices")));
            // The total covers only the Twin lines of T11R Angio: 1500 + 20000 = 21500. The Single
            // line's 25000 is not added.
            Assert.Equal("21500.00", (string)Site.Post("api/Reckoner/Get_Particular_Package_Details_Total_Value", angio)["Total_Prices"]);
            // Only 'T11R Implants' (Status '0') is listed. 'T11R Old' with Status '1' is expected
            // to be hidden.
            Assert.Equal(new[] { "T11R Implants" }, Site.Get("api/Reckoner/Get_Excluded_Items").Select(i => (string)i["Item_Name"]).Where(i => i.StartsWith("T11R")));
        }

        [Fact]
        public void Counselling_estimates()
        {
            Site.Sql("delete from reckoner.patient_details where UHID like 'T11R%'");
            // Posts two patients that differ only in UHID, name, payer type and total. Each insert
            // must answer ReturnStatus 1.
            foreach (var p in new[] { new[] { "T11R-U1", "T11R Kumar", "Cash", "120000" }, new[] { "T11R-U2", "T11R Latha", "Insurance", "80000" } })
                Assert.Equal(1, (int)Site.Post("api/Reckoner/Insert_Patient_Details", new { UHID = p[0], PatientName = p[1], Department = "Cardiology", Admitting_Doctor_Name = "Dr Anil", Cash_Insurance = p[2],
                    TPA = "T11R TPA", Corporate = "", Insurance_Approval_Amount = "50000", Billing_Type = "Package", Admission_Type = "Planned", Bed_Category = "Twin", Ward = "W2", ICU = "1", LOS = "4",
                    Probable_DOA = "2024-06-01", Billable_Category = "Twin", Particulars = "T11R Angio", Total_Amount = p[3], Registered_By = "T11R Counsellor", List_of_Excluded_Items = "T11R Implants,T11R Stents" })["ReturnStatus"]);

            // The body is empty, so the route is expected to return all counselling rows. The T11R
            // filter keeps the server's own order.
            var list = Site.Post("api/Reckoner/Get_Counselling_Details", new { }).Where(c => ((string)c["UHID"]).StartsWith("T11R")).ToList();
            // The test does not sort, so this expects the rows in insertion order: Kumar, then
            // Latha.
            Assert.Equal(new[] { "T11R Kumar", "T11R Latha" }, list.Select(c => (string)c["PatientName"]));
            // LOS and Probable_DOA come back exactly as posted. Date_of_Counselling is not posted,
            // so the server is expected to stamp today's date, formatted dd/MM/yyyy.
            Assert.Equal(new[] { "Insurance", "80000", "4", "2024-06-01", "T11R Counsellor", DateTime.Today.ToString("dd/MM/yyyy") },
                IncidentTests.Pick(list[1], "Cash_Insurance", "Total_Amount", "LOS", "Probable_DOA", "Registered_By", "Date_of_Counselling"));
            // The trailing space in the format means Registered_Time is today's date followed by a
            // time part.
            Assert.StartsWith(DateTime.Today.ToString("dd/MM/yyyy "), (string)list[1]["Registered_Time"]);

            // The id read from the list must select exactly one row, which is what Single
            // enforces.
            var one = Site.Post("api/Reckoner/Get_Particular_Counselling_Details", new { id = (string)list[0]["id"] }).Single();
            // The excluded items go in and come back as one comma-joined string, unchanged.
            Assert.Equal(new[] { "T11R-U1", "Cash", "T11R Implants,T11R Stents", "120000" }, IncidentTests.Pick(one, "UHID", "Cash_Insurance", "List_of_Excluded_Items", "Total_Amount"));
        }

        [Fact]
        public void Financial_counselling_login()
        {
            // The right column is named Finacial_Counselling, spelled as it stands in the table.
            Users("Finacial_Counselling");
            Login("LoginCheck_for_Financial_Counselling", "T11R-E1", "pw1", 1);
            Login("LoginCheck_for_Financial_Counselling", "T11R-E1", "pw3", 0);
            Login("LoginCheck_for_Financial_Counselling", "T11R-E2", "pw2", 0);
        }

        [Fact]
        public void Financial_counselling_estimate_and_billed_amount()
        {
            // Only T11R-U1 gets a billing expense row, so U2 has nothing to join and its billed
            // amount should be empty.
            Site.Sql("delete from reckoner.financial_counselling_item_details where UHID like 'T11R%'; delete from reckoner.inpatient_expences where UHID like 'T11R%';" +
                     "insert into reckoner.inpatient_expences (UHID,`BILLING EXPENSES`,DOA) values ('T11R-U1',45000.50,'2024-03-01 09:30:00');");
            // Two estimates, 40000 for U1 and 60000 for U2, each expected to be stored with
            // ReturnStatus 1.
            foreach (var p in new[] { new[] { "T11R-U1", "T11R Kumar", "40000" }, new[] { "T11R-U2", "T11R Latha", "60000" } })
                Assert.Equal(1, (int)Site.Post("api/Reckoner/Insert_Financial_Counselling_Patient_Details", new { UHID = p[0], PatientName = p[1], Department = "Ortho", Admitting_Doctor_Name = "Dr Bose", Estimated_Amount = p[2], Registered_By = "T11R Counsellor" })["ReturnStatus"]);

            // Site.Today is used for both bounds, so the range covers the rows just registered.
            // Rows are sorted by UHID, so rows[0] is U1.
            var rows = Site.Post("api/Reckoner/Get_Financial_Counselling_Details", new { FromDate = Site.Today, ToDate = Site.Today }).Where(r => ((string)r["UHID"]).StartsWith("T11R")).OrderBy(r => (string)r["UHID"]).ToList();
            // The billed amount 45000.50 comes from inpatient_expences through the UHID. DOA
            // '2024-03-01 09:30:00' is read back as "01/03/2024", dropping the time.
            Assert.Equal(new[] { "T11R Kumar", "Dr Bose", "Ortho", "40000", "45000.50", "01/03/2024" }, IncidentTests.Pick(rows[0], "PatientName", "Admitting_Doctor_Name", "Department", "Estimated_Amount", "Billed_Amount", "DOA"));
            // U2 has no expense row, so Billed_Amount is expected to be null while the estimate is
            // still returned.
            Assert.Equal(new[] { "60000", null }, IncidentTests.Pick(rows[1], "Estimated_Amount", "Billed_Amount"));
            // A 2001 range must exclude today's registrations, which shows the dates filter on
            // registration.
            Assert.Empty(Site.Post("api/Reckoner/Get_Financial_Counselling_Details", new { FromDate = "2001-01-01", ToDate = "2001-01-31" }).Where(r => ((string)r["UHID"]).StartsWith("T11R")));
        }

        [Fact]
        public void Interpreter_list_login_and_password()
        {
            // Reuses the same two-user setup, this time on the Interpreter_List right.
            Users("Interpreter_List");
            Login("LoginCheck_for_Interpreter_List", "T11R-E1", "pw1", 1);
            Login("LoginCheck_for_Interpreter_List", "T11R-E1", "pw2", 0);
            Login("LoginCheck_for_Interpreter_List", "T11R-E2", "pw2", 0);
            // The name lookup answers for T11R-E2 even though it is blocked, so it does not apply
            // the login's block check.
            Assert.Equal("T11R Two", (string)Site.Post("api/Reckoner/Get_User_Name_for_Interpreter_List", new { UserName = "T11R-E2" })["EmpName"]);
            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/Reckoner/ChangePassword_Details_for_Interpreter_List", new { UserName = "T11R-E1", NewPassword = "pw9" })["ReturnMessage"]);
            Login("LoginCheck_for_Interpreter_List", "T11R-E1", "pw9", 1);
        }
    }
}
