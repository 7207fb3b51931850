-- lab_reports: the lab report dispatch module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS lab_reports;
USE lab_reports;

CREATE TABLE IF NOT EXISTS patient_details_lab (
  UHID VARCHAR(50),
  `ENCOUNTER NO` VARCHAR(50),
  `LAB NO` VARCHAR(50),
  DEPARTMENT VARCHAR(200),
  Location VARCHAR(50),
  STATUS INT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS lab_report_whatsapp_sent_to_patients (
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  Patient_Name VARCHAR(200),
  MobileNo VARCHAR(20),
  Encounter_Type VARCHAR(50),
  Department VARCHAR(200),
  Report_Date VARCHAR(20),
  Lab_No VARCHAR(50),
  Report_URL VARCHAR(500),
  Report_Triggered_By VARCHAR(100),
  Report_Triggered_Time DATETIME,
  Location VARCHAR(50)
);

-- outsourced lab reports; `REPORT UPLOADED DATETIME` is text such as '14-January-2030 10:15' (read with STR_TO_DATE(...,'%d-%M-%Y'))
CREATE TABLE IF NOT EXISTS outsource_lab_report_upload (
  UHID VARCHAR(50),
  `ENCOUNTER NR` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `PATIENT TYPE` VARCHAR(20),
  `SAMPLE COLLECTED DATETIME` DATETIME,
  `REPORT UPLOADED DATETIME` VARCHAR(50),
  `REPORT FILE NAME` VARCHAR(500),
  `SATELLITE LOCATION NAME` VARCHAR(100),
  STATUS VARCHAR(5) DEFAULT '0',
  Report_Sent_Mobile_No VARCHAR(20),
  Report_Triggeed_Time DATETIME
);

CREATE TABLE IF NOT EXISTS whatsapp_content_template (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Template_Name VARCHAR(200),
  Msg_Type VARCHAR(100),
  Content TEXT,
  STATUS VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS whatsapp_msg_sent_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Customer_Name VARCHAR(200),
  MobileNo VARCHAR(20),
  Content TEXT,
  Sent_By VARCHAR(100),
  Sent_Time DATETIME
);
