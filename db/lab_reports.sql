-- lab_reports: the lab report and WhatsApp message module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS lab_reports;
USE lab_reports;

CREATE TABLE IF NOT EXISTS whatsapp_content_template (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Msg_Type VARCHAR(100),
  Content TEXT
);

CREATE TABLE IF NOT EXISTS whatsapp_msg_sent_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Customer_Name VARCHAR(200),
  MobileNo VARCHAR(20),
  Content TEXT,
  Sent_By VARCHAR(100),
  Sent_Time DATETIME
);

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
