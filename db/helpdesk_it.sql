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
  domain_name VARCHAR(200),
  Hall_Booking VARCHAR(5),
  HallBooking_Priority VARCHAR(5),
  hall_booking_PELMELIX VARCHAR(5),
  HallBooking_Priority_PELMELIX VARCHAR(5),
  Training_Returns VARCHAR(5),
  Payable_Report_Intimation VARCHAR(5),
  Online_Rota VARCHAR(5),
  Vehicle_Booking VARCHAR(5)
);
