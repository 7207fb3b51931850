/*
 * Web API POST endpoints of the partial LicenseController, each opening a MySqlConnection, running
 * one parameterised query or stored procedure, and copying columns into a QMSModel or a list of
 * them. The handover endpoints share the patient_details_dummy table, keyed by EncounterNo.
 * Insert_Handing_Over_Data_Dummy creates or updates the row and advances its Status counter,
 * Get_Dummy_Data_Count reads that counter back, and
 * Get_Particular_Patient_List_for_Handing_Over_for_Dummy_Data returns the stored text. Other
 * endpoints store and list complaint file paths, move ward patients to a new doctor, and list
 * patients, departments and doctors for booking. Every method catches and discards any exception,
 * so a failure still returns a normal response built from whatever state the model or list had
 * reached.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;


using System.Data;
using MySql.Data.MySqlClient;
using OnlineModel;
using System.Net.Http.Headers;
using System.Web.Http.Controllers;
using System.Net.NetworkInformation;
using System.Web.Hosting;
using System.DirectoryServices;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Net.Mime;
using Newtonsoft.Json;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{    
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Inserts or updates the handover row for q.EncounterNo and increments its Status counter.
        /// The response carries the matching row count in Doctor_Handing_Over_Count and the new
        /// counter in Dummy_Count, and sets ReturnStatus to 1 only when a new row was inserted.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Handing_Over_Data_Dummy")]
        [ActionName("CurrentMonth")]

        public QMSModel Insert_Handing_Over_Data_Dummy(QMSModel q)
        {
            
            try
            {               
                // This one connection object is opened and closed around each command below, so
                // the count check, insert and update run as separate statements that no
                // transaction groups together.
                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
               
                // The COUNT(*) result picks the branch below: 0 takes the insert path and 1 takes
                // the update path. Any larger count matches neither branch, so nothing is written.
                MySqlCommand Command = new MySqlCommand("SELECT Count(*) FROM doctors_handingover.patient_details_dummy where EncounterNo=@EncounterNo ", Connection);
                Command.Parameters.Add(new MySqlParameter("@EncounterNo", q.EncounterNo));
                Connection.Open();
                MySqlDataReader sdr;
                // COUNT(*) always yields one row, so ExecuteScalar returns a value here; it is
                // kept as a string and parsed into an int on the next use.
                object result = Command.ExecuteScalar().ToString();
                Connection.Close();

                q.Doctor_Handing_Over_Count = Convert.ToInt32(result.ToString());

                if (q.Doctor_Handing_Over_Count == 0)
                {
                    // Each parameter name added below is matched to a parameter of the
                    // Insert_Patient_Details_Dummy procedure.
                    Command = new MySqlCommand("Insert_Patient_Details_Dummy", Connection);
                    Command.CommandType = CommandType.StoredProcedure;
                    Command.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                    Command.Parameters.Add(new MySqlParameter("EncounterNo", q.EncounterNo));
                    Command.Parameters.Add(new MySqlParameter("Patient_Name", q.Patient_Name));
                    Command.Parameters.Add(new MySqlParameter("Age", q.Age));
                    Command.Parameters.Add(new MySqlParameter("Ward", q.Ward));
                    Command.Parameters.Add(new MySqlParameter("DOA", q.DOA));
                    Command.Parameters.Add(new MySqlParameter("DoctorName", q.DoctorName));
                    Command.Parameters.Add(new MySqlParameter("Department", q.Department));
                    Command.Parameters.Add(new MySqlParameter("Clinical_Presentation", q.Clinical_Presentation));
                    Command.Parameters.Add(new MySqlParameter("Primary_Diagnosis", q.Primary_Diagnosis));
                    Command.Parameters.Add(new MySqlParameter("Medical_Surgery_History", q.Medical_Surgery_History));
                    Command.Parameters.Add(new MySqlParameter("Past_Medications", q.Past_Medications));
                    Command.Parameters.Add(new MySqlParameter("Pending_Investigations", q.Pending_Investigations));                    
                                       
                    Command.Parameters.Add(new MySqlParameter("Handing_Over_To_Doctor_ID", q.Handing_Over_To_Doctor_ID));                    
                    Command.Parameters.Add(new MySqlParameter("Handing_Over_To", q.Handing_Over_To));
                    Command.Parameters.Add(new MySqlParameter("Registered_By", q.Registered_By));
                    Command.Parameters.Add(new MySqlParameter("Handing_Over_Time", q.Handing_Over_Time));

                    Connection.Open();
                    int l = Command.ExecuteNonQuery();
                    Connection.Close();

                    // Reads back the stored Status and adds one; if several rows share the
                    // EncounterNo, the last row read wins. Example: a stored Status of 0 gives
                    // Dummy_Count 1, which the update below writes back. A NULL Status makes
                    // Convert.ToInt32 throw, so control jumps to the empty catch before
                    // ReturnStatus is set.
                    Command = new MySqlCommand("Select Status from doctors_handingover.patient_details_dummy where EncounterNo=@EncounterNo", Connection);
                    Command.Parameters.Add(new MySqlParameter("@EncounterNo", q.EncounterNo));
                    Connection.Open();
                    sdr = Command.ExecuteReader();
                    while (sdr.Read())
                    {
                        q.Dummy_Count = Convert.ToInt32(sdr["Status"]);
                        q.Dummy_Count = q.Dummy_Count + 1;
                    }
                    Connection.Close();

                    // Writes the incremented counter back as its string form, e.g. "1". The table
                    // name is unqualified, so it resolves against this connection's default
                    // database, doctors_handingover.
                    Command = new MySqlCommand(" Update patient_details_dummy Set Status=@Status where EncounterNo=@EncounterNo ", Connection);
                    Command.CommandType = CommandType.Text;
                    Command.Parameters.Add(new MySqlParameter("@Status", q.Dummy_Count.ToString()));
                    Command.Parameters.Add(new MySqlParameter("@EncounterNo", q.EncounterNo));
                    Connection.Open();
                    int k = Command.ExecuteNonQuery();
                    Connection.Close();
                    // Set only on the insert path; the update path leaves ReturnStatus as the
                    // caller sent it.
                    q.ReturnStatus = 1;
                }
                else if (q.Doctor_Handing_Over_Count == 1)
                {
                    
                     // For an existing row, the counter is read and incremented first because the
                     // new value is passed to the procedure as Dummy_Count.
                     Command = new MySqlCommand("Select Status from doctors_handingover.patient_details_dummy where EncounterNo=@EncounterNo", Connection);
                    Command.Parameters.Add(new MySqlParameter("@EncounterNo", q.EncounterNo));
                    Connection.Open();
                    sdr = Command.ExecuteReader();
                    while (sdr.Read())
                    {
                        q.Dummy_Count = Convert.ToInt32(sdr["Status"]);                       
                        q.Dummy_Count = q.Dummy_Count + 1;
                    }
                    Connection.Close();

                    // Only four clinical text fields and the counter are sent; the name, ward,
                    // doctor and handover fields from the request are not passed on this path.
                    Command = new MySqlCommand("Update_Patient_Details_Dummy", Connection);
                    Command.CommandType = CommandType.StoredProcedure;

                    // The key parameter of this procedure is named _EncounterNo, unlike
                    // EncounterNo in the insert procedure.
                    Command.Parameters.Add(new MySqlParameter("_EncounterNo", q.EncounterNo));
                    Command.Parameters.Add(new MySqlParameter("Clinical_Presentation", q.Clinical_Presentation));
                    Command.Parameters.Add(new MySqlParameter("Primary_Diagnosis", q.Primary_Diagnosis));
                    Command.Parameters.Add(new MySqlParameter("Past_Medications", q.Past_Medications));
                    Command.Parameters.Add(new MySqlParameter("Pending_Investigations", q.Pending_Investigations));
                    Command.Parameters.Add(new MySqlParameter("Dummy_Count", q.Dummy_Count));
                    Connection.Open();
                    int l = Command.ExecuteNonQuery();
                    Connection.Close();                    
                }

            }
            catch (Exception ex)
            {
            }
            // Returned in every case with the values set above; after an exception it holds only
            // the fields that were set before the failure.
            return q;
        }
        /// <summary>
        /// Returns the Status counter for q.EncounterNo in Dummy_Count without changing it; this is
        /// the counter the insert endpoint increments.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Dummy_Data_Count")]
        [ActionName("CurrentMonth")]

        public QMSModel Get_Dummy_Data_Count(QMSModel q)
        {           
            try
            {
                // The connection names his_db as its default database, but the query qualifies the
                // table with doctors_handingover, so it reads the same table the insert endpoint
                // writes.
                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));               
                MySqlCommand Command;
                Command = new MySqlCommand("Select Status from doctors_handingover.patient_details_dummy where EncounterNo=@EncounterNo", Connection);
                Command.Parameters.Add(new MySqlParameter("@EncounterNo", q.EncounterNo));
                Connection.Open();
                MySqlDataReader sdr = Command.ExecuteReader();
                // With zero rows, Dummy_Count stays as the caller sent it; with several rows, the
                // last one read wins.
                while (sdr.Read())
                {
                    q.Dummy_Count = Convert.ToInt32(sdr["Status"]);
                }
                Connection.Close();

            }
            catch (Exception ex)
            {
            }
            return q;
        }
        /// <summary>
        /// Fills q with the stored handover row for q.EncounterNo by copying twelve columns.
        /// Status, the handover-to fields and Medical_Surgery_History, which the insert sends, are
        /// not read back.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Particular_Patient_List_for_Handing_Over_for_Dummy_Data")]
        [ActionName("CurrentMonth")]

        public QMSModel Get_Particular_Patient_List_for_Handing_Over_for_Dummy_Data(QMSModel q)
        {
            try
            {
                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand Command = new MySqlCommand("Select * from doctors_handingover.patient_details_dummy where EncounterNo=@EncounterNo", Connection);
                Command.Parameters.Add(new MySqlParameter("@EncounterNo", q.EncounterNo));
                Connection.Open();                
               
                MySqlDataReader Dr = Command.ExecuteReader();
                
                // With no matching row, q comes back unchanged. NULL columns become empty strings
                // because DBNull.ToString returns an empty string.
                while (Dr.Read())
                {
                    q.UHID = Dr["UHID"].ToString();
                    q.EncounterNo = Dr["EncounterNo"].ToString();
                    q.Patient_Name = Dr["Patient_Name"].ToString();
                    q.Age = Dr["Age"].ToString();
                    q.DOA = Dr["DOA"].ToString();
                    q.Ward= Dr["Ward"].ToString();
                    q.DoctorName= Dr["DoctorName"].ToString();
                    q.Department= Dr["Department"].ToString();
                    q.Clinical_Presentation= Dr["Clinical_Presentation"].ToString();
                    q.Primary_Diagnosis= Dr["Primary_Diagnosis"].ToString();                    
                    q.Past_Medications= Dr["Past_Medications"].ToString();
                    q.Pending_Investigations= Dr["Pending_Investigations"].ToString();                                        
                }
                Connection.Close();

            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Stores one complaint_path row per uploaded file. The response is a fresh empty QMSModel
        /// rather than any of the inputs, so it says nothing about whether the inserts succeeded.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Complaint_Upload_Details")]
        [ActionName("CurrentMonth")]

        public QMSModel Insert_Complaint_Upload_Details(List<QMSModel> Ques)
        {
            QMSModel q=new QMSModel();
            try
            {

                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
                MySqlCommand Command;

                foreach (QMSModel Qus in Ques)
                {

                    // Uploaded_Date comes from the database clock through current_timestamp(), not
                    // from the request.
                    Command = new MySqlCommand(" insert into complaint_path (Complaint_ID,Original_Filename,Path,Uploaded_By,Uploaded_Date) values(@Complaint_ID,@Original_Filename,@Path,@Uploaded_By,(Select current_timestamp()) ) ", Connection);
                    Command.CommandType = CommandType.Text;
                    // Every row takes Complaint_ID from the first list element, so all files in
                    // one call are filed under that one complaint. An empty list skips the loop
                    // and never reads Ques[0].
                    Command.Parameters.Add(new MySqlParameter("@Complaint_ID", Ques[0].Complaint_ID));
                    Command.Parameters.Add(new MySqlParameter("@Original_Filename", Qus.Original_Filename));
                    Command.Parameters.Add(new MySqlParameter("@Path", Qus.FilePath));
                    Command.Parameters.Add(new MySqlParameter("@Uploaded_By", Qus.Uploaded_By));
                    // The connection is opened and closed once per file, so rows inserted before a
                    // failing file stay stored while the files after it are skipped.
                    Connection.Open();
                    var ss = Command.ExecuteNonQuery();
                    Connection.Close();

                }
                
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Lists the stored path and original filename of each file for q.Complaint_ID, in the
        /// order the query returns them; an unknown ID gives an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Complaint_Upload_Reports")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Complaint_Upload_Reports(QMSModel q)
        {
            List<QMSModel> Return_Data = new List<QMSModel>();
            try
            {

                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it")); 

                MySqlCommand Command =new MySqlCommand("SELECT * FROM helpdesk_it.complaint_path where Complaint_ID=@Complaint_ID ", Connection);
                Command.Parameters.Add(new MySqlParameter("@Complaint_ID", q.Complaint_ID));
                
                // Fill opens the connection itself when it starts closed and closes it again
                // afterwards, so no Open call is needed before it.
                MySqlDataAdapter da = new MySqlDataAdapter(Command);
               
                DataTable dt = new DataTable();
               
                DataSet ds = new DataSet();
                da.Fill(ds, "complaint_path");
                // Fill adds the named table even when no row matches, so Tables[0] exists and the
                // loop simply runs zero times.
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel tem = new QMSModel();
                    
                    tem.FilePath = dt.Rows[i]["Path"].ToString();
                    tem.Original_Filename = dt.Rows[i]["Original_Filename"].ToString();

                    Return_Data.Add(tem);
                }
                Connection.Close();

            }
            catch (Exception ex)
            {
            }
            return Return_Data;
        }

        

        /// <summary>
        /// Hands over all matching patients at once. Rows with Status '1' whose Ward contains
        /// q.Ward get Status '2', the new doctor and the current database time; q is returned
        /// unchanged.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Handing_Over_Status")]
        [ActionName("CurrentMonth")]

        public QMSModel Update_Handing_Over_Status(QMSModel q)
        {
            try
            {

                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));

                MySqlCommand Command;

                // The LIKE pattern is a substring match. Ward "ICU" also matches "Neuro ICU" and
                // "ICU-2", and an empty Ward gives the pattern '%%', which matches every non-NULL
                // ward. The Status='1' filter stops rows that were already handed over from being
                // changed again.
                Command = new MySqlCommand(" Update doctors_handingover.patient_details Set Status='2',Handing_Over_To_Doctor_ID=@Handing_Over_To_Doctor_ID, Handing_Over_To=@Handing_Over_To, Handing_Over_Time=(Select current_timestamp()) where Ward like CONCAT('%', @Ward, '%') and Status='1' ", Connection);
                Command.CommandType = CommandType.Text;
                Command.Parameters.Add(new MySqlParameter("@Handing_Over_To_Doctor_ID", q.Handing_Over_To_Doctor_ID));
                Command.Parameters.Add(new MySqlParameter("@Handing_Over_To", q.Handing_Over_To));
                Command.Parameters.Add(new MySqlParameter("@Ward", q.Ward));
                Connection.Open();
                int l = Command.ExecuteNonQuery();
                Connection.Close();

            }
            catch (Exception ex)
            {
            }
            return q;
        }
        /// <summary>
        /// Inserts q.MobileNo into data_test. This reads MobileNo, while the patient lookup below
        /// reads Mobile_No, which is a separate property.
        /// </summary>
        [HttpPost]
        [Route("api/License/Mobile_No_Add")]
        [ActionName("CurrentMonth")]

        public QMSModel Mobile_No_Add(QMSModel q)
        {
            try
            {

                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=test1"));

                MySqlCommand Command;

                Command = new MySqlCommand(" Insert into data_test(Mobile_No) values (@Mobile_No) ", Connection);
                Command.CommandType = CommandType.Text;
                Command.Parameters.Add(new MySqlParameter("@Mobile_No", q.MobileNo));
                Connection.Open();
                int l = Command.ExecuteNonQuery();
                Connection.Close();

            }
            catch (Exception ex)
            {
            }
            return q;
        }
        /// <summary>
        /// Lists the patients registered under q.Mobile_No, one entry per UHID, numbered from 1 in
        /// SNo, with DOB, Gender and Age reformatted for display.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_for_Mobile_Appication")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Patient_Details_for_Mobile_Appication(QMSModel q)
        {
            List<QMSModel> Return_Data = new List<QMSModel>();
            try
            {               

                // Convert Zero Datetime=True makes the connector return zero dates as
                // DateTime.MinValue instead of throwing, so the DOB parse below still receives a
                // date string.
                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_DB_PASSWORD;Convert Zero Datetime=True"));
                
                // GROUP BY UHID collapses the visit rows to one per patient; the server chooses
                // which visit supplies the other columns.
                MySqlCommand Command =new MySqlCommand("SELECT * FROM `patient visit` WHERE `Mobile Number`=@Mobile_No GROUP BY UHID", Connection);
                Command.Parameters.Add(new MySqlParameter("@Mobile_No", q.Mobile_No));

                MySqlDataAdapter da = new MySqlDataAdapter(Command);

                DataTable dt = new DataTable();

                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel tem = new QMSModel();

                    tem.SNo = i + 1;                    
                    tem.UHID = dt.Rows[i]["UHID"].ToString();
                    tem.PatientName = dt.Rows[i]["PatientName"].ToString();
                    // DOB is turned into a string, parsed with DateTime.Parse under the current
                    // culture, then written as day-month-year; e.g. 5 March 1990 becomes
                    // "05-03-1990". An empty or unparsable DOB throws, and the method then returns
                    // only the patients added before that row.
                    DateTime myDOB = DateTime.Parse(dt.Rows[i]["DOB"].ToString());
                    tem.DOB = myDOB.ToString("dd-MM-yyyy");

                    // Only the exact lowercase codes m and f are mapped; any other value leaves
                    // Gender unset.
                    if (dt.Rows[i]["Gender"].ToString() == "m")
                        tem.Gender = "Male";
                    else if (dt.Rows[i]["Gender"].ToString() == "f")
                        tem.Gender = "Female";
                    
                    string age = dt.Rows[i]["Age"].ToString();
                    // Keeps at most the first nine characters, and Math.Min stops Substring from
                    // throwing on shorter values. E.g. "45 Years 3 Months" becomes "45 Years " and
                    // "7 Days" stays whole.
                    tem.Age = age.Substring(0, Math.Min(9, age.Length));

                    Return_Data.Add(tem);
                }
                Connection.Close();

            }
            catch (Exception ex)
            {
            }
            return Return_Data;
        }
        /// <summary>
        /// Lists departments for booking, one entry per DepartmentNo taken from the doctor table
        /// and sorted by DepartmentName; q is not used.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Department_List_Appoitment_Booking")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Department_List_Appoitment_Booking(QMSModel q)
        {
            List<QMSModel> Return_Data = new List<QMSModel>();
            try
            {

                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));
                
                MySqlCommand Command =new MySqlCommand("Select DepartmentNo, DepartmentName from revenue_details.doctor_master group by DepartmentNo order by DepartmentName", Connection);
                
                MySqlDataAdapter da = new MySqlDataAdapter(Command);
                DataTable dt = new DataTable();                
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel tem = new QMSModel();

                    tem.SNo = i + 1;
                    tem.DepartmentNo = dt.Rows[i]["DepartmentNo"].ToString();                    
                    tem.Department = dt.Rows[i]["DepartmentName"].ToString();                    

                    Return_Data.Add(tem);
                }
                Connection.Close();

            }
            catch (Exception ex)
            {
            }
            return Return_Data;
        }
        /// <summary>
        /// Lists the doctors whose DepartmentNo equals q.DepartmentNo, sorted by Name, giving
        /// DoctorID and Name for each.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Doctor_List_for_Appointment_Booking")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Doctor_List_for_Appointment_Booking(QMSModel q)
        {
            List<QMSModel> Return_Data = new List<QMSModel>();
            try
            {

                MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

                MySqlCommand Command = new MySqlCommand("select * FROM revenue_details.doctor_master where DepartmentNo=@DepartmentNo Order By Name ", Connection);
                Command.Parameters.Add(new MySqlParameter("@DepartmentNo", q.DepartmentNo));

                MySqlDataAdapter da = new MySqlDataAdapter(Command);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel tem = new QMSModel();

                    tem.SNo = i + 1;
                    tem.DoctorID = dt.Rows[i]["DoctorID"].ToString();
                    tem.Name = dt.Rows[i]["Name"].ToString();                    

                    Return_Data.Add(tem);
                }
                Connection.Close();

            }
            catch (Exception ex)
            {
            }
            return Return_Data;
        }
    }
}
