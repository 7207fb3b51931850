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

-- PELMELIX patient feedback forms
CREATE TABLE IF NOT EXISTS ci_feedback_form_pelmelix (
  id INT AUTO_INCREMENT PRIMARY KEY,
  refer_valralin VARCHAR(50), reason VARCHAR(500), recognize_staff VARCHAR(500), know_about_VALRALIN VARCHAR(200),
  cleanliness VARCHAR(20), resolving_queries VARCHAR(20), swiftness_in_processing VARCHAR(20), security_staff VARCHAR(20),
  exp_with_doc VARCHAR(20), response_time VARCHAR(20), treatment_involvement VARCHAR(20), getting_appointment VARCHAR(20),
  waiting_time VARCHAR(20), reports_ready VARCHAR(20), rate_nurse VARCHAR(20), rate_blood_collection VARCHAR(20),
  rate_radiology VARCHAR(20), rate_clean_rooms VARCHAR(20), rate_quality_food VARCHAR(20), rate_comfort VARCHAR(20),
  reception_exp VARCHAR(20), waitingtime_exp VARCHAR(20), consultation_exp VARCHAR(20), billing_exp VARCHAR(20),
  future_medical_needs VARCHAR(500), recommendVALRALIN VARCHAR(20), home_care_clinical_exp VARCHAR(20),
  other_opinion VARCHAR(500), value_for_money VARCHAR(20), patient_name VARCHAR(200), mrn_no VARCHAR(50),
  patient_type VARCHAR(20), room VARCHAR(50), doctor VARCHAR(200), control_number VARCHAR(50), mobile_number VARCHAR(20),
  fb_created_date DATETIME
);
