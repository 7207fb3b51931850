-- helpdesk_it: the help desk's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS helpdesk_it;
USE helpdesk_it;

CREATE TABLE IF NOT EXISTS userdetails_complaint (
  Username VARCHAR(100),
  Password VARCHAR(100),
  empname VARCHAR(200),
  Department VARCHAR(100),
  Blocked VARCHAR(5),
  Diet_Module VARCHAR(5),
  empno VARCHAR(50),
  Lab_Reports VARCHAR(5),
  Training_Assessment VARCHAR(5),
  MERP VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS assessment_details (
  Assessment_Name VARCHAR(200),
  Assessment_Date DATE,
  assessment_Time VARCHAR(50),
  Venue VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS training_assessment_details (
  EmpNo VARCHAR(50),
  EmpName VARCHAR(200),
  Department VARCHAR(100),
  Session_Name VARCHAR(200),
  Session_Time VARCHAR(50),
  Submitted_Time DATETIME,
  Hall VARCHAR(100),
  Trainer_Name VARCHAR(200)
);
