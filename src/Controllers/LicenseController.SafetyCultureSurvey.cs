/*
 * Web API actions on the partial LicenseController that read and write MySQL tables for helpdesk
 * lookups and a safety culture survey. Each action builds its own MySqlConnection from a string
 * returned by CommonClass.getconnection, runs one or two commands, copies rows into model objects
 * and returns them, and shares no state with the other actions. In the survey flow,
 * LoginCheck_Feedback checks credentials and loads the user's profile, including Status.
 * Insert_Feedback_Details stores the answers and sets that user's status to '1'. The remaining
 * read actions list users, suggestions and the per-group answer columns from a stored procedure.
 * Six of the eight actions catch any Exception and return whatever they built before the failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web.Http;
using System.Web.Http.Cors;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {

        #region API For Helpdesk_IT

        #region API for Knowledge-1
        /// <summary>
        /// Looks up the name of the employee whose number arrives in job.UserName and returns the
        /// same job object with EmpName filled in. If no row matches, EmpName keeps whatever value
        /// the caller sent.
        /// </summary>
        [HttpPost]
        [Route("api/License/GetUserNameDetails_for_Knowledge")]
        [ActionName("CurrentMonth")]
        public IncidentModel GetUserNameDetails_for_Knowledge(IncidentModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader reader;
            // The connection string comes from CommonClass.getconnection, given a literal that
            // names the helpdesk_it database; each call creates its own connection.
            MySql.Data.MySqlClient.MySqlConnection sqlcon = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));

            try
            {

                sqlcon.Open();
                // Both conditions must hold: the employee number must match and Knowledge must be
                // '1', so an employee without that flag yields no row and no name.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("Select * from userdetails_complaint where empno=@empno and (Knowledge='1')", sqlcon);
                // The employee number is read from the request's UserName field, not from a
                // separate empno property.
                cmd.Parameters.AddWithValue("@empno", SqlText(job.UserName));

                reader = cmd.ExecuteReader();
                // If several rows match, each pass overwrites EmpName, so the last row read
                // decides the result; with no rows the loop body never runs.
                while (reader.Read())
                {
                    job.EmpName = reader["empname"].ToString();
                }
                sqlcon.Close();
            }
            catch (SqlException)
            {

            }
            // The incoming object is returned rather than a new one, so every field the caller set
            // is echoed back, changed only by the name lookup.
            return job;
        }
        #endregion

        #region API for IT Contact Details
        /// <summary>
        /// Returns every IT contact that is not blocked, as a numbered list of names and two mobile
        /// numbers.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_IT_Contact_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_IT_Contact_Details()
        {
            List<QMSModel> Details = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection sqlcon = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

            try
            {
                sqlcon.Open();
                DataTable dt = new DataTable();

                // Only rows whose Blocked column equals '0' are returned; any other value,
                // including NULL, excludes the contact because a comparison with NULL is not true
                // in SQL.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM helpdesk_it.it_contact_details where Blocked='0'", sqlcon);
                MySql.Data.MySqlClient.MySqlDataAdapter da = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                // Fill copies the whole result into memory, so the rows stay readable after the
                // connection closes; the table label passed here only names the DataTable, and the
                // code reads Tables[0] anyway.
                da.Fill(ds, "it_contact_details");
                dt = ds.Tables[0];

                // One model per row, in the order MySQL returns them; the query has no ORDER BY,
                // so that order is whatever the server produces.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel objList = new QMSModel();

                    // SNo is a 1-based position in this result, not a database key: the third row
                    // read gets SNo 3.
                    objList.SNo = i + 1;
                    objList.EmpName = dt.Rows[i]["empname"].ToString();
                    // Mobile numbers are copied as strings; a NULL column becomes an empty string
                    // because DBNull.Value.ToString() returns "".
                    objList.Mobile1 = dt.Rows[i]["mobile1"].ToString();
                    objList.Mobile2 = dt.Rows[i]["mobile2"].ToString();

                    Details.Add(objList);
                }
                sqlcon.Close();
            }
            catch (Exception)
            {

            }
            // If anything throws, the caller gets the contacts added before the failure, possibly
            // an empty list, rather than an error.
            return Details;
        }
        #endregion

        #endregion
        
        #region SafetyCultureSurvey

        #region Safety_Culture_Survey_Feedback_Insert_Query
        /// <summary>
        /// Stores one completed survey and then marks the submitting employee as done, returning
        /// the request object with ReturnStatus set to 1 only when both statements ran without
        /// throwing.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Feedback_Details")]
        [ActionName("CurrentMonth")]
        public FeedbackModel Insert_Feedback_Details(FeedbackModel q)
        {
            try
            {

                MySql.Data.MySqlClient.MySqlConnection sqlcon = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=hospital_survey"));
                // Department and Designation are written as the literal '-' rather than taken from
                // the request, and CreatedTime comes from the database server's CURRENT_TIMESTAMP,
                // so the client's clock plays no part; the 39 answer placeholders map one-to-one
                // to columns Q1 through Q39.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("insert into feedback_details(Department,Designation,Q1,Q2,Q3,Q4,Q5,Q6,Q7,Q8,Q9,Q10,Q11,Q12,Q13,Q14,Q15,Q16,Q17,Q18,Q19,Q20,Q21,Q22,Q23,Q24,Q25,Q26,Q27,Q28,Q29,Q30,Q31,Q32,Q33,Q34,Q35,Q36,Q37,Q38,Q39,Suggestions,CreatedBy,CreatedTime) values('-','-',@Q1,@Q2,@Q3,@Q4,@Q5,@Q6,@Q7,@Q8,@Q9,@Q10,@Q11,@Q12,@Q13,@Q14,@Q15,@Q16,@Q17,@Q18,@Q19,@Q20,@Q21,@Q22,@Q23,@Q24,@Q25,@Q26,@Q27,@Q28,@Q29,@Q30,@Q31,@Q32,@Q33,@Q34,@Q35,@Q36,@Q37,@Q38,@Q39,@Suggestions,@CreatedBy,(SELECT CURRENT_TIMESTAMP))", sqlcon);
                // Each answer is passed through SqlText and bound by name, so the order of these
                // AddWithValue calls does not have to follow the column order in the INSERT.
                cmd.Parameters.AddWithValue("@Q1", SqlText(q.Q1));
                cmd.Parameters.AddWithValue("@Q2", SqlText(q.Q2));
                cmd.Parameters.AddWithValue("@Q3", SqlText(q.Q3));
                cmd.Parameters.AddWithValue("@Q4", SqlText(q.Q4));
                cmd.Parameters.AddWithValue("@Q5", SqlText(q.Q5));
                cmd.Parameters.AddWithValue("@Q6", SqlText(q.Q6));
                cmd.Parameters.AddWithValue("@Q7", SqlText(q.Q7));
                cmd.Parameters.AddWithValue("@Q8", SqlText(q.Q8));
                cmd.Parameters.AddWithValue("@Q9", SqlText(q.Q9));
                cmd.Parameters.AddWithValue("@Q10", SqlText(q.Q10));
                cmd.Parameters.AddWithValue("@Q11", SqlText(q.Q11));
                cmd.Parameters.AddWithValue("@Q12", SqlText(q.Q12));
                cmd.Parameters.AddWithValue("@Q13", SqlText(q.Q13));
                cmd.Parameters.AddWithValue("@Q14", SqlText(q.Q14));
                cmd.Parameters.AddWithValue("@Q15", SqlText(q.Q15));
                cmd.Parameters.AddWithValue("@Q16", SqlText(q.Q16));
                cmd.Parameters.AddWithValue("@Q17", SqlText(q.Q17));
                cmd.Parameters.AddWithValue("@Q18", SqlText(q.Q18));
                cmd.Parameters.AddWithValue("@Q19", SqlText(q.Q19));
                cmd.Parameters.AddWithValue("@Q20", SqlText(q.Q20));
                cmd.Parameters.AddWithValue("@Q21", SqlText(q.Q21));
                cmd.Parameters.AddWithValue("@Q22", SqlText(q.Q22));
                cmd.Parameters.AddWithValue("@Q23", SqlText(q.Q23));
                cmd.Parameters.AddWithValue("@Q24", SqlText(q.Q24));
                cmd.Parameters.AddWithValue("@Q25", SqlText(q.Q25));
                cmd.Parameters.AddWithValue("@Q26", SqlText(q.Q26));
                cmd.Parameters.AddWithValue("@Q27", SqlText(q.Q27));
                cmd.Parameters.AddWithValue("@Q28", SqlText(q.Q28));
                cmd.Parameters.AddWithValue("@Q29", SqlText(q.Q29));
                cmd.Parameters.AddWithValue("@Q30", SqlText(q.Q30));
                cmd.Parameters.AddWithValue("@Q31", SqlText(q.Q31));
                cmd.Parameters.AddWithValue("@Q32", SqlText(q.Q32));
                cmd.Parameters.AddWithValue("@Q33", SqlText(q.Q33));
                cmd.Parameters.AddWithValue("@Q34", SqlText(q.Q34));
                cmd.Parameters.AddWithValue("@Q35", SqlText(q.Q35));
                cmd.Parameters.AddWithValue("@Q36", SqlText(q.Q36));
                cmd.Parameters.AddWithValue("@Q37", SqlText(q.Q37));
                cmd.Parameters.AddWithValue("@Q38", SqlText(q.Q38));
                cmd.Parameters.AddWithValue("@Q39", SqlText(q.Q39));
                cmd.Parameters.AddWithValue("@Suggestions", SqlText(q.Suggestions));
                // CreatedBy is stored from the request, while the status update below keys on
                // Empno, so these are two separate inputs.
                cmd.Parameters.AddWithValue("@CreatedBy", SqlText(q.CreatedBy));
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int Result = cmd.ExecuteNonQuery();
                sqlcon.Close();
                // This runs only after the insert succeeded, because an exception from
                // ExecuteNonQuery jumps straight to the catch; the same connection object is
                // reopened for this second command, and the status it sets to '1' is what
                // LoginCheck_Feedback later reads back as Status.
                cmd = new MySql.Data.MySqlClient.MySqlCommand("Update hospital_survey.userdetails_feedback Set status='1' where empno=@empno", sqlcon);
                cmd.Parameters.AddWithValue("@empno", SqlText(q.Empno));
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                Result = cmd.ExecuteNonQuery();
                // ReturnStatus is set once the update executes, whether or not any row matched
                // empno; on any exception it keeps the value the caller sent.
                q.ReturnStatus = 1;
                sqlcon.Close();

            }
            catch (Exception)
            {

            }

            // The same object is returned, so every answer the caller posted is echoed back along
            // with ReturnStatus.
            return q;
        }

        #endregion

        #region API CheckLogin_Feedback
        /// <summary>
        /// Checks a username and password against userdetails_feedback and, on exactly one match,
        /// fills the request object with the user's name, department, AdminPriority and Status.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_Feedback")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Feedback(LicenseModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader reader;
            MySql.Data.MySqlClient.MySqlConnection sqlcon = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=hospital_survey"));
            MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand();
            // Counts the rows that match both username and password; the count, not the row
            // content, decides whether the login succeeds.
            cmd = new MySql.Data.MySqlClient.MySqlCommand("Select Count(*) from hospital_survey.userdetails_feedback where Username=@username and Password=@password ", sqlcon);
            cmd.Parameters.AddWithValue("@username", SqlText(job.UserName));
            cmd.Parameters.AddWithValue("@password", SqlText(job.Password));
            cmd.CommandType = CommandType.Text;
            // Opening the connection and running the count happen before the try block, so an
            // exception at this stage propagates out of the action instead of reaching the catch
            // below.
            sqlcon.Open();
            object val = cmd.ExecuteScalar();
            // ExecuteScalar gives null when there is no result row; mapping it to 0 lets the
            // conversion below produce a failed login instead of a NullReferenceException.
            if (val == null) val = 0;
            sqlcon.Close();
            try
            {
                int returnResult = Convert.ToInt32(val.ToString());
                // Exactly one matching row counts as a valid login; 0 matches and also 2 or more
                // duplicate matches fall to the Invalid Login branch.
                if (returnResult == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile query filters by username only, not password; if several rows
                    // share the username, the loop below keeps the values from the last row read.
                    cmd = new MySql.Data.MySqlClient.MySqlCommand("Select empname,Department,AdminPriority,Status from hospital_survey.userdetails_feedback where username=@username", sqlcon);
                    cmd.Parameters.AddWithValue("@username", SqlText(job.UserName));
                    sqlcon.Open();
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        job.EmpName = reader["empname"].ToString();
                        job.Department = reader["Department"].ToString();
                        job.AdminPriority = reader["AdminPriority"].ToString();
                        // Status is the column that Insert_Feedback_Details sets to '1' for an
                        // employee's empno after storing that employee's answers.
                        job.Status = reader["Status"].ToString();

                    }
                    sqlcon.Close();
                }
                else
                {
                    // On failure, ReturnStatus 0 and this message are the only signal; the profile
                    // fields keep whatever the caller sent.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (SqlException)
            {

            }

            // Returns the request object itself, carrying either the loaded profile or the failure
            // status.
            return job;
        }
        #endregion

        #region API Get_Employee_Details_For_Safety_Cilture_Survey_Feedack
        /// <summary>
        /// Returns the userdetails_feedback rows for one employee number as numbered LicenseModel
        /// entries; an unknown empno yields an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Employee_Details_Safety_Culture_Survey_Feedback")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Get_Employee_Details_Safety_Culture_Survey_Feedback(LicenseModel q)
        {
            List<LicenseModel> Details = new List<LicenseModel>();
            // The connection string names helpdesk_it, but the query qualifies the table as
            // hospital_survey.userdetails_feedback, so MySQL resolves it outside the connection's
            // default database.
            MySql.Data.MySqlClient.MySqlConnection sqlcon = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));

            try
            {
                sqlcon.Open();
                DataTable dt = new DataTable();

                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM hospital_survey.userdetails_feedback where empno = @empno", sqlcon);
                cmd.Parameters.AddWithValue("@empno", SqlText(q.Empno));
                MySql.Data.MySqlClient.MySqlDataAdapter da = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                // The label passed to Fill has no effect on the result, because the code reads
                // Tables[0].
                da.Fill(ds, "it_contact_details");
                dt = ds.Tables[0];

                // Each matching row becomes one entry, with Sno counting from 1 in the order the
                // rows arrive.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel objList = new LicenseModel();

                    objList.Sno = i + 1;
                    objList.Department = dt.Rows[i]["Department"].ToString();
                    objList.Empno = dt.Rows[i]["empno"].ToString();
                    // The employee name goes into the Name property here, whereas other actions in
                    // this controller use EmpName or Empname.
                    objList.Name = dt.Rows[i]["empname"].ToString();
                    objList.Designation = dt.Rows[i]["designation"].ToString();
                    objList.Status = dt.Rows[i]["Status"].ToString();
                    Details.Add(objList);
                }
                sqlcon.Close();
            }
            catch (Exception)
            {

            }
            // Any exception leaves the list with the entries added so far, which the caller
            // receives as a normal response.
            return Details;
        }
        #endregion

        #region API Get_Safety_Culture_Survey_Feedback_Count_Details_Departmentwise
        /// <summary>
        /// Runs the SelectFeedback stored procedure and turns each result row into a FeedbackModel
        /// carrying a group label, a Total Employees value and the columns Q1A through Q38E.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Safety_Culture_Survey_Feedback_Count_Details_Departmentwise")]
        [ActionName("CurrentMonth")]
        public List<FeedbackModel> Get_Safety_Culture_Survey_Feedback_Count_Details_Departmentwise(FeedbackModel q)
        {
            List<FeedbackModel> Details = new List<FeedbackModel>();
            MySql.Data.MySqlClient.MySqlConnection sqlcon = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=hospital_survey"));

            try
            {
                DataTable dt = new DataTable();
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("SelectFeedback", sqlcon);
                // CommandType.StoredProcedure makes the command text a procedure name rather than
                // SQL; no parameters are added, so the procedure gets none.
                cmd.CommandType = CommandType.StoredProcedure;
                DataSet dsdinfo = new DataSet();
                MySql.Data.MySqlClient.MySqlDataAdapter da = new MySql.Data.MySqlClient.MySqlDataAdapter();
                sqlcon.Open();
                da.SelectCommand = cmd;
                // Only the procedure's first result set is read below; any further result sets
                // land in other tables of the DataSet and are ignored.
                da.Fill(dsdinfo);
                dt = dsdinfo.Tables[0];
                dt.AcceptChanges();
                // Row order follows the procedure's output, and SNo numbers the rows 1, 2, 3 in
                // that order.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FeedbackModel objList = new FeedbackModel();
                    objList.SNo = i + 1;
                    // The Department property is filled from the result's Designation column, so
                    // the label callers see is whatever the procedure returns under that name.
                    objList.Department = dt.Rows[i]["Designation"].ToString();
                    // The column name contains a space and must match the procedure's output
                    // exactly; a missing or renamed column makes the DataRow indexer throw
                    // ArgumentException, which the catch absorbs, leaving an empty or partial
                    // list.
                    objList.Total_Employees = dt.Rows[i]["Total Employees"].ToString();
                    // Five columns, A to E, are read for each question, 38 questions in all,
                    // giving 190 values per row; each is turned into a string, and NULL becomes an
                    // empty string.
                    objList.Q1A = dt.Rows[i]["Q1A"].ToString();
                    objList.Q1B = dt.Rows[i]["Q1B"].ToString();
                    objList.Q1C = dt.Rows[i]["Q1C"].ToString();
                    objList.Q1D = dt.Rows[i]["Q1D"].ToString();
                    objList.Q1E = dt.Rows[i]["Q1E"].ToString();
                    objList.Q2A = dt.Rows[i]["Q2A"].ToString();
                    objList.Q2B = dt.Rows[i]["Q2B"].ToString();
                    objList.Q2C = dt.Rows[i]["Q2C"].ToString();
                    objList.Q2D = dt.Rows[i]["Q2D"].ToString();
                    objList.Q2E = dt.Rows[i]["Q2E"].ToString();
                    objList.Q3A = dt.Rows[i]["Q3A"].ToString();
                    objList.Q3B = dt.Rows[i]["Q3B"].ToString();
                    objList.Q3C = dt.Rows[i]["Q3C"].ToString();
                    objList.Q3D = dt.Rows[i]["Q3D"].ToString();
                    objList.Q3E = dt.Rows[i]["Q3E"].ToString();
                    objList.Q4A = dt.Rows[i]["Q4A"].ToString();
                    objList.Q4B = dt.Rows[i]["Q4B"].ToString();
                    objList.Q4C = dt.Rows[i]["Q4C"].ToString();
                    objList.Q4D = dt.Rows[i]["Q4D"].ToString();
                    objList.Q4E = dt.Rows[i]["Q4E"].ToString();
                    objList.Q5A = dt.Rows[i]["Q5A"].ToString();
                    objList.Q5B = dt.Rows[i]["Q5B"].ToString();
                    objList.Q5C = dt.Rows[i]["Q5C"].ToString();
                    objList.Q5D = dt.Rows[i]["Q5D"].ToString();
                    objList.Q5E = dt.Rows[i]["Q5E"].ToString();
                    objList.Q6A = dt.Rows[i]["Q6A"].ToString();
                    objList.Q6B = dt.Rows[i]["Q6B"].ToString();
                    objList.Q6C = dt.Rows[i]["Q6C"].ToString();
                    objList.Q6D = dt.Rows[i]["Q6D"].ToString();
                    objList.Q6E = dt.Rows[i]["Q6E"].ToString();
                    objList.Q7A = dt.Rows[i]["Q7A"].ToString();
                    objList.Q7B = dt.Rows[i]["Q7B"].ToString();
                    objList.Q7C = dt.Rows[i]["Q7C"].ToString();
                    objList.Q7D = dt.Rows[i]["Q7D"].ToString();
                    objList.Q7E = dt.Rows[i]["Q7E"].ToString();
                    objList.Q8A = dt.Rows[i]["Q8A"].ToString();
                    objList.Q8B = dt.Rows[i]["Q8B"].ToString();
                    objList.Q8C = dt.Rows[i]["Q8C"].ToString();
                    objList.Q8D = dt.Rows[i]["Q8D"].ToString();
                    objList.Q8E = dt.Rows[i]["Q8E"].ToString();
                    objList.Q9A = dt.Rows[i]["Q9A"].ToString();
                    objList.Q9B = dt.Rows[i]["Q9B"].ToString();
                    objList.Q9C = dt.Rows[i]["Q9C"].ToString();
                    objList.Q9D = dt.Rows[i]["Q9D"].ToString();
                    objList.Q9E = dt.Rows[i]["Q9E"].ToString();
                    objList.Q10A = dt.Rows[i]["Q10A"].ToString();
                    objList.Q10B = dt.Rows[i]["Q10B"].ToString();
                    objList.Q10C = dt.Rows[i]["Q10C"].ToString();
                    objList.Q10D = dt.Rows[i]["Q10D"].ToString();
                    objList.Q10E = dt.Rows[i]["Q10E"].ToString();
                    objList.Q11A = dt.Rows[i]["Q11A"].ToString();
                    objList.Q11B = dt.Rows[i]["Q11B"].ToString();
                    objList.Q11C = dt.Rows[i]["Q11C"].ToString();
                    objList.Q11D = dt.Rows[i]["Q11D"].ToString();
                    objList.Q11E = dt.Rows[i]["Q11E"].ToString();
                    objList.Q12A = dt.Rows[i]["Q12A"].ToString();
                    objList.Q12B = dt.Rows[i]["Q12B"].ToString();
                    objList.Q12C = dt.Rows[i]["Q12C"].ToString();
                    objList.Q12D = dt.Rows[i]["Q12D"].ToString();
                    objList.Q12E = dt.Rows[i]["Q12E"].ToString();
                    objList.Q13A = dt.Rows[i]["Q13A"].ToString();
                    objList.Q13B = dt.Rows[i]["Q13B"].ToString();
                    objList.Q13C = dt.Rows[i]["Q13C"].ToString();
                    objList.Q13D = dt.Rows[i]["Q13D"].ToString();
                    objList.Q13E = dt.Rows[i]["Q13E"].ToString();
                    objList.Q14A = dt.Rows[i]["Q14A"].ToString();
                    objList.Q14B = dt.Rows[i]["Q14B"].ToString();
                    objList.Q14C = dt.Rows[i]["Q14C"].ToString();
                    objList.Q14D = dt.Rows[i]["Q14D"].ToString();
                    objList.Q14E = dt.Rows[i]["Q14E"].ToString();
                    objList.Q15A = dt.Rows[i]["Q15A"].ToString();
                    objList.Q15B = dt.Rows[i]["Q15B"].ToString();
                    objList.Q15C = dt.Rows[i]["Q15C"].ToString();
                    objList.Q15D = dt.Rows[i]["Q15D"].ToString();
                    objList.Q15E = dt.Rows[i]["Q15E"].ToString();
                    objList.Q16A = dt.Rows[i]["Q16A"].ToString();
                    objList.Q16B = dt.Rows[i]["Q16B"].ToString();
                    objList.Q16C = dt.Rows[i]["Q16C"].ToString();
                    objList.Q16D = dt.Rows[i]["Q16D"].ToString();
                    objList.Q16E = dt.Rows[i]["Q16E"].ToString();
                    objList.Q17A = dt.Rows[i]["Q17A"].ToString();
                    objList.Q17B = dt.Rows[i]["Q17B"].ToString();
                    objList.Q17C = dt.Rows[i]["Q17C"].ToString();
                    objList.Q17D = dt.Rows[i]["Q17D"].ToString();
                    objList.Q17E = dt.Rows[i]["Q17E"].ToString();
                    objList.Q18A = dt.Rows[i]["Q18A"].ToString();
                    objList.Q18B = dt.Rows[i]["Q18B"].ToString();
                    objList.Q18C = dt.Rows[i]["Q18C"].ToString();
                    objList.Q18D = dt.Rows[i]["Q18D"].ToString();
                    objList.Q18E = dt.Rows[i]["Q18E"].ToString();
                    objList.Q19A = dt.Rows[i]["Q19A"].ToString();
                    objList.Q19B = dt.Rows[i]["Q19B"].ToString();
                    objList.Q19C = dt.Rows[i]["Q19C"].ToString();
                    objList.Q19D = dt.Rows[i]["Q19D"].ToString();
                    objList.Q19E = dt.Rows[i]["Q19E"].ToString();
                    objList.Q20A = dt.Rows[i]["Q20A"].ToString();
                    objList.Q20B = dt.Rows[i]["Q20B"].ToString();
                    objList.Q20C = dt.Rows[i]["Q20C"].ToString();
                    objList.Q20D = dt.Rows[i]["Q20D"].ToString();
                    objList.Q20E = dt.Rows[i]["Q20E"].ToString();
                    objList.Q21A = dt.Rows[i]["Q21A"].ToString();
                    objList.Q21B = dt.Rows[i]["Q21B"].ToString();
                    objList.Q21C = dt.Rows[i]["Q21C"].ToString();
                    objList.Q21D = dt.Rows[i]["Q21D"].ToString();
                    objList.Q21E = dt.Rows[i]["Q21E"].ToString();
                    objList.Q22A = dt.Rows[i]["Q22A"].ToString();
                    objList.Q22B = dt.Rows[i]["Q22B"].ToString();
                    objList.Q22C = dt.Rows[i]["Q22C"].ToString();
                    objList.Q22D = dt.Rows[i]["Q22D"].ToString();
                    objList.Q22E = dt.Rows[i]["Q22E"].ToString();
                    objList.Q23A = dt.Rows[i]["Q23A"].ToString();
                    objList.Q23B = dt.Rows[i]["Q23B"].ToString();
                    objList.Q23C = dt.Rows[i]["Q23C"].ToString();
                    objList.Q23D = dt.Rows[i]["Q23D"].ToString();
                    objList.Q23E = dt.Rows[i]["Q23E"].ToString();
                    objList.Q24A = dt.Rows[i]["Q24A"].ToString();
                    objList.Q24B = dt.Rows[i]["Q24B"].ToString();
                    objList.Q24C = dt.Rows[i]["Q24C"].ToString();
                    objList.Q24D = dt.Rows[i]["Q24D"].ToString();
                    objList.Q24E = dt.Rows[i]["Q24E"].ToString();
                    objList.Q25A = dt.Rows[i]["Q25A"].ToString();
                    objList.Q25B = dt.Rows[i]["Q25B"].ToString();
                    objList.Q25C = dt.Rows[i]["Q25C"].ToString();
                    objList.Q25D = dt.Rows[i]["Q25D"].ToString();
                    objList.Q25E = dt.Rows[i]["Q25E"].ToString();
                    objList.Q26A = dt.Rows[i]["Q26A"].ToString();
                    objList.Q26B = dt.Rows[i]["Q26B"].ToString();
                    objList.Q26C = dt.Rows[i]["Q26C"].ToString();
                    objList.Q26D = dt.Rows[i]["Q26D"].ToString();
                    objList.Q26E = dt.Rows[i]["Q26E"].ToString();
                    objList.Q27A = dt.Rows[i]["Q27A"].ToString();
                    objList.Q27B = dt.Rows[i]["Q27B"].ToString();
                    objList.Q27C = dt.Rows[i]["Q27C"].ToString();
                    objList.Q27D = dt.Rows[i]["Q27D"].ToString();
                    objList.Q27E = dt.Rows[i]["Q27E"].ToString();
                    objList.Q28A = dt.Rows[i]["Q28A"].ToString();
                    objList.Q28B = dt.Rows[i]["Q28B"].ToString();
                    objList.Q28C = dt.Rows[i]["Q28C"].ToString();
                    objList.Q28D = dt.Rows[i]["Q28D"].ToString();
                    objList.Q28E = dt.Rows[i]["Q28E"].ToString();
                    objList.Q29A = dt.Rows[i]["Q29A"].ToString();
                    objList.Q29B = dt.Rows[i]["Q29B"].ToString();
                    objList.Q29C = dt.Rows[i]["Q29C"].ToString();
                    objList.Q29D = dt.Rows[i]["Q29D"].ToString();
                    objList.Q29E = dt.Rows[i]["Q29E"].ToString();
                    objList.Q30A = dt.Rows[i]["Q30A"].ToString();
                    objList.Q30B = dt.Rows[i]["Q30B"].ToString();
                    objList.Q30C = dt.Rows[i]["Q30C"].ToString();
                    objList.Q30D = dt.Rows[i]["Q30D"].ToString();
                    objList.Q30E = dt.Rows[i]["Q30E"].ToString();
                    objList.Q31A = dt.Rows[i]["Q31A"].ToString();
                    objList.Q31B = dt.Rows[i]["Q31B"].ToString();
                    objList.Q31C = dt.Rows[i]["Q31C"].ToString();
                    objList.Q31D = dt.Rows[i]["Q31D"].ToString();
                    objList.Q31E = dt.Rows[i]["Q31E"].ToString();
                    objList.Q32A = dt.Rows[i]["Q32A"].ToString();
                    objList.Q32B = dt.Rows[i]["Q32B"].ToString();
                    objList.Q32C = dt.Rows[i]["Q32C"].ToString();
                    objList.Q32D = dt.Rows[i]["Q32D"].ToString();
                    objList.Q32E = dt.Rows[i]["Q32E"].ToString();
                    objList.Q33A = dt.Rows[i]["Q33A"].ToString();
                    objList.Q33B = dt.Rows[i]["Q33B"].ToString();
                    objList.Q33C = dt.Rows[i]["Q33C"].ToString();
                    objList.Q33D = dt.Rows[i]["Q33D"].ToString();
                    objList.Q33E = dt.Rows[i]["Q33E"].ToString();
                    objList.Q34A = dt.Rows[i]["Q34A"].ToString();
                    objList.Q34B = dt.Rows[i]["Q34B"].ToString();
                    objList.Q34C = dt.Rows[i]["Q34C"].ToString();
                    objList.Q34D = dt.Rows[i]["Q34D"].ToString();
                    objList.Q34E = dt.Rows[i]["Q34E"].ToString();
                    objList.Q35A = dt.Rows[i]["Q35A"].ToString();
                    objList.Q35B = dt.Rows[i]["Q35B"].ToString();
                    objList.Q35C = dt.Rows[i]["Q35C"].ToString();
                    objList.Q35D = dt.Rows[i]["Q35D"].ToString();
                    objList.Q35E = dt.Rows[i]["Q35E"].ToString();
                    objList.Q36A = dt.Rows[i]["Q36A"].ToString();
                    objList.Q36B = dt.Rows[i]["Q36B"].ToString();
                    objList.Q36C = dt.Rows[i]["Q36C"].ToString();
                    objList.Q36D = dt.Rows[i]["Q36D"].ToString();
                    objList.Q36E = dt.Rows[i]["Q36E"].ToString();
                    objList.Q37A = dt.Rows[i]["Q37A"].ToString();
                    objList.Q37B = dt.Rows[i]["Q37B"].ToString();
                    objList.Q37C = dt.Rows[i]["Q37C"].ToString();
                    objList.Q37D = dt.Rows[i]["Q37D"].ToString();
                    objList.Q37E = dt.Rows[i]["Q37E"].ToString();
                    objList.Q38A = dt.Rows[i]["Q38A"].ToString();
                    objList.Q38B = dt.Rows[i]["Q38B"].ToString();
                    objList.Q38C = dt.Rows[i]["Q38C"].ToString();
                    objList.Q38D = dt.Rows[i]["Q38D"].ToString();
                    objList.Q38E = dt.Rows[i]["Q38E"].ToString();
                    Details.Add(objList);
                }
                sqlcon.Close();
            }
            catch (Exception)
            {

            }
            // Returns all groups built before any exception, so a failure part-way through yields
            // a shorter list rather than an error.
            return Details;
        }
        #endregion

        #region API Get_Safety_Culture_Survey_Feedack_Details_By_Emp
        /// <summary>
        /// Lists every row of userdetails_feedback with no filter, numbered from 1, including each
        /// employee's AdminPriority and Status.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Safety_Culture_Survey_Feedack_Details_By_Emp")]
        [ActionName("CurrentMonth")]
        public List<FeedbackModel> Get_Safety_Culture_Survey_Feedack_Details_By_Emp()
        {
            List<FeedbackModel> Details = new List<FeedbackModel>();
            MySql.Data.MySqlClient.MySqlConnection sqlcon = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=hospital_survey"));

            try
            {
                sqlcon.Open();
                DataTable dt = new DataTable();

                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hospital_survey.userdetails_feedback", sqlcon);
                MySql.Data.MySqlClient.MySqlDataAdapter da = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds, "UserDetails_Safety_Culture_Survey");
                dt = ds.Tables[0];
                // The connection is closed as soon as Fill has copied the rows, because the loop
                // below works only on the in-memory table.
                sqlcon.Close();
                // The query has no ORDER BY, so SNo reflects the order in which the server
                // returned the rows.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FeedbackModel objList = new FeedbackModel();

                    objList.SNo = i + 1;
                    objList.EmpNo = dt.Rows[i]["empno"].ToString();
                    objList.Empname = dt.Rows[i]["empname"].ToString();
                    objList.Department = dt.Rows[i]["Department"].ToString();
                    objList.Designation = dt.Rows[i]["Designation"].ToString();
                    objList.AdminPriority = dt.Rows[i]["AdminPriority"].ToString();
                    objList.Status = dt.Rows[i]["Status"].ToString();
                    sqlcon.Close();
                    Details.Add(objList);
                }
                sqlcon.Close();
            }
            catch (Exception)
            {

            }
            // Any exception leaves the list with the entries added before it, possibly an empty
            // list.
            return Details;
        }
        #endregion

        #region API Get_Safety_Culture_Survey_Feedack_Sugessions
        /// <summary>
        /// Returns each stored suggestion with its department, sorted by Department, as numbered
        /// FeedbackModel entries.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Safety_Culture_Survey_Feedack_Sugessions")]
        [ActionName("CurrentMonth")]
        public List<FeedbackModel> Get_Safety_Culture_Survey_Feedack_Sugessions()
        {
            List<FeedbackModel> Details = new List<FeedbackModel>();
            MySql.Data.MySqlClient.MySqlConnection sqlcon = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=hospital_survey"));

            try
            {
                sqlcon.Open();
                DataTable dt = new DataTable();
                // Every feedback row is returned, including those with an empty or NULL
                // suggestion; rows written by Insert_Feedback_Details carry '-' as Department, so
                // they sort together.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("Select Suggestions,Department from hospital_survey.feedback_details order by Department", sqlcon);
                MySql.Data.MySqlClient.MySqlDataAdapter da = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                da.Fill(ds, "feedback_details");
                dt = ds.Tables[0];
                sqlcon.Close();
                // Because the rows arrive sorted by Department, consecutive SNo values run through
                // one department before moving to the next.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FeedbackModel objList = new FeedbackModel();

                    objList.SNo = i + 1;
                    objList.Department = dt.Rows[i]["Department"].ToString();
                    // A NULL suggestion becomes an empty string in the model.
                    objList.Suggestions = dt.Rows[i]["Suggestions"].ToString();
                    sqlcon.Close();
                    Details.Add(objList);
                }
                sqlcon.Close();
            }
            catch (Exception)
            {

            }
            // On an exception, the caller receives only the suggestions added before it.
            return Details;
        }
        #endregion

        #endregion

    }
}
