/*
 * Drives LicenseController routes against a live database. Each test deletes its T14L rows, seeds
 * fresh ones with Site.Sql, calls routes with Site.Post and checks the reply with Site.Fields, or
 * reads the tables back with Site.Query. The reminder test marks one appointment as sent and then
 * confirms the stored status and time. The password test logs in again with the new password to
 * show the change took effect. Users is shared by the two login tests and rebuilds the account
 * rows with a different rights column each time.
 */
using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.cs: appointment WhatsApp/SMS reminders and the no-show list,
    // the doctor leave dashboard counts, the lab directory (logins, password, tests) and the lab result contact lookup.
    // Every seeded value starts with T14L.
    public class License14ControllersTests
    {
        /// <summary>
        /// Deletes every T14L account, then inserts the given rows. rightColumn names the extra
        /// column, and each value tuple must supply that column's value as its seventh item, after
        /// Blocked.
        /// </summary>
        static void Users(string rightColumn, string values)
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T14L%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,Department,Blocked," + rightColumn + ") values " + values);
        }

        [Fact]
        public void Appointment_WhatsApp_SMS_reminders_and_no_show_list()
        {
            // Each of the three extra rows differs from the two due rows in one column only:
            // status, WhatsApp_Status or date. That way each exclusion is checked on its own.
            Site.Sql("delete from qms.his_appointment_list_for_whataapp_sms where `PATIENT NAME` like 'T14L%';" +
                     "insert into qms.his_appointment_list_for_whataapp_sms (`APP DATE`,`SLOT TIME`,`PATIENT NAME`,`CONSULTANT NAME`,`MOBILE NO`,`APPIONTMENT STATUS`,WhatsApp_Status) values " +
                     "(CURDATE(),'10:00','T14L Anu','Dr A','9001','BOOKED','0'),(CURDATE(),'11:00','T14L Bala','Dr B','9002','BOOKED','0'),(CURDATE(),'12:00','T14L Cancelled','Dr A','9003','CANCELLED','0')," +
                     "(CURDATE(),'12:30','T14L Sent','Dr A','9004','BOOKED','1'),(CURDATE() + INTERVAL 1 DAY,'09:00','T14L Tomorrow','Dr A','9005','BOOKED','0')");
            // Only today's BOOKED rows with WhatsApp_Status '0' are expected: the cancelled row,
            // the already-sent row and tomorrow's row are all left out.
            var due = Site.Post("api/License/Get_Patient_List_for_Appointment_WhatsApp_SMS", new { }).Where(r => ((string)r["PatientName"]).StartsWith("T14L")).OrderBy(r => (string)r["PatientName"]).ToList();
            Assert.Equal(new[] { "T14L Anu", "T14L Bala" }, due.Select(r => (string)r["PatientName"]));
            Assert.Equal(new[] { "Dr A", "10:00", "9001" }, Site.Fields(due[0], "DoctorName", "AppointmentTime", "MobileNo"));
            // The update route is keyed on the id taken from the list row. After ReturnStatus 1,
            // the table row must show WhatsApp_Status '1' and a filled SMS_SENT_TIME.
            Assert.Equal(1, (int)Site.Post("api/License/Update_SMS_Status_for_WhatsApp_SMS", new { id = (string)due[0]["id"] })["ReturnStatus"]);
            Assert.Equal(1, Site.Query("select * from qms.his_appointment_list_for_whataapp_sms where id=@p0 and WhatsApp_Status='1' and SMS_SENT_TIME is not null", (string)due[0]["id"]).Rows.Count);

            // not billed, slot over an hour ago, and not come for the visit
            Site.Sql("delete from qms.qms_call_center where UHID like 'T14L%'; delete from qms.outpatient_visit_details_for_call_center where UHID like 'T14L%';" +
                     "insert into qms.qms_call_center (UHID,`PATIENT NAME`,`CONSULTANT NAME`,`MOBILE NO`,`SLOT TIME`,BillTime) values ('T14L-M1','T14L Missed','Dr A','9101','00:00',null)," +
                     "('T14L-M2','T14L Came','Dr A','9102','00:00',null),('T14L-M3','T14L Billed','Dr A','9103','00:00','08:10'),('T14L-M4','T14L Later','Dr A','9104','23:59',null);" +
                     "insert into qms.outpatient_visit_details_for_call_center (UHID) values ('T14L-M2')");
            // the site compares the slot with the time an hour ago as text: from 01:00 to 01:01 that is "00:00", not after the slot
            while (DateTime.Now.ToString("HH:mm") == "01:00") Thread.Sleep(1000);
            // Single needs exactly one tagged row. M2 has a visit record, M3 has a BillTime and
            // M4's 23:59 slot is not yet an hour past, so only M1 remains.
            var missed = Site.Post("api/License/Get_Patient_List_for_Appointment_Missing_WhatsApp_SMS", new { }).Single(r => ((string)r["PatientName"]).StartsWith("T14L"));
            Assert.Equal(new[] { "T14L Missed", "Dr A", "00:00", "9101" }, Site.Fields(missed, "PatientName", "DoctorName", "AppointmentTime", "MobileNo"));
        }

        [Fact]
        public void Doctor_leave_requisition_dashboard_counts()
        {
            // All four requisitions cover the same leave days. Only their Registered_Time values
            // and the acknowledgement columns differ.
            Site.Sql("delete from his_db.doctors_leave_requisition where Registered_By like 'T14L%';" +
                     "insert into his_db.doctors_leave_requisition (From_Date,To_Date,Registered_By,Registered_Time,OP_Acknowledged_By,IP_Acknowledged_By,DMS_Acknowledged_By,HR_Acknowledged_By) values " +
                     "('1994-05-02','1994-05-03','T14L Dr A','1994-04-10 09:00:00','op','ip','dms','hr'),('1994-05-02','1994-05-03','T14L Dr B','1994-04-11 18:00:00','op','ip',null,null)," +
                     "('1994-05-02','1994-05-03','T14L Dr C','1994-04-11 10:00:00','op',null,null,null),('1994-05-02','1994-05-03','T14L Dr D','1994-04-12 10:00:00','op','ip','dms','hr')");
            // ToDate 1994-04-11 must cover the whole day, since Dr B, registered at 18:00 that
            // day, is among the three new ones while Dr D on the 12th is not. Each acknowledgement
            // count is how many of those three have that column set: OP 3, IP 2 (A and B), DMS and
            // HR 1 (A only).
            var counts = Site.Post("api/License/GetDashboardDetailsCount", new { FromDate = "1994-04-10", ToDate = "1994-04-11" });
            Assert.Equal(new[] { 3, 3, 2, 1, 1 }, new[] { "New_Counts", "OP_Ack_Counts", "IP_Ack_Counts", "DMS_Count", "HR_Count" }.Select(f => (int)counts[f]));
        }

        [Fact]
        public void Lab_directory_login_user_name_and_password_change()
        {
            // D1 is unblocked with right 2, D2 unblocked with right 0, and D3 blocked with right
            // 1. The expected AdminPriority '2' is D1's right value.
            Users("Lab_Directory", "('T14L-D1','pw1','T14L Lalitha','T14L-201','Lab','0','2'),('T14L-D2','pw2','T14L Mohan','T14L-202','Lab','0','0'),('T14L-D3','pw3','T14L Nisha','T14L-203','Lab','1','1')");
            Assert.Equal(new[] { "1", "T14L Lalitha", "Lab", "2" }, Site.Fields(Site.Post("api/License/LoginCheck_Lab_Directory", new { UserName = "T14L-D1", Password = "pw1" }), "ReturnStatus", "EmpName", "Department", "AdminPriority"));
            // A wrong password, a right of 0 and a blocked account each get the same reply: status
            // '0' and 'Invalid Login'.
            foreach (var bad in new[] { new { UserName = "T14L-D1", Password = "x" }, new { UserName = "T14L-D2", Password = "pw2" }, new { UserName = "T14L-D3", Password = "pw3" } })
                Assert.Equal(new[] { "0", "Invalid Login" }, Site.Fields(Site.Post("api/License/LoginCheck_Lab_Directory", bad), "ReturnStatus", "ReturnMessage"));
            // This lookup is keyed on empno, not Username. T14L-203 finds the name of D3 even
            // though D3 is blocked, while T14L-202, whose right is 0, yields a null EmpName.
            Assert.Equal("T14L Nisha", (string)Site.Post("api/License/Get_User_Name_Lab_Directory", new { UserName = "T14L-203" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_Lab_Directory", new { UserName = "T14L-202" })["EmpName"]);

            // Only D1's password is meant to change. Logging in with the new password confirms the
            // change took effect.
            var changed = Site.Post("api/License/ChangePasswordDetails_for_Lab_Directory", new { UserName = "T14L-D1", NewPassword = "new1" });
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            Assert.Equal("1", (string)Site.Post("api/License/LoginCheck_Lab_Directory", new { UserName = "T14L-D1", Password = "new1" })["ReturnStatus"]);
            // D2's stored password must be untouched, so the change is limited to the named user.
            Assert.Equal("pw2", Site.Query("select Password from helpdesk_it.userdetails_complaint where Username='T14L-D2'").Rows[0][0]);
        }

        [Fact]
        public void Lab_test_directory_browse_search_add_edit()
        {
            Site.Sql("delete from his_db.lab_directory where TestCode like 'T14L%'");
            foreach (var t in new[] { new { TestCode = "T14L-01", TestDescription = "T14L Haemoglobin", Department = "Haematology", Sample = "Blood", SampleInstructions = "EDTA 2 ml", CapColor = "Lavender", Method = "Photometry", CollectionSchedule = "Daily", TestCompletion = "4 hours", AnalyteDescription = "Hb", Altered_By = "T14L Tech" },
                                      new { TestCode = "T14L-02", TestDescription = "T14L Sugar", Department = "Biochemistry", Sample = "Serum", SampleInstructions = "Fasting", CapColor = "Grey", Method = "GOD-POD", CollectionSchedule = "Daily", TestCompletion = "2 hours", AnalyteDescription = "Glucose", Altered_By = "T14L Tech" } })
                Assert.Equal(1, (int)Site.Post("api/License/Insert_Lab_Directory_Details", t)["ReturnStatus"]);
            // Each insert must return ReturnStatus 1. The listing includes every test, so
            // descriptions are filtered by tag and sorted before the comparison.
            Assert.Equal(new[] { "T14L Haemoglobin", "T14L Sugar" }, Site.Post("api/License/Get_Lab_Directory", new { }).Select(t => (string)t["TestDescription"]).Where(d => d.StartsWith("T14L")).OrderBy(d => d));
            // The lookup by description returns a list, and Single requires exactly one match.
            var hb = Site.Post("api/License/Get_Particular_Lab_Directory", new { TestDescription = "T14L Haemoglobin" }).Single();
            Assert.Equal(new[] { "T14L-01", "Haematology", "Blood", "EDTA 2 ml", "Lavender", "Photometry", "Daily", "4 hours", "Hb" },
                Site.Fields(hb, "TestCode", "Department", "Sample", "SampleInstructions", "CapColor", "Method", "CollectionSchedule", "TestCompletion", "AnalyteDescription"));

            // The update is keyed on TestCode. Description, sample, method and Altered_By change
            // for T14L-02 and are read back through the by-code route and the table.
            Assert.Equal(1, (int)Site.Post("api/License/Update_Lab_Directory_Details", new { TestCode = "T14L-02", TestDescription = "T14L Fasting sugar", Department = "Biochemistry", Sample = "Plasma", SampleInstructions = "Fasting 8 h", CapColor = "Grey", Method = "Hexokinase", CollectionSchedule = "Daily", TestCompletion = "2 hours", AnalyteDescription = "Glucose", Altered_By = "T14L Head" })["ReturnStatus"]);
            var sugar = Site.Post("api/License/Get_Particular_Lab_Directory_Based_on_Test_ID", new { TestCode = "T14L-02" }).Single();
            Assert.Equal(new[] { "T14L Fasting sugar", "Plasma", "Hexokinase" }, Site.Fields(sugar, "TestDescription", "Sample", "Method"));
            Assert.Equal("T14L Head", Site.Query("select Altered_By from his_db.lab_directory where TestCode='T14L-02'").Rows[0][0]);
            // An unknown code gives an empty list rather than an error.
            Assert.Empty(Site.Post("api/License/Get_Particular_Lab_Directory_Based_on_Test_ID", new { TestCode = "T14L-99" }));
        }

        [Fact]
        public void Lab_result_delivery_patient_contact_lookup()
        {
            // R1 has two visits, and R3 is a different UHID that shares mobile 9811. R2 has
            // another number and an empty email.
            Site.Sql("delete from his.`new registration report` where UHID like 'T14L%'; delete from his.`patient visit` where UHID like 'T14L%';" +
                     "insert into his.`new registration report` (UHID,`Patient Name`,`Mobile No`,Email) values ('T14L-R1','T14L Anu','9811','anu@example.org'),('T14L-R2','T14L Bala','9822','');" +
                     "insert into his.`patient visit` (UHID,`Visit ID`,PatientName,`Mobile Number`) values ('T14L-R1','V1','T14L Anu','9811'),('T14L-R1','V2','T14L Anu','9811'),('T14L-R3','V3','T14L Chitra','9811'),('T14L-R2','V4','T14L Bala','9822')");
            // An unknown UHID still returns an object, with a null Mobile_No, instead of failing.
            var one = Site.Post("api/License/Get_Mobile_No_for_Lab_Result", new { UHID = "T14L-R1" });
            Assert.Equal(new[] { "9811", "T14L Anu", "anu@example.org" }, Site.Fields(one, "Mobile_No", "PatientName", "Email_ID"));
            Assert.Null((string)Site.Post("api/License/Get_Mobile_No_for_Lab_Result", new { UHID = "T14L-none" })["Mobile_No"]);

            // A search by number expects each UHID once: R1's two visits give a single row, and R3
            // appears because it shares the number.
            var family = Site.Post("api/License/Get_Patient_Mobile_No_for_Lab_Result", new { MobileNo = "9811" }).Where(p => ((string)p["UHID"]).StartsWith("T14L")).OrderBy(p => (string)p["UHID"]).ToList();
            Assert.Equal(new[] { "T14L-R1", "T14L-R3" }, family.Select(p => (string)p["UHID"]));
            Assert.Equal(new[] { "T14L Chitra", "9811" }, Site.Fields(family[1], "PatientName", "Mobile_No"));
        }

        [Fact]
        public void Lab_reports_login()
        {
            // Uses the same account table as the lab directory, with Lab_Reports as the rights
            // column. R2 is unblocked but has right 0.
            Users("Lab_Reports", "('T14L-R1','pw1','T14L Ravi','T14L-301','Lab','0','1'),('T14L-R2','pw2','T14L Siva','T14L-302','Lab','0','0')");
            Assert.Equal(new[] { "1", "T14L Ravi", "1", "Lab" }, Site.Fields(Site.Post("api/License/LoginCheck_For_Lab_Reports", new { UserName = "T14L-R1", Password = "pw1" }), "ReturnStatus", "EmpName", "AdminPriority", "Department"));
            // A right of 0 is refused even with the correct password.
            Assert.Equal(new[] { "0", "Invalid Login" }, Site.Fields(Site.Post("api/License/LoginCheck_For_Lab_Reports", new { UserName = "T14L-R2", Password = "pw2" }), "ReturnStatus", "ReturnMessage"));
            // R1 with R2's password is refused, so the password is checked per user.
            Assert.Equal("0", (string)Site.Post("api/License/LoginCheck_For_Lab_Reports", new { UserName = "T14L-R1", Password = "pw2" })["ReturnStatus"]);
        }
    }
}
