/*
 * Checks the qms OP revenue report routes against a live database. Each test deletes the T13 rows
 * it owns, seeds fresh rows with raw SQL through Site.Sql, and calls a route through Site.Get or
 * Site.Post. It then reads the tables back through Site.Query, so both the JSON reply and the rows
 * the route wrote get checked. The live-queue test must run its calls in order, because the queue
 * call hands out the tokens and row ids that the check-in and token-swap calls then reuse.
 */
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.QmsCheckinFreeSlots.cs: the doctor's live queue on the OP revenue report (renumbering,
    // check-in, token swap, batch renumbering), the drug formulary and the call centre's free-slot loads; every seeded
    // value starts with T13.
    public class License6Tests
    {
        /// <summary>
        /// Column list shared by the seeds. Every tuple appended after it must supply all ten
        /// values in this order, with STATUS given as a string and Checkin_Time either null or a
        /// timestamp.
        /// </summary>
        const string Revenue = "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,`PATIENT NAME`,DOCTOR,DEPARTMENT,`BILL TIME`,APPOINTMENTTIME,CURRENTDATE,STATUS,Checkin_Time) values ";

        /// <summary>
        /// Returns one column of the op report for the UHIDs matching a LIKE pattern, sorted by
        /// UHID. "T13-L_" matches exactly one character after the prefix, so indexes 0..4 are
        /// L1..L5 in order.
        /// </summary>
        static object[] Column(string column, string uhids)
        {
            return Site.Query("select " + column + " from qms.his_revenue_daily_revenue_op_report where UHID like '" + uhids + "' order by UHID").Rows.Cast<DataRow>().Select(r => r[0]).ToArray();
        }

        [Fact]
        public void Doctors_live_queue_check_in_and_token_swap()
        {
            // L1 to L3 are Dr L's rows for today: L1 with an appointment at 09:30, L2 with none,
            // L3 with one at 09:00. L4 belongs to Dr K and was checked in 30 minutes ago. L5 is Dr
            // L's row from yesterday, so it must not appear in today's queue.
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%';" + Revenue +
                     "('T13-L1','T13-LE1','Anu','T13 Dr L','T13 Gen','09:10','09:30',CURDATE(),'0',null),('T13-L2','T13-LE2','Babu','T13 Dr L','T13 Gen','09:20',null,CURDATE(),'0',null)," +
                     "('T13-L3','T13-LE3','Chitra','T13 Dr L','T13 Gen','09:40','09:00',CURDATE(),'0',null),('T13-L4','T13-LE4','Devi','T13 Dr K','T13 Gen','08:00',null,CURDATE(),'1',NOW() - INTERVAL 30 MINUTE)," +
                     "('T13-L5','T13-LE5','Esha','T13 Dr L','T13 Gen','08:00',null,CURDATE() - INTERVAL 1 DAY,'0',null);");
            var queue = Site.Post("api/License/Get_Patient_Details_QMS_Original_New", new { DoctorName = "T13 Dr L", Department = "T13 Gen" });
            // The expected tokens are L2 = 1, L1 = 2, L3 = 3, and the reply lists rows in token
            // order. Later asserts rely on queue[1] being L1.
            Assert.Equal(new[] { "T13-LE2", "T13-LE1", "T13-LE3" }, queue.Select(p => (string)p["EncounterNo"]));
            Assert.Equal(new[] { "1", "2", "3" }, queue.Select(p => (string)p["TokenNo"]));
            // Appointment time and bill time come back as separate fields, 09:30 and 09:10 for L1.
            Assert.Equal("09:30", (string)queue[1]["AppointmentDateTime"]);
            Assert.Equal("09:10", (string)queue[1]["BILL_TIME"]);
            Assert.Equal("Anu", (string)queue[1]["PatientName"]);
            // After the queue call, Dr K's row L4, which was checked in half an hour earlier,
            // reads STATUS 2 with Checkout_By "Auto Checkout".
            Assert.Equal(new object[] { "2", "Auto Checkout" }, Site.Query("select STATUS,Checkout_By from qms.his_revenue_daily_revenue_op_report where UHID='T13-L4'").Rows[0].ItemArray);

            var nurse = new { UserName = "T13 Nurse", DoctorName = "T13 Dr L", EncounterNo = "T13-LE2" };
            Assert.Equal(1, (int)Site.Post("api/License/CheckinProcess_New", nurse)["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/License/CheckinProcess_New", new { nurse.UserName, nurse.DoctorName, EncounterNo = "T13-LE1" })["ReturnStatus"]);
            // The second check-in closes the first. L2 moves to status 2 with the nurse recorded
            // as Checkout_By, while L1 becomes the patient at status 1. L3 was never checked in
            // and stays at 0.
            Assert.Equal(new object[] { "1", "2", "0" }, Column("STATUS", "T13-L_").Take(3));
            Assert.Equal(new object[] { "T13 Nurse", "T13 Nurse", null }, Column("Checkin_By", "T13-L_").Take(3).Select(v => v as string));
            Assert.Equal("T13 Nurse", Column("Checkout_By", "T13-L2")[0]);

            // The route takes the row id of L1 that the queue reply returned, not its UHID.
            string id = queue[1]["id"].ToString();
            // Moving L1 from token 2 to 3 swaps it with L3, which takes 2. Asking for 99, which no
            // row holds, returns -1 and changes nothing, so the tokens read 3, 1, 2.
            Assert.Equal(1, (int)Site.Post("api/License/Update_Token_No_New", new { id, DoctorName = "T13 Dr L", TokenNo = "2", NewTokenNo = "3" })["ReturnStatus"]);
            Assert.Equal(-1, (int)Site.Post("api/License/Update_Token_No_New", new { id, DoctorName = "T13 Dr L", TokenNo = "3", NewTokenNo = "99" })["ReturnStatus"]);
            Assert.Equal(new object[] { 3, 1, 2 }, Column("TOKENNO", "T13-L_").Take(3));
            // a token that only a row of another day holds is no one's today
            Site.Sql("update qms.his_revenue_daily_revenue_op_report set TokenNo=4 where UHID='T13-L5'");
            // Token 4 exists only on yesterday's L5, so the swap is refused and both L1 and L5
            // keep their tokens.
            Assert.Equal(-1, (int)Site.Post("api/License/Update_Token_No_New", new { id, DoctorName = "T13 Dr L", TokenNo = "3", NewTokenNo = "4" })["ReturnStatus"]);
            Assert.Equal(new object[] { 3, 4 }, new[] { Column("TOKENNO", "T13-L1")[0], Column("TOKENNO", "T13-L5")[0] });
        }

        [Fact]
        public void Renumber_all_doctors_tokens()
        {
            // Dr M has M1 (bill 10:00, no appointment) and M2 (bill 09:00, appointment 09:30). Dr
            // N has M3 today and M4 from yesterday.
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%';" + Revenue +
                     "('T13-M1','T13-ME1','Anu','T13 Dr M','T13 Gen','10:00',null,CURDATE(),'0',null),('T13-M2','T13-ME2','Babu','T13 Dr M','T13 Gen','09:00','09:30',CURDATE(),'0',null)," +
                     "('T13-M3','T13-ME3','Chitra','T13 Dr N','T13 Eye','11:00',null,CURDATE(),'0',null),('T13-M4','T13-ME4','Devi','T13 Dr N','T13 Eye','08:00',null,CURDATE() - INTERVAL 1 DAY,'0',null);");
            // The GET returns an empty array, but it renumbers every doctor's rows for today. M2
            // is numbered ahead of M1, and M3 is numbered 1 on its own. M4 from yesterday keeps
            // null in both columns.
            Assert.Empty(Site.Get("api/License/Update_Token_No_New_Method"));
            Assert.Equal(new object[] { 2, 1, 1, System.DBNull.Value }, Column("TOKENNO", "T13-M%"));
            // Time holds the appointment time when there is one and the bill time otherwise: M2
            // gets 09:30 instead of its bill time of 09:00.
            Assert.Equal(new object[] { "10:00", "09:30", "11:00", System.DBNull.Value }, Column("Time", "T13-M%"));
        }

        [Fact]
        public void Drug_formulary_lookup()
        {
            // The third drug has an empty therapeutic class, so the class list and the unfiltered
            // search can be told apart.
            Site.Sql("delete from his_db.drug_fomulary where `BRAND NAME` like 'T13%';" +
                     "insert into his_db.drug_fomulary (CATEGORY,`BRAND NAME`,`GENERIC NAME`,STRENGTH,MANUFACTURER,`THERAPEUTIC CLASS`) values " +
                     "('T13 Tab','T13 Amoxil','Amoxicillin','500mg','T13 Pharma','T13 Antibiotic'),('T13 Tab','T13 Crocin','Paracetamol','650mg','T13 Pharma','T13 Analgesic'),('T13 Syr','T13 Plain','Water','10ml','T13 Pharma','');");
            var classes = Site.Get("api/License/Get_Drug_Formulary_THERAPEUTIC_CLASS").Select(c => (string)c["THERAPEUTICCLASS"]).ToList();
            Assert.Contains("T13 Antibiotic", classes);
            Assert.Contains("T13 Analgesic", classes);
            // Blank classes are left out of the class list.
            Assert.DoesNotContain("", classes);

            var one = Site.Post("api/License/Get_Drug_Formulary_Filter", new { THERAPEUTICCLASS = "T13 Antibiotic" }).Single();
            // The reply renames the spaced columns, for example `BRAND NAME` becomes BRANDNAME.
            Assert.Equal(new[] { "T13 Tab", "T13 Amoxil", "Amoxicillin", "500mg", "T13 Pharma" }, new[] { "CATEGORY", "BRANDNAME", "GENERICNAME", "STRENGTH", "MANUFACTURER" }.Select(f => (string)one[f]));
            // An empty class means no filter, so even the drug with the blank class comes back.
            var all = Site.Post("api/License/Get_Drug_Formulary_Filter", new { THERAPEUTICCLASS = "" }).Select(d => (string)d["BRANDNAME"]).Where(b => b.StartsWith("T13"));
            Assert.Equal(new[] { "T13 Amoxil", "T13 Crocin", "T13 Plain" }, all.OrderBy(b => b));
        }

        [Fact]
        public void Load_free_slot_appointments_and_blocked_slots()
        {
            // A stale row is planted in both target tables; the row counts checked below show that
            // each load replaces the whole table. The departments include a duplicate and a name
            // with a trailing space.
            Site.Sql("insert into qms.his_appointment_list_call_center_for_doctors_appointment (UHID) values ('T13-stale'); insert into qms.blocked_slots (DOCTOR) values ('T13 stale');" +
                     "delete from his_db.doctor_list_for_free_slot where Department like 'T13%'; insert into his_db.doctor_list_for_free_slot (Department) values ('T13 Skin'),('T13 Skin'),('T13 Eye ');");
            // The two dates use different formats, 14-Jul-2003 and 2003-07-15, and both must come
            // out stored as DATE values.
            Site.Post("api/License/Insert_Appointment_Details_Free_Slot", JToken.Parse(
                "[{'Age':'40','APP DATE':'14-Jul-2003','APPIONTMENT STATUS':'BOOKED','CONSULTANT NAME':'T13 Dr B','DEPARTMENT NAME':'T13 Skin','MOBILE NO':'900','PATIENT NAME':'Anu','SEX':'F','SLOT TIME':'10:00','UHID':'T13-F1'}," +
                " {'Age':'50','APP DATE':'2003-07-15','APPIONTMENT STATUS':'BOOKED','CONSULTANT NAME':'T13 Dr B','DEPARTMENT NAME':'T13 Skin','MOBILE NO':'901','PATIENT NAME':'Babu','SEX':'M','SLOT TIME':'10:15','UHID':'T13-F2'}]"));
            var apps = Site.Query("select UHID,`APP DATE`,`CONSULTANT NAME`,`SLOT TIME` from qms.his_appointment_list_call_center_for_doctors_appointment order by UHID");
            Assert.Equal(new object[] { "T13-F1", new System.DateTime(2003, 7, 14), "T13 Dr B", "10:00" }, apps.Rows[0].ItemArray);
            Assert.Equal(new object[] { "T13-F2", new System.DateTime(2003, 7, 15) }, apps.Rows[1].ItemArray.Take(2));
            // Only the two loaded rows remain, so the stale T13 row has been removed.
            Assert.Equal(2, apps.Rows.Count);

            // the blocked-slot sheet comes in the appointment fields, column by column: DOCTOR ID in Age, DOCTOR in APP DATE...
            Site.Post("api/License/Insert_Blocked_Slots", JToken.Parse(
                "[{'Age':'T13-D7','APP DATE':'T13 Dr B','APPIONTMENT STATUS':'17','CONSULTANT NAME':'T13 Skin','DEPARTMENT NAME':'2003-07-14','MOBILE NO':'2003-07-14','PATIENT NAME':'10:00','SEX':'12:00','SLOT TIME':'T13 Meeting','UHID':'Blocked'}," +
                " {'Age':'T13-D8','APP DATE':'T13 Dr C','APPIONTMENT STATUS':'18','CONSULTANT NAME':'T13 Eye','DEPARTMENT NAME':'2003-07-15','MOBILE NO':'2003-07-16','PATIENT NAME':'09:00','SEX':'13:00','SLOT TIME':'T13 Leave','UHID':'Blocked'}]"));
            Assert.Equal(2, Site.Query("select * from qms.blocked_slots").Rows.Count);
            // Each blocked slot is checked after mapping the reused appointment fields into the
            // blocked-slot columns.
            var block = Site.Query("select `DOCTOR ID`,CONCAT(`BLOCKING STARTDATE`,' ',`BLOCKING STARTTIME`),CONCAT(`BLOCKING ENDDATE`,' ',`BLOCKING ENDTIME`),`REASON OF BLOCKING` from qms.blocked_slots where DOCTOR='T13 Dr B' and DEPARTMENT='T13 Skin' and `BLOCKING STARTDATE`='2003-07-14'");
            Assert.Equal(new object[] { "T13-D7", "2003-07-14 10:00", "2003-07-14 12:00", "T13 Meeting" }, block.Rows[0].ItemArray);

            // The list is distinct and trimmed: "T13 Eye " comes back as "T13 Eye", and the two
            // Skin rows become one. It arrives in name order without any sorting in the test.
            var departments = Site.Post("api/License/Get_Department_Info_for_Free_Slot", new { }).Select(d => (string)d["Department"]).Where(d => d.StartsWith("T13"));
            Assert.Equal(new[] { "T13 Eye", "T13 Skin" }, departments);
        }
    }
}
