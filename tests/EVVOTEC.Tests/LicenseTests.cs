/*
 * Drives the QMS routes end to end through the Site helper. Each test deletes and reseeds its own
 * T13 rows with raw SQL, calls the routes over HTTP, and reads the tables back to check what the
 * routes wrote. The load test posts the same visit list twice and the same appointment twice, so
 * repeats must add no rows, then reads the merged list that combines queue, appointment and
 * billing data. The queue test seeds check-in times relative to NOW() to exercise automatic
 * checkout. The directory test checks that blocked rows are left out and how names are cased in
 * the reply.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.QmsPatientCheckout.cs: the QMS queue loaded from HIS, doctor login and pick lists, the
    // doctor's queue and checkout, and the telephone directory; every seeded value starts with T13.
    public class LicenseTests
    {
        /// <summary>
        /// Column list reused by the queue test's seeding. Each value tuple appended after it must
        /// give these nine columns in this order.
        /// </summary>
        const string Queue = "insert into qms.patientdetails_qms (UHID,PatientName,DoctorName,Department,Status,EncounterNo,Date_of_Appointment,TokenNo,Checkin_Time) values ";

        [Fact]
        public void Load_todays_HIS_visits_and_appointments_into_the_queue()
        {
            // Clears all three tables first so a rerun starts from the same state. The single
            // billing row gives only T13-U1 a bill date and time.
            Site.Sql("delete from qms.patientdetails_qms where UHID like 'T13%'; delete from qms.his_appointment_list where UHID like 'T13%'; delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%';" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,`BILL DATE`,`BILL TIME`) values ('T13-U1','T13-E1','14-Jul-2003','09:20:00');");
            // Keys mirror the HIS report's column headings, spaces included. The posted visits
            // carry no date.
            var visits = JToken.Parse("[{'UHID':'T13-U1','ENCOUNTER NO':'T13-E1','PATIENT NAME':'Anu','DOCTOR':'T13 Dr A','DEPARTMENT':'T13 Cardio','Age':'40','MOBILE NO':'900','VISIT TYPE BY PATIENT':'New'}," +
                                        "{'UHID':'T13-U2','ENCOUNTER NO':'T13-E2','PATIENT NAME':'Babu','DOCTOR':'T13 Dr A','DEPARTMENT':'T13 Cardio','Age':'52','MOBILE NO':'901','VISIT TYPE BY PATIENT':'Review'}]");
            Site.Post("api/License/Get_Patient_Details_QMS", visits);
            // The second identical post checks that loading is idempotent: the query below must
            // still find exactly one row per UHID.
            Site.Post("api/License/Get_Patient_Details_QMS", visits);
            // Ordering by UHID fixes row 0 as U1 and row 1 as U2 for the assertions that follow.
            var rows = Site.Query("select UHID,PatientName,Status,Visit_Type,Date_of_Appointment from qms.patientdetails_qms where UHID like 'T13%' order by UHID");
            Assert.Equal(new[] { "T13-U1", "T13-U2" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["UHID"]));
            // A freshly loaded visit has Status '0'.
            Assert.Equal("0", rows.Rows[0]["Status"]);
            Assert.Equal("Review", rows.Rows[1]["Visit_Type"]);
            // The appointment date is the day of the load, since the posted visits contain no
            // date.
            Assert.Equal(DateTime.Today, rows.Rows[0]["Date_of_Appointment"]);

            // SLOT_TIME is the value that later appears as U1's AppointmentDateTime.
            var app = new { SNo = 913001, APP_DATE = Site.Today, SLOT_TIME = "09:00 AM", CONSULTANT_NAME = "T13 Dr A", UHID = "T13-U1", encounter = "T13-E1", PATIENT_NAME = "Anu" };
            // The first post inserts and answers 1.
            Assert.Equal(1, (int)Site.Post("api/License/Get_Appointment_Details_QMS", app)["ReturnStatus"]);
            // The identical second post answers 0, and the table keeps a single row.
            Assert.Equal(0, (int)Site.Post("api/License/Get_Appointment_Details_QMS", app)["ReturnStatus"]);
            Assert.Equal(1, Site.Query("select * from qms.his_appointment_list where UHID='T13-U1'").Rows.Count);

            // The merged list is not limited to T13 rows, so the test filters and sorts to put U1
            // at index 0 and U2 at index 1.
            var all = Site.Get("api/License/Get_All_Patient_Details").Where(p => ((string)p["UHID"]).StartsWith("T13")).OrderBy(p => (string)p["UHID"]).ToList();
            Assert.Equal("09:00 AM", (string)all[0]["AppointmentDateTime"]);
            // BILL_TIME is the billing row's date and time joined by one space.
            Assert.Equal("14-Jul-2003 09:20:00", (string)all[0]["BILL_TIME"]);
            // U2 has no appointment, so its time comes back null.
            Assert.Null((string)all[1]["AppointmentDateTime"]);
            // By this point the queue row holds the same appointment and billing times that the
            // merged list showed.
            var first = Site.Query("select AppointmentTime,BillingTime from qms.patientdetails_qms where UHID='T13-U1'").Rows[0];
            Assert.Equal("09:00 AM", first["AppointmentTime"]);
            Assert.Equal("14-Jul-2003 09:20:00", first["BillingTime"]);
        }

        [Fact]
        public void Doctor_login_and_doctor_pick_list()
        {
            // Seeds three doctors: two active in one department, and a third in another department
            // with Blocked '1'.
            Site.Sql("delete from qms.doctormaster where MGMID like 'T13%';" +
                     "insert into qms.doctormaster (MGMID,Name,DoctorID,DepartmentName,Password,Active,Blocked) values " +
                     "('T13-M1','Dr Anand','D1','T13 Cardio','pw1','active','0'),('T13-M2','Dr Bala','D2','T13 Cardio','pw2','active','0'),('T13-M3','Dr Chitra','D3','T13 Neuro','pw3','active','1');");
            // A correct username and password returns status 1 together with the doctor's name and
            // ID.
            var ok = Site.Post("api/License/LoginCheck_for_QMS", new { UserName = "T13-M1", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("Dr Anand", (string)ok["DoctorName"]);
            Assert.Equal("D1", (string)ok["DoctorId"]);
            // A wrong password and a blocked account get the same status 0 and message, so the
            // reply does not tell the two apart.
            foreach (var wrong in new[] { new { UserName = "T13-M1", Password = "pw2" }, new { UserName = "T13-M3", Password = "pw3" } })
            {
                var no = Site.Post("api/License/LoginCheck_for_QMS", wrong);
                Assert.Equal(0, (int)no["ReturnStatus"]);
                Assert.Equal("Invalid Login", (string)no["ReturnMessage"]);
            }

            // The department list is not limited to T13, so the test only checks that both seeded
            // departments appear.
            var departments = Site.Get("api/License/GetDepartmentDetails").Select(d => (string)d["Department"]).ToList();
            Assert.Contains("T13 Cardio", departments);
            Assert.Contains("T13 Neuro", departments);
            // DoctorName in the pick list joins username and name with ' - '. The blocked doctor's
            // department is different, so that doctor is not in this list.
            var doctors = Site.Post("api/License/GetUserNameDetails_for_QMS", new { Department = "T13 Cardio" }).OrderBy(d => (string)d["UserName"]).ToList();
            Assert.Equal(new[] { "T13-M1 - Dr Anand", "T13-M2 - Dr Bala" }, doctors.Select(d => (string)d["DoctorName"]));
            Assert.Equal("T13-M2", (string)doctors[1]["UserName"]);
        }

        [Fact]
        public void Doctors_queue_and_checkout()
        {
            // Q1 waits with token 2 and Q2 was checked in 30 minutes ago with token 1, both for
            // the same doctor today. Q3 is from the day before. Q4 belongs to another doctor and
            // was checked in 5 minutes ago. Billing rows Q5 and Q6, checked in 25 and 2 minutes
            // ago, are for Auto_Checkout at the end.
            Site.Sql("delete from qms.patientdetails_qms where UHID like 'T13%'; delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T13%';" + Queue +
                     "('T13-Q1','Anu','T13 Dr Q','T13 Gen','0','T13-QE1',CURDATE(),2,null),('T13-Q2','Babu','T13 Dr Q','T13 Gen','1','T13-QE2',CURDATE(),1,NOW() - INTERVAL 30 MINUTE)," +
                     "('T13-Q3','Chitra','T13 Dr Q','T13 Gen','0','T13-QE3',CURDATE() - INTERVAL 1 DAY,1,null),('T13-Q4','Devi','T13 Dr R','T13 Gen','1','T13-QE4',CURDATE(),1,NOW() - INTERVAL 5 MINUTE);" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,`ENCOUNTER NO`,STATUS,Checkin_Time) values ('T13-Q5','T13-QE5','1',NOW() - INTERVAL 25 MINUTE),('T13-Q6','T13-QE6','1',NOW() - INTERVAL 2 MINUTE);");
            // Department is sent with spaces around it and still matches. Only today's rows for
            // this doctor come back, in the order Q2 then Q1, so Q3 is dropped by its date.
            var queue = Site.Post("api/License/Get_Patient_Details_QMS_Original", new { DoctorName = "T13 Dr Q", Department = " T13 Gen " });
            Assert.Equal(new[] { "T13-Q2", "T13-Q1" }, queue.Select(p => (string)p["UHID"]));
            // The reply still shows Q2 as '1', but the table read below has it at '2' with
            // Checkout_By 'Auto Checkout' once the queue has been fetched.
            Assert.Equal("1", (string)queue[0]["Status"]);
            Assert.Equal("2", (string)queue[1]["TokenNo"]);
            // Reads Status for a UHID from either qms table. The table name is concatenated into
            // the query; the UHID is passed as parameter @p0.
            Func<string, string, object> field = (table, uhid) => Site.Query("select Status from qms." + table + " where UHID=@p0", uhid).Rows[0][0];
            Assert.Equal("2", field("patientdetails_qms", "T13-Q2"));
            Assert.Equal("Auto Checkout", Site.Query("select Checkout_By from qms.patientdetails_qms where UHID='T13-Q2'").Rows[0][0]);
            // Q4, another doctor's patient checked in 5 minutes ago, is still '1' after the fetch.
            Assert.Equal("1", field("patientdetails_qms", "T13-Q4"));

            // Manual checkout by encounter number sets Status '2', stores the user as Checkout_By
            // and fills Checkout_Time.
            Assert.Equal(1, (int)Site.Post("api/License/CheckoutProcess", new { EncounterNo = "T13-QE4", UserName = "T13 Dr R" })["ReturnStatus"]);
            var row = Site.Query("select Status,Checkout_By,Checkout_Time from qms.patientdetails_qms where UHID='T13-Q4'").Rows[0];
            Assert.Equal("2", row["Status"]);
            Assert.Equal("T13 Dr R", row["Checkout_By"]);
            Assert.IsType<DateTime>(row["Checkout_Time"]);

            // Auto_Checkout works on the billing table. Q5, checked in 25 minutes ago, goes to
            // '2'; Q6, at 2 minutes, stays '1'.
            Assert.Equal(1, (int)Site.Get("api/License/Auto_Checkout")["ReturnStatus"]);
            Assert.Equal("2", field("his_revenue_daily_revenue_op_report", "T13-Q5"));
            Assert.Equal("1", field("his_revenue_daily_revenue_op_report", "T13-Q6"));
        }

        [Fact]
        public void Telephone_directory()
        {
            // Seeds one blocked row each in the extension and CUG tables. The CUG text is lower
            // case so the reply's casing can be checked.
            Site.Sql("delete from helpdesk.extensionnos where Name like 'T13%'; delete from helpdesk.cugnos where CUGNumbers like 'T13%'; delete from helpdesk.shortcode where ShortCode like 'T13%';" +
                     "insert into helpdesk.extensionnos (Floor,Name,ExtnNos,Area,ModifiedBy,blocked) values ('1','T13 Pharmacy','2101','East','T13 Admin','0'),('2','T13 Lab','2202','West',null,'0'),('3','T13 Old','2303','West',null,'1');" +
                     "insert into helpdesk.cugnos (`Function`,Department,Floor,CUGNumbers,blocked) values ('duty nurse','icu','4','T13-98401','0'),('manager','front office','G','T13-98402','1');" +
                     "insert into helpdesk.shortcode (Designation,Department,MobileNo,ShortCode,blocked) values ('Duty Doctor','ER','98403','T13-501','0'),('Driver','Transport','98404','T13-502','0');");
            // The blocked 'T13 Old' must be missing. Sorted by name, index 1 is the pharmacy row.
            var ext = Site.Get("api/License/GetExtNos").Where(e => ((string)e["Name"]).StartsWith("T13")).OrderBy(e => (string)e["Name"]).ToList();
            Assert.Equal(new[] { "T13 Lab", "T13 Pharmacy" }, ext.Select(e => (string)e["Name"]));
            Assert.Equal("2101", (string)ext[1]["ExtnNos"]);
            // The ModifiedBy column is returned under the name LastModifiedBy.
            Assert.Equal("T13 Admin", (string)ext[1]["LastModifiedBy"]);

            // Single holds only because the blocked CUG number is left out of the reply.
            var cug = Site.Get("api/License/GetCUGNos").Single(c => ((string)c["CUGNumbers"]).StartsWith("T13"));
            // Function and Department come back with each word capitalised.
            Assert.Equal("Duty Nurse", (string)cug["Function"]);
            Assert.Equal("Icu", (string)cug["Department"]);

            // No blocked short code is seeded, so both rows are expected back, ordered by code.
            var codes = Site.Get("api/License/GetShortCode").Where(c => ((string)c["ShortCode"]).StartsWith("T13")).OrderBy(c => (string)c["ShortCode"]).ToList();
            Assert.Equal(new[] { "Duty Doctor", "Driver" }, codes.Select(c => (string)c["Designation"]));
            Assert.Equal("98404", (string)codes[1]["MobileNo"]);
        }
    }
}
