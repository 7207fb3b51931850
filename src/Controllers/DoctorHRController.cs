/*
 * Serves POST endpoints over a MySQL table of doctor HR records and a user table used for login. A
 * client first calls LoginCheck_Doctor_HR, which copies the user's Doctor_HR column into
 * AdminPriority. That value is then sent to Get_Doctor_Details, where "1" and "2" each pick a
 * different Location. Single records are read and written by EMPLOYEE ID, and the text fields and
 * the file-path fields are written by two separate update endpoints. Each method builds its own
 * connection and no state is kept between calls; exceptions inside each try block are caught and
 * discarded, so the caller gets back whatever result object had been built by then.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Net.Http;
using System.Web.Configuration;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Each action is reached only through its explicit Route; every action here carries the same
    /// ActionName, so the routes are what tell them apart.
    /// </summary>
    public class DoctorHRController : ApiController
    {
        /// <summary>
        /// Returns the doctor rows for the location tied to q.AdminPriority, copied column by
        /// column into DoctorHRModel with ToString, so a database NULL arrives as an empty string.
        /// Any AdminPriority other than "1" or "2", null included, leaves datatable empty, skips
        /// the database and returns an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorHR/Get_Doctor_Details")]
        [ActionName("CurrentMonth")]
        public List<DoctorHRModel> Get_Doctor_Details(DoctorHRModel q)
        {
            List<DoctorHRModel> output = new List<DoctorHRModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=doctors_details_ceo_office"));
            try
            {
                DataTable datatable = new DataTable();
                // This is an exact string comparison: "1" selects MGMHC rows and "2" selects
                // PELMELIX rows, while a value such as " 1" or "01" matches neither branch.
                if (q.AdminPriority == "1")
                {
                    con.Open();
                    MySqlCommand command = new MySqlCommand("SELECT * FROM doctors_details_ceo_office.doctors_details where Location='MGMHC'", con);
                    MySqlDataAdapter adp = new MySqlDataAdapter(command);
                    DataSet dt = new DataSet();
                    // Fill names the new table "department" inside the DataSet; Tables[0] picks it
                    // up by position, so that name has no effect on the result.
                    adp.Fill(dt, "department");
                    datatable = dt.Tables[0];
                    con.Close();
                }
                else if (q.AdminPriority == "2")
                {
                    con.Open();
                    MySqlCommand command = new MySqlCommand("SELECT * FROM doctors_details_ceo_office.doctors_details where Location='PELMELIX'", con);
                    MySqlDataAdapter adp = new MySqlDataAdapter(command);
                    DataSet dt = new DataSet();
                    adp.Fill(dt, "department");
                    datatable = dt.Tables[0];
                    con.Close();
                }
                // Each column name below must exist in the result exactly as spelled, spaces
                // included. A missing one makes the indexer throw on the first row, the catch
                // discards the error, and the list comes back empty.
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    DoctorHRModel model = new DoctorHRModel();
                    model.DoctorName = datatable.Rows[i]["DOCTOR NAME"].ToString();
                    model.Department = datatable.Rows[i]["DEPARTMENT"].ToString();
                    model.DESIGNATION = datatable.Rows[i]["DESIGNATION"].ToString();
                    model.EmployeeID = datatable.Rows[i]["EMPLOYEE ID"].ToString();
                    model.OfferLetter = datatable.Rows[i]["Offer Letter"].ToString();
                    model.ContractStartDate = datatable.Rows[i]["Contract Start Date"].ToString();
                    model.Expiry_date = datatable.Rows[i]["Expiry date"].ToString();
                    model.Renewed_Contract_Letter = datatable.Rows[i]["Renewed Contract Letter"].ToString();
                    model.Confidentiality_Agreement = datatable.Rows[i]["Confidentiality Agreement"].ToString();
                    model.Job_Description = datatable.Rows[i]["Job Description"].ToString();
                    model.Under_Graduation = datatable.Rows[i]["Under Graduation Degree / Diploma"].ToString();
                    model.Degree_Diploma_Post_Graduation = datatable.Rows[i]["Post Graduation Degree / Diploma"].ToString();
                    model.Additional_Qualification = datatable.Rows[i]["Additional Qualification"].ToString();
                    model.TNMC_number = datatable.Rows[i]["TNMC number"].ToString();
                    model.TNMC_expiry_date = datatable.Rows[i]["TNMC expiry date"].ToString();
                    model.Credentialing_Privileging = datatable.Rows[i]["Credentialing / Privileging"].ToString();
                    model.Indeminity_Start_Date = datatable.Rows[i]["Indeminity Start Date"].ToString();
                    model.Indeminity_Amount = datatable.Rows[i]["Indeminity amount"].ToString();
                    model.Indeminity_Expiry_date = datatable.Rows[i]["Indeminity Expiry date"].ToString();
                    model.Annual_Performance_Appraisal = datatable.Rows[i]["Annual Performance Appraisal"].ToString();

                    // The five file-path columns are written only by Update_Upload_Files_Details,
                    // not by the text-field update.
                    model.Qualification_FilePath = datatable.Rows[i]["Qualification_FilePath"].ToString();
                    model.OfferLetter_FilePath = datatable.Rows[i]["OfferLetter_FilePath"].ToString();
                    model.ContractLetter_FilePath = datatable.Rows[i]["ContractLetter_FilePath"].ToString();
                    model.Indeminity_FilePath = datatable.Rows[i]["Indeminity_FilePath"].ToString();
                    model.Others_FilePath = datatable.Rows[i]["Others_FilePath"].ToString();

                    output.Add(model);
                }
            }
            catch (Exception ex)
            {
            }
            return output;
        }
        /// <summary>
        /// Returns the rows whose EMPLOYEE ID equals q.EmployeeID, mapped the same way as
        /// Get_Doctor_Details. If several rows share that id, each one becomes its own entry, and
        /// if none match the list is empty.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorHR/Get_Particular_Doctor_Details")]
        [ActionName("CurrentMonth")]
        public List<DoctorHRModel> Get_Particular_Doctor_Details(DoctorHRModel q)
        {
            List<DoctorHRModel> output = new List<DoctorHRModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=doctors_details_ceo_office"));
            try
            {
                con.Open();
                DataTable datatable = new DataTable();
                // Backticks are needed because the column name contains a space; the id is bound
                // as a parameter rather than joined into the SQL text.
                MySqlCommand command = new MySqlCommand("SELECT * FROM doctors_details_ceo_office.doctors_details where `EMPLOYEE ID`=@EmployeeID", con);
                // A null EmployeeID is bound as an empty string rather than as NULL.
                command.Parameters.AddWithValue("@EmployeeID", q.EmployeeID ?? "");
                MySqlDataAdapter adp = new MySqlDataAdapter(command);
                DataSet dt = new DataSet();
                adp.Fill(dt, "department");
                datatable = dt.Tables[0];
                for (int i = 0; i < datatable.Rows.Count; i++)
                {
                    DoctorHRModel model = new DoctorHRModel();
                    model.DoctorName = datatable.Rows[i]["DOCTOR NAME"].ToString();
                    model.Department = datatable.Rows[i]["DEPARTMENT"].ToString();
                    model.DESIGNATION = datatable.Rows[i]["DESIGNATION"].ToString();
                    model.EmployeeID = datatable.Rows[i]["EMPLOYEE ID"].ToString();
                    model.OfferLetter = datatable.Rows[i]["Offer Letter"].ToString();
                    model.ContractStartDate = datatable.Rows[i]["Contract Start Date"].ToString();
                    model.Expiry_date = datatable.Rows[i]["Expiry date"].ToString();
                    model.Renewed_Contract_Letter = datatable.Rows[i]["Renewed Contract Letter"].ToString();
                    model.Confidentiality_Agreement = datatable.Rows[i]["Confidentiality Agreement"].ToString();
                    model.Job_Description = datatable.Rows[i]["Job Description"].ToString();
                    model.Under_Graduation = datatable.Rows[i]["Under Graduation Degree / Diploma"].ToString();
                    model.Degree_Diploma_Post_Graduation = datatable.Rows[i]["Post Graduation Degree / Diploma"].ToString();
                    model.Additional_Qualification = datatable.Rows[i]["Additional Qualification"].ToString();
                    model.TNMC_number = datatable.Rows[i]["TNMC number"].ToString();
                    model.TNMC_expiry_date = datatable.Rows[i]["TNMC expiry date"].ToString();
                    model.Credentialing_Privileging = datatable.Rows[i]["Credentialing / Privileging"].ToString();
                    model.Indeminity_Start_Date = datatable.Rows[i]["Indeminity Start Date"].ToString();
                    model.Indeminity_Amount = datatable.Rows[i]["Indeminity amount"].ToString();
                    model.Indeminity_Expiry_date = datatable.Rows[i]["Indeminity Expiry date"].ToString();
                    model.Annual_Performance_Appraisal = datatable.Rows[i]["Annual Performance Appraisal"].ToString();

                    model.Qualification_FilePath = datatable.Rows[i]["Qualification_FilePath"].ToString();
                    model.OfferLetter_FilePath = datatable.Rows[i]["OfferLetter_FilePath"].ToString();
                    model.ContractLetter_FilePath = datatable.Rows[i]["ContractLetter_FilePath"].ToString();
                    model.Indeminity_FilePath = datatable.Rows[i]["Indeminity_FilePath"].ToString();
                    model.Others_FilePath = datatable.Rows[i]["Others_FilePath"].ToString();
                    output.Add(model);
                }
                // Close is reached only when every row mapped without an exception.
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return output;
        }
        /// <summary>
        /// Writes sixteen text columns from q onto the rows whose EMPLOYEE ID matches, then returns
        /// the same q object. On an exception ReturnStatus keeps whatever value the caller sent, so
        /// the client reads it as the success flag.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorHR/Update_Upload_Details")]
        [ActionName("CurrentMonth")]
        public DoctorHRModel Update_Upload_Details(DoctorHRModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=doctors_details_ceo_office"));
                // Five fields fall back to "No" when null, while the other fields fall back to an
                // empty string when they are bound. For example, a missing OfferLetter is stored
                // as "No" but a missing Expiry_date is stored as "". Because q itself is changed,
                // the returned object also shows "No".
                if(q.OfferLetter== null)
                {
                    q.OfferLetter = "No";
                }
                if (q.ContractStartDate == null)
                {
                    q.ContractStartDate = "No";
                }
                if (q.TNMC_expiry_date == null)
                {
                    q.TNMC_expiry_date = "No";
                }
                if (q.Indeminity_Start_Date == null)
                {
                    q.Indeminity_Start_Date = "No";
                }
                if (q.Indeminity_Expiry_date == null)
                {
                    q.Indeminity_Expiry_date = "No";
                }
                // Column names that contain spaces or slashes must stay wrapped in backticks, and
                // each @name must match a parameter added below.
                MySqlCommand cmd = new MySqlCommand("Update doctors_details set `Offer Letter`=@OfferLetter,`Contract Start Date`=@ContractStartDate,`Expiry date`=@Expiry_date,`Renewed Contract Letter`=@Renewed_Contract_Letter,`Confidentiality Agreement`=@Confidentiality_Agreement,`Job Description`=@Job_Description,`Under Graduation Degree / Diploma`=@Under_Graduation,`Post Graduation Degree / Diploma`=@Degree_Diploma_Post_Graduation,`Additional Qualification`=@Additional_Qualification,`TNMC number`=@TNMC_number,`TNMC expiry date`=@TNMC_expiry_date,`Credentialing / Privileging`=@Credentialing_Privileging,`Indeminity Start Date`=@Indeminity_Start_Date,`Indeminity amount`=@Indeminity_Amount,`Indeminity Expiry date`=@Indeminity_Expiry_date,`Annual Performance Appraisal`=@Annual_Performance_Appraisal where `EMPLOYEE ID`=@EmployeeID", conn);
                cmd.Parameters.AddWithValue("@OfferLetter", q.OfferLetter);
                cmd.Parameters.AddWithValue("@ContractStartDate", q.ContractStartDate);
                cmd.Parameters.AddWithValue("@Expiry_date", q.Expiry_date ?? "");
                cmd.Parameters.AddWithValue("@Renewed_Contract_Letter", q.Renewed_Contract_Letter ?? "");
                cmd.Parameters.AddWithValue("@Confidentiality_Agreement", q.Confidentiality_Agreement ?? "");
                cmd.Parameters.AddWithValue("@Job_Description", q.Job_Description ?? "");
                cmd.Parameters.AddWithValue("@Under_Graduation", q.Under_Graduation ?? "");
                cmd.Parameters.AddWithValue("@Degree_Diploma_Post_Graduation", q.Degree_Diploma_Post_Graduation ?? "");
                cmd.Parameters.AddWithValue("@Additional_Qualification", q.Additional_Qualification ?? "");
                cmd.Parameters.AddWithValue("@TNMC_number", q.TNMC_number ?? "");
                cmd.Parameters.AddWithValue("@TNMC_expiry_date", q.TNMC_expiry_date);
                cmd.Parameters.AddWithValue("@Credentialing_Privileging", q.Credentialing_Privileging ?? "");
                cmd.Parameters.AddWithValue("@Indeminity_Start_Date", q.Indeminity_Start_Date);
                cmd.Parameters.AddWithValue("@Indeminity_Amount", q.Indeminity_Amount ?? "");
                cmd.Parameters.AddWithValue("@Indeminity_Expiry_date", q.Indeminity_Expiry_date);
                cmd.Parameters.AddWithValue("@Annual_Performance_Appraisal", q.Annual_Performance_Appraisal ?? "");
                cmd.Parameters.AddWithValue("@EmployeeID", q.EmployeeID ?? "");
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                // This is set after ExecuteNonQuery returns, whether the update touched one row,
                // several rows or none.
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            { }
            return q;
        }
        /// <summary>
        /// Overwrites all five file-path columns together for the matching EMPLOYEE ID. A path left
        /// null in q is stored as an empty string, so a caller changing one path must resend the
        /// other four or they are cleared. ReturnStatus follows the same rule as
        /// Update_Upload_Details.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorHR/Update_Upload_Files_Details")]
        [ActionName("CurrentMonth")]
        public DoctorHRModel Update_Upload_Files_Details(DoctorHRModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=doctors_details_ceo_office"));
                MySqlCommand cmd = new MySqlCommand("Update doctors_details set Qualification_FilePath=@Qualification_FilePath,OfferLetter_FilePath=@OfferLetter_FilePath,ContractLetter_FilePath=@ContractLetter_FilePath,Indeminity_FilePath=@Indeminity_FilePath,Others_FilePath=@Others_FilePath where `EMPLOYEE ID`=@EmployeeID", conn);
                cmd.Parameters.AddWithValue("@Qualification_FilePath", q.Qualification_FilePath ?? "");
                cmd.Parameters.AddWithValue("@OfferLetter_FilePath", q.OfferLetter_FilePath ?? "");
                cmd.Parameters.AddWithValue("@ContractLetter_FilePath", q.ContractLetter_FilePath ?? "");
                cmd.Parameters.AddWithValue("@Indeminity_FilePath", q.Indeminity_FilePath ?? "");
                cmd.Parameters.AddWithValue("@Others_FilePath", q.Others_FilePath ?? "");
                cmd.Parameters.AddWithValue("@EmployeeID", q.EmployeeID ?? "");
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            { }
            return q;
        }
        /// <summary>
        /// Login happens in two steps. First it counts the rows matching both username and password
        /// with Doctor_HR of 1 or 2 and Blocked of 0, and only a count of exactly 1 succeeds, so
        /// two matching rows fail just like zero. On success a second query reads the profile by
        /// username, and its Doctor_HR value becomes the AdminPriority that Get_Doctor_Details
        /// later uses to choose the location.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorHR/LoginCheck_Doctor_HR")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Doctor_HR(LicenseModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and (Doctor_HR='1' or Doctor_HR='2') and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
            cmd.Parameters.AddWithValue("@Password", job.Password ?? "");
            cmd.CommandType = System.Data.CommandType.Text;
            // The count query runs before the try block, so a connection or SQL failure here goes
            // back to the caller as an exception instead of being discarded.
            conn.Open();
            object count = cmd.ExecuteScalar();
            // A null scalar is treated as 0, so the ToString call below cannot throw on it.
            if (count == null) count = 0;
            conn.Close();
            try
            {
                int result = Convert.ToInt32(count.ToString());
                if (result == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This query filters on username alone; the Doctor_HR and Blocked conditions
                    // were already checked by the count above.
                    cmd = new MySqlCommand("Select empname,department,Doctor_HR from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    // If the username appears on more than one row, each row overwrites the fields
                    // in turn and the last row read is what the caller receives.
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.Department = dr["department"].ToString();
                        job.AdminPriority = dr["Doctor_HR"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    // ReturnMessage is set only on this path; on success it is cleared to an empty
                    // string.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex) { }
            return job;
        }
        /// <summary>
        /// Looks up EmpName by empno, taken from job.UserName, and only for rows with Doctor_HR of
        /// 1 or 2 that are not blocked. If no row matches, or the query fails, job comes back with
        /// EmpName still holding whatever the caller sent.
        /// </summary>
        [HttpPost]
        [Route("api/DoctorHR/Get_User_Name_for_Doctor_HR")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_for_Service_Ordered_Details(LicenseModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk_it"));
            try
            {
                conn.Open();
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@UserName and (Doctor_HR='1' or Doctor_HR='2') and Blocked='0'", conn);
                cmd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                conn.Close();
            }
            catch (Exception ex) { }
            return job;
        }
    }
}
