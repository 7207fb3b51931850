-- helpdesk_it: the help desk's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS helpdesk_it;
USE helpdesk_it;

CREATE TABLE IF NOT EXISTS userdetails_complaint (
  Username VARCHAR(100),
  Password VARCHAR(100),
  empname VARCHAR(200),
  Department VARCHAR(100),
  Blocked VARCHAR(5),
  Diet_Module VARCHAR(5),
  empno VARCHAR(50),
  Score_Card_Quality VARCHAR(5),
  MOSC_Score_Card_Quality VARCHAR(5),
  WhatsApp_Sending_Module VARCHAR(5),
  Dashboard VARCHAR(5),
  Gate_Pass_Entry VARCHAR(5),
  Discharge_Summary VARCHAR(5),
  CRB VARCHAR(5),
  Vendor_Payment VARCHAR(5),
  Referral_Automation VARCHAR(5),
  Marketing_Automation VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS complaint_path (
  Complaint_ID VARCHAR(50),
  Original_Filename VARCHAR(255),
  Path VARCHAR(500),
  Uploaded_By VARCHAR(100),
  Uploaded_Date DATETIME
);
