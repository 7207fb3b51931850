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
  phoneno VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS `patient visit` (
  UHID VARCHAR(50),
  `Visit ID` VARCHAR(50),
  PatientName VARCHAR(200),
  `Visit Date` DATETIME,
  Careprovider VARCHAR(200),
  Department VARCHAR(200),
  Locationame VARCHAR(100),
  `Patient Visit Type` VARCHAR(50)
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
