using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.CallCenterPatientLists.cs: call-centre appointments, the international-registration and transplant SMS worklists,
    // interpreter and formulary lookups, the ward info app. Every seeded value starts with T16.
    public class EvvotecLicense4Tests
    {
        static JToken[] Mine(JToken list, string field, string prefix = "T16") { return list.Where(r => ((string)r[field] ?? "").StartsWith(prefix)).ToArray(); }

        [Fact]
        public void Call_centre_todays_appointments_and_whether_billed()
        {
            const string Appt = " (UHID,`APP DATE`,`SLOT TIME`,`PATIENT NAME`,AGE,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,`APPIONTMENT STATUS`) values ";
            Site.Sql("delete from qms.his_appointment_list where UHID like 'T16-C%'; delete from qms.his_appointment_list_call_center where UHID like 'T16-C%';" +
                     "delete from qms.his_revenue_daily_revenue_op_report where UHID like 'T16-C%'; delete from qms.his_revenue_daily_revenue_op_report_call_center where UHID like 'T16-C%';" +
                     "insert into qms.his_appointment_list" + Appt + "('T16-C1',curdate(),'10:30','Anu','40','T16 Dr A','Cardio','901','BOOKED'),('T16-C2',curdate(),'09:15','Bala','50','T16 Dr A','Cardio','902','BOOKED'),('T16-C3',curdate(),'08:00','Chitra','30','T16 Dr A','Cardio','903','CANCELLED');" +
                     "insert into qms.his_revenue_daily_revenue_op_report (UHID,DOCTOR,CURRENTDATE,`BILL TIME`) values ('T16-C1','T16 Dr A',curdate(),'10:41');" +
                     "insert into qms.his_appointment_list_call_center" + Appt + "('T16-C1',curdate(),'10:30','Anu','40','T16 Dr A','Cardio','901','BOOKED'),('T16-C2',curdate(),'09:15','Bala','50','T16 Dr B','Neuro','902','BOOKED'),('T16-C3',curdate(),'08:00','Chitra','30','T16 Dr A','Cardio','903','CANCELLED');" +
                     // billed twice for the same doctor and day
                     "insert into qms.his_revenue_daily_revenue_op_report_call_center (UHID,DOCTOR,CURRENTDATE,`BILL TIME`) values ('T16-C1','T16 Dr A',curdate(),'10:41'),('T16-C1','T16 Dr A',curdate(),'11:05');");

            var doctor = Site.Post("api/License/Get_Patient_Details_Call_Center", new { DoctorName = "T16 Dr A" });
            Assert.Equal(new[] { "T16-C2", "T16-C1" }, doctor.Select(p => (string)p["UHID"]));
            Assert.Equal(new[] { "", "10:41" }, doctor.Select(p => (string)p["BILL_TIME"]));
            Assert.Equal("09:15", (string)doctor[0]["AppointmentDateTime"]);

            var all = Mine(Site.Get("api/License/Get_Patient_Details_Call_Center_All"), "UHID", "T16-C");
            Assert.Equal(new[] { "T16-C2", "T16-C1" }, all.Select(p => (string)p["UHID"]));
            Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), (string)all[1]["AppointmentDate"]);
            Assert.Equal("11:05", (string)all[1]["BILL_TIME"]);
            Assert.Equal("T16 Dr B", (string)all[0]["DoctorName"]);

            var unpaid = Mine(Site.Get("api/License/Get_Patient_Details_Call_Center_All_Not_Paid"), "UHID", "T16-C");
            Assert.Equal("T16-C2", (string)unpaid.Single()["UHID"]);
            var paid = Mine(Site.Get("api/License/Get_Patient_Details_Call_Center_All_Paid"), "UHID", "T16-C");
            Assert.Equal("11:05", (string)paid.Single()["BILL_TIME"]);
        }

        [Fact]
        public void International_patients_registration_SMS_worklist()
        {
            Site.Sql("delete from his_db.`new registration report` where UHID like 'T16%'; delete from his_db.`patient visit` where UHID like 'T16%';" +
                     "insert into his_db.`new registration report` (UHID,`Patient Name`,`Registered Date`,Country,isSMSSent) values " +
                     "('T16-R1','Omar',concat(curdate(),' 14:05:00'),'Oman',0),('T16-R2','Devi',now(),'India',0),('T16-R3','Ali',now() - interval 1 day,'UAE',0),('T16-R4','Joy',concat(curdate(),' 09:30:00'),'Kenya',0);" +
                     "insert into his_db.`patient visit` (UHID,Careprovider) values ('T16-R1','T16 Dr V');");
            var list = Mine(Site.Get("api/License/Get_IPS_Registration_Details"), "UHID_Dummy").OrderBy(r => (string)r["UHID_Dummy"]).ToArray();
            Assert.Equal(new[] { "MGMNMT16-R1", "MGMNMT16-R4" }, list.Select(r => (string)r["UHID"]));
            Assert.Equal(new[] { "T16 Dr V", "-" }, list.Select(r => (string)r["DoctorName"]));
            Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), (string)list[0]["RegistredDate"]);
            Assert.Equal("02:05 PM", (string)list[0]["RegistredTime"]);

            // the update matches the raw UHID (UHID_Dummy); the prefixed one matches nothing
            Assert.Empty(Site.Post("api/License/Update_IPS_Registration_SMS_Sent_Details", new { UHID = "MGMNMT16-R4" }));
            Site.Post("api/License/Update_IPS_Registration_SMS_Sent_Details", new { UHID = "T16-R1" });
            Assert.Equal("T16-R4", (string)Mine(Site.Get("api/License/Get_IPS_Registration_Details"), "UHID_Dummy").Single()["UHID_Dummy"]);
            Assert.Equal(1, Convert.ToInt32(Site.Query("select isSMSSent from his_db.`new registration report` where UHID='T16-R1'").Rows[0][0]));
        }

        [Fact]
        public void Heart_lung_transplant_admissions_SMS_worklist()
        {
            Site.Sql("delete from his_db.`discharged patient list` where UHID like 'T16%';" +
                     "insert into his_db.`discharged patient list` (UHID,`Patient Name`,`Admitting Ward type`,`Bed/Room No`,EncounterNo,`Admitting doctor`,`Admission Date`,Department,isSMSSent) values " +
                     "('T16-H1','Hari','ICU','B-1','T16-E1','Dr K',now(),'The Institute Of Heart and Lung Transplant',0)," +
                     "('T16-H2','Gita','Ward 2','B-2','T16-E2','Dr. Sample Physician',now(),'Cardiology',0)," +
                     "('T16-H3','Ravi','Ward 3','B-3','T16-E3','Dr K',now(),'Orthopaedics',0)," +
                     "('T16-H4','Mani','ICU','B-4','T16-E4','Dr K',now() - interval 1 day,'The Institute Of Heart and Lung Transplant',0);");
            var list = Mine(Site.Get("api/License/Get_Admission_Details_Heart_Transplant"), "UHID_Dummy").OrderBy(r => (string)r["UHID_Dummy"]).ToArray();
            Assert.Equal(new[] { "T16-E1", "T16-E2" }, list.Select(r => (string)r["EncounterNo"]));
            Assert.Equal(new[] { "MGMNMT16-H1", "ICU", "B-1", "Dr K", "(MGMNMT16-H1)" }, new[] { "UHID", "Ward", "Bed", "DoctorName", "PatientName_Dummy" }.Select(f => (string)list[0][f]));

            Site.Post("api/License/Update_Admission_SMS_Sent_Details", new { EncounterNo = "T16-E1" });
            Assert.Equal("T16-E2", (string)Mine(Site.Get("api/License/Get_Admission_Details_Heart_Transplant"), "UHID_Dummy").Single()["EncounterNo"]);
        }

        [Fact]
        public void Interpreter_list_and_drug_formulary_lookups()
        {
            Site.Sql("delete from his_db.interpreter_list where `Employee Name` like 'T16%'; delete from his_db.drug_fomulary where `BRAND NAME` like 'T16%';" +
                     "insert into his_db.interpreter_list (`Employee Name`,Department,`Phone No`,Language,Type,Inactive) values ('T16 Ana','Nursing','801','Arabic','Internal',0),('T16 Ben','Billing','802','French','External',0),('T16 Cy','IT','803','Hindi','Internal',1);" +
                     "insert into his_db.drug_fomulary (CATEGORY,`BRAND NAME`,`GENERIC NAME`,STRENGTH,MANUFACTURER,`THERAPEUTIC CLASS`) values ('Tablet','T16 Paracip','Paracetamol','500 mg','Cipla','Analgesic'),('Syrup','T16 Azee','Azithromycin','200 mg','Cipla','Antibiotic');");
            var interpreters = Mine(Site.Get("api/License/Get_InterPreter_List"), "Employee_Name").OrderBy(i => (string)i["Employee_Name"]).ToArray();
            Assert.Equal(new[] { "T16 Ana", "T16 Ben" }, interpreters.Select(i => (string)i["Employee_Name"]));
            Assert.Equal(new[] { "Billing", "802", "French", "External" }, new[] { "Department", "ContactNo", "Language", "Type" }.Select(f => (string)interpreters[1][f]));

            var drugs = Mine(Site.Get("api/License/Get_Drug_Formulary"), "BRANDNAME").OrderBy(d => (string)d["BRANDNAME"]).ToArray();
            Assert.Equal(new[] { "T16 Azee", "T16 Paracip" }, drugs.Select(d => (string)d["BRANDNAME"]));
            Assert.Equal(new[] { "Tablet", "Paracetamol", "500 mg", "Cipla", "Analgesic" }, new[] { "CATEGORY", "GENERICNAME", "STRENGTH", "MANUFACTURER", "THERAPEUTICCLASS" }.Select(f => (string)drugs[1][f]));
        }

        [Fact]
        public void Ward_info_app_login_and_nurses_on_duty_update()
        {
            Site.Sql("delete from his_db.userdetails_wardinfo where Username like 'T16%'; delete from his_db.ward_info_nurses_name_updation where Location like 'T16%';" +
                     "insert into his_db.userdetails_wardinfo (empno,empname,Username,Password,department) values ('T16-E9','T16 Nila','T16nila','pw1','Nursing'),('T16-E8','T16 Mala','T16mala','pw8','ICU');" +
                     "insert into his_db.ward_info_nurses_name_updation (Location,Morning_Nurse) values ('T16-L1','old'),('T16-L2','old');");
            var ok = Site.Post("api/License/LoginCheck_Ward_Info", new { UserName = "T16nila", Password = "pw1" });
            Assert.Equal(new[] { "1", "T16 Nila", "Nursing" }, new[] { "ReturnStatus", "EmpName", "Department" }.Select(f => (string)ok[f]));
            var bad = Site.Post("api/License/LoginCheck_Ward_Info", new { UserName = "T16nila", Password = "pw8" });
            Assert.Equal(0, (int)bad["ReturnStatus"]);
            Assert.Equal("Invalid Login", (string)bad["ReturnMessage"]);
            Assert.Equal("T16 Mala", (string)Site.Post("api/License/Get_Ward_Info_User_Name", new { UserName = "T16-E8" })["EmpName"]);

            var changed = Site.Post("api/License/ChangePasswordDetails_Ward_Info", new { UserName = "T16nila", NewPassword = "pw2" });
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            Assert.Equal(1, (int)Site.Post("api/License/LoginCheck_Ward_Info", new { UserName = "T16nila", Password = "pw2" })["ReturnStatus"]);

            var nurses = Site.Post("api/License/Update_Morning_Nurses_Details", new { Location = "T16-L1", Morning_Nurse = "Asha", Evening_Nurse = "Bina", Night_Nurse = "Cara", Supervisor = "Dora", Incharge = "Eva", Secretary = "Fay" });
            Assert.Equal(1, (int)nurses["ReturnStatus"]);
            var rows = Site.Query("select Location,Morning_Nurse,Night_Nurse,Secretary from his_db.ward_info_nurses_name_updation where Location like 'T16%' order by Location");
            Assert.Equal(new object[] { "T16-L1", "Asha", "Cara", "Fay" }, rows.Rows[0].ItemArray);
            Assert.Equal("old", rows.Rows[1]["Morning_Nurse"]);
        }
    }
}
