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
  QMS VARCHAR(5),
  Pharmacy_Item_Finding VARCHAR(5),
  Payable_Report_Intimation VARCHAR(5),
  Cross_Consultant_Reference VARCHAR(5)
);

-- the PELMELIX site's users
CREATE TABLE IF NOT EXISTS userdetails_complaint_valralin (
  empno VARCHAR(50),
  empname VARCHAR(200),
  Username VARCHAR(100),
  Password VARCHAR(100),
  Feedback VARCHAR(5),
  Blocked VARCHAR(5)
);

-- registered internet domains
CREATE TABLE IF NOT EXISTS domain_details (
  Name VARCHAR(200),
  Domain VARCHAR(200),
  Date VARCHAR(20),
  Registrar VARCHAR(200),
  Status VARCHAR(50)
);
