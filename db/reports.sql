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

-- bills of the last days (BILL DATE as dd-Month-yyyy) that close the OP follow-up advice
CREATE TABLE IF NOT EXISTS radiology_investigations (
  UHID VARCHAR(50),
  `BILL DATE` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS lab_investigations (
  UHID VARCHAR(50),
  `BILL DATE` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS pharmacy_daily_sales_for_op_followup (
  `PATIENT ID` VARCHAR(50),
  `BILL DATE` VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS dialysis_details (
  `ENCOUNTER NO.` VARCHAR(50)
);

-- the day's collection (Date as yyyy-MM-dd: the list hands it out and the day's routes take it back)
CREATE TABLE IF NOT EXISTS mis_finance (
  Date VARCHAR(20),
  Total_Collection VARCHAR(20),
  OP_IP_Collection VARCHAR(20),
  TPA_Collection VARCHAR(20)
);
