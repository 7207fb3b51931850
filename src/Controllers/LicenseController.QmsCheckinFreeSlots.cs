/*
 * Serves web API endpoints over MySQL tables for an outpatient queue, a drug formulary list, and a
 * call-center copy of appointments and blocked slots. The queue endpoints work on today's rows of
 * his_revenue_daily_revenue_op_report. Each row's Time is recomputed from its appointment and bill
 * times, and TokenNo is renumbered in Time order. Status moves from '1' on check-in to '2' on
 * checkout, and a row can swap tokens with another. Each method builds its own connection and
 * catches any exception, returning its result object or list as it stands at that point. The two
 * insert endpoints empty their target table before loading the posted list.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Web;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Web.Http.Cors;
using System.Data;
using System.Data.OleDb;
using Newtonsoft.Json;
using System.DirectoryServices;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {

        #region QMS_NEW
        /// <summary>
        /// Rebuilds today's queue for one doctor and department in four passes. It sets each row's
        /// Time, renumbers TokenNo by Time, reads the rows back as the response, and then
        /// auto-checks-out long check-ins. Each pass rereads the table, so each one sees what the
        /// pass before it wrote.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_QMS_Original_New")]
        [ActionName("CurrentMonth")]
       public List<QMSModel> Get_Patient_Details_QMS_Original_New(QMSModel q)
        {
            // The list is only filled in the third pass. A failure in an earlier pass, such as an
            // unparsable APPOINTMENTTIME or BILL TIME, or a null q.Department reaching Trim,
            // returns an empty list.
            List<QMSModel> qdet = new List<QMSModel>();
            try
            {

            
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;password=YOUR_PASSWORD;database=qms"));
                // This read's ordering only decides the order of the updates below. Each update
                // touches a single row by id, so the resulting Time values do not depend on it.
                MySqlCommand cmd = new MySqlCommand("SELECT * from his_revenue_daily_revenue_op_report where DOCTOR=@DoctorName and Department=@Department and CURRENTDATE=(Select curdate()) order by `BILL TIME`,TokenNo, Time", con);
                cmd.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                cmd.Parameters.AddWithValue("@Department", q.Department.Trim());
                con.Open();
            MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
            DataTable dtt = new DataTable();
            DataTable dtk = new DataTable();
            DataSet dset = new DataSet();
            DataSet ds = new DataSet();
            // Fill is called with the connection already open, so the adapter leaves it open and
            // the explicit Close is needed before the per-row updates reopen it.
            adapter.Fill(dset, "patientdetails_qms");
            dtt = dset.Tables[0];
            con.Close();
            for (int i = 0; i < dtt.Rows.Count; i++)
            {
                    // q.id serves as a holder for the current row id, so the id the caller posted
                    // in q is overwritten.
                    q.id = dtt.Rows[i]["id"].ToString();
                    // A row with no appointment time takes its bill time as Time.
                    if (dtt.Rows[i]["APPOINTMENTTIME"].ToString() == "")
                    {
                        string qry = "Update his_revenue_daily_revenue_op_report Set Time=@Time WHERE id=@id";
                        cmd = new MySqlCommand(qry, con);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@Time", dtt.Rows[i]["BILL TIME"].ToString());
                        cmd.Parameters.AddWithValue("@id", q.id);
                        con.Open();
                        int res1 = cmd.ExecuteNonQuery();
                        q.ReturnStatus = 1;
                        con.Close();
                    }
                    // Together the two branches set Time to the later of APPOINTMENTTIME and BILL
                    // TIME. An appointment at 10:30 billed at 10:45 gets 10:45, and one at 11:00
                    // billed at 10:45 gets 11:00. Both values must parse with DateTime.Parse under
                    // the server culture, or the exception ends the whole method.
                    if (dtt.Rows[i]["APPOINTMENTTIME"].ToString() != "")
                        {
                            DateTime d1 = DateTime.Parse(dtt.Rows[i]["APPOINTMENTTIME"].ToString());

                       
                            DateTime d2 = DateTime.Parse(dtt.Rows[i]["BILL TIME"].ToString());
                            if (DateTime.Parse(dtt.Rows[i]["APPOINTMENTTIME"].ToString()) <= DateTime.Parse(dtt.Rows[i]["BILL TIME"].ToString()))
                            {
                            string qry = "Update his_revenue_daily_revenue_op_report Set Time=@Time WHERE id=@id";
                            cmd = new MySqlCommand(qry, con);
                            cmd.CommandType = CommandType.Text;
                            // Time is written as the row value's string form, not as the parsed
                            // DateTime.
                            cmd.Parameters.AddWithValue("@Time", dtt.Rows[i]["BILL TIME"].ToString());
                            cmd.Parameters.AddWithValue("@id", q.id);
                            con.Open();
                            int res1 = cmd.ExecuteNonQuery();
                            q.ReturnStatus = 1;
                            con.Close();
                        }
                        else
                        {
                            string qry = "Update his_revenue_daily_revenue_op_report Set Time=@Time WHERE id=@id";
                            cmd = new MySqlCommand(qry, con);
                            cmd.CommandType = CommandType.Text;
                            cmd.Parameters.AddWithValue("@Time", dtt.Rows[i]["APPOINTMENTTIME"].ToString());
                            cmd.Parameters.AddWithValue("@id", q.id);
                            con.Open();
                            int res1 = cmd.ExecuteNonQuery();
                            q.ReturnStatus = 1;
                            con.Close();
                        }
                    }
            }
                // The second pass rereads only after every Time update has been written, so the
                // ORDER BY Time sees the new values.
                con.Open();

                  cmd = new MySqlCommand("SELECT * FROM his_revenue_daily_revenue_op_report where DOCTOR=@DoctorName and Department=@Department and CURRENTDATE=(Select curdate()) order by Time", con);
                  cmd.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                  cmd.Parameters.AddWithValue("@Department", q.Department);
                  adapter = new MySqlDataAdapter(cmd);
                  adapter.Fill(ds, "patientdetails_qms");
                  dtk = ds.Tables[0];
                  con.Close();
                  // TokenNo becomes 1..n in Time order. Rows with Times 10:45, 10:15 and 11:00 get
                  // tokens 2, 1 and 3. Rows with equal Time have no fixed SQL order, so their
                  // tokens can trade places between calls. A token set by Update_Token_No_New is
                  // overwritten here the next time this endpoint runs.
                  for (int i = 0; i < dtk.Rows.Count; i++)
                  {
                    q.id = dtk.Rows[i]["id"].ToString();
                         string qry = "Update his_revenue_daily_revenue_op_report Set TokenNo='" + (i + 1) + "' WHERE id=@id";
                         cmd = new MySqlCommand(qry, con);
                         cmd.CommandType = CommandType.Text;
                         cmd.Parameters.AddWithValue("@id", q.id);
                         con.Open();
                         int res1 = cmd.ExecuteNonQuery();
                         q.ReturnStatus = 1;
                         con.Close();
                  }
            con.Close();

                  // The third pass reads the renumbered rows ordered by Time, then TokenNo. Each
                  // row becomes one response item.
                  cmd = new MySqlCommand("SELECT * from his_revenue_daily_revenue_op_report where DOCTOR=@DoctorName and Department=@Department and CURRENTDATE=(Select curdate()) order by Time,TokenNo", con);
                  cmd.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                  cmd.Parameters.AddWithValue("@Department", q.Department.Trim());
                  con.Open();
            adapter = new MySqlDataAdapter(cmd);
            dtt = new DataTable();
            dset = new DataSet();
            adapter.Fill(dset, "patientdetails_qms");
            dtt = dset.Tables[0];
            con.Close();
            for (int i = 0; i < dtt.Rows.Count; i++)
            {
                QMSModel qd = new QMSModel();
                // SNo is the 1-based position in this read's order, numbered independently of the
                // stored TokenNo.
                qd.SNo = i + 1;
                qd.id = dtt.Rows[i]["id"].ToString();
                // These column names, including their spaces, must match the table exactly, or the
                // indexer throws and an empty list is returned.
                qd.UHID = dtt.Rows[i]["UHID"].ToString();
                qd.PatientName = dtt.Rows[i]["PATIENT NAME"].ToString();
                qd.DoctorName = dtt.Rows[i]["DOCTOR"].ToString();
                qd.Department = dtt.Rows[i]["DEPARTMENT"].ToString();
                qd.Status = dtt.Rows[i]["STATUS"].ToString();
                qd.EncounterNo = dtt.Rows[i]["ENCOUNTER NO"].ToString();
                qd.AppointmentDateTime = dtt.Rows[i]["APPOINTMENTTIME"].ToString();
                qd.BILL_TIME = dtt.Rows[i]["BILL TIME"].ToString();
                qd.TokenNo = dtt.Rows[i]["TOKENNO"].ToString();                                                
                qdet.Add(qd);
            }
                // The response list is complete at this point, so any Status it holds predates the
                // auto-checkout that follows in this same call.
                con.Close();




                // Auto-checkout scans every row with Status '1', with no doctor, department or
                // date filter. Duration is in whole minutes since Checkin_Time, rounded. A
                // check-in 19 min 40 s ago gives 1180 / 60 = 19.67, which rounds to 20.
                cmd = new MySqlCommand("Select *,ROUND(time_to_sec((TIMEDIFF(NOW(), Checkin_Time))) / 60) as Duration from his_revenue_daily_revenue_op_report where Status='1'", con);
                con.Open();
                adapter = new MySqlDataAdapter(cmd);
                dset = new DataSet();
                adapter.Fill(dset, "patientdetails_qms");
                dtt = dset.Tables[0];
                con.Close();
                for (int i = 0; i < dtt.Rows.Count; i++)
                {
                    QMSModel qd = new QMSModel();
                    qd.EncounterNo = dtt.Rows[i]["ENCOUNTER NO"].ToString();
                    // A null Checkin_Time makes Duration DBNull, and Convert.ToInt32 then throws.
                    // The catch stops the remaining checkouts but still returns the list already
                    // built.
                    qd.Duration = Convert.ToInt32(dtt.Rows[i]["Duration"]);
                    // At 20 minutes or more the row moves to Status '2', marked 'Auto Checkout'.
                    // The update matches on ENCOUNTER NO, so every row sharing that encounter
                    // number is checked out together.
                    if (qd.Duration >= 20)
                    {
                        string qry = "Update his_revenue_daily_revenue_op_report Set Status='2',Checkout_By='Auto Checkout',Checkout_Time=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo";
                        cmd = new MySqlCommand(qry, con);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@EncounterNo", qd.EncounterNo);
                        con.Open();
                        int res1 = cmd.ExecuteNonQuery();
                        q.ReturnStatus = 1;
                        con.Close();
                    }
                }
                con.Close();
            }
            catch (Exception)
            {

            }
            return qdet;
        }

        /// <summary>
        /// Checks a patient in. The first update checks out all of this doctor's rows still at
        /// Status '1' today, recording q.UserName. The second marks q.EncounterNo's rows as Status
        /// '1' with the check-in user and time. The order matters: reversed, the first update would
        /// immediately check out the patient just checked in. ReturnStatus becomes 1 even when no
        /// rows match.
        /// </summary>
        [HttpPost]
        [Route("api/License/CheckinProcess_New")]
        [ActionName("CurrentMonth")]
        public QMSModel CheckinProcess_New(QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                string qry = "Update his_revenue_daily_revenue_op_report Set Status='2',Checkout_By=@UserName,Checkout_Time=(Select current_timestamp()) where DOCTOR=@DoctorName and Status='1' and `CURRENTDATE`=(Select curdate())";
                MySqlCommand cmd = new MySqlCommand(qry, con);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@UserName", q.UserName);
                cmd.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                con.Open();
                // CommandTimeout is in seconds, so 86400 lets each update run for up to 24 hours.
                cmd.CommandTimeout = 86400;
                int res1 = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                con.Close();
                // This update has no date or doctor filter, so every row carrying this encounter
                // number is marked checked in.
                qry = "Update his_revenue_daily_revenue_op_report Set Status='1',Checkin_By=@UserName,Checkin_Time=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo";
                cmd = new MySqlCommand(qry, con);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@UserName", q.UserName);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.CommandTimeout = 86400;
                con.Open();
                res1 = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception)
            {
            }
            return q;
        }

        /// <summary>
        /// Swaps tokens between the caller's row q.id and whichever row today holds q.NewTokenNo
        /// for the same doctor, across any department. Row id 5 holding token 3 asks for 7, which
        /// row id 9 holds. Row 9 then gets q.TokenNo, 3, and row 5 gets 7. The caller must send
        /// q.TokenNo as q.id's current token, because it is not read from the table.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Token_No_New")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Token_No_New(QMSModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                // COUNT(*) returns 0 when no row of this doctor holds the token today, which leads
                // to ReturnStatus -1 below.
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from his_revenue_daily_revenue_op_report where DOCTOR=@DoctorName and TokenNo=@NewTokenNo and CURRENTDATE=(Select curdate())", con);
                cmd.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                cmd.Parameters.AddWithValue("@NewTokenNo", q.NewTokenNo);
                con.Open();
                object result = cmd.ExecuteScalar();
                if (result == null) result = 0;
                int abc = Convert.ToInt32(result.ToString());
                con.Close();
                // When no row holds NewTokenNo, nothing is written and ReturnStatus is -1.
                // Otherwise both rows are updated and ReturnStatus is 1.
                if (abc >= 1)
                {
                    cmd = new MySqlCommand("Select id from his_revenue_daily_revenue_op_report where TokenNo=@NewTokenNo and  DOCTOR=@DoctorName and CURRENTDATE=(Select curdate())", con);
                    cmd.Parameters.AddWithValue("@NewTokenNo", q.NewTokenNo);
                    cmd.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                    con.Open();
                    MySqlDataReader dr = cmd.ExecuteReader();
                    // If several rows hold the token, q.newid ends with the id read last, and only
                    // that row receives q.TokenNo.
                    while (dr.Read())
                    {
                        q.newid = dr["id"].ToString();
                    }
                    con.Close();

                    // The holder is updated first, using the id found above. The caller's row is
                    // updated second, so the two writes are separate statements with no
                    // transaction between them.
                    string qry = "Update his_revenue_daily_revenue_op_report Set TokenNo=@TokenNo where id=@id";
                    cmd = new MySqlCommand(qry, con);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@TokenNo", q.TokenNo);
                    cmd.Parameters.AddWithValue("@id", q.newid);
                    con.Open();
                    int res1 = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();

                    qry = "Update his_revenue_daily_revenue_op_report Set TokenNo=@TokenNo where id=@id";
                    cmd = new MySqlCommand(qry, con);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@TokenNo", q.NewTokenNo);
                    cmd.Parameters.AddWithValue("@id", q.id);
                    con.Open();
                    res1 = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();
                }             
                else
                    q.ReturnStatus = -1;
            }
            catch (Exception)
            {
            }
            return q;
        }

        /// <summary>
        /// Runs the Time and TokenNo recomputation of Get_Patient_Details_QMS_Original_New for
        /// every doctor and department pair with a non-empty DOCTOR today. It skips the response
        /// rows and the auto-checkout step.
        /// </summary>
        [HttpGet]
        [Route("api/License/Update_Token_No_New_Method")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Update_Token_No_New_Method()
        {
            List<QMSModel> qdet = new List<QMSModel>();
            // A single qd is reused across all pairs. DoctorName, Department and id are
            // overwritten on each iteration.
            QMSModel qd = new QMSModel();
            try
            {

                 MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));

                // The connection is closed here, so Fill opens it for the read and closes it
                // again, following the standard DbDataAdapter behaviour. The Close below therefore
                // has no effect.
                MySqlCommand cmd = new MySqlCommand("SELECT DOCTOR, DEPARTMENT FROM qms.his_revenue_daily_revenue_op_report where CURRENTDATE=(Select curdate()) and DOCTOR!=''  GROUP BY DOCTOR, DEPARTMENT ORDER BY DOCTOR", con);
                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                DataTable dtt = new DataTable();
                DataSet dset = new DataSet();
                adapter.Fill(dset, "patientdetails_qms");
                dtt = dset.Tables[0];
                con.Close();
                // An exception in any pair, such as an unparsable time, skips every pair after it.
                // Pairs already processed keep their updates.
                for (int i = 0; i < dtt.Rows.Count; i++)
                {
                    
                    qd.DoctorName= dtt.Rows[i]["DOCTOR"].ToString();
                    qd.Department = dtt.Rows[i]["DEPARTMENT"].ToString();
                    cmd = new MySqlCommand("SELECT * from his_revenue_daily_revenue_op_report where DOCTOR=@DoctorName and Department=@Department and CURRENTDATE=(Select curdate()) order by `BILL TIME`,TokenNo, Time", con);
                    cmd.Parameters.AddWithValue("@DoctorName", qd.DoctorName);
                    cmd.Parameters.AddWithValue("@Department", qd.Department.Trim());
                    con.Open();
                    MySqlDataAdapter adapter1 = new MySqlDataAdapter(cmd);
                    DataTable dtt1 = new DataTable();
                    DataTable dtk = new DataTable();
                    // Fresh DataSets are created for each pair. Filling a reused set would append
                    // rows, so Tables[0] would mix doctors.
                    DataSet dset1 = new DataSet();
                    DataSet ds = new DataSet();
                    adapter1.Fill(dset1, "patientdetails_qms");
                    dtt1 = dset1.Tables[0];
                    con.Close();
                    // The same Time rule applies as in the single-doctor endpoint: bill time when
                    // there is no appointment, otherwise the later of appointment and bill time.
                    for (int j = 0; j < dtt1.Rows.Count; j++)
                    {
                        qd.id = dtt1.Rows[j]["id"].ToString();
                        if (dtt1.Rows[j]["APPOINTMENTTIME"].ToString() == "")
                        {
                            string qry = "Update his_revenue_daily_revenue_op_report Set Time=@Time WHERE id=@id";
                            cmd = new MySqlCommand(qry, con);
                            cmd.CommandType = CommandType.Text;
                            cmd.Parameters.AddWithValue("@Time", dtt1.Rows[j]["BILL TIME"].ToString());
                            cmd.Parameters.AddWithValue("@id", qd.id);
                            con.Open();
                            int res1 = cmd.ExecuteNonQuery();
                            qd.ReturnStatus = 1;
                            con.Close();
                        }
                        if (dtt1.Rows[j]["APPOINTMENTTIME"].ToString() != "")
                        {
                            DateTime d1 = DateTime.Parse(dtt1.Rows[j]["APPOINTMENTTIME"].ToString());
                            DateTime d2 = DateTime.Parse(dtt1.Rows[j]["BILL TIME"].ToString());
                            if (DateTime.Parse(dtt1.Rows[j]["APPOINTMENTTIME"].ToString()) <= DateTime.Parse(dtt1.Rows[j]["BILL TIME"].ToString()))
                            {
                                string qry = "Update his_revenue_daily_revenue_op_report Set Time=@Time WHERE id=@id";
                                cmd = new MySqlCommand(qry, con);
                                cmd.CommandType = CommandType.Text;
                                cmd.Parameters.AddWithValue("@Time", dtt1.Rows[j]["BILL TIME"].ToString());
                                cmd.Parameters.AddWithValue("@id", qd.id);
                                con.Open();
                                int res1 = cmd.ExecuteNonQuery();
                                qd.ReturnStatus = 1;
                                con.Close();
                            }
                            else
                            {
                                string qry = "Update his_revenue_daily_revenue_op_report Set Time=@Time WHERE id=@id";
                                cmd = new MySqlCommand(qry, con);
                                cmd.CommandType = CommandType.Text;
                                cmd.Parameters.AddWithValue("@Time", dtt1.Rows[j]["APPOINTMENTTIME"].ToString());
                                cmd.Parameters.AddWithValue("@id", qd.id);
                                con.Open();
                                int res1 = cmd.ExecuteNonQuery();
                                qd.ReturnStatus = 1;
                                con.Close();
                            }
                        }
                    }
                    con.Open();

                    cmd = new MySqlCommand("SELECT * FROM his_revenue_daily_revenue_op_report where DOCTOR=@DoctorName and Department=@Department and CURRENTDATE=(Select curdate()) order by Time", con);
                    cmd.Parameters.AddWithValue("@DoctorName", qd.DoctorName);
                    cmd.Parameters.AddWithValue("@Department", qd.Department);
                    adapter1 = new MySqlDataAdapter(cmd);
                    adapter1.Fill(ds, "patientdetails_qms");
                    dtk = ds.Tables[0];
                    con.Close();
                    // Tokens restart at 1 for each doctor and department pair, in the new Time
                    // order.
                    for (int j = 0; j < dtk.Rows.Count; j++)
                    {
                        qd.id = dtk.Rows[j]["id"].ToString();
                        string qry = "Update his_revenue_daily_revenue_op_report Set TokenNo='" + (j + 1) + "' WHERE id=@id";
                        cmd = new MySqlCommand(qry, con);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@id", qd.id);
                        con.Open();
                        int res1 = cmd.ExecuteNonQuery();
                        qd.ReturnStatus = 1;
                        con.Close();
                    }

                }

            }
            catch (Exception)
            {

            }
            return qdet;
        }

        /// <summary>
        /// Returns the distinct non-empty THERAPEUTIC CLASS values of his_db.drug_fomulary. Each
        /// value becomes a QMSModel with only THERAPEUTICCLASS set. On failure the list comes back
        /// empty.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Drug_Formulary_THERAPEUTIC_CLASS")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Drug_Formulary_THERAPEUTIC_CLASS()
        {
            List<QMSModel> qdet = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                con.Open();

                DataTable dt = new DataTable();

                MySqlCommand cmd;
                MySqlDataAdapter adapter;
                DataSet ds = new DataSet();
                cmd = new MySqlCommand("SELECT `THERAPEUTIC CLASS` FROM his_db.drug_fomulary where `THERAPEUTIC CLASS`!='' group by `THERAPEUTIC CLASS`", con);
                adapter = new MySqlDataAdapter(cmd);
                adapter.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel qd = new QMSModel();
                    qd.THERAPEUTICCLASS = dt.Rows[i]["THERAPEUTIC CLASS"].ToString();                  
                    qdet.Add(qd);
                }
            }
            catch (Exception)
            {

            }
            return qdet;
        }

        /// <summary>
        /// Lists formulary rows. A non-empty q.THERAPEUTICCLASS filters to that class, and an empty
        /// string returns the whole table.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Drug_Formulary_Filter")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Drug_Formulary_Filter(QMSModel q)
        {
            List<QMSModel> qdet = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                DataTable dt = new DataTable();

                MySqlCommand cmd;
                MySqlDataAdapter adapter;
                DataSet ds = new DataSet();
                // A null THERAPEUTICCLASS takes this branch, because null is not equal to the
                // empty string.
                if (q.THERAPEUTICCLASS != "")
                {
                    con.Open();
                    cmd = new MySqlCommand("SELECT * FROM his_db.drug_fomulary where `THERAPEUTIC CLASS`=@TherapeuticClass", con);
                    cmd.Parameters.AddWithValue("@TherapeuticClass", q.THERAPEUTICCLASS);
                    adapter = new MySqlDataAdapter(cmd);
                    adapter.Fill(ds, "drug_fomulary");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if (q.THERAPEUTICCLASS=="")
                {
                    con.Open();
                    cmd = new MySqlCommand("SELECT * FROM his_db.drug_fomulary", con);
                    adapter = new MySqlDataAdapter(cmd);
                    adapter.Fill(ds, "drug_fomulary");
                    dt = ds.Tables[0];
                    con.Close();
                }
                // If neither branch filled dt, it stays an empty table and the list is empty.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel qd = new QMSModel();
                    qd.CATEGORY = dt.Rows[i]["CATEGORY"].ToString();
                    qd.BRANDNAME = dt.Rows[i]["BRAND NAME"].ToString();
                    qd.GENERICNAME = dt.Rows[i]["GENERIC NAME"].ToString();
                    qd.STRENGTH = dt.Rows[i]["STRENGTH"].ToString();
                    qd.MANUFACTURER = dt.Rows[i]["MANUFACTURER"].ToString();
                    qd.THERAPEUTICCLASS = dt.Rows[i]["THERAPEUTIC CLASS"].ToString();
                    qdet.Add(qd);
                }
            }
            catch (Exception)
            {

            }
            return qdet;
        }
        #endregion

        #region Call_Center_for_Doctors_Appointment
        /// <summary>
        /// Replaces the whole call-center appointment table with the posted list. The table is
        /// truncated first, so an empty list leaves it empty. A failure on one item leaves only the
        /// items before it. TRUNCATE commits on its own in MySQL, and no transaction wraps the
        /// inserts.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Appointment_Details_Free_Slot")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Appointment_Details_Free_Slot(List<QMSModel> que)
        {
            QMSModel qd = new QMSModel();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                string qry = "Truncate Table his_appointment_list_call_center_for_doctors_appointment";
                MySqlCommand cmd = new MySqlCommand(qry, con);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int res1 = cmd.ExecuteNonQuery();
                con.Close();
                foreach (QMSModel q in que)
                {
                   
                    // APP_DATE_DUMMY is parsed under the server culture and rewritten as
                    // yyyy-MM-dd before binding. An unparsable value throws and ends the load at
                    // that item.
                    DateTime d1 = DateTime.Parse(q.APP_DATE_DUMMY);
                    q.APP_DATE_DUMMY = d1.ToString("yyyy-MM-dd");
                    qry = "insert into his_appointment_list_call_center_for_doctors_appointment(`AGE`,`APP DATE`,`APPIONTMENT STATUS`,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,`PATIENT NAME`,`SEX`,`SLOT TIME`,`UHID`) values("
                            + "@Age,@AppDate,@AppointmentStatus,@ConsultantName,@DepartmentName,@MobileNo,@PatientName,@Sex,@SlotTime,@UHID)";
                    cmd = new MySqlCommand(qry, con);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@Age", q.Age);
                    cmd.Parameters.AddWithValue("@AppDate", q.APP_DATE_DUMMY);
                    cmd.Parameters.AddWithValue("@AppointmentStatus", q.APPIONTMENT_STATUS_DUMMY);
                    cmd.Parameters.AddWithValue("@ConsultantName", q.CONSULTANT_NAME_DUMMY);
                    cmd.Parameters.AddWithValue("@DepartmentName", q.DEPARTMENT_NAME_DUMMY);
                    cmd.Parameters.AddWithValue("@MobileNo", q.MOBILE_NO_DUMMY);
                    cmd.Parameters.AddWithValue("@PatientName", q.PATIENT_NAME_DUMMY);
                    cmd.Parameters.AddWithValue("@Sex", q.SEX);
                    cmd.Parameters.AddWithValue("@SlotTime", q.SLOT_TIME_DUMMY);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);
                    con.Open();
                    int res = cmd.ExecuteNonQuery();
                    // ReturnStatus is set on each posted item, not on qd. The returned qd is a new
                    // QMSModel with default values.
                    q.ReturnStatus = 1;
                    con.Close();
                }
            }
            catch (Exception)
            {

            }
            return qd;
        }

        /// <summary>
        /// Truncates blocked_slots and inserts each posted item, with the same partial-load
        /// behaviour on failure as the appointment loader. APP_DATE_DUMMY is bound as posted,
        /// without the date reformatting done there.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Blocked_Slots")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Blocked_Slots(List<QMSModel> que)
        {
            QMSModel qd = new QMSModel();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                string qry = "Truncate Table blocked_slots";
                MySqlCommand cmd = new MySqlCommand(qry, con);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int res1 = cmd.ExecuteNonQuery();
                con.Close();
                foreach (QMSModel q in que)
                {
                    // The ten parameters bind positionally to the ten listed columns. @Age fills
                    // DOCTOR ID, and so on through @UHID into BLOCKING STATUS, so the posted
                    // fields must carry the blocking data in that order.
                    qry = "insert into blocked_slots(`DOCTOR ID`,`DOCTOR`,`DEPARTMENT NR`,`DEPARTMENT`,`BLOCKING STARTDATE`,`BLOCKING ENDDATE`,`BLOCKING STARTTIME`,`BLOCKING ENDTIME`,`REASON OF BLOCKING`,`BLOCKING STATUS`) values("
                            + "@Age,@AppDate,@AppointmentStatus,@ConsultantName,@DepartmentName,@MobileNo,@PatientName,@Sex,@SlotTime,@UHID)";
                    cmd = new MySqlCommand(qry, con);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@Age", q.Age);
                    cmd.Parameters.AddWithValue("@AppDate", q.APP_DATE_DUMMY);
                    cmd.Parameters.AddWithValue("@AppointmentStatus", q.APPIONTMENT_STATUS_DUMMY);
                    cmd.Parameters.AddWithValue("@ConsultantName", q.CONSULTANT_NAME_DUMMY);
                    cmd.Parameters.AddWithValue("@DepartmentName", q.DEPARTMENT_NAME_DUMMY);
                    cmd.Parameters.AddWithValue("@MobileNo", q.MOBILE_NO_DUMMY);
                    cmd.Parameters.AddWithValue("@PatientName", q.PATIENT_NAME_DUMMY);
                    cmd.Parameters.AddWithValue("@Sex", q.SEX);
                    cmd.Parameters.AddWithValue("@SlotTime", q.SLOT_TIME_DUMMY);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);
                    con.Open();
                    int res = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();
                }
            }
            catch (Exception)
            {

            }
            return qd;
        }



        /// <summary>
        /// Returns one QMSModel per distinct Department in doctor_list_for_free_slot, with only
        /// Department set.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Department_Info_for_Free_Slot")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info_for_Free_Slot(QMSModel q)
        {
            List<QMSModel> qdet = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                con.Open();

                DataTable dt = new DataTable();

                MySqlCommand cmd;
                MySqlDataAdapter adapter;
                DataSet ds = new DataSet();
                // Grouping happens before the Trim below. Two values that differ only in
                // surrounding spaces therefore come back as separate items with the same trimmed
                // text.
                cmd = new MySqlCommand("SELECT Department FROM his_db.doctor_list_for_free_slot  group by Department order by Department", con);
                adapter = new MySqlDataAdapter(cmd);
                adapter.Fill(ds, "doctor_list_for_free_slot");
                dt = ds.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel qd = new QMSModel();
                    qd.Department = dt.Rows[i]["Department"].ToString().Trim();
                    qdet.Add(qd);
                }
            }
            catch (Exception)
            {

            }
            return qdet;
        }

        #endregion
    }
}
