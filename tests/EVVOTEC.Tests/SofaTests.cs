/*
 * Drives the SOFA routes over HTTP through Site.Post and checks both the answers and the rows left
 * in MariaDB through Site.Query. Each test first deletes its own T11S rows and seeds fresh ones
 * with Site.Sql, so a test does not depend on leftovers from earlier runs. The tests share one
 * database and run one at a time. The first test covers looking up and entering today's score for
 * an admitted patient. The second covers reviewing stored scores by date range and by patient,
 * then correcting one. The third covers the module's login, user name lookup and password change.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Sofa routes of Controllers/SofaController.cs: the ICU SOFA score of an inpatient (his.`inpatient expenses`, sofa.sofascore),
    // its review and correction, and the module's login and password; every seeded value starts with T11S.
    public class SofaTests
    {
        /// <summary>
        /// Column list for seeding sofa.sofascore directly. Each value tuple appended to it must
        /// give these thirteen columns in this order, with Ward holding the combined "ward / room"
        /// text the site itself stores.
        /// </summary>
        const string Scores = "insert into sofa.sofascore (UHID,Patient_Name,Date_of_Entry,Respiration,Coagulation,Liver,Cardiovascular,Central_Nervous_System,Renal,Total_Score,RegisteredBy,Doctor,Ward) values ";

        [Fact]
        public void Score_entry_for_an_inpatient()
        {
            // Clears any score or admission left by an earlier run, because the second save below
            // only answers -1 if no score exists yet. U1 is admitted under locname VALRALIN and U2
            // under PELMELIX; apart from names and rooms, that is the only difference between
            // them.
            Site.Sql("delete from sofa.sofascore where UHID like 'T11S%'; delete from his.`inpatient expenses` where UHID like 'T11S%';" +
                     "insert into his.`inpatient expenses` (UHID,patientname,ward,room,locname,doa,doctor) values ('T11S-U1','T11S Anand','ICU','12','VALRALIN','2024-03-01 10:00:00','Dr Rao')," +
                     "('T11S-U2','T11S Bala','ICU','14','PELMELIX','2024-03-02 10:00:00','Dr Sen');");
            // With no score yet, the lookup answers one row with ReturnStatus 1. Room is built as
            // ward, " / ", room, so ICU and 12 become "ICU / 12".
            var patient = Site.Post("api/Sofa/Get_Patient_Details", new { UHID = "T11S-U1" }).Single();
            Assert.Equal(new[] { "1", "T11S Anand", "ICU / 12", "Dr Rao" }, IncidentTests.Pick(patient, "ReturnStatus", "Patient_Name", "Room", "Doctor"));
            Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0), DateTime.Parse((string)patient["DOA"]));
            // U2 differs from U1 in locname (PELMELIX), and for it the lookup answers an empty
            // list.
            Assert.Empty(Site.Post("api/Sofa/Get_Patient_Details", new { UHID = "T11S-U2" }));

            var score = new { UHID = "T11S-U1", Patient_Name = "T11S Anand", Respiration = "2", Coagulation = "1", Liver = "0", Cardiovascular = "3", Central_Nervous_System = "1", Renal = "2", Total_Score = "9",
                RegisteredBy = "T11S Nurse", Doctor = "Dr Rao", Room = "ICU / 12" };
            // The first save answers 1. Saving the same patient again on the same day is refused
            // with -1, so the table keeps only one site-written row for U1.
            Assert.Equal(1, (int)Site.Post("api/Sofa/Insert_Sofa_Details", score)["ReturnStatus"]);
            Assert.Equal(-1, (int)Site.Post("api/Sofa/Insert_Sofa_Details", score)["ReturnStatus"]);
            // The seeding here never sets RegisteredDate, so a row with it set is one the site
            // wrote. Date_of_Entry is today, and Ward holds the Room value that was posted.
            var row = Site.Query("select Date_of_Entry,Ward,Total_Score,RegisteredBy from sofa.sofascore where UHID='T11S-U1' and RegisteredDate is not null").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(new object[] { DateTime.Today, "ICU / 12", "9", "T11S Nurse" }, row.ItemArray);

            // scored today: the lookup answers the stored score instead
            var stored = Site.Post("api/Sofa/Get_Patient_Details", new { UHID = "T11S-U1" }).Single();
            // ReturnStatus -1 marks the stored-score form of the answer, which carries the saved
            // fields, for example Respiration 2 and Total_Score 9.
            Assert.Equal(new[] { "-1", "T11S-U1", "ICU / 12", "2", "3", "9" }, IncidentTests.Pick(stored, "ReturnStatus", "UHID", "Room", "Respiration", "Cardiovascular", "Total_Score"));
        }

        [Fact]
        public void Score_review_and_correction()
        {
            // U3 gets scores on two days. U4 gets one score inside the range used below and one
            // outside it. These rows go straight into the table, not through the site.
            Site.Sql("delete from sofa.sofascore where UHID like 'T11S%';" + Scores +
                     "('T11S-U3','T11S Chitra','2003-02-11','1','1','1','1','1','1','6','N1','Dr Rao','ICU / 3'),('T11S-U3','T11S Chitra','2003-02-10','2','2','2','2','2','2','12','N1','Dr Rao','ICU / 3')," +
                     "('T11S-U4','T11S Devi','2003-02-11','0','0','0','1','0','0','1','N2','Dr Sen','ICU / 4'),('T11S-U4','T11S Devi','2003-03-01','0','0','0','0','0','0','0','N2','Dr Sen','ICU / 4');");
            // Dates are posted as yyyy-MM-dd and both ends of the range count: U3's two rows and
            // U4's first row come back, but U4's later row does not. Other patients may also have
            // scores in the range, hence the T11S filter.
            var range = Site.Post("api/Sofa/Get_Details", new { FromDate = "2003-02-10", ToDate = "2003-02-11" }).Where(s => ((string)s["UHID"]).StartsWith("T11S")).ToList();
            // Dates come back as dd/MM/yyyy, and the expected order puts U3's later day ahead of
            // its earlier one.
            Assert.Equal(new[] { "11/02/2003", "10/02/2003", "11/02/2003" }, range.Select(s => (string)s["Date_of_Entry"]));
            Assert.Equal(new[] { "T11S Devi", "1", "ICU / 4", "Dr Sen" }, IncidentTests.Pick(range[2], "Patient_Name", "Cardiovascular", "Room", "Doctor"));

            // A patient's history comes back oldest day first, so history[0] is the row with
            // Total_Score 12.
            var history = Site.Post("api/Sofa/Get_Particular_Score_Details_UHID_wise", new { UHID = "T11S-U3" }).ToList();
            Assert.Equal(new[] { "10/02/2003", "11/02/2003" }, history.Select(s => (string)s["Date_of_Entry"]));
            // The id from the history row is the key taken by both the single-score read and the
            // update.
            string id = (string)history[0]["id"];
            Assert.Equal(new[] { "T11S-U3", "12", "10/02/2003" }, IncidentTests.Pick(Site.Post("api/Sofa/Get_Particular_Score_Details", new { id }).Single(), "UHID", "Total_Score", "Date_of_Entry"));

            var fix = new { id, Respiration = "3", Coagulation = "2", Liver = "2", Cardiovascular = "2", Central_Nervous_System = "2", Renal = "2", Total_Score = "13" };
            // The caller sends Total_Score itself, and 3+2+2+2+2+2 gives the 13 posted. A
            // successful update answers 1.
            Assert.Equal(1, (int)Site.Post("api/Sofa/Update_Changes_in_Sofa", fix)["ReturnStatus"]);
            Assert.Equal(new[] { "3", "13" }, IncidentTests.Pick(Site.Post("api/Sofa/Get_Particular_Score_Details", new { id }).Single(), "Respiration", "Total_Score"));
            // The same patient's other day keeps its 6, so the update changes only the row with
            // the given id.
            Assert.Equal("6", Site.Query("select Total_Score from sofa.sofascore where UHID='T11S-U3' and Date_of_Entry='2003-02-11'").Rows[0][0]);
        }

        [Fact]
        public void Sofa_login_user_name_and_password()
        {
            // E1 has Sofa 1 and E2 has Sofa 0; both are unblocked, and empno equals Username for
            // each.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T11S%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Username,Password,empname,adminpriority,Blocked,Sofa) values " +
                     "('T11S-E1','T11S-E1','pw1','T11S One','1','0','1'),('T11S-E2','T11S-E2','pw2','T11S Two','0','0','0');");
            var ok = Site.Post("api/Sofa/LoginCheck_Sofa", new { UserName = "T11S-E1", Password = "pw1" });
            Assert.Equal(new[] { "1", "T11S One", "1" }, IncidentTests.Pick(ok, "ReturnStatus", "EmpName", "AdminPriority"));
            // E1 with a wrong password and E2 with its right password both get 0 and Invalid
            // Login, so E2's Sofa 0 alone is enough to refuse it.
            foreach (var bad in new[] { new { UserName = "T11S-E1", Password = "pw2" }, new { UserName = "T11S-E2", Password = "pw2" } })
                Assert.Equal(new[] { "0", "Invalid Login" }, IncidentTests.Pick(Site.Post("api/Sofa/LoginCheck_Sofa", bad), "ReturnStatus", "ReturnMessage"));
            // The name lookup still answers for E2, even though E2 cannot log in.
            Assert.Equal("T11S Two", (string)Site.Post("api/Sofa/Get_User_Name", new { UserName = "T11S-E2" })["EmpName"]);

            // the new password is the one the login checks
            Assert.Equal(new[] { "1", "Password Changed Successfully" }, IncidentTests.Pick(Site.Post("api/Sofa/ChangePasswordDetails", new { UserName = "T11S-E1", NewPassword = "pw9" }), "ReturnStatus", "ReturnMessage"));
            Assert.Equal(1, (int)Site.Post("api/Sofa/LoginCheck_Sofa", new { UserName = "T11S-E1", Password = "pw9" })["ReturnStatus"]);
            // The old password is refused once it has been changed.
            Assert.Equal(0, (int)Site.Post("api/Sofa/LoginCheck_Sofa", new { UserName = "T11S-E1", Password = "pw1" })["ReturnStatus"]);
        }
    }
}
