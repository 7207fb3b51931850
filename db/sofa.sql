-- sofa: the ICU SOFA score module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS sofa;
USE sofa;

-- one SOFA score per inpatient per day
CREATE TABLE IF NOT EXISTS sofascore (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Date_of_Entry DATE,
  Respiration VARCHAR(10),
  Coagulation VARCHAR(10),
  Liver VARCHAR(10),
  Cardiovascular VARCHAR(10),
  Central_Nervous_System VARCHAR(10),
  Renal VARCHAR(10),
  Total_Score VARCHAR(10),
  RegisteredBy VARCHAR(100),
  RegisteredDate DATETIME,
  Doctor VARCHAR(200),
  Ward VARCHAR(200)
);
