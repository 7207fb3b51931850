-- license: the software licence register (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS license;
USE license;

CREATE TABLE IF NOT EXISTS type_license (
  Type VARCHAR(100)
);

-- the licence register's users (adminpriority 0: every licence, 1: their department's)
CREATE TABLE IF NOT EXISTS userdetails_license (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Username VARCHAR(100),
  Password VARCHAR(100),
  Blocked VARCHAR(5),
  department VARCHAR(200),
  adminpriority VARCHAR(5)
);

-- pick lists
CREATE TABLE IF NOT EXISTS department_license (
  department VARCHAR(200),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS license_to_department_addition (
  department VARCHAR(200),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS issuingauthority_license (
  IssuingAuthority VARCHAR(200),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS category_license (
  Category VARCHAR(200),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS responsible_person_details (
  Department VARCHAR(200),
  Responsible1 VARCHAR(200),
  Responsible2 VARCHAR(200)
);

-- the licences (dates as yyyy-MM-dd, or '-' when the licence has none)
CREATE TABLE IF NOT EXISTS licensedetails (
  Sno INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(100),
  ResponsiblePerson1 VARCHAR(200),
  ResponsiblePerson2 VARCHAR(200),
  LicenceName VARCHAR(300),
  Department VARCHAR(200),
  StartDate VARCHAR(50),
  EndDate VARCHAR(50),
  AlertDays VARCHAR(20),
  AlertDate VARCHAR(50),
  LicenseNo VARCHAR(100),
  RegisterBy VARCHAR(100),
  RegisterDate DATETIME,
  LastModifiedBy VARCHAR(100),
  LastModifiedDate DATETIME,
  LastModifiedRemarks TEXT,
  IssuingAuthority VARCHAR(200),
  Category VARCHAR(200),
  Location VARCHAR(50),
  IsRenewalApplied VARCHAR(5) DEFAULT '0'
);

-- a licence's documents (isRenewal '1': renewal papers)
CREATE TABLE IF NOT EXISTS licensepath (
  LicenseID VARCHAR(50),
  Department VARCHAR(200),
  LicenseName VARCHAR(300),
  Path VARCHAR(500),
  isRenewal VARCHAR(5)
);

DROP PROCEDURE IF EXISTS InsertLicense;
DROP PROCEDURE IF EXISTS UpdateLicense;
DROP PROCEDURE IF EXISTS InsertLicensePath;
DROP PROCEDURE IF EXISTS DueDate;
DELIMITER $$
-- adds a licence and gives back its number
CREATE PROCEDURE InsertLicense(IN Type VARCHAR(100), IN ResponsiblePerson1 VARCHAR(200), IN ResponsiblePerson2 VARCHAR(200),
  IN LicenseName VARCHAR(300), IN Department VARCHAR(200), IN StartDate VARCHAR(50), IN EndDate VARCHAR(50),
  IN AlertDays VARCHAR(20), IN AlertDate VARCHAR(50), IN LicenseNo VARCHAR(100), IN LicensePath VARCHAR(500),
  IN RegisterBy VARCHAR(100), IN IssuingAuthority VARCHAR(200), IN Category VARCHAR(200), IN Location VARCHAR(50),
  OUT Licenseid INT)
BEGIN
  INSERT INTO licensedetails (Type, ResponsiblePerson1, ResponsiblePerson2, LicenceName, Department, StartDate, EndDate,
    AlertDays, AlertDate, LicenseNo, RegisterBy, RegisterDate, IssuingAuthority, Category, Location)
  VALUES (Type, ResponsiblePerson1, ResponsiblePerson2, LicenseName, Department, StartDate, EndDate,
    AlertDays, AlertDate, LicenseNo, RegisterBy, NOW(), IssuingAuthority, Category, Location);
  SET Licenseid = LAST_INSERT_ID();
END$$
-- changes a licence's details; the alert date follows the end date and the alert days
CREATE PROCEDURE UpdateLicense(IN Type VARCHAR(100), IN LicenseID INT, IN StartDate VARCHAR(50), IN EndDate VARCHAR(50),
  IN AlertDays VARCHAR(20), IN LicenseNo VARCHAR(100), IN LastModifiedBy VARCHAR(100), IN LastModifiedRemarks TEXT,
  IN IssuingAuthority VARCHAR(200), IN Category VARCHAR(200))
BEGIN
  UPDATE licensedetails l SET l.Type = Type, l.StartDate = StartDate, l.EndDate = EndDate, l.AlertDays = AlertDays,
    l.AlertDate = IF(EndDate = '-', '-', DATE_FORMAT(DATE_SUB(EndDate, INTERVAL AlertDays DAY), '%Y-%m-%d')),
    l.LicenseNo = LicenseNo, l.LastModifiedBy = LastModifiedBy, l.LastModifiedDate = NOW(),
    l.LastModifiedRemarks = LastModifiedRemarks, l.IssuingAuthority = IssuingAuthority, l.Category = Category
  WHERE l.Sno = LicenseID;
END$$
CREATE PROCEDURE InsertLicensePath(IN LicenseID VARCHAR(50), IN Department VARCHAR(200), IN LicenseName VARCHAR(300),
  IN LicensePath VARCHAR(500), IN isRenewal VARCHAR(5))
BEGIN
  INSERT INTO licensepath (LicenseID, Department, LicenseName, Path, isRenewal)
  VALUES (LicenseID, Department, LicenseName, LicensePath, isRenewal);
END$$
-- days left until the end date
CREATE PROCEDURE DueDate(IN EndDate DATE)
BEGIN
  SELECT DATEDIFF(EndDate, CURDATE());
END$$
DELIMITER ;
