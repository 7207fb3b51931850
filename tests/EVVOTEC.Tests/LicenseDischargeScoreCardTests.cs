/*
 * Seeds T18D rows into the discharge summary, medication, inpatient expenses, patient visit, user
 * and score card tables, then checks which rows the api/License routes pick and how they rename
 * and format columns. Each test deletes its tagged rows before inserting, so a rerun sees only its
 * own seed. Replies are filtered to T18D values and sorted wherever the route's own order isn't
 * part of the check. The shared uhids helper in the score card test reduces each route's reply to
 * a sorted UHID array.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.DischargeSummaryPatients.cs: discharge summary worklists and medications, the current
    // in-patient lookup and ward list, the medicine order login and the surgical score cards; every seeded value starts with T18D.
    public class LicenseDischargeScoreCardTests
    {
        [Fact]
        public void Discharge_summary_worklists_and_discharge_medications()
        {
            // Three summaries with Status 0, 1 and 2, plus two medications for T18D-IP1 stored
            // with display numbers 2 and 1 (in that order) and one medication for T18D-IP2.
            Site.Sql("delete from his_db.discharge_summary_details where UHID like 'T18D%'; delete from his_db.discharge_summary_discharge_medication_details where EncounterNo like 'T18D%';" +
                     "insert into his_db.discharge_summary_details (IP_No,UHID,Patient_Name,Age_Gender,DOA,Ward,Primary_Consultant,phone,Status) values " +
                     "('T18D-IP1','T18D-1','Anu','40/F','01/07/1998','W1','Dr A','9301','0'),('T18D-IP2','T18D-2','Babu','50/M','02/07/1998','W2','Dr B','9302','1'),('T18D-IP3','T18D-3','Chitra','60/F','03/07/1998','W1','Dr A','9303','2');" +
                     "insert into his_db.discharge_summary_discharge_medication_details (EncounterNo,Brand_Name,Generic_Name,Frequency,Route,Dose,Instructions,Duration,Indication,Order_Display_No) values " +
                     "('T18D-IP1','Pan 40','Pantoprazole','OD','Oral','40mg','Before food','5 days','Gastritis',2),('T18D-IP1','Dolo','Paracetamol','TDS','Oral','650mg','After food','3 days','Fever',1),('T18D-IP2','Other','X','OD','Oral','1','','','',1)");

            var open = Site.Post("api/License/Get_Patient_Details_for_Discharge_Summary", new { }).Where(r => ((string)r["UHID"]).StartsWith("T18D")).OrderBy(r => (string)r["UHID"]).ToList();
            // The open worklist holds the Status 0 and 1 summaries; the Status 2 summary shows up
            // only on the finalized list checked below.
            Assert.Equal(new[] { "T18D-IP1", "T18D-IP2" }, open.Select(r => (string)r["EncounterNo"]));
            Assert.Equal("1", (string)open[1]["Status"]);
            // Primary_Consultant comes back as DoctorName and phone as MobileNo.
            Assert.Equal("Dr B", (string)open[1]["DoctorName"]);
            Assert.Equal("9302", (string)open[1]["MobileNo"]);
            var done = Site.Post("api/License/Get_Patient_Details_for_Discharge_Summary_Finalized", new { }).Where(r => ((string)r["UHID"]).StartsWith("T18D")).Single();
            Assert.Equal("Chitra", (string)done["PatientName"]);
            // Age_Gender comes back unchanged under the key Age.
            Assert.Equal("60/F", (string)done["Age"]);

            var meds = Site.Post("api/License/Get_discharge_summary_discharge_medication_details", new { IP_No = "T18D-IP1" }).ToList();
            // Medications come back ordered by Order_Display_No, so the row inserted second, with
            // display number 1, comes first; the T18D-IP2 medication is not included.
            Assert.Equal(new[] { "Dolo", "Pan 40" }, meds.Select(m => (string)m["Brand_Name"]));
            Assert.Equal("Pantoprazole", (string)meds[1]["GenericName"]);
            Assert.Equal("5 days", (string)meds[1]["Durations"]);
            Assert.Equal("Gastritis", (string)meds[1]["Indication"]);
            // The numeric display number comes back as the string "2".
            Assert.Equal("2", (string)meds[1]["Order_Display_No"]);
        }

        [Fact]
        public void Current_in_patient_by_UHID_and_ward_list()
        {
            // T18D-5 has an expense row and a visit row but no summary; T18D-6 also has a summary
            // at Status 0; T18D-7 is at location OTHER and has no visit row.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'T18D%'; delete from his.`patient visit` where UHID like 'T18D%'; delete from his_db.discharge_summary_details where UHID like 'T18D%';" +
                     "insert into his.`inpatient expenses` (UHID,VisitID,PatientName,Age,Sex,doa,doctor,deptname,locname,Payor,Ward,phoneno) values " +
                     "('T18D-5','T18D-V5','Esha','33','F','1998-07-04 14:05:00','Dr A','Surgery','VALRALIN','T18D Insurer','T18D Ward 1','9305'),('T18D-6','T18D-V6','Farid','70','M','1998-07-05 08:00:00','Dr B','Medicine','VALRALIN','Self','T18D Ward 2','9306'),('T18D-7','T18D-V7','Gopi','20','M','1998-07-05 08:00:00','Dr B','Medicine','OTHER','Self','T18D Ward 9','9307');" +
                     "insert into his.`patient visit` (UHID,`Visit ID`,`Visit Date`) values ('T18D-5','T18D-V5','1998-07-04 14:05:00'),('T18D-6','T18D-V6','1998-07-05 08:00:00');" +
                     "insert into his_db.discharge_summary_details (IP_No,UHID,Status) values ('T18D-V6','T18D-6','0')");

            var esha = Site.Post("api/License/Get_Patient_Details_for_Insurance_Tracking_for_Single", new { UHID = "T18D-5" });
            Assert.Equal(0, (int)esha["ReturnStatus"]);
            Assert.Equal("T18D-V5", (string)esha["EncounterNo"]);
            // Age and Sex are joined as "33/F", and the admission time is formatted as dd-MM-yyyy
            // HH:mm, giving "04-07-1998 14:05".
            Assert.Equal("33/F", (string)esha["Age"]);
            Assert.Equal("T18D Insurer", (string)esha["Payor"]);
            Assert.Equal("T18D Ward 1", (string)esha["Ward"]);
            Assert.Equal("9305", (string)esha["MobileNo"]);
            Assert.Equal("04-07-1998 14:05", (string)esha["Visit_Date"]);
            Assert.Equal("Inpatient", (string)esha["Patient_Type"]);
            // The patient with a Status 0 discharge summary gets ReturnStatus -1 instead of 0.
            Assert.Equal(-1, (int)Site.Post("api/License/Get_Patient_Details_for_Insurance_Tracking_for_Single", new { UHID = "T18D-6" })["ReturnStatus"]);

            var wards = Site.Post("api/License/Get_Ward_Details", new { }).Select(w => (string)w["Ward_Name"]).Where(w => w.StartsWith("T18D")).OrderBy(w => w);
            // Ward 9, which belongs only to the OTHER-location patient who has no visit row, is
            // not in the ward list.
            Assert.Equal(new[] { "T18D Ward 1", "T18D Ward 2" }, wards);
        }

        [Fact]
        public void Medicine_order_app_login()
        {
            // Three accounts whose Medicine_Order levels are 2, 1 and 0.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T18D%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Username,Password,empname,Department,Blocked,Medicine_Order) values " +
                     "('T18D-E1','t18d-pha','pw1','T18D Pavi','Pharmacy','0','2'),('T18D-E2','t18d-doc','pw2','T18D Doc','OPD','0','1'),('T18D-E3','t18d-no','pw3','T18D No','OPD','0','0')");
            var ok = Site.Post("api/License/LoginCheck_for_Medicine_Order_Details", new { UserName = "t18d-doc", Password = "pw2" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T18D Doc", (string)ok["EmpName"]);
            Assert.Equal("OPD", (string)ok["Department"]);
            // The account's Medicine_Order level 1 comes back as the string AdminPriority.
            Assert.Equal("1", (string)ok["AdminPriority"]);
            Assert.Equal("Invalid Login", (string)Site.Post("api/License/LoginCheck_for_Medicine_Order_Details", new { UserName = "t18d-doc", Password = "pw1" })["ReturnMessage"]);
            // A level of 0 refuses the login even though the password is correct.
            Assert.Equal(0, (int)Site.Post("api/License/LoginCheck_for_Medicine_Order_Details", new { UserName = "t18d-no", Password = "pw3" })["ReturnStatus"]);

            // The name lookup is keyed by employee number; the level 2 account gets a null name
            // while the level 1 account below gets its name.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_Medicine_Order_Details", new { UserName = "T18D-E1" })["EmpName"]);
            Assert.Equal("T18D Doc", (string)Site.Post("api/License/Get_User_Name_Medicine_Order_Details", new { UserName = "T18D-E2" })["EmpName"]);
        }

        [Fact]
        public void Surgical_outcome_score_card_report()
        {
            // T18D-S1 and T18D-S2 are at PELMELIX with surgery dates inside 1 to 10 August,
            // T18D-S3 is at MGMAD inside that range, and T18D-S4 is at PELMELIX on 20 August,
            // outside it; S1, S3 and S4 share one registrant and S2 has another.
            Site.Sql("delete from his_db.score_card_details where UHID like 'T18D%';" +
                     "insert into his_db.score_card_details (UHID,ENCOUNTER_NO,PATIENT_NAME,NAME_OF_THE_SURGEON,Expected_Discharge_Date,PREOPERATIVE_DIAGNOSIS,NAME_OF_THE_SURGERY,DATE_OF_SURGERY,STATED_SURGICAL_OUTCOME,STATED_SURGICAL_OUTCOME_REMARKS,PERI_POST_OPERATIVE_COMPLICATIONS,RESOURCE_UTILISATION,PATIENT_SATISFACTION_WITH_OUTCOME,PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS,TOTAL_SCORE,Registered_By,Registered_Time,Location) values " +
                     "('T18D-S1','E1','Anu','Dr A','10/08/1998','CAD','CABG','05/08/1998','3','as planned','2','3','3','happy','11','T18D Ravi','1998-08-06 10:00:00','PELMELIX')," +
                     "('T18D-S2','E2','Babu','Dr B','','Knee OA','TKR','06/08/1998','2','','3','2','3','','10','T18D Sam','1998-08-07 10:00:00','PELMELIX')," +
                     "('T18D-S3','E3','Chitra','Dr C','','Gallstone','Lap chole','06/08/1998','3','','3','3','3','','12','T18D Ravi','1998-08-07 10:00:00','MGMAD')," +
                     "('T18D-S4','E4','Dev','Dr D','','Hernia','Repair','20/08/1998','3','','3','3','3','','12','T18D Ravi','1998-08-20 10:00:00','PELMELIX')");
            System.Func<string, object, string[]> uhids = (route, body) => Site.Post(route, body).Where(r => ((string)r["UHID"]).StartsWith("T18D")).Select(r => (string)r["UHID"]).OrderBy(u => u).ToArray();
            // At priority 2 the CI route returns every PELMELIX card in range, which is S1 and S2;
            // S3 is at another location and S4 falls outside the dates.
            Assert.Equal(new[] { "T18D-S1", "T18D-S2" }, uhids("api/License/Get_Score_Card_Details_for_CI", new { From_Date = "1998-08-01", To_Date = "1998-08-10", AdminPriority = "2" }));
            // At priority 1 the cards are narrowed to those whose Registered_By contains the
            // EmpName part, which leaves only S1 here.
            Assert.Equal(new[] { "T18D-S1" }, uhids("api/License/Get_Score_Card_Details_for_CI", new { From_Date = "1998-08-01", To_Date = "1998-08-10", AdminPriority = "1", EmpName = "Ravi" }));
            Assert.Empty(uhids("api/License/Get_Score_Card_Details_for_CI", new { From_Date = "1998-08-01", To_Date = "1998-08-10", AdminPriority = "3" }));
            // The AD route gives the MGMAD card in the same date range.
            Assert.Equal(new[] { "T18D-S3" }, uhids("api/License/Get_Score_Card_Details_for_AD", new { From_Date = "1998-08-01", To_Date = "1998-08-10", AdminPriority = "2" }));
            // The registrant of S2 has no MGMAD card, so AD at priority 1 returns nothing.
            Assert.Empty(uhids("api/License/Get_Score_Card_Details_for_AD", new { From_Date = "1998-08-01", To_Date = "1998-08-10", AdminPriority = "1", EmpName = "Sam" }));

            var anu = Site.Post("api/License/Get_Score_Card_Details_for_CI", new { From_Date = "1998-08-01", To_Date = "1998-08-10", AdminPriority = "2" }).Single(r => (string)r["UHID"] == "T18D-S1");
            Assert.Equal("Dr A", (string)anu["DoctorName"]);
            Assert.Equal("10/08/1998", (string)anu["Expected_Discharge_Date"]);
            Assert.Equal("CABG", (string)anu["NAME_OF_THE_SURGERY"]);
            // The two remarks columns come back under the keys Remaks1 and Remaks4, spelled as
            // shown.
            Assert.Equal("as planned", (string)anu["Remaks1"]);
            Assert.Equal("happy", (string)anu["Remaks4"]);
            Assert.Equal("11", (string)anu["TOTAL_SCORE"]);
        }
    }
}
