/*
 * Exposes POST endpoints over MySQL for a patient questionnaire workflow: encounter lookups, a
 * pending-discharge list, saving questionnaire answers, updating diagnosis and medicine-order
 * columns on pending_discharge, listing forms and stored answers, and login, name lookup and
 * password change against a user table. Each action builds its own connection from a literal
 * string passed through CommonClass.getconnection, runs parameterized SQL and maps rows onto
 * PRMModel or LicenseModel. The pending_discharge STATUS column is shared:
 * Update_Diagnosis_Details sets it to 1 or 2, and Insert_PRM_Details sets it to 2 after storing
 * answers. Most actions catch and discard every exception, so callers get an empty or partly
 * filled list, or their own model back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Results;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.OleDb;

using System.DirectoryServices;
using System.Net.Mail;
using MySql.Data.MySqlClient;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    public class PRMController : ApiController
    {

        /// <summary>
        /// Looks up one visit by encounter number in the his database, which is on a different host
        /// from his_db. The Route attribute fixes the URL, and the request body binds to q, so only
        /// q.EncounterNo is read.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/GetEncounterDetails")]
        [ActionName("CurrentMonth")]

        public List<PRMModel> Getdepartment(PRMModel q)
        { 
            // Created before the try so that it is returned even when the query or a row mapping
            // throws; the caller then gets only the rows mapped before the failure.
            List<PRMModel> list = new List<PRMModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.73;user id=hisreader;database=his;password=<password>;Convert Zero Datetime=True"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();

                // The table name contains a space, so it must stay in backticks; the encounter
                // number is bound as a parameter rather than concatenated.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE `Visit ID`=@EncounterNo", conn);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);
                DateTime dateTime;

                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself if it is closed, but it is already
                // open here, so it stays open until the Close below.
                ad.Fill(ds, "Department");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    PRMModel model = new PRMModel();
                    // SNo is a 1-based running number in result order, so the first row gets 1 and
                    // the third gets 3; it is not read from the table.
                    model.SNo = i + 1;
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.Patient_Name = dt.Rows[i]["PatientName"].ToString();
                    model.Age= dt.Rows[i]["Age"].ToString();
                    // DateTime.Parse uses the server's current culture; an empty or unparseable
                    // Visit Date throws, the catch swallows it, and every later row is dropped
                    // from the result.
                    dateTime = DateTime.Parse(dt.Rows[i]["Visit Date"].ToString());
                    // Output is day, month and four-digit year separated by slashes, unlike the
                    // dash form used by GetEncounterDetails_72_Server.
                    model.DOA = dateTime.ToString("dd/MM/yyyy");
                    model.MOBILE_NO = dt.Rows[i]["Mobile number"].ToString();                   
                   
                    list.Add(model);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return list;
        }


        /// <summary>
        /// Same kind of encounter lookup, but against his_db.pending_discharge, and it also returns
        /// the stored medicine order text.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/GetEncounterDetails_72_Server")]
        [ActionName("CurrentMonth")]

        public List<PRMModel> GetEncounterDetails_72_Server(PRMModel q)
        {
            List<PRMModel> list = new List<PRMModel>();
            MySqlConnection connMar = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=his_db"));
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.73;user id=hisreader;database=his;password=<password>;Convert Zero Datetime=True"));
            
            try
            {
                connMar.Open();
                DataTable dt = new DataTable();

                // Column names here are upper case with spaces, e.g. `ENCOUNTER NO`, and differ
                // from the his table used in Getdepartment; the row mapping below must use these
                // exact names.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.pending_discharge WHERE `ENCOUNTER NO`=@EncounterNo", connMar);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);  

                DateTime dateTime;

                DataSet ds = new DataSet();
                ad.Fill(ds, "pending_discharge");

                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    PRMModel model = new PRMModel();
                    model.SNo = i + 1;
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.Patient_Name = dt.Rows[i]["PATIENT NAME"].ToString();
                    model.Age = dt.Rows[i]["AGE"].ToString();
                    dateTime = DateTime.Parse(dt.Rows[i]["ENCDATE"].ToString());
                    // Dashes instead of slashes, so clients comparing DOA across the two encounter
                    // endpoints see different formats for the same date.
                    model.DOA = dateTime.ToString("dd-MM-yyyy");
                    model.MOBILE_NO= dt.Rows[i]["MOBILE NO"].ToString();
                    model.Medicine_Order = dt.Rows[i]["Medicine_Order_Details"].ToString();     
                    list.Add(model);

                }
                connMar.Close();   
            }
            catch (Exception ex)
            {
            }
            return list;
        }

        /// <summary>
        /// Stores one set of twelve answers in prom_details and then marks the encounter's
        /// pending_discharge row with STATUS 2, the same value the Not Applicable branch of
        /// Update_Diagnosis_Details writes.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/Insert_PRM_Details")]
        [ActionName("CurrentMonth")]

        public PRMModel Insert_PRM_Details(PRMModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("");
                
                // Registered_Time comes from the database server's current_timestamp, not from the
                // web server clock or the request, so every stored row carries the server-side
                // time of the insert.
                cmd = new MySqlCommand("insert into prom_details(UHID,EncounterNo,Patient_Name,Age,DOA,DOD,Diagnosis,POD,Question1,Question2,Question3,Question4,Question5,Question6,Question7,Question8,Question9,Question10,Question11,Question12,Registered_Time) values (@UHID,@EncounterNo,@Patient_Name,@Age,@DOA,@DOD,@Diagnosis,@POD,@Question1,@Question2,@Question3,@Question4,@Question5,@Question6 ,@Question7,@Question8,@Question9,@Question10,@Question11,@Question12,(Select current_timestamp()))",conn);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.Parameters.AddWithValue("@Patient_Name", q.Patient_Name);
                cmd.Parameters.AddWithValue("@Age", q.Age);
                cmd.Parameters.AddWithValue("@DOA", q.DOA);
                cmd.Parameters.AddWithValue("@DOD", q.DOD);
                cmd.Parameters.AddWithValue("@Diagnosis", q.Diagnosis);
                cmd.Parameters.AddWithValue("@POD", q.POD);
                cmd.Parameters.AddWithValue("@Question1", q.Question1);
                cmd.Parameters.AddWithValue("@Question2", q.Question2);
                cmd.Parameters.AddWithValue("@Question3", q.Question3);
                cmd.Parameters.AddWithValue("@Question4", q.Question4);
                cmd.Parameters.AddWithValue("@Question5", q.Question5);
                cmd.Parameters.AddWithValue("@Question6", q.Question6);
                cmd.Parameters.AddWithValue("@Question7", q.Question7);
                cmd.Parameters.AddWithValue("@Question8", q.Question8);
                cmd.Parameters.AddWithValue("@Question9", q.Question9);
                cmd.Parameters.AddWithValue("@Question10", q.Question10);
                cmd.Parameters.AddWithValue("@Question11", q.Question11);
                cmd.Parameters.AddWithValue("@Question12", q.Question12);
                cmd.CommandType = CommandType.Text;
                // The same connection object is opened and closed once per statement; the two
                // statements do not share a transaction, so if the update below fails the inserted
                // answer row stays.
                conn.Open();
                int val = cmd.ExecuteNonQuery();
                conn.Close();

              
                // Keyed only by encounter number, so every pending_discharge row with that number
                // gets STATUS 2; if none match, nothing changes and no error is raised.
                cmd = new MySqlCommand("Update pending_discharge Set STATUS=2 where `ENCOUNTER NO`=@EncounterNo ",conn);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                val = cmd.ExecuteNonQuery();

                // Set only after both statements ran without throwing; on any failure q is
                // returned with whatever ReturnStatus the client sent.
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Lists pending discharges planned for one day, with STATUS and medicine-order fields so a
        /// client can tell which rows still need work.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/Get_Pending_Discharge_Details")]
        [ActionName("CurrentMonth")]

        public List<PRMModel> Get_Pending_Discharge_Details(PRMModel q)
        {
            List<PRMModel> list = new List<PRMModel>();
            MySqlConnection connMar = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=his_db"));
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.73;user id=hisreader;database=his;password=<password>;Convert Zero Datetime=True"));
            MySqlDataReader DtrMar;
            try
            {
                connMar.Open();
                DataTable dt = new DataTable();

                // The stored planned date is text in day, full month name, year form with dashes
                // (%M is the month name); it is converted to zero-padded year-month-day text, so
                // q.PLANNED_DISCHARGE_DATE must be sent in exactly that year-month-day form or
                // nothing matches.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.pending_discharge  where DATE_FORMAT(STR_TO_DATE(`PLANNED DISCHARGE DATE`,'%d-%M-%Y'),'%Y-%m-%d')=@PlannedDischargeDate", connMar);
                cmd.Parameters.AddWithValue("@PlannedDischargeDate", q.PLANNED_DISCHARGE_DATE);
                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);
                DateTime dateTime,dateDischarge;

                DataSet ds = new DataSet();
                ad.Fill(ds, "pending_discharge");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    PRMModel model = new PRMModel();
                    model.SNo = i + 1;
                    // DATE is passed through as stored text with no parsing or reformatting,
                    // unlike the two date columns below.
                    model.DATE = dt.Rows[i]["DATE"].ToString();
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    model.Patient_Name = dt.Rows[i]["PATIENT NAME"].ToString();
                    model.MOBILE_NO = dt.Rows[i]["MOBILE NO"].ToString();

                    dateTime = DateTime.Parse(dt.Rows[i]["ENCDATE"].ToString());
                    model.DOA = dateTime.ToString("dd/MM/yyyy");

                    // Parsed again in .NET from the stored text; this succeeds only if the current
                    // culture understands the day-month-name-year form, otherwise the loop stops
                    // here and the list holds only earlier rows.
                    dateDischarge = DateTime.Parse(dt.Rows[i]["PLANNED DISCHARGE DATE"].ToString());
                    model.PLANNED_DISCHARGE_DATE = dateDischarge.ToString("dd/MM/yyyy");


                    // Age and sex are joined into one field with a slash, so Age here is not a
                    // plain age as in the other lookups.
                    model.Age= dt.Rows[i]["AGE"].ToString()+"/"+ dt.Rows[i]["SEX"].ToString();
                    model.STATUS = dt.Rows[i]["STATUS"].ToString();
                    model.Medicine_Order = dt.Rows[i]["Medicine_Order_Details"].ToString();
                    model.Medicine_Order_Status = dt.Rows[i]["Medicine_Order_Status"].ToString();
                    list.Add(model);
                    
                }
                connMar.Close();  
            }
            catch (Exception ex)
            {
            }
            return list;
        }


        /// <summary>
        /// Fills job.EmpName for a user number, matched on the empno column, but only if that
        /// user's PROM flag is 1.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/Get_User_Name_PROM")]
        [ActionName("CurrentMonth")]

        public LicenseModel Get_User_Name_PROM(LicenseModel job)
        {
           
            MySqlDataReader DtrMar;
            MySqlConnection connMar = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=helpdesk_it"));
            try
            {
                connMar.Open();
                MySqlCommand comMar = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and (PROM=1)", connMar);
                comMar.Parameters.AddWithValue("@UserName", job.UserName);
                DtrMar = comMar.ExecuteReader();
                // If several rows match, the last one read wins; if none match, EmpName keeps the
                // value the client sent.
                while (DtrMar.Read())
                {
                    job.EmpName = DtrMar["empname"].ToString();
                   
                }
                connMar.Close();
            }
            catch (Exception ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Checks username, password, unblocked state and PROM access, then loads profile fields
        /// for a successful login.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/LoginCheck_PROM")]
        [ActionName("CurrentMonth")]

        public LicenseModel LoginCheck_PROM(LicenseModel job)
        {
            
            MySqlDataReader DtrMar;
            MySqlConnection connMar = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=helpdesk_it"));
            MySqlCommand comMar = new MySqlCommand();
            // Username and password are compared directly in SQL, so the stored Password column
            // must hold the same form the client sends.
            comMar = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (PROM='1')", connMar);
            comMar.Parameters.AddWithValue("@UserName", job.UserName);
            comMar.Parameters.AddWithValue("@Password", job.Password);
            comMar.CommandType = CommandType.Text;
            // This part runs before the try, so a connection or query failure is not caught here
            // and leaves the action as an error instead of a model.
            connMar.Open();
            object count = comMar.ExecuteScalar();
            // COUNT(*) always yields one row, but ExecuteScalar can still return null, so it is
            // defaulted to 0 and the login then fails.
            if (count == null)
                count = 0;
            connMar.Close();
            try
            {
                int output = Convert.ToInt32(count.ToString());
                // Only an exact count of 1 succeeds; two matching rows count as an invalid login.
                if (output == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This second query filters only by username, without the Blocked and PROM
                    // conditions; the rows are the same ones the count just matched, and if
                    // several exist the last read sets the fields.
                    comMar = new MySqlCommand("Select empname,Department,PROM from userdetails_complaint where username=@UserName", connMar);
                    comMar.Parameters.AddWithValue("@UserName", job.UserName);
                    connMar.Open();
                    DtrMar = comMar.ExecuteReader();
                    while (DtrMar.Read())
                    {
                         job.EmpName = DtrMar["empname"].ToString();
                         job.Department = DtrMar["Department"].ToString();
                         // AdminPriority is filled from the PROM column, so it carries the same
                         // access flag the login query required to be 1.
                         job.AdminPriority = DtrMar["PROM"].ToString();
                     }
                     connMar.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Overwrites the stored password for a username with lic.NewPassword; the current password
        /// is not checked here.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/ChangePasswordDetails_for_PRM")]
        [ActionName("CurrentMonth")]

        public LicenseModel ChangePasswordDetails_for_PRM(LicenseModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", conn);
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int val = cmd.ExecuteNonQuery();
                // Success is reported even when no row matched the username, because the
                // affected-row count in val is not checked.
                lic.ReturnStatus =1;
                lic.ReturnMessage = "Password Changed Successfully";
               conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lic;
        }

        /// <summary>
        /// Saves diagnosis and POD for an encounter and sets STATUS according to q.Form_Details.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/Update_Diagnosis_Details")]
        [ActionName("CurrentMonth")]

        public PRMModel Update_Diagnosis_Details(PRMModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=his_db"));
               
                MySqlCommand cmd = new MySqlCommand("");
                // Any value other than the exact text Not Applicable, including null, takes this
                // branch and sets STATUS 1; the comparison is case-sensitive.
                if (q.Form_Details!= "Not Applicable")
                {
                    
                    cmd = new MySqlCommand("Update pending_discharge Set Diagnosis=@Diagnosis,POD=@POD, STATUS=1 where `ENCOUNTER NO`=@EncounterNo ", conn);
                    cmd.Parameters.AddWithValue("@Diagnosis", q.Diagnosis);
                    cmd.Parameters.AddWithValue("@POD", q.POD);
                    cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                    cmd.CommandType = CommandType.Text;
                    conn.Open();
                    int val = cmd.ExecuteNonQuery();
                    conn.Close();
                }
                else if(q.Form_Details == "Not Applicable")
                {
                    cmd = new MySqlCommand("Update pending_discharge Set Diagnosis=@Diagnosis,POD=@POD, STATUS=2 where `ENCOUNTER NO`=@EncounterNo ", conn);
                    cmd.Parameters.AddWithValue("@Diagnosis", q.Diagnosis);
                    cmd.Parameters.AddWithValue("@POD", q.POD);
                    cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                    cmd.CommandType = CommandType.Text;
                    conn.Open();
                    int val = cmd.ExecuteNonQuery();
                    conn.Close();
                }

                
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns every department and form name pair from list_of_forms; q is not used in the
        /// query.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/Get_Form_Details")]
        [ActionName("CurrentMonth")]

        public List<PRMModel> Get_Form_Details(PRMModel q)
        {
            List<PRMModel> list = new List<PRMModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.list_of_forms ", conn);
                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();
                ad.Fill(ds, "list_of_forms");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    PRMModel model = new PRMModel();
                    model.SNo = i + 1;
                    model.Department = dt.Rows[i]["Department"].ToString();
                    model.Form_Name = dt.Rows[i]["Form_Name"].ToString();
                    list.Add(model);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return list;
        }


        /// <summary>
        /// Replaces the medicine order text for an encounter and sets Medicine_Order_Status to 1,
        /// which Get_Pending_Discharge_Details returns to clients.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/Update_Medicine_Order_Details")]
        [ActionName("CurrentMonth")]

        public PRMModel Update_Medicine_Order_Details(PRMModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("");


                cmd = new MySqlCommand("Update pending_discharge Set Medicine_Order_Details=@Medicine_Order,Medicine_Order_Status='1' where `ENCOUNTER NO`=@EncounterNo ", conn);
                cmd.Parameters.AddWithValue("@Medicine_Order", q.Medicine_Order);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int val = cmd.ExecuteNonQuery();
                conn.Close();
 
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns every stored answer row from prom_details with no filter; q is not used in the
        /// query.
        /// </summary>
        [HttpPost]
        [Route("api/PRM/Get_PROM_Details")]
        [ActionName("CurrentMonth")]

        public List<PRMModel> Get_PROM_Details(PRMModel q)
        {
            List<PRMModel> list = new List<PRMModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.prom_details", conn);
                DateTime dateTime;
                MySqlDataAdapter ad = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();
                // The DataSet table is named pending_discharge although the rows come from
                // prom_details; only Tables[0] is read, so the name has no effect.
                ad.Fill(ds, "pending_discharge");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    PRMModel model = new PRMModel();
                    model.SNo = i + 1;
                    model.UHID = dt.Rows[i]["UHID"].ToString();
                    model.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    model.Patient_Name= dt.Rows[i]["Patient_Name"].ToString();
                    model.Form_Type = dt.Rows[i]["Form_Type"].ToString();
                    model.Question1 = dt.Rows[i]["Question1"].ToString();
                    model.Question2 = dt.Rows[i]["Question2"].ToString();
                    model.Question3 = dt.Rows[i]["Question3"].ToString();
                    model.Question4 = dt.Rows[i]["Question4"].ToString();
                    model.Question5 = dt.Rows[i]["Question5"].ToString();
                    model.Question6 = dt.Rows[i]["Question6"].ToString();
                    model.Question7 = dt.Rows[i]["Question7"].ToString();
                    model.Question8 = dt.Rows[i]["Question8"].ToString();
                    model.Question9 = dt.Rows[i]["Question9"].ToString();
                    model.Question10 = dt.Rows[i]["Question10"].ToString();
                    model.Question11 = dt.Rows[i]["Question11"].ToString();
                    model.Question12 = dt.Rows[i]["Question12"].ToString();
                    model.Question13 = dt.Rows[i]["Question13"].ToString();
                    model.Question14 = dt.Rows[i]["Question14"].ToString();
                    model.Question15 = dt.Rows[i]["Question15"].ToString();
                    model.Question16 = dt.Rows[i]["Question16"].ToString();
                    model.Question16 = dt.Rows[i]["Question16"].ToString();

                    // Registered_Time is written by current_timestamp in Insert_PRM_Details and
                    // parsed back here with the current culture.
                    dateTime= DateTime.Parse(dt.Rows[i]["Registered_Time"].ToString());                    
                    // hh is the 12-hour clock and no AM/PM marker is written, so a morning and an
                    // evening time on the same day look alike.
                    model.Registered_Time = dateTime.ToString("dd/MM/yyyy hh:mm");

                    list.Add(model);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return list;
        }
    }
}
