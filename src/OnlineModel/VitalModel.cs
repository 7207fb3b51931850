/*
 * Holds one assessment record as a flat set of public auto-properties with no logic. It has
 * identity strings for the applicant, one string per named checklist step, and thirty-five
 * numbered Ques strings. It also has per-topic Count, Per and Status figures grouped under Parts 2
 * to 5, plus nursing documentation, communication, overall results and per-part registration
 * details. An instance is filled and read field by field. Nothing in it validates a value, links
 * two fields or computes one figure from another, so every total and status holds only what a
 * caller assigns.
 */
namespace OnlineModel
{
   /// <summary>
   /// There is no constructor or method, so a new instance has every int and double at 0 and every
   /// string at null; a 0 figure therefore reads the same whether it was scored as zero or never
   /// set.
   /// </summary>
   public class VitalModel
    {
        /// <summary>
        /// SNo and the Sno below differ only in letter case, and C# treats them as two separate
        /// properties, so a value set on one is never visible through the other and each must be
        /// set and read by its exact casing.
        /// </summary>
        public int SNo { get; set; }

        public int Sno { get; set; }
        /// <summary>
        /// Applicant_Name, Employee_No, Department and Designation are plain strings with no format
        /// rule; Employee_No being text means leading zeros or letters are kept exactly as
        /// assigned.
        /// </summary>
        public string Applicant_Name { get; set; }
        public string Employee_No { get; set; }
        public string Department { get; set; }
        public string Designation { get; set; }            
     
            /// <summary>
            /// From here each checklist step is a string property named after the step; the class
            /// stores whatever text is assigned and neither checks it against a fixed set of
            /// answers nor counts it toward any total.
            /// </summary>
            public string Introduce_yourself_to_the_Patient
            { get; set; }
            public string Confirm_Patients_ID
            { get; set; }
            public string Explain_the_procedure_and_reassure_the_patient
            { get; set; }
            public string Get_patients_consent
            { get; set; }
            public string Wash_hands
            { get; set; }
            public string Prepare_the_necessary_materials
            { get; set; }
            public string Position_the_patient_in_a_sitting_position
            { get; set; }
            public string Take_the_digital_thermometer
            { get; set; }
            public string Place_the_thermometer
            { get; set; }
            public string Wipe_the_tip_of_the_thermometer
            { get; set; }
            public string Put_thermometer_back_in_its_case
            { get; set; }
            /// <summary>
            /// The _HR suffix is all that separates this name from Prepare_the_necessary_materials
            /// above; the two hold separate values, and dropping the suffix would stop the class
            /// compiling as a duplicate member.
            /// </summary>
            public string Prepare_the_necessary_materials_HR
            { get; set; }
            public string If_the_patient_is_anxious
            { get; set; }
            /// <summary>
            /// Differs from Position_the_patient_in_a_sitting_position only by its _and_uncover
            /// ending, so the two are set and read independently.
            /// </summary>
            public string Position_the_patient_in_a_sitting_position_and_uncover
            { get; set; }
            public string Procedure_for_Pulse_Rate
            { get; set; }
            public string Gently_place_your_two_or_three_fingers
            { get; set; }
            public string Count_the_beats_for_one_full_minute
            { get; set; }
            public string Proceed_with_taking_the_Respiratory_rate
            { get; set; }
            public string Observe_the_rise
            { get; set; }
            /// <summary>
            /// anxious_Details starts in lower case unlike its neighbours; it is still an ordinary
            /// string property and must be referred to by that exact spelling.
            /// </summary>
            public string anxious_Details
            { get; set; }
            public string Position_the_patient_in_a_lying_down
            { get; set; }
            public string Select_an_appropriately_sized_cuff
            { get; set; }
            public string Palpate_the_brachial
            { get; set; }
            public string Slowly_deflate_the_cuff
            { get; set; }
            public string Deflate_the_cuff_completely
            { get; set; }
            public string Place_the_stethoscope
            { get; set; }
            public string Re_inflate_cuff
            { get; set; }
            /// <summary>
            /// Slowly_deflate_the_cuff_at_a_rate is a separate member from Slowly_deflate_the_cuff
            /// above, so each keeps its own value.
            /// </summary>
            public string Slowly_deflate_the_cuff_at_a_rate
            { get; set; }
            public string The_first_sound_indicates_the_systolic_blood_pressure
            { get; set; }
            public string The_muffling_and_disappearance
            { get; set; }
            public string Turn_off_the_mercury_valve
            { get; set; }
            /// <summary>
            /// The member is spelled Berif, and any code or name-based mapping that refers to it
            /// must use that spelling; renaming it changes the name for every user of the class.
            /// </summary>
            public string Berif_about_Pain_assessment_scales
            { get; set; }
            public string Pain_assessment_and_interpretation
            { get; set; }
            public string The_implications_and_action
            { get; set; }
            public string Was_the_initial_pain_assessment_completed
            { get; set; }
            public string Quality_of_pain
            { get; set; }
            public string Characteristics_of_pain_assessment_done
            { get; set; }
            public string Duration_of_pain_assessment_done
            { get; set; }
            public string Location_of_pain_was_assessed
            { get; set; }
            public string Frequency_and_time_of_pain_assessed
            { get; set; }
            public string Pain_assessment_tool_used_properly
            { get; set; }
            public string Did_the_assessment_was_completed
            { get; set; }
            public string Appropriate_pain_management_techniques
            { get; set; }
            public string Pain_management_done_by_the_multidisciplinary_team
            { get; set; }
            public string Nursing_care_plan
            { get; set; }
            public string Patient_and_their_family_member_involved
            { get; set; }
            public string Time_of_the_treatment_documented
            { get; set; }
            public string Reassessment_done_within_TAT_of_pain_treatment
            { get; set; }
            public string Reassessment_documented
            { get; set; }
            public string Ensure_that_the_patient_is_comfortable
            { get; set; }
            public string Make_explanations_to_the_patient
            { get; set; }
            public string Remove_the_gloves
            { get; set; }
            public string Dispose_waste_material
            { get; set; }
            /// <summary>
            /// Wash_your_hands is stored apart from Wash_hands near the top, so recording one
            /// leaves the other null.
            /// </summary>
            public string Wash_your_hands
            { get; set; }
            public string Document_the_procedure
            { get; set; }
            /// <summary>
            /// Registered_By is a single string distinct from Part1_Registered_By through
            /// Part4_Registered_By at the end; setting it fills none of those.
            /// </summary>
            public string Registered_By
            { get; set; }
            /// <summary>
            /// ReturnStatus is an int placed among the checklist strings; the class attaches no
            /// meaning to it, and it reads 0 until assigned.
            /// </summary>
            public int ReturnStatus { get; set; }
            /// <summary>
            /// A second run of checklist steps begins here; like the first run, these are free-text
            /// strings where null means not yet set.
            /// </summary>
            public string Check_the_patient_surroundings
            { get; set; }
            public string Check_the_patient_for_response
            { get; set; }
            public string If_no_response_Call_for_code_blue
            { get; set; }
            public string Check_for_carotid_pulse_respiration_simultaneously
            { get; set; }
            public string Deliver_30_chest_compressions
            { get; set; }
            public string Open_the_airway_by_Head_tilt_chin_lift
            { get; set; }
            public string Give_2_rescue_breath_by_using_AMBU_bag
            { get; set; }
            public string Watch_for_chest_rise_if_not_rised_repostion_the_mask
            { get; set; }
            public string Deliver_2_ventilations
            { get; set; }
            public string After_2_minutes_5_cycles_check_for_cartoid_pulse_respiration
            { get; set; }
            public string If_there_is_presence_of_pulse_respiration_stop_chest_compression
            { get; set; }
            public string Place_the_patient_in_lateral_position
            { get; set; }
            /// <summary>
            /// Confirm_Patient_identity, Confirm_Patients_ID above, and Identify_the_patient,
            /// Identifying_the_patient, Identify_the_patient_either_calling and
            /// Verify_patient_identity_using_two_identifiers below are six separate strings that
            /// the class never links.
            /// </summary>
            public string Confirm_Patient_identity
            { get; set; }
            public string Reassure_the_patient_attenders_to_reduce_the_anxiety
            { get; set; }
            public string Assess_the_Patient_level_of_consciousness_and_initial_impression
            { get; set; }
            public string Assess_ABC
            { get; set; }
            public string Ensure_the_patient_airway_is_patent
            { get; set; }
            public string Assess_breathing
            { get; set; }
            public string Assess_circulation
            { get; set; }
            public string Assess_oxygenation
            { get; set; }
            public string Measure_and_record_vital_signs
            { get; set; }
            public string General_Inspection
            { get; set; }
            public string Onset
            { get; set; }
            public string Duration
            { get; set; }
            public string Progression
            { get; set; }
            public string Associated_Symptoms
            { get; set; }
            public string Triggers
            { get; set; }
            public string Past_Medical_History
            { get; set; }
            public string Medications
            { get; set; }
            public string Position_the_patient_in_semi_fowlers_position
            { get; set; }
            public string Administer_supplemental
            { get; set; }
            public string Administer_nebulized_bronchodilators
            { get; set; }
            public string Corticosteroids
            { get; set; }
            public string Monitor_response_to_interventions
            { get; set; }
            public string Reassess_vital_signs_and_oxygen_saturation
            { get; set; }
            public string Observe_for_signs_of_clinical_deterioration
            { get; set; }
            public string Prepare_for_escalation_of_care_if_needed
            { get; set; }
            public string Provide_clear_explanations_to_the_patient
            { get; set; }
            public string Document_all_assessments
            { get; set; }
            /// <summary>
            /// This name and the shorter Inform_the_vital_signs_value_to_RMO further down are
            /// distinct members, spelling included, so each keeps its own answer.
            /// </summary>
            public string Inform_the_vital_signs_value_to_RMO_immedietely
            { get; set; }
            public string Provide_comfortable_position
            { get; set; }
            public string Character
            { get; set; }
            public string Location
            { get; set; }
            public string Severity
            { get; set; }
            public string Aggravating_Relieving_Factors
            { get; set; }
            public string Risk_Factors
            { get; set; }
            public string Take_12_lead_ECG
            { get; set; }
            public string Oxygen_Therapy
            { get; set; }
            public string Consider_administration_of_chewable_aspirin
            { get; set; }
            public string Nitroglycerin_Administration
            { get; set; }
            public string Pain_Management
            { get; set; }
            public string Reevaluate_cardiac_status
            { get; set; }
            public string Reassure_the_patient
            { get; set; }
            public string Inform_the_vital_signs_value_to_RMO
            { get; set; }
            public string Assess_the_safety_of_the_environment
            { get; set; }
            public string Assess_for_any_signs_of_injury
            { get; set; }
            public string Move_nearby_objects
            { get; set; }
            public string Turn_the_patient_onto_their_side
            { get; set; }
            public string Do_not_restrain_the_patient
            { get; set; }
            public string Note_the_duration_of_the_seizure
            { get; set; }
            public string Observe_the_type_of_movements
            { get; set; }
            public string Monitor_for_any_changes_in_consciousness_or_awareness
            { get; set; }
            public string Do_not_place_anything_in_the_patient_mouth
            { get; set; }
            public string Provide_reassurance_to_the_patient_and_bystanders
            { get; set; }
            public string Maintain_continuous_monitoring
            { get; set; }
            public string Be_prepared_for_a_postictal_phase
            { get; set; }
            public string Offer_emotional_support
            { get; set; }
            public string Administer_rescue_medications_as_prescribed
            { get; set; }
            public string Document_the_details_of_the_seizure_episode
            { get; set; }
            public string Assess_the_patient_level_of_consciousness
            { get; set; }
            public string Assess_breathing_and_ventilation
            { get; set; }
            public string Check_circulation
            { get; set; }
            public string Enquire_about_symptoms
            { get; set; }
            public string Perform_a_fingerstick_blood_glucose_measurement
            { get; set; }
            public string Confirm_hypoglycemia
            { get; set; }
            public string Oral_Carbohydrate
            { get; set; }
            public string Intravenous_Dextrose
            { get; set; }
            public string Recheck_blood_glucose_level
            { get; set; }
            public string Monitor_the_patient
            { get; set; }
            public string Assess_for_signs
            { get; set; }
            public string Identify_and_address_the_underlying_cause_of_hypoglycemia
            { get; set; }
            public string Educate_the_patient
            { get; set; }
            public string Communicate_effectively
            { get; set; }
            public string Document_the_blood_glucose_levels
            { get; set; }
            public string Determine_if_further_medical_evaluation
            { get; set; }
            public string Check_body_temperature
            { get; set; }
            public string Transfer_the_patient
            { get; set; }
            public string Remove_any_wet_clothing
            { get; set; }
            public string Insulate_the_patient
            { get; set; }
            public string Apply_heat_packs
            { get; set; }
            public string Continuously_monitor_vital_signs
            { get; set; }
            public string mild_hypothermia
            { get; set; }
            public string For_moderate_to_severe_hypothermia
            { get; set; }
            public string Monitor_core_temperature
            { get; set; }
            public string Avoid_rapid_rewarming_methods
            { get; set; }
            public string Monitor_for_signs_of_cardiovascular_instability
            { get; set; }
            public string Watch_for_complications
            { get; set; }
            public string Document_the_Patient_initial_core_temperature
            { get; set; }
            public string Assessment_of_Hyperthermia
            { get; set; }
            public string Measure_and_document_the_patient_core_temperature
            { get; set; }
            public string Inform_to_Duty_medical_officer_immediately
            { get; set; }
            public string Administer_medicines_as_per_doctors_order
            { get; set; }
            public string Remove_unnecessary_clothing
            { get; set; }
            public string Passive_Cooling
            { get; set; }
            public string Active_Cooling
            { get; set; }
            public string Offer_cool_fluids
            { get; set; }
            public string Consider_using_cooling_blankets
            { get; set; }
            public string Administer_intravenous_fluids_as_per_doctors_order
            { get; set; }
            public string Reassess_core_temperature
            { get; set; }
            public string Demonstrate_the_ability_to_administer_and_monitor_the_patient
            { get; set; }
            public string Acknowledge_and_Introduction
            { get; set; }
            public string Identifying_the_patient
            { get; set; }
            public string Assess_the_patient_and_Explain_the_procedure
            { get; set; }
            public string Check_the_written_Doctors_order
            { get; set; }
            public string Carry_the_medication_chart
            { get; set; }
            public string Oral_Medication_administration
            { get; set; }
            public string Perform_hand_hygiene_and_assemble_all_articles
            { get; set; }
            /// <summary>
            /// Remember_the_6_rights_of_medication, Follow_6_rights_for_any_medication_procedure
            /// and its _Part2 twin are three independent strings.
            /// </summary>
            public string Remember_the_6_rights_of_medication
            { get; set; }
            public string Prepare_the_medication
            { get; set; }
            public string Identify_the_patient
            { get; set; }
            public string Explain_the_procedure
            { get; set; }
            public string Make_the_patient
            { get; set; }
            public string Pour_one_drug_at_one_time
            { get; set; }
            public string Give_liquid_medication
            { get; set; }
            public string Remain_with_the_patient
            { get; set; }
            public string Clear_doubts_if_any
            { get; set; }
            public string Document_administration
            { get; set; }
            public string Assess_the_client
            { get; set; }
            /// <summary>
            /// The _Part2 suffix here, on Select_the_appropriate_syringe_Part2 and on
            /// Follow_6_rights_for_any_medication_procedure_Part2 is the only thing separating each
            /// from its unsuffixed twin, and the compiler requires those names to stay unique.
            /// </summary>
            public string Perform_hand_hygiene_and_assemble_all_articles_Part2
            { get; set; }
            public string Follow_6_rights_for_any_medication_procedure
            { get; set; }
            public string Select_the_appropriate_syringe
            { get; set; }        
            public string Identify_the_patient_either_calling
            { get; set; }
            /// <summary>
            /// The name is spelled atricles, and references by name must match that spelling
            /// exactly.
            /// </summary>
            public string Arrange_atricles_Prepare_and_label_the_medication
            { get; set; }
            public string Select_the_appropriate_syringe_Part2
            { get; set; }
            public string Follow_6_rights_for_any_medication_procedure_Part2
            { get; set; }
            public string Explain_procedure_provide_privacy_don_gloves
            { get; set; }
            public string Expose_injection_site
            { get; set; }
            public string Clean_skin_with_alcohol_swab
            { get; set; }
            public string Hold_skin_firmly
            { get; set; }
            public string Release_the_skin
            { get; set; }
            public string Withdraw_needle_quickly
            { get; set; }
            public string Rotate_the_site_always_among_abdomen_thighs_arms
            { get; set; }
            public string Do_not_recap_the_needle
            { get; set; }
            /// <summary>
            /// Remove_gloves_and_discard is separate from Remove_the_gloves earlier, and
            /// Document_Procedure below is separate from Document_the_procedure; the names differ
            /// beyond case, so each stores its own value.
            /// </summary>
            public string Remove_gloves_and_discard
            { get; set; }
            public string Document_the_site_used_amount_and_type_of_medication
            { get; set; }
            public string Make_the_patient_comfortable_and_Thank_the_patient
            { get; set; }
            public string Replace_the_articles
            { get; set; }
            public string Verify_patient_identity_using_two_identifiers
            { get; set; }
            public string Explain_the_procedure_to_the_patient
            { get; set; }
            public string Gather_Equipment
            { get; set; }
            public string Perform_hand_hygiene
            { get; set; }
            public string Prepare_Environment
            { get; set; }
            public string Inspect_Catheter_and_Site
            { get; set; }
            public string Remove_Old_Dressing
            { get; set; }
            public string Cleanse_Insertion_Site
            { get; set; }
            public string Apply_New_Dressing
            { get; set; }
            public string Secure_Catheter
            { get; set; }
            public string Flush_Catheter
            { get; set; }
            public string Document_Procedure
            { get; set; }
            public string Educate_Patient_Caregiver
            { get; set; }
            public string Dispose_of_Equipment
            { get; set; }
            /// <summary>
            /// Ques1 to Ques35 are thirty-five numbered string slots; nothing in this class maps a
            /// number to a question, so their meaning and order come only from whoever fills them.
            /// </summary>
            public string Ques1 { get; set; }
            public string Ques2 { get; set; }
            public string Ques3 { get; set; }
            public string Ques4 { get; set; }
            public string Ques5 { get; set; }
            public string Ques6 { get; set; }
            public string Ques7 { get; set; }
            public string Ques8 { get; set; }
            public string Ques9 { get; set; }
            public string Ques10 { get; set; }
            public string Ques11 { get; set; }
            public string Ques12 { get; set; }
            public string Ques13 { get; set; }
            public string Ques14 { get; set; }
            public string Ques15 { get; set; }
            public string Ques16 { get; set; }
            public string Ques17 { get; set; }
            public string Ques18 { get; set; }
            public string Ques19 { get; set; }
            public string Ques20 { get; set; }
            public string Ques21 { get; set; }
            public string Ques22 { get; set; }
            public string Ques23 { get; set; }
            public string Ques24 { get; set; }
            public string Ques25 { get; set; }
            public string Ques26 { get; set; }
            public string Ques27 { get; set; }
            public string Ques28 { get; set; }
            public string Ques29 { get; set; }
            public string Ques30 { get; set; }
            public string Ques31 { get; set; }
            public string Ques32 { get; set; }
            public string Ques33 { get; set; }
            public string Ques34 { get; set; }
            public string Ques35 { get; set; }
           
            /// <summary>
            /// Per is a string, whereas every topic-level _Per property below is a double, so it
            /// holds text exactly as given rather than a number that can be summed or compared.
            /// </summary>
            public string Per { get; set; }
            //PART 5

            public int Emergency_Codes_Count { get; set; }
            /// <summary>
            /// Emergency_Codes_Per pairs with the int Emergency_Codes_Count just above and the
            /// Status string below; all ten Part 5 topics repeat this Count, Per, Status triple,
            /// and since nothing derives one from another, a caller has to keep the three
            /// consistent.
            /// </summary>
            public double Emergency_Codes_Per { get; set; }
            public string Emergency_Codes_Status { get; set; }
            public int IPSG_Goals_Count { get; set; }
            public double IPSG_Goals_Per { get; set; }
            public string IPSG_Goals_Status { get; set; }
            public int NABH_JCI_Policies_Count { get; set; }
            public double NABH_JCI_Policies_Per { get; set; }
            public string NABH_JCI_Policies_Status { get; set; }
            public int Transmission_Based_Precautions_Count { get; set; }
            public double Transmission_Based_Precautions_Per { get; set; }
            public string Transmission_Based_Precautions_Status { get; set; }
            public int BMW_Count { get; set; }
            public double BMW_Per { get; set; }
            public string BMW_Status { get; set; }
            public int NSI_Count { get; set; }
            public double NSI_Per { get; set; }
            public string NSI_Status { get; set; }
            public int Bundle_Care_Count { get; set; }
            public double Bundle_Care_Per { get; set; }
            public string Bundle_Care_Status { get; set; }
            public int Removing_PPE_Count { get; set; }
            public double Removing_PPE_Per { get; set; }
            public string Removing_PPE_Status { get; set; }
            public int PPE_Count { get; set; }
            public double PPE_Per { get; set; }
            public string PPE_Status { get; set; }
            public int Hygienic_Hand_Washing_Count { get; set; }
            public double Hygienic_Hand_Washing_Per { get; set; }
            public string Hygienic_Hand_Washing_Status { get; set; }
            /// <summary>
            /// Part5_Count is a double, though the ten topic counts above are ints, so it can carry
            /// a fractional value that none of them can.
            /// </summary>
            public double Part5_Count { get; set; }
            public string Part5_Status { get; set; }
            
            // PART 4

            public int Bipap_Operation_Count { get; set; }
            /// <summary>
            /// The six Part 4 topics carry only Count and Per; Part4_Status is the only status
            /// string for this part.
            /// </summary>
            public double Bipap_Operation_Per { get; set; }
            public int Handling_OT_Instruments_Count { get; set; }
            public double Handling_OT_Instruments_Per { get; set; }
            public int Handling_Cardiac_Monitor_Count { get; set; }
            public double Handling_Cardiac_Monitor_Per { get; set; }
            public int Handling_Syringe_Pump_Count { get; set; }
            public double Handling_Syringe_Pump_Per { get; set; }
            public int Handling_Infusion_Pump_Count { get; set; }
            public double Handling_Infusion_Pump_Per { get; set; }
            public int Handling_Defib_Count { get; set; }
            public double Handling_Defib_Per { get; set; }
            /// <summary>
            /// Part4_Count is a double like Part5_Count, while the six topic counts it sits beside
            /// are ints.
            /// </summary>
            public double Part4_Count { get; set; }
            public string Part4_Status { get; set; }
            
            // PART 3

            public int Urinary_Catheter_Care_Count { get; set; }
            /// <summary>
            /// Part 3 has five topics with the same Count and Per shape as Part 4, and again a
            /// single status for the whole part.
            /// </summary>
            public double Urinary_Catheter_Care_Per { get; set; }
            public int NGT_Feeding_Count { get; set; }
            public double NGT_Feeding_Per { get; set; }
            public int Tracheostomy_Care_Count { get; set; }
            public double Tracheostomy_Care_Per { get; set; }
            public int CVC_Care_Count { get; set; }
            public double CVC_Care_Per { get; set; }
            public int Safe_Medication_Administration_Count { get; set; }
            public double Safe_Medication_Administration_Per { get; set; }
            public double Part3_Count { get; set; }
            public string Part3_Status { get; set; }
            //PART 2
            public int Patient_with_Hyperthermia_Count { get; set; }
            /// <summary>
            /// Part 2 lists six patient scenarios, BLS and Vitals, each with Count and Per; of
            /// these, only Vitals also has its own Status string.
            /// </summary>
            public double Patient_with_Hyperthermia_Per { get; set; }
            public int Patient_with_Hypothermia_Count { get; set; }
            public double Patient_with_Hypothermia_Per { get; set; }
            public int Patient_with_Hypoglycemia_Count { get; set; }
            public double Patient_with_Hypoglycemia_Per { get; set; }
            public int Patient_with_Seizure_Count { get; set; }
            public double Patient_with_Seizure_Per { get; set; }
            public int Patient_with_Chest_Pain_Count { get; set; }
            public double Patient_with_Chest_Pain_Per { get; set; }
            public int Patient_with_Breathing_Difficulty_Count { get; set; }
            public double Patient_with_Breathing_Difficulty_Per { get; set; }
            public int BLS_Count { get; set; }
            public double BLS_Per { get; set; }
            public int Vitals_Count { get; set; }
            public double Vitals_Per { get; set; }
            public string Vitals_Status { get; set; }
            public double Part2_Count { get; set; }
            public string Part2_Status { get; set; }
            /// <summary>
            /// Part2_Status_Count through Part5_Status_Count are ints stored apart from the double
            /// Part2_Count to Part5_Count fields; despite the similar names, setting one series
            /// leaves the other unchanged.
            /// </summary>
            public int Part2_Status_Count { get; set; }
            public int Part3_Status_Count { get; set; }
            public int Part4_Status_Count { get; set; }
            public int Part5_Status_Count { get; set; }           
           
            //Nursing Documentation 
            public int Nursing_Documentation_Count { get; set; }
            /// <summary>
            /// Nursing documentation sits outside the numbered parts but uses the same int Count,
            /// double Per and string Status triple as the Part 5 topics.
            /// </summary>
            public double Nursing_Documentation_Per { get; set; }
            public string Nursing_Documentation_Status { get; set; }
           
            //Communication and Attitude
            public int Communication_Attitude_Count { get; set; }
            /// <summary>
            /// Communication and attitude follow the same triple, independent of every part figure.
            /// </summary>
            public double Communication_Attitude_Per { get; set; }
            public string Communication_Attitude_Status { get; set; }
          
            //Over All Performance

            public double Over_All_Per { get; set; }
            /// <summary>
            /// Over_All has only Per and Status; the class does not compute Over_All_Per from the
            /// part or topic figures, so it holds only what is assigned.
            /// </summary>
            public string Over_All_Status { get; set; }
            public string Part1_Registered_By { get; set; }
            /// <summary>
            /// Registration dates are strings rather than DateTime, so any text is accepted with no
            /// parsing; the members are spelled Registred, and pairs exist for Part1 to Part4.
            /// </summary>
            public string Part1_Registred_Date { get; set; }
            public string Part2_Registered_By { get; set; }
            public string Part2_Registred_Date { get; set; }
            public string Part3_Registered_By { get; set; }
            public string Part3_Registred_Date { get; set; }
            public string Part4_Registered_By { get; set; }
            public string Part4_Registred_Date { get; set; }
            /// <summary>
            /// Document_the_events is one more free-text string, placed after the registration
            /// fields but otherwise like the checklist steps.
            /// </summary>
            public string Document_the_events { get; set; }
    }
}
