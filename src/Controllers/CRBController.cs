/*
 * Web API endpoints that each save one completed checklist for an employee into its own MySQL
 * table, then mark that checklist as done on the employee's row in employee_details_for_crb. Each
 * endpoint receives a VitalModel and inserts the applicant fields plus a fixed number of answers,
 * bound through AddChecklistParameters. It returns the same model with ReturnStatus set to 1 when
 * every step finishes, or 0 when any step throws. Most endpoints also read a per-part counter
 * (Part4_Status or Part5_Status), add one to it and write it back, so the counter grows by one per
 * submission. Each statement runs between its own Open and Close of one connection object, without
 * a transaction, so steps that already ran stay applied when a later one fails.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using OnlineModel;
using System.Data;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using System.Net.Mail;
using Newtonsoft.Json.Linq;

namespace EVVOTEC.Controllers
{
    public partial class CRBController : ApiController
    {

        private static void AddChecklistParameters(MySqlCommand cmd, VitalModel q, params object[] answers)
        {
            cmd.Parameters.AddWithValue("@Applicant_Name", Convert.ToString(q.Applicant_Name) ?? "");
            cmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
            cmd.Parameters.AddWithValue("@Department", Convert.ToString(q.Department) ?? "");
            cmd.Parameters.AddWithValue("@Designation", Convert.ToString(q.Designation) ?? "");
            // The number of bound answers comes only from answers.Length. Any @QuesN placeholder
            // in the SQL beyond that count gets no value, so the answer count and the placeholder
            // count must agree.
            for (int i = 0; i < answers.Length; i++)
            {
                // The i + 1 offset makes the first answer @Ques1. With three answers the loop
                // binds @Ques1, @Ques2 and @Ques3.
                cmd.Parameters.AddWithValue("@Ques" + (i + 1), Convert.ToString(answers[i]) ?? "");
            }
            // Parameters are matched to placeholders by name, so adding @Registered_By after the
            // answers does not have to follow the column order of the INSERT.
            cmd.Parameters.AddWithValue("@Registered_By", Convert.ToString(q.Registered_By) ?? "");
        }

        #region Handling_Defib
        /// <summary>
        /// Saves a 25-answer checklist into Handling_Defib and sets the employee's Handling_Defib
        /// flag to '1'. Unlike most of the endpoints after it, it leaves the part counters
        /// untouched, so this submission raises neither Part4_Status nor Part5_Status.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Handling_Defib")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Handling_Defib(VitalModel q)
        {

            try
            {
                // The connection string comes from CommonClass.getconnection, given a fixed
                // literal. This single connection object is reopened and closed around each
                // statement in the method.
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                // Registered_Time is filled by the database's current_timestamp() rather than by a
                // value from the request, so it records when the insert ran. The @Ques1..@Ques25
                // placeholders must stay in step with the answers passed on the next line.
                MySqlCommand mycmd = new MySqlCommand(" insert into Handling_Defib ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Ques15`,`Ques16`,`Ques17`,`Ques18`,`Ques19`,`Ques20`,`Ques21`,`Ques22`,`Ques23`,`Ques24`,`Ques25`,`Registered_By`,`Registered_Time` ) values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Ques1, @Ques2, @Ques3, @Ques4, @Ques5, @Ques6, @Ques7, @Ques8, @Ques9, @Ques10, @Ques11, @Ques12, @Ques13, @Ques14, @Ques15, @Ques16, @Ques17, @Ques18, @Ques19, @Ques20, @Ques21, @Ques22, @Ques23, @Ques24, @Ques25, @Registered_By, (Select current_timestamp())) ", mycon);
                // Exactly 25 answers are passed, matching @Ques1 to @Ques25 in the INSERT above.
                AddChecklistParameters(mycmd, q, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14, q.Ques15, q.Ques16, q.Ques17, q.Ques18, q.Ques19, q.Ques20, q.Ques21, q.Ques22, q.Ques23, q.Ques24, q.Ques25);
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                // Success is judged only by the absence of an exception, not by the affected-row
                // count returned here.
                int res = mycmd.ExecuteNonQuery();
                // ReturnStatus is already 1 at this point. If the flag update below throws, the
                // catch resets it to 0, even though this row stays inserted.
                q.ReturnStatus = 1;

                mycon.Close();

                // Update
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Handling_Defib='1' where Employee_No=@Employee_No ", mycon);
                // An employee number that matches no row updates nothing and raises no error, so
                // ReturnStatus still ends at 1.
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();
            }
            catch (Exception ex)
            {
                // Any exception from opening, executing or converting lands here. The exception
                // itself is dropped, and the caller only sees ReturnStatus 0.
                q.ReturnStatus = 0;
            }

            // The request model itself is returned, carrying the caller's own fields plus
            // ReturnStatus.
            return q;
        }

        #endregion Handling_Defib
        #region Handling_Infusion_Pump
        /// <summary>
        /// Saves a 28-answer checklist into Handling_Infusion_Pump, sets its flag on the employee
        /// row, then raises Part4_Status by one. The counter is read only after the flag update has
        /// run. Each statement takes effect on its own, so a failure part way through leaves the
        /// earlier steps applied and returns 0.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Handling_Infusion_Pump")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Handling_Infusion_Pump(VitalModel q)
        {

            try
            {
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                MySqlCommand mycmd = new MySqlCommand(" insert into Handling_Infusion_Pump ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Ques15`,`Ques16`,`Ques17`,`Ques18`,`Ques19`,`Ques20`,`Ques21`,`Ques22`,`Ques23`,`Ques24`,`Ques25`,`Ques26`,`Ques27`,`Ques28`,`Registered_By`,`Registered_Time` ) values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Ques1, @Ques2, @Ques3, @Ques4, @Ques5, @Ques6, @Ques7, @Ques8, @Ques9, @Ques10, @Ques11, @Ques12, @Ques13, @Ques14, @Ques15, @Ques16, @Ques17, @Ques18, @Ques19, @Ques20, @Ques21, @Ques22, @Ques23, @Ques24, @Ques25, @Ques26, @Ques27, @Ques28, @Registered_By, (Select current_timestamp())) ", mycon);
                // 28 answers are bound, matching @Ques1 to @Ques28 in the INSERT.
                AddChecklistParameters(mycmd, q, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14, q.Ques15, q.Ques16, q.Ques17, q.Ques18, q.Ques19, q.Ques20, q.Ques21, q.Ques22, q.Ques23, q.Ques24, q.Ques25, q.Ques26, q.Ques27, q.Ques28);
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                mycon.Close();

                // Update
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Handling_Infusion_Pump='1' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();


                //updates part 4 status
                mycmd = new MySqlCommand(@"SELECT Part4_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycon.Open();
                MySqlDataReader dr = mycmd.ExecuteReader();
                // If the employee has no row, the loop never runs. Part4_Status_Count then keeps
                // whatever value the model already held, and that value is still incremented
                // below. If several rows match, the last one read wins.
                while (dr.Read())
                {
                    // The column is read as text and then parsed. A NULL becomes an empty string,
                    // so Convert.ToInt32 throws, and the catch returns 0 after the insert and flag
                    // update have already taken effect.
                    q.Part4_Status_Count = Convert.ToInt32(dr["Part4_Status"].ToString());
                }
                // Worked example: a stored Part4_Status of 2 is read as 2, becomes 3 here, and is
                // written back below as '3'.
                q.Part4_Status_Count =   q.Part4_Status_Count+1;
                mycon.Close();


                // The new count goes into the statement text as a quoted literal, while the
                // employee number is still bound as @Employee_No. The read and this write are
                // separate statements.
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Part4_Status='" + q.Part4_Status_Count + @"' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res2 = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();






            }
            catch (Exception ex)
            {
                // Reached from any of the four statements in the try block. Statements that
                // already ran are not undone.
                q.ReturnStatus = 0;
            }

            // Part4_Status_Count on the returned model holds the value just written. When no
            // employee row matched, it holds the incremented prior model value instead, although
            // nothing was stored.
            return q;
        }

        #endregion Handling_Infusion_Pump
        #region Handling_Syringe_Pump
        /// <summary>
        /// Same four-step sequence as the infusion pump endpoint: 28 answers go into
        /// Handling_Syringe_Pump, and the Handling_Syringe_Pump flag is set before Part4_Status is
        /// raised.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Handling_Syringe_Pump")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Handling_Syringe_Pump(VitalModel q)
        {

            try
            {
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                MySqlCommand mycmd = new MySqlCommand(" insert into Handling_Syringe_Pump ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Ques15`,`Ques16`,`Ques17`,`Ques18`,`Ques19`,`Ques20`,`Ques21`,`Ques22`,`Ques23`,`Ques24`,`Ques25`,`Ques26`,`Ques27`,`Ques28`,`Registered_By`,`Registered_Time` ) values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Ques1, @Ques2, @Ques3, @Ques4, @Ques5, @Ques6, @Ques7, @Ques8, @Ques9, @Ques10, @Ques11, @Ques12, @Ques13, @Ques14, @Ques15, @Ques16, @Ques17, @Ques18, @Ques19, @Ques20, @Ques21, @Ques22, @Ques23, @Ques24, @Ques25, @Ques26, @Ques27, @Ques28, @Registered_By, (Select current_timestamp())) ", mycon);
                // The answer count of 28 must match @Ques1 to @Ques28 in the INSERT above.
                AddChecklistParameters(mycmd, q, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14, q.Ques15, q.Ques16, q.Ques17, q.Ques18, q.Ques19, q.Ques20, q.Ques21, q.Ques22, q.Ques23, q.Ques24, q.Ques25, q.Ques26, q.Ques27, q.Ques28);
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                mycon.Close();

                // Update
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Handling_Syringe_Pump='1' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();


                //updates part 4 status
                mycmd = new MySqlCommand(@"SELECT Part4_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycon.Open();
                MySqlDataReader dr = mycmd.ExecuteReader();
                // Only the last matching row's value survives. With no matching row, the model's
                // prior value is kept.
                while (dr.Read())
                {
                    q.Part4_Status_Count = Convert.ToInt32(dr["Part4_Status"].ToString());
                }
                // Worked example: with Part4_Status at 0, this submission leaves it at 1. A later
                // part-4 submission for the same employee raises it to 2.
                q.Part4_Status_Count = q.Part4_Status_Count + 1;
                mycon.Close();


                // Only @Employee_No is a bound parameter here. The count is part of the statement
                // text itself.
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Part4_Status='" + q.Part4_Status_Count + @"' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res2 = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();






            }
            catch (Exception ex)
            {
                // Any failure in the four steps ends here. Steps that already ran stay applied.
                q.ReturnStatus = 0;
            }

            return q;
        }

        #endregion Handling_Syringe_Pump
        #region Handling_Cardiac_Monitor
        /// <summary>
        /// Stores 31 answers in Handling_Cardiac_Monitor, sets the Handling_Cardiac_Monitor flag,
        /// then raises Part4_Status by one like the other part-4 equipment endpoints.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Handling_Cardiac_Monitor")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Handling_Cardiac_Monitor(VitalModel q)
        {

            try
            {
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                MySqlCommand mycmd = new MySqlCommand(" insert into Handling_Cardiac_Monitor ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Ques15`,`Ques16`,`Ques17`,`Ques18`,`Ques19`,`Ques20`,`Ques21`,`Ques22`,`Ques23`,`Ques24`,`Ques25`,`Ques26`,`Ques27`,`Ques28`,`Ques29`,`Ques30`,`Ques31`,`Registered_By`,`Registered_Time` ) values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Ques1, @Ques2, @Ques3, @Ques4, @Ques5, @Ques6, @Ques7, @Ques8, @Ques9, @Ques10, @Ques11, @Ques12, @Ques13, @Ques14, @Ques15, @Ques16, @Ques17, @Ques18, @Ques19, @Ques20, @Ques21, @Ques22, @Ques23, @Ques24, @Ques25, @Ques26, @Ques27, @Ques28, @Ques29, @Ques30, @Ques31, @Registered_By, (Select current_timestamp())) ", mycon);
                // 31 answers, the most of any endpoint here, bound to @Ques1 through @Ques31.
                AddChecklistParameters(mycmd, q, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14, q.Ques15, q.Ques16, q.Ques17, q.Ques18, q.Ques19, q.Ques20, q.Ques21, q.Ques22, q.Ques23, q.Ques24, q.Ques25, q.Ques26, q.Ques27, q.Ques28, q.Ques29, q.Ques30, q.Ques31);
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                mycon.Close();

                // Update
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Handling_Cardiac_Monitor='1' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();


                //updates part 4 status
                mycmd = new MySqlCommand(@"SELECT Part4_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycon.Open();
                MySqlDataReader dr = mycmd.ExecuteReader();
                while (dr.Read())
                {
                    // A NULL Part4_Status reads as an empty string and makes this parse throw,
                    // which ends the method with ReturnStatus 0.
                    q.Part4_Status_Count = Convert.ToInt32(dr["Part4_Status"].ToString());
                }
                // Example: a stored count of 4 becomes 5 here and is written back as '5'.
                q.Part4_Status_Count = q.Part4_Status_Count + 1;
                mycon.Close();


                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Part4_Status='" + q.Part4_Status_Count + @"' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res2 = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();








            }
            catch (Exception ex)
            {
                // The exception is discarded, and only ReturnStatus 0 reaches the caller.
                q.ReturnStatus = 0;
            }

            return q;
        }

        #endregion Handling_Cardiac_Monitor
        #region Handling_OT_Instruments
        /// <summary>
        /// Stores 20 answers in Handling_OT_Instruments, sets its flag and raises Part4_Status.
        /// Nothing in this method checks the flag first, so each call inserts another row and
        /// raises the counter again.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Handling_OT_Instruments")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Handling_OT_Instruments(VitalModel q)
        {

            try
            {
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                MySqlCommand mycmd = new MySqlCommand(" insert into Handling_OT_Instruments ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Ques15`,`Ques16`,`Ques17`,`Ques18`,`Ques19`,`Ques20`,`Registered_By`,`Registered_Time` ) values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Ques1, @Ques2, @Ques3, @Ques4, @Ques5, @Ques6, @Ques7, @Ques8, @Ques9, @Ques10, @Ques11, @Ques12, @Ques13, @Ques14, @Ques15, @Ques16, @Ques17, @Ques18, @Ques19, @Ques20, @Registered_By, (Select current_timestamp())) ", mycon);
                // 20 answers bound to @Ques1 through @Ques20.
                AddChecklistParameters(mycmd, q, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14, q.Ques15, q.Ques16, q.Ques17, q.Ques18, q.Ques19, q.Ques20);
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                mycon.Close();

                // Update
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Handling_OT_Instruments='1' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();


                //updates part 4 status
                mycmd = new MySqlCommand(@"SELECT Part4_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycon.Open();
                MySqlDataReader dr = mycmd.ExecuteReader();
                // Missing row: the loop is skipped and the model's prior count is incremented
                // instead.
                while (dr.Read())
                {
                    q.Part4_Status_Count = Convert.ToInt32(dr["Part4_Status"].ToString());
                }
                // Example: 1 read from the database becomes 2 here.
                q.Part4_Status_Count = q.Part4_Status_Count + 1;
                mycon.Close();


                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Part4_Status='" + q.Part4_Status_Count + @"' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res2 = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();






            }
            catch (Exception ex)
            {
                // Reached on any failure. Earlier statements remain applied.
                q.ReturnStatus = 0;
            }

            return q;
        }

        #endregion Handling_OT_Instruments
        #region BIPAP_Operation
        /// <summary>
        /// Stores 10 answers in BIPAP_Operation, sets the BIPAP_Operation flag, and raises
        /// Part4_Status by one.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_BIPAP_Operation")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_BIPAP_Operation(VitalModel q)
        {

            try
            {
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                MySqlCommand mycmd = new MySqlCommand(" insert into BIPAP_Operation ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Registered_By`,`Registered_Time` ) values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Ques1, @Ques2, @Ques3, @Ques4, @Ques5, @Ques6, @Ques7, @Ques8, @Ques9, @Ques10, @Registered_By, (Select current_timestamp())) ", mycon);
                // 10 answers bound to @Ques1 through @Ques10, the fewest of any endpoint here.
                AddChecklistParameters(mycmd, q, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10);
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                mycon.Close();

                // Update
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set BIPAP_Operation='1' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();


                //updates part 4 status
                mycmd = new MySqlCommand(@"SELECT Part4_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycon.Open();
                MySqlDataReader dr = mycmd.ExecuteReader();
                while (dr.Read())
                {
                    // Parsed from text, so a NULL column value throws here.
                    q.Part4_Status_Count = Convert.ToInt32(dr["Part4_Status"].ToString());
                }
                // Example: a stored count of 3 becomes 4.
                q.Part4_Status_Count = q.Part4_Status_Count + 1;
                mycon.Close();


                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Part4_Status='" + q.Part4_Status_Count + @"' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res2 = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();





            }
            catch (Exception ex)
            {
                // Any exception from the insert, the flag update or the counter steps lands here.
                q.ReturnStatus = 0;
            }

            return q;
        }

        #endregion BIPAP_Operation

        #region Hygienic_Hand_Washing
        /// <summary>
        /// Stores 14 answers in Hygienic_Hand_Washing and sets the hygienic_hand_washing flag. Like
        /// the defibrillator endpoint, it changes no part counter.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Hygienic_Hand_Washing")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Hygienic_Hand_Washing(VitalModel q)
        {

            try
            {
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                MySqlCommand mycmd = new MySqlCommand(" insert into Hygienic_Hand_Washing ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Registered_By`,`Registered_Time` ) values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Ques1, @Ques2, @Ques3, @Ques4, @Ques5, @Ques6, @Ques7, @Ques8, @Ques9, @Ques10, @Ques11, @Ques12, @Ques13, @Ques14, @Registered_By, (Select current_timestamp())) ", mycon);
                // 14 answers bound to @Ques1 through @Ques14.
                AddChecklistParameters(mycmd, q, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14);
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                mycon.Close();

                // Update
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set hygienic_hand_washing='1' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                // As in every endpoint, the flag is stored as the string '1', and an unknown
                // employee number updates nothing without raising an error.
                res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();

            }
            catch (Exception ex)
            {
                // The exception is dropped, and the caller sees only ReturnStatus 0.
                q.ReturnStatus = 0;
            }

            return q;
        }

        #endregion Hygienic_Hand_Washing
        #region PPE
        /// <summary>
        /// Stores 16 answers in PPE, sets the PPE flag, then raises Part5_Status instead of
        /// Part4_Status. It is the only endpoint here that changes that counter.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_PPE")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_PPE(VitalModel q)
        {

            try
            {
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
                MySqlCommand mycmd = new MySqlCommand(" insert into PPE ( `Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Ques1`,`Ques2`,`Ques3`,`Ques4`,`Ques5`,`Ques6`,`Ques7`,`Ques8`,`Ques9`,`Ques10`,`Ques11`,`Ques12`,`Ques13`,`Ques14`,`Ques15`,`Ques16`,`Registered_By`,`Registered_Time` ) values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Ques1, @Ques2, @Ques3, @Ques4, @Ques5, @Ques6, @Ques7, @Ques8, @Ques9, @Ques10, @Ques11, @Ques12, @Ques13, @Ques14, @Ques15, @Ques16, @Registered_By, (Select current_timestamp())) ", mycon);
                // 16 answers bound to @Ques1 through @Ques16.
                AddChecklistParameters(mycmd, q, q.Ques1, q.Ques2, q.Ques3, q.Ques4, q.Ques5, q.Ques6, q.Ques7, q.Ques8, q.Ques9, q.Ques10, q.Ques11, q.Ques12, q.Ques13, q.Ques14, q.Ques15, q.Ques16);
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                mycon.Close();

                // Update
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set PPE='1' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                res = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();

                //updates part 5 status
                mycmd = new MySqlCommand(@"SELECT Part5_Status FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycon.Open();
                MySqlDataReader dr = mycmd.ExecuteReader();
                while (dr.Read())
                {
                    // Part5_Status is parsed the same way as Part4_Status. A NULL there throws,
                    // and the method returns 0 after the insert and flag update have already taken
                    // effect.
                    q.Part5_Status_Count = Convert.ToInt32(dr["Part5_Status"].ToString());
                }
                // Worked example: a stored Part5_Status of 0 becomes 1 and is written back as '1'.
                q.Part5_Status_Count = q.Part5_Status_Count + 1;
                mycon.Close();


                // The incremented count goes into the statement text, and the employee number is
                // bound as a parameter.
                mycmd = new MySqlCommand(" Update employee_details_for_crb Set Part5_Status='" + q.Part5_Status_Count + @"' where Employee_No=@Employee_No ", mycon);
                mycmd.Parameters.AddWithValue("@Employee_No", Convert.ToString(q.Employee_No) ?? "");
                mycmd.CommandType = CommandType.Text;
                mycon.Open();
                int res2 = mycmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();



            }
            catch (Exception ex)
            {
                // Reached from any of the four statements. Steps that already ran are not undone.
                q.ReturnStatus = 0;
            }

            // Part5_Status_Count on the returned model holds the value just written, or the
            // incremented prior model value when no row matched.
            return q;
        }

        #endregion PPE

    }
}
