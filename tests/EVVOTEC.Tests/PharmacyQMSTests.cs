/*
 * Checks the PharmacyQMS routes (staff login, the token desk, counter calls and the display board)
 * against T15 rows in pharmacy_qms and his_db, called through the Site helper. Tokens creates
 * today's queue directly in the database and returns row ids, which the call and close routes then
 * take as ID. Each test resets its own T15 rows first.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/PharmacyQMS routes (QMSPharmacyAPI): the pharmacy counter's login, token desk, counter calls and display board.
    // Values start with T15.
    public class PharmacyQMSTests
    {
        // today's tokens of T15 patients given as (UHID, token) pairs, back as their ids
        static string[] Tokens(params object[] uhidAndToken)
        {
            // Each call wipes every T15 token first, so the set it returns replaces any earlier
            // one, and a call with no pairs only clears them.
            Site.Sql("delete from pharmacy_qms.token_generation where UHID like 'T15%'");
            // Arguments are read in pairs, and a trailing odd argument is ignored. Each token is
            // inserted with Status '0' at NOW() so it counts as today's, and last_insert_id in the
            // same query returns that row's id.
            return Enumerable.Range(0, uhidAndToken.Length / 2).Select(i => Site.Query("insert into pharmacy_qms.token_generation (UHID,`Patient Name`,PhoneNo,TokenNo,Status,Token_Generated_Time) values (@p0,'T15 Patient','900',@p1,'0',NOW()); select last_insert_id()",
                uhidAndToken[2 * i], uhidAndToken[2 * i + 1]).Rows[0][0].ToString()).ToArray();
        }

        [Fact]
        public void Pharmacy_QMS_login_user_name_and_password_change()
        {
            // E2 is blocked.
            Site.Sql("delete from pharmacy_qms.userdetails_qms where empno like 'T15%';" +
                     "insert into pharmacy_qms.userdetails_qms (empno,empname,Username,Password,Blocked) values ('T15-E1','T15 Anu','t15anu','pw1','0'),('T15-E2','T15 Babu','t15babu','pw2','1');");
            var ok = Site.Post("api/PharmacyQMS/LoginCheck_for_Pharmacy_QMS", new { UserName = "t15anu", Password = "pw1" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T15 Anu", (string)ok["EmpName"]);
            Assert.Equal("Invalid Login", (string)Site.Post("api/PharmacyQMS/LoginCheck_for_Pharmacy_QMS", new { UserName = "t15anu", Password = "bad" })["ReturnMessage"]);
            // A blocked user fails with status 0 even with the right password.
            Assert.Equal(0, (int)Site.Post("api/PharmacyQMS/LoginCheck_for_Pharmacy_QMS", new { UserName = "t15babu", Password = "pw2" })["ReturnStatus"]);

            // Get_User_Name matches on the employee number sent in UserName, not on the login
            // name.
            Assert.Equal("T15 Babu", (string)Site.Post("api/PharmacyQMS/Get_User_Name", new { UserName = "T15-E2" })["EmpName"]);
            // The password is changed by login name, and the next login with the new password
            // succeeds.
            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/PharmacyQMS/ChangePasswordDetails", new { UserName = "t15anu", NewPassword = "new1" })["ReturnMessage"]);
            Assert.Equal(1, (int)Site.Post("api/PharmacyQMS/LoginCheck_for_Pharmacy_QMS", new { UserName = "t15anu", Password = "new1" })["ReturnStatus"]);
        }

        [Fact]
        public void Token_for_a_patient()
        {
            Tokens();
            Site.Sql("delete from his_db.`new registration report` where UHID like 'T15%';" +
                     "insert into his_db.`new registration report` (UHID,`Patient Name`,`Mobile No`) values ('T15-T1','T15 Anu','9000000001'),('T15-T2','T15 Babu','9000000002');");
            var found = Site.Post("api/PharmacyQMS/SearchUHID", new { UHID = "T15-T2" });
            Assert.Equal(new[] { "T15 Babu", "9000000002" }, new[] { (string)found["PatientName"], (string)found["MobileNo"] });
            // An unknown UHID answers with a null PatientName rather than an error.
            Assert.Null((string)Site.Post("api/PharmacyQMS/SearchUHID", new { UHID = "T15-none" })["PatientName"]);

            // Today's highest token across all patients, or 0 if none. If it is 5, the two new
            // tokens are expected to be 6 and 7.
            int last = Convert.ToInt32(Site.Query("select coalesce(max(TokenNo),0) from pharmacy_qms.token_generation where date(Token_Generated_Time)=curdate()").Rows[0][0]);
            var first = Site.Post("api/PharmacyQMS/TokenGeneration", new { UHID = "T15-T1", PatientName = "T15 Anu", MobileNo = "9000000001", Token_Generated_By = "T15 Desk" });
            var second = Site.Post("api/PharmacyQMS/TokenGeneration", new { UHID = "T15-T2", PatientName = "T15 Babu", MobileNo = "9000000002", Token_Generated_By = "T15 Desk" });
            Assert.Equal(new[] { 1, last + 1, 1, last + 2 }, new[] { (int)first["ReturnStatus"], (int)first["TokenNo"], (int)second["ReturnStatus"], (int)second["TokenNo"] });
            var row = Site.Query("select `Patient Name`,PhoneNo,TokenNo,Status,Token_Generated_By from pharmacy_qms.token_generation where UHID='T15-T2'").Rows[0];
            // The stored row keeps the new token at Status "0" along with the desk that issued it.
            Assert.Equal(new object[] { "T15 Babu", "9000000002", last + 2, "0", "T15 Desk" }, row.ItemArray);
        }

        [Fact]
        public void Counter_lists_calls_and_closes_tokens()
        {
            // Adds three waiting tokens and keeps their ids in the order given.
            var ids = Tokens("T15-K1", 901, "T15-K2", 902, "T15-K3", 903);
            Assert.Equal(new[] { 901, 902, 903 }, Site.Get("api/PharmacyQMS/Get_Token_Details").Where(t => ((string)t["UHID"]).StartsWith("T15")).Select(t => (int)t["TokenNo"]).OrderBy(t => t));

            // Calls the first two tokens in turn and closes the third.
            Assert.Equal(1, (int)Site.Post("api/PharmacyQMS/Update_Token_No_for_Call", new { ID = ids[0], Token_Called_By = "T15 Counter" })["ReturnStatus"]);
            Site.Post("api/PharmacyQMS/Update_Token_No_for_Call", new { ID = ids[1], Token_Called_By = "T15 Counter" });
            Assert.Equal(1, (int)Site.Post("api/PharmacyQMS/Update_Token_No_for_Close", new { ID = ids[2], Token_Closed_By = "T15 Counter" })["ReturnStatus"]);

            var open = Site.Get("api/PharmacyQMS/Get_Token_Details").Where(t => ((string)t["UHID"]).StartsWith("T15")).OrderBy(t => (int)t["TokenNo"]).ToList();
            // The closed token leaves the list. K1 is expected back at status 0 once K2 is called,
            // so only the latest called token shows 1.
            Assert.Equal(new[] { "T15-K1:0", "T15-K2:1" }, open.Select(t => (string)t["UHID"] + ":" + (string)t["Status"]));
            var rows = Site.Query("select Status,Token_Called_By,Token_Closed_By,Token_Closed_Time is not null from pharmacy_qms.token_generation where UHID like 'T15-K%' order by UHID").Rows;
            Assert.Equal(new object[] { "1", "T15 Counter" }, new[] { rows[1][0], rows[1][1] });
            // Closing sets Status "-1", the closer and a close time; the null check is converted
            // because its type depends on the driver.
            Assert.Equal(new object[] { "-1", "T15 Counter", 1 }, new[] { rows[2][0], rows[2][2], Convert.ToInt32(rows[2][3]) });
        }

        [Fact]
        public void Display_board_current_token_and_clock()
        {
            var ids = Tokens("T15-B1", 911, "T15-B2", 912);
            Site.Post("api/PharmacyQMS/Update_Token_No_for_Call", new { ID = ids[1], Token_Called_By = "T15 Counter" });
            // The board shows the token currently called, 912, not the lower waiting one.
            Assert.Equal(912, (int)Site.Get("api/PharmacyQMS/Get_Counter1_Token")["TokenNo"]);

            var clock = Site.Get("api/PharmacyQMS/Get_Current_Time");
            // The date is the day without a leading zero followed by -MMM-yyyy. The time's shape
            // is all that is checked, because the clock moves.
            Assert.Equal(DateTime.Today.Day + DateTime.Today.ToString("-MMM-yyyy"), (string)clock["Current_Date"]);
            Assert.Matches(@"^\d\d:\d\d:\d\d$", (string)clock["Current_Time"]);
        }
    }
}
