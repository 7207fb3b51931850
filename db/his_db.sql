-- his_db: the hospital's own application database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

CREATE TABLE IF NOT EXISTS tumor_board_attending_doctor_details (
  Request_ID VARCHAR(50),
  T_ID VARCHAR(50),
  Department VARCHAR(200),
  Doctor_ID VARCHAR(50),
  Doctor_Name VARCHAR(200),
  Doctor_Category VARCHAR(50),
  OTP VARCHAR(20),
  Mobile_No VARCHAR(20),
  Status VARCHAR(5),
  OTP_Verifified_By VARCHAR(100)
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

-- surgical outcome score cards; Location MGMHC, PELMELIX or MGMAD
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

-- master health check patients; each service column is 'Available' when the package has it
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
  Uploaded_Time DATETIME,
  Pap_Smear VARCHAR(20),
  Opthal VARCHAR(20),
  Cardiology_Consultation VARCHAR(20),
  ENT_Consultation VARCHAR(20),
  Dental_Consultation VARCHAR(20),
  Obgyn_Consultation VARCHAR(20),
  Urology_Consultation VARCHAR(20),
  Gastroenterology_Consultation VARCHAR(20),
  Audio VARCHAR(20),
  PFT VARCHAR(20),
  XRay VARCHAR(20),
  USG VARCHAR(20),
  ECG VARCHAR(20),
  Echo VARCHAR(20),
  TMT VARCHAR(20),
  Mammo VARCHAR(20),
  BMD VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS medication_chart_review_checklist (
  Outcome_of_the_Event TEXT,
  Possible_Causes_Contributing_Factors TEXT,
  Interventions TEXT,
  Administration_Error TEXT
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

-- Status '0' until the transport desk issues the passes
CREATE TABLE IF NOT EXISTS gate_pass_entry_transport_department (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Department VARCHAR(200),
  Designation VARCHAR(200),
  MobileNo VARCHAR(20),
  No_of_Vehicle VARCHAR(5),
  Type_of_Vehicle1 VARCHAR(50),
  Vehicle_Number1 VARCHAR(20),
  Type_of_Vehicle2 VARCHAR(50),
  Vehicle_Number2 VARCHAR(20),
  Updated_By VARCHAR(100),
  Updated_Date DATETIME,
  Status VARCHAR(5) DEFAULT '0',
  Vehicle1_Pass_No VARCHAR(50),
  Vehicle2_Pass_No VARCHAR(50)
);

-- the call dates are kept as the caller sends them ('' when not given)
CREATE TABLE IF NOT EXISTS phc_followup_details (
  `Encounter No` VARCHAR(50),
  UHID VARCHAR(50),
  PatientName VARCHAR(200),
  DOB VARCHAR(50),
  Gender VARCHAR(10),
  `Visit Date` DATE,
  Department VARCHAR(200),
  Payor VARCHAR(200),
  State VARCHAR(100),
  MobileNo VARCHAR(20),
  Location VARCHAR(50),
  Called_Date VARCHAR(50),
  Called_By VARCHAR(100),
  Disposition VARCHAR(100),
  Call_Back_Date VARCHAR(50),
  Appointment_Date VARCHAR(50),
  Comments TEXT,
  Status VARCHAR(5),
  Disposition_2nd_Chance VARCHAR(100),
  Call_Back_Date_2nd_Chance VARCHAR(50),
  Appointment_Date_2nd_Chance VARCHAR(50),
  Comments_2nd_Chance TEXT,
  Called_Date_2nd_Chance VARCHAR(50),
  Called_By_2nd_Chance VARCHAR(100)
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

DELIMITER //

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
END //

DELIMITER ;
