/*
 * Drives a tumor board case through the routes and its stored Status. Case resets every his_db
 * tumor board table for one RID and inserts the patient row with Status '0'. Each test then adds
 * its own rows, and Status reads the value back. Across the discussion test it moves from 0 to 2
 * when attending doctors are chosen, then to 1 when a discussion is saved, and to 3 on closing.
 * Each test uses its own RID, so no test sees another's rows.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License tumor board: case and doctor lookup (his_db, his.`doctor masters`), discussions with their attending
    // doctors, attached reports and the doctors' OTP sign-off; every seeded case is RID 9170xx, every other value starts with T17T.
    public class TumorBoardTests
    {
        /// <summary>
        /// The same RID is matched against both RID and Request_ID columns. The int parameter is
        /// compared with text ids such as '917001' written elsewhere.
        /// </summary>
        static void Case(int rid)
        {
            Site.Sql("delete from his_db.tumor_board_patient_details where RID=@p0; delete from his_db.tumor_board_attending_doctor_details where Request_ID=@p0;" +
                     "delete from his_db.tumor_board_discussion_details where Request_ID=@p0; delete from his_db.tumor_board_t_encounter_details where RID=@p0;" +
                     "delete from his_db.tumor_board_upload_details where Request_ID=@p0;" +
                     "insert into his_db.tumor_board_patient_details (RID,EncounterNo,UHID,Patient_Name,Age,Gender,Primary_Consultant,RegisteredDate,Status) values (@p0,'T17T-IP','T17T-1','Anu','52','F','T17 Dr Zed','2024-03-01 10:00','0')", rid);
        }

        /// <summary>
        /// Rows[0] throws if Case was not run for this RID, because there is then no patient row.
        /// </summary>
        static string Status(int rid) => (string)Site.Query("select Status from his_db.tumor_board_patient_details where RID=@p0", rid).Rows[0][0];

        [Fact]
        public void Tumor_board_patient_and_doctor_lookup()
        {
            Case(917001);
            // Both doctors sit on T_ID 1. Only D1 is Primary, which is the doctor the individual
            // lookup attaches to the case.
            Site.Sql("insert into his_db.tumor_board_attending_doctor_details (Request_ID,Doctor_ID,T_ID,Doctor_Name,Doctor_Category,Signature,Qualification) values " +
                     "('917001','T17T-D1',1,'T17 Dr Zed','Primary','zed.png','MD, DM'),('917001','T17T-D2',1,'T17 Dr Amy','Attending','amy.png','MD')");
            var c = Site.Post("api/License/Get_Tumor_Board_Patient_Details_for_Individual", new { Request_ID = "917001" }).Single();
            // RegisteredDate '2024-03-01 10:00' comes back as "01-03-2024", with dashes and no
            // time. The discussion dates below use slashes instead.
            Assert.Equal(new[] { "917001", "T17T-IP", "T17T-1", "Anu", "52", "F", "T17 Dr Zed", "01-03-2024", "0" },
                         new[] { "Request_ID", "EncounterNo", "UHID", "Patient_Name", "Age", "Gender", "Primary_Consultant", "RegisteredDate", "Status" }.Select(f => (string)c[f]));
            // the case's primary doctor, with signature and qualification
            Assert.Equal(new[] { "T17 Dr Zed", "MD, DM" }, new[] { (string)c["DoctorName"], (string)c["Qualification"] });
            Assert.EndsWith("/Tumor_Board_User_Upload/zed.png", (string)c["Signature"]);

            // Five masters are seeded. D1 and D2 are in Medical Oncology at PELMELIX and D3 is in
            // Medical Oncology at VALRALIN. D4 is in Cardiology and D5 in Surgical Oncology, both
            // at PELMELIX.
            Site.Sql("delete from his.`doctor masters` where DoctorID like 'T17T%';" +
                     "insert into his.`doctor masters` (DoctorID,Name,Designation,departmentname,Locationame) values ('T17T-D1','T17 Dr Zed','Sr Consultant','T17T Medical Oncology','PELMELIX')," +
                     "('T17T-D2','T17 Dr Amy','Consultant','T17T Medical Oncology','PELMELIX'),('T17T-D3','T17 Dr Bob','Consultant','T17T Medical Oncology','VALRALIN')," +
                     "('T17T-D4','T17 Dr Cy','Consultant','T17T Cardiology','PELMELIX'),('T17T-D5','T17 Dr Dee','Consultant','T17T Surgical Oncology','PELMELIX')");
            // Cardiology is absent from the expected list even though D4 is seeded, and Medical
            // Oncology appears once despite three doctors. The test sorts the names itself, so the
            // route's order is not checked.
            var departments = Site.Post("api/License/Get_Doctors_Department_List_for_Tumor_Board", new { }).Select(d => (string)d["Department"]).Where(d => d.StartsWith("T17T"));
            Assert.Equal(new[] { "T17T Medical Oncology", "T17T Surgical Oncology" }, departments.OrderBy(d => d));
            var doctors = Site.Post("api/License/Get_Doctors_List_for_Curresponding_Depaerment", new { Department = "T17T Medical Oncology" });
            // D3 is missing although it shares the department, because it belongs to the other
            // location. Amy comes before Zed.
            Assert.Equal(new[] { "T17 Dr Amy T17T-D2", "T17 Dr Zed T17T-D1" }, doctors.Select(d => d["CAREPROVIDER NAME"] + " " + d["DoctorID"]));
            var one = Site.Post("api/License/Get_Doctors_Name_for_Curresponding_Depaerment", new { DoctorID = "T17T-D1" }).Single();
            // Here Qualification comes from the master's Designation ("Sr Consultant"), not from
            // the attending doctor rows.
            Assert.Equal(new[] { "T17 Dr Zed", "Sr Consultant" }, new[] { (string)one["DoctorName"], (string)one["Qualification"] });
        }

        [Fact]
        public void Tumor_board_discussion_attending_doctors_and_closing()
        {
            Case(917002);
            // the doctors are chosen for the coming discussion, whose T_ID they take, before it is saved
            Site.Post("api/License/Insert_Tumor_Board_Attending_Doctor_Details", new[] {
                new { Request_ID = "917002", DoctorCode = "T17T-D1", Department = "Oncology", DoctorName = "T17 Dr Zed", Doctor_Category = "Primary", Signature = "zed.png", Uploaded_By = "T17 Coord" },
                new { Request_ID = "917002", DoctorCode = "T17T-D2", Department = "Radiology", DoctorName = "T17 Dr Amy", Doctor_Category = "Attending", Signature = "amy.png", Uploaded_By = "T17 Coord" } });
            // Both rows take T_ID 1 because no discussion exists yet, so the coming discussion is
            // number 1.
            Assert.Equal(new[] { "T17T-D1 1 Primary", "T17T-D2 1 Attending" },
                         Site.Query("select concat(Doctor_ID,' ',T_ID,' ',Doctor_Category) from his_db.tumor_board_attending_doctor_details where Request_ID='917002' order by Doctor_ID").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
            // Choosing the attending doctors moves the case from Status 0 to 2.
            Assert.Equal("2", Status(917002));

            var discussion = new { Request_ID = "917002", Consultant_Initiating_treatment = "T17 Dr Zed", Date_of_discussion = "2024-03-05", Diagnosis = "Ca breast", RegisteredBy = "T17 Coord", TNM_Stage = "T2N0M0", Plan_of_treatment = "Surgery", Patient_Name = "Anu", Age = "52", Primary_Consultant = "T17 Dr Zed" };
            var d1 = Site.Post("api/License/Insert_Tumor_Board_Discussion_Details", discussion);
            // The first discussion of a request is numbered 1, and both values come back as
            // strings.
            Assert.Equal(new[] { "1", "1" }, new[] { (string)d1["ReturnStatus"], (string)d1["T_Encounter_ID"] });
            // Saving the discussion moves the case from 2 to 1.
            Assert.Equal("1", Status(917002));
            // The encounter row copies the patient fields from the posted discussion and starts
            // with OTP_Verified 0. ToString evens out the column types before comparing.
            Assert.Equal(new object[] { "1", "Anu", "52", "T17 Dr Zed", "0" }, Site.Query("select T_Encounter_ID,Patient_Name,Age,Primary_Consultant,OTP_Verified from his_db.tumor_board_t_encounter_details where RID='917002'").Rows[0].ItemArray.Select(v => v.ToString()).ToArray());
            // Posting the same discussion again gives number 2, because the numbers count up
            // within the request.
            Assert.Equal("2", (string)Site.Post("api/License/Insert_Tumor_Board_Discussion_Details", discussion)["T_Encounter_ID"]);

            var list = Site.Post("api/License/Get_Tumor_Board_Discussion_Details", new { Request_ID = "917002" });
            // The newest discussion is listed first, so list[1] is discussion 1.
            Assert.Equal(new[] { "2", "1" }, list.Select(d => (string)d["T_Encounter_ID"]));
            // The posted date '2024-03-05' comes back as "05/03/2024".
            Assert.Equal(new[] { "05/03/2024", "Ca breast", "T2N0M0", "Surgery", "T17 Dr Zed", "T17 Coord" },
                         new[] { "Date_of_discussion", "Diagnosis", "TNM_Stage", "Plan_of_treatment", "Consultant_Initiating_treatment", "RegisteredBy" }.Select(f => (string)list[1][f]));
            // Registered_Date is stamped by the server at save time. StartsWith allows for a time
            // after the date.
            Assert.StartsWith(DateTime.Now.ToString("dd/MM/yyyy"), (string)list[0]["Registered_Date"]);
            // The report route returns just the discussion whose T_Encounter_ID is asked for.
            Assert.Equal("1", (string)Site.Post("api/License/Get_Tumor_Board_Discussion_Details_for_Report", new { Request_ID = "917002", T_Encounter_ID = "1" }).Single()["T_Encounter_ID"]);

            Site.Post("api/License/Close_Tumor_Board_Discussion", new { Request_ID = "917002" });
            // Closing moves the case to Status 3.
            Assert.Equal("3", Status(917002));
        }

        [Fact]
        public void Tumor_board_attached_report_lists()
        {
            Case(917003);
            // Adds two prescriptions, one radiology report and one discharge summary for 917003. A
            // radiology report for 917099 must not leak into 917003's lists.
            Site.Sql("insert into his_db.tumor_board_upload_details (Request_ID,Topic,FilePath,Original_Filename) values ('917003','EMR Prescription','up/p1.pdf','rx1.pdf'),('917003','EMR Prescription','up/p2.pdf','rx2.pdf')," +
                     "('917003','Radiology','up/r1.pdf','ct.pdf'),('917003','Discharge Summary','up/d1.pdf','ds.pdf'),('917099','Radiology','up/x.pdf','other.pdf')");
            // The test sorts the two prescriptions itself because the route's order is not
            // asserted.
            Assert.Equal(new[] { "up/p1.pdf rx1.pdf", "up/p2.pdf rx2.pdf" }, Site.Post("api/License/Get_EMR_Prescription_Reports", new { Request_ID = "917003" }).Select(f => f["FilePath"] + " " + f["Original_Filename"]).OrderBy(f => f));
            // Only 917003's radiology file is returned; the 917099 row is filtered out by
            // Request_ID.
            Assert.Equal(new[] { "up/r1.pdf ct.pdf" }, Site.Post("api/License/Get_Radiology_Reports", new { Request_ID = "917003" }).Select(f => f["FilePath"] + " " + f["Original_Filename"]));
            Assert.Equal(new[] { "up/d1.pdf ds.pdf" }, Site.Post("api/License/Get_Discharge_Summary_Reports", new { Request_ID = "917003" }).Select(f => f["FilePath"] + " " + f["Original_Filename"]));
        }

        [Fact]
        public void Tumor_board_OTP_verification_of_attending_doctors()
        {
            Case(917004);
            // D1 sits on discussions 1 and 2 and D2 on discussion 1 only. An encounter row exists
            // for each discussion. Two tumor areas are seeded for the list at the end.
            Site.Sql("insert into his_db.tumor_board_attending_doctor_details (Request_ID,Doctor_ID,T_ID,Doctor_Name) values ('917004','T17T-D1',1,'Zed'),('917004','T17T-D2',1,'Amy'),('917004','T17T-D1',2,'Zed');" +
                     "insert into his_db.tumor_board_t_encounter_details (RID,T_Encounter_ID,Patient_Name,Age,Primary_Consultant) values ('917004',1,'Anu','52','Zed'),('917004',2,'Anu','52','Zed');" +
                     "delete from his_db.tumor_area where Tumor_Area like 'T17T%'; insert into his_db.tumor_area (Tumor_Area) values ('T17T Lung'),('T17T Breast')");
            // The batch sets the OTP and mobile only on the rows of T_Encounter_ID 1 for each
            // posted doctor.
            var saved = Site.Post("api/License/Update_OTP_Details_for_Tumor_Board", new[] {
                new { OTP = "1111", MobileNo = "900", DoctorID = "T17T-D1", Request_ID = "917004", T_Encounter_ID = "1" },
                new { OTP = "2222", MobileNo = "901", DoctorID = "T17T-D2", Request_ID = "917004", T_Encounter_ID = "1" } });
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            // The single SMS update overwrites D2's OTP and mobile from 2222/901 to 3333/909.
            Site.Post("api/License/Update_SMS_Detail_for_Tumor_Board", new { Mobile_No = "909", OTP = "3333", Doctor_ID = "T17T-D2", Request_ID = "917004", T_Encounter_ID = "1" });
            // D1's row on discussion 2 stays untouched, so concat_ws joins two empty strings and
            // leaves "T17T-D1 2" followed by two spaces.
            Assert.Equal(new[] { "T17T-D1 1 1111 900", "T17T-D1 2  ", "T17T-D2 1 3333 909" },
                         Site.Query("select concat_ws(' ',Doctor_ID,T_ID,ifnull(OTP,''),ifnull(Mobile_No,'')) from his_db.tumor_board_attending_doctor_details where Request_ID='917004' order by Doctor_ID,T_ID").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));

            // D2 has not verified yet, so discussion 1 is not finally verified and the flag comes
            // back null.
            var first = Site.Post("api/License/Insert_SMS_Verification_Data", new { OTP_Verifified_By = "T17 Zed", Request_ID = "917004", T_Encounter_ID = "1", Doctor_ID = "T17T-D1" });
            Assert.Null((string)first["Final_OTP_Verified"]);
            // Verifying sets the doctor's Status to 1 and records who verified.
            Assert.Equal(new object[] { "1", "T17 Zed" }, Site.Query("select Status,OTP_Verifified_By from his_db.tumor_board_attending_doctor_details where Request_ID='917004' and T_ID=1 and Doctor_ID='T17T-D1'").Rows[0].ItemArray);
            // Once D2, the last unverified doctor of discussion 1, verifies, Final_OTP_Verified
            // becomes "1".
            Assert.Equal("1", (string)Site.Post("api/License/Insert_SMS_Verification_Data", new { OTP_Verifified_By = "T17 Amy", Request_ID = "917004", T_Encounter_ID = "1", Doctor_ID = "T17T-D2" })["Final_OTP_Verified"]);

            var encounters = Site.Post("api/License/Get_Tumor_Board_T_Encounter_Details", new { Request_ID = "917004" });
            // Discussion 1's encounter now shows OTP_Verified 1. Discussion 2 stays 0 because its
            // only doctor, D1, never verified there.
            Assert.Equal(new[] { "1 Anu 1", "2 Anu 0" }, encounters.Select(e => e["T_Encounter_ID"] + " " + e["Patient_Name"] + " " + e["OTP_Verified"]));
            Assert.Equal(new[] { "T17T Breast", "T17T Lung" }, Site.Post("api/License/Get_Tumor_Area_List", new { }).Select(a => (string)a["Tumor_Area"]).Where(a => a.StartsWith("T17T")).OrderBy(a => a));
        }
    }
}
