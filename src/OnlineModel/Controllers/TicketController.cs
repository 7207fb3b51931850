/*
 * Web API controller whose actions read and write MySQL tables for a help-desk complaint workflow,
 * several patient and doctor reports, follow-up status flags and daily collection figures. Every
 * action builds its own connection from a literal string passed through CommonClass.getconnection
 * and opens it only around a command or an adapter fill, so requests share no connection or state.
 * A complaint is created by SaveComplaintDetails, moved through its states by
 * UpdateComplaintDetails, and can be copied to a history table and reset by
 * Update_Reassign_Complaint_Details; GetAllComplaintDetails then counts those history rows per
 * order. Most actions catch and discard exceptions and return whatever model or list had been
 * filled before the failure.
 */
using OnlineModel;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Security.Cryptography;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;

namespace OnlineModel
{
    /// <summary>
    /// Every action carries the same ActionName, so the Route attribute on each one is what gives
    /// it a distinct URL. Request bodies bind to the model parameter, and the filled model or list
    /// is what the caller receives.
    /// </summary>
    public class TicketController : ApiController
    {


        [HttpPost]
        [Route("api/Ticket/LoginCheck_Ticket")]
        [ActionName("CurrentMonth")]
        public TicketModel LoginCheck_Ticket(TicketModel job)
        {
            // Checks a user name and password against userdetails_complaint and, when exactly one
            // unblocked row matches, copies the employee name, admin priority and department into
            // the same model it received. ReturnStatus 1 with an empty message means success.
            // ReturnStatus 0 with Invalid Login covers both no match and two or more matches,
            // because the count has to equal 1.
            MySqlDataReader readdata;
            // The connection and the count query sit outside the try block, so a failure to
            // connect or to run the count is not caught here and reaches the framework instead of
            // returning the model.
            string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlCommand cmd = new MySqlCommand();

            // Blocked is compared with the text '0', so a blocked account produces a count of 0
            // and gets the same Invalid Login reply as a wrong password.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0'", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;

            con.Open();

            object result = cmd.ExecuteScalar();

            // Count(*) returns a row even when nothing matches, so null is only a guard; setting
            // it to 0 lets the ToString and Convert below see the text 0.
            if (result == null)
                result = 0;

            con.Close();

            try
            {
                // The boxed count is turned into text and then into an int, which works whatever
                // numeric type the driver boxed it as.
                int a = Convert.ToInt32(result.ToString());

                // Exactly one match is required: a count of 2 from two rows with the same user
                // name and password is treated like 0.
                if (a == 1)
                {
                    // Status is set before the profile read, so if that read throws, the catch
                    // swallows it and the caller still sees ReturnStatus 1 with EmpName,
                    // AdminPriority and Department left as sent.
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // This query matches on user name alone, since the count above has already
                    // confirmed the name and password pair.
                    cmd = new MySqlCommand("Select empname,adminpriority,Department from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);

                    con.Open();
                    readdata = cmd.ExecuteReader();

                    // If several rows share the user name, each one overwrites the fields set by
                    // the previous one, so the last row read supplies the returned values.
                    while (readdata.Read())
                    {
                        job.EmpName = readdata["empname"].ToString();
                        job.AdminPriority = readdata["adminpriority"].ToString();
                        job.Department= readdata["Department"].ToString();
                    }

                    con.Close();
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

        [HttpGet]
        [Route("api/Ticket/GetToDepartmentDetails")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetToDepartmentDetails()
        {
            // Returns one model per unblocked department in List_of_Departments, sorted by name,
            // with only Dept set. On any exception the catch returns the models added so far,
            // which may be none.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("Select department from List_of_Departments where Blocked=0 Order By department", con);

                // The adapter runs the select and copies every row into a DataSet table, so the
                // data is fully read before the loop below starts.
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "department");

                dtMessages = ds.Tables[0];

                // Rows keep the server's ORDER BY order, so the list stays in department order as
                // MySQL sorts it.
                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();
                    job.Dept = dtMessages.Rows[i]["department"].ToString();
                  
                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }


        [HttpPost]
        [Route("api/Ticket/GetComplaintDetails")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetComplaintDetails(TicketModel job)
        {
            // Lists the complaint types set up for one department, looked up by job.Dept after
            // trimming spaces, so ' IT ' and 'IT' find the same rows. Each returned model carries
            // only ComplaintType.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("Select id, complainttype from List_of_Complaints_Master_Deptwise where dept=@Dept", con);
                // Trim is called on job.Dept directly, so a request without Dept throws here and
                // the catch returns an empty list.
                cmd.Parameters.AddWithValue("@Dept", job.Dept.Trim());

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "complainttype");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel jobtemp = new TicketModel();
                    jobtemp.ComplaintType = dtMessages.Rows[i]["complainttype"].ToString();

                    jobs.Add(jobtemp);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpGet]
        [Route("api/Ticket/GetRequestedWardDetails")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetRequestedWardDetails()
        {
            // Same shape as GetToDepartmentDetails, but reads
            // Complaint_Requested_Ward_By_CallCenter; each ward name goes into Dept, so callers
            // read the ward from that field.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("Select department from Complaint_Requested_Ward_By_CallCenter where Blocked=0 Order By department", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "department");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();
                    job.Dept = dtMessages.Rows[i]["department"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/SaveComplaintDetails")]
        [ActionName("CurrentMonth")]
        public TicketModel SaveComplaintDetails(TicketModel job)
        {


            // Creates a complaint through the InsertComplaint stored procedure and, when it
            // succeeds, returns the stored order number and the contact number of the target
            // department. ReturnStatus 1 means saved and 0 means the procedure reported something
            // other than one affected row; an exception leaves both status fields as they were
            // sent.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                MySqlConnection con = new MySqlConnection(conStr);

                // Counts the existing complaints; the total is used below to derive the order
                // number sent to the procedure.
                MySqlCommand cmd1 = new MySqlCommand("select count(*) from complaintdetails", con);

                con.Open();

                object result = cmd1.ExecuteScalar();
                if (result == null) result = 0;

                int query_result = Convert.ToInt32(result.ToString());

                // The next order number is the current row count plus one: with 41 rows in
                // complaintdetails the new complaint is sent OrderNo 42.
                int ID = query_result + 1;

                // The connection is closed between the count and the insert, and each later
                // command opens it again.
                con.Close();

                // Parameters are bound by name to InsertComplaint as written here, and the
                // procedure decides how each value is stored.
                MySqlCommand cmd = new MySqlCommand("InsertComplaint", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("Branch", MySqlDbType.VarChar).Value = job.Location;
                cmd.Parameters.Add("OrderNo", MySqlDbType.VarChar).Value = ID;
                cmd.Parameters.Add("Priority", MySqlDbType.VarChar).Value = job.Priority; 
                cmd.Parameters.Add("OrderBy", MySqlDbType.VarChar).Value = job.OrderBy;
                cmd.Parameters.Add("OrderDept", MySqlDbType.VarChar).Value = job.OrderDept;
                cmd.Parameters.Add("RequestedDept", MySqlDbType.VarChar).Value = job.RequestedDept;
                cmd.Parameters.Add("Dept", MySqlDbType.VarChar).Value = job.Dept;
                cmd.Parameters.Add("SubDept", MySqlDbType.VarChar).Value = job.SubDept;
                cmd.Parameters.Add("ComplaintType", MySqlDbType.VarChar).Value = job.ComplaintType;

                // Three optional text fields, ComplaintTypeOthers, ComplainantName and MobileNo,
                // are replaced by an empty string when null, so the procedure receives text for
                // them; the remaining fields are passed exactly as they arrive.
                if (job.ComplaintTypeOthers == null)
                    cmd.Parameters.Add("ComplaintTypeOthers", MySqlDbType.VarChar).Value = "";
                else
                    cmd.Parameters.Add("ComplaintTypeOthers", MySqlDbType.VarChar).Value = job.ComplaintTypeOthers; 

                cmd.Parameters.Add("Complaint", MySqlDbType.VarChar).Value = job.Complaint;

                if (job.ComplainantName == null)
                    cmd.Parameters.Add("ComplainantName", MySqlDbType.VarChar).Value = "";
                else
                    cmd.Parameters.Add("ComplainantName", MySqlDbType.VarChar).Value = job.ComplainantName; 
                
                if (job.MobileNo == null)
                    cmd.Parameters.Add("MobileNo", MySqlDbType.VarChar).Value = "";
                else
                    cmd.Parameters.Add("MobileNo", MySqlDbType.VarChar).Value = job.MobileNo; 

                // Every new complaint starts with Status New regardless of what the request
                // carries; UpdateComplaintDetails branches on this value later.
                cmd.Parameters.Add("Status", MySqlDbType.VarChar).Value = "New"; 
                cmd.Parameters.Add("SelfComplaint", MySqlDbType.VarChar).Value = job.SelfComplaint;

                // Output parameter that the procedure fills with the new row's id; its value is
                // read only after ExecuteNonQuery has returned.
                cmd.Parameters.Add(new MySqlParameter("Complaintid", MySqlDbType.Int32));
                cmd.Parameters["Complaintid"].Direction = ParameterDirection.Output;

                con.Open();
                int query_result1 = cmd.ExecuteNonQuery();
                con.Close();

                // Success is taken only when exactly one affected row is reported; any other count
                // leads to the Complaint is not Added reply with ReturnStatus 0.
                if (query_result1 == 1)
                {
                    con.Open();
                    // The output id is used to read back the OrderNo actually stored for the new
                    // row, so the response carries the saved value rather than the ID computed
                    // above.
                    string complaintId = cmd.Parameters["Complaintid"].Value.ToString();
                    cmd = new MySqlCommand("SELECT OrderNo FROM helpdesk_it.complaintdetails where id=@id", con);
                    cmd.Parameters.AddWithValue("@id", complaintId);
                   
                    MySqlDataReader readdata2;
                    readdata2 = cmd.ExecuteReader();

                    while (readdata2.Read())
                    {
                        job.OrderNo = readdata2["OrderNo"].ToString();
                    }
                    // The reader is closed before the connection is closed and reopened for the
                    // next query, so only one reader is ever open on this connection.
                    readdata2.Close();

                    con.Close();

                    job.ReturnMessage = "Complaint Added Successfully!";
                    job.ReturnStatus = 1;

                    con.Open();

                    // Looks up the contact number of the complaint's department in
                    // Department_Complaint; with no match DeptMobileNo keeps the value sent in,
                    // and with several matches the last row read wins.
                    cmd = new MySqlCommand("Select contactno from Department_Complaint where department=@Dept", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    
                    readdata2 = cmd.ExecuteReader();
                    while (readdata2.Read())
                    {
                        job.DeptMobileNo = readdata2["contactno"].ToString();
                    }
                    readdata2.Close();
                    con.Close();


                }
                else
                {
                    job.ReturnMessage = "Complaint is not Added!";
                    job.ReturnStatus = 0;
                }
            }
            catch (Exception ex)
            {

            }
            return job;
        }

        [HttpPost]
        [Route("api/Ticket/GetAllComplaintDetails")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetAllComplaintDetails(TicketModel j)
        {
            // Returns complaints for one branch, optionally narrowed to a single status, newest id
            // first, with each column converted to display text and two derived values added:
            // Total_ReOpen, the number of reassignment history rows for that order, and
            // TotalMinutes, the age of the order at the time of the request. The four blocks below
            // differ only in the branch value used and whether Status filters; the per-row mapping
            // is the same in all of them.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {

                // A null Branch still filters on Branch, using an empty string through the ??
                // fallback, so this path lists only rows whose Branch column is empty.
                if (j.Branch == null)
                {
                    DataTable dtMessages = new DataTable();
                    MySqlCommand cmd;
                    // Null and empty Status both mean no status filter: every status for the
                    // branch is returned.
                    if (j.Status == null || j.Status == "")
                    {
                        cmd = new MySqlCommand("Select * from ComplaintDetails where Branch=@Branch  ORDER BY id DESC", con);
                        cmd.Parameters.AddWithValue("@Branch", j.Branch ?? "");
                        MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                        con.Open();

                        DataSet ds = new DataSet();

                        sda.Fill(ds, "ComplaintDetails");

                        dtMessages = ds.Tables[0];
                        con.Close();

                        DateTime ordDatetime;
                        DateTime acDate;
                        DateTime pendDate;
                        DateTime cmpltDate;
                        DateTime clsdDate;
                        DateTime cancelDate;


                        // SNo numbers the rows from 1 in the id-descending order the query
                        // returned.
                        for (int i = 0; i < dtMessages.Rows.Count; i++)
                        {
                            TicketModel job = new TicketModel();
                            job.SNo = i + 1;
                            job.Priority = dtMessages.Rows[i]["Priority"].ToString();
                            job.OrderNo = Convert.ToString(dtMessages.Rows[i]["OrderNo"].ToString());

                            // One extra count query per row: the number of rows for this order in
                            // ComplaintDetails_Reassign_Details, which
                            // Update_Reassign_Complaint_Details writes, becomes Total_ReOpen. Ten
                            // complaints cost ten extra round trips to the database.
                            cmd = new MySqlCommand("Select Count(*) from helpdesk_it.ComplaintDetails_Reassign_Details where OrderNo=@OrderNo ", con);
                            cmd.Parameters.AddWithValue("@OrderNo", job.OrderNo);

                            con.Open();

                            object result = cmd.ExecuteScalar();

                            // Count(*) always yields a value, so the null check only guards the
                            // ToString below.
                            if (result == null)
                                result = 0;

                            job.Total_ReOpen = Convert.ToInt32(result.ToString());

                            con.Close();


                            // DateTime.Parse uses the server's current culture; OrderDate is shown
                            // as day/month/year with 24-hour time, for example 14:05 rather than
                            // 02:05 PM.
                            ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());
                            job.OrderDate = ordDatetime.ToString("dd/MM/yyyy HH:mm");

                            // Age of the order from its OrderDate to the server's local now, in
                            // minutes with fractions kept: an order placed an hour and a half ago
                            // gives 90.0, and an OrderDate in the future gives a negative value.
                            DateTime now = DateTime.Now;
                            ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());

                            TimeSpan diff = now - ordDatetime;

                            job.TotalMinutes = diff.TotalMinutes;

                            job.OrderBy = Convert.ToString(dtMessages.Rows[i]["OrderBy"].ToString());
                            job.OrderDept = Convert.ToString(dtMessages.Rows[i]["OrderDept"].ToString());
                            job.RequestedDept = Convert.ToString(dtMessages.Rows[i]["RequestedDept"].ToString());
                            job.Dept = Convert.ToString(dtMessages.Rows[i]["Dept"].ToString());
                            job.SubDept = Convert.ToString(dtMessages.Rows[i]["SubDept"].ToString());
                            job.ComplaintType = Convert.ToString(dtMessages.Rows[i]["ComplaintType"].ToString());
                            // The complaint text comes from the ComplaintDetails column and is
                            // returned in the Complaint field.
                            job.Complaint = Convert.ToString(dtMessages.Rows[i]["ComplaintDetails"].ToString());
                            job.MobileNo = Convert.ToString(dtMessages.Rows[i]["MobileNo"].ToString());
                            job.Status = Convert.ToString(dtMessages.Rows[i]["Status"].ToString());
                            job.AcknowledgeBy = Convert.ToString(dtMessages.Rows[i]["AcknowledgeBy"].ToString());

                            // Empty date columns become a single space rather than an empty
                            // string; filled ones are reformatted to 12-hour time with an AM/PM
                            // marker. A non-empty value that does not parse throws, and the catch
                            // returns only the rows built before it.
                            if (Convert.ToString(dtMessages.Rows[i]["AcknowledgeDate"].ToString()) == "")
                                job.AcknowledgeDate = " ";
                            else
                            {
                                acDate = DateTime.Parse(dtMessages.Rows[i]["AcknowledgeDate"].ToString());
                                job.AcknowledgeDate = acDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.AllottedBy = Convert.ToString(dtMessages.Rows[i]["AllottedBy"].ToString());
                            job.WorkStatus = Convert.ToString(dtMessages.Rows[i]["WorkStatus"].ToString());
                            job.PendingBy = Convert.ToString(dtMessages.Rows[i]["PendingBy"].ToString());


                            if (Convert.ToString(dtMessages.Rows[i]["PendingDate"].ToString()) == "")
                                job.PendingDate = " ";
                            else
                            {
                                pendDate = DateTime.Parse(dtMessages.Rows[i]["PendingDate"].ToString());
                                job.PendingDate = pendDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.CompletedBy = Convert.ToString(dtMessages.Rows[i]["CompletedBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["CompletedDate"].ToString()) == "")
                                job.CompletedDate = " ";
                            else
                            {
                                cmpltDate = DateTime.Parse(dtMessages.Rows[i]["CompletedDate"].ToString());
                                job.CompletedDate = cmpltDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.ClosedBy = Convert.ToString(dtMessages.Rows[i]["ClosedBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["ClosedDate"].ToString()) == "")
                                job.ClosedDate = " ";
                            else
                            {
                                clsdDate = DateTime.Parse(dtMessages.Rows[i]["ClosedDate"].ToString());
                                job.ClosedDate = clsdDate.ToString("dd/MM/yyyy hh:mm tt");
                            }
                            job.CanceledBy = Convert.ToString(dtMessages.Rows[i]["CanceledBy"].ToString());

                            // CanceledReason is copied only when CanceledDate is filled; otherwise
                            // it stays unset on the model.
                            if (Convert.ToString(dtMessages.Rows[i]["CanceledDate"].ToString()) == "")
                                job.CanceledDate = " ";
                            else
                            {
                                cancelDate = DateTime.Parse(dtMessages.Rows[i]["CanceledDate"].ToString());
                                job.CanceledDate = cancelDate.ToString("dd/MM/yyyy hh:mm tt");

                                job.CanceledReason = Convert.ToString(dtMessages.Rows[i]["CanceledReason"].ToString());
                            }

                            // Branch is copied from the row, so on the null-branch path every
                            // returned model carries the empty Branch that matched.
                            job.Branch = dtMessages.Rows[i]["Branch"].ToString();
                            jobs.Add(job);


                        }
                    }
                    else if (j.Status != "")
                    {
                        // Reached for any non-empty Status; the value is compared with the stored
                        // text by MySQL, so it has to match a status written by the save and
                        // update actions, such as New or Pending.
                        cmd = new MySqlCommand("Select * from ComplaintDetails where Branch=@Branch and Status=@Status ORDER BY id DESC", con);
                        cmd.Parameters.AddWithValue("@Branch", j.Branch ?? "");
                        cmd.Parameters.AddWithValue("@Status", j.Status);
                        MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                        con.Open();

                        DataSet ds = new DataSet();

                        sda.Fill(ds, "ComplaintDetails");

                        dtMessages = ds.Tables[0];
                        con.Close();

                        DateTime ordDatetime;
                        DateTime acDate;
                        DateTime pendDate;
                        DateTime cmpltDate;
                        DateTime clsdDate;

                        DateTime cancelDate;

                        // Same per-row mapping as the unfiltered block above, applied to the
                        // status-filtered rows.
                        for (int i = 0; i < dtMessages.Rows.Count; i++)
                        {
                            TicketModel job = new TicketModel();
                            job.SNo = i + 1;
                            job.Priority = dtMessages.Rows[i]["Priority"].ToString();
                            job.OrderNo = Convert.ToString(dtMessages.Rows[i]["OrderNo"].ToString());

                            // Reopen count for each filtered row, taken the same way as in the
                            // unfiltered block.
                            cmd = new MySqlCommand("Select Count(*) from helpdesk_it.ComplaintDetails_Reassign_Details where OrderNo=@OrderNo ", con);
                            cmd.Parameters.AddWithValue("@OrderNo", job.OrderNo);

                            con.Open();

                            object result = cmd.ExecuteScalar();

                            if (result == null)
                                result = 0;

                            job.Total_ReOpen = Convert.ToInt32(result.ToString());

                            con.Close();
                            ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());
                            job.OrderDate = ordDatetime.ToString("dd/MM/yyyy HH:mm");

                            // TotalMinutes again measures the order's age against the server clock
                            // at the moment this row is built, so rows processed later in a long
                            // list get a slightly later now.
                            DateTime now = DateTime.Now;
                            ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());

                            TimeSpan diff = now - ordDatetime;

                            job.TotalMinutes = diff.TotalMinutes;


                            job.OrderBy = Convert.ToString(dtMessages.Rows[i]["OrderBy"].ToString());
                            job.OrderDept = Convert.ToString(dtMessages.Rows[i]["OrderDept"].ToString());
                            job.RequestedDept = Convert.ToString(dtMessages.Rows[i]["RequestedDept"].ToString());
                            job.Dept = Convert.ToString(dtMessages.Rows[i]["Dept"].ToString());
                            job.SubDept = Convert.ToString(dtMessages.Rows[i]["SubDept"].ToString());
                            job.ComplaintType = Convert.ToString(dtMessages.Rows[i]["ComplaintType"].ToString());
                            job.Complaint = Convert.ToString(dtMessages.Rows[i]["ComplaintDetails"].ToString());
                            job.MobileNo = Convert.ToString(dtMessages.Rows[i]["MobileNo"].ToString());
                            job.Status = Convert.ToString(dtMessages.Rows[i]["Status"].ToString());
                            job.AcknowledgeBy = Convert.ToString(dtMessages.Rows[i]["AcknowledgeBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["AcknowledgeDate"].ToString()) == "")
                                job.AcknowledgeDate = " ";
                            else
                            {
                                acDate = DateTime.Parse(dtMessages.Rows[i]["AcknowledgeDate"].ToString());
                                job.AcknowledgeDate = acDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.AllottedBy = Convert.ToString(dtMessages.Rows[i]["AllottedBy"].ToString());
                            job.WorkStatus = Convert.ToString(dtMessages.Rows[i]["WorkStatus"].ToString());
                            job.PendingBy = Convert.ToString(dtMessages.Rows[i]["PendingBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["PendingDate"].ToString()) == "")
                                job.PendingDate = " ";
                            else
                            {
                                pendDate = DateTime.Parse(dtMessages.Rows[i]["PendingDate"].ToString());
                                job.PendingDate = pendDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.CompletedBy = Convert.ToString(dtMessages.Rows[i]["CompletedBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["CompletedDate"].ToString()) == "")
                                job.CompletedDate = " ";
                            else
                            {
                                cmpltDate = DateTime.Parse(dtMessages.Rows[i]["CompletedDate"].ToString());
                                job.CompletedDate = cmpltDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.ClosedBy = Convert.ToString(dtMessages.Rows[i]["ClosedBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["ClosedDate"].ToString()) == "")
                                job.ClosedDate = " ";
                            else
                            {
                                clsdDate = DateTime.Parse(dtMessages.Rows[i]["ClosedDate"].ToString());
                                job.ClosedDate = clsdDate.ToString("dd/MM/yyyy hh:mm tt");
                            }
                            job.CanceledBy = Convert.ToString(dtMessages.Rows[i]["CanceledBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["CanceledDate"].ToString()) == "")
                                job.CanceledDate = " ";
                            else
                            {
                                cancelDate = DateTime.Parse(dtMessages.Rows[i]["CanceledDate"].ToString());
                                job.CanceledDate = cancelDate.ToString("dd/MM/yyyy hh:mm tt");

                                job.CanceledReason = Convert.ToString(dtMessages.Rows[i]["CanceledReason"].ToString());
                            }

                            job.Branch = dtMessages.Rows[i]["Branch"].ToString();
                            jobs.Add(job);
                        }
                    }
                }
                else if (j.Branch != null)
                {
                    DataTable dtMessages = new DataTable();
                    MySqlCommand cmd;
                    // With a Branch given, the caller's value is passed unchanged; null or empty
                    // Status again means every status for that branch.
                    if (j.Status == null || j.Status == "")
                    {

                        cmd = new MySqlCommand("Select * from ComplaintDetails where Branch=@Branch  ORDER BY id DESC", con);
                        cmd.Parameters.AddWithValue("@Branch", j.Branch);
                        MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                        con.Open();

                        DataSet ds = new DataSet();

                        sda.Fill(ds, "ComplaintDetails");

                        dtMessages = ds.Tables[0];
                        con.Close();

                        DateTime ordDatetime;
                        DateTime acDate;
                        DateTime pendDate;
                        DateTime cmpltDate;
                        DateTime clsdDate;

                        DateTime cancelDate;

                        for (int i = 0; i < dtMessages.Rows.Count; i++)
                        {
                            TicketModel job = new TicketModel();
                            job.SNo = i + 1;
                            job.Priority = dtMessages.Rows[i]["Priority"].ToString();
                            job.OrderNo = Convert.ToString(dtMessages.Rows[i]["OrderNo"].ToString());

                            // Each row's reopen count is a separate query against the history
                            // table, keyed by this row's OrderNo.
                            cmd = new MySqlCommand("Select Count(*) from helpdesk_it.ComplaintDetails_Reassign_Details where OrderNo=@OrderNo ", con);
                            cmd.Parameters.AddWithValue("@OrderNo", job.OrderNo);

                            con.Open();

                            object result = cmd.ExecuteScalar();

                            if (result == null)
                                result = 0;

                            job.Total_ReOpen = Convert.ToInt32(result.ToString());

                            con.Close();
                            ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());
                            job.OrderDate = ordDatetime.ToString("dd/MM/yyyy HH:mm");

                            DateTime now = DateTime.Now;
                            ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());

                            TimeSpan diff = now - ordDatetime;

                            job.TotalMinutes = diff.TotalMinutes;


                            job.OrderBy = Convert.ToString(dtMessages.Rows[i]["OrderBy"].ToString());
                            job.OrderDept = Convert.ToString(dtMessages.Rows[i]["OrderDept"].ToString());
                            job.RequestedDept = Convert.ToString(dtMessages.Rows[i]["RequestedDept"].ToString());
                            job.Dept = Convert.ToString(dtMessages.Rows[i]["Dept"].ToString());
                            job.SubDept = Convert.ToString(dtMessages.Rows[i]["SubDept"].ToString());
                            job.ComplaintType = Convert.ToString(dtMessages.Rows[i]["ComplaintType"].ToString());
                            job.Complaint = Convert.ToString(dtMessages.Rows[i]["ComplaintDetails"].ToString());
                            job.MobileNo = Convert.ToString(dtMessages.Rows[i]["MobileNo"].ToString());
                            job.Status = Convert.ToString(dtMessages.Rows[i]["Status"].ToString());
                            job.AcknowledgeBy = Convert.ToString(dtMessages.Rows[i]["AcknowledgeBy"].ToString());

                            // Same empty-to-space rule for the acknowledgement date as in the
                            // other blocks, so clients see a single space for every unset stage
                            // date.
                            if (Convert.ToString(dtMessages.Rows[i]["AcknowledgeDate"].ToString()) == "")
                                job.AcknowledgeDate = " ";
                            else
                            {
                                acDate = DateTime.Parse(dtMessages.Rows[i]["AcknowledgeDate"].ToString());
                                job.AcknowledgeDate = acDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.AllottedBy = Convert.ToString(dtMessages.Rows[i]["AllottedBy"].ToString());
                            job.WorkStatus = Convert.ToString(dtMessages.Rows[i]["WorkStatus"].ToString());
                            job.PendingBy = Convert.ToString(dtMessages.Rows[i]["PendingBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["PendingDate"].ToString()) == "")
                                job.PendingDate = " ";
                            else
                            {
                                pendDate = DateTime.Parse(dtMessages.Rows[i]["PendingDate"].ToString());
                                job.PendingDate = pendDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.CompletedBy = Convert.ToString(dtMessages.Rows[i]["CompletedBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["CompletedDate"].ToString()) == "")
                                job.CompletedDate = " ";
                            else
                            {
                                cmpltDate = DateTime.Parse(dtMessages.Rows[i]["CompletedDate"].ToString());
                                job.CompletedDate = cmpltDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.ClosedBy = Convert.ToString(dtMessages.Rows[i]["ClosedBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["ClosedDate"].ToString()) == "")
                                job.ClosedDate = " ";
                            else
                            {
                                clsdDate = DateTime.Parse(dtMessages.Rows[i]["ClosedDate"].ToString());
                                job.ClosedDate = clsdDate.ToString("dd/MM/yyyy hh:mm tt");
                            }
                            job.CanceledBy = Convert.ToString(dtMessages.Rows[i]["CanceledBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["CanceledDate"].ToString()) == "")
                                job.CanceledDate = " ";
                            else
                            {
                                cancelDate = DateTime.Parse(dtMessages.Rows[i]["CanceledDate"].ToString());
                                job.CanceledDate = cancelDate.ToString("dd/MM/yyyy hh:mm tt");

                                job.CanceledReason = Convert.ToString(dtMessages.Rows[i]["CanceledReason"].ToString());
                            }

                            job.Branch = dtMessages.Rows[i]["Branch"].ToString();
                            jobs.Add(job);


                        }
                    }
                    else if (j.Status != "")
                    {

                        // Branch and Status both filter here, still newest id first.
                        cmd = new MySqlCommand("Select * from ComplaintDetails where Branch=@Branch and Status=@Status ORDER BY id DESC", con);
                        cmd.Parameters.AddWithValue("@Branch", j.Branch);
                        cmd.Parameters.AddWithValue("@Status", j.Status);
                        MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                        con.Open();

                        DataSet ds = new DataSet();

                        sda.Fill(ds, "ComplaintDetails");

                        dtMessages = ds.Tables[0];
                        con.Close();

                        DateTime ordDatetime;
                        DateTime acDate;
                        DateTime pendDate;
                        DateTime cmpltDate;
                        DateTime clsdDate;
                        DateTime cancelDate;

                        for (int i = 0; i < dtMessages.Rows.Count; i++)
                        {
                            TicketModel job = new TicketModel();
                            job.SNo = i + 1;
                            job.Priority = dtMessages.Rows[i]["Priority"].ToString();
                            job.OrderNo = Convert.ToString(dtMessages.Rows[i]["OrderNo"].ToString());

                            // The reopen count again comes from the history table written by
                            // reassignment.
                            cmd = new MySqlCommand("Select Count(*) from helpdesk_it.ComplaintDetails_Reassign_Details where OrderNo=@OrderNo ", con);
                            cmd.Parameters.AddWithValue("@OrderNo", job.OrderNo);

                            con.Open();

                            object result = cmd.ExecuteScalar();

                            if (result == null)
                                result = 0;

                            job.Total_ReOpen = Convert.ToInt32(result.ToString());

                            con.Close();
                            ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());
                            job.OrderDate = ordDatetime.ToString("dd/MM/yyyy HH:mm");

                            DateTime now = DateTime.Now;
                            ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());

                            TimeSpan diff = now - ordDatetime;

                            job.TotalMinutes = diff.TotalMinutes;


                            job.OrderBy = Convert.ToString(dtMessages.Rows[i]["OrderBy"].ToString());
                            job.OrderDept = Convert.ToString(dtMessages.Rows[i]["OrderDept"].ToString());
                            job.RequestedDept = Convert.ToString(dtMessages.Rows[i]["RequestedDept"].ToString());
                            job.Dept = Convert.ToString(dtMessages.Rows[i]["Dept"].ToString());
                            job.SubDept = Convert.ToString(dtMessages.Rows[i]["SubDept"].ToString());
                            job.ComplaintType = Convert.ToString(dtMessages.Rows[i]["ComplaintType"].ToString());
                            job.Complaint = Convert.ToString(dtMessages.Rows[i]["ComplaintDetails"].ToString());
                            job.MobileNo = Convert.ToString(dtMessages.Rows[i]["MobileNo"].ToString());
                            job.Status = Convert.ToString(dtMessages.Rows[i]["Status"].ToString());
                            job.AcknowledgeBy = Convert.ToString(dtMessages.Rows[i]["AcknowledgeBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["AcknowledgeDate"].ToString()) == "")
                                job.AcknowledgeDate = " ";
                            else
                            {
                                acDate = DateTime.Parse(dtMessages.Rows[i]["AcknowledgeDate"].ToString());
                                job.AcknowledgeDate = acDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.AllottedBy = Convert.ToString(dtMessages.Rows[i]["AllottedBy"].ToString());
                            job.WorkStatus = Convert.ToString(dtMessages.Rows[i]["WorkStatus"].ToString());
                            job.PendingBy = Convert.ToString(dtMessages.Rows[i]["PendingBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["PendingDate"].ToString()) == "")
                                job.PendingDate = " ";
                            else
                            {
                                pendDate = DateTime.Parse(dtMessages.Rows[i]["PendingDate"].ToString());
                                job.PendingDate = pendDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.CompletedBy = Convert.ToString(dtMessages.Rows[i]["CompletedBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["CompletedDate"].ToString()) == "")
                                job.CompletedDate = " ";
                            else
                            {
                                cmpltDate = DateTime.Parse(dtMessages.Rows[i]["CompletedDate"].ToString());
                                job.CompletedDate = cmpltDate.ToString("dd/MM/yyyy hh:mm tt");
                            }

                            job.ClosedBy = Convert.ToString(dtMessages.Rows[i]["ClosedBy"].ToString());

                            if (Convert.ToString(dtMessages.Rows[i]["ClosedDate"].ToString()) == "")
                                job.ClosedDate = " ";
                            else
                            {
                                clsdDate = DateTime.Parse(dtMessages.Rows[i]["ClosedDate"].ToString());
                                job.ClosedDate = clsdDate.ToString("dd/MM/yyyy hh:mm tt");
                            }
                            job.CanceledBy = Convert.ToString(dtMessages.Rows[i]["CanceledBy"].ToString());

                            // As in the other blocks, a cancellation reason is returned only
                            // alongside a filled cancellation date.
                            if (Convert.ToString(dtMessages.Rows[i]["CanceledDate"].ToString()) == "")
                                job.CanceledDate = " ";
                            else
                            {
                                cancelDate = DateTime.Parse(dtMessages.Rows[i]["CanceledDate"].ToString());
                                job.CanceledDate = cancelDate.ToString("dd/MM/yyyy hh:mm tt");

                                job.CanceledReason = Convert.ToString(dtMessages.Rows[i]["CanceledReason"].ToString());
                            }

                            job.Branch = dtMessages.Rows[i]["Branch"].ToString();
                            jobs.Add(job);


                        }
                    }

                }
            }
            catch (Exception ex)
            {

            }
            // On any exception the rows already added are returned; an empty list can mean no
            // matches or a failure before the first row.
            return jobs;

        }

        [HttpPost]
        [Route("api/Ticket/GetTechnicianDetails")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetTechnicianDetails(TicketModel job)
        {
            // Lists the unblocked users of one department from userdetails_complaint, one model
            // per user. EmpName1 joins the name and number with a hyphen, so a name A with
            // employee number 1042 gives A-1042.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                // Blocked is compared with the text '0', the same rule the login check applies.
                MySqlCommand cmd = new MySqlCommand("Select empno,empname from userdetails_complaint where department=@Dept and Blocked='0'", con);
                cmd.Parameters.AddWithValue("@Dept", job.Dept);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "empname");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job1 = new TicketModel();

                    job1.EmpNo = dtMessages.Rows[i]["empno"].ToString();
                    job1.EmpName = dtMessages.Rows[i]["empname"].ToString();
                    job1.EmpName1 = dtMessages.Rows[i]["empname"].ToString() + "-" + dtMessages.Rows[i]["empno"].ToString();

                    jobs.Add(job1);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/GetParticularComplaintDetails")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetParticularComplaintDetails(TicketModel j)
        {
            // Fetches the complaint rows whose OrderNo equals j.ID, so the request's ID field
            // carries the order number here. Unlike GetAllComplaintDetails, OrderDate uses 12-hour
            // time with AM/PM, and no reopen count, age or Branch is filled.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                DataTable dtMessages = new DataTable();

                con.Open();

                // OrderNo is not declared unique by anything in this action, so every matching row
                // becomes its own model, numbered from 1.
                MySqlCommand cmd = new MySqlCommand("Select * from  ComplaintDetails where OrderNo=@OrderNo", con);
                cmd.Parameters.AddWithValue("@OrderNo", j.ID);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "ComplaintDetails");

                dtMessages = ds.Tables[0];

                DateTime strtDate;
                DateTime acDate;
                DateTime pendDate;
                DateTime cmpltDate;
                DateTime clsdDate;
                DateTime cancelDate;

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();
                    job.SNo = i + 1;
                    job.OrderNo = Convert.ToString(dtMessages.Rows[i]["OrderNo"].ToString());
                    strtDate = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());
                    job.OrderDate = strtDate.ToString("dd/MM/yyyy hh:mm tt");
                    job.OrderBy = Convert.ToString(dtMessages.Rows[i]["OrderBy"].ToString());
                    job.OrderDept = Convert.ToString(dtMessages.Rows[i]["OrderDept"].ToString());
                    job.RequestedDept = Convert.ToString(dtMessages.Rows[i]["RequestedDept"].ToString());
                    job.Dept = Convert.ToString(dtMessages.Rows[i]["Dept"].ToString());
                    job.SubDept = Convert.ToString(dtMessages.Rows[i]["SubDept"].ToString());

                    job.ComplaintType = Convert.ToString(dtMessages.Rows[i]["ComplaintType"].ToString());
                    job.Complaint = Convert.ToString(dtMessages.Rows[i]["ComplaintDetails"].ToString());

                    job.MobileNo = Convert.ToString(dtMessages.Rows[i]["MobileNo"].ToString());
                    job.Status = Convert.ToString(dtMessages.Rows[i]["Status"].ToString());
                    job.AcknowledgeBy = Convert.ToString(dtMessages.Rows[i]["AcknowledgeBy"].ToString());


                    // Unset stage dates become a single space, as in GetAllComplaintDetails, so
                    // the two lists show empty stages the same way.
                    if (Convert.ToString(dtMessages.Rows[i]["AcknowledgeDate"].ToString()) == "")
                        job.AcknowledgeDate = " ";
                    else
                    {
                        acDate = DateTime.Parse(dtMessages.Rows[i]["AcknowledgeDate"].ToString());
                        job.AcknowledgeDate = acDate.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.AllottedBy = Convert.ToString(dtMessages.Rows[i]["AllottedBy"].ToString());
                    job.WorkStatus = Convert.ToString(dtMessages.Rows[i]["WorkStatus"].ToString());
                    job.PendingBy = Convert.ToString(dtMessages.Rows[i]["PendingBy"].ToString());


                    if (Convert.ToString(dtMessages.Rows[i]["PendingDate"].ToString()) == "")
                        job.PendingDate = " ";
                    else
                    {
                        pendDate = DateTime.Parse(dtMessages.Rows[i]["PendingDate"].ToString());
                        job.PendingDate = pendDate.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.CompletedBy = Convert.ToString(dtMessages.Rows[i]["CompletedBy"].ToString());

                    if (Convert.ToString(dtMessages.Rows[i]["CompletedDate"].ToString()) == "")
                        job.CompletedDate = " ";
                    else
                    {
                        cmpltDate = DateTime.Parse(dtMessages.Rows[i]["CompletedDate"].ToString());
                        job.CompletedDate = cmpltDate.ToString("dd/MM/yyyy hh:mm tt");
                    }

                    job.ClosedBy = Convert.ToString(dtMessages.Rows[i]["ClosedBy"].ToString());

                    if (Convert.ToString(dtMessages.Rows[i]["ClosedDate"].ToString()) == "")
                        job.ClosedDate = " ";
                    else
                    {
                        clsdDate = DateTime.Parse(dtMessages.Rows[i]["ClosedDate"].ToString());
                        job.ClosedDate = clsdDate.ToString("dd/MM/yyyy hh:mm tt");

                    }
                    job.CanceledBy = Convert.ToString(dtMessages.Rows[i]["CanceledBy"].ToString());

                    if (Convert.ToString(dtMessages.Rows[i]["CanceledDate"].ToString()) == "")
                        job.CanceledDate = " ";
                    else
                    {
                        cancelDate = DateTime.Parse(dtMessages.Rows[i]["CanceledDate"].ToString());
                        job.CanceledDate = cancelDate.ToString("dd/MM/yyyy hh:mm tt");

                        job.CanceledReason = Convert.ToString(dtMessages.Rows[i]["CanceledReason"].ToString());
                    }

                    jobs.Add(job);

                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            // With no match the list is empty; a parse failure returns the rows built before it.
            return jobs;

        }

        [HttpPost]
        [Route("api/Ticket/UpdateComplaintDetails")]
        [ActionName("CurrentMonth")]
        public TicketModel UpdateComplaintDetails(TicketModel job)
        {
            // Moves a complaint forward by choosing a stored procedure from its current Status and
            // the requested ComplaintStatus: New calls UpdateComplaint; Acknowledged with Pending,
            // Completed or Cancel calls UpdateComplaint_Pending, UpdateComplaint_Acknowledged or
            // UpdateComplaint_Cancel; Pending with Completed or Cancel reuses the last two;
            // Completed calls UpdateComplaint_Completed and closes it. Success sets ReturnStatus 2
            // and failure 0, while any other combination returns the model as sent.
            try
            {
                //New
                if (job.Status == "New")
                {
                    // From New the complaint is acknowledged: the acknowledging user, the
                    // allotting user and the work status text are stored in one call.
                    string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                    MySqlConnection con = new MySqlConnection(conStr);

                    MySqlCommand cmd = new MySqlCommand("UpdateComplaint", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Parameters are bound by name to UpdateComplaint exactly as written, so a
                    // renamed procedure parameter needs the same change here.
                    cmd.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                    cmd.Parameters.Add("@AckowledgedBy", MySqlDbType.VarChar).Value = job.AcknowledgeBy;
                    cmd.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                    cmd.Parameters.Add("@AllottedBy", MySqlDbType.VarChar).Value = job.AllottedBy;
                    // ComplaintStatus is passed through from the request on this path, unlike the
                    // Completed paths further down, which fix or check it.
                    cmd.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;

                    con.Open();
                    int query_result = cmd.ExecuteNonQuery();
                    con.Close();

                    // Only one reported affected row counts as updated; zero, from an unknown
                    // order number, gives the not-updated reply.
                    if (query_result == 1)
                    {
                        job.ReturnMessage = "Complaint Updated Successfully!";
                        // 2 is this action's success code, distinct from the 1 used by the save
                        // and login actions.
                        job.ReturnStatus = 2;
                    }

                    else
                    {
                        job.ReturnMessage = "Complaint is not Updated!";
                        job.ReturnStatus = 0;
                    }

                }
                //Acknowledged
                else if (job.Status == "Acknowledged")
                {
                    //Pending
                    if (job.ComplaintStatus == "Pending")
                    {

                        // An acknowledged complaint can be pended, completed or cancelled; any
                        // other requested status leaves the model untouched.
                        string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                        MySqlConnection con = new MySqlConnection(conStr);

                        MySqlCommand cmd = new MySqlCommand("UpdateComplaint_Pending", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmd.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        cmd.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;
                        cmd.Parameters.Add("@PendingBy", MySqlDbType.VarChar).Value = job.PendingBy;
                        cmd.Parameters.Add("@PendingReason", MySqlDbType.VarChar).Value = job.PendingReason;
                        // ETCTime is passed as text; no parsing or checking happens here.
                        cmd.Parameters.Add("@ETCTime", MySqlDbType.VarChar).Value = job.ETCTime;

                        con.Open();
                        int query_result = cmd.ExecuteNonQuery();
                        con.Close();

                        if (query_result == 1)
                        {
                            job.ReturnMessage = "Complaint Updated Successfully!";
                            job.ReturnStatus = 2;
                        }

                        else
                        {
                            job.ReturnMessage = "Complaint is not Updated!";
                            job.ReturnStatus = 0;
                        }
                    }
                    //Completed
                    else if (job.ComplaintStatus == "Completed")
                    {
                        // Completing from Acknowledged: the status text is fixed below rather than
                        // taken from the request.
                        string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                        MySqlConnection con = new MySqlConnection(conStr);

                        MySqlCommand cmd = new MySqlCommand("UpdateComplaint_Acknowledged", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmd.Parameters.Add("ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        // Status is fixed to Completed whatever the request carries, and starttime
                        // and endtime are sent as empty strings.
                        cmd.Parameters.Add("ComplaintStatus", MySqlDbType.VarChar).Value = "Completed";
                        cmd.Parameters.Add("CompletedBy", MySqlDbType.VarChar).Value = job.CompletedBy;
                        cmd.Parameters.Add("starttime", MySqlDbType.VarChar).Value = "";
                        cmd.Parameters.Add("endtime", MySqlDbType.VarChar).Value = "";

                        con.Open();
                        int query_result = cmd.ExecuteNonQuery();
                        con.Close();

                        if (query_result == 1)
                        {
                            job.ReturnMessage = "Complaint Updated Successfully!";
                            job.ReturnStatus = 2;

                            // Only on this path is the complainant's MobileNo from
                            // ComplaintDetails read back into DeptMobileNo; completing from
                            // Pending skips this lookup.
                            cmd = new MySqlCommand("Select MobileNo from ComplaintDetails  where OrderNo=@OrderNo", con);
                            cmd.Parameters.AddWithValue("@OrderNo", job.OrderNo);
                            con.Open();

                            MySqlDataReader readdata1;
                            readdata1 = cmd.ExecuteReader();

                            while (readdata1.Read())
                            {
                                // With several rows for the order number, the last row read
                                // supplies the mobile number.
                                job.DeptMobileNo = readdata1["MobileNo"].ToString();
                            }

                            readdata1.Close();
                            con.Close();

                        }

                        else
                        {
                            job.ReturnMessage = "Complaint is not Updated!";
                            job.ReturnStatus = 0;
                        }
                    }
                    //Cancel
                    else if (job.ComplaintStatus == "Cancel")
                    {
                        // Cancelling from Acknowledged records who cancelled and why, both taken
                        // from the request.
                        string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                        MySqlConnection con = new MySqlConnection(conStr);

                        MySqlCommand cmd = new MySqlCommand("UpdateComplaint_Cancel", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmd.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        cmd.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;
                        cmd.Parameters.Add("@CanceledBy", MySqlDbType.VarChar).Value = job.CanceledBy;
                        cmd.Parameters.Add("@CanceledReason", MySqlDbType.VarChar).Value = job.CanceledReason;


                        con.Open();
                        int query_result = cmd.ExecuteNonQuery();
                        con.Close();

                        if (query_result == 1)
                        {
                            job.ReturnMessage = "Complaint Updated Successfully!";
                            job.ReturnStatus = 2;
                        }

                        else
                        {
                            job.ReturnMessage = "Complaint is not Updated!";
                            job.ReturnStatus = 0;
                        }


                    }
                }
                //Pending
                else if (job.Status == "Pending")
                {
                    //Completed
                    if (job.ComplaintStatus == "Completed")
                    {
                        // A pending complaint can only be completed or cancelled here; other
                        // requested statuses return the model unchanged.
                        string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                        MySqlConnection con = new MySqlConnection(conStr);

                        // Same procedure as completing from Acknowledged, but ComplaintStatus
                        // comes from the request, which the branch test has already confirmed is
                        // Completed, and no mobile number is read back.
                        MySqlCommand cmd = new MySqlCommand("UpdateComplaint_Acknowledged", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmd.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        cmd.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;
                        cmd.Parameters.Add("@CompletedBy", MySqlDbType.VarChar).Value = job.CompletedBy;
                        cmd.Parameters.Add("@starttime", MySqlDbType.VarChar).Value = "";
                        cmd.Parameters.Add("@endtime", MySqlDbType.VarChar).Value = "";

                        con.Open();
                        int query_result = cmd.ExecuteNonQuery();
                        con.Close();

                        if (query_result == 1)
                        {
                            job.ReturnMessage = "Complaint Updated Successfully!";
                            job.ReturnStatus = 2;
                        }

                        else
                        {
                            job.ReturnMessage = "Complaint is not Updated!";
                            job.ReturnStatus = 0;
                        }
                    }
                    //Cancel
                    else if (job.ComplaintStatus == "Cancel")
                    {
                        // Cancelling from Pending uses the same procedure and parameters as
                        // cancelling from Acknowledged.
                        string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                        MySqlConnection con = new MySqlConnection(conStr);

                        MySqlCommand cmd = new MySqlCommand("UpdateComplaint_Cancel", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmd.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        cmd.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;
                        cmd.Parameters.Add("@CanceledBy", MySqlDbType.VarChar).Value = job.CanceledBy;
                        cmd.Parameters.Add("@CanceledReason", MySqlDbType.VarChar).Value = job.CanceledReason;


                        con.Open();
                        int query_result = cmd.ExecuteNonQuery();
                        con.Close();

                        if (query_result == 1)
                        {
                            job.ReturnMessage = "Complaint Updated Successfully!";
                            job.ReturnStatus = 2;
                        }

                        else
                        {
                            job.ReturnMessage = "Complaint is not Updated!";
                            job.ReturnStatus = 0;
                        }


                    }
                }
                // Complete
                else if (job.Status == "Completed")
                {
                    // A Completed complaint is closed: ClosedBy records who closed it.
                    string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                    MySqlConnection con = new MySqlConnection(conStr);

                    MySqlCommand cmd = new MySqlCommand("UpdateComplaint_Completed", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                    cmd.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                    // Status is fixed to Closed, so the request's ComplaintStatus plays no part on
                    // this path.
                    cmd.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = "Closed";
                    cmd.Parameters.Add("@ClosedBy", MySqlDbType.VarChar).Value = job.ClosedBy;

                    con.Open();
                    int query_result = cmd.ExecuteNonQuery();
                    con.Close();

                    if (query_result == 1)
                    {
                        job.ReturnMessage = "Complaint Updated Successfully!";
                        job.ReturnStatus = 2;
                    }

                    else
                    {
                        job.ReturnMessage = "Complaint is not Updated!";
                        job.ReturnStatus = 0;
                    }
                }
            }

            catch (Exception ex)
            {

            }
            // With an unrecognised Status or ComplaintStatus, or after an exception, ReturnStatus
            // and ReturnMessage keep whatever values they arrived with.
            return job;
        }

        [HttpPost]
        [Route("api/Ticket/Update_Reassign_Complaint_Details")]
        [ActionName("CurrentMonth")]
        public TicketModel Update_Reassign_Complaint_Details(TicketModel job)
        {
            // Reopens a complaint by archiving its current state and then clearing its progress.
            // Nothing is set on the returned model, so the response is the request as it arrived.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                MySqlConnection con = new MySqlConnection(conStr);

                // Copies the live row into ComplaintDetails_Reassign_Details first, column by
                // column; this has to run before the reset below, or the history row would hold
                // the blanked values. GetAllComplaintDetails counts these history rows as
                // Total_ReOpen.
                MySqlCommand cmd = new MySqlCommand("INSERT INTO ComplaintDetails_Reassign_Details (OrderNo,Priority,OrderDate,OrderBy,OrderDept,RequestedDept,Dept,SubDept,ComplaintType,ComplaintTypeOthers,ComplaintDetails,ComplainantName,MobileNo,Status,AcknowledgeBy,AcknowledgeDate,AllottedBy,WorkStatus,PendingBy,PendingReason,ETCTime,PendingDate,CompletedBy,CompletedDate,ClosedBy,ClosedDate,CanceledBy,CanceledDate,CanceledReason) SELECT OrderNo,Priority,OrderDate,OrderBy,OrderDept,RequestedDept,Dept,SubDept,ComplaintType,ComplaintTypeOthers,ComplaintDetails,ComplainantName,MobileNo,Status,AcknowledgeBy,AcknowledgeDate,AllottedBy,WorkStatus,PendingBy,PendingReason,ETCTime,PendingDate,CompletedBy,CompletedDate,ClosedBy,ClosedDate,CanceledBy,CanceledDate,CanceledReason FROM ComplaintDetails where OrderNo=@OrderNo", con);
                cmd.Parameters.AddWithValue("@OrderNo", job.OrderNo);
                cmd.CommandType = CommandType.Text;

                con.Open();


                int query_result = cmd.ExecuteNonQuery();

                con.Close();


                // Resets the live row: Status becomes ReAssign and the acknowledgement, work
                // status, pending, completion, closing and cancellation fields listed are set to
                // empty strings, while AllottedBy and the order fields are kept. The empty dates
                // also drop the complaint out of the non-empty date counts in
                // GetComplaintDetailsCount. The two statements run separately, so if this one
                // fails the history copy remains while the row keeps its old state.
                cmd = new MySqlCommand("Update ComplaintDetails Set Status='ReAssign',AcknowledgeBy='',AcknowledgeDate='',WorkStatus='',PendingBy='',PendingReason='',ETCTime='',PendingDate='',CompletedBy='',CompletedDate='',ClosedBy='',ClosedDate='',CanceledBy='',CanceledDate='',CanceledReason='' where OrderNo=@OrderNo", con);
                cmd.Parameters.AddWithValue("@OrderNo", job.OrderNo);
                cmd.CommandType = CommandType.Text;

                con.Open();


                query_result = cmd.ExecuteNonQuery();

                con.Close();

            }

            catch (Exception ex)
            {

            }
            return job;
        }

        [HttpPost]
        [Route("api/Ticket/Get_User_Name")]
        [ActionName("CurrentMonth")]
        public SofaModel Get_User_Name(SofaModel job)
        {
            // Looks up the employee whose empno equals job.UserName and copies empname into
            // EmpName, so the UserName field carries an employee number here. With no match
            // EmpName keeps the value sent in.
            MySqlDataReader readdata;

            string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@EmpNo", con);
                cmd.Parameters.AddWithValue("@EmpNo", job.UserName);
                readdata = cmd.ExecuteReader();

                // If several rows share the empno, the last row read supplies the name.
                while (readdata.Read())
                {
                    job.EmpName = readdata["empname"].ToString();
                }

                con.Close();
            }
            catch (Exception ex)
            {

            }

            return job;
        }

        [HttpPost]
        [Route("api/Ticket/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public TicketModel ChangePasswordDetails(TicketModel lic)
        {
            // Overwrites the password of every row with the given user name. ReturnStatus 1 and
            // the success message are set once the update returns, whether it touched one row or
            // none; only an exception leaves them as sent.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@Password where username=@UserName", con);
                cmd.Parameters.AddWithValue("@Password", lic.newpassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;

                con.Open();

                int result = cmd.ExecuteNonQuery();

                lic.ReturnStatus = 1;

                lic.ReturnMessage = "Password Changed Successfully";

                con.Close();

            }
            catch (Exception ex)
            {

            }

            return lic;
        }

        [HttpPost]
        [Route("api/Ticket/GetAllComplaintDetails_Datewise")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetAllComplaintDetails_Datewise(TicketModel j)
        {
            // Turns plain dates into inclusive datetime bounds: a FromDate D becomes 'D 00:00:00'
            // and a ToDate E becomes 'E 23:59:59', so orders placed at any time on E are included.
            // These lines run before the try, and a null date becomes just the time text, since
            // concatenating null in C# adds nothing.
            j.FromDate = j.FromDate + " 00:00:00";
            j.ToDate = j.ToDate + " 23:59:59";

            // Lists complaints ordered within the day range, optionally narrowed by department and
            // status and sorted by OrderNo, and adds resolution figures for each completed row:
            // AtoB, the order-to-completion time as hours and minutes, and a flag in one of four
            // minute buckets. Compared with the other complaint lists it also copies
            // PendingReason, ETCTime, StartTime and Endtime, and it does not set RequestedDept.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                DateTime ordDatetime;
                DateTime acDate;
                DateTime pendDate;
                DateTime cmpltDate;
                DateTime closeDate;
                DataTable dtMessages = new DataTable();

                // All works as a sentinel: a null Dept or Status is turned into All, and only the
                // literal All skips that filter, so an empty string filters on an empty column.
                if (j.Dept == null)
                    j.Dept = "All";

                if (j.Status == null)
                    j.Status = "All";
                //Dept - All && Status - All
                if (j.Dept == "All" && j.Status == "All")
                {
                    // The four blocks cover every combination of Dept and Status being All or not;
                    // each one only fills dtMessages for the shared loop below.
                    con.Open();
                    MySqlCommand cmd = new MySqlCommand("Select * from ComplaintDetails where (OrderDate>=@FromDate and OrderDate<=@ToDate) order by OrderNo", con);
                    cmd.Parameters.AddWithValue("@FromDate", j.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", j.ToDate);
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                    DataSet ds = new DataSet();
                    sda.Fill(ds, "ComplaintDetails");

                    dtMessages = ds.Tables[0];

                    con.Close();

                }
                //Dept - All && Status Not ALL
                else if (j.Dept == "All" && j.Status != "All")
                {
                    con.Open();
                    // Status filter only; every department within the range is included.
                    MySqlCommand cmd = new MySqlCommand("Select * from ComplaintDetails where Status=@Status and (OrderDate>=@FromDate and OrderDate<=@ToDate) order by OrderNo", con);
                    cmd.Parameters.AddWithValue("@Status", j.Status);
                    cmd.Parameters.AddWithValue("@FromDate", j.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", j.ToDate);
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                    DataSet ds = new DataSet();
                    sda.Fill(ds, "ComplaintDetails");

                    dtMessages = ds.Tables[0];

                    con.Close();

                }
                //Dept - Not All && Status All
                else if (j.Dept != "All" && j.Status == "All")
                {
                    con.Open();
                    // Department filter only; every status within the range is included.
                    MySqlCommand cmd = new MySqlCommand("Select * from ComplaintDetails where Dept=@Dept and (OrderDate>=@FromDate and OrderDate<=@ToDate) order by OrderNo", con);
                    cmd.Parameters.AddWithValue("@Dept", j.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", j.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", j.ToDate);
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                    DataSet ds = new DataSet();
                    sda.Fill(ds, "ComplaintDetails");

                    dtMessages = ds.Tables[0];

                    con.Close();
                }
                //Dept Not All && Status  Not ALL
                else if (j.Dept != "All" && j.Status != "All")
                {
                    con.Open();
                    // Both filters together with the date range.
                    MySqlCommand cmd = new MySqlCommand("Select * from ComplaintDetails where Dept=@Dept and Status=@Status and (OrderDate>=@FromDate and OrderDate<=@ToDate) order by OrderNo", con);
                    cmd.Parameters.AddWithValue("@Dept", j.Dept);
                    cmd.Parameters.AddWithValue("@Status", j.Status);
                    cmd.Parameters.AddWithValue("@FromDate", j.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", j.ToDate);
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                    DataSet ds = new DataSet();
                    sda.Fill(ds, "ComplaintDetails");

                    dtMessages = ds.Tables[0];

                    con.Close();
                }


                // Rows are mapped in OrderNo order and numbered from 1.
                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();
                    job.SNo = i + 1;

                    job.OrderNo = Convert.ToString(dtMessages.Rows[i]["OrderNo"].ToString());

                    ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());
                    // This list shows OrderDate in 12-hour time with AM/PM, unlike the 24-hour
                    // format used by GetAllComplaintDetails.
                    job.OrderDate = ordDatetime.ToString("dd/MM/yyyy hh:mm tt");

                    job.OrderBy = Convert.ToString(dtMessages.Rows[i]["OrderBy"].ToString());
                    job.OrderDept = Convert.ToString(dtMessages.Rows[i]["OrderDept"].ToString());
                    job.Dept = Convert.ToString(dtMessages.Rows[i]["Dept"].ToString());
                    job.SubDept = Convert.ToString(dtMessages.Rows[i]["SubDept"].ToString());
                    job.ComplaintType = Convert.ToString(dtMessages.Rows[i]["ComplaintType"].ToString());
                    job.Complaint = Convert.ToString(dtMessages.Rows[i]["ComplaintDetails"].ToString());
                    job.MobileNo = Convert.ToString(dtMessages.Rows[i]["MobileNo"].ToString());

                    job.Status = Convert.ToString(dtMessages.Rows[i]["Status"].ToString());
                    job.StartTime = Convert.ToString(dtMessages.Rows[i]["StartTime"].ToString());
                    job.Endtime = Convert.ToString(dtMessages.Rows[i]["Endtime"].ToString());

                    job.AcknowledgeBy = Convert.ToString(dtMessages.Rows[i]["AcknowledgeBy"].ToString());

                    if (Convert.ToString(dtMessages.Rows[i]["AcknowledgeDate"].ToString()) == "")
                        job.AcknowledgeDate = " ";
                    else
                    {
                        acDate = DateTime.Parse(dtMessages.Rows[i]["AcknowledgeDate"].ToString());
                        job.AcknowledgeDate = acDate.ToString("dd/MM/yyyy hh:mm tt");
                    }

                    job.AllottedBy = Convert.ToString(dtMessages.Rows[i]["AllottedBy"].ToString());
                    job.WorkStatus = Convert.ToString(dtMessages.Rows[i]["WorkStatus"].ToString());
                    job.PendingBy = Convert.ToString(dtMessages.Rows[i]["PendingBy"].ToString());

                    job.PendingReason = Convert.ToString(dtMessages.Rows[i]["PendingReason"].ToString());
                    job.ETCTime = Convert.ToString(dtMessages.Rows[i]["ETCTime"].ToString());

                    if (Convert.ToString(dtMessages.Rows[i]["PendingDate"].ToString()) == "")
                        job.PendingDate = " ";
                    else
                    {
                        pendDate = DateTime.Parse(dtMessages.Rows[i]["PendingDate"].ToString());
                        job.PendingDate = pendDate.ToString("dd/MM/yyyy hh:mm tt");
                    }

                    job.CompletedBy = Convert.ToString(dtMessages.Rows[i]["CompletedBy"].ToString());

                    if (Convert.ToString(dtMessages.Rows[i]["CompletedDate"].ToString()) == "")
                        job.CompletedDate = " ";
                    else
                    {
                        cmpltDate = DateTime.Parse(dtMessages.Rows[i]["CompletedDate"].ToString());
                        job.CompletedDate = cmpltDate.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.ClosedBy = Convert.ToString(dtMessages.Rows[i]["ClosedBy"].ToString());

                    if (Convert.ToString(dtMessages.Rows[i]["ClosedDate"].ToString()) == "")
                        job.ClosedDate = " ";
                    else
                    {
                        closeDate = DateTime.Parse(dtMessages.Rows[i]["ClosedDate"].ToString());
                        job.ClosedDate = closeDate.ToString("dd/MM/yyyy hh:mm tt");

                    }

                    // OrderDate has already been parsed above, so in practice the test that
                    // decides is whether CompletedDate is filled; rows without a completion date
                    // get no AtoB and no bucket flag.
                    if (Convert.ToString(dtMessages.Rows[i]["OrderDate"].ToString()) != "" && Convert.ToString(dtMessages.Rows[i]["CompletedDate"].ToString()) != "")
                    {
                        ordDatetime = DateTime.Parse(dtMessages.Rows[i]["OrderDate"].ToString());

                        cmpltDate = DateTime.Parse(dtMessages.Rows[i]["CompletedDate"].ToString());

                        // Example: ordered at 09:00 and completed at 11:25 the next day gives a
                        // span of 26 hours 25 minutes; TotalHours is about 26.42, which the int
                        // cast truncates to 26, and Minutes is 25, so AtoB is 26 H:25 M.
                        TimeSpan diff = cmpltDate.Subtract(ordDatetime);

                        job.AtoB = ((int)diff.TotalHours).ToString() + " H:" + diff.Minutes.ToString() + " M";



                        // Buckets use whole minutes after flooring: 10.9 minutes floors to 10 and
                        // counts as below 10, 25.7 floors to 25 and goes to Time_20_30, and 31 or
                        // more goes to Time_above_30. A negative span, from a completion recorded
                        // before the order, floors below zero and also falls into the first
                        // bucket. Each row has its own new model, so one bucket field is raised by
                        // one per completed row and totals across rows are left to the caller.
                        int sum = Convert.ToInt32(Math.Floor(diff.TotalMinutes));
                        if (sum <= 10)
                        {
                            job.Time_below_10 = job.Time_below_10 + 1;

                        }
                        else if (sum >= 11 && sum <= 20)
                        {
                            job.Time_10_20 = job.Time_10_20 + 1;

                        }
                        else if (sum >= 21 && sum <= 30)
                        {
                            job.Time_20_30 = job.Time_20_30 + 1;

                        }
                        else if (sum >= 31)
                        {
                            job.Time_above_30 = job.Time_above_30 + 1;

                        }

                    }



                    jobs.Add(job);

                }


            }
            catch (Exception ex)
            {

            }
            // A parse failure ends the loop and returns the rows built before it.
            return jobs;

        }

        [HttpPost]
        [Route("api/Ticket/SaveComplaintType")]
        [ActionName("CurrentMonth")]
        public TicketModel SaveComplaintType(TicketModel job)
        {
            // Adds a complaint type for a department through InsertComplaintype. The department is
            // trimmed, as GetComplaintDetails trims its lookup key, so a padded name is stored and
            // later looked up in the same trimmed form. ReturnStatus 1 only when one affected row
            // is reported.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("InsertComplaintype", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@ComplaintType", MySqlDbType.VarChar).Value = job.ComplaintType;
                // A null Dept throws at Trim, and the catch returns the model with its status
                // fields as sent.
                cmd.Parameters.Add("@Department", MySqlDbType.VarChar).Value = job.Dept.Trim();

                con.Open();

                int query_result = cmd.ExecuteNonQuery();


                if (query_result == 1)
                {

                    job.ReturnStatus = 1;
                    job.ReturnMessage = "Complaint Type Saved Successfully";
                }
                else
                {

                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Complaint Type not Saved";
                }

                con.Close();
            }
            catch (Exception ex)
            {
                // error!
            }
            return job;
        }

        [HttpGet]
        [Route("api/Ticket/GetComplaintTypeDetails")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetComplaintTypeDetails()
        {
            // Lists every unblocked complaint type with its department, sorted by department and
            // numbered from 1 for display.
            List<TicketModel> jobs = new List<TicketModel>();


            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);


            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("Select * from list_of_complaints_master_deptwise where Blocked=0 Order By dept", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "Complaint_Master_Deptwise");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();
                    job.SNo = i + 1;
                    job.ComplaintType = dtMessages.Rows[i]["ComplaintType"].ToString();
                    job.Dept = dtMessages.Rows[i]["dept"].ToString();

                    jobs.Add(job);

                }

                con.Close();
            }
            catch (Exception ex)
            {


            }


            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Get_All_Complaint_Count")]
        [ActionName("CurrentMonth")]
        public TicketModel Get_All_Complaint_Count(TicketModel t)
        {
            // Fills five counters for the department named in t.Department: all complaints ordered
            // between FromDate and ToDate, those among them with status Completed, Pending and
            // Cancel, and every Pending complaint of the department whatever its date. A failure
            // part way leaves the later counters as sent.
            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {

                //...........................................All Count..................................

                MySqlCommand cmd = new MySqlCommand("Select Count(*) from complaintdetails where Date(OrderDate) between @FromDate and @ToDate and Dept=@Dept", con);
                // The range test uses Date(OrderDate) BETWEEN, so both ends are whole days and the
                // inputs are plain dates, unlike the time-suffixed bounds in
                // GetAllComplaintDetails_Datewise; Department, not Dept, supplies the filter.
                cmd.Parameters.AddWithValue("@FromDate", t.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", t.ToDate);
                cmd.Parameters.AddWithValue("@Dept", t.Department);

                con.Open();

                object result = cmd.ExecuteScalar();

                if (result == null)
                    result = 0;

                // The first counter covers every status, so the three status counters below are
                // subsets of it.
                t.Total_Dept_Calls = Convert.ToInt32(result.ToString());

                con.Close();

                //...........................................Completed--------------
               
                cmd = new MySqlCommand("Select Count(*) from complaintdetails where Date(OrderDate) between @FromDate and @ToDate and Dept=@Dept and Status='Completed'", con);
                // Same range and department as the total, restricted to status Completed.
                cmd.Parameters.AddWithValue("@FromDate", t.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", t.ToDate);
                cmd.Parameters.AddWithValue("@Dept", t.Department);

                con.Open();

                result = cmd.ExecuteScalar();

                if (result == null)
                    result = 0;

                t.Total_Completed_Dept_Calls = Convert.ToInt32(result.ToString());

                con.Close();
                //...........................................Pending--------------

                cmd = new MySqlCommand("Select Count(*) from complaintdetails where Date(OrderDate)  between @FromDate and @ToDate and Dept=@Dept and Status='Pending'", con);
                // Same range and department, restricted to status Pending.
                cmd.Parameters.AddWithValue("@FromDate", t.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", t.ToDate);
                cmd.Parameters.AddWithValue("@Dept", t.Department);

                con.Open();

                result = cmd.ExecuteScalar();

                if (result == null)
                    result = 0;

                t.Total_Pending_Dept_Calls = Convert.ToInt32(result.ToString());

                con.Close();

                //...........................................Cancel--------------

                cmd = new MySqlCommand("Select Count(*) from complaintdetails where Date(OrderDate)  between @FromDate and @ToDate and Dept=@Dept and Status='Cancel'", con);
                // Same range and department, restricted to status Cancel.
                cmd.Parameters.AddWithValue("@FromDate", t.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", t.ToDate);
                cmd.Parameters.AddWithValue("@Dept", t.Department);

                con.Open();

                result = cmd.ExecuteScalar();

                if (result == null)
                    result = 0;

                t.Total_Cancel_Dept_Calls = Convert.ToInt32(result.ToString());

                con.Close();

                //...........................................Overall Pending--------------
                cmd = new MySqlCommand("Select Count(*) from complaintdetails where Dept=@Dept and Status='Pending'", con);
                // The overall pending count has no date condition, so it includes every Pending
                // complaint of the department, however old.
                cmd.Parameters.AddWithValue("@Dept", t.Department);

                con.Open();

                result = cmd.ExecuteScalar();

                if (result == null)
                    result = 0;

                t.Total_Overall_Pending_Calls = Convert.ToInt32(result.ToString());

                con.Close();


            }
            catch (Exception ex)
            {

            }
            return t;

        }

        [HttpPost]
        [Route("api/Ticket/GetComplaintDetailsCount")]
        [ActionName("CurrentMonth")]
        public TicketModel GetComplaintDetailsCount(TicketModel job)
        {
            // Counts non-cancelled complaints ordered in a day range, either for one department or
            // for all of them when Dept is null or All. Each stage count tests whether that
            // stage's date column is non-empty, so one complaint can appear in several counts at
            // once, and TotalCount repeats NewComplaintCount.
            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");


            MySqlConnection con = new MySqlConnection(conStr);
            try
            {
                // Same inclusive bounds as the datewise list, D 00:00:00 through E 23:59:59,
                // applied here inside the try.
                job.FromDate = job.FromDate + " 00:00:00";
                job.ToDate = job.ToDate + " 23:59:59";

                if (job.Dept == null)
                    job.Dept = "All";

                if (job.Dept != "All")
                {


                    //NewComplaintCount........................
                    MySqlCommand cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    // count(@Dept) counts rows where the bound value is not null; job.Dept cannot
                    // be null at this point because of the default above, so it equals the number
                    // of matching rows.
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    object result = cmd.ExecuteScalar();

                    con.Close();

                    // No null guard here; Convert.ToInt32 of a null object returns 0, so a missing
                    // result would read as zero.
                    job.NewComplaintCount = Convert.ToInt32(result);


                    // AcknowledgeDate!='' excludes the empty strings that
                    // Update_Reassign_Complaint_Details writes on reassignment; a NULL column also
                    // fails the comparison in MySQL and is not counted.
                    cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and AcknowledgeDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    result = cmd.ExecuteScalar();

                    con.Close();

                    job.AcknowledgementCount = Convert.ToInt32(result);


                    // Pending count: complaints in range that have ever been given a pending date,
                    // whatever their current status other than Cancel.
                    cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and PendingDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    result = cmd.ExecuteScalar();

                    con.Close();

                    job.PendingCount = Convert.ToInt32(result);



                    // Completed count: complaints in range with a filled completion date.
                    cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and CompletedDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    result = cmd.ExecuteScalar();

                    con.Close();

                    job.CompletedCount = Convert.ToInt32(result);


                    // Closed count: complaints in range with a filled closing date.
                    cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and ClosedDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    result = cmd.ExecuteScalar();

                    con.Close();

                    job.ClosedCount = Convert.ToInt32(result);



                    // TotalCount is the same figure as NewComplaintCount, the number of
                    // non-cancelled orders in range.
                    job.TotalCount = job.NewComplaintCount;


                    con.Close();

                }
                else if (job.Dept == "All")
                {

                    // The All block drops the Dept condition; @Dept is still bound and only feeds
                    // count().
                    MySqlCommand cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where ((OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    object result = cmd.ExecuteScalar();

                    con.Close();

                    job.NewComplaintCount = Convert.ToInt32(result);


                    // The stage counts for All use the same non-empty date tests without a
                    // department condition.
                    cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (AcknowledgeDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    result = cmd.ExecuteScalar();

                    con.Close();

                    job.AcknowledgementCount = Convert.ToInt32(result);


                    cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where  (PendingDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    result = cmd.ExecuteScalar();

                    con.Close();

                    job.PendingCount = Convert.ToInt32(result);



                    cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where  (CompletedDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    result = cmd.ExecuteScalar();

                    con.Close();

                    job.CompletedCount = Convert.ToInt32(result);


                    cmd = new MySqlCommand("Select count(@Dept) from ComplaintDetails where  (ClosedDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", con);
                    cmd.Parameters.AddWithValue("@Dept", job.Dept);
                    cmd.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", job.ToDate);


                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    result = cmd.ExecuteScalar();

                    con.Close();

                    job.ClosedCount = Convert.ToInt32(result);



                    // As in the department block, TotalCount is copied from NewComplaintCount.
                    job.TotalCount = job.NewComplaintCount;


                    con.Close();
                }

            }

            catch (Exception ex)
            {

            }
            return job;

        }

        [HttpGet]
        [Route("api/Ticket/Get_Patient_Details_for_Payable_Report")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Payable_Report()
        {
            // Lists inpatient expense rows for one fixed location name where the payor is SELFPAY
            // and the balance is at least 9000, ordered by ward. VisitID is returned as
            // EncounterNo and cellno as MobileNo; the money figures are passed through as text.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=172.16.16.73;user id=report_reader; password=<password>; database=HIS");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DateTime doa;

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE locname='VALRALIN' AND Payor='SELFPAY' and balance>=9000 ORDER BY ward", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "department");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;

                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();
                    job.EncounterNo = dtMessages.Rows[i]["VisitID"].ToString();
                    job.PatientName = dtMessages.Rows[i]["patientname"].ToString();
                    job.Ward = dtMessages.Rows[i]["Ward"].ToString();
                    job.MobileNo = dtMessages.Rows[i]["cellno"].ToString();
                    // The admission date is parsed with the server culture and shown as
                    // day/month/year only; a doa that does not parse ends the list at that row.
                    doa = DateTime.Parse(dtMessages.Rows[i]["doa"].ToString());
                    job.DOA = doa.ToString("dd/MM/yyyy");
                    job.DoctorName = dtMessages.Rows[i]["doctor"].ToString();
                    job.Debit = dtMessages.Rows[i]["Debit"].ToString();
                    job.Balance = dtMessages.Rows[i]["Balance"].ToString();
                    job.Credit = dtMessages.Rows[i]["Credit"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Get_Patient_Details_for_Doctor_Refence")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_Payable_Report(TicketModel q)
        {
            // Overload of the same C# name bound to its own route: it takes a UHID and returns
            // every expense row for that patient at the fixed location, with Room added and no
            // payor or balance condition.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=172.16.16.73;user id=report_reader; password=<password>; database=HIS");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                DateTime doa;

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE locname='VALRALIN' and UHID=@UHID", con);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "department");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;

                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();
                    job.EncounterNo = dtMessages.Rows[i]["VisitID"].ToString();
                    job.PatientName = dtMessages.Rows[i]["patientname"].ToString();
                    job.Ward = dtMessages.Rows[i]["Ward"].ToString();
                    job.MobileNo = dtMessages.Rows[i]["cellno"].ToString();
                    // Same admission date handling as the list above.
                    doa = DateTime.Parse(dtMessages.Rows[i]["doa"].ToString());
                    job.DOA = doa.ToString("dd/MM/yyyy");
                    job.Room = dtMessages.Rows[i]["room"].ToString();
                    job.DoctorName = dtMessages.Rows[i]["doctor"].ToString();
                    job.Debit = dtMessages.Rows[i]["Debit"].ToString();
                    job.Balance = dtMessages.Rows[i]["Balance"].ToString();
                    job.Credit = dtMessages.Rows[i]["Credit"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Save_Details_in_DB_for_Payable_Report")]
        [ActionName("CurrentMonth")]
        public QMSModel Save_Details_in_DB_for_Payable_Report(QMSModel q)
        {
            // Records one sent-SMS entry. SMS_Sent_Time is taken from the database clock through
            // CURRENT_TIMESTAMP rather than from the web server, and Amount is filled from
            // NET_BILL_AMOUNT. ReturnStatus becomes 1 once the insert returns; an exception leaves
            // it as sent.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("insert into SMS_Sent_Details_Payable_Report(UHID,PatientName,MobileNo,Amount,SMS_Sent_By,SMS_Sent_Time) values(@UHID,@PatientName,@MobileNo,@Amount,@SMS_Sent_By,(SELECT CURRENT_TIMESTAMP()))", con);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.Parameters.AddWithValue("@PatientName", q.PatientName);
                cmd.Parameters.AddWithValue("@MobileNo", q.MobileNo);
                cmd.Parameters.AddWithValue("@Amount", q.NET_BILL_AMOUNT);
                cmd.Parameters.AddWithValue("@SMS_Sent_By", q.SMS_Sent_By);
                cmd.CommandType = CommandType.Text;
                con.Open();

                int query_result = cmd.ExecuteNonQuery();

                q.ReturnStatus = 1;

                con.Close();
            }
            catch (Exception ex)
            {
                // error!
            }
            return q;
        }

        [HttpPost]
        [Route("api/Ticket/Get_sms_sent_details_payable_report")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_sms_sent_details_payable_report(QMSModel q)
        {
            // Reads the sent-SMS entries whose send time falls on any day from FromDate to ToDate
            // inclusive, since Date() strips the time before BETWEEN compares, and shows the time
            // as day/month/year with a 24-hour clock.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                DateTime SMS_Sent_Time;

                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.sms_sent_details_payable_report where Date(SMS_Sent_Time) between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "nps_grooming_details");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;

                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();
                    job.PatientName = dtMessages.Rows[i]["PatientName"].ToString();
                    job.MobileNo = dtMessages.Rows[i]["MobileNo"].ToString();
                    job.Amount = dtMessages.Rows[i]["Amount"].ToString();
                    job.SMS_Sent_By = dtMessages.Rows[i]["SMS_Sent_By"].ToString();

                    SMS_Sent_Time = DateTime.Parse(dtMessages.Rows[i]["SMS_Sent_Time"].ToString());
                    job.SMS_Sent_Time = SMS_Sent_Time.ToString("dd/MM/yyyy HH:mm");

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpGet]
        [Route("api/Ticket/Get_Doctor_Master_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Master_Details()
        {
            // Lists the active doctors for one location_id with one row per DoctorID.
            // DoctorName_With_MGMID reads MGMID, a spaced hyphen and the name, so MGMID 1234 with
            // name N gives 1234 - N.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=172.16.16.73;user id=report_reader; password=<password>; database=HIS");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT Name,MGMID,Mobile FROM  `doctor masters` WHERE `Active/Inactive`='active' AND location_id='90' GROUP BY DoctorID", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctor masters");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();

                    job.SNo = i + 1;

                    job.DoctorName = dtMessages.Rows[i]["Name"].ToString();
                    job.MGMID = dtMessages.Rows[i]["MGMID"].ToString();
                    job.MobileNo = dtMessages.Rows[i]["Mobile"].ToString();

                    job.DoctorName_With_MGMID = dtMessages.Rows[i]["MGMID"].ToString() + " - " + dtMessages.Rows[i]["Name"].ToString();


                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }
        [HttpGet]
        [Route("api/Ticket/Get_Doctor_Master_Details_Quametro")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Master_Details_Quametro()
        {
            // Same list for a different location_id, skipping rows with an empty MGMID and
            // grouping by MGMID instead of DoctorID, so entries that share an MGMID collapse to
            // one.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=172.16.16.73;user id=report_reader; password=<password>; database=HIS");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT Name,MGMID,Mobile FROM  `doctor masters` WHERE `Active/Inactive`='active' AND location_id='903' AND MGMID!='' GROUP BY MGMID", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctor masters");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();

                    job.SNo = i + 1;

                    job.DoctorName = dtMessages.Rows[i]["Name"].ToString();
                    job.MGMID = dtMessages.Rows[i]["MGMID"].ToString();
                    job.MobileNo = dtMessages.Rows[i]["Mobile"].ToString();

                    job.DoctorName_With_MGMID = dtMessages.Rows[i]["MGMID"].ToString() + " - " + dtMessages.Rows[i]["Name"].ToString();


                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }
        [HttpPost]
        [Route("api/Ticket/Get_Doctor_Mobile_No")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctor_Mobile_No(TicketModel q)
        {
            // Finds the active doctors at the location used by Get_Doctor_Master_Details whose
            // MGMID equals the one requested, returning the name, mobile number and combined
            // label.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=172.16.16.73;user id=report_reader; password=<password>; database=HIS");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                // MGMID!='' together with MGMID=@MGMID means an empty requested MGMID matches
                // nothing.
                MySqlCommand cmd = new MySqlCommand("SELECT Name,Mobile,MGMID FROM  `doctor masters` WHERE `Active/Inactive`='active' AND location_id='90' AND MGMID!='' and MGMID=@MGMID", con);
                cmd.Parameters.AddWithValue("@MGMID", q.MGMID);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctor masters");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();

                    job.SNo = i + 1;

                    job.DoctorName = dtMessages.Rows[i]["Name"].ToString();
                    job.MobileNo = dtMessages.Rows[i]["Mobile"].ToString();
                    job.DoctorName_With_MGMID = dtMessages.Rows[i]["MGMID"].ToString() + " - " + dtMessages.Rows[i]["Name"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }
        [HttpPost]
        [Route("api/Ticket/Save_Cross_Consultant_Reference_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Save_Cross_Consultant_Reference_Details(QMSModel q)
        {
            // Inserts a referral of a patient to another doctor together with the registering
            // user; Registered_Time comes from the database clock. ReturnStatus 1 once the insert
            // returns.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("insert into Cross_Consultant_Reference_Details(UHID,EncounterNo,PatientName,Patient_MobileNo,Referred_Doctor_Name,Referred_Doctor_MobileNo,Registered_By,Registered_Time) values(@UHID,@EncounterNo,@PatientName,@Patient_MobileNo,@Referred_Doctor_Name,@Referred_Doctor_MobileNo,@Registered_By,(SELECT CURRENT_TIMESTAMP()))", con);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.Parameters.AddWithValue("@PatientName", q.PatientName);
                cmd.Parameters.AddWithValue("@Patient_MobileNo", q.Patient_MobileNo);
                cmd.Parameters.AddWithValue("@Referred_Doctor_Name", q.Referred_Doctor_Name);
                cmd.Parameters.AddWithValue("@Referred_Doctor_MobileNo", q.Referred_Doctor_MobileNo);
                cmd.Parameters.AddWithValue("@Registered_By", q.Registered_By);
                cmd.CommandType = CommandType.Text;
                con.Open();

                int query_result = cmd.ExecuteNonQuery();

                q.ReturnStatus = 1;

                con.Close();
            }
            catch (Exception ex)
            {
                // error!
            }
            return q;
        }
        [HttpPost]
        [Route("api/Ticket/Get_Cross_Consultant_Reference_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Cross_Consultant_Reference_Details(TicketModel q)
        {
            // Returns every referral row in the table, numbered from 1; Registered_Time is passed
            // through as the value's default string form rather than reformatted.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.cross_consultant_reference_details", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "cross_consultant_reference_details");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();

                    job.SNo = i + 1;

                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();
                    job.EncounterNo = dtMessages.Rows[i]["EncounterNo"].ToString();
                    job.PatientName = dtMessages.Rows[i]["PatientName"].ToString();
                    job.Patient_MobileNo = dtMessages.Rows[i]["Patient_MobileNo"].ToString();
                    job.Referred_Doctor_Name = dtMessages.Rows[i]["Referred_Doctor_Name"].ToString();
                    job.Referred_Doctor_MobileNo = dtMessages.Rows[i]["Referred_Doctor_MobileNo"].ToString();
                    job.Registered_By = dtMessages.Rows[i]["Registered_By"].ToString();
                    job.Registered_Time = dtMessages.Rows[i]["Registered_Time"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Get_Feedback_Details_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<NPSModel> Get_Feedback_Details_PELMELIX(NPSModel q)
        {
            // Reads the feedback form entries created on any day from FromDate to ToDate inclusive
            // and copies each selected answer as text into an NPSModel; fb_created_date is
            // reformatted to day/month/year 12-hour time.
            List<NPSModel> jobs = new List<NPSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.5;user id=feedback_reader;password=<password>;database=intranet");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();
                DateTime fb_created_date;
                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT refer_valralin,reason,recognize_staff,know_about_VALRALIN,cleanliness,resolving_queries,swiftness_in_processing,security_staff,exp_with_doc,response_time,treatment_involvement,getting_appointment,waiting_time,reports_ready,rate_nurse,rate_blood_collection,rate_radiology,rate_clean_rooms,rate_quality_food,rate_comfort,reception_exp,waitingtime_exp,consultation_exp,billing_exp,future_medical_needs,recommendVALRALIN,home_care_clinical_exp,other_opinion,value_for_money,patient_name,mrn_no,patient_type,room,doctor,control_number,mobile_number,fb_created_date FROM intranet.ci_feedback_form_pelmelix where Date(fb_created_date) between @FromDate and @ToDate ", con);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "ci_feedback_form_pelmelix");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    NPSModel job = new NPSModel();


                    job.SNo = i + 1;

                    job.refer_valralin = dtMessages.Rows[i]["refer_valralin"].ToString();
                    job.reason = dtMessages.Rows[i]["reason"].ToString();
                    job.recognize_staff = dtMessages.Rows[i]["recognize_staff"].ToString();
                    job.know_about_VALRALIN = dtMessages.Rows[i]["know_about_VALRALIN"].ToString();
                    job.cleanliness = dtMessages.Rows[i]["cleanliness"].ToString();
                    job.resolving_queries = dtMessages.Rows[i]["resolving_queries"].ToString();
                    job.swiftness_in_processing = dtMessages.Rows[i]["swiftness_in_processing"].ToString();
                    job.security_staff = dtMessages.Rows[i]["security_staff"].ToString();
                    job.exp_with_doc = dtMessages.Rows[i]["exp_with_doc"].ToString();
                    job.response_time = dtMessages.Rows[i]["response_time"].ToString();
                    job.treatment_involvement = dtMessages.Rows[i]["treatment_involvement"].ToString();
                    job.getting_appointment = dtMessages.Rows[i]["getting_appointment"].ToString();
                    job.waiting_time = dtMessages.Rows[i]["waiting_time"].ToString();
                    job.rate_nurse = dtMessages.Rows[i]["rate_nurse"].ToString();
                    job.rate_blood_collection = dtMessages.Rows[i]["rate_blood_collection"].ToString();
                    job.rate_radiology = dtMessages.Rows[i]["rate_radiology"].ToString();
                    job.rate_clean_rooms = dtMessages.Rows[i]["rate_clean_rooms"].ToString();
                    job.rate_quality_food = dtMessages.Rows[i]["rate_quality_food"].ToString();
                    job.rate_comfort = dtMessages.Rows[i]["rate_comfort"].ToString();
                    job.reception_exp = dtMessages.Rows[i]["reception_exp"].ToString();
                    job.waitingtime_exp = dtMessages.Rows[i]["waitingtime_exp"].ToString();
                    job.consultation_exp = dtMessages.Rows[i]["consultation_exp"].ToString();
                    job.billing_exp = dtMessages.Rows[i]["billing_exp"].ToString();
                    job.recommendVALRALIN = dtMessages.Rows[i]["recommendVALRALIN"].ToString();
                    job.future_medical_needs = dtMessages.Rows[i]["future_medical_needs"].ToString();
                    job.other_opinion = dtMessages.Rows[i]["other_opinion"].ToString();
                    job.value_for_money = dtMessages.Rows[i]["value_for_money"].ToString();
                    job.patient_name = dtMessages.Rows[i]["patient_name"].ToString();
                    job.mrn_no = dtMessages.Rows[i]["mrn_no"].ToString();
                    job.patient_type = dtMessages.Rows[i]["patient_type"].ToString();
                    job.room = dtMessages.Rows[i]["room"].ToString();
                    job.doctor = dtMessages.Rows[i]["doctor"].ToString();
                    job.control_number = dtMessages.Rows[i]["control_number"].ToString();
                    job.mobile_number = dtMessages.Rows[i]["mobile_number"].ToString();


                    // A creation date that does not parse ends the list, and the catch returns the
                    // entries built so far.
                    fb_created_date = DateTime.Parse(dtMessages.Rows[i]["fb_created_date"].ToString());
                    job.fb_created_date = fb_created_date.ToString("dd/MM/yyyy hh:mm tt");

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }
        [HttpGet]
        [Route("api/Ticket/Get_Radiology_Patients_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Radiology_Patients_Details()
        {
            // Returns the follow-up rows flagged Radiology Yes and, for each patient with a
            // radiology bill in the last eight days, marks the flag Completed on both qms
            // databases. Candidates are read from the first database only; the second connection
            // is used just to repeat each update.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
            string conStr1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlConnection con1 = new MySqlConnection(conStr1);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.doctors_op_followup_files_uploaded_details where Radiology='Yes'", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctors_op_followup_files_uploaded_details");

                // The candidate table is fully loaded and the connection closed before the loop,
                // which then reopens it for each per-row query.
                dtMessages = ds.Tables[0];
                con.Close();

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;


                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();

                    // Counts the patient's radiology bills in the last eight days: BILL DATE is
                    // text in day-monthname-year form, STR_TO_DATE parses it and DATE_FORMAT
                    // writes it as year-month-day so BETWEEN can compare it with CURDATE() minus 7
                    // days through CURDATE(). If today is day D, bills from D-7 to D inclusive
                    // count.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.radiology_investigations where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);
                    cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    object result = cmd.ExecuteScalar();

                    if (result == null)
                        result = 0;

                    con.Close();

                    int count_Radiology = Convert.ToInt32(result.ToString());

                    // Any matching bill marks the follow-up Completed, and the same update runs on
                    // both qms databases so the copies agree. The update covers every Yes row for
                    // the UHID, so when a patient appears twice the second pass changes nothing.
                    if (count_Radiology >= 1)
                    {
                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Radiology='Completed' where UHID=@UHID and Radiology='Yes'", con);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con.Open();

                        int update = cmd.ExecuteNonQuery();

                        con.Close();


                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Radiology='Completed' where UHID=@UHID and Radiology='Yes'", con1);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con1.Open();

                        update = cmd.ExecuteNonQuery();

                        con1.Close();



                    }
                    // Every candidate is returned, including the ones just marked Completed; the
                    // response does not say which were updated.
                    job.EncounterNo = dtMessages.Rows[i]["EncounterNo"].ToString();
                    job.PatientName = dtMessages.Rows[i]["PatientName"].ToString();

                    jobs.Add(job);
                }

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Update_Radiology_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Radiology_Details(QMSModel q)
        {
            // Single-patient form of the radiology check: with at least one bill in the eight-day
            // window it marks the UHID's Yes rows Completed on the first qms database only and
            // sets ReturnStatus 1; otherwise the model returns as sent.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("SELECT Count(*) FROM reports.radiology_investigations where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.CommandType = CommandType.Text;

                con.Open();

                object result = cmd.ExecuteScalar();

                if (result == null)
                    result = 0;

                con.Close();

                int count_Radiology = Convert.ToInt32(result.ToString());

                if (count_Radiology >= 1)
                {
                    cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Radiology='Completed' where UHID=@UHID and Radiology='Yes'", con);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);

                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    int query_result = cmd.ExecuteNonQuery();

                    q.ReturnStatus = 1;

                    con.Close();

                }

            }
            catch (Exception ex)
            {

            }
            return q;
        }
        [HttpGet]
        [Route("api/Ticket/Get_Lab_Patients_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Lab_Patients_Details()
        {
            // Same flow as Get_Radiology_Patients_Details for the Lab flag, but candidates are
            // limited to rows uploaded today, while lab bills are still matched over the eight-day
            // window.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
            string conStr1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlConnection con1 = new MySqlConnection(conStr1);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.doctors_op_followup_files_uploaded_details where Lab='Yes' and Date(Uploaded_Date)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctors_op_followup_files_uploaded_details");

                dtMessages = ds.Tables[0];
                con.Close();

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;


                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();

                    // Same text-date conversion and eight-day window as the radiology count,
                    // applied to lab investigations.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.lab_investigations where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);
                    cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    object result = cmd.ExecuteScalar();

                    if (result == null)
                        result = 0;

                    con.Close();

                    int count_lab = Convert.ToInt32(result.ToString());

                    // One lab bill is enough to mark the UHID's Lab Yes rows Completed on both
                    // databases.
                    if (count_lab >= 1)
                    {
                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Lab='Completed' where UHID=@UHID and Lab='Yes'", con);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con.Open();

                        int update = cmd.ExecuteNonQuery();

                        con.Close();


                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Lab='Completed' where UHID=@UHID and Lab='Yes'", con1);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con1.Open();

                        update = cmd.ExecuteNonQuery();

                        con1.Close();



                    }


                    job.EncounterNo = dtMessages.Rows[i]["EncounterNo"].ToString();
                    job.PatientName = dtMessages.Rows[i]["PatientName"].ToString();

                    jobs.Add(job);
                }

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Update_Lab_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Lab_Details(QMSModel q)
        {
            // Single-patient lab check: with a bill in the eight-day window the Lab Yes rows for
            // the UHID become Completed on the first database only and ReturnStatus is set to 1.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("SELECT Count(*) FROM reports.lab_investigations where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.CommandType = CommandType.Text;

                con.Open();

                object result = cmd.ExecuteScalar();

                if (result == null)
                    result = 0;

                con.Close();

                int count_lab = Convert.ToInt32(result.ToString());

                if (count_lab >= 1)
                {
                    cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Lab='Completed' where UHID=@UHID and Lab='Yes'", con);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);

                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    int query_result = cmd.ExecuteNonQuery();

                    q.ReturnStatus = 1;

                    con.Close();

                }

            }
            catch (Exception ex)
            {

            }
            return q;
        }
        [HttpGet]
        [Route("api/Ticket/Get_Admission_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Admission_Details()
        {
            // Candidates are Admission Yes rows whose Admission_Date lies in the eight-day window.
            // A patient is confirmed when the discharged patient list shows an admission dated
            // today, and only rows whose Admission_Date is today are then updated, so a candidate
            // admitted earlier in the window is returned without being changed.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
            string conStr1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlConnection con1 = new MySqlConnection(conStr1);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.doctors_op_followup_files_uploaded_details where Admission='Yes' and Date(Admission_Date) between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctors_op_followup_files_uploaded_details");

                dtMessages = ds.Tables[0];
                con.Close();

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;


                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();


                    // The Admission Date column is text in day-monthname-year form; after
                    // conversion it must equal today exactly, not fall in a window.
                    cmd = new MySqlCommand("SELECT Count(*) FROM his_db.`discharged patient list_for_wifi_service` where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`Admission Date`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY)) ", con);
                    cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    object result = cmd.ExecuteScalar();

                    if (result == null)
                        result = 0;

                    con.Close();

                    int count_Admission = Convert.ToInt32(result.ToString());

                    if (count_Admission >= 1)
                    {
                        // The update repeats the today condition on Admission_Date, so older Yes
                        // rows for the same UHID stay as they are.
                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Admission='Completed' where UHID=@UHID and Admission='Yes' and Date(Admission_Date)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());

                        cmd.CommandType = CommandType.Text;

                        con.Open();

                        int query_result = cmd.ExecuteNonQuery();

                        con.Close();



                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Admission='Completed' where UHID=@UHID and Admission='Yes' and Date(Admission_Date)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con1);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());

                        cmd.CommandType = CommandType.Text;

                        con1.Open();

                        query_result = cmd.ExecuteNonQuery();

                        con1.Close();

                    }

                    job.EncounterNo = dtMessages.Rows[i]["EncounterNo"].ToString();
                    job.PatientName = dtMessages.Rows[i]["PatientName"].ToString();

                    jobs.Add(job);
                }

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpGet]
        [Route("api/Ticket/Get_Pharmacy_Patients_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Pharmacy_Patients_Details()
        {
            // Same flow for the Pharmacy flag: today's uploads are matched against pharmacy sales
            // whose PATIENT ID holds the UHID, over the eight-day window by bill date. EncounterNo
            // and PatientName are copied before the check here; the returned list has the same
            // fields either way.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
            string conStr1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlConnection con1 = new MySqlConnection(conStr1);

            try
            {
                con1.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.doctors_op_followup_files_uploaded_details where Pharmacy='Yes' and Date(Uploaded_Date)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctors_op_followup_files_uploaded_details");

                dtMessages = ds.Tables[0];
                con1.Close();

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;


                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();
                    job.EncounterNo = dtMessages.Rows[i]["EncounterNo"].ToString();
                    job.PatientName = dtMessages.Rows[i]["PatientName"].ToString();

                    // The sales table keys the patient by its PATIENT ID column, compared here
                    // with the follow-up row's UHID.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.pharmacy_daily_sales_for_op_followup where `PATIENT ID`=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);
                    cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    object result = cmd.ExecuteScalar();

                    if (result == null)
                        result = 0;

                    con.Close();

                    int count_lab = Convert.ToInt32(result.ToString());

                    // A sale in the window marks the UHID's Pharmacy Yes rows Completed on both
                    // databases.
                    if (count_lab >= 1)
                    {
                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Pharmacy='Completed' where UHID=@UHID and Pharmacy='Yes'", con);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con.Open();

                        cmd.ExecuteNonQuery();

                        con.Close();

                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Pharmacy='Completed' where UHID=@UHID and Pharmacy='Yes'", con1);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con1.Open();

                        int update = cmd.ExecuteNonQuery();

                        con1.Close();      

                    }

                    jobs.Add(job);
                }

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Update_Pharmacy_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Pharmacy_Details(QMSModel q)
        {
            // Single-patient pharmacy check, updating only the first qms database and setting
            // ReturnStatus 1 when a sale is found in the window.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand    cmd = new MySqlCommand("SELECT Count(*) FROM reports.pharmacy_daily_sales_for_op_followup where `PATIENT ID`=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.CommandType = CommandType.Text;

                con.Open();

                object result = cmd.ExecuteScalar();

                if (result == null)
                    result = 0;

                con.Close();

                int count_lab = Convert.ToInt32(result.ToString());

                if (count_lab >= 1)
                {
                    cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Pharmacy='Completed' where UHID=@UHID and Pharmacy='Yes'", con);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);
                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    int update = cmd.ExecuteNonQuery();

                    q.ReturnStatus = 1;

                    con.Close();

                }

            }
            catch (Exception ex)
            {

            }
            return q;
        }
        [HttpGet]
        [Route("api/Ticket/Get_Dialysis_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Dialysis_Details()
        {
            // Works on the Procedures flag for today's uploads and confirms by encounter rather
            // than by date: any row in dialysis_details with the same ENCOUNTER NO. counts. The
            // update then matches by UHID, so all of the patient's Procedures Yes rows become
            // Completed, including ones from other encounters.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
            string conStr1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlConnection con1 = new MySqlConnection(conStr1);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.doctors_op_followup_files_uploaded_details where Procedures='Yes' and Date(Uploaded_Date)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctors_op_followup_files_uploaded_details");

                dtMessages = ds.Tables[0];
                con.Close();

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;


                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();

                    // The dialysis check has no date window; a matching encounter row of any age
                    // is enough.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.dialysis_details where `ENCOUNTER NO.`=@EncounterNo", con);
                    cmd.Parameters.AddWithValue("@EncounterNo", dtMessages.Rows[i]["EncounterNo"].ToString());
                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    object result = cmd.ExecuteScalar();

                    if (result == null)
                        result = 0;

                    con.Close();

                    int count_dialysis = Convert.ToInt32(result.ToString());

                    if (count_dialysis >= 1)
                    {
                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Procedures='Completed' where UHID=@UHID and Procedures='Yes'", con);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con.Open();

                        int update = cmd.ExecuteNonQuery();

                        con.Close();


                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Procedures='Completed' where UHID=@UHID and Procedures='Yes'", con1);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con1.Open();

                        update = cmd.ExecuteNonQuery();

                        con1.Close();



                    }
                    job.EncounterNo = dtMessages.Rows[i]["EncounterNo"].ToString();
                    job.PatientName = dtMessages.Rows[i]["PatientName"].ToString();

                    jobs.Add(job);
                }

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpGet]
        [Route("api/Ticket/Get_Procedure_Patients_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Procedure_Patients_Details()
        {
            // Also works on the Procedures flag for today's uploads, but confirms with the lab
            // investigations count for the UHID over the eight-day window, the same test
            // Get_Lab_Patients_Details uses.
            List<QMSModel> jobs = new List<QMSModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms");
            string conStr1 = CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlConnection con1 = new MySqlConnection(conStr1);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.doctors_op_followup_files_uploaded_details where Procedures='Yes' and Date(Uploaded_Date)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "doctors_op_followup_files_uploaded_details");

                dtMessages = ds.Tables[0];
                con.Close();

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    QMSModel job = new QMSModel();


                    job.SNo = i + 1;


                    job.UHID = dtMessages.Rows[i]["UHID"].ToString();

                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.lab_investigations where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);
                    cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                    cmd.CommandType = CommandType.Text;

                    con.Open();

                    object result = cmd.ExecuteScalar();

                    if (result == null)
                        result = 0;

                    con.Close();

                    int count_lab = Convert.ToInt32(result.ToString());

                    // A matching bill marks the UHID's Procedures Yes rows Completed on both
                    // databases.
                    if (count_lab >= 1)
                    {
                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Procedures='Completed' where UHID=@UHID and Procedures='Yes'", con);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con.Open();

                        int update = cmd.ExecuteNonQuery();

                        con.Close();


                        cmd = new MySqlCommand("Update qms.doctors_op_followup_files_uploaded_details Set Procedures='Completed' where UHID=@UHID and Procedures='Yes'", con1);
                        cmd.Parameters.AddWithValue("@UHID", dtMessages.Rows[i]["UHID"].ToString());
                        cmd.CommandType = CommandType.Text;

                        con1.Open();

                        update = cmd.ExecuteNonQuery();

                        con1.Close();



                    }
                    job.EncounterNo = dtMessages.Rows[i]["EncounterNo"].ToString();
                    job.PatientName = dtMessages.Rows[i]["PatientName"].ToString();

                    jobs.Add(job);
                }

            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpGet]
        [Route("api/Ticket/Get_Collection_Details")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> Get_Collection_Details()
        {
            // Lists every daily collection row from reports.mis_finance, newest date first.
            // Collection_Date keeps the value's default string form, while Collection_Date_Dummy
            // holds the same day as day/month/year for display.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DateTime Collection_Date;

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports.mis_finance order by Date desc", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "mis_finance");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();


                    job.SNo = i + 1;

                    // A Date value that does not parse ends the list, and the catch returns the
                    // rows built so far.
                    Collection_Date = DateTime.Parse(dtMessages.Rows[i]["Date"].ToString());
                    job.Collection_Date_Dummy = Collection_Date.ToString("dd/MM/yyyy");

                    job.Collection_Date = dtMessages.Rows[i]["Date"].ToString();
                    job.Total_Collection = dtMessages.Rows[i]["Total_Collection"].ToString();
                    job.OP_IP_Collection = dtMessages.Rows[i]["OP_IP_Collection"].ToString();
                    job.TPA_Collection = dtMessages.Rows[i]["TPA_Collection"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }
        [HttpGet]
        [Route("api/Ticket/Get_Collection_Details_for_MGMAD")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> Get_Collection_Details_for_MGMAD()
        {
            // Same collection list read from reports_quametro.mis_finance through its own
            // connection string.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports_quametro");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DateTime Collection_Date;

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports_quametro.mis_finance order by Date desc", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "mis_finance");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();


                    job.SNo = i + 1;

                    Collection_Date = DateTime.Parse(dtMessages.Rows[i]["Date"].ToString());
                    job.Collection_Date_Dummy = Collection_Date.ToString("dd/MM/yyyy");

                    job.Collection_Date = dtMessages.Rows[i]["Date"].ToString();
                    job.Total_Collection = dtMessages.Rows[i]["Total_Collection"].ToString();
                    job.OP_IP_Collection = dtMessages.Rows[i]["OP_IP_Collection"].ToString();
                    job.TPA_Collection = dtMessages.Rows[i]["TPA_Collection"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }
        [HttpGet]
        [Route("api/Ticket/Get_Collection_Details_for_MGMVI")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> Get_Collection_Details_for_MGMVI()
        {
            // Same collection list read from reports_vizag.mis_finance through its own connection
            // string.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports_vizag");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DateTime Collection_Date;

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports_vizag.mis_finance order by Date desc", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "mis_finance");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();


                    job.SNo = i + 1;

                    Collection_Date = DateTime.Parse(dtMessages.Rows[i]["Date"].ToString());
                    job.Collection_Date_Dummy = Collection_Date.ToString("dd/MM/yyyy");

                    job.Collection_Date = dtMessages.Rows[i]["Date"].ToString();
                    job.Total_Collection = dtMessages.Rows[i]["Total_Collection"].ToString();
                    job.OP_IP_Collection = dtMessages.Rows[i]["OP_IP_Collection"].ToString();
                    job.TPA_Collection = dtMessages.Rows[i]["TPA_Collection"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }
        [HttpPost]
        [Route("api/Ticket/Get_Collection_Details_for_Individual")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> Get_Collection_Details_for_Individual(TicketModel q)
        {
            // Returns the collection rows whose Date equals q.Collection_Date; the comparison
            // happens in MySQL, so the text sent has to be in a form MySQL can compare with that
            // column.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();
                DateTime Collection_Date;

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports.mis_finance where Date=@Date", con);
                cmd.Parameters.AddWithValue("@Date", q.Collection_Date);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "mis_finance");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();


                    job.SNo = i + 1;


                    job.Collection_Date = dtMessages.Rows[i]["Date"].ToString();
                    Collection_Date = DateTime.Parse(dtMessages.Rows[i]["Date"].ToString());
                    job.Collection_Date_Dummy = Collection_Date.ToString("dd/MM/yyyy");
                    job.Total_Collection = dtMessages.Rows[i]["Total_Collection"].ToString();
                    job.OP_IP_Collection = dtMessages.Rows[i]["OP_IP_Collection"].ToString();
                    job.TPA_Collection = dtMessages.Rows[i]["TPA_Collection"].ToString();



                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Get_Collection_Details_for_Individual_for_MGMAD")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> Get_Collection_Details_for_Individual_for_MGMAD(TicketModel q)
        {
            // Single-day lookup against reports_quametro.mis_finance, otherwise the same as
            // Get_Collection_Details_for_Individual.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports_quametro");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();
                DateTime Collection_Date;

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports_quametro.mis_finance where Date=@Date", con);
                cmd.Parameters.AddWithValue("@Date", q.Collection_Date);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "mis_finance");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();


                    job.SNo = i + 1;


                    job.Collection_Date = dtMessages.Rows[i]["Date"].ToString();
                    Collection_Date = DateTime.Parse(dtMessages.Rows[i]["Date"].ToString());
                    job.Collection_Date_Dummy = Collection_Date.ToString("dd/MM/yyyy");
                    job.Total_Collection = dtMessages.Rows[i]["Total_Collection"].ToString();
                    job.OP_IP_Collection = dtMessages.Rows[i]["OP_IP_Collection"].ToString();
                    job.TPA_Collection = dtMessages.Rows[i]["TPA_Collection"].ToString();



                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Get_Collection_Details_for_Individual_for_MGMVI")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> Get_Collection_Details_for_Individual_for_MGMVI(TicketModel q)
        {
            // Single-day lookup against reports_vizag.mis_finance, otherwise the same as
            // Get_Collection_Details_for_Individual.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports_vizag");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();
                DateTime Collection_Date;

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports_vizag.mis_finance where Date=@Date", con);
                cmd.Parameters.AddWithValue("@Date", q.Collection_Date);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "mis_finance");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();


                    job.SNo = i + 1;


                    job.Collection_Date = dtMessages.Rows[i]["Date"].ToString();
                    Collection_Date = DateTime.Parse(dtMessages.Rows[i]["Date"].ToString());
                    job.Collection_Date_Dummy = Collection_Date.ToString("dd/MM/yyyy");
                    job.Total_Collection = dtMessages.Rows[i]["Total_Collection"].ToString();
                    job.OP_IP_Collection = dtMessages.Rows[i]["OP_IP_Collection"].ToString();
                    job.TPA_Collection = dtMessages.Rows[i]["TPA_Collection"].ToString();



                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }


        [HttpPost]
        [Route("api/Ticket/Insert_Interpreter_List")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Interpreter_List(QMSModel q)
        {
            // Adds an interpreter entry: column names with spaces are backtick-quoted, ContactNo
            // fills Phone No and Registered_Time comes from the database clock. Nothing on q is
            // changed, so the response repeats the request whether or not the insert worked.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("insert into interpreter_list(`Employee Name`,Department,`Phone No`,Language,Type,Registered_By,Registered_Time) values(@Employee_Name,@Department,@ContactNo,@Language,@Type,@Registered_By,(SELECT CURRENT_TIMESTAMP))", con);
                cmd.Parameters.AddWithValue("@Employee_Name", q.Employee_Name);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                cmd.Parameters.AddWithValue("@ContactNo", q.ContactNo);
                cmd.Parameters.AddWithValue("@Language", q.Language);
                cmd.Parameters.AddWithValue("@Type", q.Type);
                cmd.Parameters.AddWithValue("@Registered_By", q.Registered_By);

                cmd.CommandType = CommandType.Text;
                con.Open();

                int query_result = cmd.ExecuteNonQuery();

                con.Close();
            }
            catch (Exception ex)
            {
                // error!
            }
            return q;
        }

        [HttpPost]
        [Route("api/Ticket/Update_Collection_Details_VALRALIN")]
        [ActionName("CurrentMonth")]
        public TicketModel Update_Collection_Details_VALRALIN(TicketModel q)
        {
            // Overwrites the three collection figures of the row whose Date equals
            // Collection_Date, then emails a fixed notice. The mail goes out once the update
            // returns, whether it matched one row or none, and an update failure skips the mail
            // because the exception jumps to the catch; q is returned unchanged either way.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("update mis_finance Set Total_Collection=@Total_Collection,OP_IP_Collection=@OP_IP_Collection,TPA_Collection=@TPA_Collection where Date=@Date ", con);
                cmd.Parameters.AddWithValue("@Total_Collection", q.Total_Collection);
                cmd.Parameters.AddWithValue("@OP_IP_Collection", q.OP_IP_Collection);
                cmd.Parameters.AddWithValue("@TPA_Collection", q.TPA_Collection);
                cmd.Parameters.AddWithValue("@Date", q.Collection_Date);

                cmd.CommandType = CommandType.Text;
                con.Open();

                // The affected-row count is kept in query_result but nothing below depends on it.
                int query_result = cmd.ExecuteNonQuery();

                con.Close();


                //-----------------Email Notification--------------

                string email_to = "developer@intranet.example";
                // The message body is HTML text that names which report was changed; no figures
                // from the request are included in it.
                string email_from = "noreply@intranet.example";

                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(email_from, email_to);
                string mailbody = "Dear Team, <br/><br/>You have received a MGMHC - OP/IP Collection Details. Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>IT Department.<br/><br/>";
                message.Subject = "OP/IP Collection Report - Intimation";
                message.Body = mailbody;
                message.IsBodyHtml = true;

                // ServicePointManager.SecurityProtocol is process-wide, so setting TLS 1.2 here
                // applies to every later outbound connection made by this application, not only
                // this mail.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                // getsmtpclient receives the host and port 587; SSL and explicit credentials are
                // then set on the returned client before Send, with default credentials turned
                // off.
                System.Net.Mail.SmtpClient SMTPSERVER = CommonClass.getsmtpclient("smtp.office365.com", 587);

                System.Net.NetworkCredential USERINFO = new System.Net.NetworkCredential("noreply@intranet.example", "<smtp-password>");
                SMTPSERVER.EnableSsl = true;

                SMTPSERVER.UseDefaultCredentials = false;
                SMTPSERVER.Credentials = USERINFO;
                SMTPSERVER.Send(message);
            }
            catch (Exception ex)
            {
                // error!
            }
            return q;
        }
        [HttpGet]
        [Route("api/Ticket/Get_Collection_Details_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> Get_Collection_Details_PELMELIX()
        {
            // Connects with the reports database but names reports_pelmelix.mis_finance in full,
            // so the qualified name decides which table is read; otherwise the same as
            // Get_Collection_Details.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DateTime Collection_Date;

                DataTable dtMessages = new DataTable();

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports_pelmelix.mis_finance order by Date desc", con);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "mis_finance");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();


                    job.SNo = i + 1;

                    Collection_Date = DateTime.Parse(dtMessages.Rows[i]["Date"].ToString());
                    job.Collection_Date_Dummy = Collection_Date.ToString("dd/MM/yyyy");

                    job.Collection_Date = dtMessages.Rows[i]["Date"].ToString();
                    job.Total_Collection = dtMessages.Rows[i]["Total_Collection"].ToString();
                    job.OP_IP_Collection = dtMessages.Rows[i]["OP_IP_Collection"].ToString();
                    job.TPA_Collection = dtMessages.Rows[i]["TPA_Collection"].ToString();

                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }

        [HttpPost]
        [Route("api/Ticket/Update_Collection_Details_VALRALIN_Quametro")]
        [ActionName("CurrentMonth")]
        public TicketModel Update_Collection_Details_VALRALIN_Quametro(TicketModel q)
        {
            // Same update-then-notify flow as Update_Collection_Details_VALRALIN against
            // reports_quametro, with its own mail text.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports_quametro");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("update mis_finance Set Total_Collection=@Total_Collection,OP_IP_Collection=@OP_IP_Collection,TPA_Collection=@TPA_Collection where Date=@Date ", con);
                cmd.Parameters.AddWithValue("@Total_Collection", q.Total_Collection);
                cmd.Parameters.AddWithValue("@OP_IP_Collection", q.OP_IP_Collection);
                cmd.Parameters.AddWithValue("@TPA_Collection", q.TPA_Collection);
                cmd.Parameters.AddWithValue("@Date", q.Collection_Date);

                cmd.CommandType = CommandType.Text;
                con.Open();

                int query_result = cmd.ExecuteNonQuery();

                con.Close();


                //-----------------Email Notification--------------

                string email_to = "developer@intranet.example";
                string email_from = "noreply@intranet.example";

                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(email_from, email_to);
                string mailbody = "Dear Team, <br/><br/>You have received a VALRALIN Quametro - OP/IP Collection Details. Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>IT Department.<br/><br/>";
                message.Subject = "OP/IP Collection Report - Intimation";
                message.Body = mailbody;
                message.IsBodyHtml = true;

                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                System.Net.Mail.SmtpClient SMTPSERVER = CommonClass.getsmtpclient("smtp.office365.com", 587);

                System.Net.NetworkCredential USERINFO = new System.Net.NetworkCredential("noreply@intranet.example", "<smtp-password>");
                SMTPSERVER.EnableSsl = true;

                SMTPSERVER.UseDefaultCredentials = false;
                SMTPSERVER.Credentials = USERINFO;
                SMTPSERVER.Send(message);
            }
            catch (Exception ex)
            {
                // error!
            }
            return q;
        }
        [HttpPost]
        [Route("api/Ticket/Update_Collection_Details_MGMVI")]
        [ActionName("CurrentMonth")]
        public TicketModel Update_Collection_Details_MGMVI(TicketModel q)
        {
            // Same update-then-notify flow against reports_vizag, with its own mail text.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=reports_vizag");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("update mis_finance Set Total_Collection=@Total_Collection,OP_IP_Collection=@OP_IP_Collection,TPA_Collection=@TPA_Collection where Date=@Date ", con);
                cmd.Parameters.AddWithValue("@Total_Collection", q.Total_Collection);
                cmd.Parameters.AddWithValue("@OP_IP_Collection", q.OP_IP_Collection);
                cmd.Parameters.AddWithValue("@TPA_Collection", q.TPA_Collection);
                cmd.Parameters.AddWithValue("@Date", q.Collection_Date);

                cmd.CommandType = CommandType.Text;
                con.Open();

                int query_result = cmd.ExecuteNonQuery();

                con.Close();


                //-----------------Email Notification--------------

                string email_to = "developer@intranet.example";
                string email_from = "noreply@intranet.example";

                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(email_from, email_to);
                string mailbody = "Dear Team, <br/><br/>You have received a VALRALIN Vizag - OP/IP Collection Details. Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>IT Department.<br/><br/>";
                message.Subject = "OP/IP Collection Report - Intimation";
                message.Body = mailbody;
                message.IsBodyHtml = true;

                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                System.Net.Mail.SmtpClient SMTPSERVER = CommonClass.getsmtpclient("smtp.office365.com", 587);

                System.Net.NetworkCredential USERINFO = new System.Net.NetworkCredential("noreply@intranet.example", "<smtp-password>");
                SMTPSERVER.EnableSsl = true;

                SMTPSERVER.UseDefaultCredentials = false;
                SMTPSERVER.Credentials = USERINFO;
                SMTPSERVER.Send(message);
            }
            catch (Exception ex)
            {
                // error!
            }
            return q;
        }

        [HttpPost]
        [Route("api/Ticket/Get_Collection_Details_for_Individual_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> Get_Collection_Details_for_Individual_PELMELIX(TicketModel q)
        {
            // Single-day lookup that again reaches reports_pelmelix.mis_finance by its qualified
            // name through the reports connection.
            List<TicketModel> jobs = new List<TicketModel>();

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                DataTable dtMessages = new DataTable();
                DateTime Collection_Date;

                MySqlCommand cmd = new MySqlCommand("SELECT * FROM reports_pelmelix.mis_finance where Date=@Date", con);
                cmd.Parameters.AddWithValue("@Date", q.Collection_Date);

                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);

                DataSet ds = new DataSet();

                sda.Fill(ds, "mis_finance");

                dtMessages = ds.Tables[0];

                for (int i = 0; i < dtMessages.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();


                    job.SNo = i + 1;


                    job.Collection_Date = dtMessages.Rows[i]["Date"].ToString();
                    Collection_Date = DateTime.Parse(dtMessages.Rows[i]["Date"].ToString());
                    job.Collection_Date_Dummy = Collection_Date.ToString("dd/MM/yyyy");
                    job.Total_Collection = dtMessages.Rows[i]["Total_Collection"].ToString();
                    job.OP_IP_Collection = dtMessages.Rows[i]["OP_IP_Collection"].ToString();
                    job.TPA_Collection = dtMessages.Rows[i]["TPA_Collection"].ToString();



                    jobs.Add(job);
                }
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return jobs;
        }
        [HttpPost]
        [Route("api/Ticket/Update_Collection_Details_PELMELIX")]
        [ActionName("CurrentMonth")]
        public TicketModel Update_Collection_Details_PELMELIX(TicketModel q)
        {
            // Update-then-notify flow whose connection string selects reports_pelmelix, so the
            // unqualified mis_finance resolves to that database.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports_pelmelix");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("update mis_finance Set Total_Collection=@Total_Collection,OP_IP_Collection=@OP_IP_Collection,TPA_Collection=@TPA_Collection where Date=@Date ", con);
                cmd.Parameters.AddWithValue("@Total_Collection", q.Total_Collection);
                cmd.Parameters.AddWithValue("@OP_IP_Collection", q.OP_IP_Collection);
                cmd.Parameters.AddWithValue("@TPA_Collection", q.TPA_Collection);
                cmd.Parameters.AddWithValue("@Date", q.Collection_Date);

                cmd.CommandType = CommandType.Text;
                con.Open();

                int query_result = cmd.ExecuteNonQuery();

                con.Close();


                //-----------------Email Notification--------------

                string email_to = "developer@intranet.example";
                string email_from = "noreply@intranet.example";

                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(email_from, email_to);
                string mailbody = "Dear Team, <br/><br/>You have received a PELMELIX - OP/IP Collection Details. Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>IT Department.<br/><br/>";
                message.Subject = "OP/IP Collection Report - Intimation";
                message.Body = mailbody;
                message.IsBodyHtml = true;

                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                System.Net.Mail.SmtpClient SMTPSERVER = CommonClass.getsmtpclient("smtp.office365.com", 587);

                System.Net.NetworkCredential USERINFO = new System.Net.NetworkCredential("noreply@intranet.example", "<smtp-password>");
                SMTPSERVER.EnableSsl = true;

                SMTPSERVER.UseDefaultCredentials = false;
                SMTPSERVER.Credentials = USERINFO;
                SMTPSERVER.Send(message);
            }
            catch (Exception ex)
            {
                // error!
            }
            return q;
        }

        [HttpPost]
        [Route("api/Ticket/LoginCheck_Collection_Data")]
        [ActionName("CurrentMonth")]
        public FoodModel LoginCheck_Collection_Data(FoodModel job)
        {
            // Login for the collection screens: the same count-equals-one check as
            // LoginCheck_Ticket, with the added rule that Daily_Collection must be 1 or 2.
            // AdminPriority then carries that Daily_Collection value, which is how the caller can
            // tell the two allowed values apart.
            MySqlDataReader readdata;
            string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlCommand cmd = new MySqlCommand();

            // The connection and this count run outside the try, so connection failures are not
            // caught here.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Daily_Collection='1' or Daily_Collection='2')", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;

            con.Open();

            object result = cmd.ExecuteScalar();

            if (result == null)
                result = 0;

            con.Close();

            try
            {
                int a = Convert.ToInt32(result.ToString());

                if (a == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // Reads the whole row, unlike LoginCheck_Ticket's named columns; the last row
                    // with this user name supplies the values.
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);

                    con.Open();
                    readdata = cmd.ExecuteReader();

                    while (readdata.Read())
                    {
                        job.EmpName = readdata["empname"].ToString();
                        job.AdminPriority = readdata["Daily_Collection"].ToString();
                        job.Department = readdata["Department"].ToString();
                    }

                    con.Close();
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

        [HttpPost]
        [Route("api/Ticket/ChangePasswordDetails_Collection_Data")]
        [ActionName("CurrentMonth")]
        public TicketModel ChangePasswordDetails_Collection_Data(TicketModel lic)
        {
            // Same password update as ChangePasswordDetails on the same connection string, with
            // the same success reply whatever the affected-row count.
            try
            {
                string conStr = CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@Password where username=@UserName", con);
                cmd.Parameters.AddWithValue("@Password", lic.newpassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;

                con.Open();

                int result = cmd.ExecuteNonQuery();

                lic.ReturnStatus = 1;

                lic.ReturnMessage = "Password Changed Successfully";

                con.Close();

            }
            catch (Exception ex)
            {

            }

            return lic;
        }

        //..................Patient Arrival......//
        [HttpPost]
        [Route("api/Ticket/Get_User_Name_Patient_Arrival_Time")]
        [ActionName("CurrentMonth")]
        public SofaModel Get_User_Name_Patient_Arrival_Time(SofaModel job)
        {
            // Like Get_User_Name but through a different connection string and only for users with
            // Patient_Arrival_Time '1'; anyone else leaves EmpName as sent.
            MySqlDataReader readdata;

            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);

            try
            {
                con.Open();

                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@EmpNo and Patient_Arrival_Time='1'", con);
                cmd.Parameters.AddWithValue("@EmpNo", job.UserName);
                readdata = cmd.ExecuteReader();

                while (readdata.Read())
                {
                    job.EmpName = readdata["empname"].ToString();
                }

                con.Close();
            }
            catch (Exception ex)
            {

            }

            return job;
        }

        [HttpPost]
        [Route("api/Ticket/LoginCheck_Patient_Arrival_Time")]
        [ActionName("CurrentMonth")]
        public TicketModel LoginCheck_Patient_Arrival_Time(TicketModel job)
        {
            // Login for the patient-arrival screens: the LoginCheck_Ticket logic on that other
            // connection string, additionally requiring Patient_Arrival_Time '1' before the count
            // can reach 1.
            MySqlDataReader readdata;
            string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

            MySqlConnection con = new MySqlConnection(conStr);
            MySqlCommand cmd = new MySqlCommand();

            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and Patient_Arrival_Time='1'", con);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;

            con.Open();

            object result = cmd.ExecuteScalar();

            if (result == null)
                result = 0;

            con.Close();

            try
            {
                int a = Convert.ToInt32(result.ToString());

                // As in the other login checks, a count of exactly 1 is required, and the status
                // is set before the profile read.
                if (a == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    cmd = new MySqlCommand("Select empname,adminpriority,Department from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);

                    con.Open();
                    readdata = cmd.ExecuteReader();

                    while (readdata.Read())
                    {
                        job.EmpName = readdata["empname"].ToString();
                        job.AdminPriority = readdata["adminpriority"].ToString();
                        job.Department = readdata["Department"].ToString();
                    }

                    con.Close();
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

        [HttpPost]
        [Route("api/Ticket/ChangePasswordDetails_Patient_Arrival_Time")]
        [ActionName("CurrentMonth")]
        public TicketModel ChangePasswordDetails_Patient_Arrival_Time(TicketModel lic)
        {
            try
            {
                // Password change for the patient-arrival users, on the connection string the
                // other patient-arrival actions use; success is reported whenever the update
                // returns.
                string conStr = CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it");

                MySqlConnection con = new MySqlConnection(conStr);

                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@Password where username=@UserName", con);
                cmd.Parameters.AddWithValue("@Password", lic.newpassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;

                con.Open();

                int result = cmd.ExecuteNonQuery();

                lic.ReturnStatus = 1;

                lic.ReturnMessage = "Password Changed Successfully";

                con.Close();

            }
            catch (Exception ex)
            {

            }

            return lic;
        }
    }
}
