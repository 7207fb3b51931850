-- crb_checklist: the nurses' competency checklists (CRB) and their scorecard (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS crb_checklist;
USE crb_checklist;

-- one row per nurse (filled from outside); each checklist sets its flag to '1', some add 1 to their part's count
CREATE TABLE IF NOT EXISTS employee_details_for_crb (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Applicant_Name VARCHAR(200),
  Employee_No VARCHAR(50),
  Designation VARCHAR(100),
  Contact_No VARCHAR(20),
  Department VARCHAR(100),
  Vitals VARCHAR(50),
  BLS VARCHAR(50),
  Patient_with_breathing_difficulty VARCHAR(50),
  Patient_with_chest_pain VARCHAR(50),
  Patient_with_seizure VARCHAR(50),
  Patient_with_hypoglycemia VARCHAR(50),
  Patient_with_hypothermia VARCHAR(50),
  Patient_with_hyperthermia VARCHAR(50),
  Safe_Medication_Administration VARCHAR(50),
  CVC_Care VARCHAR(50),
  Tracheostomy_Care VARCHAR(50),
  NGT_Feeding VARCHAR(50),
  Urinary_Catheter_Care VARCHAR(50),
  Handling_Defib VARCHAR(50),
  Handling_Infusion_Pump VARCHAR(50),
  Handling_Syringe_Pump VARCHAR(50),
  Handling_Cardiac_Monitor VARCHAR(50),
  Handling_OT_Instruments VARCHAR(50),
  BIPAP_Operation VARCHAR(50),
  Hygienic_Hand_Washing VARCHAR(50),
  PPE VARCHAR(50),
  Removing_PPE VARCHAR(50),
  Bundle_Care VARCHAR(50),
  NSI VARCHAR(50),
  BMW VARCHAR(50),
  Transmission_Based_Precautions VARCHAR(50),
  NABH_JCI_Policies VARCHAR(50),
  IPSG_Goals VARCHAR(50),
  Emergency_Codes VARCHAR(50),
  Nursing_Documentation VARCHAR(50),
  Communication_Attitude VARCHAR(50),
  Part2_Status INT DEFAULT 0,
  Part3_Status INT DEFAULT 0,
  Part4_Status INT DEFAULT 0,
  Part5_Status INT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS handling_defib (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20), `Ques15` VARCHAR(20),
  `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20), `Ques20` VARCHAR(20),
  `Ques21` VARCHAR(20), `Ques22` VARCHAR(20), `Ques23` VARCHAR(20), `Ques24` VARCHAR(20), `Ques25` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS handling_infusion_pump (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20), `Ques15` VARCHAR(20),
  `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20), `Ques20` VARCHAR(20),
  `Ques21` VARCHAR(20), `Ques22` VARCHAR(20), `Ques23` VARCHAR(20), `Ques24` VARCHAR(20), `Ques25` VARCHAR(20),
  `Ques26` VARCHAR(20), `Ques27` VARCHAR(20), `Ques28` VARCHAR(20), `Registered_By` VARCHAR(200),
  `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS handling_syringe_pump (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20), `Ques15` VARCHAR(20),
  `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20), `Ques20` VARCHAR(20),
  `Ques21` VARCHAR(20), `Ques22` VARCHAR(20), `Ques23` VARCHAR(20), `Ques24` VARCHAR(20), `Ques25` VARCHAR(20),
  `Ques26` VARCHAR(20), `Ques27` VARCHAR(20), `Ques28` VARCHAR(20), `Registered_By` VARCHAR(200),
  `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS handling_cardiac_monitor (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20), `Ques15` VARCHAR(20),
  `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20), `Ques20` VARCHAR(20),
  `Ques21` VARCHAR(20), `Ques22` VARCHAR(20), `Ques23` VARCHAR(20), `Ques24` VARCHAR(20), `Ques25` VARCHAR(20),
  `Ques26` VARCHAR(20), `Ques27` VARCHAR(20), `Ques28` VARCHAR(20), `Ques29` VARCHAR(20), `Ques30` VARCHAR(20),
  `Ques31` VARCHAR(20), `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS handling_ot_instruments (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20), `Ques15` VARCHAR(20),
  `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20), `Ques20` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS bipap_operation (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS hygienic_hand_washing (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS ppe (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20), `Ques15` VARCHAR(20),
  `Ques16` VARCHAR(20), `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS patient_with_hypothermia (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Reassure_the_patient` VARCHAR(20), `Confirm_patient_identity` VARCHAR(20),
  `Assess_the_patient_level_of_consciousness` VARCHAR(20), `Ensure_the_patient_airway_is_patent` VARCHAR(20),
  `Assess_breathing_and_ventilation` VARCHAR(20), `Check_circulation` VARCHAR(20),
  `Check_body_temperature` VARCHAR(20), `Transfer_the_patient` VARCHAR(20), `Remove_any_wet_clothing` VARCHAR(20),
  `Insulate_the_patient` VARCHAR(20), `Apply_heat_packs` VARCHAR(20), `Continuously_monitor_vital_signs` VARCHAR(20),
  `mild_hypothermia` VARCHAR(20), `For_moderate_to_severe_hypothermia` VARCHAR(20),
  `Monitor_core_temperature` VARCHAR(20), `Avoid_rapid_rewarming_methods` VARCHAR(20),
  `Monitor_for_signs_of_cardiovascular_instability` VARCHAR(20), `Watch_for_complications` VARCHAR(20),
  `Communicate_effectively` VARCHAR(20), `Document_the_Patient_initial_core_temperature` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS patient_with_hyperthermia (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Reassure_the_patient` VARCHAR(20), `Confirm_patient_identity` VARCHAR(20),
  `Assess_the_patient_level_of_consciousness` VARCHAR(20), `Ensure_the_patient_airway_is_patent` VARCHAR(20),
  `Assess_breathing_and_ventilation` VARCHAR(20), `Check_circulation` VARCHAR(20),
  `Assessment_of_Hyperthermia` VARCHAR(20), `Measure_and_document_the_patient_core_temperature` VARCHAR(20),
  `Inform_to_Duty_medical_officer_immediately` VARCHAR(20), `Administer_medicines_as_per_doctors_order` VARCHAR(20),
  `Remove_unnecessary_clothing` VARCHAR(20), `Passive_Cooling` VARCHAR(20), `Active_Cooling` VARCHAR(20),
  `Offer_cool_fluids` VARCHAR(20), `Continuously_monitor_vital_signs` VARCHAR(20),
  `Consider_using_cooling_blankets` VARCHAR(20), `Administer_intravenous_fluids_as_per_doctors_order` VARCHAR(20),
  `Watch_for_complications` VARCHAR(20), `Reassess_core_temperature` VARCHAR(20),
  `Communicate_effectively` VARCHAR(20), `Document_the_Patient_initial_core_temperature` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS safe_medication_administration (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Demonstrate_the_ability_to_administer_and_monitor_the_patient` VARCHAR(20),
  `Acknowledge_and_Introduction` VARCHAR(20), `Identifying_the_patient` VARCHAR(20),
  `Assess_the_patient_and_Explain_the_procedure` VARCHAR(20), `Check_the_written_Doctors_order` VARCHAR(20),
  `Carry_the_medication_chart` VARCHAR(20), `The_implications_and_action` VARCHAR(20),
  `Oral_Medication_administration` VARCHAR(20), `Perform_hand_hygiene_and_assemble_all_articles` VARCHAR(20),
  `Remember_the_6_rights_of_medication` VARCHAR(20), `Prepare_the_medication` VARCHAR(20),
  `Identify_the_patient` VARCHAR(20), `Explain_the_procedure` VARCHAR(20), `Make_the_patient` VARCHAR(20),
  `Pour_one_drug_at_one_time` VARCHAR(20), `Give_liquid_medication` VARCHAR(20),
  `Remain_with_the_patient` VARCHAR(20), `Clear_doubts_if_any` VARCHAR(20), `Document_administration` VARCHAR(20),
  `Assess_the_client` VARCHAR(20), `Perform_hand_hygiene_and_assemble_all_articles_Part2` VARCHAR(20),
  `Follow_6_rights_for_any_medication_procedure` VARCHAR(20), `Select_the_appropriate_syringe` VARCHAR(20),
  `Identify_the_patient_either_calling` VARCHAR(20), `Arrange_atricles_Prepare_and_label_the_medication` VARCHAR(20),
  `Select_the_appropriate_syringe_Part2` VARCHAR(20),
  `Follow_6_rights_for_any_medication_procedure_Part2` VARCHAR(20),
  `Explain_procedure_provide_privacy_don_gloves` VARCHAR(20), `Expose_injection_site` VARCHAR(20),
  `Clean_skin_with_alcohol_swab` VARCHAR(20), `Hold_skin_firmly` VARCHAR(20), `Release_the_skin` VARCHAR(20),
  `Withdraw_needle_quickly` VARCHAR(20), `Rotate_the_site_always_among_abdomen_thighs_arms` VARCHAR(20),
  `Do_not_recap_the_needle` VARCHAR(20), `Remove_gloves_and_discard` VARCHAR(20),
  `Document_the_site_used_amount_and_type_of_medication` VARCHAR(20),
  `Make_the_patient_comfortable_and_Thank_the_patient` VARCHAR(20), `Replace_the_articles` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS cvc_care (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Verify_patient_identity_using_two_identifiers` VARCHAR(20), `Explain_the_procedure_to_the_patient` VARCHAR(20),
  `Gather_Equipment` VARCHAR(20), `Perform_hand_hygiene` VARCHAR(20), `Prepare_Environment` VARCHAR(20),
  `Inspect_Catheter_and_Site` VARCHAR(20), `Remove_Old_Dressing` VARCHAR(20), `Cleanse_Insertion_Site` VARCHAR(20),
  `Apply_New_Dressing` VARCHAR(20), `Secure_Catheter` VARCHAR(20), `Flush_Catheter` VARCHAR(20),
  `Document_Procedure` VARCHAR(20), `Educate_Patient_Caregiver` VARCHAR(20), `Dispose_of_Equipment` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS tracheostomy_care (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20), `Ques15` VARCHAR(20),
  `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20), `Ques20` VARCHAR(20),
  `Ques21` VARCHAR(20), `Ques22` VARCHAR(20), `Ques23` VARCHAR(20), `Ques24` VARCHAR(20), `Ques25` VARCHAR(20),
  `Ques26` VARCHAR(20), `Ques27` VARCHAR(20), `Ques28` VARCHAR(20), `Ques29` VARCHAR(20), `Ques30` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS ngt_feeding (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20), `Ques15` VARCHAR(20),
  `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20), `Ques20` VARCHAR(20),
  `Ques21` VARCHAR(20), `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS urinary_catheter_care (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20), `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20), `Ques10` VARCHAR(20),
  `Ques11` VARCHAR(20), `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS vitals (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Introduce_yourself_to_the_Patient` VARCHAR(20), `Confirm_Patients_ID` VARCHAR(20),
  `Explain_the_procedure_and_reassure_the_patient` VARCHAR(20), `Get_patients_consent` VARCHAR(20),
  `Wash_hands` VARCHAR(20), `Prepare_the_necessary_materials` VARCHAR(20),
  `Position_the_patient_in_a_sitting_position` VARCHAR(20), `Take_the_digital_thermometer` VARCHAR(20),
  `Place_the_thermometer` VARCHAR(20), `Wipe_the_tip_of_the_thermometer` VARCHAR(20),
  `Put_thermometer_back_in_its_case` VARCHAR(20), `Prepare_the_necessary_materials_HR` VARCHAR(20),
  `If_the_patient_is_anxious` VARCHAR(20), `Position_the_patient_in_a_sitting_position_and_uncover` VARCHAR(20),
  `Procedure_for_Pulse_Rate` VARCHAR(20), `Gently_place_your_two_or_three_fingers` VARCHAR(20),
  `Count_the_beats_for_one_full_minute` VARCHAR(20), `Proceed_with_taking_the_Respiratory_rate` VARCHAR(20),
  `Observe_the_rise` VARCHAR(20), `anxious_Details` VARCHAR(20), `Position_the_patient_in_a_lying_down` VARCHAR(20),
  `Select_an_appropriately_sized_cuff` VARCHAR(20), `Palpate_the_brachial` VARCHAR(20),
  `Slowly_deflate_the_cuff` VARCHAR(20), `Deflate_the_cuff_completely` VARCHAR(20),
  `Place_the_stethoscope` VARCHAR(20), `Re_inflate_cuff` VARCHAR(20),
  `Slowly_deflate_the_cuff_at_a_rate` VARCHAR(20),
  `The_first_sound_indicates_the_systolic_blood_pressure` VARCHAR(20), `The_muffling_and_disappearance` VARCHAR(20),
  `Turn_off_the_mercury_valve` VARCHAR(20), `Berif_about_Pain_assessment_scales` VARCHAR(20),
  `Pain_assessment_and_interpretation` VARCHAR(20), `The_implications_and_action` VARCHAR(20),
  `Was_the_initial_pain_assessment_completed` VARCHAR(20), `Quality_of_pain` VARCHAR(20),
  `Characteristics_of_pain_assessment_done` VARCHAR(20), `Duration_of_pain_assessment_done` VARCHAR(20),
  `Location_of_pain_was_assessed` VARCHAR(20), `Frequency_and_time_of_pain_assessed` VARCHAR(20),
  `Pain_assessment_tool_used_properly` VARCHAR(20), `Did_the_assessment_was_completed` VARCHAR(20),
  `Appropriate_pain_management_techniques` VARCHAR(20),
  `Pain_management_done_by_the_multidisciplinary_team` VARCHAR(20), `Nursing_care_plan` VARCHAR(20),
  `Patient_and_their_family_member_involved` VARCHAR(20), `Time_of_the_treatment_documented` VARCHAR(20),
  `Reassessment_done_within_TAT_of_pain_treatment` VARCHAR(20), `Reassessment_documented` VARCHAR(20),
  `Ensure_that_the_patient_is_comfortable` VARCHAR(20), `Make_explanations_to_the_patient` VARCHAR(20),
  `Remove_the_gloves` VARCHAR(20), `Dispose_waste_material` VARCHAR(20), `Wash_your_hands` VARCHAR(20),
  `Document_the_procedure` VARCHAR(20), `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS bls (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Check_the_patient_surroundings` VARCHAR(20), `Check_the_patient_for_response` VARCHAR(20),
  `If_no_response_Call_for_code_blue` VARCHAR(20), `Check_for_carotid_pulse_respiration_simultaneously` VARCHAR(20),
  `Deliver_30_chest_compressions` VARCHAR(20), `Open_the_airway_by_Head_tilt_chin_lift` VARCHAR(20),
  `Give_2_rescue_breath_by_using_AMBU_bag` VARCHAR(20),
  `Watch_for_chest_rise_if_not_rised_repostion_the_mask` VARCHAR(20), `Deliver_2_ventilations` VARCHAR(20),
  `After_2_minutes_5_cycles_check_for_cartoid_pulse_respiration` VARCHAR(20),
  `If_there_is_presence_of_pulse_respiration_stop_chest_compression` VARCHAR(20),
  `Place_the_patient_in_lateral_position` VARCHAR(20), `Document_the_events` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS patient_with_breathing_difficulty (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Confirm_Patient_identity` VARCHAR(20), `Reassure_the_patient_attenders_to_reduce_the_anxiety` VARCHAR(20),
  `Assess_the_Patient_level_of_consciousness_and_initial_impression` VARCHAR(20), `Assess_ABC` VARCHAR(20),
  `Ensure_the_patient_airway_is_patent` VARCHAR(20), `Assess_breathing` VARCHAR(20),
  `Assess_circulation` VARCHAR(20), `Assess_oxygenation` VARCHAR(20), `Measure_and_record_vital_signs` VARCHAR(20),
  `General_Inspection` VARCHAR(20), `Onset` VARCHAR(20), `Duration` VARCHAR(20), `Progression` VARCHAR(20),
  `Associated_Symptoms` VARCHAR(20), `Triggers` VARCHAR(20), `Past_Medical_History` VARCHAR(20),
  `Medications` VARCHAR(20), `Position_the_patient_in_semi_fowlers_position` VARCHAR(20),
  `Administer_supplemental` VARCHAR(20), `Administer_nebulized_bronchodilators` VARCHAR(20),
  `Corticosteroids` VARCHAR(20), `Monitor_response_to_interventions` VARCHAR(20),
  `Reassess_vital_signs_and_oxygen_saturation` VARCHAR(20),
  `Observe_for_signs_of_clinical_deterioration` VARCHAR(20), `Prepare_for_escalation_of_care_if_needed` VARCHAR(20),
  `Provide_clear_explanations_to_the_patient` VARCHAR(20), `Document_all_assessments` VARCHAR(20),
  `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS patient_with_chest_pain (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Confirm_Patient_identity` VARCHAR(20), `Reassure_the_patient_attenders_to_reduce_the_anxiety` VARCHAR(20),
  `Measure_and_record_vital_signs` VARCHAR(20), `Inform_the_vital_signs_value_to_RMO_immedietely` VARCHAR(20),
  `Provide_comfortable_position` VARCHAR(20), `Onset` VARCHAR(20), `Duration` VARCHAR(20), `Character` VARCHAR(20),
  `Location` VARCHAR(20), `Severity` VARCHAR(20), `Aggravating_Relieving_Factors` VARCHAR(20),
  `Associated_Symptoms` VARCHAR(20), `Past_Medical_History` VARCHAR(20), `Risk_Factors` VARCHAR(20),
  `Take_12_lead_ECG` VARCHAR(20), `Oxygen_Therapy` VARCHAR(20),
  `Consider_administration_of_chewable_aspirin` VARCHAR(20), `Nitroglycerin_Administration` VARCHAR(20),
  `Pain_Management` VARCHAR(20), `Monitor_response_to_interventions` VARCHAR(20),
  `Reevaluate_cardiac_status` VARCHAR(20), `Document_all_assessments` VARCHAR(20), `Registered_By` VARCHAR(200),
  `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS patient_with_seizure (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Reassure_the_patient` VARCHAR(20), `Measure_and_record_vital_signs` VARCHAR(20),
  `Inform_the_vital_signs_value_to_RMO` VARCHAR(20), `Assess_the_safety_of_the_environment` VARCHAR(20),
  `Assess_for_any_signs_of_injury` VARCHAR(20), `Move_nearby_objects` VARCHAR(20),
  `Turn_the_patient_onto_their_side` VARCHAR(20), `Do_not_restrain_the_patient` VARCHAR(20),
  `Note_the_duration_of_the_seizure` VARCHAR(20), `Observe_the_type_of_movements` VARCHAR(20),
  `Monitor_for_any_changes_in_consciousness_or_awareness` VARCHAR(20),
  `Do_not_place_anything_in_the_patient_mouth` VARCHAR(20),
  `Provide_reassurance_to_the_patient_and_bystanders` VARCHAR(20), `Maintain_continuous_monitoring` VARCHAR(20),
  `Be_prepared_for_a_postictal_phase` VARCHAR(20), `Offer_emotional_support` VARCHAR(20),
  `Administer_rescue_medications_as_prescribed` VARCHAR(20),
  `Document_the_details_of_the_seizure_episode` VARCHAR(20), `Registered_By` VARCHAR(200),
  `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS patient_with_hypoglycemia (
  `Applicant_Name` VARCHAR(200), `Employee_No` VARCHAR(50), `Department` VARCHAR(200), `Designation` VARCHAR(200),
  `Reassure_the_patient` VARCHAR(20), `Confirm_patient_identity` VARCHAR(20),
  `Assess_the_patient_level_of_consciousness` VARCHAR(20), `Ensure_the_patient_airway_is_patent` VARCHAR(20),
  `Assess_breathing_and_ventilation` VARCHAR(20), `Check_circulation` VARCHAR(20),
  `Enquire_about_symptoms` VARCHAR(20), `Perform_a_fingerstick_blood_glucose_measurement` VARCHAR(20),
  `Confirm_hypoglycemia` VARCHAR(20), `Oral_Carbohydrate` VARCHAR(20), `Intravenous_Dextrose` VARCHAR(20),
  `Recheck_blood_glucose_level` VARCHAR(20), `Monitor_the_patient` VARCHAR(20), `Assess_for_signs` VARCHAR(20),
  `Identify_and_address_the_underlying_cause_of_hypoglycemia` VARCHAR(20), `Educate_the_patient` VARCHAR(20),
  `Communicate_effectively` VARCHAR(20), `Document_the_blood_glucose_levels` VARCHAR(20),
  `Determine_if_further_medical_evaluation` VARCHAR(20), `Registered_By` VARCHAR(200), `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS nursing_documentation (
  `Applicant_Name` VARCHAR(200),
  `Employee_No` VARCHAR(50),
  `Department` VARCHAR(200),
  `Designation` VARCHAR(200),
  `Per` VARCHAR(20),
  `Registered_By` VARCHAR(200),
  `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS communication_attitude (
  `Applicant_Name` VARCHAR(200),
  `Employee_No` VARCHAR(50),
  `Department` VARCHAR(200),
  `Designation` VARCHAR(200),
  `Per` VARCHAR(20),
  `Registered_By` VARCHAR(200),
  `Registered_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS emergency_codes (
  `Employee_No` VARCHAR(50), `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20),
  `Ques5` VARCHAR(20), `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS ipsg_goals (
  `Employee_No` VARCHAR(50),
  `Ques1` VARCHAR(20),
  `Ques2` VARCHAR(20),
  `Ques3` VARCHAR(20),
  `Ques4` VARCHAR(20),
  `Ques5` VARCHAR(20),
  `Ques6` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS nabh_jci_policies (
  `Employee_No` VARCHAR(50), `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20),
  `Ques5` VARCHAR(20), `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20),
  `Ques10` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS transmission_based_precautions (
  `Employee_No` VARCHAR(50), `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20),
  `Ques5` VARCHAR(20), `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20),
  `Ques10` VARCHAR(20), `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20),
  `Ques15` VARCHAR(20), `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20),
  `Ques20` VARCHAR(20), `Ques21` VARCHAR(20), `Ques22` VARCHAR(20), `Ques23` VARCHAR(20), `Ques24` VARCHAR(20),
  `Ques25` VARCHAR(20), `Ques26` VARCHAR(20), `Ques27` VARCHAR(20), `Ques28` VARCHAR(20), `Ques29` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS bmw (
  `Employee_No` VARCHAR(50),
  `Ques1` VARCHAR(20),
  `Ques2` VARCHAR(20),
  `Ques3` VARCHAR(20),
  `Ques4` VARCHAR(20),
  `Ques5` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS nsi (
  `Employee_No` VARCHAR(50), `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20),
  `Ques5` VARCHAR(20), `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20),
  `Ques10` VARCHAR(20), `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20),
  `Ques15` VARCHAR(20), `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20),
  `Ques20` VARCHAR(20), `Ques21` VARCHAR(20), `Ques22` VARCHAR(20), `Ques23` VARCHAR(20), `Ques24` VARCHAR(20),
  `Ques25` VARCHAR(20), `Ques26` VARCHAR(20), `Ques27` VARCHAR(20), `Ques28` VARCHAR(20), `Ques29` VARCHAR(20),
  `Ques30` VARCHAR(20), `Ques31` VARCHAR(20), `Ques32` VARCHAR(20), `Ques33` VARCHAR(20), `Ques34` VARCHAR(20),
  `Ques35` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS bundle_care (
  `Employee_No` VARCHAR(50), `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20),
  `Ques5` VARCHAR(20), `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20),
  `Ques10` VARCHAR(20), `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20),
  `Ques15` VARCHAR(20), `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20),
  `Ques20` VARCHAR(20), `Ques21` VARCHAR(20), `Ques22` VARCHAR(20), `Ques23` VARCHAR(20), `Ques24` VARCHAR(20),
  `Ques25` VARCHAR(20), `Ques26` VARCHAR(20), `Ques27` VARCHAR(20), `Ques28` VARCHAR(20), `Ques29` VARCHAR(20),
  `Ques30` VARCHAR(20), `Ques31` VARCHAR(20), `Ques32` VARCHAR(20), `Ques33` VARCHAR(20), `Ques34` VARCHAR(20),
  `Ques35` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS removing_ppe (
  `Employee_No` VARCHAR(50), `Ques1` VARCHAR(20), `Ques2` VARCHAR(20), `Ques3` VARCHAR(20), `Ques4` VARCHAR(20),
  `Ques5` VARCHAR(20), `Ques6` VARCHAR(20), `Ques7` VARCHAR(20), `Ques8` VARCHAR(20), `Ques9` VARCHAR(20),
  `Ques10` VARCHAR(20), `Ques11` VARCHAR(20), `Ques12` VARCHAR(20), `Ques13` VARCHAR(20), `Ques14` VARCHAR(20),
  `Ques15` VARCHAR(20), `Ques16` VARCHAR(20), `Ques17` VARCHAR(20), `Ques18` VARCHAR(20), `Ques19` VARCHAR(20),
  `Ques20` VARCHAR(20), `Ques21` VARCHAR(20)
);
