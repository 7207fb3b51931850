/*
 * Covers the IP review endpoints for login, discharge-date lists, per-day and per-patient review
 * dates, and call-centre follow-ups. Each test reseeds the rows it needs through Seed or Site.Sql
 * and checks both the JSON results and, with Site.Query, the stored columns. The VALRALIN table
 * and the Quametro table get parallel tests, and the call-centre test runs one body against both
 * by swapping the table name and a route suffix. Review dates are stored as yyyy-MM-dd text but
 * read back as dd/MM/yyyy. An empty review date reads back as a single space, and "No Review Date"
 * is passed through unchanged.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/IPReview: the IP review login, the review dates of discharged patients (VALRALIN and Quametro lists) and the
    // call centre's follow-up calls. Every seeded user, UHID and encounter starts with T12.
    public class IPReviewTests
    {
        /// <summary>
        /// Column order shared by every Seed call. Each values tuple must list UHID, encounter,
        /// name, doctor, ward, department, discharge time, review date and mobile number in this
        /// order.
        /// </summary>
        const string Cols = " (UHID,`ENCOUNTER NO`,`Patient Name`,DoctorName,WardName,Department,`DOD - TIME`,`REVIEW DATE`,`MOBILE NO`) values ";

        /// <summary>
        /// table is joined straight into both statements, so it must be a bare table name inside
        /// his_db. Existing T12 UHIDs are removed first so that reruns start clean.
        /// </summary>
        static void Seed(string table, string rows)
        {
            Site.Sql("delete from his_db." + table + " where UHID like 'T12%'; insert into his_db." + table + Cols + rows);
        }

        [Fact]
        public void IP_review_login()
        {
            // The two users have the same password, but T12-ipr2 has IP_Review '0', so only
            // T12-ipr is expected to log in. IP_Review_Admin '2' is expected back as
            // AdminPriority.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T12-ipr%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Blocked,IP_Review,IP_Review_Admin) values ('T12-ipr','pw','T12 Caller','0','1','2'),('T12-ipr2','pw','T12 Other','0','0','1')");
            var ok = Site.Post("api/IPReview/LoginCheck", new { UserName = "T12-ipr", Password = "pw" });
            Assert.Equal("1|T12 Caller|2", ok["ReturnStatus"] + "|" + ok["EmpName"] + "|" + ok["AdminPriority"]);
            var no = Site.Post("api/IPReview/LoginCheck", new { UserName = "T12-ipr2", Password = "pw" });
            // A user without IP review access gets the same "Invalid Login" reply as one with a
            // wrong password.
            Assert.Equal("0|Invalid Login", no["ReturnStatus"] + "|" + no["ReturnMessage"]);
        }

        [Fact]
        public void IP_review_discharged_patients_and_review_date_VALRALIN()
        {
            // Discharge times are stored as text like "12-March-2001 10:30". T12-U1 has an empty
            // review date, U2 has the literal "No Review Date", U3 has a real date and U4 was
            // discharged on 10-March.
            Seed("discharge_list_for_ip_review", "('T12-U1','T12-E1','Anu','Dr Rao','W1','Cardiology','12-March-2001 10:30','','900'),('T12-U2','T12-E2','Babu','Dr Rao','W1','Cardiology','12-March-2001 11:00','No Review Date','901')," +
                 "('T12-U3','T12-E3','Chitra','Dr Sen','W2','Neurology','11-March-2001 09:00','2001-03-20','902'),('T12-U4','T12-E4','Devi','Dr Sen','W2','Neurology','10-March-2001 09:00','','903')");
            // The date list is compared whole and newest first, with 12-March-2001 listed once for
            // two patients and no entry for U4's 10-March-2001.
            Assert.Equal(new[] { "12-March-2001", "11-March-2001" }, Site.Get("api/IPReview/Get_Discharge_Dates_Details").Select(d => (string)d["EncounterDate"]));
            var day = Site.Post("api/IPReview/Get_Discharge_List", new { Discharge_Date = "12-March-2001" }).OrderBy(p => (string)p["EncounterNo"]).ToList();
            // U1's empty review date is expected as a single space, while U2's "No Review Date"
            // text comes back unchanged.
            Assert.Equal(new[] { "T12-E1|Anu| |W1|900", "T12-E2|Babu|No Review Date|W1|901" }, day.Select(p => p["EncounterNo"] + "|" + p["Patient_Name"] + "|" + p["Review_Date"] + "|" + p["Ward"] + "|" + p["MobileNo"]));
            // A stored 2001-03-20 is read back day first as 20/03/2001.
            Assert.Equal("20/03/2001", (string)Site.Post("api/IPReview/Get_Discharge_List", new { Discharge_Date = "11-March-2001" }).Single()["Review_Date"]);

            // 2001-03-18 is a Sunday: refused and nothing saved
            Assert.Equal(-1, (int)Site.Post("api/IPReview/Update_Review_Date", new { EncounterNo = "T12-E1", Review_Date = "2001-03-18", Entered_By = "T12 Nurse", Remarks = "Sunday" })["ReturnStatus"]);
            // 2001-03-19 is the Monday after the refused Sunday, and it returns 1.
            Assert.Equal(1, (int)Site.Post("api/IPReview/Update_Review_Date", new { EncounterNo = "T12-E1", Review_Date = "2001-03-19", Entered_By = "T12 Nurse", Remarks = "Review with echo" })["ReturnStatus"]);
            // The `ENTERED DATE` is not null condition confirms the update also stamped an entry
            // time. Status is set to '1', and the review date is stored in the yyyy-MM-dd form it
            // was posted in.
            Assert.Equal("2001-03-19|T12 Nurse|Review with echo|1", string.Join("|", Site.Query("select `REVIEW DATE`,`ENTERED BY`,REMARKS,Status from his_db.discharge_list_for_ip_review where `ENCOUNTER NO`='T12-E1' and `ENTERED DATE` is not null").Rows[0].ItemArray));
            var one = Site.Post("api/IPReview/Get_Discharge_List_for_Individual", new { EncounterNo = "T12-E1" }).Single();
            // In the single-patient view the review date is reformatted to dd/MM/yyyy, while
            // Discharge_Date keeps the stored text with its time.
            Assert.Equal("T12-U1|19/03/2001|12-March-2001 10:30|Dr Rao", one["UHID"] + "|" + one["Review_Date"] + "|" + one["Discharge_Date"] + "|" + one["Doctor"]);
            Assert.Equal("No Review Date", (string)Site.Post("api/IPReview/Get_Discharge_List_for_Individual", new { EncounterNo = "T12-E2" }).Single()["Review_Date"]);
        }

        [Fact]
        public void IP_review_discharged_patients_and_review_date_Quametro()
        {
            // T12-U10 starts with an empty review date so that a later step can set it to the
            // literal text "No Review Date".
            Seed("discharge_list_for_ip_review_valralin_quametro", "('T12-U5','T12-E5','Esha','Dr Rao','W1','Cardiology','12-March-2001 10:30','','900'),('T12-U6','T12-E6','Fahad','Dr Rao','W1','Cardiology','11-March-2001 10:30','2001-03-21','901'),('T12-U10','T12-E10','Jaya','Dr Rao','W1','Cardiology','12-March-2001 11:30','','910')");
            Assert.Equal(new[] { "12-March-2001", "11-March-2001" }, Site.Get("api/IPReview/Get_Discharge_Dates_Details_Quametro").Select(d => (string)d["EncounterDate"]));
            // The results are sorted in the test because the endpoint's order is not pinned. Both
            // empty review dates come back as a single space.
            Assert.Equal(new[] { "T12-E10| ", "T12-E5| " }, Site.Post("api/IPReview/Get_Discharge_List_Quametro", new { Discharge_Date = "12-March-2001" }).Select(p => p["EncounterNo"] + "|" + p["Review_Date"]).OrderBy(p => p));

            // Again 2001-03-18, a Sunday, is refused. The Quametro update takes no Remarks field.
            Assert.Equal(-1, (int)Site.Post("api/IPReview/Update_Review_Date_Quametro", new { EncounterNo = "T12-E5", Review_Date = "2001-03-18", Entered_By = "T12 Nurse" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/IPReview/Update_Review_Date_Quametro", new { EncounterNo = "T12-E5", Review_Date = "2001-03-22", Entered_By = "T12 Nurse" })["ReturnStatus"]);
            // Unlike the VALRALIN table, the Quametro check reads back no remarks column, only the
            // date, the user and Status '1'.
            Assert.Equal("2001-03-22|T12 Nurse|1", string.Join("|", Site.Query("select `REVIEW DATE`,`ENTERED BY`,Status from his_db.discharge_list_for_ip_review_valralin_quametro where `ENCOUNTER NO`='T12-E5'").Rows[0].ItemArray));
            Assert.Equal("22/03/2001", (string)Site.Post("api/IPReview/Get_Discharge_List_for_Individual_Quametro", new { EncounterNo = "T12-E5" }).Single()["Review_Date"]);

            // "No Review Date" is kept as it is, in the day list and for the patient
            Assert.Equal(1, (int)Site.Post("api/IPReview/Update_Review_Date_Quametro", new { EncounterNo = "T12-E10", Review_Date = "No Review Date", Entered_By = "T12 Nurse" })["ReturnStatus"]);
            Assert.Equal(new[] { "T12-E10|No Review Date", "T12-E5|22/03/2001" }, Site.Post("api/IPReview/Get_Discharge_List_Quametro", new { Discharge_Date = "12-March-2001" }).Select(p => p["EncounterNo"] + "|" + p["Review_Date"]).OrderBy(p => p));
            Assert.Equal("No Review Date", (string)Site.Post("api/IPReview/Get_Discharge_List_for_Individual_Quametro", new { EncounterNo = "T12-E10" }).Single()["Review_Date"]);
        }

        [Fact]
        public void IP_review_call_centre_first_and_second_calls()
        {
            // The rows span 10-February (E7 with a date, E10 with "No Review Date"), 11-February
            // (E8 with an empty review date) and 20-February (E9), which falls outside the queried
            // range.
            const string rows = "('T12-U7','T12-E7','Gopi','Dr Rao','W1','Cardiology','10-February-2001 10:30','2001-02-20','907'),('T12-U10','T12-E10','Jaya','Dr Rao','W1','Cardiology','10-February-2001 11:30','No Review Date','910'),('T12-U8','T12-E8','Hari','Dr Rao','W1','Cardiology','11-February-2001 10:30','','908'),('T12-U9','T12-E9','Indu','Dr Rao','W1','Cardiology','20-February-2001 10:30','','909')";
            // The same body runs once for each table, and suffix selects the matching route
            // family, so both variants must behave the same.
            foreach (var (table, suffix) in new[] { ("discharge_list_for_ip_review", ""), ("discharge_list_for_ip_review_valralin_quametro", "_Quametro") })
            {
                Seed(table, rows);
                // The range is posted as yyyy-MM-dd even though discharge times are stored as
                // "10-February-2001 10:30" text. Both ends are inclusive, so E8 on the 11th is
                // expected.
                var due = Site.Post("api/IPReview/Get_Discharge_List_Call_Center" + suffix, new { Discharge_Date1 = "2001-02-10", Discharge_Date2 = "2001-02-11" }).Where(p => ((string)p["UHID"]).StartsWith("T12")).OrderBy(p => (string)p["EncounterNo"]).ToList();
                // The sort is ordinal, so "T12-E10" comes before "T12-E7". Review dates follow the
                // same display rules as the day lists.
                Assert.Equal(new[] { "T12-E10|No Review Date", "T12-E7|20/02/2001", "T12-E8| " }, due.Select(p => p["EncounterNo"] + "|" + p["Review_Date"]));

                // This is the first call's update. The appointment fields are sent empty.
                var first = Site.Post("api/IPReview/Update_Call_Center_Details" + suffix, new { EncounterNo = "T12-E7", First_Review_Remarks = "Not reachable", First_Review_Comments = "Call again", UpdatedBy = "T12 Caller", Final_Status = "Pending", Appointment_Date = "", Doctor = "", Department = "", Slot_Time = "" });
                Assert.Equal(1, (int)first["ReturnStatus"]);
                // A range that starts and ends on the same day still returns that day's
                // discharges.
                var p7 = Site.Post("api/IPReview/Get_Discharge_List_Call_Center" + suffix, new { Discharge_Date1 = "2001-02-10", Discharge_Date2 = "2001-02-10" }).Single(p => (string)p["UHID"] == "T12-U7");
                // After the first call, Status is 2 and the first call's remarks, comments, caller
                // and final status are readable in the list.
                Assert.Equal("2|Not reachable|Call again|T12 Caller|Pending", p7["Status"] + "|" + p7["First_Review_Remarks"] + "|" + p7["First_Review_Comments"] + "|" + p7["UpdatedBy"] + "|" + p7["Final_Status"]);

                // The second-call update carries the appointment details.
                Site.Post("api/IPReview/Update_Call_Center_Details_for_Second_Review" + suffix, new { EncounterNo = "T12-E7", Second_Review_Remarks = "Booked", Second_Review_Comments = "Coming", UpdatedBy = "T12 Caller2", Final_Status = "Appointment", Appointment_Date = "2001-02-21", Doctor = "Dr Rao", Department = "Cardiology", Slot_Time = "10:00" });
                var row = Site.Query("select Status,`1st_Review_Remarks`,`2nd_Review_Remarks`,Second_Review_Comments,UPDATEDBY,Appointment_Date,Doctor,DepartmentName,SlotTime from his_db." + table + " where `ENCOUNTER NO`='T12-E7' and UPDATEDTIME is not null").Rows[0];
                // After the second call, Status is 3 and the first call's remarks are kept.
                // UPDATEDBY is overwritten by the second caller, and the appointment date, doctor,
                // department and slot are stored as text.
                Assert.Equal("3|Not reachable|Booked|Coming|T12 Caller2|2001-02-21|Dr Rao|Cardiology|10:00", string.Join("|", row.ItemArray));
                // E8 was never called, so its Status reads as empty; DBNull.ToString() also yields
                // "", so either NULL or an empty string passes.
                Assert.Equal("", Site.Query("select Status from his_db." + table + " where `ENCOUNTER NO`='T12-E8'").Rows[0][0].ToString());
            }
        }
    }
}
