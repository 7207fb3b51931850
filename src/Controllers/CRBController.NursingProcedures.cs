/*
 * Receives nursing competency checklists posted as a VitalModel, each to its own action, and
 * stores them in MySQL. Every action inserts one row into a checklist table, with Registered_Time
 * set by the database's current_timestamp(). It then sets that checklist's flag column to '1' in
 * employee_details_for_crb for the submitting Employee_No. The hypothermia and hyperthermia
 * actions then add one to the employee's Part2_Status, and the CVC, tracheostomy, NGT and urinary
 * catheter actions add one to Part3_Status, each by reading the stored value, incrementing it in
 * the model and writing it back; the medication action touches no counter. All values pass through
 * AddTextParameters as positional text parameters, and the returned model carries ReturnStatus 1
 * after full success or 0 after any exception.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using OnlineModel;
using System;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Net.Http;
using System.Web.Http;
using static OnlineModel.CommonModel;
using FormParameter = System.Net.Http.Formatting.FormDataCollection;
namespace EVVOTEC.Controllers
{
    public partial class CRBController : ApiController
    {
        #region Insert_Patient_with_hypothermia
        /// <summary>
        /// Web API binds q from the request body, and the same object is filled in with
        /// ReturnStatus and Part2_Status_Count and sent back, so the client sees the counter value
        /// that was written for the employee.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Patient_with_hypothermia")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Patient_with_hypothermia(VitalModel q)
        {
            // The four statements run one after another, each on its own open and close of the
            // connection and with no transaction, so when a later step throws, the rows already
            // inserted or updated stay in the database and only ReturnStatus turns to 0.
            try
            {
                // One connection object is reused for every step below; it is closed after each
                // command and opened again for the next one.
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                // The 25 placeholders @p0 to @p24 line up by position with the column list, and
                // Registered_Time is filled by the server's current_timestamp() rather than by any
                // value sent from the client.
                MySqlCommand myCommand = new MySqlCommand(" insert into Patient_with_hypothermia ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Reassure_the_patient`,`Confirm_patient_identity`,`Assess_the_patient_level_of_consciousness`,`Ensure_the_patient_airway_is_patent`,`Assess_breathing_and_ventilation`,`Check_circulation`,`Check_body_temperature`,`Transfer_the_patient`,`Remove_any_wet_clothing`,`Insulate_the_patient`,`Apply_heat_packs`,`Continuously_monitor_vital_signs`,`mild_hypothermia`,`For_moderate_to_severe_hypothermia`,`Monitor_core_temperature`,`Avoid_rapid_rewarming_methods`,`Monitor_for_signs_of_cardiovascular_instability`,`Watch_for_complications`,`Communicate_effectively`,`Document_the_Patient_initial_core_temperature`,`Registered_By`,`Registered_Time` ) values ( @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, (Select current_timestamp())) ", Conn);
                // Argument order must match the column order in the INSERT: the helper names the
                // first value @p0, the second @p1 and so on, so Registered_By, the 25th value,
                // binds to @p24. Adding or moving a column means putting its value at the same
                // position here.
                AddTextParameters(myCommand, q.Applicant_Name, q.Employee_No, q.Department, q.Designation, q.Reassure_the_patient, q.Confirm_Patient_identity, q.Assess_the_patient_level_of_consciousness, q.Ensure_the_patient_airway_is_patent, q.Assess_breathing_and_ventilation, q.Check_circulation, q.Check_body_temperature, q.Transfer_the_patient, q.Remove_any_wet_clothing, q.Insulate_the_patient, q.Apply_heat_packs, q.Continuously_monitor_vital_signs, q.mild_hypothermia, q.For_moderate_to_severe_hypothermia, q.Monitor_core_temperature, q.Avoid_rapid_rewarming_methods, q.Monitor_for_signs_of_cardiovascular_instability, q.Watch_for_complications, q.Communicate_effectively, q.Document_the_Patient_initial_core_temperature, q.Registered_By);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                int newRowAffected = myCommand.ExecuteNonQuery();
                // ReturnStatus is set to 1 after each step, so it is still 1 at the end only when
                // the catch block was never reached.
                q.ReturnStatus = 1;
                Conn.Close();

                // Marks this checklist as done for the employee by writing the text '1'. A
                // repeated submission for the same employee still inserts another checklist row
                // and raises the counter again, while this flag simply stays '1'.
                myCommand = new MySqlCommand(" Update employee_details_for_crb Set patient_with_hypothermia='1' where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();


                // Reads the employee's current Part2_Status so it can be raised by one; the
                // hyperthermia action reads and raises this same counter.
                myCommand = new MySqlCommand("SELECT Part2_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                Conn.Open();
                MySqlDataReader reader = myCommand.ExecuteReader();
                // If several rows match Employee_No, the value from the last row read is kept; if
                // none match, Part2_Status_Count keeps whatever value arrived in q, and the UPDATE
                // further down changes no row.
                while (reader.Read())
                {
                    // The column value is turned into text before parsing, so a NULL column gives
                    // an empty string and Convert.ToInt32 throws a FormatException. That exception
                    // is caught and returns ReturnStatus 0, after the insert and flag update have
                    // already been saved.
                    q.Part2_Status_Count = Convert.ToInt32(reader["Part2_Status"].ToString());
                }
                // Worked example: a stored Part2_Status of 2 is read as 2, becomes 3 here and is
                // written back as the text "3".
                q.Part2_Status_Count = q.Part2_Status_Count + 1;
                Conn.Close();





                // The count is passed first and binds to @p0 in SET, and Employee_No is passed
                // second and binds to @p1 in WHERE; swapping them would write the wrong value to
                // the wrong row.
                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Part2_Status=@p0 where Employee_No=@p1 ", Conn);
                AddTextParameters(myCommand, q.Part2_Status_Count, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception EE)
            { q.ReturnStatus = 0; }

            // The model is returned whether or not the steps succeeded, so callers must check
            // ReturnStatus rather than expect an HTTP error status.
            return q;
        }
        #endregion
        #region Insert_Patient_with_hyperthermia
        /// <summary>
        /// Follows the same four-step flow as the hypothermia action but writes to
        /// Patient_with_hyperthermia, sets the patient_with_hyperthermia flag and raises the same
        /// Part2_Status counter, so an employee who completes both checklists once ends with a
        /// count 2 higher.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Patient_with_hyperthermia")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Patient_with_hyperthermia(VitalModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                // This table binds 26 values, @p0 to @p25, one more than the hypothermia table
                // because of its own assessment and cooling steps; Registered_By is the 26th value
                // and binds to @p25.
                MySqlCommand myCommand = new MySqlCommand(" insert into Patient_with_hyperthermia (`Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Reassure_the_patient`,`Confirm_patient_identity`,`Assess_the_patient_level_of_consciousness`,`Ensure_the_patient_airway_is_patent`,`Assess_breathing_and_ventilation`,`Check_circulation`,`Assessment_of_Hyperthermia`,`Measure_and_document_the_patient_core_temperature`,`Inform_to_Duty_medical_officer_immediately`,`Administer_medicines_as_per_doctors_order`,`Remove_unnecessary_clothing`,`Passive_Cooling`,`Active_Cooling`,`Offer_cool_fluids`,`Continuously_monitor_vital_signs`,`Consider_using_cooling_blankets`,`Administer_intravenous_fluids_as_per_doctors_order`,`Watch_for_complications`,`Reassess_core_temperature`,`Communicate_effectively`,`Document_the_Patient_initial_core_temperature`,`Registered_By`,`Registered_Time` ) values ( @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, (Select current_timestamp())) ", Conn);
                AddTextParameters(myCommand, q.Applicant_Name, q.Employee_No, q.Department, q.Designation, q.Reassure_the_patient, q.Confirm_Patient_identity, q.Assess_the_patient_level_of_consciousness, q.Ensure_the_patient_airway_is_patent, q.Assess_breathing_and_ventilation, q.Check_circulation, q.Assessment_of_Hyperthermia, q.Measure_and_document_the_patient_core_temperature, q.Inform_to_Duty_medical_officer_immediately, q.Administer_medicines_as_per_doctors_order, q.Remove_unnecessary_clothing, q.Passive_Cooling, q.Active_Cooling, q.Offer_cool_fluids, q.Continuously_monitor_vital_signs, q.Consider_using_cooling_blankets, q.Administer_intravenous_fluids_as_per_doctors_order, q.Watch_for_complications, q.Reassess_core_temperature, q.Communicate_effectively, q.Document_the_Patient_initial_core_temperature, q.Registered_By);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                int newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set patient_with_hyperthermia='1' where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();


                // Reads Part2_Status under the same rules as the hypothermia action: no row keeps
                // the incoming count, several rows keep the last one read, and a NULL value throws
                // and yields ReturnStatus 0.
                myCommand = new MySqlCommand("SELECT Part2_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                Conn.Open();
                MySqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    q.Part2_Status_Count = Convert.ToInt32(reader["Part2_Status"].ToString());
                }
                q.Part2_Status_Count = q.Part2_Status_Count + 1;
                Conn.Close();





                // Writes the raised count back; AddTextParameters turns the integer into its
                // decimal text before binding it.
                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Part2_Status=@p0 where Employee_No=@p1 ", Conn);
                AddTextParameters(myCommand, q.Part2_Status_Count, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception EE)
            { q.ReturnStatus = 0; }

            return q;
        }
        #endregion

        #region Insert_Safe_medication_administration
        /// <summary>
        /// This action only inserts the checklist row and sets the Safe_Medication_Administration
        /// flag; it reads and updates neither Part2_Status nor Part3_Status.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Safe_medication_administration")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Safe_medication_administration(VitalModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                // 44 values bind to @p0 through @p43. Several checklist items appear twice, the
                // second time with a _Part2 suffix, and each copy has its own column and its own
                // model property, so both copies must stay at matching positions in the argument
                // list below.
                MySqlCommand myCommand = new MySqlCommand(" insert into safe_medication_administration (`Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Demonstrate_the_ability_to_administer_and_monitor_the_patient`,`Acknowledge_and_Introduction`,`Identifying_the_patient`,`Assess_the_patient_and_Explain_the_procedure`,`Check_the_written_Doctors_order`,`Carry_the_medication_chart`,`The_implications_and_action`,`Oral_Medication_administration`,`Perform_hand_hygiene_and_assemble_all_articles`,`Remember_the_6_rights_of_medication`,`Prepare_the_medication`,`Identify_the_patient`,`Explain_the_procedure`,`Make_the_patient`,`Pour_one_drug_at_one_time`,`Give_liquid_medication`,`Remain_with_the_patient`,`Clear_doubts_if_any`,`Document_administration`,`Assess_the_client`,`Perform_hand_hygiene_and_assemble_all_articles_Part2`,`Follow_6_rights_for_any_medication_procedure`,`Select_the_appropriate_syringe`,`Identify_the_patient_either_calling`,`Arrange_atricles_Prepare_and_label_the_medication`,`Select_the_appropriate_syringe_Part2`,`Follow_6_rights_for_any_medication_procedure_Part2`,`Explain_procedure_provide_privacy_don_gloves`,`Expose_injection_site`,`Clean_skin_with_alcohol_swab`,`Hold_skin_firmly`,`Release_the_skin`,`Withdraw_needle_quickly`,`Rotate_the_site_always_among_abdomen_thighs_arms`,`Do_not_recap_the_needle`,`Remove_gloves_and_discard`,`Document_the_site_used_amount_and_type_of_medication`,`Make_the_patient_comfortable_and_Thank_the_patient`,`Replace_the_articles`,`Registered_By`,`Registered_Time` ) values ( @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34, @p35, @p36, @p37, @p38, @p39, @p40, @p41, @p42, @p43, (Select current_timestamp())) ", Conn);
                AddTextParameters(myCommand, q.Applicant_Name, q.Employee_No, q.Department, q.Designation, q.Demonstrate_the_ability_to_administer_and_monitor_the_patient, q.Acknowledge_and_Introduction, q.Identifying_the_patient, q.Assess_the_patient_and_Explain_the_procedure, q.Check_the_written_Doctors_order, q.Carry_the_medication_chart, q.The_implications_and_action, q.Oral_Medication_administration, q.Perform_hand_hygiene_and_assemble_all_articles, q.Remember_the_6_rights_of_medication, q.Prepare_the_medication, q.Identify_the_patient, q.Explain_the_procedure, q.Make_the_patient, q.Pour_one_drug_at_one_time, q.Give_liquid_medication, q.Remain_with_the_patient, q.Clear_doubts_if_any, q.Document_administration, q.Assess_the_client, q.Perform_hand_hygiene_and_assemble_all_articles_Part2, q.Follow_6_rights_for_any_medication_procedure, q.Select_the_appropriate_syringe, q.Identify_the_patient_either_calling, q.Arrange_atricles_Prepare_and_label_the_medication, q.Select_the_appropriate_syringe_Part2, q.Follow_6_rights_for_any_medication_procedure_Part2, q.Explain_procedure_provide_privacy_don_gloves, q.Expose_injection_site, q.Clean_skin_with_alcohol_swab, q.Hold_skin_firmly, q.Release_the_skin, q.Withdraw_needle_quickly, q.Rotate_the_site_always_among_abdomen_thighs_arms, q.Do_not_recap_the_needle, q.Remove_gloves_and_discard, q.Document_the_site_used_amount_and_type_of_medication, q.Make_the_patient_comfortable_and_Thank_the_patient, q.Replace_the_articles, q.Registered_By);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                int newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Safe_Medication_Administration='1' where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception EE)
            { q.ReturnStatus = 0; }

            // ReturnStatus is 1 only after both the insert and the flag update ran without
            // throwing.
            return q;
        }
        #endregion
        #region Insert_CVC_Care
        /// <summary>
        /// Starts the group of four actions that share Part3_Status: CVC care, tracheostomy care,
        /// NGT feeding and urinary catheter care each add one to it, so an employee who submits all
        /// four once ends at the starting value plus 4.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_CVC_Care")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_CVC_Care(VitalModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                // 19 values bind to @p0 through @p18: the four applicant fields, 14 named
                // checklist steps and Registered_By last.
                MySqlCommand myCommand = new MySqlCommand(" insert into CVC_Care (`Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Verify_patient_identity_using_two_identifiers`,  `Explain_the_procedure_to_the_patient`,`Gather_Equipment`, `Perform_hand_hygiene`,`Prepare_Environment`, `Inspect_Catheter_and_Site`,`Remove_Old_Dressing`,`Cleanse_Insertion_Site`,`Apply_New_Dressing`,`Secure_Catheter`,`Flush_Catheter`,`Document_Procedure`,`Educate_Patient_Caregiver`,`Dispose_of_Equipment`,`Registered_By`,`Registered_Time` ) values ( @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, (Select current_timestamp())) ", Conn);
                AddTextParameters(myCommand, q.Applicant_Name, q.Employee_No, q.Department, q.Designation, q.Verify_patient_identity_using_two_identifiers, q.Explain_the_procedure_to_the_patient, q.Gather_Equipment, q.Perform_hand_hygiene, q.Prepare_Environment, q.Inspect_Catheter_and_Site, q.Remove_Old_Dressing, q.Cleanse_Insertion_Site, q.Apply_New_Dressing, q.Secure_Catheter, q.Flush_Catheter, q.Document_Procedure, q.Educate_Patient_Caregiver, q.Dispose_of_Equipment, q.Registered_By);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                int newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set CVC_Care='1' where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                // Reads Part3_Status under the same rules as the Part2 reads: no matching row
                // keeps the incoming Part3_Status_Count, several rows keep the last one read, and
                // a NULL value throws and yields ReturnStatus 0.
                myCommand = new MySqlCommand("SELECT Part3_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                Conn.Open();
                MySqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    q.Part3_Status_Count = Convert.ToInt32(reader["Part3_Status"].ToString());
                }
                // Worked example: a stored Part3_Status of 0 becomes 1 after this action, and a
                // later tracheostomy submission for the same employee reads 1 and writes 2.
                q.Part3_Status_Count = q.Part3_Status_Count + 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Part3_Status=@p0 where Employee_No=@p1 ", Conn);
                AddTextParameters(myCommand, q.Part3_Status_Count, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception EE)
            { q.ReturnStatus = 0; }

            return q;
        }
        #endregion
        #region Insert_Tracheostomy_Care
        /// <summary>
        /// This action and the two after it store generic Ques1 to QuesN answers rather than named
        /// steps, so each question number's column must stay paired with the model property of the
        /// same number.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Tracheostomy_Care")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Tracheostomy_Care(VitalModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                // 35 values bind to @p0 through @p34: the four applicant fields take @p0 to @p3,
                // Ques1 to Ques30 take @p4 to @p33, and Registered_By takes @p34.
                MySqlCommand myCommand = new MySqlCommand(" insert into Tracheostomy_Care ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Ques15`,`Ques16`, `Ques17`,`Ques18`,`Ques19`,`Ques20`,`Ques21`,`Ques22`,`Ques23`,`Ques24`,`Ques25`,`Ques26`,`Ques27`,`Ques28`,`Ques29`,`Ques30`,`Registered_By`,`Registered_Time` ) values ( @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34, (Select current_timestamp())) ", Conn);
                AddTextParameters(myCommand, q.Applicant_Name, q.Employee_No, q.Department, q.Designation, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14, q.Ques15, q.Ques16, q.Ques17, q.Ques18, q.Ques19, q.Ques20, q.Ques21, q.Ques22, q.Ques23, q.Ques24, q.Ques25, q.Ques26, q.Ques27, q.Ques28, q.Ques29, q.Ques30, q.Registered_By);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                int newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Tracheostomy_Care='1' where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand("SELECT Part3_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                Conn.Open();
                MySqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    q.Part3_Status_Count = Convert.ToInt32(reader["Part3_Status"].ToString());
                }
                q.Part3_Status_Count = q.Part3_Status_Count + 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Part3_Status=@p0 where Employee_No=@p1 ", Conn);
                AddTextParameters(myCommand, q.Part3_Status_Count, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception EE)
            { q.ReturnStatus = 0; }

            return q;
        }
        #endregion
        #region Insert_NGT_Feeding
        /// <summary>
        /// Same flow as the tracheostomy action with 21 questions; it sets the NGT_Feeding flag and
        /// adds one to the shared Part3_Status.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_NGT_Feeding")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_NGT_Feeding(VitalModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                // 26 values bind here: Ques1 to Ques21 take @p4 to @p24 and Registered_By takes
                // @p25.
                MySqlCommand myCommand = new MySqlCommand(" insert into NGT_Feeding ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Ques15`,`Ques16`, `Ques17`,`Ques18`,`Ques19`,`Ques20`,`Ques21`,`Registered_By`,`Registered_Time` ) values ( @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, (Select current_timestamp())) ", Conn);
                AddTextParameters(myCommand, q.Applicant_Name, q.Employee_No, q.Department, q.Designation, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14, q.Ques15, q.Ques16, q.Ques17, q.Ques18, q.Ques19, q.Ques20, q.Ques21, q.Registered_By);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                int newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set NGT_Feeding='1' where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand("SELECT Part3_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                Conn.Open();
                MySqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    q.Part3_Status_Count = Convert.ToInt32(reader["Part3_Status"].ToString());
                }
                q.Part3_Status_Count = q.Part3_Status_Count + 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Part3_Status=@p0 where Employee_No=@p1 ", Conn);
                AddTextParameters(myCommand, q.Part3_Status_Count, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception EE)
            { q.ReturnStatus = 0; }

            return q;
        }
        #endregion
        #region Insert_Urinary_Catheter_Care
        /// <summary>
        /// Same flow with 11 questions; it sets the Urinary_Catheter_Care flag and adds one to the
        /// shared Part3_Status.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Urinary_Catheter_Care")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Urinary_Catheter_Care(VitalModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                // 16 values bind here: Ques1 to Ques11 take @p4 to @p14 and Registered_By takes
                // @p15.
                MySqlCommand myCommand = new MySqlCommand(" insert into Urinary_Catheter_Care ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Registered_By`,`Registered_Time` ) values ( @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, (Select current_timestamp())) ", Conn);
                AddTextParameters(myCommand, q.Applicant_Name, q.Employee_No, q.Department, q.Designation, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Registered_By);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                int newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Urinary_Catheter_Care='1' where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                myCommand = new MySqlCommand("SELECT Part3_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@p0 ", Conn);
                AddTextParameters(myCommand, q.Employee_No);
                Conn.Open();
                MySqlDataReader reader = myCommand.ExecuteReader();
                while (reader.Read())
                {
                    q.Part3_Status_Count = Convert.ToInt32(reader["Part3_Status"].ToString());
                }
                // The value read from the last matching row is raised by one before being written
                // back by the UPDATE below.
                q.Part3_Status_Count = q.Part3_Status_Count + 1;
                Conn.Close();

                myCommand = new MySqlCommand(" Update employee_details_for_crb Set Part3_Status=@p0 where Employee_No=@p1 ", Conn);
                AddTextParameters(myCommand, q.Part3_Status_Count, q.Employee_No);
                myCommand.CommandType = CommandType.Text;
                Conn.Open();
                newRowAffected = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception EE)
            { q.ReturnStatus = 0; }

            return q;
        }
        #endregion

        private static void AddTextParameters(MySqlCommand command, params object[] values)
        {
            // An empty values array adds no parameters; passing fewer values than the SQL has
            // placeholders leaves the higher-numbered placeholders without a parameter.
            for (int i = 0; i < values.Length; i++)
            {
                // Convert.ToString turns a null argument into an empty string, so a missing model
                // field is stored as '' rather than SQL NULL, and numbers such as the status
                // counters are sent as their decimal text.
                command.Parameters.AddWithValue("@p" + i, Convert.ToString(values[i]));
            }
        }
    }
}
