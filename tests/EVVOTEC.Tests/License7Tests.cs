/*
 * Checks the survey, helpdesk and OP follow-up routes. Each test seeds T13 rows with SQL, calls a
 * route, and then checks the reply together with what the route stored. The upload tests send real
 * files that the routes write under the checkout's src folder. A finally block deletes each
 * T13-UP1 folder, so a failed assert does not leave files behind for the next run.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.OpFollowupFileUploads.cs: the safety culture survey's accounts and counts, the domain register,
    // the OP follow-up worklist, its entry, its report files and their review; every seeded value starts with T13.
    public class License7Tests
    {
        [Fact]
        public void Safety_culture_survey_accounts_and_counts()
        {
            Site.Sql("delete from hospital_survey.userdetails_feedback where empno like 'T13%';" +
                     "insert into hospital_survey.userdetails_feedback (empno,empname,Username,Password,Department,Status) values " +
                     "('T13-F1','T13 Anu','T13-f1','pw','T13 Dept A','0'),('T13-F2','T13 Babu','T13-f2','pw','T13 Dept A','0'),('T13-F3','T13 Chitra','T13-f3','pw','T13 Dept A','1'),('T13-F4','T13 Devi','T13-f4','pw','T13 Dept B','1');");
            // Counts are grouped by department: Status '0' counts as not agreed and '1' as agreed.
            // Dept A has 3 rows, split 2 and 1; Dept B has one row with status 1. All the counts
            // come back as strings.
            var counts = Site.Get("api/License/Get_Safety_Culture_Survey_Feedback_Count_Details").Where(d => ((string)d["Department"]).StartsWith("T13")).OrderBy(d => (string)d["Department"]).ToList();
            Assert.Equal(new[] { "3", "2", "1" }, new[] { "Total_Employees", "Not_Aggreed", "Aggreed" }.Select(f => (string)counts[0][f]));
            Assert.Equal(new[] { "1", "0", "1" }, new[] { "Total_Employees", "Not_Aggreed", "Aggreed" }.Select(f => (string)counts[1][f]));

            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/License/ChangePasswordDetails_for_Feedback", new { UserName = "T13-f2", NewPassword = "new2" })["ReturnMessage"]);
            // The new password is stored exactly as sent, in the Password column.
            Assert.Equal("new2", Site.Query("select Password from hospital_survey.userdetails_feedback where empno='T13-F2'").Rows[0][0]);
            Assert.Equal("T13 Chitra", (string)Site.Post("api/License/Get_User_Name_for_Feedback", new { UserName = "T13-F3" })["EmpName"]);
            // An unknown key gives a reply whose EmpName is null rather than an error.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_for_Feedback", new { UserName = "T13-none" })["EmpName"]);
        }

        [Fact]
        public void Domain_name_register()
        {
            // Dates are stored as dd-MM-yyyy text, and the Deleted - Redeemable row should appear
            // only in the inactive list.
            Site.Sql("delete from helpdesk_it.domain_details where Name like 'T13%';" +
                     "insert into helpdesk_it.domain_details (Name,Domain,Date,Registrar,Status) values ('T13 Main','t13.example','05-01-2031','T13 Reg','Active')," +
                     "('T13 Shop','t13shop.example','20-12-2030','T13 Reg','Active'),('T13 Old','t13old.example','01-01-2020','T13 Reg','Deleted - Redeemable');");
            var active = Site.Get("api/License/Get_Domain_Details_By_Active").Where(d => ((string)d["Name"]).StartsWith("T13")).ToList();
            // Active domains are sorted by the date they stand for. Sorting as text would put
            // "05-01-2031" before "20-12-2030", but here the 2030 domain comes first.
            Assert.Equal(new[] { "t13shop.example", "t13.example" }, active.Select(d => (string)d["Domain"]));
            Assert.Equal("20-12-2030", (string)active[0]["Date"]);
            var deleted = Site.Get("api/License/Get_Domain_Details_By_InActive").Single(d => ((string)d["Name"]).StartsWith("T13"));
            Assert.Equal(new[] { "T13 Old", "T13 Reg", "Deleted - Redeemable" }, new[] { "Name", "Registrar", "Status" }.Select(f => (string)deleted[f]));
        }

        [Fact]
        public void OP_followup_pending_patients_and_followup_entry()
        {
            // O2's visit is SERVICES, O3 is already followed up (OP_Folowup '1'), and O4's visit
            // is dated 13 July, so only O1 stays pending for 14 July.
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%'; delete from qms.out_patient_visit where `ENCOUNTER NO` like 'T13%'; delete from qms.doctors_op_followup_files_uploaded_details where UHID like 'T13%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,`PATIENT NAME`,DOCTOR,DEPARTMENT,`BILL DATE`,`BILL TIME`,CURRENTDATE,TOKENNO,OP_Folowup) values " +
                     "('T13-O1','T13-OE1','Anu','T13 Dr F','T13 Gen','14-Jul-2003','09:00','2003-07-14',1,'0'),('T13-O2','T13-OE2','Babu','T13 Dr F','T13 Gen','14-Jul-2003','09:10','2003-07-14',2,'0')," +
                     "('T13-O3','T13-OE3','Chitra','T13 Dr F','T13 Gen','14-Jul-2003','09:20','2003-07-14',3,'1'),('T13-O4','T13-OE4','Devi','T13 Dr F','T13 Gen','14-Jul-2003','09:30','2003-07-14',4,'0');" +
                     "insert into qms.out_patient_visit (`ENCOUNTER NO`,`VISIT TYPE BY DEPARTMENT`,`DATE - TIME`) values ('T13-OE1','CONSULTATION','14-Jul-2003 09:00'),('T13-OE2','SERVICES','14-Jul-2003 09:10')," +
                     "('T13-OE3','CONSULTATION','14-Jul-2003 09:20'),('T13-OE4','CONSULTATION','13-Jul-2003 18:00');");
            var q = new { DoctorName = "T13 Dr F", Department = "T13 Gen", FromDate = "2003-07-14" };
            var pending = Site.Post("api/License/Get_Patient_Details_OP_Followup", q).Single();
            Assert.Equal(new[] { "T13-OE1", "Anu", "14-Jul-2003", "09:00", "1" }, new[] { "EncounterNo", "PatientName", "BILL_DATE", "BILL_TIME", "TokenNo" }.Select(f => (string)pending[f]));

            // The field names differ from the columns: Cross_Referral1 is saved to Cross_Referral2
            // and Procedure to Procedures, as the select below shows.
            var entry = new { UHID = "T13-O1", PatientName = "Anu", DoctorName = "T13 Dr F", Department = "T13 Gen", EncounterNo = "T13-OE1", Admission = "Yes", Admission_Date = "2003-07-20", Admission_Remarks = "T13 knee",
                              Radiology = "Yes", Lab = "No", Pharmacy = "Yes", Uploaded_By = "T13 Dr F", Cross_Referral = "T13 Cardio", Cross_Referral1 = "T13 Neuro", FileName = "a.pdf", Procedure = "T13 Scopy", FileName2 = "b.pdf", Bill_Date = "14-Jul-2003" };
            Assert.Equal(1, (int)Site.Post("api/License/Save_File_Path_for_Uploads", entry)["ReturnStatus"]);
            var saved = Site.Query("select Admission,Admission_Date,Radiology,Lab,Procedures,Cross_Referral,Cross_Referral2,FileName2,Bill_Date,Date(Uploaded_Date) from qms.doctors_op_followup_files_uploaded_details where EncounterNo='T13-OE1'").Rows[0];
            // The server stamps Uploaded_Date with the current day.
            Assert.Equal(new object[] { "Yes", "2003-07-20", "Yes", "No", "T13 Scopy", "T13 Cardio", "T13 Neuro", "b.pdf", "14-Jul-2003", DateTime.Today }, saved.ItemArray);
            // Saving the entry also flags the report row as followed up, which drops O1 from the
            // pending list.
            Assert.Equal("1", Site.Query("select OP_Folowup from qms.his_revenue_daily_revenue_op_report where UHID='T13-O1'").Rows[0][0]);
            Assert.Empty(Site.Post("api/License/Get_Patient_Details_OP_Followup", q));
        }

        [Fact]
        public void OP_followup_report_file_uploads()
        {
            // The routes write under the checkout's src folder, one subfolder per location and
            // then one per encounter number.
            string root = Path.Combine(Site.Checkout, "src");
            var folders = new[] { "Followup_Files", "Radiology_Followup_Files", "Lab_Followup_Files", "Pharmacy_Followup_Files" };
            Site.Sql("delete from qms.doctors_op_followup_files_uploaded_files_details where EncounterNo like 'T13%';");
            try
            {
                // The EncounterNo header names the folder and is echoed as UserName. Each path
                // comes back as encounter/file, and each file holds "T13 " followed by its name,
                // as the reads below show.
                var admission = Site.Send("api/License/import_temporarily_New", null, "T13", new[] { "T13-a.pdf", "T13-b.pdf" }, "EncounterNo: T13-UP1");
                Assert.Equal(new[] { "T13-UP1/T13-a.pdf", "T13-UP1/T13-b.pdf" }, admission.Select(f => (string)f["TempPath"]));
                Assert.Equal("T13-b.pdf", (string)admission[1]["TempPath_FileName"]);
                Assert.Equal("T13-UP1", (string)admission[0]["UserName"]);
                Assert.Equal("T13-UP1/T13-r.pdf", (string)Site.Send("api/License/import_Radiology_Files", null, "T13", new[] { "T13-r.pdf" }, "EncounterNo: T13-UP1")[0]["TempPath_Radiology"]);
                Assert.Equal("T13-l.pdf", (string)Site.Send("api/License/import_Lab_Files", null, "T13", new[] { "T13-l.pdf" }, "EncounterNo: T13-UP1")[0]["TempPath_FileName_Lab"]);
                Assert.Equal("T13-UP1/T13-p.pdf", (string)Site.Send("api/License/import_Pharmacy_Files", null, "T13", new[] { "T13-p.pdf" }, "EncounterNo: T13-UP1")[0]["TempPath_Pharmacy"]);
                Assert.Equal("T13 T13-b.pdf", File.ReadAllText(Path.Combine(root, "Followup_Files", "T13-UP1", "T13-b.pdf")));
                Assert.Equal("T13 T13-l.pdf", File.ReadAllText(Path.Combine(root, "Lab_Followup_Files", "T13-UP1", "T13-l.pdf")));
                // Posting with no files returns an empty list.
                Assert.Empty(Site.Post("api/License/import_Lab_Files", new { }));

                foreach (var location in new[] { "Admission", "Radiology", "Lab", "Pharmacy" })
                    Assert.Equal(1, (int)Site.Post("api/License/Save_File_Path_for_Files_Uploads_" + location, new { EncounterNo = "T13-UP1", FileName = "T13-" + location + ".pdf" })["ReturnStatus"]);
                var rows = Site.Query("select Location,File_Name from qms.doctors_op_followup_files_uploaded_files_details where EncounterNo='T13-UP1' order by id");
                Assert.Equal(new object[] { "Admission", "T13-Admission.pdf", "Pharmacy", "T13-Pharmacy.pdf" }, rows.Rows[0].ItemArray.Concat(rows.Rows[3].ItemArray));
            }
            finally
            {
                // Runs even after a failed assert, removing only the T13-UP1 folder in each
                // location.
                foreach (var folder in folders)
                    if (Directory.Exists(Path.Combine(root, folder, "T13-UP1"))) Directory.Delete(Path.Combine(root, folder, "T13-UP1"), true);
            }
        }

        [Fact]
        public void OP_followup_uploaded_reports_review()
        {
            // V1 and V2 were uploaded on 14 and 15 March, and V3 on 20 March, which falls outside
            // the range. Only VE1 and VE2 have file rows.
            Site.Sql("delete from qms.doctors_op_followup_files_uploaded_details where UHID like 'T13%'; delete from qms.doctors_op_followup_files_uploaded_files_details where EncounterNo like 'T13%';" +
                     "insert into qms.doctors_op_followup_files_uploaded_details (UHID,PatientName,DoctorName,Department,EncounterNo,Admission,Admission_Date,Radiology,Lab,Pharmacy,Procedures,Uploaded_By,Cross_Referral,FileName,Bill_Date,Uploaded_Date) values " +
                     "('T13-V1','Anu','T13 Dr F','T13 Gen','T13-VE1','Yes','2001-03-20','Yes','No','No','','T13 Dr F','T13 Cardio','a.pdf','14-Mar-2001','2001-03-14 10:30:00')," +
                     "('T13-V2','Babu','T13 Dr F','T13 Gen','T13-VE2','No','','No','Yes','No','','T13 Dr F','','','15-Mar-2001','2001-03-15 09:00:00')," +
                     "('T13-V3','Chitra','T13 Dr F','T13 Gen','T13-VE3','No','','No','No','No','','T13 Dr F','','','20-Mar-2001','2001-03-20 09:00:00');" +
                     "insert into qms.doctors_op_followup_files_uploaded_files_details (EncounterNo,Location,File_Name) values ('T13-VE1','Admission','adm.pdf'),('T13-VE1','Lab','lab.pdf'),('T13-VE2','Lab','x.pdf');");
            // The range 14–15 includes V2 even though its upload was at 09:00 on the end date.
            var reports = Site.Post("api/License/Get_Uploaded_Reports_Details", new { FromDate = "2001-03-14", ToDate = "2001-03-15" }).Where(r => ((string)r["UHID"]).StartsWith("T13")).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(new[] { "T13-VE1", "T13-VE2" }, reports.Select(r => (string)r["EncounterNo"]));
            // Dates are reformatted: Admission_Date as dd-MM-yyyy and Uploaded_Date as dd-MM-yyyy
            // HH:mm. Bill_Date comes back unchanged, as BillDate.
            Assert.Equal(new[] { "20-03-2001", "14-03-2001 10:30", "Yes", "T13 Cardio", "14-Mar-2001" }, new[] { "Admission_Date", "Uploaded_Date", "Radiology", "Cross_Referral", "BillDate" }.Select(f => (string)reports[0][f]));
            // An empty Admission_Date is shown as "-".
            Assert.Equal("-", (string)reports[1]["Admission_Date"]);
            Assert.Equal("Yes", (string)reports[1]["Lab"]);

            var files = Site.Post("api/License/Get_Patient_Details_OP_Followup_Files", new { EncounterNo = "T13-VE1" });
            // Only VE1's two file rows come back; VE2's x.pdf is left out.
            Assert.Equal(new[] { "Admission adm.pdf", "Lab lab.pdf" }, files.Select(f => (string)f["Location"] + " " + (string)f["FileName"]).OrderBy(f => f));
        }
    }
}
