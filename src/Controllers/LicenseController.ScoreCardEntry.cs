/*
 * Exposes HTTP endpoints over several MySQL databases for three jobs: sending outsourced lab
 * reports, recording and reviewing surgical score cards, and listing phone directory entries.
 * Every action builds its own connection from a literal string passed through
 * CommonClass.getconnection, runs parameterised SQL, and copies columns into a model object or
 * list that is returned as the response. Get_Patient_Details_for_Lab_Reports_Sending_for_Outsource
 * lists reports with STATUS '0', and Update_Status_for_Lab_Outsource sets that status to '1', so a
 * report it marks drops out of the next listing. LoginCheck_Score_Card returns the user's
 * Score_Card_Quality as AdminPriority, which Get_Score_Card_Details branches on when the caller
 * sends it back. Score cards written by the three insert actions are what Get_OT_Done_List_Details
 * counts per encounter. Every action ends in a catch that discards the exception and returns
 * whatever had been filled in so far.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using System.Web.Http;
using MySql.Data.MySqlClient;
using OnlineModel;
using System.Data;
using System.Net.Http;
using System.Web;
using System.Web.Http.Cors;
using System.Net.Mail;
using System.Net.Http.Headers;
using System.Data.SqlClient;
using String = System.String;
using System.Windows;
using System.DirectoryServices.AccountManagement;
using System.Net.Mime;
using Newtonsoft.Json;

namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {

        /// <summary>
        /// Builds one QMSModel per outpatient report uploaded the previous day that still has
        /// STATUS '0'. The patient's mobile number is looked up in a second database, one query per
        /// report. SNo is numbered from 1 in the order the rows come back.
        /// </summary>
        [HttpGet, Route("api/License/Get_Patient_Details_for_Lab_Reports_Sending_for_Outsource")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Lab_Reports_Sending_for_Outsource()
        {
            List<QMSModel> AgeList = new List<QMSModel>();

            // Conn reads the upload table and Conn_HIS reads the registration table. They are
            // separate connections, so the bulk read finishes and closes before the per-row
            // lookups begin.
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
            MySqlConnection Conn_HIS = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=HIS"));
            try
            {
                Conn.Open();
                DataTable dt = new DataTable();
                // STR_TO_DATE parses the text column as day, full month name and year. The date is
                // reformatted and compared with CURDATE() minus one day, so only rows uploaded
                // yesterday match, whatever day the call is made. Rows for other patient types, or
                // with STATUS other than '0', are left out.
                MySqlCommand Cmd = new MySqlCommand("SELECT * FROM lab_reports.outsource_lab_report_upload where DATE_FORMAT(STR_TO_DATE(`REPORT UPLOADED DATETIME`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 1 DAY)) and `PATIENT TYPE`='OP'  and STATUS='0'", Conn);
                MySqlDataAdapter dap = new MySqlDataAdapter(Cmd);
                DataSet ds = new DataSet();
                dap.Fill(ds, "outsource_lab_report_upload");
                dt = ds.Tables[0];
                // The adapter has already loaded every row into dt, so the connection can be
                // closed before the loop walks the table.
                Conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel Ques = new QMSModel();
                    Ques.SNo = i + 1;
                    Ques.UHID = dt.Rows[i]["UHID"].ToString();
                    // LIMIT 1 caps the lookup at one registration row per UHID. If the UHID is not
                    // registered, Mobile_No is left at its default.
                    Cmd = new MySqlCommand("SELECT * FROM `new registration report` WHERE UHID=@UHID" + " limit 1", Conn_HIS);
                    Cmd.Parameters.AddWithValue("@UHID", dt.Rows[i]["UHID"].ToString());
                    // Conn_HIS is opened and closed once per report, so N reports cost N round
                    // trips. An exception here ends the loop, and the list returned holds only the
                    // reports handled before it.
                    Conn_HIS.Open();
                    MySqlDataReader dr_HIS = Cmd.ExecuteReader();
                    while (dr_HIS.Read())
                    {
                        Ques.Mobile_No = dr_HIS["Mobile No"].ToString();
                    }
                    Conn_HIS.Close();
                    Ques.EncounterNo = dt.Rows[i]["ENCOUNTER NR"].ToString();
                    Ques.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                    DateTime dummy;
                    // TryParse uses the server's current culture. When the sample-collected text
                    // parses, BillDate gets the day/month/year form, for example 05/03/2024. When
                    // it does not parse, BillDate is an empty string rather than an error.
                    Ques.BillDate = DateTime.TryParse(dt.Rows[i]["SAMPLE COLLECTED DATETIME"].ToString(), out dummy) ? dummy.ToString("dd/MM/yyyy") : "";
                    Ques.Report_URL = dt.Rows[i]["REPORT FILE NAME"].ToString();
                    Ques.SATELLITE_LOCATION_NAME = dt.Rows[i]["SATELLITE LOCATION NAME"].ToString();
                    AgeList.Add(Ques);
                }

            }
            catch (Exception Imb)
            {

            }
            // On any failure the list is returned as it stands, so callers see an empty or
            // shortened list, not an error.
            return AgeList;
        }

        /// <summary>
        /// Marks every upload row with the given encounter number as sent (Status '1'), and stores
        /// the mobile number the report went to along with the server's current timestamp. Once
        /// this runs, those rows no longer match the STATUS '0' filter of the listing endpoint.
        /// </summary>
        [HttpPost, Route("api/License/Update_Status_for_Lab_Outsource")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Status_for_Lab_Outsource(QMSModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
                // The WHERE clause matches on encounter number only. If one encounter has several
                // uploaded reports, all of them are updated together.
                MySqlCommand Cmd = new MySqlCommand("Update outsource_lab_report_upload set Status='1',Report_Sent_Mobile_No=@MobileNo,Report_Triggeed_Time=(Select current_timestamp()) where `ENCOUNTER NR`=@EncounterNo", Conn);
                // Prefixing "" turns a null property into an empty string. The parameter is then
                // sent as '' rather than NULL.
                Cmd.Parameters.AddWithValue("@MobileNo", "" + q.MobileNo);
                Cmd.Parameters.AddWithValue("@EncounterNo", "" + q.EncounterNo);
                Cmd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                int r = Cmd.ExecuteNonQuery();
                // ReturnStatus is set to 1 as soon as the statement runs, whatever count r holds,
                // so an encounter that matched no row still returns 1. If the update throws,
                // ReturnStatus keeps the value the caller sent.
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception Ex)
            {
                
            }
            return q;
        }


        /// <summary>
        /// Echoes each posted surgery record back with a running SNo and adds RecordCount, the
        /// number of score cards already stored for that encounter. The count comes from the
        /// ENCOUNTER_NO_DUMMY and PATIENT_NAME_DUMMY fields, which are copied into ENCOUNTER_NO and
        /// Patient_Name on the output.
        /// </summary>
        [HttpPost, Route("api/License/Get_OT_Done_List_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_OT_Done_List_Details(List<HallBookingModel> Ques)
        {
            List<HallBookingModel> AgeList = new List<HallBookingModel>();

            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {                
                int i = 0;
               
                // The connection is opened and closed once per posted item. A null posted list
                // throws on the foreach, and the catch below then returns an empty list.
                foreach (HallBookingModel q in Ques)
                {
                    HallBookingModel Ques2 = new HallBookingModel();
                    MySqlCommand Cmd_1 = new MySqlCommand("SELECT Count(*) from his_db.Score_Card_Details where `ENCOUNTER_NO`=@EncounterNo ", Conn);
                    Cmd_1.Parameters.AddWithValue("@EncounterNo", "" + q.ENCOUNTER_NO_DUMMY);
                    Cmd_1.CommandType = System.Data.CommandType.Text;
                    Conn.Open();
                    // COUNT(*) returns a single row, but the null guard still makes sure
                    // value1.ToString() below has something to work on.
                    object value1 = Cmd_1.ExecuteScalar();
                    if (value1 == null)
                        value1 = 0;
                    Conn.Close();
                    Ques2.SNo = i + 1;
                    Ques2.UHID = q.UHID;
                    Ques2.ENCOUNTER_NO = q.ENCOUNTER_NO_DUMMY;
                    Ques2.Patient_Name = q.PATIENT_NAME_DUMMY;
                    Ques2.NAME_OF_THE_SURGEON = q.NAME_OF_THE_SURGEON;
                    Ques2.DATE_OF_SURGERY = q.DATE_OF_SURGERY;
                    Ques2.Department = q.Department;
                    Ques2.SURGEON_DOCTOR_ID = q.SURGEON_DOCTOR_ID;
                    // ExecuteScalar returns the count boxed as a number, and it is read back here
                    // through its string form. For example, an encounter with two stored score
                    // cards gives RecordCount 2, and one with none gives 0.
                    Ques2.RecordCount = Convert.ToInt32(value1.ToString());
                    AgeList.Add(Ques2);
                    i++;
                }

            }
            catch (Exception Imb)
            {

            }
            return AgeList;
        }

        /// <summary>
        /// Saves one score-card row. Its total is the sum of four numeric ratings, and it is
        /// stamped with the server time and a fixed location code. The two _for_ variants below are
        /// identical apart from that code.
        /// </summary>
        [HttpPost, Route("api/License/Insert_Score_Card_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_Score_Card_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The four ratings arrive as strings and are converted with Convert.ToInt32. For
                // example, "3", "2", "4" and "5" give 14, and a null rating counts as 0. Text that
                // is not a number throws FormatException, so nothing is inserted and ReturnStatus
                // keeps its incoming value.
                int TOTAL_SCORE = Convert.ToInt32(q.STATED_SURGICAL_OUTCOME) + Convert.ToInt32(q.PERI_POST_OPERATIVE_COMPLICATIONS) + Convert.ToInt32(q.RESOURCE_UTILISATION) + Convert.ToInt32(q.PATIENT_SATISFACTION_WITH_OUTCOME);               
                                
                // TOTAL_SCORE is written into the SQL text as a quoted literal, not bound as a
                // parameter. Registered_Time comes from the database server's clock, not the web
                // server's.
                MySqlCommand Cmd = new MySqlCommand("Insert into Score_Card_Details(UHID,ENCOUNTER_NO,PATIENT_NAME,NAME_OF_THE_SURGEON,Expected_Discharge_Date,PREOPERATIVE_DIAGNOSIS,NAME_OF_THE_SURGERY,DATE_OF_SURGERY,STATED_SURGICAL_OUTCOME,STATED_SURGICAL_OUTCOME_REMARKS,PERI_POST_OPERATIVE_COMPLICATIONS,PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS,RESOURCE_UTILISATION,RESOURCE_UTILISATION_REMARKS,PATIENT_SATISFACTION_WITH_OUTCOME,PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS,TOTAL_SCORE,Registered_By,Registered_Time,Location)" +
                "" +
                " values (@UHID,@ENCOUNTER_NO,@PATIENT_NAME,@NAME_OF_THE_SURGEON,@Expected_Discharge_Date,@PREOPERATIVE_DIAGNOSIS,@NAME_OF_THE_SURGERY,@DATE_OF_SURGERY,@STATED_SURGICAL_OUTCOME,@Remaks1,@PERI_POST_OPERATIVE_COMPLICATIONS,@Remaks2,@RESOURCE_UTILISATION,@Remaks3,@PATIENT_SATISFACTION_WITH_OUTCOME,@Remaks4,'" + TOTAL_SCORE + "',@Registered_By" +
                ",(Select current_timestamp()),'MGMHC')", Conn);
                Cmd.Parameters.AddWithValue("@UHID", "" + q.UHID);
                Cmd.Parameters.AddWithValue("@ENCOUNTER_NO", "" + q.ENCOUNTER_NO);
                Cmd.Parameters.AddWithValue("@PATIENT_NAME", "" + q.Patient_Name);
                // The surgeon and surgery-date columns are filled from Surgeon_Name and
                // Surgery_Date. These are not the NAME_OF_THE_SURGEON and DATE_OF_SURGERY
                // properties that Get_OT_Done_List_Details fills, so clients must set these two.
                Cmd.Parameters.AddWithValue("@NAME_OF_THE_SURGEON", "" + q.Surgeon_Name);
                Cmd.Parameters.AddWithValue("@Expected_Discharge_Date", "" + q.Expected_Discharge_Date);
                Cmd.Parameters.AddWithValue("@PREOPERATIVE_DIAGNOSIS", "" + q.PREOPERATIVE_DIAGNOSIS);
                Cmd.Parameters.AddWithValue("@NAME_OF_THE_SURGERY", "" + q.NAME_OF_THE_SURGERY);
                Cmd.Parameters.AddWithValue("@DATE_OF_SURGERY", "" + q.Surgery_Date);
                Cmd.Parameters.AddWithValue("@STATED_SURGICAL_OUTCOME", "" + q.STATED_SURGICAL_OUTCOME);
                Cmd.Parameters.AddWithValue("@Remaks1", "" + q.Remaks1);
                Cmd.Parameters.AddWithValue("@PERI_POST_OPERATIVE_COMPLICATIONS", "" + q.PERI_POST_OPERATIVE_COMPLICATIONS);
                Cmd.Parameters.AddWithValue("@Remaks2", "" + q.Remaks2);
                Cmd.Parameters.AddWithValue("@RESOURCE_UTILISATION", "" + q.RESOURCE_UTILISATION);
                Cmd.Parameters.AddWithValue("@Remaks3", "" + q.Remaks3);
                Cmd.Parameters.AddWithValue("@PATIENT_SATISFACTION_WITH_OUTCOME", "" + q.PATIENT_SATISFACTION_WITH_OUTCOME);
                Cmd.Parameters.AddWithValue("@Remaks4", "" + q.Remaks4);
                Cmd.Parameters.AddWithValue("@Registered_By", "" + q.Registered_By);
                Cmd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                int r = Cmd.ExecuteNonQuery();
                // Like the other writers, this reports 1 once ExecuteNonQuery returns, without
                // checking the affected row count r.
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception Ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Same insert and score sum as Insert_Score_Card_Details, but rows are stamped with a
        /// different location code. Get_Score_Card_Details filters on the first method's code, so
        /// rows saved here never show up in its results.
        /// </summary>
        [HttpPost, Route("api/License/Insert_Score_Card_Details_for_CI")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_Score_Card_Details_for_CI(HallBookingModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The total is computed the same way as above. For example, "1", "1", "1" and "1"
                // give 4.
                int TOTAL_SCORE = Convert.ToInt32(q.STATED_SURGICAL_OUTCOME) + Convert.ToInt32(q.PERI_POST_OPERATIVE_COMPLICATIONS) + Convert.ToInt32(q.RESOURCE_UTILISATION) + Convert.ToInt32(q.PATIENT_SATISFACTION_WITH_OUTCOME);

                MySqlCommand Cmd = new MySqlCommand("Insert into Score_Card_Details(UHID,ENCOUNTER_NO,PATIENT_NAME,NAME_OF_THE_SURGEON,Expected_Discharge_Date,PREOPERATIVE_DIAGNOSIS,NAME_OF_THE_SURGERY,DATE_OF_SURGERY,STATED_SURGICAL_OUTCOME,STATED_SURGICAL_OUTCOME_REMARKS,PERI_POST_OPERATIVE_COMPLICATIONS,PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS,RESOURCE_UTILISATION,RESOURCE_UTILISATION_REMARKS,PATIENT_SATISFACTION_WITH_OUTCOME,PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS,TOTAL_SCORE,Registered_By,Registered_Time,Location)" +
                "" +
                " values (@UHID,@ENCOUNTER_NO,@PATIENT_NAME,@NAME_OF_THE_SURGEON,@Expected_Discharge_Date,@PREOPERATIVE_DIAGNOSIS,@NAME_OF_THE_SURGERY,@DATE_OF_SURGERY,@STATED_SURGICAL_OUTCOME,@Remaks1,@PERI_POST_OPERATIVE_COMPLICATIONS,@Remaks2,@RESOURCE_UTILISATION,@Remaks3,@PATIENT_SATISFACTION_WITH_OUTCOME,@Remaks4,'" + TOTAL_SCORE + "',@Registered_By" +
                ",(Select current_timestamp()),'PELMELIX')", Conn);
                Cmd.Parameters.AddWithValue("@UHID", "" + q.UHID);
                Cmd.Parameters.AddWithValue("@ENCOUNTER_NO", "" + q.ENCOUNTER_NO);
                Cmd.Parameters.AddWithValue("@PATIENT_NAME", "" + q.Patient_Name);
                Cmd.Parameters.AddWithValue("@NAME_OF_THE_SURGEON", "" + q.Surgeon_Name);
                Cmd.Parameters.AddWithValue("@Expected_Discharge_Date", "" + q.Expected_Discharge_Date);
                Cmd.Parameters.AddWithValue("@PREOPERATIVE_DIAGNOSIS", "" + q.PREOPERATIVE_DIAGNOSIS);
                Cmd.Parameters.AddWithValue("@NAME_OF_THE_SURGERY", "" + q.NAME_OF_THE_SURGERY);
                Cmd.Parameters.AddWithValue("@DATE_OF_SURGERY", "" + q.Surgery_Date);
                Cmd.Parameters.AddWithValue("@STATED_SURGICAL_OUTCOME", "" + q.STATED_SURGICAL_OUTCOME);
                Cmd.Parameters.AddWithValue("@Remaks1", "" + q.Remaks1);
                Cmd.Parameters.AddWithValue("@PERI_POST_OPERATIVE_COMPLICATIONS", "" + q.PERI_POST_OPERATIVE_COMPLICATIONS);
                Cmd.Parameters.AddWithValue("@Remaks2", "" + q.Remaks2);
                Cmd.Parameters.AddWithValue("@RESOURCE_UTILISATION", "" + q.RESOURCE_UTILISATION);
                Cmd.Parameters.AddWithValue("@Remaks3", "" + q.Remaks3);
                Cmd.Parameters.AddWithValue("@PATIENT_SATISFACTION_WITH_OUTCOME", "" + q.PATIENT_SATISFACTION_WITH_OUTCOME);
                Cmd.Parameters.AddWithValue("@Remaks4", "" + q.Remaks4);
                Cmd.Parameters.AddWithValue("@Registered_By", "" + q.Registered_By);
                Cmd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                int r = Cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception Ex)
            {

            }
            return q;
        }

        /// <summary>
        /// A third copy of the score-card insert with its own location code. As with the _for_CI
        /// variant, its rows fall outside the Location filter used by Get_Score_Card_Details.
        /// </summary>
        [HttpPost, Route("api/License/Insert_Score_Card_Details_for_AD")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_Score_Card_Details_for_AD(HallBookingModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The total is computed the same way as above, and a non-numeric rating throws
                // before any database work starts.
                int TOTAL_SCORE = Convert.ToInt32(q.STATED_SURGICAL_OUTCOME) + Convert.ToInt32(q.PERI_POST_OPERATIVE_COMPLICATIONS) + Convert.ToInt32(q.RESOURCE_UTILISATION) + Convert.ToInt32(q.PATIENT_SATISFACTION_WITH_OUTCOME);

                MySqlCommand Cmd = new MySqlCommand("Insert into Score_Card_Details(UHID,ENCOUNTER_NO,PATIENT_NAME,NAME_OF_THE_SURGEON,Expected_Discharge_Date,PREOPERATIVE_DIAGNOSIS,NAME_OF_THE_SURGERY,DATE_OF_SURGERY,STATED_SURGICAL_OUTCOME,STATED_SURGICAL_OUTCOME_REMARKS,PERI_POST_OPERATIVE_COMPLICATIONS,PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS,RESOURCE_UTILISATION,RESOURCE_UTILISATION_REMARKS,PATIENT_SATISFACTION_WITH_OUTCOME,PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS,TOTAL_SCORE,Registered_By,Registered_Time,Location)" +
                "" +
                " values (@UHID,@ENCOUNTER_NO,@PATIENT_NAME,@NAME_OF_THE_SURGEON,@Expected_Discharge_Date,@PREOPERATIVE_DIAGNOSIS,@NAME_OF_THE_SURGERY,@DATE_OF_SURGERY,@STATED_SURGICAL_OUTCOME,@Remaks1,@PERI_POST_OPERATIVE_COMPLICATIONS,@Remaks2,@RESOURCE_UTILISATION,@Remaks3,@PATIENT_SATISFACTION_WITH_OUTCOME,@Remaks4,'" + TOTAL_SCORE + "',@Registered_By" +
                ",(Select current_timestamp()),'MGMAD')", Conn);
                Cmd.Parameters.AddWithValue("@UHID", "" + q.UHID);
                Cmd.Parameters.AddWithValue("@ENCOUNTER_NO", "" + q.ENCOUNTER_NO);
                Cmd.Parameters.AddWithValue("@PATIENT_NAME", "" + q.Patient_Name);
                Cmd.Parameters.AddWithValue("@NAME_OF_THE_SURGEON", "" + q.Surgeon_Name);
                Cmd.Parameters.AddWithValue("@Expected_Discharge_Date", "" + q.Expected_Discharge_Date);
                Cmd.Parameters.AddWithValue("@PREOPERATIVE_DIAGNOSIS", "" + q.PREOPERATIVE_DIAGNOSIS);
                Cmd.Parameters.AddWithValue("@NAME_OF_THE_SURGERY", "" + q.NAME_OF_THE_SURGERY);
                Cmd.Parameters.AddWithValue("@DATE_OF_SURGERY", "" + q.Surgery_Date);
                Cmd.Parameters.AddWithValue("@STATED_SURGICAL_OUTCOME", "" + q.STATED_SURGICAL_OUTCOME);
                Cmd.Parameters.AddWithValue("@Remaks1", "" + q.Remaks1);
                Cmd.Parameters.AddWithValue("@PERI_POST_OPERATIVE_COMPLICATIONS", "" + q.PERI_POST_OPERATIVE_COMPLICATIONS);
                Cmd.Parameters.AddWithValue("@Remaks2", "" + q.Remaks2);
                Cmd.Parameters.AddWithValue("@RESOURCE_UTILISATION", "" + q.RESOURCE_UTILISATION);
                Cmd.Parameters.AddWithValue("@Remaks3", "" + q.Remaks3);
                Cmd.Parameters.AddWithValue("@PATIENT_SATISFACTION_WITH_OUTCOME", "" + q.PATIENT_SATISFACTION_WITH_OUTCOME);
                Cmd.Parameters.AddWithValue("@Remaks4", "" + q.Remaks4);
                Cmd.Parameters.AddWithValue("@Registered_By", "" + q.Registered_By);
                Cmd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                int r = Cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception Ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Fills EmpName for an employee number, but only when that employee's Score_Card_Quality
        /// is '1' or '2'. Anyone else gets the model back with EmpName unchanged.
        /// </summary>
        [HttpPost, Route("api/License/Get_User_Name_Score_Card")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_PROM(LicenseModel job)
        {
            MySqlDataReader dr;
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                Conn.Open();
                // The filter is on empno, unlike the login check, which matches the Username
                // column.
                MySqlCommand Cmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and  (Score_Card_Quality='1' or Score_Card_Quality='2')", Conn);
                Cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
                dr = Cmd.ExecuteReader();
                // If more than one row matches, the last row read sets EmpName.
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                Conn.Close();

            }
            catch (Exception Ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Validates a score-card login. On success it adds the user's name, department, quality
        /// level (returned as AdminPriority) and any doctor ID from the HIS doctor table.
        /// </summary>
        [HttpPost, Route("api/License/LoginCheck_Score_Card")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Score_Card(LicenseModel job)
        {
            MySqlDataReader dr;
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            // Conn1 uses the driver option Convert Zero Datetime=True, which turns zero dates
            // stored in MySQL into DateTime.MinValue instead of throwing when they are read.
            MySqlConnection Conn1 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));
            MySqlCommand Cmd = new MySqlCommand();
            // The credential count runs before the try block. Only unblocked users with
            // Score_Card_Quality '1' or '2' are counted, and a database error here leaves this
            // method rather than reaching the empty catch.
            Cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Score_Card_Quality='1' or Score_Card_Quality='2')", Conn);
            Cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
            Cmd.Parameters.AddWithValue("@Password", "" + job.Password);
            Cmd.CommandType = System.Data.CommandType.Text;
            Conn.Open();
            object value = Cmd.ExecuteScalar();
            // COUNT(*) always yields a row, and this guard only keeps the conversion below from
            // seeing null.
            if (value == null)
                value = 0;
            Conn.Close();

            try
            {
                int Temp = Convert.ToInt32(value.ToString());
                // Only an exact count of 1 logs in. If two rows share the same username and
                // password, the count is 2 and the result is "Invalid Login".
                if (Temp == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This lookup repeats the username match without the quality or blocked
                    // filters, because the count above has already applied them.
                    Cmd = new MySqlCommand("Select empname,Department,Score_Card_Quality from userdetails_complaint where username=@UserName", Conn);
                    Cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
                    Conn.Open();
                    dr = Cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["Department"].ToString();
                        job.AdminPriority = dr["Score_Card_Quality"].ToString();
                    }
                    Conn.Close();

                    // The MGMID column is matched against the login username. If there is no
                    // match, DoctorID is left unset and the login still succeeds.
                    Cmd = new MySqlCommand("SELECT * FROM `doctor masters` WHERE MGMID=@UserName", Conn1);
                    Cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
                    Conn1.Open();
                    dr = Cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.DoctorID = dr["DoctorID"].ToString();
                    }
                    Conn1.Close();
                }
                else
                {
                    // A failed login sets both status fields here. A thrown exception after a
                    // successful count can leave ReturnStatus at 1 with only part of the detail
                    // fields filled.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception Ex)
            {

            }

            return job;
        }

        /// <summary>
        /// Overwrites the stored password for the given username and reports success.
        /// </summary>
        [HttpPost, Route("api/License/ChangePasswordDetails_for_Score_Card")]
        [ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_for_Score_Card(LicenseModel lic)
        {
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                // Every row with that username is updated. A name that matches no row still comes
                // back with ReturnStatus 1 and the success message.
                MySqlCommand Cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", Conn);
                Cmd.Parameters.AddWithValue("@NewPassword", "" + lic.NewPassword);
                Cmd.Parameters.AddWithValue("@UserName", "" + lic.UserName);
                Cmd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                int r = Cmd.ExecuteNonQuery();
                // Both success fields are set before Conn.Close(). If the update itself throws,
                // neither is set and the model is returned as received.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                Conn.Close();
            }
            catch (Exception Ex)
            {

            }
            return lic;
        }

        /// <summary>
        /// Returns score cards registered between From_Date and To_Date for one location code.
        /// Which rows the caller sees depends on the AdminPriority value sent in the request.
        /// </summary>
        [HttpPost, Route("api/License/Get_Score_Card_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Score_Card_Details(HallBookingModel q)
        {
            List<HallBookingModel> Ques = new List<HallBookingModel>();

            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                Conn.Open();
                DataTable Cmd_dt = new DataTable();
                
                // AdminPriority "2" returns every row in the range. "1" returns only rows whose
                // Registered_By contains EmpName. Any other value, including null, skips both
                // branches and returns an empty list.
                if (q.AdminPriority == "2")
                {

                    // Date() drops the time part and BETWEEN includes both ends. A range from day
                    // D to day D therefore returns everything registered at any time on D. The
                    // dates are sent as strings, so MySQL has to be able to read them as dates.
                    MySqlCommand Cmd = new MySqlCommand("SELECT * FROM his_db.score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='MGMHC' ", Conn);
                    Cmd.Parameters.AddWithValue("@From_Date", "" + q.From_Date);
                    Cmd.Parameters.AddWithValue("@To_Date", "" + q.To_Date);
                    MySqlDataAdapter dap = new MySqlDataAdapter(Cmd);
                    DataSet ds = new DataSet();
                    dap.Fill(ds, "score_card_details");
                    Cmd_dt = ds.Tables[0];
                    for (int i = 0; i < Cmd_dt.Rows.Count; i++)
                    {
                        HallBookingModel Ques1 = new HallBookingModel();
                        Ques1.SNo = i + 1;
                        Ques1.UHID = Cmd_dt.Rows[i]["UHID"].ToString();
                        Ques1.EncounterNo = Cmd_dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        Ques1.PatientName = Cmd_dt.Rows[i]["PATIENT_NAME"].ToString();
                        // The stored surgeon name comes back in DoctorName, and the encounter and
                        // patient fields are read into EncounterNo and PatientName. These are not
                        // the ENCOUNTER_NO and Patient_Name properties used on insert.
                        Ques1.DoctorName = Cmd_dt.Rows[i]["NAME_OF_THE_SURGEON"].ToString();
                        Ques1.Expected_Discharge_Date = Cmd_dt.Rows[i]["Expected_Discharge_Date"].ToString();
                        Ques1.PREOPERATIVE_DIAGNOSIS = Cmd_dt.Rows[i]["PREOPERATIVE_DIAGNOSIS"].ToString();
                        Ques1.NAME_OF_THE_SURGERY = Cmd_dt.Rows[i]["NAME_OF_THE_SURGERY"].ToString();
                        Ques1.DATE_OF_SURGERY = Cmd_dt.Rows[i]["DATE_OF_SURGERY"].ToString();
                        Ques1.STATED_SURGICAL_OUTCOME = Cmd_dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        Ques1.Remaks1 = Cmd_dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        Ques1.PERI_POST_OPERATIVE_COMPLICATIONS = Cmd_dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS"].ToString();
                        Ques1.Remaks2 = Cmd_dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS"].ToString();
                        Ques1.RESOURCE_UTILISATION = Cmd_dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        Ques1.Remaks3 = Cmd_dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        Ques1.PATIENT_SATISFACTION_WITH_OUTCOME = Cmd_dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        Ques1.Remaks4 = Cmd_dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        // TOTAL_SCORE is the sum stored at insert time and is not recomputed from
                        // the four ratings.
                        Ques1.TOTAL_SCORE = Cmd_dt.Rows[i]["TOTAL_SCORE"].ToString();
                        Ques.Add(Ques1);

                    }
                    // This close is reached only when the loop finishes. On an exception, control
                    // goes straight to the catch.
                    Conn.Close();

                }
                else if (q.AdminPriority == "1")
                {
                    // This is the same query as the branch above, narrowed by a LIKE match on
                    // Registered_By.
                    MySqlCommand Cmd = new MySqlCommand("SELECT * FROM his_db.score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='MGMHC' and Registered_By like @EmpName ", Conn);
                    Cmd.Parameters.AddWithValue("@From_Date", "" + q.From_Date);
                    Cmd.Parameters.AddWithValue("@To_Date", "" + q.To_Date);
                    // The match is a substring match. For example, EmpName "Ravi" also matches
                    // "Ravindra". An empty or null EmpName becomes "%%", which matches every
                    // non-null Registered_By, so this branch then behaves like the "2" branch.
                    Cmd.Parameters.AddWithValue("@EmpName", "%" + q.EmpName + "%");
                    MySqlDataAdapter dap = new MySqlDataAdapter(Cmd);
                    DataSet ds = new DataSet();
                    dap.Fill(ds, "score_card_details");
                    Cmd_dt = ds.Tables[0];
                    for (int i = 0; i < Cmd_dt.Rows.Count; i++)
                    {
                        HallBookingModel Ques1 = new HallBookingModel();
                        Ques1.SNo = i + 1;
                        Ques1.UHID = Cmd_dt.Rows[i]["UHID"].ToString();
                        Ques1.EncounterNo = Cmd_dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        Ques1.PatientName = Cmd_dt.Rows[i]["PATIENT_NAME"].ToString();
                        Ques1.Expected_Discharge_Date = Cmd_dt.Rows[i]["Expected_Discharge_Date"].ToString();
                        Ques1.DoctorName = Cmd_dt.Rows[i]["NAME_OF_THE_SURGEON"].ToString();
                        Ques1.PREOPERATIVE_DIAGNOSIS = Cmd_dt.Rows[i]["PREOPERATIVE_DIAGNOSIS"].ToString();
                        Ques1.NAME_OF_THE_SURGERY = Cmd_dt.Rows[i]["NAME_OF_THE_SURGERY"].ToString();
                        Ques1.DATE_OF_SURGERY = Cmd_dt.Rows[i]["DATE_OF_SURGERY"].ToString();
                        Ques1.STATED_SURGICAL_OUTCOME = Cmd_dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        Ques1.Remaks1 = Cmd_dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        Ques1.PERI_POST_OPERATIVE_COMPLICATIONS = Cmd_dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS"].ToString();
                        Ques1.Remaks2 = Cmd_dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS"].ToString();
                        Ques1.RESOURCE_UTILISATION = Cmd_dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        Ques1.Remaks3 = Cmd_dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        Ques1.PATIENT_SATISFACTION_WITH_OUTCOME = Cmd_dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        Ques1.Remaks4 = Cmd_dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        Ques1.TOTAL_SCORE = Cmd_dt.Rows[i]["TOTAL_SCORE"].ToString();
                        Ques.Add(Ques1);

                    }
                    Conn.Close();
                }
            }
            catch (Exception Imb)
            {

            }
            // Callers cannot tell "no rows" apart from "query failed", because both return an
            // empty list.
            return Ques;
        }


        /// <summary>
        /// Lists every row of a directory table as LicenseModel items with Sno numbered from 1. The
        /// columns are mapped onto model fields that do not share their names.
        /// </summary>
        [HttpGet, Route("api/License/Get_DID_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Get_DID_PELMELIX()
        {
            List<LicenseModel> AgeList = new List<LicenseModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
            try
            {
                Conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand Cmd = new MySqlCommand("SELECT * FROM helpdesk.did_nos_pelmelix", Conn);
                MySqlDataAdapter dap = new MySqlDataAdapter(Cmd);
                DataSet ds = new DataSet();
                // The name given to Fill only labels the DataTable. The code reads ds.Tables[0]
                // regardless, so the label has no effect.
                dap.Fill(ds, "extensionnos");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel Ques = new LicenseModel();
                    Ques.Sno = i + 1;
                    Ques.id = dt.Rows[i]["id"].ToString();
                    Ques.Floor = dt.Rows[i]["Floor"].ToString();
                    // Location is returned in Name and DID_Nos in Area. Clients must read those
                    // fields to get these values.
                    Ques.Name = dt.Rows[i]["Location"].ToString();
                    Ques.ExtnNos = dt.Rows[i]["ExtnNos"].ToString();
                    Ques.Area = dt.Rows[i]["DID_Nos"].ToString();
                    AgeList.Add(Ques);
                }
                Conn.Close();
            }
            catch (Exception ex)
            {

            }
            return AgeList;
        }

        /// <summary>
        /// Lists every row of a short-code table in the same way as Get_DID_PELMELIX, on the same
        /// server and database.
        /// </summary>
        [HttpGet, Route("api/License/Get_Short_Code_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Get_Short_Code_PELMELIX()
        {
            List<LicenseModel> AgeList = new List<LicenseModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
            try
            {
                Conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand Cmd = new MySqlCommand("SELECT * FROM helpdesk.shortcode_pelmelix", Conn);
                MySqlDataAdapter dap = new MySqlDataAdapter(Cmd);
                DataSet ds = new DataSet();
                dap.Fill(ds, "extensionnos");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel Ques = new LicenseModel();
                    Ques.Sno = i + 1;
                    Ques.id = dt.Rows[i]["id"].ToString();
                    Ques.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                    Ques.Designation = dt.Rows[i]["Designation"].ToString();
                    // The ShortCut column is returned as ShortCode.
                    Ques.ShortCode = dt.Rows[i]["ShortCut"].ToString();
                    AgeList.Add(Ques);
                }
                Conn.Close();
            }
            catch (Exception ex)
            {

            }
            // On a connection or query failure this returns the rows read so far, or an empty
            // list.
            return AgeList;
        }



    }
}
