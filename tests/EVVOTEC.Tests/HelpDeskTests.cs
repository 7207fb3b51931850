/*
 * Drives the help-desk phone directory routes against a live database. SeedUsers resets two
 * directory users, one active and one blocked. Each directory test then adds two entries through
 * the insert route, reads one back, updates and disables entries with credentials, and checks the
 * stored columns directly. Insert clears the table's T10 rows by ModifiedBy before posting, so the
 * ids it returns are exactly the two new rows in id order. Update and disable calls carry UserName
 * and Password. A bad password or an unknown user answers ReturnStatus -1 and leaves the row
 * unchanged.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/HelpDesk (Controllers/HelpDeskController.cs): the telephone directory in helpdesk (extensions, CUG mobiles,
    // short codes), edited by the users of helpdesk.userdetails_helpdesk. Every seeded value starts with T10.
    public class HelpDeskTests
    {
        /// <summary>
        /// Posts body to api/HelpDesk/&lt;route&gt; and returns the JSON reply.
        /// </summary>
        static JToken P(string route, object body) { return Site.Post("api/HelpDesk/" + route, body); }

        static void SeedUsers()
        {
            // T10-hd1 logs in with pw1. T10-hd2 is blocked and shows a refused login and an
            // untouched password. The empno values are what Get_User_Name looks up.
            Site.Sql("delete from helpdesk.userdetails_helpdesk where Username like 'T10%';" +
                     "insert into helpdesk.userdetails_helpdesk (Username,Password,empno,empname,Blocked) values ('T10-hd1','pw1','T10-HE1','T10 Kavya','0'),('T10-hd2','pw2','T10-HE2','T10 Lokesh','1')");
        }

        // inserts two entries through the route, returns their ids (first, second) and the rows as the table holds them
        static List<string> Insert(string table, string route, object first, object second)
        {
            // Deleting by ModifiedBy first makes the id list hold just the two new entries, which
            // is why both seeds use a T10 ModifiedBy.
            Site.Sql("delete from helpdesk." + table + " where ModifiedBy like 'T10%'");
            Assert.Equal(1, (int)P(route, first)["ReturnStatus"]);
            Assert.Equal(1, (int)P(route, second)["ReturnStatus"]);
            // Ids are text in ascending order, so ids[0] is the first entry and ids[1] the second.
            return Site.Query("select id from helpdesk." + table + " where ModifiedBy like 'T10%' order by id").Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        static object[] Row(string table, string columns, string id)
        {
            // columns is spliced into the SQL as given, and the values come back in that order,
            // ready to compare with an object array.
            return Site.Query("select " + columns + " from helpdesk." + table + " where id=@p0", id).Rows[0].ItemArray;
        }

        [Fact]
        public void Help_desk_login_user_name_and_password_change()
        {
            SeedUsers();
            var ok = P("LoginCheck", new { UserName = "T10-hd1", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T10 Kavya", (string)ok["EmpName"]);
            Assert.Equal("Invalid Login", (string)P("LoginCheck", new { UserName = "T10-hd1", Password = "bad" })["ReturnMessage"]);
            Assert.Equal(0, (int)P("LoginCheck", new { UserName = "T10-hd2", Password = "pw2" })["ReturnStatus"]);
            // Get_User_Name searches by empno, not Username, and answers for a blocked user too.
            Assert.Equal("T10 Lokesh", (string)P("Get_User_Name", new { UserName = "T10-HE2" })["EmpName"]);

            Assert.Equal("Password Changed Successfully", (string)P("ChangePasswordDetails", new { UserName = "T10-hd1", NewPassword = "new1" })["ReturnMessage"]);
            Assert.Equal(1, (int)P("LoginCheck", new { UserName = "T10-hd1", Password = "new1" })["ReturnStatus"]);
            // Only the named user's password changes.
            Assert.Equal("pw2", Site.Query("select Password from helpdesk.userdetails_helpdesk where Username='T10-hd2'").Rows[0][0]);
        }

        [Fact]
        public void Phone_directory_extension_numbers()
        {
            SeedUsers();
            var ids = Insert("extensionnos", "InserExtensionNumbers", new { Floor = "1", Name = "T10 Pharmacy", ExtnNos = "2101", Area = "OPD", ModifiedBy = "T10 Ed" },
                                                                   new { Floor = "2", Name = "T10 Lab", ExtnNos = "2202", Area = "IPD", ModifiedBy = "T10 Ed" });
            // The lookup's body field is named ExtnNos but carries the row id; the CUG and
            // short-code lookups use it the same way.
            var one = P("Get_Particular_ExtNo", new { ExtnNos = ids[1] });
            Assert.Equal(new[] { "2", "T10 Lab", "2202", "IPD" }, new[] { "Floor", "Name", "ExtnNos", "Area" }.Select(k => (string)one[k]));

            Assert.Equal(1, (int)P("UpdateExtensionNumbers", new { id = ids[1], Floor = "3", Name = "T10 Lab", ExtnNos = "2303", Area = "IPD", ModifiedBy = "T10 Kavya", UserName = "T10-hd1", Password = "pw1" })["ReturnStatus"]);
            // The refused update must leave every column alone, which the second Row check
            // confirms.
            Assert.Equal(-1, (int)P("UpdateExtensionNumbers", new { id = ids[0], Floor = "9", ModifiedBy = "T10 X", UserName = "T10-hd1", Password = "bad" })["ReturnStatus"]);
            Assert.Equal(new object[] { "3", "2303", "T10 Kavya", "0" }, Row("extensionnos", "Floor,ExtnNos,ModifiedBy,blocked", ids[1]));
            Assert.Equal(new object[] { "1", "T10 Ed" }, Row("extensionnos", "Floor,ModifiedBy", ids[0]));

            // An unknown user is refused the same way as a bad password.
            Assert.Equal(-1, (int)P("DisableExtensionNumbers", new { id = ids[0], ModifiedBy = "T10 X", UserName = "T10-none", Password = "pw1" })["ReturnStatus"]);
            Assert.Equal(1, (int)P("DisableExtensionNumbers", new { id = ids[0], ModifiedBy = "T10 Kavya", UserName = "T10-hd1", Password = "pw1" })["ReturnStatus"]);
            Assert.Equal(new object[] { "1", "T10 Kavya" }, Row("extensionnos", "blocked,ModifiedBy", ids[0]));
        }

        [Fact]
        public void Phone_directory_cug_numbers()
        {
            SeedUsers();
            var ids = Insert("cugnos", "InserCUGNumbers", new { Function = "T10 Duty Doctor", Department = "ER", Floor = "G", CUGNo = "9000010071", ModifiedBy = "T10 Ed" },
                                                       new { Function = "T10 Night Nurse", Department = "ICU", Floor = "3", CUGNo = "9000010072", ModifiedBy = "T10 Ed" });
            var one = P("Get_Particular_CUGNo", new { ExtnNos = ids[0] });
            Assert.Equal(new[] { "T10 Duty Doctor", "ER", "G", "9000010071" }, new[] { "Function", "Department", "Floor", "CUGNo" }.Select(k => (string)one[k]));

            Assert.Equal(1, (int)P("UpdateCUGNumbers", new { id = ids[0], Function = "T10 Duty Doctor", Department = "ER", Floor = "1", CUGNo = "9000010073", ModifiedBy = "T10 Kavya", UserName = "T10-hd1", Password = "pw1" })["ReturnStatus"]);
            Assert.Equal(-1, (int)P("UpdateCUGNumbers", new { id = ids[1], CUGNo = "0", UserName = "T10-hd1", Password = "bad" })["ReturnStatus"]);
            // CUGNo is stored in the CUGNumbers column.
            Assert.Equal(new object[] { "1", "9000010073", "T10 Kavya" }, Row("cugnos", "Floor,CUGNumbers,ModifiedBy", ids[0]));
            Assert.Equal(new object[] { "9000010072" }, Row("cugnos", "CUGNumbers", ids[1]));

            Assert.Equal(1, (int)P("DisableCUGNumbers", new { id = ids[1], ModifiedBy = "T10 Kavya", UserName = "T10-hd1", Password = "pw1" })["ReturnStatus"]);
            Assert.Equal(-1, (int)P("DisableCUGNumbers", new { id = ids[0], UserName = "T10-hd1", Password = "bad" })["ReturnStatus"]);
            // Checks both rows at once: the disabled one is '1', and the one whose disable was
            // refused stays '0'.
            Assert.Equal("1,0", Row("cugnos", "blocked", ids[1])[0] + "," + Row("cugnos", "blocked", ids[0])[0]);
        }

        [Fact]
        public void Phone_directory_short_codes()
        {
            SeedUsers();
            var ids = Insert("shortcode", "InserShortCodeNumbers", new { Designation = "T10 CMO", Department = "Admin", MobileNo = "9000010081", ShortCode = "501", ModifiedBy = "T10 Ed" },
                                                                new { Designation = "T10 Matron", Department = "Nursing", MobileNo = "9000010082", ShortCode = "502", ModifiedBy = "T10 Ed" });
            var one = P("Get_Particular_ShortCode", new { ExtnNos = ids[1] });
            Assert.Equal(new[] { "T10 Matron", "Nursing", "9000010082", "502" }, new[] { "Designation", "Department", "MobileNo", "ShortCode" }.Select(k => (string)one[k]));

            Assert.Equal(1, (int)P("UpdateShortCode", new { id = ids[1], Designation = "T10 Matron", Department = "Nursing", MobileNo = "9000010083", ShortCode = "512", ModifiedBy = "T10 Kavya", UserName = "T10-hd1", Password = "pw1" })["ReturnStatus"]);
            // The refusal here comes from the blocked user giving a wrong password.
            Assert.Equal(-1, (int)P("UpdateShortCode", new { id = ids[0], ShortCode = "0", UserName = "T10-hd2", Password = "bad" })["ReturnStatus"]);
            Assert.Equal(new object[] { "9000010083", "512", "T10 Kavya" }, Row("shortcode", "MobileNo,ShortCode,ModifiedBy", ids[1]));
            Assert.Equal(new object[] { "501" }, Row("shortcode", "ShortCode", ids[0]));

            Assert.Equal(1, (int)P("DisableShortCode", new { id = ids[0], ModifiedBy = "T10 Kavya", UserName = "T10-hd1", Password = "pw1" })["ReturnStatus"]);
            Assert.Equal(new object[] { "1", "T10 Kavya" }, Row("shortcode", "blocked,ModifiedBy", ids[0]));
        }
    }
}
