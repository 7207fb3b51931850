/*
 * Seeds follow-up and HIS report rows under T15 keys, calls the api/License routes, and checks
 * which UHIDs each route answers with and how it rewrites the follow-up flags in the database.
 * Each test first deletes its own T15 rows, so a rerun starts from the same seed even though the
 * tables also hold other patients. Checked narrows a route's answer to this file's UHIDs, and Day
 * writes bill dates relative to today into the seed SQL.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of VALRALIN_COVID_ESTIMATE_API's LicenseController: the follow-up items that complete themselves
    // once the HIS shows the bill or the admission, and the patient address for admissions. Values start with T15.
    public class CovidEstimateLicenseTests
    {
        // the UHIDs starting with T15-C in a route's answer
        static string[] Checked(string route)
        {
            // Filtering on the T15-C prefix lets the routes run against tables holding other
            // patients, and sorting makes the comparison independent of the route's row order.
            return Site.Get("api/License/" + route).Select(r => (string)r["UHID"]).Where(u => u.StartsWith("T15-C")).OrderBy(u => u).ToArray();
        }

        /// <summary>
        /// Yields SQL text rather than a value, so the database computes the date from its own
        /// current day and stores it as day, abbreviated month and year text; Day(2) becomes the
        /// day two days before the database's today in that form.
        /// </summary>
        static string Day(int daysAgo) { return "DATE_FORMAT(CURDATE() - INTERVAL " + daysAgo + " DAY, '%d-%b-%Y')"; }

        [Fact]
        public void OPD_followup_items_complete_from_HIS_bills_and_admissions()
        {
            // C1 was uploaded today and C2 a day earlier, and both carry Yes for radiology, lab
            // and pharmacy. C3 and C4 carry Yes for procedure and admission and were admitted
            // three and ten days ago. Only C3's encounter is in the dialysis table, and both C3
            // and C4 are in the discharge list with an admission date of today.
            Site.Sql("delete from qms.phc_patient_visit_for_opd_followup where UHID like 'T15-C%'; delete from reports.radiology_investigations where `Encounter No` like 'T15-C%';" +
                     "delete from reports.lab_investigations where UHID like 'T15-C%'; delete from reports.pharmacy_daily_sales_for_op_followup where `PATIENT ID` like 'T15-C%';" +
                     "delete from reports.dialysis_details where `ENCOUNTER NO.` like 'T15-C%'; delete from his_db.`discharged patient list_for_wifi_service` where UHID like 'T15-C%';" +
                     "insert into qms.phc_patient_visit_for_opd_followup (UHID,`ENCOUNTER NO`,Radiology_Details,Lab_Details,Pharmacy_Details,Procedure_Details,Admission_Details,Admission_Date,Uploaded_Time) values " +
                     "('T15-C1','T15-CE1','Yes','Yes','Yes','','',null,NOW()),('T15-C2','T15-CE2','Yes','Yes','Yes','','',null,NOW() - INTERVAL 1 DAY)," +
                     "('T15-C3','T15-CE3','','','','Yes','Yes',CURDATE() - INTERVAL 3 DAY,NOW()),('T15-C4','T15-CE4','','','','Yes','Yes',CURDATE() - INTERVAL 10 DAY,NOW());" +
                     "insert into reports.radiology_investigations (`Encounter No`,`BILL DATE`) values ('T15-CE1'," + Day(2) + "),('T15-CE2'," + Day(9) + ");" +
                     "insert into reports.lab_investigations (UHID,`BILL DATE`) values ('T15-C1'," + Day(1) + "),('T15-C2'," + Day(1) + "),('T15-C4'," + Day(3) + ");" +
                     "insert into reports.pharmacy_daily_sales_for_op_followup (`PATIENT ID`,`BILL DATE`) values ('T15-C1'," + Day(0) + ");" +
                     "insert into reports.dialysis_details (`ENCOUNTER NO.`) values ('T15-CE3');" +
                     "insert into his_db.`discharged patient list_for_wifi_service` (UHID,`Admission Date`) values ('T15-C3'," + Day(0) + "),('T15-C4'," + Day(0) + ");");

            // Both C1 and C2 come back here, yet the rows checked below show only C1's radiology
            // item completed: C1's bill is two days old and C2's is nine.
            Assert.Equal(new[] { "T15-C1", "T15-C2" }, Checked("Get_Radiology_Patients_Details_OPD_New_Changes"));
            // C2 also has a lab bill from yesterday but is not returned; unlike C1, it was
            // uploaded a day earlier. C4's lab bill is ignored because its Lab_Details is empty.
            Assert.Equal(new[] { "T15-C1" }, Checked("Get_Lab_Patients_Details_OPD_New_Changes"));
            Assert.Equal(new[] { "T15-C1" }, Checked("Get_Pharmacy_Patients_Details_OPD_New_Changes"));
            // Both procedure rows, C3 and C4, are returned, though only C3's encounter is in the
            // dialysis table.
            Assert.Equal(new[] { "T15-C3", "T15-C4" }, Checked("Get_Dialysis_Details_OPD_New_Changes"));
            Assert.Equal(new[] { "T15-C4" }, Checked("Get_Procedure_Patients_Details_New_Changes"));
            // C4 is left out even though it is in the discharge list; its Admission_Date lies ten
            // days back, against three for C3.
            Assert.Equal(new[] { "T15-C3" }, Checked("Get_Admission_Details_New_Changes"));

            // Ordering by UHID puts C1 to C4 at rows 0 to 3.
            var rows = Site.Query("select Radiology_Details,Lab_Details,Pharmacy_Details,Procedure_Details,Admission_Details from qms.phc_patient_visit_for_opd_followup where UHID like 'T15-C%' order by UHID").Rows;
            Assert.Equal(new object[] { "Completed", "Completed", "Completed", "", "" }, rows[0].ItemArray);
            Assert.Equal(new object[] { "Yes", "Yes", "Yes", "", "" }, rows[1].ItemArray);
            Assert.Equal(new object[] { "", "", "", "Completed", "Completed" }, rows[2].ItemArray);
            // C4's procedure item is completed while its admission item keeps Yes, matching its
            // absence from the admission route's answer.
            Assert.Equal(new object[] { "", "", "", "Completed", "Yes" }, rows[3].ItemArray);
        }

        [Fact]
        public void PHC_followup_radiology_and_lab_complete_from_bills_of_the_last_17_days()
        {
            // CP1 and CP2 are flagged PHC follow-ups in the preventive department, CP3 has the
            // flag 0, and CP4 is in another department, so only CP1 and CP2 should be picked up.
            // The radiology bills are 15, 20 and 1 days old, and the only lab bill is CP2's, from
            // today.
            Site.Sql("delete from qms.daily_revenue_op_report where UHID like 'T15-C%'; delete from reports.radiology_investigations where `Encounter No` like 'T15-CP%';" +
                     "delete from reports.lab_investigations where `Encounter No` like 'T15-CP%';" +
                     "insert into qms.daily_revenue_op_report (UHID,`ENCOUNTER NO`,DEPARTMENT,PHC_Folowup,Radiology_Details,Lab_Details) values " +
                     "('T15-CP1','T15-CP1','PREVENTIVE HEALTH CARE','1','Yes','Yes'),('T15-CP2','T15-CP2','PREVENTIVE HEALTH CARE','1','Yes','Yes')," +
                     "('T15-CP3','T15-CP3','PREVENTIVE HEALTH CARE','0','Yes','Yes'),('T15-CP4','T15-CP4','T15 Cardiology','1','Yes','Yes');" +
                     "insert into reports.radiology_investigations (`Encounter No`,`BILL DATE`) values ('T15-CP1'," + Day(15) + "),('T15-CP2'," + Day(20) + "),('T15-CP3'," + Day(1) + ");" +
                     "insert into reports.lab_investigations (`Encounter No`,`BILL DATE`) values ('T15-CP2'," + Day(0) + ");");

            // CP3's one-day-old radiology bill does not bring it in, because its row is excluded
            // by the flag.
            Assert.Equal(new[] { "T15-CP1", "T15-CP2" }, Checked("Get_Radiology_Patients_Details_OPD_New_Changes_PHC"));
            Assert.Equal(new[] { "T15-CP1", "T15-CP2" }, Checked("Get_Lab_Patients_Details_OPD_New_Changes_PHC"));
            var rows = Site.Query("select Radiology_Details,Lab_Details from qms.daily_revenue_op_report where UHID like 'T15-C%' order by UHID").Rows;
            // CP1's 15-day-old radiology bill falls inside the 17 days and completes the item; CP1
            // has no lab bill, so Lab stays Yes.
            Assert.Equal(new object[] { "Completed", "Yes" }, rows[0].ItemArray);
            // CP2's 20-day-old radiology bill falls outside the window, while its lab bill from
            // today completes the lab item.
            Assert.Equal(new object[] { "Yes", "Completed" }, rows[1].ItemArray);
            // Row 2 is CP3, left untouched by both routes; CP4's row at index 3 is not checked.
            Assert.Equal(new object[] { "Yes", "Yes" }, rows[2].ItemArray);
        }

        [Fact]
        public void Patient_address_for_admission_paperwork()
        {
            // CA1 is inserted twice with identical values, so the route must collapse the
            // duplicate, or Single below fails on two rows.
            Site.Sql("delete from his.`new registration report` where UHID like 'T15-C%';" +
                     "insert into his.`new registration report` (UHID,`Patient Name`,Gender,Address,Landmark,`City/Town`,District,State,Country) values " +
                     "('T15-CA1','T15 Anu','Female','12 Lake Road','Near Temple','Guntur','Guntur','Andhra Pradesh','India'),('T15-CA1','T15 Anu','Female','12 Lake Road','Near Temple','Guntur','Guntur','Andhra Pradesh','India')," +
                     "('T15-CA2','T15 Babu','Male','4 Hill St','','Chennai','Chennai','Tamil Nadu','India');");
            var one = Site.Post("api/License/Get_UHID_Details_for_Admissions", new { UHID = "T15-CA1" }).Single();
            // The answer renames City/Town to City and Patient Name to PatientName; the field
            // order here follows the insert's column order.
            Assert.Equal(new[] { "T15 Anu", "Female", "12 Lake Road", "Near Temple", "Guntur", "Guntur", "Andhra Pradesh", "India" },
                new[] { "PatientName", "Gender", "Address", "Landmark", "City", "District", "State", "Country" }.Select(f => (string)one[f]));
            Assert.Equal("Chennai", (string)Site.Post("api/License/Get_UHID_Details_for_Admissions", new { UHID = "T15-CA2" }).Single()["City"]);
            // An unknown UHID gives an empty list rather than an error.
            Assert.Empty(Site.Post("api/License/Get_UHID_Details_for_Admissions", new { UHID = "T15-none" }));
        }
    }
}
