/*
 * Exposes Web API endpoints for a hospital MySQL setup: ward reference notes, doctor and
 * department lookups, an interpreter register with insert, fetch, update and soft-disable, a
 * wifi-SMS patient queue, a sub-department mail list, and an appointment-time sync. Each action
 * builds its own connection from a string passed through CommonClass.getconnection, runs one query
 * or a loop of queries, and maps rows into SofaModel, QMSModel or LicenseModel objects. Two
 * actions work as a pair: Get_InPatient_Details_for_Wifi fills the wifi table with today's
 * admissions, and Get_MobileNo_for_Wifi drains its unsent rows and flags them as sent. Every
 * action catches all exceptions and returns whatever it had built by then.
 */
using OnlineModel;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using System.DirectoryServices;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Lists patients in one fixed ward together with any reference note stored for their
        /// encounter; the q argument plays no part in the query.
        /// </summary>
        [HttpGet]
        [Route("api/License/Reference_Names_Details")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Reference_Names_Details(SofaModel q)
        {
            // Stays empty when the query fails, because the catch block falls through to return
            // this list.
            List<SofaModel> Ref = new List<SofaModel>();
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // The left join keeps patients who have no reference row, so they still appear
                // with an empty Reference_Details, since DBNull.ToString() gives "". A patient
                // with two reference rows appears twice.
                MySqlCommand com = new MySqlCommand("SELECT * FROM ward_information_new a left join ward_information_reference_details b on a.Encounter_No=b.Encounter_No where a.ward='B TYPE  10TH NORTH'", con);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();
                da.Fill(ds, "ward_info_nurses_name_updation");
                // The name given to Fill only labels the table; the rows are always read from the
                // first table of the DataSet.
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SofaModel o = new SofaModel();
                    // Serial numbers are 1-based and follow the row order the server returns. The
                    // query has no ORDER BY, so that order is not fixed.
                    o.Sno = i+1;
                    o.UHID = dt.Rows[i]["uhid"].ToString();
                    o.Encounter_No = dt.Rows[i]["Encounter_No"].ToString();
                    o.Patient_Name = dt.Rows[i]["patientname"].ToString();
                    o.Room = dt.Rows[i]["room"].ToString();
                    o.Ward = dt.Rows[i]["ward"].ToString();
                    o.DOA = dt.Rows[i]["doa"].ToString();
                    o.Doctor = dt.Rows[i]["doctor"].ToString();
                    // Comes from the joined reference table. The column is looked up by name
                    // across the joined row.
                    o.Reference_Details = dt.Rows[i]["Reference_Details"].ToString();
                    Ref.Add(o);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            // On an exception partway through the loop, the rows mapped before it are still
            // returned.
            return Ref;
        }
        /// <summary>
        /// Stores one reference note for an encounter and echoes the request back with ReturnStatus
        /// set. Each call inserts a new row, so calling it twice for the same encounter gives two
        /// rows, and the listing above then shows that patient twice.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Reference_Details")]
        [ActionName("CurrentMonth")]
        public SofaModel Insert_Reference_Details(SofaModel q)
        {
            try
            {
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
                MySqlCommand cmd = new MySqlCommand("insert into ward_information_reference_details(uhid,Encounter_No,Reference_Details) values (@uhid,@encounterNo,@referenceDetails)", cn);
                cmd.Parameters.AddWithValue("@uhid", q.UHID);
                cmd.Parameters.AddWithValue("@encounterNo", q.Encounter_No);
                cmd.Parameters.AddWithValue("@referenceDetails", q.Reference_Details);
                cmd.CommandType = CommandType.Text;
                cn.Open();
                int res = cmd.ExecuteNonQuery();
                // Reached only after ExecuteNonQuery returns without throwing. On failure
                // ReturnStatus keeps whatever value the caller sent, which is how the client can
                // tell the two outcomes apart.
                q.ReturnStatus = 1;
                cn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns each doctor specialty once, numbered from 1; the q argument is not read.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Doctor_Departemnt_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Departemnt_Details(QMSModel q)
        {
            List<QMSModel> ds = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // GROUP BY on the single selected column acts as DISTINCT, so ten doctors sharing
                // three specialties yield three rows.
                MySqlCommand com = new MySqlCommand("SELECT Specialty FROM his_db.doctor_master group by Specialty;", con);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet t = new DataSet();
                da.Fill(t, "doctor_master");
                dt = t.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel o = new QMSModel();
                    o.SNo = i + 1;
                    o.Department = dt.Rows[i]["Specialty"].ToString();
                    ds.Add(o);
                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return ds;
        }
        /// <summary>
        /// Lists the doctors of one specialty, taken from q.Department, with their ID, name and
        /// mobile number.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Doctor_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Details(QMSModel q)
        {
            List<QMSModel> ds = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Grouping by Name gives one row per doctor name. MGMID and Mobile are not
                // aggregated, so when a name has several rows the server decides which row's
                // values come back. A Department with no match returns an empty list.
                MySqlCommand com = new MySqlCommand("SELECT * FROM his_db.doctor_master where Specialty=@department group by Name", con);
                com.Parameters.AddWithValue("@department", q.Department);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet t = new DataSet();
                da.Fill(t, "doctor_master");
                dt = t.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel o = new QMSModel();
                    o.SNo = i + 1;
                    o.DoctorID = dt.Rows[i]["MGMID"].ToString();
                    o.DoctorName = dt.Rows[i]["Name"].ToString();
                    o.MobileNo = dt.Rows[i]["Mobile"].ToString();
                    ds.Add(o);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return ds;
        }

        /// <summary>
        /// Runs the same specialty query and mapping as Get_Doctor_Details, so its result depends
        /// only on q.Department and not on any single doctor's key.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Single_Doctor_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Single_Doctor_Details(QMSModel q)
        {
            List<QMSModel> ds = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // The filter is on Specialty alone, so every doctor of that department is
                // returned.
                MySqlCommand com = new MySqlCommand("SELECT * FROM his_db.doctor_master where Specialty=@department group by Name", con);
                com.Parameters.AddWithValue("@department", q.Department);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet t = new DataSet();
                da.Fill(t, "doctor_master");
                dt = t.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel o = new QMSModel();
                    o.SNo = i + 1;
                    o.DoctorID = dt.Rows[i]["MGMID"].ToString();
                    o.DoctorName = dt.Rows[i]["Name"].ToString();
                    o.MobileNo = dt.Rows[i]["Mobile"].ToString();
                    ds.Add(o);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return ds;
        }
        /// <summary>
        /// Supplies the department choices for the interpreter form from the helpdesk database
        /// rather than his_db, one row per distinct Department value.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Depatment_List_for_Interpreter_List")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Depatment_List_for_Interpreter_List()
        {
            List<QMSModel> ds = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection();
            // This is the only action in the file that targets the helpdesk_it database; the rest
            // use his_db, incident or qms.
            con.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // GROUP BY Department deduplicates the names. A NULL department, if present, comes
                // back as one empty-string entry.
                MySqlCommand com = new MySqlCommand("Select Department from helpdesk_it.userdetails_complaint group by Department", con);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet t = new DataSet();
                da.Fill(t, "userdetails_complaint");
                dt = t.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel o = new QMSModel();
                    o.SNo = i + 1;
                    o.Department = dt.Rows[i]["Department"].ToString();
                    ds.Add(o);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return ds;
        }

        /// <summary>
        /// Supplies the language choices for the interpreter form, leaving out languages whose
        /// blocked flag is non-zero.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Language_List_for_Interpreter_List")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Language_List_for_Interpreter_List()
        {
            List<QMSModel> ds = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Only rows with blocked = 0 are returned; rows with any other value in that
                // column are excluded.
                MySqlCommand com = new MySqlCommand("Select * from his_db.language_details where blocked=0", con);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet t = new DataSet();
                da.Fill(t, "language_details");
                dt = t.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel o = new QMSModel();
                    o.SNo = i + 1;
                    o.Language = dt.Rows[i]["Language"].ToString();
                    ds.Add(o);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return ds;
        }

        /// <summary>
        /// Adds one interpreter to interpreter_list and stamps the registration time on the
        /// database server.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Interpreter_List")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Interpreter_List(QMSModel q)
        {
            try
            {
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
                // Backticks are needed because these column names contain spaces.
                // CURRENT_TIMESTAMP is evaluated by MySQL, so the stored time follows the server
                // clock, not the web host's. The form field ContactNo is written to `Phone No`.
                MySqlCommand cmd = new MySqlCommand("insert into interpreter_list(`Employee Name`,Department,`Phone No`,Language,Type,Registered_By,Registered_Time) values(@employeeName,@department,@phoneNo,@language,@type,@registeredBy,(SELECT CURRENT_TIMESTAMP))", cn);
                cmd.Parameters.AddWithValue("@employeeName", q.Employee_Name);
                cmd.Parameters.AddWithValue("@department", q.Department);
                cmd.Parameters.AddWithValue("@phoneNo", q.ContactNo);
                cmd.Parameters.AddWithValue("@language", q.Language);
                cmd.Parameters.AddWithValue("@type", q.Type);
                cmd.Parameters.AddWithValue("@registeredBy", q.Registered_By);
                cmd.CommandType = CommandType.Text;
                cn.Open();
                int res = cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception ex)
            {

            }
            // Returns the request unchanged with no status set, so the response looks the same
            // whether or not the insert succeeded.
            return q;
        }

        /// <summary>
        /// Fetches one interpreter row by q.id for editing, returned as a list that holds zero or
        /// one item.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_InterPreter_Particular_List")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_InterPreter_Particular_List(QMSModel q)
        {
            List<QMSModel> ds = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand com;
                MySqlDataAdapter da;
                DataSet t = new DataSet();
                com = new MySqlCommand("SELECT * FROM his_db.interpreter_list where id=@id", con);
                com.Parameters.AddWithValue("@id", q.id);
                da = new MySqlDataAdapter(com);
                da.Fill(t, "new doctor_master");
                dt = t.Tables[0];
                // The connection can be closed before mapping because Fill has already copied the
                // rows into the DataTable.
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel o = new QMSModel();
                    // The database columns `Employee Name` and `Phone No` map back to
                    // Employee_Name and ContactNo, mirroring the insert. Remarks and Inactive are
                    // not read, so a disabled row looks the same as an active one here.
                    o.id = dt.Rows[i]["id"].ToString();
                    o.Employee_Name = dt.Rows[i]["Employee Name"].ToString();
                    o.Department = dt.Rows[i]["Department"].ToString();
                    o.ContactNo = dt.Rows[i]["Phone No"].ToString();
                    o.Language = dt.Rows[i]["Language"].ToString();
                    o.Type = dt.Rows[i]["Type"].ToString();
                    ds.Add(o);
                }
            }
            catch (Exception ex)
            {
            }
            return ds;
        }

        /// <summary>
        /// Rewrites every editable field of the interpreter row matching q.id. Registered_By and
        /// Registered_Time are overwritten, so they show the last editor and edit time, not the
        /// original registration.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Interpreter_List")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Interpreter_List(QMSModel q)
        {
            try
            {
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
                // The Remarks column takes its value from q.Reason, the same field
                // Disable_Interpreter_List uses.
                MySqlCommand cmd = new MySqlCommand("Update interpreter_list Set `Employee Name`=@employeeName,Department=@department,`Phone No`=@phoneNo,Language=@language,Type=@type,Remarks=@remarks,Registered_By=@registeredBy,Registered_Time=(SELECT CURRENT_TIMESTAMP) where id=@id", cn);
                cmd.Parameters.AddWithValue("@employeeName", q.Employee_Name);
                cmd.Parameters.AddWithValue("@department", q.Department);
                cmd.Parameters.AddWithValue("@phoneNo", q.ContactNo);
                cmd.Parameters.AddWithValue("@language", q.Language);
                cmd.Parameters.AddWithValue("@type", q.Type);
                cmd.Parameters.AddWithValue("@remarks", q.Reason);
                cmd.Parameters.AddWithValue("@registeredBy", q.Registered_By);
                // An id that matches no row updates nothing and raises no error, so the caller
                // gets q back either way.
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                cn.Open();
                int res = cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Soft-disables an interpreter by setting Inactive to 1 and recording the reason, the user
        /// and the time. The row stays in the table.
        /// </summary>
        [HttpPost]
        [Route("api/License/Disable_Interpreter_List")]
        [ActionName("CurrentMonth")]
        public QMSModel Disable_Interpreter_List(QMSModel q)
        {
            try
            {
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
                // Only Inactive, Remarks and the registration stamp change; name, department,
                // phone, language and type keep their values.
                MySqlCommand cmd = new MySqlCommand("Update interpreter_list Set Inactive=1,Remarks=@remarks,Registered_By=@registeredBy,Registered_Time=(SELECT CURRENT_TIMESTAMP) where id=@id", cn);
                cmd.Parameters.AddWithValue("@remarks", q.Reason);
                cmd.Parameters.AddWithValue("@registeredBy", q.Registered_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                cn.Open();
                int res = cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }


        /// <summary>
        /// Copies today's admissions from the source listing into the local wifi-service table. The
        /// SMS step later sends to the patients queued here.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_InPatient_Details_for_Wifi")]
        [ActionName("CurrentMonth")]
        public QMSModel Get_InPatient_Details_for_Wifi()
        {
            QMSModel o = new QMSModel();
            MySqlConnection con = new MySqlConnection();
            // This connection reads `discharged patient list` and `inpatient expenses`. The cons
            // connection below reads and writes the local wifi table. Each is opened just before
            // its statement and closed right after it.
            con.ConnectionString = CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=his;Allow Zero Datetime=true");
            MySqlConnection cons = new MySqlConnection();
            cons.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand com;
                MySqlDataAdapter da;
                MySqlDataReader rdr;
                DataSet ds = new DataSet();
                // DATE() strips the time so that every admission stamped with today's server date
                // matches.
                com = new MySqlCommand("SELECT * FROM `discharged patient list` WHERE DATE(`Admission Date`)=(SELECT CURRENT_DATE)", con);
                da = new MySqlDataAdapter(com);
                da.Fill(ds, "discharged patient list");
                dt = ds.Tables[0];
                // All source rows are already in memory, so the loop below can reuse this
                // connection for the phone lookup.
                con.Close();
                if(dt.Rows.Count>0) 
                {                    
                    for (int j=0;j< dt.Rows.Count;j++)
                    {
                        // Existing rows are checked by EncounterNo, so running the action several
                        // times a day adds only new encounters. Example: if 5 patients were
                        // admitted today and 3 are already queued, only 2 rows are inserted.
                        com = new MySqlCommand("Select Count(*) from `discharged patient list_for_wifi_service` WHERE EncounterNo=@encounterNo", cons);
                        com.Parameters.AddWithValue("@encounterNo", dt.Rows[j]["EncounterNo"].ToString());
                        com.CommandType = CommandType.Text;
                        cons.Open();
                        Object ec = com.ExecuteScalar();
                        // Treats a missing scalar as zero rows, so Convert.ToInt32 below always
                        // gets a number.
                        if (ec == null)
                            ec = 0;
                        cons.Close();
                        int ccount = Convert.ToInt32(ec.ToString());
                        // Only encounters that are not yet in the wifi table are copied, so each
                        // encounter is queued at most once.
                        if (ccount == 0)
                        {
                            string mob = "";
                            com = new MySqlCommand("Select * from `inpatient expenses` where UHID=@uhid", con);
                            com.Parameters.AddWithValue("@uhid", dt.Rows[j]["UHID"].ToString());
                            con.Open();
                            rdr = com.ExecuteReader();
                            // If several expense rows share the UHID, the phoneno of the last row
                            // read wins. If there are none, mob stays "" and the row is still
                            // inserted with an empty MobileNo.
                            while (rdr.Read())
                            {
                                mob = rdr["phoneno"].ToString();
                            }
                            con.Close();
                            rdr.Close();
                            string uhid = dt.Rows[j]["UHID"].ToString();
                            // Most fields are copied as strings from the source row. isSMSSent
                            // starts at '0' and SMS_Sent_Time at an empty string, which puts the
                            // row in the queue Get_MobileNo_for_Wifi reads.
                            com = new MySqlCommand("insert into `discharged patient list_for_wifi_service`(`Admission Date`,UHID,EncounterNo,`Patient Name`,`ER to IP`,`OP to IP`,`Covid flag`,`Admitting Ward type`,`Bed/Room No`,`Admitting Bed Category`,`Chargeable bed category`,`Admitting doctor`,Department,`Payor type`,`Payor name`,DischargeDate,`Discharge bed category`,`Discharge Ward type`,`Discharge type`,country,MobileNo,isSMSSent,SMS_Sent_Time) values(@admissionDate,@uhid,@encounterNo,@patientName,@erToIp,@opToIp,@covidFlag,@admittingWardType,@bedRoomNo,@admittingBedCategory,@chargeableBedCategory,@admittingDoctor,@department,@payorType,@payorName,@dischargeDate,@dischargeBedCategory,@dischargeWardType,@dischargeType,@country,@mobileNo,'0','')", cons);
                            com.Parameters.AddWithValue("@admissionDate", dt.Rows[j]["Admission Date"].ToString());
                            com.Parameters.AddWithValue("@uhid", uhid.ToString());
                            com.Parameters.AddWithValue("@encounterNo", dt.Rows[j]["EncounterNo"].ToString());
                            com.Parameters.AddWithValue("@patientName", dt.Rows[j]["Patient Name"].ToString());
                            com.Parameters.AddWithValue("@erToIp", dt.Rows[j]["ER to IP"].ToString());
                            com.Parameters.AddWithValue("@opToIp", dt.Rows[j]["OP to IP"].ToString());
                            com.Parameters.AddWithValue("@covidFlag", dt.Rows[j]["Covid flag"].ToString());
                            com.Parameters.AddWithValue("@admittingWardType", dt.Rows[j]["Admitting Ward type"].ToString());
                            com.Parameters.AddWithValue("@bedRoomNo", dt.Rows[j]["Bed/Room No"].ToString());
                            com.Parameters.AddWithValue("@admittingBedCategory", dt.Rows[j]["Admitting Bed Category"].ToString());
                            com.Parameters.AddWithValue("@chargeableBedCategory", dt.Rows[j]["Chargeable bed category"].ToString());
                            com.Parameters.AddWithValue("@admittingDoctor", dt.Rows[j]["Admitting doctor"].ToString());
                            com.Parameters.AddWithValue("@department", dt.Rows[j]["Department"].ToString());
                            com.Parameters.AddWithValue("@payorType", dt.Rows[j]["Payor type"].ToString());
                            com.Parameters.AddWithValue("@payorName", dt.Rows[j]["Payor name"].ToString());
                            com.Parameters.AddWithValue("@dischargeDate", dt.Rows[j]["DischargeDate"].ToString());
                            com.Parameters.AddWithValue("@dischargeBedCategory", dt.Rows[j]["Discharge bed category"].ToString());
                            com.Parameters.AddWithValue("@dischargeWardType", dt.Rows[j]["Discharge Ward type"].ToString());
                            com.Parameters.AddWithValue("@dischargeType", dt.Rows[j]["Discharge type"].ToString());
                            com.Parameters.AddWithValue("@country", dt.Rows[j]["country"].ToString());
                            com.Parameters.AddWithValue("@mobileNo", mob.ToString());
                            com.CommandType = CommandType.Text;
                            cons.Open();
                            int res = com.ExecuteNonQuery();
                            // Set to 1 after the first successful insert and left at 1. It stays
                            // at its default when nothing new was found or when the first insert
                            // throws. Rows inserted before a failure remain, and the next run
                            // skips them.
                            o.ReturnStatus = 1;
                            cons.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return o;
        }

        /// <summary>
        /// Drains the wifi SMS queue: it returns every unsent row with UHID, name and mobile, and
        /// flags each one as sent as it goes.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_MobileNo_for_Wifi")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Get_MobileNo_for_Wifi()
        {
            List<SofaModel> sf= new List<SofaModel>();
            MySqlConnection cons = new MySqlConnection();
            cons.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");
            try
            {
                cons.Open();
                DataTable dt = new DataTable();
                // Rows are chosen by the string '0' that the wifi insert writes, so only rows not
                // yet handed out are returned.
                MySqlCommand comm = new MySqlCommand("SELECT * FROM `discharged patient list_for_wifi_service` where isSMSSent='0'", cons);
                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataSet ds = new DataSet();
                da.Fill(ds, "sofascore");
                dt = ds.Tables[0];
                cons.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SofaModel o = new SofaModel();
                    o.Sno = i + 1;
                    o.UHID = dt.Rows[i]["UHID"].ToString();
                    o.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    o.Mobile = dt.Rows[i]["MobileNo"].ToString();
                    // The flag is set by UHID, not by encounter, so all pending rows for that
                    // patient are flagged at once. Because the rows were loaded beforehand, each
                    // of them still appears in the returned list.
                    comm = new MySqlCommand("Update `discharged patient list_for_wifi_service` Set isSMSSent='1',SMS_Sent_Time=(Select current_timestamp())  where UHID=@uhid", cons);
                    comm.Parameters.AddWithValue("@uhid", dt.Rows[i]["UHID"].ToString());
                    comm.CommandType = CommandType.Text;
                    cons.Open();
                    int y = comm.ExecuteNonQuery();
                    cons.Close();
                    // The row is added only after its update succeeds. If an update throws, the
                    // loop stops and the earlier rows, already flagged, are returned, while the
                    // rest stay queued for the next call.
                    sf.Add(o);
                }
            }
            catch (Exception ex)
            {

            }
            return sf;
        }


        /// <summary>
        /// Returns the whole mail_list table from the incident database as department,
        /// sub-department and mail address entries, numbered from 1.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Sub_Dept_Info")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Get_Sub_Dept_Info()
        {
            List<SofaModel> sf = new List<SofaModel>();
            MySqlConnection cons = new MySqlConnection();
            cons.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident");
            try
            {
                cons.Open();
                DataTable dt = new DataTable();
                // No filter or ORDER BY is applied, so every row is returned in the order the
                // server produces.
                MySqlCommand comm = new MySqlCommand("SELECT * FROM mail_list", cons);
                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataSet ds = new DataSet();
                da.Fill(ds, "mail_list");
                dt = ds.Tables[0];
                cons.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SofaModel o = new SofaModel();
                    o.Sno = i + 1;
                    o.Department = dt.Rows[i]["Department"].ToString();
                    o.SubDepartment = dt.Rows[i]["SubDepartment"].ToString();
                    o.MailID = dt.Rows[i]["Mail_ID"].ToString();
                    sf.Add(o);
                }
            }
            catch (Exception ex)
            {

            }
            return sf;
        }
        /// <summary>
        /// Copies today's slot times from the call-centre appointment list into the OP revenue
        /// report, matching on patient and doctor name.
        /// </summary>
        [HttpGet]
        [Route("api/License/Update_Appointment_No_New")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Update_Appointment_No_New()
        {
            List<LicenseModel> sf = new List<LicenseModel>();
            MySqlConnection cons = new MySqlConnection();
            cons.ConnectionString = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
            try
            {
                cons.Open();
                DataTable dt = new DataTable();
                MySqlCommand comm;
                // Rows with status CANCELLED or UHID 'NR' are excluded. Rows are ordered by `SLOT
                // TIME` so that later slots are processed last.
                comm = new MySqlCommand("SELECT * FROM his_appointment_list_call_center where `APP DATE`=(Select current_date()) and `APPIONTMENT STATUS`!='CANCELLED' AND UHID!='NR' order by `SLOT TIME`", cons);
                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataSet ds = new DataSet();
                da.Fill(ds, "his_appointment_list");
                dt = ds.Tables[0];
                cons.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The update matches on UHID and doctor name only, so every report row for
                    // that pair takes this slot. Example: a patient booked at 09:00 and 11:30 with
                    // the same consultant ends with 11:30, because the later slot is written last.
                    comm = new MySqlCommand("Update his_revenue_daily_revenue_op_report set APPOINTMENTTIME=@appointmentTime where UHID=@uhid and DOCTOR=@doctor", cons);
                    comm.Parameters.AddWithValue("@appointmentTime", dt.Rows[i]["SLOT TIME"].ToString());
                    comm.Parameters.AddWithValue("@uhid", dt.Rows[i]["UHID"].ToString());
                    comm.Parameters.AddWithValue("@doctor", dt.Rows[i]["CONSULTANT NAME"].ToString());
                    comm.CommandType = CommandType.Text;
                    cons.Open();
                    int y = comm.ExecuteNonQuery();
                    cons.Close();
                }
            }
            catch (Exception ex)
            {
            }
            // The results are the database updates; sf is never filled, so the response is an
            // empty list.
            return sf;
        }
    }
}
