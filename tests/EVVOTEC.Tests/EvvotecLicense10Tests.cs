/*
 * Drives the doctors' leave, leave-form login and reminder-list endpoints of the License API:
 * tests seed rows with raw SQL, post to the routes, then read the rows or the captured mails back.
 * Requisition creates a pending requisition and returns its id, and Row reads chosen columns for
 * that id, so each check looks only at rows the test created. Many routes come as a plain and a
 * _72_Server pair. The tests run both to show where they agree and where they differ, for example
 * which one sends mail or which table a pick-list reads.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.DoctorsLeaveApprovals.cs: doctors' leave acknowledgements and approvals (with their mails), the leave form's
    // login and pick-lists, and the WhatsApp reminder list. Every seeded value starts with T16.
    public class EvvotecLicense10Tests
    {
        /// <summary>
        /// Inserts one requisition with Status '0' and the given email, which may be null. The
        /// insert and last_insert_id() go in one query, so the id read back is the one this insert
        /// produced, returned as a string.
        /// </summary>
        static string Requisition(string email)
        {
            return Site.Query("insert into his_db.doctors_leave_requisition (From_Date,To_Date,Reason,Registered_Time,Email_ID,Status) values ('1990-05-01','1990-05-02','T16 leave','1990-04-20',@p0,'0'); select last_insert_id()", email).Rows[0][0].ToString();
        }

        /// <summary>
        /// Returns one requisition's columns as object[]. The columns text is spliced into the SQL,
        /// so callers can pass expressions such as `x is not null`, which the assertions expect as
        /// 1.
        /// </summary>
        static object[] Row(string id, string columns)
        {
            return Site.Query("select " + columns + " from his_db.doctors_leave_requisition where id=@p0", id).Rows[0].ItemArray;
        }

        [Fact]
        public void Doctors_leave_OP_IP_cover_acknowledgement()
        {
            // Clearing by Reason first leaves a and b as the only T16 requisitions, so later
            // checks cannot pick up rows from an earlier run.
            Site.Sql("delete from his_db.doctors_leave_requisition where Reason like 'T16%'");
            string a = Requisition(null), b = Requisition(null);
            // The combined route fills both acknowledgers and stamps both times on a. Row b still
            // being null shows the update is keyed by id.
            Assert.Equal(1, (int)Site.Post("api/License/Update_OPIP_Acknowledgement", new { id = a, OP_Acknowledged_By = "T16 Dr OP", IP_Acknowledged_By = "T16 Dr IP" })["ReturnStatus"]);
            Assert.Equal(new object[] { "T16 Dr OP", "T16 Dr IP", 1, 1 }, Row(a, "OP_Acknowledged_By,IP_Acknowledged_By,OP_Acknowledged_Time is not null,IP_Acknowledged_Time is not null"));
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value }, Row(b, "OP_Acknowledged_By,IP_Acknowledged_By"));

            // Row b is filled one side at a time, by the OP route's _72_Server variant and the
            // plain IP route, and both sides end up set.
            Assert.Equal(1, (int)Site.Post("api/License/Update_OP_Acknowledgement_72_Server", new { id = b, OP_Acknowledged_By = "T16 Dr OP2" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/License/Update_IP_Acknowledgement", new { id = b, IP_Acknowledged_By = "T16 Dr IP2" })["ReturnStatus"]);
            Assert.Equal(new object[] { "T16 Dr OP2", "T16 Dr IP2", 1 }, Row(b, "OP_Acknowledged_By,IP_Acknowledged_By,IP_Acknowledged_Time is not null"));
            // Rewriting only IP on a leaves its earlier OP value, so single-side routes do not
            // touch the other side.
            Site.Post("api/License/Update_IP_Acknowledgement_72_Server", new { id = a, IP_Acknowledged_By = "T16 Dr IP3" });
            Assert.Equal(new object[] { "T16 Dr OP", "T16 Dr IP3" }, Row(a, "OP_Acknowledged_By,IP_Acknowledged_By"));
        }

        [Fact]
        public void Doctors_leave_DMS_and_HR_approval_with_email()
        {
            Site.Sql("delete from his_db.doctors_leave_requisition where Reason like 'T16%'");
            string a = Requisition("t16.one@hospital.example"), b = Requisition("t16.two@hospital.example");
            const string TestSubject = "Subject: Test Message - Time Off / Academic Leave Requisition Apprval Status";
            // The mailbox is counted before and after by subject, because mails from earlier runs
            // may already match. Only the difference is asserted.
            int before = Site.Mails(TestSubject).Count;

            // the approval on the .94 server mails nobody; the 72 server's mails the fixed approver
            Assert.Equal(1, (int)Site.Post("api/License/Update_DMS_Approval_Status", new { id = a, DMS_Acknowledged_By = "T16 DMS" })["ReturnStatus"]);
            // DMS approval moves Status from '0' to '1' and stamps the DMS time. The same route
            // mails no one.
            Assert.Equal(new object[] { "T16 DMS", "1", 1 }, Row(a, "DMS_Acknowledged_By,Status,DMS_Acknowledged_Time is not null"));
            Assert.Equal(before, Site.Mails(TestSubject).Count);
            Assert.Equal(1, (int)Site.Post("api/License/Update_DMS_Approval_Status_72_Server", new { id = b, DMS_Acknowledged_By = "T16 DMS2" })["ReturnStatus"]);
            Assert.Equal(new object[] { "T16 DMS2", "1" }, Row(b, "DMS_Acknowledged_By,Status"));
            var approver = Site.Mails(TestSubject);
            // Exactly one new mail is sent, and it goes to the fixed approver address rather than
            // to b's own Email_ID.
            Assert.Equal(before + 1, approver.Count);
            Assert.Contains(approver, m => m.Contains("\nTo: leave.approver@hospital.example") && m.Contains("Doctor's Time Off / Academic Leave Requisition Approval is waiting"));

            // HR approval mails the requester at the requisition's Email_ID; the approver's name comes in DMS_Acknowledged_By
            foreach (var hr in new[] { new { Route = "Update_HR_Approval_Status", Id = a, To = "t16.one@hospital.example" }, new { Route = "Update_HR_Approval_Status_72_Server", Id = b, To = "t16.two@hospital.example" } })
            {
                // A fresh GUID in the doctor's name makes the greeting unique, so Single() finds
                // only the mail this request produced, even across reruns.
                string doctor = "T16 Dr " + Guid.NewGuid().ToString("N");
                // The HR routes take the approver's name in DMS_Acknowledged_By, store it in
                // HR_Acknowledged_By, and move Status to '2'.
                var r = Site.Post("api/License/" + hr.Route, new { id = hr.Id, DMS_Acknowledged_By = "T16 HR", DoctorName = doctor });
                Assert.Equal(1, (int)r["ReturnStatus"]);
                // Both routes return the requisition's Email_ID, and the mail goes to that
                // address.
                Assert.Equal(hr.To, (string)r["Email_ID"]);
                Assert.Equal(new object[] { "T16 HR", "2", 1 }, Row(hr.Id, "HR_Acknowledged_By,Status,HR_Acknowledged_Time is not null"));
                string mail = Site.Mails("Dear " + doctor + ",").Single();
                Assert.Contains("\nTo: " + hr.To, mail);
                // The recipient is checked in both the To header and the X-RcptTo line of the
                // captured mail.
                Assert.Contains("X-RcptTo: " + hr.To, mail);
                Assert.Contains("Subject: Time Off / Academic Leave Requisition Apprval Status", mail);
                Assert.Contains("Your Time Off / Academic Leave Requisition Approval is Completed.", mail);
            }
        }

        [Fact]
        public void Leave_form_login_and_password()
        {
            // T16mo has Blocked '1' and adminpriority '1'. T16lal is unblocked and carries a
            // department, mail and Head_EmpNo, which login returns.
            Site.Sql("delete from his_db.userdetails_doctor_leave_request where Username like 'T16%';" +
                     "insert into his_db.userdetails_doctor_leave_request (empno,empname,Username,Password,Blocked,Department,Mail_ID,adminpriority,Head_EmpNo) values " +
                     "('T16-L1','T16 Dr Lal','T16lal','pw1','0','Cardiology','lal@hospital.example','0','T16-H1'),('T16-L2','T16 Dr Mo','T16mo','pw2','1','Neurology','mo@hospital.example','1','T16-H2');");
            var ok = Site.Post("api/License/LoginCheckfor_Leave_requisition_72_Server", new { UserName = "T16lal", Password = "pw1" });
            Assert.Equal(new[] { "1", "T16 Dr Lal", "Cardiology", "lal@hospital.example", "0", "T16-H1" }, new[] { "ReturnStatus", "EmpName", "Department", "Email_ID", "AdminPriority", "Head_EmpNo" }.Select(f => (string)ok[f]));
            // The first attempt has the wrong password. The second has T16mo's correct password
            // but is still refused, because that user is blocked.
            foreach (var wrong in new[] { new { UserName = "T16lal", Password = "pw2" }, new { UserName = "T16mo", Password = "pw2" } })
                Assert.Equal("Invalid Login", (string)Site.Post("api/License/LoginCheckfor_Leave_requisition_72_Server", wrong)["ReturnMessage"]);

            var changed = Site.Post("api/License/ChangePasswordDetails_for_Doctors_Leave_Form", new { UserName = "T16lal", newpassword = "pw3" });
            Assert.Equal(new[] { "1", "Password Changed Successfully" }, new[] { "ReturnStatus", "ReturnMessage" }.Select(f => (string)changed[f]));
            // After the change, logging in with the new password succeeds.
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheckfor_Leave_requisition_72_Server", new { UserName = "T16lal", Password = "pw3" })["ReturnStatus"]);
            Site.Post("api/License/ChangePasswordDetails_for_Doctors_Leave_Form_72_Server", new { UserName = "T16mo", newpassword = "pw4" });
            // The _72_Server change writes to the same table. Ordering by Username gives T16lal
            // then T16mo, matching pw3 and pw4.
            Assert.Equal(new object[] { "pw3", "pw4" }, Site.Query("select Password from his_db.userdetails_doctor_leave_request where Username like 'T16%' order by Username").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void Leave_form_doctor_pick_lists()
        {
            // doctor_master is seeded with a duplicate Dr Rao row, an inactive Dr Tom, and Dr Uma
            // under location_id '12', while the rest use '90'.
            Site.Sql("delete from his_db.userdetails_doctor_leave_request where Username like 'T16%'; delete from his_db.doctor_master where MGMID like 'T16%';" +
                     "insert into his_db.userdetails_doctor_leave_request (empno,empname,Username,MobileNo) values ('T16-P1','Dr Pai','T16pai','601'),('T16-P2','Dr Qadir','T16qadir','602');" +
                     "insert into his_db.doctor_master (Name,MGMID,Mobile,`Active/Inactive`,location_id) values ('Dr Rao','T16-Q1','611','active','90'),('Dr Rao','T16-Q1','611','active','90'),('Dr Sen','T16-Q2','612','active','90'),('Dr Tom','T16-Q3','613','inactive','90'),('Dr Uma','T16-Q4','614','active','12');");
            var users = Site.Get("api/License/Get_Doctor_Master_Details_for_Leave_Form").Where(d => ((string)d["MGMID"]).StartsWith("T16")).ToArray();
            // The plain route lists leave-form users, with empno returned as MGMID and joined to
            // the name as "MGMID - name".
            Assert.Equal(new[] { "T16-P1 - Dr Pai", "T16-P2 - Dr Qadir" }, users.Select(d => (string)d["DoctorName_With_MGMID"]).OrderBy(n => n));
            var doctors = Site.Get("api/License/Get_Doctor_Master_Details_for_Leave_Form_72_Server").Where(d => ((string)d["MGMID"]).StartsWith("T16")).ToArray();
            // The _72_Server route reads doctor_master instead. The duplicate Rao rows collapse to
            // one entry, and Tom (inactive) and Uma (location 12) are left out.
            Assert.Equal(new[] { "T16-Q1 - Dr Rao", "T16-Q2 - Dr Sen" }, doctors.Select(d => (string)d["DoctorName_With_MGMID"]).OrderBy(n => n));

            var mobile = Site.Post("api/License/Get_Doctor_Mobile_No", new { MGMID = "T16-P2" }).Single();
            // The plain lookup matches empno and returns the bare MGMID.
            Assert.Equal(new[] { "Dr Qadir", "602", "T16-P2" }, new[] { "DoctorName", "MobileNo", "MGMID" }.Select(f => (string)mobile[f]));
            var mobile72 = Site.Post("api/License/Get_Doctor_Mobile_No_72_Server", new { MGMID = "T16-Q2" }).Single();
            // The _72_Server lookup returns the joined "MGMID - name" string in place of the bare
            // MGMID.
            Assert.Equal(new[] { "Dr Sen", "612", "T16-Q2 - Dr Sen" }, new[] { "DoctorName", "MobileNo", "DoctorName_With_MGMID" }.Select(f => (string)mobile72[f]));
            // A doctor who is inactive gets an empty list, not an error.
            Assert.Empty(Site.Post("api/License/Get_Doctor_Mobile_No_72_Server", new { MGMID = "T16-Q3" }));
        }

        [Fact]
        public void WhatsApp_next_day_appointment_reminder_list()
        {
            // Only Anil and Babu are booked for the next day and not yet sent. Cyril is cancelled,
            // Dinu already has WhatsApp_Status 1, and Esha is booked for today.
            Site.Sql("delete from qms.his_appointment_list_for_varam_sms where `PATIENT NAME` like 'T16%';" +
                     "insert into qms.his_appointment_list_for_varam_sms (`APP DATE`,`APP DATE1`,`SLOT TIME`,`PATIENT NAME`,`CONSULTANT NAME`,`MOBILE NO`,`APPIONTMENT STATUS`,WhatsApp_Status) values " +
                     "(curdate() + interval 1 day,'tomorrow','10:00','T16 Anil','Dr A','501','BOOKED',0),(curdate() + interval 1 day,'tomorrow','11:00','T16 Babu','Dr B','502','BOOKED',0)," +
                     "(curdate() + interval 1 day,'tomorrow','12:00','T16 Cyril','Dr A','503','CANCELLED',0),(curdate() + interval 1 day,'tomorrow','13:00','T16 Dinu','Dr A','504','BOOKED',1),(curdate(),'today','10:00','T16 Esha','Dr A','505','BOOKED',0);");
            var list = Site.Post("api/License/Get_Patient_List_for_Whatsapp_Appointment_SMS", new { }).Where(p => ((string)p["PatientName"]).StartsWith("T16")).OrderBy(p => (string)p["PatientName"]).ToArray();
            Assert.Equal(new[] { "T16 Anil", "T16 Babu" }, list.Select(p => (string)p["PatientName"]));
            // AppointmentDate is the APP DATE1 text and the slot time joined by a space.
            Assert.Equal(new[] { "Dr B", "tomorrow 11:00", "502" }, new[] { "DoctorName", "AppointmentDate", "MobileNo" }.Select(f => (string)list[1][f]));
            // Each listed row carries a non-empty id.
            Assert.NotEqual("", (string)list[0]["id"]);
        }
    }
}
