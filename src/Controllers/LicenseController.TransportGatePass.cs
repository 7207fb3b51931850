/*
 * Serves HTTP POST endpoints for vehicle gate passes, gate-pass logins, WhatsApp message logs and
 * templates, location lists and insurance tracking, all against MySQL. Each action opens its own
 * connections, runs its SQL, copies rows into model objects and returns them; the actions share no
 * in-memory state, only database tables. The gate-pass actions depend on one another through data:
 * LoginCheck_Gate_Pass_Entry returns AdminPriority from the Gate_Pass_Entry column, the
 * pending-list action branches on that value, and Update_Vehicle_Gate_Pass_Details sets Status to
 * '1', so those rows no longer match the Status='0' filter. The insurance actions merge inpatient
 * rows from one database with per-patient counts from another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using OnlineModel;
using Newtonsoft.Json;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns gate-pass rows chosen by q.AdminPriority, the value LoginCheck_Gate_Pass_Entry
        /// copies from Gate_Pass_Entry. "1" gives only the caller's own rows by EmpNo, and "2"
        /// gives every employee's rows whose Status is still '0'. Any other value, including null,
        /// skips both branches and returns an empty list. Any exception, from a null q to a failed
        /// query, is caught, and the rows gathered so far are returned.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Employee_Details_for_Particular_for_Gate_Pass_Pending")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Employee_Details_for_Particular_for_Gate_Pass_Pending(HallBookingModel q)
        {
            List<HallBookingModel> _paramDetails = new List<HallBookingModel>();
            // The connection is opened only inside a branch, so no connection is made when
            // AdminPriority matches neither value.
            MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {

                // This is a string comparison, so values such as " 1" or "01" match neither
                // branch.
                if (q.AdminPriority =="1")
                {
                    his.Open();
                    DataTable dt = new DataTable();
                    // EmpNo is bound as a parameter rather than spliced into the SQL; an employee
                    // with several rows gets all of them back.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.gate_pass_entry_transport_department where empno=@empno", his);
                    cmd.Parameters.AddWithValue("@empno", q.EmpNo);
                    MySqlDataAdapter myDA = new MySqlDataAdapter(cmd);
                    // The connection is already open, so Fill leaves it open. Fill puts the result
                    // in the DataSet's first table, and dt is repointed to it, replacing the empty
                    // DataTable created above.
                    DataSet myDS = new DataSet(); myDA.Fill(myDS, "gate_pass_entry_transport_department"); dt = myDS.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel dc = new HallBookingModel();
                        // SNo is a 1-based position in this result and is not stored in the table;
                        // for example, the third row gets 3.
                        dc.SNo = i + 1;
                        // Columns are read by name. A missing column throws and is caught below,
                        // returning the list built so far, and a database null becomes an empty
                        // string through DBNull.ToString.
                        dc.EmpNo = dt.Rows[i]["empno"].ToString();
                        dc.EmpName = dt.Rows[i]["empname"].ToString();
                        dc.Department = dt.Rows[i]["Department"].ToString();
                        dc.Designation = dt.Rows[i]["Designation"].ToString();
                        dc.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                        dc.No_of_Vehicle = dt.Rows[i]["No_of_Vehicle"].ToString();
                        dc.Type_of_Vehicle1 = dt.Rows[i]["Type_of_Vehicle1"].ToString();
                        dc.Vehicle_Number1 = dt.Rows[i]["Vehicle_Number1"].ToString();
                        dc.Type_of_Vehicle2 = dt.Rows[i]["Type_of_Vehicle2"].ToString();
                        dc.Vehicle_Number2 = dt.Rows[i]["Vehicle_Number2"].ToString();
                        dc.Updated_By = dt.Rows[i]["Updated_By"].ToString();
                        dc.Status = dt.Rows[i]["Status"].ToString();
                        dc.Vehicle1_Pass_No = dt.Rows[i]["Vehicle1_Pass_No"].ToString();
                        dc.Vehicle2_Pass_No = dt.Rows[i]["Vehicle2_Pass_No"].ToString();
                        dc.Pass_Updated_By = dt.Rows[i]["Updated_By"].ToString();

                        _paramDetails.Add(dc);
                    }
                    his.Close();

                }
                else if(q.AdminPriority=="2")
                {
                    his.Open();
                    DataTable dt = new DataTable();
                    // This query has no parameters, so the priority-2 view ignores q.EmpNo and
                    // lists all rows still at Status '0'.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.gate_pass_entry_transport_department where Status='0' ", his);
                    MySqlDataAdapter myDA = new MySqlDataAdapter(cmd);
                    DataSet myDS = new DataSet(); myDA.Fill(myDS, "gate_pass_entry_transport_department"); dt = myDS.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel dc = new HallBookingModel();
                        // This mapping matches the priority-1 branch field for field, as does the
                        // one in Get_Gate_Pass_Details_Particular. A change to the model or table
                        // needs all three copies kept in step.
                        dc.SNo = i + 1;
                        dc.EmpNo = dt.Rows[i]["empno"].ToString();
                        dc.EmpName = dt.Rows[i]["empname"].ToString();
                        dc.Department = dt.Rows[i]["Department"].ToString();
                        dc.Designation = dt.Rows[i]["Designation"].ToString();
                        dc.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                        dc.No_of_Vehicle = dt.Rows[i]["No_of_Vehicle"].ToString();
                        dc.Type_of_Vehicle1 = dt.Rows[i]["Type_of_Vehicle1"].ToString();
                        dc.Vehicle_Number1 = dt.Rows[i]["Vehicle_Number1"].ToString();
                        dc.Type_of_Vehicle2 = dt.Rows[i]["Type_of_Vehicle2"].ToString();
                        dc.Vehicle_Number2 = dt.Rows[i]["Vehicle_Number2"].ToString();
                        dc.Updated_By = dt.Rows[i]["Updated_By"].ToString();
                        dc.Status = dt.Rows[i]["Status"].ToString();
                        dc.Vehicle1_Pass_No = dt.Rows[i]["Vehicle1_Pass_No"].ToString();
                        dc.Vehicle2_Pass_No = dt.Rows[i]["Vehicle2_Pass_No"].ToString();
                        dc.Pass_Updated_By = dt.Rows[i]["Updated_By"].ToString();

                        _paramDetails.Add(dc);
                    }
                    his.Close();

                }
            }
            catch (Exception ex)
            {
            }

            // This return is reached on every path, including after a caught exception, so a
            // failure reaches the client as an empty or shortened list.
            return _paramDetails;
        }
        /// <summary>
        /// Returns every gate-pass row for q.EmpNo with the same column mapping as the priority-1
        /// branch above, but without looking at AdminPriority. An empty list comes back both when
        /// the employee has no rows and when any exception occurs.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Gate_Pass_Details_Particular")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Gate_Pass_Details_Particular(HallBookingModel q)
        {
            List<HallBookingModel> _paramDetails = new List<HallBookingModel>();
            MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                his.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.gate_pass_entry_transport_department where empno=@empno", his);
                cmd.Parameters.AddWithValue("@empno", q.EmpNo);
                MySqlDataAdapter myDA = new MySqlDataAdapter(cmd);
                // Fill copies all matching rows into memory before the loop, so the loop makes no
                // further database calls.
                DataSet myDS = new DataSet(); myDA.Fill(myDS, "gate_pass_entry_transport_department"); dt = myDS.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel dc = new HallBookingModel();
                    dc.SNo = i + 1;
                    dc.EmpNo = dt.Rows[i]["empno"].ToString();
                    dc.EmpName = dt.Rows[i]["empname"].ToString();
                    dc.Department = dt.Rows[i]["Department"].ToString();
                    dc.Designation = dt.Rows[i]["Designation"].ToString();
                    dc.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                    dc.No_of_Vehicle = dt.Rows[i]["No_of_Vehicle"].ToString();
                    dc.Type_of_Vehicle1 = dt.Rows[i]["Type_of_Vehicle1"].ToString();
                    dc.Vehicle_Number1 = dt.Rows[i]["Vehicle_Number1"].ToString();
                    dc.Type_of_Vehicle2 = dt.Rows[i]["Type_of_Vehicle2"].ToString();
                    dc.Vehicle_Number2 = dt.Rows[i]["Vehicle_Number2"].ToString();
                    dc.Updated_By = dt.Rows[i]["Updated_By"].ToString();
                    dc.Status = dt.Rows[i]["Status"].ToString();
                    dc.Vehicle1_Pass_No = dt.Rows[i]["Vehicle1_Pass_No"].ToString();
                    dc.Vehicle2_Pass_No = dt.Rows[i]["Vehicle2_Pass_No"].ToString();
                    dc.Pass_Updated_By = dt.Rows[i]["Updated_By"].ToString();

                    _paramDetails.Add(dc);
                }
                his.Close();
            }
            catch (Exception ex)
            {
            }

            return _paramDetails;
        }
        /// <summary>
        /// Stores the pass numbers for both vehicles and sets Status to '1' on every row whose
        /// EmpNo matches, which removes those rows from the Status='0' list shown to priority-2
        /// users. The request object is echoed back unchanged. Exceptions are rethrown rather than
        /// swallowed, so the client sees a failed request.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Vehicle_Gate_Pass_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Update_Vehicle_Gate_Pass_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Status is written as the literal '1', the same text form the pending query
                // compares against '0'. Both pass columns are written together, so sending only
                // one pass number overwrites the other with whatever the request holds.
                MySqlCommand cmd = new MySqlCommand("Update gate_pass_entry_transport_department Set Vehicle1_Pass_No=@pass1,Vehicle2_Pass_No=@pass2, Status='1' where EmpNo=@empno ", his);
                cmd.Parameters.AddWithValue("@pass1", q.Vehicle1_Pass_No);
                cmd.Parameters.AddWithValue("@pass2", q.Vehicle2_Pass_No);
                cmd.Parameters.AddWithValue("@empno", q.EmpNo);
                // a holds the number of rows affected, and it is not returned; an EmpNo with no
                // rows still completes normally, with a equal to 0.
                cmd.CommandType = System.Data.CommandType.Text; his.Open(); int a = cmd.ExecuteNonQuery(); his.Close();
            }
            catch(Exception ex)
            {
                throw;
            }

            return q;
        }
        /// <summary>
        /// Looks up the display name for job.UserName, matched against empno, but only for users
        /// whose Gate_Pass_Entry is 1 or 2, the two levels the pending list handles. If no row
        /// matches, EmpName keeps whatever the caller sent; if several match, the last one read
        /// wins. Errors are swallowed, and job is returned as it stands.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_GatePass_Entry")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_GatePass_Entry(LicenseModel job)
        {
            MySqlConnection webspice = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
               
                    webspice.Open();
                    // Gate_Pass_Entry is compared with numbers here but with quoted strings in the
                    // login query; MySQL converts between the two in either form.
                    MySqlCommand asdasd8 = new MySqlCommand("Select empname from userdetails_complaint where empno=@empno and (Gate_Pass_Entry=1 or Gate_Pass_Entry=2)", webspice);
                    asdasd8.Parameters.AddWithValue("@empno", job.UserName);
                    MySqlDataReader _testSubLoc2 = asdasd8.ExecuteReader();
                    while (_testSubLoc2.Read())
                    {
                        job.EmpName = _testSubLoc2["empname"].ToString();
                       
                    }
                    webspice.Close();
            }
            catch (Exception ex)
            {
            }
            return job;
        }
        /// <summary>
        /// Checks credentials and, on success, fills in the user's name, department, access level
        /// and the number of gate-pass rows they already have. The first query and its Open run
        /// outside the try, so a connection or SQL failure there reaches the caller as an error.
        /// Failures in the later steps are swallowed, and job is returned with whatever it holds at
        /// that point.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_Gate_Pass_Entry")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Gate_Pass_Entry(LicenseModel job)
        {
            MySqlConnection webspice = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();

            // Counts rows with Blocked='0' and gate-pass access '1' or '2' that match this
            // username and password.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@username and Password=@password and Blocked='0' and (Gate_Pass_Entry='1' or Gate_Pass_Entry='2')",webspice);
            cmd.Parameters.AddWithValue("@username", job.UserName);
            cmd.Parameters.AddWithValue("@password", job.Password);
            cmd.CommandType = System.Data.CommandType.Text;
            webspice.Open();
            object count = cmd.ExecuteScalar();
            // ExecuteScalar gives null only when no result row comes back; COUNT(*) returns one
            // row, so this is a fallback that turns that case into a rejected login.
            if (count == null)
                count = 0;
            webspice.Close();
            try
            {
                // The count goes through its string form; for example, a COUNT result of 1 becomes
                // "1" and then 1. Only exactly 1 is accepted, so two matching rows (count 2) are
                // rejected just like none.
                Int32 result = Convert.ToInt32(count.ToString());
                if (result == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // This lookup filters on username alone and runs only after the count above
                    // accepted the login. If several rows share the username, the last one read
                    // supplies the fields.
                    cmd = new MySqlCommand("Select empname,Department,Gate_Pass_Entry from userdetails_complaint where username=@username" ,webspice);
                    cmd.Parameters.AddWithValue("@username", job.UserName);
                    webspice.Open();
                    MySqlDataReader _testSubLoc2 = cmd.ExecuteReader();
                    while (_testSubLoc2.Read())
                    {
                        job.EmpName = _testSubLoc2["empname"].ToString();
                        job.Department = _testSubLoc2["Department"].ToString();
                        // AdminPriority receives Gate_Pass_Entry, the value
                        // Get_Employee_Details_for_Particular_for_Gate_Pass_Pending branches on.
                        job.AdminPriority = _testSubLoc2["Gate_Pass_Entry"].ToString();
                    }
                    webspice.Close();
                    // The table name is qualified with his_db, so the count comes from the
                    // gate-pass table even though this connection names helpdesk_it. The username
                    // is used as the empno key, the same key the gate-pass reads filter on.
                    cmd = new MySqlCommand("Select Count(*) from his_db.gate_pass_entry_transport_department where empno=@empno", webspice);
                    cmd.Parameters.AddWithValue("@empno", job.UserName);
                    cmd.CommandType = System.Data.CommandType.Text;
                    webspice.Open();
                    object charges_chk9 = cmd.ExecuteScalar();
                    if (charges_chk9 == null)
                        charges_chk9 = 0;
                    webspice.Close();
                    // Count is 0 when the user has no gate-pass entry yet; for example, two
                    // submitted rows give 2.
                    job.Count = Convert.ToInt32(charges_chk9.ToString());

                }
                else
                {
                    // On this path EmpName, Department, AdminPriority and Count are not touched,
                    // so they keep the values the caller sent.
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
        /// Sets Password to lic.NewPassword on every row whose username matches. The success status
        /// is set as soon as ExecuteNonQuery returns, whatever the affected row count a is; for
        /// example, 0 rows still gives ReturnStatus 1. On an exception the status fields keep the
        /// caller's values.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_Gate_Pass_Entry")]
        [ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_for_Gate_Pass_Entry(LicenseModel lic)
        {
            try
            {
                MySqlConnection mySqlConnectionRAD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@password where username=@username", mySqlConnectionRAD);
                cmd.Parameters.AddWithValue("@password", lic.NewPassword);
                cmd.Parameters.AddWithValue("@username", lic.UserName);
                cmd.CommandType = System.Data.CommandType.Text; mySqlConnectionRAD.Open(); int a = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1; lic.ReturnMessage = "Password Changed Successfully";
                mySqlConnectionRAD.Close();
            }
            catch (Exception ex)
            {
            }

            return lic;
        }
        /// <summary>
        /// Logs one sent WhatsApp message with the customer, number, text and sender taken from q.
        /// Sent_Time comes from the database server's clock through current_timestamp, not from the
        /// request. Exceptions are rethrown, and q is returned unchanged on success.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_WhatsApp_Conent_Sent_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_WhatsApp_Conent_Sent_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
                // The subselect yields a single value, so it can stand in the VALUES list in place
                // of a client-side time.
                MySqlCommand cmd = new MySqlCommand("Insert into whatsapp_msg_sent_details(Customer_Name,MobileNo,Content,Sent_By,Sent_Time) values(@customerName,@mobileNo,@content,@sentBy,(Select current_timestamp())) ", his);
                cmd.Parameters.AddWithValue("@customerName", q.Customer_Name);
                cmd.Parameters.AddWithValue("@mobileNo", q.MobileNo);
                cmd.Parameters.AddWithValue("@content", q.Content);
                cmd.Parameters.AddWithValue("@sentBy", q.Sent_By);
                cmd.CommandType = System.Data.CommandType.Text; his.Open(); int a = cmd.ExecuteNonQuery(); his.Close();
            }
            catch (Exception ex)
            {
                throw;
            }

            return q;
        }
        /// <summary>
        /// Lists every logged message, with no filter and no ORDER BY, so row order and the 1-based
        /// SNo follow whatever order the server returns. The request argument does not affect the
        /// result.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_WhatsApp_Conent_Sent_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_WhatsApp_Conent_Sent_Details(HallBookingModel q)
        {
            List<HallBookingModel> _paramDetails = new List<HallBookingModel>();
            MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));

            try
            {
                his.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM lab_reports.whatsapp_msg_sent_details", his);
                MySqlDataAdapter myDA = new MySqlDataAdapter(cmd);
                DataSet myDS = new DataSet(); myDA.Fill(myDS, "whatsapp_msg_sent_details"); dt = myDS.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel dc = new HallBookingModel();
                    dc.SNo = i + 1;
                    dc.Customer_Name = dt.Rows[i]["Customer_Name"].ToString();
                    dc.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                    dc.Content = dt.Rows[i]["Content"].ToString();
                    dc.Sent_By = dt.Rows[i]["Sent_By"].ToString();
                    // Sent_Time round-trips through ToString and Convert.ToDateTime, both in the
                    // current culture. A null Sent_Time becomes an empty string that fails to
                    // parse, and the catch then returns only the rows built before it.
                    DateTime datevalue = (Convert.ToDateTime(dt.Rows[i]["Sent_Time"].ToString()));
                    // Formats as day/month/year with 24-hour time; for example, half past two in
                    // the afternoon prints as 14:30.
                    dc.Sent_Time = datevalue.ToString("dd/MM/yyyy HH:mm");

                    _paramDetails.Add(dc);
                }
                his.Close();
            }
            catch (Exception ex)
            {
            }

            return _paramDetails;
        }
        /// <summary>
        /// Fetches the template text for job.Msg_Type from whatsapp_content_template. With several
        /// matching rows the last one read wins, and with none Content keeps the value the caller
        /// sent. Errors are swallowed, and job is returned.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Content_Message")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Content_Message(HallBookingModel job)
        {
            MySqlConnection webspice = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
            try
            {

                webspice.Open();
                MySqlCommand asdasd8 = new MySqlCommand("Select * from whatsapp_content_template where Msg_Type=@msgType ", webspice);
                asdasd8.Parameters.AddWithValue("@msgType", job.Msg_Type);
                MySqlDataReader _testSubLoc2 = asdasd8.ExecuteReader();
                while (_testSubLoc2.Read())
                {
                    // Only Content is copied; any other template columns selected by * are read
                    // but dropped.
                    job.Content = _testSubLoc2["Content"].ToString();

                }
                webspice.Close();
            }
            catch (Exception ex)
            {
            }
            return job;
        }
        /// <summary>
        /// Returns every location from his_db.location_master_for_ipsg, with only Location and SNo
        /// set on each item. The connection names lab_reports, but the qualified table name makes
        /// the query read the his_db table.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Location_Details_for_IPSG")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Location_Details_for_IPSG(HallBookingModel q)
        {
            List<HallBookingModel> _paramDetails = new List<HallBookingModel>();
            MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));

            try
            {
                his.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.location_master_for_ipsg", his);
                MySqlDataAdapter myDA = new MySqlDataAdapter(cmd);
                DataSet myDS = new DataSet(); myDA.Fill(myDS, "location_master_for_ipsg"); dt = myDS.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel dc = new HallBookingModel();
                    dc.SNo = i + 1;
                    dc.Location = dt.Rows[i]["Location"].ToString();

                    _paramDetails.Add(dc);
                }
                his.Close();
            }
            catch (Exception ex)
            {
            }

            return _paramDetails;
        }
        /// <summary>
        /// Builds the insurance tracking list from inpatient rows at one fixed location name, then
        /// adds detail to each row from his_db. Each patient costs two more round trips; for
        /// example, 10 inpatients mean 1 + 20 queries. Any failure is rethrown, so the client gets
        /// an error instead of a partial list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_for_Insurance_Tracking")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Insurance_Tracking(QMSModel q)
        {
            List<QMSModel> _PendingDetails = new List<QMSModel>();
            // his reads the inpatient source and webspice reads his_db. his is closed before the
            // loop, so the two connections are never open at the same time.
            MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=HIS;Password=<db-password>;"));
            MySqlConnection webspice = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                his.Open();
                DataTable Update_Appt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE locname='VALRALIN'", his);
                MySqlDataAdapter myDA = new MySqlDataAdapter(cmd);
                DataSet D_S_ = new DataSet();
                myDA.Fill(D_S_, "patient visit");
                Update_Appt = D_S_.Tables[0];
                // his is closed as soon as the DataTable is filled; the loop below reads only the
                // in-memory rows.
                his.Close();
             
                for (int i = 0; i < Update_Appt.Rows.Count; i++)
                {
                    QMSModel _patient = new QMSModel();
                    _patient.SNo = i + 1;
                    _patient.UHID = Update_Appt.Rows[i]["UHID"].ToString();
                    _patient.EncounterNo = Update_Appt.Rows[i]["VisitID"].ToString();
                    _patient.PatientName = Update_Appt.Rows[i]["PatientName"].ToString();
                    // Age and Sex are joined with a slash; for example, Age 45 and Sex M give
                    // "45/M". The _Updated action keeps them in separate fields instead.
                    _patient.Age = Update_Appt.Rows[i]["Age"].ToString() + "/" + Update_Appt.Rows[i]["Sex"].ToString();

                    // doa is parsed from its string form in the current culture and reformatted as
                    // dd/MM/yyyy. A null doa fails to parse, and because the catch rethrows, the
                    // whole request fails.
                    DateTime v_date = (Convert.ToDateTime(Update_Appt.Rows[i]["doa"].ToString()));
                    _patient.Visit_Date = v_date.ToString("dd/MM/yyyy");
                    _patient.DoctorName = Update_Appt.Rows[i]["doctor"].ToString();
                    // Patient_Type is a fixed label, because the source table holds only inpatient
                    // rows.
                    _patient.Patient_Type = "Inpatient";
                    _patient.Department = Update_Appt.Rows[i]["deptname"].ToString();
                    _patient.Location = Update_Appt.Rows[i]["locname"].ToString();
                    _patient.Payor = Update_Appt.Rows[i]["Payor"].ToString();
                    _patient.Ward = Update_Appt.Rows[i]["Ward"].ToString();
                    _patient.MobileNo = Update_Appt.Rows[i]["phoneno"].ToString();
                    
                    // RecordCount counts discharge summaries by UHID, across all of the patient's
                    // visits, while Status below is looked up by this visit's IP_No. The two can
                    // disagree; for example, a patient with 2 earlier summaries gets RecordCount 2
                    // while Status stays unset for the current visit.
                    cmd = new MySqlCommand("SELECT Count(*) FROM his_db.discharge_summary_details where `UHID`=@uhid ", webspice);
                    cmd.Parameters.AddWithValue("@uhid", Update_Appt.Rows[i]["UHID"].ToString());
                    cmd.CommandType = System.Data.CommandType.Text; webspice.Open();
                    object discharge_chk = cmd.ExecuteScalar();
                    if (discharge_chk == null) discharge_chk = 0;
                    webspice.Close();
                    _patient.RecordCount = Convert.ToInt32(discharge_chk.ToString());

                    cmd = new MySqlCommand("SELECT * FROM his_db.discharge_summary_details where IP_No=@ipNo ", webspice);
                    cmd.Parameters.AddWithValue("@ipNo", _patient.EncounterNo);
                    webspice.Open();
                     // If several summaries share the IP_No, the last Status read wins; if none
                     // exists, Status is left unset.
                     MySqlDataReader testSubLoc3 = cmd.ExecuteReader();
                     while (testSubLoc3.Read())
                     {
                         _patient.Status = testSubLoc3["Status"].ToString();

                    }
                     webspice.Close();

                    _PendingDetails.Add(_patient);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return _PendingDetails;
        }
        /// <summary>
        /// Narrower variant of Get_Patient_Details_for_Insurance_Tracking. It takes only rows at
        /// the same location whose Payor is the literal 'INSURANCE UNDER PROCESS', keeps Age and
        /// Sex apart, and looks up no discharge Status. Unlike the other variant, exceptions are
        /// swallowed, and the patients built so far are returned.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_for_Insurance_Tracking_Updated")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Insurance_Tracking_Updated(QMSModel q)
        {
            List<QMSModel> _PendingDetails = new List<QMSModel>();
            MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=HIS;Password=<db-password>;"));
            MySqlConnection webspice = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                his.Open();
                DataTable Update_Appt = new DataTable();
                // Both filters are fixed literals in the SQL; nothing in q narrows the result
                // further.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE locname='VALRALIN' and Payor='INSURANCE UNDER PROCESS' ", his);
                MySqlDataAdapter myDA = new MySqlDataAdapter(cmd);
                DataSet D_S_ = new DataSet();
                myDA.Fill(D_S_, "patient visit");
                Update_Appt = D_S_.Tables[0];
                his.Close();

                for (int i = 0; i < Update_Appt.Rows.Count; i++)
                {
                    QMSModel _patient = new QMSModel();
                    _patient.SNo = i + 1;
                    _patient.UHID = Update_Appt.Rows[i]["UHID"].ToString();
                    _patient.EncounterNo = Update_Appt.Rows[i]["VisitID"].ToString();
                    _patient.PatientName = Update_Appt.Rows[i]["PatientName"].ToString();
                    _patient.Age = Update_Appt.Rows[i]["Age"].ToString();
                    _patient.Sex = Update_Appt.Rows[i]["Sex"].ToString();

                    DateTime v_date = (Convert.ToDateTime(Update_Appt.Rows[i]["doa"].ToString()));
                    _patient.Visit_Date = v_date.ToString("dd/MM/yyyy");
                    _patient.DoctorName = Update_Appt.Rows[i]["doctor"].ToString();
                    _patient.Patient_Type = "Inpatient";
                    _patient.Department = Update_Appt.Rows[i]["deptname"].ToString();
                    _patient.Location = Update_Appt.Rows[i]["locname"].ToString();
                    _patient.Payor = Update_Appt.Rows[i]["Payor"].ToString();
                    _patient.Ward = Update_Appt.Rows[i]["Ward"].ToString();
                    _patient.MobileNo = Update_Appt.Rows[i]["phoneno"].ToString();

                    // RecordCount counts insurance_tracking_details rows for this visit, keyed on
                    // VisitID (the EncounterNo); for example, it is 0 when no tracking entry
                    // exists yet. webspice is opened and closed around each call, once per
                    // inpatient.
                    cmd = new MySqlCommand("SELECT Count(*) FROM his_db.insurance_tracking_details where `ENCOUNTERNO`=@encounterNo ", webspice);
                    cmd.Parameters.AddWithValue("@encounterNo", Update_Appt.Rows[i]["VisitID"].ToString());
                    cmd.CommandType = System.Data.CommandType.Text; webspice.Open();
                    object discharge_chk = cmd.ExecuteScalar();
                    if (discharge_chk == null) discharge_chk = 0;
                    webspice.Close();
                    _patient.RecordCount = Convert.ToInt32(discharge_chk.ToString());

                    _PendingDetails.Add(_patient);
                }
            }
            catch (Exception ex)
            {
            }
            return _PendingDetails;
        }
    }
}
