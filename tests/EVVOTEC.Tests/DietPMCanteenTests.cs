/*
 * Exercises the DietPM canteen and cafe endpoints against a live database. Each test seeds rows
 * straight into the diet tables, calls an api/DietPM route through Site.Post, and checks both the
 * JSON answer and the rows the call wrote. Test rows carry a 'TPE' prefix in Billed_By,
 * Employee_No, Location or UHID. That lets each test first delete its own leftovers, then narrow
 * endpoint results that span the whole table down to its own rows. Bill seeds a billing_details
 * header and returns its generated Bill_No, which the later inserts, posts and assertions key on;
 * Only then picks that one bill out of a list response.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Canteen/cafe billing of the DietPM controller (credit, menu, KOT/NCKOT bills, room service, reports).
    public class DietPMCanteenTests
    {
        /// <summary>
        /// Bill lines are deleted before headers because the subquery finds lines through their TPE
        /// header's Bill_No. If the headers went first, lines billed by someone else but attached
        /// to a TPE bill would be left behind.
        /// </summary>
        const string Clean = "delete from diet.billing_entry_details where Billed_By like 'TPE%' or Bill_No in (select Bill_No from diet.billing_details where Billed_By like 'TPE%');" +
                             "delete from diet.billing_details where Billed_By like 'TPE%';";

        // Seeds one bill header (Billed_By 'TPE-...') and returns its Bill_No.
        static string Bill(string columns, params object[] values)
        {
            // Gives one placeholder per value in order, so the column list and the values must
            // line up one to one; for example, three values give "@p0,@p1,@p2".
            string marks = string.Join(",", values.Select((v, i) => "@p" + i));
            // last_insert_id() runs in the same batch, so it reads the key generated by this
            // insert. The key is returned as a string so it compares directly with
            // (string)b["Bill_No"] in responses.
            return Site.Query("insert into diet.billing_details (" + columns + ") values (" + marks + "); select last_insert_id()", values).Rows[0][0].ToString();
        }

        /// <summary>
        /// Single fails the test unless exactly one entry carries this Bill_No, so the lookup also
        /// checks that the endpoint lists the bill only once.
        /// </summary>
        static JToken Only(JToken list, string billNo) { return list.Single(b => (string)b["Bill_No"] == billNo); }

        [Fact]
        public void Canteen_employee_credit_settlement()
        {
            // Employee rows are inserted without a column list, so the four values must follow the
            // table's own column order.
            Site.Sql(Clean + "delete from diet.credit_employee_details where Employee_No like 'TPE%'; delete from diet.credit_payment_details where Employee_No like 'TPE%';" +
                     "insert into diet.credit_employee_details values ('TPE-E1','Asha','Nursing','900'),('TPE-E2','Ravi','Lab','901');");
            // Is_Credit_Payment_Paid is '0' for an unpaid bill and '1' for a paid one. The five
            // bills below give TPE-E1 two unpaid credit bills (100 and 50), a paid credit bill
            // (30) and a Self bill (20), and give TPE-E2 one unpaid credit bill (70).
            const string cols = "Billed_By,Pay_Type,Employee_Number,Total_Amount,Total_Items,Is_Credit_Payment_Paid,Location,Bill_Date";
            string a = Bill(cols, "TPE-C", "Credit", "TPE-E1", 100, 2, "0", "Canteen", DateTime.Now);
            string b = Bill(cols, "TPE-C", "Credit", "TPE-E1", 50, 1, "0", "Canteen", DateTime.Now);
            Bill(cols, "TPE-C", "Credit", "TPE-E1", 30, 1, "1", "Canteen", DateTime.Now);
            Bill(cols, "TPE-C", "Self", "TPE-E1", 20, 1, "0", "Canteen", DateTime.Now);
            string d = Bill(cols, "TPE-C", "Credit", "TPE-E2", 70, 1, "0", "Canteen", DateTime.Now);

            // The summary covers every employee in the table, so it is filtered to TPE numbers.
            // E1's expected 150 is 100 + 50, which shows that the paid 30 and the Self 20 are both
            // left out.
            var all = Site.Post("api/DietPM/Get_Credit_Billing_Details", new { }).Where(e => ((string)e["Employee_Number"]).StartsWith("TPE")).ToList();
            Assert.Equal(150m, Site.Dec(all.Single(e => (string)e["Employee_Number"] == "TPE-E1")["Total_Amount"]));
            Assert.Equal(70m, Site.Dec(all.Single(e => (string)e["Employee_Number"] == "TPE-E2")["Total_Amount"]));

            var unpaid = Site.Post("api/DietPM/Get_Particular_Credit_Billing_Details", new { EmpNo = "TPE-E1" });
            // Only the two unpaid credit bills come back. Ordering both sides by Bill_No makes the
            // comparison independent of the endpoint's row order.
            Assert.Equal(new[] { a, b }, unpaid.Select(x => (string)x["Bill_No"]).OrderBy(x => x));
            // amount due counts unpaid credit bills only
            Assert.Equal(150m, Site.Dec(Site.Post("api/DietPM/Get_Credit_Billing_Details_for_Payment", new { EmpNo = "TPE-E1" })[0]["Total_Amount"]));

            // only the ticked bill is settled
            var saved = Site.Post("api/DietPM/Save_Credit_Billing_Details", new[] {
                new { Bill_No = a, Credit_Status = true, Credit_Bill_Billing_User = "TPE-Cashier", Payment_Mode = "UPI", Transaction_ID = "TX-1" },
                new { Bill_No = b, Credit_Status = false, Credit_Bill_Billing_User = "TPE-Cashier", Payment_Mode = (string)null, Transaction_ID = (string)null } });
            // A ReturnStatus of 1 is the success value the save endpoints report; the empty-save
            // case elsewhere reports 0.
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            // The assertions treat row 0 as bill a and row 1 as bill b, so the order by Bill_No
            // must keep a, the earlier insert, first.
            var rows = Site.Query("select Bill_No,Is_Credit_Payment_Paid,Credi_Bill_Payment_Mode,Credit_Bill_Trasaction_ID,Credit_Bill_Billing_User from diet.billing_details where Bill_No in (@p0,@p1) order by Bill_No", a, b);
            // Skip(1) drops Bill_No, so the ticked bill must now hold the paid flag, payment mode,
            // transaction id and cashier sent for it.
            Assert.Equal(new object[] { "1", "UPI", "TX-1", "TPE-Cashier" }, rows.Rows[0].ItemArray.Skip(1));
            // The unticked bill keeps '0', so Credit_Status false leaves a bill unpaid rather than
            // writing empty payment details over it.
            Assert.Equal("0", rows.Rows[1]["Is_Credit_Payment_Paid"]);
            // After settling a, the amount due falls from 150 to 50, which is b alone.
            Assert.Equal(50m, Site.Dec(Site.Post("api/DietPM/Get_Credit_Billing_Details_for_Payment", new { EmpNo = "TPE-E1" })[0]["Total_Amount"]));

            // Paying by employee needs no bill numbers: the whole 70 owed by TPE-E2 is paid in one
            // payment row.
            var paid = Site.Post("api/DietPM/Insert_Credit_Payment_Details", new { Employee_Number = "TPE-E2", Employee_Name = "Ravi", Department = "Lab", Total_Amount = "70", Paid_Amount = "70", Billing_User = "TPE-Cashier", Payment_Mode = "Cash", TransactionID = "TX-2" });
            Assert.Equal(1, (int)paid["ReturnStatus"]);
            // A non-null Paid_Time shows that the endpoint stamps the time of the payment row
            // itself.
            Assert.Equal(70m, Convert.ToDecimal(Site.Query("select Paid_Amount from diet.credit_payment_details where Employee_No='TPE-E2' and Paid_Time is not null").Rows[0][0]));
            // The payment also flags TPE-E2's unpaid credit bill d as paid, so the next line finds
            // nothing left open.
            Assert.Equal("1", Site.Query("select Is_Credit_Payment_Paid from diet.billing_details where Bill_No=@p0", d).Rows[0][0]);
            Assert.Empty(Site.Post("api/DietPM/Get_Particular_Credit_Billing_Details", new { EmpNo = "TPE-E2" }));
        }

        [Fact]
        public void Canteen_menu_and_price_lookup()
        {
            // Tea and Coffee belong to TPE-Cafe, while Juice exists only at TPE-Other; that pair
            // of locations drives the filter checks below.
            Site.Sql("delete from diet.food_menu_canteen where Location like 'TPE%';" +
                     "insert into diet.food_menu_canteen (Menu,Price,Location) values ('Tea',12.50,'TPE-Cafe'),('Coffee',20,'TPE-Cafe'),('Juice',30,'TPE-Other');");
            var menu = Site.Post("api/DietPM/Get_Food_Master_Details_for_Canteen", new { Location = "TPE-Cafe" });
            // Prices are printed with the invariant culture, so the stored 12.50 appears as "12.5"
            // whatever the machine's locale. Sorting makes the order of the menu irrelevant.
            Assert.Equal(new[] { "Coffee:20", "Tea:12.5" }, menu.Select(m => (string)m["Food_Name"] + ":" + ((double)m["Price"]).ToString(CultureInfo.InvariantCulture)).OrderBy(x => x));

            // a decimal price gives its price less 5%
            var price = Site.Post("api/DietPM/Get_Price_Details_for_Canteen", new { Food_Name = "Tea", Location = "TPE-Cafe" }).Single();
            // Food_Price is the menu price unchanged.
            Assert.Equal(12.5m, Site.Dec(price["Food_Price"]));
            // 12.5 × 0.95 = 11.875, compared to three decimal places to absorb floating-point
            // error.
            Assert.Equal(11.875, (double)price["Food_Price_Dummy"], 3);
            // Juice is on a menu, but not at TPE-Cafe, so the lookup by name and location returns
            // an empty list.
            Assert.Empty(Site.Post("api/DietPM/Get_Price_Details_for_Canteen", new { Food_Name = "Juice", Location = "TPE-Cafe" }));
        }

        [Fact]
        public void Canteen_bill_detail_reprint()
        {
            Site.Sql(Clean);
            // The header needs only Billed_By (for cleanup) and Total_Amount; the reprint reads
            // its data from the line items.
            string bill = Bill("Billed_By,Total_Amount", "TPE-R", 150);
            Site.Sql("insert into diet.billing_entry_details (Item_Name,Quantity,Unit_Price,Net_Price,Total_Amount,Pay_Type,Payment_Mode,Bill_No,Bill_Date,Billed_By,Location) values " +
                     "('Tea',2,25,50,150,'Self','Cash',@p0,'2026-12-07 13:05:00','TPE-R','Cafe'),('Dosa',1,100,100,150,'Self','Cash',@p0,'2026-12-07 13:05:00','TPE-R','Cafe')", bill);
            var lines = Site.Post("api/DietPM/Get_Particular_Billing_Details", new { Bill_No = bill });
            // The reported Price is each line's Net_Price less 5%: 100 gives 95 and 50 gives 47.5.
            // Unit_Price and the bill total are not the base.
            Assert.Equal(new[] { "Dosa:95", "Tea:47.5" }, lines.Select(l => (string)l["Item_Name"] + ":" + ((double)l["Price"]).ToString(CultureInfo.InvariantCulture)).OrderBy(x => x));
            // The stored 13:05 comes back day first with a 12-hour clock, as 01:05 PM, on every
            // line.
            Assert.All(lines, l => Assert.Equal("07/12/2026 01:05 PM", (string)l["Bill_Date"]));
            // A Bill_No that no bill has returns an empty list rather than an error.
            Assert.Empty(Site.Post("api/DietPM/Get_Particular_Billing_Details", new { Bill_No = "-7" }));
        }

        [Fact]
        public void Attender_food_barcode_labels()
        {
            // U1 and U2 are today's lunch orders. U3 is yesterday's lunch order and U4 is today's
            // dinner order, so they test the date and session filters.
            Site.Sql("delete from diet.attender_food_order_details where UHID like 'TPE%';" +
                     "insert into diet.attender_food_order_details (UHID,Name,Diet_Order,Ward_Details,Room,Patient_Type,Order_Details,Food_Date,Session) values " +
                     "('TPE-U1','Anu','Soft','W1','101','TPE-Attender','Idli',CURDATE(),'TPE-Lunch'),('TPE-U2','Bala','Normal','W2','202','TPE-Attender','Rice',CURDATE(),'TPE-Lunch')," +
                     "('TPE-U3','Chitra','Normal','W2','203','TPE-Attender','Rice',CURDATE() - INTERVAL 1 DAY,'TPE-Lunch'),('TPE-U4','Dev','Normal','W2','204','TPE-Attender','Tea',CURDATE(),'TPE-Dinner');");
            var all = Site.Post("api/DietPM/Get_Attender_Food_Details_for_Barcode_Label", new { Patient_Type = "TPE-Attender", Food_Session = "TPE-Lunch", UHID = "" });
            // An empty UHID means no patient filter, so both of today's lunch orders come back,
            // and only those.
            Assert.Equal(new[] { "TPE-U1", "TPE-U2" }, all.Select(l => (string)l["UHID"]).OrderBy(x => x));
            var one = Site.Post("api/DietPM/Get_Attender_Food_Details_for_Barcode_Label", new { Patient_Type = "TPE-Attender", Food_Session = "TPE-Lunch", UHID = "TPE-U1" }).Single();
            // Diet_Order surfaces in the response as Diet_Details; the other fields keep their
            // column names.
            Assert.Equal(new[] { "Anu", "Soft", "W1", "101", "Idli" }, new[] { "Name", "Diet_Details", "Ward_Details", "Room", "Order_Details" }.Select(f => (string)one[f]));
        }

        /// <summary>
        /// Builds a follow-on bill line. In the save requests only the first element carries the
        /// header fields, and later elements carry item fields plus Ordered_By.
        /// </summary>
        static object Item(string name, string qty, string unit, string sale) { return new { Item_Name = name, Qty = qty, UnitPrice = unit, Sale_Price = sale, Ordered_By = "TPE-Cashier" }; }

        [Fact]
        public void NCKOT_billing()
        {
            Site.Sql(Clean);
            // The first element is both the bill header and its first item (Tea, 2 × 25 = 50);
            // together with Dosa 100, the total is 150.
            var first = new { Charge_To = "TPE-Admin", Session = "Lunch", Covers = "3", Bill_Remarks = "Meeting", Total_Items = "2", Total_Amount = "150", Payment_Mode = "NC", Received_Amount = "0", Balance_Amount = "0",
                      Ordered_By = "TPE-Cashier", Billed_By_EmpNo = "TPE-1", Pay_Type = "NC", Location = "Cafe", Item_Name = "Tea", Qty = "2", UnitPrice = "25", Sale_Price = "50" };
            var res = Site.Post("api/DietPM/Save_Billing_Details_for_NCKOT", new object[] { first, Item("Dosa", "1", "100", "100") });
            Assert.Equal(1, (int)res["ReturnStatus"]);
            Assert.Equal("NC", (string)res["Payment_Mode"]);
            // The response date has the form dd/MM/yyyy hh:mm AM|PM followed by the weekday name,
            // so the pattern checks the shape only, not the current time.
            Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d (AM|PM) [A-Z][a-z]+day$", (string)res["Bill_Date"]);
            var head = Site.Query("select Type,Charge_To,Covers,Total_Amount from diet.billing_details where Bill_No=@p0", (string)res["Bill_Id"]).Rows[0];
            // Type is not sent but is stored as NCKOT, so the endpoint sets it. Covers arrives as
            // the text "3" and reads back as the integer 3.
            Assert.Equal(new object[] { "NCKOT", "TPE-Admin", 3, 150m }, head.ItemArray);
            // Both lines are stored under Location 'Cafe' although the Dosa element sends no
            // Location, so each line takes the header's location.
            Assert.Equal(2, Site.Query("select * from diet.billing_entry_details where Bill_No=@p0 and Location='Cafe'", (string)res["Bill_Id"]).Rows.Count);
            // The same header-and-item object is passed alone to Site.SaveIsUndone after the main
            // save has been checked.
            Site.SaveIsUndone("api/DietPM/Save_Billing_Details_for_NCKOT", first);
        }

        [Fact]
        public void Cafe_KOT_billing()
        {
            Site.Sql(Clean);
            // Unlike the NCKOT request, this header also carries room-service fields (Ward,
            // Room_No, Steward_Name, Food_Order_for) and a cash tender of 200 against 150 with 50
            // back.
            var first = new { Charge_To = "TPE-Guest", Session = "Lunch", Covers = "2", Food_Order_for = "Patient", Ward = "TPE-W1", Room_No = "TPE-101", Steward_Name = "Steward", Discount = "0",
                      Total_Items = "2", Total_Amount = "150", Payment_Mode = "Cash", Received_Amount = "200", Balance_Amount = "50", Ordered_By = "TPE-Cashier", Billed_By_EmpNo = "TPE-1",
                      Pay_Type = "Self", Location = "Cafe", Item_Name = "Tea", Qty = "2", UnitPrice = "25", Sale_Price = "50" };
            var res = Site.Post("api/DietPM/Save_Billing_Details_for_KOT", new object[] { first, Item("Dosa", "1", "100", "100") });
            Assert.Equal(1, (int)res["ReturnStatus"]);
            Assert.Equal("Cash", (string)res["Payment_Mode"]);
            Assert.False(string.IsNullOrEmpty((string)res["Bill_Date"]));
            // The Order_Time is not null filter makes the row lookup itself check that the
            // endpoint stamps the order time.
            var head = Site.Query("select Type,Room_No,Order_By_Name,Total_Amount,Location from diet.billing_details where Bill_No=@p0 and Order_Time is not null", (string)res["Bill_Id"]).Rows[0];
            // Type KOT is set by the endpoint, and Order_By_Name takes the Ordered_By value sent.
            Assert.Equal(new object[] { "KOT", "TPE-101", "TPE-Cashier", 150m, "Cafe" }, head.ItemArray);
            var items = Site.Query("select Item_Name,Quantity,Net_Price from diet.billing_entry_details where Bill_No=@p0 order by Item_Name", (string)res["Bill_Id"]);
            // Rows are ordered by Item_Name, so Dosa comes first. Each Net_Price equals that
            // line's Sale_Price, not quantity × unit price recomputed.
            Assert.Equal(new object[] { "Dosa", 1, 100m }, items.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Tea", 2, 50m }, items.Rows[1].ItemArray);
            Site.SaveIsUndone("api/DietPM/Save_Billing_Details_for_KOT", first);
        }

        [Fact]
        public void Room_service_bills_list_view_settle()
        {
            Site.Sql(Clean);
            const string cols = "Billed_By,Ward,Room_No,Steward_Name,Food_Order_for,Order_Time,Order_By_Name,Total_Items,Total_Amount,Pay_Type,Bill_Date,Is_Cancel";
            // Bill_Date is DateTime.Now while Order_Time is fixed, so the list dates below can
            // show which of the two the endpoint reports.
            string b1 = Bill(cols, "TPE-S", "TPE-W1", "101", "Steward", "Patient", new DateTime(2026, 12, 7, 9, 30, 0), "TPE-Nurse", 2, 150, "Self", DateTime.Now, "0");
            string b2 = Bill(cols, "TPE-S", "TPE-W2", "202", "Steward", "Attender", new DateTime(2026, 12, 7, 10, 0, 0), "TPE-Nurse", 1, 60, "Self", DateTime.Now, "0");
            // An Is_Cancel of '-1' marks a cancelled bill; this one must vanish from every
            // room-service view.
            string gone = Bill(cols, "TPE-S", "TPE-W2", "203", "Steward", "Attender", new DateTime(2026, 12, 7, 10, 0, 0), "TPE-Nurse", 1, 60, "Self", DateTime.Now, "-1");

            var list = Site.Post("api/DietPM/Get_Billing_Details_for_Room_Service", new { });
            // The list shows the fixed 09:30 Order_Time, not the current Bill_Date, formatted as
            // dd-MM-yyyy HH:mm.
            Assert.Equal("07-12-2026 09:30", (string)Only(list, b1)["Bill_Date"]);
            Assert.Equal("202", (string)Only(list, b2)["Room_No"]);
            Assert.DoesNotContain(list, b => (string)b["Bill_No"] == gone);

            var one = Site.Post("api/DietPM/Get_Billing_Details_for_Room_Service_for_Individual", new { Bill_No = b2 }).Single();
            // Billed_By here carries Order_By_Name (TPE-Nurse), not the header's own Billed_By
            // (TPE-S).
            Assert.Equal(new[] { "TPE-W2", "Attender", "TPE-Nurse", "07-12-2026 10:00" }, new[] { "Ward", "Food_Order_for", "Billed_By", "Bill_Date" }.Select(f => (string)one[f]));
            var view = Site.Post("api/DietPM/Get_Billing_Details_Particular", new { Bill_No = b1 }).Single();
            // The view joins Room_No and Ward with a slash into the Ward field: "101" and "TPE-W1"
            // give "101/TPE-W1".
            Assert.Equal("101/TPE-W1", (string)view["Ward"]);
            Assert.Equal(150m, Site.Dec(Site.Post("api/DietPM/Get_Billing_Details_Particular_New", new { Bill_No = b1 }).Single()["Total_Amount"]));
            Assert.Empty(Site.Post("api/DietPM/Get_Billing_Details_Particular_New", new { Bill_No = gone }));

            // Settling overwrites Billed_By with Employee_Name and Billed_By_EmpNo with EmpNo, and
            // fills in the payment fields, as the row read back shows.
            var settled = Site.Post("api/DietPM/Save_KOT_Billing_Details", new { Bill_No = b1, Payment_Mode = "Card", Received_Amount = "150", Balance_Amount = "0", Employee_Name = "TPE-Cashier", EmpNo = "TPE-9" });
            Assert.Equal(1, (int)settled["ReturnStatus"]);
            var row = Site.Query("select Payment_Mode,Received_Amount,Billed_By,Billed_By_EmpNo from diet.billing_details where Bill_No=@p0", b1).Rows[0];
            Assert.Equal(new object[] { "Card", 150m, "TPE-Cashier", "TPE-9" }, row.ItemArray);
        }

        [Fact]
        public void Diet_billing_reports_NCKOT_credit_night_audit()
        {
            Site.Sql(Clean);
            var day = new DateTime(2031, 3, 14, 13, 0, 0); // a day only these tests bill on
            const string cols = "Billed_By,Type,Charge_To,Covers,Total_Amount,Bill_Date,Is_Cancel,Pay_Type,Employee_Number,Employee_Name,Department";
            // The four bills are an NCKOT of 80, a live KOT of 200, a canteen credit bill of 100
            // with no Type, and a cancelled ('-1') KOT of 500.
            string nc = Bill(cols, "TPE-A", "NCKOT", "TPE-Board", 4, 80, day, "0", "NC", null, null, null);
            Bill(cols, "TPE-A", "KOT", "Guest", 1, 200, day, "0", "Self", null, null, null);
            string credit = Bill(cols, "TPE-A", null, "Canteen", 1, 100, day, "0", "Credit", "TPE-E9", "Meena", "Pharmacy");
            Bill(cols, "TPE-A", "KOT", "Guest", 1, 500, day, "-1", "Self", null, null, null);
            // The lines are bound to @p0, @p1 and @p2 by position: the NC bill, the credit bill
            // and the shared day.
            Site.Sql("insert into diet.billing_entry_details (Item_Name,Quantity,Net_Price,Total_Amount,Pay_Type,Bill_No,Bill_Date,Billed_By) values " +
                     "('Tea',2,50,80,'NC',@p0,@p2,'TPE-A'),('Cake',1,30,80,'NC',@p0,@p2,'TPE-A'),('Meals',1,100,100,'Credit',@p1,@p2,'TPE-A')", nc, credit, day);

            var ncList = Site.Post("api/DietPM/Get_Billing_Details_for_NCKOT", new { FromDate = "2031-03-14", ToDate = "2031-03-14" }).Single(b => (string)b["Charge_To"] == "TPE-Board");
            // Bill_Date and Time_of_Service split the single stored timestamp into a day-first
            // date and a 24-hour time; Covers comes back as text.
            Assert.Equal(new[] { nc, "14/03/2031", "13:00:00", "4" }, new[] { "Bill_No", "Bill_Date", "Time_of_Service", "Covers" }.Select(f => (string)ncList[f]));
            // Item_Name joins "name-qty" pairs with commas, and the join order is not fixed, so
            // the parts are sorted before comparing.
            Assert.Equal(new[] { "Cake-1", "Tea-2" }, ((string)ncList["Item_Name"]).Split(',').OrderBy(x => x));

            var cr = Site.Post("api/DietPM/Get_Credit_Billing_Details_for_Report", new { EmpNo = "TPE-E9" }).Single();
            // The report lists each line of the employee's credit bills, with the name and
            // department from the header.
            Assert.Equal(new[] { "Meals", "1", credit, "Meena", "Pharmacy" }, new[] { "Item_Name", "Quantity", "Bill_No", "EmpName", "Department" }.Select(f => (string)cr[f]));

            // cafe = KOT sales; total = canteen + cafe; cancelled and non-charge bills left out
            var audit = Site.Post("api/DietPM/Get_Night_Audit_Report_Details", new { FromDate = "2031-03-14" }).Single();
            // BreakFast holds only the live KOT's 200; the cancelled 500 KOT is not added.
            Assert.Equal(200m, Site.Dec(audit["BreakFast"]));
            // 300 is the 100 canteen credit bill plus the 200 KOT; the 80 NCKOT is not counted.
            Assert.Equal(300m, Site.Dec(audit["Total_Amount"]));
        }

        [Fact]
        public void Diet_bill_cancellations_pending_and_cancelled()
        {
            Site.Sql(Clean);
            const string cols = "Billed_By,Room_No,Ward,Order_Time,Is_Cancel,Total_Items,Total_Amount,Pay_Type,Canceled_By,Canceled_Remarks,Canceled_Time";
            // Is_Cancel '1' marks a requested cancellation still pending, and '-1' marks one that
            // is completed.
            string pending = Bill(cols, "TPE-X", "301", "W3", DateTime.Now, "1", 1, 40, "Self", "TPE-Nurse", "Wrong room", DateTime.Now);
            // This bill has no Room_No or Ward, and it is left out of the pending list below even
            // though its Is_Cancel is '1'.
            string counter = Bill(cols, "TPE-X", null, null, DateTime.Now, "1", 1, 40, "Self", "TPE-Nurse", "Dup", DateTime.Now);
            string done = Bill(cols, "TPE-X", "302", "W3", DateTime.Now, "-1", 2, 90, "Self", "TPE-Nurse", "Not needed", DateTime.Now);

            var pend = Site.Post("api/DietPM/Get_Billing_Cancellation_Pending_Details", new { });
            // Canceled_Remarks comes back under the name Cancelled_Remarks, and Is_Cancel under
            // IS_Cancel.
            Assert.Equal("Wrong room", (string)Only(pend, pending)["Cancelled_Remarks"]);
            Assert.Equal("1", (string)Only(pend, pending)["IS_Cancel"]);
            Assert.DoesNotContain(pend, b => (string)b["Bill_No"] == counter || (string)b["Bill_No"] == done);

            var cancelled = Site.Post("api/DietPM/Get_Cancelled_Report", new { });
            Assert.Equal(new[] { "TPE-Nurse", "Not needed" }, new[] { "Cancelled_By", "Cancelled_Remarks" }.Select(f => (string)Only(cancelled, done)[f]));
            // The cancelled report holds only completed ('-1') cancellations, not pending ones.
            Assert.DoesNotContain(cancelled, b => (string)b["Bill_No"] == pending);
        }
    }
}
