/*
 * Serves pharmacy pending-order data through Web API endpoints. Each endpoint opens its own MySQL
 * connection from CommonClass.getconnection, fills a DataTable through a data adapter, and copies
 * each row into a QMSModel whose SNo is its 1-based position in the result. The two patient
 * queries share the same column-to-field mapping and the same newest-first ordering on the order
 * date. The login check is independent and reads a user table from a different database. The
 * connection is closed in the normal path and disposed in finally, so it is released even when a
 * query or row conversion throws.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Data;

namespace EVVOTEC.Controllers
{
    public class PharmacyPendingController : ApiController
    {
        /// <summary>
        /// Returns pending orders whose order date falls between FromDate and ToDate. Ward_Name
        /// "All" returns every ward; any other value narrows the result to wards whose names
        /// contain it. Exceptions are rethrown to the caller after the connection is disposed.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyPending/Get_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details(QMSModel q)
        {
            List<QMSModel> pList = new List<QMSModel>();
            // A new connection is made for each request. No state is kept in the controller
            // between calls.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter dataAdapter = null;
                // "All" is compared by exact string equality, so "all" or " All" fall to the
                // ward-filtered branch and are used as search text.
                if (q.Ward_Name == "All")
                {
                    // ORDER DATE is parsed with the pattern day-fullMonthName-year and reformatted
                    // as zero-padded year-month-day text. That text form sorts in calendar order,
                    // so both the BETWEEN range and the DESC sort act as date comparisons. Rows
                    // whose text does not match the pattern become NULL in MySQL and fall outside
                    // the range.
                    cmd = new MySqlCommand("SELECT * FROM his_db.pharmacy_pending  where DATE_FORMAT(STR_TO_DATE(`ORDER DATE`,'%d-%M-%Y'),'%Y-%m-%d') between @FromDate and @ToDate order by DATE_FORMAT(STR_TO_DATE(`ORDER DATE`,'%d-%M-%Y'),'%Y-%m-%d') Desc ", conn);
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    dataAdapter = new MySqlDataAdapter(cmd);
                    DataSet d1 = new DataSet();
                    dataAdapter.Fill(d1, "pharmacy_pending");
                    dt = d1.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel pc = new QMSModel();
                        // SNo numbers rows in the newest-first order the query returns, starting
                        // at 1.
                        pc.SNo = i + 1;
                        pc.UHID = dt.Rows[i]["UHID"].ToString();
                        pc.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                        pc.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                        pc.Age = dt.Rows[i]["AGE"].ToString();
                        pc.Sex = dt.Rows[i]["SEX"].ToString();
                        pc.Priority = dt.Rows[i]["PRIORITY"].ToString();
                        pc.OrderNo = dt.Rows[i]["ORDER NO"].ToString();
                        pc.Payor = dt.Rows[i]["PAYER"].ToString();
                        // DateTime.Parse uses the server's current culture. A value it cannot read
                        // throws, which ends the loop and rethrows from the catch below, so the
                        // request fails and no partial list is returned.
                        DateTime Order_Date_System = DateTime.Parse(dt.Rows[i]["ORDER DATE"].ToString());
                        // Output dates are rewritten as day/month/year whatever form the table
                        // stores.
                        pc.Order_Date = Order_Date_System.ToString("dd/MM/yyyy");
                        pc.Order_Qty = dt.Rows[i]["ORDER QTY"].ToString();
                        pc.Item_Name = dt.Rows[i]["ITEM NAME"].ToString();
                        pc.Order_By = dt.Rows[i]["ORDER BY"].ToString();
                        pc.Ward_Name = dt.Rows[i]["WARD NAME"].ToString();
                        pc.DoctorName = dt.Rows[i]["CONSULTANT NAME"].ToString();
                        pList.Add(pc);
                    }
                    conn.Close();
                }
                else if(q.Ward_Name != "All")
                {
                    // LIKE with '%' on both sides matches any ward whose name contains the text,
                    // so a short value can match several wards. A null Ward_Name makes CONCAT
                    // return NULL, and then no row matches.
                    cmd = new MySqlCommand("SELECT * FROM his_db.pharmacy_pending  where DATE_FORMAT(STR_TO_DATE(`ORDER DATE`,'%d-%M-%Y'),'%Y-%m-%d') between @FromDate and @ToDate and `WARD NAME` like CONCAT('%', @WardName, '%') order by DATE_FORMAT(STR_TO_DATE(`ORDER DATE`,'%d-%M-%Y'),'%Y-%m-%d') Desc ", conn);
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.Parameters.AddWithValue("@WardName", q.Ward_Name);
                    dataAdapter = new MySqlDataAdapter(cmd);
                    DataSet d1 = new DataSet();
                    dataAdapter.Fill(d1, "pharmacy_pending");
                    dt = d1.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel pc = new QMSModel();
                        pc.SNo = i + 1;
                        pc.UHID = dt.Rows[i]["UHID"].ToString();
                        pc.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                        pc.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                        pc.Age = dt.Rows[i]["AGE"].ToString();
                        pc.Sex = dt.Rows[i]["SEX"].ToString();
                        pc.Priority = dt.Rows[i]["PRIORITY"].ToString();
                        pc.OrderNo = dt.Rows[i]["ORDER NO"].ToString();
                        pc.Payor = dt.Rows[i]["PAYER"].ToString();
                        DateTime Order_Date_System = DateTime.Parse(dt.Rows[i]["ORDER DATE"].ToString());
                        pc.Order_Date = Order_Date_System.ToString("dd/MM/yyyy");
                        pc.Order_Qty = dt.Rows[i]["ORDER QTY"].ToString();
                        pc.Item_Name = dt.Rows[i]["ITEM NAME"].ToString();
                        pc.Order_By = dt.Rows[i]["ORDER BY"].ToString();
                        pc.Ward_Name = dt.Rows[i]["WARD NAME"].ToString();
                        pc.DoctorName = dt.Rows[i]["CONSULTANT NAME"].ToString();
                        pList.Add(pc);
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace. The finally block still runs before
                // the exception leaves the method.
                throw;
            }
            finally
            {
                // Dispose runs on both the success path and the error path, after the Close in
                // either branch.
                conn.Dispose();
            }
            return pList;
        }

        [HttpGet]
        [Route("api/PharmacyPending/Get_Ward_Names")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Ward_Names(QMSModel q)
        {

            // Lists the departments offered as ward choices. Each department name goes into Ward,
            // not Ward_Name, with a 1-based SNo. The incoming model is not read.
            List<QMSModel> hallList = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                // The table is read whole, with no filter or ORDER BY, so the list follows
                // whatever order the database returns.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.department_list_pharmacy_pending;", conn);
                MySqlDataAdapter dataAdapter = new MySqlDataAdapter(cmd);
                DataSet d1 = new DataSet();
                dataAdapter.Fill(d1, "hall_details");
                dt = d1.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel pc = new QMSModel();
                    pc.SNo = i + 1;
                    pc.Ward = dt.Rows[i]["Department"].ToString();
                    hallList.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                conn.Dispose();
            }
            return hallList;
        }


        /// <summary>
        /// Returns every pending order for one UHID, newest first, mapped the same way as
        /// Get_Patient_Details but with no date or ward filter. An unmatched UHID gives an empty
        /// list.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyPending/Get_Patient_Details_By_UHID")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_By_UHID(QMSModel q)
        {
            List<QMSModel> pList = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.pharmacy_pending  where UHID=@UHID order by DATE_FORMAT(STR_TO_DATE(`ORDER DATE`,'%d-%M-%Y'),'%Y-%m-%d') Desc ", conn);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                MySqlDataAdapter dataAdapter = new MySqlDataAdapter(cmd);
                DataSet d1 = new DataSet();
                dataAdapter.Fill(d1, "pharmacy_pending");
                dt = d1.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel pc = new QMSModel();
                    pc.SNo = i + 1;
                    pc.UHID = dt.Rows[i]["UHID"].ToString();
                    pc.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    pc.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                    pc.Age = dt.Rows[i]["AGE"].ToString();
                    pc.Sex = dt.Rows[i]["SEX"].ToString();
                    pc.Priority = dt.Rows[i]["PRIORITY"].ToString();
                    pc.OrderNo = dt.Rows[i]["ORDER NO"].ToString();
                    pc.Payor = dt.Rows[i]["PAYER"].ToString();
                    // The same culture-dependent parse as the date-range query. A bad date
                    // rethrows and fails the whole request.
                    DateTime Order_Date_System = DateTime.Parse(dt.Rows[i]["ORDER DATE"].ToString());
                    pc.Order_Date = Order_Date_System.ToString("dd/MM/yyyy");
                    pc.Order_Qty = dt.Rows[i]["ORDER QTY"].ToString();
                    pc.Item_Name = dt.Rows[i]["ITEM NAME"].ToString();
                    pc.Order_By = dt.Rows[i]["ORDER BY"].ToString();
                    pc.Ward_Name = dt.Rows[i]["WARD NAME"].ToString();
                    pc.DoctorName = dt.Rows[i]["CONSULTANT NAME"].ToString();
                    pList.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                conn.Dispose();
            }
            return pList;
        }



        #region --- LOGIN VALIDATION ---------

        /// <summary>
        /// Checks credentials against the helpdesk user table. On success it sets ReturnStatus 1
        /// and EmpName; otherwise it sets ReturnStatus 0 and "Invalid Login". The same model
        /// instance is returned with these fields filled in.
        /// </summary>
        [HttpPost]
        [Route("api/PharmacyPending/LoginCheck")]
        [ActionName("CurrentMonth")]
        public QMSModel LoginCheck(QMSModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            MySqlCommand cmd1 = new MySqlCommand();
            // A row only counts if the account also has Pharmacy_Pending '1' and Blocked '0'. A
            // correct password on a blocked account, or on one without that flag, fails the same
            // way as a wrong password.
            cmd1 = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Pharmacy_Pending='1' and Blocked='0'", conn1);
            cmd1.Parameters.AddWithValue("@UserName", job.UserName);
            cmd1.Parameters.AddWithValue("@Password", job.Password);
            cmd1.CommandType = CommandType.Text;
            // The first query runs outside the try block, so an error here reaches the caller as
            // an exception and no model is returned.
            conn1.Open();
            object check = cmd1.ExecuteScalar();
            // COUNT(*) always yields a row, and this null guard keeps the later ToString from
            // failing if it does not.
            if (check == null)
                check = 0;
            conn1.Close();
            try
            {
                int id = Convert.ToInt32(check.ToString());
                // Success needs exactly one matching row. A count of 2 or more is treated as an
                // invalid login.
                if (id == 1)
                {
                    job.ReturnStatus = 1;
                    // The name lookup filters by username only. If several rows share that
                    // username, the loop keeps the last empname read.
                    cmd1 = new MySqlCommand("Select empname from userdetails_complaint where username=@UserName", conn1);
                    cmd1.Parameters.AddWithValue("@UserName", job.UserName);
                    conn1.Open();
                    dr = cmd1.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                    }
                    // Errors in this block are swallowed by the empty catch. The model can then
                    // come back with ReturnStatus 1 but without EmpName.
                    conn1.Close();

                }
                else
                {
                    job.ReturnStatus = 0;
                    // On success ReturnMessage is left as the caller sent it. Only failure writes
                    // a message.
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception) { }
            return job;
        }

        #endregion
    }
}
