/*
 * Serves lab-report HTTP actions over several MySQL databases. It checks a lab-report user's login
 * and looks up names, changes passwords, and lists bills and pending patients whose reports are
 * still to be sent. It also records a sent report, counts sends per lab number, and records sample
 * collection followed by a later IT timestamp per encounter. Each action opens its own connection
 * from a string passed through CommonClass.getconnection, runs one or more SQL commands, maps the
 * rows onto LicenseModel, RotaModel or QMSModel, and returns the result. Actions share no
 * in-memory state, only tables: Insert_for_Lab_Reports sets patient_details_lab Status to '1',
 * which drops those rows from the STATUS=0 lists, and Insert_CT_Time_Data fills the IT time, which
 * drops rows from Get_Sample_Collection_Details_CT.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using OnlineModel;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.DirectoryServices;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// login-check
        /// </summary>

        #region Lab_Reports

        [HttpPost, Route("api/License/LoginCheck_For_Lab_Reports_Cloud"), ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_For_Lab_Reports_Cloud([FromBody] LicenseModel job)
        {
            
            MySqlDataReader DR;

            // Only this action's first query and the cloud name lookup use this database; the
            // other login-related actions point at helpdesk_it on another server.
            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<password>"));

            MySqlCommand cmd = new MySqlCommand();

            // Counts the users whose username and password both match, who are not blocked, and
            // whose Lab_Reports flag is '1' or '2'.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and ( Lab_Reports='1' or Lab_Reports='2' ) ", Con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);

            cmd.CommandType = CommandType.Text;

            // Open and the count query run outside the try block, so a connection or query failure
            // here leaves the action as an exception instead of a job with a status.
            Con.Open();

            var count = cmd.ExecuteScalar();
            // Guards the conversion below: a null scalar is replaced by 0, which then reads as a
            // failed login.
            if (count == null)
                count = 0;
            Con.Close();
            try
            {
                int status = Convert.ToInt32(count.ToString());
                // Only a count of exactly 1 is a success. A count of 0, or of 2 or more when
                // duplicate rows match, both fall to the else branch with ReturnStatus 0 and
                // "Invalid Login".
                if (status == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // This second lookup filters on username alone, with no password or flag
                    // check. If several rows share the username, the loop below keeps the values
                    // of the last row read.
                    cmd = new MySqlCommand("Select empname,Lab_Reports,Department from userdetails_complaint where username=@UserName", Con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    Con.Open();
                    DR = cmd.ExecuteReader();
                    while (DR.Read())
                    {
                        job.EmpName = DR["empname"].ToString();
                        // AdminPriority receives the Lab_Reports value as text, so the caller gets
                        // the same flag the count query tested.
                        job.AdminPriority = DR["Lab_Reports"].ToString();
                        job.Department = DR["Department"].ToString();
                    }
                    Con.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception)
            {

            }

            // If the second step throws after ReturnStatus was set to 1, the catch keeps that
            // status and returns whatever name fields were filled before the failure.
            return job;
        }

        [HttpPost, Route("api/License/Get_User_Name_For_Lab_Reports"), ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_For_Lab_Reports([FromBody] LicenseModel job)
        {
            MySqlDataReader DR;

            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it;"));
            try
            {
                Con.Open();


                // The incoming UserName is matched against empno, not username. Only users whose
                // Lab_Reports flag is '1' or '2' are found, and with no match EmpName keeps the
                // value the client sent.
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and (Lab_Reports='1' or Lab_Reports='2' )", Con);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);

                DR = cmd.ExecuteReader();
                // With several matching rows, the last one read sets EmpName.
                while (DR.Read())
                {
                    job.EmpName = DR["empname"].ToString();
                }
                Con.Close();
            }
            catch (SqlException)
            {

            }
            return job;
        }

        [HttpPost, Route("api/License/Get_User_Name_For_Lab_Reports_Cloud"), ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_For_Lab_Reports_Cloud([FromBody] LicenseModel job)
        {
            MySqlDataReader DR;

            // Same lookup as Get_User_Name_For_Lab_Reports; only the connection string differs.
            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<password>"));
            try
            {
                Con.Open();


                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and (Lab_Reports='1' or Lab_Reports='2' )", Con);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);

                DR = cmd.ExecuteReader();
                while (DR.Read())
                {
                    job.EmpName = DR["empname"].ToString();
                }
                Con.Close();
            }
            catch (SqlException)
            {

            }
            return job;
        }

        [HttpPost, Route("api/License/ChangePasswordDetails_for_Lab_Reports"), ActionName("CurrentMonth")]
        public RotaModel ChangePasswordDetails_for_Lab_Reports([FromBody] RotaModel lic)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Updates every row with this username. The old password is not checked in this
                // action, so any caller that knows a username can set a new one.
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", con);
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                con.Open();
                // The affected-row count i is not consulted. The success status and message are
                // set whenever the update runs without throwing, including when no row matched.
                int i = cmd.ExecuteNonQuery();

                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                con.Close();

            }
            catch (Exception)
            {


            }
            // On an exception, lic comes back with the ReturnStatus and ReturnMessage the client
            // sent.
            return lic;
        }

        [HttpPost, Route("api/License/Insert_for_Lab_Reports"), ActionName("CurrentMonth")]
        public QMSModel Insert_for_Lab_Reports([FromBody] QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));
                // Records one sent report per call. Report_Triggered_Time comes from the database
                // server's current_timestamp(), not from the client or the web server.
                MySqlCommand cmd = new MySqlCommand("insert into lab_report_whatsapp_sent_to_patients (UHID,EncounterNo,Patient_Name,MobileNo,Encounter_Type,Department,Report_Date,Lab_No,Report_URL,Report_Triggered_By,Report_Triggered_Time,Location) values(@UHID,@EncounterNo,@Patient_Name,@MobileNo,@Encounter_Type,@Department,@Report_Date,@Lab_No,@Report_URL,@Report_Triggered_By,(Select current_timestamp()),@Location)", con);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.Parameters.AddWithValue("@Patient_Name", q.Patient_Name);
                cmd.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                cmd.Parameters.AddWithValue("@Encounter_Type", q.Encounter_Type);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                cmd.Parameters.AddWithValue("@Report_Date", q.Report_Date);
                cmd.Parameters.AddWithValue("@Lab_No", q.Lab_No);
                cmd.Parameters.AddWithValue("@Report_URL", q.Report_URL);
                cmd.Parameters.AddWithValue("@Report_Triggered_By", q.Report_Triggered_By);
                cmd.Parameters.AddWithValue("@Location", q.Location);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = cmd.ExecuteNonQuery();

                // ReturnStatus becomes 1 as soon as the insert succeeds. If the status update
                // below then throws, the caller still sees 1 while the patient_details_lab row
                // stays at Status 0.
                q.ReturnStatus = 1;
                con.Close();

                MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));

                // Runs only after the insert has succeeded. It marks every patient_details_lab row
                // carrying this LAB NO, which removes them from the STATUS=0 lists returned by the
                // Get_Patient_Details_for_Lab_Reports_Sending actions.
                MySqlCommand Cmd = new MySqlCommand("Update patient_details_lab Set Status='1' where `LAB NO`=@Lab_No ", Con);
                Cmd.Parameters.AddWithValue("@Lab_No", q.Lab_No);

                Cmd.CommandType = CommandType.Text;

                Con.Open();

                i = Cmd.ExecuteNonQuery();

                q.ReturnStatus = 1;

                Con.Close();

            }
            catch (Exception) { }
            return q;
        }



        [HttpGet, Route("api/License/Get_Bill_Details_for_Lab_Reports_Sending"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Bill_Details_for_Lab_Reports_Sending()
        {
            List<QMSModel> EL = new List<QMSModel>();

            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                Con.Open();

                DataTable dt = new DataTable();

                // BILL DATE is stored as text. STR_TO_DATE reads it as day, full month name and
                // four-digit year, and the result is compared with CURDATE(); INTERVAL 0 DAY
                // leaves the date unchanged, so only today's bills for this one service code are
                // returned. Text that does not fit the format converts to NULL and is not matched.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.finalized_bill_servicewise_details where DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY)) and `SERVICE CODE`= 'MHCM000039'", Con);

                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "finalized_bill_servicewise_details");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel n = new QMSModel();

                    // SNo is a 1-based position in the result order, not a database key, so it
                    // changes whenever the query result changes.
                    n.SNo = (i + 1);

                    n.UHID = dt.Rows[i]["UHID"].ToString();
                    n.EncounterNo = dt.Rows[i]["ENCOUNTER"].ToString();
                    n.BillDate = dt.Rows[i]["BILL DATE"].ToString();
                    EL.Add(n);
                }

                Con.Close();
            }
            catch (Exception) { }
            // If the query throws, the list returned is empty or holds the rows mapped before the
            // failure.
            return EL;

        }

        [HttpGet, Route("api/License/Get_Patient_Details_for_Lab_Reports_Sending"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Lab_Reports_Sending()
        {
            List<QMSModel> EL = new List<QMSModel>();

            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                Con.Open();

                DataTable dt = new DataTable();

                // Although the connection names his_db, the table is qualified with lab_reports.
                // Rows are limited to Location 'MGMHC', Status 0 (not yet marked sent) and
                // departments other than Histopathology. They are grouped so each ENCOUNTER NO
                // appears once, and at most 30 encounters are returned, highest ENCOUNTER NO
                // first.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM lab_reports.patient_details_lab where DEPARTMENT!='Histopathology' and STATUS=0 and Location='MGMHC' group by `ENCOUNTER NO` order by `ENCOUNTER NO` desc LIMIT 30", Con);

                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "patient_details_lab");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel n = new QMSModel();

                    // As in the bill list, SNo numbers the encounters 1 to at most 30 in the
                    // returned order.
                    n.SNo = (i + 1);

                    n.UHID = dt.Rows[i]["UHID"].ToString();
                    n.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    n.Location = dt.Rows[i]["Location"].ToString();
                    EL.Add(n);
                }

                Con.Close();
            }
            catch (Exception) { }
            return EL;

        }

        [HttpGet, Route("api/License/Get_Patient_Details_for_Lab_Reports_Sending_for_PELMELIX"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Lab_Reports_Sending_for_PELMELIX()
        {
            List<QMSModel> EL = new List<QMSModel>();

            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                Con.Open();

                DataTable dt = new DataTable();

                // Identical to Get_Patient_Details_for_Lab_Reports_Sending except that Location
                // must be 'PELMELIX'.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM lab_reports.patient_details_lab where DEPARTMENT!='Histopathology' and STATUS=0 and Location='PELMELIX' group by `ENCOUNTER NO` order by `ENCOUNTER NO` desc LIMIT 30", Con);

                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "patient_details_lab");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel n = new QMSModel();

                    n.SNo = (i + 1);

                    n.UHID = dt.Rows[i]["UHID"].ToString();
                    n.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    n.Location = dt.Rows[i]["Location"].ToString();
                    EL.Add(n);
                }

                Con.Close();
            }
            catch (Exception) { }
            return EL;

        }


        [HttpPost, Route("api/License/Get_Lab_No_Count"), ActionName("CurrentMonth")]
        public QMSModel Get_Lab_No_Count([FromBody] QMSModel q)
        {
            try
            {
                MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));

                MySqlCommand cmd = new MySqlCommand();

                // Counts rows in the his_db copy of the sent-report table. Insert_for_Lab_Reports
                // writes to the lab_reports database, and Get_Lab_No_Count_for_Lab_Reports counts
                // there instead.
                cmd = new MySqlCommand("SELECT Count(*) FROM his_db.lab_report_whatsapp_sent_to_patients where Lab_No=@Lab_No ", Con);
                cmd.Parameters.AddWithValue("@Lab_No", q.Lab_No);

                cmd.CommandType = CommandType.Text;

                Con.Open();

                var count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                Con.Close();

                // Lab_Count is zero when no row exists for the lab number. If anything throws,
                // Lab_Count keeps the value sent in the request.
                q.Lab_Count = Convert.ToInt32(count.ToString());
            }
            catch (Exception) { }
            return q;
        }

        [HttpPost, Route("api/License/Get_Lab_No_Count_for_Lab_Reports"), ActionName("CurrentMonth")]
        public QMSModel Get_Lab_No_Count_for_Lab_Reports([FromBody] QMSModel q)
        {
            try
            {
                MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lab_reports"));

                MySqlCommand cmd = new MySqlCommand();

                // Counts in the same lab_reports table that Insert_for_Lab_Reports fills, so a
                // non-zero result means at least one insert has already been recorded for this
                // Lab_No.
                cmd = new MySqlCommand("SELECT Count(*) FROM lab_reports.lab_report_whatsapp_sent_to_patients where Lab_No=@Lab_No ", Con);
                cmd.Parameters.AddWithValue("@Lab_No", q.Lab_No);

                cmd.CommandType = CommandType.Text;

                Con.Open();

                var count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                Con.Close();

                q.Lab_Count = Convert.ToInt32(count.ToString());
            }
            catch (Exception) { }
            return q;
        }

        [HttpPost, Route("api/License/Get_Sample_Collection_Details"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Sample_Collection_Details([FromBody] QMSModel q)
        {
            List<QMSModel> EL = new List<QMSModel>();

            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                Con.Open();

                DataTable dt = new DataTable();

                // Returns every sample row of the encounter, whether or not its IT time has been
                // set, without doctor or department.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.sample_collection_details where ENCOUNTER=@EncounterNo ", Con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);

                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "sample_collection_details");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel n = new QMSModel();

                    // PATIENT TYPE is read here, but Insert_Sample_Collection_Data does not write
                    // that column, so its value depends on how the row was created.
                    n.SNo = (i + 1);
                    n.Patient_Type = dt.Rows[i]["PATIENT TYPE"].ToString();
                    n.UHID = dt.Rows[i]["UHID"].ToString();
                    n.EncounterNo = dt.Rows[i]["ENCOUNTER"].ToString();
                    n.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                    n.Service_Code = dt.Rows[i]["SERVICE CODE"].ToString();
                    n.Service_Group_Name = dt.Rows[i]["SERVICE GROUPNAME"].ToString();
                    n.Service_Name = dt.Rows[i]["SERVICE NAME"].ToString();
                    EL.Add(n);
                }

                Con.Close();
            }
            catch (Exception) { }
            return EL;
        }

        [HttpPost, Route("api/License/Get_Sample_Collection_Details_CT"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Sample_Collection_Details_CT([FromBody] QMSModel q)
        {
            List<QMSModel> EL = new List<QMSModel>();

            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                Con.Open();

                DataTable dt = new DataTable();

                // Unlike Get_Sample_Collection_Details, this keeps only rows whose IT time is
                // still null, so it shrinks as Insert_CT_Time_Data stamps encounters. It also adds
                // doctor name and department.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.sample_collection_details where ENCOUNTER=@EncounterNo and `IT Time` is null ", Con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);

                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "sample_collection_details");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel n = new QMSModel();

                    n.SNo = (i + 1);
                    n.Patient_Type = dt.Rows[i]["PATIENT TYPE"].ToString();
                    n.UHID = dt.Rows[i]["UHID"].ToString();
                    n.EncounterNo = dt.Rows[i]["ENCOUNTER"].ToString();
                    n.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                    n.DoctorName = dt.Rows[i]["DOCTOR NAME"].ToString();
                    n.Department = dt.Rows[i]["DEPARTMENT"].ToString();
                    n.Service_Code = dt.Rows[i]["SERVICE CODE"].ToString();
                    n.Service_Group_Name = dt.Rows[i]["SERVICE GROUPNAME"].ToString();
                    n.Service_Name = dt.Rows[i]["SERVICE NAME"].ToString();
                    EL.Add(n);
                }

                Con.Close();
            }
            catch (Exception) { }
            return EL;
        }

        [HttpPost, Route("api/License/Insert_Sample_Collection_Data"), ActionName("CurrentMonth")]
        public QMSModel Insert_Sample_Collection_Data([FromBody] List<QMSModel> Ques)
        {
            QMSModel Ept = new QMSModel();

            try
            {
                MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));                
                MySqlCommand cmd;

                // Collector name and location come from the Username and Location request headers,
                // not from the body. A missing header gives null and stores NULL in that column.
                var UserName = HttpContext.Current.Request.Headers.Get("Username");
                var Location = HttpContext.Current.Request.Headers.Get("Location");

                // Each item becomes one row, and CT TIME is taken from the database clock. One
                // connection is opened and closed per item. If an item throws, the rows already
                // inserted stay, the remaining items are skipped, and the catch returns the same
                // empty result.
                foreach (var k in Ques)
                {
                    cmd = new MySqlCommand("insert into sample_collection_details (UHID,ENCOUNTER,`PATIENT NAME`,`DOCTOR NAME`,DEPARTMENT,`SERVICE CODE`,`SERVICE GROUPNAME`,`SERVICE NAME`,`CT TIME`,`COLLECTED BY`,LOCATION) values(@UHID,@Encounter,@PatientName,@DoctorName,@Speciality,@ServiceCode,@ServiceGroupName,@ServiceName,(Select current_timestamp()),@UserName,@Location)", Con);
                    cmd.Parameters.AddWithValue("@UHID", k.UHID);
                    // The insert reads Encounter, the *_DUMMY name fields, SPECIALITY and the
                    // *_New service fields, not the EncounterNo and Service_* fields that the read
                    // actions fill.
                    cmd.Parameters.AddWithValue("@Encounter", k.Encounter);
                    cmd.Parameters.AddWithValue("@PatientName", k.PATIENT_NAME_DUMMY);
                    cmd.Parameters.AddWithValue("@DoctorName", k.DOCTOR_NAME_DUMMY);
                    cmd.Parameters.AddWithValue("@Speciality", k.SPECIALITY);
                    cmd.Parameters.AddWithValue("@ServiceCode", k.Service_Code_New);
                    cmd.Parameters.AddWithValue("@ServiceGroupName", k.Service_Group_Name_New);
                    cmd.Parameters.AddWithValue("@ServiceName", k.Service_Name_New);
                    cmd.Parameters.AddWithValue("@UserName", UserName);
                    cmd.Parameters.AddWithValue("@Location", Location);
                    cmd.CommandType = CommandType.Text;
                    Con.Open();
                    int i = cmd.ExecuteNonQuery();

                    // ReturnStatus is set on the request items, which are not returned. The caller
                    // gets the new, empty Ept in every case, including for an empty list, where no
                    // rows are inserted.
                    k.ReturnStatus = 1;
                    Con.Close();
                }
            }
            catch (Exception) { }
            return Ept;
        }

        [HttpPost, Route("api/License/Insert_CT_Time_Data"), ActionName("CurrentMonth")]
        public QMSModel Insert_CT_Time_Data([FromBody] List<QMSModel> Ques)
        {
            QMSModel Ept = new QMSModel();

            try
            {
                MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand cmd;

                // Only the Username header is used here; the location is not touched by this
                // update.
                var UserName = HttpContext.Current.Request.Headers.Get("Username");

                foreach (var k in Ques)
                {
                    // Stamps IT TIME and the collector on every row of the encounter and
                    // overwrites any earlier stamp. An encounter listed twice in the request is
                    // stamped twice, and the second stamp wins.
                    cmd = new MySqlCommand("Update sample_collection_details Set `IT TIME`=(Select current_timestamp()),`IT COLLECTED BY`=@UserName where ENCOUNTER=@EncounterNo", Con);
                    cmd.Parameters.AddWithValue("@UserName", UserName);
                    cmd.Parameters.AddWithValue("@EncounterNo", k.EncounterNo);
                    cmd.CommandType = CommandType.Text;
                    Con.Open();
                    int i = cmd.ExecuteNonQuery();

                    k.ReturnStatus = 1;
                    Con.Close();
                }
            }
            catch (Exception) { }
            // As with the sample insert, the result is a new, empty QMSModel, whatever happened to
            // the items.
            return Ept;
        }

        [HttpPost, Route("api/License/Get_Encounter_Details"), ActionName("CurrentMonth")]
        public QMSModel Get_Encounter_Details([FromBody] QMSModel q)
        {
            try
            {
                MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

                MySqlCommand cmd = new MySqlCommand();

                // Counts all sample_collection_details rows for the encounter, stamped or not. A
                // count above zero means Insert_Sample_Collection_Data has already stored at least
                // one row for it.
                cmd = new MySqlCommand("SELECT Count(*) FROM his_db.sample_collection_details where ENCOUNTER=@EncounterNo ", Con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);

                cmd.CommandType = CommandType.Text;

                Con.Open();

                var count = cmd.ExecuteScalar();
                if (count == null)
                    count = 0;
                Con.Close();

                // RecordCount keeps its incoming value if the query throws.
                q.RecordCount = Convert.ToInt32(count.ToString());
            }
            catch (Exception) { }
            return q;
        }

        [HttpPost, Route("api/License/Get_Patient_Details_for_Sample_Collection"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Sample_Collection([FromBody] QMSModel q)
        {
            List<QMSModel> EL = new List<QMSModel>();

            MySqlConnection Mcon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=HIS;Password=<password>;"));
            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));


            try
            {
                // Visits are read from the HIS database on a separate server. Mcon is closed right
                // after Fill because the rows then live in the DataTable and the loop needs no
                // connection.
                Mcon.Open();

                DataTable dt = new DataTable();

                // Keeps visits on the requested calendar day, excluding Emergency and Inpatient
                // visit types, at location VALRALIN or PELMELIX, newest first. The Visit ID
                // becomes EncounterNo in the result.
                var prvisitdt = @"SELECT UHID,`Visit ID`,PatientName,`Visit Date`,Careprovider,Department,Locationame FROM `patient visit` WHERE DATE(`Visit Date`)=@FromDate AND `Patient Visit Type` NOT IN ('Emergency','Inpatient') and (Locationame='VALRALIN' or Locationame='PELMELIX')  order by `Visit Date` Desc";

                MySqlCommand cmd = new MySqlCommand(prvisitdt, Mcon);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);

                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                Mcon.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel n = new QMSModel();

                    n.SNo = (i + 1);

                    n.UHID = dt.Rows[i]["UHID"].ToString();
                    n.EncounterNo = dt.Rows[i]["Visit ID"].ToString();
                    n.PatientName = dt.Rows[i]["PatientName"].ToString();
                    // The visit date is turned back into text and reparsed with DateTime.Parse
                    // under the server's culture, then reformatted as day/month/year hour:minute.
                    // If one value fails to parse, the catch stops the loop and the list holds
                    // only the earlier visits.
                    var date = DateTime.Parse(dt.Rows[i]["Visit Date"].ToString());
                    n.Visit_Date = date.ToString("dd/MM/yyyy HH:mm");
                    n.DoctorName = dt.Rows[i]["Careprovider"].ToString();
                    n.Department = dt.Rows[i]["Department"].ToString();
                    n.Location = dt.Rows[i]["Locationame"].ToString();
                    EL.Add(n);
                }

            }
            catch (Exception) { }

            // An empty list means no matching visits or a failure before the first row was mapped;
            // the two cases are not told apart.
            return EL;
        }

        #endregion Lab_Reports
    }
}
