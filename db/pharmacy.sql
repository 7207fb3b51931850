-- pharmacy: the pharmacy's sales reports (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS pharmacy;
USE pharmacy;

CREATE TABLE IF NOT EXISTS pharmacy_cost_of_sales (
  `BILL DATE & TIME` VARCHAR(50),
  `PATIENT NAME` VARCHAR(200),
  `PATIENT ID` VARCHAR(50),
  `ITEM NAME` VARCHAR(200),
  UNITS VARCHAR(20),
  UCP DECIMAL(12,2),
  GST DECIMAL(12,2),
  MRP DECIMAL(12,2)
);
