/*
 * Checks the PharmacyPending routes by seeding helpdesk_it users and his_db pending orders with
 * T15 values, calling the routes through the Site helper and comparing logins and order lists.
 * Each test deletes its T15 rows before inserting, so reruns do not pile up data.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/PharmacyPending routes (QMSPharmacyAPI): the pending pharmacy orders app's login and its order lists by date,
    // ward and UHID. Values start with T15.
    public class PharmacyPendingTests
    {
        [Fact]
        public void Pharmacy_pending_login()
        {
            // Both users are unblocked, but only PP1 holds the Pharmacy_Pending right.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T15%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,empname,Username,Password,Blocked,Pharmacy_Pending) values ('T15-PP1','T15 Anu','t15pp1','pw','0','1'),('T15-PP2','T15 Babu','t15pp2','pw','0','0');");
            var ok = Site.Post("api/PharmacyPending/LoginCheck", new { UserName = "t15pp1", Password = "pw" });
            Assert.Equal(new[] { "1", "T15 Anu" }, new[] { (string)ok["ReturnStatus"], (string)ok["EmpName"] });
            var noRight = Site.Post("api/PharmacyPending/LoginCheck", new { UserName = "t15pp2", Password = "pw" });
            // A correct password without the right gets the same "Invalid Login" as a wrong
            // password.
            Assert.Equal(new[] { "0", "Invalid Login" }, new[] { (string)noRight["ReturnStatus"], (string)noRight["ReturnMessage"] });
            Assert.Equal(0, (int)Site.Post("api/PharmacyPending/LoginCheck", new { UserName = "t15pp1", Password = "bad" })["ReturnStatus"]);
        }

        [Fact]
        public void Pending_orders_by_date_ward_and_UHID()
        {
            // ORD1 and ORD3 are the same patient on different days, ORD2 is in the ICU, and ORD4
            // falls after the first query's range. ORDER DATE is stored as text in the dd-Mon-yyyy
            // HH:mm form.
            Site.Sql("delete from his_db.pharmacy_pending where UHID like 'T15%'; delete from his_db.department_list_pharmacy_pending where Department like 'T15%';" +
                     "insert into his_db.department_list_pharmacy_pending (Department) values ('T15 Ward A'),('T15 ICU');" +
                     "insert into his_db.pharmacy_pending (UHID,`ENCOUNTER NO`,`PATIENT NAME`,AGE,SEX,PRIORITY,`ORDER NO`,PAYER,`ORDER DATE`,`ORDER QTY`,`ITEM NAME`,`ORDER BY`,`WARD NAME`,`CONSULTANT NAME`) values " +
                     "('T15-O1','T15-OE1','Anu','34','F','Urgent','T15-ORD1','Cash','10-Mar-2004 09:30','2','Paracetamol 500','T15 Nurse','T15 Ward A','T15 Dr Ravi')," +
                     "('T15-O2','T15-OE2','Babu','61','M','Routine','T15-ORD2','Star Health','12-Mar-2004 16:00','1','Insulin pen','T15 Nurse','T15 ICU','T15 Dr Sita')," +
                     "('T15-O1','T15-OE1','Anu','34','F','Routine','T15-ORD3','Cash','11-Mar-2004 08:00','10','Saline 500 ml','T15 Nurse','T15 Ward A','T15 Dr Ravi')," +
                     "('T15-O3','T15-OE3','Chitra','50','F','Routine','T15-ORD4','Cash','20-Mar-2004 08:00','1','Cetirizine','T15 Nurse','T15 Ward A','T15 Dr Ravi');");
            var all = Site.Post("api/PharmacyPending/Get_Patient_Details", new { FromDate = "2004-03-10", ToDate = "2004-03-12", Ward_Name = "All" }).Where(o => ((string)o["UHID"]).StartsWith("T15")).ToList();
            // "All" applies no ward filter. The rows come latest order first (ORD2, ORD3, ORD1),
            // and ORD4 is outside the dates.
            Assert.Equal(new[] { "T15-ORD2", "T15-ORD3", "T15-ORD1" }, all.Select(o => (string)o["OrderNo"]));
            // The route renames columns (PAYER to Payor, CONSULTANT NAME to DoctorName) and cuts
            // Order_Date down to dd/MM/yyyy.
            Assert.Equal(new[] { "T15-O2", "T15-OE2", "Babu", "61", "M", "Routine", "Star Health", "12/03/2004", "1", "Insulin pen", "T15 Nurse", "T15 ICU", "T15 Dr Sita" },
                new[] { "UHID", "EncounterNo", "PatientName", "Age", "Sex", "Priority", "Payor", "Order_Date", "Order_Qty", "Item_Name", "Order_By", "Ward_Name", "DoctorName" }.Select(f => (string)all[0][f]));

            // "Ward A" matches the seeded "T15 Ward A" as part of the name. With no T15 filter,
            // these three must be the only matching rows in the whole result.
            var ward = Site.Post("api/PharmacyPending/Get_Patient_Details", new { FromDate = "2004-03-10", ToDate = "2004-03-31", Ward_Name = "Ward A" });
            Assert.Equal(new[] { "T15-ORD4", "T15-ORD3", "T15-ORD1" }, ward.Select(o => (string)o["OrderNo"]));

            // Ward names come from the department list table, not from the orders.
            Assert.Equal(new[] { "T15 ICU", "T15 Ward A" }, Site.Get("api/PharmacyPending/Get_Ward_Names").Select(w => (string)w["Ward"]).Where(w => w.StartsWith("T15")).OrderBy(w => w));
            // A UHID lookup ignores dates and returns both of that patient's orders, latest first.
            Assert.Equal(new[] { "T15-ORD3", "T15-ORD1" }, Site.Post("api/PharmacyPending/Get_Patient_Details_By_UHID", new { UHID = "T15-O1" }).Select(o => (string)o["OrderNo"]));
        }
    }
}
