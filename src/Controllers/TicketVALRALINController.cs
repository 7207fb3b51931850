/*
 * Serves a complaint-ticket workflow over HTTP: each action takes a TicketModel (or a SofaModel)
 * from the request, runs MySQL queries or stored procedures, fills result fields such as
 * ReturnStatus and ReturnMessage, and returns that object or a list of new ones. Users are checked
 * and looked up in the helpdesk_it database, while complaints, departments and complaint types
 * live in ticket_system_pelmelix. No state is kept between calls; each action builds its own
 * connection and opens and closes it around each command. A complaint is created with Status "New"
 * and then moved on by UpdateComplaintDetails, which picks a stored procedure from the current
 * Status and the requested ComplaintStatus.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Globalization;
using System.Web.Http.Cors;
using System.Net.Http;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Each action has its own Route attribute, which gives it a distinct path under
    /// api/TicketVALRALIN. Every action except LoginCheck_Ticket keeps all of its database work
    /// inside a try block with an empty catch. A failure there therefore shows up to the caller as
    /// missing fields, an unchanged ReturnStatus, or a shorter list, never as an error response.
    /// </summary>
    public class TicketVALRALINController : ApiController
    {

        /// <summary>
        /// Checks a username and password against the login table and, on a match, copies the
        /// user's name, priority and department into the request object. A login succeeds only when
        /// exactly one unblocked row matches both values. Zero or several matches give ReturnStatus
        /// 0 with "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/LoginCheck_Ticket")]
        [ActionName("CurrentMonth")]

        public TicketModel LoginCheck_Ticket(TicketModel job)
        {
            MySqlDataReader MyDR;
            // This connection and the count query sit outside the try block. A failure to connect
            // or run the count therefore propagates out of the action instead of returning an
            // "Invalid Login" result.
            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmm = new MySqlCommand();
            // Blocked='0' keeps blocked accounts out of the count, so they fail login even with
            // the right password.
            cmm = new MySqlCommand("Select Count(*) from userdetails_complaint_valralin where Username=@UserName and Password=@Password and Blocked='0'", openConn);
            cmm.Parameters.AddWithValue("@UserName", job.UserName);
            cmm.Parameters.AddWithValue("@Password", job.Password);
            cmm.CommandType = CommandType.Text;
            openConn.Open();
            object result = cmm.ExecuteScalar();
            // ExecuteScalar returns null when there is no first row. Substituting 0 lets the
            // conversion below give a zero count instead of throwing.
            if (result == null)
                result = 0;
            openConn.Close();
            try
            {
                // Going through ToString accepts whatever numeric type the driver returns for
                // COUNT. For example, a long 1 becomes the int 1 and passes the check.
                int Count = Convert.ToInt32(result.ToString());
                if (Count == 1)
                {
                    // ReturnStatus 1 with an empty message is what the caller receives for a valid
                    // login.
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // The detail lookup filters by username only, not by Blocked. If several rows
                    // share the username, the loop leaves the values from the last row read.
                    cmm = new MySqlCommand("Select empname,adminpriority,Department from userdetails_complaint_valralin where username=@UserName", openConn);
                    cmm.Parameters.AddWithValue("@UserName", job.UserName);
                    openConn.Open();
                    MyDR = cmm.ExecuteReader();
                    while (MyDR.Read())
                    {
                        job.EmpName = MyDR["empname"].ToString();
                        job.AdminPriority = MyDR["adminpriority"].ToString();
                        job.Department = MyDR["Department"].ToString();
                    }
                    openConn.Close();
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
        /// Returns one TicketModel per unblocked department, sorted by name, with only Dept filled.
        /// It serves as the source list for choosing a complaint's department.
        /// </summary>
        [HttpGet]
        [Route("api/TicketVALRALIN/GetToDepartmentDetails")]
        [ActionName("CurrentMonth")]
        public List<TicketModel> GetToDepartmentDetails()
        {
            List<TicketModel> jobList = new List<TicketModel>();

            // The connection is opened inside the try, so a connection failure just yields an
            // empty list.
            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));//  for Live

            try
            {
                openConn.Open();
                DataTable dt = new DataTable();
                // Blocked=0 hides disabled departments. The ORDER BY makes the returned list
                // alphabetical, so callers can show it as is.
                MySqlCommand cmm = new MySqlCommand("Select department from List_of_Departments where Blocked=0 Order By department", openConn);
                MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                DataSet objDs = new DataSet();
                // The DataSet table name is only a label. The rows are read from Tables[0], the
                // first and only table filled.
                objAdpt.Fill(objDs, "department");
                dt = objDs.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();

                    job.Dept = dt.Rows[i]["department"].ToString();
                    jobList.Add(job);
                }
                openConn.Close();
            }
            catch (Exception ex)

            {

            }

            return jobList;
        }

        /// <summary>
        /// Lists the complaint types configured for the department named in job.Dept. Each type
        /// comes back as a new TicketModel with only ComplaintType set; the selected id column is
        /// not copied.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/GetComplaintDetails")]
        [ActionName("CurrentMonth")]

        public List<TicketModel> GetComplaintDetails(TicketModel job)
        {
            List<TicketModel> jobList = new List<TicketModel>();

            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for live

            try
            {
                openConn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmm = new MySqlCommand("Select id, complainttype from List_of_Complaints_Master_Deptwise where dept=@Dept", openConn);
                // Trim removes surrounding spaces sent by the client, so " IT " matches "IT". A
                // null Dept throws here, the catch swallows it, and the list comes back empty.
                cmm.Parameters.AddWithValue("@Dept", job.Dept.Trim());
                MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                DataSet objDs = new DataSet();
                objAdpt.Fill(objDs, "complainttype");
                dt = objDs.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TicketModel job1 = new TicketModel();

                    job1.ComplaintType = dt.Rows[i]["complainttype"].ToString();
                    jobList.Add(job1);
                }
                openConn.Close();
            }
            catch (Exception ex)

            {

            }

            return jobList;
        }


        /// <summary>
        /// Has the same shape as GetToDepartmentDetails but reads the unblocked entries of the
        /// requested-ward table. Each ward name is returned in the Dept field.
        /// </summary>
        [HttpGet]
        [Route("api/TicketVALRALIN/GetRequestedWardDetails")]
        [ActionName("CurrentMonth")]

        public List<TicketModel> GetRequestedWardDetails()
        {
            List<TicketModel> jobList = new List<TicketModel>();

            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live

            try
            {
                openConn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmm = new MySqlCommand("Select department from Complaint_Requested_Ward_By_CallCenter where Blocked=0 Order By department", openConn);
                MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                DataSet objDs = new DataSet();
                objAdpt.Fill(objDs, "department");
                dt = objDs.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();

                    job.Dept = dt.Rows[i]["department"].ToString();
                    jobList.Add(job);
                }
                openConn.Close();
            }
            catch (Exception ex)

            {

            }

            return jobList;
        }


        /// <summary>
        /// Creates a complaint through the InsertComplaint stored procedure, then looks up the
        /// assigned department's contact number. On success ReturnStatus is 1 and OrderNo holds the
        /// procedure's Complaintid output. That output can differ from the count-based number
        /// passed in.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/SaveComplaintDetails")]
        [ActionName("CurrentMonth")]

        public TicketModel SaveComplaintDetails(TicketModel job)
        {
            try
            {
                MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                // The next order number is derived from the current row count. With 41 complaints
                // stored, the count is 41 and OrderNo becomes 42.
                MySqlCommand cmm = new MySqlCommand("select count(*) from complaintdetails", openConn);
                openConn.Open();
                object result = cmm.ExecuteScalar();
                if (result == null)
                    result = 0;
                // The ToString and Convert pair turns the driver's numeric COUNT result into an
                // int before the increment.
                int Count = Convert.ToInt32(result.ToString());
                int OrderNo = Count + 1;
                openConn.Close();


                // Procedure parameters are bound by name. The three optional fields below are
                // replaced by empty strings when null; the other fields are passed as received,
                // with no defaulting.
                cmm = new MySqlCommand("InsertComplaint", openConn);
                cmm.CommandType = CommandType.StoredProcedure;
                cmm.Parameters.Add("OrderNo", MySqlDbType.VarChar).Value = OrderNo;
                cmm.Parameters.Add("Priority", MySqlDbType.VarChar).Value = job.Priority;
                cmm.Parameters.Add("OrderBy", MySqlDbType.VarChar).Value = job.OrderBy;
                cmm.Parameters.Add("OrderDept", MySqlDbType.VarChar).Value = job.OrderDept;
                cmm.Parameters.Add("RequestedDept", MySqlDbType.VarChar).Value = job.RequestedDept;
                cmm.Parameters.Add("Dept", MySqlDbType.VarChar).Value = job.Dept;
                cmm.Parameters.Add("SubDept", MySqlDbType.VarChar).Value = job.SubDept;
                cmm.Parameters.Add("ComplaintType", MySqlDbType.VarChar).Value = job.ComplaintType;
                // ComplaintTypeOthers, ComplainantName and MobileNo each send an empty string when
                // the client omits them, so the procedure receives text rather than null for these
                // three.
                if (job.ComplaintTypeOthers == null)
                    cmm.Parameters.Add("ComplaintTypeOthers", MySqlDbType.VarChar).Value = "";
                else
                    cmm.Parameters.Add("ComplaintTypeOthers", MySqlDbType.VarChar).Value = job.ComplaintTypeOthers;
                cmm.Parameters.Add("Complaint", MySqlDbType.VarChar).Value = job.Complaint;
                if (job.ComplainantName == null)
                    cmm.Parameters.Add("ComplainantName", MySqlDbType.VarChar).Value = "";
                else
                    cmm.Parameters.Add("ComplainantName", MySqlDbType.VarChar).Value = job.ComplainantName;
                if (job.MobileNo == null)
                    cmm.Parameters.Add("MobileNo", MySqlDbType.VarChar).Value = "";
                else
                    cmm.Parameters.Add("MobileNo", MySqlDbType.VarChar).Value = job.MobileNo;
                // Every new complaint starts with Status "New", which is the state
                // UpdateComplaintDetails handles as its first transition.
                cmm.Parameters.Add("Status", MySqlDbType.VarChar).Value = "New";
                cmm.Parameters.Add("SelfComplaint", MySqlDbType.VarChar).Value = job.SelfComplaint;

                // Complaintid is an output parameter that the procedure fills. Its value is read
                // after ExecuteNonQuery returns and becomes the OrderNo sent back.
                cmm.Parameters.Add(new MySqlParameter("Complaintid", MySqlDbType.Int32));
                cmm.Parameters["Complaintid"].Direction = ParameterDirection.Output;

                openConn.Open();
                int iResult = cmm.ExecuteNonQuery();
                openConn.Close();

                // Success requires ExecuteNonQuery to report exactly one affected row. Any other
                // count returns ReturnStatus 0 with the failure message and skips the contact
                // lookup.
                if (iResult == 1)
                {
                    job.OrderNo = cmm.Parameters["Complaintid"].Value.ToString();
                    job.ReturnMessage = "Complaint Added Successfully!";
                    job.ReturnStatus = 1;

                    openConn.Open();
                    DataTable dt = new DataTable();
                    // Fetches the contact number for the complaint's department. If several rows
                    // match, the last one read wins; if none match, DeptMobileNo keeps the value
                    // the client sent.
                    cmm = new MySqlCommand("Select contactno from Department_Complaint where department=@Dept", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    MySqlDataReader MyDR = cmm.ExecuteReader();
                    while (MyDR.Read())
                    {

                        job.DeptMobileNo = MyDR["contactno"].ToString();
                    }
                    MyDR.Close();
                    openConn.Close();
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



        /// <summary>
        /// Returns every complaint, newest id first. Each row becomes a TicketModel with formatted
        /// dates and the minutes elapsed since the complaint was ordered.
        /// </summary>
        [HttpGet]
        [Route("api/TicketVALRALIN/GetAllComplaintDetails")]
        [ActionName("CurrentMonth")]

        public List<TicketModel> GetAllComplaintDetails()
        {
            List<TicketModel> jobList = new List<TicketModel>();

            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live

            try
            {
                openConn.Open();
                DateTime Dt;
                DataTable dt = new DataTable();
                MySqlCommand cmm = new MySqlCommand("Select * from ComplaintDetails ORDER BY id DESC", openConn);
                MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                DataSet objDs = new DataSet();
                objAdpt.Fill(objDs, "ComplaintDetails");
                dt = objDs.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();

                    // SNo is the 1-based position in the newest-first order, so a given
                    // complaint's SNo grows as newer complaints arrive.
                    job.SNo = i + 1;
                    job.Priority = dt.Rows[i]["Priority"].ToString();
                    job.OrderNo = Convert.ToString(dt.Rows[i]["OrderNo"].ToString());
                    // OrderDate is shown in 24-hour form here, while the workflow dates below use
                    // 12-hour form with AM/PM. A value that DateTime.Parse cannot read throws, and
                    // the catch stops the loop, returning only the rows built before it.
                    Dt = DateTime.Parse(dt.Rows[i]["OrderDate"].ToString());
                    job.OrderDate = Dt.ToString("dd/MM/yyyy HH:mm");

                    // Elapsed time is measured against the server's local clock. A complaint
                    // ordered 90 minutes ago gets TotalMinutes 90.0, and fractional minutes are
                    // kept.
                    DateTime dtend1 = DateTime.Now;
                    Dt = DateTime.Parse(dt.Rows[i]["OrderDate"].ToString());
                    string Time1 = Dt.ToString("dd/MM/yyyy HH:mm");

                    TimeSpan datedifference1 = (dtend1 - Dt);

                    job.TotalMinutes = datedifference1.TotalMinutes;

                    job.OrderBy = Convert.ToString(dt.Rows[i]["OrderBy"].ToString());
                    job.OrderDept = Convert.ToString(dt.Rows[i]["OrderDept"].ToString());
                    job.RequestedDept = Convert.ToString(dt.Rows[i]["RequestedDept"].ToString());
                    job.Dept = Convert.ToString(dt.Rows[i]["Dept"].ToString());
                    job.SubDept = Convert.ToString(dt.Rows[i]["SubDept"].ToString());
                    job.ComplaintType = Convert.ToString(dt.Rows[i]["ComplaintType"].ToString());
                    job.Complaint = Convert.ToString(dt.Rows[i]["ComplaintDetails"].ToString());
                    job.MobileNo = Convert.ToString(dt.Rows[i]["MobileNo"].ToString());
                    job.Status = Convert.ToString(dt.Rows[i]["Status"].ToString());

                    job.AcknowledgeBy = Convert.ToString(dt.Rows[i]["AcknowledgeBy"].ToString());
                    // An empty workflow date becomes a single space rather than an empty string,
                    // and only non-empty values are parsed. The pending, completed, closed and
                    // canceled dates follow the same rule.
                    if (Convert.ToString(dt.Rows[i]["AcknowledgeDate"].ToString()) == "")
                        job.AcknowledgeDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["AcknowledgeDate"].ToString());
                        job.AcknowledgeDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.AllottedBy = Convert.ToString(dt.Rows[i]["AllottedBy"].ToString());
                    job.WorkStatus = Convert.ToString(dt.Rows[i]["WorkStatus"].ToString());
                    job.PendingBy = Convert.ToString(dt.Rows[i]["PendingBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["PendingDate"].ToString()) == "")
                        job.PendingDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["PendingDate"].ToString());
                        job.PendingDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.CompletedBy = Convert.ToString(dt.Rows[i]["CompletedBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["CompletedDate"].ToString()) == "")
                        job.CompletedDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["CompletedDate"].ToString());
                        job.CompletedDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.ClosedBy = Convert.ToString(dt.Rows[i]["ClosedBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["ClosedDate"].ToString()) == "")
                        job.ClosedDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["ClosedDate"].ToString());
                        job.ClosedDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.CanceledBy = Convert.ToString(dt.Rows[i]["CanceledBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["CanceledDate"].ToString()) == "")
                        job.CanceledDate = " ";
                    else
                    {
                        // CanceledReason is copied only when a canceled date exists; otherwise it
                        // stays at the TicketModel default.
                        Dt = DateTime.Parse(dt.Rows[i]["CanceledDate"].ToString());
                        job.CanceledDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                        job.CanceledReason = Convert.ToString(dt.Rows[i]["CanceledReason"].ToString());
                    }
                    jobList.Add(job);
                }
                openConn.Close();
            }
            catch (Exception ex)

            {

            }

            return jobList;
        }




        /// <summary>
        /// Lists the users of one department from the helpdesk_it user table, returning each user's
        /// employee number, name and a combined label. This table is read on a different host from
        /// the one LoginCheck_Ticket and ChangePasswordDetails use.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/GetTechnicianDetails")]
        [ActionName("CurrentMonth")]

        public List<TicketModel> GetTechnicianDetails(TicketModel job)
        {
            List<TicketModel> jobList = new List<TicketModel>();

            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));

            try
            {
                openConn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmm = new MySqlCommand("Select empno,empname from userdetails_complaint_valralin where department=@Dept", openConn);
                // Dept is bound without trimming, unlike GetComplaintDetails, so surrounding
                // spaces in the request prevent a match.
                cmm.Parameters.AddWithValue("@Dept", job.Dept);
                MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                DataSet objDs = new DataSet();
                objAdpt.Fill(objDs, "empname");
                dt = objDs.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TicketModel job1 = new TicketModel();
                    job1.EmpNo = dt.Rows[i]["empno"].ToString();
                    job1.EmpName = dt.Rows[i]["empname"].ToString();
                    // EmpName1 joins name and number with a hyphen: empname "X" and empno "101"
                    // give "X-101".
                    job1.EmpName1 = dt.Rows[i]["empname"].ToString() + "-" + dt.Rows[i]["empno"].ToString();
                    jobList.Add(job1);
                }
                openConn.Close();
            }
            catch (Exception ex)

            {

            }

            return jobList;
        }



        /// <summary>
        /// Fetches the complaint whose OrderNo equals j.ID, using the same row mapping as
        /// GetAllComplaintDetails but without Priority or elapsed minutes. The result is a list: no
        /// match gives an empty list, and rows sharing the order number each give an entry.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/GetParticularComplaintDetails")]
        [ActionName("CurrentMonth")]

        public List<TicketModel> GetParticularComplaintDetails(TicketModel j)
        {
            List<TicketModel> jobList = new List<TicketModel>();

            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live

            try
            {
                openConn.Open();
                DateTime Dt;
                DataTable dt = new DataTable();
                MySqlCommand cmm = new MySqlCommand("Select * from  ComplaintDetails where OrderNo=@OrderNo", openConn);
                // The filter value comes from ID, not OrderNo, so the caller must put the order
                // number in ID.
                cmm.Parameters.AddWithValue("@OrderNo", j.ID);
                MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                DataSet objDs = new DataSet();
                objAdpt.Fill(objDs, "ComplaintDetails");
                dt = objDs.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();

                    job.SNo = i + 1;
                    job.OrderNo = Convert.ToString(dt.Rows[i]["OrderNo"].ToString());
                    Dt = DateTime.Parse(dt.Rows[i]["OrderDate"].ToString());
                    // Unlike GetAllComplaintDetails, OrderDate is formatted here in 12-hour form
                    // with AM/PM, matching the other dates.
                    job.OrderDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    job.OrderBy = Convert.ToString(dt.Rows[i]["OrderBy"].ToString());
                    job.OrderDept = Convert.ToString(dt.Rows[i]["OrderDept"].ToString());
                    job.RequestedDept = Convert.ToString(dt.Rows[i]["RequestedDept"].ToString());
                    job.Dept = Convert.ToString(dt.Rows[i]["Dept"].ToString());
                    job.SubDept = Convert.ToString(dt.Rows[i]["SubDept"].ToString());
                    job.ComplaintType = Convert.ToString(dt.Rows[i]["ComplaintType"].ToString());
                    job.Complaint = Convert.ToString(dt.Rows[i]["ComplaintDetails"].ToString());
                    job.MobileNo = Convert.ToString(dt.Rows[i]["MobileNo"].ToString());
                    job.Status = Convert.ToString(dt.Rows[i]["Status"].ToString());

                    job.AcknowledgeBy = Convert.ToString(dt.Rows[i]["AcknowledgeBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["AcknowledgeDate"].ToString()) == "")
                        job.AcknowledgeDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["AcknowledgeDate"].ToString());
                        job.AcknowledgeDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.AllottedBy = Convert.ToString(dt.Rows[i]["AllottedBy"].ToString());
                    job.WorkStatus = Convert.ToString(dt.Rows[i]["WorkStatus"].ToString());
                    job.PendingBy = Convert.ToString(dt.Rows[i]["PendingBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["PendingDate"].ToString()) == "")
                        job.PendingDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["PendingDate"].ToString());
                        job.PendingDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.CompletedBy = Convert.ToString(dt.Rows[i]["CompletedBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["CompletedDate"].ToString()) == "")
                        job.CompletedDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["CompletedDate"].ToString());
                        job.CompletedDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.ClosedBy = Convert.ToString(dt.Rows[i]["ClosedBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["ClosedDate"].ToString()) == "")
                        job.ClosedDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["ClosedDate"].ToString());
                        job.ClosedDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.CanceledBy = Convert.ToString(dt.Rows[i]["CanceledBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["CanceledDate"].ToString()) == "")
                        job.CanceledDate = " ";
                    else
                    {
                        Dt = DateTime.Parse(dt.Rows[i]["CanceledDate"].ToString());
                        job.CanceledDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                        job.CanceledReason = Convert.ToString(dt.Rows[i]["CanceledReason"].ToString());
                    }
                    jobList.Add(job);
                }
                openConn.Close();
            }
            catch (Exception ex)

            {

            }

            return jobList;
        }


        /// <summary>
        /// Advances a complaint by choosing a stored procedure from the pair job.Status (current
        /// state) and job.ComplaintStatus (requested action). Success sets ReturnStatus 2, and a
        /// call that reports other than one affected row sets 0. A pair with no branch, such as
        /// Status "ReAssign", runs nothing and returns the job as sent.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/UpdateComplaintDetails")]
        [ActionName("CurrentMonth")]

        public TicketModel UpdateComplaintDetails(TicketModel job)
        {
            try
            {
                // A new complaint is acknowledged and allotted in one call. ComplaintStatus is
                // passed through as the new state, and its value is not checked in this branch.
                if (job.Status == "New")
                {
                    MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                    MySqlCommand cmm = new MySqlCommand("UpdateComplaint", openConn);
                    cmm.CommandType = CommandType.StoredProcedure;
                    // Order_No carries the complaint's order number, which every procedure in this
                    // method receives as its key.
                    cmm.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                    cmm.Parameters.Add("@AckowledgedBy", MySqlDbType.VarChar).Value = job.AcknowledgeBy;
                    cmm.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                    cmm.Parameters.Add("@AllottedBy", MySqlDbType.VarChar).Value = job.AllottedBy;
                    cmm.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;

                    openConn.Open();
                    int iResult = cmm.ExecuteNonQuery();
                    openConn.Close();
                    if (iResult == 1)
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
                else if (job.Status == "Acknowledged")
                {
                    // From Acknowledged, the requested action decides the procedure. Pending
                    // records who paused the complaint, why, and the ETC time. Any ComplaintStatus
                    // other than Pending, Completed or Cancel does nothing.
                    if (job.ComplaintStatus == "Pending")
                    {
                        MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                        MySqlCommand cmm = new MySqlCommand("UpdateComplaint_Pending", openConn);
                        cmm.CommandType = CommandType.StoredProcedure;
                        cmm.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmm.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        cmm.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;
                        cmm.Parameters.Add("@PendingBy", MySqlDbType.VarChar).Value = job.PendingBy;
                        cmm.Parameters.Add("@PendingReason", MySqlDbType.VarChar).Value = job.PendingReason;

                        cmm.Parameters.Add("@ETCTime", MySqlDbType.VarChar).Value = job.ETCTime;

                        openConn.Open();
                        int iResult = cmm.ExecuteNonQuery();
                        openConn.Close();
                        if (iResult == 1)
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
                    else if (job.ComplaintStatus == "Completed")
                    {
                        // Start and end times arrive as text in the server culture's format and
                        // are rewritten as yyyy-MM-dd HH:mm:ss, so a 3:05 PM start is sent with
                        // hour 15. Unparseable or null text throws, the catch swallows it, and no
                        // update is made.
                        DateTime time1 = DateTime.Parse(job.StartTime, CultureInfo.CurrentCulture);
                        string StartTime = time1.ToString("yyyy-MM-dd HH:mm:ss");

                        DateTime time2 = DateTime.Parse(job.Endtime, CultureInfo.CurrentCulture);
                        string EndTime = time2.ToString("yyyy-MM-dd HH:mm:ss");

                        MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                        MySqlCommand cmm = new MySqlCommand("UpdateComplaint_Acknowledged", openConn);
                        cmm.CommandType = CommandType.StoredProcedure;
                        cmm.Parameters.Add("Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmm.Parameters.Add("ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        // Completing from Acknowledged stores "Closed" as the status rather than
                        // the requested "Completed".
                        cmm.Parameters.Add("ComplaintStatus", MySqlDbType.VarChar).Value = "Closed";
                        cmm.Parameters.Add("CompletedBy", MySqlDbType.VarChar).Value = job.CompletedBy;
                        cmm.Parameters.Add("starttime", MySqlDbType.VarChar).Value = StartTime;
                        cmm.Parameters.Add("endtime", MySqlDbType.VarChar).Value = EndTime;


                        openConn.Open();
                        int iResult = cmm.ExecuteNonQuery();
                        openConn.Close();
                        if (iResult == 1)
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
                    else if (job.ComplaintStatus == "Cancel")
                    {
                        MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                        MySqlCommand cmm = new MySqlCommand("UpdateComplaint_Cancel", openConn);
                        cmm.CommandType = CommandType.StoredProcedure;
                        cmm.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmm.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        cmm.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;
                        cmm.Parameters.Add("@CanceledBy", MySqlDbType.VarChar).Value = job.CanceledBy;
                        cmm.Parameters.Add("@CanceledReason", MySqlDbType.VarChar).Value = job.CanceledReason;

                        openConn.Open();
                        int iResult = cmm.ExecuteNonQuery();
                        openConn.Close();
                        if (iResult == 1)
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
                else if (job.Status == "Pending")
                {
                    // Completing from Pending calls the same procedure as from Acknowledged. It
                    // passes the requested status unchanged and sends empty start and end times
                    // instead of parsed ones.
                    if (job.ComplaintStatus == "Completed")
                    {
                        MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                        MySqlCommand cmm = new MySqlCommand("UpdateComplaint_Acknowledged", openConn);
                        cmm.CommandType = CommandType.StoredProcedure;
                        cmm.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmm.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        cmm.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;
                        cmm.Parameters.Add("@CompletedBy", MySqlDbType.VarChar).Value = job.CompletedBy;
                        cmm.Parameters.Add("@starttime", MySqlDbType.VarChar).Value = "";
                        cmm.Parameters.Add("@endtime", MySqlDbType.VarChar).Value = "";

                        openConn.Open();
                        int iResult = cmm.ExecuteNonQuery();
                        openConn.Close();
                        if (iResult == 1)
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
                    else if (job.ComplaintStatus == "Cancel")
                    {
                        // Cancel from Pending uses the same procedure and parameters as Cancel
                        // from Acknowledged.
                        MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                        MySqlCommand cmm = new MySqlCommand("UpdateComplaint_Cancel", openConn);
                        cmm.CommandType = CommandType.StoredProcedure;
                        cmm.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                        cmm.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                        cmm.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = job.ComplaintStatus;
                        cmm.Parameters.Add("@CanceledBy", MySqlDbType.VarChar).Value = job.CanceledBy;
                        cmm.Parameters.Add("@CanceledReason", MySqlDbType.VarChar).Value = job.CanceledReason;

                        openConn.Open();
                        int iResult = cmm.ExecuteNonQuery();
                        openConn.Close();
                        if (iResult == 1)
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
                else if (job.Status == "Completed")
                {
                    // From Completed, the complaint is closed by the user named in ClosedBy, and
                    // the status sent is always "Closed".
                    MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                    MySqlCommand cmm = new MySqlCommand("UpdateComplaint_Completed", openConn);
                    cmm.CommandType = CommandType.StoredProcedure;
                    cmm.Parameters.Add("@Order_No", MySqlDbType.VarChar).Value = job.OrderNo;
                    cmm.Parameters.Add("@ComplaintStatusDescription", MySqlDbType.VarChar).Value = job.WorkStatus;
                    cmm.Parameters.Add("@ComplaintStatus", MySqlDbType.VarChar).Value = "Closed";
                    cmm.Parameters.Add("@ClosedBy", MySqlDbType.VarChar).Value = job.ClosedBy;

                    openConn.Open();
                    int iResult = cmm.ExecuteNonQuery();
                    openConn.Close();
                    if (iResult == 1)
                    {

                        job.ReturnMessage = "Complaint Updated Successfully!";
                        job.ReturnStatus = 2;

                        // After a successful close, the complaint's own MobileNo is read into
                        // DeptMobileNo, so that field returns the complainant's number here. If no
                        // row matches, it keeps the client's value.
                        cmm = new MySqlCommand("Select MobileNo from ComplaintDetails  where OrderNo=@OrderNo", openConn);
                        cmm.Parameters.AddWithValue("@OrderNo", job.OrderNo);
                        openConn.Open();
                        MySqlDataReader MyDR = cmm.ExecuteReader();
                        while (MyDR.Read())
                        {

                            job.DeptMobileNo = MyDR["MobileNo"].ToString();
                        }
                        MyDR.Close();
                        openConn.Close();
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

            return job;
        }




        /// <summary>
        /// Archives the complaint's current row into the reassign table, then clears its workflow
        /// fields and sets Status to 'ReAssign'. Neither affected-row count is examined, and
        /// ReturnStatus and ReturnMessage are left as the client sent them.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/Update_Reassign_Complaint_Details")]
        [ActionName("CurrentMonth")]

        public TicketModel Update_Reassign_Complaint_Details(TicketModel job)
        {
            try
            {
                MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                 
                // The copy must run before the update below, because the update blanks the very
                // columns being archived. Reversing the order would archive empty values.
                MySqlCommand cmm = new MySqlCommand("INSERT INTO ComplaintDetails_Reassign_Details (OrderNo,Priority,OrderDate,OrderBy,OrderDept,RequestedDept,Dept,SubDept,ComplaintType,ComplaintTypeOthers,ComplaintDetails,ComplainantName,MobileNo,Status,AcknowledgeBy,AcknowledgeDate,AllottedBy,WorkStatus,PendingBy,PendingReason,ETCTime,PendingDate,CompletedBy,CompletedDate,ClosedBy,ClosedDate,CanceledBy,CanceledDate,CanceledReason) SELECT OrderNo,Priority,OrderDate,OrderBy,OrderDept,RequestedDept,Dept,SubDept,ComplaintType,ComplaintTypeOthers,ComplaintDetails,ComplainantName,MobileNo,Status,AcknowledgeBy,AcknowledgeDate,AllottedBy,WorkStatus,PendingBy,PendingReason,ETCTime,PendingDate,CompletedBy,CompletedDate,ClosedBy,ClosedDate,CanceledBy,CanceledDate,CanceledReason FROM ComplaintDetails where OrderNo=@OrderNo", openConn);
                cmm.Parameters.AddWithValue("@OrderNo", job.OrderNo);
                cmm.CommandType = CommandType.Text;  
                 
                openConn.Open();
                int iResult = cmm.ExecuteNonQuery();
                openConn.Close();


                // Every acknowledgement, pending, completion, closure and cancellation field is
                // reset to an empty string, so the complaint can go through the workflow again.
                cmm = new MySqlCommand("Update ComplaintDetails Set Status='ReAssign',AcknowledgeBy='',AcknowledgeDate='',AllottedBy='',WorkStatus='',PendingBy='',PendingReason='',ETCTime='',PendingDate='',CompletedBy='',CompletedDate='',ClosedBy='',ClosedDate='',CanceledBy='',CanceledDate='',CanceledReason='' where OrderNo=@OrderNo", openConn);
                cmm.Parameters.AddWithValue("@OrderNo", job.OrderNo);
                cmm.CommandType = CommandType.Text;  

                openConn.Open();
                iResult = cmm.ExecuteNonQuery();
                openConn.Close();

            }
            catch (Exception ex)

            {

            }

            return job;
        }



        /// <summary>
        /// Looks up an employee's name by number: the value in UserName is matched against empno in
        /// the userdetails_complaint table. If no row matches, EmpName keeps the value sent; if
        /// several match, the last one read wins.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/Get_User_Name")]
        [ActionName("CurrentMonth")]

        public SofaModel Get_User_Name(SofaModel job)
        {
            MySqlDataReader MyDR;
            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            try
            {
                openConn.Open();
                MySqlCommand cmm = new MySqlCommand("Select * from userdetails_complaint where empno=@EmpNo", openConn);
                cmm.Parameters.AddWithValue("@EmpNo", job.UserName);
                MyDR = cmm.ExecuteReader();
                while (MyDR.Read())
                {
                    job.EmpName = MyDR["empname"].ToString();
                }
                openConn.Close();
            }
            catch (Exception ex)
            {

            }
            return job;
        }



        /// <summary>
        /// Replaces the stored password for the given username in the same table that
        /// LoginCheck_Ticket reads, on the same host. A failure to connect or run the update leaves
        /// ReturnStatus and ReturnMessage as the client sent them.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]

        public TicketModel ChangePasswordDetails(TicketModel lic)
        {
            try
            {
                MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmm = new MySqlCommand("Update userdetails_complaint_valralin set Password=@NewPassword where username=@UserName", openConn);
                cmm.Parameters.AddWithValue("@NewPassword", lic.newpassword);
                cmm.Parameters.AddWithValue("@UserName", lic.UserName);
                cmm.CommandType = CommandType.Text;
                openConn.Open();
                int iResult = cmm.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                openConn.Close();
            }
            catch (Exception ex)

            {


            }
            return lic;
        }


        /// <summary>
        /// Lists complaints ordered within an inclusive date range, optionally narrowed by
        /// department and status, sorted by OrderNo. Each row also carries the ordered-to-completed
        /// duration as text and a flag for the time bucket that duration falls in.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/GetAllComplaintDetails_Datewise")]
        [ActionName("CurrentMonth")]

        public List<TicketModel> GetAllComplaintDetails_Datewise(TicketModel jb)
        {
            // Appending times turns date-only input into whole-day bounds: FromDate D becomes "D
            // 00:00:00" and ToDate E becomes "E 23:59:59", so complaints from all of day E are
            // included. This runs outside the try, but concatenating a null with a string just
            // yields the time text alone.
            jb.FromDate = jb.FromDate + " 00:00:00";
            jb.ToDate = jb.ToDate + " 23:59:59";
            List<TicketModel> jobList = new List<TicketModel>();

            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live

            try
            {
                DateTime Dt, Dt1, Dt2, Dt3, Dt4;
                DataTable dt = new DataTable();
                // A missing filter means no filter: a null Dept or Status becomes "All". The four
                // branches below cover every combination of filtered and unfiltered, so exactly
                // one query runs.
                if (jb.Dept == null)
                    jb.Dept = "All";
                if (jb.Status == null)
                    jb.Status = "All";
                if (jb.Dept == "All" && jb.Status == "All")
                {
                    openConn.Open();
                    // OrderDate is compared with the widened bounds as parameters, and the server
                    // interprets the text forms as datetimes for the comparison.
                    MySqlCommand cmm = new MySqlCommand("Select * from ComplaintDetails where (OrderDate>=@FromDate and OrderDate<=@ToDate) order by OrderNo", openConn);
                    cmm.Parameters.AddWithValue("@FromDate", jb.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", jb.ToDate);
                    MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                    DataSet objDs = new DataSet();
                    objAdpt.Fill(objDs, "ComplaintDetails");
                    dt = objDs.Tables[0];
                    openConn.Close();
                }
                else if (jb.Dept == "All" && jb.Status != "All")
                {
                    openConn.Open();
                    MySqlCommand cmm = new MySqlCommand("Select * from ComplaintDetails where Status=@Status and (OrderDate>=@FromDate and OrderDate<=@ToDate) order by OrderNo", openConn);
                    cmm.Parameters.AddWithValue("@Status", jb.Status);
                    cmm.Parameters.AddWithValue("@FromDate", jb.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", jb.ToDate);
                    MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                    DataSet objDs = new DataSet();
                    objAdpt.Fill(objDs, "ComplaintDetails");
                    dt = objDs.Tables[0];
                    openConn.Close();

                }
                else if (jb.Dept != "All" && jb.Status == "All")
                {
                    openConn.Open();
                    MySqlCommand cmm = new MySqlCommand("Select * from ComplaintDetails where Dept=@Dept and (OrderDate>=@FromDate and OrderDate<=@ToDate) order by OrderNo", openConn);
                    cmm.Parameters.AddWithValue("@Dept", jb.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", jb.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", jb.ToDate);
                    MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                    DataSet objDs = new DataSet();
                    objAdpt.Fill(objDs, "ComplaintDetails");
                    dt = objDs.Tables[0];
                    openConn.Close();
                }
                else if (jb.Dept != "All" && jb.Status != "All")
                {
                    openConn.Open();
                    MySqlCommand cmm = new MySqlCommand("Select * from ComplaintDetails where Dept=@Dept and Status=@Status and (OrderDate>=@FromDate and OrderDate<=@ToDate) order by OrderNo", openConn);
                    cmm.Parameters.AddWithValue("@Dept", jb.Dept);
                    cmm.Parameters.AddWithValue("@Status", jb.Status);
                    cmm.Parameters.AddWithValue("@FromDate", jb.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", jb.ToDate);
                    MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                    DataSet objDs = new DataSet();
                    objAdpt.Fill(objDs, "ComplaintDetails");
                    dt = objDs.Tables[0];
                    openConn.Close();
                }



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();

                    job.SNo = i + 1;
                    job.OrderNo = Convert.ToString(dt.Rows[i]["OrderNo"].ToString());
                    Dt = DateTime.Parse(dt.Rows[i]["OrderDate"].ToString());
                    job.OrderDate = Dt.ToString("dd/MM/yyyy hh:mm tt");
                    job.OrderBy = Convert.ToString(dt.Rows[i]["OrderBy"].ToString());
                    job.OrderDept = Convert.ToString(dt.Rows[i]["OrderDept"].ToString());
                    job.Dept = Convert.ToString(dt.Rows[i]["Dept"].ToString());
                    job.SubDept = Convert.ToString(dt.Rows[i]["SubDept"].ToString());
                    job.ComplaintType = Convert.ToString(dt.Rows[i]["ComplaintType"].ToString());
                    job.Complaint = Convert.ToString(dt.Rows[i]["ComplaintDetails"].ToString());
                    job.MobileNo = Convert.ToString(dt.Rows[i]["MobileNo"].ToString());
                    job.Status = Convert.ToString(dt.Rows[i]["Status"].ToString());
                    // StartTime and Endtime are returned as the raw database text, unlike the
                    // dates below, which are parsed and reformatted.
                    job.StartTime = Convert.ToString(dt.Rows[i]["StartTime"].ToString());
                    job.Endtime = Convert.ToString(dt.Rows[i]["Endtime"].ToString());
                    job.AcknowledgeBy = Convert.ToString(dt.Rows[i]["AcknowledgeBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["AcknowledgeDate"].ToString()) == "")
                        job.AcknowledgeDate = " ";
                    else
                    {
                        Dt1 = DateTime.Parse(dt.Rows[i]["AcknowledgeDate"].ToString());
                        job.AcknowledgeDate = Dt1.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.AllottedBy = Convert.ToString(dt.Rows[i]["AllottedBy"].ToString());
                    job.WorkStatus = Convert.ToString(dt.Rows[i]["WorkStatus"].ToString());
                    job.PendingBy = Convert.ToString(dt.Rows[i]["PendingBy"].ToString());
                    // PendingReason and ETCTime are included here but not in
                    // GetAllComplaintDetails or GetParticularComplaintDetails.
                    job.PendingReason = Convert.ToString(dt.Rows[i]["PendingReason"].ToString());
                    job.ETCTime = Convert.ToString(dt.Rows[i]["ETCTime"].ToString());

                    if (Convert.ToString(dt.Rows[i]["PendingDate"].ToString()) == "")
                        job.PendingDate = " ";
                    else
                    {
                        Dt2 = DateTime.Parse(dt.Rows[i]["PendingDate"].ToString());
                        job.PendingDate = Dt2.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.CompletedBy = Convert.ToString(dt.Rows[i]["CompletedBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["CompletedDate"].ToString()) == "")
                        job.CompletedDate = " ";
                    else
                    {
                        Dt3 = DateTime.Parse(dt.Rows[i]["CompletedDate"].ToString());
                        job.CompletedDate = Dt3.ToString("dd/MM/yyyy hh:mm tt");
                    }
                    job.ClosedBy = Convert.ToString(dt.Rows[i]["ClosedBy"].ToString());
                    if (Convert.ToString(dt.Rows[i]["ClosedDate"].ToString()) == "")
                        job.ClosedDate = " ";
                    else
                    {
                        Dt4 = DateTime.Parse(dt.Rows[i]["ClosedDate"].ToString());
                        job.ClosedDate = Dt4.ToString("dd/MM/yyyy hh:mm tt");
                    }

                    // The duration is computed only when both OrderDate and CompletedDate are
                    // present. Otherwise AtoB and the bucket fields keep their TicketModel
                    // defaults.
                    if (Convert.ToString(dt.Rows[i]["OrderDate"].ToString()) != "" && Convert.ToString(dt.Rows[i]["CompletedDate"].ToString()) != "")
                    {
                        Dt2 = DateTime.Parse(dt.Rows[i]["OrderDate"].ToString());
                        string Time1 = Dt2.ToString("dd/MM/yyyy HH:mm");

                        Dt3 = DateTime.Parse(dt.Rows[i]["CompletedDate"].ToString());
                        string Time2 = Dt3.ToString("dd/MM/yyyy hh:mm");

                        var datediff = Dt3.Subtract(Dt2);
                        // Hours are the truncated total and minutes the remainder. For 125
                        // minutes, TotalHours is about 2.08, which is cast to 2, and Minutes is 5,
                        // so AtoB is "2 H:5 M".
                        job.AtoB = ((int)datediff.TotalHours).ToString() + " H:" + datediff.Minutes.ToString() + " M";

                        // Flooring gives whole minutes: 20.9 floors to 20 and lands in Time_10_20,
                        // 21.0 goes to Time_20_30, and 125 goes to Time_above_30; a negative
                        // duration falls into Time_below_10. Each row has a fresh TicketModel, so
                        // the increment marks one bucket on that row and no total across rows is
                        // kept here.
                        int query3 = Convert.ToInt32(Math.Floor(datediff.TotalMinutes));
                        if (query3 <= 10)
                        {
                            job.Time_below_10 = job.Time_below_10 + 1;
                        }
                        else if (query3 > 10 && query3 <= 20)
                        {
                            job.Time_10_20 = job.Time_10_20 + 1;
                        }
                        else if (query3 >= 21 && query3 <= 30)
                        {
                            job.Time_20_30 = job.Time_20_30 + 1;
                        }
                        else if (query3 >= 31)
                        {
                            job.Time_above_30 = job.Time_above_30 + 1;
                        }
                    }

                    jobList.Add(job);
                }
            }
            catch (Exception ex)

            {

            }

            return jobList;
        }


        /// <summary>
        /// Adds a complaint type for a department through the InsertComplaintype procedure.
        /// ReturnStatus is 1 only when exactly one affected row is reported. A null Dept throws at
        /// Trim, and the job returns unchanged.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/SaveComplaintType")]
        [ActionName("CurrentMonth")]

        public TicketModel SaveComplaintType(TicketModel job)
        {
            try
            {
                MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live
                MySqlCommand cmm = new MySqlCommand("InsertComplaintype", openConn);
                cmm.CommandType = CommandType.StoredProcedure;

                cmm.Parameters.Add("@ComplaintType", MySqlDbType.VarChar).Value = job.ComplaintType;
                // The department is trimmed, matching the trimmed value that GetComplaintDetails
                // filters by.
                cmm.Parameters.Add("@Department", MySqlDbType.VarChar).Value = job.Dept.Trim();

                openConn.Open();
                int iResult = cmm.ExecuteNonQuery();

                if (iResult == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "Complaint Type Saved Successfully";
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Complaint Type not Saved";
                }
                openConn.Close();
            }
            catch (Exception ex)

            {

            }

            return job;
        }




        /// <summary>
        /// Lists every unblocked complaint type with its department, ordered by department,
        /// numbering rows from 1 in SNo. Of the columns selected with *, only ComplaintType and
        /// dept are copied.
        /// </summary>
        [HttpGet]
        [Route("api/TicketVALRALIN/GetComplaintTypeDetails")]
        [ActionName("CurrentMonth")]

        public List<TicketModel> GetComplaintTypeDetails()
        {
            List<TicketModel> jobList = new List<TicketModel>();

            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live

            try
            {
                openConn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmm = new MySqlCommand("Select * from list_of_complaints_master_deptwise where Blocked=0 Order By dept", openConn);
                MySqlDataAdapter objAdpt = new MySqlDataAdapter(cmm);
                DataSet objDs = new DataSet();
                objAdpt.Fill(objDs, "Complaint_Master_Deptwise");
                dt = objDs.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    TicketModel job = new TicketModel();
                    job.SNo = i + 1;
                    job.ComplaintType = dt.Rows[i]["ComplaintType"].ToString();
                    job.Dept = dt.Rows[i]["dept"].ToString();
                    jobList.Add(job);
                }
                openConn.Close();
            }
            catch (Exception ex)

            {

            }

            return jobList;
        }




        /// <summary>
        /// Produces counts for one department: total, completed, pending and canceled complaints
        /// ordered between FromDate and ToDate, plus all pending complaints regardless of date. The
        /// department comes from t.Department, not from Dept as in the other actions.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/Get_All_Complaint_Count")]
        [ActionName("CurrentMonth")]
        public TicketModel Get_All_Complaint_Count(TicketModel t)
        {
            MySqlDataReader MyDR;
            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));
            try
            {

                // Date(OrderDate) drops the time, so BETWEEN includes both end days whole. When
                // FromDate and ToDate are the same day, every complaint of that day is counted.
                MySqlCommand cmm = new MySqlCommand("Select Count(*) from complaintdetails where Date(OrderDate) between @FromDate and @ToDate and Dept=@Department", openConn);
                cmm.Parameters.AddWithValue("@FromDate", t.FromDate);
                cmm.Parameters.AddWithValue("@ToDate", t.ToDate);
                cmm.Parameters.AddWithValue("@Department", t.Department);
                openConn.Open();
                object result = cmm.ExecuteScalar();
                if (result == null)
                    result = 0;
                // Each count is stored as soon as it is read. A failure partway leaves the earlier
                // counts set and the later ones at the values sent.
                t.Total_Dept_Calls = Convert.ToInt32(result.ToString());
                openConn.Close();

                // The status counts match the exact strings 'Completed', 'Pending' and 'Cancel'.
                // Complaints in any other status count only toward the total.
                cmm = new MySqlCommand("Select Count(*) from complaintdetails where Date(OrderDate) between @FromDate and @ToDate and Dept=@Department and Status='Completed'", openConn);
                cmm.Parameters.AddWithValue("@FromDate", t.FromDate);
                cmm.Parameters.AddWithValue("@ToDate", t.ToDate);
                cmm.Parameters.AddWithValue("@Department", t.Department);
                openConn.Open();
                result = cmm.ExecuteScalar();
                if (result == null)
                    result = 0;
                t.Total_Completed_Dept_Calls = Convert.ToInt32(result.ToString());
                openConn.Close();

                cmm = new MySqlCommand("Select Count(*) from complaintdetails where Date(OrderDate)  between @FromDate and @ToDate and Dept=@Department and Status='Pending'", openConn);
                cmm.Parameters.AddWithValue("@FromDate", t.FromDate);
                cmm.Parameters.AddWithValue("@ToDate", t.ToDate);
                cmm.Parameters.AddWithValue("@Department", t.Department);
                openConn.Open();
                result = cmm.ExecuteScalar();
                if (result == null)
                    result = 0;
                t.Total_Pending_Dept_Calls = Convert.ToInt32(result.ToString());
                openConn.Close();

                cmm = new MySqlCommand("Select Count(*) from complaintdetails where  Date(OrderDate)  between @FromDate and @ToDate and Dept=@Department and Status='Cancel'", openConn);
                cmm.Parameters.AddWithValue("@FromDate", t.FromDate);
                cmm.Parameters.AddWithValue("@ToDate", t.ToDate);
                cmm.Parameters.AddWithValue("@Department", t.Department);
                openConn.Open();
                result = cmm.ExecuteScalar();
                if (result == null)
                    result = 0;
                t.Total_Cancel_Dept_Calls = Convert.ToInt32(result.ToString());
                openConn.Close();
                


                // This last count has no date filter, so it reports every pending complaint of the
                // department, however old.
                cmm = new MySqlCommand("Select Count(*) from complaintdetails where Dept=@Department and Status='Pending'", openConn);
                cmm.Parameters.AddWithValue("@Department", t.Department);
                openConn.Open();
                result = cmm.ExecuteScalar();
                if (result == null)
                    result = 0;
                t.Total_Overall_Pending_Calls = Convert.ToInt32(result.ToString());
                openConn.Close();
            }
            catch (Exception ex)
            {

            }
            return t;
        }




        /// <summary>
        /// Counts non-canceled complaints ordered in a whole-day range, for one department or for
        /// all, and reports how many have reached each workflow stage. The stage counts overlap: a
        /// complaint with both an AcknowledgeDate and a CompletedDate is counted in both.
        /// </summary>
        [HttpPost]
        [Route("api/TicketVALRALIN/GetComplaintDetailsCount")]
        [ActionName("CurrentMonth")]

        public TicketModel GetComplaintDetailsCount(TicketModel job)
        {
            List<TicketModel> jobList = new List<TicketModel>();

            MySqlConnection openConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=ticket_system_pelmelix"));// for Live

            try
            {
                // The same whole-day widening as in GetAllComplaintDetails_Datewise is applied,
                // here inside the try, and a null Dept is treated as "All".
                job.FromDate = job.FromDate + " 00:00:00";
                job.ToDate = job.ToDate + " 23:59:59";
                if (job.Dept == null)
                    job.Dept = "All";
          
                if (job.Dept != "All")
                {
                    object Count;
                    // count(@Dept) counts the bound non-null string once per matching row, so it
                    // equals the number of rows. Status!='Cancel' excludes canceled complaints
                    // from this count and from every stage count below.
                    MySqlCommand cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    // Convert.ToInt32 turns the driver's numeric scalar into the int stored on the
                    // job.
                    job.NewComplaintCount = Convert.ToInt32(Count);

                    // A stage counts as reached when its date column is non-empty. A NULL date
                    // compares as unknown under != and is not counted either.
                    cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and AcknowledgeDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.AcknowledgementCount = Convert.ToInt32(Count);

                    cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and PendingDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.PendingCount = Convert.ToInt32(Count);

                    cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and CompletedDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.CompletedCount = Convert.ToInt32(Count);

                    cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (Dept=@Dept and ClosedDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.ClosedCount = Convert.ToInt32(Count);

                    // TotalCount equals the all-stages count of non-canceled complaints in range.
                    job.TotalCount = job.NewComplaintCount;

                    
                    openConn.Close();
                }
                else if (job.Dept == "All")
                {
                    object Count;
                    // With Dept "All", the department condition is dropped. @Dept is still bound
                    // but only feeds count().
                    MySqlCommand cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where ((OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.NewComplaintCount = Convert.ToInt32(Count);

                    cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (AcknowledgeDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.AcknowledgementCount = Convert.ToInt32(Count);

                    cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (PendingDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.PendingCount = Convert.ToInt32(Count);

                    cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (CompletedDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.CompletedCount = Convert.ToInt32(Count);

                    cmm = new MySqlCommand("Select count(@Dept) from ComplaintDetails where (ClosedDate!='' and (OrderDate>=@FromDate and OrderDate<=@ToDate)) and Status!='Cancel'", openConn);
                    cmm.Parameters.AddWithValue("@Dept", job.Dept);
                    cmm.Parameters.AddWithValue("@FromDate", job.FromDate);
                    cmm.Parameters.AddWithValue("@ToDate", job.ToDate);
                    cmm.CommandType = CommandType.Text;
                    openConn.Open();
                    Count = cmm.ExecuteScalar();
                    openConn.Close();
                    job.ClosedCount = Convert.ToInt32(Count);

                    job.TotalCount = job.NewComplaintCount;

                    
                    openConn.Close();
                }
            }
            catch (Exception ex)

            {

            }

            return job;
        }
    }
}
