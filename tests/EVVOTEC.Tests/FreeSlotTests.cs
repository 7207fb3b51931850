/*
 * Drives the free slot routes with seeded users, schedules, blocks and bookings, checking the
 * login rules, the department and doctor pickers and slot generation. Slot generation walks a time
 * window in steps of the slot duration and drops break, blocked and booked times; the tests pin
 * down which ends of those ranges are inclusive. Tomorrow and Later are future days, so generated
 * slots are not already past, and the third test seeds its bookings and blocks on exactly those
 * days. Each test deletes its own T15 rows before inserting, so reruns start clean.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/FreeSlot routes (FreeSlotController): the call centre's free slot app: login, department and doctor pickers
    // with the fee, a doctor's weekday hours, blocked slots and free slots. Get_Birthday_List reads SQL Server, which is
    // not here. Values start with T15.
    public class FreeSlotTests
    {
        static readonly string Tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
        static readonly string Later = DateTime.Today.AddDays(2).ToString("yyyy-MM-dd");

        static string[] Slots(string route, object query)
        {
            // Posts the query and returns the slot times in response order, so callers compare the
            // exact sequence.
            var slots = Site.Post("api/FreeSlot/" + route, query);
            // Every slot must carry the same time in Actual_Date and Floor; only Actual_Date is
            // returned for comparison.
            Assert.All(slots, s => Assert.Equal((string)s["Actual_Date"], (string)s["Floor"]));
            return slots.Select(s => (string)s["Actual_Date"]).ToArray();
        }

        [Fact]
        public void Free_slot_login_and_password_change()
        {
            // The first user has Free_Slot '1' and the second '0'; both share the same password,
            // so only the Free_Slot flag can explain the different login outcomes.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T15-FS%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,empname,Username,Password,Blocked,Free_Slot,IP_Review_Admin) values " +
                     "('T15-FS1','T15 Anu','t15fs1','pw','0','1','1'),('T15-FS2','T15 Babu','t15fs2','pw','0','0','1');");
            // A user with Free_Slot '1' and the right password gets ReturnStatus "1", the employee
            // name and AdminPriority "1".
            var ok = Site.Post("api/FreeSlot/LoginCheck", new { UserName = "t15fs1", Password = "pw" });
            Assert.Equal(new[] { "1", "T15 Anu", "1" }, new[] { "ReturnStatus", "EmpName", "AdminPriority" }.Select(f => (string)ok[f]));
            // Fails with Invalid Login even though the password matches, because this user's
            // Free_Slot is '0'.
            var noRight = Site.Post("api/FreeSlot/LoginCheck", new { UserName = "t15fs2", Password = "pw" });
            Assert.Equal(new[] { "0", "Invalid Login" }, new[] { (string)noRight["ReturnStatus"], (string)noRight["ReturnMessage"] });
            Assert.Equal(0, (int)Site.Post("api/FreeSlot/LoginCheck", new { UserName = "t15fs1", Password = "bad" })["ReturnStatus"]);

            // The change takes only the user name and the new password, no old one; the reseed at
            // the start of the test restores 'pw' for the next run.
            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/FreeSlot/ChangePasswordDetails", new { UserName = "t15fs1", NewPassword = "new1" })["ReturnMessage"]);
            Assert.Equal(1, (int)Site.Post("api/FreeSlot/LoginCheck", new { UserName = "t15fs1", Password = "new1" })["ReturnStatus"]);
        }

        [Fact]
        public void Department_and_doctor_pickers_with_fee()
        {
            Site.Sql("delete from his_db.doctor_consulting_schedule_report where `DOCTOR NAME` like 'T15%'; delete from his_db.doctor_list_for_free_slot where NAME like 'T15%';" +
                     "delete from qms.doctormaster where Name like 'T15%'; delete from qms.tariff_master where Code like 'T15%';" +
                     "insert into his_db.doctor_consulting_schedule_report (`DOCTOR NAME`,DEPARTMENT) values ('T15 Dr Ravi','T15 Ortho '),('T15 Dr Mani','T15 Ortho '),('T15 Dr Sita','T15 Cardio');" +
                     "insert into his_db.doctor_list_for_free_slot (SNO,NAME,Department) values (2,'T15 Dr Ravi','T15 Ortho'),(1,'T15 Dr Mani','T15 Ortho'),(3,'T15 Dr Ravi','T15 Ortho'),(4,'T15 Dr Sita','T15 Cardio');" +
                     "insert into qms.doctormaster (Name,DoctorID) values ('T15 Dr Ravi','T15-D7'),('T15 Dr Mani','T15-D8');" +
                     "insert into qms.tariff_master (Code,OP) values ('T15-D7','800'),('T15-D8','650');");
            // The schedule table holds 'T15 Ortho ' twice with a trailing space; the expected list
            // has each department once and unpadded, and it is sorted here because the route's
            // order isn't asserted.
            Assert.Equal(new[] { "T15 Cardio", "T15 Ortho" }, Site.Post("api/FreeSlot/Get_Department_Info", new { }).Select(d => (string)d["Department"]).Where(d => d.StartsWith("T15")).OrderBy(d => d));

            var doctors = Site.Post("api/FreeSlot/Get_Particular_Doctor_Info", new { Department = "T15 Ortho" }).ToList();
            // Each fee follows a chain: doctor name to DoctorID in qms.doctormaster, then that ID
            // as Code in qms.tariff_master, whose OP column is the fee. The doctor seeded under
            // SNO 2 and 3 is listed once, the one with SNO 1 comes first, and the Cardio doctor is
            // left out by department.
            Assert.Equal(new[] { "T15 Dr Mani:T15-D8:650", "T15 Dr Ravi:T15-D7:800" }, doctors.Select(d => (string)d["DoctorName"] + ":" + (string)d["DoctorId"] + ":" + (string)d["DoctorFee"]));
            Assert.Equal(new[] { "T15 Ortho", "1" }, new[] { (string)doctors[0]["Department"], (string)doctors[0]["SNo"] });
        }

        [Fact]
        public void Doctor_hours_blocked_and_free_slots()
        {
            Site.Sql("delete from his_db.doctor_consulting_schedule_report where `DOCTOR NAME` like 'T15%'; delete from qms.blocked_slots where DOCTOR like 'T15%';" +
                     "delete from qms.his_appointment_list_call_center_for_doctors_appointment where `CONSULTANT NAME` like 'T15%';" +
                     "insert into his_db.doctor_consulting_schedule_report (`DOCTOR NAME`,DEPARTMENT,MONDAY,MON_TIMEPERPATIENT,MON_BREAK_1,FRIDAY,FRI_TIMEPERPATIENT,FRI_BREAK_1) values " +
                     "('T15 Dr Ravi','T15 Ortho','09:00-13:00','15','11:00-11:30','14:00-17:00','20','');" +
                     "insert into qms.blocked_slots (DOCTOR,DEPARTMENT,`BLOCKING STARTDATE`,`BLOCKING STARTTIME`,`BLOCKING ENDDATE`,`BLOCKING ENDTIME`) values ('T15 Dr Ravi','T15 Ortho',@p0,'10:00:00',@p0,'10:20:00');" +
                     "insert into qms.his_appointment_list_call_center_for_doctors_appointment (`APP DATE`,`SLOT TIME`,`CONSULTANT NAME`,`DEPARTMENT NAME`) values (@p0,'09:20:00','T15 Dr Ravi','T15 Ortho'),(@p0,'09:40:00','T15 Dr Ravi','T15 Other')," +
                     "(@p1,'09:30:00','T15 Dr Ravi','T15 Ortho'),(@p1,'10:15:00','T15 Dr Ravi','T15 Ortho');", Tomorrow, Later);

            // A Monday date returns that day's name, Monday's hours, slot length and first break.
            var monday = Site.Post("api/FreeSlot/Get_Doctor_Consulting_Schedule_Report", new { Selected_Date = "2026-12-14", Doctor_Name = "T15 Dr Ravi", Department = "T15 Ortho" });
            Assert.Equal(new[] { "Monday", "09:00-13:00", "15", "11:00-11:30" }, new[] { "Selected_Day", "Monday", "Monday_Slot_Duration", "BreakTime" }.Select(f => (string)monday[f]));
            // For a Friday the Friday columns come back under the same Monday-named fields, so
            // callers read those fields whatever the day; the empty Friday break isn't asserted.
            var friday = Site.Post("api/FreeSlot/Get_Doctor_Consulting_Schedule_Report", new { Selected_Date = "2026-12-18", Doctor_Name = "T15 Dr Ravi", Department = "T15 Ortho" });
            Assert.Equal(new[] { "Friday", "14:00-17:00", "20" }, new[] { "Selected_Day", "Monday", "Monday_Slot_Duration" }.Select(f => (string)friday[f]));

            // The block runs 10:00 to 10:20 tomorrow; in 10-minute steps it yields 10:00, 10:10
            // and 10:20, so the block's end time is itself listed.
            Assert.Equal(new[] { "10:00:00", "10:10:00", "10:20:00" }, Slots("Get_Blocked_Slots", new { Doctor_Name = "T15 Dr Ravi", Department = "T15 Ortho", Appointment_Date = Tomorrow, Monday_Slot_Duration = "10" }));

            // Worked example: 09:00 to 10:00 in 10-minute steps gives six candidates up to 09:50,
            // with 10:00 itself excluded. The 09:20 booking in T15 Ortho drops that slot, while
            // 09:40, booked under another department, stays.
            Assert.Equal(new[] { "09:00:00", "09:10:00", "09:30:00", "09:40:00", "09:50:00" }, Slots("Generate_Time_Slot", new { From_Time = Tomorrow + " 09:00:00", To_Time = Tomorrow + " 10:00:00",
                Monday_Slot_Duration = "10", Doctor_Name = "T15 Dr Ravi", Department = "T15 Ortho", New_Appointment_Date = Tomorrow }));
            // with a break: neither the break, nor the blocked slots (to the block's end), nor a booked slot is offered
            var withBreak = Slots("Generate_Time_Slot", new { From_Time = Later + " 09:00:00", To_Time = Later + " 12:00:00", BreakTime_Start_Time = Later + " 11:00:00", BreakTime_End_Time = Later + " 11:30:00",
                Block_Start_Time = Later + " 10:00:00", Block_End_Time = Later + " 10:30:00", Monday_Slot_Duration = "15", Doctor_Name = "T15 Dr Ravi", Department = "T15 Ortho", New_Appointment_Date = Later });
            // Trace: 09:00 to 12:00 in 15-minute steps. The break drops 11:00 and 11:15 but keeps
            // 11:30, so its end is open; the block drops 10:00, 10:15 and 10:30, so its end is
            // closed; the 09:30 booking drops that slot, and the 10:15 booking already lies inside
            // the block.
            Assert.Equal(new[] { "09:00:00", "09:15:00", "09:45:00", "10:45:00", "11:30:00", "11:45:00" }, withBreak);
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");   // slots already over at any time of day
            // Every candidate in this window is already past, so the list is empty.
            Assert.Empty(Slots("Generate_Time_Slot", new { From_Time = yesterday + " 00:00:00", To_Time = yesterday + " 00:30:00", Monday_Slot_Duration = "10", Doctor_Name = "T15 Dr Ravi", Department = "T15 Ortho", New_Appointment_Date = yesterday }));
        }
    }
}
