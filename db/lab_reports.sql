-- lab_reports: the lab report and WhatsApp message module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS lab_reports;
USE lab_reports;

CREATE TABLE IF NOT EXISTS whatsapp_content_template (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Msg_Type VARCHAR(100),
  Content TEXT
);

CREATE TABLE IF NOT EXISTS whatsapp_msg_sent_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Customer_Name VARCHAR(200),
  MobileNo VARCHAR(20),
  Content TEXT,
  Sent_By VARCHAR(100),
  Sent_Time DATETIME
);
