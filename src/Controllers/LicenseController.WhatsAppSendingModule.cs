/*
 * Exposes POST endpoints under api/License that back a WhatsApp sending screen and related staff
 * tools: login checks and name lookups against the helpdesk_it user table, lists of message
 * templates, employee master reads and writes, a log of sent messages, and vehicle gate pass
 * entries. Each action opens its own MySqlConnection from CommonClass.getconnection, runs one or
 * two parameterized statements, and maps rows into a LicenseModel or a list of HallBookingModel.
 * No state is kept between actions. Most of the work sits inside a try block whose catch discards
 * the exception, so a failure returns the request object or a partial list rather than an error.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Data;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Net.Http.Formatting;
using System.DirectoryServices;
using System.Web.Mail;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]

    public partial class LicenseController : ApiController
    {

        /// <summary>
        /// Looks up the display name for an employee number, but only for users whose
        /// MOSC_Score_Card_Quality flag is 1 or 2. The same object is returned, so callers read
        /// EmpName from it.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_MOSC_Score_Card")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_MOSC_Score_Card(LicenseModel job)
        {
            MySqlDataReader dr;
            // The connection is built per call from CommonClass.getconnection with the helpdesk_it
            // settings. Nothing is shared between requests.
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                db.Open();
                MySqlCommand cmd5 = new MySqlCommand("Select empname from userdetails_complaint where empno=@EmpNo and (MOSC_Score_Card_Quality=1 or MOSC_Score_Card_Quality='2')", db);
                // The employee number is read from the UserName field, so clients must put the
                // empno there.
                cmd5.Parameters.AddWithValue("@EmpNo", job.UserName);
                dr = cmd5.ExecuteReader();
                // If several rows match, each one overwrites EmpName and the last one read wins.
                // With no match, EmpName keeps whatever the client sent.
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                db.Close();
            }
            catch (Exception)
            {

            }
            // Any exception inside the try, such as a failed open, is discarded. The object comes
            // back with only the fields set before the failure.
            return job;
        }

        /// <summary>
        /// Authenticates a MOSC score card user in two stages. It first counts matching, unblocked
        /// rows with flag 1 or 2. On exactly one match it reads profile fields from helpdesk_it and
        /// then a doctor id from the his database.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_MOSC_Score_Card")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_MOSC_Score_Card(LicenseModel job)
        {
            MySqlDataReader dr;
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            // This second connection, to the his database, is used only after a successful count,
            // to look up DoctorID.
            MySqlConnection db5 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=CHANGE_ME;Convert Zero Datetime=True"));
            MySqlCommand cmd = new MySqlCommand();
            // Username and password are compared in SQL. A row counts only if Blocked is '0' and
            // the MOSC flag is '1' or '2'.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (MOSC_Score_Card_Quality='1' or MOSC_Score_Card_Quality='2')", db);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;
            // Opening the connection and running the count sit outside the try block. A failure
            // here is not caught by this method and reaches the Web API pipeline instead of
            // returning job.
            db.Open();
            Object count = cmd.ExecuteScalar();
            // A null scalar is turned into 0, which later takes the Invalid Login branch.
            if (count == null)
                count = 0;
            db.Close();
            try
            {
                // The scalar is converted through its string form, so a COUNT of 1 becomes "1" and
                // then the integer 1.
                Int32 responseresult = Convert.ToInt32(count.ToString());
                // Only an exact count of one succeeds. Zero matches fall to Invalid Login, and so
                // do two or more matching rows.
                if (responseresult == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile read filters by username alone. The password, Blocked and flag
                    // checks were already applied by the count.
                    cmd = new MySqlCommand("Select empname,Department,MOSC_Score_Card_Quality from userdetails_complaint where username=@UserName", db);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    db.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["Department"].ToString();
                        // AdminPriority carries the raw flag value as text, '1' or '2', so the
                        // client can tell the two MOSC access levels apart.
                        job.AdminPriority = dr["MOSC_Score_Card_Quality"].ToString();
                    }
                    db.Close();
                    // The his table name contains a space, so it needs backticks. The login name
                    // is matched against its MGMID column.
                    cmd = new MySqlCommand("Select DoctorID from `doctor masters` where MGMID=@UserName", db5);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    db5.Open();
                    dr = cmd.ExecuteReader();
                    // If the user has no doctor master row, DoctorID keeps the value the client
                    // sent. If several rows match, the last one read is kept.
                    while (dr.Read())
                    {
                        job.DoctorID = dr["DoctorID"].ToString();
                    }
                    db5.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception)
            {

            }
            // If an exception occurs after the count, for example in the doctor lookup,
            // ReturnStatus may already be 1 while later fields such as DoctorID are missing.
            return job;
        }

        /// <summary>
        /// Returns every employee_db row with blocked='0' as a list, numbering the entries with SNo
        /// from 1 in result order.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Employee_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Employee_Details(HallBookingModel q)
        {
            List<HallBookingModel> _ItemList = new List<HallBookingModel>();
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                db.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.employee_db where blocked='0' ", db);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill loads the whole result into memory under the name employee_db, so Tables[0]
                // below is that table.
                adp.Fill(ds, "employee_db");


                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel r = new HallBookingModel();
                    // SNo is a 1-based position in this result, so the third row gets 3. It is not
                    // a database key and shifts when rows are blocked or added.
                    r.SNo = i + 1;
                    r.EmpNo = dt.Rows[i]["empno"].ToString();
                    r.EmpName = dt.Rows[i]["empname"].ToString();
                    r.Department = dt.Rows[i]["Department"].ToString();
                    r.Designation = dt.Rows[i]["Designation"].ToString();
                    r.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                    _ItemList.Add(r);
                }
                db.Close();
            }
            catch (Exception)
            {

            }

            // On a failure, the list holds the rows mapped before it, or is empty if the query
            // itself failed.
            return _ItemList;
        }
        /// <summary>
        /// Lists text message templates from whatsapp_template_list where Type is 'Text', returning
        /// the template name and content for each row.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Content_List_for_Text")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Content_List_for_Text(HallBookingModel q)
        {
            List<HallBookingModel> _ItemList = new List<HallBookingModel>();
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                db.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.whatsapp_template_list where Type='Text'", db);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "whatsapp_template_list");


                dt = ds.Tables[0];
                // Entries keep the order the database returns, since the query has no ORDER BY,
                // and SNo follows that order.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel r = new HallBookingModel();
                    r.SNo = i + 1;
                    r.Template_Name = dt.Rows[i]["Template_Name"].ToString();
                    r.Content = dt.Rows[i]["Content"].ToString();
                    _ItemList.Add(r);
                }
                db.Close();
            }
            catch (Exception)
            {

            }

            return _ItemList;
        }

        /// <summary>
        /// A call center variant that reads a different database,
        /// lab_reports.whatsapp_content_template. It keeps only rows with STATUS '0' and adds
        /// Msg_Type to each entry.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Content_List_for_Text_for_Call_Center")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Content_List_for_Text_for_Call_Center(HallBookingModel q)
        {
            List<HallBookingModel> _ItemList = new List<HallBookingModel>();
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
            try
            {
                db.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM lab_reports.whatsapp_content_template where STATUS='0'", db);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The DataSet table name given here does not affect the result, because rows are
                // read from Tables[0].
                adp.Fill(ds, "whatsapp_template_list");


                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel r = new HallBookingModel();
                    r.SNo = i + 1;
                    r.Template_Name = dt.Rows[i]["Template_Name"].ToString();
                    r.Content = dt.Rows[i]["Content"].ToString(); 
                    r.Msg_Type = dt.Rows[i]["Msg_Type"].ToString();
                    _ItemList.Add(r);
                }
                db.Close();
            }
            catch (Exception)
            {

            }

            return _ItemList;
        }

        /// <summary>
        /// Uses the same table and mapping as the text list, but filters on Type 'Image'. Content
        /// is returned exactly as stored.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Content_List_for_Image")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Content_List_for_Image(HallBookingModel q)
        {
            List<HallBookingModel> _ItemList = new List<HallBookingModel>();
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                db.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.whatsapp_template_list where Type='Image'", db);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "whatsapp_template_list");


                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel r = new HallBookingModel();
                    r.SNo = i + 1;
                    r.Template_Name = dt.Rows[i]["Template_Name"].ToString();
                    r.Content = dt.Rows[i]["Content"].ToString();
                    _ItemList.Add(r);
                }
                db.Close();
            }
            catch (Exception)
            {

            }

            return _ItemList;
        }

        /// <summary>
        /// Writes one log row per sent message, holding the template, the recipient's details and
        /// the sender. The send time comes from the database server's current_timestamp(), not from
        /// the web server clock.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_SMS_Sent_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_SMS_Sent_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("Insert into whatsapp_sms_sent_details(Template_Name,EmpNo,EmpName,MobileNo,SMS_Sent_BY,SMS_Sent_Time) values (@Template_Name,@EmpNo,@EmpName,@MobileNo,@SMS_Sent_BY,(Select current_timestamp()))", db);
                cmd.Parameters.AddWithValue("@Template_Name", q.Template_Name);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmd.Parameters.AddWithValue("@EmpName", q.EmpName);
                cmd.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                cmd.Parameters.AddWithValue("@SMS_Sent_BY", q.SMS_Sent_BY);
                cmd.CommandType = CommandType.Text;
                db.Open();
                Int32 count = cmd.ExecuteNonQuery();
                // ReturnStatus becomes 1 only after ExecuteNonQuery returns. If the open or the
                // insert throws, the flag keeps the value the client sent.
                q.ReturnStatus = 1;
                db.Close();
            }
            catch (Exception)
            {

            }

            return q;
        }

        /// <summary>
        /// Adds an employee to employee_db with five fields. The blocked column is not written, so
        /// whether the new row appears in Get_Employee_Details depends on that column's default in
        /// the database.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Employee_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_Employee_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("Insert into employee_db(empno,empname,Department,Designation,MobileNo) values (@EmpNo,@EmpName,@Department,@Designation,@MobileNo)", db);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmd.Parameters.AddWithValue("@EmpName", q.EmpName);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                cmd.Parameters.AddWithValue("@Designation", q.Designation);
                cmd.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                cmd.CommandType = CommandType.Text;
                db.Open();
                Int32 count = cmd.ExecuteNonQuery();
                db.Close();
            }
            catch (Exception)
            {

            }

            // The request object is returned as received, and no status field is set on success or
            // failure.
            return q;
        }


        /// <summary>
        /// Performs the same name lookup as the MOSC version, but requires WhatsApp_Sending_Module
        /// to equal 1. The employee number is again read from UserName.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_WhatsApp_Sending_Module")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_WhatsApp_Sending_Module(LicenseModel job)
        {
            MySqlDataReader dr;
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                db.Open();
                MySqlCommand cmd5 = new MySqlCommand("Select empname from userdetails_complaint where empno=@EmpNo and (WhatsApp_Sending_Module=1)", db);
                cmd5.Parameters.AddWithValue("@EmpNo", job.UserName);
                dr = cmd5.ExecuteReader();
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                db.Close();
            }
            catch (Exception)
            {

            }
            return job;
        }

        
        /// <summary>
        /// Runs the same two-step check as the MOSC login, without the doctor lookup. It counts
        /// unblocked users with WhatsApp_Sending_Module '1', then reads profile fields on exactly
        /// one match.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_WhatsApp_Sending_Module")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_WhatsApp_Sending_Module(LicenseModel job)
        {
            MySqlDataReader dr;
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (WhatsApp_Sending_Module='1')", db);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;
            // As in the MOSC login, the open and the count run outside the try, so exceptions from
            // them leave this method.
            db.Open();
            Object count = cmd.ExecuteScalar();
            if (count == null)
                count = 0;
            db.Close();
            try
            {
                Int32 responseresult = Convert.ToInt32(count.ToString());
                // A count of 0 gives ReturnStatus 0 and "Invalid Login". A count of 1 gives
                // ReturnStatus 1, an empty message and the profile fields.
                if (responseresult == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    cmd = new MySqlCommand("Select empname,Department,WhatsApp_Sending_Module from userdetails_complaint where username=@UserName", db);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    db.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["Department"].ToString();
                        // AdminPriority receives the module flag as stored for the username, read
                        // by the username-only query above.
                        job.AdminPriority = dr["WhatsApp_Sending_Module"].ToString();
                    }
                    db.Close();                  
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception)
            {

            }
            return job;
        }

        /// <summary>
        /// Overwrites the stored password on every userdetails_complaint row with this username.
        /// This method does not check the old password.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_WhatsApp_Sending_Module")]
        [ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_for_WhatsApp_Sending_Module(LicenseModel lic)
        {
            try
            {
                MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", db);
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                db.Open();
                Int32 responseresult = cmd.ExecuteNonQuery();
                // The status and message are set once the update runs, whatever the affected row
                // count. An unknown username updates 0 rows and still gets status 1 with the
                // success message.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                db.Close();
            }
            catch (Exception)
            {

            }

            return lic;
        }

        /// <summary>
        /// Looks up employee_db rows for one empno, blocked or not, with the same mapping as
        /// Get_Employee_Details. The result is a list that is empty when no row matches.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Employee_Details_for_Particular")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Employee_Details_for_Particular(HallBookingModel q)
        {
            List<HallBookingModel> _ItemList = new List<HallBookingModel>();
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                db.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.employee_db where empno=@EmpNo ", db);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "employee_db");


                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel r = new HallBookingModel();
                    r.SNo = i + 1;
                    r.EmpNo = dt.Rows[i]["empno"].ToString();
                    r.EmpName = dt.Rows[i]["empname"].ToString();
                    r.Department = dt.Rows[i]["Department"].ToString();
                    r.Designation = dt.Rows[i]["Designation"].ToString();
                    r.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                    _ItemList.Add(r);
                }
                db.Close();
            }
            catch (Exception)
            {

            }

            return _ItemList;
        }


        /// <summary>
        /// Marks an employee as blocked and stores the reason. Afterwards the row no longer appears
        /// in Get_Employee_Details, which keeps only blocked='0', but the single-employee lookup
        /// still returns it.
        /// </summary>
        [HttpPost]
        [Route("api/License/User_Disable_for_Employee")]
        [ActionName("CurrentMonth")]
        public HallBookingModel User_Disable_for_Employee(HallBookingModel q)
        {
            try
            {
                MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Every row with that empno is updated. An empno with no row changes nothing and
                // raises no error.
                MySqlCommand cmd = new MySqlCommand("Update employee_db set blocked='1', Reason_for_Disable=@Reason where empno=@EmpNo", db);
                cmd.Parameters.AddWithValue("@Reason", q.Reason);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmd.CommandType = CommandType.Text;
                db.Open();
                Int32 count = cmd.ExecuteNonQuery();
                db.Close();
            }
            catch (Exception)
            {

            }

            return q;
        }

        /// <summary>
        /// Reads an employee from employee_current_data by Code. It maps the differently named
        /// columns Code, Employee Name and Phone onto the fields the employee_db lookups use, so
        /// callers get the same shape.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Employee_Details_for_Particular_for_Gate_Pass(HallBookingModel q)
        {
            List<HallBookingModel> _ItemList = new List<HallBookingModel>();
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                db.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.employee_current_data where Code=@EmpNo ", db);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "employee_db");


                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel r = new HallBookingModel();
                    r.SNo = i + 1;
                    r.EmpNo = dt.Rows[i]["Code"].ToString();
                    // The column name contains a space, and it is used as the DataTable key
                    // exactly as the query returns it.
                    r.EmpName = dt.Rows[i]["Employee Name"].ToString();
                    r.Department = dt.Rows[i]["Department"].ToString();
                    r.Designation = dt.Rows[i]["Designation"].ToString();
                    r.MobileNo = dt.Rows[i]["Phone"].ToString();
                    _ItemList.Add(r);
                }
                db.Close();
            }
            catch (Exception)
            {

            }

            return _ItemList;
        }

        /// <summary>
        /// Stores one gate pass request with up to two vehicles. Updated_Date is stamped with the
        /// database server's current_timestamp().
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Vehicle_Gate_Pass_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_Vehicle_Gate_Pass_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // MySQL accepts VALUE as a synonym for VALUES, so this INSERT form runs as
                // written.
                MySqlCommand cmd = new MySqlCommand("insert into gate_pass_entry_transport_department (empno,empname,Department,Designation,MobileNo,No_of_Vehicle,Type_of_Vehicle1,Vehicle_Number1,Type_of_Vehicle2,Vehicle_Number2,Updated_By,Updated_Date) value(@EmpNo,@EmpName,@Department,@Designation,@MobileNo,@No_of_Vehicle,@Type_of_Vehicle1,@Vehicle_Number1,@Type_of_Vehicle2,@Vehicle_Number2,@Updated_By,(Select current_timestamp()))", db);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmd.Parameters.AddWithValue("@EmpName", q.EmpName);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                cmd.Parameters.AddWithValue("@Designation", q.Designation);
                cmd.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                cmd.Parameters.AddWithValue("@No_of_Vehicle", q.No_of_Vehicle);
                cmd.Parameters.AddWithValue("@Type_of_Vehicle1", q.Type_of_Vehicle1);
                // Vehicle numbers are upper-cased before they are stored, so "ka01ab1234" is saved
                // as "KA01AB1234". A null number makes ToUpper throw before the insert runs, and
                // because the exception is caught, no row is written.
                cmd.Parameters.AddWithValue("@Vehicle_Number1", q.Vehicle_Number1.ToUpper());
                cmd.Parameters.AddWithValue("@Type_of_Vehicle2", q.Type_of_Vehicle2);
                cmd.Parameters.AddWithValue("@Vehicle_Number2", q.Vehicle_Number2.ToUpper());
                cmd.Parameters.AddWithValue("@Updated_By", q.Updated_By);
                cmd.CommandType = CommandType.Text;
                db.Open();
                Int32 count = cmd.ExecuteNonQuery();
                db.Close();
            }
            catch (Exception)
            {

            }

            // As with the other inserts, the request comes back unchanged and carries no success
            // flag.
            return q;
        }

        /// <summary>
        /// Returns every gate pass row without filtering, mapping the employee, vehicle, status and
        /// pass number columns. SNo is numbered from 1 in result order.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass_All")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Employee_Details_for_Particular_for_Gate_Pass_All(HallBookingModel q)
        {
            List<HallBookingModel> _ItemList = new List<HallBookingModel>();
            MySqlConnection db = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                db.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.gate_pass_entry_transport_department ", db);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "gate_pass_entry_transport_department");


                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel r = new HallBookingModel();
                    r.SNo = i + 1;
                    r.EmpNo = dt.Rows[i]["empno"].ToString();
                    r.EmpName = dt.Rows[i]["empname"].ToString();
                    r.Department = dt.Rows[i]["Department"].ToString();
                    r.Designation = dt.Rows[i]["Designation"].ToString();
                    r.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                    r.No_of_Vehicle = dt.Rows[i]["No_of_Vehicle"].ToString();
                    r.Type_of_Vehicle1 = dt.Rows[i]["Type_of_Vehicle1"].ToString();
                    r.Vehicle_Number1 = dt.Rows[i]["Vehicle_Number1"].ToString();
                    r.Type_of_Vehicle2 = dt.Rows[i]["Type_of_Vehicle2"].ToString();
                    r.Vehicle_Number2 = dt.Rows[i]["Vehicle_Number2"].ToString();
                    r.Updated_By = dt.Rows[i]["Updated_By"].ToString();
                    r.Status = dt.Rows[i]["Status"].ToString();
                    // The pass number columns are read as text, so a NULL in the database becomes
                    // an empty string.
                    r.Vehicle1_Pass_No = dt.Rows[i]["Vehicle1_Pass_No"].ToString();
                    r.Vehicle2_Pass_No = dt.Rows[i]["Vehicle2_Pass_No"].ToString();
                    // Pass_Updated_By is filled from the same Updated_By column as Updated_By
                    // above.
                    r.Pass_Updated_By = dt.Rows[i]["Updated_By"].ToString();
                    _ItemList.Add(r);
                }
                db.Close();
            }
            catch (Exception)
            {

            }

            return _ItemList;
        }

    }
}
