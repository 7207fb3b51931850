-- diet: the diet and cafeteria module's database (only what the code reads or writes)
CREATE DATABASE IF NOT EXISTS diet;
USE diet;

CREATE TABLE IF NOT EXISTS food_menu_master (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  Food_Name VARCHAR(200),
  Menu_Type VARCHAR(100),
  Day VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS food_master_attender (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  Food_Menu VARCHAR(200),
  Menu_Type VARCHAR(100)
);
