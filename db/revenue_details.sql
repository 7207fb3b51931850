-- revenue_details: doctor master for appointment booking (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS revenue_details;
USE revenue_details;

CREATE TABLE IF NOT EXISTS doctor_master (
  DoctorID VARCHAR(50),
  Name VARCHAR(200),
  DepartmentNo VARCHAR(20),
  DepartmentName VARCHAR(200)
);
