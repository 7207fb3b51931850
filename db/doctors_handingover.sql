-- doctors_handingover: in-patients, the doctors' daily handing-over notes and the dashboard login log (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS doctors_handingover;
USE doctors_handingover;

CREATE TABLE IF NOT EXISTS admission_details (
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Sex VARCHAR(20),
  Age VARCHAR(20),
  Room VARCHAR(50),
  Ward VARCHAR(100),
  DoctorName VARCHAR(200),
  Department VARCHAR(100),
  Admission_Date DATETIME,
  Encounter_No VARCHAR(50),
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

DELIMITER //

-- brings the in-patients' wards and rooms up to date from the HIS and adds the new admissions
CREATE OR REPLACE PROCEDURE Ward_Updatation_new()
BEGIN
  UPDATE admission_details a JOIN his.`inpatient expenses` i ON i.VisitID = a.Encounter_No
    SET a.Ward = i.ward, a.Room = i.room WHERE a.Obsolute = '0';
  INSERT INTO admission_details (UHID, Patient_Name, Sex, Age, Room, Ward, DoctorName, Department, Admission_Date, Encounter_No, Obsolute)
    SELECT i.UHID, i.patientname, i.sex, i.age, i.room, i.ward, i.doctor, i.deptname, i.doa, i.VisitID, '0'
    FROM his.`inpatient expenses` i
    WHERE i.VisitID IS NOT NULL AND NOT EXISTS (SELECT 1 FROM admission_details a WHERE a.Encounter_No = i.VisitID);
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
