-- test: the call centre's lead and web-appointment tables (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS test;
USE test;

CREATE TABLE IF NOT EXISTS ci_lead_master (
  id INT AUTO_INCREMENT PRIMARY KEY,
  mobile_no VARCHAR(20),
  lead_created_date DATETIME
);

CREATE TABLE IF NOT EXISTS appointment_details_from_website (
  id INT AUTO_INCREMENT PRIMARY KEY,
  `APP DATE` DATE,
  UHID VARCHAR(50),
  `MOBILE NO` VARCHAR(20),
  `APP BOOKED BY USER NAME` VARCHAR(100),
  `APPIONTMENT STATUS` VARCHAR(50)
);
