/*
 * Serves HTTP POST endpoints that read and write records in MySQL and SQL Server databases. The
 * records are lab reports sent by WhatsApp, training sessions (assessments), attendance submitted
 * for them, staff lookups and logins for the training module. Each endpoint builds its own
 * connection and parameterised command, runs one query, and maps each row into a new QMSModel or
 * into the LicenseModel passed in. Read endpoints fill a DataSet through an adapter, number the
 * rows from 1 in result order and format dates as day/month/year text. Writes and logins report
 * success through ReturnStatus on the object they received.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
   

        /// <summary>
        /// Returns every WhatsApp lab-report send logged for one UHID, newest trigger time first,
        /// as a list of QMSModel. Any exception is caught, and the list is returned as it stands at
        /// that point: empty if the query failed, or holding only the rows mapped before a bad row.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Lab_Report_WhatsApp_Sent_UHID")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Lab_Report_WhatsApp_Sent_UHID(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                // The descending sort on Report_Triggered_Time sets the order of the list, and SNo
                // numbers rows in that order.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM lab_reports.lab_report_whatsapp_sent_to_patients where UHID=@UHID order by Report_Triggered_Time desc", ConnHRD);
                // A null UHID is sent as an empty string, so the query then matches only rows
                // whose UHID is empty instead of raising an error.
                cmd.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The DataSet table name given here has no effect on the result, because the table
                // is then read back by index 0.
                sda.Fill(ds, "lab_report_mail_sent_to_patients");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        // SNo is the 1-based position in the sorted result, so the third row
                        // returned gets 3.
                        qms.SNo = i + 1;
                        qms.UHID = dt.Rows[i]["UHID"].ToString();
                        qms.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                        qms.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                        qms.Encounter_Type = dt.Rows[i]["Encounter_Type"].ToString();
                        qms.Lab_No = dt.Rows[i]["Lab_No"].ToString();
                        qms.Department = dt.Rows[i]["Department"].ToString();
                        // The exact text "0000-00-00" is copied through unparsed, because DateTime
                        // cannot hold a month or day of zero. Any other value is parsed using the
                        // current culture and reformatted as dd/MM/yyyy.
                        if(dt.Rows[i]["Report_Date"].ToString() != "0000-00-00")
                        {
                            DateTime Report_Date = DateTime.Parse(dt.Rows[i]["Report_Date"].ToString());
                            qms.Report_Date = Report_Date.ToString("dd/MM/yyyy");
                        }else

                            qms.Report_Date = "0000-00-00";
                        qms.Report_Triggered_By = dt.Rows[i]["Report_Triggered_By"].ToString();
                        // No zero-date guard exists for the trigger time, so a value
                        // DateTime.Parse rejects ends the loop. The rows already added are then
                        // returned through the catch.
                        DateTime Report_Triggered_Time = DateTime.Parse(dt.Rows[i]["Report_Triggered_Time"].ToString());
                        qms.Report_Triggered_Time = Report_Triggered_Time.ToString("dd/MM/yyyy HH:mm");

                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }


        /// <summary>
        /// Same mapping as the UHID lookup, but rows are filtered on MobileNo. A null number is
        /// sent as an empty string, and results come newest trigger time first.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Lab_Report_WhatsApp_Sent_MobileNo")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Lab_Report_WhatsApp_Sent_MobileNo(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM lab_reports.lab_report_whatsapp_sent_to_patients where MobileNo=@MobileNo order by Report_Triggered_Time desc", ConnHRD);
                cmd.Parameters.AddWithValue("@MobileNo", (object)q.MobileNo ?? "");
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "lab_report_mail_sent_to_patients");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        qms.SNo = i + 1;
                        qms.UHID = dt.Rows[i]["UHID"].ToString();
                        qms.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                        qms.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                        qms.Encounter_Type = dt.Rows[i]["Encounter_Type"].ToString();
                        qms.Lab_No = dt.Rows[i]["Lab_No"].ToString();
                        qms.Department = dt.Rows[i]["Department"].ToString();
                        if(dt.Rows[i]["Report_Date"].ToString() != "0000-00-00")
                        {
                            DateTime Report_Date = DateTime.Parse(dt.Rows[i]["Report_Date"].ToString());
                            qms.Report_Date = Report_Date.ToString("dd/MM/yyyy");
                        }else

                            qms.Report_Date = "0000-00-00";

                        qms.Report_Triggered_By = dt.Rows[i]["Report_Triggered_By"].ToString();
                        DateTime Report_Triggered_Time = DateTime.Parse(dt.Rows[i]["Report_Triggered_Time"].ToString());
                        qms.Report_Triggered_Time = Report_Triggered_Time.ToString("dd/MM/yyyy HH:mm");
                     
                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }

        /// <summary>
        /// Records one staff member's attendance at a training session. ReturnStatus becomes 1 only
        /// after ExecuteNonQuery returns without throwing. On any exception the object comes back
        /// with whatever ReturnStatus the caller sent.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Insert_Training_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public QMSModel Insert_Training_Details(QMSModel q)
        {

            try
            {

                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Submitted_Time is taken from the database server clock through
                // Current_Timestamp(), not from the request. The request's Venue value is stored
                // in the Hall column, which the read endpoints later map to Location.
                MySqlCommand cmd = new MySqlCommand("insert into Training_Assessment_Details(EmpNo,EmpName,Department,Session_Name,Session_Time,Submitted_Time,Hall) values (@EmpNo,@EmpName,@Department,@Session_Name,@Session_Time,(Select Current_Timestamp()),@Venue)", Conn);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo ?? "");
                cmd.Parameters.AddWithValue("@EmpName", q.EmpName ?? "");
                cmd.Parameters.AddWithValue("@Department", q.Department ?? "");
                cmd.Parameters.AddWithValue("@Session_Name", q.Session_Name ?? "");
                cmd.Parameters.AddWithValue("@Session_Time", q.Session_Time ?? "");
                // Each missing field is stored as an empty string rather than NULL.
                cmd.Parameters.AddWithValue("@Venue", q.Venue ?? "");
                cmd.CommandType = CommandType.Text;
                Conn.Open();
                int affectedrows = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception ex)
            {

            }
          
            return q;
        }

        /// <summary>
        /// Looks up one employee code in SQL Server by joining Employees to Departments on
        /// DepartmentId. Each match becomes a QMSModel with code, name and department full name.
        /// The list is empty when no code matches or when the query throws.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Student_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Student_Details(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();

            SqlConnection ConnHRD = new SqlConnection(CommonClass.getconnection("Data Source=10.10.250.181;Initial Catalog=mgmhR;User ID=mgmhc;Password=<db-password>"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                // Designation is selected by this query but not copied into the result.
                SqlCommand cmd = new SqlCommand("select a.EmployeeCode,a.EmployeeName,a.Designation,b.DepartmentFName from Essl.dbo.Employees a, Essl.dbo.Departments b where a.DepartmentId = b.DepartmentId and a.EmployeeCode = @EmpNo ", ConnHRD);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo ?? "");
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "Employees");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        qms.SNo = i + 1;
                        qms.EmpNo = dt.Rows[i]["EmployeeCode"].ToString();
                        qms.EmpName = dt.Rows[i]["EmployeeName"].ToString();

                        qms.Department = dt.Rows[i]["DepartmentFName"].ToString();

                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;

        }

        /// <summary>
        /// Lists every row of assessment_details with no filter, ignoring the request body. Each
        /// row yields the assessment name, and its time is carried in Session_Time.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Assessment_Name")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Assessment_Name(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk_it.assessment_details", ConnHRD);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "assessment_details");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        qms.SNo = i + 1;
                        qms.Assessment_Name = dt.Rows[i]["Assessment_Name"].ToString();
                        qms.Session_Time = dt.Rows[i]["assessment_Time"].ToString();

                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }

        /// <summary>
        /// Returns attendance records whose submission date falls in an inclusive FromDate–ToDate
        /// range. The records are also filtered by session when Session_Name is set.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Assessment_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Assessment_Details(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                // Null and empty Session_Name are treated alike and select the date-range-only
                // query. Any other value, even whitespace, adds the exact-match session filter.
                if (q.Session_Name == "" || q.Session_Name == null)
                {
                    // Date() strips the time from Submitted_Time, so a ToDate equal to a
                    // submission's day still includes submissions made late that day.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk_it.training_assessment_details where Date(Submitted_Time) between @FromDate and @ToDate ", ConnHRD);
                    cmd.Parameters.AddWithValue("@FromDate", (object)q.FromDate ?? "");
                    cmd.Parameters.AddWithValue("@ToDate", (object)q.ToDate ?? "");
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "userdetails_complaint");
                    dt = ds.Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            QMSModel qms = new QMSModel();
                            qms.SNo = i + 1;
                            qms.EmpNo = dt.Rows[i]["empno"].ToString();
                            qms.EmpName = dt.Rows[i]["empname"].ToString();
                            qms.Department = dt.Rows[i]["Department"].ToString();
                            qms.Location = dt.Rows[i]["Hall"].ToString();
                            qms.Session_Name = dt.Rows[i]["Session_Name"].ToString();
                            qms.Session_Time = dt.Rows[i]["Session_Time"].ToString();
                            // The submission timestamp is shortened to dd/MM/yyyy, so the time of
                            // day is not returned.
                            DateTime Submitted_Time = DateTime.Parse(dt.Rows[i]["Submitted_Time"].ToString());
                            qms.Submitted_Time = Submitted_Time.ToString("dd/MM/yyyy");
                            // Only this unfiltered branch copies Trainer_Name. The
                            // session-filtered branch leaves it unset.
                            qms.Trainer_Name= dt.Rows[i]["Trainer_Name"].ToString();
                            employeelist.Add(qms);
                        }

                    }
                    ConnHRD.Close();
                }else
                {
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk_it.training_assessment_details where Date(Submitted_Time) between @FromDate and @ToDate and Session_Name=@Session_Name ", ConnHRD);
                    cmd.Parameters.AddWithValue("@FromDate", (object)q.FromDate ?? "");
                    cmd.Parameters.AddWithValue("@ToDate", (object)q.ToDate ?? "");
                    // Session_Name is known to be non-empty here, so it is passed without the null
                    // fallback used elsewhere.
                    cmd.Parameters.AddWithValue("@Session_Name", q.Session_Name);
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "userdetails_complaint");
                    dt = ds.Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            QMSModel qms = new QMSModel();

                            qms.SNo = i + 1;
                            qms.EmpNo = dt.Rows[i]["empno"].ToString();
                            qms.EmpName = dt.Rows[i]["empname"].ToString();
                            qms.Department = dt.Rows[i]["Department"].ToString();
                            qms.Location = dt.Rows[i]["Hall"].ToString();
                            qms.Session_Name = dt.Rows[i]["Session_Name"].ToString();
                            qms.Session_Time = dt.Rows[i]["Session_Time"].ToString();
                            DateTime Submitted_Time = DateTime.Parse(dt.Rows[i]["Submitted_Time"].ToString());
                            qms.Submitted_Time = Submitted_Time.ToString("dd/MM/yyyy");

                            employeelist.Add(qms);
                        }

                    }
                    ConnHRD.Close();
                }

               

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }



        /// <summary>
        /// Returns all attendance records for one session name across all dates. The mapping
        /// matches the filtered branch of Get_Assessment_Details, without Trainer_Name.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Assessment_Details_Based_On_Session_Name")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Assessment_Details_Based_On_Session_Name(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk_it.training_assessment_details where Session_Name=@Session_Name ", ConnHRD);
                cmd.Parameters.AddWithValue("@Session_Name", q.Session_Name ?? "");
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "userdetails_complaint");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        qms.SNo = i + 1;
                        qms.EmpNo = dt.Rows[i]["empno"].ToString();
                        qms.EmpName = dt.Rows[i]["empname"].ToString();
                        qms.Department = dt.Rows[i]["Department"].ToString();
                        qms.Location = dt.Rows[i]["Hall"].ToString();
                        qms.Session_Name = dt.Rows[i]["Session_Name"].ToString();
                        qms.Session_Time = dt.Rows[i]["Session_Time"].ToString();
                        DateTime Submitted_Time = DateTime.Parse(dt.Rows[i]["Submitted_Time"].ToString());
                        qms.Submitted_Time = Submitted_Time.ToString("dd/MM/yyyy");

                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }


        /// <summary>
        /// Checks a training-module login and, on success, copies the user's name, department and
        /// Training_Assessment flag into the model passed in. Invalid credentials set ReturnStatus
        /// 0 and ReturnMessage "Invalid Login".
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/LoginCheck_Assessment_Training")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Assessment_Training(LicenseModel job)
        {
            MySqlConnection testConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();

            // A user counts only when the username and password both match, Blocked is '0' and
            // Training_Assessment is '1'. This count query runs before the try block, so an error
            // here reaches the caller instead of being caught below.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Training_Assessment='1')", testConnection);
            cmd.Parameters.AddWithValue("@UserName", (object)job.UserName ?? "");
            cmd.Parameters.AddWithValue("@Password", (object)job.Password ?? "");
            cmd.CommandType = CommandType.Text;
            testConnection.Open();
            object count = cmd.ExecuteScalar();
            // ExecuteScalar gives null when no result row comes back. Replacing it with 0 lets the
            // conversion below treat that case as a failed login.
            if (count == null)

                count = 0;

            testConnection.Close();

            try
            {
                int Dt = Convert.ToInt32(count.ToString());

                // Exactly one matching row is required: zero matches, or two or more rows with the
                // same credentials, both fall to "Invalid Login".
                if (Dt == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    MySqlDataReader empreader;
                    // This second query matches on username alone. If several rows share the
                    // username, the reader loop keeps overwriting the fields, and the last row
                    // read wins.
                    cmd = new MySqlCommand("Select empname,Department,Training_Assessment from userdetails_complaint where username=@UserName", testConnection);
                    cmd.Parameters.AddWithValue("@UserName", (object)job.UserName ?? "");
                    testConnection.Open();
                    empreader = cmd.ExecuteReader();
                    while (empreader.Read())
                    {
                        
                        job.EmpName = empreader["empname"].ToString();
                        job.Department = empreader["Department"].ToString();
                        job.AdminPriority = empreader["Training_Assessment"].ToString();
                        
                    }
                    testConnection.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }

            catch (SqlException ex)
            {

            }



            return job;
        }


        /// <summary>
        /// Sets a new password for the given username and reports success. No current password is
        /// compared.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/ChangePasswordDetails_for_Assessment_Training")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_for_Assessment_Training(LicenseModel lic)
        {

            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", Conn);
                cmd.Parameters.AddWithValue("@NewPassword", (object)lic.NewPassword ?? "");
                cmd.Parameters.AddWithValue("@UserName", (object)lic.UserName ?? "");
                cmd.CommandType = CommandType.Text;
                Conn.Open();
                int affectedrows = cmd.ExecuteNonQuery();
                // Success is reported whatever number of rows the update touched, including zero
                // when the username does not exist. ReturnStatus and ReturnMessage stay as the
                // caller sent them only when an exception is thrown.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                Conn.Close();
            }
            catch (Exception ex)
            {

            }
           

            return lic;
        }

        /// <summary>
        /// Lists each distinct session name that has at least one attendance record, numbered from
        /// 1, for use as a filter value in the session-based lookups.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Session_Name_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Session_Name_Details(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT distinct(Session_Name) FROM helpdesk_it.training_assessment_details ", ConnHRD);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "userdetails_complaint");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        qms.SNo = i + 1;
                        qms.Session_Name = dt.Rows[i]["Session_Name"].ToString();
                       
                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }
        /// <summary>
        /// Lists assessments scheduled for today at one venue. Today is the database server's
        /// current date. The assessment name is returned in Session_Name, the field the attendance
        /// insert stores.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Current_Session_Name_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Current_Session_Name_Details(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                // Date() on Assessment_Date compares only the calendar day, so a stored time part
                // does not stop a match with today.
                MySqlCommand cmd = new MySqlCommand("SELECT Assessment_Name,assessment_Time FROM helpdesk_it.assessment_details where Date(Assessment_Date)=(Select current_date()) and Venue=@Venue", ConnHRD);
                cmd.Parameters.AddWithValue("@Venue", q.Venue ?? "");
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "userdetails_complaint");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        qms.SNo = i + 1;
                        // Assessment_Name is mapped into Session_Name, not Assessment_Name, so a
                        // client can pass it straight to Insert_Training_Details.
                        qms.Session_Name = dt.Rows[i]["Assessment_Name"].ToString();
                        qms.Assessment_Time = dt.Rows[i]["assessment_Time"].ToString();

                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }
        /// <summary>
        /// Returns the full assessment schedule with name, date, time and venue for each row in
        /// assessment_details. The request body is ignored.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Training_Assessment_Master_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Training_Assessment_Master_Details(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk_it.assessment_details ", ConnHRD);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "assessment_details");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        qms.SNo = i + 1;
                        qms.Assessment_Name = dt.Rows[i]["Assessment_Name"].ToString();
                        // The stored date is parsed in the current culture and returned as
                        // dd/MM/yyyy. If a row's date cannot be parsed, the loop stops, and only
                        // the rows before it are returned.
                        DateTime Assessment_Date = DateTime.Parse(dt.Rows[i]["Assessment_Date"].ToString());
                        qms.Assessment_Date = Assessment_Date.ToString("dd/MM/yyyy");
                        qms.Assessment_Time = dt.Rows[i]["assessment_Time"].ToString();
                        qms.Venue = dt.Rows[i]["Venue"].ToString();
                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }

        /// <summary>
        /// Adds one scheduled assessment with name, date, time and venue. ReturnStatus becomes 1
        /// only when the insert runs without throwing.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Insert_Training_Assessment_Master_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public QMSModel Insert_Training_Assessment_Master_Details(QMSModel q)
        {

            try
            {

                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Assessment_Date is bound as the caller's string, so its format must be one the
                // database column accepts. A missing value is sent as an empty string.
                MySqlCommand cmd = new MySqlCommand("insert into assessment_details(Assessment_Name,Assessment_Date,assessment_Time,Venue) values (@Assessment_Name,@Assessment_Date,@Assessment_Time,@Venue )", Conn);
                cmd.Parameters.AddWithValue("@Assessment_Name", q.Assessment_Name ?? "");
                cmd.Parameters.AddWithValue("@Assessment_Date", q.Assessment_Date ?? "");
                cmd.Parameters.AddWithValue("@Assessment_Time", q.Assessment_Time ?? "");
                cmd.Parameters.AddWithValue("@Venue", q.Venue ?? "");
                cmd.CommandType = CommandType.Text;
                Conn.Open();
                int affectedrows = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception ex)
            {

            }

            return q;
        }

        /// <summary>
        /// Returns the distinct venues that have an assessment scheduled on the database server's
        /// current date. A client can then pick one and query today's sessions there.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Current_Venue_Name_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Current_Venue_Name_Details(QMSModel q)
        {
            List<QMSModel> employeelist = new List<QMSModel>();
            MySqlConnection ConnHRD = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                ConnHRD.Open();
                DataTable dt = new DataTable();

                // Unlike the per-venue session query, this compares Assessment_Date to the current
                // date without Date(). Both distinct and group by reduce the result to one row per
                // venue.
                MySqlCommand cmd = new MySqlCommand("SELECT distinct(Venue) FROM helpdesk_it.assessment_details where Assessment_Date=(Select Current_Date) group by Venue", ConnHRD);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "userdetails_complaint");
                dt = ds.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel qms = new QMSModel();

                        qms.SNo = i + 1;
                        qms.Venue = dt.Rows[i]["Venue"].ToString();
                        employeelist.Add(qms);
                    }

                }
                ConnHRD.Close();

            }

            catch (Exception ex)
            {
            }

            return employeelist;
        }
    }
}
