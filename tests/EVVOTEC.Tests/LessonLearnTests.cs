/*
 * Drives a mistake through its stages against api/LessonLearn: login and name lookup, reporting,
 * assignment to departments, department answers and closure. Helpers seed mistakes straight into
 * the database so later stages start from a known Status, and the asserts read both route results
 * and the tables. A mistake's Status moves from '0' when reported to '1' once assigned and '2'
 * once closed, and each department row moves from '0' to '1' when its answers are in.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/LessonLearn (Controllers/LessonLearnController.cs): mistakes reported, assigned by quality to departments,
    // analysed by each department and closed, in lession_learnt_from_mistakes. Every seeded value starts with T10.
    public class LessonLearnTests
    {
        /// <summary>
        /// Prefixes the route with api/LessonLearn/ and returns the parsed response.
        /// </summary>
        static JToken P(string route, object body) { return Site.Post("api/LessonLearn/" + route, body); }

        // a reported mistake (Status '0') by a T10 user; returns its id
        static string NewMistake(string story)
        {
            // The insert and last_insert_id() are sent as one batch, so the id read from the first
            // cell is that of the row just inserted; the story is passed as parameter @p0.
            return Site.Query("insert into lession_learnt_from_mistakes.lession_learnt (mistake_happen,Time,Location,Story_behind_the_mistake,immediate_action,Status,User1_Submitted_By,User1_Department) " +
                              "values ('2003-07-14','10:30','T10 Ward',@p0,'informed','0','T10 Reporter','T10-NUR'); select last_insert_id()", story).Rows[0][0].ToString();
        }

        static void Clean()
        {
            // Removes both the mistakes and the department assignment rows left by earlier runs,
            // matching on the T10 prefix.
            Site.Sql("delete from lession_learnt_from_mistakes.lession_learnt where User1_Submitted_By like 'T10%'; delete from lession_learnt_from_mistakes.assigned_to_department_details where Department like 'T10%'");
        }

        [Fact]
        public void Lessons_learnt_login()
        {
            // Three users cover the login cases: T10-ll1 has LessonLearnt '2' and is not blocked,
            // T10-ll2 is not blocked but has '0', and T10-ll3 has '1' but is blocked.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T10%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,Department,Blocked,LessonLearnt) values " +
                     "('T10-ll1','pw1','T10 Meena','T10-LE1','T10-QA','0','2'),('T10-ll2','pw2','T10 Naveen','T10-LE2','T10-NUR','0','0'),('T10-ll3','pw3','T10 Oviya','T10-LE3','T10-NUR','1','1')");
            var ok = P("LoginCheck", new { UserName = "T10-ll1", Password = "pw1" });
            // AdminPriority carries the user's LessonLearnt value, here '2'.
            Assert.Equal(new[] { "1", "T10 Meena", "T10-QA", "2" }, new[] { "ReturnStatus", "EmpName", "Department", "AdminPriority" }.Select(k => (string)ok[k]));
            Assert.Equal("Invalid Login", (string)P("LoginCheck", new { UserName = "T10-ll1", Password = "bad" })["ReturnMessage"]);
            Assert.Equal(0, (int)P("LoginCheck", new { UserName = "T10-ll2", Password = "pw2" })["ReturnStatus"]);
            Assert.Equal(0, (int)P("LoginCheck", new { UserName = "T10-ll3", Password = "pw3" })["ReturnStatus"]);
            // The name lookup takes an employee number in the UserName key; T10-LE3 is found
            // though blocked, while T10-LE2, whose LessonLearnt is '0', gives a null name.
            Assert.Equal("T10 Oviya", (string)P("GetUserNameDetails", new { UserName = "T10-LE3" })["EmpName"]);
            Assert.Null((string)P("GetUserNameDetails", new { UserName = "T10-LE2" })["EmpName"]);
        }

        [Fact]
        public void Report_a_mistake()
        {
            Clean();
            // Reporting the same mistake at two places must succeed twice, giving two rows for one
            // reporter.
            foreach (var place in new[] { "T10 OT", "T10 ER" })
                Assert.Equal(1, (int)P("Insert_Lession_Learnt_Details", new { mistake_happen = "2003-07-14", Time = "09:15", Location = place, Story_behind_the_mistake = "wrong label", immediate_action = "relabelled", mistake_affect = "none", User1_Submitted_By = "T10 Reporter", User1_Department = "T10-LAB" })["ReturnStatus"]);
            // Ordering by Location puts "T10 ER" before "T10 OT", which fixes the row indexes used
            // below.
            var rows = Site.Query("select Location,mistake_happen,Time,Status,User1_Department,User1_Submitted_Time from lession_learnt_from_mistakes.lession_learnt where User1_Submitted_By='T10 Reporter' order by Location");
            // A new report starts with Status '0'; mistake_happen reads back as a DateTime while
            // Time stays the text "09:15".
            Assert.Equal(new object[] { "T10 ER", new DateTime(2003, 7, 14), "09:15", "0", "T10-LAB" }, rows.Rows[0].ItemArray.Take(5));
            Assert.Equal("T10 OT", rows.Rows[1]["Location"]);
            // The submitted time is set on the server, so it is only checked to be within five
            // minutes of now.
            Assert.True(DateTime.Now - (DateTime)rows.Rows[1]["User1_Submitted_Time"] < TimeSpan.FromMinutes(5));
        }

        [Fact]
        public void Review_mistakes_and_assign_departments()
        {
            Clean();
            // The second mistake is left unassigned to check that it keeps Status '0' in the
            // quality list.
            string id = NewMistake("T10 wrong drug"), other = NewMistake("T10 fall");
            // Assignment takes the departments as one comma-separated string and moves the mistake
            // to Status '1'.
            Assert.Equal(1, (int)P("Transfered_to_Assigned_Department", new { id, Assigned_To_Department = "T10-PHA,T10-NUR,T10-BIO", Assigned_By = "T10 Quality" })["ReturnStatus"]);
            // Each department row is added by its own call; the NUR row is then marked done
            // directly so the lists show one finished and two pending departments.
            foreach (var dept in new[] { "T10-PHA", "T10-NUR", "T10-BIO" })
                Assert.Equal(1, (int)P("Insert_Data_to_Assigned_Department", new { id, Department = dept })["ReturnStatus"]);
            Site.Sql("update lession_learnt_from_mistakes.assigned_to_department_details set Status='1' where mistake_id=@p0 and Department='T10-NUR'", id);
            Assert.Equal(new object[] { "1", "T10 Quality", "T10-PHA,T10-NUR,T10-BIO" }, Site.Query("select Status,Assigned_By,Assigned_To_Department from lession_learnt_from_mistakes.lession_learnt where id=@p0", id).Rows[0].ItemArray);

            var quality = P("Get_Lession_Learnt_Details", new { AdminPriority = 2 });
            var mine = quality.Single(m => (string)m["id"] == id);
            // 3 departments were assigned and 2 of them, PHA and BIO, still have Status '0'.
            Assert.Equal(new[] { 3, 2 }, new[] { (int)mine["Assinged_Department_Total_Count"], (int)mine["Pending_Department_Count"] });
            // Each item reads "department - Pending" or "department - Completed", in the order the
            // departments were assigned.
            Assert.Equal(new[] { "T10-PHA - Pending", "T10-NUR - Completed", "T10-BIO - Pending" }, mine["SubjectItemList"].Select(s => (string)s["Assinged_Department_Filled__Status"]));
            Assert.Equal("0", (string)quality.Single(m => (string)m["id"] == other)["Status"]);
            // With AdminPriority 1 the list is read for one department, and
            // Assigned_To_Department_Status is that department's own Status.
            var nursing = P("Get_Lession_Learnt_Details", new { AdminPriority = 1, Department = "T10-NUR" }).Single(m => (string)m["id"] == id);
            Assert.Equal("1", (string)nursing["Assigned_To_Department_Status"]);

            var one = P("Get_Lession_Learnt_Details_Based_ID", new { id }).Single();
            // The date comes back day-first as 14/07/2003, and Status is '1' after assignment.
            Assert.Equal(new[] { "14/07/2003", "10:30", "T10 wrong drug", "T10-NUR", "1" }, new[] { "mistake_happen", "Time", "Story_behind_the_mistake", "User1_Department", "Status" }.Select(k => (string)one[k]));
        }

        [Fact]
        public void Department_analysis_and_closure()
        {
            Clean();
            string id = NewMistake("T10 delay");
            // Starts from an already assigned mistake with two pending department rows, skipping
            // the assignment routes.
            Site.Sql("update lession_learnt_from_mistakes.lession_learnt set Status='1' where id=@p0; insert into lession_learnt_from_mistakes.assigned_to_department_details (mistake_id,Department,Status) values (@p0,'T10-PHA','0'),(@p0,'T10-NUR','0')", id);
            foreach (var dept in new[] { "T10-PHA", "T10-NUR" })
                Assert.Equal(1, (int)P("Update_Form2_Details", new { id, Department = dept, Patient_factors_Answer1 = dept + " patient", Process_factors_Answer2 = "no check", Workforce_factors_Answer2 = "short staff", Updated_By = "T10 " + dept })["ReturnStatus"]);
            var answers = P("Get_Assigned_Departments_Submitted_Data", new { id }).OrderBy(a => (string)a["Department"]).ToList();
            Assert.Equal(new[] { "T10-NUR", "T10-PHA" }, answers.Select(a => (string)a["Department"]));
            // Answers not sent, such as IT_factors_Answer1, come back as empty strings rather than
            // null.
            Assert.Equal(new[] { "T10-NUR patient", "no check", "short staff", "T10 T10-NUR", "" }, new[] { "Patient_factors_Answer1", "Process_factors_Answer2", "Workforce_factors_Answer2", "Updated_By", "IT_factors_Answer1" }.Select(k => (string)answers[0][k]));
            // Each department's submission sets its row to Status '1' and stamps Updated_Time, so
            // both rows count.
            Assert.Equal(2, Convert.ToInt32(Site.Query("select count(*) from lession_learnt_from_mistakes.assigned_to_department_details where mistake_id=@p0 and Status='1' and Updated_Time is not null", id).Rows[0][0]));

            // Closing the mistake moves its Status from '1' to '2'.
            Assert.Equal(1, (int)P("Update_Form4_Details", new { id })["ReturnStatus"]);
            Assert.Equal("2", Site.Query("select Status from lession_learnt_from_mistakes.lession_learnt where id=@p0", id).Rows[0][0]);
        }
    }
}
