/*
 * HTTP POST endpoints on a partial Web API controller that read and write MySQL tables for staff
 * name lookups, a login check, discharge summary approval steps, payor and room lists, insurance
 * tracking records and discharge medication lists. Every method builds its own connection from a
 * literal passed to CommonClass.getconnection, runs parameterized commands, and copies columns
 * into LicenseModel or QMSModel objects. Methods share no fields; they only share the database
 * rows. The three approval updates set a discharge summary's Status to '1' (reviewer or CP step)
 * or '2' (final step), matched by IP_No. The medication methods read the encounter number and
 * editor name from the request headers, not the body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using MySql.Data.MySqlClient;
using System.Data;
using System.DirectoryServices;
using System.Web.Http;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OnlineModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mime;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {

        /// <summary>
        /// Returns the caller's model with EmpName filled from the row whose empno equals
        /// job.UserName, provided its CRB column is '1', '2', '3' or '4'. When no row matches,
        /// EmpName keeps whatever the client sent. Exceptions are absorbed by the empty catch, so
        /// the response is the same model as far as it was filled. The Route attribute sets the URL
        /// of each action in this file; they all carry the same ActionName.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_CRB")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_CRB(LicenseModel job)
        {
            MySqlDataReader mdr;
            string cs1;
            cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con1 = new MySqlConnection(cs1);
            try
            {
                con1.Open();
                // CRB is compared against quoted text values, so a user whose CRB is NULL or any
                // other value such as '0' or '5' gets no row back.
                MySqlCommand cmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@empno and (CRB='1' or CRB='2' or CRB='3' or CRB='4') ", con1);
                cmd.Parameters.AddWithValue("@empno", job.UserName);

                mdr = cmd.ExecuteReader();
                // If several rows share the empno, each pass overwrites EmpName, so the last row
                // read wins.
                while (mdr.Read())
                {
                    job.EmpName = mdr["empname"].ToString();
                }
                con1.Close();
            }
            catch (Exception ex)
            {
            }
            return job;
        }

        /// <summary>
        /// Marks every discharge_summary_details row with the given IP_No as Status '1' and stores
        /// the reviewer and remarks. The request model is returned unchanged. The affected-row
        /// count in ret is not sent back, so the response looks the same whether zero, one or many
        /// rows were updated.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Reviewer_Approval_Status")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Reviewer_Approval_Status(QMSModel q)
        {
            try
            {
                string cs1;
                cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con1 = new MySqlConnection(cs1);
                MySqlCommand command = new MySqlCommand("Update discharge_summary_details Set Status='1'," +
                "Reviewed_By=@Reviewed_By," +
                "Reviewer_Remarks=@Reviewer_Remarks," +
                "Reviewed_Date=(Select current_timestamp()) " +
                "where IP_No=@IP_No ", con1);
                command.Parameters.AddWithValue("@Reviewed_By", q.Reviewed_By);
                command.Parameters.AddWithValue("@Reviewer_Remarks", q.Reviewer_Remarks);
                command.Parameters.AddWithValue("@IP_No", q.IP_No);
                command.CommandType = CommandType.Text;
                con1.Open();
                int ret = command.ExecuteNonQuery();
                con1.Close();
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace; Web API turns the unhandled
                // exception into an error response for the caller.
                throw;
            }
            return q;
        }

        /// <summary>
        /// Records the CP step for the rows with this IP_No. It writes Status '1', the same value
        /// the reviewer step writes, so Status alone cannot tell the two steps apart; CP_Update_By
        /// and Reviewed_By show which one ran.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_CP_Approval_Status")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_CP_Approval_Status(QMSModel q)
        {
            try
            {
                string cs1;
                cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con1 = new MySqlConnection(cs1);
                MySqlCommand command = new MySqlCommand("Update discharge_summary_details Set Status='1'," +
                "CP_Update_By=@CP_Update_By," +
                "CP_Updated_Date=(Select current_timestamp()) " +
                "where IP_No=@IP_No ", con1);
                command.Parameters.AddWithValue("@CP_Update_By", q.CP_Update_By);
                command.Parameters.AddWithValue("@IP_No", q.IP_No);
                command.CommandType = CommandType.Text;
                con1.Open();
                int ret = command.ExecuteNonQuery();
                con1.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            return q;
        }

        /// <summary>
        /// Sets Status '2' with the final updater and server time. No current status is checked, so
        /// this can run before the other two steps, and a later reviewer or CP call would set
        /// Status back to '1'.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Final_Approval_Status")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Final_Approval_Status(QMSModel q)
        {
            try
            {
                string cs1;
                cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con1 = new MySqlConnection(cs1);
                MySqlCommand command = new MySqlCommand("Update discharge_summary_details Set Status='2'," +
                "Final_Updated_by=@Final_Updated_by," +
                "Final_Updated_Date=(Select current_timestamp()) " +
                "where IP_No=@IP_No ", con1);
                command.Parameters.AddWithValue("@Final_Updated_by", q.Final_Updated_by);
                command.Parameters.AddWithValue("@IP_No", q.IP_No);
                command.CommandType = CommandType.Text;
                con1.Open();
                int ret = command.ExecuteNonQuery();
                con1.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            return q;
        }

        /// <summary>
        /// Returns every payor name as a list of models. The request body q is not used. The query
        /// has no ORDER BY, so the list order is whatever the server returns. Any exception leaves
        /// the list empty or partly built and still returns it.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_payor_details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_payor_details(QMSModel q)
        {
            List<QMSModel> mList = new List<QMSModel>();
            string cs1;
            cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
            MySqlConnection con1 = new MySqlConnection(cs1);
            try
            {
                con1.Open();
                DataTable dt;
                dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.payor_details ", con1);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill stores the result under the table name "patient visit"; since only one
                // result set is read, Tables[0] is that table. The connection was opened
                // beforehand, so Fill leaves it open and it is closed explicitly next.
                da.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                con1.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel model = new QMSModel();
                    // SNo is a 1-based running number built here, not a database column: three
                    // rows come back as SNo 1, 2 and 3.
                    model.SNo = i + 1;
                    model.Payor = dt.Rows[i]["Payor_Name"].ToString();
                    mList.Add(model);
                }
            }
            catch (Exception ex)
            {
            }
            return mList;
        }

        /// <summary>
        /// Same pattern as the payor list, but over bed_eligible_details, putting Eligible_Details
        /// into Room. The request body is not used.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Room_Eligible_details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Room_Eligible_details(QMSModel q)
        {
            List<QMSModel> mList = new List<QMSModel>();
            string cs1;
            cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
            MySqlConnection con1 = new MySqlConnection(cs1);
            try
            {
                con1.Open();
                DataTable dt;
                dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.bed_eligible_details ", con1);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                con1.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel model = new QMSModel();
                    model.SNo = i + 1;
                    // A NULL Eligible_Details becomes an empty string, because DBNull.ToString()
                    // returns "".
                    model.Room = dt.Rows[i]["Eligible_Details"].ToString();
                    mList.Add(model);
                }
            }
            catch (Exception ex)
            {
            }
            return mList;
        }

        /// <summary>
        /// Inserts one insurance tracking row from 22 model properties, with ENTERED_DATE taken
        /// from the server clock as a 23rd value. STATUS is not in the column list, so a new row
        /// gets that column's database default. Nothing checks for an existing row, so posting the
        /// same ENCOUNTERNO twice stores two rows, and the per-encounter read then returns both.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Insurance_Tracking_Data")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Insurance_Tracking_Data(QMSModel q)
        {
            try
            {
                string cs1;
                cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con1 = new MySqlConnection(cs1);
                MySqlCommand command = new MySqlCommand("insert into insurance_tracking_details " +
                "(UHID,ENCOUNTERNO,PATIENT_NAME,GENDER,AGE,DOCTOR_NAME,SPECIALITY_DEPARTMENT,MOBILE_NUMBER,ATTENDER_NUMBER," +
                "EMAIL_ID,BILL_TYPE,INSURANCE_COMPANY_NAME,TPA_NAME,POLICY_DETAIL,CORPORATE_NAME,TREATMENT_PLAN,ROOM_ELIGIBILITY," +
                "SUM_INSURED_VALUE,POLICY_INCEPTION,PACKAGE_CODE,FILE_UPLOADE_NAME,ENTERED_BY,ENTERED_DATE) values (@UHID," +
                "@ENCOUNTERNO,@PATIENT_NAME,@GENDER," +
                "@AGE,@DOCTOR_NAME,@SPECIALITY_DEPARTMENT,@MOBILE_NUMBER,@ATTENDER_NUMBER," +
                "@EMAIL_ID,@BILL_TYPE,@INSURANCE_COMPANY_NAME,@TPA_NAME," +
                "@POLICY_DETAIL,@CORPORATE_NAME,@TREATMENT_PLAN,@ROOM_ELIGIBILITY," +
                "@SUM_INSURED_VALUE,@POLICY_INCEPTION,@PACKAGE_CODE,@FILE_UPLOADE_NAME," +
                "@ENTERED_BY,(Select current_timestamp()) ) ", con1);
                // AddWithValue picks each parameter's MySQL type from the runtime type of the
                // model property, so the column types decide how the server converts values such
                // as AGE or SUM_INSURED_VALUE.
                command.Parameters.AddWithValue("@UHID", q.UHID);
                command.Parameters.AddWithValue("@ENCOUNTERNO", q.ENCOUNTERNO);
                command.Parameters.AddWithValue("@PATIENT_NAME", q.PATIENT_NAME);
                command.Parameters.AddWithValue("@GENDER", q.GENDER);
                command.Parameters.AddWithValue("@AGE", q.AGE);
                command.Parameters.AddWithValue("@DOCTOR_NAME", q.DOCTOR_NAME);
                command.Parameters.AddWithValue("@SPECIALITY_DEPARTMENT", q.SPECIALITY_DEPARTMENT);
                command.Parameters.AddWithValue("@MOBILE_NUMBER", q.MOBILE_NUMBER);
                command.Parameters.AddWithValue("@ATTENDER_NUMBER", q.ATTENDER_NUMBER);
                command.Parameters.AddWithValue("@EMAIL_ID", q.EMAIL_ID);
                command.Parameters.AddWithValue("@BILL_TYPE", q.BILL_TYPE);
                command.Parameters.AddWithValue("@INSURANCE_COMPANY_NAME", q.INSURANCE_COMPANY_NAME);
                command.Parameters.AddWithValue("@TPA_NAME", q.TPA_NAME);
                command.Parameters.AddWithValue("@POLICY_DETAIL", q.POLICY_DETAIL);
                command.Parameters.AddWithValue("@CORPORATE_NAME", q.CORPORATE_NAME);
                command.Parameters.AddWithValue("@TREATMENT_PLAN", q.TREATMENT_PLAN);
                command.Parameters.AddWithValue("@ROOM_ELIGIBILITY", q.ROOM_ELIGIBILITY);
                command.Parameters.AddWithValue("@SUM_INSURED_VALUE", q.SUM_INSURED_VALUE);
                command.Parameters.AddWithValue("@POLICY_INCEPTION", q.POLICY_INCEPTION);
                command.Parameters.AddWithValue("@PACKAGE_CODE", q.PACKAGE_CODE);
                command.Parameters.AddWithValue("@FILE_UPLOADE_NAME", q.FILE_UPLOADE_NAME);
                command.Parameters.AddWithValue("@ENTERED_BY", q.ENTERED_BY);
                command.CommandType = CommandType.Text;
                con1.Open();
                int ret = command.ExecuteNonQuery();
                con1.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            return q;
        }

        /// <summary>
        /// Returns every insurance_tracking_details row, unfiltered; q is not used. Each column is
        /// copied as a string, and a NULL becomes "". If a named column is missing from the table,
        /// the indexer throws ArgumentException and the empty catch returns the rows mapped so far.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Insurance_Tracking_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Insurance_Tracking_Details(QMSModel q)
        {
            List<QMSModel> mList = new List<QMSModel>();
            string cs1;
            cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
            MySqlConnection con1 = new MySqlConnection(cs1);
            try
            {
                con1.Open();
                DataTable dt;
                dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.insurance_tracking_details ", con1);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                con1.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel model = new QMSModel();
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.ENCOUNTERNO = dt.Rows[i]["ENCOUNTERNO"].ToString();
                    model.PATIENT_NAME = dt.Rows[i]["PATIENT_NAME"].ToString();
                    model.GENDER = dt.Rows[i]["GENDER"].ToString();
                    model.AGE = dt.Rows[i]["AGE"].ToString();
                    model.DOCTOR_NAME = dt.Rows[i]["DOCTOR_NAME"].ToString();
                    model.SPECIALITY_DEPARTMENT = dt.Rows[i]["SPECIALITY_DEPARTMENT"].ToString();
                    model.MOBILE_NUMBER = dt.Rows[i]["MOBILE_NUMBER"].ToString();
                    model.ATTENDER_NUMBER = dt.Rows[i]["ATTENDER_NUMBER"].ToString();
                    model.EMAIL_ID = dt.Rows[i]["EMAIL_ID"].ToString();
                    model.BILL_TYPE = dt.Rows[i]["BILL_TYPE"].ToString();
                    model.INSURANCE_COMPANY_NAME = dt.Rows[i]["INSURANCE_COMPANY_NAME"].ToString();
                    model.TPA_NAME = dt.Rows[i]["TPA_NAME"].ToString();
                    model.POLICY_DETAIL = dt.Rows[i]["POLICY_DETAIL"].ToString();
                    model.CORPORATE_NAME = dt.Rows[i]["CORPORATE_NAME"].ToString();
                    model.TREATMENT_PLAN = dt.Rows[i]["TREATMENT_PLAN"].ToString();
                    model.ROOM_ELIGIBILITY = dt.Rows[i]["ROOM_ELIGIBILITY"].ToString();
                    model.SUM_INSURED_VALUE = dt.Rows[i]["SUM_INSURED_VALUE"].ToString();
                    model.POLICY_INCEPTION = dt.Rows[i]["POLICY_INCEPTION"].ToString();
                    model.PACKAGE_CODE = dt.Rows[i]["PACKAGE_CODE"].ToString();
                    model.FILE_UPLOADE_NAME = dt.Rows[i]["FILE_UPLOADE_NAME"].ToString();
                    model.ENTERED_BY = dt.Rows[i]["ENTERED_BY"].ToString();
                    // STATUS is read back here even though the insert never writes it, so its
                    // value comes from the column default or from some other writer.
                    model.STATUS = dt.Rows[i]["STATUS"].ToString();
                    mList.Add(model);
                }
            }
            catch (Exception ex)
            {
            }
            return mList;
        }

        /// <summary>
        /// Same mapping as the full list, but limited to rows whose ENCOUNTERNO equals
        /// q.ENCOUNTERNO. It returns zero rows when nothing matches and several when the encounter
        /// was inserted more than once.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Insurance_Tracking_Details_for_Individual")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Insurance_Tracking_Details_for_Individual(QMSModel q)
        {
            List<QMSModel> mList = new List<QMSModel>();
            string cs1;
            cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
            MySqlConnection con1 = new MySqlConnection(cs1);
            try
            {
                con1.Open();
                DataTable dt;
                dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.insurance_tracking_details " +
                "where ENCOUNTERNO=@ENCOUNTERNO ", con1);
                cmd.Parameters.AddWithValue("@ENCOUNTERNO", q.ENCOUNTERNO);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                con1.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel model = new QMSModel();
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.ENCOUNTERNO = dt.Rows[i]["ENCOUNTERNO"].ToString();
                    model.PATIENT_NAME = dt.Rows[i]["PATIENT_NAME"].ToString();
                    model.GENDER = dt.Rows[i]["GENDER"].ToString();
                    model.AGE = dt.Rows[i]["AGE"].ToString();
                    model.DOCTOR_NAME = dt.Rows[i]["DOCTOR_NAME"].ToString();
                    model.SPECIALITY_DEPARTMENT = dt.Rows[i]["SPECIALITY_DEPARTMENT"].ToString();
                    model.MOBILE_NUMBER = dt.Rows[i]["MOBILE_NUMBER"].ToString();
                    model.ATTENDER_NUMBER = dt.Rows[i]["ATTENDER_NUMBER"].ToString();
                    model.EMAIL_ID = dt.Rows[i]["EMAIL_ID"].ToString();
                    model.BILL_TYPE = dt.Rows[i]["BILL_TYPE"].ToString();
                    model.INSURANCE_COMPANY_NAME = dt.Rows[i]["INSURANCE_COMPANY_NAME"].ToString();
                    model.TPA_NAME = dt.Rows[i]["TPA_NAME"].ToString();
                    model.POLICY_DETAIL = dt.Rows[i]["POLICY_DETAIL"].ToString();
                    model.CORPORATE_NAME = dt.Rows[i]["CORPORATE_NAME"].ToString();
                    model.TREATMENT_PLAN = dt.Rows[i]["TREATMENT_PLAN"].ToString();
                    model.ROOM_ELIGIBILITY = dt.Rows[i]["ROOM_ELIGIBILITY"].ToString();
                    model.SUM_INSURED_VALUE = dt.Rows[i]["SUM_INSURED_VALUE"].ToString();
                    model.POLICY_INCEPTION = dt.Rows[i]["POLICY_INCEPTION"].ToString();
                    model.PACKAGE_CODE = dt.Rows[i]["PACKAGE_CODE"].ToString();
                    model.FILE_UPLOADE_NAME = dt.Rows[i]["FILE_UPLOADE_NAME"].ToString();
                    model.ENTERED_BY = dt.Rows[i]["ENTERED_BY"].ToString();
                    model.STATUS = dt.Rows[i]["STATUS"].ToString();
                    mList.Add(model);
                }
            }
            catch (Exception ex)
            {
            }
            return mList;
        }

        /// <summary>
        /// Same lookup as the CRB name check, but the user qualifies only when Insurance_Tracking
        /// is exactly '1'. With no match, EmpName stays as the client sent it.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_for_Insurance_Tracking")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_for_Insurance_Tracking(LicenseModel job)
        {
            MySqlDataReader mdr;
            string cs1;
            cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con1 = new MySqlConnection(cs1);
            try
            {
                con1.Open();
                MySqlCommand cmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@empno and (Insurance_Tracking='1') ", con1);
                cmd.Parameters.AddWithValue("@empno", job.UserName);

                mdr = cmd.ExecuteReader();
                while (mdr.Read())
                {
                    job.EmpName = mdr["empname"].ToString();
                }
                con1.Close();
            }
            catch (Exception ex)
            {
            }
            return job;
        }

        /// <summary>
        /// Checks username and password against userdetails_complaint for a user who is not blocked
        /// and has Insurance_Tracking '1'. It sets ReturnStatus 1 and loads profile fields on
        /// success, or ReturnStatus 0 with "Invalid Login" otherwise. The count query runs before
        /// the try block, so failures in opening the connection or running it go straight to the
        /// caller.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_for_Insurance_Tracking")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_for_Insurance_Tracking(LicenseModel job)
        {
            MySqlDataReader mdr;
            string cs1;
            cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection con1 = new MySqlConnection(cs1);
            MySqlCommand cmd = new MySqlCommand();
            // The password is matched as a plain parameter value in SQL, so whatever form the
            // column stores is the form the client must send.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@Username and Password=@Password and Blocked='0' and (Insurance_Tracking='1')", con1);
            cmd.Parameters.AddWithValue("@Username", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;
            con1.Open();
            object reqObj = cmd.ExecuteScalar();
            // COUNT(*) always yields one row, so the null branch only covers a result with no rows
            // at all; it maps that case to a count of 0.
            if (reqObj == null) reqObj = 0;
            con1.Close();
            try
            {
                // MySQL returns COUNT(*) as a 64-bit integer; going through ToString and
                // Convert.ToInt32 turns it into an int. A count such as "1" becomes 1.
                int response = Convert.ToInt32(reqObj.ToString());
                // Only a count of exactly one logs in. For example, two rows with the same
                // username and password give 2 and fall through to "Invalid Login".
                if (response == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This follow-up query matches on username alone, dropping the password,
                    // Blocked and Insurance_Tracking filters. If several rows share the username,
                    // the last row read supplies the fields below.
                    cmd = new MySqlCommand("Select empname,Department,Insurance_Tracking from userdetails_complaint where username=@Username", con1);
                    cmd.Parameters.AddWithValue("@Username", job.UserName);
                    con1.Open();
                    mdr = cmd.ExecuteReader();
                    while (mdr.Read())
                    {
                        job.EmpName = mdr["empname"].ToString();
                        job.Department = mdr["Department"].ToString();
                        // AdminPriority carries the raw Insurance_Tracking flag text back to the
                        // client.
                        job.AdminPriority = mdr["Insurance_Tracking"].ToString();
                    }
                    con1.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }

            }
            catch (System.Data.SqlClient.SqlException tt)
            {

            }

            return job;
        }

        /// <summary>
        /// Inserts one medication row per list item through a stored procedure, using the
        /// EncounterNo and EmpName request headers. There is no transaction, and the connection is
        /// opened and closed for each item, so a failure partway leaves the earlier items stored
        /// before the exception is rethrown. An empty list does nothing. The method returns a new,
        /// empty model.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Discharge_summary_Discharge_Medication_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Discharge_summary_Discharge_Medication_Details(List<QMSModel> Ques)
        {
            QMSModel chat = new QMSModel();
            try
            {
                string cs1;
                cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con1 = new MySqlConnection(cs1);
                MySqlCommand command;
                // NameValueCollection.Get returns null when the header is absent, so a missing
                // EncounterNo or EmpName header reaches the procedure as a null argument.
                string encno = HttpContext.Current.Request.Headers.Get("EncounterNo");
                string empname = HttpContext.Current.Request.Headers.Get("EmpName");
                foreach (QMSModel q in Ques)
                {
                    // For a stored procedure call, parameters are matched to the procedure's
                    // parameters by name, so each name below must match a procedure parameter.
                    command = new MySqlCommand("Insert_discharge_summary_Discharge_Medication_Details", con1);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new MySqlParameter("EncounterNo", encno));
                    // This insert fills Brand_Name from q.Drug and Indication from
                    // q.Types_of_Drug, while the two update methods read q.Brand_Name and
                    // q.Indication. Clients must therefore set different properties depending on
                    // the endpoint. No Order_Display_No is passed here.
                    command.Parameters.Add(new MySqlParameter("Brand_Name", q.Drug));
                    command.Parameters.Add(new MySqlParameter("Generic_Name", q.GenericName));
                    command.Parameters.Add(new MySqlParameter("Dose", q.Dose));
                    command.Parameters.Add(new MySqlParameter("Frequency", q.Frequency));
                    command.Parameters.Add(new MySqlParameter("Route", q.Route));
                    command.Parameters.Add(new MySqlParameter("Instructions", q.Instructions));
                    command.Parameters.Add(new MySqlParameter("Duration", q.Durations));
                    command.Parameters.Add(new MySqlParameter("Indication", q.Types_of_Drug));
                    command.Parameters.Add(new MySqlParameter("Updated_By", empname));
                    con1.Open();
                    int ret = command.ExecuteNonQuery();
                    con1.Close();

                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return chat;
        }
        /// <summary>
        /// Replaces the whole medication list for the encounter in the EncounterNo header. Inside
        /// one transaction it first deletes every existing row, then inserts one row per list item.
        /// For example, an encounter with three stored rows and a posted list of two ends with
        /// exactly those two. An empty list deletes all rows for the encounter and commits.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Discharge_summary_Discharge_Medication_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Discharge_summary_Discharge_Medication_Details(List<QMSModel> Ques)
        {
            QMSModel chat = new QMSModel();
            MySqlTransaction tx = null;
            try
            {
                string cs1;
                cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con1 = new MySqlConnection(cs1);
                MySqlCommand command;
                string encno = HttpContext.Current.Request.Headers.Get("EncounterNo");
                string empname = HttpContext.Current.Request.Headers.Get("EmpName");
                command = new MySqlCommand("Delete from discharge_summary_discharge_medication_details where EncounterNo=@EncounterNo ", con1);
                command.Parameters.AddWithValue("@EncounterNo", encno);
                command.CommandType = CommandType.Text;
                con1.Open();
                // The transaction starts only after Open, and every command on the connection must
                // carry this tx; the delete and each insert set it explicitly.
                tx = con1.BeginTransaction();
                command.Transaction = tx;
                int retss = command.ExecuteNonQuery();
                foreach (QMSModel q in Ques)
                {
                    command = new MySqlCommand("Insert_discharge_summary_Discharge_Medication_Details", con1);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new MySqlParameter("EncounterNo", encno));
                    command.Parameters.Add(new MySqlParameter("Brand_Name", q.Brand_Name));
                    command.Parameters.Add(new MySqlParameter("Generic_Name", q.GenericName));
                    command.Parameters.Add(new MySqlParameter("Dose", q.Dose));
                    command.Parameters.Add(new MySqlParameter("Frequency", q.Frequency));
                    command.Parameters.Add(new MySqlParameter("Route", q.Route));
                    command.Parameters.Add(new MySqlParameter("Instructions", q.Instructions));
                    command.Parameters.Add(new MySqlParameter("Duration", q.Durations));
                    command.Parameters.Add(new MySqlParameter("Indication", q.Indication));
                    command.Parameters.Add(new MySqlParameter("Updated_By", empname));
                    // The display order comes from q.SNo in this endpoint, while the _New endpoint
                    // reads q.Order_Display_No.
                    command.Parameters.Add(new MySqlParameter("Order_Display_No", q.SNo));
                    command.Transaction = tx;
                    int ret = command.ExecuteNonQuery();

                }
                // The commit runs only after every insert succeeds, so the delete and all the
                // inserts become visible together.
                tx.Commit();
                con1.Close();
            }
            catch (Exception ex)
            {
                // If the failure happened before BeginTransaction, such as a failed Open, tx is
                // still null and there is nothing to roll back. Otherwise the rollback restores
                // the previous medication list before the exception is rethrown.
                if (tx != null) tx.Rollback();
                throw;
            }
            return chat;
        }

        /// <summary>
        /// Same delete-then-reinsert transaction as the update above, but it calls the _New stored
        /// procedure and takes the display order from q.Order_Display_No instead of q.SNo.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Discharge_summary_Discharge_Medication_Details_New")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Discharge_summary_Discharge_Medication_Details_New(List<QMSModel> Ques)
        {
            QMSModel chat = new QMSModel();
            MySqlTransaction tx = null;
            try
            {
                string cs1;
                cs1 = CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection con1 = new MySqlConnection(cs1);
                MySqlCommand command;
                string encno = HttpContext.Current.Request.Headers.Get("EncounterNo");
                string empname = HttpContext.Current.Request.Headers.Get("EmpName");
                command = new MySqlCommand("Delete from discharge_summary_discharge_medication_details where EncounterNo=@EncounterNo ", con1);
                command.Parameters.AddWithValue("@EncounterNo", encno);
                command.CommandType = CommandType.Text;
                con1.Open();
                tx = con1.BeginTransaction();
                command.Transaction = tx;
                int retss = command.ExecuteNonQuery();
                foreach (QMSModel q in Ques)
                {
                    // This procedure name differs from the one the other two medication methods
                    // call, so a change to its parameter list only affects this endpoint.
                    command = new MySqlCommand("Insert_discharge_summary_Discharge_Medication_Details_New", con1);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new MySqlParameter("EncounterNo", encno));
                    command.Parameters.Add(new MySqlParameter("Brand_Name", q.Brand_Name));
                    command.Parameters.Add(new MySqlParameter("Generic_Name", q.GenericName));
                    command.Parameters.Add(new MySqlParameter("Dose", q.Dose));
                    command.Parameters.Add(new MySqlParameter("Frequency", q.Frequency));
                    command.Parameters.Add(new MySqlParameter("Route", q.Route));
                    command.Parameters.Add(new MySqlParameter("Instructions", q.Instructions));
                    command.Parameters.Add(new MySqlParameter("Duration", q.Durations));
                    command.Parameters.Add(new MySqlParameter("Indication", q.Indication));
                    command.Parameters.Add(new MySqlParameter("Updated_By", empname));
                    command.Parameters.Add(new MySqlParameter("Order_Display_No", q.Order_Display_No));
                    command.Transaction = tx;
                    int ret = command.ExecuteNonQuery();

                }
                tx.Commit();
                con1.Close();
            }
            catch (Exception ex)
            {
                if (tx != null) tx.Rollback();
                throw;
            }
            return chat;
        }
    }
}
