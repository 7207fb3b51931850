/*
 * Serves HTTP POST actions on a partial Web API controller that read and write MySQL tables: a
 * ward-filtered inpatient list, a follow-up disposition summary, checklist and patient lookups, a
 * drug brand list, a password change and a vendor invoice workflow. Every action builds its own
 * connection from the string returned by CommonClass.getconnection, runs one SQL statement (the
 * login check runs up to two), and maps DataTable rows or reader values onto model objects,
 * numbering list rows through SNo from 1. The vendor invoice flow has an order:
 * Insert_Vendor_Payment_Details registers a row, LoginCheck_Vendor_Payment admits users whose
 * Vendor_Payment level is 1 to 4, and Update_First_Level_Approval then
 * Update_Second_Level_Approval set Status to '1' and then '2', recording who acted and when. Most
 * actions catch every exception and return whatever the model or list held at that point; the ward
 * search rethrows instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns inpatients of the requested ward, limited to one fixed location name and sorted
        /// by room, so SNo follows room order. Unlike the sibling actions, a failure here reaches
        /// the caller as an exception, and no partial list is returned.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_List_Ward_Search")]
        [ActionName("CurrentMonth")]
        public List<DoctorsHandingOverModel> Get_Patient_List_Ward_Search(DoctorsHandingOverModel q)
        {
            List<DoctorsHandingOverModel> member = new List<DoctorsHandingOverModel>();
            // The connection is created before the try block so the finally block can close it on
            // both the success path and the failure path.
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=HIS;Password=<db-password>;"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();
                // Only the ward comes from the request and is bound as a parameter. The location
                // filter is a literal in the SQL text.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE  locname='valralin' and ward=@Ward ORDER BY room ", conn1);
                cmd1.Parameters.AddWithValue("@Ward", q.Ward);

                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                // The name passed to Fill only labels the DataTable inside the DataSet. The code
                // reads the result back through Tables[0], so the label has no effect on the
                // query.
                adp1.Fill(ds1, "list_for_wifi_service");
                dt = ds1.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DoctorsHandingOverModel wd = new DoctorsHandingOverModel();
                    wd.SNo = i + 1;
                    wd.UHID = dt.Rows[i]["uhid"].ToString();
                    wd.EncounterNo = dt.Rows[i]["VisitID"].ToString();
                    wd.Patient_Name = dt.Rows[i]["patientname"].ToString();
                    // Age and sex are joined into one display string. For example, age "45" and
                    // sex "M" give "45 / M", and a null sex column gives "45 / ".
                    wd.Age = dt.Rows[i]["age"].ToString() + " / " + dt.Rows[i]["sex"].ToString();

                    // DateTime.Parse uses the server's current culture. An empty or unparsable
                    // admission date throws FormatException, and the rethrow below makes that one
                    // row fail the whole request. A parsed value is shown as day/month/four-digit
                    // year.
                    DateTime dou = DateTime.Parse(dt.Rows[i]["doa"].ToString());
                    wd.DOA = dou.ToString("dd/MM/yyyy");
                    wd.Ward = dt.Rows[i]["ward"].ToString();
                    wd.Room = dt.Rows[i]["room"].ToString();
                    wd.DoctorName = dt.Rows[i]["doctor"].ToString();
                    wd.Department = dt.Rows[i]["deptname"].ToString();
                    member.Add(wd);
                }
                conn1.Close();
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace while still letting the finally
                // block run first.
                throw;
            }
            finally
            {
                // This second Close is what releases the connection when an exception skips the
                // Close inside the try. Closing a connection that is already closed is allowed in
                // ADO.NET, so the normal path calls it twice without error.
                conn1.Close();
            }
            return member;
        }

        /// <summary>
        /// Overwrites the stored password on every userdetails_complaint row whose username
        /// matches. On an exception the model comes back exactly as it was sent.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_Doctor_Handover")]
        [ActionName("CurrentMonth")]
        public RotaModel ChangePasswordDetails_for_Doctor_Handover(RotaModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", conn);
                cmd.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd.Parameters.AddWithValue("@UserName", lic.UserName);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                // The affected-row count in result is not read. The success status and message
                // below only show that the statement ran without throwing.
                int result = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return lic;
        }

        /// <summary>
        /// Counts follow-up rows for each pair of caller and disposition whose visit month falls in
        /// an inclusive range. The range is built from Year1/Month1 to Year2/Month2.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Summary_Report_MHC_Followup_Disposition_wise")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Summary_Report_MHC_Followup_Disposition_wise(QMSModel q)
        {
            List<QMSModel> member = new List<QMSModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();
                // YEAR*100+MONTH turns a month into one integer that orders correctly across year
                // boundaries. For example, Year1=10, Month1=11, Year2=11, Month2=2 gives the range
                // 1011 to 1102, so month 12 of year 10 (1012) and month 1 of year 11 (1101) both
                // fall inside. BETWEEN is inclusive, and a start later than the end matches
                // nothing.
                MySqlCommand cmd1 = new MySqlCommand(" Select Called_By,Disposition, Count(*) as Count FROM his_db.phc_followup_details where " +
                    "((YEAR(`Visit Date`) * 100 + MONTH(`Visit Date`)) between (@Year1 * 100 + @Month1) and (@Year2 * 100 + @Month2)) " +
                    "group by Disposition,Called_By order by Called_By,Disposition ", conn1);
                cmd1.Parameters.AddWithValue("@Month1", q.Month1);
                cmd1.Parameters.AddWithValue("@Month2", q.Month2);
                cmd1.Parameters.AddWithValue("@Year1", q.Year1);
                cmd1.Parameters.AddWithValue("@Year2", q.Year2);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                adp1.Fill(ds1, "patient_visit");
                dt = ds1.Tables[0];
                // Rows arrive sorted by Called_By and then Disposition, so SNo follows that order.
                // The numeric Count column is turned into a string for the model.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel wd = new QMSModel();
                    wd.SNo = i + 1;
                    wd.Agent = dt.Rows[i]["Called_By"].ToString();
                    wd.Disposition = dt.Rows[i]["Disposition"].ToString();
                    wd.Count = dt.Rows[i]["Count"].ToString();
                    member.Add(wd);
                }
                conn1.Close();
            }
            catch (Exception ex)
            { }
            return member;
        }

        /// <summary>
        /// Reads the whole checklist table with no filter and maps only its first few checklist
        /// columns. Get_Patient_Details_for_CRB_for_Particular maps the full set for one employee.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_for_CRB")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_CRB(QMSModel q)
        {
            List<QMSModel> member = new List<QMSModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM crb_checklist.employee_details_for_crb", conn1);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                adp1.Fill(ds1, "employee_details_for_crb");
                dt = ds1.Tables[0];
                // The connection can close here because Fill has already copied every row into the
                // in-memory DataTable. The mapping loop runs without a connection.
                conn1.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel wd = new QMSModel();
                    wd.SNo = i + 1;
                    wd.Applicant_Name = dt.Rows[i]["Applicant_Name"].ToString();
                    wd.Employee_No = dt.Rows[i]["Employee_No"].ToString();
                    wd.Designation = dt.Rows[i]["Designation"].ToString();
                    wd.Contact_No = dt.Rows[i]["Contact_No"].ToString();
                    wd.Department = dt.Rows[i]["Department"].ToString();
                    wd.Vitals = dt.Rows[i]["Vitals"].ToString();
                    wd.BLS = dt.Rows[i]["BLS"].ToString();
                    wd.Patient_with_breathing_difficulty = dt.Rows[i]["Patient_with_breathing_difficulty"].ToString();
                    member.Add(wd);
                }
            }
            catch (Exception ex)
            { }
            return member;
        }

        /// <summary>
        /// Returns the checklist rows whose Employee_No equals the requested one, mapped with every
        /// checklist column plus four part-status counts.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_for_CRB_for_Particular")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_CRB_for_Particular(QMSModel q)
        {
            List<QMSModel> member = new List<QMSModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=crb_checklist"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();
                // Employee_No is compared for equality. If several rows share the number, each one
                // is returned with its own SNo.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM crb_checklist.employee_details_for_crb where Employee_No=@Employee_No", conn1);
                cmd1.Parameters.AddWithValue("@Employee_No", q.Employee_No);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                adp1.Fill(ds1, "employee_details_for_crb");
                dt = ds1.Tables[0];
                conn1.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel wd = new QMSModel();
                    wd.SNo = i + 1;
                    wd.Applicant_Name = dt.Rows[i]["Applicant_Name"].ToString();
                    wd.Employee_No = dt.Rows[i]["Employee_No"].ToString();
                    wd.Designation = dt.Rows[i]["Designation"].ToString();
                    wd.Contact_No = dt.Rows[i]["Contact_No"].ToString();
                    wd.Department = dt.Rows[i]["Department"].ToString();
                    wd.Vitals = dt.Rows[i]["Vitals"].ToString();
                    wd.BLS = dt.Rows[i]["BLS"].ToString();
                    wd.Patient_with_breathing_difficulty = dt.Rows[i]["Patient_with_breathing_difficulty"].ToString();
                    wd.Patient_with_chest_pain = dt.Rows[i]["Patient_with_chest_pain"].ToString();
                    wd.Patient_with_seizure = dt.Rows[i]["Patient_with_seizure"].ToString();
                    wd.Patient_with_hypoglycemia = dt.Rows[i]["Patient_with_hypoglycemia"].ToString();
                    wd.Patient_with_hypothermia = dt.Rows[i]["Patient_with_hypothermia"].ToString();
                    wd.Patient_with_hyperthermia = dt.Rows[i]["Patient_with_hyperthermia"].ToString();
                    wd.Safe_Medication_Administration = dt.Rows[i]["Safe_Medication_Administration"].ToString();
                    wd.CVC_Care = dt.Rows[i]["CVC_Care"].ToString();
                    wd.Tracheostomy_Care = dt.Rows[i]["Tracheostomy_Care"].ToString();
                    wd.NGT_Feeding = dt.Rows[i]["NGT_Feeding"].ToString();
                    wd.Urinary_Catheter_Care = dt.Rows[i]["Urinary_Catheter_Care"].ToString();
                    wd.Handling_Defib = dt.Rows[i]["Handling_Defib"].ToString();
                    wd.Handling_Infusion_Pump = dt.Rows[i]["Handling_Infusion_Pump"].ToString();
                    wd.Handling_Syringe_Pump = dt.Rows[i]["Handling_Syringe_Pump"].ToString();
                    wd.Handling_Cardiac_Monitor = dt.Rows[i]["Handling_Cardiac_Monitor"].ToString();
                    wd.Handling_OT_Instruments = dt.Rows[i]["Handling_OT_Instruments"].ToString();
                    wd.BIPAP_Operation = dt.Rows[i]["BIPAP_Operation"].ToString();
                    wd.Hygienic_Hand_Washing = dt.Rows[i]["Hygienic_Hand_Washing"].ToString();
                    wd.PPE = dt.Rows[i]["PPE"].ToString();
                    wd.Removing_PPE = dt.Rows[i]["Removing_PPE"].ToString();
                    wd.Bundle_Care = dt.Rows[i]["Bundle_Care"].ToString();
                    wd.NSI = dt.Rows[i]["NSI"].ToString();
                    wd.BMW = dt.Rows[i]["BMW"].ToString();
                    wd.Transmission_Based_Precautions = dt.Rows[i]["Transmission_Based_Precautions"].ToString();

                    wd.NABH_JCI_Policies = dt.Rows[i]["NABH_JCI_Policies"].ToString();
                    wd.IPSG_Goals = dt.Rows[i]["IPSG_Goals"].ToString();
                    wd.Emergency_Codes = dt.Rows[i]["Emergency_Codes"].ToString();
                    wd.Nursing_Documentation = dt.Rows[i]["Nursing_Documentation"].ToString();
                    wd.Communication_Attitude = dt.Rows[i]["Communication_Attitude"].ToString();
                    // The four status columns must hold integer text. For example, "3" becomes 3,
                    // but a null column becomes "" and throws FormatException. The empty catch
                    // then returns only the rows mapped before that row, so for a single matching
                    // employee the result is an empty list.
                    wd.Part2_Status_Count = Convert.ToInt32(dt.Rows[i]["Part2_Status"].ToString());
                    wd.Part3_Status_Count = Convert.ToInt32(dt.Rows[i]["Part3_Status"].ToString());
                    wd.Part4_Status_Count = Convert.ToInt32(dt.Rows[i]["Part4_Status"].ToString());
                    wd.Part5_Status_Count = Convert.ToInt32(dt.Rows[i]["Part5_Status"].ToString());
                    member.Add(wd);
                }
            }
            catch (Exception ex)
            { }
            return member;
        }

        /// <summary>
        /// Returns every row of the patient details table with its codes, name parts and gender.
        /// There is no filter or sort, so SNo follows the order in which the server returns the
        /// rows.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Vizag_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Vizag_Patient_Details(QMSModel q)
        {
            List<QMSModel> member = new List<QMSModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.vizag_patient_details ", conn1);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                adp1.Fill(ds1, "vizag_patient_details");
                dt = ds1.Tables[0];
                conn1.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel wd = new QMSModel();
                    wd.SNo = i + 1;
                    wd.EMR_CODE = dt.Rows[i]["EMR_CODE"].ToString();
                    // This source column name contains a space, and the lookup string has to keep
                    // that space to find the column.
                    wd.Kranium_UHID = dt.Rows[i]["Kranium UHID"].ToString();
                    wd.FIRST_NAME = dt.Rows[i]["FIRST_NAME"].ToString();
                    wd.MID_NAME = dt.Rows[i]["MID_NAME"].ToString();
                    wd.LAST_NAME = dt.Rows[i]["LAST_NAME"].ToString();
                    wd.GENDER = dt.Rows[i]["GENDER"].ToString();
                    member.Add(wd);
                }
            }
            catch (Exception ex)
            { }
            return member;
        }

        /// <summary>
        /// Returns every brand name in the formulary table, sorted alphabetically, so SNo follows
        /// alphabetical order.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Brand_Name_from_Drug_Formulary")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Brand_Name_from_Drug_Formulary(QMSModel q)
        {
            List<QMSModel> member = new List<QMSModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();
                // The column name contains a space, so MySQL needs it quoted in backticks both for
                // selection and for ordering.
                MySqlCommand cmd1 = new MySqlCommand("SELECT `Brand Name` FROM his_db.drug_fomulary order by `Brand Name`", conn1);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                adp1.Fill(ds1, "drug_fomulary");
                dt = ds1.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel wd = new QMSModel();
                    wd.SNo = i + 1;
                    wd.Brand_Name = dt.Rows[i]["Brand Name"].ToString();
                    member.Add(wd);
                }
                conn1.Close();
            }
            catch (Exception ex)
            { }
            return member;
        }

        /// <summary>
        /// Registers one vendor invoice row. The registration time comes from the database, and the
        /// remaining fields come from the request model.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Vendor_Payment_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Vendor_Payment_Details(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // current_timestamp() is evaluated by the MySQL server when the row is inserted,
                // so Registered_Date follows the database clock rather than the web server's
                // clock. Status is not written here.
                MySqlCommand cmd = new MySqlCommand("insert into vendor_payment_details(Vendor_Name,Invoice_No,Invoice_Date,Description,Attachment_Path,Registered_By,Registered_Date) " +
                    "values(@Vendor_Name,@Invoice_No,@Invoice_Date,@Description,@Attachment_Path,@Registered_By,(SELECT current_timestamp())) ", conn);
                cmd.Parameters.AddWithValue("@Vendor_Name", q.Vendor_Name);
                cmd.Parameters.AddWithValue("@Invoice_No", q.Invoice_No);
                cmd.Parameters.AddWithValue("@Invoice_Date", q.Invoice_Date);
                cmd.Parameters.AddWithValue("@Description", q.Description);
                // The model's Document_Path is stored in the Attachment_Path column. The read
                // actions map that column back to Document_Path.
                cmd.Parameters.AddWithValue("@Attachment_Path", q.Document_Path);
                cmd.Parameters.AddWithValue("@Registered_By", q.Registered_By);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int result = cmd.ExecuteNonQuery();
                conn.Close();
                // ReturnStatus becomes 1 only after the insert returns. If anything throws, the
                // caller's own ReturnStatus value comes back unchanged.
                q.ReturnStatus = 1;
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Lists every vendor payment row with its status and registration data. It does not
        /// include the checker, verifier or approver columns, which only
        /// Get_Particular_Vendor_Details returns.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Vendor_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Vendor_Details(QMSModel q)
        {
            List<QMSModel> member = new List<QMSModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.vendor_payment_details ", conn1);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                // This label only names the DataTable inside the DataSet. The rows are still read
                // from vendor_payment_details through Tables[0].
                adp1.Fill(ds1, "drug_fomulary");
                dt = ds1.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel wd = new QMSModel();
                    wd.SNo = i + 1;
                    wd.id = dt.Rows[i]["id"].ToString();
                    wd.Vendor_Name = dt.Rows[i]["Vendor_Name"].ToString();
                    wd.Invoice_No = dt.Rows[i]["Invoice_No"].ToString();

                    // A null Invoice_Date becomes "", and DateTime.Parse then throws. The empty
                    // catch ends the loop, so the caller receives only the rows mapped before that
                    // one.
                    DateTime inv = DateTime.Parse(dt.Rows[i]["Invoice_Date"].ToString());
                    wd.Invoice_Date = inv.ToString("dd/MM/yyyy");

                    wd.Description = dt.Rows[i]["Description"].ToString();
                    wd.Document_Path = dt.Rows[i]["Attachment_Path"].ToString();
                    wd.Registered_By = dt.Rows[i]["Registered_By"].ToString();

                    DateTime rd = DateTime.Parse(dt.Rows[i]["Registered_Date"].ToString());
                    // Registration times are shown with a 24-hour clock, for example "HH:mm" gives
                    // 14:05 rather than 2:05.
                    wd.Registered_Date = rd.ToString("dd/MM/yyyy HH:mm");
                    wd.Status = dt.Rows[i]["Status"].ToString();
                    member.Add(wd);
                }
                conn1.Close();
            }
            catch (Exception ex)
            {

            }
            return member;
        }

        /// <summary>
        /// Looks up a display name by employee number, but only among users whose Vendor_Payment
        /// level is 1 to 4. If no row matches, EmpName keeps whatever value the caller sent.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_Vendor_Payment")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Vendor_Payment(LicenseModel job)
        {
            MySqlDataReader rdr = null;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                conn.Open();
                // The @UserName parameter is compared with the empno column, not with username.
                MySqlCommand cmd = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and (Vendor_Payment='1' or Vendor_Payment='2' or Vendor_Payment='3' or Vendor_Payment='4') ", conn);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);

                rdr = cmd.ExecuteReader();
                // If several rows match, each read overwrites EmpName, so the last row wins.
                while (rdr.Read())
                {
                    job.EmpName = rdr["empname"].ToString();
                }

                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return job;
        }

        /// <summary>
        /// Authenticates a vendor-payment user. On success it fills the name, department and the
        /// Vendor_Payment level into AdminPriority, with ReturnStatus 1. On failure it sets
        /// ReturnStatus 0 with "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_Vendor_Payment")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Vendor_Payment(LicenseModel job)
        {
            MySqlDataReader rdr = null;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();

            // The user must not be blocked (Blocked='0') and must hold a Vendor_Payment level from
            // 1 to 4.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Vendor_Payment='1' or Vendor_Payment='2' or Vendor_Payment='3' or Vendor_Payment='4')", conn);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);

            cmd.CommandType = CommandType.Text;
            // This first open and query run outside any try block, so a connection or query
            // failure here ends the request with an error instead of a status in the model.
            conn.Open();
            // COUNT(*) always returns one row, so null from ExecuteScalar is handled only as a
            // guard. The boxed number is converted through its string form below.
            object count1 = cmd.ExecuteScalar();
            if (count1 == null)
                count1 = 0;

            conn.Close();
            try
            {
                int ct1 = Convert.ToInt32(count1.ToString());
                // The count must be exactly 1. No match gives 0 and duplicate matching rows give
                // 2, and both take the Invalid Login branch.
                if (ct1 == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile query filters by username alone and relies on the check above
                    // for password, block state and level. If several rows share the username, the
                    // loop keeps the last row's values.
                    cmd = new MySqlCommand("Select empname,Department,Vendor_Payment from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    conn.Open();
                    rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        job.EmpName = rdr["empname"].ToString();
                        job.Department = rdr["Department"].ToString();
                        // AdminPriority carries the raw Vendor_Payment level as text, for example
                        // "3".
                        job.AdminPriority = rdr["Vendor_Payment"].ToString();

                    }

                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }

            }
            catch (SqlException sqlEx)
            {
            }
            return job;
        }

        /// <summary>
        /// Returns the vendor payment row with the requested id, including who checked, verified
        /// and approved it and when. The timestamps are formatted for display.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Particular_Vendor_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Vendor_Details(QMSModel q)
        {
            List<QMSModel> member = new List<QMSModel>();
            MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn1.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM his_db.vendor_payment_details where id=@id ", conn1);
                cmd1.Parameters.AddWithValue("@id", q.id);
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataSet ds1 = new DataSet();
                adp1.Fill(ds1, "drug_fomulary");
                dt = ds1.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel wd = new QMSModel();
                    wd.SNo = i + 1;
                    wd.id = dt.Rows[i]["id"].ToString();
                    wd.Vendor_Name = dt.Rows[i]["Vendor_Name"].ToString();
                    wd.Invoice_No = dt.Rows[i]["Invoice_No"].ToString();

                    DateTime inv = DateTime.Parse(dt.Rows[i]["Invoice_Date"].ToString());
                    wd.Invoice_Date = inv.ToString("dd/MM/yyyy");

                    wd.Description = dt.Rows[i]["Description"].ToString();
                    wd.Document_Path = dt.Rows[i]["Attachment_Path"].ToString();
                    wd.Registered_By = dt.Rows[i]["Registered_By"].ToString();

                    DateTime rd = DateTime.Parse(dt.Rows[i]["Registered_Date"].ToString());
                    wd.Registered_Date = rd.ToString("dd/MM/yyyy HH:mm");

                    wd.Checked_By = dt.Rows[i]["Checked_By"].ToString();
                    // Convert.ToString on a string returns that string, and a null column reads as
                    // "". A missing timestamp is therefore shown as a single space instead of
                    // being parsed, while a present one is formatted as "dd/MM/yyyy HH:mm".
                    if (Convert.ToString(dt.Rows[i]["Checked_Date"].ToString()) == "")
                        wd.Checked_Date = " ";
                    else
                    {
                        DateTime che = DateTime.Parse(dt.Rows[i]["Checked_Date"].ToString());
                        wd.Checked_Date = che.ToString("dd/MM/yyyy HH:mm");
                    }
                    wd.Verified_By = dt.Rows[i]["Verified_By"].ToString();
                    // Same rule for the verification time: a null column gives a single space, and
                    // any other value is parsed and formatted.
                    if (Convert.ToString(dt.Rows[i]["Verified_Date"].ToString()) == "")
                        wd.Verified_Date = " ";
                    else
                    {
                        DateTime ver = DateTime.Parse(dt.Rows[i]["Verified_Date"].ToString());
                        wd.Verified_Date = ver.ToString("dd/MM/yyyy HH:mm");
                    }

                    wd.Approved_By = dt.Rows[i]["Approved_By"].ToString();
                    // Same rule for the approval time. Only a non-empty value is passed to
                    // DateTime.Parse, so a null approval does not end the loop.
                    if (Convert.ToString(dt.Rows[i]["Approved_Date"].ToString()) == "")
                        wd.Approved_Date = " ";
                    else
                    {
                        DateTime app = DateTime.Parse(dt.Rows[i]["Approved_Date"].ToString());
                        wd.Approved_Date = app.ToString("dd/MM/yyyy HH:mm");
                    }


                    wd.Status = dt.Rows[i]["Status"].ToString();
                    member.Add(wd);
                }
                conn1.Close();
            }
            catch (Exception ex)
            {

            }
            return member;
        }

        /// <summary>
        /// First approval step: sets Status to '1' and records the checker and the database time
        /// for one row chosen by id.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_First_Level_Approval")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_First_Level_Approval(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The checker's name is taken from the model's Verified_By field and written to
                // Checked_By. The WHERE clause matches on id alone, so the update runs whatever
                // the row's current Status is.
                MySqlCommand cmd = new MySqlCommand("Update vendor_payment_details Set Status='1', Checked_By=@Verified_By, Checked_Date=(SELECT current_timestamp()) where id=@id    ", conn);
                cmd.Parameters.AddWithValue("@Verified_By", q.Verified_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int result = cmd.ExecuteNonQuery();
                conn.Close();
                // ReturnStatus 1 only shows that the statement ran without throwing. An id that
                // matches no row still reaches this line.
                q.ReturnStatus = 1;
            }
            catch (Exception ex)
            {
            }
            return q;
        }

        /// <summary>
        /// Second approval step: sets Status to '2' and records the verifier and the database time
        /// for one row chosen by id.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Second_Level_Approval")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Second_Level_Approval(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // This step reads the same Verified_By model field as the first step but writes it
                // to Verified_By and Verified_Date. The caller must therefore put the current
                // approver's name in Verified_By for both steps.
                MySqlCommand cmd = new MySqlCommand("Update vendor_payment_details Set Status='2', Verified_By=@Verified_By, Verified_Date=(SELECT current_timestamp()) where id=@id    ", conn);
                cmd.Parameters.AddWithValue("@Verified_By", q.Verified_By);
                cmd.Parameters.AddWithValue("@id", q.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int result = cmd.ExecuteNonQuery();
                conn.Close();
                // As in the first step, the affected-row count is not checked before success is
                // reported.
                q.ReturnStatus = 1;
            }
            catch (Exception ex)
            {
            }
            return q;
        }

    }
}
