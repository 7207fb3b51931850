/*
 * Serves HTTP endpoints for two areas: a feedback user table (per-department status counts,
 * password update, name lookup by employee number) and outpatient follow-up records, where
 * uploaded files are saved to disk per encounter and recorded in database rows. The follow-up flow
 * the code supports runs like this. Get_Patient_Details_OP_Followup lists encounters whose
 * OP_Folowup flag is '0'. The import_* endpoints write posted files under a folder named by the
 * EncounterNo header. Save_File_Path_for_Uploads inserts the summary row and sets the flag to '1'.
 * The Save_File_Path_for_Files_Uploads_* endpoints add one row per file, tagged with a location.
 * Get_Uploaded_Reports_Details and Get_Patient_Details_OP_Followup_Files read these back. Each
 * database method builds its own MySqlConnection from CommonClass.getconnection, so no state is
 * shared between calls.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.IO;
using System.Net.Http.Headers;
using System.Dynamic;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns one FeedbackModel per Department found in userdetails_feedback. Each one carries
        /// the total row count and the counts for Status '0' and Status '1'.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Safety_Culture_Survey_Feedback_Count_Details")]
        [ActionName("CurrentMonth")]

        public List<FeedbackModel> Get_Safety_Culture_Survey_Feedback_Count_Details()
        {
            // Returned as-is from the end of the method, so an exception during the query or the
            // loop yields an empty or partly filled list rather than an error response.
            List<FeedbackModel> lstProtoType = new List<FeedbackModel>();


            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server = 10.10.1.16; user id = root;database = hospital_survey"));

            try
            {
                con.Open();

                System.Data.DataTable dt4 = new System.Data.DataTable();
                // COUNT('x') counts every row because the literal is never NULL. Each CASE yields
                // NULL for rows that do not match, and COUNT skips NULLs. Example: a department
                // with statuses 0, 1, 1 gives Total Employees 3, Not Aggreed 1, Feedback Given 2.
                // A row with any other status adds only to the total.
                MySqlCommand cmd4 = new MySqlCommand("Select Department,COUNT('x') as 'Total Employees',COUNT(case when Status = '0' then 'x' else NULL end) as 'Not Aggreed', COUNT(case when Status = '1' then 'x' else NULL end) as 'Feedback Given' from userdetails_feedback group by Department", con);
                MySqlDataAdapter sda7 = new MySqlDataAdapter(cmd4);
                DataSet ds4 = new DataSet();
                // Fill opens and closes the connection itself when it is closed; here it is
                // already open, so it stays open until the Close below.
                sda7.Fill(ds4, "UserDetails_Safety_Culture_Survey");
                dt4 = ds4.Tables[0];
                con.Close();

                for (int i = 0; i < dt4.Rows.Count; i++)
                {
                    FeedbackModel lic = new FeedbackModel();
                    // SNo is a 1-based running number in the order the rows came back, not a
                    // database key.
                    lic.SNo = i + 1;
                    lic.Department = dt4.Rows[i]["Department"].ToString();
                    lic.Total_Employees = dt4.Rows[i]["Total Employees"].ToString();
                    lic.Not_Aggreed = dt4.Rows[i]["Not Aggreed"].ToString();
                    // The Aggreed property is filled from the column aliased 'Feedback Given',
                    // that is, the Status '1' count.
                    lic.Aggreed = dt4.Rows[i]["Feedback Given"].ToString();
                    con.Close();
                    lstProtoType.Add(lic);
                }
                con.Close();
            }
            catch (Exception exp)
            {

            }
            return lstProtoType;
        }

        /// <summary>
        /// Sets Password for the row whose username equals lic.UserName and echoes the same model
        /// back with a status and message.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_Feedback")]
        [ActionName("CurrentMonth")]

        public HelpDeskModel ChangePasswordDetails_for_Feedback(HelpDeskModel lic)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"Server=10.10.1.16;user id=root;database=hospital_survey"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_feedback set Password=@Password where username=@UserName", con);
                cmd.Parameters.AddWithValue("@Password", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                con.Open();
                // The affected-row count in i is not inspected. ReturnStatus 1 and the success
                // message are set even when no username matched and zero rows changed.
                int i = cmd.ExecuteNonQuery();

                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                con.Close();
            }
            catch (Exception)
            {
            }
            // When the open or update throws, the catch leaves ReturnStatus and ReturnMessage as
            // the caller sent them.
            return lic;
        }

        /// <summary>
        /// Looks up an employee name for the value passed in job.UserName, which the query compares
        /// against the empno column, not username.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_for_Feedback")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name(LicenseModel job)
        {
            MySqlDataReader sdr1;
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server = 10.10.1.16; user id = root;database = hospital_survey"));
            // The catch below handles System.Data.SqlClient.SqlException only. MySqlException does
            // not derive from it, so a MySQL failure here leaves this method as an exception.
            try
            {
                con.Open();

                MySqlCommand cmd5 = new MySqlCommand("Select * from userdetails_feedback where empno=@EmpNo", con);
                cmd5.Parameters.AddWithValue("@EmpNo", job.UserName);
                sdr1 = cmd5.ExecuteReader();

                // If several rows share the empno, the last one read sets EmpName. If none match,
                // EmpName keeps whatever value the request carried.
                while (sdr1.Read())
                {
                    job.EmpName = sdr1["empname"].ToString();
                }
                con.Close();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }
            // The reader is not closed explicitly; con.Close above ends it along with the
            // connection.
            return job;
        }

        /// <summary>
        /// Saves every file of a multipart POST under ~/Followup_Files/{EncounterNo}/ and returns
        /// one LicenseModel per saved file. The method is async but awaits nothing, so it runs
        /// synchronously.
        /// </summary>
        [HttpPost]
        [Route("api/License/import_temporarily_New")]
        [ActionName("CurrentMonth")]
        public async Task<List<LicenseModel>> import_temporarily_New()
        {

            List<LicenseModel> lstEmpCounts = new List<LicenseModel>();

            // Reads files through the ASP.NET HttpContext rather than Web API's multipart reader,
            // so the request body is parsed by System.Web.
            var httpRequest = HttpContext.Current;

            // The EncounterNo request header names the subfolder and is echoed back in UserName
            // and TempPath. Every file in the request goes to the same encounter.
            string EncounterNo = System.Web.HttpContext.Current.Request.Headers.Get("EncounterNo");

            if (httpRequest.Request.Files.Count > 0)
            {
                
                for (int i = 0; i < httpRequest.Request.Files.Count; i++)
                {
                    var postedFile = httpRequest.Request.Files[i];
                    
                    // Entries that come back null are skipped, so the returned list can be shorter
                    // than Files.Count.
                    if (postedFile != null)
                    {
                        LicenseModel GetAll = new LicenseModel();

                        // GetFileName keeps only the last path segment of the client-supplied
                        // name. Example: "C:\scans\report.pdf" becomes "report.pdf".
                        var httpPostedFile = Path.GetFileName(httpRequest.Request.Files[i].FileName);
                        string root = System.Web.HttpContext.Current.Server.MapPath("~/Followup_Files/" + EncounterNo + "/");
                        // CreateDirectory does nothing when the folder already exists, so repeated
                        // uploads for one encounter share it.
                        Directory.CreateDirectory(root);
                        var filePath = Path.Combine(root, httpPostedFile);

                        // A file with the same name already in the folder is overwritten by
                        // SaveAs.
                        postedFile.SaveAs(filePath);

                        GetAll.TempPath_FileName = httpPostedFile;
                        GetAll.UserName = EncounterNo;
                        // The path is relative to the Followup_Files folder. Example: EncounterNo
                        // E10 and report.pdf give "E10/report.pdf".
                        GetAll.TempPath = EncounterNo + "/" + httpPostedFile;
                    
                        lstEmpCounts.Add(GetAll);
                    }
                }
            }

            return lstEmpCounts;
        }

        /// <summary>
        /// Lists the summary rows from Save_File_Path_for_Uploads whose Uploaded_Date falls in the
        /// requested range, one per encounter, with dates reformatted for display.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Uploaded_Reports_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Uploaded_Reports_Details(QMSModel q)
        {
            List<QMSModel> lstProtoType = new List<QMSModel>();

            DateTime dt1;
            DateTime dt2;

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server = 10.10.1.16; user id = root;database = qms"));

            try
            {
                con.Open();

                System.Data.DataTable dt4 = new System.Data.DataTable();
                // Date() drops the time part, so ToDate includes that whole day. GROUP BY
                // EncounterNo with SELECT * returns one row per encounter. With MySQL's
                // ONLY_FULL_GROUP_BY mode off, the other columns come from an indeterminate row of
                // each group.
                MySqlCommand cmd4 = new MySqlCommand("Select * from doctors_op_followup_files_uploaded_details where Date(Uploaded_Date) between @FromDate and @ToDate group by EncounterNo", con);
                cmd4.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd4.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter sda7 = new MySqlDataAdapter(cmd4);
                DataSet ds4 = new DataSet();
                sda7.Fill(ds4, "doctors_op_followup_files_uploaded_details");
                dt4 = ds4.Tables[0];
                con.Close();

                for (int i = 0; i < dt4.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    lic.SNo = i + 1;

                    lic.UHID = dt4.Rows[i]["UHID"].ToString(); ;
                    lic.PatientName = dt4.Rows[i]["PatientName"].ToString();
                    lic.DoctorName = dt4.Rows[i]["DoctorName"].ToString();
                    lic.Department = dt4.Rows[i]["Department"].ToString();
                    lic.EncounterNo = dt4.Rows[i]["EncounterNo"].ToString();
                    lic.Admission = dt4.Rows[i]["Admission"].ToString();
                    // BillDate is read from the Bill_Date column that Save_File_Path_for_Uploads
                    // fills from the Bill_Date property.
                    lic.BillDate =  dt4.Rows[i]["Bill_Date"].ToString(); ;
                    lic.Procedure = dt4.Rows[i]["Procedures"].ToString();
                    lic.Admission_Remarks = dt4.Rows[i]["Admission_Remarks"].ToString();

                    // Admission_Date is parsed and shown as dd-MM-yyyy only when Admission is
                    // exactly "Yes", and is "-" for "No". Any other value, including a different
                    // case, leaves it unset.
                    if(lic.Admission == "Yes")
                    {
                        // DateTime.Parse uses the server's current culture. A value it cannot
                        // parse throws, the catch ends the loop, and only the rows added so far
                        // are returned.
                        dt1 = DateTime.Parse(dt4.Rows[i]["Admission_Date"].ToString());
                        
                        lic.Admission_Date = dt1.ToString("dd-MM-yyyy");
                    }else if(lic.Admission == "No")
                    {
                        lic.Admission_Date = "-";
                    }

                    lic.Radiology = dt4.Rows[i]["Radiology"].ToString();
                    lic.Lab = dt4.Rows[i]["Lab"].ToString();
                    lic.Pharmacy = dt4.Rows[i]["Pharmacy"].ToString();

                    lic.Admission = dt4.Rows[i]["Admission"].ToString();
                    lic.Radiology = dt4.Rows[i]["Radiology"].ToString();
                    lic.Lab = dt4.Rows[i]["Lab"].ToString();
                    lic.Pharmacy = dt4.Rows[i]["Pharmacy"].ToString();
                    lic.Procedure = dt4.Rows[i]["Procedures"].ToString();
                    lic.Uploaded_By = dt4.Rows[i]["Uploaded_By"].ToString();
                    lic.Cross_Referral = dt4.Rows[i]["Cross_Referral"].ToString();


                    // Uploaded_Date is set by the database at insert time and is shown with a
                    // 24-hour clock to the minute.
                    dt2 = DateTime.Parse(dt4.Rows[i]["Uploaded_Date"].ToString());

                    lic.Uploaded_Date = dt2.ToString("dd-MM-yyyy HH:mm");
                    lic.FileName = dt4.Rows[i]["FileName"].ToString();
                    lic.FileName2 = dt4.Rows[i]["FileName2"].ToString();
                    con.Close();
                    lstProtoType.Add(lic);
                }
                con.Close();
            }
            catch (Exception exp)
            {

            }
            return lstProtoType;
        }

        /// <summary>
        /// Lists the day's outpatient encounters for one doctor and department that have not yet
        /// been followed up, in Time then TokenNo order.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_OP_Followup")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_OP_Followup(QMSModel q)
        {
            List<QMSModel> lstProtoType = new List<QMSModel>();
            try
            {
                MySqlConnection con5 = new MySqlConnection(CommonClass.getconnection(@"server = 10.10.1.16; user id = root;database = qms"));

                // The subquery keeps only encounters that appear in out_patient_visit with a visit
                // type other than 'SERVICES' on the same day. The '%d-%M-%Y' format expects a full
                // month name in `DATE - TIME`, and the result is rendered as yyyy-mm-dd. So
                // FromDate must be a yyyy-MM-dd string to match both this and CURRENTDATE.
                // OP_Folowup='0' drops encounters that Save_File_Path_for_Uploads has already
                // flagged.
                MySqlCommand cmd5 = new MySqlCommand("SELECT * from his_revenue_daily_revenue_op_report where DOCTOR=@DoctorName and Department=@Department and OP_Folowup='0' and CURRENTDATE=@FromDate  and `ENCOUNTER NO` in (SELECT `ENCOUNTER NO` FROM qms.out_patient_visit where `VISIT TYPE BY DEPARTMENT`!='SERVICES' and DATE_FORMAT(STR_TO_DATE(`DATE - TIME`,'%d-%M-%Y'),'%Y-%m-%d')=@FromDate) order by Time,TokenNo", con5);
                cmd5.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                // Trim removes stray spaces sent by the client. A null Department throws here, the
                // catch runs, and an empty list is returned.
                cmd5.Parameters.AddWithValue("@Department", q.Department.Trim());
                cmd5.Parameters.AddWithValue("@FromDate", q.FromDate);

                DataTable dtProtoType4;
                DataSet dtProtoType3;

                MySqlDataAdapter adapterPrototype = new MySqlDataAdapter(cmd5);
                con5.Open();
                adapterPrototype = new MySqlDataAdapter(cmd5);

                dtProtoType4 = new DataTable();
                dtProtoType3 = new DataSet();

                // The connection was opened just before, so Fill leaves it open and the Close
                // below is what releases it.
                adapterPrototype.Fill(dtProtoType3, "patientdetails_qms");
                dtProtoType4 = dtProtoType3.Tables[0];

                con5.Close();
                for (int i = 0; i < dtProtoType4.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    lic.SNo = i + 1;

                    lic.id = dtProtoType4.Rows[i]["id"].ToString();
                    lic.UHID = dtProtoType4.Rows[i]["UHID"].ToString();
                    lic.PatientName = dtProtoType4.Rows[i]["PATIENT NAME"].ToString();
                    lic.DoctorName = dtProtoType4.Rows[i]["DOCTOR"].ToString();
                    lic.Department = dtProtoType4.Rows[i]["DEPARTMENT"].ToString();
                    lic.Status = dtProtoType4.Rows[i]["STATUS"].ToString();
                    lic.EncounterNo = dtProtoType4.Rows[i]["ENCOUNTER NO"].ToString();
                    lic.AppointmentDateTime = dtProtoType4.Rows[i]["APPOINTMENTTIME"].ToString();
                    lic.BILL_DATE = dtProtoType4.Rows[i]["BILL DATE"].ToString();
                    lic.BILL_TIME = dtProtoType4.Rows[i]["BILL TIME"].ToString();
                    lic.TokenNo = dtProtoType4.Rows[i]["TOKENNO"].ToString();

                    lstProtoType.Add(lic);
                }

                con5.Close();

            }
            catch (Exception exp)
            {

            }
            return lstProtoType;
        }

        /// <summary>
        /// Returns the domain_details rows whose Status is exactly 'Active', oldest DATE first.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Domain_Details_By_Active")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Get_Domain_Details_By_Active()
        {
            List<LicenseModel> lstProtoType = new List<LicenseModel>();

            try
            {
                System.Data.DataTable UsageReports = new System.Data.DataTable();
                MySqlConnection con2 = new MySqlConnection(CommonClass.getconnection(@"server = 10.10.1.72; user id = root;database = helpdesk_it"));
                con2.Open();

                // DATE is stored as dd-mm-yyyy text, so it is converted before sorting. Sorting
                // the raw text would put day 02 of a later month ahead of day 10 of an earlier
                // one. Values STR_TO_DATE cannot parse become NULL, which MySQL sorts first in
                // ascending order.
                MySqlCommand cmd2 = new MySqlCommand("Select * from domain_details where Status='Active' order by  DATE_FORMAT(STR_TO_DATE(`DATE`,'%d-%m-%Y'),'%Y-%m-%d')", con2);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd2);
                DataSet ds = new DataSet();
                sda.Fill(ds, "type_license");
                UsageReports = ds.Tables[0];

                for (int i = 0; i < UsageReports.Rows.Count; i++)
                {
                    LicenseModel l = new LicenseModel();

                    // Sno is a 1-based position in the sorted result.
                    l.Sno = i + 1;
                    l.Name = UsageReports.Rows[i]["Name"].ToString();
                    l.Domain = UsageReports.Rows[i]["Domain"].ToString();
                    l.Date = UsageReports.Rows[i]["Date"].ToString();
                    l.Registrar = UsageReports.Rows[i]["Registrar"].ToString();
                    l.Status = UsageReports.Rows[i]["Status"].ToString();

                    lstProtoType.Add(l);
                }
                con2.Close();
            }
            catch (Exception ex)
            {

            }
            return lstProtoType;
        }

        /// <summary>
        /// Same query and mapping as Get_Domain_Details_By_Active, but for rows whose Status is
        /// exactly 'Deleted - Redeemable'.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Domain_Details_By_InActive")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Get_Domain_Details_By_InActive()
        {
            List<LicenseModel> lstProtoType = new List<LicenseModel>();

            try
            {
                System.Data.DataTable UsageReports = new System.Data.DataTable();
                MySqlConnection con2 = new MySqlConnection(CommonClass.getconnection(@"server = 10.10.1.72; user id = root;database = helpdesk_it"));
                con2.Open();

                MySqlCommand cmd2 = new MySqlCommand("Select * from domain_details where Status='Deleted - Redeemable' order by  DATE_FORMAT(STR_TO_DATE(`DATE`,'%d-%m-%Y'),'%Y-%m-%d')", con2);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd2);
                DataSet ds = new DataSet();
                sda.Fill(ds, "type_license");
                UsageReports = ds.Tables[0];

                for (int i = 0; i < UsageReports.Rows.Count; i++)
                {
                    LicenseModel l = new LicenseModel();

                    l.Sno = i + 1;
                    l.Name = UsageReports.Rows[i]["Name"].ToString();
                    l.Domain = UsageReports.Rows[i]["Domain"].ToString();
                    l.Date = UsageReports.Rows[i]["Date"].ToString();
                    l.Registrar = UsageReports.Rows[i]["Registrar"].ToString();
                    l.Status = UsageReports.Rows[i]["Status"].ToString();

                    lstProtoType.Add(l);
                }
                con2.Close();
            }
            catch (Exception ex)
            {

            }
            return lstProtoType;
        }


        /// <summary>
        /// Same flow as import_temporarily_New, but files go under
        /// ~/Radiology_Followup_Files/{EncounterNo}/. The names are returned in the _Radiology
        /// properties, so the client can tell which folder each path belongs to.
        /// </summary>
        [HttpPost]
        [Route("api/License/import_Radiology_Files")]
        [ActionName("CurrentMonth")]
        public async Task<List<LicenseModel>> import_Radiology_Files()
        {

            List<LicenseModel> lstEmpCounts = new List<LicenseModel>();

            var httpRequest = HttpContext.Current;

            string EncounterNo = System.Web.HttpContext.Current.Request.Headers.Get("EncounterNo");

            if (httpRequest.Request.Files.Count > 0)
            {
                for (int i = 0; i < httpRequest.Request.Files.Count; i++)
                {
                    var postedFile = httpRequest.Request.Files[i];

                    if (postedFile != null)
                    {
                        LicenseModel GetAll = new LicenseModel();

                        var httpPostedFile = Path.GetFileName(httpRequest.Request.Files[i].FileName);
                        string root = System.Web.HttpContext.Current.Server.MapPath("~/Radiology_Followup_Files/" + EncounterNo + "/");
                        Directory.CreateDirectory(root);
                        var filePath = Path.Combine(root, httpPostedFile);

                        postedFile.SaveAs(filePath);

                        GetAll.TempPath_FileName_Radiology = httpPostedFile;
                        GetAll.UserName = EncounterNo;
                        // As with the other import endpoints, the path is relative to the
                        // Radiology_Followup_Files folder.
                        GetAll.TempPath_Radiology = EncounterNo + "/" + httpPostedFile;
                        lstEmpCounts.Add(GetAll);
                    }
                }
            }

            return lstEmpCounts;
        }

        /// <summary>
        /// Same flow as import_temporarily_New, but files go under
        /// ~/Lab_Followup_Files/{EncounterNo}/ and the names are returned in the _Lab properties.
        /// </summary>
        [HttpPost]
        [Route("api/License/import_Lab_Files")]
        [ActionName("CurrentMonth")]
        public async Task<List<LicenseModel>> import_Lab_Files()
        {

            List<LicenseModel> lstEmpCounts = new List<LicenseModel>();

            var httpRequest = HttpContext.Current;

            string EncounterNo = System.Web.HttpContext.Current.Request.Headers.Get("EncounterNo");

            if (httpRequest.Request.Files.Count > 0)
            {
                for (int i = 0; i < httpRequest.Request.Files.Count; i++)
                {
                    var postedFile = httpRequest.Request.Files[i];

                    if (postedFile != null)
                    {
                        LicenseModel GetAll = new LicenseModel();

                        var httpPostedFile = Path.GetFileName(httpRequest.Request.Files[i].FileName);
                        string root = System.Web.HttpContext.Current.Server.MapPath("~/Lab_Followup_Files/" + EncounterNo + "/");
                        Directory.CreateDirectory(root);
                        var filePath = Path.Combine(root, httpPostedFile);

                        postedFile.SaveAs(filePath);

                        GetAll.TempPath_FileName_Lab = httpPostedFile;
                        GetAll.UserName = EncounterNo;
                        GetAll.TempPath_Lab = EncounterNo + "/" + httpPostedFile;
                        lstEmpCounts.Add(GetAll);
                    }
                }
            }

            return lstEmpCounts;
        }

        /// <summary>
        /// Same flow as import_temporarily_New, but files go under
        /// ~/Pharmacy_Followup_Files/{EncounterNo}/ and the names are returned in the _Pharmacy
        /// properties.
        /// </summary>
        [HttpPost]
        [Route("api/License/import_Pharmacy_Files")]
        [ActionName("CurrentMonth")]
        public async Task<List<LicenseModel>> import_Pharmacy_Files()
        {

            List<LicenseModel> lstEmpCounts = new List<LicenseModel>();

            var httpRequest = HttpContext.Current;

            string EncounterNo = System.Web.HttpContext.Current.Request.Headers.Get("EncounterNo");

            if (httpRequest.Request.Files.Count > 0)
            {
                for (int i = 0; i < httpRequest.Request.Files.Count; i++)
                {
                    var postedFile = httpRequest.Request.Files[i];

                    if (postedFile != null)
                    {
                        LicenseModel GetAll = new LicenseModel();

                        var httpPostedFile = Path.GetFileName(httpRequest.Request.Files[i].FileName);
                        string root = System.Web.HttpContext.Current.Server.MapPath("~/Pharmacy_Followup_Files/" + EncounterNo + "/");
                        Directory.CreateDirectory(root);
                        var filePath = Path.Combine(root, httpPostedFile);

                        postedFile.SaveAs(filePath);

                        GetAll.TempPath_FileName_Pharmacy = httpPostedFile;
                        GetAll.UserName = EncounterNo;
                        GetAll.TempPath_Pharmacy = EncounterNo + "/" + httpPostedFile;
                        lstEmpCounts.Add(GetAll);
                    }
                }
            }

            return lstEmpCounts;
        }

        /// <summary>
        /// Records the follow-up summary for one encounter, then marks that encounter as done. That
        /// mark is what removes it from Get_Patient_Details_OP_Followup.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_File_Path_for_Uploads")]
        [ActionName("CurrentMonth")]

        public QMSModel Save_File_Path_for_Uploads(QMSModel lic)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server = 10.10.1.72; user id = root;database = qms"));
                // Uploaded_Date is taken from the database clock by current_timestamp(), not from
                // the client, so Get_Uploaded_Reports_Details filters on server time.
                MySqlCommand cmd = new MySqlCommand("Insert into Doctors_OP_Followup_Files_Uploaded_Details (UHID,PatientName,"+
                    "DoctorName,Department,EncounterNo,Admission,Admission_Date,Admission_Remarks,Radiology,Lab,Pharmacy,Uploaded_By,Cross_Referral,Cross_Referral2,FileName,Procedures,"+
                    "FileName2,Bill_Date,Uploaded_Date) values (@UHID,@PatientName,@DoctorName,@Department,@EncounterNo,@Admission,@Admission_Date,"+
                    "@Admission_Remarks,@Radiology,@Lab,@Pharmacy,@Uploaded_By,@Cross_Referral,@Cross_Referral2,@FileName,@Procedures,@FileName2,@Bill_Date,(Select current_timestamp()))", con);
                cmd.Parameters.AddWithValue("@UHID", lic.UHID);
                cmd.Parameters.AddWithValue("@PatientName", lic.PatientName);
                cmd.Parameters.AddWithValue("@DoctorName", lic.DoctorName);
                cmd.Parameters.AddWithValue("@Department", lic.Department);
                cmd.Parameters.AddWithValue("@EncounterNo", lic.EncounterNo);
                cmd.Parameters.AddWithValue("@Admission", lic.Admission);
                cmd.Parameters.AddWithValue("@Admission_Date", lic.Admission_Date);
                cmd.Parameters.AddWithValue("@Admission_Remarks", lic.Admission_Remarks);
                cmd.Parameters.AddWithValue("@Radiology", lic.Radiology);
                cmd.Parameters.AddWithValue("@Lab", lic.Lab);
                cmd.Parameters.AddWithValue("@Pharmacy", lic.Pharmacy);
                cmd.Parameters.AddWithValue("@Uploaded_By", lic.Uploaded_By);
                cmd.Parameters.AddWithValue("@Cross_Referral", lic.Cross_Referral);
                // The Cross_Referral2 column is filled from the Cross_Referral1 property; the
                // names differ by design of the model.
                cmd.Parameters.AddWithValue("@Cross_Referral2", lic.Cross_Referral1);
                cmd.Parameters.AddWithValue("@FileName", lic.FileName);
                cmd.Parameters.AddWithValue("@Procedures", lic.Procedure);
                cmd.Parameters.AddWithValue("@FileName2", lic.FileName2);
                cmd.Parameters.AddWithValue("@Bill_Date", lic.Bill_Date);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = 0;
                i = cmd.ExecuteNonQuery();
                // The insert and the update are separate commands with no transaction around them.
                // If the update throws, the summary row stays inserted, OP_Folowup stays '0', and
                // ReturnStatus is already 1.
                lic.ReturnStatus = 1;
                con.Close();

                // The same connection object is reopened for the second command after the Close
                // above.
                cmd = new MySqlCommand("Update qms.his_revenue_daily_revenue_op_report Set OP_Folowup='1' where `ENCOUNTER NO`=@EncounterNo", con);
                cmd.Parameters.AddWithValue("@EncounterNo", lic.EncounterNo);
                cmd.CommandType = CommandType.Text;
                con.Open();
                i = 0;
                // Every row with this encounter number in the revenue report gets OP_Folowup '1',
                // not just one row.
                i = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception)
            {
            }
            return lic;
        }

        /// <summary>
        /// Adds one per-file row with Location 'Admission'. The client calls it once per file,
        /// passing the EncounterNo and the FileName returned by an import endpoint.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_File_Path_for_Files_Uploads_Admission")]
        [ActionName("CurrentMonth")]

        public QMSModel Save_File_Path_for_Files_Uploads(QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"Server=10.10.1.16;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Insert into doctors_op_followup_files_uploaded_Files_Details (EncounterNo,Location,File_Name) values (@EncounterNo,'Admission',@FileName)", con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.Parameters.AddWithValue("@FileName", q.FileName);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = 0;
                i = cmd.ExecuteNonQuery();
                // ReturnStatus becomes 1 only after the insert returns. On any exception it keeps
                // the caller's value, which is the only failure signal.
                q.ReturnStatus = 1;
                
                con.Close();
            }
            catch (Exception)
            {
            }
            return q;
        }

        /// <summary>
        /// Same insert as Save_File_Path_for_Files_Uploads, but with Location 'Radiology'.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_File_Path_for_Files_Uploads_Radiology")]
        [ActionName("CurrentMonth")]

        public QMSModel Save_File_Path_for_Files_Uploads_Radiology(QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"Server=10.10.1.16;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Insert into doctors_op_followup_files_uploaded_Files_Details (EncounterNo,Location,File_Name) values (@EncounterNo,'Radiology',@FileName)", con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.Parameters.AddWithValue("@FileName", q.FileName);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = 0;
                i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                con.Close();
            }
            catch (Exception)
            {
            }
            return q;
        }

        /// <summary>
        /// Same insert as Save_File_Path_for_Files_Uploads, but with Location 'Lab'.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_File_Path_for_Files_Uploads_Lab")]
        [ActionName("CurrentMonth")]

        public QMSModel Save_File_Path_for_Files_Uploads_Lab(QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"Server=10.10.1.16;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Insert into doctors_op_followup_files_uploaded_Files_Details (EncounterNo,Location,File_Name) values (@EncounterNo,'Lab',@FileName)", con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.Parameters.AddWithValue("@FileName", q.FileName);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = 0;
                i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                con.Close();
            }
            catch (Exception)
            {
            }
            return q;
        }

        /// <summary>
        /// Same insert as Save_File_Path_for_Files_Uploads, but with Location 'Pharmacy'.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_File_Path_for_Files_Uploads_Pharmacy")]
        [ActionName("CurrentMonth")]

        public QMSModel Save_File_Path_for_Files_Uploads_Pharmacy(QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"Server=10.10.1.16;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Insert into doctors_op_followup_files_uploaded_Files_Details (EncounterNo,Location,File_Name) values (@EncounterNo,'Pharmacy',@FileName)", con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.Parameters.AddWithValue("@FileName", q.FileName);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = 0;
                i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                con.Close();
            }
            catch (Exception)
            {
            }
            return q;
        }

        /// <summary>
        /// Returns every per-file row stored for one encounter. Location holds the literal written
        /// by whichever Save_File_Path_for_Files_Uploads_* endpoint created the row.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_OP_Followup_Files")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_OP_Followup_Files(QMSModel q)
        {
            List<QMSModel> lstProtoType = new List<QMSModel>();
            try
            {
                MySqlConnection con5 = new MySqlConnection(CommonClass.getconnection(@"server = 10.10.1.16; user id = root;database = qms"));

                // There is no ORDER BY, so the row order, and therefore the SNo numbering, is
                // whatever MySQL returns.
                MySqlCommand cmd5 = new MySqlCommand("SELECT * FROM qms.doctors_op_followup_files_uploaded_files_details where EncounterNo=@EncounterNo", con5);
                cmd5.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);

                DataTable dtProtoType4;
                DataSet dtProtoType3;

                MySqlDataAdapter adapterPrototype = new MySqlDataAdapter(cmd5);
                con5.Open();
                adapterPrototype = new MySqlDataAdapter(cmd5);

                dtProtoType4 = new DataTable();
                dtProtoType3 = new DataSet();

                adapterPrototype.Fill(dtProtoType3, "doctors_op_followup_files_uploaded_files_details");
                dtProtoType4 = dtProtoType3.Tables[0];

                con5.Close();
                for (int i = 0; i < dtProtoType4.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    // SNo numbers the files from 1 within this encounter; id is the table's own
                    // row identifier.
                    lic.SNo = i + 1;

                    lic.id = dtProtoType4.Rows[i]["id"].ToString();
                    lic.EncounterNo = dtProtoType4.Rows[i]["EncounterNo"].ToString();
                    lic.Location = dtProtoType4.Rows[i]["Location"].ToString();
                    lic.FileName = dtProtoType4.Rows[i]["File_Name"].ToString();

                    lstProtoType.Add(lic);
                }

                con5.Close();

            }
            catch (Exception exp)
            {

            }
            // An exception at any step returns the rows collected so far, which is an empty list
            // if the query itself failed.
            return lstProtoType;
        }
 
    }
}
