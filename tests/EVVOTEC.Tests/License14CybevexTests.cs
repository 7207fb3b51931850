/*
 * Drives the visit-tracking routes against seeded tables. Visits are loaded through the QMS insert
 * route, then the doctor's queue, the turnaround report, the TV display, the phone directory, the
 * next-day reminders and the knowledge login are each read back and compared. HisDate uses the
 * invariant culture, so month names match the stored text on any machine. Rows dated from
 * CURDATE() or NOW() keep the tests valid on any day. Of narrows a result list to tagged values,
 * Visit builds one visit record keyed by column name, and the queue test also checks that reading
 * the queue changes stored status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.QmsVisitTracking.cs: the QMS visit loader, a doctor's live queue, the TAT
    // report, the oncology TV, the phone directory, the Varam SMS reminders and the knowledge portal login.
    // Every seeded value starts with T14C.
    public class License14CybevexTests
    {
        // HIS writes visit and bill dates as dd-MMM-yyyy
        static string HisDate(DateTime d) { return d.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture); }

        /// <summary>
        /// Nulls are dropped before StartsWith so rows without the field do not throw, and the list
        /// order is kept.
        /// </summary>
        static string[] Of(JToken list, string field) { return list.Select(r => (string)r[field]).Where(v => v != null && v.StartsWith("T14C")).ToArray(); }

        static Dictionary<string, string> Visit(string enc, string doctor, string type)
        {
            // UHID comes from the encounter by replacing each 'E' with 'U', so T14C-E1 becomes
            // T14C-U1. The visit time is today at 09:15.
            return new Dictionary<string, string> { { "ENCOUNTER NO", enc }, { "DATE - TIME", HisDate(DateTime.Today) + " 09:15" }, { "PATIENT NAME", "Pt " + enc },
                { "VISIT TYPE BY DEPARTMENT", type }, { "UHID", enc.Replace("E", "U") }, { "Age", "40" }, { "SEX", "F" }, { "DOCTOR", doctor }, { "DEPARTMENT", "T14C Dept" } };
        }

        [Fact]
        public void Load_todays_OP_visits_from_HIS()
        {
            // T14C-E3 is stored for Dr A with yesterday's date, so it counts as an earlier visit
            // when the same encounter is posted again today.
            Site.Sql("delete from qms.out_patient_visit where UHID like 'T14C%';" +
                     "insert into qms.out_patient_visit (`DATE - TIME`,UHID,`ENCOUNTER NO`,DOCTOR) values (@p0,'T14C-U3','T14C-E3','T14C Dr A')", HisDate(DateTime.Today.AddDays(-1)) + " 10:00");
            // Posts a JSON array of two visits. The seeded yesterday row is kept out of the check
            // below by its encounter number.
            Site.Post("api/License/Insert_Patient_Visit_QMS", new[] { Visit("T14C-E1", "T14C Dr A", "CONSULTATION"), Visit("T14C-E2", "T14C Dr A", "SERVICES") });
            var rows = Site.Query("select `ENCOUNTER NO`,`PATIENT NAME`,AGE,SEX,DOCTOR,DEPARTMENT,`VISIT TYPE BY DEPARTMENT` from qms.out_patient_visit where UHID like 'T14C%' and `ENCOUNTER NO`!='T14C-E3' order by 1");
            Assert.Equal(2, rows.Rows.Count);
            // Each posted key lands in the column of the same name, and AGE comes back as the text
            // "40".
            Assert.Equal(new object[] { "T14C-E1", "Pt T14C-E1", "40", "F", "T14C Dr A", "T14C Dept", "CONSULTATION" }, rows.Rows[0].ItemArray);
            Assert.Equal("SERVICES", rows.Rows[1][6]);

            // today's encounter of the same doctor is skipped; another doctor's, or one stored only yesterday, is added
            Site.Post("api/License/Insert_Patient_Visit_QMS", new[] { Visit("T14C-E1", "T14C Dr A", "CONSULTATION"), Visit("T14C-E1", "T14C Dr B", "CONSULTATION"), Visit("T14C-E3", "T14C Dr A", "CONSULTATION") });
            // Five rows are expected: E1 for Dr A stays single, E1 for Dr B is new, and E3 for Dr
            // A now appears twice because the first copy is dated yesterday.
            var all = Site.Query("select concat(`ENCOUNTER NO`,'/',DOCTOR) from qms.out_patient_visit where UHID like 'T14C%' order by 1").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]);
            Assert.Equal(new[] { "T14C-E1/T14C Dr A", "T14C-E1/T14C Dr B", "T14C-E2/T14C Dr A", "T14C-E3/T14C Dr A", "T14C-E3/T14C Dr A" }, all);
        }

        [Fact]
        public void Doctors_live_queue_with_auto_check_out()
        {
            // Dr A is seeded twice, and Dr C is in another department.
            Site.Sql("delete from his_db.doctor_list_for_free_slot where Name like 'T14C%';" +
                     "insert into his_db.doctor_list_for_free_slot (Department,Name) values ('T14C Dept','T14C Dr A'),('T14C Dept','T14C Dr A'),('T14C Dept','T14C Dr B'),('T14C Other','T14C Dr C')");
            // Dr A appears once in the expected list, so duplicates are collapsed, and Dr C is
            // left out by department.
            Assert.Equal(new[] { "T14C Dr A", "T14C Dr B" }, Of(Site.Post("api/License/Get_Particular_Doctor_Info_for_Free_Slot", new { Department = "T14C Dept" }), "DoctorName").OrderBy(n => n));

            string today = HisDate(DateTime.Today) + " 08:00";
            // Q1 checked in 30 minutes ago with token 2, and Q2 checked in 5 minutes ago with
            // token 1. Q3's visit is SERVICES, and Q4 was billed yesterday.
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T14C%'; delete from qms.phc_patient_visit_for_opd_followup where `ENCOUNTER NO` like 'T14C%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,`PATIENT NAME`,DOCTOR,DEPARTMENT,CURRENTDATE,`BILL TIME`,TOKENNO,APPOINTMENTTIME,STATUS,Checkin_Time) values " +
                     "('T14C-Q1','T14C-QE1','Anu','T14C Dr A','T14C Dept',CURDATE(),'09:00',2,'09:00','1',NOW() - INTERVAL 30 MINUTE)," +
                     "('T14C-Q2','T14C-QE2','Bala','T14C Dr A','T14C Dept',CURDATE(),'08:30',1,'08:45','1',NOW() - INTERVAL 5 MINUTE)," +
                     "('T14C-Q3','T14C-QE3','Chitra','T14C Dr A','T14C Dept',CURDATE(),'08:00',3,null,'0',null)," +
                     "('T14C-Q4','T14C-QE4','Dev','T14C Dr A','T14C Dept',CURDATE() - INTERVAL 1 DAY,'08:00',4,null,'0',null);" +
                     "insert into qms.phc_patient_visit_for_opd_followup (`ENCOUNTER NO`,`VISIT TYPE BY DEPARTMENT`,`DATE - TIME`) values ('T14C-QE1','CONSULTATION',@p0),('T14C-QE2','CONSULTATION',@p0),('T14C-QE3','SERVICES',@p0),('T14C-QE4','CONSULTATION',@p0)", today);
            // Department is sent with a trailing space, and the expected rows show it still
            // matches.
            var queue = Site.Post("api/License/Get_Patient_Details_QMS_Original_New_Update", new { DoctorName = "T14C Dr A", Department = "T14C Dept " }).ToList();
            // Only Q2 and Q1 are listed, with Q2 first, in step with its lower token and earlier
            // appointment. Q1 is still in the same reply whose call checks it out.
            Assert.Equal(new[] { "T14C-Q2", "T14C-Q1" }, queue.Select(p => (string)p["UHID"]));
            Assert.Equal(new[] { "Bala", "T14C-QE2", "1", "08:45", "1" }, new[] { "PatientName", "EncounterNo", "TokenNo", "AppointmentDateTime", "Status" }.Select(f => (string)queue[0][f]));

            // checked in 30 minutes ago: checked out by the call; 5 minutes ago: still in
            var status = Site.Query("select UHID,STATUS,Checkout_By from qms.his_revenue_daily_revenue_op_report where UHID in ('T14C-Q1','T14C-Q2') order by UHID");
            // The status after the call shows which check-ins were old enough to close.
            Assert.Equal(new object[] { "T14C-Q1", "2", "Auto Checkout" }, status.Rows[0].ItemArray);
            Assert.Equal("1", status.Rows[1]["STATUS"]);
            // Without a Department the same doctor's queue comes back empty.
            Assert.Empty(Site.Post("api/License/Get_Patient_Details_QMS_Original_New_Update", new { DoctorName = "T14C Dr A" }));
        }

        [Fact]
        public void Turnaround_report_by_bill_date()
        {
            // T1 has full datetimes, T2 has a bare time and an empty appointment, and T3's bill
            // date of the 16th is outside the range.
            Site.Sql("delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T14C%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,`PATIENT NAME`,DOCTOR,DEPARTMENT,`BILL DATE`,`BILL TIME`,TOKENNO,APPOINTMENTTIME,Checkin_By,Checkin_Time,Checkout_Time) values " +
                     "('T14C-T1','T14C-TE1','Anu','T14C Dr A','T14C Dept','14-Jul-1997','1997-07-14 09:20:00',5,'1997-07-14 09:00:00','T14C Nurse','1997-07-14 09:40:00','1997-07-14 10:05:00')," +
                     "('T14C-T2','T14C-TE2','Bala','T14C Dr A','T14C Dept','15-Jul-1997','14:10',6,'',null,null,null)," +
                     "('T14C-T3','T14C-TE3','Chitra','T14C Dr A','T14C Dept','16-Jul-1997','11:00',7,'',null,null,null)");
            // BILL DATE is stored as dd-MMM-yyyy text, yet the ISO range from 14 to 15 July
            // selects T1 and T2.
            var rows = Site.Post("api/License/Get_Patient_Details_QMS_for_TAT", new { FromDate = "1997-07-14", ToDate = "1997-07-15" }).Where(r => ((string)r["UHID"]).StartsWith("T14C")).OrderBy(r => (string)r["UHID"]).ToList();
            Assert.Equal(2, rows.Count);
            // Datetimes come back as 12-hour clock times, for example 1997-07-14 09:20:00 as 09:20
            // AM. CheckIn carries Checkin_By.
            Assert.Equal(new[] { "Anu", "14-Jul-1997", "T14C Nurse", "09:00 AM", "09:20 AM", "09:40 AM", "10:05 AM", "5" },
                new[] { "PatientName", "BILL_DATE", "CheckIn", "AppointmentDateTime", "BILL_TIME", "Checkin_Time", "Checkout_Time", "TokenNo" }.Select(f => (string)rows[0][f]));
            // A bare 14:10 becomes 02:10 PM, and empty or null times come back as empty strings,
            // not null.
            Assert.Equal(new[] { "", "02:10 PM", "", "" }, new[] { "AppointmentDateTime", "BILL_TIME", "Checkin_Time", "Checkout_Time" }.Select(f => (string)rows[1][f]));
        }

        [Fact]
        public void Oncology_waiting_room_TV_display()
        {
            string today = HisDate(DateTime.Today) + " 08:00";
            // doctor_tv_mapping is inserted by position; the expected fields show these values as
            // qualification, room and TV. O1 to O6 each vary one condition from the others.
            Site.Sql("delete from qms.doctor_tv_mapping where DoctorName like 'T14C%'; insert into qms.doctor_tv_mapping values ('T14C Onco Dr','MD DM','R7','TV2'),('T14C Other Dr','MD','R9','TV3');" +
                     "delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T14C%'; delete from qms.out_patient_visit where UHID like 'T14C%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,DOCTOR,DEPARTMENT,CURRENTDATE,TOKENNO,APPOINTMENTTIME,STATUS,Checkin_Time) values " +
                     "('T14C-O1','T14C-OE1','T14C Onco Dr','T14C Medical Oncology',CURDATE(),2,'10:00','0',null),('T14C-O2','T14C-OE2','T14C Onco Dr','T14C Medical Oncology',CURDATE(),3,'10:15','1',NOW())," +
                     "('T14C-O3','T14C-OE3','T14C Onco Dr','T14C Medical Oncology',CURDATE(),1,'09:30','2',null),('T14C-O4','T14C-OE4','T14C Onco Dr','T14C Medical Oncology',CURDATE(),null,'09:45','0',null)," +
                     "('T14C-O5','T14C-OE5','T14C Onco Dr','T14C Medical Oncology',CURDATE(),4,'10:30','0',null),('T14C-O6','T14C-OE6','T14C Cardio Dr','T14C Cardiology',CURDATE(),1,'10:00','0',null);" +
                     "insert into qms.out_patient_visit (UHID,`ENCOUNTER NO`,`VISIT TYPE BY DEPARTMENT`,`DATE - TIME`) values ('T14C-O1','T14C-OE1','CONSULTATION',@p0),('T14C-O2','T14C-OE2','CONSULTATION',@p0)," +
                     "('T14C-O3','T14C-OE3','CONSULTATION',@p0),('T14C-O4','T14C-OE4','CONSULTATION',@p0),('T14C-O5','T14C-OE5','SERVICES',@p0),('T14C-O6','T14C-OE6','CONSULTATION',@p0)", today);
            // Only O2 and O1 are expected. O3 has status 2, O4 has no token, O5 has a SERVICES
            // visit, and O6 is outside Medical Oncology with no TV mapping. O2, with status 1, is
            // listed first even though its token and time are later.
            var tv = Site.Get("api/License/Get_QMS_Data_for_Oncology").Where(r => ((string)r["UHID"]).StartsWith("T14C")).ToList();
            Assert.Equal(new[] { "T14C-O2", "T14C-O1" }, tv.Select(r => (string)r["UHID"]));
            Assert.Equal(new[] { "T14C Onco Dr", "T14C Medical Oncology", "MD DM", "10:15", "3", "1", "R7", "TV2" },
                new[] { "DoctorName", "Department", "Qualification", "AppointmentTime", "TokenNo", "Status", "RoomNo", "TV" }.Select(f => (string)tv[0][f]));
        }

        [Fact]
        public void Phone_directory_contacts_extensions_CUG_numbers()
        {
            Site.Sql("delete from helpdesk.ci_contact_numbers where Name like 'T14C%'; delete from helpdesk.extensionnos_pelmelix where Name like 'T14C%'; delete from helpdesk.cugnos_pelmelix where Floor like 'T14C%';" +
                     "insert into helpdesk.ci_contact_numbers (Name,Designation,Department,MobileNo,Remarks,ModifiedBy,ModifiedTime,blocked) values ('T14C Ravi','Manager','IT','9000','day shift','T14C Admin','1997-07-14 10:00:00','0'),('T14C Old','Clerk','IT','9001','','T14C Admin',null,'1');" +
                     "insert into helpdesk.extensionnos_pelmelix (Floor,Name,ExtnNos,Area,blocked) values ('2','T14C Pharmacy','2201','OP','0'),('3','T14C Closed','2301','IP','1');" +
                     "insert into helpdesk.cugnos_pelmelix (`Function`,Department,Floor,CUGNumbers,ModifiedBy,ModifiedTime,blocked) values ('night duty','nursing office','T14C-1','9444','T14C Admin',null,'0'),('old','x','T14C-2','9555','T14C Admin',null,'1')");
            // Each directory has one blocked tagged row, and Single expects only the unblocked one
            // back.
            var ci = Site.Get("api/License/Get_CI_Contact_Numbers").Single(c => ((string)c["Name"]).StartsWith("T14C"));
            // ModifiedBy is returned under the name LastModifiedBy.
            Assert.Equal(new[] { "T14C Ravi", "Manager", "IT", "9000", "day shift", "T14C Admin", "0" }, new[] { "Name", "Designation", "Department", "MobileNo", "Remarks", "LastModifiedBy", "blocked" }.Select(f => (string)ci[f]));
            var ext = Site.Get("api/License/GetExtNos_PELMELIX").Single(c => ((string)c["Name"]).StartsWith("T14C"));
            Assert.Equal(new[] { "2", "T14C Pharmacy", "2201", "OP" }, new[] { "Floor", "Name", "ExtnNos", "Area" }.Select(f => (string)ext[f]));
            var cug = Site.Get("api/License/GetCUGNos_PELMELIX").Single(c => ((string)c["Floor"]).StartsWith("T14C"));
            // Function and Department come back in title case, so 'night duty' becomes 'Night
            // Duty'.
            Assert.Equal(new[] { "Night Duty", "Nursing Office", "9444", "T14C Admin" }, new[] { "Function", "Department", "CUGNumbers", "LastModifiedBy" }.Select(f => (string)cug[f]));
        }

        [Fact]
        public void Varam_next_day_SMS_reminders()
        {
            Site.Sql("delete from qms.his_appointment_list_for_varam_sms where `PATIENT NAME` like 'T14C%';" +
                     "insert into qms.his_appointment_list_for_varam_sms (`APP DATE`,`APP DATE1`,`SLOT TIME`,`PATIENT NAME`,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,`APPIONTMENT STATUS`,STATUS) values " +
                     "(CURDATE() + INTERVAL 1 DAY,'tomorrow','10:00','T14C Anu','Dr P','PAEDIATRICS','9001','BOOKED','0'),(CURDATE() + INTERVAL 1 DAY,'tomorrow','11:30','T14C Bala','Dr G','OBSTETRICS AND GYNAECOLOGY','9002','BOOKED','0')," +
                     "(CURDATE() + INTERVAL 1 DAY,'tomorrow','12:00','T14C Cancelled','Dr P','PAEDIATRICS','9003','CANCELLED','0'),(CURDATE() + INTERVAL 1 DAY,'tomorrow','12:00','T14C Cardio','Dr C','CARDIOLOGY','9004','BOOKED','0')," +
                     "(CURDATE(),'today','12:00','T14C Today','Dr P','PAEDIATRICS','9005','BOOKED','0'),(CURDATE() + INTERVAL 1 DAY,'tomorrow','12:00','T14C Sent','Dr P','PAEDIATRICS','9006','BOOKED','1')");
            // Only booked, unsent rows for tomorrow are expected, and the cardiology row is also
            // left out, leaving the PAEDIATRICS and OBSTETRICS AND GYNAECOLOGY rows.
            var list = Site.Post("api/License/Get_Patient_List_for_Varam_SMS", new { }).Where(r => ((string)r["PatientName"]).StartsWith("T14C")).OrderBy(r => (string)r["PatientName"]).ToList();
            Assert.Equal(new[] { "T14C Anu", "T14C Bala" }, list.Select(r => (string)r["PatientName"]));
            // AppointmentDate joins APP DATE1 and SLOT TIME with a space, giving 'tomorrow 10:00'.
            Assert.Equal(new[] { "Dr P", "tomorrow 10:00", "9001" }, new[] { "DoctorName", "AppointmentDate", "MobileNo" }.Select(f => (string)list[0][f]));

            // Marking the first row as sent sets STATUS '1' and SMS_SENT_TIME, and the next read
            // of the list drops that row.
            Assert.Equal(1, (int)Site.Post("api/License/Update_SMS_Status_for_Varam", new { id = (string)list[0]["id"] })["ReturnStatus"]);
            Assert.Equal(1, Site.Query("select * from qms.his_appointment_list_for_varam_sms where id=@p0 and STATUS='1' and SMS_SENT_TIME is not null", (string)list[0]["id"]).Rows.Count);
            Assert.Equal(new[] { "T14C Bala" }, Of(Site.Post("api/License/Get_Patient_List_for_Varam_SMS", new { }), "PatientName"));
        }

        [Fact]
        public void Knowledge_portal_login()
        {
            // K1 is unblocked with Knowledge '1', K2 is blocked, and K3 lacks the Knowledge right.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T14C%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,Knowledge) values ('T14C-K1','pw1','T14C Kala','Quality','0','1'),('T14C-K2','pw2','T14C Mani','IT','1','1'),('T14C-K3','pw3','T14C Nila','IT','0','0')");
            var ok = Site.Post("api/License/LoginCheck_for_Knowledge", new { UserName = "T14C-K1", Password = "pw1" });
            // The expected AdminPriority '1' matches K1's Knowledge value.
            Assert.Equal(new[] { "1", "T14C Kala", "Quality", "1" }, new[] { "ReturnStatus", "EmpName", "Department", "AdminPriority" }.Select(f => (string)ok[f]));
            foreach (var bad in new[] { new { UserName = "T14C-K1", Password = "wrong" }, new { UserName = "T14C-K2", Password = "pw2" }, new { UserName = "T14C-K3", Password = "pw3" } })
            {
                // A wrong password, a blocked account and a missing right each get status 0 and
                // the same message.
                var no = Site.Post("api/License/LoginCheck_for_Knowledge", bad);
                Assert.Equal(0, (int)no["ReturnStatus"]);
                Assert.Equal("Invalid Login", (string)no["ReturnMessage"]);
            }
        }
    }
}
