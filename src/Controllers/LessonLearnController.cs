/*
 * Stores and tracks lesson-learnt incident records in MySQL through Web API POST endpoints, with a
 * login check and a name lookup against a separate user table. A record moves through Status
 * values on lession_learnt: Insert_Lession_Learnt_Details creates it at '0',
 * Transfered_to_Assigned_Department stores a comma-separated department list and sets '1', and
 * Update_Form4_Details sets '2'. Each assigned department gets its own
 * assigned_to_department_details row, inserted at Status '0' and set to '1' when
 * Update_Form2_Details saves that department's factor answers. The read endpoints join the two
 * tables by mistake id, and Get_Lession_Learnt_Details shapes its output by the caller's
 * AdminPriority, which LoginCheck supplies from the LessonLearnt column. Each method opens and
 * closes its own connection for every query, so no state is kept between requests.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OnlineModel;
using System;
using System.Net.Http;
using System.Web;
using System.Data;
using System.Collections.Generic;
using System.Web.Http;
using System.DirectoryServices;
using System.Security.Claims;
using System.Data.SqlClient;


namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Each action is reached through its own Route template; all of them carry the same ActionName
    /// value.
    /// </summary>
    public class LessonLearnController : ApiController
    {
        /// <summary>
        /// Creates a new record with the submission time taken from the database clock through
        /// CURRENT_TIMESTAMP rather than from the client. ReturnStatus is set to 1 only after
        /// ExecuteNonQuery returns. If opening or executing throws, the exception is discarded and
        /// q comes back with whatever ReturnStatus the caller sent.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/Insert_Lession_Learnt_Details"), System.Web.Http.ActionName("CurrentMonth")]
        public LessionModel Insert_Lession_Learnt_Details(LessionModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
                // Status is written as the literal '0'. Every new record therefore starts in the
                // stage that Transfered_to_Assigned_Department later moves to '1'.
                MySqlCommand cmd = new MySqlCommand("insert into lession_learnt (`mistake_happen`,`Time`,`Location`,`Story_behind_the_mistake`,`immediate_action`,`mistake_affect`,`Status`,`User1_Submitted_By`," +
                    "`User1_Submitted_Time`,User1_Department) values (@mistake_happen,@time,@location,@story,@immediate_action,@mistake_affect,'0',@submitted_by,(SELECT CURRENT_TIMESTAMP),@department)", conn);
                cmd.Parameters.AddWithValue("@mistake_happen", q.mistake_happen);
                cmd.Parameters.AddWithValue("@time", q.Time);
                cmd.Parameters.AddWithValue("@location", q.Location);
                cmd.Parameters.AddWithValue("@story", q.Story_behind_the_mistake);
                cmd.Parameters.AddWithValue("@immediate_action", q.immediate_action);
                cmd.Parameters.AddWithValue("@mistake_affect", q.mistake_affect);
                cmd.Parameters.AddWithValue("@submitted_by", q.User1_Submitted_By);
                cmd.Parameters.AddWithValue("@department", q.User1_Department);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int uppinc = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Returns every lession_learnt row, each enriched from assigned_to_department_details with
        /// several queries per row. With AdminPriority 2 each item also gets total and pending
        /// counts and a per-department label list. With 1 it gets the status of the caller's own
        /// Department, and any other value gets only the base fields. If a step throws, the items
        /// built so far are returned, so a failure partway yields a shorter list instead of an
        /// error.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/Get_Lession_Learnt_Details"), System.Web.Http.ActionName("CurrentMonth")]
        public List<LessionModel> Get_Lession_Learnt_Details(LessionModel q)
        {
            List<LessionModel> l1 = new List<LessionModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
            try
            {
                conn.Open();
                MySqlDataReader sdr;
                DataTable dt1 = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM lession_learnt_from_mistakes.lession_learnt", conn);
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                // The whole table is loaded into memory and the connection closed first. This
                // leaves conn free for the per-row queries below, each of which reopens it.
                sda1.Fill(ds1, "Department");
                dt1 = ds1.Tables[0];
                conn.Close();
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    LessionModel j = new LessionModel();
                    // SNo is the item's 1-based position in this response, not a stored value. The
                    // id read next is the database key that every follow-up query filters on. A
                    // NULL column becomes an empty string through DBNull.ToString.
                    j.SNo = i+1;
                    j.id = dt1.Rows[i]["id"].ToString();
                    j.mistake_happen = dt1.Rows[i]["mistake_happen"].ToString();
                    j.Time = dt1.Rows[i]["Time"].ToString();
                    j.Location = dt1.Rows[i]["Location"].ToString();
                    j.Story_behind_the_mistake = dt1.Rows[i]["Story_behind_the_mistake"].ToString();
                    j.immediate_action = dt1.Rows[i]["immediate_action"].ToString();
                    j.User1_Department = dt1.Rows[i]["User1_Department"].ToString();
                    j.Assigned_To_Department = dt1.Rows[i]["Assigned_To_Department"].ToString();
                    j.Status = dt1.Rows[i]["Status"].ToString();

                    // The reader keeps the Status of the last matching row. With several
                    // departments assigned, this holds whichever row MySQL returns last, and with
                    // none it stays unset.
                    cmd1 = new MySqlCommand("Select * from assigned_to_department_details where mistake_id=@id", conn);
                    cmd1.Parameters.AddWithValue("@id", j.id);
                    conn.Open();
                    sdr = cmd1.ExecuteReader();
                    while (sdr.Read())
                    {
                        j.Assigned_To_Department_Status = sdr["Status"].ToString();
                    }
                    conn.Close();

                    cmd1 = new MySqlCommand("Select * from assigned_to_department_details where mistake_id=@id", conn);
                    cmd1.Parameters.AddWithValue("@id", j.id);
                    conn.Open();
                    sdr = cmd1.ExecuteReader();
                    while (sdr.Read())
                    {
                        j.Assigned_To_Department_Status = sdr["Status"].ToString();
                    }
                    conn.Close();

                    if (q.AdminPriority == 2)
                    {
                        // Total counts every department row for this mistake, and the next query
                        // counts only those still at Status '0'. For example, three rows with one
                        // completed give a total of 3 and a pending count of 2. The null check
                        // falls back to 0 before Convert.ToInt32 runs.
                        cmd1 = new MySqlCommand("SELECT Count(*) FROM assigned_to_department_details where mistake_id = @id", conn);
                        cmd1.Parameters.AddWithValue("@id", dt1.Rows[i]["id"].ToString());
                        cmd1.CommandType = CommandType.Text;
                        conn.Open();
                        object obj1 = cmd1.ExecuteScalar();
                        if (obj1 == null) obj1 = 0;
                        conn.Close();

                        j.Assinged_Department_Total_Count = Convert.ToInt32(obj1.ToString());

                        cmd1 = new MySqlCommand("SELECT Count(*) FROM assigned_to_department_details where mistake_id = @id and Status='0'", conn);
                        cmd1.Parameters.AddWithValue("@id", dt1.Rows[i]["id"].ToString());
                        cmd1.CommandType = CommandType.Text;
                        conn.Open();
                        object obj2 = cmd1.ExecuteScalar();
                        if (obj2 == null) obj2 = 0;
                        conn.Close();

                        j.Pending_Department_Count = Convert.ToInt32(obj2.ToString());

                        // Assigned_To_Department holds the comma-separated list written by
                        // Transfered_to_Assigned_Department. Each piece is matched exactly as
                        // split, so "A,B" runs one lookup for "A" and one for "B".
                        var s = dt1.Rows[i]["Assigned_To_Department"].ToString().Split(new[] { ',' });

                        List<SubjectModel> p1 = new List<SubjectModel>();
                        for (int sd = 0; sd < s.Length; sd++)
                        {
                            SubjectModel s1 = new SubjectModel();
                            cmd1 = new MySqlCommand("SELECT Department,Status FROM assigned_to_department_details where mistake_id = @id and Department=@department", conn);
                            cmd1.Parameters.AddWithValue("@id", j.id);
                            cmd1.Parameters.AddWithValue("@department", s[sd].ToString());
                            conn.Open();
                            sdr = cmd1.ExecuteReader();
                            while (sdr.Read())
                            {
                                // A row at Status '1' is labelled "<Department> - Completed" and
                                // one at '0' "<Department> - Pending"; for example, a Nursing row
                                // at '0' yields "Nursing - Pending". A department with no matching
                                // row adds nothing, so p1 can hold fewer entries than the split
                                // list.
                                if (sdr["Status"].ToString() == "1") s1.Assinged_Department_Filled__Status = sdr["Department"].ToString() + " - Completed";
                                else if (sdr["Status"].ToString() == "0") s1.Assinged_Department_Filled__Status = sdr["Department"].ToString() + " - Pending";
                                p1.Add(s1);
                            }
                            conn.Close();
                        }
                        j.SubjectItemList = p1;
                    }
                    else if (q.AdminPriority == 1)
                    {
                        // For a department-level user, the status shown comes from the caller's
                        // own department row for this mistake. It overwrites the value read above
                        // only when such a row exists.
                        cmd1 = new MySqlCommand("Select Status from assigned_to_department_details where mistake_id=@id and Department=@department", conn);
                        cmd1.Parameters.AddWithValue("@id", j.id);
                        cmd1.Parameters.AddWithValue("@department", q.Department);
                        conn.Open();
                        sdr = cmd1.ExecuteReader();
                        while (sdr.Read())
                        {
                            j.Assigned_To_Department_Status = sdr["Status"].ToString();
                        }
                        conn.Close();
                    }

                    l1.Add(j);
                }
            }
            catch (Exception es)
            {
            }
            return l1;
        }

        /// <summary>
        /// Authenticates against the helpdesk user table. Username and password must match exactly
        /// one row that has LessonLearnt '1' or '2' and Blocked '0'. On success, ReturnStatus is 1
        /// and EmpName, Department and AdminPriority are filled from the user row. AdminPriority
        /// receives the LessonLearnt string, which Get_Lession_Learnt_Details reads as its
        /// priority. A count of 0, or of 2 or more, yields ReturnStatus 0 with "Invalid Login".
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/LoginCheck"), System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel LoginCheck(IncidentModel job)
        {
            MySqlDataReader sdr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@username and Password=@password and (LessonLearnt='1' or LessonLearnt='2') and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@username", job.UserName);
            cmd.Parameters.AddWithValue("@password", job.Password);
            cmd.CommandType = CommandType.Text;
            // This first query runs outside the try block. A failure to connect or execute reaches
            // the caller as an exception, not as an "Invalid Login" reply.
            conn.Open();
            object obj = cmd.ExecuteScalar();
            if (obj == null) obj = 0;
            conn.Close();
            try
            {
                int count = Convert.ToInt32(obj.ToString());
                if (count == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The second lookup filters by username alone, because the count check above
                    // has already tested the password, access level and block state.
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@username", conn);
                    cmd.Parameters.AddWithValue("@username", job.UserName);
                    conn.Open();
                    sdr = cmd.ExecuteReader();
                    while (sdr.Read())
                    {
                        job.EmpName = sdr["empname"].ToString();
                        job.Department = sdr["Department"].ToString();
                        job.AdminPriority = sdr["LessonLearnt"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (SqlException)
            {
            }
            return job;
        }

        /// <summary>
        /// Looks up the employee name for the number passed in job.UserName, limited to users with
        /// LessonLearnt '1' or '2'. If no row matches, EmpName keeps the value the caller sent, and
        /// if several match, the last one read wins. Unlike LoginCheck, this method checks neither
        /// a password nor the Blocked flag.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/GetUserNameDetails"), System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel GetUserNameDetails(IncidentModel job)
        {
            MySqlDataReader sdr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            try
            {
                conn.Open();
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@empno and (LessonLearnt='1' or LessonLearnt='2')", conn);
                cmd.Parameters.AddWithValue("@empno", job.UserName);
                sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    job.EmpName = sdr["empname"].ToString();
                }
                conn.Close();
            }
            catch (SqlException)
            {
            }
            return job;
        }

        /// <summary>
        /// Returns the records whose id equals q.id, numbered from 1 through SNo. Unlike
        /// Get_Lession_Learnt_Details, it does not copy id or Assigned_To_Department into the
        /// result.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/Get_Lession_Learnt_Details_Based_ID"), System.Web.Http.ActionName("CurrentMonth")]
        public List<LessionModel> Get_Lession_Learnt_Details_Based_ID(LessionModel q)
        {
            List<LessionModel> l1 = new List<LessionModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
            try
            {
                conn.Open();
                MySqlDataReader sdr;
                DataTable dt1 = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM lession_learnt_from_mistakes.lession_learnt where id=@id", conn);
                cmd1.Parameters.AddWithValue("@id", q.id);
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                sda1.Fill(ds1, "Department");
                dt1 = ds1.Tables[0];
                conn.Close();
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    LessionModel j = new LessionModel();
                    j.SNo = i + 1;
                    // mistake_happen is reparsed as a date and reformatted day/month/year, so day
                    // 5 of month 3 becomes "05/03/" followed by the four-digit year.
                    // DateTime.Parse follows the server's current culture. A value it cannot read
                    // throws, and the list built so far is returned.
                    DateTime incidentDate = DateTime.Parse(dt1.Rows[i]["mistake_happen"].ToString());
                    j.mistake_happen = incidentDate.ToString("dd/MM/yyyy");
                    j.Time = dt1.Rows[i]["Time"].ToString();
                    j.Location = dt1.Rows[i]["Location"].ToString();
                    j.Story_behind_the_mistake = dt1.Rows[i]["Story_behind_the_mistake"].ToString();
                    j.immediate_action = dt1.Rows[i]["immediate_action"].ToString();
                    j.User1_Department = dt1.Rows[i]["User1_Department"].ToString();
                    j.Status = dt1.Rows[i]["Status"].ToString();

                    // As in Get_Lession_Learnt_Details, the item keeps the Status of the last
                    // department row read for this id.
                    cmd1 = new MySqlCommand("Select * from assigned_to_department_details where mistake_id=@id", conn);
                    cmd1.Parameters.AddWithValue("@id", q.id);
                    conn.Open();
                    sdr = cmd1.ExecuteReader();
                    while (sdr.Read())
                    {
                        j.Assigned_To_Department_Status = sdr["Status"].ToString();
                    }
                    conn.Close();

                    l1.Add(j);
                }
            }
            catch (Exception es)
            {
            }
            return l1;
        }

        /// <summary>
        /// Assigns a record to departments. It stores the department list (comma-separated, since
        /// Get_Lession_Learnt_Details splits it that way), the assigner and the database time, and
        /// moves Status to '1'. Only the parent row changes here; the per-department rows come from
        /// Insert_Data_to_Assigned_Department. ReturnStatus becomes 1 once the statement executes,
        /// whether or not a row has that id.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/Transfered_to_Assigned_Department"), System.Web.Http.ActionName("CurrentMonth")]
        public LessionModel Transfered_to_Assigned_Department(LessionModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
                MySqlCommand cmd = new MySqlCommand(@"Update lession_learnt Set `Assigned_To_Department`=@assigned_to_department,`Status`='1',Assigned_By=@assigned_by,Assigned_Time=(Select current_timestamp()) where `id`=@id", conn);
                cmd.Parameters.AddWithValue("@assigned_to_department", q.Assigned_To_Department);
                cmd.Parameters.AddWithValue("@assigned_by", q.Assigned_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int uppinc = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Adds one department row for a mistake at Status '0', the state that
        /// Get_Lession_Learnt_Details counts as pending and labels "Pending". ReturnStatus is 1
        /// once the insert executes.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/Insert_Data_to_Assigned_Department"), System.Web.Http.ActionName("CurrentMonth")]
        public LessionModel Insert_Data_to_Assigned_Department(LessionModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
                MySqlCommand cmd = new MySqlCommand(@"insert into assigned_to_department_details(mistake_id,Department,Status) values (@id,@department,'0')", conn);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.Parameters.AddWithValue("@department", q.Department);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int uppinc = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Saves one department's answers onto the row matched by both Department and mistake_id:
        /// two answers for each of eleven factors, 22 in all. It also stamps Updated_By and the
        /// database time, and sets that row's Status to '1' so it shows as Completed. If no row
        /// matches, nothing changes, but ReturnStatus is still set to 1 because the affected-row
        /// count in uppinc is not consulted.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/Update_Form2_Details"), System.Web.Http.ActionName("CurrentMonth")]
        public LessionModel Update_Form2_Details(LessionModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
                MySqlCommand cmd = new MySqlCommand(@"Update assigned_to_department_details Set Patient_factors_Answer1=@patient1,Patient_factors_Answer2=@patient2," +
                    "Process_factors_Answer1=@process1,Process_factors_Answer2=@process2,Staff_factors_Answer1=@staff1,Staff_factors_Answer2=@staff2,"+
                    "Team_factors_Answer1=@team1,Team_factors_Answer2=@team2,Environment_factors_Answer1=@environment1,Environment_factors_Answer2=@environment2,"+
                    "Management_factors_Answer1=@management1,Management_factors_Answer2=@management2,Context_factors_Answer1=@context1,Context_factors_Answer2=@context2,"+
                    "Communication_factors_Answer1=@communication1,Communication_factors_Answer2=@communication2,IT_factors_Answer1=@it1,IT_factors_Answer2=@it2,"+
                    "Performance_factors_Answer1=@performance1,Performance_factors_Answer2=@performance2,Workforce_factors_Answer1=@workforce1,Workforce_factors_Answer2=@workforce2,"+
                    "Updated_By=@updated_by,Updated_Time=(Select current_timestamp()),Status='1' where Department=@department and mistake_id=@id", conn);
                cmd.Parameters.AddWithValue("@patient1", q.Patient_factors_Answer1);
                cmd.Parameters.AddWithValue("@patient2", q.Patient_factors_Answer2);
                cmd.Parameters.AddWithValue("@process1", q.Process_factors_Answer1);
                cmd.Parameters.AddWithValue("@process2", q.Process_factors_Answer2);
                cmd.Parameters.AddWithValue("@staff1", q.Staff_factors_Answer1);
                cmd.Parameters.AddWithValue("@staff2", q.Staff_factors_Answer2);
                cmd.Parameters.AddWithValue("@team1", q.Team_factors_Answer1);
                cmd.Parameters.AddWithValue("@team2", q.Team_factors_Answer2);
                cmd.Parameters.AddWithValue("@environment1", q.Environment_factors_Answer1);
                cmd.Parameters.AddWithValue("@environment2", q.Environment_factors_Answer2);
                cmd.Parameters.AddWithValue("@management1", q.Management_factors_Answer1);
                cmd.Parameters.AddWithValue("@management2", q.Management_factors_Answer2);
                cmd.Parameters.AddWithValue("@context1", q.Context_factors_Answer1);
                cmd.Parameters.AddWithValue("@context2", q.Context_factors_Answer2);
                cmd.Parameters.AddWithValue("@communication1", q.Communication_factors_Answer1);
                cmd.Parameters.AddWithValue("@communication2", q.Communication_factors_Answer2);
                cmd.Parameters.AddWithValue("@it1", q.IT_factors_Answer1);
                cmd.Parameters.AddWithValue("@it2", q.IT_factors_Answer2);
                cmd.Parameters.AddWithValue("@performance1", q.Performance_factors_Answer1);
                cmd.Parameters.AddWithValue("@performance2", q.Performance_factors_Answer2);
                cmd.Parameters.AddWithValue("@workforce1", q.Workforce_factors_Answer1);
                cmd.Parameters.AddWithValue("@workforce2", q.Workforce_factors_Answer2);
                cmd.Parameters.AddWithValue("@updated_by", q.Updated_By);
                cmd.Parameters.AddWithValue("@department", q.Department);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int uppinc = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Lists every department row for mistake q.id with its Department, all 22 factor answers
        /// and Updated_By, numbered from 1 through SNo. Rows still at Status '0' are included, and
        /// their unanswered NULL columns come back as empty strings. Status itself is not copied
        /// into the result.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/Get_Assigned_Departments_Submitted_Data"), System.Web.Http.ActionName("CurrentMonth")]
        public List<LessionModel> Get_Assigned_Departments_Submitted_Data(LessionModel q)
        {
            List<LessionModel> l1 = new List<LessionModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
            try
            {
                conn.Open();
                DataTable dt1 = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM assigned_to_department_details where mistake_id=@id", conn);
                cmd1.Parameters.AddWithValue("@id", q.id);
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                sda1.Fill(ds1, "assigned_to_department_details");
                dt1 = ds1.Tables[0];
                conn.Close();
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    LessionModel j = new LessionModel();
                    j.SNo = i + 1;
                    j.Department = dt1.Rows[i]["Department"].ToString();
                    j.Patient_factors_Answer1 = dt1.Rows[i]["Patient_factors_Answer1"].ToString();
                    j.Patient_factors_Answer2 = dt1.Rows[i]["Patient_factors_Answer2"].ToString();
                    j.Process_factors_Answer1 = dt1.Rows[i]["Process_factors_Answer1"].ToString();
                    j.Process_factors_Answer2 = dt1.Rows[i]["Process_factors_Answer2"].ToString();
                    j.Staff_factors_Answer1 = dt1.Rows[i]["Staff_factors_Answer1"].ToString();
                    j.Staff_factors_Answer2 = dt1.Rows[i]["Staff_factors_Answer2"].ToString();
                    j.Team_factors_Answer1 = dt1.Rows[i]["Team_factors_Answer1"].ToString();
                    j.Team_factors_Answer2 = dt1.Rows[i]["Team_factors_Answer2"].ToString();
                    j.Environment_factors_Answer1 = dt1.Rows[i]["Environment_factors_Answer1"].ToString();
                    j.Environment_factors_Answer2 = dt1.Rows[i]["Environment_factors_Answer2"].ToString();
                    j.Management_factors_Answer1 = dt1.Rows[i]["Management_factors_Answer1"].ToString();
                    j.Management_factors_Answer2 = dt1.Rows[i]["Management_factors_Answer2"].ToString();
                    j.Context_factors_Answer1 = dt1.Rows[i]["Context_factors_Answer1"].ToString();
                    j.Context_factors_Answer2 = dt1.Rows[i]["Context_factors_Answer2"].ToString();
                    j.Communication_factors_Answer1 = dt1.Rows[i]["Communication_factors_Answer1"].ToString();
                    j.Communication_factors_Answer2 = dt1.Rows[i]["Communication_factors_Answer2"].ToString();
                    j.IT_factors_Answer1 = dt1.Rows[i]["IT_factors_Answer1"].ToString();
                    j.IT_factors_Answer2 = dt1.Rows[i]["IT_factors_Answer2"].ToString();
                    j.Performance_factors_Answer1 = dt1.Rows[i]["Performance_factors_Answer1"].ToString();
                    j.Performance_factors_Answer2 = dt1.Rows[i]["Performance_factors_Answer2"].ToString();
                    j.Workforce_factors_Answer1 = dt1.Rows[i]["Workforce_factors_Answer1"].ToString();
                    j.Workforce_factors_Answer2 = dt1.Rows[i]["Workforce_factors_Answer2"].ToString();
                    j.Updated_By = dt1.Rows[i]["Updated_By"].ToString();
                    l1.Add(j);
                }
            }
            catch (Exception es)
            {
            }
            return l1;
        }

        /// <summary>
        /// Sets the record's lession_learnt Status to '2', the last value in the sequence this
        /// controller writes. The department rows are left unchanged, and ReturnStatus is 1
        /// whenever the statement executes.
        /// </summary>
        [System.Web.Http.HttpPost, System.Web.Http.Route("api/LessonLearn/Update_Form4_Details"), System.Web.Http.ActionName("CurrentMonth")]
        public LessionModel Update_Form4_Details(LessionModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=lession_learnt_from_mistakes"));
                MySqlCommand cmd = new MySqlCommand(@"Update lession_learnt Set Status='2' where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int uppinc = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }
    }

}
