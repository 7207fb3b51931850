/*
 * Seeds rows tagged T14A straight into the database with Site.Sql, calls the api/License report
 * routes with Site.Post and checks the JSON fields they return. The follow-up test owns its rows,
 * so after filtering each result by the UHID prefix it expects exactly the seeded rows that fall
 * in the date range. The error-count test cannot filter server totals by tag, so it reads every
 * count before and after inserting its rows and compares only the differences.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.MedicationErrorStageCounts.cs: the OP follow-up entries uploaded at VALRALIN Quametro
    // and PHC, and the medication chart review error counts. Every seeded value starts with T14A (or carries it).
    public class License14ApiTests
    {
        [Fact]
        public void OP_followup_uploaded_reports_per_site()
        {
            // Deleting the tagged rows first lets the test run again without leaving duplicates.
            // Unused value columns are seeded as empty strings.
            Site.Sql("delete from qms.op_followup_data where UHID like 'T14A%';" +
                     "insert into qms.op_followup_data (UHID,`PATIENT NAME`,DOCTOR,DEPARTMENT,ENCOUNTERNO,VISIT_DATE,Location,Country,Cross_Referral_Details_1,Admission_Details,Admission_Date,Admission_Remarks," +
                     "Radiology_Details,Lab_Details,Pharmacy_Details,Procedure_Details,Uploaded_By,Uploaded_Time,Upload_File_Path1,Upload_File_Path2,OP_Pharmacy_Value,Bill_Value,Radiology_Value,Lab_Value,Procedure_Value) values " +
                     "('T14A-1','Anu','T14A Dr','Cardiology','T14A-E1','04-03-1996 10:00','VALRALIN_Quametro','India','Neurology','Yes','1996-03-09','bed booked','Yes','No','Yes','Angio','T14A Nurse','1996-03-05 10:20:00','a.pdf','b.pdf','1200','800','','',''),"
                     + "('T14A-2','Bala','T14A Dr','Cardiology','T14A-E2','04-03-1996 11:00','VALRALIN_Quametro','India','-','No','-','-','No','Yes','No','No','T14A Nurse','1996-03-06 09:00:00','-','-','','','','450',''),"
                     + "('T14A-3','Chitra','T14A Dr','Cardiology','T14A-E3','04-03-1996 12:00','VALRALIN_Quametro','India','-','No','-','-','No','No','No','No','T14A Nurse','1996-03-08 09:00:00','-','-','','','','',''),"
                     + "('T14A-4','Dev','T14A Dr','Preventive Health Care','T14A-E4','04-03-1996 12:00','MGMHC-PHC','Oman','-','No','-','-','Yes','No','No','No','T14A Nurse','1996-03-05 12:00:00','-','-','','','300','','')");
            // The route returns untagged rows too, so the result is narrowed to T14A UHIDs and
            // sorted by UHID for a fixed order. T14A-3, uploaded on 8 March, is expected to fall
            // outside the 5–6 March range.
            var quametro = Site.Post("api/License/Get_Uploaded_Reports_Details_OP_Quametro", new { FromDate = "1996-03-05", ToDate = "1996-03-06" }).Where(r => ((string)r["UHID"]).StartsWith("T14A")).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(new[] { "T14A-1", "T14A-2" }, quametro.Select(r => (string)r["UHID"]));
            // Expects reformatted dates: Admission_Date 1996-03-09 comes back as 09-03-1996 and
            // Uploaded_Time 1996-03-05 10:20:00 as 05-03-1996 10:20, while VISIT_DATE is returned
            // as stored, under BillDate. Pharmacy_Details 'Yes' maps to Pharmacy_Done 'Completed',
            // and Lab_Details 'No' to a null Lab_Done.
            Assert.Equal(new[] { "Anu", "T14A-E1", "04-03-1996 10:00", "Yes", "09-03-1996", "Neurology", "05-03-1996 10:20", "a.pdf", "b.pdf", "1200", "Completed", null, "Angio" },
                new[] { "PatientName", "EncounterNo", "BillDate", "Admission", "Admission_Date", "Cross_Referral", "Uploaded_Date", "FileName", "FileName2", "OP_Pharmacy_Value", "Pharmacy_Done", "Lab_Done", "Procedure" }.Select(f => (string)quametro[0][f]));
            // For the second row the '-' admission date passes through unchanged, and Lab_Details
            // 'Yes' gives 'Completed' while Pharmacy_Done is null.
            Assert.Equal(new[] { "-", "450", "Completed", null }, new[] { "Admission_Date", "Lab_Value", "Lab_Done", "Pharmacy_Done" }.Select(f => (string)quametro[1][f]));

            // Single fails unless exactly one tagged row comes back, so the three
            // VALRALIN_Quametro rows must be left out of this route.
            var phc = Site.Post("api/License/Get_Uploaded_Reports_Details_PHC", new { FromDate = "1996-03-05", ToDate = "1996-03-06" }).Single(r => ((string)r["UHID"]).StartsWith("T14A"));
            Assert.Equal(new[] { "T14A-4", "Oman", "Completed" }, new[] { "UHID", "Country", "Radiology_Done" }.Select(f => (string)phc[f]));
        }

        /// <summary>
        /// Each inner array is a route name followed by the JSON count fields read from its reply.
        /// Together the four routes give 13 fields, in the order the expected differences use.
        /// </summary>
        static readonly string[][] Counts = {
            new[] { "Get_Prescribing_Error_Count", "Incorrect_drug_selection_Count", "No_Wrong_dose_Count", "Illegible_Handwriting_Count", "None_Count" },
            new[] { "Get_Dispensing_Error_Count", "Wrong_drug_dispensed_Count", "Expired_near_expiry_drugs_dispensed_Count", "Dispensing_Error_None_Count" },
            new[] { "Get_Monitoring_Error_Count", "Drug_Drug_Interaction_Count", "ECG_Changes_Count", "Serum_Electrolytes_Count", "Monitoring_Errors_None_Count" },
            new[] { "Get_Error_reach_the_patient_Count", "Error_reach_the_patient_Yes_Count", "Error_reach_the_patient_No_Count" } };

        /// <summary>
        /// Posts an empty body to each route once and flattens the named fields into one array of
        /// 13 ints, in the same order as Counts.
        /// </summary>
        static int[] Read() { return Counts.SelectMany(c => { var r = Site.Post("api/License/" + c[0], new { }); return c.Skip(1).Select(f => (int)r[f]); }).ToArray(); }

        [Fact]
        public void Medication_chart_review_error_statistics()
        {
            // Only tagged rows are cleared, and the totals also include other data, so the test
            // compares counts before and after its insert.
            Site.Sql("delete from his_db.medication_chart_review_checklist where Prescribing_Error like '%T14A%'");
            int[] before = Read();
            Site.Sql("insert into his_db.medication_chart_review_checklist (Prescribing_Error,Dispensing_Error,Monitoring_Errors,Did_the_error_reach_the_patient) values " +
                     "('Incorrect drug selection, No/ Wrong dose T14A','Wrong drug dispensed T14A','Drug-Drug Interaction, ECG Changes T14A','Yes T14A')," +
                     "('No/ Wrong dose T14A','None T14A','None T14A','No T14A'),('None T14A','Wrong drug dispensed T14A','ECG Changes T14A','No T14A')");
            // Zip pairs each new count with its earlier value. Example: two inserted rows mention
            // 'No/ Wrong dose', so that count rises by 2. A cell that names two options, such as
            // the first row's prescribing error, adds one to each option.
            var added = Read().Zip(before, (a, b) => a - b);
            // prescribing: incorrect drug, wrong dose, handwriting, none; dispensing: wrong drug, expired, none;
            // monitoring: drug-drug, ECG, electrolytes, none; reached the patient: yes, no
            Assert.Equal(new[] { 1, 2, 0, 1, 2, 0, 1, 1, 2, 0, 1, 1, 2 }, added);
        }
    }
}
