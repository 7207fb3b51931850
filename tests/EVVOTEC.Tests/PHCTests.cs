/*
 * Seeds reception admissions and PHC follow-up visits with SQL. It then checks the admission list
 * and arrival-time update, the per-doctor dashboard, the follow-up pickers and worklist, and the
 * follow-up entry that stores the visit details and sends an admission mail. Each test clears its
 * T15 rows first, and the three visit tests share the Visits insert prefix and each delete all T15
 * visits, so none of them relies on another's data. The entry test tags patient names with a
 * random suffix, so mail lookups find only this run's mails.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.PhcArrivalOpdFollowup.cs: reception's admissions and arrival times, the PHC dashboard, and the PHC
    // follow-up of OP visits (pickers, pending patients, entry with its admission mail, saved entries). Values start with T15.
    public class PHCTests
    {
        /// <summary>
        /// Column prefix for the follow-up visit table; callers append tuples of twelve values in
        /// this column order.
        /// </summary>
        const string Visits = "insert into qms.phc_patient_visit_for_opd_followup (UHID,`ENCOUNTER NO`,`PATIENT NAME`,DOCTOR,DEPARTMENT,`DATE - TIME`,PHC_Folowup,Admission_Details,Radiology_Details,Lab_Details,Procedure_Details,Pharmacy_Details) values ";

        [Fact]
        public void Reception_admissions_and_arrival_time()
        {
            // Admission dates are stored as day-month-name-year text built from CURDATE, so the
            // list for today has T15-R1 and T15-R2 but not T15-R3, which is dated yesterday.
            Site.Sql("delete from his_db.admission_list where UHID like 'T15%';" +
                     "insert into his_db.admission_list (`DATE`,`TIME`,UHID,PATIENTNAME,`ENCOUNTER NO`,AGE,SEX,`CONSULTANT NAME`,DEPARTMENT,`WARD / ROOM / BED`) values " +
                     "(DATE_FORMAT(CURDATE(),'%d-%b-%Y'),'09:15','T15-R1','T15 Anu','T15-RE1','34','F','T15 Dr Ravi','T15 Ortho','W2/201/A')," +
                     "(DATE_FORMAT(CURDATE(),'%d-%b-%Y'),'11:40','T15-R2','T15 Babu','T15-RE2','61','M','T15 Dr Sita','T15 Cardio','ICU/3/B')," +
                     "(DATE_FORMAT(CURDATE() - INTERVAL 1 DAY,'%d-%b-%Y'),'10:00','T15-R3','T15 Chitra','T15-RE3','50','F','T15 Dr Ravi','T15 Ortho','W2/202/A');");
            var today = Site.Post("api/License/Get_Admission_Details", new { }).Where(a => ((string)a["UHID"]).StartsWith("T15")).OrderBy(a => (string)a["UHID"]).ToList();
            Assert.Equal(new[] { "T15-R1", "T15-R2" }, today.Select(a => (string)a["UHID"]));
            // Admission_Date joins the stored date text and the time, while Admission_Time repeats
            // the time alone.
            Assert.Equal(new[] { DateTime.Today.ToString("dd-MMM-yyyy") + " 09:15", "09:15", "T15 Anu", "T15-RE1", "34", "F", "T15 Dr Ravi", "T15 Ortho", "W2/201/A" },
                new[] { "Admission_Date", "Admission_Time", "PatientName", "EncounterNo", "Age", "Sex", "DoctorName", "Department", "Ward" }.Select(f => (string)today[0][f]));

            Assert.Equal(1, (int)Site.Post("api/License/Update_Patient_Arrival_Time", new { EncounterNo = "T15-RE2", Patient_Arraival_Time = "12:05", Entered_By = "T15 Desk" })["ReturnStatus"]);
            var row = Site.Query("select Patient_Arraival_Time,Entered_By,Entered_Time from his_db.admission_list where `ENCOUNTER NO`='T15-RE2'").Rows[0];
            Assert.Equal(new object[] { "12:05", "T15 Desk" }, new[] { row[0], row[1] });
            // Entered_Time is set on the server when the update runs, and it is checked here only
            // as falling within the last five minutes.
            Assert.True((DateTime)row[2] > DateTime.Now.AddMinutes(-5));
            var one = Site.Post("api/License/Get_Admission_Details_Particular", new { EncounterNo = "T15-RE2" }).Single();
            Assert.Equal("12:05", (string)one["Patient_Arraival_Time"]);
            // T15-RE3 exists but is not returned: unlike T15-RE2, it is dated yesterday and has no
            // arrival time.
            Assert.Empty(Site.Post("api/License/Get_Admission_Details_Particular", new { EncounterNo = "T15-RE3" }));
        }

        [Fact]
        public void PHC_dashboard_per_doctor()
        {
            Site.Sql("delete from qms.phc_patient_visit_for_opd_followup where UHID like 'T15%';" + Visits +
                     "('T15-D1','T15-DE1','Anu','T15 Dr Dash','T15 PHC','10-Feb-2004 09:00','1','Completed','Yes','Completed','No','Yes')," +
                     "('T15-D2','T15-DE2','Babu','T15 Dr Dash','T15 PHC','11-Feb-2004 10:00','1','Yes','Completed','No','Completed','')," +
                     "('T15-D1','T15-DE3','Anu','T15 Dr Dash','T15 PHC','11-Feb-2004 12:00','0','','','','','')," +
                     "('T15-D3','T15-DE4','Chitra','T15 Dr Dash','T15 PHC','12-Feb-2004 09:00','1','Yes','Yes','Yes','Yes','Yes');");
            // Over the 10th to the 11th the doctor has three visits, yet Total_Patients and
            // Entry_Count are both 2; the third visit is T15-D1 again, with PHC_Folowup 0. Each
            // Count counts Yes or Completed and each Done counts only Completed, so admission
            // gives 2 and 1, lab gives 1 and 1 because No is not counted, and pharmacy gives 1 and
            // 0. T15-D3 on the 12th is out of range.
            var dash = Site.Post("api/License/Get_Data_for_Dashboard_PHC", new { FromDate = "2004-02-10", ToDate = "2004-02-11" }).Single(d => ((string)d["DoctorName"]).StartsWith("T15"));
            Assert.Equal(new[] { "T15 PHC", "2", "2", "2", "1", "2", "1", "1", "1", "1", "1", "1", "0" },
                new[] { "Department", "Total_Patients", "Entry_Count", "Admission_Count", "Admission_Done", "Radiology_Count", "Radiology_Done", "Lab_Count", "Lab_Done",
                        "Procedures_Count", "Procedures_Done", "Pharmacy_Count", "Pharmacy_Done" }.Select(f => (string)dash[f]));
        }

        [Fact]
        public void OP_followup_department_doctor_and_pending_patients()
        {
            Site.Sql("delete from qms.phc_patient_visit_for_opd_followup where UHID like 'T15%';" + Visits +
                     "('T15-P1','T15-PE1','Anu','T15 Dr Ravi','T15 Gen','14-Mar-2004 10:30','0','','','','','')," +
                     "('T15-P2','T15-PE2','Babu','T15 Dr Ravi','T15 Gen','14-Mar-2004 09:10','0','','','','','')," +
                     "('T15-P3','T15-PE3','Chitra','T15 Dr Ravi','T15 Gen','14-Mar-2004 11:00','1','No','','','','')," +
                     "('T15-P4','T15-PE4','Devi','T15 Dr Sita','T15 Gen','14-Mar-2004 11:30','0','','','','','')," +
                     "('T15-P5','T15-PE5','Esha','T15 Dr Mani','T15 Gen','15-Mar-2004 11:30','0','','','','','')," +
                     "('T15-P6','T15-PE6','Fathima','T15 Dr Mani','T15 Skin','15-Mar-2004 11:30','0','','','','','');");
            // Each department appears once: T15 Gen is listed a single time though five visits
            // carry it.
            var departments = Site.Post("api/License/Get_Department_Info_for_OP_Followup_New", new { }).Select(d => (string)d["Department"]).Where(d => d.StartsWith("T15")).ToList();
            Assert.Equal(new[] { "T15 Gen", "T15 Skin" }, departments);
            // Only doctors with T15 Gen visits on the given date are returned, so T15 Dr Mani,
            // whose Gen visit is the next day, is left out.
            var doctors = Site.Post("api/License/Get_Particular_Doctor_Info_New", new { Department = "T15 Gen", FromDate = "2004-03-14" });
            Assert.Equal(new[] { "T15 Dr Ravi", "T15 Dr Sita" }, doctors.Select(d => (string)d["DoctorName"]).OrderBy(d => d));

            // The worklist keeps T15 Dr Ravi's visits on that date that have PHC_Folowup 0, which
            // drops T15-PE3 as already followed up, and orders them by visit time, so 09:10 comes
            // before 10:30.
            var pending = Site.Post("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit", new { DoctorName = "T15 Dr Ravi", Department = "T15 Gen", FromDate = "2004-03-14" }).ToList();
            Assert.Equal(new[] { "T15-PE2", "T15-PE1" }, pending.Select(p => (string)p["EncounterNo"]));
            Assert.Equal(new[] { "T15-P2", "Babu", "T15 Dr Ravi", "T15 Gen", "14-Mar-2004 09:10" }, new[] { "UHID", "PatientName", "DoctorName", "Department", "BILL_DATE" }.Select(f => (string)pending[0][f]));
        }

        [Fact]
        public void OP_followup_entry_with_admission_mail_and_saved_entries()
        {
            Site.Sql("delete from qms.phc_patient_visit_for_opd_followup where UHID like 'T15%';" + Visits +
                     "('T15-S1','T15-SE1','T15 Anu','T15 Dr Ravi','T15 Gen','14-Mar-2004 10:30','0','','','','','')," +
                     "('T15-S2','T15-SE2','T15 Babu','T15 Dr Ravi','T15 Gen','14-Mar-2004 10:40','0','','','','','');");
            // The random tag makes the patient names unique to this run, so the mail lookup by
            // name matches only mails sent now.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var entry = new { EncounterNo = "T15-SE1", UHID = "T15-S1", PatientName = "T15 Anu " + tag, DoctorName = "T15 Dr Ravi", Admission_Details = "Yes", Admission_Date = "2026-12-24",
                              Admission_Remarks = "knee", Cross_Referral_Details_1 = "T15 Cardio", Cross_Referral_Details_2 = "T15 Neuro", Radiology_Details = "Yes", Lab = "No", Procedure = "Scopy",
                              Pharmacy = "Yes", FileName = "a.pdf", FileName2 = "b.pdf", Uploaded_By = "T15 Dr Ravi", Radiology_Remarks = "X-ray knee", Lab_Remarks = "" };
            // The reply echoes the encounter number of the saved entry.
            Assert.Equal("T15-SE1", (string)Site.Post("api/License/Save_File_Path_for_Uploads_OPD_New_Changes", entry)["EncounterNo"]);
            // The second entry sends Admission_Details No with an empty date, and it is expected
            // to produce no mail.
            Site.Post("api/License/Save_File_Path_for_Uploads_OPD_New_Changes", new { EncounterNo = "T15-SE2", UHID = "T15-S2", PatientName = "T15 Babu " + tag, Admission_Details = "No", Admission_Date = "", Radiology_Details = "No", Lab = "Yes", Pharmacy = "No", Uploaded_By = "T15 Nurse" });

            var row = Site.Query("select PHC_Folowup,Cross_Referral_Details_2,Admission_Remarks,Lab_Details,Procedure_Details,Radiology_Remarks,Upload_File_Path2 from qms.phc_patient_visit_for_opd_followup where `ENCOUNTER NO`='T15-SE1'").Rows[0];
            // The saved entry sets PHC_Folowup to 1 and writes the request's Lab, Procedure and
            // FileName2 fields into Lab_Details, Procedure_Details and Upload_File_Path2.
            Assert.Equal(new object[] { "1", "T15 Neuro", "knee", "No", "Scopy", "X-ray knee", "b.pdf" }, row.ItemArray);

            // Exactly one mail names this patient, and the checks below pin its sender, recipient,
            // subject and body wording.
            string mail = Site.Mails("T15 Anu " + tag).Single();
            Assert.Contains("From: noreply@clinic.example", mail);
            Assert.Contains("X-RcptTo: admission.desk@clinic.example", mail);
            Assert.Contains("Subject: Admission Trigger - Intimation", mail);
            Assert.Contains("Patient 'T15 Anu " + tag + "', UHID 'T15-S1', has been advised for admission by 'T15 Dr Ravi' to undergo surgery name/ medical management on '2026-12-24'", mail);
            Assert.Empty(Site.Mails("T15 Babu " + tag));

            var saved = Site.Post("api/License/Get_Uploaded_Reports_Details_OPD_New_Changes", new { FromDate = Site.Today, ToDate = Site.Today }).Where(s => ((string)s["UHID"]).StartsWith("T15")).OrderBy(s => (string)s["UHID"]).ToList();
            Assert.Equal(new[] { "T15-SE1", "T15-SE2" }, saved.Select(s => (string)s["EncounterNo"]));
            // The saved list turns the admission date from year-month-day into day-month-year,
            // shows only the first cross referral, and carries the visit's stored time as
            // BillDate.
            Assert.Equal(new[] { "Yes", "24-12-2026", "Yes", "No", "Yes", "Scopy", "T15 Cardio", "a.pdf", "b.pdf", "14-Mar-2004 10:30" },
                new[] { "Admission", "Admission_Date", "Radiology", "Lab", "Pharmacy", "Procedure", "Cross_Referral", "FileName", "FileName2", "BillDate" }.Select(f => (string)saved[0][f]));
            // Uploaded_Date is the save time, so it starts with today's date in dd-MM-yyyy form.
            Assert.StartsWith(DateTime.Today.ToString("dd-MM-yyyy"), (string)saved[0]["Uploaded_Date"]);
            // An entry with no admission date is listed with a dash in Admission_Date.
            Assert.Equal(new[] { "No", "-", "T15 Nurse" }, new[] { "Admission", "Admission_Date", "Uploaded_By" }.Select(f => (string)saved[1][f]));
        }
    }
}
