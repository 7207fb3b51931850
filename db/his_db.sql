-- his_db: stand-in for the hospital information system's reporting database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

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

CREATE TABLE IF NOT EXISTS vizag_patient_details (
  EMR_CODE VARCHAR(50),
  `Kranium UHID` VARCHAR(50),
  FIRST_NAME VARCHAR(100),
  MID_NAME VARCHAR(100),
  LAST_NAME VARCHAR(100),
  GENDER VARCHAR(20)
);

-- medication chart review audits (MERP) and out-patient prescription audits (POPP)
CREATE TABLE IF NOT EXISTS medication_chart_review_checklist (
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
  Administration_Error VARCHAR(500),
  Other_Administration_Error VARCHAR(500),
  Did_the_error_reach_the_patient VARCHAR(100),
  Outcome_of_the_Event VARCHAR(500),
  Possible_Causes_Contributing_Factors VARCHAR(500),
  Other_Possible_Causes_Contributing_Factors VARCHAR(500),
  Interventions VARCHAR(500),
  Other_Interventions VARCHAR(500),
  Monitoring_Errors VARCHAR(500),
  Created_By VARCHAR(200),
  Created_Time DATETIME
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

-- tumor board cases (RID given by the caller: max+1, first 1001), their uploads, discussions and T-encounters
CREATE TABLE IF NOT EXISTS tumor_board_patient_details (
  RID INT,
  EncounterNo VARCHAR(50),
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Age VARCHAR(20),
  Gender VARCHAR(20),
  Primary_Consultant VARCHAR(200),
  Tumor_Area VARCHAR(200),
  RegisteredBy VARCHAR(200),
  RegisteredDate DATETIME,
  Status VARCHAR(5)
);

DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_Tumor_Board_details(
  IN RID INT, IN EncounterNo VARCHAR(50), IN UHID VARCHAR(50), IN Patient_Name VARCHAR(200), IN Primary_Consultant VARCHAR(200),
  IN RegisteredBy VARCHAR(200), IN Age VARCHAR(20), IN Gender VARCHAR(20), IN Tumor_Area VARCHAR(200))
BEGIN
  INSERT INTO his_db.tumor_board_patient_details (RID, EncounterNo, UHID, Patient_Name, Age, Gender, Primary_Consultant, Tumor_Area,
    RegisteredBy, RegisteredDate, Status)
  VALUES (RID, EncounterNo, UHID, Patient_Name, Age, Gender, Primary_Consultant, Tumor_Area, RegisteredBy, NOW(), '0');
END //
DELIMITER ;

CREATE TABLE IF NOT EXISTS tumor_board_upload_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Request_ID VARCHAR(20),
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Upload_VisitID VARCHAR(50),
  Topic VARCHAR(500),
  Date_of_Visit VARCHAR(50),
  FilePath VARCHAR(500),
  Original_Filename VARCHAR(500),
  Uploaded_By VARCHAR(200),
  Uplaoded_Date DATETIME
);

CREATE TABLE IF NOT EXISTS tumor_board_discussion_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Request_ID VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS tumor_board_t_encounter_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  RID VARCHAR(20),
  T_Encounter_ID INT
);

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
