/*
 * Exercises api/DoctorsHandingOver against the shared user table and the HIS in-patient table. The
 * login test seeds an active user and a blocked user with the DoctorsHandingOver right and checks
 * the three outcomes. The list test seeds two HIS admissions, of which only one is listed. It
 * saves two days of notes for that patient and reads back the history and the single background
 * kept per encounter.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/DoctorsHandingOver: the doctors' login, the in-patient list from the HIS and the daily handing-over notes.
    // Every seeded user, UHID and encounter starts with T12-D.
    public class DoctorsHandingOverControllerTests
    {
        [Fact]
        public void Doctors_handing_over_login()
        {
            // Both users hold the right, so only the Blocked flag separates them.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T12-doc%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,DoctorsHandingOver) values ('T12-doc','pw','Dr T12','Medicine','0','1'),('T12-doc2','pw','Dr Blocked','Medicine','1','1')");
            var ok = Site.Post("api/DoctorsHandingOver/LoginCheck_For_DoctorsHandingOver", new { UserName = "T12-doc", Password = "pw" });
            // AdminPriority echoes the DoctorsHandingOver value "1".
            Assert.Equal(new[] { "1", "Dr T12", "1", "Medicine" }, new[] { "ReturnStatus", "EmpName", "AdminPriority", "Department" }.Select(f => (string)ok[f]));
            Assert.Equal("Invalid Login", (string)Site.Post("api/DoctorsHandingOver/LoginCheck_For_DoctorsHandingOver", new { UserName = "T12-doc", Password = "bad" })["ReturnMessage"]);
            // A blocked user gets ReturnStatus 0 even with the right password.
            Assert.Equal(0, (int)Site.Post("api/DoctorsHandingOver/LoginCheck_For_DoctorsHandingOver", new { UserName = "T12-doc2", Password = "pw" })["ReturnStatus"]);
        }

        [Fact]
        public void In_patient_list_daily_medical_history_and_background()
        {
            // Clears the HIS rows and both handover tables for the prefix, so the Single and Empty
            // checks start from nothing.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'T12-D%'; delete from doctors_handingover.patient_medical_details where EncounterNo like 'T12-D%'; delete from doctors_handingover.background_details where EncounterNo like 'T12-D%';" +
                     "insert into his.`inpatient expenses` (UHID,patientname,age,sex,ward,room,locname,VisitID,doa,doctor,deptname) values " +
                     "('T12-D1','Ravi','60','M','ICU','12','valralin','T12-DE1','2001-03-10 08:00','Dr Rao','Neurology'),('T12-D2','Sita','30','F','ICU','14','OTHER','T12-DE2','2001-03-11 08:00','Dr Rao','Neurology')");
            // The list is expected to hold only the valralin-location row; the OTHER row is
            // dropped.
            var list = Site.Post("api/DoctorsHandingOver/Get_Patient_List", new { }).Where(p => ((string)p["UHID"]).StartsWith("T12-D")).ToList();
            var p1 = Assert.Single(list);
            // Age and sex are joined as "60 / M", and the admission time becomes dd/MM/yyyy with
            // the time dropped.
            Assert.Equal(new[] { "T12-DE1", "Ravi", "60 / M", "10/03/2001", "ICU", "12", "Dr Rao", "Neurology" },
                new[] { "EncounterNo", "Patient_Name", "Age", "DOA", "Ward", "Room", "DoctorName", "Department" }.Select(f => (string)p1[f]));

            // Two saves for the same encounter differ in Issue and background, which lets the
            // history and the background overwrite be checked.
            foreach (var day in new[] { new { DATE = "2001-03-11", Issue = "Fever", Bg = "Diabetic" }, new { DATE = "2001-03-12", Issue = "Better", Bg = "Diabetic, hypertensive" } })
            {
                var saved = Site.Post("api/DoctorsHandingOver/Insert_Patient_Medical_History", new { UHID = "T12-D1", EncounterNo = "T12-DE1", Ward = "ICU", Room = "12", day.DATE, Presenting_Complaints = "Headache", day.Issue, Update_24_Hrs = "Stable", Plan_for_the_Day = "MRI", Registered_By = "Dr Rao", Background_Details = day.Bg });
                Assert.Equal(1, (int)saved["ReturnStatus"]);
            }
            var notes = Site.Post("api/DoctorsHandingOver/Get_Particular_Patient_Medical_History", new { EncounterNo = "T12-DE1" }).ToList();
            // History returns one note per day, in date order.
            Assert.Equal(new[] { "2001-03-11|Fever", "2001-03-12|Better" }, notes.Select(n => n["DATE"] + "|" + n["Issue"]));
            Assert.All(notes, n => Assert.Equal("T12-D1|ICU|12|Headache|Stable|MRI|Dr Rao", n["UHID"] + "|" + n["Ward"] + "|" + n["Room"] + "|" + n["Presenting_Complaints"] + "|" + n["Update_24_Hrs"] + "|" + n["Plan_for_the_Day"] + "|" + n["Registered_By"]));
            // Registered_Date is filled by the server, since the request does not send it.
            Assert.NotEmpty((string)notes[0]["Registered_Date"]);
            // one background per encounter, the latest
            Assert.Equal("Diabetic, hypertensive", Site.Query("select Background from doctors_handingover.background_details where EncounterNo='T12-DE1'").Rows.Cast<System.Data.DataRow>().Single()[0]);
            // After two saves only one background remains, holding the later text.
            var background = Assert.Single(Site.Post("api/DoctorsHandingOver/Get_Background_Details", new { EncounterNo = "T12-DE1" }));
            Assert.Equal("T12-D1|ICU|12|Diabetic, hypertensive", background["UHID"] + "|" + background["Ward"] + "|" + background["Room"] + "|" + background["Background_Details"]);
            // An encounter with no saved notes has no background.
            Assert.Empty(Site.Post("api/DoctorsHandingOver/Get_Background_Details", new { EncounterNo = "T12-DE2" }));
            Assert.Empty(Site.Post("api/DoctorsHandingOver/Get_Particular_Patient_Medical_History", new { EncounterNo = "T12-DE9" }));
        }
    }
}
