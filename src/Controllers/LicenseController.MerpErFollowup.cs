/*
 * Serves Web API actions over MySQL tables: training-assessment counts by hall and by session name
 * for a date range, today's session times for an assessment, MERP login, name lookup and password
 * change against userdetails_complaint, saving a follow-up record through a stored procedure, and
 * a per-doctor dashboard that combines visit counts from one database with follow-up counts from
 * another. Each action builds its own connections through CommonClass.getconnection and runs its
 * commands one after another. Within an action, one connection object is opened and closed around
 * each command. The actions share no state, so they can be called in any order; each fills the
 * posted model or a new list and returns it.
 */
using EVVOTEC.Models;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;
using MySql.Data.MySqlClient;
using OnlineModel;
using System.Data;
using System.DirectoryServices;
using System.Net.Mail;
using System.Net.Mime;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Sets Hall1_Count, Hall2_Count, IPPharmacy_Count and Others_Count on q by running four
        /// COUNT queries over training_assessment_details for the same date range. If an exception
        /// occurs partway, it is caught and q comes back with the counts set so far; the remaining
        /// fields keep the values the client posted.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Training_Assessment_Count")]
        [ActionName("CurrentMonth")]
        public  QMSModel Get_Training_Assessment_Count(QMSModel q)
        {
            try
            {
                // This single connection serves all four queries. It is opened just before each
                // ExecuteScalar and closed just after, so it is never left open between counts.
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it"));
                object val;
                // The hall name is fixed in the SQL text and only the dates are bound. Date()
                // drops the time part of Submitted_Time, so a row submitted late in the evening of
                // ToDate still falls inside the inclusive BETWEEN range.
                MySqlCommand cmd = new MySqlCommand("Select count(*) from helpdesk_it.training_assessment_details where Hall='"+ "Hall1" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                sqlcon.Open();
                val = cmd.ExecuteScalar();
                sqlcon.Close();
                // COUNT(*) always yields one row, so val is a number. It is zero when nothing
                // matches, and Convert.ToInt32 turns the returned integer into the int field.
                q.Hall1_Count = Convert.ToInt32(val);

                 cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Hall='" + "Hall2"+ "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                 cmd.CommandType = CommandType.Text;
                 cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                 cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                 sqlcon.Open();
                 val = cmd.ExecuteScalar();
                 sqlcon.Close();
                 q.Hall2_Count = Convert.ToInt32(val);

                 cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Hall='" + "IP Pharmacy" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                 cmd.CommandType = CommandType.Text;
                 cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                 cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                 sqlcon.Open();
                 val = cmd.ExecuteScalar();
                 sqlcon.Close();
                 q.IPPharmacy_Count = Convert.ToInt32(val);

                 // This query counts every hall except the three above. A row whose Hall is NULL
                 // makes NOT IN evaluate to NULL, so it lands in none of the four counts. The four
                 // fields can therefore add up to less than the number of rows in the range.
                 cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Hall not IN ('"+ "Hall1"+ "','" + "Hall2" + "','" + "IP Pharmacy" + "') and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                 cmd.CommandType = CommandType.Text;
                 cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                 cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                 sqlcon.Open();
                 val = cmd.ExecuteScalar();
                 sqlcon.Close();
                 q.Others_Count = Convert.ToInt32(val);


            }
            catch (Exception ex)
            {

            }
            
            // The same q instance that was posted is returned, now carrying the counts.
            return q;
        }

        /// <summary>
        /// Works like the hall-wise action but groups rows by Session_Name. It runs seven counts
        /// for named sessions and one Others count, all over the same inclusive
        /// Date(Submitted_Time) range, each opening and closing sqlcon in turn.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Training_Assessment_Session_Name_Wise_Count")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Training_Assessment_Session_Name_Wise_Count(QMSModel q)
        {
            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it"));
                object val;
                // Matching is done on the exact Session_Name text. Whether case and trailing
                // spaces matter depends on the column's MySQL collation.
                MySqlCommand cmd = new MySqlCommand("Select count(*) from helpdesk_it.training_assessment_details where Session_Name='" + "HIS TRAINING" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                sqlcon.Open();
                val = cmd.ExecuteScalar();
                sqlcon.Close();
                q.HIS_Count = Convert.ToInt32(val);

                cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Session_Name='" + "NURSING HIS TRAINING" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                sqlcon.Open();
                val = cmd.ExecuteScalar();
                sqlcon.Close();
                q.Nursing_HIS_Count = Convert.ToInt32(val);

                cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Session_Name='" + "NURSING INDENT ACK" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                sqlcon.Open();
                val = cmd.ExecuteScalar();
                sqlcon.Close();
                q.Nursing_Ack_Count = Convert.ToInt32(val);

                 cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Session_Name='" + "Charm Video Consultation" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                 cmd.CommandType = CommandType.Text;
                 cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                 cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                 sqlcon.Open();
                 val = cmd.ExecuteScalar();
                 sqlcon.Close();
                 q.Charm_Video_Consultation_Count = Convert.ToInt32(val);

                 cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Session_Name='" + "INTERNAL MODULES" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                 cmd.CommandType = CommandType.Text;
                 cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                 cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                 sqlcon.Open();
                 val = cmd.ExecuteScalar();
                 sqlcon.Close();
                 q.Internal_Modules_Count = Convert.ToInt32(val);

                 // This literal has to equal the stored Session_Name exactly. The same spelling
                 // also appears in the Others exclusion list below, so the two must stay
                 // identical.
                 cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Session_Name='" + "IP Precription - pharmacy" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                 cmd.CommandType = CommandType.Text;
                 cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                 cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                 sqlcon.Open();
                 val = cmd.ExecuteScalar();
                 sqlcon.Close();
                 q.IP_Prescription_Count = Convert.ToInt32(val);

                 cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Session_Name='" + "LAB MODULE" + "' and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                 cmd.CommandType = CommandType.Text;
                 cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                 cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                 sqlcon.Open();
                 val = cmd.ExecuteScalar();
                 sqlcon.Close();
                 q.Lab_Module_Count = Convert.ToInt32(val);

                 // The exclusion list repeats all seven names above. If a name is added to the
                 // named counts but not added here, those rows are counted twice: once under their
                 // own field and again under Others_Count. Rows with a NULL Session_Name fall into
                 // no count.
                 cmd = new MySqlCommand(@"Select count(*) from helpdesk_it.training_assessment_details where Session_Name not IN ('" + "LAB MODULE" + "','" + "IP Precription - pharmacy" + "','" + "INTERNAL MODULES" + "','" + "Charm Video Consultation" + "','" + "NURSING INDENT ACK" + "','" + "NURSING HIS TRAINING" + "','" + "HIS TRAINING" + "') and Date(Submitted_Time) between @FromDate and @ToDate", sqlcon);
                 cmd.CommandType = CommandType.Text;
                 cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                 cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                 sqlcon.Open();
                 val = cmd.ExecuteScalar();
                 sqlcon.Close();
                 // The hall-wise action also sets Others_Count. Each request has its own q, so the
                 // two values never meet within one response.
                 q.Others_Count = Convert.ToInt32(val);


            }
            catch (Exception ex)
            {

            }

            return q;
        }

        /// <summary>
        /// Returns one QMSModel for each assessment_details row dated today whose Assessment_Name
        /// equals q.Assessment_Name. Only Assessment_Time is filled on each item. The list is empty
        /// when there is no match or when any step throws.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Current_Session_Timing")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Current_Session_Timing(QMSModel q)
        {
            List<QMSModel> list = new List<QMSModel>();
            MySqlConnection constr = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {

                constr.Open();
                DataTable orderdetails = new DataTable();
                // MySQL evaluates current_date(), so "today" follows the database server's clock
                // and time zone, not the web server's.
                MySqlCommand cmd = new MySqlCommand(@"SELECT assessment_Time FROM helpdesk_it.assessment_details where Assessment_Date=(select current_date()) and Assessment_Name=@Assessment_Name", constr);
                cmd.Parameters.AddWithValue("@Assessment_Name", q.Assessment_Name);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The table name given to Fill is only a label for the DataTable. The code reads
                // the first table by index.
                da.Fill(ds, "userdetails_complaint");
                orderdetails = ds.Tables[0];
                for (int i = 0; i < orderdetails.Rows.Count; i++)
                {
                    QMSModel obj = new QMSModel();
                    // A NULL assessment_Time is a DBNull, and its ToString gives an empty string.
                    obj.Assessment_Time = orderdetails.Rows[i]["assessment_Time"].ToString();
                    list.Add(obj);
                }
                constr.Close();
               
            }
            catch (Exception ex)
            {
            }
            return list;
        }

        /// <summary>
        /// Looks up the employee name for a MERP-enabled user. job.UserName is compared with the
        /// empno column, not with Username as in the login check. With no matching row, EmpName
        /// keeps its incoming value. With several rows, the last one read wins.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_for_MERP")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_for_MERP(LicenseModel job)
        {
            MySqlDataReader myData;
            MySqlConnection constr = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                constr.Open();
                MySqlCommand cmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and ( MERP=1)", constr);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);
                // The reader is read in a loop until it is exhausted. Only the final row's empname
                // survives.
                myData = cmd.ExecuteReader();
                while (myData.Read())
                {
                    job.EmpName = myData["empname"].ToString();
                }
                constr.Close();
            }
            catch (Exception ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Authenticates in two steps. It first counts rows that match username and password, are
        /// not blocked, and have MERP='1'. Only an exact count of 1 marks success and loads the
        /// name, department and MERP flag. For example, a count of 0, or a count of 2 from
        /// duplicate usernames, gives ReturnStatus 0 with "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_MERP")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_MERP(LicenseModel job)
        {
            MySqlDataReader myData;
            MySqlConnection constr = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            // This count query runs before the try block, so an error while opening or executing
            // it reaches the caller instead of being caught.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (MERP='1')", constr);//Whether user is present or noti
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            constr.Open();
            object o = cmd.ExecuteScalar();
            // COUNT(*) returns a row even when nothing matches, so o is normally non-null. The
            // null check turns a missing result into 0.
            if (o == null) o = 0;
            constr.Close();
            try
            {
                // The catch below names SqlException from System.Data.SqlClient. MySqlException
                // does not derive from that type, so a MySQL error in this block propagates to the
                // caller.
                int i = Convert.ToInt32(o.ToString());
                if (i == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This lookup filters by username only. The preceding count has already
                    // confirmed a single unblocked MERP row for this user and password.
                    cmd = new MySqlCommand("Select empname,Department,MERP from userdetails_complaint where username=@UserName", constr);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    constr.Open();
                    myData = cmd.ExecuteReader();
                    while (myData.Read())
                    {
                        job.EmpName = myData["empname"].ToString();
                        job.Department = myData["Department"].ToString();
                        // AdminPriority receives the raw MERP column value as text.
                        job.AdminPriority = myData["MERP"].ToString();
                    }
                    constr.Close();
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
        /// Overwrites Password for every userdetails_complaint row whose username matches.
        /// ReturnStatus 1 and the success message are set once ExecuteNonQuery returns, whatever
        /// row count i it reports. For an unknown username, i is 0 and the same success text is
        /// still returned.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_MERP")]
        [ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_for_MERP(LicenseModel lic)
        {
            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", sqlcon);

                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                sqlcon.Open();
                int i = cmd.ExecuteNonQuery();
                // If opening or executing throws, execution never reaches these assignments. The
                // catch then returns lic with the ReturnStatus and ReturnMessage the client sent.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                sqlcon.Close();

            }
            catch (Exception e)
            {

            }
            return lic;
        }

        /// <summary>
        /// Normalises the optional fields of a follow-up record and saves it by calling the stored
        /// procedure SP_Save_ER_Followup_Details in the qms database. Exceptions are rethrown, so
        /// the caller sees any failure. On success the method returns q with the "-" substitutions
        /// applied.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_ER_Followup_Data")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Save_ER_Followup_Data(HallBookingModel q)
        {
          

            try
            {
                // Null file names and cross-referral details are replaced with "-". The procedure
                // then receives that marker rather than NULL.
                if(q.FileName == null)
                    q.FileName = "-";

                if (q.FileName2 == null)
                    q.FileName2 = "-";

                if (q.Cross_Referral_Details_1 == null)
                    q.Cross_Referral_Details_1 = "-";

                if (q.Cross_Referral_Details_2 == null)
                    q.Cross_Referral_Details_2 = "-";

                // The comparison is an ordinal, case-sensitive string match. Only exactly "No"
                // clears the admission date and remarks to "-", even if the client sent values;
                // "no" or "NO" leave them as posted. The radiology and lab checks below behave the
                // same way.
                if (q.Admission_Details == "No")
                {
                    q.Admission_Remarks = "-";
                    q.Admission_Date = "-";
                }

                if (q.Radiology_Details == "No")
                    q.Radiology_Remarks = "-";

                if (q.Lab == "No")
                    q.Lab_Remarks = "-";


                    MySqlConnection constr = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=qms"));
                // The procedure is called by name with parameters that carry no '@' prefix. Their
                // names must match the procedure's own parameter names. Several model fields are
                // sent under different names: EncounterNo as ENCOUNTERNO, EncounterDate as
                // VISIT_DATE, and Procedure as Procedure_Details.
                MySqlCommand cmd = new MySqlCommand("SP_Save_ER_Followup_Details", constr);// Admission_Details Admission_Date Admission_Remarks Radiology_Details Lab Procedure_Details Pharmacy FileName FileName2
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                cmd.Parameters.Add(new MySqlParameter("PatientName", q.PatientName));
                cmd.Parameters.Add(new MySqlParameter("ENCOUNTERNO", q.EncounterNo));
                cmd.Parameters.Add(new MySqlParameter("VISIT_DATE", q.EncounterDate));
                cmd.Parameters.Add(new MySqlParameter("Doctor_Name", q.Doctor_Name));
                cmd.Parameters.Add(new MySqlParameter("Department", q.Department));
                cmd.Parameters.Add(new MySqlParameter("MobileNo", q.MobileNo));
                cmd.Parameters.Add(new MySqlParameter("Cross_Referral_Details_1", q.Cross_Referral_Details_1));
                cmd.Parameters.Add(new MySqlParameter("Cross_Referral_Details_2", q.Cross_Referral_Details_2));
                cmd.Parameters.Add(new MySqlParameter("Admission_Details", q.Admission_Details));
                cmd.Parameters.Add(new MySqlParameter("Admission_Date", q.Admission_Date));
                cmd.Parameters.Add(new MySqlParameter("Admission_Remarks", q.Admission_Remarks));
                cmd.Parameters.Add(new MySqlParameter("Radiology_Details", q.Radiology_Details));
                cmd.Parameters.Add(new MySqlParameter("Lab", q.Lab));
                cmd.Parameters.Add(new MySqlParameter("Procedure_Details", q.Procedure));
                cmd.Parameters.Add(new MySqlParameter("Pharmacy", q.Pharmacy));
                cmd.Parameters.Add(new MySqlParameter("FileName", q.FileName));
                cmd.Parameters.Add(new MySqlParameter("FileName2", q.FileName2));
                cmd.Parameters.Add(new MySqlParameter("Uploaded_By", q.Uploaded_By));
                cmd.Parameters.Add(new MySqlParameter("Radiology_Remarks", q.Radiology_Remarks));
                cmd.Parameters.Add(new MySqlParameter("Lab_Remarks", q.Lab_Remarks));
                cmd.Parameters.Add(new MySqlParameter("Pay_Type", q.Pay_Type));
                cmd.Parameters.Add(new MySqlParameter("Referred_By_Name", q.Referred_By_Name));
                cmd.Parameters.Add(new MySqlParameter("Referred_Type", q.Referred_Type));
                cmd.Parameters.Add(new MySqlParameter("Age", q.Age));
                cmd.Parameters.Add(new MySqlParameter("Sex", q.Sex));
                cmd.Parameters.Add(new MySqlParameter("State", q.State));
                cmd.Parameters.Add(new MySqlParameter("Country", q.Country));
                if (q.CR1_Consultation_Date == null)
                {
                    q.CR1_Consultation_Date = "";
                }

                constr.Open();
                // The number of affected rows returned in i is not checked. Success means only
                // that no exception was thrown.
                int i = cmd.ExecuteNonQuery();
                constr.Close();
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the exception with its original stack trace. Web API then
                // turns the unhandled exception into an error response.
                throw;
            }
            return q;
        }

        /// <summary>
        /// Builds one dashboard row per care provider with non-inpatient Emergency Medicine visits
        /// in the range. The distinct patient count comes from `patient visit` in the his database.
        /// Eleven further counts per doctor come from qms.er_followup_data. For N doctors that is 1
        /// + 11N queries; for example, 5 doctors means 56 queries.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Dashboard_Details_for_ER")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Dashboard_Details_for_ER(IncidentModel q)
        {
            List<IncidentModel> list123 = new List<IncidentModel>();

            // This connection reads the visit data. Convert Zero Datetime=True is a MySQL
            // connector option that returns zero dates as DateTime.MinValue rather than raising an
            // error.
            MySqlConnection constr = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_DB_PASSWORD;Convert Zero Datetime=True"));


            // A second connection to qms is needed because the follow-up counts live in another
            // database. It is opened and closed around each count while constr stays open for the
            // whole loop.
            MySqlConnection con1 = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=qms"));
            try
            {
                constr.Open();
                DataTable ds = new DataTable();

                // COUNT(DISTINCT UHID) counts a patient once per doctor even after several visits
                // in the range. The != 'Inpatient' test also drops rows whose visit type is NULL.
                // DEPARTMENT is not grouped, but the WHERE clause fixes it to one value.
                MySqlCommand cmd1 = new MySqlCommand(@"SELECT Careprovider,DEPARTMENT,COUNT(DISTINCT UHID) AS 'Total_Patient_Count' FROM `patient visit` WHERE DATE(`Visit Date`) between @FromDate and @ToDate AND Department='Emergency Medicine' AND `Patient Visit Type`!='Inpatient' GROUP BY Careprovider ", constr);
                cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter da1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "er_next_review_date");
                ds = ds1.Tables[0];
          
                for (int i = 0; i < ds.Rows.Count; i++)
                {
                    IncidentModel obj = new IncidentModel();
                    // SNo is 1-based and follows the order in which MySQL returned the grouped
                    // rows.
                    obj.SNo = i + 1;
                    obj.DoctorName = ds.Rows[i]["Careprovider"].ToString();
                    obj.Total_Patients = ds.Rows[i]["Total_Patient_Count"].ToString();
                    // The query returns the column as DEPARTMENT. DataRow lookup by name falls
                    // back to a case-insensitive match, so "Department" finds it.
                    obj.Department = ds.Rows[i]["Department"].ToString();

                    // VISIT_DATE is stored as dd-mm-yyyy text. STR_TO_DATE parses it and
                    // DATE_FORMAT rewrites it as yyyy-mm-dd, so BETWEEN works as expected when
                    // FromDate and ToDate arrive in that same form. Doctor must equal the
                    // Careprovider text from the visit database exactly.
                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate  ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    object o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    // Entry_Count1 is stored as an int. The other counts below are kept as
                    // strings.
                    obj.Entry_Count1 = Convert.ToInt32(o1.ToString());
                    con1.Close();

                    // Each "Count" field counts rows marked 'Yes' or 'Completed'. The matching
                    // "Done" field counts only 'Completed'. For example, 3 'Yes' rows and 2
                    // 'Completed' rows give Admission_Count 5 and Admission_Done 2.
                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Admission_Details = 'Yes' or Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Admission_Count = o1.ToString();
                    con1.Close();

                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Admission_Done = o1.ToString();
                    con1.Close();

                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Radiology_Details = 'Yes' or Radiology_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Radiology_Count = o1.ToString();
                    con1.Close();

              

                    // Radiology_Done depends only on whether Radiology_Value is non-empty, not on
                    // Radiology_Details, so it can exceed Radiology_Count. NULL values are
                    // excluded because NULL != '' is not true. The lab, procedure and pharmacy
                    // "Done" counts follow the same rule.
                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Radiology_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Radiology_Done = o1.ToString();
                    con1.Close();

                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Lab_Details = 'Yes' or Lab_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Lab_Count = o1.ToString();
                    con1.Close();

                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Lab_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Lab_Done = o1.ToString();
                    con1.Close();

                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Procedure_Details = 'Yes' or Procedure_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Procedures_Count = o1.ToString();
                    con1.Close();

                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Procedure_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Procedures_Done = o1.ToString();
                    con1.Close();

                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (Pharmacy_Details = 'Yes' or Pharmacy_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Pharmacy_Count = o1.ToString();
                    con1.Close();

                    // Pharmacy_Done is based on the OP_Pharmacy_Value column, unlike the other
                    // "Done" counts, which use a column named after their section.
                    cmd1 = new MySqlCommand(@"SELECT Count(*) FROM qms.er_followup_data where Doctor=@Doctor and (OP_Pharmacy_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", con1);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@Doctor", ds.Rows[i]["Careprovider"].ToString());
                    cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd1.Parameters.AddWithValue("@ToDate", q.ToDate);
                    con1.Open();
                    o1 = cmd1.ExecuteScalar();
                    if (o1 == null) o1 = 0;
                    obj.Pharmacy_Done = o1.ToString();
                    con1.Close();

                    // A doctor's row is added only after all eleven counts succeed. An exception
                    // inside the loop stops it and leaves the rows already finished.
                    list123.Add(obj);
                }
                // constr is closed only here, after the loop completes.
                constr.Close();

            }
            catch (Exception ex)
            {

            }
            // The returned list may be empty or partial, either when no visits match or when a
            // query failed partway through.
            return list123;
        }




    }

 

}
