-- helpdesk: the network team's telephone directory (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS helpdesk;
USE helpdesk;

CREATE TABLE IF NOT EXISTS extensionnos (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Floor VARCHAR(50),
  Name VARCHAR(200),
  ExtnNos VARCHAR(50),
  Area VARCHAR(200),
  ModifiedBy VARCHAR(100),
  ModifiedTime DATETIME,
  blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS cugnos (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `Function` VARCHAR(200),
  Department VARCHAR(200),
  Floor VARCHAR(50),
  CUGNumbers VARCHAR(50),
  ModifiedBy VARCHAR(100),
  ModifiedTime DATETIME,
  blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS shortcode (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Designation VARCHAR(200),
  Department VARCHAR(200),
  MobileNo VARCHAR(50),
  ShortCode VARCHAR(50),
  blocked VARCHAR(5),
  ModifiedBy VARCHAR(100),
  ModifiedTime DATETIME
);

-- the directory's editors (api/HelpDesk login; updates and disables check their user name and password)
CREATE TABLE IF NOT EXISTS userdetails_helpdesk (
  Username VARCHAR(100),
  Password VARCHAR(100),
  empno VARCHAR(50),
  empname VARCHAR(200),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS ci_contact_numbers (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200),
  Designation VARCHAR(200),
  Department VARCHAR(200),
  MobileNo VARCHAR(50),
  Remarks VARCHAR(300),
  ModifiedBy VARCHAR(100),
  ModifiedTime DATETIME,
  blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS extensionnos_pelmelix (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Floor VARCHAR(50),
  Name VARCHAR(200),
  ExtnNos VARCHAR(50),
  Area VARCHAR(200),
  blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS cugnos_pelmelix (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `Function` VARCHAR(200),
  Department VARCHAR(200),
  Floor VARCHAR(50),
  CUGNumbers VARCHAR(50),
  ModifiedBy VARCHAR(100),
  ModifiedTime DATETIME,
  blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS did_nos_pelmelix (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Floor VARCHAR(50),
  Location VARCHAR(200),
  ExtnNos VARCHAR(50),
  DID_Nos VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS shortcode_pelmelix (
  id INT AUTO_INCREMENT PRIMARY KEY,
  MobileNo VARCHAR(20),
  Designation VARCHAR(200),
  ShortCut VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS quametro_doctor_short_code (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Doctor_Name VARCHAR(200),
  Speciality VARCHAR(200),
  Short_Code VARCHAR(20),
  Mobile_No VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS quametro_staff_short_code (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200),
  Department VARCHAR(200),
  Short_Code VARCHAR(20),
  Mobile_No VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS quametro_doctor_list (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200),
  Department VARCHAR(200),
  Mobile_No VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS quametro_extension_list (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200),
  Call_No VARCHAR(20),
  DID VARCHAR(50)
);
