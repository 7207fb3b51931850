/*
 * Serves HTTP POST endpoints for two hospital workflows: tumor board meetings (attending doctors,
 * their uploaded signatures, mobile numbers for OTP checks) and handing a patient over from one
 * doctor to another. Every method opens its own MySqlConnection from a literal connection string
 * passed through CommonClass.getconnection, reads rows into a DataSet or through a reader, and
 * copies columns into fresh QMSModel or DoctorsHandingOverModel objects. No state is shared
 * between calls, and each method catches every exception and returns whatever it had built by
 * then. The handing-over flow links two calls: Get_Patient_Details_for_Handing_Over lists
 * patient_details rows whose Status is '0', and Insert_Handing_Over_Data sets Status to '1' on the
 * row its stored procedure reports, which drops that row from the list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.Http;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Newtonsoft.Json.Serialization;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        [HttpPost]
        [Route("api/License/Get_Tumor_Board_Attending_Doctor_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Tumor_Board_Attending_Doctor_Details(QMSModel q)
        {
            // Rows are appended in query order. If any step throws, the caller gets only the rows
            // added before the failure, or an empty list.
            List<QMSModel> li1 = new List<QMSModel>();
            try
            {
                // Fill below opens and closes this connection itself, so it is still closed when
                // the loop first calls Open.
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.tumor_board_attending_doctor_details where Request_ID=@Request_ID and T_ID=@T_ID order by Department", con);
                // A null property is sent as an empty string, so the query compares against '' and
                // matches only rows whose stored value is empty.
                cmd.Parameters.AddWithValue("@Request_ID", q.Request_ID ?? "");
                cmd.Parameters.AddWithValue("@T_ID", q.T_Encounter_ID ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                // The table name given to Fill is only a label; the code reads the result by
                // index, ds.Tables[0].
                da.Fill(ds, "tumor_board_discussion_details");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    // SNo is a 1-based position in the Department ordering, so the first row gets
                    // 1.
                    l.SNo = i + 1;
                    l.Request_ID = dt1.Rows[i]["Request_ID"].ToString();
                    l.Department = dt1.Rows[i]["Department"].ToString();                    
                    l.DoctorID = dt1.Rows[i]["Doctor_ID"].ToString();
                    // A second query per attending doctor fetches signature, name and
                    // qualification from the signature master. With N attending rows this opens
                    // and closes the connection N times.
                    cmd = new MySqlCommand("Select Signature,Doctor_Name,Qualification from tumor_board_doctor_details_master_sign where DoctorID=@DoctorID", con);
                    cmd.Parameters.AddWithValue("@DoctorID", l.DoctorID ?? "");
                    // Open is paired with Close below. The same connection is reused on every
                    // pass, and opening a connection that is already open throws, so each pass
                    // must close before the next one opens.
                    con.Open();
                    MySqlDataReader sdr = cmd.ExecuteReader();
                    // If several master rows share the DoctorID, the last one read wins. If none
                    // match, Signature, DoctorName and Qualification stay unset for that doctor.
                    while (sdr.Read())
                    {
                        // The stored value is a file name, and this turns it into a full link by
                        // prefixing a fixed base URL for the upload folder.
                        l.Signature = "http://10.10.1.72:8081/EVVOTEC/Tumor_Board_User_Upload/" + sdr["Signature"].ToString();
                        l.DoctorName = sdr["Doctor_Name"].ToString();
                        l.Qualification = sdr["Qualification"].ToString();

                    }
                    con.Close();

                    li1.Add(l);
                }
                // The connection is already closed at this point; calling Close on a closed
                // connection does nothing.
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Get_Doctor_Name_for_Doctor_Code")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Name_for_Doctor_Code(QMSModel q)
        {
            // Looks up the doctor's name in the doctor master table. DISTINCT collapses duplicate
            // master rows that share the same name, so one DoctorID with two different spellings
            // yields two entries.
            List<QMSModel> li1 = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<db-password>;Convert Zero Datetime=True"));
                MySqlCommand cmd = new MySqlCommand("SELECT distinct Name FROM `doctor masters` where DoctorID=@DoctorID ", con);
                cmd.Parameters.AddWithValue("@DoctorID", q.DoctorID ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "tumor_board_master_doctor_details");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    // The name goes into Doctor_Name, not DoctorName, which the other methods in
                    // this class fill.
                    l.Doctor_Name = dt1.Rows[i]["Name"].ToString();                    

                    li1.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Uploading_Doctor_Sign")]
        [ActionName("CurrentMonth")]
        public QMSModel Uploading_Doctor_Sign(QMSModel q)
        {
            // Inserts one signature-master row built from the request and returns the same object
            // with ReturnStatus set to 1 on success or 0 on any exception.
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Uploaded_Date comes from the database server's current_timestamp(), not from the
                // web server's clock.
                MySqlCommand cmd = new MySqlCommand(" insert into tumor_board_doctor_details_master_sign (DoctorID,Department,Doctor_Name,Qualification,Original_Filename,Signature,Uploaded_By,Uploaded_Date) values (@DoctorID,@Department,@Doctor_Name,@Qualification,@Original_Filename,@Signature,@Uploaded_By,(Select current_timestamp()) )", con);
                cmd.Parameters.AddWithValue("@DoctorID", q.DoctorID ?? "");
                cmd.Parameters.AddWithValue("@Department", q.Department ?? "");
                cmd.Parameters.AddWithValue("@Doctor_Name", q.DoctorName ?? "");
                cmd.Parameters.AddWithValue("@Qualification", q.Qualification ?? "");
                cmd.Parameters.AddWithValue("@Original_Filename", (object)q.Original_Filename ?? "");
                cmd.Parameters.AddWithValue("@Signature", q.Signature ?? "");
                // The uploader is taken from the request's Registered_By property.
                cmd.Parameters.AddWithValue("@Uploaded_By", (object)q.Registered_By ?? "");
                cmd.CommandType = System.Data.CommandType.Text;
                con.Open();
                int x = cmd.ExecuteNonQuery();
                con.Close();
                // This line runs only when ExecuteNonQuery did not throw. The affected-row count
                // in x is not checked.
                q.ReturnStatus = 1;
            }
            catch (Exception ex)
            {
                q.ReturnStatus = 0;
            }
            return q;
        }

        [HttpPost]
        [Route("api/License/Get_Patient_Details_from_Kranium")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_from_Kranium(QMSModel q)
        {
            // Reads inpatient expense rows for one UHID, limited to a fixed location name, and
            // reshapes several columns into display strings.
            List<QMSModel> li1 = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection con; MySql.Data.MySqlClient.MySqlCommand cmd;
            try
            {
                con = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<db-password>;Convert Zero Datetime=True"));
                // The connection is opened before Fill, so the adapter leaves it open and the
                // explicit Close below ends it.
                con.Open();
                DataTable dt3 = new DataTable();
                cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM `inpatient expenses` WHERE locname='VALRALIN' AND UHID=@UHID ", con);
                cmd.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                MySql.Data.MySqlClient.MySqlDataAdapter da1 = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da1.Fill(ds, "inpatient expenses");
                dt3 = ds.Tables[0];
                DateTime dts;
                for (int a = 0; a < dt3.Rows.Count; a++)
                {
                    QMSModel l = new QMSModel();
                    l.UHID = dt3.Rows[a]["UHID"].ToString();
                    l.EncounterNo = dt3.Rows[a]["VisitID"].ToString();
                    l.Patient_Name = dt3.Rows[a]["patientname"].ToString();
                    // Age and sex are joined with a slash, so age "45" and sex "M" give "45/M".
                    l.Age = dt3.Rows[a]["age"].ToString()+"/"+ dt3.Rows[a]["sex"].ToString();
                    // Ward and room are joined with " / " (spaces on both sides), so "W2" and "12"
                    // give "W2 / 12".
                    l.Ward = dt3.Rows[a]["ward"].ToString()+" / "+ dt3.Rows[a]["room"].ToString();
                    // DateTime.Parse reads the text with the server's current culture. An empty or
                    // unparseable doa throws, and the catch then returns only the rows already
                    // added.
                    dts = DateTime.Parse(dt3.Rows[a]["doa"].ToString());
                    // The result is reformatted as day/month/year; an admission on the 3rd of the
                    // 7th month becomes "03/07/yyyy" with the four-digit year.
                    l.DOA = dts.ToString("dd/MM/yyyy");
                    l.DoctorName = dt3.Rows[a]["doctor"].ToString();
                    l.Department = dt3.Rows[a]["deptname"].ToString();
                    l.Payor= dt3.Rows[a]["Payor"].ToString();
                    l.Country = dt3.Rows[a]["Country"].ToString();
                    li1.Add(l);
                }
                
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Get_Patient_Details_for_Handing_Over")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Handing_Over(QMSModel q) 
        {
            // Lists every patient_details row still at Status '0'. The request argument is not
            // read, so every caller gets the same list.
            List<QMSModel> li1 = new List<QMSModel>();
            MySqlConnection con; MySqlCommand cmd;
            try
            {
                con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
                // Status is stored as text. Insert_Handing_Over_Data sets it to '1', which removes
                // that row from this result.
                cmd = new MySqlCommand("SELECT * FROM doctors_handingover.patient_details where Status='0' ", con);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "patient_details");
                dt1 = ds.Tables[0];
                
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.SNo = i + 1;
                    l.UHID = dt1.Rows[i]["UHID"].ToString();
                    l.EncounterNo = dt1.Rows[i]["EncounterNo"].ToString();
                    l.Patient_Name = dt1.Rows[i]["Patient_Name"].ToString();
                    l.Age = dt1.Rows[i]["Age"].ToString();
                    l.Ward = dt1.Rows[i]["Ward"].ToString();
                    // DOA is returned exactly as the column's ToString produces it, with no
                    // reformatting.
                    l.DOA = dt1.Rows[i]["DOA"].ToString();
                    l.DoctorName = dt1.Rows[i]["DoctorName"].ToString();
                    l.Department = dt1.Rows[i]["Department"].ToString();
                    l.Payor = dt1.Rows[i]["Payor"].ToString();
                    l.Status = dt1.Rows[i]["Status"].ToString();                    
                    li1.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Get_Particular_Doctor_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Details(QMSModel q)
        {
            // Fetches master rows for one DoctorID from the remote doctor master table. Department
            // is taken from its DepartmentName column.
            List<QMSModel> li1 = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<db-password>;Convert Zero Datetime=True"));
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `doctor masters` WHERE  DoctorID=@DoctorID ", con);
                cmd.Parameters.AddWithValue("@DoctorID", q.DoctorID ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    // Each matching master row becomes its own entry, so a doctor listed under
                    // several departments appears several times.
                    l.DoctorName = dt1.Rows[i]["Name"].ToString();
                    l.DoctorID = dt1.Rows[i]["DoctorID"].ToString();
                    l.Department = dt1.Rows[i]["DepartmentName"].ToString();

                    li1.Add(l);

                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Get_Particular_Doctor_Details_Local")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Details_Local(QMSModel q)
        {
            // This is the same lookup against the local doctor_details table, where the doctor key
            // is the MGMID column.
            List<QMSModel> li1 = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
                // The incoming DoctorID is matched against MGMID, and MGMID is copied back into
                // DoctorID below. Callers therefore pass and receive MGMID values.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM doctors_handingover.doctor_details WHERE  MGMID=@DoctorID ", con);
                cmd.Parameters.AddWithValue("@DoctorID", q.DoctorID ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.DoctorName = dt1.Rows[i]["Name"].ToString();
                    l.DoctorID = dt1.Rows[i]["MGMID"].ToString();

                    li1.Add(l);

                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Get_Primary_Doctor_Details_for_Tumor_Board")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_Primary_Doctor_Details_for_Tumor_Board(QMSModel q)
        {
            // Writes the name of the request's attending doctor whose category is 'Primary' into
            // the incoming object and returns that object.
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("SELECT Doctor_Name FROM his_db.tumor_board_attending_doctor_details where Request_ID=@Request_ID and Doctor_Category='Primary' ", con);
                cmd.Parameters.AddWithValue("@Request_ID", q.Request_ID ?? "");
                con.Open();
                MySqlDataReader sdr = cmd.ExecuteReader();
                // If several rows match, the last one read wins. If none match, DoctorName keeps
                // whatever value the caller sent.
                while (sdr.Read())
                {
                    q.DoctorName = sdr["Doctor_Name"].ToString();
                }
                con.Close();

            }
            catch (Exception ex)
            {
            }
            return q;
        }

        [HttpPost]
        [Route("api/License/Get_Tumor_Board_Attending_Doctor_Details_for_SMS_Verification")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Tumor_Board_Attending_Doctor_Details_for_SMS_Verification(QMSModel q)
        {
            // Builds the attending-doctor list used for OTP verification, filling in missing
            // mobile numbers from the remote doctor master table.
            List<QMSModel> li1 = new List<QMSModel>();
            try
            {
                MySqlConnection constring = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // This second connection is used only for the fallback mobile lookup, which reads
                // another server and database.
                MySqlConnection constring1 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<db-password>;Convert Zero Datetime=True"));
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.tumor_board_attending_doctor_details where Request_ID=@Request_ID and T_ID=@T_ID order by Department", constring);
                cmd.Parameters.AddWithValue("@Request_ID", q.Request_ID ?? "");
                cmd.Parameters.AddWithValue("@T_ID", q.T_Encounter_ID ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "tumor_board_discussion_details");
                dt1 = ds.Tables[0];
                // Fill already closed this connection after loading, so this Close has no further
                // effect.
                constring.Close();
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.SNo = i + 1;
                    l.Request_ID = dt1.Rows[i]["Request_ID"].ToString();
                    l.T_Encounter_ID = dt1.Rows[i]["T_ID"].ToString();
                    l.Department = dt1.Rows[i]["Department"].ToString();
                    l.DoctorName = dt1.Rows[i]["Doctor_Name"].ToString();
                    // OTP, Status and OTP_Verifified_By are passed through as stored. The column
                    // and property name OTP_Verifified_By is used exactly as spelled.
                    l.OTP = dt1.Rows[i]["OTP"].ToString();
                    l.DoctorID = dt1.Rows[i]["Doctor_ID"].ToString();
                    l.MobileNo = dt1.Rows[i]["Mobile_No"].ToString();
                    l.Status= dt1.Rows[i]["Status"].ToString();
                    l.OTP_Verifified_By = dt1.Rows[i]["OTP_Verifified_By"].ToString();                   
                    // A missing number read from the table arrives as an empty string, because
                    // ToString on a database null gives "". That empty string triggers the
                    // fallback lookup.
                    if (l.MobileNo == "" || l.MobileNo == null)
                    {
                        cmd = new MySqlCommand("SELECT Mobile FROM `doctor masters` where DoctorID=@DoctorID", constring1);
                        cmd.Parameters.AddWithValue("@DoctorID", l.DoctorID ?? "");
                        // The fallback connection is opened and closed once for each doctor
                        // without a stored number.
                        constring1.Open();
                        MySqlDataReader sdr = cmd.ExecuteReader();
                        while (sdr.Read())
                        {
                            // If the master table has several rows for the doctor, the last Mobile
                            // wins. If it has none, MobileNo stays "".
                            l.MobileNo = sdr["Mobile"].ToString();
                        }
                        constring1.Close();
                    }
                    li1.Add(l);
                }
            }
            catch (Exception ex)
            {
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Get_Particular_Patient_List_for_Handing_Over")]
        [ActionName("CurrentMonth")]
        public List<DoctorsHandingOverModel> Get_Particular_Patient_List_for_Handing_Over(DoctorsHandingOverModel q)
        {
            // Unlike the other methods, this one returns DoctorsHandingOverModel objects and keeps
            // sex, room and bed as separate fields.
            List<DoctorsHandingOverModel> li1 = new List<DoctorsHandingOverModel>();
            // The connection is built outside the try block, but its use and its Close are inside
            // it.
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
            try
            {
                // The connection is opened before Fill, so the adapter leaves it open until the
                // Close below.
                con.Open();
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT* FROM doctors_handingover.admission_details WHERE Encounter_No=@Encounter_No ", con);
                cmd.Parameters.AddWithValue("@Encounter_No", q.EncounterNo ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "list_for_wifi_service");
                dt1 = ds.Tables[0];
                DateTime dts;
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    DoctorsHandingOverModel l = new DoctorsHandingOverModel();
                    l.SNo = i + 1;
                    l.UHID = dt1.Rows[i]["UHID"].ToString();
                    l.EncounterNo = dt1.Rows[i]["Encounter_No"].ToString();
                    l.Patient_Name = dt1.Rows[i]["Patient_Name"].ToString();
                    l.Age = dt1.Rows[i]["Age"].ToString();
                    l.Sex = dt1.Rows[i]["Sex"].ToString();
                    // The admission date keeps its raw stored text form. Unlike
                    // Get_Patient_Details_from_Kranium, it is not parsed or reformatted.
                    l.DOA = dt1.Rows[i]["Admission_Date"].ToString();
                    l.Ward = dt1.Rows[i]["Ward"].ToString();
                    l.Room = dt1.Rows[i]["Room"].ToString();
                    l.Bed = dt1.Rows[i]["Bed"].ToString();
                    l.DoctorName = dt1.Rows[i]["DoctorName"].ToString();
                    l.Department = dt1.Rows[i]["Department"].ToString();
                    li1.Add(l);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Insert_Handing_Over_Data")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Handing_Over_Data(QMSModel q)
        {
            // Records a handover in three separate round trips, each with its own Open and Close:
            // the stored procedure insert, removal of the encounter from patient_details_dummy,
            // and marking the reported patient_details row as Status '1'.
            try
            {
                  MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
                // With CommandType.StoredProcedure, the command text is the procedure name and
                // parameters bind by name, written here without an @ prefix.
                MySqlCommand cmd = new MySqlCommand("Insert_Patient_Details", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // These values are passed as they are, without the ?? "" replacement used
                // elsewhere, so null request properties go to the procedure unchanged.
                cmd.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                cmd.Parameters.Add(new MySqlParameter("EncounterNo", q.EncounterNo));
                cmd.Parameters.Add(new MySqlParameter("Patient_Name", q.Patient_Name)); ;
                cmd.Parameters.Add(new MySqlParameter("Age", q.Age));
                cmd.Parameters.Add(new MySqlParameter("Ward", q.Ward));
                cmd.Parameters.Add(new MySqlParameter("DOA", q.DOA));
                cmd.Parameters.Add(new MySqlParameter("DoctorName", q.DoctorName));
                cmd.Parameters.Add(new MySqlParameter("Department", q.Department));
                cmd.Parameters.Add(new MySqlParameter("Clinical_Presentation", q.Clinical_Presentation));
                cmd.Parameters.Add(new MySqlParameter("Primary_Diagnosis", q.Primary_Diagnosis));
                cmd.Parameters.Add(new MySqlParameter("Medical_Surgery_History", q.Medical_Surgery_History));
                cmd.Parameters.Add(new MySqlParameter("Past_Medications", q.Past_Medications));
                cmd.Parameters.Add(new MySqlParameter("Pending_Investigations", q.Pending_Investigations));                
                cmd.Parameters.Add(new MySqlParameter("Handing_Over_To_Doctor_ID", q.Handing_Over_To_Doctor_ID));
                cmd.Parameters.Add(new MySqlParameter("Handing_Over_To", q.Handing_Over_To));
                cmd.Parameters.Add(new MySqlParameter("Registered_By", q.Registered_By));
                cmd.Parameters.Add(new MySqlParameter("Handing_Over_Time", q.Handing_Over_Time));
                // Complaintid is an Int32 output parameter. Its value is available only after
                // ExecuteNonQuery has run, which is why it is read after the call.
                cmd.Parameters.Add(new MySqlParameter("Complaintid", MySqlDbType.Int32));
                cmd.Parameters["Complaintid"].Direction = ParameterDirection.Output;
                con.Open();
                int x = cmd.ExecuteNonQuery();
                con.Close();
                // The id reported by the procedure is kept as text and used to pick the
                // patient_details row that is updated below.
                string ay = cmd.Parameters["Complaintid"].Value.ToString();
                // This delete must come after the insert. It removes every patient_details_dummy
                // row for the encounter, so zero, one or many rows may go.
                cmd = new MySqlCommand(" Delete from patient_details_dummy where EncounterNo=@EncounterNo ", con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                cmd.CommandType = System.Data.CommandType.Text;
                con.Open();
                x = cmd.ExecuteNonQuery();
                con.Close();
                // Setting Status to '1' takes this row out of
                // Get_Patient_Details_for_Handing_Over, which lists only Status '0'.
                cmd = new MySqlCommand(" Update patient_details Set Status='1' where id='"+ay+"' ", con);
                cmd.CommandType = System.Data.CommandType.Text;
                con.Open();
                x = cmd.ExecuteNonQuery();
                con.Close();
                // ReturnStatus is set only if all three steps succeed. On an exception it keeps
                // whatever value the caller sent; it is not set to 0 here. Steps that finished
                // before a failure stay applied, because they are not wrapped in a transaction.
                q.ReturnStatus = 1;
            }
            catch (Exception ex)
            {
            }
            return q;
        }


        [HttpPost]
        [Route("api/License/Get_Active_Doctor_List_for_Handing_Over")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Active_Doctor_List_for_Handing_Over(QMSModel q)
        {
            // Lists active doctors at a fixed location name from the remote master table, for
            // choosing the receiving doctor.
            List<QMSModel> li1 = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<db-password>;Convert Zero Datetime=True"));
                // GROUP BY DoctorID gives one row per doctor even when the master holds several
                // rows for them. Which row's Name is returned for a doctor is left to the
                // database.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `doctor masters` WHERE Locationame='VALRALIN' AND `Active/Inactive`='active' GROUP BY DoctorID ORDER BY NAME ", con);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.DoctorName = dt1.Rows[i]["Name"].ToString();
                    l.DoctorID = dt1.Rows[i]["DoctorID"].ToString();

                    li1.Add(l);

                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return li1;
        }

        [HttpPost]
        [Route("api/License/Get_Active_Doctor_List_for_Handing_Over_Local")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Active_Doctor_List_for_Handing_Over_Local(QMSModel q)
        {
            // This is the local version of the doctor list: every doctor_details row, unfiltered,
            // ordered by name.
            List<QMSModel> li1 = new List<QMSModel>();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM doctors_handingover.doctor_details ORDER BY NAME ", con);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt1 = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt1 = ds.Tables[0];

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel l = new QMSModel();
                    l.DoctorName = dt1.Rows[i]["Name"].ToString();
                    // As in Get_Particular_Doctor_Details_Local, the returned DoctorID holds the
                    // MGMID value.
                    l.DoctorID = dt1.Rows[i]["MGMID"].ToString();

                    li1.Add(l);

                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return li1;
        }
    }
}
