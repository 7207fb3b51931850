/*
 * Tests the knowledge name lookup, the IT contact directory and the safety culture survey routes
 * on rows prefixed T18S. Staff seeds two survey users with different AdminPriority and Status, and
 * the login, staff status, submit and report tests all use it. The submit test relies on Staff
 * resetting E1's Status to 0, so it can check that a submission sets it to 1. The report test
 * inserts answers directly and reads three aggregate routes over them.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.SafetyCultureSurvey.cs: the Knowledge app's name lookup, the IT contact directory and the
    // safety culture survey (login, staff status, answers, reports); every seeded value starts with T18S.
    public class LicenseSurveyTests
    {
        static void Staff()
        {
            // E1 starts with Status 0 and E2 with Status 1; AdminPriority is stored as text.
            Site.Sql("delete from hospital_survey.userdetails_feedback where empno like 'T18S%';" +
                     "insert into hospital_survey.userdetails_feedback (empno,empname,Username,Password,Department,Designation,AdminPriority,Status) values " +
                     "('T18S-E1','T18S Asha','t18s-asha','pw1','ICU','T18S-Nurse','1','0'),('T18S-E2','T18S Bala','t18s-bala','pw2','OT','T18S-Tech','2','1')");
        }

        [Fact]
        public void Knowledge_app_user_name_for_an_employee()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T18S%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,empname,Knowledge) values ('T18S-K1','T18S Kavi','1'),('T18S-K2','T18S Kumar','0')");
            // The Knowledge flag decides the result: K1 has it and gets a name, while K2 gets
            // null.
            Assert.Equal("T18S Kavi", (string)Site.Post("api/License/GetUserNameDetails_for_Knowledge", new { UserName = "T18S-K1" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/GetUserNameDetails_for_Knowledge", new { UserName = "T18S-K2" })["EmpName"]);
        }

        [Fact]
        public void IT_contact_directory()
        {
            Site.Sql("delete from helpdesk_it.it_contact_details where empname like 'T18S%';" +
                     "insert into helpdesk_it.it_contact_details (empname,mobile1,mobile2,Blocked) values ('T18S Desk','9001','9002','0'),('T18S Net','9003','','0'),('T18S Old','9004','','1')");
            // The directory is read with GET, and the blocked entry must be left out.
            var rows = Site.Get("api/License/Get_IT_Contact_Details").Where(r => ((string)r["EmpName"]).StartsWith("T18S")).ToList();
            Assert.Equal(new[] { "T18S Desk", "T18S Net" }, rows.Select(r => (string)r["EmpName"]).OrderBy(n => n));
            var desk = rows.Single(r => (string)r["EmpName"] == "T18S Desk");
            // The mobile columns come back renamed as Mobile1 and Mobile2.
            Assert.Equal("9001", (string)desk["Mobile1"]);
            Assert.Equal("9002", (string)desk["Mobile2"]);
        }

        [Fact]
        public void Safety_culture_survey_login_and_staff_status()
        {
            Staff();
            var ok = Site.Post("api/License/LoginCheck_Feedback", new { UserName = "t18s-bala", Password = "pw2" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T18S Bala", (string)ok["EmpName"]);
            Assert.Equal("OT", (string)ok["Department"]);
            // AdminPriority and Status come back as strings, while ReturnStatus is a number.
            Assert.Equal("2", (string)ok["AdminPriority"]);
            Assert.Equal("1", (string)ok["Status"]);
            var bad = Site.Post("api/License/LoginCheck_Feedback", new { UserName = "t18s-bala", Password = "pw1" });
            Assert.Equal(0, (int)bad["ReturnStatus"]);
            Assert.Equal("Invalid Login", (string)bad["ReturnMessage"]);

            // The staff lookup is keyed by Empno and must return exactly one row.
            var one = Site.Post("api/License/Get_Employee_Details_Safety_Culture_Survey_Feedback", new { Empno = "T18S-E1" }).Single();
            Assert.Equal("T18S Asha", (string)one["Name"]);
            Assert.Equal("T18S-Nurse", (string)one["Designation"]);
            Assert.Equal("ICU", (string)one["Department"]);
            Assert.Equal("0", (string)one["Status"]);
        }

        [Fact]
        public void Safety_culture_survey_submit_answers()
        {
            Staff();
            Site.Sql("delete from hospital_survey.feedback_details where CreatedBy like 'T18S%'");
            // Answers cycle through ABCDE by i mod 5: Q1 gives B, Q5 gives A and Q39 gives E.
            var answers = Enumerable.Range(1, 39).ToDictionary(i => "Q" + i, i => (object)"ABCDE".Substring(i % 5, 1));
            answers["Suggestions"] = "T18S more training";
            answers["CreatedBy"] = "T18S Asha";
            answers["Empno"] = "T18S-E1";
            // Empno ties the answers to the staff row whose Status the route updates.
            Assert.Equal(1, (int)Site.Post("api/License/Insert_Feedback_Details", answers)["ReturnStatus"]);

            var row = Site.Query("select Q1,Q5,Q39,Suggestions,Designation from hospital_survey.feedback_details where CreatedBy='T18S Asha'").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("B", row["Q1"]);
            Assert.Equal("A", row["Q5"]);
            Assert.Equal("E", row["Q39"]);
            Assert.Equal("T18S more training", row["Suggestions"]);
            // No Designation is sent, and the stored row holds a dash in its place.
            Assert.Equal("-", row["Designation"]);
            // Submitting marks E1 as done, moving Status from 0 to 1.
            Assert.Equal("1", Site.Query("select Status from hospital_survey.userdetails_feedback where empno='T18S-E1'").Rows[0][0]);
        }

        [Fact]
        public void Safety_culture_survey_reports()
        {
            Staff();
            // Two nurse answers from one ward and one tech answer from OT; CreatedBy carries the
            // prefix so the cleanup finds these rows.
            Site.Sql("delete from hospital_survey.feedback_details where CreatedBy like 'T18S%';" +
                     "insert into hospital_survey.feedback_details (Department,Designation,Q1,Q2,Q38,Suggestions,CreatedBy) values " +
                     "('T18S-Ward','T18S-Nurse','A','C','E','T18S fix lifts','T18S1'),('T18S-Ward','T18S-Nurse','A','D','E','T18S more staff','T18S2'),('T18S-OT','T18S-Tech','B','C','A','','T18S3')");
            // The Department field of this report holds the designation, so the seeded rows group
            // as T18S-Nurse and T18S-Tech.
            var counts = Site.Get("api/License/Get_Safety_Culture_Survey_Feedback_Count_Details_Departmentwise").Where(c => ((string)c["Department"]).StartsWith("T18S")).ToList();
            Assert.Equal(new[] { "T18S-Nurse", "T18S-Tech" }, counts.Select(c => (string)c["Department"]));
            // Each question column is counted per letter, and counts come back as strings: both
            // nurses answered A to Q1, giving Q1A 2 and Q1B 0, and their Q2 split between C and D,
            // giving Q2D 1.
            Assert.Equal("2", (string)counts[0]["Total_Employees"]);
            Assert.Equal("2", (string)counts[0]["Q1A"]);
            Assert.Equal("0", (string)counts[0]["Q1B"]);
            Assert.Equal("1", (string)counts[0]["Q2D"]);
            Assert.Equal("2", (string)counts[0]["Q38E"]);
            Assert.Equal("1", (string)counts[1]["Q38A"]);

            // Per-employee rows reflect the Status values seeded by Staff.
            var staff = Site.Get("api/License/Get_Safety_Culture_Survey_Feedack_Details_By_Emp").Where(s => ((string)s["EmpNo"]).StartsWith("T18S")).OrderBy(s => (string)s["EmpNo"]).ToList();
            Assert.Equal(new[] { "T18S Asha", "T18S Bala" }, staff.Select(s => (string)s["Empname"]));
            Assert.Equal("T18S-Tech", (string)staff[1]["Designation"]);
            Assert.Equal("1", (string)staff[1]["Status"]);

            // The prefix filter also drops the tech's empty suggestion, leaving the two ward
            // entries.
            var ideas = Site.Get("api/License/Get_Safety_Culture_Survey_Feedack_Sugessions").Where(s => ((string)s["Suggestions"]).StartsWith("T18S")).ToList();
            Assert.Equal(new[] { "T18S fix lifts", "T18S more staff" }, ideas.Select(s => (string)s["Suggestions"]).OrderBy(s => s));
            Assert.All(ideas, s => Assert.Equal("T18S-Ward", (string)s["Department"]));
        }
    }
}
