/*
 * Serves POST endpoints over MySQL tables: one counts process-flow rows uploaded in a date range
 * by doctor, service, patient type and country type; three read or write user rows in
 * userdetails_complaint (mobile number lookup, login check, password change); one sets PP_Time and
 * Status on a process-flow row; and one inserts a checklist row into IPSG_details. Each action
 * takes the posted model, builds its own MySqlConnection through CommonClass.getconnection, and
 * returns that same model object with result fields set on it. Connections are opened just before
 * a command and closed right after. A method that runs several commands closes between them so
 * that the next Open succeeds. The login check compares against the Password column that the
 * password change overwrites, and both of them key rows by user name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using OnlineModel;
using MySql.Data.MySqlClient;
namespace EVVOTEC.Controllers
{
     [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
         /// <summary>
         /// Returns the posted model with count fields filled as strings. The counts come from 25
         /// SELECT COUNT(*) queries over his_db.mhc_process_flow_data, each limited to rows whose
         /// upload date falls between q.From_Date and q.To_Date. The queries run one after another
         /// on a single connection that is opened before and closed after each one, so only one
         /// command is ever active on it. Three counts match a doctor-name fragment, the service
         /// counts match 'Available' in a per-service column, and two pairs of counts split rows by
         /// PatientType and by CountryType.
         /// </summary>
         [HttpPost]
         [Route("api/License/Get_MHC_Processs_Flow_Service_Wise_Details")]
         [ActionName("CurrentMonth")]     

         public HallBookingModel Get_MHC_Processs_Flow_Service_Wise_Details(HallBookingModel q)
         {

             // One connection object serves every query below; it is opened and closed around each
             // query rather than held open for the whole method.
             MySqlConnection Check_Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
             
             // An exception from any query or conversion jumps to the catch below, which does
             // nothing, so every later query is skipped. Fields already set keep their counts, and
             // the rest keep whatever values arrived in q.
             try
             {

                 DataTable dt = new DataTable();
                 //--------------------------------
                 MySqlCommand cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and DoctorName like '%RAGHAVAN K%' ", Check_Connection);
                 // Both bounds are sent as the string form of the model values.
                 // DATE(Uploaded_Time) drops the time part, so BETWEEN takes whole days at both
                 // ends, and a row uploaded late on the To_Date day is still counted. If From_Date
                 // is later than To_Date, BETWEEN matches nothing and every count comes back as 0.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 // CommandType.Text is the default, so the SQL string runs exactly as written;
                 // each block sets it again on its new command.
                 cmd.CommandType = CommandType.Text;
                 // Open is called once per query because the previous block closed the connection;
                 // calling Open on a connection that is already open throws
                 // InvalidOperationException.
                 Check_Connection.Open();
                 // ExecuteScalar returns the first column of the first row, which here is the
                 // COUNT(*) value, a BIGINT boxed as a long.
                 object count = cmd.ExecuteScalar();
                 // COUNT(*) returns one row even when nothing matches, so an empty range gives 0.
                 // The null check keeps count.ToString() below from throwing on a null scalar.
                 if (count == null)
                     count = 0;
                 // The count is stored as decimal text; for example, a boxed 17 becomes "17".
                 q.Dr_Swamikannu_Consultation = count.ToString();
                 // This Close is what lets the next block call Open again. Without any one of
                 // these Close calls, the following Open would throw, and through the catch every
                 // later field would be left unset.
                 Check_Connection.Close();
                 //---------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and DoctorName like '%MURUGAN S%' ", Check_Connection);
                 // A new MySqlCommand starts with an empty parameter collection, so both date
                 // parameters must be added again for each query; otherwise the @From_Date and
                 // @To_Date placeholders would stay unbound and the command would fail.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 // The same count variable is reused by every block, and each ExecuteScalar
                 // overwrites it, so no value carries from one query into the next field.
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Dr_Sivaraj_Consultation = count.ToString();
                 Check_Connection.Close();
                 //---------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and DoctorName like '%Paul Henry B%' ", Check_Connection);
                 // The doctor counts use LIKE with % on both sides, so each fragment matches
                 // anywhere inside DoctorName. A row whose name contains two of the fragments is
                 // counted under both fields.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 // Every count in this method uses the same date window; only the last condition
                 // of the WHERE clause differs from block to block.
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Dr_Thomas_George_Consultation = count.ToString();
                 Check_Connection.Close();
                 //-------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and XRay='Available' ", Check_Connection);
                 // From here, most counts test one column for the literal 'Available'. Rows where
                 // that column holds any other text, or NULL, are left out of that count.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.XRay = count.ToString();
                 Check_Connection.Close();
                 //-------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and USG='Available' ", Check_Connection);
                 // Each service column is counted on its own. One row with both XRay and USG set
                 // to 'Available' adds 1 to q.XRay and 1 to q.USG, so the service totals can add
                 // up to more than the number of rows in the range.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.USG = count.ToString();
                 Check_Connection.Close();
                 //----------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and ECG='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.ECG = count.ToString();
                 Check_Connection.Close();
                 //---------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Echo='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Echo = count.ToString();
                 Check_Connection.Close();
                 //---------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and TMT='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.TMT = count.ToString();
                 Check_Connection.Close();
                 //--------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Mammo='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Mammo = count.ToString();
                 Check_Connection.Close();
                 //------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and BMD='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.BMD = count.ToString();
                 Check_Connection.Close();
                 //--------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Gastroenterology_Consultation='Available' ", Check_Connection);
                 // For the consultation counts, the column name in the WHERE clause and the model
                 // field on the left of the assignment carry the same name. A further service
                 // therefore takes one more block that pairs the two in the same way.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Gastroenterology_Consultation = count.ToString();
                 Check_Connection.Close();
                 //------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Opthal='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Opthal = count.ToString();
                 Check_Connection.Close();
                 //---------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Cardiology_Consultation='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Cardiology_Consultation = count.ToString();
                 Check_Connection.Close();
                 //---------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and ENT_Consultation='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.ENT_Consultation = count.ToString();
                 Check_Connection.Close();
                 //---------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Dental_Consultation='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Dental_Consultation = count.ToString();
                 Check_Connection.Close();
                 //---------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Obgyn_Consultation='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Obgyn_Consultation = count.ToString();
                 Check_Connection.Close();
                 //---------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Urology_Consultation='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Urology_Consultation = count.ToString();
                 Check_Connection.Close();
                 //----------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Audio='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Audio = count.ToString();
                 Check_Connection.Close();
                 //---------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and PFT='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.PFT = count.ToString();
                 Check_Connection.Close();
                 //-------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and PatientType='SELFPAY' ", Check_Connection);
                 // Non_Corporate counts rows whose PatientType is exactly 'SELFPAY'; the next
                 // block counts the rest with !=.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Non_Corporate = count.ToString();
                 Check_Connection.Close();
                 //-------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and PatientType!='SELFPAY' ", Check_Connection);
                 // PatientType != 'SELFPAY' evaluates to NULL, not true, when PatientType is NULL,
                 // so such rows fall into neither count. For example, with 10 rows of which 3 are
                 // SELFPAY, 6 have other types and 1 is NULL, Non_Corporate is 3 and Corporate is
                 // 6, which sum to 9, not 10.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Corporate = count.ToString();
                 Check_Connection.Close();
                 //----------------------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and CountryType='Domestic' ", Check_Connection);
                 // Domestic and International split rows on CountryType in the same way as the two
                 // PatientType counts above, and a NULL CountryType likewise lands in neither
                 // count.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Domestic = count.ToString();
                 Check_Connection.Close();
                 //---------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and CountryType!='Domestic' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.International = count.ToString();
                 Check_Connection.Close();
                 //---------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Pap_Smear='Available' ", Check_Connection);
                 // Pap_Smear uses the same 'Available' test as the service counts, over the same
                 // date window.
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Pap_Smear = count.ToString();
                 Check_Connection.Close();
                 //----------------------------
                 cmd = new MySqlCommand("SELECT Count(*) FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Echo='Available' ", Check_Connection);
                 cmd.Parameters.AddWithValue("@From_Date", Convert.ToString(q.From_Date));
                 cmd.Parameters.AddWithValue("@To_Date", Convert.ToString(q.To_Date));
                 cmd.CommandType = CommandType.Text;
                 Check_Connection.Open();
                 count = cmd.ExecuteScalar();
                 if (count == null)
                     count = 0;
                 q.Echo = count.ToString();
                 Check_Connection.Close();
             }
             catch (Exception ex)
             {
 
             }

             // q goes back to the caller whether or not all the queries ran; the fields that were
             // reached hold counts, and the others hold their posted values.
             return (q);



         }
        
        
         //---------------------------------
         [HttpPost]
         [Route("api/HallBooking/Get_MobileNo_for_Login_Process")]
         [ActionName("CurrentMonth")]     

         public HallBookingModel Get_MobileNo_for_Login_Process(HallBookingModel q)
         {
             List<HallBookingModel> chkList = new List<HallBookingModel>();
                // Reads the MobileNo stored for q.UserName in userdetails_complaint and copies it
                // onto q. The route starts with api/HallBooking even though the action sits in
                // LicenseController; attribute routing serves it at exactly that path.
                MySqlConnection Check_Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                try
                {

                    //-----------------
                    MySqlDataReader MyReader;
                    DataTable dt = new DataTable();
                    //--------------------------------
                    MySqlCommand cmd = new MySqlCommand("Select MobileNo from userdetails_complaint where username=@UserName", Check_Connection);
                    // The user name is bound as a parameter, so its text is matched as a value and
                    // never becomes part of the SQL.
                    cmd.Parameters.AddWithValue("@UserName", Convert.ToString(q.UserName));
                    Check_Connection.Open();
                    MyReader = cmd.ExecuteReader();
                    // If several rows share the user name, each Read overwrites MobileNo, so the
                    // last row returned wins. With no match the loop body never runs, and
                    // q.MobileNo keeps the value it arrived with.
                    while (MyReader.Read())
                    {
                        q.MobileNo = MyReader["MobileNo"].ToString();
                    }
                    Check_Connection.Close();
                    //----------

                }
                catch (Exception e)
                {

                }
                // A failed lookup also lands here, through the catch above, with MobileNo as it
                // was posted.
                return (q);
            


        }

         //---------------------------------------------------
            [HttpPost]
            [Route("api/License/LoginCheck_MHC_Process_Flow")]
            [ActionName("CurrentMonth")]
            public LicenseModel LoginCheck_MHC_Process_Flow(LicenseModel job)
            {
                MySqlDataReader MyReader;
                // Logs in with two queries. The first counts rows that match the user name and
                // password and also have MHC_Process_Flow='1' and Blocked='0'. The second reads
                // the employee name and flag for that user name and puts them on the model.
                MySqlConnection Check_Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand();
                // The Password parameter is compared directly with the Password column. That is
                // the column ChangePasswordDetails_for_MHC_Process_Flow sets to the caller's new
                // value as posted.
                cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and MHC_Process_Flow='1' and Blocked='0'", Check_Connection);
                cmd.Parameters.AddWithValue("@UserName", Convert.ToString(job.UserName));
                cmd.Parameters.AddWithValue("@Password", Convert.ToString(job.Password));
                cmd.CommandType = CommandType.Text;
                // Open and ExecuteScalar run before the try. A connection or query error here
                // therefore reaches the caller as an exception instead of as a ReturnStatus.
                Check_Connection.Open();
                object count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                // The connection must be closed here because the success branch opens it again for
                // the second query.
                Check_Connection.Close();
                try
                {
                    // The count arrives as a boxed long; going through its string form,
                    // Convert.ToInt32 yields an int for the comparison.
                    int Val = Convert.ToInt32(count.ToString());
                    // Only exactly one matching row logs in. Zero rows (wrong password, a flag
                    // other than '1', or Blocked other than '0') falls through to "Invalid Login",
                    // and so do 2 or more identical rows.
                    if (Val == 1)
                    {
                        //-------------
                        job.ReturnStatus = 1;
                        // Status 1 goes with an empty message; only the failure branch fills
                        // ReturnMessage.
                        job.ReturnMessage = "";
                        // This query filters on user name alone, without the password, flag or
                        // Blocked conditions, so it reads every row that has that name.
                        cmd = new MySqlCommand("Select empname,MHC_Process_Flow from userdetails_complaint where username=@UserName", Check_Connection);
                        cmd.Parameters.AddWithValue("@UserName", Convert.ToString(job.UserName));
                        Check_Connection.Open();
                        MyReader = cmd.ExecuteReader();
                        while (MyReader.Read())
                        {
                            job.EmpName = MyReader["empname"].ToString();
                            // For the row that passed the count, MHC_Process_Flow held '1', so
                            // AdminPriority_QMS becomes 1. If several rows share the user name,
                            // the last row read sets EmpName and this field. A NULL in the column
                            // would make Convert.ToInt32 throw.
                            job.AdminPriority_QMS = Convert.ToInt32(MyReader["MHC_Process_Flow"]);
                        }
                        Check_Connection.Close();
                    }
                    else
                    {
                        //----------
                        job.ReturnStatus = 0;
                        // Status 0 with this message covers every failed condition alike, so the
                        // response does not show which one failed.
                        job.ReturnMessage = "Invalid Login";
                    }
                }
                catch (SqlException de)
                {

                }

                // The same job object comes back in both branches, with ReturnStatus telling
                // success from failure.
                return (job);
            }
        //----------------------------
            [HttpPost]
            [Route("api/License/ChangePasswordDetails_for_MHC_Process_Flow")]
            [ActionName("CurrentMonth")]
            public LicenseModel ChangePasswordDetails_for_MHC_Process_Flow(LicenseModel lic)
            {
                try
                    {
                        // Sets Password to lic.NewPassword on every row whose username equals
                        // lic.UserName; the update is keyed by user name alone.
                        MySqlConnection Check_Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

                        MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", Check_Connection);
                        cmd.Parameters.AddWithValue("@NewPassword", Convert.ToString(lic.NewPassword));
                        cmd.Parameters.AddWithValue("@UserName", Convert.ToString(lic.UserName));
                        cmd.CommandType = CommandType.Text;
                        Check_Connection.Open();
                        int r = cmd.ExecuteNonQuery();
                        // ReturnStatus becomes 1 after any ExecuteNonQuery that does not throw,
                        // including when r is 0 because no row had that user name.
                        lic.ReturnStatus = 1;
                        lic.ReturnMessage = "Password Changed Successfully";
                        Check_Connection.Close();
                    }
                catch (Exception ex)
                {
                }
                // On an exception the catch does nothing, and lic goes back with the ReturnStatus
                // and ReturnMessage it was posted with.
                return (lic);
            }
      
            //----------------------------
            [HttpPost]
            [Route("api/License/Update_PP_Details")]
            [ActionName("CurrentMonth")]
            public HallBookingModel Update_PP_Details(HallBookingModel q)
            {
                try
                {
                    // Stamps the process-flow row whose id is q.id: PP_Time gets the posted value
                    // and Status becomes '2'.
                    MySqlConnection Check_Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                    MySqlCommand cmd = new MySqlCommand(" Update mhc_process_flow_data Set PP_Time=@PP_Time,Status='2' where id=@id ", Check_Connection);
                    cmd.Parameters.AddWithValue("@PP_Time", Convert.ToString(q.PP_Time));
                    // The id is bound as a string, and MySQL converts it when comparing it with
                    // the id column. An id that matches no row changes nothing and raises no
                    // error.
                    cmd.Parameters.AddWithValue("@id", Convert.ToString(q.id));
                    cmd.CommandType = CommandType.Text;
                    Check_Connection.Open();
                    // The affected-row count does not change the response; q goes back as posted
                    // either way.
                    int r = cmd.ExecuteNonQuery();
                    Check_Connection.Close();
                }
                catch (Exception ex)
                {
                    // throw; rethrows the same exception with its original stack trace, so the
                    // caller gets the database error instead of a model.
                    throw;
                }
                return (q);
            }
        //---------------------------------
            [HttpPost]
            [Route("api/License/Add_IPSG_Details")]
            [ActionName("CurrentMonth")]     
            
            public HallBookingModel Add_IPSG_Details(HallBookingModel q)
            {


                // The connection is declared before the try so that the catch below can close it
                // before rethrowing.
                MySqlConnection Check_Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                try
                {

                    MySqlCommand cmd = new MySqlCommand(" insert into IPSG_details (`UHID`,EncounterNo,`PatientName`,Patient_Type,`Age`,`Location`,`Doctor`,`Diagnosis`,`SurgeryDetails`,`Patient_ID_Band`,`Procedure`,`Blood_Sampling`,`Diet_Service`,`Drug_Administration`,`Patient_Name_Label_Missing_in_Document`,`Others`,`Others_Path`,`Doctors`,`Doctors_Path`,`Nurses`,`Nurses_Path`,`Concluded_Document_Date`,`Concluded_Document_Date_Path`,`Concluded_Document_Signature`,`Concluded_Document_Signature_Path`, `Concluded_Document_Reassesment`,`Concluded_Document_Reassesment_Path`, `Concluded_Document_Pain_Score`,`Concluded_Document_Pain_Score_Path`,`Reg_No_Emp_No`,`Reg_No_Emp_No_Path`,`Read_Back_Policy`,`Read_Back_Policy_Path`,`Critical_Alert_Seal`,`Critical_Alert_Seal_Path`,`Escalation_Document_for_Critical_Alert_Doctors`,`Escalation_Document_for_Critical_Alert_Doctors_Path`,`Escalation_Document_for_Critical_Alert_Nurses`,`Escalation_Document_for_Critical_Alert_Nurses_Path`,`Intervention_Taken`,`Intervention_Taken_Path`,`IPSG2_Others`,`IPSG2_Others_Path`,`Storage_of_HA_Medication`,`Storage_of_HA_Medication_Path`,`Are_HAM_Labelled_in_Red_Color`,`Are_HAM_Labelled_in_Red_Color_Path`,`Are_LASA_Drug_in_TALL_MAN_Label`,`Are_LASA_Drug_in_TALL_MAN_Label_Path`,`Double_Check_Witness`,`Double_Check_Witness_Path`,`Con_Electrolytes_Storage`,`Con_Electrolytes_Storage_Path`,`Con_Electrolytes_Labelling`,`Con_Electrolytes_Labelling_Path`,`Con_Electrolytes_Dilution_Protocol_Displayed`,`Con_Electrolytes_Dilution_Protocol_Displayed_Path`,`List_of_Conc_Electrolyte_Displayed`,`List_of_Conc_Electrolyte_Displayed_Path`,`IPSG4_Surgery`,`IPSG4_Surgery_Path`,`Anaesthesia`,`Anaesthesia_Path`,`IPSG4_Procedure`,`IPSG4_Procedure_Path`,`Site_Marking`,`Site_Marking_Path`,`Time_Out_OT`,`Time_Out_OT_Path`,`Cath_Lab`,`Cath_Lab_Path`,`Endoscopy`,`Endoscopy_Path`,`Surgery_Check_List_Equipment`,`Surgery_Check_List_Equipment_Path`,`Implants`,`Implants_Path`,`Fall_Prevention_Measures`,`Fall_Prevention_Measures_Path`,`Fall_Risk_Assessment_Morse_Humpty_Dumpty`,`Fall_Risk_Assessment_Morse_Humpty_Dumpty_Path`,`Reassessment_Followed_by_fall`,`Reassessment_Followed_by_fall_Path`,`Uploaded_By`,`Uploaded_Time`) values  (@UHID,@EncounterNo,@PatientName,@PatientType,@Age,@Location,@Doctor,@Diagnosis,@SurgeryDetails,@Patient_ID_Band,@Procedure,@Blood_Sampling,@Diet_Service,@Drug_Administration,@Patient_Name_Label_Missing_in_Document,@Others,@Others_Path,@Doctors,@Doctors_Path,@Nurses,@Nurses_Path,@Concluded_Document_Date,@Concluded_Document_Date_Path,@Concluded_Document_Signature,@Concluded_Document_Signature_Path, @Concluded_Document_Reassesment,@Concluded_Document_Reassesment_Path, @Concluded_Document_Pain_Score,@Concluded_Document_Pain_Score_Path,@Reg_No_Emp_No,@Reg_No_Emp_No_Path,@Read_Back_Policy,@Read_Back_Policy_Path,@Critical_Alert_Seal,@Critical_Alert_Seal_Path,@Escalation_Document_for_Critical_Alert_Doctors,@Escalation_Document_for_Critical_Alert_Doctors_Path,@Escalation_Document_for_Critical_Alert_Nurses,@Escalation_Document_for_Critical_Alert_Nurses_Path,@Intervention_Taken,@Intervention_Taken_Path,@IPSG2_Others,@IPSG2_Others_Path,@Storage_of_HA_Medication,@Storage_of_HA_Medication_Path,@Are_HAM_Labelled_in_Red_Color,@Are_HAM_Labelled_in_Red_Color_Path,@Are_LASA_Drug_in_TALL_MAN_Label,@Are_LASA_Drug_in_TALL_MAN_Label_Path,@Double_Check_Witness,@Double_Check_Witness_Path,@Con_Electrolytes_Storage,@Con_Electrolytes_Storage_Path,@Con_Electrolytes_Labelling,@Con_Electrolytes_Labelling_Path,@Con_Electrolytes_Dilution_Protocol_Displayed,@Con_Electrolytes_Dilution_Protocol_Displayed_Path,@List_of_Conc_Electrolyte_Displayed,@List_of_Conc_Electrolyte_Displayed_Path,@IPSG4_Surgery,@IPSG4_Surgery_Path,@Anaesthesia,@Anaesthesia_Path,@IPSG4_Procedure,@IPSG4_Procedure_Path,@Site_Marking,@Site_Marking_Path,@Time_Out_OT,@Time_Out_OT_Path,@Cath_Lab,@Cath_Lab_Path,@Endoscopy,@Endoscopy_Path,@Surgery_Check_List_Equipment,@Surgery_Check_List_Equipment_Path,@Implants,@Implants_Path,@Fall_Prevention_Measures,@Fall_Prevention_Measures_Path,@Fall_Risk_Assessment_Morse_Humpty_Dumpty,@Fall_Risk_Assessment_Morse_Humpty_Dumpty_Path,@Reassessment_Followed_by_fall,@Reassessment_Followed_by_fall_Path,@Uploaded_By,(Select current_timestamp()) ) ", Check_Connection);
                    // Each checklist item has a value column and a matching _Path column, and the
                    // VALUES list names one placeholder per column in the same order.
                    cmd.Parameters.AddWithValue("@UHID", Convert.ToString(q.UHID));
                    cmd.Parameters.AddWithValue("@EncounterNo", Convert.ToString(q.EncounterNo));
                    cmd.Parameters.AddWithValue("@PatientName", Convert.ToString(q.PatientName));
                    // The @PatientType placeholder feeds the Patient_Type column; what binds a
                    // value to a column is its position in the VALUES list, not its name.
                    cmd.Parameters.AddWithValue("@PatientType", Convert.ToString(q.PatientType));
                    cmd.Parameters.AddWithValue("@Age", Convert.ToString(q.Age));
                    cmd.Parameters.AddWithValue("@Location", Convert.ToString(q.Location));
                    cmd.Parameters.AddWithValue("@Doctor", Convert.ToString(q.Doctor));
                    cmd.Parameters.AddWithValue("@Diagnosis", Convert.ToString(q.Diagnosis));
                    cmd.Parameters.AddWithValue("@SurgeryDetails", Convert.ToString(q.SurgeryDetails));
                    cmd.Parameters.AddWithValue("@Patient_ID_Band", Convert.ToString(q.Patient_ID_Band));
                    // Procedure is backquoted in the column list because PROCEDURE is a reserved
                    // word in MySQL; the parameter name @Procedure is not affected by this.
                    cmd.Parameters.AddWithValue("@Procedure", Convert.ToString(q.Procedure));
                    cmd.Parameters.AddWithValue("@Blood_Sampling", Convert.ToString(q.Blood_Sampling));
                    cmd.Parameters.AddWithValue("@Diet_Service", Convert.ToString(q.Diet_Service));
                    cmd.Parameters.AddWithValue("@Drug_Administration", Convert.ToString(q.Drug_Administration));
                    cmd.Parameters.AddWithValue("@Patient_Name_Label_Missing_in_Document", Convert.ToString(q.Patient_Name_Label_Missing_in_Document));
                    cmd.Parameters.AddWithValue("@Others", Convert.ToString(q.Others));
                    cmd.Parameters.AddWithValue("@Others_Path", Convert.ToString(q.Others_Path));
                    cmd.Parameters.AddWithValue("@Doctors", Convert.ToString(q.Doctors));
                    cmd.Parameters.AddWithValue("@Doctors_Path", Convert.ToString(q.Doctors_Path));
                    cmd.Parameters.AddWithValue("@Nurses", Convert.ToString(q.Nurses));
                    cmd.Parameters.AddWithValue("@Nurses_Path", Convert.ToString(q.Nurses_Path));
                    cmd.Parameters.AddWithValue("@Concluded_Document_Date", Convert.ToString(q.Concluded_Document_Date));
                    cmd.Parameters.AddWithValue("@Concluded_Document_Date_Path", Convert.ToString(q.Concluded_Document_Date_Path));
                    cmd.Parameters.AddWithValue("@Concluded_Document_Signature", Convert.ToString(q.Concluded_Document_Signature));
                    cmd.Parameters.AddWithValue("@Concluded_Document_Signature_Path", Convert.ToString(q.Concluded_Document_Signature_Path));
                    cmd.Parameters.AddWithValue("@Concluded_Document_Reassesment", Convert.ToString(q.Concluded_Document_Reassesment));
                    cmd.Parameters.AddWithValue("@Concluded_Document_Reassesment_Path", Convert.ToString(q.Concluded_Document_Reassesment_Path));
                    cmd.Parameters.AddWithValue("@Concluded_Document_Pain_Score", Convert.ToString(q.Concluded_Document_Pain_Score));
                    cmd.Parameters.AddWithValue("@Concluded_Document_Pain_Score_Path", Convert.ToString(q.Concluded_Document_Pain_Score_Path));
                    cmd.Parameters.AddWithValue("@Reg_No_Emp_No", Convert.ToString(q.Reg_No_Emp_No));
                    cmd.Parameters.AddWithValue("@Reg_No_Emp_No_Path", Convert.ToString(q.Reg_No_Emp_No_Path));
                    cmd.Parameters.AddWithValue("@Read_Back_Policy", Convert.ToString(q.Read_Back_Policy));
                    cmd.Parameters.AddWithValue("@Read_Back_Policy_Path", Convert.ToString(q.Read_Back_Policy_Path));
                    cmd.Parameters.AddWithValue("@Critical_Alert_Seal", Convert.ToString(q.Critical_Alert_Seal));
                    cmd.Parameters.AddWithValue("@Critical_Alert_Seal_Path", Convert.ToString(q.Critical_Alert_Seal_Path));
                    cmd.Parameters.AddWithValue("@Escalation_Document_for_Critical_Alert_Doctors", Convert.ToString(q.Escalation_Document_for_Critical_Alert_Doctors));
                    cmd.Parameters.AddWithValue("@Escalation_Document_for_Critical_Alert_Doctors_Path", Convert.ToString(q.Escalation_Document_for_Critical_Alert_Doctors_Path));
                    cmd.Parameters.AddWithValue("@Escalation_Document_for_Critical_Alert_Nurses", Convert.ToString(q.Escalation_Document_for_Critical_Alert_Nurses));
                    cmd.Parameters.AddWithValue("@Escalation_Document_for_Critical_Alert_Nurses_Path", Convert.ToString(q.Escalation_Document_for_Critical_Alert_Nurses_Path));
                    cmd.Parameters.AddWithValue("@Intervention_Taken", Convert.ToString(q.Intervention_Taken));
                    cmd.Parameters.AddWithValue("@Intervention_Taken_Path", Convert.ToString(q.Intervention_Taken_Path));
                    cmd.Parameters.AddWithValue("@IPSG2_Others", Convert.ToString(q.IPSG2_Others));
                    cmd.Parameters.AddWithValue("@IPSG2_Others_Path", Convert.ToString(q.IPSG2_Others_Path));
                    cmd.Parameters.AddWithValue("@Storage_of_HA_Medication", Convert.ToString(q.Storage_of_HA_Medication));
                    cmd.Parameters.AddWithValue("@Storage_of_HA_Medication_Path", Convert.ToString(q.Storage_of_HA_Medication_Path));
                    cmd.Parameters.AddWithValue("@Are_HAM_Labelled_in_Red_Color", Convert.ToString(q.Are_HAM_Labelled_in_Red_Color));
                    cmd.Parameters.AddWithValue("@Are_HAM_Labelled_in_Red_Color_Path", Convert.ToString(q.Are_HAM_Labelled_in_Red_Color_Path));
                    cmd.Parameters.AddWithValue("@Are_LASA_Drug_in_TALL_MAN_Label", Convert.ToString(q.Are_LASA_Drug_in_TALL_MAN_Label));
                    cmd.Parameters.AddWithValue("@Are_LASA_Drug_in_TALL_MAN_Label_Path", Convert.ToString(q.Are_LASA_Drug_in_TALL_MAN_Label_Path));
                    cmd.Parameters.AddWithValue("@Double_Check_Witness", Convert.ToString(q.Double_Check_Witness));
                    cmd.Parameters.AddWithValue("@Double_Check_Witness_Path", Convert.ToString(q.Double_Check_Witness_Path));
                    cmd.Parameters.AddWithValue("@Con_Electrolytes_Storage", Convert.ToString(q.Con_Electrolytes_Storage));
                    cmd.Parameters.AddWithValue("@Con_Electrolytes_Storage_Path", Convert.ToString(q.Con_Electrolytes_Storage_Path));
                    cmd.Parameters.AddWithValue("@Con_Electrolytes_Labelling", Convert.ToString(q.Con_Electrolytes_Labelling));
                    cmd.Parameters.AddWithValue("@Con_Electrolytes_Labelling_Path", Convert.ToString(q.Con_Electrolytes_Labelling_Path));
                    cmd.Parameters.AddWithValue("@Con_Electrolytes_Dilution_Protocol_Displayed", Convert.ToString(q.Con_Electrolytes_Dilution_Protocol_Displayed));
                    cmd.Parameters.AddWithValue("@Con_Electrolytes_Dilution_Protocol_Displayed_Path", Convert.ToString(q.Con_Electrolytes_Dilution_Protocol_Displayed_Path));
                    cmd.Parameters.AddWithValue("@List_of_Conc_Electrolyte_Displayed", Convert.ToString(q.List_of_Conc_Electrolyte_Displayed));
                    cmd.Parameters.AddWithValue("@List_of_Conc_Electrolyte_Displayed_Path", Convert.ToString(q.List_of_Conc_Electrolyte_Displayed_Path));
                    cmd.Parameters.AddWithValue("@IPSG4_Surgery", Convert.ToString(q.IPSG4_Surgery));
                    cmd.Parameters.AddWithValue("@IPSG4_Surgery_Path", Convert.ToString(q.IPSG4_Surgery_Path));
                    cmd.Parameters.AddWithValue("@Anaesthesia", Convert.ToString(q.Anaesthesia));
                    cmd.Parameters.AddWithValue("@Anaesthesia_Path", Convert.ToString(q.Anaesthesia_Path));
                    cmd.Parameters.AddWithValue("@IPSG4_Procedure", Convert.ToString(q.IPSG4_Procedure));
                    cmd.Parameters.AddWithValue("@IPSG4_Procedure_Path", Convert.ToString(q.IPSG4_Procedure_Path));
                    cmd.Parameters.AddWithValue("@Site_Marking", Convert.ToString(q.Site_Marking));
                    cmd.Parameters.AddWithValue("@Site_Marking_Path", Convert.ToString(q.Site_Marking_Path));
                    cmd.Parameters.AddWithValue("@Time_Out_OT", Convert.ToString(q.Time_Out_OT));
                    cmd.Parameters.AddWithValue("@Time_Out_OT_Path", Convert.ToString(q.Time_Out_OT_Path));
                    cmd.Parameters.AddWithValue("@Cath_Lab", Convert.ToString(q.Cath_Lab));
                    cmd.Parameters.AddWithValue("@Cath_Lab_Path", Convert.ToString(q.Cath_Lab_Path));
                    cmd.Parameters.AddWithValue("@Endoscopy", Convert.ToString(q.Endoscopy));
                    cmd.Parameters.AddWithValue("@Endoscopy_Path", Convert.ToString(q.Endoscopy_Path));
                    cmd.Parameters.AddWithValue("@Surgery_Check_List_Equipment", Convert.ToString(q.Surgery_Check_List_Equipment));
                    cmd.Parameters.AddWithValue("@Surgery_Check_List_Equipment_Path", Convert.ToString(q.Surgery_Check_List_Equipment_Path));
                    cmd.Parameters.AddWithValue("@Implants", Convert.ToString(q.Implants));
                    cmd.Parameters.AddWithValue("@Implants_Path", Convert.ToString(q.Implants_Path));
                    cmd.Parameters.AddWithValue("@Fall_Prevention_Measures", Convert.ToString(q.Fall_Prevention_Measures));
                    cmd.Parameters.AddWithValue("@Fall_Prevention_Measures_Path", Convert.ToString(q.Fall_Prevention_Measures_Path));
                    cmd.Parameters.AddWithValue("@Fall_Risk_Assessment_Morse_Humpty_Dumpty", Convert.ToString(q.Fall_Risk_Assessment_Morse_Humpty_Dumpty));
                    cmd.Parameters.AddWithValue("@Fall_Risk_Assessment_Morse_Humpty_Dumpty_Path", Convert.ToString(q.Fall_Risk_Assessment_Morse_Humpty_Dumpty_Path));
                    cmd.Parameters.AddWithValue("@Reassessment_Followed_by_fall", Convert.ToString(q.Reassessment_Followed_by_fall));
                    cmd.Parameters.AddWithValue("@Reassessment_Followed_by_fall_Path", Convert.ToString(q.Reassessment_Followed_by_fall_Path));
                    // Uploaded_By is the last bound value. Uploaded_Time is not bound;
                    // current_timestamp() fills it on the database server, so it follows the
                    // server's clock.
                    cmd.Parameters.AddWithValue("@Uploaded_By", Convert.ToString(q.Uploaded_By));
                    cmd.CommandType = CommandType.Text;
                    Check_Connection.Open();
                    int r = cmd.ExecuteNonQuery();
                    Check_Connection.Close();
                }
                catch (Exception ex)
                {
                    // Closing before rethrowing releases the connection on failure, and throw;
                    // hands the original exception and stack trace to the caller.
                    Check_Connection.Close();
                    throw;
                }
                // On success, q is returned as posted; the inserted row's key is not read back
                // onto it.
                return (q);

            }
     }
}
