/*
 * Seeds three T17I in-patients, one discharge summary row and one insurance tracking row, then
 * checks what the two insurance tracking routes return for them. Each route's output is narrowed
 * to the T17I rows because the routes may also list other in-patients in the database.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License insurance tracking worklists: VALRALIN in-patients of his.`inpatient expenses` with their discharge
    // summary (his_db) and insurance tracking rows; every seeded UHID starts with T17I.
    public class InsuranceTrackingTests
    {
        [Fact]
        public void Insurance_tracking_in_patient_worklist()
        {
            // other tests seed in-patients without an admission date, which the HIS always has and these lists parse
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'T17I%' or doa is null;" +
                     "delete from his_db.discharge_summary_details where UHID like 'T17I%'; delete from his_db.insurance_tracking_details where ENCOUNTERNO like 'T17I%';" +
                     "insert into his.`inpatient expenses` (UHID,VisitID,patientname,age,sex,doa,doctor,deptname,locname,Payor,ward,phoneno) values " +
                     "('T17I-1','T17I-IP1','Anu','40','F','2024-02-01 10:00','Dr A','Ortho','VALRALIN','CASH','W1','900')," +
                     "('T17I-2','T17I-IP2','Babu','55','M','2024-02-03 11:00','Dr B','ENT','VALRALIN','INSURANCE UNDER PROCESS','W2','901')," +
                     "('T17I-3','T17I-IP3','Chitra','30','F','2024-02-04 11:00','Dr C','ENT','OTHER','INSURANCE UNDER PROCESS','W2','902');" +
                     "insert into his_db.discharge_summary_details (UHID,IP_No,Status) values ('T17I-1','T17I-IP1','2');" +
                     "insert into his_db.insurance_tracking_details (ENCOUNTERNO) values ('T17I-IP2')");
            // Sorting by UHID makes all[0] the T17I-1 row; T17I-3 is expected to be absent because
            // its location is OTHER rather than VALRALIN.
            var all = Site.Post("api/License/Get_Patient_Details_for_Insurance_Tracking", new { }).Where(p => ((string)p["UHID"]).StartsWith("T17I")).OrderBy(p => (string)p["UHID"]).ToList();
            Assert.Equal(new[] { "T17I-1", "T17I-2" }, all.Select(p => (string)p["UHID"]));
            // Age and sex are joined as "40/F", and the doa 2024-02-01 10:00 comes back as the
            // day-first date 01/02/2024; Status "2" is the value seeded in the discharge summary.
            Assert.Equal(new[] { "T17I-IP1", "Anu", "40/F", "01/02/2024", "Dr A", "Ortho", "CASH", "W1", "900", "2" },
                         new[] { "EncounterNo", "PatientName", "Age", "Visit_Date", "DoctorName", "Department", "Payor", "Ward", "MobileNo", "Status" }.Select(f => (string)all[0][f]));
            // T17I-1, the patient with the discharge summary row, expects 1; T17I-2 expects 0 even
            // though it has a tracking row.
            Assert.Equal(new[] { 1, 0 }, all.Select(p => (int)p["RecordCount"]));

            // Single() also asserts that exactly one T17I patient qualifies: T17I-2, the VALRALIN
            // patient whose payor is INSURANCE UNDER PROCESS; T17I-3 has that payor but the other
            // location, and T17I-1 pays cash.
            var insurance = Site.Post("api/License/Get_Patient_Details_for_Insurance_Tracking_Updated", new { }).Where(p => ((string)p["UHID"]).StartsWith("T17I")).Single();
            // Unlike the first route, age and sex come back as separate fields.
            Assert.Equal(new[] { "T17I-2", "55", "M", "03/02/2024" }, new[] { "UHID", "Age", "Sex", "Visit_Date" }.Select(f => (string)insurance[f]));
            // The count of 1 matches the one insurance tracking row seeded for encounter T17I-IP2.
            Assert.Equal(1, (int)insurance["RecordCount"]);
        }
    }
}
