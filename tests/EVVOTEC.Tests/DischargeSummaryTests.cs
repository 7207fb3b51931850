/*
 * Exercises the discharge-summary routes of api/License against a live database through Site,
 * seeding and reading tables with raw SQL. Each test calls Clean first, so rows left under the
 * T17D prefix by earlier runs cannot change counts or row order. The create test reads the HIS
 * address and passes it into a full insert. It then compares that row with a skeleton insert. The
 * view-and-edit test seeds two rows, reads one back and updates it. It then checks that the old
 * values went to the pre-log table and that the other row was left alone.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License discharge summaries: create (full or skeleton) through his_db.Insert_Discharge_Summary_Details, the HIS
    // address, view, and edit with its pre-edit log; every seeded UHID starts with T17D.
    public class DischargeSummaryTests
    {
        static void Clean()
        {
            // Both the summaries and their pre-edit log are cleared, so the single-row check on
            // the log in the edit test sees only the row written by that run.
            Site.Sql("delete from his_db.discharge_summary_details where UHID like 'T17D%'; delete from his_db.discharge_summary_details_pre_log where UHID like 'T17D%';");
        }

        [Fact]
        public void Discharge_summary_create_full_or_skeleton_with_HIS_address()
        {
            Clean();
            // The registration rows are reset here rather than in Clean because only this test
            // reads them.
            Site.Sql("delete from his.`new registration report` where UHID like 'T17D%';" +
                     "insert into his.`new registration report` (UHID,Address,District,State,Country) values ('T17D-1','12 Lake Rd','Chennai','TN','India'),('T17D-2','3 Hill St','Madurai','TN','India')");
            // The expected value shows that the route joins Address, District, State and Country
            // with commas and no spaces.
            var address = (string)Site.Post("api/License/Get_Patient_Address_Details", new { UHID = "T17D-1" }).Single()["Address"];
            Assert.Equal("12 Lake Rd,Chennai,TN,India", address);

            // The full insert returns the saved record, so IP_No is checked straight from the
            // response.
            var full = Site.Post("api/License/Insert_Discharge_Summary_Details", new
            {
                UHID = "T17D-1", Patient_Name = "Anu", Address = address, IP_No = "T17D-IP1", Ward = "W1", Age_Gender = "40/F", Phone = "900", Blood_Group = "O+",
                Bill_Type = "Cash", DOA = "01/02/2024", DOD = "05/02/2024", Principle_Diagnosis = "Fracture", Course_in_Hospital = "Uneventful",
                Primary_Consultant = "Dr A", Updated_By = "T17 Doc", PR = "80", BP = "120/80", Summary_Type = "Discharge Summary"
            });
            Assert.Equal("T17D-IP1", (string)full["IP_No"]);
            Site.Post("api/License/Insert_Discharge_Summary_Details_New", new { UHID = "T17D-2", Patient_Name = "Babu", IP_No = "T17D-IP2", DOA = "02/02/2024", Primary_Consultant = "Dr B", Updated_By = "T17 Doc" });

            // Ordering by IP_No puts the full row (IP1) at index 0 and the skeleton (IP2) at index
            // 1, which the index-based asserts below depend on.
            var rows = Site.Query("select IP_No,Address,Principle_Diagnosis,BP,Investigations_Results,Summary_Type,Registered_By,Status from his_db.discharge_summary_details where UHID like 'T17D%' order by IP_No");
            // Fields not sent, such as Investigations_Results, stay database null. Updated_By
            // lands in Registered_By, and Status starts at "0".
            Assert.Equal(new object[] { "T17D-IP1", address, "Fracture", "120/80", DBNull.Value, "Discharge Summary", "T17 Doc", "0" }, rows.Rows[0].ItemArray);
            // The skeleton route fills fields it was not given: "-" for diagnosis and BP,
            // "Enclosed" for investigations, and an upper-case summary type. Address stays null.
            Assert.Equal(new object[] { "T17D-IP2", DBNull.Value, "-", "-", "Enclosed", "DISCHARGE SUMMARY", "T17 Doc", "0" }, rows.Rows[1].ItemArray);
        }

        [Fact]
        public void Discharge_summary_view_and_edit_with_pre_edit_log()
        {
            Clean();
            // IP3 is seeded as finalised, with Status 2 and a final updater and time. IP4 is a
            // draft with no final fields. Both use a lower-case summary type.
            Site.Sql("insert into his_db.discharge_summary_details (UHID,Patient_Name,IP_No,Ward,Allergies,Summary_Type,Status,Final_Updated_by,Final_Updated_Date,Updated_By) values " +
                     "('T17D-3','Chitra','T17D-IP3','W3','Nil','discharge summary','2','T17 Chief','2024-03-04 15:30','T17 Doc')," +
                     "('T17D-4','Dev','T17D-IP4','W4','Dust','discharge summary','0',null,null,'T17 Doc')");
            var one = Site.Post("api/License/Get_Particular_Discharge_Summary_Details", new { IP_No = "T17D-IP3" }).Single();
            // The read upper-cases Summary_Type and turns the stored yyyy-MM-dd HH:mm into
            // dd-MM-yyyy HH:mm.
            Assert.Equal(new[] { "T17D-3", "Chitra", "W3", "Nil", "DISCHARGE SUMMARY", "2", "T17 Chief", "04-03-2024 15:30" },
                         new[] { "UHID", "Patient_Name", "Ward", "Allergies", "Summary_Type", "Status", "Final_Updated_by", "Final_Updated_Date" }.Select(f => (string)one[f]));
            // A null final date reads back as "-" rather than null.
            Assert.Equal("-", (string)Site.Post("api/License/Get_Particular_Discharge_Summary_Details", new { IP_No = "T17D-IP4" }).Single()["Final_Updated_Date"]);
            // An unknown IP number gives an empty array, not an error.
            Assert.Empty(Site.Post("api/License/Get_Particular_Discharge_Summary_Details", new { IP_No = "T17D-none" }));

            Site.Post("api/License/Update_Discharge_Summary_Details", new
            {
                UHID = "T17D-3", IP_No = "T17D-IP3", Ward = "W9", Allergies = "Penicillin", Summary_Type = "DEATH SUMMARY", Co_Consultants = "Dr C",
                Name_of_the_procedure = "ORIF", Drug_History = "None", Updated_By = "T17 Editor"
            });
            // The log holds the values from before the update, so it must be written before the
            // row is overwritten.
            var log = Site.Query("select Ward,Allergies,Final_Updated_by from his_db.discharge_summary_details_pre_log where IP_No='T17D-IP3'");
            Assert.Equal(new object[] { "W3", "Nil", "T17 Chief" }, log.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
            var now = Site.Post("api/License/Get_Particular_Discharge_Summary_Details", new { IP_No = "T17D-IP3" }).Single();
            // Status stays "2" through the edit, and the new Updated_By replaces the old one.
            Assert.Equal(new[] { "W9", "Penicillin", "DEATH SUMMARY", "Dr C", "ORIF", "None", "T17 Editor", "2" },
                         new[] { "Ward", "Allergies", "Summary_Type", "Co_Consultants", "Name_of_the_procedure", "Drug_History", "Updated_By", "Status" }.Select(f => (string)now[f]));
            // The update touches only IP3, so IP4 keeps its seeded allergies.
            Assert.Equal("Dust", Site.Query("select Allergies from his_db.discharge_summary_details where IP_No='T17D-IP4'").Rows[0][0]);
        }
    }
}
