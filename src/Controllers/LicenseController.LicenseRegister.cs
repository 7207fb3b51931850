/*
 * Serves the license register's HTTP endpoints over a MySQL database. The endpoints return lookup
 * lists (departments, users, issuing authorities, categories), check a login, save uploaded files,
 * insert license records through stored procedures, and list licenses with reformatted dates and a
 * day count from a stored procedure. Every action builds and opens its own connection through
 * CommonClass.getconnection, so no database state is shared between calls. The only shared state
 * outside the database is two folders under the site root: the per-employee ~/temp/ area written
 * by import_temporarily, and ~/LicenseUpload/ written by import. SaveLicenseDetails returns the
 * new license id and may delete a folder under ~/temp/ named by the temppath header. IsUnderTemp
 * is the path check used by both the temp upload and that deletion.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using static System.Net.WebRequestMethods;
using System.Web.UI.WebControls;


namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Ignores id and returns the same fixed string on every call.
        /// </summary>
        public string Get(int id)
        {
            return "value";
        }

        public void Post([FromBody] string value)
        {
        }

        public void Put(int id, [FromBody] string value)
        {
        }

        public void Delete(int id)
        {
        }

        //Get Department Details

        public List<LicenseModel> Get()
        {
            // Lists the departments that are not blocked from Department_License, sorted by name;
            // each row becomes a model with only Department filled.
            List<LicenseModel> _licenseModel = new List<LicenseModel>();
            // There is no try/catch here, unlike the sibling lookups, so a failure to connect or
            // query propagates to Web API as an error response instead of an empty list.
            MySqlConnection LicenseConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
            LicenseConnection.Open();
            DataTable dt = new DataTable();
            MySqlCommand cmd = new MySqlCommand("Select department from Department_License where Blocked=0 Order By department", LicenseConnection);
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds, "department");
            dt = ds.Tables[0];

            // One model per row, in the query's sort order; an empty table yields an empty list.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                LicenseModel _license = new LicenseModel();
                _license.Department = dt.Rows[i]["department"].ToString();
                _licenseModel.Add(_license);
            }

            LicenseConnection.Close();

            return _licenseModel;
        }

        //Get User Name Details

        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/GetUserNameDetails")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetUserNameDetails(LicenseModel job)
        {
            // Returns the users of one department (job.Dept) as models for a picker; any exception
            // is swallowed and whatever was collected so far is returned, usually an empty list.
            List<LicenseModel> _licenseModel = new List<LicenseModel>();
            MySqlConnection LicenseConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
            try
            {
                LicenseConnection.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select empno,empname from UserDetails_License where department=@department", LicenseConnection);
                // The department is passed as a parameter rather than concatenated, so its value
                // is never parsed as SQL; a null Dept matches no rows because "department = NULL"
                // is never true in SQL.
                cmd.Parameters.AddWithValue("@department", job.Dept);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "empname");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel _license = new LicenseModel();
                    // EmpName is the display text, built as "empno - empname", for example
                    // employee number 1001 named "A" gives "1001 - A"; UserName keeps the bare
                    // number as the value to submit.
                    _license.EmpName =  dt.Rows[i]["empno"].ToString() + " - " +  dt.Rows[i]["empname"].ToString();
                    _license.UserName = dt.Rows[i]["empno"].ToString();
                    _licenseModel.Add(_license);
                }

                LicenseConnection.Close();

            }
            catch (Exception ex)
            {
              
            }
            return _licenseModel;
        }



        //login Based API
        [HttpPost]          
        [Route("api/License/LoginCheck")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck(LicenseModel job)
        {
            // Checks a username/password pair against UserDetails_License and returns the same
            // model object with ReturnStatus, ReturnMessage and, on success, EmpName and
            // AdminPriority filled in.
            MySqlConnection LicenseConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));


            MySqlCommand cmd1 = new MySqlCommand();
            // Only users whose Blocked column is '0' are counted, so a blocked user with a correct
            // password still fails.
            cmd1 = new MySqlCommand("Select Count(*) from UserDetails_License where Username=@username and Password=@password and Blocked='0'", LicenseConnection);
            cmd1.Parameters.AddWithValue("@username", job.UserName);
            cmd1.Parameters.AddWithValue("@password", job.Password);
            cmd1.CommandType = System.Data.CommandType.Text;
            LicenseConnection.Open();
            // ExecuteScalar returns null when the query produces no rows; the fallback to 0 lets
            // the conversion below run without a null check.
            object count = cmd1.ExecuteScalar();
            if (count == null)
                count = 0;
            LicenseConnection.Close();
            try
            {
                int existvalue = Convert.ToInt32(count.ToString());
                // Success requires exactly one match: a count of 0 and a count above 1 both fall
                // to the "Invalid Login" branch.
                if (existvalue == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This second query filters on username only, without the Blocked or password
                    // conditions, so if several rows share the name the loop below keeps the
                    // values of the last row read.
                    cmd1 = new MySqlCommand("Select * from UserDetails_License where username=@username", LicenseConnection);
                    cmd1.Parameters.AddWithValue("@username", job.UserName);
                    LicenseConnection.Open();
                    MySqlDataReader readers = cmd1.ExecuteReader();

                    while (readers.Read())
                    {
                        job.EmpName = readers["empname"].ToString();
                        // AdminPriority is later sent back by the client to GetLicenseDetails,
                        // where "1" and "0" select the two listing modes.
                        job.AdminPriority = readers["adminpriority"].ToString();
                    }

                    LicenseConnection.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }

            }
            catch (SqlException e)
            {
            }
            // The input model is returned as modified; the password it carried stays in the
            // response object.
            return job;
        }

        //get Department in License Addition

        [HttpGet]        
        [Route("api/License/GetDepartmentDetailsforLicenseAddition")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetDepartmentDetailsforLicenseAddition()
        {
            // Same shape as the parameterless Get, but reads the non-blocked departments from
            // License_To_Department_Addition, the table used when adding a license, and returns an
            // empty list if anything throws.
            List<LicenseModel> _licenseModel = new List<LicenseModel>();
            MySqlConnection LicenseConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
            try
            {
                LicenseConnection.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select department from License_To_Department_Addition where Blocked=0 Order By department", LicenseConnection);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "department");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel _license = new LicenseModel();
                    _license.Department = dt.Rows[i]["department"].ToString();
                    _licenseModel.Add(_license);
                }

                LicenseConnection.Close();
            }
            catch (Exception ex)
            {
                
            }
            return _licenseModel;

        }

        /// <summary>
        /// Lookup for the issuing-authority picker: the non-blocked rows of
        /// IssuingAuthority_License sorted by name, one model per row with only IssuingAuthority
        /// set; any exception yields the list built so far.
        /// </summary>
        [HttpGet]       
        [Route("api/License/GetIssuingAuthority")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetIssuingAuthority()
        {
            List<LicenseModel> _licenseModel = new List<LicenseModel>();
            MySqlConnection LicenseConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
            try
            {
                LicenseConnection.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select IssuingAuthority from IssuingAuthority_License where Blocked=0 Order By IssuingAuthority", LicenseConnection);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "IssuingAuthority");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel _license = new LicenseModel();
                    _license.IssuingAuthority = dt.Rows[i]["IssuingAuthority"].ToString();
                    _licenseModel.Add(_license);
                }

                LicenseConnection.Close();
            }
            catch (Exception ex)
            {
                
            }
            return _licenseModel;

        }

        /// <summary>
        /// Lookup for the category picker: the non-blocked rows of Category_License sorted by name,
        /// one model per row with only Category set; failures are swallowed and return the partial
        /// list.
        /// </summary>
        [HttpGet]
        [Route("api/License/GetCategoryDetails")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetCategoryDetails()
        {
            List<LicenseModel> _licenseModel = new List<LicenseModel>();
            MySqlConnection LicenseConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
            try
            {
                LicenseConnection.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select Category from Category_License where Blocked=0 Order By Category", LicenseConnection);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "Category");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel _license = new LicenseModel();
                    _license.Category = dt.Rows[i]["Category"].ToString();
                    _licenseModel.Add(_license);
                }

                LicenseConnection.Close();
            }
            catch (Exception ex)
            {
                
            }
            return _licenseModel;

        }


        //Import Excel and Save Files
        [HttpPost]
        
        [Route("api/License/import_temporarily")]
        [ActionName("CurrentMonth")]


        public List<LicenseModel> import_temporarily()
        {
            // Stores each uploaded file under ~/temp/<EmpNo>/ and returns one model per stored
            // file describing where it went; no database access happens here.
            List<LicenseModel> list = new List<LicenseModel>();

            var httpContext = HttpContext.Current;
            // EmpNo comes from a request header, not the body, because this action reads a
            // multipart upload straight from HttpContext instead of binding a model.
            var EmpNo = HttpContext.Current.Request.Headers.Get("EmpNo");


            if (httpContext.Request.Files.Count > 0)
            {
                for (int i = 0; i < httpContext.Request.Files.Count; i++)
                {
                    HttpPostedFile httpPostedFile = httpContext.Request.Files[i];
                    if (httpPostedFile != null)
                    {
                        LicenseModel _licenseModel = new LicenseModel();
                        
                        // Path.GetFileName strips any directory part the browser sent, keeping
                        // only the last segment, so "C:\docs\a.pdf" becomes "a.pdf".
                        var fileSavePath = System.IO.Path.GetFileName(httpContext.Request.Files[i].FileName);
                        string root = HttpContext.Current.Server.MapPath("~/temp/" + EmpNo + "/");
                        // Files whose combined path does not resolve inside the temp root are
                        // skipped without an entry in the returned list; the check runs before the
                        // directory is created, so nothing is written for them.
                        if (!IsUnderTemp(System.IO.Path.Combine(root, fileSavePath)))
                            continue;
                        // CreateDirectory does nothing if the folder already exists, so repeated
                        // uploads by the same employee share one folder and a file with the same
                        // name lands at the same path.
                        System.IO.Directory.CreateDirectory(root);
                        var path = System.IO.Path.Combine(root, fileSavePath);


                        httpPostedFile.SaveAs(path);

                        
                        _licenseModel.TempPath_FileName = fileSavePath;
                        _licenseModel.UserName = EmpNo;                        
                        _licenseModel.TempPath = EmpNo + "/" + fileSavePath;
                        list.Add(_licenseModel);

                    }


                }

            }
            return list;
        }



        //SAVE Import Excel and Files


        [HttpPost]       
        [Route("api/License/SaveLicenseDetails")]
        [ActionName("CurrentMonth")]
        public LicenseModel SaveLicenseDetails(LicenseModel lic)
        {
            // Inserts a license through the InsertLicense procedure, then records its file path
            // through InsertLicensePath; any exception is caught and its message returned in
            // ReturnMessage with ReturnStatus 0.
            try
            {
                // Optional header naming a temp folder to remove once the license row exists.
                var targetpath = HttpContext.Current.Request.Headers.Get("temppath");

                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
                MySqlCommand cmd = new MySqlCommand("InsertLicense", con);

                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new MySqlParameter("Type", lic.Type));
                cmd.Parameters.Add(new MySqlParameter("ResponsiblePerson1", lic.Responsible1));
                cmd.Parameters.Add(new MySqlParameter("ResponsiblePerson2", lic.Responsible2));
                cmd.Parameters.Add(new MySqlParameter("LicenseName", lic.LicenceName));
                cmd.Parameters.Add(new MySqlParameter("Department", lic.Department));
                cmd.Parameters.Add(new MySqlParameter("StartDate", lic.StartDate));
                cmd.Parameters.Add(new MySqlParameter("EndDate", lic.EndDate));
                cmd.Parameters.Add(new MySqlParameter("AlertDays", lic.AlertDays));
                cmd.Parameters.Add(new MySqlParameter("AlertDate", lic.AlertDate));
                cmd.Parameters.Add(new MySqlParameter("LicenseNo", lic.LicenceNo));
                cmd.Parameters.Add(new MySqlParameter("LicensePath", lic.LicencePath));
                cmd.Parameters.Add(new MySqlParameter("RegisterBy", lic.RegisterBy));
                cmd.Parameters.Add(new MySqlParameter("IssuingAuthority", lic.IssuingAuthority));
                cmd.Parameters.Add(new MySqlParameter("Category", lic.Category));
                cmd.Parameters.Add(new MySqlParameter("Location", lic.Location));
                // Licenseid is an output parameter that the procedure fills with the new record's
                // id; it must be declared as Int32 with Output direction before execution for the
                // value to come back.
                cmd.Parameters.Add(new MySqlParameter("Licenseid", MySqlDbType.Int32));
                cmd.Parameters["Licenseid"].Direction = System.Data.ParameterDirection.Output;
                con.Open();
                // ExecuteNonQuery reports the affected-row count from the procedure; only exactly
                // 1 counts as success, so 0 or several rows take the failure branch.
                int iSuccess = cmd.ExecuteNonQuery();
                con.Close();

                if (iSuccess == 1)
                {
                    // The output value is read after the connection closes; it was already copied
                    // into the parameter during execution.
                    lic.LicenceId = cmd.Parameters["Licenseid"].Value.ToString();
                    lic.ReturnMessage = "License Details Added Successfully!";
                    lic.ReturnStatus = 1;

                    // The folder is deleted only when the header is non-empty and IsUnderTemp
                    // accepts it; this happens before the path insert, so a failure in that insert
                    // still leaves the folder removed.
                    if (!string.IsNullOrEmpty(targetpath) && IsUnderTemp(targetpath))
                        DeleteDirectory(targetpath);


                    // The command is rebuilt on the same connection object, which was closed above
                    // and is reopened below; the path row is tied to the new license id and marked
                    // with isRenewal '0', the same flag DownloadUploadedFiles filters on.
                    cmd = new MySqlCommand("InsertLicensePath", con);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new MySqlParameter("LicenseID", lic.LicenceId));
                    cmd.Parameters.Add(new MySqlParameter("Department", lic.Department));
                    cmd.Parameters.Add(new MySqlParameter("LicenseName", lic.LicenceName));
                    cmd.Parameters.Add(new MySqlParameter("LicensePath", lic.LicencePath));
                    cmd.Parameters.Add(new MySqlParameter("isRenewal", '0'));
                    con.Open();
                    iSuccess = cmd.ExecuteNonQuery();
                    con.Close();

                }
                else
                {
                    // The failure branch neither deletes the temp folder nor inserts a path row.
                    lic.ReturnMessage = "License Details is not Added!";
                    lic.ReturnStatus = 0;
                }




            }
            catch (Exception ex)
            {
                // Errors from either procedure or from the folder deletion end up here, so a
                // ReturnStatus of 0 can arrive after the license row was already inserted.
                lic.ReturnStatus = 0;
                lic.ReturnMessage = ex.Message;
            }


            return lic;
        }

        /// <summary>
        /// Removes a folder tree bottom-up: files first, then each subfolder by recursion, then the
        /// folder itself. Directory.Delete without the recursive flag throws on a non-empty folder,
        /// which is why that order is required. A path that does not exist is a no-op.
        /// </summary>
        private void DeleteDirectory(string path)
        {
            if (System.IO.Directory.Exists(path))
            {
                //Delete all files from the Directory
                foreach (string file in System.IO.Directory.GetFiles(path))
                {
                    System.IO.File.Delete(file);
                }
                //Delete all child Directories
                foreach (string directory in System.IO.Directory.GetDirectories(path))
                {
                    DeleteDirectory(directory);
                }
                //Delete a Directory
                System.IO.Directory.Delete(path);
            }
        }

        /// <summary>
        /// Returns true when path, after being resolved to an absolute form, lies strictly inside
        /// the site's ~/temp/ folder.
        /// </summary>
        private static bool IsUnderTemp(string path)
        {
            // A separator is appended to the base so that a sibling such as "...\tempx\a" does not
            // pass a bare prefix test against "...\temp".
            string basePath = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath("~/temp/")).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
            // Trailing separators are trimmed from the candidate, so the temp root itself
            // ("...\temp\") becomes "...\temp" and fails, while "...\temp\42\a.xlsx" passes; the
            // comparison ignores case, matching Windows paths.
            string fullPath = System.IO.Path.GetFullPath(path).TrimEnd('\\', '/');
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }


        //DISPLAY In Index Page

        [HttpPost]
        [Route("api/License/GetLicenseDetails")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetLicenseDetails(LicenseModel q)
        {
            // Builds the license list for the index page; the mode is chosen by q.AdminPriority:
            // "1" gives a filtered list, "0" gives every row, and any other value, including null,
            // returns an empty list.
            List<LicenseModel> _List = new List<LicenseModel>();

            
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
            try
            {
                if (q.AdminPriority == "1")
                {
                    DateTime dt1, dt2, dt3, dt4, dt;

                    DataTable dt1n = new DataTable();
                    MySqlCommand cmd;
                    // For AdminPriority "1", one hard-coded department name is treated as a
                    // location and matched against the Location column; every other department
                    // value is matched against Department.
                    if (q.Department != "PELMELIX")
                    {
                        con.Open();

                        cmd = new MySqlCommand("Select * from LicenseDetails where Department=@department", con);
                        cmd.Parameters.AddWithValue("@department", q.Department);
                        MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                        DataSet ds1 = new DataSet();
                        adp.Fill(ds1, "LicenseDetails");
                        dt1n = ds1.Tables[0];
                        con.Close();
                    }


                    if (q.Department == "PELMELIX")
                    {
                        con.Open();
                        cmd = new MySqlCommand("Select * from LicenseDetails where Location='PELMELIX'", con);
                        MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                        DataSet ds1 = new DataSet();
                        adp.Fill(ds1, "LicenseDetails");
                        dt1n = ds1.Tables[0];
                        con.Close();
                    }

                    // Sno is the 1-based position in this response, while LicenceId carries the
                    // table's own Sno column.
                    for (int i = 0; i < dt1n.Rows.Count; i++)
                    {
                        LicenseModel _License = new LicenseModel();
                        _License.Sno = i + 1;
                        _License.LicenceId = dt1n.Rows[i]["Sno"].ToString();
                        _License.Type = dt1n.Rows[i]["Type"].ToString();
                        _License.Responsible1 = dt1n.Rows[i]["ResponsiblePerson1"].ToString();
                        _License.Responsible2 = dt1n.Rows[i]["ResponsiblePerson2"].ToString();
                        _License.LicenceName = dt1n.Rows[i]["LicenceName"].ToString();
                        _License.Department = dt1n.Rows[i]["Department"].ToString();

                        // Dates are stored as text, with "-" marking a missing value; other values
                        // are parsed with DateTime.Parse under the server's culture and
                        // reformatted as day/month/year, so a value the culture cannot read throws
                        // and ends the whole listing.
                        if (dt1n.Rows[i]["StartDate"].ToString() != "-")
                        {
                            dt1 = DateTime.Parse(dt1n.Rows[i]["StartDate"].ToString());
                            _License.StartDate = dt1.ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            _License.StartDate = "-";
                        }

                        if (dt1n.Rows[i]["EndDate"].ToString() != "-")
                        {
                            dt2 = DateTime.Parse(dt1n.Rows[i]["EndDate"].ToString());
                            _License.EndDate = dt2.ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            _License.EndDate = "-";
                        }

                        if (dt1n.Rows[i]["AlertDate"].ToString() != "-")
                        {
                            dt3 = DateTime.Parse(dt1n.Rows[i]["AlertDate"].ToString());
                            _License.AlertDate = dt3.ToString("dd/MM/yyyy");
                        }
                        else
                            _License.AlertDate = "-";

                        _License.AlertDays = dt1n.Rows[i]["AlertDays"].ToString();
                        _License.IssuingAuthority = dt1n.Rows[i]["IssuingAuthority"].ToString();
                        _License.Category = dt1n.Rows[i]["Category"].ToString();
                        _License.LicenceNo = dt1n.Rows[i]["LicenseNo"].ToString();
                        _License.RegisterBy = dt1n.Rows[i]["RegisterBy"].ToString();


                        // RegisterDate has no "-" case, so every row must carry a parseable
                        // register date.
                        dt4 = DateTime.Parse(dt1n.Rows[i]["RegisterDate"].ToString());
                        _License.RegisterDate = dt4.ToString("dd/MM/yyyy");

                        if (_License.LastModifiedBy == null)
                        {
                            _License.LastModifiedBy = "";
                        }


                        _License.LastModifiedBy = dt1n.Rows[i]["LastModifiedBy"].ToString();

                        // An empty LastModifiedDate, including a database NULL, which ToString
                        // turns into "", is passed on as ""; otherwise it is shown with a 12-hour
                        // clock and AM/PM marker.
                        if (Convert.ToString(dt1n.Rows[i]["LastModifiedDate"].ToString()) == "")
                        {
                            _License.LastModifiedDate = "";
                        }
                        else
                        {
                            dt = DateTime.Parse(dt1n.Rows[i]["LastModifiedDate"].ToString());
                            _License.LastModifiedDate = dt.ToString("dd/MM/yyyy hh:mm tt");
                        }

                        _License.LastModifiedRemarks = dt1n.Rows[i]["LastModifiedRemarks"].ToString();


                        // DueDate is computed by the DueDate procedure from the raw EndDate, one
                        // round trip per row; rows with no end date get 0. A null scalar converts
                        // to 0 as well.
                        if (_License.EndDate != "-")
                        {
                            DateTime endDate = DateTime.Parse(dt1n.Rows[i]["EndDate"].ToString());
                            cmd = new MySqlCommand("DueDate", con);
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;
                            cmd.Parameters.Add(new MySqlParameter("EndDate", endDate));
                            con.Open();
                            object val = cmd.ExecuteScalar();
                            _License.DueDate = Convert.ToInt32(val);
                            con.Close();

                        }
                        else
                        {
                            _License.DueDate = 0;
                        }

                        _License.IsRenewalApplied = dt1n.Rows[i]["IsRenewalApplied"].ToString();

                        _List.Add(_License);

                    }

                    // Any exception inside this branch is swallowed by the outer catch, so a bad
                    // row returns only the rows built before it, with the connection possibly left
                    // open.
                    con.Close();

                }
                else if (q.AdminPriority == "0")
                {
                    // AdminPriority "0" reads all of LicenseDetails with no filter; the per-row
                    // mapping below repeats the "1" branch field for field, so a change to one
                    // mapping has to be made in both.
                    con.Open();

                    DateTime dt1, dt2, dt3, dt4, dt;

                    DataTable dt1n = new DataTable();

                    MySqlCommand cmd = new MySqlCommand("Select * from LicenseDetails", con);
                    MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                    DataSet ds1 = new DataSet();
                    adp.Fill(ds1, "LicenseDetails");
                    dt1n = ds1.Tables[0];
                    con.Close();

                    for (int i = 0; i < dt1n.Rows.Count; i++)
                    {
                        LicenseModel _License = new LicenseModel();
                        _License.Sno = i + 1;
                        _License.LicenceId = dt1n.Rows[i]["Sno"].ToString();
                        _License.Type = dt1n.Rows[i]["Type"].ToString();
                        _License.Responsible1 = dt1n.Rows[i]["ResponsiblePerson1"].ToString();
                        _License.Responsible2 = dt1n.Rows[i]["ResponsiblePerson2"].ToString();
                        _License.LicenceName = dt1n.Rows[i]["LicenceName"].ToString();
                        _License.Department = dt1n.Rows[i]["Department"].ToString();

                        // Same "-" sentinel handling and dd/MM/yyyy reformatting as in the
                        // filtered branch.
                        if (dt1n.Rows[i]["StartDate"].ToString() != "-")
                        {
                            dt1 = DateTime.Parse(dt1n.Rows[i]["StartDate"].ToString());
                            _License.StartDate = dt1.ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            _License.StartDate = "-";
                        }

                        if (dt1n.Rows[i]["EndDate"].ToString() != "-")
                        {
                            dt2 = DateTime.Parse(dt1n.Rows[i]["EndDate"].ToString());
                            _License.EndDate = dt2.ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            _License.EndDate = "-";
                        }

                        if (dt1n.Rows[i]["AlertDate"].ToString() != "-")
                        {
                            dt3 = DateTime.Parse(dt1n.Rows[i]["AlertDate"].ToString());
                            _License.AlertDate = dt3.ToString("dd/MM/yyyy");
                        }
                        else
                            _License.AlertDate = "-";

                        _License.AlertDays = dt1n.Rows[i]["AlertDays"].ToString();
                        _License.IssuingAuthority = dt1n.Rows[i]["IssuingAuthority"].ToString();
                        _License.Category = dt1n.Rows[i]["Category"].ToString();
                        _License.LicenceNo = dt1n.Rows[i]["LicenseNo"].ToString();
                        _License.RegisterBy = dt1n.Rows[i]["RegisterBy"].ToString();


                        // As above, RegisterDate is parsed unconditionally and must always hold a
                        // valid date.
                        dt4 = DateTime.Parse(dt1n.Rows[i]["RegisterDate"].ToString());
                        _License.RegisterDate = dt4.ToString("dd/MM/yyyy");

                        if (_License.LastModifiedBy == null)
                        {
                            _License.LastModifiedBy = "";
                        }


                        _License.LastModifiedBy = dt1n.Rows[i]["LastModifiedBy"].ToString();

                        // Empty or NULL LastModifiedDate stays empty; other values are shown as
                        // day/month/year with 12-hour time.
                        if (Convert.ToString(dt1n.Rows[i]["LastModifiedDate"].ToString()) == "")
                        {
                            _License.LastModifiedDate = "";
                        }
                        else
                        {
                            dt = DateTime.Parse(dt1n.Rows[i]["LastModifiedDate"].ToString());
                            _License.LastModifiedDate = dt.ToString("dd/MM/yyyy hh:mm tt");
                        }

                        _License.LastModifiedRemarks = dt1n.Rows[i]["LastModifiedRemarks"].ToString();


                        // Per-row call to the DueDate procedure for rows with a real end date; the
                        // scalar result is converted to an integer count.
                        if (_License.EndDate != "-")
                        {
                            DateTime endDate = DateTime.Parse(dt1n.Rows[i]["EndDate"].ToString());
                            cmd = new MySqlCommand("DueDate", con);
                            cmd.CommandType = System.Data.CommandType.StoredProcedure;
                            cmd.Parameters.Add(new MySqlParameter("EndDate", endDate));
                            con.Open();
                            object val = cmd.ExecuteScalar();
                            _License.DueDate = Convert.ToInt32(val);
                            con.Close();

                        }
                        else
                        {
                            _License.DueDate = 0;
                        }

                        _License.IsRenewalApplied = dt1n.Rows[i]["IsRenewalApplied"].ToString();

                        _List.Add(_License);

                    }

                    // Returns to the caller through the shared return below; this branch also
                    // relies on the outer catch for failures.
                    con.Close();
                }


            }
            catch (Exception ex)
            {
                
            }

            return _List;

        }

        //Upload the File


        [HttpPost]
        [Route("api/License/import")]
        [ActionName("CurrentMonth")]

        public async Task<List<LicenseModel>> import()
        {
            // Saves each uploaded file under ~/LicenseUpload/ and records it against an existing
            // license through InsertLicensePath; the list returned is always empty because nothing
            // is added to it.
            List<LicenseModel> list = new List<LicenseModel>();

            var httpContext = HttpContext.Current;
            // License id, department and name arrive as request headers; if LicenseId, Department
            // or LicenseName is missing, the ToString calls below throw after the file has already
            // been saved, and nothing here catches that.
            var LicenseId = HttpContext.Current.Request.Headers.Get("LicenseId");
            var Department = HttpContext.Current.Request.Headers.Get("Department");
            var LicenseName = HttpContext.Current.Request.Headers.Get("LicenseName");
            var LicensePath = HttpContext.Current.Request.Headers.Get("LicensePath");


            if (httpContext.Request.Files.Count > 0)
            {
                for (int i = 0; i < httpContext.Request.Files.Count; i++)
                {
                    HttpPostedFile httpPostedFile = httpContext.Request.Files[i];
                    if (httpPostedFile != null)
                    {
                        // Only the last segment of the client-supplied name is kept, and all
                        // licenses share one folder, so files with the same name from different
                        // licenses land on the same path.
                        var postedFile = System.IO.Path.GetFileName(httpContext.Request.Files[i].FileName);


                        string root = HttpContext.Current.Server.MapPath("~/LicenseUpload/");

                       

                        System.IO.Directory.CreateDirectory(root);

                        var path = System.IO.Path.Combine(root, postedFile);


                        httpPostedFile.SaveAs(path);

                        MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
                        MySqlCommand cmd = new MySqlCommand("InsertLicensePath", con);


                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        // One path row per file, stored by bare file name and flagged isRenewal
                        // '0' so that DownloadUploadedFiles lists it.
                        cmd.Parameters.Add(new MySqlParameter("LicenseID", LicenseId.ToString()));
                        cmd.Parameters.Add(new MySqlParameter("Department", Department.ToString()));
                        cmd.Parameters.Add(new MySqlParameter("LicenseName", LicenseName.ToString()));
                        cmd.Parameters.Add(new MySqlParameter("LicensePath", postedFile.ToString()));
                        cmd.Parameters.Add(new MySqlParameter("isRenewal", '0'));
                        con.Open();
                        int iSuccess = cmd.ExecuteNonQuery();
                        con.Close();

                       


                    }


                }

            }
            return list; 
        }


        //Download the Uploaded File

        [HttpPost]

        [Route("api/License/DownloadUploadedFiles")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> DownloadUploadedFiles(LicenseModel lic)
        {
            // Lists the non-renewal file records for one license, matched by its trimmed name, so
            // the client can build download links; the stored Path column comes back in
            // LicencePath.
            List<LicenseModel> _licenseModel = new List<LicenseModel>();
            try
            {
                MySqlConnection LicenseConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
                LicenseConnection.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from LicensePath where LicenseName=@licenseName and isRenewal='0'", LicenseConnection);
                // Trim removes leading and trailing spaces before matching; a null LicenceName
                // throws here and the catch returns an empty list.
                cmd.Parameters.AddWithValue("@licenseName", lic.LicenceName.Trim());
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt = ds.Tables[0];

                // Each LicensePath row becomes one model, so a license with several uploaded files
                // returns several entries with the same id and name.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel _license = new LicenseModel();
                    _license.LicenceId = dt.Rows[i]["LicenseID"].ToString();
                    _license.Department = dt.Rows[i]["Department"].ToString();
                    _license.LicenceName = dt.Rows[i]["LicenseName"].ToString();
                    _license.LicencePath = dt.Rows[i]["Path"].ToString();
                    _licenseModel.Add(_license);

                }

                LicenseConnection.Close();
            }
            catch (Exception ex)
            {
                
            }


            return _licenseModel;
        }
    }
}
