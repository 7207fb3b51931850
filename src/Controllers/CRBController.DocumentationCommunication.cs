/*
 * Two POST endpoints each record one checklist step for an employee in a MySQL database. Each one
 * inserts a row for that step, then sets the matching flag column in employee_details_for_crb for
 * the same Employee_No. Both take a VitalModel from the request body, copy its fields into named
 * parameters, and return the same object with ReturnStatus set to 1 if no exception occurred or 0
 * if one did. The two methods differ only in the target table and the flag column.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Web.Http;
using OnlineModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.DirectoryServices;
using MySql.Data.MySqlClient;
namespace EVVOTEC.Controllers
{
    public partial class CRBController : ApiController
    {
        /// <summary>
        /// Runs two separate statements on one connection object, which is opened before and closed
        /// after each one, so the insert and the flag update are not one atomic unit.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Nursing_Documentation")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Nursing_Documentation(VitalModel q)
        {
            try
            {

                MySqlConnection Func_Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist")); //Database server connection

                #region Insert Function
                MySqlCommand Func_Cmd = new MySqlCommand(" insert into nursing_documentation ( " +
                    "`Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Per`,`Registered_By`,`Registered_Time` ) " +
                    "values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Per, @Registered_By, (Select current_timestamp())) ", Func_Con);
                // Appending an empty string turns a null field into empty text, so the column
                // receives "" rather than NULL.
                Func_Cmd.Parameters.AddWithValue("@Applicant_Name", q.Applicant_Name + "");
                Func_Cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No + "");
                Func_Cmd.Parameters.AddWithValue("@Department", q.Department + "");
                Func_Cmd.Parameters.AddWithValue("@Designation", q.Designation + "");
                Func_Cmd.Parameters.AddWithValue("@Per", q.Per + "");
                Func_Cmd.Parameters.AddWithValue("@Registered_By", q.Registered_By + "");

                Func_Cmd.CommandType = CommandType.Text;
                Func_Con.Open();
                // ReturnStatus depends only on whether an exception was thrown; the affected-row
                // count is not checked.
                var count = Func_Cmd.ExecuteNonQuery();

                q.ReturnStatus = 1;
                Func_Con.Close();

                // Matches on Employee_No alone; if no employee row has that number, zero rows are
                // updated and no error is raised, so ReturnStatus stays 1.
                Func_Cmd = new MySqlCommand(" Update employee_details_for_crb Set Nursing_Documentation='1' where Employee_No=@Employee_No ", Func_Con);
                Func_Cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No + "");
                Func_Cmd.CommandType = CommandType.Text;
                Func_Con.Open();
                count = Func_Cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Func_Con.Close();

                #endregion


            }
            catch (Exception ex)
            {
                // Covers failures in opening the connection, the insert or the update; if only the
                // update fails, the inserted row remains while the caller receives 0.
                q.ReturnStatus = 0;
            }
            return q;
        }



        /// <summary>
        /// Has the same two-step sequence as the nursing endpoint, but writes to
        /// communication_attitude and sets the Communication_Attitude flag.
        /// </summary>
        [HttpPost]
        [Route("api/CRB/Insert_Communication_Attitude")]
        [ActionName("CurrentMonth")]
        public VitalModel Insert_Communication_Attitude(VitalModel q)
        {
            try
            {

                MySqlConnection Func_Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist")); //Database server connection

                #region Insert Function
                // Registered_Time comes from the database server's current_timestamp(), not from
                // the request or the web server clock.
                MySqlCommand Func_Cmd = new MySqlCommand(" insert into communication_attitude ( " +
                    "`Applicant_Name`,`Employee_No`,`Department`,`Designation`,`Per`,`Registered_By`,`Registered_Time` ) " +
                    "values ( @Applicant_Name, @Employee_No, @Department, @Designation, @Per, @Registered_By, (Select current_timestamp())) ", Func_Con);
                Func_Cmd.Parameters.AddWithValue("@Applicant_Name", q.Applicant_Name + "");
                Func_Cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No + "");
                Func_Cmd.Parameters.AddWithValue("@Department", q.Department + "");
                Func_Cmd.Parameters.AddWithValue("@Designation", q.Designation + "");
                Func_Cmd.Parameters.AddWithValue("@Per", q.Per + "");
                Func_Cmd.Parameters.AddWithValue("@Registered_By", q.Registered_By + "");

                Func_Cmd.CommandType = CommandType.Text;
                Func_Con.Open();
                var count = Func_Cmd.ExecuteNonQuery();

                q.ReturnStatus = 1;
                Func_Con.Close();

                // Sets the string '1' in the flag column for every row with this Employee_No.
                Func_Cmd = new MySqlCommand(" Update employee_details_for_crb Set Communication_Attitude='1' where Employee_No=@Employee_No ", Func_Con);
                Func_Cmd.Parameters.AddWithValue("@Employee_No", q.Employee_No + "");
                Func_Cmd.CommandType = CommandType.Text;
                Func_Con.Open();
                count = Func_Cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Func_Con.Close();

                #endregion


            }
            catch (Exception ex)
            {
                // As in the nursing endpoint, a failure after the insert still returns 0 even
                // though the new row exists.
                q.ReturnStatus = 0;
            }
            return q;
        }


    }
}
