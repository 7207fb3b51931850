/*
 * Covers several data-entry and reporting routes: antibiotic tracking audits, monthly on-call rota
 * uploads and OP refund acknowledgements. It also covers the dashboard login and password change,
 * and the location's visit and cath-lab counts compared with a previous period. Tests post or seed
 * T19R rows and read them back through the matching Get route, filtered to today with Site.Today.
 * Stored columns are checked through Site.Query. RefundLine builds one HIS refund line keyed by
 * the upper-case column names the refund route receives.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.OpRefundAntibioticTracking.cs: antibiotic tracking audit, on-call rota upload,
    // OP refund acknowledgement, management dashboard login and the VALRALIN visit and cath-lab counts. Seeded values start
    // with T19R; the counts use days (2032-05-01..10) that no other test uses.
    public class ValralinLicenseTests
    {
        [Fact]
        public void Antibiotic_tracking_audit()
        {
            Site.Sql("delete from his_db.antibiotic_tracking_data_collection where UHID like 'T19R%'");
            foreach (var n in new[] { "1", "2" })
            {
                // Age "5"+n gives 51 and 52, and Compile_with_Policy differs per patient, so the
                // two audits can be told apart.
                var saved = Site.Post("api/License/Add_Antibiotic_Tracking_Data_Collection", new { UHID = "T19R-P" + n, Age = "5" + n, Sex = "F", Location = "ICU", Consultant_Name = "Dr R", High_End_antibiotic_Form = "Yes",
                    Form_Compliance = "Yes", Dignosis = "sepsis", Culture_Sent = "Yes", Date_of_Culture = "2031-06-01", Specimen = "blood", Others_Pls = "", Organisms = "E. coli", Treatment = "empirical",
                    Date_of_starting_Antibiotic = "2031-06-01", Antibiotic_Allergy = "No", If_Yes = "", Name_of_Antibiotic_Dose_Frequency = "Meropenem 1g TDS", ID_Involved = "Yes",
                    Compile_with_Policy = n == "1" ? "Yes" : "No", Action = "de-escalate", Date_on_which_action_taken = "2031-06-03", Uploaded_By = "T19R auditor" });
                Assert.Equal("T19R-P" + n, (string)saved["UHID"]);
            }
            // The audit dates inside the record are all in 2031, yet a today-to-today range finds
            // them. The range therefore filters on when a row was saved.
            var audits = Site.Post("api/License/Get_Antibiotic_tracking_data_collection_Details", new { From_Date = Site.Today, To_Date = Site.Today }).Where(a => ((string)a["UHID"]).StartsWith("T19R")).OrderBy(a => (string)a["UHID"]).ToList();
            Assert.Equal(new[] { "T19R-P1 51 ICU sepsis E. coli Meropenem 1g TDS Yes 2031-06-03", "T19R-P2 52 ICU sepsis E. coli Meropenem 1g TDS No 2031-06-03" }, audits.Select(a => a["UHID"] + " " + a["Age"] + " " +
                a["Location"] + " " + a["Dignosis"] + " " + a["Organisms"] + " " + a["Name_of_Antibiotic_Dose_Frequency"] + " " + a["Compile_with_Policy"] + " " + a["Date_on_which_action_taken"]));
            // The posted Uploaded_By is stored in Created_By.
            Assert.Equal(2, Site.Query("select * from his_db.antibiotic_tracking_data_collection where UHID like 'T19R%' and Created_By='T19R auditor'").Rows.Count);
            // A range with no saved audits returns an empty list.
            Assert.Empty(Site.Post("api/License/Get_Antibiotic_tracking_data_collection_Details", new { From_Date = "2001-01-01", To_Date = "2001-01-02" }));
        }

        [Fact]
        public void Upload_a_department_monthly_on_call_rota()
        {
            Site.Sql("delete from rota.rotadetails where Department like 'T19R%'");
            // Two days of one department's June-2031 rota. RotaDay is stored in Day, and the three
            // doctors go to the 1st, 2nd and 3rd on-call columns.
            var month = new[] {
                new { Department = "T19R Cardiology", RotaDate = "2031-06-01", RotaDay = "Sunday", First_on_Call = "Dr A", Second_on_Call = "Dr B", Third_on_Call = "Dr C", Month_of_Rota = "June-2031" },
                new { Department = "T19R Cardiology", RotaDate = "2031-06-02", RotaDay = "Monday", First_on_Call = "Dr B", Second_on_Call = "Dr C", Third_on_Call = "Dr A", Month_of_Rota = "June-2031" } };
            // A new month for the department is accepted with Status "1".
            Assert.Equal("1", (string)Site.Post("api/License/Add_Doctors_Duty_Roaster", month)["Status"]);
            var rows = Site.Query("select RotaDate,Day,1st_on_Call,2nd_on_Call,3rd_on_Call from rota.rotadetails where Department='T19R Cardiology' and Month_of_Rota='June-2031' order by RotaDate").Rows.Cast<System.Data.DataRow>();
            Assert.Equal(new[] { "Sunday Dr A Dr B Dr C", "Monday Dr B Dr C Dr A" }, rows.Select(r => r[1] + " " + r[2] + " " + r[3] + " " + r[4]));
            // a month already stored for the department is refused
            Assert.Equal("-1", (string)Site.Post("api/License/Add_Doctors_Duty_Roaster", month)["Status"]);
            // The refused second post wrote nothing, so the department still has two rows.
            Assert.Equal(2, Site.Query("select * from rota.rotadetails where Department='T19R Cardiology'").Rows.Count);
            // An empty list gives a null Status rather than "1" or "-1".
            Assert.Null((string)Site.Post("api/License/Add_Doctors_Duty_Roaster", new object[0])["Status"]);
        }

        /// <summary>
        /// One amount fills the bill, credit note and item amounts. The route is checked only on
        /// which line each acknowledgement count lands.
        /// </summary>
        static Dictionary<string, string> RefundLine(string uhid, string encounter, string amount)
        {
            return new Dictionary<string, string> { ["UHID"] = uhid, ["BILL DATE"] = "01/06/2031", ["ENCOUNTER NO"] = encounter, ["PATIENT NAME"] = "Anu", ["BILLING TYPE"] = "OP",
                ["BILL AMOUNT"] = amount, ["CREDIT NOTE AMOUNT"] = amount, ["PAYMENT TYPE"] = "Cash", ["CREDIT NOTE REMARKS"] = "cancelled", ["ITEM CODE"] = "X1", ["ITEM NAME"] = "Xray", ["ITEM AMOUNT"] = amount };
        }

        [Fact]
        public void OP_refund_acknowledgement()
        {
            Site.Sql("delete from his_db.op_refund_acknowledment_details where UHID like 'T19R%'");
            // Posts one acknowledgement each for P1 and P2, with identical bill details.
            foreach (var p in new[] { "1", "2" })
                Site.Post("api/License/Add_OP_Refund_Acknowledment_Details", new { EncounterNo = "T19R-E" + p, UHID = "T19R-P" + p, Patient_Name = "Pat " + p, BillDate = "01/06/2031", Bill_Type = "OP",
                    Bill_Amount = "500", Credit_Note_Amount = "500", Credit_Note_Remarks = "cancelled", Acknowledgement_Received_By = "T19R cashier" });
            // The filter is today's save date; the BillDate 01/06/2031 comes back unchanged as
            // text.
            var acks = Site.Post("api/License/Get_OP_Refund_Acknowledment_Details", new { From_Date = Site.Today, To_Date = Site.Today }).Where(a => ((string)a["UHID"]).StartsWith("T19R")).OrderBy(a => (string)a["UHID"]);
            Assert.Equal(new[] { "T19R-E1 Pat 1 01/06/2031 OP 500 500 cancelled T19R cashier", "T19R-E2 Pat 2 01/06/2031 OP 500 500 cancelled T19R cashier" }, acks.Select(a => a["EncounterNo"] + " " + a["Patient_Name"] + " " +
                a["BillDate"] + " " + a["Bill_Type"] + " " + a["Bill_Amount"] + " " + a["Credit_Note_Amount"] + " " + a["Credit_Note_Remarks"] + " " + a["Acknowledgement_Received_By"]));

            // the HIS refund lines come back with the count of acknowledgements of their patient
            var lines = Site.Post("api/License/Get_OP_Refund_Details", new[] { RefundLine("T19R-P1", "T19R-E1", "500"), RefundLine("T19R-P3", "T19R-E3", "250") });
            // P1 has one saved acknowledgement, so its RecordCount is 1. P3 has none, so its count
            // is 0. BillDate is added to each line from its "BILL DATE" value.
            Assert.Equal(new[] { "T19R-P1 T19R-E1 01/06/2031 500 Xray 1", "T19R-P3 T19R-E3 01/06/2031 250 Xray 0" }, lines.Select(l => l["UHID"] + " " + l["ENCOUNTER NO"] + " " + l["BillDate"] + " " +
                l["CREDIT NOTE AMOUNT"] + " " + l["ITEM NAME"] + " " + l["RecordCount"]));
        }

        [Fact]
        public void Management_dashboard_login_and_password()
        {
            // T19R-ceo is unblocked with the Dashboard flag 1, T19R-gone is blocked, and T19R-none
            // has Dashboard 0.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T19R%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,empno,Dashboard) values " +
                     "('T19R-ceo','pw1','Ravi','Management','0','T19R-E1','1'),('T19R-gone','pw1','Gone','Management','1','T19R-E2','1'),('T19R-none','pw1','None','Management','0','T19R-E3','0')");
            var ok = Site.Post("api/License/LoginCheck_for_Dashboard", new { UserName = "T19R-ceo", Password = "pw1" });
            Assert.Equal((1, "Ravi", "Management", "1"), ((int)ok["ReturnStatus"], (string)ok["EmpName"], (string)ok["Department"], (string)ok["AdminPriority"]));
            // A wrong password, a blocked user and a user without the dashboard flag all get the
            // same ReturnStatus 0 and "Invalid Login".
            foreach (var bad in new[] { new { UserName = "T19R-ceo", Password = "pw9" }, new { UserName = "T19R-gone", Password = "pw1" }, new { UserName = "T19R-none", Password = "pw1" } })
            {
                var no = Site.Post("api/License/LoginCheck_for_Dashboard", bad);
                Assert.Equal((0, "Invalid Login"), ((int)no["ReturnStatus"], (string)no["ReturnMessage"]));
            }
            // This lookup is keyed by employee number, passed in the UserName field.
            Assert.Equal("Ravi", (string)Site.Post("api/License/Get_User_Name_Dashboard_Details", new { UserName = "T19R-E1" })["EmpName"]);

            var changed = Site.Post("api/License/ChangePasswordDetails_for_Dashboard_details", new { UserName = "T19R-ceo", NewPassword = "pw2" });
            Assert.Equal((1, "Password Changed Successfully"), ((int)changed["ReturnStatus"], (string)changed["ReturnMessage"]));
            // The new password works for the next login.
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_for_Dashboard", new { UserName = "T19R-ceo", Password = "pw2" })["ReturnStatus"]);
        }

        [Fact]
        public void VALRALIN_visit_and_cath_lab_counts_against_previous_period()
        {
            // Clears the order window 2032-05-01..11 for every location. Seeds visits inside the
            // current period 05-06..07 and the previous period 05-01..03. One visit is an
            // Inpatient visit and one is at PELMELIX; neither is expected to be counted.
            Site.Sql("delete from his.`patient visit` where UHID like 'T19R%'; delete from his.`daily patient orders` where OrderDate between '2032-05-01' and '2032-05-11';" +
                     "insert into his.`patient visit` (UHID,`Visit Date`,`Patient Visit Type`,Locationame) values ('T19R-1','2032-05-06 09:00','Outpatient','VALRALIN'),('T19R-2','2032-05-07 23:30','Outpatient','VALRALIN')," +
                     "('T19R-3','2032-05-06 10:00','Emergency','VALRALIN'),('T19R-4','2032-05-07 10:00','Services','VALRALIN'),('T19R-5','2032-05-07 10:00','Inpatient','VALRALIN')," +
                     "('T19R-6','2032-05-07 10:00','Outpatient','PELMELIX'),('T19R-7','2032-05-02 10:00','Outpatient','VALRALIN'),('T19R-8','2032-05-03 10:00','Services','VALRALIN'),('T19R-9','2032-05-03 10:00','Services','VALRALIN');" +
                     "insert into his.`daily patient orders` (OrderDate,itemstatus,locname) values ('2032-05-06 08:00','BILLED','VALRALIN'),('2032-05-07 08:00','BILLED','VALRALIN'),('2032-05-07 09:00','ORDERED','VALRALIN'),('2032-05-07 09:00','BILLED','PELMELIX')");
            var q = new { From_Date = "2032-05-06", To_Date = "2032-05-07", From_Date_Pre = "2032-05-01", To_Date_Pre = "2032-05-03" };
            var v = Site.Post("api/License/Get_Patient_Visit_Details", q);
            // Current period: OP 2 (T19R-1, and T19R-2 at 23:30, so To_Date covers the whole day),
            // Emergency 1 and Services 1, for a total of 4. Previous period: OP 1 and Services 2,
            // for a total of 3. Inpatient T19R-5 and PELMELIX T19R-6 are not counted. Each
            // variance is current minus previous, for example Services 1 - 2 = -1.
            Assert.Equal(new[] { 4, 3, 1, 1, 0, 1, 2, 1, 1, 1, 2, -1 }, new[] { "Total_Encounter_No", "Total_Encounter_No_Pre", "Total_Encounter_No_Variance", "Total_Emergency_Visits", "Total_Emergency_Visits_Pre",
                "Total_Emergency_Visits_Variance", "Total_OP_Visits", "Total_OP_Visits_Pre", "Total_OP_Visits_Variance", "Total_Services_Visits", "Total_Services_Visits_Pre", "Total_Services_Visits_Variance" }.Select(f => (int)v[f]));
            // Of the four orders, only the two BILLED at VALRALIN count. The ORDERED one and the
            // PELMELIX one are left out.
            Assert.Equal(2, (int)Site.Post("api/License/Get_Cath_Lab_Details", q)["Total_Cath_Lab"]);
        }
    }
}
