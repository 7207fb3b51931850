/*
 * Carries values for many separate screens in one flat object: hall bookings and their item rows,
 * mail and acknowledgement details, visit counts, surgery outcome entries, vehicle passes,
 * checklists with companion path values, service tariff columns, patient details, medication-audit
 * tallies and upload details. Every member is a public auto-property except HallBookingItemList,
 * which is a public field holding HallBookingSubModel rows. There are no methods, so nothing is
 * computed, validated or copied between members: strings start as null, ints as 0, the bool as
 * false and the DateTime members as DateTime.MinValue. Json.NET reads and writes most members
 * under their declared names, but members marked JsonProperty use the given key instead, and
 * several of those keys contain spaces.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace OnlineModel
{
   /// <summary>
   /// Callers fill only the members their screen uses and leave the rest at their defaults, so an
   /// unset string reaches JSON as null and an unset int as 0.
   /// </summary>
   public class HallBookingModel
    {
        /// <summary>
        /// The item and service names come in several suffixed variants, and each is a separate
        /// slot. Setting Service_Name, for example, leaves Service_Name_Malar, Service_Name_Fortis,
        /// Service_Name_Lanratra and Service_Name_Quametro untouched.
        /// </summary>
        public string Item_Code_Quametro { get; set; }
        public string Item_Name_Quametro { get; set; }
        public string Lanratra_Billing_Class_Name { get; set; }
        public string Service_Name_Lanratra { get; set; }
        public string Service_Name_Quametro { get; set; }
        /// <summary>
        /// A row number that reads 0 until a caller sets it. An incoming JSON null for it makes
        /// Json.NET throw, because int cannot hold null.
        /// </summary>
        public int SNo { get; set; }
        public string Item_Details { get; set; }
        public string Booking_ID { get; set; }
        /// <summary>
        /// Stored as text and never parsed here, so a non-numeric value passes through unchanged.
        /// RecordCount below is the int-typed count.
        /// </summary>
        public string Count { get; set; }
        public string Detail { get; set; }
        /// <summary>
        /// Without JsonProperty, the wire key is the member name exactly as declared, here
        /// lowercase "id". Renaming any such member changes the key it reads and writes.
        /// </summary>
        public string id { get; set; }
        public string HallID { get; set; }
        public string General_Requirements { get; set; }
        public string CC_Mail_ID { get; set; }
        /// <summary>
        /// These flags are strings, not bools, so the class accepts any text in them.
        /// </summary>
        public string IsApproved { get; set; }
        public string IsImportant { get; set; }
        public string Active_Details { get; set; }
        public int RecordCount { get; set; }
        public string Service_Name { get; set; }
        public string Service_Name_Malar { get; set; }
        public string Service_Name_Fortis { get; set; }
        public string Event_Type { get; set; }
        public string MailID { get; set; }
        public string To_Mail_ID { get; set; }
        public string HallName { get; set; }
        /// <summary>
        /// Dates and times are held as unparsed strings. The _Pre pair further down is a separate
        /// set of slots, and only From_Date_New and To_Date_New are typed as DateTime.
        /// </summary>
        public string Date_of_Reporting { get; set; }
        public string To_Date { get; set; }
        public string EventName { get; set; }
        public string Type_of_Event { get; set; }
        public string From_Date { get; set; }
        public string FromTime { get; set; }
        public string From_Date_Pre { get; set; }
        public string To_Date_Pre { get; set; }
        public string ToTime { get; set; }
        public string Booking_Department { get; set; }
        public string Booking_Person_ContactNo { get; set; }
        public string Booking_Person_MailID { get; set; }
        public string ParticipationCount { get; set; }
        public string Booking_Source { get; set; }
        public string Sponcer { get; set; }
        public string Remarks { get; set; }
        public string BookedBy { get; set; }
        public string BookedDate { get; set; }
        /// <summary>
        /// An int result code that stays 0 unless set. ReturnMessage below carries the matching
        /// text.
        /// </summary>
        public int ReturnStatus { get; set; }
        /// <summary>
        /// This is a public field, not a property. Json.NET still includes it because it serializes
        /// public fields by default, but reflection that lists only properties will miss it. It
        /// stays null until assigned, so loops over it need a null check.
        /// </summary>
        public List<HallBookingSubModel> HallBookingItemList;
        /// <summary>
        /// These lowercase members keep their exact casing as JSON keys.
        /// </summary>
        public string title { get; set; }

        public string start { get; set; }
        public string end { get; set; }
        public string start1 { get; set; }
        public string end1 { get; set; }
        /// <summary>
        /// Defaults to false when the key is absent.
        /// </summary>
        public bool allDay { get; set; }
        /// <summary>
        /// When unset, this holds DateTime.MinValue. A JSON null for it makes Json.NET throw,
        /// because DateTime is not nullable.
        /// </summary>
        public DateTime From_Date_New { get; set; }
        public DateTime To_Date_New { get; set; }
        /// <summary>
        /// The class stores whatever is assigned to these credential strings, with no conversion.
        /// </summary>
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ReturnMessage { get; set; }
        public string EmpName { get; set; }
        public string Department { get; set; }
        public string AdminPriority { get; set; }
        public string NewPassword { get; set; }
        //Acknowledgement
        public string Acknowledgement_Time { get; set; }
        /// <summary>
        /// Bill and credit-note amounts are strings, so no arithmetic or format check happens here.
        /// </summary>
        public string Bill_Type { get; set; }
        public string Bill_Amount { get; set; }
        public string Credit_Note_Amount { get; set; }
        public string Credit_Note_Remarks { get; set; }
        public string Acknowledgement_Received_By { get; set; }
        //KPI
        public int Total_Encounter_No { get; set; }
        public int Total_Encounter_No_Pre { get; set; }
        public int Total_Encounter_No_Variance { get; set; }
        public int Total_Emergency_Visits { get; set; }
        public int Total_Emergency_Visits_Pre { get; set; }
        public int Total_Emergency_Visits_Variance { get; set; }
        public int Total_OP_Visits { get; set; }
        public int Total_OP_Visits_Pre { get; set; }
        public int Total_OP_Visits_Variance { get; set; }
        public int Total_Services_Visits { get; set; }
        public int Total_Services_Visits_Pre { get; set; }
        public int Total_Services_Visits_Variance { get; set; }
        /// <summary>
        /// Has no _Pre or _Variance partner.
        /// </summary>
        public int Total_Cath_Lab { get; set; }
        ////VTEC//
        public string ENCOUNTER_NO { get; set; }
        /// <summary>
        /// Read and written under the key "SURGEON NAME". Surgeon_Name further down is a different
        /// member with its own key, and the two never share a value.
        /// </summary>
        [JsonProperty("SURGEON NAME")]
        public string NAME_OF_THE_SURGEON { get; set; }
        /// <summary>
        /// Uses the key "DATE", which differs from the key of the Date member further down only by
        /// letter case. They remain two separate values.
        /// </summary>
        [JsonProperty("DATE")]
        public string DATE_OF_SURGERY { get; set; }
        public string PERI_POST_OPERATIVE_COMPLICATIONS { get; set; }
        public string RESOURCE_UTILISATION { get; set; }
        public string PATIENT_SATISFACTION_WITH_OUTCOME { get; set; }
        /// <summary>
        /// Kept as text and not summed from the other outcome fields.
        /// </summary>
        public string TOTAL_SCORE { get; set; }
        public string Registered_By { get; set; }
        public string STATED_SURGICAL_OUTCOME { get; set; }
        public string NAME_OF_THE_SURGERY { get; set; }
        public string PREOPERATIVE_DIAGNOSIS { get; set; }
        public string Surgeon_Name { get; set; }
        public string Surgery_Date { get; set; }
        /// <summary>
        /// Four independent free-text slots with no link between them.
        /// </summary>
        public string Remaks1 { get; set; }
        public string Remaks2 { get; set; }
        public string Remaks3 { get; set; }
        public string Remaks4 { get; set; }

        public string DOA { get; set; }
        public string ADMISSION_DIAGNOSIS { get; set; }
        public string IN_HOSPITAL_COMPLICATIONS { get; set; }
        public string EmpNo { get; set; }
        public string Designation { get; set; }
        public string Template_Name { get; set; }
        public string Content { get; set; }
        public string SMS_Sent_BY { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// The vehicle count is text and is not checked against how many of the two fixed vehicle
        /// slots below are filled.
        /// </summary>
        public string No_of_Vehicle { get; set; }
        public string Type_of_Vehicle1 { get; set; }
        public string Vehicle_Number1 { get; set; }
        public string Type_of_Vehicle2 { get; set; }
        public string Vehicle_Number2 { get; set; }
        public string Updated_By { get; set; }
        /// <summary>
        /// Each pass number pairs by name with one of the two vehicle slots above.
        /// </summary>
        public string Vehicle1_Pass_No { get; set; }
        public string Vehicle2_Pass_No { get; set; }
        public string Pass_Updated_By { get; set; }
        public string Customer_Name { get; set; }
        public string Sent_By { get; set; }
        public string Sent_Time { get; set; }
        public string Msg_Type { get; set; }
        /////Psycho Social Assesment///
        public string Kranium_UHID { get; set; }
        public string Expected_Discharge_Date { get; set; }
        /// <summary>
        /// Uses the key "SURGEON DOCTOR ID", so JSON carrying the underscored name will not fill
        /// it.
        /// </summary>
        [JsonProperty("SURGEON DOCTOR ID")]
        public string SURGEON_DOCTOR_ID { get; set; }

        /// <summary>
        /// This run of members maps to spaced keys such as "BILL AMOUNT". JSON with those keys
        /// fills only these members, not the similar underscored ones such as Bill_Amount or
        /// Credit_Note_Amount above.
        /// </summary>
        [JsonProperty("BILL DATE")]
        public string BILL_DATE_DUMMY { get; set; }
        /// <summary>
        /// "ENCOUNTER NO" fills only this member. ENCOUNTER_NO and EncounterNo are separate members
        /// with their own keys.
        /// </summary>
        [JsonProperty("ENCOUNTER NO")]
        public string ENCOUNTER_NO_DUMMY { get; set; }
        [JsonProperty("PATIENT NAME")]
        public string PATIENT_NAME_DUMMY { get; set; }
        [JsonProperty("BILLING TYPE")]
        public string BILLING_TYPE_DUMMY { get; set; }
        [JsonProperty("BILL AMOUNT")]
        public string BILL_AMOUNT_DUMMY { get; set; }
        [JsonProperty("CREDIT NOTE AMOUNT")]
        public string CREDIT_NOTE_AMOUNT_DUMMY { get; set; }
        [JsonProperty("PAYMENT TYPE")]
        public string PAYMENT_TYPE_DUMMY { get; set; }
        [JsonProperty("CREDIT NOTE REMARKS")]
        public string CREDIT_NOTE_REMARKS_DUMMY { get; set; }
        /// <summary>
        /// "ITEM CODE" and "ITEM NAME" land here, not in the suffixed item code and name members.
        /// </summary>
        [JsonProperty("ITEM CODE")]
        public string ITEM_CODE_DUMMY { get; set; }
        [JsonProperty("ITEM NAME")]
        public string ITEM_NAME_DUMMY { get; set; }
        [JsonProperty("ITEM AMOUNT")]
        public string ITEM_AMOUNT_DUMMY { get; set; }
        //////VTEG, QMS, PSYCHO SOCIAL///
        public string Code { get; set; }
        public string Description { get; set; }
        public string Effective_From { get; set; }
        public string Expiry_Date { get; set; }
        /////KPI///

        public string DoctorName { get; set; }
        public string BillDate { get; set; }
        /// <summary>
        /// From here on, each column in the run is one string slot set independently by the caller.
        /// </summary>
        public string ServiceCode { get; set; }
        public string CountryType { get; set; }
        public string PatientType { get; set; }
        public string PackageName { get; set; }
        public string Registration_Bill { get; set; }
        public string Vitals { get; set; }
        public string Fasting { get; set; }
        public string PastHistory { get; set; }
        public string XRay { get; set; }
        public string USG { get; set; }
        public string ECG { get; set; }
        public string Echo { get; set; }
        public string TMT { get; set; }
        public string Mammo { get; set; }
        public string BMD { get; set; }
        public string Opthal { get; set; }
        public string Cardiology_Consultation { get; set; }
        public string ENT_Consultation { get; set; }
        public string Gastroenterology_Consultation { get; set; }
        public string Dental_Consultation { get; set; }
        public string Urology_Consultation { get; set; }
        public string Obgyn_Consultation { get; set; }
        public string PP_Time { get; set; }
        public string Audio { get; set; }
        public string PFT { get; set; }

        public string Uploaded_Time { get; set; }
        /// <summary>
        /// Each consultation column is its own string member.
        /// </summary>
        public string Dr_Swamikannu_Consultation { get; set; }
        public string Dr_Sivaraj_Consultation { get; set; }
        public string Dr_Thomas_George_Consultation { get; set; }
        public string Non_Corporate { get; set; }
        public string Corporate { get; set; }
        public string Domestic { get; set; }
        public string International { get; set; }
        /// <summary>
        /// Status is a free string with no fixed set of values enforced.
        /// </summary>
        public string Status { get; set; }
        public string Pap_Smear { get; set; }
        /// <summary>
        /// Doctor, Doctors, Doctor_Name and DoctorName are four distinct members with distinct
        /// keys.
        /// </summary>
        public string Doctor { get; set; }
        /// <summary>
        /// Diagnosis and Dignosis further down are separate members. A value set on one is not seen
        /// through the other.
        /// </summary>
        public string Diagnosis { get; set; }
        public string SurgeryDetails { get; set; }

        /// <summary>
        /// This audit group is free text, including its dates.
        /// </summary>
        public string Unit_Name { get; set; }
        public string Audited_By { get; set; }
        public string Consultant_Name { get; set; }
        public string High_End_antibiotic_Form { get; set; }
        public string Form_Compliance { get; set; }
        public string Culture_Sent { get; set; }
        public string Date_of_Culture { get; set; }
        public string Specimen { get; set; }
        public string Organisms { get; set; }
        public string Treatment { get; set; }
        public string Date_of_starting_Antibiotic { get; set; }
        public string Antibiotic_Allergy { get; set; }
        /// <summary>
        /// Plain text with nothing tying its content to the allergy answer above.
        /// </summary>
        public string If_Yes { get; set; }
        public string Name_of_Antibiotic_Dose_Frequency { get; set; }
        public string ID_Involved { get; set; }
        public string Compile_with_Policy { get; set; }
        public string Action { get; set; }
        public string Date_on_which_action_taken { get; set; }
        public string Others_Pls { get; set; }
        /////POLICY ON READINESS///////
        public string Patient_ID_Band { get; set; }
        public string Blood_Sampling { get; set; }
        public string Diet_Service { get; set; }
        public string Drug_Administration { get; set; }
        public string Patient_Name_Label_Missing_in_Document { get; set; }
        /// <summary>
        /// Others is separate from IPSG2_Others further down.
        /// </summary>
        public string Others { get; set; }
        public string Others_Path { get; set; }
        public string Doctors { get; set; }
        public string Doctors_Path { get; set; }
        public string Nurses { get; set; }
        public string Nurses_Path { get; set; }
        /// <summary>
        /// The four Concluded_Document_ values each have their own _Path companion.
        /// </summary>
        public string Concluded_Document_Date { get; set; }
        public string Concluded_Document_Date_Path { get; set; }
        public string Concluded_Document_Signature { get; set; }
        public string Concluded_Document_Signature_Path { get; set; }
        public string Concluded_Document_Reassesment { get; set; }
        public string Concluded_Document_Reassesment_Path { get; set; }
        public string Concluded_Document_Pain_Score { get; set; }
        public string Concluded_Document_Pain_Score_Path { get; set; }
        public string Reg_No_Emp_No { get; set; }
        public string Reg_No_Emp_No_Path { get; set; }
        public string Read_Back_Policy { get; set; }
        public string Read_Back_Policy_Path { get; set; }
        public string Critical_Alert_Seal { get; set; }
        public string Critical_Alert_Seal_Path { get; set; }
        public string Escalation_Document_for_Critical_Alert_Doctors { get; set; }
        public string Escalation_Document_for_Critical_Alert_Doctors_Path { get; set; }
        public string Escalation_Document_for_Critical_Alert_Nurses { get; set; }
        public string Escalation_Document_for_Critical_Alert_Nurses_Path { get; set; }
        public string Intervention_Taken { get; set; }
        public string Intervention_Taken_Path { get; set; }
        /////IPSG 2
        public string IPSG2_Others { get; set; }
        public string IPSG2_Others_Path { get; set; }
        public string Storage_of_HA_Medication { get; set; }
        public string Storage_of_HA_Medication_Path { get; set; }
        public string Are_HAM_Labelled_in_Red_Color { get; set; }
        public string Are_HAM_Labelled_in_Red_Color_Path { get; set; }
        public string Are_LASA_Drug_in_TALL_MAN_Label { get; set; }
        public string Are_LASA_Drug_in_TALL_MAN_Label_Path { get; set; }
        public string Double_Check_Witness { get; set; }
        public string Double_Check_Witness_Path { get; set; }
        public string Con_Electrolytes_Storage { get; set; }
        public string Con_Electrolytes_Storage_Path { get; set; }
        public string Con_Electrolytes_Labelling { get; set; }
        public string Con_Electrolytes_Labelling_Path { get; set; }
        public string Con_Electrolytes_Dilution_Protocol_Displayed { get; set; }
        public string Con_Electrolytes_Dilution_Protocol_Displayed_Path { get; set; }
        public string List_of_Conc_Electrolyte_Displayed { get; set; }
        public string List_of_Conc_Electrolyte_Displayed_Path { get; set; }
        /// <summary>
        /// The IPSG4_ prefix keeps these apart from any unprefixed Surgery or Procedure members;
        /// Procedure further down is separate.
        /// </summary>
        public string IPSG4_Surgery { get; set; }
        public string IPSG4_Surgery_Path { get; set; }
        public string Anaesthesia { get; set; }
        public string Anaesthesia_Path { get; set; }
        public string IPSG4_Procedure { get; set; }
        public string IPSG4_Procedure_Path { get; set; }
        public string Site_Marking { get; set; }
        public string Site_Marking_Path { get; set; }
        public string Time_Out_OT { get; set; }
        public string Time_Out_OT_Path { get; set; }
        public string Cath_Lab { get; set; }
        public string Cath_Lab_Path { get; set; }
        public string Endoscopy { get; set; }
        public string Endoscopy_Path { get; set; }
        public string Surgery_Check_List_Equipment { get; set; }
        public string Surgery_Check_List_Equipment_Path { get; set; }
        public string Implants { get; set; }
        public string Implants_Path { get; set; }

        /// <summary>
        /// The fall-related values follow the same value-plus-_Path pairing.
        /// </summary>
        public string Fall_Prevention_Measures { get; set; }
        public string Fall_Prevention_Measures_Path { get; set; }
        public string Fall_Risk_Assessment_Morse_Humpty_Dumpty { get; set; }
        public string Fall_Risk_Assessment_Morse_Humpty_Dumpty_Path { get; set; }
        public string PaFall_Risk_Assessment_Morse_Humpty_Dumpty_Pathp_Smear { get; set; }
        public string Reassessment_Followed_by_fall { get; set; }
        public string Reassessment_Followed_by_fall_Path { get; set; }
        /// <summary>
        /// Twenty-one numbered string slots. The class gives them no meaning or validation, so the
        /// code that fills and reads them must agree on which number holds what.
        /// </summary>
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string Field6 { get; set; }
        public string Field7 { get; set; }
        public string Field8 { get; set; }
        public string Field9 { get; set; }
        public string Field10 { get; set; }
        public string Field11 { get; set; }
        public string Field12 { get; set; }
        public string Field13 { get; set; }
        public string Field14 { get; set; }
        public string Field15 { get; set; }
        public string Field16 { get; set; }
        public string Field17 { get; set; }
        public string Field18 { get; set; }
        public string Field19 { get; set; }
        public string Field20 { get; set; }
        public string Field21 { get; set; }
        //////POST OPERATIVE///
        public string Service_Code { get; set; }
        public string Service_Description { get; set; }
        public string OPD_Tariff { get; set; }
        public string EMERGENCY { get; set; }
        public string DAYCARE_GENERAL { get; set; }
        public string DAYCARE_SINGLE { get; set; }
        public string DAYCARE_TWIN { get; set; }
        public string GENERAL_WARD { get; set; }
        public string TWIN_SHARING { get; set; }
        public string SINGLE_ROOM { get; set; }
        public string ICU { get; set; }
        public string DELUXE_ROOM { get; set; }
        public string SUITE { get; set; }
        /// <summary>
        /// The three grouping strings sit beside the tariff columns but are not derived from them.
        /// </summary>
        public string Category_Group_for_VALRALIN_HIS { get; set; }
        public string Report_Main_Group { get; set; }
        public string Report_Sub_Group { get; set; }

        /// <summary>
        /// The billing class name is independent of Lanratra_Billing_Class_Name at the top.
        /// </summary>
        public string Fortis_Billing_Class_Name { get; set; }
        /// <summary>
        /// Patient_Name and PatientName further down are two separate members.
        /// </summary>
        public string Patient_Name { get; set; }
        /// <summary>
        /// DOB and Age are separate strings, and Age is not derived from DOB here.
        /// </summary>
        public string DOB { get; set; }
        /// <summary>
        /// Gender and Sex at the end of the class are separate members.
        /// </summary>
        public string Gender { get; set; }
        public string CountryName { get; set; }
        public string address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PinCode { get; set; }
        public string Country { get; set; }
        
        public string MobileNo { get; set; }
        public string EMail { get; set; }
        /// <summary>
        /// Kept apart from UHID, Current_UHID and Kranium_UHID; nothing copies between them.
        /// </summary>
        public string OldUHID { get; set; }
        public string Item_Name_Malar { get; set; }
        public string Item_Code_Malar { get; set; }
        public string Item_Name_VALRALIN { get; set; }
        public string Auditor_By { get; set; }
        /// <summary>
        /// The prescription-audit fields are all strings, including weight, dose and dates.
        /// </summary>
        public string Body_Weight { get; set; }
        public string Date { get; set; }
        public string Age { get; set; }
        public string Dignosis { get; set; }
        public string Brand_Name { get; set; }
        public string Generic_Name { get; set; }
        
        public string Capital_Letters { get; set; }
        public string Dose { get; set; }
        public string Dosage_Instruction { get; set; }
        public string Duration { get; set; }
        public string Time_of_Administration { get; set; }
        public string Doctor_Name { get; set; }
        
        public string Doctor_Sign { get; set; }
        public string Doctor_Registration_Number { get; set; }
        /// <summary>
        /// Another suffixed item-code variant, independent of the others.
        /// </summary>
        public string Item_Code_VALRALIN { get; set; }
        public string Current_UHID { get; set; }
        ////MARN//      
        public string UHID { get; set; }
        public string Auditor_Name { get; set; }
        public string No_of_Medications { get; set; }
        public string Date_of_Audit { get; set; }
        public string Location { get; set; }
        public string Drug_Name_Description { get; set; }
        public string Prescribing_Error { get; set; }
        public string Transcription_Error { get; set; }
        public string Dispensing_Error { get; set; }
        /// <summary>
        /// Administration_Error is a string. The Administration_error_..._Count ints further down
        /// are separate tallies and are not filled from it.
        /// </summary>
        public string Administration_Error { get; set; }
        public string Other_Administration_Error { get; set; }
        public string Did_the_error_reach_the_patient { get; set; }
        public string Outcome_of_the_Event { get; set; }
        public string Possible_Causes_Contributing_Factors { get; set; }
        public string Other_Possible_Causes_Contributing_Factors { get; set; }
        public string Interventions { get; set; }
        public string Other_Interventions { get; set; }
        public string Created_By { get; set; }
        public string Monitoring_Errors { get; set; }
        public string Created_Time { get; set; }
        public string PatientName { get; set; }
        /////MARN Adtional QUEST////      
        public int Incorrect_drug_selection_Count { get; set; }
        public int No_Wrong_dose_Count { get; set; }
        public int No_Wrong_Frequency_Count { get; set; }
        public int No_Wrong_Route_Count { get; set; }
        public int No_Wrong_Concentration_Count { get; set; }
        public int No_Wrong_rate_of_administration_Count { get; set; }
        public int Drug_allergies_not_documented_Count { get; set; }
        public int Illegible_Handwriting_Count { get; set; }
        public int Non_approved_abbreviations_Count { get; set; }
        public int Non_usage_of_capital_letters_Count { get; set; }
        public int Non_usage_of_Generic_names_Count { get; set; }
        public int Non_modification_of_drug_dose_keeping_in_mind_drug_drug_interaction_Count { get; set; }
        public int Non_modification_of_time_of_drug_administration_dose_food_drug_interaction_Count { get; set; }
        public int Non_authorized_or_Not_signed_Count { get; set; }
        public int None_Count { get; set; }
        public int Dispensing_Error_None_Count { get; set; }
        public int Wrong_drug_dispensed_Count { get; set; }
        public int Wrong_dose_dispensed_Count { get; set; }
        public int Wrong_formulation_dispensed_Count { get; set; }
        public int Expired_near_expiry_drugs_dispensed_Count { get; set; }
        public int No_wrong_labelling_Count { get; set; }
        public int Delay_in_dispense_defined_time_Count { get; set; }
        /// <summary>
        /// Also an int tally, even though its name lacks the _Count ending.
        /// </summary>
        public int Generic_or_class_substitute_done_without_consultation_with_the_prescribing_doctor { get; set; }
        public int Drug_Drug_Interaction_Count { get; set; }
        public int Drug_Food_Interaction_Count { get; set; }
        public int Serum_Electrolytes_Count { get; set; }
        public int ECG_Changes_Count { get; set; }
        public int Monitoring_Errors_None_Count { get; set; }
        /// <summary>
        /// The Yes and No tallies are independent, and the class does not check that they add up to
        /// any total.
        /// </summary>
        public int Error_reach_the_patient_Yes_Count { get; set; }
        public int Error_reach_the_patient_No_Count { get; set; }
        public int Event_have_potential_to_cause_harm_Count { get; set; }
        public int Error_did_not_reach_patient_Count { get; set; }
        public int No_Harm_Count { get; set; }
        public int No_Harm_but_requires_monitoring_Count { get; set; }
        public int Temporary_Harm_requiring_treatments_Count { get; set; }
        public int Temporary_harm_requiring_hospitalization_Count { get; set; }
        public int Permanent_Harm_Count { get; set; }
        public int Near_Death_Event_Count { get; set; }
        public int Death_Count { get; set; }
        /// <summary>
        /// The contributing-cause and intervention tallies follow the same default-0 behaviour.
        /// </summary>
        public int Lack_of_Knowledge_Experience_Count { get; set; }
        public int Illegible_Prescription_Count { get; set; }
        public int Look_alike_Sound_alike_medication_Count { get; set; }
        public int Wrong_Labeling_Instruction_Count { get; set; }
        public int Use_of_abbreviations_Count { get; set; }
        public int Unavailable_patient_information_Count { get; set; }
        public int Peak_hour_Count { get; set; }
        public int Miscommunication_Count { get; set; }
        public int Failure_to_Adhere_to_work_procedure_Count { get; set; }
        public int Administered_antidote_Count { get; set; }
        public int Changed_to_Correct_drug_dose_frequency_Count { get; set; }
        public int Education_Training_Provided_Count { get; set; }
        public int Communication_process_improved_Count { get; set; }
        public int Informed_to_staff_who_made_error_Count { get; set; }
        public int Policy_Procedure_changed_Instituted_Count { get; set; }
        public int No_action_needed_Count { get; set; }
        public int Other_Count { get; set; }
        /// <summary>
        /// The Administration_error_ tallies form their own group, distinct from the string
        /// Administration_Error above.
        /// </summary>
        public int Administration_error_Documentation_without_administration_Count { get; set; }
        public int Administration_error_Incomplete_Improper_documentation_by_nursing_staff_Count { get; set; }
        public int Administration_error_No_documentation_of_drug_adminstration_Count { get; set; }
        public int Administration_error_Wrong_time_Count { get; set; }
        public int Administration_error_Wrong_rate_Count { get; set; }
        public int Administration_error_Wrong_route_of_administration_Count { get; set; }
        public int Administration_error_Wrong_dosage_form_Count { get; set; }
        public int Administration_error_Wrong_drug_Count { get; set; }
        public int Administration_error_Improper_dose_Count { get; set; }
        public int Administration_error_Dose_omission_Count { get; set; }
        public int Administration_error_Wrong_patient_Count { get; set; }
        public int Administration_error_Other_Count { get; set; }
        //////BCRS VALRALIN-HEALTHCARE////
        public string Mammogram_Advised { get; set; }
        public string Chemotheraphy_Advised { get; set; }
        public string Surgery_Advised { get; set; }

        /// <summary>
        /// Procedure is unrelated to IPSG4_Procedure above.
        /// </summary>
        public string Procedure { get; set; }

        //uploadAPI//
        public string CR1_Consultation_Date { get; set; }
        public string Radiology_Details { get; set; }
        public string Lab { get; set; }
        public string Pharmacy { get; set; }
        public string FileName { get; set; }
        public string FileName2 { get; set; }
        public string Uploaded_By { get; set; }
        public string Radiology_Remarks { get; set; }
        public string Lab_Remarks { get; set; }
        /// <summary>
        /// EncounterNo is distinct from ENCOUNTER_NO and from the "ENCOUNTER NO" key above.
        /// </summary>
        public string EncounterNo { get; set; }
        public string Cross_Referral_Details_1 { get; set; }
        public string Cross_Referral_Details_2 { get; set; }
        //housekeppsing//
        public string Admission_Details { get; set; }
        public string Admission_Date { get; set; }
        public string Admission_Remarks { get; set; }
        /////VALRALIN CR1/////
        public string EncounterDate { get; set; }
        public string Pay_Type { get; set; }
        public string Referred_By_Name { get; set; }
        public string Referred_Type { get; set; }
        public string Sex { get; set; }
    }
}
