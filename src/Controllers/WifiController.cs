/*
 * An ASP.NET Web API controller for a list of patients used by an SMS service, read from one MySQL
 * table. Three endpoints read rows from that table into IPReviewModel lists. Two filter by
 * admission-date range, one of them also by a fixed Location, and one filters by encounter number.
 * Update_MobileNo rewrites a row's mobile number and resets its SMS state. LoginCheck checks a
 * user table for a login allowed to use this service. Each action opens and closes its own
 * connection, and no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Net.Http;
using System.Web.Http;
using OnlineModel;
using MySql.Data.MySqlClient;
using System.Data;
using System.Data.SqlClient;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Every action is a POST and carries the same ActionName, so routing is decided by each Route
    /// attribute.
    /// </summary>
    public class WifiController : ApiController
    {
        [HttpPost, Route("api/Wifi/Get_Patient_List"), ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Patient_List(IPReviewModel q)
        {
            // If anything in the try block throws, the caller gets this list with whatever rows
            // were added before the failure, possibly empty.
            List<IPReviewModel> _List = new List<IPReviewModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Admission Date is text shaped day-monthname-year (%M is the full month name); it
                // is rebuilt as yyyy-mm-dd and compared as a string, so FromDate and ToDate must
                // use that same zero-padded form for the BETWEEN to match the right days, and both
                // ends are inclusive.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.`discharged patient list_for_wifi_service` where DATE_FORMAT(STR_TO_DATE(`Admission Date`,'%d-%M-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", con);
                cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                da.Fill(ds, "list_for_wifi_service");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IPReviewModel model = new IPReviewModel();
                    // SNo is a 1-based row counter in query order: the third row returned gets 3.
                    // It is not a value stored in the table.
                    model.SNo = i + 1;
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.EncounterNo = dt.Rows[i]["ENCOUNTERNO"].ToString();
                    model.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    model.MobileNo = dt.Rows[i]["MOBILENO"].ToString();
                    // Date and time are separate columns, joined with one space into a single
                    // display string.
                    model.AdmissionDate = dt.Rows[i]["Admission Date"].ToString() + " " + dt.Rows[i]["Time"].ToString();
                    model.Status = dt.Rows[i]["isSMSSent"].ToString();
                    DateTime sms_time;
                    // A blank or unparsable SMS_Sent_Time becomes an empty string. Update_MobileNo
                    // stores '' there, so rows edited since their last send show no time here.
                    model.SMS_Sent_Time = DateTime.TryParse(dt.Rows[i]["SMS_Sent_Time"].ToString(), out sms_time) ? sms_time.ToString("dd/MM/yyyy HH:mm") : "";
                    model.Location = dt.Rows[i]["Location"].ToString();
                    _List.Add(model);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return _List;
        }

        [HttpPost, Route("api/Wifi/Get_Single_Patient_List"), ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Single_Patient_List(IPReviewModel q)
        {
            List<IPReviewModel> _List = new List<IPReviewModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Matching is by encounter number alone, so several rows can come back if the
                // table holds duplicates, and each gets its own SNo.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.`discharged patient list_for_wifi_service` where EncounterNo=@EncounterNo", con);
                cmd1.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                da.Fill(ds, "list_for_wifi_service");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Only identity, mobile and admission fields are filled here, leaving Status,
                    // SMS_Sent_Time and Location unset, unlike the range queries.
                    IPReviewModel model = new IPReviewModel();
                    model.SNo = i + 1;
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.EncounterNo = dt.Rows[i]["ENCOUNTERNO"].ToString();
                    model.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    model.MobileNo = dt.Rows[i]["MOBILENO"].ToString();
                    model.AdmissionDate = dt.Rows[i]["Admission Date"].ToString()+" "+ dt.Rows[i]["Time"].ToString();
                    _List.Add(model);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return _List;
        }

        [HttpPost, Route("api/Wifi/Update_MobileNo"), ActionName("CurrentMonth")]
        public IPReviewModel Update_MobileNo(IPReviewModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
                // Besides the new number and the modifying user, the update stamps Modified_Time
                // with the server clock and clears isSMSSent and SMS_Sent_Time, so the row reads
                // as not yet messaged. Every row with the given EncounterNo is changed.
                MySqlCommand cmd = new MySqlCommand("Update his_db.`discharged patient list_for_wifi_service` Set MobileNo=@MobileNo,Modified_By=@Modified_By, Modified_Time=(Select current_timestamp()), isSMSSent='0',SMS_Sent_Time=''  where EncounterNo=@EncounterNo", con);
                cmd.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                cmd.Parameters.AddWithValue("@Modified_By", q.Modified_By);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int rows = cmd.ExecuteNonQuery();
                // ReturnStatus becomes 1 whenever ExecuteNonQuery returns without throwing, even
                // if no row matched; rows is not checked. On an exception it keeps the value the
                // caller sent.
                q.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        [HttpPost, Route("api/Wifi/LoginCheck"), ActionName("CurrentMonth")]
        public IncidentModel LoginCheck(IncidentModel job)
        {
            MySqlDataReader _dr;
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd_validateLogin = new MySqlCommand();
            // A login counts only if the user is not blocked and wifisms is '1' or '2'; the same
            // column is later returned as AdminPriority.
            cmd_validateLogin = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and (wifisms='1' or wifisms='2') and Blocked='0'", con);
            cmd_validateLogin.Parameters.AddWithValue("@UserName", job.UserName);
            cmd_validateLogin.Parameters.AddWithValue("@Password", job.Password);
            cmd_validateLogin.CommandType = CommandType.Text;
            // This open, query and close sit outside the try, so a connection or query failure
            // here reaches the caller as an exception rather than an empty reply.
            con.Open();
            object result = cmd_validateLogin.ExecuteScalar();
            // A null scalar is treated as a count of 0, which leads to the Invalid Login branch.
            if (result == null) result = 0;
            con.Close();
            try
            {
                int count1 = Convert.ToInt32(result.ToString());
                // Exactly one matching row is required; a count of 0 or of 2 or more both fail the
                // login.
                if(count1==1)
                {
                    job.ReturnStatus =1;
                    job.ReturnMessage = "";
                    // The detail lookup filters by username only. The credentials were already
                    // confirmed by the count above.
                    cmd_validateLogin = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", con);
                    cmd_validateLogin.Parameters.AddWithValue("@UserName", job.UserName);
                    con.Open();
                    _dr = cmd_validateLogin.ExecuteReader ();
                    // If several rows share the username, each read overwrites the fields, so the
                    // last row returned wins.
                    while(_dr.Read ())
                    {
                        job.EmpName = _dr["empname"].ToString();
                        job.Department = (_dr["Department"].ToString());
                        job.AdminPriority = (_dr["wifisms"].ToString());
                    }
                    con.Close();
                }
                else
                {
                    job.ReturnStatus =0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex)
            {
            }
            return job;
        }

        [HttpPost, Route("api/Wifi/Get_Patient_List_for_VALRALIN_Quametro"), ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Patient_List_for_VALRALIN_Quametro(IPReviewModel q)
        {
            List<IPReviewModel> _List = new List<IPReviewModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Same query and mapping as Get_Patient_List, with the result further limited to
                // rows whose Location equals the literal 'VALRALINQuametro'.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.`discharged patient list_for_wifi_service` where DATE_FORMAT(STR_TO_DATE(`Admission Date`,'%d-%M-%Y'),'%Y-%m-%d') between @FromDate and @ToDate and Location='VALRALINQuametro'", con);
                cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                da.Fill(ds, "list_for_wifi_service");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IPReviewModel model = new IPReviewModel();
                    model.SNo = i + 1;
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.EncounterNo = dt.Rows[i]["ENCOUNTERNO"].ToString();
                    model.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    model.MobileNo = dt.Rows[i]["MOBILENO"].ToString();
                    model.AdmissionDate = dt.Rows[i]["Admission Date"].ToString() + " " + dt.Rows[i]["Time"].ToString();
                    model.Status = dt.Rows[i]["isSMSSent"].ToString();
                    DateTime sms_time;
                    model.SMS_Sent_Time = DateTime.TryParse(dt.Rows[i]["SMS_Sent_Time"].ToString(), out sms_time) ? sms_time.ToString("dd/MM/yyyy HH:mm") : "";
                    model.Location = dt.Rows[i]["Location"].ToString();
                    _List.Add(model);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return _List;
        }
    }
}
