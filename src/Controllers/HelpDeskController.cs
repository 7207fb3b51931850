/*
 * Web API endpoints over a MySQL help-desk database that log users in, look up employee names, and
 * add, read, edit or soft-disable rows in three directory tables: extension numbers, CUG numbers
 * and short codes. Every action takes a model from the POST body, opens its own connection, runs
 * parameterized SQL, writes results and a ReturnStatus back onto that same model and returns it.
 * Edit and disable actions first re-check the caller's username and password with a Count(*) query
 * and proceed only when exactly one row matches, setting ReturnStatus to -1 otherwise. Inserts
 * write blocked as '0' and disables set it to '1', so this controller never deletes rows.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Data;
using OnlineModel;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// The controller holds no fields; each action builds its own connection and command objects,
    /// so no state is shared between actions or requests.
    /// </summary>
    public class HelpDeskController : ApiController
    {
        /// <summary>
        /// Checks a username and password against userdetails_helpdesk and, on success, fills
        /// EmpName. ReturnStatus ends as 1 with an empty message for a match, or 0 with "Invalid
        /// Login" otherwise.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/LoginCheck")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck(LicenseModel job)
        {
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
            MySqlCommand cmd = new MySqlCommand();
            // Only rows with Blocked='0' are counted, so a blocked account yields 0 and is
            // rejected exactly like a wrong password.
            cmd = new MySqlCommand("Select Count(*) from userdetails_helpdesk where Username=@UserName and Password=@Password and Blocked='0'", connection);
            // Prefixing with "" turns a null property into an empty string, so the parameter
            // always carries a string value; every parameter in this controller uses the same
            // idiom.
            cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
            cmd.Parameters.AddWithValue("@Password", "" + job.Password);
            cmd.CommandType = CommandType.Text;
            connection.Open();
            Object count = cmd.ExecuteScalar();
            // The null guard makes the conversion below start from 0 if the scalar comes back
            // null.
            if (count == null)
                count = 0;
            // The connection is closed here so that it can be opened again for the name query;
            // opening a MySqlConnection that is already open throws.
            connection.Close();
            try
            {
                // Going through ToString lets Convert.ToInt32 parse whatever numeric type the
                // count comes back as, e.g. 1 -> "1" -> 1.
                int result = Convert.ToInt32(count.ToString());
                // Exactly one match is required: 0 means no active account, and 2 or more
                // duplicate username/password rows are also treated as an invalid login.
                if (result == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The name lookup filters only by username; the password and Blocked
                    // conditions were already satisfied by the count above.
                    cmd = new MySqlCommand("Select empname from userdetails_helpdesk where username=@UserName", connection);
                    cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
                    connection.Open();
                    var reader = cmd.ExecuteReader();
                    // If several rows share the username, EmpName ends with the value from the
                    // last row read.
                    while (reader.Read())
                    {
                        job.EmpName = reader["empname"].ToString();
                    }
                    connection.Close();
                }
                else
                {
                    // A failed login reports 0, whereas the edit and disable actions report -1
                    // when their credential check fails.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (SqlException sqlEx)
            {
                
            }
            // The same model instance that came in is returned, now carrying the status, message
            // and name set above.
            return job;
        }


        /// <summary>
        /// Looks up an employee name by employee number, which is taken from the model's UserName
        /// property. No ReturnStatus is set, so the caller can only tell a match by EmpName
        /// changing.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/Get_User_Name")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name(LicenseModel job)
        {
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
            try
            {
                connection.Open();
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_helpdesk where empno=@EmpNo", connection);
                cmd.Parameters.AddWithValue("@EmpNo", "" + job.UserName);
                var reader = cmd.ExecuteReader();
                // With no matching row EmpName keeps whatever value was posted; with several, the
                // last one read wins.
                while (reader.Read())
                {
                    job.EmpName = reader["empname"].ToString();
                }
                connection.Close();
            }
            catch (SqlException sqlEx)
            {

            }
            return job;
        }

        /// <summary>
        /// Inserts a new extension-number row stamped with ModifiedBy and the server's NOW().
        /// Unlike the edit and disable actions, no username/password check is made before writing.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/InserExtensionNumbers")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel CheckoutProcess(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
                       (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                // blocked is written as the literal '0' so a new row starts active;
                // DisableExtensionNumbers later flips it to '1'.
                MySqlCommand cmd = new MySqlCommand("insert into extensionnos(Floor,Name,ExtnNos,Area,blocked,ModifiedBy,ModifiedTime) values(@Floor,@Name,@ExtnNos,@Area,'0',@ModifiedBy,NOW())", connection);
                cmd.Parameters.AddWithValue("@Floor", "" + q.Floor);
                cmd.Parameters.AddWithValue("@Name", "" + q.Name);
                cmd.Parameters.AddWithValue("@ExtnNos", "" + q.ExtnNos);
                cmd.Parameters.AddWithValue("@Area", "" + q.Area);
                cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                int result = cmd.ExecuteNonQuery();
                // ReturnStatus becomes 1 once ExecuteNonQuery returns; the affected-row count in
                // result is not compared.
                q.ReturnStatus = 1;
                connection.Close();
               
            }
            catch (Exception e)
            {
                
            }
            // If opening the connection or the insert throws, the catch absorbs it and
            // ReturnStatus keeps the value the client posted.
            return q;
        }
        /// <summary>
        /// Reads one extension-number row and copies its fields onto the model, taking the row id
        /// from the ExtnNos property.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/Get_Particular_ExtNo")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel Get_Particular_ExtNo(HelpDeskModel job)
        {
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
            MySqlCommand cmd = new MySqlCommand();
            try
            {
                cmd = new MySqlCommand("Select * from extensionnos where id=@Id", connection);
                // For example, posting ExtnNos "12" selects the row with id 12; after the read,
                // ExtnNos is overwritten with that row's stored extension number.
                cmd.Parameters.AddWithValue("@Id", "" + job.ExtnNos);
                connection.Open();
                var reader = cmd.ExecuteReader();
                // No match leaves every field as posted; this action sets no ReturnStatus, so
                // callers must judge success from the returned fields.
                while (reader.Read())
                {
                    job.Floor = reader["Floor"].ToString();
                    job.Name = reader["Name"].ToString();
                    job.ExtnNos = reader["ExtnNos"].ToString();
                    job.Area = reader["Area"].ToString();
                }
                connection.Close();
            }
            catch (SqlException sqlEx)
            {

            }
            return job;
        }

        /// <summary>
        /// Updates an extension-number row by id after re-validating the caller's credentials.
        /// ReturnStatus is 1 after the update runs and -1 when the credential check fails.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/UpdateExtensionNumbers")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel UpdateExtensionNumbers(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
             (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                // This check matches username and password only, with no Blocked condition, unlike
                // the one in LoginCheck.
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from userdetails_helpdesk where Username=@UserName and Password=@Password", connection);
                cmd.Parameters.AddWithValue("@UserName", "" + q.UserName);
                cmd.Parameters.AddWithValue("@Password", "" + q.Password);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                Object count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                connection.Close();
                int result = Convert.ToInt32(count.ToString());
                // Exactly one matching account is required; a count of 0, or 2 or more, skips the
                // update and yields -1.
                if (result == 1)
                {
                    // The same connection object is reused; it was closed above, which is what
                    // lets the Open call below succeed.
                    cmd = new MySqlCommand("Update extensionnos Set Floor=@Floor,Name=@Name,ExtnNos=@ExtnNos,Area=@Area,ModifiedBy=@ModifiedBy,ModifiedTime=NOW() where id=@Id", connection);
                    cmd.Parameters.AddWithValue("@Floor", "" + q.Floor);
                    cmd.Parameters.AddWithValue("@Name", "" + q.Name);
                    cmd.Parameters.AddWithValue("@ExtnNos", "" + q.ExtnNos);
                    cmd.Parameters.AddWithValue("@Area", "" + q.Area);
                    cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                    // The row is addressed by the model's id property, not by ExtnNos as in
                    // Get_Particular_ExtNo.
                    cmd.Parameters.AddWithValue("@Id", "" + q.id);
                    cmd.CommandType = CommandType.Text;
                    connection.Open();
                    int result2 = cmd.ExecuteNonQuery();
                    // Success is reported even when no row has the given id, since the affected
                    // count in result2 is not compared.
                    q.ReturnStatus = 1;
                    connection.Close();
                }
                else
                    q.ReturnStatus = -1;
            }
            catch (Exception e)
            {

            }

            return q;
        }


        /// <summary>
        /// Soft-disables an extension-number row by setting blocked to '1' after the same
        /// credential check, so the row stays in the table.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/DisableExtensionNumbers")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel DisableExtensionNumbers(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
             (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from userdetails_helpdesk where Username=@UserName and Password=@Password", connection);
                cmd.Parameters.AddWithValue("@UserName", "" + q.UserName);
                cmd.Parameters.AddWithValue("@Password", "" + q.Password);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                Object count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                connection.Close();
                int result = Convert.ToInt32(count.ToString());
                if (result == 1)
                {
                    // Only blocked and the audit columns change; Floor, Name, ExtnNos and Area
                    // keep their stored values.
                    cmd = new MySqlCommand("Update extensionnos Set blocked='1',ModifiedBy=@ModifiedBy,ModifiedTime=NOW() where id=@Id", connection);
                    cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                    cmd.Parameters.AddWithValue("@Id", "" + q.id);
                    cmd.CommandType = CommandType.Text;
                    connection.Open();
                    int result2 = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    connection.Close();
                }
                else
                    q.ReturnStatus = -1;
            }
            catch (Exception e)
            {

            }

            return q;
        }



        /// <summary>
        /// Inserts a CUG-number row as active (blocked '0') with audit stamps; like the other
        /// inserts it makes no credential check and reports 1 once the statement runs.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/InserCUGNumbers")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel InserCUGNumbers(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
                       (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                // The model's CUGNo property is stored in the CUGNumbers column.
                MySqlCommand cmd = new MySqlCommand("insert into cugnos(Function,Department,Floor,CUGNumbers,blocked,ModifiedBy,ModifiedTime) values(@Function,@Department,@Floor,@CUGNo,'0',@ModifiedBy,NOW())", connection);
                cmd.Parameters.AddWithValue("@Function", "" + q.Function);
                cmd.Parameters.AddWithValue("@Department", "" + q.Department);
                cmd.Parameters.AddWithValue("@Floor", "" + q.Floor);
                cmd.Parameters.AddWithValue("@CUGNo", "" + q.CUGNo);
                cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                int result = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                connection.Close();

            }
            catch (Exception e)
            {

            }
            return q;
        }
        /// <summary>
        /// Soft-disables a cugnos row by id after the credential check, giving -1 if the check
        /// fails and 1 after the update runs.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/DisableCUGNumbers")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel DisableCUGNumbers(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
             (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from userdetails_helpdesk where Username=@UserName and Password=@Password", connection);
                cmd.Parameters.AddWithValue("@UserName", "" + q.UserName);
                cmd.Parameters.AddWithValue("@Password", "" + q.Password);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                Object count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                connection.Close();
                int result = Convert.ToInt32(count.ToString());
                if (result == 1)
                {
                    cmd = new MySqlCommand("Update cugnos Set blocked='1',ModifiedBy=@ModifiedBy,ModifiedTime=NOW() where id=@Id", connection);
                    cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                    cmd.Parameters.AddWithValue("@Id", "" + q.id);
                    cmd.CommandType = CommandType.Text;
                    connection.Open();
                    int result2 = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    connection.Close();
                }
                else
                    q.ReturnStatus = -1;
            }
            catch (Exception e)
            {

            }

            return q;
        }
        /// <summary>
        /// Reads one cugnos row; as with extension numbers, the id is posted in ExtnNos, but here
        /// ExtnNos is left unchanged by the read.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/Get_Particular_CUGNo")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel Get_Particular_CUGNo(HelpDeskModel job)
        {
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
            MySqlCommand cmd = new MySqlCommand();
            try
            {
                cmd = new MySqlCommand("Select * from cugnos where id=@Id", connection);
                cmd.Parameters.AddWithValue("@Id", "" + job.ExtnNos);
                connection.Open();
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    job.Function = reader["Function"].ToString();
                    job.Department = reader["Department"].ToString();
                    job.Floor = reader["Floor"].ToString();
                    // The CUGNumbers column is copied back into CUGNo, mirroring the mapping used
                    // on insert.
                    job.CUGNo = reader["CUGNumbers"].ToString();
                }
                connection.Close();
            }
            catch (SqlException sqlEx)
            {

            }
            return job;
        }

        /// <summary>
        /// Edits every descriptive cugnos column for the given id, guarded by the same
        /// exactly-one-match credential check.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/UpdateCUGNumbers")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel UpdateCUGNumbers(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
             (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from userdetails_helpdesk where Username=@UserName and Password=@Password", connection);
                cmd.Parameters.AddWithValue("@UserName", "" + q.UserName);
                cmd.Parameters.AddWithValue("@Password", "" + q.Password);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                Object count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                connection.Close();
                int result = Convert.ToInt32(count.ToString());
                if (result == 1)
                {
                    cmd = new MySqlCommand("Update cugnos Set Function=@Function,Department=@Department,Floor=@Floor,CUGNumbers=@CUGNo,ModifiedBy=@ModifiedBy,ModifiedTime=NOW() where id=@Id", connection);
                    cmd.Parameters.AddWithValue("@Function", "" + q.Function);
                    cmd.Parameters.AddWithValue("@Department", "" + q.Department);
                    cmd.Parameters.AddWithValue("@Floor", "" + q.Floor);
                    cmd.Parameters.AddWithValue("@CUGNo", "" + q.CUGNo);
                    cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                    cmd.Parameters.AddWithValue("@Id", "" + q.id);
                    cmd.CommandType = CommandType.Text;
                    connection.Open();
                    int result2 = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    connection.Close();
                }
                else
                    q.ReturnStatus = -1;
            }
            catch (Exception e)
            {

            }

            return q;
        }




        /// <summary>
        /// Inserts a short-code row with Designation, Department, MobileNo and ShortCode, active
        /// and audit-stamped, without a credential check.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/InserShortCodeNumbers")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel InserShortCodeNumbers(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
                       (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                MySqlCommand cmd = new MySqlCommand("insert into shortcode(Designation,Department,MobileNo,ShortCode,blocked,ModifiedBy,ModifiedTime) values(@Designation,@Department,@MobileNo,@ShortCode,'0',@ModifiedBy,NOW())", connection);
                cmd.Parameters.AddWithValue("@Designation", "" + q.Designation);
                cmd.Parameters.AddWithValue("@Department", "" + q.Department);
                cmd.Parameters.AddWithValue("@MobileNo", "" + q.MobileNo);
                cmd.Parameters.AddWithValue("@ShortCode", "" + q.ShortCode);
                cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                int result = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                connection.Close();

            }
            catch (Exception e)
            {

            }
            return q;
        }
        /// <summary>
        /// Soft-disables a shortcode row by id after the credential check; -1 if it fails, 1 after
        /// the update runs.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/DisableShortCode")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel DisableShortCode(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
             (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from userdetails_helpdesk where Username=@UserName and Password=@Password", connection);
                cmd.Parameters.AddWithValue("@UserName", "" + q.UserName);
                cmd.Parameters.AddWithValue("@Password", "" + q.Password);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                Object count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                connection.Close();
                int result = Convert.ToInt32(count.ToString());
                if (result == 1)
                {
                    cmd = new MySqlCommand("Update shortcode Set blocked='1',ModifiedBy=@ModifiedBy,ModifiedTime=NOW() where id=@Id", connection);
                    cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                    cmd.Parameters.AddWithValue("@Id", "" + q.id);
                    cmd.CommandType = CommandType.Text;
                    connection.Open();
                    int result2 = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    connection.Close();
                }
                else
                    q.ReturnStatus = -1;
            }
            catch (Exception e)
            {

            }

            return q;
        }
        /// <summary>
        /// Reads one shortcode row using the id posted in ExtnNos; the four fields come from the
        /// last matching row, or stay as posted when none match.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/Get_Particular_ShortCode")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel Get_Particular_ShortCode(HelpDeskModel job)
        {
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
            MySqlCommand cmd = new MySqlCommand();
            try
            {
                cmd = new MySqlCommand("Select * from shortcode where id=@Id", connection);
                cmd.Parameters.AddWithValue("@Id", "" + job.ExtnNos);
                connection.Open();
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    job.Designation = reader["Designation"].ToString();
                    job.Department = reader["Department"].ToString();
                    job.MobileNo = reader["MobileNo"].ToString();
                    job.ShortCode = reader["ShortCode"].ToString();
                }
                connection.Close();
            }
            catch (SqlException sqlEx)
            {

            }
            return job;
        }
        /// <summary>
        /// Edits a shortcode row by id when the posted credentials match exactly one account.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/UpdateShortCode")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel UpdateShortCode(HelpDeskModel q)
        {
            try
            {
                MySqlConnection connection = new MySqlConnection
             (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from userdetails_helpdesk where Username=@UserName and Password=@Password", connection);
                cmd.Parameters.AddWithValue("@UserName", "" + q.UserName);
                cmd.Parameters.AddWithValue("@Password", "" + q.Password);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                Object count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                connection.Close();
                int result = Convert.ToInt32(count.ToString());
                if (result == 1)
                {
                    cmd = new MySqlCommand("Update shortcode Set Designation=@Designation,Department=@Department,MobileNo=@MobileNo,ShortCode=@ShortCode,ModifiedBy=@ModifiedBy,ModifiedTime=NOW() where id=@Id", connection);
                    cmd.Parameters.AddWithValue("@Designation", "" + q.Designation);
                    cmd.Parameters.AddWithValue("@Department", "" + q.Department);
                    cmd.Parameters.AddWithValue("@MobileNo", "" + q.MobileNo);
                    cmd.Parameters.AddWithValue("@ShortCode", "" + q.ShortCode);
                    cmd.Parameters.AddWithValue("@ModifiedBy", "" + q.ModifiedBy);
                    cmd.Parameters.AddWithValue("@Id", "" + q.id);
                    cmd.CommandType = CommandType.Text;
                    connection.Open();
                    int result2 = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    connection.Close();
                }
                else
                    q.ReturnStatus = -1;
            }
            catch (Exception e)
            {

            }

            return q;
        }


        /// <summary>
        /// Overwrites the stored password for the given username with NewPassword; only UserName
        /// and NewPassword are read from the model.
        /// </summary>
        [HttpPost]
        [Route("api/HelpDesk/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public HelpDeskModel ChangePasswordDetails(HelpDeskModel lic)
        {

            try
            {
                MySqlConnection connection = new MySqlConnection
                       (CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
                
                // Every row with this username is updated, so duplicate usernames would all
                // receive the new password.
                MySqlCommand cmd = new MySqlCommand("Update userdetails_helpdesk set Password=@NewPassword where username=@UserName", connection);
                cmd.Parameters.AddWithValue("@NewPassword", "" + lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", "" + lic.UserName);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                int result = cmd.ExecuteNonQuery();
                // The success status and message are set whenever the statement runs, even if no
                // row matched the username; on an exception neither is set.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                connection.Close();
            }
            catch (Exception e)
            {

            }


            return lic;
        }

    }
}
