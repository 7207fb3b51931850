-- his_db: stand-in for the hospital information system's side database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

-- PHC/MHC follow-up calls (1st and 2nd attempt)
CREATE TABLE IF NOT EXISTS phc_followup_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `Visit Date` DATETIME,
  Called_By VARCHAR(100),
  Disposition VARCHAR(100),
  Disposition_2nd_Chance VARCHAR(100),
  `Encounter No` VARCHAR(50),
  UHID VARCHAR(50),
  PatientName VARCHAR(200),
  DOB VARCHAR(50),
  Gender VARCHAR(10),
  Department VARCHAR(200),
  Payor VARCHAR(200),
  State VARCHAR(100),
  MobileNo VARCHAR(20),
  Location VARCHAR(50),
  Called_Date VARCHAR(50),
  Call_Back_Date VARCHAR(50),
  Appointment_Date VARCHAR(50),
  Comments TEXT,
  Status VARCHAR(5),
  Call_Back_Date_2nd_Chance VARCHAR(50),
  Appointment_Date_2nd_Chance VARCHAR(50),
  Comments_2nd_Chance TEXT,
  Called_Date_2nd_Chance VARCHAR(50),
  Called_By_2nd_Chance VARCHAR(100)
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
  Vehicle2_Pass_No VARCHAR(50),
  Updated_Date DATETIME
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
  RID INT,
  EncounterNo VARCHAR(50),
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Age VARCHAR(20),
  Gender VARCHAR(20),
  Primary_Consultant VARCHAR(200),
  RegisteredDate DATETIME,
  Status VARCHAR(5),
  Tumor_Area VARCHAR(200),
  RegisteredBy VARCHAR(200)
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
  Status VARCHAR(5) DEFAULT '0',
  Qualification VARCHAR(200)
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
  Topic VARCHAR(500),
  FilePath VARCHAR(500),
  Original_Filename VARCHAR(500),
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Upload_VisitID VARCHAR(50),
  Date_of_Visit VARCHAR(50),
  Uploaded_By VARCHAR(200),
  Uplaoded_Date DATETIME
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
  DEPARTMENT VARCHAR(200),
  `SERVICE CODE` VARCHAR(50),
  `SERVICE GROUPNAME` VARCHAR(200),
  `SERVICE NAME` VARCHAR(200),
  `CT TIME` DATETIME,
  `COLLECTED BY` VARCHAR(100),
  `IT TIME` DATETIME,
  `IT COLLECTED BY` VARCHAR(100),
  `PATIENT TYPE` VARCHAR(50),
  LOCATION VARCHAR(100)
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
  Department VARCHAR(200),
  BillDate VARCHAR(50),
  ServiceCode VARCHAR(50),
  CountryType VARCHAR(50),
  PatientType VARCHAR(50),
  PackageName VARCHAR(200),
  Registration_Bill VARCHAR(50),
  XRay VARCHAR(50),
  PP_Time VARCHAR(50),
  status VARCHAR(10),
  Uploaded_Time DATETIME,
  Pap_Smear VARCHAR(50),
  Opthal VARCHAR(50),
  Cardiology_Consultation VARCHAR(50),
  ENT_Consultation VARCHAR(50),
  Dental_Consultation VARCHAR(50),
  Obgyn_Consultation VARCHAR(50),
  Urology_Consultation VARCHAR(50),
  Gastroenterology_Consultation VARCHAR(50),
  Audio VARCHAR(50),
  PFT VARCHAR(50),
  USG VARCHAR(50),
  ECG VARCHAR(50),
  Echo VARCHAR(50),
  TMT VARCHAR(50),
  Mammo VARCHAR(50),
  BMD VARCHAR(50),
  Vitals VARCHAR(50),
  Fasting VARCHAR(50),
  PastHistory VARCHAR(50),
  Uploaded_By VARCHAR(100)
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
  PREOPERATIVE_DIAGNOSIS TEXT,
  NAME_OF_THE_SURGERY TEXT,
  DATE_OF_SURGERY VARCHAR(50),
  STATED_SURGICAL_OUTCOME VARCHAR(10),
  STATED_SURGICAL_OUTCOME_REMARKS TEXT,
  PERI_POST_OPERATIVE_COMPLICATIONS VARCHAR(10),
  PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS TEXT,
  RESOURCE_UTILISATION VARCHAR(10),
  RESOURCE_UTILISATION_REMARKS TEXT,
  PATIENT_SATISFACTION_WITH_OUTCOME VARCHAR(10),
  PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS TEXT,
  TOTAL_SCORE VARCHAR(10),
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
  SNO INT,
  NAME VARCHAR(200),
  Department VARCHAR(200)
);

-- today's admissions (DATE as dd-MMM-yyyy) with the patient's arrival time entered at reception
CREATE TABLE IF NOT EXISTS admission_list (
  `DATE` VARCHAR(50),
  `TIME` VARCHAR(20),
  UHID VARCHAR(50),
  PATIENTNAME VARCHAR(200),
  `ENCOUNTER NO` VARCHAR(50),
  AGE VARCHAR(20),
  SEX VARCHAR(20),
  `CONSULTANT NAME` VARCHAR(200),
  DEPARTMENT VARCHAR(200),
  `WARD / ROOM / BED` VARCHAR(200),
  Patient_Arraival_Time VARCHAR(50),
  Entered_By VARCHAR(100),
  Entered_Time DATETIME
);

-- admissions as loaded for the wifi service (Admission Date as dd-MMM-yyyy)
CREATE TABLE IF NOT EXISTS `discharged patient list_for_wifi_service` (
  UHID VARCHAR(50),
  `Admission Date` VARCHAR(50),
  EncounterNo VARCHAR(50),
  `Patient Name` VARCHAR(200),
  `ER to IP` VARCHAR(50),
  `OP to IP` VARCHAR(50),
  `Covid flag` VARCHAR(50),
  `Admitting Ward type` VARCHAR(100),
  `Bed/Room No` VARCHAR(50),
  `Admitting Bed Category` VARCHAR(100),
  `Chargeable bed category` VARCHAR(100),
  `Admitting doctor` VARCHAR(200),
  Department VARCHAR(200),
  `Payor type` VARCHAR(100),
  `Payor name` VARCHAR(200),
  DischargeDate VARCHAR(50),
  `Discharge bed category` VARCHAR(100),
  `Discharge Ward type` VARCHAR(100),
  `Discharge type` VARCHAR(100),
  country VARCHAR(100),
  MobileNo VARCHAR(20),
  isSMSSent VARCHAR(5),
  SMS_Sent_Time VARCHAR(50),
  Time VARCHAR(20),
  Location VARCHAR(50),
  Modified_By VARCHAR(100),
  Modified_Time DATETIME
);

-- the HIS patient registrations (pharmacy token desk)
CREATE TABLE IF NOT EXISTS `new registration report` (
  UHID VARCHAR(50),
  `Patient Name` VARCHAR(200),
  `Mobile No` VARCHAR(20),
  `Registered Date` DATETIME,
  Country VARCHAR(100),
  isSMSSent INT DEFAULT 0
);

-- ward pharmacy orders not yet issued (ORDER DATE as dd-MMM-yyyy HH:mm) and the wards to choose from
CREATE TABLE IF NOT EXISTS pharmacy_pending (
  UHID VARCHAR(50),
  `ENCOUNTER NO` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  AGE VARCHAR(20),
  SEX VARCHAR(20),
  PRIORITY VARCHAR(50),
  `ORDER NO` VARCHAR(50),
  PAYER VARCHAR(200),
  `ORDER DATE` VARCHAR(50),
  `ORDER QTY` VARCHAR(20),
  `ITEM NAME` VARCHAR(300),
  `ORDER BY` VARCHAR(200),
  `WARD NAME` VARCHAR(200),
  `CONSULTANT NAME` VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS department_list_pharmacy_pending (
  Department VARCHAR(200)
);

-- doctors' weekly OP hours (e.g. 09:00-13:00), minutes per patient and break, per weekday
CREATE TABLE IF NOT EXISTS doctor_consulting_schedule_report (
  `DOCTOR NAME` VARCHAR(200),
  DEPARTMENT VARCHAR(200),
  MONDAY VARCHAR(100),
  MON_TIMEPERPATIENT VARCHAR(20),
  MON_BREAK_1 VARCHAR(100),
  TUESDAY VARCHAR(100),
  TUE_TIMEPERPATIENT VARCHAR(20),
  TUE_BREAK_1 VARCHAR(100),
  WEDNESDAY VARCHAR(100),
  WED_TIMEPERPATIENT VARCHAR(20),
  WED_BREAK_1 VARCHAR(100),
  THURSDAY VARCHAR(100),
  THU_TIMEPERPATIENT VARCHAR(20),
  THU_BREAK_1 VARCHAR(100),
  FRIDAY VARCHAR(100),
  FRI_TIMEPERPATIENT VARCHAR(20),
  FRI_BREAK_1 VARCHAR(100),
  SATURDAY VARCHAR(100),
  SAT_TIMEPERPATIENT VARCHAR(20),
  SAT_BREAK_1 VARCHAR(100)
);

-- self-pay balance SMS log (api/Ticket payable report)
CREATE TABLE IF NOT EXISTS sms_sent_details_payable_report (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  PatientName VARCHAR(200),
  MobileNo VARCHAR(20),
  Amount VARCHAR(20),
  SMS_Sent_By VARCHAR(100),
  SMS_Sent_Time DATETIME
);

-- cross-consultant references of in-patients
CREATE TABLE IF NOT EXISTS cross_consultant_reference_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  PatientName VARCHAR(200),
  Patient_MobileNo VARCHAR(20),
  Referred_Doctor_Name VARCHAR(200),
  Referred_Doctor_MobileNo VARCHAR(20),
  Registered_By VARCHAR(100),
  Registered_Time DATETIME
);

-- interpreters; a new one is active (Inactive 0), as the list reads it
CREATE TABLE IF NOT EXISTS interpreter_list (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `Employee Name` VARCHAR(200),
  Department VARCHAR(100),
  `Phone No` VARCHAR(20),
  Language VARCHAR(100),
  Type VARCHAR(50),
  Remarks VARCHAR(500),
  Registered_By VARCHAR(100),
  Registered_Time DATETIME,
  Inactive INT DEFAULT 0
);

-- patients due for discharge (PROM module); dates as the HIS writes them: ENCDATE a date, PLANNED DISCHARGE DATE '14-July-2024'
CREATE TABLE IF NOT EXISTS pending_discharge (
  DATE VARCHAR(20),
  UHID VARCHAR(50),
  `ENCOUNTER NO` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  AGE VARCHAR(20),
  SEX VARCHAR(20),
  `MOBILE NO` VARCHAR(20),
  ENCDATE DATETIME,
  `PLANNED DISCHARGE DATE` VARCHAR(30),
  STATUS VARCHAR(5),
  Diagnosis VARCHAR(500),
  POD VARCHAR(100),
  Medicine_Order_Details TEXT,
  Medicine_Order_Status VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS list_of_forms (
  Department VARCHAR(100),
  Form_Name VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS prom_details (
  UHID VARCHAR(50), EncounterNo VARCHAR(50), Patient_Name VARCHAR(200), Age VARCHAR(20), DOA VARCHAR(20), DOD VARCHAR(20),
  Diagnosis VARCHAR(500), POD VARCHAR(100), Form_Type VARCHAR(100),
  Question1 VARCHAR(200), Question2 VARCHAR(200), Question3 VARCHAR(200), Question4 VARCHAR(200), Question5 VARCHAR(200),
  Question6 VARCHAR(200), Question7 VARCHAR(200), Question8 VARCHAR(200), Question9 VARCHAR(200), Question10 VARCHAR(200),
  Question11 VARCHAR(200), Question12 VARCHAR(200), Question13 VARCHAR(200), Question14 VARCHAR(200), Question15 VARCHAR(200),
  Question16 VARCHAR(200),
  Registered_Time DATETIME
);

-- IP review: discharged patients (`DOD - TIME` as '14-July-2024 10:30'), their review date (yyyy-mm-dd or 'No Review Date')
-- and the call centre's two follow-up calls
CREATE TABLE IF NOT EXISTS discharge_list_for_ip_review (
  UHID VARCHAR(50), `ENCOUNTER NO` VARCHAR(50), `Patient Name` VARCHAR(200), DoctorName VARCHAR(200), WardName VARCHAR(100),
  Department VARCHAR(100), `DOD - TIME` VARCHAR(30), `REVIEW DATE` VARCHAR(30), `MOBILE NO` VARCHAR(20), REMARKS VARCHAR(500),
  `1st_Review_Remarks` VARCHAR(500), `2nd_Review_Remarks` VARCHAR(500), UPDATEDBY VARCHAR(100), UPDATEDTIME DATETIME,
  Status VARCHAR(5), FINAL_STATUS VARCHAR(100), `ENTERED BY` VARCHAR(100), `ENTERED DATE` DATETIME,
  Appointment_Date VARCHAR(30), Doctor VARCHAR(200), DepartmentName VARCHAR(100), SlotTime VARCHAR(30),
  First_Review_Comments VARCHAR(500), Second_Review_Comments VARCHAR(500)
);

CREATE TABLE IF NOT EXISTS discharge_list_for_ip_review_valralin_quametro (
  UHID VARCHAR(50), `ENCOUNTER NO` VARCHAR(50), `Patient Name` VARCHAR(200), DoctorName VARCHAR(200), WardName VARCHAR(100),
  Department VARCHAR(100), `DOD - TIME` VARCHAR(30), `REVIEW DATE` VARCHAR(30), `MOBILE NO` VARCHAR(20),
  `1st_Review_Remarks` VARCHAR(500), `2nd_Review_Remarks` VARCHAR(500), UPDATEDBY VARCHAR(100), UPDATEDTIME DATETIME,
  Status VARCHAR(5), FINAL_STATUS VARCHAR(100), `ENTERED BY` VARCHAR(100), `ENTERED DATE` DATETIME,
  Appointment_Date VARCHAR(30), Doctor VARCHAR(200), DepartmentName VARCHAR(100), SlotTime VARCHAR(30),
  First_Review_Comments VARCHAR(500), Second_Review_Comments VARCHAR(500)
);

-- OP review: out-patients due for a follow-up; dates as text dd-mm-yyyy (some dd/mm/yyyy)
CREATE TABLE IF NOT EXISTS op_next_review_date (
  UHID VARCHAR(50), `ENCOUNTER NO` VARCHAR(50), `Patient Name` VARCHAR(200), `MOBILE NO` VARCHAR(20),
  `Doctor Name` VARCHAR(200), Department VARCHAR(100), `Encounter Date` VARCHAR(30), `Followup Date` VARCHAR(30),
  Status VARCHAR(5), `1st_Review_Remarks` VARCHAR(500), `2nd_Review_Remarks` VARCHAR(500), UPDATEDBY VARCHAR(100),
  UPDATEDTIME DATETIME, FINAL_STATUS VARCHAR(100), `ENTERED BY` VARCHAR(100), `ENTERED DATE` DATETIME,
  Appointment_Date VARCHAR(30), Doctor VARCHAR(200), DepartmentName VARCHAR(100), SlotTime VARCHAR(30),
  First_Review_Comments VARCHAR(500), Second_Review_Comments VARCHAR(500)
);

-- ER review: ER visits (`ENCOUNTER DATE` as '14-July-2024'), the ER team's outcome and the call centre's follow-up
CREATE TABLE IF NOT EXISTS er_next_review_date (
  `ENCOUNTER DATE` VARCHAR(30), UHID VARCHAR(50), `ENCOUNTER NO` VARCHAR(50), `Patient Name` VARCHAR(200), AGE VARCHAR(20),
  SEX VARCHAR(20), `Doctor Name` VARCHAR(200), Department VARCHAR(100), `VISIT TYPE BY PATIENT` VARCHAR(50),
  `ENCOUNTER TYPE` VARCHAR(20), `PAY TYPE` VARCHAR(100), `REFERRED TYPE` VARCHAR(100), `REFERRED BY NAME` VARCHAR(200),
  `CONTACT NUMBER` VARCHAR(20), `COUNTRY NAME` VARCHAR(100), OUTCOME VARCHAR(200), Diagnosis VARCHAR(500),
  `STAFFS DETAILS` VARCHAR(500), `DAMA REASONS` VARCHAR(500), Review_Date VARCHAR(30), Remarks VARCHAR(500),
  ER_Person_name VARCHAR(200), `MLC STATUS` VARCHAR(20), `CALLING DATE` VARCHAR(30), `CALLED BY` VARCHAR(100),
  Called_Time_ER VARCHAR(30), `APPOINTMENT FIXED_STATUS` VARCHAR(10), Appointment_Date VARCHAR(30), Appointment_Time VARCHAR(30),
  Doctor_Name_ER VARCHAR(200), Appointment_Date2 VARCHAR(30), Appointment_Date3 VARCHAR(30), Appointment_Time2 VARCHAR(30),
  Appointment_Time3 VARCHAR(30), Doctor_Name2 VARCHAR(200), Doctor_Name3 VARCHAR(200), Updated_Time_ER DATETIME,
  `1st Followup` VARCHAR(500), `Called Date` VARCHAR(30), `Calling Time` VARCHAR(30), Appointment_booked_Status_Agent VARCHAR(10),
  Called_By_Aget VARCHAR(100), Final_Status VARCHAR(100), Status VARCHAR(5), Updated_Time_CT DATETIME
);

CREATE TABLE IF NOT EXISTS tumor_board_doctor_details_master_sign (
  DoctorID VARCHAR(50),
  Department VARCHAR(200),
  Doctor_Name VARCHAR(200),
  Qualification VARCHAR(200),
  Original_Filename VARCHAR(255),
  Signature VARCHAR(255),
  Uploaded_By VARCHAR(100),
  Uploaded_Date DATETIME
);

CREATE TABLE IF NOT EXISTS medication_chart_review_checklist (
  Outcome_of_the_Event VARCHAR(500),
  Possible_Causes_Contributing_Factors VARCHAR(500),
  Interventions VARCHAR(500),
  Administration_Error VARCHAR(500),
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Auditor_Name VARCHAR(200),
  No_of_Medications VARCHAR(20),
  Date_of_Audit DATE,
  Location VARCHAR(200),
  Drug_Name_Description VARCHAR(1000),
  Prescribing_Error VARCHAR(500),
  Transcription_Error VARCHAR(500),
  Dispensing_Error VARCHAR(500),
  Other_Administration_Error VARCHAR(500),
  Did_the_error_reach_the_patient VARCHAR(100),
  Other_Possible_Causes_Contributing_Factors VARCHAR(500),
  Other_Interventions VARCHAR(500),
  Monitoring_Errors VARCHAR(500),
  Created_By VARCHAR(200),
  Created_Time DATETIME
);

CREATE TABLE IF NOT EXISTS ixrarex_patient_details (
  UHID VARCHAR(50),
  `Visit ID` VARCHAR(50),
  PatientName VARCHAR(200),
  `Visit Date` DATETIME,
  `Patient Visit Type` VARCHAR(50),
  Careprovider VARCHAR(200),
  Department VARCHAR(200),
  Locationame VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS whatsapp_template_list (
  Template_Name VARCHAR(200),
  Content TEXT,
  Type VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS whatsapp_sms_sent_details (
  Template_Name VARCHAR(200),
  EmpNo VARCHAR(50),
  EmpName VARCHAR(200),
  MobileNo VARCHAR(20),
  SMS_Sent_BY VARCHAR(100),
  SMS_Sent_Time DATETIME
);

CREATE TABLE IF NOT EXISTS employee_db (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Department VARCHAR(200),
  Designation VARCHAR(200),
  MobileNo VARCHAR(20),
  blocked VARCHAR(5) DEFAULT '0',
  Reason_for_Disable VARCHAR(500)
);

CREATE TABLE IF NOT EXISTS employee_current_data (
  Code VARCHAR(50),
  `Employee Name` VARCHAR(200),
  Department VARCHAR(200),
  Designation VARCHAR(200),
  Phone VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS antibiotic_tracking_data_collection (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Age VARCHAR(50),
  Sex VARCHAR(10),
  Location VARCHAR(100),
  Consultant_Name VARCHAR(200),
  High_End_antibiotic_Form VARCHAR(50),
  Form_Compliance VARCHAR(50),
  Dignosis TEXT,
  Culture_Sent VARCHAR(50),
  Date_of_Culture VARCHAR(50),
  Specimen VARCHAR(200),
  Others_Pls VARCHAR(200),
  Organisms VARCHAR(200),
  Treatment TEXT,
  Date_of_starting_Antibiotic VARCHAR(50),
  Antibiotic_Allergy VARCHAR(50),
  If_Yes VARCHAR(200),
  Name_of_Antibiotic_Dose_Frequency TEXT,
  ID_Involved VARCHAR(50),
  Compile_with_Policy VARCHAR(50),
  Action TEXT,
  Date_on_which_action_taken VARCHAR(50),
  Created_By VARCHAR(100),
  Created_Time DATETIME
);

CREATE TABLE IF NOT EXISTS op_refund_acknowledment_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  EncounterNo VARCHAR(50),
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Bill_Date VARCHAR(50),
  Bill_Type VARCHAR(50),
  Bill_Amount VARCHAR(20),
  Credit_Note_Amount VARCHAR(20),
  Credit_Note_Remarks TEXT,
  Acknowledgement_Received_By VARCHAR(100),
  Acknowledgement_Time DATETIME
);

-- website enquiries, written only through sp_web_site_digispoc_data_insert
CREATE TABLE IF NOT EXISTS web_site_digispoc_data (
  id INT AUTO_INCREMENT PRIMARY KEY,
  f_headerfrm VARCHAR(200),
  f_name VARCHAR(200),
  f_email VARCHAR(200),
  f_phnno VARCHAR(20),
  f_msgstatus VARCHAR(10),
  f_Msg_content_if_yes TEXT,
  f_Source VARCHAR(200),
  f_Campaign VARCHAR(200),
  f_Medium VARCHAR(200),
  f_URL VARCHAR(500),
  f_Dept VARCHAR(200),
  f_loc VARCHAR(200),
  f_Org VARCHAR(200),
  f_country VARCHAR(100),
  f_state VARCHAR(100),
  f_city VARCHAR(100),
  f_speciality VARCHAR(200),
  f_pastvisited VARCHAR(50),
  f_Formname VARCHAR(200),
  f_age VARCHAR(20),
  f_procedure VARCHAR(200),
  f_Designation VARCHAR(200),
  f_Activitycodes VARCHAR(200),
  Created_Time DATETIME
);

DELIMITER $$
-- one website enquiry: one row (the caller answers success only when the call reports exactly 1 row)
CREATE OR REPLACE PROCEDURE sp_web_site_digispoc_data_insert(
  IN f_headerfrm VARCHAR(200), IN f_name VARCHAR(200), IN f_email VARCHAR(200), IN f_phnno VARCHAR(20),
  IN f_msgstatus VARCHAR(10), IN f_Msg_content_if_yes TEXT, IN f_Source VARCHAR(200), IN f_Campaign VARCHAR(200),
  IN f_Medium VARCHAR(200), IN f_URL VARCHAR(500), IN f_Dept VARCHAR(200), IN f_loc VARCHAR(200), IN f_Org VARCHAR(200),
  IN f_country VARCHAR(100), IN f_state VARCHAR(100), IN f_city VARCHAR(100), IN f_speciality VARCHAR(200),
  IN f_pastvisited VARCHAR(50), IN f_Formname VARCHAR(200), IN f_age VARCHAR(20), IN f_procedure VARCHAR(200),
  IN f_Designation VARCHAR(200), IN f_Activitycodes VARCHAR(200))
BEGIN
  INSERT INTO web_site_digispoc_data (f_headerfrm, f_name, f_email, f_phnno, f_msgstatus, f_Msg_content_if_yes, f_Source,
    f_Campaign, f_Medium, f_URL, f_Dept, f_loc, f_Org, f_country, f_state, f_city, f_speciality, f_pastvisited, f_Formname,
    f_age, f_procedure, f_Designation, f_Activitycodes, Created_Time)
  VALUES (f_headerfrm, f_name, f_email, f_phnno, f_msgstatus, f_Msg_content_if_yes, f_Source,
    f_Campaign, f_Medium, f_URL, f_Dept, f_loc, f_Org, f_country, f_state, f_city, f_speciality, f_pastvisited, f_Formname,
    f_age, f_procedure, f_Designation, f_Activitycodes, NOW());
END $$
DELIMITER ;

-- Quametro / Kranium service, tariff and pharmacy item mappings
CREATE TABLE IF NOT EXISTS servicename_quametro (
  `Lanratra HIS Service Name` VARCHAR(500),
  `VALRALIN HIS Service Description` VARCHAR(500)
);

CREATE TABLE IF NOT EXISTS quametro_opd_tariff (
  `Lanratra HIS Service Code` VARCHAR(50),
  `Lanratra HIS Service Description` VARCHAR(500),
  OPD VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS quametro_ip_tariff (
  `Lanratra HIS Service Code` VARCHAR(50),
  `Lanratra HIS Service Description` VARCHAR(500),
  EMERGENCY VARCHAR(20),
  `DAYCARE GENERAL` VARCHAR(20),
  `DAYCARE SINGLE` VARCHAR(20),
  `DAYCARE TWIN` VARCHAR(20),
  `GENERAL WARD` VARCHAR(20),
  `TWIN SHARING` VARCHAR(20),
  `SINGLE ROOM` VARCHAR(20),
  ICU VARCHAR(20),
  `DELUXE ROOM` VARCHAR(20),
  SUITE VARCHAR(20),
  `Group for VALRALIN HIS` VARCHAR(200),
  `Report Main Group` VARCHAR(200),
  `Report Sub Group` VARCHAR(200),
  `Lanratra Billing Class Name` VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS billing_prices_kranium (
  Code VARCHAR(50),
  Description VARCHAR(500),
  `Effective From` VARCHAR(50),
  `Expiry Date` VARCHAR(50),
  RJ22STANDARD VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS quametro_pharmacy_data (
  `Item Name Quametro` VARCHAR(500),
  `Item Code` VARCHAR(50),
  `Item Name VALRALIN` VARCHAR(500),
  `Item Code VALRALIN` VARCHAR(50)
);

-- patient registration copies (Quametro, Vizag)
CREATE TABLE IF NOT EXISTS quametro_db (
  UHID VARCHAR(50),
  Current_UHID VARCHAR(50),
  OldUHID VARCHAR(50),
  title VARCHAR(20),
  firstname VARCHAR(100),
  middlename VARCHAR(100),
  LastName VARCHAR(100),
  DateOfBirth VARCHAR(50),
  gender VARCHAR(20),
  CountryName VARCHAR(100),
  address VARCHAR(500),
  LCity VARCHAR(100),
  State VARCHAR(100),
  LPINCode VARCHAR(20),
  Country VARCHAR(100),
  MobileNo VARCHAR(50),
  EMail VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS pharmacy_out_patient_prescription_checklist (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Auditor_By VARCHAR(200),
  Location VARCHAR(200),
  Patient_Name VARCHAR(200),
  UHID VARCHAR(50),
  Age VARCHAR(20),
  Gender VARCHAR(20),
  Body_Weight VARCHAR(20),
  Date DATE,
  Department VARCHAR(200),
  Dignosis VARCHAR(500),
  Brand_Name VARCHAR(50),
  Generic_Name VARCHAR(50),
  Capital_Letters VARCHAR(50),
  Dose VARCHAR(50),
  Dosage_Instruction VARCHAR(50),
  Duration VARCHAR(50),
  Time_of_Administration VARCHAR(50),
  Doctor_Name VARCHAR(50),
  Doctor_Sign VARCHAR(50),
  Doctor_Registration_Number VARCHAR(50),
  Created_By VARCHAR(200),
  Created_Time DATETIME
);

DELIMITER $$
CREATE OR REPLACE PROCEDURE Insert_Tumor_Board_details(
  IN RID INT, IN EncounterNo VARCHAR(50), IN UHID VARCHAR(50), IN Patient_Name VARCHAR(200), IN Primary_Consultant VARCHAR(200),
  IN RegisteredBy VARCHAR(200), IN Age VARCHAR(20), IN Gender VARCHAR(20), IN Tumor_Area VARCHAR(200))
BEGIN
  INSERT INTO his_db.tumor_board_patient_details (RID, EncounterNo, UHID, Patient_Name, Age, Gender, Primary_Consultant, Tumor_Area,
    RegisteredBy, RegisteredDate, Status)
  VALUES (RID, EncounterNo, UHID, Patient_Name, Age, Gender, Primary_Consultant, Tumor_Area, RegisteredBy, NOW(), '0');
END $$
DELIMITER ;

-- doctor-wise occupancy, admissions and discharges sheet (one column per day, July 2022)
CREATE TABLE IF NOT EXISTS book1 (
  DoctorName VARCHAR(200),
  Department VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS occupancy (
  `Doctor Name` VARCHAR(200),
  `01-07-2022` VARCHAR(20), `02-07-2022` VARCHAR(20), `03-07-2022` VARCHAR(20), `04-07-2022` VARCHAR(20),
  `05-07-2022` VARCHAR(20), `06-07-2022` VARCHAR(20), `07-07-2022` VARCHAR(20), `08-07-2022` VARCHAR(20),
  `09-07-2022` VARCHAR(20), `10-07-2022` VARCHAR(20), `11-07-2022` VARCHAR(20), `12-07-2022` VARCHAR(20),
  `13-07-2022` VARCHAR(20), `14-07-2022` VARCHAR(20), `15-07-2022` VARCHAR(20), `16-07-2022` VARCHAR(20),
  `17-07-2022` VARCHAR(20), `18-07-2022` VARCHAR(20), `19-07-2022` VARCHAR(20), `20-07-2022` VARCHAR(20),
  `21-07-2022` VARCHAR(20), `22-07-2022` VARCHAR(20), `23-07-2022` VARCHAR(20), `24-07-2022` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS `ip admission` (
  `Doctor Name` VARCHAR(200),
  `01-07-2022` VARCHAR(20), `02-07-2022` VARCHAR(20), `03-07-2022` VARCHAR(20), `04-07-2022` VARCHAR(20),
  `05-07-2022` VARCHAR(20), `06-07-2022` VARCHAR(20), `07-07-2022` VARCHAR(20), `08-07-2022` VARCHAR(20),
  `09-07-2022` VARCHAR(20), `10-07-2022` VARCHAR(20), `11-07-2022` VARCHAR(20), `12-07-2022` VARCHAR(20),
  `13-07-2022` VARCHAR(20), `14-07-2022` VARCHAR(20), `15-07-2022` VARCHAR(20), `16-07-2022` VARCHAR(20),
  `17-07-2022` VARCHAR(20), `18-07-2022` VARCHAR(20), `19-07-2022` VARCHAR(20), `20-07-2022` VARCHAR(20),
  `21-07-2022` VARCHAR(20), `22-07-2022` VARCHAR(20), `23-07-2022` VARCHAR(20), `24-07-2022` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS discharge (
  `Doctor Name` VARCHAR(200),
  `01-07-2022` VARCHAR(20), `02-07-2022` VARCHAR(20), `03-07-2022` VARCHAR(20), `04-07-2022` VARCHAR(20),
  `05-07-2022` VARCHAR(20), `06-07-2022` VARCHAR(20), `07-07-2022` VARCHAR(20), `08-07-2022` VARCHAR(20),
  `09-07-2022` VARCHAR(20), `10-07-2022` VARCHAR(20), `11-07-2022` VARCHAR(20), `12-07-2022` VARCHAR(20),
  `13-07-2022` VARCHAR(20), `14-07-2022` VARCHAR(20), `15-07-2022` VARCHAR(20), `16-07-2022` VARCHAR(20),
  `17-07-2022` VARCHAR(20), `18-07-2022` VARCHAR(20), `19-07-2022` VARCHAR(20), `20-07-2022` VARCHAR(20),
  `21-07-2022` VARCHAR(20), `22-07-2022` VARCHAR(20), `23-07-2022` VARCHAR(20), `24-07-2022` VARCHAR(20)
);

-- doctors' leave requests and their acknowledgements
CREATE TABLE IF NOT EXISTS doctors_leave_requisition (
  id INT AUTO_INCREMENT PRIMARY KEY,
  From_Date DATE,
  To_Date DATE,
  OP_Covered_By VARCHAR(200),
  OP_Covered_MGMID VARCHAR(50),
  IP_Covered_By VARCHAR(200),
  IP_Covered_MGMID VARCHAR(50),
  Requisition_Type VARCHAR(100),
  Reason VARCHAR(500),
  Telephone_No VARCHAR(50),
  Mobile_No VARCHAR(50),
  Email_ID VARCHAR(200),
  Registered_By VARCHAR(200),
  Registered_Time DATETIME,
  Request_Doctor_Name VARCHAR(200),
  Status VARCHAR(5),
  Registered_Empno VARCHAR(50),
  Head_EmpNo VARCHAR(50),
  Head_MobileNo VARCHAR(20),
  OP_Acknowledged_By VARCHAR(200),
  IP_Acknowledged_By VARCHAR(200),
  DMS_Acknowledged_By VARCHAR(200),
  HR_Acknowledged_By VARCHAR(200),
  OP_Acknowledged_Time DATETIME,
  IP_Acknowledged_Time DATETIME,
  DMS_Acknowledged_Time DATETIME,
  HR_Acknowledged_Time DATETIME
);

-- doctors' logins for the leave requisition
CREATE TABLE IF NOT EXISTS userdetails_doctor_leave_request (
  Username VARCHAR(100),
  Password VARCHAR(100),
  empno VARCHAR(50),
  empname VARCHAR(200),
  Department VARCHAR(100),
  Mail_ID VARCHAR(200),
  adminpriority VARCHAR(5),
  Head_EmpNo VARCHAR(50),
  Head_MobileNo VARCHAR(50),
  Blocked VARCHAR(5),
  MobileNo VARCHAR(20)
);

-- the lab's test directory
CREATE TABLE IF NOT EXISTS lab_directory (
  TestCode VARCHAR(50),
  TestDescription VARCHAR(300),
  Department VARCHAR(200),
  Sample VARCHAR(200),
  SampleInstructions TEXT,
  CapColor VARCHAR(50),
  Method VARCHAR(200),
  CollectionSchedule VARCHAR(200),
  TestCompletion VARCHAR(200),
  AnalyteDescription TEXT,
  Altered_By VARCHAR(100),
  Altered_Time DATETIME
);

CREATE TABLE IF NOT EXISTS `patient visit` (
  UHID VARCHAR(50),
  Careprovider VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS `discharged patient list` (
  UHID VARCHAR(50),
  `Patient Name` VARCHAR(200),
  `Admitting Ward type` VARCHAR(100),
  `Bed/Room No` VARCHAR(50),
  EncounterNo VARCHAR(50),
  `Admitting doctor` VARCHAR(200),
  `Admission Date` DATETIME,
  Department VARCHAR(200),
  isSMSSent INT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS userdetails_wardinfo (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Username VARCHAR(100),
  Password VARCHAR(100),
  department VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS ward_info_nurses_name_updation (
  Location VARCHAR(100),
  Morning_Nurse VARCHAR(200),
  Evening_Nurse VARCHAR(200),
  Night_Nurse VARCHAR(200),
  Supervisor VARCHAR(200),
  Incharge VARCHAR(200),
  Secretary VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS ward_information_new (
  Encounter_No VARCHAR(50),
  uhid VARCHAR(50),
  patientname VARCHAR(200),
  room VARCHAR(50),
  ward VARCHAR(100),
  doa VARCHAR(50),
  doctor VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS ward_information_reference_details (
  uhid VARCHAR(50),
  Encounter_No VARCHAR(50),
  Reference_Details VARCHAR(500)
);

CREATE TABLE IF NOT EXISTS doctor_master (
  Specialty VARCHAR(200),
  MGMID VARCHAR(50),
  Name VARCHAR(200),
  Mobile VARCHAR(20),
  `Active/Inactive` VARCHAR(20),
  location_id VARCHAR(10)
);

CREATE TABLE IF NOT EXISTS language_details (
  Language VARCHAR(100),
  blocked INT DEFAULT 0
);

-- the cloud server's copy of the help desk users (Controllers/LicenseController.LabReportSending.cs)
CREATE TABLE IF NOT EXISTS userdetails_complaint (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Username VARCHAR(100),
  Password VARCHAR(100),
  Blocked VARCHAR(5),
  Department VARCHAR(100),
  Lab_Reports VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS finalized_bill_servicewise_details (
  UHID VARCHAR(50),
  ENCOUNTER VARCHAR(50),
  `BILL DATE` VARCHAR(50),
  `SERVICE CODE` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS lab_report_whatsapp_sent_to_patients (
  Lab_No VARCHAR(50)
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
