-- his_db: stand-in for the hospital information system's reporting database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

-- the doctors who take OP appointments, by department
CREATE TABLE IF NOT EXISTS doctor_list_for_free_slot (
  Department VARCHAR(200),
  Name VARCHAR(200)
);

-- pharmacists' medication chart review: the errors found in each chart (several per field, comma separated)
CREATE TABLE IF NOT EXISTS medication_chart_review_checklist (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Prescribing_Error TEXT,
  Dispensing_Error TEXT,
  Monitoring_Errors TEXT,
  Did_the_error_reach_the_patient VARCHAR(50)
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
  Reason TEXT,
  Telephone_No VARCHAR(50),
  Mobile_No VARCHAR(50),
  Email_ID VARCHAR(100),
  Registered_By VARCHAR(200),
  Registered_Time DATETIME,
  Request_Doctor_Name VARCHAR(200),
  Status VARCHAR(10),
  Registered_Empno VARCHAR(50),
  Head_EmpNo VARCHAR(50),
  Head_MobileNo VARCHAR(50),
  OP_Acknowledged_By VARCHAR(100),
  IP_Acknowledged_By VARCHAR(100),
  DMS_Acknowledged_By VARCHAR(100),
  HR_Acknowledged_By VARCHAR(100)
);

-- doctors' logins for the leave requisition
CREATE TABLE IF NOT EXISTS userdetails_doctor_leave_request (
  Username VARCHAR(100),
  Password VARCHAR(100),
  empno VARCHAR(50),
  empname VARCHAR(200),
  Department VARCHAR(200),
  Mail_ID VARCHAR(100),
  adminpriority VARCHAR(5),
  Head_EmpNo VARCHAR(50),
  Head_MobileNo VARCHAR(50),
  Blocked VARCHAR(5)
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

-- master health check: the steps each patient went through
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
  Vitals VARCHAR(50),
  Fasting VARCHAR(50),
  PastHistory VARCHAR(50),
  XRay VARCHAR(50),
  USG VARCHAR(50),
  ECG VARCHAR(50),
  Echo VARCHAR(50),
  TMT VARCHAR(50),
  Mammo VARCHAR(50),
  BMD VARCHAR(50),
  Opthal VARCHAR(50),
  Cardiology_Consultation VARCHAR(50),
  ENT_Consultation VARCHAR(50),
  Gastroenterology_Consultation VARCHAR(50),
  Urology_Consultation VARCHAR(50),
  Dental_Consultation VARCHAR(50),
  Obgyn_Consultation VARCHAR(50),
  PP_Time VARCHAR(50),
  Audio VARCHAR(50),
  PFT VARCHAR(50),
  Pap_Smear VARCHAR(50),
  Uploaded_By VARCHAR(100),
  Uploaded_Time DATETIME,
  status VARCHAR(10)
);

-- discharged inpatients (Admission Date as dd-MMM-yyyy)
CREATE TABLE IF NOT EXISTS `discharged patient list_for_wifi_service` (
  UHID VARCHAR(50),
  `Admission Date` VARCHAR(50)
);
