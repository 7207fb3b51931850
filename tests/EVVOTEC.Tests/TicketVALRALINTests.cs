/*
 * Tests the TicketVALRALIN web API end to end. Each test seeds rows with raw SQL through Site,
 * calls routes over HTTP, and checks both the JSON replies and the stored rows. Every test first
 * deletes its own T10 rows, so reruns start from a known state; the tests share the database, not
 * in-memory state. The ticket test calls UpdateComplaintDetails in a fixed order (acknowledge,
 * then complete, pend or cancel, then close, then reassign), because each call gives the status
 * the ticket is in at that moment.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/TicketVALRALIN (Controllers/TicketVALRALINController.cs): the PELMELIX site's tickets in
    // ticket_system_pelmelix, its users in helpdesk_it.userdetails_complaint_valralin. Every seeded value starts with T10.
    public class TicketVALRALINTests
    {
        /// <summary>
        /// Start of a twelve-column INSERT; tests append value tuples in this column order, filling
        /// AcknowledgeDate, CompletedDate and ClosedDate themselves so that durations are known.
        /// </summary>
        const string Tickets = "insert into ticket_system_pelmelix.complaintdetails (OrderNo,Priority,OrderDate,OrderBy,Dept,ComplaintType,ComplaintDetails,MobileNo,Status,AcknowledgeDate,CompletedDate,ClosedDate) values ";

        /// <summary>
        /// Sends body to a route under api/TicketVALRALIN and returns the parsed reply; all POST
        /// routes here go through it.
        /// </summary>
        static JToken P(string route, object body) { return Site.Post("api/TicketVALRALIN/" + route, body); }

        static void SeedUsers()
        {
            // Both user tables are cleared before inserting, so the fixed usernames are not
            // duplicated across reruns. v1 is unblocked with priority 2, v2 is blocked, and v3 is
            // kept for the password change. The h1 row shares empno T10-VE1 with v1 but has a
            // different name, so Get_User_Name's answer shows which table it reads.
            Site.Sql("delete from helpdesk_it.userdetails_complaint_valralin where Username like 'T10%'; delete from helpdesk_it.userdetails_complaint where Username like 'T10%';" +
                     "insert into helpdesk_it.userdetails_complaint_valralin (Username,Password,empname,empno,Department,Blocked,adminpriority) values " +
                     "('T10-v1','pw1','T10 Devi','T10-VE1','T10-BIO','0','2'),('T10-v2','pw2','T10 Eswar','T10-VE2','T10-BIO','1','1'),('T10-v3','pw3','T10 Fathima','T10-VE3','T10-BIO','0','1');" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,Blocked) values ('T10-h1','x','T10 Devi H','T10-VE1','0')");
        }

        [Fact]
        public void Valralin_login_user_name_and_password_change()
        {
            // Seeding resets v3's password to pw3 on every run, so the change to new3 below starts
            // from a known value.
            SeedUsers();
            var ok = P("LoginCheck_Ticket", new { UserName = "T10-v1", Password = "pw1" });
            // Reads the four keys in order and compares their string values.
            Assert.Equal(new[] { "1", "T10 Devi", "2", "T10-BIO" }, new[] { "ReturnStatus", "EmpName", "AdminPriority", "Department" }.Select(k => (string)ok[k]));
            Assert.Equal("Invalid Login", (string)P("LoginCheck_Ticket", new { UserName = "T10-v1", Password = "bad" })["ReturnMessage"]);
            // v2 sends the right password but has Blocked '1', and gets ReturnStatus 0.
            Assert.Equal(0, (int)P("LoginCheck_Ticket", new { UserName = "T10-v2", Password = "pw2" })["ReturnStatus"]);
            // The empno goes in the UserName field; "T10 Devi H" can only come from
            // helpdesk_it.userdetails_complaint.
            Assert.Equal("T10 Devi H", (string)P("Get_User_Name", new { UserName = "T10-VE1" })["EmpName"]);

            // No old password is sent; only the username and the new password.
            Assert.Equal("Password Changed Successfully", (string)P("ChangePasswordDetails", new { UserName = "T10-v3", newpassword = "new3" })["ReturnMessage"]);
            Assert.Equal(1, (int)P("LoginCheck_Ticket", new { UserName = "T10-v3", Password = "new3" })["ReturnStatus"]);
            // v1's stored password is unchanged, so the change touched only v3's row.
            Assert.Equal("pw1", Site.Query("select Password from helpdesk_it.userdetails_complaint_valralin where Username='T10-v1'").Rows[0][0]);
        }

        [Fact]
        public void Valralin_raise_a_ticket()
        {
            // Clears T10 rows from five lookup and ticket tables, then seeds a blocked department
            // (T10-Gone), a blocked ward (T10-Closed), complaint types for two departments, and a
            // contact number for T10-BIO only.
            Site.Sql("delete from ticket_system_pelmelix.list_of_departments where department like 'T10%'; delete from ticket_system_pelmelix.complaint_requested_ward_by_callcenter where department like 'T10%';" +
                     "delete from ticket_system_pelmelix.list_of_complaints_master_deptwise where dept like 'T10%'; delete from ticket_system_pelmelix.department_complaint where department like 'T10%';" +
                     "delete from ticket_system_pelmelix.complaintdetails where OrderBy like 'T10%';" +
                     "insert into ticket_system_pelmelix.list_of_departments (department,Blocked) values ('T10-BIO',0),('T10-MNT',0),('T10-Gone',1);" +
                     "insert into ticket_system_pelmelix.complaint_requested_ward_by_callcenter (department,Blocked) values ('T10-OPD',0),('T10-Closed',1);" +
                     "insert into ticket_system_pelmelix.list_of_complaints_master_deptwise (ComplaintType,dept,Blocked) values ('T10 Ventilator','T10-BIO',0),('T10 Monitor','T10-BIO',0),('T10 AC','T10-MNT',0);" +
                     "insert into ticket_system_pelmelix.department_complaint (department,contactno) values ('T10-BIO','9000010051')");
            // Blocked rows must be left out; filtering on the T10 prefix ignores other data in the
            // shared tables.
            Assert.Equal(new[] { "T10-BIO", "T10-MNT" }, Site.Get("api/TicketVALRALIN/GetToDepartmentDetails").Select(d => (string)d["Dept"]).Where(d => d.StartsWith("T10")));
            Assert.Equal(new[] { "T10-OPD" }, Site.Get("api/TicketVALRALIN/GetRequestedWardDetails").Select(d => (string)d["Dept"]).Where(d => d.StartsWith("T10")));
            // Dept is sent with a leading space and still yields T10-BIO's two types; the reply
            // order is not fixed, so the test sorts it.
            Assert.Equal(new[] { "T10 Monitor", "T10 Ventilator" }, P("GetComplaintDetails", new { Dept = " T10-BIO" }).Select(t => (string)t["ComplaintType"]).OrderBy(t => t));

            // This ticket goes to T10-BIO, the one department with a contact number.
            var first = P("SaveComplaintDetails", new { Priority = "High", OrderBy = "T10 Gopi", OrderDept = "ICU", RequestedDept = "T10-OPD", Dept = "T10-BIO", SubDept = "ICU", ComplaintType = "T10 Monitor", Complaint = "no display", ComplainantName = "T10 Gopi", MobileNo = "9000010052", SelfComplaint = "Yes" });
            // This ticket omits RequestedDept, MobileNo and the other optional fields, and its
            // department T10-MNT has no contact row.
            var second = P("SaveComplaintDetails", new { Priority = "Low", OrderBy = "T10 Hema", Dept = "T10-MNT", ComplaintType = "T10 AC", Complaint = "noisy", SelfComplaint = "No" });
            Assert.Equal("Complaint Added Successfully!", (string)first["ReturnMessage"]);
            // DeptMobileNo is the contactno seeded for the ticket's Dept.
            Assert.Equal("9000010051", (string)first["DeptMobileNo"]);
            // With no department_complaint row, DeptMobileNo is null.
            Assert.Null((string)second["DeptMobileNo"]);
            // Order numbers come out consecutive, for example 9305 then 9306.
            Assert.Equal(int.Parse((string)first["OrderNo"]) + 1, int.Parse((string)second["OrderNo"]));
            // Single requires exactly one row for the order number.
            var saved = P("GetParticularComplaintDetails", new { ID = (string)second["OrderNo"] }).Single();
            // The MobileNo that was left out comes back as an empty string, and a new ticket's
            // status is New.
            Assert.Equal(new[] { "T10 Hema", "T10-MNT", "noisy", "", "New" }, new[] { "OrderBy", "Dept", "Complaint", "MobileNo", "Status" }.Select(k => (string)saved[k]));
        }

        [Fact]
        public void Valralin_complaint_types()
        {
            // Clears T10 types so the list holds only the two saved here.
            Site.Sql("delete from ticket_system_pelmelix.list_of_complaints_master_deptwise where dept like 'T10%'");
            // Dept has a trailing space, yet the check below finds this type under "T10-MNT".
            Assert.Equal("Complaint Type Saved Successfully", (string)P("SaveComplaintType", new { ComplaintType = "T10 Lift", Dept = "T10-MNT " })["ReturnMessage"]);
            Assert.Equal(1, (int)P("SaveComplaintType", new { ComplaintType = "T10 Plumbing", Dept = "T10-MNT" })["ReturnStatus"]);
            // The GET returns every type; only T10-MNT's are kept.
            var types = Site.Get("api/TicketVALRALIN/GetComplaintTypeDetails").Where(t => (string)t["Dept"] == "T10-MNT").Select(t => (string)t["ComplaintType"]);
            Assert.Equal(new[] { "T10 Lift", "T10 Plumbing" }, types.OrderBy(t => t));
        }

        [Fact]
        public void Valralin_work_a_ticket()
        {
            SeedUsers();
            // Three New tickets dated 20, 5 and 0 minutes ago, so their ages are known.
            Site.Sql("delete from ticket_system_pelmelix.complaintdetails where OrderBy like 'T10%'; delete from ticket_system_pelmelix.complaintdetails_reassign_details where OrderBy like 'T10%';" + Tickets +
                     "(9301,'High',NOW() - INTERVAL 20 MINUTE,'T10 Ivy','T10-BIO','Monitor','a','9000010061','New',null,null,null)," +
                     "(9302,'Low',NOW() - INTERVAL 5 MINUTE,'T10 Jay','T10-BIO','Pump','b','9000010062','New',null,null,null)," +
                     "(9303,'Low',NOW(),'T10 Kim','T10-BIO','Bed','c','9000010063','New',null,null,null)");
            var all = Site.Get("api/TicketVALRALIN/GetAllComplaintDetails").Where(t => ((string)t["OrderBy"]).StartsWith("T10")).ToList();
            // Newest first.
            Assert.Equal(new[] { "9303", "9302", "9301" }, all.Select(t => (string)t["OrderNo"]));
            // all[2] is 9301, about 20 minutes old; the 19–25 range allows for clock drift between
            // the test and the database.
            Assert.InRange((double)all[2]["TotalMinutes"], 19, 25);
            // EmpName1 is the name and empno joined by a hyphen; blocked v2 is still listed,
            // although it cannot log in.
            Assert.Equal(new[] { "T10 Devi-T10-VE1", "T10 Eswar-T10-VE2", "T10 Fathima-T10-VE3" }, P("GetTechnicianDetails", new { Dept = "T10-BIO" }).Select(t => (string)t["EmpName1"]).OrderBy(t => t));

            // Returns ReturnStatus: 2 on the successful updates below, and 0 on the refused
            // completion.
            Func<object, int> update = b => (int)P("UpdateComplaintDetails", b)["ReturnStatus"];
            // Status carries the ticket's current state; all three tickets are acknowledged first.
            foreach (var no in new[] { "9301", "9302", "9303" })
                Assert.Equal(2, update(new { OrderNo = no, Status = "New", AcknowledgeBy = "T10 Devi", AllottedBy = "T10 Lead", WorkStatus = "seen", ComplaintStatus = "Acknowledged" }));
            // Completing from Acknowledged without StartTime and Endtime gets 0; the same request
            // with both times gets 2.
            Assert.Equal(0, update(new { OrderNo = "9301", Status = "Acknowledged", ComplaintStatus = "Completed", WorkStatus = "fixed", CompletedBy = "T10 Devi" }));
            Assert.Equal(2, update(new { OrderNo = "9301", Status = "Acknowledged", ComplaintStatus = "Completed", WorkStatus = "fixed", CompletedBy = "T10 Devi", StartTime = "2003-07-14 10:00", Endtime = "2003-07-14 10:30" }));
            // Moves 9302 to Pending with a reason and an expected completion time.
            Assert.Equal(2, update(new { OrderNo = "9302", Status = "Acknowledged", ComplaintStatus = "Pending", WorkStatus = "wait", PendingBy = "T10 Devi", PendingReason = "part", ETCTime = "1 day" }));
            // Completing from Pending is accepted without start and end times.
            Assert.Equal(2, update(new { OrderNo = "9302", Status = "Pending", ComplaintStatus = "Completed", WorkStatus = "fitted", CompletedBy = "T10 Fathima" }));
            Assert.Equal(2, update(new { OrderNo = "9303", Status = "Acknowledged", ComplaintStatus = "Cancel", WorkStatus = "dup", CanceledBy = "T10 Devi", CanceledReason = "duplicate" }));
            // Closing 9302 returns 9000010062, the ticket's own MobileNo seeded above, as
            // DeptMobileNo.
            var closed = P("UpdateComplaintDetails", new { OrderNo = "9302", Status = "Completed", WorkStatus = "ok", ClosedBy = "T10 Jay" });
            Assert.Equal("9000010062", (string)closed["DeptMobileNo"]);
            // Order 9399 was never seeded, so nothing matches.
            Assert.Equal("Complaint is not Updated!", (string)P("UpdateComplaintDetails", new { OrderNo = "9399", Status = "Completed", ClosedBy = "T10 Jay" })["ReturnMessage"]);

            // the technician's start and end time are kept for the date-wise report; a ticket completed from Pending has none
            var rows = Site.Query("select Status,CompletedBy,ClosedBy,CanceledReason,StartTime,Endtime from ticket_system_pelmelix.complaintdetails where OrderBy like 'T10%' order by OrderNo");
            // 9301 reads Closed after its completion with times, with ClosedBy null; its times
            // come back as strings with seconds added.
            Assert.Equal(new object[] { "Closed", "T10 Devi", DBNull.Value, DBNull.Value, "2003-07-14 10:00:00", "2003-07-14 10:30:00" }, rows.Rows[0].ItemArray);
            // 9302 shows its completer and the closer.
            Assert.Equal(new object[] { "Closed", "T10 Fathima", "T10 Jay", DBNull.Value, DBNull.Value, DBNull.Value }, rows.Rows[1].ItemArray);
            // The cancelled ticket keeps only its reason.
            Assert.Equal(new object[] { "Cancel", DBNull.Value, DBNull.Value, "duplicate", DBNull.Value, DBNull.Value }, rows.Rows[2].ItemArray);
            var cancelled = P("GetParticularComplaintDetails", new { ID = "9303" }).Single();
            Assert.Equal("duplicate", (string)cancelled["CanceledReason"]);
            // CanceledDate is formatted dd/MM/yyyy and starts with today's date.
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)cancelled["CanceledDate"]);

            // Reassigning 9303 writes its Cancel status into complaintdetails_reassign_details.
            P("Update_Reassign_Complaint_Details", new { OrderNo = "9303" });
            Assert.Equal("Cancel", Site.Query("select Status from ticket_system_pelmelix.complaintdetails_reassign_details where OrderNo=9303").Rows[0][0]);
            var again = P("GetParticularComplaintDetails", new { ID = "9303" }).Single();
            // After reassigning, Status is ReAssign, AllottedBy and AcknowledgeBy are empty, and
            // CanceledDate is a single space.
            Assert.Equal(new[] { "ReAssign", "", " ", "" }, new[] { "Status", "AllottedBy", "CanceledDate", "AcknowledgeBy" }.Select(k => (string)again[k]));
        }

        [Fact]
        public void Valralin_datewise_report_and_counts()
        {
            // Four T10-VR tickets on 14 and 15 July with fixed timestamps, so the durations below
            // are exact.
            Site.Sql("delete from ticket_system_pelmelix.complaintdetails where OrderBy like 'T10%';" + Tickets +
                     "(9401,'High','2003-07-14 10:00:00','T10 A','T10-VR','Pump','a','1','Closed','2003-07-14 10:05:00','2003-07-14 10:25:00',null)," +
                     "(9402,'High','2003-07-14 11:00:00','T10 B','T10-VR','Pump','b','2','Completed','2003-07-14 11:01:00','2003-07-16 11:15:00',null)," +
                     "(9403,'Low','2003-07-15 09:00:00','T10 C','T10-VR','Bed','c','3','Pending','2003-07-15 09:10:00',null,null)," +
                     "(9404,'Low','2003-07-15 09:30:00','T10 D','T10-VR','Bed','d','4','Cancel',null,null,null)");
            var rows = P("GetAllComplaintDetails_Datewise", new { FromDate = "2003-07-14", ToDate = "2003-07-15", Dept = "T10-VR" }).ToList();
            Assert.Equal(new[] { "9401", "9402", "9403", "9404" }, rows.Select(r => (string)r["OrderNo"]));
            // 9401 was ordered at 10:00 and completed at 10:25, giving 25 minutes; its acknowledge
            // at 10:05 would give 20, so AtoB runs from OrderDate to CompletedDate.
            Assert.Equal("0 H:25 M", (string)rows[0]["AtoB"]);
            // 25 minutes falls in the 20–30 band.
            Assert.Equal("1", (string)rows[0]["Time_20_30"]);
            // 9402 runs from 11:00 on the 14th to 11:15 on the 16th, which is 48 hours 15 minutes.
            // It is still listed though its completion falls after ToDate.
            Assert.Equal("48 H:15 M", (string)rows[1]["AtoB"]);
            Assert.Equal("1", (string)rows[1]["Time_above_30"]);
            // A Pending ticket has no CompletedDate, so AtoB is JSON null.
            Assert.Equal(JTokenType.Null, rows[2]["AtoB"].Type);
            // Without Dept, the Status filter alone picks 9402; the 94 prefix drops other data.
            Assert.Equal(new[] { "9402" }, P("GetAllComplaintDetails_Datewise", new { FromDate = "2003-07-14", ToDate = "2003-07-15", Status = "Completed" }).Select(r => (string)r["OrderNo"]).Where(o => o.StartsWith("94")));

            var dept = P("Get_All_Complaint_Count", new { FromDate = "2003-07-14", ToDate = "2003-07-15", Department = "T10-VR" });
            // Of the four T10-VR tickets, Closed 9401 is not counted as completed; only Completed
            // 9402 is.
            Assert.Equal(new[] { 4, 1, 1, 1, 1 }, new[] { "Total_Dept_Calls", "Total_Completed_Dept_Calls", "Total_Pending_Dept_Calls", "Total_Cancel_Dept_Calls", "Total_Overall_Pending_Calls" }.Select(k => (int)dept[k]));
            var counts = P("GetComplaintDetailsCount", new { FromDate = "2003-07-14", ToDate = "2003-07-15", Dept = "T10-VR" });
            // Three rows have an AcknowledgeDate and two a CompletedDate, matching
            // AcknowledgementCount and CompletedCount. PendingCount is 0 though 9403 is Pending,
            // and TotalCount is 3 against four seeded rows.
            Assert.Equal(new[] { 3, 3, 0, 2, 0, 3 }, new[] { "NewComplaintCount", "AcknowledgementCount", "PendingCount", "CompletedCount", "ClosedCount", "TotalCount" }.Select(k => (int)counts[k]));
        }
    }
}
