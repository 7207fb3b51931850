-- test: the revenue copy the website / Practo appointment reports read (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS test;
USE test;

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

CREATE TABLE IF NOT EXISTS ci_lead_master (
  id INT AUTO_INCREMENT PRIMARY KEY,
  mobile_no VARCHAR(20),
  lead_created_date DATETIME
);

CREATE TABLE IF NOT EXISTS appointment_details_from_website (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `APP DATE` DATE,
  UHID VARCHAR(50),
  `MOBILE NO` VARCHAR(20),
  `APP BOOKED BY USER NAME` VARCHAR(100),
  `APPIONTMENT STATUS` VARCHAR(50)
);
