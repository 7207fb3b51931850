-- incident: the incident reporting module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS incident;
USE incident;

CREATE TABLE IF NOT EXISTS mail_list (
  Department VARCHAR(100),
  SubDepartment VARCHAR(100),
  Mail_ID VARCHAR(200)
);
