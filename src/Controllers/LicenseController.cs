using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;
using System.DirectoryServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Http.Filters;


namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns today's appointments that are not cancelled and still have WhatsApp_Status 0,
        /// meaning no reminder has been recorded for them. Each row becomes a QMSModel that carries
        /// its id, which the client posts back to Update_SMS_Status_for_WhatsApp_SMS once the
        /// message is sent. The posted q is not read.
        /// </summary>
        [HttpPost, Route("api/License/Get_Patient_List_for_Appointment_WhatsApp_SMS"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_List_for_Appointment_WhatsApp_SMS(QMSModel q)
        {
            List<QMSModel> Lst = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

            MySqlConnection connection1 = new MySqlConnection(connectionString);
            try
            {
                connection1.Open();

                DataTable dt = new DataTable();

                // DATE_SUB(CURDATE(), INTERVAL 0 DAY) subtracts nothing, so the filter is `APP
                // DATE` equal to the server's current date; an interval of 1 would select
                // yesterday. The != test on the status also drops rows whose status is NULL,
                // because a comparison with NULL is never true in MySQL.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM qms.his_appointment_list_for_whataapp_sms where `APP DATE`=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY)) and `APPIONTMENT STATUS`!='CANCELLED' and WhatsApp_Status=0", connection1);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                adp1.Fill(ds, "his_appointment_list_for_whataapp_sms");

                // Fill produced a single result table under the name given above, so index 0 is
                // that table.
                dt = ds.Tables[0];

                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    QMSModel retVal = new QMSModel();
                    // SNo is a 1-based position in this result, not a database key: the third row
                    // gets 3, and the numbering changes whenever the pending set changes.
                    retVal.SNo = k + 1;
                    // ToString on a DBNull column yields an empty string, so null columns arrive
                    // as "" rather than null.
                    retVal.id= dt.Rows[k]["id"].ToString();
                    retVal.PatientName = dt.Rows[k]["PATIENT NAME"].ToString();
                    retVal.DoctorName = dt.Rows[k]["CONSULTANT NAME"].ToString();
                    retVal.AppointmentTime = dt.Rows[k]["SLOT TIME"].ToString();
                    retVal.MobileNo = dt.Rows[k]["MOBILE NO"].ToString();

                    Lst.Add(retVal);
                }


                // Reached only on success; a missing column name throws inside the loop, the catch
                // swallows it, and the caller gets just the rows mapped before that point.
                connection1.Close();
            }
            catch (Exception ex)
            {
            }

            // An empty list can mean either no pending appointments or a failure; the return value
            // alone does not distinguish them.
            return Lst;
        }


        /// <summary>
        /// Marks one reminder row as sent by setting WhatsApp_Status to '1' and stamping
        /// SMS_SENT_TIME with the server's current timestamp, which removes that row from the next
        /// call to Get_Patient_List_for_Appointment_WhatsApp_SMS. Only lic.id is read.
        /// </summary>
        [HttpPost, Route("api/License/Update_SMS_Status_for_WhatsApp_SMS"), ActionName("CurrentMonth")]
        public QMSModel Update_SMS_Status_for_WhatsApp_SMS(QMSModel lic)
        {
            try
            {
                string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

                string query = "";
                MySqlConnection conn = new MySqlConnection(connectionString);
                query = @"Update his_appointment_list_for_whataapp_sms set WhatsApp_Status='1',SMS_SENT_TIME=(SELECT CURRENT_TIMESTAMP) where id=@id";

                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("@id", lic.id);
                conn.Open();
                Int32 rowsAffected = cmd.ExecuteNonQuery();
                // ReturnStatus becomes 1 as soon as the statement runs, whatever rowsAffected is,
                // so an id that matches no row still reports 1; only an exception leaves
                // ReturnStatus at the value posted in.
                lic.ReturnStatus = 1;
                conn.Close();
            }
            


            catch (Exception ex)
            {
            }

            return lic;
        }


        /// <summary>
        /// Lists call-center appointments that have no BillTime and a slot time more than an hour
        /// in the past, leaving out patients who already have a row in
        /// outpatient_visit_details_for_call_center. Unlike the reminder list, id is not mapped, so
        /// these rows carry no key for the status update.
        /// </summary>
        [HttpPost, Route("api/License/Get_Patient_List_for_Appointment_Missing_WhatsApp_SMS"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_List_for_Appointment_Missing_WhatsApp_SMS(QMSModel q)
        {
            List<QMSModel> Lst = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

            MySqlConnection connection1 = new MySqlConnection(connectionString);
            try
            {
                connection1.Open();

                DataTable dt = new DataTable();

                // The outer cut-off is the current time minus one hour formatted as 'HH:MM' and
                // compared with `SLOT TIME`: at 14:30 the cut-off is '13:30', so a 13:00 slot
                // qualifies and a 13:45 slot does not; at 00:30 the subtraction lands on the
                // previous day and the cut-off becomes '23:30'. The inner subquery uses CURTIME()
                // without the hour offset, and its UHID != 'NR' filter keeps 'NR' out of the
                // exclusion set, so rows with UHID 'NR' are never excluded by it.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM `qms_call_center` WHERE `qms_call_center`.`BillTime` IS NULL AND `qms_call_center`.`SLOT TIME` < (SELECT date_format(subdate(current_timestamp, interval 1 hour),'%H:%i') ) and UHID not in (SELECT UHID FROM qms.outpatient_visit_details_for_call_center where UHID in (SELECT UHID FROM `qms_call_center` WHERE `qms_call_center`.`BillTime` IS NULL AND `qms_call_center`.`SLOT TIME` < (SELECT CURTIME()) and UHID!= 'NR' ) )", connection1);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                // The table name passed here has no effect on the mapping, since only ds.Tables[0]
                // is read.
                adp1.Fill(ds, "his_appointment_list_for_whataapp_sms");

                dt = ds.Tables[0];

                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    QMSModel retVal = new QMSModel();
                    retVal.SNo = k + 1;
                    retVal.PatientName = dt.Rows[k]["PATIENT NAME"].ToString();
                    retVal.DoctorName = dt.Rows[k]["CONSULTANT NAME"].ToString();
                    retVal.AppointmentTime = dt.Rows[k]["SLOT TIME"].ToString();
                    retVal.MobileNo = dt.Rows[k]["MOBILE NO"].ToString();

                    Lst.Add(retVal);
                }


                connection1.Close();
            }
            catch (Exception ex)
            {
            }

            return Lst;
        }


        /// <summary>
        /// Fills five counters on the posted model from doctors_leave_requisition, all limited to
        /// rows whose Registered_Time date falls between FromDate and ToDate: all registered rows,
        /// then those acknowledged by OP, IP, DMS and HR. The counts are independent, so a
        /// requisition acknowledged by all four adds one to each acknowledgement counter.
        /// </summary>
        [HttpPost, Route("api/License/GetDashboardDetailsCount"), ActionName("CurrentMonth")]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        public QMSModel GetDashboardDetailsCount(QMSModel job)
        {
            // This action reads his_db through a different connection string from the other his_db
            // actions in this controller.
            string connectionString = CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<password>");

            MySqlConnection connection1 = new MySqlConnection(connectionString);

            try
            {
                Object iStatus;
                // Date() drops the time of day, so with FromDate equal to ToDate a requisition
                // registered late on that day is still counted; BETWEEN includes both ends.
                MySqlCommand cmd = new MySqlCommand("SELECT Count(*) FROM his_db.doctors_leave_requisition where (Date(Registered_Time) between @FromDate and @ToDate) and Registered_Time is not null ", connection1);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", job.ToDate);
                // Each count opens and closes the same connection around a single ExecuteScalar;
                // the five queries run one after another rather than as one snapshot, so a
                // requisition acknowledged between them can change one count and not another.
                connection1.Open();
                iStatus = cmd.ExecuteScalar();
                connection1.Close();

                // Convert.ToInt32 narrows the 64-bit value that COUNT(*) yields into the int
                // field.
                job.New_Counts = Convert.ToInt32(iStatus);

                cmd = new MySqlCommand("SELECT Count(*) FROM his_db.doctors_leave_requisition where (Date(Registered_Time) between @FromDate and @ToDate)  and OP_Acknowledged_By is not null ", connection1);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", job.ToDate);
                connection1.Open();
                iStatus = cmd.ExecuteScalar();
                connection1.Close();

                job.OP_Ack_Counts = Convert.ToInt32(iStatus);

                cmd = new MySqlCommand("SELECT Count(*) FROM his_db.doctors_leave_requisition where (Date(Registered_Time) between @FromDate and @ToDate)  and IP_Acknowledged_By is not null ", connection1);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", job.ToDate);
                connection1.Open();
                iStatus = cmd.ExecuteScalar();
                connection1.Close();

                job.IP_Ack_Counts = Convert.ToInt32(iStatus);


                cmd = new MySqlCommand("SELECT Count(*) FROM his_db.doctors_leave_requisition where (Date(Registered_Time) between @FromDate and @ToDate)  and DMS_Acknowledged_By is not null ", connection1);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", job.ToDate);
                connection1.Open();
                iStatus = cmd.ExecuteScalar();
                connection1.Close();

                job.DMS_Count = Convert.ToInt32(iStatus);


                cmd = new MySqlCommand("SELECT Count(*) FROM his_db.doctors_leave_requisition where (Date(Registered_Time) between @FromDate and @ToDate)  and HR_Acknowledged_By is not null ", connection1);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", job.ToDate);
                connection1.Open();
                iStatus = cmd.ExecuteScalar();
                connection1.Close();

                job.HR_Count = Convert.ToInt32(iStatus);

            }
            catch (Exception ex)
            {
            }

            // If any query throws, the counters after it keep whatever values were posted in, and
            // job is still returned without any status marking the failure.
            return job;
        }

        /// <summary>
        /// Returns every row of lab_directory as a QMSModel with its ten descriptive columns,
        /// numbered from 1; the posted q is not read.
        /// </summary>
        [HttpPost, Route("api/License/Get_Lab_Directory"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Lab_Directory(QMSModel q)
        {
            List<QMSModel> Lst = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");

            MySqlConnection connection1 = new MySqlConnection(connectionString);
            try
            {
                connection1.Open();

                DataTable dt = new DataTable();

                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.lab_directory", connection1);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                adp1.Fill(ds, "lab_directory");

                dt = ds.Tables[0];


                // The DataTable is already filled at this point, so the connection can be closed
                // before mapping; the later Close calls on a closed connection do nothing.
                connection1.Close();
                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    QMSModel retVal = new QMSModel();
                    retVal.SNo = k + 1;
                    retVal.TestCode = dt.Rows[k]["TestCode"].ToString();
                    retVal.TestDescription = dt.Rows[k]["TestDescription"].ToString();
                    retVal.Department = dt.Rows[k]["Department"].ToString();
                    retVal.Sample = dt.Rows[k]["Sample"].ToString();
                    retVal.SampleInstructions = dt.Rows[k]["SampleInstructions"].ToString();
                    retVal.CapColor = dt.Rows[k]["CapColor"].ToString();
                    retVal.Method = dt.Rows[k]["Method"].ToString();
                    retVal.CollectionSchedule = dt.Rows[k]["CollectionSchedule"].ToString();
                    retVal.TestCompletion = dt.Rows[k]["TestCompletion"].ToString();
                    retVal.AnalyteDescription = dt.Rows[k]["AnalyteDescription"].ToString();
  
                    connection1.Close();


                    Lst.Add(retVal);
                }


                connection1.Close();
            }
            catch (Exception ex)
            {
            }

            return Lst;
        }

        /// <summary>
        /// Same mapping as Get_Lab_Directory but filtered by exact TestDescription; a description
        /// shared by several tests returns all of them, and a null or unmatched description returns
        /// an empty list.
        /// </summary>
        [HttpPost, Route("api/License/Get_Particular_Lab_Directory"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Lab_Directory(QMSModel q)
        {
            List<QMSModel> Lst = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");

            MySqlConnection connection1 = new MySqlConnection(connectionString);
            try
            {
                connection1.Open();

                DataTable dt = new DataTable();

                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.lab_directory where TestDescription=@TestDescription", connection1);
                cmd1.Parameters.AddWithValue("@TestDescription", q.TestDescription);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                adp1.Fill(ds, "lab_directory");

                dt = ds.Tables[0];


                connection1.Close();
                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    QMSModel retVal = new QMSModel();
                    retVal.SNo = k + 1;
                    retVal.TestCode = dt.Rows[k]["TestCode"].ToString();
                    retVal.TestDescription = dt.Rows[k]["TestDescription"].ToString();
                    retVal.Department = dt.Rows[k]["Department"].ToString();
                    retVal.Sample = dt.Rows[k]["Sample"].ToString();
                    retVal.SampleInstructions = dt.Rows[k]["SampleInstructions"].ToString();
                    retVal.CapColor = dt.Rows[k]["CapColor"].ToString();
                    retVal.Method = dt.Rows[k]["Method"].ToString();
                    retVal.CollectionSchedule = dt.Rows[k]["CollectionSchedule"].ToString();
                    retVal.TestCompletion = dt.Rows[k]["TestCompletion"].ToString();
                    retVal.AnalyteDescription = dt.Rows[k]["AnalyteDescription"].ToString();

                    connection1.Close();


                    Lst.Add(retVal);
                }


                connection1.Close();
            }
            catch (Exception ex)
            {
            }

            return Lst;
        }


        /// <summary>
        /// Looks up by TestCode but still returns a list, so if several rows share a TestCode every
        /// match is returned, each with its own SNo.
        /// </summary>
        [HttpPost, Route("api/License/Get_Particular_Lab_Directory_Based_on_Test_ID"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Lab_Directory_Based_on_Test_ID(QMSModel q)
        {
            List<QMSModel> Lst = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");

            MySqlConnection connection1 = new MySqlConnection(connectionString);
            try
            {
                connection1.Open();

                DataTable dt = new DataTable();

                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.lab_directory where TestCode=@TestCode", connection1);
                cmd1.Parameters.AddWithValue("@TestCode", q.TestCode);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                adp1.Fill(ds, "lab_directory");

                dt = ds.Tables[0];


                connection1.Close();
                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    QMSModel retVal = new QMSModel();
                    retVal.SNo = k + 1;
                    retVal.TestCode = dt.Rows[k]["TestCode"].ToString();
                    retVal.TestDescription = dt.Rows[k]["TestDescription"].ToString();
                    retVal.Department = dt.Rows[k]["Department"].ToString();
                    retVal.Sample = dt.Rows[k]["Sample"].ToString();
                    retVal.SampleInstructions = dt.Rows[k]["SampleInstructions"].ToString();
                    retVal.CapColor = dt.Rows[k]["CapColor"].ToString();
                    retVal.Method = dt.Rows[k]["Method"].ToString();
                    retVal.CollectionSchedule = dt.Rows[k]["CollectionSchedule"].ToString();
                    retVal.TestCompletion = dt.Rows[k]["TestCompletion"].ToString();
                    retVal.AnalyteDescription = dt.Rows[k]["AnalyteDescription"].ToString();

                    connection1.Close();


                    Lst.Add(retVal);
                }


                connection1.Close();
            }
            catch (Exception ex)
            {
            }

            return Lst;
        }


        /// <summary>
        /// Authenticates a lab-directory user in two steps. A count query checks username,
        /// password, Blocked = '0' and a Lab_Directory level of '1' or '2'; exactly one match sets
        /// ReturnStatus 1 and copies empname, Department and the Lab_Directory level (into
        /// AdminPriority) from the user row, while any other count sets ReturnStatus 0 with
        /// "Invalid Login".
        /// </summary>
        [HttpPost, Route("api/License/LoginCheck_Lab_Directory"), ActionName("CurrentMonth")]
        public QMSModel LoginCheck_Refund(QMSModel job)
        {
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");

            MySqlConnection connection1 = new MySqlConnection(connectionString);

            MySqlDataReader cmd;

            Object iStatus;
            MySqlCommand cmd1 = new MySqlCommand();
            cmd1 = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Lab_Directory='1' or Lab_Directory='2')", connection1);
            cmd1.CommandType = CommandType.Text;
            cmd1.Parameters.AddWithValue("@UserName", job.UserName);
            cmd1.Parameters.AddWithValue("@Password", job.Password);
            // Open and ExecuteScalar sit outside the try, so a connection or query failure here is
            // not caught by this method and reaches the Web API pipeline as an error response
            // rather than a returned model.
            connection1.Open();
            iStatus = cmd1.ExecuteScalar();
            // A null scalar is replaced by 0 so that the ToString call below cannot fail on null.
            if (iStatus == null)
                iStatus = 0;
            connection1.Close();

            try
            {
                int i = Convert.ToInt32(iStatus.ToString());
                // The test is i == 1, not i >= 1: two rows with the same username and password
                // give a count of 2 and are reported as an invalid login.
                if (i == 1)
                {
                    job.ReturnStatus = 1; job.ReturnMessage = "";

                    // This profile query filters by username and level but not by password or
                    // Blocked; if several rows match, the loop leaves the values of the last row
                    // read.
                    cmd1 = new MySqlCommand("Select * from userdetails_complaint where username=@UserName and (Lab_Directory='1' or Lab_Directory='2') ", connection1);
                    cmd1.Parameters.AddWithValue("@UserName", job.UserName);
                    connection1.Open();
                    cmd = cmd1.ExecuteReader();
                    while (cmd.Read())
                    {
                        job.EmpName = cmd["empname"].ToString();
                        job.Department = cmd["Department"].ToString();
                        job.AdminPriority = cmd["Lab_Directory"].ToString();
                    }
                    connection1.Close();
                }
                else
                {
                    job.ReturnStatus = 0; job.ReturnMessage = "Invalid Login";
                }

            }
            catch (Exception e2)
            {

            }
            return job;
        }

        /// <summary>
        /// Looks up empname for a lab-directory user by matching the posted UserName against the
        /// empno column, not the username column; with no match, EmpName keeps whatever value was
        /// posted.
        /// </summary>
        [HttpPost, Route("api/License/Get_User_Name_Lab_Directory"), ActionName("CurrentMonth")]
        public QMSModel Get_User_Name_Lab_Directory(QMSModel job)
        {
            MySqlDataReader cmd;
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it;");
            MySqlConnection connection1 = new MySqlConnection(connectionString);

            try
            {
                connection1.Open();
                MySqlCommand cmd1 = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and (Lab_Directory='1' or Lab_Directory='2') ", connection1);
                cmd1.Parameters.AddWithValue("@UserName", job.UserName);
                cmd = cmd1.ExecuteReader();
                while (cmd.Read())
                {
                    job.EmpName = cmd["empname"].ToString();
                }
                connection1.Close();
            }
            catch (Exception ex)
            {

            }

            return job;

        }


        /// <summary>
        /// Sets the password of every userdetails_complaint row with the given username to
        /// NewPassword. The current password is not checked here, and the success message is set
        /// whenever the statement runs, even when no row matched.
        /// </summary>
        [HttpPost, Route("api/License/ChangePasswordDetails_for_Lab_Directory"), ActionName("CurrentMonth")]
        public RotaModel ChangePasswordDetails_for_Lab_Directory(RotaModel lic)
        {
            try
            {
                string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");


                string query = "";
                MySqlConnection conn = new MySqlConnection(connectionString);
                query = @"Update userdetails_complaint set Password=@NewPassword where username=@UserName";

                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                conn.Open();
                Int32 rowsAffected = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1; lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }



            catch (Exception ex)
            {
            }

            return lic;
        }


        /// <summary>
        /// Overwrites every descriptive column of the lab_directory rows with the given TestCode
        /// and stamps Altered_By and the server's current time. Every column is written from the
        /// posted model, so the client must send the complete record, not just the fields that
        /// changed.
        /// </summary>
        [HttpPost, Route("api/License/Update_Lab_Directory_Details"), ActionName("CurrentMonth")]
        public QMSModel Update_Lab_Directory_Details(QMSModel q)
        {
            try
            {
                string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");


                string query = "";
                MySqlConnection conn = new MySqlConnection(connectionString);
                query = @"Update lab_directory Set TestDescription=@TestDescription,Department=@Department,Sample=@Sample,SampleInstructions=" 
                    + "@SampleInstructions,CapColor=@CapColor,Method=@Method,CollectionSchedule=@CollectionSchedule,TestCompletion=@TestCompletion" + 
                    ",AnalyteDescription=@AnalyteDescription,Altered_By=@Altered_By,Altered_Time=(Select current_timestamp()) where TestCode=@TestCode ";

                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("@TestDescription", q.TestDescription);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                cmd.Parameters.AddWithValue("@Sample", q.Sample);
                cmd.Parameters.AddWithValue("@SampleInstructions", q.SampleInstructions);
                cmd.Parameters.AddWithValue("@CapColor", q.CapColor);
                cmd.Parameters.AddWithValue("@Method", q.Method);
                cmd.Parameters.AddWithValue("@CollectionSchedule", q.CollectionSchedule);
                cmd.Parameters.AddWithValue("@TestCompletion", q.TestCompletion);
                cmd.Parameters.AddWithValue("@AnalyteDescription", q.AnalyteDescription);
                cmd.Parameters.AddWithValue("@Altered_By", q.Altered_By);
                cmd.Parameters.AddWithValue("@TestCode", q.TestCode);
                conn.Open();
                Int32 rowsAffected = cmd.ExecuteNonQuery();
                // As with the other updates, ReturnStatus is 1 whatever rowsAffected is, so an
                // unknown TestCode updates nothing and still reports 1.
                q.ReturnStatus = 1; 
                conn.Close();
            }
            
            catch (Exception ex)
            {
            }

            return q;
        }

        /// <summary>
        /// Inserts a new lab_directory row from the posted fields, with Altered_Time set to the
        /// server's current timestamp. When the insert throws, ReturnStatus keeps its posted value,
        /// which is the only sign of failure.
        /// </summary>
        [HttpPost, Route("api/License/Insert_Lab_Directory_Details"), ActionName("CurrentMonth")]
        public QMSModel Insert_Lab_Directory_Details(QMSModel q)
        {
            try
            {
                string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db");


                string query = "";
                MySqlConnection conn = new MySqlConnection(connectionString);
                query = @"Insert into lab_directory (TestCode,TestDescription,Department,Sample,SampleInstructions,CapColor,Method,CollectionSchedule,TestCompletion," +
                    "AnalyteDescription,Altered_By,Altered_Time) values(@TestCode,@TestDescription,@Department,@Sample,"
                    + "@SampleInstructions,@CapColor,@Method,@CollectionSchedule,@TestCompletion," +
                    "@AnalyteDescription,@Altered_By,(Select current_timestamp())) ";

                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("@TestCode", q.TestCode);
                cmd.Parameters.AddWithValue("@TestDescription", q.TestDescription);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                cmd.Parameters.AddWithValue("@Sample", q.Sample);
                cmd.Parameters.AddWithValue("@SampleInstructions", q.SampleInstructions);
                cmd.Parameters.AddWithValue("@CapColor", q.CapColor);
                cmd.Parameters.AddWithValue("@Method", q.Method);
                cmd.Parameters.AddWithValue("@CollectionSchedule", q.CollectionSchedule);
                cmd.Parameters.AddWithValue("@TestCompletion", q.TestCompletion);
                cmd.Parameters.AddWithValue("@AnalyteDescription", q.AnalyteDescription);
                cmd.Parameters.AddWithValue("@Altered_By", q.Altered_By);
                conn.Open();
                Int32 rowsAffected = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1; 
                conn.Close();
            }
          

            catch (Exception ex)
            {
            }

            return q;
        }

        /// <summary>
        /// Fills Mobile_No, PatientName and Email_ID on the posted model from the registration
        /// report row for the given UHID. LIMIT 1 means the loop reads at most one row, and when no
        /// row matches those fields keep their posted values.
        /// </summary>
        [HttpPost, Route("api/License/Get_Mobile_No_for_Lab_Result"), ActionName("CurrentMonth")]
        public QMSModel Get_Mobile_No_for_Lab_Result(QMSModel q)
        {
            List<LicenseModel> Lst = new List<LicenseModel>();


            MySqlDataReader cmd;
            // This action and the next one read from a separate HIS database through their own
            // connection string.
            string connectionString = CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=HIS");
            MySqlConnection connection1 = new MySqlConnection(connectionString);

            try
            {
                DataTable dt = new DataTable();

                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM `new registration report` WHERE UHID=@UHID limit 1", connection1);
                cmd1.Parameters.AddWithValue("@UHID", q.UHID);
     
                connection1.Open();
                cmd = cmd1.ExecuteReader();
    
             
                while (cmd.Read())
                {
                    q.Mobile_No = cmd["Mobile No"].ToString();
                    q.PatientName = cmd["Patient Name"].ToString();
                    q.Email_ID = cmd["Email"].ToString();
                
                   
                }

                connection1.Close();
            }
            catch (Exception ex)
            {
            }

            return q;
        }

        /// <summary>
        /// Finds patients by the mobile number on their visits. GROUP BY UHID collapses repeated
        /// visits so that each UHID appears once, with the other columns taken from whichever visit
        /// row MySQL picks; this SELECT * with GROUP BY runs only when ONLY_FULL_GROUP_BY is
        /// disabled on the server.
        /// </summary>
        [HttpPost, Route("api/License/Get_Patient_Mobile_No_for_Lab_Result"), ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Mobile_No_for_Lab_Result(QMSModel q)
        {
            List<QMSModel> Lst = new List<QMSModel>();
            string connectionString = CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=HIS");

            MySqlConnection connection1 = new MySqlConnection(connectionString);
            try
            {
                connection1.Open();

                DataTable dt = new DataTable();

                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM `patient visit` WHERE `Mobile number`=@MobileNo group by UHID", connection1);
                cmd1.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds = new DataSet();
                adp1.Fill(ds, "finalized_bill_servicewise_details");

                dt = ds.Tables[0];

                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    QMSModel retVal = new QMSModel();
                    retVal.SNo = k + 1;
                    retVal.UHID = dt.Rows[k]["UHID"].ToString();
                    // The column names here ("PatientName", "Mobile number") differ from those in
                    // the registration report; a missing name throws inside the loop, and the
                    // returned list then holds only the rows mapped before it.
                    retVal.PatientName = dt.Rows[k]["PatientName"].ToString();
                    retVal.Mobile_No = dt.Rows[k]["Mobile number"].ToString();
                 
                 
                    Lst.Add(retVal);
                }


                connection1.Close();
            }
            catch (Exception ex)
            {
            }

            return Lst;
        }

        /// <summary>
        /// Uses the same two-step login as the lab-directory check but tests the Lab_Reports level,
        /// again requiring a count of exactly 1, and returns a LicenseModel with that level in
        /// AdminPriority.
        /// </summary>
        [HttpPost, Route("api/License/LoginCheck_For_Lab_Reports"), ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_For_Lab_Reports(LicenseModel job)
        {
            string connectionString = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");

            MySqlConnection connection1 = new MySqlConnection(connectionString);

            MySqlDataReader cmd;

            Object iStatus;
            MySqlCommand cmd1 = new MySqlCommand();
            cmd1 = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and ( Lab_Reports='1' or Lab_Reports='2' ) ", connection1);
            cmd1.CommandType = CommandType.Text;
            cmd1.Parameters.AddWithValue("@UserName", job.UserName);
            cmd1.Parameters.AddWithValue("@Password", job.Password);
            connection1.Open();
            // As in the lab-directory login, this scalar call runs outside the try, so its
            // failures reach the caller as an error response.
            iStatus = cmd1.ExecuteScalar();
            if (iStatus == null)
                iStatus = 0;
            connection1.Close();

            try
            {
                int i = Convert.ToInt32(iStatus.ToString());
                if (i == 1)
                {
                    job.ReturnStatus = 1; job.ReturnMessage = "";

                    // Unlike the lab-directory version, this profile query filters only by
                    // username, so with duplicate usernames the last row read wins, even one whose
                    // Lab_Reports level or Blocked flag differs from the matched row.
                    cmd1 = new MySqlCommand("Select empname,Lab_Reports,Department from userdetails_complaint where username=@UserName", connection1);
                    cmd1.Parameters.AddWithValue("@UserName", job.UserName);
                    connection1.Open();
                    cmd = cmd1.ExecuteReader();
                    while (cmd.Read())
                    {
                        job.EmpName = cmd["empname"].ToString();
                        job.AdminPriority = cmd["Lab_Reports"].ToString();
                        job.Department = cmd["Department"].ToString();
                    }
                    connection1.Close();
                }
                else
                {
                    job.ReturnStatus = 0; job.ReturnMessage = "Invalid Login";
                }

            }
            catch (Exception e2)
            {

            }
            return job;
        }
       
    }


}
