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
  Obsolute VARCHAR(5) DEFAULT '0'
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
  Status VARCHAR(5)
);

-- drafts of handovers
CREATE TABLE IF NOT EXISTS patient_details_dummy (
  id INT AUTO_INCREMENT PRIMARY KEY,
  EncounterNo VARCHAR(50),
  Clinical_Presentation TEXT,
  Status VARCHAR(5)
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

DELIMITER ;
