-- refund: IP refund requests and their approval chain (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS refund;
USE refund;

-- finalised IP bills from the HIS (a negative CASH/NEFT/CHEQUE is owed to the patient); Status '0' open,
-- '1' request raised, '2' cash request raised or refund approved by VP finance
CREATE TABLE IF NOT EXISTS ip_finalised_bill_details (
  SNo INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  `ENCOUNTER NO` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `PAYOR TYPE` VARCHAR(50),
  `PAYOR NAME` VARCHAR(200),
  `BILL DATE` VARCHAR(50),
  `BILL NET AMOUNT` VARCHAR(20),
  CASH INT,
  NEFT INT,
  CHEQUE INT,
  `DATE OF DISCHARGE` VARCHAR(50),
  STATUS VARCHAR(5) DEFAULT '0'
);

-- refund requests; Status '0' raised, '1' billing, '2' accounts, '3' VP finance, '4' UTR entered, '5' printed (or cash)
CREATE TABLE IF NOT EXISTS patient_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  EncounterNo VARCHAR(50),
  PatientName VARCHAR(200),
  Insurance_TPA VARCHAR(200),
  Individual_Corporate VARCHAR(100),
  Total_Bill_Amount VARCHAR(20),
  Approved_Amount VARCHAR(20),
  Discount VARCHAR(20),
  Advance VARCHAR(20),
  Deductions VARCHAR(20),
  Nme_Others VARCHAR(20),
  Other_Deductions VARCHAR(20),
  Refund VARCHAR(20),
  Net_Amount VARCHAR(20),
  Entered_By VARCHAR(100),
  Entered_Time DATETIME,
  Status VARCHAR(5),
  Document1_Path VARCHAR(300),
  Document2_Path VARCHAR(300),
  Document3_Path VARCHAR(300),
  Document4_Path VARCHAR(300),
  Document5_Path VARCHAR(300),
  Account_Holder_Name VARCHAR(200),
  Account_Number VARCHAR(50),
  Bank_Name VARCHAR(200),
  Branch_Name VARCHAR(200),
  IFSC_Code VARCHAR(20),
  DOD VARCHAR(50),
  Payor_Name VARCHAR(200),
  BILLDATE VARCHAR(50),
  Billing_Team_Approved_By VARCHAR(100),
  Billing_Team_Approved_Time DATETIME,
  Accounts_Team_Approved_By VARCHAR(100),
  Accounts_Team_Approved_Time DATETIME,
  VP_Finance_Approved_By VARCHAR(100),
  VP_Finance_Approved_Time DATETIME,
  UTR_No VARCHAR(100),
  UTR_Entered_By VARCHAR(100),
  UTR_Entered_Time DATETIME,
  Print_Taken_By VARCHAR(100),
  Print_Taken_Time DATETIME
);
