/*
 * Serves the doctors' handing-over and tumor-board screens as HTTP POST endpoints on the License
 * API controller, each reading or writing MySQL tables through ADO.NET. The handing-over endpoints
 * read admission and handing-over rows from one database and flatten each row into a model with a
 * 1-based SNo. The tumor-board endpoints write OTP and mobile details per attending doctor into
 * another database, record each doctor's verification, and flag the encounter once no doctor is
 * left unverified. Each method builds its own connection and opens and closes it around every
 * command, so nothing is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Data;
using System.Web;
using MySql.Data.MySqlClient;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using System.Security.Cryptography;
using OnlineModel;
namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        

        /// <summary>
        /// Lists the current, non-obsolete admissions for the handing-over screen. The Route
        /// attribute selects this method; every action in this class carries the same ActionName.
        /// The stored procedure Ward_Updatation_new runs to completion before the SELECT, so the
        /// list reflects whatever the procedure changes in admission_details.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_List_for_Handing_Over")]
        [ActionName("CurrentMonth")]
        public List<DoctorsHandingOverModel> Get_Patient_List_for_Handing_Over(DoctorsHandingOverModel q)
        {
            List<DoctorsHandingOverModel> SubArealist = new List<DoctorsHandingOverModel>();
            // The connection string returned by CommonClass.getconnection is used for both the
            // procedure call and the SELECT below.
            string ConString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover");
            MySqlConnection conn = new MySqlConnection(ConString);
            try
            {

                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Ward_Updatation_new", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The procedure gets its own open and close. MySqlDataAdapter.Fill opens a closed
                // connection itself and closes it again afterwards, so the SELECT needs no
                // explicit Open.
                conn.Open();
                int o = cmd.ExecuteNonQuery();
                conn.Close();
                cmd = new MySqlCommand("SELECT * FROM doctors_handingover.admission_details where Obsolute='0'  ", conn);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                // The table name given to Fill only labels the DataSet table. Rows are read back
                // through Tables[0].
                adpt.Fill(ds, "list_for_wifi_service");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DoctorsHandingOverModel arealist = new DoctorsHandingOverModel();
                    DateTime DateTimestamp;
                    // SNo follows the row order returned by the query, so the first row gets 1.
                    arealist.SNo = i+1;
                    arealist.UHID= dt.Rows[i]["UHID"].ToString();
                    arealist.EncounterNo = dt.Rows[i]["Encounter_No"].ToString();
                    arealist.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    // Age and sex are joined into one field, e.g. Age "45" and Sex "M" give
                    // "45/M".
                    arealist.Age = dt.Rows[i]["Age"].ToString() + "/" + dt.Rows[i]["Sex"].ToString();
                    // DateTime.Parse uses the server's current culture. A value it cannot parse
                    // throws FormatException, which the catch rethrows, so the request fails
                    // instead of returning a partial list.
                    DateTimestamp = DateTime.Parse(dt.Rows[i]["Admission_Date"].ToString());
                    arealist.DOA = DateTimestamp.ToString("dd/MM/yyyy");
                    arealist.Ward = dt.Rows[i]["Ward"].ToString();
                    arealist.Room = dt.Rows[i]["room"].ToString();
                    arealist.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    arealist.Department = dt.Rows[i]["Department"].ToString();
                    SubArealist.Add(arealist);
                }
                conn.Close();


            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace. The catch only passes the exception
                // on to Web API.
                throw;
            }


            return SubArealist;
        }

        /// <summary>
        /// Returns every handing-over entry recorded in patient_details for one encounter, newest
        /// first (id descending), so SNo 1 is the latest entry.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Handing_Over_Data")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Handing_Over_Data(QMSModel q)
        {
            List<QMSModel> SubArealist = new List<QMSModel>();
            string ConString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover");
            MySqlConnection conn = new MySqlConnection(ConString);
            try
            {

                // The connection is opened before Fill, and Fill leaves an already-open connection
                // open. That is why it is closed explicitly right after the fill.
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM doctors_handingover.patient_details where EncounterNo=@EncounterNo order by id desc ", conn);
                // The encounter number is bound as a parameter. A null q.EncounterNo makes the
                // comparison match no rows, and the method returns an empty list.
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                adpt.Fill(ds, "list_for_wifi_service");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel arealist = new QMSModel();
                    DateTime DateTimestamp;
                    arealist.SNo = i + 1;
                    arealist.UHID = dt.Rows[i]["UHID"].ToString();
                    arealist.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    arealist.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    arealist.Age = dt.Rows[i]["Age"].ToString();
                    arealist.Clinical_Presentation = dt.Rows[i]["Clinical_Presentation"].ToString();
                    arealist.Primary_Diagnosis = dt.Rows[i]["Primary_Diagnosis"].ToString();
                    arealist.Medical_Surgery_History = dt.Rows[i]["Medical_Surgery_History"].ToString();
                    arealist.Past_Medications = dt.Rows[i]["Past_Medications"].ToString();
                    arealist.Pending_Investigations = dt.Rows[i]["Pending_Investigations"].ToString();
                    arealist.Handing_Over_To = dt.Rows[i]["Handing_Over_To"].ToString();
                    arealist.UHID = dt.Rows[i]["UHID"].ToString();
                    arealist.Registered_By = dt.Rows[i]["Registered_By"].ToString();
                    arealist.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    // Handing_Over_Time is re-rendered as day/month/year with a 24-hour clock,
                    // e.g. "07/03/2024 14:05". An unparseable value aborts the whole request
                    // through the rethrow below.
                    DateTimestamp = DateTime.Parse(dt.Rows[i]["Handing_Over_Time"].ToString());
                    arealist.Handing_Over_Time = DateTimestamp.ToString("dd/MM/yyyy HH:mm");
                    SubArealist.Add(arealist);
                }

            }
            catch (Exception ex)
            {
                throw;
            }


            return SubArealist;
        }

        /// <summary>
        /// Returns one entry per distinct Ward value in admission_details, numbered from 1. The
        /// query has no Obsolute filter, so wards that hold only obsolete admissions are listed
        /// too.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_All_Ward_List_for_Handing_Over")]
        [ActionName("CurrentMonth")]
        public List<DoctorsHandingOverModel> Get_All_Ward_List_for_Handing_Over(DoctorsHandingOverModel q)
        {


            List<DoctorsHandingOverModel> SubArealist = new List<DoctorsHandingOverModel>();
            string ConString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover");
            MySqlConnection conn = new MySqlConnection(ConString);
            try
            {

                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT Ward FROM doctors_handingover.admission_details group by Ward ", conn);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                adpt.Fill(ds, "list_for_wifi_service");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DoctorsHandingOverModel arealist = new DoctorsHandingOverModel();
                    arealist.SNo=i+1;
                    arealist.Ward = dt.Rows[i]["Ward"].ToString();
                   
                    SubArealist.Add(arealist);
                }
                // This Close is reached only on success. The empty catch below swallows any
                // failure and returns whatever entries were added before it, possibly none.
                conn.Close();

            }
            catch (Exception ex)
            {

            }


            return SubArealist;
        }

        /// <summary>
        /// Builds the ward view: runs Ward_Updatation_new, loads the ward's non-obsolete admissions
        /// newest first, then for each patient runs five further queries to attach counts and
        /// statuses. Every one of these queries reuses the single connection, opened and closed
        /// around each command.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Handing_Over_Data_by_Ward")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Handing_Over_Data_by_Ward(QMSModel q)
        {
            List<QMSModel> SubArealist = new List<QMSModel>();
            string ConString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover");
            MySqlConnection conn = new MySqlConnection(ConString);
            try
            {

                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Ward_Updatation_new", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                int o = cmd.ExecuteNonQuery();
                conn.Close();
                cmd = new MySqlCommand("SELECT * FROM doctors_handingover.admission_details where Ward=@Ward and Obsolute='0' order by id desc ", conn);
                // The ward is matched exactly here. The two ward-wide counts further down use a
                // substring match instead.
                cmd.Parameters.AddWithValue("@Ward", q.Ward);
                conn.Open();
                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                adpt.Fill(ds, "list_for_wifi_service");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel arealist = new QMSModel();
                    DateTime DateTimestamp;
                    arealist.SNo = i + 1;
                    arealist.UHID = dt.Rows[i]["UHID"].ToString();
                    arealist.EncounterNo = dt.Rows[i]["Encounter_No"].ToString();
                    arealist.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    arealist.Age = dt.Rows[i]["Age"].ToString();
                    DateTimestamp = DateTime.Parse(dt.Rows[i]["Admission_Date"].ToString());
                    arealist.DOA = DateTimestamp.ToString("dd/MM/yyyy");
                    arealist.Ward = dt.Rows[i]["Ward"].ToString();
                    arealist.Room = dt.Rows[i]["room"].ToString();
                    arealist.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    arealist.Department = dt.Rows[i]["Department"].ToString();
                    // Dummy_Count is the number of rows in patient_details_dummy for this
                    // patient's encounter.
                    cmd = new MySqlCommand("SELECT Count(*) FROM doctors_handingover.patient_details_dummy where EncounterNo=@EncounterNo ", conn);
                    cmd.Parameters.AddWithValue("@EncounterNo", arealist.EncounterNo);
                    conn.Open();
                    // COUNT(*) always returns one row, so ExecuteScalar yields a number and the
                    // string round-trip through Convert.ToInt32 cannot meet a null.
                    string userid11 = cmd.ExecuteScalar().ToString();
                    conn.Close();
                    arealist.Dummy_Count = Convert.ToInt32(userid11.ToString());
                    // Counts rows in patient_details whose Ward contains q.Ward as a substring and
                    // whose Status is '1'. With q.Ward "A1", wards "A1", "A10" and "WA1" all
                    // match. The value depends only on q.Ward, so every patient in the result
                    // carries the same Doctor_Handing_Over_Count.
                    cmd = new MySqlCommand("SELECT Count(*) FROM doctors_handingover.patient_details where Ward like CONCAT('%', @Ward, '%') and (Status='1' and Status!='3')  ", conn);
                    cmd.Parameters.AddWithValue("@Ward", q.Ward);
                    conn.Open();
                    string userid12 = cmd.ExecuteScalar().ToString();
                    conn.Close();
                    arealist.Doctor_Handing_Over_Count = Convert.ToInt32(userid12.ToString());
                    // Actual_Count is the number of admission_details rows whose Ward contains
                    // q.Ward. It applies no Obsolute filter, so it can exceed the number of
                    // entries this method returns. Like the count above, it is identical for every
                    // patient.
                    cmd = new MySqlCommand("SELECT Count(*) FROM doctors_handingover.admission_details where Ward like CONCAT('%', @Ward, '%') ", conn);
                    cmd.Parameters.AddWithValue("@Ward", q.Ward);
                    conn.Open();
                    string userid13 = cmd.ExecuteScalar().ToString();
                    conn.Close();
                    arealist.Actual_Count = Convert.ToInt32(userid13.ToString());
                    // Status is set only when the encounter has a patient_details row with Status
                    // '1'. When several rows match, the loop leaves the last one read. When none
                    // match, this query leaves Status untouched.
                    cmd = new MySqlCommand("Select Status from patient_details where Status='1' and EncounterNo=@EncounterNo ", conn);
                    cmd.Parameters.AddWithValue("@EncounterNo", arealist.EncounterNo);
                    conn.Open();
                    MySqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        arealist.Status = reader["Status"].ToString();
                    }
                    conn.Close();
                    // Takes Clinical_Presentation and Status from patient_details_dummy for the
                    // encounter. With several rows the last one read wins, and with none both
                    // fields stay unset here.
                    cmd = new MySqlCommand("Select Clinical_Presentation,Status from patient_details_dummy where EncounterNo=@EncounterNo ", conn);
                    cmd.Parameters.AddWithValue("@EncounterNo", arealist.EncounterNo);
                    conn.Open();
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        arealist.Clinical_Presentation = reader["Clinical_Presentation"].ToString();
                        arealist.Dummy_Status = reader["Status"].ToString();
                    }
                    conn.Close();
                    SubArealist.Add(arealist);
                }

            }
            catch (Exception ex)
            {
                throw;
            }


            return SubArealist;
        }

        /// <summary>
        /// Returns every admission recorded under one UHID, newest first, including obsolete ones
        /// since no Obsolute filter is applied. Unlike the first list, Age is returned without the
        /// sex suffix.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Handing_Over_Data_by_UHID")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Handing_Over_Data_by_UHID(QMSModel q)
        {
            List<QMSModel> SubArealist = new List<QMSModel>();
            string ConString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover");
            MySqlConnection conn = new MySqlConnection(ConString);
            try
            {

                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM doctors_handingover.admission_details where UHID=@UHID order by id desc ", conn);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                adpt.Fill(ds, "list_for_wifi_service");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel arealist = new QMSModel();
                    DateTime DateTimestamp;
                    arealist.SNo = i + 1;
                    arealist.UHID = dt.Rows[i]["UHID"].ToString();
                    arealist.EncounterNo = dt.Rows[i]["Encounter_No"].ToString();
                    arealist.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    arealist.Age = dt.Rows[i]["Age"].ToString();
                    DateTimestamp = DateTime.Parse(dt.Rows[i]["Admission_Date"].ToString());
                    arealist.DOA = DateTimestamp.ToString("dd/MM/yyyy");
                    arealist.Ward = dt.Rows[i]["Ward"].ToString();
                    arealist.Room = dt.Rows[i]["room"].ToString();
                    arealist.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    arealist.Department = dt.Rows[i]["Department"].ToString();
                 
                    SubArealist.Add(arealist);
                }

            }
            catch (Exception ex)
            {
                throw;
            }


            return SubArealist;
        }


        /// <summary>
        /// Records one attending doctor's OTP verification for a tumor-board encounter. The
        /// doctor's row is stamped with the verifier, the database's current timestamp and Status
        /// '1'. The encounter is then marked verified once no doctor on it is left at Status '0'.
        /// The caller's T_Encounter_ID is compared against the T_ID column.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_SMS_Verification_Data")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_SMS_Verification_Data(QMSModel q)
        {
            try
            {
                string ConString1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection conn1 = new MySqlConnection(ConString1);

                MySqlCommand cmd1 = new MySqlCommand(" Update tumor_board_attending_doctor_details Set " +
                   "OTP_Verifified_By=@OTP_Verifified_By,OTP_Verified_Time=(Select current_timestamp()),Status='1' " +
                    "where Request_ID=@Request_ID and T_ID=@T_ID and Doctor_ID=@Doctor_ID ", conn1);
                cmd1.Parameters.AddWithValue("@OTP_Verifified_By", q.OTP_Verifified_By);
                cmd1.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                cmd1.Parameters.AddWithValue("@T_ID", q.T_Encounter_ID);
                cmd1.Parameters.AddWithValue("@Doctor_ID", q.Doctor_ID);
                cmd1.CommandType = CommandType.Text;
                conn1.Open();
                // The number of affected rows is not checked. An unknown doctor or request updates
                // nothing, and the method still goes on to the count.
                int o = cmd1.ExecuteNonQuery();
                conn1.Close();




                // The count spans all doctors on the request and encounter, not just this one.
                // Example: three doctors, two already verified; verifying the third leaves zero at
                // Status '0', so the encounter is flagged.
                cmd1 = new MySqlCommand("SELECT Count(*) FROM his_db.tumor_board_attending_doctor_details where Request_ID=@Request_ID and T_ID=@T_ID and Status='0' ", conn1);
                cmd1.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                cmd1.Parameters.AddWithValue("@T_ID", q.T_Encounter_ID);
                conn1.Open();
                string bookid1 = cmd1.ExecuteScalar().ToString();
                conn1.Close();
                int bookid2 = Convert.ToInt32(bookid1.ToString());
                // Final_OTP_Verified is set to "1" only on this branch. When doctors remain
                // unverified, the returned object keeps the value the caller sent.
                if (bookid2 == 0)
                {
                    cmd1 = new MySqlCommand(" Update tumor_board_t_encounter_details Set OTP_Verified='1' " +
                   "where RID=@RID and T_Encounter_ID=@T_Encounter_ID  ", conn1);
                    cmd1.Parameters.AddWithValue("@RID", q.Request_ID);
                    cmd1.Parameters.AddWithValue("@T_Encounter_ID", q.T_Encounter_ID);
                    cmd1.CommandType = CommandType.Text;
                    conn1.Open();
                    o = cmd1.ExecuteNonQuery();
                    q.Final_OTP_Verified = "1";
                    conn1.Close();


                }



            }
            catch (Exception ex)
            {


            }

            return q;
        }

        /// <summary>
        /// Stores the mobile number and OTP on one attending doctor's row for a request and
        /// encounter, then echoes the input back. Errors are swallowed, so the response looks the
        /// same whether or not the update ran.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_SMS_Detail_for_Tumor_Board")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_SMS_Detail_for_Tumor_Board(QMSModel q)
        {
            try
            {
                string ConString1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection conn1 = new MySqlConnection(ConString1);

                MySqlCommand cmd1 = new MySqlCommand(" Update tumor_board_attending_doctor_details Set " +
                   "Mobile_No=@Mobile_No,OTP=@OTP where " +
                    "Request_ID=@Request_ID and T_ID=@T_ID and Doctor_ID=@Doctor_ID ", conn1);
                cmd1.Parameters.AddWithValue("@Mobile_No", q.Mobile_No);
                cmd1.Parameters.AddWithValue("@OTP", q.OTP);
                cmd1.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                cmd1.Parameters.AddWithValue("@T_ID", q.T_Encounter_ID);
                cmd1.Parameters.AddWithValue("@Doctor_ID", q.Doctor_ID);
                cmd1.CommandType = CommandType.Text;
                conn1.Open();
                int o = cmd1.ExecuteNonQuery();
                conn1.Close();
            }
            catch (Exception ex)
            {
               
             
            }

            return q;
        }

        /// <summary>
        /// Lists the encounters of one tumor-board request in T_Encounter_ID order, with each
        /// encounter's OTP_Verified flag. That flag is the one set by Insert_SMS_Verification_Data
        /// once every doctor has verified.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Tumor_Board_T_Encounter_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Tumor_Board_T_Encounter_Details(QMSModel q)
        {
            List<QMSModel> SubArealist = new List<QMSModel>();
            try
            {
                string ConString1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection conn1 = new MySqlConnection(ConString1);
                // The connection is never opened here. Fill opens and closes it, so the Close
                // below finds it already closed.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.tumor_board_t_encounter_details where RID=@RID order by T_Encounter_ID", conn1);
                cmd1.Parameters.AddWithValue("@RID", q.Request_ID);
                MySqlDataAdapter adpt1 = new MySqlDataAdapter(cmd1);
                DataTable dt1 = new DataTable();
                DataSet ds1 = new DataSet();

                adpt1.Fill(ds1, "tumor_board_discussion_details");
                dt1 = ds1.Tables[0];
                conn1.Close();

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel arealist = new QMSModel();
                    arealist.SNo = i+1;
                    // The RID column is returned under Request_ID, matching the name callers send
                    // in q.Request_ID.
                    arealist.Request_ID = dt1.Rows[i]["RID"].ToString();
                    arealist.T_Encounter_ID = dt1.Rows[i]["T_Encounter_ID"].ToString();
                    arealist.Patient_Name = dt1.Rows[i]["Patient_Name"].ToString();
                    arealist.Age = dt1.Rows[i]["Age"].ToString();
                    arealist.Primary_Consultant = dt1.Rows[i]["Primary_Consultant"].ToString();
                    arealist.OTP_Verified = dt1.Rows[i]["OTP_Verified"].ToString();
                    SubArealist.Add(arealist);

                }
            }
            catch
            {

            }
            

            return SubArealist;
        }


        /// <summary>
        /// Returns the names of all tumor areas in table order. Only Tumor_Area is filled in, and
        /// no SNo is assigned.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Tumor_Area_List")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Tumor_Area_List(QMSModel q)
        {
            List<QMSModel> SubArealist = new List<QMSModel>();
            string ConString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
            MySqlConnection conn = new MySqlConnection(ConString);
            try
            {



                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.tumor_area ", conn);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();

                adpt.Fill(ds, "tumor_area");
                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel arealist = new QMSModel();

                    arealist.Tumor_Area = dt.Rows[i]["Tumor_Area"].ToString();

                    SubArealist.Add(arealist);
                }
                conn.Close();


            }
            catch (Exception ex)
            {

            }
            return SubArealist;
        }

        /// <summary>
        /// Writes OTP and mobile number for several attending doctors in one call, one UPDATE per
        /// list item. Each item is read through MobileNo and DoctorID, not the Mobile_No and
        /// Doctor_ID properties that Update_SMS_Detail_for_Tumor_Board uses.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_OTP_Details_for_Tumor_Board")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_OTP_Details_for_Tumor_Board(List<QMSModel> Ques)
        {
            QMSModel arealist = new QMSModel();

           
            try
            {
                string ConString1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");
                MySqlConnection conn1 = new MySqlConnection(ConString1);


                // The updates run one by one with no transaction. If item three fails, items one
                // and two stay updated and the loop stops.
                foreach (QMSModel q in Ques)
                {
                    MySqlCommand cmd1 = new MySqlCommand(" Update tumor_board_attending_doctor_details Set OTP=@OTP,Mobile_No=@Mobile_No " +
                   "where Doctor_ID=@Doctor_ID and Request_ID=@Request_ID and T_ID=@T_ID ", conn1);
                    cmd1.Parameters.AddWithValue("@OTP", q.OTP);
                    cmd1.Parameters.AddWithValue("@Mobile_No", q.MobileNo);
                    cmd1.Parameters.AddWithValue("@Doctor_ID", q.DoctorID);
                    cmd1.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                    cmd1.Parameters.AddWithValue("@T_ID", q.T_Encounter_ID);
                    cmd1.CommandType = CommandType.Text;
                    conn1.Open();
                    int o = cmd1.ExecuteNonQuery();
                    conn1.Close();

                }
                // ReturnStatus becomes 1 only when the loop finishes without an exception,
                // including for an empty list. A null list throws inside the try, and ReturnStatus
                // keeps its default.
                arealist.ReturnStatus = 1;

            }
            catch (Exception ex)
            {


            }

            return arealist;
        }


    }
}
