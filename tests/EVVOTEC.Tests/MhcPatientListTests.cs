/*
 * Checks the master health check list routes. Seed marks exactly one patient per service column as
 * 'Available', and each route must return only that patient within the two-day window. Seed builds
 * the insert from the column names, EachRouteListsItsColumn pairs each route with its column, and
 * Mine keeps only the T19M rows of a reply. The country and consultant tests add rows by
 * CountryType or DoctorName on top of a small seed.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License master health check lists of Controllers/LicenseController.MhcConsultationLists.cs and Controllers/LicenseController.MhcDiagnosticLists.cs:
    // patients per service, test, consultant and country type from his_db.mhc_process_flow_data. Seeded UHIDs start with T19M.
    public class MhcPatientListTests
    {
        /// <summary>
        /// Window applied to Uploaded_Time: rows from the two named days are in, and a row uploaded
        /// the day after is out.
        /// </summary>
        static readonly object Window = new { From_Date = "2031-03-05", To_Date = "2031-03-06" };

        // one patient per service column ('Available' there only), one with none, one outside the window with all
        static void Seed(IEnumerable<string> columns)
        {
            // Materialised once so the column header and every value list use the same order.
            var cols = columns.ToArray();
            string sql = "delete from his_db.mhc_process_flow_data where UHID like 'T19M%';" +
                         "insert into his_db.mhc_process_flow_data (UHID,EncounterNo,PatientName,DoctorName,Department,BillDate,ServiceCode,CountryType,PatientType,PackageName,Registration_Bill,Uploaded_Time," + string.Join(",", cols) + ") values ";
            // Row i gets codes Ei, Si and Ri and an upload day of 5 or 6 from i % 2, so both days
            // of the window are used. For i = 3 that gives E3, R3 and day 6. Its own column is
            // 'Available' and every other column 'Not Available'.
            var rows = cols.Select((c, i) => "('T19M-" + c + "','E" + i + "','Pat " + i + "','Dr X','MHC','05/03/2031','S" + i + "','Domestic','OP','Executive','R" + i + "','2031-03-0" + (5 + i % 2) + " 10:00'," +
                string.Join(",", cols.Select(o => o == c ? "'Available'" : "'Not Available'")) + ")").ToList();
            // T19M-none has empty service columns, so it should appear in no service list.
            rows.Add("('T19M-none','E90','Pat 90','Dr X','MHC','','','Domestic','OP','Executive','','2031-03-05 11:00'," + string.Join(",", cols.Select(o => "''")) + ")");
            // T19M-late has every service available but was uploaded after the window, so its
            // absence shows the date filter at work.
            rows.Add("('T19M-late','E91','Pat 91','Dr X','MHC','','','Domestic','OP','Executive','','2031-03-07 09:00'," + string.Join(",", cols.Select(o => "'Available'")) + ")");
            Site.Sql(sql + string.Join(",", rows));
        }

        /// <summary>
        /// Keeps only T19M UHIDs, so other rows in the shared table do not affect the assertions.
        /// </summary>
        static string[] Mine(string route) => Site.Post("api/License/" + route, Window).Select(r => (string)r["UHID"]).Where(u => u.StartsWith("T19M")).ToArray();

        static void EachRouteListsItsColumn(Dictionary<string, string> routes)
        {
            Seed(routes.Values);
            // Each route must return exactly its own column's patient, leaving out the 'Not
            // Available', empty and late rows.
            foreach (var r in routes) Assert.Equal(new[] { "T19M-" + r.Value }, Mine(r.Key));
        }

        [Fact]
        public void MHC_process_flow_patients_per_service()
        {
            EachRouteListsItsColumn(new Dictionary<string, string> {
                ["Get_Pap_Smear_Patient_List"] = "Pap_Smear", ["Get_Opthal_Patient_List"] = "Opthal", ["Get_Cardiology_Consultation_Patient_List"] = "Cardiology_Consultation",
                ["Get_ENT_Consultation_Patient_List"] = "ENT_Consultation", ["Get_Dental_Consultation_Patient_List"] = "Dental_Consultation", ["Get_Obgyn_Consultation_Patient_List"] = "Obgyn_Consultation",
                ["Get_Urology_Consultation_Patient_List"] = "Urology_Consultation", ["Get_Audio_Patient_List"] = "Audio", ["Get_PFT_Patient_List"] = "PFT" });
            // Opthal's row carries index 1, from its place in the dictionary, so every seeded code
            // in it ends in 1.
            var p = Site.Post("api/License/Get_Opthal_Patient_List", Window).Single(r => (string)r["UHID"] == "T19M-Opthal");
            Assert.Equal("E1 Pat 1 Dr X MHC 05/03/2031 S1 Domestic OP Executive R1", string.Join(" ", new[] { "EncounterNo", "PatientName", "DoctorName", "Department", "BillDate",
                "ServiceCode", "CountryType", "PatientType", "PackageName", "Registration_Bill" }.Select(f => (string)p[f])));
            // id is not among the seeded columns, so the test only checks that it is filled.
            Assert.NotEmpty((string)p["id"]);
        }

        [Fact]
        public void MHC_domestic_and_international_patient_lists()
        {
            Seed(new[] { "PFT" });
            // T19M-none becomes International. T19M-nocountry has no CountryType and must fall in
            // neither list.
            Site.Sql("update his_db.mhc_process_flow_data set CountryType='International' where UHID='T19M-none'; insert into his_db.mhc_process_flow_data (UHID,Uploaded_Time) values ('T19M-nocountry','2031-03-05 12:00')");
            Assert.Equal(new[] { "T19M-none" }, Mine("Get_International_Patient_List"));
            Assert.Equal(new[] { "T19M-PFT" }, Mine("Get_Domestic_Patient_List"));
        }

        [Fact]
        public void Master_health_check_consultant_wise_patient_lists()
        {
            Seed(new[] { "Gastroenterology_Consultation" });
            // Consultant lists match on DoctorName. The late row for the same doctor checks that
            // the window applies here too.
            Site.Sql("insert into his_db.mhc_process_flow_data (UHID,DoctorName,Uploaded_Time) values ('T19M-prakash','Dr PRAKASH K','2031-03-05 10:00'),('T19M-mohan','MOHAN R (Physician)','2031-03-06 10:00')," +
                     "('T19M-john','Dr John Smith B','2031-03-06 10:00'),('T19M-john-late','Dr John Smith B','2031-03-08 10:00')");
            Assert.Equal(new[] { "T19M-prakash" }, Mine("Get_Prakash_Patient_Details"));
            Assert.Equal(new[] { "T19M-mohan" }, Mine("Get_Mohan_Patient_List"));
            Assert.Equal(new[] { "T19M-john" }, Mine("Get_John_Smith_Patient_List"));
            Assert.Equal(new[] { "T19M-Gastroenterology_Consultation" }, Mine("Get_Gastroenterology_Consultation_Patient_List"));
        }

        [Fact]
        public void Master_health_check_test_wise_patient_lists()
        {
            EachRouteListsItsColumn(new Dictionary<string, string> {
                ["Get_XRay_Patient_List"] = "XRay", ["Get_USG_Patient_List"] = "USG", ["Get_ECG_Patient_List"] = "ECG", ["Get_Echo_Patient_List"] = "Echo",
                ["Get_TMT_Patient_List"] = "TMT", ["Get_Mammo_Patient_List"] = "Mammo", ["Get_BMD_Patient_List"] = "BMD" });
            var p = Site.Post("api/License/Get_Echo_Patient_List", Window).Single(r => (string)r["UHID"] == "T19M-Echo");
            // Echo is the fourth column, index 3, so its codes end in 3.
            Assert.Equal(("E3", "Pat 3", "Executive", "R3"), ((string)p["EncounterNo"], (string)p["PatientName"], (string)p["PackageName"], (string)p["Registration_Bill"]));
        }
    }
}
