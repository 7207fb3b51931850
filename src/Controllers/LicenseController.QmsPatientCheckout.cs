/*
 * Web API endpoints for a patient queue kept in MySQL tables in a qms database, plus
 * phone-directory lists read from a helpdesk database. Callers post patient and appointment
 * records, which are inserted only when no row for the same key and the current server date
 * exists. Get_All_Patient_Details copies each encounter's slot time and bill time back into
 * patientdetails_qms. Those BillingTime values then order the duplicate cleanup, and the doctor's
 * listing returns the stored AppointmentTime and BillingTime. Rows with Status '1' are set to
 * Status '2' once twenty minutes have passed since Checkin_Time, and CheckoutProcess does the same
 * for one encounter on request. Most methods open the connection just before each command, close
 * it right after, and catch every exception, returning what they have built so far.
 */
using System.Data;
using System.Data.SqlClient;
using OnlineModel;
using System.Web.Http;
using System.Web.Http.Cors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Data.OleDb;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Turns a parameter value into text, mapping null to an empty string so AddWithValue
        /// always receives a string; for example a null Age becomes "" and an SNo of 5 becomes "5".
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        #region QMS
        //QMS
        [HttpPost]
        [Route("api/License/Get_Patient_Details_QMS")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Patient_Details_QMS(List<QMSModel> qus)
        {
            List<QMSModel> Obj = new List<QMSModel>();
            // The caller gets back this fresh model, not the posted items; ReturnStatus is written
            // only onto the items in the posted list.
            QMSModel _obj = new QMSModel();
            try
            {
                // One connection serves every command in the loop; each step opens it and closes
                // it again, so it is never open across two commands.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

                MySqlCommand hh;
                foreach (var q in qus)
                {
                    // A row counts as already queued when UHID and encounter match and its
                    // appointment date is the database server's current date, so the same patient
                    // on another day is queued again.
                    hh = new MySqlCommand("Select count(*) from patientdetails_qms where UHID=@UHID and EncounterNo=@EncounterNo and Date_of_Appointment=(Select current_date())", conn);
                    hh.Parameters.AddWithValue("@UHID", SqlText(q.UHID));
                    hh.Parameters.AddWithValue("@EncounterNo", SqlText(q.ENCOUNTER_NO_DUMMY));
                    conn.Open();
                    Object ss = hh.ExecuteScalar();
                    int Status = Convert.ToInt32(ss.ToString());
                    conn.Close();
                    // Inserting only when the count is zero means that posting the same list twice
                    // adds no second row for today.
                    if (Status == 0)
                    {
                        // New rows start with Status '0', and their date comes from the server
                        // clock rather than from the request.
                        hh = new MySqlCommand("insert into patientdetails_qms(UHID,PatientName,DoctorName,Department,Status,EncounterNo,Age,MobileNo,Date_of_Appointment,Visit_Type) values(@UHID,@PatientName,@DoctorName,@Department,'0',@EncounterNo,@Age,@MobileNo,(Select current_date()),@VisitType)", conn);
                        hh.Parameters.AddWithValue("@UHID", SqlText(q.UHID));
                        hh.Parameters.AddWithValue("@PatientName", SqlText(q.PATIENT_NAME_DUMMY));
                        hh.Parameters.AddWithValue("@DoctorName", SqlText(q.DOCTOR));
                        hh.Parameters.AddWithValue("@Department", SqlText(q.DEPARTMENT));
                        hh.Parameters.AddWithValue("@EncounterNo", SqlText(q.ENCOUNTER_NO_DUMMY));
                        hh.Parameters.AddWithValue("@Age", SqlText(q.Age));
                        hh.Parameters.AddWithValue("@MobileNo", SqlText(q.MOBILE_NO_DUMMY));
                        hh.Parameters.AddWithValue("@VisitType", SqlText(q.VISIT_TYPE));
                        hh.CommandType = CommandType.Text;
                        conn.Open();
                        int j = hh.ExecuteNonQuery();
                        q.ReturnStatus = 1;
                        conn.Close();
                    }
                    // Runs once per posted item, even when nothing was inserted, and spans every
                    // date in the table. For each EncounterNo it keeps the row ranked first by
                    // BillingTime and deletes the rest. For example, rows for one encounter billed
                    // at 09:50 and 10:05 get row_num 1 and 2, and the 10:05 row is removed.
                    hh = new MySqlCommand("DELETE FROM patientdetails_qms WHERE id IN(SELECT id FROM (SELECT id,UHID,EncounterNo, ROW_NUMBER() OVER (PARTITION BY EncounterNo ORDER BY BillingTime) AS row_num FROM patientdetails_qms) AS temp_table WHERE row_num>1)", conn);
                    hh.CommandType = CommandType.Text;
                    conn.Open();
                    int j2 = hh.ExecuteNonQuery();
                    // ReturnStatus is set to 1 on every posted item, whether or not an insert
                    // happened.
                    q.ReturnStatus = 1;
                    conn.Close();

                }


            }
            catch (Exception ex)
            {

            }
            return _obj;

        }
        [HttpPost]
        [Route("api/License/Get_Appointment_Details_QMS")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Appointment_Details_QMS(QMSModel q)
        {
            List<QMSModel> Obj = new List<QMSModel>();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

                // The check compares SNo against rows whose stored `APP DATE` equals today. A
                // record whose posted APP_DATE is another day is therefore not matched by this
                // check on later posts.
                MySqlCommand hh = new MySqlCommand("Select count(*) from HIS_Appointment_List where SNo=@SNo and `APP DATE`=(Select Current_Date())", conn);
                hh.Parameters.AddWithValue("@SNo", SqlText(q.SNo));
                conn.Open();
                Object ss = hh.ExecuteScalar();
                int Status = Convert.ToInt32(ss.ToString());
                conn.Close();
                if (Status == 0)
                {
                    // Backquoted names are needed because these columns contain spaces. The values
                    // map one to one onto the posted model's fields, all sent as text through
                    // SqlText.
                    hh = new MySqlCommand("insert into HIS_Appointment_List(`AGE`,`APP BOOKED BY USER NAME`,`APP CANCELLED BY USER NAME`,`APP CANCELLED DATE`,`APP CANCELLED REASON`,`APP DATE`,`APPIONTMENT STATUS`,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,`PATIENT NAME`,`PURPOSE`,`REFERRED BY NAME`,`REFERRED TYPE`,`SATELLITE LOCATION NAME`,`SEX`,`SLOT TIME`,SNo,`TEMP ID`,`UHID`,`encounter`) values(@Age,@AppBookedBy,@AppCancelledBy,@AppCancelledDate,@AppCancelledReason,@AppDate,@AppointmentStatus,@ConsultantName,@DepartmentName,@MobileNo,@PatientName,@Purpose,@ReferredByName,@ReferredType,@SatelliteLocationName,@Sex,@SlotTime,@SNo,@TempId,@UHID,@Encounter)", conn);
                    hh.Parameters.AddWithValue("@Age", SqlText(q.Age));
                    hh.Parameters.AddWithValue("@AppBookedBy", SqlText(q.APP_BOOKED_BY_USER_NAME));
                    hh.Parameters.AddWithValue("@AppCancelledBy", SqlText(q.APP_CANCELLED_BY_USER_NAME));
                    hh.Parameters.AddWithValue("@AppCancelledDate", SqlText(q.APP_CANCELLED_DATE));
                    hh.Parameters.AddWithValue("@AppCancelledReason", SqlText(q.APP_CANCELLED_REASON));
                    hh.Parameters.AddWithValue("@AppDate", SqlText(q.APP_DATE));
                    hh.Parameters.AddWithValue("@AppointmentStatus", SqlText(q.APPIONTMENT_STATUS));
                    hh.Parameters.AddWithValue("@ConsultantName", SqlText(q.CONSULTANT_NAME));
                    hh.Parameters.AddWithValue("@DepartmentName", SqlText(q.DEPARTMENT_NAME));
                    hh.Parameters.AddWithValue("@MobileNo", SqlText(q.MOBILE_NO));
                    hh.Parameters.AddWithValue("@PatientName", SqlText(q.PATIENT_NAME));
                    hh.Parameters.AddWithValue("@Purpose", SqlText(q.PURPOSE));
                    hh.Parameters.AddWithValue("@ReferredByName", SqlText(q.REFERRED_BY_NAME));
                    hh.Parameters.AddWithValue("@ReferredType", SqlText(q.REFERRED_TYPE));
                    hh.Parameters.AddWithValue("@SatelliteLocationName", SqlText(q.SATELLITE_LOCATION_NAME));
                    hh.Parameters.AddWithValue("@Sex", SqlText(q.SEX));
                    hh.Parameters.AddWithValue("@SlotTime", SqlText(q.SLOT_TIME));
                    hh.Parameters.AddWithValue("@SNo", SqlText(q.SNo));
                    hh.Parameters.AddWithValue("@TempId", SqlText(q.TEMP_ID));
                    hh.Parameters.AddWithValue("@UHID", SqlText(q.UHID));
                    hh.Parameters.AddWithValue("@Encounter", SqlText(q.encounter));
                    hh.CommandType = CommandType.Text;
                    conn.Open();
                    int j = hh.ExecuteNonQuery();
                    // ReturnStatus becomes 1 only when a row was inserted; otherwise the posted
                    // object returns with whatever ReturnStatus it already carried.
                    q.ReturnStatus = 1;
                    conn.Close();
                }


            }
            catch (Exception ex)
            {

            }
            return q;

        }


        /// <summary>
        /// Returns today's queue for one doctor and department, then sets Status '2' on rows that
        /// have held Status '1' for twenty minutes or more.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_QMS_Original")]
        [ActionName("CurrentMonth")]



        public List<QMSModel> Get_Patient_Details_QMS_Original(QMSModel q)
        {
            List<QMSModel> Obj = new List<QMSModel>();
            MySqlConnection conn;
            MySqlDataReader reader = null;
            try
            {
                conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                // Ordering by TokenNo and then Time fixes the display order, and the loop below
                // numbers rows in that order.
                MySqlCommand cmd = new MySqlCommand("SELECT id, UHID, PatientName,DoctorName, Department,EncounterNo,Age,MobileNo,AppointmentTime,BillingTime,TokenNo,Status,Date_of_Appointment, Time " +
                    " from patientdetails_qms where DoctorName=@DoctorName and Department=@Department and Date_of_Appointment=(Select curdate()) order by TokenNo, Time", conn);
                cmd.Parameters.AddWithValue("@DoctorName", SqlText(q.DoctorName));
                // Department is trimmed directly instead of going through SqlText, so a null
                // Department throws here and the method returns an empty list.
                cmd.Parameters.AddWithValue("@Department", q.Department.Trim());
                conn.Open();
                MySqlDataAdapter oda = new MySqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                oda.Fill(ds, "patientdetails_qms");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel _obj = new QMSModel();
                    // SNo is the 1-based position in the token order, not a stored value.
                    _obj.SNo = i + 1;
                    _obj.id = dt.Rows[i]["id"].ToString();
                    _obj.UHID = dt.Rows[i]["UHID"].ToString();
                    _obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    _obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    _obj.Department = dt.Rows[i]["Department"].ToString();
                    _obj.Status = dt.Rows[i]["Status"].ToString();
                    _obj.Age = dt.Rows[i]["Age"].ToString();
                    _obj.Time = dt.Rows[i]["Time"].ToString();
                    _obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    _obj.AppointmentDateTime = dt.Rows[i]["AppointmentTime"].ToString();
                    _obj.BILL_TIME = dt.Rows[i]["BillingTime"].ToString();
                    _obj.MobileNo = dt.Rows[i]["MobileNo"].ToString();
                    _obj.TokenNo = dt.Rows[i]["TokenNo"].ToString();
                    Obj.Add(_obj);
                }

                conn.Close();
                // This second query is not limited to the doctor, department or date. Duration is
                // whole minutes since Checkin_Time: a check-in at 10:00 read at 10:19:40 gives
                // 1180 seconds, 19.67 minutes, rounded to 20.
                cmd = new MySqlCommand("Select *,ROUND(time_to_sec((TIMEDIFF(NOW(), Checkin_Time))) / 60) as Duration from patientdetails_qms where Status='1'", conn);
                conn.Open();
                MySqlDataAdapter oda2 = new MySqlDataAdapter(cmd);
                DataSet ds2 = new DataSet();
                oda2.Fill(ds2, "patientdetails_qms");
                dt = ds2.Tables[0];
                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel _obj = new QMSModel();
                    _obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    // A NULL Checkin_Time yields a NULL Duration, and converting it throws. The
                    // catch then ends the loop early, though the list built above is still
                    // returned.
                    _obj.Duration = Convert.ToInt32(dt.Rows[i]["Duration"]);
                    // The threshold is inclusive, so a Duration of exactly 20 is checked out.
                    if (_obj.Duration >= 20)
                    {
                        // The update matches by EncounterNo alone, so every row sharing that
                        // encounter, on any date, is set to Status '2'.
                        string QueryData = "Update patientdetails_qms Set Status='2',Checkout_By='Auto Checkout',Checkout_Time=(Select current_timestamp()) where EncounterNo=@EncounterNo";
                        MySqlCommand hh = new MySqlCommand(QueryData, conn);
                        hh.Parameters.AddWithValue("@EncounterNo", SqlText(_obj.EncounterNo));
                        hh.CommandType = CommandType.Text;
                        conn.Open();
                        int j = hh.ExecuteNonQuery();
                        q.ReturnStatus = 1;
                        conn.Close();
                    }

                }
                conn.Close();

            }
            catch (Exception ex)
            {

            }

            // The returned statuses are those read before the automatic checkout ran.
            return Obj;
        }



        /// <summary>
        /// Applies the same twenty-minute rule as the doctor's listing, but to
        /// his_revenue_daily_revenue_op_report, whose encounter column is named `Encounter No`.
        /// </summary>
        [HttpGet]
        [Route("api/License/Auto_Checkout")]
        [ActionName("CurrentMonth")]
        public QMSModel Auto_Checkout()
        {
            QMSModel _obj = new QMSModel();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Select *,ROUND(time_to_sec((TIMEDIFF(NOW(), Checkin_Time))) / 60) as Duration from his_revenue_daily_revenue_op_report where Status='1'", conn);
                conn.Open();
                MySqlDataAdapter oda2 = new MySqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                DataSet ds2 = new DataSet();
                // The name given to Fill only labels the DataSet table; the code reads it back as
                // Tables[0].
                oda2.Fill(ds2, "patientdetails_qms");
                oda2 = new MySqlDataAdapter(cmd);
                dt = ds2.Tables[0];
                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel patient = new QMSModel();
                    patient.EncounterNo = dt.Rows[i]["Encounter No"].ToString();
                    patient.Duration = Convert.ToInt32(dt.Rows[i]["Duration"]);
                    if (patient.Duration >= 20)
                    {
                        string QueryData = "Update his_revenue_daily_revenue_op_report Set Status='2',Checkout_By='Auto Checkout',Checkout_Time=(Select current_timestamp()) where `Encounter No`=@EncounterNo";
                        MySqlCommand hh = new MySqlCommand(QueryData, conn);
                        hh.Parameters.AddWithValue("@EncounterNo", SqlText(patient.EncounterNo));
                        hh.CommandType = CommandType.Text;
                        conn.Open();
                        int j = hh.ExecuteNonQuery();
                        // ReturnStatus ends at 1 when at least one row passed the threshold and
                        // was updated, and stays at its default otherwise.
                        _obj.ReturnStatus = 1;
                        conn.Close();
                    }

                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return _obj;
        }
        /// <summary>
        /// Walks every row of patientdetails_qms, on all dates, and writes back AppointmentTime and
        /// BillingTime for each encounter before returning the list. The dedup step in
        /// Get_Patient_Details_QMS orders by those BillingTime values.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_All_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_All_Patient_Details()
        {
            List<QMSModel> Obj = new List<QMSModel>();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Select * from patientdetails_qms", conn);
                conn.Open();
                MySqlDataReader reader;
                MySqlDataAdapter oda = new MySqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                oda.Fill(ds, "patientdetails_qms");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel _obj = new QMSModel();
                    _obj.SNo = i + 1;
                    _obj.UHID = dt.Rows[i]["UHID"].ToString();
                    _obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    _obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    _obj.Department = dt.Rows[i]["Department"].ToString();
                    _obj.Status = dt.Rows[i]["Status"].ToString();
                    _obj.Age = dt.Rows[i]["Age"].ToString();
                    _obj.Time = dt.Rows[i]["Time"].ToString();
                    _obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    //GetAppointmentTime
                    conn.Open();
                    cmd = new MySqlCommand("Select * from his_appointment_list where encounter=@EncounterNo", conn);
                    cmd.Parameters.AddWithValue("@EncounterNo", SqlText(_obj.EncounterNo));
                    reader = cmd.ExecuteReader();
                    // When several appointment rows share the encounter, the last one read
                    // supplies the slot time.
                    while (reader.Read())
                    {
                        _obj.AppointmentDateTime = reader["SLOT TIME"].ToString();
                    }
                    reader.Close();
                    conn.Close();
                    // The update runs even when no appointment matched, writing back whatever
                    // AppointmentDateTime holds after SqlText.
                    cmd = new MySqlCommand("Update patientdetails_qms Set AppointmentTime=@AppointmentTime where EncounterNo=@EncounterNo", conn);
                    cmd.Parameters.AddWithValue("@AppointmentTime", SqlText(_obj.AppointmentDateTime));
                    cmd.Parameters.AddWithValue("@EncounterNo", SqlText(_obj.EncounterNo));
                    cmd.CommandType = CommandType.Text;
                    conn.Open();
                    int j = cmd.ExecuteNonQuery();
                    conn.Close();
                    conn.Open();
                    // The aggregate without GROUP BY returns exactly one row, even when no bill
                    // matches. In that case both columns read as DBNull, whose text is empty, so
                    // BILL_TIME becomes a single space.
                    cmd = new MySqlCommand("Select *,min(`BILL TIME`) from his_revenue_daily_revenue_op_report where `ENCOUNTER NO`=@EncounterNo", conn);
                    cmd.Parameters.AddWithValue("@EncounterNo", SqlText(_obj.EncounterNo));
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // The stored BillingTime is the `BILL DATE` and `BILL TIME` text joined by
                        // one space.
                        _obj.BILL_TIME =reader["BILL DATE"].ToString() + " " + reader["BILL TIME"].ToString();
                    }
                    reader.Close();
                    conn.Close();
                    cmd = new MySqlCommand("Update patientdetails_qms Set BillingTime=@BillingTime where EncounterNo=@EncounterNo", conn);
                    cmd.Parameters.AddWithValue("@BillingTime", SqlText(_obj.BILL_TIME));
                    cmd.Parameters.AddWithValue("@EncounterNo", SqlText(_obj.EncounterNo));
                    cmd.CommandType = CommandType.Text;
                    conn.Open();
                    j = cmd.ExecuteNonQuery();
                    conn.Close();
                    // MobileNo comes from the queue row itself, not from either lookup.
                    _obj.MobileNo = dt.Rows[i]["MobileNo"].ToString();

                    Obj.Add(_obj);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return Obj;
        }



        /// <summary>
        /// Marks every row with the posted EncounterNo as Status '2', recording the posted user
        /// name and the server timestamp.
        /// </summary>
        [HttpPost]
        [Route("api/License/CheckoutProcess")]
        [ActionName("CurrentMonth")]
        public QMSModel CheckoutProcess(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Update patientdetails_qms Set Status='2',Checkout_By=@UserName,Checkout_Time=(Select current_timestamp()) where EncounterNo=@EncounterNo", conn);
                cmd.Parameters.AddWithValue("@UserName", SqlText(q.UserName));
                cmd.Parameters.AddWithValue("@EncounterNo", SqlText(q.EncounterNo));
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int j= cmd.ExecuteNonQuery();
                // ReturnStatus is 1 whenever the update runs without error, even if no row matched
                // the encounter.
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;

        }


        /// <summary>
        /// Returns one model per distinct department name in doctormaster, sorted by name, with
        /// only Department set.
        /// </summary>
        [HttpGet]
        [Route("api/License/GetDepartmentDetails")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> GetDepartmentDetails()
        {
            List<QMSModel> Ojj = new List<QMSModel>();
            try
            {
                DataTable Dt = new DataTable();
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Select distinct DepartmentName from doctormaster Order By DepartmentName", conn);
                MySqlDataAdapter oda = new MySqlDataAdapter(cmd);
                conn.Open();
                DataSet ds = new DataSet();
                oda.Fill(ds, "department");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel _obj = new QMSModel();
                    _obj.Department = Dt.Rows[i]["DepartmentName"].ToString();
                    Ojj.Add(_obj);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return Ojj;
        }


        /// <summary>
        /// Lists the doctormaster rows for one department.
        /// </summary>
        [HttpPost]
        [Route("api/License/GetUserNameDetails_for_QMS")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> GetUserNameDetails_for_QMS(QMSModel q)
        {
            List<QMSModel> Ojj = new List<QMSModel>();
            try
            {
                DataTable Dt = new DataTable();
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("Select distinct * from doctormaster where DepartmentName=@Department", conn);
                cmd.Parameters.AddWithValue("@Department", SqlText(q.Department));
                conn.Open();
                MySqlDataAdapter oda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                oda.Fill(ds, "doctormaster");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel _obj = new QMSModel();
                    // DoctorName is built for display as MGMID, a dash and Name; for example MGMID
                    // "X1" and Name "Y" give "X1 - Y".
                    _obj.DoctorName = Dt.Rows[i]["MGMID"].ToString() + " - " + Dt.Rows[i]["Name"].ToString();
                    // UserName carries the MGMID alone, the value LoginCheck_for_QMS matches as
                    // the user name.
                    _obj.UserName = Dt.Rows[i]["MGMID"].ToString();
                    Ojj.Add(_obj);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return Ojj;
        }

        /// <summary>
        /// Succeeds only for a doctormaster row whose MGMID and Password match, whose Active is
        /// 'active' and whose Blocked is '0'.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_for_QMS")]
        [ActionName("CurrentMonth")]
        public QMSModel LoginCheck_for_QMS(QMSModel job)
        {
            MySqlDataReader reader;
            // The count query runs outside the try block, so a connection or query failure there
            // reaches the caller.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from doctormaster where MGMID=@UserName and Password=@Password and Active='active' and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", SqlText(job.UserName));
            cmd.Parameters.AddWithValue("@Password", SqlText(job.Password));
            cmd.CommandType = CommandType.Text;
            conn.Open();
            Object ss = cmd.ExecuteScalar();
            if (ss == null)
                ss = 0;
            conn.Close();
            try
            {
                int Status = Convert.ToInt32(ss.ToString());
                if (Status >= 1)
                {

                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The detail lookup filters on MGMID only; if several rows match, the last row
                    // read supplies DoctorName and DoctorId.
                    cmd = new MySqlCommand("Select * from doctormaster where MGMID=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", SqlText(job.UserName));
                    conn.Open();
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        job.DoctorName = reader["Name"].ToString();
                        job.DoctorId = reader["DoctorID"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    // On failure only ReturnStatus and ReturnMessage change; the rest of the
                    // posted model is returned as sent.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }
            return job;

        }
        #endregion
        #region Network
        //Network
        //Telephone NOS
        [HttpGet]
        [Route("api/License/GetExtNos")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetExtNos()
        {
            List<LicenseModel> lic = new List<LicenseModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));

            try
            {
                conn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from extensionnos where blocked='0'", conn);
                MySqlDataAdapter oda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                oda.Fill(ds, "extensionnos");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    LicenseModel a = new LicenseModel();
                    a.Sno = i + 1;
                    a.id = Dt.Rows[i]["id"].ToString();
                    a.Floor = Dt.Rows[i]["Floor"].ToString();
                    a.Name = Dt.Rows[i]["Name"].ToString();
                    a.ExtnNos = Dt.Rows[i]["ExtnNos"].ToString();
                    a.Area = Dt.Rows[i]["Area"].ToString();
                    // ModifiedBy and ModifiedTime are surfaced as LastModifiedBy and
                    // LastModifiedDate.
                    a.LastModifiedBy = Dt.Rows[i]["ModifiedBy"].ToString();
                    a.LastModifiedDate = Dt.Rows[i]["ModifiedTime"].ToString();
                    lic.Add(a);

                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lic;

        }
        //CUG Nos
        [HttpGet]
        [Route("api/License/GetCUGNos")]
        [ActionName("CurrentMonth")]

        public List<LicenseModel> GetCUGNos()
        {
            List<LicenseModel> lic = new List<LicenseModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));

            try
            {
                conn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from cugnos where blocked='0'", conn);
                MySqlDataAdapter oda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                oda.Fill(ds, "cugnos");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    // Title casing follows the current thread's culture. TextInfo.ToTitleCase
                    // leaves words written entirely in capitals unchanged, so "nursing station"
                    // becomes "Nursing Station" while "ICU" stays "ICU".
                    CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
                    TextInfo textInfo = cultureInfo.TextInfo;
                    LicenseModel a = new LicenseModel();
                    a.Sno = i + 1;
                    a.id = Dt.Rows[i]["id"].ToString();
                    a.Function = textInfo.ToTitleCase(Dt.Rows[i]["Function"].ToString());
                    a.Department = textInfo.ToTitleCase(Dt.Rows[i]["Department"].ToString());
                    a.Floor = Dt.Rows[i]["Floor"].ToString();
                    a.CUGNumbers = Dt.Rows[i]["CUGNumbers"].ToString();
                    // Given the query's filter, blocked is '0' on every returned row.
                    a.blocked = Dt.Rows[i]["blocked"].ToString();
                    a.LastModifiedBy = Dt.Rows[i]["ModifiedBy"].ToString();
                    a.LastModifiedDate = Dt.Rows[i]["ModifiedTime"].ToString();
                    lic.Add(a);

                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lic;

        }
        //Shortcode
        [HttpGet]
        [Route("api/License/GetShortCode")]
        [ActionName("CurrentMonth")]

        public List<LicenseModel> GetShortCode()
        {
            List<LicenseModel> lic = new List<LicenseModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));

            try
            {
                conn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from shortcode where blocked='0'", conn);
                MySqlDataAdapter oda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The "extensionnos" label only names the DataSet table; the rows come from
                // shortcode and are read back as Tables[0].
                oda.Fill(ds, "extensionnos");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    LicenseModel a = new LicenseModel();
                    a.Sno = i + 1;
                    a.id = Dt.Rows[i]["id"].ToString();
                    a.Designation = Dt.Rows[i]["Designation"].ToString();
                    a.Department = Dt.Rows[i]["Department"].ToString();
                    a.MobileNo = Dt.Rows[i]["MobileNo"].ToString();
                    a.ShortCode = Dt.Rows[i]["ShortCode"].ToString();
                    a.blocked = Dt.Rows[i]["blocked"].ToString();
                    lic.Add(a);

                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lic;

        }
        #endregion
    }
}
