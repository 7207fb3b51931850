-- incident: the incident reporting module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS incident;
USE incident;

-- the departments each employee answers for
CREATE TABLE IF NOT EXISTS incident_assing_department (
  EmpNo VARCHAR(50),
  Department VARCHAR(100)
);

-- form masters
CREATE TABLE IF NOT EXISTS personinvolved (
  id INT AUTO_INCREMENT PRIMARY KEY,
  type VARCHAR(100),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS incidenttype (
  id INT AUTO_INCREMENT PRIMARY KEY,
  incidenttype VARCHAR(100),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS incidentcategory (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Categoryofincident VARCHAR(100),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS generalcategory (
  id INT AUTO_INCREMENT PRIMARY KEY,
  generalcategory VARCHAR(100),
  Blocked VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS location_master (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Location VARCHAR(200),
  Floor VARCHAR(100),
  Blocked VARCHAR(5)
);

-- one row per incident. Status: 0 new/reopened, 1 HOD approved, 2 assigned, 3 a department answered, 4 all answered,
-- 5 closed, 6 rejected. Reopening writes '' into both HOD and form 2 times, so they are text.
CREATE TABLE IF NOT EXISTS incident_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Date_of_Incident DATE,
  Incident_Time VARCHAR(20),
  Date_of_Reporting DATE,
  Time_of_Reporting VARCHAR(20),
  Location VARCHAR(200),
  Floor VARCHAR(100),
  Area VARCHAR(200),
  Person_Involved VARCHAR(100),
  Person_Involved_Name VARCHAR(200),
  Person_Involved_Details VARCHAR(500),
  Description_of_the_Incident TEXT,
  Immediate_Action TEXT,
  Incident_Raised_Department VARCHAR(100),
  General_Categories VARCHAR(200),
  Types_of_Incidents VARCHAR(100),
  Category_of_the_Incidents VARCHAR(100),
  Priority_Incident_Raised_Department VARCHAR(50),
  Incident_Raised_File_Path VARCHAR(500),
  Form1_Submitted_By VARCHAR(100),
  Form1_Submitted_Time DATETIME,
  Form1_HOD_Submitted_By VARCHAR(100),
  Form1_HOD_Submitted_Time VARCHAR(30),
  Status VARCHAR(5),
  Incident_Status VARCHAR(50),
  Assigned_Department VARCHAR(500),
  Priority VARCHAR(50),
  Remarks VARCHAR(500),
  MailID VARCHAR(500),
  SubDept VARCHAR(500),
  Corrective_Action TEXT,
  Preventive_Action TEXT,
  Attach_Evidence VARCHAR(500),
  Form2_Submitted_By VARCHAR(100),
  Form2_Submitted_Time VARCHAR(30),
  Comments TEXT,
  Final_Status VARCHAR(50) DEFAULT '',
  Final_Category VARCHAR(100),
  Form3_Submitted_By VARCHAR(100),
  Quality_FilePath VARCHAR(500)
);

-- an incident as it stood when it was reopened (INSERT ... SELECT *: the columns of incident_details, in their order)
CREATE TABLE IF NOT EXISTS incident_details_reassign_details (
  id INT,
  Date_of_Incident DATE,
  Incident_Time VARCHAR(20),
  Date_of_Reporting DATE,
  Time_of_Reporting VARCHAR(20),
  Location VARCHAR(200),
  Floor VARCHAR(100),
  Area VARCHAR(200),
  Person_Involved VARCHAR(100),
  Person_Involved_Name VARCHAR(200),
  Person_Involved_Details VARCHAR(500),
  Description_of_the_Incident TEXT,
  Immediate_Action TEXT,
  Incident_Raised_Department VARCHAR(100),
  General_Categories VARCHAR(200),
  Types_of_Incidents VARCHAR(100),
  Category_of_the_Incidents VARCHAR(100),
  Priority_Incident_Raised_Department VARCHAR(50),
  Incident_Raised_File_Path VARCHAR(500),
  Form1_Submitted_By VARCHAR(100),
  Form1_Submitted_Time DATETIME,
  Form1_HOD_Submitted_By VARCHAR(100),
  Form1_HOD_Submitted_Time VARCHAR(30),
  Status VARCHAR(5),
  Incident_Status VARCHAR(50),
  Assigned_Department VARCHAR(500),
  Priority VARCHAR(50),
  Remarks VARCHAR(500),
  MailID VARCHAR(500),
  SubDept VARCHAR(500),
  Corrective_Action TEXT,
  Preventive_Action TEXT,
  Attach_Evidence VARCHAR(500),
  Form2_Submitted_By VARCHAR(100),
  Form2_Submitted_Time VARCHAR(30),
  Comments TEXT,
  Final_Status VARCHAR(50) DEFAULT '',
  Final_Category VARCHAR(100),
  Form3_Submitted_By VARCHAR(100),
  Quality_FilePath VARCHAR(500)
);

-- the departments an incident is assigned to; Status 0 pending, 1 answered
CREATE TABLE IF NOT EXISTS incident_assigned_to_department_details (
  Incident_ID INT,
  Department VARCHAR(100),
  Status VARCHAR(5)
);

-- a department's corrective and preventive action (form 2)
CREATE TABLE IF NOT EXISTS incident_details_assigned_department (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Incident_ID INT,
  Action_Taken_Corrective_Action TEXT,
  Responsibility_Corrective_Action VARCHAR(200),
  Target_Date_Corrective_Action DATE,
  Completion_Date_Corrective_Action DATE,
  Action_Taken_Preventive_Action TEXT,
  Responsibility_Preventive_Action VARCHAR(200),
  Target_Date_Preventive_Action DATE,
  Completion_Date_Preventive_Action DATE,
  Attach_Evidence VARCHAR(500),
  Form2_Submitted_By VARCHAR(100)
);

-- root-cause analysis, five whys
CREATE TABLE IF NOT EXISTS rca_details (
  Incident_ID INT,
  RCA_01 VARCHAR(500),
  RCA_02 VARCHAR(500),
  RCA_03 VARCHAR(500),
  RCA_04 VARCHAR(500),
  RCA_05 VARCHAR(500),
  Submitted_By VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS mail_list (
  Department VARCHAR(100),
  SubDepartment VARCHAR(100),
  Mail_ID VARCHAR(200)
);

-- attachments of an incident (paths only)
CREATE TABLE IF NOT EXISTS incidentpath (
  incidentID INT,
  Original_Filename VARCHAR(300),
  incidentPath VARCHAR(500),
  Uploaded_By VARCHAR(100),
  Uploaded_Date DATETIME
);

DELIMITER $$
-- a new incident (form 1): Status 0, submitted now
CREATE OR REPLACE PROCEDURE Insert_Incident_Details(
  IN Date_of_Incident DATE, IN Incident_Time VARCHAR(20), IN Date_of_Reporting DATE, IN Time_of_Reporting VARCHAR(20),
  IN Location VARCHAR(200), IN Floor VARCHAR(100), IN Area VARCHAR(200), IN Person_Involved VARCHAR(100),
  IN Person_Involved_Details VARCHAR(500), IN Description_of_the_Incident TEXT, IN Immediate_Action TEXT,
  IN Incident_Raised_Department VARCHAR(100), IN General_Categories VARCHAR(200), IN Types_of_Incidents VARCHAR(100),
  IN Category_of_the_Incidents VARCHAR(100), IN Priority_Incident_Raised_Department VARCHAR(50),
  IN Incident_Raised_File_Path VARCHAR(500), IN Form1_Submitted_By VARCHAR(100), IN Person_Involved_Name VARCHAR(200))
BEGIN
  INSERT INTO incident_details (Date_of_Incident, Incident_Time, Date_of_Reporting, Time_of_Reporting, Location, Floor, Area,
    Person_Involved, Person_Involved_Details, Description_of_the_Incident, Immediate_Action, Incident_Raised_Department,
    General_Categories, Types_of_Incidents, Category_of_the_Incidents, Priority_Incident_Raised_Department,
    Incident_Raised_File_Path, Form1_Submitted_By, Person_Involved_Name, Form1_Submitted_Time, Status)
  VALUES (Date_of_Incident, Incident_Time, Date_of_Reporting, Time_of_Reporting, Location, Floor, Area,
    Person_Involved, Person_Involved_Details, Description_of_the_Incident, Immediate_Action, Incident_Raised_Department,
    General_Categories, Types_of_Incidents, Category_of_the_Incidents, Priority_Incident_Raised_Department,
    Incident_Raised_File_Path, Form1_Submitted_By, Person_Involved_Name, NOW(), '0');
END $$
DELIMITER ;

DELIMITER $$
-- a department's form 2 for an incident
CREATE OR REPLACE PROCEDURE Insert_incident_details_Assigned_Department(
  IN Incident_ID INT, IN Action_Taken_Corrective_Action TEXT, IN Responsibility_Corrective_Action VARCHAR(200),
  IN Target_Date_Corrective_Action DATE, IN Completion_Date_Corrective_Action DATE, IN Action_Taken_Preventive_Action TEXT,
  IN Responsibility_Preventive_Action VARCHAR(200), IN Target_Date_Preventive_Action DATE,
  IN Completion_Date_Preventive_Action DATE, IN Attach_Evidence VARCHAR(500), IN Form2_Submitted_By VARCHAR(100))
BEGIN
  INSERT INTO incident_details_assigned_department (Incident_ID, Action_Taken_Corrective_Action, Responsibility_Corrective_Action,
    Target_Date_Corrective_Action, Completion_Date_Corrective_Action, Action_Taken_Preventive_Action,
    Responsibility_Preventive_Action, Target_Date_Preventive_Action, Completion_Date_Preventive_Action, Attach_Evidence,
    Form2_Submitted_By)
  VALUES (Incident_ID, Action_Taken_Corrective_Action, Responsibility_Corrective_Action,
    Target_Date_Corrective_Action, Completion_Date_Corrective_Action, Action_Taken_Preventive_Action,
    Responsibility_Preventive_Action, Target_Date_Preventive_Action, Completion_Date_Preventive_Action, Attach_Evidence,
    Form2_Submitted_By);
END $$
DELIMITER ;

DELIMITER $$
-- the five whys of an incident
CREATE OR REPLACE PROCEDURE Insert_RCA_Column(
  IN Incident_ID INT, IN RCA_01 VARCHAR(500), IN RCA_02 VARCHAR(500), IN RCA_03 VARCHAR(500), IN RCA_04 VARCHAR(500),
  IN RCA_05 VARCHAR(500), IN Submitted_By VARCHAR(100))
BEGIN
  INSERT INTO rca_details (Incident_ID, RCA_01, RCA_02, RCA_03, RCA_04, RCA_05, Submitted_By)
  VALUES (Incident_ID, RCA_01, RCA_02, RCA_03, RCA_04, RCA_05, Submitted_By);
END $$
DELIMITER ;
