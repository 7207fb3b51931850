/*
 * Drives the api/Diet routes the same way. Direct SQL clears and seeds rows whose UHID, user name
 * or menu type begins with TDB. A route is then posted, and its answer plus any rows it changed
 * are checked. SeedOrders and SeedAttenderOrder are the shared seeders; the second returns the new
 * row's id, which the edit and delete tests pass to the routes. Mine cuts a route's answer down to
 * this file's UHIDs, because the routes read shared tables. Fixed days keep seeded orders apart,
 * while Site.Today is used where a route looks only at the current day.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Diet/... routes of DietController (ordering, kitchen and login); seeds rows prefixed "TDB".
    public class DietTests
    {
        /// <summary>
        /// SeedOrders and several lookups place their orders on this day, and menu rows are matched
        /// to it through their Day column.
        /// </summary>
        const string Day = "2030-01-14"; // a Monday
        /// <summary>
        /// The cancel test keeps to its own day and explicit ids, so its rows cannot mix with
        /// SeedOrders' rows.
        /// </summary>
        const string CancelDay = "2030-01-21";

        /// <summary>
        /// Keeps only rows whose UHID starts with the prefix; a narrower prefix such as TDB-P or
        /// TDB-A picks out the rows of a single test.
        /// </summary>
        static JToken[] Mine(JToken list, string prefix = "TDB") => list.Where(r => ((string)r["UHID"]).StartsWith(prefix)).ToArray();

        [Fact]
        public void Diet_module_login_and_password_change()
        {
            // TDB-cook can log in, TDB-gone has Blocked 1 and TDB-it has Diet_Module 0, so the
            // last two must be refused just like a wrong password.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'TDB%';" +
                     "insert into helpdesk_it.userdetails_complaint(Username,Password,empname,Department,Blocked,Diet_Module) values" +
                     "('TDB-cook','pw1','Tdb Cook','Kitchen','0','2'),('TDB-gone','pw1','Tdb Gone','Kitchen','1','2'),('TDB-it','pw1','Tdb It','IT','0','0')");

            var ok = Site.Post("api/Diet/LoginCheck_Diet", new { UserName = "TDB-cook", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            // AdminPriority in the reply carries the user's Diet_Module value, here 2.
            Assert.Equal(("Tdb Cook", "2", "Kitchen"), ((string)ok["EmpName"], (string)ok["AdminPriority"], (string)ok["Department"]));
            foreach (var bad in new[] { new { UserName = "TDB-cook", Password = "wrong" }, new { UserName = "TDB-gone", Password = "pw1" }, new { UserName = "TDB-it", Password = "pw1" } })
            {
                var no = Site.Post("api/Diet/LoginCheck_Diet", bad);
                // All three failures return the same status and message.
                Assert.Equal((0, "Invalid Login"), ((int)no["ReturnStatus"], (string)no["ReturnMessage"]));
            }

            // The change takes only the user name and new password; the stored value is read back
            // below, and logging in with pw2 must then succeed.
            var changed = Site.Post("api/Diet/ChangePasswordDetails", new { UserName = "TDB-cook", newpassword = "pw2" });
            Assert.Equal((1, "Password Changed Successfully"), ((int)changed["ReturnStatus"], (string)changed["ReturnMessage"]));
            Assert.Equal("pw2", Site.Query("select Password from helpdesk_it.userdetails_complaint where Username='TDB-cook'").Rows[0][0]);
            Assert.Equal(1, (int)Site.Post("api/Diet/LoginCheck_Diet", new { UserName = "TDB-cook", Password = "pw2" })["ReturnStatus"]);
        }

        [Fact]
        public void Patient_menu_for_a_date()
        {
            // Three Monday rows (Idli and Upma for Patient, Tea for Attender) and a Tuesday Poori.
            Site.Sql("delete from diet.food_menu_master where Menu_Type like 'TDB%';" +
                     "insert into diet.food_menu_master(Food_Name,Menu_Type,Day,Order_type) values ('Idli','TDB-Breakfast','Monday','Patient'),('Upma','TDB-Breakfast','Monday','Patient')," +
                     "('Tea','TDB-Breakfast','Monday','Attender'),('Poori','TDB-Breakfast','Tuesday','Patient')");

            var menu = Site.Post("api/Diet/Get_Food_Master_Details", new { Menu_Type = "TDB-Breakfast", Food_Date = Day });
            // Only the Monday Patient items come back, so the weekday of Food_Date picks the Day
            // rows and Order_type must be Patient.
            Assert.Equal(new[] { "Idli", "Upma" }, menu.Select(f => (string)f["Food_Name"]).OrderBy(n => n));

            var all = Site.Post("api/Diet/Get_Food_Master_Details", new { Menu_Type = "All", Food_Date = Day });
            // Menu_Type All returns all four rows, whatever their day or order type.
            Assert.Equal(4, all.Count(f => (string)f["Menu_Type"] == "TDB-Breakfast"));
        }

        static void SeedOrders()
        {
            // Three orders on Day, each with TDB Rice at lunch: P1 is not Jain, P2 is Jain, and P3
            // is a running order that also has TDB Juice.
            Site.Sql("delete from diet.food_order_details where UHID like 'TDB%'; delete from diet.attender_food_order_details where UHID like 'TDB%';" +
                     "insert into diet.food_order_details(UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,IsJainFood,Food_Date,Lunch_Order_Details,Dinner_Order_Details,Running_Order_Details,Order_Taken_By,Order_Taken_Time,Status) values" +
                     "('TDB-P1','Tdb One','TDB-W1','101','Soft','Normal','No',@p0,'TDB Rice','TDB Soup','','nurse1','2030-01-13 18:30:00','0')," +
                     "('TDB-P2','Tdb Two','TDB-W1','102','Diabetic','Normal','Yes',@p0,'TDB Rice','','','nurse2','2030-01-13 19:00:00','0')," +
                     "('TDB-P3','Tdb Three','TDB-W1','103','Normal','Running Order','No',@p0,'TDB Rice','','TDB Juice','nurse2','2030-01-13 19:10:00','0')", Day);
        }

        [Fact]
        public void Patient_diet_orders_of_a_day()
        {
            SeedOrders();
            // The TDB-P prefix keeps out attender rows from other tests.
            var orders = Mine(Site.Post("api/Diet/Get_Food_Order_Details", new { Food_Date = Day }), "TDB-P").OrderBy(o => (string)o["UHID"]).ToArray();
            Assert.Equal(new[] { "TDB-P1", "TDB-P2", "TDB-P3" }, orders.Select(o => (string)o["UHID"]));
            // Food_Date comes back as day/month/year and Order_Taken_Time in 12-hour form with
            // AM/PM.
            Assert.Equal(("Tdb One", "TDB-W1", "101", "Soft", "14/01/2030", "nurse1", "13/01/2030 06:30 PM", "0"),
                ((string)orders[0]["Name"], (string)orders[0]["Ward_Details"], (string)orders[0]["Room"], (string)orders[0]["Diet_Order"],
                 (string)orders[0]["Food_Date"], (string)orders[0]["Order_Taken_By"], (string)orders[0]["Order_Taken_Time"], (string)orders[0]["Status"]));
        }

        [Fact]
        public void Kitchen_production_count_per_session()
        {
            SeedOrders();
            var lunch = Site.Post("api/Diet/Get_Food_Order_Details_Session_Based_For_Report", new { Food_Date = Day, Food_Session = "Lunch" })
                .Where(r => ((string)r["Food"]).StartsWith("TDB")).ToArray();
            // P1 and P3 are not Jain and P2 is, so lunch rice counts Normal 2 and Jain_Food 1.
            Assert.Equal(("TDB Rice", "2", "1"), ((string)lunch.Single()["Food"], (string)lunch[0]["Normal"], (string)lunch[0]["Jain_Food"]));
            var running = Site.Post("api/Diet/Get_Food_Order_Details_Session_Based_For_Report", new { Food_Date = Day, Food_Session = "Running Order" })
                .Where(r => ((string)r["Food"]).StartsWith("TDB")).ToArray();
            // Running Order reads only Running_Order_Details, so P3's juice is the one item,
            // counted as normal.
            Assert.Equal(("TDB Juice", "1", "0"), ((string)running.Single()["Food"], (string)running[0]["Normal"], (string)running[0]["Jain_Food"]));
            // An unknown session gives an empty list.
            Assert.Empty(Site.Post("api/Diet/Get_Food_Order_Details_Session_Based_For_Report", new { Food_Date = Day, Food_Session = "Brunch" }));
        }

        /// <summary>
        /// Fixes name, ward, room 201, remarks, Jain flag and order time, and lets the caller set
        /// type, date, session, food, quantity, price, status and Bill_No.
        /// </summary>
        static int SeedAttenderOrder(string uhid, string type, string date, string session, string food, int qty, string price, string status = "0", string billNo = "")
        {
            Site.Sql("insert into diet.attender_food_order_details(Bill_No,UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,IsJainFood,Food_Date,Session,Order_Details,Order_Remarks,Qty,Price,Status,Ordered_By,Ordered_Time,Delete_Status,Edit_Status)" +
                     " values (@p0,@p1,'Tdb Attender','TDB-W1','201','Normal',@p2,'No',@p3,@p4,@p5,'less salt',@p6,@p7,@p8,'nurse1','2030-01-13 08:15:00','0','0')",
                     billNo, uhid, type, date, session, food, qty, price, status);
            // The highest id for the UHID is the row just inserted; Convert.ToInt32 accepts
            // whichever integer type the provider returns for max(id).
            return System.Convert.ToInt32(Site.Query("select max(id) from diet.attender_food_order_details where UHID=@p0", uhid).Rows[0][0]);
        }

        [Fact]
        public void Attender_and_patient_food_orders_lookup()
        {
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDB%'");
            // On Day, A1 has two Attendar lunch items, one Attendar dinner item and a Patient Food
            // lunch item; A2 has one order dated today.
            SeedAttenderOrder("TDB-A1", "Attendar Food", Day, "Lunch", "TDB Meals", 2, "60");
            SeedAttenderOrder("TDB-A1", "Attendar Food", Day, "Lunch", "TDB Curd", 1, "15");
            SeedAttenderOrder("TDB-A1", "Attendar Food", Day, "Dinner", "TDB Chapati", 1, "40");
            SeedAttenderOrder("TDB-A1", "Patient Food", Day, "Lunch", "TDB Soft Rice", 1, "");
            SeedAttenderOrder("TDB-A2", "Attendar Food", Site.Today, "Lunch", "TDB Meals", 1, "60");

            // Without a session, all three Attendar items of the day return, and Patient_Type
            // filters out the patient one.
            var items = Site.Post("api/Diet/Get_Food_Order_Details_by_Individual_Without_Session", new { Food_Date = Day, UHID = "TDB-A1", Patient_Type = "Attendar Food" });
            Assert.Equal(new[] { "TDB Chapati", "TDB Curd", "TDB Meals" }, items.Select(i => (string)i["Order_Details"]).OrderBy(n => n));
            var meals = items.Single(i => (string)i["Order_Details"] == "TDB Meals");
            // Session is returned as Food_Session, IsJainFood as Jain_Food and Ordered_Time as
            // Order_Taken_Time.
            Assert.Equal(("Lunch", "2", "less salt", "No", "14/01/2030", "13/01/2030 08:15 AM"),
                ((string)meals["Food_Session"], (string)meals["Qty"], (string)meals["Order_Remarks"], (string)meals["Jain_Food"], (string)meals["Food_Date"], (string)meals["Order_Taken_Time"]));

            // No date is sent, so only today's orders are read: A2 is found, while A1's orders on
            // the fixed day are not.
            var today = Site.Post("api/Diet/Get_Food_Order_Details_for_Individual", new { UHID = "TDB-A2", Patient_Type = "Attendar Food" });
            Assert.Equal("Tdb Attender", (string)today.Single()["Name"]);
            Assert.Empty(Site.Post("api/Diet/Get_Food_Order_Details_for_Individual", new { UHID = "TDB-A1", Patient_Type = "Attendar Food" }));

            // one row per UHID, session and order type; a blank session means every session of the day
            var all = Mine(Site.Post("api/Diet/Get_Food_Order_Details_Session_Based", new { Food_Date = Day, Food_Session = "" }), "TDB-A");
            // A1 forms three groups; A2 matches the TDB-A prefix but is dated today, so it is
            // absent.
            Assert.Equal(new[] { "Attendar Food/Dinner", "Attendar Food/Lunch", "Patient Food/Lunch" },
                all.Select(r => r["Patient_Type"] + "/" + r["Food_Session"]).OrderBy(n => n));
            // Status and Delete_Status come back as Billing_Status and Delete_Status, beside the
            // seeded room.
            Assert.All(all, r => Assert.Equal(("201", "0", "0"), ((string)r["Room"], (string)r["Billing_Status"], (string)r["Delete_Status"])));
            var lunch = Mine(Site.Post("api/Diet/Get_Food_Order_Details_Session_Based", new { Food_Date = Day, Food_Session = "Lunch" }), "TDB-A");
            // Restricting to Lunch drops the dinner group, leaving one group per order type.
            Assert.Equal(new[] { "Attendar Food", "Patient Food" }, lunch.Select(r => (string)r["Patient_Type"]).OrderBy(n => n));
        }

        [Fact]
        public void Edit_or_cancel_a_food_order_with_change_log()
        {
            string today = Site.Today;
            // TDB Coffee is put on the attender menu at 25, which is where the edited tea row
            // later gets its price.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDB%'; delete from diet.food_order_editing_details where UHID like 'TDB%';" +
                     "delete from diet.food_master_attender where Menu_Type like 'TDB%'; insert into diet.food_master_attender(Food_Menu,Menu_Type,Price) values ('TDB Coffee','TDB-Snack',25)");
            int tea = SeedAttenderOrder("TDB-E1", "Attendar Food", today, "Evening", "TDB Tea", 1, "12");
            int soup = SeedAttenderOrder("TDB-E2", "Patient Food", today, "Evening", "TDB Soup", 1, "");

            // Builds an edit body with the quantity set to 3; the new food goes in both Food_Name
            // and Modified_Food.
            object Edit(int id, string uhid, string type, string from, string to) => new
            {
                ID = id.ToString(), UHID = uhid, Name = "Tdb Edit", Ward_Details = "TDB-W1", Diet_Details = "Normal", Food_Date = today, Food_Session = "Evening",
                Patient_Type = type, Food_Name = to, Qty = "3", Previous_Food = from, Modified_Food = to, Remarks = "asked", Modified_By = "diet1", Modified_Remarks = "changed"
            };
            Assert.Equal(1, (int)Site.Post("api/Diet/Update_Food_Order_Details", Edit(tea, "TDB-E1", "Attendar Food", "TDB Tea", "TDB Coffee"))["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/Diet/Update_Food_Order_Details", Edit(soup, "TDB-E2", "Patient Food", "TDB Soup", "TDB Porridge"))["ReturnStatus"]);

            var rows = Site.Query("select Order_Details,Price,Modified_Qty,Modified_By,Modified_Remarks,Edit_Status from diet.attender_food_order_details where UHID like 'TDB-E%' order by UHID").Rows;
            // The attender row takes Price 25 for coffee from the menu; both rows get Modified_Qty
            // 3, the editor, the remarks and Edit_Status 1.
            Assert.Equal(new object[] { "TDB Coffee", "25", "3", "diet1", "changed", "1" }, rows[0].ItemArray);
            // The patient row keeps its blank price after the edit.
            Assert.Equal(new object[] { "TDB Porridge", "", "3", "diet1", "changed", "1" }, rows[1].ItemArray);

            var log = Mine(Site.Post("api/Diet/Get_Diet_Changed_Information", new { Modified_Time = today }), "TDB-E").OrderBy(r => (string)r["UHID"]).ToArray();
            // Each edit is logged, and reading the log for today returns the old and new food for
            // both orders.
            Assert.Equal(new[] { "TDB Tea>TDB Coffee", "TDB Soup>TDB Porridge" }, log.Select(r => r["Previous_Food"] + ">" + r["Modified_Food"]));
            // Remarks and Modified_By in the log come from the edit body.
            Assert.Equal(("Evening", "asked", "diet1", "Normal"), ((string)log[0]["Food_Session"], (string)log[0]["Remarks"], (string)log[0]["Modified_By"], (string)log[0]["Diet_Order"]));

            // The delete route's reply is not checked, only the row it changed.
            Site.Post("api/Diet/Update_Food_Order_Details_for_Delete_Process", new { ID = tea.ToString(), Modified_By = "diet2", Modified_Remarks = "not needed" });
            // The tea row gets Status -1 and Delete_Status 1, with the canceller in Canceled_By.
            Assert.Equal(new object[] { "-1", "diet2", "not needed", "1" },
                Site.Query("select Status,Canceled_By,Cancelled_Remarks,Delete_Status from diet.attender_food_order_details where id=@p0", tea).Rows[0].ItemArray);
            // The soup order is untouched by the other row's delete.
            Assert.Equal("0", Site.Query("select Status from diet.attender_food_order_details where id=@p0", soup).Rows[0][0]);
        }

        [Fact]
        public void Ward_room_and_patient_pick_lists_from_HIS()
        {
            // Wards A and B are at VALRALIN; ward C exists only at another location, so it must
            // not appear in any list.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'TDB%';" +
                     "insert into his.`inpatient expenses`(UHID,patientname,age,ward,room,locname) values" +
                     "('TDB-H1','Tdb Hone','45','TDB-Ward-A','A1','VALRALIN'),('TDB-H2','Tdb Htwo','60','TDB-Ward-A','A2','VALRALIN')," +
                     "('TDB-H3','Tdb Hthree','33','TDB-Ward-A','A2','VALRALIN'),('TDB-H4','Tdb Hfour','20','TDB-Ward-B','B1','VALRALIN'),('TDB-H5','Tdb Hfive','50','TDB-Ward-C','C1','ELSEWHERE')");

            var wards = Site.Post("api/Diet/Get_Ward_Information", new { }).Select(w => (string)w["Ward_Details"]).Where(w => w.StartsWith("TDB")).ToArray();
            // The ward list is distinct: Ward-A appears once though it has three patients.
            Assert.Equal(new[] { "TDB-Ward-A", "TDB-Ward-B" }, wards);
            var rooms = Site.Post("api/Diet/Get_Room_Information", new { Ward_Details = "TDB-Ward-A" });
            // The room list is not distinct: A2 appears once per patient in it.
            Assert.Equal(new[] { "A1", "A2", "A2" }, rooms.Select(r => (string)r["Room"]).OrderBy(r => r));

            var patients = Site.Post("api/Diet/Get_Ward_Information_Particular", new { Ward_Details = "TDB-Ward-A", Room = "A2" }).OrderBy(p => (string)p["UHID"]).ToArray();
            Assert.Equal(new[] { "TDB-H2", "TDB-H3" }, patients.Select(p => (string)p["UHID"]));
            Assert.Equal(("Tdb Htwo", "60", "TDB-Ward-A", "A2"), ((string)patients[0]["Name"], (string)patients[0]["Age"], (string)patients[0]["Ward_Details"], (string)patients[0]["Room"]));
            // Ward C is at the other location, so asking for its room gives nothing.
            Assert.Empty(Site.Post("api/Diet/Get_Ward_Information_Particular", new { Ward_Details = "TDB-Ward-C", Room = "C1" }));
        }

        [Fact]
        public void Todays_order_items_with_total()
        {
            string today = Site.Today;
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDB-T%'");
            // For T1 at lunch today: Meals 2 × 60, Curd 1 × 15, a Sweet with Status -1 that must
            // be skipped, and a dinner Chapati.
            SeedAttenderOrder("TDB-T1", "Attendar Food", today, "Lunch", "TDB Meals", 2, "60");
            SeedAttenderOrder("TDB-T1", "Attendar Food", today, "Lunch", "TDB Curd", 1, "15");
            SeedAttenderOrder("TDB-T1", "Attendar Food", today, "Lunch", "TDB Sweet", 1, "30", "-1");
            SeedAttenderOrder("TDB-T1", "Attendar Food", today, "Dinner", "TDB Chapati", 1, "40");
            int soft = SeedAttenderOrder("TDB-T2", "Patient Food", today, "Lunch", "TDB Soft Rice", 1, "");

            var bill = Site.Post("api/Diet/Get_Attender_Food_Details", new { Patient_Type = "Attendar Food", UHID = "TDB-T1", Food_Session = "Lunch", Food_Date = today });
            // Curd and Meals are numbered 1 and 2 by name, with totals 15 and 120 that add up to
            // 135. The total row has no ID, Qty or Unit_Price, so it prints with a leading space
            // and sorts first under ordinal order.
            Assert.Equal(new[] { " Total Price x = 135", "1 TDB Curd 1x15 = 15", "2 TDB Meals 2x60 = 120" },
                bill.Select(b => b["ID"] + " " + b["Food_Name"] + " " + b["Qty"] + "x" + b["Unit_Price"] + " = " + b["Price"]).OrderBy(b => b, System.StringComparer.Ordinal));
            // another day's bill lists that day's items beside that day's total
            SeedAttenderOrder("TDB-T1", "Attendar Food", "2030-01-14", "Lunch", "TDB Idli", 2, "20");
            var past = Site.Post("api/Diet/Get_Attender_Food_Details", new { Patient_Type = "Attendar Food", UHID = "TDB-T1", Food_Session = "Lunch", Food_Date = "2030-01-14" });
            // Two Idli at 20 give 40, both for the item and for the total.
            Assert.Equal(new[] { " Total Price x = 40", "1 TDB Idli 2x20 = 40" },
                past.Select(b => b["ID"] + " " + b["Food_Name"] + " " + b["Qty"] + "x" + b["Unit_Price"] + " = " + b["Price"]).OrderBy(b => b, System.StringComparer.Ordinal));

            var patient = Site.Post("api/Diet/Get_Attender_Food_Details", new { Patient_Type = "Patient Food", UHID = "TDB-T2", Food_Session = "Lunch", Food_Date = today });
            // For Patient Food, ID is the table's row id rather than a running number.
            Assert.Equal((soft.ToString(), "TDB Soft Rice", "Lunch", "Tdb Attender"), ((string)patient.Single()["ID"], (string)patient[0]["Food_Name"], (string)patient[0]["Food_Session"], (string)patient[0]["Name"]));
        }

        [Fact]
        public void Cancel_a_patient_food_order()
        {
            // Explicit ids let the attender rows name their order through Bill_No.
            Site.Sql("delete from diet.food_order_details where UHID like 'TDB-C%'; delete from diet.attender_food_order_details where UHID like 'TDB-C%';" +
                     "insert into diet.food_order_details(id,UHID,Name,Food_Date,Status) values (713001,'TDB-C1','Tdb Cancel',@p0,'0'),(713002,'TDB-C2','Tdb Keep',@p0,'0')", CancelDay);
            SeedAttenderOrder("TDB-C1", "Patient Food", CancelDay, "Lunch", "TDB Rice", 1, "", "0", "713001");
            SeedAttenderOrder("TDB-C2", "Patient Food", CancelDay, "Lunch", "TDB Rice", 1, "", "0", "713002");

            // Cancelling 713001 must affect only TDB-C1's order and its linked item.
            var answer = Site.Post("api/Diet/Cancel_Service", new { ID = "713001", Cancelled_By = "diet1", Cancelled_Remarks = "discharged" });
            Assert.Equal(1, (int)answer["ReturnStatus"]);
            // ifnull and if turn missing values into plain strings, so the untouched row can be
            // compared directly.
            var orders = Site.Query("select Status,ifnull(Cancelled_By,''),if(Cancelled_Time is null,'no','yes') from diet.food_order_details where UHID like 'TDB-C%' order by id").Rows;
            Assert.Equal(new object[] { "-1", "diet1", "yes" }, orders[0].ItemArray);
            // TDB-C2 keeps Status 0 with no canceller and no time.
            Assert.Equal(new object[] { "0", "", "no" }, orders[1].ItemArray);
            var items = Site.Query("select Status,ifnull(Canceled_By,''),ifnull(Cancelled_Remarks,'') from diet.attender_food_order_details where UHID like 'TDB-C%' order by UHID").Rows;
            // The item whose Bill_No is 713001 is cancelled with the same name and remarks.
            Assert.Equal(new object[] { "-1", "diet1", "discharged" }, items[0].ItemArray);
            // The item linked to 713002 is left untouched.
            Assert.Equal(new object[] { "0", "", "" }, items[1].ItemArray);
        }
    }
}
