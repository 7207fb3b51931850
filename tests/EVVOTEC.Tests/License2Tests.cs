/*
 * Tests the QMS routes that import today's OP bills and appointment lists, number tokens per
 * doctor, swap tokens, report doctor turnaround times, sync the doctor master and change a
 * doctor's password. Most checks read qms.his_revenue_daily_revenue_op_report and
 * qms.patientdetails_qms directly after a route call. Several use CURDATE() or DateTime.Today, so
 * the expected rows depend on the day the test runs. Each test clears its own rows before seeding.
 */
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.QmsAppointmentTokens.cs: OP billing and appointment imports with token numbers, token swap,
    // the doctors' TAT report, the doctor master sync and doctor password; every seeded value starts with T13.
    public class License2Tests
    {
        /// <summary>
        /// Reads the token stored for one encounter and returns it as a string; Rows[0] throws if
        /// no row exists for it.
        /// </summary>
        static string Token(string encounter)
        {
            return Site.Query("select TOKENNO from qms.his_revenue_daily_revenue_op_report where `ENCOUNTER NO`=@p0", encounter).Rows[0][0].ToString();
        }

        [Fact]
        public void Import_todays_OP_billing_and_assign_tokens()
        {
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%'; delete from qms.patientdetails_qms where UHID like 'T13%'; delete from qms.his_appointment_list_call_center where UHID like 'T13%';");
            // Newtonsoft accepts the single-quoted JSON; the keys are the report's column names,
            // spaces included. The 2003 bill dates do not stop the rows from being stamped with
            // today's CURRENTDATE, as checked below.
            var bills = JToken.Parse("[{'UHID':'T13-U1','ENCOUNTER NO':'T13-B1','PATIENT NAME':'Anu','DOCTOR':'T13 Dr X','DEPARTMENT':'T13 Ortho','BILL DATE':'14-Jul-2003','BILL TIME':'09:00'}," +
                                      "{'UHID':'T13-U2','ENCOUNTER NO':'T13-B2','PATIENT NAME':'Babu','DOCTOR':'T13 Dr X','DEPARTMENT':'T13 Ortho','BILL DATE':'14-Jul-2003','BILL TIME':'09:30'}," +
                                      "{'UHID':'T13-U3','ENCOUNTER NO':'T13-B3','PATIENT NAME':'Chitra','DOCTOR':'T13 Dr Y','DEPARTMENT':'T13 Ortho','BILL DATE':'14-Jul-2003','BILL TIME':'09:10'}]");
            Site.Post("api/License/Insert_Data_for_Revenue_Details", bills);
            // Sending bill B1 a second time must not create a second row or a new token.
            Site.Post("api/License/Insert_Data_for_Revenue_Details", new[] { bills[0] });
            // Dr X's bills get 1 and 2 and Dr Y's single bill starts again at 1, so tokens are
            // numbered per doctor; B1 keeps 1 after being sent again.
            Assert.Equal(new[] { "1", "2", "1" }, new[] { "T13-B1", "T13-B2", "T13-B3" }.Select(Token));
            // After the resend, exactly one row exists for B1, dated today.
            Assert.Equal(1, Site.Query("select * from qms.his_revenue_daily_revenue_op_report where `ENCOUNTER NO`='T13-B1' and CURRENTDATE=CURDATE() and `PATIENT NAME`='Anu'").Rows.Count);

            // Seeds queue rows for U1 and U2 with today's appointment date, plus call-center
            // slots: U1 for today and U2 for yesterday.
            Site.Sql("insert into qms.patientdetails_qms (UHID,DoctorName,Department,EncounterNo,Date_of_Appointment) values ('T13-U1','T13 Dr X','T13 Ortho','T13-B1',CURDATE()),('T13-U2','T13 Dr X','T13 Ortho','T13-B2',CURDATE());" +
                     "insert into qms.his_appointment_list_call_center (UHID,`CONSULTANT NAME`,`SLOT TIME`,`APP DATE`) values ('T13-U1','T13 Dr X','08:45',CURDATE()),('T13-U2','T13 Dr X','08:50',CURDATE() - INTERVAL 1 DAY);");
            Assert.Empty(Site.Get("api/License/Update_Bill_No"));
            var queue = Site.Query("select BillingTime,TokenNo from qms.patientdetails_qms where UHID like 'T13%' order by UHID");
            // The queue rows pick up BillingTime and TokenNo from the bills with the same
            // encounter numbers; TokenNo is read here as an int, while Token() compares text.
            Assert.Equal(new object[] { "09:00", 1, "09:30", 2 }, new[] { queue.Rows[0][0], queue.Rows[0][1], queue.Rows[1][0], queue.Rows[1][1] });

            Assert.Empty(Site.Get("api/License/Update_Appointment_No"));
            var times = Site.Query("select APPOINTMENTTIME from qms.his_revenue_daily_revenue_op_report where UHID in ('T13-U1','T13-U2') order by UHID");
            // U1 gets its 08:45 slot because its call-center appointment is today.
            Assert.Equal("08:45", times.Rows[0][0]);
            // U2 stays NULL because its call-center appointment was yesterday.
            Assert.Equal(System.DBNull.Value, times.Rows[1][0]);
        }

        [Fact]
        public void Import_todays_appointment_list()
        {
            Site.Sql("delete from qms.his_appointment_list where `CONSULTANT NAME` like 'T13%';");
            // The key "APPIONTMENT STATUS" is spelled as the column is.
            var list = JToken.Parse("[{'CONSULTANT NAME':'T13 Dr X','SLOT TIME':'10:00','DEPARTMENT NAME':'T13 Ortho','APPIONTMENT STATUS':'BOOKED','MOBILE NO':'900','PATIENT NAME':'Anu','Age':'40','SEX':'F','UHID':'T13-U1','encounter':'T13-A1','SNo':1}," +
                                     "{'CONSULTANT NAME':'T13 Dr X','SLOT TIME':'10:15','DEPARTMENT NAME':'T13 Ortho','APPIONTMENT STATUS':'BOOKED','MOBILE NO':'901','PATIENT NAME':'Babu','Age':'50','SEX':'M','UHID':'T13-U2','encounter':'T13-A2','SNo':2}]");
            Site.Post("api/License/Insert_Appointment_Details_QMS", list);
            // A second import for the same doctor and the 10:00 slot, with another patient and no
            // MOBILE NO.
            Site.Post("api/License/Insert_Appointment_Details_QMS", JToken.Parse("[{'CONSULTANT NAME':'T13 Dr X','SLOT TIME':'10:00','DEPARTMENT NAME':'T13 Ortho','APPIONTMENT STATUS':'ARRIVED','PATIENT NAME':'Devi','UHID':'T13-U4'}]"));
            var rows = Site.Query("select `SLOT TIME`,UHID,`PATIENT NAME`,`APPIONTMENT STATUS`,`MOBILE NO`,`APP DATE`,SNo from qms.his_appointment_list where `CONSULTANT NAME`='T13 Dr X' order by `SLOT TIME`");
            // Two rows, not three: the 10:00 slot was overwritten rather than added.
            Assert.Equal(2, rows.Rows.Count);
            // The overwrite takes the new patient and status but keeps mobile 900 from the first
            // import, because the second payload had no MOBILE NO.
            Assert.Equal(new object[] { "10:00", "T13-U4", "Devi", "ARRIVED", "900" }, rows.Rows[0].ItemArray.Take(5));
            // APP DATE is not sent, yet it is set to today.
            Assert.Equal(System.DateTime.Today, rows.Rows[1]["APP DATE"]);
            Assert.Equal(2, rows.Rows[1]["SNo"]);
        }

        [Fact]
        public void Swap_a_patients_token_number()
        {
            // S1 and S2 hold tokens 1 and 2 today, and S0 holds token 3 but for yesterday.
            Site.Sql("delete from qms.patientdetails_qms where UHID like 'T13%';" +
                     "insert into qms.patientdetails_qms (UHID,DoctorName,TokenNo,Date_of_Appointment) values ('T13-S1','T13 Dr S',1,CURDATE()),('T13-S2','T13 Dr S',2,CURDATE()),('T13-S0','T13 Dr S',3,CURDATE() - INTERVAL 1 DAY);");
            string id = Site.Query("select id from qms.patientdetails_qms where UHID='T13-S1'").Rows[0][0].ToString();
            // Swapping 1 and 2 for today succeeds, with a status of 1.
            Assert.Equal(1, (int)Site.Post("api/License/Update_Token_No", new { id, DoctorName = "T13 Dr S", TokenNo = "1", NewTokenNo = "2" })["ReturnStatus"]);
            // No one holds token 9 today, so the swap is refused with -1.
            Assert.Equal(-1, (int)Site.Post("api/License/Update_Token_No", new { id, DoctorName = "T13 Dr S", TokenNo = "2", NewTokenNo = "9" })["ReturnStatus"]);
            // yesterday's token 3 is no one's today
            Assert.Equal(-1, (int)Site.Post("api/License/Update_Token_No", new { id, DoctorName = "T13 Dr S", TokenNo = "2", NewTokenNo = "3" })["ReturnStatus"]);
            var tokens = Site.Query("select TokenNo from qms.patientdetails_qms where UHID like 'T13%' order by UHID");
            // Ordered by UHID (S0, S1, S2): S0 keeps 3, and S1 and S2 have swapped to 2 and 1; the
            // refused calls changed nothing.
            Assert.Equal(new object[] { 3, 2, 1 }, tokens.Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void Doctor_turnaround_report()
        {
            // T1 has all four times, T2 has only a billing time, T3 falls after the date range and
            // T4 belongs to another doctor.
            Site.Sql("delete from qms.patientdetails_qms where UHID like 'T13%';" +
                     "insert into qms.patientdetails_qms (UHID,PatientName,DoctorName,EncounterNo,Age,MobileNo,Date_of_Appointment,AppointmentTime,BillingTime,Checkin_Time,Checkout_Time) values " +
                     "('T13-T1','Anu','T13 Dr T','T13-TE1','40','900','2003-07-14','2003-07-14 09:00:00','2003-07-14 09:20:00','2003-07-14 09:50:00','2003-07-14 10:05:00')," +
                     "('T13-T2','Babu','T13 Dr T','T13-TE2','50','901','2003-07-15',null,'2003-07-15 11:00:00',null,null)," +
                     "('T13-T3','Chitra','T13 Dr T','T13-TE3','60','902','2003-07-20',null,'2003-07-20 11:00:00',null,null)," +
                     "('T13-T4','Devi','T13 Dr U','T13-TE4','30','903','2003-07-14',null,'2003-07-14 11:00:00',null,null);");
            // The range 14 to 15 July includes T2 on the 15th, so both ends are inclusive.
            var rows = Site.Post("api/License/GetPatientDetailsDateWise", new { DoctorName = "T13 Dr T", FromDate = "2003-07-14", ToDate = "2003-07-15" }).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(new[] { "T13-T1", "T13-T2" }, rows.Select(r => (string)r["UHID"]));
            var t1 = rows[0];
            // Times come back as HH:mm, and the billing time is reported under BillDate.
            Assert.Equal(new[] { "09:00", "09:20", "09:50", "10:05" }, new[] { "AppointmentTime", "BillDate", "CheckIn", "CheckOut" }.Select(f => (string)t1[f]));
            // A=09:00, B=09:20, C=09:50 and D=10:05 give gaps of 20, 50, 65, 30, 45 and 15
            // minutes, written as "hours :minutes " with unpadded minutes, so 65 minutes becomes
            // "1 :5 ".
            Assert.Equal(new[] { "0 :20 ", "0 :50 ", "1 :5 ", "0 :30 ", "0 :45 ", "0 :15 " }, new[] { "AtoB", "AtoC", "AtoD", "BtoC", "BtoD", "CtoD" }.Select(f => (string)t1[f]));
            Assert.Equal("T13-TE1", (string)t1["EncounterNo"]);
            Assert.Equal("11:00", (string)rows[1]["BillDate"]);
            Assert.Null((string)rows[1]["CheckIn"]);
            // A missing check-in gives a null CheckIn and a null duration for every gap that
            // involves it.
            Assert.Null((string)rows[1]["BtoC"]);
        }

        [Fact]
        public void Doctor_master_sync_and_doctor_password()
        {
            // H1 exists only in the HIS master; H2 exists in both, with its own password in
            // qms.doctormaster.
            Site.Sql("delete from his.`doctor masters` where MGMID like 'T13%'; delete from qms.doctormaster where MGMID like 'T13%';" +
                     "insert into his.`doctor masters` (UHID,DoctorID,MGMID,Name,Gender,Designation,Mobile,DepartmentName,Specialty,`Active/Inactive`) values " +
                     "('T13-DU1','T13-D1','T13-H1','Dr Hari','M','Consultant','98001','T13 Ortho','Spine','Active'),('T13-DU2','T13-D2','T13-H2','Dr Indu','F','Registrar','98002','T13 ENT','Ear','Active');" +
                     "insert into qms.doctormaster (MGMID,Name,Password,Active) values ('T13-H2','Dr Indu','own','Active');");
            var doctors = Site.Get("api/License/Get_Doctors_Details").Where(d => ((string)d["MGMID"]).StartsWith("T13")).OrderBy(d => (string)d["MGMID"]).ToList();
            // The reply renames Name to DoctorName, `Active/Inactive` to IsActive and Mobile to
            // MobileNo.
            Assert.Equal(new[] { "Dr Hari", "Dr Indu" }, doctors.Select(d => (string)d["DoctorName"]));
            Assert.Equal("Spine", (string)doctors[0]["Specialty"]);
            Assert.Equal("Active", (string)doctors[0]["IsActive"]);
            Assert.Equal("98002", (string)doctors[1]["MobileNo"]);
            var master = Site.Query("select MGMID,Password,DepartmentName from qms.doctormaster where MGMID like 'T13%' order by MGMID");
            // Reading the list also copied H1 into qms.doctormaster, with password "111" and its
            // department.
            Assert.Equal(new object[] { "T13-H1", "111", "T13 Ortho" }, master.Rows[0].ItemArray);
            // H2's existing row was not touched: its password stays and DepartmentName is still
            // NULL.
            Assert.Equal(new object[] { "T13-H2", "own", System.DBNull.Value }, master.Rows[1].ItemArray);

            // The user name here is the doctor's MGMID.
            var changed = Site.Post("api/License/ChangePasswordDetails_for_QMS", new { UserName = "T13-H1", NewPassword = "n3w" });
            Assert.Equal(1, (int)changed["ReturnStatus"]);
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_for_QMS", new { UserName = "T13-H1", Password = "n3w" })["ReturnStatus"]);
        }
    }
}
