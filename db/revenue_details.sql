-- revenue_details: MIS figures, HIS report extracts and the pharmacy item master (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS revenue_details;
USE revenue_details;

-- one row per day and branch
CREATE TABLE IF NOT EXISTS mis_data (
  Record_Billdate DATETIME,
  Branch VARCHAR(100),
  Total_OP_Visits INT, New_Patient_Visits INT, Review_Patient_Visits INT, New_Registration_Count INT,
  Video_Consultation INT, Master_Health_Checkups INT, Total_Admissions INT, Regular_Admissions INT,
  ER_to_IP_Conversion INT, Others_Admission INT, Total_Discharge INT, Regular_Discharge INT, DAMA INT, Death INT,
  Total_Occupancy INT, ICU_Occupancy INT, Cradle_Occupancy INT, SelfPay_Occupancy INT, Corporate_Occupancy INT,
  Insurance_Occupancy INT, Cath_Procedures INT, Total_Surgeries INT, Total_Services_Count INT, Laboratory_Count INT,
  Radiology_Count INT, Cardiology_Count INT
);

CREATE TABLE IF NOT EXISTS mis_finance (
  Date DATETIME,
  Location VARCHAR(100),
  Net_Revenue DECIMAL(14,2), OP_Net_Revenue_Total DECIMAL(14,2), OP_SelfPay DECIMAL(14,2), OP_Credit DECIMAL(14,2),
  IP_Net_Revenue_Total DECIMAL(14,2), IP_SelfPay DECIMAL(14,2), IPCredit DECIMAL(14,2),
  International_Net_Revenue DECIMAL(14,2), IPS_OP_International DECIMAL(14,2), IPS_IP_International DECIMAL(14,2),
  OP_Pharmacy DECIMAL(14,2), IP_Pharmacy DECIMAL(14,2)
);

-- today's running totals, one row per hour
CREATE TABLE IF NOT EXISTS mis_live_data (
  Time VARCHAR(20),
  Location VARCHAR(100),
  OP_Count INT, OP_Revenue DECIMAL(14,2), IP_Count INT, IP_Revenue DECIMAL(14,2), ER_Count INT, ER_Revenue DECIMAL(14,3),
  Total_Count INT, Total_Revenue DECIMAL(14,2)
);

CREATE TABLE IF NOT EXISTS ci_revenue (
  Report_Name VARCHAR(100),
  Revenue_Reffered_Type VARCHAR(100),
  Record_Billdate DATETIME,
  Branch VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS `lab statistical summary report` (
  UHID VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  SEX VARCHAR(20),
  AGE VARCHAR(20),
  DEPARTMENT VARCHAR(100),
  `ENCOUNTER NO` VARCHAR(50),
  `PATIENT TYPE` VARCHAR(20),
  `Bill Date` DATE
);

CREATE TABLE IF NOT EXISTS ot_booking_details (
  UHID VARCHAR(50),
  `SURGERY CATEGORY` VARCHAR(100),
  BOOKING_DATE DATETIME,
  `PROCEDURE NAME` VARCHAR(200),
  `OT NAME` VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS lab_turn_around_time_report (
  UHID VARCHAR(50),
  `LAB NO` VARCHAR(50),
  `TEST NAME` VARCHAR(200),
  `ORDER DATE - TIME` DATETIME,
  `SAMPLE COLLECTED DATE - TIME` DATETIME
);

CREATE TABLE IF NOT EXISTS `pharmacy daily sales` (
  Header VARCHAR(20),
  `Bill Date` DATETIME,
  `PATIENT ID` VARCHAR(50),
  `ITEM NAME` VARCHAR(200),
  UNITS VARCHAR(20),
  UCP VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS item_master (
  CATEGORY VARCHAR(100),
  `PRODUCT TYPE` VARCHAR(100),
  `ITEM CODE` VARCHAR(50),
  `ITEM NAME` VARCHAR(200),
  `GENERIC NAME` VARCHAR(200),
  `MANUFACTURER NAME` VARCHAR(200),
  `ITEM STATUS` VARCHAR(50),
  `CONSIGNMENT TYPE` VARCHAR(50),
  `SATELLITE LOCATION NAME` VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS doctor_master (
  DoctorID VARCHAR(50),
  Name VARCHAR(200),
  DepartmentNo VARCHAR(20),
  DepartmentName VARCHAR(200)
);
