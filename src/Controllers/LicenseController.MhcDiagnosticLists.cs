/*
 * Serves eleven HTTP POST endpoints on the license controller. Each one lists rows from the
 * his_db.mhc_process_flow_data table whose upload date falls in a range the caller sends. Three
 * endpoints narrow the rows by a fixed fragment of DoctorName, and the other eight keep only rows
 * where one test or consultation column equals 'Available'. Every endpoint takes the same path: it
 * reads From_Date and To_Date from the posted HallBookingModel, runs one parameterised SELECT
 * through MySqlDataAdapter into a DataSet, and closes the connection. It then copies twelve
 * columns of each row into a new HallBookingModel with a running serial number. Each request
 * builds its own connection and list, and nothing is kept between calls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Http;

using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using MySql.Data.MySqlClient;
using MySqlX.XDevAPI.Relational;

using System.Web.Http.Cors;

using OnlineModel;


namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns the rows in the date range whose DoctorName contains a fixed doctor-name
        /// fragment anywhere in it, because the LIKE pattern has % on both sides. Only From_Date
        /// and To_Date are read from the posted model. An empty result means either that no row
        /// matched or that the query failed, and the caller cannot tell these apart.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Prakash_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Swamikannu_Patient_Details(HallBookingModel q)
        {
            // The list is created before the try block, so the return at the end always has a
            // non-null list to hand back, even when opening the connection throws.
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // DATE() drops the time part of Uploaded_Time, and BETWEEN includes both ends. So
                // with From_Date and To_Date set to the same day, every row uploaded at any time
                // on that day is returned. If From_Date is later than To_Date, no row can match.
                // There is no ORDER BY, so rows come back in whatever order the server produces.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and DoctorName like '%PRAKASH K%' ", conn);
                // The posted dates go in as parameters rather than being pasted into the SQL text.
                // AddWithValue infers the MySQL type from the runtime value of each property.
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill puts the result into a table named by the second argument. It is the only
                // table in the new DataSet, so the next line reads it back at index 0.
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                // A filled DataTable holds its own copy of the rows, so the connection can be
                // closed here and the mapping loop below runs without it.
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    // SNo is the 1-based position in the returned order; the third row read gets
                    // SNo 3. It is not stored in the database, and the row's own identifier is in
                    // id.
                    TAT_Data.SNo = i + 1;
                    // A NULL cell holds DBNull, whose ToString gives an empty string, so NULL
                    // columns reach the model as "". A column name missing from the result instead
                    // throws an exception, which ends the loop early.
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // The catch block discards any exception, so this returns whatever was mapped before
            // the failure. If the fifth row threw, the caller gets four entries numbered 1 to 4.
            // If Open or Fill threw, the caller gets an empty list.
            return (Summary);
        }

        /// <summary>
        /// Uses the same date filter as the endpoint above but a different doctor-name fragment in
        /// the LIKE clause. The result shape, numbering and failure behaviour are the same.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Mohan_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Sivaraj_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // The % on each side lets any text come before or after the fragment, so longer
                // names containing it still match. A name that holds the same words with different
                // spacing or punctuation does not match.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and DoctorName like '%MOHAN R%' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                conn.Close();
                // When no row matches, the loop body never runs, and the endpoint returns an empty
                // list rather than null.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // Models are appended in row order, so list position and SNo always agree;
                    // entry k of the list has SNo k+1.
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            return (Summary);
        }


        /// <summary>
        /// Third endpoint filtered on a doctor-name fragment. This fragment contains spaces, so a
        /// row matches only if DoctorName holds those words in exactly that order and spacing.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_John_Smith_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Thomas_George_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            // A fresh connection object is made on every call, and the method writes to no
            // controller field, so concurrent requests share no state here.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and DoctorName like '%John Smith B%' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                // Closing before the loop keeps the time the connection is held down to the query
                // and fill. Converting the rows afterwards does not touch the database.
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // Each loop pass creates a new model instance, so no two list entries share an
                    // object.
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // The list is built and returned within the call; the controller keeps no reference to
            // it.
            return (Summary);
        }


        /// <summary>
        /// Lists rows in the date range whose XRay column equals 'Available' exactly. Rows holding
        /// NULL or any other value in that column are left out. The doctor name plays no part here.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_XRay_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_XRay_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // The date test and the column test are joined by AND, so a row must pass both.
                // 'Available' is written into the SQL as a literal, so only the two dates come
                // from the request.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and XRay = 'Available' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                // The DataTable created a few lines above is replaced here by the one that Fill
                // produced. From this point, dt refers to the query result.
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    // BillDate is copied as the string form of whatever the cell holds, so its
                    // text format depends on the column type and the server's culture, not on this
                    // method.
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // On success this holds one entry per row that passed both filters. After an exception
            // it holds only the entries mapped before it, possibly none.
            return (Summary);
        }


        /// <summary>
        /// Same as the XRay list but filtered on the USG column. The filter value, date handling
        /// and result mapping are identical, so a change to one of these lists usually needs the
        /// same change in its siblings.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_USG_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_USG_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // Only the column name after the date test differs from the other test lists.
                // Renaming that column in the table would make Fill throw, and this endpoint would
                // then return an empty list.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and USG = 'Available' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    // Numbering restarts at 1 on every request, because i is local to this loop.
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    // Registration_Bill is passed through ToString like the other fields. If the
                    // column is numeric, a stored 250 reaches the model as the string "250".
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // An empty result does not show whether the query failed or simply matched nothing, so
            // callers needing that distinction cannot get it from this endpoint.
            return (Summary);
        }



        /// <summary>
        /// Returns the rows in the range whose ECG column equals 'Available'. It uses the same
        /// twelve-field mapping and the same failure behaviour as the other test lists.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_ECG_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_ECG_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // A row listed here may also appear in the USG, Echo or other lists. Each endpoint
                // tests one column independently, so the lists can overlap.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and ECG = 'Available' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                // The DataSet and its table stay in memory after the close; only the network
                // connection is released.
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // Each appended model carries the row's DoctorName even though this endpoint
                    // does not filter on it.
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // The caller always gets a list object back, even when the request fails.
            return (Summary);
        }


        /// <summary>
        /// Filters on the Echo column being exactly 'Available', within the inclusive upload-date
        /// range read from q.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Echo_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Echo_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // Uploaded_Time is the only date used for the range. BillDate is returned but not
                // filtered, so a row billed outside the range still appears if it was uploaded
                // inside it.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Echo = 'Available' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    // SNo is recalculated on every call. The same row can therefore get a
                    // different number in a later request if other rows in the range are added or
                    // the server returns a different order.
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // Appending here is the only place the list grows. Nothing is removed or
                    // reordered after the loop.
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            return (Summary);
        }


        /// <summary>
        /// Lists rows in the upload-date range whose TMT column equals 'Available'. Apart from that
        /// column name, its code matches the neighbouring test lists.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_TMT_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_TMT_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // Because the filter is an equality on a fixed literal, stored values with
                // trailing text such as 'Available ' may fail to match. Whether trailing spaces
                // count depends on the column's type and collation.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and TMT = 'Available' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                // The connection is closed before any row is read from dt, so this loop puts no
                // load on the connection pool.
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // All twelve copied fields are strings. Numeric or date columns lose their
                    // original type on the way into the model.
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // Returns the mapped list. Both a failure and a range with no matches give an empty
            // list.
            return (Summary);
        }


        /// <summary>
        /// Returns the rows in the range whose Mammo column equals 'Available'. Only the date
        /// fields of the posted model affect the result.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Mammo_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Mammo_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // The table is named with its schema, his_db, so the query does not depend on
                // which database the connection selects by default.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Mammo = 'Available' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    // Row 1 of the result gets SNo 1, row 2 gets SNo 2, and so on, regardless of
                    // the rows' id values.
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // If a row's column lookup throws, the models already appended stay in the
                    // list, and that row and all later ones are left out.
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // The returned list may be partial if an exception occurred during mapping.
            return (Summary);
        }


        /// <summary>
        /// Filters on the BMD column being exactly 'Available', otherwise following the same query,
        /// close and map steps as every other endpoint here.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_BMD_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_BMD_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // SELECT * returns every column of the table, but only twelve are copied. Columns
                // added to the table later are fetched and ignored unless the mapping below is
                // extended.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and BMD = 'Available' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                // The fill above has finished, so the connection is no longer needed here.
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // Every appended model keeps SNo, id and the other ten fields; fields of
                    // HallBookingModel not set here keep the defaults the model gives them.
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // A caller that sends a range with no BMD rows gets an empty list, just as it would
            // after an exception.
            return (Summary);
        }


        /// <summary>
        /// Lists rows in the range where the Gastroenterology_Consultation column equals
        /// 'Available'. This is the only consultation-based filter among the endpoints.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Gastroenterology_Consultation_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Gastroenterology_Consultation_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> Summary = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // The SQL is split across concatenated literals, including an empty one. The
                // pieces join into a single statement with an extra space before the column name,
                // which MySQL ignores.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and " +
                "" +" Gastroenterology_Consultation = 'Available' ", conn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];
                // As in each endpoint here, the explicit close comes after Fill. Fill leaves an
                // already open connection open, so without this line the connection would stay
                // open for the rest of the request.
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HallBookingModel TAT_Data = new HallBookingModel();
                    TAT_Data.SNo = i + 1;
                    TAT_Data.id = dt.Rows[i]["id"].ToString();
                    TAT_Data.UHID = dt.Rows[i]["UHID"].ToString();
                    TAT_Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    TAT_Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    TAT_Data.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    TAT_Data.Department = dt.Rows[i]["Department"].ToString();
                    TAT_Data.BillDate = dt.Rows[i]["BillDate"].ToString();
                    TAT_Data.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    TAT_Data.CountryType = dt.Rows[i]["CountryType"].ToString();
                    TAT_Data.PatientType = dt.Rows[i]["PatientType"].ToString();
                    TAT_Data.PackageName = dt.Rows[i]["PackageName"].ToString();
                    TAT_Data.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // The mapping is the same as in the other ten endpoints. A field added to
                    // HallBookingModel must be copied in every one of them to appear in all the
                    // lists.
                    Summary.Add(TAT_Data);
                }
            }
            catch (Exception ex)
            {
            }
            // This is the last endpoint in the group and behaves like the others on failure: any
            // exception is swallowed, and the list built so far is returned.
            return (Summary);
        }
    }
}
