-- his_db: stand-in for the hospital information system's side database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

-- PHC/MHC follow-up calls (1st and 2nd attempt)
CREATE TABLE IF NOT EXISTS phc_followup_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `Visit Date` DATETIME,
  Called_By VARCHAR(100),
  Disposition VARCHAR(100),
  Disposition_2nd_Chance VARCHAR(100)
);

-- medical outcome score card (MOSC), one row per encounter and site
CREATE TABLE IF NOT EXISTS mosc_score_card_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  ENCOUNTER_NO VARCHAR(50),
  PATIENT_NAME VARCHAR(200),
  CONSULTANT_NAME VARCHAR(200),
  ADMISSION_DIAGNOSIS VARCHAR(500),
  DOA VARCHAR(50),
  STATED_SURGICAL_OUTCOME INT,
  STATED_SURGICAL_OUTCOME_REMARKS VARCHAR(500),
  IN_HOSPITAL_COMPLICATIONS INT,
  IN_HOSPITAL_COMPLICATIONS_REMARKS VARCHAR(500),
  RESOURCE_UTILISATION INT,
  RESOURCE_UTILISATION_REMARKS VARCHAR(500),
  PATIENT_SATISFACTION_WITH_OUTCOME INT,
  PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS VARCHAR(500),
  TOTAL_SCORE INT,
  Registered_By VARCHAR(100),
  Registered_Time DATETIME,
  Location VARCHAR(50)
);

-- vehicle gate passes requested by employees; Status '0' pending, '1' pass numbers given
CREATE TABLE IF NOT EXISTS gate_pass_entry_transport_department (
  id INT AUTO_INCREMENT PRIMARY KEY,
  empno VARCHAR(50),
  empname VARCHAR(200),
  Department VARCHAR(100),
  Designation VARCHAR(100),
  MobileNo VARCHAR(20),
  No_of_Vehicle VARCHAR(10),
  Type_of_Vehicle1 VARCHAR(50),
  Vehicle_Number1 VARCHAR(50),
  Type_of_Vehicle2 VARCHAR(50),
  Vehicle_Number2 VARCHAR(50),
  Updated_By VARCHAR(100),
  Status VARCHAR(5) DEFAULT '0',
  Vehicle1_Pass_No VARCHAR(50),
  Vehicle2_Pass_No VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS location_master_for_ipsg (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Location VARCHAR(100)
);

-- discharge summaries; Status '0' new, then '1'/'2' as they are approved
CREATE TABLE IF NOT EXISTS discharge_summary_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Address VARCHAR(500),
  IP_No VARCHAR(50),
  Ward VARCHAR(100),
  Age_Gender VARCHAR(50),
  Phone VARCHAR(50),
  Blood_Group VARCHAR(20),
  Bill_Type VARCHAR(50),
  DOA VARCHAR(50),
  DOD VARCHAR(50),
  Reason_for_Admission TEXT,
  Principle_Diagnosis TEXT,
  Background TEXT,
  Co_Morbidities TEXT,
  Allergies TEXT,
  Co_Consultants TEXT,
  Name_of_the_procedure TEXT,
  Drug_History TEXT,
  Physical_Examination TEXT,
  PR VARCHAR(50),
  BP VARCHAR(50),
  RR VARCHAR(50),
  Spo2 VARCHAR(50),
  Systemic_Examination TEXT,
  Investigations_Results TEXT,
  Procedures_Performed TEXT,
  Course_in_Hospital TEXT,
  Condition_at_Discharge TEXT,
  Discharge_Medication TEXT,
  Follow_up_advice TEXT,
  Review_Date_and_Time VARCHAR(100),
  Primary_Consultant VARCHAR(200),
  In_case_of_emergency TEXT,
  Summary_Type VARCHAR(100),
  Registered_By VARCHAR(100),
  Registered_Date DATETIME,
  Updated_By VARCHAR(100),
  Updated_Date DATETIME,
  CP_Update_By VARCHAR(100),
  CP_Updated_Date DATETIME,
  Final_Updated_by VARCHAR(100),
  Final_Updated_Date DATETIME,
  Status VARCHAR(5) DEFAULT '0',
  Reviewed_By VARCHAR(100),
  Reviewer_Remarks TEXT,
  Reviewed_Date DATETIME
);

-- a copy of the summary as it was before each edit
CREATE TABLE IF NOT EXISTS discharge_summary_details_pre_log (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Address VARCHAR(500),
  IP_No VARCHAR(50),
  Ward VARCHAR(100),
  Age_Gender VARCHAR(50),
  Phone VARCHAR(50),
  Blood_Group VARCHAR(20),
  Bill_Type VARCHAR(50),
  DOA VARCHAR(50),
  DOD VARCHAR(50),
  Reason_for_Admission TEXT,
  Principle_Diagnosis TEXT,
  Background TEXT,
  Co_Morbidities TEXT,
  Allergies TEXT,
  Co_Consultants TEXT,
  Name_of_the_procedure TEXT,
  Drug_History TEXT,
  Physical_Examination TEXT,
  PR VARCHAR(50),
  BP VARCHAR(50),
  RR VARCHAR(50),
  Spo2 VARCHAR(50),
  Systemic_Examination TEXT,
  Investigations_Results TEXT,
  Procedures_Performed TEXT,
  Course_in_Hospital TEXT,
  Condition_at_Discharge TEXT,
  Discharge_Medication TEXT,
  Follow_up_advice TEXT,
  Review_Date_and_Time VARCHAR(100),
  Primary_Consultant VARCHAR(200),
  In_case_of_emergency TEXT,
  Summary_Type VARCHAR(100),
  Registered_By VARCHAR(100),
  Registered_Date DATETIME,
  Updated_By VARCHAR(100),
  Updated_Date DATETIME,
  CP_Update_By VARCHAR(100),
  CP_Updated_Date DATETIME,
  Final_Updated_by VARCHAR(100),
  Final_Updated_Date DATETIME
);

CREATE TABLE IF NOT EXISTS insurance_tracking_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ENCOUNTERNO VARCHAR(50),
  UHID VARCHAR(50),
  PATIENT_NAME VARCHAR(200),
  GENDER VARCHAR(20),
  AGE VARCHAR(20),
  DOCTOR_NAME VARCHAR(200),
  SPECIALITY_DEPARTMENT VARCHAR(100),
  MOBILE_NUMBER VARCHAR(20),
  ATTENDER_NUMBER VARCHAR(20),
  EMAIL_ID VARCHAR(100),
  BILL_TYPE VARCHAR(50),
  INSURANCE_COMPANY_NAME VARCHAR(200),
  TPA_NAME VARCHAR(200),
  POLICY_DETAIL VARCHAR(200),
  CORPORATE_NAME VARCHAR(200),
  TREATMENT_PLAN TEXT,
  ROOM_ELIGIBILITY VARCHAR(100),
  SUM_INSURED_VALUE VARCHAR(50),
  POLICY_INCEPTION VARCHAR(50),
  PACKAGE_CODE VARCHAR(50),
  FILE_UPLOADE_NAME VARCHAR(200),
  ENTERED_BY VARCHAR(100),
  ENTERED_DATE DATETIME,
  STATUS VARCHAR(10)
);

CREATE TABLE IF NOT EXISTS vizag_patient_details (
  EMR_CODE VARCHAR(50),
  `Kranium UHID` VARCHAR(50),
  FIRST_NAME VARCHAR(100),
  MID_NAME VARCHAR(100),
  LAST_NAME VARCHAR(100),
  GENDER VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS drug_fomulary (
  `Brand Name` VARCHAR(200),
  CATEGORY VARCHAR(100),
  `GENERIC NAME` VARCHAR(200),
  STRENGTH VARCHAR(100),
  MANUFACTURER VARCHAR(200),
  `THERAPEUTIC CLASS` VARCHAR(200)
);

-- vendor invoices, approved in three levels: Status '0' registered, '1' checked, '2' verified, '3' approved
CREATE TABLE IF NOT EXISTS vendor_payment_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Vendor_Name VARCHAR(200),
  Invoice_No VARCHAR(100),
  Invoice_Date DATE,
  Description VARCHAR(1000),
  Attachment_Path VARCHAR(500),
  Registered_By VARCHAR(100),
  Registered_Date DATETIME,
  Status VARCHAR(5) DEFAULT '0',
  Checked_By VARCHAR(100),
  Checked_Date DATETIME,
  Verified_By VARCHAR(100),
  Verified_Date DATETIME,
  Approved_By VARCHAR(100),
  Approver_Remarks VARCHAR(1000),
  Approved_Date DATETIME
);

CREATE TABLE IF NOT EXISTS referral_automation_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Age VARCHAR(20),
  Phone_No VARCHAR(20),
  Appointment_Date VARCHAR(50),
  Patient_Vist VARCHAR(50),
  Referred_To VARCHAR(200),
  Referred_By VARCHAR(200),
  Referred_Department VARCHAR(200),
  Registered_Date DATETIME,
  Location VARCHAR(100)
);

-- tumor board: a case (RID), its discussions (T_ID), the doctors attending each and their OTP sign-off
CREATE TABLE IF NOT EXISTS tumor_board_patient_details (
  RID INT PRIMARY KEY,
  EncounterNo VARCHAR(50),
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Age VARCHAR(20),
  Gender VARCHAR(20),
  Primary_Consultant VARCHAR(200),
  RegisteredDate DATETIME,
  Status VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS tumor_board_attending_doctor_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Request_ID VARCHAR(20),
  Doctor_ID VARCHAR(50),
  T_ID INT,
  Department VARCHAR(200),
  Doctor_Name VARCHAR(200),
  Doctor_Category VARCHAR(50),
  Signature VARCHAR(500),
  Uploaded_By VARCHAR(100),
  Uploaded_Date DATETIME,
  Mobile_No VARCHAR(20),
  OTP VARCHAR(20),
  OTP_Verifified_By VARCHAR(100),
  OTP_Verified_Time DATETIME,
  Status VARCHAR(5) DEFAULT '0'
);

CREATE TABLE IF NOT EXISTS tumor_board_discussion_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Request_ID VARCHAR(20),
  T_ID INT,
  Consultant_Initiating_treatment VARCHAR(200),
  Date_of_discussion DATE,
  Diagnosis TEXT,
  TNM_Stage VARCHAR(100),
  Plan_of_treatment TEXT,
  RegisteredBy VARCHAR(100),
  Registered_Date DATETIME
);

CREATE TABLE IF NOT EXISTS tumor_board_t_encounter_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  RID VARCHAR(20),
  T_Encounter_ID INT,
  Patient_Name VARCHAR(200),
  Age VARCHAR(20),
  Primary_Consultant VARCHAR(200),
  OTP_Verified VARCHAR(5) DEFAULT '0'
);

CREATE TABLE IF NOT EXISTS tumor_board_upload_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Request_ID VARCHAR(20),
  Topic VARCHAR(100),
  FilePath VARCHAR(500),
  Original_Filename VARCHAR(300)
);

CREATE TABLE IF NOT EXISTS tumor_area (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Tumor_Area VARCHAR(200)
);

DELIMITER $$
-- a new discharge summary (Status '0'), written by Updated_By now
CREATE OR REPLACE PROCEDURE Insert_Discharge_Summary_Details(
  IN UHID VARCHAR(50), IN Patient_Name VARCHAR(200), IN Address VARCHAR(500), IN IP_No VARCHAR(50), IN Ward VARCHAR(100),
  IN Age_Gender VARCHAR(50), IN Phone VARCHAR(50), IN Blood_Group VARCHAR(20), IN Bill_Type VARCHAR(50), IN DOA VARCHAR(50),
  IN DOD VARCHAR(50), IN Reason_for_Admission TEXT, IN Principle_Diagnosis TEXT, IN Background TEXT, IN Co_Morbidities TEXT,
  IN Allergies TEXT, IN Physical_Examination TEXT, IN Systemic_Examination TEXT, IN Investigations_Results TEXT,
  IN Procedures_Performed TEXT, IN Course_in_Hospital TEXT, IN Condition_at_Discharge TEXT, IN Discharge_Medication TEXT,
  IN Follow_up_advice TEXT, IN Review_Date_and_Time VARCHAR(100), IN Primary_Consultant VARCHAR(200),
  IN In_case_of_emergency TEXT, IN Updated_By VARCHAR(100), IN PR VARCHAR(50), IN BP VARCHAR(50), IN RR VARCHAR(50),
  IN Spo2 VARCHAR(50), IN Summary_Type VARCHAR(100))
BEGIN
  INSERT INTO discharge_summary_details (UHID, Patient_Name, Address, IP_No, Ward, Age_Gender, Phone, Blood_Group, Bill_Type,
    DOA, DOD, Reason_for_Admission, Principle_Diagnosis, Background, Co_Morbidities, Allergies, Physical_Examination,
    Systemic_Examination, Investigations_Results, Procedures_Performed, Course_in_Hospital, Condition_at_Discharge,
    Discharge_Medication, Follow_up_advice, Review_Date_and_Time, Primary_Consultant, In_case_of_emergency, PR, BP, RR, Spo2,
    Summary_Type, Registered_By, Registered_Date, Updated_By, Updated_Date, Status)
  VALUES (UHID, Patient_Name, Address, IP_No, Ward, Age_Gender, Phone, Blood_Group, Bill_Type,
    DOA, DOD, Reason_for_Admission, Principle_Diagnosis, Background, Co_Morbidities, Allergies, Physical_Examination,
    Systemic_Examination, Investigations_Results, Procedures_Performed, Course_in_Hospital, Condition_at_Discharge,
    Discharge_Medication, Follow_up_advice, Review_Date_and_Time, Primary_Consultant, In_case_of_emergency, PR, BP, RR, Spo2,
    Summary_Type, Updated_By, NOW(), Updated_By, NOW(), '0');
END $$
DELIMITER ;

DELIMITER $$
-- edits the summary of one encounter (IP_No = EncounterNo)
CREATE OR REPLACE PROCEDURE Update_Discharge_Summary_Details_New(
  IN UHID VARCHAR(50), IN Address VARCHAR(500), IN EncounterNo VARCHAR(50), IN Ward VARCHAR(100), IN Age_Gender VARCHAR(50),
  IN Phone VARCHAR(50), IN Blood_Group VARCHAR(20), IN Bill_Type VARCHAR(50), IN DOA VARCHAR(50), IN DOD VARCHAR(50),
  IN Reason_for_Admission TEXT, IN Principle_Diagnosis TEXT, IN Background TEXT, IN Co_Morbidities TEXT, IN Allergies TEXT,
  IN Physical_Examination TEXT, IN PR VARCHAR(50), IN BP VARCHAR(50), IN RR VARCHAR(50), IN Spo2 VARCHAR(50),
  IN Systemic_Examination TEXT, IN Investigations_Results TEXT, IN Procedures_Performed TEXT, IN Course_in_Hospital TEXT,
  IN Condition_at_Discharge TEXT, IN Discharge_Medication TEXT, IN Follow_up_advice TEXT, IN Review_Date_and_Time VARCHAR(100),
  IN Primary_Consultant VARCHAR(200), IN In_case_of_emergency TEXT, IN _Summary_Type VARCHAR(100), IN _Co_Consultants TEXT,
  IN _Name_of_the_procedure TEXT, IN _Drug_History TEXT, IN Updated_By VARCHAR(100))
BEGIN
  UPDATE discharge_summary_details d SET d.UHID = UHID, d.Address = Address, d.Ward = Ward, d.Age_Gender = Age_Gender,
    d.Phone = Phone, d.Blood_Group = Blood_Group, d.Bill_Type = Bill_Type, d.DOA = DOA, d.DOD = DOD,
    d.Reason_for_Admission = Reason_for_Admission, d.Principle_Diagnosis = Principle_Diagnosis, d.Background = Background,
    d.Co_Morbidities = Co_Morbidities, d.Allergies = Allergies, d.Physical_Examination = Physical_Examination, d.PR = PR,
    d.BP = BP, d.RR = RR, d.Spo2 = Spo2, d.Systemic_Examination = Systemic_Examination,
    d.Investigations_Results = Investigations_Results, d.Procedures_Performed = Procedures_Performed,
    d.Course_in_Hospital = Course_in_Hospital, d.Condition_at_Discharge = Condition_at_Discharge,
    d.Discharge_Medication = Discharge_Medication, d.Follow_up_advice = Follow_up_advice,
    d.Review_Date_and_Time = Review_Date_and_Time, d.Primary_Consultant = Primary_Consultant,
    d.In_case_of_emergency = In_case_of_emergency, d.Summary_Type = _Summary_Type, d.Co_Consultants = _Co_Consultants,
    d.Name_of_the_procedure = _Name_of_the_procedure, d.Drug_History = _Drug_History, d.Updated_By = Updated_By,
    d.Updated_Date = NOW()
  WHERE d.IP_No = EncounterNo;
END $$
DELIMITER ;

DELIMITER $$
-- one discussion of a tumor board case; its T_ID comes back in T_Encounter_ID
CREATE OR REPLACE PROCEDURE Insert_Tumor_Board_Discussion_Details(
  IN Request_ID VARCHAR(20), IN T_ID INT, IN Consultant_Initiating_treatment VARCHAR(200), IN Date_of_discussion DATE,
  IN Diagnosis TEXT, IN RegisteredBy VARCHAR(100), IN TNM_Stage VARCHAR(100), IN Plan_of_treatment TEXT,
  OUT T_Encounter_ID INT)
BEGIN
  INSERT INTO tumor_board_discussion_details (Request_ID, T_ID, Consultant_Initiating_treatment, Date_of_discussion, Diagnosis,
    TNM_Stage, Plan_of_treatment, RegisteredBy, Registered_Date)
  VALUES (Request_ID, T_ID, Consultant_Initiating_treatment, Date_of_discussion, Diagnosis,
    TNM_Stage, Plan_of_treatment, RegisteredBy, NOW());
  SET T_Encounter_ID = T_ID;
END $$
DELIMITER ;

CREATE TABLE IF NOT EXISTS sample_collection_details (
  UHID VARCHAR(50),
  ENCOUNTER VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `DOCTOR NAME` VARCHAR(200),
  DEPARTMENT VARCHAR(100),
  `SERVICE CODE` VARCHAR(50),
  `SERVICE GROUPNAME` VARCHAR(100),
  `SERVICE NAME` VARCHAR(200),
  `CT TIME` DATETIME,
  `COLLECTED BY` VARCHAR(100),
  `IT TIME` DATETIME,
  `IT COLLECTED BY` VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS sample_collection_container_details (
  UHID VARCHAR(50),
  ENCOUNTER VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  DOCTORNAME VARCHAR(200),
  DEPARTMENT VARCHAR(100),
  PLAIN INT, EDTA INT, FLUORIDE INT, CITRATE INT, ESR INT, `URINE C/S` INT, `URINE(R)` INT, AEROBIC INT, ANAEROBIC INT,
  `ENTERED BY` VARCHAR(100),
  `ENTERED TIME` DATETIME,
  LOCATION VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS lab_report_mail_sent_to_patients (
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  Patient_Name VARCHAR(200),
  Encounter_Type VARCHAR(50),
  Bill_Date VARCHAR(50),
  Bill_No VARCHAR(50),
  Bill_URL TEXT,
  Report_Triggered_By VARCHAR(100),
  Report_Triggered_Time DATETIME
);

CREATE TABLE IF NOT EXISTS mhc_process_flow_data (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  PatientName VARCHAR(200),
  DoctorName VARCHAR(200),
  Department VARCHAR(100),
  BillDate VARCHAR(50),
  ServiceCode VARCHAR(50),
  CountryType VARCHAR(50),
  PatientType VARCHAR(50),
  PackageName VARCHAR(200),
  Registration_Bill VARCHAR(50),
  XRay VARCHAR(20), USG VARCHAR(20), ECG VARCHAR(20), Echo VARCHAR(20), TMT VARCHAR(20), Mammo VARCHAR(20), BMD VARCHAR(20), Gastroenterology_Consultation VARCHAR(20), Opthal VARCHAR(20), Cardiology_Consultation VARCHAR(20), ENT_Consultation VARCHAR(20), Dental_Consultation VARCHAR(20), Obgyn_Consultation VARCHAR(20), Urology_Consultation VARCHAR(20), Audio VARCHAR(20), PFT VARCHAR(20), Pap_Smear VARCHAR(20),
  PP_Time VARCHAR(50),
  Status VARCHAR(5),
  Uploaded_Time DATETIME
);

CREATE TABLE IF NOT EXISTS ipsg_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `UHID` VARCHAR(100),
  `EncounterNo` VARCHAR(100),
  `PatientName` VARCHAR(200),
  `Patient_Type` VARCHAR(100),
  `Age` VARCHAR(100),
  `Location` VARCHAR(100),
  `Doctor` VARCHAR(200),
  `Diagnosis` VARCHAR(200),
  `SurgeryDetails` VARCHAR(200),
  `Patient_ID_Band` VARCHAR(100),
  `Procedure` VARCHAR(100),
  `Blood_Sampling` VARCHAR(100),
  `Diet_Service` VARCHAR(100),
  `Drug_Administration` VARCHAR(100),
  `Patient_Name_Label_Missing_in_Document` VARCHAR(100),
  `Others` VARCHAR(100),
  `Others_Path` TEXT,
  `Doctors` VARCHAR(100),
  `Doctors_Path` TEXT,
  `Nurses` VARCHAR(100),
  `Nurses_Path` TEXT,
  `Concluded_Document_Date` VARCHAR(100),
  `Concluded_Document_Date_Path` TEXT,
  `Concluded_Document_Signature` VARCHAR(100),
  `Concluded_Document_Signature_Path` TEXT,
  `Concluded_Document_Reassesment` VARCHAR(100),
  `Concluded_Document_Reassesment_Path` TEXT,
  `Concluded_Document_Pain_Score` VARCHAR(100),
  `Concluded_Document_Pain_Score_Path` TEXT,
  `Reg_No_Emp_No` VARCHAR(100),
  `Reg_No_Emp_No_Path` TEXT,
  `Read_Back_Policy` VARCHAR(100),
  `Read_Back_Policy_Path` TEXT,
  `Critical_Alert_Seal` VARCHAR(100),
  `Critical_Alert_Seal_Path` TEXT,
  `Escalation_Document_for_Critical_Alert_Doctors` VARCHAR(100),
  `Escalation_Document_for_Critical_Alert_Doctors_Path` TEXT,
  `Escalation_Document_for_Critical_Alert_Nurses` VARCHAR(100),
  `Escalation_Document_for_Critical_Alert_Nurses_Path` TEXT,
  `Intervention_Taken` VARCHAR(100),
  `Intervention_Taken_Path` TEXT,
  `IPSG2_Others` VARCHAR(100),
  `IPSG2_Others_Path` TEXT,
  `Storage_of_HA_Medication` VARCHAR(100),
  `Storage_of_HA_Medication_Path` TEXT,
  `Are_HAM_Labelled_in_Red_Color` VARCHAR(100),
  `Are_HAM_Labelled_in_Red_Color_Path` TEXT,
  `Are_LASA_Drug_in_TALL_MAN_Label` VARCHAR(100),
  `Are_LASA_Drug_in_TALL_MAN_Label_Path` TEXT,
  `Double_Check_Witness` VARCHAR(100),
  `Double_Check_Witness_Path` TEXT,
  `Con_Electrolytes_Storage` VARCHAR(100),
  `Con_Electrolytes_Storage_Path` TEXT,
  `Con_Electrolytes_Labelling` VARCHAR(100),
  `Con_Electrolytes_Labelling_Path` TEXT,
  `Con_Electrolytes_Dilution_Protocol_Displayed` VARCHAR(100),
  `Con_Electrolytes_Dilution_Protocol_Displayed_Path` TEXT,
  `List_of_Conc_Electrolyte_Displayed` VARCHAR(100),
  `List_of_Conc_Electrolyte_Displayed_Path` TEXT,
  `IPSG4_Surgery` VARCHAR(100),
  `IPSG4_Surgery_Path` TEXT,
  `Anaesthesia` VARCHAR(100),
  `Anaesthesia_Path` TEXT,
  `IPSG4_Procedure` VARCHAR(100),
  `IPSG4_Procedure_Path` TEXT,
  `Site_Marking` VARCHAR(100),
  `Site_Marking_Path` TEXT,
  `Time_Out_OT` VARCHAR(100),
  `Time_Out_OT_Path` TEXT,
  `Cath_Lab` VARCHAR(100),
  `Cath_Lab_Path` TEXT,
  `Endoscopy` VARCHAR(100),
  `Endoscopy_Path` TEXT,
  `Surgery_Check_List_Equipment` VARCHAR(100),
  `Surgery_Check_List_Equipment_Path` TEXT,
  `Implants` VARCHAR(100),
  `Implants_Path` TEXT,
  `Fall_Prevention_Measures` VARCHAR(100),
  `Fall_Prevention_Measures_Path` TEXT,
  `Fall_Risk_Assessment_Morse_Humpty_Dumpty` VARCHAR(100),
  `Fall_Risk_Assessment_Morse_Humpty_Dumpty_Path` TEXT,
  `Reassessment_Followed_by_fall` VARCHAR(100),
  `Reassessment_Followed_by_fall_Path` TEXT,
  `Uploaded_By` VARCHAR(100),
  `Uploaded_Time` DATETIME
);

CREATE TABLE IF NOT EXISTS safety_of_high_alert_medications_checklist (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Audited_By VARCHAR(100),
  Unit VARCHAR(100),
  Field1 VARCHAR(100), Field2 VARCHAR(100), Field3 VARCHAR(100), Field4 VARCHAR(100), Field5 VARCHAR(100), Field6 VARCHAR(100), Field7 VARCHAR(100), Field8 VARCHAR(100), Field9 VARCHAR(100), Field10 VARCHAR(100), Field11 VARCHAR(100), Field12 VARCHAR(100), Field13 VARCHAR(100), Field14 VARCHAR(100), Field15 VARCHAR(100), Field16 VARCHAR(100), Field17 VARCHAR(100), Field18 VARCHAR(100), Field19 VARCHAR(100), Field20 VARCHAR(100), Field21 VARCHAR(100),
  Created_By VARCHAR(100),
  Created_Time DATETIME
);

CREATE TABLE IF NOT EXISTS safe_use_of_concentrated_electrolytes (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Audited_By VARCHAR(100),
  UHID VARCHAR(50),
  Field1 VARCHAR(100), Field2 VARCHAR(100), Field3 VARCHAR(100), Field4 VARCHAR(100), Field5 VARCHAR(100), Field6 VARCHAR(100), Field7 VARCHAR(100), Field8 VARCHAR(100), Field9 VARCHAR(100), Field10 VARCHAR(100),
  Created_By VARCHAR(100),
  Created_Time DATETIME
);

CREATE TABLE IF NOT EXISTS discharge_summary_discharge_medication_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  EncounterNo VARCHAR(50),
  Brand_Name VARCHAR(200),
  Generic_Name VARCHAR(200),
  Dose VARCHAR(100),
  Frequency VARCHAR(100),
  Route VARCHAR(100),
  Instructions TEXT,
  Duration VARCHAR(100),
  Indication VARCHAR(200),
  Order_Display_No INT,
  Updated_By VARCHAR(100)
);

-- one discharge medication of an encounter, shown after the ones it already has
DROP PROCEDURE IF EXISTS Insert_discharge_summary_Discharge_Medication_Details;
DELIMITER $$
CREATE PROCEDURE Insert_discharge_summary_Discharge_Medication_Details(IN EncounterNo VARCHAR(50), IN Brand_Name VARCHAR(200), IN Generic_Name VARCHAR(200), IN Dose VARCHAR(100), IN Frequency VARCHAR(100), IN Route VARCHAR(100), IN Instructions TEXT, IN Duration VARCHAR(100), IN Indication VARCHAR(200), IN Updated_By VARCHAR(100))
BEGIN
  INSERT INTO discharge_summary_discharge_medication_details
    (EncounterNo, Brand_Name, Generic_Name, Dose, Frequency, Route, Instructions, Duration, Indication, Order_Display_No, Updated_By)
  SELECT EncounterNo, Brand_Name, Generic_Name, Dose, Frequency, Route, Instructions, Duration, Indication,
    IFNULL(MAX(m.Order_Display_No), 0) + 1, Updated_By
  FROM discharge_summary_discharge_medication_details m WHERE m.EncounterNo = EncounterNo;
END$$
DELIMITER ;

-- one discharge medication of an encounter at the place the caller gives
DROP PROCEDURE IF EXISTS Insert_discharge_summary_Discharge_Medication_Details_New;
DELIMITER $$
CREATE PROCEDURE Insert_discharge_summary_Discharge_Medication_Details_New(IN EncounterNo VARCHAR(50), IN Brand_Name VARCHAR(200), IN Generic_Name VARCHAR(200), IN Dose VARCHAR(100), IN Frequency VARCHAR(100), IN Route VARCHAR(100), IN Instructions TEXT, IN Duration VARCHAR(100), IN Indication VARCHAR(200), IN Updated_By VARCHAR(100), IN Order_Display_No INT)
BEGIN
  INSERT INTO discharge_summary_discharge_medication_details
    (EncounterNo, Brand_Name, Generic_Name, Dose, Frequency, Route, Instructions, Duration, Indication, Order_Display_No, Updated_By)
  VALUES (EncounterNo, Brand_Name, Generic_Name, Dose, Frequency, Route, Instructions, Duration, Indication, Order_Display_No, Updated_By);
END$$
DELIMITER ;

CREATE TABLE IF NOT EXISTS score_card_details (
  UHID VARCHAR(50),
  ENCOUNTER_NO VARCHAR(50),
  PATIENT_NAME VARCHAR(200),
  NAME_OF_THE_SURGEON VARCHAR(200),
  Expected_Discharge_Date VARCHAR(50),
  PREOPERATIVE_DIAGNOSIS VARCHAR(200),
  NAME_OF_THE_SURGERY VARCHAR(200),
  DATE_OF_SURGERY VARCHAR(50),
  STATED_SURGICAL_OUTCOME VARCHAR(20),
  STATED_SURGICAL_OUTCOME_REMARKS TEXT,
  PERI_POST_OPERATIVE_COMPLICATIONS VARCHAR(20),
  PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS TEXT,
  RESOURCE_UTILISATION VARCHAR(20),
  RESOURCE_UTILISATION_REMARKS TEXT,
  PATIENT_SATISFACTION_WITH_OUTCOME VARCHAR(20),
  PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS TEXT,
  TOTAL_SCORE VARCHAR(20),
  Registered_By VARCHAR(100),
  Registered_Time DATETIME,
  Location VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS payor_details (
  Payor_Name VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS bed_eligible_details (
  Eligible_Details VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS doctor_list_for_free_slot (
  Department VARCHAR(200)
);

-- nurses on duty per ward location (ward display)
CREATE TABLE IF NOT EXISTS ward_info_nurses_name_updation (
  Location VARCHAR(200),
  Morning_Nurse VARCHAR(200),
  Evening_Nurse VARCHAR(200),
  Night_Nurse VARCHAR(200),
  Supervisor VARCHAR(200),
  Incharge VARCHAR(200),
  Secretary VARCHAR(200)
);

-- staff grooming audits (NPS)
CREATE TABLE IF NOT EXISTS nps_grooming_details (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Department VARCHAR(100),
  Uniform VARCHAR(20),
  Shave VARCHAR(20),
  Hair VARCHAR(20),
  Face VARCHAR(20),
  Accessories VARCHAR(20),
  Shoes VARCHAR(20),
  Nails VARCHAR(20),
  IDCard VARCHAR(20),
  Remarks VARCHAR(500),
  Total VARCHAR(20),
  Entered_By VARCHAR(100),
  Entered_Time DATETIME
);

-- doctors by specialty (IP cost estimate)
CREATE TABLE IF NOT EXISTS doctor_master (
  Name VARCHAR(200),
  Specialty VARCHAR(200)
);
