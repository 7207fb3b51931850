-- qms: the queue management system's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS qms;
USE qms;

CREATE TABLE IF NOT EXISTS his_appointment_list (
  UHID VARCHAR(50),
  `APP DATE` DATE,
  `SLOT TIME` VARCHAR(20),
  `PATIENT NAME` VARCHAR(200),
  AGE VARCHAR(20),
  `CONSULTANT NAME` VARCHAR(200),
  `DEPARTMENT NAME` VARCHAR(200),
  `MOBILE NO` VARCHAR(20),
  `APPIONTMENT STATUS` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS his_appointment_list_call_center (
  UHID VARCHAR(50),
  `APP DATE` DATE,
  `SLOT TIME` VARCHAR(20),
  `PATIENT NAME` VARCHAR(200),
  AGE VARCHAR(20),
  `CONSULTANT NAME` VARCHAR(200),
  `DEPARTMENT NAME` VARCHAR(200),
  `MOBILE NO` VARCHAR(20),
  `APPIONTMENT STATUS` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS his_revenue_daily_revenue_op_report (
  UHID VARCHAR(50),
  DOCTOR VARCHAR(200),
  CURRENTDATE DATE,
  `BILL TIME` VARCHAR(20),
  APPOINTMENTTIME VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS his_revenue_daily_revenue_op_report_call_center (
  UHID VARCHAR(50),
  DOCTOR VARCHAR(200),
  CURRENTDATE DATE,
  `BILL TIME` VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS his_appointment_list_for_varam_sms (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `APP DATE` DATE,
  `APP DATE1` VARCHAR(20),
  `SLOT TIME` VARCHAR(20),
  `PATIENT NAME` VARCHAR(200),
  `CONSULTANT NAME` VARCHAR(200),
  `MOBILE NO` VARCHAR(20),
  `APPIONTMENT STATUS` VARCHAR(50),
  WhatsApp_Status INT DEFAULT 0
);

-- ER follow-up entries: VISIT_DATE is dd-mm-yyyy text; the *_Value columns are filled by the billing side
CREATE TABLE IF NOT EXISTS er_followup_data (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  ENCOUNTERNO VARCHAR(50),
  VISIT_DATE VARCHAR(20),
  DOCTOR VARCHAR(200),
  DEPARTMENT VARCHAR(200),
  MobileNo VARCHAR(20),
  AGE VARCHAR(20),
  SEX VARCHAR(20),
  State VARCHAR(100),
  COUNTRY VARCHAR(100),
  `PAY TYPE` VARCHAR(50),
  `REFERRED BY NAME` VARCHAR(200),
  `REFERRED TYPE` VARCHAR(100),
  Cross_Referral_Details_1 VARCHAR(500),
  Cross_Referral_Details_2 VARCHAR(500),
  Admission_Details VARCHAR(50),
  Admission_Date VARCHAR(50),
  Admission_Remarks VARCHAR(500),
  Radiology_Details VARCHAR(50),
  Radiology_Remarks VARCHAR(500),
  Lab_Details VARCHAR(50),
  Lab_Remarks VARCHAR(500),
  Procedure_Details VARCHAR(50),
  Pharmacy_Details VARCHAR(50),
  Upload_File_Path1 VARCHAR(500),
  Upload_File_Path2 VARCHAR(500),
  Uploaded_By VARCHAR(100),
  Uploaded_Time DATETIME,
  Radiology_Value VARCHAR(50),
  Lab_Value VARCHAR(50),
  Procedure_Value VARCHAR(50),
  OP_Pharmacy_Value VARCHAR(50)
);

DROP PROCEDURE IF EXISTS SP_Save_ER_Followup_Details;
DELIMITER $$
-- saves one ER follow-up entry (api/License/Save_ER_Followup_Data)
CREATE PROCEDURE SP_Save_ER_Followup_Details(
  IN UHID VARCHAR(50), IN PatientName VARCHAR(200), IN ENCOUNTERNO VARCHAR(50), IN VISIT_DATE VARCHAR(20),
  IN Doctor_Name VARCHAR(200), IN Department VARCHAR(200), IN MobileNo VARCHAR(20),
  IN Cross_Referral_Details_1 VARCHAR(500), IN Cross_Referral_Details_2 VARCHAR(500),
  IN Admission_Details VARCHAR(50), IN Admission_Date VARCHAR(50), IN Admission_Remarks VARCHAR(500),
  IN Radiology_Details VARCHAR(50), IN Lab VARCHAR(50), IN Procedure_Details VARCHAR(50), IN Pharmacy VARCHAR(50),
  IN FileName VARCHAR(500), IN FileName2 VARCHAR(500), IN Uploaded_By VARCHAR(100),
  IN Radiology_Remarks VARCHAR(500), IN Lab_Remarks VARCHAR(500), IN Pay_Type VARCHAR(50),
  IN Referred_By_Name VARCHAR(200), IN Referred_Type VARCHAR(100), IN Age VARCHAR(20), IN Sex VARCHAR(20),
  IN State VARCHAR(100), IN Country VARCHAR(100))
BEGIN
  INSERT INTO er_followup_data (UHID, `PATIENT NAME`, ENCOUNTERNO, VISIT_DATE, DOCTOR, DEPARTMENT, MobileNo,
    Cross_Referral_Details_1, Cross_Referral_Details_2, Admission_Details, Admission_Date, Admission_Remarks,
    Radiology_Details, Lab_Details, Procedure_Details, Pharmacy_Details, Upload_File_Path1, Upload_File_Path2,
    Uploaded_By, Uploaded_Time, Radiology_Remarks, Lab_Remarks, `PAY TYPE`, `REFERRED BY NAME`, `REFERRED TYPE`,
    AGE, SEX, State, COUNTRY)
  VALUES (UHID, PatientName, ENCOUNTERNO, VISIT_DATE, Doctor_Name, Department, MobileNo,
    Cross_Referral_Details_1, Cross_Referral_Details_2, Admission_Details, Admission_Date, Admission_Remarks,
    Radiology_Details, Lab, Procedure_Details, Pharmacy, FileName, FileName2,
    Uploaded_By, NOW(), Radiology_Remarks, Lab_Remarks, Pay_Type, Referred_By_Name, Referred_Type,
    Age, Sex, State, Country);
END$$
DELIMITER ;
