-- intranet: the call centre's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS intranet;
USE intranet;

-- calls of the Ameyo dialler
CREATE TABLE IF NOT EXISTS ci_ameyo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  phone VARCHAR(20),
  call_time DATETIME,
  campaign_name VARCHAR(100)
);

DELIMITER //

-- the mobile numbers of the digital leads as one comma list (the caller reads Mobile_No)
CREATE OR REPLACE PROCEDURE Get_Mobile_No_Details()
BEGIN
  SELECT GROUP_CONCAT(DISTINCT mobile_no ORDER BY mobile_no) AS Mobile_No FROM test.ci_lead_master;
END //

DELIMITER ;
