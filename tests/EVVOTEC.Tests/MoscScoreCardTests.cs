/*
 * Writes score cards through the three insert routes, then checks the stored row, the admission
 * list's card count and the report routes' filtering by priority, site and name. The test clears
 * its own UHIDs first, so the later count and report assertions see only the four cards it
 * inserts. Card builds a full request, and Uhids cuts any report down to this test's sorted UHIDs,
 * so rows left by other tests do not change the result.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License MOSC (medical outcome score card): admissions with their card count, entry per site (MGMHC, PELMELIX,
    // MGMAD) and the reports over his_db.mosc_score_card_details; every seeded UHID starts with T17M.
    public class MoscScoreCardTests
    {
        /// <summary>
        /// The four scores 4, 3, 2 and 5 add up to the 14 that the later assertions expect as
        /// TOTAL_SCORE.
        /// </summary>
        static object Card(string uhid, string by) => new
        {
            UHID = uhid, ENCOUNTER_NO = uhid + "-E", Patient_Name = "Anu", Consultant_Name = "Dr T17", ADMISSION_DIAGNOSIS = "Fracture", DOA = "01/02/2024",
            STATED_SURGICAL_OUTCOME = "4", Remaks1 = "good", IN_HOSPITAL_COMPLICATIONS = "3", Remaks2 = "none", RESOURCE_UTILISATION = "2", Remaks3 = "ok",
            PATIENT_SATISFACTION_WITH_OUTCOME = "5", Remaks4 = "happy", Registered_By = by
        };

        static string[] Uhids(JToken list) => list.Select(r => (string)r["UHID"]).Where(u => u.StartsWith("T17M")).OrderBy(u => u).ToArray();

        [Fact]
        public void MOSC_admissions_entry_per_site_and_report()
        {
            Site.Sql("delete from his_db.mosc_score_card_details where UHID like 'T17M%'");
            Assert.Equal(1, (int)Site.Post("api/License/Insert_MOSC_Score_Card_Details", Card("T17M-1", "T17 Nurse One"))["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/License/Insert_MOSC_Score_Card_Details", Card("T17M-2", "T17 Nurse Two"))["ReturnStatus"]);
            // The _for_CI route stores its card with Location PELMELIX, as the select on T17M-3
            // below shows.
            Assert.Equal(1, (int)Site.Post("api/License/Insert_MOSC_Score_Card_Details_for_CI", Card("T17M-3", "T17 Nurse One"))["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/License/Insert_MOSC_Score_Card_Details_for_AD", Card("T17M-4", "T17 Nurse One"))["ReturnStatus"]);
            var row = Site.Query("select TOTAL_SCORE,Location,CONSULTANT_NAME,IN_HOSPITAL_COMPLICATIONS_REMARKS from his_db.mosc_score_card_details where UHID='T17M-3'").Rows[0];
            Assert.Equal(new object[] { 14, "PELMELIX", "Dr T17", "none" }, row.ItemArray);
            // A non-numeric score with most fields left out gets ReturnStatus 0, and T17M-9 then
            // appears in none of the reports below.
            Assert.Equal(0, (int)Site.Post("api/License/Insert_MOSC_Score_Card_Details", new { UHID = "T17M-9", STATED_SURGICAL_OUTCOME = "x" })["ReturnStatus"]);

            // the admissions come as the HIS lists them: "ENCOUNTER NO", "CONSULTANT NAME", "DOCTOR NR"
            var adm = Site.Post("api/License/Get_Admission_Done_List_Details", JArray.Parse(
                "[{UHID:'T17M-1','ENCOUNTER NO':'T17M-1-E',PATIENTNAME:'Anu','CONSULTANT NAME':'Dr T17',DATE:'01/02/2024',DEPARTMENT:'Ortho','DOCTOR NR':'D1'}," +
                " {UHID:'T17M-5','ENCOUNTER NO':'T17M-5-E',PATIENTNAME:'Babu','CONSULTANT NAME':'Dr X',DATE:'02/02/2024',DEPARTMENT:'ENT','DOCTOR NR':'D2'}]"));
            // RecordCount is 1 for T17M-1, which has the card inserted above, and 0 for T17M-5,
            // which has none; the second row also shows each input key mapped to its output name.
            Assert.Equal(new[] { 1, 0 }, adm.Select(a => (int)a["RecordCount"]));
            Assert.Equal(new[] { "T17M-5-E", "Babu", "Dr X", "02/02/2024", "ENT", "D2" },
                         new[] { "ENCOUNTER_NO", "Patient_Name", "CONSULTANT NAME", "DOA", "Department", "DOCTOR NR" }.Select(f => (string)adm[1][f]));

            var range = new { From_Date = Site.Today, To_Date = Site.Today, EmpName = "Two" };
            // With AdminPriority 2 the route returns the cards of both nurses from the main insert
            // route in the range. With 1 it keeps only the cards whose registrar matches EmpName,
            // so "Two" leaves T17M-2. With 3 nothing comes back.
            var all = Site.Post("api/License/Get_MOSC_Score_Card_Details", new { AdminPriority = "2", range.From_Date, range.To_Date });
            Assert.Equal(new[] { "T17M-1", "T17M-2" }, Uhids(all));
            var one = all.First(r => (string)r["UHID"] == "T17M-1");
            Assert.Equal(new[] { "T17M-1-E", "Anu", "Dr T17", "14", "happy" }, new[] { "EncounterNo", "PatientName", "DoctorName", "TOTAL_SCORE", "Remaks4" }.Select(f => (string)one[f]));
            Assert.Equal(new[] { "T17M-2" }, Uhids(Site.Post("api/License/Get_MOSC_Score_Card_Details", new { AdminPriority = "1", range.From_Date, range.To_Date, range.EmpName })));
            Assert.Empty(Site.Post("api/License/Get_MOSC_Score_Card_Details", new { AdminPriority = "3", range.From_Date, range.To_Date }));
            // The CI and AD reports each see only the card inserted through their own route, and
            // the main report sees neither, so the three insert routes keep separate lists.
            Assert.Equal(new[] { "T17M-3" }, Uhids(Site.Post("api/License/Get_MOSC_Score_Card_Details_for_CI", new { AdminPriority = "2", range.From_Date, range.To_Date })));
            Assert.Equal(new[] { "T17M-4" }, Uhids(Site.Post("api/License/Get_MOSC_Score_Card_Details_for_AD", new { AdminPriority = "1", range.From_Date, range.To_Date, EmpName = "One" })));
        }
    }
}
