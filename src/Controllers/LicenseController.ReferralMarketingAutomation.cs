/*
 * Web API endpoints for two staff tools: a referral tracker that lists, reads and edits patient
 * referral records, and a marketing tool that builds lists of lead mobile numbers. Each action
 * opens its own MySQL connection from a string passed through CommonClass.getconnection, runs
 * parameterised SQL, and copies the result columns into the QMSModel, LicenseModel or RefundModel
 * it returns. The login checks and user-name lookups read the same staff table and use a per-tool
 * flag column to decide who may use which tool. The marketing actions take a FromDate/ToDate range
 * and return mobile numbers for leads in that range, minus numbers found in other sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using OnlineModel;
using System.Data.SqlClient;
using System.Data;
using System.DirectoryServices.AccountManagement;
using System.Web;
using System.Web.Http.Cors;
using System.Web.Script.Serialization;
using System.Net.Mail;
using MySql.Data.MySqlClient;
using System.Device.Location;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        #region "Referral_Automation"

        /// <summary>
        /// Marks one vendor payment row, chosen by q.id, as approved at the third level: it sets
        /// Status to '3', records the approver and remarks, and stamps the database's current time.
        /// The posted model is echoed back with ReturnStatus set to 1 once the statement has run.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Third_Level_Approval")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Third_Level_Approval(QMSModel q)
        {

            try
            {
                // The connection is opened inside the try, so a failure to open or to run the
                // statement is caught and q comes back with ReturnStatus as the caller sent it.
                string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con = new MySqlConnection(connectionString);

                // The approval time comes from the MySQL server clock through current_timestamp(),
                // not from the web server, so every approver's stamp uses one time source.
                MySqlCommand cmd = new MySqlCommand("Update vendor_payment_details Set Status='3', Approved_By=@Verified_By,Approver_Remarks=@Remarks, Approved_Date=(SELECT current_timestamp()) where id=@id    ", con);
                cmd.Parameters.AddWithValue("@Verified_By", q.Verified_By);
                cmd.Parameters.AddWithValue("@Remarks", q.Remarks);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;

                con.Open();

                int i = cmd.ExecuteNonQuery();

                con.Close();
                // ReturnStatus is set whether or not a row matched: the affected-row count in i is
                // not checked, so an unknown id still returns 1.
                q.ReturnStatus = 1;


            }
            catch (Exception ex)
            {

            }
            return q;
        }


        /// <summary>
        /// Lists every referral registered within the posted date range, one QMSModel per row,
        /// numbered from 1 in the order the query returns them. An empty range or a failure gives
        /// an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_List_Referral_Automation")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_List_Referral_Automation(QMSModel q)
        {
            List<QMSModel> li_license = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {



                con.Open();
                DataTable dt = new DataTable();

                // Date() drops the time part of Registered_Date and BETWEEN includes both ends, so
                // a record registered late on ToDate is still included.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.referral_automation_details where Date(Registered_Date) between @FromDate and @ToDate ", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The table name given to Fill is only a label; the rows are read back through
                // ds.Tables[0].
                ad.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    QMSModel list = new QMSModel();

                    // SNo is the 1-based position in this result, not a stored value, so it
                    // changes when the date range changes.
                    list.SNo = i + 1;
                    list.id = dt.Rows[i]["id"].ToString();
                    list.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    list.EmployeeID = dt.Rows[i]["EmployeeID"].ToString();
                    list.Age = dt.Rows[i]["Age"].ToString();
                    list.Phone_No = dt.Rows[i]["Phone_No"].ToString();
                    list.Appointment_Date = dt.Rows[i]["Appointment_Date"].ToString();
                    list.Patient_Vist = dt.Rows[i]["Patient_Vist"].ToString();
                    list.Referred_To = dt.Rows[i]["Referred_To"].ToString();
                    list.Referred_By = dt.Rows[i]["Referred_By"].ToString();
                    list.Referred_Department = dt.Rows[i]["Referred_Department"].ToString();
                    // The stored timestamp is turned into text, parsed back under the server's
                    // culture, and reformatted day-first with a 24-hour clock and no seconds. A
                    // null Registered_Date becomes an empty string, which DateTime.Parse rejects;
                    // the catch then ends the loop and the rows built so far are returned.
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Registered_Date"].ToString());
                    list.Registered_Date = dt1.ToString("dd/MM/yyyy HH:mm");
                    list.Location = dt.Rows[i]["Location"].ToString();

                    li_license.Add(list);
                }



                con.Close();
            }

            catch (Exception ex)
            {

            }

            return li_license;
        }


        /// <summary>
        /// Fetches one referral by id for editing and returns it as a list, which holds a single
        /// item when the id exists and is empty when it does not. Unlike the date-range list,
        /// Location is not copied into the result.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Particular_Patient_List_Referral_Automation")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Patient_List_Referral_Automation(QMSModel q)
        {
            List<QMSModel> li_license = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {



                con.Open();
                DataTable dt = new DataTable();

                // The only filter is the primary id, so SNo on the returned item is 1.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.referral_automation_details where id=@id", con);
                cmd.Parameters.AddWithValue("@id", q.id);
                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                ad.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    QMSModel list = new QMSModel();

                    list.SNo = i + 1;
                    list.id = dt.Rows[i]["id"].ToString();
                    list.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    list.EmployeeID = dt.Rows[i]["EmployeeID"].ToString();
                    list.Age = dt.Rows[i]["Age"].ToString();
                    list.Phone_No = dt.Rows[i]["Phone_No"].ToString();
                    list.Appointment_Date = dt.Rows[i]["Appointment_Date"].ToString();
                    list.Patient_Vist = dt.Rows[i]["Patient_Vist"].ToString();
                    list.Referred_To = dt.Rows[i]["Referred_To"].ToString();
                    list.Referred_By = dt.Rows[i]["Referred_By"].ToString();
                    list.Referred_Department = dt.Rows[i]["Referred_Department"].ToString();
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Registered_Date"].ToString());
                    list.Registered_Date = dt1.ToString("dd/MM/yyyy HH:mm");

                    li_license.Add(list);
                }



                con.Close();
            }

            catch (Exception ex)
            {

            }

            return li_license;
        }



        /// <summary>
        /// Overwrites the editable fields of one referral row, chosen by q.id, with the posted
        /// values. Registered_Date and Location are not part of the update, so they keep their
        /// stored values.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Referral_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Referral_Details(QMSModel q)
        {

            try
            {
                string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con = new MySqlConnection(connectionString);

                // Every listed column is set from the request, so a field left empty by the client
                // clears that column rather than keeping its old value.
                MySqlCommand cmd = new MySqlCommand("Update referral_automation_details Set EmployeeID=@EmployeeID, Patient_Name=@Patient_Name,Age=@Age, Phone_No=@Phone_No,Appointment_Date=@Appointment_Date,Patient_Vist=@Patient_Vist,Referred_To=@Referred_To,Referred_By=@Referred_By,Referred_Department=@Referred_Department where id=@id  ", con);
                cmd.Parameters.AddWithValue("@EmployeeID", q.EmployeeID);
                cmd.Parameters.AddWithValue("@Patient_Name", q.Patient_Name);
                cmd.Parameters.AddWithValue("@Age", q.Age);
                cmd.Parameters.AddWithValue("@Phone_No", q.Phone_No);
                cmd.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date);
                cmd.Parameters.AddWithValue("@Patient_Vist", q.Patient_Vist);
                cmd.Parameters.AddWithValue("@Referred_To", q.Referred_To);
                cmd.Parameters.AddWithValue("@Referred_By", q.Referred_By);
                cmd.Parameters.AddWithValue("@Referred_Department", q.Referred_Department);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;

                con.Open();

                int i = cmd.ExecuteNonQuery();

                con.Close();
                // As in the approval action, 1 means the statement ran without an exception, not
                // that a row with this id existed.
                q.ReturnStatus = 1;


            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Looks up the display name of a staff member by employee number, but only when their
        /// Referral_Automation flag is '1'. When no row matches, EmpName is left as the caller sent
        /// it.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_for_Referral_Automation")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_for_Referral_Automation(LicenseModel job)
        {
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {
                con.Open();

                // The lookup key is empno, while the login checks below match on Username, so
                // callers must pass the employee number in UserName here.
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and Referral_Automation='1' ", con);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);

                using (MySqlDataReader dr = cmd.ExecuteReader())
                {


                    // If several rows match, each one overwrites EmpName and the last row read
                    // wins.
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();

                    }
                }
                con.Close();
            }
            catch (SqlException ex)
            {
            }
            return job;
        }
        #endregion

        #region "Marketing_Automation"

        /// <summary>
        /// Same lookup as the referral version, but gated on the Marketing_Automation flag, so one
        /// employee can be allowed into one tool and not the other.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_for_Marketing_Automation")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_for_Marketing_Automation(LicenseModel job)
        {
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {
                con.Open();

                // Only the flag column differs from the referral query; empno is still the key and
                // the last matching row supplies EmpName.
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and Marketing_Automation='1' ", con);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);

                using (MySqlDataReader dr = cmd.ExecuteReader())
                {


                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();

                    }
                }
                con.Close();
            }
            catch (SqlException ex)
            {
            }
            return job;
        }

        #endregion

        #region "Referral_Automation_Login_Check"

        /// <summary>
        /// Two-step login for the referral tool. A count query checks username, password, the
        /// Blocked flag and the tool flag together; only when it finds exactly one row does a
        /// second query load the name, department and flag into the model. Opening the connection
        /// and running the count happen before the try block, so exceptions there reach the Web API
        /// pipeline instead of the empty catch.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_Referral_Automation")]
        [ActionName("CurrentMonth")]
        public RefundModel LoginCheck_Referral_Automation(RefundModel job)
        {
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(connectionString);
            MySqlCommand cmd = new MySqlCommand();
            // The first command object is replaced at once; only this count query is executed.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Referral_Automation='1' )", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;
            con.Open();
            object value = cmd.ExecuteScalar();
            // ExecuteScalar returns null when there is no result row; turning it into 0 lets the
            // conversion below go ahead and fall into the invalid-login branch.
            if (value == null) value = 0;
            con.Close();
            try
            {

                int n = Convert.ToInt32(value.ToString());
                // Only a count of exactly 1 passes: 0 means no match, and 2 or more duplicate
                // accounts also get "Invalid Login".
                if (n == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The detail query filters only on username and the tool flag; password and
                    // Blocked were checked by the count, so this query must stay behind the n == 1
                    // test.
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@UserName and (Referral_Automation='1') ", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    con.Open();
                    using (MySqlDataReader dr = cmd.ExecuteReader())
                    {


                        while (dr.Read())
                        {
                            job.EmpName = dr["empname"].ToString();
                            job.Department = dr["Department"].ToString();
                            // AdminPriority receives the Referral_Automation flag, which the WHERE
                            // clause limits to '1', so a logged-in user of this tool always
                            // carries that value.
                            job.AdminPriority = dr["Referral_Automation"].ToString();
                        }
                    }
                    con.Close();
                }
                else
                {
                    // On failure only the status and message are set; EmpName and Department keep
                    // whatever the caller sent.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex)
            {

            }

            return job;
        }
        #endregion


        #region "Marketing_Automation_Login_Check"

        /// <summary>
        /// Marketing counterpart of the referral login: same count-then-detail flow and the same
        /// exactly-one rule, gated on the Marketing_Automation flag.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_Marketing_Automation")]
        [ActionName("CurrentMonth")]
        public RefundModel LoginCheck_Marketing_Automation(RefundModel job)
        {
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(connectionString);
            MySqlCommand cmd = new MySqlCommand();
            // Blocked='0' sits in the count query, so a blocked account counts as 0 and gets
            // "Invalid Login" even with the right password.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Marketing_Automation='1' )", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;
            con.Open();
            object value = cmd.ExecuteScalar();
            if (value == null) value = 0;
            con.Close();
            try
            {

                int n = Convert.ToInt32(value.ToString());
                if (n == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // Unlike the referral login, this names its three columns; the flag read into
                    // AdminPriority is '1' because of the filter.
                    cmd = new MySqlCommand("Select empname,Department,Marketing_Automation from userdetails_complaint where username=@UserName and (Marketing_Automation='1') ", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    con.Open();
                    using (MySqlDataReader dr = cmd.ExecuteReader())
                    {


                        while (dr.Read())
                        {
                            job.EmpName = dr["empname"].ToString();
                            job.Department = dr["Department"].ToString();
                            job.AdminPriority = dr["Marketing_Automation"].ToString();
                        }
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
        #endregion

        #region "Marketing_Automation"

        /// <summary>
        /// Runs the stored procedure Get_Mobile_No_Details on the intranet database and puts one
        /// mobile number into q.Mobile_No. The date fields of q are not passed to the procedure.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Digital")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Mobile_Nos_for_Leads_MGMHC_Digital(QMSModel q)
        {
            List<QMSModel> li_license = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.5;user id=root;password=<password>;database=intranet");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {

                DataTable dt = new DataTable();

                // No parameters are added, so the procedure's result does not depend on the
                // request.
                MySqlCommand cmd = new MySqlCommand("Get_Mobile_No_Details", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {


                    // Each row overwrites q.Mobile_No, so only the last row's value is returned;
                    // with no rows the field keeps the caller's value.
                    while (dr.Read())
                    {
                        q.Mobile_No = dr["Mobile_No"].ToString();

                    }
                }

                con.Close();



            }
            catch (Exception ex)
            {

            }

            return q;
        }


        /// <summary>
        /// Builds the digital-lead call list for a date range: leads from ci_lead_master whose
        /// number is not in any of four exclusion sources. Each returned item also carries the
        /// distinct count of all lead numbers in the range and a running comma-joined string of the
        /// numbers so far.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Digital_Updated")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Mobile_Nos_for_Leads_MGMHC_Digital_Updated(QMSModel q)
        {
            List<QMSModel> li_license = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=test");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {

                DataTable dt = new DataTable();

                // This count covers every distinct lead number in the range before exclusions, so
                // it can be larger than the number of items returned.
                MySqlCommand cmd = new MySqlCommand(" SELECT Count(distinct Mobile_no) FROM test.ci_lead_master where Date(lead_created_date) between @FromDate and @ToDate  ", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                object value = cmd.ExecuteScalar();
                // A COUNT query returns a row even when nothing matches, so this null guard keeps
                // the Convert.ToInt32 below from failing if ExecuteScalar returns null.
                if (value == null) value = 0;
                con.Close();
                // Excludes numbers that booked and attended through the website, Indian CRM leads
                // with Source 9 or 7 or Sub_Source 504, visitors whose Country is not India, and
                // Corporate Client visitors, all within the same range. The outer select has no
                // DISTINCT, so a number entered twice as a lead is listed twice.
                cmd = new MySqlCommand("SELECT mobile_no FROM test.ci_lead_master where Date(lead_created_date) between @FromDate and @ToDate and mobile_no not in (Select * from ((SELECT `MOBILE NO` FROM test.appointment_details_from_website where `app date` between @FromDate and @ToDate and `MOBILE NO`!='0' and UHID!='NR' and `APP BOOKED BY USER NAME`='WEBBOOKING@HIS.EXAMPLE' and `APPIONTMENT STATUS` in ('CHECKEDIN','DONE') ) union (SELECT India_ContactNo  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and `Country_Code`='+91' and India_ContactNo is not null and India_ContactNo!='' and (Source='9' or Sub_Source='504' or Source='7')) union (SELECT `Mobile number` FROM reports.`patient visit` where Date(`Visit Date`) between @FromDate and @ToDate and Country!='India') union (SELECT distinct `Mobile number` FROM reports.`patient visit` where `Referral Type`='Corporate Client' and Date(`Visit Date`) between @FromDate and @ToDate)) as a)  ", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                con.Open();

                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                ad.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                con.Close();
                StringBuilder sb = new StringBuilder();
                // The StringBuilder lives outside the loop, so each item's Mobile_No1 holds every
                // number up to and including its own. For rows A, B, C the values are "A,", "A,B,"
                // and "A,B,C"; only the last item holds the full list without a trailing comma.
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    QMSModel list = new QMSModel();

                    list.SNo = i + 1;
                    // The same pre-exclusion count is copied into every item, so a client can read
                    // it from any element.
                    list.Leads_MGMHC_Digital_Count = System.Convert.ToInt32(value.ToString());
                    list.Mobile_No = dt.Rows[i]["mobile_no"].ToString();
                    // The query aliases the column as mobile_no, but DataTable column lookup falls
                    // back to a case-insensitive match, so "Mobile_No" reads the same column.
                    if (i == dt.Rows.Count - 1)
                    {
                        sb.Append(dt.Rows[i]["Mobile_No"].ToString());
                    }
                    else
                    {
                        sb.Append(dt.Rows[i]["Mobile_No"].ToString());
                        sb.Append(',');
                    }
                    list.Mobile_No1 = sb.ToString();

                    li_license.Add(list);
                }

            }

            catch (Exception ex)
            {

            }

            return li_license;
        }





        /// <summary>
        /// Variant of the digital-lead list for a date range with only one exclusion: numbers seen
        /// in patient visits from outside India. It has no count step, and Mobile_No1 builds up the
        /// same cumulative string as in the version above.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Digital_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Mobile_Nos_for_Leads_MGMHC_Digital_PELMELIX(QMSModel q)
        {
            List<QMSModel> li_license = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=test");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {

                con.Open();

                DataTable dt = new DataTable();

                // SELECT * returns every lead column, but only mobile_no is copied into the
                // result; duplicate lead numbers are kept.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM test.ci_lead_master where Date(lead_created_date) between @FromDate and @ToDate and mobile_no not in (SELECT `Mobile number` FROM reports.`patient visit` where Date(`Visit Date`) between @FromDate and @ToDate and Country!='India')  ", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                ad.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                con.Close();
                StringBuilder sb = new StringBuilder();
                // Items are numbered from 1 in query order; the last item's Mobile_No1 is the
                // complete comma-separated list, and an empty result gives an empty list.
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    QMSModel list = new QMSModel();

                    list.SNo = i + 1;
                    list.Mobile_No = dt.Rows[i]["mobile_no"].ToString();
                    if (i == dt.Rows.Count - 1)
                    {
                        sb.Append(dt.Rows[i]["Mobile_No"].ToString());
                    }
                    else
                    {
                        sb.Append(dt.Rows[i]["Mobile_No"].ToString());
                        sb.Append(',');
                    }
                    list.Mobile_No1 = sb.ToString();

                    li_license.Add(list);
                }

            }

            catch (Exception ex)
            {

            }

            return li_license;
        }


        /// <summary>
        /// Lists the numbers of inbound calls logged in ci_ameyo for the named campaign within the
        /// date range, one item per call, with the same cumulative comma-joined string in
        /// Mobile_No1.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Mobile_Nos_for_In_Bound_Call_for_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Mobile_Nos_for_In_Bound_Call_for_PELMELIX(QMSModel q)
        {
            List<QMSModel> li_license = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.5;user id=root;password=<password>;database=intranet");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {

                con.Open();

                DataTable dt = new DataTable();


                // RIGHT(phone, 10) keeps the last ten characters, so a value stored with a +91
                // prefix and one without both end up as the same ten digits; values shorter than
                // ten characters are returned whole.
                MySqlCommand cmd = new MySqlCommand("select RIGHT(phone, 10) as mobile_no from ci_ameyo where DATE(call_time) between @FromDate and @ToDate and campaign_name='VALRALIN_CI_Inbound'  ", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                ad.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                con.Close();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    QMSModel list = new QMSModel();

                    list.SNo = i + 1;
                    // The alias mobile_no is the only column selected, and both spellings used
                    // below resolve to it.
                    list.Mobile_No = dt.Rows[i]["mobile_no"].ToString();
                    if (i == dt.Rows.Count - 1)
                    {
                        sb.Append(dt.Rows[i]["Mobile_No"].ToString());
                    }
                    else
                    {
                        sb.Append(dt.Rows[i]["Mobile_No"].ToString());
                        sb.Append(',');
                    }
                    list.Mobile_No1 = sb.ToString();

                    li_license.Add(list);
                }

            }

            catch (Exception ex)
            {

            }

            return li_license;
        }



        /// <summary>
        /// Email-lead summary for a date range: q.Leads_MGMHC_EMail_Count is set to the distinct
        /// count of Indian contact numbers from CRM Source 9, and q.Mobile_No to one
        /// comma-separated string of those numbers after exclusions. Both results go into the
        /// posted model, not a list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Mobile_Nos_for_Leads_MGMHC_EMail")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Mobile_Nos_for_Leads_MGMHC_EMail(QMSModel q)
        {
            List<QMSModel> li_license = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=lead_management");
            MySqlConnection con = new MySqlConnection(connectionString);
            try
            {

                DataTable dt = new DataTable();


                // The count uses only the Source 9, +91 and non-empty filters, so it includes
                // numbers that the exclusion step below removes.
                MySqlCommand cmd = new MySqlCommand(" SELECT Count(distinct India_ContactNo) FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and Source='9' and `Country_Code`='+91' and India_ContactNo is not null and India_ContactNo!=''  ", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                object value = cmd.ExecuteScalar();
                if (value == null) value = 0;
                con.Close();
                // The count is stored before the second query runs, so if the second query fails
                // the caller still gets the count with Mobile_No unchanged.
                q.Leads_MGMHC_EMail_Count = System.Convert.ToInt32(value.ToString());

                // GROUP_CONCAT returns one row holding every remaining number joined by commas,
                // with spaces removed from each. The NOT IN test compares the stored number with
                // its spaces still in, while the removal applies only to the output. MySQL cuts
                // the joined text at its group_concat_max_len setting.
                cmd = new MySqlCommand("SELECT GROUP_CONCAT(replace(India_ContactNo,' ', '')) as Mobile_No  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and Source='9' and `Country_Code`='+91' and India_ContactNo is not null and India_ContactNo!='' and India_ContactNo not in ( Select * from((SELECT `MOBILE NO` FROM test.appointment_details_from_website  where `app date` between @FromDate and @ToDate and `MOBILE NO`!='0' and UHID!='NR' and `APP BOOKED BY USER NAME`='WEBBOOKING@HIS.EXAMPLE' and `APPIONTMENT STATUS` in ('CHECKEDIN','DONE')) union(SELECT India_ContactNo  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and `Country_Code`= '+91' and India_ContactNo is not null and India_ContactNo != '' and(Sub_Source = '504' or Source = '7')) union (SELECT `Mobile number` FROM reports.`patient visit` where Date(`Visit Date`) between @FromDate and @ToDate and Country!='India') union(SELECT distinct `Mobile number` FROM reports.`patient visit` where `Referral Type`= 'Corporate Client' and Date(`Visit Date`) between @FromDate and @ToDate) union(SELECT mobile_no FROM test.ci_lead_master where Date(lead_created_date) between @FromDate and @ToDate)) as a ) ", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                con.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                // The aggregate always yields one row; when nothing survives the filters its value
                // is NULL, and DBNull.ToString() sets Mobile_No to an empty string.
                while (dr.Read())
                {
                    q.Mobile_No = dr["Mobile_No"].ToString();
                }

                con.Close();




            }
            catch (Exception ex)
            {

            }

            // The model returns the count and the number string together; Mobile_No1 and the other
            // list fields are not set here.
            return q;
        }




        #endregion
    }
}
