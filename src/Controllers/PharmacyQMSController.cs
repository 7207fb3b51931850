/*
 * Runs a pharmacy queue: it issues daily token numbers, lists and calls tokens for a display
 * counter, and checks the users who operate it. A token row's Status moves from its inserted
 * default to 1 when called, to 0 when another token is called, and to -1 when closed. "Today" is
 * always the database server's current date. The token list, the counter display and the numbering
 * all look only at rows generated today. Most endpoints catch and discard exceptions and return
 * the incoming or new model as far as it was filled, so callers must inspect ReturnStatus or the
 * returned fields.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;
using System.Data;
using System.DirectoryServices;

namespace EVVOTEC.Controllers
{
    public class PharmacyQMSController : ApiController
    {
        #region ---- TOKEN GENERATION -----

        /// <summary>
        /// Shared by every instance of the controller, so token generation runs one request at a
        /// time within this process.
        /// </summary>
        private static readonly object tokenLock = new object();

        /// <summary>
        /// Generates the next token number for today and inserts it with the patient's details. On
        /// success it returns the model with TokenNo set and ReturnStatus 1. On any error the model
        /// comes back with those fields as sent.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyQMS/TokenGeneration")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel TokenGeneration(TokenGenerationModel q)
        {
            // The lock covers the whole read-then-insert sequence. Two requests in the same
            // process therefore cannot read the same maximum and issue the same number.
            lock (tokenLock)
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
                // Numbering restarts every day because both queries count only rows whose
                // generation time falls on the server's current date.
                MySqlCommand cmd = new MySqlCommand("SELECT Count(TokenNo) FROM Token_Generation where Date(Token_Generated_Time)=(Select current_date())", conn);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int count = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                conn.Close();
                int tokenno;
                if (count == 0)
                    tokenno = 1;
                else
                {
                    // The next number is today's maximum plus one, not the count plus one. For
                    // example, with today's tokens 1, 2 and 5, the count is 3 but the maximum is
                    // 5, so the new token is 6.
                    cmd = new MySqlCommand("SELECT max(TokenNo) FROM Token_Generation where Date(Token_Generated_Time)=(Select current_date())", conn);
                    cmd.CommandType = CommandType.Text;
                    conn.Open();
                    count = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    conn.Close();
                    tokenno = count + 1;
                }
                // Token_Generated_Time comes from the database clock, which keeps it on the same
                // date basis as the "today" queries above.
                cmd = new MySqlCommand("Insert into Token_Generation(UHID,`Patient Name`,PhoneNo,TokenNo,Token_Generated_By,Token_Generated_Time) values(@UHID,@PatientName,@MobileNo,@TokenNo,@GeneratedBy,(SELECT CURRENT_TIMESTAMP()))", conn);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.Parameters.AddWithValue("@PatientName", q.PatientName);
                cmd.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                cmd.Parameters.AddWithValue("@TokenNo", tokenno.ToString());
                cmd.Parameters.AddWithValue("@GeneratedBy", q.Token_Generated_By);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int rows = cmd.ExecuteNonQuery();
                // ReturnStatus is set once ExecuteNonQuery returns, whatever row count it reports.
                q.ReturnStatus = 1;
                conn.Close();
                q.TokenNo = tokenno;
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Fills PatientName and MobileNo from the registration report for the given UHID. With
        /// several matches the last row read wins. With no match, or on error, the model's fields
        /// stay as sent.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyQMS/SearchUHID")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel SearchUHID(TokenGenerationModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("SELECT * from `new registration report` where UHID=@UHID", conn);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    q.PatientName = dr["Patient Name"].ToString();
                    q.MobileNo = dr["Mobile No"].ToString();
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        #endregion

        /// <summary>
        /// Lists today's tokens that are not closed, meaning Status is not -1, for the queue
        /// screen. Each token carries its row id, which the call and close endpoints take as ID. On
        /// error it returns whatever rows were added before the failure.
        /// </summary>
        [HttpGet]
        [Route("api/PharmacyQMS/Get_Token_Details")]
        [ActionName("CurrentMonth")]
        public List<TokenGenerationModel> Get_Token_Details(TokenGenerationModel q)
        {
            List<TokenGenerationModel> lst = new List<TokenGenerationModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                // There is no ORDER BY, so SNo follows the database's row order rather than token
                // number.
                MySqlCommand cmd = new MySqlCommand("Select * from token_generation where Date(Token_Generated_Time)=(Select current_date()) and Status!='-1'", conn);
                MySqlDataAdapter dataAdapter = new MySqlDataAdapter(cmd);
                DataSet d1 = new DataSet();
                dataAdapter.Fill(d1, "sofascore");
                dt = d1.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TokenGenerationModel gsms = new TokenGenerationModel();
                    gsms.SNo = i + 1;
                    gsms.ID = dt.Rows[i]["id"].ToString();
                    gsms.UHID = dt.Rows[i]["UHID"].ToString();
                    gsms.PatientName = dt.Rows[i]["Patient Name"].ToString();
                    gsms.MobileNo = dt.Rows[i]["PhoneNo"].ToString();
                    // Convert.ToInt32 throws on a NULL TokenNo, and the swallowed exception cuts
                    // the list short at that row.
                    gsms.TokenNo = Convert.ToInt32(dt.Rows[i]["TokenNo"]);
                    gsms.Status = dt.Rows[i]["Status"].ToString();
                    lst.Add(gsms);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return lst;
        }

        /// <summary>
        /// Marks the token with the given id as the one being called. Any token that was already
        /// called drops back to Status 0.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyQMS/Update_Token_No_for_Call")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel Update_Token_No_for_Call(TokenGenerationModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
                // This reset is not limited to today, so it clears Status 1 on any date. Between
                // this statement and the next, no row has Status 1.
                MySqlCommand cmd = new MySqlCommand("Update Token_Generation Set Status='0' where Status=1", conn);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int rows = cmd.ExecuteNonQuery();
                conn.Close();
                // An id that matches no row leaves no token at Status 1. ReturnStatus is still set
                // to 1 because the affected row count is not checked.
                cmd = new MySqlCommand("Update Token_Generation Set Status=1,Token_Called_By=@CalledBy, Token_Called_Time=(SELECT CURRENT_TIMESTAMP()) where id=@ID", conn);
                cmd.Parameters.AddWithValue("@CalledBy", q.Token_Called_By);
                cmd.Parameters.AddWithValue("@ID", q.ID);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                rows = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Closes a token by setting Status -1 and recording who closed it and when. Closed tokens
        /// drop out of Get_Token_Details and can no longer be picked up by the counter display.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyQMS/Update_Token_No_for_Close")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel Update_Token_No_for_Close(TokenGenerationModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
                MySqlCommand cmd = new MySqlCommand("Update Token_Generation Set Status='-1',Token_Closed_By=@ClosedBy, Token_Closed_Time=(SELECT CURRENT_TIMESTAMP()) where id=@ID", conn);
                cmd.Parameters.AddWithValue("@ClosedBy", q.Token_Closed_By);
                cmd.Parameters.AddWithValue("@ID", q.ID);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int rows = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        #region --- LOGIN VALIDATION ---------

        /// <summary>
        /// Checks credentials against the queue's own user table. This table has no per-module
        /// flag, unlike the pending-orders login. Success needs exactly one matching, unblocked
        /// row, and then ReturnMessage is cleared to an empty string. Errors in the first query
        /// propagate; errors in the name lookup are swallowed.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyQMS/LoginCheck_for_Pharmacy_QMS")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel LoginCheck_for_Pharmacy_QMS(TokenGenerationModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
            MySqlCommand cmd1 = new MySqlCommand();
            cmd1 = new MySqlCommand("Select Count(*) from userdetails_qms where Username=@UserName and Password=@Password and Blocked='0'", conn1);
            cmd1.Parameters.AddWithValue("@UserName", job.UserName);
            cmd1.Parameters.AddWithValue("@Password", job.Password);
            cmd1.CommandType = CommandType.Text;
            conn1.Open();
            object check = cmd1.ExecuteScalar();
            if (check == null)
                check = 0;
            conn1.Close();
            try
            {
                int id = Convert.ToInt32(check.ToString());
                if (id == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The name is looked up by username alone, so with duplicate usernames the
                    // last empname read is returned.
                    cmd1 = new MySqlCommand("Select empname from userdetails_qms where username=@UserName", conn1);
                    cmd1.Parameters.AddWithValue("@UserName", job.UserName);
                    conn1.Open();
                    dr = cmd1.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                    }
                    conn1.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception) { }
            return job;
        }

        /// <summary>
        /// Despite the field used, the incoming UserName value is matched against the empno column.
        /// The last matching row's empname is returned, and EmpName is left as sent when nothing
        /// matches.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyQMS/Get_User_Name")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel Get_User_Name(TokenGenerationModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
            try
            {
               
                conn1.Open();
                MySqlCommand cmd1 = new MySqlCommand("Select * from userdetails_qms where empno=@EmpNo", conn1);
                cmd1.Parameters.AddWithValue("@EmpNo", job.UserName);
                dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                conn1.Close();
            }
            catch (Exception) { }
            return job;
        }

        #endregion

        /// <summary>
        /// Returns today's token with Status 1 for the counter display. With no such token, TokenNo
        /// keeps the new model's initial value.
        /// </summary>
        [HttpGet]
        [Route("api/PharmacyQMS/Get_Counter1_Token")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel Get_Counter1_Token()
        {
            TokenGenerationModel q = new TokenGenerationModel();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
                // The date filter means a token called on an earlier date, still at Status 1, is
                // not shown.
                MySqlCommand cmd = new MySqlCommand("Select TokenNo from token_generation where Date(Token_Generated_Time)=(Select current_date()) and Status='1'", conn);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // If more than one row matched, the last one read wins.
                    q.TokenNo = Convert.ToInt32(dr["TokenNo"]);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Supplies the display clock from the database server, not the web server. Time and date
        /// therefore match the "today" used by the token queries.
        /// </summary>
        [HttpGet]
        [Route("api/PharmacyQMS/Get_Current_Time")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel Get_Current_Time()
        {
            TokenGenerationModel q = new TokenGenerationModel();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
                // '%e-%b-%Y' gives the day without zero padding, an abbreviated month name and a
                // four-digit year, separated by hyphens.
                MySqlCommand cmd = new MySqlCommand("SELECT CURRENT_TIME() AS TIME,DATE_FORMAT(CURRENT_DATE, '%e-%b-%Y') AS DATE", conn);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    q.Current_Time = dr["Time"].ToString();
                    q.Current_Date = dr["DATE"].ToString();
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Sets a new password for the given username. The current password is not asked for or
        /// checked.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyQMS/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public TokenGenerationModel ChangePasswordDetails(TokenGenerationModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=pharmacy_qms"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_qms set Password=@NewPassword where username=@UserName", conn);
                cmd.Parameters.AddWithValue("@NewPassword", q.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", q.UserName);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int rows = cmd.ExecuteNonQuery();
                // Success is reported whenever the update runs without error, even if no row had
                // that username. On an exception ReturnStatus and ReturnMessage stay as sent.
                q.ReturnStatus = 1;
                q.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }
    }
}
