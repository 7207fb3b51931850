/*
 * Web API actions that read and write sample-collection, container, login and report-delivery
 * records in MySQL databases and return them as models or lists. Each action opens its own
 * connection from a string passed through CommonClass.getconnection, binds request fields as text
 * parameters through AsSqlText, and closes the connection when done; no state is shared between
 * calls. Report actions turn each result row into a model with a 1-based serial number, while
 * login actions count matching users before loading their details. Most actions catch every
 * exception and return whatever the model or list held at that point, so callers get an empty or
 * partly filled result instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using OnlineModel;
using System.Web;
using System.Data.SqlClient;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Net.Http.Formatting;
using System.Web.Http.Cors;
using System.DirectoryServices;
using MySql.Data.MySqlClient;
using System.Data;
using System.Security.Authentication;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns one model per sample_collection_details row whose CT TIME date lies between
        /// FromDate and ToDate. Both ends are inclusive because Date() drops the time part, so a
        /// row at 23:50 on ToDate still matches. Every column is copied as text, and a database
        /// NULL becomes an empty string through ToString.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Sample_Collection_Details_for_Report")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Sample_Collection_Details_for_Report(QMSModel q)
        {
            List<QMSModel> lstQMS = new List<QMSModel>();
            // The connection is built outside the try, so an exception raised while building it
            // reaches the caller instead of the empty catch below.
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable DT = new DataTable();
                MySqlCommand command = new MySqlCommand("SELECT * FROM his_db.sample_collection_details where Date(`CT TIME`) between @FromDate and @ToDate ", con);
                // Both dates are bound as strings, not typed values; a null date from the request
                // is bound as an empty string by AsSqlText.
                command.Parameters.AddWithValue("@FromDate", AsSqlText(q.FromDate));
                command.Parameters.AddWithValue("@ToDate", AsSqlText(q.ToDate));
                MySqlDataAdapter da = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                // Fill loads the query result into a new table. ds.Tables[0] is that table because
                // the DataSet starts empty.
                da.Fill(ds, "sample_collection_details");
                DT = ds.Tables[0];
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    QMSModel job = new QMSModel();
                    // SNo is the 1-based position in the result order, so the third row gets 3; it
                    // is not a database key.
                    job.SNo = j + 1;
                    job.UHID = DT.Rows[j]["UHID"].ToString();
                    job.EncounterNo = DT.Rows[j]["ENCOUNTER"].ToString();
                    job.PatientName = DT.Rows[j]["PATIENT NAME"].ToString();
                    job.DoctorName = DT.Rows[j]["DOCTOR NAME"].ToString();
                    job.Department = DT.Rows[j]["DEPARTMENT"].ToString();
                    job.Service_Code = DT.Rows[j]["SERVICE CODE"].ToString();
                    job.Service_Group_Name = DT.Rows[j]["SERVICE GROUPNAME"].ToString();
                    job.Service_Name = DT.Rows[j]["SERVICE NAME"].ToString();
                    job.CT_Time = DT.Rows[j]["CT TIME"].ToString();
                    job.CT_Collected_By = DT.Rows[j]["COLLECTED BY"].ToString();
                    job.IT_Time = DT.Rows[j]["IT TIME"].ToString();
                    job.IT_Collected_By = DT.Rows[j]["IT COLLECTED BY"].ToString();
                    lstQMS.Add(job);
                }
                // Close runs only when no earlier step throws; an exception jumps straight to the
                // catch.
                con.Close();
            }
            catch (Exception Ex)
            {

            }
            // After an exception the list holds only the rows converted before the failure, which
            // may be none.
            return lstQMS;
        }

        /// <summary>
        /// Inserts one container-count row for a patient encounter and echoes the request model
        /// back, with ReturnStatus set to 1 once the insert has run.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_sample_collection_container_details")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_sample_collection_container_details(QMSModel q)
        {
            try
            {
                // Location comes from the HTTP request's Location header, not from the posted
                // model. When the header is absent, Get returns null and AsSqlText stores an empty
                // string.
                var LocFromHeader = System.Web.HttpContext.Current.Request.Headers.Get("Location");
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // ENTERED TIME is filled by the database's CURRENT_TIMESTAMP, not by the client.
                // The container report and count actions below filter and group on this column.
                MySqlCommand command = new MySqlCommand("insert into sample_collection_container_details" +
                    "(UHID,ENCOUNTER,`PATIENT NAME`,DOCTORNAME,DEPARTMENT,PLAIN,EDTA,FLUORIDE,CITRATE,ESR" +
                    ",`URINE C/S`,`URINE(R)`,AEROBIC,ANAEROBIC,`ENTERED BY`,`ENTERED TIME`,LOCATION) values " +
                    "(@UHID,@EncounterNo,@PatientName,@DoctorName,@Department,@PLAIN," +
                    "@EDTA,@FLUORIDE,@CITRATE,@ESR," +
                    "@URINE_C_S,@URINE_R,@AEROBIC,@ANAEROBIC," +
                    "@Entered_By,(SELECT CURRENT_TIMESTAMP),@Location)", con);
                command.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                command.Parameters.AddWithValue("@EncounterNo", AsSqlText(q.EncounterNo));
                command.Parameters.AddWithValue("@PatientName", AsSqlText(q.PatientName));
                command.Parameters.AddWithValue("@DoctorName", AsSqlText(q.DoctorName));
                command.Parameters.AddWithValue("@Department", AsSqlText(q.Department));
                command.Parameters.AddWithValue("@PLAIN", AsSqlText(q.PLAIN));
                command.Parameters.AddWithValue("@EDTA", AsSqlText(q.EDTA));
                command.Parameters.AddWithValue("@FLUORIDE", AsSqlText(q.FLUORIDE));
                command.Parameters.AddWithValue("@CITRATE", AsSqlText(q.CITRATE));
                command.Parameters.AddWithValue("@ESR", AsSqlText(q.ESR));
                command.Parameters.AddWithValue("@URINE_C_S", AsSqlText(q.URINE_C_S));
                command.Parameters.AddWithValue("@URINE_R", AsSqlText(q.URINE_R));
                command.Parameters.AddWithValue("@AEROBIC", AsSqlText(q.AEROBIC));
                command.Parameters.AddWithValue("@ANAEROBIC", AsSqlText(q.ANAEROBIC));
                command.Parameters.AddWithValue("@Entered_By", AsSqlText(q.Entered_By));
                command.Parameters.AddWithValue("@Location", AsSqlText(LocFromHeader));
                command.CommandType = CommandType.Text;
                con.Open();
                int rowsAffected = command.ExecuteNonQuery();
                // ReturnStatus is set after ExecuteNonQuery returns, whatever rowsAffected is. If
                // any earlier step throws, it keeps the value the caller sent.
                q.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception Ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Looks up the employee name for a user number, but only among users whose
        /// Sample_Collection flag is 1.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_Sample_Collection")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Sample_Collection(LicenseModel job)
        {

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                con.Open();
                MySqlCommand ooCmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and ( Sample_Collection=1)", con);
                ooCmd.Parameters.AddWithValue("@UserName", AsSqlText(job.UserName));
                MySqlDataReader Reader = ooCmd.ExecuteReader();
                // Each row overwrites EmpName, so with several matches the last row read wins.
                // With no match, EmpName keeps whatever the caller posted.
                while (Reader.Read())
                {
                    job.EmpName = Reader["empname"].ToString();
                }
                con.Close();
            }

            catch (Exception Ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Same name lookup as the sample-collection one, filtered on the IPSG flag instead.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_IPSG")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_IPSG(LicenseModel job)
        {

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                con.Open();
                MySqlCommand ooCmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and ( IPSG=1)", con);
                ooCmd.Parameters.AddWithValue("@UserName", AsSqlText(job.UserName));
                MySqlDataReader Reader = ooCmd.ExecuteReader();
                while (Reader.Read())
                {
                    // The last matching row wins; with no match, EmpName is left as posted.
                    job.EmpName = Reader["empname"].ToString();
                }
                con.Close();
            }

            catch (Exception Ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Same name lookup again, filtered on the Training_Assessment flag.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_Training_Assessment")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Training_Assessment(LicenseModel job)
        {

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                con.Open();
                MySqlCommand ooCmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and ( Training_Assessment=1)", con);
                ooCmd.Parameters.AddWithValue("@UserName", AsSqlText(job.UserName));
                MySqlDataReader Reader = ooCmd.ExecuteReader();
                while (Reader.Read())
                {
                    job.EmpName = Reader["empname"].ToString();
                }
                con.Close();
            }

            catch (Exception Ex)
            {

            }
            return job;
        }


        /// <summary>
        /// Two-step login. It first counts unblocked (Blocked='0') users with the given user name,
        /// password and Sample_Collection flag, and loads the user's details only when that count
        /// is exactly 1.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_Sample_Collection")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Sample_Collection(LicenseModel job)
        {
            MySqlConnection con;
            MySqlDataReader Reader;
            // The connection is opened and the count query run before the try, so a database error
            // in this first step reaches the caller as an exception.
            con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Sample_Collection='1')", con);
            cmd.Parameters.AddWithValue("@UserName", AsSqlText(job.UserName));
            cmd.Parameters.AddWithValue("@Password", AsSqlText(job.Password));
            cmd.CommandType = CommandType.Text;
            con.Open();
            // ExecuteScalar yields null when no row comes back. Replacing it with 0 makes the
            // conversion below treat that case as a failed login.
            object result = cmd.ExecuteScalar();
            if (result == null)
                result = 0;

            con.Close();
            try
            {
                Int32 Result = Convert.ToInt32(result.ToString());

                // Only a count of exactly 1 passes. Zero matches and duplicate matching rows both
                // get ReturnStatus 0 and "Invalid Login"; for example, two rows with the same
                // credentials give Result 2 and the login is rejected.
                if (Result == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This detail query filters on user name alone, without the password, block or
                    // flag tests, which the count above has already applied. If several rows share
                    // the name, the last row read supplies the fields.
                    cmd = new MySqlCommand("Select empname,Department,Sample_Collection from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", AsSqlText(job.UserName));
                    // The connection was closed after the count, so it is reopened here for the
                    // second query.
                    con.Open();
                    Reader = cmd.ExecuteReader();
                    while (Reader.Read())
                    {
                        job.EmpName = Reader["empname"].ToString();
                        job.Department = Reader["Department"].ToString();
                        // AdminPriority carries the Sample_Collection flag value as text, for
                        // example "1".
                        job.AdminPriority = Reader["Sample_Collection"].ToString();
                    }
                    con.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }

            catch (System.Data.SqlClient.SqlException sqlError)
            {

            }

            // On a failed login, EmpName, Department and AdminPriority keep the values the caller
            // posted.
            return job;
        }

        /// <summary>
        /// Same two-step login as the sample-collection check, gated on the IPSG flag.
        /// AdminPriority here carries the IPSG value.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_IPSG")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_IPSG(LicenseModel job)
        {
            MySqlConnection con;
            MySqlDataReader Reader;
            con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (IPSG='1')", con);
            cmd.Parameters.AddWithValue("@UserName", AsSqlText(job.UserName));
            cmd.Parameters.AddWithValue("@Password", AsSqlText(job.Password));
            cmd.CommandType = CommandType.Text;
            con.Open();
            object result = cmd.ExecuteScalar();
            if (result == null)
                result = 0;

            con.Close();
            try
            {
                Int32 Result = Convert.ToInt32(result.ToString());

                // As above, only an exact count of 1 is accepted; duplicates are treated as an
                // invalid login.
                if (Result == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    cmd = new MySqlCommand("Select empname,Department,IPSG from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", AsSqlText(job.UserName));
                    con.Open();
                    Reader = cmd.ExecuteReader();
                    while (Reader.Read())
                    {
                        job.EmpName = Reader["empname"].ToString();
                        job.Department = Reader["Department"].ToString();
                        job.AdminPriority = Reader["IPSG"].ToString();
                    }
                    con.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }

            catch (System.Data.SqlClient.SqlException sqlError)
            {

            }

            return job;
        }

        /// <summary>
        /// Sets Password to NewPassword on every row with the given user name. It does not check
        /// the current password.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_Sample_Collection")]
        [ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_for_Sample_Collection(LicenseModel lic)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand command = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", con);
                command.Parameters.AddWithValue("@NewPassword", AsSqlText(lic.NewPassword));
                command.Parameters.AddWithValue("@UserName", AsSqlText(lic.UserName));
                command.CommandType = CommandType.Text;
                con.Open();
                // The success status and message are set even when rowsAffected is 0, for example
                // for an unknown user name.
                int rowsAffected = command.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                con.Close();
            }
            catch (Exception Ex)
            {

            }
            return lic;
        }

        /// <summary>
        /// Lists container rows entered between FromDate and ToDate inclusive, with the entry time
        /// reformatted for display.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Sample_Container_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Sample_Container_Details(QMSModel q)
        {
            List<QMSModel> lstQMS = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable DT = new DataTable();
                MySqlCommand command= new MySqlCommand("SELECT * FROM his_db.sample_collection_container_details where Date(`ENTERED TIME`) between @FromDate and @ToDate ", con);
                command.Parameters.AddWithValue("@FromDate", AsSqlText(q.FromDate));
                command.Parameters.AddWithValue("@ToDate", AsSqlText(q.ToDate));
                MySqlDataAdapter da = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da.Fill(ds, "sample_collection_container_details");
                DT = ds.Tables[0];
                // The connection is closed right after Fill because the loop below works only on
                // the in-memory table.
                con.Close();
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = j + 1;
                    job.UHID = DT.Rows[j]["UHID"].ToString();
                    job.EncounterNo = DT.Rows[j]["ENCOUNTER"].ToString();
                    job.PatientName = DT.Rows[j]["PATIENT NAME"].ToString();
                    job.DoctorName = DT.Rows[j]["DOCTORNAME"].ToString();
                    job.Department = DT.Rows[j]["DEPARTMENT"].ToString();
                    job.PatientName = DT.Rows[j]["PATIENT NAME"].ToString();
                    // The column is turned into a string and parsed back with the server's current
                    // culture. A value that fails to parse throws, which ends the loop, and the
                    // list keeps only the rows already added. The output format puts the day first
                    // and uses 24-hour time without seconds.
                    DateTime dt = DateTime.Parse(DT.Rows[j]["ENTERED TIME"].ToString());
                    job.Report_Date = dt.ToString("dd/MM/yyyy HH:mm");
                    job.PLAIN = DT.Rows[j]["PLAIN"].ToString();
                    job.EDTA = DT.Rows[j]["EDTA"].ToString();
                    job.FLUORIDE = DT.Rows[j]["FLUORIDE"].ToString();
                    job.CITRATE = DT.Rows[j]["CITRATE"].ToString();
                    job.ESR = DT.Rows[j]["ESR"].ToString();
                    job.URINE_C_S = DT.Rows[j]["URINE C/S"].ToString();
                    job.URINE_R = DT.Rows[j]["URINE(R)"].ToString();
                    job.AEROBIC = DT.Rows[j]["AEROBIC"].ToString();
                    job.ANAEROBIC = DT.Rows[j]["ANAEROBIC"].ToString();
                    job.Entered_By = DT.Rows[j]["ENTERED BY"].ToString();
                    job.Location = DT.Rows[j]["LOCATION"].ToString();
                    lstQMS.Add(job);
                }
            }
            catch (Exception Ex)
            {

            }
            return lstQMS;
        }

        /// <summary>
        /// Summarises container usage per day and location. Each group gives the number of rows
        /// with a non-null UHID (returned in the UHID column) and the sum of each container column.
        /// For example, two rows on one day at one location with EDTA values 1 and 2 give UHID "2"
        /// and EDTA "3".
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Number_of_Sample_Container_Used")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Number_of_Sample_Container_Used(QMSModel q)
        {
            List<QMSModel> lstQMS = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable DT = new DataTable();
                // Grouping is by both the date part of ENTERED TIME and LOCATION, so one day with
                // two locations yields two rows.
                MySqlCommand command = new MySqlCommand("Select Date(`ENTERED TIME`) as DATE,Count(UHID) as UHID,LOCATION,Sum(PLAIN) as PLAIN,SUM(EDTA) as EDTA,SUM(FLUORIDE) as FLUORIDE,SUM(CITRATE) as CITRATE,SUM(ESR) as ESR,SUM(`URINE C/S`) as `URINE C/S`,SUM(`URINE(R)`) as `URINE(R)`,SUM(AEROBIC) as AEROBIC,SUM(ANAEROBIC) as ANAEROBIC FROM his_db.sample_collection_container_details where Date(`ENTERED TIME`) between @FromDate and @ToDate group by Date(`ENTERED TIME`),LOCATION", con);
                command.Parameters.AddWithValue("@FromDate", AsSqlText(q.FromDate));
                command.Parameters.AddWithValue("@ToDate", AsSqlText(q.ToDate));
                MySqlDataAdapter da = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da.Fill(ds, "sample_collection_details");
                DT = ds.Tables[0];
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = j + 1;
                    // The grouped day is parsed and stored in BillDate as dd/MM/yyyy. In this
                    // result, BillDate holds the summary day.
                    DateTime dt = DateTime.Parse( DT.Rows[j]["DATE"].ToString());
                    job.BillDate = dt.ToString("dd/MM/yyyy");
                    job.UHID = DT.Rows[j]["UHID"].ToString();
                    job.PLAIN = DT.Rows[j]["PLAIN"].ToString();
                    job.EDTA = DT.Rows[j]["EDTA"].ToString();
                    job.FLUORIDE = DT.Rows[j]["FLUORIDE"].ToString();
                    job.CITRATE = DT.Rows[j]["CITRATE"].ToString();
                    job.ESR = DT.Rows[j]["ESR"].ToString();
                    job.URINE_C_S = DT.Rows[j]["URINE C/S"].ToString();
                    job.URINE_R = DT.Rows[j]["URINE(R)"].ToString();
                    job.AEROBIC = DT.Rows[j]["AEROBIC"].ToString();
                    job.ANAEROBIC = DT.Rows[j]["ANAEROBIC"].ToString();
                    job.Location = DT.Rows[j]["LOCATION"].ToString();
                    lstQMS.Add(job);
                }
                // The connection is closed only after the loop, so a parse failure in the loop
                // skips this line.
                con.Close();
            }
            catch (Exception Ex)
            {

            }
            return lstQMS;
        }

        /// <summary>
        /// Records a bill-copy mail request in lab_report_mail_sent_to_patients, then sends an HTML
        /// mail with the patient and bill details to a fixed set of recipients.
        /// </summary>
        [HttpPost]
        [Route("api/License/Send_Mail_Bill_Copy_To_Patients")]
        [ActionName("CurrentMonth")]
        public QMSModel Send_Mail_Bill_Copy_To_Patients(QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
                // Report_Triggered_Time is set by the database at insert time. The
                // Mail_Sent_Report action reads this table back.
                MySqlCommand command = new MySqlCommand("insert into lab_report_mail_sent_to_patients" +
                    "(UHID,EncounterNo,Patient_Name,Encounter_Type,Bill_Date,Bill_No,Bill_URL,Report_Triggered_By,Report_Triggered_Time) values"+
                    "(@UHID,@EncounterNo,@PatientName,@Encounter_Type,@BillDate,@BillNo," +
                    "@BillCopy,@Report_Triggered_By,(Select current_timestamp())) ", con);
                command.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                command.Parameters.AddWithValue("@EncounterNo", AsSqlText(q.EncounterNo));
                command.Parameters.AddWithValue("@PatientName", AsSqlText(q.PatientName));
                command.Parameters.AddWithValue("@Encounter_Type", AsSqlText(q.Encounter_Type));
                command.Parameters.AddWithValue("@BillDate", AsSqlText(q.BillDate));
                command.Parameters.AddWithValue("@BillNo", AsSqlText(q.BillNo));
                command.Parameters.AddWithValue("@BillCopy", AsSqlText(q.BillCopy));
                command.Parameters.AddWithValue("@Report_Triggered_By", AsSqlText(q.Report_Triggered_By));
                command.CommandType = CommandType.Text;
                con.Open();
                int rowsAffected = command.ExecuteNonQuery();
                // ReturnStatus becomes 1 as soon as the row is inserted, before the mail is built.
                // A later mail failure therefore still returns status 1.
                q.ReturnStatus = 1;
                con.Close();
                String TO = "billing.contact1@billing-partner.example";
                String FROM = "donotreply@lakeview-hospital.example";
                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(FROM, TO);
                // Each posted value is HTML-encoded before it goes into a table cell, so markup in
                // a name or number shows as text. The bill link is first path-encoded, which
                // escapes characters such as spaces, then HTML-encoded for the href attribute.
                string Mail_Body = "Dear Billing Partner Team,<center><img src='http://intranet.lakeview-hospital.example/intranet/uploads/logo.png' alt='Logo' width='80' height='60'></center>"+
                    "<center><span><b>Lakeview Hospital Pvt Ltd,<br/>No 1, Sample Street,<br/>Sample Area, Sample City - 000000 </span></b></center>"+
            "<table border='1' cellpadding='0' cellspacing='0' width = '100%' class='table table-bordered' style='border: 1px solid green'>" +
                    "<tbody>" +
                   "<tr>" +
                     "<td><b>UHID:</b></td>" +
                     "<td>"+HttpUtility.HtmlEncode(AsSqlText(q.UHID))+"</td>"+
                     "<td><b>Patient Name:</b></td>" +
                     "<td>"+HttpUtility.HtmlEncode(AsSqlText(q.PatientName))+"</td>"+
                   "<tr/>" +
                   "<tr>"+
                    "<td><b>Encounter No:</b></td>" +
                    "<td>"+HttpUtility.HtmlEncode(AsSqlText(q.EncounterNo)) +"</td>"+
                    "<td><b>Encounter Type:</b></td>" +
                    "<td>"+HttpUtility.HtmlEncode(AsSqlText(q.Encounter_Type))+"</td>"+
                   "<tr/>" +
                   "<tr>" +
                     "<td><b>Bill Date:</b></td>" +
                     "<td>"+HttpUtility.HtmlEncode(AsSqlText(q.BillDate))+"</td>"+
                     "<td><b>Bill No:</b></td>" +
                     "<td>"+HttpUtility.HtmlEncode(AsSqlText(q.BillNo))+"</td>"+
                   "<tr/>" +
                   "<tr>" +
                     "<td><b>Bill Copy:</b></td>" +
                     "<td colspan='3'><a href="+HttpUtility.HtmlEncode(HttpUtility.UrlPathEncode(AsSqlText(q.BillCopy)))+" target='pdf - frame'>Click Here</a></td>"+
                   "<tr/>"+
                 "<tbody/>" +
             "</table><br/><br/>";

                // The subject uses the raw UHID and patient name, without the encoding applied to
                // the body.
                message.Subject = "LVH - " + q.UHID+" - "+ q.PatientName + " -  Bill Copy - Reg."; 
                message.CC.Add(new System.Net.Mail.MailAddress("billing.contact2@billing-partner.example"));
                message.CC.Add(new System.Net.Mail.MailAddress("billing.contact3@billing-partner.example"));
                message.Bcc.Add(new System.Net.Mail.MailAddress("cc.tl@lakeview-hospital.example"));
                message.Bcc.Add(new System.Net.Mail.MailAddress("digital.marketing@lakeview-hospital.example"));
                // This sets TLS 1.2 as the protocol for all later ServicePointManager connections
                // in the process, not only for this mail.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                message.Body = Mail_Body;
                message.IsBodyHtml = true;
                // EnableSsl is turned on and default credentials are turned off below, so the
                // explicit sender NetworkCredential is the one presented to the server.
                var smtpClient = CommonClass.getsmtpclient("smtp.office365.com", 587);
                System.Net.NetworkCredential NetworkCred = new System.Net.NetworkCredential("donotreply@lakeview-hospital.example", "SMTP_PASSWORD_PLACEHOLDER");
                smtpClient.EnableSsl = true;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = NetworkCred;
                // Send blocks until the server answers. An SMTP error is caught below, and the
                // model is still returned with the status set earlier.
                smtpClient.Send(message);
            }
            catch (Exception Ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns every row of lab_report_mail_sent_to_patients. The posted model is not read, so
        /// no date or patient filter applies.
        /// </summary>
        [HttpPost]
        [Route("api/License/Mail_Sent_Report")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Mail_Sent_Report(QMSModel q)
        {
            List<QMSModel> lstQMS = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable DT = new DataTable();
                MySqlCommand command = new MySqlCommand("SELECT * FROM his_db.lab_report_mail_sent_to_patients", con);
                MySqlDataAdapter da = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da.Fill(ds, "lab_report_mail_sent_to_patients");
                DT = ds.Tables[0];
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = j + 1;
                    job.UHID = DT.Rows[j]["UHID"].ToString();
                    job.EncounterNo = DT.Rows[j]["EncounterNo"].ToString();
                    // This report fills Patient_Name and Bill_Date, not the PatientName and
                    // BillDate fields that the mail action reads.
                    job.Patient_Name = DT.Rows[j]["Patient_Name"].ToString();
                    job.Encounter_Type = DT.Rows[j]["Encounter_Type"].ToString();
                    job.Bill_Date = DT.Rows[j]["Bill_Date"].ToString();
                    job.BillNo = DT.Rows[j]["Bill_No"].ToString();
                    // Report_URL carries the stored Bill_URL, the link that was placed in the
                    // mail.
                    job.Report_URL = DT.Rows[j]["Bill_URL"].ToString();
                    job.Report_Triggered_By= DT.Rows[j]["Report_Triggered_By"].ToString();
                    // A trigger time that fails to parse throws, which ends the loop and skips
                    // Close; the rows already added are still returned.
                    DateTime dt = DateTime.Parse(DT.Rows[j]["Report_Triggered_Time"].ToString());
                    job.Report_Triggered_Time = dt.ToString("dd/MM/yyyy HH:mm");
                    lstQMS.Add(job);
                }
                con.Close();
            }
            catch (Exception Ex)
            {

            }
            return lstQMS;
        }

        /// <summary>
        /// Counts WhatsApp-sent rows for one Lab_No in the lab_reports database and returns the
        /// count in Lab_Count on the same model.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Lab_Reports_Sent_Count")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Lab_Reports_Sent_Count(QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
                MySqlCommand command = new MySqlCommand();
                command = new MySqlCommand("SELECT Count(*) FROM lab_reports.lab_report_whatsapp_sent_to_patients where Lab_No=@Lab_No ", con);
                command.Parameters.AddWithValue("@Lab_No", AsSqlText(q.Lab_No));
                command.CommandType = CommandType.Text;
                con.Open();
                object result = command.ExecuteScalar();
                // COUNT(*) without GROUP BY always returns one row, so the null branch only guards
                // the conversion; the count is converted through its string form.
                if (result == null)
                    result = 0;
                con.Close();
                // If anything throws before this line, Lab_Count keeps the value the caller
                // posted.
                q.Lab_Count =Convert.ToInt32 (result.ToString());
                
            }
            catch (Exception Ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Lists WhatsApp-sent rows whose trigger time falls on Report_Date, newest first, so SNo 1
        /// is the latest send of that day.
        /// </summary>
        [HttpPost]
        [Route("api/License/Lab_Report_WhatsApp_Sent")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Lab_Report_WhatsApp_Sent(QMSModel q)
        {
            List<QMSModel> lstQMS = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
            try
            {
                con.Open();
                DataTable DT = new DataTable();
                MySqlCommand command = new MySqlCommand("SELECT * FROM lab_reports.lab_report_whatsapp_sent_to_patients where Date(Report_Triggered_Time)=@Report_Date  order by Report_Triggered_Time desc", con);
                // Report_Date is compared with the date part of Report_Triggered_Time only and is
                // bound as text.
                command.Parameters.AddWithValue("@Report_Date", AsSqlText(q.Report_Date));
                MySqlDataAdapter da = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da.Fill(ds, "lab_report_mail_sent_to_patients");
                DT = ds.Tables[0];
                for (int j = 0; j < DT.Rows.Count; j++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = j + 1;
                    job.UHID = DT.Rows[j]["UHID"].ToString();
                    job.EncounterNo = DT.Rows[j]["EncounterNo"].ToString();
                    job.Patient_Name = DT.Rows[j]["Patient_Name"].ToString();
                    job.Encounter_Type = DT.Rows[j]["Encounter_Type"].ToString();
                    job.MobileNo = DT.Rows[j]["MobileNo"].ToString();
                    job.Lab_No = DT.Rows[j]["Lab_No"].ToString();
                    job.Department = DT.Rows[j]["Department"].ToString();
                    // On output, Report_Date is reused for each row's own report date in
                    // dd/MM/yyyy form, while on input it named the day to filter on.
                    DateTime dt1 = DateTime.Parse(DT.Rows[j]["Report_Date"].ToString());
                    job.Report_Date = dt1.ToString("dd/MM/yyyy");
                    job.Report_Triggered_By = DT.Rows[j]["Report_Triggered_By"].ToString();
                    // Trigger time is shown day first in 24-hour time; a value that fails to parse
                    // ends the loop with the rows added so far.
                    DateTime dt = DateTime.Parse(DT.Rows[j]["Report_Triggered_Time"].ToString());
                    job.Report_Triggered_Time = dt.ToString("dd/MM/yyyy HH:mm");
                    lstQMS.Add(job);
                }
                con.Close();
            }
            catch (Exception Ex)
            {

            }
            return lstQMS;
        }

        /// <summary>
        /// Turns any value into text for binding or HTML encoding. Null becomes an empty string,
        /// and anything else uses its own ToString, so numbers and dates reach MySQL as strings.
        /// </summary>
        private static string AsSqlText(object value)
        {
            return value == null ? "" : value.ToString();
        }

    }
}
