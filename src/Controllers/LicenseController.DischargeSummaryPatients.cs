/*
 * Serves HTTP POST endpoints for a hospital records system: discharge-summary patient lists and
 * their discharge medications, medicine-order user lookup and login, surgical score cards for two
 * locations, single-patient lookup for insurance tracking, and a ward list. Each action opens its
 * own MySqlConnection from a string passed through CommonClass.getconnection, runs parameterised
 * SQL, and copies each row's columns as strings into model objects. The models are QMSModel,
 * LicenseModel or HallBookingModel. No state is shared between actions, so they can be called in
 * any order. Every action catches exceptions in its main body and returns whatever it had built by
 * then, so callers see an empty list or a partly filled model rather than an error.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Web.Http.Cors;
using System.Net.Http;
using System.Net.Mail;
using System.DirectoryServices;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.NetworkInformation;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {

        #region Inventory Management System/ OPD Treatment(Prescription)




        /// <summary>
        /// Returns the discharge medications for one inpatient encounter, in the order set by
        /// Order_Display_No; an unknown IP_No yields an empty list.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_discharge_summary_discharge_medication_details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_discharge_summary_discharge_medication_details(QMSModel q)
        {
            List<QMSModel> er = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                conn.Open();
                DataTable dt = new DataTable();

                // The request's IP_No is matched against the table's EncounterNo column, so both
                // fields must carry the same encounter identifier.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.discharge_summary_discharge_medication_details where EncounterNo=@IP_No order by Order_Display_No", conn);
                cmd.Parameters.AddWithValue("@IP_No", q.IP_No);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "discharge_summary_discharge_medication_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel part = new QMSModel();
                    // SNo is the 1-based position after sorting, not a stored value: the row with
                    // the third-lowest Order_Display_No gets SNo 3.
                    part.SNo = i + 1;
                    part.id = dt.Rows[i]["id"].ToString();
                    part.Brand_Name = dt.Rows[i]["Brand_Name"].ToString();
                    part.GenericName = dt.Rows[i]["Generic_Name"].ToString();
                    part.Frequency = dt.Rows[i]["Frequency"].ToString();
                    part.Route = dt.Rows[i]["Route"].ToString();
                    part.Dose = dt.Rows[i]["Dose"].ToString();
                    part.Instructions = dt.Rows[i]["Instructions"].ToString();
                    part.Durations = dt.Rows[i]["Duration"].ToString();
                    part.Indication = dt.Rows[i]["Indication"].ToString();
                    part.Order_Display_No = dt.Rows[i]["Order_Display_No"].ToString();
                    er.Add(part);
                }
                // The close sits inside the try block, so it is skipped when the fill or the
                // mapping throws.
                conn.Close();
            }
            catch (Exception ex)
            {

            }

            // On any failure this is the list built so far, possibly empty.
            return er;
        }

        #endregion



        #region Inventory Management System/ OPD Treatment(Prescription)




        /// <summary>
        /// Looks up the display name for an employee number, but only for users whose
        /// Medicine_Order flag is 1; the incoming model is filled in and returned.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_User_Name_Medicine_Order_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Medicine_Order_Details(LicenseModel job)
        {

            MySqlDataReader rdr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                conn.Open();
                // job.UserName is compared with the empno column here, not with Username as in the
                // login check below.
                MySqlCommand cmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and (Medicine_Order=1)", conn);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // If several rows match, the last one read wins; if none match, EmpName keeps
                    // whatever the caller sent.
                    job.EmpName = rdr["empname"].ToString();
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return job;
        }

        #endregion



        #region Inventory Management System/ OPD Treatment(Prescription)

        /// <summary>
        /// Checks credentials for medicine-order users, then fills in name, department and order
        /// permission on the same model. ReturnStatus 1 means success and 0 means "Invalid Login".
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/LoginCheck_for_Medicine_Order_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_for_Medicine_Order_Details(LicenseModel job)
        {

            MySqlDataReader rdr;
            String CSVFilePathName = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");
            MySqlConnection conn = new MySqlConnection(CSVFilePathName);
            MySqlCommand cmd = new MySqlCommand();
            // Success requires a non-blocked user with Medicine_Order '1' whose username and
            // password both match.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Medicine_Order='1')", conn);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;
            // Opening the connection and running the count happen before the try block, so
            // exceptions from these steps are not caught by this method.
            conn.Open();
            Object result1 = cmd.ExecuteScalar();
            // Guards the conversion below: a null scalar is treated as a count of 0, which falls
            // to the invalid-login branch.
            if (result1 == null)
                result1 = 0;
            conn.Close();
            try
            {
                int result = Convert.ToInt32(result1.ToString());
                // Only a count of exactly 1 succeeds; 0 matches or 2 or more duplicates both give
                // "Invalid Login".
                if (result == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This second query filters on username alone, without the password, Blocked
                    // or Medicine_Order conditions, because the count above has already checked
                    // them.
                    cmd = new MySqlCommand("Select empname,Department,Medicine_Order from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    conn.Open();
                    rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        job.EmpName = rdr["empname"].ToString();
                        job.Department = rdr["Department"].ToString();
                        // The caller receives the user's Medicine_Order value as AdminPriority.
                        // The score-card actions branch on that field, with "2" for admin and "1"
                        // for user.
                        job.AdminPriority = rdr["Medicine_Order"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    // ReturnMessage stays empty on success, so callers should test ReturnStatus
                    // rather than the message.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex)
            {

            }
            return job;
        }

        #endregion






        #region Score Card


        /// <summary>
        /// Returns score-card rows for the 'PELMELIX' location in a registration-date range, scoped
        /// by the caller's AdminPriority. "2" sees every row for the location, and "1" sees only
        /// rows whose Registered_By contains EmpName.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Score_Card_Details_for_CI")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Score_Card_Details_for_CI(HallBookingModel q)
        {
            List<HallBookingModel> products = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                // AdminPriority values other than "2" or "1" run neither query, so the result is
                // an empty list.
                if (q.AdminPriority == "2")//Admin
                {
                    // Date() strips the time from Registered_Time and BETWEEN includes both ends.
                    // When From_Date and To_Date are the same day, every row registered at any
                    // time that day is returned.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='PELMELIX' ", conn);
                    cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel part = new HallBookingModel();

                        part.SNo = i + 1;
                        part.UHID = dt.Rows[i]["UHID"].ToString();
                        part.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        part.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        part.DoctorName = dt.Rows[i]["NAME_OF_THE_SURGEON"].ToString();
                        part.Expected_Discharge_Date = dt.Rows[i]["Expected_Discharge_Date"].ToString();
                        part.PREOPERATIVE_DIAGNOSIS = dt.Rows[i]["PREOPERATIVE_DIAGNOSIS"].ToString();
                        part.NAME_OF_THE_SURGERY = dt.Rows[i]["NAME_OF_THE_SURGERY"].ToString();
                        part.DATE_OF_SURGERY = dt.Rows[i]["DATE_OF_SURGERY"].ToString();
                        part.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        // The four Remaks fields map, in order, to the remarks for stated outcome,
                        // complications, resource utilisation and patient satisfaction.
                        part.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        part.PERI_POST_OPERATIVE_COMPLICATIONS = dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS"].ToString();
                        part.Remaks2 = dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS"].ToString();
                        part.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        part.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        part.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        part.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        part.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();

                        products.Add(part);
                    }

                    conn.Close();
                }
                else if (q.AdminPriority == "1")//user
                {
                    // Same query as the admin branch plus a substring match on Registered_By.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='PELMELIX' and Registered_By like @EmpName ", conn);
                    cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    // The pattern wraps EmpName in wildcards. "ab" becomes "%ab%" and matches any
                    // Registered_By containing "ab". A null or empty EmpName becomes "%%", which
                    // matches every non-null Registered_By for the location.
                    cmd.Parameters.AddWithValue("@EmpName", "%" + q.EmpName + "%");
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel part = new HallBookingModel();

                        part.SNo = i + 1;
                        part.UHID = dt.Rows[i]["UHID"].ToString();
                        part.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        part.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        // Unlike the admin branch, this branch does not copy
                        // Expected_Discharge_Date, so that field is left unset on each row.
                        part.DoctorName = dt.Rows[i]["NAME_OF_THE_SURGEON"].ToString();
                        part.PREOPERATIVE_DIAGNOSIS = dt.Rows[i]["PREOPERATIVE_DIAGNOSIS"].ToString();
                        part.NAME_OF_THE_SURGERY = dt.Rows[i]["NAME_OF_THE_SURGERY"].ToString();
                        part.DATE_OF_SURGERY = dt.Rows[i]["DATE_OF_SURGERY"].ToString();
                        part.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        part.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        part.PERI_POST_OPERATIVE_COMPLICATIONS = dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS"].ToString();
                        part.Remaks2 = dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS"].ToString();
                        part.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        part.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        part.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        part.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        part.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();

                        products.Add(part);
                    }

                    conn.Close();
                }

            }
            catch (Exception ex)
            {

            }

            // An exception anywhere above returns the rows collected up to that point.
            return products;
        }


        /// <summary>
        /// Same behaviour as Get_Score_Card_Details_for_CI, including the AdminPriority branching
        /// and EmpName substring filter. The only change is that rows are filtered to Location
        /// 'MGMAD'.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Score_Card_Details_for_AD")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Score_Card_Details_for_AD(HallBookingModel q)
        {
            List<HallBookingModel> products = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                if (q.AdminPriority == "2")//Admin
                {
                    // The location literal is the only difference from the CI admin query; keep
                    // the two actions' column mappings in step when changing either.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='MGMAD' ", conn);
                    cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel part = new HallBookingModel();

                        part.SNo = i + 1;
                        part.UHID = dt.Rows[i]["UHID"].ToString();
                        part.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        part.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        part.DoctorName = dt.Rows[i]["NAME_OF_THE_SURGEON"].ToString();
                        part.Expected_Discharge_Date = dt.Rows[i]["Expected_Discharge_Date"].ToString();
                        part.PREOPERATIVE_DIAGNOSIS = dt.Rows[i]["PREOPERATIVE_DIAGNOSIS"].ToString();
                        part.NAME_OF_THE_SURGERY = dt.Rows[i]["NAME_OF_THE_SURGERY"].ToString();
                        part.DATE_OF_SURGERY = dt.Rows[i]["DATE_OF_SURGERY"].ToString();
                        part.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        part.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        part.PERI_POST_OPERATIVE_COMPLICATIONS = dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS"].ToString();
                        part.Remaks2 = dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS"].ToString();
                        part.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        part.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        part.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        part.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        part.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();

                        products.Add(part);
                    }

                    conn.Close();
                }
                else if (q.AdminPriority == "1")//user
                {
                    // User-scope query for this location: the date range, the location and a
                    // wildcard match on Registered_By, built the same way as in the CI action.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='MGMAD' and Registered_By like @EmpName ", conn);
                    cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    cmd.Parameters.AddWithValue("@EmpName", "%" + q.EmpName + "%");
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel part = new HallBookingModel();

                        part.SNo = i + 1;
                        part.UHID = dt.Rows[i]["UHID"].ToString();
                        part.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        part.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        part.DoctorName = dt.Rows[i]["NAME_OF_THE_SURGEON"].ToString();
                        part.PREOPERATIVE_DIAGNOSIS = dt.Rows[i]["PREOPERATIVE_DIAGNOSIS"].ToString();
                        part.NAME_OF_THE_SURGERY = dt.Rows[i]["NAME_OF_THE_SURGERY"].ToString();
                        part.DATE_OF_SURGERY = dt.Rows[i]["DATE_OF_SURGERY"].ToString();
                        part.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        part.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        part.PERI_POST_OPERATIVE_COMPLICATIONS = dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS"].ToString();
                        part.Remaks2 = dt.Rows[i]["PERI_POST_OPERATIVE_COMPLICATIONS_REMARKS"].ToString();
                        part.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        part.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        part.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        part.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        part.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();

                        products.Add(part);
                    }

                    conn.Close();
                }
            }
            catch (Exception ex)
            {

            }

            return products;
        }

        /// <summary>
        /// Lists discharge-summary patients whose Status is 0 or 1. Finalized ones, with Status 2,
        /// are served by the next action. The request model is accepted but not read.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Patient_Details_for_Discharge_Summary")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Discharge_Summary(QMSModel q)
        {
            List<QMSModel> er = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();

                // No parameters are used, so every matching row in the table is returned, in
                // whatever order MySQL produces.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.discharge_summary_details where Status in (0,1)", conn);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                // The connection can be closed before mapping because the DataSet already holds
                // all rows in memory.
                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel part = new QMSModel();

                    part.SNo = i + 1;
                    part.UHID = dt.Rows[i]["UHID"].ToString();
                    part.EncounterNo = dt.Rows[i]["IP_No"].ToString();
                    part.PatientName = dt.Rows[i]["Patient_Name"].ToString();
                    // Age receives the combined Age_Gender column as stored.
                    part.Age = dt.Rows[i]["Age_Gender"].ToString();
                    part.Visit_Date = dt.Rows[i]["DOA"].ToString();
                    part.Ward = dt.Rows[i]["Ward"].ToString();
                    part.DoctorName = dt.Rows[i]["Primary_Consultant"].ToString();
                    part.Status = dt.Rows[i]["Status"].ToString();
                    part.MobileNo = dt.Rows[i]["phone"].ToString();
                    er.Add(part);
                }
            }
            catch (Exception Ex)
            {

            }
            return er;
        }

        /// <summary>
        /// Lists discharge summaries with Status '2'; the mapping matches the previous action
        /// except that DoctorName is not copied.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Patient_Details_for_Discharge_Summary_Finalized")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Discharge_Summary_Finalized(QMSModel q)
        {
            List<QMSModel> er = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();

                // Only Status 2 rows appear here. Together with the Status 0 and 1 query above,
                // this splits patients between the two lists, and any other Status value appears
                // in neither.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.discharge_summary_details where Status='2'", conn);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel part = new QMSModel();

                    part.SNo = i + 1;
                    part.UHID = dt.Rows[i]["UHID"].ToString();
                    part.EncounterNo = dt.Rows[i]["IP_No"].ToString();
                    part.PatientName = dt.Rows[i]["Patient_Name"].ToString();
                    part.Age = dt.Rows[i]["Age_Gender"].ToString();
                    part.Visit_Date = dt.Rows[i]["DOA"].ToString();
                    part.Ward = dt.Rows[i]["Ward"].ToString();
                    part.Status = dt.Rows[i]["Status"].ToString();
                    part.MobileNo = dt.Rows[i]["phone"].ToString();
                    er.Add(part);
                }
            }
            catch (Exception Ex)
            {

            }
            return er;
        }


        /// <summary>
        /// Fills one patient's details for insurance tracking from the HIS database, then reports
        /// whether a discharge summary already exists. The incoming QMSModel is both the request,
        /// via its UHID, and the response.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Patient_Details_for_Insurance_Tracking_for_Single")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public QMSModel Get_Patient_Details_for_Insurance_Tracking_for_Single(QMSModel q)
        {
            // Two connections are used: conn reads inpatient and visit data from the HIS database,
            // and conn1 checks discharge_summary_details in his_db.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=HIS;Password=<db-password>;"));
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                DataTable dt = new DataTable();
                // UHID is the only input. Every later step keys off the values this read writes
                // back into q.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` where UHID=@UHID ", conn);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                conn.Open();
                MySqlDataReader cmd6;
                cmd6 = cmd.ExecuteReader();
                while (cmd6.Read())
                {

                    // If the UHID has several inpatient rows, the fields of the last row read
                    // overwrite the earlier ones. If it has none, q keeps the caller's values,
                    // including EncounterNo.
                    q.UHID = cmd6["UHID"].ToString();
                    q.EncounterNo = cmd6["VisitID"].ToString();
                    q.PatientName = cmd6["PatientName"].ToString();
                    // Age and Sex are joined with a slash. An Age of 45 and Sex of M gives "45/M".
                    q.Age = cmd6["Age"].ToString() + '/' + cmd6["Sex"].ToString();
                    q.DoctorName = cmd6["doctor"].ToString();
                    // Patient_Type is fixed to "Inpatient" because the data comes from the
                    // inpatient expenses table.
                    q.Patient_Type = "Inpatient";
                    q.Department = cmd6["deptname"].ToString();
                    q.Location = cmd6["locname"].ToString();
                    q.Payor = cmd6["Payor"].ToString();
                    q.Ward = cmd6["Ward"].ToString();
                    q.MobileNo = cmd6["phoneno"].ToString();
                }
                conn.Close();

                // The visit lookup depends on EncounterNo having been set from VisitID by the
                // first query, so these two steps must stay in this order.
                cmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE `Visit ID`=@VisitID ", conn);
                cmd.Parameters.AddWithValue("@VisitID", q.EncounterNo);
                conn.Open();
                cmd6 = cmd.ExecuteReader();
                while (cmd6.Read())
                {
                    // DateTime.Parse uses the server's current culture. If the stored text cannot
                    // be parsed, the exception skips the rest, including the ReturnStatus check
                    // below.
                    DateTime dateTime = DateTime.Parse(cmd6["Visit Date"].ToString());
                    // The result is day-month-year with a 24-hour time, for example "03-07-yyyy
                    // 14:05" in shape, with the year in four digits.
                    q.Visit_Date = dateTime.ToString("dd-MM-yyyy HH:mm");
                }
                conn.Close();


                // Counts discharge summaries already recorded for this encounter in the separate
                // his_db database.
                cmd = new MySqlCommand("SELECT Count(*) FROM his_db.discharge_summary_details where IP_No=@IP_No ", conn1);
                cmd.Parameters.AddWithValue("@IP_No", q.EncounterNo);
                cmd.CommandType = CommandType.Text;
                conn1.Open();
                Object result1 = cmd.ExecuteScalar();
                // A null scalar is treated as a count of 0.
                if (result1 == null)
                    result1 = 0;
                conn1.Close();
                int result = Convert.ToInt32(result1.ToString());
                // ReturnStatus -1 means at least one summary exists for the encounter and 0 means
                // none does. When an exception occurs before this point, ReturnStatus keeps the
                // caller's value.
                if (result > 0)
                    q.ReturnStatus = -1;
                else
                 q.ReturnStatus = 0;
                
            }
            catch (Exception ex)
            {

            }

            return q;
        }


        /// <summary>
        /// Returns the distinct ward names for inpatients at location 'valralin', numbered from 1;
        /// the request model is not read.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Ward_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Ward_Details(QMSModel q)
        {
            List<QMSModel> products = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=HIS;Password=<db-password>;"));

            try
            {
                conn.Open();
                DataTable dt = new DataTable();

                // GROUP BY ward makes each ward appear once no matter how many inpatient rows
                // share it.
                MySqlCommand cmd = new MySqlCommand("SELECT ward FROM `inpatient expenses` WHERE locname='valralin' GROUP BY ward", conn);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel part = new QMSModel();

                    part.SNo = i + 1;
                    // The name goes into Ward_Name rather than Ward, which the patient lookups
                    // above use for a single patient's ward.
                    part.Ward_Name = dt.Rows[i]["ward"].ToString();
                    products.Add(part);
                }
            }
            catch (Exception ex)
            {

            }

            return products;
        }
        #endregion

    }
}
