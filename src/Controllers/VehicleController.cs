/*
 * Serves Web API endpoints for vehicle requisitions stored in MySQL. A request is inserted through
 * a stored procedure and a notice is mailed to a fixed list. An assignment writes the vehicle and
 * driver onto the requisition and mails the requester. Closing the call ends the requisition. The
 * Status columns tie the tables together: a requisition moves to '1' when it is assigned and to
 * '2' when it is closed, while vehicle_details and driver_details rows flip between '0' and '1',
 * so the pick-list queries, which only return '0' rows, leave out what an assignment holds. Each
 * action opens its own connection; the writes rethrow errors and the reads catch them and return
 * what they had built.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Newtonsoft.Json;
using System.Data;
using MySql.Data.MySqlClient;
using OnlineModel;
using System.Net.Mail;
using System.Security.Policy;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Every action is an HTTP POST with an explicit route and takes the request model in the body,
    /// even when it only queries, and returns the model or a list that Web API serializes.
    /// </summary>
    public class VehicleController : ApiController
    {
        /// <summary>
        /// Stores a new requisition and then mails a summary of it. The input model comes back
        /// unchanged, so the caller gets no generated id or status from this call.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Insert_Vehicle_Booking_Details")]
        [ActionName("CurrentMonth")]
        public OnlineModel.VehicleModel Insert_Vehicle_Booking_Details(OnlineModel.VehicleModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
                MySqlCommand cmd = new MySqlCommand("Insert_Vehicle_Booking_Details", conn);
                // With StoredProcedure the command text is the procedure name, and each parameter
                // name here has to match a parameter of that procedure. All 17 fields are passed
                // as the caller sent them, with no null or format check.
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new MySqlParameter("Requested_Name", q.Requested_Name));
                cmd.Parameters.Add(new MySqlParameter("Employee_ID", q.Employee_ID));
                cmd.Parameters.Add(new MySqlParameter("Department", q.Department));
                cmd.Parameters.Add(new MySqlParameter("MailID", q.MailID));
                cmd.Parameters.Add(new MySqlParameter("Vehicle_Type", q.Vehicle_Type));
                cmd.Parameters.Add(new MySqlParameter("Requested_for", q.Requested_for));
                cmd.Parameters.Add(new MySqlParameter("Passengers_details", q.Passengers_details));
                cmd.Parameters.Add(new MySqlParameter("Contact_Number", q.Contact_Number));
                cmd.Parameters.Add(new MySqlParameter("Requested_Date", q.Requested_Date));
                cmd.Parameters.Add(new MySqlParameter("Time_of_Requirement", q.Time_of_Requirement));
                cmd.Parameters.Add(new MySqlParameter("Pickup_Point", q.Pickup_Point));
                cmd.Parameters.Add(new MySqlParameter("Drop_Point", q.Drop_Point));
                cmd.Parameters.Add(new MySqlParameter("Total_Duration", q.Total_Duration));
                cmd.Parameters.Add(new MySqlParameter("Usage_Type", q.Usage_Type));
                cmd.Parameters.Add(new MySqlParameter("Complimentary_Reason", q.Complimentary_Reason));
                cmd.Parameters.Add(new MySqlParameter("Chargable_Amount", q.Chargable_Amount));
                cmd.Parameters.Add(new MySqlParameter("Requested_By", q.Requested_By));
                // The insert runs and the connection closes before any mail is built, so if the
                // mail step throws, the row already exists and the exception still reaches the
                // caller.
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                conn.Close();

                //Email Part

                string toemailaddress = "intranet.developer@hospital.example,logisticsn.security@hospital.example,transport.lead @hospital.example,surveillance @hospital.example,security.office @hospital.example";
                string emailaddress = "donotreply@hospital.example";
                // MailMessage splits the comma-separated recipient string into separate addresses;
                // the sender is the fixed no-reply account.
                MailMessage mm = new MailMessage(emailaddress, toemailaddress);

                // The HTML body places the request fields into table cells exactly as the caller
                // sent them, so Requested_Date appears in its incoming form rather than in the
                // dd/MM/yyyy form that the read actions produce.
                string messagebody = "Dear Team, <br/><br/>Please find the Vehicle Request and Do the needful.<br/><br/>" +
                    "<table><tr><td>Date of Journey:</td><td>" + q.Requested_Date +
                    "</td></tr><tr><td>Time of Req.:</td><td>" + q.Time_of_Requirement +
                    "</td></tr><tr><td>Requested Vehicle Type:</td><td>" + q.Vehicle_Type +
                    "</td></tr><tr><td>Requested for:</td><td>" + q.Requested_for +
                    "</td></tr><tr><td>Passengers Details:</td><td>" + q.Passengers_details +
                    "</td></tr><tr><td>Pickup Point:</td><td>" + q.Pickup_Point +
                    "</td></tr><tr><td>Drop Point:</td><td>" + q.Drop_Point +
                    "</td></tr><tr><td>Total Duration:</td><td>" + q.Total_Duration +
                    "</td></tr><tr><td>Usage Type:</td><td>" + q.Usage_Type +
                    "</td></tr><tr><td>Requested By:</td><td>" + q.Requested_By +
                    "</td></tr><tr><td>Contact No:</td><td>" + q.Contact_Number +
                    "</td></tr></table><br/><br/>Regards,<br/><br/>City Hospital.<br/><br/>";
                mm.Subject = "Vehicle Requisition Details - Intimation";
                mm.Body = messagebody;
                mm.IsBodyHtml = true;
                // The order of these settings matters. Setting UseDefaultCredentials to false
                // clears Credentials, so it has to come before the NetworkCredential is assigned,
                // or the send would go out without the account login.
                SmtpClient sc = CommonClass.getsmtpclient("smtp.office365.com", 587);
                var NetworkCred = new NetworkCredential("donotreply@hospital.example", "SMTP_PASSWORD");
                sc.EnableSsl = true;
                sc.UseDefaultCredentials = false;
                sc.Credentials = NetworkCred;
                // Send is synchronous, so the HTTP request waits until the SMTP server accepts the
                // message or an exception is thrown.
                sc.Send(mm);


            }
            catch (Exception ex)
            {
                // A bare throw passes the original exception on with its stack trace, so a failure
                // in the database or the mail step surfaces as a failed request instead of a
                // returned model.
                throw;
            }
            return q;
        }

        /// <summary>
        /// Lists requisitions according to AdminPriority: "1" returns the rows whose Requested_By
        /// contains the caller's Employee_ID, "2" returns every row, and any other value returns an
        /// empty list.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Get_Vehicle_Booking_Details")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.VehicleModel> Get_Vehicle_Booking_Details(VehicleModel q)
        {
            List<OnlineModel.VehicleModel> lstuid = new List<OnlineModel.VehicleModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
            try
            {
                conn.Open();

                DataTable dt = new DataTable();
                if (q.AdminPriority == "1")
                {
                    // The wildcards go into the parameter value, not into the SQL text. For
                    // example, Employee_ID "E12" becomes "%E12%" and matches any Requested_By that
                    // contains it, "E123" included; a null Employee_ID becomes "%%" and matches
                    // every non-null Requested_By.
                    MySqlCommand com = new MySqlCommand("Select * from vehicle_requisition_details where Requested_By like @Employee_ID", conn);
                    com.Parameters.Add(new MySqlParameter("@Employee_ID", "%" + q.Employee_ID + "%"));
                    MySqlDataAdapter da = new MySqlDataAdapter(com);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "Vehicle_Requisition_Details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        VehicleModel obj = new VehicleModel();
                        // Sno is a 1-based position in this result, not a database key; the query
                        // has no ORDER BY, so the numbering follows whatever order the server
                        // returns.
                        obj.Sno = i + 1;
                        obj.id = dt.Rows[i]["id"].ToString();
                        obj.Employee_ID = dt.Rows[i]["Employee_ID"].ToString();
                        obj.Requested_Name = dt.Rows[i]["Requested_Name"].ToString();
                        // The column's string form is parsed with the server's current culture.
                        // The same column is formatted twice, date only into Requested_Date and
                        // with hours and minutes into Requested_Time. A NULL date becomes "" and
                        // Parse throws, which stops the loop.
                        DateTime Requested_Date1 = DateTime.Parse(dt.Rows[i]["Requested_Date"].ToString());
                        obj.Requested_Date = Requested_Date1.ToString("dd/MM/yyyy");
                        obj.Department = dt.Rows[i]["Department"].ToString();
                        obj.MailID = dt.Rows[i]["MailID"].ToString();
                        obj.Vehicle_Type = dt.Rows[i]["Vehicle_Type"].ToString();
                        obj.Requested_for = dt.Rows[i]["Requested_for"].ToString();
                        obj.Passengers_details = dt.Rows[i]["Passengers_details"].ToString();
                        obj.Contact_Number = dt.Rows[i]["Contact_Number"].ToString();
                        obj.Time_of_Requirement = dt.Rows[i]["Time_of_Requirement"].ToString();
                        obj.Pickup_Point = dt.Rows[i]["Pickup_Point"].ToString();
                        obj.Drop_Point = dt.Rows[i]["Drop_Point"].ToString();
                        obj.Total_Duration = dt.Rows[i]["Total_Duration"].ToString();
                        obj.Usage_Type = dt.Rows[i]["Usage_Type"].ToString();
                        obj.Complimentary_Reason = dt.Rows[i]["Complimentary_Reason"].ToString();
                        obj.Chargable_Amount = dt.Rows[i]["Chargable_Amount"].ToString();
                        obj.Requested_By = dt.Rows[i]["Requested_By"].ToString();
                        DateTime Requested_Date2 = DateTime.Parse(dt.Rows[i]["Requested_Date"].ToString());
                        obj.Requested_Time = Requested_Date2.ToString("dd/MM/yyyy HH:mm");
                        // The database Status column is exposed to clients as ApprovedStatus.
                        obj.ApprovedStatus = dt.Rows[i]["Status"].ToString();
                        lstuid.Add(obj);
                    }
                    conn.Close();
                }
                else if (q.AdminPriority == "2")
                {
                    // Priority "2" reads the whole table without a filter and maps the same fields
                    // in the same way as priority "1".
                    MySqlCommand com = new MySqlCommand("Select * from vehicle_requisition_details", conn);
                    MySqlDataAdapter da = new MySqlDataAdapter(com);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "Vehicle_Requisition_Details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        VehicleModel obj = new VehicleModel();
                        obj.Sno = i + 1;
                        obj.id = dt.Rows[i]["id"].ToString();
                        obj.Employee_ID = dt.Rows[i]["Employee_ID"].ToString();
                        obj.Requested_Name = dt.Rows[i]["Requested_Name"].ToString();
                        DateTime Requested_Date1 = DateTime.Parse(dt.Rows[i]["Requested_Date"].ToString());
                        obj.Requested_Date = Requested_Date1.ToString("dd/MM/yyyy");
                        obj.Department = dt.Rows[i]["Department"].ToString();
                        obj.MailID = dt.Rows[i]["MailID"].ToString();
                        obj.Vehicle_Type = dt.Rows[i]["Vehicle_Type"].ToString();
                        obj.Requested_for = dt.Rows[i]["Requested_for"].ToString();
                        obj.Passengers_details = dt.Rows[i]["Passengers_details"].ToString();
                        obj.Contact_Number = dt.Rows[i]["Contact_Number"].ToString();
                        obj.Time_of_Requirement = dt.Rows[i]["Time_of_Requirement"].ToString();
                        obj.Pickup_Point = dt.Rows[i]["Pickup_Point"].ToString();
                        obj.Drop_Point = dt.Rows[i]["Drop_Point"].ToString();
                        obj.Total_Duration = dt.Rows[i]["Total_Duration"].ToString();
                        obj.Usage_Type = dt.Rows[i]["Usage_Type"].ToString();
                        obj.Complimentary_Reason = dt.Rows[i]["Complimentary_Reason"].ToString();
                        obj.Chargable_Amount = dt.Rows[i]["Chargable_Amount"].ToString();
                        obj.Requested_By = dt.Rows[i]["Requested_By"].ToString();
                        DateTime Requested_Date2 = DateTime.Parse(dt.Rows[i]["Requested_Date"].ToString());
                        obj.Requested_Time = Requested_Date2.ToString("dd/MM/yyyy HH:mm");
                        obj.ApprovedStatus = dt.Rows[i]["Status"].ToString();
                        lstuid.Add(obj);
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {

            }
            // If a step throws, the catch above keeps only the rows mapped before the error, so
            // the caller may get an empty or partial list with no sign that anything went wrong.
            return lstuid;
        }

        /// <summary>
        /// Returns the requisition whose id exactly equals the given id, with the same fields as
        /// the list action plus the four assignment columns. It comes back as a list with one entry
        /// per matching row, and the list is empty when nothing matches or an error is caught.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Get_Particular_Details")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.VehicleModel> Get_Particular_Details(VehicleModel q)
        {
            List<OnlineModel.VehicleModel> lstuid = new List<OnlineModel.VehicleModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
            try
            {
                conn.Open();

                DataTable dt = new DataTable();

                MySqlCommand com = new MySqlCommand("Select * from vehicle_requisition_details where id=@id", conn);
                com.Parameters.Add(new MySqlParameter("@id", q.id));
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();
                da.Fill(ds, "Vehicle_Requisition_Details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    VehicleModel obj = new VehicleModel();
                    obj.Sno = i + 1;
                    obj.id = dt.Rows[i]["id"].ToString();
                    obj.Employee_ID = dt.Rows[i]["Employee_ID"].ToString();
                    obj.Requested_Name = dt.Rows[i]["Requested_Name"].ToString();
                    DateTime Requested_Date1 = DateTime.Parse(dt.Rows[i]["Requested_Date"].ToString());
                    obj.Requested_Date = Requested_Date1.ToString("dd/MM/yyyy");
                    obj.Department = dt.Rows[i]["Department"].ToString();
                    obj.MailID = dt.Rows[i]["MailID"].ToString();
                    obj.Vehicle_Type = dt.Rows[i]["Vehicle_Type"].ToString();
                    obj.Requested_for = dt.Rows[i]["Requested_for"].ToString();
                    obj.Passengers_details = dt.Rows[i]["Passengers_details"].ToString();
                    obj.Contact_Number = dt.Rows[i]["Contact_Number"].ToString();
                    obj.Time_of_Requirement = dt.Rows[i]["Time_of_Requirement"].ToString();
                    obj.Pickup_Point = dt.Rows[i]["Pickup_Point"].ToString();
                    obj.Drop_Point = dt.Rows[i]["Drop_Point"].ToString();
                    obj.Total_Duration = dt.Rows[i]["Total_Duration"].ToString();
                    obj.Usage_Type = dt.Rows[i]["Usage_Type"].ToString();
                    obj.Complimentary_Reason = dt.Rows[i]["Complimentary_Reason"].ToString();
                    obj.Chargable_Amount = dt.Rows[i]["Chargable_Amount"].ToString();
                    obj.Requested_By = dt.Rows[i]["Requested_By"].ToString();
                    DateTime Requested_Date2 = DateTime.Parse(dt.Rows[i]["Requested_Date"].ToString());
                    obj.Requested_Time = Requested_Date2.ToString("dd/MM/yyyy HH:mm");
                    obj.ApprovedStatus = dt.Rows[i]["Status"].ToString();
                    // These four columns are written by Update_Driver_Details. Until that action
                    // has run for this id, they hold whatever the insert left, and a NULL here
                    // reads as "".
                    obj.Given_Vehicle_Type = dt.Rows[i]["Given_Vehicle_Type"].ToString();
                    obj.Vehicle_Number = dt.Rows[i]["Vehicle_Number"].ToString();
                    obj.Driver_Name = dt.Rows[i]["Driver_Name"].ToString();
                    obj.Driver_Number = dt.Rows[i]["Driver_Number"].ToString();
                    lstuid.Add(obj);
                }
                conn.Close();

            }
            catch (Exception ex)
            {

            }
            return lstuid;
        }

        /// <summary>
        /// Assigns a vehicle and driver to a requisition, marks the chosen vehicle and driver as
        /// taken, and mails the details to the requester. It returns the input model.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Update_Driver_Details")]
        [ActionName("CurrentMonth")]
        public OnlineModel.VehicleModel Update_Driver_Details(OnlineModel.VehicleModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
                // Writes the assignment, records who sent it, stamps the time from the database
                // clock with CURRENT_TIMESTAMP, and sets the requisition Status to '1', which the
                // vehicle dashboard query uses to find the current driver of a vehicle.
                MySqlCommand cmd = new MySqlCommand("Update Vehicle_Requisition_Details Set Given_Vehicle_Type=@Given_Vehicle_Type," +
                    "Vehicle_Number=@Vehicle_Number,Driver_Name=@Driver_Name,Driver_Number=@Driver_Number,Details_Sent_By=@Details_Sent_By," +
                    "Details_Sent_Time=(SELECT CURRENT_TIMESTAMP),Status='1' where id=@id", conn);
                // A missing value becomes an empty string instead of NULL. A missing id therefore
                // matches only a row whose id equals "", so normally nothing is updated.
                cmd.Parameters.Add(new MySqlParameter("@Given_Vehicle_Type", q.Given_Vehicle_Type ?? ""));
                cmd.Parameters.Add(new MySqlParameter("@Vehicle_Number", q.Vehicle_Number ?? ""));
                cmd.Parameters.Add(new MySqlParameter("@Driver_Name", q.Driver_Name ?? ""));
                cmd.Parameters.Add(new MySqlParameter("@Driver_Number", q.Driver_Number ?? ""));
                cmd.Parameters.Add(new MySqlParameter("@Details_Sent_By", q.Details_Sent_By ?? ""));
                cmd.Parameters.Add(new MySqlParameter("@id", q.id ?? ""));
                cmd.CommandType = System.Data.CommandType.Text;
                // The same connection object is reopened for each of the three statements. They
                // run separately with no transaction, so if a later one fails, the earlier updates
                // stay applied when the exception is rethrown.
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                conn.Close();

                // Matches vehicle_details.Vehicle_No against the Vehicle_Number that was chosen,
                // which is the value Get_Vehicle_Details returns. Setting Status to '1' drops the
                // vehicle from that pick list until Update_Call_Closed_Details sets it back to
                // '0'.
                cmd = new MySqlCommand("Update vehicle_details Set Status='1' where Vehicle_No=@Vehicle_No", conn);
                cmd.Parameters.Add(new MySqlParameter("@Vehicle_No", q.Vehicle_Number ?? ""));
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                i = cmd.ExecuteNonQuery();
                conn.Close();

                // The driver is matched by contact number, not by name, so the caller has to send
                // the number from Get_Driver_Contact_Number_Details. Every driver row with that
                // number gets Status '1' and drops out of the Status '0' driver lists.
                cmd = new MySqlCommand("Update driver_details Set Status='1' where Contact_No=@Contact_No", conn);
                cmd.Parameters.Add(new MySqlParameter("@Contact_No", q.Driver_Number ?? ""));
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                i = cmd.ExecuteNonQuery();
                conn.Close();

                //Email Part

                string toemailaddress = q.MailID;
                string emailaddress = "donotreply@hospital.example";

                MailMessage mm = new MailMessage(emailaddress, toemailaddress);
                // The mailed table uses the values from the request, so it shows what the caller
                // sent even if an update above matched no row.
                string messagebody = "Dear Sir/Madam, <br/><br/>As your request, Please find the Vehicle Details:<br/><br/><table>" +
                    "<tr><td>Vehicle Type:</td><td>" + q.Given_Vehicle_Type +
                    "</td></tr><tr><td>Vehicle Number:</td><td>" + q.Vehicle_Number +
                    "</td></tr><tr><td>Driver Name:</td><td>" + q.Driver_Name +
                    "</td></tr><tr><td>Driver Number:</td><td>" + q.Driver_Number +
                    "</td></tr></table><br/><br/>Regards,<br/><br/>Transport Department, <br/>City Hospital.<br/><br/>";
                mm.Subject = "Vehicle Details - Information";
                mm.Body = messagebody;
                mm.IsBodyHtml = true;
                SmtpClient sc = CommonClass.getsmtpclient("smtp.office365.com", 587);
                var NetworkCred = new NetworkCredential("donotreply@hospital.example", "SMTP_PASSWORD");
                sc.EnableSsl = true;
                sc.UseDefaultCredentials = false;
                sc.Credentials = NetworkCred;
                sc.Send(mm);
            }
            catch (Exception ex)
            {
                throw;
            }
            return q;
        }


        /// <summary>
        /// Looks up an employee name in a separate helpdesk database. It only finds a name when the
        /// row for that empno has Vehicle_Booking set to 1 or 2.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Get_User_Name_Vehicle")]
        [ActionName("CurrentMonth")]
        public OnlineModel.LicenseModel Get_User_Name_Vehicle(OnlineModel.LicenseModel job)
        {

            MySqlDataReader reader;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                conn.Open();
                MySqlCommand com = new MySqlCommand("Select empname from userdetails_complaint where empno=@empno and ( Vehicle_Booking=1 or Vehicle_Booking=2)", conn);
                com.Parameters.Add(new MySqlParameter("@empno", job.UserName));
                reader = com.ExecuteReader();
                // If several rows match, the last one read sets EmpName. If none match, or an
                // error is caught, EmpName keeps whatever the caller sent, because the same object
                // is returned.
                while (reader.Read())
                {
                    job.EmpName = reader["empname"].ToString();
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return job;
        }


        /// <summary>
        /// Returns the numbers of vehicles of the requested type whose Status is '0', which are the
        /// ones not held by an open assignment. Vehicle_Type must equal the stored type under the
        /// column's comparison rules.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Get_Vehicle_Details")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.VehicleModel> Get_Vehicle_Details(VehicleModel q)
        {
            List<OnlineModel.VehicleModel> lstuid = new List<OnlineModel.VehicleModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
            try
            {
                conn.Open();

                DataTable dt = new DataTable();
                MySqlCommand com = new MySqlCommand("Select * from vehicle_details where Vehicle_Type=@Vehicle_Type and Status='0'", conn);
                com.Parameters.Add(new MySqlParameter("@Vehicle_Type", q.Vehicle_Type));
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();
                da.Fill(ds, "vehicle_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    VehicleModel obj = new VehicleModel();
                    // Only Vehicle_Number is filled. Its value is the Vehicle_No key that
                    // Update_Driver_Details and Update_Call_Closed_Details later use to flip this
                    // vehicle's Status.
                    obj.Vehicle_Number = dt.Rows[i]["Vehicle_No"].ToString();
                    lstuid.Add(obj);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lstuid;
        }

        /// <summary>
        /// Returns the names of drivers whose Status is '0'; only Driver_Name is set on each entry.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Get_Driver_Name_Details")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.VehicleModel> Get_Driver_Name_Details(VehicleModel q)
        {
            List<OnlineModel.VehicleModel> lstuid = new List<OnlineModel.VehicleModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
            try
            {
                conn.Open();

                DataTable dt = new DataTable();
                MySqlCommand com = new MySqlCommand("Select * from driver_details  where Status='0'", conn);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();
                da.Fill(ds, "driver_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    VehicleModel obj = new VehicleModel();
                    obj.Driver_Name = dt.Rows[i]["Driver_Name"].ToString();
                    lstuid.Add(obj);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lstuid;
        }

        /// <summary>
        /// Returns every contact number stored for a driver name, with no status filter. Two
        /// drivers who share a name produce two entries, so the caller has to choose which number
        /// to assign.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Get_Driver_Contact_Number_Details")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.VehicleModel> Get_Driver_Contact_Number_Details(VehicleModel q)
        {
            List<OnlineModel.VehicleModel> lstuid = new List<OnlineModel.VehicleModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
            try
            {
                conn.Open();

                DataTable dt = new DataTable();
                
                MySqlCommand com = new MySqlCommand("Select * from driver_details where Driver_Name=@Driver_Name", conn);
                com.Parameters.Add(new MySqlParameter("@Driver_Name", q.Driver_Name));
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();
                da.Fill(ds, "driver_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    VehicleModel obj = new VehicleModel();
                    obj.Driver_Number = dt.Rows[i]["Contact_No"].ToString();
                    lstuid.Add(obj);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lstuid;
        }

        /// <summary>
        /// Closes a requisition by setting its Status to '2' with the closer and the database time,
        /// then sets the vehicle and driver back to '0' so they reappear in the pick lists. The
        /// caller must send the same Vehicle_Number and Driver_Number that were assigned; any other
        /// values leave those rows at '1'. No mail is sent.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Update_Call_Closed_Details")]
        [ActionName("CurrentMonth")]
        public OnlineModel.VehicleModel Update_Call_Closed_Details(OnlineModel.VehicleModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
                // The table name is qualified with the vehicle_booking schema; the other
                // statements rely on the connection's default database.
                MySqlCommand cmd = new MySqlCommand("Update vehicle_booking.vehicle_requisition_details "+
                    " Set Status='2',Call_Closed_By=@Call_Closed_By," +
                    " Call_Closed_Time=(SELECT CURRENT_TIMESTAMP)" +
                    " where id=@id", conn);
                cmd.Parameters.Add(new MySqlParameter("@Call_Closed_By", q.Call_Closed_By ?? ""));
                cmd.Parameters.Add(new MySqlParameter("@id", q.id ?? ""));
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                conn.Close();

                // As with the assignment, the vehicle is found by number and the driver below by
                // contact number, and each statement runs and commits on its own.
                cmd = new MySqlCommand("Update vehicle_details Set Status='0' where Vehicle_No=@Vehicle_No", conn);
                cmd.Parameters.Add(new MySqlParameter("@Vehicle_No", q.Vehicle_Number ?? ""));
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                i = cmd.ExecuteNonQuery();
                conn.Close();

                cmd = new MySqlCommand("Update driver_details Set Status='0' where Contact_No=@Contact_No", conn);
                cmd.Parameters.Add(new MySqlParameter("@Contact_No", q.Driver_Number ?? ""));
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                i = cmd.ExecuteNonQuery();
                conn.Close();

            }
            catch (Exception ex)
            {
                throw;
            }
            return q;
        }

        /// <summary>
        /// Lists drivers with Status '0' along with their numbers and status, numbered from 1 in
        /// the order returned. It uses the same filter as Get_Driver_Name_Details, so the dashboard
        /// and the pick list agree on which drivers are free.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Get_Driver_Details_for_Dashboard")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.VehicleModel> Get_Driver_Details_for_Dashboard(VehicleModel q)
        {
            List<OnlineModel.VehicleModel> lstuid = new List<OnlineModel.VehicleModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
            try
            {
                conn.Open();

                DataTable dt = new DataTable();

                MySqlCommand com = new MySqlCommand("Select * from driver_details where Status='0'", conn);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();

                da.Fill(ds, "driver_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    VehicleModel obj = new VehicleModel();
                    obj.Sno = i + 1;
                    obj.Driver_Name = dt.Rows[i]["Driver_Name"].ToString();
                    obj.Driver_Number = dt.Rows[i]["Contact_No"].ToString();
                    obj.ApprovedStatus = dt.Rows[i]["Status"].ToString();
                    lstuid.Add(obj);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lstuid;
        }


        /// <summary>
        /// Lists every vehicle regardless of status, along with the driver name and number from the
        /// requisition that currently holds that vehicle with Status '1'.
        /// </summary>
        [HttpPost]
        [Route("api/Vehicle/Get_Vehicle_Details_for_Dashboard")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.VehicleModel> Get_Vehicle_Details_for_Dashboard(VehicleModel q)
        {
            List<OnlineModel.VehicleModel> lstuid = new List<OnlineModel.VehicleModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=vehicle_booking"));
            try
            {
                conn.Open();

                DataTable dt = new DataTable();

                // Each correlated subquery is scalar, so it must find at most one Status '1'
                // requisition per vehicle number. MySQL rejects a scalar subquery that returns
                // several rows, and the catch then returns an empty list.
                MySqlCommand com = new MySqlCommand("SELECT *,(Select Driver_Name from vehicle_requisition_details b where a.Vehicle_No=b.Vehicle_Number and b.Status='1') as 'Driver_Name'," +
                    "(Select Driver_Number from vehicle_requisition_details b where a.Vehicle_No=b.Vehicle_Number and b.Status='1') as 'Driver_Number'" +
                    " FROM vehicle_booking.vehicle_details a", conn);
                MySqlDataAdapter da = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();

                da.Fill(ds, "driver_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    VehicleModel obj = new VehicleModel();
                    obj.Sno = i + 1;
                    obj.Vehicle_Type = dt.Rows[i]["Vehicle_Type"].ToString();
                    // This action fills Vehicle_No, while the other vehicle actions put the number
                    // into Vehicle_Number, so clients read a different property here.
                    obj.Vehicle_No = dt.Rows[i]["Vehicle_No"].ToString();
                    obj.ApprovedStatus = dt.Rows[i]["Status"].ToString();
                    // A vehicle with no Status '1' requisition gets NULL from the subqueries, and
                    // DBNull.ToString turns that into "" for both driver fields.
                    obj.Driver_Name = dt.Rows[i]["Driver_Name"].ToString();
                    obj.Driver_Number = dt.Rows[i]["Driver_Number"].ToString();
                    lstuid.Add(obj);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return lstuid;
        }
    }
}
