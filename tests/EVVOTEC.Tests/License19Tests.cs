/*
 * Tests three groups of api/License routes against a real database: revenue for a quoted UHID list
 * (raw rows and a summed total), saving a training with its attendees, and six lookup lists. Each
 * test first deletes its own rows and then seeds fresh ones, so it can be rerun on the same
 * database. The expected values follow from the seed rows and are checked both in the route
 * replies and directly in the tables through Site.Query.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.TrainingReturnsEntry.cs: revenue for a list of UHIDs, recording a training
    // and its attendees, and the training lookup lists; every seeded value starts with T9.
    public class License19Tests
    {
        [Fact]
        public void Revenue_for_a_list_of_UHIDs()
        {
            // Seeds six revenue rows: T9-R1 has two January lines on bill T9-B1 and a February
            // bill, T9-R2 has an IP oncology bill and an OP neurology bill, and T9-R3 is outside
            // the queried list. The insert is positional, so it depends on the column order of
            // test.ci_revenue.
            Site.Sql("delete from test.ci_revenue where revenue_mrn like 'T9%';" +
                     "insert into test.ci_revenue values ('2031-01-05 10:00','T9-B1','T9-R1','T9 Asha','Dr A','Cardiology','OP',1000),('2031-01-05 10:00','T9-B1','T9-R1','T9 Asha','Dr A','Pharmacy','OP',200)," +
                     "('2031-01-06 11:00','T9-B2','T9-R2','T9 Bala','Dr B','Medical Oncology','IP',5000),('2031-01-07 12:00','T9-B3','T9-R2','T9 Bala','Dr C','Neurology','OP',300)," +
                     "('2031-01-07 12:00','T9-B4','T9-R3','T9 Chandra','Dr D','Neurology','OP',700),('2031-02-01 09:00','T9-B5','T9-R1','T9 Asha','Dr A','Cardiology','OP',900)");
            // The UHID field carries a ready-quoted, comma-separated SQL list, not a single id.
            const string uhids = "'T9-R1','T9-R2'";
            // Both raw-data routes must return the same rows for the same input.
            foreach (var route in new[] { "Get_Revenue_for_Given_UHID_Raw_Data_for_Website_Appointments", "Get_Revenue_for_Given_UHID_Raw_Data_for_Practo" })
            {
                // The January range drops the February bill T9-B5.
                var rows = Site.Post("api/License/" + route, new { UHID = uhids, FromDate = "2031-01-01", ToDate = "2031-01-31" }).ToList();
                // the oncology bill and the patients outside the list or the dates are left out
                Assert.Equal(new[] { "T9-B1", "T9-B1", "T9-B3" }, rows.Select(r => (string)r["revenue_bill_no"]).OrderBy(b => b));
                // Single also proves that exactly one Pharmacy row comes back.
                var pharmacy = rows.Single(r => (string)r["revenue_department"] == "Pharmacy");
                // The amount comes back as text with two decimals, so 200 is read as "200.00".
                Assert.Equal("T9-R1|T9 Asha|Dr A|OP|200.00", pharmacy["revenue_mrn"] + "|" + pharmacy["revenue_patient_name"] + "|" + pharmacy["revenue_adm_doctor"] + "|" + pharmacy["revenue_encounter_type"] + "|" + pharmacy["revenue_bill_amount"]);
            }

            var total = Site.Post("api/License/Get_Revenue_for_Given_UHID_for_Website_Appointments", new { UHID = uhids, FromDate = "2031-01-01", ToDate = "2031-01-31" });
            // 1500 = 1000 + 200 + 300: both T9-B1 lines plus T9-B3, with the 5000 oncology bill
            // left out as in the raw rows.
            Assert.Equal(1500m, Site.Dec(total["Revenue"]));
            Assert.Equal("4", (string)total["Patient_Count"]);
            // an empty list makes "in ()": no rows, no totals
            Assert.Empty(Site.Post("api/License/Get_Revenue_for_Given_UHID_Raw_Data_for_Practo", new { UHID = "", FromDate = "2031-01-01", ToDate = "2031-01-31" }));
            // With no matching rows the SQL sum is NULL, so Revenue comes back null rather than 0.
            Assert.Null((string)Site.Post("api/License/Get_Revenue_for_Given_UHID_for_Website_Appointments", new { UHID = "", FromDate = "2031-01-01", ToDate = "2031-01-31" })["Revenue"]);
        }

        [Fact]
        public void Record_a_training_and_its_attendees()
        {
            // Cleaning by RegisteredBy prefix also removes the "T9 Coordinator2" rows made later
            // in this test.
            Site.Sql("delete from hall_booking.training_returns where RegisteredBy like 'T9%'; delete from hall_booking.employee_details where RegisteredBy like 'T9%';");
            // Every field is sent as a string, including dates, times and Training_hrs, so any
            // type conversion happens on the server.
            var training = new { From_Date = "2031-03-04", FromTime = "10:00", To_Date = "2031-03-04", ToTime = "12:30", Name_of_the_Training = "T9 BLS", Area_of_Training = "Clinical", Type_of_Training = "Internal",
                Department = "Nursing", Training_hrs = "2.5", No_of_participants = "2", Trainer_EmpID = "T9-TR", Trainer_Name = "T9 Trainer", Emp_Type = "Onroll", Training_source = "In-house",
                Training_Vendor_Name = "", Location = "T9 Campus", RegisteredBy = "T9 Coordinator" };
            var saved = Site.Post("api/License/Insert_Training_Returns_Details", training);
            // A ReturnStatus of 1 marks a saved training, and Training_Returns_ID is the new row's
            // id, used below for lookup and for linking attendees.
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            string id = (string)saved["Training_Returns_ID"];
            var row = Site.Query("select Name_of_the_Training,From_Date,ToTime,Trainer_Name,Location,RegisteredDate from hall_booking.training_returns where id=@p0", id).Rows[0];
            Assert.Equal("T9 BLS", row["Name_of_the_Training"]);
            // The "2031-03-04" text is stored as a date and read back as midnight of that day.
            Assert.Equal(new DateTime(2031, 3, 4), row["From_Date"]);
            // ToTime stays as the text "12:30".
            Assert.Equal("12:30", row["ToTime"]);
            Assert.Equal("T9 Campus", row["Location"]);
            // RegisteredDate is not in the payload, yet it is filled.
            Assert.NotEqual(DBNull.Value, row["RegisteredDate"]);

            // Only the first attendee carries Training_Returns_ID; the second relies on the first
            // row's id.
            var attendees = Site.Post("api/License/Insert_Training_Employee_Details", new object[] {
                new { Training_Returns_ID = id, Empno = "T9-E1", Name = "T9 Kala", Score = "8", Assessment_Type = "Written", Name_of_the_Training = "T9 BLS", From_Date = "2031-03-04", To_Date = "2031-03-04", RegisteredBy = "T9 Coordinator" },
                new { Empno = "T9-E2", Name = "T9 Mani", Score = "9", Assessment_Type = "Practical", Name_of_the_Training = "T9 BLS", From_Date = "2031-03-04", To_Date = "2031-03-04", RegisteredBy = "T9 Coordinator" } });
            // This route answers 0 even though both attendees are saved, so 0 does not mean
            // failure here.
            Assert.Equal(0, (int)attendees["ReturnStatus"]);
            var rows = Site.Query("select Training_Return_ID,EmpID,EmpName,Assessment_Score,Assessment_Type from hall_booking.employee_details where RegisteredBy='T9 Coordinator' order by EmpID");
            // every attendee goes under the first row's training id
            Assert.Equal(new[] { "T9-E1 T9 Kala 8 Written", "T9-E2 T9 Mani 9 Practical" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => r["EmpID"] + " " + r["EmpName"] + " " + r["Assessment_Score"] + " " + r["Assessment_Type"]));
            Assert.All(rows.Rows.Cast<System.Data.DataRow>(), r => Assert.Equal(id, r["Training_Return_ID"]));

            // The route for trainings other than Onroll takes far fewer fields and uses its own
            // RegisteredBy, so the cleanup above covers it too.
            var other = Site.Post("api/License/Insert_Training_Returns_Details_for_other_than_Onroll", new { From_Date = "2031-03-05", FromTime = "09:00", To_Date = "2031-03-05", ToTime = "10:00", Name_of_the_Training = "T9 Fire Drill", Emp_Type = "Contract", Location = "T9 Campus", RegisteredBy = "T9 Coordinator2" });
            Assert.Equal(1, (int)other["ReturnStatus"]);
            // It creates a separate training row with its own id.
            Assert.NotEqual(id, (string)other["Training_Returns_ID"]);
            // Single proves that exactly one employee_details row is made for this training.
            var placeholder = Site.Query("select Name_of_the_Training,Emp_Type,EmpID,EmpName,Assessment_Score from hall_booking.employee_details where Training_Return_ID=@p0", (string)other["Training_Returns_ID"]).Rows.Cast<System.Data.DataRow>().Single();
            // That row copies the training name and Emp_Type and puts "-" in the employee and
            // score fields.
            Assert.Equal("T9 Fire Drill|Contract|-|-|-", placeholder["Name_of_the_Training"] + "|" + placeholder["Emp_Type"] + "|" + placeholder["EmpID"] + "|" + placeholder["EmpName"] + "|" + placeholder["Assessment_Score"]);
        }

        [Fact]
        public void Training_lookup_lists()
        {
            // Each entry gives the table, its name column, the route and the reply field that
            // carries the name.
            var tables = new[] { new[] { "type_of_training", "Training_Type", "Get_Type_of_Training", "Training_Type" }, new[] { "area_of_training", "Area_Name", "Get_Area_of_Training", "Area_Name" },
                new[] { "training_source", "Training_Source", "Get_Source_of_Training", "Training_Source" }, new[] { "employee_type", "Employee_Type", "Get_Employee_Type", "Employee_Type" },
                new[] { "department_list", "Department", "Get_Department_List", "Department" }, new[] { "location_list", "Location", "Get_Location_Details", "Location" } };
            foreach (var t in tables)
            {
                // Table and column names are concatenated from the fixed array, because SQL
                // identifiers cannot be bound as parameters.
                Site.Sql("delete from hall_booking." + t[0] + " where " + t[1] + " like 'T9%'; insert into hall_booking." + t[0] + " (" + t[1] + ") values ('T9 " + t[0] + " 1'),('T9 " + t[0] + " 2')");
                // Other rows may have null names, so ?? "" keeps StartsWith from failing on them.
                var list = Site.Post("api/License/" + t[2], new { }).Where(l => ((string)l[t[3]] ?? "").StartsWith("T9")).ToList();
                // The two seeded names must come back in this order.
                Assert.Equal(new[] { "T9 " + t[0] + " 1", "T9 " + t[0] + " 2" }, list.Select(l => (string)l[t[3]]));
                // The reply's id for the second entry must match the table's id, compared as text.
                Assert.Equal(Site.Query("select id from hall_booking." + t[0] + " where " + t[1] + "=@p0", "T9 " + t[0] + " 2").Rows[0][0].ToString(), (string)list[1]["id"]);
            }
        }
    }
}
