-- lession_learnt_from_mistakes: mistakes reported, assigned to departments and analysed (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS lession_learnt_from_mistakes;
USE lession_learnt_from_mistakes;

-- Status '0' reported, '1' assigned (Assigned_To_Department is a comma list), '2' closed
CREATE TABLE IF NOT EXISTS lession_learnt (
  id INT AUTO_INCREMENT PRIMARY KEY,
  mistake_happen DATE,
  Time VARCHAR(20),
  Location VARCHAR(200),
  Story_behind_the_mistake TEXT,
  immediate_action TEXT,
  mistake_affect TEXT,
  Status VARCHAR(5),
  User1_Submitted_By VARCHAR(100),
  User1_Submitted_Time DATETIME,
  User1_Department VARCHAR(100),
  Assigned_To_Department VARCHAR(1000),
  Assigned_By VARCHAR(100),
  Assigned_Time DATETIME
);

-- one row per assigned department; Status '0' pending, '1' its contributory-factor answers submitted
CREATE TABLE IF NOT EXISTS assigned_to_department_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  mistake_id INT,
  Department VARCHAR(100),
  Status VARCHAR(5),
  Patient_factors_Answer1 TEXT, Patient_factors_Answer2 TEXT,
  Process_factors_Answer1 TEXT, Process_factors_Answer2 TEXT,
  Staff_factors_Answer1 TEXT, Staff_factors_Answer2 TEXT,
  Team_factors_Answer1 TEXT, Team_factors_Answer2 TEXT,
  Environment_factors_Answer1 TEXT, Environment_factors_Answer2 TEXT,
  Management_factors_Answer1 TEXT, Management_factors_Answer2 TEXT,
  Context_factors_Answer1 TEXT, Context_factors_Answer2 TEXT,
  Communication_factors_Answer1 TEXT, Communication_factors_Answer2 TEXT,
  IT_factors_Answer1 TEXT, IT_factors_Answer2 TEXT,
  Performance_factors_Answer1 TEXT, Performance_factors_Answer2 TEXT,
  Workforce_factors_Answer1 TEXT, Workforce_factors_Answer2 TEXT,
  Updated_By VARCHAR(100),
  Updated_Time DATETIME
);
