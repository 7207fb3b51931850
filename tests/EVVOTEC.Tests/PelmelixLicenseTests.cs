/*
 * Checks the api/License training-return and tumor board routes by seeding tables under
 * hall_booking, his and his_db with T9 rows, calling the routes through the Site helper and
 * comparing the JSON rows that come back. Each test first deletes the T9 rows it owns, so a rerun
 * does not find its own earlier data, and it filters route results to T9 values because other rows
 * can share the database. The two tumor board tests use NewCase to register cases and MaxRid to
 * predict the Request_ID a new case should get. Several fields are joined with "|" so one
 * assertion shows them all when it fails.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.TumorBoardRegistration.cs: training returns reports and the tumor
    // board (HIS encounter and doctor lookups, registering a case with its documents, the case dashboard); every seeded value
    // starts with T9.
    public class PelmelixLicenseTests
    {
        /// <summary>
        /// Column prefix for the training rows; each appended tuple must give these 18 values in
        /// this order.
        /// </summary>
        const string Trainings = "insert into hall_booking.training_returns (From_Date,FromTime,To_Date,ToTime,Name_of_the_Training,Area_of_Training,Type_of_Training,Department,Training_hrs,No_of_participants,Emp_Type,Trainer_EmpID,Trainer_Name,Training_source,RegisteredBy,RegisteredDate,Training_Vendor_Name,Location) values ";
        /// <summary>
        /// Training_Return_ID is written as a literal here rather than taken from the inserted
        /// trainings, and the report routes match attendees by this literal value: 9101 ties two
        /// attendees to the BLS course and 9102 ties one to the Fire course.
        /// </summary>
        const string Attendees = "insert into hall_booking.employee_details (Training_Return_ID,From_Date,FromTime,To_Date,ToTime,Name_of_the_Training,Trainer_Name,Location,RegisteredBy,EmpID,EmpName,Assessment_Score,Assessment_Type) values ";

        /// <summary>
        /// Registers a case through the given route with a fixed body (age 55, male, lung, the T9
        /// oncologist), where EncounterNo is the UHID plus "-EN". It returns the Request_ID from
        /// the reply cast to string, so the cast throws if the route answers with another type.
        /// </summary>
        static string NewCase(string route, string uhid, string name)
        {
            return (string)Site.Post("api/License/" + route, new { EncounterNo = uhid + "-EN", UHID = uhid, Patient_Name = name, Primary_Consultant = "T9 Dr Onco", RegisteredBy = "T9 Coordinator", Age = "55", Gender = "Male", Tumor_Area = "Lung" })["Request_ID"];
        }

        /// <summary>
        /// A table with no rows makes max(RID) come back as DBNull, so the fallback 1000 leads the
        /// register test to expect case 1001. Otherwise the expected id is the current top RID plus
        /// one, whoever's row that is.
        /// </summary>
        static int MaxRid()
        {
            object max = Site.Query("select max(RID) from his_db.tumor_board_patient_details").Rows[0][0];
            return max == DBNull.Value ? 1000 : Convert.ToInt32(max);
        }

        [Fact]
        public void Training_returns_reports()
        {
            // Seeds three trainings (BLS and Fire at Campus A, the two-day ACLS course at Campus
            // B) and three attendees, none of them for ACLS.
            Site.Sql("delete from hall_booking.training_returns where RegisteredBy like 'T9%'; delete from hall_booking.employee_details where RegisteredBy like 'T9%';" + Trainings +
                     "('2031-05-02','10:00','2031-05-02','12:00','T9 BLS','Clinical','Internal','Nursing','2','2','Onroll','T9-TR','T9 Trainer','In-house','T9 Coordinator','2031-05-02 13:00','','T9 Campus A')," +
                     "('2031-05-03','09:00','2031-05-04','17:00','T9 ACLS','Clinical','External','ICU','16','10','Onroll','T9-TR','T9 Trainer','Vendor','T9 Coordinator','2031-05-04 18:00','T9 Vendor','T9 Campus B')," +
                     "('2031-06-01','09:00','2031-06-01','10:00','T9 Fire','Safety','Internal','All','1','30','Contract','T9-TR','T9 Trainer','In-house','T9 Coordinator','2031-06-01 11:00','','T9 Campus A');" + Attendees +
                     "('9101','2031-05-02','10:00','2031-05-02','12:00','T9 BLS','T9 Trainer','T9 Campus A','T9 Coordinator','T9-E1','T9 Kala','8','Written')," +
                     "('9101','2031-05-02','10:00','2031-05-02','12:00','T9 BLS','T9 Trainer','T9 Campus A','T9 Coordinator','T9-E2','T9 Mani','9','Written')," +
                     "('9102','2031-06-01','09:00','2031-06-01','10:00','T9 Fire','T9 Trainer','T9 Campus A','T9 Coordinator','T9-E3','T9 Nila','7','Oral')");
            // A May range returns one row per attendee. T9-E3 belongs to the June Fire course, so
            // only E1 and E2 are expected, sorted by EmpNo.
            var may = Site.Post("api/License/Get_Training_Returns", new { FromDate = "2031-05-01", ToDate = "2031-05-31" }).Where(r => ((string)r["EmpNo"]).StartsWith("T9")).OrderBy(r => (string)r["EmpNo"]).ToList();
            Assert.Equal(new[] { "T9-E1", "T9-E2" }, may.Select(r => (string)r["EmpNo"]));
            // The route joins From_Date and FromTime into dd/MM/yyyy HH:mm.
            Assert.Equal("02/05/2031 10:00", (string)may[0]["From_Date"]);
            Assert.Equal("02/05/2031 12:00", (string)may[0]["To_Date"]);
            // Score is the seeded Assessment_Score, renamed by the route.
            Assert.Equal("9101|T9 Kala|8|Written|T9 Campus A", may[0]["Training_Return_ID"] + "|" + may[0]["EmpName"] + "|" + may[0]["Score"] + "|" + may[0]["Assessment_Type"] + "|" + may[0]["Location"]);

            // No T9 filter is applied before Single, so any other attendee row with id 9102 would
            // make this fail.
            var one = Site.Post("api/License/Get_Training_Returns_for_Individuals", new { id = "9102" }).Single();
            Assert.Equal("T9-E3|T9 Nila|7|T9 Fire", one["EmpNo"] + "|" + one["EmpName"] + "|" + one["Score"] + "|" + one["Name_of_the_Training"]);

            // the dashboard lists trainings held wholly inside the dates at one location
            var dashboard = Site.Post("api/License/Get_Dashboard_Details", new { FromDate = "2031-05-01", ToDate = "2031-06-30", Location = "T9 Campus A" }).Where(r => ((string)r["Name_of_the_Training"]).StartsWith("T9")).ToList();
            // BLS and Fire both fall inside the range at Campus A, and ACLS is left out by its
            // location. The names are sorted because the route's order is not asserted.
            Assert.Equal(new[] { "T9 BLS", "T9 Fire" }, dashboard.Select(r => (string)r["Name_of_the_Training"]).OrderBy(n => n));
            // ACLS spans two days in May and is the only T9 training at Campus B, which Single
            // requires.
            var acls = Site.Post("api/License/Get_Dashboard_Details", new { FromDate = "2031-05-01", ToDate = "2031-05-31", Location = "T9 Campus B" }).Single(r => ((string)r["Name_of_the_Training"]).StartsWith("T9"));
            Assert.Equal("03/05/2031 09:00", (string)acls["From_Date"]);
            Assert.Equal("04/05/2031 17:00", (string)acls["To_Date"]);
            // The dashboard rows carry the training's hours, head count, type, vendor and source
            // as they were seeded.
            Assert.Equal("16|10|External|T9 Vendor|Vendor", acls["Training_hrs"] + "|" + acls["No_of_participants"] + "|" + acls["Type_of_Training"] + "|" + acls["Training_Vendor_Name"] + "|" + acls["Training_source"]);
        }

        [Fact]
        public void Tumor_board_encounter_and_doctor_lookup()
        {
            // Seeds visits for one patient (two at PELMELIX, one at MGMAD) and five doctor rows:
            // D1 twice under two oncology departments, D2 inactive, D3 in cardiology and D4 at
            // another location.
            Site.Sql("delete from his.`patient visit` where UHID like 'T9%'; delete from his.`doctor masters` where DoctorID like 'T9%';" +
                     "insert into his.`patient visit` (`Visit ID`,`Visit Date`,UHID,PatientName,Age,Gender,Locationame) values ('T9-V1','2031-01-05 10:00','T9-U1','T9 Ravi','55','Male','PELMELIX')," +
                     "('T9-V2','2031-02-07 11:00','T9-U1','T9 Ravi','55','Male','PELMELIX'),('T9-V3','2031-03-09 09:00','T9-U1','T9 Ravi','55','Male','MGMAD');" +
                     "insert into his.`doctor masters` (DoctorID,Name,DepartmentName,Locationame,`Active/Inactive`) values ('T9-D1','T9 Dr Onco','Medical Oncology','PELMELIX','active')," +
                     "('T9-D1','T9 Dr Onco','Surgical Oncology','PELMELIX','active'),('T9-D2','T9 Dr Rad','Radiation Oncology','PELMELIX','inactive'),('T9-D3','T9 Dr Heart','Cardiology','PELMELIX','active')," +
                     "('T9-D4','T9 Dr Away','Medical Oncology','MGMAD','active')");
            // An encounter number is looked up by visit id and returns that visit's patient
            // fields.
            var visit = Site.Post("api/License/Get_Encounter_Details_for_Tumor_Board", new { EncounterNo = "T9-V2" }).Single();
            Assert.Equal("T9-U1|T9 Ravi|55|Male", visit["UHID"] + "|" + visit["PatientName"] + "|" + visit["Age"] + "|" + visit["Gender"]);
            // An unknown encounter gives an empty list rather than an error.
            Assert.Empty(Site.Post("api/License/Get_Encounter_Details_for_Tumor_Board", new { EncounterNo = "T9-none" }));

            // latest first, the MGMAD visit left out
            var visits = Site.Post("api/License/Get_Encounter_Number_Details_for_Tumor_Board", new { UHID = "T9-U1" }).ToList();
            // VisitID_with_Date is the visit id, a dash and the visit date as dd-MM-yyyy. V2 comes
            // before V1 because it is the later visit, and V3 is dropped for its location.
            Assert.Equal(new[] { "T9-V2-07-02-2031", "T9-V1-05-01-2031" }, visits.Select(v => (string)v["VisitID_with_Date"]));
            Assert.Equal("T9-V2", (string)visits[0]["VisitID"]);

            // active PELMELIX oncology doctors, one row each
            var doctors = Site.Post("api/License/Get_Active_Oncology_Doctor_List_for_Tumor_Board", new { }).Where(d => ((string)d["DoctorID"]).StartsWith("T9"));
            // D1 is expected once even though it was seeded under two departments. D2 (inactive),
            // D3 (not oncology) and D4 (other location) are all dropped.
            Assert.Equal(new[] { "T9-D1 T9 Dr Onco" }, doctors.Select(d => d["DoctorID"] + " " + d["DoctorName"]));
        }

        [Fact]
        public void Tumor_board_register_case_and_upload_documents()
        {
            // Clears T9 cases and uploads so that MaxRid and the later Single read only this run's
            // rows.
            Site.Sql("delete from his_db.tumor_board_patient_details where UHID like 'T9%'; delete from his_db.tumor_board_upload_details where UHID like 'T9%';");
            int before = MaxRid();
            string first = NewCase("Insert_Tumor_Board_Details", "T9-U1", "T9 Ravi");
            // The route is expected to hand out the next RID as Request_ID.
            Assert.Equal((before + 1).ToString(), first);
            var row = Site.Query("select EncounterNo,Patient_Name,Primary_Consultant,Age,Gender,Tumor_Area,Status,RegisteredDate from his_db.tumor_board_patient_details where RID=@p0", first).Rows[0];
            // A case starts with Status 0 before any document is attached.
            Assert.Equal("T9-U1-EN|T9 Ravi|T9 Dr Onco|55|Male|Lung|0", row["EncounterNo"] + "|" + row["Patient_Name"] + "|" + row["Primary_Consultant"] + "|" + row["Age"] + "|" + row["Gender"] + "|" + row["Tumor_Area"] + "|" + row["Status"]);
            // RegisteredDate is filled on the server, since the request body sends none.
            Assert.NotEqual(DBNull.Value, row["RegisteredDate"]);

            // Posts two uploads as a single array. Only the first item carries Request_ID, yet the
            // query below expects both stored rows to hold that id.
            var uploaded = Site.Post("api/License/Insert_Tumor_Board_Upload_Details", new object[] {
                new { Request_ID = first, UHID = "T9-U1", PatientName = "T9 Ravi", VisitID = "T9-V1", Subject = "Biopsy", Date_of_Visit = "2031-01-05", FilePath = "/files/t9-1.pdf", Original_Filename = "biopsy.pdf", Uploaded_By = "T9 Coordinator" },
                new { UHID = "T9-U1", PatientName = "T9 Ravi", VisitID = "T9-V2", Subject = "CT scan", Date_of_Visit = "2031-02-07", FilePath = "/files/t9-2.pdf", Original_Filename = "ct.pdf", Uploaded_By = "T9 Coordinator" } });
            // This route reports success as 0, while the without-files route below reports 1.
            Assert.Equal(0, (int)uploaded["ReturnStatus"]);
            var files = Site.Query("select Request_ID,Upload_VisitID,Topic,Original_Filename from his_db.tumor_board_upload_details where UHID='T9-U1' order by Upload_VisitID");
            Assert.Equal(new[] { first + " T9-V1 Biopsy biopsy.pdf", first + " T9-V2 CT scan ct.pdf" }, files.Rows.Cast<System.Data.DataRow>().Select(r => r["Request_ID"] + " " + r["Upload_VisitID"] + " " + r["Topic"] + " " + r["Original_Filename"]));
            // Uploading documents moves the case from Status 0 to 1.
            Assert.Equal("1", Site.Query("select Status from his_db.tumor_board_patient_details where RID=@p0", first).Rows[0][0]);

            var without = Site.Post("api/License/Insert_Tumor_Board_Details_Without_Files", new { EncounterNo = "T9-U2-EN", UHID = "T9-U2", Patient_Name = "T9 Sudha", Primary_Consultant = "T9 Dr Onco", RegisteredBy = "T9 Coordinator", Age = "60", Gender = "Female", Tumor_Area = "Breast" });
            Assert.Equal(1, (int)without["ReturnStatus"]);
            // The RID sequence continues, so this second case gets the top RID before the test
            // plus two.
            Assert.Equal((before + 2).ToString(), (string)without["Request_ID"]);
            Assert.Equal("1", Site.Query("select Status from his_db.tumor_board_patient_details where RID=@p0", (string)without["Request_ID"]).Rows[0][0]);
            var placeholder = Site.Query("select Patient_Name,Upload_VisitID,Topic,FilePath,Uploaded_By from his_db.tumor_board_upload_details where UHID='T9-U2'").Rows.Cast<System.Data.DataRow>().Single();
            // Registering without files adds one placeholder upload row, with "-" as visit and
            // topic and an empty FilePath.
            Assert.Equal("T9 Sudha|-|-||T9 Coordinator", placeholder["Patient_Name"] + "|" + placeholder["Upload_VisitID"] + "|" + placeholder["Topic"] + "|" + placeholder["FilePath"] + "|" + placeholder["Uploaded_By"]);
        }

        [Fact]
        public void Tumor_board_case_dashboard()
        {
            // Only T9 cases are deleted here. The discussion and encounter rows are cleared next
            // by the two new ids.
            Site.Sql("delete from his_db.tumor_board_patient_details where UHID like 'T9%'");
            string open = NewCase("Insert_Tumor_Board_Details", "T9-U3", "T9 Kumar");
            string discussed = NewCase("Insert_Tumor_Board_Details", "T9-U4", "T9 Leela");
            // Removes any discussion or encounter rows already keyed to the new ids so the counts
            // start at zero. It then gives the discussed case two discussion rows and encounter
            // ids 4 and 7, and gives the open case none.
            Site.Sql("delete from his_db.tumor_board_discussion_details where Request_ID in (@p0,@p1); delete from his_db.tumor_board_t_encounter_details where RID in (@p0,@p1);" +
                     "insert into his_db.tumor_board_discussion_details (Request_ID) values (@p1),(@p1); insert into his_db.tumor_board_t_encounter_details (RID,T_Encounter_ID) values (@p1,4),(@p1,7);", open, discussed);

            var cases = Site.Post("api/License/Get_Tumor_Board_Patient_Details_for_Dashboard", new { }).Where(c => ((string)c["UHID"]).StartsWith("T9")).ToList();
            // Later-registered cases come first, so the discussed case precedes the open one.
            Assert.Equal(new[] { discussed, open }, cases.Select(c => (string)c["id"]));
            Assert.Equal("T9-U4-EN|T9 Leela|Lung|0", cases[0]["EncounterNo"] + "|" + cases[0]["Patient_Name"] + "|" + cases[0]["Tumor_Area"] + "|" + cases[0]["Status"]);
            // RegisteredDate is compared against the format the Site helper gives for today.
            Assert.Equal(Site.Today, (string)cases[0]["RegisteredDate"]);
            Assert.Equal(2, (int)cases[0]["Tumor_Board_discussion_Count"]);
            // Of the seeded 4 and 7 the route reports 7, which is both the larger and the
            // later-inserted value.
            Assert.Equal("7", (string)cases[0]["T_Encounter_ID"]);
            Assert.Equal(0, (int)cases[1]["Tumor_Board_discussion_Count"]);
            // A case with no encounter rows reports the string "0", not null.
            Assert.Equal("0", (string)cases[1]["T_Encounter_ID"]);
        }
    }
}
