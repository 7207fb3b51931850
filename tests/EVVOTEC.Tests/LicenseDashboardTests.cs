/*
 * Seeds rows tagged T19D into the medication chart review checklist, the IXRAREX patient details
 * table and the patient visit table, then checks what the api/License routes return for them. The
 * dashboard test takes a snapshot of every nonzero counter before and after its insert and
 * compares only the differences, so rows already in the table cancel out. The list tests filter
 * the replies down to T19D rows, so other data can share the tables. Each test deletes its own
 * tagged rows first, so a rerun starts from the same seed.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of src/Controllers/LicenseController.MedicationErrorOutcomes.cs: the medication error (MARN) dashboard counts, the IXRAREX corporate
    // patient list and the OP follow-up department pick-lists. Seeded values start with T19D.
    public class LicenseDashboardTests
    {
        /// <summary>
        /// Each of these four routes returns one JSON object holding many properties that end in
        /// _Count; AllCounts merges the four replies.
        /// </summary>
        static readonly string[] CountRoutes = { "Get_Outcome_of_the_event_Count", "Get_Possible_causes_and_contributing_factors_Count", "Get_Interventions_Count", "Get_Administration_error_Count" };

        /// <summary>
        /// Merges the integer _Count properties of all four replies into one object and keeps only
        /// the nonzero ones, so a counter missing from a snapshot reads as 0 in the difference
        /// below; when two routes share a property name, the later route's value wins.
        /// </summary>
        static JObject AllCounts()
        {
            var all = new JObject();
            foreach (var route in CountRoutes)
                foreach (var p in ((JObject)Site.Post("api/License/" + route, new { })).Properties().Where(p => p.Name.EndsWith("_Count") && p.Value.Type == JTokenType.Integer && (int)p.Value != 0))
                    all[p.Name] = p.Value;
            return all;
        }

        [Fact]
        public void Medication_error_dashboard_counts()
        {
            Site.Sql("delete from his_db.medication_chart_review_checklist where Outcome_of_the_Event like 'T19D%'");
            var before = AllCounts();
            // Three rows, each of whose four texts carries one or two category phrases behind the
            // T19D prefix, so a category can match only by the text containing it, not by the text
            // being equal to it.
            Site.Sql("insert into his_db.medication_chart_review_checklist (Outcome_of_the_Event,Possible_Causes_Contributing_Factors,Interventions,Administration_Error) values " +
                     "('T19D No Harm but requires monitoring','T19D Peak hour, Miscommunication','T19D Other','T19D Wrong drug')," +
                     "('T19D Near Death Event','T19D Illegible Prescription','T19D No action needed','T19D Dose omission, Wrong time')," +
                     "('T19D Error did not reach patient.','T19D Use of abbreviations','T19D Education/ Training Provided','T19D Incomplete / Improper documentation by nursing staff')");
            var after = AllCounts();
            // Maps each counter that changed to its after value minus its before value, reading a
            // missing before value as 0; for example, a counter at 5 before and 6 after gives 1,
            // and one absent before and 1 after also gives 1.
            var grown = after.Properties().Where(p => (int)p.Value != ((int?)before[p.Name] ?? 0)).ToDictionary(p => p.Name, p => (int)p.Value - ((int?)before[p.Name] ?? 0));
            // every category whose text the row holds counts it, but 'No Harm but...' is not No Harm and 'Near Death Event' is no death
            Assert.Equal(new[] { "Administration_error_Dose_omission_Count", "Administration_error_Incomplete_Improper_documentation_by_nursing_staff_Count", "Administration_error_Wrong_drug_Count",
                "Administration_error_Wrong_time_Count", "Education_Training_Provided_Count", "Error_did_not_reach_patient_Count", "Illegible_Prescription_Count",
                "Miscommunication_Count", "Near_Death_Event_Count", "No_Harm_but_requires_monitoring_Count", "No_action_needed_Count", "Other_Count", "Peak_hour_Count",
                "Use_of_abbreviations_Count" }, grown.Keys.OrderBy(k => k, System.StringComparer.Ordinal));
            // Every changed counter grew by exactly one, so no single seeded row adds to the same
            // counter twice.
            Assert.All(grown.Values, d => Assert.Equal(1, d));
        }

        [Fact]
        public void IXRAREX_corporate_services_patient_list()
        {
            // Two rows have the visit type 'Services' and the third has 'Outpatient'; only the two
            // Services rows are expected in the list.
            Site.Sql("delete from his_db.ixrarex_patient_details where UHID like 'T19D%';" +
                     "insert into his_db.ixrarex_patient_details (UHID,`Visit ID`,PatientName,`Visit Date`,`Patient Visit Type`,Careprovider,Department,Locationame) values " +
                     "('T19D-P1','T19D-V1','Anu','2031-03-05 14:30','Services','Dr A','Radiology','IXRAREX'),('T19D-P2','T19D-V2','Bala','2031-03-06 09:05','Services','Dr B','Laboratory','IXRAREX')," +
                     "('T19D-P3','T19D-V3','Chitra','2031-03-06 09:05','Outpatient','Dr B','Medicine','IXRAREX')");
            var list = Site.Post("api/License/Get_Patient_Details_for_IXRAREX_Corporate", new { }).Where(p => ((string)p["UHID"]).StartsWith("T19D"));
            // The reply renames Visit ID to EncounterNo, Careprovider to DoctorName and
            // Locationame to Location, and formats the visit date as dd/MM/yyyy HH:mm, so
            // '2031-03-05 14:30' becomes '05/03/2031 14:30'. The lines are sorted because the
            // route's order isn't checked.
            Assert.Equal(new[] { "T19D-V1 Anu 05/03/2031 14:30 Dr A Radiology IXRAREX", "T19D-V2 Bala 06/03/2031 09:05 Dr B Laboratory IXRAREX" },
                list.Select(p => p["EncounterNo"] + " " + p["PatientName"] + " " + p["Visit_Date"] + " " + p["DoctorName"] + " " + p["Department"] + " " + p["Location"]).OrderBy(s => s));
        }

        [Fact]
        public void OP_follow_up_department_pick_lists()
        {
            // VALRALIN gets Cardiology visits 2 and 3 days back (one name with a trailing space),
            // a Neurology visit now, an Old visit 8 days back and a Physiotherapy visit yesterday;
            // PELMELIX gets an Ortho visit yesterday and a Derm visit now.
            Site.Sql("delete from his.`patient visit` where UHID like 'T19D%';" +
                     "insert into his.`patient visit` (UHID,Department,Locationame,`Visit Date`) values " +
                     "('T19D-1','T19D Cardiology ','VALRALIN',curdate() - interval 2 day),('T19D-2','T19D Cardiology','VALRALIN',curdate() - interval 3 day),('T19D-3','T19D Neurology','VALRALIN',now())," +
                     "('T19D-4','T19D Old','VALRALIN',curdate() - interval 8 day),('T19D-5','Physiotherapy','VALRALIN',curdate() - interval 1 day)," +
                     "('T19D-6','T19D Ortho','PELMELIX',curdate() - interval 1 day),('T19D-7','T19D Derm','PELMELIX',now())");
            var valralin = Site.Post("api/License/Get_Department_Info_for_OP_Followup_Updated", new { }).Select(d => (string)d["Department"]).ToList();
            // The two Cardiology spellings come back as one trimmed name, today's Neurology visit
            // is listed, the 8-day-old visit is not, and the order is asserted as given.
            Assert.Equal(new[] { "T19D Cardiology", "T19D Neurology" }, valralin.Where(d => d.StartsWith("T19D")));
            // Physiotherapy is left out even though its visit is recent.
            Assert.DoesNotContain("Physiotherapy", valralin);
            var pelmelix = Site.Post("api/License/Get_Department_Info_for_OP_Followup_Updated_PELMELIX", new { }).Select(d => (string)d["Department"]);
            // Unlike VALRALIN, the PELMELIX list keeps yesterday's Ortho visit but not the Derm
            // visit made now.
            Assert.Equal(new[] { "T19D Ortho" }, pelmelix.Where(d => d.StartsWith("T19D")));
        }
    }
}
