/*
 * These xUnit tests cover the api/Diet endpoints. Each test seeds rows straight into diet and his
 * tables with SQL, calls an endpoint through Site.Post, and checks either the fields it returns or
 * rows read back with Site.Query. A test first deletes its own prefixed rows (TDA-K, TDA-P, TDA-W
 * and so on), so a rerun starts from the same data. The tests share the Orders insert prefix and
 * the two bill helpers. Extra arguments to Site.Query and Site.Sql fill @p0, @p1 and so on in
 * order.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Diet routes of the cafeteria billing and ward kitchen screens; every seeded value starts with TDA.
    public class DietApiTests
    {
        /// <summary>
        /// Shared insert prefix for attender_food_order_details. Each seeded tuple after it must
        /// give all 18 values in this column order. Status comes twelfth, Delete_Status thirteenth,
        /// Modified_Qty fourteenth, Bill_No fifteenth, Print_Status sixteenth, and Salt_Level and
        /// Food_Setup last.
        /// </summary>
        const string Orders = "insert into diet.attender_food_order_details (UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,IsJainFood,Food_Date,Session,Order_Details,Qty,Status,Delete_Status,Modified_Qty,Bill_No,Print_Status,Salt_Level,Food_Setup) values ";

        /// <summary>
        /// Inserts one bill header with a fixed Cash mode, the TDA Biller name and the TDA-Cafe
        /// location, and returns the new Bill_No as text. The billedBy argument goes into
        /// Billed_By_EmpNo, not Billed_By.
        /// </summary>
        static string NewBill(string date, string payType, string billedBy, string amount)
        {
            // MySQL last_insert_id() runs in the same batch as the insert, so the single cell
            // returned is the key of the row just added.
            return Site.Query("insert into diet.billing_details (Bill_Date,Total_Items,Total_Amount,Pay_Type,Payment_Mode,Billed_By,Billed_By_EmpNo,Location,Is_Cancel) values (@p0,1,@p1,@p2,'Cash','TDA Biller',@p3,'TDA-Cafe','0'); select last_insert_id()",
                date, amount, payType, billedBy).Rows[0][0].ToString();
        }

        /// <summary>
        /// Every TDA bill carries a Location starting with TDA, including those saved through the
        /// API, so this clears all of them. Item rows are deleted before their headers.
        /// </summary>
        static void CleanBills()
        {
            Site.Sql("delete from diet.billing_entry_details where Location like 'TDA%'; delete from diet.billing_details where Location like 'TDA%';");
        }

        [Fact]
        public void Save_a_bill_with_its_items()
        {
            CleanBills();
            // Only the first element carries header fields such as payment, employee and location.
            // Later elements carry item fields only, so the saved bill has 2 items totalling 70,
            // which is 20 for the tea plus 50 for the dosa.
            var first = new { Total_Items = "2", Total_Amount = "70", Payment_Mode = "UPI", Transaction_ID = "TDA-T1", Received_Amount = "70", Balance_Amount = "0", Ordered_By = "TDA Biller", Billed_By_EmpNo = "TDA-B1", Pay_Type = "Credit", Employee_Number = "TDA-E1", Employee_Name = "TDA Emp", Department = "IT", Location = "TDA-Cafe", Item_Name = "Tea", Qty = "2", UnitPrice = "10", Sale_Price = "20" };
            var res = Site.Post("api/Diet/Save_Billing_Details", new object[] { first,
                new { Ordered_By = "TDA Biller", Item_Name = "Dosa", Qty = "1", UnitPrice = "50", Sale_Price = "50" } });
            Assert.Equal(1, (int)res["ReturnStatus"]);
            Assert.Equal("UPI", (string)res["Payment_Mode"]);
            // Bill_Date is checked against the local clock. It must start with the dd/MM/yyyy date
            // and end with the weekday name, so a run that crosses midnight can fail.
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)res["Bill_Date"]);
            Assert.EndsWith(DateTime.Now.ToString("dddd"), (string)res["Bill_Date"]);

            // The Bill_Id value returned by the save call is the Bill_No key of the header row.
            var head = Site.Query("select Total_Amount,Pay_Type,Employee_Number,Billed_By_EmpNo,Location from diet.billing_details where Bill_No=@p0", (string)res["Bill_Id"]).Rows[0];
            Assert.Equal(70m, head["Total_Amount"]);
            Assert.Equal("Credit", head["Pay_Type"]);
            Assert.Equal("TDA-E1", head["Employee_Number"]);
            var items = Site.Query("select Item_Name,Quantity,Net_Price,Location from diet.billing_entry_details where Bill_No=@p0 order by Item_Name", (string)res["Bill_Id"]);
            // Sorting by Item_Name puts Dosa at index 0 and Tea at index 1, which is what the
            // index-based checks below depend on.
            Assert.Equal(new[] { "Dosa", "Tea" }, items.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Item_Name"]));
            // Tea net price 20 comes from Qty 2 times UnitPrice 10.
            Assert.Equal(20m, items.Rows[1]["Net_Price"]);
            // The Dosa item sent no Location, yet its stored row has TDA-Cafe, the value given
            // only on the first element.
            Assert.Equal("TDA-Cafe", items.Rows[0]["Location"]);

            // An empty item array is answered with ReturnStatus 0 rather than an error.
            Assert.Equal(0, (int)Site.Post("api/Diet/Save_Billing_Details", new object[0])["ReturnStatus"]);
            Site.SaveIsUndone("api/Diet/Save_Billing_Details", first);
        }

        [Fact]
        public void Credit_customers()
        {
            // The table column is Employee_No, but the endpoints below return it under the name
            // Employee_Number.
            Site.Sql("delete from diet.credit_employee_details where Employee_No like 'TDA%';" +
                     "insert into diet.credit_employee_details (Employee_No,Employee_Name,Department,Mobile_No) values ('TDA-E1','TDA One','IT','900'),('TDA-E2','TDA Two','HR','901');");
            var all = Site.Post("api/Diet/Get_Credit_Members_Details", new { }).Select(e => (string)e["Employee_Number"]).ToList();
            Assert.Contains("TDA-E1", all);
            Assert.Contains("TDA-E2", all);

            var one = Site.Post("api/Diet/Get_Credit_Particular_Members_Details", new { Employee_Number = "TDA-E2" }).Single();
            Assert.Equal("TDA Two", (string)one["Employee_Name"]);
            Assert.Equal("HR", (string)one["Department"]);
            Assert.Equal("901", (string)one["Mobile_No"]);
            // An unknown employee gives an empty list, not a null or an error row.
            Assert.Empty(Site.Post("api/Diet/Get_Credit_Particular_Members_Details", new { Employee_Number = "TDA-none" }));
        }

        [Fact]
        public void Todays_attender_orders_for_a_ward()
        {
            // K3 is dated yesterday, so only K1 and K2 belong to today. K2 also has Delete_Status
            // '1' and is still expected back.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDA-K%';" + Orders +
                     "('TDA-K1','Anu','W1','TDA-KR-101','Normal','Attendar Food','No',CURDATE(),'Lunch','Meals',1,'0','0','2',null,'0',null,null)," +
                     "('TDA-K2','Babu','W1','TDA-KR-102','Soft','Patient Food','No',CURDATE(),'Dinner','Idli',1,'1','1',null,null,'0',null,null)," +
                     "('TDA-K3','Chitra','W1','TDA-KR-101','Normal','Attendar Food','No',CURDATE() - INTERVAL 1 DAY,'Lunch','Meals',1,'0','0',null,null,'0',null,null);");
            // The Ward_Details argument is matched against the Room values (TDA-KR-101,
            // TDA-KR-102), not the W1 ward column, and a partial value is enough.
            var rows = Site.Post("api/Diet/Get_Kranium_Patient_Details", new { Ward_Details = "TDA-KR" }).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(new[] { "TDA-K1", "TDA-K2" }, rows.Select(r => (string)r["UHID"]));
            // Session is returned as Food_Session and Status as Billing_Status. Modified_Qty comes
            // back as the seeded text.
            Assert.Equal("Lunch", (string)rows[0]["Food_Session"]);
            Assert.Equal("2", (string)rows[0]["Modified_Qty"]);
            Assert.Equal("1", (string)rows[1]["Billing_Status"]);
            Assert.Equal("Patient Food", (string)rows[1]["Patient_Type"]);
        }

        [Fact]
        public void Billing_reports_and_day_summary()
        {
            CleanBills();
            // Seed bills: 14 July holds 40 Self at 08:30 by B1 and 100 Credit at 13:00 by B2. 15
            // July holds 60 Self by B2 and a 500 Self bill by B1 that is then marked cancelled.
            NewBill("2003-07-14 08:30:00", "Self", "TDA-B1", "40");
            NewBill("2003-07-14 13:00:00", "Credit", "TDA-B2", "100");
            NewBill("2003-07-15 12:00:00", "Self", "TDA-B2", "60");
            string cancelled = NewBill("2003-07-15 12:30:00", "Self", "TDA-B1", "500");
            // Is_Cancel '-1' is the value Approve_Cancel_Bill writes. It keeps this 500 bill out
            // of every list and total below.
            Site.Sql("update diet.billing_details set Is_Cancel='-1' where Bill_No=@p0", cancelled);

            // AdminPriority 2 lists all billers. The three non-cancelled bills come back with
            // amounts formatted to two decimals.
            var all = Site.Post("api/Diet/Get_Billing_Details", new { FromDate = "2003-07-14", ToDate = "2003-07-15", AdminPriority = "2" });
            Assert.Equal(new[] { "100.00", "40.00", "60.00" }, all.Select(b => (string)b["Total_Amount"]).OrderBy(a => a));
            // Bill_Date is rendered as dd/MM/yyyy hh:mm tt followed by the weekday, so 08:30 on 14
            // July 2003 reads as 08:30 AM Monday.
            Assert.Contains(all, b => (string)b["Bill_Date"] == "14/07/2003 08:30 AM Monday" && (string)b["Billed_By_EmpNo"] == "TDA-B1");
            // AdminPriority 1 limits the list to the given Billed_By employee number. TDA-B2 owns
            // the 100 and 60 bills.
            var own = Site.Post("api/Diet/Get_Billing_Details", new { FromDate = "2003-07-14", ToDate = "2003-07-15", AdminPriority = "1", Billed_By = "TDA-B2" });
            Assert.Equal(new[] { "100.00", "60.00" }, own.Select(b => (string)b["Total_Amount"]).OrderBy(a => a));
            // A priority value other than those used here yields an empty list.
            Assert.Empty(Site.Post("api/Diet/Get_Billing_Details", new { FromDate = "2003-07-14", ToDate = "2003-07-15", AdminPriority = "9" }));

            var totals = Site.Post("api/Diet/Get_Transaction_Details", new { FromDate = "2003-07-14", ToDate = "2003-07-15", AdminPriority = "3" });
            // 100.00 received is the two Self bills, 40 plus 60, not 200. The credit bill of 100
            // is reported separately in Total_Credit_Received.
            Assert.Equal("100.00", (string)totals["Total_Amount_Received"]);
            Assert.Equal("100.00", (string)totals["Total_Credit_Received"]);
            Assert.Equal("2", (string)totals["Total_Self_Bills"]);
            Assert.Equal("1", (string)totals["Total_Credit_Bills"]);
            var mine = Site.Post("api/Diet/Get_Transaction_Details", new { FromDate = "2003-07-14", ToDate = "2003-07-15", AdminPriority = "1", Billed_By = "TDA-B1" });
            // TDA-B1 has only the 40 Self bill left once its cancelled 500 is excluded, and it has
            // no credit bills.
            Assert.Equal("40.00", (string)mine["Total_Amount_Received"]);
            Assert.Equal("0", (string)mine["Total_Credit_Bills"]);

            // ToDate1 is passed as the day after ToDate.
            var days = Site.Post("api/Diet/Get_Transaction_Details_for_Summary", new { FromDate = "2003-07-14", ToDate = "2003-07-16", ToDate1 = "2003-07-17" }).ToList();
            // Every day in the range gets a row, including 16 July, which has no bills.
            Assert.Equal(new[] { "14/07/2003", "15/07/2003", "16/07/2003" }, days.Select(d => (string)d["Bill_Date"]));
            // Two covers on 14 July give a sale value of 140 (40 + 100) and an average of 140 / 2
            // = 70. Only the 08:30 bill falls into BreakFast.
            Assert.Equal("2", (string)days[0]["No_of_Covers"]);
            Assert.Equal(140m, (decimal)days[0]["Total_Sale_Value"]);
            Assert.Equal(70m, (decimal)days[0]["Average_Per_cover"]);
            Assert.Equal("40.00", (string)days[0]["BreakFast"]);
            // 15 July counts one cover because the cancelled 500 bill is left out.
            Assert.Equal("1", (string)days[1]["No_of_Covers"]);
            Assert.Equal("0", (string)days[2]["No_of_Covers"]);
        }

        [Fact]
        public void Cancel_a_bill_and_approve_the_cancellation()
        {
            CleanBills();
            string bill = NewBill("2003-07-20 10:00:00", "Self", "TDA-B1", "30");
            string other = NewBill("2003-07-20 11:00:00", "Self", "TDA-B1", "35");
            // Two items belong to the bill being cancelled and one to the other bill. This shows
            // that cancelling and approving touch only the rows of the given Bill_No.
            Site.Sql("insert into diet.billing_entry_details (Item_Name,Bill_No,Location,Is_Cancel) values ('Tea',@p0,'TDA-Cafe','0'),('Vada',@p0,'TDA-Cafe','0'),('Coffee',@p1,'TDA-Cafe','0')", bill, other);

            // Cancelling is the first step. It sets Is_Cancel '1' on the header and on each item
            // of the bill, and stores the remark in Canceled_Remarks and the time in
            // Canceled_Time.
            Assert.Equal(1, (int)Site.Post("api/Diet/Cancel_Bill", new { Bill_No = bill, Cancelled_Remarks = "TDA wrong item", Cancelled_By = "TDA Biller" })["ReturnStatus"]);
            var head = Site.Query("select Is_Cancel,Canceled_Remarks,Canceled_By,Canceled_Time from diet.billing_details where Bill_No=@p0", bill).Rows[0];
            Assert.Equal("1", head["Is_Cancel"]);
            Assert.Equal("TDA wrong item", head["Canceled_Remarks"]);
            Assert.NotEqual(DBNull.Value, head["Canceled_Time"]);
            Assert.Equal(2, Site.Query("select * from diet.billing_entry_details where Bill_No=@p0 and Is_Cancel='1' and Canceled_By='TDA Biller'", bill).Rows.Count);

            // Approval must follow the cancel. It moves the header and the items from '1' to '-1'
            // and records Approved_By and Approved_Time.
            Assert.Equal(1, (int)Site.Post("api/Diet/Approve_Cancel_Bill", new { Bill_No = bill, Approved_By = "TDA Admin" })["ReturnStatus"]);
            Assert.Equal("-1", Site.Query("select Is_Cancel from diet.billing_details where Bill_No=@p0 and Approved_By='TDA Admin' and Approved_Time is not null", bill).Rows[0][0]);
            Assert.Equal(2, Site.Query("select * from diet.billing_entry_details where Bill_No=@p0 and Is_Cancel='-1' and Approved_By='TDA Admin'", bill).Rows.Count);
            // The other bill and its Coffee item keep Is_Cancel '0'.
            Assert.Equal("0", Site.Query("select Is_Cancel from diet.billing_details where Bill_No=@p0", other).Rows[0][0]);
            Assert.Equal("0", Site.Query("select Is_Cancel from diet.billing_entry_details where Bill_No=@p0", other).Rows[0][0]);
        }

        [Fact]
        public void Bill_print_tracking()
        {
            // P1 and P2 share bill 917401 and P3 has 917402, so a print update should change two
            // rows and leave the third alone.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDA-P%';" + Orders +
                     "('TDA-P1','Anu','W1','R1','Normal','Attendar Food','No',CURDATE(),'Lunch','Meals',1,'1','0',null,917401,'0',null,null)," +
                     "('TDA-P2','Anu','W1','R1','Normal','Attendar Food','No',CURDATE(),'Lunch','Curd',1,'1','0',null,917401,'0',null,null)," +
                     "('TDA-P3','Babu','W1','R2','Normal','Attendar Food','No',CURDATE(),'Lunch','Meals',1,'1','0',null,917402,'0',null,null);");
            Assert.Equal(new[] { "0", "0" }, Site.Post("api/Diet/Get_Print_Details", new { Bill_No = "917401" }).Select(p => (string)p["Print_Status"]));

            // Print_Status in the request is the count of prints already made. Sending 0 records
            // the clerk in Print1, and sending 1 records Print2 with its time.
            var first = Site.Post("api/Diet/Update_Print_Status", new { Bill_No = "917401", Print_Status = "0", Print_By = "TDA Clerk" });
            Assert.Equal(1, (int)first["ReturnStatus"]);
            Site.Post("api/Diet/Update_Print_Status", new { Bill_No = "917401", Print_Status = "1", Print_By = "TDA Clerk2" });
            var rows = Site.Query("select Print_Status,Print1,Print2,Print2_Time from diet.attender_food_order_details where Bill_No=917401");
            // After both calls, each row of bill 917401 has Print_Status '2' and keeps both clerk
            // names.
            Assert.All(rows.Rows.Cast<System.Data.DataRow>(), r => { Assert.Equal("2", r["Print_Status"]); Assert.Equal("TDA Clerk", r["Print1"]); Assert.Equal("TDA Clerk2", r["Print2"]); Assert.NotEqual(DBNull.Value, r["Print2_Time"]); });
            Assert.Equal("0", Site.Query("select Print_Status from diet.attender_food_order_details where Bill_No=917402").Rows[0][0]);

            // A Print_Status outside the values handled here is answered with ReturnStatus 0.
            Assert.Equal(0, (int)Site.Post("api/Diet/Update_Print_Status", new { Bill_No = "917401", Print_Status = "7", Print_By = "TDA Clerk" })["ReturnStatus"]);
        }

        [Fact]
        public void Steward_master()
        {
            Site.Sql("delete from diet.steward_details where Name like 'TDA%'");
            Assert.Equal(1, (int)Site.Post("api/Diet/Add_Steward_Details", new { Name = "TDA Ravi" })["ReturnStatus"]);
            Site.Post("api/Diet/Add_Steward_Details", new { Name = "TDA Somu" });
            // The add call does not return the new id, so it is read back by name before the
            // rename.
            string id = Site.Query("select id from diet.steward_details where Name='TDA Ravi'").Rows[0][0].ToString();

            Assert.Equal(1, (int)Site.Post("api/Diet/Update_Steward_Details", new { ID = id, Name = "TDA Ravi Kumar" })["ReturnStatus"]);
            var names = Site.Query("select Name from diet.steward_details where Name like 'TDA%' order by Name").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]);
            // The renamed steward and the second one are both present, sorted by name.
            Assert.Equal(new[] { "TDA Ravi Kumar", "TDA Somu" }, names);
        }

        [Fact]
        public void Refresh_inpatients_and_list_those_without_a_meal_order()
        {
            // C1 and C2 are in location VALRALIN and C3 is in OTHER. C2 already has an order for
            // session TDA-Lunch, and C1 has none.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'TDA%'; delete from diet.attender_food_order_details where UHID like 'TDA-C%';" +
                     "insert into his.`inpatient expenses` (UHID,patientname,ward,room,locname) values ('TDA-C1','Anu','TDA WARD','701','VALRALIN'),('TDA-C2','Babu','TDA WARD','702','VALRALIN'),('TDA-C3','Chitra','TDA WARD','703','OTHER');" +
                     Orders + "('TDA-C2','Babu','TDA WARD','702','Normal','Patient Food','No',CURDATE(),'TDA-Lunch','Meals',1,'0','0',null,null,'0',null,null);");
            // Other inpatients can appear in the result, so rows are narrowed to the TDA prefix
            // before counting.
            var rows = Site.Post("api/Diet/Insert_Current_Patient_Details", new { Food_Session = "TDA-Lunch" }).Where(r => ((string)r["UHID"]).StartsWith("TDA")).ToList();
            // Only C1 is returned. C2 has a TDA-Lunch order, and C3 differs from the others in its
            // location.
            var c1 = Assert.Single(rows);
            Assert.Equal("TDA-C1", (string)c1["UHID"]);
            Assert.Equal("Anu", (string)c1["Name"]);
            Assert.Equal("701", (string)c1["Room"]);
            Assert.Equal("TDA WARD", (string)c1["Ward_Details"]);
            // current_patient_list holds both VALRALIN patients, C1 and C2, whether or not they
            // ordered. C3 is not in it.
            Assert.Equal(2, Site.Query("select * from diet.current_patient_list where UHID like 'TDA%'").Rows.Count);

            // C2's order is for TDA-Lunch only, so it counts as without a meal order for
            // TDA-Dinner.
            var other = Site.Post("api/Diet/Insert_Current_Patient_Details", new { Food_Session = "TDA-Dinner" }).Select(r => (string)r["UHID"]);
            Assert.Contains("TDA-C2", other);
        }

        [Fact]
        public void Floors_wards_rooms_and_a_rooms_orders()
        {
            // TDA-F2 is inserted twice. The ward names contain a double space, which later
            // requests must repeat exactly.
            Site.Sql("delete from diet.floor_master where Floor_ID like 'TDA%'; insert into diet.floor_master (Floor_ID) values ('TDA-F1'),('TDA-F2'),('TDA-F2');" +
                     "delete from his.`inpatient expenses` where UHID like 'TDA-W%';" +
                     "insert into his.`inpatient expenses` (UHID,patientname,ward,room,locname) values ('TDA-W1','Anu','SUITE  11TH NORTH','TDA-1101','VALRALIN'),('TDA-W2','Babu','SUITE  11TH WEST','TDA-1102','VALRALIN'),('TDA-W3','Chitra','CHEMOTHERAPY','TDA-201','VALRALIN');" +
                     "delete from diet.attender_food_order_details where UHID like 'TDA-W%';" + Orders +
                     "('TDA-W1','Anu','SUITE  11TH NORTH','TDA-1101','Soft','Patient Food','No',CURDATE(),'Breakfast','Idli',1,'0','0',null,null,'0',null,null)," +
                     "('TDA-W1','Anu','SUITE  11TH NORTH','TDA-1101','Normal','Attendar Food','No',CURDATE(),'Lunch','Meals',1,'1','0',null,null,'0',null,null)," +
                     "('TDA-W1','Anu','SUITE  11TH NORTH','TDA-1101','Normal','Attendar Food','No',CURDATE() - INTERVAL 1 DAY,'Lunch','Meals',1,'1','0',null,null,'0',null,null);");
            var floors = Site.Post("api/Diet/Get_Floor_Details", new { }).Select(f => (string)f["Floor"]).Where(f => f.StartsWith("TDA"));
            // The duplicate floor comes back once, under the name Floor rather than Floor_ID.
            Assert.Equal(new[] { "TDA-F1", "TDA-F2" }, floors.OrderBy(f => f));

            // The value 11 matches both SUITE 11TH wards but not CHEMOTHERAPY. The expected rooms
            // are compared without sorting, so the endpoint's row order matters.
            var rooms = Site.Post("api/Diet/Get_Ward_Details", new { Ward_Details = "11" }).Where(r => ((string)r["Room"]).StartsWith("TDA")).ToList();
            Assert.Equal(new[] { "TDA-1101", "TDA-1102" }, rooms.Select(r => (string)r["Room"]));
            Assert.Equal("SUITE  11TH NORTH", (string)rooms[0]["Ward_Details"]);
            // A floor id given as Ward_Details matches no ward.
            Assert.Empty(Site.Post("api/Diet/Get_Ward_Details", new { Ward_Details = "TDA-F1" }));

            // The room has three orders, but the yesterday row is dropped. Today's Breakfast and
            // Lunch come back in that order.
            var orders = Site.Post("api/Diet/Get_Food_Order_Details__Ward_Wise_Session_Based", new { Room = "TDA-1101", Ward_Details = "SUITE  11TH NORTH" }).ToList();
            Assert.Equal(new[] { "Breakfast", "Lunch" }, orders.Select(o => (string)o["Food_Session"]));
            Assert.Equal("Patient Food", (string)orders[0]["Patient_Type"]);
            Assert.Equal("Idli", (string)orders[0]["Order_Details"]);
            Assert.Equal("1", (string)orders[1]["Billing_Status"]);
        }

        [Fact]
        public void Kitchen_summary_of_todays_orders()
        {
            // The TDA-Idli breakfast rows today are S1 and S2 in Casserole and S3 and S4 in
            // CompartmentTray. S5 is a different food, and S6 is dated yesterday.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDA-S%';" + Orders +
                     "('TDA-S1','A','W','R','Normal diet','Patient Food','No',CURDATE(),'TDA-Breakfast','TDA-Idli',1,'0','0',null,null,'0','Normal','Casserole')," +
                     "('TDA-S2','B','W','R','Normal diet','Patient Food','Yes',CURDATE(),'TDA-Breakfast','TDA-Idli',1,'0','0',null,null,'0','Low Salt','Casserole')," +
                     "('TDA-S3','C','W','R','Low salt diet','Patient Food','No',CURDATE(),'TDA-Breakfast','TDA-Idli',1,'0','0',null,null,'0','Normal','CompartmentTray')," +
                     "('TDA-S4','D','W','R','Normal diet','Patient Food','Yes',CURDATE(),'TDA-Breakfast','TDA-Idli',1,'0','0',null,null,'0','Normal','CompartmentTray')," +
                     "('TDA-S5','E','W','R','Normal diet','Patient Food','No',CURDATE(),'TDA-Breakfast','TDA-Upma',1,'0','0',null,null,'0','Normal','Casserole')," +
                     "('TDA-S6','F','W','R','Normal diet','Patient Food','No',CURDATE() - INTERVAL 1 DAY,'TDA-Breakfast','TDA-Idli',1,'0','0',null,null,'0','Normal','Casserole');");
            // The summary takes no filter, so rows are narrowed to the seeded session.
            var rows = Site.Post("api/Diet/Get_Food_Order_Summary_Details", new { }).Where(r => (string)r["Food_Session"] == "TDA-Breakfast").ToList();
            // Rows are grouped per food name, so TDA-Idli and TDA-Upma each give one summary row.
            Assert.Equal(new[] { "TDA-Idli", "TDA-Upma" }, rows.Select(r => (string)r["Food_Name"]).OrderBy(n => n));
            var idli = rows.Single(r => (string)r["Food_Name"] == "TDA-Idli");
            // Each setup has only two Idli rows yet fills three columns with 1, so a single order
            // can count in more than one column. The yesterday row S6 adds nothing.
            Assert.Equal("1", (string)idli["Casserole_Normal"]);
            Assert.Equal("1", (string)idli["Casserole_With_out_Salt"]);
            Assert.Equal("1", (string)idli["Casserole_Jain"]);
            Assert.Equal("1", (string)idli["CompartmentTray_Normal"]);
            Assert.Equal("1", (string)idli["CompartmentTray_With_out_Salt"]);
            Assert.Equal("1", (string)idli["CompartmentTray_Jain"]);
        }

        [Fact]
        public void Approve_delete_and_edit_requests()
        {
            // A1 has Delete_Status '1' and Qty 2. A2 has Delete_Status '0', Qty 2 and a requested
            // Modified_Qty of '3'.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDA-A%';" + Orders +
                     "('TDA-A1','A','W','R','Normal','Attendar Food','No',CURDATE(),'Lunch','Meals',2,'0','1',null,null,'0',null,null)," +
                     "('TDA-A2','B','W','R','Normal','Attendar Food','No',CURDATE(),'Lunch','Meals',2,'0','0','3',null,'0',null,null);");
            string a1 = Site.Query("select id from diet.attender_food_order_details where UHID='TDA-A1'").Rows[0][0].ToString();
            string a2 = Site.Query("select id from diet.attender_food_order_details where UHID='TDA-A2'").Rows[0][0].ToString();

            // Approving a delete moves Delete_Status from '1' to '2' and stamps Approved_By and
            // Approval_Time. Qty stays at 2.
            Assert.Equal(1, (int)Site.Post("api/Diet/Update_Approval_Details", new { ID = a1, Approved_By = "TDA Admin" })["ReturnStatus"]);
            // The edit approval sends Modified_Qty again with the request.
            Assert.Equal(1, (int)Site.Post("api/Diet/Update_Edit_Approval_Details", new { ID = a2, Approved_By = "TDA Admin2", Modified_Qty = "3" })["ReturnStatus"]);

            var r1 = Site.Query("select Delete_Status,Approved_By,Approval_Time,Edit_Status,Qty from diet.attender_food_order_details where id=@p0", a1).Rows[0];
            Assert.Equal("2", r1["Delete_Status"]);
            Assert.Equal("TDA Admin", r1["Approved_By"]);
            Assert.NotEqual(DBNull.Value, r1["Approval_Time"]);
            Assert.Equal(2, Convert.ToInt32(r1["Qty"]));
            var r2 = Site.Query("select Edit_Status,Edit_Approved_By,Edit_Approved_Time,Qty,Delete_Status from diet.attender_food_order_details where id=@p0", a2).Rows[0];
            Assert.Equal("2", r2["Edit_Status"]);
            Assert.Equal("TDA Admin2", r2["Edit_Approved_By"]);
            Assert.NotEqual(DBNull.Value, r2["Edit_Approved_Time"]);
            // After the edit approval, Qty equals the approved 3 and Edit_Status is '2'.
            // Delete_Status stays '0', so the two approvals work on separate status columns.
            Assert.Equal(3, Convert.ToInt32(r2["Qty"]));
            Assert.Equal("0", r2["Delete_Status"]);
        }
    }
}
