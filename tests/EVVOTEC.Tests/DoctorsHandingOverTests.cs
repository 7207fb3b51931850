/*
 * Exercises the doctors' handover routes under api/License. It seeds the HIS in-patient table,
 * doctors_handingover admissions, notes and drafts, and the shared user table. The first test
 * checks the ward search and a password change. The second seeds admissions, one of them obsolete,
 * moves one patient in the HIS, and checks that the lists follow the HIS ward. It also checks that
 * per-ward counts and the handover history come out as expected.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License doctors' handover: the HIS ward list and password change, and the doctors_handingover lists (admitted
    // patients kept in step with the HIS wards by Ward_Updatation_new, handover counts and history); every seeded UHID
    // and ward starts with T17O.
    public class DoctorsHandingOverTests
    {
        [Fact]
        public void Doctor_handover_ward_patient_list_and_password_change()
        {
            // Two rows are in T17O WARD at VALRALIN, one is in the same ward at OTHER, and one is
            // in T17O ICU. They are inserted out of UHID order.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'T17O%';" +
                     "insert into his.`inpatient expenses` (UHID,VisitID,patientname,age,sex,doa,ward,room,doctor,deptname,locname) values " +
                     "('T17O-2','T17O-IP2','Babu','55','M','2024-02-03 11:00','T17O WARD','702','Dr B','ENT','VALRALIN'),('T17O-1','T17O-IP1','Anu','40','F','2024-02-01 10:00','T17O WARD','701','Dr A','Ortho','VALRALIN')," +
                     "('T17O-3','T17O-IP3','Chitra','30','F','2024-02-04 10:00','T17O WARD','703','Dr C','ENT','OTHER'),('T17O-4','T17O-IP4','Dev','20','M','2024-02-04 10:00','T17O ICU','704','Dr D','ENT','VALRALIN')");
            var list = Site.Post("api/License/Get_Patient_List_Ward_Search", new { Ward = "T17O WARD" }).ToList();
            // Only the VALRALIN rows of the requested ward are returned. T17O-1 comes first
            // although inserted second; both its UHID and admission time are earlier.
            Assert.Equal(new[] { "T17O-1", "T17O-2" }, list.Select(p => (string)p["UHID"]));
            // The row shape matches the api/DoctorsHandingOver list: "40 / F" and a day/month/year
            // DOA.
            Assert.Equal(new[] { "T17O-IP1", "Anu", "40 / F", "01/02/2024", "T17O WARD", "701", "Dr A", "Ortho" },
                         new[] { "EncounterNo", "Patient_Name", "Age", "DOA", "Ward", "Room", "DoctorName", "Department" }.Select(f => (string)list[0][f]));

            // Seeds the user through the helper in LicenseLoginTests before the password change.
            LicenseLoginTests.User("T17O-U1", "Discharge_Summary", "1");
            var r = Site.Post("api/License/ChangePasswordDetails_for_Doctor_Handover", new { UserName = "T17O-U1", NewPassword = "new-pw" });
            Assert.Equal("Password Changed Successfully", (string)r["ReturnMessage"]);
            // The new password is stored exactly as sent.
            Assert.Equal("new-pw", Site.Query("select Password from helpdesk_it.userdetails_complaint where Username='T17O-U1'").Rows[0][0]);
        }

        [Fact]
        public void Doctors_handing_over_ward_and_patient_lists_and_history()
        {
            // T17O-7 is marked Obsolute 1. IP5 has two notes with Status 2 and then 1, plus one
            // draft row. T17O-6 is in the HIS under a different ward and room.
            Site.Sql("delete from doctors_handingover.admission_details where UHID like 'T17O%'; delete from doctors_handingover.patient_details where UHID like 'T17O%';" +
                     "delete from doctors_handingover.patient_details_dummy where EncounterNo like 'T17O%'; delete from his.`inpatient expenses` where UHID like 'T17O%';" +
                     "insert into doctors_handingover.admission_details (UHID,Encounter_No,Patient_Name,Age,Sex,Admission_Date,Ward,room,DoctorName,Department,Obsolute) values " +
                     "('T17O-5','T17O-IP5','Esha','33','F','2024-02-05 09:00','T17O NORTH','801','Dr E','Ortho','0'),('T17O-6','T17O-IP6','Farid','61','M','2024-02-06 09:00','T17O NORTH','802','Dr F','ENT','0')," +
                     "('T17O-7','T17O-IP7','Gita','45','F','2024-01-06 09:00','T17O NORTH','803','Dr G','ENT','1');" +
                     "insert into his.`inpatient expenses` (UHID,VisitID,patientname,doa,ward,room,locname) values ('T17O-6','T17O-IP6','Farid','2024-02-06 09:00','T17O SOUTH','901','VALRALIN');" +
                     "insert into doctors_handingover.patient_details (UHID,EncounterNo,Patient_Name,Age,Ward,Clinical_Presentation,Primary_Diagnosis,Handing_Over_To,Registered_By,Handing_Over_Time,Status) values " +
                     "('T17O-5','T17O-IP5','Esha','33','T17O NORTH','Fever','Sepsis','Dr Night','Dr Day','2024-02-06 20:00','2'),('T17O-5','T17O-IP5','Esha','33','T17O NORTH','Stable','Sepsis','Dr Day','Dr Night','2024-02-07 08:00','1');" +
                     "insert into doctors_handingover.patient_details_dummy (EncounterNo,Clinical_Presentation,Status) values ('T17O-IP5','Draft','0')");

            // the HIS moved T17O-6 to another ward and room
            var all = Site.Post("api/License/Get_Patient_List_for_Handing_Over", new { }).Where(p => ((string)p["UHID"]).StartsWith("T17O")).OrderBy(p => (string)p["UHID"]).ToList();
            // Obsolete T17O-7 is absent. T17O-6 shows the HIS ward and room (SOUTH 901) instead of
            // its admission values. Age is joined as "33/F" without spaces.
            Assert.Equal(new[] { "T17O-5 T17O NORTH 801 33/F 05/02/2024", "T17O-6 T17O SOUTH 901 61/M 06/02/2024" }, all.Select(p => p["UHID"] + " " + p["Ward"] + " " + p["Room"] + " " + p["Age"] + " " + p["DOA"]));
            // The ward list includes T17O SOUTH, so it reflects the HIS move.
            Assert.Equal(new[] { "T17O NORTH", "T17O SOUTH" }, Site.Post("api/License/Get_All_Ward_List_for_Handing_Over", new { }).Select(w => (string)w["Ward"]).Where(w => w.StartsWith("T17O")).OrderBy(w => w));

            var north = Site.Post("api/License/Get_Handing_Over_Data_by_Ward", new { Ward = "T17O NORTH" }).Single();
            // The row shows the latest note's Status "1", while Clinical_Presentation and
            // Dummy_Status come from the draft row.
            Assert.Equal(new[] { "T17O-5", "T17O-IP5", "Esha", "Dr E", "1", "Draft", "0" }, new[] { "UHID", "EncounterNo", "Patient_Name", "DoctorName", "Status", "Clinical_Presentation", "Dummy_Status" }.Select(f => (string)north[f]));
            // With one draft and two saved notes for IP5, the counts are expected as 1, 1 and 2.
            Assert.Equal(new[] { 1, 1, 2 }, new[] { "Dummy_Count", "Doctor_Handing_Over_Count", "Actual_Count" }.Select(f => (int)north[f]));
            // The UHID lookup still returns the obsolete encounter.
            Assert.Equal(new[] { "T17O-IP7" }, Site.Post("api/License/Get_Handing_Over_Data_by_UHID", new { UHID = "T17O-7" }).Select(p => (string)p["EncounterNo"]));

            var history = Site.Post("api/License/Get_Handing_Over_Data", new { EncounterNo = "T17O-IP5" }).ToList();
            // History is newest first, with Handing_Over_Time as dd/MM/yyyy HH:mm.
            Assert.Equal(new[] { "Stable Dr Day Dr Night 07/02/2024 08:00", "Fever Dr Night Dr Day 06/02/2024 20:00" },
                         history.Select(h => h["Clinical_Presentation"] + " " + h["Handing_Over_To"] + " " + h["Registered_By"] + " " + h["Handing_Over_Time"]));
        }
    }
}
