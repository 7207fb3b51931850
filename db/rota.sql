-- rota: the doctors' on-call duty rota (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS rota;
USE rota;

-- one row per department and day of a rota month
CREATE TABLE IF NOT EXISTS rotadetails (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Department VARCHAR(200),
  RotaDate DATE,
  Month_of_Rota VARCHAR(50),
  `1st_on_Call` VARCHAR(200),
  `2nd_on_Call` VARCHAR(200),
  `3rd_on_Call` VARCHAR(200),
  ModifiedBy VARCHAR(200),
  ModifiedTime DATETIME,
  Day VARCHAR(20)
);

-- one row per department and rota month; Status '1' approved
CREATE TABLE IF NOT EXISTS rota_details_departmentwise (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Department VARCHAR(200),
  Month_of_Rota VARCHAR(50),
  Status VARCHAR(5) DEFAULT '0'
);

CREATE TABLE IF NOT EXISTS department (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Department VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS doctor_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Doctor VARCHAR(200),
  Deprtment VARCHAR(200),
  Short_Code VARCHAR(50)
);

-- copy of the HIS doctor master
CREATE TABLE IF NOT EXISTS `doctor masters` (
  Name VARCHAR(200),
  Mobile VARCHAR(50),
  DepartmentName VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS footer (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Department VARCHAR(200),
  Footer VARCHAR(2000)
);

-- the current rota month: one row
CREATE TABLE IF NOT EXISTS rota_month (
  rota_month VARCHAR(50)
);
