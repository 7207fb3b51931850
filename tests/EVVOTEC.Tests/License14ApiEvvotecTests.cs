/*
 * Seeds users, item-wise bill lines, OP revenue rows and PHC revenue rows with the T14E prefix and
 * checks the api/License services-ordered, OP follow-up and PHC follow-up routes against them. The
 * PHC test runs in order: saving a follow-up for one encounter must remove it from the pending
 * list and add it to the report, so its later steps depend on the save.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.ServicesOrdered.cs: the services-ordered report's login and
    // item-wise bill lines, a doctor's patients awaiting OP follow-up, and the PHC follow-up (list, record, report).
    // Every seeded value starts with T14E.
    public class License14ApiEvvotecTests
    {
        [Fact]
        public void Services_ordered_report_login_and_user_name()
        {
            // T14E-U1 has the Services_Ordered_Details right and is not blocked; T14E-U2 lacks the
            // right and T14E-U3 is blocked, so only U1 may log in.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T14E%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,Department,Blocked,Services_Ordered_Details) values " +
                     "('T14E-U1','pw1','T14E Uma','T14E-101','Billing','0','1'),('T14E-U2','pw2','T14E Vel','T14E-102','Billing','0','0'),('T14E-U3','pw3','T14E Wasim','T14E-103','Billing','1','1')");
            var ok = Site.Post("api/License/LoginCheck_Services_Ordered_Details", new { UserName = "T14E-U1", Password = "pw1" });
            Assert.Equal(new[] { "1", "T14E Uma", "Billing" }, Site.Fields(ok, "ReturnStatus", "EmpName", "Department"));
            // A wrong password, a missing right and a blocked account are expected to give the
            // same "0" and "Invalid Login".
            foreach (var bad in new[] { new { UserName = "T14E-U1", Password = "pw9" }, new { UserName = "T14E-U2", Password = "pw2" }, new { UserName = "T14E-U3", Password = "pw3" } })
                Assert.Equal(new[] { "0", "Invalid Login" }, Site.Fields(Site.Post("api/License/LoginCheck_Services_Ordered_Details", bad), "ReturnStatus", "ReturnMessage"));

            // the name is looked up by employee number, for users with the right who are not blocked
            Assert.Equal("T14E Uma", (string)Site.Post("api/License/Get_User_Name_for_Service_Ordered_Details", new { UserName = "T14E-101" })["EmpName"]);
            // T14E-102 is U2, who lacks the right, so no name comes back.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_for_Service_Ordered_Details", new { UserName = "T14E-102" })["EmpName"]);
        }

        [Fact]
        public void Item_wise_services_ordered_report_two_sites()
        {
            // One column list serves both the main and the PELMELIX table, so the two inserts stay
            // aligned.
            const string cols = " (ENCOUNTER,UHID,`PATIENT NAME`,`PATIENT TYPE`,`SERVICE GROUPNAME`,`SERVICE CODE`,`SERVICE NAME`,`SERVICE QTY`,`SERVICE UNITPRICE`,`SERVICE DISCOUNT`,`SERVICE AMOUNT`,`BILL TYPE`,`BILL DATE`,`BILL NO`,`DOCTOR NAME`,SPECIALITY,WARD,BED,`BED TYPE`,COMPANY,CITY,STATE,COUNTRY,`PACKAGE NAME`,`PACKAGE VALUE`,`SATELLITE LOCATION NAME`) values ";
            // The main table gets two LABORATORY lines for T14E CBC, one PHARMACY and one
            // CARDIOLOGY line; the PELMELIX table gets one RADIOLOGY and one ONCOLOGY line.
            Site.Sql("delete from reports.`itemwise service_jdoe` where UHID like 'T14E%'; delete from reports.`itemwise service_jdoe_pelmelix` where UHID like 'T14E%';" +
                     "insert into reports.`itemwise service_jdoe`" + cols +
                     "('E1','T14E-1','Anu','IP','LABORATORY','L01','T14E CBC','1','300','0','300','CREDIT','01-Jan-1995','B1','Dr A','Medicine','W1','101','Suite','ACME','Chennai','TN','India','Pkg','5000','Main')," +
                     "('E2','T14E-2','Bala','OP','LABORATORY','L01','T14E CBC','2','300','50','550','CASH','02-Jan-1995','B2','Dr B','Medicine','','','','','Chennai','TN','India','','','Main')," +
                     "('E3','T14E-3','Chitra','IP','PHARMACY','P01','T14E Paracetamol','10','2','0','20','CASH','02-Jan-1995','B3','Dr B','Medicine','','','','','','','','','','Main')," +
                     "('E4','T14E-4','Dev','IP','CARDIOLOGY','C01','T14E ECG','1','400','0','400','CASH','02-Jan-1995','B4','Dr C','Cardiology','','','','','','','','','','Main');" +
                     "insert into reports.`itemwise service_jdoe_pelmelix`" + cols + "('P1','T14E-5','Esha','OP','RADIOLOGY','R01','T14E MRI','1','9000','0','9000','CASH','03-Jan-1995','B5','Dr D','Oncology','','','','','','','','','','PELMELIX')," +
                     "('P2','T14E-6','Fathima','OP','ONCOLOGY','O01','T14E Chemo','1','20000','0','20000','CASH','03-Jan-1995','B6','Dr D','Oncology','','','','','','','','','','PELMELIX')");
            var names = Site.Post("api/License/Get_Service_Name_List", new { }).Select(s => (string)s["Service_Name"]).Where(s => s.StartsWith("T14E")).OrderBy(s => s);
            // T14E CBC appears once though it has two lines, and T14E Paracetamol, the PHARMACY
            // line, is not listed.
            Assert.Equal(new[] { "T14E CBC", "T14E ECG" }, names);
            // Only the ONCOLOGY service is listed for PELMELIX; the RADIOLOGY service T14E MRI is
            // not.
            Assert.Equal(new[] { "T14E Chemo" }, Site.Post("api/License/Get_Service_Name_List_PELMELIX", new { }).Select(s => (string)s["Service_Name"]).Where(s => s.StartsWith("T14E")));

            // Both CBC lines come back, one per encounter; sorting by UHID puts T14E-1 first.
            var lines = Site.Post("api/License/Get_Item_Wise_Details", new { Service_Name = "T14E CBC" }).OrderBy(l => (string)l["UHID"]).ToList();
            Assert.Equal(new[] { "T14E-1", "T14E-2" }, lines.Select(l => (string)l["UHID"]));
            // BILL_DATE keeps the seeded text "01-Jan-1995", and quantities and amounts come back
            // as strings.
            Assert.Equal(new[] { "E1", "Anu", "IP", "LABORATORY", "1", "300", "300", "CREDIT", "B1", "01-Jan-1995", "Dr A", "W1", "Suite", "ACME", "Pkg", "5000", "Main" },
                Site.Fields(lines[0], "EncounterNo", "PatientName", "Patient_Type", "Service_Group_Name", "Service_Qty", "Service_UnitPrice", "Service_Amount", "Bill_Type", "BillNo", "BILL_DATE", "DoctorName", "Ward", "Bed_Type", "Company", "Package_Name", "Package_Value", "SATELLITE_LOCATION_NAME"));
            // T14E MRI is found by the details route even though the PELMELIX name list leaves it
            // out.
            var mri = Site.Post("api/License/Get_Item_Wise_Details_PELMELIX", new { Service_Name = "T14E MRI" }).Single();
            Assert.Equal(new[] { "T14E-5", "9000", "PELMELIX" }, Site.Fields(mri, "UHID", "Service_Amount", "SATELLITE_LOCATION_NAME"));
            // The main site's CBC lines are not returned by the PELMELIX route.
            Assert.Empty(Site.Post("api/License/Get_Item_Wise_Details_PELMELIX", new { Service_Name = "T14E CBC" }));
        }

        [Fact]
        public void Doctors_patients_not_yet_followed_up()
        {
            // Four visits with the same doctor: F1 and F2 are pending on 1995-02-10, F3 is already
            // followed up with OP_Folowup '1', and F4 is on the next day.
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T14E%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,`PATIENT NAME`,DOCTOR,DEPARTMENT,STATUS,CURRENTDATE,`BILL DATE`,`BILL TIME`,Time,TOKENNO,APPOINTMENTTIME,OP_Folowup) values " +
                     "('T14E-F1','T14E-FE1','Anu','T14E Dr','Cardiology','2','1995-02-10','10-Feb-1995','10:00','10:05',2,'10:00','0')," +
                     "('T14E-F2','T14E-FE2','Bala','T14E Dr','Cardiology','2','1995-02-10','10-Feb-1995','09:40','09:50',1,'09:30','0')," +
                     "('T14E-F3','T14E-FE3','Chitra','T14E Dr','Cardiology','2','1995-02-10','10-Feb-1995','09:00','09:05',3,'','1')," +
                     "('T14E-F4','T14E-FE4','Dev','T14E Dr','Cardiology','2','1995-02-11','11-Feb-1995','09:00','09:05',1,'','0')");
            // The department is sent with a trailing space and still matches the seeded
            // "Cardiology".
            var list = Site.Post("api/License/Get_Patient_Details_OP_Followup_New", new { DoctorName = "T14E Dr", Department = "Cardiology ", FromDate = "1995-02-10" }).ToList();
            // F3 and F4 are left out, and F2 precedes F1; F2 is earlier on token, appointment and
            // bill time alike.
            Assert.Equal(new[] { "T14E-F2", "T14E-F1" }, list.Select(p => (string)p["UHID"]));
            // AppointmentDateTime is the APPOINTMENTTIME text "09:30", and TokenNo the seeded 1.
            Assert.Equal(new[] { "Bala", "T14E-FE2", "2", "09:30", "10-Feb-1995", "09:40", "1" }, Site.Fields(list[0], "PatientName", "EncounterNo", "Status", "AppointmentDateTime", "BILL_DATE", "BILL_TIME", "TokenNo"));
            // Without a department no rows are expected.
            Assert.Empty(Site.Post("api/License/Get_Patient_Details_OP_Followup_New", new { DoctorName = "T14E Dr", FromDate = "1995-02-10" }));
        }

        [Fact]
        public void Preventive_health_care_followup_list_record_report()
        {
            // P1 and P2 are pending PHC visits of 12-Sep-1995; P3 bills only 1, P4 is already
            // followed up, P5 is Cardiology and P6 is a day later, so each of these is expected to
            // be left out of the pending list.
            Site.Sql("delete from qms.daily_revenue_op_report where UHID like 'T14E%';" +
                     "insert into qms.daily_revenue_op_report (UHID,`PATIENT NAME`,DOCTOR,DEPARTMENT,`ENCOUNTER NO`,`BILL DATE`,`NET BILL AMOUNT`,PHC_Folowup) values " +
                     "('T14E-P1','Anu','T14E Dr','Preventive Health Care','T14E-PE1','12-Sep-1995',4500,'0'),('T14E-P2','Bala','T14E Dr','Preventive Health Care','T14E-PE2','12-Sep-1995',3000,'0')," +
                     "('T14E-P3','Chitra','T14E Dr','Preventive Health Care','T14E-PE3','12-Sep-1995',1,'0'),('T14E-P4','Dev','T14E Dr','Preventive Health Care','T14E-PE4','12-Sep-1995',900,'1')," +
                     "('T14E-P5','Esha','T14E Dr','Cardiology','T14E-PE5','12-Sep-1995',900,'0'),('T14E-P6','Fathima','T14E Dr','Preventive Health Care','T14E-PE6','13-Sep-1995',900,'0')");
            // FromDate in yyyy-MM-dd form is expected to match the BILL DATE text 12-Sep-1995.
            var todo = Site.Post("api/License/Get_Patient_Details_PHC_Followup", new { FromDate = "1995-09-12" }).Where(p => ((string)p["UHID"]).StartsWith("T14E")).OrderBy(p => (string)p["UHID"]).ToList();
            Assert.Equal(new[] { "T14E-P1", "T14E-P2" }, todo.Select(p => (string)p["UHID"]));
            Assert.Equal(new[] { "Anu", "T14E Dr", "T14E-PE1", "12-Sep-1995" }, Site.Fields(todo[0], "PatientName", "DoctorName", "EncounterNo", "BILL_DATE"));

            // Records the cross-referral, admission, radiology and other outcomes for encounter
            // T14E-PE1, with two file names and who uploaded them.
            var saved = Site.Post("api/License/Save_File_Path_for_Uploads_PHC", new { EncounterNo = "T14E-PE1", Cross_Referral_Details_1 = "Cardiology", CR1_Consultation_Date = "1995-09-14", CR1_Remarks = "ECG changes",
                Admission_Details = "Yes", Admission_Date = "1995-09-20", Admission_Remarks = "angio", Radiology_Details = "Yes", Radiology_Date = "1995-09-15", Radiology_Remarks = "CT",
                Lab = "No", Procedure = "Yes", Pharmacy = "Yes", FileName = "p1.pdf", FileName2 = "p2.pdf", Uploaded_By = "T14E Nurse" });
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            // Saving is expected to set PHC_Folowup to '1', store the Lab, Procedure and Pharmacy
            // answers in the *_Details columns and stamp Uploaded_Time.
            var row = Site.Query("select PHC_Folowup,Lab_Details,Procedure_Details,Pharmacy_Details,Uploaded_By from qms.daily_revenue_op_report where `ENCOUNTER NO`='T14E-PE1' and Uploaded_Time is not null").Rows[0].ItemArray;
            Assert.Equal(new object[] { "1", "No", "Yes", "Yes", "T14E Nurse" }, row);
            // Once followed up, T14E-P1 drops out and only T14E-P2 stays pending.
            Assert.Equal(new[] { "T14E-P2" }, Site.Post("api/License/Get_Patient_Details_PHC_Followup", new { FromDate = "1995-09-12" }).Select(p => (string)p["UHID"]).Where(u => u.StartsWith("T14E")));

            // The report lists the followed-up visits of 11 to 12 September: P1 just saved and P4
            // seeded as done; P6 of the 13th is outside the range.
            var report = Site.Post("api/License/Get_Patient_Details_PHC_Followup_Report", new { FromDate = "1995-09-11", ToDate = "1995-09-12" }).Where(p => ((string)p["UHID"]).StartsWith("T14E")).OrderBy(p => (string)p["UHID"]).ToList();
            Assert.Equal(new[] { "T14E-P1", "T14E-P4" }, report.Select(p => (string)p["UHID"]));
            // FileName and FileName2 come back as Upload_File_Path1 and Upload_File_Path2, and the
            // Lab, Procedure and Pharmacy answers as the *_Details fields.
            Assert.Equal(new[] { "Cardiology", "1995-09-14", "ECG changes", "Yes", "1995-09-20", "angio", "CT", "No", "Yes", "Yes", "p1.pdf", "p2.pdf" },
                Site.Fields(report[0], "Cross_Referral_Details_1", "CR1_Consultation_Date", "CR1_Remarks", "Admission_Details", "Admission_Date", "Admission_Remarks", "Radiology_Remarks", "Lab_Details", "Procedure_Details", "Pharmacy_Details", "Upload_File_Path1", "Upload_File_Path2"));
        }
    }
}
