/*
 * Tests the rota routes in four groups. The first is logins and password changes for the rota and
 * vehicle-booking rights. The second is the department, doctor, footer and month masters. The
 * third is creating a month of empty rota days, filling, viewing and approving them. The fourth is
 * the travel request and doctor occupancy screens. Users is a shared insert prefix whose column
 * list fixes the order of every seeded user tuple. Rota tests call CleanRota and then NewMonth,
 * which creates the day rows that later calls fill or read. The import test posts a body that is
 * not a workbook, checks that the server still answers logins, and then deletes the files the
 * imports wrote.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Rota routes (Controllers/RotaController.cs): the duty rota app (login, masters, monthly rota, views,
    // approval), its travel request screens and the July 2022 doctor sheet; every seeded value starts with T9.
    // api/Rota/import (Excel through OleDb/ACE) cannot read a workbook here: its test checks only that the site goes on.
    public class RotaTests
    {
        /// <summary>
        /// Column order is Username, Password, empno, empname, Department, Blocked, Online_Rota,
        /// Vehicle_Booking. Each test's tuples follow it, with null for the right that test does
        /// not use.
        /// </summary>
        const string Users = "insert into helpdesk_it.userdetails_complaint (Username,Password,empno,empname,Department,Blocked,Online_Rota,Vehicle_Booking) values ";

        /// <summary>
        /// Returns the raw JSON answer so that callers can read ReturnStatus, ReturnMessage or the
        /// user fields.
        /// </summary>
        static JToken Login(string route, string user, string password)
        {
            return Site.Post("api/Rota/" + route, new { UserName = user, Password = password });
        }

        static void NewMonth(string department, string month, string from, string to)
        {
            Assert.Equal(1, (int)Site.Post("api/Rota/Update_Empty_Rota", new { Department = department, Month_of_Rota = month, FromDate = from, ToDate = to })["ReturnStatus"]);
        }

        /// <summary>
        /// Clears both the day rows and the month headers for every T9 department, so the counts in
        /// later asserts hold on reruns.
        /// </summary>
        static void CleanRota()
        {
            Site.Sql("delete from rota.rotadetails where Department like 'T9%'; delete from rota.rota_details_departmentwise where Department like 'T9%';");
        }

        [Fact]
        public void Excel_imports_leave_the_site_answering()
        {
            // no OleDb provider here: both imports answer an empty list, and the connections they leave behind do not end the server
            string workbook = new string('x', 200);
            try
            {
                // Three rounds of both imports, each expected to answer an empty list.
                for (int i = 0; i < 3; i++)
                {
                    Assert.Empty(Site.Post("api/Rota/import", workbook));
                    Assert.Empty(Site.Post("api/License/import_Excel", workbook));
                }
                // A hundred logins after the failed imports must each still answer 0 for an
                // unknown user, which shows the server keeps serving requests.
                for (int i = 0; i < 100; i++)
                    Assert.Equal(0, (int)Login("LoginCheck", "T9-none", "pw")["ReturnStatus"]);
            }
            finally
            {
                // Deletes only the files in src/KRAImport and src/Bulkupload whose whole text
                // equals the posted JSON body. Because it sits in finally, the cleanup runs even
                // when an assert fails.
                foreach (var folder in new[] { "KRAImport", "Bulkupload" })
                    foreach (var file in Directory.GetFiles(Path.Combine(Site.Checkout, "src", folder)).Where(f => File.ReadAllText(f) == "\"" + workbook + "\"")) File.Delete(file);
            }
        }

        [Fact]
        public void Rota_login_user_name_and_password_change()
        {
            // T9-RO1 has rota right 2 and is not blocked, T9-RO2 has right 0, and T9-RO3 has right
            // 1 but is blocked. Only RO1 is expected to log in.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T9-RO%';" + Users +
                     "('T9-RO1','pw1','T9-RE1','T9 Anu','Cardiology','0','2',null),('T9-RO2','pw2','T9-RE2','T9 Babu','Neurology','0','0',null),('T9-RO3','pw3','T9-RE3','T9 Chitra','ICU','1','1',null)");
            var ok = Login("LoginCheck", "T9-RO1", "pw1");
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            // AdminPriority echoes the Online_Rota value 2, and Department comes from the user
            // row.
            Assert.Equal("T9 Anu|Cardiology|2", ok["EmpName"] + "|" + ok["Department"] + "|" + ok["AdminPriority"]);
            // Three refusals in turn: a wrong password, no right, and a blocked user. Each must
            // answer 0 with "Invalid Login".
            foreach (var bad in new[] { Login("LoginCheck", "T9-RO1", "wrong"), Login("LoginCheck", "T9-RO2", "pw2"), Login("LoginCheck", "T9-RO3", "pw3") })
            {
                Assert.Equal(0, (int)bad["ReturnStatus"]);
                Assert.Equal("Invalid Login", (string)bad["ReturnMessage"]);
            }
            // the name lookup takes the employee number in UserName
            Assert.Equal("T9 Babu", (string)Site.Post("api/Rota/Get_User_Name", new { UserName = "T9-RE2" })["EmpName"]);
            // An unknown employee number answers a null EmpName, not an error.
            Assert.Null((string)Site.Post("api/Rota/Get_User_Name", new { UserName = "T9-none" })["EmpName"]);

            var changed = Site.Post("api/Rota/ChangePasswordDetails", new { UserName = "T9-RO1", NewPassword = "new1" });
            Assert.Equal(1, (int)changed["ReturnStatus"]);
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            Assert.Equal(1, (int)Login("LoginCheck", "T9-RO1", "new1")["ReturnStatus"]);
            // After the change, the old password pw1 is refused.
            Assert.Equal(0, (int)Login("LoginCheck", "T9-RO1", "pw1")["ReturnStatus"]);
        }

        [Fact]
        public void Rota_masters_departments_doctors_footer_and_month()
        {
            // The doctor masters table gets two doctors in T9 Cardio and one in T9 Neuro.
            // rota_month is emptied without a T9 filter and given a single row, so the month list
            // must hold exactly that value.
            Site.Sql("delete from rota.department where Department like 'T9%'; delete from rota.doctor_details where Doctor like 'T9%'; delete from rota.footer where Department like 'T9%';" +
                     "delete from rota.`doctor masters` where Name like 'T9%'; insert into rota.`doctor masters` values ('T9 Dr Ravi','9000000001','T9 Cardio'),('T9 Dr Uma','9000000002','T9 Cardio'),('T9 Dr Vel','9000000003','T9 Neuro');" +
                     "delete from rota.rota_month; insert into rota.rota_month values ('T9 Dec-2030');");
            Assert.Equal("1", (string)Site.Post("api/Rota/Insert_Dept_Details", new { Department = "T9 Cardio" })["Status"]);
            Assert.Equal("1", (string)Site.Post("api/Rota/Insert_Dept_Details", new { Department = "T9 Neuro" })["Status"]);
            // A repeated department is refused with Status "-1", returned as a string.
            Assert.Equal("-1", (string)Site.Post("api/Rota/Insert_Dept_Details", new { Department = "T9 Cardio" })["Status"]);
            var departments = Site.Get("api/Rota/Get_Dept_Info").Where(d => ((string)d["Department"]).StartsWith("T9")).ToList();
            Assert.Equal(new[] { "T9 Cardio", "T9 Neuro" }, departments.Select(d => (string)d["Department"]));
            // The list's id is compared as text with the table id of T9 Neuro.
            Assert.Equal(Site.Query("select id from rota.department where Department='T9 Neuro'").Rows[0][0].ToString(), (string)departments[1]["id"]);

            Assert.Equal(1, (int)Site.Post("api/Rota/Inser_Doctor_Details", new { Doctor = "T9 Dr New", Department = "T9 Cardio", Short_Code = "DN" })["ReturnStatus"]);
            // The same doctor, department and short code a second time answers -1.
            Assert.Equal(-1, (int)Site.Post("api/Rota/Inser_Doctor_Details", new { Doctor = "T9 Dr New", Department = "T9 Cardio", Short_Code = "DN" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/Rota/Inser_Doctor_Details", new { Doctor = "T9 Dr New", Department = "T9 Neuro", Short_Code = "DN" })["ReturnStatus"]);
            Assert.Equal(2, Site.Query("select * from rota.doctor_details where Doctor='T9 Dr New' and Short_Code='DN'").Rows.Count);
            // the department's doctors come from the doctor master
            Assert.Equal(new[] { "T9 Dr Ravi - 9000000001", "T9 Dr Uma - 9000000002" }, Site.Post("api/Rota/Get_Doctor_Details_Deptwise", new { Department = "T9 Cardio" }).Select(d => (string)d["Doctor"]));

            Assert.Equal(1, (int)Site.Post("api/Rota/Inser_Footer_Details", new { Department = "T9 Cardio", Footer = "T9 call 100" })["ReturnStatus"]);
            Assert.Equal(1, (int)Site.Post("api/Rota/Inser_Footer_Details", new { Department = "T9 Cardio", Footer = "T9 call 200" })["ReturnStatus"]);
            // After two inserts, only the later footer "T9 call 200" is returned, so a new footer
            // replaces the department's earlier one.
            Assert.Equal(new[] { "T9 call 200" }, Site.Post("api/Rota/Get_Footer_details", new { Department = "T9 Cardio" }).Select(f => (string)f["Footer"]));
            // A department with no footer yields an empty list.
            Assert.Empty(Site.Post("api/Rota/Get_Footer_details", new { Department = "T9 Neuro" }));

            Assert.Equal(new[] { "T9 Dec-2030" }, Site.Get("api/Rota/Get_Rota_Month_Details").Select(m => (string)m["Month_of_Rota"]));
            Site.Post("api/Rota/Update_Current_Rota_Month", new { Month_of_Rota = "T9 Jan-2031" });
            Assert.Equal(new[] { "T9 Jan-2031" }, Site.Get("api/Rota/Get_Rota_Month_Details").Select(m => (string)m["Month_of_Rota"]));
        }

        [Fact]
        public void Create_a_month_and_fill_on_call_doctors()
        {
            CleanRota();
            NewMonth("T9 Cardio", "T9 Jan-2031", "2031-01-30", "2031-02-02");
            Assert.Equal(new[] { "2031-01-30", "2031-01-31", "2031-02-01", "2031-02-02" },
                Site.Query("select RotaDate from rota.rotadetails where Department='T9 Cardio' and Month_of_Rota='T9 Jan-2031' order by RotaDate").Rows.Cast<System.Data.DataRow>().Select(r => ((DateTime)r[0]).ToString("yyyy-MM-dd")));
            Assert.Equal("0", Site.Query("select Status from rota.rota_details_departmentwise where Department='T9 Cardio' and Month_of_Rota='T9 Jan-2031'").Rows[0][0]);

            // Days are matched by RotaDate_Dummy in yyyy-MM-dd form. Only 31 Jan and 1 Feb are
            // filled.
            var saved = Site.Post("api/Rota/InserRotaDetails", new object[] {
                new { RotaDate_Dummy = "2031-01-31", Department = "T9 Cardio", First_on_Call = "T9 Dr Ravi", Second_on_Call = "T9 Dr Uma", Third_on_Call = "T9 Dr Vel" },
                new { RotaDate_Dummy = "2031-02-01", Department = "T9 Cardio", First_on_Call = "T9 Dr Uma", Second_on_Call = "T9 Dr Ravi", Third_on_Call = "" } });
            Assert.Equal(1, (int)saved["ReturnStatus"]);
            var rows = Site.Query("select `1st_on_Call`,`2nd_on_Call`,`3rd_on_Call` from rota.rotadetails where Department='T9 Cardio' order by RotaDate");
            // Unfilled days keep a null 1st_on_Call and show as "". The empty Third_on_Call is
            // stored as an empty string, which gives the trailing slash in "T9 Dr Uma/T9 Dr
            // Ravi/".
            Assert.Equal(new[] { "", "T9 Dr Ravi/T9 Dr Uma/T9 Dr Vel", "T9 Dr Uma/T9 Dr Ravi/", "" },
                rows.Rows.Cast<System.Data.DataRow>().Select(r => r[0] == DBNull.Value ? "" : r[0] + "/" + r[1] + "/" + r[2]));
            // An empty array saves nothing and answers ReturnStatus 0.
            Assert.Equal(0, (int)Site.Post("api/Rota/InserRotaDetails", new object[0])["ReturnStatus"]);
        }

        [Fact]
        public void Rota_views_by_department_date_and_all()
        {
            CleanRota();
            NewMonth("T9 Cardio", "T9 Mar-2031", "2031-03-01", "2031-03-02");
            // T9 Cardio gets 1 and 2 March, while T9 Neuro gets 2 March only. That gives three T9
            // rows in total and two on 2 March.
            NewMonth("T9 Neuro", "T9 Mar-2031", "2031-03-02", "2031-03-02");
            // Fills the second Cardio day directly so the views have a doctor and editor to
            // return.
            Site.Sql("update rota.rotadetails set `1st_on_Call`='T9 Dr Ravi',ModifiedBy='T9 Admin' where Department='T9 Cardio' and RotaDate='2031-03-02'");

            var cardio = Site.Post("api/Rota/Get_Rota_Details_for_Department", new { Department = "T9 Cardio", Month_of_Rota = "T9 Mar-2031" }).ToList();
            Assert.Equal(2, cardio.Count);
            // cardio[1] is 2 March. The 1st_on_Call column is returned as First_on_Call.
            Assert.Equal("T9 Dr Ravi", (string)cardio[1]["First_on_Call"]);
            Assert.Equal("T9 Admin", (string)cardio[1]["ModifiedBy"]);
            Assert.Contains("2031", (string)cardio[1]["RotaDate"]);

            var day = Site.Post("api/Rota/Get_Rota_Details_for_Date", new { FromDate = "2031-03-02" }).Where(r => ((string)r["Department"]).StartsWith("T9")).OrderBy(r => (string)r["Department"]).ToList();
            Assert.Equal(new[] { "T9 Cardio", "T9 Neuro" }, day.Select(r => (string)r["Department"]));
            // The date view returns RotaDate as dd/MM/yyyy and RotaDate_Dummy as yyyy-MM-dd for
            // the same day.
            Assert.Equal("02/03/2031", (string)day[0]["RotaDate"]);
            Assert.Equal("2031-03-02", (string)day[0]["RotaDate_Dummy"]);

            var all = Site.Get("api/Rota/Get_Rota_Details_for_All_Department").Where(r => ((string)r["Department"]).StartsWith("T9")).ToList();
            Assert.Equal(3, all.Count);
            // The strings are sorted by the test, so both "02/03/2031" rows follow "01/03/2031".
            Assert.Equal(new[] { "01/03/2031", "02/03/2031", "02/03/2031" }, all.Select(r => (string)r["RotaDate"]).OrderBy(d => d));
        }

        [Fact]
        public void Rota_approval_by_month()
        {
            CleanRota();
            NewMonth("T9 Cardio", "T9 Apr-2031", "2031-04-05", "2031-04-06");
            NewMonth("T9 Cardio", "T9 May-2031", "2031-05-01", "2031-05-01");
            var months = Site.Post("api/Rota/Get_rota_Details_for_Approval", new { Department = "T9 Cardio" }).ToList();
            // Both months are listed at Status 0, April before May. The test does not sort them.
            Assert.Equal(new[] { "T9 Apr-2031:0", "T9 May-2031:0" }, months.Select(m => m["Month_of_Rota"] + ":" + m["Status"]));

            var days = Site.Post("api/Rota/Get_Rota_Details_for_Department_for_Approval", new { Department = "T9 Cardio", Month_of_Rota = "T9 Apr-2031" }).ToList();
            // RotaDay gives the weekday name. 5 April 2031 is a Saturday and the 6th a Sunday.
            Assert.Equal(new[] { "05/04/2031 Saturday", "06/04/2031 Sunday" }, days.Select(d => d["RotaDate"] + " " + d["RotaDay"]));
            Assert.Equal("2031-04-05", (string)days[0]["RotaDate_Dummy"]);

            Site.Post("api/Rota/Approve_Rota_Details", new { id = (string)months[0]["id"] });
            Assert.Equal(new[] { "T9 Apr-2031:1", "T9 May-2031:0" }, Site.Post("api/Rota/Get_rota_Details_for_Approval", new { Department = "T9 Cardio" }).Select(m => m["Month_of_Rota"] + ":" + m["Status"]));
        }

        [Fact]
        public void Vehicle_booking_login_user_name_and_password_change()
        {
            // T9-VL1 has vehicle right 2 and T9-VL2 has right 0. userdetails_vehicle holds a
            // second name, "T9 Devi V", for employee T9-VE1.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T9-VL%'; delete from vehicle_booking.userdetails_vehicle where empno like 'T9%';" + Users +
                     "('T9-VL1','pw1','T9-VE1','T9 Devi','Transport','0',null,'2'),('T9-VL2','pw2','T9-VE2','T9 Elan','Stores','0',null,'0');" +
                     "insert into vehicle_booking.userdetails_vehicle values ('T9-VE1','T9 Devi V')");
            var ok = Login("LoginCheck_Vehicle_Booking", "T9-VL1", "pw1");
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            // The login returns the helpdesk name "T9 Devi", not the vehicle table's name.
            Assert.Equal("T9 Devi|Transport|2", ok["EmpName"] + "|" + ok["Department"] + "|" + ok["AdminPriority"]);
            Assert.Equal("Invalid Login", (string)Login("LoginCheck_Vehicle_Booking", "T9-VL2", "pw2")["ReturnMessage"]);
            Assert.Equal(0, (int)Login("LoginCheck_Vehicle_Booking", "T9-VL1", "wrong")["ReturnStatus"]);

            // This lookup goes to api/License and returns "T9 Devi V" from userdetails_vehicle,
            // keyed by employee number.
            Assert.Equal("T9 Devi V", (string)Site.Post("api/License/Get_User_Name_Vehicle", new { UserName = "T9-VE1" })["EmpName"]);

            var changed = Site.Post("api/Rota/ChangePasswordDetails_Vehicle", new { UserName = "T9-VL1", NewPassword = "new1" });
            Assert.Equal("Password Changed Successfully", (string)changed["ReturnMessage"]);
            // the changed password is the one the login checks
            Assert.Equal(1, (int)Login("LoginCheck_Vehicle_Booking", "T9-VL1", "new1")["ReturnStatus"]);
            // After the change, the old password pw1 is refused.
            Assert.Equal(0, (int)Login("LoginCheck_Vehicle_Booking", "T9-VL1", "pw1")["ReturnStatus"]);
        }

        [Fact]
        public void Vehicle_booking_request_list_and_first_level_approval()
        {
            VehicleTests.CleanRequisitions();
            var request = new { Type_of_Travel = "Official", Date_of_Journey = "2031-06-10", From = "T9 Chennai", To = "T9 Vellore", Mode_of_Transportation = "Car", Purpose = "Camp",
                Time_of_Dept = "07:00", Time_of_Arrival = "19:00", TravellerName = "T9 Farook", TravellerContactNo = "9000000011" };
            // The insert answers with the saved request, whose TravellerName is checked.
            Assert.Equal("T9 Farook", (string)Site.Post("api/Rota/Insert_Vehicle_Booking_Details", request)["TravellerName"]);
            // A second request that sends only some fields, so later asserts show it is still
            // stored and listed.
            Site.Post("api/Rota/Insert_Vehicle_Booking_Details", new { Type_of_Travel = "Personal", Date_of_Journey = "2031-06-11", From = "T9 A", To = "T9 B", TravellerName = "T9 Geetha" });

            var list = Site.Get("api/Rota/Get_Vehicle_Booking_Details").Where(r => ((string)r["TravellerName"]).StartsWith("T9")).ToList();
            // The test does not sort, so the list is expected in insert order: Farook, then
            // Geetha.
            Assert.Equal(new[] { "T9 Farook", "T9 Geetha" }, list.Select(r => (string)r["TravellerName"]));
            // Date_of_Journey '2031-06-10' comes back as "10/06/2031", and a new request starts
            // with ApprovedStatus "0".
            Assert.Equal("Official|10/06/2031|T9 Chennai|T9 Vellore|Car|Camp|07:00|19:00|9000000011|0", string.Join("|", new[] { "Type_of_Travel", "Date_of_Journey", "From", "To", "Mode_of_Transportation", "Purpose", "Time_of_Dept", "Time_of_Arrival", "TravellerContactNo", "ApprovedStatus" }.Select(c => (string)list[0][c])));

            Site.Post("api/Rota/Approve_First_Level", new { id = (string)list[0]["id"] });
            // Only Farook's request moves to "1". Geetha's stays "0".
            Assert.Equal(new[] { "1", "0" }, Site.Get("api/Rota/Get_Vehicle_Booking_Details").Where(r => ((string)r["TravellerName"]).StartsWith("T9")).Select(r => (string)r["ApprovedStatus"]));
        }

        [Fact]
        public void Doctor_occupancy_admissions_and_discharges_sheet()
        {
            // The occupancy, admission and discharge tables have one column per day, named
            // dd-MM-yyyy. Only a few day columns are filled, so the rest stay null.
            Site.Sql("delete from his_db.book1 where DoctorName like 'T9%'; delete from his_db.occupancy where `Doctor Name` like 'T9%'; delete from his_db.`ip admission` where `Doctor Name` like 'T9%'; delete from his_db.discharge where `Doctor Name` like 'T9%';" +
                     "insert into his_db.book1 values ('T9 Dr Ravi','T9 Neuro'),('T9 Dr Uma','T9 Cardio');" +
                     "insert into his_db.occupancy (`Doctor Name`,`01-07-2022`,`24-07-2022`) values ('T9 Dr Ravi','5','7'),('T9 Dr Uma','3','4');" +
                     "insert into his_db.`ip admission` (`Doctor Name`,`05-07-2022`) values ('T9 Dr Ravi','2');" +
                     "insert into his_db.discharge (`Doctor Name`,`12-07-2022`,`24-07-2022`) values ('T9 Dr Ravi','1','3');");
            var doctors = Site.Get("api/Rota/Get_Doctors_Details").Where(d => ((string)d["Doctor"]).StartsWith("T9")).ToList();
            // ordered by department
            Assert.Equal(new[] { "T9 Dr Uma T9 Cardio", "T9 Dr Ravi T9 Neuro" }, doctors.Select(d => d["Doctor"] + " " + d["Department"]));
            var ravi = doctors[1];
            // Each field is a letter and a day of July 2022: o from occupancy, a from admission, d
            // from discharge. For example, o24 is Ravi's 24-07-2022 occupancy, 7. a6 has no value,
            // so it joins as an empty part.
            Assert.Equal("5|7|2||1|3", ravi["o1"] + "|" + ravi["o24"] + "|" + ravi["a5"] + "|" + ravi["a6"] + "|" + ravi["d12"] + "|" + ravi["d24"]);
            Assert.Equal("3|4", doctors[0]["o1"] + "|" + doctors[0]["o24"]);
            // Uma has no admission row, so her a1 is null.
            Assert.Null((string)doctors[0]["a1"]);
        }
    }
}
