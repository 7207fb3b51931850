-- hall_booking: hall booking (main site and PELMELIX) and the training returns module (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS hall_booking;
USE hall_booking;

CREATE TABLE IF NOT EXISTS type_of_event_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Event_Type VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS hall_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Name_of_Hall VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS hall_details_pelmelix (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Name_of_Hall VARCHAR(200)
);

-- one row per booked day; isApproved '0' pending, '1' approved, '-1' cancelled
CREATE TABLE IF NOT EXISTS hall_booking_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  HallName VARCHAR(200),
  EventName VARCHAR(500),
  Type_of_Event VARCHAR(200),
  From_Date DATETIME,
  To_Date DATETIME,
  Booking_Department VARCHAR(200),
  Booking_Person_ContactNo VARCHAR(50),
  Booking_Person_MailID VARCHAR(200),
  ParticipationCount VARCHAR(20),
  Booking_Source VARCHAR(200),
  Sponcer VARCHAR(200),
  Remarks VARCHAR(1000),
  BookedBy VARCHAR(200),
  BookedDate DATETIME,
  General_Requirements VARCHAR(5),
  isApproved VARCHAR(5),
  IsImportant VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS hall_booking_details_pelmelix (
  id INT AUTO_INCREMENT PRIMARY KEY,
  HallName VARCHAR(200),
  EventName VARCHAR(500),
  Type_of_Event VARCHAR(200),
  From_Date DATETIME,
  To_Date DATETIME,
  Booking_Department VARCHAR(200),
  Booking_Person_ContactNo VARCHAR(50),
  Booking_Person_MailID VARCHAR(200),
  ParticipationCount VARCHAR(20),
  Booking_Source VARCHAR(200),
  Sponcer VARCHAR(200),
  Remarks VARCHAR(1000),
  BookedBy VARCHAR(200),
  BookedDate DATETIME,
  General_Requirements VARCHAR(5),
  isApproved VARCHAR(5),
  IsImportant VARCHAR(5),
  ApprovedBy VARCHAR(100),
  ApprovedDate DATETIME,
  CancellationBy VARCHAR(100),
  CancellationTime DATETIME
);

-- a booking of one day (From_Date/To_Date are that day's start and end): pending, not important, no requirements yet
DELIMITER //
CREATE OR REPLACE PROCEDURE hall_booking_details(
  IN HallName VARCHAR(200), IN EventName VARCHAR(500), IN Type_of_Event VARCHAR(200), IN From_Date DATETIME, IN To_Date DATETIME,
  IN Booking_Department VARCHAR(200), IN Booking_Person_ContactNo VARCHAR(50), IN Booking_Person_MailID VARCHAR(200),
  IN ParticipationCount VARCHAR(20), IN Booking_Source VARCHAR(200), IN Sponcer VARCHAR(200), IN Remarks VARCHAR(1000),
  IN BookedBy VARCHAR(200))
BEGIN
  INSERT INTO hall_booking.hall_booking_details (HallName, EventName, Type_of_Event, From_Date, To_Date, Booking_Department,
    Booking_Person_ContactNo, Booking_Person_MailID, ParticipationCount, Booking_Source, Sponcer, Remarks, BookedBy, BookedDate,
    General_Requirements, isApproved, IsImportant)
  VALUES (HallName, EventName, Type_of_Event, From_Date, To_Date, Booking_Department,
    Booking_Person_ContactNo, Booking_Person_MailID, ParticipationCount, Booking_Source, Sponcer, Remarks, BookedBy, NOW(),
    '0', '0', '0');
END //

CREATE OR REPLACE PROCEDURE hall_booking_details_pelmelix(
  IN HallName VARCHAR(200), IN EventName VARCHAR(500), IN Type_of_Event VARCHAR(200), IN From_Date DATETIME, IN To_Date DATETIME,
  IN Booking_Department VARCHAR(200), IN Booking_Person_ContactNo VARCHAR(50), IN Booking_Person_MailID VARCHAR(200),
  IN ParticipationCount VARCHAR(20), IN Booking_Source VARCHAR(200), IN Sponcer VARCHAR(200), IN Remarks VARCHAR(1000),
  IN BookedBy VARCHAR(200))
BEGIN
  INSERT INTO hall_booking.hall_booking_details_pelmelix (HallName, EventName, Type_of_Event, From_Date, To_Date, Booking_Department,
    Booking_Person_ContactNo, Booking_Person_MailID, ParticipationCount, Booking_Source, Sponcer, Remarks, BookedBy, BookedDate,
    General_Requirements, isApproved, IsImportant)
  VALUES (HallName, EventName, Type_of_Event, From_Date, To_Date, Booking_Department,
    Booking_Person_ContactNo, Booking_Person_MailID, ParticipationCount, Booking_Source, Sponcer, Remarks, BookedBy, NOW(),
    '0', '0', '0');
END //
DELIMITER ;

CREATE TABLE IF NOT EXISTS general_requirements_master (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Department VARCHAR(200),
  Details VARCHAR(500)
);

CREATE TABLE IF NOT EXISTS general_requirements_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Booking_ID VARCHAR(20),
  Department VARCHAR(200),
  Details VARCHAR(500),
  Qty VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS general_requirements_details_pelmelix (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Booking_ID VARCHAR(20),
  Department VARCHAR(200),
  Details VARCHAR(500),
  Qty VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS mail_list (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Mail_ID VARCHAR(200)
);

-- training returns: one row per training; its attendees in employee_details
CREATE TABLE IF NOT EXISTS training_returns (
  id INT AUTO_INCREMENT PRIMARY KEY,
  From_Date DATE,
  FromTime VARCHAR(20),
  To_Date DATE,
  ToTime VARCHAR(20),
  Name_of_the_Training VARCHAR(500),
  Area_of_Training VARCHAR(200),
  Type_of_Training VARCHAR(200),
  Department VARCHAR(200),
  Training_hrs VARCHAR(20),
  No_of_participants VARCHAR(20),
  Emp_Type VARCHAR(100),
  Trainer_EmpID VARCHAR(50),
  Trainer_Name VARCHAR(200),
  Training_source VARCHAR(200),
  Training_Vendor_Name VARCHAR(200),
  Location VARCHAR(200),
  RegisteredBy VARCHAR(200),
  RegisteredDate DATETIME
);

CREATE TABLE IF NOT EXISTS employee_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Training_Return_ID VARCHAR(20),
  From_Date DATE,
  FromTime VARCHAR(20),
  To_Date DATE,
  ToTime VARCHAR(20),
  Name_of_the_Training VARCHAR(500),
  Area_of_Training VARCHAR(200),
  Type_of_Training VARCHAR(200),
  Department VARCHAR(200),
  Training_hrs VARCHAR(20),
  No_of_participants VARCHAR(20),
  Trainer_EmpID VARCHAR(50),
  Trainer_Name VARCHAR(200),
  Emp_Type VARCHAR(100),
  Training_source VARCHAR(200),
  Location VARCHAR(200),
  RegisteredBy VARCHAR(200),
  RegisteredDate DATETIME,
  Training_Vendor_Name VARCHAR(200),
  EmpID VARCHAR(50),
  EmpName VARCHAR(200),
  Assessment_Score VARCHAR(20),
  Assessment_Type VARCHAR(100)
);

-- records a training; its new id comes back in Training_Returns_ID
DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_training_returns(
  IN From_Date DATE, IN FromTime VARCHAR(20), IN To_Date DATE, IN ToTime VARCHAR(20), IN Name_of_the_Training VARCHAR(500),
  IN Area_of_Training VARCHAR(200), IN Type_of_Training VARCHAR(200), IN Department VARCHAR(200), IN Training_hrs VARCHAR(20),
  IN No_of_participants VARCHAR(20), IN Trainer_EmpID VARCHAR(50), IN Trainer_Name VARCHAR(200), IN Emp_Type VARCHAR(100),
  IN Training_source VARCHAR(200), IN Training_Vendor_Name VARCHAR(200), IN Location VARCHAR(200), IN RegisteredBy VARCHAR(200),
  OUT Training_Returns_ID INT)
BEGIN
  INSERT INTO hall_booking.training_returns (From_Date, FromTime, To_Date, ToTime, Name_of_the_Training, Area_of_Training,
    Type_of_Training, Department, Training_hrs, No_of_participants, Trainer_EmpID, Trainer_Name, Emp_Type, Training_source,
    Training_Vendor_Name, Location, RegisteredBy, RegisteredDate)
  VALUES (From_Date, FromTime, To_Date, ToTime, Name_of_the_Training, Area_of_Training,
    Type_of_Training, Department, Training_hrs, No_of_participants, Trainer_EmpID, Trainer_Name, Emp_Type, Training_source,
    Training_Vendor_Name, Location, RegisteredBy, NOW());
  SET Training_Returns_ID = LAST_INSERT_ID();
END //
DELIMITER ;

CREATE TABLE IF NOT EXISTS type_of_training (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Training_Type VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS area_of_training (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Area_Name VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS training_source (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Training_Source VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS employee_type (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_Type VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS department_list (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Department VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS location_list (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Location VARCHAR(200)
);
