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
  `BILL DATE` VARCHAR(50),
  UHID VARCHAR(50)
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

-- the day's collection (Date as yyyy-MM-dd: the list hands it out and the day's routes take it back)
CREATE TABLE IF NOT EXISTS mis_finance (
  Date VARCHAR(20),
  Total_Collection VARCHAR(20),
  OP_IP_Collection VARCHAR(20),
  TPA_Collection VARCHAR(20)
);

-- bill lines by service (VALRALIN), and the same for PELMELIX
CREATE TABLE IF NOT EXISTS `itemwise service_jdoe` (
  ENCOUNTER VARCHAR(50),
  UHID VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `PATIENT TYPE` VARCHAR(50),
  `SERVICE GROUPNAME` VARCHAR(200),
  `SERVICE CODE` VARCHAR(50),
  `SERVICE NAME` VARCHAR(300),
  `SERVICE QTY` VARCHAR(20),
  `SERVICE UNITPRICE` VARCHAR(20),
  `SERVICE DISCOUNT` VARCHAR(20),
  `SERVICE AMOUNT` VARCHAR(20),
  `BILL TYPE` VARCHAR(50),
  `BILL DATE` VARCHAR(50),
  `BILL NO` VARCHAR(50),
  `DOCTOR NAME` VARCHAR(200),
  SPECIALITY VARCHAR(200),
  WARD VARCHAR(100),
  BED VARCHAR(50),
  `BED TYPE` VARCHAR(100),
  COMPANY VARCHAR(200),
  CITY VARCHAR(100),
  STATE VARCHAR(100),
  COUNTRY VARCHAR(100),
  `PACKAGE NAME` VARCHAR(200),
  `PACKAGE VALUE` VARCHAR(20),
  `SATELLITE LOCATION NAME` VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS `itemwise service_jdoe_pelmelix` LIKE `itemwise service_jdoe`;

CREATE TABLE IF NOT EXISTS ci_revenue (
  revenue_bill_date DATETIME,
  revenue_bill_no VARCHAR(50),
  revenue_mrn VARCHAR(50),
  revenue_patient_name VARCHAR(200),
  revenue_adm_doctor VARCHAR(200),
  revenue_department VARCHAR(200),
  revenue_encounter_type VARCHAR(50),
  revenue_bill_amount DECIMAL(12,2)
);
