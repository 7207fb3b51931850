/*
 * Holds four independent tests, each of which deletes and reseeds its own T14O rows: per-doctor
 * counts on the MGMAD OPD dashboard, the PHC visit worklist with its follow-up Status, the OPD
 * tariff login and name lookup, and recording then listing MHC process-flow entries. The Visits
 * and Followups insert prefixes and the Board column names are internal so that
 * License14MgmremarksTests can reuse them.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.MhcProcessFlowEntry.cs:
    // the MGMAD OPD follow-up dashboard, the PHC document-upload worklist, the OPD tariff login and the MHC process flow.
    // Every seeded value starts with T14O.
    public class License14OpdAppTests
    {
        /// <summary>
        /// Eight columns; each appended tuple must supply them in this order.
        /// </summary>
        internal const string Visits = "insert into his.`patient visit` (UHID,`Visit ID`,`Visit Date`,PatientName,Department,Careprovider,Locationame,`Patient Visit Type`) values ";
        /// <summary>
        /// Fourteen columns: the five detail flags are followed by the four value columns the
        /// dashboards also read.
        /// </summary>
        internal const string Followups = "insert into qms.op_followup_data (UHID,DOCTOR,DEPARTMENT,ENCOUNTERNO,VISIT_DATE,Admission_Details,Radiology_Details,Lab_Details,Procedure_Details,Pharmacy_Details,OP_Pharmacy_Value,Radiology_Value,Lab_Value,Procedure_Value) values ";
        /// <summary>
        /// Dashboard count columns in the order the expected arrays list them, with each service's
        /// advised count just before its done count.
        /// </summary>
        internal static readonly string[] Board = { "Total_Patients", "Service_Count", "Entry_Count", "Admission_Count", "Admission_Done", "Radiology_Count", "Radiology_Done", "Lab_Count", "Lab_Done", "Procedures_Count", "Procedures_Done", "Pharmacy_Count", "Pharmacy_Done" };

        [Fact]
        public void OPD_followup_dashboard_MGMAD_per_doctor()
        {
            // Dr A has two outpatient visits and one SERVICES visit, and Dr B has one outpatient
            // and one Inpatient visit. Dr C is at VALRALIN and Dr D is in Preventive Health Care.
            // O9 is dated 07-02, after the range.
            Site.Sql("delete from his.`patient visit` where UHID like 'T14O%'; delete from qms.op_followup_data where UHID like 'T14O%'; delete from qms.er_followup_data where UHID like 'T14O%';" + Visits +
                     "('T14O-1','O1','1990-02-05 09:00:00','Anu','T14O Cardiology','T14O Dr A','MGMAD','Outpatient'),('T14O-1','O2','1990-02-06 09:00:00','Anu','T14O Cardiology','T14O Dr A','MGMAD','SERVICES')," +
                     "('T14O-2','O3','1990-02-06 10:00:00','Bala','T14O Cardiology','T14O Dr A','MGMAD','Outpatient'),('T14O-3','O4','1990-02-06 10:00:00','Chitra','T14O Neurology','T14O Dr B','MGMAD','Outpatient')," +
                     "('T14O-4','O5','1990-02-06 10:00:00','Dev','T14O Neurology','T14O Dr B','MGMAD','Inpatient'),('T14O-5','O6','1990-02-06 10:00:00','Esha','T14O Neurology','T14O Dr C','VALRALIN','Outpatient')," +
                     "('T14O-6','O7','1990-02-06 10:00:00','Fathima','Preventive Health Care','T14O Dr D','MGMAD','Outpatient');" + Followups +
                     "('T14O-1','T14O Dr A','T14O Cardiology','O1','05-02-1990 09:00','Completed','Yes','Yes','No','Completed','55','700','','')," +
                     "('T14O-2','T14O Dr A','T14O Cardiology','O3','06-02-1990 10:00','Yes','No','Completed','No','No','','','90','')," +
                     "('T14O-2','T14O Dr A','T14O Cardiology','O9','07-02-1990 10:00','Yes','Yes','Yes','Yes','Yes','1','1','1','1');" +
                     "insert into qms.er_followup_data (UHID,DOCTOR,ENCOUNTERNO,VISIT_DATE,Admission_Details) values ('T14O-7','T14O Dr A','OE1','05-02-1990 22:00','Yes')");
            // Keeps only T14O doctors and sorts them by name, so board[0] and board[1] point to
            // fixed doctors.
            var board = Site.Post("api/License/Get_Data_for_Dashboard_OPD_New_Changes_Updated_Malar", new { FromDate = "1990-02-05", ToDate = "1990-02-06" }).Where(d => ((string)d["DoctorName"]).StartsWith("T14O")).OrderBy(d => (string)d["DoctorName"]).ToList();
            // Dr C and Dr D are expected to be absent, one being at VALRALIN and the other in
            // Preventive Health Care.
            Assert.Equal(new[] { "T14O Dr A", "T14O Dr B" }, board.Select(d => (string)d["DoctorName"]));
            // From O1 and O3: admission Completed plus Yes gives 2 advised and 1 done; lab Yes
            // plus Completed with Lab_Value 90 gives 2 and 1. Radiology Yes with value 700 and
            // pharmacy Completed with value 55 each give 1 and 1. The ER row adds no admission.
            Assert.Equal(new[] { "T14O Cardiology", "2", "1", "2", "2", "1", "1", "1", "2", "1", "0", "0", "1", "1" }, Site.Fields(board[0], new[] { "Department" }.Concat(Board).ToArray()));
            // Dr B's Inpatient visit is not counted, which leaves one patient and no follow-up
            // entries.
            Assert.Equal(new[] { "1", "0", "0", "0" }, Site.Fields(board[1], "Total_Patients", "Service_Count", "Entry_Count", "Admission_Count"));
        }

        [Fact]
        public void PHC_visits_document_upload_worklist()
        {
            // Only P1 and P2 are Outpatient visits to Preventive Health Care at VALRALIN; P3 is
            // Inpatient, P4 is at MGMAD and P5 is in Cardiology.
            Site.Sql("delete from his.`patient visit` where UHID like 'T14O%'; delete from qms.op_followup_data where UHID like 'T14O%';" +
                     "insert into his.`patient visit` (UHID,`Visit ID`,`Visit Date`,PatientName,Age,Gender,Department,Careprovider,Locationame,`Patient Visit Type`,Payor,`Referral Type`,`Referred By`,`Mobile Number`,State,Country) values " +
                     "('T14O-P1','OP1','1990-03-07 08:15:00','Anu','45','F','Preventive Health Care','T14O Dr P','VALRALIN','Outpatient','ACME','Doctor','Dr R','9001','Kerala','India')," +
                     "('T14O-P2','OP2','1990-03-07 09:45:00','Bala','50','M','Preventive Health Care','T14O Dr P','VALRALIN','Outpatient','Cash','Self','','9002','','India')," +
                     "('T14O-P3','OP3','1990-03-07 10:00:00','Chitra','50','F','Preventive Health Care','T14O Dr P','VALRALIN','Inpatient','Cash','','','9003','','India')," +
                     "('T14O-P4','OP4','1990-03-07 10:00:00','Dev','50','M','Preventive Health Care','T14O Dr P','MGMAD','Outpatient','Cash','','','9004','','India')," +
                     "('T14O-P5','OP5','1990-03-07 10:00:00','Esha','50','F','Cardiology','T14O Dr Q','VALRALIN','Outpatient','Cash','','','9005','','India');" +
                     "insert into qms.op_followup_data (UHID,ENCOUNTERNO) values ('T14O-P2','OP2')");
            var list = Site.Post("api/License/Get_ER_List_for_Document_Uploading_PHC", new { FromDate = "1990-03-07" }).Where(p => ((string)p["UHID"]).StartsWith("T14O")).ToList();
            // P2 at 09:45 is listed before P1 at 08:15.
            Assert.Equal(new[] { "T14O-P2", "T14O-P1" }, list.Select(p => (string)p["UHID"]));
            // EncounterDate_Dummy renders 1990-03-07 08:15:00 as 07-03-1990 08:15; Status is 0
            // because P1 has no follow-up row.
            Assert.Equal(new[] { "07-03-1990 08:15", "OP1", "Anu", "45", "F", "T14O Dr P", "Preventive Health Care", "Outpatient", "ACME", "Doctor", "Dr R", "9001", "Kerala", "India", "0" },
                Site.Fields(list[1], "EncounterDate_Dummy", "EncounterNo", "Patient_Name", "Age", "Sex", "Doctor", "Department", "Visit_Type_By_Patient", "Pay_Type", "Referred_Type", "Referred_By_Name", "MobileNo", "State", "Country", "Status"));
            // P2's UHID and encounter number match the follow-up row seeded above, so its Status
            // is 1.
            Assert.Equal("1", (string)list[0]["Status"]);
        }

        [Fact]
        public void OPD_tariff_login()
        {
            // T1 is active with OPD_Tariff 1, T2 has OPD_Tariff 0, and T3 is Blocked.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T14O%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,Department,Blocked,OPD_Tariff) values ('T14O-T1','pw1','T14O Tara','T14O-401','Billing','0','1'),('T14O-T2','pw2','T14O Usha','T14O-402','Billing','0','0'),('T14O-T3','pw3','T14O Veena','T14O-403','Billing','1','1')");
            Assert.Equal(new[] { "1", "T14O Tara", "Billing", "1" }, Site.Fields(Site.Post("api/License/LoginCheck_OPD_Tariff", new { UserName = "T14O-T1", Password = "pw1" }), "ReturnStatus", "EmpName", "Department", "AdminPriority"));
            // A wrong password, a user with OPD_Tariff 0 and a blocked user all get the same
            // failure reply.
            foreach (var bad in new[] { new { UserName = "T14O-T1", Password = "pw2" }, new { UserName = "T14O-T2", Password = "pw2" }, new { UserName = "T14O-T3", Password = "pw3" } })
                Assert.Equal(new[] { "0", "Invalid Login" }, Site.Fields(Site.Post("api/License/LoginCheck_OPD_Tariff", bad), "ReturnStatus", "ReturnMessage"));
            // The name lookup takes the employee number in UserName, not the login name.
            Assert.Equal("T14O Tara", (string)Site.Post("api/License/Get_User_Name_OPD_Tariff", new { UserName = "T14O-401" })["EmpName"]);
            // T2's employee number, whose user has OPD_Tariff 0, is expected to give no EmpName.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_OPD_Tariff", new { UserName = "T14O-402" })["EmpName"]);
        }

        [Fact]
        public void MHC_process_flow_record_and_list()
        {
            // H0 was uploaded five days ago and should stay out of both lists below.
            Site.Sql("delete from his_db.mhc_process_flow_data where UHID like 'T14O%';" +
                     "insert into his_db.mhc_process_flow_data (UHID,PatientName,Uploaded_Time,status) values ('T14O-H0','Old',NOW() - INTERVAL 5 DAY,'1')");
            // Each add is expected to echo back the UHID it was given.
            foreach (var uhid in new[] { "T14O-H1", "T14O-H2" })
                Assert.Equal(uhid, (string)Site.Post("api/License/Add_MHC_Process_Flow_Details", new { UHID = uhid, EncounterNo = uhid + "-E", PatientName = "Pt " + uhid, DoctorName = "T14O Dr M", Department = "Master Health Check", BillDate = "1990-04-02",
                    ServiceCode = "MHC01", CountryType = "Domestic", PatientType = "Self", PackageName = "Executive", Registration_Bill = "09:00", Vitals = "09:10", Fasting = "09:20", XRay = "09:40", ECG = "09:50", Mammo = "NA", Opthal = "10:30", Cardiology_Consultation = "11:00", PP_Time = "11:30", Pap_Smear = "NA", Uploaded_By = "T14O Coordinator" })["UHID"]);
            // This list is expected to hold H1 and H2 but not the older H0.
            Assert.Equal(new[] { "T14O-H1", "T14O-H2" }, Site.Post("api/License/Get_MHC_Processs_Flow_Details", new { }).Select(r => (string)r["UHID"]).Where(u => u.StartsWith("T14O")).OrderBy(u => u));

            // The range is today; it is matched against the upload day, not BillDate 1990-04-02,
            // so both new entries come back and H0 does not.
            var all = Site.Post("api/License/Get_All_MHC_Processs_Flow_Details", new { From_Date = Site.Today, To_Date = Site.Today }).Where(r => ((string)r["UHID"]).StartsWith("T14O")).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(2, all.Count);
            // A freshly added entry has Status 1, and the times come back as they were posted.
            Assert.Equal(new[] { "T14O-H1-E", "Pt T14O-H1", "T14O Dr M", "1990-04-02", "MHC01", "Domestic", "Executive", "09:10", "09:40", "NA", "11:00", "11:30", "T14O Coordinator", "1" },
                Site.Fields(all[0], "EncounterNo", "PatientName", "DoctorName", "BillDate", "ServiceCode", "CountryType", "PackageName", "Vitals", "XRay", "Mammo", "Cardiology_Consultation", "PP_Time", "Uploaded_By", "Status"));
            // Checks that the add stamped Uploaded_Time with today's date.
            Assert.Equal("T14O Coordinator", Site.Query("select Uploaded_By from his_db.mhc_process_flow_data where UHID='T14O-H2' and date(Uploaded_Time)=curdate()").Rows[0][0]);
        }
    }
}
