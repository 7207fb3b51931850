/*
 * Drives the PELMELIX incident workflow end to end through its HTTP routes and checks stored rows
 * directly with Site.Query. Incidents move through numbered statuses: 0 new, 1 HOD-approved, 2
 * assigned to departments, 3 and 4 partly and fully actioned, 5 closed and 6 rejected; a reopen
 * puts an incident back to 0. Most tests start from IncidentTests.Clean and create incidents
 * through NewIncident, which returns the new id as a string for later queries. Login and admin
 * tests reset users through the Users statement prefix. The mail tests find messages by recipient
 * through Site.Mails and give each run a unique or counted recipient so that earlier runs do not
 * interfere.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/IncidentPELMELIX routes of OnlineModel/Controllers/IncidentPELMELIXController.cs (database incident_pelmelix, users in
    // helpdesk_it.userdetails_complaint_valralin): login and account, lookups, form 1 and its mail, worklists, HOD
    // approval and assignment, form 2 with RCA, form 3 and reopening, mail lists, statistics, user administration and
    // the ward display; every seeded value starts with T11P.
    public class IncidentPelmelixTests
    {
        /// <summary>
        /// Passed to the shared IncidentTests helpers so they work on the PELMELIX database.
        /// </summary>
        const string Db = "incident_pelmelix";
        /// <summary>
        /// Deletes every T11P user and then opens an INSERT. Callers must append one or more values
        /// tuples in this column order, and the statement ends only with what they append.
        /// </summary>
        const string Users = "delete from helpdesk_it.userdetails_complaint_valralin where empno like 'T11P%'; insert into helpdesk_it.userdetails_complaint_valralin (empno,Username,Password,empname,Department,Designation,Blocked,Incident,Incident_Priority,Feedback) values ";

        /// <summary>
        /// Forwards to the shared helper with Db fixed. status defaults to "0" (new), assigned is
        /// the comma-separated department list, and the return value is the incident id used in
        /// later queries.
        /// </summary>
        static string NewIncident(string by, string dept, string time, string status = "0", string assigned = "", string category = null, string type = null, string final = "")
        {
            return IncidentTests.NewIncident(Db, by, dept, time, status, assigned, category, type, final);
        }

        [Fact]
        public void Portal_login_and_account()
        {
            // E1 has Incident '1' and Incident_Priority '2', so E1 can log in with AdminPriority
            // 2. E2 has Incident '0' and Feedback '1', so the portal should refuse E2 even with
            // the right password.
            Site.Sql(Users + "('T11P-E1','T11P-E1','pw1','T11P One','T11P Nursing','Nurse','0','1','2','0'),('T11P-E2','T11P-E2','pw2','T11P Two','T11P Lab','Tech','0','0','0','1');");
            var ok = Site.Post("api/IncidentPELMELIX/LoginCheck", new { UserName = "T11P-E1", Password = "pw1" });
            Assert.Equal(new[] { "1", "T11P One", "T11P Nursing", "2" }, IncidentTests.Pick(ok, "ReturnStatus", "EmpName", "Department", "AdminPriority"));
            // The first case is a wrong password and the second is a correct password for a user
            // without incident access. Both must give the same "Invalid Login" reply.
            foreach (var bad in new[] { new { UserName = "T11P-E1", Password = "pw2" }, new { UserName = "T11P-E2", Password = "pw2" } })
                Assert.Equal(new[] { "0", "Invalid Login" }, IncidentTests.Pick(Site.Post("api/IncidentPELMELIX/LoginCheck", bad), "ReturnStatus", "ReturnMessage"));
            Assert.Equal("T11P One", (string)Site.Post("api/IncidentPELMELIX/GetUserNameDetails", new { UserName = "T11P-E1" })["EmpName"]);
            // No name is returned for a user without incident access, even though the user exists.
            Assert.Null((string)Site.Post("api/IncidentPELMELIX/GetUserNameDetails", new { UserName = "T11P-E2" })["EmpName"]);

            // Sets the new password by user name alone; no old password is sent.
            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/IncidentPELMELIX/ChangePasswordDetails", new { UserName = "T11P-E1", NewPassword = "pw9" })["ReturnMessage"]);
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/LoginCheck", new { UserName = "T11P-E1", Password = "pw9" })["ReturnStatus"]);
            // The steps rely on order: the lock comes after the password change and makes the
            // login with the new password fail.
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/User_Lock", new { UserName = "T11P-E1" })["ReturnStatus"]);
            // Blocked is stored as the text "1", not a number.
            Assert.Equal("1", Site.Query("select Blocked from helpdesk_it.userdetails_complaint_valralin where empno='T11P-E1'").Rows[0][0]);
            Assert.Equal(0, (int)Site.Post("api/IncidentPELMELIX/LoginCheck", new { UserName = "T11P-E1", Password = "pw9" })["ReturnStatus"]);
        }

        [Fact]
        public void Form_lookups()
        {
            // Each lookup gets an active T11P row and, where there is one, a row with Blocked '1'
            // that must not appear. 'T11P Old' on floor F3 is the only location there, and it is
            // blocked.
            Site.Sql(Users + "('T11P-E1','T11P-E1','pw1','T11P One','T11P Nursing','Nurse','0','1','0','0');" +
                     "delete from incident_pelmelix.personinvolved where type like 'T11P%'; delete from incident_pelmelix.incidenttype where incidenttype like 'T11P%'; delete from incident_pelmelix.incidentcategory where Categoryofincident like 'T11P%';" +
                     "delete from incident_pelmelix.generalcategory where generalcategory like 'T11P%'; delete from incident_pelmelix.location_master where Location like 'T11P%';" +
                     "insert into incident_pelmelix.personinvolved (type,Blocked) values ('T11P Staff','0'),('T11P Old','1'); insert into incident_pelmelix.incidenttype (incidenttype,Blocked) values ('T11P Zero Harm','0');" +
                     "insert into incident_pelmelix.incidentcategory (Categoryofincident,Blocked) values ('T11P Category B','0'),('T11P Old','1'); insert into incident_pelmelix.generalcategory (generalcategory,Blocked) values ('T11P Non Clinical','0');" +
                     "insert into incident_pelmelix.location_master (Location,Floor,Blocked) values ('T11P OT','T11P F2','0'),('T11P ICU','T11P F2','0'),('T11P Old','T11P F3','1');");
            // Keeps only the T11P values under key, in the order returned and dropping nulls, so
            // the lookups can be checked alongside real data.
            Func<JToken, string, string[]> mine = (list, key) => list.Select(x => (string)x[key]).Where(v => v != null && v.StartsWith("T11P")).ToArray();
            // The department list includes T11P Nursing, which exists only as the seeded user's
            // department.
            Assert.Equal(new[] { "T11P Nursing" }, mine(Site.Get("api/IncidentPELMELIX/Getdepartment"), "Department"));
            Assert.Equal(new[] { "T11P Staff" }, mine(Site.Get("api/IncidentPELMELIX/personinvolved"), "personinvolved"));
            Assert.Equal(new[] { "T11P Zero Harm" }, mine(Site.Get("api/IncidentPELMELIX/typeincident"), "typeincident"));
            Assert.Equal(new[] { "T11P Category B" }, mine(Site.Get("api/IncidentPELMELIX/Categoryofincident"), "Categoryofincident"));
            // GeneralCategory is fetched by POST with an empty body, unlike the other lookups,
            // which use GET.
            Assert.Equal(new[] { "T11P Non Clinical" }, mine(Site.Post("api/IncidentPELMELIX/GeneralCategory", new { }), "generalcategory"));
            // OT is expected before ICU, which is not alphabetical, so a change in how the
            // endpoint orders locations would fail this check.
            Assert.Equal(new[] { "T11P OT", "T11P ICU" }, mine(Site.Get("api/IncidentPELMELIX/Location"), "Location"));
            // F3 is still listed although its only location is blocked, so the floor list does not
            // drop blocked locations. The test sorts the floors because their order is not pinned.
            Assert.Equal(new[] { "T11P F2", "T11P F3" }, mine(Site.Post("api/IncidentPELMELIX/Get_Floor_Details", new { }), "Floor").OrderBy(f => f));
            Assert.Equal(new[] { "T11P OT", "T11P ICU" }, mine(Site.Post("api/IncidentPELMELIX/Get_Location_Details", new { Floor = "T11P F2" }), "Location"));
        }

        [Fact]
        public void Report_a_new_incident()
        {
            // Clears earlier T11P incidents so that the later Form1_Submitted_By lookup finds only
            // this run's row.
            IncidentTests.Clean(Db, "T11P");
            // The mail header line is used as the search key, so only mail addressed to the
            // quality inbox is counted.
            const string quality = "X-RcptTo: quality@hospital.example\n";
            // Counts before posting so that the check after the post can demand exactly one new
            // mail.
            int mails = Site.Mails(quality).Count;
            var res = Site.Post("api/IncidentPELMELIX/Insert_Incident_Details", new { Date_of_Incident = "2024-04-02", Incident_Time = "08:10", Date_of_Reporting = "2024-04-02", Time_of_Reporting = "09:00",
                Location = "OT", Floor = "F2", Area = "Theatre 1", Person_Involved = "Staff", Person_Involved_Name = "T11P Nurse", Person_Involved_Details = "cut", Description_of_the_Incident = "needle stick",
                Immediate_Action = "washed", Incident_Raised_Department = "T11P OT", General_Categories = "Clinical", Types_of_Incidents = "Adverse Events", Category_of_the_Incidents = "Category C",
                Priority = "Medium", FilePath = "T11P/f1.pdf", Form1_Submitted_By = "T11P-R1" });
            // The response echoes the submitted fields.
            Assert.Equal("needle stick", (string)res["Description_of_the_Incident"]);
            var row = Site.Query("select Date_of_Incident,Location,Description_of_the_Incident,Priority_Incident_Raised_Department,Incident_Raised_File_Path,Status from incident_pelmelix.incident_details where Form1_Submitted_By='T11P-R1' and Form1_Submitted_Time is not null").Rows[0];
            // The date column comes back as a DateTime. The posted Priority is stored in
            // Priority_Incident_Raised_Department and FilePath in Incident_Raised_File_Path, and a
            // new incident gets Status '0'.
            Assert.Equal(new object[] { new DateTime(2024, 4, 2), "OT", "needle stick", "Medium", "T11P/f1.pdf", "0" }, row.ItemArray);

            Assert.Equal(mails + 1, Site.Mails(quality).Count);
            // Only the headers and body text are checked, not the recipient list.
            string mail = Site.Mails(quality).First();
            Assert.Contains("From: donotreply@hospital.example", mail);
            Assert.Contains("Subject: PELMELIX - Incident Report - Intimation", mail);
            Assert.Contains("You have received a New Incident. Kindly check the portal for more information.", mail);
        }

        [Fact]
        public void Worklist_and_incident_detail()
        {
            IncidentTests.Clean(Db, "T11P");
            // a is raised by Nursing and assigned to Pharmacy and Lab, b is raised by another
            // department and assigned only to Lab, and the third incident is neither from Nursing
            // nor assigned, so it is the control.
            string a = NewIncident("T11P-R1", "T11P Nursing", "2002-05-06 15:20:00", "2", "T11P Pharmacy,T11P Lab");
            string b = NewIncident("T11P-R2", "T11P Other", "2002-05-07 10:00:00", "2", "T11P Lab");
            NewIncident("T11P-R3", "T11P Other", "2002-05-08 10:00:00");
            // @p0 and @p1 are bound to a and b. E9 belongs to Lab, a's Pharmacy assignment is done
            // ('1') and its Lab one is pending ('0'). a also gets one form 2 row and one RCA row.
            Site.Sql("insert into incident_pelmelix.incident_assing_department (EmpNo,Department) values ('T11P-E9','T11P Lab');" +
                     "insert into incident_pelmelix.incident_assigned_to_department_details (Incident_ID,Department,Status) values (@p0,'T11P Pharmacy','1'),(@p0,'T11P Lab','0'),(@p1,'T11P Lab','0');" +
                     "insert into incident_pelmelix.incident_details_assigned_department (Incident_ID,Action_Taken_Preventive_Action,Form2_Submitted_By) values (@p0,'audit','T11P-E5');" +
                     "insert into incident_pelmelix.rca_details (Incident_ID,RCA_01,Submitted_By) values (@p0,'no checklist','T11P-E5');", a, b);

            // A priority-0 user is expected to see a, because a was raised by their department,
            // and b, because b is assigned to E9's department. b's later time puts it first.
            var mine = Site.Post("api/IncidentPELMELIX/GetincidentDetails", new { AdminPriority = "0", Department = "T11P Nursing", EmpNo = "T11P-E9" }).ToList();
            Assert.Equal(new[] { b, a }, mine.Select(i => (string)i["id"]));
            // SubjectItemList holds one entry per assigned department, with status '1' shown as
            // Completed and '0' as Pending.
            Assert.Equal(new[] { "T11P Pharmacy - Completed", "T11P Lab - Pending" }, mine[1]["SubjectItemList"].Select(s => (string)s["Incident_Assinged_Department_Filled__Status"]));
            // Both counts are 1 for a. Date_of_Reporting begins with the seeded time 2002-05-06
            // 15:20 written day first in 12-hour form, 06/05/2002 03:20.
            Assert.Equal(new[] { "1", "1", "05/03/2024 10:30", "06/05/2002 03:20 11:00" },
                IncidentTests.Pick(mine[1], "Incident_Assinged_Department_Filled_Count", "Is_Assinged_Department_Count", "Date_of_Incident", "Date_of_Reporting"));

            // With priority 2 and a date range, all three incidents come back regardless of the
            // Department sent. all[2] is a, the oldest.
            var all = Site.Post("api/IncidentPELMELIX/GetincidentDetails", new { AdminPriority = "2", FromDate = "2002-05-01", ToDate = "2002-05-31", Department = "T11P Pharmacy" }).ToList();
            Assert.Equal(3, all.Count);
            // For the admin list the department states are flattened into one "Dept-Status" string
            // without spaces around the dash. RCA_01 is lifted onto the incident, and
            // SubjectItemList carries the form 2 rows instead.
            Assert.Equal(new[] { "T11P Pharmacy-Completed,T11P Lab-Pending", "no checklist", "audit" },
                new[] { (string)all[2]["Incident_Assinged_Department_Filled__Status"], (string)all[2]["RCA_01"], (string)all[2]["SubjectItemList"][0]["Action_Taken_Preventive_Action"] });
            // Priority 1 with no other filters returns nothing.
            Assert.Empty(Site.Post("api/IncidentPELMELIX/GetincidentDetails", new { AdminPriority = "1" }));

            // Reads b by id; the result holds exactly one row.
            var form = Site.Post("api/IncidentPELMELIX/Get_incident_Details_ID_Based", new { id = b }).Single();
            Assert.Equal(new[] { "05/03/2024", "07/05/2002 10:00", "T11P Lab", "2" }, IncidentTests.Pick(form, "Date_of_Incident", "Date_of_Reporting", "Assigned_Department", "Status"));
        }

        [Fact]
        public void HOD_approval_rejection_and_assignment()
        {
            IncidentTests.Clean(Db, "T11P");
            // E1 and E2 make Nursing and Lab appear in the department list. Tag appears only in
            // incident_assing_department, so it is expected only in the tagging list.
            Site.Sql(Users + "('T11P-E1','T11P-E1','pw1','T11P One','T11P Nursing','Nurse','0','1','0','0'),('T11P-E2','T11P-E2','pw2','T11P Two','T11P Lab','Tech','0','1','0','0');" +
                     "insert into incident_pelmelix.incident_assing_department (EmpNo,Department) values ('T11P-E3','T11P Tag');");
            string x = NewIncident("T11P-R1", "T11P Nursing", "2002-01-10 10:00:00");
            string y = NewIncident("T11P-R2", "T11P Nursing", "2002-01-10 11:00:00");
            // HOD approval moves x to Status 1 and records who approved and when.
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Update_HOD_Approve_Status", new { id = x, Form1_HOD_Submitted_By = "T11P HOD" })["ReturnStatus"]);
            Assert.Equal(1, Site.Query("select * from incident_pelmelix.incident_details where id=@p0 and Status='1' and Form1_HOD_Submitted_By='T11P HOD' and Form1_HOD_Submitted_Time is not null", x).Rows.Count);
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Update_Reject_Status", new { id = y, Remarks = "not an incident" })["ReturnStatus"]);
            // Rejection sets Status 6 and Final_Status REJECTED and stores the posted reason in
            // Remarks.
            Assert.Equal(new object[] { "6", "REJECTED", "not an incident" }, Site.Query("select Status,Final_Status,Remarks from incident_pelmelix.incident_details where id=@p0", y).Rows[0].ItemArray);

            var depts = Site.Post("api/IncidentPELMELIX/Get_Department_List", new { }).Select(d => (string)d["Department"]).ToList();
            Assert.Contains("T11P Nursing", depts);
            Assert.Contains("T11P Lab", depts);
            Assert.Contains("T11P Tag", Site.Post("api/IncidentPELMELIX/Get_Department_List_for_Tagging", new { }).Select(d => (string)d["Department"]));

            // Department is a comma-separated list, and each listed department should get its own
            // pending assignment row.
            var assign = new { id = x, Department = "T11P Lab,T11P Tag", Types_of_Incidents = "Zero Harm", Category_of_the_Incidents = "Category E", Priority = "Low", Remarks = "look", MailID = "lab@hospital.example", SubDept = "T11P Sub" };
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Incident_Assigned_to_SomeOne_Department", assign)["ReturnStatus"]);
            // Assignment moves x to Status 2 and stores the classification, priority, remarks,
            // mail address and sub-department on the incident row.
            Assert.Equal(new object[] { "2", "T11P Lab,T11P Tag", "Zero Harm", "Category E", "Low", "look", "lab@hospital.example", "T11P Sub" },
                Site.Query("select Status,Assigned_Department,Types_of_Incidents,Category_of_the_Incidents,Priority,Remarks,MailID,SubDept from incident_pelmelix.incident_details where id=@p0", x).Rows[0].ItemArray);
            // The same assignment is posted again to check that it does not double up.
            Site.Post("api/IncidentPELMELIX/Incident_Assigned_to_SomeOne_Department", assign);
            // Exactly one pending row per department is expected after two identical posts, so
            // repeating an assignment must not add duplicate rows.
            Assert.Equal(new[] { "T11P Lab", "T11P Tag" }, Site.Query("select Department from incident_pelmelix.incident_assigned_to_department_details where Incident_ID=@p0 and Status='0' order by Department", x).Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
        }

        [Fact]
        public void Department_action_RCA_and_action_edits()
        {
            IncidentTests.Clean(Db, "T11P");
            // z is assigned to Lab and Store, and E7 belongs to both, so one user closes it in two
            // steps.
            string z = NewIncident("T11P-R1", "T11P Nursing", "2002-01-10 10:00:00", "2", "T11P Lab,T11P Store");
            Site.Sql("insert into incident_pelmelix.incident_assigned_to_department_details (Incident_ID,Department,Status) values (@p0,'T11P Lab','0'),(@p0,'T11P Store','0');" +
                     "insert into incident_pelmelix.incident_assing_department (EmpNo,Department) values ('T11P-E7','T11P Lab'),('T11P-E7','T11P Store');", z);
            // Lists the departments of E7 that still hold a pending assignment for z.
            Assert.Equal(new[] { "T11P Lab", "T11P Store" }, Site.Post("api/IncidentPELMELIX/Fetch_User_Department_for_Closing_Incident", new { id = z, EmpNo = "T11P-E7" }).Select(d => (string)d["Department"]));

            // Builds a form 2 payload for one department. The department name is put into the
            // action text and RCA_01, so each row can later be traced back to its department.
            Func<string, object> form2 = dept => new { id = z, Department = dept, Action_Taken_Corrective_Action = dept + " relabelled", Responsibility_Corrective_Action = "HOD", Target_Date_Corrective_Action = "2024-02-01",
                Completion_Date_Corrective_Action = "2024-02-03", Action_Taken_Preventive_Action = "double check", Responsibility_Preventive_Action = "Staff", Target_Date_Preventive_Action = "2024-03-01",
                Completion_Date_Preventive_Action = "2024-03-04", Attach_Evidence = "T11P/ev.pdf", Form2_Submitted_By = "T11P-E7", RCA_01 = dept + " why", RCA_05 = "root" };
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Update_Status_Form2", form2("T11P Lab"))["ReturnStatus"]);
            // With one of the two departments done, z is at Status 3.
            Assert.Equal("3", Site.Query("select Status from incident_pelmelix.incident_details where id=@p0", z).Rows[0][0]);
            Site.Post("api/IncidentPELMELIX/Update_Status_Form2", form2("T11P Store"));
            // Once every assigned department has submitted, z reaches Status 4.
            Assert.Equal("4", Site.Query("select Status from incident_pelmelix.incident_details where id=@p0", z).Rows[0][0]);
            // One RCA row is kept per department, returned in submission order.
            Assert.Equal(new[] { "T11P Lab why", "T11P Store why" }, Site.Post("api/IncidentPELMELIX/Get_RCA_Data", new { id = z }).Select(r => (string)r["RCA_01"]));
            Assert.Equal("root", (string)Site.Post("api/IncidentPELMELIX/Get_RCA_Data", new { id = z })[0]["RCA_05"]);

            var rows = Site.Post("api/IncidentPELMELIX/Get_incident_details_assigned_department_ID_Based", new { id = z }).ToList();
            Assert.Equal(new[] { "T11P Lab relabelled", "T11P Store relabelled" }, rows.Select(r => (string)r["Action_Taken_Corrective_Action"]));
            // Form 2 dates are posted as yyyy-MM-dd and read back as dd/MM/yyyy. Attach_Evidence
            // comes back as FilePath.
            Assert.Equal(new[] { "01/02/2024", "03/02/2024", "01/03/2024", "04/03/2024", "T11P/ev.pdf" },
                IncidentTests.Pick(rows[1], "Target_Date_Corrective_Action", "Completion_Date_Corrective_Action", "Target_Date_Preventive_Action", "Completion_Date_Preventive_Action", "FilePath"));
            // This is the id of Store's form 2 row, not the incident id; the two following routes
            // take this id.
            string second = (string)rows[1]["id"];
            // Edits one department's form 2 actions and dates in place.
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Update_Form4_Contents", new { id = second, Action_Taken_Corrective_Action = "shelf moved", Responsibility_Corrective_Action = "Stores", Target_Date_Corrective_Action = "2024-05-01",
                Completion_Date_Corrective_Action = "2024-05-02", Action_Taken_Preventive_Action = "labels", Responsibility_Preventive_Action = "Stores", Target_Date_Preventive_Action = "2024-06-01", Completion_Date_Preventive_Action = "2024-06-09" })["ReturnStatus"]);
            // The form 3 read by row id carries the parent Incident_ID and the edited completion
            // dates.
            Assert.Equal(new[] { "shelf moved", z, "02/05/2024", "09/06/2024" },
                IncidentTests.Pick(Site.Post("api/IncidentPELMELIX/Get_incident_details_assigned_department_ID_Based_for_Form3", new { id = second }).Single(), "Action_Taken_Corrective_Action", "Incident_ID", "Completion_Date_Corrective_Action", "Completion_Date_Preventive_Action"));
        }

        [Fact]
        public void Quality_closure_and_reopening()
        {
            IncidentTests.Clean(Db, "T11P");
            // p and q both start at Status 4, ready for quality review.
            string p = NewIncident("T11P-R1", "T11P Nursing", "2002-01-10 10:00:00", "4", "T11P Lab");
            string q = NewIncident("T11P-R2", "T11P Nursing", "2002-01-10 11:00:00", "4", "T11P Lab");
            // A form 2 submitter and time are set on q so that the reopen can be seen copying them
            // into the history table and then clearing them.
            Site.Sql("update incident_pelmelix.incident_details set Form2_Submitted_By='T11P-E7',Form2_Submitted_Time='2002-01-11 09:00:00' where id=@p0", q);
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Update_Status_Form3", new { id = p, Comments = "closed ok", Priority = "Medium", Final_Status = "Closed", Final_Category = "Category A", Form3_Submitted_By = "T11P QA", FilePath = "T11P/q.pdf" })["ReturnStatus"]);
            // Closing sets Status 5, stores Final_Status 'Closed' in Incident_Status and puts the
            // uploaded file in Quality_FilePath.
            Assert.Equal(new object[] { "5", "Closed", "T11P/q.pdf" }, Site.Query("select Status,Incident_Status,Quality_FilePath from incident_pelmelix.incident_details where id=@p0", p).Rows[0].ItemArray);
            Assert.Equal(new[] { "closed ok", "Medium", "Closed", "Category A", "T11P QA" },
                IncidentTests.Pick(Site.Post("api/IncidentPELMELIX/Get_incident_details_Form3_ID_Based", new { id = p }).Single(), "Comments", "Priority", "Final_Status", "Final_Category", "Form3_Submitted_By"));

            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Update_Reassign_Complaint_Details", new { id = q, Comments = "recheck", Priority = "High", Final_Status = "Reopened", Final_Category = "Category B", Form3_Submitted_By = "T11P QA" })["ReturnStatus"]);
            // The reopen stores a history row that keeps q's previous Status 4, the review
            // comments and category, and the earlier form 2 submitter.
            Assert.Equal(new object[] { "4", "recheck", "Category B", "T11P-E7" },
                Site.Query("select Status,Comments,Final_Category,Form2_Submitted_By from incident_pelmelix.incident_details_reassign_details where Form1_Submitted_By='T11P-R2'").Rows[0].ItemArray);
            // q goes back to Status 0 with Incident_Status REOPEN. Its form 2 fields and
            // Final_Status are reset to empty strings, not NULL, because DBNull would not equal
            // "".
            Assert.Equal(new object[] { "0", "REOPEN", "", "", "" },
                Site.Query("select Status,Incident_Status,Form2_Submitted_By,Form2_Submitted_Time,Final_Status from incident_pelmelix.incident_details where id=@p0", q).Rows[0].ItemArray);
        }

        [Fact]
        public void Incident_mail_notifications()
        {
            IncidentTests.Clean(Db, "T11P");
            // Three sub-departments under two departments. Mail_ID is returned under the key
            // MailID.
            Site.Sql("insert into incident_pelmelix.mail_list (Department,SubDepartment,Mail_ID) values ('Engineering','T11P Biomedical','bio@hospital.example'),('Engineering','T11P Civil','civil@hospital.example'),('IT','T11P Network','net@hospital.example')");
            var subs = Site.Get("api/IncidentPELMELIX/Get_Sub_Dept_Info").Where(s => ((string)s["SubDepartment"]).StartsWith("T11P")).ToList();
            Assert.Equal(new[] { "Engineering", "T11P Biomedical", "bio@hospital.example" }, IncidentTests.Pick(subs[0], "Department", "SubDepartment", "MailID"));
            // Exactly three T11P sub-departments are expected, so IncidentTests.Clean must also
            // clear mail_list for this prefix.
            Assert.Equal(3, subs.Count);
            // SubDepartment takes a comma-separated list and returns one address for each listed
            // entry.
            Assert.Equal(new[] { "civil@hospital.example", "net@hospital.example" },
                Site.Post("api/IncidentPELMELIX/Get_Mail_List_for_Incident", new { SubDepartment = "T11P Civil,T11P Network" }).Select(m => (string)m["MailID"]));

            // A new address for each run guarantees that Site.Mails finds exactly the one mail
            // sent below.
            string to = "t11p." + Guid.NewGuid().ToString("N") + "@hospital.example";
            Site.Post("api/IncidentPELMELIX/Mail_Send_for_Incident", new { To_Mail_ID = to + ",civil@hospital.example" });
            string mail = Site.Mails(to).Single();
            // Both comma-separated recipients end up on one X-RcptTo line joined by ", ".
            Assert.Contains("X-RcptTo: " + to + ", civil@hospital.example", mail);
            Assert.Contains("Subject: PELMELIX - Incident Report - Intimation", mail);
            Assert.Contains("Kindly find the Incident and Close as per the Policy.", mail);
        }

        [Fact]
        public void Incident_statistics()
        {
            IncidentTests.Clean(Db, "T11P");
            // Five August incidents with statuses 0, 5, 5, 6 and 1. The 'Category B - drugs' label
            // and the rejected status 6 test how loosely categories match and which statuses are
            // counted.
            foreach (var r in new[] { new[] { "0", "Category D", "Zero Harm" }, new[] { "5", "Category D", "Sentinel Events" }, new[] { "5", "Category E", "Near Miss" },
                new[] { "6", "Category F", "Medication Error" }, new[] { "1", "Category B - drugs", "Medication Error" } })
                NewIncident("T11P-R1", "T11P Nursing", "2002-08-20 10:00:00", r[0], "", r[1], r[2]);
            // A September incident that must be outside every count.
            NewIncident("T11P-R1", "T11P Nursing", "2002-09-01 10:00:00", "0", "", "Category D", "Zero Harm");
            var range = new { FromDate = "2002-08-01", ToDate = "2002-08-31" };
            // "pending" is every status but 0 and 5, the rejected one (6) too
            Assert.Equal(new[] { "1", "2", "2" }, IncidentTests.Pick(Site.Post("api/IncidentPELMELIX/Get_Incident_Count", range), "New_Incident_Count", "Closed_Incident_Count", "Pending_Incident_Count"));
            // Expected category counts are A 0, B 1, C 0, D 2, E 1, F 1 and G 0. 'Category B -
            // drugs' counts as B, and the rejected Category F incident is still counted.
            Assert.Equal(new[] { "0", "1", "0", "2", "1", "1", "0" }, IncidentTests.Pick(Site.Post("api/IncidentPELMELIX/Get_Incident_Count_Categorywise", range), "ABCDEFG".Select(l => "Category" + l + "_Count").ToArray()));
            // Expected type counts are zero harm 1, near miss 1, adverse events 0, sentinel 1 and
            // medication error 2. Both medication errors count, the rejected one included.
            Assert.Equal(new[] { "1", "1", "0", "1", "2" }, IncidentTests.Pick(Site.Post("api/IncidentPELMELIX/Get_Incident_Count_IncidentTypewise", range), "ZeroHarm_Count", "NearMiss_Count", "AdverseEvents_Count", "SentinelEvents_Count", "MedicationError_Count"));
        }

        [Fact]
        public void User_and_access_administration()
        {
            // E1 starts with Incident and Feedback both '0'. The two list_of_department rows feed
            // the user-creation department list.
            Site.Sql(Users + "('T11P-E1','T11P-E1','pw1','T11P One','T11P Nursing','Nurse','0','0','0','0');" +
                     "delete from incident_pelmelix.list_of_department where Dept like 'T11P%'; insert into incident_pelmelix.list_of_department (Dept) values ('T11P Radiology'),('T11P Billing');");
            var grant = new { EmpNo = "T11P-E1" };
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Incident_Access_Given", grant)["ReturnStatus"]);
            Site.Post("api/IncidentPELMELIX/Feedback_Access_Given", grant);
            // The two grant routes set Incident and Feedback to '1' independently.
            Assert.Equal(new object[] { "1", "1" }, Site.Query("select Incident,Feedback from helpdesk_it.userdetails_complaint_valralin where empno='T11P-E1'").Rows[0].ItemArray);
            Site.Post("api/IncidentPELMELIX/Incident_Access_Denied", grant);
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Feedback_Access_Denied", grant)["ReturnStatus"]);
            // The two deny routes set both back to '0'.
            Assert.Equal(new object[] { "0", "0" }, Site.Query("select Incident,Feedback from helpdesk_it.userdetails_complaint_valralin where empno='T11P-E1'").Rows[0].ItemArray);

            // Lower-case input is used to check that the stored user is upper-cased.
            var user = new { EmpNo = "t11p-e2", EmpName = "t11p two", Department = "T11P Billing", Designation = "Clerk", MobileNo = "9000000011" };
            // The Users prefix in an earlier test deletes every T11P user, and this one runs no
            // reset of its own first; it expects T11P-E2 to be absent so the insert returns 1.
            Assert.Equal(1, (int)Site.Post("api/IncidentPELMELIX/Inser_User_Incident", user)["ReturnStatus"]);
            // Inserting the same employee number again is refused with -1.
            Assert.Equal(-1, (int)Site.Post("api/IncidentPELMELIX/Inser_User_Incident", user)["ReturnStatus"]);
            // The stored empno, Username and empname are upper-case, with Username set to EmpNo. A
            // new user starts unblocked with incident access '1'.
            Assert.Equal(new object[] { "T11P-E2", "T11P-E2", "T11P TWO", "0", "1", "9000000011" },
                Site.Query("select empno,Username,empname,Blocked,Incident,MobileNo from helpdesk_it.userdetails_complaint_valralin where empno='T11P-E2'").Rows[0].ItemArray);

            var users = Site.Get("api/IncidentPELMELIX/Get_Employee_Details").Where(u => ((string)u["EmpNo"]).StartsWith("T11P")).OrderBy(u => (string)u["EmpNo"]).ToList();
            Assert.Equal(new[] { "T11P One", "Nurse", "0", "0", "0" }, IncidentTests.Pick(users[0], "EmpName", "Designation", "Blocked", "Incident", "Feedback"));
            Assert.Equal("Clerk", (string)users[1]["Designation"]);
            // Radiology is expected before Billing, which is not alphabetical, so the list's order
            // is pinned.
            Assert.Equal(new[] { "T11P Radiology", "T11P Billing" }, Site.Get("api/IncidentPELMELIX/Get_Department_List_for_User_Creation").Select(d => (string)d["Department"]).Where(d => d.StartsWith("T11P")));
        }

        [Fact]
        public void Ward_nursing_staff_display()
        {
            Site.Sql("delete from his_db.ward_info_nurses_name_updation where Location like 'T11P%';" +
                     "insert into his_db.ward_info_nurses_name_updation (Location,Morning_Nurse,Evening_Nurse,Night_Nurse,Supervisor,Incharge,Secretary) values " +
                     "('T11P Ward A','Mala','Nila','Oviya','Priya','Rani','Sara'),('T11P Ward B','Tara','Uma','Vani','Wini','Yamini','Zara');");
            // Ward names are returned under the key Floor.
            Assert.Equal(new[] { "T11P Ward A", "T11P Ward B" }, Site.Get("api/IncidentPELMELIX/Get_Location_Details_for_Nursing").Select(w => (string)w["Floor"]).Where(f => f.StartsWith("T11P")));
            // Each shift and role column is returned under its own name for the chosen ward.
            Assert.Equal(new[] { "Mala", "Nila", "Oviya", "Priya", "Rani", "Sara" },
                IncidentTests.Pick(Site.Post("api/IncidentPELMELIX/Get_Nursing_Details_for_Ward_Display", new { Location = "T11P Ward A" }).Single(), "Morning_Nurse", "Evening_Nurse", "Night_Nurse", "Supervisor", "Incharge", "Secretary"));
        }
    }
}
