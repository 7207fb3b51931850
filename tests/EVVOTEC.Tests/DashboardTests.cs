/*
 * Seeds dashboard tables under T12 names, posts to the api/Dashboard routes and compares the
 * answers with figures worked out from the seed. Each test clears its own rows by user, branch or
 * location before inserting, so results are not mixed with earlier runs. The MIS and finance tests
 * pass this year's dates as @p parameters computed from the clock, which keeps the month-wise
 * totals apart from the fixed 2001 rows and from last year. Most figures come back as text, some
 * formatted to two decimals.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Dashboard: the management dashboard's login and its MIS, finance, live and referral figures.
    // Every seeded user, branch and location starts with T12.
    public class DashboardTests
    {
        [Fact]
        public void Dashboard_login_with_usage_log()
        {
            // Both users have password pw and Blocked 0 and differ only in Dashboard_VALRALIN: 1
            // for T12-dash and 0 for T12-dash2. The usage log is cleared too, so the log check
            // below sees only this test's attempts.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where Username like 'T12-dash%'; delete from doctors_handingover.login_usage_log where EmpID like 'T12-dash%';" +
                     "insert into helpdesk_it.userdetails_complaint (Username,Password,empname,Department,Blocked,Dashboard_VALRALIN) values ('T12-dash','pw','T12 Chief','Management','0','1'),('T12-dash2','pw','T12 Clerk','Billing','0','0')");
            var ok = Site.Post("api/Dashboard/LoginCheck_For_Dashboard", new { UserName = "T12-dash", Password = "pw" });
            Assert.Equal(1, (int)ok["ReturnStatus"]);
            Assert.Equal("T12 Chief", (string)ok["EmpName"]);
            // AdminPriority comes back as the text 1, the same value T12-dash holds in
            // Dashboard_VALRALIN.
            Assert.Equal("1", (string)ok["AdminPriority"]);
            Assert.Equal("Management", (string)ok["Department"]);
            // The first attempt has a wrong password, and the second has the right password for a
            // user whose dashboard flag is 0; both must be refused with the same message.
            foreach (var bad in new[] { new { UserName = "T12-dash", Password = "wrong" }, new { UserName = "T12-dash2", Password = "pw" } })
            {
                var no = Site.Post("api/Dashboard/LoginCheck_For_Dashboard", bad);
                Assert.Equal(0, (int)no["ReturnStatus"]);
                Assert.Equal("Invalid Login", (string)no["ReturnMessage"]);
            }
            // Sorting by Login_Details descending puts Success before Failure, and EmpID breaks
            // the tie between the two failures.
            var log = Site.Query("select EmpID,EmpName,Login_Details from doctors_handingover.login_usage_log where EmpID like 'T12-dash%' and Time_of_Use is not null order by Login_Details desc, EmpID");
            // Failed attempts are logged with an empty name, including T12-dash2, whose password
            // was right.
            Assert.Equal(new[] { "T12-dash|T12 Chief|Success", "T12-dash||Failure", "T12-dash2||Failure" }, log.Rows.Cast<System.Data.DataRow>().Select(r => r[0] + "|" + r[1] + "|" + r[2]));
        }

        [Fact]
        public void Daily_and_month_wise_MIS_operations_figures()
        {
            int year = DateTime.Now.Year;
            // The T12-Other row shares a date with T12-Branch and carries 999 OP visits, so any
            // leak of another branch into the answer would show. The @p0 to @p3 rows are this
            // year's 12 and 13 March and 2 April, plus last year's 13 March.
            Site.Sql("delete from revenue_details.mis_data where Branch='T12-Branch';" +
                     "insert into revenue_details.mis_data (Record_Billdate,Branch,Total_OP_Visits,New_Patient_Visits,Total_Admissions,DAMA,Cardiology_Count) values " +
                     "('2001-03-12','T12-Branch',100,40,10,1,5),('2001-03-13','T12-Branch',120,50,12,0,6),('2001-04-02','T12-Branch',90,30,8,2,4),('2001-03-13','T12-Other',999,9,9,9,9)," +
                     "(@p0,'T12-Branch',100,40,10,1,5),(@p1,'T12-Branch',200,50,12,0,6),(@p2,'T12-Branch',90,30,8,2,4),(@p3,'T12-Branch',1000,1,1,0,0)",
                     year + "-03-12", year + "-03-13", year + "-04-02", (year - 1) + "-03-13");
            var days = Site.Post("api/Dashboard/Get_MIS_Data_Details", new { FromDate = "2001-03-12", ToDate = "2001-03-13", Location = "T12-Branch" }).ToList();
            // Dates come back as day and abbreviated month together with the weekday name; the
            // first seeded day is a Monday. The April row lies outside the range.
            Assert.Equal(new[] { "12-Mar|Monday|100", "13-Mar|Tuesday|120" }, days.Select(d => d["Date_of_Visit"] + "|" + d["Day_Name"] + "|" + d["Total_OP_Visits"]));
            // DAMA and Cardiology_Count are returned as text: 1 from the 12th and 6 from the 13th.
            Assert.Equal("1", (string)days[0]["DAMA"]);
            Assert.Equal("6", (string)days[1]["Cardiology_Count"]);

            var months = Site.Post("api/Dashboard/Get_MTD_MIS_Data_Details", new { Location = "T12-Branch" }).ToList();
            // the months of this year only: last year's March and the 2001 rows are not added
            Assert.Equal(new[] { "Mar|300|90|22", "Apr|90|30|8" }, months.Select(m => m["Date_of_Visit"] + "|" + m["Total_OP_Visits"] + "|" + m["New_Patient_Visits"] + "|" + m["Total_Admissions"]));
            // A location with no rows yields an empty list.
            Assert.Empty(Site.Post("api/Dashboard/Get_MIS_Data_Details", new { FromDate = "2001-03-12", ToDate = "2001-03-13", Location = "T12-None" }));
        }

        [Fact]
        public void Daily_and_month_wise_finance_MIS()
        {
            int year = DateTime.Now.Year;
            // Amounts are seeded as numbers and are expected back as two-decimal text, so 2000
            // becomes 2000.00. The 2001-01-10 row with 99999 would inflate January if older years
            // were added.
            Site.Sql("delete from revenue_details.mis_finance where Location='T12-Loc';" +
                     "insert into revenue_details.mis_finance (Date,Location,Net_Revenue,OP_SelfPay,IP_Pharmacy) values " +
                     "('2001-03-12','T12-Loc',1000.50,300,50),('2001-03-13','T12-Loc',2000,400,60)," +
                     "(@p0,'T12-Loc',500,100,10),(@p1,'T12-Loc',700,100,20),(@p2,'T12-Loc',300,50,5),('2001-01-10','T12-Loc',99999,1,1)",
                     year + "-01-10", year + "-01-20", year + "-02-05");
            var days = Site.Post("api/Dashboard/Get_MIS_Finance_Data_Details", new { FromDate = "2001-03-12", ToDate = "2001-03-13", Location = "T12-Loc" }).ToList();
            Assert.Equal(new[] { "12-Mar|1000.50|300.00", "13-Mar|2000.00|400.00" }, days.Select(d => d["Date_of_Visit"] + "|" + d["Net_Revenue"] + "|" + d["OP_SelfPay"]));
            Assert.Equal("T12-Loc", (string)days[0]["Location"]);

            // the current year only, month by month
            var months = Site.Post("api/Dashboard/Get_MTD_MIS_Finance_Data_Details", new { Location = "T12-Loc" }).ToList();
            // January totals this year's 10th and 20th: revenue 500+700=1200.00 and IP pharmacy
            // 10+20=30.00. February holds the single 300 and 5 row.
            Assert.Equal(new[] { "Jan|1200.00|30.00", "Feb|300.00|5.00" }, months.Select(m => m["Date_of_Visit"] + "|" + m["Net_Revenue"] + "|" + m["IP_Pharmacy"]));
        }

        [Fact]
        public void Live_OP_IP_ER_counts_and_hourly_increments()
        {
            // T12-Loc has a null ER at 09:00 and a null OP at 11:00. T12-Hr has full figures for
            // two hours. T12-Hn has a null ER at 09:00 and 10:00 and real ER figures only at
            // 11:00.
            Site.Sql("delete from revenue_details.mis_live_data where Location like 'T12-%';" +
                     "insert into revenue_details.mis_live_data (Time,Location,OP_Count,OP_Revenue,IP_Count,IP_Revenue,ER_Count,ER_Revenue,Total_Count,Total_Revenue) values " +
                     "('09:00','T12-Loc',10,1000,2,500,null,null,12,1500),('10:00','T12-Loc',25,2600,3,900,4,400,32,3900),('11:00','T12-Loc',null,null,3,900,4,400,7,1300)," +
                     "('09:00','T12-Hr',10,1000,2,500,1,100,13,1600),('10:00','T12-Hr',25,2600,3,900,4,400,32,3900)," +
                     "('09:00','T12-Hn',10,1000,2,500,null,null,12,1500),('10:00','T12-Hn',20,2000,2,500,null,null,22,2500),('11:00','T12-Hn',30,3000,2,500,3,300,35,3800)");
            var live = Site.Post("api/Dashboard/Get_Live_MIS_Data", new { Location = "T12-Loc" }).ToList();
            // The 11:00 row with a null OP is missing from the answer, while the null ER at 09:00
            // comes back as 0.
            Assert.Equal(new[] { "09:00|10|0|12", "10:00|25|4|32" }, live.Select(l => l["Time"] + "|" + l["OP_Count"] + "|" + l["ER_Count"] + "|" + l["Total_Count"]));
            // Revenue comes back as a number rather than text.
            Assert.Equal(1500.0, (double)live[0]["Total_Revenue"]);

            var hourly = Site.Post("api/Dashboard/Get_Live_MIS_Data_for_Hourly", new { Location = "T12-Hr" }).ToList();
            // The first hour is reported as seeded and each later hour as the change from the hour
            // before: at 10:00, OP 25-10=15, IP 3-2=1, ER 4-1=3 and total 32-13=19.
            Assert.Equal(new[] { "09:00|10|2|1|13", "10:00|15|1|3|19" }, hourly.Select(l => l["Time"] + "|" + l["OP_Count"] + "|" + l["IP_Count"] + "|" + l["ER_Count"] + "|" + l["Total_Count"]));
            Assert.Equal(1600.0, (double)hourly[1]["OP_Revenue"]);
            // OP revenue is 2600-1000=1600 and total revenue is 3900-1600=2300.
            Assert.Equal(2300.0, (double)hourly[1]["Total_Revenue"]);
            // hours with no ER figures count 0, before and after them
            Assert.Equal(new[] { "09:00|0|0", "10:00|0|0", "11:00|3|300" }, Site.Post("api/Dashboard/Get_Live_MIS_Data_for_Hourly", new { Location = "T12-Hn" }).Select(l => l["Time"] + "|" + l["ER_Count"] + "|" + l["ER_Revenue"]));
        }

        [Fact]
        public void Top_5_OP_referral_sources()
        {
            // Within 12 and 13 March the outpatient counts are Self 3 (two of them on the 12th, at
            // 09:00 and 10:00), Doctor 2, and 1 each for Camp, the empty type, A, B and C. The
            // InPatients row and the Camp visit on the 20th must not be counted.
            Site.Sql("delete from revenue_details.ci_revenue where Branch='T12-Branch';" +
                     "insert into revenue_details.ci_revenue (Report_Name,Revenue_Reffered_Type,Record_Billdate,Branch) values " +
                     "('OutPatients_Visits','T12 Self','2001-03-12 09:00','T12-Branch'),('OutPatients_Visits','T12 Self','2001-03-12 10:00','T12-Branch'),('OutPatients_Visits','T12 Self','2001-03-13','T12-Branch')," +
                     "('OutPatients_Visits','T12 Doctor','2001-03-12','T12-Branch'),('OutPatients_Visits','T12 Doctor','2001-03-13','T12-Branch'),('OutPatients_Visits','T12 Camp','2001-03-13','T12-Branch')," +
                     "('OutPatients_Visits','','2001-03-13','T12-Branch'),('InPatients','T12 Camp','2001-03-13','T12-Branch'),('OutPatients_Visits','T12 Camp','2001-03-20','T12-Branch')," +
                     "('OutPatients_Visits','T12 A','2001-03-13','T12-Branch'),('OutPatients_Visits','T12 B','2001-03-13','T12-Branch'),('OutPatients_Visits','T12 C','2001-03-13','T12-Branch')");
            // Both routes are expected to give the same top five for the same input.
            foreach (var route in new[] { "Get_Referred_Type_Details", "Get_Referred_Type_for_Revenue" })
            {
                var top = Site.Post("api/Dashboard/" + route, new { FromDate = "2001-03-12", ToDate = "2001-03-13", Location = "T12-Branch" }).ToList();
                Assert.Equal(5, top.Count);
                Assert.Equal(new[] { "T12 Self|3", "T12 Doctor|2" }, top.Take(2).Select(t => t["Revenue_Reffered_Type"] + "|" + t["Count1"]));
                // Five types are tied at 1 for the last three places, so only their counts are
                // checked, not which types appear.
                Assert.All(top.Skip(2), t => Assert.Equal(1, (int)t["Count1"]));
            }
        }
    }
}
