-- doctors_handingover: doctors' patient handover between shifts, their daily notes and the dashboard login log (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS doctors_handingover;
USE doctors_handingover;

-- admitted patients; Obsolute '1' once they leave
CREATE TABLE IF NOT EXISTS admission_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Encounter_No VARCHAR(50),
  Patient_Name VARCHAR(200),
  Age VARCHAR(20),
  Sex VARCHAR(20),
  Admission_Date DATETIME,
  Ward VARCHAR(100),
  room VARCHAR(50),
  DoctorName VARCHAR(200),
  Department VARCHAR(200),
  Obsolute VARCHAR(5) DEFAULT '0',
  Bed VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS patient_medical_details (
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  Ward VARCHAR(100),
  Room VARCHAR(50),
  DATE VARCHAR(20),
  Presenting_Complaints TEXT,
  Issue TEXT,
  Update_24_Hrs TEXT,
  Plan_for_the_Day TEXT,
  Registered_By VARCHAR(100),
  Registered_Date DATETIME
);

CREATE TABLE IF NOT EXISTS background_details (
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  Ward VARCHAR(100),
  Room VARCHAR(50),
  Background TEXT
);

CREATE TABLE IF NOT EXISTS login_usage_log (
  EmpID VARCHAR(100),
  EmpName VARCHAR(200),
  Time_of_Use DATETIME,
  Password VARCHAR(100),
  Login_Details VARCHAR(20)
);

-- handovers; Status '1' handed over, '2' taken over
CREATE TABLE IF NOT EXISTS patient_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  Patient_Name VARCHAR(200),
  Age VARCHAR(20),
  Ward VARCHAR(100),
  Clinical_Presentation TEXT,
  Primary_Diagnosis TEXT,
  Medical_Surgery_History TEXT,
  Past_Medications TEXT,
  Pending_Investigations TEXT,
  Handing_Over_To VARCHAR(200),
  Registered_By VARCHAR(100),
  Handing_Over_Time DATETIME,
  Status VARCHAR(5),
  DOA VARCHAR(50),
  DoctorName VARCHAR(200),
  Department VARCHAR(200),
  Payor VARCHAR(200),
  Handing_Over_To_Doctor_ID VARCHAR(50)
);

-- drafts of handovers
CREATE TABLE IF NOT EXISTS patient_details_dummy (
  id INT AUTO_INCREMENT PRIMARY KEY,
  EncounterNo VARCHAR(50),
  Clinical_Presentation TEXT,
  Status VARCHAR(5) DEFAULT '0',
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Age VARCHAR(20),
  Ward VARCHAR(100),
  DOA VARCHAR(50),
  DoctorName VARCHAR(200),
  Department VARCHAR(200),
  Primary_Diagnosis TEXT,
  Medical_Surgery_History TEXT,
  Past_Medications TEXT,
  Pending_Investigations TEXT,
  Handing_Over_To_Doctor_ID VARCHAR(50),
  Handing_Over_To VARCHAR(200),
  Registered_By VARCHAR(100),
  Handing_Over_Time DATETIME
);

CREATE TABLE IF NOT EXISTS doctor_details (
  MGMID VARCHAR(50),
  Name VARCHAR(200)
);

DELIMITER //

-- brings each admitted patient's ward and room up to date from the HIS in-patient list
CREATE OR REPLACE PROCEDURE Ward_Updatation_new()
BEGIN
  UPDATE admission_details a JOIN his.`inpatient expenses` e ON e.VisitID = a.Encounter_No
  SET a.Ward = e.ward, a.room = e.room
  WHERE a.Obsolute = '0';
END //

-- the day's notes on an in-patient
CREATE OR REPLACE PROCEDURE Insert_Patient_Medical_Details(IN UHID VARCHAR(50), IN EncounterNo VARCHAR(50), IN Ward VARCHAR(100),
  IN Room VARCHAR(50), IN `DATE` VARCHAR(20), IN Presenting_Complaints TEXT, IN Issue TEXT, IN Update_24_Hrs TEXT,
  IN Plan_for_the_Day TEXT, IN Registered_By VARCHAR(100))
BEGIN
  INSERT INTO patient_medical_details (UHID, EncounterNo, Ward, Room, `DATE`, Presenting_Complaints, Issue, Update_24_Hrs, Plan_for_the_Day, Registered_By, Registered_Date)
    VALUES (UHID, EncounterNo, Ward, Room, `DATE`, Presenting_Complaints, Issue, Update_24_Hrs, Plan_for_the_Day, Registered_By, NOW());
END //

-- one background per encounter: a later save replaces it
CREATE OR REPLACE PROCEDURE Insert_Background_Details(IN UHID VARCHAR(50), IN EncounterNo VARCHAR(50), IN Ward VARCHAR(100),
  IN Room VARCHAR(50), IN Background TEXT)
BEGIN
  IF EXISTS (SELECT 1 FROM background_details b WHERE b.EncounterNo = EncounterNo) THEN
    UPDATE background_details b SET b.UHID = UHID, b.Ward = Ward, b.Room = Room, b.Background = Background WHERE b.EncounterNo = EncounterNo;
  ELSE
    INSERT INTO background_details (UHID, EncounterNo, Ward, Room, Background) VALUES (UHID, EncounterNo, Ward, Room, Background);
  END IF;
END //

-- first save of a draft (Status '0': the caller counts the saves)
CREATE OR REPLACE PROCEDURE Insert_Patient_Details_Dummy(
  IN UHID VARCHAR(50), IN EncounterNo VARCHAR(50), IN Patient_Name VARCHAR(200), IN Age VARCHAR(50), IN Ward VARCHAR(200),
  IN DOA VARCHAR(50), IN DoctorName VARCHAR(200), IN Department VARCHAR(200), IN Clinical_Presentation TEXT,
  IN Primary_Diagnosis TEXT, IN Medical_Surgery_History TEXT, IN Past_Medications TEXT, IN Pending_Investigations TEXT,
  IN Handing_Over_To_Doctor_ID VARCHAR(50), IN Handing_Over_To VARCHAR(200), IN Registered_By VARCHAR(100),
  IN Handing_Over_Time VARCHAR(50))
BEGIN
  INSERT INTO patient_details_dummy (UHID, EncounterNo, Patient_Name, Age, Ward, DOA, DoctorName, Department,
    Clinical_Presentation, Primary_Diagnosis, Medical_Surgery_History, Past_Medications, Pending_Investigations,
    Handing_Over_To_Doctor_ID, Handing_Over_To, Registered_By, Handing_Over_Time, Status)
  VALUES (UHID, EncounterNo, Patient_Name, Age, Ward, DOA, DoctorName, Department,
    Clinical_Presentation, Primary_Diagnosis, Medical_Surgery_History, Past_Medications, Pending_Investigations,
    Handing_Over_To_Doctor_ID, Handing_Over_To, Registered_By, Handing_Over_Time, '0');
END //

-- a later save of the draft: its clinical fields and the save count
CREATE OR REPLACE PROCEDURE Update_Patient_Details_Dummy(
  IN _EncounterNo VARCHAR(50), IN Clinical_Presentation TEXT, IN Primary_Diagnosis TEXT, IN Past_Medications TEXT,
  IN Pending_Investigations TEXT, IN Dummy_Count INT)
BEGIN
  UPDATE patient_details_dummy d SET d.Clinical_Presentation = Clinical_Presentation, d.Primary_Diagnosis = Primary_Diagnosis,
    d.Past_Medications = Past_Medications, d.Pending_Investigations = Pending_Investigations, d.Status = Dummy_Count
  WHERE d.EncounterNo = _EncounterNo;
END //

-- the submitted handover; its id comes back in Complaintid
CREATE OR REPLACE PROCEDURE Insert_Patient_Details(
  IN UHID VARCHAR(50), IN EncounterNo VARCHAR(50), IN Patient_Name VARCHAR(200), IN Age VARCHAR(50), IN Ward VARCHAR(200),
  IN DOA VARCHAR(50), IN DoctorName VARCHAR(200), IN Department VARCHAR(200), IN Clinical_Presentation TEXT,
  IN Primary_Diagnosis TEXT, IN Medical_Surgery_History TEXT, IN Past_Medications TEXT, IN Pending_Investigations TEXT,
  IN Handing_Over_To_Doctor_ID VARCHAR(50), IN Handing_Over_To VARCHAR(200), IN Registered_By VARCHAR(100),
  IN Handing_Over_Time VARCHAR(50), OUT Complaintid INT)
BEGIN
  INSERT INTO patient_details (UHID, EncounterNo, Patient_Name, Age, Ward, DOA, DoctorName, Department,
    Clinical_Presentation, Primary_Diagnosis, Medical_Surgery_History, Past_Medications, Pending_Investigations,
    Handing_Over_To_Doctor_ID, Handing_Over_To, Registered_By, Handing_Over_Time, Status)
  VALUES (UHID, EncounterNo, Patient_Name, Age, Ward, DOA, DoctorName, Department,
    Clinical_Presentation, Primary_Diagnosis, Medical_Surgery_History, Past_Medications, Pending_Investigations,
    Handing_Over_To_Doctor_ID, Handing_Over_To, Registered_By, Handing_Over_Time, '0');
  SET Complaintid = LAST_INSERT_ID();
END //

DELIMITER ;
