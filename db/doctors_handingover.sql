-- doctors_handingover: doctors' patient handover between shifts (only what the code reads or writes)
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

DELIMITER ;
