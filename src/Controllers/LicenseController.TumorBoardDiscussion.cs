/*
 * Web API endpoints for tumor board records kept in MySQL: they read a patient request, list
 * oncology departments and doctors, return uploaded report files by topic, and save discussion
 * entries and the doctors who attended them. A request row in tumor_board_patient_details gets a
 * new Status from three calls: Insert_Tumor_Board_Discussion_Details writes '1',
 * Insert_Tumor_Board_Attending_Doctor_Details writes '2' and Close_Tumor_Board_Discussion writes
 * '3'. Discussion entries are numbered per Request_ID by reading max(T_ID) and adding one, and the
 * attending-doctor insert reads that same maximum. Each method except import_Excel catches every
 * exception and returns what it had built so far, so callers get an empty or partial result rather
 * than an error. A separate path saves an uploaded workbook and turns its first sheet into exam
 * score rows.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using OnlineModel;
using System.Web.Http.Cors;
using System.Data.SqlClient;
using System.Data;
using System.Threading.Tasks;
using System.IO;
using System.Net.Http.Headers;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Data.OleDb;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
		#region SS_Tumorboard_Onco

		/// <summary>
		/// Returns one entry per tumor_board_patient_details row whose RID equals the request ID,
		/// each with the primary attending doctor's name, qualification and signature link added.
		/// SNo counts the returned rows from 1, so a single matching request comes back with SNo 1.
		/// </summary>
		[HttpPost]
        [Route("api/License/Get_Tumor_Board_Patient_Details_for_Individual")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Tumor_Board_Patient_Details_for_Individual(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            // The connection string passes through CommonClass.getconnection; this one connection
            // object is opened and closed around each query below, including once per patient row
            // for the doctor lookup.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                conn.Open();
                DataTable dt1 = new DataTable();
                MySqlCommand comm = new MySqlCommand("SELECT * FROM his_db.tumor_board_patient_details where RID=@RID", conn);
                comm.Parameters.AddWithValue("@RID", q.Request_ID);
                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataSet ds = new DataSet();
                // Fill runs on the already open connection, and Tables[0] is the only table in
                // this new DataSet.
                da.Fill(ds, "tumor_board_patient_details");
                dt1 = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.SNo = i + 1;
                    show.Request_ID = dt1.Rows[i]["RID"].ToString();
                    show.EncounterNo = dt1.Rows[i]["EncounterNo"].ToString();
                    show.UHID = dt1.Rows[i]["UHID"].ToString();
                    show.Patient_Name = dt1.Rows[i]["Patient_Name"].ToString();
                    show.Age = dt1.Rows[i]["Age"].ToString();
                    show.Gender = dt1.Rows[i]["Gender"].ToString();
                    show.UHID = dt1.Rows[i]["UHID"].ToString();
                    show.Primary_Consultant = dt1.Rows[i]["Primary_Consultant"].ToString();
                    // DateTime.Parse reads the stored value under the server's current culture; a
                    // NULL or unparsable RegisteredDate throws, which ends the loop and returns
                    // only the rows already added.
                    DateTime admit = DateTime.Parse(dt1.Rows[i]["RegisteredDate"].ToString());
                    // The client receives day-month-year joined by dashes, with two-digit day and
                    // month and a four-digit year.
                    show.RegisteredDate = admit.ToString("dd-MM-yyyy");
                    // The doctor lookup filters on the request's ID rather than the row's RID; the
                    // outer query already required RID to equal that ID, so both are the same
                    // here. Only attending rows marked Primary are read.
                    comm = new MySqlCommand("SELECT Doctor_Name,Signature,Qualification FROM his_db.tumor_board_attending_doctor_details where Request_ID=@Request_ID and Doctor_Category='Primary' ", conn);
                    comm.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                    conn.Open();
                    MySqlDataReader dr = comm.ExecuteReader();
                    // With several Primary rows the three fields are overwritten on each pass and
                    // the last row read wins; with none they stay unset on the returned entry.
                    while (dr.Read())
                    {
                        // The stored file name is appended to a fixed upload folder URL, giving
                        // the client a full link to the signature image instead of a bare file
                        // name.
                        show.Signature = "http://10.10.1.72:8081/EVVOTEC/Tumor_Board_User_Upload/" + dr["Signature"].ToString();
                        show.DoctorName = dr["Doctor_Name"].ToString();
                        show.Qualification = dr["Qualification"].ToString();
                    }
                    conn.Close();
                    show.Status = dt1.Rows[i]["Status"].ToString();
                    nList.Add(show);
                }
            }
            catch (Exception ex)
            {
            }
            return nList;
        }

        /// <summary>
        /// Reads the raw request body as an .xlsx workbook, saves it under a new GUID-based name in
        /// the Bulkupload folder and parses it with Import_To_Grid. A body of 50 bytes or fewer is
        /// treated as no file and returns an empty list without writing anything.
        /// </summary>
        [HttpPost]
        [Route("api/License/import_Excel")]
        [ActionName("CurrentMonth")]
        public async Task<List<QMSModel>> import_Excel()
        {
            List<QMSModel> uList = new List<QMSModel>();
            string filename = "";
            String Extension = ".xlsx";
            // The whole body is buffered in memory and no multipart parsing is done, so the
            // workbook bytes must be the request body itself.
            byte[] fileContents = await this.Request.Content.ReadAsByteArrayAsync();
            var root = System.Web.HttpContext.Current.Server.MapPath("~/Bulkupload/");
            // CreateDirectory does nothing when the folder already exists, so it can run on every
            // request.
            System.IO.Directory.CreateDirectory(root);
            if (fileContents.Length > 50)
            {
                // A new GUID per upload keeps concurrent uploads from writing to the same file
                // name.
                Guid fileId = Guid.NewGuid();
                filename = "BulkUpload__" + fileId + ".xlsx";
                System.IO.File.WriteAllBytes(root + "/" + filename, fileContents);
                String FilePath = root + filename;
                // Extension is fixed to .xlsx here, so Import_To_Grid always takes its ACE
                // provider branch for this endpoint.
                uList = Import_To_Grid(FilePath, Extension);
            }
            return uList;
        }

        /// <summary>
        /// Opens a workbook through OLE DB, reads every row of the first sheet listed in its schema
        /// and maps each row to a score entry. The sheet must have the columns Register No, Name,
        /// Exam, Marks and Total Questions; a missing column or an empty mark throws, and the catch
        /// then returns only the rows added before it.
        /// </summary>
        public List<QMSModel> Import_To_Grid(string FilePath, string Extension)
        {
            // The Jet template holds a {0} placeholder that String.Format fills below; the ACE
            // string already has the path concatenated in.
            string conStr = " Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties='Excel 8.0;'";
            string URLring = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FilePath + ";Extended Properties='Excel 12.0;'";
            string connectionString = "";
            List<QMSModel> rList = new List<QMSModel>();

            try
            {
                // An extension other than .xls or .xlsx leaves the connection string empty, so
                // opening the connection throws and the result is an empty list.
                switch (Extension)
                {
                    case ".xls": //Excel 97-03
                        connectionString = conStr;
                        break;
                    case ".xlsx": //Excel 07
                        connectionString = URLring;
                        break;
                }

                // Only the Jet string has a placeholder for the path to be inserted into.
                connectionString = String.Format(connectionString, FilePath);
                OleDbConnection connExcel = new OleDbConnection(connectionString);
                OleDbCommand cmdExcel = new OleDbCommand();
                OleDbDataAdapter oda = new OleDbDataAdapter();

                cmdExcel.Connection = connExcel;
                //Get the name of First Sheet
                connExcel.Open();
                DataTable dtExcelSchema;
                // The schema table lists the workbook's sheets and named ranges; row 0 is taken as
                // the sheet to read, and a workbook with no entries throws at this index.
                dtExcelSchema = connExcel.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                string SheetName = dtExcelSchema.Rows[0]["TABLE_NAME"].ToString();
                // The connection is closed after the schema read and opened again for the data
                // read; the command is bound to this same connection object.
                connExcel.Close();

                //Read Data from First Sheet
                connExcel.Open();
                DataTable dt = new DataTable();
                dt.Clear();
                // Brackets let a table name containing spaces or the trailing $ that OLE DB gives
                // sheet names be used in the query.
                cmdExcel.CommandText = "SELECT * From [" + SheetName + "]";
                oda.SelectCommand = cmdExcel;
                oda.Fill(dt);
                // The first sheet row serves as column headers, which is the OLE DB Excel drivers'
                // default, so the column names below refer to that header row.
                if (dt.Rows.Count > 0)
                {
                    for (int dr = 0; dr < dt.Rows.Count; dr++)
                    {
                        QMSModel show = new QMSModel();
                        // Register numbers are upper-cased so the same number typed in different
                        // case yields one value.
                        show.Empno = dt.Rows[dr]["Register No"].ToString().ToUpper();
                        show.Name = dt.Rows[dr]["Name"].ToString();
                        string Exam_Name = dt.Rows[dr]["Exam"].ToString();
                        show.Score_Value = Convert.ToDouble(dt.Rows[dr]["Marks"]) / Convert.ToDouble(dt.Rows[dr]["Total Questions"]) * 100;
                        show.Score = show.Score_Value.ToString();
                        // Exam names are matched by substring, with Pre_Exam checked first; a name
                        // containing neither tag leaves str_value unset on that entry.
                        if (Exam_Name.Contains("Pre_Exam"))
                            show.str_value = "Pre_Exam";
                        else if (Exam_Name.Contains("Post_Exam"))
                            show.str_value = "Post_Exam";

                        rList.Add(show);

                    }
                }
                connExcel.Close();

            }
            catch(Exception ex)
            { }
            return rList;
        }

        /// <summary>
        /// Lists the distinct department names in the doctor master table that contain Oncology
        /// anywhere in the name, one entry per department, read from a different database than the
        /// tumor board tables. The request body is not used by the query.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Doctors_Department_List_for_Tumor_Board")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctors_Department_List_for_Tumor_Board(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            try
            {
                DataTable dt2 = new DataTable();
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=his_reader;database=his;password=<password>;Convert Zero Datetime=True"));
                MySqlCommand com1 = new MySqlCommand("SELECT distinct departmentname FROM `doctor masters` where departmentname like '%Oncology%'", conn1);

                // The connection is never opened explicitly: Fill opens a closed connection for
                // the query and returns it to the closed state afterwards, so the Close below
                // finds it already closed.
                MySqlDataAdapter da1 = new MySqlDataAdapter(com1);
                DataSet ds = new DataSet();
                da1.Fill(ds, "tumor_board_Master_doctor_details");
                dt2 = ds.Tables[0];
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.Department = dt2.Rows[i]["departmentname"].ToString();
                    nList.Add(show);
                }

                conn1.Close();
            }
            catch (Exception ex)
            { }
            return nList;
        }

        /// <summary>
        /// Returns the name and DoctorID of each doctor in the department given in q.Department,
        /// limited to one fixed location and sorted by name. A department with no doctors at that
        /// location gives an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Doctors_List_for_Curresponding_Depaerment")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctors_List_for_Curresponding_Depaerment(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            try
            {
                DataTable dt2 = new DataTable();
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=his_reader;database=his;password=<password>;Convert Zero Datetime=True"));
                MySqlCommand com1 = new MySqlCommand("SELECT Name,DoctorID FROM `doctor masters` where departmentname=@Department and Locationame='PELMELIX' order by Name", conn1);
                com1.Parameters.AddWithValue("@Department", q.Department);

                MySqlDataAdapter da1 = new MySqlDataAdapter(com1);
                DataSet ds = new DataSet();
                da1.Fill(ds, "tumor_board_master_doctor_details");
                dt2 = ds.Tables[0];
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.Doctor_Name = dt2.Rows[i]["Name"].ToString();
                    show.DoctorID = dt2.Rows[i]["DoctorID"].ToString();
                    nList.Add(show);
                }

                conn1.Close();
            }
            catch (Exception ex)
            { }
            return nList;
        }

        /// <summary>
        /// Looks up doctors by DoctorID and returns the name with the Designation column carried in
        /// Qualification, the same two fields the patient details endpoint fills for the primary
        /// doctor. A DoctorID matching several master rows returns one entry for each.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Doctors_Name_for_Curresponding_Depaerment")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctors_Name_for_Curresponding_Depaerment(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            try
            {
                DataTable dt2 = new DataTable();
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=his_reader;database=his;password=<password>;Convert Zero Datetime=True"));
                MySqlCommand com1 = new MySqlCommand("SELECT Name,Designation FROM `doctor masters` where DoctorID=@DoctorID ", conn1);
                com1.Parameters.AddWithValue("@DoctorID", q.DoctorID);

                MySqlDataAdapter da1 = new MySqlDataAdapter(com1);
                DataSet ds = new DataSet();
                da1.Fill(ds, "tumor_board_master_doctor_details");
                dt2 = ds.Tables[0];
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.DoctorName = dt2.Rows[i]["Name"].ToString();
                    show.Qualification = dt2.Rows[i]["Designation"].ToString();
                    nList.Add(show);
                }

                conn1.Close();
            }
            catch (Exception ex)
            { }
            return nList;
        }

        /// <summary>
        /// Saves one attending-doctor row per list entry for a request, all under one T_ID, then
        /// sets the request's Status to '2'. Request_ID for numbering and for the status update
        /// comes from the first entry; an empty list throws at Ques[0] and nothing is written. The
        /// returned model is always a new empty one, not the input.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Tumor_Board_Attending_Doctor_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Tumor_Board_Attending_Doctor_Details(List<QMSModel> Ques)
        {
            QMSModel _list = new QMSModel();
            try
            {
                MySqlConnection con1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // T_ID is derived from tumor_board_discussion_details, not from the attending
                // table: with discussions already up to T_ID 3, the doctors are stored under 4.
                MySqlCommand com1 = new MySqlCommand("SELECT max(T_ID) FROM his_db.tumor_board_discussion_details where Request_ID=@Request_ID ", con1);
                com1.Parameters.AddWithValue("@Request_ID", Ques[0].Request_ID);
                con1.Open();
                // A request with no discussion rows gets a NULL maximum and the number 1;
                // otherwise the maximum plus one is used, so 4 gives 5.
                string max = com1.ExecuteScalar().ToString();
                if (max == "")
                    Ques[0].T_Encounter_ID = "1";
                else
                {
                    int a = Convert.ToInt32(max.ToString()) + 1;
                    Ques[0].T_Encounter_ID = a.ToString();
                }
                con1.Close();

                // Each insert opens and closes the shared connection by itself with no
                // transaction, so a failure partway leaves the earlier doctor rows saved and the
                // Status not updated.
                foreach (var itm in Ques)
                {
                    // Uploaded_Date comes from the database server clock through
                    // current_timestamp(), not from the client model.
                    com1 = new MySqlCommand(" insert into tumor_board_attending_doctor_details (Request_ID,Doctor_ID,T_ID,Department,Doctor_Name,Doctor_Category,Signature,Uploaded_By,Uploaded_Date) values" +
                        "(@Request_ID,@Doctor_ID,@T_ID,@Department,@Doctor_Name,@Doctor_Category,@Signature,@Uploaded_By,(Select current_timestamp()) ) ", con1);
                    com1.Parameters.AddWithValue("@Request_ID", itm.Request_ID);
                    // On this call the doctor's master ID arrives in DoctorCode, not in DoctorID.
                    com1.Parameters.AddWithValue("@Doctor_ID", itm.DoctorCode);
                    com1.Parameters.AddWithValue("@T_ID", Ques[0].T_Encounter_ID);
                    com1.Parameters.AddWithValue("@Department", itm.Department);
                    com1.Parameters.AddWithValue("@Doctor_Name", itm.DoctorName);
                    com1.Parameters.AddWithValue("@Doctor_Category", itm.Doctor_Category);
                    com1.Parameters.AddWithValue("@Signature", itm.Signature);
                    com1.Parameters.AddWithValue("@Uploaded_By", itm.Uploaded_By);
                    com1.CommandType = CommandType.Text;
                    con1.Open();
                    int rec1 = com1.ExecuteNonQuery();
                    con1.Close();
                }

                // Status becomes '2' only after every doctor insert has succeeded, because any
                // exception before this point skips the update.
                com1 = new MySqlCommand(" update tumor_board_patient_details Set Status='2' where RID=@RID ", con1);
                com1.Parameters.AddWithValue("@RID", Ques[0].Request_ID);
                com1.CommandType = CommandType.Text;
                con1.Open();
                int rec = com1.ExecuteNonQuery();
                con1.Close();
            }
            catch (Exception ex)
            { }
            return _list;
        }

        /// <summary>
        /// Returns the file path and original name of each upload for the request whose Topic is
        /// 'EMR Prescription'; Get_Radiology_Reports and Get_Discharge_Summary_Reports work the
        /// same way with their own Topic values.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_EMR_Prescription_Reports")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_EMR_Prescription_Reports(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            try
            {
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Topic is compared with a fixed literal, so uploads stored under any other topic
                // text are not returned here.
                MySqlCommand com1 = new MySqlCommand("SELECT * FROM his_db.tumor_board_upload_details where Request_ID=@Request_ID and Topic='EMR Prescription' ", conn1);
                com1.Parameters.AddWithValue("@Request_ID", q.Request_ID);

                MySqlDataAdapter da1 = new MySqlDataAdapter(com1);
                DataTable dt2 = new DataTable();
                DataSet ds = new DataSet();
                da1.Fill(ds, "tumor_board_upload_details");
                dt2 = ds.Tables[0];
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.FilePath = dt2.Rows[i]["FilePath"].ToString();
                    show.Original_Filename = dt2.Rows[i]["Original_Filename"].ToString();
                    nList.Add(show);
                }

                conn1.Close();
            }
            catch (Exception ex)
            { }
            return nList;
        }

        /// <summary>
        /// Same query shape as the EMR endpoint but for Topic 'Radiology'; FilePath is returned as
        /// stored, with no base URL added, unlike the signature link in the patient details
        /// endpoint.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Radiology_Reports")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Radiology_Reports(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            try
            {
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand com1 = new MySqlCommand("SELECT * FROM his_db.tumor_board_upload_details where Request_ID=@Request_ID and Topic='Radiology' ", conn1);
                com1.Parameters.AddWithValue("@Request_ID", q.Request_ID);

                MySqlDataAdapter da1 = new MySqlDataAdapter(com1);
                DataTable dt2 = new DataTable();
                DataSet ds = new DataSet();
                da1.Fill(ds, "tumor_board_upload_details");
                dt2 = ds.Tables[0];
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.FilePath = dt2.Rows[i]["FilePath"].ToString();
                    show.Original_Filename = dt2.Rows[i]["Original_Filename"].ToString();
                    nList.Add(show);
                }

                conn1.Close();
            }
            catch (Exception ex)
            { }
            return nList;
        }

        /// <summary>
        /// Returns uploads with Topic 'Discharge Summary' for the request, one entry per file, in
        /// whatever order the database returns them since the query has no ORDER BY.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Discharge_Summary_Reports")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Discharge_Summary_Reports(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            try
            {
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand com1 = new MySqlCommand("SELECT * FROM his_db.tumor_board_upload_details where Request_ID=@Request_ID and Topic='Discharge Summary' ", conn1);
                com1.Parameters.AddWithValue("@Request_ID", q.Request_ID);

                MySqlDataAdapter da1 = new MySqlDataAdapter(com1);
                DataTable dt2 = new DataTable();
                DataSet ds = new DataSet();
                da1.Fill(ds, "tumor_board_upload_details");
                dt2 = ds.Tables[0];
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.FilePath = dt2.Rows[i]["FilePath"].ToString();
                    show.Original_Filename = dt2.Rows[i]["Original_Filename"].ToString();
                    nList.Add(show);
                }

                conn1.Close();
            }
            catch (Exception ex)
            { }
            return nList;
        }

        /// <summary>
        /// Adds the next numbered discussion entry for a request through a stored procedure, sets
        /// the request's Status to '1', and records the encounter with patient name, age and
        /// primary consultant in tumor_board_T_Encounter_Details. The input model is returned with
        /// T_Encounter_ID filled in.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Tumor_Board_Discussion_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Tumor_Board_Discussion_Details(QMSModel q)
        {
            QMSModel _list = new QMSModel();
            try
            {
                MySqlConnection con1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Numbering matches the attending-doctor insert: no discussions gives 1 and a
                // maximum of 2 gives 3; the number is computed here and passed to the procedure as
                // T_ID.
                MySqlCommand com1 = new MySqlCommand("SELECT max(T_ID) FROM his_db.tumor_board_discussion_details where Request_ID=@Request_ID ", con1);
                com1.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                con1.Open();
                string max = com1.ExecuteScalar().ToString();
                if (max == "")
                    q.T_Encounter_ID = "1";
                else
                {
                    int a = Convert.ToInt32(max.ToString()) + 1;
                    q.T_Encounter_ID = a.ToString();
                }
                con1.Close();

                // Parameters are added by name without an @ prefix, and these names must match the
                // stored procedure's parameter names for the values to bind.
                com1 = new MySqlCommand("Insert_Tumor_Board_Discussion_Details", con1);
                com1.CommandType = CommandType.StoredProcedure;
                com1.Parameters.Add(new MySqlParameter("Request_ID", q.Request_ID));
                com1.Parameters.Add(new MySqlParameter("T_ID", q.T_Encounter_ID));
                com1.Parameters.Add(new MySqlParameter("Consultant_Initiating_treatment", q.Consultant_Initiating_treatment));
                com1.Parameters.Add(new MySqlParameter("Date_of_discussion", q.Date_of_discussion));
                com1.Parameters.Add(new MySqlParameter("Diagnosis", q.Diagnosis));
                com1.Parameters.Add(new MySqlParameter("RegisteredBy", q.RegisteredBy));
                com1.Parameters.Add(new MySqlParameter("TNM_Stage", q.TNM_Stage));
                com1.Parameters.Add(new MySqlParameter("Plan_of_treatment", q.Plan_of_treatment));
                com1.Parameters.Add("T_Encounter_ID", MySqlDbType.Int32);
                com1.Parameters["T_Encounter_ID"].Direction = ParameterDirection.Output;
                con1.Open();
                int rec = com1.ExecuteNonQuery();
                string returnValue = com1.Parameters["T_Encounter_ID"].Value.ToString();
                // ReturnStatus is set only after ExecuteNonQuery returns, so a failure while
                // numbering or inside the procedure leaves it at whatever value the client sent.
                q.ReturnStatus = 1;
                con1.Close();

                // Status becomes '1' here; the attending-doctor insert writes '2' and
                // Close_Tumor_Board_Discussion writes '3', so calling this again after those sets
                // the request back to '1'.
                com1 = new MySqlCommand(" update tumor_board_patient_details Set Status='1' where RID=@RID ", con1);
                com1.Parameters.AddWithValue("@RID", q.Request_ID);
                com1.CommandType = CommandType.Text;
                con1.Open();
                int u = com1.ExecuteNonQuery();
                con1.Close();

                // The encounter row reuses the number computed above, so it shares its
                // T_Encounter_ID with the discussion row just created. The three writes run
                // separately, without a transaction, so a failure in a later one leaves the
                // earlier writes in place.
                com1 = new MySqlCommand(" insert into tumor_board_T_Encounter_Details(RID,T_Encounter_ID,Patient_Name,Age,Primary_Consultant) values " +
                    "(@RID,@T_Encounter_ID,@Patient_Name,@Age,@Primary_Consultant) ", con1);
                com1.Parameters.AddWithValue("@RID", q.Request_ID);
                com1.Parameters.AddWithValue("@T_Encounter_ID", q.T_Encounter_ID);
                com1.Parameters.AddWithValue("@Patient_Name", q.Patient_Name);
                com1.Parameters.AddWithValue("@Age", q.Age);
                com1.Parameters.AddWithValue("@Primary_Consultant", q.Primary_Consultant);
                com1.CommandType = CommandType.Text;
                con1.Open();
                int u2 = com1.ExecuteNonQuery();
                con1.Close();
            }
            catch (Exception ex)
            { }
            return q;
        }

        /// <summary>
        /// Sets Status to '3' for the request and returns the input model unchanged; the response
        /// does not show whether any row matched, and an unknown RID updates nothing.
        /// </summary>
        [HttpPost]
        [Route("api/License/Close_Tumor_Board_Discussion")]
        [ActionName("CurrentMonth")]
        public QMSModel Close_Tumor_Board_Discussion(QMSModel q)
        {
            QMSModel _list = new QMSModel();
            try
            {
                MySqlConnection con1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand com1 = new MySqlCommand(" update tumor_board_patient_details Set Status='3' where RID=@RID ", con1);
                com1.Parameters.AddWithValue("@RID", q.Request_ID);
                com1.CommandType = CommandType.Text;
                con1.Open();
                int rec = com1.ExecuteNonQuery();
                con1.Close();
            }
            catch (Exception ex)
            { }
            return q;
        }

        /// <summary>
        /// Returns every discussion entry for the request, highest T_ID first, with the discussion
        /// date as dd/MM/yyyy and the registration time as dd/MM/yyyy HH:mm.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Tumor_Board_Discussion_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Tumor_Board_Discussion_Details(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                MySqlCommand comm = new MySqlCommand("SELECT * FROM his_db.tumor_board_discussion_details where Request_ID=@Request_ID order by T_ID desc ", conn);
                comm.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "tumor_board_discussion_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.Request_ID = dt1.Rows[i]["Request_ID"].ToString();
                    show.T_Encounter_ID = dt1.Rows[i]["T_ID"].ToString();
                    show.Consultant_Initiating_treatment = dt1.Rows[i]["Consultant_Initiating_treatment"].ToString();
                    // DateTime.Parse uses the server's current culture; a NULL or unparsable date
                    // throws, and the list comes back holding only the entries mapped before that
                    // row.
                    DateTime admit = DateTime.Parse(dt1.Rows[i]["Date_of_discussion"].ToString());
                    show.Date_of_discussion = admit.ToString("dd/MM/yyyy");
                    show.Diagnosis = dt1.Rows[i]["Diagnosis"].ToString();
                    show.TNM_Stage = dt1.Rows[i]["TNM_Stage"].ToString();
                    show.Plan_of_treatment = dt1.Rows[i]["Plan_of_treatment"].ToString();
                    show.RegisteredBy = dt1.Rows[i]["RegisteredBy"].ToString();
                    DateTime admit1 = DateTime.Parse(dt1.Rows[i]["Registered_Date"].ToString());
                    show.Registered_Date = admit1.ToString("dd/MM/yyyy HH:mm");
                   
                    nList.Add(show);

                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return nList;
        }

        /// <summary>
        /// Same mapping as Get_Tumor_Board_Discussion_Details but filtered to a single T_ID as well
        /// as the request, so it returns only the rows of one discussion entry; an unknown pair
        /// gives an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Tumor_Board_Discussion_Details_for_Report")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Tumor_Board_Discussion_Details_for_Report(QMSModel q)
        {
            List<QMSModel> nList = new List<QMSModel>();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                MySqlCommand comm = new MySqlCommand("SELECT * FROM his_db.tumor_board_discussion_details where Request_ID=@Request_ID and T_ID=@T_ID order by T_ID desc ", conn);
                comm.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                // The request's T_Encounter_ID supplies the T_ID filter, the same field this file
                // fills from T_ID when returning discussion entries.
                comm.Parameters.AddWithValue("@T_ID", q.T_Encounter_ID);
                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "tumor_board_discussion_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel show = new QMSModel();
                    show.Request_ID = dt1.Rows[i]["Request_ID"].ToString();
                    show.T_Encounter_ID = dt1.Rows[i]["T_ID"].ToString();
                    show.Consultant_Initiating_treatment = dt1.Rows[i]["Consultant_Initiating_treatment"].ToString();
                    DateTime admit = DateTime.Parse(dt1.Rows[i]["Date_of_discussion"].ToString());
                    show.Date_of_discussion = admit.ToString("dd/MM/yyyy");
                    show.Diagnosis = dt1.Rows[i]["Diagnosis"].ToString();
                    show.TNM_Stage = dt1.Rows[i]["TNM_Stage"].ToString();
                    show.Plan_of_treatment = dt1.Rows[i]["Plan_of_treatment"].ToString();
                    show.RegisteredBy = dt1.Rows[i]["RegisteredBy"].ToString();
                    DateTime admit1 = DateTime.Parse(dt1.Rows[i]["Registered_Date"].ToString());
                    show.Registered_Date = admit1.ToString("dd/MM/yyyy HH:mm");

                    nList.Add(show);

                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return nList;
        }

        #endregion
    }
}
