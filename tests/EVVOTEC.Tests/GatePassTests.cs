/*
 * Seeds three employees' vehicle details, two pending with Status '0' and one already '1'. It then
 * checks how AdminPriority chooses between an employee's own row and the pending list. It also
 * checks that issuing pass numbers for one employee marks only that row done.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License vehicle gate passes over his_db.gate_pass_entry_transport_department; every seeded empno starts with T17V.
    public class GatePassTests
    {
        [Fact]
        public void Vehicle_gate_pass_pending_requests_and_pass_numbers()
        {
            // Deleting by the T17V prefix first lets the test rerun from the same three rows.
            Site.Sql("delete from his_db.gate_pass_entry_transport_department where empno like 'T17V%';" +
                     "insert into his_db.gate_pass_entry_transport_department (empno,empname,Department,Designation,MobileNo,No_of_Vehicle,Type_of_Vehicle1,Vehicle_Number1,Type_of_Vehicle2,Vehicle_Number2,Updated_By,Status) values " +
                     "('T17V-1','Anu','IT','Engineer','900','2','Car','TN01','Bike','TN02','Anu','0'),('T17V-2','Babu','HR','Clerk','901','1','Bike','TN03',null,null,'Babu','0')," +
                     "('T17V-3','Chitra','HR','Clerk','902','1','Car','TN04',null,null,'Chitra','1')");
            // Priority 1 returns only the row for the EmpNo given; Single fails if there are none
            // or several.
            var own = Site.Post("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass_Pending", new { AdminPriority = "1", EmpNo = "T17V-1" }).Single();
            Assert.Equal(new[] { "Anu", "IT", "Engineer", "900", "2", "Car", "TN01", "Bike", "TN02", "0" },
                         new[] { "EmpName", "Department", "Designation", "MobileNo", "No_of_Vehicle", "Type_of_Vehicle1", "Vehicle_Number1", "Type_of_Vehicle2", "Vehicle_Number2", "Status" }.Select(f => (string)own[f]));
            // Priority 2 ignores EmpNo and lists every pending row, so only T17V rows are kept;
            // T17V-3, already Status '1', is absent.
            var pending = Site.Post("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass_Pending", new { AdminPriority = "2" });
            Assert.Equal(new[] { "T17V-1", "T17V-2" }, pending.Select(p => (string)p["EmpNo"]).Where(e => e.StartsWith("T17V")).OrderBy(e => e));
            // Priority 3 returns nothing, even for an employee who has a row.
            Assert.Empty(Site.Post("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass_Pending", new { AdminPriority = "3", EmpNo = "T17V-1" }));

            // Nothing is taken from the reply; the effect is checked in the table itself.
            Site.Post("api/License/Update_Vehicle_Gate_Pass_Details", new { EmpNo = "T17V-1", Vehicle1_Pass_No = "P-11", Vehicle2_Pass_No = "P-12" });
            // The update sets Status to '1' along with both pass numbers; these columns compare
            // equal to strings, so they hold text.
            Assert.Equal(new object[] { "1", "P-11", "P-12" }, Site.Query("select Status,Vehicle1_Pass_No,Vehicle2_Pass_No from his_db.gate_pass_entry_transport_department where empno='T17V-1'").Rows[0].ItemArray);
            // T17V-2 was pending too but wasn't named in the update, so it stays '0'.
            Assert.Equal("0", Site.Query("select Status from his_db.gate_pass_entry_transport_department where empno='T17V-2'").Rows[0][0]);
            // Pass_Updated_By comes back as the seeded Updated_By value, since the update call
            // sent no name.
            var mine = Site.Post("api/License/Get_Gate_Pass_Details_Particular", new { EmpNo = "T17V-1" }).Single();
            Assert.Equal(new[] { "P-11", "P-12", "1", "Anu" }, new[] { (string)mine["Vehicle1_Pass_No"], (string)mine["Vehicle2_Pass_No"], (string)mine["Status"], (string)mine["Pass_Updated_By"] });
        }
    }
}
