/*
 * Computes an employee's checklist scores in one Web API POST call that takes a VitalModel and
 * returns the same instance. For each checklist table it counts that employee's 'Yes' answers,
 * turns the count into a percentage of the table's question columns, and for some tables assigns a
 * band label from Average to Excellent. The percentages are then averaged into the group scores
 * Part2_Count to Part5_Count, and those feed Over_All_Per, so the blocks must run in order because
 * each average reads fields that earlier blocks filled. One MySqlConnection is shared by every
 * query and is opened and closed around each one. The method ends by reading who registered four
 * of the tables and when, and any exception ends the sequence early while the fields set so far
 * are still returned.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using OnlineModel;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;


namespace EVVOTEC.Controllers
{
    public partial class CRBController : ApiController
    {
        #region Get_Tab_Count

        /// <summary>
        /// The route and POST verb bind the request, and q arrives from the request body. Only
        /// q.Employee_No is read as input; every other field touched below is output written onto
        /// q. The steps run top to bottom with no branching between tables: 29 counting queries,
        /// two queries that read a stored percentage, and four reader queries for registration
        /// details. Each group average reads fields set by the blocks above it, so a block moved
        /// below its average would feed that average an unset value.
        /// </summary>
        [System.Web.Http.HttpPost]
        [Route("api/CRB/Get_Emergency_Codes_Count_Details")]
        [ActionName("CurrentMonth")]
        public VitalModel Get_Emergency_Codes_Count_Details(VitalModel q)
        {
            // This one connection object serves every query below. Each block opens it, runs one
            // command and closes it, so it is never held open across two queries. The finally
            // block disposes it whether the sequence finishes or stops on an exception.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));

            // Any exception inside this block jumps to the empty catch: a failed Open, a SQL
            // error, or a failed number or date conversion. The remaining blocks are then skipped,
            // and q comes back with only the fields set before the failure.
            try
            {
                // COUNT over a CASE that yields 1 for 'Yes' and NULL otherwise counts the matching
                // rows, because COUNT skips NULLs. Adding the eight per-column counts gives the
                // total 'Yes' answers across all of the employee's rows in emergency_codes. An
                // aggregate without GROUP BY returns one row even when the employee has no rows,
                // and that row then holds 0.
                MySqlCommand cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.emergency_codes where Employee_No=@Employee_No ", conn);
                // The employee number is bound as a parameter rather than spliced into the SQL
                // text. AddWithValue infers the MySQL type from the runtime type of q.Employee_No.
                // Every later block adds it again, because each new MySqlCommand starts with an
                // empty parameter collection.
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                // Text marks the command as a raw SQL statement rather than a stored procedure
                // name; each scoring block sets it the same way.
                cmd.CommandType = CommandType.Text;
                // Open has to come after the command is built and before ExecuteScalar. The
                // matching Close is needed because opening an already open connection in the next
                // block would throw.
                conn.Open();
                object res;
                // ExecuteScalar returns the first column of the first row, which here is the
                // summed count. MySQL produces the sum of COUNTs as a BIGINT, so it arrives as a
                // long.
                res = cmd.ExecuteScalar();
                // A null result means no row came back; substituting 0 lets the conversion below
                // proceed. An aggregate query like this one always yields a row, so in this block
                // the substitution matters only for the pattern's sake, and it becomes meaningful
                // in the stored-percentage reads further down.
                if (res == null) res = 0;
                // Closing before the conversion is safe because the scalar value is already held
                // in res and needs no open connection. It also leaves the connection closed, which
                // the next block's Open relies on.
                conn.Close();
                // The value goes through its text form before Convert.ToInt32, so any result whose
                // text is a whole number converts. A count beyond int range would throw
                // OverflowException and end the method through the catch.
                q.Emergency_Codes_Count = Convert.ToInt32(res.ToString());
                // The divisor 8 is the number of question columns counted above. With one row per
                // employee, 5 Yes answers give 5 / 8 = 0.625, times 100 = 62.5, rounded to two
                // places. Because the count spans every row for the employee, two rows with all 8
                // answered Yes give 16 and a percentage of 200.
                q.Emergency_Codes_Per = Math.Round(((Convert.ToDouble(q.Emergency_Codes_Count) / 8) * 100), 2);

                // The bands are tested in sequence. For the values this table yields with a single
                // row, all multiples of 12.5, exactly one test matches: 0 to 37.5 is Average, 50
                // is Fair, 62.5 and 75 are Good, 87.5 is Very Good and 100 is Excellent. A value
                // strictly between 49 and 50, strictly between 50 and 51, or below 0 matches no
                // test and leaves Emergency_Codes_Status as it came in.
                if (q.Emergency_Codes_Per >= 0 && q.Emergency_Codes_Per <= 49) q.Emergency_Codes_Status = "Average";
                // Exact equality with 50 works here because 4 / 8 * 100 computes to exactly 50.0
                // in double arithmetic.
                if (q.Emergency_Codes_Per == 50) q.Emergency_Codes_Status = "Fair";
                // 62.5 and 75 land here; 75 is the top of Good because the next band starts at 76.
                if (q.Emergency_Codes_Per >= 51 && q.Emergency_Codes_Per <= 75) q.Emergency_Codes_Status = "Good";
                // For eight questions on a single row, only 87.5 falls in this range.
                if (q.Emergency_Codes_Per >= 76 && q.Emergency_Codes_Per <= 90) q.Emergency_Codes_Status = "Very Good";
                // Excellent has no upper limit, so the 200 from two fully answered rows is
                // labelled Excellent too.
                if (q.Emergency_Codes_Per >= 91) q.Emergency_Codes_Status = "Excellent";


                // The same counting pattern runs over the six question columns of ipsg_goals. The
                // command object is replaced here, while the connection and res are reused from
                // the previous block.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.ipsg_goals where Employee_No=@Employee_No", conn);
                // A fresh parameter is needed because cmd now refers to a new command whose
                // collection is empty.
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                // This reopens the connection object that the previous block closed, so the
                // sequence depends on every earlier block having reached its Close.
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.IPSG_Goals_Count = Convert.ToInt32(res.ToString());
                // With six columns, the single-row percentages are 0, 16.67, 33.33, 50, 66.67,
                // 83.33 and 100. For example, 4 / 6 = 0.6667, times 100 = 66.666…, which rounds to
                // 66.67 at two places.
                q.IPSG_Goals_Per = Math.Round(((Convert.ToDouble(q.IPSG_Goals_Count) / 6) * 100), 2);

                // Those seven values map to Average for 0 through 33.33, Fair for 50, Good for
                // 66.67, Very Good for 83.33 and Excellent for 100.
                if (q.IPSG_Goals_Per >= 0 && q.IPSG_Goals_Per <= 49) q.IPSG_Goals_Status = "Average";
                // The Fair test matches a count of 3, since 3 / 6 is exactly 0.5 and times 100 is
                // exactly 50.0.
                if (q.IPSG_Goals_Per == 50) q.IPSG_Goals_Status = "Fair";
                if (q.IPSG_Goals_Per >= 51 && q.IPSG_Goals_Per <= 75) q.IPSG_Goals_Status = "Good";
                if (q.IPSG_Goals_Per >= 76 && q.IPSG_Goals_Per <= 90) q.IPSG_Goals_Status = "Very Good";
                if (q.IPSG_Goals_Per >= 91) q.IPSG_Goals_Status = "Excellent";


                // Ten question columns of nabh_jci_policies are summed. This percentage feeds
                // Over_All_Per directly rather than through a Part average.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.nabh_jci_policies where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.NABH_JCI_Policies_Count = Convert.ToInt32(res.ToString());
                // A single row yields multiples of 10, each Yes being worth 10 points; for
                // example, 7 / 10 * 100 gives 70.
                q.NABH_JCI_Policies_Per = Math.Round(((Convert.ToDouble(q.NABH_JCI_Policies_Count) / 10) * 100), 2);

                // For this table the single-row values 0 to 40 are Average, 50 is Fair, 60 and 70
                // are Good, 80 and 90 are Very Good, and 100 is Excellent. 90 counts as Very Good
                // because the Excellent test starts at 91.
                if (q.NABH_JCI_Policies_Per >= 0 && q.NABH_JCI_Policies_Per <= 49) q.NABH_JCI_Policies_Status = "Average";
                if (q.NABH_JCI_Policies_Per == 50) q.NABH_JCI_Policies_Status = "Fair";
                if (q.NABH_JCI_Policies_Per >= 51 && q.NABH_JCI_Policies_Per <= 75) q.NABH_JCI_Policies_Status = "Good";
                if (q.NABH_JCI_Policies_Per >= 76 && q.NABH_JCI_Policies_Per <= 90) q.NABH_JCI_Policies_Status = "Very Good";
                if (q.NABH_JCI_Policies_Per >= 91) q.NABH_JCI_Policies_Status = "Excellent";


                // Transmission-based precautions is the first of seven tables that get a
                // percentage but no status of their own. All seven are combined into Part5_Count
                // after the hand-washing block, so this block and the six after it must all run
                // before that average.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques12='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques13='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques14='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques15='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques16='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques17='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques18='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques19='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques20='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques21='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques22='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques23='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques24='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques25='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques26='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques27='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques28='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques29='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.transmission_based_precautions where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Transmission_Based_Precautions_Count = Convert.ToInt32(res.ToString());
                // The table has 29 columns, so 20 Yes answers give 20 / 29 = 0.68966, times 100 =
                // 68.966, rounded to 68.97.
                q.Transmission_Based_Precautions_Per = Math.Round(((Convert.ToDouble(q.Transmission_Based_Precautions_Count) / 29) * 100), 2);

                // Five question columns of bmw are counted, the smallest table in the Part5 group.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.bmw where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.BMW_Count = Convert.ToInt32(res.ToString());
                // Each Yes is worth 20 points here, so 3 / 5 * 100 = 60. This five-question score
                // carries the same weight in Part5_Count as the 35-question tables.
                q.BMW_Per = Math.Round(((Convert.ToDouble(q.BMW_Count) / 5) * 100), 2);

                // The nsi table is counted over 35 question columns; the divisor below has to
                // match the number of COUNT terms.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques12='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques13='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques14='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques15='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques16='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques17='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques18='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques19='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques20='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques21='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques22='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques23='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques24='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques25='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques26='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques27='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques28='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques29='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques30='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques31='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques32='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques33='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques34='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques35='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.nsi where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.NSI_Count = Convert.ToInt32(res.ToString());
                // With 35 columns, 30 / 35 = 0.857142…, times 100 = 85.714…, rounded to 85.71.
                q.NSI_Per = Math.Round(((Convert.ToDouble(q.NSI_Count) / 35) * 100), 2);

                // bundle_care also has 35 question columns, but its count and percentage go to
                // their own fields.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques12='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques13='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques14='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques15='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques16='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques17='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques18='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques19='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques20='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques21='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques22='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques23='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques24='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques25='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques26='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques27='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques28='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques29='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques30='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques31='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques32='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques33='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques34='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques35='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.bundle_care where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Bundle_Care_Count = Convert.ToInt32(res.ToString());
                // The divisor is the same as for NSI: 35 Yes answers from one row give exactly
                // 100, and 30 give 85.71.
                q.Bundle_Care_Per = Math.Round(((Convert.ToDouble(q.Bundle_Care_Count) / 35) * 100), 2);

                // The removing_ppe table is counted over 21 question columns.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques12='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques13='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques14='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques15='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques16='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques17='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques18='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques19='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques20='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques21='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.removing_ppe where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Removing_PPE_Count = Convert.ToInt32(res.ToString());
                // With 21 columns, 11 / 21 * 100 = 52.380…, rounded to 52.38.
                q.Removing_PPE_Per = Math.Round(((Convert.ToDouble(q.Removing_PPE_Count) / 21) * 100), 2);

                // The ppe table is counted over 16 question columns.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques12='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques13='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques14='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques15='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques16='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.ppe where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.PPE_Count = Convert.ToInt32(res.ToString());
                // With 16 columns, 9 / 16 * 100 = 56.25, which already has two decimals, so
                // rounding leaves it unchanged.
                q.PPE_Per = Math.Round(((Convert.ToDouble(q.PPE_Count) / 16) * 100), 2);

                // hygienic_hand_washing, with 14 question columns, is the last table of the Part5
                // group.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques12='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques13='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques14='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.hygienic_hand_washing where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Hygienic_Hand_Washing_Count = Convert.ToInt32(res.ToString());
                // With 14 columns, 13 / 14 * 100 = 92.857…, rounded to 92.86.
                q.Hygienic_Hand_Washing_Per = Math.Round(((Convert.ToDouble(q.Hygienic_Hand_Washing_Count) / 14) * 100), 2);

                // Part5_Count holds a mean of percentages, not a count. It is the plain,
                // unweighted mean of the seven percentages above, so a 5-question table weighs as
                // much as a 35-question one, and the result is not rounded. With 92.86 + 56.25 +
                // 52.38 + 100 + 85.71 + 60 + 68.97 = 516.17, the mean is 73.739.
                q.Part5_Count = ((q.Hygienic_Hand_Washing_Per + q.PPE_Per + q.Removing_PPE_Per + q.Bundle_Care_Per + q.NSI_Per + q.BMW_Per + q.Transmission_Based_Precautions_Per) / 7);

                // The group bands use half-open ranges built with <, so every value from 0 upward
                // falls in exactly one band: [0, 50) Average, [50, 51) Fair, [51, 76) Good, [76,
                // 91) Very Good, and 91 and above Excellent. The example mean of 73.739 is Good.
                if (q.Part5_Count >= 0 && q.Part5_Count < 50) q.Part5_Status = "Average";
                // Fair covers a one-point-wide range, from 50 up to but not including 51; a mean
                // of 50.6, for example, is Fair.
                if (q.Part5_Count >= 50 && q.Part5_Count < 51) q.Part5_Status = "Fair";
                if (q.Part5_Count >= 51 && q.Part5_Count < 76) q.Part5_Status = "Good";
                if (q.Part5_Count >= 76 && q.Part5_Count < 91) q.Part5_Status = "Very Good";
                // Means above 100 can arise when an employee has several rows in a table, and they
                // also land here.
                if (q.Part5_Count >= 91) q.Part5_Status = "Excellent";


                // bipap_operation, with 10 question columns, is the first of six device-handling
                // tables averaged into Part4_Count.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.bipap_operation where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Bipap_Operation_Count = Convert.ToInt32(res.ToString());
                // Each Yes is worth 10 points, so 8 / 10 * 100 = 80.
                q.Bipap_Operation_Per = Math.Round(((Convert.ToDouble(q.Bipap_Operation_Count) / 10) * 100), 2);

                // The handling_ot_instruments table is counted over 20 question columns.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques12='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques13='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques14='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques15='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques16='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques17='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques18='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques19='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques20='Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.handling_ot_instruments where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Handling_OT_Instruments_Count = Convert.ToInt32(res.ToString());
                // With 20 columns, each Yes is worth 5 points: 17 / 20 * 100 = 85.
                q.Handling_OT_Instruments_Per = Math.Round(((Convert.ToDouble(q.Handling_OT_Instruments_Count) / 20) * 100), 2);


                // handling_cardiac_monitor is counted over 31 question columns. The varying spaces
                // around = inside the SQL strings make no difference: the concatenated text still
                // has a + between every pair of COUNT terms, and the last term ends at "as
                // Result".
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques11 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques12 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques13 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques14 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques15 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques16 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques17 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques18 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques19 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques20 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques21 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques22='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques23='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques24='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques25='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques26='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques27='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques28='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques29='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques30='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques31 = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.handling_cardiac_monitor where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Handling_Cardiac_Monitor_Count = Convert.ToInt32(res.ToString());
                // With 31 columns, 25 / 31 * 100 = 80.645…, rounded to 80.65.
                q.Handling_Cardiac_Monitor_Per = Math.Round(((Convert.ToDouble(q.Handling_Cardiac_Monitor_Count) / 31) * 100), 2); ;

                // The handling_syringe_pump table is counted over 28 question columns.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques11 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques12 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques13 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques14 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques15 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques16 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques17 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques18 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques19 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques20 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques21 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques22='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques23='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques24='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques25='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques26='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques27='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques28='Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.handling_syringe_pump where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Handling_Syringe_Pump_Count = Convert.ToInt32(res.ToString());
                // With 28 columns, 21 / 28 * 100 = 75 exactly.
                q.Handling_Syringe_Pump_Per = Math.Round(((Convert.ToDouble(q.Handling_Syringe_Pump_Count) / 28) * 100), 2);


                // handling_infusion_pump also has 28 question columns, but it is a separate table
                // with its own fields.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques11 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques12 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques13 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques14 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques15 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques16 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques17 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques18 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques19 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques20 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques21 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques22='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques23='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques24='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques25='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques26='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques27='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques28='Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.handling_infusion_pump where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Handling_Infusion_Pump_Count = Convert.ToInt32(res.ToString());
                // 14 / 28 * 100 = 50, a value that would be Fair if it stood alone.
                q.Handling_Infusion_Pump_Per = Math.Round(((Convert.ToDouble(q.Handling_Infusion_Pump_Count) / 28) * 100), 2);

                // handling_defib, with 25 question columns, is the last table of the Part4 group.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques11 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques12 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques13 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques14 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques15 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques16 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques17 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques18 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques19 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques20 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques21 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques22='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques23='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques24='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques25='Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.handling_defib where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Handling_Defib_Count = Convert.ToInt32(res.ToString());
                // With 25 columns, each Yes is worth 4 points: 23 / 25 * 100 = 92.
                q.Handling_Defib_Per = Math.Round(((Convert.ToDouble(q.Handling_Defib_Count) / 25) * 100), 2);


                // Part4_Count averages the six device-handling percentages without weighting or
                // rounding. Using the examples, 92 + 50 + 75 + 80.65 + 85 + 80 = 462.65, and
                // divided by 6 that gives 77.108…, which falls in Very Good.
                q.Part4_Count = ((q.Handling_Defib_Per + q.Handling_Infusion_Pump_Per + q.Handling_Syringe_Pump_Per + q.Handling_Cardiac_Monitor_Per + q.Handling_OT_Instruments_Per + q.Bipap_Operation_Per) / 6);

                // These are the same half-open bands as for Part5_Count: a mean of exactly 50 or
                // of 50.99 is Fair, and 51 is Good.
                if (q.Part4_Count >= 0 && q.Part4_Count < 50) q.Part4_Status = "Average";
                if (q.Part4_Count >= 50 && q.Part4_Count < 51) q.Part4_Status = "Fair";
                if (q.Part4_Count >= 51 && q.Part4_Count < 76) q.Part4_Status = "Good";
                // The example 77.108 meets this test, since it is at least 76 and below 91.
                if (q.Part4_Count >= 76 && q.Part4_Count < 91) q.Part4_Status = "Very Good";
                if (q.Part4_Count >= 91) q.Part4_Status = "Excellent";


                // urinary_catheter_care, with 11 question columns, is the first of five
                // care-procedure tables averaged into Part3_Count.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11 = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.urinary_catheter_care where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Urinary_Catheter_Care_Count = Convert.ToInt32(res.ToString());
                // With 11 columns, 9 / 11 * 100 = 81.818…, rounded to 81.82.
                q.Urinary_Catheter_Care_Per = Math.Round(((Convert.ToDouble(q.Urinary_Catheter_Care_Count) / 11) * 100), 2);

                // The ngt_feeding table is counted over 21 question columns.
                cmd = new MySqlCommand(" SELECT " +
                                        "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques11 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques12 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques13 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques14 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques15 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques16 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques17 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques18 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques19 = 'Yes' THEN 1 ELSE NULL END) + " +
                                        "COUNT(CASE WHEN Ques20 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                        "COUNT(CASE WHEN Ques21 = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                        "FROM crb_checklist.ngt_feeding where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.NGT_Feeding_Count = Convert.ToInt32(res.ToString());
                // With 21 columns, 21 Yes answers on one row give 100, and 10 give 47.619…,
                // rounded to 47.62.
                q.NGT_Feeding_Per = Math.Round(((Convert.ToDouble(q.NGT_Feeding_Count) / 21) * 100), 2);


                // The tracheostomy_care table is counted over 30 question columns.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Ques1='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques2='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques3='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques4='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques5='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques6='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques7='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques8='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques9='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques10='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques11 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques12 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques13 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques14 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques15 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques16 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques17 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques18 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques19 = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ques20 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques21 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques22='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques23='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques24='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques25='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques26='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques27='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques28='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques29='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ques30='Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.tracheostomy_care where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Tracheostomy_Care_Count = Convert.ToInt32(res.ToString());
                // With 30 columns, 27 / 30 * 100 = 90.
                q.Tracheostomy_Care_Per = Math.Round(((Convert.ToDouble(q.Tracheostomy_Care_Count) / 30) * 100), 2);

                // cvc_care is counted over named step columns rather than Ques1 to QuesN. The 14
                // listed columns match the divisor below, so adding or removing a step column here
                // means changing the 14 as well.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Verify_patient_identity_using_two_identifiers='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Explain_the_procedure_to_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Gather_Equipment='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Perform_hand_hygiene='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Prepare_Environment='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Inspect_Catheter_and_Site='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Remove_Old_Dressing='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Cleanse_Insertion_Site='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Apply_New_Dressing='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Secure_Catheter='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Flush_Catheter = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Document_Procedure = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Educate_Patient_Caregiver = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Dispose_of_Equipment = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.cvc_care where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.CVC_Care_Count = Convert.ToInt32(res.ToString());
                // 13 / 14 * 100 = 92.857…, rounded to 92.86.
                q.CVC_Care_Per = Math.Round(((Convert.ToDouble(q.CVC_Care_Count) / 14) * 100), 2);


                // Each of the 39 named columns of safe_medication_administration is counted once,
                // including the columns with a _Part2 suffix. The divisor 39 below must stay equal
                // to the number of COUNT terms.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Demonstrate_the_ability_to_administer_and_monitor_the_patient= 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Acknowledge_and_Introduction='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Identifying_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_the_patient_and_Explain_the_procedure='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Check_the_written_Doctors_order='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Carry_the_medication_chart='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN The_implications_and_action='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Oral_Medication_administration='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Perform_hand_hygiene_and_assemble_all_articles='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Remember_the_6_rights_of_medication='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Prepare_the_medication = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Identify_the_patient = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Explain_the_procedure = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Make_the_patient = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Pour_one_drug_at_one_time = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Give_liquid_medication = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Remain_with_the_patient = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Clear_doubts_if_any = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Document_administration = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Assess_the_client = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Perform_hand_hygiene_and_assemble_all_articles_Part2 = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Follow_6_rights_for_any_medication_procedure='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Select_the_appropriate_syringe='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Identify_the_patient_either_calling='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Arrange_atricles_Prepare_and_label_the_medication='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Select_the_appropriate_syringe_Part2='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Follow_6_rights_for_any_medication_procedure_Part2='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Explain_procedure_provide_privacy_don_gloves='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Expose_injection_site='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Clean_skin_with_alcohol_swab='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Hold_skin_firmly='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Release_the_skin='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Withdraw_needle_quickly='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Rotate_the_site_always_among_abdomen_thighs_arms='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Do_not_recap_the_needle='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Remove_gloves_and_discard='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Document_the_site_used_amount_and_type_of_medication='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Make_the_patient_comfortable_and_Thank_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Replace_the_articles='Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.safe_medication_administration where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Safe_Medication_Administration_Count = Convert.ToInt32(res.ToString());
                // 30 / 39 * 100 = 76.923…, rounded to 76.92.
                q.Safe_Medication_Administration_Per = Math.Round(((Convert.ToDouble(q.Safe_Medication_Administration_Count) / 39) * 100), 2);

                // Part3_Count is the unweighted mean of the five care-procedure percentages. With
                // 76.92 + 92.86 + 90 + 47.62 + 81.82 = 389.22, the mean is 77.844, which is Very
                // Good.
                q.Part3_Count = ((q.Safe_Medication_Administration_Per + q.CVC_Care_Per + q.Tracheostomy_Care_Per + q.NGT_Feeding_Per + q.Urinary_Catheter_Care_Per) / 5);

                // These are the same half-open bands as the other group scores. A low table such
                // as the 47.62 above pulls the mean down by a fifth of its gap from the others.
                if (q.Part3_Count >= 0 && q.Part3_Count < 50) q.Part3_Status = "Average";
                if (q.Part3_Count >= 50 && q.Part3_Count < 51) q.Part3_Status = "Fair";
                if (q.Part3_Count >= 51 && q.Part3_Count < 76) q.Part3_Status = "Good";
                if (q.Part3_Count >= 76 && q.Part3_Count < 91) q.Part3_Status = "Very Good";
                if (q.Part3_Count >= 91) q.Part3_Status = "Excellent";



                // patient_with_hyperthermia is the first of seven emergency-response tables
                // averaged into Part2_Count. From here on, the percentages are rounded to whole
                // numbers (zero digits) instead of two decimals.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Reassure_the_patient= 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Confirm_patient_identity='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_the_patient_level_of_consciousness='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ensure_the_patient_airway_is_patent='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_breathing_and_ventilation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Check_circulation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assessment_of_Hyperthermia='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Measure_and_document_the_patient_core_temperature='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Inform_to_Duty_medical_officer_immediately='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Administer_medicines_as_per_doctors_order='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Remove_unnecessary_clothing = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Passive_Cooling = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Active_Cooling = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Offer_cool_fluids = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Continuously_monitor_vital_signs = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Consider_using_cooling_blankets = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Administer_intravenous_fluids_as_per_doctors_order = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Watch_for_complications = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Reassess_core_temperature = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Communicate_effectively = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Document_the_Patient_initial_core_temperature = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.patient_with_hyperthermia where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Patient_with_Hyperthermia_Count = Convert.ToInt32(res.ToString());
                // With 21 columns and whole-number rounding, 16 / 21 * 100 = 76.19…, which rounds
                // to 76. Math.Round without a mode argument rounds an exact .5 to the even
                // neighbour.
                q.Patient_with_Hyperthermia_Per = Math.Round(((Convert.ToDouble(q.Patient_with_Hyperthermia_Count) / 21) * 100), 0);

                // patient_with_hypothermia has 20 question columns. Several of its column names
                // match those in the hyperthermia table, but they are counted separately because
                // they belong to a different table.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Reassure_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Confirm_patient_identity='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_the_patient_level_of_consciousness='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ensure_the_patient_airway_is_patent='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_breathing_and_ventilation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Check_circulation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Check_body_temperature='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Transfer_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Remove_any_wet_clothing='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Insulate_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Apply_heat_packs = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Continuously_monitor_vital_signs = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN mild_hypothermia = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN For_moderate_to_severe_hypothermia = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Monitor_core_temperature = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Avoid_rapid_rewarming_methods = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Monitor_for_signs_of_cardiovascular_instability = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Watch_for_complications = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Communicate_effectively = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Document_the_Patient_initial_core_temperature = 'Yes' THEN 1 ELSE NULL END)  as Result " +
                                    "FROM crb_checklist.patient_with_hypothermia where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Patient_with_Hypothermia_Count = Convert.ToInt32(res.ToString());
                // Each Yes is worth 5 points, so 13 / 20 * 100 = 65.
                q.Patient_with_Hypothermia_Per = Math.Round(((Convert.ToDouble(q.Patient_with_Hypothermia_Count) / 20) * 100), 0);

                // The patient_with_hypoglycemia table is counted over 19 named columns.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Reassure_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Confirm_patient_identity='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_the_patient_level_of_consciousness='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ensure_the_patient_airway_is_patent='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_breathing_and_ventilation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Check_circulation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Enquire_about_symptoms='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Perform_a_fingerstick_blood_glucose_measurement='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Confirm_hypoglycemia='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Oral_Carbohydrate='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Intravenous_Dextrose = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Recheck_blood_glucose_level = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Monitor_the_patient = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Assess_for_signs = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Identify_and_address_the_underlying_cause_of_hypoglycemia = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Educate_the_patient = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Communicate_effectively = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Document_the_blood_glucose_levels = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Determine_if_further_medical_evaluation = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.patient_with_hypoglycemia where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Patient_with_Hypoglycemia_Count = Convert.ToInt32(res.ToString());
                // With 19 columns, 15 / 19 * 100 = 78.947…, rounded to 79.
                q.Patient_with_Hypoglycemia_Per = Math.Round(((Convert.ToDouble(q.Patient_with_Hypoglycemia_Count) / 19) * 100), 0);

                // The patient_with_seizure table is counted over 18 named columns.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Reassure_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Measure_and_record_vital_signs='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Inform_the_vital_signs_value_to_RMO='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_the_safety_of_the_environment='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_for_any_signs_of_injury='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Move_nearby_objects='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Turn_the_patient_onto_their_side='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Do_not_restrain_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Note_the_duration_of_the_seizure='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Observe_the_type_of_movements='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Monitor_for_any_changes_in_consciousness_or_awareness = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Do_not_place_anything_in_the_patient_mouth = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Provide_reassurance_to_the_patient_and_bystanders = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Maintain_continuous_monitoring = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Be_prepared_for_a_postictal_phase = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Offer_emotional_support = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Administer_rescue_medications_as_prescribed = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Document_the_details_of_the_seizure_episode = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.patient_with_seizure where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Patient_with_Seizure_Count = Convert.ToInt32(res.ToString());
                // With 18 columns, 9 / 18 * 100 = 50 exactly, while 10 / 18 * 100 = 55.55…, which
                // rounds to 56.
                q.Patient_with_Seizure_Per = Math.Round(((Convert.ToDouble(q.Patient_with_Seizure_Count) / 18) * 100), 0);

                // The Character column is wrapped in backticks because CHARACTER is a reserved
                // word in MySQL and would otherwise break the statement. The other 21 column names
                // in this query need no quoting.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Confirm_Patient_identity='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Reassure_the_patient_attenders_to_reduce_the_anxiety='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Measure_and_record_vital_signs='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Inform_the_vital_signs_value_to_RMO_immedietely='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Provide_comfortable_position='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Onset='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Duration='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN `Character`='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Location='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Severity='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Aggravating_Relieving_Factors = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Associated_Symptoms = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Past_Medical_History = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Risk_Factors = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Take_12_lead_ECG = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Oxygen_Therapy = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Consider_administration_of_chewable_aspirin = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Nitroglycerin_Administration = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Pain_Management = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Monitor_response_to_interventions = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Reevaluate_cardiac_status = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Document_all_assessments = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.patient_with_chest_pain where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Patient_with_Chest_Pain_Count = Convert.ToInt32(res.ToString());
                // With 22 columns, 18 / 22 * 100 = 81.818…, rounded to 82.
                q.Patient_with_Chest_Pain_Per = Math.Round(((Convert.ToDouble(q.Patient_with_Chest_Pain_Count) / 22) * 100), 0);

                // patient_with_breathing_difficulty has 27 named columns, the largest table in the
                // Part2 group.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Confirm_Patient_identity='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Reassure_the_patient_attenders_to_reduce_the_anxiety='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_the_Patient_level_of_consciousness_and_initial_impression='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_ABC='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Ensure_the_patient_airway_is_patent='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_breathing='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_circulation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Assess_oxygenation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Measure_and_record_vital_signs='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN General_Inspection='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Onset = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Duration = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Progression = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Associated_Symptoms = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Triggers = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Past_Medical_History = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Medications = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Position_the_patient_in_semi_fowlers_position = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Administer_supplemental = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Administer_nebulized_bronchodilators = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Corticosteroids = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Monitor_response_to_interventions='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Reassess_vital_signs_and_oxygen_saturation='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Observe_for_signs_of_clinical_deterioration='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Prepare_for_escalation_of_care_if_needed='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Provide_clear_explanations_to_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Document_all_assessments='Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.patient_with_breathing_difficulty where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Patient_with_Breathing_Difficulty_Count = Convert.ToInt32(res.ToString());
                // With 27 columns, 20 / 27 * 100 = 74.07…, rounded to 74.
                q.Patient_with_Breathing_Difficulty_Per = Math.Round(((Convert.ToDouble(q.Patient_with_Breathing_Difficulty_Count) / 27) * 100), 0);

                // bls is counted over 13 named step columns and completes the seven tables of the
                // Part2 group.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Check_the_patient_surroundings='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Check_the_patient_for_response='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN If_no_response_Call_for_code_blue='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Check_for_carotid_pulse_respiration_simultaneously='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Deliver_30_chest_compressions='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Open_the_airway_by_Head_tilt_chin_lift='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Give_2_rescue_breath_by_using_AMBU_bag='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Watch_for_chest_rise_if_not_rised_repostion_the_mask='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Deliver_2_ventilations='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN After_2_minutes_5_cycles_check_for_cartoid_pulse_respiration='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN If_there_is_presence_of_pulse_respiration_stop_chest_compression = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Place_the_patient_in_lateral_position = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Document_the_events = 'Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.bls where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.BLS_Count = Convert.ToInt32(res.ToString());
                // With 13 columns, 10 / 13 * 100 = 76.92…, rounded to 77.
                q.BLS_Per = Math.Round(((Convert.ToDouble(q.BLS_Count) / 13) * 100), 0);


                // vitals is counted over 55 named columns. Its percentage gets its own status and
                // enters Over_All_Per directly rather than through Part2_Count.
                cmd = new MySqlCommand(" SELECT " +
                                    "COUNT(CASE WHEN Introduce_yourself_to_the_Patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Confirm_Patients_ID='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Explain_the_procedure_and_reassure_the_patient='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Get_patients_consent='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Wash_hands='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Prepare_the_necessary_materials='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Position_the_patient_in_a_sitting_position='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Take_the_digital_thermometer='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Place_the_thermometer='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Wipe_the_tip_of_the_thermometer='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Put_thermometer_back_in_its_case = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Prepare_the_necessary_materials_HR = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN If_the_patient_is_anxious = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Position_the_patient_in_a_sitting_position_and_uncover = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Procedure_for_Pulse_Rate = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Gently_place_your_two_or_three_fingers = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Count_the_beats_for_one_full_minute = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Proceed_with_taking_the_Respiratory_rate = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Observe_the_rise = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN anxious_Details = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Position_the_patient_in_a_lying_down = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Select_an_appropriately_sized_cuff = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Palpate_the_brachial = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Slowly_deflate_the_cuff = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Deflate_the_cuff_completely = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Place_the_stethoscope = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Re_inflate_cuff = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Slowly_deflate_the_cuff_at_a_rate = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN The_first_sound_indicates_the_systolic_blood_pressure = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN The_muffling_and_disappearance = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Turn_off_the_mercury_valve = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Berif_about_Pain_assessment_scales = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Pain_assessment_and_interpretation = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN The_implications_and_action = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Was_the_initial_pain_assessment_completed = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Quality_of_pain = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Characteristics_of_pain_assessment_done = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Duration_of_pain_assessment_done = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Location_of_pain_was_assessed = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Frequency_and_time_of_pain_assessed = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Pain_assessment_tool_used_properly = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Did_the_assessment_was_completed = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Appropriate_pain_management_techniques = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Pain_management_done_by_the_multidisciplinary_team = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Nursing_care_plan = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Patient_and_their_family_member_involved = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Time_of_the_treatment_documented = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Reassessment_done_within_TAT_of_pain_treatment = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Reassessment_documented = 'Yes' THEN 1 ELSE NULL END) + " +
                                    "COUNT(CASE WHEN Ensure_that_the_patient_is_comfortable = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Make_explanations_to_the_patient = 'Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Remove_the_gloves='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Dispose_waste_material='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Wash_your_hands='Yes' THEN 1 ELSE NULL END)+ " +
                                    "COUNT(CASE WHEN Document_the_procedure='Yes' THEN 1 ELSE NULL END) as Result " +
                                    "FROM crb_checklist.vitals where Employee_No=@Employee_No", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Vitals_Count = Convert.ToInt32(res.ToString());
                // With 55 columns and whole-number rounding, 27 / 55 * 100 = 49.09… rounds to 49,
                // and 28 / 55 * 100 = 50.90… rounds to 51. So with a single row, no count produces
                // exactly 50.
                q.Vitals_Per = Math.Round(((Convert.ToDouble(q.Vitals_Count) / 55) * 100), 0);
                // Because the percentage is a whole number, the inclusive integer limits cover
                // every non-negative value: 0–49 Average, 50 Fair, 51–75 Good, 76–90 Very Good,
                // and 91 and up Excellent. For example, 28 Yes answers give 51, which is Good.
                if (q.Vitals_Per >= 0 && q.Vitals_Per <= 49) q.Vitals_Status = "Average";
                if (q.Vitals_Per == 50) q.Vitals_Status = "Fair";
                if (q.Vitals_Per >= 51 && q.Vitals_Per <= 75) q.Vitals_Status = "Good";
                if (q.Vitals_Per >= 76 && q.Vitals_Per <= 90) q.Vitals_Status = "Very Good";
                if (q.Vitals_Per >= 91) q.Vitals_Status = "Excellent";


                // Part2_Count averages the seven emergency-response percentages, and Vitals_Per is
                // not among them. With the examples, 77 + 74 + 82 + 50 + 79 + 65 + 76 = 503, and
                // divided by 7 that gives 71.857…, which is Good.
                q.Part2_Count = ((q.BLS_Per + q.Patient_with_Breathing_Difficulty_Per + q.Patient_with_Chest_Pain_Per + q.Patient_with_Seizure_Per + q.Patient_with_Hypoglycemia_Per + q.Patient_with_Hypothermia_Per + q.Patient_with_Hyperthermia_Per) / 7);

                // These are the half-open group bands again. Because the inputs are whole numbers,
                // the mean moves in steps of 1/7, so 50 and 50.857 are both Fair.
                if (q.Part2_Count >= 0 && q.Part2_Count < 50) q.Part2_Status = "Average";
                if (q.Part2_Count >= 50 && q.Part2_Count < 51) q.Part2_Status = "Fair";
                if (q.Part2_Count >= 51 && q.Part2_Count < 76) q.Part2_Status = "Good";
                if (q.Part2_Count >= 76 && q.Part2_Count < 91) q.Part2_Status = "Very Good";
                if (q.Part2_Count >= 91) q.Part2_Status = "Excellent";




                // This block and the next read a stored Per column instead of counting answers,
                // taking the first row the query returns. The table name has no crb_checklist
                // prefix, so it resolves against whichever database the connection is using.
                cmd = new MySqlCommand(" Select Per " +
                                       "from nursing_documentation where Employee_No=@Employee_No ", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                // ExecuteScalar returns the Per value of the first matching row, in whatever type
                // the column has; any further rows for the employee are ignored.
                res = cmd.ExecuteScalar();
                // The substitution covers the case where no row matches. A row whose Per is NULL
                // comes back as DBNull instead, whose text is empty, and Convert.ToInt32 on empty
                // text throws, which ends the method through the catch.
                if (res == null) res = 0;
                conn.Close();
                // Convert.ToInt32 on the text form accepts only whole numbers, so a stored value
                // whose text is "85.5" throws FormatException instead of being truncated.
                q.Nursing_Documentation_Count = Convert.ToInt32(res.ToString());
                // Dividing by 100 and then multiplying by 100 leaves the stored whole number
                // unchanged, so a stored 85 yields 85. The Per column is therefore taken as a
                // percentage that is already computed.
                q.Nursing_Documentation_Per = Math.Round(((Convert.ToDouble(q.Nursing_Documentation_Count) / 100) * 100), 0);

                // These are the same inclusive bands as for Vitals. Stored values above 100 still
                // read Excellent, and negative values match no band, keeping the incoming status.
                if (q.Nursing_Documentation_Per >= 0 && q.Nursing_Documentation_Per <= 49) q.Nursing_Documentation_Status = "Average";
                if (q.Nursing_Documentation_Per == 50) q.Nursing_Documentation_Status = "Fair";
                if (q.Nursing_Documentation_Per >= 51 && q.Nursing_Documentation_Per <= 75) q.Nursing_Documentation_Status = "Good";
                if (q.Nursing_Documentation_Per >= 76 && q.Nursing_Documentation_Per <= 90) q.Nursing_Documentation_Status = "Very Good";
                if (q.Nursing_Documentation_Per >= 91) q.Nursing_Documentation_Status = "Excellent";


                // communication_attitude is read the same way, taking its stored Per from the
                // first matching row.
                cmd = new MySqlCommand(" Select Per " +
                                       "from communication_attitude where Employee_No=@Employee_No ", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                res = cmd.ExecuteScalar();
                if (res == null) res = 0;
                conn.Close();
                q.Communication_Attitude_Count = Convert.ToInt32(res.ToString());
                // As with nursing documentation, a stored 72 gives 72.
                q.Communication_Attitude_Per = Math.Round(((Convert.ToDouble(q.Communication_Attitude_Count) / 100) * 100), 0);

                // For example, a stored 50 gives Fair, 49 gives Average, 75 gives Good and 91
                // gives Excellent.
                if (q.Communication_Attitude_Per >= 0 && q.Communication_Attitude_Per <= 49) q.Communication_Attitude_Status = "Average";
                if (q.Communication_Attitude_Per == 50) q.Communication_Attitude_Status = "Fair";
                if (q.Communication_Attitude_Per >= 51 && q.Communication_Attitude_Per <= 75) q.Communication_Attitude_Status = "Good";
                if (q.Communication_Attitude_Per >= 76 && q.Communication_Attitude_Per <= 90) q.Communication_Attitude_Status = "Very Good";
                if (q.Communication_Attitude_Per >= 91) q.Communication_Attitude_Status = "Excellent";


                // Over_All_Per is the unweighted mean of ten scores. They are the vitals
                // percentage, the four group means Part2_Count to Part5_Count, the NABH/JCI, IPSG
                // and emergency-codes percentages, and the two stored percentages. Each group
                // weighs one tenth, however many tables it averages. With the examples, 51 +
                // 71.857 + 77.844 + 77.108 + 73.739 + 70 + 66.67 + 62.5 + 72 + 85 = 707.718, and
                // divided by 10 that gives 70.77, which is Good.
                q.Over_All_Per = ((q.Vitals_Per + q.Part2_Count + q.Part3_Count + q.Part4_Count + q.Part5_Count + q.NABH_JCI_Policies_Per + q.IPSG_Goals_Per + q.Emergency_Codes_Per + q.Communication_Attitude_Per + q.Nursing_Documentation_Per) / 10);
                // These are half-open bands like those of the Part scores, so the unrounded mean
                // receives a label whenever it is 0 or more.
                if (q.Over_All_Per >= 0 && q.Over_All_Per < 50) q.Over_All_Status = "Average";
                if (q.Over_All_Per >= 50 && q.Over_All_Per < 51) q.Over_All_Status = "Fair";
                if (q.Over_All_Per >= 51 && q.Over_All_Per < 76) q.Over_All_Status = "Good";
                if (q.Over_All_Per >= 76 && q.Over_All_Per < 91) q.Over_All_Status = "Very Good";
                if (q.Over_All_Per >= 91) q.Over_All_Status = "Excellent";


                // From here on the method reads registration details instead of scores. This block
                // takes Registered_By and Registered_Time from vitals into the Part1 fields.
                cmd = new MySqlCommand("Select Registered_By,Registered_Time from vitals where Employee_No=@Employee_No ", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                // Unlike the scoring commands, these reader commands leave CommandType at its
                // default, which is Text.
                conn.Open();
                var v = cmd.ExecuteReader();
                // When several rows match, each pass overwrites the two fields, so the values from
                // the last row read are kept. With no rows, both fields keep their incoming
                // values.
                while (v.Read())
                {
                    // Registered_By is taken in its text form, so a NULL becomes an empty string
                    // rather than null.
                    q.Part1_Registered_By = v["Registered_By"].ToString();
                    // Registered_Time is turned into text and parsed back with DateTime.Parse,
                    // which follows the current culture. Text it cannot read, including the empty
                    // text of a NULL, throws FormatException, which stops the remaining blocks
                    // through the catch.
                    DateTime dt = DateTime.Parse(v["Registered_Time"].ToString());
                    // The timestamp is rewritten as day/month/year followed by a 24-hour hour and
                    // minute.
                    q.Part1_Registred_Date = dt.ToString("dd/MM/yyyy HH:mm");
                }
                // Close comes after the loop, so the reader has gone through all matching rows
                // before the connection is released for the next command.
                conn.Close();

                // The Part2 registration fields are read from safe_medication_administration,
                // which is one of the five tables averaged into Part3_Count.
                cmd = new MySqlCommand("Select Registered_By,Registered_Time from safe_medication_administration where Employee_No=@Employee_No ", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                conn.Open();
                v = cmd.ExecuteReader();
                while (v.Read())
                {
                    q.Part2_Registered_By = v["Registered_By"].ToString();
                    DateTime dt = DateTime.Parse(v["Registered_Time"].ToString());
                    q.Part2_Registred_Date = dt.ToString("dd/MM/yyyy HH:mm");
                }
                conn.Close();


                // The Part3 registration fields are read from handling_defib, which is one of the
                // six tables averaged into Part4_Count.
                cmd = new MySqlCommand("Select Registered_By,Registered_Time from handling_defib where Employee_No=@Employee_No ", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                conn.Open();
                v = cmd.ExecuteReader();
                while (v.Read())
                {
                    q.Part3_Registered_By = v["Registered_By"].ToString();
                    DateTime dt = DateTime.Parse(v["Registered_Time"].ToString());
                    q.Part3_Registred_Date = dt.ToString("dd/MM/yyyy HH:mm");
                }
                conn.Close();

                // The Part4 registration fields are read from hygienic_hand_washing, which is one
                // of the seven tables averaged into Part5_Count.
                cmd = new MySqlCommand("Select Registered_By,Registered_Time from hygienic_hand_washing where Employee_No=@Employee_No ", conn);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                conn.Open();
                v = cmd.ExecuteReader();
                while (v.Read())
                {
                    q.Part4_Registered_By = v["Registered_By"].ToString();
                    DateTime dt = DateTime.Parse(v["Registered_Time"].ToString());
                    q.Part4_Registred_Date = dt.ToString("dd/MM/yyyy HH:mm");
                }
                conn.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                // This runs both on success and after a caught exception. If the exception came
                // between an Open and its Close, Dispose is what releases the connection that is
                // still open.
                conn.Dispose();
            }
            // This is returned after success and after a caught exception alike. In the latter
            // case, only the fields set before the failure carry new values, and the rest keep
            // what the request sent.
            return q;
        }
        #endregion
    }
}
