/*
 * Drives the DietPM order routes end to end. Each test seeds rows directly through Site.Sql, calls
 * routes through Site.Post, and checks both the JSON answer and the table rows the route changed.
 * Clear and Line are the shared setup: Clear wipes a UHID prefix from the order, edit and HIS
 * expense tables, and Line inserts one attender_food_order_details row. That lets tests stage
 * order lines in chosen statuses. UHIDs carry a per-test prefix such as TPF-B, so reruns start
 * from the same rows.
 */
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // DietPM order, billing, print and kitchen routes (three DietPMController parts); seeds use the prefix TPF.
    public class DietPMOrderTests
    {

        // Deletes the rows of one UHID prefix from both order tables.
        static void Clear(string uhid)
        {
            // The trailing % turns the prefix into a like pattern, so "TPF-B" clears TPF-B0,
            // TPF-B1 and TPF-B2 in one call. The expenses table name holds a space, hence the
            // backquotes.
            Site.Sql("delete from diet.attender_food_order_details where UHID like @p0; delete from diet.food_order_details where UHID like @p0;" +
                     "delete from diet.food_order_editing_details where UHID like @p0; delete from his.`inpatient expenses` where UHID like @p0", uhid + "%");
        }

        // One order line for today; returns its id.
        static int Line(string uhid, string type, string session, string item, int qty, int price, string status = "0", string date = null)
        {
            // Parameters are positional: @p6 takes the date (Site.Today when none is given) and
            // @p7 the status, so the column list and the values must stay in step. Bill_No starts
            // at 0. Status "0" leaves a line unbilled, and tests pass "2" for lines that are
            // already billed. The id is read back as the highest id for the UHID, which is this
            // row as long as no other insert for that UHID comes in between.
            Site.Sql("insert into diet.attender_food_order_details (Bill_No,UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,IsJainFood,Food_Date,Session,Order_Details,Qty,Price,Status,Ordered_By,Ordered_Time,Food_Setup,Salt_Level)" +
                     " values (0,@p0,'Pat','TPF WARD','TPF-R1','Normal Diet',@p1,'No',@p6,@p2,@p3,@p4,@p5,@p7,'orderer',NOW(),'Casserole','Normal')",
                     uhid, type, session, item, qty, price, date ?? Site.Today, status);
            return Convert.ToInt32(Site.Query("select max(id) from diet.attender_food_order_details where UHID=@p0", uhid).Rows[0][0]);
        }

        /// <summary>
        /// Returns the first column of the first row as text; an empty result makes Rows[0] throw,
        /// so the test fails there rather than in an assertion.
        /// </summary>
        static string Cell(string sql, params object[] values)
        {
            return Site.Query(sql, values).Rows[0][0].ToString();
        }

        /// <summary>
        /// Seeds one user with Diet_Module "2" and one with "0". The checks show that a right
        /// password alone is not enough: the "0" user gets ReturnStatus 0. For the allowed user,
        /// Diet_Module comes back as AdminPriority.
        /// </summary>
        [Fact]
        public void Diet_staff_login_and_password_change()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'TPF%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,Diet_Module) values" +
                     " ('TPF-cook','old1','Cook One','Kitchen','0','2'),('TPF-nodiet','pw','No Diet','Admin','0','0')");

            var ok = Site.Post("api/DietPM/LoginCheck_Diet", new { UserName = "TPF-cook", Password = "old1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("Cook One", (string)ok["EmpName"]);
            Assert.Equal("2", (string)ok["AdminPriority"]);
            Assert.Equal("Kitchen", (string)ok["Department"]);
            Assert.Equal("Invalid Login", (string)Site.Post("api/DietPM/LoginCheck_Diet", new { UserName = "TPF-cook", Password = "bad" })["ReturnMessage"]);
            Assert.Equal(0, (int)Site.Post("api/DietPM/LoginCheck_Diet", new { UserName = "TPF-nodiet", Password = "pw" })["ReturnStatus"]);

            // ChangePasswordDetails takes no old password. Afterwards the new password logs in and
            // the old one is refused, so the stored value is replaced rather than added.
            var changed = Site.Post("api/DietPM/ChangePasswordDetails", new { UserName = "TPF-cook", newpassword = "new2" });
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            Assert.Equal(1, (int)Site.Post("api/DietPM/LoginCheck_Diet", new { UserName = "TPF-cook", Password = "new2" })["ReturnStatus"]);
            Assert.Equal(0, (int)Site.Post("api/DietPM/LoginCheck_Diet", new { UserName = "TPF-cook", Password = "old1" })["ReturnStatus"]);
        }

        [Fact]
        public void Diet_menu_for_a_dates_weekday()
        {
            // Three rows fall on Monday and one on Tuesday. TPF Vada is on Monday but marked
            // Attender, so the named-type answer must also filter on Order_type to return only
            // Idli and Upma.
            Site.Sql("delete from diet.food_menu_master where Menu_Type like 'TPF%';" +
                     "insert into diet.food_menu_master (Food_Name,Menu_Type,Day,Order_type) values ('TPF Idli','TPF-Breakfast','Monday','Patient')," +
                     "('TPF Upma','TPF-Breakfast','Monday','Patient'),('TPF Poori','TPF-Breakfast','Tuesday','Patient'),('TPF Vada','TPF-Breakfast','Monday','Attender')");

            // 2026-12-07 is a Monday
            var menu = Site.Post("api/DietPM/Get_Food_Master_Details", new { Food_Date = "2026-12-07", Menu_Type = "TPF-Breakfast" });
            Assert.Equal(new[] { "TPF Idli", "TPF Upma" }, menu.Select(f => (string)f["Food_Name"]).OrderBy(n => n));
            // With Menu_Type "All", all four TPF rows come back, including the Tuesday and
            // Attender ones, so neither weekday nor order type is applied in that case.
            var all = Site.Post("api/DietPM/Get_Food_Master_Details", new { Food_Date = "2026-12-07", Menu_Type = "All" });
            Assert.Equal(4, all.Count(f => ((string)f["Menu_Type"]) == "TPF-Breakfast"));
        }

        [Fact]
        public void Diet_ward_and_room_pick_lists_from_HIS()
        {
            Clear("TPF-H");
            // Two wards are at location VALRALIN and one is elsewhere. The ward list must include
            // the first and exclude the second, so the route filters on locname.
            Site.Sql("insert into his.`inpatient expenses` (UHID,patientname,ward,room,locname) values ('TPF-H1','A','TPF HWARD','TPF-101','VALRALIN')," +
                     "('TPF-H2','B','TPF HWARD','TPF-102','VALRALIN'),('TPF-H3','C','TPF OTHERLOC','TPF-900','ELSEWHERE')");

            var wards = Site.Post("api/DietPM/Get_Ward_Information", new { }).Select(w => (string)w["Ward_Details"]).ToList();
            Assert.Contains("TPF HWARD", wards);
            Assert.DoesNotContain("TPF OTHERLOC", wards);
            var rooms = Site.Post("api/DietPM/Get_Room_Information", new { Ward_Details = "TPF HWARD" });
            Assert.Equal(new[] { "TPF-101", "TPF-102" }, rooms.Select(r => (string)r["Room"]).OrderBy(r => r));
        }

        [Fact]
        public void Diet_view_food_orders_by_date_patient_session()
        {
            Clear("TPF-V");
            // The header row is dated far from today while Line dates its order lines today, so
            // the header query and the line queries are checked independently.
            Site.Sql("insert into diet.food_order_details (UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,Food_Date,Order_Taken_By,Order_Taken_Time,Status)" +
                     " values ('TPF-V1','Vee','TPF WARD','TPF-R1','Soft','Patient Food','2037-05-19','nurse',NOW(),'0')");
            Line("TPF-V1", "Attendar Food", "Lunch", "TPF Tea", 2, 20);
            Line("TPF-V1", "Attendar Food", "Lunch", "TPF Cake", 1, 60);
            Line("TPF-V1", "Attendar Food", "Dinner", "TPF Soup", 1, 50);

            var byDate = Site.Post("api/DietPM/Get_Food_Order_Details", new { Food_Date = "2037-05-19" }).Single(o => (string)o["UHID"] == "TPF-V1");
            // Food_Date comes back as day/month/year text, not in the stored year-first form.
            Assert.Equal("19/05/2037", (string)byDate["Food_Date"]);
            Assert.Equal("nurse", (string)byDate["Order_Taken_By"]);

            // All three lines come back whatever their session. The for_Individual route, which
            // takes no date, finds the same three.
            var lines = Site.Post("api/DietPM/Get_Food_Order_Details_by_Individual_Without_Session", new { Food_Date = Site.Today, UHID = "TPF-V1", Patient_Type = "Attendar Food" });
            Assert.Equal(new[] { "TPF Cake", "TPF Soup", "TPF Tea" }, lines.Select(l => (string)l["Order_Details"]).OrderBy(n => n));
            Assert.Equal(3, Site.Post("api/DietPM/Get_Food_Order_Details_for_Individual", new { UHID = "TPF-V1", Patient_Type = "Attendar Food" }).Count());

            // Without Food_Session the route gives one row per UHID and session, so the two Lunch
            // lines collapse into one row beside Dinner. With Lunch only that row remains, still
            // unbilled ("0").
            var sessions = Site.Post("api/DietPM/Get_Food_Order_Details_Session_Based", new { Food_Date = Site.Today }).Where(o => (string)o["UHID"] == "TPF-V1");
            Assert.Equal(new[] { "Dinner", "Lunch" }, sessions.Select(s => (string)s["Food_Session"]).OrderBy(s => s));
            var lunch = Site.Post("api/DietPM/Get_Food_Order_Details_Session_Based", new { Food_Date = Site.Today, Food_Session = "Lunch" }).Where(o => (string)o["UHID"] == "TPF-V1");
            Assert.Equal("0", (string)lunch.Single()["Billing_Status"]);
        }

        [Fact]
        public void Diet_edit_or_cancel_an_attender_food_order_and_change_log()
        {
            Clear("TPF-E");
            // TPF Coffee is priced 25 in the attender master; the edit below must take the new
            // price from here.
            Site.Sql("delete from diet.food_master_attender where Menu_Type like 'TPF%'; insert into diet.food_master_attender (Food_Menu,Menu_Type,Price,Order_Type) values ('TPF Coffee','TPF-Snack',25,'Attender')");
            int tea = Line("TPF-E1", "Attendar Food", "Evening", "TPF Tea", 1, 20);
            int cake = Line("TPF-E1", "Attendar Food", "Evening", "TPF Cake", 1, 60);

            var edited = Site.Post("api/DietPM/Update_Food_Order_Details", new
            {
                ID = tea.ToString(), Patient_Type = "Attendar Food", Food_Name = "TPF Coffee", Qty = "3", Modified_By = "sup", Modified_Remarks = "swap",
                UHID = "TPF-E1", Name = "Pat", Ward_Details = "TPF WARD", Diet_Details = "Normal Diet", Food_Date = Site.Today, Food_Session = "Evening",
                Previous_Food = "TPF Tea", Modified_Food = "TPF Coffee", Remarks = "asked"
            });
            Assert.Equal(1, (int)edited["ReturnStatus"]);
            // The line keeps its id but now names Coffee. Its price becomes the master's 25
            // instead of Tea's 20, the requested 3 lands in Modified_Qty, and Edit_Status becomes
            // "1".
            var row = Site.Query("select Order_Details,Price,Modified_Qty,Edit_Status from diet.attender_food_order_details where id=@p0", tea).Rows[0];
            Assert.Equal(new object[] { "TPF Coffee", "25", "3", "1" }, row.ItemArray);

            // Cancelling keeps the row: Status becomes "-1", Delete_Status "1", and
            // Modified_Remarks is stored as Cancelled_Remarks.
            Assert.Equal(1, (int)Site.Post("api/DietPM/Update_Food_Order_Details_for_Delete_Process", new { ID = cake.ToString(), Modified_By = "sup", Modified_Remarks = "not needed" })["ReturnStatus"]);
            Assert.Equal(new object[] { "-1", "1", "not needed" },
                Site.Query("select Status,Delete_Status,Cancelled_Remarks from diet.attender_food_order_details where id=@p0", cake).Rows[0].ItemArray);

            // The change log is queried by the day of modification. The entry carries the before
            // and after foods, and the Diet_Details sent with the edit comes back as Diet_Order.
            var log = Site.Post("api/DietPM/Get_Diet_Changed_Information", new { Modified_Time = Site.Today }).Single(l => (string)l["UHID"] == "TPF-E1");
            Assert.Equal("TPF Tea", (string)log["Previous_Food"]);
            Assert.Equal("TPF Coffee", (string)log["Modified_Food"]);
            Assert.Equal("Normal Diet", (string)log["Diet_Order"]);
        }

        [Fact]
        public void DietPM_attender_food_order_placement()
        {
            Clear("TPF-O");
            Site.Sql("delete from diet.food_master_attender where Menu_Type like 'TPF%'; delete from diet.food_menu_master where Menu_Type like 'TPF%';" +
                     "insert into diet.food_master_attender (Food_Menu,Menu_Type,Price,Order_Type) values ('TPF Tea','TPF-Snack',20,'Attender'),('TPF Cake','TPF-Snack',60,'Attender');" +
                     "insert into diet.food_menu_master (Food_Name,Menu_Type,Day,Order_type) values ('TPF Khichdi','TPF-Lunch','Monday','Patient')");

            // For "Attendar Food" the route reads the attender master with prices. For "Patient
            // Food" it reads the weekday menu for Food_Date. Any other type returns nothing.
            var attender = Site.Post("api/DietPM/Get_Patient_Food_Master_Details_For_Edit", new { Patient_Type = "Attendar Food", Menu_Type = "TPF-Snack" });
            Assert.Equal(new[] { "TPF Cake:60", "TPF Tea:20" }, attender.Select(f => f["Food_Name"] + ":" + f["Food_Price"]).OrderBy(n => n));
            var patient = Site.Post("api/DietPM/Get_Patient_Food_Master_Details_For_Edit", new { Patient_Type = "Patient Food", Menu_Type = "TPF-Lunch", Food_Date = "2026-12-07" });
            Assert.Equal("TPF Khichdi", (string)patient.Single()["Food_Name"]);
            Assert.Empty(Site.Post("api/DietPM/Get_Patient_Food_Master_Details_For_Edit", new { Patient_Type = "Other", Menu_Type = "TPF-Snack", Food_Date = "2026-12-07" }));

            // Food_Price_Dummy is 57 for a price of 60, that is 0.95 of it. The print test shows
            // the same ratio (40 to 38, 100 to 95, 240 to 228).
            var price = Site.Post("api/DietPM/Get_Price_Details", new { Food_Name = "TPF Cake" }).Single();
            Assert.Equal("60", (string)price["Food_Price"]);
            Assert.Equal(57.0, (double)price["Food_Price_Dummy"]);

            // Builds one order item. Every field except food and quantity is shared, so both items
            // belong to one patient, session and date.
            Func<string, string, object> item = (food, qty) => new
            {
                UHID = "TPF-O1", Name = "Oscar", Ward_Details = "TPF WARD", Room = "TPF-R1", Diet_Order = "Normal Diet", Patient_Type = "Attendar Food", Jain_Food = "No",
                Food_Date = Site.Today, Food_Setup = "Casserole", Food_Session = "Lunch", Order_Details = food, Attender_Remarks = "less sugar", Qty = qty,
                Ordered_By = "nurse", Attender_Diet = "Veg", Food_Spice_Level = "Mild", Salt_Level = "Normal", Location = "VALRALIN"
            };
            // The body is an array of items. One call yields one header row in food_order_details,
            // whose id is returned as Order_Id, plus one line per item.
            var saved = Site.Post("api/DietPM/Save_Food_Order_Details", new[] { item("TPF Tea", "2"), item("TPF Cake", "1") });
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            Assert.Equal("TPF-O1", Cell("select UHID from diet.food_order_details where id=@p0", (string)saved["Order_Id"]));
            // Each line takes its Price from the attender master (60 and 20) and starts at Status
            // "0". Attender_Remarks is stored as Order_Remarks. Qty reads back as a number while
            // Price reads back as text.
            var lines = Site.Query("select Order_Details,Qty,Price,Status,Order_Remarks from diet.attender_food_order_details where UHID='TPF-O1' order by Order_Details");
            Assert.Equal(new object[] { "TPF Cake", 1, "60", "0", "less sugar" }, lines.Rows[0].ItemArray);
            Assert.Equal(new object[] { "TPF Tea", 2, "20", "0", "less sugar" }, lines.Rows[1].ItemArray);
        }

        [Fact]
        public void DietPM_billing_of_pending_orders_and_steward_assignment()
        {
            Clear("TPF-B");
            Site.Sql("delete from diet.steward_details where Name like 'TPF%'; insert into diet.steward_details (EmployeeNo,Name) values ('E-TPF1','TPF Steward')");
            // Two billed lines (status "2") get bill numbers 9 and 10. Compared as text, "9" would
            // outrank "10", so the new bill landing above 10 shows the maximum is numeric. Their
            // status also keeps them out of the pending list.
            Line("TPF-B0", "Attendar Food", "Dinner", "TPF Old", 1, 10, "2");
            Line("TPF-B0", "Attendar Food", "Dinner", "TPF Old", 1, 10, "2");
            Site.Sql("update diet.attender_food_order_details set Bill_No=9 where UHID='TPF-B0' limit 1; update diet.attender_food_order_details set Bill_No=10 where UHID='TPF-B0' and Bill_No=0");
            // TPF-B1 gets one header per order type, so the final check can see that billing
            // touches only the Attendar Food header.
            Site.Sql("insert into diet.food_order_details (UHID,Patient_Type,Food_Date) values ('TPF-B1','Attendar Food',CURDATE()),('TPF-B1','Patient Food',CURDATE())");
            Line("TPF-B1", "Attendar Food", "Dinner", "TPF Tea", 2, 20);
            Line("TPF-B1", "Attendar Food", "Dinner", "TPF Cake", 1, 60);
            Line("TPF-B2", "Attendar Food", "Dinner", "TPF Tea", 1, 20);

            // Only status "0" lines for the type, date and session come back. The TPF-B0 lines are
            // absent, while both TPF-B1 lines and the TPF-B2 line appear.
            var pending = Site.Post("api/DietPM/Get_Attender_Food_Details_for_Edit_Purpose", new { Patient_Type = "Attendar Food", Food_Date = Site.Today, Food_Session = "Dinner" })
                .Where(p => ((string)p["UHID"]).StartsWith("TPF-B")).ToList();
            Assert.Equal(new[] { "TPF-B1:TPF Cake:60", "TPF-B1:TPF Tea:20", "TPF-B2:TPF Tea:20" }, pending.Select(p => p["UHID"] + ":" + p["Food_Name"] + ":" + p["Food_Price"]).OrderBy(p => p));
            Assert.Empty(Site.Post("api/DietPM/Get_Attender_Food_Details_for_Edit_Purpose", new { Patient_Type = "Other", Food_Date = Site.Today, Food_Session = "Dinner" }));

            // The steward's EmployeeNo is returned as EmpNo.
            var steward = Site.Post("api/DietPM/Get_Steward_Details", new { }).Single(s => (string)s["Name"] == "TPF Steward");
            Assert.Equal("E-TPF1", (string)steward["EmpNo"]);

            // Billing works per UHID, type, date and session. Every matching line gets Status "2",
            // one shared Bill_No, the biller and the steward name, which the single distinct row
            // below confirms. TPF-B2 stays at "0".
            var billed = Site.Post("api/DietPM/Update_Food_Service_Details", new { Patient_Type = "Attendar Food", Food_Date = Site.Today, Food_Session = "Dinner", UHID = "TPF-B1", Billed_By = "cashier", Steward = "TPF Steward" });
            Assert.Equal(1, (int)billed["ReturnStatus"]);
            var rows = Site.Query("select distinct Status,Bill_No,Billed_By,Assigned_Steward from diet.attender_food_order_details where UHID='TPF-B1'");
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("2", rows.Rows[0]["Status"]);
            Assert.True(Convert.ToInt32(rows.Rows[0]["Bill_No"]) > 10);   // numeric MAX: after bill 10 comes 11 or more
            Assert.Equal("cashier", rows.Rows[0]["Billed_By"]);
            Assert.Equal("TPF Steward", rows.Rows[0]["Assigned_Steward"]);
            Assert.Equal("0", Cell("select Status from diet.attender_food_order_details where UHID='TPF-B2'"));
            // only the billed order type's header is marked billed for the session
            Assert.Equal("Attendar Food:2,Patient Food:", Cell("select group_concat(Patient_Type,':',ifnull(Dinner_Billing,'') order by Patient_Type) from diet.food_order_details where UHID='TPF-B1'"));
        }

        [Fact]
        public void DietPM_bill_print_data()
        {
            Clear("TPF-P");
            Line("TPF-P1", "Attendar Food", "Dinner", "TPF Meal", 2, 100, "2");
            Line("TPF-P1", "Attendar Food", "Dinner", "TPF Juice", 1, 40, "2");
            Site.Sql("update diet.attender_food_order_details set Bill_No=970100,Billed_By='cashier',Billed_time=NOW(),Assigned_Steward='TPF Steward' where UHID='TPF-P1'");

            // ID is a running number (1, 2), not the table id. Price is 0.95 of the stored price
            // and Total_Price is that times Qty: Meal 100 gives 95, and 95 × 2 = 190. Juice 40
            // gives 38.
            var lines = Site.Post("api/DietPM/Get_Attender_Food_Details_for_Print", new { Patient_Type = "Attendar Food", Food_Date = Site.Today, Food_Session = "Dinner", UHID = "TPF-P1" });
            Assert.Equal(new[] { "1:TPF Juice:38:38", "2:TPF Meal:95:190" }, lines.Select(l => l["ID"] + ":" + l["Food_Name"] + ":" + (double)l["Price"] + ":" + (double)l["Total_Price"]).OrderBy(l => l));

            // The header route returns one row per line, here two, each repeating the bill number,
            // biller and steward.
            var header = Site.Post("api/DietPM/Get_Attender_Food_Details_for_Print_New", new { Patient_Type = "Attendar Food", Food_Session = "Dinner", UHID = "TPF-P1" });
            Assert.Equal(2, header.Count());
            Assert.All(header, h => Assert.Equal("970100|cashier|TPF Steward", h["Bill_No"] + "|" + h["Billed_By"] + "|" + h["Steward"]));

            // The sum row gives both totals: 2 × 100 + 40 = 240 before the reduction and 240 ×
            // 0.95 = 228 after it.
            var sum = Site.Post("api/DietPM/Get_Attender_Food_Details_Sum_Value_for_Print", new { Patient_Type = "Attendar Food", Food_Session = "Dinner", UHID = "TPF-P1" }).Single();
            Assert.Equal(240.0, (double)sum["Total_Price_New"]);
            Assert.Equal(228.0, (double)sum["Total_Price"]);
        }

        [Fact]
        public void Diet_bill_reprint_tracking()
        {
            Clear("TPF-R");
            Line("TPF-R1", "Attendar Food", "Lunch", "TPF Tea", 1, 20, "2");
            Site.Sql("update diet.attender_food_order_details set Bill_No=970200 where UHID='TPF-R1'");

            // A billed line that has not been printed starts with Print_Status "0".
            Assert.Equal("0", (string)Site.Post("api/DietPM/Get_Print_Details", new { Bill_No = "970200" }).Single()["Print_Status"]);
            // The caller sends the current Print_Status. "0" stores the clerk in Print1 and "1"
            // stores the next clerk in Print2, which leaves the count at "2".
            Assert.Equal(1, (int)Site.Post("api/DietPM/Update_Print_Status", new { Print_Status = "0", Print_By = "clerk1", Bill_No = "970200" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/DietPM/Update_Print_Status", new { Print_Status = "1", Print_By = "clerk2", Bill_No = "970200" })["ReturnStatus"]);
            Assert.Equal("2", (string)Site.Post("api/DietPM/Get_Print_Details", new { Bill_No = "970200" }).Single()["Print_Status"]);
            Assert.Equal(new object[] { "clerk1", "clerk2" }, Site.Query("select Print1,Print2 from diet.attender_food_order_details where Bill_No=970200").Rows[0].ItemArray);

            // A status other than those handled is refused with ReturnStatus 0 and leaves
            // Print_Status at "2".
            Assert.Equal(0, (int)Site.Post("api/DietPM/Update_Print_Status", new { Print_Status = "7", Print_By = "clerk3", Bill_No = "970200" })["ReturnStatus"]);
            Assert.Equal("2", Cell("select Print_Status from diet.attender_food_order_details where Bill_No=970200"));
        }

        [Fact]
        public void Diet_steward_master_maintenance()
        {
            Site.Sql("delete from diet.steward_details where Name like 'TPF%'");
            // Stewards are added by name alone. The update then targets the generated id, read
            // back by name.
            Assert.Equal(1, (int)Site.Post("api/DietPM/Add_Steward_Details", new { Name = "TPF Anil" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/DietPM/Add_Steward_Details", new { Name = "TPF Bala" })["ReturnStatus"]);
            string id = Cell("select id from diet.steward_details where Name='TPF Anil'");
            Assert.Equal(1, (int)Site.Post("api/DietPM/Update_Steward_Details", new { ID = id, Name = "TPF Anil Kumar" })["ReturnStatus"]);
            Assert.Equal(new[] { "TPF Anil Kumar", "TPF Bala" },
                Site.Query("select Name from diet.steward_details where Name like 'TPF%' order by Name").Rows.Cast<DataRow>().Select(r => (string)r[0]));
        }

        [Fact]
        public void Diet_in_patients_still_without_a_food_order_for_a_session()
        {
            Clear("TPF-C");
            // C1 and C2 are in-patients at VALRALIN and C3 is elsewhere; only C1 gets a Dinner
            // line.
            Site.Sql("insert into his.`inpatient expenses` (UHID,patientname,ward,room,locname) values ('TPF-C1','Cee One','TPF CWARD','TPF-201','VALRALIN')," +
                     "('TPF-C2','Cee Two','TPF CWARD','TPF-202','VALRALIN'),('TPF-C3','Cee Three','TPF CWARD','TPF-203','ELSEWHERE')");
            Line("TPF-C1", "Patient Food", "Dinner", "TPF Khichdi", 1, 0);

            // For Dinner only C2 is listed: C1 already has a Dinner line today and C3 is not at
            // VALRALIN. The HIS patientname, room and ward come back as Name, Room and
            // Ward_Details.
            var open = Site.Post("api/DietPM/Insert_Current_Patient_Details", new { Food_Session = "Dinner" }).Where(p => ((string)p["UHID"]).StartsWith("TPF-C")).ToList();
            Assert.Equal("TPF-C2|Cee Two|TPF-202|TPF CWARD", string.Join(",", open.Select(p => p["UHID"] + "|" + p["Name"] + "|" + p["Room"] + "|" + p["Ward_Details"])));
            // For Lunch, C1 is listed again because its only line is for Dinner.
            var lunch = Site.Post("api/DietPM/Insert_Current_Patient_Details", new { Food_Session = "Lunch" }).Where(p => ((string)p["UHID"]).StartsWith("TPF-C"));
            Assert.Equal(new[] { "TPF-C1", "TPF-C2" }, lunch.Select(p => (string)p["UHID"]).OrderBy(u => u));
        }

        [Fact]
        public void Diet_kitchen_summary_and_ward_room_order_views()
        {
            Clear("TPF-K");
            // TPF-11 is inserted twice, so the floor list below can be checked for repeats.
            Site.Sql("delete from diet.floor_master where Floor_ID like 'TPF%'; insert into diet.floor_master (Floor_ID) values ('TPF-11'),('TPF-11'),('TPF-12')");
            // K1 sits in room TPF-1101 in HIS, but its order line keeps Line's default ward and
            // room.
            Site.Sql("insert into his.`inpatient expenses` (UHID,patientname,ward,room,locname) values ('TPF-K1','Kay','SUITE  11TH NORTH','TPF-1101','VALRALIN')");
            Line("TPF-K1", "Patient Food", "Lunch", "TPF Dal", 1, 0);
            Line("TPF-K2", "Patient Food", "Lunch", "TPF Dal", 1, 0);
            // K2's line moves to the suite ward and room and becomes low salt and Jain, so the two
            // Dal lines fall into different summary columns.
            Site.Sql("update diet.attender_food_order_details set Salt_Level='Low Salt',IsJainFood='Yes',Ward_Details='SUITE  11TH NORTH',Room='TPF-1101' where UHID='TPF-K2'");

            var dal = Site.Post("api/DietPM/Get_Food_Order_Summary_Details", new { }).Single(s => (string)s["Food_Name"] == "TPF Dal");
            // K1 counts as Casserole_Normal, while K2 counts once without salt and once as Jain. A
            // line can therefore land in two columns, and Normal counts only K1.
            Assert.Equal("Lunch|1|1|1", dal["Food_Session"] + "|" + dal["Casserole_Normal"] + "|" + dal["Casserole_With_out_Salt"] + "|" + dal["Casserole_Jain"]);

            // Each floor comes back once even though TPF-11 is stored twice.
            var floors = Site.Post("api/DietPM/Get_Floor_Details", new { }).Select(f => (string)f["Floor"]).Where(f => f.StartsWith("TPF")).ToList();
            Assert.Equal(new[] { "TPF-11", "TPF-12" }, floors.OrderBy(f => f));

            // Ward_Details is a partial match: "11" finds the suite ward, and a value that matches
            // no ward returns nothing.
            var rooms = Site.Post("api/DietPM/Get_Ward_Details", new { Ward_Details = "11" });
            Assert.Contains(rooms, r => (string)r["Room"] == "TPF-1101" && (string)r["Ward_Details"] == "SUITE  11TH NORTH");
            Assert.Empty(Site.Post("api/DietPM/Get_Ward_Details", new { Ward_Details = "Z" }));

            // Matching uses the order line's own ward and room, so only K2 is found. K1 is in that
            // room in HIS, but its line still has the default ward.
            var orders = Site.Post("api/DietPM/Get_Food_Order_Details__Ward_Wise_Session_Based", new { Room = "TPF-1101", Ward_Details = "SUITE  11TH NORTH" }).Single();
            Assert.Equal("TPF-K2|Patient Food|Lunch|TPF Dal|0", orders["UHID"] + "|" + orders["Patient_Type"] + "|" + orders["Food_Session"] + "|" + orders["Order_Details"] + "|" + orders["Billing_Status"]);
        }

        [Fact]
        public void Diet_approve_order_deletion_or_quantity_edit()
        {
            Clear("TPF-A");
            int del = Line("TPF-A1", "Attendar Food", "Lunch", "TPF Tea", 1, 20);
            int edit = Line("TPF-A1", "Attendar Food", "Lunch", "TPF Cake", 1, 60);

            // Approving a deletion sets Delete_Status "2" and Approved_By but keeps Qty at 1.
            // Approving an edit sets Edit_Status "2" and Edit_Approved_By, and copies Modified_Qty
            // into Qty.
            Assert.Equal(1, (int)Site.Post("api/DietPM/Update_Approval_Details", new { ID = del.ToString(), Approved_By = "head" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/DietPM/Update_Edit_Approval_Details", new { ID = edit.ToString(), Approved_By = "head", Modified_Qty = "4" })["ReturnStatus"]);
            Assert.Equal(new object[] { "2", "head", 1 }, Site.Query("select Delete_Status,Approved_By,Qty from diet.attender_food_order_details where id=@p0", del).Rows[0].ItemArray);
            Assert.Equal(new object[] { "2", "head", 4 }, Site.Query("select Edit_Status,Edit_Approved_By,Qty from diet.attender_food_order_details where id=@p0", edit).Rows[0].ItemArray);
        }
    }
}
