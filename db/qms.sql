-- qms: the queue and follow-up module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS qms;
USE qms;

CREATE TABLE IF NOT EXISTS er_followup_data (
  ENCOUNTERNO VARCHAR(50)
);
