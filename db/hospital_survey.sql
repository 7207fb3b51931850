-- hospital_survey: the staff surveys' database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS hospital_survey;
USE hospital_survey;

CREATE TABLE IF NOT EXISTS userdetails_feedback (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Username VARCHAR(100),
  Password VARCHAR(100),
  Department VARCHAR(200),
  Status VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS department_master (
  Department VARCHAR(200),
  Designation VARCHAR(200)
);
