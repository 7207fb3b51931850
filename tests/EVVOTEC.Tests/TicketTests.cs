/*
 * Exercises the help desk routes and several related report routes through Site.Post, Site.Get and
 * the local P shortcut. It then checks the answers, the MariaDB rows through Site.Query and the
 * stored mails through Site.Mails. Each test deletes the T10 rows it owns and reseeds them with
 * Site.Sql, and lists from tables that also hold other data are filtered to the T10 prefix before
 * comparing. SeedUsers seeds three users whose Blocked, adminpriority, Daily_Collection and
 * Patient_Arrival_Time values decide which of the three login routes accept them. Login flattens a
 * login answer into one string so a whole result can be compared at once.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Ticket (OnlineModel/Controllers/TicketController.cs): the help desk tickets, the apps that log in against
    // helpdesk_it.userdetails_complaint, the payable-report SMS, cross-consultant references, PELMELIX feedback, OP
    // follow-up advice, daily collection and interpreters. Every seeded value starts with T10.
    public class TicketTests
    {
        /// <summary>
        /// Column order for seeding users; the three rows in SeedUsers follow it. For example,
        /// T10-u2 is Blocked 1 with Daily_Collection 2.
        /// </summary>
        const string Users = "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,Department,Blocked,adminpriority,Daily_Collection,Patient_Arrival_Time) values ";
        /// <summary>
        /// Column order for seeding tickets directly. The three trailing date columns take null for
        /// steps the ticket has not reached.
        /// </summary>
        const string Tickets = "insert into helpdesk_it.complaintdetails (Branch,OrderNo,Priority,OrderDate,OrderBy,Dept,ComplaintType,ComplaintDetails,MobileNo,Status,AcknowledgeDate,CompletedDate,ClosedDate) values ";

        /// <summary>
        /// Prefixes api/Ticket/ to the route; like Site.Post, it throws when the status is not a
        /// success.
        /// </summary>
        static JToken P(string route, object body) { return Site.Post("api/Ticket/" + route, body); }

        static void SeedUsers()
        {
            // Deletes and reinserts the three users so every test starts from the original
            // passwords, even after another test has changed them. u1 is open with adminpriority 2
            // and u2 is blocked. u3 is open but has Daily_Collection and Patient_Arrival_Time 0.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T10%';" + Users +
                     "('T10-u1','pw1','T10 Asha','T10-E1','T10-IT','0','2','1','1'),('T10-u2','pw2','T10 Babu','T10-E2','T10-IT','1','1','2','1'),('T10-u3','pw3','T10 Chitra','T10-E3','T10-IT','0','1','0','0')");
        }

        // logs in (ReturnStatus, EmpName, AdminPriority) through the route
        static string Login(string route, string user, string pw)
        {
            var r = P(route, new { UserName = user, Password = pw });
            // An absent or null field adds nothing to the string. A refused login therefore
            // flattens to "0   Invalid Login" with three spaces, and a success with no message
            // ends in a space, as in "1 T10 Asha 2 ".
            return r["ReturnStatus"] + " " + r["EmpName"] + " " + r["AdminPriority"] + " " + r["ReturnMessage"];
        }

        [Fact]
        public void Helpdesk_login_user_name_and_password_change()
        {
            SeedUsers();
            // u1 is unblocked, so it logs in with its adminpriority 2 and no message.
            Assert.Equal("1 T10 Asha 2 ", Login("LoginCheck_Ticket", "T10-u1", "pw1"));
            // The same successful answer also carries the user's Department.
            Assert.Equal("T10-IT", (string)P("LoginCheck_Ticket", new { UserName = "T10-u1", Password = "pw1" })["Department"]);
            Assert.Equal("0   Invalid Login", Login("LoginCheck_Ticket", "T10-u1", "bad"));
            // u2's password is right, but its Blocked 1 is enough for the login to be refused.
            Assert.Equal("0   Invalid Login", Login("LoginCheck_Ticket", "T10-u2", "pw2"));
            // The name is looked up by empno (T10-E3), not by Username.
            Assert.Equal("T10 Chitra", (string)P("Get_User_Name", new { UserName = "T10-E3" })["EmpName"]);

            var changed = P("ChangePasswordDetails", new { UserName = "T10-u1", newpassword = "new1" });
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            // After the change, u1 logs in with the new password and gets the same answer as
            // before.
            Assert.Equal("1 T10 Asha 2 ", Login("LoginCheck_Ticket", "T10-u1", "new1"));
            // u3 still has pw3, so the change touched only the named user.
            Assert.Equal("pw3", Site.Query("select Password from helpdesk_it.userdetails_complaint where Username='T10-u3'").Rows[0][0]);
        }

        [Fact]
        public void Raise_a_complaint_and_complaint_types()
        {
            // Clears and seeds the lookup tables with one blocked department, one blocked
            // requested ward, and a contact number for T10-IT. The save below answers that number
            // back as DeptMobileNo.
            Site.Sql("delete from helpdesk_it.list_of_departments where department like 'T10%'; delete from helpdesk_it.complaint_requested_ward_by_callcenter where department like 'T10%';" +
                     "delete from helpdesk_it.list_of_complaints_master_deptwise where dept like 'T10%'; delete from helpdesk_it.department_complaint where department like 'T10%';" +
                     "delete from helpdesk_it.complaintdetails where OrderBy like 'T10%';" +
                     "insert into helpdesk_it.list_of_departments (department,Blocked) values ('T10-IT',0),('T10-HK',0),('T10-Old',1);" +
                     "insert into helpdesk_it.complaint_requested_ward_by_callcenter (department,Blocked) values ('T10-Ward1',0),('T10-Ward2',1);" +
                     "insert into helpdesk_it.department_complaint (department,contactno) values ('T10-IT','9000010001')");
            var depts = Site.Get("api/Ticket/GetToDepartmentDetails").Select(d => (string)d["Dept"]).Where(d => d.StartsWith("T10")).ToList();
            // T10-Old is Blocked 1 and is left out; the two open departments come back HK before
            // IT.
            Assert.Equal(new[] { "T10-HK", "T10-IT" }, depts);
            // The blocked T10-Ward2 is likewise missing from the requested-ward list.
            Assert.Equal(new[] { "T10-Ward1" }, Site.Get("api/Ticket/GetRequestedWardDetails").Select(d => (string)d["Dept"]).Where(d => d.StartsWith("T10")));

            // The department is posted with a trailing space, yet the type is listed under T10-IT
            // without the space in both lookups below.
            Assert.Equal(1, (int)P("SaveComplaintType", new { ComplaintType = "T10 Printer", Dept = "T10-IT " })["ReturnStatus"]);
            Assert.Equal(1, (int)P("SaveComplaintType", new { ComplaintType = "T10 Network", Dept = "T10-IT" })["ReturnStatus"]);
            Assert.Equal(new[] { "T10 Network", "T10 Printer" }, P("GetComplaintDetails", new { Dept = "T10-IT" }).Select(t => (string)t["ComplaintType"]).OrderBy(t => t));
            Assert.Contains(Site.Get("api/Ticket/GetComplaintTypeDetails"), t => (string)t["ComplaintType"] == "T10 Printer" && (string)t["Dept"] == "T10-IT");

            // The first complaint is self-raised and names a requested ward. The second is not
            // self-raised and gives ComplaintTypeOthers as its free-text type.
            var first = P("SaveComplaintDetails", new { Location = "T10-B", Priority = "High", OrderBy = "T10 Ravi", OrderDept = "ICU", RequestedDept = "T10-Ward1", Dept = "T10-IT", SubDept = "HW", ComplaintType = "T10 Printer", Complaint = "paper jam", MobileNo = "9000010002", SelfComplaint = "Yes" });
            var second = P("SaveComplaintDetails", new { Location = "T10-B", Priority = "Low", OrderBy = "T10 Mala", Dept = "T10-HK", ComplaintType = "T10 Other", ComplaintTypeOthers = "spill", Complaint = "floor", SelfComplaint = "No" });
            Assert.Equal("Complaint Added Successfully!", (string)first["ReturnMessage"]);
            // DeptMobileNo is the contactno seeded for T10-IT in department_complaint.
            Assert.Equal("9000010001", (string)first["DeptMobileNo"]);
            Assert.Equal(1, (int)second["ReturnStatus"]);
            // Order numbers are handed out in sequence: the second save gets the first's number
            // plus one.
            Assert.Equal(int.Parse((string)first["OrderNo"]) + 1, int.Parse((string)second["OrderNo"]));
            // The order number is passed as text to @p0. The T10 filter stops a row of other data
            // with the same number from matching.
            var row = Site.Query("select Branch,Status,ComplaintDetails,ComplaintTypeOthers,ComplainantName,OrderDate from helpdesk_it.complaintdetails where OrderNo=@p0 and OrderBy like 'T10%'", (string)second["OrderNo"]).Rows[0];
            // Location is stored as Branch, a new ticket starts with Status New, and
            // ComplainantName is empty for this SelfComplaint No ticket.
            Assert.Equal(new object[] { "T10-B", "New", "floor", "spill", "" }, row.ItemArray.Take(5));
            // OrderDate is not posted, so the site sets it at save time; five minutes leaves room
            // for a slow run.
            Assert.True(DateTime.Now - (DateTime)row["OrderDate"] < TimeSpan.FromMinutes(5));
        }

        [Fact]
        public void Work_a_ticket_list_view_assign_and_progress()
        {
            SeedUsers();
            // Two open tickets for branch T10-W, ordered 30 and 10 minutes before now, not yet
            // acknowledged, completed or closed.
            Site.Sql("delete from helpdesk_it.complaintdetails where OrderBy like 'T10%'; delete from helpdesk_it.complaintdetails_reassign_details where OrderBy like 'T10%';" + Tickets +
                     "('T10-W',9101,'High',NOW() - INTERVAL 30 MINUTE,'T10 Ravi','T10-IT','Printer','jam','9000010003','New',null,null,null)," +
                     "('T10-W',9102,'Low',NOW() - INTERVAL 10 MINUTE,'T10 Mala','T10-IT','Mouse','dead','9000010004','New',null,null,null)");
            var all = P("GetAllComplaintDetails", new { Branch = "T10-W" }).ToList();
            // The newest order comes first: 9102 (10 minutes old) ahead of 9101 (30 minutes).
            Assert.Equal(new[] { "9102", "9101" }, all.Select(t => (string)t["OrderNo"]));
            // TotalMinutes is the ticket's age in minutes. The 29 to 35 window allows for the time
            // between seeding and the request.
            Assert.InRange((double)all[1]["TotalMinutes"], 29, 35);
            // An unset date comes back as a single space rather than null.
            Assert.Equal(" ", (string)all[1]["AcknowledgeDate"]);
            // Technicians are the department's unblocked users, shown as name-empno, so the
            // blocked T10 Babu is left out.
            Assert.Equal(new[] { "T10 Asha-T10-E1", "T10 Chitra-T10-E3" }, P("GetTechnicianDetails", new { Dept = "T10-IT" }).Select(t => (string)t["EmpName1"]).OrderBy(t => t));

            Func<object, JToken> update = b => P("UpdateComplaintDetails", b);
            // Each call passes the ticket's present state in Status and the next state in
            // ComplaintStatus. A successful update answers ReturnStatus 2.
            Assert.Equal(2, (int)update(new { OrderNo = "9101", Status = "New", AcknowledgeBy = "T10 Asha", AllottedBy = "T10 Lead", WorkStatus = "seen", ComplaintStatus = "Acknowledged" })["ReturnStatus"]);
            // Once acknowledged, 9101 is the only T10-W ticket listed under the Acknowledged
            // filter.
            Assert.Equal(new[] { "9101" }, P("GetAllComplaintDetails", new { Branch = "T10-W", Status = "Acknowledged" }).Select(t => (string)t["OrderNo"]));
            // Completing 9101 answers, as DeptMobileNo, the MobileNo seeded on the ticket.
            var done = update(new { OrderNo = "9101", Status = "Acknowledged", ComplaintStatus = "Completed", WorkStatus = "replaced", CompletedBy = "T10 Asha" });
            Assert.Equal("9000010003", (string)done["DeptMobileNo"]);
            // 9102 goes New to Acknowledged, then Pending with a reason and an expected time, then
            // Completed, then closed by a call from Completed that gives ClosedBy and no
            // ComplaintStatus.
            update(new { OrderNo = "9102", Status = "New", AcknowledgeBy = "T10 Chitra", WorkStatus = "seen", ComplaintStatus = "Acknowledged" });
            Assert.Equal(2, (int)update(new { OrderNo = "9102", Status = "Acknowledged", ComplaintStatus = "Pending", WorkStatus = "spares", PendingBy = "T10 Chitra", PendingReason = "no stock", ETCTime = "2 days" })["ReturnStatus"]);
            Assert.Equal(2, (int)update(new { OrderNo = "9102", Status = "Pending", ComplaintStatus = "Completed", WorkStatus = "fitted", CompletedBy = "T10 Chitra" })["ReturnStatus"]);
            Assert.Equal(2, (int)update(new { OrderNo = "9102", Status = "Completed", WorkStatus = "ok", ClosedBy = "T10 Mala" })["ReturnStatus"]);
            // An order number with no ticket gets the not-updated message.
            Assert.Equal("Complaint is not Updated!", (string)update(new { OrderNo = "9199", Status = "Completed", ClosedBy = "T10 Mala" })["ReturnMessage"]);

            var one = P("GetParticularComplaintDetails", new { ID = "9102" }).Single();
            // The actor of each step is kept on the ticket, the closing call leaves Status Closed,
            // and the last WorkStatus replaces the earlier ones.
            Assert.Equal(new[] { "Closed", "T10 Chitra", "T10 Chitra", "T10 Mala", "ok" }, new[] { "Status", "AcknowledgeBy", "CompletedBy", "ClosedBy", "WorkStatus" }.Select(k => (string)one[k]));
            // PendingDate was stamped when the ticket went Pending and comes back starting with
            // today's dd/MM/yyyy.
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)one["PendingDate"]);
            Assert.Equal("no stock", Site.Query("select PendingReason from helpdesk_it.complaintdetails where OrderNo=9102").Rows[0][0]);

            // Reopens the completed 9101: the reassign table gets a row for it with Status
            // Completed, matching the state it was in.
            P("Update_Reassign_Complaint_Details", new { OrderNo = "9101" });
            Assert.Equal("Completed", Site.Query("select Status from helpdesk_it.complaintdetails_reassign_details where OrderNo=9101").Rows[0][0]);
            // The ticket is then listed under ReAssign with Total_ReOpen 1. Its completion and
            // acknowledgement are cleared: CompletedBy is empty and both dates are a single space.
            var again = P("GetAllComplaintDetails", new { Branch = "T10-W", Status = "ReAssign" }).Single();
            Assert.Equal(1, (int)again["Total_ReOpen"]);
            Assert.Equal(new[] { "", " ", " " }, new[] { "CompletedBy", "CompletedDate", "AcknowledgeDate" }.Select(k => (string)again[k]));
        }

        [Fact]
        public void Datewise_report_and_counts()
        {
            // Five T10-RD tickets over three days, each in a different end state. 9205 falls on
            // the third day, outside the first report's range.
            Site.Sql("delete from helpdesk_it.complaintdetails where OrderBy like 'T10%';" + Tickets +
                     "('T10-R',9201,'High','2003-07-14 10:00:00','T10 A','T10-RD','Printer','a','1','Completed','2003-07-14 10:02:00','2003-07-14 13:05:00',null)," +
                     "('T10-R',9202,'High','2003-07-14 11:00:00','T10 B','T10-RD','Printer','b','2','Closed','2003-07-14 11:01:00','2003-07-14 11:08:00','2003-07-14 12:00:00')," +
                     "('T10-R',9203,'Low','2003-07-15 09:00:00','T10 C','T10-RD','Mouse','c','3','Pending','2003-07-15 09:10:00',null,null)," +
                     "('T10-R',9204,'Low','2003-07-15 09:30:00','T10 D','T10-RD','Mouse','d','4','Cancel',null,null,null)," +
                     "('T10-R',9205,'Low','2003-07-16 09:30:00','T10 E','T10-RD','Mouse','e','5','New',null,null,null)");
            var rows = P("GetAllComplaintDetails_Datewise", new { FromDate = "2003-07-14", ToDate = "2003-07-15", Dept = "T10-RD" }).ToList();
            // The two-day range returns the four tickets from those days, oldest first.
            Assert.Equal(new[] { "9201", "9202", "9203", "9204" }, rows.Select(r => (string)r["OrderNo"]));
            // AtoB runs from order to completion: 10:00 to 13:05 gives "3 H:5 M". Measured from
            // the 10:02 acknowledgement it would have been 3 H:3 M.
            Assert.Equal("3 H:5 M", (string)rows[0]["AtoB"]);
            // That 185-minute span sets Time_above_30 to 1 and leaves Time_below_10 null.
            Assert.Equal("1", (string)rows[0]["Time_above_30"]);
            Assert.Equal(JTokenType.Null, rows[0]["Time_below_10"].Type);
            // 9202 took 8 minutes from its 11:00 order to its 11:08 completion, so Time_below_10
            // is 1.
            Assert.Equal("1", (string)rows[1]["Time_below_10"]);
            // Dates come back as dd/MM/yyyy hh:mm tt.
            Assert.Equal("14/07/2003 12:00 PM", (string)rows[1]["ClosedDate"]);
            // A Status filter narrows the range; across all three days, only 9203 is Pending.
            Assert.Equal(new[] { "9203" }, P("GetAllComplaintDetails_Datewise", new { FromDate = "2003-07-14", ToDate = "2003-07-16", Dept = "T10-RD", Status = "Pending" }).Select(r => (string)r["OrderNo"]));

            var dept = P("Get_All_Complaint_Count", new { FromDate = "2003-07-14", ToDate = "2003-07-15", Department = "T10-RD" });
            // Over the two days T10-RD has 4 calls, with one each in the completed, pending,
            // cancel and overall-pending counts.
            Assert.Equal(new[] { 4, 1, 1, 1, 1 }, new[] { "Total_Dept_Calls", "Total_Completed_Dept_Calls", "Total_Pending_Dept_Calls", "Total_Cancel_Dept_Calls", "Total_Overall_Pending_Calls" }.Select(k => (int)dept[k]));

            var counts = P("GetComplaintDetailsCount", new { FromDate = "2003-07-14", ToDate = "2003-07-16", Dept = "T10-RD" });
            // Acknowledgement 3, Completed 2 and Closed 1 match the tickets with AcknowledgeDate,
            // CompletedDate and ClosedDate set. NewComplaintCount and TotalCount both come to 4 of
            // the five seeded tickets, and PendingCount is 0.
            Assert.Equal(new[] { 4, 3, 0, 2, 1, 4 }, new[] { "NewComplaintCount", "AcknowledgementCount", "PendingCount", "CompletedCount", "ClosedCount", "TotalCount" }.Select(k => (int)counts[k]));
        }

        [Fact]
        public void Self_pay_balance_sms_report()
        {
            // Four admissions: P1 and P2 are self-pay with balances 12000 and 9000, P3 is self-pay
            // at 8999, and P4 is insured at 50000.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'T10%'; delete from his_db.sms_sent_details_payable_report where UHID like 'T10%';" +
                     "insert into his.`inpatient expenses` (UHID,VisitID,patientname,ward,room,locname,Payor,cellno,doa,doctor,Debit,Balance,Credit) values " +
                     "('T10-P1','T10-V1','T10 Ram','W2','201','VALRALIN','SELFPAY','9000010011','2003-07-14 09:00:00','Dr T10',20000,12000,8000)," +
                     "('T10-P2','T10-V2','T10 Sam','W1','101','VALRALIN','SELFPAY','9000010012','2003-07-15 09:00:00','Dr T10',9000,9000,0)," +
                     "('T10-P3','T10-V3','T10 Tom','W1','102','VALRALIN','SELFPAY','9000010013','2003-07-15 09:00:00','Dr T10',8999,8999,0)," +
                     "('T10-P4','T10-V4','T10 Uma','W1','103','VALRALIN','INSURANCE','9000010014','2003-07-15 09:00:00','Dr T10',50000,50000,0)");
            var due = Site.Get("api/Ticket/Get_Patient_Details_for_Payable_Report").Where(p => ((string)p["UHID"]).StartsWith("T10")).ToList();
            // Only self-pay balances of 9000 or more are due, so P3 at 8999 and the insured P4
            // drop out. P2 is listed ahead of P1.
            Assert.Equal(new[] { "T10-P2", "T10-P1" }, due.Select(p => (string)p["UHID"]));
            // EncounterNo is the VisitID, DOA comes back as dd/MM/yyyy, and amounts come back with
            // two decimals.
            Assert.Equal(new[] { "T10-V1", "9000010011", "14/07/2003", "12000.00", "20000.00" }, new[] { "EncounterNo", "MobileNo", "DOA", "Balance", "Debit" }.Select(k => (string)due[1][k]));

            // Each due patient's balance is posted as the bill amount, and every save answers 1.
            foreach (var p in due)
                Assert.Equal(1, (int)Site.Post("api/Ticket/Save_Details_in_DB_for_Payable_Report", new { UHID = p["UHID"], PatientName = p["PatientName"], MobileNo = p["MobileNo"], NET_BILL_AMOUNT = p["Balance"], SMS_Sent_By = "T10 Clerk" })["ReturnStatus"]);
            // Sent records are found by the day they were sent, today. They are sorted here
            // because the answer's order is not asserted.
            var sent = P("Get_sms_sent_details_payable_report", new { FromDate = Site.Today, ToDate = Site.Today }).Where(s => ((string)s["UHID"]).StartsWith("T10")).OrderBy(s => (string)s["UHID"]).ToList();
            Assert.Equal(new[] { "T10-P1", "T10-P2" }, sent.Select(s => (string)s["UHID"]));
            // Amount is the balance that was posted for P1.
            Assert.Equal(new[] { "T10 Ram", "12000.00", "T10 Clerk" }, new[] { "PatientName", "Amount", "SMS_Sent_By" }.Select(k => (string)sent[0][k]));
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)sent[0]["SMS_Sent_Time"]);
            // The admission days return none of these records, so the range applies to when the
            // SMS was sent, not to admission.
            Assert.DoesNotContain(P("Get_sms_sent_details_payable_report", new { FromDate = "2003-07-14", ToDate = "2003-07-15" }), s => ((string)s["UHID"]).StartsWith("T10"));
        }

        [Fact]
        public void Cross_consultant_reference()
        {
            // C1 is admitted under VALRALIN and C2 under PELMELIX. Doctor D1 is inserted twice, D2
            // is inactive, and D3 is active but at location 903 rather than 90.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'T10%'; delete from his.`doctor masters` where DoctorID like 'T10%'; delete from his_db.cross_consultant_reference_details where UHID like 'T10%';" +
                     "insert into his.`inpatient expenses` (UHID,VisitID,patientname,ward,room,locname,cellno,doa,doctor) values ('T10-C1','T10-V5','T10 Geetha','W3','301','VALRALIN','9000010021','2003-07-14 09:00:00','Dr T10'),('T10-C2','T10-V6','T10 Hari','W3','302','PELMELIX','9000010022','2003-07-14 09:00:00','Dr T10');" +
                     "insert into his.`doctor masters` (DoctorID,Name,MGMID,Mobile,`Active/Inactive`,location_id) values ('T10-D1','T10 Dr Kala','T10-M1','9000010031','active','90'),('T10-D1','T10 Dr Kala','T10-M1','9000010031','active','90')," +
                     "('T10-D2','T10 Dr Lal','T10-M2','9000010032','inactive','90'),('T10-D3','T10 Dr Mani','T10-M3','9000010033','active','903')");
            // Only the VALRALIN admission is found for a reference; C2 gets an empty answer.
            var patient = P("Get_Patient_Details_for_Doctor_Refence", new { UHID = "T10-C1" }).Single();
            Assert.Equal(new[] { "T10-V5", "T10 Geetha", "301", "9000010021" }, new[] { "EncounterNo", "PatientName", "Room", "MobileNo" }.Select(k => (string)patient[k]));
            Assert.Empty(P("Get_Patient_Details_for_Doctor_Refence", new { UHID = "T10-C2" }));

            // The main doctor list shows D1 once, as "MGMID - Name", despite its duplicate row. It
            // leaves out the inactive D2 and D3 at location 903.
            Assert.Equal(new[] { "T10-M1 - T10 Dr Kala" }, Site.Get("api/Ticket/Get_Doctor_Master_Details").Select(d => (string)d["DoctorName_With_MGMID"]).Where(d => d.StartsWith("T10")));
            // The Quametro list holds D3 only.
            Assert.Equal(new[] { "T10-M3" }, Site.Get("api/Ticket/Get_Doctor_Master_Details_Quametro").Select(d => (string)d["MGMID"]).Where(d => d.StartsWith("T10")));
            // The mobile number is looked up by MGMID; First is used because D1 has two identical
            // rows.
            Assert.Equal("9000010031", (string)P("Get_Doctor_Mobile_No", new { MGMID = "T10-M1" }).First()["MobileNo"]);

            // Two references are saved for the same admission, and each save answers 1.
            foreach (var doctor in new[] { "T10 Dr Kala", "T10 Dr Mani" })
                Assert.Equal(1, (int)Site.Post("api/Ticket/Save_Cross_Consultant_Reference_Details", new { UHID = "T10-C1", EncounterNo = "T10-V5", PatientName = "T10 Geetha", Patient_MobileNo = "9000010021", Referred_Doctor_Name = doctor, Referred_Doctor_MobileNo = "900", Registered_By = "T10 Nurse" })["ReturnStatus"]);
            var refs = P("Get_Cross_Consultant_Reference_Details", new { }).Where(r => (string)r["UHID"] == "T10-C1").ToList();
            // Both references come back; the names are sorted here because the answer's order is
            // not asserted.
            Assert.Equal(new[] { "T10 Dr Kala", "T10 Dr Mani" }, refs.Select(r => (string)r["Referred_Doctor_Name"]).OrderBy(d => d));
            Assert.Equal("T10 Nurse", (string)refs[0]["Registered_By"]);
        }

        [Fact]
        public void Pelmelix_feedback_report()
        {
            // Three feedback rows, one per day, with F1 written at 18:30 on the first day.
            Site.Sql("delete from intranet.ci_feedback_form_pelmelix where mrn_no like 'T10%';" +
                     "insert into intranet.ci_feedback_form_pelmelix (mrn_no,patient_name,patient_type,room,cleanliness,rate_nurse,recommendVALRALIN,other_opinion,fb_created_date) values " +
                     "('T10-F1','T10 Ann','IP','401','5','4','10','good','2003-07-14 18:30:00'),('T10-F2','T10 Ben','OP','','3','2','6','slow','2003-07-15 10:00:00'),('T10-F3','T10 Cid','OP','','1','1','1','late','2003-07-16 10:00:00')");
            var rows = Site.Post("api/Ticket/Get_Feedback_Details_PELMELIX", new { FromDate = "2003-07-14", ToDate = "2003-07-15" }).Where(r => ((string)r["mrn_no"]).StartsWith("T10")).ToList();
            // Both ends of the range are included, F1's evening time among them, while F3 on the
            // following day is not.
            Assert.Equal(new[] { "T10-F1", "T10-F2" }, rows.Select(r => (string)r["mrn_no"]));
            // fb_created_date comes back as dd/MM/yyyy hh:mm tt, so 18:30 reads as 06:30 PM.
            Assert.Equal(new[] { "T10 Ann", "IP", "401", "5", "4", "10", "good", "14/07/2003 06:30 PM" },
                new[] { "patient_name", "patient_type", "room", "cleanliness", "rate_nurse", "recommendVALRALIN", "other_opinion", "fb_created_date" }.Select(k => (string)rows[0][k]));
        }

        [Fact]
        public void Op_followup_advice_marked_done()
        {
            // Bill dates in the reports tables are text such as dd-MMMM-yyyy. A bill two days old
            // counts as recent here, while O2's 2003 radiology bill does not.
            string bill = DateTime.Today.AddDays(-2).ToString("dd-MMMM-yyyy");
            // Both patients start with every follow-up column Yes. O1 has recent radiology and lab
            // bills and a discharge-list admission today. O2 has a recent pharmacy bill, an old
            // radiology bill and a dialysis row for its encounter. @p0 is the recent bill day and
            // @p1 is today.
            Site.Sql("delete from qms.doctors_op_followup_files_uploaded_details where UHID like 'T10%'; delete from reports.radiology_investigations where UHID like 'T10%';" +
                     "delete from reports.lab_investigations where UHID like 'T10%'; delete from reports.pharmacy_daily_sales_for_op_followup where `PATIENT ID` like 'T10%';" +
                     "delete from reports.dialysis_details where `ENCOUNTER NO.` like 'T10%'; delete from his_db.`discharged patient list_for_wifi_service` where UHID like 'T10%';" +
                     "insert into qms.doctors_op_followup_files_uploaded_details (UHID,EncounterNo,PatientName,Radiology,Lab,Pharmacy,Procedures,Admission,Admission_Date,Uploaded_Date) values " +
                     "('T10-O1','T10-OE1','T10 Oli','Yes','Yes','Yes','Yes','Yes',CURDATE(),NOW()),('T10-O2','T10-OE2','T10 Pia','Yes','Yes','Yes','Yes','Yes',CURDATE(),NOW());" +
                     "insert into reports.radiology_investigations (UHID,`BILL DATE`) values ('T10-O1',@p0),('T10-O2','01-January-2003'); insert into reports.lab_investigations (UHID,`BILL DATE`) values ('T10-O1',@p0);" +
                     "insert into reports.pharmacy_daily_sales_for_op_followup (`PATIENT ID`,`BILL DATE`) values ('T10-O2',@p0); insert into reports.dialysis_details (`ENCOUNTER NO.`) values ('T10-OE2');" +
                     "insert into his_db.`discharged patient list_for_wifi_service` (UHID,`Admission Date`) values ('T10-O1',@p1)", bill, DateTime.Today.ToString("dd-MMMM-yyyy"));
            // Reads one column for the T10 rows in UHID order (O1, then O2), joined by commas.
            Func<string, string> state = col => string.Join(",", Site.Query("select " + col + " from qms.doctors_op_followup_files_uploaded_details where UHID like 'T10%' order by UHID").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));

            foreach (var route in new[] { "Radiology", "Lab", "Pharmacy" })
            {
                // Every list answers both patients, since both are still marked Yes, whether or
                // not a matching bill exists.
                var listed = Site.Get("api/Ticket/Get_" + route + "_Patients_Details").Where(p => ((string)p["UHID"]).StartsWith("T10")).ToList();
                Assert.Equal(new[] { "T10-O1,T10-OE1,T10 Oli", "T10-O2,T10-OE2,T10 Pia" }, listed.Select(p => p["UHID"] + "," + p["EncounterNo"] + "," + p["PatientName"]));
            }
            // Reading the lists also marks Completed each patient who has a recent matching bill.
            // That is O1 for radiology and lab and O2 for pharmacy; O2's old radiology bill leaves
            // it at Yes.
            Assert.Equal("Completed,Yes", state("Radiology"));
            Assert.Equal("Completed,Yes", state("Lab"));
            Assert.Equal("Yes,Completed", state("Pharmacy"));
            // Both patients are listed for admission, and O1, whose admission date is today, is
            // marked Completed.
            Assert.Equal(2, Site.Get("api/Ticket/Get_Admission_Details").Count(p => ((string)p["UHID"]).StartsWith("T10")));
            Assert.Equal("Completed,Yes", state("Admission"));
            // The dialysis row, matched by O2's encounter number, marks O2's Procedures Completed.
            Assert.Equal(2, Site.Get("api/Ticket/Get_Dialysis_Details").Count(p => ((string)p["UHID"]).StartsWith("T10")));
            Assert.Equal("Yes,Completed", state("Procedures"));
            // After that, one T10 patient is left in the procedure list, and reading it leaves
            // both patients Completed.
            Assert.Single(Site.Get("api/Ticket/Get_Procedure_Patients_Details"), p => ((string)p["UHID"]).StartsWith("T10"));
            Assert.Equal("Completed,Completed", state("Procedures"));

            // O2 has only the old radiology bill, so its radiology update answers 0.
            Assert.Equal(0, (int)Site.Post("api/Ticket/Update_Radiology_Details", new { UHID = "T10-O2" })["ReturnStatus"]);
            // Adds recent radiology and lab bills for O2 and a recent pharmacy bill for O1, after
            // which each single-patient update answers 1.
            Site.Sql("insert into reports.radiology_investigations (UHID,`BILL DATE`) values ('T10-O2',@p0); insert into reports.lab_investigations (UHID,`BILL DATE`) values ('T10-O2',@p0); insert into reports.pharmacy_daily_sales_for_op_followup (`PATIENT ID`,`BILL DATE`) values ('T10-O1',@p0)", bill);
            foreach (var route in new[] { "Radiology", "Lab" })
                Assert.Equal(1, (int)Site.Post("api/Ticket/Update_" + route + "_Details", new { UHID = "T10-O2" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/Ticket/Update_Pharmacy_Details", new { UHID = "T10-O1" })["ReturnStatus"]);
            // All three columns end Completed for both patients.
            Assert.Equal("Completed,Completed;Completed,Completed;Completed,Completed", state("Radiology") + ";" + state("Lab") + ";" + state("Pharmacy"));
        }

        [Fact]
        public void Daily_collection_per_unit()
        {
            // Each unit gives its database, the suffix of its list and single-day routes, the
            // suffix of its update route, and the unit name its mail body carries.
            var units = new[] { new[] { "reports", "", "VALRALIN", "MGMHC" }, new[] { "reports_quametro", "_for_MGMAD", "VALRALIN_Quametro", "VALRALIN Quametro" },
                                new[] { "reports_vizag", "_for_MGMVI", "MGMVI", "VALRALIN Vizag" }, new[] { "reports_pelmelix", "_PELMELIX", "PELMELIX", "PELMELIX" } };
            foreach (var u in units)
            {
                // Days in 1990 are used for the seeded rows, and the delete removes any left by
                // earlier runs.
                Site.Sql("delete from " + u[0] + ".mis_finance where Date like '1990-%'; insert into " + u[0] + ".mis_finance (Date,Total_Collection,OP_IP_Collection,TPA_Collection) values ('1990-01-01','100','60','40'),('1990-01-02','200','150','50')");
                var list = Site.Get("api/Ticket/Get_Collection_Details" + u[1]).Where(c => ((string)c["Collection_Date"]).StartsWith("1990")).ToList();
                // Days are listed newest first, with Collection_Date_Dummy as dd/MM/yyyy.
                Assert.Equal(new[] { "02/01/1990", "01/01/1990" }, list.Select(c => (string)c["Collection_Date_Dummy"]));
                // The single-day route answers the three figures seeded for that day.
                var day = P("Get_Collection_Details_for_Individual" + u[1], new { Collection_Date = "1990-01-01" }).Single();
                Assert.Equal("100,60,40", day["Total_Collection"] + "," + day["OP_IP_Collection"] + "," + day["TPA_Collection"]);

                string body = "You have received a " + u[3] + " - OP/IP Collection Details.";
                // Mails are counted before and after, because earlier runs may have left matching
                // messages in the Maildir.
                int before = Site.Mails(body).Count;
                // The update rewrites the day's three figures in the unit's database and sends one
                // intimation mail.
                P("Update_Collection_Details_" + u[2], new { Collection_Date = "1990-01-02", Total_Collection = "250", OP_IP_Collection = "180", TPA_Collection = "70" });
                Assert.Equal("250,180,70", string.Join(",", Site.Query("select Total_Collection,OP_IP_Collection,TPA_Collection from " + u[0] + ".mis_finance where Date='1990-01-02'").Rows[0].ItemArray));
                var mails = Site.Mails(body);
                Assert.Equal(before + 1, mails.Count);
                // Every matching mail, old or new, must carry the same recipient and subject
                // headers.
                Assert.All(mails, m => Assert.Contains("\nTo: developer@intranet.example", m));
                Assert.All(mails, m => Assert.Contains("Subject: OP/IP Collection Report - Intimation", m));
            }
        }

        [Fact]
        public void Daily_collection_login_and_password_change()
        {
            SeedUsers();
            // The answer's AdminPriority is 1 for u1, matching its Daily_Collection of 1 rather
            // than its adminpriority of 2.
            Assert.Equal("1 T10 Asha 1 ", Login("LoginCheck_Collection_Data", "T10-u1", "pw1"));
            // u2 is blocked and u3 has Daily_Collection 0, so both are refused even with the right
            // password.
            Assert.Equal("0   Invalid Login", Login("LoginCheck_Collection_Data", "T10-u2", "pw2"));
            Assert.Equal("0   Invalid Login", Login("LoginCheck_Collection_Data", "T10-u3", "pw3"));
            // This route answers ReturnStatus 1 when the password is changed.
            Assert.Equal(1, (int)P("ChangePasswordDetails_Collection_Data", new { UserName = "T10-u1", newpassword = "col1" })["ReturnStatus"]);
            Assert.Equal("1 T10 Asha 1 ", Login("LoginCheck_Collection_Data", "T10-u1", "col1"));
        }

        [Fact]
        public void Interpreter_registration()
        {
            // Rows are removed by Registered_By, the column every seeded row sets to a T10 value.
            Site.Sql("delete from his_db.interpreter_list where Registered_By like 'T10%'");
            foreach (var lang in new[] { "Tamil", "Hindi" })
                Assert.Equal(lang, (string)P("Insert_Interpreter_List", new { Employee_Name = "T10 Ila", Department = "Front Office", ContactNo = "9000010041", Language = lang, Type = "Staff", Registered_By = "T10 Admin" })["Language"]);
            var rows = Site.Query("select `Employee Name`,`Phone No`,Language,Inactive,Registered_Time from his_db.interpreter_list where Registered_By='T10 Admin' order by Language");
            // There is one row per language. Sorted by Language, Hindi comes first, with Inactive
            // 0.
            Assert.Equal(new object[] { "T10 Ila", "9000010041", "Hindi", 0 }, rows.Rows[0].ItemArray.Take(4));
            Assert.Equal(2, rows.Rows.Count);
        }

        [Fact]
        public void Patient_arrival_time_login_user_name_and_password_change()
        {
            SeedUsers();
            Assert.Equal("1 T10 Asha 2 ", Login("LoginCheck_Patient_Arrival_Time", "T10-u1", "pw1"));
            // u3 has Patient_Arrival_Time 0 and is refused with its right password.
            Assert.Equal("0   Invalid Login", Login("LoginCheck_Patient_Arrival_Time", "T10-u3", "pw3"));
            // The name lookup by empno answers for E2 even though E2 is Blocked 1.
            Assert.Equal("T10 Babu", (string)P("Get_User_Name_Patient_Arrival_Time", new { UserName = "T10-E2" })["EmpName"]);
            // E3 has Patient_Arrival_Time 0, so the lookup gives it no name.
            Assert.Null((string)P("Get_User_Name_Patient_Arrival_Time", new { UserName = "T10-E3" })["EmpName"]);
            // After the change, u1 logs in with the new password and keeps adminpriority 2 in the
            // answer.
            Assert.Equal(1, (int)P("ChangePasswordDetails_Patient_Arrival_Time", new { UserName = "T10-u1", newpassword = "arr1" })["ReturnStatus"]);
            Assert.Equal("1 T10 Asha 2 ", Login("LoginCheck_Patient_Arrival_Time", "T10-u1", "arr1"));
        }
    }
}
