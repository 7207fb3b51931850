/*
 * Serves HTTP endpoints that read and write MySQL tables for per-module logins, package price
 * lookups and patient counselling records, binding request model fields as parameters of one or
 * more SQL commands. Login actions count matching rows in userdetails_complaint under a module
 * flag and, on exactly one match, fetch the employee name; password actions update that table by
 * empno. Lookups form chains: distinct specialties feed the doctor filter, and distinct
 * Particulars for a bed category feed the item rows and their price total. Inserted counselling
 * rows get a server timestamp, which the listing actions reformat and, for financial records,
 * combine by UHID with inpatient expense rows. Every action opens its own connection and returns
 * either the request model with status fields set or a new list numbered from 1 in SNo.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OnlineModel;
using System;
using System.Data;
using System.Web.Http;


namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Keeps no state between requests: each action builds its own MySqlConnection from
    /// CommonClass.getconnection and closes it at the end of its own work. Routes come from the
    /// Route attributes, and every action carries the same ActionName value.
    /// </summary>
    public class ReckonerController : ApiController
    {
        private static object SqlValue(object value)
        {
            return value == null ? "" : value.ToString();
        }

         /// <summary>
         /// Accepts a Reckoner login when exactly one row has this username and password, Reckoner
         /// set to '1' and Blocked '0'; it then sets ReturnStatus 1 and fills EmpName, otherwise
         /// ReturnStatus 0 with "Invalid Login". The counting query runs before the try block, so a
         /// failure to open the connection or run the count reaches the caller as an exception
         /// instead of a returned model.
         /// </summary>
         [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/LoginCheck")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public ReckonerModel LoginCheck(ReckonerModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();

            // COUNT(*) yields a single number, so two identical matching rows give 2 and fall into
            // the invalid branch just as 0 does.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Reckoner='1' and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
            cmd.Parameters.AddWithValue("@Password", SqlValue(job.Password));
            cmd.CommandType = CommandType.Text;
            conn.Open();
            Object o = cmd.ExecuteScalar();
            // Replaces a null scalar so the ToString below has an object to work on; such a null
            // reads as a count of 0.
            if (o == null) o = 0;
            // The connection is closed here and reopened for the name lookup, because the second
            // command reuses the same conn object.
            conn.Close();
            try
            {
                // Going through the scalar's text and Convert.ToInt32 yields an int whatever boxed
                // numeric type the driver returned for the count.
                int number = Convert.ToInt32(o.ToString());
                if (number == 1)
                {
                    job.ReturnStatus = 1;

                    // The name lookup filters on username alone, without the Reckoner and Blocked
                    // conditions that the count above has already checked. If several rows share
                    // the username, the loop leaves EmpName holding the last one read.
                    cmd = new MySqlCommand("Select empname from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    // On this branch EmpName keeps whatever the caller sent; on the success branch
                    // ReturnMessage is not set by this method.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";


                }
            }
            catch (Exception)
            {

            }

            // The same model instance that arrived is returned, with only the fields assigned
            // above changed.
            return job;
        }
        /// <summary>
        /// Writes NewPassword to the row whose empno equals the UserName field, so here UserName
        /// must carry the employee number, while LoginCheck compares UserName against the Username
        /// column. No old password or module flag is part of the condition.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/ChangePassword_Details_for_Reckoner")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public ReckonerModel ChangePassword_Details_for_Reckoner(ReckonerModel job)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));

                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where empno=@UserName", conn);
                cmd.Parameters.AddWithValue("@NewPassword", SqlValue(job.NewPassword));
                cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                cmd.CommandType = CommandType.Text;
                conn.Open();
                // ReturnStatus 1 and the success message follow any completed execution, whatever
                // number of rows it matched, including none.
                int row = cmd.ExecuteNonQuery();

                // If Open or ExecuteNonQuery throws, these lines are skipped and the model goes
                // back with the status and message the caller sent.
                job.ReturnStatus = 1;
                job.ReturnMessage = "Password Changed Successfully";
                conn.Close();

            }
            catch (Exception)
            {

            }
            return job;
        }

        /// <summary>
        /// Lists each distinct Specialty found in doctor_master, numbered from 1 in SNo; these
        /// Specialty values are what Get_Doctor_Details filters on.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Reckoner/Get_Doctor_Department_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public System.Collections.Generic.List<ReckonerModel> Get_Doctor_Department_Details(ReckonerModel q)
        {
            System.Collections.Generic.List<ReckonerModel> list = new System.Collections.Generic.List<ReckonerModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));


            try
            {
                // The connection is opened before Fill, so the adapter uses it as it stands and
                // leaves it open; conn.Close below ends it.
                conn.Open();

                DataTable dtcssd = new DataTable();

                // GROUP BY on the only selected column gives one row per distinct specialty.
                MySqlCommand cmd = new MySqlCommand("Select Specialty from his_db.doctor_master group by Specialty", conn);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctor_master");

                // Fill puts the result into the DataSet's first table; the inner braces only form
                // a block and do not change the flow.
                dtcssd = ds.Tables[0];
                {
                    for (int i = 0; i < dtcssd.Rows.Count; i++)
                    {
                        ReckonerModel rrr = new ReckonerModel();

                        // SNo is the 1-based position in the result: the row at index 2 gets SNo
                        // 3.
                        rrr.SNo = i + 1;
                        rrr.Specialty = dtcssd.Rows[i]["Specialty"].ToString();

                        list.Add(rrr);
                    }
                    conn.Close();
                }
            }

            catch (Exception)
            {

            }
            // An exception inside the try block skips the rest of the loop, so the caller gets the
            // entries built so far, or an empty list if the query itself failed.
            return list;
        }


        /// <summary>
        /// Returns the Name of each doctor_master row whose Specialty equals q.Specialty; SELECT *
        /// fetches every column, but only Name is copied into the model.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Get_Doctor_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public System.Collections.Generic.List<ReckonerModel> Get_Doctor_Details(ReckonerModel q)
        {
            System.Collections.Generic.List<ReckonerModel> list = new System.Collections.Generic.List<ReckonerModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));


            try
            {
                conn.Open();

                DataTable dtcssd = new DataTable();


                MySqlCommand cmd = new MySqlCommand("Select * from his_db.doctor_master where Specialty=@Specialty", conn);
                cmd.Parameters.AddWithValue("@Specialty", SqlValue(q.Specialty));

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctor_master");

                dtcssd = ds.Tables[0];
                {
                    for (int i = 0; i < dtcssd.Rows.Count; i++)
                    {
                        ReckonerModel rrr = new ReckonerModel();

                        rrr.SNo = i + 1;

                        rrr.DoctorName = dtcssd.Rows[i]["Name"].ToString();

                        list.Add(rrr);
                    }
                    conn.Close();
                }
            }

            catch (Exception)
            {

            }
            return list;
        }


        /// <summary>
        /// Lists the distinct Particulars available for q.Bed_Category in item_details, one entry
        /// each with SNo from 1.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Get_Package_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public System.Collections.Generic.List<ReckonerModel> Get_Package_Details(ReckonerModel q)
        {
            System.Collections.Generic.List<ReckonerModel> list = new System.Collections.Generic.List<ReckonerModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));


            try
            {
                conn.Open();

                DataTable dtcssd = new DataTable();


                // Bed_Category narrows the rows first and GROUP BY Particulars then folds repeats,
                // so a Particulars value with several item rows appears once.
                MySqlCommand cmd = new MySqlCommand("SELECT Particulars FROM reckoner.item_details where Bed_Category=@Bed_Category  group by Particulars", conn);
                cmd.Parameters.AddWithValue("@Bed_Category", SqlValue(q.Bed_Category));

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "item_details");

                dtcssd = ds.Tables[0];
                {
                    for (int i = 0; i < dtcssd.Rows.Count; i++)
                    {
                        ReckonerModel rrr = new ReckonerModel();

                        rrr.SNo = i + 1;
                        rrr.Particulars = dtcssd.Rows[i]["Particulars"].ToString();
                       

                        list.Add(rrr);
                    }
                    conn.Close();
                }
            }

            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// Returns every item_details row for one Particulars and Bed_Category pair, copying
        /// Measurements, Particulars and Units_Prices as text;
        /// Get_Particular_Package_Details_Total_Value sums Units_Prices over exactly the same
        /// filter.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Get_Particular_Package_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public System.Collections.Generic.List<ReckonerModel> Get_Particular_Package_Details(ReckonerModel q)
        {
            System.Collections.Generic.List<ReckonerModel> list = new System.Collections.Generic.List<ReckonerModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));


            try
            {
                conn.Open();

                DataTable dtcssd = new DataTable();


                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reckoner.item_details where Particulars=@Particulars and Bed_Category=@Bed_Category", conn);
                cmd.Parameters.AddWithValue("@Particulars", SqlValue(q.Particulars));
                cmd.Parameters.AddWithValue("@Bed_Category", SqlValue(q.Bed_Category));

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                // The table name given to Fill only labels the DataTable; the code reads the table
                // back by index 0, so the name has no effect on the result.
                sda.Fill(ds, "doctor_master");

                dtcssd = ds.Tables[0];
                {
                    for (int i = 0; i < dtcssd.Rows.Count; i++)
                    {
                        ReckonerModel rrr = new ReckonerModel();

                        rrr.SNo = i + 1;
                        rrr.Measurements = dtcssd.Rows[i]["Measurements"].ToString();
                        rrr.Particulars = dtcssd.Rows[i]["Particulars"].ToString();
                        // Units_Prices is passed through as text, so its formatting is whatever
                        // ToString produces for the column's value.
                        rrr.Units_Prices = dtcssd.Rows[i]["Units_Prices"].ToString();


                        list.Add(rrr);
                    }
                    conn.Close();
                }
            }

            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// Sums Units_Prices over the same Particulars and Bed_Category filter used by
        /// Get_Particular_Package_Details and writes the result into q.Total_Prices as text; for
        /// two matching rows priced 100 and 250 the result is "350".
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Get_Particular_Package_Details_Total_Value")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public ReckonerModel Get_Particular_Package_Details_Total_Value(ReckonerModel q)
        {

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));


            try
            {


                DataTable dtcssd = new DataTable();


                // An aggregate without GROUP BY returns exactly one row, so the loop below runs
                // once. When no row matches, SUM yields NULL, and DBNull's ToString leaves
                // Total_Prices as an empty string.
                MySqlCommand cmd = new MySqlCommand("SELECT Sum(Units_Prices) as Total_Price FROM reckoner.item_details where Particulars=@Particulars and Bed_Category=@Bed_Category", conn);
                cmd.Parameters.AddWithValue("@Particulars", SqlValue(q.Particulars));
                cmd.Parameters.AddWithValue("@Bed_Category", SqlValue(q.Bed_Category));
                cmd.CommandType = CommandType.Text;
                conn.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                   
                    q.Total_Prices = dr["Total_Price"].ToString();
                    
                }

                conn.Close();

            }

            catch (Exception)
            {

            }
            return q;
        }

        /// <summary>
        /// Inserts one patient_details row from the request fields and sets ReturnStatus to 1 once
        /// the insert has run. Every value goes through SqlValue, so a missing field is bound as an
        /// empty string rather than as null.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Insert_Patient_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public ReckonerModel Insert_Patient_Details(ReckonerModel q)
        {


            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));

                // The column list and the VALUES list must stay in the same order; Registered_Time
                // is filled on the server by current_timestamp(), so no parameter is bound for it
                // and the client clock plays no part.
                MySqlCommand cmd = new MySqlCommand("insert into Patient_details " +
"(UHID,Patient_Name,Department,Admitting_Doctor_Name,Cash_Insurance,TPA,Corporate,Insurance_Approval_Amount,Billing_Type,Admission_Type,Bed_Category,Ward,ICU,LOS,Probable_DOA,Billable_Category,Particulars,Total_Amount,Registered_By,Registered_Time,List_of_Excluded_Items) values (@UHID,@Patient_Name,@Department,@Admitting_Doctor_Name,@Cash_Insurance,@TPA,@Corporate,@Insurance_Approval_Amount,@Billing_Type,@Admission_Type,@Bed_Category,@Ward,@ICU,@LOS,@Probable_DOA,@Billable_Category,@Particulars,@Total_Amount,@Registered_By,(Select current_timestamp()),@List_of_Excluded_Items)", conn);
                cmd.Parameters.AddWithValue("@UHID", SqlValue(q.UHID));
                // The model property PatientName feeds the Patient_Name column; every other
                // parameter here takes the property of the same name.
                cmd.Parameters.AddWithValue("@Patient_Name", SqlValue(q.PatientName));
                cmd.Parameters.AddWithValue("@Department", SqlValue(q.Department));
                cmd.Parameters.AddWithValue("@Admitting_Doctor_Name", SqlValue(q.Admitting_Doctor_Name));
                cmd.Parameters.AddWithValue("@Cash_Insurance", SqlValue(q.Cash_Insurance));
                cmd.Parameters.AddWithValue("@TPA", SqlValue(q.TPA));
                cmd.Parameters.AddWithValue("@Corporate", SqlValue(q.Corporate));
                cmd.Parameters.AddWithValue("@Insurance_Approval_Amount", SqlValue(q.Insurance_Approval_Amount));
                cmd.Parameters.AddWithValue("@Billing_Type", SqlValue(q.Billing_Type));
                cmd.Parameters.AddWithValue("@Admission_Type", SqlValue(q.Admission_Type));
                cmd.Parameters.AddWithValue("@Bed_Category", SqlValue(q.Bed_Category));
                cmd.Parameters.AddWithValue("@Ward", SqlValue(q.Ward));
                cmd.Parameters.AddWithValue("@ICU", SqlValue(q.ICU));
                cmd.Parameters.AddWithValue("@LOS", SqlValue(q.LOS));
                cmd.Parameters.AddWithValue("@Probable_DOA", SqlValue(q.Probable_DOA));
                cmd.Parameters.AddWithValue("@Billable_Category", SqlValue(q.Billable_Category));
                cmd.Parameters.AddWithValue("@Particulars", SqlValue(q.Particulars));
                cmd.Parameters.AddWithValue("@Total_Amount", SqlValue(q.Total_Amount));
                cmd.Parameters.AddWithValue("@Registered_By", SqlValue(q.Registered_By));
                cmd.Parameters.AddWithValue("@List_of_Excluded_Items", SqlValue(q.List_of_Excluded_Items));
                cmd.CommandType = CommandType.Text;
              
                conn.Open();
                // If the insert throws, control jumps to the catch and ReturnStatus keeps the
                // value the caller sent.
                int row = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception)
            {

            }

            return q;
        }
        /// <summary>
        /// Returns every patient_details row with no filter, each carrying its id, which is the
        /// value Get_Particular_Counselling_Details selects a single record by.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Get_Counselling_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public System.Collections.Generic.List<ReckonerModel> Get_Counselling_Details(ReckonerModel q)
        {
            System.Collections.Generic.List<ReckonerModel> list = new System.Collections.Generic.List<ReckonerModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));
            try
            {
                conn.Open();

                DataTable dtcssd = new DataTable();

                // There is no WHERE or ORDER BY, so the row order, and with it each SNo, is
                // whatever order the server returns.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reckoner.patient_details", conn);
           
               
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "patient_details");

                dtcssd = ds.Tables[0];
                {
                    for (int i = 0; i < dtcssd.Rows.Count; i++)
                    {
                        ReckonerModel rrr = new ReckonerModel();
                        
                        rrr.SNo = i + 1;

                        // id is copied in this listing while List_of_Excluded_Items is not; the
                        // single-record action copies the latter and leaves id out.
                        rrr.id = dtcssd.Rows[i]["id"].ToString();
                        rrr.UHID = dtcssd.Rows[i]["UHID"].ToString();
                        rrr.PatientName = dtcssd.Rows[i]["Patient_Name"].ToString();

                        rrr.Department = dtcssd.Rows[i]["Department"].ToString();
                        rrr.Admitting_Doctor_Name = dtcssd.Rows[i]["Admitting_Doctor_Name"].ToString();
                        rrr.Cash_Insurance = dtcssd.Rows[i]["Cash_Insurance"].ToString();
                        rrr.TPA = dtcssd.Rows[i]["TPA"].ToString();
                        rrr.Corporate = dtcssd.Rows[i]["Corporate"].ToString();
                        rrr.Insurance_Approval_Amount = dtcssd.Rows[i]["Insurance_Approval_Amount"].ToString();
                        rrr.Billing_Type = dtcssd.Rows[i]["Billing_Type"].ToString();
                        rrr.Admission_Type = dtcssd.Rows[i]["Admission_Type"].ToString();
                        rrr.Bed_Category = dtcssd.Rows[i]["Bed_Category"].ToString();
                        rrr.Ward = dtcssd.Rows[i]["Ward"].ToString();
                        rrr.ICU = dtcssd.Rows[i]["ICU"].ToString();
                        rrr.LOS = dtcssd.Rows[i]["LOS"].ToString();
                        rrr.Probable_DOA = dtcssd.Rows[i]["Probable_DOA"].ToString();
                        rrr.Billable_Category = dtcssd.Rows[i]["Billable_Category"].ToString();
                        rrr.Particulars = dtcssd.Rows[i]["Particulars"].ToString();
                        rrr.Total_Amount = dtcssd.Rows[i]["Total_Amount"].ToString();
                        rrr.Registered_By = dtcssd.Rows[i]["Registered_By"].ToString();

                        // Both display fields come from the same Registered_Time column:
                        // Date_of_Counselling keeps day/month/year and Registered_Time adds the
                        // 24-hour hour and minute. The value goes through its ToString text and
                        // DateTime.Parse, so the round trip depends on the server's current
                        // culture; a NULL Registered_Time gives an empty string, Parse throws, and
                        // the list stops at the rows built so far.
                        DateTime Date_of_Counselling = DateTime.Parse(dtcssd.Rows[i]["Registered_Time"].ToString());
                        rrr.Date_of_Counselling = Date_of_Counselling.ToString("dd/MM/yyyy");

                        DateTime Registered_Time = DateTime.Parse(dtcssd.Rows[i]["Registered_Time"].ToString());
                        rrr.Registered_Time = Registered_Time.ToString("dd/MM/yyyy HH:mm");


                        list.Add(rrr);
                    }
                    conn.Close();
                }
            }
            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// Returns the patient_details rows whose id equals q.id, with the same field mapping as
        /// Get_Counselling_Details minus id and plus List_of_Excluded_Items. The result is still a
        /// list, so an id with no row yields an empty one.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Get_Particular_Counselling_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public System.Collections.Generic.List<ReckonerModel> Get_Particular_Counselling_Details(ReckonerModel q)
        {
            System.Collections.Generic.List<ReckonerModel> list = new System.Collections.Generic.List<ReckonerModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));
            try
            {
                conn.Open();

                DataTable dtcssd = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reckoner.patient_details where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", SqlValue(q.id));
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "patient_details");

                dtcssd = ds.Tables[0];
                {
                    for (int i = 0; i < dtcssd.Rows.Count; i++)
                    {
                        ReckonerModel rrr = new ReckonerModel();

                        rrr.SNo = i + 1;

                        rrr.UHID = dtcssd.Rows[i]["UHID"].ToString();
                        rrr.PatientName = dtcssd.Rows[i]["Patient_Name"].ToString();

                        rrr.Department = dtcssd.Rows[i]["Department"].ToString();
                        rrr.Admitting_Doctor_Name = dtcssd.Rows[i]["Admitting_Doctor_Name"].ToString();
                        rrr.Cash_Insurance = dtcssd.Rows[i]["Cash_Insurance"].ToString();
                        rrr.TPA = dtcssd.Rows[i]["TPA"].ToString();
                        rrr.Corporate = dtcssd.Rows[i]["Corporate"].ToString();
                        rrr.Insurance_Approval_Amount = dtcssd.Rows[i]["Insurance_Approval_Amount"].ToString();
                        rrr.Billing_Type = dtcssd.Rows[i]["Billing_Type"].ToString();
                        rrr.Admission_Type = dtcssd.Rows[i]["Admission_Type"].ToString();
                        rrr.Bed_Category = dtcssd.Rows[i]["Bed_Category"].ToString();
                        rrr.Ward = dtcssd.Rows[i]["Ward"].ToString();
                        rrr.ICU = dtcssd.Rows[i]["ICU"].ToString();
                        rrr.LOS = dtcssd.Rows[i]["LOS"].ToString();
                        rrr.Probable_DOA = dtcssd.Rows[i]["Probable_DOA"].ToString();
                        rrr.Billable_Category = dtcssd.Rows[i]["Billable_Category"].ToString();
                        rrr.Particulars = dtcssd.Rows[i]["Particulars"].ToString();
                        rrr.Total_Amount = dtcssd.Rows[i]["Total_Amount"].ToString();
                        rrr.Registered_By = dtcssd.Rows[i]["Registered_By"].ToString();

                        // Same parsing and formatting as in Get_Counselling_Details, so the same
                        // culture dependence and NULL behaviour apply here.
                        DateTime Date_of_Counselling = DateTime.Parse(dtcssd.Rows[i]["Registered_Time"].ToString());
                        rrr.Date_of_Counselling = Date_of_Counselling.ToString("dd/MM/yyyy");
                        DateTime Registered_Time = DateTime.Parse(dtcssd.Rows[i]["Registered_Time"].ToString());
                        rrr.Registered_Time = Registered_Time.ToString("dd/MM/yyyy HH:mm");
                        rrr.List_of_Excluded_Items = dtcssd.Rows[i]["List_of_Excluded_Items"].ToString();
                        

                        list.Add(rrr);
                    }
                    conn.Close();
                }
            }
            catch (Exception)
            {

            }
            return list;
        }
        /// <summary>
        /// Takes no input and lists the Item_Name of each list_of_excluded_items row whose Status
        /// is 0, numbered from 1 in SNo.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Reckoner/Get_Excluded_Items")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public System.Collections.Generic.List<ReckonerModel> Get_Excluded_Items()
        {
            System.Collections.Generic.List<ReckonerModel> list = new System.Collections.Generic.List<ReckonerModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));
            try
            {
                conn.Open();

                DataTable dtcssd = new DataTable();

                // Rows whose Status is any other value, or NULL, are left out, because a
                // comparison with NULL is never true.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reckoner.list_of_excluded_items where Status=0", conn);


                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "excluded_items");

                dtcssd = ds.Tables[0];
                {
                    for (int i = 0; i < dtcssd.Rows.Count; i++)
                    {
                        ReckonerModel rrr = new ReckonerModel();

                        rrr.SNo = i + 1;

                        rrr.Item_Name = dtcssd.Rows[i]["Item_Name"].ToString();
                        

                        list.Add(rrr);
                    }
                    conn.Close();
                }
            }
            catch (Exception)
            {

            }
            return list;
        }


        /// <summary>
        /// Inserts one Financial_Counselling_item_details row with the estimate and registering
        /// user; as in Insert_Patient_Details, the timestamp comes from the server and ReturnStatus
        /// becomes 1 only after ExecuteNonQuery returns.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Insert_Financial_Counselling_Patient_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public ReckonerModel Insert_Financial_Counselling_Patient_Details(ReckonerModel q)
        {


            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));

                // Get_Financial_Counselling_Details later filters these rows by
                // Date(Registered_Time), so this server-side timestamp decides which date range a
                // record falls in.
                MySqlCommand cmd = new MySqlCommand("insert into Financial_Counselling_item_details " +
"(UHID,Patient_Name,Department,Admitting_Doctor_Name,Estimated_Amount,Registered_By,Registered_Time) values (@UHID,@Patient_Name,@Department,@Admitting_Doctor_Name,@Estimated_Amount,@Registered_By,(Select current_timestamp()))", conn);
                cmd.Parameters.AddWithValue("@UHID", SqlValue(q.UHID));
                cmd.Parameters.AddWithValue("@Patient_Name", SqlValue(q.PatientName));
                cmd.Parameters.AddWithValue("@Department", SqlValue(q.Department));
                cmd.Parameters.AddWithValue("@Admitting_Doctor_Name", SqlValue(q.Admitting_Doctor_Name));
                cmd.Parameters.AddWithValue("@Estimated_Amount", SqlValue(q.Estimated_Amount));
                cmd.Parameters.AddWithValue("@Registered_By", SqlValue(q.Registered_By));
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int row = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception)
            {

            }

            return q;
        }

        /// <summary>
        /// Lists financial counselling rows registered between q.FromDate and q.ToDate and, for
        /// each, queries inpatient_expences by UHID to add Billed_Amount and DOA to that entry.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Get_Financial_Counselling_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public System.Collections.Generic.List<ReckonerModel> Get_Financial_Counselling_Details(ReckonerModel q)
        {
            System.Collections.Generic.List<ReckonerModel> list = new System.Collections.Generic.List<ReckonerModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reckoner"));
            try
            {
                conn.Open();

                DataTable dtcssd = new DataTable();


                // Both ends pass through Date(), so the range is inclusive by whole days: a
                // FromDate and ToDate on the same day return every record registered at any time
                // that day. The dates arrive as text for MySQL to interpret; text it cannot read
                // as a date gives NULL and then no rows.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reckoner.financial_counselling_item_details where  Date(Registered_Time) between  Date(@FromDate)  and Date(@ToDate) ", conn);
                cmd.Parameters.AddWithValue("@FromDate", SqlValue(q.FromDate));
                cmd.Parameters.AddWithValue("@ToDate", SqlValue(q.ToDate));


                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                sda.Fill(ds, "financial_counselling_item_details");


                dtcssd = ds.Tables[0];
                {
                    for (int i = 0; i < dtcssd.Rows.Count; i++)
                    {

                        ReckonerModel rrr = new ReckonerModel();

                        rrr.SNo = i + 1;

                        rrr.id = dtcssd.Rows[i]["id"].ToString();
                        rrr.UHID = dtcssd.Rows[i]["UHID"].ToString();
                        rrr.PatientName = dtcssd.Rows[i]["Patient_Name"].ToString();
                        rrr.Admitting_Doctor_Name = dtcssd.Rows[i]["Admitting_Doctor_Name"].ToString();
                        rrr.Department = dtcssd.Rows[i]["Department"].ToString();
                        rrr.Estimated_Amount = dtcssd.Rows[i]["Estimated_Amount"].ToString();
                        rrr.Registered_By = dtcssd.Rows[i]["Registered_By"].ToString();

                        // This per-row lookup reuses the connection that is still open; Fill has
                        // already finished with it, so no other reader is active on it when
                        // ExecuteReader runs.
                        MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM reckoner.inpatient_expences where UHID=@UHID", conn);
                        // The UHID is taken straight from the row's text rather than through
                        // SqlValue; a DBNull UHID becomes an empty string here.
                        cmd1.Parameters.AddWithValue("@UHID", dtcssd.Rows[i]["UHID"].ToString());

                        MySqlDataReader dr1 = cmd1.ExecuteReader();
                        // When several expense rows share the UHID, the last one read sets
                        // Billed_Amount and DOA; when there are none, both stay unset on this
                        // entry.
                        while (dr1.Read())
                        {
                           
                            // The column name contains a space, which the by-name indexer accepts
                            // exactly as written.
                            rrr.Billed_Amount = dr1["BILLING EXPENSES"].ToString();

                            // DOA is parsed from its text and reformatted as day/month/year; an
                            // empty or unparsable value throws and ends the list at the entries
                            // already added.
                            DateTime DOA = DateTime.Parse(dr1["DOA"].ToString());
                            rrr.DOA =DOA.ToString("dd/MM/yyyy");
                        }

                        // A MySqlConnection allows one open reader at a time, so dr1 must be
                        // closed before the next row's ExecuteReader; without this the second
                        // iteration would throw.
                        dr1.Close();
                        list.Add(rrr);
                    }
                    conn.Close();
                }
            }
            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// Same two-step check as LoginCheck, except that the count requires Finacial_Counselling =
        /// '1' in place of the Reckoner flag; the follow-up name lookup is identical and likewise
        /// ignores the flag.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/LoginCheck_for_Financial_Counselling")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public ReckonerModel LoginCheck_for_Financial_Counselling(ReckonerModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();

            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Finacial_Counselling='1' and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
            cmd.Parameters.AddWithValue("@Password", SqlValue(job.Password));
            cmd.CommandType = CommandType.Text;
            conn.Open();
            Object o = cmd.ExecuteScalar();
            if (o == null) o = 0;
            conn.Close();
            try
            {
                int number = Convert.ToInt32(o.ToString());
                if (number == 1)
                {
                    job.ReturnStatus = 1;

                    cmd = new MySqlCommand("Select empname from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";


                }
            }
            catch (Exception)
            {

            }

            return job;
        }

        /// <summary>
        /// Same two-step check as LoginCheck, gated on Interpreter_List = '1'; a duplicated
        /// username and password pair makes the count 2 and is refused like a miss.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/LoginCheck_for_Interpreter_List")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public ReckonerModel LoginCheck_for_Interpreter_List(ReckonerModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();

            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Interpreter_List='1' and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
            cmd.Parameters.AddWithValue("@Password", SqlValue(job.Password));
            cmd.CommandType = CommandType.Text;
            conn.Open();
            Object o = cmd.ExecuteScalar();
            if (o == null) o = 0;
            conn.Close();
            try
            {
                int number = Convert.ToInt32(o.ToString());
                if (number == 1)
                {
                    job.ReturnStatus = 1;

                    cmd = new MySqlCommand("Select empname from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";


                }
            }
            catch (Exception)
            {

            }

            return job;
        }

        /// <summary>
        /// Same update as ChangePassword_Details_for_Reckoner: it keys on empno with the UserName
        /// value and reports success once the statement executes, with no module flag or
        /// old-password condition.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/ChangePassword_Details_for_Interpreter_List")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public ReckonerModel ChangePassword_Details_for_Interpreter_List(ReckonerModel job)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));

                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where empno=@UserName", conn);
                cmd.Parameters.AddWithValue("@NewPassword", SqlValue(job.NewPassword));
                cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int row = cmd.ExecuteNonQuery();

                job.ReturnStatus = 1;
                job.ReturnMessage = "Password Changed Successfully";
                conn.Close();

            }
            catch (Exception)
            {

            }
            return job;
        }

        /// <summary>
        /// Works on SofaModel and is served under the Get_User_Name_for_Interpreter_List route; it
        /// fills EmpName for the row whose empno equals UserName and whose Interpreter_List is '1',
        /// with no password in the condition.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Reckoner/Get_User_Name_for_Interpreter_List")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public SofaModel Get_User_Name(SofaModel job)
        {

            MySqlDataReader dr;
            // The connection names the sofa database, but the query qualifies the table as
            // helpdesk_it.userdetails_complaint, so that schema is read whatever the default
            // database is.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=sofa"));

            try
            {
                conn.Open();

                MySqlCommand cmd = new MySqlCommand("Select * from helpdesk_it.userdetails_complaint where empno=@UserName and Interpreter_List='1'", conn);
                cmd.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                dr = cmd.ExecuteReader();
                // With no matching row EmpName keeps what the caller sent; with several, the last
                // row read wins.
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                
                
                conn.Close();


            }
            catch (Exception)
            {

            }
            return job;
        }

    }
}
