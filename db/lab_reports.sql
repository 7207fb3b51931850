-- lab_reports: outsourced lab reports and WhatsApp templates (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS lab_reports;
USE lab_reports;

-- `REPORT UPLOADED DATETIME` is text such as '14-January-2030 10:15' (read with STR_TO_DATE(...,'%d-%M-%Y'))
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
  Template_Name VARCHAR(200),
  Content TEXT,
  Msg_Type VARCHAR(50),
  STATUS VARCHAR(5)
);
