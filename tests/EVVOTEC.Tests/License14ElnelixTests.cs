/*
 * Tests the OP follow-up routes against seeded rows. The first test fills his.`patient visit` and
 * qms.op_followup_data, then checks which departments, doctors and patients each site's route
 * returns, and how a follow-up row sets a patient's Status. The second test posts follow-up
 * entries and reads qms.op_followup_data back to check what was stored. Each test deletes its own
 * T14N rows before seeding, and only T14N values are compared, so other rows in the shared tables
 * do not affect the assertions.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.OpFollowupByVisit.cs: the OP follow-up departments, doctors and
    // patient worklists of the three sites, and saving a follow-up entry. Every seeded value starts with T14N.
    public class License14ElnelixTests
    {
        /// <summary>
        /// Column list for the visit seeds; every tuple appended to it must give all sixteen values
        /// in this order, so unused columns get empty strings.
        /// </summary>
        const string Visits = "insert into his.`patient visit` (UHID,`Visit ID`,`Visit Date`,PatientName,Department,Careprovider,Locationame,`Patient Visit Type`,`Mobile Number`,Gender,Age,`Referred By`,`Referral Type`,Payor,State,Country) values ";

        /// <summary>
        /// Reads one field from each returned row, keeps the T14N values and sorts them, so the
        /// assertions depend neither on other data nor on the order the route returns; every row
        /// must carry the field, since a null value would make StartsWith throw.
        /// </summary>
        static string[] T14N(JToken list, string field) { return list.Select(r => (string)r[field]).Where(v => v.StartsWith("T14N")).OrderBy(v => v).ToArray(); }

        [Fact]
        public void OP_followup_departments_doctors_and_worklists_per_site()
        {
            // Dates are relative to CURDATE, so the department route's window moves with the run
            // day: Cardiology is at MGMAD three and two days back, Neurology is today,
            // Orthopaedics is at VALRALIN and Dermatology is eight days back.
            Site.Sql("delete from his.`patient visit` where UHID like 'T14N%'; delete from qms.op_followup_data where UHID like 'T14N%';" + Visits +
                     "('T14N-1','N1',CURDATE() - INTERVAL 3 DAY,'Anu','T14N Cardiology','T14N Dr A','MGMAD','Outpatient','','','','','','','','')," +
                     "('T14N-2','N2',CURDATE() - INTERVAL 2 DAY,'Bala','T14N Cardiology','T14N Dr A','MGMAD','Outpatient','','','','','','','','')," +
                     "('T14N-3','N3',CURDATE(),'Chitra','T14N Neurology','T14N Dr B','MGMAD','Outpatient','','','','','','','','')," +
                     "('T14N-4','N4',CURDATE() - INTERVAL 3 DAY,'Dev','T14N Orthopaedics','T14N Dr C','VALRALIN','Outpatient','','','','','','','','')," +
                     "('T14N-5','N5',CURDATE() - INTERVAL 8 DAY,'Esha','T14N Dermatology','T14N Dr D','MGMAD','Outpatient','','','','','','','','')");
            // Only Cardiology is expected, so the route leaves out today's visit, the VALRALIN
            // visit and the visit eight days old.
            Assert.Equal(new[] { "T14N Cardiology" }, T14N(Site.Post("api/License/Get_Department_Info_for_OP_Followup_Updated_Quametro", new { }), "Department"));

            // The fixed date keeps these rows apart from the CURDATE ones; the two follow-up rows
            // match V2 and M1 on UHID and encounter number, which is what their Status of 1 below
            // depends on.
            Site.Sql("delete from his.`patient visit` where UHID like 'T14N%';" + Visits +
                     "('T14N-V1','NV1','1991-06-03 09:30:00','Anu','T14N Onco','T14N Dr A','VALRALIN','Outpatient','9001','F','40','Dr Ref','Doctor','ACME Insurance','Kerala','India')," +
                     "('T14N-V2','NV2','1991-06-03 11:00:00','Bala','T14N Onco','T14N Dr A','VALRALIN','Outpatient','9002','M','50','','Self','Cash','Tamil Nadu','India')," +
                     "('T14N-V3','NV3','1991-06-03 12:00:00','Chitra','T14N Onco','T14N Dr A','VALRALIN','Inpatient','9003','F','60','','','','','')," +
                     "('T14N-P1','NP1','1991-06-03 10:00:00','Dev','T14N Onco','T14N Dr A','PELMELIX','Outpatient','9004','M','35','','','Cash','','Oman')," +
                     "('T14N-M1','NM1','1991-06-03 10:00:00','Esha','T14N Onco','T14N Dr B','MGMAD','SERVICES','9005','F','45','','','Cash','','India')," +
                     "('T14N-M2','NM2','1991-06-03 10:30:00','Fathima','T14N Onco','T14N Dr B','MGMAD','Inpatient','9006','F','45','','','Cash','','India');" +
                     "insert into qms.op_followup_data (UHID,ENCOUNTERNO) values ('T14N-V2','NV2'),('T14N-M1','NM1')");
            // Both doctors are expected from the plain route, although Dr A's visits are at
            // VALRALIN and PELMELIX and Dr B's are at MGMAD.
            Assert.Equal(new[] { "T14N Dr A", "T14N Dr B" }, T14N(Site.Post("api/License/Get_Particular_Doctor_Info_New_Updated", new { Department = "T14N Onco", FromDate = "1991-06-03" }), "DoctorName"));
            // The VALRALINQuametro variant is expected to return only Dr B, the doctor whose
            // visits are all at MGMAD.
            Assert.Equal(new[] { "T14N Dr B" }, T14N(Site.Post("api/License/Get_Particular_Doctor_Info_New_Updated_VALRALINQuametro", new { Department = "T14N Onco", FromDate = "1991-06-03" }), "DoctorName"));

            // Department is posted with a trailing space and is still expected to match the seeded
            // department.
            var valralin = Site.Post("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated", new { DoctorName = "T14N Dr A", Department = "T14N Onco ", FromDate = "1991-06-03" }).ToList();
            // V3 is an Inpatient visit and P1 is at PELMELIX, which leaves V1 and V2; V2 at 11:00
            // comes before V1 at 09:30, so the newest visit is listed first.
            Assert.Equal(new[] { "T14N-V2", "T14N-V1" }, valralin.Select(p => (string)p["UHID"]));
            // BILL_DATE_Dummy renders 1991-06-03 09:30:00 as 03/06/1991 09:30; Status is 0 because
            // V1 has no follow-up row.
            Assert.Equal(new[] { "Anu", "NV1", "03/06/1991 09:30", "9001", "F", "40", "Dr Ref", "Doctor", "ACME Insurance", "Kerala", "India", "0" },
                Site.Fields(valralin[1], "PatientName", "EncounterNo", "BILL_DATE_Dummy", "MOBILE_NO", "Sex", "Age", "REFERRED_BY_NAME", "REFERRED_TYPE", "PAYOR_NAME", "State", "Country", "Status"));
            // V2 has a follow-up row, so its Status is 1.
            Assert.Equal("1", (string)valralin[0]["Status"]);

            var pelmelix = Site.Post("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated_for_PELMELIX", new { DoctorName = "T14N Dr A", Department = "T14N Onco", FromDate = "1991-06-03" }).Single();
            Assert.Equal(new[] { "T14N-P1", "Oman", "0" }, Site.Fields(pelmelix, "UHID", "Country", "Status"));
            // For Dr B the MGMAD route returns M1, a SERVICES visit, and leaves out M2, an
            // Inpatient visit; M1's follow-up row gives it Status 1.
            var mgmad = Site.Post("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated_for_VALRALINQuametro", new { DoctorName = "T14N Dr B", Department = "T14N Onco", FromDate = "1991-06-03" }).Single();
            Assert.Equal(new[] { "T14N-M1", "1" }, Site.Fields(mgmad, "UHID", "Status"));
            // When no Department is posted, the worklist is empty.
            Assert.Empty(Site.Post("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated", new { DoctorName = "T14N Dr A", FromDate = "1991-06-03" }));
        }

        [Fact]
        public void OP_followup_save_followup_entry()
        {
            Site.Sql("delete from qms.op_followup_data where UHID like 'T14N%'");
            // EncounterDate is posted as yyyy-MM-dd HH:mm and comes back in the response as
            // dd-MM-yyyy HH:mm.
            var saved = Site.Post("api/License/Save_OP_Followup_Data", new { UHID = "T14N-S1", PatientName = "Anu", EncounterNo = "NS1", EncounterDate = "1991-06-03 09:30", Doctor_Name = "T14N Dr A", Department = "T14N Onco",
                Admission_Details = "No", Admission_Remarks = "x", Radiology_Details = "Yes", Radiology_Remarks = "PET CT", Lab = "No", Lab_Remarks = "y", Procedure = "Biopsy", Pharmacy = "Yes",
                Uploaded_By = "T14N Nurse", Pay_Type = "Cash", Referred_By_Name = "Dr Ref", Referred_Type = "Doctor", Age = "40", Sex = "F", State = "Kerala", Country = "India", Location = "VALRALIN_Quametro" });
            Assert.Equal("03-06-1991 09:30", (string)saved["EncounterDate"]);
            // The Uploaded_Time condition also checks that the save stamped an upload time.
            var row = Site.Query("select `PATIENT NAME`,VISIT_DATE,DOCTOR,DEPARTMENT,Cross_Referral_Details_1,Admission_Details,Admission_Date,Admission_Remarks,Radiology_Remarks,Lab_Details,Lab_Remarks,Procedure_Details,Pharmacy_Details," +
                                 "Upload_File_Path1,Uploaded_By,`PAY TYPE`,`REFERRED BY NAME`,AGE,SEX,State,Country,Location from qms.op_followup_data where UHID='T14N-S1' and Uploaded_Time is not null").Rows.Cast<System.Data.DataRow>().Single();
            // Remarks are kept only where the matching detail is Yes. Radiology_Remarks holds PET
            // CT, but Admission_Remarks x and Lab_Remarks y, sent with No, are stored as -.
            // Admission_Date, Cross_Referral_Details_1 and Upload_File_Path1 were not posted and
            // are also stored as -.
            Assert.Equal(new object[] { "Anu", "03-06-1991 09:30", "T14N Dr A", "T14N Onco", "-", "No", "-", "-", "PET CT", "No", "-", "Biopsy", "Yes", "-", "T14N Nurse", "Cash", "Dr Ref", "40", "F", "Kerala", "India", "VALRALIN_Quametro" }, row.ItemArray);

            // The PELMELIX save keeps Admission_Date because admission is Yes, stores FileName in
            // Upload_File_Path1, and keeps the three advised flags as posted.
            Site.Post("api/License/Save_OP_Followup_Data_for_PELMELIX", new { UHID = "T14N-S2", PatientName = "Bala", EncounterNo = "NS2", EncounterDate = "1991-06-04 10:00", Doctor_Name = "T14N Dr B", Department = "T14N Onco",
                Admission_Details = "Yes", Admission_Date = "1991-06-10", Radiology_Details = "No", Lab = "Yes", FileName = "s2.pdf", Uploaded_By = "T14N Nurse", Location = "PELMELIX", Mammogram_Advised = "Yes", Chemotheraphy_Advised = "No", Surgery_Advised = "Yes" });
            Assert.Equal(new object[] { "04-06-1991 10:00", "1991-06-10", "-", "s2.pdf", "PELMELIX", "Yes", "No", "Yes" },
                Site.Query("select VISIT_DATE,Admission_Date,Radiology_Remarks,Upload_File_Path1,Location,Mammogram_Advised,Chemotheraphy_Advised,Surgery_Advised from qms.op_followup_data where UHID='T14N-S2'").Rows[0].ItemArray);

            // without the encounter date nothing is saved
            Site.Post("api/License/Save_OP_Followup_Data", new { UHID = "T14N-S3", EncounterNo = "NS3", Doctor_Name = "T14N Dr A" });
            Assert.Empty(Site.Query("select * from qms.op_followup_data where UHID='T14N-S3'").Rows);
        }
    }
}
