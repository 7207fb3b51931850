/*
 * Integration tests that seed rows straight into the database with Site.Sql, call the api/License
 * routes, and check both the JSON fields that come back and the rows the routes write. Each test
 * first deletes its own T19V rows, so a rerun starts from the same state. Results are filtered by
 * that prefix because the shared tables may hold other rows. Several checks depend on call order:
 * a status update or password change must run before the read that sees its effect.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.ScoreCardEntry.cs: outsourced lab report SMS list, the surgical
    // score card (login, OT list, entry per site, report) and the PELMELIX phone directory. Seeded values start with T19V.
    public class AlvoriaLicenseTests
    {
        /// <summary>
        /// Seeds six uploads. The expected list keeps only E1, E2 and E6, the three that are OP,
        /// have STATUS '0', were uploaded yesterday and have a registered mobile number. E3 is IP,
        /// E4 was uploaded today, E5 is already '1', and none of those three has a mobile row.
        /// </summary>
        [Fact]
        public void Outsourced_lab_reports_dispatch_list_and_mark_sent()
        {
            // Column list shared by every seeded row below; the names with spaces need MySQL
            // backquotes.
            const string Upload = "insert into lab_reports.outsource_lab_report_upload (UHID,`ENCOUNTER NR`,`PATIENT NAME`,`PATIENT TYPE`,`SAMPLE COLLECTED DATETIME`,`REPORT UPLOADED DATETIME`,`REPORT FILE NAME`,`SATELLITE LOCATION NAME`,STATUS) values ";
            // @y and @t are session variables holding yesterday 18:40 and today 09:00, formatted
            // as day, month name and year, so the seeded upload times move with the day the test
            // runs.
            Site.Sql("delete from lab_reports.outsource_lab_report_upload where UHID like 'T19V%'; delete from his.`new registration report` where UHID like 'T19V%';" +
                     "set @y = date_format(curdate() - interval 1 day, '%d-%M-%Y 18:40'), @t = date_format(curdate(), '%d-%M-%Y 09:00');" + Upload +
                     "('T19V-P1','T19V-E1','Anu','OP','2031-02-03 08:30',@y,'r/e1.pdf','Anna Nagar','0'),('T19V-P2','T19V-E2','Bala','OP','2031-02-04 09:30',@y,'r/e2.pdf','T Nagar','0')," +
                     "('T19V-P3','T19V-E3','Chitra','IP','2031-02-04 09:30',@y,'r/e3.pdf','T Nagar','0'),('T19V-P4','T19V-E4','Dev','OP','2031-02-04 09:30',@t,'r/e4.pdf','T Nagar','0')," +
                     "('T19V-P5','T19V-E5','Esha','OP','2031-02-04 09:30',@y,'r/e5.pdf','T Nagar','1'),('T19V-P6','T19V-E6','Fahad','OP',null,@y,'r/e6.pdf','T Nagar','0');" +
                     "insert into his.`new registration report` (UHID,`Mobile No`) values ('T19V-P1','9190000061'),('T19V-P2','9190000062'),('T19V-P6','9190000066')");
            // The prefix filter keeps the check independent of any other pending rows in the
            // shared table.
            var list = Site.Get("api/License/Get_Patient_Details_for_Lab_Reports_Sending_for_Outsource").Where(r => ((string)r["UHID"]).StartsWith("T19V")).ToList();
            // Each row is flattened to one string and the set is sorted, so the route's order does
            // not matter. BillDate comes out as day/month/year of the collection time, and E6's
            // null collection time gives an empty field, hence the double space.
            Assert.Equal(new[] { "T19V-E1 9190000061 Anu 03/02/2031 r/e1.pdf Anna Nagar", "T19V-E2 9190000062 Bala 04/02/2031 r/e2.pdf T Nagar", "T19V-E6 9190000066 Fahad  r/e6.pdf T Nagar" },
                list.Select(r => r["EncounterNo"] + " " + r["Mobile_No"] + " " + r["PatientName"] + " " + r["BillDate"] + " " + r["Report_URL"] + " " + r["SATELLITE_LOCATION_NAME"]).OrderBy(s => s));

            // The update is keyed by encounter and carries the mobile number the report went to;
            // it must answer ReturnStatus 1.
            Assert.Equal(1, (int)Site.Post("api/License/Update_Status_for_Lab_Outsource", new { MobileNo = "9190000061", EncounterNo = "T19V-E1" })["ReturnStatus"]);
            // The where clause requires a non-null trigger time, so Rows[0] throws and fails the
            // test if the update did not set one.
            var sent = Site.Query("select STATUS,Report_Sent_Mobile_No from lab_reports.outsource_lab_report_upload where `ENCOUNTER NR`='T19V-E1' and Report_Triggeed_Time is not null").Rows[0];
            // STATUS becomes the text '1' and the passed mobile number is stored with it.
            Assert.Equal(new object[] { "1", "9190000061" }, sent.ItemArray);
            // Read after the update, E1 is gone. Unlike the first read this compares without
            // sorting, so it depends on the route's row order.
            Assert.Equal(new[] { "T19V-E2", "T19V-E6" }, Site.Get("api/License/Get_Patient_Details_for_Lab_Reports_Sending_for_Outsource").Where(r => ((string)r["UHID"]).StartsWith("T19V")).Select(r => (string)r["EncounterNo"]));
        }

        /// <summary>
        /// Besides the valid user, one seeded user is blocked and one has Score_Card_Quality '0'.
        /// The doctor masters row links the valid login name to a doctor ID through MGMID.
        /// </summary>
        [Fact]
        public void Score_card_login_user_name_and_password_change()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T19V%'; delete from his.`doctor masters` where MGMID like 'T19V%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,empno,Score_Card_Quality) values " +
                     "('T19V-doc','pw1','Dr Vel','Surgery','0','T19V-E1','2'),('T19V-gone','pw1','Dr Gone','Surgery','1','T19V-E2','2'),('T19V-none','pw1','Dr None','Surgery','0','T19V-E3','0');" +
                     "insert into his.`doctor masters` (DoctorID,Name,MGMID) values ('T19V-D1','Dr Vel','T19V-doc')");
            var ok = Site.Post("api/License/LoginCheck_Score_Card", new { UserName = "T19V-doc", Password = "pw1" });
            // AdminPriority echoes the user's Score_Card_Quality, and DoctorID is taken from the
            // doctor masters row whose MGMID equals the login name.
            Assert.Equal((1, "Dr Vel", "Surgery", "2", "T19V-D1"), ((int)ok["ReturnStatus"], (string)ok["EmpName"], (string)ok["Department"], (string)ok["AdminPriority"], (string)ok["DoctorID"]));
            // A wrong password, a blocked user and a quality '0' user must all get the same
            // ReturnStatus 0 and message.
            foreach (var bad in new[] { new { UserName = "T19V-doc", Password = "pw9" }, new { UserName = "T19V-gone", Password = "pw1" }, new { UserName = "T19V-none", Password = "pw1" } })
            {
                var no = Site.Post("api/License/LoginCheck_Score_Card", bad);
                Assert.Equal((0, "Invalid Login"), ((int)no["ReturnStatus"], (string)no["ReturnMessage"]));
            }
            // The name lookup is keyed by empno, although the body field is called UserName.
            Assert.Equal("Dr Vel", (string)Site.Post("api/License/Get_User_Name_Score_Card", new { UserName = "T19V-E1" })["EmpName"]);
            // The quality '0' user's empno yields a null EmpName, so this lookup also leaves that
            // user out.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_Score_Card", new { UserName = "T19V-E3" })["EmpName"]);

            var changed = Site.Post("api/License/ChangePasswordDetails_for_Score_Card", new { UserName = "T19V-doc", NewPassword = "pw2" });
            Assert.Equal((1, "Password Changed Successfully"), ((int)changed["ReturnStatus"], (string)changed["ReturnMessage"]));
            // The new password works at once for login.
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_Score_Card", new { UserName = "T19V-doc", Password = "pw2" })["ReturnStatus"]);
        }

        /// <summary>
        /// Builds one OT report row under the HIS column names, spaces included. Surgeon,
        /// department and doctor ID are fixed, so only patient, encounter and date vary.
        /// </summary>
        static Dictionary<string, string> OtLine(string uhid, string encounter, string name, string date)
        {
            return new Dictionary<string, string> { ["UHID"] = uhid, ["ENCOUNTER NO"] = encounter, ["PATIENT NAME"] = name, ["SURGEON NAME"] = "Dr Vel", ["DATE"] = date, ["Department"] = "Surgery", ["SURGEON DOCTOR ID"] = "T19V-D1" };
        }

        /// <summary>
        /// The pre-seeded card has encounter E1 but a different UHID. The OT list still reports
        /// RecordCount 1 for E1, so, in this data, matching is by encounter number. Its old
        /// Registered_Time keeps it out of the today-only query further down.
        /// </summary>
        [Fact]
        public void Surgical_outcome_score_cards()
        {
            Site.Sql("delete from his_db.score_card_details where UHID like 'T19V%';" +
                     "insert into his_db.score_card_details (UHID,ENCOUNTER_NO,Registered_Time,Location) values ('T19V-P0','T19V-E1','2001-01-01','MGMHC')");
            // the OT list comes from the HIS report, under its column names
            var ot = Site.Post("api/License/Get_OT_Done_List_Details", new[] { OtLine("T19V-P1", "T19V-E1", "Anu", "02/02/2031"), OtLine("T19V-P2", "T19V-E2", "Bala", "03/02/2031") });
            // The output renames ENCOUNTER NO and PATIENT NAME to underscore forms but keeps
            // SURGEON NAME and SURGEON DOCTOR ID with spaces.
            Assert.Equal(new[] { "T19V-P1 T19V-E1 Anu Dr Vel 02/02/2031 T19V-D1 1", "T19V-P2 T19V-E2 Bala Dr Vel 03/02/2031 T19V-D1 0" },
                ot.Select(o => o["UHID"] + " " + o["ENCOUNTER_NO"] + " " + o["Patient_Name"] + " " + o["SURGEON NAME"] + " " + o["DATE"] + " " + o["SURGEON DOCTOR ID"] + " " + o["RecordCount"]));

            // The three routes take the same body; the query below shows each stores a different
            // Location.
            string[] routes = { "Insert_Score_Card_Details", "Insert_Score_Card_Details_for_CI", "Insert_Score_Card_Details_for_AD" };
            // Posts encounters E2, E3 and E4 to the routes in turn. The first card is registered
            // by Nurse A and the other two by Nurse B.
            for (int i = 0; i < 3; i++)
            {
                var r = Site.Post("api/License/" + routes[i], new { UHID = "T19V-P" + (i + 2), ENCOUNTER_NO = "T19V-E" + (i + 2), Patient_Name = "Bala", Surgeon_Name = "Dr Vel", Surgery_Date = "03/02/2031",
                    Expected_Discharge_Date = "06/02/2031", PREOPERATIVE_DIAGNOSIS = "hernia", NAME_OF_THE_SURGERY = "repair", STATED_SURGICAL_OUTCOME = "4", Remaks1 = "good",
                    PERI_POST_OPERATIVE_COMPLICATIONS = "3", Remaks2 = "none", RESOURCE_UTILISATION = "2", Remaks3 = "ok", PATIENT_SATISFACTION_WITH_OUTCOME = "5", Remaks4 = "happy", Registered_By = i == 0 ? "T19V Nurse A" : "T19V Nurse B" });
                // The scored fields 4, 3, 2 and 5 sum to the TOTAL_SCORE of 14 expected below.
                Assert.Equal(1, (int)r["ReturnStatus"]);
            }
            // Registered_Time > curdate() keeps only cards written today, and ORDER BY fixes the
            // row order the next assertion compares.
            var rows = Site.Query("select ENCOUNTER_NO,Location,TOTAL_SCORE,NAME_OF_THE_SURGEON,DATE_OF_SURGERY from his_db.score_card_details where UHID like 'T19V%' and Registered_Time > curdate() order by ENCOUNTER_NO").Rows.Cast<System.Data.DataRow>();
            Assert.Equal(new[] { "T19V-E2 MGMHC 14 Dr Vel 03/02/2031", "T19V-E3 PELMELIX 14 Dr Vel 03/02/2031", "T19V-E4 MGMAD 14 Dr Vel 03/02/2031" }, rows.Select(r => string.Join(" ", r.ItemArray)));

            // the report lists this site's (MGMHC) cards: all of them for priority 2, the user's own for priority 1
            var all = Site.Post("api/License/Get_Score_Card_Details", new { AdminPriority = "2", From_Date = Site.Today, To_Date = Site.Today }).Where(c => ((string)c["UHID"]).StartsWith("T19V")).ToList();
            // Single() fails unless exactly one T19V card comes back. The stored answers, remarks
            // and TOTAL_SCORE are returned as text under the request's field names.
            Assert.Equal(("T19V-E2", "Dr Vel", "hernia", "4", "good", "5", "happy", "14"), ((string)all.Single()["EncounterNo"], (string)all[0]["DoctorName"], (string)all[0]["PREOPERATIVE_DIAGNOSIS"],
                (string)all[0]["STATED_SURGICAL_OUTCOME"], (string)all[0]["Remaks1"], (string)all[0]["PATIENT_SATISFACTION_WITH_OUTCOME"], (string)all[0]["Remaks4"], (string)all[0]["TOTAL_SCORE"]));
            // EmpName 'Nurse A' finds the card registered by 'T19V Nurse A', so, in this data, the
            // priority 1 filter matches only part of Registered_By.
            Assert.Single(Site.Post("api/License/Get_Score_Card_Details", new { AdminPriority = "1", EmpName = "Nurse A", From_Date = Site.Today, To_Date = Site.Today }).Where(c => ((string)c["UHID"]).StartsWith("T19V")));
            // Nurse B registered only the two cards stored under the other locations.
            Assert.Empty(Site.Post("api/License/Get_Score_Card_Details", new { AdminPriority = "1", EmpName = "Nurse B", From_Date = Site.Today, To_Date = Site.Today }).Where(c => ((string)c["UHID"]).StartsWith("T19V")));
            // Priority 3 returns nothing at all, so this check needs no prefix filter.
            Assert.Empty(Site.Post("api/License/Get_Score_Card_Details", new { AdminPriority = "3", From_Date = Site.Today, To_Date = Site.Today }));
        }

        /// <summary>
        /// The directory routes rename columns: Location comes back as Name, DID_Nos as Area and
        /// ShortCut as ShortCode. Both checks compare without sorting, so they rely on the route's
        /// row order.
        /// </summary>
        [Fact]
        public void PELMELIX_DID_numbers_and_short_codes()
        {
            Site.Sql("delete from helpdesk.did_nos_pelmelix where Location like 'T19V%'; delete from helpdesk.shortcode_pelmelix where Designation like 'T19V%';" +
                     "insert into helpdesk.did_nos_pelmelix (Floor,Location,ExtnNos,DID_Nos) values ('1','T19V Pharmacy','2101','04440002101'),('2','T19V Lab','2201','04440002201');" +
                     "insert into helpdesk.shortcode_pelmelix (MobileNo,Designation,ShortCut) values ('9190000071','T19V Duty Manager','71'),('9190000072','T19V Security','72')");
            var did = Site.Get("api/License/Get_DID_PELMELIX").Where(d => ((string)d["Name"]).StartsWith("T19V"));
            Assert.Equal(new[] { "1 T19V Pharmacy 2101 04440002101", "2 T19V Lab 2201 04440002201" }, did.Select(d => d["Floor"] + " " + d["Name"] + " " + d["ExtnNos"] + " " + d["Area"]));
            var codes = Site.Get("api/License/Get_Short_Code_PELMELIX").Where(d => ((string)d["Designation"]).StartsWith("T19V"));
            Assert.Equal(new[] { "T19V Duty Manager 71 9190000071", "T19V Security 72 9190000072" }, codes.Select(c => c["Designation"] + " " + c["ShortCode"] + " " + c["MobileNo"]));
        }
    }
}
