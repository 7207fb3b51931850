/*
 * Serves HTTP POST endpoints that report billed revenue for a list of patient identifiers from
 * test.ci_revenue, record training sessions and their participants in the hall_booking database,
 * return lookup lists for the training form, and fetch an employee's ID and name from a SQL Server
 * stored procedure. QMSModel is both the request body and the response, so most methods fill
 * fields on the object they received or on new instances. Each method opens its own connection
 * from CommonClass.getconnection, and any exception is caught inside the method, which then
 * returns whatever it had built so far. The Training_Returns_ID produced by the two
 * training-return inserts is the value that Insert_Training_Employee_Details writes into
 * Employee_Details, read from the first element of its list.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using MySql.Data;
using System.Data;
using MySql.Data.MySqlClient;
using System.Net.Http.Headers;
using System.Web;
using System.DirectoryServices;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using EVVOTEC.Models;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns every bill line of each bill that touched one of the requested patient numbers
        /// within the date range, one QMSModel per row. On any failure the list holds only the rows
        /// mapped before the exception, which may be none.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Revenue_for_Given_UHID_Raw_Data_for_Website_Appointments")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Revenue_for_Given_UHID_Raw_Data_for_Website_Appointments(QMSModel q)
        {
            // Created before the try block so the method can still return it, possibly empty, when
            // the query throws.
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=test"));
            try
            {
                DataTable dt = new DataTable();
                // The inner query collects the distinct bill numbers (grouped by revenue_bill_no)
                // that have at least one row dated from FromDate to ToDate, with revenue_mrn in
                // the list and a department not containing "Oncology". The outer query then
                // returns all rows of those bills with no date or department filter, so a bill
                // with one qualifying line also brings back its other lines. Example: bill B has a
                // Cardiology line in range and an Oncology line, and both are returned.
                MySqlCommand Stmt = new MySqlCommand("Select revenue_bill_date,revenue_bill_no,revenue_mrn,revenue_patient_name,revenue_adm_doctor,revenue_department,revenue_encounter_type,revenue_bill_amount from test.ci_revenue where revenue_bill_no in (Select revenue_bill_no from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") and revenue_department not like '%Oncology%' group by revenue_bill_no) ", con);
                // The IN-clause text comes from InListNames(q.UHID), and AddInList is called with
                // the same q.UHID on this same command before it runs, so the generated list text
                // and the parameters added here come from one source value.
                AddInList(Stmt, q.UHID);
                // Both dates are bound as strings and compared against Date(revenue_bill_date), so
                // the "between" range includes both end days.
                Stmt.Parameters.AddWithValue("@FromDate", Convert.ToString(q.FromDate));
                Stmt.Parameters.AddWithValue("@ToDate", Convert.ToString(q.ToDate));
                con.Open();
                MySqlDataAdapter Adap = new MySqlDataAdapter(Stmt);
                DataSet ds = new DataSet();
                // The table name passed to Fill has no effect on the result, because the rows are
                // read back through Tables[0].
                Adap.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                con.Close();
                // Every column is converted with ToString, so a database NULL becomes an empty
                // string rather than null in the response.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    // SNo is the 1-based row position in the result, not a database key. The third
                    // row gets SNo 3.
                    l.SNo = i + 1;
                    l.revenue_bill_date = dt.Rows[i]["revenue_bill_date"].ToString();
                    l.revenue_bill_no = dt.Rows[i]["revenue_bill_no"].ToString();
                    l.revenue_mrn = dt.Rows[i]["revenue_mrn"].ToString();
                    l.revenue_patient_name = dt.Rows[i]["revenue_patient_name"].ToString();
                    l.revenue_adm_doctor = dt.Rows[i]["revenue_adm_doctor"].ToString();
                    l.revenue_department = dt.Rows[i]["revenue_department"].ToString();
                    l.revenue_encounter_type = dt.Rows[i]["revenue_encounter_type"].ToString();
                    l.revenue_bill_amount = dt.Rows[i]["revenue_bill_amount"].ToString();
                    loclist.Add(l);
                }
            }
            catch (Exception ex)
            {

            }
            return loclist;
        }
        /// <summary>
        /// Runs the same SQL, parameters and row mapping as the website-appointments raw-data
        /// endpoint above, so both routes return identical results for the same request.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Revenue_for_Given_UHID_Raw_Data_for_Practo")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Revenue_for_Given_UHID_Raw_Data_for_Practo(QMSModel q)
        {
            // Returned as is, possibly empty, if anything in the try block throws.
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=test"));
            try
            {
                DataTable dt = new DataTable();
                // All lines of bills that have at least one in-range, non-Oncology line for a
                // listed patient number. Lines on the same bill outside the range or in Oncology
                // are included as well.
                MySqlCommand Stmt = new MySqlCommand("Select revenue_bill_date,revenue_bill_no,revenue_mrn,revenue_patient_name,revenue_adm_doctor,revenue_department,revenue_encounter_type,revenue_bill_amount from test.ci_revenue where revenue_bill_no in (Select revenue_bill_no from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") and revenue_department not like '%Oncology%' group by revenue_bill_no) ", con);
                AddInList(Stmt, q.UHID);
                Stmt.Parameters.AddWithValue("@FromDate", Convert.ToString(q.FromDate));
                Stmt.Parameters.AddWithValue("@ToDate", Convert.ToString(q.ToDate));
                con.Open();
                MySqlDataAdapter Adap = new MySqlDataAdapter(Stmt);
                DataSet ds = new DataSet();
                // The adapter uses the command's already open connection, and the rows are read
                // back by position through Tables[0].
                Adap.Fill(ds, "drug_fomulary");
                dt = ds.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    // 1-based position in this result set.
                    l.SNo = i + 1;
                    l.revenue_bill_date = dt.Rows[i]["revenue_bill_date"].ToString();
                    l.revenue_bill_no = dt.Rows[i]["revenue_bill_no"].ToString();
                    l.revenue_mrn = dt.Rows[i]["revenue_mrn"].ToString();
                    l.revenue_patient_name = dt.Rows[i]["revenue_patient_name"].ToString();
                    l.revenue_adm_doctor = dt.Rows[i]["revenue_adm_doctor"].ToString();
                    l.revenue_department = dt.Rows[i]["revenue_department"].ToString();
                    l.revenue_encounter_type = dt.Rows[i]["revenue_encounter_type"].ToString();
                    l.revenue_bill_amount = dt.Rows[i]["revenue_bill_amount"].ToString();
                    loclist.Add(l);
                }
            }
            catch (Exception ex)
            {

            }
            return loclist;
        }

        /// <summary>
        /// Writes two totals onto the request object and returns it: Revenue, the sum of bill
        /// amounts, and Patient_Count, a row count. If the first query fails, neither is set. If
        /// only the second fails, Revenue is already filled in.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Revenue_for_Given_UHID_for_Website_Appointments")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Revenue_for_Given_UHID_for_Website_Appointments(QMSModel q)
        {
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=test"));
            try
            {
                DataTable dt = new DataTable();
                // Sums revenue_bill_amount only over rows in the date range for the listed patient
                // numbers whose department does not contain "Oncology".
                MySqlCommand Stmt = new MySqlCommand("Select Sum(revenue_bill_amount) as revenue_bill_amount from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") and revenue_department not like '%Oncology%' ", con);
                AddInList(Stmt, q.UHID);
                Stmt.Parameters.AddWithValue("@FromDate", Convert.ToString(q.FromDate));
                Stmt.Parameters.AddWithValue("@ToDate", Convert.ToString(q.ToDate));
                con.Open();
                // An aggregate without GROUP BY yields exactly one row, so the loop runs once.
                // When no rows match, SUM gives NULL, and DBNull.ToString() sets Revenue to an
                // empty string rather than "0".
                MySqlDataReader m = Stmt.ExecuteReader();
                while (m.Read())
                {
                    q.Revenue = m["revenue_bill_amount"].ToString();
                }
                // The connection is closed here and reopened below, because a second command
                // cannot run on this connection while the open reader is still in use.
                con.Close();
                // A new command object needs its own IN-list and date parameters, so AddInList and
                // the two dates are applied again. This count has no Oncology filter, so it covers
                // a wider set of rows than the revenue sum.
                Stmt = new MySqlCommand("Select Count(*) as Patient_Count from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") ", con);
                AddInList(Stmt, q.UHID);
                Stmt.Parameters.AddWithValue("@FromDate", Convert.ToString(q.FromDate));
                Stmt.Parameters.AddWithValue("@ToDate", Convert.ToString(q.ToDate));
                con.Open();
                m = Stmt.ExecuteReader();
                while (m.Read())
                {
                    // COUNT(*) counts matching rows, not distinct patients. Example: one patient
                    // with three rows in range gives "3".
                    q.Patient_Count = m["Patient_Count"].ToString();
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Calls the Insert_training_returns stored procedure with the session details and copies
        /// the generated ID back onto q. ReturnStatus becomes 1 only when the procedure call
        /// completes. Otherwise q comes back with ReturnStatus unchanged.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Insert_Training_Returns_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Training_Returns_Details(QMSModel q)
        {
            try
            {
                MySqlConnection DBConn;
                DBConn = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));

                // With CommandType.StoredProcedure the command text is the procedure name, and
                // each parameter is matched by name to the procedure's arguments.
                MySqlCommand cmd = new MySqlCommand("Insert_training_returns", DBConn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new MySqlParameter("From_Date", q.From_Date));
                cmd.Parameters.Add(new MySqlParameter("FromTime", q.FromTime));
                cmd.Parameters.Add(new MySqlParameter("To_Date", q.To_Date));
                cmd.Parameters.Add(new MySqlParameter("ToTime", q.ToTime));
                cmd.Parameters.Add(new MySqlParameter("Name_of_the_Training", q.Name_of_the_Training));
                cmd.Parameters.Add(new MySqlParameter("Area_of_Training", q.Area_of_Training));
                cmd.Parameters.Add(new MySqlParameter("Type_of_Training", q.Type_of_Training));
                cmd.Parameters.Add(new MySqlParameter("Department", q.Department));
                cmd.Parameters.Add(new MySqlParameter("Training_hrs", q.Training_hrs));
                cmd.Parameters.Add(new MySqlParameter("No_of_participants", q.No_of_participants));
                cmd.Parameters.Add(new MySqlParameter("Trainer_EmpID", q.Trainer_EmpID));
                cmd.Parameters.Add(new MySqlParameter("Trainer_Name", q.Trainer_Name));
                cmd.Parameters.Add(new MySqlParameter("Emp_Type", q.Emp_Type));
                cmd.Parameters.Add(new MySqlParameter("Training_source", q.Training_source));
                cmd.Parameters.Add(new MySqlParameter("Training_Vendor_Name", q.Training_Vendor_Name));
                cmd.Parameters.Add(new MySqlParameter("Location", q.Location));
                cmd.Parameters.Add(new MySqlParameter("RegisteredBy", q.RegisteredBy));
                // This parameter is added without a value and marked Output, so the procedure
                // assigns it. It is declared as a 32-bit integer.
                cmd.Parameters.Add(new MySqlParameter("Training_Returns_ID", MySqlDbType.Int32));
                cmd.Parameters["Training_Returns_ID"].Direction = ParameterDirection.Output;
                DBConn.Open();
                int nrw = cmd.ExecuteNonQuery();
                // The output value is read only after ExecuteNonQuery returns and is stored as a
                // string. A NULL output would become an empty string.
                q.Training_Returns_ID = cmd.Parameters["Training_Returns_ID"].Value.ToString();
                // Set after the ID is read, so 1 means both the insert and the ID read-back
                // succeeded.
                q.ReturnStatus = 1;
                DBConn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Inserts the training return through the same stored procedure as
        /// Insert_Training_Returns_Details, then adds one Employee_Details row for the session
        /// using that new ID, with '-' in the employee and assessment columns. Both steps share one
        /// try block: a failure in the procedure skips the second insert, while a failure in the
        /// second insert leaves q already carrying the ID and ReturnStatus 1.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Insert_Training_Returns_Details_for_other_than_Onroll")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Training_Returns_Details_for_other_than_Onroll(QMSModel q)
        {
            try
            {
                MySqlConnection DBConn;
                DBConn = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));

                MySqlCommand cmd = new MySqlCommand("Insert_training_returns", DBConn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new MySqlParameter("From_Date", q.From_Date));
                cmd.Parameters.Add(new MySqlParameter("FromTime", q.FromTime));
                cmd.Parameters.Add(new MySqlParameter("To_Date", q.To_Date));
                cmd.Parameters.Add(new MySqlParameter("ToTime", q.ToTime));
                cmd.Parameters.Add(new MySqlParameter("Name_of_the_Training", q.Name_of_the_Training));
                cmd.Parameters.Add(new MySqlParameter("Area_of_Training", q.Area_of_Training));
                cmd.Parameters.Add(new MySqlParameter("Type_of_Training", q.Type_of_Training));
                cmd.Parameters.Add(new MySqlParameter("Department", q.Department));
                cmd.Parameters.Add(new MySqlParameter("Training_hrs", q.Training_hrs));
                cmd.Parameters.Add(new MySqlParameter("No_of_participants", q.No_of_participants));
                cmd.Parameters.Add(new MySqlParameter("Trainer_EmpID", q.Trainer_EmpID));
                cmd.Parameters.Add(new MySqlParameter("Trainer_Name", q.Trainer_Name));
                cmd.Parameters.Add(new MySqlParameter("Emp_Type", q.Emp_Type));
                cmd.Parameters.Add(new MySqlParameter("Training_source", q.Training_source));
                cmd.Parameters.Add(new MySqlParameter("Training_Vendor_Name", q.Training_Vendor_Name));
                cmd.Parameters.Add(new MySqlParameter("Location", q.Location));
                cmd.Parameters.Add(new MySqlParameter("RegisteredBy", q.RegisteredBy));
                cmd.Parameters.Add(new MySqlParameter("Training_Returns_ID", MySqlDbType.Int32));
                cmd.Parameters["Training_Returns_ID"].Direction = ParameterDirection.Output;
                DBConn.Open();
                int nrw = cmd.ExecuteNonQuery();
                // This ID is used below as @p0, so the Employee_Details insert must run after the
                // procedure has returned it.
                q.Training_Returns_ID = cmd.Parameters["Training_Returns_ID"].Value.ToString();
                q.ReturnStatus = 1;
                DBConn.Close();

                // Placeholders match the column list by position. @p0 to @p16 cover
                // Training_Return_ID through RegisteredBy, RegisteredDate is filled by the
                // server's current_timestamp(), @p17 is Training_Vendor_Name, and the last four
                // columns get the literal '-'.
                cmd = new MySqlCommand(" insert into Employee_Details (Training_Return_ID,From_Date,FromTime,To_Date,ToTime,Name_of_the_Training,Area_of_Training,Type_of_Training,Department,Training_hrs,No_of_participants,Trainer_EmpID,Trainer_Name,Emp_Type,Training_source,Location,RegisteredBy,RegisteredDate,Training_Vendor_Name,EmpID,EmpName,Assessment_Score,Assessment_Type) values(" +
                    "@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16," +
                    "(Select current_timestamp()),@p17,'-','-','-','-') ", DBConn);
                // Array index equals placeholder number, so inserting or reordering an entry
                // shifts every later value into the wrong column. Example: values[17] is
                // Training_Vendor_Name, bound as @p17.
                object[] values = { q.Training_Returns_ID, q.From_Date, q.FromTime, q.To_Date, q.ToTime, q.Name_of_the_Training, q.Area_of_Training, q.Type_of_Training, q.Department, q.Training_hrs, q.No_of_participants, q.Trainer_EmpID, q.Trainer_Name, q.Emp_Type, q.Training_source, q.Location, q.RegisteredBy, q.Training_Vendor_Name };
                for (int p = 0; p < values.Length; p++)
                    cmd.Parameters.AddWithValue("@p" + p, Convert.ToString(values[p]));
                cmd.CommandType = CommandType.Text;
                // The same connection object, closed after the procedure call, is reopened for
                // this insert.
                DBConn.Open();
                int nrw1 = cmd.ExecuteNonQuery();
                DBConn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }
        /// <summary>
        /// Inserts one Employee_Details row per element of Ques, each with the participant's Empno,
        /// Name, Score and Assessment_Type. It returns a new, empty QMSModel, so the response
        /// carries no row count or status. An empty list inserts nothing.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Insert_Training_Employee_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Training_Employee_Details(List<QMSModel> Ques)
        {
            QMSModel q = new QMSModel();
            try
            {
                String Tid = System.Web.HttpContext.Current.Request.Headers.Get("Training_Returns_ID");

                // A single connection object is reused, opened and closed once per row. If an
                // insert throws, the loop stops, and rows already inserted are not removed by this
                // method.
                MySqlConnection DBConn = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));
                foreach (QMSModel Qs in Ques)
                {
                    MySqlCommand cmd = new MySqlCommand(" insert into Employee_Details (Training_Return_ID,From_Date,FromTime,To_Date,ToTime,Name_of_the_Training,Area_of_Training,Type_of_Training,Department,Training_hrs,No_of_participants,Trainer_EmpID,Trainer_Name,Emp_Type,Training_source,Location,RegisteredBy,RegisteredDate,Training_Vendor_Name,EmpID,EmpName,Assessment_Score,Assessment_Type) values(" +
                        "@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16," +
                        "(Select current_timestamp()),@p17,@p18,@p19,@p20,@p21) ", DBConn);
                    // Training_Return_ID is always taken from Ques[0], so every row in the batch
                    // gets the first element's ID. Only the first element needs it set. Indices 18
                    // to 21 fill EmpID, EmpName, Assessment_Score and Assessment_Type, after the
                    // @p17 vendor name.
                    object[] values = { Ques[0].Training_Returns_ID, Qs.From_Date, Qs.FromTime, Qs.To_Date, Qs.ToTime, Qs.Name_of_the_Training, Qs.Area_of_Training, Qs.Type_of_Training, Qs.Department, Qs.Training_hrs, Qs.No_of_participants, Qs.Trainer_EmpID, Qs.Trainer_Name, Qs.Emp_Type, Qs.Training_source, Qs.Location, Qs.RegisteredBy, Qs.Training_Vendor_Name, Qs.Empno, Qs.Name, Qs.Score, Qs.Assessment_Type };
                    for (int p = 0; p < values.Length; p++)
                        cmd.Parameters.AddWithValue("@p" + p, Convert.ToString(values[p]));
                    cmd.CommandType = CommandType.Text;
                    DBConn.Open();
                    int nrw1 = cmd.ExecuteNonQuery();
                    DBConn.Close();
                }
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns each row of type_of_training as an id and Training_Type pair. The request body
        /// is not read.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Type_of_Training")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Type_of_Training(QMSModel q)
        {
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Reads the full table with no filter or ORDER BY, so the list order is whatever
                // the server returns.
                MySqlCommand Stmt = new MySqlCommand("SELECT * FROM hall_booking.type_of_training", con);
                MySqlDataAdapter Adap = new MySqlDataAdapter(Stmt);
                DataSet ds = new DataSet();
                Adap.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    // SNo is the 1-based position in this list, separate from the table's id.
                    l.SNo = i + 1;
                    l.id = dt.Rows[i]["id"].ToString();
                    l.Training_Type = dt.Rows[i]["Training_Type"].ToString();
                    loclist.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return loclist;
        }
        /// <summary>
        /// Returns each row of area_of_training as an id and Area_Name pair. The request body is
        /// not read, and an error yields the rows mapped so far.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Area_of_Training")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Area_of_Training(QMSModel q)
        {
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand Stmt = new MySqlCommand("SELECT * FROM hall_booking.area_of_training", con);
                MySqlDataAdapter Adap = new MySqlDataAdapter(Stmt);
                DataSet ds = new DataSet();
                Adap.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.SNo = i + 1;
                    l.id = dt.Rows[i]["id"].ToString();
                    l.Area_Name = dt.Rows[i]["Area_Name"].ToString();
                    loclist.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return loclist;
        }
        /// <summary>
        /// Returns each row of training_source as an id and Training_Source pair. The request body
        /// is not read.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Source_of_Training")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Source_of_Training(QMSModel q)
        {
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand Stmt = new MySqlCommand("SELECT * FROM hall_booking.training_source", con);
                MySqlDataAdapter Adap = new MySqlDataAdapter(Stmt);
                DataSet ds = new DataSet();
                Adap.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.SNo = i + 1;
                    l.id = dt.Rows[i]["id"].ToString();
                    l.Training_Source = dt.Rows[i]["Training_Source"].ToString();
                    loclist.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return loclist;
        }
        /// <summary>
        /// Returns each row of employee_type as an id and Employee_Type pair. The request body is
        /// not read.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Employee_Type")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Employee_Type(QMSModel q)
        {
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand Stmt = new MySqlCommand("SELECT * FROM hall_booking.employee_type", con);
                MySqlDataAdapter Adap = new MySqlDataAdapter(Stmt);
                DataSet ds = new DataSet();
                Adap.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.SNo = i + 1;
                    l.id = dt.Rows[i]["id"].ToString();
                    l.Employee_Type = dt.Rows[i]["Employee_Type"].ToString();
                    loclist.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return loclist;
        }
        /// <summary>
        /// Returns each row of department_list as an id and Department pair. The request body is
        /// not read.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Department_List")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_List(QMSModel q)
        {
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand Stmt = new MySqlCommand("SELECT * FROM hall_booking.department_list", con);
                MySqlDataAdapter Adap = new MySqlDataAdapter(Stmt);
                DataSet ds = new DataSet();
                Adap.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.SNo = i + 1;
                    l.id = dt.Rows[i]["id"].ToString();
                    l.Department = dt.Rows[i]["Department"].ToString();
                    loclist.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return loclist;
        }
        /// <summary>
        /// Returns each row of location_list as an id and Location pair. The request body is not
        /// read.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Location_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Location_Details(QMSModel q)
        {
            List<QMSModel> loclist = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand Stmt = new MySqlCommand("SELECT * FROM hall_booking.location_list", con);
                MySqlDataAdapter Adap = new MySqlDataAdapter(Stmt);
                DataSet ds = new DataSet();
                Adap.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.SNo = i + 1;
                    l.id = dt.Rows[i]["id"].ToString();
                    l.Location = dt.Rows[i]["Location"].ToString();
                    loclist.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return loclist;
        }
        /// <summary>
        /// Looks up one employee by q.EmpNo through the Essl_Emp_Fetch stored procedure on SQL
        /// Server and sets EmployeeID and EmployeeName on q. When no row comes back, q is returned
        /// unchanged.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Employee_Details_from_ESSL")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Employee_Details_from_ESSL(QMSModel q)
        {
            List<QMSModel> loclist = new List<QMSModel>();
            // This endpoint uses the SqlClient provider for SQL Server, not the MySQL client used
            // by the other methods in this file.
            System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(CommonClass.getconnection(@"Data Source=10.10.250.181;Initial Catalog=mgmhR;User ID=mgmhc ;Password=<password>"));
            try
            {

                System.Data.SqlClient.SqlCommand Stmt = new System.Data.SqlClient.SqlCommand("Essl_Emp_Fetch", con);
                // The parameter is added before CommandType is changed, which is fine because
                // parameters are only sent when the command executes.
                Stmt.Parameters.AddWithValue("@empid", q.EmpNo);
                Stmt.CommandType = CommandType.StoredProcedure;
                con.Open();
                System.Data.SqlClient.SqlDataAdapter sda = new System.Data.SqlClient.SqlDataAdapter(Stmt);
                System.Data.DataSet ds = new System.Data.DataSet();
                sda.Fill(ds);
                // Only the first row of the first result set is used. Any further matching rows
                // are ignored.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Columns are read by position, not name: column 1 goes to EmployeeName and
                    // column 0 to EmployeeID. Changing the procedure's column order would swap or
                    // break these values.
                    q.EmployeeName = ds.Tables[0].Rows[0][1].ToString();
                    q.EmployeeID = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs on both success and failure. It is the only method here that closes its
                // connection in a finally block.
                con.Close();
            }
            return q;
        }

    }
}
