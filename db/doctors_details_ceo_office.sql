-- doctors_details_ceo_office: the CEO office's doctor credential files (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS doctors_details_ceo_office;
USE doctors_details_ceo_office;

-- one row per doctor of a site (Location MGMHC or PELMELIX); the date fields are text, "No" when not given
CREATE TABLE IF NOT EXISTS doctors_details (
  Location VARCHAR(50),
  `DOCTOR NAME` VARCHAR(200),
  DEPARTMENT VARCHAR(200),
  DESIGNATION VARCHAR(200),
  `EMPLOYEE ID` VARCHAR(50),
  `Offer Letter` VARCHAR(50),
  `Contract Start Date` VARCHAR(50),
  `Expiry date` VARCHAR(50),
  `Renewed Contract Letter` VARCHAR(50),
  `Confidentiality Agreement` VARCHAR(50),
  `Job Description` VARCHAR(50),
  `Under Graduation Degree / Diploma` VARCHAR(200),
  `Post Graduation Degree / Diploma` VARCHAR(200),
  `Additional Qualification` VARCHAR(200),
  `TNMC number` VARCHAR(50),
  `TNMC expiry date` VARCHAR(50),
  `Credentialing / Privileging` VARCHAR(50),
  `Indeminity Start Date` VARCHAR(50),
  `Indeminity amount` VARCHAR(50),
  `Indeminity Expiry date` VARCHAR(50),
  `Annual Performance Appraisal` VARCHAR(50),
  Qualification_FilePath VARCHAR(500),
  OfferLetter_FilePath VARCHAR(500),
  ContractLetter_FilePath VARCHAR(500),
  Indeminity_FilePath VARCHAR(500),
  Others_FilePath VARCHAR(500)
);
