/*
 * Exercises the tumor board doctor routes and the doctors' handover routes end to end against the
 * database. Each test first deletes and reseeds its T19T rows with Site.Sql, so a rerun starts
 * from the same data. It then calls routes with Site.Post and checks either the JSON rows they
 * return or the rows they leave behind, read through Site.Query. SeedDoctorMasters supplies the
 * HIS doctor master rows that two of the tests need; the routes read mobiles, names and the active
 * list from them.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.HandoverDoctorDetails.cs: tumor board doctors and signatures, the doctors' handover
    // (HIS lookup, submit) and its doctor pickers. Seeded values start with T19T.
    public class TumorBoardHandoverTests
    {
        /// <summary>
        /// Seeds four doctor masters. D1 and D2 are active at VALRALIN, D3 is inactive there, and
        /// D4 is active at PELMELIX. The pickers test relies on this mix to show which doctors are
        /// filtered out and which are still found by direct lookup.
        /// </summary>
        static void SeedDoctorMasters()
        {
            // The delete by prefix runs before the insert, so rows left by an earlier run cannot
            // clash with the new ones.
            Site.Sql("delete from his.`doctor masters` where DoctorID like 'T19T%';" +
                     "insert into his.`doctor masters` (DoctorID,Name,DepartmentName,Mobile,MGMID,Locationame,`Active/Inactive`) values " +
                     "('T19T-D1','Dr One','Surgery','9000000001','T19T-M1','VALRALIN','active'),('T19T-D2','Dr Two','Oncology','9000000099','T19T-M2','VALRALIN','active')," +
                     "('T19T-D3','Dr Three','Surgery','9000000003','T19T-M3','VALRALIN','inactive'),('T19T-D4','Dr Four','Surgery','9000000004','T19T-M4','PELMELIX','active')");
        }

        [Fact]
        public void Tumor_board_doctors_signatures_and_OTP_contacts()
        {
            SeedDoctorMasters();
            // Request T19T-R1 has D1 and D2 on encounter 919001 and D3 on 919002. D1 has an empty
            // mobile and Status 0, while D2 has a stored mobile and Status 1. This lets the SMS
            // check tell a stored mobile from one filled in from the doctor masters.
            Site.Sql("delete from his_db.tumor_board_attending_doctor_details where Request_ID like 'T19T%'; delete from his_db.tumor_board_doctor_details_master_sign where DoctorID like 'T19T%';" +
                     "insert into his_db.tumor_board_attending_doctor_details (Request_ID,T_ID,Department,Doctor_ID,Doctor_Name,Doctor_Category,OTP,Mobile_No,Status,OTP_Verifified_By) values " +
                     "('T19T-R1','919001','Surgery','T19T-D1','Dr One','Primary','1111','','0',''),('T19T-R1','919001','Oncology','T19T-D2','Dr Two','Attending','2222','9000000002','1','Dr Two')," +
                     "('T19T-R1','919002','Radiology','T19T-D3','Dr Three','Attending','3333','','0','')");
            // The signatures go through the upload route instead of SQL. This way the count below
            // can prove that the route fills Uploaded_By from Registered_By and stamps
            // Uploaded_Date.
            Site.Post("api/License/Uploading_Doctor_Sign", new { DoctorID = "T19T-D1", Department = "Surgery", DoctorName = "Dr One", Qualification = "MS", Original_Filename = "one.png", Signature = "T19T-D1.png", Registered_By = "T19T admin" });
            Site.Post("api/License/Uploading_Doctor_Sign", new { DoctorID = "T19T-D2", Department = "Oncology", DoctorName = "Dr Two", Qualification = "DM", Original_Filename = "two.png", Signature = "T19T-D2.png", Registered_By = "T19T admin" });
            // Two rows match because the T19T signature rows were deleted above and each of the
            // two uploads adds exactly one.
            Assert.Equal(2, Site.Query("select * from his_db.tumor_board_doctor_details_master_sign where DoctorID like 'T19T%' and Uploaded_By='T19T admin' and Uploaded_Date is not null").Rows.Count);

            var req = new { Request_ID = "T19T-R1", T_Encounter_ID = "919001" };
            var board = Site.Post("api/License/Get_Tumor_Board_Attending_Doctor_Details", req);
            // Only the 919001 doctors come back; D3 on 919002 is left out. Each qualification (DM,
            // MS) comes from the uploaded signature rows, and the expected order puts Oncology
            // before Surgery.
            Assert.Equal(new[] { "Oncology T19T-D2 Dr Two DM", "Surgery T19T-D1 Dr One MS" }, board.Select(d => d["Department"] + " " + d["DoctorID"] + " " + d["DoctorName"] + " " + d["Qualification"]));
            // The signature comes back as a path ending in the upload folder plus the stored file
            // name, not as the bare file name.
            Assert.EndsWith("/Tumor_Board_User_Upload/T19T-D2.png", (string)board[0]["Signature"]);

            // D1 is the only row of the request whose Doctor_Category is Primary, so its name is
            // the one returned.
            Assert.Equal("Dr One", (string)Site.Post("api/License/Get_Primary_Doctor_Details_for_Tumor_Board", new { Request_ID = "T19T-R1" })["DoctorName"]);
            Assert.Equal("Dr Two", (string)Site.Post("api/License/Get_Doctor_Name_for_Doctor_Code", new { DoctorID = "T19T-D2" }).Single()["CAREPROVIDER NAME"]); // the model names Doctor_Name so in JSON
            // An unknown doctor code gives an empty list rather than an error.
            Assert.Empty(Site.Post("api/License/Get_Doctor_Name_for_Doctor_Code", new { DoctorID = "T19T-none" }));

            // a mobile stored on the request stays; a missing one comes from the HIS doctor master
            var sms = Site.Post("api/License/Get_Tumor_Board_Attending_Doctor_Details_for_SMS_Verification", req);
            // D2 keeps its stored mobile 9000000002, even though its master row holds 9000000099.
            // D1's empty mobile is filled from its master row as 9000000001. D1's empty verifier
            // leaves a trailing space in its joined string, and D3 on the other encounter is
            // absent.
            Assert.Equal(new[] { "T19T-D2 9000000002 2222 1 Dr Two", "T19T-D1 9000000001 1111 0 " }, sms.Select(d => d["DoctorID"] + " " + d["MobileNo"] + " " + d["OTP"] + " " + d["Status"] + " " + d["OTP_Verifified_By"]));
        }

        [Fact]
        public void Handover_patient_lookup_and_submit()
        {
            // Clears and seeds four tables. Patient P1 has two HIS visits: E1 at VALRALIN in 2031
            // and the older E0 at PELMELIX. The handover list holds P2 with Status 0 and P3 with
            // Status 1. P1/E1 also has an admission row and a dummy row, which the submit is
            // expected to remove.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'T19T%'; delete from doctors_handingover.patient_details where UHID like 'T19T%';" +
                     "delete from doctors_handingover.patient_details_dummy where UHID like 'T19T%'; delete from doctors_handingover.admission_details where UHID like 'T19T%';" +
                     "insert into his.`inpatient expenses` (UHID,VisitID,patientname,age,sex,ward,room,doa,doctor,deptname,Payor,Country,locname) values " +
                     "('T19T-P1','T19T-E1','Anu','40','F','Ward 3','301','2031-02-03 10:00','Dr One','Surgery','Self','India','VALRALIN'),('T19T-P1','T19T-E0','Anu','39','F','Ward 1','101','2030-02-03 10:00','Dr One','Surgery','Self','India','PELMELIX');" +
                     "insert into doctors_handingover.patient_details (UHID,EncounterNo,Patient_Name,Ward,Payor,Status) values ('T19T-P2','T19T-E2','Bala','Ward 3','TPA','0'),('T19T-P3','T19T-E3','Chitra','Ward 3','Self','1');" +
                     "insert into doctors_handingover.admission_details (UHID,Encounter_No,Patient_Name,Age,Sex,Admission_Date,Ward,Room,Bed,DoctorName,Department) values ('T19T-P1','T19T-E1','Anu','40','F','2031-02-03 10:00','Ward 3','301','B2','Dr One','Surgery');" +
                     "insert into doctors_handingover.patient_details_dummy (UHID,EncounterNo,Status) values ('T19T-P1','T19T-E1','3')");

            // Single() proves that only one of P1's two visits is returned.
            var his = Site.Post("api/License/Get_Patient_Details_from_Kranium", new { UHID = "T19T-P1" }).Single();
            // Age and sex are joined as "40/F", ward and room as "Ward 3 / 301", and the admission
            // time '2031-02-03 10:00' comes back as "03/02/2031".
            Assert.Equal(("T19T-E1", "40/F", "Ward 3 / 301", "03/02/2031", "Dr One", "Surgery", "Self", "India"), ((string)his["EncounterNo"], (string)his["Age"], (string)his["Ward"],
                (string)his["DOA"], (string)his["DoctorName"], (string)his["Department"], (string)his["Payor"], (string)his["Country"]));
            // The route takes no filter and returns every waiting patient, so the prefix filter
            // keeps only the seeded ones. P3, whose Status is 1, is not among them.
            var waiting = Site.Post("api/License/Get_Patient_Details_for_Handing_Over", new { }).Where(p => ((string)p["UHID"]).StartsWith("T19T"));
            Assert.Equal("T19T-E2 Bala TPA 0", string.Join("|", waiting.Select(p => p["EncounterNo"] + " " + p["Patient_Name"] + " " + p["Payor"] + " " + p["Status"])));
            // The admission lookup is keyed by encounter number. It supplies the bed (B2), which
            // the HIS visit row does not carry.
            var adm = Site.Post("api/License/Get_Particular_Patient_List_for_Handing_Over", new { EncounterNo = "T19T-E1" }).Single();
            Assert.Equal(("T19T-P1", "Anu", "F", "Ward 3", "301", "B2"), ((string)adm["UHID"], (string)adm["Patient_Name"], (string)adm["Sex"], (string)adm["Ward"], (string)adm["Room"], (string)adm["Bed"]));

            // Hands P1 over from D1 to D2, using the display strings built by the HIS lookup
            // above.
            var done = Site.Post("api/License/Insert_Handing_Over_Data", new { UHID = "T19T-P1", EncounterNo = "T19T-E1", Patient_Name = "Anu", Age = "40/F", Ward = "Ward 3 / 301", DOA = "03/02/2031",
                DoctorName = "Dr One", Department = "Surgery", Clinical_Presentation = "pain", Primary_Diagnosis = "appendicitis", Medical_Surgery_History = "none", Past_Medications = "none",
                Pending_Investigations = "USG", Handing_Over_To_Doctor_ID = "T19T-D2", Handing_Over_To = "Dr Two", Registered_By = "Dr One", Handing_Over_Time = "2031-02-04 20:00" });
            Assert.Equal(1, (int)done["ReturnStatus"]);
            // P1 had no patient_details row before the submit, so this row is written by it, with
            // Status 1 and the posted diagnosis and receiving doctor.
            var row = Site.Query("select Status,Primary_Diagnosis,Handing_Over_To from doctors_handingover.patient_details where EncounterNo='T19T-E1'").Rows[0];
            Assert.Equal(new object[] { "1", "appendicitis", "Dr Two" }, row.ItemArray);
            // The submit also deletes the encounter's dummy row.
            Assert.Equal(0, Site.Query("select * from doctors_handingover.patient_details_dummy where EncounterNo='T19T-E1'").Rows.Count);
        }

        [Fact]
        public void Handover_doctor_pickers()
        {
            SeedDoctorMasters();
            // The local doctors are inserted as Zeta before Alpha. The expected Alpha-then-Zeta
            // order therefore comes from the route, not from insertion order.
            Site.Sql("delete from doctors_handingover.doctor_details where MGMID like 'T19T%'; insert into doctors_handingover.doctor_details (MGMID,Name) values ('T19T-L2','T19T Dr Zeta'),('T19T-L1','T19T Dr Alpha')");
            // Only D1 and D2 are listed. D3 is inactive and D4 belongs to the other location.
            var active = Site.Post("api/License/Get_Active_Doctor_List_for_Handing_Over", new { }).Where(d => ((string)d["DoctorID"]).StartsWith("T19T"));
            Assert.Equal(new[] { "T19T-D1 Dr One", "T19T-D2 Dr Two" }, active.Select(d => d["DoctorID"] + " " + d["DoctorName"]));
            // A direct lookup still finds D3 even though it is inactive, so the active filter
            // applies only to the list.
            var one = Site.Post("api/License/Get_Particular_Doctor_Details", new { DoctorID = "T19T-D3" }).Single();
            Assert.Equal(("Dr Three", "Surgery"), ((string)one["DoctorName"], (string)one["Department"]));
            Assert.Empty(Site.Post("api/License/Get_Particular_Doctor_Details", new { DoctorID = "T19T-none" }));

            // The local variants read doctors_handingover.doctor_details and return its MGMID as
            // DoctorID.
            var local = Site.Post("api/License/Get_Active_Doctor_List_for_Handing_Over_Local", new { }).Where(d => ((string)d["DoctorID"]).StartsWith("T19T"));
            Assert.Equal(new[] { "T19T-L1 T19T Dr Alpha", "T19T-L2 T19T Dr Zeta" }, local.Select(d => d["DoctorID"] + " " + d["DoctorName"]));
            Assert.Equal("T19T Dr Zeta", (string)Site.Post("api/License/Get_Particular_Doctor_Details_Local", new { DoctorID = "T19T-L2" }).Single()["DoctorName"]);
        }
    }
}
