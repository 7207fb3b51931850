/*
 * Seeds rows into the review table and drives the call centre routes: login, the call list for a
 * review date, the two call outcomes, and the daily and detail reports. Seed deletes every T12
 * review row before inserting, so each test starts with only its own rows. The outcome test makes
 * its calls in order, because the second review sets status 3 on top of the first call's remarks.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/OPReviewDate: the OP review call centre's login, follow-up call list, call outcomes and reports.
    // Every seeded user, UHID and encounter starts with T12.
    public class OPReviewDateTests
    {
        /// <summary>
        /// rows must be a comma-separated list of ten-value tuples in the order of the column list.
        /// </summary>
        static void Seed(string rows)
        {
            Site.Sql("delete from his_db.op_next_review_date where UHID like 'T12%'; insert into his_db.op_next_review_date (UHID,`ENCOUNTER NO`,`Patient Name`,`MOBILE NO`,`Doctor Name`,Department,`Encounter Date`,`Followup Date`,`1st_Review_Remarks`,Appointment_Date) values " + rows);
        }

        [Fact]
        public void OP_review_call_centre_login()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T12-opr%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Blocked,OP_Review) values ('T12-opr','pw','T12 Caller','0','1'),('T12-opr2','pw','T12 Gone','1','1')");
            // T12-opr is unblocked and has the OP_Review flag, so it logs in and the reply carries
            // its name.
            Assert.Equal("1|T12 Caller", string.Join("|", new[] { "ReturnStatus", "EmpName" }.Select(f => Site.Post("api/OPReviewDate/LoginCheck", new { UserName = "T12-opr", Password = "pw" })[f])));
            // T12-opr2 has the same flag and password but Blocked 1, so its login is refused.
            var no = Site.Post("api/OPReviewDate/LoginCheck", new { UserName = "T12-opr2", Password = "pw" });
            Assert.Equal("0|Invalid Login", no["ReturnStatus"] + "|" + no["ReturnMessage"]);
        }

        [Fact]
        public void OP_review_follow_up_call_list_by_review_date()
        {
            Seed("('T12-U1','T12-O1','Anu','900','Dr Rao','Cardiology','01-03-2001','14-03-2001',null,null),('T12-U2','T12-O2','Babu','901','Dr Sen','Neurology','01-03-2001','14/03/2001',null,null)," +
                 "('T12-U3','T12-O3','Chitra','902','Dr Rao','Cardiology','02-03-2001','15-03-2001',null,null)");
            var dates = Site.Post("api/OPReviewDate/Get_Encounter_Dates_Details", new { }).Select(d => (string)d["EncounterDate"]).ToList();
            // The list named EncounterDate carries follow-up dates, since 15-03-2001 occurs in the
            // seed only as a follow-up date, and it puts the later date first.
            Assert.True(dates.IndexOf("15-03-2001") >= 0 && dates.IndexOf("15-03-2001") < dates.IndexOf("14-03-2001"));

            // Asking for 2001-03-14 returns both rows due that day, even though T12-O2 stores the
            // date with slashes, and leaves out T12-O3, which is due a day later; Review_Date
            // comes back as stored.
            var due = Site.Post("api/OPReviewDate/Get_OP_List", new { EncounterDate = "2001-03-14" }).Where(p => ((string)p["UHID"]).StartsWith("T12")).OrderBy(p => (string)p["EncounterNo"]).ToList();
            Assert.Equal(new[] { "T12-O1|Anu|900|Dr Rao|01-03-2001|14-03-2001", "T12-O2|Babu|901|Dr Sen|01-03-2001|14/03/2001" },
                due.Select(p => p["EncounterNo"] + "|" + p["Patient_Name"] + "|" + p["MobileNo"] + "|" + p["Doctor"] + "|" + p["Encounter_Date"] + "|" + p["Review_Date"]));
            Assert.Equal("Chitra", (string)Site.Post("api/OPReviewDate/Get_OP_List_Particular", new { EncounterNo = "T12-O3" }).Single()["Patient_Name"]);
            // An unknown encounter yields an empty list.
            Assert.Empty(Site.Post("api/OPReviewDate/Get_OP_List_Particular", new { EncounterNo = "T12-none" }));
        }

        [Fact]
        public void OP_review_first_and_second_call_outcome()
        {
            Seed("('T12-U4','T12-O4','Devi','903','Dr Rao','Cardiology','03-03-2001','16-03-2001',null,null),('T12-U5','T12-O5','Esha','904','Dr Rao','Cardiology','03-03-2001','16-03-2001',null,null)");
            var first = Site.Post("api/OPReviewDate/Update_Call_Center_Details", new { EncounterNo = "T12-O4", First_Review_Remarks = "Busy", First_Review_Comments = "Call evening", UpdatedBy = "T12 Caller", Final_Status = "Pending" });
            Assert.Equal(1, (int)first["ReturnStatus"]);
            var p = Site.Post("api/OPReviewDate/Get_OP_List_Particular", new { EncounterNo = "T12-O4" }).Single();
            // After the first call Status becomes 2, and the first remarks, comments, caller and
            // final status are stored.
            Assert.Equal("2|Busy|Call evening|T12 Caller|Pending", p["Status"] + "|" + p["First_Review_Remarks"] + "|" + p["First_Review_Comments"] + "|" + p["UpdatedBy"] + "|" + p["Final_Status"]);

            Site.Post("api/OPReviewDate/Update_Call_Center_Details_for_Second_Review", new { EncounterNo = "T12-O4", Second_Review_Remarks = "Booked", Second_Review_Comments = "Confirmed", UpdatedBy = "T12 Caller2", Final_Status = "Appointment", Appointment_Date = "2001-03-17", Doctor = "Dr Rao", Department = "Cardiology", Slot_Time = "11:00" });
            p = Site.Post("api/OPReviewDate/Get_OP_List_Particular", new { EncounterNo = "T12-O4" }).Single();
            // The second review moves Status to 3, keeps the first call's remarks, and adds the
            // appointment date, consultant, department and slot.
            Assert.Equal("3|Busy|Booked|Confirmed|2001-03-17|Dr Rao|Cardiology|11:00", p["Status"] + "|" + p["First_Review_Remarks"] + "|" + p["Second_Review_Remarks"] + "|" + p["Second_Review_Comments"] + "|" + p["Appointment_Date"] + "|" + p["Appointment_Consultant_Name"] + "|" + p["Appointment_Consultant_Department"] + "|" + p["Slot_Time"]);
            // A row with no call made has an empty string as its Status.
            Assert.Equal("", (string)Site.Post("api/OPReviewDate/Get_OP_List_Particular", new { EncounterNo = "T12-O5" }).Single()["Status"]);
        }

        [Fact]
        public void OP_review_daily_summary_and_detail_report()
        {
            Seed("('T12-U6','T12-O6','Fahad','905','Dr Rao','Cardiology','10-03-2001','20-03-2001','Reached','2001-03-20'),('T12-U7','T12-O7','Gopi','906','Dr Rao','Cardiology','10-03-2001','20-03-2001','',null)," +
                 "('T12-U8','T12-O8','Hari','907','Dr Rao','Cardiology','10-03-2001','20-03-2001',null,''),('T12-U9','T12-O9','Indu','908','Dr Rao','Cardiology','11-03-2001','21-03-2001','Busy',null)," +
                 "('T12-U0','T12-O0','Jaya','909','Dr Rao','Cardiology','12-03-2001','22-03-2001',null,null)");
            // Worked through the seed: the 10th has three rows, and only T12-O6 has a first remark
            // that is not empty, so 1 call is done and 2 are left. Only T12-O6's appointment date
            // counts, because T12-O8's is an empty string. The rows come newest date first.
            var days = Site.Post("api/OPReviewDate/Get_Report_Details", new { FromDate = "2001-03-10", ToDate = "2001-03-12" }).ToList();
            // per encounter date: all, called (a first remark that is not empty), still to call, with an appointment; 0 called on the 12th
            Assert.Equal(new[] { "12-03-2001|1|0|1|0", "11-03-2001|1|1|0|0", "10-03-2001|3|1|2|1" }, days.Select(d => d["EncounterDate"] + "|" + d["Total_Base"] + "|" + d["Calling_Done"] + "|" + d["Calls_to_be_done"] + "|" + d["Appointment"]));
            // The detail report covers the 10th through the 11th inclusive, so T12-O0 from the
            // 12th is left out.
            var rows = Site.Post("api/OPReviewDate/Get_Patient_Details_for_Report2", new { FromDate = "2001-03-10", ToDate = "2001-03-11" }).Where(r => ((string)r["UHID"]).StartsWith("T12"));
            Assert.Equal(new[] { "T12-O6", "T12-O7", "T12-O8", "T12-O9" }, rows.Select(r => (string)r["EncounterNo"]).OrderBy(e => e));
        }
    }
}
