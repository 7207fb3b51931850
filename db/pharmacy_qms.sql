-- pharmacy_qms: the pharmacy counter's token queue (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS pharmacy_qms;
USE pharmacy_qms;

CREATE TABLE IF NOT EXISTS userdetails_qms (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Username VARCHAR(100),
  Password VARCHAR(100),
  Blocked VARCHAR(5)
);

-- tokens (Status '0' waiting, '1' being called, '-1' closed)
CREATE TABLE IF NOT EXISTS token_generation (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  `Patient Name` VARCHAR(200),
  PhoneNo VARCHAR(20),
  TokenNo INT,
  Status VARCHAR(5) DEFAULT '0',
  Token_Generated_By VARCHAR(100),
  Token_Generated_Time DATETIME,
  Token_Called_By VARCHAR(100),
  Token_Called_Time DATETIME,
  Token_Closed_By VARCHAR(100),
  Token_Closed_Time DATETIME
);
