/*
 * Drives the api/Incident routes end to end against a live MySQL database. Each fact first calls
 * Clean, seeds master or incident rows through SQL (mostly with NewIncident), calls the routes
 * through Site, and then checks both the JSON reply and the rows left behind. Across the facts, an
 * incident's Status follows this path: 0 after form 1, 1 after HOD approval, 2 once assigned, 3
 * after the first department form 2, 4 once every assigned department has filed, 5 on quality
 * closure and 6 on rejection; reopening sets it back to 0. The facts share one prefix and one set
 * of tables, so each relies on its own cleanup rather than on the order in which the facts run.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Incident routes of OnlineModel/Controllers/IncidentController.cs (database incident): login and masters, form 1 with its
    // attachments and mail, the lists, HOD approval and assignment, department forms 2/4, quality form 3 and reopening,
    // RCA, dashboard counts and the ward display; every seeded value starts with T11I.
    public class IncidentTests
    {
        // an incident row as form 1 leaves it (submitted at `time`); returns its id
        internal static string NewIncident(string db, string by, string dept, string time, string status = "0", string assigned = "", string category = null, string type = null, string final = "")
        {
            // The form-1 fields are fixed: incident on 2024-03-05 at 10:30, reported at 11:00, and
            // Incident_Status empty. The parameters bind in order as p0..p7 = dept, by, time,
            // status, assigned, category, type, final. The id is read by last_insert_id in the
            // same batch as the insert, so it belongs to this row.
            return Site.Query("insert into " + db + ".incident_details (Date_of_Incident,Incident_Time,Time_of_Reporting,Location,Area,Person_Involved,Description_of_the_Incident,Incident_Raised_Department,Form1_Submitted_By,Form1_Submitted_Time,Status,Assigned_Department,Category_of_the_Incidents,Types_of_Incidents,Final_Status,Incident_Status,MailID) " +
                "values ('2024-03-05','10:30','11:00','Ward 3','Bed 4','Patient','fall',@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,'','qa@hospital.example'); select last_insert_id()", dept, by, time, status, assigned, category, type, final).Rows[0][0].ToString();
        }

        // drops the incidents, assignments, forms and RCA rows whose user or department starts with p
        internal static void Clean(string db, string p)
        {
            // Child tables are cleared along with incident rows. Rows keyed by Department,
            // Form2_Submitted_By, Submitted_By, EmpNo or SubDepartment only match when that value
            // carries the prefix, which is why the facts seed departments and submitters as T11I
            // values. Master tables, image paths and ward rows are not touched here.
            Site.Sql(string.Format("delete from {0}.incident_assigned_to_department_details where Department like '{1}%'; delete from {0}.incident_details_assigned_department where Form2_Submitted_By like '{1}%';" +
                "delete from {0}.rca_details where Submitted_By like '{1}%'; delete from {0}.incident_details where Form1_Submitted_By like '{1}%'; delete from {0}.incident_details_reassign_details where Form1_Submitted_By like '{1}%';" +
                "delete from {0}.incident_assing_department where EmpNo like '{1}%'; delete from {0}.mail_list where SubDepartment like '{1}%';", db, p));
        }

        /// <summary>
        /// Reads each key as a string, in the order given, so an array compare also checks field
        /// order. A missing key gives null in its slot, and numeric JSON values come back in string
        /// form, which is why counts are compared as "2".
        /// </summary>
        internal static string[] Pick(JToken t, params string[] keys) { return keys.Select(k => (string)t[k]).ToArray(); }

        [Fact]
        public void Login_profile_password_and_user_list()
        {
            Clean("incident", "T11I");
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T11I%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Username,Password,empname,Department,Designation,Blocked,Incident,Incident_Priority) values " +
                     "('T11I-E1','T11I-E1','pw1','T11I One','T11I Nursing','Nurse','0','1','2'),('T11I-E2','T11I-E2','pw2','T11I Two','T11I Lab','Tech','1','1','0');" +
                     "insert into incident.incident_assing_department (EmpNo,Department) values ('T11I-E1','T11I Nursing'),('T11I-E1','T11I Pharmacy');");
            var ok = Site.Post("api/Incident/LoginCheck_Incident", new { UserName = "T11I-E1", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            // AdminPriority comes from Incident_Priority ("2"), and Department_Count is the number
            // of tagging rows for E1 (2).
            Assert.Equal(new[] { "T11I One", "T11I Nursing", "2", "2" }, Pick(ok, "EmpName", "Department", "AdminPriority", "Department_Count"));
            // The second case uses E2's own correct password, so its failure comes from the
            // Blocked flag. A wrong password and a blocked account get the same reply.
            foreach (var bad in new[] { new { UserName = "T11I-E1", Password = "pw2" }, new { UserName = "T11I-E2", Password = "pw2" } })
                Assert.Equal(new[] { "0", "Invalid Login" }, Pick(Site.Post("api/Incident/LoginCheck_Incident", bad), "ReturnStatus", "ReturnMessage"));

            // The profile lookup still answers for a blocked user, and with no tagging rows its
            // Department_Count is "0".
            Assert.Equal(new[] { "T11I Two", "0" }, Pick(Site.Post("api/Incident/GetUserNameDetails", new { UserName = "T11I-E2" }), "EmpName", "Department_Count"));
            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/Incident/ChangePasswordDetails", new { UserName = "T11I-E1", NewPassword = "pw9" })["ReturnMessage"]);
            // The new password must work at the next login, so this login comes after the change
            // and not before it.
            Assert.Equal(1, (int)Site.Post("api/Incident/LoginCheck_Incident", new { UserName = "T11I-E1", Password = "pw9" })["ReturnStatus"]);

            // The order of the multi-department reply is not part of the contract, so the list is
            // sorted before comparing.
            Assert.Equal(new[] { "T11I Nursing", "T11I Pharmacy" }, Site.Post("api/Incident/Fetch_User_Department", new { EmpNo = "T11I-E1" }).Select(d => (string)d["Department"]).OrderBy(d => d));
            // E2 has no tagging rows, so the single-department route returns the Department held
            // on the user row.
            Assert.Equal("T11I Lab", (string)Site.Post("api/Incident/Fetch_User_Department_Single", new { EmpNo = "T11I-E2" }).Single()["Department"]);
            // The user list is global, so it is filtered to the prefix and sorted by EmpNo to make
            // E1 index 0.
            var users = Site.Get("api/Incident/Get_Employee_Details").Where(u => ((string)u["EmpNo"]).StartsWith("T11I")).OrderBy(u => (string)u["EmpNo"]).ToList();
            Assert.Equal(new[] { "T11I One", "Nurse", "Active" }, Pick(users[0], "EmpName", "Designation", "Blocked"));
            Assert.Equal("InActive", (string)users[1]["Blocked"]);
        }

        [Fact]
        public void Form_masters()
        {
            Clean("incident", "T11I");
            // Clean does not cover master tables, so they are wiped by prefix here. Most masters
            // also get a Blocked '1' row that must stay out of the active lists.
            Site.Sql("delete from incident.personinvolved where type like 'T11I%'; delete from incident.incidenttype where incidenttype like 'T11I%'; delete from incident.incidentcategory where Categoryofincident like 'T11I%';" +
                     "delete from incident.generalcategory where generalcategory like 'T11I%'; delete from incident.location_master where Location like 'T11I%'; delete from helpdesk_it.userdetails_complaint where empno like 'T11I%';" +
                     "insert into incident.personinvolved (type,Blocked) values ('T11I Visitor','0'),('T11I Old','1'); insert into incident.incidenttype (incidenttype,Blocked) values ('T11I Near Miss','0'),('T11I Old','1');" +
                     "insert into incident.incidentcategory (Categoryofincident,Blocked) values ('T11I Category A','0'); insert into incident.generalcategory (generalcategory,Blocked) values ('T11I Clinical','0'),('T11I Old','1');" +
                     "insert into incident.location_master (Location,Floor,Blocked) values ('T11I Lobby','T11I F9','0'),('T11I Lab','T11I F9','0'),('T11I Old','T11I F9','1');" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Department) values ('T11I-E1','T11I Nursing'),('T11I-E2','T11I Nursing'); insert into incident.incident_assing_department (EmpNo,Department) values ('T11I-E1','T11I Tag');");
            // Keeps only prefixed values from the shared master lists, in the service's order, and
            // drops entries that lack the key.
            Func<JToken, string, string[]> mine = (list, key) => list.Select(x => (string)x[key]).Where(v => v != null && v.StartsWith("T11I")).ToArray();
            // The JSON keys differ from the column names: type is served as personinvolved, and
            // incidenttype as typeincident on the next line. The blocked "Old" rows are absent
            // from both.
            Assert.Equal(new[] { "T11I Visitor" }, mine(Site.Get("api/Incident/personinvolved"), "personinvolved"));
            Assert.Equal(new[] { "T11I Near Miss" }, mine(Site.Get("api/Incident/typeincident"), "typeincident"));
            Assert.Equal(new[] { "T11I Category A" }, mine(Site.Post("api/Incident/Categoryofincident", new { }), "Categoryofincident"));
            Assert.Equal(new[] { "T11I Clinical" }, mine(Site.Post("api/Incident/GeneralCategory", new { }), "generalcategory"));
            // The blocked location is excluded, and the order Lobby then Lab is asserted as well
            // as the contents.
            Assert.Equal(new[] { "T11I Lobby", "T11I Lab" }, mine(Site.Get("api/Incident/Location"), "Location"));
            // Three locations, including the blocked one, share floor F9, yet the floor list holds
            // it once.
            Assert.Equal(new[] { "T11I F9" }, mine(Site.Post("api/Incident/Get_Floor_Details", new { }), "Floor"));
            // Unlike the Location route, the by-floor lookup also returns the blocked location.
            Assert.Equal(new[] { "T11I Lobby", "T11I Lab", "T11I Old" }, mine(Site.Post("api/Incident/Get_Location_Details", new { Floor = "T11I F9" }), "Location"));
            // Departments come from the user table, where two users share Nursing, and the reply
            // holds it once. The tagging-only department does not appear.
            Assert.Equal(new[] { "T11I Nursing" }, mine(Site.Get("api/Incident/Getdepartment"), "Department"));
            Assert.Equal(new[] { "T11I Nursing" }, mine(Site.Post("api/Incident/Get_Department_List", new { }), "Department"));
            // The tagging list reads incident_assing_department, so only the department tagged to
            // E1 appears.
            Assert.Equal(new[] { "T11I Tag" }, mine(Site.Post("api/Incident/Get_Department_List_for_Tagging", new { }), "Department"));
        }

        [Fact]
        public void Raise_an_incident_with_attachments_and_mail()
        {
            Clean("incident", "T11I");
            // Image rows carry no incident-side key that Clean matches, so they are removed here
            // by uploader.
            Site.Sql("delete from incident.incidentpath where Uploaded_By like 'T11I%'");
            const string quality = "X-RcptTo: quality@clinic.example, quality.reviewer@clinic.example";
            int mails = Site.Mails(quality).Count;
            var res = Site.Post("api/Incident/Insert_Incident_Details", new { Date_of_Incident = "2024-03-05", Incident_Time = "10:30", Date_of_Reporting = "2024-03-05", Time_of_Reporting = "11:00",
                Location = "Ward 3", Floor = "F1", Area = "Bed 4", Person_Involved = "Patient", Person_Involved_Name = "T11I Pat", Person_Involved_Details = "slipped", Description_of_the_Incident = "fall near bed",
                Immediate_Action = "checked vitals", Incident_Raised_Department = "T11I Nursing", General_Categories = "Clinical", Types_of_Incidents = "Near Miss", Category_of_the_Incidents = "Category A",
                Priority = "High", FilePath = "T11I/form1.pdf", Form1_Submitted_By = "T11I-R1" });
            Assert.Equal("T11I Pat", (string)res["Person_Involved_Name"]);
            // Date(...) keeps only the day of the submission time, which the server sets when it
            // inserts the row.
            var row = Site.Query("select id,Date_of_Incident,Person_Involved_Name,Priority_Incident_Raised_Department,Incident_Raised_File_Path,Status,Date(Form1_Submitted_Time) d from incident.incident_details where Form1_Submitted_By='T11I-R1'").Rows[0];
            Assert.Equal(new DateTime(2024, 3, 5), row["Date_of_Incident"]);
            // A freshly raised incident has Status "0".
            Assert.Equal(new object[] { "T11I Pat", "High", "T11I/form1.pdf", "0", DateTime.Today }, new[] { row[2], row[3], row[4], row[5], row[6] });

            Assert.Equal(mails + 1, Site.Mails(quality).Count);
            string mail = Site.Mails(quality).First();
            Assert.Contains("From: donotreply@clinic.example", mail);
            Assert.Contains("Subject: Incident Report - Intimation", mail);
            Assert.Contains("You have received a New Incident. Kindly check the portal for more information.", mail);

            string id = row["id"].ToString();
            // Both images go in one post as an array and are stored as two incidentpath rows.
            Site.Post("api/Incident/Insert_Images_for_Incident_Report", new[] { new { incidentID = id, Original_Filename = "bed.jpg", incidentPath = "T11I/1.jpg", Uploaded_By = "T11I-R1" },
                new { incidentID = id, Original_Filename = "floor.jpg", incidentPath = "T11I/2.jpg", Uploaded_By = "T11I-R1" } });
            var images = Site.Post("api/Incident/Get_Images_Details_for_Incident", new { id }).ToList();
            // The stored incidentPath comes back under the key FilePath, paired with the original
            // name, in upload order.
            Assert.Equal(new[] { "bed.jpg", "T11I/1.jpg", "floor.jpg", "T11I/2.jpg" }, images.SelectMany(i => Pick(i, "Original_Filename", "FilePath")));
            // The server stamps Uploaded_Date on each inserted image row.
            Assert.Equal(2, Site.Query("select * from incident.incidentpath where incidentID=@p0 and Uploaded_Date is not null", id).Rows.Count);
        }

        [Fact]
        public void Incident_lists_and_detail_views()
        {
            Clean("incident", "T11I");
            string a = NewIncident("incident", "T11I-R1", "T11I Nursing", "2001-03-05 09:15:00", "2", "T11I Pharmacy,T11I Lab");
            string b = NewIncident("incident", "T11I-R2", "T11I Other", "2001-03-06 14:00:00", "2", "T11I Lab");
            string c = NewIncident("incident", "T11I-R3", "T11I Other", "2001-03-07 08:00:00");
            // For a, Pharmacy has filed (Status 1) and Lab is pending (0); for b, Lab is pending.
            // a also gets Pharmacy's form 2 row and an RCA row, and E9 is tagged to Lab.
            Site.Sql("insert into incident.incident_assing_department (EmpNo,Department) values ('T11I-E9','T11I Lab');" +
                     "insert into incident.incident_assigned_to_department_details (Incident_ID,Department,Status) values (@p0,'T11I Pharmacy','1'),(@p0,'T11I Lab','0'),(@p1,'T11I Lab','0');" +
                     "insert into incident.incident_details_assigned_department (Incident_ID,Action_Taken_Corrective_Action,Target_Date_Corrective_Action,Form2_Submitted_By) values (@p0,'rail fixed','2024-03-10','T11I-E5');" +
                     "insert into incident.rca_details (Incident_ID,RCA_01,RCA_02,Submitted_By) values (@p0,'wet floor','no sign','T11I-E5');", a, b);

            var mine = Site.Post("api/Incident/GetincidentDetails", new { AdminPriority = "0", Department = "T11I Nursing", EmpNo = "T11I-E9" }).ToList();
            // The department view returns a because Nursing raised it, and b because it is
            // assigned to E9's Lab. c matches neither and is left out. Rows come newest first by
            // form-1 time.
            Assert.Equal(new[] { b, a }, mine.Select(i => (string)i["id"]));
            // SubjectItemList has one entry per assigned department, formatted "Dept - Completed"
            // for Status 1 and "Dept - Pending" for 0.
            Assert.Equal(new[] { "T11I Pharmacy - Completed", "T11I Lab - Pending" }, mine[1]["SubjectItemList"].Select(s => (string)s["Incident_Assinged_Department_Filled__Status"]));
            // For a, 1 of 2 departments has filed. Date_of_Incident joins date and time as
            // dd/MM/yyyy HH:mm. Date_of_Reporting joins the form-1 time with Time_of_Reporting, so
            // '2001-03-05 09:15' and '11:00' become "05/03/2001 09:15 11:00".
            Assert.Equal(new[] { "1", "2", "1", "05/03/2024 10:30", "05/03/2001 09:15 11:00" },
                Pick(mine[1], "Incident_Assinged_Department_Filled_Count", "Incident_Assinged_Department_Total_Count", "Is_Assinged_Department_Count", "Date_of_Incident", "Date_of_Reporting"));

            // the quality view: each incident keeps its own department summary unless the viewer's department is on it
            var all = Site.Post("api/Incident/GetincidentDetails", new { AdminPriority = "2", FromDate = "2001-03-01", ToDate = "2001-03-31", Department = "T11I Pharmacy" }).ToList();
            // With AdminPriority 2 and a date range, all three incidents come back newest first,
            // whatever the department.
            Assert.Equal(new[] { c, b, a }, all.Select(i => (string)i["id"]));
            // c has no assignments, so its summary is "". b's list lacks Pharmacy, so it shows
            // "T11I Lab-Pending" without spaces. a's list includes Pharmacy, whose row has Status
            // 1, so it shows "1".
            Assert.Equal(new[] { "", "T11I Lab-Pending", "1" }, all.Select(i => (string)i["Incident_Assinged_Department_Filled__Status"]));
            // RCA fields and the form 2 rows are attached to the quality list item, with a's first
            // SubjectItemList entry carrying Pharmacy's action.
            Assert.Equal(new[] { "wet floor", "no sign", "rail fixed" }, new[] { (string)all[2]["RCA_01"], (string)all[2]["RCA_02"], (string)all[2]["SubjectItemList"][0]["Action_Taken_Corrective_Action"] });
            // An AdminPriority outside the known values yields an empty list, not an error.
            Assert.Empty(Site.Post("api/Incident/GetincidentDetails", new { AdminPriority = "9", Department = "T11I Nursing" }));

            var one = Site.Post("api/Incident/GetincidentDetails_By_ID", new { AdminPriority = "2", id = a, Department = "T11I Pharmacy" }).Single();
            // The by-id quality view gives the full unspaced summary for a, even though the
            // viewer's Pharmacy is on the list.
            Assert.Equal("T11I Pharmacy-Completed,T11I Lab-Pending", (string)one["Incident_Assinged_Department_Filled__Status"]);
            // a department that has sent its form 2 is completed in the department's view too
            var pharmacy = Site.Post("api/Incident/GetincidentDetails_By_ID", new { AdminPriority = "0", id = a, Department = "T11I Pharmacy" }).Single();
            // The department view by id uses the spaced "Dept - State" form, like the list view.
            Assert.Equal(new[] { "T11I Pharmacy - Completed", "T11I Lab - Pending" }, pharmacy["SubjectItemList"].Select(s => (string)s["Incident_Assinged_Department_Filled__Status"]));
            var lab = Site.Post("api/Incident/GetincidentDetails_By_ID", new { AdminPriority = "0", id = b, Department = "T11I Lab" }).Single();
            // In Lab's own view of b, the top-level value is Lab's own status "0", while the item
            // still reads "Pending".
            Assert.Equal(new[] { "0", "T11I Lab - Pending" }, new[] { (string)lab["Incident_Assinged_Department_Filled__Status"], (string)lab["SubjectItemList"][0]["Incident_Assinged_Department_Filled__Status"] });
            var form = Site.Post("api/Incident/Get_incident_Details_ID_Based", new { id = a }).Single();
            // The form view splits date and time. Date_of_Reporting here is only the form-1 time,
            // and the raw comma-separated assignment and MailID come back unchanged.
            Assert.Equal(new[] { "05/03/2024", "10:30", "05/03/2001 09:15", "T11I Pharmacy,T11I Lab", "qa@hospital.example" }, Pick(form, "Date_of_Incident", "Incident_Time", "Date_of_Reporting", "Assigned_Department", "MailID"));
        }

        [Fact]
        public void HOD_approval_assignment_rejection_and_notice()
        {
            Clean("incident", "T11I");
            // Both incidents start at Status 0; x goes through approval and assignment, and y is
            // rejected.
            string x = NewIncident("incident", "T11I-R1", "T11I Nursing", "2001-01-10 10:00:00");
            string y = NewIncident("incident", "T11I-R2", "T11I Nursing", "2001-01-10 11:00:00");
            Assert.Equal(1, (int)Site.Post("api/Incident/Update_HOD_Approve_Status", new { id = x, Form1_HOD_Submitted_By = "T11I HOD" })["ReturnStatus"]);
            // Approval sets Status 1, records the approver and stamps the approval time.
            Assert.Equal(1, Site.Query("select * from incident.incident_details where id=@p0 and Status='1' and Form1_HOD_Submitted_By='T11I HOD' and Form1_HOD_Submitted_Time is not null", x).Rows.Count);

            // Department is a comma-separated list; MailID and SubDept are stored on the incident
            // as well.
            var assign = new { id = x, Department = "T11I Pharmacy,T11I Lab", Types_of_Incidents = "Near Miss", Category_of_the_Incidents = "Category B", Priority = "High", Remarks = "check", MailID = "ph@hospital.example", SubDept = "T11I Sub1" };
            Assert.Equal(1, (int)Site.Post("api/Incident/Incident_Assigned_to_SomeOne_Department", assign)["ReturnStatus"]);
            var row = Site.Query("select Status,Assigned_Department,Types_of_Incidents,Category_of_the_Incidents,Priority,Remarks,MailID,SubDept from incident.incident_details where id=@p0", x).Rows[0];
            // Comparing ItemArray with strings shows these columns are all read back as text.
            // Assignment moves the incident to Status 2.
            Assert.Equal(new object[] { "2", "T11I Pharmacy,T11I Lab", "Near Miss", "Category B", "High", "check", "ph@hospital.example", "T11I Sub1" }, row.ItemArray);
            // Each comma entry becomes its own pending department row.
            Assert.Equal(2, Site.Query("select * from incident.incident_assigned_to_department_details where Incident_ID=@p0 and Status='0'", x).Rows.Count);
            Site.Post("api/Incident/Incident_Assigned_to_SomeOne_Department", new { id = x, Department = "T11I Lab" });
            // Assigning again replaces the department rows instead of adding to them, and Single
            // throws if more than one row survived.
            Assert.Equal("T11I Lab", Site.Query("select Department from incident.incident_assigned_to_department_details where Incident_ID=@p0", x).Rows.Cast<System.Data.DataRow>().Single()[0]);

            Assert.Equal(1, (int)Site.Post("api/Incident/Update_Reject_Status", new { id = y, Remarks = "duplicate" })["ReturnStatus"]);
            // Rejection sets Status 6, writes REJECTED to Final_Status and keeps the remarks.
            Assert.Equal(new object[] { "6", "REJECTED", "duplicate" }, Site.Query("select Status,Final_Status,Remarks from incident.incident_details where id=@p0", y).Rows[0].ItemArray);

            // Sub3 is seeded only to show that a sub-department outside the request is left out.
            Site.Sql("insert into incident.mail_list (SubDepartment,Mail_ID) values ('T11I Sub1','s1@hospital.example'),('T11I Sub2','s2@hospital.example'),('T11I Sub3','s3@hospital.example')");
            // Each comma entry in SubDepartment is matched separately, and the Mail_ID column is
            // served as MailID.
            Assert.Equal(new[] { "s1@hospital.example", "s2@hospital.example" }, Site.Post("api/Incident/Get_Mail_List_for_Incident", new { SubDepartment = "T11I Sub1,T11I Sub2" }).Select(m => (string)m["MailID"]));
            // A fresh unique address makes Single find exactly this message, despite whatever
            // earlier runs left in the mailbox.
            string to = "t11i." + Guid.NewGuid().ToString("N") + "@hospital.example";
            Site.Post("api/Incident/Mail_Send_for_Incident", new { To_Mail_ID = to + ",s2@hospital.example" });
            string mail = Site.Mails(to).Single();
            // The comma list in To_Mail_ID becomes the recipients of one message, and the header
            // lists them joined by ", ".
            Assert.Contains("X-RcptTo: " + to + ", s2@hospital.example", mail);
            Assert.Contains("Subject: Incident Report - Intimation", mail);
            // This body differs from the one sent when form 1 is raised.
            Assert.Contains("Kindly find the Incident and Close as per the Policy.", mail);
        }

        [Fact]
        public void Department_corrective_and_preventive_action()
        {
            Clean("incident", "T11I");
            // z is assigned to Pharmacy and Lab, both pending. E7 is tagged to Pharmacy and to
            // Store, which is not assigned.
            string z = NewIncident("incident", "T11I-R1", "T11I Nursing", "2001-01-10 10:00:00", "2", "T11I Pharmacy,T11I Lab");
            Site.Sql("insert into incident.incident_assigned_to_department_details (Incident_ID,Department,Status) values (@p0,'T11I Pharmacy','0'),(@p0,'T11I Lab','0');" +
                     "insert into incident.incident_assing_department (EmpNo,Department) values ('T11I-E7','T11I Pharmacy'),('T11I-E7','T11I Store');", z);
            // The closing lookup keeps only the user's departments that are assigned to this
            // incident, so Store drops out.
            Assert.Equal("T11I Pharmacy", (string)Site.Post("api/Incident/Fetch_User_Department_for_Closing_Incident", new { id = z, EmpNo = "T11I-E7" }).Single()["Department"]);

            // Each form 2 differs only in its department and its action text, which lets the rows
            // be told apart later.
            Func<string, object> form2 = dept => new { id = z, Department = dept, Action_Taken_Corrective_Action = dept + " fixed", Responsibility_Corrective_Action = "HOD", Target_Date_Corrective_Action = "2024-03-10",
                Completion_Date_Corrective_Action = "2024-03-12", Action_Taken_Preventive_Action = "training", Responsibility_Preventive_Action = "Educator", Target_Date_Preventive_Action = "2024-04-01",
                Completion_Date_Preventive_Action = "2024-04-02", Attach_Evidence = "T11I/ev.pdf", Form2_Submitted_By = "T11I-E7" };
            Assert.Equal(1, (int)Site.Post("api/Incident/Update_Status_Form2", form2("T11I Pharmacy"))["ReturnStatus"]);
            Assert.Equal("3", Site.Query("select Status from incident.incident_details where id=@p0", z).Rows[0][0]);
            Assert.Equal("1", Site.Query("select Status from incident.incident_assigned_to_department_details where Incident_ID=@p0 and Department='T11I Pharmacy'", z).Rows[0][0]);
            Site.Post("api/Incident/Update_Status_Form2", form2("T11I Lab"));
            // When the last pending department files, the incident moves to Status 4.
            Assert.Equal("4", Site.Query("select Status from incident.incident_details where id=@p0", z).Rows[0][0]);

            var rows = Site.Post("api/Incident/Get_incident_details_assigned_department_ID_Based", new { id = z }).ToList();
            // There is one form 2 row per filing, returned in filing order.
            Assert.Equal(new[] { "T11I Pharmacy fixed", "T11I Lab fixed" }, rows.Select(r => (string)r["Action_Taken_Corrective_Action"]));
            // Dates come back as dd/MM/yyyy, and Attach_Evidence is served as FilePath.
            Assert.Equal(new[] { z, "10/03/2024", "12/03/2024", "01/04/2024", "02/04/2024", "T11I/ev.pdf" },
                Pick(rows[0], "Incident_ID", "Target_Date_Corrective_Action", "Completion_Date_Corrective_Action", "Target_Date_Preventive_Action", "Completion_Date_Preventive_Action", "FilePath"));

            // Form 4 edits a single form 2 row by that row's own id, not by the incident id.
            string first = (string)rows[0]["id"];
            Assert.Equal(1, (int)Site.Post("api/Incident/Update_Form4_Contents", new { id = first, Action_Taken_Corrective_Action = "rail replaced", Responsibility_Corrective_Action = "Maintenance", Target_Date_Corrective_Action = "2024-05-01",
                Completion_Date_Corrective_Action = "2024-05-03", Action_Taken_Preventive_Action = "audit", Responsibility_Preventive_Action = "Quality", Target_Date_Preventive_Action = "2024-06-01", Completion_Date_Preventive_Action = "2024-06-05" })["ReturnStatus"]);
            var edited = Site.Post("api/Incident/Get_incident_details_assigned_department_ID_Based_for_Form3", new { id = first }).Single();
            // The form 3 view shows the edited values. Form2_Submitted_By stays as it was, since
            // the form 4 payload does not carry it.
            Assert.Equal(new[] { "rail replaced", "Maintenance", "01/05/2024", "05/06/2024", "T11I-E7" },
                Pick(edited, "Action_Taken_Corrective_Action", "Responsibility_Corrective_Action", "Target_Date_Corrective_Action", "Completion_Date_Preventive_Action", "Form2_Submitted_By"));
            // The Lab row is left as filed, showing the edit reached only the targeted row.
            Assert.Equal("T11I Lab fixed", (string)Site.Post("api/Incident/Get_incident_details_assigned_department_ID_Based", new { id = z })[1]["Action_Taken_Corrective_Action"]);
        }

        [Fact]
        public void Quality_closure_and_reopening()
        {
            Clean("incident", "T11I");
            string p = NewIncident("incident", "T11I-R1", "T11I Nursing", "2001-01-10 10:00:00", "4", "T11I Lab");
            string q = NewIncident("incident", "T11I-R2", "T11I Nursing", "2001-01-10 11:00:00", "4", "T11I Lab");
            Site.Sql("update incident.incident_details set Form1_HOD_Submitted_By='T11I HOD',Form1_HOD_Submitted_Time='2001-01-10 12:00:00' where id=@p0", q);

            Assert.Equal(1, (int)Site.Post("api/Incident/Update_Status_Form3", new { id = p, Comments = "done", Priority = "Low", Final_Status = "Closed", Final_Category = "Category C", Form3_Submitted_By = "T11I QA", FilePath = "T11I/q.pdf" })["ReturnStatus"]);
            // Closure sets Status 5, copies Final_Status into Incident_Status and stores FilePath
            // as Quality_FilePath.
            Assert.Equal(new object[] { "5", "Closed", "T11I/q.pdf" }, Site.Query("select Status,Incident_Status,Quality_FilePath from incident.incident_details where id=@p0", p).Rows[0].ItemArray);
            Assert.Equal(new[] { "done", "Low", "Closed", "Category C", "T11I QA" },
                Pick(Site.Post("api/Incident/Get_incident_details_Form3_ID_Based", new { id = p }).Single(), "Comments", "Priority", "Final_Status", "Final_Category", "Form3_Submitted_By"));

            Assert.Equal(1, (int)Site.Post("api/Incident/Update_Reassign_Complaint_Details", new { id = q, Comments = "redo", Priority = "High", Final_Status = "Reopened", Final_Category = "Category D", Form3_Submitted_By = "T11I QA" })["ReturnStatus"]);
            // Reopening first copies the incident into the reassign table as it stood, with its
            // id, Status 4 and HOD, plus the new comments and final status. The id is cast to char
            // so it compares with the string q.
            Assert.Equal(new object[] { q, "4", "redo", "Reopened", "T11I HOD" },
                Site.Query("select cast(id as char),Status,Comments,Final_Status,Form1_HOD_Submitted_By from incident.incident_details_reassign_details where Form1_Submitted_By='T11I-R2'").Rows[0].ItemArray);
            // The live row is then reset to Status 0 and REOPEN, with comments, assignment and HOD
            // fields cleared, so it has to pass approval again.
            Assert.Equal(new object[] { "0", "REOPEN", "", "", "", "" },
                Site.Query("select Status,Incident_Status,Comments,Assigned_Department,Form1_HOD_Submitted_By,Form1_HOD_Submitted_Time from incident.incident_details where id=@p0", q).Rows[0].ItemArray);
            // Reopening q leaves the closed incident p untouched.
            Assert.Equal("5", Site.Query("select Status from incident.incident_details where id=@p0", p).Rows[0][0]);
        }

        [Fact]
        public void Root_cause_analysis()
        {
            Clean("incident", "T11I");
            string r1 = NewIncident("incident", "T11I-R1", "T11I Nursing", "2001-01-10 10:00:00", "2");
            string r2 = NewIncident("incident", "T11I-R2", "T11I Nursing", "2001-01-10 11:00:00", "2");
            Site.Post("api/Incident/Update_RCA_Column_Details", new { id = r1, RCA_01 = "wet floor", RCA_02 = "no sign", RCA_03 = "mop late", RCA_04 = "short staff", RCA_05 = "rota", Form2_Submitted_By = "T11I-E7" });
            // Only RCA_01 is sent for r2, to show that a partial RCA is stored and read back.
            Site.Post("api/Incident/Update_RCA_Column_Details", new { id = r2, RCA_01 = "wrong dose", Form2_Submitted_By = "T11I-E8" });
            // Form2_Submitted_By is stored in the RCA row's Submitted_By column.
            Assert.Equal("T11I-E7", Site.Query("select Submitted_By from incident.rca_details where Incident_ID=@p0", r1).Rows[0][0]);
            Assert.Equal(new[] { "wet floor", "no sign", "mop late", "short staff", "rota" },
                Pick(Site.Post("api/Incident/Get_RCA_Data", new { id = r1 }).Single(), "RCA_01", "RCA_02", "RCA_03", "RCA_04", "RCA_05"));
            Assert.Equal("wrong dose", (string)Site.Post("api/Incident/Get_RCA_Data", new { id = r2 }).Single()["RCA_01"]);
        }

        [Fact]
        public void Dashboard_counts()
        {
            Clean("incident", "T11I");
            // Six June incidents with statuses 0, 0, 5, 6, 2, 3, each with its own category, type
            // and final status.
            foreach (var r in new[] { new[] { "0", "Category A", "Zero Harm", "" }, new[] { "0", "Category A - falls", "Near Miss", "" }, new[] { "5", "Category B", "Near Miss", "Closed" },
                new[] { "6", "Category C", "Adverse Events", "REJECTED" }, new[] { "2", "Category G", "Medication Error", "" }, new[] { "3", "Category G", "Sentinel Events", "" } })
                NewIncident("incident", "T11I-R1", "T11I Nursing", "2001-06-15 10:00:00", r[0], "", r[1], r[2], r[3]);
            // This July incident matches the first row but falls outside the range, so it must not
            // be counted.
            NewIncident("incident", "T11I-R1", "T11I Nursing", "2001-07-01 10:00:00", "0", "", "Category A", "Zero Harm");
            var range = new { FromDate = "2001-06-01", ToDate = "2001-06-30" };
            // The two Status 0 rows give a new count of 2. The closed count of 2 matches the
            // Status 5 and 6 pair, and the pending count of 2 matches the Status 2 and 3 pair.
            Assert.Equal(new[] { "2", "2", "2" }, Pick(Site.Post("api/Incident/Get_Incident_Count", range), "New_Incident_Count", "Closed_Incident_Count", "Pending_Incident_Count"));
            // The keys run CategoryA_Count through CategoryG_Count. "Category A - falls" counts
            // under A, giving 2, so categories match by their leading text, not by the whole
            // value.
            Assert.Equal(new[] { "2", "1", "1", "0", "0", "0", "2" }, Pick(Site.Post("api/Incident/Get_Incident_Count_Categorywise", range), "ABCDEFG".Select(l => "Category" + l + "_Count").ToArray()));
            // Zero Harm is 1 because the July row is excluded, and Near Miss is 2. Each remaining
            // type occurs once.
            Assert.Equal(new[] { "1", "2", "1", "1", "1" }, Pick(Site.Post("api/Incident/Get_Incident_Count_IncidentTypewise", range), "ZeroHarm_Count", "NearMiss_Count", "AdverseEvents_Count", "SentinelEvents_Count", "MedicationError_Count"));
        }

        [Fact]
        public void Nursing_ward_display()
        {
            // The ward table sits in another database and is not covered by Clean, so it is wiped
            // by prefix here.
            Site.Sql("delete from his_db.ward_info_nurses_name_updation where Location like 'T11I%';" +
                     "insert into his_db.ward_info_nurses_name_updation (Location,Morning_Nurse,Evening_Nurse,Night_Nurse,Supervisor,Incharge,Secretary) values " +
                     "('T11I Ward 1','Anu','Bina','Cathy','Dora','Esha','Fathima'),('T11I Ward 2','Gita','Hema','Indu','Jaya','Kala','Lata');");
            // Ward names come back under the key Floor. Other wards share the table, so only
            // membership is checked.
            var wards = Site.Post("api/Incident/Get_Location_Details_for_Nursing", new { }).Select(w => (string)w["Floor"]).ToList();
            Assert.Contains("T11I Ward 1", wards);
            Assert.Contains("T11I Ward 2", wards);
            // The ward display returns exactly one row for the location, with its six shift and
            // role columns in this order.
            Assert.Equal(new[] { "Gita", "Hema", "Indu", "Jaya", "Kala", "Lata" },
                Pick(Site.Post("api/Incident/Get_Nursing_Details_for_Ward_Display", new { Location = "T11I Ward 2" }).Single(), "Morning_Nurse", "Evening_Nurse", "Night_Nurse", "Supervisor", "Incharge", "Secretary"));
        }
    }
}
