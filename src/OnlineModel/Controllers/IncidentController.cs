/*
 * Serves the web API of an incident reporting workflow. User accounts and departments come from a
 * helpdesk database, while incidents, department assignments, department responses, root-cause
 * answers and file paths live in an incident database. Update actions move an incident through
 * text Status codes: '1' on HOD approval, '2' on assignment, '3' after a department response and
 * '4' once none is pending, '5' on quality closure, '6' on rejection, and '0' again on
 * reassignment. Every action builds its own connection, and most open and close it around each
 * query, so no state is shared between requests. Most actions swallow exceptions and return
 * whatever they had built.
 */
using OnlineModel;
using System;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Data;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net;


namespace OnlineModel
{
    /// <summary>
    /// Each public action is bound to its own attribute route. The IncidentModel argument carries
    /// every input field. For single-record actions, the same object comes back as the result, with
    /// ReturnStatus, ReturnMessage or computed fields filled in.
    /// </summary>
    public class IncidentController : ApiController
    {

        /// <summary>
        /// Lists every distinct Department value in the helpdesk user table and numbers the entries
        /// from 1 in SNo. Grouping collapses duplicates, so ten users spread over two departments
        /// yield two entries. An exception while opening or filling is swallowed, and the list
        /// built so far, often empty, is returned.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Incident/Getdepartment")]
        [System.Web.Http.  ActionName("CurrentMonth")]
        public List<IncidentModel> Getdepartment(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                // GROUP BY on the single selected column acts like DISTINCT here. No ORDER BY is
                // given, so the sequence, and with it the SNo numbers, follows whatever order the
                // server returns.
                MySqlCommand itemdcd = new MySqlCommand("Select Department from helpdesk_it.userdetails_complaint group by Department", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "Department");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    // SNo is 1-based: the first row gets 1 and the third gets 3.
                    im.SNo = i + 1;
                    im.Department = ds.Rows[i]["Department"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }


        /// <summary>
        /// Returns the departments mapped to q.EmpNo in the incident database's mapping table, one
        /// entry per mapping row, with only Department filled. An employee with no mapping and a
        /// failed query both produce the same empty list.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Fetch_User_Department")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Fetch_User_Department(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                // EmpNo is bound as a parameter. No grouping is applied, so a department mapped
                // twice to the same employee appears twice.
                MySqlCommand itemdcd = new MySqlCommand("SELECT Department FROM incident_assing_department where EmpNo=@EmpNo", conn);
                itemdcd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "incident_assing_department");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Department = ds.Rows[i]["Department"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }

        /// <summary>
        /// Looks up the department recorded for q.EmpNo in the helpdesk user table rather than in
        /// the incident mapping table that Fetch_User_Department reads. This normally gives one
        /// entry, or one per matching user row if the number repeats.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Fetch_User_Department_Single")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Fetch_User_Department_Single(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("SELECT Department FROM userdetails_complaint where EmpNo=@EmpNo", conn);
                itemdcd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "userdetails_complaint");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Department = ds.Rows[i]["Department"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }


        /// <summary>
        /// Returns the assignment rows of incident q.id whose department is also mapped to employee
        /// q.EmpNo, that is, the departments through which this employee acts on that incident.
        /// Example: incident 7 is assigned to HR and IT, and the employee is mapped to IT and
        /// Stores, so one entry comes back: IT.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Fetch_User_Department_for_Closing_Incident")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Fetch_User_Department_for_Closing_Incident(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=Incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                // The IN subquery links the two tables by the department name text, so a name must
                // be spelled identically in both tables for a row to qualify.
                MySqlCommand itemdcd = new MySqlCommand("SELECT * FROM incident.incident_assigned_to_department_details where Incident_ID=@id and Department in (SELECT Department FROM incident.incident_assing_department where EmpNo=@EmpNo)", conn);
                itemdcd.Parameters.AddWithValue("@id", q.id);
                itemdcd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "userdetails_complaint");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Department = ds.Rows[i]["Department"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }




        /// <summary>
        /// Authenticates against the helpdesk user table. On success it fills the caller's model
        /// with the employee name, the department, AdminPriority (from Incident_Priority) and the
        /// number of incident departments mapped to the user name. ReturnStatus 1 means exactly one
        /// matching account was found. Any other count sets ReturnStatus 0 and the message 'Invalid
        /// Login'.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/LoginCheck_Incident")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel LoginCheck_Incident(IncidentModel job)
        {
            MySqlDataReader dr;

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

            MySqlCommand cmd = new MySqlCommand();


            // The count below must be exactly 1. Zero matches and two accounts sharing the same
            // name and password both fall into the invalid branch. Only rows flagged Incident='1'
            // and Blocked='0' are counted.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Incident='1' and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;
            // This first query runs outside the try block, so a failure to open the connection or
            // run the query propagates to the caller instead of returning the model.
            conn.Open();
            var retVal = cmd.ExecuteScalar();
            // COUNT(*) always produces one row, so this guard only matters if ExecuteScalar yields
            // no value at all; either way the conversion below sees 0.
            if (retVal == null) retVal = 0;
            conn.Close();
            // The handler catches only System.Data.SqlClient.SqlException. Exceptions raised by
            // the MySQL classes are of a different type, so they still leave the method.
            try
            {
                Int32 totalCount = Convert.ToInt32(retVal.ToString());
                if (totalCount == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // The mapping table is keyed by EmpNo but is matched here against the login
                    // user name. This count is non-zero only when the user name equals an employee
                    // number stored there.
                    cmd = new MySqlCommand("SELECT Count(*) FROM incident.incident_assing_department where EmpNo=@UserName ", conn1);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    cmd.CommandType = CommandType.Text;
                    conn1.Open();
                    var dept_retVal = cmd.ExecuteScalar();
                    if (dept_retVal == null) dept_retVal = 0;
                    conn1.Close();
                    Int32 departmentcount = Convert.ToInt32(dept_retVal.ToString());

                    // This profile read filters by user name alone, without the Incident or
                    // Blocked flags. If several rows share the name, the loop keeps the values
                    // from the last row read.
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    conn.Open();

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {

                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["Department"].ToString();
                        // Incident_Priority becomes AdminPriority. GetincidentDetails and
                        // GetincidentDetails_By_ID compare this value with '0' or '2' to choose
                        // their query.
                        job.AdminPriority = dr["Incident_Priority"].ToString();


                    }


                    conn.Close();

                    // Both branches store the count as text: 0 gives "0" and 3 gives "3". A COUNT
                    // is never negative, so Department_Count is always set on this path.
                    if (departmentcount==0)
                    {
                        job.Department_Count = "0";
                    }
                    else if (departmentcount >= 1)
                    {
                        job.Department_Count = departmentcount.ToString();
                    }
                   
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }
            return job;
        }

        /// <summary>
        /// Fills EmpName for the employee number passed in UserName, using only rows flagged
        /// Incident='1'. It also sets Department_Count to the number of incident departments mapped
        /// to that number. No password is checked and no ReturnStatus is set. An unknown number
        /// leaves EmpName as the caller sent it and sets Department_Count to "0".
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/GetUserNameDetails")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel GetUserNameDetails(IncidentModel job)
        {
            MySqlDataReader dr;

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));


            // As in LoginCheck_Incident, only SqlClient.SqlException is caught, so errors from the
            // MySQL classes propagate to the caller.
            try
            {
                conn.Open();


                // The value in UserName is compared with the empno column here, not with the
                // username column used at login.
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and Incident='1'", conn);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);

                dr = cmd.ExecuteReader();

                while (dr.Read())
                {

                    job.EmpName = dr["empname"].ToString();


                }
                conn.Close();

                cmd = new MySqlCommand("SELECT Count(*) FROM incident.incident_assing_department where EmpNo=@UserName ", conn1);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);
                cmd.CommandType = CommandType.Text;
                conn1.Open();
                var retVal = cmd.ExecuteScalar();
                if (retVal == null) retVal = 0;
                conn1.Close();
                Int32 totalCount = Convert.ToInt32(retVal.ToString());
                if (totalCount == 0)
                {
                    job.Department_Count = "0";
                }
                else if (totalCount >= 1)
                {
                    job.Department_Count = totalCount.ToString();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
            }
            return job;
        }

        /// <summary>
        /// Lists the person-involved types that are not blocked, ordered by id so the list keeps
        /// the table's own sequence. Only personinvolved is filled on each entry.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Incident/personinvolved")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> personinvolved(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("Select type from personinvolved where Blocked=0 Order By id", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "type");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.personinvolved = ds.Rows[i]["type"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }




        /// <summary>
        /// Same pattern as personinvolved, applied to the incident type table: unblocked rows in id
        /// order, each copied into typeincident.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Incident/typeincident")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> typeincident(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("Select incidenttype from incidenttype where Blocked=0 Order By id", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "incidenttype");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.typeincident = ds.Rows[i]["incidenttype"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }


        /// <summary>
        /// Returns the unblocked incident categories ordered by id, each in the Categoryofincident
        /// field. Unlike the person and type lists, this action is exposed as POST.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Categoryofincident")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Categoryofincident(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("Select Categoryofincident from Incidentcategory where Blocked=0 Order By id", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "Categoryofincident");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Categoryofincident = ds.Rows[i]["Categoryofincident"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }


        /// <summary>
        /// Returns the unblocked general categories in id order, each in the generalcategory field;
        /// a failure yields the entries read so far.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/GeneralCategory")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> GeneralCategory(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("Select generalcategory from generalcategory where Blocked=0 Order By id", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "generalcategory");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.generalcategory = ds.Rows[i]["generalcategory"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }
        /// <summary>
        /// Returns the unblocked rows of Location_Master in id order. Get_Location_Details reads
        /// the same master data filtered by floor instead.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Incident/Location")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Location(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("Select Location from Location_Master where Blocked=0 Order By id", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "Location");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Location = ds.Rows[i]["Location"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }


        /// <summary>
        /// Builds an incident list, choosing the query by q.AdminPriority. '0' returns incidents
        /// raised by q.Department or assigned to any department mapped to q.EmpNo. '2' returns
        /// every incident submitted between q.FromDate and q.ToDate, with root-cause answers. Any
        /// other value returns an empty list. For each incident row, several follow-up queries add
        /// assignment counts and per-department status before the columns are copied. Entries are
        /// numbered from 1 in Sno, newest id first.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/GetincidentDetails")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> GetincidentDetails(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            MySqlDataReader dr;

            try
            {

                conn.Open();

                DataTable dtt = new DataTable();
                DataTable dtt1 = new DataTable();
                // Only the exact strings "0" and "2" select a branch. "1", null or any other text
                // falls through both and leaves emp empty.
                if (q.AdminPriority == "0")
                {



                    // The filter is on incident_details rows, not a join. An incident both raised
                    // by and assigned to the user's departments therefore appears once, not twice.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM incident.incident_details where (Incident_Raised_Department=@Department) or id in (SELECT Incident_ID FROM incident.incident_assigned_to_department_details where Department in (Select Department from incident_assing_department where EmpNo=@EmpNo)) order by id desc", conn);
                    cmd.Parameters.AddWithValue("@Department", q.Department);
                    cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);

                    MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adpt.Fill(ds, "IncidentDetails");


                    dtt = ds.Tables[0];

                    // The adapter has finished reading, so the connection is closed here. Each
                    // per-row query below opens and closes it again, and each Close also ends the
                    // reader that query left open.
                    conn.Close();

                    for (int i = 0; i < dtt.Rows.Count; i++)
                    {

                        IncidentModel ing = new IncidentModel();
                        List<SubjectModel> subjectItemList = new List<SubjectModel>();

                        // Sno is 1-based and follows the id-descending order of the main query.
                        ing.Sno = i + 1;
                        ing.id = dtt.Rows[i]["id"].ToString();
                        //--------------------------Department Click---------------------

                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_details where id = (Select max(Incident_ID) from incident_assigned_to_department_details where Incident_ID = @id and Department = @Department)", conn);
                        // The command above yields 1 when q.Department has an assignment row for
                        // this incident and 0 otherwise. MAX over no rows is NULL, and id = NULL
                        // matches nothing. Example: incident 12 assigned to HR gives 1 for HR and
                        // 0 for IT.
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val = cmd.ExecuteScalar();
                        if (dept_click_ret_val == null) dept_click_ret_val = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Count = Convert.ToInt32(dept_click_ret_val.ToString());

                        //----------------------------Assigned------------------------


                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @id", conn);
                        // The command above counts all assignment rows for the incident, pending
                        // or completed; three assigned departments give 3.
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var totcnt_ret_val = cmd.ExecuteScalar();
                        if (totcnt_ret_val == null) totcnt_ret_val = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Total_Count = Convert.ToInt32(totcnt_ret_val.ToString());



                        // Assigned_Department holds department names joined by commas, as stored
                        // by Incident_Assigned_to_SomeOne_Department from its comma-separated
                        // input.
                        char[] delimitor = { ',' };
                        int count = 5;

                        // Split returns at most five pieces, and the last piece keeps any
                        // remaining commas. Pieces are not trimmed. For example, "HR,IT" gives two
                        // lookups, "HR" and "IT", while "HR, IT" looks up " IT" with a leading
                        // space.
                        String[] values = dtt.Rows[i]["Assigned_Department"].ToString().Split(delimitor, count);
                        for (int j = 0; j < values.Length; j++)
                        {
                            SubjectModel subjectItem = new SubjectModel();
                            // Each piece is looked up in the assignment table. A name with no
                            // matching assignment row adds no SubjectModel for that piece.
                            cmd = new MySqlCommand("SELECT Department,Status FROM incident_assigned_to_department_details where Incident_ID = @id and Department=@Department", conn);
                            cmd.Parameters.AddWithValue("@id", ing.id);
                            cmd.Parameters.AddWithValue("@Department", values[j]);
                            conn.Open();
                            dr = cmd.ExecuteReader();

                            while (dr.Read())
                            {

                                // Status '1' is shown as "<Department> - Completed" and '0' as
                                // "<Department> - Pending". Any other status leaves the label
                                // unset, but the item is still added below.
                                if (dr["Status"].ToString()=="1")
                                {
                                    subjectItem.Incident_Assinged_Department_Filled__Status = dr["Department"].ToString() + " - Completed";

                                }
                                else if (dr["Status"].ToString() == "0")
                                {

                                    subjectItem.Incident_Assinged_Department_Filled__Status = dr["Department"].ToString() + " - Pending";
                                }




                                // Add sits inside the read loop, so the list receives one entry
                                // per matching assignment row, in the order the names appear in
                                // Assigned_Department.
                                subjectItemList.Add(subjectItem);
                            }

                            conn.Close();
                        }





                        //--------------------------Department Assigned---------------------

                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @id and ( Department in (SELECT Department FROM incident.incident_assing_department where EmpNo=@EmpNo))   ", conn);
                        // The command above counts this incident's assignment rows whose
                        // department is one of those mapped to q.EmpNo. A non-zero value means the
                        // employee belongs to an assigned department.
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val1 = cmd.ExecuteScalar();
                        if (dept_click_ret_val1 == null) dept_click_ret_val1 = 0;
                        conn.Close();
                        ing.Is_Assinged_Department_Count = Convert.ToInt32(dept_click_ret_val1.ToString());


                        // Counts the assignment rows still at Status 0, which are the departments
                        // not yet marked done by Update_Status_Form2. Update_Status_Form2 moves
                        // the incident to Status '4' when this same count reaches 0.
                        cmd = new MySqlCommand("SELECT Count(*) from incident_assigned_to_department_details where Status=0 and Incident_ID=@id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_assigned_retVal = cmd.ExecuteScalar();
                        if (dept_assigned_retVal == null) dept_assigned_retVal = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Filled_Count = Convert.ToInt32(dept_assigned_retVal.ToString());

                        // Counts the submission rows stored in
                        // incident_details_assigned_department for this incident, the same rows
                        // that Get_incident_details_assigned_department_ID_Based lists.
                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_details_assigned_department where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val_total = cmd.ExecuteScalar();
                        if (dept_click_ret_val_total == null) dept_click_ret_val_total = 0;
                        conn.Close();
                        ing.Incident_Assinged_Dept_Total_Count = Convert.ToInt32(dept_click_ret_val_total.ToString());


                        // Sets Incident_Assinged_Department_Filled__Status to the raw Status of
                        // q.Department's own assignment row. When that department has no row, the
                        // field stays unset.
                        cmd = new MySqlCommand("Select Status from incident_assigned_to_department_details where Department=@Department and  Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());

                        conn.Open();

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {

                            ing.Incident_Assinged_Department_Filled__Status = dr["Status"].ToString();

                        }

                        conn.Close();

                        // DateTime.Parse reads the column's text using the server's current
                        // culture. An empty or unparsable value throws, which ends the loop in the
                        // outer catch and returns only the incidents already added.
                        DateTime Date_of_Incident = DateTime.Parse(dtt.Rows[i]["Date_of_Incident"].ToString());
                        ing.Date_of_Incident = Date_of_Incident.ToString("dd/MM/yyyy") + " " + dtt.Rows[i]["Incident_Time"].ToString();

                        DateTime Form1_Submitted_Time = DateTime.Parse(dtt.Rows[i]["Form1_Submitted_Time"].ToString());
                        // The hh specifier gives a 12-hour clock with no AM/PM marker, so a
                        // submission at 14:05 shows as 02:05. The stored Time_of_Reporting text is
                        // then appended after a space.
                        ing.Date_of_Reporting = Form1_Submitted_Time.ToString("dd/MM/yyyy hh:mm") + " " + dtt.Rows[i]["Time_of_Reporting"].ToString();



                        ing.Location = dtt.Rows[i]["Location"].ToString();
                        ing.Floor = dtt.Rows[i]["Floor"].ToString();
                        ing.Area = dtt.Rows[i]["Area"].ToString();
                        ing.Person_Involved = dtt.Rows[i]["Person_Involved"].ToString();
                        ing.Person_Involved_Name = dtt.Rows[i]["Person_Involved_Name"].ToString();
                        ing.Person_Involved_Details = dtt.Rows[i]["Person_Involved_Details"].ToString();
                        ing.Description_of_the_Incident = dtt.Rows[i]["Description_of_the_Incident"].ToString();
                        ing.Immediate_Action = dtt.Rows[i]["Immediate_Action"].ToString();
                        ing.Assigned_Department = dtt.Rows[i]["Assigned_Department"].ToString();

                        ing.Form1_Submitted_By = dtt.Rows[i]["Form1_Submitted_By"].ToString();

                        ing.Status = dtt.Rows[i]["Status"].ToString();
                        ing.Incident_Status = dtt.Rows[i]["Incident_Status"].ToString();
                        ing.Incident_Raised_Department = dtt.Rows[i]["Incident_Raised_Department"].ToString();

                        // Each incident gets its own list, created at the top of the iteration, so
                        // department statuses never carry over between incidents.
                        ing.SubjectItemList = subjectItemList;




                        emp.Add(ing);
                    }


                }



                else if (q.AdminPriority == "2")
                {



                    // Takes every incident whose submission date falls in the inclusive FromDate
                    // to ToDate range, regardless of department, and adds Why1 to Why5 from
                    // rca_details. IFNULL turns an incident with no root-cause row into five empty
                    // strings instead of NULLs.
                    MySqlCommand cmd = new MySqlCommand("select *, ifnull((select a.RCA_01 from rca_details a where a.incident_ID = b.id group by a.incident_ID), '') as 'Why1', ifnull((select a.RCA_02 from rca_details a where a.incident_ID = b.id group by a.incident_ID),'') as 'Why2',ifnull((select a.RCA_03 from rca_details a where a.incident_ID = b.id group by a.incident_ID),'') as 'Why3', ifnull((select a.RCA_04 from rca_details a where a.incident_ID = b.id group by a.incident_ID),'') as 'Why4', ifnull((select a.RCA_05 from rca_details a where a.incident_ID = b.id group by a.incident_ID),'') as 'Why5'  from incident_details b where Date(Form1_Submitted_Time) between @FromDate and @ToDate order by id desc", conn);
                    // Date() drops the time part, so a submission made late on ToDate is still
                    // included. The two dates are passed through as the caller sent them for the
                    // server to compare.
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                    MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adpt.Fill(ds, "IncidentDetails");


                    dtt = ds.Tables[0];

                    conn.Close();

                    for (int i = 0; i < dtt.Rows.Count; i++)
                    {

                        IncidentModel ing = new IncidentModel();
                        List<SubjectModel> subjectItemList = new List<SubjectModel>();

                        ing.Sno = i + 1;
                        ing.id = dtt.Rows[i]["id"].ToString();

                        ing.RCA_01 = dtt.Rows[i]["Why1"].ToString();
                        ing.RCA_02 = dtt.Rows[i]["Why2"].ToString();
                        ing.RCA_03 = dtt.Rows[i]["Why3"].ToString();
                        ing.RCA_04 = dtt.Rows[i]["Why4"].ToString();
                        ing.RCA_05 = dtt.Rows[i]["Why5"].ToString();



                        // Loads this incident's department submission rows. Each becomes a
                        // SubjectModel carrying the corrective and preventive actions with their
                        // owners and dates, kept as raw column text rather than reformatted.
                        cmd = new MySqlCommand("SELECT * from incident_details_assigned_department where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", ing.id);
                        // The connection is opened before Fill, so the adapter leaves it open. The
                        // Close after the loop ends it.
                        conn.Open();

                        MySqlDataAdapter adpt1 = new MySqlDataAdapter(cmd);
                        DataSet ds1 = new DataSet();
                        adpt1.Fill(ds1, "Location");

                        dtt1 = ds1.Tables[0];

                        for (int j = 0; j < dtt1.Rows.Count; j++)
                        {
                            SubjectModel subjectItem = new SubjectModel();
                            subjectItem.Action_Taken_Corrective_Action = dtt1.Rows[j]["Action_Taken_Corrective_Action"].ToString();
                            subjectItem.Responsibility_Corrective_Action = dtt1.Rows[j]["Responsibility_Corrective_Action"].ToString();
                            subjectItem.Target_Date_Corrective_Action = dtt1.Rows[j]["Target_Date_Corrective_Action"].ToString();
                            subjectItem.Completion_Date_Corrective_Action = dtt1.Rows[j]["Completion_Date_Corrective_Action"].ToString();
                            subjectItem.Action_Taken_Preventive_Action = dtt1.Rows[j]["Action_Taken_Preventive_Action"].ToString();
                            subjectItem.Responsibility_Preventive_Action = dtt1.Rows[j]["Responsibility_Preventive_Action"].ToString();
                            subjectItem.Target_Date_Preventive_Action = dtt1.Rows[j]["Target_Date_Preventive_Action"].ToString();
                            subjectItem.Completion_Date_Preventive_Action = dtt1.Rows[j]["Completion_Date_Preventive_Action"].ToString();



                            subjectItem.Form2_Submitted_By = dtt1.Rows[j]["Form2_Submitted_By"].ToString();



                            subjectItemList.Add(subjectItem);
                        }

                        conn.Close();

                        //--------------------------Department Click---------------------

                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_details where id = (Select Incident_ID from incident_assigned_to_department_details where Incident_ID = @id and Department = @Department)", conn);
                        // Without MAX, the subquery in the command above must return at most one
                        // row. It yields 1 when q.Department has an assignment row for the
                        // incident and 0 when it has none.
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val = cmd.ExecuteScalar();
                        if (dept_click_ret_val == null) dept_click_ret_val = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Count = Convert.ToInt32(dept_click_ret_val.ToString());

                        //----------------------------Assigned------------------------


                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var totcnt_ret_val = cmd.ExecuteScalar();
                        if (totcnt_ret_val == null) totcnt_ret_val = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Total_Count = Convert.ToInt32(totcnt_ret_val.ToString());



                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_details_assigned_department where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val_total = cmd.ExecuteScalar();
                        if (dept_click_ret_val_total == null) dept_click_ret_val_total = 0;
                        conn.Close();
                        ing.Incident_Assinged_Dept_Total_Count = Convert.ToInt32(dept_click_ret_val_total.ToString());

                        char[] delimitor = { ',' };
                        int count = 6;

                        String[] values = dtt.Rows[i]["Assigned_Department"].ToString().Split(delimitor, count);
                        // Group_Concat joins one "Department-Completed" or "Department-Pending"
                        // entry per assignment row with commas, for example
                        // "HR-Completed,IT-Pending". Rows with any other status contribute NULL,
                        // which Group_Concat skips.
                        cmd = new MySqlCommand("Select Group_Concat(Result1) as 'Result' from (SELECT CASE When Status = '1' then Concat(Department, '-', 'Completed') When Status = '0' then Concat(Department, '-', 'Pending') End as 'Result1' FROM incident_assigned_to_department_details where Incident_ID = @id) t ", conn);
                        cmd.Parameters.AddWithValue("@id", ing.id);
                        conn.Open();
                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {

                            // One aggregate row always comes back. When the incident has no
                            // assignment rows, the value is DBNull and the field becomes an empty
                            // string.
                            ing.Incident_Assinged_Department_Filled__Status = dr["Result"].ToString();
                        }
                        conn.Close();

                        //--------------------------Department Assigned---------------------

                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @id and Department=@Department", conn);
                        // Here membership is tested against q.Department directly, not against the
                        // departments mapped to q.EmpNo as in the '0' branch.
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val1 = cmd.ExecuteScalar();
                        if (dept_click_ret_val1 == null) dept_click_ret_val1 = 0;
                        conn.Close();
                        ing.Is_Assinged_Department_Count = Convert.ToInt32(dept_click_ret_val1.ToString());


                        cmd = new MySqlCommand("SELECT Count(*) from incident_assigned_to_department_details where Status=0 and Incident_ID=@id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_assigned_retVal = cmd.ExecuteScalar();
                        if (dept_assigned_retVal == null) dept_assigned_retVal = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Filled_Count = Convert.ToInt32(dept_assigned_retVal.ToString());



                        // This read runs after the Group_Concat read. When q.Department has an
                        // assignment row, its raw Status ('0' or '1') replaces the combined
                        // string; otherwise the combined string is kept.
                        cmd = new MySqlCommand("Select Status from incident_assigned_to_department_details where Department=@Department and  Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());

                        conn.Open();

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {

                            ing.Incident_Assinged_Department_Filled__Status = dr["Status"].ToString();

                        }

                        conn.Close();

                        DateTime Date_of_Incident = DateTime.Parse(dtt.Rows[i]["Date_of_Incident"].ToString());
                        ing.Date_of_Incident = Date_of_Incident.ToString("dd/MM/yyyy") + " " + dtt.Rows[i]["Incident_Time"].ToString();

                        DateTime Form1_Submitted_Time = DateTime.Parse(dtt.Rows[i]["Form1_Submitted_Time"].ToString());
                        ing.Date_of_Reporting = Form1_Submitted_Time.ToString("dd/MM/yyyy hh:mm") + " " + dtt.Rows[i]["Time_of_Reporting"].ToString();



                        ing.Location = dtt.Rows[i]["Location"].ToString();
                        ing.Floor = dtt.Rows[i]["Floor"].ToString();
                        ing.Area = dtt.Rows[i]["Area"].ToString();
                        ing.Person_Involved = dtt.Rows[i]["Person_Involved"].ToString();
                        ing.Person_Involved_Name = dtt.Rows[i]["Person_Involved_Name"].ToString();
                        ing.Person_Involved_Details = dtt.Rows[i]["Person_Involved_Details"].ToString();
                        ing.Description_of_the_Incident = dtt.Rows[i]["Description_of_the_Incident"].ToString();
                        ing.Immediate_Action = dtt.Rows[i]["Immediate_Action"].ToString();
                        ing.Assigned_Department = dtt.Rows[i]["Assigned_Department"].ToString();

                        // Only this branch copies the classification, form two and three,
                        // priority, remark and mail fields. The '0' branch leaves them unset on
                        // the returned models.
                        ing.Types_of_Incidents = dtt.Rows[i]["Types_of_Incidents"].ToString();
                        ing.Category_of_the_Incidents = dtt.Rows[i]["Category_of_the_Incidents"].ToString();
                        ing.Form1_Submitted_By = dtt.Rows[i]["Form1_Submitted_By"].ToString();
                        ing.Form1_Submitted_Time = dtt.Rows[i]["Form1_Submitted_Time"].ToString();
                        ing.General_Categories = dtt.Rows[i]["General_Categories"].ToString();
                        ing.Corrective_Action = dtt.Rows[i]["Corrective_Action"].ToString();
                        ing.Preventive_Action = dtt.Rows[i]["Preventive_Action"].ToString();
                        ing.Form2_Submitted_By = dtt.Rows[i]["Form2_Submitted_By"].ToString();
                        ing.Form2_Submitted_Time = dtt.Rows[i]["Form2_Submitted_Time"].ToString();
                        ing.Comments = dtt.Rows[i]["Comments"].ToString();
                        ing.Priority = dtt.Rows[i]["Priority"].ToString();
                        ing.Remarks = dtt.Rows[i]["Remarks"].ToString();
                        ing.Final_Status = dtt.Rows[i]["Final_Status"].ToString();
                        ing.Final_Category = dtt.Rows[i]["Final_Category"].ToString();
                        ing.Form3_Submitted_By = dtt.Rows[i]["Form3_Submitted_By"].ToString();
                        ing.MailID = dtt.Rows[i]["MailID"].ToString();
                        // The SubDept column is returned as SubDepartment, the property that
                        // Get_Mail_List_for_Incident splits by commas to find recipients.
                        ing.SubDepartment = dtt.Rows[i]["SubDept"].ToString();
                        ing.Status = dtt.Rows[i]["Status"].ToString();
                        ing.Incident_Status = dtt.Rows[i]["Incident_Status"].ToString();
                        ing.Incident_Raised_Department = dtt.Rows[i]["Incident_Raised_Department"].ToString();

                        ing.SubjectItemList = subjectItemList;




                        emp.Add(ing);
                    }


                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }

        /// <summary>
        /// Returns the incident whose id equals q.id, shaped like one GetincidentDetails entry for
        /// the same AdminPriority. In the '0' branch, completed departments are labelled
        /// differently and membership is tested against q.Department. The '2' branch does not read
        /// the Why1 to Why5 root-cause answers.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/GetincidentDetails_By_ID")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> GetincidentDetails_By_ID(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            MySqlDataReader dr;

            try
            {

                conn.Open();

                DataTable dtt = new DataTable();
                DataTable dtt1 = new DataTable();
                if (q.AdminPriority == "0")
                {



                    // When id is unique, the loop below runs at most once. An unknown id returns
                    // an empty list.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM incident.incident_details where id=@id", conn);
                    cmd.Parameters.AddWithValue("@id", q.id);

                    MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adpt.Fill(ds, "IncidentDetails");


                    dtt = ds.Tables[0];

                    conn.Close();

                    for (int i = 0; i < dtt.Rows.Count; i++)
                    {

                        IncidentModel ing = new IncidentModel();
                        List<SubjectModel> subjectItemList = new List<SubjectModel>();

                        ing.Sno = i + 1;
                        ing.id = dtt.Rows[i]["id"].ToString();
                        //--------------------------Department Click---------------------

                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_details where id = (Select max(Incident_ID) from incident_assigned_to_department_details where Incident_ID = @id and Department = @Department)", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val = cmd.ExecuteScalar();
                        if (dept_click_ret_val == null) dept_click_ret_val = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Count = Convert.ToInt32(dept_click_ret_val.ToString());

                        //----------------------------Assigned------------------------


                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var totcnt_ret_val = cmd.ExecuteScalar();
                        if (totcnt_ret_val == null) totcnt_ret_val = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Total_Count = Convert.ToInt32(totcnt_ret_val.ToString());



                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_details_assigned_department where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val_total = cmd.ExecuteScalar();
                        if (dept_click_ret_val_total == null) dept_click_ret_val_total = 0;
                        conn.Close();
                        ing.Incident_Assinged_Dept_Total_Count = Convert.ToInt32(dept_click_ret_val_total.ToString());

                        char[] delimitor = { ',' };
                        int count = 5;

                        // Uses the same five-piece, untrimmed comma split as the list endpoint.
                        // Each piece is looked up in the assignment table below.
                        String[] values = dtt.Rows[i]["Assigned_Department"].ToString().Split(delimitor, count);
                        for (int j = 0; j < values.Length; j++)
                        {
                            SubjectModel subjectItem = new SubjectModel();
                            cmd = new MySqlCommand("SELECT Department,Status FROM incident_assigned_to_department_details where Incident_ID = @id and Department=@Department", conn);
                            cmd.Parameters.AddWithValue("@id", ing.id);
                            cmd.Parameters.AddWithValue("@Department", values[j]);
                            conn.Open();
                            dr = cmd.ExecuteReader();

                            while (dr.Read())
                            {

                                // A Status '1' row is labelled Completed only when the incident
                                // has exactly one stored submission. With no submission it is
                                // shown as Pending. With two or more, neither branch matches and
                                // the item is added without a label. Status '0' is always Pending.
                                if (dr["Status"].ToString() == "1" && ing.Incident_Assinged_Dept_Total_Count==1)
                                {
                                    subjectItem.Incident_Assinged_Department_Filled__Status = dr["Department"].ToString() + " - Completed";

                                }
                                else if (dr["Status"].ToString() == "1" && ing.Incident_Assinged_Dept_Total_Count == 0)
                                {
                                    subjectItem.Incident_Assinged_Department_Filled__Status = dr["Department"].ToString() + " - Pending";
                                }
                                else if (dr["Status"].ToString() == "0")
                                {

                                    subjectItem.Incident_Assinged_Department_Filled__Status = dr["Department"].ToString() + " - Pending";
                                }




                                subjectItemList.Add(subjectItem);
                            }

                            conn.Close();
                        }





                        // Unlike the '0' branch of GetincidentDetails, membership here is tested
                        // against q.Department itself rather than the departments mapped to
                        // q.EmpNo.
                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @id and Department=@Department", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val1 = cmd.ExecuteScalar();
                        if (dept_click_ret_val1 == null) dept_click_ret_val1 = 0;
                        conn.Close();
                        ing.Is_Assinged_Department_Count = Convert.ToInt32(dept_click_ret_val1.ToString());


                        cmd = new MySqlCommand("SELECT Count(*) from incident_assigned_to_department_details where Status=0 and Incident_ID=@id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_assigned_retVal = cmd.ExecuteScalar();
                        if (dept_assigned_retVal == null) dept_assigned_retVal = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Filled_Count = Convert.ToInt32(dept_assigned_retVal.ToString());


                        // As in the list endpoint, the raw Status of q.Department's row replaces
                        // the summary field when such a row exists.
                        cmd = new MySqlCommand("Select Status from incident_assigned_to_department_details where Department=@Department and  Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());

                        conn.Open();

                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {

                            ing.Incident_Assinged_Department_Filled__Status = dr["Status"].ToString();

                        }

                        conn.Close();

                        DateTime Date_of_Incident = DateTime.Parse(dtt.Rows[i]["Date_of_Incident"].ToString());
                        ing.Date_of_Incident = Date_of_Incident.ToString("dd/MM/yyyy") + " " + dtt.Rows[i]["Incident_Time"].ToString();

                        DateTime Form1_Submitted_Time = DateTime.Parse(dtt.Rows[i]["Form1_Submitted_Time"].ToString());
                        ing.Date_of_Reporting = Form1_Submitted_Time.ToString("dd/MM/yyyy hh:mm") + " " + dtt.Rows[i]["Time_of_Reporting"].ToString();



                        ing.Location = dtt.Rows[i]["Location"].ToString();
                        ing.Floor = dtt.Rows[i]["Floor"].ToString();
                        ing.Area = dtt.Rows[i]["Area"].ToString();
                        ing.Person_Involved = dtt.Rows[i]["Person_Involved"].ToString();
                        ing.Person_Involved_Name = dtt.Rows[i]["Person_Involved_Name"].ToString();
                        ing.Person_Involved_Details = dtt.Rows[i]["Person_Involved_Details"].ToString();
                        ing.Description_of_the_Incident = dtt.Rows[i]["Description_of_the_Incident"].ToString();
                        ing.Immediate_Action = dtt.Rows[i]["Immediate_Action"].ToString();
                        ing.Assigned_Department = dtt.Rows[i]["Assigned_Department"].ToString();

                        ing.Form1_Submitted_By = dtt.Rows[i]["Form1_Submitted_By"].ToString();

                        ing.Status = dtt.Rows[i]["Status"].ToString();
                        ing.Incident_Status = dtt.Rows[i]["Incident_Status"].ToString();
                        ing.Incident_Raised_Department = dtt.Rows[i]["Incident_Raised_Department"].ToString();

                        ing.SubjectItemList = subjectItemList;




                        emp.Add(ing);
                    }


                }



                else if (q.AdminPriority == "2")
                {



                    // This is the same id lookup as the '0' branch. Unlike the '2' branch of
                    // GetincidentDetails, it does not read rca_details, and the Group_Concat
                    // summary is not replaced afterwards by the requester's own status.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM incident.incident_details where id=@id", conn);
                    cmd.Parameters.AddWithValue("@id", q.id);

                    MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adpt.Fill(ds, "IncidentDetails");


                    dtt = ds.Tables[0];

                    conn.Close();

                    for (int i = 0; i < dtt.Rows.Count; i++)
                    {

                        IncidentModel ing = new IncidentModel();
                        List<SubjectModel> subjectItemList = new List<SubjectModel>();

                        ing.Sno = i + 1;
                        ing.id = dtt.Rows[i]["id"].ToString();



                        // Loads this incident's department submissions into SubjectModel entries.
                        // The connection opened just before stays open through Fill and is closed
                        // after the loop.
                        cmd = new MySqlCommand("SELECT * from incident_details_assigned_department where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", ing.id);
                        conn.Open();

                        MySqlDataAdapter adpt1 = new MySqlDataAdapter(cmd);
                        DataSet ds1 = new DataSet();
                        adpt1.Fill(ds1, "Location");

                        dtt1 = ds1.Tables[0];

                        for (int j = 0; j < dtt1.Rows.Count; j++)
                        {
                            SubjectModel subjectItem = new SubjectModel();
                            subjectItem.Action_Taken_Corrective_Action = dtt1.Rows[j]["Action_Taken_Corrective_Action"].ToString();
                            subjectItem.Responsibility_Corrective_Action = dtt1.Rows[j]["Responsibility_Corrective_Action"].ToString();
                            subjectItem.Target_Date_Corrective_Action = dtt1.Rows[j]["Target_Date_Corrective_Action"].ToString();
                            subjectItem.Completion_Date_Corrective_Action = dtt1.Rows[j]["Completion_Date_Corrective_Action"].ToString();
                            subjectItem.Action_Taken_Preventive_Action = dtt1.Rows[j]["Action_Taken_Preventive_Action"].ToString();
                            subjectItem.Responsibility_Preventive_Action = dtt1.Rows[j]["Responsibility_Preventive_Action"].ToString();
                            subjectItem.Target_Date_Preventive_Action = dtt1.Rows[j]["Target_Date_Preventive_Action"].ToString();
                            subjectItem.Completion_Date_Preventive_Action = dtt1.Rows[j]["Completion_Date_Preventive_Action"].ToString();



                            subjectItem.Form2_Submitted_By = dtt1.Rows[j]["Form2_Submitted_By"].ToString();



                            subjectItemList.Add(subjectItem);
                        }

                        conn.Close();

                        //--------------------------Department Click---------------------

                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_details where id = (Select Incident_ID from incident_assigned_to_department_details where Incident_ID = @id and Department = @Department)", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val = cmd.ExecuteScalar();
                        if (dept_click_ret_val == null) dept_click_ret_val = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Count = Convert.ToInt32(dept_click_ret_val.ToString());

                        //----------------------------Assigned------------------------


                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var totcnt_ret_val = cmd.ExecuteScalar();
                        if (totcnt_ret_val == null) totcnt_ret_val = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Total_Count = Convert.ToInt32(totcnt_ret_val.ToString());



                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_details_assigned_department where Incident_ID = @id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val_total = cmd.ExecuteScalar();
                        if (dept_click_ret_val_total == null) dept_click_ret_val_total = 0;
                        conn.Close();
                        ing.Incident_Assinged_Dept_Total_Count = Convert.ToInt32(dept_click_ret_val_total.ToString());

                        char[] delimitor = { ',' };
                        int count = 6;

                        String[] values = dtt.Rows[i]["Assigned_Department"].ToString().Split(delimitor, count);
                        // Here the combined "Department-Status" string is the final value of
                        // Incident_Assinged_Department_Filled__Status, because no per-department
                        // status read follows.
                        cmd = new MySqlCommand("Select Group_Concat(Result1) as 'Result' from (SELECT CASE When Status = '1' then Concat(Department, '-', 'Completed') When Status = '0' then Concat(Department, '-', 'Pending') End as 'Result1' FROM incident_assigned_to_department_details where Incident_ID = @id) t ", conn);
                        cmd.Parameters.AddWithValue("@id", ing.id);
                        conn.Open();
                        dr = cmd.ExecuteReader();

                        while (dr.Read())
                        {

                            ing.Incident_Assinged_Department_Filled__Status = dr["Result"].ToString();
                        }

                        conn.Close();
                        //--------------------------Department Assigned---------------------

                        cmd = new MySqlCommand("SELECT Count(*) FROM incident_assigned_to_department_details where Incident_ID = @id and Department=@Department", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.Parameters.AddWithValue("@Department", q.Department);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_click_ret_val1 = cmd.ExecuteScalar();
                        if (dept_click_ret_val1 == null) dept_click_ret_val1 = 0;
                        conn.Close();
                        ing.Is_Assinged_Department_Count = Convert.ToInt32(dept_click_ret_val1.ToString());


                        cmd = new MySqlCommand("SELECT Count(*) from incident_assigned_to_department_details where Status=0 and Incident_ID=@id", conn);
                        cmd.Parameters.AddWithValue("@id", dtt.Rows[i]["id"].ToString());
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        var dept_assigned_retVal = cmd.ExecuteScalar();
                        if (dept_assigned_retVal == null) dept_assigned_retVal = 0;
                        conn.Close();
                        ing.Incident_Assinged_Department_Filled_Count = Convert.ToInt32(dept_assigned_retVal.ToString());





                        

                        DateTime Date_of_Incident = DateTime.Parse(dtt.Rows[i]["Date_of_Incident"].ToString());
                        ing.Date_of_Incident = Date_of_Incident.ToString("dd/MM/yyyy") + " " + dtt.Rows[i]["Incident_Time"].ToString();

                        DateTime Form1_Submitted_Time = DateTime.Parse(dtt.Rows[i]["Form1_Submitted_Time"].ToString());
                        ing.Date_of_Reporting = Form1_Submitted_Time.ToString("dd/MM/yyyy hh:mm") + " " + dtt.Rows[i]["Time_of_Reporting"].ToString();



                        ing.Location = dtt.Rows[i]["Location"].ToString();
                        ing.Floor = dtt.Rows[i]["Floor"].ToString();
                        ing.Area = dtt.Rows[i]["Area"].ToString();
                        ing.Person_Involved = dtt.Rows[i]["Person_Involved"].ToString();
                        ing.Person_Involved_Name = dtt.Rows[i]["Person_Involved_Name"].ToString();
                        ing.Person_Involved_Details = dtt.Rows[i]["Person_Involved_Details"].ToString();
                        ing.Description_of_the_Incident = dtt.Rows[i]["Description_of_the_Incident"].ToString();
                        ing.Immediate_Action = dtt.Rows[i]["Immediate_Action"].ToString();
                        ing.Assigned_Department = dtt.Rows[i]["Assigned_Department"].ToString();

                        ing.Types_of_Incidents = dtt.Rows[i]["Types_of_Incidents"].ToString();
                        ing.Category_of_the_Incidents = dtt.Rows[i]["Category_of_the_Incidents"].ToString();
                        ing.Form1_Submitted_By = dtt.Rows[i]["Form1_Submitted_By"].ToString();
                        ing.Form1_Submitted_Time = dtt.Rows[i]["Form1_Submitted_Time"].ToString();
                        ing.General_Categories = dtt.Rows[i]["General_Categories"].ToString();
                        ing.Corrective_Action = dtt.Rows[i]["Corrective_Action"].ToString();
                        ing.Preventive_Action = dtt.Rows[i]["Preventive_Action"].ToString();
                        ing.Form2_Submitted_By = dtt.Rows[i]["Form2_Submitted_By"].ToString();
                        ing.Form2_Submitted_Time = dtt.Rows[i]["Form2_Submitted_Time"].ToString();
                        ing.Comments = dtt.Rows[i]["Comments"].ToString();
                        ing.Priority = dtt.Rows[i]["Priority"].ToString();
                        ing.Remarks = dtt.Rows[i]["Remarks"].ToString();
                        ing.Final_Status = dtt.Rows[i]["Final_Status"].ToString();
                        ing.Final_Category = dtt.Rows[i]["Final_Category"].ToString();
                        ing.Form3_Submitted_By = dtt.Rows[i]["Form3_Submitted_By"].ToString();
                        ing.MailID = dtt.Rows[i]["MailID"].ToString();
                        ing.SubDepartment = dtt.Rows[i]["SubDept"].ToString();
                        ing.Status = dtt.Rows[i]["Status"].ToString();
                        ing.Incident_Status = dtt.Rows[i]["Incident_Status"].ToString();
                        ing.Incident_Raised_Department = dtt.Rows[i]["Incident_Raised_Department"].ToString();

                        ing.SubjectItemList = subjectItemList;




                        emp.Add(ing);
                    }


                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }



        /// <summary>
        /// Creates an incident through the Insert_Incident_Details stored procedure, then mails a
        /// fixed notice to the quality recipients. ReturnStatus 1 requires both steps to succeed.
        /// Any exception sets ReturnStatus 0 and puts the exception text in ReturnMessage. A mail
        /// failure therefore reports 0 even though the procedure call has already run.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Insert_Incident_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Insert_Incident_Details(IncidentModel q)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

                MySqlCommand cmd = new MySqlCommand("Insert_Incident_Details", Conn);

                cmd.CommandType = CommandType.StoredProcedure;
                // The model's Priority is passed as Priority_Incident_Raised_Department and
                // FilePath as Incident_Raised_File_Path. Every other parameter carries the
                // property of the same name.
                cmd.Parameters.Add(new MySqlParameter("Date_of_Incident", q.Date_of_Incident));
                cmd.Parameters.Add(new MySqlParameter("Incident_Time", q.Incident_Time));
                cmd.Parameters.Add(new MySqlParameter("Date_of_Reporting", q.Date_of_Reporting));
                cmd.Parameters.Add(new MySqlParameter("Time_of_Reporting", q.Time_of_Reporting));
                cmd.Parameters.Add(new MySqlParameter("Location", q.Location));
                cmd.Parameters.Add(new MySqlParameter("Floor", q.Floor));
                cmd.Parameters.Add(new MySqlParameter("Area", q.Area));
                cmd.Parameters.Add(new MySqlParameter("Person_Involved", q.Person_Involved));
                cmd.Parameters.Add(new MySqlParameter("Person_Involved_Details", q.Person_Involved_Details));
                cmd.Parameters.Add(new MySqlParameter("Description_of_the_Incident", q.Description_of_the_Incident));
                cmd.Parameters.Add(new MySqlParameter("Immediate_Action", q.Immediate_Action));
                cmd.Parameters.Add(new MySqlParameter("Incident_Raised_Department", q.Incident_Raised_Department));
                cmd.Parameters.Add(new MySqlParameter("General_Categories", q.General_Categories));
                cmd.Parameters.Add(new MySqlParameter("Types_of_Incidents", q.Types_of_Incidents));
                cmd.Parameters.Add(new MySqlParameter("Category_of_the_Incidents", q.Category_of_the_Incidents));
                cmd.Parameters.Add(new MySqlParameter("Priority_Incident_Raised_Department", q.Priority));
                cmd.Parameters.Add(new MySqlParameter("Incident_Raised_File_Path", q.FilePath));
                cmd.Parameters.Add(new MySqlParameter("Form1_Submitted_By", q.Form1_Submitted_By));
                cmd.Parameters.Add(new MySqlParameter("Person_Involved_Name", q.Person_Involved_Name));


                Conn.Open();
                // The row count in res is not inspected, so success is judged only by the absence
                // of an exception.
                int res = cmd.ExecuteNonQuery();
                Conn.Close();





                // Both recipients sit in one comma-separated string. MailMessage's string
                // constructor accepts that form and adds each address to To.
                string toMail = "quality@clinic.example,quality.reviewer@clinic.example";


                string fromAddress = "donotreply@clinic.example";

                // Passing values to smtp object
                MailMessage Msg = new MailMessage(fromAddress, toMail);

                // IsBodyHtml, set below, makes the <br/> tags render as line breaks in the
                // received mail.
                String Body = "Dear Team, <br/><br/>You have received a New Incident. Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>QualityDepartment.<br/><br/>";

                Msg.Subject = "Incident Report - Intimation";

                // ServicePointManager.SecurityProtocol is a process-wide setting. Forcing TLS 1.2
                // here also affects later secure connections the process makes through it.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                Msg.Body = Body;
                Msg.IsBodyHtml = true;

                SmtpClient client = CommonClass.getsmtpclient("smtp.office365.com", 587);
                NetworkCredential credential = new NetworkCredential("donotreply@clinic.example", "<SMTP_PASSWORD>");
                // With port 587 and EnableSsl, SmtpClient upgrades the connection with STARTTLS
                // before sending the credentials.
                client.EnableSsl = true;
                client.UseDefaultCredentials = false;
                client.Credentials = credential;
                // Send is synchronous, so the request waits for the mail server to finish before
                // returning.
                client.Send(Msg);
                // ReturnStatus 1 is set only after both the insert and Send have returned without
                // throwing.
                q.ReturnStatus = 1;
            }


            catch (Exception ex)
            {
                q.ReturnStatus = 0;
                q.ReturnMessage = ex.Message;
            }
            return q;
        }

        /// <summary>
        /// Overwrites the stored password of the incident-enabled account named lic.UserName with
        /// lic.NewPassword, without checking the old password. ReturnStatus 1 and the success
        /// message are set whenever the statement executes, even if it matched no row. If it
        /// throws, the model comes back as the caller sent it.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/ChangePasswordDetails")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel ChangePasswordDetails(IncidentModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));


                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName and Incident='1'", conn);
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                var res = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return lic;
        }

        /// <summary>
        /// Sets incident lic.id to Status '1' and records the approver and the database's current
        /// timestamp. ReturnStatus becomes 1 once the update executes, whatever number of rows it
        /// matched.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Update_HOD_Approve_Status")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Update_HOD_Approve_Status(IncidentModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));


                // The nested SELECT CURRENT_TIMESTAMP is evaluated by the database, so the stored
                // time reflects the database server's clock, not the web server's.
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='1',Form1_HOD_Submitted_By=@Form1_HOD_Submitted_By,Form1_HOD_Submitted_Time=(SELECT CURRENT_TIMESTAMP) where id=@id", conn);
                cmd.Parameters.AddWithValue("@Form1_HOD_Submitted_By", lic.Form1_HOD_Submitted_By);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                var res = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return lic;
        }

        /// <summary>
        /// Returns incident q.id with date and time kept in separate fields, unlike the list
        /// endpoints, which join them into one string. Date_of_Incident is formatted as
        /// day/month/year. It adds file paths, evidence and the corrective and preventive text, but
        /// no assignment counts.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_incident_Details_ID_Based")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_incident_Details_ID_Based(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

            try
            {

                conn.Open();

                DataTable dtt = new DataTable();



                MySqlCommand cmd = new MySqlCommand("Select * from incident_details where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "IncidentDetails");


                dtt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dtt.Rows.Count; i++)
                {

                    IncidentModel ing = new IncidentModel();

                    ing.Sno = i + 1;
                    ing.id = dtt.Rows[i]["id"].ToString();

                    DateTime Date_of_Incident = DateTime.Parse(dtt.Rows[i]["Date_of_Incident"].ToString());
                    ing.Date_of_Incident = Date_of_Incident.ToString("dd/MM/yyyy");



                    ing.Incident_Time = dtt.Rows[i]["Incident_Time"].ToString();


                    DateTime Form1_Submitted_Time = DateTime.Parse(dtt.Rows[i]["Form1_Submitted_Time"].ToString());
                    // Date_of_Reporting comes from Form1_Submitted_Time as day/month/year and
                    // 12-hour hh:mm. Time_of_Reporting is copied separately as stored.
                    ing.Date_of_Reporting = Form1_Submitted_Time.ToString("dd/MM/yyyy hh:mm");


                    ing.Time_of_Reporting = dtt.Rows[i]["Time_of_Reporting"].ToString();
                    ing.Location = dtt.Rows[i]["Location"].ToString();
                    ing.Floor = dtt.Rows[i]["Floor"].ToString();
                    ing.Area = dtt.Rows[i]["Area"].ToString();
                    ing.Person_Involved = dtt.Rows[i]["Person_Involved"].ToString();
                    ing.Person_Involved_Details = dtt.Rows[i]["Person_Involved_Details"].ToString();
                    ing.Description_of_the_Incident = dtt.Rows[i]["Description_of_the_Incident"].ToString();
                    ing.Immediate_Action = dtt.Rows[i]["Immediate_Action"].ToString();
                    ing.Assigned_Department = dtt.Rows[i]["Assigned_Department"].ToString();
                    ing.Status = dtt.Rows[i]["Status"].ToString();
                    ing.Incident_Status = dtt.Rows[i]["Incident_Status"].ToString();
                    ing.Incident_Raised_Department = dtt.Rows[i]["Incident_Raised_Department"].ToString();
                    ing.General_Categories = dtt.Rows[i]["General_Categories"].ToString();
                    ing.Incident_Raised_File_Path = dtt.Rows[i]["Incident_Raised_File_Path"].ToString();
                    ing.Corrective_Action = dtt.Rows[i]["Corrective_Action"].ToString();
                    ing.Preventive_Action = dtt.Rows[i]["Preventive_Action"].ToString();
                    ing.Attach_Evidence = dtt.Rows[i]["Attach_Evidence"].ToString();
                    ing.Types_of_Incidents = dtt.Rows[i]["Types_of_Incidents"].ToString();
                    ing.Category_of_the_Incidents = dtt.Rows[i]["Category_of_the_Incidents"].ToString();
                    ing.Quality_FilePath = dtt.Rows[i]["Quality_FilePath"].ToString();
                    ing.Priority = dtt.Rows[i]["Priority"].ToString();
                    ing.MailID = dtt.Rows[i]["MailID"].ToString();


                    emp.Add(ing);
                }


                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }

        /// <summary>
        /// Lists every department submission for incident q.id, matched on Incident_ID, and
        /// reformats the four target and completion dates as day/month/year. Attach_Evidence is
        /// returned in FilePath.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_incident_details_assigned_department_ID_Based")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_incident_details_assigned_department_ID_Based(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

            try
            {

                conn.Open();

                DataTable dtt = new DataTable();



                MySqlCommand cmd = new MySqlCommand("Select * from incident_details_assigned_department where Incident_ID=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "IncidentDetails");


                dtt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dtt.Rows.Count; i++)
                {

                    IncidentModel ing = new IncidentModel();

                    ing.Sno = i + 1;
                    ing.id = dtt.Rows[i]["id"].ToString();
                    ing.Incident_ID = dtt.Rows[i]["Incident_ID"].ToString();

                    ing.Action_Taken_Corrective_Action = dtt.Rows[i]["Action_Taken_Corrective_Action"].ToString();
                    ing.Responsibility_Corrective_Action = dtt.Rows[i]["Responsibility_Corrective_Action"].ToString();
                    // All four dates are parsed. An empty or unparsable one throws, the catch
                    // below returns, and the list stops before this submission.
                    DateTime Target_Date_Corrective_Action = DateTime.Parse(dtt.Rows[i]["Target_Date_Corrective_Action"].ToString());
                    ing.Target_Date_Corrective_Action = Target_Date_Corrective_Action.ToString("dd/MM/yyyy");
                    DateTime Completion_Date_Corrective_Action = DateTime.Parse(dtt.Rows[i]["Completion_Date_Corrective_Action"].ToString());
                    ing.Completion_Date_Corrective_Action = Completion_Date_Corrective_Action.ToString("dd/MM/yyyy");
                    ing.Action_Taken_Preventive_Action = dtt.Rows[i]["Action_Taken_Preventive_Action"].ToString();
                    ing.Responsibility_Preventive_Action = dtt.Rows[i]["Responsibility_Preventive_Action"].ToString();
                    DateTime Target_Date_Preventive_Action = DateTime.Parse(dtt.Rows[i]["Target_Date_Preventive_Action"].ToString());
                    ing.Target_Date_Preventive_Action = Target_Date_Preventive_Action.ToString("dd/MM/yyyy");
                    DateTime Completion_Date_Preventive_Action = DateTime.Parse(dtt.Rows[i]["Completion_Date_Preventive_Action"].ToString());
                    ing.Completion_Date_Preventive_Action = Completion_Date_Preventive_Action.ToString("dd/MM/yyyy");
                    ing.FilePath = dtt.Rows[i]["Attach_Evidence"].ToString();






                    ing.Form2_Submitted_By = dtt.Rows[i]["Form2_Submitted_By"].ToString();


                    emp.Add(ing);
                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }

        /// <summary>
        /// Runs the same distinct-department query as Getdepartment, but through the connection
        /// string used by the login actions, and numbers the entries in Sno rather than SNo.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Department_List")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Department_List(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

            try
            {

                conn.Open();

                DataTable cmb_select = new DataTable();



                MySqlCommand cmd = new MySqlCommand("Select Department from helpdesk_it.userdetails_complaint group by Department", conn);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "IncidentDetails");


                cmb_select = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < cmb_select.Rows.Count; i++)
                {

                    IncidentModel ing = new IncidentModel();

                    ing.Sno = i + 1;


                    ing.Department = cmb_select.Rows[i]["Department"].ToString();


                    emp.Add(ing);
                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }



        /// <summary>
        /// Lists the distinct departments in the incident mapping table, so only departments with
        /// at least one employee mapped appear. Fetch_User_Department and the '0' branch of
        /// GetincidentDetails read the same table.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Department_List_for_Tagging")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Department_List_for_Tagging(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=Incident"));

            try
            {

                conn.Open();

                DataTable cmb_box = new DataTable();



                MySqlCommand cmd = new MySqlCommand("Select Department from incident.incident_assing_department group by Department", conn);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "IncidentDetails");


                cmb_box = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < cmb_box.Rows.Count; i++)
                {

                    IncidentModel ing = new IncidentModel();

                    ing.Sno = i + 1;


                    ing.Department = cmb_box.Rows[i]["Department"].ToString();


                    emp.Add(ing);
                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }



        /// <summary>
        /// Assigns incident lic.id to the comma-separated departments in lic.Department. It first
        /// updates the incident row: Status '2', classification, priority, remarks, mail address
        /// and sub-department. Then, inside a transaction, it deletes the incident's previous
        /// assignment rows and inserts one row at Status '0' for each department. Any exception
        /// sets ReturnStatus 0.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Incident_Assigned_to_SomeOne_Department")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Incident_Assigned_to_SomeOne_Department(IncidentModel lic)
        {
            // tran starts as null so the catch can tell whether the transaction was begun. A
            // failure in the first update happens before BeginTransaction and rolls nothing back.
            MySqlTransaction tran = null;
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='2', Assigned_Department=@Department,Types_of_Incidents=@Types_of_Incidents,Category_of_the_Incidents=@Category_of_the_Incidents,Priority=@Priority,Remarks=@Remarks,MailID=@MailID,SubDept=@SubDept where id=@id", conn);
                cmd.Parameters.AddWithValue("@Department", lic.Department);
                cmd.Parameters.AddWithValue("@Types_of_Incidents", lic.Types_of_Incidents);
                cmd.Parameters.AddWithValue("@Category_of_the_Incidents", lic.Category_of_the_Incidents);
                cmd.Parameters.AddWithValue("@Priority", lic.Priority);
                cmd.Parameters.AddWithValue("@Remarks", lic.Remarks);
                cmd.Parameters.AddWithValue("@MailID", lic.MailID);
                cmd.Parameters.AddWithValue("@SubDept", lic.SubDept);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                var res = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                conn.Close();

                // Deleting first makes assignment replace rather than add. Assigning "HR,IT" after
                // "HR,Stores" leaves exactly HR and IT at Status '0', and HR returns to pending
                // even if it had completed.
                cmd = new MySqlCommand("Delete from Incident_Assigned_To_Department_Details where Incident_ID=@id", conn);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                // BeginTransaction needs the open connection. The delete and every insert share
                // this transaction, and Commit below applies them together.
                tran = conn.BeginTransaction();
                cmd.Transaction = tran;
                var res1 = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1; ;




                String departmentlist = lic.Department;
                // Split does not trim, so "HR, IT" inserts " IT" with a leading space. An empty
                // lic.Department inserts one row with an empty name. A null value throws here and
                // the delete is rolled back.
                string[] Departments_List = departmentlist.Split(',');
                foreach (string Departments in Departments_List)
                {
                    cmd = new MySqlCommand("Insert into Incident_Assigned_To_Department_Details(Department,Incident_ID,Status) values(@Department,@id,'0')", conn, tran);
                    cmd.Parameters.AddWithValue("@Department", Departments);
                    cmd.Parameters.AddWithValue("@id", lic.id);
                    cmd.CommandType = CommandType.Text;
                    var res2 = cmd.ExecuteNonQuery();
                    lic.ReturnStatus = 1; ;
                }
                // Commit applies the delete and all inserts at once. ReturnStatus was already set
                // to 1 at each step, and the catch resets it to 0 on any failure.
                tran.Commit();
                conn.Close();
            }
            catch (Exception e)
            {
                // Rollback undoes only the delete and the inserts. The incident row keeps Status
                // '2' and the new Assigned_Department from the first update, which ran outside the
                // transaction.
                if (tran != null)
                    tran.Rollback();
                lic.ReturnStatus = 0;
            }
            return lic;
        }


        /// <summary>
        /// Records one department's corrective and preventive response for incident lic.id and
        /// advances the incident. The steps run in order: the stored procedure call, then the
        /// department's assignment row set to '1', then the incident set to Status '3', then to '4'
        /// if no assignment row is left at '0'. Example: with HR and IT assigned, HR's response
        /// leaves IT pending and the incident at '3'. IT's later response leaves none pending and
        /// moves the incident to '4'.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Update_Status_Form2")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Update_Status_Form2(IncidentModel lic)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

                MySqlCommand cmd = new MySqlCommand("Insert_incident_details_Assigned_Department", Conn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new MySqlParameter("Incident_ID", lic.id));
                cmd.Parameters.Add(new MySqlParameter("Action_Taken_Corrective_Action", lic.Action_Taken_Corrective_Action));
                cmd.Parameters.Add(new MySqlParameter("Responsibility_Corrective_Action", lic.Responsibility_Corrective_Action));
                cmd.Parameters.Add(new MySqlParameter("Target_Date_Corrective_Action", lic.Target_Date_Corrective_Action));
                cmd.Parameters.Add(new MySqlParameter("Completion_Date_Corrective_Action", lic.Completion_Date_Corrective_Action));
                cmd.Parameters.Add(new MySqlParameter("Action_Taken_Preventive_Action", lic.Action_Taken_Preventive_Action));
                cmd.Parameters.Add(new MySqlParameter("Responsibility_Preventive_Action", lic.Responsibility_Preventive_Action));
                cmd.Parameters.Add(new MySqlParameter("Target_Date_Preventive_Action", lic.Target_Date_Preventive_Action));
                cmd.Parameters.Add(new MySqlParameter("Completion_Date_Preventive_Action", lic.Completion_Date_Preventive_Action));
                cmd.Parameters.Add(new MySqlParameter("Attach_Evidence", lic.Attach_Evidence));
                cmd.Parameters.Add(new MySqlParameter("Form2_Submitted_By", lic.Form2_Submitted_By));


                // The procedure runs first. If it throws, no status is changed, and the model
                // returns without a new ReturnStatus.
                Conn.Open();
                int res = cmd.ExecuteNonQuery();
                Conn.Close();







                // lic.Department must equal the assignment row's department text exactly. If it
                // matches nothing, the count below still finds that department pending and the
                // incident stays at '3'.
                cmd = new MySqlCommand("Update incident_assigned_to_department_details set Status='1' where Incident_ID=@id and Department=@Department", Conn);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.Parameters.AddWithValue("@Department", lic.Department);
                cmd.CommandType = CommandType.Text;
                Conn.Open();
                int res1 = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                Conn.Close();

                // Status '3' is written on every response, including the last one; the check below
                // then raises it to '4'.
                cmd = new MySqlCommand("Update incident_details set Status='3' where id=@id", Conn);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                Conn.Open();
                int res2 = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                Conn.Close();


                // The department's own row has just been set to '1', so the responding department
                // never counts as pending here. An incident with no assignment rows also counts 0
                // and moves to '4'.
                cmd = new MySqlCommand("Select Count(*) from incident.incident_assigned_to_department_details where Status=0 and Incident_ID=@id", Conn);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                Conn.Open();
                var dept_assigned_retVal = cmd.ExecuteScalar();
                if (dept_assigned_retVal == null) dept_assigned_retVal = 0;
                Conn.Close();
                Int32 countfordeptassigned = Convert.ToInt32(dept_assigned_retVal.ToString());
                if (countfordeptassigned == 0)
                {
                    cmd = new MySqlCommand("Update incident_details set Status='4' where id=@id", Conn);
                    cmd.Parameters.AddWithValue("@id", lic.id);
                    cmd.CommandType = CommandType.Text;
                    Conn.Open();
                    int res3 = cmd.ExecuteNonQuery();
                    lic.ReturnStatus = 1;
                    Conn.Close();
                }


            }
            catch (Exception e)
            {

            }
            return lic;
        }


        /// <summary>
        /// Closes incident lic.id at Status '5' and stores the quality comments, priority, final
        /// category, submitter and file path. lic.Final_Status is written to both Final_Status and
        /// Incident_Status. Get_Incident_Count counts Status '5' among closed incidents.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Update_Status_Form3")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Update_Status_Form3(IncidentModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));


                // Incident_Status receives the same @Final_Status value as Final_Status, so the
                // two columns agree after closure.
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='5', Comments=@Comments,Priority=@Priority,Final_Status=@Final_Status,Incident_Status=@Final_Status,Final_Category=@Final_Category,Form3_Submitted_By=@Form3_Submitted_By,Quality_FilePath=@FilePath where id=@id", conn);
                cmd.Parameters.AddWithValue("@Comments", lic.Comments);
                cmd.Parameters.AddWithValue("@Priority", lic.Priority);
                cmd.Parameters.AddWithValue("@Final_Status", lic.Final_Status);
                cmd.Parameters.AddWithValue("@Final_Category", lic.Final_Category);
                cmd.Parameters.AddWithValue("@Form3_Submitted_By", lic.Form3_Submitted_By);
                cmd.Parameters.AddWithValue("@FilePath", lic.FilePath);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                var res = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return lic;
        }


        /// <summary>
        /// Returns only the review fields that Update_Status_Form3 and
        /// Update_Reassign_Complaint_Details write for incident q.id. The id itself is not copied
        /// back.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_incident_details_Form3_ID_Based")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_incident_details_Form3_ID_Based(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

            try
            {

                conn.Open();

                DataTable dtt = new DataTable();



                MySqlCommand cmd = new MySqlCommand("Select * from incident_details where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "IncidentDetails");


                dtt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dtt.Rows.Count; i++)
                {

                    IncidentModel ing = new IncidentModel();

                    ing.Sno = i + 1;

                    ing.Comments = dtt.Rows[i]["Comments"].ToString();
                    ing.Priority = dtt.Rows[i]["Priority"].ToString();
                    ing.Final_Status = dtt.Rows[i]["Final_Status"].ToString();
                    ing.Final_Category = dtt.Rows[i]["Final_Category"].ToString();
                    ing.Form3_Submitted_By = dtt.Rows[i]["Form3_Submitted_By"].ToString();


                    emp.Add(ing);
                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }


        /// <summary>
        /// Reopens incident q.id in three separate statements. First it saves the reviewer's fields
        /// with Status '4'. Then it copies the whole incident row into
        /// incident_details_Reassign_Details. Finally it clears the approval, assignment, response
        /// and review fields and sets Status '0' with Incident_Status 'REOPEN'.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Update_Reassign_Complaint_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Update_Reassign_Complaint_Details(IncidentModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));


                // This update runs before the copy, so the copied row holds the reviewer's
                // comments and final status that led to the reassignment.
                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='4', Comments=@Comments,Priority=@Priority,Final_Status=@Final_Status,Incident_Status=@Final_Status,Final_Category=@Final_Category,Form3_Submitted_By=@Form3_Submitted_By where id=@id", conn);
                cmd.Parameters.AddWithValue("@Comments", q.Comments);
                cmd.Parameters.AddWithValue("@Priority", q.Priority);
                cmd.Parameters.AddWithValue("@Final_Status", q.Final_Status);
                cmd.Parameters.AddWithValue("@Final_Category", q.Final_Category);
                cmd.Parameters.AddWithValue("@Form3_Submitted_By", q.Form3_Submitted_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                var res = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();



                // SELECT * inserted without a column list requires
                // incident_details_Reassign_Details to have the same columns, in the same order,
                // as incident_details.
                cmd = new MySqlCommand("INSERT INTO incident_details_Reassign_Details  SELECT * FROM incident_details where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int res1 = cmd.ExecuteNonQuery();
                conn.Close();




                // Priority, Remarks, MailID, SubDept, the incident types and categories,
                // Quality_FilePath and the original report fields are kept. Rows in the assignment
                // and submission tables are not touched by this statement.
                cmd = new MySqlCommand("Update incident_details Set Form1_HOD_Submitted_By='',Form1_HOD_Submitted_Time='',Assigned_Department='',Status='0',Incident_Status='REOPEN',Corrective_Action='',Preventive_Action='',Attach_Evidence='',Form2_Submitted_By='',Form2_Submitted_Time='',Comments='',Final_Status='',Final_Category='',Form3_Submitted_By='' where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                var res3 = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();





            }
            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Rejects incident lic.id by setting Status '6', Final_Status 'REJECTED' and the given
        /// remarks. Get_Incident_Count counts a rejected incident as closed through the
        /// Final_Status test, not through its status code.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Update_Reject_Status")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Update_Reject_Status(IncidentModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));


                MySqlCommand cmd = new MySqlCommand("Update incident_details set Status='6', Final_Status='REJECTED',Remarks=@Remarks where id=@id", conn);
                cmd.Parameters.AddWithValue("@Remarks", lic.Remarks);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                var res = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return lic;
        }


        /// <summary>
        /// Uses the same field mapping as Get_incident_details_assigned_department_ID_Based, but
        /// q.id is matched against the submission row's own id. It returns the submission that
        /// Update_Form4_Contents edits, not all of an incident's submissions.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_incident_details_assigned_department_ID_Based_for_Form3")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_incident_details_assigned_department_ID_Based_for_Form3(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

            try
            {

                conn.Open();

                DataTable dtt = new DataTable();



                MySqlCommand cmd = new MySqlCommand("Select * from incident_details_assigned_department where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "IncidentDetails");


                dtt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dtt.Rows.Count; i++)
                {

                    IncidentModel ing = new IncidentModel();

                    ing.Sno = i + 1;
                    ing.id = dtt.Rows[i]["id"].ToString();
                    ing.Incident_ID = dtt.Rows[i]["Incident_ID"].ToString();
                    ing.Action_Taken_Corrective_Action = dtt.Rows[i]["Action_Taken_Corrective_Action"].ToString();
                    ing.Responsibility_Corrective_Action = dtt.Rows[i]["Responsibility_Corrective_Action"].ToString();
                    DateTime Target_Date_Corrective_Action = DateTime.Parse(dtt.Rows[i]["Target_Date_Corrective_Action"].ToString());
                    ing.Target_Date_Corrective_Action = Target_Date_Corrective_Action.ToString("dd/MM/yyyy");
                    DateTime Completion_Date_Corrective_Action = DateTime.Parse(dtt.Rows[i]["Completion_Date_Corrective_Action"].ToString());
                    ing.Completion_Date_Corrective_Action = Completion_Date_Corrective_Action.ToString("dd/MM/yyyy");
                    ing.Action_Taken_Preventive_Action = dtt.Rows[i]["Action_Taken_Preventive_Action"].ToString();
                    ing.Responsibility_Preventive_Action = dtt.Rows[i]["Responsibility_Preventive_Action"].ToString();
                    DateTime Target_Date_Preventive_Action = DateTime.Parse(dtt.Rows[i]["Target_Date_Preventive_Action"].ToString());
                    ing.Target_Date_Preventive_Action = Target_Date_Preventive_Action.ToString("dd/MM/yyyy");
                    DateTime Completion_Date_Preventive_Action = DateTime.Parse(dtt.Rows[i]["Completion_Date_Preventive_Action"].ToString());
                    ing.Completion_Date_Preventive_Action = Completion_Date_Preventive_Action.ToString("dd/MM/yyyy");
                    ing.FilePath = dtt.Rows[i]["Attach_Evidence"].ToString();






                    ing.Form2_Submitted_By = dtt.Rows[i]["Form2_Submitted_By"].ToString();


                    emp.Add(ing);
                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }

        /// <summary>
        /// Edits the eight corrective and preventive fields of one submission row, chosen by its
        /// own id. Attach_Evidence, Incident_ID, Form2_Submitted_By and the incident's Status are
        /// left unchanged.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Update_Form4_Contents")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Update_Form4_Contents(IncidentModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));


                MySqlCommand cmd = new MySqlCommand("Update incident_details_assigned_department set Action_Taken_Corrective_Action=@Action_Taken_Corrective_Action, Responsibility_Corrective_Action=@Responsibility_Corrective_Action,Target_Date_Corrective_Action=@Target_Date_Corrective_Action,Completion_Date_Corrective_Action=@Completion_Date_Corrective_Action,Action_Taken_Preventive_Action=@Action_Taken_Preventive_Action,Responsibility_Preventive_Action=@Responsibility_Preventive_Action,Target_Date_Preventive_Action=@Target_Date_Preventive_Action,Completion_Date_Preventive_Action=@Completion_Date_Preventive_Action where id=@id", conn);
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
                conn.Open();
                var res = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                conn.Close();


            }
            catch (Exception e)
            {

            }
            return lic;
        }


        /// <summary>
        /// Lists the distinct floors in location_master. Blocked locations are included, since no
        /// Blocked filter is applied. A value from this list can be passed as q.Floor to
        /// Get_Location_Details.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Floor_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Floor_Details(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                // GROUP BY Floor returns each floor once, however many locations share it. No
                // ORDER BY is given.
                MySqlCommand itemdcd = new MySqlCommand("SELECT Floor FROM incident.location_master group by Floor", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "location_master");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Floor = ds.Rows[i]["Floor"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }

        /// <summary>
        /// Returns the locations on floor q.Floor, with no Blocked filter and no ordering. A floor
        /// with no locations gives an empty list.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Location_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Location_Details(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("SELECT Location FROM incident.location_master where Floor=@Floor", conn);
                itemdcd.Parameters.AddWithValue("@Floor", q.Floor);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "location_master");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Location = ds.Rows[i]["Location"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }



        /// <summary>
        /// Reads ward locations from a table in another database on the same server. Each location
        /// is returned in the Floor property, not in Location.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Location_Details_for_Nursing")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Location_Details_for_Nursing(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                // The table is qualified with its his_db schema, so it resolves independently of
                // the connection's default incident database.
                MySqlCommand itemdcd = new MySqlCommand("SELECT Location FROM his_db.ward_info_nurses_name_updation;", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "ward_info_nurses_name_updation");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Floor = ds.Rows[i]["Location"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }





        /// <summary>
        /// Returns the nurse for each shift, and the supervisor, in-charge and secretary names,
        /// recorded for ward q.Location in the same his_db table. There is one entry per matching
        /// row.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Nursing_Details_for_Ward_Display")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Nursing_Details_for_Ward_Display(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("SELECT * FROM his_db.ward_info_nurses_name_updation where Location=@Location", conn);
                itemdcd.Parameters.AddWithValue("@Location", q.Location);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "location_master");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im = new IncidentModel();
                    im.Morning_Nurse = ds.Rows[i]["Morning_Nurse"].ToString();
                    im.Evening_Nurse = ds.Rows[i]["Evening_Nurse"].ToString();
                    im.Night_Nurse = ds.Rows[i]["Night_Nurse"].ToString();
                    im.Supervisor = ds.Rows[i]["Supervisor"].ToString();
                    im.Incharge = ds.Rows[i]["Incharge"].ToString();
                    im.Secretary = ds.Rows[i]["Secretary"].ToString();

                    ite.Add(im);



                }

                conn.Close();
            }
            catch (Exception ex)
            {

            }

            return ite;
        }




        /// <summary>
        /// Collects the Mail_ID of every mail_list row for each comma-separated sub-department in
        /// q.SubDepartment. Addresses are appended in input order and duplicates are not removed.
        /// Example: "ICU,OT" with two ICU rows and one OT row gives three entries, ICU's first.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Mail_List_for_Incident")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Mail_List_for_Incident(IncidentModel q)
        {
            List<IncidentModel> ite = new List<IncidentModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));
            try
            {
                conn.Open();

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand();


                String subdepartmentlist = q.SubDepartment;
                // Split does not trim, so names must be separated by bare commas. A null
                // SubDepartment throws here, and an empty list is returned.
                string[] SubDepartments_List = subdepartmentlist.Split(',');
                foreach (string SubDepartments in SubDepartments_List)
                {
                    itemdcd = new MySqlCommand("SELECT * FROM mail_list where SubDepartment=@SubDepartment", conn);
                    itemdcd.Parameters.AddWithValue("@SubDepartment", SubDepartments);
                    MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                    DataSet ds1 = new DataSet();
                    da1.Fill(ds1, "mail_list");
                    ds = ds1.Tables[0];
                    for (int i = 0; i < ds.Rows.Count; i++)
                    {

                        IncidentModel im = new IncidentModel();
                        im.MailID = ds.Rows[i]["Mail_ID"].ToString();

                        ite.Add(im);



                    }
                    // Later iterations still work after this Close, because Fill opens a closed
                    // connection itself and closes it again after reading.
                    conn.Close();
                }

            }
            catch (Exception ex)
            {

            }

            return ite;
        }

        /// <summary>
        /// Sends a fixed HTML request to close the incident to q.To_Mail_ID, which may hold several
        /// comma-separated addresses. The model is returned unchanged. Neither ReturnStatus nor
        /// ReturnMessage reports whether sending worked.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Mail_Send_for_Incident")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Mail_Send_for_Incident(IncidentModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));


                // To_Mail_ID comes straight from the request. MailMessage parses it when
                // constructed, so a null or malformed address throws before any connection is
                // made.
                string toMail = q.To_Mail_ID;

                string fromAddress = "donotreply@clinic.example";

                // Passing values to smtp object
                MailMessage Msg = new MailMessage(fromAddress, toMail);

                String Body = "Dear Team, <br/><br/>Kindly find the Incident and Close as per the Policy.<br/><br/>Regards,<br/><br/>QualityDepartment.<br/><br/>";

                Msg.Subject = "Incident Report - Intimation";
                Msg.Body = Body;
                Msg.IsBodyHtml = true;

                SmtpClient client = CommonClass.getsmtpclient("smtp.office365.com", 587);
                NetworkCredential credential = new NetworkCredential("donotreply@clinic.example", "<SMTP_PASSWORD>");
                client.EnableSsl = true;
                client.UseDefaultCredentials = false;
                client.Credentials = credential;
                client.Send(Msg);
            }
            catch (Exception e)
            {

            }
            return q;
        }



        /// <summary>
        /// Fills three counts for incidents submitted between q.FromDate and q.ToDate inclusive.
        /// New is Status 0. Closed is Status '5' or Final_Status 'REJECTED'. Pending is any other
        /// status that is not rejected. Each count is a separate query on a freshly opened
        /// connection.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Incident_Count")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Get_Incident_Count(IncidentModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

                object retVal;



                MySqlCommand cmd = new MySqlCommand("Select count(*) from incident_details where Status=0 and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                // Convert.ToInt32 turns a null scalar into 0, and COUNT always supplies a number,
                // so no separate null guard is used here.
                q.New_Incident_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("Select count(*) from incident_details where (Status='5' or Final_Status='REJECTED') and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.Closed_Incident_Count = Convert.ToInt32(retVal);

                // Rows whose Final_Status is NULL make the != comparison unknown, so they are left
                // out of pending. New plus closed plus pending equals the total in range only when
                // Final_Status is never NULL.
                cmd = new MySqlCommand("Select count(*) from incident_details where Status not IN ('0','5') and Final_Status!='REJECTED' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.Pending_Incident_Count = Convert.ToInt32(retVal);

            }
            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Counts the incidents in the date range whose Category_of_the_Incidents contains each of
        /// the texts 'Category A' through 'Category G', one query per letter. LIKE with wildcards
        /// matches anywhere in the text. A field holding "Category A, Category C" adds one to both
        /// A and C, so the seven counts can sum to more than the incidents in range.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Incident_Count_Categorywise")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Get_Incident_Count_Categorywise(IncidentModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

                object retVal;



                MySqlCommand cmd = new MySqlCommand("SELECT count(*) FROM incident.incident_details where Category_of_the_Incidents like '%Category A%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.CategoryA_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT count(*) FROM incident.incident_details where Category_of_the_Incidents like '%Category B%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.CategoryB_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT count(*) FROM incident.incident_details where Category_of_the_Incidents like '%Category C%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.CategoryC_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT count(*) FROM incident.incident_details where Category_of_the_Incidents like '%Category D%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.CategoryD_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT count(*) FROM incident.incident_details where Category_of_the_Incidents like '%Category E%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.CategoryE_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT count(*) FROM incident.incident_details where Category_of_the_Incidents like '%Category F%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.CategoryF_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT count(*) FROM incident.incident_details where Category_of_the_Incidents like '%Category G%' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.CategoryG_Count = Convert.ToInt32(retVal);

            }
            catch (Exception e)
            {

            }
            return q;
        }


        /// <summary>
        /// Counts the incidents in the date range for five incident type names. Unlike the category
        /// counts, these use exact equality, so a type stored with different wording or extra
        /// spaces falls under none of them.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Incident_Count_IncidentTypewise")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Get_Incident_Count_IncidentTypewise(IncidentModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

                object retVal;



                MySqlCommand cmd = new MySqlCommand("SELECT Count(*) FROM incident.incident_details where Types_of_Incidents='Zero Harm' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.ZeroHarm_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT Count(*) FROM incident.incident_details where Types_of_Incidents='Near Miss' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.NearMiss_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT Count(*) FROM incident.incident_details where Types_of_Incidents='Adverse Events' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.AdverseEvents_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT Count(*) FROM incident.incident_details where Types_of_Incidents='Sentinel Events' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.SentinelEvents_Count = Convert.ToInt32(retVal);

                cmd = new MySqlCommand("SELECT Count(*) FROM incident.incident_details where Types_of_Incidents='Medication Error' and Date(Form1_Submitted_Time) between @FromDate and @ToDate", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                retVal = cmd.ExecuteScalar();
                conn.Close();
                q.MedicationError_Count = Convert.ToInt32(retVal);

            }
            catch (Exception e)
            {

            }
            return q;
        }


        /// <summary>
        /// Lists every user flagged Incident='1' from the helpdesk table with number, name,
        /// department and designation. Blocked 0 becomes 'Active' and 1 becomes 'InActive'; any
        /// other value leaves the label unset. Entries are numbered from 1 in SNo.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Incident/Get_Employee_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_Employee_Details()
        {
            IncidentModel im = new IncidentModel();
            List<IncidentModel> res = new List<IncidentModel>();
            try
            {

                // The connection is never opened explicitly here; Fill opens a closed connection
                // itself and closes it when it has finished.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

                DataTable ds = new DataTable();
                MySqlCommand itemdcd = new MySqlCommand("SELECT empno,empname,department,Designation,Blocked FROM helpdesk_it.userdetails_complaint where incident='1'", conn);
                MySqlDataAdapter da1 = new MySqlDataAdapter(itemdcd);
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "userdetails_complaint");
                ds = ds1.Tables[0];
                for (int i = 0; i < ds.Rows.Count; i++)
                {

                    IncidentModel im1 = new IncidentModel();
                    im1.SNo = i + 1;
                    im1.EmpNo = ds.Rows[i]["empno"].ToString();
                    im1.EmpName = ds.Rows[i]["empname"].ToString();
                    im1.Department = ds.Rows[i]["department"].ToString();
                    im1.Designation = ds.Rows[i]["Designation"].ToString();

                    // Blocked is compared as text, so a numeric 0 column still reads "0" through
                    // ToString and maps to Active.
                    if (ds.Rows[i]["Blocked"].ToString() == "0")
                        im1.Blocked = "Active";
                    else if (ds.Rows[i]["Blocked"].ToString() == "1")
                        im1.Blocked = "InActive";

                    res.Add(im1);

                }


                conn.Close();
            }
            catch (Exception ex)
            {


            }

            return res;


        }

        /// <summary>
        /// Passes the five root-cause answers for incident lic.id to the Insert_RCA_Column stored
        /// procedure, with Form2_Submitted_By supplied as Submitted_By. No ReturnStatus is set on
        /// success or failure, so the caller gets its own model back either way.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Update_RCA_Column_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IncidentModel Update_RCA_Column_Details(IncidentModel lic)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

                MySqlCommand cmd = new MySqlCommand("Insert_RCA_Column", Conn);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new MySqlParameter("Incident_ID", lic.id));
                cmd.Parameters.Add(new MySqlParameter("RCA_01", lic.RCA_01));
                cmd.Parameters.Add(new MySqlParameter("RCA_02", lic.RCA_02));
                cmd.Parameters.Add(new MySqlParameter("RCA_03", lic.RCA_03));
                cmd.Parameters.Add(new MySqlParameter("RCA_04", lic.RCA_04));
                cmd.Parameters.Add(new MySqlParameter("RCA_05", lic.RCA_05));

                cmd.Parameters.Add(new MySqlParameter("Submitted_By", lic.Form2_Submitted_By));


                Conn.Open();
                int res = cmd.ExecuteNonQuery();
                Conn.Close();


            }
            catch (Exception e)
            {

            }
            return lic;
        }


        /// <summary>
        /// Returns every rca_details row for incident q.id, in no specified order, each with RCA_01
        /// to RCA_05. GetincidentDetails reads the same columns as Why1 to Why5.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_RCA_Data")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<IncidentModel> Get_RCA_Data(IncidentModel q)
        {
            List<IncidentModel> emp = new List<IncidentModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

            try
            {

                conn.Open();

                DataTable dtt = new DataTable();



                MySqlCommand cmd = new MySqlCommand("Select * from rca_details where Incident_ID=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "IncidentDetails");


                dtt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dtt.Rows.Count; i++)
                {

                    IncidentModel ing = new IncidentModel();

                    ing.Sno = i + 1;

                    ing.RCA_01 = dtt.Rows[i]["RCA_01"].ToString();
                    ing.RCA_02 = dtt.Rows[i]["RCA_02"].ToString();
                    ing.RCA_03 = dtt.Rows[i]["RCA_03"].ToString();
                    ing.RCA_04 = dtt.Rows[i]["RCA_04"].ToString();
                    ing.RCA_05 = dtt.Rows[i]["RCA_05"].ToString();


                    emp.Add(ing);
                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }

        /// <summary>
        /// Stores each uploaded file record in incidentpath, with one insert per list item and the
        /// connection opened and closed around each. There is no transaction: if the third of five
        /// inserts fails, the first two remain and the rest are skipped. A null list throws into
        /// the catch. The returned QMSModel is always a new instance with nothing set on it.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Insert_Images_for_Incident_Report")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public QMSModel Insert_Tumor_Board_Attending_Doctor_Details(List<QMSModel> Ques)
        {
            QMSModel Val = new QMSModel();
            try
            {
                MySqlConnection con_qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));


                MySqlCommand cmd;


                foreach (var item in Ques)
                {
                    // Uploaded_Date is filled from the database clock through current_timestamp,
                    // not from the request.
                    cmd = new MySqlCommand(" insert into incidentpath (incidentID,Original_Filename,incidentPath,Uploaded_By,Uploaded_Date) values(@incidentID,@Original_Filename,@incidentPath,@Uploaded_By,(Select current_timestamp()) ) ", con_qms);
                    cmd.Parameters.AddWithValue("@incidentID", item.incidentID);
                    cmd.Parameters.AddWithValue("@Original_Filename", item.Original_Filename);
                    cmd.Parameters.AddWithValue("@incidentPath", item.incidentPath);
                    cmd.Parameters.AddWithValue("@Uploaded_By", item.Uploaded_By);

                    cmd.CommandType = CommandType.Text;
                    con_qms.Open();
                    int res = cmd.ExecuteNonQuery();
                    con_qms.Close();
                }



            }
            catch (Exception ex)
            {

            }
            return Val;

        }


        /// <summary>
        /// Lists the stored files for incident q.id, numbered from 1 in SNo, with Original_Filename
        /// and the stored incidentPath returned as FilePath.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Incident/Get_Images_Details_for_Incident")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Images_Details_for_Incident(QMSModel q)
        {
            List<QMSModel> emp = new List<QMSModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=incident"));

            try
            {

                conn.Open();

                DataTable dtt = new DataTable();



                MySqlCommand cmd = new MySqlCommand("SELECT * FROM incident.incidentpath where incidentID=@id", conn);
                cmd.Parameters.AddWithValue("@id", q.id);

                MySqlDataAdapter adpt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "incidentpath");


                dtt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dtt.Rows.Count; i++)
                {

                    QMSModel ing = new QMSModel();

                    ing.SNo = i + 1;

                    ing.Original_Filename = dtt.Rows[i]["Original_Filename"].ToString();
                    ing.FilePath = dtt.Rows[i]["incidentPath"].ToString();


                    emp.Add(ing);
                }





                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return emp;
        }
    }



}
