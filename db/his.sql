-- his: stand-in for the hospital information system's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his;
USE his;

CREATE TABLE IF NOT EXISTS `inpatient expenses` (
  UHID VARCHAR(50),
  patientname VARCHAR(200),
  age VARCHAR(20),
  ward VARCHAR(100),
  room VARCHAR(50),
  locname VARCHAR(50),
  VisitID VARCHAR(50),
  sex VARCHAR(20),
  doa DATETIME DEFAULT CURRENT_TIMESTAMP,
  doctor VARCHAR(200),
  deptname VARCHAR(200),
  Payor VARCHAR(200),
  phoneno VARCHAR(20),
  cellno VARCHAR(20),
  Debit DECIMAL(12,2),
  Balance DECIMAL(12,2),
  Credit DECIMAL(12,2),
  Country VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS `new registration report` (
  UHID VARCHAR(50),
  `Patient Name` VARCHAR(200),
  Gender VARCHAR(20),
  Address VARCHAR(500),
  Landmark VARCHAR(200),
  `City/Town` VARCHAR(100),
  District VARCHAR(100),
  State VARCHAR(100),
  Country VARCHAR(100),
  `Mobile No` VARCHAR(50),
  DOB VARCHAR(50),
  Pincode VARCHAR(20),
  Email VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS `doctor masters` (
  DoctorID VARCHAR(50),
  Name VARCHAR(200),
  Designation VARCHAR(200),
  departmentname VARCHAR(200),
  Locationame VARCHAR(100),
  UHID VARCHAR(50),
  MGMID VARCHAR(50),
  Gender VARCHAR(20),
  Qualification VARCHAR(200),
  Mobile VARCHAR(20),
  Email VARCHAR(100),
  JobType VARCHAR(50),
  JobTypeName VARCHAR(100),
  RegistrationNo VARCHAR(100),
  JoinDate VARCHAR(50),
  ContractStart VARCHAR(50),
  DepartmentNo VARCHAR(50),
  Specialty VARCHAR(200),
  `Active/Inactive` VARCHAR(20),
  location_id VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS `patient visit` (
  UHID VARCHAR(50),
  `Visit ID` VARCHAR(50),
  `Visit Date` DATETIME,
  `Mobile number` VARCHAR(20),
  PatientName VARCHAR(200),
  Age VARCHAR(20),
  Gender VARCHAR(20),
  Careprovider VARCHAR(200),
  Department VARCHAR(100),
  `Patient Visit Type` VARCHAR(50),
  Payor VARCHAR(200),
  `Referral Type` VARCHAR(100),
  `Referred By` VARCHAR(200),
  State VARCHAR(100),
  Country VARCHAR(100),
  DOB DATE,
  Locationame VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS `daily patient orders` (
  OrderDate DATETIME,
  itemstatus VARCHAR(20),
  locname VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS `discharged patient list` (
  `Admission Date` DATETIME,
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  `Patient Name` VARCHAR(200),
  `ER to IP` VARCHAR(50),
  `OP to IP` VARCHAR(50),
  `Covid flag` VARCHAR(50),
  `Admitting Ward type` VARCHAR(100),
  `Bed/Room No` VARCHAR(50),
  `Admitting Bed Category` VARCHAR(100),
  `Chargeable bed category` VARCHAR(100),
  `Admitting doctor` VARCHAR(200),
  Department VARCHAR(200),
  `Payor type` VARCHAR(100),
  `Payor name` VARCHAR(200),
  DischargeDate VARCHAR(50),
  `Discharge bed category` VARCHAR(100),
  `Discharge Ward type` VARCHAR(100),
  `Discharge type` VARCHAR(100),
  country VARCHAR(100)
);
