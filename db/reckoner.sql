-- reckoner: the IP cost estimate and financial counselling module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS reckoner;
USE reckoner;

-- package lines by bed category
CREATE TABLE IF NOT EXISTS item_details (
  Particulars VARCHAR(200),
  Bed_Category VARCHAR(100),
  Measurements VARCHAR(100),
  Units_Prices DECIMAL(12,2)
);

CREATE TABLE IF NOT EXISTS list_of_excluded_items (
  Item_Name VARCHAR(200),
  Status VARCHAR(5)
);

-- counselling estimates
CREATE TABLE IF NOT EXISTS patient_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Department VARCHAR(200),
  Admitting_Doctor_Name VARCHAR(200),
  Cash_Insurance VARCHAR(50),
  TPA VARCHAR(200),
  Corporate VARCHAR(200),
  Insurance_Approval_Amount VARCHAR(20),
  Billing_Type VARCHAR(50),
  Admission_Type VARCHAR(50),
  Bed_Category VARCHAR(100),
  Ward VARCHAR(100),
  ICU VARCHAR(50),
  LOS VARCHAR(20),
  Probable_DOA VARCHAR(30),
  Billable_Category VARCHAR(100),
  Particulars VARCHAR(200),
  Total_Amount VARCHAR(20),
  Registered_By VARCHAR(100),
  Registered_Time DATETIME,
  List_of_Excluded_Items TEXT
);

-- financial counselling estimates
CREATE TABLE IF NOT EXISTS financial_counselling_item_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Patient_Name VARCHAR(200),
  Department VARCHAR(200),
  Admitting_Doctor_Name VARCHAR(200),
  Estimated_Amount VARCHAR(20),
  Registered_By VARCHAR(100),
  Registered_Time DATETIME
);

-- billed amount and admission date per inpatient
CREATE TABLE IF NOT EXISTS inpatient_expences (
  UHID VARCHAR(50),
  `BILLING EXPENSES` DECIMAL(12,2),
  DOA DATETIME
);
