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
  Knowledge VARCHAR(5),
  Services_Ordered_Details VARCHAR(5),
  Lab_Directory VARCHAR(5),
  Lab_Reports VARCHAR(5),
  OPD_Tariff VARCHAR(5)
);
