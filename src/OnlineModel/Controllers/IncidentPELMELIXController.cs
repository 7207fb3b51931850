/*
 * Serves the HTTP endpoints of an incident-reporting workflow stored in MySQL: lookup lists for
 * the entry forms, login and user administration against the shared helpdesk user table, and each
 * stage of an incident record's life. An incident is inserted by a stored procedure, approved
 * (Status 1), assigned to one or more departments (Status 2), answered by those departments with
 * actions and root-cause text (Status 3, then 4 once no department is still pending), and finally
 * closed (5), rejected (6) or reopened (0) at the quality stage. Per-department progress lives in
 * incident_assigned_to_department_details, one row per assigned department with Status 0 for
 * pending and 1 for completed, and the list and count endpoints read it back. No state is shared
 * between requests: each action builds its own connection and reports back through ReturnStatus
 * and ReturnMessage on the model it echoes, or through the list it returns.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;
using System.Security;



namespace OnlineModel
{
    /// <summary>
    /// Declares no fields and keeps nothing between calls. IncidentModel carries both the request
    /// fields and the results, so a caller fills a few properties, posts the model, and reads
    /// ReturnStatus, ReturnMessage or the returned list. Most catch blocks here discard the
    /// exception, so on failure a caller usually gets the model as it was sent or a list cut short,
    /// not an HTTP error.
    /// </summary>
    public class IncidentPELMELIXController : ApiController
    {

        /// <summary>
        /// Returns one entry per distinct Department found in the user table, numbered from 1 in
        /// SNo in the order MySQL returns the groups. The q argument is never read. If the query
        /// fails, the exception is caught and ignored, and the list comes back empty.
        /// </summary>
        [HttpGet]
        [Route("api/IncidentPELMELIX/Getdepartment")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Getdepartment(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            // Points at the helpdesk_it database, which holds the user table that LoginCheck and
            // the access-toggle methods below also use.
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                MySqlCommand comgetdate = new MySqlCommand("Select Department from helpdesk_it.userdetails_complaint_valralin group by Department", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                // The DataSet is new, so the table that Fill creates is the only one and Tables[0]
                // refers to it.
                dgetdate.Fill(ds, "Department");
                dt = ds.Tables[0];
                
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    // SNo counts from 1, so the first department gets 1 and the fifth gets 5.
                    sofa.SNo = i+1;
                    sofa.Department = dt.Rows[i]["Department"].ToString();
                    item.Add(sofa);
                }
                    con.Close();
                
            }
            catch (Exception e)
            {
            }
            return item;
        }

        /// <summary>
        /// Authenticates by counting user rows that match both Username and Password and also have
        /// Incident='1' and Blocked='0'. Only a count of exactly 1 succeeds. Then ReturnStatus
        /// becomes 1 and the employee's name, department and Incident_Priority are copied onto the
        /// same model. Any other count, including 0 or a duplicate account giving 2, sets
        /// ReturnStatus 0 and "Invalid Login". The AdminPriority copied here is the value
        /// GetincidentDetails branches on.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/LoginCheck")]
        [ActionName("CurrentMonth")]
        public IncidentModel LoginCheck(IncidentModel job)
        {
            MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            // User_Lock sets Blocked to '1' and Incident_Access_Denied sets Incident to '0'.
            // Either one makes this count 0, so the user can no longer log in.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint_valralin where Username=@UserName and Password=@Password and Incident='1' and Blocked='0'", sqlcon);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = System.Data.CommandType.Text;
            // The count query runs before the try block, so a failure to connect or execute here
            // goes straight to the caller instead of being caught.
            sqlcon.Open();
            object result = cmd.ExecuteScalar();
            // COUNT(*) always returns one row, so null is only a guard. It is turned into 0 so
            // that the parse below gives a number.
            if (result == null) result = 0;
            sqlcon.Close();
            try
            {
                int value = Convert.ToInt32(result.ToString());
                if (value == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This second lookup matches on username only. The Incident and Blocked
                    // conditions were already met by the count above. If several rows share the
                    // username, the last row read sets the fields.
                    cmd = new MySqlCommand("Select * from userdetails_complaint_valralin where username=@UserName", sqlcon);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    sqlcon.Open();
                    MySqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["Department"].ToString();
                        // GetincidentDetails returns rows only when this value is "0" or "2". For
                        // any other priority it returns an empty list.
                        job.AdminPriority = dr["Incident_Priority"].ToString();
                    }
                    sqlcon.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (System.Data.SqlClient.SqlException)
            {
            }
            return job;
        }

        /// <summary>
        /// Looks up the employee name by employee number, which is passed in the UserName field,
        /// among users with incident access. If no row matches, EmpName keeps whatever value the
        /// caller sent. If several match, the last row read wins. A MySQL failure is not an
        /// SqlException, so this catch does not handle it.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/GetUserNameDetails")]
        [ActionName("CurrentMonth")]
        public IncidentModel GetUserNameDetails(IncidentModel job)
        {
            MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                sqlcon.Open();
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint_valralin where empno=@UserName and Incident='1'", sqlcon);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                sqlcon.Close();
            }
            catch (System.Data.SqlClient.SqlException)
            {
            }
            return job;
        }



        /// <summary>
        /// Lists the non-blocked person-involved types in id order, filling only the personinvolved
        /// property. SNo is left unset. Any failure returns what was collected so far, usually an
        /// empty list.
        /// </summary>
        [HttpGet]
        [Route("api/IncidentPELMELIX/personinvolved")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> personinvolved(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                MySqlCommand comgetdate = new MySqlCommand("Select type from personinvolved where Blocked=0 Order By id", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "type");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    sofa.personinvolved = dt.Rows[i]["type"].ToString();
                    item.Add(sofa);
                }
                con.Close();

            }
            catch (Exception e)
            {
            }
            return item;
        }

        /// <summary>
        /// Lists the non-blocked incident types in id order, one entry per row, in the typeincident
        /// property. The q argument is not read.
        /// </summary>
        [HttpGet]
        [Route("api/IncidentPELMELIX/typeincident")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> typeincident(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                MySqlCommand comgetdate = new MySqlCommand("Select incidenttype from incidenttype where Blocked=0 Order By id", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "incidenttype");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    sofa.typeincident = dt.Rows[i]["incidenttype"].ToString();
                    item.Add(sofa);
                }
                con.Close();

            }
            catch (Exception e)
            {
            }
            return item;
        }

        /// <summary>
        /// Lists the non-blocked incident categories in id order, in the Categoryofincident
        /// property. It has the same fill-and-copy shape as the other lookup lists, and failures
        /// are ignored.
        /// </summary>
        [HttpGet]
        [Route("api/IncidentPELMELIX/Categoryofincident")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Categoryofincident(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                MySqlCommand comgetdate = new MySqlCommand("Select Categoryofincident from Incidentcategory where Blocked=0 Order By id", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "Categoryofincident");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    sofa.Categoryofincident = dt.Rows[i]["Categoryofincident"].ToString();
                    item.Add(sofa);
                }
                con.Close();

            }
            catch (Exception e)
            {
            }
            return item;
        }

        /// <summary>
        /// Lists the non-blocked general categories in id order. This is the only lookup list in
        /// this group mapped to POST, and it also ignores its argument.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/GeneralCategory")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> GeneralCategory(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                MySqlCommand comgetdate = new MySqlCommand("Select generalcategory from generalcategory where Blocked=0 Order By id", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "generalcategory");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    sofa.generalcategory = dt.Rows[i]["generalcategory"].ToString();
                    item.Add(sofa);
                }
                con.Close();

            }
            catch (Exception e)
            {
            }
            return item;
        }

        /// <summary>
        /// Lists the non-blocked locations from Location_Master in id order. Get_Location_Details
        /// below reads the same table filtered by floor, but without this Blocked filter.
        /// </summary>
        [HttpGet]
        [Route("api/IncidentPELMELIX/Location")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Location(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                MySqlCommand comgetdate = new MySqlCommand("Select Location from Location_Master where Blocked=0 Order By id", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "Location");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    sofa.Location = dt.Rows[i]["Location"].ToString();
                    item.Add(sofa);
                }
                con.Close();

            }
            catch (Exception e)
            {
            }
            return item;
        }


        /// <summary>
        /// Builds the incident list for the dashboard and picks the view from AdminPriority. "0"
        /// gives a department user's list, "2" gives every incident submitted in a date range
        /// together with its RCA answers and action rows, and any other value returns an empty
        /// list. For each incident, several extra count and status queries run on the shared
        /// connection, each between its own Open and Close. The number of round trips therefore
        /// grows with the number of incidents. Exceptions are rethrown, so one bad date value fails
        /// the whole request.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/GetincidentDetails")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> GetincidentDetails(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                DataTable dtdept = new DataTable();
                if (q.AdminPriority == "0")
                {
                    // Selects incidents raised by the caller's Department, plus incidents assigned
                    // to any department that EmpNo is mapped to in incident_assing_department,
                    // newest id first. For example, a user in ICU who is mapped to Pharmacy sees
                    // incidents raised by ICU and also those assigned to Pharmacy.
                    MySqlCommand cmdgetdate = new MySqlCommand("SELECT * FROM incident_pelmelix.incident_details where (Incident_Raised_Department=@Department) or id in (SELECT Incident_ID FROM incident_pelmelix.incident_assigned_to_department_details where Department in (Select Department from incident_assing_department where EmpNo=@EmpNo)) order by id desc", con);
                    cmdgetdate.Parameters.AddWithValue("@Department", q.Department);
                    cmdgetdate.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                    MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                    DataSet dsrecordset = new DataSet();
                    getdate.Fill(dsrecordset, "IncidentDetails");
                    dt = dsrecordset.Tables[0];
                    // Closed right after the fill because each per-incident query below opens and
                    // closes the same connection around itself.
                    con.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        IncidentModel item2 = new IncidentModel();
                        List<SubjectModel> IList = new List<SubjectModel>();
                        item2.Sno = i + 1;
                        item2.id = dt.Rows[i]["id"].ToString();
                        // Gives 1 when the caller's own Department has an assignment row for this
                        // incident, otherwise 0. With no matching row the inner MAX is NULL, and
                        // id = NULL matches nothing, so the count is 0.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) FROM incident_details where id = (Select max(Incident_ID) from incident_assigned_to_department_details where Incident_ID = @Incident_ID and Department = @Department)", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.Parameters.AddWithValue("@Department", q.Department);
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object result = cmdgetdate.ExecuteScalar();
                        if (result == null) result = 0;
                        con.Close();
                        item2.Incident_Assinged_Department_Count = Convert.ToInt32(result.ToString());
                        // The total number of assignment rows, which is the number of departments
                        // the incident was assigned to.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @Incident_ID", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object resultCount = cmdgetdate.ExecuteScalar();
                        if (resultCount == null) resultCount = 0;
                        con.Close();
                        item2.Incident_Assinged_Department_Total_Count = Convert.ToInt32(resultCount.ToString());
                        // Assigned_Department holds a comma-separated list. Split with a count of
                        // 5 returns at most five parts, so "A,B,C,D,E,F" becomes A, B, C, D and
                        // "E,F", and that last part matches no Department row in the lookup below.
                        char[] myArray = new char[] { ',' };
                        int numberOfWordsReturned = 5;
                        string[] stringList = dt.Rows[i]["Assigned_Department"].ToString().Split(myArray, numberOfWordsReturned);
                        for (int num = 0; num < stringList.Length; num++)
                        {
                            SubjectModel item1 = new SubjectModel();
                            // For each listed department, reads its assignment row and builds a
                            // label: "Completed" for Status 1, "Pending" for Status 0. A listed
                            // name with no assignment row adds nothing to SubjectItemList.
                            cmdgetdate = new MySqlCommand("SELECT Department,Status FROM incident_assigned_to_department_details where Incident_ID = @Incident_ID and Department=@Department", con);
                            cmdgetdate.Parameters.AddWithValue("@Incident_ID", item2.id);
                            cmdgetdate.Parameters.AddWithValue("@Department", stringList[num]);
                            con.Open();
                            MySqlDataReader dr2 = cmdgetdate.ExecuteReader();
                            while (dr2.Read())
                            {
                                if (dr2["Status"].ToString() == "1")
                                    item1.Incident_Assinged_Department_Filled__Status = dr2["Department"].ToString() + " - Completed";
                                else if (dr2["Status"].ToString() == "0")
                                    item1.Incident_Assinged_Department_Filled__Status = dr2["Department"].ToString() + " - Pending";
                                IList.Add(item1);
                            }
                            con.Close();
                        }
                        // Counts this incident's assignment rows that belong to departments EmpNo
                        // is mapped to. A value above 0 tells the client that this user's
                        // department still takes part in the incident.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @Incident_ID and ( Department in (SELECT Department FROM incident_pelmelix.incident_assing_department where EmpNo=@EmpNo))   ", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object resultDeptCount = cmdgetdate.ExecuteScalar();
                        if (resultDeptCount == null) resultDeptCount = 0;
                        con.Close();
                        item2.Is_Assinged_Department_Count = Convert.ToInt32(resultDeptCount.ToString());
                        // Counts the pending (Status 0) assignment rows. A result of 0 means every
                        // assigned department has submitted its response.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) from incident_assigned_to_department_details where Status=0 and Incident_ID=@Incident_ID", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object resultDeptFilledCount = cmdgetdate.ExecuteScalar();
                        if (resultDeptFilledCount == null) resultDeptFilledCount = 0;
                        con.Close();
                        item2.Incident_Assinged_Department_Filled_Count = Convert.ToInt32(resultDeptFilledCount.ToString());
                        // Counts the corrective and preventive action rows stored for the
                        // incident, kept apart from the assignment count above.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) FROM incident_details_assigned_department where Incident_ID = @Incident_ID", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object resultDept = cmdgetdate.ExecuteScalar();
                        if (resultDept == null) resultDept = 0;
                        con.Close();
                        item2.Incident_Assinged_Dept_Total_Count = Convert.ToInt32(resultDept.ToString());
                        // Reads the caller's own department status for this incident. The field
                        // stays null when there is no row and is "0" or "1" when there is one.
                        cmdgetdate = new MySqlCommand("Select Status from incident_assigned_to_department_details where Department=@Department and  Incident_ID = @Incident_ID", con);
                        cmdgetdate.Parameters.AddWithValue("@Department", q.Department);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        con.Open();
                        MySqlDataReader dr = cmdgetdate.ExecuteReader();
                        while (dr.Read())
                        {
                            item2.Incident_Assinged_Department_Filled__Status = dr["Status"].ToString();
                        }
                        con.Close();
                        // DateTime.Parse throws on an empty or unparsable value, and the catch at
                        // the end rethrows it. The date is shown as day/month/year, then a space,
                        // then the Incident_Time text as stored.
                        DateTime dtof = DateTime.Parse(dt.Rows[i]["Date_of_Incident"].ToString());
                        item2.Date_of_Incident = dtof.ToString("dd/MM/yyyy") + " " + dt.Rows[i]["Incident_Time"].ToString();
                        DateTime dtrof = DateTime.Parse(dt.Rows[i]["Form1_Submitted_Time"].ToString());
                        // Date_of_Reporting comes from the Form1 submission timestamp. "hh" is the
                        // 12-hour clock with no AM/PM marker, so a 14:05 submission shows as
                        // 02:05, followed by the Time_of_Reporting text.
                        item2.Date_of_Reporting = dtrof.ToString("dd/MM/yyyy hh:mm") + " " + dt.Rows[i]["Time_of_Reporting"].ToString();
                        item2.Location = dt.Rows[i]["Location"].ToString();
                        item2.Floor = dt.Rows[i]["Floor"].ToString();
                        item2.Area = dt.Rows[i]["Area"].ToString();
                        item2.Person_Involved = (dt.Rows[i]["Person_Involved"].ToString());
                        item2.Person_Involved_Name = (dt.Rows[i]["Person_Involved_Name"].ToString());
                        item2.Person_Involved_Details = dt.Rows[i]["Person_Involved_Details"].ToString();
                        item2.Description_of_the_Incident = dt.Rows[i]["Description_of_the_Incident"].ToString();
                        item2.Immediate_Action = dt.Rows[i]["Immediate_Action"].ToString();
                        item2.Assigned_Department = dt.Rows[i]["Assigned_Department"].ToString();
                        item2.Form1_Submitted_By = dt.Rows[i]["Form1_Submitted_By"].ToString();
                        item2.Status = dt.Rows[i]["Status"].ToString();
                        item2.Incident_Status = dt.Rows[i]["Incident_Status"].ToString();
                        item2.Incident_Raised_Department = dt.Rows[i]["Incident_Raised_Department"].ToString();
                        // IList is created fresh for each incident, so SubjectItemList holds only
                        // this incident's department labels.
                        item2.SubjectItemList = IList;
                        item.Add(item2);
                    }
                }
                else if (q.AdminPriority == "2")
                {
                    // Reads every incident whose submission date falls between FromDate and
                    // ToDate, both days included because DATE() drops the time. The five RCA
                    // answers come from rca_details as Why1 to Why5 through correlated subqueries.
                    // IFNULL turns a missing RCA row into an empty string instead of DBNull.
                    MySqlCommand cmdgetdate = new MySqlCommand("select *, ifnull((select a.RCA_01 from rca_details a where a.incident_ID = b.id group by a.incident_ID), '') as 'Why1', ifnull((select a.RCA_02 from rca_details a where a.incident_ID = b.id group by a.incident_ID),'') as 'Why2',ifnull((select a.RCA_03 from rca_details a where a.incident_ID = b.id group by a.incident_ID),'') as 'Why3', ifnull((select a.RCA_04 from rca_details a where a.incident_ID = b.id group by a.incident_ID),'') as 'Why4', ifnull((select a.RCA_05 from rca_details a where a.incident_ID = b.id group by a.incident_ID),'') as 'Why5'  from incident_details b where Date(Form1_Submitted_Time) between @FromDate and @ToDate order by id desc", con);
                    cmdgetdate.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmdgetdate.Parameters.AddWithValue("@ToDate", q.ToDate);
                    MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                    DataSet dsrecordset = new DataSet();
                    getdate.Fill(dsrecordset, "IncidentDetails");
                    dt = dsrecordset.Tables[0];
                    con.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        IncidentModel item2 = new IncidentModel();
                        List<SubjectModel> IList = new List<SubjectModel>();
                        item2.Sno = i + 1;
                        item2.id = dt.Rows[i]["id"].ToString();
                        item2.RCA_01 = dt.Rows[i]["Why1"].ToString();
                        item2.RCA_02 = dt.Rows[i]["Why2"].ToString();
                        item2.RCA_03 = dt.Rows[i]["Why3"].ToString();
                        item2.RCA_04 = dt.Rows[i]["Why4"].ToString();
                        item2.RCA_05 = dt.Rows[i]["Why5"].ToString();

                        // Loads every action row for the incident into SubjectItemList, one
                        // SubjectModel per row. Here the dates are passed through as stored, not
                        // reformatted as in the per-id methods.
                        cmdgetdate = new MySqlCommand("SELECT * from incident_details_assigned_department where Incident_ID = @Incident_ID", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", item2.id);
                        con.Open();
                        MySqlDataAdapter getdate1 = new MySqlDataAdapter(cmdgetdate);
                        DataSet dsrecordset1 = new DataSet();
                        getdate1.Fill(dsrecordset1, "Location");
                        dtdept = dsrecordset1.Tables[0];
                        for (int x = 0; x < dtdept.Rows.Count; x++)
                        {
                            SubjectModel item1 = new SubjectModel();

                            item1.Action_Taken_Corrective_Action = (dtdept.Rows[x]["Action_Taken_Corrective_Action"].ToString());
                            item1.Responsibility_Corrective_Action = (dtdept.Rows[x]["Responsibility_Corrective_Action"].ToString());
                            item1.Target_Date_Corrective_Action = (dtdept.Rows[x]["Target_Date_Corrective_Action"].ToString());
                            item1.Completion_Date_Corrective_Action = (dtdept.Rows[x]["Completion_Date_Corrective_Action"].ToString());

                            item1.Action_Taken_Preventive_Action = (dtdept.Rows[x]["Action_Taken_Preventive_Action"].ToString());
                            item1.Responsibility_Preventive_Action = (dtdept.Rows[x]["Responsibility_Preventive_Action"].ToString());
                            item1.Target_Date_Preventive_Action = (dtdept.Rows[x]["Target_Date_Preventive_Action"].ToString());
                            item1.Completion_Date_Preventive_Action = (dtdept.Rows[x]["Completion_Date_Preventive_Action"].ToString());
                            item1.Form2_Submitted_By = (dtdept.Rows[x]["Form2_Submitted_By"].ToString());
                            IList.Add(item1);
                        }
                        con.Close();

                        // Gives 1 when the caller's Department has an assignment row for this
                        // incident and 0 when it has none.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) FROM incident_details where id = (Select Incident_ID from incident_assigned_to_department_details where Incident_ID = @Incident_ID and Department = @Department)", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.Parameters.AddWithValue("@Department", q.Department);
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object result = cmdgetdate.ExecuteScalar();
                        if (result == null) result = 0;
                        con.Close();
                        item2.Incident_Assinged_Department_Count = Convert.ToInt32(result.ToString());
                        // The total number of departments assigned to the incident, the same
                        // figure as in the "0" branch.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @Incident_ID", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object resultCount = cmdgetdate.ExecuteScalar();
                        if (resultCount == null) resultCount = 0;
                        con.Close();
                        item2.Incident_Assinged_Department_Total_Count = Convert.ToInt32(resultCount.ToString());
                        // The number of action rows stored for the incident. Comparing it with the
                        // assignment total shows how many departments have not yet filed actions.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) FROM incident_details_assigned_department where Incident_ID = @Incident_ID", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object resultDept = cmdgetdate.ExecuteScalar();
                        if (resultDept == null) resultDept = 0;
                        con.Close();
                        item2.Incident_Assinged_Dept_Total_Count = Convert.ToInt32(resultDept.ToString());
                        char[] myArray = new char[] { ',' };
                        int numberOfWordsReturned = 6;
                        string[] stringList = dt.Rows[i]["Assigned_Department"].ToString().Split(myArray, numberOfWordsReturned);

                        // Builds one comma-joined status string for all assigned departments. Rows
                        // (ICU,1) and (OT,0) give "ICU-Completed,OT-Pending". With no rows,
                        // GROUP_CONCAT returns NULL, and DBNull's ToString gives an empty string.
                        cmdgetdate = new MySqlCommand("Select Group_Concat(Result1) as 'Result' from (SELECT CASE When Status = '1' then Concat(Department, '-', 'Completed') When Status = '0' then Concat(Department, '-', 'Pending') End as 'Result1' FROM incident_assigned_to_department_details where Incident_ID = @Incident_ID) t ", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", item2.id);
                        con.Open();
                        MySqlDataReader dr3 = cmdgetdate.ExecuteReader();
                        while (dr3.Read())
                        {
                            item2.Incident_Assinged_Department_Filled__Status = dr3["Result"].ToString();
                        }
                        con.Close();




                        // Checks the caller's Department directly, unlike the "0" branch, which
                        // goes through the EmpNo mapping table.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @Incident_ID and Department=@Department", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.Parameters.AddWithValue("@Department", q.Department);
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object resultDeptCount = cmdgetdate.ExecuteScalar();
                        if (resultDeptCount == null) resultDeptCount = 0;
                        con.Close();
                        item2.Is_Assinged_Department_Count = Convert.ToInt32(resultDeptCount.ToString());
                        // Pending assignment rows. 0 means every department has answered, which
                        // matches the point where Update_Status_Form2 moves the incident to Status
                        // 4.
                        cmdgetdate = new MySqlCommand("SELECT Count(*) from incident_assigned_to_department_details where Status=0 and Incident_ID=@Incident_ID", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", dt.Rows[i]["id"].ToString());
                        cmdgetdate.CommandType = System.Data.CommandType.Text;
                        con.Open();
                        object resultDeptFilledCount = cmdgetdate.ExecuteScalar();
                        if (resultDeptFilledCount == null) resultDeptFilledCount = 0;
                        con.Close();
                        item2.Incident_Assinged_Department_Filled_Count = Convert.ToInt32(resultDeptFilledCount.ToString());




                        // Sets the same combined status string again from the same query, so the
                        // value a caller receives is this second read.
                        cmdgetdate = new MySqlCommand("Select Group_Concat(Result1) as 'Result' from (SELECT CASE When Status = '1' then Concat(Department, '-', 'Completed') When Status = '0' then Concat(Department, '-', 'Pending') End as 'Result1' FROM incident_assigned_to_department_details where Incident_ID = @Incident_ID) t ", con);
                        cmdgetdate.Parameters.AddWithValue("@Incident_ID", item2.id);
                        con.Open();
                        MySqlDataReader dr = cmdgetdate.ExecuteReader();
                        while (dr.Read())
                        {
                            item2.Incident_Assinged_Department_Filled__Status = dr["Result"].ToString();
                        }
                        con.Close();

                        DateTime dtof = DateTime.Parse(dt.Rows[i]["Date_of_Incident"].ToString());
                        item2.Date_of_Incident = dtof.ToString("dd/MM/yyyy") + " " + dt.Rows[i]["Incident_Time"].ToString();
                        DateTime dtrof = DateTime.Parse(dt.Rows[i]["Form1_Submitted_Time"].ToString());
                        item2.Date_of_Reporting = dtrof.ToString("dd/MM/yyyy hh:mm") + " " + dt.Rows[i]["Time_of_Reporting"].ToString();
                        item2.Location = dt.Rows[i]["Location"].ToString();
                        item2.Floor = dt.Rows[i]["Floor"].ToString();
                        item2.Area = dt.Rows[i]["Area"].ToString();
                        item2.Person_Involved = (dt.Rows[i]["Person_Involved"].ToString());
                        item2.Person_Involved_Name = (dt.Rows[i]["Person_Involved_Name"].ToString());
                        item2.Person_Involved_Details = dt.Rows[i]["Person_Involved_Details"].ToString();
                        item2.Description_of_the_Incident = dt.Rows[i]["Description_of_the_Incident"].ToString();
                        item2.Immediate_Action = dt.Rows[i]["Immediate_Action"].ToString();
                        item2.Assigned_Department = dt.Rows[i]["Assigned_Department"].ToString();
                        // This branch also exposes the classification, Form2, Form3 and routing
                        // columns, which the "0" branch leaves unset.
                        item2.Types_of_Incidents = dt.Rows[i]["Types_of_Incidents"].ToString();
                        item2.Category_of_the_Incidents = dt.Rows[i]["Category_of_the_Incidents"].ToString();
                        item2.Form1_Submitted_By = dt.Rows[i]["Form1_Submitted_By"].ToString();
                        item2.Form1_Submitted_Time = dt.Rows[i]["Form1_Submitted_Time"].ToString();

                        
                        // General_Categories, Corrective_Action and Preventive_Action are copied
                        // as stored text, with no parsing.
                        item2.General_Categories = dt.Rows[i]["General_Categories"].ToString();
                        item2.Corrective_Action = dt.Rows[i]["Corrective_Action"].ToString();
                        item2.Preventive_Action = dt.Rows[i]["Preventive_Action"].ToString();
                        item2.Form2_Submitted_By = dt.Rows[i]["Form2_Submitted_By"].ToString();
                        item2.Form2_Submitted_Time = dt.Rows[i]["Form2_Submitted_Time"].ToString();
                        item2.Comments = dt.Rows[i]["Comments"].ToString();
                        item2.Priority = dt.Rows[i]["Priority"].ToString();
                        item2.Remarks = dt.Rows[i]["Remarks"].ToString();
                        item2.Final_Status = dt.Rows[i]["Final_Status"].ToString();
                        item2.Final_Category = dt.Rows[i]["Final_Category"].ToString();
                        item2.Form3_Submitted_By = dt.Rows[i]["Form3_Submitted_By"].ToString();
                        item2.MailID = dt.Rows[i]["MailID"].ToString();
                        // The SubDept column written by Incident_Assigned_to_SomeOne_Department is
                        // exposed as SubDepartment, which is the property
                        // Get_Mail_List_for_Incident splits.
                        item2.SubDepartment = dt.Rows[i]["SubDept"].ToString();
                        item2.Status = dt.Rows[i]["Status"].ToString();
                        item2.Incident_Status = dt.Rows[i]["Incident_Status"].ToString();
                        item2.Incident_Raised_Department = dt.Rows[i]["Incident_Raised_Department"].ToString();
                        item2.SubjectItemList = IList;
                        item.Add(item2);
                    }
                }
                con.Close();
            }
            catch (Exception e)
            {
                throw;
            }
            return item;

        }

        /// <summary>
        /// Creates an incident through the Insert_Incident_Details stored procedure, with the
        /// parameters bound by name, then emails a fixed quality-team recipient. ReturnStatus is 0
        /// until the insert finishes and 1 after it. The catch uses this to tell an unsaved
        /// incident apart from a saved one whose mail failed.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/Insert_Incident_Details")]
        [ActionName("CurrentMonth")]
        public IncidentModel Insert_Incident_Details(IncidentModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
                q.ReturnStatus = 0;
                // CommandType.StoredProcedure makes the text a procedure name. Each MySqlParameter
                // name must match a parameter the procedure declares.
                MySqlCommand cmdgetdate = new MySqlCommand("Insert_Incident_Details", con);
                cmdgetdate.CommandType = CommandType.StoredProcedure;
                cmdgetdate.Parameters.Add(new MySqlParameter("Date_of_Incident", q.Date_of_Incident));
                cmdgetdate.Parameters.Add(new MySqlParameter("Incident_Time", q.Incident_Time));
                cmdgetdate.Parameters.Add(new MySqlParameter("Date_of_Reporting", q.Date_of_Reporting));
                cmdgetdate.Parameters.Add(new MySqlParameter("Time_of_Reporting", q.Time_of_Reporting));
                cmdgetdate.Parameters.Add(new MySqlParameter("Location", q.Location));
                cmdgetdate.Parameters.Add(new MySqlParameter("Floor", q.Floor));
                cmdgetdate.Parameters.Add(new MySqlParameter("Area", q.Area));
                cmdgetdate.Parameters.Add(new MySqlParameter("Person_Involved", q.Person_Involved));
                cmdgetdate.Parameters.Add(new MySqlParameter("Person_Involved_Details", q.Person_Involved_Details));
                cmdgetdate.Parameters.Add(new MySqlParameter("Description_of_the_Incident", q.Description_of_the_Incident));
                cmdgetdate.Parameters.Add(new MySqlParameter("Immediate_Action", q.Immediate_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Incident_Raised_Department", q.Incident_Raised_Department));
                cmdgetdate.Parameters.Add(new MySqlParameter("General_Categories", q.General_Categories));
                cmdgetdate.Parameters.Add(new MySqlParameter("Types_of_Incidents", q.Types_of_Incidents));
                cmdgetdate.Parameters.Add(new MySqlParameter("Category_of_the_Incidents", q.Category_of_the_Incidents));
                // The model's Priority goes in as Priority_Incident_Raised_Department, and
                // FilePath as Incident_Raised_File_Path. The model property names and the
                // procedure parameter names differ here.
                cmdgetdate.Parameters.Add(new MySqlParameter("Priority_Incident_Raised_Department", q.Priority));
                cmdgetdate.Parameters.Add(new MySqlParameter("Incident_Raised_File_Path", q.FilePath));
                cmdgetdate.Parameters.Add(new MySqlParameter("Form1_Submitted_By", q.Form1_Submitted_By));
                cmdgetdate.Parameters.Add(new MySqlParameter("Person_Involved_Name", q.Person_Involved_Name));
                con.Open();
                int result = cmdgetdate.ExecuteNonQuery();
                con.Close();
                // Set before the mail step, so a mail failure leaves it at 1 and the catch reports
                // the record as saved.
                q.ReturnStatus = 1;

                //Send Mail

                String Mailto = "quality@hospital.example";
                string mailFrom = "donotreply@hospital.example";
                // Both the sender and the recipient are fixed, and the HTML body only tells the
                // reader to check the portal. No incident data is included.
                System.Net.Mail.MailMessage gmail = new System.Net.Mail.MailMessage(mailFrom, Mailto);
                String MailBody = "Dear Team, <br/><br/>You have received a New Incident. Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>QualityDepartment.<br/><br/>";
                gmail.Subject = "PELMELIX - Incident Report - Intimation";
                gmail.Body = MailBody;
                gmail.IsBodyHtml = true;
                // Uses port 587 with EnableSsl, which SmtpClient applies as STARTTLS.
                // UseDefaultCredentials is false, so the explicit NetworkCredential is what gets
                // sent.
                System.Net.Mail.SmtpClient mailObj = CommonClass.getsmtpclient("smtp.office365.com", 587);
                System.Net.NetworkCredential NetworkCred = new System.Net.NetworkCredential("donotreply@hospital.example", "<SMTP_PASSWORD>");
                mailObj.EnableSsl = true;
                mailObj.UseDefaultCredentials = false;
                mailObj.Credentials = NetworkCred;
                mailObj.Send(gmail);
            }

            catch (Exception e)
            {
                // If the insert succeeds and Send throws, the message is "Incident saved,
                // notification mail not sent" and ReturnStatus stays 1. If the insert itself
                // throws, the message is "Incident not saved" and ReturnStatus is 0.
                q.ReturnMessage = q.ReturnStatus == 1 ? "Incident saved, notification mail not sent" : "Incident not saved";
            }
            return q;
        }

        /// <summary>
        /// Overwrites the password for the given username, but only among users with incident
        /// access. ReturnStatus 1 and the success message are set as soon as the UPDATE runs, even
        /// when it matched no row because the username is unknown or Incident is not '1'. On an
        /// exception, both fields keep the values the caller sent.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public IncidentModel ChangePasswordDetails(IncidentModel lic)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint_valralin set Password=@NewPassword where username=@UserName and Incident='1'", sqlcon);
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                // The affected-row count in result is not checked, so 0 updated rows still reports
                // success.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return lic;

        }

        /// <summary>
        /// Sets Blocked to '1' for the username, after which LoginCheck rejects that user. In this
        /// code Blocked is set to '0' only when Inser_User_Incident creates a user.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/User_Lock")]
        [ActionName("CurrentMonth")]
        public IncidentModel User_Lock(IncidentModel lic)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint_valralin set Blocked='1' where username=@UserName", sqlcon);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return lic;

        }

        /// <summary>
        /// Marks the incident approved: Status 1, the approver's name, and a timestamp taken from
        /// the database server's clock, not the web server's. ReturnStatus 1 is set even if no
        /// incident has that id.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/Update_HOD_Approve_Status")]
        [ActionName("CurrentMonth")]
        public IncidentModel Update_HOD_Approve_Status(IncidentModel lic)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='1',Form1_HOD_Submitted_By=@Form1_HOD_Submitted_By,Form1_HOD_Submitted_Time=(SELECT CURRENT_TIMESTAMP) where id=@id", sqlcon);
                cmd.Parameters.AddWithValue("@Form1_HOD_Submitted_By", lic.Form1_HOD_Submitted_By);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return lic;

        }

        /// <summary>
        /// Returns the incident with the given id as a one-element list, or an empty list if no row
        /// matches. The date and time are kept in separate fields, unlike the combined strings
        /// GetincidentDetails builds. Parse failures are rethrown to the caller.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_incident_Details_ID_Based")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_incident_Details_ID_Based(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // id is the primary key of incident_details, so this loop runs at most once in
                // practice.
                MySqlCommand cmdgetdate = new MySqlCommand("Select * from incident_details where id=@id", con);
                cmdgetdate.Parameters.AddWithValue("@id", q.id);
                MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                DataSet dsrecordset = new DataSet();
                getdate.Fill(dsrecordset, "IncidentDetails");
                dt = dsrecordset.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel item2 = new IncidentModel();
                    item2.Sno = i + 1;
                    item2.id = dt.Rows[i]["id"].ToString();
                    DateTime dtof = DateTime.Parse(dt.Rows[i]["Date_of_Incident"].ToString());
                    // Only the day/month/year part is kept here, and Incident_Time is returned on
                    // its own.
                    item2.Date_of_Incident = dtof.ToString("dd/MM/yyyy");
                    item2.Incident_Time = dt.Rows[i]["Incident_Time"].ToString();
                    DateTime dtrof = DateTime.Parse(dt.Rows[i]["Form1_Submitted_Time"].ToString());
                    // Date_of_Reporting is taken from Form1_Submitted_Time, shown in
                    // day/month/year and 12-hour format.
                    item2.Date_of_Reporting = dtrof.ToString("dd/MM/yyyy hh:mm");
                    item2.Time_of_Reporting = dt.Rows[i]["Time_of_Reporting"].ToString();
                    item2.Location = dt.Rows[i]["Location"].ToString();
                    item2.Floor = dt.Rows[i]["Floor"].ToString();
                    item2.Area = dt.Rows[i]["Area"].ToString();
                    item2.Person_Involved = (dt.Rows[i]["Person_Involved"].ToString());
                    item2.Person_Involved_Details = dt.Rows[i]["Person_Involved_Details"].ToString();
                    item2.Description_of_the_Incident = dt.Rows[i]["Description_of_the_Incident"].ToString();
                    item2.Immediate_Action = dt.Rows[i]["Immediate_Action"].ToString();
                    item2.Assigned_Department = dt.Rows[i]["Assigned_Department"].ToString();
                    item2.Status = dt.Rows[i]["Status"].ToString();
                    item2.Incident_Status = dt.Rows[i]["Incident_Status"].ToString();
                    item2.Incident_Raised_Department = dt.Rows[i]["Incident_Raised_Department"].ToString();
                    item2.General_Categories = dt.Rows[i]["General_Categories"].ToString();
                    item2.Incident_Raised_File_Path = dt.Rows[i]["Incident_Raised_File_Path"].ToString();
                    item2.Corrective_Action = dt.Rows[i]["Corrective_Action"].ToString();
                    item2.Preventive_Action = dt.Rows[i]["Preventive_Action"].ToString();
                    item2.Attach_Evidence = dt.Rows[i]["Attach_Evidence"].ToString();
                    item2.Types_of_Incidents = dt.Rows[i]["Types_of_Incidents"].ToString();
                    item2.Category_of_the_Incidents = dt.Rows[i]["Category_of_the_Incidents"].ToString();
                    item2.Priority = dt.Rows[i]["Priority"].ToString();
                    item2.MailID = dt.Rows[i]["MailID"].ToString();
                    item.Add(item2);
                }
                con.Close();
            }
            catch (Exception e)
            {
                throw;
            }
            return item;

        }


        /// <summary>
        /// Returns every action row stored for an incident. Each of the four target and completion
        /// dates is reformatted to day/month/year. An empty or invalid date in any row makes
        /// DateTime.Parse throw, and the catch rethrows it, failing the request.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_incident_details_assigned_department_ID_Based")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_incident_details_assigned_department_ID_Based(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // This filters on Incident_ID, so one incident can give several rows, one per
                // department submission.
                MySqlCommand cmdgetdate = new MySqlCommand("Select * from incident_details_assigned_department where Incident_ID=@Incident_ID", con);
                cmdgetdate.Parameters.AddWithValue("@Incident_ID", q.id);
                MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                DataSet dsrecordset = new DataSet();
                getdate.Fill(dsrecordset, "IncidentDetails");
                dt = dsrecordset.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel item2 = new IncidentModel();
                    item2.Sno = i + 1;
                    item2.id = dt.Rows[i]["id"].ToString();
                    item2.Incident_ID = dt.Rows[i]["Incident_ID"].ToString();
                    item2.Action_Taken_Corrective_Action = dt.Rows[i]["Action_Taken_Corrective_Action"].ToString();
                    item2.Responsibility_Corrective_Action = dt.Rows[i]["Responsibility_Corrective_Action"].ToString();
                    DateTime dttarget_dt_cor = DateTime.Parse(dt.Rows[i]["Target_Date_Corrective_Action"].ToString());
                    item2.Target_Date_Corrective_Action = dttarget_dt_cor.ToString("dd/MM/yyyy");
                    DateTime dtcor = DateTime.Parse(dt.Rows[i]["Completion_Date_Corrective_Action"].ToString());
                    item2.Completion_Date_Corrective_Action = dtcor.ToString("dd/MM/yyyy");
                    item2.Action_Taken_Preventive_Action = dt.Rows[i]["Action_Taken_Preventive_Action"].ToString();
                    item2.Responsibility_Preventive_Action = dt.Rows[i]["Responsibility_Preventive_Action"].ToString();
                    DateTime dttarget_dt_pre = DateTime.Parse(dt.Rows[i]["Target_Date_Preventive_Action"].ToString());
                    item2.Target_Date_Preventive_Action = dttarget_dt_pre.ToString("dd/MM/yyyy");
                    DateTime dtpre = DateTime.Parse(dt.Rows[i]["Completion_Date_Preventive_Action"].ToString());
                    item2.Completion_Date_Preventive_Action = dtpre.ToString("dd/MM/yyyy");
                    // The Attach_Evidence column is returned in FilePath, the property the client
                    // reads for the evidence link.
                    item2.FilePath = dt.Rows[i]["Attach_Evidence"].ToString();
                    item2.Form2_Submitted_By = dt.Rows[i]["Form2_Submitted_By"].ToString();
                    item.Add(item2);
                }
                con.Close();
            }
            catch (Exception e)
            {
                throw;
            }
            return item;

        }

        /// <summary>
        /// Produces the same distinct department set as Getdepartment, but numbers it in Sno
        /// instead of SNo and is mapped to POST.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Department_List")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Department_List(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                MySqlCommand comgetdate = new MySqlCommand("Select Department from helpdesk_it.userdetails_complaint_valralin group by Department", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "IncidentDetails");
                dt = ds.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel item2 = new IncidentModel();
                    item2.Sno = i + 1;
                    item2.Department = dt.Rows[i]["Department"].ToString();
                    item.Add(item2);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }
            return item;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Incident_Assigned_to_SomeOne_Department")]
        [ActionName("CurrentMonth")]
        public IncidentModel Incident_Assigned_to_SomeOne_Department(IncidentModel lic)
        {
            MySqlTransaction tran = null;
            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
                // Status 2 marks the incident as assigned. The comma list in Department is stored
                // as Assigned_Department, together with the classification, priority, remarks,
                // mail address and sub-department chosen at this step.
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='2', Assigned_Department=@Department,Types_of_Incidents=@Types_of_Incidents,Category_of_the_Incidents=@Category_of_the_Incidents,Priority=@Priority,Remarks=@Remarks,MailID=@MailID,SubDept=@SubDept where id=@id", sqlcon);
                cmd.Parameters.AddWithValue("@Department", lic.Department);
                cmd.Parameters.AddWithValue("@Types_of_Incidents", lic.Types_of_Incidents);
                cmd.Parameters.AddWithValue("@Category_of_the_Incidents", lic.Category_of_the_Incidents);
                cmd.Parameters.AddWithValue("@Priority", lic.Priority);
                cmd.Parameters.AddWithValue("@Remarks", lic.Remarks);
                cmd.Parameters.AddWithValue("@MailID", lic.MailID);
                cmd.Parameters.AddWithValue("@SubDept", lic.SubDept);
                cmd.Parameters.AddWithValue("@id", lic.id);

                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                // This update is committed on its own, before the transaction begins. If the
                // replacement below fails, only the assignment rows are rolled back and this
                // update stays.
                sqlcon.Close();

                // Deleting and then reinserting replaces the whole assignment set. Reassigning
                // therefore resets every department to Pending, including any that had already
                // completed.
                cmd = new MySqlCommand("Delete from Incident_Assigned_To_Department_Details where Incident_ID=@Incident_ID", sqlcon);
                cmd.Parameters.AddWithValue("@Incident_ID", lic.id);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                // BeginTransaction needs an open connection, so it follows Open. The delete joins
                // the transaction through cmd.Transaction, and each insert below passes tran to
                // its constructor.
                tran = sqlcon.BeginTransaction();
                cmd.Transaction = tran;
                int resultDelete = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;

                /// for seperate Insert

                var departmentlist = lic.Department;
                // Each comma-separated entry becomes one pending row. "ICU,OT" gives two rows.
                // Entries are not trimmed, so "ICU, OT" stores " OT" with its leading space, and
                // that would not match a Department lookup without the space.
                string[] Departments_List = departmentlist.Split(',');
                foreach (string Departments in Departments_List)
                {
                    cmd = new MySqlCommand("Insert into Incident_Assigned_To_Department_Details(Department,Incident_ID,Status) values(@Department,@Incident_ID,'0')", sqlcon, tran);
                    cmd.Parameters.AddWithValue("@Department", Departments);
                    cmd.Parameters.AddWithValue("@Incident_ID", lic.id);
                    cmd.CommandType = CommandType.Text;
                    int result1 = cmd.ExecuteNonQuery();
                    lic.ReturnStatus = 1;
                }
                // Commit makes the delete and all the inserts visible together. Until then,
                // readers on other connections still see the old assignment set.
                tran.Commit();
                sqlcon.Close();
            }

            catch (Exception e)
            {
                // tran is still null if the failure happened before BeginTransaction, for example
                // in the first update, so nothing is rolled back. ReturnStatus 0 overwrites the 1
                // set earlier, even though the incident update may already be saved.
                if (tran != null)
                    tran.Rollback();
                lic.ReturnStatus = 0;
            }
            return lic;

        }

        /// <summary>
        /// Records one department's response to an assigned incident, in steps that each run on
        /// their own: insert the action row, mark that department's assignment Completed, set the
        /// incident to Status 3, and raise it to 4 when no assignment is still pending. The RCA
        /// answers are then saved. Example: with A and B assigned, A submits and one row is still
        /// pending, so Status stays 3. When B submits, 0 are pending and Status becomes 4. A
        /// failure partway through leaves the earlier steps in place.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/Update_Status_Form2")]
        [ActionName("CurrentMonth")]
        public IncidentModel Update_Status_Form2(IncidentModel lic)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
                // The action row is written by a stored procedure. Its parameter names must match
                // the procedure's declared parameters.
                MySqlCommand cmdgetdate = new MySqlCommand("Insert_incident_details_Assigned_Department", sqlcon);
                cmdgetdate.CommandType = CommandType.StoredProcedure;
                cmdgetdate.Parameters.Add(new MySqlParameter("Incident_ID", lic.id));
                cmdgetdate.Parameters.Add(new MySqlParameter("Action_Taken_Corrective_Action", lic.Action_Taken_Corrective_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Responsibility_Corrective_Action", lic.Responsibility_Corrective_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Target_Date_Corrective_Action", lic.Target_Date_Corrective_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Completion_Date_Corrective_Action", lic.Completion_Date_Corrective_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Action_Taken_Preventive_Action", lic.Action_Taken_Preventive_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Responsibility_Preventive_Action", lic.Responsibility_Preventive_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Target_Date_Preventive_Action", lic.Target_Date_Preventive_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Completion_Date_Preventive_Action", lic.Completion_Date_Preventive_Action));
                cmdgetdate.Parameters.Add(new MySqlParameter("Attach_Evidence", lic.Attach_Evidence));
                cmdgetdate.Parameters.Add(new MySqlParameter("Form2_Submitted_By", lic.Form2_Submitted_By));
                sqlcon.Open();
                int result = cmdgetdate.ExecuteNonQuery();
                sqlcon.Close();


                // Completes only the row for lic.Department. If that name matches no assignment
                // row, nothing changes here and the pending count below stays the same.
                cmdgetdate = new MySqlCommand("Update incident_assigned_to_department_details set Status='1' where Incident_ID=@Incident_ID and Department=@Department", sqlcon);
                cmdgetdate.Parameters.AddWithValue("@Incident_ID", lic.id);
                cmdgetdate.Parameters.AddWithValue("@Department", lic.Department);
                cmdgetdate.CommandType = CommandType.Text;
                sqlcon.Open();
                int result1 = cmdgetdate.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                sqlcon.Close();


                // Status 3 is written on every submission, then raised to 4 below once nothing is
                // pending.
                cmdgetdate = new MySqlCommand("Update incident_details set Status='3' where id=@id", sqlcon);
                cmdgetdate.Parameters.AddWithValue("@id", lic.id);
                cmdgetdate.CommandType = CommandType.Text;
                sqlcon.Open();
                int result2 = cmdgetdate.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                sqlcon.Close();


                // Counts the assignment rows still at Status 0 for the incident after this
                // department's row was marked 1.
                cmdgetdate = new MySqlCommand("Select Count(*) from incident_pelmelix.incident_assigned_to_department_details where Status=0 and Incident_ID=@Incident_ID", sqlcon);
                cmdgetdate.Parameters.AddWithValue("@Incident_ID", lic.id);
                cmdgetdate.CommandType = CommandType.Text;
                sqlcon.Open();
                object resultIncident = cmdgetdate.ExecuteScalar();
                if (resultIncident == null) resultIncident = 0;
                sqlcon.Close();
                var Incident_Count = Convert.ToInt32(resultIncident.ToString());

                // Zero pending means every assigned department has answered, so the incident moves
                // to Status 4, ready for the quality stage.
                if (Incident_Count == 0)
                {
                    cmdgetdate = new MySqlCommand("Update incident_details set Status='4' where id=@id", sqlcon);
                    cmdgetdate.Parameters.AddWithValue("@id", lic.id);
                    cmdgetdate.CommandType = CommandType.Text;
                    sqlcon.Open();
                    int result3 = cmdgetdate.ExecuteNonQuery();
                    lic.ReturnStatus = 1;
                    sqlcon.Close();
                }

                /// RCA UPdate

                cmdgetdate = new MySqlCommand("Insert_RCA_Column", sqlcon);
                // The RCA answers are saved after the status changes, with Form2_Submitted_By as
                // the submitter. If this call fails, the statuses already written stay and
                // ReturnStatus stays 1.
                cmdgetdate.CommandType = CommandType.StoredProcedure;
                cmdgetdate.Parameters.Add(new MySqlParameter("Incident_ID", lic.id));
                cmdgetdate.Parameters.Add(new MySqlParameter("RCA_01", lic.RCA_01));
                cmdgetdate.Parameters.Add(new MySqlParameter("RCA_02", lic.RCA_02));
                cmdgetdate.Parameters.Add(new MySqlParameter("RCA_03", lic.RCA_03));
                cmdgetdate.Parameters.Add(new MySqlParameter("RCA_04", lic.RCA_04));
                cmdgetdate.Parameters.Add(new MySqlParameter("RCA_05", lic.RCA_05));
                cmdgetdate.Parameters.Add(new MySqlParameter("Submitted_By", lic.Form2_Submitted_By));
                sqlcon.Open();
                int resultRCA = cmdgetdate.ExecuteNonQuery();
                sqlcon.Close();


            }

            catch (Exception e)
            {
            }
            return lic;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Update_Status_Form3")]
        [ActionName("CurrentMonth")]
        public IncidentModel Update_Status_Form3(IncidentModel lic)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
                // Closes the incident with Status 5. The single Final_Status parameter is written
                // to both Final_Status and Incident_Status, and the quality attachment goes to
                // Quality_FilePath. Get_Incident_Count counts Status 5 as closed.
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='5', Comments=@Comments,Priority=@Priority,Final_Status=@Final_Status,Incident_Status=@Final_Status,Final_Category=@Final_Category,Form3_Submitted_By=@Form3_Submitted_By,Quality_FilePath=@FilePath where id=@id", sqlcon);
                cmd.Parameters.AddWithValue("@Comments", lic.Comments);
                cmd.Parameters.AddWithValue("@Priority", lic.Priority);
                cmd.Parameters.AddWithValue("@Final_Status", lic.Final_Status);
                cmd.Parameters.AddWithValue("@Final_Category", lic.Final_Category);
                cmd.Parameters.AddWithValue("@Form3_Submitted_By", lic.Form3_Submitted_By);
                cmd.Parameters.AddWithValue("@FilePath", lic.FilePath);
                cmd.Parameters.AddWithValue("@id", lic.id);

                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                // Set after the UPDATE runs, whether or not the id matched a row.
                lic.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return lic;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_incident_details_Form3_ID_Based")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_incident_details_Form3_ID_Based(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Reads back the quality-stage fields of one incident. Nothing is parsed, so
                // unlike the other per-id readers, this one has no date that could throw.
                MySqlCommand cmdgetdate = new MySqlCommand("Select * from incident_details where id=@id", con);
                cmdgetdate.Parameters.AddWithValue("@id", q.id);
                MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                DataSet dsrecordset = new DataSet();
                getdate.Fill(dsrecordset, "IncidentDetails");
                dt = dsrecordset.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel item2 = new IncidentModel();
                    item2.Sno = i + 1;
                    item2.Comments = dt.Rows[i]["Comments"].ToString();
                    item2.Priority = dt.Rows[i]["Priority"].ToString();
                    item2.Final_Status = dt.Rows[i]["Final_Status"].ToString();
                    item2.Final_Category = dt.Rows[i]["Final_Category"].ToString();
                    item2.Form3_Submitted_By = dt.Rows[i]["Form3_Submitted_By"].ToString();
                    item.Add(item2);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }
            return item;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Update_Reassign_Complaint_Details")]
        [ActionName("CurrentMonth")]
        public IncidentModel Update_Reassign_Complaint_Details(IncidentModel q)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
                // Status 4 and the Form3 fields are written first, so the history copy below
                // captures the quality decision that caused the reassignment.
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='4', Comments=@Comments,Priority=@Priority,Final_Status=@Final_Status,Incident_Status=@Final_Status,Final_Category=@Final_Category,Form3_Submitted_By=@Form3_Submitted_By where id=@id", sqlcon);
                cmd.Parameters.AddWithValue("@Comments", q.Comments);
                cmd.Parameters.AddWithValue("@Priority", q.Priority);
                cmd.Parameters.AddWithValue("@Final_Status", q.Final_Status);
                cmd.Parameters.AddWithValue("@Final_Category", q.Final_Category);
                cmd.Parameters.AddWithValue("@Form3_Submitted_By", q.Form3_Submitted_By);
                cmd.Parameters.AddWithValue("@id", q.id);

                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                // Set after the first step. If a later step throws, the caller still sees 1.
                q.ReturnStatus = 1;
                sqlcon.Close();

                // INSERT COMPLAINT TO HIS TABLE 


                cmd = new MySqlCommand("INSERT INTO incident_details_Reassign_Details  SELECT * FROM incident_details where id=@id", sqlcon);
                // The copy uses SELECT * with no column list, so incident_details_Reassign_Details
                // must have the same columns in the same order as incident_details. Each
                // reassignment adds another history row.
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result1 = cmd.ExecuteNonQuery();
                sqlcon.Close();


                // Clears the approval, assignment, Form2 and Form3 fields and sets Status 0 with
                // Incident_Status "REOPEN", so Get_Incident_Count counts the incident as new
                // again. Types_of_Incidents, category, priority, remarks, MailID and SubDept are
                // kept. The old assignment rows are not removed here; they stay until
                // Incident_Assigned_to_SomeOne_Department replaces them.
                cmd = new MySqlCommand("Update incident_details Set Form1_HOD_Submitted_By='',Form1_HOD_Submitted_Time='',Assigned_Department='',Status='0',Incident_Status='REOPEN',Corrective_Action='',Preventive_Action='',Attach_Evidence='',Form2_Submitted_By='',Form2_Submitted_Time='',Comments='',Final_Status='',Final_Category='',Form3_Submitted_By='' where id=@id", sqlcon);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result2 = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return q;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Update_Reject_Status")]
        [ActionName("CurrentMonth")]
        public IncidentModel Update_Reject_Status(IncidentModel lic)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
                // Status 6 with Final_Status "REJECTED" and the caller's Remarks. Incident_Status
                // is left as it was. Because 6 is neither 0 nor 5, Get_Incident_Count counts a
                // rejected incident as pending.
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='6', Final_Status='REJECTED',Remarks=@Remarks where id=@id", sqlcon);
                cmd.Parameters.AddWithValue("@Remarks", lic.Remarks);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return lic;

        }

        /// <summary>
        /// Reads a single action row by its own id, not by Incident_ID, so the list has at most one
        /// entry. The four dates are reformatted to day/month/year, and a bad date is rethrown as
        /// in the per-incident version.
        /// </summary>
        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_incident_details_assigned_department_ID_Based_for_Form3")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_incident_details_assigned_department_ID_Based_for_Form3(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmdgetdate = new MySqlCommand("Select * from incident_details_assigned_department where id=@id", con);
                cmdgetdate.Parameters.AddWithValue("@id", q.id);
                MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                DataSet dsrecordset = new DataSet();
                getdate.Fill(dsrecordset, "IncidentDetails");
                dt = dsrecordset.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel item2 = new IncidentModel();
                    item2.Sno = i + 1;
                    item2.id = dt.Rows[i]["id"].ToString();
                    item2.Incident_ID = dt.Rows[i]["Incident_ID"].ToString();
                    item2.Action_Taken_Corrective_Action = dt.Rows[i]["Action_Taken_Corrective_Action"].ToString();
                    item2.Responsibility_Corrective_Action = dt.Rows[i]["Responsibility_Corrective_Action"].ToString();
                    DateTime dttarget_dt_cor = DateTime.Parse(dt.Rows[i]["Target_Date_Corrective_Action"].ToString());
                    item2.Target_Date_Corrective_Action = dttarget_dt_cor.ToString("dd/MM/yyyy");
                    DateTime dtcor = DateTime.Parse(dt.Rows[i]["Completion_Date_Corrective_Action"].ToString());
                    item2.Completion_Date_Corrective_Action = dtcor.ToString("dd/MM/yyyy");
                    item2.Action_Taken_Preventive_Action = dt.Rows[i]["Action_Taken_Preventive_Action"].ToString();
                    item2.Responsibility_Preventive_Action = dt.Rows[i]["Responsibility_Preventive_Action"].ToString();
                    DateTime dttarget_dt_pre = DateTime.Parse(dt.Rows[i]["Target_Date_Preventive_Action"].ToString());
                    item2.Target_Date_Preventive_Action = dttarget_dt_pre.ToString("dd/MM/yyyy");
                    DateTime dtpre = DateTime.Parse(dt.Rows[i]["Completion_Date_Preventive_Action"].ToString());
                    item2.Completion_Date_Preventive_Action = dtpre.ToString("dd/MM/yyyy");
                    item2.FilePath = dt.Rows[i]["Attach_Evidence"].ToString();
                    item2.Form2_Submitted_By = dt.Rows[i]["Form2_Submitted_By"].ToString();
                    item.Add(item2);
                }
                con.Close();
            }
            catch (Exception e)
            {
                throw;
            }
            return item;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Update_Form4_Contents")]
        [ActionName("CurrentMonth")]
        public IncidentModel Update_Form4_Contents(IncidentModel lic)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
                // Edits one action row, chosen by its own id: both action texts, both
                // responsibilities and the four dates. Attach_Evidence, Form2_Submitted_By and
                // every status are left untouched.
                MySqlCommand cmd = new MySqlCommand("Update incident_details_assigned_department set Action_Taken_Corrective_Action=@Action_Taken_Corrective_Action, Responsibility_Corrective_Action=@Responsibility_Corrective_Action,Target_Date_Corrective_Action=@Target_Date_Corrective_Action,Completion_Date_Corrective_Action=@Completion_Date_Corrective_Action,Action_Taken_Preventive_Action=@Action_Taken_Preventive_Action,Responsibility_Preventive_Action=@Responsibility_Preventive_Action,Target_Date_Preventive_Action=@Target_Date_Preventive_Action,Completion_Date_Preventive_Action=@Completion_Date_Preventive_Action where id=@id", sqlcon);
                cmd.Parameters.AddWithValue("@Action_Taken_Corrective_Action", lic.Action_Taken_Corrective_Action);
                cmd.Parameters.AddWithValue("@Responsibility_Corrective_Action", lic.Responsibility_Corrective_Action);
                cmd.Parameters.AddWithValue("@Target_Date_Corrective_Action", lic.Target_Date_Corrective_Action);
                cmd.Parameters.AddWithValue("@Completion_Date_Corrective_Action", lic.Completion_Date_Corrective_Action);
                cmd.Parameters.AddWithValue("@Action_Taken_Preventive_Action", lic.Action_Taken_Preventive_Action);
                cmd.Parameters.AddWithValue("@Responsibility_Preventive_Action", lic.Responsibility_Preventive_Action);
                cmd.Parameters.AddWithValue("@Target_Date_Preventive_Action", lic.Target_Date_Preventive_Action);
                cmd.Parameters.AddWithValue("@Completion_Date_Preventive_Action", lic.Completion_Date_Preventive_Action);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return lic;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Floor_Details")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Floor_Details(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // One entry per distinct floor in location_master, with no Blocked filter. It
                // pairs with Get_Location_Details, which takes the chosen floor.
                MySqlCommand comgetdate = new MySqlCommand("SELECT Floor FROM incident_pelmelix.location_master group by Floor", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "location_master");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    sofa.Floor = dt.Rows[i]["Floor"].ToString();
                    item.Add(sofa);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }
            return item;
        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Location_Details")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Location_Details(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // Returns every location on the given floor, blocked rows included. An unknown or
                // null Floor gives an empty list.
                MySqlCommand comgetdate = new MySqlCommand("SELECT Location FROM incident_pelmelix.location_master where Floor=@Floor", con);
                comgetdate.Parameters.AddWithValue("@Floor", q.Floor);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "location_master");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    sofa.Location = dt.Rows[i]["Location"].ToString();
                    item.Add(sofa);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }
            return item;
        }


        [HttpGet]
        [Route("api/IncidentPELMELIX/Get_Location_Details_for_Nursing")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Location_Details_for_Nursing(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // The table is named with its his_db schema, so it is read through the
                // incident_pelmelix connection without changing databases. Because Fill opens a
                // closed connection and closes it again, the explicit Open only affects when a
                // connection error appears.
                MySqlCommand comgetdate = new MySqlCommand("SELECT Location FROM his_db.ward_info_nurses_name_updation;", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "ward_info_nurses_name_updation");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    // Each ward location is returned in the Floor property, not in Location.
                    sofa.Floor = dt.Rows[i]["Location"].ToString();
                    item.Add(sofa);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }
            return item;
        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Nursing_Details_for_Ward_Display")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Nursing_Details_for_Ward_Display(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // Returns the shift roster stored for one ward location: the morning, evening and
                // night nurse, the supervisor, the in-charge and the secretary. A location that
                // matches no row gives an empty list.
                MySqlCommand comgetdate = new MySqlCommand("SELECT * FROM his_db.ward_info_nurses_name_updation where Location=@Location", con);
                comgetdate.Parameters.AddWithValue("@Location", q.Location);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "location_master");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel sofa = new IncidentModel();
                    sofa.Morning_Nurse = dt.Rows[i]["Morning_Nurse"].ToString();
                    sofa.Evening_Nurse = dt.Rows[i]["Evening_Nurse"].ToString();
                    sofa.Night_Nurse = dt.Rows[i]["Night_Nurse"].ToString();
                    sofa.Supervisor = dt.Rows[i]["Supervisor"].ToString();
                    sofa.Incharge = dt.Rows[i]["Incharge"].ToString();
                    sofa.Secretary = dt.Rows[i]["Secretary"].ToString();
                    item.Add(sofa);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }
            return item;
        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Mail_List_for_Incident")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Mail_List_for_Incident(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // SubDepartment holds a comma list, and each name is looked up separately, with
                // results appended in order. "ICU,OT" returns ICU's addresses followed by OT's. A
                // null SubDepartment throws here, and the catch returns an empty list.
                var departmentlist = q.SubDepartment;
                string[] Departments_List = departmentlist.Split(',');
                foreach (string Departments in Departments_List)
                {



                    // Each name is compared exactly, with no trimming, so "ICU, OT" looks up " OT"
                    // with its leading space.
                    MySqlCommand comgetdate = new MySqlCommand("SELECT * FROM mail_list where SubDepartment=@SubDepartment", con);
                    comgetdate.Parameters.AddWithValue("@SubDepartment", Departments);
                    MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                    DataSet ds = new DataSet();
                    dgetdate.Fill(ds, "mail_list");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        IncidentModel sofa = new IncidentModel();
                        sofa.MailID = dt.Rows[i]["Mail_ID"].ToString();
                        item.Add(sofa);
                    }
                    // The connection is closed inside the loop. The next pass still works because
                    // Fill opens a closed connection itself.
                    con.Close();
                }
            }
            catch (Exception e)
            {
            }
            return item;
        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Mail_Send_for_Incident")]
        [ActionName("CurrentMonth")]
        public IncidentModel Mail_Send_for_Incident(IncidentModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));

                // To_Mail_ID is used as the recipient string. MailMessage accepts several
                // comma-separated addresses here, so one call can reach a whole list built from
                // Get_Mail_List_for_Incident.
                string Mailto = q.To_Mail_ID;
                string mailFrom = "donotreply@hospital.example";
                System.Net.Mail.MailMessage gmail = new System.Net.Mail.MailMessage(mailFrom, Mailto);
                String MailBody = "Dear Team, <br/><br/>Kindly find the Incident and Close as per the Policy.<br/><br/>Regards,<br/><br/>QualityDepartment.<br/><br/>";
                gmail.Subject = "PELMELIX - Incident Report - Intimation";
                gmail.Body = MailBody;
                gmail.IsBodyHtml = true;
                // Uses the same SMTP setup as Insert_Incident_Details. ReturnStatus is not set on
                // success or on failure, so the returned model does not show whether the mail went
                // out.
                System.Net.Mail.SmtpClient mailObj = CommonClass.getsmtpclient("smtp.office365.com", 587);
                System.Net.NetworkCredential NetworkCred = new System.Net.NetworkCredential("donotreply@hospital.example", "<SMTP_PASSWORD>");
                mailObj.EnableSsl = true;
                mailObj.UseDefaultCredentials = false;
                mailObj.Credentials = NetworkCred;
                mailObj.Send(gmail);


            }
            catch (Exception e)
            {
            }
            return q;
        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Incident_Count")]
        [ActionName("CurrentMonth")]
        public IncidentModel Get_Incident_Count(IncidentModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));

                // Counts incidents by stage for the date range, with both days included. Status 0
                // counts as new and 5 as closed, and every other status (1 to 4 and 6) counts as
                // pending in the third query. With 10 incidents, of which 3 are at 0 and 2 at 5,
                // the counts are 3 new, 2 closed and 5 pending.
                MySqlCommand cmd = new MySqlCommand("Select count(*) from incident_details where Status=0 and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result = cmd.ExecuteScalar();
                con.Close();

                q.New_Incident_Count = Convert.ToInt32(result);

                // Status 5 is set only by Update_Status_Form3, so this counts incidents closed at
                // the quality stage.
                cmd = new MySqlCommand("Select count(*) from incident_details where Status=5 and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result1 = cmd.ExecuteScalar();
                con.Close();

                q.Closed_Incident_Count = Convert.ToInt32(result1);

                // Rejected (6) and reassigned-but-not-reset (4) incidents both fall into this
                // pending count.
                cmd = new MySqlCommand("Select count(*) from incident_details where Status not IN ('0','5') and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result2 = cmd.ExecuteScalar();
                con.Close();

                q.Pending_Incident_Count = Convert.ToInt32(result2);

            }
            catch (Exception e)
            {
            }
            return q;
        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Incident_Count_Categorywise")]
        [ActionName("CurrentMonth")]
        public IncidentModel Get_Incident_Count_Categorywise(IncidentModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));

                // Counts by substring match, not equality. A category text containing both
                // "Category A" and "Category B" is counted under each, so the seven counts can add
                // up to more than the number of incidents. If any query fails, the remaining
                // counts keep the values the caller sent.
                MySqlCommand cmd = new MySqlCommand("SELECT count(*) FROM incident_pelmelix.incident_details where Category_of_the_Incidents like '%Category A%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result = cmd.ExecuteScalar();
                con.Close();
                q.CategoryA_Count = Convert.ToInt32(result);


                // The same range filter is repeated for each category. Only the LIKE pattern
                // changes from query to query.
                cmd = new MySqlCommand("SELECT count(*) FROM incident_pelmelix.incident_details where Category_of_the_Incidents like '%Category B%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result1 = cmd.ExecuteScalar();
                con.Close();

                q.CategoryB_Count = Convert.ToInt32(result1);

                cmd = new MySqlCommand("SELECT count(*) FROM incident_pelmelix.incident_details where Category_of_the_Incidents like '%Category C%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result2 = cmd.ExecuteScalar();
                con.Close();

                q.CategoryC_Count = Convert.ToInt32(result2);

                cmd = new MySqlCommand("SELECT count(*) FROM incident_pelmelix.incident_details where Category_of_the_Incidents like '%Category D%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result3 = cmd.ExecuteScalar();
                con.Close();

                q.CategoryD_Count = Convert.ToInt32(result3);

                cmd = new MySqlCommand("SELECT count(*) FROM incident_pelmelix.incident_details where Category_of_the_Incidents like '%Category E%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result4 = cmd.ExecuteScalar();
                con.Close();

                q.CategoryE_Count = Convert.ToInt32(result4);

                cmd = new MySqlCommand("SELECT count(*) FROM incident_pelmelix.incident_details where Category_of_the_Incidents like '%Category F%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result5 = cmd.ExecuteScalar();
                con.Close();

                q.CategoryF_Count = Convert.ToInt32(result5);

                cmd = new MySqlCommand("SELECT count(*) FROM incident_pelmelix.incident_details where Category_of_the_Incidents like '%Category G%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result6 = cmd.ExecuteScalar();
                con.Close();

                q.CategoryG_Count = Convert.ToInt32(result6);

            }
            catch (Exception e)
            {
            }
            return q;
        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Incident_Count_IncidentTypewise")]
        [ActionName("CurrentMonth")]
        public IncidentModel Get_Incident_Count_IncidentTypewise(IncidentModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));

                // Incident types are counted by exact match. A type spelled differently from these
                // five literals is counted under none of them.
                MySqlCommand cmd = new MySqlCommand("SELECT Count(*) FROM incident_pelmelix.incident_details where Types_of_Incidents='Zero Harm' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result = cmd.ExecuteScalar();
                con.Close();
                q.ZeroHarm_Count = Convert.ToInt32(result);

                cmd = new MySqlCommand("SELECT Count(*) FROM incident_pelmelix.incident_details where Types_of_Incidents='Near Miss' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result1 = cmd.ExecuteScalar();
                con.Close();
                q.NearMiss_Count = Convert.ToInt32(result1);

                cmd = new MySqlCommand("SELECT Count(*) FROM incident_pelmelix.incident_details where Types_of_Incidents='Adverse Events' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result2 = cmd.ExecuteScalar();
                con.Close();
                q.AdverseEvents_Count = Convert.ToInt32(result2);

                cmd = new MySqlCommand("SELECT Count(*) FROM incident_pelmelix.incident_details where Types_of_Incidents='Sentinel Events' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result3 = cmd.ExecuteScalar();
                con.Close();
                q.SentinelEvents_Count = Convert.ToInt32(result3);

                cmd = new MySqlCommand("SELECT Count(*) FROM incident_pelmelix.incident_details where Types_of_Incidents='Medication Error' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                con.Open();
                Object result4 = cmd.ExecuteScalar();
                con.Close();
                q.MedicationError_Count = Convert.ToInt32(result4);


            }
            catch (Exception e)
            {
            }
            return q;
        }

        [HttpGet]
        [Route("api/IncidentPELMELIX/Get_Employee_Details")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Employee_Details()
        {
            IncidentModel userlist = new IncidentModel();
            List<IncidentModel> itemList = new List<IncidentModel>();
            try
            {
                MySqlConnection myConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));

                DataTable userRowSet = new DataTable();
                // Lists every user with the Blocked, Incident and Feedback flags as text. The
                // table is named with its helpdesk_it schema, so it is read through the
                // incident_pelmelix connection. Fill opens and closes that connection itself.
                MySqlCommand cmd = new MySqlCommand("SELECT empno,empname,department,Designation,Blocked,Incident,Feedback FROM helpdesk_it.userdetails_complaint_valralin ", myConnection);
                MySqlDataAdapter userRowAdapter = new MySqlDataAdapter(cmd);
                DataSet userDataSet = new DataSet();
                userRowAdapter.Fill(userDataSet, "userdetails_complaint");
                userRowSet = userDataSet.Tables[0];
                for (int i = 0; i < userRowSet.Rows.Count; i++)
                {
                    IncidentModel user_detailed_list = new IncidentModel();
                    user_detailed_list.SNo = i + 1;
                    user_detailed_list.EmpNo = userRowSet.Rows[i]["empno"].ToString();
                    user_detailed_list.EmpName = userRowSet.Rows[i]["empname"].ToString();
                    user_detailed_list.Department = userRowSet.Rows[i]["department"].ToString();
                    user_detailed_list.Designation = userRowSet.Rows[i]["Designation"].ToString();
                    user_detailed_list.Blocked = userRowSet.Rows[i]["Blocked"].ToString();
                    user_detailed_list.Incident = userRowSet.Rows[i]["Incident"].ToString();
                    user_detailed_list.Feedback = userRowSet.Rows[i]["Feedback"].ToString();
                    itemList.Add(user_detailed_list);
                }
                myConnection.Close();



            }

            catch (Exception e)
            {
            }
            return itemList;
        }

        [HttpGet]
        [Route("api/IncidentPELMELIX/Get_Sub_Dept_Info")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Get_Sub_Dept_Info()
        {
            List<SofaModel> item = new List<SofaModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Returns every mail_list row as a department, sub-department and address triple,
                // numbered from 1. This is the table Get_Mail_List_for_Incident filters by
                // SubDepartment.
                MySqlCommand cmdgetdate = new MySqlCommand("SELECT * FROM mail_list", con);
                MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                DataSet dsrecordset = new DataSet();
                getdate.Fill(dsrecordset, "mail_list");
                dt = dsrecordset.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SofaModel quality_sofa = new SofaModel();
                    quality_sofa.Sno = i + 1;
                    quality_sofa.Department = dt.Rows[i]["Department"].ToString();
                    quality_sofa.SubDepartment = dt.Rows[i]["SubDepartment"].ToString();
                    quality_sofa.MailID = dt.Rows[i]["Mail_ID"].ToString();
                    item.Add(quality_sofa);
                }

            }
            catch (Exception e)
            {
            }
            return item;

        }
        [HttpPost]
        [Route("api/IncidentPELMELIX/Incident_Access_Given")]
        [ActionName("CurrentMonth")]
        public IncidentModel Incident_Access_Given(IncidentModel q)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Sets Incident to '1' for the employee number, which LoginCheck,
                // GetUserNameDetails and ChangePasswordDetails all require. ReturnStatus 1 does
                // not depend on whether a row matched.
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint_valralin set Incident='1' where empno=@EmpNo", sqlcon);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return q;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Incident_Access_Denied")]
        [ActionName("CurrentMonth")]
        public IncidentModel Incident_Access_Denied(IncidentModel q)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Sets Incident to '0', which makes LoginCheck's count 0 for that user even when
                // the password is correct.
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint_valralin set Incident='0' where empno=@EmpNo", sqlcon);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return q;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Feedback_Access_Given")]
        [ActionName("CurrentMonth")]
        public IncidentModel Feedback_Access_Given(IncidentModel q)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Sets the Feedback flag to '1'. In this code the flag is only written here and
                // read back by Get_Employee_Details.
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint_valralin set Feedback='1' where empno=@EmpNo", sqlcon);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return q;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Feedback_Access_Denied")]
        [ActionName("CurrentMonth")]
        public IncidentModel Feedback_Access_Denied(IncidentModel q)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Clears the Feedback flag. The update and the ReturnStatus handling are the same
                // as in the other three access toggles.
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint_valralin set Feedback='0' where empno=@EmpNo", sqlcon);
                cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmd.CommandType = CommandType.Text;
                sqlcon.Open();
                int result = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                sqlcon.Close();
            }

            catch (Exception e)
            {
            }
            return q;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Inser_User_Incident")]
        [ActionName("CurrentMonth")]
        public IncidentModel Inser_User_Incident(IncidentModel q)
        {

            try
            {
                MySqlConnection sqlcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Checks first that the employee number is not already present. An existing user
                // gives ReturnStatus -1, and nothing is inserted.
                MySqlCommand cmdgetdate = new MySqlCommand("SELECT Count(*) FROM helpdesk_it.userdetails_complaint_valralin where empno=@EmpNo ", sqlcon);
                cmdgetdate.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                cmdgetdate.CommandType = CommandType.Text;
                sqlcon.Open();
                Object result = cmdgetdate.ExecuteScalar();
                sqlcon.Close();
                q.UserCount = Convert.ToInt32(result);

                // UserCount is also returned to the caller, so the client can see the count that
                // decided the outcome.
                if (q.UserCount == 0)
                {

                    // The upper-cased employee number fills empno, username and Password together,
                    // so a new user first logs in with that number as both name and password. The
                    // user is created unblocked, with adminpriority '0' and incident access '1'.
                    cmdgetdate = new MySqlCommand("Insert into userdetails_complaint_valralin (empno,empname,username,Password,Blocked,Department,Designation,MobileNo,adminpriority,Incident) values (@EmpNo,@EmpName,@EmpNo,@EmpNo,'0',@Department,@Designation,@MobileNo,'0','1')", sqlcon);
                    cmdgetdate.Parameters.AddWithValue("@EmpNo", q.EmpNo.ToUpper());
                    cmdgetdate.Parameters.AddWithValue("@EmpName", q.EmpName.ToUpper());
                    cmdgetdate.Parameters.AddWithValue("@Department", q.Department);
                    cmdgetdate.Parameters.AddWithValue("@Designation", q.Designation);
                    cmdgetdate.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                    cmdgetdate.CommandType = CommandType.Text;
                    sqlcon.Open();
                    int resultuser = cmdgetdate.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    sqlcon.Close();
                }
                else
                    q.ReturnStatus = -1;
            }

            catch (Exception e)
            {
            }
            return q;

        }

        [HttpGet]
        [Route("api/IncidentPELMELIX/Get_Department_List_for_User_Creation")]
        [ActionName("CurrentMonth")]
        public List<SofaModel> Get_Department_List_for_User_Creation()
        {
            List<SofaModel> item = new List<SofaModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Returns the Dept column of list_of_department as a numbered list for
                // user-creation forms. This source differs from the distinct-department queries
                // above.
                MySqlCommand cmdgetdate = new MySqlCommand("SELECT * FROM incident_pelmelix.list_of_department;", con);
                MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                DataSet dsrecordset = new DataSet();
                getdate.Fill(dsrecordset, "mail_list");
                dt = dsrecordset.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SofaModel quality_sofa = new SofaModel();
                    quality_sofa.Sno = i + 1;
                    quality_sofa.Department = dt.Rows[i]["Dept"].ToString();
                    item.Add(quality_sofa);
                }

            }
            catch (Exception e)
            {
            }
            return item;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_Department_List_for_Tagging")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Department_List_for_Tagging(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // Returns the distinct departments in incident_assing_department, the mapping
                // table that GetincidentDetails and Fetch_User_Department_for_Closing_Incident
                // join on EmpNo.
                MySqlCommand comgetdate = new MySqlCommand("Select Department from incident_pelmelix.incident_assing_department group by Department", con);
                MySqlDataAdapter dgetdate = new MySqlDataAdapter(comgetdate);
                DataSet ds = new DataSet();
                dgetdate.Fill(ds, "IncidentDetails");
                dt = ds.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel item2 = new IncidentModel();
                    item2.Sno = i + 1;
                    item2.Department = dt.Rows[i]["Department"].ToString();
                    item.Add(item2);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }
            return item;

        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Fetch_User_Department_for_Closing_Incident")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Fetch_User_Department_for_Closing_Incident(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection myConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));

            try
            {
                myConnection.Open();
                DataTable dt = new DataTable();

                // Returns the assignment rows for this incident whose department the employee is
                // mapped to. The list is empty when the employee's departments were not assigned
                // to the incident.
                MySqlCommand comgetdate = new MySqlCommand("SELECT * FROM incident_pelmelix.incident_assigned_to_department_details where Incident_ID=@Incident_ID and Department in (SELECT Department FROM incident_pelmelix.incident_assing_department where EmpNo=@EmpNo)", myConnection);
                comgetdate.Parameters.AddWithValue("@Incident_ID", q.id);
                comgetdate.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                MySqlDataAdapter getdate1 = new MySqlDataAdapter(comgetdate);
                DataSet dsrecordset1 = new DataSet();
                getdate1.Fill(dsrecordset1, "userdetails_complaint");
                dt = dsrecordset1.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel pop = new IncidentModel();
                    pop.Department = dt.Rows[i]["Department"].ToString();
                    item.Add(pop);
                }
                myConnection.Close();

            }


            catch (Exception e)
            {
            }
            return item;
        }

        [HttpPost]
        [Route("api/IncidentPELMELIX/Get_RCA_Data")]
        [ActionName("CurrentMonth")]
        public List<IncidentModel> Get_RCA_Data(IncidentModel q)
        {
            List<IncidentModel> item = new List<IncidentModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=incident_pelmelix"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Returns the RCA rows stored for an incident, with the five answers per row. An
                // incident with no RCA yet gives an empty list, and failures are ignored.
                MySqlCommand cmdgetdate = new MySqlCommand("Select * from rca_details where Incident_ID=@Incident_ID", con);
                cmdgetdate.Parameters.AddWithValue("@Incident_ID", q.id);
                MySqlDataAdapter getdate = new MySqlDataAdapter(cmdgetdate);
                DataSet dsrecordset = new DataSet();
                getdate.Fill(dsrecordset, "IncidentDetails");
                dt = dsrecordset.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IncidentModel item2 = new IncidentModel();
                    item2.Sno = i + 1;
                    item2.RCA_01 = dt.Rows[i]["RCA_01"].ToString();
                    item2.RCA_02 = dt.Rows[i]["RCA_02"].ToString();
                    item2.RCA_03 = dt.Rows[i]["RCA_03"].ToString();
                    item2.RCA_04 = dt.Rows[i]["RCA_04"].ToString();
                    item2.RCA_05 = dt.Rows[i]["RCA_05"].ToString();
                    item.Add(item2);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }
            return item;

        }



    }




}
