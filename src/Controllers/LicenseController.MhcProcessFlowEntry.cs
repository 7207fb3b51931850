/*
 * HTTP POST endpoints that read hospital visit, follow-up and staff-login tables from MySQL and
 * write and read rows of a health-check process-flow table. Every endpoint builds a
 * MySqlConnection through CommonClass.getconnection, runs parameterised text commands, and copies
 * each result column into a string property of a model object. The two dashboard-style methods
 * pair a grouped or filtered visit query on one connection with per-row count queries on a second
 * connection. Most endpoints catch every exception and return whatever they had built by then. The
 * login check runs its first query outside its try block.
 */
using System.Web.Http;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;


using System.Net.Http;
using System.Web.Http.Cors;
using OnlineModel;
using System.Linq;
using System.Net.Http.Headers;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Builds one row per department and care-provider pair for visits in the inclusive date
        /// range, then attaches ten follow-up counts per row. Any exception stops the loop, and the
        /// rows added before it are still returned.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Data_for_Dashboard_OPD_New_Changes_Updated_Malar")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Data_for_Dashboard_OPD_New_Changes_Updated_Malar(IncidentModel q)
        {
            // Rows are appended in the order the grouped query returns them. On an empty range or
            // a failure before the loop the caller gets an empty list, not null.
            List<IncidentModel> list = new List<IncidentModel>();
            // Visit data and follow-up data are read through two separate connections, so the
            // outer DataTable is fully loaded before any per-row count query opens the second one.
            MySqlConnection myConn1 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_DB_PASSWORD;Convert Zero Datetime=True"));
            MySqlConnection myConn_OPFU = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

            try
            {
                myConn1.Open();
                DataTable dbdataset = new DataTable();


                // Groups by department and doctor. Total_Patient_Count counts distinct UHIDs, so a
                // patient seen twice by the same doctor in the range counts once. Service_count
                // counts the group's visits whose type is 'SERVICES'. Inpatient visits, blank
                // providers and the listed departments are excluded before grouping.
                MySqlCommand cmd = new MySqlCommand("SELECT `Visit ID`,Careprovider AS Doctor,DEPARTMENT,COUNT(DISTINCT UHID) AS 'Total_Patient_Count',(SELECT COUNT(CASE WHEN(`Patient Visit Type`='SERVICES') THEN `Patient Visit Type` END)) AS `Service_count`  FROM `patient visit` WHERE DATE(`Visit Date`) BETWEEN @FromDate AND @ToDate AND Locationame = 'MGMAD' AND `Patient Visit Type`!='Inpatient' AND DEPARTMENT != 'PREVENTIVE HEALTH CARE' AND DEPARTMENT NOT IN('', 'Emergency Medicine', 'Paediatrics Emergency', 'Rehabilitation Medicine', 'Anaesthesiology and Surgical ICU', 'Anesthesiology', 'Blood Bank', 'Cardiac Anaesthesia', 'Cardiac Anaesthesia and CT ICU', 'Home Care', 'Laboratory Services and Transfusion Medicine', 'Multidisciplinary ICU', 'Neuro Anaesthesia', 'Neuro Rehabilitation', 'Paediatric Rehabilitation', 'Paediatrics Home Care', 'Physiotherapy') AND Careprovider != '' GROUP BY DEPARTMENT, Careprovider; ", myConn1);

                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill loads every row into memory, so the loop below works on a disconnected copy
                // while the second connection issues its own commands.
                adapter.Fill(ds, "Department");
                dbdataset = ds.Tables[0];

                for (int i = 0; i < dbdataset.Rows.Count; i++)
                {
                    IncidentModel stk = new IncidentModel();
                    // Sno is the 1-based position in the result, so the first row gets 1.
                    stk.Sno = i + 1;
                    stk.DoctorName = dbdataset.Rows[i]["Doctor"].ToString();
                    // DataRow lookup by "Department" finds the column the query returns as
                    // DEPARTMENT, because DataColumnCollection falls back to a case-insensitive
                    // match when no exact name exists.
                    stk.Department = dbdataset.Rows[i]["Department"].ToString();
                    stk.Total_Patients = dbdataset.Rows[i]["Total_Patient_Count"].ToString();
                    stk.Service_Count = dbdataset.Rows[i]["Service_count"].ToString();

                    //OPFU
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where DATE_FORMAT(STR_TO_DATE(`Visit_Date`,'%d-%m-%Y'),'%Y-%m-%d') BETWEEN @FromDate AND @ToDate and Doctor= @Doctor ", myConn_OPFU);
                    // Visit_Date in the follow-up table is text in day-month-year form.
                    // STR_TO_DATE followed by DATE_FORMAT turns it into year-month-day text, so
                    // BETWEEN compares it in date order against the FromDate and ToDate values,
                    // which are passed through as given.
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    // The follow-up rows are matched to the visit row only by the doctor's name
                    // text. A doctor listed under two departments therefore gets the same
                    // follow-up counts on both rows.
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    // Each count opens the second connection and closes it again before the next
                    // command. MySqlConnection.Open throws on a connection that is already open,
                    // so every Open needs its Close in this order.
                    myConn_OPFU.Open();
                    object value1 = cmd.ExecuteScalar();
                    // COUNT(*) always yields one row. The null guard only turns a missing scalar
                    // into 0 so that ToString never runs on null.
                    if (value1 == null)
                        value1 = 0;
                    stk.Entry_Count = value1.ToString();
                    myConn_OPFU.Close();

                    // Admission_Count counts follow-ups marked 'Yes' or 'Completed'. The next
                    // query narrows this to 'Completed' alone, so Admission_Done is never larger
                    // than Admission_Count for the same doctor and range.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Admission_Details = 'Yes' or Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Admission_Count = value1.ToString();
                    myConn_OPFU.Close();

                    // Admission_Done counts only 'Completed' follow-ups, a subset of the rows
                    // counted just above.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Admission_Done = value1.ToString();
                    myConn_OPFU.Close();

                    // Radiology_Count counts rows whose Radiology_Details is 'Yes' or 'Completed',
                    // the same two-value rule as admissions.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Radiology_Details = 'Yes' or Radiology_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Radiology_Count = value1.ToString();
                    myConn_OPFU.Close();

                    // Radiology_Done counts rows with a non-empty Radiology_Value. A NULL value
                    // also fails the != '' test, so both empty and NULL values count as not done.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Radiology_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Radiology_Done = value1.ToString();
                    myConn_OPFU.Close();

                    // Lab_Count uses the 'Yes' or 'Completed' rule on Lab_Details.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Lab_Details = 'Yes' or Lab_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Lab_Count = value1.ToString();
                    myConn_OPFU.Close();

                    // Lab_Done counts rows whose Lab_Value is neither empty nor NULL, matching the
                    // radiology pair above.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Lab_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Lab_Done = value1.ToString();
                    myConn_OPFU.Close();

                    // Procedures_Count uses the 'Yes' or 'Completed' rule on Procedure_Details.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Procedure_Details = 'Yes' or Procedure_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Procedures_Count = value1.ToString();
                    myConn_OPFU.Close();

                    // Procedures_Done counts rows with a non-empty, non-NULL Procedure_Value.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Procedure_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Procedures_Done = value1.ToString();
                    myConn_OPFU.Close();

                    // Pharmacy_Count uses the 'Yes' or 'Completed' rule on Pharmacy_Details.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Pharmacy_Details = 'Yes' or Pharmacy_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Pharmacy_Count = value1.ToString();
                    myConn_OPFU.Close();

                    // Pharmacy_Done reads OP_Pharmacy_Value, not a Pharmacy_Value column, and
                    // counts the rows where that value is neither empty nor NULL.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (OP_Pharmacy_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@Doctor", dbdataset.Rows[i]["Doctor"].ToString());
                    myConn_OPFU.Open();
                    value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    stk.Pharmacy_Done = value1.ToString();
                    myConn_OPFU.Close();

                    // A row is added only after all ten counts succeed. If a count throws, that
                    // row is lost and the loop ends.
                    list.Add(stk);

                }


                myConn1.Close();



            }
            catch (Exception ex)
            {


            }
            // On failure the list holds only the rows completed before the exception. The caller
            // gets no error marker.
            return list;
        }


        /// <summary>
        /// Lists one day's non-inpatient visits for one department and location code, newest first.
        /// Each visit gets Status "1" when any follow-up row carries its visit ID and "0" when none
        /// does.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_ER_List_for_Document_Uploading_PHC")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_ER_List_for_Document_Uploading_PHC(IPReviewModel q)
        {
            List<IPReviewModel> list = new List<IPReviewModel>();
            MySqlConnection myConn1 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_DB_PASSWORD;Convert Zero Datetime=True"));
            MySqlConnection myConn_OPFU = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

            try
            {
                myConn1.Open();
                DataTable dbdataset = new DataTable();


                // DATE() drops the time part, so every visit on the FromDate day matches whatever
                // its hour. ORDER BY descending puts the latest visit at SNo 1.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE DATE(`Visit Date`)=@FromDate AND Department='Preventive Health Care' AND `Patient Visit Type`!='Inpatient' and Locationame='VALRALIN' order by `Visit Date` desc ", myConn1);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);

                MySqlDataAdapter da1 = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da1.Fill(ds, "er_next_review_date");
                dbdataset = ds.Tables[0];
                // Rows are numbered 1 upward in the descending time order set by the query.
                for (int i = 0; i < dbdataset.Rows.Count; i++)
                {
                    IPReviewModel stk = new IPReviewModel();
                    stk.SNo = i + 1;
                    // DateTime.Parse reads the column's text under the server's current culture.
                    // Text it cannot parse throws, which ends the loop, and the visits already
                    // added are still returned.
                    DateTime date = DateTime.Parse(dbdataset.Rows[i]["Visit Date"].ToString());
                    // EncounterDate_Dummy holds the same moment re-rendered as day-month-year with
                    // 24-hour time. EncounterDate keeps the raw column text.
                    stk.EncounterDate_Dummy = date.ToString("dd-MM-yyyy HH:mm");
                    stk.EncounterDate = dbdataset.Rows[i]["Visit Date"].ToString();
                    stk.UHID = dbdataset.Rows[i]["UHID"].ToString();
                    stk.EncounterNo = dbdataset.Rows[i]["Visit ID"].ToString();
                    stk.Patient_Name = dbdataset.Rows[i]["PatientName"].ToString();
                    stk.Age = dbdataset.Rows[i]["Age"].ToString();
                    stk.Sex = dbdataset.Rows[i]["Gender"].ToString();
                    stk.Doctor = dbdataset.Rows[i]["Careprovider"].ToString();
                    stk.Department = dbdataset.Rows[i]["Department"].ToString();
                    stk.Visit_Type_By_Patient = dbdataset.Rows[i]["Patient Visit Type"].ToString();
                    stk.Pay_Type = dbdataset.Rows[i]["Payor"].ToString();
                    stk.Referred_Type = dbdataset.Rows[i]["Referral Type"].ToString();
                    stk.Referred_By_Name = dbdataset.Rows[i]["Referred By"].ToString();
                    stk.MobileNo = dbdataset.Rows[i]["Mobile number"].ToString();
                    stk.State = dbdataset.Rows[i]["State"].ToString();
                    stk.Country = dbdataset.Rows[i]["Country"].ToString();

                    //OPFU
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where ENCOUNTERNO=@EncounterNo ", myConn_OPFU);
                    cmd.CommandType = CommandType.Text;
                    // The follow-up table is matched on ENCOUNTERNO against the visit's Visit ID
                    // text, one count query per visit.
                    cmd.Parameters.AddWithValue("@EncounterNo", dbdataset.Rows[i]["Visit ID"].ToString());
                    myConn_OPFU.Open();
                    object value1 = cmd.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    // COUNT never returns a negative, so the two checks below cover every value:
                    // one or more matches give "1", none gives "0".
                    int valww = Convert.ToInt32(value1.ToString());
                    if (valww > 0)
                        stk.Status = "1";
                    if (valww == 0)
                        stk.Status = "0";
                    // The follow-up connection is closed inside the loop so that the next
                    // iteration can open it again without Open throwing.
                    myConn_OPFU.Close();
                    list.Add(stk);

                }


                myConn1.Close();



            }
            catch (Exception ex)
            {


            }
            // Returns the rows built so far, or an empty list if the visit query itself failed.
            return list;
        }


        /// <summary>
        /// Looks up the employee name for an employee number, but only among users whose OPD_Tariff
        /// flag is 1. The incoming object is filled in and returned.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_OPD_Tariff")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_OPD_Tariff(LicenseModel job)
        {

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                con.Open();
                // The employee number arrives in the UserName property and is matched against the
                // empno column, not against a username column.
                MySqlCommand cmd1 = new MySqlCommand("Select empname from userdetails_complaint where empno=@EmpNo and (OPD_Tariff=1)", con);
                cmd1.Parameters.AddWithValue("@EmpNo", job.UserName);
                MySqlDataReader read;
                read = cmd1.ExecuteReader();
                // If several rows match, the last one read sets EmpName. If none match, EmpName
                // keeps whatever value the caller sent.
                while (read.Read())
                {
                    job.EmpName = read["empname"].ToString();
                }
                // Closing the connection also ends the open data reader.
                con.Close();


            }
            catch (Exception ex)
            {

            }
            // The same object comes back with at most EmpName changed. A failure leaves it exactly
            // as received.
            return job;
        }

        /// <summary>
        /// Checks a username and password against users who are not blocked and have the OPD_Tariff
        /// flag set. On success it loads the user's name, department and tariff flag into the
        /// returned object.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_OPD_Tariff")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_OPD_Tariff(LicenseModel job)
        {
            MySqlDataReader read;
            MySqlConnection myConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();

            // Blocked and OPD_Tariff are compared as the text '0' and '1'.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (OPD_Tariff='1')", myConn);

            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            // This Open and ExecuteScalar run before the try block, so a connection or query error
            // here leaves the method as an exception instead of a returned object.
            myConn.Open();
            object value1 = cmd.ExecuteScalar();
            if (value1 == null)
                value1 = 0;
            // The connection is closed here so that the profile query below can open it again.
            // Opening it while it is still open would throw.
            myConn.Close();
            try
            {
                int val11 = Convert.ToInt32(value1.ToString());
                // Exactly one matching row is required. A count of 0, or of 2 when duplicates
                // exist, both take the "Invalid Login" branch.
                if (val11 == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // The profile lookup filters on username only. It does not repeat the blocked
                    // or tariff conditions, which the count above already checked.
                    cmd = new MySqlCommand("Select empname,Department,OPD_Tariff from userdetails_complaint where username=@UserName", myConn);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    myConn.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        job.EmpName = read["empname"].ToString();
                        job.Department = read["Department"].ToString();
                        // AdminPriority receives the raw OPD_Tariff column text. After a
                        // successful login this is the same flag the count required to be '1'.
                        job.AdminPriority = read["OPD_Tariff"].ToString();
                    }
                    myConn.Close();


                }
                else
                {
                    // A failed check sets ReturnStatus to 0 and leaves EmpName and Department as
                    // the caller sent them.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }

            }
            catch (Exception ex)
            {
            }

            // ReturnStatus is 1 with an empty message on success and 0 with "Invalid Login"
            // otherwise. An exception after the count leaves whatever fields were set by then.
            return job;
        }

        /// <summary>
        /// Inserts one process-flow row built from the request's fields. The database sets the
        /// upload time, and status is always stored as '1'.
        /// </summary>
        [HttpPost]
        [Route("api/License/Add_MHC_Process_Flow_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Add_MHC_Process_Flow_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection myConn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The column list and the VALUES list are in the same order. A column added to one
                // must be added at the same position in the other, or values shift into the wrong
                // columns. Uploaded_Time comes from current_timestamp() on the database server,
                // not from the client clock.
                MySqlCommand cmd = new MySqlCommand(" insert into mhc_process_flow_data " +
                    "(UHID,EncounterNo,PatientName,DoctorName,Department,BillDate,ServiceCode,CountryType,PatientType,PackageName,Registration_Bill,Vitals,Fasting,PastHistory,XRay,USG,ECG,Echo,TMT,Mammo,BMD,Opthal,Cardiology_Consultation,ENT_Consultation,Gastroenterology_Consultation,Urology_Consultation,Dental_Consultation,Obgyn_Consultation,PP_Time,Audio,PFT,Pap_Smear,Uploaded_By,Uploaded_Time,status)" +
                    " values (@UHID,@EncounterNo,@PatientName,@DoctorName,@Department,@BillDate,@ServiceCode,@CountryType,@PatientType,@PackageName,@Registration_Bill,@Vitals,@Fasting,@PastHistory,@XRay,@USG,@ECG,@Echo,@TMT,@Mammo,@BMD,@Opthal,@Cardiology_Consultation,@ENT_Consultation,@Gastroenterology_Consultation,@Urology_Consultation,@Dental_Consultation,@Obgyn_Consultation,@PP_Time,@Audio,@PFT,@Pap_Smear,@Uploaded_By,(Select current_timestamp()),'1' ) ", myConn1);
                cmd.CommandType = CommandType.Text;
                // Each parameter maps one model property to the placeholder of the same name. Any
                // placeholder left without a parameter makes the insert fail.
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.Parameters.AddWithValue("@PatientName", q.PatientName);
                cmd.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                cmd.Parameters.AddWithValue("@BillDate", q.BillDate);
                cmd.Parameters.AddWithValue("@ServiceCode", q.ServiceCode);
                cmd.Parameters.AddWithValue("@CountryType", q.CountryType);
                cmd.Parameters.AddWithValue("@PatientType", q.PatientType);
                cmd.Parameters.AddWithValue("@PackageName", q.PackageName);
                cmd.Parameters.AddWithValue("@Registration_Bill", q.Registration_Bill);
                cmd.Parameters.AddWithValue("@Vitals", q.Vitals);
                cmd.Parameters.AddWithValue("@Fasting", q.Fasting);
                cmd.Parameters.AddWithValue("@PastHistory", q.PastHistory);
                cmd.Parameters.AddWithValue("@XRay", q.XRay);
                cmd.Parameters.AddWithValue("@USG", q.USG);
                cmd.Parameters.AddWithValue("@ECG", q.ECG);
                cmd.Parameters.AddWithValue("@Echo", q.Echo);
                cmd.Parameters.AddWithValue("@TMT", q.TMT);
                cmd.Parameters.AddWithValue("@Mammo", q.Mammo);
                cmd.Parameters.AddWithValue("@BMD", q.BMD);
                cmd.Parameters.AddWithValue("@Opthal", q.Opthal);
                cmd.Parameters.AddWithValue("@Cardiology_Consultation", q.Cardiology_Consultation);
                cmd.Parameters.AddWithValue("@ENT_Consultation", q.ENT_Consultation);
                cmd.Parameters.AddWithValue("@Gastroenterology_Consultation", q.Gastroenterology_Consultation);
                cmd.Parameters.AddWithValue("@Urology_Consultation", q.Urology_Consultation);
                cmd.Parameters.AddWithValue("@Dental_Consultation", q.Dental_Consultation);
                cmd.Parameters.AddWithValue("@Obgyn_Consultation", q.Obgyn_Consultation);
                cmd.Parameters.AddWithValue("@PP_Time", q.PP_Time);
                cmd.Parameters.AddWithValue("@Audio", q.Audio);
                cmd.Parameters.AddWithValue("@PFT", q.PFT);
                cmd.Parameters.AddWithValue("@Pap_Smear", q.Pap_Smear);
                cmd.Parameters.AddWithValue("@Uploaded_By", q.Uploaded_By);
                // ExecuteNonQuery returns the affected row count, which is 1 for a single
                // successful insert.
                myConn1.Open();
                int done = cmd.ExecuteNonQuery();
                myConn1.Close();
            }
            catch (Exception ex)
            {

            }

            // The request object is returned unchanged, so the response is the same whether or not
            // the insert succeeded.
            return q;
        }

        /// <summary>
        /// Returns the UHID of each process-flow row uploaded from two days before the database's
        /// current date through that date.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_MHC_Processs_Flow_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_MHC_Processs_Flow_Details(QMSModel q)
        {
            var list = new List<QMSModel>();
            MySqlConnection myConn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                myConn1.Open();
                DataTable dbdataset = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da12;
                DataSet ds = new DataSet();
                // With CURDATE() minus 2 days and minus 0 days as bounds, the window covers three
                // calendar days: two days ago, yesterday and today. The bounds come from the
                // server date, not from any request value.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between (SELECT DATE_SUB(CURDATE(), INTERVAL 2 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", myConn1);
                da12 = new MySqlDataAdapter(cmd);
                da12.Fill(ds, "mhc_process_flow_data");
                dbdataset = ds.Tables[0];
                // The connection is closed right after Fill. The loop reads only the in-memory
                // DataTable.
                myConn1.Close();
                for (int i = 0; i < dbdataset.Rows.Count; i++)
                {
                    QMSModel stk = new QMSModel();
                    // Trim removes surrounding whitespace, so UHIDs stored with padding come back
                    // bare.
                    stk.UHID = dbdataset.Rows[i]["UHID"].ToString().Trim();

                    list.Add(stk);

                }
            }
            catch (Exception ex)
            {

            }
            return list;
        }

        /// <summary>
        /// Returns every process-flow row whose upload date falls in the inclusive From_Date to
        /// To_Date range, with every stored column copied into a model.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_All_MHC_Processs_Flow_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_All_MHC_Processs_Flow_Details(HallBookingModel q)
        {
            var list = new List<HallBookingModel>();
            MySqlConnection myConn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                myConn1.Open();
                DataTable dbdataset = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da12;
                DataSet ds = new DataSet();
                // DATE(Uploaded_Time) drops the time part, so rows uploaded at any hour of To_Date
                // are included.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date ", myConn1);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da12 = new MySqlDataAdapter(cmd);
                da12.Fill(ds, "mhc_process_flow_data");
                dbdataset = ds.Tables[0];
                myConn1.Close();
                for (int i = 0; i < dbdataset.Rows.Count; i++)
                {
                    HallBookingModel stk = new HallBookingModel();
                    // SNo is the 1-based position of the row in the result order.
                    stk.SNo = i + 1;
                    stk.id = dbdataset.Rows[i]["id"].ToString();
                    stk.UHID = dbdataset.Rows[i]["UHID"].ToString();
                    stk.EncounterNo = dbdataset.Rows[i]["EncounterNo"].ToString();
                    stk.PatientName = dbdataset.Rows[i]["PatientName"].ToString();
                    stk.DoctorName = dbdataset.Rows[i]["DoctorName"].ToString();
                    stk.Department = dbdataset.Rows[i]["Department"].ToString();
                    stk.BillDate = dbdataset.Rows[i]["BillDate"].ToString();
                    stk.ServiceCode = dbdataset.Rows[i]["ServiceCode"].ToString();
                    stk.CountryType = dbdataset.Rows[i]["CountryType"].ToString();
                    stk.PatientType = dbdataset.Rows[i]["PatientType"].ToString();
                    stk.PackageName = dbdataset.Rows[i]["PackageName"].ToString();
                    stk.Registration_Bill = dbdataset.Rows[i]["Registration_Bill"].ToString();
                    stk.Vitals = dbdataset.Rows[i]["Vitals"].ToString();
                    stk.Fasting = dbdataset.Rows[i]["Fasting"].ToString();
                    stk.PastHistory = dbdataset.Rows[i]["PastHistory"].ToString();
                    stk.XRay = dbdataset.Rows[i]["XRay"].ToString();
                    stk.USG = dbdataset.Rows[i]["USG"].ToString();
                    stk.ECG = dbdataset.Rows[i]["ECG"].ToString();
                    stk.Echo = dbdataset.Rows[i]["Echo"].ToString();
                    stk.Pap_Smear = dbdataset.Rows[i]["Pap_Smear"].ToString();
                    stk.TMT = dbdataset.Rows[i]["TMT"].ToString();
                    stk.Mammo = dbdataset.Rows[i]["Mammo"].ToString();
                    stk.BMD = dbdataset.Rows[i]["BMD"].ToString();
                    stk.Opthal = dbdataset.Rows[i]["Opthal"].ToString();
                    stk.Cardiology_Consultation = dbdataset.Rows[i]["Cardiology_Consultation"].ToString();
                    stk.ENT_Consultation = dbdataset.Rows[i]["ENT_Consultation"].ToString();
                    stk.Gastroenterology_Consultation = dbdataset.Rows[i]["Gastroenterology_Consultation"].ToString();
                    stk.Urology_Consultation = dbdataset.Rows[i]["Urology_Consultation"].ToString();
                    stk.Dental_Consultation = dbdataset.Rows[i]["Dental_Consultation"].ToString();
                    stk.Obgyn_Consultation = dbdataset.Rows[i]["Obgyn_Consultation"].ToString();
                    stk.PP_Time = dbdataset.Rows[i]["PP_Time"].ToString();
                    stk.Audio = dbdataset.Rows[i]["Audio"].ToString();
                    stk.PFT = dbdataset.Rows[i]["PFT"].ToString();
                    stk.Uploaded_By = dbdataset.Rows[i]["Uploaded_By"].ToString();
                    stk.Uploaded_Time = dbdataset.Rows[i]["Uploaded_Time"].ToString();
                    // The insert writes a lowercase status column. Reading "Status" still finds
                    // it, because DataRow lookup by name falls back to a case-insensitive match.
                    stk.Status = dbdataset.Rows[i]["Status"].ToString();
                    list.Add(stk);

                }
            }
            catch (Exception ex)
            {

            }
            // The list holds all rows mapped before any exception, and is empty when nothing
            // matched or the query failed.
            return list;
        }

    }
}
