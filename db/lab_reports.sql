-- lab_reports: the lab report messages' database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS lab_reports;
USE lab_reports;

CREATE TABLE IF NOT EXISTS lab_report_whatsapp_sent_to_patients (
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  Patient_Name VARCHAR(200),
  Encounter_Type VARCHAR(50),
  MobileNo VARCHAR(20),
  Lab_No VARCHAR(50),
  Department VARCHAR(100),
  Report_Date DATE,
  Report_Triggered_By VARCHAR(100),
  Report_Triggered_Time DATETIME
);
