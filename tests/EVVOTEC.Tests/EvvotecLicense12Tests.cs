using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.TrainingAssessmentSessions.cs: the lab report WhatsApp lookup and the training attendance module (sign-in, sessions
    // master, reports, login). Get_Student_Details reads SQL Server, which is not here. Every seeded value starts with T16.
    public class EvvotecLicense12Tests
    {
        static string[] Field(JToken list, string field) { return list.Select(r => (string)r[field]).ToArray(); }

        static string[] Mine(JToken list, string field) { return Field(list, field).Where(v => v != null && v.StartsWith("T16")).OrderBy(v => v).ToArray(); }

        [Fact]
        public void Lab_report_WhatsApp_delivery_lookup()
        {
            Site.Sql("delete from lab_reports.lab_report_whatsapp_sent_to_patients where UHID like 'T16%';" +
                     "insert into lab_reports.lab_report_whatsapp_sent_to_patients (UHID,EncounterNo,Patient_Name,MobileNo,Encounter_Type,Department,Report_Date,Lab_No,Report_Triggered_By,Report_Triggered_Time) values " +
                     "('T16-K1','T16-X1','Kala','9100','OP','Biochemistry','2024-01-02','T16-LA','Tech A','2024-01-03 10:00'),('T16-K1','T16-X2','Kala','9200','IP','Haematology','2024-02-05','T16-LB','Tech B','2024-02-06 09:30')," +
                     "('T16-K2','T16-X3','Lata','9200','OP','Biochemistry','0000-00-00','T16-LC','Tech C','2024-03-01 08:00');");
            var byUhid = Site.Post("api/License/Lab_Report_WhatsApp_Sent_UHID", new { UHID = "T16-K1" });
            Assert.Equal(new[] { "T16-LB", "T16-LA" }, Field(byUhid, "Lab_No"));
            Assert.Equal(new[] { "T16-X2", "Kala", "IP", "Haematology", "05/02/2024", "Tech B", "06/02/2024 09:30" },
                new[] { "EncounterNo", "Patient_Name", "Encounter_Type", "Department", "Report_Date", "Report_Triggered_By", "Report_Triggered_Time" }.Select(f => (string)byUhid[0][f]));
            Assert.Equal("T16-LC|0000-00-00", Site.Post("api/License/Lab_Report_WhatsApp_Sent_UHID", new { UHID = "T16-K2" }).Select(r => r["Lab_No"] + "|" + r["Report_Date"]).Single());
            Assert.Empty(Site.Post("api/License/Lab_Report_WhatsApp_Sent_UHID", new { UHID = "T16-K9" }));

            var byMobile = Site.Post("api/License/Lab_Report_WhatsApp_Sent_MobileNo", new { MobileNo = "9200" }).Where(r => ((string)r["UHID"]).StartsWith("T16")).ToArray();
            Assert.Equal(new[] { "T16-LC", "T16-LB" }, byMobile.Select(r => (string)r["Lab_No"]));
            Assert.Equal(new[] { "0000-00-00", "05/02/2024" }, byMobile.Select(r => (string)r["Report_Date"]));
        }

        [Fact]
        public void Training_attendance_sign_in()
        {
            Site.Sql("delete from helpdesk_it.assessment_details where Assessment_Name like 'T16%'; delete from helpdesk_it.training_assessment_details where EmpNo like 'T16%';" +
                     "insert into helpdesk_it.assessment_details (Assessment_Name,Assessment_Date,assessment_Time,Venue) values ('T16 HIS Basics',curdate(),'10:00 AM','T16 Hall1'),('T16 Lab Module',curdate(),'02:00 PM','T16 Hall1'),('T16 Old',curdate() - interval 1 day,'09:00 AM','T16 Hall2'),('T16 Pharmacy',curdate(),'11:00 AM','T16 Hall3');");
            Assert.Equal(new[] { "T16 Hall1", "T16 Hall3" }, Mine(Site.Post("api/License/Get_Current_Venue_Name_Details", new { }), "Venue"));
            var sessions = Site.Post("api/License/Get_Current_Session_Name_Details", new { Venue = "T16 Hall1" }).OrderBy(s => (string)s["Session_Name"]).ToArray();
            Assert.Equal(new[] { "T16 HIS Basics", "T16 Lab Module" }, sessions.Select(s => (string)s["Session_Name"]));
            Assert.Equal("02:00 PM", (string)sessions[1]["Assessment_Time"]);

            foreach (var who in new[] { new { EmpNo = "T16-E5", EmpName = "T16 Esha" }, new { EmpNo = "T16-E6", EmpName = "T16 Faiz" } })
                Assert.Equal(1, (int)Site.Post("api/License/Insert_Training_Details", new { who.EmpNo, who.EmpName, Department = "Nursing", Session_Name = "T16 HIS Basics", Session_Time = "10:00 AM", Venue = "T16 Hall1" })["ReturnStatus"]);
            var rows = Site.Query("select EmpNo,EmpName,Department,Session_Name,Session_Time,Hall,date(Submitted_Time)=curdate() from helpdesk_it.training_assessment_details where EmpNo like 'T16%' order by EmpNo");
            Assert.Equal(new object[] { "T16-E6", "T16 Faiz", "Nursing", "T16 HIS Basics", "10:00 AM", "T16 Hall1", 1 }, rows.Rows[1].ItemArray);
            Assert.Equal(2, rows.Rows.Count);
        }

        [Fact]
        public void Training_sessions_master()
        {
            Site.Sql("delete from helpdesk_it.assessment_details where Assessment_Name like 'T16%'");
            Assert.Equal(1, (int)Site.Post("api/License/Insert_Training_Assessment_Master_Details", new { Assessment_Name = "T16 HIS", Assessment_Date = "1994-02-03", Assessment_Time = "10:00 AM", Venue = "Hall1" })["ReturnStatus"]);
            Site.Post("api/License/Insert_Training_Assessment_Master_Details", new { Assessment_Name = "T16 LAB", Assessment_Date = "1994-02-04", Assessment_Time = "03:00 PM", Venue = "Hall2" });
            var master = Site.Post("api/License/Get_Training_Assessment_Master_Details", new { }).Where(a => ((string)a["Assessment_Name"]).StartsWith("T16")).OrderBy(a => (string)a["Assessment_Name"]).ToArray();
            Assert.Equal(new[] { "T16 LAB", "04/02/1994", "03:00 PM", "Hall2" }, new[] { "Assessment_Name", "Assessment_Date", "Assessment_Time", "Venue" }.Select(f => (string)master[1][f]));
            Assert.Equal(2, master.Length);
            var names = Site.Post("api/License/Get_Assessment_Name", new { }).Where(a => ((string)a["Assessment_Name"]).StartsWith("T16")).OrderBy(a => (string)a["Assessment_Name"]).ToArray();
            Assert.Equal(new[] { "10:00 AM", "03:00 PM" }, names.Select(a => (string)a["Session_Time"]));
        }

        [Fact]
        public void Training_attendance_reports()
        {
            Site.Sql("delete from helpdesk_it.training_assessment_details where EmpNo like 'T16%';" +
                     "insert into helpdesk_it.training_assessment_details (EmpNo,EmpName,Department,Session_Name,Session_Time,Submitted_Time,Hall,Trainer_Name) values ('T16-E1','T16 Anu','IT','T16 HIS','10:00','1994-06-01 10:30','Hall1','T16 Trainer'),('T16-E2','T16 Bala','Lab','T16 LAB','11:00','1994-06-02 11:30','Hall2',null)," +
                     "('T16-E3','T16 Cyrus','HR','T16 HIS','10:00','1994-07-01 10:00','Hall1',null);");
            var june = Site.Post("api/License/Get_Assessment_Details", new { FromDate = "1994-06-01", ToDate = "1994-06-30", Session_Name = "" }).OrderBy(r => (string)r["EmpNo"]).ToArray();
            Assert.Equal(new[] { "T16-E1", "T16-E2" }, june.Select(r => (string)r["EmpNo"]));
            Assert.Equal(new[] { "T16 Anu", "IT", "Hall1", "T16 HIS", "10:00", "01/06/1994", "T16 Trainer" }, new[] { "EmpName", "Department", "Location", "Session_Name", "Session_Time", "Submitted_Time", "Trainer_Name" }.Select(f => (string)june[0][f]));
            Assert.Equal(new[] { "T16-E1" }, Field(Site.Post("api/License/Get_Assessment_Details", new { FromDate = "1994-06-01", ToDate = "1994-06-30", Session_Name = "T16 HIS" }), "EmpNo"));
            Assert.Equal(new[] { "T16-E1", "T16-E3" }, Mine(Site.Post("api/License/Get_Assessment_Details_Based_On_Session_Name", new { Session_Name = "T16 HIS" }), "EmpNo"));
            Assert.Equal(new[] { "T16 HIS", "T16 LAB" }, Mine(Site.Post("api/License/Get_Session_Name_Details", new { }), "Session_Name"));
        }

        [Fact]
        public void Training_module_login_and_password()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T16%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,Training_Assessment) values ('T16tina','pw1','T16 Tina','HR','0','1'),('T16uma','pw2','T16 Uma','HR','0','0');");
            var ok = Site.Post("api/License/LoginCheck_Assessment_Training", new { UserName = "T16tina", Password = "pw1" });
            Assert.Equal(new[] { "1", "T16 Tina", "HR", "1" }, new[] { "ReturnStatus", "EmpName", "Department", "AdminPriority" }.Select(f => (string)ok[f]));
            foreach (var wrong in new[] { new { UserName = "T16tina", Password = "pw2" }, new { UserName = "T16uma", Password = "pw2" } })
                Assert.Equal("Invalid Login", (string)Site.Post("api/License/LoginCheck_Assessment_Training", wrong)["ReturnMessage"]);

            Assert.Equal(1, (int)Site.Post("api/License/ChangePasswordDetails_for_Assessment_Training", new { UserName = "T16tina", NewPassword = "pw5" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_Assessment_Training", new { UserName = "T16tina", Password = "pw5" })["ReturnStatus"]);
        }
    }
}
