/*
 * Serves POST endpoints for a patient handover workflow. It lists current inpatients from one
 * database, logs users in against a user table, and stores and reads per-encounter notes in a
 * separate handover database. A client logs in, picks a patient from Get_Patient_List, then uses
 * that row's EncounterNo, taken from the source's VisitID, to insert notes and to read them back
 * with the two history readers. The list and read methods rethrow exceptions after closing the
 * connection, while the login and insert methods discard errors inside their try blocks and return
 * the request object.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Net.Http;
using System.Web.Configuration;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public class DoctorsHandingOverController : ApiController
    {
        /// <summary>
        /// Returns the inpatients whose locname is valralin, with SNo counting from 1 in the order
        /// the rows are read.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorsHandingOver/Get_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<DoctorsHandingOverModel> Get_Patient_List(DoctorsHandingOverModel q)
        {
            List<DoctorsHandingOverModel> output = new List<DoctorsHandingOverModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=HIS;Password=<db-password>;"));
            try
            {
                con.Open();
                DataTable datatable = new DataTable();
                MySqlCommand command = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE locname='valralin'", con);
                MySqlDataAdapter adp = new MySqlDataAdapter(command);
                DataSet dt = new DataSet();
                adp.Fill(dt, "list_for_wifi_service");
                datatable = dt.Tables[0];
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    DoctorsHandingOverModel model = new DoctorsHandingOverModel();
                    // SNo is a display position only, so the same patient can get a different
                    // number on another call.
                    model.SNo = i + 1;
                    model.UHID = datatable.Rows[i]["uhid"].ToString();
                    model.EncounterNo = datatable.Rows[i]["VisitID"].ToString();
                    model.Patient_Name = datatable.Rows[i]["patientname"].ToString();
                    // Age and sex are joined into one display field; for example, "45" and "M"
                    // become "45 / M".
                    model.Age = datatable.Rows[i]["age"].ToString() + " / " + datatable.Rows[i]["sex"].ToString();
                    // DateTime.Parse uses the server's current culture, and an empty or unreadable
                    // doa makes it throw. The throw aborts the whole list rather than skipping
                    // that one patient. The output keeps only the day, the month and the
                    // four-digit year, with the day first.
                    DateTime doa = DateTime.Parse(datatable.Rows[i]["doa"].ToString());
                    model.DOA = doa.ToString("dd/MM/yyyy");
                    model.Ward = datatable.Rows[i]["ward"].ToString();
                    model.Room = datatable.Rows[i]["room"].ToString();
                    model.DoctorName = datatable.Rows[i]["doctor"].ToString();
                    model.Department = datatable.Rows[i]["deptname"].ToString();
                    output.Add(model);
                }
            }
            catch (Exception ex)
            {
                // The rethrow keeps the original stack trace, and the finally block still closes
                // the connection before the exception leaves the method.
                throw;
            }
            finally
            {
                con.Close();
            }
            return output;
        }
        /// <summary>
        /// Uses the same two-step login as the doctor HR controller, but against the
        /// DoctorsHandingOver flag, which must equal '1'. Success needs exactly one row matching
        /// username, password, flag and an unblocked account. The profile is then read by username
        /// alone, and the last matching row fills EmpName, AdminPriority and Department.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorsHandingOver/LoginCheck_For_DoctorsHandingOver")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_For_Lab_Reports(LicenseModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and DoctorsHandingOver='1' ", conn);
            cmd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
            cmd.Parameters.AddWithValue("@Password", job.Password ?? "");
            cmd.CommandType = System.Data.CommandType.Text;
            // This count runs outside the try block, so a failure to connect or query reaches the
            // caller as an exception.
            conn.Open();
            object count = cmd.ExecuteScalar();
            if (count == null) count = 0;
            conn.Close();
            try
            {
                int result = Convert.ToInt32(count.ToString());
                if (result == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.AdminPriority = dr["DoctorsHandingOver"].ToString();
                        job.Department = dr["Department"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex) { }
            return job;
        }
        /// <summary>
        /// Runs two stored procedures one after the other, each on its own open and close of the
        /// same connection: first the day's note fields, then the background text for the same UHID
        /// and EncounterNo. ReturnStatus becomes 1 only after both have run. If either one throws,
        /// the error is discarded and model is returned with its ReturnStatus unchanged. A failure
        /// in the second call does not undo the first, because no transaction spans them.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorsHandingOver/Insert_Patient_Medical_History")]
        [ActionName("CurrentMonth")]
        public DoctorsHandingOverModel Insert_Patient_Medical_History(DoctorsHandingOverModel model)
        {
            DoctorsHandingOverModel output = new DoctorsHandingOverModel();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
                MySqlCommand cmd = new MySqlCommand("Insert_Patient_Medical_Details", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@UHID", MySqlDbType.VarChar).Value = model.UHID;
                cmd.Parameters.Add("@EncounterNo", MySqlDbType.VarChar).Value = model.EncounterNo;
                cmd.Parameters.Add("@Ward", MySqlDbType.VarChar).Value = model.Ward;
                cmd.Parameters.Add("@Room", MySqlDbType.VarChar).Value = model.Room;
                // DATE is passed as a VarChar, so it is stored in whatever format the client
                // sends.
                cmd.Parameters.Add("@DATE", MySqlDbType.VarChar).Value = model.DATE;
                cmd.Parameters.Add("@Presenting_Complaints", MySqlDbType.VarChar).Value = model.Presenting_Complaints;
                cmd.Parameters.Add("@Issue", MySqlDbType.VarChar).Value = model.Issue;
                cmd.Parameters.Add("@Update_24_Hrs", MySqlDbType.VarChar).Value = model.Update_24_Hrs;
                cmd.Parameters.Add("@Plan_for_the_Day", MySqlDbType.VarChar).Value = model.Plan_for_the_Day;
                cmd.Parameters.Add("@Registered_By", MySqlDbType.VarChar).Value = model.Registered_By;
                conn.Open();
                int result = cmd.ExecuteNonQuery();
                conn.Close();
                cmd = new MySqlCommand("Select Count(*) from background_details where EncounterNo=@EncounterNo ", conn);
                cmd.Parameters.AddWithValue("@EncounterNo", model.EncounterNo ?? "");
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                object count = cmd.ExecuteScalar();
                if (count == null) count = 0;
                conn.Close();
                // Insert_Background_Details is called on every request, so each new note also
                // resends the background text for its encounter.
                cmd = new MySqlCommand("Insert_Background_Details", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("@UHID", MySqlDbType.VarChar).Value = model.UHID;
                cmd.Parameters.Add("@EncounterNo", MySqlDbType.VarChar).Value = model.EncounterNo;
                cmd.Parameters.Add("@Ward", MySqlDbType.VarChar).Value = model.Ward;
                cmd.Parameters.Add("@Room", MySqlDbType.VarChar).Value = model.Room;
                cmd.Parameters.Add("@Background", MySqlDbType.VarChar).Value = model.Background_Details;
                conn.Open();
                result = cmd.ExecuteNonQuery();
                model.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return model;
        }
        /// <summary>
        /// Returns every stored note for q.EncounterNo, numbered from 1 in the order the query
        /// returns them. A null EncounterNo is bound as an empty string. The EncounterNo itself is
        /// not copied into the result models.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorsHandingOver/Get_Particular_Patient_Medical_History")]
        [ActionName("CurrentMonth")]
        public List<DoctorsHandingOverModel> Get_Particular_Patient_Medical_History(DoctorsHandingOverModel q)
        {
            List<DoctorsHandingOverModel> output = new List<DoctorsHandingOverModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
            try
            {
                con.Open();
                DataTable datatable = new DataTable();
                MySqlCommand command = new MySqlCommand("SELECT * FROM doctors_handingover.patient_medical_details where EncounterNo=@EncounterNo", con);
                command.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                MySqlDataAdapter adp = new MySqlDataAdapter(command);
                DataSet dt = new DataSet();
                // The table name given to Fill is only a label; Tables[0] is used whatever it is
                // called.
                adp.Fill(dt, "finalized_bill_servicewise_details");
                datatable = dt.Tables[0];
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    DoctorsHandingOverModel model = new DoctorsHandingOverModel();
                    model.SNo = i + 1;
                    model.UHID = datatable.Rows[i]["UHID"].ToString();
                    model.Ward = datatable.Rows[i]["Ward"].ToString();
                    model.Room = datatable.Rows[i]["Room"].ToString();
                    // DATE and Registered_Date are returned as the stored value's plain ToString,
                    // with none of the day-first formatting that Get_Patient_List applies to DOA.
                    model.DATE = datatable.Rows[i]["DATE"].ToString();
                    model.Presenting_Complaints = datatable.Rows[i]["Presenting_Complaints"].ToString();
                    model.Issue = datatable.Rows[i]["Issue"].ToString();
                    model.Update_24_Hrs = datatable.Rows[i]["Update_24_Hrs"].ToString();
                    model.Plan_for_the_Day = datatable.Rows[i]["Plan_for_the_Day"].ToString();
                    model.Registered_By = datatable.Rows[i]["Registered_By"].ToString();
                    model.Registered_Date = datatable.Rows[i]["Registered_Date"].ToString();
                    output.Add(model);
                }
                // Close runs here and again in finally; calling Close on an already closed
                // connection does not throw.
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                con.Close();
            }
            return output;
        }
        /// <summary>
        /// Returns the background rows for q.EncounterNo, copying the Background column into
        /// Background_Details, the same property that Insert_Patient_Medical_History sends. Because
        /// every insert resends the background, an encounter can have several rows, and each one
        /// becomes its own numbered entry.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorsHandingOver/Get_Background_Details")]
        [ActionName("CurrentMonth")]
        public List<DoctorsHandingOverModel> Get_Background_Details(DoctorsHandingOverModel q)
        {
            List<DoctorsHandingOverModel> output = new List<DoctorsHandingOverModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
            try
            {
                con.Open();
                DataTable datatable = new DataTable();
                MySqlCommand command = new MySqlCommand("SELECT * FROM doctors_handingover.background_details where EncounterNo=@EncounterNo", con);
                command.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                MySqlDataAdapter adp = new MySqlDataAdapter(command);
                DataSet dt = new DataSet();
                adp.Fill(dt, "finalized_bill_servicewise_details");
                datatable = dt.Tables[0];
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    DoctorsHandingOverModel model = new DoctorsHandingOverModel();
                    model.SNo = i + 1;
                    model.UHID = datatable.Rows[i]["UHID"].ToString();
                    model.Ward = datatable.Rows[i]["Ward"].ToString();
                    model.Room = datatable.Rows[i]["Room"].ToString();
                    model.Background_Details = datatable.Rows[i]["Background"].ToString();
                    output.Add(model);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                con.Close();
            }
            return output;
        }
    }
}
