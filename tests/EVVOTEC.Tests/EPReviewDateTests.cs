/*
 * Exercises the ER review follow-up and document-upload endpoints end to end: each test clears and
 * seeds its own rows with raw SQL, posts to the API, then checks the JSON fields or reads the
 * table back to see what an update wrote. Seeding always deletes by a UHID or username pattern
 * before inserting, so a rerun starts from the same rows. API results are filtered to the seeded
 * prefix and usually sorted, because the shared tables may hold other rows and result order is not
 * what is under test. The tests share no state.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/EPReviewDate and api/ERReviewDate: the ER review follow-up (login, worklists, the ER team's and the call centre's
    // updates, reports) and the ER document-upload list. Every seeded user, UHID and encounter starts with T12.
    public class EPReviewDateTests
    {
        static void Seed(string uhids, string rows)
        {
            Site.Sql("delete from his_db.er_next_review_date where UHID like @p0; insert into his_db.er_next_review_date (`ENCOUNTER DATE`,UHID,`ENCOUNTER NO`,`Patient Name`,`ENCOUNTER TYPE`,`Doctor Name`,Review_Date,`APPOINTMENT FIXED_STATUS`,Appointment_Date,Appointment_Date2,Called_By_Aget) values " + rows, uhids);
        }

        [Fact]
        public void ER_review_login()
        {
            // The two users have the same password and differ only in ER_Review, so refusing
            // T12-err2 shows that login depends on that flag and not on the password alone. On
            // success the flag value comes back as AdminPriority.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T12-err%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Blocked,ER_Review) values ('T12-err','pw','T12 ER Nurse','0','3'),('T12-err2','pw','T12 Other','0','0')");
            var ok = Site.Post("api/ERReviewDate/LoginCheck", new { UserName = "T12-err", Password = "pw" });
            Assert.Equal("1|T12 ER Nurse|3", ok["ReturnStatus"] + "|" + ok["EmpName"] + "|" + ok["AdminPriority"]);
            var no = Site.Post("api/ERReviewDate/LoginCheck", new { UserName = "T12-err2", Password = "pw" });
            Assert.Equal("0|Invalid Login", no["ReturnStatus"] + "|" + no["ReturnMessage"]);
        }

        [Fact]
        public void ER_review_worklists_by_encounter_and_appointment_date()
        {
            // Three rows share one encounter day and W4 is on the next day. W3 has encounter type
            // 'op', W2 has no appointment, and W1 has a Review_Date and a '-' in
            // Appointment_Date2.
            Seed("T12-W%", "('12-March-2001','T12-W1','T12-X1','Anu','er','Dr Rao','2001-03-19','Yes','2001-03-20','-',null),('12-March-2001','T12-W2','T12-X2','Babu','er','Dr Rao','','No','',null,null)," +
                 "('12-March-2001','T12-W3','T12-X3','Chitra','op','Dr Rao','','No','2001-03-20',null,null),('13-March-2001','T12-W4','T12-X4','Devi','er','Dr Sen','','Yes','2001-03-20',null,null)");
            var dates = Site.Post("api/ERReviewDate/Get_Encounter_Dates_Details", new { }).Select(d => (string)d["EncounterDate"]).ToList();
            // The later day must come before the earlier one, so the list is expected newest
            // first. The >= 0 guard matters because a missing later day would give -1, which would
            // also compare as "before".
            Assert.True(dates.IndexOf("13-March-2001") >= 0 && dates.IndexOf("13-March-2001") < dates.IndexOf("12-March-2001"));
            // Appointment_Date is stored as yyyy-MM-dd but is listed back as day, full month name
            // and four-digit year.
            Assert.Contains("20-March-2001", Site.Post("api/ERReviewDate/Get_Appointment_Dates_Details", new { }).Select(d => (string)d["Appointment_Date"]));

            // The worklist is asked for by an ISO date, although the rows store the encounter date
            // as day-monthname-year text.
            var day = Site.Post("api/EPReviewDate/Get_ER_List", new { EncounterDate = "2001-03-12" }).Where(p => ((string)p["UHID"]).StartsWith("T12-W")).OrderBy(p => (string)p["UHID"]).ToList();
            // Only W1 and W2 come back. W3 is on the same day but has type 'op', and W4 is on
            // another day. W1's appointment is reformatted to dd/MM/yyyy, while both W1's '-'
            // second date and W2's empty values come back as empty strings.
            Assert.Equal(new[] { "T12-X1|Anu|20/03/2001||Yes", "T12-X2|Babu|||No" }, day.Select(p => p["EncounterNo"] + "|" + p["Patient_Name"] + "|" + p["Appointment_Date"] + "|" + p["Appointment_Date2"] + "|" + p["Appointment_Fixed_Status"]));
            // Matching by appointment date returns W1 and W4, whatever their encounter day. W3 has
            // the same appointment date but is left out as an 'op' row.
            var booked = Site.Post("api/EPReviewDate/Get_ER_List_for_Appointment", new { Appointment_Date = "20-March-2001" }).Where(p => ((string)p["UHID"]).StartsWith("T12-W"));
            Assert.Equal(new[] { "T12-X1", "T12-X4" }, booked.Select(p => (string)p["EncounterNo"]).OrderBy(e => e));

            var one = Site.Post("api/EPReviewDate/Get_ER_List_Particular", new { EncounterNo = "T12-X2" }).Single();
            // If a row has no review or appointment date, the single-encounter lookup returns '-'
            // for both.
            Assert.Equal("-|-|Dr Rao", one["Review_Date"] + "|" + one["Appointment_Date"] + "|" + one["Doctor"]);
            // If the dates are present, they come back unchanged as yyyy-MM-dd, unlike the
            // worklist's dd/MM/yyyy. Each field name triggers a separate post of the same
            // encounter.
            Assert.Equal("2001-03-19|2001-03-20", string.Join("|", new[] { "Review_Date", "Appointment_Date" }.Select(f => Site.Post("api/EPReviewDate/Get_ER_List_Particular", new { EncounterNo = "T12-X1" }).Single()[f])));
        }

        [Fact]
        public void ER_review_update_admin_edit_and_call_centre_outcome()
        {
            // X7 is seeded with an empty fixed-status and a null Appointment_Date, where X5 and X6
            // have the reverse.
            Seed("T12-V%", "('14-March-2001','T12-V5','T12-X5','Esha','er','Dr Rao','',null,'',null,null),('14-March-2001','T12-V6','T12-X6','Fahad','er','Dr Rao','',null,'',null,null),('14-March-2001','T12-V7','T12-X7','Gopi','er','Dr Rao','','',null,null,null)");
            var er = Site.Post("api/EPReviewDate/Update_ER_Details", new { EncounterNo = "T12-X5", Outcome = "Discharged", Diagnosis = "Gastritis", Staff_Details = "T12 Nurse", DAMA_Reasons = "", Review_Date = "2001-03-21", Remarks = "Review in OPD", ER_Person_name = "Dr ER", MLC_Status = "No", Calling_Date = "2001-03-15", Called_By = "T12 ER", Appointment_Fixed_Status = "No", Appointment_Date = "", Slot_Time = "", Doctor = "", Called_Time_ER = "10:00" });
            Assert.Equal(1, (int)er["ReturnStatus"]);
            // The row only matches if Updated_Time_ER was stamped. Called_By is stored in `CALLED
            // BY`, and Status is expected to become 2.
            Assert.Equal("Discharged|Gastritis|2001-03-21|Review in OPD|No|T12 ER|2", string.Join("|", Site.Query("select OUTCOME,Diagnosis,Review_Date,Remarks,`APPOINTMENT FIXED_STATUS`,`CALLED BY`,Status from his_db.er_next_review_date where `ENCOUNTER NO`='T12-X5' and Updated_Time_ER is not null").Rows[0].ItemArray));
            // The admin edit stores Slot_Time in Appointment_Time and Doctor in Doctor_Name_ER,
            // and also sets Status to 2.
            Site.Post("api/EPReviewDate/Update_ER_Details_for_Admin", new { EncounterNo = "T12-X6", Review_Date = "2001-03-22", Appointment_Fixed_Status = "Yes", Appointment_Date = "2001-03-22", Doctor = "Dr Sen", Slot_Time = "09:30", ER_Person_name = "Dr Admin", Remarks = "Booked by ER" });
            Assert.Equal("Yes|2001-03-22|09:30|Dr Sen|2", string.Join("|", Site.Query("select `APPOINTMENT FIXED_STATUS`,Appointment_Date,Appointment_Time,Doctor_Name_ER,Status from his_db.er_next_review_date where `ENCOUNTER NO`='T12-X6'").Rows[0].ItemArray));

            // the call centre books, at the slot it gives, only where the ER fixed no appointment, and saves its own answer
            foreach (var x in new[] { "T12-X5", "T12-X6", "T12-X7" })
                Site.Post("api/EPReviewDate/Update_CT_Team_Details", new { EncounterNo = x, First_Review_Remarks = "Called", Calling_Date = "2001-03-16", Called_Time = "11:15", Slot_Time = "12:00", Appointment_Fixed_Status = "Yes", Appointment_Date = "2001-03-23", Appointment_Consultant_Name = "Dr Kumar", Called_By_Aget = "T12 Agent", Final_Status = "Done" });
            // Ordering by UHID lines the rows up as V5, V6, V7 to match the expected array.
            var rows = Site.Query("select `ENCOUNTER NO`,`1st Followup`,`Called Date`,Appointment_booked_Status_Agent,Appointment_Date,Appointment_Time,Doctor_Name_ER,Called_By_Aget,Status from his_db.er_next_review_date where UHID like 'T12-V%' order by UHID").Rows.Cast<System.Data.DataRow>();
            // X5 had no fixed appointment, so the call centre's date and slot are stored. X6 keeps
            // the admin's date and slot, but its Doctor_Name_ER is still replaced by the agent's
            // consultant. Both reach Status 3. X7 joins to eight empty values, so every selected
            // column stayed null or empty.
            Assert.Equal(new[] { "T12-X5|Called|2001-03-16|Yes|2001-03-23|12:00|Dr Kumar|T12 Agent|3", "T12-X6|Called|2001-03-16|Yes|2001-03-22|09:30|Dr Kumar|T12 Agent|3", "T12-X7||||||||" },
                rows.Select(r => string.Join("|", r.ItemArray)));
            // A repeat post for X7, the encounter the loop left untouched, reports ReturnStatus 0.
            Assert.Equal(0, (int)Site.Post("api/EPReviewDate/Update_CT_Team_Details", new { EncounterNo = "T12-X7", Called_By_Aget = "T12 Agent" })["ReturnStatus"]);
        }

        [Fact]
        public void ER_review_reports()
        {
            Seed("T12-R%", "('10-March-2001','T12-R1','T12-X8','Hari','er','Dr Rao','','Yes','2001-03-20',null,'T12 Agent'),('10-March-2001','T12-R2','T12-X9','Indu','er','Dr Rao','','No','',null,'')," +
                 "('10-March-2001','T12-R3','T12-X10','Jaya','op','Dr Rao','','No',null,null,null),('11-March-2001','T12-R4','T12-X11','Kiran','er','Dr Rao','','No','',null,'T12 Agent')," +
                 "('09-March-2001','T12-R5','T12-X12','Lata','op','Dr Rao','','No',null,null,null)");
            // The range is inclusive and keeps only 'er' rows, so X10 ('op') is dropped. X12 falls
            // before the range.
            var rows = Site.Post("api/EPReviewDate/Get_ER_List_for_Appointment_For_Report", new { FromDate = "2001-03-10", ToDate = "2001-03-11" }).Where(p => ((string)p["UHID"]).StartsWith("T12-R"));
            // Only X8 has an appointment date, shown as dd/MM/yyyy. X9's empty date and X11's
            // empty date both come back empty.
            Assert.Equal(new[] { "T12-X11|", "T12-X8|20/03/2001", "T12-X9|" }, rows.Select(p => p["EncounterNo"] + "|" + p["Appointment_Date"]).OrderBy(e => e));
            // per encounter date: all, called by an agent (not empty), still to call, with an appointment; 0 called on the 9th
            var days = Site.Post("api/EPReviewDate/Get_Report_Details", new { FromDate = "2001-03-09", ToDate = "2001-03-11" });
            // Worked case for the middle day: X8, X9 and X10 give a total of 3. Only X8 has an
            // agent name (X9's is '' and X10's is null), so 1 is called and 2 are still to call.
            // X8's 'Yes' gives 1 appointment. Unlike the worklist, these counts include 'op' rows.
            // Days come newest first, with a two-digit year.
            Assert.Equal(new[] { "11-March-01|1|1|0|0", "10-March-01|3|1|2|1", "09-March-01|1|0|1|0" }, days.Select(d => d["EncounterDate"] + "|" + d["Total_Base"] + "|" + d["Calling_Done"] + "|" + d["Calls_to_be_done"] + "|" + d["Appointment"]));
        }

        [Fact]
        public void ER_document_upload_todays_ER_visits_with_follow_up_status()
        {
            // Of the four visits, V1 and V2 are in emergency departments on the requested day, V3
            // is in Cardiology on that day, and V4 is on the next day. Only V1 gets an
            // er_followup_data row.
            Site.Sql("delete from his.`patient visit` where UHID like 'T12-ER%'; delete from qms.er_followup_data where ENCOUNTERNO like 'T12-ER%';" +
                     "insert into his.`patient visit` (`Visit ID`,UHID,PatientName,Age,Gender,`Visit Date`,`Mobile number`,Careprovider,Department,`Patient Visit Type`,Payor,`Referral Type`,`Referred By`,State,Country) values " +
                     "('T12-ERV1','T12-ER1','Anu','40','F','2001-03-12 09:00','900','Dr Rao','Emergency Medicine','New','Self','Walk-in','','Kerala','India')," +
                     "('T12-ERV2','T12-ER2','Babu','5','M','2001-03-12 11:00','901','Dr Sen','Paediatrics Emergency','Review','TPA','Doctor','Dr Paul','Goa','India')," +
                     "('T12-ERV3','T12-ER3','Chitra','50','F','2001-03-12 10:00','902','Dr Rao','Cardiology','New','Self','','','Kerala','India'),('T12-ERV4','T12-ER4','Devi','30','F','2001-03-13 10:00','903','Dr Rao','Emergency Medicine','New','Self','','','Kerala','India');" +
                     "insert into qms.er_followup_data (ENCOUNTERNO) values ('T12-ERV1')");
            var list = Site.Post("api/EPReviewDate/Get_ER_List_for_Document_Uploading", new { FromDate = "2001-03-12" }).Where(p => ((string)p["UHID"]).StartsWith("T12-ER")).ToList();
            // Only V2 and V1 are listed, latest visit first. Status is 1 only for V1, which has a
            // follow-up row, and the referral fields pass through as seeded, empty ones included.
            Assert.Equal(new[] { "T12-ERV2|12/03/2001 11:00|Babu|M|Dr Sen|TPA|Doctor|Dr Paul|Goa|0", "T12-ERV1|12/03/2001 09:00|Anu|F|Dr Rao|Self|Walk-in||Kerala|1" },
                list.Select(p => p["EncounterNo"] + "|" + p["EncounterDate"] + "|" + p["Patient_Name"] + "|" + p["Sex"] + "|" + p["Doctor"] + "|" + p["Pay_Type"] + "|" + p["Referred_Type"] + "|" + p["Referred_By_Name"] + "|" + p["State"] + "|" + p["Status"]));
            var one = Site.Post("api/EPReviewDate/Get_ER_List_for_Document_Uploading_Particular", new { EncounterNo = "T12-ERV1" }).Single();
            // The single-visit lookup adds fields the list is not checked for, such as UHID,
            // department, mobile and country, and repeats the follow-up Status.
            Assert.Equal("T12-ER1|Emergency Medicine|900|India|1", one["UHID"] + "|" + one["Department"] + "|" + one["MobileNo"] + "|" + one["Country"] + "|" + one["Status"]);
        }
    }
}
