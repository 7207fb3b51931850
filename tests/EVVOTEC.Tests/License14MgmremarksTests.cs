/*
 * Seeds VALRALIN and PELMELIX visits, OP follow-up rows and one ER follow-up row, then checks the
 * per-doctor counts that three dashboard routes return for 1989-08-01 to 1989-08-02. It reuses the
 * insert prefixes and the Board column names from License14OpdAppTests.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.OpdDashboardData.cs: the OPD follow-up dashboard of VALRALIN,
    // of PELMELIX, and the one the procedure qms.Get_Dash_Board_Data_OPD builds. Every seeded value starts with T14M.
    public class License14MgmremarksTests
    {
        /// <summary>
        /// Posts the fixed two-day range and returns the one row for the given doctor; Single
        /// throws if that doctor is missing or listed twice.
        /// </summary>
        static JToken Doctor(string route, string doctor)
        {
            return Site.Post("api/License/" + route, new { FromDate = "1989-08-01", ToDate = "1989-08-02" }).Single(d => (string)d["DoctorName"] == doctor);
        }

        /// <summary>
        /// Returns the department followed by the thirteen Board counts, fourteen strings in the
        /// order the expected arrays use.
        /// </summary>
        static string[] Fields(JToken row) { return new[] { "Department" }.Concat(License14OpdAppTests.Board).Select(n => (string)row[n]).ToArray(); }

        [Fact]
        public void OPD_followup_dashboard_per_doctor_VALRALIN_PELMELIX_and_procedure()
        {
            Site.Sql("delete from his.`patient visit` where UHID like 'T14M%'; delete from qms.op_followup_data where UHID like 'T14M%'; delete from qms.er_followup_data where UHID like 'T14M%';" + License14OpdAppTests.Visits +
                     "('T14M-1','M1','1989-08-01 09:00:00','Anu','T14M Cardiology','T14M Dr A','VALRALIN','Outpatient'),('T14M-1','M2','1989-08-02 09:00:00','Anu','T14M Cardiology','T14M Dr A','VALRALIN','SERVICES')," +
                     "('T14M-2','M3','1989-08-02 10:00:00','Bala','T14M Cardiology','T14M Dr A','VALRALIN','Outpatient'),('T14M-3','M4','1989-08-02 10:00:00','Chitra','T14M Cardiology','T14M Dr A','VALRALIN','Inpatient')," +
                     "('T14M-4','M5','1989-08-02 10:00:00','Dev','T14M Oncology','T14M Dr P','PELMELIX','Outpatient'),('T14M-5','M6','1989-08-02 11:00:00','Esha','T14M Oncology','T14M Dr P','PELMELIX','Outpatient');" + License14OpdAppTests.Followups +
                     "('T14M-1','T14M Dr A','T14M Cardiology','M1','01-08-1989 09:00','Completed','Yes','Yes','Yes','Yes','','700','','1500')," +
                     "('T14M-2','T14M Dr A','T14M Cardiology','M3','02-08-1989 10:00','Yes','Yes','No','No','Completed','80','','',''),"+
                     "('T14M-2','T14M Dr A','T14M Cardiology','M9','03-08-1989 10:00','Yes','Yes','Yes','Yes','Yes','1','1','1','1')," +
                     "('T14M-4','T14M Dr P','T14M Oncology','M5','02-08-1989 10:00','No','No','Yes','No','No','','','300','');" +
                     "insert into qms.er_followup_data (UHID,DOCTOR,ENCOUNTERNO,VISIT_DATE,Admission_Details) values ('T14M-6','T14M Dr A','ME1','01-08-1989 22:00','Completed')");
            // department; patients, services, entries; admission, radiology, lab, procedures, pharmacy: advised / done
            var drA = new[] { "T14M Cardiology", "2", "1", "2", "2", "1", "2", "1", "1", "0", "1", "1", "2", "1" };
            // Traced from the seed: M1 and M3 are outpatient visits, giving 2, and M2 is the one
            // SERVICES visit; M4 is Inpatient, and M9 dated 03-08 and the ER row add nothing.
            // Admission is advised on M1 and M3 but done only on M1 (Completed). Radiology counts
            // as done only on M1, whose Radiology_Value is 700.
            Assert.Equal(drA, Fields(Doctor("Get_Data_for_Dashboard_OPD_New_Changes_Updated", "T14M Dr A")));
            Assert.Equal(drA, Fields(Doctor("Get_Data_for_Dashboard_OPD_New_Changes", "T14M Dr A")));
            // Dr P has two outpatient visits and one entry; lab is advised and done once, because
            // M5 carries a Lab_Value of 300.
            Assert.Equal(new[] { "T14M Oncology", "2", "0", "1", "0", "0", "0", "0", "1", "1", "0", "0", "0", "0" }, Fields(Doctor("Get_Data_for_Dashboard_OPD_New_Changes_Updated_PELMELIX", "T14M Dr P")));
            // This route is expected to leave out the PELMELIX doctor altogether.
            Assert.DoesNotContain(Site.Post("api/License/Get_Data_for_Dashboard_OPD_New_Changes_Updated", new { FromDate = "1989-08-01", ToDate = "1989-08-02" }), d => (string)d["DoctorName"] == "T14M Dr P");
        }
    }
}
