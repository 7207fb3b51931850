/*
 * Records each stage of a doctor's leave requisition in the doctors_leave_requisition table, and
 * serves the doctor lookups, password change and login that the leave form relies on, plus one
 * appointment list read from a separate qms database. Most endpoints come in pairs: the plain
 * route uses one MySQL host with a password in its connection string and allows any CORS origin,
 * while the matching _72_Server route repeats the steps against a second host with no CORS
 * attribute. A requisition moves through OP and IP acknowledgement, then DMS approval, which sets
 * Status to '1', then HR approval, which sets Status to '2' and emails the doctor. Each method
 * builds its own connection, and most of them discard any exception, so a caller sees only the
 * fields that were filled before the failure.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web;
using System.Net.Mail;
using System.Net.Http.Headers;
namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Marks both the OP and the IP acknowledgement of one requisition in a single UPDATE. Both
        /// columns take the statement's timestamp, so they get the same time. The second-host
        /// routes split this into separate OP and IP calls.
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/Update_OPIP_Acknowledgement")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_OPIP_Acknowledgement(QMSModel q)
        {
            // Any failure, whether connecting, running the SQL or a bad id, lands in the empty
            // catch below, so q comes back with ReturnStatus as the caller sent it.
            try
            {
                // Every primary-host route in this class passes this same connection string
                // through CommonClass.getconnection.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<db-password>"));
                // Both acknowledger columns are overwritten on every call, so a repeat call
                // replaces the earlier names and times rather than keeping the first ones.
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set OP_Acknowledged_By=@OP_Acknowledged_By, OP_Acknowledged_Time=(Select  current_timestamp()),IP_Acknowledged_By=@IP_Acknowledged_By, IP_Acknowledged_Time=(Select  current_timestamp()) where id=@id ", conn);
                cmd.Parameters.AddWithValue("@OP_Acknowledged_By", q.OP_Acknowledged_By);
                cmd.Parameters.AddWithValue("@IP_Acknowledged_By", q.IP_Acknowledged_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                // Check holds the affected-row count but nothing reads it. ReturnStatus becomes 1
                // whether the id matched a row or none.
                int Check = cmd.ExecuteNonQuery();

             
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch(Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Second-host OP acknowledgement. Only OP_Acknowledged_By and its time change, and the IP
        /// columns keep whatever they held.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_OP_Acknowledgement_72_Server")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_OP_Acknowledgement_72_Server(QMSModel q)
        {
            try
            {
                // Second-host connection string. Unlike the primary one, it carries no Password
                // entry.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set OP_Acknowledged_By=@OP_Acknowledged_By, OP_Acknowledged_Time=(Select  current_timestamp()) where id=@id ", conn);
                cmd.Parameters.AddWithValue("@OP_Acknowledged_By", q.OP_Acknowledged_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int Check = cmd.ExecuteNonQuery();


                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Records only the IP acknowledgement and leaves the OP columns untouched, so it can
        /// follow an OP-only acknowledgement without erasing it.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_IP_Acknowledgement")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_IP_Acknowledgement(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<db-password>"));
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set IP_Acknowledged_By=@IP_Acknowledged_By, IP_Acknowledged_Time=(Select  current_timestamp()) where id=@id ", conn);
                cmd.Parameters.AddWithValue("@IP_Acknowledged_By", q.IP_Acknowledged_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                // As in the other updates, ReturnStatus below is set without looking at how many
                // rows matched id.
                int Check = cmd.ExecuteNonQuery();

              
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Second-host twin of Update_IP_Acknowledgement. The SQL and parameters are identical, and
        /// only the connection string differs.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_IP_Acknowledgement_72_Server")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_IP_Acknowledgement_72_Server(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set IP_Acknowledged_By=@IP_Acknowledged_By, IP_Acknowledged_Time=(Select  current_timestamp()) where id=@id ", conn);
                cmd.Parameters.AddWithValue("@IP_Acknowledged_By", q.IP_Acknowledged_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int Check = cmd.ExecuteNonQuery();


                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// DMS approval step. It records who approved and when, and moves Status to '1', the value
        /// that HR approval later advances to '2'. Unlike its second-host twin, it sends no email.
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/Update_DMS_Approval_Status")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_DMS_Approval_Status(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<db-password>"));
                // Status is written as the literal '1' whatever its previous value, so running
                // this after HR approval would move a requisition from '2' back to '1'.
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set DMS_Acknowledged_By=@DMS_Acknowledged_By, DMS_Acknowledged_Time=(Select  current_timestamp()),Status='1' where id=@id ", conn);
                cmd.Parameters.AddWithValue("@DMS_Acknowledged_By", q.DMS_Acknowledged_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int Check = cmd.ExecuteNonQuery();

            
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return q;
        }


        /// <summary>
        /// Second-host DMS approval. It runs the same UPDATE, then sends a notification email to a
        /// fixed approver mailbox.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_DMS_Approval_Status_72_Server")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_DMS_Approval_Status_72_Server(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set DMS_Acknowledged_By=@DMS_Acknowledged_By, DMS_Acknowledged_Time=(Select  current_timestamp()),Status='1' where id=@id ", conn);
                cmd.Parameters.AddWithValue("@DMS_Acknowledged_By", q.DMS_Acknowledged_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int Check = cmd.ExecuteNonQuery();


                // ReturnStatus is set and the update committed before any mail work starts, so a
                // mail failure caught below still returns 1 with the row already changed.
                q.ReturnStatus = 1;
                conn.Close();

             
                String toEmail = "leave.approver@hospital.example";
                String fromEmail = "donotreply@hospital.example";

                // Sender and recipient are fixed strings and nothing from q goes into this
                // message, so every approval sends identical text.
                MailMessage newMail = new MailMessage(fromEmail, toEmail);
                string StrDoc = "Dear Doctor, <br/><br/>Doctor's Time Off / Academic Leave Requisition Approval is waiting. Kindly check the portal for more information.<br/><br/>";
                newMail.Subject = "Test Message - Time Off / Academic Leave Requisition Apprval Status";
                newMail.Body = StrDoc;
                newMail.IsBodyHtml = true;

                // UseDefaultCredentials must be set to false before Credentials is assigned,
                // because setting that property replaces Credentials. With that order, the
                // explicit sender account is the one that logs in over the SSL connection on port
                // 587.
                SmtpClient ss = CommonClass.getsmtpclient("smtp.office365.com", 587);
                NetworkCredential nss = new NetworkCredential("donotreply@hospital.example", "<smtp-password>");
                ss.EnableSsl = true;
                ss.UseDefaultCredentials = false;
                ss.Credentials = nss;
                // Send blocks until the server accepts the message or throws, and a throw is
                // swallowed by the catch below.
                ss.Send(newMail);
            }
            catch (Exception e)
            {

            }
            return q;
        }


        /// <summary>
        /// HR approval step. It records the acknowledger and sets Status to '2', then reads the
        /// requisition's Email_ID and mails the doctor that the leave is approved.
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/Update_HR_Approval_Status")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_HR_Approval_Status(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<db-password>"));
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set HR_Acknowledged_By=@HR_Acknowledged_By, HR_Acknowledged_Time=(Select  current_timestamp()),Status='2' where id=@id ", conn);
                cmd.Parameters.AddWithValue("@HR_Acknowledged_By", q.DMS_Acknowledged_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                // This reader is used only by the second command, after the UPDATE has finished.
                MySqlDataReader dr;
                int Check = cmd.ExecuteNonQuery();
           
                q.ReturnStatus = 1;
                // The same connection object is closed here and reopened for the lookup, with a
                // fresh command built on it.
                conn.Close();

                // The recipient comes from the stored requisition row, not from the request. The
                // loop keeps the last row's value, and if no row matches, q.Email_ID keeps
                // whatever the caller sent.
                cmd = new MySqlCommand("Select Email_ID from his_db.doctors_leave_requisition where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);
                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    q.Email_ID = dr["Email_ID"].ToString();
                }
                conn.Close();

                // If Email_ID is null or not a valid address, the MailMessage constructor throws.
                // No mail goes out, but the status update above is already committed and
                // ReturnStatus is already 1.
                String toEmail = q.Email_ID;
                String fromEmail = "donotreply@hospital.example";

                MailMessage newMail = new MailMessage(fromEmail, toEmail);
                // DoctorName is taken from the request body, not the database. For example,
                // DoctorName "X" yields a greeting of "Dear X, " followed by two HTML line breaks.
                string StrDoc = "Dear " + q.DoctorName + ", <br/><br/>Your Time Off / Academic Leave Requisition Approval is Completed. Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>HR Department.<br/><br/>";
                newMail.Subject = "Time Off / Academic Leave Requisition Apprval Status";
                newMail.Body = StrDoc;
                newMail.IsBodyHtml = true;

                SmtpClient ss = CommonClass.getsmtpclient("smtp.office365.com", 587);
                NetworkCredential nss = new NetworkCredential("donotreply@hospital.example", "<smtp-password>");
                ss.EnableSsl = true;
                ss.UseDefaultCredentials = false;
                ss.Credentials = nss;
                ss.Send(newMail);
            }
            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Second-host twin of Update_HR_Approval_Status. It runs the same update, Email_ID lookup
        /// and doctor notification in the same order.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_HR_Approval_Status_72_Server")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_HR_Approval_Status_72_Server(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set HR_Acknowledged_By=@HR_Acknowledged_By, HR_Acknowledged_Time=(Select  current_timestamp()),Status='2' where id=@id ", conn);
                cmd.Parameters.AddWithValue("@HR_Acknowledged_By", q.DMS_Acknowledged_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                MySqlDataReader dr;
                int Check = cmd.ExecuteNonQuery();

                q.ReturnStatus = 1;
                conn.Close();

                // Looks up the recipient on the second host the same way: the last matching row
                // wins, and with no match the posted Email_ID stays in place.
                cmd = new MySqlCommand("Select Email_ID from his_db.doctors_leave_requisition where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);
                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    q.Email_ID = dr["Email_ID"].ToString();
                }
                conn.Close();

                String toEmail = q.Email_ID;
                String fromEmail = "donotreply@hospital.example";

                MailMessage newMail = new MailMessage(fromEmail, toEmail);
                string StrDoc = "Dear " + q.DoctorName + ", <br/><br/>Your Time Off / Academic Leave Requisition Approval is Completed. Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>HR Department.<br/><br/>";
                newMail.Subject = "Time Off / Academic Leave Requisition Apprval Status";
                newMail.Body = StrDoc;
                newMail.IsBodyHtml = true;

                SmtpClient ss = CommonClass.getsmtpclient("smtp.office365.com", 587);
                NetworkCredential nss = new NetworkCredential("donotreply@hospital.example", "<smtp-password>");
                ss.EnableSsl = true;
                ss.UseDefaultCredentials = false;
                ss.Credentials = nss;
                ss.Send(newMail);
            }
            catch (Exception e)
            {

            }
            return q;
        }


        /// <summary>
        /// Overwrites the stored Password for the given username with newpassword. The current
        /// password is not checked here, and the success message is set even when no user row
        /// matches.
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/ChangePasswordDetails_for_Doctors_Leave_Form")]
        [ActionName("CurrentMonth")]
        public TicketModel ChangePasswordDetails_for_Doctors_Leave_Form(TicketModel lic)
        {
            try
            {

                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<db-password>"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_doctor_leave_request set Password=@Password where username=@username", conn);
                cmd.Parameters.AddWithValue("@Password", lic.newpassword);
                cmd.Parameters.AddWithValue("@username", lic.UserName);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int check = cmd.ExecuteNonQuery();


                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return lic;
        }


        /// <summary>
        /// Second-host twin of the password change, with the same SQL and the same unconditional
        /// success message.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_Doctors_Leave_Form_72_Server")]
        [ActionName("CurrentMonth")]
        public TicketModel ChangePasswordDetails_for_Doctors_Leave_Form_72_Server(TicketModel lic)
        {
            try
            {

                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_doctor_leave_request set Password=@Password where username=@username", conn);
                cmd.Parameters.AddWithValue("@Password", lic.newpassword);
                cmd.Parameters.AddWithValue("@username", lic.UserName);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int check = cmd.ExecuteNonQuery();


                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return lic;
        }


        /// <summary>
        /// Lists every row of userdetails_doctor_leave_request as a pick-list entry, numbered from
        /// 1 in the order the query returns them. There is no ORDER BY, so that order is up to the
        /// database.
        /// </summary>
        [HttpGet]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/Get_Doctor_Master_Details_for_Leave_Form")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Master_Details_for_Leave_Form()
        {
            List<QMSModel> list = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<db-password>"));
            try
            {
                conn.Open();
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT empname,empno,MobileNo FROM  userdetails_doctor_leave_request", conn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "doctor masters");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    // SNo is 1-based: the first row gets 1 and the tenth gets 10.
                    lic.SNo = i + 1;
                    lic.DoctorName = dt1.Rows[i]["empname"].ToString();
                    lic.MGMID = dt1.Rows[i]["empno"].ToString();
                    lic.MobileNo = dt1.Rows[i]["MobileNo"].ToString();
                    // The display label is empno, a spaced hyphen, then empname. For example,
                    // empno "1234" with empname "X" gives "1234 - X".
                    lic.DoctorName_With_MGMID = dt1.Rows[i]["empno"].ToString() + " - " + dt1.Rows[i]["empname"].ToString();

                    list.Add(lic);
                }
                conn.Close();
            }
            catch (Exception e)
            {
            }
            // On any failure the list comes back empty or partly filled, and the caller cannot
            // tell an error from a table with no rows.
            return list;
        }

        /// <summary>
        /// Second-host variant that reads a different table, doctor_master, with different column
        /// names. It fills the same QMSModel fields, so callers get the same shape from either
        /// route.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Doctor_Master_Details_for_Leave_Form_72_Server")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Master_Details_for_Leave_Form_72_Server()
        {
            List<QMSModel> list = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
            try
            {
                conn.Open();
                DataTable dt1 = new DataTable();
                // Only active rows for location_id '90' with a non-empty MGMID qualify. GROUP BY
                // MGMID collapses duplicates, so each MGMID appears once.
                MySqlCommand cmd = new MySqlCommand("SELECT Name,MGMID,Mobile FROM  doctor_master WHERE `Active/Inactive`='active' AND location_id='90' AND MGMID!='' GROUP BY MGMID", conn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "doctor masters");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    lic.SNo = i + 1;
                    lic.DoctorName = dt1.Rows[i]["Name"].ToString();
                    lic.MGMID = dt1.Rows[i]["MGMID"].ToString();
                    lic.MobileNo = dt1.Rows[i]["Mobile"].ToString();
                    lic.DoctorName_With_MGMID = dt1.Rows[i]["MGMID"].ToString() + " - " + dt1.Rows[i]["Name"].ToString();

                    list.Add(lic);
                }
                conn.Close();
            }
            catch (Exception e)
            {
            }
            return list;
        }

        /// <summary>
        /// Looks up the leave-form user whose empno equals the posted MGMID. A list is returned
        /// because nothing here forces empno to be unique, and it is empty when nothing matches.
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/Get_Doctor_Mobile_No")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Mobile_No(TicketModel q)
        {
            List<QMSModel> list = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<db-password>"));
            try
            {
                conn.Open();
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT empname,MobileNo,empno FROM  userdetails_doctor_leave_request where empno=@empno", conn);
                cmd.Parameters.AddWithValue("@empno", q.MGMID);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "doctor masters");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    lic.SNo = i + 1;
                    lic.DoctorName = dt1.Rows[i]["empname"].ToString();
                    lic.MobileNo = dt1.Rows[i]["MobileNo"].ToString();
                    lic.MGMID = dt1.Rows[i]["empno"].ToString();
                    lic.DoctorName_With_MGMID = dt1.Rows[i]["empno"].ToString()+" - "+ dt1.Rows[i]["empname"].ToString();
                    list.Add(lic);
                }
                conn.Close();
            }
            catch (Exception e)
            {
            }
            return list;
        }

        [HttpPost]
        [Route("api/License/Get_Doctor_Mobile_No_72_Server")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Mobile_No_72_Server(TicketModel q)
        {
            List<QMSModel> list = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
            try
            {
                conn.Open();
                DataTable dt1 = new DataTable();
                // Uses the same active, location and non-empty filters as the master list, but
                // without GROUP BY, so a doctor stored more than once comes back as several
                // entries.
                MySqlCommand cmd = new MySqlCommand("SELECT Name,Mobile,MGMID FROM  doctor_master WHERE `Active/Inactive`='active' AND location_id='90' AND MGMID!='' and MGMID=@MGMID", conn);
                cmd.Parameters.AddWithValue("@MGMID", q.MGMID);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "doctor masters");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    lic.SNo = i + 1;
                    lic.DoctorName = dt1.Rows[i]["Name"].ToString();
                    lic.MobileNo = dt1.Rows[i]["Mobile"].ToString();
                    lic.DoctorName_With_MGMID = dt1.Rows[i]["MGMID"].ToString() + " - " + dt1.Rows[i]["Name"].ToString();
                    list.Add(lic);
                }
                conn.Close();
            }
            catch (Exception e)
            {
            }
            return list;
        }

        /// <summary>
        /// Authenticates a leave-form user in two steps. First it counts unblocked rows matching
        /// username and password, and only when that count is exactly 1 does it read the profile
        /// fields into job.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheckfor_Leave_requisition_72_Server")]
        [ActionName("CurrentMonth")]
        public QMSModel LoginCheckfor_Leave_requisition_72_Server(QMSModel job)
        {
            MySqlDataReader dr;
     
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            MySqlCommand cmd = new MySqlCommand();
       
            // Blocked='0' keeps blocked accounts out of the count, so a blocked user with the
            // right password still gets "Invalid Login".
            cmd = new MySqlCommand("Select Count(*) from userdetails_doctor_leave_request where Username=@Username and Password=@Password and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@Username", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;
            // Opening the connection and running the count happen outside the try, so a failure
            // here propagates to the caller instead of returning job.
            conn.Open();
            object Count = cmd.ExecuteScalar();
            // A missing scalar is treated as 0, so the check below routes it to the Invalid Login
            // branch.
            if (Count == null)
                Count = 0;
            conn.Close();
            try
            {
                int val = Convert.ToInt32(Count.ToString());
                // Exactly one match is required: 0 rows, or 2 rows for the same credentials, both
                // fall to the Invalid Login branch.
                if (val == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile read matches on username alone, because the password was already
                    // checked by the count.
                    cmd = new MySqlCommand("Select * from userdetails_doctor_leave_request where username=@username", conn);
                    cmd.Parameters.AddWithValue("@username", job.UserName);
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    // If several rows share the username, the loop keeps overwriting job, so the
                    // last row read wins.
                    while (dr.Read())
                    {

                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["Department"].ToString();
                        // This table's column is Mail_ID, while the requisition table uses
                        // Email_ID, and both land in job.Email_ID.
                        job.Email_ID = dr["Mail_ID"].ToString();
                        job.AdminPriority = dr["adminpriority"].ToString();
                        job.Head_EmpNo = dr["Head_EmpNo"].ToString();
                    }

                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }

            }

            catch (SqlException e)
            {

            }
            return job;

        }

        /// <summary>
        /// Returns tomorrow's appointments that are not cancelled and still have WhatsApp_Status 0,
        /// read from the qms database on a third host rather than his_db.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_List_for_Whatsapp_Appointment_SMS")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_List_for_Whatsapp_Appointment_SMS(QMSModel q)
        {
            List<QMSModel> list = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            try
            {
                conn.Open();
                DataTable dt1 = new DataTable();
                // DATE_SUB with INTERVAL -1 DAY subtracts minus one day, which adds one, so only
                // rows whose APP DATE equals tomorrow qualify. Nothing here changes
                // WhatsApp_Status, so the same rows return on every call until something else
                // updates that column.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.his_appointment_list_for_varam_sms where `APP DATE`=(SELECT DATE_SUB(CURDATE(), INTERVAL -1 DAY)) AND `APPIONTMENT STATUS`!='CANCELLED' and WhatsApp_Status=0", conn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "his_appointment_list_for_varam_sms");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    lic.SNo = i + 1;
                    // The row id is converted to text and stored in lic.id.
                    lic.id = dt1.Rows[i]["id"].ToString();
                    lic.PatientName = dt1.Rows[i]["PATIENT NAME"].ToString();
                    lic.DoctorName =dt1.Rows[i]["CONSULTANT NAME"].ToString();
                    // AppointmentDate joins APP DATE1, not the APP DATE column used in the filter,
                    // with SLOT TIME and a single space. For example, APP DATE1 "D" and SLOT TIME
                    // "10:30" give "D 10:30".
                    lic.AppointmentDate = dt1.Rows[i]["APP DATE1"].ToString()+" "+ dt1.Rows[i]["SLOT TIME"].ToString();
                    lic.MobileNo = dt1.Rows[i]["MOBILE NO"].ToString();
                    list.Add(lic);
                }
                conn.Close();
            }
            catch (Exception e)
            {
            }
            // On failure the list is returned empty or partly filled, like the other list
            // endpoints.
            return list;
        }
    }
}
