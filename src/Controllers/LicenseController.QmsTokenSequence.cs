/*
 * Serves queue-management Web API actions over MySQL tables. They assign daily token numbers to
 * billed patients of one doctor and department, list departments and doctors from several source
 * tables, copy appointment slot times into the daily revenue report, and check user logins, names
 * and passwords. Each action builds its own MySqlConnection from a literal passed to
 * CommonClass.getconnection, loads rows with a MySqlDataAdapter or a reader, and often reopens and
 * closes the connection around each later statement; the actions keep only local state. The token
 * actions run in two passes: first each patient's Time is settled, then the rows are re-read
 * ordered by Time and numbered from 1. Most actions catch exceptions and return whatever model or
 * list they had built so far.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using System.Data;
using System.Net.Http;

using OnlineModel;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {

        /// <summary>
        /// Rebuilds today's queue for the doctor and department in q. The first pass gives each
        /// billed patient a Time: the billing time when there is no appointment time, otherwise the
        /// later of the appointment and billing times. The second pass reads the same rows ordered
        /// by Time and writes TokenNo 1, 2, 3 and so on in that order. q comes back with id set to
        /// the last row touched and ReturnStatus 1 if any update ran; with no matching rows,
        /// ReturnStatus keeps the caller's value.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Token_No_Appoinment_Based")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Token_No_Appoinment_Based(QMSModel q)
        {
            MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                myCon2.Open();
                DataTable dt_rotaday = new DataTable();
                DataTable dt = new DataTable();
                MySqlCommand cmd2;


                MySqlCommand cmd3;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();
                DataSet ds1 = new DataSet();

                // Only rows whose Date_of_Appointment is today by the database clock and whose
                // BillingTime is non-empty take part. A null DoctorName or Department is sent as
                // an empty string.
                cmd3 = new MySqlCommand("SELECT * FROM patientdetails_qms where DoctorName=@DoctorName and Department=@Department and Date_of_Appointment=(Select curdate()) and BillingTime!=''", myCon2);
                cmd3.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                cmd3.Parameters.AddWithValue("@Department", q.Department ?? "");
                da = new MySqlDataAdapter(cmd3);
                da.Fill(ds, "patientdetails_qms");
                dt_rotaday = ds.Tables[0];
                // Fill ran on a connection that was already open, so it stays open until it is
                // closed here; each update below reopens it for its single statement and closes it
                // again.
                myCon2.Close();
                for (int i = 0; i < dt_rotaday.Rows.Count; i++)
                {
                    q.id = dt_rotaday.Rows[i]["id"].ToString();
                    // A row without an appointment time is queued by its billing time alone.
                    if (dt_rotaday.Rows[i]["AppointmentTime"].ToString() == "")
                    {
                        cmd2 = new MySqlCommand("Update patientdetails_qms Set Time=@Time WHERE id=@id", myCon2);
                        cmd2.Parameters.AddWithValue("@Time", dt_rotaday.Rows[i]["BillingTime"].ToString());
                        cmd2.Parameters.AddWithValue("@id", q.id);
                        cmd2.CommandType = CommandType.Text;
                        myCon2.Open();
                        Int32 rows2 = cmd2.ExecuteNonQuery();
                        q.ReturnStatus = 1;
                        myCon2.Close();
                    }
                    // Both times must parse with DateTime.Parse; a value it cannot read throws,
                    // which ends the loop, skips the numbering pass and leaves the updates already
                    // made in place.
                    if (dt_rotaday.Rows[i]["AppointmentTime"].ToString() != "")
                    {
                        DateTime d1 = DateTime.Parse(dt_rotaday.Rows[i]["AppointmentTime"].ToString());
                        DateTime d2 = DateTime.Parse(dt_rotaday.Rows[i]["BillingTime"].ToString());
                        // Example: appointment 10:00 with billing 10:20 takes this branch, and
                        // Time becomes 10:20. Appointment 10:30 with billing 10:20 takes the else
                        // branch, and Time becomes 10:30, so a patient billed before the slot is
                        // not placed ahead of it. Equal times take this branch and store the
                        // billing text.
                        if (DateTime.Parse(dt_rotaday.Rows[i]["AppointmentTime"].ToString()) <= DateTime.Parse(dt_rotaday.Rows[i]["BillingTime"].ToString()))
                        {
                            cmd2 = new MySqlCommand("Update patientdetails_qms Set Time=@Time WHERE id=@id", myCon2);
                            cmd2.Parameters.AddWithValue("@Time", dt_rotaday.Rows[i]["BillingTime"].ToString());
                            cmd2.Parameters.AddWithValue("@id", q.id);
                            cmd2.CommandType = CommandType.Text;
                            myCon2.Open();
                            Int32 rows2 = cmd2.ExecuteNonQuery();
                            q.ReturnStatus = 1;
                            myCon2.Close();
                        }
                        else
                        {
                            cmd2 = new MySqlCommand("Update patientdetails_qms Set Time=@Time WHERE id=@id", myCon2);
                            cmd2.Parameters.AddWithValue("@Time", dt_rotaday.Rows[i]["AppointmentTime"].ToString());
                            cmd2.Parameters.AddWithValue("@id", q.id);
                            cmd2.CommandType = CommandType.Text;
                            myCon2.Open();
                            Int32 rows2 = cmd2.ExecuteNonQuery();
                            q.ReturnStatus = 1;
                            myCon2.Close();
                        }
                    }
                }

                myCon2.Open();
                // This read must come after all Time updates, because ORDER BY Time decides the
                // token order. A separate DataSet keeps these rows apart from the first read.
                cmd3 = new MySqlCommand("SELECT * FROM patientdetails_qms where DoctorName=@DoctorName and Department=@Department and Date_of_Appointment=(Select curdate()) and BillingTime!='' order by Time", myCon2);
                cmd3.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                cmd3.Parameters.AddWithValue("@Department", q.Department ?? "");
                da = new MySqlDataAdapter(cmd3);
                da.Fill(ds1, "patientdetails_qms");
                dt = ds1.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    q.id = dt.Rows[i]["id"].ToString();
                    cmd2 = new MySqlCommand("Update patientdetails_qms Set TokenNo=@TokenNo WHERE id=@id", myCon2);
                    // Tokens are 1-based positions in the Time order, so the third row gets
                    // TokenNo 3. Rows that no longer match the filter keep whatever TokenNo they
                    // had.
                    cmd2.Parameters.AddWithValue("@TokenNo", (i + 1).ToString());
                    cmd2.Parameters.AddWithValue("@id", q.id);
                    cmd2.CommandType = CommandType.Text;
                    myCon2.Open();
                    Int32 rows2 = cmd2.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    myCon2.Close();
                }
            }
            catch (Exception ex)
            {

            }
            // Reached both after success and after a caught exception. In the latter case, the
            // statements that already ran stay committed.
            return q;
        }



        /// <summary>
        /// Numbers today's billed patients of the given doctor and department from 1 to n, without
        /// the Time pass. The SELECT has no ORDER BY, so the tokens follow the order in which MySQL
        /// returns the rows.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Token_No_Orderby_Time")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Token_No_Orderby_Time(QMSModel q)
        {
            MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                myCon2.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd2;


                MySqlCommand cmd3;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();


                cmd3 = new MySqlCommand("SELECT * FROM patientdetails_qms where DoctorName=@DoctorName and Department=@Department and Date_of_Appointment=(Select curdate()) and BillingTime!=''", myCon2);
                cmd3.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                cmd3.Parameters.AddWithValue("@Department", q.Department ?? "");
                da = new MySqlDataAdapter(cmd3);
                da.Fill(ds, "patientdetails_qms");
                dt = ds.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    q.id = dt.Rows[i]["id"].ToString();
                    cmd2 = new MySqlCommand("Update patientdetails_qms Set TokenNo=@TokenNo WHERE id=@id", myCon2);
                    cmd2.Parameters.AddWithValue("@TokenNo", (i + 1).ToString());
                    cmd2.Parameters.AddWithValue("@id", q.id);
                    cmd2.CommandType = CommandType.Text;
                    myCon2.Open();
                    Int32 rows2 = cmd2.ExecuteNonQuery();
                    // ReturnStatus becomes 1 only when at least one row was numbered; q.id ends as
                    // the id of the last row.
                    q.ReturnStatus = 1;
                    myCon2.Close();
                }
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Lists each distinct department name in doctor_master_new, sorted, as QMSModel objects
        /// with only Department set. The posted q is not read.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Department_Info")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info(QMSModel q)
        {
            List<QMSModel> Det_list = new List<QMSModel>();
            MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            try
            {
                myCon2.Open();
                DataTable dt_his_revenue = new DataTable();


                // GROUP BY collapses repeated department rows, so each name appears once before
                // trimming.
                MySqlCommand cmd3 = new MySqlCommand("SELECT DepartmentName  FROM qms.doctor_master_new  group by DepartmentName order by DepartmentName", myCon2);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd3);

                DataSet ds = new DataSet();

                da.Fill(ds, "doctormapping_to_user");
                dt_his_revenue = ds.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt_his_revenue.Rows.Count; i++)
                {
                    QMSModel objjj = new QMSModel();
                    // DataTable column lookup ignores case when the name is unambiguous, so
                    // Departmentname finds DepartmentName. Trim runs after grouping, so two names
                    // that differ only by surrounding spaces both appear, trimmed to the same
                    // text.
                    objjj.Department = dt_his_revenue.Rows[i]["Departmentname"].ToString().Trim();



                    Det_list.Add(objjj);

                }





            }
            catch (Exception ex)
            {

            }
            return Det_list;
        }



        /// <summary>
        /// Same list as Get_Department_Info, minus a fixed set of departments excluded from the
        /// follow-up choice.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Department_Info_for_OP_Followup")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info_for_OP_Followup(QMSModel q)
        {
            List<QMSModel> Det_list = new List<QMSModel>();
            MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            try
            {
                myCon2.Open();
                DataTable dt_his_revenue = new DataTable();


                // The excluded names form a literal NOT IN list. Adding or removing a department
                // means editing this string, and the entries must match the stored names exactly.
                MySqlCommand cmd3 = new MySqlCommand("SELECT DepartmentName  FROM qms.doctor_master_new where DepartmentName not in ('550','Emergency Medicine','Paediatrics Emergency','Rehabilitation Medicine','Anaesthesiology and Surgical ICU','Anesthesiology','Blood Bank','Cardiac Anaesthesia','Cardiac Anaesthesia and CT ICU','Home Care','Laboratory Services and Transfusion Medicine','Multidisciplinary ICU','Neuro Anaesthesia','Neuro Rehabilitation','Paediatric Rehabilitation','Paediatrics Home Care','Physiotherapy') group by DepartmentName order by DepartmentName", myCon2);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd3);

                DataSet ds = new DataSet();

                da.Fill(ds, "doctormapping_to_user");
                dt_his_revenue = ds.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt_his_revenue.Rows.Count; i++)
                {
                    QMSModel objjj = new QMSModel();
                    objjj.Department = dt_his_revenue.Rows[i]["Departmentname"].ToString().Trim();

                    Det_list.Add(objjj);

                }

            }
            catch (Exception ex)
            {

            }
            return Det_list;
        }
        /// <summary>
        /// Returns the distinct department and doctor pairs billed in q.Department on the date in
        /// q.FromDate, using the daily outpatient revenue report.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Particular_Doctor_Info")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Info(QMSModel q)
        {
            List<QMSModel> Det_list = new List<QMSModel>();
            MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            try
            {
                myCon2.Open();
                DataTable dt_his_revenue = new DataTable();


                // BILL DATE is text in day-monthname-year form. STR_TO_DATE with %M (full month
                // name) parses it, and DATE_FORMAT rewrites it as yyyy-mm-dd, so FromDate must
                // arrive in that form to match. Rows with an empty Doctor are left out.
                MySqlCommand cmd3 = new MySqlCommand("SELECT DISTINCT DEPARTMENT,DOCTOR FROM qms.his_revenue_daily_revenue_op_report where DEPARTMENT=@Department and Doctor!='' and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d')=@FromDate", myCon2);
                cmd3.Parameters.AddWithValue("@Department", q.Department ?? "");
                // Concatenating with an empty string turns a null FromDate into an empty string
                // and any other value into its string form.
                cmd3.Parameters.AddWithValue("@FromDate", q.FromDate + "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd3);

                DataSet ds = new DataSet();

                da.Fill(ds, "doctormapping_to_user");
                dt_his_revenue = ds.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt_his_revenue.Rows.Count; i++)
                {
                    QMSModel objjj = new QMSModel();
                    // Column names here are the upper-case names from the DISTINCT select list.
                    objjj.Department = dt_his_revenue.Rows[i]["DEPARTMENT"].ToString();
                    objjj.DoctorName = dt_his_revenue.Rows[i]["DOCTOR"].ToString();


                    Det_list.Add(objjj);

                }





            }
            catch (Exception ex)
            {

            }
            return Det_list;
        }


        /// <summary>
        /// Looks up the employee name for job.UserName, matched against empno among users whose QMS
        /// flag is '1'. If several rows match, the last one read sets EmpName; if none match,
        /// EmpName keeps its incoming value.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_QMS")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_QMS(LicenseModel job)
        {
            MySqlDataReader myReader = null;
            MySqlConnection myCon1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it;password=<password>;"));
            try
            {

                myCon1.Open();

                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and QMS='1'", myCon1);
                cmd.Parameters.AddWithValue("@UserName", job.UserName ?? "");

                // The reader is not closed separately; closing the connection ends it. The handler
                // catches only System.Data.SqlClient.SqlException, so exceptions of other types,
                // including those raised by the MySQL client, leave the method.
                myReader = cmd.ExecuteReader();

                while (myReader.Read())
                {
                    job.EmpName = myReader["empname"].ToString();


                }

                myCon1.Close();


            }
            catch (System.Data.SqlClient.SqlException ex)
            {

            }
            return job;
        }
        /// <summary>
        /// Authenticates by counting users with this exact username and password whose QMS level is
        /// 1, 2 or 3 and whose Blocked flag is '0'. Exactly one match sets ReturnStatus 1 and loads
        /// EmpName and the numeric QMS level into AdminPriority_QMS. A count of 0, or of 2 or more,
        /// gives ReturnStatus 0 and "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_QMS")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_QMS(LicenseModel job)
        {
            MySqlDataReader myReader = null;
            MySqlConnection myCon1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

            MySqlCommand cmd = new MySqlCommand();
            // The counting query runs before the try block, so an error opening the connection or
            // running it reaches the caller.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and (QMS='1' or QMS='2' or QMS='3') and Blocked='0'", myCon1);
            cmd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
            cmd.Parameters.AddWithValue("@Password", job.Password ?? "");
            cmd.CommandType = CommandType.Text;
            myCon1.Open();
            object count = cmd.ExecuteScalar();
            // ExecuteScalar returns null when there is no result row. Mapping that to 0 makes the
            // conversion below yield a failed login.
            if (count == null)
                count = 0;
            myCon1.Close();
            try
            {


                int rowscount = Convert.ToInt32(count.ToString());
                if (rowscount == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // This second query filters on username only; the password, QMS and Blocked
                    // checks were already passed by the count. If several rows share the username,
                    // the last one read sets both fields.
                    cmd = new MySqlCommand("Select empname,QMS from userdetails_complaint where username=@UserName", myCon1);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
                    myCon1.Open();

                    myReader = cmd.ExecuteReader();

                    while (myReader.Read())
                    {
                        job.EmpName = myReader["empname"].ToString();
                        job.AdminPriority_QMS = Convert.ToInt32(myReader["QMS"]);


                    }
                    myCon1.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";

                }

            }
            catch (System.Data.SqlClient.SqlException ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Update Information For Password
        /// </summary>
        [HttpPost]
        [Route("api/QMS/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public RotaModel ChangePasswordDetails(RotaModel lic)
        {
            // Overwrites the stored password of every row whose username equals lic.UserName; null
            // inputs become empty strings. The row count in rows is not inspected, so ReturnStatus
            // 1 and the success message are set even when no row matched. On an exception, the
            // model returns unchanged.
            try
            {
                MySqlConnection myCon11 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmdlic = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", myCon11);
                cmdlic.Parameters.AddWithValue("@NewPassword", lic.NewPassword ?? "");
                cmdlic.Parameters.AddWithValue("@UserName", lic.UserName ?? "");
                cmdlic.CommandType = CommandType.Text;
                myCon11.Open();
                Int32 rows = cmdlic.ExecuteNonQuery();

                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                myCon11.Close();
            }
            catch (Exception ex)
            {

            }
            return lic;

        }

        /// <summary>
        /// For each revenue report row dated today by the database's CURRENTDATE, finds the
        /// matching encounter in his_appointment_list and copies its SLOT TIME into
        /// APPOINTMENTTIME. Returns one QMSModel per processed row, with SNo counting from 1, the
        /// EncounterNo and the slot time found.
        /// </summary>
        [HttpGet]
        [Route("api/License/Update_AppNo_in_his_revenue_daily_revenue_op_report")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Update_AppNo_in_his_revenue_daily_revenue_op_report()
        {

            List<QMSModel> Det_list = new List<QMSModel>();

            try
            {
                MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));


                // The connection is opened before Fill, so it stays open until the Close that
                // follows; inside the loop it is reopened for each statement.
                MySqlCommand cmd3 = new MySqlCommand("Select * from his_revenue_daily_revenue_op_report where `CURRENTDATE`=(Select Current_Date())", myCon2);
                myCon2.Open();
                MySqlDataReader myReader = null;
                MySqlDataAdapter da = new MySqlDataAdapter(cmd3);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "patientdetails_qms");
                dt = ds.Tables[0];
                myCon2.Close();

                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    QMSModel objhss = new QMSModel();

                    objhss.SNo = k + 1;
                    // The column name contains a space, so it is read by its exact header and
                    // back-quoted in the SQL below.
                    objhss.EncounterNo = dt.Rows[k]["ENCOUNTER NO"].ToString();

                    myCon2.Open();
                    cmd3 = new MySqlCommand("Select * from his_appointment_list where encounter=@EncounterNo", myCon2);
                    cmd3.Parameters.AddWithValue("@EncounterNo", objhss.EncounterNo ?? "");
                    myReader = cmd3.ExecuteReader();
                    // If several appointments share the encounter, the last SLOT TIME read is
                    // kept. If none match, AppointmentDateTime stays null and the update writes an
                    // empty string.
                    while (myReader.Read())
                    {
                        objhss.AppointmentDateTime = myReader["SLOT TIME"].ToString();

                    }
                    // The reader has to be closed before the same connection can run another
                    // command.
                    myReader.Close();

                    myCon2.Close();

                    // The update has no date filter, so it matches every report row with this
                    // encounter number, including rows from other days.
                    cmd3 = new MySqlCommand("Update his_revenue_daily_revenue_op_report Set APPOINTMENTTIME=@AppointmentTime where `ENCOUNTER NO`=@EncounterNo", myCon2);
                    cmd3.Parameters.AddWithValue("@AppointmentTime", objhss.AppointmentDateTime ?? "");
                    cmd3.Parameters.AddWithValue("@EncounterNo", objhss.EncounterNo ?? "");
                    cmd3.CommandType = CommandType.Text;
                    myCon2.Open();
                    Int32 rows = cmd3.ExecuteNonQuery();
                    myCon2.Close();
                    // A row is added only after its update succeeds. An exception stops the loop
                    // and returns the rows finished so far.
                    Det_list.Add(objhss);
                }

                myCon2.Close();


            }
            catch (Exception ex)
            {

            }
            return Det_list;
        }

        /// <summary>
        /// Runs the same two-pass Time and token procedure as Update_Token_No_Appoinment_Based,
        /// against the qms database named in a different connection literal. The two bodies are
        /// otherwise identical, so a change to the ordering rule must be made in both to keep them
        /// in step.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Token_No_Appoinment_Based_For_Testing")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Token_No_Appoinment_Based_For_Testing(QMSModel q)
        {
            MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            try
            {
                myCon2.Open();
                DataTable dt_rotaday = new DataTable();
                DataTable dt = new DataTable();
                MySqlCommand cmd2;


                MySqlCommand cmd3;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();
                DataSet ds1 = new DataSet();

                cmd3 = new MySqlCommand("SELECT * FROM patientdetails_qms where DoctorName=@DoctorName and Department=@Department and Date_of_Appointment=(Select curdate()) and BillingTime!=''", myCon2);
                cmd3.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                cmd3.Parameters.AddWithValue("@Department", q.Department ?? "");
                da = new MySqlDataAdapter(cmd3);
                da.Fill(ds, "patientdetails_qms");
                dt_rotaday = ds.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt_rotaday.Rows.Count; i++)
                {
                    q.id = dt_rotaday.Rows[i]["id"].ToString();
                    // An empty AppointmentTime means the billing time becomes the queue time.
                    if (dt_rotaday.Rows[i]["AppointmentTime"].ToString() == "")
                    {
                        cmd2 = new MySqlCommand("Update patientdetails_qms Set Time=@Time WHERE id=@id", myCon2);
                        cmd2.Parameters.AddWithValue("@Time", dt_rotaday.Rows[i]["BillingTime"].ToString());
                        cmd2.Parameters.AddWithValue("@id", q.id);
                        cmd2.CommandType = CommandType.Text;
                        myCon2.Open();
                        Int32 rows2 = cmd2.ExecuteNonQuery();
                        q.ReturnStatus = 1;
                        myCon2.Close();
                    }
                    if (dt_rotaday.Rows[i]["AppointmentTime"].ToString() != "")
                    {
                        DateTime d1 = DateTime.Parse(dt_rotaday.Rows[i]["AppointmentTime"].ToString());
                        DateTime d2 = DateTime.Parse(dt_rotaday.Rows[i]["BillingTime"].ToString());
                        // The later of the two times wins. Equal times take the billing branch,
                        // which stores the same instant.
                        if (DateTime.Parse(dt_rotaday.Rows[i]["AppointmentTime"].ToString()) <= DateTime.Parse(dt_rotaday.Rows[i]["BillingTime"].ToString()))
                        {
                            cmd2 = new MySqlCommand("Update patientdetails_qms Set Time=@Time WHERE id=@id", myCon2);
                            cmd2.Parameters.AddWithValue("@Time", dt_rotaday.Rows[i]["BillingTime"].ToString());
                            cmd2.Parameters.AddWithValue("@id", q.id);
                            cmd2.CommandType = CommandType.Text;
                            myCon2.Open();
                            Int32 rows2 = cmd2.ExecuteNonQuery();
                            q.ReturnStatus = 1;
                            myCon2.Close();
                        }
                        else
                        {
                            cmd2 = new MySqlCommand("Update patientdetails_qms Set Time=@Time WHERE id=@id", myCon2);
                            cmd2.Parameters.AddWithValue("@Time", dt_rotaday.Rows[i]["AppointmentTime"].ToString());
                            cmd2.Parameters.AddWithValue("@id", q.id);
                            cmd2.CommandType = CommandType.Text;
                            myCon2.Open();
                            Int32 rows2 = cmd2.ExecuteNonQuery();
                            q.ReturnStatus = 1;
                            myCon2.Close();
                        }
                    }
                }

                myCon2.Open();
                // This re-read must follow the Time updates, because its ORDER BY Time sets the
                // token order.
                cmd3 = new MySqlCommand("SELECT * FROM patientdetails_qms where DoctorName=@DoctorName and Department=@Department and Date_of_Appointment=(Select curdate()) and BillingTime!='' order by Time", myCon2);
                cmd3.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                cmd3.Parameters.AddWithValue("@Department", q.Department ?? "");
                da = new MySqlDataAdapter(cmd3);
                da.Fill(ds1, "patientdetails_qms");
                dt = ds1.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    q.id = dt.Rows[i]["id"].ToString();
                    cmd2 = new MySqlCommand("Update patientdetails_qms Set TokenNo=@TokenNo WHERE id=@id", myCon2);
                    // TokenNo is the 1-based position in the Time order.
                    cmd2.Parameters.AddWithValue("@TokenNo", (i + 1).ToString());
                    cmd2.Parameters.AddWithValue("@id", q.id);
                    cmd2.CommandType = CommandType.Text;
                    myCon2.Open();
                    Int32 rows2 = cmd2.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    myCon2.Close();
                }
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns the Type column of every row in type_license, in the order the server returns
        /// them. Each value is wrapped in a LicenseModel with only Type set.
        /// </summary>
        [HttpGet]
        [Route("api/License/GetType_Details")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetType_Details()
        {
            List<LicenseModel> ltr_list = new List<LicenseModel>();
            MySqlConnection myCon11 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));

            try
            {
                myCon11.Open();
                DataTable dt_his_revenue = new DataTable();

                MySqlCommand cmd = new MySqlCommand("Select * from type_license", myCon11);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds, "type_license");
                dt_his_revenue = ds.Tables[0];


                for (int i = 0; i < dt_his_revenue.Rows.Count; i++)
                {
                    LicenseModel objjj = new LicenseModel();

                    objjj.Type = dt_his_revenue.Rows[i]["Type"].ToString();
                    ltr_list.Add(objjj);

                }


                // The connection opened before Fill is closed only on the success path.
                myCon11.Close();
            }
            catch (Exception ex)
            {

            }
            return ltr_list;

        }


        /// <summary>
        /// Lists the distinct department names in his_appointment_list. Unlike Get_Department_Info,
        /// the names are neither sorted nor trimmed.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Department_Info_for_CallCenter")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info_for_CallCenter()
        {
            List<QMSModel> Det_list = new List<QMSModel>();
            MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            try
            {
                myCon2.Open();
                DataTable dt_his_revenue = new DataTable();


                // The AS alias lets the loop read the column as Department instead of the spaced
                // source name.
                MySqlCommand cmd3 = new MySqlCommand("SELECT DISTINCT `DEPARTMENT NAME` AS Department  FROM his_appointment_list", myCon2);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd3);

                DataSet ds = new DataSet();

                da.Fill(ds, "doctormapping_to_user");
                dt_his_revenue = ds.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt_his_revenue.Rows.Count; i++)
                {
                    QMSModel objjj = new QMSModel();
                    objjj.Department = dt_his_revenue.Rows[i]["Department"].ToString();



                    Det_list.Add(objjj);

                }





            }
            catch (Exception ex)
            {

            }
            return Det_list;
        }


        /// <summary>
        /// Lists the distinct department and consultant pairs in his_appointment_list for
        /// q.Department, mapping CONSULTANT NAME to DoctorName. Unlike Get_Particular_Doctor_Info,
        /// there is no date filter and no check for an empty doctor.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Particular_Doctor_Info_Call_Center")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Info_Call_Center(QMSModel q)
        {
            List<QMSModel> Det_list = new List<QMSModel>();
            MySqlConnection myCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            try
            {
                myCon2.Open();
                DataTable dt_his_revenue = new DataTable();

                MySqlCommand cmd3 = new MySqlCommand("SELECT DISTINCT `DEPARTMENT NAME`,`CONSULTANT NAME` FROM his_appointment_list where `DEPARTMENT NAME`=@Department", myCon2);
                // A null Department becomes an empty string and matches only rows with an empty
                // department name.
                cmd3.Parameters.AddWithValue("@Department", q.Department ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd3);

                DataSet ds = new DataSet();

                da.Fill(ds, "his_appointment_list");
                dt_his_revenue = ds.Tables[0];
                myCon2.Close();
                for (int i = 0; i < dt_his_revenue.Rows.Count; i++)
                {
                    QMSModel objjj = new QMSModel();
                    objjj.Department = dt_his_revenue.Rows[i]["DEPARTMENT NAME"].ToString();
                    objjj.DoctorName = dt_his_revenue.Rows[i]["CONSULTANT NAME"].ToString();


                    Det_list.Add(objjj);

                }





            }
            catch (Exception ex)
            {

            }
            return Det_list;
        }
    }
}
