-- license: the software licence register (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS license;
USE license;

CREATE TABLE IF NOT EXISTS type_license (
  Type VARCHAR(100)
);
