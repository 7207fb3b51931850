/*
 * Records submitted checklist forms through web API endpoints. Each POST takes a VitalModel,
 * inserts its fields as one row in that checklist's table, then sets the employee's matching
 * column in employee_details_for_crb to '1'. The four patient-scenario endpoints (breathing
 * difficulty, chest pain, seizure and hypoglycemia) then read the employee's Part2_Status, add one
 * and write it back, so each of their submissions raises that count. The vitals and BLS endpoints
 * stop after setting their flag. Every endpoint binds values through AddParameter, opens and
 * closes one connection around each statement in turn, and returns the posted model with
 * ReturnStatus set to 1 or 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Hosting;
using System.Net.Http.Headers;
using OnlineModel;
using MySql.Data.MySqlClient;
namespace EVVOTEC.Controllers
{
    public partial class CRBController : ApiController
    {

        /// <summary>
        /// Binds a value by name after turning it into text with Convert.ToString, so strings,
        /// numbers and other types all reach MySQL as strings. For example, a Part2_Status_Count of
        /// 3 is sent as "3", and MySQL converts it for the column. A null model property becomes an
        /// empty string rather than a database NULL, so an unanswered checklist item is stored as
        /// empty text.
        /// </summary>
        private static void AddParameter(MySqlCommand cmd, string name, object value)
        {
            // AddWithValue infers the parameter type from the argument, and that argument is
            // always a string because of the conversion.
            cmd.Parameters.AddWithValue(name, Convert.ToString(value));
        }

        /// <summary>
        /// Saves a vitals checklist. It inserts one Vitals row from the posted model, then sets
        /// Vitals to '1' for that employee. Unlike the patient-scenario endpoints further down, it
        /// leaves Part2_Status unchanged. Posting the same form twice inserts two rows, and the
        /// second flag update simply writes '1' again.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Vital_Data")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Vital_Data(VitalModel q)
        {
            // One try covers every step, from opening the connection to the last statement, so any
            // exception ends in the catch with ReturnStatus 0. A statement that already ran is not
            // undone when a later one throws.
            try
            {
                // The connection starts closed. It is opened just before each statement and closed
                // right after, so one object serves both commands in turn. The string passed in is
                // handed to CommonClass.getconnection, which decides the final connection string.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));

                // Columns and VALUES placeholders pair up by position: the Nth column receives the
                // Nth placeholder. Adding a checklist item therefore means adding it at the same
                // position in both lists and binding a parameter of the same name below.
                // Registered_Time is filled by current_timestamp() on the database server, so the
                // caller cannot set it.
                MySqlCommand cmd = new MySqlCommand(@"
                insert into Vitals
                (
                `Applicant_Name`,
                `Employee_No`,
                `Department`,
                `Designation`,

                `Introduce_yourself_to_the_Patient`,
                `Confirm_Patients_ID`,
                `Explain_the_procedure_and_reassure_the_patient`,
                `Get_patients_consent`,
                `Wash_hands`,
                `Prepare_the_necessary_materials`,
                `Position_the_patient_in_a_sitting_position`,
                `Take_the_digital_thermometer`,
                `Place_the_thermometer`,
                `Wipe_the_tip_of_the_thermometer`,
                `Put_thermometer_back_in_its_case`,

                `Prepare_the_necessary_materials_HR`,
                `If_the_patient_is_anxious`,
                `Position_the_patient_in_a_sitting_position_and_uncover`,
                `Procedure_for_Pulse_Rate`,
                `Gently_place_your_two_or_three_fingers`,
                `Count_the_beats_for_one_full_minute`,

                `Proceed_with_taking_the_Respiratory_rate`,
                `Observe_the_rise`,
                `anxious_Details`,

                `Position_the_patient_in_a_lying_down`,
                `Select_an_appropriately_sized_cuff`,
                `Palpate_the_brachial`,
                `Slowly_deflate_the_cuff`,
                `Deflate_the_cuff_completely`,
                `Place_the_stethoscope`,
                `Re_inflate_cuff`,
                `Slowly_deflate_the_cuff_at_a_rate`,
                `The_first_sound_indicates_the_systolic_blood_pressure`,
                `The_muffling_and_disappearance`,
                `Turn_off_the_mercury_valve`,
                 
                `Berif_about_Pain_assessment_scales`,
                `Pain_assessment_and_interpretation`,
                `The_implications_and_action`,
                `Was_the_initial_pain_assessment_completed`,
                `Quality_of_pain`,
                `Characteristics_of_pain_assessment_done`,
                `Duration_of_pain_assessment_done`,
                `Location_of_pain_was_assessed`,

                `Frequency_and_time_of_pain_assessed`,
                `Pain_assessment_tool_used_properly`,

                `Did_the_assessment_was_completed`,
                `Appropriate_pain_management_techniques`,
                `Pain_management_done_by_the_multidisciplinary_team`,
                `Nursing_care_plan`,
                `Patient_and_their_family_member_involved`,
                `Time_of_the_treatment_documented`,
                `Reassessment_done_within_TAT_of_pain_treatment`,
                `Reassessment_documented`,

                `Ensure_that_the_patient_is_comfortable`,
                `Make_explanations_to_the_patient`,
                `Remove_the_gloves`,
                `Dispose_waste_material`,
                `Wash_your_hands`,
                `Document_the_procedure`,

                `Registered_By` ,Registered_Time)
                values
                (
                @Applicant_Name, 
                @Employee_No,  
                @Department, 
                @Designation,

                @Introduce_yourself_to_the_Patient, 
                @Confirm_Patients_ID, 
                @Explain_the_procedure_and_reassure_the_patient, 
                @Get_patients_consent,
                @Wash_hands, 
                @Prepare_the_necessary_materials, 
                @Position_the_patient_in_a_sitting_position, 
                @Take_the_digital_thermometer,
                @Place_the_thermometer, 
                @Wipe_the_tip_of_the_thermometer, 
                @Put_thermometer_back_in_its_case,

                @Prepare_the_necessary_materials_HR, 
                @If_the_patient_is_anxious, 
                @Position_the_patient_in_a_sitting_position_and_uncover, 
                @Procedure_for_Pulse_Rate,
                @Gently_place_your_two_or_three_fingers, 
                @Count_the_beats_for_one_full_minute,

                @Proceed_with_taking_the_Respiratory_rate, 
                @Observe_the_rise,
                @anxious_Details,

                @Position_the_patient_in_a_lying_down, 
                @Select_an_appropriately_sized_cuff, 
                @Palpate_the_brachial, 
                @Slowly_deflate_the_cuff,
                @Deflate_the_cuff_completely, 
                @Place_the_stethoscope, 
                @Re_inflate_cuff, 
                @Slowly_deflate_the_cuff_at_a_rate,
                @The_first_sound_indicates_the_systolic_blood_pressure, 
                @The_muffling_and_disappearance, 
                @Turn_off_the_mercury_valve,

                @Berif_about_Pain_assessment_scales,
                @Pain_assessment_and_interpretation,
                @The_implications_and_action, 
                @Was_the_initial_pain_assessment_completed, 
                @Quality_of_pain, 
                @Characteristics_of_pain_assessment_done, 
                @Duration_of_pain_assessment_done, 
                @Location_of_pain_was_assessed,

                @Frequency_and_time_of_pain_assessed,  
                @Pain_assessment_tool_used_properly,

                @Did_the_assessment_was_completed,  
                @Appropriate_pain_management_techniques,  
                @Pain_management_done_by_the_multidisciplinary_team,  
                @Nursing_care_plan,  
                @Patient_and_their_family_member_involved,  
                @Time_of_the_treatment_documented,  
                @Reassessment_done_within_TAT_of_pain_treatment,  
                @Reassessment_documented,

                @Ensure_that_the_patient_is_comfortable,  
                @Make_explanations_to_the_patient,  
                @Remove_the_gloves,  
                @Dispose_waste_material,  
                @Wash_your_hands,  
                @Document_the_procedure,  


 
                @Registered_By
 ,(Select current_timestamp()))  
 
                  ", conn);

                // Parameters are matched to placeholders by name, not by position, so the order of
                // these calls does not matter. Every placeholder in the statement still needs one
                // call. The first four fields identify the applicant and lead every checklist
                // table in this file.
                AddParameter(cmd, "@Applicant_Name", q.Applicant_Name);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                AddParameter(cmd, "@Department", q.Department);
                AddParameter(cmd, "@Designation", q.Designation);
                // The checklist answers are bound in the same order they appear in the SQL, one
                // call per column, each read from the VitalModel property of the same name.
                AddParameter(cmd, "@Introduce_yourself_to_the_Patient", q.Introduce_yourself_to_the_Patient);
                AddParameter(cmd, "@Confirm_Patients_ID", q.Confirm_Patients_ID);
                AddParameter(cmd, "@Explain_the_procedure_and_reassure_the_patient", q.Explain_the_procedure_and_reassure_the_patient);
                AddParameter(cmd, "@Get_patients_consent", q.Get_patients_consent);
                AddParameter(cmd, "@Wash_hands", q.Wash_hands);
                AddParameter(cmd, "@Prepare_the_necessary_materials", q.Prepare_the_necessary_materials);
                AddParameter(cmd, "@Position_the_patient_in_a_sitting_position", q.Position_the_patient_in_a_sitting_position);
                AddParameter(cmd, "@Take_the_digital_thermometer", q.Take_the_digital_thermometer);
                AddParameter(cmd, "@Place_the_thermometer", q.Place_the_thermometer);
                AddParameter(cmd, "@Wipe_the_tip_of_the_thermometer", q.Wipe_the_tip_of_the_thermometer);
                AddParameter(cmd, "@Put_thermometer_back_in_its_case", q.Put_thermometer_back_in_its_case);
                AddParameter(cmd, "@Prepare_the_necessary_materials_HR", q.Prepare_the_necessary_materials_HR);
                AddParameter(cmd, "@If_the_patient_is_anxious", q.If_the_patient_is_anxious);
                AddParameter(cmd, "@Position_the_patient_in_a_sitting_position_and_uncover", q.Position_the_patient_in_a_sitting_position_and_uncover);
                AddParameter(cmd, "@Procedure_for_Pulse_Rate", q.Procedure_for_Pulse_Rate);
                AddParameter(cmd, "@Gently_place_your_two_or_three_fingers", q.Gently_place_your_two_or_three_fingers);
                AddParameter(cmd, "@Count_the_beats_for_one_full_minute", q.Count_the_beats_for_one_full_minute);
                AddParameter(cmd, "@Proceed_with_taking_the_Respiratory_rate", q.Proceed_with_taking_the_Respiratory_rate);
                AddParameter(cmd, "@Observe_the_rise", q.Observe_the_rise);
                // anxious_Details is bound like every other item, so whatever text the caller
                // sends is stored unchanged after conversion to string.
                AddParameter(cmd, "@anxious_Details", q.anxious_Details);
                AddParameter(cmd, "@Position_the_patient_in_a_lying_down", q.Position_the_patient_in_a_lying_down);
                AddParameter(cmd, "@Select_an_appropriately_sized_cuff", q.Select_an_appropriately_sized_cuff);
                AddParameter(cmd, "@Palpate_the_brachial", q.Palpate_the_brachial);
                AddParameter(cmd, "@Slowly_deflate_the_cuff", q.Slowly_deflate_the_cuff);
                AddParameter(cmd, "@Deflate_the_cuff_completely", q.Deflate_the_cuff_completely);
                AddParameter(cmd, "@Place_the_stethoscope", q.Place_the_stethoscope);
                AddParameter(cmd, "@Re_inflate_cuff", q.Re_inflate_cuff);
                AddParameter(cmd, "@Slowly_deflate_the_cuff_at_a_rate", q.Slowly_deflate_the_cuff_at_a_rate);
                AddParameter(cmd, "@The_first_sound_indicates_the_systolic_blood_pressure", q.The_first_sound_indicates_the_systolic_blood_pressure);
                AddParameter(cmd, "@The_muffling_and_disappearance", q.The_muffling_and_disappearance);
                AddParameter(cmd, "@Turn_off_the_mercury_valve", q.Turn_off_the_mercury_valve);
                // The parameter is spelled Berif, as in the column and model property. All three
                // names must match exactly, or the binding and the insert no longer line up.
                AddParameter(cmd, "@Berif_about_Pain_assessment_scales", q.Berif_about_Pain_assessment_scales);
                AddParameter(cmd, "@Pain_assessment_and_interpretation", q.Pain_assessment_and_interpretation);
                AddParameter(cmd, "@The_implications_and_action", q.The_implications_and_action);
                AddParameter(cmd, "@Was_the_initial_pain_assessment_completed", q.Was_the_initial_pain_assessment_completed);
                AddParameter(cmd, "@Quality_of_pain", q.Quality_of_pain);
                AddParameter(cmd, "@Characteristics_of_pain_assessment_done", q.Characteristics_of_pain_assessment_done);
                AddParameter(cmd, "@Duration_of_pain_assessment_done", q.Duration_of_pain_assessment_done);
                AddParameter(cmd, "@Location_of_pain_was_assessed", q.Location_of_pain_was_assessed);
                AddParameter(cmd, "@Frequency_and_time_of_pain_assessed", q.Frequency_and_time_of_pain_assessed);
                AddParameter(cmd, "@Pain_assessment_tool_used_properly", q.Pain_assessment_tool_used_properly);
                AddParameter(cmd, "@Did_the_assessment_was_completed", q.Did_the_assessment_was_completed);
                AddParameter(cmd, "@Appropriate_pain_management_techniques", q.Appropriate_pain_management_techniques);
                AddParameter(cmd, "@Pain_management_done_by_the_multidisciplinary_team", q.Pain_management_done_by_the_multidisciplinary_team);
                AddParameter(cmd, "@Nursing_care_plan", q.Nursing_care_plan);
                AddParameter(cmd, "@Patient_and_their_family_member_involved", q.Patient_and_their_family_member_involved);
                AddParameter(cmd, "@Time_of_the_treatment_documented", q.Time_of_the_treatment_documented);
                AddParameter(cmd, "@Reassessment_done_within_TAT_of_pain_treatment", q.Reassessment_done_within_TAT_of_pain_treatment);
                AddParameter(cmd, "@Reassessment_documented", q.Reassessment_documented);
                AddParameter(cmd, "@Ensure_that_the_patient_is_comfortable", q.Ensure_that_the_patient_is_comfortable);
                AddParameter(cmd, "@Make_explanations_to_the_patient", q.Make_explanations_to_the_patient);
                AddParameter(cmd, "@Remove_the_gloves", q.Remove_the_gloves);
                AddParameter(cmd, "@Dispose_waste_material", q.Dispose_waste_material);
                AddParameter(cmd, "@Wash_your_hands", q.Wash_your_hands);
                AddParameter(cmd, "@Document_the_procedure", q.Document_the_procedure);
                // Registered_By is the only audit field the caller supplies; the time stored
                // beside it comes from the database server.
                AddParameter(cmd, "@Registered_By", q.Registered_By);

                // Text is already the default CommandType for a command; setting it here just
                // states that the SQL is inline.
                cmd.CommandType = CommandType.Text;
                conn.Open();
                // ExecuteNonQuery returns the number of rows affected, 1 for this single-row
                // insert. Success here is judged only by the absence of an exception, not by that
                // count.
                int i = cmd.ExecuteNonQuery();
                // Setting 1 here does not lock in success. If the flag update below throws, the
                // catch overwrites it with 0, so only reaching the end of the try leaves 1.
                q.ReturnStatus = 1;

                // Closed here because the next statement reopens the same connection object.
                conn.Close();

                // A fresh command replaces the insert command, so its parameters do not carry over
                // and @Employee_No must be bound again. If no employee row has this number, MySQL
                // updates zero rows without an error and the method still reports 1.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Vitals='1' where Employee_No=@Employee_No  
                  ", conn);
                // The same Employee_No value used in the inserted row ties the checklist row to
                // the employee row being flagged.
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();
                i = cmd.ExecuteNonQuery();
                // Repeats the success marker after the second statement; it only survives if the
                // close on the next line also completes.
                q.ReturnStatus = 1;

                conn.Close();



            }
            catch (Exception ex)
            {
                // Every exception type lands here. The message is discarded, and the caller sees
                // only ReturnStatus 0, with whatever the earlier statements wrote still in the
                // database.
                q.ReturnStatus = 0;

            }

            // The posted model is returned with only ReturnStatus changed, so the caller gets its
            // own field values back alongside the outcome.
            return q;
        }

        /// <summary>
        /// Saves a BLS checklist. It inserts one BLS row, then sets BLS to '1' for the employee.
        /// Like the vitals endpoint, it does not touch Part2_Status, and a repeated submission adds
        /// another row while the flag stays '1'.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_BLS_Data")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_BLS_Data(VitalModel q)
        {
            // Any exception from any of the steps below is caught once and reported as
            // ReturnStatus 0.
            try
            {
                // Same connection pattern as the vitals endpoint: one connection object, opened
                // and closed around each of the two statements.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));

                // Column and placeholder lists must stay in the same order. Document_the_events is
                // written without backticks, which MySQL accepts because the name is a plain
                // identifier. Registered_Time again comes from the server clock.
                MySqlCommand cmd = new MySqlCommand(@"
                insert into BLS
                (

                `Applicant_Name`, 
                 `Employee_No`,  
                 `Department`, 
                 `Designation`,

                `Check_the_patient_surroundings`,  
                `Check_the_patient_for_response`, 
                `If_no_response_Call_for_code_blue`, 
                `Check_for_carotid_pulse_respiration_simultaneously`,
                `Deliver_30_chest_compressions`, 
                `Open_the_airway_by_Head_tilt_chin_lift`, 
                `Give_2_rescue_breath_by_using_AMBU_bag`, 
                `Watch_for_chest_rise_if_not_rised_repostion_the_mask`,  
                `Deliver_2_ventilations`, 
                `After_2_minutes_5_cycles_check_for_cartoid_pulse_respiration`, 
                `If_there_is_presence_of_pulse_respiration_stop_chest_compression`, 
                `Place_the_patient_in_lateral_position`,  
                Document_the_events, 
                `Registered_By` 
 
 ,Registered_Time)
                values
                (
                @Applicant_Name, 
                @Employee_No,  
                @Department, 
                @Designation,

                @Check_the_patient_surroundings, 
                @Check_the_patient_for_response, 
                @If_no_response_Call_for_code_blue, 
                @Check_for_carotid_pulse_respiration_simultaneously,
                @Deliver_30_chest_compressions, 
                @Open_the_airway_by_Head_tilt_chin_lift, 
                @Give_2_rescue_breath_by_using_AMBU_bag, 
                @Watch_for_chest_rise_if_not_rised_repostion_the_mask,
                @Deliver_2_ventilations, 
                @After_2_minutes_5_cycles_check_for_cartoid_pulse_respiration, 
                @If_there_is_presence_of_pulse_respiration_stop_chest_compression, 
                @Place_the_patient_in_lateral_position,
                @Document_the_events, 
                @Registered_By
 ,(Select current_timestamp()))  
 
                  ", conn);

                // Each BLS-specific item is read from the shared VitalModel, so this endpoint uses
                // only the model properties named here and ignores the rest.
                AddParameter(cmd, "@Applicant_Name", q.Applicant_Name);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                AddParameter(cmd, "@Department", q.Department);
                AddParameter(cmd, "@Designation", q.Designation);
                AddParameter(cmd, "@Check_the_patient_surroundings", q.Check_the_patient_surroundings);
                AddParameter(cmd, "@Check_the_patient_for_response", q.Check_the_patient_for_response);
                AddParameter(cmd, "@If_no_response_Call_for_code_blue", q.If_no_response_Call_for_code_blue);
                AddParameter(cmd, "@Check_for_carotid_pulse_respiration_simultaneously", q.Check_for_carotid_pulse_respiration_simultaneously);
                AddParameter(cmd, "@Deliver_30_chest_compressions", q.Deliver_30_chest_compressions);
                AddParameter(cmd, "@Open_the_airway_by_Head_tilt_chin_lift", q.Open_the_airway_by_Head_tilt_chin_lift);
                AddParameter(cmd, "@Give_2_rescue_breath_by_using_AMBU_bag", q.Give_2_rescue_breath_by_using_AMBU_bag);
                AddParameter(cmd, "@Watch_for_chest_rise_if_not_rised_repostion_the_mask", q.Watch_for_chest_rise_if_not_rised_repostion_the_mask);
                AddParameter(cmd, "@Deliver_2_ventilations", q.Deliver_2_ventilations);
                // The spelling "cartoid" in this name is shared by the placeholder and the model
                // property; changing one without the others breaks the binding.
                AddParameter(cmd, "@After_2_minutes_5_cycles_check_for_cartoid_pulse_respiration", q.After_2_minutes_5_cycles_check_for_cartoid_pulse_respiration);
                AddParameter(cmd, "@If_there_is_presence_of_pulse_respiration_stop_chest_compression", q.If_there_is_presence_of_pulse_respiration_stop_chest_compression);
                AddParameter(cmd, "@Place_the_patient_in_lateral_position", q.Place_the_patient_in_lateral_position);
                AddParameter(cmd, "@Document_the_events", q.Document_the_events);
                // Registered_By is the last caller-supplied value; the statement adds the
                // timestamp itself.
                AddParameter(cmd, "@Registered_By", q.Registered_By);

                cmd.CommandType = CommandType.Text;
                conn.Open();
                // The affected-row count goes into i but plays no part in the result.
                int i = cmd.ExecuteNonQuery();
                // Provisional success marker; a failure in the flag update below still turns it
                // into 0.
                q.ReturnStatus = 1;

                // Closed so the flag update can reopen the same connection.
                conn.Close();


                // New command, so the employee number has to be bound again. Writing '1' when the
                // flag is already '1' leaves the row as it was, so repeated BLS submissions do not
                // change the employee record further.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set BLS='1' where Employee_No=@Employee_No  
                  ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();
                i = cmd.ExecuteNonQuery();
                // Reached only if both statements ran without throwing.
                q.ReturnStatus = 1;

                conn.Close();




            }
            catch (Exception ex)
            {
                // Any failure, including one while opening the connection, gives the caller 0 with
                // no further detail.
                q.ReturnStatus = 0;

            }

            // Returns the caller's model with its fields untouched apart from ReturnStatus.
            return q;
        }

        /// <summary>
        /// Saves a breathing-difficulty checklist in four steps: it inserts a row, sets the
        /// employee's Patient_with_breathing_difficulty flag to '1', reads Part2_Status, and writes
        /// that value plus one back. The new count is also returned to the caller in
        /// Part2_Status_Count. Each repeated post adds one to Part2_Status, even though the flag is
        /// already set.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Patient_with_breathing_difficulty")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Patient_with_breathing_difficulty(VitalModel q)
        {
            // The four statements run in sequence without a surrounding transaction. If a later
            // one throws, the earlier ones stay written and ReturnStatus is 0.
            try
            {
                // One connection object is reused for all four statements, opened and closed
                // around each.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));

                // Onset, Duration, Associated_Symptoms and Past_Medical_History here read the same
                // VitalModel properties that the chest-pain endpoint also stores, so the model
                // carries them for both forms. Column and placeholder order must match.
                MySqlCommand cmd = new MySqlCommand(@"
                insert into Patient_with_breathing_difficulty
                (
                `Applicant_Name`,
                `Employee_No`,
                `Department`,
                `Designation`,

                `Confirm_Patient_identity`,
                `Reassure_the_patient_attenders_to_reduce_the_anxiety`,
                `Assess_the_Patient_level_of_consciousness_and_initial_impression`,
                `Assess_ABC`,
                `Ensure_the_patient_airway_is_patent`,
                `Assess_breathing`,

                `Assess_circulation`,
                `Assess_oxygenation`,
                `Measure_and_record_vital_signs`,

                `General_Inspection`,
                `Onset`,
                `Duration`,
                `Progression`,
                `Associated_Symptoms`,
                `Triggers`,
                `Past_Medical_History`,
                `Medications`,

                `Position_the_patient_in_semi_fowlers_position`,
                `Administer_supplemental`,
                `Administer_nebulized_bronchodilators`,
                `Corticosteroids`,
                `Monitor_response_to_interventions`,
                `Reassess_vital_signs_and_oxygen_saturation`,
                `Observe_for_signs_of_clinical_deterioration`,
                `Prepare_for_escalation_of_care_if_needed`,

                `Provide_clear_explanations_to_the_patient`,
                `Document_all_assessments`,
                `Registered_By`,
                `Registered_Time`
            )
                values
                (
                @Applicant_Name, 
                @Employee_No,  
                @Department, 
                @Designation,

                @Confirm_Patient_identity, 
                @Reassure_the_patient_attenders_to_reduce_the_anxiety, 
                @Assess_the_Patient_level_of_consciousness_and_initial_impression, 
                @Assess_ABC,
                @Ensure_the_patient_airway_is_patent, 
                @Assess_breathing, 
                @Assess_circulation, 
                @Assess_oxygenation, 
                @Measure_and_record_vital_signs, 

                @General_Inspection,
                @Onset, 
                @Duration, 
                @Progression,
                @Associated_Symptoms, 
                @Triggers,  
                @Past_Medical_History, 
                @Medications,

                @Position_the_patient_in_semi_fowlers_position, 
                @Administer_supplemental, 
                @Administer_nebulized_bronchodilators, 
                @Corticosteroids,
                @Monitor_response_to_interventions, 
                @Reassess_vital_signs_and_oxygen_saturation, 
                @Observe_for_signs_of_clinical_deterioration, 
                @Prepare_for_escalation_of_care_if_needed, 

                @Provide_clear_explanations_to_the_patient, 
                @Document_all_assessments,
                @Registered_By,
                (Select current_timestamp())
            )
                  ", conn);

                // Bound by name; the order of these calls is free, but each placeholder in the
                // statement needs exactly one.
                AddParameter(cmd, "@Applicant_Name", q.Applicant_Name);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                AddParameter(cmd, "@Department", q.Department);
                AddParameter(cmd, "@Designation", q.Designation);
                AddParameter(cmd, "@Confirm_Patient_identity", q.Confirm_Patient_identity);
                AddParameter(cmd, "@Reassure_the_patient_attenders_to_reduce_the_anxiety", q.Reassure_the_patient_attenders_to_reduce_the_anxiety);
                AddParameter(cmd, "@Assess_the_Patient_level_of_consciousness_and_initial_impression", q.Assess_the_Patient_level_of_consciousness_and_initial_impression);
                AddParameter(cmd, "@Assess_ABC", q.Assess_ABC);
                AddParameter(cmd, "@Ensure_the_patient_airway_is_patent", q.Ensure_the_patient_airway_is_patent);
                AddParameter(cmd, "@Assess_breathing", q.Assess_breathing);
                AddParameter(cmd, "@Assess_circulation", q.Assess_circulation);
                AddParameter(cmd, "@Assess_oxygenation", q.Assess_oxygenation);
                AddParameter(cmd, "@Measure_and_record_vital_signs", q.Measure_and_record_vital_signs);
                AddParameter(cmd, "@General_Inspection", q.General_Inspection);
                // Onset, Duration, Triggers and Medications are bound as text like the yes/no
                // items, so free-text answers go in unchanged.
                AddParameter(cmd, "@Onset", q.Onset);
                AddParameter(cmd, "@Duration", q.Duration);
                AddParameter(cmd, "@Progression", q.Progression);
                AddParameter(cmd, "@Associated_Symptoms", q.Associated_Symptoms);
                AddParameter(cmd, "@Triggers", q.Triggers);
                AddParameter(cmd, "@Past_Medical_History", q.Past_Medical_History);
                AddParameter(cmd, "@Medications", q.Medications);
                AddParameter(cmd, "@Position_the_patient_in_semi_fowlers_position", q.Position_the_patient_in_semi_fowlers_position);
                AddParameter(cmd, "@Administer_supplemental", q.Administer_supplemental);
                AddParameter(cmd, "@Administer_nebulized_bronchodilators", q.Administer_nebulized_bronchodilators);
                AddParameter(cmd, "@Corticosteroids", q.Corticosteroids);
                AddParameter(cmd, "@Monitor_response_to_interventions", q.Monitor_response_to_interventions);
                AddParameter(cmd, "@Reassess_vital_signs_and_oxygen_saturation", q.Reassess_vital_signs_and_oxygen_saturation);
                AddParameter(cmd, "@Observe_for_signs_of_clinical_deterioration", q.Observe_for_signs_of_clinical_deterioration);
                AddParameter(cmd, "@Prepare_for_escalation_of_care_if_needed", q.Prepare_for_escalation_of_care_if_needed);
                AddParameter(cmd, "@Provide_clear_explanations_to_the_patient", q.Provide_clear_explanations_to_the_patient);
                AddParameter(cmd, "@Document_all_assessments", q.Document_all_assessments);
                // Caller-supplied author of the record; Registered_Time is set by the server.
                AddParameter(cmd, "@Registered_By", q.Registered_By);

                cmd.CommandType = CommandType.Text;
                // Opened only after all parameters are bound, so a binding failure never leaves
                // the connection open.
                conn.Open();

                // The insert must succeed before any employee columns change; if it throws, the
                // flag and the count are left as they were.
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                // Closed before the next statement reopens the same connection.
                conn.Close();


                // Sets this scenario's flag. The write is the same on every submission, unlike the
                // count updated below.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Patient_with_breathing_difficulty='1' where Employee_No=@Employee_No  
                  ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();

                i = cmd.ExecuteNonQuery();
                // Provisional success marker; two more statements follow that can still turn it
                // into 0.
                q.ReturnStatus = 1;

                conn.Close();


                // Reads the current count for this employee so it can be raised by one. The table
                // is schema-qualified here, while the other statements rely on the database chosen
                // by the connection.
                cmd = new MySqlCommand(@" SELECT Part2_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                conn.Open();

                MySqlDataReader MasterDataReader4;
                // The reader is left open while the loop reads it and is released when the
                // connection closes.
                MasterDataReader4 = cmd.ExecuteReader();
                // If several rows share the employee number, each Read overwrites the count, so
                // the last row returned wins. If none match, the loop body never runs.
                while (MasterDataReader4.Read())
                {
                    // The value goes through ToString and then Convert.ToInt32, so a stored 2
                    // becomes "2" and then 2. A NULL column cannot be parsed, so Convert.ToInt32
                    // throws, and control goes to the catch after the insert and flag update have
                    // already been written.
                    q.Part2_Status_Count = Convert.ToInt32(MasterDataReader4["Part2_Status"].ToString());

                }
                // Worked example: a stored Part2_Status of 2 gives 3, which the next statement
                // writes back. If no row matched, the count starts from whatever
                // Part2_Status_Count the request carried, so a model posted with 0 yields 1.
                q.Part2_Status_Count = q.Part2_Status_Count + 1;
                // Closing the connection also ends the open reader, so the update below can run on
                // it.
                conn.Close();

                // Writes the incremented count back using the same employee filter as the read, so
                // both touch the same row.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Part2_Status=@Part2_Status_Count where Employee_No=@Employee_No  
                  ", conn);
                // The count is sent as text by AddParameter, so 3 goes to MySQL as "3".
                AddParameter(cmd, "@Part2_Status_Count", q.Part2_Status_Count);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();
                int n = cmd.ExecuteNonQuery();
                // Only reached if all four statements ran, so a final ReturnStatus of 1 means the
                // insert, flag and count were all written.
                q.ReturnStatus = 1;

                conn.Close();

            }
            catch (Exception ex)
            {
                // Any failure lands here and reports 0, even when some statements already
                // committed, such as an insert followed by an unparseable Part2_Status.
                q.ReturnStatus = 0;

            }

            // The caller gets its model back with ReturnStatus and the newly computed
            // Part2_Status_Count.
            return q;
        }

        /// <summary>
        /// Saves a chest-pain checklist with the same four steps as the breathing endpoint: insert,
        /// set the Patient_with_chest_pain flag, then read Part2_Status and store it plus one.
        /// Repeated posts add one to the count each time.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Patient_with_chest_pain")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Patient_with_chest_pain(VitalModel q)
        {
            // All statements share this one try; the first exception skips the rest and makes
            // ReturnStatus 0.
            try
            {
                // Same single-connection pattern: opened before each statement, closed after.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));

                // Column and placeholder lists pair by position. Onset, Duration,
                // Associated_Symptoms and Past_Medical_History are read from the same model
                // properties the breathing endpoint uses, so a client filling either form uses the
                // same property names for them.
                MySqlCommand cmd = new MySqlCommand(@"
                insert into Patient_with_chest_pain(
                  `Applicant_Name`,
                  `Employee_No`,
                  `Department`,
                 `Designation`,

                `Confirm_Patient_identity`,
                `Reassure_the_patient_attenders_to_reduce_the_anxiety`,
                `Measure_and_record_vital_signs`,
                `Inform_the_vital_signs_value_to_RMO_immedietely`,
                `Provide_comfortable_position`,
                `Onset`,
                `Duration`,
                `Character`,
                `Location`,
                `Severity`,
                `Aggravating_Relieving_Factors`,
                `Associated_Symptoms`,
                `Past_Medical_History`,
                `Risk_Factors`,
                `Take_12_lead_ECG`,
                `Oxygen_Therapy`,
                `Consider_administration_of_chewable_aspirin`,
                `Nitroglycerin_Administration`,
                `Pain_Management`,
                `Monitor_response_to_interventions`,
                `Reevaluate_cardiac_status`,
                `Document_all_assessments`,
                `Registered_By`,
                `Registered_Time`
                )
                values
                (
                @Applicant_Name, 
                @Employee_No,  
                @Department, 
                @Designation,

                @Confirm_Patient_identity, 
                @Reassure_the_patient_attenders_to_reduce_the_anxiety, 
                @Measure_and_record_vital_signs,
                @Inform_the_vital_signs_value_to_RMO_immedietely, 
                @Provide_comfortable_position, 
                @Onset,
                @Duration, 
                @Character, 
                @Location, 
                @Severity, 
                @Aggravating_Relieving_Factors, 
                @Associated_Symptoms, 
                @Past_Medical_History, 
                @Risk_Factors,

                @Take_12_lead_ECG, 
                @Oxygen_Therapy, 
                @Consider_administration_of_chewable_aspirin, 
                @Nitroglycerin_Administration, 
                @Pain_Management,
                @Monitor_response_to_interventions, 
                @Reevaluate_cardiac_status, 
                @Document_all_assessments, 
                @Registered_By,
                (Select current_timestamp())
            )
                  ", conn);

                // The order of these calls is independent of the SQL, since parameters match
                // placeholders by name.
                AddParameter(cmd, "@Applicant_Name", q.Applicant_Name);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                AddParameter(cmd, "@Department", q.Department);
                AddParameter(cmd, "@Designation", q.Designation);
                AddParameter(cmd, "@Confirm_Patient_identity", q.Confirm_Patient_identity);
                AddParameter(cmd, "@Reassure_the_patient_attenders_to_reduce_the_anxiety", q.Reassure_the_patient_attenders_to_reduce_the_anxiety);
                AddParameter(cmd, "@Measure_and_record_vital_signs", q.Measure_and_record_vital_signs);
                // The "immedietely" spelling appears in the column, placeholder and model property
                // alike; all three must stay identical.
                AddParameter(cmd, "@Inform_the_vital_signs_value_to_RMO_immedietely", q.Inform_the_vital_signs_value_to_RMO_immedietely);
                AddParameter(cmd, "@Provide_comfortable_position", q.Provide_comfortable_position);
                AddParameter(cmd, "@Onset", q.Onset);
                AddParameter(cmd, "@Duration", q.Duration);
                AddParameter(cmd, "@Character", q.Character);
                AddParameter(cmd, "@Location", q.Location);
                AddParameter(cmd, "@Severity", q.Severity);
                AddParameter(cmd, "@Aggravating_Relieving_Factors", q.Aggravating_Relieving_Factors);
                AddParameter(cmd, "@Associated_Symptoms", q.Associated_Symptoms);
                AddParameter(cmd, "@Past_Medical_History", q.Past_Medical_History);
                AddParameter(cmd, "@Risk_Factors", q.Risk_Factors);
                // Treatment items such as the ECG, oxygen and medication steps are bound as text
                // like every other field.
                AddParameter(cmd, "@Take_12_lead_ECG", q.Take_12_lead_ECG);
                AddParameter(cmd, "@Oxygen_Therapy", q.Oxygen_Therapy);
                AddParameter(cmd, "@Consider_administration_of_chewable_aspirin", q.Consider_administration_of_chewable_aspirin);
                AddParameter(cmd, "@Nitroglycerin_Administration", q.Nitroglycerin_Administration);
                AddParameter(cmd, "@Pain_Management", q.Pain_Management);
                AddParameter(cmd, "@Monitor_response_to_interventions", q.Monitor_response_to_interventions);
                AddParameter(cmd, "@Reevaluate_cardiac_status", q.Reevaluate_cardiac_status);
                AddParameter(cmd, "@Document_all_assessments", q.Document_all_assessments);
                // Caller-supplied registrant; the insert time is added by the server.
                AddParameter(cmd, "@Registered_By", q.Registered_By);

                cmd.CommandType = CommandType.Text;
                conn.Open();

                // Insert first, so a failure here leaves the employee's flag and count untouched.
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                // Closed so the flag update can reopen the same connection.
                conn.Close();

                // Writes '1' into this scenario's flag column. Repeating it has no further effect
                // on the row.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Patient_with_chest_pain='1' where Employee_No=@Employee_No  
                  ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();

                i = cmd.ExecuteNonQuery();
                // Still provisional; the count read and update below can fail and reset it to 0.
                q.ReturnStatus = 1;

                conn.Close();


                // Fetches the current count for the employee, again scoped to crb_checklist
                // explicitly.
                cmd = new MySqlCommand(@" SELECT Part2_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                conn.Open();

                MySqlDataReader MasterDataReader4;
                MasterDataReader4 = cmd.ExecuteReader();
                // With several matching rows, the last row read sets the count; with none, the
                // request's own Part2_Status_Count is kept.
                while (MasterDataReader4.Read())
                {
                    // A NULL or non-numeric stored value makes Convert.ToInt32 throw, which ends
                    // in ReturnStatus 0 after the row and flag have been saved.
                    q.Part2_Status_Count = Convert.ToInt32(MasterDataReader4["Part2_Status"].ToString());

                }
                // For example, a stored 1 becomes 2 here and is written back below, and the caller
                // receives 2 in Part2_Status_Count.
                q.Part2_Status_Count = q.Part2_Status_Count + 1;
                // Closing the connection releases the reader before the update runs.
                conn.Close();

                // The write-back uses the same employee filter as the read, so it updates the row
                // that supplied the count.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Part2_Status=@Part2_Status_Count where Employee_No=@Employee_No  
                  ", conn);
                AddParameter(cmd, "@Part2_Status_Count", q.Part2_Status_Count);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();
                int n = cmd.ExecuteNonQuery();
                // Reached only when all four statements completed without an exception.
                q.ReturnStatus = 1;

                conn.Close();



            }
            catch (Exception ex)
            {
                // Catches every exception type and reports 0, discarding the exception details.
                q.ReturnStatus = 0;

            }

            // Returns the caller's model with ReturnStatus and the updated Part2_Status_Count
            // filled in.
            return q;
        }

        /// <summary>
        /// Saves a seizure checklist: it inserts a Patient_with_seizure row, sets the employee's
        /// Patient_with_seizure flag to '1', and raises Part2_Status by one. Each repeated post
        /// adds another row and another increment.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Patient_with_seizure")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Patient_with_seizure(VitalModel q)
        {
            // Every exception along the four statements ends in the single catch below.
            try
            {
                // One connection object is opened and closed around each of the four statements in
                // turn.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));

                // The column list and placeholder list must stay aligned position by position;
                // Registered_Time is filled by current_timestamp() on the server.
                MySqlCommand cmd = new MySqlCommand(@"
                insert into Patient_with_seizure(
                `Applicant_Name`,
                `Employee_No`,
                `Department`,
                `Designation`,

                `Reassure_the_patient`,
                `Measure_and_record_vital_signs`,
                `Inform_the_vital_signs_value_to_RMO`,
                `Assess_the_safety_of_the_environment`,
                `Assess_for_any_signs_of_injury`,
                `Move_nearby_objects`,
                `Turn_the_patient_onto_their_side`,
                `Do_not_restrain_the_patient`,
                `Note_the_duration_of_the_seizure`,
                `Observe_the_type_of_movements`,
                `Monitor_for_any_changes_in_consciousness_or_awareness`,
                `Do_not_place_anything_in_the_patient_mouth`,
                `Provide_reassurance_to_the_patient_and_bystanders`,
                `Maintain_continuous_monitoring`,
                `Be_prepared_for_a_postictal_phase`,
                `Offer_emotional_support`,
                `Administer_rescue_medications_as_prescribed`,
                `Document_the_details_of_the_seizure_episode`,
                `Registered_By`,
                `Registered_Time`)
                values
                (
                @Applicant_Name, 
                @Employee_No,  
                @Department, 
                @Designation,

                @Reassure_the_patient, 
                @Measure_and_record_vital_signs, 
                @Inform_the_vital_signs_value_to_RMO, 
                @Assess_the_safety_of_the_environment,
                @Assess_for_any_signs_of_injury, 
                @Move_nearby_objects, 
                @Turn_the_patient_onto_their_side, 
                @Do_not_restrain_the_patient, 
                @Note_the_duration_of_the_seizure,

                @Observe_the_type_of_movements, 
                @Monitor_for_any_changes_in_consciousness_or_awareness, 
                @Do_not_place_anything_in_the_patient_mouth, 
                @Provide_reassurance_to_the_patient_and_bystanders, 
                @Maintain_continuous_monitoring,
                @Be_prepared_for_a_postictal_phase,  
                @Offer_emotional_support, 
                @Administer_rescue_medications_as_prescribed,

                @Document_the_details_of_the_seizure_episode, 
                @Registered_By,
                (Select current_timestamp())
            )
                  ", conn);

                // Name-matched bindings; this endpoint uses only the seizure items of VitalModel
                // plus the shared applicant fields.
                AddParameter(cmd, "@Applicant_Name", q.Applicant_Name);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                AddParameter(cmd, "@Department", q.Department);
                AddParameter(cmd, "@Designation", q.Designation);
                AddParameter(cmd, "@Reassure_the_patient", q.Reassure_the_patient);
                AddParameter(cmd, "@Measure_and_record_vital_signs", q.Measure_and_record_vital_signs);
                // This endpoint binds Inform_the_vital_signs_value_to_RMO, a different model
                // property from the chest-pain endpoint's
                // Inform_the_vital_signs_value_to_RMO_immedietely, so each form fills its own.
                AddParameter(cmd, "@Inform_the_vital_signs_value_to_RMO", q.Inform_the_vital_signs_value_to_RMO);
                AddParameter(cmd, "@Assess_the_safety_of_the_environment", q.Assess_the_safety_of_the_environment);
                AddParameter(cmd, "@Assess_for_any_signs_of_injury", q.Assess_for_any_signs_of_injury);
                AddParameter(cmd, "@Move_nearby_objects", q.Move_nearby_objects);
                AddParameter(cmd, "@Turn_the_patient_onto_their_side", q.Turn_the_patient_onto_their_side);
                AddParameter(cmd, "@Do_not_restrain_the_patient", q.Do_not_restrain_the_patient);
                AddParameter(cmd, "@Note_the_duration_of_the_seizure", q.Note_the_duration_of_the_seizure);
                AddParameter(cmd, "@Observe_the_type_of_movements", q.Observe_the_type_of_movements);
                AddParameter(cmd, "@Monitor_for_any_changes_in_consciousness_or_awareness", q.Monitor_for_any_changes_in_consciousness_or_awareness);
                AddParameter(cmd, "@Do_not_place_anything_in_the_patient_mouth", q.Do_not_place_anything_in_the_patient_mouth);
                AddParameter(cmd, "@Provide_reassurance_to_the_patient_and_bystanders", q.Provide_reassurance_to_the_patient_and_bystanders);
                AddParameter(cmd, "@Maintain_continuous_monitoring", q.Maintain_continuous_monitoring);
                AddParameter(cmd, "@Be_prepared_for_a_postictal_phase", q.Be_prepared_for_a_postictal_phase);
                AddParameter(cmd, "@Offer_emotional_support", q.Offer_emotional_support);
                AddParameter(cmd, "@Administer_rescue_medications_as_prescribed", q.Administer_rescue_medications_as_prescribed);
                AddParameter(cmd, "@Document_the_details_of_the_seizure_episode", q.Document_the_details_of_the_seizure_episode);
                // Registered_By comes from the caller; the timestamp does not.
                AddParameter(cmd, "@Registered_By", q.Registered_By);

                cmd.CommandType = CommandType.Text;
                conn.Open();

                // Runs the insert before any employee columns change, so a failed insert leaves
                // the flag and count unchanged.
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                // Closed so the same connection can be reopened for the flag update.
                conn.Close();

                // Sets this scenario's flag to '1'. Zero matching employee rows is not an error
                // and does not change ReturnStatus.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Patient_with_seizure='1' where Employee_No=@Employee_No  
                  ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();

                i = cmd.ExecuteNonQuery();
                // Provisional success marker, overwritten by 0 if a later step throws.
                q.ReturnStatus = 1;

                conn.Close();


                // Reads the current count for this employee to raise it by one.
                cmd = new MySqlCommand(@" SELECT Part2_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                conn.Open();

                MySqlDataReader MasterDataReader4;
                MasterDataReader4 = cmd.ExecuteReader();
                // Duplicate employee rows would leave the last one's value; no match leaves the
                // count the caller posted.
                while (MasterDataReader4.Read())
                {
                    // Parsed through its string form; a NULL column cannot be converted, so
                    // Convert.ToInt32 throws and the method returns 0 after the row and flag are
                    // already saved.
                    q.Part2_Status_Count = Convert.ToInt32(MasterDataReader4["Part2_Status"].ToString());

                }
                // Example: a stored 4 becomes 5, which is written back and returned to the caller.
                q.Part2_Status_Count = q.Part2_Status_Count + 1;
                // Closing here ends the reader so the update can use the connection.
                conn.Close();

                // Writes the new count to the same employee row the read used.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Part2_Status=@Part2_Status_Count where Employee_No=@Employee_No  
                  ", conn);
                AddParameter(cmd, "@Part2_Status_Count", q.Part2_Status_Count);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();
                int n = cmd.ExecuteNonQuery();
                // Final success marker, kept only if this last statement and the close succeed.
                q.ReturnStatus = 1;

                conn.Close();

            }
            catch (Exception ex)
            {
                // Any failure reports 0; statements that already ran stay written.
                q.ReturnStatus = 0;

            }

            // The caller gets its model back with ReturnStatus and Part2_Status_Count set.
            return q;
        }
        /// <summary>
        /// Saves a hypoglycemia checklist with the same sequence as the other patient scenarios:
        /// insert a row, set the Patient_with_hypoglycemia flag to '1', then read Part2_Status and
        /// write back one more.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Patient_with_hypoglycemia")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Patient_with_hypoglycemia(VitalModel q)
        {
            // A single catch covers all four statements; earlier statements stay written if a
            // later one throws.
            try
            {
                // Same connection reuse: opened before each statement and closed after it.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));

                // The third column is spelled Confirm_patient_identity while its placeholder is
                // @Confirm_Patient_identity. Pairing is by position, so the placeholder's value
                // lands in that column.
                MySqlCommand cmd = new MySqlCommand(@"
                insert into Patient_with_hypoglycemia(
                  `Applicant_Name`,
                  `Employee_No`,
                  `Department`,
                 `Designation`,

                `Reassure_the_patient`,
                `Confirm_patient_identity`,
                `Assess_the_patient_level_of_consciousness`,
                `Ensure_the_patient_airway_is_patent`,
                `Assess_breathing_and_ventilation`,
                `Check_circulation`,
                `Enquire_about_symptoms`,
                `Perform_a_fingerstick_blood_glucose_measurement`,
                `Confirm_hypoglycemia`,
                `Oral_Carbohydrate`,
                `Intravenous_Dextrose`,
                `Recheck_blood_glucose_level`,
                `Monitor_the_patient`,
                `Assess_for_signs`,
                `Identify_and_address_the_underlying_cause_of_hypoglycemia`,
                `Educate_the_patient`,
                `Communicate_effectively`,
                `Document_the_blood_glucose_levels`,
                `Determine_if_further_medical_evaluation`,

                `Registered_By`,
                `Registered_Time` )
                values
                (
                @Applicant_Name, 
                @Employee_No,  
                @Department, 
                @Designation,

                @Reassure_the_patient, 
                @Confirm_Patient_identity, 
                @Assess_the_patient_level_of_consciousness, 
                @Ensure_the_patient_airway_is_patent,
                @Assess_breathing_and_ventilation, 
                @Check_circulation, 
                @Enquire_about_symptoms, 
                @Perform_a_fingerstick_blood_glucose_measurement, 
                @Confirm_hypoglycemia,
                @Oral_Carbohydrate, 
                @Intravenous_Dextrose, 
                @Recheck_blood_glucose_level, 
                @Monitor_the_patient, 
                @Assess_for_signs,
                @Identify_and_address_the_underlying_cause_of_hypoglycemia,  
                @Educate_the_patient, 
                @Communicate_effectively, 
                @Document_the_blood_glucose_levels,
                @Determine_if_further_medical_evaluation, 
                @Registered_By,
                (Select current_timestamp())
            )
                  ", conn);

                // Bound by name. Confirm_Patient_identity is the same model property the breathing
                // and chest-pain endpoints store.
                AddParameter(cmd, "@Applicant_Name", q.Applicant_Name);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                AddParameter(cmd, "@Department", q.Department);
                AddParameter(cmd, "@Designation", q.Designation);
                AddParameter(cmd, "@Reassure_the_patient", q.Reassure_the_patient);
                AddParameter(cmd, "@Confirm_Patient_identity", q.Confirm_Patient_identity);
                AddParameter(cmd, "@Assess_the_patient_level_of_consciousness", q.Assess_the_patient_level_of_consciousness);
                AddParameter(cmd, "@Ensure_the_patient_airway_is_patent", q.Ensure_the_patient_airway_is_patent);
                AddParameter(cmd, "@Assess_breathing_and_ventilation", q.Assess_breathing_and_ventilation);
                AddParameter(cmd, "@Check_circulation", q.Check_circulation);
                AddParameter(cmd, "@Enquire_about_symptoms", q.Enquire_about_symptoms);
                // Glucose-related items, like all others, are stored as the text form of whatever
                // the model holds.
                AddParameter(cmd, "@Perform_a_fingerstick_blood_glucose_measurement", q.Perform_a_fingerstick_blood_glucose_measurement);
                AddParameter(cmd, "@Confirm_hypoglycemia", q.Confirm_hypoglycemia);
                AddParameter(cmd, "@Oral_Carbohydrate", q.Oral_Carbohydrate);
                AddParameter(cmd, "@Intravenous_Dextrose", q.Intravenous_Dextrose);
                AddParameter(cmd, "@Recheck_blood_glucose_level", q.Recheck_blood_glucose_level);
                AddParameter(cmd, "@Monitor_the_patient", q.Monitor_the_patient);
                AddParameter(cmd, "@Assess_for_signs", q.Assess_for_signs);
                AddParameter(cmd, "@Identify_and_address_the_underlying_cause_of_hypoglycemia", q.Identify_and_address_the_underlying_cause_of_hypoglycemia);
                AddParameter(cmd, "@Educate_the_patient", q.Educate_the_patient);
                AddParameter(cmd, "@Communicate_effectively", q.Communicate_effectively);
                AddParameter(cmd, "@Document_the_blood_glucose_levels", q.Document_the_blood_glucose_levels);
                AddParameter(cmd, "@Determine_if_further_medical_evaluation", q.Determine_if_further_medical_evaluation);
                // Registered_By from the caller; the server adds the time.
                AddParameter(cmd, "@Registered_By", q.Registered_By);

                cmd.CommandType = CommandType.Text;
                conn.Open();

                // The insert comes first, so no employee column changes unless it succeeds.
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                // Closed before the connection is reopened for the flag.
                conn.Close();

                // Marks this scenario done for the employee; the value written is the same on
                // every post.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Patient_with_hypoglycemia='1' where Employee_No=@Employee_No  
                  ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();

                i = cmd.ExecuteNonQuery();
                // Provisional; the count steps that follow can still reset it to 0.
                q.ReturnStatus = 1;

                conn.Close();


                // Current count lookup for this employee, feeding the increment below.
                cmd = new MySqlCommand(@" SELECT Part2_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", conn);
                AddParameter(cmd, "@Employee_No", q.Employee_No);
                conn.Open();

                MySqlDataReader MasterDataReader4;
                MasterDataReader4 = cmd.ExecuteReader();
                // With no matching row, the loop is skipped and the increment starts from the
                // request's Part2_Status_Count.
                while (MasterDataReader4.Read())
                {
                    // Non-numeric or NULL stored values make the parse throw, ending in
                    // ReturnStatus 0 after the row and flag have been saved.
                    q.Part2_Status_Count = Convert.ToInt32(MasterDataReader4["Part2_Status"].ToString());

                }
                // Example: a stored 0 becomes 1 here, so the first scenario posted for a zeroed
                // employee leaves the count at 1.
                q.Part2_Status_Count = q.Part2_Status_Count + 1;
                // Closing the connection releases the reader before the update runs.
                conn.Close();

                // Writes the incremented count back to the same employee row.
                cmd = new MySqlCommand(@"
                     Update employee_details_for_crb Set Part2_Status=@Part2_Status_Count where Employee_No=@Employee_No  
                  ", conn);
                AddParameter(cmd, "@Part2_Status_Count", q.Part2_Status_Count);
                AddParameter(cmd, "@Employee_No", q.Employee_No);

                cmd.CommandType = CommandType.Text;
                conn.Open();
                int n = cmd.ExecuteNonQuery();
                // Success is reported only after all four statements have run.
                q.ReturnStatus = 1;

                conn.Close();

            }
            catch (Exception ex)
            {
                // Every exception type reports 0, with no detail passed back.
                q.ReturnStatus = 0;

            }

            // Returns the caller's model carrying ReturnStatus and the new Part2_Status_Count.
            return q;
        }
    }



}
