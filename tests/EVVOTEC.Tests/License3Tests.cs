/*
 * Tests QMS staff login and password change, per-doctor token renumbering for today, copying
 * appointment slot times into today's OP revenue rows, the department and doctor pick lists, and
 * the licence type list. Each test removes and reseeds its own rows, then checks the route reply
 * and the stored rows. Token and revenue checks use CURDATE(), so they follow the current day.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License and api/QMS routes of Controllers/LicenseController.QmsTokenSequence.cs: QMS user login, token renumbering, appointment times
    // copied into the OP revenue report, department and doctor pick lists, licence types; every seeded value starts with T13.
    public class License3Tests
    {
        [Fact]
        public void QMS_login_user_name_and_password_change()
        {
            // q1 has QMS level 3, q2 has QMS 0 and q3 is blocked.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T13%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,empno,QMS,Blocked) values " +
                     "('T13-q1','pw1','T13 Admin','T13-E1','3','0'),('T13-q2','pw2','T13 Clerk','T13-E2','0','0'),('T13-q3','pw3','T13 Gone','T13-E3','1','1');");
            var ok = Site.Post("api/License/LoginCheck_QMS", new { UserName = "T13-q1", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T13 Admin", (string)ok["EmpName"]);
            // AdminPriority_QMS carries the user's QMS value as a number.
            Assert.Equal(3, (int)ok["AdminPriority_QMS"]);
            // A wrong password, a QMS value of 0 and a blocked account all get the same "Invalid
            // Login".
            foreach (var wrong in new[] { new { UserName = "T13-q1", Password = "pw2" }, new { UserName = "T13-q2", Password = "pw2" }, new { UserName = "T13-q3", Password = "pw3" } })
                Assert.Equal("Invalid Login", (string)Site.Post("api/License/LoginCheck_QMS", wrong)["ReturnMessage"]);

            // The name lookup is by employee number sent as UserName; it finds the blocked q3 but
            // not q2, whose QMS value is 0.
            Assert.Equal("T13 Gone", (string)Site.Post("api/License/Get_User_Name_QMS", new { UserName = "T13-E3" })["EmpName"]);
            Assert.Null((string)Site.Post("api/License/Get_User_Name_QMS", new { UserName = "T13-E2" })["EmpName"]);

            // The api/QMS route changes the password that the login route below checks.
            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/QMS/ChangePasswordDetails", new { UserName = "T13-q1", NewPassword = "pw9" })["ReturnMessage"]);
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_QMS", new { UserName = "T13-q1", Password = "pw9" })["ReturnStatus"]);
        }

        [Fact]
        public void Renumber_a_doctors_tokens_for_today()
        {
            // R1 has appointment 10:00 and billing 09:40, R2 only billing 09:50, R3 appointment
            // 09:00 and billing 09:30, R4 an empty billing time, and R5 is dated yesterday.
            Site.Sql("delete from qms.patientdetails_qms where UHID like 'T13%';" +
                     "insert into qms.patientdetails_qms (UHID,DoctorName,Department,Date_of_Appointment,AppointmentTime,BillingTime) values " +
                     "('T13-R1','T13 Dr R','T13 Gen',CURDATE(),'10:00','09:40'),('T13-R2','T13 Dr R','T13 Gen',CURDATE(),null,'09:50'),('T13-R3','T13 Dr R','T13 Gen',CURDATE(),'09:00','09:30')," +
                     "('T13-R4','T13 Dr R','T13 Gen',CURDATE(),'08:00',''),('T13-R5','T13 Dr R','T13 Gen',CURDATE() - INTERVAL 1 DAY,null,'08:00');");
            var q = new { DoctorName = "T13 Dr R", Department = "T13 Gen" };
            // Reads tokens in UHID order, R1 to R5.
            System.Func<object[]> tokens = () => Site.Query("select TokenNo from qms.patientdetails_qms where UHID like 'T13%' order by UHID").Rows.Cast<DataRow>().Select(r => r[0]).ToArray();
            Assert.Equal(1, (int)Site.Post("api/License/Update_Token_No_Appoinment_Based", q)["ReturnStatus"]);
            // R4 (empty billing time) and R5 (yesterday) get no token; the others are numbered by
            // the Time value checked next: R3 09:30 gets 1, R2 09:50 gets 2 and R1 10:00 gets 3.
            Assert.Equal(new object[] { 3, 2, 1, System.DBNull.Value, System.DBNull.Value }, tokens());
            // In these rows Time is the later of appointment and billing time: 10:00 over 09:40
            // for R1, 09:30 over 09:00 for R3, and billing alone for R2.
            Assert.Equal(new object[] { "10:00", "09:50", "09:30" }, Site.Query("select Time from qms.patientdetails_qms where UHID in ('T13-R1','T13-R2','T13-R3') order by UHID").Rows.Cast<DataRow>().Select(r => r[0]));

            Assert.Equal(1, (int)Site.Post("api/License/Update_Token_No_Orderby_Time", q)["ReturnStatus"]);
            // Only the set 1 to 3 is checked here, not which patient gets which token.
            Assert.Equal(new object[] { 1, 2, 3 }, tokens().Take(3).OrderBy(t => t));
            Assert.Equal(1, (int)Site.Post("api/License/Update_Token_No_Appoinment_Based_For_Testing", q)["ReturnStatus"]);
            // The testing variant gives the same 3, 2, 1 as the appointment-based route.
            Assert.Equal(new object[] { 3, 2, 1 }, tokens().Take(3));
        }

        [Fact]
        public void Copy_appointment_slot_time_into_todays_OP_revenue_rows()
        {
            // Only N1 has a matching appointment row (same UHID and encounter).
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%'; delete from qms.his_appointment_list where UHID like 'T13%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,CURRENTDATE) values ('T13-N1','T13-NE1',CURDATE()),('T13-N2','T13-NE2',CURDATE());" +
                     "insert into qms.his_appointment_list (UHID,encounter,`SLOT TIME`) values ('T13-N1','T13-NE1','11:00');");
            var done = Site.Get("api/License/Update_AppNo_in_his_revenue_daily_revenue_op_report").Where(r => ((string)r["EncounterNo"]).StartsWith("T13")).OrderBy(r => (string)r["EncounterNo"]).ToList();
            // N2's reply field is null.
            Assert.Equal(new[] { "11:00", null }, done.Select(r => (string)r["AppointmentDateTime"]));
            // In the table, N2 stores an empty string rather than NULL.
            Assert.Equal(new object[] { "11:00", "" }, Site.Query("select APPOINTMENTTIME from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%' order by UHID").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void Department_and_doctor_pick_lists()
        {
            // Seeds a duplicate Cardio, a Neuro with a trailing space and Physiotherapy; Ortho
            // bills on the 14th for X twice, Y and a blank doctor, plus Z on the 15th; ENT
            // appointments for E twice and F.
            Site.Sql("delete from qms.doctor_master_new where DepartmentName like 'T13%' or DepartmentName='Physiotherapy'; delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%'; delete from qms.his_appointment_list where UHID like 'T13%';" +
                     "insert into qms.doctor_master_new (DepartmentName) values ('T13 Cardio'),('T13 Cardio'),('T13 Neuro '),('Physiotherapy');" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,DEPARTMENT,DOCTOR,`BILL DATE`) values ('T13-P1','T13 Ortho','T13 Dr X','14-Jul-2003'),('T13-P2','T13 Ortho','T13 Dr X','14-Jul-2003')," +
                     "('T13-P3','T13 Ortho','T13 Dr Y','14-Jul-2003'),('T13-P4','T13 Ortho','','14-Jul-2003'),('T13-P5','T13 Ortho','T13 Dr Z','15-Jul-2003');" +
                     "insert into qms.his_appointment_list (UHID,`DEPARTMENT NAME`,`CONSULTANT NAME`) values ('T13-P6','T13 ENT','T13 Dr E'),('T13-P7','T13 ENT','T13 Dr E'),('T13-P8','T13 ENT','T13 Dr F');");
            var all = Site.Post("api/License/Get_Department_Info", new { }).Select(d => (string)d["Department"]).ToList();
            // The duplicate department is listed once.
            Assert.Equal(1, all.Count(d => d == "T13 Cardio"));
            // The trailing space is trimmed.
            Assert.Contains("T13 Neuro", all);
            Assert.Contains("Physiotherapy", all);
            var op = Site.Post("api/License/Get_Department_Info_for_OP_Followup", new { }).Select(d => (string)d["Department"]).ToList();
            Assert.Contains("T13 Cardio", op);
            // The OP follow-up list leaves out Physiotherapy.
            Assert.DoesNotContain("Physiotherapy", op);

            // The ISO date matches bills whose BILL DATE text is 14-Jul-2003.
            var doctors = Site.Post("api/License/Get_Particular_Doctor_Info", new { Department = "T13 Ortho", FromDate = "2003-07-14" });
            // X appears once, the blank doctor is dropped and Z from the 15th is excluded.
            Assert.Equal(new[] { "T13 Dr X", "T13 Dr Y" }, doctors.Select(d => (string)d["DoctorName"]).OrderBy(d => d));
            Assert.All(doctors, d => Assert.Equal("T13 Ortho", (string)d["Department"]));

            // T13 ENT is seeded only in the appointment list, so the call-center departments come
            // from there.
            Assert.Contains("T13 ENT", Site.Get("api/License/Get_Department_Info_for_CallCenter").Select(d => (string)d["Department"]));
            var callCenter = Site.Post("api/License/Get_Particular_Doctor_Info_Call_Center", new { Department = "T13 ENT" });
            // E appears once despite two appointments.
            Assert.Equal(new[] { "T13 Dr E", "T13 Dr F" }, callCenter.Select(d => (string)d["DoctorName"]).OrderBy(d => d));
        }

        [Fact]
        public void License_type_list()
        {
            Site.Sql("delete from license.type_license where Type like 'T13%'; insert into license.type_license (Type) values ('T13 Perpetual'),('T13 Subscription');");
            var types = Site.Get("api/License/GetType_Details").Select(t => (string)t["Type"]).Where(t => t.StartsWith("T13"));
            Assert.Equal(new[] { "T13 Perpetual", "T13 Subscription" }, types.OrderBy(t => t));
        }
    }
}
