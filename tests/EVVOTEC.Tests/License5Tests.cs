/*
 * Tests four groups of api/License routes: a handover draft that is inserted and then updated per
 * encounter, the ward-wide handover status change, complaint file attachments, patient and doctor
 * lookups for the mobile app, and a route that stores a mobile number. Each test clears and
 * reseeds its own rows, then checks both the reply fields and the stored rows.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.HandoverDummyData.cs: the handover draft and ward status, complaint attachments,
    // the patient mobile app's lookups and the mobile-number test route. Seeded values start with T19H.
    public class License5Tests
    {
        [Fact]
        public void Handover_draft_save_read_and_ward_status()
        {
            // Ward A has E1 and E2 with status 1 and E3 with status 0; Ward B has E4 with status
            // 1.
            Site.Sql("delete from doctors_handingover.patient_details_dummy where EncounterNo like 'T19H%'; delete from doctors_handingover.patient_details where UHID like 'T19H%';" +
                     "insert into doctors_handingover.patient_details (UHID,EncounterNo,Ward,Status) values ('T19H-1','T19H-E1','T19H Ward A','1'),('T19H-2','T19H-E2','T19H Ward A','1'),('T19H-3','T19H-E3','T19H Ward A','0'),('T19H-4','T19H-E4','T19H Ward B','1')");
            var draft = new { EncounterNo = "T19H-E9", UHID = "T19H-9", Patient_Name = "Anu", Age = "40/F", Ward = "T19H Ward A / 101", DOA = "01/02/2031", DoctorName = "Dr A",
                Department = "Medicine", Clinical_Presentation = "fever", Primary_Diagnosis = "dengue", Medical_Surgery_History = "none", Past_Medications = "none",
                Pending_Investigations = "CBC", Handing_Over_To_Doctor_ID = "D2", Handing_Over_To = "Dr B", Registered_By = "T19H nurse", Handing_Over_Time = "2031-02-04 20:00" };
            var first = Site.Post("api/License/Insert_Handing_Over_Data_Dummy", draft);
            // The first save for an encounter inserts the draft, with a status of 1 and a count of
            // 1.
            Assert.Equal((1, 1), ((int)first["ReturnStatus"], (int)first["Dummy_Count"]));
            // the second save updates the draft and counts it (that branch reports no ReturnStatus)
            var second = Site.Post("api/License/Insert_Handing_Over_Data_Dummy", new { EncounterNo = "T19H-E9", Clinical_Presentation = "fever, rash", Primary_Diagnosis = "dengue",
                Past_Medications = "paracetamol", Pending_Investigations = "platelets" });
            Assert.Equal((0, 2), ((int)second["ReturnStatus"], (int)second["Dummy_Count"]));
            // The count is per encounter and includes both saves.
            Assert.Equal(2, (int)Site.Post("api/License/Get_Dummy_Data_Count", new { EncounterNo = "T19H-E9" })["Dummy_Count"]);
            // An unknown encounter counts 0 rather than failing.
            Assert.Equal(0, (int)Site.Post("api/License/Get_Dummy_Data_Count", new { EncounterNo = "T19H-none" })["Dummy_Count"]);

            var read = Site.Post("api/License/Get_Particular_Patient_List_for_Handing_Over_for_Dummy_Data", new { EncounterNo = "T19H-E9" });
            // The read merges both saves: identity fields from the first and the clinical fields
            // changed by the second.
            Assert.Equal(("T19H-9", "Anu", "01/02/2031", "Dr A", "fever, rash", "paracetamol", "platelets"), ((string)read["UHID"], (string)read["Patient_Name"], (string)read["DOA"],
                (string)read["DoctorName"], (string)read["Clinical_Presentation"], (string)read["Past_Medications"], (string)read["Pending_Investigations"]));
            // A field left out of the second save keeps its first value.
            Assert.Equal("none", Site.Query("select Medical_Surgery_History from doctors_handingover.patient_details_dummy where EncounterNo='T19H-E9'").Rows[0][0]);

            // the ward's handed-over patients go to the taking-over doctor
            Site.Post("api/License/Update_Handing_Over_Status", new { Ward = "T19H Ward A", Handing_Over_To_Doctor_ID = "D7", Handing_Over_To = "Dr G" });
            var rows = Site.Query("select EncounterNo,Status,Handing_Over_To from doctors_handingover.patient_details where UHID like 'T19H%' order by EncounterNo").Rows.Cast<System.Data.DataRow>();
            // Only Ward A rows with status 1 move to status 2 under Dr G; E3 (status 0) and Ward
            // B's E4 stay unchanged, with a blank Handing_Over_To.
            Assert.Equal(new[] { "T19H-E1 2 Dr G", "T19H-E2 2 Dr G", "T19H-E3 0 ", "T19H-E4 1 " }, rows.Select(r => r[0] + " " + r[1] + " " + r[2]));
        }

        [Fact]
        public void Helpdesk_complaint_attachments()
        {
            Site.Sql("delete from helpdesk_it.complaint_path where Complaint_ID like 'T19H%'");
            // The second file has no Complaint_ID and is stored under the first file's id.
            Site.Post("api/License/Insert_Complaint_Upload_Details", new object[] {
                new { Complaint_ID = "T19H-C1", Original_Filename = "screen.png", FilePath = "uploads/a1.png", Uploaded_By = "T19H user" },
                new { Original_Filename = "log.txt", FilePath = "uploads/a2.txt", Uploaded_By = "T19H user" } });
            var files = Site.Post("api/License/Get_Complaint_Upload_Reports", new { Complaint_ID = "T19H-C1" });
            Assert.Equal(new[] { "log.txt uploads/a2.txt", "screen.png uploads/a1.png" }, files.Select(f => f["Original_Filename"] + " " + f["FilePath"]).OrderBy(f => f));
            // Uploaded_Date is not sent, yet both rows have one.
            Assert.Equal(2, Site.Query("select * from helpdesk_it.complaint_path where Complaint_ID='T19H-C1' and Uploaded_By='T19H user' and Uploaded_Date is not null").Rows.Count);
            Assert.Empty(Site.Post("api/License/Get_Complaint_Upload_Reports", new { Complaint_ID = "T19H-none" }));
        }

        [Fact]
        public void Patient_mobile_app_lookups()
        {
            // P1 has two visits and shares its mobile number with P2, while P3 has another number;
            // in the doctor master, D2 Zeta and D1 Alpha are in department 1 and D3 Beta in
            // department 2.
            Site.Sql("delete from his.`patient visit` where UHID like 'T19H%'; delete from revenue_details.doctor_master where DoctorID like 'T19H%';" +
                     "insert into his.`patient visit` (UHID,PatientName,DOB,Gender,Age,`Mobile Number`,`Visit Date`) values ('T19H-P1','Anu','1990-04-05','f','41Y02M05D (adult)','9190000041','2031-01-01')," +
                     "('T19H-P1','Anu','1990-04-05','f','41Y02M05D (adult)','9190000041','2031-01-09'),('T19H-P2','Bala','1960-12-31','m','70 Y','9190000041','2031-01-02'),('T19H-P3','Chitra','1970-01-01','f','61 Y','9190000042','2031-01-02');" +
                     "insert into revenue_details.doctor_master (DoctorID,Name,DepartmentNo,DepartmentName) values ('T19H-D2','Dr Zeta','T19H-1','T19H Cardiology'),('T19H-D1','Dr Alpha','T19H-1','T19H Cardiology'),('T19H-D3','Dr Beta','T19H-2','T19H Neurology')");

            // P1 appears once despite its two visits.
            var pats = Site.Post("api/License/Get_Patient_Details_for_Mobile_Appication", new { Mobile_No = "9190000041" }).OrderBy(p => (string)p["UHID"]).ToList();
            // DOB is reformatted to dd-MM-yyyy, f and m become Female and Male, and "41Y02M05D
            // (adult)" loses its bracketed suffix while "70 Y" stays whole.
            Assert.Equal(new[] { "T19H-P1 Anu 05-04-1990 Female 41Y02M05D", "T19H-P2 Bala 31-12-1960 Male 70 Y" },
                pats.Select(p => p["UHID"] + " " + p["PatientName"] + " " + p["DOB"] + " " + p["Gender"] + " " + p["Age"]));
            Assert.Empty(Site.Post("api/License/Get_Patient_Details_for_Mobile_Appication", new { Mobile_No = "9190000049" }));

            var depts = Site.Post("api/License/Get_Department_List_Appoitment_Booking", new { }).Where(d => ((string)d["DepartmentNo"]).StartsWith("T19H"));
            // Departments come back once each, ordered by number, with their names.
            Assert.Equal(new[] { "T19H-1 T19H Cardiology", "T19H-2 T19H Neurology" }, depts.Select(d => d["DepartmentNo"] + " " + d["Department"]));
            var docs = Site.Post("api/License/Get_Doctor_List_for_Appointment_Booking", new { DepartmentNo = "T19H-1" });
            // Dr Alpha comes before Dr Zeta although Zeta was inserted first.
            Assert.Equal(new[] { "T19H-D1 Dr Alpha", "T19H-D2 Dr Zeta" }, docs.Select(d => d["DoctorID"] + " " + d["Name"]));
        }

        [Fact]
        public void Store_a_mobile_number()
        {
            Site.Sql("delete from test1.data_test where Mobile_No like 'T19H%'");
            // The reply echoes the stored number.
            Assert.Equal("T19H-901", (string)Site.Post("api/License/Mobile_No_Add", new { MobileNo = "T19H-901" })["MobileNo"]);
            Site.Post("api/License/Mobile_No_Add", new { MobileNo = "T19H-902" });
            Assert.Equal(new[] { "T19H-901", "T19H-902" }, Site.Query("select Mobile_No from test1.data_test where Mobile_No like 'T19H%' order by Mobile_No").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
        }
    }
}
