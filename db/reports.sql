-- reports: copies of HIS reports (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS reports;
USE reports;

CREATE TABLE IF NOT EXISTS `patient visit` (
  UHID VARCHAR(50),
  `Visit Date` DATETIME,
  `Mobile number` VARCHAR(20),
  Country VARCHAR(100),
  `Referral Type` VARCHAR(100)
);
