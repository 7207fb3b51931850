/*
 * Serves Web API actions that read and update MySQL data for department and designation lists, a
 * per-doctor dashboard, pharmacy item lookups, module-specific logins and name lookups, a password
 * change, and follow-up file uploads. Each action builds its own connection from a string passed
 * through CommonClass.getconnection, opens it, and runs one or more text or stored-procedure
 * commands. It then copies the rows into IncidentModel, QMSModel or LicenseModel objects and
 * closes the connection, so no state is shared between calls. The login checks run in a fixed
 * order: first count the matching unblocked user, then read the display name only when exactly one
 * row matched. Update_Completed_Status and Upload_OP_Files both key their work on an encounter
 * number.
 */
using System;


using System.Collections.Generic;

using System.Data;

using System.DirectoryServices;

using System.Linq;


using System.Net.Http;

using System.Threading.Tasks;

using System.Web;

using System.Web.Http;

using System.Web.Http.Cors;


using MySql.Data.MySqlClient;


using System.IO;


using OnlineModel;

namespace EVVOTEC.Controllers

{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        #region MY SQL HOSPITAL
        
        /// <summary>
        /// Returns every distinct department from department_master, numbered through SNo; the q
        /// argument is not read. If opening or filling throws, the exception is swallowed and the
        /// list is returned as filled so far, which may be empty.
        /// </summary>
        [HttpGet]
        [Route("api/License/Getdepartment")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Getdepartment(IncidentModel q)
        {
            List<IncidentModel> nn = new List<IncidentModel>();
            string str = CommonClass.getconnection("server=10.10.1.16;user id=root;database=hospital_survey");
            MySqlConnection con = new MySqlConnection(str);
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT distinct Department FROM hospital_survey.department_master", con);
                MySqlDataAdapter da;
                da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill stores the result in a table named "Department", and Tables[0] picks that
                // table because the DataSet starts empty.
                da.Fill(ds, "Department");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel np = new IncidentModel();
                    // SNo is the 1-based row position, so the third department returned gets 3.
                    np.SNo = i + 1;
                    np.Department = dt.Rows[i]["Department"].ToString();
                    nn.Add(np);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return nn;
        }
        
        /// <summary>
        /// Lists the designations stored for q.Department; an unknown or empty department yields an
        /// empty list, and any exception is swallowed the same way as in Getdepartment.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Designation_Details")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Designation_Details(IncidentModel q)
        {
            List<IncidentModel> nn = new List<IncidentModel>();
            string str = CommonClass.getconnection("server=10.10.1.16;user id=root;database=hospital_survey");
            MySqlConnection con = new MySqlConnection(str);
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT Designation FROM hospital_survey.department_master where Department=@Department", con);
                // The department is bound as a parameter, so a name containing quotes is matched
                // literally rather than changing the query.
                cmd.Parameters.AddWithValue("@Department", q.Department);
                MySqlDataAdapter da;
                da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "Department");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel np = new IncidentModel();
                    np.SNo = i + 1;
                    // No DISTINCT is used here, so a designation stored twice for the department
                    // appears twice with consecutive SNo values.
                    np.Designation = dt.Rows[i]["Designation"].ToString();
                    nn.Add(np);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return nn;
        }




        /// <summary>
        /// Marks the Admission, Lab and Radiology columns 'Completed' on every row whose
        /// EncounterNo matches, running one UPDATE for each flag that is true, and echoes q back to
        /// the caller.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Completed_Status")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Completed_Status(QMSModel q)
        {
            try
            {
                string str = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
                MySqlConnection con = new MySqlConnection(str);
                // Each block opens and closes the shared connection itself, so any combination of
                // the three flags can run one after another on the same connection object; flags
                // that are not true skip their update.
                if (q.Admission_Status == true)
                {
                    MySqlCommand cmd = new MySqlCommand("Update doctors_op_followup_files_uploaded_details Set Admission='Completed' where EncounterNo=@EncounterNo", con);
                    cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                    cmd.CommandType = CommandType.Text;
                    con.Open();
                    int stat = cmd.ExecuteNonQuery();
                    // ReturnStatus becomes 1 once an update runs, whatever row count stat holds.
                    // If no flag is true, it keeps its incoming value. An exception midway leaves
                    // the earlier updates applied and returns q as last set.
                    q.ReturnStatus = 1;
                    con.Close();
                }
                if (q.Lab_Status == true)
                {
                    MySqlCommand cmd = new MySqlCommand("Update doctors_op_followup_files_uploaded_details Set Lab='Completed' where EncounterNo=@EncounterNo", con);
                    cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                    cmd.CommandType = CommandType.Text;
                    con.Open();
                    int stat = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();
                }
                if (q.Radiology_Status == true)
                {
                    MySqlCommand cmd = new MySqlCommand("Update doctors_op_followup_files_uploaded_details Set Radiology='Completed' where EncounterNo=@EncounterNo", con);
                    cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                    cmd.CommandType = CommandType.Text;
                    con.Open();
                    int stat = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();
                }



            }
            catch (Exception ex)
            {

            }
            return q;
        }


        /// <summary>
        /// Builds one dashboard row per result row for the FromDate to ToDate range by calling one
        /// of two stored procedures. It then copies the count columns into IncidentModel as
        /// strings.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Data_for_Dashboard")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Data_for_Dashboard(IncidentModel q)
        {
            List<IncidentModel> nn = new List<IncidentModel>();
            string str = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");
            MySqlConnection con = new MySqlConnection(str);
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                // Any value other than the exact string "All", including null, goes to
                // Get_Dash_Board_Data with a DEPARTMENT parameter; "All" goes to
                // Get_Dash_Board_Data_All, which takes only the two dates. The two conditions
                // cover every value, so dt is filled by exactly one branch unless a call throws.
                if (q.Department != "All")
                {
                     cmd = new MySqlCommand("Get_Dash_Board_Data", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The timeout is 600 seconds for each procedure call, so a long aggregation is
                    // allowed up to ten minutes before the command fails and the catch returns an
                    // empty list.
                    cmd.CommandTimeout = 600;
                    cmd.Parameters.Add(new MySqlParameter("FromDate", q.FromDate));
                    cmd.Parameters.Add(new MySqlParameter("ToDate", q.ToDate));
                    cmd.Parameters.Add(new MySqlParameter("DEPARTMENT", q.Department));
                    da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "Department");
                    dt = ds.Tables[0];
                }
                else if (q.Department == "All")
                {
                    cmd = new MySqlCommand("Get_Dash_Board_Data_All", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 600;
                    cmd.Parameters.Add(new MySqlParameter("FromDate", q.FromDate));
                    cmd.Parameters.Add(new MySqlParameter("ToDate", q.ToDate));
                    da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "Department");
                    dt = ds.Tables[0];
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel np = new IncidentModel();
                    // This action numbers rows through Sno, not the SNo property that the
                    // department lists use.
                    np.Sno = i + 1;
                    np.DoctorName = dt.Rows[i]["Doctor"].ToString();
                    np.Service_Count = dt.Rows[i]["Service_Count"].ToString();
                    np.Total_Patients = dt.Rows[i]["Patient_Count"].ToString();
                    np.Entry_Count = dt.Rows[i]["Entry_Count"].ToString();
                    np.Department = dt.Rows[i]["Department"].ToString();
                    // Each service follows the same pairing: the Total_X_Count column goes to
                    // X_Count and the X_Count column goes to X_Done. For example, Total_Lab_Count
                    // 12 and Lab_Count 9 become Lab_Count "12" and Lab_Done "9". If a procedure
                    // lacks one of these columns, the indexer throws and the rows mapped so far
                    // are returned.
                    np.Admission_Count = dt.Rows[i]["Total_Admission_Count"].ToString();
                    np.Admission_Done = dt.Rows[i]["Admission_Count"].ToString();
                    np.Radiology_Count = dt.Rows[i]["Total_Radiology_Count"].ToString();
                    np.Radiology_Done = dt.Rows[i]["Radiology_Count"].ToString();
                    np.Lab_Count = dt.Rows[i]["Total_Lab_Count"].ToString();
                    np.Lab_Done = dt.Rows[i]["Lab_Count"].ToString();
                    np.Procedures_Count = dt.Rows[i]["Total_Procedures_Count"].ToString();
                    np.Procedures_Done = dt.Rows[i]["Procedures_Count"].ToString();
                    np.Pharmacy_Count = dt.Rows[i]["Total_Pharmacy_Count"].ToString();
                    np.Pharmacy_Done = dt.Rows[i]["Pharmacy_Count"].ToString();

                    nn.Add(np);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return nn;
        }




        /// <summary>
        /// Returns every pharmacy_cost_of_sales row whose ITEM NAME exactly equals q.Item_Name, as
        /// string fields. When nothing matches, the list is empty.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Data_for_Pharmacy_Finding")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Data_for_Pharmacy_Finding(IncidentModel q)
        {
            List<IncidentModel> nn = new List<IncidentModel>();
            string str = CommonClass.getconnection("server=10.10.1.72;user id=root;database=pharmacy");
            MySqlConnection con = new MySqlConnection(str);
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Backticks quote the column name that contains a space in SQL. The DataRow
                // indexers below take the names as they stand, for example "BILL DATE & TIME".
                MySqlCommand cmd = new MySqlCommand("SELECT * from pharmacy_cost_of_sales where `ITEM NAME`=@ItemName", con);
                cmd.Parameters.AddWithValue("@ItemName", q.Item_Name);
                MySqlDataAdapter da;
                da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "Department");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel np = new IncidentModel();
                    np.Sno = i + 1;
                    np.Date_of_Issue = dt.Rows[i]["BILL DATE & TIME"].ToString();
                    np.Patient_Name = dt.Rows[i]["PATIENT NAME"].ToString();
                    np.PATIENT_ID = dt.Rows[i]["PATIENT ID"].ToString();
                    np.ITEM_NAME = dt.Rows[i]["ITEM NAME"].ToString();
                    np.UNITS = dt.Rows[i]["UNITS"].ToString();
                    np.UCP = dt.Rows[i]["UCP"].ToString();
                    np.GST = dt.Rows[i]["GST"].ToString();
                    np.MRP = dt.Rows[i]["MRP"].ToString();
                   
                    nn.Add(np);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return nn;
        }



        /// <summary>
        /// Checks a login for the pharmacy item finding module and, on success, fills EmpName and
        /// Department on the same model it received.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/LoginCheck_Pharmacy_Item_Findings")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Pharmacy_Item_Findings(LicenseModel job)
        {
            string str = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(str);
            MySqlCommand cmd = new MySqlCommand();
            // A row counts only if username and password match, Pharmacy_Item_Finding is '1' and
            // Blocked is '0'. This first query runs outside the try, so a failure to open or
            // execute propagates out of the action instead of producing a status.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Pharmacy_Item_Finding='1' and Blocked='0'", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = System.Data.CommandType.Text;
            con.Open();
            object count = cmd.ExecuteScalar();
            // ExecuteScalar gives null only when no row comes back, and the guard maps that case
            // to zero. Otherwise the count is parsed through its string form, so 1 becomes "1" and
            // then 1.
            if (count == null) count = 0;
            con.Close();
            try
            {
                int count1 = Convert.ToInt32(count.ToString());

                // Only exactly one match succeeds. Zero matches, or two duplicate accounts with
                // the same credentials giving a count of 2, both end in "Invalid Login".
                if (count1 == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The second lookup filters on username alone, so if several rows share it,
                    // the loop leaves the last row's empname and department on job.
                    cmd = new MySqlCommand("Select empname,department from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    con.Open();
                    MySqlDataReader dr1 = cmd.ExecuteReader();
                    while (dr1.Read())
                    {
                        job.EmpName = dr1["empname"].ToString();
                        job.Department = dr1["department"].ToString();

                    }
                    con.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";

                }
            }
            catch (Exception Errr)

            {
            }


            return job;
        }


        /// <summary>
        /// Runs the same two-step check without any module flag, so any unblocked user with
        /// matching credentials passes; only EmpName is copied back.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/License/LoginCheck_Quality_HandBook")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Quality_HandBook(LicenseModel job)
        {
            string str = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(str);
            MySqlCommand cmd = new MySqlCommand();
            // Blocked='0' is the only condition besides the credentials, unlike the module logins
            // in this file, which also require a flag column to be '1'.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0'", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = System.Data.CommandType.Text;
            con.Open();
            object count = cmd.ExecuteScalar();
            if (count == null) count = 0;
            con.Close();
            try
            {
                int count1 = Convert.ToInt32(count.ToString());

                if (count1 == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    cmd = new MySqlCommand("Select empname,QMS from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    con.Open();
                    MySqlDataReader dr1 = cmd.ExecuteReader();
                    while (dr1.Read())
                    {
                        job.EmpName = dr1["empname"].ToString();

                    }
                    con.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";

                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }


            return job;
        }



        /// <summary>
        /// Looks up the employee name by empno, taken from job.UserName, among users whose
        /// Payable_Report_Intimation is '1'. No password is involved. If nothing matches, EmpName
        /// keeps its incoming value.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/License/Get_User_Name_Payable_Report")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Payable_Report(LicenseModel job)
        {
            string str = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(str);
            try
            {
                con.Open();
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and Payable_Report_Intimation='1'", con);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);
                // The connection is opened before the reader runs and closed after the loop. If
                // several rows match, the last one read wins.
                MySqlDataReader dr1 = cmd.ExecuteReader();
                while (dr1.Read())
                {
                    job.EmpName = dr1["empname"].ToString();
                }
                con.Close();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }
            return job;
        }




        /// <summary>
        /// Saves every uploaded file under ~/Pharmacy_Followup_Files/&lt;EncounterNo&gt;/ and
        /// returns one LicenseModel per saved file. Nothing is written to the database here, and a
        /// request with no files returns an empty list.
        /// </summary>
        [System.Web.Http.Route("api/License/Upload_OP_Files")]
        [System.Web.Http.HttpPost]
        [System.Web.Http.ActionName("CurrentMonth")]
        public async Task<List<LicenseModel>> Upload_OP_Files()
        {
            List<LicenseModel> result = new List<LicenseModel>();
            var httpRequest = HttpContext.Current;
            // The encounter number is read from a request header rather than a form field. If the
            // header is absent, the value is null and the string concatenation below treats it as
            // empty.
            var EncounterNo = System.Web.HttpContext.Current.Request.Headers.Get("EncounterNo");
            if (httpRequest.Request.Files.Count > 0)
            {
                for (int i = 0; i < httpRequest.Request.Files.Count; i++)
                {
                    var postedFile = httpRequest.Request.Files[i];
                    if (postedFile != null)
                    {
                        LicenseModel GetAll = new LicenseModel();
                        // Path.GetFileName keeps only the last segment of the client-supplied
                        // name, so a name like "docs\\scan.pdf" is saved as "scan.pdf".
                        var postedFileName = Path.GetFileName(httpRequest.Request.Files[i].FileName);
                        var root = System.Web.HttpContext.Current.Server.MapPath("~/Pharmacy_Followup_Files/" + EncounterNo + "/");
                        // Both roots are normalized with GetFullPath and given exactly one
                        // trailing separator, so StartsWith compares whole folder names. An
                        // EncounterNo of "../x" resolves beside the base folder and is skipped. A
                        // sibling folder such as Pharmacy_Followup_Files2 also fails the test.
                        var baseRoot = Path.GetFullPath(System.Web.HttpContext.Current.Server.MapPath("~/Pharmacy_Followup_Files/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        var fullRoot = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        if (string.IsNullOrEmpty(postedFileName) || postedFileName == ".." || !fullRoot.StartsWith(baseRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            // Skipped files add no result entry, so the returned list can be
                            // shorter than the number of files posted.
                            continue;
                        }
                        // CreateDirectory does nothing when the folder already exists, so several
                        // files for one encounter share a folder.
                        Directory.CreateDirectory(root);
                        var path = Path.Combine(root, postedFileName);
                        postedFile.SaveAs(path);
                        GetAll.TempPath_FileName_Pharmacy = postedFileName;
                        GetAll.UserName = EncounterNo;
                        // TempPath_Pharmacy is the path relative to the base folder, joined with a
                        // forward slash, for example "E123/scan.pdf". UserName carries the
                        // encounter number here, not a user name.
                        GetAll.TempPath_Pharmacy = EncounterNo + "/" + postedFileName;
                        result.Add(GetAll);
                    }
                }


            }
            return result;
        }



        /// <summary>
        /// Looks up the employee name by empno among users whose Cross_Consultant_Reference is '1',
        /// with no password check; otherwise it follows Get_User_Name_Payable_Report.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/License/Get_User_Name_Cross_Consultant_Reference_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Cross_Consultant_Reference_Details(LicenseModel job)
        {
            string str = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(str);
            try
            {
                con.Open();
                // If no row matches, the reader returns nothing and EmpName is left as the caller
                // sent it, which callers can use to tell an unknown employee number apart.
                MySqlCommand cmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and Cross_Consultant_Reference='1'", con);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);
                MySqlDataReader dr1 = cmd.ExecuteReader();
                while (dr1.Read())
                {
                    job.EmpName = dr1["empname"].ToString();
                }
                con.Close();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }
            return job;
        }



        /// <summary>
        /// Checks a login for the cross consultant reference module with the same count-then-name
        /// order and the same rule that exactly one match succeeds.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/License/LoginCheck_Cross_Consultant_Reference_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Cross_Consultant_Reference_Details(LicenseModel job)
        {
            string str = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(str);
            MySqlCommand cmd = new MySqlCommand();
            // The count query runs before the try, so connection or query failures here propagate
            // to the caller instead of returning "Invalid Login".
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Cross_Consultant_Reference='1' and Blocked='0'", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = System.Data.CommandType.Text;
            con.Open();
            object count = cmd.ExecuteScalar();
            if (count == null) count = 0;
            con.Close();
            try
            {
                int count1 = Convert.ToInt32(count.ToString());

                if (count1 == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The name lookup filters on username only, not on the module flag, and the
                    // last matching row supplies EmpName.
                    cmd = new MySqlCommand("Select empname from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    con.Open();
                    MySqlDataReader dr1 = cmd.ExecuteReader();
                    while (dr1.Read())
                    {
                        job.EmpName = dr1["empname"].ToString();
                    }
                    con.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }
            return job;
        }



        /// <summary>
        /// Looks up the employee name by empno in userdetails_complaint_valralin among rows with
        /// Feedback='1'. It reads a different table from the other name lookups in this file.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/License/Get_User_Name_Feedback_PELMELIX")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Feedback_PELMELIX(LicenseModel job)
        {
            
            string str = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(str);
            try
            {
                con.Open();
                MySqlCommand cmd = new MySqlCommand("Select empname from userdetails_complaint_valralin where empno=@UserName and Feedback='1'", con);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);
                MySqlDataReader dr1 = cmd.ExecuteReader();
                while (dr1.Read())
                {
                    job.EmpName = dr1["empname"].ToString();
                }
                con.Close();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }
            return job;
        }



        /// <summary>
        /// Checks a Feedback login against userdetails_complaint_valralin, following the same two
        /// steps as the other login checks but on that table.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/License/LoginCheck_Feedback_PELMELIX")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Feedback_PELMELIX(LicenseModel job)
        {
            string str = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con = new MySqlConnection(str);
            MySqlCommand cmd = new MySqlCommand();
            // Credentials, Feedback='1' and Blocked='0' must all hold on a single row for the
            // count to reach 1.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint_valralin where Username=@UserName and Password=@Password and Feedback='1' and Blocked='0'", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = System.Data.CommandType.Text;
            con.Open();
            object count = cmd.ExecuteScalar();
            if (count == null) count = 0;
            con.Close();
            try
            {
                int count1 = Convert.ToInt32(count.ToString());

                if (count1 == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // Runs only after a successful count, reopening the same connection object
                    // that the count query closed.
                    cmd = new MySqlCommand("Select empname from userdetails_complaint_valralin where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    con.Open();
                    MySqlDataReader dr1 = cmd.ExecuteReader();
                    while (dr1.Read())
                    {
                        job.EmpName = dr1["empname"].ToString();

                    }
                    con.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";

                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }


            return job;
        }
        #endregion


        /// <summary>
        /// Overwrites Password on every userdetails_complaint_valralin row with the given username.
        /// ReturnStatus 1 and the success message are set after ExecuteNonQuery even when stat is 0
        /// because no such user exists. On an exception, lic comes back with its incoming values.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/License/ChangePasswordDetails_Feedback_PELMELIX")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_Feedback_PELMELIX(LicenseModel lic)
        {
            try
            {
                string str = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
                MySqlConnection con = new MySqlConnection(str);
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint_valralin set Password=@NewPassword where username=@UserName", con);
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int stat = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return lic;
        }






        /// <summary>
        /// Returns the distinct non-empty departments from his_revenue_daily_revenue_op_report,
        /// sorted by name and numbered through SNo. NULL departments are also dropped, because
        /// comparing NULL with '' is never true in SQL.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Doctor_Department")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Doctor_Department(IncidentModel q)
        {
            List<IncidentModel> nn = new List<IncidentModel>();
            string str = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
            MySqlConnection con = new MySqlConnection(str);
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT distinct Department FROM qms.his_revenue_daily_revenue_op_report where Department!='' order by department", con);
                MySqlDataAdapter da;
                da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "Department");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel np = new IncidentModel();
                    np.SNo = i + 1;
                    np.Department = dt.Rows[i]["Department"].ToString();
                    nn.Add(np);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return nn;
        }

    }
}
