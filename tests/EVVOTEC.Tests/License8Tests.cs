/*
 * Checks the department lookups, the OP follow-up dashboard, and the login and user-name routes of
 * several portals. Users() deletes and reseeds the shared complaint-desk accounts, so each login
 * test calls it first and does not depend on test order. Refused() checks the reply that every
 * rejected login must give.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.ModuleLoginsDashboard.cs: survey departments, the OP follow-up dashboard, and the logins and
    // user names of the pharmacy item finding, quality handbook, payable report, cross-consultant reference and PELMELIX
    // feedback portals; every seeded value starts with T13.
    public class License8Tests
    {
        /// <summary>
        /// u1 is active with all three module flags set, u2 is active with none, and u3 has every
        /// flag but is blocked.
        /// </summary>
        static void Users()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T13%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,Department,Blocked,Pharmacy_Item_Finding,Payable_Report_Intimation,Cross_Consultant_Reference) values " +
                     "('T13-u1','pw1','T13 Anu','T13-E1','T13 Pharmacy','0','1','1','1'),('T13-u2','pw2','T13 Babu','T13-E2','T13 Billing','0','0','0','0'),('T13-u3','pw3','T13 Chitra','T13-E3','T13 Pharmacy','1','1','1','1');");
        }

        /// <summary>
        /// Each login pair must return ReturnStatus 0 with "Invalid Login", whether it has a wrong
        /// password, a missing flag or a blocked account.
        /// </summary>
        static void Refused(string route, params (string user, string password)[] logins)
        {
            foreach (var login in logins)
            {
                var no = Site.Post(route, new { UserName = login.user, Password = login.password });
                Assert.Equal(0, (int)no["ReturnStatus"]);
                Assert.Equal("Invalid Login", (string)no["ReturnMessage"]);
            }
        }

        [Fact]
        public void Survey_department_and_designation_lookup()
        {
            Site.Sql("delete from hospital_survey.department_master where Department like 'T13%';" +
                     "insert into hospital_survey.department_master (Department,Designation) values ('T13 Nursing','Staff Nurse'),('T13 Nursing','Nurse Manager'),('T13 Lab','Technician');");
            // Departments come back once each, even though T13 Nursing has two designations.
            var departments = Site.Get("api/License/Getdepartment").Select(d => (string)d["Department"]).Where(d => d.StartsWith("T13")).ToList();
            Assert.Equal(new[] { "T13 Lab", "T13 Nursing" }, departments.OrderBy(d => d));
            var designations = Site.Post("api/License/Get_Designation_Details", new { Department = "T13 Nursing" }).Select(d => (string)d["Designation"]);
            Assert.Equal(new[] { "Nurse Manager", "Staff Nurse" }, designations.OrderBy(d => d));
        }

        [Fact]
        public void OP_followup_dashboard_completion_marking_and_file_upload()
        {
            // Dr G has G1 on 10 May, G2 and G3 on 11 May, and G4 on 12 May. G3 is a SERVICES
            // visit. Follow-up rows exist for G1, G2 and G4, but not for G3.
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%'; delete from qms.out_patient_visit where `ENCOUNTER NO` like 'T13%'; delete from qms.doctors_op_followup_files_uploaded_details where UHID like 'T13%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,DOCTOR,DEPARTMENT,CURRENTDATE) values ('T13-G1','T13-GE1','T13 Dr G','T13 Gen','2001-05-10'),('T13-G2','T13-GE2','T13 Dr G','T13 Gen','2001-05-11')," +
                     "('T13-G3','T13-GE3','T13 Dr G','T13 Gen','2001-05-11'),('T13-G4','T13-GE4','T13 Dr G','T13 Gen','2001-05-12'),('T13-H1','T13-HE1','T13 Dr H','T13 Eye','2001-05-10');" +
                     "insert into qms.out_patient_visit (`ENCOUNTER NO`,`VISIT TYPE BY DEPARTMENT`) values ('T13-GE1','CONSULTATION'),('T13-GE3','SERVICES');" +
                     "insert into qms.doctors_op_followup_files_uploaded_details (UHID,EncounterNo,Admission,Radiology,Lab,Procedures,Pharmacy) values " +
                     "('T13-G1','T13-GE1','Yes','Yes','No','','Yes'),('T13-G2','T13-GE2','No','No','Yes','T13 Scopy','No'),('T13-G4','T13-GE4','Yes','Yes','Yes','','Yes');");
            var departments = Site.Get("api/License/Get_Doctor_Department").Select(d => (string)d["Department"]).ToList();
            Assert.Contains("T13 Gen", departments);
            Assert.Contains("T13 Eye", departments);

            // A true flag sets that column to "Completed", and false leaves it as it was ("No" for
            // Lab).
            Assert.Equal(1, (int)Site.Post("api/License/Update_Completed_Status", new { EncounterNo = "T13-GE1", Admission_Status = true, Radiology_Status = true, Lab_Status = false })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/License/Update_Completed_Status", new { EncounterNo = "T13-GE2", Lab_Status = true })["ReturnStatus"]);
            // GE3 has no follow-up row, so nothing is updated and the route returns 0.
            Assert.Equal(0, (int)Site.Post("api/License/Update_Completed_Status", new { EncounterNo = "T13-GE3" })["ReturnStatus"]);
            Assert.Equal(new object[] { "Completed", "Completed", "No" }, Site.Query("select Admission,Radiology,Lab from qms.doctors_op_followup_files_uploaded_details where EncounterNo='T13-GE1'").Rows[0].ItemArray);

            var fields = new[] { "Total_Patients", "Service_Count", "Entry_Count", "Admission_Count", "Admission_Done", "Radiology_Count", "Radiology_Done", "Lab_Count", "Lab_Done", "Procedures_Count", "Procedures_Done", "Pharmacy_Count", "Pharmacy_Done" };
            var gen = Site.Post("api/License/Get_Data_for_Dashboard", new { Department = "T13 Gen", FromDate = "2001-05-10", ToDate = "2001-05-11" }).Single();
            Assert.Equal("T13 Dr G", (string)gen["DoctorName"]);
            // For 10–11 May: 3 patients (G1, G2, G3), 1 service (G3), and 2 entries (G1, G2; G4
            // falls outside). Admission, Radiology and Lab count 1 each and are done, and G2's Lab
            // still counts after being marked Completed. Procedures (G2) and Pharmacy (G1) count 1
            // each and are not done.
            Assert.Equal(new[] { "3", "1", "2", "1", "1", "1", "1", "1", "1", "1", "0", "1", "0" }, fields.Select(f => (string)gen[f]));
            var all = Site.Post("api/License/Get_Data_for_Dashboard", new { Department = "All", FromDate = "2001-05-10", ToDate = "2001-05-11" }).Where(d => ((string)d["DoctorName"]).StartsWith("T13")).ToList();
            // "All" returns one row per doctor and department, across every department.
            Assert.Equal(new[] { "T13 Dr G T13 Gen 3", "T13 Dr H T13 Eye 1" }, all.Select(d => d["DoctorName"] + " " + d["Department"] + " " + d["Total_Patients"]));

            try
            {
                var files = Site.Send("api/License/Upload_OP_Files", null, "T13", new[] { "T13-x.pdf", "T13-y.pdf" }, "EncounterNo: T13-UP8");
                // This route files uploads under Pharmacy_Followup_Files and reports them as
                // TempPath_Pharmacy.
                Assert.Equal(new[] { "T13-UP8/T13-x.pdf", "T13-UP8/T13-y.pdf" }, files.Select(f => (string)f["TempPath_Pharmacy"]));
                Assert.Equal("T13-UP8", (string)files[1]["UserName"]);
                Assert.True(File.Exists(Path.Combine(Path.Combine(Site.Checkout, "src"), "Pharmacy_Followup_Files", "T13-UP8", "T13-y.pdf")));
            }
            finally
            {
                string folder = Path.Combine(Path.Combine(Site.Checkout, "src"), "Pharmacy_Followup_Files", "T13-UP8");
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Pharmacy_item_finding_login()
        {
            Users();
            var ok = Site.Post("api/License/LoginCheck_Pharmacy_Item_Findings", new { UserName = "T13-u1", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T13 Anu", (string)ok["EmpName"]);
            Assert.Equal("T13 Pharmacy", (string)ok["Department"]);
            // The refusals cover a wrong password, u2 lacking the pharmacy flag, and u3 being
            // blocked.
            Refused("api/License/LoginCheck_Pharmacy_Item_Findings", ("T13-u1", "pw2"), ("T13-u2", "pw2"), ("T13-u3", "pw3"));
        }

        [Fact]
        public void Pharmacy_item_sales_lookup()
        {
            Site.Sql("delete from pharmacy.pharmacy_cost_of_sales where `ITEM NAME` like 'T13%';" +
                     "insert into pharmacy.pharmacy_cost_of_sales (`BILL DATE & TIME`,`PATIENT NAME`,`PATIENT ID`,`ITEM NAME`,UNITS,UCP,GST,MRP) values " +
                     "('14-Jul-2003 10:00','Anu','T13-U1','T13 Paracip','10',1.50,12.00,2.00),('15-Jul-2003 11:00','Babu','T13-U2','T13 Paracip','5',1.50,12.00,2.00),('15-Jul-2003 12:00','Chitra','T13-U3','T13 Paracip 650','2',3.00,12.00,4.00);");
            var sales = Site.Post("api/License/Get_Data_for_Pharmacy_Finding", new { Item_Name = "T13 Paracip" }).OrderBy(s => (string)s["PATIENT_ID"]).ToList();
            // The item name must match exactly, so "T13 Paracip 650" is left out.
            Assert.Equal(new[] { "T13-U1", "T13-U2" }, sales.Select(s => (string)s["PATIENT_ID"]));
            // Prices come back as strings with two decimal places.
            Assert.Equal(new[] { "14-Jul-2003 10:00", "Anu", "T13 Paracip", "10", "1.50", "12.00", "2.00" }, new[] { "Date_of_Issue", "Patient_Name", "ITEM_NAME", "UNITS", "UCP", "GST", "MRP" }.Select(f => (string)sales[0][f]));
        }

        [Fact]
        public void Quality_handbook_login()
        {
            Users();
            // u2 is accepted here even though it has none of the three module flags.
            var ok = Site.Post("api/License/LoginCheck_Quality_HandBook", new { UserName = "T13-u2", Password = "pw2" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T13 Babu", (string)ok["EmpName"]);
            Refused("api/License/LoginCheck_Quality_HandBook", ("T13-u2", "pw1"), ("T13-u3", "pw3"));
        }

        [Fact]
        public void Payable_report_user_name()
        {
            Users();
            // This lookup is keyed by empno: E2 has no payable-report flag, so its EmpName is
            // null.
            Assert.Equal("T13 Anu", (string)Site.Post("api/License/Get_User_Name_Payable_Report", new { UserName = "T13-E1" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_Payable_Report", new { UserName = "T13-E2" })["EmpName"]);
        }

        [Fact]
        public void Cross_consultant_reference_login()
        {
            Users();
            Assert.Equal("T13 Chitra", (string)Site.Post("api/License/Get_User_Name_Cross_Consultant_Reference_Details", new { UserName = "T13-E3" })["EmpName"]);
            // E2 lacks the cross-consultant flag, so no name is returned.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_Cross_Consultant_Reference_Details", new { UserName = "T13-E2" })["EmpName"]);
            var ok = Site.Post("api/License/LoginCheck_Cross_Consultant_Reference_Details", new { UserName = "T13-u1", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T13 Anu", (string)ok["EmpName"]);
            Refused("api/License/LoginCheck_Cross_Consultant_Reference_Details", ("T13-u1", "pw3"), ("T13-u2", "pw2"), ("T13-u3", "pw3"));
        }

        [Fact]
        public void PELMELIX_feedback_portal_login_and_password()
        {
            // These accounts live in a separate table, and here the Feedback flag gates access: V2
            // has it set to '0'.
            Site.Sql("delete from helpdesk_it.userdetails_complaint_valralin where Username like 'T13%';" +
                     "insert into helpdesk_it.userdetails_complaint_valralin (Username,Password,empname,empno,Feedback,Blocked) values ('T13-v1','pw1','T13 Vani','T13-V1','1','0'),('T13-v2','pw2','T13 Vasu','T13-V2','0','0');");
            Assert.Equal("T13 Vani", (string)Site.Post("api/License/Get_User_Name_Feedback_PELMELIX", new { UserName = "T13-V1" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_Feedback_PELMELIX", new { UserName = "T13-V2" })["EmpName"]);
            // v1 is refused for its wrong password, and v2 for its Feedback flag of '0'.
            Refused("api/License/LoginCheck_Feedback_PELMELIX", ("T13-v1", "pw2"), ("T13-v2", "pw2"));

            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/License/ChangePasswordDetails_Feedback_PELMELIX", new { UserName = "T13-v1", NewPassword = "pw7" })["ReturnMessage"]);
            // The changed password takes effect at once for the same login route.
            var ok = Site.Post("api/License/LoginCheck_Feedback_PELMELIX", new { UserName = "T13-v1", Password = "pw7" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T13 Vani", (string)ok["EmpName"]);
        }
    }
}
