/*
 * Seeds two leave requisitions with known cover doctors, heads and timestamps, then posts to the
 * leave dashboard, cover-list and acknowledgement routes and checks which requisition ids each
 * role gets back and how fields are formatted. Both tests call Seed first, which wipes and
 * reinserts the T16 rows, so each test starts from the same two rows with fresh ids. Ids narrows
 * any response to those rows, so other data in the table can't disturb the comparisons.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.DoctorsLeaveDashboard.cs: the doctors' leave dashboards (by role, OP/IP cover lists) and the OP acknowledgement.
    // Every seeded value starts with T16; the requisitions are registered in 1990, a year no other test uses.
    public class EvvotecLicense9Tests
    {
        // two requisitions: the first covered in OP by T16-D1 and in IP by T16-D2, the second in IP by T16-D1
        static string[] Seed()
        {
            // Clearing by the T16 reason prefix makes the seed rerunnable; without it each run
            // would add two more matching rows and the id lists would grow.
            Site.Sql("delete from his_db.doctors_leave_requisition where Reason like 'T16%'");
            const string Cols = "insert into his_db.doctors_leave_requisition (From_Date,To_Date,Requisition_Type,Reason,Request_Doctor_Name,Registered_By,Registered_Empno,Registered_Time,OP_Covered_By,OP_Covered_MGMID,IP_Covered_By,IP_Covered_MGMID,Head_EmpNo,Head_MobileNo,OP_Acknowledged_Time,Status) values ";
            // Each insert is sent with select last_insert_id() in one batch, so the id read back
            // belongs to that insert: ids[0] is the first requisition and ids[1] the second.
            return new[] {
                Site.Query(Cols + "('1990-03-10','1990-03-12','Time Off','T16 conference','Dr Nine','T16 Dr Nine','T16-D9','1990-03-01 09:30','T16-D1 - Dr One','T16-D1','T16-D2 - Dr Two','T16-D2','T16-H1','700','1990-03-02 10:00','0'); select last_insert_id()").Rows[0][0].ToString(),
                Site.Query(Cols + "('1990-04-05','1990-04-06','Academic','T16 family','Dr Nine','T16 Dr Nine','T16-D9','1990-04-01 08:00','T16-D3 - Dr Three','T16-D3','T16-D1 - Dr One','T16-D1','T16-H2','701',null,'1'); select last_insert_id()").Rows[0][0].ToString() };
        }

        /// <summary>
        /// Keeps response order, so comparing against ids also checks ordering; a row with no
        /// Reason counts as non-matching instead of throwing.
        /// </summary>
        static string[] Ids(JToken list) { return list.Where(r => ((string)r["Reason"] ?? "").StartsWith("T16")).Select(r => (string)r["id"]).ToArray(); }

        [Fact]
        public void Doctor_leave_requisitions_dashboard_by_role()
        {
            var ids = Seed();
            var mine = Site.Post("api/License/Select_Dashboard_Details_for_Doctors_Leave", new { AdminPriority = "0", EmpNo = "T16-D1" });
            // T16-D1 covers something in both requisitions (OP in the first, IP in the second), so
            // both come back, in insert order.
            Assert.Equal(ids, Ids(mine));
            var first = mine.First(r => (string)r["id"] == ids[0]);
            // Dates come back as dd/MM/yyyy and times as dd/MM/yyyy HH:mm; the unset IP
            // acknowledgement time comes back as a single space, not null or empty.
            Assert.Equal(new[] { "OP", "10/03/1990", "12/03/1990", "01/03/1990 09:30", "02/03/1990 10:00", " ", "T16-H1", "700", "T16-D9" },
                new[] { "Duty_Type", "From_Date", "To_Date", "Registered_Time", "OP_Acknowledged_Time", "IP_Acknowledged_Time", "Head_EmpNo", "Head_MobileNo", "Registered_Empno" }.Select(f => (string)first[f]));
            Assert.Equal("IP", (string)mine.First(r => (string)r["id"] == ids[1])["Duty_Type"]);
            // a head of department sees the requisitions he heads
            Assert.Equal(new[] { ids[1] }, Ids(Site.Post("api/License/Select_Dashboard_Details_for_Doctors_Leave", new { AdminPriority = "0", EmpNo = "T16-H2" })));

            // AdminPriority 1 ignores EmpNo and filters by date range: only the first
            // requisition's from date lies inside this window, and the second starts a month
            // later.
            Assert.Equal(new[] { ids[0] }, Ids(Site.Post("api/License/Select_Dashboard_Details_for_Doctors_Leave", new { AdminPriority = "1", FromDate = "1990-03-01", ToDate = "1990-03-31" })));
            // An AdminPriority outside the handled values yields an empty list.
            Assert.Empty(Site.Post("api/License/Select_Dashboard_Details_for_Doctors_Leave", new { AdminPriority = "9", EmpNo = "T16-D1" }));
        }

        [Fact]
        public void Doctor_leave_cover_OP_IP_lists_and_OP_acknowledgement()
        {
            var ids = Seed();
            // The OP list for T16-D1 has only the first requisition, since T16-D1 covers the
            // second only in IP.
            Assert.Equal(new[] { ids[0] }, Ids(Site.Post("api/License/Select_Dashboard_Details_for_OP_72_Server", new { AdminPriority = "0", EmpNo = "T16-D1" })));
            var ip = Site.Post("api/License/Select_Dashboard_Details_for_IP", new { AdminPriority = "0", EmpNo = "T16-D1" });
            Assert.Equal(new[] { ids[1] }, Ids(ip));
            Assert.Equal(new[] { "05/04/1990", "T16-D1 - Dr One", "Academic", "1" }, new[] { "From_Date", "IP_Covered_By", "Requisition_Type", "Status" }.Select(f => (string)ip[0][f]));
            Assert.Equal(new[] { ids[0] }, Ids(Site.Post("api/License/Select_Dashboard_Details_for_IP_72_Server", new { AdminPriority = "0", EmpNo = "T16-D2" })));

            // The second requisition had no OP acknowledgement yet; the route stamps both the name
            // and the time.
            var ack = Site.Post("api/License/Update_OP_Acknowledgement", new { id = ids[1], OP_Acknowledged_By = "T16 Dr Three" });
            Assert.Equal(1, (int)ack["ReturnStatus"]);
            var row = Site.Query("select OP_Acknowledged_By,OP_Acknowledged_Time from his_db.doctors_leave_requisition where id=@p0", ids[1]).Rows[0];
            Assert.Equal("T16 Dr Three", row[0]);
            // The stored time is written by the route, not by this test, so the five-minute window
            // allows for the delay between the call and this read.
            Assert.True((DateTime.Now - (DateTime)row[1]).TotalMinutes < 5);
            // T16-D3 is the OP cover of the second requisition, so its OP list now shows the
            // acknowledging name.
            Assert.Equal("T16 Dr Three", (string)Site.Post("api/License/Select_Dashboard_Details_for_OP_72_Server", new { AdminPriority = "0", EmpNo = "T16-D3" })[0]["OP_Acknowledged_By"]);
        }
    }
}
