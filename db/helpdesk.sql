-- helpdesk: the network team's telephone directory (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS helpdesk;
USE helpdesk;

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
  blocked VARCHAR(5)
);
