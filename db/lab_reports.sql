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
