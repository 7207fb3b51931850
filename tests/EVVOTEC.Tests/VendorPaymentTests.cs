/*
 * Tests the vendor invoice approval flow, in which Status rises one step per level: 0 registered,
 * 1 checked, 2 verified, 3 approved. Invoices are registered through the API, their ids looked up
 * by vendor name with Id, then moved up a level at a time. The second test seeds rows already at
 * level 2 so that the third level can be tried on its own. Each level records who acted and when,
 * and the dates read back as dd/MM/yyyy.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License vendor payment: invoices registered and approved in three levels (his_db.vendor_payment_details);
    // every seeded vendor name starts with T17P.
    public class VendorPaymentTests
    {
        /// <summary>
        /// Rows[0] takes the first match, so vendor names must be unique among the seeded rows,
        /// which each test's opening delete ensures.
        /// </summary>
        static string Id(string vendor) => Site.Query("select id from his_db.vendor_payment_details where Vendor_Name=@p0", vendor).Rows[0][0].ToString();

        [Fact]
        public void Vendor_payment_register_invoice_and_approve_in_levels()
        {
            Site.Sql("delete from his_db.vendor_payment_details where Vendor_Name like 'T17P%'");
            // ReturnStatus 1 is the success reply of every write route in this class.
            foreach (var v in new[] { "T17P Acme", "T17P Bolt" })
                Assert.Equal(1, (int)Site.Post("api/License/Insert_Vendor_Payment_Details", new { Vendor_Name = v, Invoice_No = v + "-INV", Invoice_Date = "2024-02-10", Description = "Gloves", Document_Path = "docs/" + v + ".pdf", Registered_By = "T17 Clerk" })["ReturnStatus"]);
            // Filtered to T17P and sorted by name, since the list holds other vendors and its
            // order is not relied on.
            var list = Site.Post("api/License/Get_Vendor_Details", new { }).Where(v => ((string)v["Vendor_Name"]).StartsWith("T17P")).OrderBy(v => (string)v["Vendor_Name"]).ToList();
            // Invoice_Date 2024-02-10 comes back as 10/02/2024, and a new invoice has Status 0.
            Assert.Equal(new[] { "T17P Acme-INV 10/02/2024 Gloves docs/T17P Acme.pdf T17 Clerk 0", "T17P Bolt-INV 10/02/2024 Gloves docs/T17P Bolt.pdf T17 Clerk 0" },
                         list.Select(v => v["Invoice_No"] + " " + v["Invoice_Date"] + " " + v["Description"] + " " + v["Document_Path"] + " " + v["Registered_By"] + " " + v["Status"]));
            // The server sets Registered_Date at insert, so it starts with today's date.
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)list[0]["Registered_Date"]);

            string acme = Id("T17P Acme");
            Assert.Equal(1, (int)Site.Post("api/License/Update_First_Level_Approval", new { id = acme, Verified_By = "T17 Checker" })["ReturnStatus"]);
            var one = Site.Post("api/License/Get_Particular_Vendor_Details", new { id = acme }).Single();
            // After the first level only, Verified_By is an empty string while the unset dates
            // come back as a single space.
            Assert.Equal(new[] { "1", "T17 Checker", "", " ", " " }, new[] { "Status", "Checked_By", "Verified_By", "Verified_Date", "Approved_Date" }.Select(f => (string)one[f]));
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)one["Checked_Date"]);
            // The second level fills Verified_By and keeps Checked_By.
            Assert.Equal(1, (int)Site.Post("api/License/Update_Second_Level_Approval", new { id = acme, Verified_By = "T17 Verifier" })["ReturnStatus"]);
            one = Site.Post("api/License/Get_Particular_Vendor_Details", new { id = acme }).Single();
            Assert.Equal(new[] { "2", "T17 Checker", "T17 Verifier" }, new[] { "Status", "Checked_By", "Verified_By" }.Select(f => (string)one[f]));
            // The other invoice stays at 0, so the updates touch only the given id.
            Assert.Equal("0", Site.Query("select Status from his_db.vendor_payment_details where Vendor_Name='T17P Bolt'").Rows[0][0]);
        }

        [Fact]
        public void Vendor_payment_third_level_approval()
        {
            Site.Sql("delete from his_db.vendor_payment_details where Vendor_Name like 'T17P%';" +
                     "insert into his_db.vendor_payment_details (Vendor_Name,Invoice_No,Invoice_Date,Registered_Date,Status,Checked_By,Verified_By) values " +
                     "('T17P Cord','C-1','2024-02-11','2024-02-11 09:00','2','T17 Checker','T17 Verifier'),('T17P Dyno','D-1','2024-02-11','2024-02-11 09:00','2','T17 Checker','T17 Verifier')");
            string cord = Id("T17P Cord");
            // The third level stores Verified_By as Approved_By and Remarks as Approver_Remarks,
            // and sets Status 3.
            Assert.Equal(1, (int)Site.Post("api/License/Update_Third_Level_Approval", new { id = cord, Verified_By = "T17 Approver", Remarks = "Pay by Friday" })["ReturnStatus"]);
            Assert.Equal(new object[] { "3", "T17 Approver", "Pay by Friday" }, Site.Query("select Status,Approved_By,Approver_Remarks from his_db.vendor_payment_details where id=@p0", cord).Rows[0].ItemArray);
            var one = Site.Post("api/License/Get_Particular_Vendor_Details", new { id = cord }).Single();
            Assert.Equal("T17 Approver", (string)one["Approved_By"]);
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)one["Approved_Date"]);
            // The second seeded invoice stays at 2.
            Assert.Equal("2", Site.Query("select Status from his_db.vendor_payment_details where Vendor_Name='T17P Dyno'").Rows[0][0]);
        }
    }
}
