-- ticket_system_pelmelix: the PELMELIX site's help desk tickets (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS ticket_system_pelmelix;
USE ticket_system_pelmelix;

-- the PELMELIX site's tickets (api/TicketVALRALIN): pick-lists, one row per ticket and a copy of it each time it is
-- reassigned. The stage dates are text: a reassigned ticket has them set to '' and the readers take '' as "not yet".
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

DELIMITER //

-- a new ticket, ordered now; the caller hands Complaintid out as the ticket's OrderNo, by which every other route finds it
CREATE OR REPLACE PROCEDURE InsertComplaint(
  IN OrderNo VARCHAR(20), IN Priority VARCHAR(50), IN OrderBy VARCHAR(200), IN OrderDept VARCHAR(100),
  IN RequestedDept VARCHAR(100), IN Dept VARCHAR(100), IN SubDept VARCHAR(100), IN ComplaintType VARCHAR(200),
  IN ComplaintTypeOthers VARCHAR(200), IN Complaint TEXT, IN ComplainantName VARCHAR(200), IN MobileNo VARCHAR(20),
  IN Status VARCHAR(50), IN SelfComplaint VARCHAR(20), OUT Complaintid INT)
BEGIN
  INSERT INTO complaintdetails (OrderNo, Priority, OrderDate, OrderBy, OrderDept, RequestedDept, Dept, SubDept, ComplaintType,
    ComplaintTypeOthers, ComplaintDetails, ComplainantName, MobileNo, Status, SelfComplaint)
  VALUES (OrderNo, Priority, NOW(), OrderBy, OrderDept, RequestedDept, Dept, SubDept, ComplaintType,
    ComplaintTypeOthers, Complaint, ComplainantName, MobileNo, Status, SelfComplaint);
  SET Complaintid = OrderNo;
END //

-- a complaint type for a department
CREATE OR REPLACE PROCEDURE InsertComplaintype(IN ComplaintType VARCHAR(200), IN Department VARCHAR(100))
BEGIN
  INSERT INTO list_of_complaints_master_deptwise (ComplaintType, dept, Blocked) VALUES (ComplaintType, Department, 0);
END //

-- a new ticket acknowledged and allotted
CREATE OR REPLACE PROCEDURE UpdateComplaint(IN Order_No VARCHAR(20), IN AckowledgedBy VARCHAR(200),
  IN ComplaintStatusDescription VARCHAR(500), IN AllottedBy VARCHAR(200), IN ComplaintStatus VARCHAR(50))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.AcknowledgeBy = AckowledgedBy, c.AcknowledgeDate = NOW(),
    c.WorkStatus = ComplaintStatusDescription, c.AllottedBy = AllottedBy
  WHERE c.OrderNo = Order_No;
END //

-- an acknowledged ticket put on hold until ETCTime
CREATE OR REPLACE PROCEDURE UpdateComplaint_Pending(IN Order_No VARCHAR(20), IN ComplaintStatusDescription VARCHAR(500),
  IN ComplaintStatus VARCHAR(50), IN PendingBy VARCHAR(200), IN PendingReason VARCHAR(500), IN ETCTime VARCHAR(50))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.WorkStatus = ComplaintStatusDescription, c.PendingBy = PendingBy,
    c.PendingReason = PendingReason, c.ETCTime = ETCTime, c.PendingDate = NOW()
  WHERE c.OrderNo = Order_No;
END //

-- an acknowledged or pending ticket completed, with the technician's start and end time (the Pending stage passes
-- them empty, which leaves the columns as they are)
CREATE OR REPLACE PROCEDURE UpdateComplaint_Acknowledged(IN Order_No VARCHAR(20), IN ComplaintStatusDescription VARCHAR(500),
  IN ComplaintStatus VARCHAR(50), IN CompletedBy VARCHAR(200), IN starttime VARCHAR(30), IN endtime VARCHAR(30))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.WorkStatus = ComplaintStatusDescription, c.CompletedBy = CompletedBy,
    c.CompletedDate = NOW(), c.StartTime = COALESCE(NULLIF(starttime, ''), c.StartTime), c.Endtime = COALESCE(NULLIF(endtime, ''), c.Endtime)
  WHERE c.OrderNo = Order_No;
END //

-- a ticket cancelled
CREATE OR REPLACE PROCEDURE UpdateComplaint_Cancel(IN Order_No VARCHAR(20), IN ComplaintStatusDescription VARCHAR(500),
  IN ComplaintStatus VARCHAR(50), IN CanceledBy VARCHAR(200), IN CanceledReason VARCHAR(500))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.WorkStatus = ComplaintStatusDescription, c.CanceledBy = CanceledBy,
    c.CanceledReason = CanceledReason, c.CanceledDate = NOW()
  WHERE c.OrderNo = Order_No;
END //

-- a completed ticket closed
CREATE OR REPLACE PROCEDURE UpdateComplaint_Completed(IN Order_No VARCHAR(20), IN ComplaintStatusDescription VARCHAR(500),
  IN ComplaintStatus VARCHAR(50), IN ClosedBy VARCHAR(200))
BEGIN
  UPDATE complaintdetails c SET c.Status = ComplaintStatus, c.WorkStatus = ComplaintStatusDescription, c.ClosedBy = ClosedBy,
    c.ClosedDate = NOW()
  WHERE c.OrderNo = Order_No;
END //

DELIMITER ;
