/*
 * Serves HTTP POST endpoints that record and read daily SOFA score entries in a sofascore table,
 * and that check and change user logins in a userdetails_complaint table. Each action opens its
 * own MySqlConnection, runs one or two parameterized commands, copies row columns into SofaModel,
 * LicenseModel or RotaModel objects as strings, and returns them; the class has no fields, so
 * calls share no state. Get_Patient_Details and Insert_Sofa_Details both first count the rows for
 * a UHID dated today. Inside the try blocks, errors are caught and dropped, so callers get
 * whatever the model or list held at that moment.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Each action has its own Route template, and all of them share the ActionName value
    /// CurrentMonth.
    /// </summary>
    public class SofaController : ApiController
    {
        /// <summary>
        /// When no score is dated today for q.UHID, this returns admission rows with ReturnStatus
        /// 1; otherwise it returns every stored score for that UHID with ReturnStatus -1. The
        /// client tells the two shapes apart by ReturnStatus.
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/Get_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Get_Patient_Details(SofaModel q)
        {
            List<SofaModel> ven = new List<SofaModel>();
            // conn reaches the HIS database and is used only in the no-entry branch; conn1 reaches
            // the sofa database for both the count and the score rows.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=HIS;password=<DB_PASSWORD>"));
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=sofa"));
            try
            {
                DataTable dt = new DataTable();

                // Today is taken from current_date() on the database server, so the check follows
                // the server's clock, not the web host's.
                MySqlCommand cmd = new MySqlCommand("SELECT Count(*) FROM sofa.sofascore where UHID=@UHID and Date_of_Entry=(Select current_date());", conn1);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                conn1.Open();
                object obj = cmd.ExecuteScalar();
                // The COUNT(*) result is turned into an int through its string form. For example,
                // one row dated today gives 1 and takes the else branch.
                Int32 cnt1 = System.Convert.ToInt32(obj.ToString());
                conn1.Close();
                if (cnt1 == 0)
                {
                    // Only inpatient rows with locname VALRALIN count, and one model is built per
                    // matching row. A patient with two such rows yields two entries; none yields
                    // an empty list.
                    cmd = new MySqlCommand("SELECT *  FROM `inpatient expenses` WHERE locname='VALRALIN' and UHID=@UHID", conn);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);
                    conn.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds, "Patient_List");
                    dt = ds.Tables[0];
                    conn.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        SofaModel obj1 = new SofaModel();
                        obj1.Patient_Name = dt.Rows[i]["patientname"].ToString();
                        // Ward and room are joined with a separator, so ward ICU and room 4 give
                        // "ICU / 4".
                        obj1.Room = dt.Rows[i]["ward"].ToString() + " / " + dt.Rows[i]["room"].ToString();
                        obj1.DOA = dt.Rows[i]["doa"].ToString();
                        obj1.Doctor = dt.Rows[i]["Doctor"].ToString();
                        obj1.ReturnStatus = 1;
                        ven.Add(obj1);
                    }
                }
                else
                {
                    // This fetches every score row for the UHID, not only today's, in whatever
                    // order the database returns them.
                    cmd = new MySqlCommand("SELECT * FROM sofascore where UHID=@UHID", conn1);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);
                    conn1.Open();
                    MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adapter.Fill(ds, "sofascore");
                    dt = ds.Tables[0];
                    conn1.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        SofaModel obj2 = new SofaModel();
                        // Sno is the 1-based position of the row in this result, not a stored
                        // value.
                        obj2.Sno = i + 1;
                        obj2.UHID = dt.Rows[i]["UHID"].ToString();
                        obj2.Doctor = dt.Rows[i]["Doctor"].ToString();
                        // The Ward column goes into Room, which mirrors Insert_Sofa_Details
                        // writing q.Room into Ward.
                        obj2.Room = dt.Rows[i]["Ward"].ToString();
                        obj2.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                        obj2.Respiration = dt.Rows[i]["Respiration"].ToString();
                        obj2.Coagulation = dt.Rows[i]["Coagulation"].ToString();
                        obj2.Liver = dt.Rows[i]["Liver"].ToString();
                        obj2.Cardiovascular = dt.Rows[i]["Cardiovascular"].ToString();
                        obj2.Central_Nervous_System = dt.Rows[i]["Central_Nervous_System"].ToString();
                        obj2.Renal = dt.Rows[i]["Renal"].ToString();
                        obj2.Total_Score = dt.Rows[i]["Total_Score"].ToString();
                        // Here Date_of_Entry is passed through ToString without reformatting,
                        // while the other readers convert it to dd/MM/yyyy.
                        obj2.Date_of_Entry = dt.Rows[i]["Date_of_Entry"].ToString();
                        obj2.ReturnStatus = -1;
                        ven.Add(obj2);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // If anything above throws, the list comes back as built up to that point, which may
            // be empty or partial.
            return ven;
            
        }

        /// <summary>
        /// After a successful insert this returns q with ReturnStatus 1, or -1 when the UHID
        /// already has a row dated today. If an exception occurs, ReturnStatus keeps the value the
        /// caller sent.
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/Insert_Sofa_Details")]
        [ActionName("CurrentMonth")]
        public SofaModel Insert_Sofa_Details(SofaModel q)
        {
            try
            {
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=sofa"));
                // This is the same same-day count as in Get_Patient_Details, and it allows at most
                // one row per UHID per server date from this method.
                MySqlCommand cmd = new MySqlCommand("SELECT Count(*) FROM sofa.sofascore where UHID=@UHID and Date_of_Entry=(Select current_date());", conn1);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                conn1.Open();
                object obj = cmd.ExecuteScalar();
                Int32 cnt2 = System.Convert.ToInt32(obj.ToString());
                conn1.Close();
                if (cnt2 == 0)
                {
                    // Date_of_Entry and RegisteredDate come from the database server's clock, and
                    // Ward is filled from q.Room. Total_Score is stored exactly as the client sent
                    // it; nothing here checks it against the organ scores.
                    cmd = new MySqlCommand("insert into SofaScore(UHID,Patient_Name,Date_of_Entry,Respiration,Coagulation,Liver,Cardiovascular,Central_Nervous_System,Renal,Total_Score,RegisteredBy,RegisteredDate,Doctor,Ward) values(@UHID,@Patient_Name,(Select current_date()),@Respiration,@Coagulation,@Liver,@Cardiovascular,@Central_Nervous_System,@Renal,@Total_Score,@RegisteredBy,(Select current_timestamp()),@Doctor,@Ward)", conn1);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);
                    cmd.Parameters.AddWithValue("@Patient_Name", q.Patient_Name);
                    cmd.Parameters.AddWithValue("@Respiration", q.Respiration);
                    cmd.Parameters.AddWithValue("@Coagulation", q.Coagulation);
                    cmd.Parameters.AddWithValue("@Liver", q.Liver);
                    cmd.Parameters.AddWithValue("@Cardiovascular", q.Cardiovascular);
                    cmd.Parameters.AddWithValue("@Central_Nervous_System", q.Central_Nervous_System);
                    cmd.Parameters.AddWithValue("@Renal", q.Renal);
                    cmd.Parameters.AddWithValue("@Total_Score", q.Total_Score);
                    cmd.Parameters.AddWithValue("@RegisteredBy", q.RegisteredBy);
                    cmd.Parameters.AddWithValue("@Doctor", q.Doctor);
                    cmd.Parameters.AddWithValue("@Ward", q.Room);
                    cmd.CommandType = CommandType.Text;
                    conn1.Open();
                    var cnt = cmd.ExecuteNonQuery();
                    // This is reached only after ExecuteNonQuery returns. A failing insert jumps
                    // to the catch and leaves ReturnStatus unset.
                    q.ReturnStatus = 1;
                    conn1.Close();
                }
                else
                {
                    q.ReturnStatus = -1;
                }
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns every score row whose Date_of_Entry falls between FromDate and ToDate. SQL
        /// BETWEEN includes both ends, so equal dates select a single day.
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/Get_Details")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Get_Details(SofaModel q)
        {
            List<SofaModel> ven = new List<SofaModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=sofa"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM sofa.sofascore where Date_of_Entry between @FromDate and @ToDate", conn1);
                // FromDate and ToDate are bound in whatever type the model holds, and MySQL does
                // the comparison.
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds, "sofascore");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SofaModel obj = new SofaModel();
                    obj.Sno = i + 1;
                    // id is returned so clients can pass it back to Get_Particular_Score_Details
                    // and Update_Changes_in_Sofa.
                    obj.id = dt.Rows[i]["id"].ToString();
                    obj.UHID = dt.Rows[i]["UHID"].ToString();
                    obj.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    obj.Respiration = dt.Rows[i]["Respiration"].ToString();
                    obj.Coagulation = dt.Rows[i]["Coagulation"].ToString();
                    obj.Liver = dt.Rows[i]["Liver"].ToString();
                    obj.Cardiovascular = dt.Rows[i]["Cardiovascular"].ToString();
                    obj.Central_Nervous_System = dt.Rows[i]["Central_Nervous_System"].ToString();
                    obj.Renal = dt.Rows[i]["Renal"].ToString();
                    obj.Total_Score = dt.Rows[i]["Total_Score"].ToString();
                    // The column's text is parsed with the current culture and then rewritten as
                    // dd/MM/yyyy, so day 5 of month 3 becomes "05/03/" followed by the four-digit
                    // year. If parsing fails, the loop stops and the earlier rows are still
                    // returned.
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Date_of_Entry"].ToString());
                    obj.Date_of_Entry = dt1.ToString("dd/MM/yyyy");
                    obj.Room = dt.Rows[i]["Ward"].ToString();
                    obj.Doctor = dt.Rows[i]["Doctor"].ToString();
                    ven.Add(obj);
                }
                conn1.Close();
            }
            catch (Exception ex)
            {
            }
            return ven;
        }

        /// <summary>
        /// Fills job.EmpName from the row whose empno equals job.UserName. The query names the
        /// helpdesk_it schema directly, even though this connection targets the sofa database.
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/Get_User_Name")]
        [ActionName("CurrentMonth")]
        public SofaModel Get_User_Name(SofaModel job)
        {
            MySqlDataReader read;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=sofa"));
            try
            {
                conn.Open();
                var com2 = new MySqlCommand("Select * from helpdesk_it.userdetails_complaint where empno=@empno", conn);
                com2.Parameters.AddWithValue("@empno", job.UserName);
                read = com2.ExecuteReader();
                // If several rows match, the last one read wins. With no match, EmpName keeps the
                // value the caller sent.
                while (read.Read())
                {
                    job.EmpName = read["empname"].ToString();
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return job;
           
        }

        /// <summary>
        /// Sets ReturnStatus 1 only when exactly one row matches the username and password with
        /// Blocked '0' and Sofa '1'. A count of zero, or more than one, gives ReturnStatus 0 with
        /// "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/LoginCheck_Sofa")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Sofa(LicenseModel job)
        {
            MySqlDataReader read;
            // The count query runs before the try block, so a connection or query error here goes
            // to the caller instead of being swallowed.
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd1 = new MySqlCommand();
            cmd1 = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@Username and Password=@Password and Blocked='0' and Sofa='1'", conn1);
            cmd1.Parameters.AddWithValue("@Username", job.UserName);
            cmd1.Parameters.AddWithValue("@Password", job.Password);
            cmd1.CommandType = CommandType.Text;
            conn1.Open();
            object myresult = cmd1.ExecuteScalar();
            // A null scalar becomes 0, which leads to the invalid-login branch.
            if (myresult == null)
                myresult = 0;
            conn1.Close();
            try
            {
                Int32 cnt1 = System.Convert.ToInt32(myresult.ToString());
                if (cnt1 == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This second query matches on username alone and fills EmpName and
                    // AdminPriority; if several rows match, the last row read wins.
                    cmd1 = new MySqlCommand("Select * from userdetails_complaint where username=@Username", conn1);
                    cmd1.Parameters.AddWithValue("@Username", job.UserName);
                     conn1.Open();
                    read = cmd1.ExecuteReader();
                    while(read.Read())
                    {
                        job.EmpName = read["empname"].ToString();
                        job.AdminPriority = read["AdminPriority"].ToString();
                    }
                    conn1.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
                

            }
            catch (Exception ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Sets Password to lic.NewPassword for the row whose username matches, across the
        /// helpdesk_it schema. ReturnStatus 1 and the success message are set once the update runs,
        /// whatever number of rows it changed.
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public RotaModel ChangePasswordDetails(RotaModel lic)
        {
            try
            {
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=sofa"));
                MySqlCommand cmd = new MySqlCommand("Update helpdesk_it.userdetails_complaint set Password=@Password where username=@Username", conn1);
                cmd.Parameters.AddWithValue("@Password", lic.NewPassword);
                cmd.Parameters.AddWithValue("@Username", lic.UserName);
                cmd.CommandType = CommandType.Text;
                conn1.Open();
                // The affected-row count is not consulted, so an unknown username still reports
                // success.
                var cnt = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn1.Close();
            }
            catch(Exception ex)
            {

            }
            return lic;
        }

        /// <summary>
        /// Overwrites the six organ scores and Total_Score of the row with q.id. UHID, date,
        /// patient name, ward and doctor are left as stored.
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/Update_Changes_in_Sofa")]
        [ActionName("CurrentMonth")]
        public SofaModel Update_Changes_in_Sofa(SofaModel q)
        {
            try
            {
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=sofa"));
                MySqlCommand cmd = new MySqlCommand("Update sofascore set Respiration=@Respiration,Coagulation=@Coagulation,Liver=@Liver,Cardiovascular=@Cardiovascular,Central_Nervous_System=@Central_Nervous_System,Renal=@Renal,Total_Score=@Total_Score where id=@id", conn1);
                cmd.Parameters.AddWithValue("@Respiration", q.Respiration);
                cmd.Parameters.AddWithValue("@Coagulation", q.Coagulation);
                cmd.Parameters.AddWithValue("@Liver", q.Liver);
                cmd.Parameters.AddWithValue("@Cardiovascular", q.Cardiovascular);
                cmd.Parameters.AddWithValue("@Central_Nervous_System", q.Central_Nervous_System);
                cmd.Parameters.AddWithValue("@Renal", q.Renal);
                cmd.Parameters.AddWithValue("@Total_Score", q.Total_Score);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn1.Open();
                var cnt = cmd.ExecuteNonQuery();
                // ReturnStatus 1 means only that the update ran, which includes the case where no
                // row has that id.
                q.ReturnStatus = 1;
                conn1.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns the score row with q.id, formatted like Get_Details. The list is empty when no
        /// row has that id or when the query fails.
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/Get_Particular_Score_Details")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Get_Particular_Score_Details(SofaModel q)
        {
            List<SofaModel> ven = new List<SofaModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=sofa"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM sofascore where id=@id", conn1);
                cmd.Parameters.AddWithValue("@id", q.id);

                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds, "sofascore");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SofaModel obj = new SofaModel();
                    obj.Sno = i + 1;
                    obj.id = dt.Rows[i]["id"].ToString();
                    obj.UHID = dt.Rows[i]["UHID"].ToString();
                    obj.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    obj.Respiration = dt.Rows[i]["Respiration"].ToString();
                    obj.Coagulation = dt.Rows[i]["Coagulation"].ToString();
                    obj.Liver = dt.Rows[i]["Liver"].ToString();
                    obj.Cardiovascular = dt.Rows[i]["Cardiovascular"].ToString();
                    obj.Central_Nervous_System = dt.Rows[i]["Central_Nervous_System"].ToString();
                    obj.Renal = dt.Rows[i]["Renal"].ToString();
                    obj.Total_Score = dt.Rows[i]["Total_Score"].ToString();
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Date_of_Entry"].ToString());
                    obj.Date_of_Entry = dt1.ToString("dd/MM/yyyy");
                    obj.Room = dt.Rows[i]["Ward"].ToString();
                    obj.Doctor = dt.Rows[i]["Doctor"].ToString();
                    ven.Add(obj);
                }
                conn1.Close();
            }
            catch (Exception ex)
            {
            }
            return ven;
        }


        /// <summary>
        /// Returns every score row for q.UHID in ascending Date_of_Entry order, so Sno 1 is the
        /// earliest entry. Unlike the else branch of Get_Patient_Details, it includes id and
        /// reformats the dates.
        /// </summary>
        [HttpPost]
        [Route("api/Sofa/Get_Particular_Score_Details_UHID_wise")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Get_Particular_Score_Details_UHID_wise(SofaModel q)
        {
            List<SofaModel> ven = new List<SofaModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=sofa"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();

                // Ordering happens in SQL, so Sno follows the order of the dates rather than the
                // insertion order.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM sofascore where UHID=@UHID order by Date_of_Entry", conn1);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);

                MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapter.Fill(ds, "sofascore");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SofaModel obj = new SofaModel();
                    obj.Sno = i + 1;
                    obj.id = dt.Rows[i]["id"].ToString();
                    obj.UHID = dt.Rows[i]["UHID"].ToString();
                    obj.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    obj.Respiration = dt.Rows[i]["Respiration"].ToString();
                    obj.Coagulation = dt.Rows[i]["Coagulation"].ToString();
                    obj.Liver = dt.Rows[i]["Liver"].ToString();
                    obj.Cardiovascular = dt.Rows[i]["Cardiovascular"].ToString();
                    obj.Central_Nervous_System = dt.Rows[i]["Central_Nervous_System"].ToString();
                    obj.Renal = dt.Rows[i]["Renal"].ToString();
                    obj.Total_Score = dt.Rows[i]["Total_Score"].ToString();
                    // As in Get_Details, a date that cannot be parsed ends the loop, and the rows
                    // already added are returned.
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Date_of_Entry"].ToString());
                    obj.Date_of_Entry = dt1.ToString("dd/MM/yyyy");
                    obj.Room = dt.Rows[i]["Ward"].ToString();
                    obj.Doctor = dt.Rows[i]["Doctor"].ToString();
                    ven.Add(obj);
                }
                conn1.Close();
            }
            catch (Exception ex)
            {
            }
            return ven;
        }
    }
}
