-- reports_pelmelix: the PELMELIX unit's report copies (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS reports_pelmelix;
USE reports_pelmelix;

-- the day's collection (Date as yyyy-MM-dd: the list hands it out and the day's routes take it back)
CREATE TABLE IF NOT EXISTS mis_finance (
  Date VARCHAR(20),
  Total_Collection VARCHAR(20),
  OP_IP_Collection VARCHAR(20),
  TPA_Collection VARCHAR(20)
);
