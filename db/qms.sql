-- qms: the OP queue (QMS), appointment and OP follow-up module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS qms;
USE qms;

-- today's OP visits in the doctors' queue
CREATE TABLE IF NOT EXISTS patientdetails_qms (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  PatientName VARCHAR(200),
  DoctorName VARCHAR(200),
  Department VARCHAR(200),
  Status VARCHAR(10),
  EncounterNo VARCHAR(50),
  Age VARCHAR(20),
  MobileNo VARCHAR(50),
  Date_of_Appointment DATE,
  Visit_Type VARCHAR(100),
  AppointmentTime VARCHAR(50),
  BillingTime VARCHAR(50),
  TokenNo INT,
  Time VARCHAR(50),
  Checkin_By VARCHAR(100),
  Checkin_Time DATETIME,
  Checkout_By VARCHAR(100),
  Checkout_Time DATETIME
);

-- the HIS daily OP revenue report (one row per OP bill), the queue of the newer screens
CREATE TABLE IF NOT EXISTS his_revenue_daily_revenue_op_report (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  `ENCOUNTER NO` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  DOCTOR VARCHAR(200),
  DEPARTMENT VARCHAR(200),
  `BILL DATE` VARCHAR(50),
  `BILL TIME` VARCHAR(20),
  CURRENTDATE DATE,
  TOKENNO INT,
  APPOINTMENTTIME VARCHAR(20),
  Time VARCHAR(50),
  STATUS VARCHAR(10) DEFAULT '0',
  Checkin_By VARCHAR(100),
  Checkin_Time DATETIME,
  Checkout_By VARCHAR(100),
  Checkout_Time DATETIME,
  OP_Folowup VARCHAR(10) DEFAULT '0'
);

-- the HIS appointment list
CREATE TABLE IF NOT EXISTS his_appointment_list (
  SNo INT,
  `AGE` VARCHAR(20),
  `APP BOOKED BY USER NAME` VARCHAR(100),
  `APP CANCELLED BY USER NAME` VARCHAR(100),
  `APP CANCELLED DATE` VARCHAR(50),
  `APP CANCELLED REASON` VARCHAR(200),
  `APP DATE` DATE,
  `APPIONTMENT STATUS` VARCHAR(50),
  `CONSULTANT NAME` VARCHAR(200),
  `DEPARTMENT NAME` VARCHAR(200),
  `MOBILE NO` VARCHAR(20),
  `PATIENT NAME` VARCHAR(200),
  `PURPOSE` VARCHAR(200),
  `REFERRED BY NAME` VARCHAR(200),
  `REFERRED TYPE` VARCHAR(100),
  `SATELLITE LOCATION NAME` VARCHAR(200),
  `SEX` VARCHAR(20),
  `SLOT TIME` VARCHAR(20),
  `TEMP ID` VARCHAR(50),
  `UHID` VARCHAR(50),
  `encounter` VARCHAR(50)
);

-- the call centre's copy of the appointment list
CREATE TABLE IF NOT EXISTS his_appointment_list_call_center (
  `APP DATE` DATE,
  `SLOT TIME` VARCHAR(20),
  `CONSULTANT NAME` VARCHAR(200),
  UHID VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  AGE VARCHAR(20),
  `DEPARTMENT NAME` VARCHAR(200),
  `MOBILE NO` VARCHAR(20),
  `APPIONTMENT STATUS` VARCHAR(50)
);

-- the appointment list loaded for the call centre's free-slot search
CREATE TABLE IF NOT EXISTS his_appointment_list_call_center_for_doctors_appointment (
  `AGE` VARCHAR(20),
  `APP DATE` DATE,
  `APPIONTMENT STATUS` VARCHAR(50),
  `CONSULTANT NAME` VARCHAR(200),
  `DEPARTMENT NAME` VARCHAR(200),
  `MOBILE NO` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `SEX` VARCHAR(20),
  `SLOT TIME` VARCHAR(50),
  `UHID` VARCHAR(50)
);

-- doctors' blocked consulting slots
CREATE TABLE IF NOT EXISTS blocked_slots (
  `DOCTOR ID` VARCHAR(50),
  `DOCTOR` VARCHAR(200),
  `DEPARTMENT NR` VARCHAR(50),
  `DEPARTMENT` VARCHAR(200),
  `BLOCKING STARTDATE` VARCHAR(50),
  `BLOCKING ENDDATE` VARCHAR(50),
  `BLOCKING STARTTIME` VARCHAR(50),
  `BLOCKING ENDTIME` VARCHAR(50),
  `REASON OF BLOCKING` VARCHAR(200),
  `BLOCKING STATUS` VARCHAR(50)
);

-- HIS OP visits (visit type tells consultations from services)
CREATE TABLE IF NOT EXISTS out_patient_visit (
  `ENCOUNTER NO` VARCHAR(50),
  `VISIT TYPE BY DEPARTMENT` VARCHAR(100),
  `DATE - TIME` VARCHAR(50),
  UHID VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  AGE VARCHAR(20),
  SEX VARCHAR(20),
  DOCTOR VARCHAR(200),
  DEPARTMENT VARCHAR(200)
);

-- doctors: QMS logins (MGMID, Password) copied from the HIS doctor master
CREATE TABLE IF NOT EXISTS doctormaster (
  UHID VARCHAR(50),
  DoctorID VARCHAR(50),
  MGMID VARCHAR(50),
  Name VARCHAR(200),
  Gender VARCHAR(20),
  Designation VARCHAR(200),
  Qualification VARCHAR(200),
  Mobile VARCHAR(50),
  Email VARCHAR(100),
  JobType VARCHAR(50),
  JobTypeName VARCHAR(100),
  RegistrationNo VARCHAR(100),
  JoinDate VARCHAR(50),
  ContractStart VARCHAR(50),
  DepartmentNo VARCHAR(50),
  DepartmentName VARCHAR(200),
  Specialty VARCHAR(200),
  Active VARCHAR(20),
  Password VARCHAR(100),
  Blocked VARCHAR(5) DEFAULT '0'
);

CREATE TABLE IF NOT EXISTS doctor_master_new (
  DepartmentName VARCHAR(200)
);

-- OP follow-up entries (one per encounter) and their uploaded files
CREATE TABLE IF NOT EXISTS doctors_op_followup_files_uploaded_details (
  UHID VARCHAR(50),
  PatientName VARCHAR(200),
  DoctorName VARCHAR(200),
  Department VARCHAR(200),
  EncounterNo VARCHAR(50),
  Admission VARCHAR(50),
  Admission_Date VARCHAR(50),
  Admission_Remarks TEXT,
  Radiology VARCHAR(50),
  Lab VARCHAR(50),
  Pharmacy VARCHAR(50),
  Procedures VARCHAR(200),
  Uploaded_By VARCHAR(100),
  Cross_Referral VARCHAR(200),
  Cross_Referral2 VARCHAR(200),
  FileName VARCHAR(300),
  FileName2 VARCHAR(300),
  Bill_Date VARCHAR(50),
  Uploaded_Date DATETIME
);

CREATE TABLE IF NOT EXISTS doctors_op_followup_files_uploaded_files_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  EncounterNo VARCHAR(50),
  Location VARCHAR(50),
  File_Name VARCHAR(300)
);

-- HIS OP visits as loaded for the OP follow-up screens (DATE - TIME as dd-MMM-yyyy HH:mm), with the PHC follow-up
-- entered against each encounter ('Yes' advised, 'Completed' once the HIS bill or admission is found)
CREATE TABLE IF NOT EXISTS phc_patient_visit_for_opd_followup (
  `ENCOUNTER NO` VARCHAR(50),
  `DATE - TIME` VARCHAR(50),
  UHID VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  DOCTOR VARCHAR(200),
  DEPARTMENT VARCHAR(200),
  Country VARCHAR(100),
  PHC_Folowup VARCHAR(10) DEFAULT '0',
  Cross_Referral_Details_1 VARCHAR(200),
  Cross_Referral_Details_2 VARCHAR(200),
  Admission_Details VARCHAR(50),
  Admission_Date VARCHAR(50),
  Admission_Remarks TEXT,
  Radiology_Details VARCHAR(50),
  Radiology_Remarks TEXT,
  Lab_Details VARCHAR(50),
  Lab_Remarks TEXT,
  Procedure_Details VARCHAR(200),
  Pharmacy_Details VARCHAR(50),
  Upload_File_Path1 VARCHAR(300),
  Upload_File_Path2 VARCHAR(300),
  Uploaded_By VARCHAR(100),
  Uploaded_Time DATETIME,
  `VISIT TYPE BY DEPARTMENT` VARCHAR(100)
);

-- the daily OP revenue report with the PHC follow-up entered against each encounter
CREATE TABLE IF NOT EXISTS daily_revenue_op_report (
  UHID VARCHAR(50),
  DEPARTMENT VARCHAR(200),
  `ENCOUNTER NO` VARCHAR(50),
  PHC_Folowup VARCHAR(10) DEFAULT '0',
  Radiology_Details VARCHAR(50),
  Lab_Details VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  DOCTOR VARCHAR(200),
  `BILL DATE` VARCHAR(50),
  `NET BILL AMOUNT` DECIMAL(12,2),
  Cross_Referral_Details_1 VARCHAR(200),
  CR1_Consultation_Date VARCHAR(50),
  CR1_Remaks TEXT,
  Cross_Referral_Details_2 VARCHAR(200),
  CR2_Consultation_Date VARCHAR(50),
  CR2_Remarks TEXT,
  Cross_Referral_Details_3 VARCHAR(200),
  CR3_Consultation_Date VARCHAR(50),
  CR3_Remarks TEXT,
  Cross_Referral_Details_4 VARCHAR(200),
  CR4_Consultation_Date VARCHAR(50),
  CR4_Remarks TEXT,
  Admission_Details VARCHAR(50),
  Admission_Date VARCHAR(50),
  Admission_Remarks TEXT,
  Radiology_Date VARCHAR(50),
  Radiology_Remarks TEXT,
  Lab_Date VARCHAR(50),
  Lab_Remarks TEXT,
  Procedure_Details VARCHAR(200),
  Procedure_Date VARCHAR(50),
  Procedure_Remarks TEXT,
  Pharmacy_Details VARCHAR(50),
  Upload_File_Path1 VARCHAR(300),
  Upload_File_Path2 VARCHAR(300),
  Uploaded_By VARCHAR(100),
  Uploaded_Time DATETIME
);

-- OP tariff per service code (a doctor's consultation fee under the doctor's id)
CREATE TABLE IF NOT EXISTS tariff_master (
  Code VARCHAR(50),
  OP VARCHAR(50)
);

-- OP follow-up dashboard: per doctor of the OP revenue report between FromDate and ToDate (of one department, or of
-- all when DEPARTMENT is null): patients, service visits, follow-up entries, and advised (anything but '' / 'No')
-- against completed ('Completed') admissions, radiology, lab, procedures and pharmacy
DROP PROCEDURE IF EXISTS Get_Dash_Board_Data;

DROP PROCEDURE IF EXISTS Get_Dash_Board_Data_All;

DELIMITER $$
CREATE PROCEDURE Get_Dash_Board_Data(IN FromDate DATE, IN ToDate DATE, IN DEPARTMENT VARCHAR(200))
BEGIN
  SELECT r.DOCTOR AS Doctor, r.DEPARTMENT AS Department,
    COUNT(DISTINCT r.`ENCOUNTER NO`) AS Patient_Count,
    COUNT(DISTINCT CASE WHEN v.`VISIT TYPE BY DEPARTMENT` = 'SERVICES' THEN r.`ENCOUNTER NO` END) AS Service_Count,
    COUNT(DISTINCT f.EncounterNo) AS Entry_Count,
    COUNT(DISTINCT CASE WHEN f.Admission NOT IN ('', 'No') THEN f.EncounterNo END) AS Total_Admission_Count,
    COUNT(DISTINCT CASE WHEN f.Admission = 'Completed' THEN f.EncounterNo END) AS Admission_Count,
    COUNT(DISTINCT CASE WHEN f.Radiology NOT IN ('', 'No') THEN f.EncounterNo END) AS Total_Radiology_Count,
    COUNT(DISTINCT CASE WHEN f.Radiology = 'Completed' THEN f.EncounterNo END) AS Radiology_Count,
    COUNT(DISTINCT CASE WHEN f.Lab NOT IN ('', 'No') THEN f.EncounterNo END) AS Total_Lab_Count,
    COUNT(DISTINCT CASE WHEN f.Lab = 'Completed' THEN f.EncounterNo END) AS Lab_Count,
    COUNT(DISTINCT CASE WHEN f.Procedures NOT IN ('', 'No') THEN f.EncounterNo END) AS Total_Procedures_Count,
    COUNT(DISTINCT CASE WHEN f.Procedures = 'Completed' THEN f.EncounterNo END) AS Procedures_Count,
    COUNT(DISTINCT CASE WHEN f.Pharmacy NOT IN ('', 'No') THEN f.EncounterNo END) AS Total_Pharmacy_Count,
    COUNT(DISTINCT CASE WHEN f.Pharmacy = 'Completed' THEN f.EncounterNo END) AS Pharmacy_Count
  FROM his_revenue_daily_revenue_op_report r
  LEFT JOIN out_patient_visit v ON v.`ENCOUNTER NO` = r.`ENCOUNTER NO`
  LEFT JOIN doctors_op_followup_files_uploaded_details f ON f.EncounterNo = r.`ENCOUNTER NO`
  WHERE r.CURRENTDATE BETWEEN FromDate AND ToDate AND r.DOCTOR != ''
    AND (DEPARTMENT IS NULL OR r.DEPARTMENT = DEPARTMENT)
  GROUP BY r.DOCTOR, r.DEPARTMENT
  ORDER BY r.DOCTOR;
END$$
DELIMITER ;

DELIMITER $$
CREATE PROCEDURE Get_Dash_Board_Data_All(IN FromDate DATE, IN ToDate DATE)
BEGIN
  CALL Get_Dash_Board_Data(FromDate, ToDate, NULL);
END$$
DELIMITER ;

-- PHC dashboard: per doctor of the PHC follow-up visits between FromDate and ToDate: patients, follow-up entries, and
-- advised ('Yes' or 'Completed') against completed admissions, radiology, lab, procedures and pharmacy
DROP PROCEDURE IF EXISTS Get_Dash_Board_Data_PHC;

-- PHC follow-up entry: stores the advice and file names against the encounter's visit and marks it followed up
DROP PROCEDURE IF EXISTS SP_Save_File_Path_for_Uploads_OPD_New_Changes;

DELIMITER $$
CREATE PROCEDURE Get_Dash_Board_Data_PHC(IN FromDate DATE, IN ToDate DATE)
BEGIN
  SELECT v.DOCTOR AS Doctor, v.DEPARTMENT AS Department,
    COUNT(DISTINCT v.UHID) AS Total_Patient_Count,
    COUNT(CASE WHEN v.PHC_Folowup = '1' THEN 1 END) AS Entry_count,
    COUNT(CASE WHEN v.Admission_Details IN ('Yes', 'Completed') THEN 1 END) AS Admission_Count,
    COUNT(CASE WHEN v.Admission_Details = 'Completed' THEN 1 END) AS Admission_Done_Count,
    COUNT(CASE WHEN v.Radiology_Details IN ('Yes', 'Completed') THEN 1 END) AS Radiology_Count,
    COUNT(CASE WHEN v.Radiology_Details = 'Completed' THEN 1 END) AS Radiology_Done_Count,
    COUNT(CASE WHEN v.Lab_Details IN ('Yes', 'Completed') THEN 1 END) AS Lab_Count,
    COUNT(CASE WHEN v.Lab_Details = 'Completed' THEN 1 END) AS Lab_Done_Count,
    COUNT(CASE WHEN v.Procedure_Details IN ('Yes', 'Completed') THEN 1 END) AS Procedure_Count,
    COUNT(CASE WHEN v.Procedure_Details = 'Completed' THEN 1 END) AS Procedure_Done_Count,
    COUNT(CASE WHEN v.Pharmacy_Details IN ('Yes', 'Completed') THEN 1 END) AS Pharmacy_Count,
    COUNT(CASE WHEN v.Pharmacy_Details = 'Completed' THEN 1 END) AS Pharmacy_Done_Count
  FROM phc_patient_visit_for_opd_followup v
  WHERE DATE(STR_TO_DATE(v.`DATE - TIME`, '%d-%M-%Y')) BETWEEN FromDate AND ToDate AND v.DOCTOR != ''
  GROUP BY v.DEPARTMENT, v.DOCTOR
  ORDER BY v.DEPARTMENT, v.DOCTOR;
END$$
DELIMITER ;

DELIMITER $$
CREATE PROCEDURE SP_Save_File_Path_for_Uploads_OPD_New_Changes(IN Cross_Referral_Details_1 VARCHAR(200),
  IN Cross_Referral_Details_2 VARCHAR(200), IN Admission_Details VARCHAR(50), IN Admission_Date VARCHAR(50),
  IN Admission_Remarks TEXT, IN Radiology_Details VARCHAR(50), IN Lab VARCHAR(50), IN Procedure_Details VARCHAR(200),
  IN Pharmacy VARCHAR(50), IN FileName VARCHAR(300), IN FileName2 VARCHAR(300), IN Uploaded_By VARCHAR(100),
  IN Radiology_Remarks TEXT, IN Lab_Remarks TEXT, IN EncounterNo VARCHAR(50))
BEGIN
  UPDATE phc_patient_visit_for_opd_followup v SET v.Cross_Referral_Details_1 = Cross_Referral_Details_1,
    v.Cross_Referral_Details_2 = Cross_Referral_Details_2, v.Admission_Details = Admission_Details,
    v.Admission_Date = Admission_Date, v.Admission_Remarks = Admission_Remarks, v.Radiology_Details = Radiology_Details,
    v.Radiology_Remarks = Radiology_Remarks, v.Lab_Details = Lab, v.Lab_Remarks = Lab_Remarks,
    v.Procedure_Details = Procedure_Details, v.Pharmacy_Details = Pharmacy, v.Upload_File_Path1 = FileName,
    v.Upload_File_Path2 = FileName2, v.Uploaded_By = Uploaded_By, v.Uploaded_Time = NOW(), v.PHC_Folowup = '1'
  WHERE v.`ENCOUNTER NO` = EncounterNo;
END$$
DELIMITER ;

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
  WhatsApp_Status INT DEFAULT 0,
  `DEPARTMENT NAME` VARCHAR(200),
  STATUS VARCHAR(10) DEFAULT '0',
  SMS_SENT_TIME DATETIME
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
  OP_Pharmacy_Value VARCHAR(50),
  Admitted_Under VARCHAR(200),
  Bill_Value VARCHAR(50) DEFAULT ''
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

-- which TV and room shows each doctor's queue
CREATE TABLE IF NOT EXISTS doctor_tv_mapping (
  DoctorName VARCHAR(200),
  Qualification VARCHAR(200),
  RoomNo VARCHAR(50),
  TV VARCHAR(50)
);

-- today's appointments for the WhatsApp/SMS reminder
CREATE TABLE IF NOT EXISTS his_appointment_list_for_whataapp_sms (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `APP DATE` DATE,
  `SLOT TIME` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `CONSULTANT NAME` VARCHAR(200),
  `MOBILE NO` VARCHAR(50),
  `APPIONTMENT STATUS` VARCHAR(50),
  WhatsApp_Status VARCHAR(10) DEFAULT '0',
  SMS_SENT_TIME DATETIME
);

-- the call centre's list of today's appointments with their bill time (NULL: not billed yet)
CREATE TABLE IF NOT EXISTS qms_call_center (
  UHID VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `CONSULTANT NAME` VARCHAR(200),
  `MOBILE NO` VARCHAR(50),
  `SLOT TIME` VARCHAR(50),
  BillTime VARCHAR(50)
);

-- patients who came for their OP visit (call centre)
CREATE TABLE IF NOT EXISTS outpatient_visit_details_for_call_center (
  UHID VARCHAR(50)
);

-- OP follow-up entries (VISIT_DATE as dd-MM-yyyy HH:mm; *_Value: the amount billed once the advice was followed)
CREATE TABLE IF NOT EXISTS op_followup_data (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  ENCOUNTERNO VARCHAR(50),
  VISIT_DATE VARCHAR(50),
  DOCTOR VARCHAR(200),
  DEPARTMENT VARCHAR(200),
  AGE VARCHAR(20),
  SEX VARCHAR(20),
  `PAY TYPE` VARCHAR(100),
  `REFERRED TYPE` VARCHAR(100),
  `REFERRED BY NAME` VARCHAR(200),
  State VARCHAR(100),
  Country VARCHAR(100),
  Location VARCHAR(50),
  Cross_Referral_Details_1 VARCHAR(200),
  Cross_Referral_Details_2 VARCHAR(200),
  Admission_Details VARCHAR(50),
  Admission_Date VARCHAR(50),
  Admission_Remarks TEXT,
  Radiology_Details VARCHAR(50),
  Radiology_Remarks TEXT,
  Lab_Details VARCHAR(50),
  Lab_Remarks TEXT,
  Procedure_Details VARCHAR(200),
  Pharmacy_Details VARCHAR(50),
  Mammogram_Advised VARCHAR(50),
  Chemotheraphy_Advised VARCHAR(50),
  Surgery_Advised VARCHAR(50),
  Upload_File_Path1 VARCHAR(300),
  Upload_File_Path2 VARCHAR(300),
  Uploaded_By VARCHAR(100),
  Uploaded_Time DATETIME,
  OP_Pharmacy_Value VARCHAR(50) DEFAULT '',
  Bill_Value VARCHAR(50) DEFAULT '',
  Radiology_Value VARCHAR(50) DEFAULT '',
  Lab_Value VARCHAR(50) DEFAULT '',
  Procedure_Value VARCHAR(50) DEFAULT ''
);

-- save one OP follow-up entry (VALRALIN, VALRALIN Quametro and MGMHC screens; Location tells the site)
DROP PROCEDURE IF EXISTS SP_Save_OP_Followup_Details;

DROP PROCEDURE IF EXISTS SP_Save_OP_Followup_Details_PELMELIX;

DROP PROCEDURE IF EXISTS Get_Dash_Board_Data_OPD;

DELIMITER $$
CREATE PROCEDURE SP_Save_OP_Followup_Details(IN UHID VARCHAR(50), IN PatientName VARCHAR(200), IN ENCOUNTERNO VARCHAR(50),
  IN VISIT_DATE VARCHAR(50), IN Doctor_Name VARCHAR(200), IN Department VARCHAR(200),
  IN Cross_Referral_Details_1 VARCHAR(200), IN Cross_Referral_Details_2 VARCHAR(200),
  IN Admission_Details VARCHAR(50), IN Admission_Date VARCHAR(50), IN Admission_Remarks TEXT,
  IN Radiology_Details VARCHAR(50), IN Lab VARCHAR(50), IN Procedure_Details VARCHAR(200), IN Pharmacy VARCHAR(50),
  IN FileName VARCHAR(300), IN FileName2 VARCHAR(300), IN Uploaded_By VARCHAR(100),
  IN Radiology_Remarks TEXT, IN Lab_Remarks TEXT, IN Pay_Type VARCHAR(100), IN Referred_By_Name VARCHAR(200),
  IN Referred_Type VARCHAR(100), IN Age VARCHAR(20), IN Sex VARCHAR(20), IN State VARCHAR(100), IN Country VARCHAR(100),
  IN Location VARCHAR(50))
BEGIN
  INSERT INTO op_followup_data (UHID, `PATIENT NAME`, ENCOUNTERNO, VISIT_DATE, DOCTOR, DEPARTMENT,
    Cross_Referral_Details_1, Cross_Referral_Details_2, Admission_Details, Admission_Date, Admission_Remarks,
    Radiology_Details, Radiology_Remarks, Lab_Details, Lab_Remarks, Procedure_Details, Pharmacy_Details,
    Upload_File_Path1, Upload_File_Path2, Uploaded_By, Uploaded_Time,
    `PAY TYPE`, `REFERRED BY NAME`, `REFERRED TYPE`, AGE, SEX, State, Country, Location)
  VALUES (UHID, PatientName, ENCOUNTERNO, VISIT_DATE, Doctor_Name, Department,
    Cross_Referral_Details_1, Cross_Referral_Details_2, Admission_Details, Admission_Date, Admission_Remarks,
    Radiology_Details, Radiology_Remarks, Lab, Lab_Remarks, Procedure_Details, Pharmacy,
    FileName, FileName2, Uploaded_By, NOW(),
    Pay_Type, Referred_By_Name, Referred_Type, Age, Sex, State, Country, Location);
END$$
DELIMITER ;

DELIMITER $$
-- the PELMELIX screen's entry: the same, with the oncology advice
CREATE PROCEDURE SP_Save_OP_Followup_Details_PELMELIX(IN UHID VARCHAR(50), IN PatientName VARCHAR(200), IN ENCOUNTERNO VARCHAR(50),
  IN VISIT_DATE VARCHAR(50), IN Doctor_Name VARCHAR(200), IN Department VARCHAR(200),
  IN Cross_Referral_Details_1 VARCHAR(200), IN Cross_Referral_Details_2 VARCHAR(200),
  IN Admission_Details VARCHAR(50), IN Admission_Date VARCHAR(50), IN Admission_Remarks TEXT,
  IN Radiology_Details VARCHAR(50), IN Lab VARCHAR(50), IN Procedure_Details VARCHAR(200), IN Pharmacy VARCHAR(50),
  IN FileName VARCHAR(300), IN FileName2 VARCHAR(300), IN Uploaded_By VARCHAR(100),
  IN Radiology_Remarks TEXT, IN Lab_Remarks TEXT, IN Pay_Type VARCHAR(100), IN Referred_By_Name VARCHAR(200),
  IN Referred_Type VARCHAR(100), IN Age VARCHAR(20), IN Sex VARCHAR(20), IN State VARCHAR(100), IN Country VARCHAR(100),
  IN Location VARCHAR(50), IN Mammogram_Advised VARCHAR(50), IN Chemotheraphy_Advised VARCHAR(50), IN Surgery_Advised VARCHAR(50))
BEGIN
  INSERT INTO op_followup_data (UHID, `PATIENT NAME`, ENCOUNTERNO, VISIT_DATE, DOCTOR, DEPARTMENT,
    Cross_Referral_Details_1, Cross_Referral_Details_2, Admission_Details, Admission_Date, Admission_Remarks,
    Radiology_Details, Radiology_Remarks, Lab_Details, Lab_Remarks, Procedure_Details, Pharmacy_Details,
    Upload_File_Path1, Upload_File_Path2, Uploaded_By, Uploaded_Time,
    `PAY TYPE`, `REFERRED BY NAME`, `REFERRED TYPE`, AGE, SEX, State, Country, Location,
    Mammogram_Advised, Chemotheraphy_Advised, Surgery_Advised)
  VALUES (UHID, PatientName, ENCOUNTERNO, VISIT_DATE, Doctor_Name, Department,
    Cross_Referral_Details_1, Cross_Referral_Details_2, Admission_Details, Admission_Date, Admission_Remarks,
    Radiology_Details, Radiology_Remarks, Lab, Lab_Remarks, Procedure_Details, Pharmacy,
    FileName, FileName2, Uploaded_By, NOW(),
    Pay_Type, Referred_By_Name, Referred_Type, Age, Sex, State, Country, Location,
    Mammogram_Advised, Chemotheraphy_Advised, Surgery_Advised);
END$$
DELIMITER ;

DELIMITER $$
-- OPD follow-up dashboard (VALRALIN): per department and doctor of the HIS OP visits between FromDate and ToDate,
-- patients, service visits and follow-up entries, and advised ('Yes' or 'Completed') against done (a value billed)
-- admissions (done: 'Completed'), radiology, lab, procedures and pharmacy
CREATE PROCEDURE Get_Dash_Board_Data_OPD(IN FromDate DATE, IN ToDate DATE)
BEGIN
  SELECT d.Doctor, d.Department, d.Total_Patient_Count, d.Service_count,
    COUNT(f.id) AS Entry_count,
    COUNT(CASE WHEN f.Admission_Details IN ('Yes', 'Completed') THEN 1 END) AS Admission_Count,
    COUNT(CASE WHEN f.Admission_Details = 'Completed' THEN 1 END) AS Admission_Done_Count,
    COUNT(CASE WHEN f.Radiology_Details IN ('Yes', 'Completed') THEN 1 END) AS Radiology_Count,
    COUNT(CASE WHEN f.Radiology_Value != '' THEN 1 END) AS Radiology_Done_Count,
    COUNT(CASE WHEN f.Lab_Details IN ('Yes', 'Completed') THEN 1 END) AS Lab_Count,
    COUNT(CASE WHEN f.Lab_Value != '' THEN 1 END) AS Lab_Done_Count,
    COUNT(CASE WHEN f.Procedure_Details IN ('Yes', 'Completed') THEN 1 END) AS Procedure_Count,
    COUNT(CASE WHEN f.Procedure_Value != '' THEN 1 END) AS Procedure_Done_Count,
    COUNT(CASE WHEN f.Pharmacy_Details IN ('Yes', 'Completed') THEN 1 END) AS Pharmacy_Count,
    COUNT(CASE WHEN f.OP_Pharmacy_Value != '' THEN 1 END) AS Pharmacy_Done_Count
  FROM (SELECT Careprovider AS Doctor, DEPARTMENT AS Department, COUNT(DISTINCT UHID) AS Total_Patient_Count,
          COUNT(CASE WHEN `Patient Visit Type` = 'SERVICES' THEN 1 END) AS Service_count
        FROM his.`patient visit`
        WHERE DATE(`Visit Date`) BETWEEN FromDate AND ToDate AND Locationame = 'VALRALIN'
          AND `Patient Visit Type` != 'Inpatient' AND DEPARTMENT != 'PREVENTIVE HEALTH CARE' AND DEPARTMENT != ''
          AND Careprovider != ''
        GROUP BY DEPARTMENT, Careprovider) d
  LEFT JOIN op_followup_data f ON f.DOCTOR = d.Doctor AND f.DEPARTMENT = d.Department
    AND DATE(STR_TO_DATE(f.VISIT_DATE, '%d-%m-%Y')) BETWEEN FromDate AND ToDate
  GROUP BY d.Department, d.Doctor, d.Total_Patient_Count, d.Service_count
  ORDER BY d.Department, d.Doctor;
END$$
DELIMITER ;
