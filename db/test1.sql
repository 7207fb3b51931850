-- test1: scratch table of the mobile-number test route
CREATE DATABASE IF NOT EXISTS test1;
USE test1;

CREATE TABLE IF NOT EXISTS data_test (
  Mobile_No VARCHAR(20)
);
