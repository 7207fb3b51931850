/*
 * Covers the rest of the DietPM endpoints: patient lookup from the his inpatient table, diet order
 * cancellation, kitchen production counts, attender menus and order summaries, cafeteria bill
 * saving, credit member lookup, and billing reports with bill cancellation. Each test deletes and
 * reseeds rows tagged with a 'TPD' prefix, calls the endpoint through Site.Post, and checks the
 * JSON or the rows left behind. Names narrows shared list responses to TPD values so other data in
 * the tables cannot disturb the assertions. Insert returns a new row's key for tests that must
 * refer back to it.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // DietPM: patient lookup, diet orders (cancel, kitchen counts, billing summary) and the cafeteria bills.
    public class DietPMTests
    {
        const string Day = "1987-06-15"; // bills of the report tests: a day no other test uses

        static string Insert(string sql, params object[] values)
        {
            // last_insert_id() in the same batch returns this insert's generated key, as a string
            // ready to pass on as a parameter.
            return Site.Query(sql + "; select last_insert_id()", values).Rows[0][0].ToString();
        }

        /// <summary>
        /// Null values are skipped and the rest sorted, so the assertions do not depend on the
        /// order of the response; duplicates are kept.
        /// </summary>
        static string[] Names(JToken list, string field) { return list.Select(f => (string)f[field]).Where(n => n != null && n.StartsWith("TPD")).OrderBy(n => n).ToArray(); }

        [Fact]
        public void Patient_lookup_by_ward_and_room()
        {
            // TPD-1, TPD-2 and TPD-4 share ward TPD-W and room 101, but TPD-4 has a different
            // locname.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'TPD%';" +
                     "insert into his.`inpatient expenses` (UHID,patientname,age,ward,room,locname) values ('TPD-1','Anu','40','TPD-W','101','VALRALIN'),('TPD-2','Bala','55','TPD-W','101','VALRALIN'),('TPD-3','Chitra','30','TPD-W','102','VALRALIN'),('TPD-4','Dev','20','TPD-W','101','OTHER');");
            var list = Site.Post("api/DietPM/Get_Ward_Information_Particular", new { Ward_Details = "TPD-W", Room = "101" });
            // Only the two rows with the matching locname come back, so the lookup filters on
            // location as well as ward and room.
            Assert.Equal(new[] { "TPD-1", "TPD-2" }, Names(list, "UHID"));
            var anu = list.Single(p => (string)p["UHID"] == "TPD-1");
            // The columns are renamed in the response: patientname becomes Name, age becomes Age,
            // and ward becomes Ward_Details.
            Assert.Equal(new[] { "Anu", "40", "TPD-W", "101" }, new[] { (string)anu["Name"], (string)anu["Age"], (string)anu["Ward_Details"], (string)anu["Room"] });
        }

        [Fact]
        public void Cancel_a_diet_order()
        {
            Site.Sql("delete from diet.food_order_details where UHID like 'TPD%'; delete from diet.attender_food_order_details where UHID like 'TPD%';");
            string id = Insert("insert into diet.food_order_details (UHID,Food_Date,Status) values ('TPD-C1',curdate(),'0')");
            // The two item rows point at the order through Bill_No = the order's id. The third row
            // belongs to another bill and must stay untouched.
            Site.Sql("insert into diet.attender_food_order_details (Bill_No,UHID,Order_Details,Status) values (@p0,'TPD-C1','Tea','2'),(@p0,'TPD-C1','Idli','2'),('x','TPD-C2','Tea','2')", id);

            // A single call cancels both the order and its item rows; the checks below read each
            // table separately.
            var r = Site.Post("api/DietPM/Cancel_Service", new { ID = id, Cancelled_By = "TPD Nurse", Cancelled_Remarks = "discharged" });
            Assert.Equal(1, (int)r["ReturnStatus"]);
            var order = Site.Query("select Status,Cancelled_By,Cancelled_Time from diet.food_order_details where id=@p0", id).Rows[0];
            Assert.Equal("-1", order["Status"]);
            Assert.Equal("TPD Nurse", order["Cancelled_By"]);
            // Cancelled_Time only has to be set; its exact value is not checked.
            Assert.NotEqual(DBNull.Value, order["Cancelled_Time"]);
            // Ordering by UHID and then id puts TPD-C1's two rows first and TPD-C2's row last,
            // which the Take(2) and Rows[2] checks rely on.
            var items = Site.Query("select UHID,Status,Canceled_By,Cancelled_Remarks from diet.attender_food_order_details where UHID like 'TPD-C%' order by UHID,id");
            // The item table spells its column Canceled_By while the order table uses
            // Cancelled_By; the same name is written to both.
            Assert.All(items.Rows.Cast<System.Data.DataRow>().Take(2), i => Assert.Equal(new object[] { "-1", "TPD Nurse", "discharged" }, new[] { i["Status"], i["Canceled_By"], i["Cancelled_Remarks"] }));
            Assert.Equal("2", items.Rows[2]["Status"]);
        }

        [Fact]
        public void Kitchen_session_wise_production_count()
        {
            Site.Sql("delete from diet.food_order_details where UHID like 'TPD%';" +
                     "insert into diet.food_order_details (UHID,Food_Date,Patient_Type,IsJainFood,Lunch_Order_Details,Running_Order_Details) values " +
                     "('TPD-K1',@p0,'Patient Food','Yes','TPD Rice',''),('TPD-K2',@p0,'Patient Food','No','TPD Rice',''),('TPD-K3',@p0,'Patient Food','No','TPD Curd','')," +
                     "('TPD-K4',@p0,'Running Order','No','TPD Rice','TPD Soup'),('TPD-K5','1987-06-16','Patient Food','Yes','TPD Rice','');", Day);

            // The Lunch session counts Lunch_Order_Details. K5 is on another day, so only K1 to K4
            // count.
            var lunch = Site.Post("api/DietPM/Get_Food_Order_Details_Session_Based_For_Report", new { Food_Date = Day, Food_Session = "Lunch" });
            Assert.Equal(new[] { "TPD Curd", "TPD Rice" }, Names(lunch, "Food"));
            var rice = lunch.Single(f => (string)f["Food"] == "TPD Rice");
            // Rice is ordered by K1, K2 and K4. The two without Jain food (K2, K4) give Normal 2,
            // and K1 gives Jain_Food 1. K4's Running Order type does not keep it out of the lunch
            // count.
            Assert.Equal("2", (string)rice["Normal"]);
            Assert.Equal("1", (string)rice["Jain_Food"]);
            var running = Site.Post("api/DietPM/Get_Food_Order_Details_Session_Based_For_Report", new { Food_Date = Day, Food_Session = "Running Order" });
            // The Running Order session reads Running_Order_Details, where only K4 has an item.
            Assert.Equal(new[] { "TPD Soup" }, Names(running, "Food"));

            // A session name the report does not know returns an empty list.
            Assert.Empty(Site.Post("api/DietPM/Get_Food_Order_Details_Session_Based_For_Report", new { Food_Date = Day, Food_Session = "Brunch" }));
        }

        [Fact]
        public void Ordering_menus_attender_new()
        {
            // TPD Juice is listed twice under different Menu_Types, and TPD Milk is for the
            // Patient order type.
            Site.Sql("delete from diet.food_master_attender where Food_Menu like 'TPD%';" +
                     "insert into diet.food_master_attender (Food_Menu,Menu_Type,Order_Type) values ('TPD Juice','Snack','Attender'),('TPD Juice','Drink','Attender'),('TPD Lassi','Drink','Attender'),('TPD Milk','Drink','Patient');");
            var menu = Site.Post("api/DietPM/Get_Attender_Food_Master_Details_New", new { });
            // Juice appears once although it has two rows, and Milk is left out, so the menu lists
            // each attender food name once. Names itself does not remove duplicates.
            Assert.Equal(new[] { "TPD Juice", "TPD Lassi" }, Names(menu, "Food_Name"));
        }

        [Fact]
        public void Current_session_order_summary_for_billing()
        {
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TPD%';" +
                     "insert into diet.attender_food_order_details (UHID,Name,Ward_Details,Diet_Order,Patient_Type,Food_Date,Session,Order_Details,Price,Qty,Status) values " +
                     "('TPD-A1','Anu','W1','Soft','Attendar Food',curdate(),'Lunch','Tea','20',2,'0'),('TPD-A1','Anu','W1','Soft','Attendar Food',curdate(),'Lunch','Soup','50',1,'0')," +
                     "('TPD-A1','Anu','W1','Soft','Attendar Food',curdate(),'Lunch','Cake','90',1,'2'),('TPD-A1','Anu','W1','Soft','Attendar Food',curdate(),'Dinner','Rice','70',1,'0')," +
                     "('TPD-P1','Bala','W2','Liquid','Patient Food',curdate(),'Lunch','Kanji','0',1,'0'),('TPD-A1','Anu','W1','Soft','Attendar Food','2030-01-14','Lunch','Idli','20',2,'0');");

            // For TPD-A1's lunch today only Tea (20 × 2) and Soup (50 × 1) count. Cake is left out
            // because of its Status '2', Rice because it is a dinner order, and Idli because it is
            // on another day.
            var bill = Site.Post("api/DietPM/Get_Attender_Food_Details", new { Patient_Type = "Attendar Food", UHID = "TPD-A1", Food_Session = "Lunch", Food_Date = Site.Today });
            Assert.Equal(new[] { "Soup", "Tea", "Total Price" }, bill.Select(i => (string)i["Food_Name"]).ToArray());
            // The Price of each line is unit price × quantity (Tea 20 × 2 = 40), and the closing
            // Total Price row sums them: 50 + 40 = 90.
            Assert.Equal(new[] { 50.0, 40.0, 90.0 }, bill.Select(i => (double)i["Price"]).ToArray());
            // The closing total row has an empty ID.
            Assert.Equal(new[] { "1", "2", "" }, bill.Select(i => (string)i["ID"]).ToArray());
            // Unit_Price keeps the stored per-item price of 20, while Price holds the multiplied
            // 40.
            Assert.Equal("20", (string)bill[1]["Unit_Price"]);
            // another day's bill lists that day's items beside that day's total
            var past = Site.Post("api/DietPM/Get_Attender_Food_Details", new { Patient_Type = "Attendar Food", UHID = "TPD-A1", Food_Session = "Lunch", Food_Date = "2030-01-14" });
            // The past day's lunch has only Idli, 20 × 2 = 40, so the total equals that one line.
            Assert.Equal(new[] { "Idli 40", "Total Price 40" }, past.Select(i => i["Food_Name"] + " " + (double)i["Price"]));

            var patient = Site.Post("api/DietPM/Get_Attender_Food_Details", new { Patient_Type = "Patient Food", UHID = "TPD-P1", Food_Session = "Lunch", Food_Date = Site.Today });
            // Patient Food returns the single Kanji line with no Total Price row after it.
            var p = patient.Single();
            Assert.Equal(new[] { "Bala", "W2", "Liquid", "Kanji", "Lunch", "1" }, new[] { (string)p["Name"], (string)p["Ward_Details"], (string)p["Diet_Order"], (string)p["Food_Name"], (string)p["Food_Session"], (string)p["Qty"] });

            // An unknown Patient_Type returns an empty list.
            Assert.Empty(Site.Post("api/DietPM/Get_Attender_Food_Details", new { Patient_Type = "Staff Food", UHID = "TPD-A1", Food_Session = "Lunch", Food_Date = Site.Today }));
        }

        [Fact]
        public void Cafeteria_save_a_bill_with_its_items()
        {
            Site.Sql("delete from diet.billing_entry_details where Location='TPD-LOC'; delete from diet.billing_details where Location='TPD-LOC';");
            // The first element is both the bill header (totals, payment, taxes, location) and its
            // first item line.
            var first = new { Total_Items = "2", Total_Amount = "150", Payment_Mode = "UPI", Transaction_ID = "TPD-T1", Received_Amount = "150", Balance_Amount = "0", Ordered_By = "TPD Biller", Billed_By_EmpNo = "TPD-E1", Pay_Type = "Self", Location = "TPD-LOC", SGST = "3.75", CGST = "3.75", Item_Name = "Tea", Qty = "2", UnitPrice = "25", Sale_Price = "50" };
            var r = Site.Post("api/DietPM/Save_Billing_Details", new object[] { first,
                new { Item_Name = "Dosa", Qty = "1", UnitPrice = "100", Sale_Price = "100", Ordered_By = "TPD Biller" } });
            Assert.Equal(1, (int)r["ReturnStatus"]);
            Assert.Equal("UPI", (string)r["Payment_Mode"]);
            string bill = (string)r["Bill_Id"];
            var head = Site.Query("select Total_Items,Total_Amount,Billed_By,Billed_By_EmpNo,Pay_Type,Is_Cancel,Bill_Date from diet.billing_details where Bill_No=@p0 and Location='TPD-LOC'", bill).Rows[0];
            // Take(6) leaves out Bill_Date, which is checked separately because it holds the time
            // of the save.
            Assert.Equal(new object[] { 2, 150m, "TPD Biller", "TPD-E1", "Self", "0" }, head.ItemArray.Take(6).ToArray());
            var billed = (DateTime)head["Bill_Date"];
            // The response date is the stored Bill_Date formatted as dd/MM/yyyy hh:mm tt plus the
            // weekday name, so the two must match to the minute.
            Assert.Equal(billed.ToString("dd/MM/yyyy hh:mm tt", CultureInfo.InvariantCulture) + " " + billed.DayOfWeek, (string)r["Bill_Date"]);
            var items = Site.Query("select Item_Name,Quantity,Unit_Price,Net_Price,Total_Amount,Transaction_ID from diet.billing_entry_details where Bill_No=@p0 and Location='TPD-LOC' order by id", bill);
            // Ordering by id keeps the lines in request order.
            Assert.Equal(new object[] { "Tea", 2, 25m, 50m, 150m, "TPD-T1" }, items.Rows[0].ItemArray);
            // The Dosa line sent no total or transaction id, yet it stores the header's 150 and
            // TPD-T1, so every line copies these from the first element.
            Assert.Equal(new object[] { "Dosa", 1, 100m, 100m, 150m, "TPD-T1" }, items.Rows[1].ItemArray);

            // An empty request saves nothing and reports ReturnStatus 0.
            Assert.Equal(0, (int)Site.Post("api/DietPM/Save_Billing_Details", new object[0])["ReturnStatus"]);
            Site.SaveIsUndone("api/DietPM/Save_Billing_Details", first);
        }

        [Fact]
        public void Look_up_credit_employee_customers()
        {
            Site.Sql("delete from diet.credit_employee_details where Employee_No like 'TPD%';" +
                     "insert into diet.credit_employee_details (Employee_No,Employee_Name,Department,Mobile_No) values ('TPD-E1','Asha','Nursing','900'),('TPD-E2','Ravi','Lab','901');");
            // Employee_No is returned under the name Employee_Number.
            Assert.Equal(new[] { "TPD-E1", "TPD-E2" }, Names(Site.Post("api/DietPM/Get_Credit_Members_Details", new { }), "Employee_Number"));
            var ravi = Site.Post("api/DietPM/Get_Credit_Particular_Members_Details", new { Employee_Number = "TPD-E2" }).Single();
            Assert.Equal(new[] { "TPD-E2", "Ravi", "Lab", "901" }, new[] { (string)ravi["Employee_Number"], (string)ravi["Employee_Name"], (string)ravi["Department"], (string)ravi["Mobile_No"] });
            // An unknown employee number returns an empty list.
            Assert.Empty(Site.Post("api/DietPM/Get_Credit_Particular_Members_Details", new { Employee_Number = "TPD-E9" }));
        }

        [Fact]
        public void Todays_attender_food_orders_for_a_ward()
        {
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TPD%';" +
                     "insert into diet.attender_food_order_details (UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,Food_Date,Session,Status,Delete_Status,Modified_Qty) values " +
                     "('TPD-R1','Anu','W7','TPD7-01','Soft','Attendar Food',curdate(),'Lunch','0','0','2'),('TPD-R2','Bala','W7','TPD7-02','Liquid','Patient Food',curdate(),'Dinner','2','1','')," +
                     "('TPD-R3','Chitra','W7','TPD7-03','Soft','Attendar Food',curdate() - interval 1 day,'Lunch','0','0',''),('TPD-R4','Dev','W8','TPD8-01','Soft','Attendar Food',curdate(),'Lunch','0','0','');");
            // "TPD7" matches no Ward_Details value (W7) but does begin the rooms TPD7-01 and
            // TPD7-02. Only today's orders in those rooms come back.
            var list = Site.Post("api/DietPM/Get_Kranium_Patient_Details", new { Ward_Details = "TPD7" });
            Assert.Equal(new[] { "TPD-R1", "TPD-R2" }, Names(list, "UHID"));
            var bala = list.Single(o => (string)o["UHID"] == "TPD-R2");
            // R2 is listed even though its Status is '2' and its Delete_Status is '1'. Status
            // surfaces as Billing_Status and Session as Food_Session.
            Assert.Equal(new[] { "Bala", "TPD7-02", "Liquid", "Dinner", "2", "1", "Patient Food" }, new[] { (string)bala["Name"], (string)bala["Room"], (string)bala["Diet_Order"], (string)bala["Food_Session"], (string)bala["Billing_Status"], (string)bala["Delete_Status"], (string)bala["Patient_Type"] });
            Assert.False(string.IsNullOrEmpty((string)bala["ID"]));
        }

        [Fact]
        public void Billing_reports_and_day_summary()
        {
            // All four bills fall on Day: a Self cash bill of 100 (R1), a credit bill of 40 (R2),
            // a cancelled bill of 60 (R1), and an NCKOT of 500 (R1).
            Site.Sql("delete from diet.billing_details where Billed_By_EmpNo like 'TPD-R%';" +
                     "insert into diet.billing_details (Bill_Date,Total_Items,Total_Amount,SGST,CGST,Pay_Type,Payment_Mode,Billed_By,Billed_By_EmpNo,Is_Cancel,Type) values " +
                     "('1987-06-15 08:30',2,100,2.5,2.5,'Self','Cash','Asha','TPD-R1','0',null),('1987-06-15 13:00',1,40,1,1,'Credit','Credit','Ravi','TPD-R2','0',null)," +
                     "('1987-06-15 14:00',1,60,0,0,'Self','Cash','Asha','TPD-R1','-1',null),('1987-06-15 15:00',5,500,0,0,'NC','NC','Asha','TPD-R1','0','NCKOT');");
            // AdminPriority "2" sees every biller's bills with no Billed_By filter.
            var range = new { FromDate = Day, ToDate = "1987-06-16", AdminPriority = "2" };
            var all = Site.Post("api/DietPM/Get_Billing_Details", range);
            // The cancelled 60 is left out but the NCKOT 500 stays, and amounts are formatted to
            // two decimals.
            Assert.Equal(new[] { "100.00", "40.00", "500.00" }, all.Select(b => (string)b["Total_Amount"]).ToArray());
            Assert.Equal("2.50", (string)all[0]["SGST"]);
            Assert.Equal("15/06/1987 08:30 AM Monday", (string)all[0]["Bill_Date"]);
            // With AdminPriority "1", Billed_By is matched against Billed_By_EmpNo (TPD-R2), not
            // the biller's name, giving only the 40 bill.
            var own = Site.Post("api/DietPM/Get_Billing_Details", new { FromDate = Day, ToDate = "1987-06-16", AdminPriority = "1", Billed_By = "TPD-R2" });
            Assert.Equal("40.00", (string)own.Single()["Total_Amount"]);
            // A priority value other than "1" or "2" returns nothing.
            Assert.Empty(Site.Post("api/DietPM/Get_Billing_Details", new { FromDate = Day, ToDate = "1987-06-16", AdminPriority = "9" }));

            var totals = Site.Post("api/DietPM/Get_Transaction_Details", range);
            // Received 100 comes from the Self bill and credit 40 from the credit bill, one bill
            // each. The NC 500 and the cancelled 60 count in neither.
            Assert.Equal(new[] { 100m, 40m, 1m, 1m }, new[] { Site.Dec(totals["Total_Amount_Received"]), Site.Dec(totals["Total_Credit_Received"]), Site.Dec(totals["Total_Self_Bills"]), Site.Dec(totals["Total_Credit_Bills"]) });
            var mine = Site.Post("api/DietPM/Get_Transaction_Details", new { FromDate = Day, ToDate = "1987-06-16", AdminPriority = "1", Billed_By = "TPD-R1" });
            // Limited to TPD-R1, the result has no credit bill, so both credit figures are 0.
            Assert.Equal(new[] { 100m, 0m, 1m, 0m }, new[] { Site.Dec(mine["Total_Amount_Received"]), Site.Dec(mine["Total_Credit_Received"]), Site.Dec(mine["Total_Self_Bills"]), Site.Dec(mine["Total_Credit_Bills"]) });

            var days = Site.Post("api/DietPM/Get_Transaction_Details_for_Summary", new { FromDate = Day, ToDate = "1987-06-16", ToDate1 = "1987-06-17" });
            // There is one row per day from FromDate to ToDate, so the two-day range gives two
            // rows even though the second day has no bills.
            Assert.Equal(2, days.Count());
            // Only the 08:30 bill counts as BreakFast (100); the 13:00 credit bill does not.
            Assert.Equal(new[] { "15/06/1987", "100.00", "2" }, new[] { (string)days[0]["Bill_Date"], (string)days[0]["BreakFast"], (string)days[0]["No_of_Covers"] });
            // 140 is 100 + 40. No_of_Covers 2 matches the two live bills that are not NC, and 140
            // / 2 gives the average of 70.
            Assert.Equal(new[] { 140m, 70m }, new[] { (decimal)days[0]["Total_Sale_Value"], (decimal)days[0]["Average_Per_cover"] });
            // The day with no bills still gets a row, with covers "0".
            Assert.Equal("0", (string)days[1]["No_of_Covers"]);
        }

        [Fact]
        public void Cancel_a_bill_and_approve_the_cancellation()
        {
            Site.Sql("delete from diet.billing_entry_details where Billed_By_EmpNo='TPD-X'; delete from diet.billing_details where Billed_By_EmpNo='TPD-X';");
            // The header stores Is_Cancel '0', and its generated key is the Bill_No the lines and
            // calls use.
            string bill = Insert("insert into diet.billing_details (Bill_Date,Total_Amount,Billed_By_EmpNo,Is_Cancel) values (now(),80,'TPD-X','0')");
            Site.Sql("insert into diet.billing_entry_details (Item_Name,Bill_No,Billed_By_EmpNo,Is_Cancel) values ('Tea',@p0,'TPD-X','0'),('Vada',@p0,'TPD-X','0')", bill);

            Assert.Equal(1, (int)Site.Post("api/DietPM/Cancel_Bill", new { Bill_No = bill, Cancelled_Remarks = "wrong item", Cancelled_By = "TPD Biller" })["ReturnStatus"]);
            var rows = Site.Query("select Is_Cancel,Canceled_Remarks,Canceled_By from diet.billing_details where Bill_No=@p0 union all select Is_Cancel,Canceled_Remarks,Canceled_By from diet.billing_entry_details where Bill_No=@p0", bill);
            // One header row plus two lines gives 3 rows. The cancel request must mark the header
            // and each line with '1', the remark and the user.
            Assert.Equal(3, rows.Rows.Count);
            Assert.All(rows.Rows.Cast<System.Data.DataRow>(), x => Assert.Equal(new object[] { "1", "wrong item", "TPD Biller" }, x.ItemArray));

            Assert.Equal(1, (int)Site.Post("api/DietPM/Approve_Cancel_Bill", new { Bill_No = bill, Approved_By = "TPD Admin" })["ReturnStatus"]);
            // Approved_Time is not null reads back as 1 for each row, so approval stamps the time
            // on the header and every line while setting Is_Cancel to '-1'.
            rows = Site.Query("select Is_Cancel,Approved_By,Approved_Time is not null from diet.billing_details where Bill_No=@p0 union all select Is_Cancel,Approved_By,Approved_Time is not null from diet.billing_entry_details where Bill_No=@p0", bill);
            Assert.All(rows.Rows.Cast<System.Data.DataRow>(), x => Assert.Equal(new object[] { "-1", "TPD Admin", 1 }, x.ItemArray));
        }
    }
}
