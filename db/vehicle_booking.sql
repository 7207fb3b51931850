-- vehicle_booking: staff vehicle requisitions, the fleet and its drivers (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS vehicle_booking;
USE vehicle_booking;

-- Status '0' requested, '1' vehicle given (or approved), '2' trip closed. The staff requisition (VehicleController) and the
-- travel request (RotaController) each fill their own columns of the one table
CREATE TABLE IF NOT EXISTS vehicle_requisition_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Requested_Name VARCHAR(200),
  Employee_ID VARCHAR(50),
  Department VARCHAR(200),
  MailID VARCHAR(200),
  Vehicle_Type VARCHAR(100),
  Requested_for VARCHAR(200),
  Passengers_details VARCHAR(1000),
  Contact_Number VARCHAR(50),
  Requested_Date DATETIME,
  Time_of_Requirement VARCHAR(50),
  Pickup_Point VARCHAR(500),
  Drop_Point VARCHAR(500),
  Total_Duration VARCHAR(50),
  Usage_Type VARCHAR(100),
  Complimentary_Reason VARCHAR(500),
  Chargable_Amount VARCHAR(20),
  Requested_By VARCHAR(200),
  Status VARCHAR(5),
  Given_Vehicle_Type VARCHAR(100),
  Vehicle_Number VARCHAR(50),
  Driver_Name VARCHAR(200),
  Driver_Number VARCHAR(50),
  Details_Sent_By VARCHAR(200),
  Details_Sent_Time DATETIME,
  Call_Closed_By VARCHAR(200),
  Call_Closed_Time DATETIME,
  Type_of_Travel VARCHAR(100),
  Date_of_Journey DATE,
  From_Location VARCHAR(200),
  To_Location VARCHAR(200),
  Mode_of_Transportation VARCHAR(100),
  Purpose VARCHAR(500),
  Time_of_Dept VARCHAR(50),
  Time_of_Arrival VARCHAR(50),
  TravellerName VARCHAR(200),
  TravellerContactNo VARCHAR(50)
);

-- a staff requisition, status requested
DELIMITER //
CREATE OR REPLACE PROCEDURE Insert_Vehicle_Booking_Details(
  IN Requested_Name VARCHAR(200), IN Employee_ID VARCHAR(50), IN Department VARCHAR(200), IN MailID VARCHAR(200),
  IN Vehicle_Type VARCHAR(100), IN Requested_for VARCHAR(200), IN Passengers_details VARCHAR(1000), IN Contact_Number VARCHAR(50),
  IN Requested_Date DATETIME, IN Time_of_Requirement VARCHAR(50), IN Pickup_Point VARCHAR(500), IN Drop_Point VARCHAR(500),
  IN Total_Duration VARCHAR(50), IN Usage_Type VARCHAR(100), IN Complimentary_Reason VARCHAR(500), IN Chargable_Amount VARCHAR(20),
  IN Requested_By VARCHAR(200))
BEGIN
  INSERT INTO vehicle_booking.vehicle_requisition_details (Requested_Name, Employee_ID, Department, MailID, Vehicle_Type, Requested_for,
    Passengers_details, Contact_Number, Requested_Date, Time_of_Requirement, Pickup_Point, Drop_Point, Total_Duration, Usage_Type,
    Complimentary_Reason, Chargable_Amount, Requested_By, Status)
  VALUES (Requested_Name, Employee_ID, Department, MailID, Vehicle_Type, Requested_for,
    Passengers_details, Contact_Number, Requested_Date, Time_of_Requirement, Pickup_Point, Drop_Point, Total_Duration, Usage_Type,
    Complimentary_Reason, Chargable_Amount, Requested_By, '0');
END //
DELIMITER ;

-- Status '0' free
CREATE TABLE IF NOT EXISTS vehicle_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Vehicle_Type VARCHAR(100),
  Vehicle_No VARCHAR(50),
  Status VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS driver_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Driver_Name VARCHAR(200),
  Contact_No VARCHAR(50),
  Status VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS userdetails_vehicle (
  empno VARCHAR(50),
  empname VARCHAR(200)
);
