/*
 * Serves eleven POST endpoints, each returning rows of his_db.mhc_process_flow_data whose
 * DATE(Uploaded_Time) falls inside the caller's From_Date..To_Date range. Each endpoint adds one
 * more condition: a service column equal to 'Available' (Pap_Smear, Opthal,
 * Cardiology_Consultation, ENT_Consultation, Dental_Consultation, Obgyn_Consultation,
 * Urology_Consultation, Audio, PFT) or a CountryType test. Every action follows the same path:
 * open a MySQL connection, fill a DataSet through a parameterized command, close the connection,
 * then copy twelve columns of each row into a new HallBookingModel numbered by a 1-based SNo. The
 * actions share no state, since each builds its own connection, table and list per request, so
 * they can be called in any order. Only From_Date and To_Date are read from the posted model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using OnlineModel;
using System.Web.Http.Cors;
using System.Web.Http;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
    {
    public partial class LicenseController : ApiController
        {
            #region MHC Process Flow DAta Get method
        /// <summary>
        /// Returns the rows uploaded within q.From_Date..q.To_Date whose Pap_Smear column holds
        /// 'Available'; the Route attribute fixes the URL callers post to, and the posted body is
        /// bound into q.
        /// </summary>
        [HttpPost, Route("api/License/Get_Pap_Smear_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Pap_Smear_Patient_List(HallBookingModel q)
            {
            // The list is created before the try so the method can still return it, empty or
            // partly filled, when any step inside the try throws.
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            // The connection string passed to MySqlConnection is whatever
            // CommonClass.getconnection returns for the given argument.
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                // The connection is opened by hand, so Fill below runs on the already open
                // connection and leaves it open; that is why Close is called explicitly after the
                // fill.
                con.Open();
                // This empty table is only a placeholder; it is replaced by the table that Fill
                // creates inside mysample.
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // DATE() drops the time part of Uploaded_Time and BETWEEN includes both ends, so
                // when From_Date and To_Date are the same day, a row uploaded at 23:59 on that day
                // still matches; a row whose Pap_Smear is NULL never matches.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Pap_Smear = 'Available' ", con);
                // The dates travel as command parameters instead of being pasted into the SQL
                // text, and AddWithValue picks the parameter type from the runtime type of the
                // value supplied.
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                // Fill runs the SELECT and loads every matching row into a new table named
                // mhc_process_flow_data; with no matches that table has zero rows, the loop below
                // does nothing and an empty list is returned.
                da.Fill(mysample, "mhc_process_flow_data");
                // mysample held no tables before Fill, so index 0 is the table Fill just created.
                dt = mysample.Tables[0];
                // The rows now sit in memory in dt, so the connection can be released before the
                // mapping loop runs.
                con.Close();
                // Rows are taken in the order the server returned them; the query has no ORDER BY,
                // so it does not fix that order.
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    // SNo is the 1-based position within this one response, not a stored key: the
                    // third row gets SNo 3, and the same record can get a different SNo under
                    // another date range.
                    Obj.SNo = (i + 1);
                    // Columns are read by name from the SELECT * result, so a column absent from
                    // the table makes the indexer throw, ending the loop with the rows mapped so
                    // far; a NULL column arrives as DBNull, whose ToString gives an empty string.
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    // BillDate becomes text through ToString, so its shape depends on the column
                    // type: a date value is formatted with the server's current culture, while a
                    // text column passes through as stored.
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    // Each row becomes its own HallBookingModel appended in row order, so list
                    // index i holds the row with SNo i + 1.
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            // This is reached after a normal run and after a caught exception; in the second case
            // the list holds only the rows mapped before the throw, possibly none.
            return ObjList;
            }        
        /// <summary>
        /// Follows the same flow as the Pap_Smear list but filters on Opthal, so a row with both
        /// columns 'Available' appears in both responses, each numbered from 1.
        /// </summary>
        [HttpPost, Route("api/License/Get_Opthal_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Opthal_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // Only the Opthal column decides membership here; the date window still covers
                // whole days of Uploaded_Time, inclusive at both ends.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Opthal = 'Available' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    // Numbering restarts at 1 for this response, so a row's SNo here need not
                    // match its SNo in any other list.
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();                    
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    // Every field, Registration_Bill included, is sent as a string whatever its
                    // column type, so numeric or date columns reach the client as text.
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose Cardiology_Consultation column is 'Available'; the
        /// mapping is identical to the other actions.
        /// </summary>
        [HttpPost, Route("api/License/Get_Cardiology_Consultation_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Cardiology_Consultation_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // Each action carries its own copy of this SQL text, so changing the filter column
                // here affects only this endpoint.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Cardiology_Consultation = 'Available' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                // Closing before the mapping loop keeps the connection open only for the length of
                // the query.
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose ENT_Consultation column is 'Available'.
        /// </summary>
        [HttpPost, Route("api/License/Get_ENT_Consultation_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_ENT_Consultation_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // If ENT_Consultation were missing from the table, MySQL would reject the
                // statement, Fill would throw, and the still-empty list would be returned.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and ENT_Consultation = 'Available' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose Dental_Consultation column is 'Available'.
        /// </summary>
        [HttpPost, Route("api/License/Get_Dental_Consultation_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Dental_Consultation_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // The date parameters are bound the same way as in the other actions, so a
                // From_Date later than To_Date makes BETWEEN match nothing and yields an empty
                // list.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Dental_Consultation = 'Available' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                // From here on the method works only on the in-memory table and touches no
                // database object.
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose Obgyn_Consultation column is 'Available'.
        /// </summary>
        [HttpPost, Route("api/License/Get_Obgyn_Consultation_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Obgyn_Consultation_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // The 'Available' literal is part of the SQL text, not a parameter, so the
                // accepted value can only be changed by editing this string.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Obgyn_Consultation = 'Available' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose Urology_Consultation column is 'Available'.
        /// </summary>
        [HttpPost, Route("api/License/Get_Urology_Consultation_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Urology_Consultation_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Urology_Consultation = 'Available' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            // The caller receives the same list type whether the query succeeded, matched nothing,
            // or failed partway through the mapping.
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose Audio column is 'Available'.
        /// </summary>
        [HttpPost, Route("api/License/Get_Audio_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Audio_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // The missing spaces around = in Audio='Available' make no difference to how MySQL
                // parses the condition.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and Audio='Available' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose PFT column is 'Available'.
        /// </summary>
        [HttpPost, Route("api/License/Get_PFT_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_PFT_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // A row can be returned by this action and by any of the service lists at once,
                // because each endpoint tests only its own column.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and PFT='Available' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose CountryType is anything other than 'Domestic'; the
        /// actual CountryType value is copied into each result, so callers can tell the
        /// non-domestic values apart.
        /// </summary>
        [HttpPost, Route("api/License/Get_International_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_International_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // In SQL, NULL != 'Domestic' is unknown rather than true, so a row with a NULL
                // CountryType is excluded here as well as by the Domestic query.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and CountryType!='Domestic' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    // CountryType is echoed back, so each result row shows which non-domestic
                    // value made it match.
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            return ObjList;
            }
        /// <summary>
        /// Lists rows in the date window whose CountryType is exactly 'Domestic'.
        /// </summary>
        [HttpPost, Route("api/License/Get_Domestic_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Domestic_Patient_List(HallBookingModel q)
            {
            List<HallBookingModel> ObjList = new List<HallBookingModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {

                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet mysample = new DataSet();
                // Together with the International query, this splits a date window by CountryType:
                // given three matching rows with 'Domestic', some other value and NULL, this
                // returns one row, International returns one, and the NULL row appears in neither.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and CountryType='Domestic' ", con);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(mysample, "mhc_process_flow_data");
                dt = mysample.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    HallBookingModel Obj = new HallBookingModel();
                    Obj.SNo = (i + 1);
                    Obj.id = dt.Rows[i]["id"].ToString();
                    Obj.UHID = dt.Rows[i]["UHID"].ToString();
                    Obj.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Obj.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Obj.DoctorName = dt.Rows[i]["DoctorName"].ToString();
                    Obj.Department = dt.Rows[i]["Department"].ToString();
                    Obj.BillDate = dt.Rows[i]["BillDate"].ToString();
                    Obj.ServiceCode = dt.Rows[i]["ServiceCode"].ToString();
                    Obj.CountryType = dt.Rows[i]["CountryType"].ToString();
                    Obj.PatientType = dt.Rows[i]["PatientType"].ToString();
                    Obj.PackageName = dt.Rows[i]["PackageName"].ToString();
                    Obj.Registration_Bill = dt.Rows[i]["Registration_Bill"].ToString();
                    ObjList.Add(Obj);
                    }

                }
            catch (Exception ex)
                {

                }
            // As in the other actions, an error and an empty date window both end in a returned
            // list, with nothing in the response to tell them apart.
            return ObjList;
            }

            #endregion         
        }
    }
