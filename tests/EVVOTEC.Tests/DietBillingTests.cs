/*
 * Drives the api/Diet endpoints through Site: it seeds rows with raw SQL, posts requests, and
 * checks both the JSON replies and the rows the endpoints write back. Seeded rows carry
 * TDC-prefixed keys, so each test first deletes its own TDC rows and then narrows shared result
 * lists with Mine before comparing exact values. Bills inserted directly go through SeedBill,
 * which stamps them TDC-X. ClearBills removes those along with the bills the endpoints save under
 * TDC-1 or TDC-2. Several expected unit prices are 95% of the stored price, for example 19 for a
 * price of 20.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Diet/... attender-food billing, canteen credit, KOT/NC-KOT billing and reports; seeds rows prefixed "TDC".
    public class DietBillingTests
    {
        /// <summary>
        /// Keeps only rows whose field starts with the prefix, so rows from other data in the same
        /// tables cannot break exact asserts. A missing or null field is read as an empty string
        /// and is dropped for any non-empty prefix.
        /// </summary>
        static JToken[] Mine(JToken list, string field, string prefix = "TDC") => list.Where(r => ((string)r[field] ?? "").StartsWith(prefix)).ToArray();

        /// <summary>
        /// Inserts one unbilled order line: empty Bill_No, Status "0" by default, and the order
        /// time set by the database's now(). Every line gets the same guest name, ward, room and
        /// diet, which the barcode test later reads back.
        /// </summary>
        static void SeedOrder(string uhid, string type, string date, string session, string food, int qty, string price, string status = "0")
        {
            Site.Sql("insert into diet.attender_food_order_details(Bill_No,UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,IsJainFood,Food_Date,Session,Order_Details,Qty,Price,Status,Ordered_By,Ordered_Time)" +
                     " values ('',@p0,'Tdc Guest','TDC-W1','301','Normal',@p1,'No',@p2,@p3,@p4,@p5,@p6,@p7,'nurse1',now())", uhid, type, date, session, food, qty, price, status);
        }

        // a bill row of our own (Billed_By_EmpNo marks it); returns its Bill_No
        static int SeedBill(string cols, params object[] values)
        {
            // Builds the placeholder list @p0,@p1,… with one entry per value, so cols must name
            // exactly as many columns as there are values.
            string ps = string.Join(",", values.Select((v, i) => "@p" + i));
            Site.Sql("insert into diet.billing_details(Billed_By_EmpNo," + cols + ") values ('TDC-X'," + ps + ")", values);
            // Takes the highest Bill_No among TDC-X rows as the new bill. This holds only while
            // each insert gets a larger Bill_No than the rows already there.
            return Convert.ToInt32(Site.Query("select max(Bill_No) from diet.billing_details where Billed_By_EmpNo='TDC-X'").Rows[0][0]);
        }

        /// <summary>
        /// Matching on the TDC prefix covers bills seeded as TDC-X as well as bills the endpoints
        /// save with TDC-1, or TDC-2 after a KOT settlement.
        /// </summary>
        static void ClearBills() => Site.Sql("delete from diet.billing_entry_details where Billed_By_EmpNo like 'TDC%'; delete from diet.billing_details where Billed_By_EmpNo like 'TDC%'");

        [Fact]
        public void Place_and_edit_attender_food_orders()
        {
            const string day = "2031-02-03"; // a Monday
            // Rebuilds both menus. The attender master holds priced items. The patient menu holds
            // items per weekday, with one Tuesday item that must not appear for the Monday date.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDC%'; delete from diet.food_order_details where UHID like 'TDC%';" +
                     "delete from diet.food_master_attender where Menu_Type like 'TDC%'; delete from diet.food_menu_master where Menu_Type like 'TDC%';" +
                     "insert into diet.food_master_attender(Food_Menu,Menu_Type,Price,Order_Type) values ('TDC Tea','TDC-Snack',12,'Attender'),('TDC Vada','TDC-Snack',20,'Attender');" +
                     "insert into diet.food_menu_master(Food_Name,Menu_Type,Day) values ('TDC Idli','TDC-Breakfast','Monday'),('TDC Upma','TDC-Breakfast','Monday'),('TDC Poori','TDC-Breakfast','Tuesday')");

            // The patient menu is chosen by the weekday of Food_Date, so only the two Monday
            // breakfast items are expected, sorted to ignore row order.
            var patientMenu = Site.Post("api/Diet/Get_Patient_Food_Master_Details_For_Edit", new { Patient_Type = "Patient Food", Menu_Type = "TDC-Breakfast", Food_Date = day });
            Assert.Equal(new[] { "TDC Idli", "TDC Upma" }, patientMenu.Select(f => (string)f["Food_Name"]).OrderBy(n => n));
            // The attender menu comes from the priced master, and each entry pairs the name with
            // Food_Price, as in "TDC Tea 12".
            var attenderMenu = Site.Post("api/Diet/Get_Patient_Food_Master_Details_For_Edit", new { Patient_Type = "Attendar Food", Menu_Type = "TDC-Snack", Food_Date = day });
            Assert.Equal(new[] { "TDC Tea 12", "TDC Vada 20" }, attenderMenu.Select(f => f["Food_Name"] + " " + f["Food_Price"]).OrderBy(n => n));
            // A patient type that is neither "Patient Food" nor "Attendar Food" returns no menu at
            // all.
            Assert.Empty(Site.Post("api/Diet/Get_Patient_Food_Master_Details_For_Edit", new { Patient_Type = "Guest Food", Menu_Type = "TDC-Snack", Food_Date = day }));

            var price = Site.Post("api/Diet/Get_Price_Details", new { Food_Name = "TDC Vada" }).Single();
            // Food_Price comes back as the stored text "20", and Food_Price_Dummy is 95% of it: 20
            // × 0.95 = 19.
            Assert.Equal(("20", 19.0), ((string)price["Food_Price"], (double)price["Food_Price_Dummy"]));

            // Builds one order line for the same guest and lunch session; only the food and
            // quantity differ between calls. No price is sent, so the stored price must come from
            // the master.
            object Item(string food, string qty) => new { UHID = "TDC-O1", Name = "Tdc Guest", Ward_Details = "TDC-W1", Room = "301", Diet_Order = "Normal", Patient_Type = "Attendar Food", Jain_Food = "No",
                Food_Date = day, Food_Session = "Lunch", Ordered_By = "nurse1", Order_Details = food, Qty = qty, Attender_Remarks = "hot", Food_Setup = "Tray", Location = "TDC-Loc" };
            // One request carries both items as an array and yields a single reply with one
            // ReturnStatus and one Order_Id.
            var saved = Site.Post("api/Diet/Save_Food_Order_Details", new[] { Item("TDC Tea", "2"), Item("TDC Vada", "1") });
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            // Order_Id is the id of a new diet.food_order_details row for the guest, separate from
            // the per-item rows.
            Assert.Equal("TDC-O1", Site.Query("select UHID from diet.food_order_details where id=@p0", (string)saved["Order_Id"]).Rows[0][0]);
            // Ordering by item name puts Tea before Vada. Each row must hold the master price
            // ("12", "20"), Status "0", and Attender_Remarks stored as Order_Remarks.
            var rows = Site.Query("select Order_Details,Qty,Price,Status,Order_Remarks,Location from diet.attender_food_order_details where UHID='TDC-O1' order by Order_Details").Rows;
            Assert.Equal(new object[] { "TDC Tea", 2, "12", "0", "hot", "TDC-Loc" }, rows[0].ItemArray);
            Assert.Equal(new object[] { "TDC Vada", 1, "20", "0", "hot", "TDC-Loc" }, rows[1].ItemArray);

            // Lists the still-unbilled lunch lines for the date, narrowed by UHID to this test's
            // guest.
            var pending = Mine(Site.Post("api/Diet/Get_Attender_Food_Details_for_Edit_Purpose", new { Patient_Type = "Attendar Food", Food_Date = day, Food_Session = "Lunch" }), "UHID");
            Assert.Equal(new[] { "TDC Tea 2 12", "TDC Vada 1 20" }, pending.Select(p => p["Food_Name"] + " " + p["Qty"] + " " + p["Food_Price"]).OrderBy(n => n));
            // The edit list is filtered by patient type, so the same date and session give nothing
            // for another type.
            Assert.Empty(Site.Post("api/Diet/Get_Attender_Food_Details_for_Edit_Purpose", new { Patient_Type = "Guest Food", Food_Date = day, Food_Session = "Lunch" }));
        }

        [Fact]
        public void Bill_attender_food_assign_steward_and_print()
        {
            string today = Site.Today;
            // Seeds two stewards and one food_order_details header per UHID and type. The update
            // endpoint writes the session's billing mark on these header rows.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDC-B%'; delete from diet.food_order_details where UHID like 'TDC-B%'; delete from diet.steward_details where EmployeeNo like 'TDC%';" +
                     "insert into diet.steward_details(Name,EmployeeNo) values ('Tdc Steward A','TDC-S1'),('Tdc Steward B','TDC-S2');" +
                     "insert into diet.food_order_details(UHID,Patient_Type,Food_Date,Status) values ('TDC-B1','Attendar Food',@p0,'0'),('TDC-B1','Patient Food',@p0,'0'),('TDC-B2','Attendar Food',@p0,'0')", today);
            // B1 has two priced attender items and one unpriced patient item. B2 has one attender
            // item, so two UHIDs are billed in turn.
            SeedOrder("TDC-B1", "Attendar Food", today, "Dinner", "TDC Meals", 2, "60");
            SeedOrder("TDC-B1", "Attendar Food", today, "Dinner", "TDC Curd", 1, "15");
            SeedOrder("TDC-B1", "Patient Food", today, "Dinner", "TDC Soft Rice", 1, "");
            SeedOrder("TDC-B2", "Attendar Food", today, "Dinner", "TDC Meals", 1, "60");

            // Steward entries pair EmpNo with Name and are narrowed to the two seeded stewards.
            var stewards = Mine(Site.Post("api/Diet/Get_Steward_Details", new { }), "EmpNo");
            Assert.Equal(new[] { "TDC-S1 Tdc Steward A", "TDC-S2 Tdc Steward B" }, stewards.Select(s => s["EmpNo"] + " " + s["Name"]).OrderBy(n => n));

            // Bills all attender lines of one UHID for today's dinner, naming the cashier and the
            // steward to assign.
            object Bill(string uhid) => new { Patient_Type = "Attendar Food", Food_Date = today, Food_Session = "Dinner", UHID = uhid, Billed_By = "cash1", Steward = "Tdc Steward A" };
            Assert.Equal(1, (int)Site.Post("api/Diet/Update_Food_Service_Details", Bill("TDC-B1"))["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/Diet/Update_Food_Service_Details", Bill("TDC-B2"))["ReturnStatus"]);
            // Sorted by UHID, type and item, the rows fall as 0 = B1 Curd, 1 = B1 Meals, 2 = B1
            // Soft Rice (patient), 3 = B2 Meals. The indexes below rely on this order.
            var billed = Site.Query("select UHID,Patient_Type,Status,Bill_No,ifnull(Billed_By,''),ifnull(Assigned_Steward,'') from diet.attender_food_order_details where UHID like 'TDC-B%' order by UHID,Patient_Type,Order_Details").Rows;
            // Each billed attender line moves to Status "2" and records the cashier and the
            // steward.
            Assert.All(new[] { billed[0], billed[1], billed[3] }, r => Assert.Equal(new object[] { "2", "cash1", "Tdc Steward A" }, new[] { r[2], r[4], r[5] }));
            // Both of B1's lines share one bill number, so a bill covers every line of the UHID in
            // that session.
            Assert.Equal(billed[0][3], billed[1][3]);
            Assert.True((int)billed[3][3] > (int)billed[0][3]);                        // the next UHID gets the next bill number
            // The patient line of the same UHID keeps Status "0" and no Billed_By, because billing
            // is limited to the requested type.
            Assert.Equal(new object[] { "Patient Food", "0", "" }, new[] { billed[2][1], billed[2][2], billed[2][4] });
            // only the billed order type is marked billed for the session
            Assert.Equal(new object[] { "Attendar Food:2", "Patient Food:" },
                Site.Query("select concat(Patient_Type,':',ifnull(Dinner_Billing,'')) from diet.food_order_details where UHID='TDC-B1' order by Patient_Type").Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToArray());

            // Returns one print line per billed item. Price is 95% of Food_Price, and Total_Price
            // is that times Qty.
            var lines = Site.Post("api/Diet/Get_Attender_Food_Details_for_Print", new { Patient_Type = "Attendar Food", Food_Date = today, Food_Session = "Dinner", UHID = "TDC-B1" });
            // Worked through: Curd 15 × 0.95 = 14.25, and × 1 comes back as 14. Meals 60 × 0.95 =
            // 57, and × 2 = 114.
            Assert.Equal(new[] { "TDC Curd 1 15 14.25 14", "TDC Meals 2 60 57 114" },
                lines.Select(l => l["Food_Name"] + " " + l["Qty"] + " " + l["Food_Price"] + " " + (double)l["Price"] + " " + (double)l["Total_Price"]).OrderBy(n => n));
            // The header view returns one row per item line, which is 2 for B1, and each repeats
            // the same bill number, cashier, steward and ward.
            var header = Site.Post("api/Diet/Get_Attender_Food_Details_for_Print_New", new { Patient_Type = "Attendar Food", Food_Session = "Dinner", UHID = "TDC-B1" });
            Assert.Equal(2, header.Count());
            Assert.All(header, h => Assert.Equal((billed[0][3].ToString(), "cash1", "Tdc Steward A", "TDC-W1"), ((string)h["Bill_No"], (string)h["Billed_By"], (string)h["Steward"], (string)h["Ward_Details"])));
            var sum = Site.Post("api/Diet/Get_Attender_Food_Details_Sum_Value_for_Print", new { Patient_Type = "Attendar Food", Food_Session = "Dinner", UHID = "TDC-B1" }).Single();
            // Food_Price sums price × qty, 60 × 2 + 15 = 135. Price is 135 × 0.95 = 128.25.
            // Total_Price adds the line totals, 114 + 14 = 128. Total_Price_New is the
            // undiscounted 135.
            Assert.Equal(("135", 128.25, 128.0, 135.0), ((string)sum["Food_Price"], (double)sum["Price"], (double)sum["Total_Price"], (double)sum["Total_Price_New"]));
        }

        static void SeedCredit()
        {
            // Clears bills first, so each credit test starts from exactly these five bills.
            ClearBills();
            // The credit employee insert lists no columns, so the four values must follow the
            // table's column order.
            Site.Sql("delete from diet.credit_employee_details where Employee_No like 'TDC%'; delete from diet.credit_payment_details where Employee_No like 'TDC%';" +
                     "insert into diet.credit_employee_details values ('TDC-E1','Tdc One','Kitchen','900001'),('TDC-E2','Tdc Two','Pharmacy','900002')");
            // E1 has two unpaid credit bills (100 and 50), one credit bill already paid (30), and
            // a cash bill (999). Only the first two should count as owed.
            SeedBill("Pay_Type,Employee_Number,Total_Items,Total_Amount,Is_Credit_Payment_Paid,Bill_Date,Billed_By,Location", "Credit", "TDC-E1", 2, 100, "0", "2031-03-01 09:00:00", "cash1", "TDC-Cafe");
            SeedBill("Pay_Type,Employee_Number,Total_Items,Total_Amount,Is_Credit_Payment_Paid,Bill_Date,Billed_By,Location", "Credit", "TDC-E1", 1, 50, "0", "2031-03-02 09:00:00", "cash1", "TDC-Cafe");
            SeedBill("Pay_Type,Employee_Number,Total_Items,Total_Amount,Is_Credit_Payment_Paid,Bill_Date,Billed_By,Location", "Credit", "TDC-E1", 1, 30, "1", "2031-02-01 09:00:00", "cash1", "TDC-Cafe");
            SeedBill("Pay_Type,Employee_Number,Total_Items,Total_Amount,Is_Credit_Payment_Paid,Bill_Date,Billed_By,Location", "Cash", "TDC-E1", 1, 999, "0", "2031-03-02 10:00:00", "cash1", "TDC-Cafe");
            SeedBill("Pay_Type,Employee_Number,Total_Items,Total_Amount,Is_Credit_Payment_Paid,Bill_Date,Billed_By,Location", "Credit", "TDC-E2", 1, 70, "0", "2031-03-03 09:00:00", "cash1", "TDC-Cafe");
        }

        [Fact]
        public void Employee_credit_outstanding_totals_and_bills()
        {
            SeedCredit();
            // E1's outstanding total is 100 + 50 = 150. The paid credit bill and the cash bill add
            // nothing, and E2 owes its single 70.
            var all = Mine(Site.Post("api/Diet/Get_Credit_Billing_Details", new { }), "Employee_Number");
            Assert.Equal(new[] { "TDC-E1 Tdc One Kitchen 900001 150.00", "TDC-E2 Tdc Two Pharmacy 900002 70.00" },
                all.Select(e => e["Employee_Number"] + " " + e["Employee_Name"] + " " + e["Department"] + " " + e["Mobile_No"] + " " + e["Total_Amount"]).OrderBy(n => n));

            // Lists only E1's unpaid credit bills. The asserted order, 100 before 50, follows the
            // earlier bill first.
            var bills = Site.Post("api/Diet/Get_Particular_Credit_Billing_Details", new { EmpNo = "TDC-E1" });
            Assert.Equal(new[] { "100.00 2 cash1 TDC-Cafe", "50.00 1 cash1 TDC-Cafe" }, bills.Select(b => b["Total_Amount"] + " " + b["Total_Items"] + " " + b["Billed_By"] + " " + b["Location"]));

            // the amount due for payment is what is still unpaid, as in the overview
            var due = Site.Post("api/Diet/Get_Credit_Billing_Details_for_Payment", new { EmpNo = "TDC-E1" }).Single();
            // The payment view names the employee with the same 150 total, and an unknown employee
            // number yields no row at all.
            Assert.Equal(("Tdc One", "150.00"), ((string)due["Employee_Name"], (string)due["Total_Amount"]));
            Assert.Empty(Site.Post("api/Diet/Get_Credit_Billing_Details_for_Payment", new { EmpNo = "TDC-NONE" }));
        }

        [Fact]
        public void Employee_credit_payment_is_recorded()
        {
            SeedCredit();
            // Records a full payment of E1's balance by UPI with a transaction id.
            var paid = Site.Post("api/Diet/Insert_Credit_Payment_Details", new { Employee_Number = "TDC-E1", Employee_Name = "Tdc One", Department = "Kitchen", Total_Amount = "150", Paid_Amount = "150", Billing_User = "cash2", Payment_Mode = "UPI", TransactionID = "TDC-T1" });
            Assert.Equal(1, (int)paid["ReturnStatus"]);
            Assert.Equal(new object[] { "Tdc One", 150m, 150m, "cash2", "UPI", "TDC-T1" },
                Site.Query("select Employee_Name,Total_Amount,Paid_Amount,Billing_User,Payment_Mode,TransactionID from diet.credit_payment_details where Employee_No='TDC-E1'").Rows[0].ItemArray);
            // After the payment, every E1 credit bill reads "1", including the one that was
            // already paid, so the settlement covers all of the employee's credit bills.
            Assert.Equal("1,1,1", Site.Query("select group_concat(Is_Credit_Payment_Paid) from diet.billing_details where Employee_Number='TDC-E1' and Pay_Type='Credit'").Rows[0][0]);
            // With nothing left unpaid, E1's credit bill list is now empty.
            Assert.Empty(Site.Post("api/Diet/Get_Particular_Credit_Billing_Details", new { EmpNo = "TDC-E1" }));

            // bill by bill: only the ticked bills are settled, with the mode and transaction of the first line
            int e2Bill = Convert.ToInt32(Site.Query("select Bill_No from diet.billing_details where Employee_Number='TDC-E2'").Rows[0][0]);
            // A second unpaid credit bill for E2, which gets a larger Bill_No than e2Bill.
            int b1 = SeedBill("Pay_Type,Employee_Number,Total_Amount,Is_Credit_Payment_Paid", "Credit", "TDC-E2", 40, "0");
            var settled = Site.Post("api/Diet/Save_Credit_Billing_Details", new object[] {
                new { Bill_No = b1.ToString(), Credit_Status = true, Credit_Bill_Billing_User = "cash3", Payment_Mode = "Card", Transaction_ID = "TDC-T2" },
                new { Bill_No = e2Bill.ToString(), Credit_Status = false, Credit_Bill_Billing_User = "cash3" } });
            Assert.Equal(1, (int)settled["ReturnStatus"]);
            // Ordered by Bill_No, row 0 is e2Bill and row 1 is b1. The misspelled column names are
            // the table's own.
            var e2 = Site.Query("select Bill_No,Is_Credit_Payment_Paid,ifnull(Credit_Bill_Billing_User,''),ifnull(Credi_Bill_Payment_Mode,''),ifnull(Credit_Bill_Trasaction_ID,'') from diet.billing_details where Employee_Number='TDC-E2' order by Bill_No").Rows;
            // The unticked bill stays unpaid and gets no user, mode or transaction, even though
            // its line named a billing user.
            Assert.Equal(new object[] { "0", "", "", "" }, e2[0].ItemArray.Skip(1).ToArray());
            // The ticked bill is marked paid with the cashier, card mode and transaction from its
            // line.
            Assert.Equal(new object[] { b1, "1", "cash3", "Card", "TDC-T2" }, e2[1].ItemArray);
        }

        [Fact]
        public void Canteen_menu_and_item_price()
        {
            // Two items at the cafe location and one elsewhere, so the menu and the price lookup
            // must both filter by location.
            Site.Sql("delete from diet.food_menu_canteen where Location like 'TDC%';" +
                     "insert into diet.food_menu_canteen(Menu,Price,Location) values ('TDC Dosa',45.50,'TDC-Cafe'),('TDC Coffee',20,'TDC-Cafe'),('TDC Tea',10,'TDC-Other')");
            var menu = Site.Post("api/Diet/Get_Food_Master_Details_for_Canteen", new { Location = "TDC-Cafe" });
            // Only the cafe's items come back, with the price read as a number (45.50 reads as
            // 45.5).
            Assert.Equal(new[] { "TDC Coffee 20", "TDC Dosa 45.5" }, menu.Select(m => m["Food_Name"] + " " + (double)m["Price"]).OrderBy(n => n));

            var price = Site.Post("api/Diet/Get_Price_Details_for_Canteen", new { Food_Name = "TDC Dosa", Location = "TDC-Cafe" }).Single();
            // Food_Price keeps two decimals, "45.50". The dummy value is 45.5 × 0.95 = 43.225,
            // rounded to three places to absorb floating-point noise.
            Assert.Equal(("45.50", 43.225), ((string)price["Food_Price"], Math.Round((double)price["Food_Price_Dummy"], 3)));
            // The same item name at another location has no price row.
            Assert.Empty(Site.Post("api/Diet/Get_Price_Details_for_Canteen", new { Food_Name = "TDC Dosa", Location = "TDC-Other" }));
        }

        /// <summary>
        /// The first line carries the whole bill header plus the first item. The second line
        /// carries only item fields. Total 130 is 100 + 30, and the 200 received leaves a balance
        /// of 70.
        /// </summary>
        static object[] BillLines(string type) => new object[] {
            new { Charge_To = "TDC Guest House", Session = "Lunch", Covers = "2", Bill_Remarks = "TDC " + type, Food_Order_for = "Attender", Ward = "TDC-Ward", Room_No = "TDC-R1", Steward_Name = "Tdc Steward A", Discount = "0",
                  Total_Items = "2", Total_Amount = "130", Payment_Mode = "Cash", Transaction_ID = "", Received_Amount = "200", Balance_Amount = "70", Ordered_By = "cash1", Billed_By_EmpNo = "TDC-1",
                  Pay_Type = "Self", Employee_Number = "", Employee_Name = "", Department = "", Location = "TDC-Cafe", Item_Name = "TDC Meals", Qty = "2", UnitPrice = "50", Sale_Price = "100" },
            new { Item_Name = "TDC Juice", Qty = "1", UnitPrice = "30", Sale_Price = "30", Ordered_By = "cash1" } };

        [Fact]
        public void NCKOT_bill_with_items_and_bill_view()
        {
            ClearBills();
            // Saves the two-line bill as an NCKOT bill, and the reply echoes the payment mode.
            var saved = Site.Post("api/Diet/Save_Billing_Details_for_NCKOT", BillLines("NCKOT"));
            Assert.Equal((1, "Cash"), ((int)saved["ReturnStatus"], (string)saved["Payment_Mode"]));
            // Bill_Id is the Bill_No of the new diet.billing_details row, used by every lookup
            // below.
            string billNo = (string)saved["Bill_Id"];
            var head = Site.Query("select Type,Charge_To,Covers,Total_Amount,Billed_By,Bill_Date from diet.billing_details where Bill_No=@p0", billNo).Rows[0];
            // The header is typed NCKOT, and Billed_By comes from the first line's Ordered_By. The
            // Bill_Date column is compared separately.
            Assert.Equal(new object[] { "NCKOT", "TDC Guest House", 2, 130m, "cash1" }, head.ItemArray.Take(5).ToArray());
            var when = (DateTime)head[5];
            // The reply's Bill_Date is the stored time formatted as day/month/year, 12-hour clock
            // with AM/PM, then the weekday name.
            Assert.Equal(when.ToString("dd/MM/yyyy hh:mm tt") + " " + when.ToString("dddd"), (string)saved["Bill_Date"]);

            var items = Site.Post("api/Diet/Get_Particular_Billing_Details", new { Bill_No = billNo });
            // One row per item, in saved order. Unit_Price has two decimals, Price is 95% of
            // Sale_Price (100 → 95, 30 → 28.5), and each row repeats the bill total 130.00.
            Assert.Equal(new[] { "TDC Meals 2 50.00 95 130.00 Cash", "TDC Juice 1 30.00 28.5 130.00 Cash" },
                items.Select(i => i["Item_Name"] + " " + i["Quantity"] + " " + i["Unit_Price"] + " " + (double)i["Price"] + " " + i["Total_Amount"] + " " + i["Payment_Mode"]));
            Assert.All(items, i => Assert.Equal((billNo, "cash1", "TDC-Cafe"), ((string)i["Bill_No"], (string)i["Billed_By"], (string)i["Location"])));
            Assert.All(items, i => Assert.Matches("^" + when.ToString("dd/MM/yyyy") + @" \d\d:\d\d [AP]M$", (string)i["Bill_Date"])); // formatted, as the bill header
            // Calls Site.SaveIsUndone with the same endpoint and only the header-bearing first
            // line.
            Site.SaveIsUndone("api/Diet/Save_Billing_Details_for_NCKOT", BillLines("NCKOT")[0]);
        }

        [Fact]
        public void Todays_orders_for_barcode_labels()
        {
            string today = Site.Today;
            // Clears only this test's L-prefixed UHIDs, leaving other tests' order rows alone.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TDC-L%'");
            SeedOrder("TDC-L1", "Attendar Food", today, "Lunch", "TDC Meals", 1, "60");
            SeedOrder("TDC-L2", "Attendar Food", today, "Lunch", "TDC Curd", 1, "15");
            SeedOrder("TDC-L2", "Attendar Food", today, "Dinner", "TDC Chapati", 1, "40");
            SeedOrder("TDC-L3", "Patient Food", today, "Lunch", "TDC Soft Rice", 1, "");

            // No date is sent, so the labels are for today's orders. Only attender lunch lines
            // qualify: the dinner line and the patient line are left out.
            var all = Mine(Site.Post("api/Diet/Get_Attender_Food_Details_for_Barcode_Label", new { Patient_Type = "Attendar Food", Food_Session = "Lunch" }), "UHID", "TDC-L");
            Assert.Equal(new[] { "TDC-L1 TDC Meals", "TDC-L2 TDC Curd" }, all.Select(l => l["UHID"] + " " + l["Order_Details"]).OrderBy(n => n));
            // Passing a UHID narrows the labels to that guest's one lunch line.
            var one = Site.Post("api/Diet/Get_Attender_Food_Details_for_Barcode_Label", new { Patient_Type = "Attendar Food", Food_Session = "Lunch", UHID = "TDC-L2" }).Single();
            // Diet_Details carries the order's Diet_Order value, "Normal", as seeded by SeedOrder.
            Assert.Equal(("Tdc Guest", "Normal", "TDC-W1", "301", "Attendar Food"), ((string)one["Name"], (string)one["Diet_Details"], (string)one["Ward_Details"], (string)one["Room"], (string)one["Patient_Type"]));
        }

        [Fact]
        public void KOT_bill_is_created_and_settled()
        {
            ClearBills();
            // The same two-line payload as the NCKOT test, saved here as a KOT bill.
            var saved = Site.Post("api/Diet/Save_Billing_Details_for_KOT", BillLines("KOT"));
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            string billNo = (string)saved["Bill_Id"];
            Assert.Equal(new object[] { "KOT", "TDC-Ward", "TDC-R1", "Tdc Steward A", "Attender", 130m, "Cash" },
                Site.Query("select Type,Ward,Room_No,Steward_Name,Food_Order_for,Total_Amount,Payment_Mode from diet.billing_details where Bill_No=@p0", billNo).Rows[0].ItemArray);
            // Each item becomes one entry row in saved order (by id), with Net_Price taken from
            // Sale_Price and formatted to two decimals.
            Assert.Equal("TDC Meals:2:100.00,TDC Juice:1:30.00", Site.Query("select group_concat(concat(Item_Name,':',Quantity,':',Net_Price) order by id) from diet.billing_entry_details where Bill_No=@p0", billNo).Rows[0][0]);
            // The bill date is the day of saving, so the reply's string ends with today's weekday
            // name.
            Assert.EndsWith(DateTime.Today.ToString("dddd"), (string)saved["Bill_Date"]);
            Site.SaveIsUndone("api/Diet/Save_Billing_Details_for_KOT", BillLines("KOT")[0]);

            // Settling an existing KOT bill replaces its payment mode and amounts, and moves
            // Billed_By and Billed_By_EmpNo to the settling cashier.
            var settled = Site.Post("api/Diet/Save_KOT_Billing_Details", new { Bill_No = billNo, Payment_Mode = "Card", Received_Amount = "130", Balance_Amount = "0", Employee_Name = "Tdc Cashier", EmpNo = "TDC-2" });
            Assert.Equal(1, (int)settled["ReturnStatus"]);
            // The new EmpNo "TDC-2" still starts with TDC, so ClearBills still removes this bill.
            Assert.Equal(new object[] { "Card", 130m, 0m, "Tdc Cashier", "TDC-2" },
                Site.Query("select Payment_Mode,Received_Amount,Balance_Amount,Billed_By,Billed_By_EmpNo from diet.billing_details where Bill_No=@p0", billNo).Rows[0].ItemArray);
        }

        [Fact]
        public void Room_service_bill_list_and_views()
        {
            ClearBills();
            // Each room-service bill records both an order time and a bill time. The list below
            // reports the order time.
            const string cols = "Ward,Room_No,Steward_Name,Food_Order_for,Bill_Date,Order_Time,Order_By_Name,Total_Items,Total_Amount,Pay_Type,Is_Cancel";
            int b1 = SeedBill(cols, "TDC-Ward", "TDC-R1", "Tdc Steward A", "Patient", "2031-04-01 12:30:00", "2031-04-01 12:05:00", "nurse1", 2, 130, "Self", "0");
            int b2 = SeedBill(cols, "TDC-Ward", "TDC-R2", "Tdc Steward B", "Attender", "2031-04-01 13:30:00", "2031-04-01 13:10:00", "nurse2", 1, 40, "Credit", "0");
            // A third bill with Is_Cancel "-1" should not appear in the room-service list.
            SeedBill(cols, "TDC-Ward", "TDC-R3", "Tdc Steward B", "Attender", "2031-04-01 14:30:00", "2031-04-01 14:10:00", "nurse2", 1, 99, "Self", "-1");

            var list = Mine(Site.Post("api/Diet/Get_Billing_Details_for_Room_Service", new { }), "Room_No", "TDC-R");
            // Bill_Date in the list is the order time (minutes :05 and :10, not :30), formatted
            // day-month-year with a 24-hour clock. Billed_By carries Order_By_Name.
            Assert.Equal(new[] { b1 + " TDC-R1 01-04-2031 12:05 nurse1 130.00", b2 + " TDC-R2 01-04-2031 13:10 nurse2 40.00" },
                list.Select(b => b["Bill_No"] + " " + b["Room_No"] + " " + b["Bill_Date"] + " " + b["Billed_By"] + " " + b["Total_Amount"]).OrderBy(n => n));

            var one = Site.Post("api/Diet/Get_Billing_Details_for_Room_Service_for_Individual", new { Bill_No = b2.ToString() }).Single();
            Assert.Equal(("TDC-Ward", "Tdc Steward B", "Attender", "01-04-2031 13:10", "1"), ((string)one["Ward"], (string)one["Steward_Name"], (string)one["Food_Order_for"], (string)one["Bill_Date"], (string)one["Total_Items"]));
            var part = Site.Post("api/Diet/Get_Billing_Details_Particular", new { Bill_No = b2.ToString() }).Single();
            // Ward comes back as "room/ward", and Order_Time uses the same day-month-year,
            // hour:minute format.
            Assert.Equal(("TDC-R2/TDC-Ward", "Credit", "01-04-2031 13:10", "nurse2"), ((string)part["Ward"], (string)part["Pay_Type"], (string)part["Order_Time"], (string)part["Order_By_Name"]));
            var partNew = Site.Post("api/Diet/Get_Billing_Details_Particular_New", new { Bill_No = b1.ToString() }).Single();
            Assert.Equal(("TDC-R1/TDC-Ward", "130.00", "Patient", "nurse1"), ((string)partNew["Ward"], (string)partNew["Total_Amount"], (string)partNew["Food_Order_for"], (string)partNew["Order_By_Name"]));
        }

        [Fact]
        public void Billing_reports_nckot_credit_cancelled_and_pending()
        {
            ClearBills();
            // Two NCKOT bills, one cancelled (-1), and a KOT bill on the same day. Only the
            // uncancelled NCKOT bill should reach the NCKOT report.
            int n1 = SeedBill("Type,Bill_Date,Charge_To,Covers,Total_Amount,Billed_By,Bill_Remarks,Is_Cancel", "NCKOT", "2031-05-06 13:15:00", "TDC Guest House", 3, 0, "cash1", "TDC visit", "0");
            SeedBill("Type,Bill_Date,Charge_To,Covers,Total_Amount,Billed_By,Bill_Remarks,Is_Cancel", "NCKOT", "2031-05-06 14:15:00", "TDC Guest House", 1, 0, "cash1", "TDC void", "-1");
            SeedBill("Type,Bill_Date,Charge_To,Covers,Total_Amount,Billed_By,Bill_Remarks,Is_Cancel", "KOT", "2031-05-06 15:15:00", "TDC Guest House", 1, 50, "cash1", "TDC kot", "0");
            int c1 = SeedBill("Type,Bill_Date,Pay_Type,Employee_Number,Employee_Name,Department,Total_Amount", "KOT", "2031-05-07 09:00:00", "Credit", "TDC-R1", "Tdc Credit", "Kitchen", 70);
            // The "-1" bill with a canceller and a remark feeds the cancelled report. The "1" bill
            // below is a cancellation still pending.
            int x1 = SeedBill("Ward,Room_No,Total_Items,Total_Amount,Pay_Type,Order_By_Name,Order_Time,Is_Cancel,Canceled_By,Canceled_Remarks", "TDC-Ward", "TDC-R9", 1, 80, "Self", "nurse1", "2031-05-08 10:00:00", "-1", "mgr1", "wrong room");
            int p1 = SeedBill("Ward,Room_No,Total_Items,Total_Amount,Pay_Type,Order_By_Name,Order_Time,Is_Cancel,Canceled_By,Canceled_Remarks", "TDC-Ward", "TDC-R8", 1, 60, "Self", "nurse2", "2031-05-08 11:00:00", "1", "nurse2", "not taken");
            // Two entry lines on the NCKOT bill and one on the credit bill. All are stamped TDC-X
            // so ClearBills removes them.
            Site.Sql("insert into diet.billing_entry_details(Item_Name,Quantity,Bill_No,Bill_Date,Billed_By,Billed_By_EmpNo,Pay_Type,Total_Amount) values" +
                     "('TDC Tea',3,@p0,'2031-05-06 13:15:00','cash1','TDC-X','NC',0),('TDC Snack',2,@p0,'2031-05-06 13:15:00','cash1','TDC-X','NC',0),('TDC Meals',1,@p1,'2031-05-07 09:00:00','cash1','TDC-X','Credit',70)", n1, c1);

            // The report covers bills within the date range, narrowed by Charge_To to this test's
            // guest house.
            var nckot = Mine(Site.Post("api/Diet/Get_Billing_Details_for_NCKOT", new { FromDate = "2031-05-06", ToDate = "2031-05-07" }), "Charge_To");
            var row = nckot.Single();
            // Item_Name joins "item-qty" pairs with commas in no set order. Sorting them
            // descending puts "TDC Tea-3" before "TDC Snack-2" whatever order the server returns.
            Assert.Equal((n1.ToString(), "06/05/2031", "13:15:00", "3", "TDC Tea-3,TDC Snack-2", "TDC visit"),
                ((string)row["Bill_No"], (string)row["Bill_Date"], (string)row["Time_of_Service"], (string)row["Covers"], string.Join(",", ((string)row["Item_Name"]).Split(',').OrderByDescending(s => s)), (string)row["Bill_Remarks"]));

            // The credit report looks bills up by employee number and returns one row per entry
            // line: the single Meals line of bill c1.
            var credit = Site.Post("api/Diet/Get_Credit_Billing_Details_for_Report", new { EmpNo = "TDC-R1" }).Single();
            Assert.Equal(("TDC Meals", "1", c1.ToString(), "TDC-R1", "Tdc Credit", "Kitchen", "70.00"),
                ((string)credit["Item_Name"], (string)credit["Quantity"], (string)credit["Bill_No"], (string)credit["EmpNo"], (string)credit["EmpName"], (string)credit["Department"], (string)credit["Total_Amount"]));

            // Bills without a Room_No are dropped by Mine, so of the seeded bills only the
            // cancelled TDC-R9 bill remains.
            var cancelled = Mine(Site.Post("api/Diet/Get_Cancelled_Report", new { }), "Room_No", "TDC-R").Single();
            Assert.Equal((x1.ToString(), "mgr1", "wrong room"), ((string)cancelled["Bill_No"], (string)cancelled["Cancelled_By"], (string)cancelled["Cancelled_Remarks"]));
            // The pending list holds the Is_Cancel "1" bill, with its remark and a two-decimal
            // amount.
            var pending = Mine(Site.Post("api/Diet/Get_Billing_Cancellation_Pending_Details", new { }), "Room_No", "TDC-R").Single();
            Assert.Equal((p1.ToString(), "1", "not taken", "60.00"), ((string)pending["Bill_No"], (string)pending["IS_Cancel"], (string)pending["Cancelled_Remarks"], (string)pending["Total_Amount"]));
        }

        [Fact]
        public void Night_audit_sales_of_a_day()
        {
            ClearBills();
            const string cols = "Type,Bill_Date,Total_Amount,Is_Cancel";
            // Five bills on one day and one on the next. One has a null Type, one is NCKOT, and
            // one is cancelled (-1).
            SeedBill(cols, "KOT", "2031-07-19 09:00:00", 100, "0");
            SeedBill(cols, "KOT", "2031-07-19 21:00:00", 50, "0");
            SeedBill(cols, null, "2031-07-19 12:00:00", 30, "0");
            SeedBill(cols, "NCKOT", "2031-07-19 13:00:00", 40, "0");
            SeedBill(cols, "KOT", "2031-07-19 14:00:00", 70, "-1");
            SeedBill(cols, "KOT", "2031-07-20 09:00:00", 500, "0");

            var day = Site.Post("api/Diet/Get_Night_Audit_Report_Details", new { FromDate = "2031-07-19" }).Single();
            // Total 180 equals 100 + 50 + 30, so the NCKOT, cancelled and next-day bills are left
            // out of the day's total. The date comes back as day-month-year.
            Assert.Equal(("19-07-2031", "150.00", "180.00"), ((string)day["Bill_Date"], (string)day["BreakFast"], (string)day["Total_Amount"]));
            // A day with no bills gives an empty report rather than a zero row.
            Assert.Empty(Site.Post("api/Diet/Get_Night_Audit_Report_Details", new { FromDate = "2031-07-21" }));
        }
    }
}
