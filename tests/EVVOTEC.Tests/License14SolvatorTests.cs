/*
 * Checks three PHC routes that list advised follow-ups and mark them Completed from matching
 * pharmacy sales, lab bills and admissions within a recent window. Also checks the doctors' leave
 * requisition: login variants and name lookups, covering doctors taken from billed revenue, saving
 * a request, and the dashboard by admin priority. Each test deletes and reseeds its own T14S rows
 * first, and the PHC dates are relative to today so the window holds on any run day.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.DoctorLeaveRequisition.cs: marking PHC follow-up advice completed
    // from pharmacy sales, lab bills and admissions, and the doctors' leave requisition (login, covering doctors, submit,
    // dashboard). Every seeded value starts with T14S.
    public class License14SolvatorTests
    {
        /// <summary>
        /// Formats the day daysAgo before today as dd-MMM-yyyy: two-digit day, abbreviated English
        /// month name and four-digit year, fixed by the invariant culture.
        /// </summary>
        static string HisDate(int daysAgo) { return DateTime.Today.AddDays(-daysAgo).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture); }

        static string Column(string column, string uhid) { return (string)Site.Query("select " + column + " from qms.daily_revenue_op_report where UHID=@p0", uhid).Rows[0][0]; }

        [Fact]
        public void PHC_followup_mark_pharmacy_procedure_admission_completed()
        {
            // @p0 is three days ago and @p1 is thirty. S1 to S3 are PHC follow-ups (PHC_Folowup 1)
            // with every service advised, S3's advice being thirty days old; S4 has PHC_Folowup 0.
            // Sales match on patient ID, lab bills on encounter number and discharges on UHID.
            Site.Sql("delete from qms.daily_revenue_op_report where UHID like 'T14S%'; delete from reports.pharmacy_daily_sales_for_op_followup where `PATIENT ID` like 'T14S%';" +
                     "delete from reports.lab_investigations where `Encounter No` like 'T14S%'; delete from his_db.`discharged patient list_for_wifi_service` where UHID like 'T14S%';" +
                     "insert into qms.daily_revenue_op_report (UHID,`ENCOUNTER NO`,DEPARTMENT,PHC_Folowup,Pharmacy_Details,Procedure_Details,Admission_Details,Admission_Date) values " +
                     "('T14S-1','T14S-E1','Preventive Health Care','1','Yes','Yes','Yes',CURDATE() - INTERVAL 2 DAY),('T14S-2','T14S-E2','Preventive Health Care','1','Yes','Yes','Yes',CURDATE() - INTERVAL 2 DAY)," +
                     "('T14S-3','T14S-E3','Preventive Health Care','1','Yes','Yes','Yes',CURDATE() - INTERVAL 30 DAY),('T14S-4','T14S-E4','Preventive Health Care','0','Yes','Yes','Yes',CURDATE());" +
                     "insert into reports.pharmacy_daily_sales_for_op_followup values ('T14S-1',@p0),('T14S-2',@p1),('T14S-4',@p0);" +
                     "insert into reports.lab_investigations (`Encounter No`,`BILL DATE`) values ('T14S-E1',@p1),('T14S-E2',@p0),('T14S-E4',@p0);" +
                     "insert into his_db.`discharged patient list_for_wifi_service` (UHID,`Admission Date`) values ('T14S-1',@p0),('T14S-2',@p1),('T14S-3',@p0),('T14S-4',@p0)", HisDate(3), HisDate(30));

            // each route lists the PHC follow-ups still advised and completes those billed in the last 17 days
            Assert.Equal(new[] { "T14S-1", "T14S-2", "T14S-3" }, Site.Get("api/License/Get_Pharmacy_Patients_Details_OPD_New_Changes_PHC").Select(r => (string)r["UHID"]).Where(u => u.StartsWith("T14S")).OrderBy(u => u));
            // Only S1 had a sale three days ago; S2's sale is thirty days old, S3 has none, and S4
            // is not a PHC follow-up.
            Assert.Equal(new[] { "Completed", "Yes", "Yes", "Yes" }, new[] { "T14S-1", "T14S-2", "T14S-3", "T14S-4" }.Select(u => Column("Pharmacy_Details", u)));
            // Called only for its effect on Procedure_Details; the rows it returns are not
            // checked.
            Site.Get("api/License/Get_Dialysis_Details_OPD_New_Changes_PHC");
            // S2's lab bill, three days old and matched on encounter T14S-E2, completes its
            // procedure; S1's bill is thirty days old, so S1 stays Yes.
            Assert.Equal(new[] { "Yes", "Completed", "Yes", "Yes" }, new[] { "T14S-1", "T14S-2", "T14S-3", "T14S-4" }.Select(u => Column("Procedure_Details", u)));
            // admissions: only those advised in the last 17 days
            Assert.Equal(new[] { "T14S-1", "T14S-2" }, Site.Get("api/License/Get_Admission_Details_New_Changes_PHC").Select(r => (string)r["UHID"]).Where(u => u.StartsWith("T14S")).OrderBy(u => u));
            // S1 was admitted three days ago. S2's admission is thirty days old. S3, also admitted
            // three days ago, is skipped because its advice is thirty days old.
            Assert.Equal(new[] { "Completed", "Yes", "Yes", "Yes" }, new[] { "T14S-1", "T14S-2", "T14S-3", "T14S-4" }.Select(u => Column("Admission_Details", u)));
        }

        [Fact]
        public void Doctor_leave_requisition_login()
        {
            // D1 is active; D2 is active with adminpriority 2 and an empty Mail_ID; D3 is Blocked.
            Site.Sql("delete from his_db.userdetails_doctor_leave_request where Username like 'T14S%';" +
                     "insert into his_db.userdetails_doctor_leave_request (Username,Password,empno,empname,Department,Mail_ID,adminpriority,Head_EmpNo,Head_MobileNo,Blocked) values " +
                     "('T14S-D1','pw1','T14S-501','T14S Dr Anand','Cardiology','anand@example.org','0','T14S-500','9800','0'),('T14S-D2','pw2','T14S-502','T14S Dr Bhavani','Neurology','','2','T14S-500','9800','0')," +
                     "('T14S-D3','pw3','T14S-503','T14S Dr Chandra','Neurology','','0','','','1')");
            var ok = Site.Post("api/License/LoginCheckfor_Leave_requisition", new { UserName = "T14S-D1", Password = "pw1" });
            // A good login returns the employee fields, with Mail_ID as Email_ID, plus the head's
            // employee number and mobile.
            Assert.Equal(new[] { "1", "T14S Dr Anand", "T14S-501", "Cardiology", "anand@example.org", "0", "T14S-500", "9800" }, Site.Fields(ok, "ReturnStatus", "EmpName", "EmpNo", "Department", "Email_ID", "AdminPriority", "Head_EmpNo", "Head_MobileNo"));
            Assert.Equal(new[] { "0", "Invalid Login" }, Site.Fields(Site.Post("api/License/LoginCheckfor_Leave_requisition", new { UserName = "T14S-D1", Password = "pw2" }), "ReturnStatus", "ReturnMessage"));
            // A blocked user fails even with the right password.
            Assert.Equal("0", (string)Site.Post("api/License/LoginCheckfor_Leave_requisition", new { UserName = "T14S-D3", Password = "pw3" })["ReturnStatus"]);

            // the API login checks the user name only; a mail id left empty comes back as "-"
            Assert.Equal(new[] { "1", "T14S-502", "-", "2" }, Site.Fields(Site.Post("api/License/LoginCheckfor_Leave_requisition_for_API", new { UserName = "T14S-D2" }), "ReturnStatus", "EmpNo", "Email_ID", "AdminPriority"));
            // The blocked D3 is refused by the API login as well.
            Assert.Equal("0", (string)Site.Post("api/License/LoginCheckfor_Leave_requisition_for_API", new { UserName = "T14S-D3" })["ReturnStatus"]);
            // Both name lookups take the employee number, not the login name.
            Assert.Equal("T14S Dr Bhavani", (string)Site.Post("api/License/GetUserName_for_Leave_requisition", new { UserName = "T14S-502" })["EmpName"]);
            Assert.Equal("T14S Dr Anand", (string)Site.Post("api/License/GetUserName_for_Leave_requisition_72_Server", new { UserName = "T14S-501" })["EmpName"]);
        }

        [Fact]
        public void Doctor_leave_covering_doctors_submit_and_dashboard()
        {
            // On 02-Jan-1988, Cardiology bills T14S-1 and T14S-2 to one doctor and T14S-3 to a
            // second. T14S-4 has no doctor, T14S-5 is billed on 03-Jan, and T14S-6 is in
            // Neurology.
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T14S%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,DOCTOR,DEPARTMENT,`BILL DATE`) values ('T14S-1','T14S Dr Anand','T14S Cardiology','02-Jan-1988'),('T14S-2','T14S Dr Anand','T14S Cardiology','02-Jan-1988')," +
                     "('T14S-3','T14S Dr Balu','T14S Cardiology','02-Jan-1988'),('T14S-4','','T14S Cardiology','02-Jan-1988'),('T14S-5','T14S Dr Charu','T14S Cardiology','03-Jan-1988'),('T14S-6','T14S Dr Deepa','T14S Neurology','02-Jan-1988')");
            // FromDate is sent as yyyy-MM-dd, while BILL DATE was seeded as dd-MMM-yyyy text.
            var covering = Site.Post("api/License/Get_Particular_Doctor_Info_New_72_Server", new { Department = "T14S Cardiology", FromDate = "1988-01-02" });
            // The doctor with two bills appears once, and the empty, next-day and Neurology
            // doctors are left out.
            Assert.Equal(new[] { "T14S Dr Anand", "T14S Dr Balu" }, covering.Select(d => (string)d["DoctorName"]).OrderBy(d => d));

            // Clears earlier requests so the dashboard reads below see only the two saved here.
            Site.Sql("delete from his_db.doctors_leave_requisition where Request_Doctor_Name like 'T14S%'");
            // The Registered_By and covering fields carry the employee number in brackets after
            // the name.
            var form = new { From_Date = "1988-01-10", To_Date = "1988-01-12", OP_Covered_By = "T14S Dr Balu (T14S-602)", OP_Covered_MGMID = "T14S-602", IP_Covered_By = "T14S Dr Charu (T14S-603)", IP_Covered_MGMID = "T14S-603",
                Requisition_Type = "Casual Leave", Reason = "Conference", Telephone_No = "0442", Mobile_No = "9811", Email_ID = "anand@example.org", Registered_By = "T14S Dr Anand (T14S-601)", Request_Doctor_Name = "T14S Dr Anand",
                Registered_Empno = "T14S-601", Head_EmpNo = "T14S-600", Head_MobileNo = "9800" };
            Assert.Equal(1, (int)Site.Post("api/License/Save_Leave_Requisition_Form", form)["ReturnStatus"]);
            // The save stamps Registered_Time and stores Status 0, with the MGMID, employee and
            // head fields as posted.
            Assert.Equal(new object[] { "T14S-602", "T14S-603", "T14S-601", "T14S-600", "9800", "0" },
                Site.Query("select OP_Covered_MGMID,IP_Covered_MGMID,Registered_Empno,Head_EmpNo,Head_MobileNo,Status from his_db.doctors_leave_requisition where Request_Doctor_Name='T14S Dr Anand' and Registered_Time is not null").Rows[0].ItemArray);
            // The 72_Server save accepts a request without MGMIDs, employee numbers, phone or
            // mail; T14S-601 covers its OP.
            Assert.Equal(1, (int)Site.Post("api/License/Save_Leave_Requisition_Form_72_Server", new { From_Date = "1988-02-01", To_Date = "1988-02-01", OP_Covered_By = "T14S Dr Anand (T14S-601)", Requisition_Type = "Duty Leave", Reason = "Camp", Registered_By = "T14S Dr Deepa (T14S-604)", Request_Doctor_Name = "T14S Dr Deepa" })["ReturnStatus"]);

            // AdminPriority 1 returns every request; the sort is on the From_Date text.
            var all = Site.Post("api/License/Select_Dashboard_Details_for_OP", new { AdminPriority = "1" }).Where(r => ((string)r["Request_Doctor_Name"]).StartsWith("T14S")).OrderBy(r => (string)r["From_Date"]).ToList();
            // From_Date is dd/MM/yyyy text, so the T14S-604 request's 01/02/1988 sorts before the
            // T14S-601 request's 10/01/1988.
            Assert.Equal(new[] { "T14S Dr Deepa", "T14S Dr Anand" }, all.Select(r => (string)r["Request_Doctor_Name"]));
            // Dates come back as dd/MM/yyyy, and a new request keeps Status 0.
            Assert.Equal(new[] { "10/01/1988", "12/01/1988", "Casual Leave", "Conference", "T14S Dr Balu (T14S-602)", "0" }, Site.Fields(all[1], "From_Date", "To_Date", "Requisition_Type", "Reason", "OP_Covered_By", "Status"));
            // a doctor sees the requests registered by or covered by him
            var mine = Site.Post("api/License/Select_Dashboard_Details_for_OP", new { AdminPriority = "0", EmpNo = "T14S-601" });
            // Both requests are expected: the one T14S-601 registered, and the T14S-604 one, which
            // mentions T14S-601 only inside the OP_Covered_By text.
            Assert.Equal(new[] { "01/02/1988", "10/01/1988" }, mine.Select(r => (string)r["From_Date"]).OrderBy(d => d));
            // AdminPriority 7 returns nothing, even with EmpNo set.
            Assert.Empty(Site.Post("api/License/Select_Dashboard_Details_for_OP", new { AdminPriority = "7", EmpNo = "T14S-601" }));
        }
    }
}
