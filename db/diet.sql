-- diet: the diet and cafeteria module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS diet;
USE diet;

CREATE TABLE IF NOT EXISTS food_menu_master (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  Food_Name VARCHAR(200),
  Menu_Type VARCHAR(100),
  Day VARCHAR(20),
  Order_type VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS food_master_attender (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  Food_Menu VARCHAR(200),
  Menu_Type VARCHAR(100),
  Price INT,
  Order_Type VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS food_order_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Name VARCHAR(200),
  Ward_Details VARCHAR(100),
  Room VARCHAR(50),
  Diet_Order VARCHAR(200),
  Patient_Type VARCHAR(50),
  IsJainFood VARCHAR(10),
  Food_Date DATE,
  Early_Morning_Order_Details VARCHAR(200),
  Morning_Order_Details VARCHAR(200),
  Pre_Lunch_Order_Details VARCHAR(200),
  Lunch_Order_Details VARCHAR(200),
  Evening_Order_Details VARCHAR(200),
  Dinner_Order_Details VARCHAR(200),
  Bed_Time_Order_Details VARCHAR(200),
  Running_Order_Details VARCHAR(200),
  Order_Taken_By VARCHAR(100),
  Order_Taken_Time DATETIME,
  Status VARCHAR(10),
  Cancelled_By VARCHAR(100),
  Cancelled_Time DATETIME,
  Session VARCHAR(50),
  Morning_Billing VARCHAR(10),
  Lunch_Billing VARCHAR(10),
  Evening_Billing VARCHAR(10),
  Dinner_Billing VARCHAR(10),
  Billed_By VARCHAR(100),
  Billed_time DATETIME
);

CREATE TABLE IF NOT EXISTS attender_food_order_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Bill_No INT,
  UHID VARCHAR(50),
  Name VARCHAR(200),
  Ward_Details VARCHAR(100),
  Room VARCHAR(50),
  Diet_Order VARCHAR(200),
  Patient_Type VARCHAR(50),
  IsJainFood VARCHAR(10),
  Food_Date DATE,
  Session VARCHAR(50),
  Order_Details VARCHAR(200),
  Order_Remarks VARCHAR(500),
  Qty INT,
  Price VARCHAR(20),
  Status VARCHAR(10),
  Ordered_By VARCHAR(100),
  Ordered_Time DATETIME,
  Modified_By VARCHAR(100),
  Modified_Qty VARCHAR(20),
  Modified_Time DATETIME,
  Modified_Remarks VARCHAR(500),
  Edit_Status VARCHAR(10),
  Canceled_By VARCHAR(100),
  Canceled_Time DATETIME,
  Cancelled_Remarks VARCHAR(500),
  Delete_Status VARCHAR(10),
  Salt_Level VARCHAR(50),
  Food_Setup VARCHAR(50),
  Approved_By VARCHAR(100),
  Approval_Time DATETIME,
  Edit_Approved_By VARCHAR(100),
  Edit_Approved_Time DATETIME,
  Print_Status VARCHAR(5) DEFAULT '0',
  Print1 VARCHAR(100),
  Print1_Time DATETIME,
  Print2 VARCHAR(100),
  Print2_Time DATETIME,
  Print3 VARCHAR(100),
  Print3_Time DATETIME,
  Attender_Diet VARCHAR(200),
  Food_Spice_Level VARCHAR(50),
  Time_of_Service VARCHAR(50),
  Location VARCHAR(100),
  Billed_By VARCHAR(100),
  Billed_time DATETIME,
  Assigned_Steward VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS food_order_editing_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  UHID VARCHAR(50),
  Name VARCHAR(200),
  Ward_Details VARCHAR(100),
  Diet_Details VARCHAR(200),
  Food_Date DATE,
  Food_Session VARCHAR(50),
  Previous_Food VARCHAR(200),
  Modified_Food VARCHAR(200),
  Remarks VARCHAR(500),
  Modified_By VARCHAR(100),
  Modified_Time DATETIME
);

CREATE TABLE IF NOT EXISTS credit_employee_details (
  Employee_No VARCHAR(50) PRIMARY KEY,
  Employee_Name VARCHAR(200),
  Department VARCHAR(200),
  Mobile_No VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS credit_payment_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Employee_No VARCHAR(50),
  Employee_Name VARCHAR(200),
  Department VARCHAR(200),
  Total_Amount DECIMAL(10,2),
  Paid_Amount DECIMAL(10,2),
  Billing_User VARCHAR(100),
  Paid_Time DATETIME,
  Payment_Mode VARCHAR(50),
  TransactionID VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS billing_details (
  Bill_No INT AUTO_INCREMENT PRIMARY KEY,
  Type VARCHAR(20),
  Bill_Date DATETIME,
  Charge_To VARCHAR(200),
  Session VARCHAR(50),
  Covers INT,
  Bill_Remarks VARCHAR(500),
  Food_Order_for VARCHAR(200),
  Ward VARCHAR(100),
  Room_No VARCHAR(50),
  Steward_Name VARCHAR(200),
  Discount DECIMAL(10,2),
  Total_Items INT,
  Total_Amount DECIMAL(10,2),
  SGST DECIMAL(10,2),
  CGST DECIMAL(10,2),
  Payment_Mode VARCHAR(50),
  Transaction_ID VARCHAR(100),
  Received_Amount DECIMAL(10,2),
  Balance_Amount DECIMAL(10,2),
  Billed_By VARCHAR(200),
  Billed_By_EmpNo VARCHAR(50),
  Pay_Type VARCHAR(20),
  Employee_Number VARCHAR(50),
  Employee_Name VARCHAR(200),
  Department VARCHAR(200),
  Location VARCHAR(100),
  Order_Time DATETIME,
  Order_By_Name VARCHAR(200),
  Is_Cancel VARCHAR(5) DEFAULT '0',
  Canceled_Remarks VARCHAR(500),
  Canceled_By VARCHAR(200),
  Canceled_Time DATETIME,
  Approved_By VARCHAR(200),
  Approved_Time DATETIME,
  Is_Credit_Payment_Paid VARCHAR(5) DEFAULT '0',
  Credit_Bill_Billing_User VARCHAR(200),
  Credit_Bill_Paid_Time DATETIME,
  Credi_Bill_Payment_Mode VARCHAR(50),
  Credit_Bill_Trasaction_ID VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS billing_entry_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Item_Name VARCHAR(200),
  Quantity INT,
  Unit_Price DECIMAL(10,2),
  Net_Price DECIMAL(10,2),
  Total_Amount DECIMAL(10,2),
  Pay_Type VARCHAR(20),
  Payment_Mode VARCHAR(50),
  Transaction_ID VARCHAR(100),
  Received_Amount DECIMAL(10,2),
  Balance_Amount DECIMAL(10,2),
  Bill_No INT,
  Bill_Date DATETIME,
  Billed_By VARCHAR(200),
  Billed_By_EmpNo VARCHAR(50),
  Location VARCHAR(100),
  Is_Cancel VARCHAR(5) DEFAULT '0',
  Canceled_Remarks VARCHAR(500),
  Canceled_By VARCHAR(200),
  Canceled_Time DATETIME,
  Approved_By VARCHAR(200),
  Approved_Time DATETIME
);

CREATE TABLE IF NOT EXISTS food_menu_canteen (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Menu VARCHAR(200),
  Price DECIMAL(10,2),
  Location VARCHAR(100)
);

DELIMITER //

-- cafe / room-service KOT bill: header row, new Bill_No back in Bill_Id (the caller writes the items only if the call reports 1 row)
CREATE OR REPLACE PROCEDURE Insert_Billing_Details_for_KOT(
  IN _Type VARCHAR(20), IN _Charge_To VARCHAR(200), IN _Session VARCHAR(50), IN _Covers VARCHAR(20), IN _Bill_Remarks VARCHAR(500),
  IN _Food_Order_for VARCHAR(200), IN _Ward VARCHAR(100), IN _Room_No VARCHAR(50), IN _Steward_Name VARCHAR(200), IN _Discount VARCHAR(20),
  IN Total_Items VARCHAR(20), IN Total_Amount VARCHAR(20), IN Payment_Mode VARCHAR(50), IN Transaction_ID VARCHAR(100),
  IN Received_Amount VARCHAR(20), IN Balance_Amount VARCHAR(20), IN Billed_By VARCHAR(200), IN Billed_By_EmpNo VARCHAR(50),
  IN Pay_Type VARCHAR(20), IN Employee_Number VARCHAR(50), IN Employee_Name VARCHAR(200), IN Department VARCHAR(200),
  IN Location VARCHAR(100), OUT Bill_Id INT)
BEGIN
  INSERT INTO billing_details (Type, Bill_Date, Charge_To, Session, Covers, Bill_Remarks, Food_Order_for, Ward, Room_No, Steward_Name, Discount,
    Total_Items, Total_Amount, Payment_Mode, Transaction_ID, Received_Amount, Balance_Amount, Billed_By, Billed_By_EmpNo, Pay_Type,
    Employee_Number, Employee_Name, Department, Location, Order_Time, Order_By_Name, Is_Cancel, Is_Credit_Payment_Paid)
  VALUES (_Type, NOW(), _Charge_To, _Session, _Covers, _Bill_Remarks, _Food_Order_for, _Ward, _Room_No, _Steward_Name, _Discount,
    Total_Items, Total_Amount, Payment_Mode, Transaction_ID, Received_Amount, Balance_Amount, Billed_By, Billed_By_EmpNo, Pay_Type,
    Employee_Number, Employee_Name, Department, Location, NOW(), Billed_By, '0', '0');
  SET Bill_Id = LAST_INSERT_ID();
END //

-- non-charge KOT bill (callers differ on Location: DietPM passes none, so it is not a parameter)
CREATE OR REPLACE PROCEDURE Insert_Billing_Details_for_NCKOT(
  IN _Type VARCHAR(20), IN _Charge_To VARCHAR(200), IN _Session VARCHAR(50), IN _Covers VARCHAR(20), IN _Bill_Remarks VARCHAR(500),
  IN Total_Items VARCHAR(20), IN Total_Amount VARCHAR(20), IN Payment_Mode VARCHAR(50), IN Transaction_ID VARCHAR(100),
  IN Received_Amount VARCHAR(20), IN Balance_Amount VARCHAR(20), IN Billed_By VARCHAR(200), IN Billed_By_EmpNo VARCHAR(50),
  IN Pay_Type VARCHAR(20), IN Employee_Number VARCHAR(50), IN Employee_Name VARCHAR(200), IN Department VARCHAR(200), OUT Bill_Id INT)
BEGIN
  INSERT INTO billing_details (Type, Bill_Date, Charge_To, Session, Covers, Bill_Remarks, Total_Items, Total_Amount, Payment_Mode,
    Transaction_ID, Received_Amount, Balance_Amount, Billed_By, Billed_By_EmpNo, Pay_Type, Employee_Number, Employee_Name, Department,
    Order_Time, Order_By_Name, Is_Cancel, Is_Credit_Payment_Paid)
  VALUES (_Type, NOW(), _Charge_To, _Session, _Covers, _Bill_Remarks, Total_Items, Total_Amount, Payment_Mode,
    Transaction_ID, Received_Amount, Balance_Amount, Billed_By, Billed_By_EmpNo, Pay_Type, Employee_Number, Employee_Name, Department,
    NOW(), Billed_By, '0', '0');
  SET Bill_Id = LAST_INSERT_ID();
END //

-- night audit of one business day: cafe (KOT) sales and all charged sales (canteen + cafe), cancelled bills left out
CREATE OR REPLACE PROCEDURE Get_Night_Audit_Report_Details(IN FromDate DATE)
BEGIN
  SELECT DATE_FORMAT(DATE(b.Bill_Date), '%d-%m-%Y') AS `Bill Date`,
    COALESCE(SUM(CASE WHEN b.Type = 'KOT' THEN b.Total_Amount END), 0) AS `CAFE-Food & Beverage`,
    COALESCE(SUM(b.Total_Amount), 0) AS `Total Sale Value`
  FROM billing_details b
  WHERE DATE(b.Bill_Date) = FromDate AND b.Is_Cancel != '-1' AND (b.Type IS NULL OR b.Type = 'KOT')
  GROUP BY DATE(b.Bill_Date);
END //

DELIMITER ;

CREATE TABLE IF NOT EXISTS steward_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(200),
  EmployeeNo VARCHAR(50)
);

-- refilled from HIS by a positional 4-value insert: exactly these 4 columns
CREATE TABLE IF NOT EXISTS current_patient_list (
  UHID VARCHAR(50),
  patientname VARCHAR(200),
  room VARCHAR(50),
  ward VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS floor_master (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Floor_ID VARCHAR(20)
);

DELIMITER //

-- cafeteria bill header; new Bill_No back in Bill_Id. The DietPM caller also passes SGST/CGST, which the other caller
-- does not: a procedure takes no optional parameters, so they are not parameters here (extra ones are ignored by the client)
CREATE OR REPLACE PROCEDURE Insert_Billing_Details(
  IN Total_Items VARCHAR(20), IN Total_Amount VARCHAR(20), IN Payment_Mode VARCHAR(50), IN Transaction_ID VARCHAR(100),
  IN Received_Amount VARCHAR(20), IN Balance_Amount VARCHAR(20), IN Billed_By VARCHAR(200), IN Billed_By_EmpNo VARCHAR(50),
  IN Pay_Type VARCHAR(20), IN Employee_Number VARCHAR(50), IN Employee_Name VARCHAR(200), IN Department VARCHAR(200),
  IN Location VARCHAR(100), OUT Bill_Id INT)
BEGIN
  INSERT INTO billing_details (Bill_Date, Total_Items, Total_Amount, Payment_Mode, Transaction_ID, Received_Amount, Balance_Amount,
    Billed_By, Billed_By_EmpNo, Pay_Type, Employee_Number, Employee_Name, Department, Location, Is_Cancel, Is_Credit_Payment_Paid)
  VALUES (NOW(), Total_Items, Total_Amount, Payment_Mode, Transaction_ID, Received_Amount, Balance_Amount,
    Billed_By, Billed_By_EmpNo, Pay_Type, Employee_Number, Employee_Name, Department, Location, '0', '0');
  SET Bill_Id = LAST_INSERT_ID();
END //

-- one row per day FromDate..ToDate (ToDate1 = the day after ToDate, end of the bill window): breakfast sale value
-- (bills before 11:00), bills (covers), sale value and average per cover; cancelled bills and NC-KOT left out
CREATE OR REPLACE PROCEDURE Get_Billing_Details_for_Summary(IN FromDate DATE, IN ToDate DATE, IN ToDate1 DATE)
BEGIN
  WITH RECURSIVE days AS (SELECT FromDate AS d UNION ALL SELECT d + INTERVAL 1 DAY FROM days WHERE d < ToDate)
  SELECT DATE_FORMAT(days.d, '%d/%m/%Y') AS `Bill Date`,
    COALESCE(SUM(CASE WHEN TIME(b.Bill_Date) < '11:00:00' THEN b.Total_Amount END), 0) AS `Break Fast`,
    COUNT(b.Bill_No) AS `No. of Covers`,
    COALESCE(SUM(b.Total_Amount), 0) AS `Total Sale Value`,
    COALESCE(SUM(b.Total_Amount) / COUNT(b.Bill_No), 0) AS `Average Per cover`
  FROM days
  LEFT JOIN billing_details b ON DATE(b.Bill_Date) = days.d AND b.Bill_Date < ToDate1 AND b.Is_Cancel != '-1'
    AND (b.Type IS NULL OR b.Type = 'KOT')
  GROUP BY days.d
  ORDER BY days.d;
END //

-- today's orders for one room of a ward
CREATE OR REPLACE PROCEDURE Get_Food_Order_Details_Room_Wise(IN RoomNo VARCHAR(50), IN Ward_Details VARCHAR(100))
BEGIN
  SELECT a.UHID, a.Name, a.Ward_Details, a.Room, a.Patient_Type AS `Patient Food`, a.Session AS `Food Session`,
    a.Diet_Order, a.Order_Details, a.Status
  FROM attender_food_order_details a
  WHERE a.Room = RoomNo AND a.Ward_Details = Ward_Details AND a.Food_Date = CURDATE()
  ORDER BY a.UHID, a.Session;
END //

-- patient/attender order header; the new id comes back in Order_Id (callers add the items only if the call reports 1 row)
CREATE OR REPLACE PROCEDURE Insert_Food_Order_Details(
  IN UHID VARCHAR(50), IN Name VARCHAR(200), IN Ward_Details VARCHAR(100), IN Room VARCHAR(50), IN Diet_Order VARCHAR(200),
  IN Patient_Type VARCHAR(50), IN IsJainFood VARCHAR(10), IN Food_Date VARCHAR(20), IN Food_Session VARCHAR(50),
  IN Status VARCHAR(10), IN Order_Taken_By VARCHAR(100), OUT Order_Id INT)
BEGIN
  INSERT INTO food_order_details (UHID, Name, Ward_Details, Room, Diet_Order, Patient_Type, IsJainFood, Food_Date, Session,
    Status, Order_Taken_By, Order_Taken_Time)
  VALUES (UHID, Name, Ward_Details, Room, Diet_Order, Patient_Type, IsJainFood, Food_Date, Food_Session,
    Status, Order_Taken_By, NOW());
  SET Order_Id = LAST_INSERT_ID();
END //

DELIMITER ;
