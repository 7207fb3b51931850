/*
 * Exposes POST endpoints that read service, patient and follow-up rows from MySQL tables and copy
 * each row into QMSModel or LicenseModel objects for the caller. Each method opens its own
 * connection and binds request fields through Text, so a null field is sent as an empty string. It
 * then fills a DataSet or reads rows, copies columns field by field, and numbers list items from
 * 1. Two lookups query a user table and only match rows with Services_Ordered_Details='1' and
 * Blocked='0'. The PHC follow-up methods share one flag: the listing shows rows whose PHC_Folowup
 * is '0', the save call sets it to '1', and the report reads only rows set to '1'.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Web;
using System.Web.Http;
using System.Web.UI.WebControls;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Convert.ToString(object) turns null into an empty string and leaves other strings
        /// unchanged, so each parameter bound through this helper carries a real value rather than
        /// null.
        /// </summary>
        private static string Text(object value)
        {
            return Convert.ToString(value);
        }

        /// <summary>
        /// Takes a QMSModel from the POST body and returns every row of the item-wise service table
        /// whose SERVICE NAME equals q.Service_Name exactly. The match is on the whole name, so
        /// names taken from Get_Service_Name_List will match.
        /// </summary>
        [HttpPost, Route("api/License/Get_Item_Wise_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Item_Wise_Details(QMSModel q)
        {
            // Created before the try block so that the method always returns a list: empty when
            // nothing matches or a failure occurs before the first row is added.
            List<QMSModel> jobs = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports"));
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports.`itemwise service_jdoe` where `SERVICE NAME`=@ServiceName", con);
                // A null Service_Name becomes "" through Text, so the query then matches only rows
                // whose SERVICE NAME is empty.
                cmd.Parameters.AddWithValue("@ServiceName", Text(q.Service_Name));
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                // Fill leaves an already-open connection open, which is why the connection is
                // closed explicitly once the table has been read.
                con.Open();
                adapter = new MySqlDataAdapter(cmd);
                DataTable dataTable = new DataTable();
                DataSet ds = new DataSet();
                adapter.Fill(ds, "itemwise");
                // Fill adds one table named "itemwise" to the new DataSet, so index 0 is that
                // table even when the query returns no rows.
                dataTable = ds.Tables[0];
                con.Close();

                // Zero rows skip the loop, and the empty list is returned.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    // SNo is a 1-based position in the query's row order: the first row gets 1,
                    // the fifth gets 5. It is not read from the table.
                    job.SNo = i + 1;
                    // Indexing by a column name that the result lacks throws, which ends the loop
                    // inside the try; rows added before that point are still returned. DBNull
                    // values become "" through ToString.
                    job.EncounterNo = dataTable.Rows[i]["ENCOUNTER"].ToString();
                    job.UHID = dataTable.Rows[i]["UHID"].ToString();
                    job.PatientName = dataTable.Rows[i]["PATIENT NAME"].ToString();
                    job.Patient_Type = dataTable.Rows[i]["PATIENT TYPE"].ToString();
                    job.Service_Group_Name = dataTable.Rows[i]["SERVICE GROUPNAME"].ToString();
                    job.Service_Code = dataTable.Rows[i]["SERVICE CODE"].ToString();
                    job.Service_Name = dataTable.Rows[i]["SERVICE NAME"].ToString();
                    job.Service_Qty = dataTable.Rows[i]["SERVICE QTY"].ToString();
                    job.Service_UnitPrice = dataTable.Rows[i]["SERVICE UNITPRICE"].ToString();
                    job.Service_Discount = dataTable.Rows[i]["SERVICE DISCOUNT"].ToString();
                    job.Service_Qty = dataTable.Rows[i]["SERVICE QTY"].ToString();
                    job.Service_Amount = dataTable.Rows[i]["SERVICE AMOUNT"].ToString();
                    job.Bill_Type = dataTable.Rows[i]["BILL TYPE"].ToString();
                    job.BILL_DATE = dataTable.Rows[i]["BILL DATE"].ToString();
                    job.Service_Qty = dataTable.Rows[i]["SERVICE QTY"].ToString();
                    job.BillNo = dataTable.Rows[i]["BILL NO"].ToString();
                    job.DoctorName = dataTable.Rows[i]["DOCTOR NAME"].ToString();
                    job.Specialty = dataTable.Rows[i]["SPECIALITY"].ToString();
                    job.Ward = dataTable.Rows[i]["WARD"].ToString();
                    job.Bed = dataTable.Rows[i]["BED"].ToString();
                    job.Bed_Type = dataTable.Rows[i]["BED TYPE"].ToString();
                    job.Company = dataTable.Rows[i]["COMPANY"].ToString();
                    job.City = dataTable.Rows[i]["CITY"].ToString();
                    job.State = dataTable.Rows[i]["STATE"].ToString();
                    job.Country = dataTable.Rows[i]["COUNTRY"].ToString();
                    job.Package_Name = dataTable.Rows[i]["PACKAGE NAME"].ToString();
                    job.Package_Value = dataTable.Rows[i]["PACKAGE VALUE"].ToString();
                    job.SATELLITE_LOCATION_NAME = dataTable.Rows[i]["SATELLITE LOCATION NAME"].ToString();

                    // Every model is added only after all of its columns have been copied, so the
                    // list never holds a half-filled entry.
                    jobs.Add(job);
                }
                con.Close();

            }
            catch (Exception ex)
            {

            }
            // Exceptions from opening, querying or mapping are caught above, so callers get the
            // list in whatever state it reached and no error signal.
            return jobs;
        }

        /// <summary>
        /// Uses the same query, parameter and column mapping as Get_Item_Wise_Details, but reads
        /// the suffixed item-wise table. A change to the column mapping has to be made in both
        /// methods to keep them in step.
        /// </summary>
        [HttpPost, Route("api/License/Get_Item_Wise_Details_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Item_Wise_Details_PELMELIX(QMSModel q)
        {
            List<QMSModel> jobs = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports"));
                // The WHERE clause is the same exact match on SERVICE NAME as in the unsuffixed
                // method, with a null Service_Name bound as "".
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports.`itemwise service_jdoe_pelmelix` where `SERVICE NAME`=@ServiceName", con);
                cmd.Parameters.AddWithValue("@ServiceName", Text(q.Service_Name));
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                con.Open();
                adapter = new MySqlDataAdapter(cmd);
                DataTable dataTable = new DataTable();
                DataSet ds = new DataSet();
                adapter.Fill(ds, "itemwise");
                dataTable = ds.Tables[0];
                con.Close();

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = i + 1;
                    job.EncounterNo = dataTable.Rows[i]["ENCOUNTER"].ToString();
                    job.UHID = dataTable.Rows[i]["UHID"].ToString();
                    job.PatientName = dataTable.Rows[i]["PATIENT NAME"].ToString();
                    job.Patient_Type = dataTable.Rows[i]["PATIENT TYPE"].ToString();
                    job.Service_Group_Name = dataTable.Rows[i]["SERVICE GROUPNAME"].ToString();
                    job.Service_Code = dataTable.Rows[i]["SERVICE CODE"].ToString();
                    job.Service_Name = dataTable.Rows[i]["SERVICE NAME"].ToString();
                    job.Service_Qty = dataTable.Rows[i]["SERVICE QTY"].ToString();
                    job.Service_UnitPrice = dataTable.Rows[i]["SERVICE UNITPRICE"].ToString();
                    job.Service_Discount = dataTable.Rows[i]["SERVICE DISCOUNT"].ToString();
                    job.Service_Qty = dataTable.Rows[i]["SERVICE QTY"].ToString();
                    job.Service_Amount = dataTable.Rows[i]["SERVICE AMOUNT"].ToString();
                    job.Bill_Type = dataTable.Rows[i]["BILL TYPE"].ToString();
                    job.BILL_DATE = dataTable.Rows[i]["BILL DATE"].ToString();
                    job.Service_Qty = dataTable.Rows[i]["SERVICE QTY"].ToString();
                    job.BillNo = dataTable.Rows[i]["BILL NO"].ToString();
                    job.DoctorName = dataTable.Rows[i]["DOCTOR NAME"].ToString();
                    job.Specialty = dataTable.Rows[i]["SPECIALITY"].ToString();
                    job.Ward = dataTable.Rows[i]["WARD"].ToString();
                    job.Bed = dataTable.Rows[i]["BED"].ToString();
                    job.Bed_Type = dataTable.Rows[i]["BED TYPE"].ToString();
                    job.Company = dataTable.Rows[i]["COMPANY"].ToString();
                    job.City = dataTable.Rows[i]["CITY"].ToString();
                    job.State = dataTable.Rows[i]["STATE"].ToString();
                    job.Country = dataTable.Rows[i]["COUNTRY"].ToString();
                    job.Package_Name = dataTable.Rows[i]["PACKAGE NAME"].ToString();
                    job.Package_Value = dataTable.Rows[i]["PACKAGE VALUE"].ToString();
                    job.SATELLITE_LOCATION_NAME = dataTable.Rows[i]["SATELLITE LOCATION NAME"].ToString();

                    jobs.Add(job);
                }
                con.Close();

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        /// <summary>
        /// Returns the distinct service names from the item-wise table. Only SERVICE NAME is copied
        /// into each model; the request body is not read.
        /// </summary>
        [HttpPost, Route("api/License/Get_Service_Name_List")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Service_Name_List(QMSModel q)
        {
            List<QMSModel> jobs = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports"));
                // The NOT IN list drops the named service groups and rows with an empty group
                // name. GROUP BY on SERVICE NAME yields one row per distinct name, so a name
                // spread over many bills appears only once.
                MySqlCommand cmd = new MySqlCommand("SELECT `Service GroupName`,`SERVICE NAME` FROM reports.`itemwise service_jdoe`  WHERE `Service GroupName` NOT IN ('ROOM RENT','PHARMACY','','BED CHARGES','PROFESSIONAL FEES','RADIOLOGY')  GROUP BY  `SERVICE NAME`", con);
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                con.Open();
                adapter = new MySqlDataAdapter(cmd);
                DataTable dataTable = new DataTable();
                DataSet ds = new DataSet();
                adapter.Fill(ds, "itemwise");
                dataTable = ds.Tables[0];
                con.Close();

                // SNo numbers the distinct names from 1 in the order MySQL returns the groups. No
                // ORDER BY is given, so that order is not fixed by this query.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = i + 1;
                    job.Service_Name = dataTable.Rows[i]["SERVICE NAME"].ToString();

                    jobs.Add(job);
                }
                con.Close();

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }


        /// <summary>
        /// Returns the distinct service names from the suffixed item-wise table, with the same
        /// group exclusions as Get_Service_Name_List; the two lists feed the two matching item-wise
        /// detail endpoints.
        /// </summary>
        [HttpPost, Route("api/License/Get_Service_Name_List_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Service_Name_List_PELMELIX(QMSModel q)
        {
            List<QMSModel> jobs = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports"));
                // The suffixed table gets the same filter and grouping as Get_Service_Name_List,
                // so each service name appears at most once.
                MySqlCommand cmd = new MySqlCommand("SELECT `Service GroupName`,`SERVICE NAME` FROM reports.`itemwise service_jdoe_pelmelix`  WHERE `Service GroupName` NOT IN ('ROOM RENT','PHARMACY','','BED CHARGES','PROFESSIONAL FEES','RADIOLOGY')  GROUP BY  `SERVICE NAME`", con);
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                con.Open();
                adapter = new MySqlDataAdapter(cmd);
                DataTable dataTable = new DataTable();
                DataSet ds = new DataSet();
                adapter.Fill(ds, "itemwise");
                dataTable = ds.Tables[0];
                con.Close();

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = i + 1;
                    job.Service_Name = dataTable.Rows[i]["SERVICE NAME"].ToString();

                    jobs.Add(job);
                }
                con.Close();

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        /// <summary>
        /// Checks a username and password against the user table and, on a match, fills EmpName and
        /// Department. It returns the same LicenseModel it received, with ReturnStatus 1 on success
        /// and 0 with "Invalid Login" otherwise.
        /// </summary>
        [HttpPost, Route("api/License/LoginCheck_Services_Ordered_Details")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Services_Ordered_Details(LicenseModel job)
        {
            MySqlDataReader reader;
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();

            // The count only includes rows that have the Services_Ordered_Details flag set to '1'
            // and Blocked set to '0', so a correct password on a blocked account or one without
            // the flag still counts 0.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Services_Ordered_Details='1' and Blocked='0'", con);
            cmd.Parameters.AddWithValue("@UserName", Text(job.UserName));
            cmd.Parameters.AddWithValue("@Password", Text(job.Password));
            cmd.CommandType = CommandType.Text;
            con.Open();
            // This first query runs outside the try block, so a connection or query failure here
            // reaches the caller as an exception rather than an empty result.
            object count = cmd.ExecuteScalar();
            if (count == null)
                count = 0;
            con.Close();

            try
            {
                int istatus = Convert.ToInt32(count.ToString());
                // Only a count of exactly 1 passes: with two matching rows the count is 2 and the
                // result is "Invalid Login", the same as with 0.
                if (istatus == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The second query matches on username alone, without the password, flag or
                    // block conditions already checked by the count.
                    cmd = new MySqlCommand("Select empname,department from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", Text(job.UserName));
                    con.Open();
                    reader = cmd.ExecuteReader();
                    // When several rows share the username, each read overwrites the fields, so
                    // the last row returned supplies EmpName and Department.
                    while (reader.Read())
                    {
                        job.EmpName = reader["empname"].ToString();
                        job.Department = reader["department"].ToString();
                    }
                    con.Close();
                }
                else
                {
                    // EmpName and Department keep whatever values the caller sent, because they
                    // are only set on success.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex)
            {
            }
            // If the second query fails, the catch leaves ReturnStatus at 1 and ReturnMessage
            // empty while EmpName and Department may still be unset.
            return job;
        }

        /// <summary>
        /// Looks up the employee name for the employee number passed in job.UserName, under the
        /// same flag and block conditions as the login count. Only EmpName is changed, and the rest
        /// of the model is echoed back.
        /// </summary>
        [HttpPost, Route("api/License/Get_User_Name_for_Service_Ordered_Details")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_for_Service_Ordered_Details(LicenseModel job)
        {
            MySqlDataReader reader;
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd;

            try
            {
                con.Open();
                // Matches empno, not the Username column used by
                // LoginCheck_Services_Ordered_Details, so the caller must pass an employee number
                // here.
                cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and Services_Ordered_Details='1' and Blocked='0'", con);
                cmd.Parameters.AddWithValue("@UserName", Text(job.UserName));
                // With no matching row the loop body never runs and EmpName keeps the value sent
                // in the request. With several rows, the last one read wins.
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    job.EmpName = reader["empname"].ToString();
                }
                // The handler below only catches System.Data.SqlClient.SqlException, which the
                // MySQL provider does not throw, so MySQL errors reach the caller.
                con.Close();
            }
            catch (SqlException ex)
            {

            }
            return job;
        }


        /// <summary>
        /// Lists outpatient visits for one doctor, department and day that still have
        /// OP_Folowup='0'. Each row is copied into a QMSModel that carries the table id, times and
        /// token number.
        /// </summary>
        [HttpPost, Route("api/License/Get_Patient_Details_OP_Followup_New")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_OP_Followup_New(QMSModel q)
        {
            List<QMSModel> jobs = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                // This method connects to a different host from the other methods in this class.
                // CURRENTDATE is compared to FromDate as given, and results are sorted by Time and
                // then TokenNo, which sets the order of the SNo numbers.
                MySqlCommand cmd = new MySqlCommand("SELECT * from his_revenue_daily_revenue_op_report where DOCTOR=@DoctorName and Department=@Department and OP_Folowup='0' and CURRENTDATE=@FromDate   order by Time,TokenNo", con);
                cmd.Parameters.AddWithValue("@DoctorName", Text(q.DoctorName));
                // Trim is called before Text, so a null Department throws here. The catch then
                // returns an empty list.
                cmd.Parameters.AddWithValue("@Department", Text(q.Department.Trim()));
                cmd.Parameters.AddWithValue("@FromDate", Text(q.FromDate));
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                con.Open();
                adapter = new MySqlDataAdapter(cmd);
                DataTable dataTable = new DataTable();
                DataSet ds = new DataSet();
                adapter.Fill(ds, "patientdetails_qms");
                dataTable = ds.Tables[0];
                con.Close();

                // Each row keeps its table id in job.id alongside the 1-based SNo, so the caller
                // can tell rows apart by id even when patient details repeat.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = i + 1;
                    job.id = dataTable.Rows[i]["id"].ToString();
                    job.UHID = dataTable.Rows[i]["UHID"].ToString();
                    job.PatientName = dataTable.Rows[i]["PATIENT NAME"].ToString();
                    job.DoctorName = dataTable.Rows[i]["DOCTOR"].ToString();
                    job.Department = dataTable.Rows[i]["DEPARTMENT"].ToString();
                    job.Status = dataTable.Rows[i]["STATUS"].ToString();
                    job.EncounterNo = dataTable.Rows[i]["ENCOUNTER NO"].ToString();
                    job.AppointmentDateTime = dataTable.Rows[i]["APPOINTMENTTIME"].ToString();
                    job.BILL_DATE = dataTable.Rows[i]["BILL DATE"].ToString();
                    job.BILL_TIME = dataTable.Rows[i]["BILL TIME"].ToString();
                    job.TokenNo = dataTable.Rows[i]["TOKENNO"].ToString();
                    jobs.Add(job);
                }
                con.Close();

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        /// <summary>
        /// Lists Preventive Health Care patients billed on one day whose PHC_Folowup is still '0'.
        /// These are the rows Save_File_Path_for_Uploads_PHC updates and
        /// Get_Patient_Details_PHC_Followup_Report later reads.
        /// </summary>
        [HttpPost, Route("api/License/Get_Patient_Details_PHC_Followup")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_PHC_Followup(QMSModel q)
        {
            List<QMSModel> jobs = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                // STR_TO_DATE with '%d-%M-%Y' parses a stored bill date written as day, full month
                // name and four-digit year, and DATE_FORMAT rewrites it as year-month-day with
                // two-digit month and day. FromDate must therefore be sent in that form for the
                // string comparison to match. GROUP BY Doctor, UHID returns one row per doctor and
                // patient pair, with the other columns taken from a row MySQL picks in each group.
                MySqlCommand cmd = new MySqlCommand("SELECT UHID,`PATIENT NAME`,DOCTOR,DEPARTMENT,`ENCOUNTER NO`,`BILL DATE` from daily_revenue_op_report where Department='Preventive Health Care' and  DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d')=@FromDate and PHC_Folowup='0' and `NET BILL AMOUNT` >=2 group by Doctor, UHID", con);
                cmd.Parameters.AddWithValue("@FromDate", Text(q.FromDate));
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                con.Open();
                adapter = new MySqlDataAdapter(cmd);
                DataTable dataTable = new DataTable();
                DataSet ds = new DataSet();
                adapter.Fill(ds, "patientdetails_qms");
                dataTable = ds.Tables[0];
                con.Close();

                // Only the six selected columns are copied; the other QMSModel fields stay at
                // their defaults.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = i + 1;

                    job.UHID = dataTable.Rows[i]["UHID"].ToString();
                    job.PatientName = dataTable.Rows[i]["PATIENT NAME"].ToString();
                    job.DoctorName = dataTable.Rows[i]["DOCTOR"].ToString();
                    job.Department = dataTable.Rows[i]["DEPARTMENT"].ToString();
                    job.EncounterNo = dataTable.Rows[i]["ENCOUNTER NO"].ToString();
                    job.BILL_DATE = dataTable.Rows[i]["BILL DATE"].ToString();
                    jobs.Add(job);
                }
                con.Close();

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        /// <summary>
        /// Writes the cross-referral, admission, radiology, lab, procedure, pharmacy and
        /// upload-path fields for one encounter and marks it as followed up. The same model comes
        /// back with ReturnStatus set when the update runs.
        /// </summary>
        [HttpPost, Route("api/License/Save_File_Path_for_Uploads_PHC")]
        [ActionName("CurrentMonth")]

        public QMSModel Save_File_Path_for_Uploads_PHC(QMSModel q)
        {



            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                // The UPDATE sets PHC_Folowup='1' and stamps Uploaded_Time from the database
                // clock, which moves the encounter out of Get_Patient_Details_PHC_Followup and
                // into the report. The remarks column for the first referral is named CR1_Remaks
                // in the table, and the report reads it back under that name. Every row with the
                // given `ENCOUNTER NO` is updated.
                MySqlCommand cmd = new MySqlCommand("Update daily_revenue_op_report Set Cross_Referral_Details_1=@Cross_Referral_Details_1, CR1_Consultation_Date=@CR1_Consultation_Date,CR1_Remaks=@CR1_Remarks, Cross_Referral_Details_2=@Cross_Referral_Details_2, CR2_Consultation_Date=@CR2_Consultation_Date,CR2_Remarks=@CR2_Remarks,Cross_Referral_Details_3=@Cross_Referral_Details_3,CR3_Consultation_Date=@CR3_Consultation_Date,CR3_Remarks=@CR3_Remarks,Cross_Referral_Details_4=@Cross_Referral_Details_4,CR4_Consultation_Date=@CR4_Consultation_Date,CR4_Remarks=@CR4_Remarks,Admission_Details=@Admission_Details,Admission_Date=@Admission_Date,Admission_Remarks=@Admission_Remarks,Radiology_Details=@Radiology_Details,Radiology_Date=@Radiology_Date,Radiology_Remarks=@Radiology_Remarks,Lab_Details=@Lab_Details,Lab_Date=@Lab_Date,Lab_Remarks=@Lab_Remarks,Procedure_Details=@Procedure_Details,Procedure_Date=@Procedure_Date,Procedure_Remarks=@Procedure_Remarks,Pharmacy_Details=@Pharmacy_Details,Upload_File_Path1=@Upload_File_Path1,Upload_File_Path2=@Upload_File_Path2,Uploaded_By=@Uploaded_By,PHC_Folowup='1',Uploaded_Time=(SELECT CURRENT_TIMESTAMP)  where `ENCOUNTER NO`=@EncounterNo ", con);
                cmd.Parameters.AddWithValue("@Cross_Referral_Details_1", Text(q.Cross_Referral_Details_1));
                cmd.Parameters.AddWithValue("@CR1_Consultation_Date", Text(q.CR1_Consultation_Date));
                cmd.Parameters.AddWithValue("@CR1_Remarks", Text(q.CR1_Remarks));
                cmd.Parameters.AddWithValue("@Cross_Referral_Details_2", Text(q.Cross_Referral_Details_2));
                cmd.Parameters.AddWithValue("@CR2_Consultation_Date", Text(q.CR2_Consultation_Date));
                cmd.Parameters.AddWithValue("@CR2_Remarks", Text(q.CR2_Remarks));
                cmd.Parameters.AddWithValue("@Cross_Referral_Details_3", Text(q.Cross_Referral_Details_3));
                cmd.Parameters.AddWithValue("@CR3_Consultation_Date", Text(q.CR3_Consultation_Date));
                cmd.Parameters.AddWithValue("@CR3_Remarks", Text(q.CR3_Remarks));
                cmd.Parameters.AddWithValue("@Cross_Referral_Details_4", Text(q.Cross_Referral_Details_4));
                cmd.Parameters.AddWithValue("@CR4_Consultation_Date", Text(q.CR4_Consultation_Date));
                cmd.Parameters.AddWithValue("@CR4_Remarks", Text(q.CR4_Remarks));
                cmd.Parameters.AddWithValue("@Admission_Details", Text(q.Admission_Details));
                cmd.Parameters.AddWithValue("@Admission_Date", Text(q.Admission_Date));
                cmd.Parameters.AddWithValue("@Admission_Remarks", Text(q.Admission_Remarks));
                cmd.Parameters.AddWithValue("@Radiology_Details", Text(q.Radiology_Details));
                cmd.Parameters.AddWithValue("@Radiology_Date", Text(q.Radiology_Date));
                cmd.Parameters.AddWithValue("@Radiology_Remarks", Text(q.Radiology_Remarks));
                // Lab, procedure and pharmacy details come from q.Lab, q.Procedure and q.Pharmacy,
                // while the file paths come from FileName and FileName2. The report returns them
                // as Lab_Details, Procedure_Details, Pharmacy_Details and Upload_File_Path1/2.
                cmd.Parameters.AddWithValue("@Lab_Details", Text(q.Lab));
                cmd.Parameters.AddWithValue("@Lab_Date", Text(q.Lab_Date));
                cmd.Parameters.AddWithValue("@Lab_Remarks", Text(q.Lab_Remarks));
                cmd.Parameters.AddWithValue("@Procedure_Details", Text(q.Procedure));
                cmd.Parameters.AddWithValue("@Procedure_Date", Text(q.Procedure_Date));
                cmd.Parameters.AddWithValue("@Procedure_Remarks", Text(q.Procedure_Remarks));
                cmd.Parameters.AddWithValue("@Pharmacy_Details", Text(q.Pharmacy));
                cmd.Parameters.AddWithValue("@Upload_File_Path1", Text(q.FileName));
                cmd.Parameters.AddWithValue("@Upload_File_Path2", Text(q.FileName2));
                cmd.Parameters.AddWithValue("@Uploaded_By", Text(q.Uploaded_By));
                cmd.Parameters.AddWithValue("@EncounterNo", Text(q.EncounterNo));
                // Runs after the parameters are bound, so it only changes the model echoed back;
                // the stored value was already "" through Text.
                if (q.CR1_Consultation_Date == null)
                {
                    q.CR1_Consultation_Date = "";
                }
                cmd.CommandType = CommandType.Text;
                con.Open();
                // m holds the number of rows updated, but it is not checked: an EncounterNo that
                // matches nothing still reaches the next line.
                int m = cmd.ExecuteNonQuery();
                // ReturnStatus becomes 1 whenever ExecuteNonQuery returns, even for zero updated
                // rows. If anything throws earlier, q comes back with ReturnStatus as the caller
                // sent it.
                q.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception ex)
            {

            }
            // The returned object is the request model itself, updated in place.
            return q;
        }



        /// <summary>
        /// Reports Preventive Health Care encounters whose follow-up was saved (PHC_Folowup='1')
        /// and whose bill date falls between FromDate and ToDate, returning the stored referral and
        /// upload details.
        /// </summary>
        [HttpPost, Route("api/License/Get_Patient_Details_PHC_Followup_Report")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_PHC_Followup_Report(QMSModel q)
        {
            List<QMSModel> jobs = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                // Both bounds use the same year-month-day form as the listing query. BETWEEN is
                // inclusive, and with zero-padded year-month-day strings the text order matches
                // date order, so the same value for both bounds returns one day. Lab_Date,
                // Procedure_Date and their remarks are written by the save call but are not
                // selected here.
                MySqlCommand cmd = new MySqlCommand("SELECT UHID,`PATIENT NAME`,DOCTOR,DEPARTMENT,`ENCOUNTER NO`,`BILL DATE`,Cross_Referral_Details_1,CR1_Consultation_Date,CR1_Remaks,Cross_Referral_Details_2,CR2_Consultation_Date,CR2_Remarks,Cross_Referral_Details_3,CR3_Consultation_Date,CR3_Remarks,Cross_Referral_Details_4,CR4_Consultation_Date,CR4_Remarks,Admission_Details,Admission_Date,Admission_Remarks,Radiology_Details,Radiology_Date,Radiology_Remarks,Lab_Details,Procedure_Details,Pharmacy_Details,Upload_File_Path1,Upload_File_Path2 from daily_revenue_op_report where Department='Preventive Health Care' and DATE_FORMAT(STR_TO_DATE(`Bill Date`,'%d-%M-%Y'),'%Y-%m-%d') between @FromDate and @ToDate and PHC_Folowup='1'", con);
                cmd.Parameters.AddWithValue("@FromDate", Text(q.FromDate));
                cmd.Parameters.AddWithValue("@ToDate", Text(q.ToDate));
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                con.Open();
                adapter = new MySqlDataAdapter(cmd);
                DataTable dataTable = new DataTable();
                DataSet ds = new DataSet();
                adapter.Fill(ds, "patientdetails_qms");
                dataTable = ds.Tables[0];
                con.Close();

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.SNo = i + 1;
                    job.UHID = dataTable.Rows[i]["UHID"].ToString();
                    job.PatientName = dataTable.Rows[i]["PATIENT NAME"].ToString();
                    job.DoctorName = dataTable.Rows[i]["DOCTOR"].ToString();
                    job.Department = dataTable.Rows[i]["DEPARTMENT"].ToString();
                    job.EncounterNo = dataTable.Rows[i]["ENCOUNTER NO"].ToString();
                    job.BILL_DATE = dataTable.Rows[i]["BILL DATE"].ToString();
                    job.Cross_Referral_Details_1 = dataTable.Rows[i]["Cross_Referral_Details_1"].ToString();
                    job.CR1_Consultation_Date = dataTable.Rows[i]["CR1_Consultation_Date"].ToString();
                    // The table column is CR1_Remaks, and it is mapped into the model's
                    // CR1_Remarks property.
                    job.CR1_Remarks = dataTable.Rows[i]["CR1_Remaks"].ToString();
                    job.Cross_Referral_Details_2 = dataTable.Rows[i]["Cross_Referral_Details_2"].ToString();
                    job.CR2_Consultation_Date = dataTable.Rows[i]["CR2_Consultation_Date"].ToString();
                    job.CR2_Remarks = dataTable.Rows[i]["CR2_Remarks"].ToString();
                    job.Cross_Referral_Details_3 = dataTable.Rows[i]["Cross_Referral_Details_3"].ToString();
                    job.CR3_Consultation_Date = dataTable.Rows[i]["CR3_Consultation_Date"].ToString();
                    job.CR3_Remarks = dataTable.Rows[i]["CR3_Remarks"].ToString();
                    job.Cross_Referral_Details_4 = dataTable.Rows[i]["Cross_Referral_Details_4"].ToString();
                    job.CR4_Consultation_Date = dataTable.Rows[i]["CR4_Consultation_Date"].ToString();
                    job.CR4_Remarks = dataTable.Rows[i]["CR4_Remarks"].ToString();
                    job.Admission_Details = dataTable.Rows[i]["Admission_Details"].ToString();
                    job.Admission_Date = dataTable.Rows[i]["Admission_Date"].ToString();
                    job.Admission_Remarks = dataTable.Rows[i]["Admission_Remarks"].ToString();
                    job.Radiology_Details = dataTable.Rows[i]["Radiology_Details"].ToString();
                    job.Radiology_Date = dataTable.Rows[i]["Radiology_Date"].ToString();
                    job.Radiology_Remarks = dataTable.Rows[i]["Radiology_Remarks"].ToString();
                    // Lab_Details, Procedure_Details and Pharmacy_Details come back here under the
                    // column names written by the save call, not under the Lab, Procedure and
                    // Pharmacy properties it read them from.
                    job.Lab_Details = dataTable.Rows[i]["Lab_Details"].ToString();
                    job.Procedure_Details = dataTable.Rows[i]["Procedure_Details"].ToString();
                    job.Pharmacy_Details = dataTable.Rows[i]["Pharmacy_Details"].ToString();
                    job.Upload_File_Path1 = dataTable.Rows[i]["Upload_File_Path1"].ToString();
                    job.Upload_File_Path2 = dataTable.Rows[i]["Upload_File_Path2"].ToString();
                    jobs.Add(job);
                }
                con.Close();

            }
            catch (Exception ex)
            {

            }
            // As in the other list methods, a failure during query or mapping returns the rows
            // built so far, or an empty list.
            return jobs;
        }








    }




}
