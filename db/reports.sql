-- reports: copies of HIS reports, visits and revenue of the second site (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS reports;
USE reports;

CREATE TABLE IF NOT EXISTS `patient visit` (
  UHID VARCHAR(50),
  `Visit Date` DATETIME,
  `Mobile number` VARCHAR(20),
  Country VARCHAR(100),
  `Referral Type` VARCHAR(100)
);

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
