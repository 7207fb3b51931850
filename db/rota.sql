-- rota: doctors' on-call rota (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS rota;
USE rota;

CREATE TABLE IF NOT EXISTS rotadetails (
  Department VARCHAR(200),
  RotaDate DATE,
  Day VARCHAR(20),
  1st_on_Call VARCHAR(200),
  2nd_on_Call VARCHAR(200),
  3rd_on_Call VARCHAR(200),
  Month_of_Rota VARCHAR(50)
);
