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
  Pharmacy_Pending VARCHAR(5),
  Refund VARCHAR(5),
  Free_Slot VARCHAR(5),
  IP_Review_Admin VARCHAR(5),
  adminpriority VARCHAR(5),
  Daily_Collection VARCHAR(5),
  Patient_Arrival_Time VARCHAR(5),
  LessonLearnt VARCHAR(5),
  wifisms VARCHAR(5),
  Doctor_HR VARCHAR(5),
  Dashboard_VALRALIN VARCHAR(5),
  DoctorsHandingOver VARCHAR(5),
  PROM VARCHAR(5),
  IP_Review VARCHAR(5),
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
  MERP VARCHAR(5),
  Incident VARCHAR(5),
  Incident_Priority VARCHAR(5),
  Designation VARCHAR(100),
  NPS VARCHAR(5),
  Sofa VARCHAR(5),
  Reckoner VARCHAR(5),
  Finacial_Counselling VARCHAR(5),
  Interpreter_List VARCHAR(5)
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
  adminpriority VARCHAR(5),
  Designation VARCHAR(100),
  MobileNo VARCHAR(20),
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

-- the help desk tickets (api/Ticket): pick-lists, one row per ticket and a copy of it each time it is reassigned.
-- The stage dates are text: a reassigned ticket has them set to '' and the readers take '' as "not yet".
CREATE TABLE IF NOT EXISTS list_of_departments (
  department VARCHAR(100),
  Blocked INT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS complaint_requested_ward_by_callcenter (
  department VARCHAR(100),
  Blocked INT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS list_of_complaints_master_deptwise (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ComplaintType VARCHAR(200),
  dept VARCHAR(100),
  Blocked INT DEFAULT 0
);

CREATE TABLE IF NOT EXISTS department_complaint (
  department VARCHAR(100),
  contactno VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS complaintdetails (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Branch VARCHAR(100),
  OrderNo INT,
  Priority VARCHAR(50),
  OrderDate DATETIME,
  OrderBy VARCHAR(200),
  OrderDept VARCHAR(100),
  RequestedDept VARCHAR(100),
  Dept VARCHAR(100),
  SubDept VARCHAR(100),
  ComplaintType VARCHAR(200),
  ComplaintTypeOthers VARCHAR(200),
  ComplaintDetails TEXT,
  ComplainantName VARCHAR(200),
  MobileNo VARCHAR(20),
  SelfComplaint VARCHAR(20),
  Status VARCHAR(50),
  AcknowledgeBy VARCHAR(200),
  AcknowledgeDate VARCHAR(30),
  AllottedBy VARCHAR(200),
  WorkStatus VARCHAR(500),
  PendingBy VARCHAR(200),
  PendingReason VARCHAR(500),
  ETCTime VARCHAR(50),
  PendingDate VARCHAR(30),
  CompletedBy VARCHAR(200),
  CompletedDate VARCHAR(30),
  ClosedBy VARCHAR(200),
  ClosedDate VARCHAR(30),
  CanceledBy VARCHAR(200),
  CanceledDate VARCHAR(30),
  CanceledReason VARCHAR(500),
  StartTime VARCHAR(30),
  Endtime VARCHAR(30)
);

CREATE TABLE IF NOT EXISTS complaintdetails_reassign_details (
  id INT AUTO_INCREMENT PRIMARY KEY,
  OrderNo INT,
  Priority VARCHAR(50),
  OrderDate DATETIME,
  OrderBy VARCHAR(200),
  OrderDept VARCHAR(100),
  RequestedDept VARCHAR(100),
  Dept VARCHAR(100),
  SubDept VARCHAR(100),
  ComplaintType VARCHAR(200),
  ComplaintTypeOthers VARCHAR(200),
  ComplaintDetails TEXT,
  ComplainantName VARCHAR(200),
  MobileNo VARCHAR(20),
  Status VARCHAR(50),
  AcknowledgeBy VARCHAR(200),
  AcknowledgeDate VARCHAR(30),
  AllottedBy VARCHAR(200),
  WorkStatus VARCHAR(500),
  PendingBy VARCHAR(200),
  PendingReason VARCHAR(500),
  ETCTime VARCHAR(50),
  PendingDate VARCHAR(30),
  CompletedBy VARCHAR(200),
  CompletedDate VARCHAR(30),
  ClosedBy VARCHAR(200),
  ClosedDate VARCHAR(30),
  CanceledBy VARCHAR(200),
  CanceledDate VARCHAR(30),
  CanceledReason VARCHAR(500)
);

DELIMITER $$
-- a new ticket of a branch, ordered now; the new row's id comes back in Complaintid (the caller reads its OrderNo by id)
CREATE OR REPLACE PROCEDURE InsertComplaint(
  IN Branch VARCHAR(100), IN OrderNo VARCHAR(20), IN Priority VARCHAR(50), IN OrderBy VARCHAR(200), IN OrderDept VARCHAR(100),
  IN RequestedDept VARCHAR(100), IN Dept VARCHAR(100), IN SubDept VARCHAR(100), IN ComplaintType VARCHAR(200),
  IN ComplaintTypeOthers VARCHAR(200), IN Complaint TEXT, IN ComplainantName VARCHAR(200), IN MobileNo VARCHAR(20),
  IN Status VARCHAR(50), IN SelfComplaint VARCHAR(20), OUT Complaintid INT)
BEGIN
  INSERT INTO complaintdetails (Branch, OrderNo, Priority, OrderDate, OrderBy, OrderDept, RequestedDept, Dept, SubDept, ComplaintType,
    ComplaintTypeOthers, ComplaintDetails, ComplainantName, MobileNo, Status, SelfComplaint)
  VALUES (Branch, OrderNo, Priority, NOW(), OrderBy, OrderDept, RequestedDept, Dept, SubDept, ComplaintType,
    ComplaintTypeOthers, Complaint, ComplainantName, MobileNo, Status, SelfComplaint);
  SET Complaintid = LAST_INSERT_ID();
END $$
DELIMITER ;

DELIMITER $$
-- a complaint type for a department
CREATE OR REPLACE PROCEDURE InsertComplaintype(IN ComplaintType VARCHAR(200), IN Department VARCHAR(100))
BEGIN
  INSERT INTO list_of_complaints_master_deptwise (ComplaintType, dept, Blocked) VALUES (ComplaintType, Department, 0);
END $$
DELIMITER ;

DELIMITER $$
-- a new ticket acknowledged and allotted
CREATE OR REPLACE PROCEDURE UpdateComplaint(IN Order_No VARCHAR(20), IN AckowledgedBy VARCHAR(200),
  IN ComplaintStatusDescription VARCHAR(500), IN AllottedBy VARCHAR(200), IN ComplaintStatus VARCHAR(50))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.AcknowledgeBy = AckowledgedBy, c.AcknowledgeDate = NOW(),
    c.WorkStatus = ComplaintStatusDescription, c.AllottedBy = AllottedBy
  WHERE c.OrderNo = Order_No;
END $$
DELIMITER ;

DELIMITER $$
-- an acknowledged ticket put on hold until ETCTime
CREATE OR REPLACE PROCEDURE UpdateComplaint_Pending(IN Order_No VARCHAR(20), IN ComplaintStatusDescription VARCHAR(500),
  IN ComplaintStatus VARCHAR(50), IN PendingBy VARCHAR(200), IN PendingReason VARCHAR(500), IN ETCTime VARCHAR(50))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.WorkStatus = ComplaintStatusDescription, c.PendingBy = PendingBy,
    c.PendingReason = PendingReason, c.ETCTime = ETCTime, c.PendingDate = NOW()
  WHERE c.OrderNo = Order_No;
END $$
DELIMITER ;

DELIMITER $$
-- an acknowledged or pending ticket completed, with the technician's start and end time (the Pending stage passes
-- them empty, which leaves the columns as they are)
CREATE OR REPLACE PROCEDURE UpdateComplaint_Acknowledged(IN Order_No VARCHAR(20), IN ComplaintStatusDescription VARCHAR(500),
  IN ComplaintStatus VARCHAR(50), IN CompletedBy VARCHAR(200), IN starttime VARCHAR(30), IN endtime VARCHAR(30))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.WorkStatus = ComplaintStatusDescription, c.CompletedBy = CompletedBy,
    c.CompletedDate = NOW(), c.StartTime = COALESCE(NULLIF(starttime, ''), c.StartTime), c.Endtime = COALESCE(NULLIF(endtime, ''), c.Endtime)
  WHERE c.OrderNo = Order_No;
END $$
DELIMITER ;

DELIMITER $$
-- a ticket cancelled
CREATE OR REPLACE PROCEDURE UpdateComplaint_Cancel(IN Order_No VARCHAR(20), IN ComplaintStatusDescription VARCHAR(500),
  IN ComplaintStatus VARCHAR(50), IN CanceledBy VARCHAR(200), IN CanceledReason VARCHAR(500))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.WorkStatus = ComplaintStatusDescription, c.CanceledBy = CanceledBy,
    c.CanceledReason = CanceledReason, c.CanceledDate = NOW()
  WHERE c.OrderNo = Order_No;
END $$
DELIMITER ;

DELIMITER $$
-- a completed ticket closed
CREATE OR REPLACE PROCEDURE UpdateComplaint_Completed(IN Order_No VARCHAR(20), IN ComplaintStatusDescription VARCHAR(500),
  IN ComplaintStatus VARCHAR(50), IN ClosedBy VARCHAR(200))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.WorkStatus = ComplaintStatusDescription, c.ClosedBy = ClosedBy,
    c.ClosedDate = NOW()
  WHERE c.OrderNo = Order_No;
END $$
DELIMITER ;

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
