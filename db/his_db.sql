-- his_db: the hospital's own tables beside the HIS (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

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

CREATE TABLE IF NOT EXISTS discharge_summary_details (
  IP_No VARCHAR(50),
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Age_Gender VARCHAR(50),
  DOA VARCHAR(50),
  Ward VARCHAR(100),
  Primary_Consultant VARCHAR(200),
  phone VARCHAR(20),
  Status VARCHAR(5),
  Reviewed_By VARCHAR(100),
  Reviewer_Remarks TEXT,
  Reviewed_Date DATETIME,
  CP_Update_By VARCHAR(100),
  CP_Updated_Date DATETIME,
  Final_Updated_by VARCHAR(100),
  Final_Updated_Date DATETIME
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

CREATE TABLE IF NOT EXISTS insurance_tracking_details (
  UHID VARCHAR(50),
  ENCOUNTERNO VARCHAR(50),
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
