/*
 * Drives the license API's master health check, IPSG audit and medication-safety checklist routes
 * end to end. Each test deletes and reseeds its own rows through Site.Sql, calls a route with
 * Site.Post, and keeps only returned rows carrying the T18I prefix, so other tests' rows cannot
 * change the counts. The health check test shares one date range across three list routes. The
 * IPSG test seeds ward and audit rows together. The two checklist tests build their bodies with
 * Fields and read the stored creator back with Site.Query.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.IpsgMedicationSafety.cs: master health check patient lists, the IPSG audit worklist and
    // report, and the IPSG-2 and IPSG-4 checklists; every seeded value starts with T18I.
    public class LicenseMhcIpsgTests
    {
        [Fact]
        public void Master_health_check_patient_lists()
        {
            // Four patients: M1 is corporate with PFT available, M2 is self-pay without PFT, M3 is
            // self-pay with PFT, and M4 is corporate but uploaded a week later, so M4 must fall
            // outside every list below.
            Site.Sql("delete from his_db.mhc_process_flow_data where UHID like 'T18I%';" +
                     "insert into his_db.mhc_process_flow_data (UHID,EncounterNo,PatientName,DoctorName,Department,BillDate,ServiceCode,CountryType,PatientType,PackageName,Registration_Bill,PFT,Uploaded_Time) values " +
                     "('T18I-M1','E1','Arun','Dr A','MHC','18/05/1998','S1','Domestic','CORPORATE','Gold','R1','Available','1998-05-18 09:00:00')," +
                     "('T18I-M2','E2','Bina','Dr B','MHC','18/05/1998','S2','International','SELFPAY','Silver','R2','Not Available','1998-05-18 10:00:00')," +
                     "('T18I-M3','E3','Chan','Dr C','MHC','19/05/1998','S3','Domestic','SELFPAY','Silver','R3','Available','1998-05-19 10:00:00')," +
                     "('T18I-M4','E4','Dev','Dr D','MHC','25/05/1998','S4','Domestic','CORPORATE','Gold','R4','Available','1998-05-25 10:00:00')");
            // M3 is uploaded mid-morning on the To_Date day and must still appear, so each route
            // has to treat To_Date as covering that whole day.
            var range = new { From_Date = "1998-05-18", To_Date = "1998-05-19" };
            // Posts the shared range and returns only the seeded UHIDs, sorted, so each list can
            // be compared as an exact array whatever other rows the route returns.
            System.Func<string, string[]> uhids = route => Site.Post(route, range).Where(r => ((string)r["UHID"]).StartsWith("T18I")).Select(r => (string)r["UHID"]).OrderBy(u => u).ToArray();
            // Only M1 is corporate and in range; M4 is corporate too but is excluded by date.
            Assert.Equal(new[] { "T18I-M1" }, uhids("api/License/Get_Corporate_Patient_List"));
            // Non-corporate here means the self-pay rows, M2 and M3.
            Assert.Equal(new[] { "T18I-M2", "T18I-M3" }, uhids("api/License/Get_Non_Corporate_Patient_List"));
            // The PFT list follows the PFT column, not the patient type: M1 and M3 are Available,
            // while M2 is Not Available.
            Assert.Equal(new[] { "T18I-M1", "T18I-M3" }, uhids("api/License/Get_PFT_Consultation_Patient_List"));

            // Fetches M1 again to check that the package, country, registration bill and doctor
            // columns pass through unchanged.
            var arun = Site.Post("api/License/Get_Corporate_Patient_List", range).Single(r => (string)r["UHID"] == "T18I-M1");
            Assert.Equal("Gold", (string)arun["PackageName"]);
            Assert.Equal("Domestic", (string)arun["CountryType"]);
            Assert.Equal("R1", (string)arun["Registration_Bill"]);
            Assert.Equal("Dr A", (string)arun["DoctorName"]);
        }

        [Fact]
        public void IPSG_audit_current_inpatients_and_audit_report()
        {
            // every admitted patient has an admission date: other tests' ward rows get one, else the list stops at them
            Site.Sql("update his.`inpatient expenses` set doa=NOW() where doa is null;" +
                     "delete from his.`inpatient expenses` where UHID like 'T18I%'; delete from his_db.ipsg_details where UHID like 'T18I%';" +
                     "insert into his.`inpatient expenses` (UHID,VisitID,PatientName,Age,doa,doctor,deptname,locname) values " +
                     "('T18I-P1','T18I-V1','Gita','54','1998-06-01 10:00:00','Dr A','Surgery','VALRALIN'),('T18I-P2','T18I-V2','Hari','61','1998-06-03 11:00:00','Dr B','Medicine','VALRALIN'),('T18I-P3','T18I-V3','Ila','30','1998-06-03 11:00:00','Dr B','Medicine','OTHER');" +
                     "insert into his_db.ipsg_details (UHID,EncounterNo,PatientName,Patient_Type,Age,Location,Doctor,Diagnosis,SurgeryDetails,Patient_ID_Band,Nurses,Nurses_Path,Implants_Path,Uploaded_By,Uploaded_Time) values " +
                     "('T18I-P1','T18I-V1','Gita','Inpatient','54','Ward 2','Dr A','Hernia','Repair','Yes','No','up/n1.jpg','up/i1.jpg','T18I Nurse','1998-06-02 09:00:00')," +
                     "('T18I-P1','T18I-V1','Gita','Inpatient','54','Ward 2','Dr A','Hernia','Repair','No','Yes','','','T18I Nurse','1998-06-05 09:00:00')");

            // The ward list takes an empty body; P3 sits in location OTHER, so only the two
            // VALRALIN patients are expected.
            var ward = Site.Post("api/License/Get_Patient_Details_for_IPSG", new { }).Where(r => ((string)r["UHID"]).StartsWith("T18I")).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(new[] { "T18I-P1", "T18I-P2" }, ward.Select(r => (string)r["UHID"]));
            // RecordCount is the number of audit rows per patient: P1 has two in ipsg_details and
            // P2 has none, and that zero must still be reported.
            Assert.Equal(new[] { 2, 0 }, ward.Select(r => (int)r["RecordCount"]));
            // Visit_Date is doa formatted as day/month/year, with the time dropped.
            Assert.Equal("01/06/1998", (string)ward[0]["Visit_Date"]);
            Assert.Equal("T18I-V1", (string)ward[0]["EncounterNo"]);
            Assert.Equal("Surgery", (string)ward[0]["Department"]);

            // The report range covers only the first audit's upload time, so of P1's two audits
            // only the one with ID band Yes and both photo paths should come back.
            var audits = Site.Post("api/License/Get_Report_IPSG_Details", new { From_Date = "1998-06-01", To_Date = "1998-06-03" }).Where(r => ((string)r["UHID"]).StartsWith("T18I")).ToList();
            // Assert.Single fails if the later audit, uploaded after To_Date, leaks into the
            // report.
            var audit = Assert.Single(audits);
            Assert.Equal("Hernia", (string)audit["Diagnosis"]);
            Assert.Equal("Inpatient", (string)audit["PatientType"]);
            Assert.Equal("Yes", (string)audit["Patient_ID_Band"]);
            Assert.Equal("up/n1.jpg", (string)audit["Nurses_Path"]);
            Assert.Equal("up/i1.jpg", (string)audit["Implants_Path"]);
        }

        /// <summary>
        /// Builds Field1 up to Field{count}, each holding the tag plus its index; for tag A and
        /// count 11, Field1 is A1 and Field11 is A11. Audited_By and Uploaded_By carry the T18I
        /// prefix so cleanup and filtering find them. The result is typed object but is a
        /// Dictionary, which callers cast back so they can add keys.
        /// </summary>
        static object Fields(int count, string tag)
        {
            var body = Enumerable.Range(1, count).ToDictionary(i => "Field" + i, i => (object)(tag + i));
            body["Audited_By"] = "T18I " + tag;
            body["Uploaded_By"] = "T18I-U" + tag;
            return body;
        }

        [Fact]
        public void IPSG_2_high_alert_medication_checklist()
        {
            // Cleanup keys on Audited_By because these checklist rows have no UHID to match.
            Site.Sql("delete from his_db.safety_of_high_alert_medications_checklist where Audited_By like 'T18I%'");
            foreach (var unit in new[] { "A", "B" })
            {
                var body = (System.Collections.Generic.Dictionary<string, object>)Fields(11, unit);
                body["Unit_Name"] = "T18I Unit " + unit;
                // The add route returns the stored row, and its Unit_Name must match what was
                // sent.
                Assert.Equal("T18I Unit " + unit, (string)Site.Post("api/License/Add_Safety_of_high_alert_medications", body)["Unit_Name"]);
            }
            // The request's Uploaded_By is stored in Created_By.
            Assert.Equal("T18I-UB", Site.Query("select Created_By from his_db.safety_of_high_alert_medications_checklist where Audited_By='T18I B'").Rows[0][0]);

            // The rows were added just now, so the details route is queried over today and sorted
            // by auditor to line up units A and B.
            var rows = Site.Post("api/License/Get_Safety_of_high_alert_medications_Details", new { From_Date = Site.Today, To_Date = Site.Today }).Where(r => ((string)r["Audited_By"]).StartsWith("T18I")).OrderBy(r => (string)r["Audited_By"]).ToList();
            Assert.Equal(new[] { "T18I Unit A", "T18I Unit B" }, rows.Select(r => (string)r["Unit_Name"]));
            Assert.Equal("A1", (string)rows[0]["Field1"]);
            Assert.Equal("B11", (string)rows[1]["Field11"]);
            // Only eleven fields were sent, so Field12 must come back as an empty string rather
            // than null.
            Assert.Equal("", (string)rows[1]["Field12"]);
            // A range that holds none of the seeded rows must return none of them.
            Assert.Empty(Site.Post("api/License/Get_Safety_of_high_alert_medications_Details", new { From_Date = "1998-01-01", To_Date = "1998-01-02" }).Where(r => ((string)r["Audited_By"]).StartsWith("T18I")));
        }

        [Fact]
        public void IPSG_4_concentrated_electrolytes_checklist()
        {
            Site.Sql("delete from his_db.safe_use_of_concentrated_electrolytes where Audited_By like 'T18I%'");
            foreach (var uhid in new[] { "A", "B" })
            {
                // Ten fields this time, and the tag doubles as the UHID suffix: tag A gives UHID
                // T18I-HA and Field1 A1.
                var body = (System.Collections.Generic.Dictionary<string, object>)Fields(10, uhid);
                body["UHID"] = "T18I-H" + uhid;
                Site.Post("api/License/Add_Safe_Use_of_Concentrated_Electrolytes", body);
            }
            // Adding the row also stamps Created_Time, which must be non-null for this row to be
            // found.
            Assert.Equal("T18I-UA", Site.Query("select Created_By from his_db.safe_use_of_concentrated_electrolytes where UHID='T18I-HA' and Created_Time is not null").Rows[0][0]);

            var rows = Site.Post("api/License/Get_Safe_Use_of_Concentrated_Electrolytes_Details", new { From_Date = Site.Today, To_Date = Site.Today }).Where(r => ((string)r["Audited_By"]).StartsWith("T18I")).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(new[] { "T18I-HA", "T18I-HB" }, rows.Select(r => (string)r["UHID"]));
            Assert.Equal("A1", (string)rows[0]["Field1"]);
            // B10 is the last of the ten fields sent for unit B.
            Assert.Equal("B10", (string)rows[1]["Field10"]);
        }
    }
}
