/*
 * Seeds one set of follow-up calls and reads them through the agent-wise and disposition-wise
 * summaries. It uses two windows: two months within one year, and a span crossing the year end.
 * Seed runs at the start of each test, so neither test depends on the other's data.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License MHC/PHC follow-up call summaries (by agent, by agent and disposition) over his_db.phc_followup_details;
    // every seeded agent starts with T17F and every call falls in 2001, but T17F-W's, from November 2001 to February 2002.
    public class MhcFollowupReportTests
    {
        /// <summary>
        /// Both bounds count: the March and April calls are kept and the June call is dropped.
        /// </summary>
        static readonly object Spring = new { Month1 = "3", Month2 = "4", Year1 = "2001", Year2 = "2001" };
        /// <summary>
        /// Month2 is smaller than Month1, with a later Year2, so the window runs across the year
        /// end and catches both T17F-W calls.
        /// </summary>
        static readonly object Winter = new { Month1 = "11", Month2 = "2", Year1 = "2001", Year2 = "2002" };

        static void Seed()
        {
            Site.Sql("delete from his_db.phc_followup_details where Called_By like 'T17F%';" +
                     "insert into his_db.phc_followup_details (`Visit Date`,Called_By,Disposition,Disposition_2nd_Chance) values " +
                     "('2001-03-05','T17F-A','Appointment booked',null),('2001-04-20','T17F-A','Not reachable','Appointment booked')," +
                     "('2001-04-21','T17F-A','Not reachable',null),('2001-03-30','T17F-B','Busy',null),('2001-06-01','T17F-B','Appointment booked',null)," +
                     "('2001-11-10','T17F-W','Appointment booked',null),('2002-02-10','T17F-W','Busy',null)");
        }

        [Fact]
        public void MHC_follow_up_agent_wise_call_summary()
        {
            Seed();
            var rows = Site.Post("api/License/Get_Summary_Report_MHC_Followup_Agent_wise", Spring).Where(r => ((string)r["Agent"]).StartsWith("T17F")).OrderBy(r => (string)r["Agent"]).ToList();
            Assert.Equal(new[] { "T17F-A", "T17F-B" }, rows.Select(r => (string)r["Agent"]));
            // T17F-A has 3 rows but 4 attempts and 2 bookings, because a second-chance disposition
            // counts as another attempt and its booking counts too. T17F-B keeps only its March
            // call.
            Assert.Equal(new[] { "4", "2" }, new[] { (string)rows[0]["No_of_calls_attempt"], (string)rows[0]["No_of_appointment_booked"] });
            Assert.Equal(new[] { "1", "0" }, new[] { (string)rows[1]["No_of_calls_attempt"], (string)rows[1]["No_of_appointment_booked"] });
            var winter = Site.Post("api/License/Get_Summary_Report_MHC_Followup_Agent_wise", Winter).Where(r => ((string)r["Agent"]).StartsWith("T17F")).Single();
            Assert.Equal(new[] { "T17F-W", "2", "1" }, new[] { (string)winter["Agent"], (string)winter["No_of_calls_attempt"], (string)winter["No_of_appointment_booked"] });
        }

        [Fact]
        public void PHC_follow_up_calls_by_agent_and_disposition()
        {
            Seed();
            var rows = Site.Post("api/License/Get_Summary_Report_MHC_Followup_Disposition_wise", Spring).Where(r => ((string)r["Agent"]).StartsWith("T17F"));
            // Only the first Disposition is grouped here, so T17F-A's second-chance booking does
            // not raise its 'Appointment booked' count of 1. Rows are expected in agent, then
            // disposition, order.
            Assert.Equal(new[] { "T17F-A Appointment booked 1", "T17F-A Not reachable 2", "T17F-B Busy 1" },
                         rows.Select(r => r["Agent"] + " " + r["Disposition"] + " " + r["Count"]));
            Assert.Equal(new[] { "T17F-W Appointment booked 1", "T17F-W Busy 1" }, Site.Post("api/License/Get_Summary_Report_MHC_Followup_Disposition_wise", Winter)
                         .Where(r => ((string)r["Agent"]).StartsWith("T17F")).Select(r => r["Agent"] + " " + r["Disposition"] + " " + r["Count"]));
        }
    }
}
