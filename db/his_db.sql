-- his_db: stand-in for the hospital information system's reporting database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS his_db;
USE his_db;

CREATE TABLE IF NOT EXISTS drug_fomulary (
  CATEGORY VARCHAR(100),
  `BRAND NAME` VARCHAR(200),
  `GENERIC NAME` VARCHAR(200),
  STRENGTH VARCHAR(100),
  MANUFACTURER VARCHAR(200),
  `THERAPEUTIC CLASS` VARCHAR(200)
);

CREATE TABLE IF NOT EXISTS doctor_list_for_free_slot (
  Department VARCHAR(200)
);
