using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.InterpreterListManagement.cs: ward reference details, doctor directory, interpreter list maintenance, the WiFi SMS
    // feed, the incident mail list and the appointment-time copy. Every seeded value starts with T16.
    public class EvvotecLicense5Tests
    {
        static JToken[] Mine(JToken list, string field) { return list.Where(r => ((string)r[field] ?? "").StartsWith("T16")).OrderBy(r => (string)r[field]).ToArray(); }

        [Fact]
        public void Ward_patient_reference_details()
        {
            Site.Sql("delete from his_db.ward_information_new where uhid like 'T16%'; delete from his_db.ward_information_reference_details where uhid like 'T16%';" +
                     "insert into his_db.ward_information_new (Encounter_No,uhid,patientname,room,ward,doa,doctor) values ('T16-N1','T16-P1','Anu','1001','B TYPE  10TH NORTH','01-Jan-2024','Dr A'),('T16-N2','T16-P2','Bala','1002','B TYPE  10TH NORTH','02-Jan-2024','Dr B'),('T16-N3','T16-P3','Chitra','501','A TYPE 5TH','03-Jan-2024','Dr C');");
            var r = Site.Post("api/License/Insert_Reference_Details", new { UHID = "T16-P2", Encounter_No = "T16-N2", Reference_Details = "Friend of Dr X" });
            Assert.Equal(1, (int)r["ReturnStatus"]);

            var list = Mine(Site.Get("api/License/Reference_Names_Details"), "UHID");
            Assert.Equal(new[] { "T16-P1", "T16-P2" }, list.Select(p => (string)p["UHID"]));
            Assert.Equal(new[] { "T16-N2", "Bala", "1002", "02-Jan-2024", "Dr B", "Friend of Dr X" }, new[] { "Encounter_No", "Patient_Name", "Room", "DOA", "Doctor", "Reference_Details" }.Select(f => (string)list[1][f]));
            Assert.Equal("", (string)list[0]["Reference_Details"]);
        }

        [Fact]
        public void Doctor_directory_by_specialty()
        {
            Site.Sql("delete from his_db.doctor_master where MGMID like 'T16%';" +
                     "insert into his_db.doctor_master (Specialty,MGMID,Name,Mobile) values ('T16 Cardiology','T16-M1','Dr Arun','701'),('T16 Cardiology','T16-M2','Dr Beena','702'),('T16 Neurology','T16-M3','Dr Chandra','703');");
            var specialties = Site.Get("api/License/Get_Doctor_Departemnt_Details").Select(d => (string)d["Department"]).ToList();
            Assert.Contains("T16 Cardiology", specialties);
            Assert.Single(specialties, "T16 Neurology");

            var doctors = Mine(Site.Post("api/License/Get_Doctor_Details", new { Department = "T16 Cardiology" }), "DoctorID");
            Assert.Equal(new[] { "Dr Arun", "Dr Beena" }, doctors.Select(d => (string)d["DoctorName"]));
            Assert.Equal("702", (string)doctors[1]["MobileNo"]);
            // the single-doctor route runs the same specialty query
            Assert.Equal(new[] { "T16-M3" }, Site.Post("api/License/Get_Single_Doctor_Details", new { Department = "T16 Neurology" }).Select(d => (string)d["DoctorID"]));
        }

        [Fact]
        public void Interpreter_list_maintenance()
        {
            Site.Sql("delete from his_db.interpreter_list where `Employee Name` like 'T16%'; delete from his_db.language_details where Language like 'T16%'; delete from helpdesk_it.userdetails_complaint where Username like 'T16%';" +
                     "insert into his_db.language_details (Language,blocked) values ('T16 Tamil',0),('T16 Latin',1);" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Department) values ('T16u1','T16 Radiology'),('T16u2','T16 Radiology');");
            Assert.Single(Site.Get("api/License/Get_Depatment_List_for_Interpreter_List"), d => (string)d["Department"] == "T16 Radiology");
            Assert.Equal(new[] { "T16 Tamil" }, Mine(Site.Get("api/License/Get_Language_List_for_Interpreter_List"), "Language").Select(l => (string)l["Language"]));

            Site.Post("api/License/Insert_Interpreter_List", new { Employee_Name = "T16 Devi", Department = "Nursing", ContactNo = "811", Language = "T16 Tamil", Type = "Internal", Registered_By = "T16 Admin" });
            Site.Post("api/License/Insert_Interpreter_List", new { Employee_Name = "T16 Emil", Department = "Billing", ContactNo = "812", Language = "German", Type = "External", Registered_By = "T16 Admin" });
            string id = Site.Query("select id from his_db.interpreter_list where `Employee Name`='T16 Devi'").Rows[0][0].ToString();
            var one = Site.Post("api/License/Get_InterPreter_Particular_List", new { id }).Single();
            Assert.Equal(new[] { "T16 Devi", "Nursing", "811", "T16 Tamil", "Internal" }, new[] { "Employee_Name", "Department", "ContactNo", "Language", "Type" }.Select(f => (string)one[f]));

            Site.Post("api/License/Update_Interpreter_List", new { id, Employee_Name = "T16 Devi R", Department = "ICU", ContactNo = "821", Language = "T16 Tamil", Type = "Internal", Reason = "moved", Registered_By = "T16 Admin2" });
            var row = Site.Query("select `Employee Name`,Department,`Phone No`,Remarks,Registered_By,Inactive from his_db.interpreter_list where id=@p0", id).Rows[0];
            Assert.Equal(new object[] { "T16 Devi R", "ICU", "821", "moved", "T16 Admin2", 0 }, row.ItemArray);

            Site.Post("api/License/Disable_Interpreter_List", new { id, Reason = "left", Registered_By = "T16 Admin3" });
            Assert.Equal(new[] { "T16 Emil" }, Mine(Site.Get("api/License/Get_InterPreter_List"), "Employee_Name").Select(i => (string)i["Employee_Name"]));
            Assert.Equal("left", Site.Query("select Remarks from his_db.interpreter_list where id=@p0 and Inactive=1", id).Rows[0][0]);
        }

        [Fact]
        public void Admitted_patient_wifi_sms_feed()
        {
            Site.Sql("delete from his.`discharged patient list` where UHID like 'T16%'; delete from his.`inpatient expenses` where UHID like 'T16%'; delete from his_db.`discharged patient list_for_wifi_service` where UHID like 'T16%';" +
                     "insert into his.`discharged patient list` (`Admission Date`,UHID,EncounterNo,`Patient Name`,`Admitting Ward type`,`Admitting doctor`,Department,country) values " +
                     "(now(),'T16-W1','T16-WE1','Wasim','Ward 4','Dr A','Cardiology','India'),(now(),'T16-W2','T16-WE2','Xavier','ICU','Dr B','Neurology','Oman'),(now() - interval 1 day,'T16-W3','T16-WE3','Yamini','ICU','Dr B','Neurology','India');" +
                     "insert into his.`inpatient expenses` (UHID,phoneno) values ('T16-W1','9000000001');");
            Assert.Equal(1, (int)Site.Get("api/License/Get_InPatient_Details_for_Wifi")["ReturnStatus"]);
            var copied = Site.Query("select UHID,MobileNo,`Admitting Ward type`,country,isSMSSent from his_db.`discharged patient list_for_wifi_service` where UHID like 'T16%' order by UHID");
            Assert.Equal(new object[] { "T16-W1", "9000000001", "Ward 4", "India", "0" }, copied.Rows[0].ItemArray);
            Assert.Equal(2, copied.Rows.Count);
            // encounters already copied are skipped
            Assert.Equal(0, (int)Site.Get("api/License/Get_InPatient_Details_for_Wifi")["ReturnStatus"]);
            Assert.Equal(2, Site.Query("select * from his_db.`discharged patient list_for_wifi_service` where UHID like 'T16%'").Rows.Count);

            var sms = Mine(Site.Get("api/License/Get_MobileNo_for_Wifi"), "UHID");
            Assert.Equal(new[] { "Wasim", "Xavier" }, sms.Select(p => (string)p["Patient_Name"]));
            Assert.Equal("9000000001", (string)sms[0]["Mobile"]);
            Assert.Empty(Mine(Site.Get("api/License/Get_MobileNo_for_Wifi"), "UHID"));
            Assert.Equal(2, Site.Query("select * from his_db.`discharged patient list_for_wifi_service` where UHID like 'T16%' and isSMSSent='1' and SMS_Sent_Time<>''").Rows.Count);
        }

        [Fact]
        public void Incident_sub_department_mail_list()
        {
            Site.Sql("delete from incident.mail_list where Department like 'T16%';" +
                     "insert into incident.mail_list (Department,SubDepartment,Mail_ID) values ('T16 Nursing','ICU','icu@hospital.example'),('T16 Nursing','Wards','wards@hospital.example');");
            var list = Mine(Site.Get("api/License/Get_Sub_Dept_Info"), "Department").OrderBy(m => (string)m["SubDepartment"]).ToArray();
            Assert.Equal(new[] { "ICU", "Wards" }, list.Select(m => (string)m["SubDepartment"]));
            Assert.Equal("wards@hospital.example", (string)list[1]["MailID"]);
        }

        [Fact]
        public void Copy_todays_slot_times_into_the_op_revenue_report()
        {
            Site.Sql("delete from qms.his_appointment_list_call_center where UHID like 'T16-U%'; delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T16-U%';" +
                     "insert into qms.his_appointment_list_call_center (UHID,`APP DATE`,`SLOT TIME`,`CONSULTANT NAME`,`APPIONTMENT STATUS`) values ('T16-U1',curdate(),'11:45','T16 Dr A','BOOKED'),('T16-U2',curdate(),'12:00','T16 Dr A','CANCELLED'),('T16-U3',curdate() - interval 1 day,'09:00','T16 Dr A','BOOKED');" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,DOCTOR,CURRENTDATE) values ('T16-U1','T16 Dr A',curdate()),('T16-U1','T16 Dr B',curdate()),('T16-U2','T16 Dr A',curdate()),('T16-U3','T16 Dr A',curdate());");
            Assert.Empty(Site.Get("api/License/Update_Appointment_No_New"));
            var rows = Site.Query("select concat(UHID,'/',DOCTOR,'=',ifnull(APPOINTMENTTIME,'-')) from qms.his_revenue_daily_revenue_op_report where UHID like 'T16-U%' order by UHID,DOCTOR");
            Assert.Equal(new object[] { "T16-U1/T16 Dr A=11:45", "T16-U1/T16 Dr B=-", "T16-U2/T16 Dr A=-", "T16-U3/T16 Dr A=-" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
        }
    }
}
