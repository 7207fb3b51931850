/*
 * Exposes HTTP endpoints for grooming-check records and for users flagged for that check. One
 * action inserts a scored grooming record, one returns every stored record, one checks a username
 * and password against the user table, and one overwrites a user's password. Each action creates
 * its own MySqlConnection, runs one or two text commands with values bound as parameters, and
 * copies results onto the object it returns. The actions share no state. Outcomes reach the caller
 * through ReturnStatus and ReturnMessage on the returned model, or as the contents of a list.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public class NPSController : ApiController
    {
        /// <summary>
        /// Inserts one row built from the posted model and lets the database stamp Entered_Time
        /// with NOW(), so any time sent by the client is ignored. ReturnStatus becomes 1 only after
        /// ExecuteNonQuery returns. If opening the connection or executing throws, the catch ends
        /// the work and the model goes back with ReturnStatus as it was posted.
        /// </summary>
        [HttpPost]
        [Route("api/NPS/Insert_Grooming_Detail")]
        [ActionName("CurrentMonth")]
        public NPSModel Insert_Grooming_Detail(NPSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("insert into NPS_Grooming_Details(`empno`,`empname`,  `Department`,  `Uniform`,  `Shave`,  `Hair`,  `Face`,  `Accessories`,  `Shoes`,  `Nails`,  `IDCard`,  `Remarks`,  `Total`,  `Entered_By`,  `Entered_Time`) values(@empno,@empname,@Department,@Uniform,@Shave,@Hair,@Face,@Accessories,@Shoes,@Nails,@IDCard,@Remarks,@Total,@Entered_By,NOW())", con);
                // Casting to object lets the ?? fall back to an empty string whatever the
                // property's type, so a null property is stored as '' rather than NULL. The same
                // pattern repeats for every parameter below.
                cmd.Parameters.AddWithValue("@empno", (object)q.EmployeeID ?? "");
                cmd.Parameters.AddWithValue("@empname", (object)q.Name ?? "");
                cmd.Parameters.AddWithValue("@Department", (object)q.Department ?? "");
                cmd.Parameters.AddWithValue("@Uniform", (object)q.Uniform ?? "");
                cmd.Parameters.AddWithValue("@Shave", (object)q.Shave ?? "");
                cmd.Parameters.AddWithValue("@Hair", (object)q.Hair ?? "");
                cmd.Parameters.AddWithValue("@Face", (object)q.Face ?? "");
                cmd.Parameters.AddWithValue("@Accessories", (object)q.Accessories ?? "");
                cmd.Parameters.AddWithValue("@Shoes", (object)q.Shoes ?? "");
                cmd.Parameters.AddWithValue("@Nails", (object)q.Nails ?? "");
                cmd.Parameters.AddWithValue("@IDCard", (object)q.IDCard ?? "");
                cmd.Parameters.AddWithValue("@Remarks", (object)q.Remarks ?? "");
                cmd.Parameters.AddWithValue("@Total", (object)q.Total ?? "");
                cmd.Parameters.AddWithValue("@Entered_By", (object)q.Entered_By ?? "");
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                // Set after execution and before Close, so a failure while executing skips it.
                q.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception ex)
            { }
            return q;
        }
        /// <summary>
        /// Returns every row of the grooming table with no filter and in whatever order the server
        /// produces. Each column is copied with ToString, so a database NULL becomes an empty
        /// string and Entered_Time arrives as the string form of the stored timestamp. If anything
        /// throws, the list is returned as far as it was filled.
        /// </summary>
        [HttpGet]
        [Route("api/NPS/Get_NPS_Details")]
        [ActionName("CurrentMonth")]
        public List<NPSModel> Get_NPS_Details(NPSModel q)
        {
            List<NPSModel> l = new List<NPSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM nps_grooming_details", con);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill places the result as the first table of ds, which is why Tables[0] is read
                // next.
                da.Fill(ds, "nps_grooming_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    NPSModel m = new NPSModel();
                    m.EmployeeID = dt.Rows[i]["empno"].ToString();
                    m.Name = dt.Rows[i]["empname"].ToString();
                    m.Department = dt.Rows[i]["Department"].ToString();
                    m.Uniform = dt.Rows[i]["Uniform"].ToString();
                    m.Shave = dt.Rows[i]["Shave"].ToString();
                    m.Hair = dt.Rows[i]["Hair"].ToString();
                    m.Face = dt.Rows[i]["Face"].ToString();
                    m.Accessories = dt.Rows[i]["Accessories"].ToString();
                    m.Shoes = dt.Rows[i]["Shoes"].ToString();
                    m.Nails = dt.Rows[i]["Nails"].ToString();
                    m.IDCard = dt.Rows[i]["IDCard"].ToString();
                    m.Remarks = dt.Rows[i]["Remarks"].ToString();
                    m.Total = dt.Rows[i]["Total"].ToString();
                    m.Entered_By = dt.Rows[i]["Entered_By"].ToString();
                    m.Entered_Time = dt.Rows[i]["Entered_Time"].ToString();
                    l.Add(m);
                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return l;
        }
        /// <summary>
        /// Authenticates in two steps. First it counts rows that match the username and password
        /// with Blocked='0' and NPS='1', and only a count of exactly 1 succeeds: zero matches, or
        /// two duplicate matches, both give ReturnStatus 0 and "Invalid Login". On success, a
        /// second query by username alone loads empname, adminpriority and Department into the
        /// model that is returned.
        /// </summary>
        [HttpPost]
        [Route("api/NPS/LoginCheck_NPS")]
        [ActionName("CurrentMonth")]
        public NPSModel LoginCheck_NPS(NPSModel job)
        {
            MySqlDataReader dt;
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.25.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and NPS='1'", con);
            cmd.Parameters.AddWithValue("@UserName", (object)job.UserName ?? "");
            cmd.Parameters.AddWithValue("@Password", (object)job.Password ?? "");
            cmd.CommandType = CommandType.Text;
            // The count query runs before the try, so an exception while opening or executing here
            // leaves the action instead of being caught.
            con.Open();
            object Del = cmd.ExecuteScalar();
            // ExecuteScalar gives null when no row comes back; mapping that to 0 keeps the Convert
            // below working and leads to the invalid-login branch.
            if (Del == null)
                Del = 0;
            con.Close();
            try
            {


                int count = Convert.ToInt32(Del.ToString());
                if (count == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This query filters only on username. If several rows share it, the loop
                    // leaves the values of the last row read.
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", (object)job.UserName ?? "");
                    con.Open();
                    dt = cmd.ExecuteReader();
                    while (dt.Read())
                    {
                        job.EmpName = dt["empname"].ToString();
                        job.AdminPriority = dt["adminpriority"].ToString();
                        job.Department = dt["Department"].ToString();
                    }
                    con.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex)
            {
            }
        return job;
        }
        /// <summary>
        /// Sets Password on every row whose username equals lic.UserName. Success is reported once
        /// the update executes, whatever row count i holds, so an unknown username still gets
        /// ReturnStatus 1 and "Password Changed Successfully". If an exception occurs, the model is
        /// returned without those fields set.
        /// </summary>
        [HttpPost]
        [Route("api/NPS/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public TicketModel ChangePasswordDetails(TicketModel lic)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.25.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@newpassword where username=@UserName", con);
                cmd.Parameters.AddWithValue("@newpassword", (object)lic.newpassword ?? "");
                cmd.Parameters.AddWithValue("@UserName", (object)lic.UserName ?? "");
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                con.Close();
            }
            catch (Exception ex)
            { }
            return lic;
        }
    }
}
