/*
 * Exposes HTTP POST endpoints that move patient refund records through a staged approval held in
 * MySQL tables. A request is created by one of the two save methods, which insert a
 * patient_details row through AddPatientDetailsParameters and then mark the matching
 * ip_finalised_bill_details row. Later endpoints stamp approver names, server timestamps and the
 * Status values '1' to '5' on patient_details rows, keyed by EncounterNo. The read endpoints load
 * rows through a data adapter and copy each column into a RefundModel, rewriting dates as
 * day/month/year text. Login, name lookup and password change work on a user table in a separate
 * database, limited to users whose Refund column is '1' to '5'. Every bound value passes through
 * DbText, so nulls reach the database as empty strings.
 */
#region using directives

using OnlineModel;
using MySql.Data.MySqlClient;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Web;
using System.Web.Http;
#endregion

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Refund Controller
    /// </summary>
    public class RefundController : ApiController
    {
        /// <summary>
        /// Save_Pateint_Details
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Save_Pateint_Details")]
        [ActionName("CurrentMonth")]
        public RefundModel Save_Pateint_Details(RefundModel q)
        {
            // Inserts a new refund request with Status '0', then sets Status '1' on the matching
            // ip_finalised_bill_details row. That update removes the bill from
            // Get_Discharged_Patient_Details, which only takes Status=0. The two statements run as
            // separate commands with no transaction. If the update throws after the insert
            // succeeded, the new row stays, ReturnStatus is already 1, and the exception is caught
            // so q is returned as it stands.
            try
            {
                // CommonClass.getconnection builds the connection from the given text. Both
                // commands below reuse this one object, opening and closing it around each
                // statement.
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));

                // Null document paths become empty strings before binding. DbText would do the
                // same, so these four lines only make the returned model carry empty strings
                // instead of nulls.
                if (q.Document1_Path == null) q.Document1_Path = "";
                if (q.Document2_Path == null) q.Document2_Path = "";
                if (q.Document3_Path == null) q.Document3_Path = "";
                if (q.Document4_Path == null) q.Document4_Path = "";

                // Entered_Time comes from the database server clock through current_timestamp(),
                // not from the request, and Status is fixed at '0' in the SQL text. Each @name
                // here must stay in step with a parameter added by AddPatientDetailsParameters.
                MySqlCommand cmd = new MySqlCommand("insert into patient_details (UHID,EncounterNo,PatientName,Insurance_TPA,Individual_Corporate,Total_Bill_Amount,Approved_Amount,Discount,Advance,Deductions,Nme_Others,Other_Deductions,Refund,Net_Amount,Entered_By,Entered_Time,Status,Document1_Path,Document2_Path,Document3_Path,Document4_Path,Account_Holder_Name,Account_Number,Bank_Name,Branch_Name,IFSC_Code,DOD,Payor_Name,BILLDATE) values (@UHID,@EncounterNo,@PatientName,@Insurance_TPA,@Individual_Corporate,@Total_Bill_Amount,@Approved_Amount,@Discount,@Advance,@Deductions,@Nme_Others,@Other_Deductions,@Refund,@Net_Amount,@Entered_By,(Select current_timestamp()),'0',@Document1_Path,@Document2_Path,@Document3_Path,@Document4_Path,@Account_Holder_Name,@Account_Number,@Bank_Name,@Branch_Name,@IFSC_Code,@DOD,@Payor_Name,@BILLDATE)", mycon);
                AddPatientDetailsParameters(cmd, q);
                cmd.CommandType = CommandType.Text;
                // ExecuteNonQuery puts the affected row count in i, which is not checked.
                // ReturnStatus becomes 1 whenever the call returns without throwing.
                mycon.Open();
                Int32 i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();

                // ip_finalised_bill_details names its key column with a space, so ENCOUNTER NO
                // must stay in backquotes.
                cmd = new MySqlCommand("Update ip_finalised_bill_details Set Status='1' where `ENCOUNTER NO`=@EncounterNo", mycon);
                cmd.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
                cmd.CommandType = CommandType.Text;
                mycon.Open();
                i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();
            }
            catch (Exception ex)
            {
            }

            // If the insert threw, ReturnStatus keeps whatever value it had when the request
            // arrived, because this method sets it only after a statement completes.
            return q;
        }


        /// <summary>
        /// Save_Details_for_Cash_Patients
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Save_Details_for_Cash_Patients")]
        [ActionName("CurrentMonth")]
        public RefundModel Save_Details_for_Cash_Patients(RefundModel q)
        {
            // Follows the same two-step flow as Save_Pateint_Details with different values: the
            // new patient_details row gets Status '5', and the ip_finalised_bill_details row gets
            // Status '2'. Status '5' is also the value Update_Print_Status writes. A row saved
            // here therefore starts at the status a printed row reaches, without passing through
            // the approval endpoints.
            try
            {
                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));

                if (q.Document1_Path == null) q.Document1_Path = "";
                if (q.Document2_Path == null) q.Document2_Path = "";
                if (q.Document3_Path == null) q.Document3_Path = "";
                if (q.Document4_Path == null) q.Document4_Path = "";

                // Differs from the insert in Save_Pateint_Details only in the literal status '5'
                // in the values list.
                MySqlCommand cmd = new MySqlCommand("insert into patient_details (UHID,EncounterNo,PatientName,Insurance_TPA,Individual_Corporate,Total_Bill_Amount,Approved_Amount,Discount,Advance,Deductions,Nme_Others,Other_Deductions,Refund,Net_Amount,Entered_By,Entered_Time,Status,Document1_Path,Document2_Path,Document3_Path,Document4_Path,Account_Holder_Name,Account_Number,Bank_Name,Branch_Name,IFSC_Code,DOD,Payor_Name,BILLDATE) values (@UHID,@EncounterNo,@PatientName,@Insurance_TPA,@Individual_Corporate,@Total_Bill_Amount,@Approved_Amount,@Discount,@Advance,@Deductions,@Nme_Others,@Other_Deductions,@Refund,@Net_Amount,@Entered_By,(Select current_timestamp()),'5',@Document1_Path,@Document2_Path,@Document3_Path,@Document4_Path,@Account_Holder_Name,@Account_Number,@Bank_Name,@Branch_Name,@IFSC_Code,@DOD,@Payor_Name,@BILLDATE)", mycon);
                AddPatientDetailsParameters(cmd, q);
                cmd.CommandType = CommandType.Text;
                mycon.Open();
                Int32 i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();

                // Status '2' is the same value Update_Finance_Head_Status writes to this table.
                // Either way, the encounter drops out of the Status=0 list in
                // Get_Discharged_Patient_Details.
                cmd = new MySqlCommand("Update ip_finalised_bill_details Set Status='2' where `ENCOUNTER NO`=@EncounterNo", mycon);
                cmd.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
                cmd.CommandType = CommandType.Text;
                mycon.Open();
                i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                mycon.Close();
            }
            catch (Exception ex)
            {
            }
            // Returns the request model itself, with ReturnStatus set only by the statements that
            // completed.
            return q;
        }


        /// <summary>
        /// Get_Patient_Details
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Get_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<RefundModel> Get_Patient_Details(RefundModel q)
        {
            // The list starts empty and is returned as it stands if anything throws. Rows mapped
            // before a failure stay in it.
            List<RefundModel> Details = new List<RefundModel>();
            // The connection is created outside the try block, but it is opened inside it, so a
            // failure to connect is caught and yields the empty list.
            MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));
            try
            {
                myconqa.Open();
                MySqlCommand cmd;
                DataTable dt = new DataTable();

                // Reads every patient_details row with no filter and no ORDER BY, so the order of
                // the result is whatever the server returns.
                cmd = new MySqlCommand("SELECT * FROM refund.patient_details", myconqa);

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet Tds = new DataSet();
                da.Fill(Tds, "patient_details");
                dt = Tds.Tables[0];
                // Walks rows 0 to Count - 1. An empty table skips the loop and produces an empty
                // list.
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    RefundModel Data = new RefundModel();
                    // SNo is the 1-based position in this result, not a stored value. For example,
                    // the third row read gets SNo 3, and the numbers shift whenever the row set
                    // changes.
                    Data.SNo = i + 1;
                    Data.ID = dt.Rows[i]["id"].ToString();
                    Data.UHID = dt.Rows[i]["UHID"].ToString();
                    Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Data.Insurance_TPA = dt.Rows[i]["Insurance_TPA"].ToString();
                    Data.Individual_Corporate = dt.Rows[i]["Individual_Corporate"].ToString();
                    Data.Total_Bill_Amount = dt.Rows[i]["Total_Bill_Amount"].ToString();
                    Data.Approved_Amount = dt.Rows[i]["Approved_Amount"].ToString();
                    Data.Discount = dt.Rows[i]["Discount"].ToString();
                    Data.Advance = dt.Rows[i]["Advance"].ToString();
                    Data.Deductions = dt.Rows[i]["Deductions"].ToString();
                    Data.Nme_Others = dt.Rows[i]["Nme_Others"].ToString();
                    Data.Other_Deductions = dt.Rows[i]["Other_Deductions"].ToString();
                    Data.Refund = dt.Rows[i]["Refund"].ToString();
                    Data.Net_Amount = dt.Rows[i]["Net_Amount"].ToString();
                    Data.Status = dt.Rows[i]["Status"].ToString();

                    Data.Account_Holder_Name = dt.Rows[i]["Account_Holder_Name"].ToString();
                    Data.Account_Number = dt.Rows[i]["Account_Number"].ToString();
                    Data.Bank_Name = dt.Rows[i]["Bank_Name"].ToString();
                    Data.Branch_Name = dt.Rows[i]["Branch_Name"].ToString();
                    Data.IFSC_Code = dt.Rows[i]["IFSC_Code"].ToString();

                    Data.Entered_By = dt.Rows[i]["Entered_By"].ToString();
                    // Entered_Time has no empty check, unlike the approval times below. A NULL
                    // column reads as an empty string, DateTime.Parse throws, and the list stops
                    // at the rows already added. Parsing uses the current culture, and the output
                    // is day/month/year with 24-hour time.
                    DateTime Entered_Time = DateTime.Parse(dt.Rows[i]["Entered_Time"].ToString());
                    Data.Entered_Time = Entered_Time.ToString("dd/MM/yyyy HH:mm");

                    Data.Status = dt.Rows[i]["Status"].ToString();
                    Data.Document1_Path = dt.Rows[i]["Document1_Path"].ToString();
                    Data.Document2_Path = dt.Rows[i]["Document2_Path"].ToString();
                    Data.Document3_Path = dt.Rows[i]["Document3_Path"].ToString();
                    Data.Document4_Path = dt.Rows[i]["Document4_Path"].ToString();
                    Data.Document5_Path = dt.Rows[i]["Document5_Path"].ToString();

                    Data.Billing_Team_Approved_By = dt.Rows[i]["Billing_Team_Approved_By"].ToString();
                    // An approval time stays NULL until the matching Update_..._Status endpoint
                    // stamps it. ToString on a database NULL gives an empty string, which selects
                    // the else branch, so the field stays empty instead of reaching
                    // DateTime.Parse.
                    if (dt.Rows[i]["Billing_Team_Approved_Time"].ToString() != "")
                    {
                        DateTime Billing_Team_Approved_Time = DateTime.Parse(dt.Rows[i]["Billing_Team_Approved_Time"].ToString());
                        Data.Billing_Team_Approved_Time = Billing_Team_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.Billing_Team_Approved_Time = "";

                    Data.Accounts_Team_Approved_By = dt.Rows[i]["Accounts_Team_Approved_By"].ToString();
                    if (dt.Rows[i]["Accounts_Team_Approved_Time"].ToString() != "")
                    {
                        DateTime Accounts_Team_Approved_Time = DateTime.Parse(dt.Rows[i]["Accounts_Team_Approved_Time"].ToString());
                        Data.Accounts_Team_Approved_Time = Accounts_Team_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.Accounts_Team_Approved_Time = "";

                    Data.VP_Finance_Approved_By = dt.Rows[i]["VP_Finance_Approved_By"].ToString();
                    if (dt.Rows[i]["VP_Finance_Approved_Time"].ToString() != "")
                    {
                        DateTime VP_Finance_Approved_Time = DateTime.Parse(dt.Rows[i]["VP_Finance_Approved_Time"].ToString());
                        Data.VP_Finance_Approved_Time = VP_Finance_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.VP_Finance_Approved_Time = "";

                    Data.Account_Holder_Name = dt.Rows[i]["Account_Holder_Name"].ToString();

                    Data.Individual_Corporate = dt.Rows[i]["Individual_Corporate"].ToString();

                    // DOD is formatted as a date only, without the hour and minute used for the
                    // other timestamps.
                    if (dt.Rows[i]["DOD"].ToString() != "") {
                        DateTime Discharge_Date = DateTime.Parse(dt.Rows[i]["DOD"].ToString());
                        Data.Discharge_Date = Discharge_Date.ToString("dd/MM/yyyy");
                    }

                    else Data.Discharge_Date = "";
                    // PAYOR_NAME here and Payor_Name in the save insert name the same column.
                    // MySQL column names are not case sensitive, and DataRow lookup by name also
                    // falls back to a case-insensitive match.
                    Data.Payor_Name = dt.Rows[i]["PAYOR_NAME"].ToString();

                    // In this controller, only Update_Corporate_Office_Status writes UTR_No and
                    // UTR_Entered_Time. Both stay empty until that endpoint has run for the
                    // encounter.
                    Data.UTR = dt.Rows[i]["UTR_No"].ToString();
                    if (dt.Rows[i]["UTR_Entered_Time"].ToString() != "")
                    {
                        DateTime UTR_Entered_Date = DateTime.Parse(dt.Rows[i]["UTR_Entered_Time"].ToString());
                        Data.UTR_Entered_Date = UTR_Entered_Date.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.UTR_Entered_Date = "";

                    Details.Add(Data);
                }
                // The adapter has already buffered every row, so nothing is read from the server
                // inside the loop, and the connection is closed once mapping ends.
                myconqa.Close();
            }
            catch (Exception ex)
            {
            }
            return Details;
        }

        /// <summary>
        /// LoginCheck_Refund
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/LoginCheck_Refund")]
        [ActionName("CurrentMonth")]
        public RefundModel LoginCheck_Refund(RefundModel job)
        {
            // Checks a user name and password against userdetails_complaint in a separate
            // database. On success, it copies the user's name, department and Refund level into
            // the model. The count query and its open and close sit above the try block, so an
            // exception there leaves this method instead of being caught.
            MySqlDataReader dr;
            MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand getdata = new MySqlCommand();
            // Matches only unblocked users whose Refund column holds '1' to '5'. Both the user
            // name and the password are bound as parameters and compared as stored text.
            getdata = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Refund='1' or Refund='2' or Refund='3' or Refund='4' or Refund='5')", myconqa);
            getdata.Parameters.AddWithValue("@UserName", DbText(job.UserName));
            getdata.Parameters.AddWithValue("@Password", DbText(job.Password));
            getdata.CommandType = CommandType.Text;
            myconqa.Open();
            // ExecuteScalar returns the COUNT(*) value. The null guard turns a missing result into
            // 0, so the conversion below still yields a count.
            Object obid = getdata.ExecuteScalar();
            if (obid == null) obid = 0;
            myconqa.Close();
            try
            {
                // Only a count of exactly 1 is success. A count of 0, or of 2 or more from
                // duplicate rows, gives Invalid Login. For example, two unblocked rows with the
                // same user name and password give Count 2 and take the else branch.
                int Count = System.Convert.ToInt32(obid.ToString());
                if (Count == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile query repeats the Refund filter but not the password or Blocked
                    // tests, because the count check just made already passed.
                    getdata = new MySqlCommand("Select * from userdetails_complaint where username=@UserName and (Refund='1' or Refund='2' or Refund='3' or Refund='3' or Refund='4' or Refund='5') ", myconqa);
                    getdata.Parameters.AddWithValue("@UserName", DbText(job.UserName));
                    myconqa.Open();
                    dr = getdata.ExecuteReader();
                    // If several rows share the user name, each Read overwrites the three fields,
                    // so the last row read wins.
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["Department"].ToString();
                        // AdminPriority carries the raw Refund column text, one of '1' to '5'
                        // given the filter.
                        job.AdminPriority = dr["Refund"].ToString();
                    }
                    myconqa.Close();
                }
                else
                {
                    // On failure, EmpName, Department and AdminPriority keep the values the caller
                    // sent.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex)
            {
            }
            // On success, ReturnStatus is 1 with an empty message; otherwise it is 0 with Invalid
            // Login. An exception inside the try leaves whichever of these was already set.
            return job;
        }

        /// <summary>
        /// Get_User_Name_Refund
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Get_User_Name_Refund")]
        [ActionName("CurrentMonth")]
        public RefundModel Get_User_Name_Refund(RefundModel job)
        {
            MySqlDataReader dr;
            // Looks up a display name by employee number. The value sent in UserName is matched
            // against the empno column, not the username column that LoginCheck_Refund uses.
            MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it;"));
            try
            {
                myconqa.Open();
                MySqlCommand getdata = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and (Refund='1' or Refund='2' or Refund='3' or Refund='4' or Refund='5') ", myconqa);
                getdata.Parameters.AddWithValue("@UserName", DbText(job.UserName));
                dr = getdata.ExecuteReader();
                // EmpName is overwritten for each matching row, so the last row wins. With no
                // match, it keeps the value the caller sent.
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                myconqa.Close();
            }
            catch (Exception ex)
            {
            }
            // No ReturnStatus or message is set here; only EmpName can change.
            return job;
        }

        /// <summary>
        /// ChangePasswordDetails
        /// </summary>
        /// <param name="lic"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public RefundModel ChangePasswordDetails(RefundModel lic)
        {
            try
            {
                MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

                // Updates the stored password on every row that has this user name and a Refund
                // level from '1' to '5'.
                MySqlCommand getdata = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName and (Refund='1' or Refund='2' or Refund='3' or Refund='4' or Refund='5')", myconqa);
                getdata.Parameters.AddWithValue("@NewPassword", DbText(lic.NewPassword));
                getdata.Parameters.AddWithValue("@UserName", DbText(lic.UserName));
                getdata.CommandType = CommandType.Text;
                myconqa.Open();

                Int32 i = getdata.ExecuteNonQuery();
                // The success status and message are set whenever the update runs without
                // throwing, including when no row matched and i is 0.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                myconqa.Close();
            }
            catch (Exception ex)
            { }
            // If the update throws, lic comes back without the success status or message.
            return lic;
        }


        /// <summary>
        /// Get_Particular_Patient_Details
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Get_Particular_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<RefundModel> Get_Particular_Patient_Details(RefundModel q)
        {
            // Returns the patient_details rows for one encounter. Each row is enriched with a
            // mobile number read from a second database.
            List<RefundModel> Details = new List<RefundModel>();

            MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));

            // This second connection points at the his database and is used only for the mobile
            // number lookup. Convert Zero Datetime=True makes the connector return all-zero dates
            // as DateTime.MinValue instead of throwing.
            MySqlConnection myconqadbaseprod = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<DB_PASSWORD>;Convert Zero Datetime=True"));
            try
            {
                myconqa.Open();
                MySqlCommand cmd;
                DataTable dt = new DataTable();

                // Filters only on EncounterNo, so several rows come back if the same encounter was
                // saved more than once.
                cmd = new MySqlCommand("SELECT * FROM refund.patient_details where EncounterNo=@EncounterNo ", myconqa);
                cmd.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet Tds = new DataSet();
                da.Fill(Tds, "patient_details");
                dt = Tds.Tables[0];
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    RefundModel Data = new RefundModel();
                    Data.SNo = i + 1;
                    Data.ID = dt.Rows[i]["id"].ToString();
                    Data.UHID = dt.Rows[i]["UHID"].ToString();
                    Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    Data.Insurance_TPA = dt.Rows[i]["Insurance_TPA"].ToString();
                    Data.Individual_Corporate = dt.Rows[i]["Individual_Corporate"].ToString();
                    Data.Total_Bill_Amount = dt.Rows[i]["Total_Bill_Amount"].ToString();
                    Data.Approved_Amount = dt.Rows[i]["Approved_Amount"].ToString();
                    Data.Discount = dt.Rows[i]["Discount"].ToString();
                    Data.Advance = dt.Rows[i]["Advance"].ToString();
                    Data.Deductions = dt.Rows[i]["Deductions"].ToString();
                    Data.Nme_Others = dt.Rows[i]["Nme_Others"].ToString();
                    Data.Other_Deductions = dt.Rows[i]["Other_Deductions"].ToString();
                    Data.Refund = dt.Rows[i]["Refund"].ToString();
                    Data.Net_Amount = dt.Rows[i]["Net_Amount"].ToString();
                    Data.Entered_By = dt.Rows[i]["Entered_By"].ToString();
                    // Same parse as in Get_Patient_Details: a NULL Entered_Time throws here and
                    // ends the list early.
                    DateTime Entered_Time = DateTime.Parse(dt.Rows[i]["Entered_Time"].ToString());
                    Data.Entered_Time = Entered_Time.ToString("dd/MM/yyyy HH:mm");
                    Data.Status = dt.Rows[i]["Status"].ToString();
                    Data.Document1_Path = dt.Rows[i]["Document1_Path"].ToString();
                    Data.Document2_Path = dt.Rows[i]["Document2_Path"].ToString();
                    Data.Document3_Path = dt.Rows[i]["Document3_Path"].ToString();
                    Data.Document4_Path = dt.Rows[i]["Document4_Path"].ToString();
                    Data.Document5_Path = dt.Rows[i]["Document5_Path"].ToString();

                    Data.Account_Holder_Name = dt.Rows[i]["Account_Holder_Name"].ToString();
                    Data.Account_Number = dt.Rows[i]["Account_Number"].ToString();
                    Data.Bank_Name = dt.Rows[i]["Bank_Name"].ToString();
                    Data.Branch_Name = dt.Rows[i]["Branch_Name"].ToString();
                    Data.IFSC_Code = dt.Rows[i]["IFSC_Code"].ToString();

                    Data.Billing_Team_Approved_By = dt.Rows[i]["Billing_Team_Approved_By"].ToString();
                    if (dt.Rows[i]["Billing_Team_Approved_Time"].ToString() != "")
                    {
                        DateTime Billing_Team_Approved_Time = DateTime.Parse(dt.Rows[i]["Billing_Team_Approved_Time"].ToString());
                        Data.Billing_Team_Approved_Time = Billing_Team_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.Billing_Team_Approved_Time = "";

                    Data.Accounts_Team_Approved_By = dt.Rows[i]["Accounts_Team_Approved_By"].ToString();
                    if (dt.Rows[i]["Accounts_Team_Approved_Time"].ToString() != "")
                    {
                        DateTime Accounts_Team_Approved_Time = DateTime.Parse(dt.Rows[i]["Accounts_Team_Approved_Time"].ToString());
                        Data.Accounts_Team_Approved_Time = Accounts_Team_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.Accounts_Team_Approved_Time = "";

                    Data.VP_Finance_Approved_By = dt.Rows[i]["VP_Finance_Approved_By"].ToString();
                    if (dt.Rows[i]["VP_Finance_Approved_Time"].ToString() != "")
                    {
                        DateTime VP_Finance_Approved_Time = DateTime.Parse(dt.Rows[i]["VP_Finance_Approved_Time"].ToString());
                        Data.VP_Finance_Approved_Time = VP_Finance_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.VP_Finance_Approved_Time = "";

                    // The lookup runs once per patient_details row, opening and closing the second
                    // connection each time. Every row shares q.EncounterNo, so every row gets the
                    // same number.
                    cmd = new MySqlCommand("SELECT `Mobile number` FROM `patient visit` WHERE `Visit ID`=@EncounterNo ", myconqadbaseprod);
                    cmd.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
                    myconqadbaseprod.Open();
                    MySqlDataReader dr = cmd.ExecuteReader();
                    // If the visit has several rows, the last mobile number read is kept. With
                    // none, MobileNo is not assigned for this row.
                    while (dr.Read())
                    {                    
                        Data.MobileNo = dr["Mobile number"].ToString();
                    }
                    myconqadbaseprod.Close();

                    // A failure in the mobile lookup throws before this Add. The current row is
                    // then dropped, and the list holds only earlier rows.
                    Details.Add(Data);
                }
                myconqa.Close();
            }
            catch (Exception ex)
            {
            }
            return Details;
        }


        /// <summary>
        /// Update_Billing_Team_Status
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Update_Billing_Team_Status")]
        [ActionName("CurrentMonth")]
        public RefundModel Update_Billing_Team_Status(RefundModel q)
        {
            try
            {
                // Records the billing team approval. It sets Status '1' with the approver name and
                // server time on every patient_details row for the encounter, then sends a
                // notification mail.
                MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));

                MySqlCommand getdata = new MySqlCommand("Update patient_details Set Status='1', Billing_Team_Approved_By=@Billing_Team_Approved_By,Billing_Team_Approved_Time=(Select current_timestamp()) where EncounterNo=@EncounterNo ", myconqa);
                getdata.Parameters.AddWithValue("@Billing_Team_Approved_By", DbText(q.Billing_Team_Approved_By));
                getdata.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
                getdata.CommandType = CommandType.Text;
                myconqa.Open();

                Int32 i = getdata.ExecuteNonQuery();
                // ReturnStatus is set before the mail is built. A mail failure still returns 1,
                // and the database change stays.
                q.ReturnStatus = 1;
                myconqa.Close();

                // Recipient and sender are fixed in code, so each approval mail goes to the same
                // mailbox whatever the encounter.
                string ToEmail = "intranet.developer@hospital.example";
                string From = "donotreply@hospital.example";
                MailMessage objMail = new MailMessage(From, ToEmail);
                // The body is HTML built from the UHID sent in the request, not from the stored
                // row. A null UHID concatenates as an empty string.
                string msg = "Dear Team, <br/><br/>Billing Team is approved for UHID " + q.UHID + ". Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>IT Department.<br/><br/>";
                objMail.Subject = "Refund Process Approval - Intimation";
                objMail.Body = msg;
                objMail.IsBodyHtml = true;
                // CommonClass.getsmtpclient supplies the client for the given host and port 587,
                // and SSL is enabled on it here.
                SmtpClient clnt = CommonClass.getsmtpclient("smtp.office365.com", 587);
                NetworkCredential cre = new NetworkCredential("donotreply@hospital.example", "<SMTP_PASSWORD>");
                clnt.EnableSsl = true;
                clnt.UseDefaultCredentials = false;
                // Credentials must be assigned after UseDefaultCredentials is set to false,
                // because that setter clears any credentials already assigned.
                clnt.Credentials = cre;
                // Send blocks until the server accepts the message. Any SMTP error is caught below
                // and does not undo the status update.
                clnt.Send(objMail);
            }
            catch (Exception ex)
            { }
            return q;
        }


        /// <summary>
        /// Update_Finance_Team_Status
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Update_Finance_Team_Status")]
        [ActionName("CurrentMonth")]
        public RefundModel Update_Finance_Team_Status(RefundModel q)
        {
            try
            {
                MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));

                // Same pattern as the billing step, using Status '2' and the Accounts_Team
                // columns, followed by its own mail.
                MySqlCommand getdata = new MySqlCommand("Update patient_details Set Status='2', Accounts_Team_Approved_By=@Accounts_Team_Approved_By,Accounts_Team_Approved_Time=(Select current_timestamp()) where EncounterNo=@EncounterNo ", myconqa);
                getdata.Parameters.AddWithValue("@Accounts_Team_Approved_By", DbText(q.Accounts_Team_Approved_By));
                getdata.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
                getdata.CommandType = CommandType.Text;
                myconqa.Open();

                Int32 i = getdata.ExecuteNonQuery();
                // As with billing, the status is reported as 1 before the mail is attempted.
                q.ReturnStatus = 1;
                myconqa.Close();

                string ToEmail = "intranet.developer@hospital.example";
                string From = "donotreply@hospital.example";
                MailMessage objMail = new MailMessage(From, ToEmail);
                string msg = "Dear Sir, <br/><br/>Finance Team is approved for UHID " + q.UHID + ". Kindly check the portal for more information.<br/><br/>Regards,<br/><br/>IT Department.<br/><br/>";
                objMail.Subject = "Refund Process Approval - Intimation";
                objMail.Body = msg;
                objMail.IsBodyHtml = true;
                SmtpClient clnt = CommonClass.getsmtpclient("smtp.office365.com", 587);
                NetworkCredential cre = new NetworkCredential("donotreply@hospital.example", "<SMTP_PASSWORD>");
                clnt.EnableSsl = true;
                clnt.UseDefaultCredentials = false;
                clnt.Credentials = cre;
                clnt.Send(objMail);
            }
            catch (Exception ex)
            { }
            return q;
        }


        /// <summary>
        /// Update_Finance_Head_Status
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Update_Finance_Head_Status")]
        [ActionName("CurrentMonth")]
        public RefundModel Update_Finance_Head_Status(RefundModel q)
        {
            try
            {
                MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));

                // Sets Status '3' and the VP_Finance columns. Unlike the billing and finance
                // steps, this step sends no mail.
                MySqlCommand getdata = new MySqlCommand("Update patient_details Set Status='3', VP_Finance_Approved_By=@VP_Finance_Approved_By,VP_Finance_Approved_Time=(Select current_timestamp()) where EncounterNo=@EncounterNo ", myconqa);
                getdata.Parameters.AddWithValue("@VP_Finance_Approved_By", DbText(q.VP_Finance_Approved_By));
                getdata.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
                getdata.CommandType = CommandType.Text;
                myconqa.Open();

                Int32 i = getdata.ExecuteNonQuery();
                q.ReturnStatus = 1;
                myconqa.Close();


                // Also sets Status '2' on the ip_finalised_bill_details row, using the same refund
                // connection. This is the value Save_Details_for_Cash_Patients writes, whereas
                // Save_Pateint_Details had written '1'.
                getdata = new MySqlCommand("Update ip_finalised_bill_details Set Status='2' where `ENCOUNTER NO`=@EncounterNo", myconqa);
                getdata.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
                getdata.CommandType = CommandType.Text;
                myconqa.Open();
                i = getdata.ExecuteNonQuery();
                q.ReturnStatus = 1;
                myconqa.Close();
            }
            catch (Exception ex)
            {
            }

            // Both updates run without a transaction, so a failure in the second leaves
            // patient_details at Status '3'.
            return q;
        }



        /// <summary>
        /// Update_Corporate_Office_Status
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Update_Corporate_Office_Status")]
        [ActionName("CurrentMonth")]
        public RefundModel Update_Corporate_Office_Status(RefundModel q)
        {
            try
            {
                MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));

                // Sets Status '4' and stores the UTR text, who entered it and the server time.
                // Get_Patient_Details and Get_Patient_Details_for_Print read these fields back.
                MySqlCommand getdata = new MySqlCommand("Update patient_details Set Status='4',UTR_No=@UTR, UTR_Entered_By=@UTR_Entered_By,UTR_Entered_Time=(Select current_timestamp()) where EncounterNo=@EncounterNo ", myconqa);
                getdata.Parameters.AddWithValue("@UTR", DbText(q.UTR));
                getdata.Parameters.AddWithValue("@UTR_Entered_By", DbText(q.UTR_Entered_By));
                getdata.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
                getdata.CommandType = CommandType.Text;
                myconqa.Open();

                Int32 i = getdata.ExecuteNonQuery();
                // ReturnStatus is 1 whenever the update runs without throwing, even if no row had
                // that EncounterNo.
                q.ReturnStatus = 1;
                myconqa.Close();
            }
            catch (Exception ex)
            { }
            return q;
        }


        /// <summary>
        /// Update_Print_Status
        /// </summary>
        /// <param name="Ques"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Update_Print_Status")]
        [ActionName("CurrentMonth")]
        public RefundModel Update_Print_Status(List<RefundModel> Ques)
        {
            // Marks each listed encounter as printed: one UPDATE per item sets Status '5' with
            // Print_Taken_By and the server time. john is a fresh model that only reports
            // ReturnStatus.
            RefundModel john = new RefundModel();
            MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));

            try
            {
                MySqlCommand cmd;
                // Updates run one by one without a transaction. If an item throws, earlier items
                // stay updated, later ones are skipped, and ReturnStatus is 1 if any earlier item
                // succeeded. An empty list runs nothing and leaves ReturnStatus unset, and a null
                // list throws in foreach and is caught.
                foreach (RefundModel job in Ques)
                {
                    cmd = new MySqlCommand("Update patient_details Set Status='5', Print_Taken_By=@Print_Taken_By,Print_Taken_Time=(Select current_timestamp()) where EncounterNo=@EncounterNo ", myconqa);
                    cmd.Parameters.AddWithValue("@Print_Taken_By", DbText(job.Print_Taken_By));
                    cmd.Parameters.AddWithValue("@EncounterNo", DbText(job.EncounterNo));
                    cmd.CommandType = CommandType.Text;
                    myconqa.Open();
                    Int32 i = cmd.ExecuteNonQuery();
                    john.ReturnStatus = 1;
                    myconqa.Close();
                }
            }
            catch (Exception ex)
            {
            }
            return john;
        }

        /// <summary>
        /// Get_Discharged_Patient_Details
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Get_Discharged_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<RefundModel> Get_Discharged_Patient_Details(RefundModel q)
        {
            // Lists ip_finalised_bill_details rows at Status 0 in which at least one of CASH,
            // CHEQUE or NEFT is negative, optionally narrowed by payor type.
            List<RefundModel> Details = new List<RefundModel>();
            MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));
            try
            {
                myconqa.Open();
                MySqlCommand cmd;
                DataTable dt = new DataTable();

                // Payor_Type chooses the query. ALL takes every payor type, while CASH and CREDIT
                // filter on PAYOR TYPE. Any other value, including null, matches no branch and
                // returns an empty list. All three branches map rows the same way.
                if (q.Payor_Type == "ALL")
                {
                    cmd = new MySqlCommand("SELECT * FROM ip_finalised_bill_details where ((CASH<0) or (CHEQUE<0) or (NEFT<0)) and Status=0", myconqa);

                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet Tds = new DataSet();
                    da.Fill(Tds, "patient_details");
                    dt = Tds.Tables[0];
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        RefundModel Data = new RefundModel();
                        Data.SNo = i + 1;
                        // ID takes the bill table's own SNo column, while the model's SNo is again
                        // the 1-based position in this result.
                        Data.ID = dt.Rows[i]["SNo"].ToString();
                        Data.UHID = dt.Rows[i]["UHID"].ToString();
                        Data.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                        Data.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                        Data.Payor_Type = dt.Rows[i]["PAYOR TYPE"].ToString();
                        // BILL DATE is parsed with no empty check, so a NULL bill date throws and
                        // ends the list. Bill_Date_New keeps the unformatted text alongside the
                        // day/month/year form.
                        DateTime Bill_Date = DateTime.Parse(dt.Rows[i]["BILL DATE"].ToString());
                        Data.Bill_Date = Bill_Date.ToString("dd/MM/yyyy");
                        Data.Bill_Date_New = dt.Rows[i]["BILL DATE"].ToString();
                        Data.Total_Bill_Amount = dt.Rows[i]["BILL NET AMOUNT"].ToString();
                        // Each amount is kept only when negative and is blanked otherwise. For
                        // example, CASH -500, NEFT 0 and CHEQUE 0 give CASH "-500" with NEFT and
                        // CHEQUE empty. Convert.ToInt32 needs whole-number text, so a value with a
                        // decimal part, or a NULL read as an empty string, throws.
                        if (Convert.ToInt32(dt.Rows[i]["CASH"].ToString()) < 0)
                        {
                            Data.CASH = dt.Rows[i]["CASH"].ToString();
                        }
                        else Data.CASH = "";
                        if (Convert.ToInt32(dt.Rows[i]["NEFT"].ToString()) < 0)
                        {
                            Data.NEFT = dt.Rows[i]["NEFT"].ToString();
                        }
                        else Data.NEFT = "";
                        if (Convert.ToInt32(dt.Rows[i]["CHEQUE"].ToString()) < 0)
                        {
                            Data.CHEQUE = dt.Rows[i]["CHEQUE"].ToString();
                        }
                        else Data.CHEQUE = "";
                        Data.Status = dt.Rows[i]["STATUS"].ToString();
                        // DATE OF DISCHARGE is passed through as stored text, unlike DOD in the
                        // other readers, which is reformatted.
                        Data.Discharge_Date = dt.Rows[i]["DATE OF DISCHARGE"].ToString();
                        Data.Payor_Name = dt.Rows[i]["PAYOR NAME"].ToString();

                        Details.Add(Data);
                    }
                    myconqa.Close();
                }
                else if (q.Payor_Type == "CASH")
                {
                    // Identical to the ALL branch apart from the PAYOR TYPE = 'CASH' condition.
                    cmd = new MySqlCommand("SELECT * FROM ip_finalised_bill_details where ((CASH<0) or (CHEQUE<0) or (NEFT<0)) and Status=0 AND `PAYOR TYPE`='CASH'", myconqa);

                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet Tds = new DataSet();
                    da.Fill(Tds, "patient_details");
                    dt = Tds.Tables[0];
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        RefundModel Data = new RefundModel();
                        Data.SNo = i + 1;
                        Data.ID = dt.Rows[i]["SNo"].ToString();
                        Data.UHID = dt.Rows[i]["UHID"].ToString();
                        Data.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                        Data.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                        Data.Payor_Type = dt.Rows[i]["PAYOR TYPE"].ToString();
                        DateTime Bill_Date = DateTime.Parse(dt.Rows[i]["BILL DATE"].ToString());
                        Data.Bill_Date = Bill_Date.ToString("dd/MM/yyyy");
                        Data.Bill_Date_New = dt.Rows[i]["BILL DATE"].ToString();
                        Data.Total_Bill_Amount = dt.Rows[i]["BILL NET AMOUNT"].ToString();
                        if (Convert.ToInt32(dt.Rows[i]["CASH"].ToString()) < 0)
                        {
                            Data.CASH = dt.Rows[i]["CASH"].ToString();
                        }
                        else Data.CASH = "";
                        if (Convert.ToInt32(dt.Rows[i]["NEFT"].ToString()) < 0)
                        {
                            Data.NEFT = dt.Rows[i]["NEFT"].ToString();
                        }
                        else Data.NEFT = "";
                        if (Convert.ToInt32(dt.Rows[i]["CHEQUE"].ToString()) < 0)
                        {
                            Data.CHEQUE = dt.Rows[i]["CHEQUE"].ToString();
                        }
                        else Data.CHEQUE = "";
                        Data.Status = dt.Rows[i]["STATUS"].ToString();
                        Data.Discharge_Date = dt.Rows[i]["DATE OF DISCHARGE"].ToString();
                        Data.Payor_Name = dt.Rows[i]["PAYOR NAME"].ToString();

                        Details.Add(Data);
                    }
                    myconqa.Close();
                }
                else if (q.Payor_Type == "CREDIT")
                {
                    // Identical again, restricted to PAYOR TYPE = 'CREDIT'.
                    cmd = new MySqlCommand("SELECT * FROM ip_finalised_bill_details where ((CASH<0) or (CHEQUE<0) or (NEFT<0)) and Status=0 AND `PAYOR TYPE`='CREDIT'", myconqa);

                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet Tds = new DataSet();
                    da.Fill(Tds, "patient_details");
                    dt = Tds.Tables[0];
                    for (int i = 0; i <= dt.Rows.Count - 1; i++)
                    {
                        RefundModel Data = new RefundModel();
                        Data.SNo = i + 1;
                        Data.ID = dt.Rows[i]["SNo"].ToString();
                        Data.UHID = dt.Rows[i]["UHID"].ToString();
                        Data.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                        Data.PatientName = dt.Rows[i]["PATIENT NAME"].ToString();
                        Data.Payor_Type = dt.Rows[i]["PAYOR TYPE"].ToString();
                        DateTime Bill_Date = DateTime.Parse(dt.Rows[i]["BILL DATE"].ToString());
                        Data.Bill_Date = Bill_Date.ToString("dd/MM/yyyy");
                        Data.Bill_Date_New = dt.Rows[i]["BILL DATE"].ToString();
                        Data.Total_Bill_Amount = dt.Rows[i]["BILL NET AMOUNT"].ToString();
                        if (Convert.ToInt32(dt.Rows[i]["CASH"].ToString()) < 0)
                        {
                            Data.CASH = dt.Rows[i]["CASH"].ToString();
                        }
                        else Data.CASH = "";
                        if (Convert.ToInt32(dt.Rows[i]["NEFT"].ToString()) < 0)
                        {
                            Data.NEFT = dt.Rows[i]["NEFT"].ToString();
                        }
                        else Data.NEFT = "";
                        if (Convert.ToInt32(dt.Rows[i]["CHEQUE"].ToString()) < 0)
                        {
                            Data.CHEQUE = dt.Rows[i]["CHEQUE"].ToString();
                        }
                        else Data.CHEQUE = "";
                        Data.Status = dt.Rows[i]["STATUS"].ToString();
                        Data.Discharge_Date = dt.Rows[i]["DATE OF DISCHARGE"].ToString();
                        Data.Payor_Name = dt.Rows[i]["PAYOR NAME"].ToString();

                        Details.Add(Data);
                    }
                    myconqa.Close();
                }
            }
            catch (Exception ex)
            { }
            // If a branch threw, the rows mapped before the failure are returned.
            return Details;
        }



        /// <summary>
        /// Get_Patient_Details_for_Print
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/Refund/Get_Patient_Details_for_Print")]
        [ActionName("CurrentMonth")]
        public List<RefundModel> Get_Patient_Details_for_Print(RefundModel q)
        {
            // Lists patient_details rows whose Status is '3', '4', '5' or '6'. In this controller,
            // Update_Finance_Head_Status, Update_Corporate_Office_Status, Update_Print_Status and
            // the cash save write the first three of these values.
            List<RefundModel> Details = new List<RefundModel>();
            MySqlConnection myconqa = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=refund"));
            try
            {
                myconqa.Open();
                MySqlCommand cmd;
                DataTable dt = new DataTable();

                // The IN list compares Status as text, matching how every method here writes it as
                // a quoted literal.
                cmd = new MySqlCommand("SELECT * FROM refund.patient_details where Status in ('3','4','5','6') ", myconqa);

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet Tds = new DataSet();
                da.Fill(Tds, "patient_details");
                dt = Tds.Tables[0];
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    RefundModel Data = new RefundModel();
                    Data.SNo = i + 1;
                    Data.ID = dt.Rows[i]["id"].ToString();
                    Data.UHID = dt.Rows[i]["UHID"].ToString();
                    Data.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    Data.PatientName = dt.Rows[i]["PatientName"].ToString();
                    // Insurance_TPA is filled from the PAYOR_NAME column here, not from the
                    // Insurance_TPA column that Get_Patient_Details reads.
                    Data.Insurance_TPA = dt.Rows[i]["PAYOR_NAME"].ToString();
                    Data.Individual_Corporate = dt.Rows[i]["Individual_Corporate"].ToString();
                    Data.Total_Bill_Amount = dt.Rows[i]["Total_Bill_Amount"].ToString();
                    Data.Approved_Amount = dt.Rows[i]["Approved_Amount"].ToString();
                    Data.Discount = dt.Rows[i]["Discount"].ToString();
                    Data.Advance = dt.Rows[i]["Advance"].ToString();
                    Data.Deductions = dt.Rows[i]["Deductions"].ToString();
                    Data.Nme_Others = dt.Rows[i]["Nme_Others"].ToString();
                    Data.Other_Deductions = dt.Rows[i]["Other_Deductions"].ToString();
                    Data.Refund = dt.Rows[i]["Refund"].ToString();
                    Data.Net_Amount = dt.Rows[i]["Net_Amount"].ToString();
                    Data.Status = dt.Rows[i]["Status"].ToString();

                    Data.Account_Holder_Name = dt.Rows[i]["Account_Holder_Name"].ToString();
                    Data.Account_Number = dt.Rows[i]["Account_Number"].ToString();
                    Data.Bank_Name = dt.Rows[i]["Bank_Name"].ToString();
                    Data.Branch_Name = dt.Rows[i]["Branch_Name"].ToString();
                    Data.IFSC_Code = dt.Rows[i]["IFSC_Code"].ToString();

                    Data.Entered_By = dt.Rows[i]["Entered_By"].ToString();
                    DateTime Entered_Time = DateTime.Parse(dt.Rows[i]["Entered_Time"].ToString());
                    Data.Entered_Time = Entered_Time.ToString("dd/MM/yyyy HH:mm");
                    Data.Status = dt.Rows[i]["Status"].ToString();
                    Data.Document1_Path = dt.Rows[i]["Document1_Path"].ToString();
                    Data.Document2_Path = dt.Rows[i]["Document2_Path"].ToString();
                    Data.Document3_Path = dt.Rows[i]["Document3_Path"].ToString();
                    // Document5_Path is not read in this list, unlike the other two
                    // patient_details readers.
                    Data.Document4_Path = dt.Rows[i]["Document4_Path"].ToString();

                    Data.Billing_Team_Approved_By = dt.Rows[i]["Billing_Team_Approved_By"].ToString();
                    if (dt.Rows[i]["Billing_Team_Approved_Time"].ToString() != "")
                    {
                        DateTime Billing_Team_Approved_Time = DateTime.Parse(dt.Rows[i]["Billing_Team_Approved_Time"].ToString());
                        Data.Billing_Team_Approved_Time = Billing_Team_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.Billing_Team_Approved_Time = "";

                    Data.Accounts_Team_Approved_By = dt.Rows[i]["Accounts_Team_Approved_By"].ToString();
                    if (dt.Rows[i]["Accounts_Team_Approved_Time"].ToString() != "")
                    {
                        DateTime Accounts_Team_Approved_Time = DateTime.Parse(dt.Rows[i]["Accounts_Team_Approved_Time"].ToString());
                        Data.Accounts_Team_Approved_Time = Accounts_Team_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.Accounts_Team_Approved_Time = "";

                    Data.VP_Finance_Approved_By = dt.Rows[i]["VP_Finance_Approved_By"].ToString();
                    if (dt.Rows[i]["VP_Finance_Approved_Time"].ToString() != "")
                    {
                        DateTime VP_Finance_Approved_Time = DateTime.Parse(dt.Rows[i]["VP_Finance_Approved_Time"].ToString());
                        Data.VP_Finance_Approved_Time = VP_Finance_Approved_Time.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.VP_Finance_Approved_Time = "";

                    Data.Account_Holder_Name = dt.Rows[i]["Account_Holder_Name"].ToString();

                    Data.Individual_Corporate = dt.Rows[i]["Individual_Corporate"].ToString();

                    // An empty DOD yields an empty Discharge_Date instead of a parse failure, as
                    // in Get_Patient_Details.
                    if (dt.Rows[i]["DOD"].ToString() != "")
                    {
                        DateTime Discharge_Date = DateTime.Parse(dt.Rows[i]["DOD"].ToString());
                        Data.Discharge_Date = Discharge_Date.ToString("dd/MM/yyyy");
                    }
                    else Data.Discharge_Date = "";
                    Data.Payor_Name = dt.Rows[i]["PAYOR_NAME"].ToString();

                    Data.UTR = dt.Rows[i]["UTR_No"].ToString();
                    if (dt.Rows[i]["UTR_Entered_Time"].ToString() != "")
                    {
                        DateTime UTR_Entered_Date = DateTime.Parse(dt.Rows[i]["UTR_Entered_Time"].ToString());
                        Data.UTR_Entered_Date = UTR_Entered_Date.ToString("dd/MM/yyyy HH:mm");
                    }
                    else Data.UTR_Entered_Date = "";

                    Details.Add(Data);
                }
                myconqa.Close();
            }
            catch (Exception ex)
            {
            }
            // Rows mapped before any failure are returned; a parse error ends the list at that
            // row.
            return Details;
        }

        /// <summary>
        /// Binds the values of a refund request to the insert command
        /// </summary>
        private static void AddPatientDetailsParameters(MySqlCommand cmd, RefundModel q)
        {
            // Binds 27 values by name. Each goes through DbText, so null fields are stored as
            // empty strings, and every value is bound as a string.
            cmd.Parameters.AddWithValue("@UHID", DbText(q.UHID));
            cmd.Parameters.AddWithValue("@EncounterNo", DbText(q.EncounterNo));
            cmd.Parameters.AddWithValue("@PatientName", DbText(q.PatientName));
            cmd.Parameters.AddWithValue("@Insurance_TPA", DbText(q.Insurance_TPA));
            cmd.Parameters.AddWithValue("@Individual_Corporate", DbText(q.Individual_Corporate));
            cmd.Parameters.AddWithValue("@Total_Bill_Amount", DbText(q.Total_Bill_Amount));
            cmd.Parameters.AddWithValue("@Approved_Amount", DbText(q.Approved_Amount));
            cmd.Parameters.AddWithValue("@Discount", DbText(q.Discount));
            cmd.Parameters.AddWithValue("@Advance", DbText(q.Advance));
            cmd.Parameters.AddWithValue("@Deductions", DbText(q.Deductions));
            cmd.Parameters.AddWithValue("@Nme_Others", DbText(q.Nme_Others));
            cmd.Parameters.AddWithValue("@Other_Deductions", DbText(q.Other_Deductions));
            cmd.Parameters.AddWithValue("@Refund", DbText(q.Refund));
            cmd.Parameters.AddWithValue("@Net_Amount", DbText(q.Net_Amount));
            cmd.Parameters.AddWithValue("@Entered_By", DbText(q.Entered_By));
            cmd.Parameters.AddWithValue("@Document1_Path", DbText(q.Document1_Path));
            cmd.Parameters.AddWithValue("@Document2_Path", DbText(q.Document2_Path));
            cmd.Parameters.AddWithValue("@Document3_Path", DbText(q.Document3_Path));
            cmd.Parameters.AddWithValue("@Document4_Path", DbText(q.Document4_Path));
            cmd.Parameters.AddWithValue("@Account_Holder_Name", DbText(q.Account_Holder_Name));
            cmd.Parameters.AddWithValue("@Account_Number", DbText(q.Account_Number));
            cmd.Parameters.AddWithValue("@Bank_Name", DbText(q.Bank_Name));
            cmd.Parameters.AddWithValue("@Branch_Name", DbText(q.Branch_Name));
            cmd.Parameters.AddWithValue("@IFSC_Code", DbText(q.IFSC_Code));
            // The model's Discharge_Date is bound to @DOD, the column that the readers later
            // reformat as day/month/year.
            cmd.Parameters.AddWithValue("@DOD", DbText(q.Discharge_Date));
            cmd.Parameters.AddWithValue("@Payor_Name", DbText(q.Payor_Name));
            // Bill_Date is passed as whatever text the client sent; nothing here parses or
            // reformats it.
            cmd.Parameters.AddWithValue("@BILLDATE", DbText(q.Bill_Date));
        }

        /// <summary>
        /// Text of a value as it is stored, empty for null
        /// </summary>
        private static string DbText(object value)
        {
            // ToString runs on the runtime type that arrives. For example, DbText(null) gives "",
            // a string comes back unchanged, and an int 42 becomes "42".
            return value == null ? "" : value.ToString();
        }
    }
}
