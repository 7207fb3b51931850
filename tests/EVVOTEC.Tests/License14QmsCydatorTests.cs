/*
 * Seeds PHC visits with OP follow-up rows to check the per-doctor PHC follow-up dashboard. Then
 * seeds ER and OP follow-up rows to check which uploaded reports each report route returns for a
 * date range and how it formats their fields. Each step deletes its own T14Y rows first.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.FollowupUploadedReports.cs: the PHC doctors' follow-up dashboard and
    // the ER / OP MGMHC / OP PELMELIX uploaded follow-up reports. Every seeded value starts with T14Y.
    public class License14QmsCydatorTests
    {
        /// <summary>
        /// Twenty-one columns; Upload_File_Path1 is what the report routes return as FileName, and
        /// the last four are the values the Done fields follow.
        /// </summary>
        const string Followup = "insert into qms.op_followup_data (UHID,`PATIENT NAME`,DOCTOR,DEPARTMENT,ENCOUNTERNO,VISIT_DATE,Location,Admission_Details,Admission_Date,Radiology_Details,Lab_Details,Procedure_Details,Pharmacy_Details,Uploaded_By,Uploaded_Time,Upload_File_Path1,Upload_File_Path2,OP_Pharmacy_Value,Radiology_Value,Lab_Value,Procedure_Value) values ";

        [Fact]
        public void PHC_doctor_followup_dashboard()
        {
            // Dr P has three outpatient visits by two patients in the range (T14Y-1 twice) and Dr
            // Q has two on 1993-05-12. Dr R's visit is on 1993-05-20 and Dr S is in Cardiology.
            // The third follow-up row is dated 20-05, outside the range.
            Site.Sql("delete from his.`patient visit` where UHID like 'T14Y%'; delete from qms.op_followup_data where UHID like 'T14Y%';" +
                     "insert into his.`patient visit` (UHID,`Visit ID`,`Visit Date`,Department,Careprovider,`Patient Visit Type`) values " +
                     "('T14Y-1','V1','1993-05-10 09:00:00','Preventive Health Care','T14Y Dr P','Outpatient'),('T14Y-1','V2','1993-05-11 09:00:00','Preventive Health Care','T14Y Dr P','Outpatient')," +
                     "('T14Y-2','V3','1993-05-11 10:00:00','Preventive Health Care','T14Y Dr P','Outpatient'),('T14Y-3','V4','1993-05-11 10:00:00','Preventive Health Care','T14Y Dr P','Inpatient')," +
                     "('T14Y-4','V5','1993-05-12 10:00:00','Preventive Health Care','T14Y Dr Q','Outpatient'),('T14Y-5','V6','1993-05-12 10:00:00','Preventive Health Care','T14Y Dr Q','Outpatient')," +
                     "('T14Y-6','V7','1993-05-20 10:00:00','Preventive Health Care','T14Y Dr R','Outpatient'),('T14Y-7','V8','1993-05-10 10:00:00','Cardiology','T14Y Dr S','Outpatient');" + Followup +
                     "('T14Y-1','Anu','T14Y Dr P','Preventive Health Care','V1','10-05-1993 09:00','MGMHC-PHC','Yes','1993-05-15','Yes','Completed','No','Yes','n','1993-05-10 12:00:00','-','-','120','500','','')," +
                     "('T14Y-2','Bala','T14Y Dr P','Preventive Health Care','V3','11-05-1993 10:00','MGMHC-PHC','Completed','1993-05-12','No','Yes','Yes','No','n','1993-05-11 12:00:00','-','-','','','','900')," +
                     "('T14Y-6','Esha','T14Y Dr P','Preventive Health Care','V9','20-05-1993 10:00','MGMHC-PHC','Yes','1993-05-22','Yes','Yes','Yes','Yes','n','1993-05-20 12:00:00','-','-','1','1','1','1')");
            // Keeps T14Y doctors sorted by name, so board[0] is Dr P and board[1] is Dr Q.
            var board = Site.Post("api/License/Get_Dashboard_Details_for_PHC", new { FromDate = "1993-05-10", ToDate = "1993-05-12" }).Where(d => ((string)d["DoctorName"]).StartsWith("T14Y")).OrderBy(d => (string)d["DoctorName"]).ToList();
            // For Dr P, Total_Patients is 2 because T14Y-1's two visits count once and V4 is
            // Inpatient; admission Yes plus Completed gives 2 advised and 1 done. Lab_Done stays 0
            // even though T14Y-1's lab is Completed, because neither row has a Lab_Value, while
            // radiology, procedure and pharmacy each carry a value and count as done.
            Assert.Equal(new[] { "T14Y Dr P", "T14Y Dr Q" }, board.Select(d => (string)d["DoctorName"]));
            // patients, entries; admission, radiology, lab, procedures, pharmacy: advised / done
            Assert.Equal(new[] { "2", "2", "2", "1", "1", "1", "2", "0", "1", "1", "1", "1" }, Site.Fields(board[0], "Total_Patients", "Entry_Count1", "Admission_Count", "Admission_Done",
                "Radiology_Count", "Radiology_Done", "Lab_Count", "Lab_Done", "Procedures_Count", "Procedures_Done", "Pharmacy_Count", "Pharmacy_Done"));
            // Dr Q's two patients have no follow-up rows, so entries and admission advice are both
            // 0.
            Assert.Equal(new[] { "2", "0", "0" }, Site.Fields(board[1], "Total_Patients", "Entry_Count1", "Admission_Count"));
        }

        [Fact]
        public void Followup_uploaded_reports_ER_OP_MGMHC_OP_PELMELIX()
        {
            // E1 was uploaded on 1992-03-03 although its visit was on 02-03; E2 was uploaded on
            // 1992-03-05.
            Site.Sql("delete from qms.er_followup_data where UHID like 'T14Y%'; delete from qms.op_followup_data where UHID like 'T14Y%';" +
                     "insert into qms.er_followup_data (UHID,`PATIENT NAME`,DOCTOR,DEPARTMENT,ENCOUNTERNO,AGE,SEX,MobileNo,`PAY TYPE`,`REFERRED TYPE`,`REFERRED BY NAME`,Country,Cross_Referral_Details_1,Cross_Referral_Details_2," +
                     "Admission_Details,Admitted_Under,Admission_Date,Admission_Remarks,VISIT_DATE,Radiology_Details,Lab_Details,Pharmacy_Details,Procedure_Details,Uploaded_By,Uploaded_Time,Upload_File_Path1,Upload_File_Path2,OP_Pharmacy_Value,Bill_Value,Radiology_Value,Lab_Value,Procedure_Value) values " +
                     "('T14Y-E1','Ravi','T14Y Dr ER','Emergency Medicine','ER1','52','M','9001','Insurance','Doctor','Dr K','India','Cardiology','-','Yes','Dr Cardio','1992-03-03','CCU','02-03-1992 23:00','Yes','Yes','No','No','T14Y Nurse','1992-03-03 08:00:00','e1.pdf','-','','15000.5','2400.75','',''),"
                     + "('T14Y-E2','Siva','T14Y Dr ER','Emergency Medicine','ER2','30','F','9002','Cash','Self','-','India','-','-','No','-','-','-','03-03-1992 10:00','No','No','No','No','T14Y Nurse','1992-03-05 08:00:00','-','-','','','','','')");
            // Only E1 is expected for 03-03 to 03-04, so the ER report selects rows by upload
            // time; Single fails if any other T14Y row comes back.
            var er = Site.Post("api/License/Get_Uploaded_Reports_Details_ER", new { FromDate = "1992-03-03", ToDate = "1992-03-04" }).Single(r => ((string)r["UHID"]).StartsWith("T14Y"));
            // PAY TYPE comes back as Payor, Admission_Date 1992-03-03 as 03-03-1992, and the
            // upload time as dd-MM-yyyy HH:mm. Radiology_Done is Completed because radiology has a
            // value; Lab_Done is null because lab is Yes with no Lab_Value.
            Assert.Equal(new[] { "T14Y-E1", "52", "M", "9001", "Insurance", "Doctor", "Dr K", "Cardiology", "Dr Cardio", "03-03-1992", "CCU", "03-03-1992 08:00", "e1.pdf", "Completed", null },
                Site.Fields(er, "UHID", "Age", "Sex", "MobileNo", "Payor", "REFERRED_TYPE", "REFERRED_BY_NAME", "Cross_Referral_Details_1", "Admitted_Under", "Admission_Date", "Admission_Remarks", "Uploaded_Date", "FileName", "Radiology_Done", "Lab_Done"));
            // The value fields with a 1 suffix are compared as doubles.
            Assert.Equal(2400.75, (double)er["Radiology_Value1"]);
            Assert.Equal(15000.5, (double)er["Bill_Value1"]);

            // O1 is stored twice, with uploads on 1992-03-10 and 1992-03-11; O2 is at PELMELIX,
            // and O3 is MGMHC with a visit on 05-03.
            Site.Sql(Followup +
                     "('T14Y-O1','Anu','T14Y Dr O','Oncology','OE1','04-03-1992 09:00','MGMHC','No','-','Yes','No','No','Yes','n','1992-03-10 12:00:00','o1.pdf','-','350','','','')," +
                     "('T14Y-O1','Anu','T14Y Dr O','Oncology','OE1','04-03-1992 09:00','MGMHC','No','-','Yes','No','No','Yes','n','1992-03-11 12:00:00','o1.pdf','-','350','','','')," +
                     "('T14Y-O2','Bala','T14Y Dr O','Oncology','OE2','05-03-1992 09:00','PELMELIX','No','-','Yes','No','No','No','n','1992-03-05 12:00:00','p1.pdf','-','','800','','')," +
                     "('T14Y-O3','Chitra','T14Y Dr O','Oncology','OE3','05-03-1992 09:00','MGMHC','No','-','No','No','No','No','n','1992-03-05 12:00:00','-','-','','','','')");
            // MGMHC by visit date, one row per encounter; PELMELIX by upload date
            var mgmhc = Site.Post("api/License/Get_Uploaded_Reports_Details_OP", new { FromDate = "1992-03-04", ToDate = "1992-03-04" }).Where(r => ((string)r["UHID"]).StartsWith("T14Y")).ToList();
            // O3's visit on 05-03 and O2's PELMELIX location keep both of them out.
            Assert.Equal(new[] { "T14Y-O1" }, mgmhc.Select(r => (string)r["UHID"]));
            // BillDate is the VISIT_DATE text. Pharmacy_Done is Completed from the value 350;
            // Radiology_Done is null because radiology was advised without a value.
            Assert.Equal(new[] { "OE1", "04-03-1992 09:00", "-", "350", "Completed", null }, Site.Fields(mgmhc[0], "EncounterNo", "BillDate", "Admission_Date", "OP_Pharmacy_Value", "Pharmacy_Done", "Radiology_Done"));
            // O3 was also uploaded on 05-03 but is MGMHC, so O2 is the single row.
            var pel = Site.Post("api/License/Get_Uploaded_Reports_Details_OP_PELMELIX", new { FromDate = "1992-03-05", ToDate = "1992-03-05" }).Single(r => ((string)r["UHID"]).StartsWith("T14Y"));
            // Radiology_Value 800 makes Radiology_Done Completed, and FileName is
            // Upload_File_Path1.
            Assert.Equal(new[] { "T14Y-O2", "800", "Completed", "p1.pdf" }, Site.Fields(pel, "UHID", "Radiology_Value", "Radiology_Done", "FileName"));
        }
    }
}
