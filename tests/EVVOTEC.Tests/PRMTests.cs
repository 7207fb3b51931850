/*
 * Seeds users, pending discharges, encounter visits and forms, then checks the PROM routes: login
 * and password change, the discharge worklist with its diagnosis and medicine updates, the two
 * encounter lookups, and questionnaire capture with its report. Each test deletes its own T12 rows
 * by prefix before seeding. The pending discharge STATUS is seen moving from 0 to 1 when a form is
 * assigned, and to 2 when no form applies or a questionnaire is saved; the questionnaire test
 * relies on this.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/PRM: the PROM module's login, the pending-discharge worklist, the encounter lookups and the PROM questionnaire.
    // Every seeded user, UHID, encounter, department and form starts with T12.
    public class PRMTests
    {
        /// <summary>
        /// Column prefix for the pending discharge table; callers append twelve-value tuples in
        /// this column order.
        /// </summary>
        const string Pending = "insert into his_db.pending_discharge (DATE,UHID,`ENCOUNTER NO`,`PATIENT NAME`,AGE,SEX,`MOBILE NO`,ENCDATE,`PLANNED DISCHARGE DATE`,STATUS,Medicine_Order_Details,Medicine_Order_Status) values ";

        [Fact]
        public void PROM_login_user_name_and_password()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T12-prom%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,PROM,empno) values ('T12-prom','pw','T12 Nurse','Quality','0','1','T12-E1'),('T12-prom2','pw','T12 Other','Quality','0','0','T12-E2')");
            var ok = Site.Post("api/PRM/LoginCheck_PROM", new { UserName = "T12-prom", Password = "pw" });
            // T12-prom is unblocked and has PROM 1, so its login succeeds, while T12-prom2 has
            // PROM 0 and is refused.
            Assert.Equal(new[] { "1", "T12 Nurse", "Quality", "1" }, new[] { "ReturnStatus", "EmpName", "Department", "AdminPriority" }.Select(f => (string)ok[f]));
            Assert.Equal("Invalid Login", (string)Site.Post("api/PRM/LoginCheck_PROM", new { UserName = "T12-prom2", Password = "pw" })["ReturnMessage"]);
            // The name lookup takes the employee number in the UserName field, and it returns a
            // null name for T12-E2, whose row has PROM 0.
            Assert.Equal("T12 Nurse", (string)Site.Post("api/PRM/Get_User_Name_PROM", new { UserName = "T12-E1" })["EmpName"]);
            Assert.Null((string)Site.Post("api/PRM/Get_User_Name_PROM", new { UserName = "T12-E2" })["EmpName"]);

            Assert.Equal(1, (int)Site.Post("api/PRM/ChangePasswordDetails_for_PRM", new { UserName = "T12-prom", NewPassword = "pw2" })["ReturnStatus"]);
            // After the change the old password fails and the new one works.
            Assert.Equal(0, (int)Site.Post("api/PRM/LoginCheck_PROM", new { UserName = "T12-prom", Password = "pw" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/PRM/LoginCheck_PROM", new { UserName = "T12-prom", Password = "pw2" })["ReturnStatus"]);
        }

        [Fact]
        public void Pending_discharge_worklist_diagnosis_forms_and_medicines()
        {
            Site.Sql("delete from his_db.pending_discharge where UHID like 'T12%'; delete from his_db.list_of_forms where Department like 'T12%';" + Pending +
                     "('2001-03-12','T12-U1','T12-P1','Anu','45','F','900','2001-03-08 10:00','14-March-2001','0',null,null),('2001-03-12','T12-U2','T12-P2','Babu','60','M','901','2001-03-09 11:00','14-March-2001','0',null,null)," +
                     "('2001-03-12','T12-U3','T12-P3','Chitra','30','F','902','2001-03-09 11:00','15-March-2001','0',null,null);" +
                     "insert into his_db.list_of_forms values ('T12 Ortho','T12 Knee PROM'),('T12 Cardio','T12 CABG PROM')");
            // Planned discharge dates are stored as text with the month spelled out, yet the
            // year-month-day filter finds T12-P1 and T12-P2 and leaves out T12-P3 of the next day.
            // Age joins age and sex, and both dates come back with slashes.
            var list = Site.Post("api/PRM/Get_Pending_Discharge_Details", new { PLANNED_DISCHARGE_DATE = "2001-03-14" }).Where(p => ((string)p["UHID"]).StartsWith("T12")).OrderBy(p => (string)p["UHID"]).ToList();
            Assert.Equal(new[] { "T12-P1|Anu|45/F|08/03/2001|14/03/2001|900", "T12-P2|Babu|60/M|09/03/2001|14/03/2001|901" },
                list.Select(p => p["EncounterNo"] + "|" + p["Patient_Name"] + "|" + p["Age"] + "|" + p["DOA"] + "|" + p["PLANNED_DISCHARGE_DATE"] + "|" + p["MOBILE_NO"]));

            Site.Post("api/PRM/Update_Diagnosis_Details", new { EncounterNo = "T12-P1", Diagnosis = "OA knee", POD = "2", Form_Details = "T12 Knee PROM" });
            // The reply echoes the diagnosis that was sent.
            var echo = Site.Post("api/PRM/Update_Diagnosis_Details", new { EncounterNo = "T12-P2", Diagnosis = "Fever", POD = "0", Form_Details = "Not Applicable" });
            Assert.Equal("Fever", (string)echo["Diagnosis"]);
            Site.Post("api/PRM/Update_Medicine_Order_Details", new { EncounterNo = "T12-P1", Medicine_Order = "Tab Dolo 650 x 10" });
            var rows = Site.Query("select `ENCOUNTER NO`,Diagnosis,POD,STATUS,Medicine_Order_Details,Medicine_Order_Status from his_db.pending_discharge where UHID like 'T12%' order by UHID").Rows.Cast<System.Data.DataRow>();
            // T12-P1 got a form, so its STATUS is 1, and the medicine order set its
            // Medicine_Order_Status to 1. T12-P2, with Not Applicable, got STATUS 2 and no
            // medicine fields. T12-P3 was never updated, so it keeps STATUS 0, and its null values
            // print as empty in the join.
            Assert.Equal(new[] { "T12-P1|OA knee|2|1|Tab Dolo 650 x 10|1", "T12-P2|Fever|0|2||", "T12-P3|||0||" }, rows.Select(r => string.Join("|", r.ItemArray)));
            Assert.Equal("1", (string)Site.Post("api/PRM/Get_Pending_Discharge_Details", new { PLANNED_DISCHARGE_DATE = "2001-03-14" }).First(p => (string)p["UHID"] == "T12-U1")["Medicine_Order_Status"]);

            var forms = Site.Post("api/PRM/Get_Form_Details", new { }).Where(f => ((string)f["Department"]).StartsWith("T12")).Select(f => f["Department"] + "|" + f["Form_Name"]);
            // Forms come back as department and form-name pairs, and sorting keeps the check
            // independent of the route's order.
            Assert.Equal(new[] { "T12 Cardio|T12 CABG PROM", "T12 Ortho|T12 Knee PROM" }, forms.OrderBy(f => f));
        }

        [Fact]
        public void Encounter_lookup_for_the_PROM_form()
        {
            Site.Sql("delete from his.`patient visit` where UHID like 'T12-PV%'; delete from his_db.pending_discharge where UHID like 'T12-PV%';" +
                     "insert into his.`patient visit` (`Visit ID`,UHID,PatientName,Age,`Visit Date`,`Mobile number`) values ('T12-PVE1','T12-PV1','Anu','45','2001-03-08 10:00','900'),('T12-PVE2','T12-PV2','Babu','60','2001-03-09 10:00','901');" +
                     Pending + "('2001-03-12','T12-PV1','T12-PVE1','Anu','45','F','900','2001-03-08 10:00','14-March-2001','0','Tab Dolo 650','1')");
            // GetEncounterDetails reads the visit table and returns DOA with slashes, while the
            // _72_Server lookup reads the pending discharge row, uses dashes and adds the medicine
            // order.
            var his = Site.Post("api/PRM/GetEncounterDetails", new { EncounterNo = "T12-PVE1" }).Single();
            Assert.Equal("T12-PV1|Anu|45|08/03/2001|900", his["UHID"] + "|" + his["Patient_Name"] + "|" + his["Age"] + "|" + his["DOA"] + "|" + his["MOBILE_NO"]);
            var pending = Site.Post("api/PRM/GetEncounterDetails_72_Server", new { EncounterNo = "T12-PVE1" }).Single();
            Assert.Equal("T12-PV1|Anu|45|08-03-2001|900|Tab Dolo 650", pending["UHID"] + "|" + pending["Patient_Name"] + "|" + pending["Age"] + "|" + pending["DOA"] + "|" + pending["MOBILE_NO"] + "|" + pending["Medicine_Order"]);
            // T12-PVE2 has a visit but no pending discharge row, so the _72_Server lookup returns
            // nothing for it.
            Assert.Empty(Site.Post("api/PRM/GetEncounterDetails_72_Server", new { EncounterNo = "T12-PVE2" }));
        }

        [Fact]
        public void PROM_questionnaire_capture_and_report()
        {
            Site.Sql("delete from his_db.prom_details where UHID like 'T12-Q%'; delete from his_db.pending_discharge where UHID like 'T12-Q%';" +
                     Pending + "('2001-03-12','T12-Q1','T12-QE1','Anu','45','F','900','2001-03-08 10:00','14-March-2001','1',null,null)");
            // One questionnaire is saved for T12-Q1, which has a pending discharge row, and one
            // for T12-Q2, which has none; both succeed.
            foreach (var n in new[] { "1", "2" })
            {
                var res = Site.Post("api/PRM/Insert_PRM_Details", new { UHID = "T12-Q" + n, EncounterNo = "T12-QE" + n, Patient_Name = "Anu", Age = "45", DOA = "08/03/2001", DOD = "14/03/2001", Diagnosis = "OA knee", POD = "2", Question1 = "Good", Question12 = "Q12-" + n });
                Assert.Equal(1, (int)res["ReturnStatus"]);
            }
            // Saving the questionnaire moved T12-Q1's STATUS from 1 to 2.
            Assert.Equal("2", Site.Query("select STATUS from his_db.pending_discharge where UHID='T12-Q1'").Rows[0][0]);
            // Registered_Time is filled in by the route, since the request carries none.
            Assert.Equal(1, Site.Query("select * from his_db.prom_details where UHID='T12-Q1' and DOA='08/03/2001' and Diagnosis='OA knee' and Question1='Good' and Registered_Time is not null").Rows.Count);

            var report = Site.Post("api/PRM/Get_PROM_Details", new { }).Where(p => ((string)p["UHID"]).StartsWith("T12-Q")).OrderBy(p => (string)p["UHID"]).ToList();
            Assert.Equal(new[] { "T12-QE1|Good|Q12-1", "T12-QE2|Good|Q12-2" }, report.Select(p => p["EncounterNo"] + "|" + p["Question1"] + "|" + p["Question12"]));
            // The report gives Registered_Time as text starting with a dd/MM/yyyy date, compared
            // here with the local date.
            Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), ((string)report[0]["Registered_Time"]).Substring(0, 10));
        }
    }
}
