-- lead_management: the call centre's lead CRM (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS lead_management;
USE lead_management;

CREATE TABLE IF NOT EXISTS lead_crm_data (
  id INT AUTO_INCREMENT PRIMARY KEY,
  India_ContactNo VARCHAR(20),
  MobileNo VARCHAR(20),
  Country_Code VARCHAR(10),
  Source VARCHAR(20),
  Sub_Source VARCHAR(20),
  Entered_On DATETIME
);
