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
