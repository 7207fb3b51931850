-- his_db: stand-in for the hospital information system's working database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

-- patients due for discharge (PROM module); dates as the HIS writes them: ENCDATE a date, PLANNED DISCHARGE DATE '14-July-2024'
CREATE TABLE IF NOT EXISTS pending_discharge (
  DATE VARCHAR(20),
  UHID VARCHAR(50),
  `ENCOUNTER NO` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  AGE VARCHAR(20),
  SEX VARCHAR(20),
  `MOBILE NO` VARCHAR(20),
  ENCDATE DATETIME,
  `PLANNED DISCHARGE DATE` VARCHAR(30),
  STATUS VARCHAR(5),
  Diagnosis VARCHAR(500),
  POD VARCHAR(100),
  Medicine_Order_Details TEXT,
  Medicine_Order_Status VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS list_of_forms (
  Department VARCHAR(100),
  Form_Name VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS prom_details (
  UHID VARCHAR(50), EncounterNo VARCHAR(50), Patient_Name VARCHAR(200), Age VARCHAR(20), DOA VARCHAR(20), DOD VARCHAR(20),
  Diagnosis VARCHAR(500), POD VARCHAR(100), Form_Type VARCHAR(100),
  Question1 VARCHAR(200), Question2 VARCHAR(200), Question3 VARCHAR(200), Question4 VARCHAR(200), Question5 VARCHAR(200),
  Question6 VARCHAR(200), Question7 VARCHAR(200), Question8 VARCHAR(200), Question9 VARCHAR(200), Question10 VARCHAR(200),
  Question11 VARCHAR(200), Question12 VARCHAR(200), Question13 VARCHAR(200), Question14 VARCHAR(200), Question15 VARCHAR(200),
  Question16 VARCHAR(200),
  Registered_Time DATETIME
);

-- IP review: discharged patients (`DOD - TIME` as '14-July-2024 10:30'), their review date (yyyy-mm-dd or 'No Review Date')
-- and the call centre's two follow-up calls
CREATE TABLE IF NOT EXISTS discharge_list_for_ip_review (
  UHID VARCHAR(50), `ENCOUNTER NO` VARCHAR(50), `Patient Name` VARCHAR(200), DoctorName VARCHAR(200), WardName VARCHAR(100),
  Department VARCHAR(100), `DOD - TIME` VARCHAR(30), `REVIEW DATE` VARCHAR(30), `MOBILE NO` VARCHAR(20), REMARKS VARCHAR(500),
  `1st_Review_Remarks` VARCHAR(500), `2nd_Review_Remarks` VARCHAR(500), UPDATEDBY VARCHAR(100), UPDATEDTIME DATETIME,
  Status VARCHAR(5), FINAL_STATUS VARCHAR(100), `ENTERED BY` VARCHAR(100), `ENTERED DATE` DATETIME,
  Appointment_Date VARCHAR(30), Doctor VARCHAR(200), DepartmentName VARCHAR(100), SlotTime VARCHAR(30),
  First_Review_Comments VARCHAR(500), Second_Review_Comments VARCHAR(500)
);

CREATE TABLE IF NOT EXISTS discharge_list_for_ip_review_valralin_quametro (
  UHID VARCHAR(50), `ENCOUNTER NO` VARCHAR(50), `Patient Name` VARCHAR(200), DoctorName VARCHAR(200), WardName VARCHAR(100),
  Department VARCHAR(100), `DOD - TIME` VARCHAR(30), `REVIEW DATE` VARCHAR(30), `MOBILE NO` VARCHAR(20),
  `1st_Review_Remarks` VARCHAR(500), `2nd_Review_Remarks` VARCHAR(500), UPDATEDBY VARCHAR(100), UPDATEDTIME DATETIME,
  Status VARCHAR(5), FINAL_STATUS VARCHAR(100), `ENTERED BY` VARCHAR(100), `ENTERED DATE` DATETIME,
  Appointment_Date VARCHAR(30), Doctor VARCHAR(200), DepartmentName VARCHAR(100), SlotTime VARCHAR(30),
  First_Review_Comments VARCHAR(500), Second_Review_Comments VARCHAR(500)
);

-- OP review: out-patients due for a follow-up; dates as text dd-mm-yyyy (some dd/mm/yyyy)
CREATE TABLE IF NOT EXISTS op_next_review_date (
  UHID VARCHAR(50), `ENCOUNTER NO` VARCHAR(50), `Patient Name` VARCHAR(200), `MOBILE NO` VARCHAR(20),
  `Doctor Name` VARCHAR(200), Department VARCHAR(100), `Encounter Date` VARCHAR(30), `Followup Date` VARCHAR(30),
  Status VARCHAR(5), `1st_Review_Remarks` VARCHAR(500), `2nd_Review_Remarks` VARCHAR(500), UPDATEDBY VARCHAR(100),
  UPDATEDTIME DATETIME, FINAL_STATUS VARCHAR(100), `ENTERED BY` VARCHAR(100), `ENTERED DATE` DATETIME,
  Appointment_Date VARCHAR(30), Doctor VARCHAR(200), DepartmentName VARCHAR(100), SlotTime VARCHAR(30),
  First_Review_Comments VARCHAR(500), Second_Review_Comments VARCHAR(500)
);

-- ER review: ER visits (`ENCOUNTER DATE` as '14-July-2024'), the ER team's outcome and the call centre's follow-up
CREATE TABLE IF NOT EXISTS er_next_review_date (
  `ENCOUNTER DATE` VARCHAR(30), UHID VARCHAR(50), `ENCOUNTER NO` VARCHAR(50), `Patient Name` VARCHAR(200), AGE VARCHAR(20),
  SEX VARCHAR(20), `Doctor Name` VARCHAR(200), Department VARCHAR(100), `VISIT TYPE BY PATIENT` VARCHAR(50),
  `ENCOUNTER TYPE` VARCHAR(20), `PAY TYPE` VARCHAR(100), `REFERRED TYPE` VARCHAR(100), `REFERRED BY NAME` VARCHAR(200),
  `CONTACT NUMBER` VARCHAR(20), `COUNTRY NAME` VARCHAR(100), OUTCOME VARCHAR(200), Diagnosis VARCHAR(500),
  `STAFFS DETAILS` VARCHAR(500), `DAMA REASONS` VARCHAR(500), Review_Date VARCHAR(30), Remarks VARCHAR(500),
  ER_Person_name VARCHAR(200), `MLC STATUS` VARCHAR(20), `CALLING DATE` VARCHAR(30), `CALLED BY` VARCHAR(100),
  Called_Time_ER VARCHAR(30), `APPOINTMENT FIXED_STATUS` VARCHAR(10), Appointment_Date VARCHAR(30), Appointment_Time VARCHAR(30),
  Doctor_Name_ER VARCHAR(200), Appointment_Date2 VARCHAR(30), Appointment_Date3 VARCHAR(30), Appointment_Time2 VARCHAR(30),
  Appointment_Time3 VARCHAR(30), Doctor_Name2 VARCHAR(200), Doctor_Name3 VARCHAR(200), Updated_Time_ER DATETIME,
  `1st Followup` VARCHAR(500), `Called Date` VARCHAR(30), `Calling Time` VARCHAR(30), Appointment_booked_Status_Agent VARCHAR(10),
  Called_By_Aget VARCHAR(100), Final_Status VARCHAR(100), Status VARCHAR(5), Updated_Time_CT DATETIME
);
