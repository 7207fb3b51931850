/*
 * Integration tests for the nurse competency checklists. Most post forms through api/CRB, then
 * read crb_checklist tables to check the stored answers, the flag columns of the summary row and
 * the running part counts the routes return. NewNurse resets one employee across every table with
 * an Employee_No column and seeds the summary row, so the counts start from known values. The
 * scorecard test instead inserts answered rows with SQL and checks the percentages, bands and
 * overall score the summary route returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/CRB: the nurses' competency checklists (the partial CRBController of five files) and the scorecard over them.
    // Every seeded employee number starts with T12-.
    public class CRBTests
    {
        /// <summary>
        /// Finds every crb_checklist table with an Employee_No column through information_schema,
        /// so any checklist table is cleared. It then inserts the summary row with Part2_Status set
        /// to part2, the value the Part 2 counts build on.
        /// </summary>
        static void NewNurse(string emp, int part2 = 0)
        {
            foreach (var t in Site.Query("select table_name from information_schema.columns where table_schema='crb_checklist' and column_name='Employee_No'").Rows.Cast<System.Data.DataRow>())
                Site.Sql("delete from crb_checklist.`" + t[0] + "` where Employee_No=@p0", emp);
            Site.Sql("insert into crb_checklist.employee_details_for_crb (Employee_No,Part2_Status) values (@p0,@p1)", emp, part2);
        }

        // posts a checklist of the nurse with the named answers 'Yes' and Ques2 'No'
        static Newtonsoft.Json.Linq.JToken Form(string route, string emp, params string[] yes)
        {
            var body = new Dictionary<string, object> { { "Employee_No", emp }, { "Applicant_Name", "T12 Nurse" }, { "Department", "T12-ICU" }, { "Designation", "Staff Nurse" }, { "Registered_By", "T12 Sister" }, { "Ques2", "No" } };
            // The dictionary indexer overwrites, so listing Ques2 turns its preset 'No' into
            // 'Yes'.
            foreach (var f in yes) body[f] = "Yes";
            var res = Site.Post("api/CRB/" + route, body);
            // Every form must answer ReturnStatus 1. The whole response is returned so callers can
            // read the running counts.
            Assert.Equal(1, (int)res["ReturnStatus"]);
            return res;
        }

        /// <summary>
        /// First column of the first row; throws, failing the test, when the query finds no row.
        /// </summary>
        static object Cell(string sql, params object[] v) { return Site.Query(sql, v).Rows[0][0]; }

        /// <summary>
        /// Each named column of the summary row must hold the text '1', the flag these tests expect
        /// a saved form to set.
        /// </summary>
        static void Flags(string emp, params string[] flags)
        {
            var row = Site.Query("select * from crb_checklist.employee_details_for_crb where Employee_No=@p0", emp).Rows[0];
            Assert.All(flags, f => Assert.Equal("1", row[f]));
        }

        [Fact]
        public void CRB_Part_4_equipment_handling_checklists()
        {
            NewNurse("T12-P4");
            Form("Insert_Handling_Defib", "T12-P4", "Ques1", "Ques25");
            // The defib form's response is not read, and the five forms after it report 1 to 5.
            var counts = new[] { "Insert_Handling_Infusion_Pump", "Insert_Handling_Syringe_Pump", "Insert_Handling_Cardiac_Monitor", "Insert_Handling_OT_Instruments", "Insert_BIPAP_Operation" }
                .Select(r => (int)Form(r, "T12-P4", "Ques1")["Part4_Status_Count"]);
            // The Select above is lazy, so the five forms are posted here, in array order, as
            // Assert.Equal enumerates counts. The flag and table checks must stay after this line.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, counts);
            Flags("T12-P4", "Handling_Defib", "Handling_Infusion_Pump", "Handling_Syringe_Pump", "Handling_Cardiac_Monitor", "Handling_OT_Instruments", "BIPAP_Operation");
            // Part4_Status ends at 5 although six flags are set.
            Assert.Equal(5, Cell("select Part4_Status from crb_checklist.employee_details_for_crb where Employee_No='T12-P4'"));
            var defib = Site.Query("select Applicant_Name,Department,Ques1,Ques2,Ques25,Registered_By,Registered_Time from crb_checklist.handling_defib where Employee_No='T12-P4'").Rows[0];
            // Registered_Time is left out of these six columns because it takes the server clock;
            // it is only checked for non-null.
            Assert.Equal(new object[] { "T12 Nurse", "T12-ICU", "Yes", "No", "Yes", "T12 Sister" }, defib.ItemArray.Take(6));
            Assert.NotEqual(DBNull.Value, defib["Registered_Time"]);
            Assert.Equal("No", Cell("select Ques2 from crb_checklist.bipap_operation where Employee_No='T12-P4'"));
        }

        [Fact]
        public void CRB_Part_5_infection_control_checklists()
        {
            NewNurse("T12-P5");
            Form("Insert_Hygienic_Hand_Washing", "T12-P5", "Ques14");
            // PPE, posted after hand washing, reports Part5_Status_Count 1, so in this data hand
            // washing does not add to that count.
            Assert.Equal(1, (int)Form("Insert_PPE", "T12-P5", "Ques16")["Part5_Status_Count"]);
            Flags("T12-P5", "Hygienic_Hand_Washing", "PPE");
            Assert.Equal("Yes", Cell("select Ques14 from crb_checklist.hygienic_hand_washing where Employee_No='T12-P5'"));
            Assert.Equal("Yes", Cell("select Ques16 from crb_checklist.ppe where Employee_No='T12-P5'"));
        }

        [Fact]
        public void CRB_Part_2_hypothermia_and_hyperthermia_checklists()
        {
            // The summary starts at Part2_Status 3, and the two forms report 4 then 5, each adding
            // one to the stored value.
            NewNurse("T12-P2", 3);
            Assert.Equal(4, (int)Form("Insert_Patient_with_hypothermia", "T12-P2", "Confirm_Patient_identity", "Apply_heat_packs")["Part2_Status_Count"]);
            Assert.Equal(5, (int)Form("Insert_Patient_with_hyperthermia", "T12-P2", "Passive_Cooling", "Document_the_Patient_initial_core_temperature")["Part2_Status_Count"]);
            Flags("T12-P2", "Patient_with_hypothermia", "Patient_with_hyperthermia");
            Assert.Equal(5, Cell("select Part2_Status from crb_checklist.employee_details_for_crb where Employee_No='T12-P2'"));
            var hypo = Site.Query("select Confirm_patient_identity,Apply_heat_packs,Insulate_the_patient from crb_checklist.patient_with_hypothermia where Employee_No='T12-P2'").Rows[0];
            // Insulate_the_patient was not in the body and is stored as an empty string, not NULL.
            Assert.Equal(new object[] { "Yes", "Yes", "" }, hypo.ItemArray);
            Assert.Equal("Yes", Cell("select Passive_Cooling from crb_checklist.patient_with_hyperthermia where Employee_No='T12-P2' and Registered_By='T12 Sister'"));
        }

        [Fact]
        public void CRB_Part_3_nursing_procedure_checklists()
        {
            NewNurse("T12-P3");
            Form("Insert_Safe_medication_administration", "T12-P3", "Identify_the_patient", "Replace_the_articles");
            // Every route gets the same two Yes fields; they are read back only from CVC care and
            // urinary catheter care. As in Part 4, the lazy Select posts during the assertion, and
            // the first form does not show in the counts 1 to 4.
            var counts = new[] { "Insert_CVC_Care", "Insert_Tracheostomy_Care", "Insert_NGT_Feeding", "Insert_Urinary_Catheter_Care" }
                .Select(r => (int)Form(r, "T12-P3", "Flush_Catheter", "Ques11")["Part3_Status_Count"]);
            Assert.Equal(new[] { 1, 2, 3, 4 }, counts);
            Flags("T12-P3", "Safe_Medication_Administration", "CVC_Care", "Tracheostomy_Care", "NGT_Feeding", "Urinary_Catheter_Care");
            Assert.Equal("Yes", Cell("select Replace_the_articles from crb_checklist.safe_medication_administration where Employee_No='T12-P3'"));
            Assert.Equal("Yes", Cell("select Flush_Catheter from crb_checklist.cvc_care where Employee_No='T12-P3'"));
            Assert.Equal("Yes", Cell("select Ques11 from crb_checklist.urinary_catheter_care where Employee_No='T12-P3'"));
        }

        [Fact]
        public void CRB_nursing_documentation_and_communication_ratings()
        {
            NewNurse("T12-ND");
            // Only the second rating's ReturnStatus is checked. Per carries a percentage as text
            // and is stored unchanged.
            Site.Post("api/CRB/Insert_Nursing_Documentation", new { Employee_No = "T12-ND", Applicant_Name = "T12 Nurse", Per = "85", Registered_By = "T12 Sister" });
            Assert.Equal(1, (int)Site.Post("api/CRB/Insert_Communication_Attitude", new { Employee_No = "T12-ND", Applicant_Name = "T12 Nurse", Per = "70", Registered_By = "T12 Sister" })["ReturnStatus"]);
            Flags("T12-ND", "Nursing_Documentation", "Communication_Attitude");
            Assert.Equal("85", Cell("select Per from crb_checklist.nursing_documentation where Employee_No='T12-ND' and Applicant_Name='T12 Nurse'"));
            Assert.Equal("70", Cell("select Per from crb_checklist.communication_attitude where Employee_No='T12-ND'"));
        }

        [Fact]
        public void CRB_vitals_and_BLS_checklists()
        {
            NewNurse("T12-VB", 2);
            Form("Insert_Vital_Data", "T12-VB", "Introduce_yourself_to_the_Patient", "Document_the_procedure");
            Form("Insert_BLS_Data", "T12-VB", "Deliver_30_chest_compressions", "Document_the_events");
            Flags("T12-VB", "Vitals", "BLS");
            // Part2_Status was seeded as 2 and is still 2, so the vitals and BLS forms set their
            // flags without moving the Part 2 count.
            Assert.Equal(2, Cell("select Part2_Status from crb_checklist.employee_details_for_crb where Employee_No='T12-VB'"));
            // Wash_hands was not sent and matches '' only because it is stored empty.
            Assert.Equal("Yes", Cell("select Document_the_procedure from crb_checklist.vitals where Employee_No='T12-VB' and Wash_hands=''"));
            Assert.Equal("Yes", Cell("select Document_the_events from crb_checklist.bls where Employee_No='T12-VB' and Deliver_30_chest_compressions='Yes'"));
        }

        [Fact]
        public void CRB_Part_2_emergency_care_checklists()
        {
            NewNurse("T12-EC");
            var counts = new[] { "Insert_Patient_with_breathing_difficulty", "Insert_Patient_with_chest_pain", "Insert_Patient_with_seizure", "Insert_Patient_with_hypoglycemia" }
                .Select(r => (int)Form(r, "T12-EC", "Confirm_Patient_identity", "Reassure_the_patient", "Character")["Part2_Status_Count"]);
            Assert.Equal(new[] { 1, 2, 3, 4 }, counts);
            Flags("T12-EC", "Patient_with_breathing_difficulty", "Patient_with_chest_pain", "Patient_with_seizure", "Patient_with_hypoglycemia");
            // Character is backquoted because it is a MySQL reserved word.
            Assert.Equal("Yes", Cell("select `Character` from crb_checklist.patient_with_chest_pain where Employee_No='T12-EC'"));
            Assert.Equal("Yes", Cell("select Reassure_the_patient from crb_checklist.patient_with_seizure where Employee_No='T12-EC'"));
            Assert.Equal(1, Site.Query("select * from crb_checklist.patient_with_breathing_difficulty where Employee_No='T12-EC' and Confirm_Patient_identity='Yes'").Rows.Count);
        }

        // a row of the checklist with the first n of its Ques1..Ques<n> answered 'Yes'
        static string Yes(string table, int n, string emp = "T12-SC")
        {
            var q = Enumerable.Range(1, n);
            // Builds the SQL by concatenation. For table ipsg_goals and n 3 it gives "insert into
            // crb_checklist.ipsg_goals (Employee_No,Ques1,Ques2,Ques3) values
            // ('T12-SC','Yes','Yes','Yes');".
            return "insert into crb_checklist." + table + " (Employee_No," + string.Join(",", q.Select(i => "Ques" + i)) + ") values ('" + emp + "'," + string.Join(",", q.Select(i => "'Yes'")) + ");";
        }

        [Fact]
        public void CRB_competency_scorecard_for_one_employee()
        {
            NewNurse("T12-SC");
            // Rows go in directly rather than through the form routes. Each expected figure below
            // follows from how many questions a row answers 'Yes'.
            Site.Sql(Yes("emergency_codes", 8) + Yes("ipsg_goals", 3) + Yes("hygienic_hand_washing", 14) + Yes("ppe", 16) + Yes("removing_ppe", 21) +
                     Yes("bundle_care", 35) + Yes("nsi", 35) + Yes("bmw", 5) + Yes("transmission_based_precautions", 29) + Yes("handling_defib", 25) + Yes("handling_ot_instruments", 15) +
                     "insert into crb_checklist.vitals (Employee_No,Introduce_yourself_to_the_Patient,Wash_hands,Registered_By,Registered_Time) values ('T12-SC','Yes','Yes','T12 Sister','2001-03-12 10:05');" +
                     "insert into crb_checklist.nursing_documentation (Employee_No,Per) values ('T12-SC','80'); insert into crb_checklist.communication_attitude (Employee_No,Per) values ('T12-SC','60');");
            var s = Site.Post("api/CRB/Get_Emergency_Codes_Count_Details", new { Employee_No = "T12-SC" });
            Assert.Equal(8, (int)s["Emergency_Codes_Count"]);
            Assert.Equal("Excellent", (string)s["Emergency_Codes_Status"]);
            // Three IPSG answers give 50, which matches a six-question checklist, and 50 is banded
            // Fair.
            Assert.Equal(50.0, (double)s["IPSG_Goals_Per"]);
            Assert.Equal("Fair", (string)s["IPSG_Goals_Status"]);
            // the OT instruments checklist has 20 questions: 15 answered 'Yes' is 75
            Assert.Equal(15, (int)s["Handling_OT_Instruments_Count"]);
            Assert.Equal(75.0, (double)s["Handling_OT_Instruments_Per"]);
            // a part is the mean of its checklists: all seven of Part 5 full is 100, defib 100 and OT 75 of six in Part 4 is 29.17
            Assert.Equal(100.0, (double)s["Part5_Count"], 2);
            Assert.Equal("Excellent", (string)s["Part5_Status"]);
            // Defib 100 plus OT 75 over six Part 4 checklists; the four with no rows count as 0 in
            // the mean.
            Assert.Equal(175.0 / 6, (double)s["Part4_Count"], 2);
            // The vitals row, with two 'Yes' fields, yields 4.
            Assert.Equal(4.0, (double)s["Vitals_Per"]);
            // The documentation count is the stored Per value as an integer.
            Assert.Equal(80, (int)s["Nursing_Documentation_Count"]);
            // (vitals 4 + part 4 29.17 + part 5 100 + IPSG 50 + codes 100 + communication 60 + documentation 80) / 10
            Assert.Equal(42.32, (double)s["Over_All_Per"], 2);
            Assert.Equal("T12 Sister", (string)s["Part1_Registered_By"]);
            // Both Part 1 fields come from the vitals row, with the time reformatted as
            // day/month/year hour:minute.
            Assert.Equal("12/03/2001 10:05", (string)s["Part1_Registred_Date"]);

            // a mean between two bands' whole numbers, 455 / 6 = 75.83, falls in the lower band
            NewNurse("T12-BAND");
            Site.Sql(Yes("handling_defib", 25, "T12-BAND") + Yes("handling_infusion_pump", 28, "T12-BAND") + Yes("handling_syringe_pump", 28, "T12-BAND") +
                     Yes("handling_cardiac_monitor", 31, "T12-BAND") + Yes("handling_ot_instruments", 11, "T12-BAND"));
            var band = Site.Post("api/CRB/Get_Emergency_Codes_Count_Details", new { Employee_No = "T12-BAND" });
            // Defib, infusion, syringe and cardiac rows are full at 100 each, and OT 11 of 20
            // gives 55, making 455 over six checklists, reported Good.
            Assert.Equal("75.83 Good", ((double)band["Part4_Count"]).ToString("0.00") + " " + band["Part4_Status"]);

            // T12-NONE is seeded nowhere, so the route must answer with zero counts and 0 overall
            // instead of failing on missing rows.
            var none = Site.Post("api/CRB/Get_Emergency_Codes_Count_Details", new { Employee_No = "T12-NONE" });
            Assert.Equal(0, (int)none["Emergency_Codes_Count"]);
            Assert.Equal(0.0, (double)none["Over_All_Per"]);
        }
    }
}
