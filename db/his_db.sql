-- his_db: stand-in for the hospital information system's reporting database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

CREATE TABLE IF NOT EXISTS `new registration report` (
  UHID VARCHAR(50),
  `Patient Name` VARCHAR(200),
  `Registered Date` DATETIME,
  Country VARCHAR(100),
  isSMSSent INT DEFAULT 0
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

CREATE TABLE IF NOT EXISTS drug_fomulary (
  CATEGORY VARCHAR(100),
  `BRAND NAME` VARCHAR(200),
  `GENERIC NAME` VARCHAR(200),
  STRENGTH VARCHAR(100),
  MANUFACTURER VARCHAR(200),
  `THERAPEUTIC CLASS` VARCHAR(200)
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

-- filled from the HIS admissions by api/License/Get_InPatient_Details_for_Wifi with a positional insert of 23 values
CREATE TABLE IF NOT EXISTS `discharged patient list_for_wifi_service` (
  `Admission Date` VARCHAR(50),
  UHID VARCHAR(50),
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
  SMS_Sent_Time VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS doctors_leave_requisition (
  id INT AUTO_INCREMENT PRIMARY KEY,
  From_Date DATE,
  To_Date DATE,
  Requisition_Type VARCHAR(100),
  Reason VARCHAR(500),
  Request_Doctor_Name VARCHAR(200),
  Registered_By VARCHAR(200),
  Registered_Empno VARCHAR(50),
  Registered_Time DATETIME,
  Email_ID VARCHAR(200),
  OP_Covered_By VARCHAR(200),
  OP_Covered_MGMID VARCHAR(50),
  IP_Covered_By VARCHAR(200),
  IP_Covered_MGMID VARCHAR(50),
  Head_EmpNo VARCHAR(50),
  Head_MobileNo VARCHAR(20),
  OP_Acknowledged_By VARCHAR(200),
  OP_Acknowledged_Time DATETIME,
  IP_Acknowledged_By VARCHAR(200),
  IP_Acknowledged_Time DATETIME,
  DMS_Acknowledged_By VARCHAR(200),
  DMS_Acknowledged_Time DATETIME,
  HR_Acknowledged_By VARCHAR(200),
  HR_Acknowledged_Time DATETIME,
  Status VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS userdetails_doctor_leave_request (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Username VARCHAR(100),
  Password VARCHAR(100),
  Blocked VARCHAR(5),
  Department VARCHAR(100),
  Mail_ID VARCHAR(200),
  adminpriority VARCHAR(5),
  Head_EmpNo VARCHAR(50),
  MobileNo VARCHAR(20)
);

-- the cloud server's copy of the help desk users (LicenseController.11.cs)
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

CREATE TABLE IF NOT EXISTS sample_collection_details (
  UHID VARCHAR(50),
  ENCOUNTER VARCHAR(50),
  `PATIENT TYPE` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `DOCTOR NAME` VARCHAR(200),
  DEPARTMENT VARCHAR(200),
  `SERVICE CODE` VARCHAR(50),
  `SERVICE GROUPNAME` VARCHAR(200),
  `SERVICE NAME` VARCHAR(200),
  `CT TIME` DATETIME,
  `COLLECTED BY` VARCHAR(100),
  LOCATION VARCHAR(100),
  `IT TIME` DATETIME,
  `IT COLLECTED BY` VARCHAR(100)
);
