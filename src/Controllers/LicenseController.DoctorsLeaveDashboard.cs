/*
 * Serves rows of the doctors_leave_requisition table as lists of QMSModel through HTTP POST
 * endpoints, plus one endpoint that stamps an OP acknowledgement on a single row. Each read
 * endpoint builds its own MySQL connection from a string passed through CommonClass.getconnection.
 * It picks a query by the caller's AdminPriority text (and in one method also by EmpNo), fills a
 * fresh DataSet and closes the connection. It then copies each in-memory row into a new QMSModel
 * with a 1-based SNo, reformatting date columns as day/month/year text in most branches. Every
 * method catches its own exceptions, so a failure returns the list built so far, or the unchanged
 * posted model for the update.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.Description;
using Newtonsoft.Json;
using MySql.Data.MySqlClient;


namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns the requisitions visible to the caller on the main database, chosen by
        /// q.AdminPriority. "0" gets rows where EmpNo appears in either coverage column or in
        /// Registered_By, or equals Head_EmpNo. "1", "3" or the one hardcoded EmpNo get rows
        /// registered within q.FromDate..q.ToDate, and "2" gets every row. Any other priority gives
        /// an empty list. Branch order matters: a caller with priority "0" takes the first branch
        /// even when the EmpNo is the hardcoded one.
        /// </summary>
        [HttpPost]
        [Route("api/License/Select_Dashboard_Details_for_Doctors_Leave")]
        [ActionName("CurrentMonth")]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        public List<QMSModel> Select_Dashboard_Details_for_Doctors_Leave(QMSModel q)
        {
            // The list is created before the try so it can still be returned, empty or partly
            // filled, after the catch swallows an error.
            List<QMSModel> QMSModel = new List<QMSModel>();
            // The literal goes through CommonClass.getconnection, and the returned string opens
            // the connection that all three branches share.
            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=YOUR_DB_PASSWORD"));
            try
            {
                // The connection opens before any branch is chosen, so a connection failure lands
                // in the catch and the caller gets an empty list.
                mySqlConnection.Open();
                // This table is replaced by the filled one inside whichever branch runs; the
                // initial empty instance is only used when no branch matches.
                DataTable doctormapping_to_user_datatable = new DataTable();
                MySqlCommand doctormapping_to_user_mysqlComand;
                MySqlDataAdapter doctormapping_to_user_mysqlDataAdapter;
                // A new DataSet per call means that after Fill the "doctormapping_to_user" table
                // is the only table, which is why Tables[0] reaches it.
                DataSet doctormapping_to_user_ds = new DataSet();
                // AdminPriority is compared as text with ordinal equality, so only the exact
                // strings "0", "1", "2" and "3" select a branch; " 0" or "00" select nothing.
                if (q.AdminPriority == "0")
                {
                    // LIKE with wildcards on both sides matches substrings: EmpNo "123" becomes
                    // "%123%", which also matches columns holding "A1234" or a list such as
                    // "123,456". Head_EmpNo is compared exactly.
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition where " +
                        "OP_Covered_By like @EmpNoLike or IP_Covered_By like @EmpNoLike  or Registered_By like @EmpNoLike or Head_EmpNo=@EmpNo", mySqlConnection);
                    // If q.EmpNo is null the concatenation yields "%%", which matches every
                    // non-null value in the three LIKE columns.
                    doctormapping_to_user_mysqlComand.Parameters.AddWithValue("@EmpNoLike", "%" + q.EmpNo + "%");
                    // A null EmpNo is bound as empty text, so the equality test can only match
                    // rows whose Head_EmpNo is empty.
                    doctormapping_to_user_mysqlComand.Parameters.AddWithValue("@EmpNo", q.EmpNo ?? "");
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    // Fill runs the query and loads every matching row into memory in one pass.
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    // The connection closes right after Fill; the loop below reads only the
                    // in-memory table and makes no further database calls.
                    mySqlConnection.Close();
                    // Rows are mapped in the order the query returned them; there is no ORDER BY,
                    // so that order is whatever MySQL produces.
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        // SNo is the 1-based position in this result, not the row's id: row index
                        // 0 becomes SNo 1 and row index 4 becomes SNo 5.
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        // Trim throws when q.EmpNo is null, which sends control to the catch with
                        // the list still empty. The trimmed value is what the MGMID tests below
                        // compare against.
                        QModel.UserName = q.EmpNo.Trim();
                        // DateTime.Parse reads the column text using the current culture. An empty
                        // or unparsable value throws, ending the loop so that only the rows before
                        // it are returned.
                        DateTime dt1 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString());
                        // The output is always day/month/year text, whatever format the database
                        // value had.
                        QModel.From_Date = dt1.ToString("dd/MM/yyyy");
                        DateTime dt2 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString());
                        QModel.To_Date = dt2.ToString("dd/MM/yyyy");
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        // The MGMID values are trimmed so that surrounding spaces do not defeat
                        // the equality tests that choose Duty_Type.
                        QModel.OP_Covered_MGMID = doctormapping_to_user_datatable.Rows[i]["OP_Covered_MGMID"].ToString().Trim();
                        QModel.IP_Covered_MGMID = doctormapping_to_user_datatable.Rows[i]["IP_Covered_MGMID"].ToString().Trim();
                        
                        // Duty_Type records which side the caller covers. With UserName "E1", OP
                        // MGMID "E1" and IP MGMID "E2", only the second test passes and the result
                        // is "OP". When the caller matches neither MGMID, for example a row found
                        // through Registered_By, Head_EmpNo or a partial LIKE hit, no test passes
                        // and Duty_Type is not assigned here. The comparisons are ordinal and
                        // case-sensitive.
                        if (QModel.UserName== QModel.OP_Covered_MGMID && QModel.UserName== QModel.IP_Covered_MGMID)
                            QModel.Duty_Type = "OP/IP";
                        if (QModel.UserName == QModel.OP_Covered_MGMID && QModel.UserName != QModel.IP_Covered_MGMID)
                            QModel.Duty_Type = "OP";
                        if (QModel.UserName != QModel.OP_Covered_MGMID && QModel.UserName == QModel.IP_Covered_MGMID)
                            QModel.Duty_Type = "IP";

                        // The head employee number and mobile number are copied as raw text with
                        // no formatting.
                        QModel.Head_EmpNo = doctormapping_to_user_datatable.Rows[i]["Head_EmpNo"].ToString();
                        QModel.Head_MobileNo = doctormapping_to_user_datatable.Rows[i]["Head_MobileNo"].ToString();
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        // The raw Registered_Time text set here is overwritten a few lines below
                        // by the parsed and reformatted value.
                        QModel.Registered_Time = doctormapping_to_user_datatable.Rows[i]["Registered_Time"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        // Registered_Time is parsed without an empty check, so a null registration
                        // time throws just like a bad From_Date.
                        DateTime dt3 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["Registered_Time"].ToString());
                        // Acknowledgement and registration times keep hours and minutes in 24-hour
                        // form, unlike the date-only From_Date and To_Date.
                        QModel.Registered_Time = dt3.ToString("dd/MM/yyyy HH:mm");
                        // A null column becomes empty text through DBNull.ToString. Such a time is
                        // returned as a single space, and only non-empty values are parsed, so
                        // unacknowledged rows do not throw here.
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_Time"].ToString()) == "")
                            QModel.OP_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt4 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_Time"].ToString());
                            QModel.OP_Acknowledged_Time = dt4.ToString("dd/MM/yyyy HH:mm");
                        }

                        // The IP acknowledgement time follows the same rule: a single space when
                        // absent, otherwise formatted.
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_Time"].ToString()) == "")
                            QModel.IP_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt5 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_Time"].ToString());
                            QModel.IP_Acknowledged_Time = dt5.ToString("dd/MM/yyyy HH:mm");
                        }
                        // Status is passed through as stored; no branch here interprets or changes
                        // it.
                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.Registered_Empno = doctormapping_to_user_datatable.Rows[i]["Registered_Empno"].ToString();
                        QModel.Head_EmpNo = doctormapping_to_user_datatable.Rows[i]["Head_EmpNo"].ToString();
                        QModel.Head_MobileNo = doctormapping_to_user_datatable.Rows[i]["Head_MobileNo"].ToString();
                        QModel.DMS_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_By"].ToString();
                        // The DMS acknowledgement time is returned to callers in
                        // HOD_Acknowledged_Time, while the matching name goes into
                        // DMS_Acknowledged_By.
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_Time"].ToString()) == "")
                            QModel.HOD_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt6 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_Time"].ToString());
                            QModel.HOD_Acknowledged_Time = dt6.ToString("dd/MM/yyyy HH:mm");
                        }
                        QModel.HR_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_By"].ToString();
                        // The HR time uses the same null-to-space rule as the other
                        // acknowledgement times.
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_Time"].ToString()) == "")
                            QModel.HR_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt7 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_Time"].ToString());
                            QModel.HR_Acknowledged_Time = dt7.ToString("dd/MM/yyyy HH:mm");
                        }
                        // A row is added only after every field maps, so a row that throws partway
                        // through is never added.
                        QMSModel.Add(QModel);
                    }
                }
                else if (q.AdminPriority == "1" || q.EmpNo == "DrExampleUser" || q.AdminPriority == "3")
                {
                    // BETWEEN includes both ends, and Date() drops the time of day, so a request
                    // registered late on the ToDate day is still returned.
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition where Date(Registered_Time) between @FromDate " +
                        "and @ToDate ", mySqlConnection);
                    // FromDate and ToDate are bound as the model holds them; MySQL compares them
                    // with the date part of Registered_Time.
                    doctormapping_to_user_mysqlComand.Parameters.AddWithValue("@FromDate", q.FromDate);
                    doctormapping_to_user_mysqlComand.Parameters.AddWithValue("@ToDate", q.ToDate);
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    mySqlConnection.Close();
                    // The mapping matches the "0" branch except that UserName and Duty_Type are
                    // not set, since there is no single caller to compare the coverage columns
                    // against.
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        DateTime dt1 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString());
                        QModel.From_Date = dt1.ToString("dd/MM/yyyy");
                        DateTime dt2 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString());
                        QModel.To_Date = dt2.ToString("dd/MM/yyyy");
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        QModel.Registered_Time = doctormapping_to_user_datatable.Rows[i]["Registered_Time"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        DateTime dt3 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["Registered_Time"].ToString());
                        QModel.Registered_Time = dt3.ToString("dd/MM/yyyy HH:mm");
                        // Absent OP acknowledgement times become a single space here too, keeping
                        // the output identical in shape to the "0" branch.
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_Time"].ToString()) == "")
                            QModel.OP_Acknowledged_Time = " ";
                        else
                        { 
                        DateTime dt4 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_Time"].ToString());
                        QModel.OP_Acknowledged_Time = dt4.ToString("dd/MM/yyyy HH:mm");
                        }
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_Time"].ToString()) == "")
                            QModel.IP_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt5 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_Time"].ToString());
                            QModel.IP_Acknowledged_Time = dt5.ToString("dd/MM/yyyy HH:mm");
                        }
                        
                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.Registered_Empno = doctormapping_to_user_datatable.Rows[i]["Registered_Empno"].ToString();
                        QModel.Head_EmpNo = doctormapping_to_user_datatable.Rows[i]["Head_EmpNo"].ToString();
                        QModel.Head_MobileNo = doctormapping_to_user_datatable.Rows[i]["Head_MobileNo"].ToString();
                        QModel.DMS_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_By"].ToString();
                        // The DMS time again lands in HOD_Acknowledged_Time.
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_Time"].ToString()) == "")
                            QModel.HOD_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt6 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_Time"].ToString());
                            QModel.HOD_Acknowledged_Time = dt6.ToString("dd/MM/yyyy HH:mm");
}
                        QModel.HR_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_By"].ToString();
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_Time"].ToString()) == "")
                            QModel.HR_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt7 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_Time"].ToString());
                            QModel.HR_Acknowledged_Time = dt7.ToString("dd/MM/yyyy HH:mm");
                        }
                        // As above, a row is added only once all its parses succeed.
                        QMSModel.Add(QModel);
                    }
                }
                else if (q.AdminPriority == "2")
                {
                    // There is no filter, so every row in the table is loaded and returned, and
                    // the response grows with the table.
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition " , mySqlConnection);
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    mySqlConnection.Close();
                    // The mapping is identical to the date-range branch, including the
                    // single-space placeholders for missing acknowledgement times.
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        DateTime dt1 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString());
                        QModel.From_Date = dt1.ToString("dd/MM/yyyy");
                        DateTime dt2 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString());
                        QModel.To_Date = dt2.ToString("dd/MM/yyyy");
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        QModel.Registered_Time = doctormapping_to_user_datatable.Rows[i]["Registered_Time"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        // Registered_Time is parsed without an empty check in this branch too.
                        DateTime dt3 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["Registered_Time"].ToString());
                        QModel.Registered_Time = dt3.ToString("dd/MM/yyyy HH:mm");
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_Time"].ToString()) == "")
                            QModel.OP_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt4 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_Time"].ToString());
                            QModel.OP_Acknowledged_Time = dt4.ToString("dd/MM/yyyy HH:mm");
                        }
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_Time"].ToString()) == "")
                            QModel.IP_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt5 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_Time"].ToString());
                            QModel.IP_Acknowledged_Time = dt5.ToString("dd/MM/yyyy HH:mm");
                        }
                        

                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.Registered_Empno = doctormapping_to_user_datatable.Rows[i]["Registered_Empno"].ToString();
                        QModel.Head_EmpNo = doctormapping_to_user_datatable.Rows[i]["Head_EmpNo"].ToString();
                        QModel.Head_MobileNo = doctormapping_to_user_datatable.Rows[i]["Head_MobileNo"].ToString();
                        QModel.DMS_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_By"].ToString();
                        // The DMS time is mapped to HOD_Acknowledged_Time in this branch as well.
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_Time"].ToString()) == "")
                            QModel.HOD_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt6 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["DMS_Acknowledged_Time"].ToString());
                            QModel.HOD_Acknowledged_Time = dt6.ToString("dd/MM/yyyy HH:mm");
                        }
                        QModel.HR_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_By"].ToString();
                        if (Convert.ToString(doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_Time"].ToString()) == "")
                            QModel.HR_Acknowledged_Time = " ";
                        else
                        {
                            DateTime dt7 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["HR_Acknowledged_Time"].ToString());
                            QModel.HR_Acknowledged_Time = dt7.ToString("dd/MM/yyyy HH:mm");
                        }
                        // Any parse failure in a later row leaves the earlier rows in the list,
                        // and that partial list is what gets returned.
                        QMSModel.Add(QModel);
                    }
                }
            }
            catch (Exception e)
            {

            }
            // The list is returned whatever happened, so a caller sees a failure only as a shorter
            // or empty result.
            return QMSModel;
        }




        /// <summary>
        /// Serves the OP view from a second database server. "0" gets rows where EmpNo appears in
        /// OP_Covered_By or Registered_By, "1" or "2" get every row, and any other priority returns
        /// an empty list. The method has no CORS attribute of its own, so the class-level attribute
        /// applies.
        /// </summary>
        [HttpPost]
        [Route("api/License/Select_Dashboard_Details_for_OP_72_Server")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Select_Dashboard_Details_for_OP_72_Server(QMSModel q)
        {
            List<QMSModel> QMSModel = new List<QMSModel>();
            // This connection points at a different server from the endpoints that return the full
            // acknowledgement timeline.
            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
            try
            {
                // As in the other readers, opening before the branch means a connection failure
                // yields an empty list.
                mySqlConnection.Open();
                DataTable doctormapping_to_user_datatable = new DataTable();
                MySqlCommand doctormapping_to_user_mysqlComand;
                MySqlDataAdapter doctormapping_to_user_mysqlDataAdapter;
                DataSet doctormapping_to_user_ds = new DataSet();
                if (q.AdminPriority == "0")
                {
                    // Only OP coverage and the registrant are searched here; IP_Covered_By and
                    // Head_EmpNo do not qualify a row.
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition where " +
                        "OP_Covered_By like @EmpNoLike  or Registered_By like @EmpNoLike", mySqlConnection);
                    // A null EmpNo gives "%%", which matches every row with a non-null
                    // OP_Covered_By or Registered_By.
                    doctormapping_to_user_mysqlComand.Parameters.AddWithValue("@EmpNoLike", "%" + q.EmpNo + "%");
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    mySqlConnection.Close();
                    // Rows in the "0" branch are slimmer than in the main-database method: only
                    // From_Date and To_Date are reformatted, and no times, MGMIDs or Duty_Type are
                    // filled.
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        // The From_Date and To_Date parses can still throw, which ends the loop
                        // with the earlier rows kept.
                        DateTime dt1 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString());
                        QModel.From_Date = dt1.ToString("dd/MM/yyyy");
                        DateTime dt2 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString());
                        QModel.To_Date = dt2.ToString("dd/MM/yyyy");
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QMSModel.Add(QModel);
                    }
                }
                else if (q.AdminPriority == "1" || q.AdminPriority == "2")
                {
                    // All rows are returned, with no date range.
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition", mySqlConnection);
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    mySqlConnection.Close();
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        DateTime dt1 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString());
                        QModel.From_Date = dt1.ToString("dd/MM/yyyy");
                        DateTime dt2 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString());
                        QModel.To_Date = dt2.ToString("dd/MM/yyyy");
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        // Registered_Time is parsed and formatted only in this branch of this
                        // method; a null value throws and truncates the list.
                        DateTime dt3 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["Registered_Time"].ToString());
                        QModel.Registered_Time = dt3.ToString("dd/MM/yyyy HH:mm");
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        // Request_Doctor_Name is filled only by this branch.
                        QModel.Request_Doctor_Name = doctormapping_to_user_datatable.Rows[i]["Request_Doctor_Name"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        // Acknowledgement times are not mapped here; callers get only the
                        // acknowledgers' names and the status.
                        QMSModel.Add(QModel);
                    }
                }
            }
            catch (Exception e)
            {

            }
            // As with the other readers, errors surface only as a shorter list.
            return QMSModel;
        }





        /// <summary>
        /// Serves the IP view from the main database. "0" gets rows where EmpNo appears in
        /// IP_Covered_By or Registered_By, "1" or "2" get every row, and other priorities get an
        /// empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Select_Dashboard_Details_for_IP")]
        [ActionName("CurrentMonth")]
        [EnableCors(origins: "*", headers: "*", methods: "*")]

        public List<QMSModel> Select_Dashboard_Details_for_IP(QMSModel q)
        {
            List<QMSModel> QMSModel = new List<QMSModel>();
            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=YOUR_DB_PASSWORD"));
            try
            {
                mySqlConnection.Open();
                DataTable doctormapping_to_user_datatable = new DataTable();
                MySqlCommand doctormapping_to_user_mysqlComand;
                MySqlDataAdapter doctormapping_to_user_mysqlDataAdapter;
                DataSet doctormapping_to_user_ds = new DataSet();
                // The same string priority test applies; "3" is not handled by this method.
                if (q.AdminPriority == "0")
                {
                    // Only IP coverage and the registrant qualify a row here, mirroring the
                    // OP-only filter of the method above.
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition where " +
                        "IP_Covered_By like @EmpNoLike or Registered_By like @EmpNoLike "
                        , mySqlConnection);
                    // A null EmpNo widens the pattern to "%%".
                    doctormapping_to_user_mysqlComand.Parameters.AddWithValue("@EmpNoLike", "%" + q.EmpNo + "%");
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    mySqlConnection.Close();
                    // The "0" rows reformat From_Date and To_Date as day/month/year and carry the
                    // acknowledgers' names but no times.
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        DateTime dt1 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString());
                        QModel.From_Date = dt1.ToString("dd/MM/yyyy");
                        DateTime dt2 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString());
                        QModel.To_Date = dt2.ToString("dd/MM/yyyy");
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        QMSModel.Add(QModel);
                    }
                }
                else if (q.AdminPriority == "1" || q.AdminPriority == "2")
                {
                    // An unfiltered read of every row.
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition", mySqlConnection);
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    mySqlConnection.Close();
                    // In this branch From_Date and To_Date are not parsed. They carry whatever
                    // text the stored value's ToString produces, so callers can get a different
                    // date format than in the "0" branch, and a bad date does not throw.
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        QModel.From_Date = doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString();
                        QModel.To_Date = doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString();
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        QMSModel.Add(QModel);
                    }
                }
            }
            catch (Exception e)
            {

            }
            // Returns the list, which is empty if the connection or query failed.
            return QMSModel;
        }


        /// <summary>
        /// Runs the same queries and mapping as Select_Dashboard_Details_for_IP against the second
        /// server used by the OP 72 endpoint. It has no CORS attribute of its own.
        /// </summary>
        [HttpPost]
        [Route("api/License/Select_Dashboard_Details_for_IP_72_Server")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Select_Dashboard_Details_for_IP_72_Server(QMSModel q)
        {
            List<QMSModel> QMSModel = new List<QMSModel>();
            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
            try
            {
                mySqlConnection.Open();
                DataTable doctormapping_to_user_datatable = new DataTable();
                MySqlCommand doctormapping_to_user_mysqlComand;
                MySqlDataAdapter doctormapping_to_user_mysqlDataAdapter;
                DataSet doctormapping_to_user_ds = new DataSet();
                // Priorities "0", "1" and "2" are handled; any other value returns an empty list.
                if (q.AdminPriority == "0")
                {
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition where " +
                        "IP_Covered_By like @EmpNoLike or Registered_By like @EmpNoLike "
                        , mySqlConnection);
                    // As elsewhere, a null EmpNo gives a pattern that matches every non-null
                    // value.
                    doctormapping_to_user_mysqlComand.Parameters.AddWithValue("@EmpNoLike", "%" + q.EmpNo + "%");
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    mySqlConnection.Close();
                    // The dates are parsed, so a bad From_Date or To_Date ends the loop early.
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        DateTime dt1 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString());
                        QModel.From_Date = dt1.ToString("dd/MM/yyyy");
                        DateTime dt2 = DateTime.Parse(doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString());
                        QModel.To_Date = dt2.ToString("dd/MM/yyyy");
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        QMSModel.Add(QModel);
                    }
                }
                else if (q.AdminPriority == "1" || q.AdminPriority == "2")
                {
                    doctormapping_to_user_mysqlComand = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition", mySqlConnection);
                    doctormapping_to_user_mysqlDataAdapter = new MySqlDataAdapter(doctormapping_to_user_mysqlComand);
                    doctormapping_to_user_mysqlDataAdapter.Fill(doctormapping_to_user_ds, "doctormapping_to_user");
                    doctormapping_to_user_datatable = doctormapping_to_user_ds.Tables[0];
                    mySqlConnection.Close();
                    // From_Date and To_Date are passed through as raw text here, as in the
                    // matching branch of Select_Dashboard_Details_for_IP.
                    for (int i = 0; i < doctormapping_to_user_datatable.Rows.Count; i++)
                    {
                        QMSModel QModel = new QMSModel();
                        QModel.SNo = i + 1;
                        QModel.id = doctormapping_to_user_datatable.Rows[i]["id"].ToString();
                        QModel.From_Date = doctormapping_to_user_datatable.Rows[i]["From_Date"].ToString();
                        QModel.To_Date = doctormapping_to_user_datatable.Rows[i]["To_Date"].ToString();
                        QModel.Registered_By = doctormapping_to_user_datatable.Rows[i]["Registered_By"].ToString();
                        QModel.OP_Covered_By = doctormapping_to_user_datatable.Rows[i]["OP_Covered_By"].ToString();
                        QModel.IP_Covered_By = doctormapping_to_user_datatable.Rows[i]["IP_Covered_By"].ToString();
                        QModel.Requisition_Type = doctormapping_to_user_datatable.Rows[i]["Requisition_Type"].ToString();
                        QModel.Reason = doctormapping_to_user_datatable.Rows[i]["Reason"].ToString();
                        QModel.OP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["OP_Acknowledged_By"].ToString();
                        QModel.IP_Acknowledged_By = doctormapping_to_user_datatable.Rows[i]["IP_Acknowledged_By"].ToString();
                        QModel.Status = doctormapping_to_user_datatable.Rows[i]["Status"].ToString();
                        QMSModel.Add(QModel);
                    }
                }
            }
            catch (Exception e)
            {

            }
            // The possibly partial list is returned.
            return QMSModel;
        }




        /// <summary>
        /// Stamps the OP acknowledgement on one requisition. It writes the caller's
        /// OP_Acknowledged_By and the database server's current timestamp to the row whose id
        /// equals q.id, then returns q with ReturnStatus set.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_OP_Acknowledgement")]
        [ActionName("CurrentMonth")]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        public QMSModel Update_OP_Acknowledgement(QMSModel q)
        {
            try
            {
                // Building the connection inside the try means a failure there is also swallowed,
                // leaving q unchanged.
                MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=YOUR_DB_PASSWORD"));
                // The acknowledgement time comes from the database clock rather than the web
                // server's, so all stamps share one time source.
                MySqlCommand cmd = new MySqlCommand("Update doctors_leave_requisition Set OP_Acknowledged_By=@OP_Acknowledged_By, " +
                    "OP_Acknowledged_Time=(Select  current_timestamp()) where id=@id ", mySqlConnection);
                // A null name is written as empty text, which clears the acknowledger while still
                // stamping a time.
                cmd.Parameters.AddWithValue("@OP_Acknowledged_By", q.OP_Acknowledged_By ?? "");
                // The id is bound as text, and MySQL compares it with the id column.
                cmd.Parameters.AddWithValue("@id", q.id ?? "");
                cmd.CommandType = CommandType.Text;
                mySqlConnection.Open();
                // ExecuteNonQuery reports how many rows changed; this is zero when no row has the
                // given id.
                int rowAffected = cmd.ExecuteNonQuery();
                // ReturnStatus becomes 1 whenever the statement runs without throwing, even when
                // no row matched. After an exception it keeps whatever value the caller posted.
                q.ReturnStatus = 1;
                // Close is reached only on success.
                mySqlConnection.Close();
            }
            catch (Exception e)
            {

            }
            // The posted object itself is returned, so every other field simply echoes the
            // request.
            return q;
        }

    }
}
