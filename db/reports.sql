-- reports: copies of HIS reports (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS reports;
USE reports;

CREATE TABLE IF NOT EXISTS `patient visit` (
  UHID VARCHAR(50),
  `Visit Date` DATETIME,
  `Mobile number` VARCHAR(20),
  Country VARCHAR(100),
  `Referral Type` VARCHAR(100)
);

-- HIS radiology, lab and OP pharmacy bills (BILL DATE as dd-MMM-yyyy) and dialysis sessions, as loaded for the
-- follow-up auto-completion
CREATE TABLE IF NOT EXISTS radiology_investigations (
  `Encounter No` VARCHAR(50),
  `BILL DATE` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS lab_investigations (
  UHID VARCHAR(50),
  `Encounter No` VARCHAR(50),
  `BILL DATE` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS pharmacy_daily_sales_for_op_followup (
  `PATIENT ID` VARCHAR(50),
  `BILL DATE` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS dialysis_details (
  `ENCOUNTER NO.` VARCHAR(50)
);
