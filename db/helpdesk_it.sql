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
  Gate_Pass_Entry VARCHAR(5),
  Discharge_Summary VARCHAR(5),
  CRB VARCHAR(5),
  Vendor_Payment VARCHAR(5),
  Referral_Automation VARCHAR(5),
  Marketing_Automation VARCHAR(5),
  MobileNo VARCHAR(20),
  Knowledge VARCHAR(5),
  Sample_Collection VARCHAR(5),
  IPSG VARCHAR(5),
  Training_Assessment VARCHAR(5),
  Medicine_Order VARCHAR(5),
  Insurance_Tracking VARCHAR(5),
  MHC_Process_Flow VARCHAR(5),
  QMS VARCHAR(5),
  Pharmacy_Item_Finding VARCHAR(5),
  Payable_Report_Intimation VARCHAR(5),
  Cross_Consultant_Reference VARCHAR(5),
  Incident VARCHAR(5),
  Incident_Priority VARCHAR(5),
  Designation VARCHAR(100),
  NPS VARCHAR(5),
  adminpriority VARCHAR(5),
  Sofa VARCHAR(5),
  Reckoner VARCHAR(5),
  Finacial_Counselling VARCHAR(5),
  Interpreter_List VARCHAR(5),
  Dashboard_VALRALIN VARCHAR(5),
  DoctorsHandingOver VARCHAR(5),
  PROM VARCHAR(5),
  IP_Review VARCHAR(5),
  IP_Review_Admin VARCHAR(5),
  OP_Review VARCHAR(5),
  ER_Review VARCHAR(5),
  Score_Card_Quality VARCHAR(5),
  MOSC_Score_Card_Quality VARCHAR(5),
  WhatsApp_Sending_Module VARCHAR(5),
  Dashboard VARCHAR(5),
  domain_name VARCHAR(200),
  Hall_Booking VARCHAR(5),
  HallBooking_Priority VARCHAR(5),
  hall_booking_PELMELIX VARCHAR(5),
  HallBooking_Priority_PELMELIX VARCHAR(5),
  Training_Returns VARCHAR(5),
  Online_Rota VARCHAR(5),
  Vehicle_Booking VARCHAR(5),
  Services_Ordered_Details VARCHAR(5),
  Lab_Directory VARCHAR(5),
  Lab_Reports VARCHAR(5),
  OPD_Tariff VARCHAR(5),
  MERP VARCHAR(5)
);

CREATE TABLE IF NOT EXISTS it_contact_details (
  empname VARCHAR(200),
  mobile1 VARCHAR(20),
  mobile2 VARCHAR(20),
  Blocked VARCHAR(5)
);

-- the PELMELIX site's users
CREATE TABLE IF NOT EXISTS userdetails_complaint_valralin (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Username VARCHAR(100),
  Password VARCHAR(100),
  Feedback VARCHAR(5),
  Blocked VARCHAR(5),
  Department VARCHAR(100),
  Designation VARCHAR(100),
  MobileNo VARCHAR(20),
  adminpriority VARCHAR(5),
  Incident VARCHAR(5),
  Incident_Priority VARCHAR(5)
);

-- registered internet domains
CREATE TABLE IF NOT EXISTS domain_details (
  Name VARCHAR(200),
  Domain VARCHAR(200),
  Date VARCHAR(20),
  Registrar VARCHAR(200),
  Status VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS complaint_path (
  Complaint_ID VARCHAR(50),
  Original_Filename VARCHAR(255),
  Path VARCHAR(500),
  Uploaded_By VARCHAR(100),
  Uploaded_Date DATETIME
);

CREATE TABLE IF NOT EXISTS assessment_details (
  Assessment_Name VARCHAR(200),
  Assessment_Date DATE,
  assessment_Time VARCHAR(50),
  Venue VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS training_assessment_details (
  EmpNo VARCHAR(50),
  EmpName VARCHAR(200),
  Department VARCHAR(100),
  Session_Name VARCHAR(200),
  Session_Time VARCHAR(50),
  Submitted_Time DATETIME,
  Hall VARCHAR(100),
  Trainer_Name VARCHAR(200)
);
