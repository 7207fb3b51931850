/*
 * Serves Web API actions that read and update MySQL tables for same-day outpatient appointments,
 * overseas registrations, transplant-unit admissions, interpreters, the drug formulary, and
 * ward-info users and nurse rosters. Each action builds its own MySqlConnection from
 * CommonClass.getconnection and runs one SQL statement, or one statement plus a lookup per row. It
 * copies the result columns as strings into QMSModel, LicenseModel or RotaModel objects. "Today"
 * filters use the database server's CURDATE or CURRENT_DATE, not the caller's clock. Two
 * Get/Update pairs form a notification cycle: rows with isSMSSent=0 are listed, and the caller
 * flags each one, by UHID or EncounterNo, so it drops out of later listings.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns one consultant's non-cancelled appointments for the server's current date, taken
        /// from his_appointment_list and ordered by slot time. A null q.DoctorName is sent as an
        /// empty string, so it matches only rows whose consultant name is empty. On any exception
        /// the list built up to that point is returned, which may be empty.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_Call_Center")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_Call_Center(QMSModel q)
        {
            List<QMSModel> dataList = new List<QMSModel>();
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn;
                MySql.Data.MySqlClient.MySqlCommand cmd_user;
                conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                // The correlated subquery takes the latest BILL TIME in
                // his_revenue_daily_revenue_op_report for the same UHID and doctor with
                // CURRENTDATE equal to today. When no bill exists, BillTime is NULL, and the
                // mapping below turns it into an empty string.
                cmd_user = new MySql.Data.MySqlClient.MySqlCommand("SELECT `APP DATE`,UHID,`PATIENT NAME`,AGE,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,(SELECT Max(`BILL TIME`) FROM his_revenue_daily_revenue_op_report b WHERE b.DOCTOR=a.`CONSULTANT NAME` AND b.UHID=a.`UHID` AND CURRENTDATE=(Select curdate()) LIMIT 1) AS BillTime,`SLOT TIME` FROM qms.his_appointment_list a WHERE `APP DATE`=(Select curdate()) AND `CONSULTANT NAME`=@DoctorName and `APPIONTMENT STATUS`!='CANCELLED' order by `SLOT TIME` asc", conn);
                cmd_user.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                conn.Open();
                MySql.Data.MySqlClient.MySqlDataAdapter da_upload = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd_user);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                // Fill uses the connection already opened above and leaves it open, so the
                // explicit Close after it is what releases it before the rows are mapped.
                da_upload.Fill(ds, "patientdetails_qms");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel k = new QMSModel();
                    // SNo is the 1-based position in slot order; for example, the third row
                    // returned gets SNo 3.
                    k.SNo = i + 1;
                    k.UHID = dt.Rows[i]["UHID"].ToString();
                    k.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                    k.DoctorName = dt.Rows[i]["CONSULTANT NAME"].ToString();
                    k.Department = dt.Rows[i]["DEPARTMENT NAME"].ToString();
                    k.Age = dt.Rows[i]["AGE"].ToString();
                    // AppointmentDateTime receives only the SLOT TIME text. The APP DATE column is
                    // selected but not mapped in this action.
                    k.AppointmentDateTime = dt.Rows[i]["SLOT TIME"].ToString();
                    // DBNull.ToString() yields an empty string, so an unbilled patient gets
                    // BILL_TIME "" rather than null.
                    k.BILL_TIME = dt.Rows[i]["BillTime"].ToString();
                    k.MobileNo = dt.Rows[i]["MOBILE NO"].ToString();
                    dataList.Add(k);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Lists today's non-cancelled appointments for every consultant from the call-center
        /// copies of the appointment and revenue tables, ordered by slot time. It applies no filter
        /// taken from the request.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Patient_Details_Call_Center_All")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_Call_Center_All(QMSModel q)
        {
            List<QMSModel> dataList = new List<QMSModel>();
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn;
                MySql.Data.MySqlClient.MySqlCommand cmd_user;
                conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                // The BillTime subquery joins bills on UHID, doctor and CURRENTDATE equal to the
                // appointment's APP DATE. Because the outer WHERE fixes APP DATE to today, only
                // today's bills count.
                cmd_user = new MySql.Data.MySqlClient.MySqlCommand("SELECT `APP DATE`,UHID,`PATIENT NAME`,AGE,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,(Select  Max(`Bill Time`) from his_revenue_daily_revenue_op_report_call_center b where b.uhid = a.uhid and b.DOCTOR = a.`CONSULTANT NAME` and b.CURRENTDATE = a.`APP DATE` and b.CURRENTDATE = a.`APP DATE`) AS BillTime,`SLOT TIME` FROM qms.his_appointment_list_call_center a WHERE `APP DATE`=(Select curdate())  and `APPIONTMENT STATUS`!='CANCELLED' order by `SLOT TIME`", conn);
                conn.Open();
                MySql.Data.MySqlClient.MySqlDataAdapter da_upload = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd_user);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                da_upload.Fill(ds, "patientdetails_qms");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel k = new QMSModel();
                    k.SNo = i + 1;
                    k.UHID = dt.Rows[i]["UHID"].ToString();
                    // APP DATE is round-tripped through its string form and DateTime.Parse under
                    // the current culture, then re-rendered as day/month/four-digit year. A row
                    // whose APP DATE text cannot be parsed throws here, and the catch then returns
                    // only the rows already added.
                    DateTime g1 = DateTime.Parse(dt.Rows[i]["APP DATE"].ToString());
                    k.AppointmentDate = g1.ToString("dd/MM/yyyy");
                    k.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                    k.DoctorName = dt.Rows[i]["CONSULTANT NAME"].ToString();
                    k.Department = dt.Rows[i]["DEPARTMENT NAME"].ToString();
                    k.Age = dt.Rows[i]["AGE"].ToString();
                    k.AppointmentDateTime = dt.Rows[i]["SLOT TIME"].ToString();
                    k.BILL_TIME = dt.Rows[i]["BillTime"].ToString();
                    k.MobileNo = dt.Rows[i]["MOBILE NO"].ToString();
                    dataList.Add(k);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Same query and mapping as Get_Patient_Details_Call_Center_All, but it keeps only
        /// appointments that have no matching call-center bill. This is the first of two mutually
        /// exclusive lists.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Patient_Details_Call_Center_All_Not_Paid")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_Call_Center_All_Not_Paid(QMSModel q)
        {
            List<QMSModel> dataList = new List<QMSModel>();
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn;
                MySql.Data.MySqlClient.MySqlCommand cmd_user;
                conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                // The filter repeats the BillTime subquery with IS NULL. Every row returned
                // therefore has BILL_TIME as an empty string.
                cmd_user = new MySql.Data.MySqlClient.MySqlCommand("SELECT `APP DATE`,UHID,`PATIENT NAME`,AGE,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,(Select  Max(`Bill Time`) from his_revenue_daily_revenue_op_report_call_center b where b.uhid = a.uhid and b.DOCTOR = a.`CONSULTANT NAME` and b.CURRENTDATE = a.`APP DATE` and b.CURRENTDATE = a.`APP DATE`) AS BillTime,`SLOT TIME` FROM qms.his_appointment_list_call_center a WHERE `APP DATE`=(Select curdate())  and `APPIONTMENT STATUS`!='CANCELLED' AND (Select Max(`Bill Time`) from his_revenue_daily_revenue_op_report_call_center b where b.uhid = a.uhid and b.DOCTOR = a.`CONSULTANT NAME` and b.CURRENTDATE = a.`APP DATE` and b.CURRENTDATE = a.`APP DATE`) IS NULL   order by `SLOT TIME`", conn);
                conn.Open();
                MySql.Data.MySqlClient.MySqlDataAdapter da_upload = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd_user);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                da_upload.Fill(ds, "patientdetails_qms");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel k = new QMSModel();
                    k.SNo = i + 1;
                    k.UHID = dt.Rows[i]["UHID"].ToString();

                    // Parsing and formatting match the All action; a row that fails to parse ends
                    // the loop with the rows gathered so far.
                    DateTime g1 = DateTime.Parse(dt.Rows[i]["APP DATE"].ToString());
                    k.AppointmentDate = g1.ToString("dd/MM/yyyy");

                    k.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                    k.DoctorName = dt.Rows[i]["CONSULTANT NAME"].ToString();
                    k.Department = dt.Rows[i]["DEPARTMENT NAME"].ToString();
                    k.Age = dt.Rows[i]["AGE"].ToString();
                    k.AppointmentDateTime = dt.Rows[i]["SLOT TIME"].ToString();
                    k.BILL_TIME = dt.Rows[i]["BillTime"].ToString();
                    k.MobileNo = dt.Rows[i]["MOBILE NO"].ToString();
                    dataList.Add(k);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Complement of the Not_Paid action. It keeps only today's non-cancelled call-center
        /// appointments that have at least one bill for the same UHID, doctor and date, so every
        /// row carries a non-empty BILL_TIME.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Patient_Details_Call_Center_All_Paid")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_Call_Center_All_Paid(QMSModel q)
        {
            List<QMSModel> dataList = new List<QMSModel>();
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn;
                MySql.Data.MySqlClient.MySqlCommand cmd_user;
                conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                // The two lists share one predicate with IS NOT NULL here and IS NULL in the
                // Not_Paid action, so each of today's non-cancelled appointments lands in exactly
                // one of them. Any change to the subquery must be made in both.
                cmd_user = new MySql.Data.MySqlClient.MySqlCommand("SELECT `APP DATE`,UHID,`PATIENT NAME`,AGE,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,(Select Max(`Bill Time`) from his_revenue_daily_revenue_op_report_call_center b where b.uhid = a.uhid and b.DOCTOR = a.`CONSULTANT NAME` and b.CURRENTDATE = a.`APP DATE` and b.CURRENTDATE = a.`APP DATE`) AS BillTime,`SLOT TIME` FROM qms.his_appointment_list_call_center a WHERE `APP DATE`=(Select curdate())  and `APPIONTMENT STATUS`!='CANCELLED' AND (Select Max(`Bill Time`) from his_revenue_daily_revenue_op_report_call_center b where b.uhid = a.uhid and b.DOCTOR = a.`CONSULTANT NAME` and b.CURRENTDATE = a.`APP DATE` and b.CURRENTDATE = a.`APP DATE`) IS NOT NULL   order by `SLOT TIME`", conn);
                conn.Open();
                MySql.Data.MySqlClient.MySqlDataAdapter da_upload = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd_user);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                da_upload.Fill(ds, "patientdetails_qms");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel k = new QMSModel();
                    k.SNo = i + 1;
                    k.UHID = dt.Rows[i]["UHID"].ToString();

                    DateTime g1 = DateTime.Parse(dt.Rows[i]["APP DATE"].ToString());
                    k.AppointmentDate = g1.ToString("dd/MM/yyyy");

                    k.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                    k.DoctorName = dt.Rows[i]["CONSULTANT NAME"].ToString();
                    k.Department = dt.Rows[i]["DEPARTMENT NAME"].ToString();
                    k.Age = dt.Rows[i]["AGE"].ToString();
                    k.AppointmentDateTime = dt.Rows[i]["SLOT TIME"].ToString();
                    k.BILL_TIME = dt.Rows[i]["BillTime"].ToString();
                    k.MobileNo = dt.Rows[i]["MOBILE NO"].ToString();
                    dataList.Add(k);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Lists patients registered on the server's current date whose Country is not 'India' and
        /// whose isSMSSent flag is still 0. Each patient's care provider is then looked up in
        /// `patient visit`. In SQL, a NULL Country makes the != test unknown, so such rows are
        /// excluded.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_IPS_Registration_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_IPS_Registration_Details()
        {
            List<QMSModel> dataList = new List<QMSModel>();
            // The connection is created outside the try because it is reused: once for the main
            // query and again for each per-row lookup.
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySql.Data.MySqlClient.MySqlCommand cmd_meter;
                MySql.Data.MySqlClient.MySqlDataAdapter da_upload;
                DataSet ds = new DataSet();
                cmd_meter = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM `new registration report` where DATE(`Registered Date`)=(SELECT CURRENT_DATE()) and Country!='India' AND isSMSSent=0", conn);
                da_upload = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd_meter);
                da_upload.Fill(ds, "new registration report");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    // UHID gets a fixed prefix for display, while UHID_Dummy keeps the raw column
                    // value. The raw value is what the visit lookup below and the UHID column in
                    // the table compare against.
                    job.UHID = "MGMNM" + dt.Rows[i]["UHID"].ToString();
                    job.UHID_Dummy = dt.Rows[i]["UHID"].ToString();
                    job.PatientName = dt.Rows[i]["Patient Name"].ToString();
                    job.RegistredDate = dt.Rows[i]["UHID"].ToString();
                    DateTime g1 = DateTime.Parse(dt.Rows[i]["Registered Date"].ToString());
                    // Registered Date is split into two strings. For example, a value at 14:05 on
                    // the fifth of March gives RegistredDate "05/03/…" in dd/MM/yyyy and
                    // RegistredTime "02:05 PM" in hh:mm tt.
                    job.RegistredDate = g1.ToString("dd/MM/yyyy");
                    job.RegistredTime = g1.ToString("hh:mm tt");
                    // "-" is a placeholder that stays in DoctorName when the patient has no row in
                    // `patient visit`.
                    job.DoctorName = "-";
                    cmd_meter = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM `patient visit` WHERE UHID=@UHID", conn);
                    cmd_meter.Parameters.AddWithValue("@UHID", job.UHID_Dummy ?? "");
                    // The connection was closed after Fill, so it is reopened for each
                    // registration row. This gives one open/query/close round trip per patient.
                    conn.Open();
                    MySql.Data.MySqlClient.MySqlDataReader dr = cmd_meter.ExecuteReader();
                    // If a patient has several visit rows, the Careprovider of the last row read
                    // wins. The query has no ORDER BY, so which row comes last is up to the
                    // database.
                    while (dr.Read())
                    {
                        job.DoctorName = dr["Careprovider"].ToString();
                    }
                    conn.Close();
                    dr.Close();
                    dataList.Add(job);
                }
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Sets isSMSSent to 1 for the registration rows whose UHID equals q.UHID. After that,
        /// Get_IPS_Registration_Details no longer lists them. The UHID column is compared as
        /// stored, so the caller must send the unprefixed value (the UHID_Dummy returned by the
        /// list), not the prefixed UHID. The response is always an empty list, whether or not any
        /// row changed.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_IPS_Registration_SMS_Sent_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Update_IPS_Registration_SMS_Sent_Details(QMSModel q)
        {
            List<QMSModel> dataList = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                DataTable dt = new DataTable();
                MySql.Data.MySqlClient.MySqlCommand cmd_meter = new MySql.Data.MySqlClient.MySqlCommand("Update `new registration report` Set isSMSSent='1' WHERE UHID=@UHID", conn);
                cmd_meter.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                cmd_meter.CommandType = CommandType.Text;
                conn.Open();
                int update_query = cmd_meter.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Lists admissions from `discharged patient list` whose Admission Date falls on the
        /// server's current date. A row qualifies if either its Department equals a fixed
        /// department name or its Admitting doctor equals a fixed doctor name, and its isSMSSent is
        /// still 0.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Admission_Details_Heart_Transplant")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Admission_Details_Heart_Transplant()
        {
            List<QMSModel> dataList = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySql.Data.MySqlClient.MySqlCommand cmd_meter;
                MySql.Data.MySqlClient.MySqlDataAdapter da_upload;
                DataSet ds = new DataSet();
                // The parentheses group the two OR conditions, so isSMSSent=0 applies to rows
                // matched by the department and to rows matched by the doctor alike.
                cmd_meter = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM `discharged patient list` WHERE DATE(`Admission Date`)=(SELECT CURRENT_DATE()) AND (Department='The Institute Of Heart and Lung Transplant' OR `Admitting doctor`='Dr. Sample Physician') AND isSMSSent=0", conn);
                da_upload = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd_meter);
                da_upload.Fill(ds, "discharged patient list");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.UHID = "MGMNM" + dt.Rows[i]["UHID"].ToString();
                    job.UHID_Dummy = dt.Rows[i]["UHID"].ToString();
                    job.PatientName = dt.Rows[i]["Patient Name"].ToString();
                    // PatientName_Dummy holds the prefixed UHID in parentheses; for example, a raw
                    // UHID "123" gives "(MGMNM123)".
                    job.PatientName_Dummy = "(MGMNM" + dt.Rows[i]["UHID"].ToString() + ")";
                    job.Ward = dt.Rows[i]["Admitting Ward type"].ToString();
                    job.Bed = dt.Rows[i]["Bed/Room No"].ToString();
                    // EncounterNo is the key that Update_Admission_SMS_Sent_Details uses to flag
                    // this admission as notified.
                    job.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    job.DoctorName = dt.Rows[i]["Admitting doctor"].ToString();
                    dataList.Add(job);
                }
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Sets isSMSSent to 1 for the admission rows whose EncounterNo equals q.EncounterNo, which
        /// removes them from Get_Admission_Details_Heart_Transplant. A null EncounterNo becomes an
        /// empty string. The response is always an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Admission_SMS_Sent_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Update_Admission_SMS_Sent_Details(QMSModel q)
        {
            List<QMSModel> dataList = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                DataTable dt = new DataTable();
                MySql.Data.MySqlClient.MySqlCommand cmd_meter = new MySql.Data.MySqlClient.MySqlCommand("Update `discharged patient list` Set isSMSSent='1' WHERE EncounterNo=@EncounterNo", conn);
                cmd_meter.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                cmd_meter.CommandType = CommandType.Text;
                conn.Open();
                int update_query = cmd_meter.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Returns every interpreter row whose Inactive flag is 0. Each row is mapped to id, name,
        /// department, phone, language and type strings.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_InterPreter_List")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_InterPreter_List()
        {
            List<QMSModel> dataList = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySql.Data.MySqlClient.MySqlCommand cmd_meter;
                MySql.Data.MySqlClient.MySqlDataAdapter da_upload;
                DataSet ds = new DataSet();
                cmd_meter = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.interpreter_list where Inactive=0", conn);
                da_upload = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd_meter);
                // The table name given to Fill only labels the DataTable. The code reads
                // Tables[0], so the label has no effect on which rows are returned.
                da_upload.Fill(ds, "new doctor_master");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.id = dt.Rows[i]["id"].ToString();
                    job.Employee_Name = dt.Rows[i]["Employee Name"].ToString();
                    job.Department = dt.Rows[i]["Department"].ToString();
                    job.ContactNo = dt.Rows[i]["Phone No"].ToString();
                    job.Language = dt.Rows[i]["Language"].ToString();
                    job.Type = dt.Rows[i]["Type"].ToString();
                    dataList.Add(job);
                }
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Returns the whole drug_fomulary table with no filter. The query has no ORDER BY, so rows
        /// come back in whatever order the database returns them.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Drug_Formulary")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Drug_Formulary()
        {
            List<QMSModel> dataList = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySql.Data.MySqlClient.MySqlCommand cmd_meter;
                MySql.Data.MySqlClient.MySqlDataAdapter da_upload;
                DataSet ds = new DataSet();
                cmd_meter = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.drug_fomulary", conn);
                da_upload = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd_meter);
                da_upload.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();
                    job.CATEGORY = dt.Rows[i]["CATEGORY"].ToString();
                    job.BRANDNAME = dt.Rows[i]["BRAND NAME"].ToString();
                    job.GENERICNAME = dt.Rows[i]["GENERIC NAME"].ToString();
                    job.STRENGTH = dt.Rows[i]["STRENGTH"].ToString();
                    job.MANUFACTURER = dt.Rows[i]["MANUFACTURER"].ToString();
                    job.THERAPEUTICCLASS = dt.Rows[i]["THERAPEUTIC CLASS"].ToString();
                    dataList.Add(job);
                }
            }
            catch (Exception ex)
            {
            }
            return dataList;
        }

        /// <summary>
        /// Overwrites all six staff-name columns of the Ward_Info_Nurses_Name_Updation rows whose
        /// Location equals q.Location. Each null field is sent as an empty string, so leaving a
        /// field out clears that column.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Morning_Nurses_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Morning_Nurses_Details(QMSModel q)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
                MySql.Data.MySqlClient.MySqlCommand cmd_user = new MySql.Data.MySqlClient.MySqlCommand("Update `Ward_Info_Nurses_Name_Updation` Set Morning_Nurse=@Morning_Nurse,Evening_Nurse=@Evening_Nurse,Night_Nurse=@Night_Nurse,Supervisor=@Supervisor,Incharge=@Incharge,Secretary=@Secretary where Location=@Location", conn);
                cmd_user.Parameters.AddWithValue("@Morning_Nurse", q.Morning_Nurse ?? "");
                cmd_user.Parameters.AddWithValue("@Evening_Nurse", q.Evening_Nurse ?? "");
                cmd_user.Parameters.AddWithValue("@Night_Nurse", q.Night_Nurse ?? "");
                cmd_user.Parameters.AddWithValue("@Supervisor", q.Supervisor ?? "");
                cmd_user.Parameters.AddWithValue("@Incharge", q.Incharge ?? "");
                cmd_user.Parameters.AddWithValue("@Secretary", q.Secretary ?? "");
                cmd_user.Parameters.AddWithValue("@Location", q.Location ?? "");
                cmd_user.CommandType = CommandType.Text;
                conn.Open();
                int update_query = cmd_user.ExecuteNonQuery();
                // ReturnStatus becomes 1 once the statement runs, even when no row has that
                // Location. If opening the connection or running the update throws, ReturnStatus
                // keeps whatever value the caller sent.
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Looks up the employee name in userdetails_wardinfo by matching the empno column against
        /// job.UserName, and writes it back into the same model. If no row matches, EmpName keeps
        /// the caller's value. If several rows match, the last one read wins.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Ward_Info_User_Name")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Ward_Info_User_Name(QMSModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader dr;
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                conn.Open();
                MySql.Data.MySqlClient.MySqlCommand cmd_user = new MySql.Data.MySqlClient.MySqlCommand("Select * from userdetails_wardinfo where empno=@UserName", conn);
                cmd_user.Parameters.AddWithValue("@UserName", job.UserName ?? "");
                dr = cmd_user.ExecuteReader();
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return job;
        }

        /// <summary>
        /// Authenticates a ward-info user by counting the rows that match both username and
        /// password. Only a count of exactly 1 succeeds; a count of 0 or of 2 or more gives
        /// ReturnStatus 0 with "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_Ward_Info")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Ward_Info(LicenseModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader dr;
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            MySql.Data.MySqlClient.MySqlCommand cmd_user = new MySql.Data.MySqlClient.MySqlCommand();
            // The count query runs outside the try block. A connection or SQL failure here
            // therefore propagates out of the action as an error response instead of returning the
            // model.
            cmd_user = new MySql.Data.MySqlClient.MySqlCommand("Select Count(*) from userdetails_wardinfo where Username=@UserName and Password=@Password", conn);
            cmd_user.Parameters.AddWithValue("@UserName", job.UserName ?? "");
            cmd_user.Parameters.AddWithValue("@Password", job.Password ?? "");
            cmd_user.CommandType = CommandType.Text;
            conn.Open();
            object Id = cmd_user.ExecuteScalar();
            // ExecuteScalar can return null, so Id defaults to 0, which the check below treats as
            // a failed login.
            if (Id == null) Id = 0;
            conn.Close();
            try
            {
                int UserId = Convert.ToInt32(Id.ToString());
                if (UserId == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // After a successful count, the name and department are fetched by username
                    // alone. If more than one row had that username, the last one read would fill
                    // EmpName and Department.
                    cmd_user = new MySql.Data.MySqlClient.MySqlCommand("Select empname,department from userdetails_wardinfo where username=@UserName", conn);
                    cmd_user.Parameters.AddWithValue("@UserName", job.UserName ?? "");
                    conn.Open();
                    dr = cmd_user.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["department"].ToString();
                    }
                    conn.Close();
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
        /// Replaces the stored Password for the rows whose username equals lic.UserName.
        /// ReturnStatus 1 and the success message are set once the statement runs, even if no row
        /// matched. If the update throws, both fields keep the caller's values.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_Ward_Info")]
        [ActionName("CurrentMonth")]
        public RotaModel ChangePasswordDetails_Ward_Info(RotaModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
                MySql.Data.MySqlClient.MySqlCommand cmd_user = new MySql.Data.MySqlClient.MySqlCommand("Update userdetails_wardinfo set Password=@NewPassword where username=@UserName", conn);
                cmd_user.Parameters.AddWithValue("@NewPassword", lic.NewPassword ?? "");
                cmd_user.Parameters.AddWithValue("@UserName", lic.UserName ?? "");
                cmd_user.CommandType = CommandType.Text;
                conn.Open();
                int update_query = cmd_user.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return lic;
        }
    }
}
