/*
 * Exercises the MHC process flow routes on rows prefixed T18M: a login gated by the
 * MHC_Process_Flow flag, a mobile lookup and password change, a service-wise count dashboard over
 * a date range, the post-prandial time update, and IPSG audit entry. Each test deletes its
 * prefixed rows before inserting, so reruns start from the same data. The password test depends on
 * its call order, because the change must land before the old and new passwords are tried again.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.MhcProcessFlowServiceWise.cs: the MHC process flow login, mobile lookup and password change, its service-wise
    // dashboard and PP time, and the IPSG compliance audit entry; every seeded value starts with T18M.
    public class LicenseMhcProcessFlowTests
    {
        [Fact]
        public void MHC_process_flow_login_mobile_lookup_password_change()
        {
            // Both users are unblocked, but E2 has MHC_Process_Flow 0, so it is a valid account
            // that this login must refuse.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T18M%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Username,Password,empname,MobileNo,Blocked,MHC_Process_Flow) values " +
                     "('T18M-E1','t18m-mhc','pw1','T18M Mala','9401','0','1'),('T18M-E2','t18m-off','pw2','T18M Off','9402','0','0')");
            var ok = Site.Post("api/License/LoginCheck_MHC_Process_Flow", new { UserName = "t18m-mhc", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T18M Mala", (string)ok["EmpName"]);
            // An allowed user is expected to get AdminPriority_QMS 1.
            Assert.Equal(1, (int)ok["AdminPriority_QMS"]);
            var bad = Site.Post("api/License/LoginCheck_MHC_Process_Flow", new { UserName = "t18m-off", Password = "pw2" });
            // Status and message are joined so that a single assert checks both.
            Assert.Equal("0 Invalid Login", bad["ReturnStatus"] + " " + bad["ReturnMessage"]);

            // The mobile lookup sits under the HallBooking route, yet it returns E2's number even
            // though E2 cannot log in to this flow.
            Assert.Equal("9402", (string)Site.Post("api/HallBooking/Get_MobileNo_for_Login_Process", new { UserName = "t18m-off" })["MobileNo"]);
            // After this change the old password must fail and the new one must succeed; the two
            // checks below rely on this order.
            var changed = Site.Post("api/License/ChangePasswordDetails_for_MHC_Process_Flow", new { UserName = "t18m-mhc", NewPassword = "new1" });
            Assert.Equal("1 Password Changed Successfully", changed["ReturnStatus"] + " " + changed["ReturnMessage"]);
            Assert.Equal(0, (int)Site.Post("api/License/LoginCheck_MHC_Process_Flow", new { UserName = "t18m-mhc", Password = "pw1" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_MHC_Process_Flow", new { UserName = "t18m-mhc", Password = "new1" })["ReturnStatus"]);
        }

        [Fact]
        public void MHC_process_flow_service_wise_count_dashboard()
        {
            // Each Available cell counts once for its service, and null means the service was not
            // done; T18M-4 is uploaded outside the range used below.
            Site.Sql("delete from his_db.mhc_process_flow_data where UHID like 'T18M%';" +
                     "insert into his_db.mhc_process_flow_data (UHID,DoctorName,XRay,USG,Echo,ECG,PFT,Pap_Smear,Audio,Opthal,PatientType,CountryType,Uploaded_Time) values " +
                     "('T18M-1','Dr RAGHAVAN K','Available','Available','Available',null,'Available',null,null,null,'SELFPAY','Domestic','1999-11-18 09:00:00')," +
                     "('T18M-2','Dr MURUGAN S','Available',null,null,null,null,'Available','Available',null,'CORPORATE','International','1999-11-18 10:00:00')," +
                     "('T18M-3','Dr Paul Henry B',null,null,null,'Available',null,null,null,'Available','CORPORATE','Domestic','1999-11-19 10:00:00')," +
                     "('T18M-4','Dr RAGHAVAN K','Available',null,null,null,null,null,null,null,'SELFPAY','Domestic','1999-11-21 10:00:00')");
            // Over the range T18M-1 to T18M-3 are counted: XRay in rows 1 and 2 gives 2, Corporate
            // in rows 2 and 3 gives 2, self-pay row 1 gives Non_Corporate 1, and TMT, never
            // seeded, gives 0.
            var d = Site.Post("api/License/Get_MHC_Processs_Flow_Service_Wise_Details", new { From_Date = "1999-11-18", To_Date = "1999-11-19" });
            // Each consultation key expects 1, one for each doctor seen in range; the repeat
            // doctor's second row is out of range.
            var expected = new[] { "Dr_Swamikannu_Consultation=1", "Dr_Sivaraj_Consultation=1", "Dr_Thomas_George_Consultation=1", "XRay=2", "USG=1", "ECG=1", "Echo=1", "TMT=0",
                                   "PFT=1", "Pap_Smear=1", "Audio=1", "Opthal=1", "Non_Corporate=1", "Corporate=2", "Domestic=2", "International=1" };
            // Turns the response into the same key=value form, so a mismatch shows which key
            // differs.
            Assert.Equal(expected, expected.Select(e => e.Split('=')[0] + "=" + d[e.Split('=')[0]]));
        }

        [Fact]
        public void MHC_process_flow_record_post_prandial_sample_time()
        {
            Site.Sql("delete from his_db.mhc_process_flow_data where UHID like 'T18M%';" +
                     "insert into his_db.mhc_process_flow_data (UHID,Status,Uploaded_Time) values ('T18M-P1','1',NOW()),('T18M-P2','1',NOW())");
            // The update route takes the row id, so the id is read back from the database after
            // the insert.
            string id = Site.Query("select id from his_db.mhc_process_flow_data where UHID='T18M-P1'").Rows[0][0].ToString();
            // Recording the PP time moves Status from 1 to 2 for that row only; P2 keeps Status 1
            // and a null PP_Time.
            Assert.Equal("11:30", (string)Site.Post("api/License/Update_PP_Details", new { id = id, PP_Time = "11:30" })["PP_Time"]);
            var rows = Site.Query("select UHID,PP_Time,Status from his_db.mhc_process_flow_data where UHID like 'T18M-P%' order by UHID");
            Assert.Equal(new object[] { "T18M-P1", "11:30", "2" }, rows.Rows[0].ItemArray);
            Assert.Equal(new object[] { "T18M-P2", System.DBNull.Value, "1" }, rows.Rows[1].ItemArray);
        }

        [Fact]
        public void IPSG_compliance_audit_entry()
        {
            Site.Sql("delete from his_db.ipsg_details where UHID like 'T18M%'");
            // Two audits are posted with numbered fields; for n = 2 that gives UHID T18M-A2, Age
            // 42 and path up/rb2.jpg.
            foreach (var n in new[] { "1", "2" })
                Site.Post("api/License/Add_IPSG_Details", new { UHID = "T18M-A" + n, EncounterNo = "T18M-V" + n, PatientName = "Pat " + n, PatientType = "Inpatient", Age = "4" + n, Location = "Ward " + n, Doctor = "Dr " + n, Diagnosis = "Dx " + n, SurgeryDetails = "None",
                    Patient_ID_Band = "Yes", Procedure = "No", Read_Back_Policy = "Yes", Read_Back_Policy_Path = "up/rb" + n + ".jpg", Time_Out_OT = "NA", Reassessment_Followed_by_fall = "Yes", Reassessment_Followed_by_fall_Path = "up/f" + n + ".jpg", Uploaded_By = "T18M Auditor" });

            // Procedure is backquoted because it is a reserved word in MySQL; the last column
            // yields 1 when Uploaded_Time was set.
            var row = Site.Query("select EncounterNo,Patient_Type,Age,`Procedure`,Read_Back_Policy_Path,Reassessment_Followed_by_fall_Path,Uploaded_By,Uploaded_Time is not null from his_db.ipsg_details where UHID='T18M-A2'").Rows[0].ItemArray;
            // The request's PatientType is stored as Patient_Type; the comparison column comes
            // back as a long, so it is narrowed to int to match the expected array.
            Assert.Equal(new object[] { "T18M-V2", "Inpatient", "42", "No", "up/rb2.jpg", "up/f2.jpg", "T18M Auditor", 1 }, row.Select(v => v is long ? (object)(int)(long)v : v));
            // Both audits were stamped just now, so today's report must include both, ordered by
            // UHID.
            var report = Site.Post("api/License/Get_Report_IPSG_Details", new { From_Date = Site.Today, To_Date = Site.Today }).Where(r => ((string)r["UHID"]).StartsWith("T18M")).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(new[] { "Dx 1", "Dx 2" }, report.Select(r => (string)r["Diagnosis"]));
            Assert.Equal("up/rb1.jpg", (string)report[0]["Read_Back_Policy_Path"]);
        }
    }
}
