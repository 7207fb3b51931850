/*
 * Web API actions that create, read and revise discharge-summary records in MySQL, and that check
 * logins and look up names against a user-details table. Each action builds its own connection
 * from a string passed to CommonClass.getconnection, runs one or two commands, and closes that
 * connection; actions share no state beyond the request model they receive. The two insert actions
 * both call the Insert_Discharge_Summary_Details stored procedure: one sends every field, the
 * other sends a skeleton with placeholder text. The update action first copies the current rows
 * for an IP number into a pre-log table and then calls an update procedure. The read actions map
 * result rows into new QMSModel or LicenseModel objects, turning every column into a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Data;
using System.Web;
using OnlineModel;
using Formatting = Newtonsoft.Json.Formatting;
using Newtonsoft.Json;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Net.Mail;
using System.Web.Http.Cors;
using System.Web.Http.Results;
using System.DirectoryServices;
using System.Data.SqlClient;
using System.Security.Policy;

namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Sends every summary field of the posted model to the Insert_Discharge_Summary_Details
        /// procedure and returns the same q it received. The caller therefore gets back its own
        /// input, not any value the database generated. The affected-row count in a is read but not
        /// used. Exceptions are rethrown, so a database error reaches the Web API pipeline instead
        /// of being turned into a return value.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Discharge_Summary_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Discharge_Summary_Details(QMSModel q)
        {
            try
            {
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand _cmd = new MySqlCommand("Insert_Discharge_Summary_Details", cn);
                // With StoredProcedure, the connector binds each MySqlParameter by name to the
                // procedure's declared parameters. Adding, removing or renaming a field here has
                // to match the procedure definition.
                _cmd.CommandType = CommandType.StoredProcedure;
                _cmd.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                _cmd.Parameters.Add(new MySqlParameter("Patient_Name", q.Patient_Name));
                _cmd.Parameters.Add(new MySqlParameter("Address", q.Address));
                _cmd.Parameters.Add(new MySqlParameter("IP_No", q.IP_No));
                _cmd.Parameters.Add(new MySqlParameter("Ward", q.Ward));
                _cmd.Parameters.Add(new MySqlParameter("Age_Gender", q.Age_Gender));
                _cmd.Parameters.Add(new MySqlParameter("Phone", q.Phone));
                _cmd.Parameters.Add(new MySqlParameter("Blood_Group", q.Blood_Group));
                _cmd.Parameters.Add(new MySqlParameter("Bill_Type", q.Bill_Type));
                _cmd.Parameters.Add(new MySqlParameter("DOA", q.DOA));
                _cmd.Parameters.Add(new MySqlParameter("DOD", q.DOD));
                _cmd.Parameters.Add(new MySqlParameter("Reason_for_Admission", q.Reason_for_Admission));
                _cmd.Parameters.Add(new MySqlParameter("Principle_Diagnosis", q.Principle_Diagnosis));
                _cmd.Parameters.Add(new MySqlParameter("Background", q.Background));
                _cmd.Parameters.Add(new MySqlParameter("Co_Morbidities", q.Co_Morbidities));
                _cmd.Parameters.Add(new MySqlParameter("Allergies", q.Allergies));
                _cmd.Parameters.Add(new MySqlParameter("Physical_Examination", q.Physical_Examination));
                _cmd.Parameters.Add(new MySqlParameter("Systemic_Examination", q.Systemic_Examination));
                _cmd.Parameters.Add(new MySqlParameter("Investigations_Results", q.Investigations_Results));
                _cmd.Parameters.Add(new MySqlParameter("Procedures_Performed", q.Procedures_Performed));
                _cmd.Parameters.Add(new MySqlParameter("Course_in_Hospital", q.Course_in_Hospital));
                _cmd.Parameters.Add(new MySqlParameter("Condition_at_Discharge", q.Condition_at_Discharge));
                _cmd.Parameters.Add(new MySqlParameter("Discharge_Medication", q.Discharge_Medication));
                _cmd.Parameters.Add(new MySqlParameter("Follow_up_advice", q.Follow_up_advice));
                _cmd.Parameters.Add(new MySqlParameter("Review_Date_and_Time", q.Review_Date_and_Time));
                _cmd.Parameters.Add(new MySqlParameter("Primary_Consultant", q.Primary_Consultant));
                _cmd.Parameters.Add(new MySqlParameter("In_case_of_emergency", q.In_case_of_emergency));
                _cmd.Parameters.Add(new MySqlParameter("Updated_By", q.Updated_By));
                _cmd.Parameters.Add(new MySqlParameter("PR", q.PR));
                _cmd.Parameters.Add(new MySqlParameter("BP", q.BP));
                _cmd.Parameters.Add(new MySqlParameter("RR", q.RR));
                _cmd.Parameters.Add(new MySqlParameter("Spo2", q.Spo2));
                _cmd.Parameters.Add(new MySqlParameter("Summary_Type", q.Summary_Type));
                cn.Open();
                int a = _cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception) { throw; }
            finally
            {
            }
            return q;
        }


        /// <summary>
        /// Calls the same insert procedure as Insert_Discharge_Summary_Details. Only the identity
        /// and admission fields, Updated_By and Primary_Consultant come from the request. All
        /// clinical fields are filled with fixed text, so the row starts as a skeleton that
        /// Update_Discharge_Summary_Details can fill in later. The model is returned unchanged.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Discharge_Summary_Details_New")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Discharge_Summary_Details_New(QMSModel q)
        {
            try
            {
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand _cmd = new MySqlCommand("Insert_Discharge_Summary_Details", cn);
                _cmd.CommandType = CommandType.StoredProcedure;
                _cmd.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                _cmd.Parameters.Add(new MySqlParameter("Patient_Name", q.Patient_Name));
                _cmd.Parameters.Add(new MySqlParameter("Address", q.Address));
                _cmd.Parameters.Add(new MySqlParameter("IP_No", q.IP_No));
                _cmd.Parameters.Add(new MySqlParameter("Ward", q.Ward));
                _cmd.Parameters.Add(new MySqlParameter("Age_Gender", q.Age_Gender));
                _cmd.Parameters.Add(new MySqlParameter("Phone", q.Phone));
                _cmd.Parameters.Add(new MySqlParameter("Blood_Group", q.Blood_Group));
                _cmd.Parameters.Add(new MySqlParameter("Bill_Type", q.Bill_Type));
                _cmd.Parameters.Add(new MySqlParameter("DOA", q.DOA));
                _cmd.Parameters.Add(new MySqlParameter("DOD", q.DOD));
                _cmd.Parameters.Add(new MySqlParameter("Updated_By", q.Updated_By));
                // Placeholder values: most clinical fields get "-", Investigations_Results gets
                // "Enclosed", and the vitals PR, BP, RR and Spo2 are also "-" rather than numbers.
                _cmd.Parameters.Add(new MySqlParameter("Reason_for_Admission", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Principle_Diagnosis", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Background", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Co_Morbidities", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Allergies", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Physical_Examination", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Systemic_Examination", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Investigations_Results", "Enclosed"));
                _cmd.Parameters.Add(new MySqlParameter("Procedures_Performed", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Course_in_Hospital", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Condition_at_Discharge", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Discharge_Medication", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Follow_up_advice", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Review_Date_and_Time", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Primary_Consultant", q.Primary_Consultant));
                _cmd.Parameters.Add(new MySqlParameter("In_case_of_emergency", "-"));
                _cmd.Parameters.Add(new MySqlParameter("PR", "-"));
                _cmd.Parameters.Add(new MySqlParameter("BP", "-"));
                _cmd.Parameters.Add(new MySqlParameter("RR", "-"));
                _cmd.Parameters.Add(new MySqlParameter("Spo2", "-"));
                // This is already upper case, so it matches what
                // Get_Particular_Discharge_Summary_Details produces when it upper-cases
                // Summary_Type on read.
                _cmd.Parameters.Add(new MySqlParameter("Summary_Type", "DISCHARGE SUMMARY"));
                cn.Open();
                int a = _cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception) { throw; }
            finally
            {
            }
            return q;
        }


        /// <summary>
        /// Returns one QMSModel for each discharge_summary_details row whose IP_No equals q.IP_No,
        /// numbered by SNo in the order the rows come back. No match gives an empty list. If any
        /// step throws, the exception is discarded and the method returns whatever rows were mapped
        /// before the failure, possibly none.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Particular_Discharge_Summary_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Discharge_Summary_Details(QMSModel q)
        {
            List<QMSModel> oTable = new List<QMSModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                cn.Open();
                DataTable dt = new DataTable();
                // SELECT * means each column named in the mapping loop below must exist in the
                // table. A missing column makes the row indexer throw, which ends the loop through
                // the empty catch.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.discharge_summary_details where IP_No=@IP_No", cn);
                cmd.Parameters.AddWithValue("@IP_No", q.IP_No);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "discharge_summary_details");
                // Fill created a single table named after its second argument, so index 0 is that
                // table.
                dt = ds.Tables[0];
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel obj = new QMSModel();
                    // SNo is a 1-based position in this result, not a stored key: the third row
                    // gets SNo 3.
                    obj.SNo = i + 1;
                    // DBNull.ToString() returns an empty string, so NULL columns arrive as ""
                    // rather than null.
                    obj.UHID = dt.Rows[i]["UHID"].ToString();
                    obj.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    obj.Address = dt.Rows[i]["Address"].ToString();
                    obj.IP_No = dt.Rows[i]["IP_No"].ToString();
                    obj.Ward = dt.Rows[i]["Ward"].ToString();
                    obj.Age_Gender = dt.Rows[i]["Age_Gender"].ToString();
                    obj.Phone = dt.Rows[i]["Phone"].ToString();
                    obj.Blood_Group = dt.Rows[i]["Blood_Group"].ToString();
                    obj.Bill_Type = dt.Rows[i]["Bill_Type"].ToString();
                    obj.DOA = dt.Rows[i]["DOA"].ToString();
                    obj.DOD = dt.Rows[i]["DOD"].ToString();
                    obj.Reason_for_Admission = dt.Rows[i]["Reason_for_Admission"].ToString();
                    obj.Principle_Diagnosis = dt.Rows[i]["Principle_Diagnosis"].ToString();
                    obj.Background = dt.Rows[i]["Background"].ToString();
                    obj.Co_Morbidities = dt.Rows[i]["Co_Morbidities"].ToString();
                    obj.Allergies = dt.Rows[i]["Allergies"].ToString();
                    obj.Physical_Examination = dt.Rows[i]["Physical_Examination"].ToString();
                    obj.PR = dt.Rows[i]["PR"].ToString();
                    obj.BP = dt.Rows[i]["BP"].ToString();
                    obj.RR = dt.Rows[i]["RR"].ToString();
                    obj.Spo2 = dt.Rows[i]["Spo2"].ToString();
                    obj.Systemic_Examination = dt.Rows[i]["Systemic_Examination"].ToString();
                    obj.Investigations_Results = dt.Rows[i]["Investigations_Results"].ToString();
                    obj.Procedures_Performed = dt.Rows[i]["Procedures_Performed"].ToString();
                    obj.Course_in_Hospital = dt.Rows[i]["Course_in_Hospital"].ToString();
                    obj.Condition_at_Discharge = dt.Rows[i]["Condition_at_Discharge"].ToString();
                    obj.Discharge_Medication = dt.Rows[i]["Discharge_Medication"].ToString();
                    obj.Follow_up_advice = dt.Rows[i]["Follow_up_advice"].ToString();
                    obj.Review_Date_and_Time = dt.Rows[i]["Review_Date_and_Time"].ToString();
                    obj.Primary_Consultant = dt.Rows[i]["Primary_Consultant"].ToString();
                    obj.In_case_of_emergency = dt.Rows[i]["In_case_of_emergency"].ToString();
                    // Upper-cased on read, so a stored "discharge summary" comes back as
                    // "DISCHARGE SUMMARY" whatever case was written.
                    obj.Summary_Type = dt.Rows[i]["Summary_Type"].ToString().ToUpper();
                    obj.Updated_By = dt.Rows[i]["Updated_By"].ToString();
                    obj.Updated_Date = dt.Rows[i]["Updated_Date"].ToString();
                    obj.Registered_By = dt.Rows[i]["Registered_By"].ToString();
                    obj.CP_Update_By = dt.Rows[i]["CP_Update_By"].ToString();
                    obj.Final_Updated_by = dt.Rows[i]["Final_Updated_by"].ToString();
                    obj.Status = dt.Rows[i]["Status"].ToString();
                    obj.Co_Consultants = dt.Rows[i]["Co_Consultants"].ToString();
                    obj.Name_of_the_procedure = dt.Rows[i]["Name_of_the_procedure"].ToString();
                    obj.Drug_History = dt.Rows[i]["Drug_History"].ToString();
                    // An empty string here covers both NULL and a blank value, and those become
                    // "-". Any other value is parsed with DateTime.Parse under the current culture
                    // and rewritten as day-month-year with 24-hour hours and minutes. A value that
                    // does not parse throws and ends the whole read.
                    if (dt.Rows[i]["Final_Updated_Date"].ToString() != "")
                    {
                        DateTime dt1 = DateTime.Parse(dt.Rows[i]["Final_Updated_Date"].ToString());
                        obj.Final_Updated_Date = dt1.ToString("dd-MM-yyyy HH:mm");
                    }
                    else
                        obj.Final_Updated_Date = "-";
                    oTable.Add(obj);
                }
                // The close happens only after every row is mapped. The DataTable already holds
                // the data, so the objects built above do not depend on the open connection.
                cn.Close();
            }
            catch (Exception ex) { }
            finally
            {
            }
            return oTable;
        }

        /// <summary>
        /// Builds a single comma-joined address string for a UHID from the `new registration
        /// report` table, which is read through a different connection string than the discharge
        /// tables. Each matching row yields one QMSModel with only Address set. Exceptions are
        /// discarded, so a failure returns an empty or partial list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Address_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Address_Details(QMSModel q)
        {
            List<QMSModel> oTable = new List<QMSModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=appuser;database=HIS;Password=YOUR_PASSWORD;"));
            try
            {
                cn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT Address,District,State,Country FROM `new registration report` WHERE UHID=@UHID ", cn);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The name "patient visit" only labels the DataTable inside the DataSet. Tables[0]
                // reads it back by position.
                da.Fill(ds, "patient visit");
                dt = ds.Tables[0];
                // Closed before mapping because Fill has already copied every row into dt.
                cn.Close();
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel obj = new QMSModel();
                    // Joins four columns with commas and no spaces. Address "A", District "B", an
                    // empty State and Country "D" give "A,B,,D", so empty parts leave adjacent
                    // commas.
                    obj.Address = dt.Rows[i]["Address"].ToString() +","+ dt.Rows[i]["District"].ToString() +","+ dt.Rows[i]["State"].ToString() +","+ dt.Rows[i]["Country"].ToString();
                    oTable.Add(obj);
                }
            }
            catch (Exception ex) { }
            finally
            {
            }
            return oTable;
        }


        /// <summary>
        /// Takes a snapshot, then updates. It first copies every current discharge_summary_details
        /// row for q.IP_No into discharge_summary_details_pre_log, then calls
        /// Update_Discharge_Summary_Details_New with the posted values. The order keeps the
        /// pre-update values in the log. The two commands run separately, so if the procedure fails
        /// the copied rows stay in the log. Exceptions are rethrown and the model is returned
        /// unchanged.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Discharge_Summary_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Discharge_Summary_Details(QMSModel q)
        {
            try
            {
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The INSERT column list and the SELECT column list pair up by position, so both
                // must keep the same columns in the same order. Every row matching IP_No is
                // copied. No match copies nothing and b is 0.
                MySqlCommand _cmd = new MySqlCommand("INSERT INTO discharge_summary_details_pre_log (UHID,Patient_Name,Address,IP_No,Ward,Age_Gender,Phone,Blood_Group,Bill_Type,DOA,DOD,Reason_for_Admission,Principle_Diagnosis,Background,Co_Morbidities,Allergies,Co_Consultants,Name_of_the_procedure,Drug_History,Physical_Examination,PR,BP,RR,Spo2,Systemic_Examination,Investigations_Results,Procedures_Performed,Course_in_Hospital,Condition_at_Discharge,Discharge_Medication,Follow_up_advice,Review_Date_and_Time,Primary_Consultant,In_case_of_emergency,Summary_Type,Registered_By,Registered_Date,Updated_By,Updated_Date,CP_Update_By,CP_Updated_Date,Final_Updated_by,Final_Updated_Date) SELECT UHID,Patient_Name,Address,IP_No,Ward,Age_Gender,Phone,Blood_Group,Bill_Type,DOA,DOD,Reason_for_Admission,Principle_Diagnosis,Background,Co_Morbidities,Allergies,Co_Consultants,Name_of_the_procedure,Drug_History,Physical_Examination,PR,BP,RR,Spo2,Systemic_Examination,Investigations_Results,Procedures_Performed,Course_in_Hospital,Condition_at_Discharge,Discharge_Medication,Follow_up_advice,Review_Date_and_Time,Primary_Consultant,In_case_of_emergency,Summary_Type,Registered_By,Registered_Date,Updated_By,Updated_Date,CP_Update_By,CP_Updated_Date,Final_Updated_by,Final_Updated_Date FROM discharge_summary_details where IP_No=@IP_No", cn);
                _cmd.Parameters.AddWithValue("@IP_No", q.IP_No);
                _cmd.CommandType = System.Data.CommandType.Text;
                cn.Open();
                int b = _cmd.ExecuteNonQuery();
                cn.Close();

                // Reuses the connection object closed just above. It is opened again before this
                // command runs.
                _cmd = new MySqlCommand("Update_Discharge_Summary_Details_New", cn);
                _cmd.CommandType = CommandType.StoredProcedure;
                _cmd.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                _cmd.Parameters.Add(new MySqlParameter("Address", q.Address));
                // The request's IP_No is sent under the procedure parameter name EncounterNo.
                // Patient_Name is not passed to this procedure at all.
                _cmd.Parameters.Add(new MySqlParameter("EncounterNo", q.IP_No));
                _cmd.Parameters.Add(new MySqlParameter("Ward", q.Ward));
                _cmd.Parameters.Add(new MySqlParameter("Age_Gender", q.Age_Gender));
                _cmd.Parameters.Add(new MySqlParameter("Phone", q.Phone));
                _cmd.Parameters.Add(new MySqlParameter("Blood_Group", q.Blood_Group));
                _cmd.Parameters.Add(new MySqlParameter("Bill_Type", q.Bill_Type));
                _cmd.Parameters.Add(new MySqlParameter("DOA", q.DOA));
                _cmd.Parameters.Add(new MySqlParameter("DOD", q.DOD));
                _cmd.Parameters.Add(new MySqlParameter("Reason_for_Admission", q.Reason_for_Admission));
                _cmd.Parameters.Add(new MySqlParameter("Principle_Diagnosis", q.Principle_Diagnosis));
                _cmd.Parameters.Add(new MySqlParameter("Background", q.Background));
                _cmd.Parameters.Add(new MySqlParameter("Co_Morbidities", q.Co_Morbidities));
                _cmd.Parameters.Add(new MySqlParameter("Allergies", q.Allergies));
                _cmd.Parameters.Add(new MySqlParameter("Physical_Examination", q.Physical_Examination));
                _cmd.Parameters.Add(new MySqlParameter("PR", q.PR));
                _cmd.Parameters.Add(new MySqlParameter("BP", q.BP));
                _cmd.Parameters.Add(new MySqlParameter("RR", q.RR));
                _cmd.Parameters.Add(new MySqlParameter("Spo2", q.Spo2));
                _cmd.Parameters.Add(new MySqlParameter("Systemic_Examination", q.Systemic_Examination));
                _cmd.Parameters.Add(new MySqlParameter("Investigations_Results", q.Investigations_Results));
                _cmd.Parameters.Add(new MySqlParameter("Procedures_Performed", q.Procedures_Performed));
                _cmd.Parameters.Add(new MySqlParameter("Course_in_Hospital", q.Course_in_Hospital));
                _cmd.Parameters.Add(new MySqlParameter("Condition_at_Discharge", q.Condition_at_Discharge));
                _cmd.Parameters.Add(new MySqlParameter("Discharge_Medication", q.Discharge_Medication));
                _cmd.Parameters.Add(new MySqlParameter("Follow_up_advice", q.Follow_up_advice));
                _cmd.Parameters.Add(new MySqlParameter("Review_Date_and_Time", q.Review_Date_and_Time));
                _cmd.Parameters.Add(new MySqlParameter("Primary_Consultant", q.Primary_Consultant));
                _cmd.Parameters.Add(new MySqlParameter("In_case_of_emergency", q.In_case_of_emergency));
                // These four parameter names carry a leading underscore, unlike the rest, and must
                // match the procedure's declared names exactly.
                _cmd.Parameters.Add(new MySqlParameter("_Summary_Type", q.Summary_Type));
                _cmd.Parameters.Add(new MySqlParameter("_Co_Consultants", q.Co_Consultants));
                _cmd.Parameters.Add(new MySqlParameter("_Name_of_the_procedure", q.Name_of_the_procedure));
                _cmd.Parameters.Add(new MySqlParameter("_Drug_History", q.Drug_History));
                _cmd.Parameters.Add(new MySqlParameter("Updated_By", q.Updated_By));
                cn.Open();
                int a = _cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception) { throw; }
            finally
            {
            }
            return q;
        }



        /// <summary>
        /// Login check for the discharge-summary module. It counts userdetails_complaint rows that
        /// match the username and password, have Blocked='0' and have a Discharge_Summary level of
        /// '1' to '4'. Only a count of exactly 1 succeeds. Then a second query fills EmpName,
        /// Department and AdminPriority with the level string. A count of 0, or 2 or more, sets
        /// ReturnStatus 0 and "Invalid Login". The same job object is returned in every case.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_Discharge_Summary")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_Discharge_Summary(LicenseModel job)
        {
            MySqlCommand command = new MySqlCommand();
            MySqlDataReader myReader;
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

            // The password is compared to the stored column value inside SQL. The level test
            // accepts only the four string values '1' to '4', so any other value, such as '0',
            // fails the login.
            command = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Discharge_Summary='1' or Discharge_Summary='2' or Discharge_Summary='3' or Discharge_Summary='4')", connection);
            command.Parameters.AddWithValue("@UserName", job.UserName);
            command.Parameters.AddWithValue("@Password", job.Password);
            command.CommandType = System.Data.CommandType.Text;
            connection.Open();
            object outputValue = command.ExecuteScalar();
            // Count(*) returns one row even when nothing matches, so outputValue is normally a
            // number. This branch still makes sure the conversion below never sees null.
            if (outputValue == null)
                outputValue = 0;
            connection.Close();
            try
            {
                // The count comes back as a numeric object and is converted through its string
                // form. A count of 2 from duplicate accounts falls into the else branch.
                int noOfRows = Convert.ToInt32(outputValue.ToString());
                if (noOfRows == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This query filters by username only, without the password or Blocked
                    // conditions, so it relies on the count check above. If several rows share the
                    // username, each is read in turn and the last one's values remain in job.
                    command = new MySqlCommand("Select empname,Department,Discharge_Summary from userdetails_complaint where username=@UserName", connection);
                    command.Parameters.AddWithValue("@UserName", job.UserName);
                    connection.Open();
                    myReader = command.ExecuteReader();
                    while (myReader.Read())
                    {
                        job.EmpName = myReader["empname"].ToString();
                        job.Department = myReader["Department"].ToString();
                        // AdminPriority carries the Discharge_Summary level string, one of '1' to
                        // '4' for a user who passed the check.
                        job.AdminPriority = myReader["Discharge_Summary"].ToString();
                    }
                    connection.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (SqlException ex) { }
            return job;
        }

        /// <summary>
        /// Same flow as LoginCheck_Discharge_Summary, but eligibility and the returned level come
        /// from the CRB column instead of Discharge_Summary. Exactly one matching row gives
        /// ReturnStatus 1 plus name, department and CRB level. Any other count gives ReturnStatus 0
        /// and "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_CRB")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_CRB(LicenseModel job)
        {
            MySqlCommand command = new MySqlCommand();
            MySqlDataReader myReader;
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

            command = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (CRB='1' or CRB='2' or CRB='3' or CRB='4')", connection);
            command.Parameters.AddWithValue("@UserName", job.UserName);
            command.Parameters.AddWithValue("@Password", job.Password);
            command.CommandType = System.Data.CommandType.Text;
            connection.Open();
            object outputValue = command.ExecuteScalar();
            if (outputValue == null)
                outputValue = 0;
            connection.Close();
            try
            {
                int noOfRows = Convert.ToInt32(outputValue.ToString());
                if (noOfRows == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // Like the discharge-summary login, this reads by username alone after the
                    // count check. The last row returned for that username wins.
                    command = new MySqlCommand("Select empname,Department,CRB from userdetails_complaint where username=@UserName", connection);
                    command.Parameters.AddWithValue("@UserName", job.UserName);
                    connection.Open();
                    myReader = command.ExecuteReader();
                    while (myReader.Read())
                    {
                        job.EmpName = myReader["empname"].ToString();
                        job.Department = myReader["Department"].ToString();
                        // Here AdminPriority holds the CRB level, so callers read the same field
                        // for both modules.
                        job.AdminPriority = myReader["CRB"].ToString();
                    }
                    connection.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (SqlException ex) { }
            return job;
        }

        /// <summary>
        /// Looks up an employee name for the discharge-summary module and checks no password. The
        /// posted UserName is matched against the empno column, not the username column, and only
        /// rows with a Discharge_Summary level '1' to '4' qualify. With no match, EmpName keeps
        /// whatever the caller sent. With several matches, the last row read wins. Exceptions are
        /// discarded and job is returned either way.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_Discharge_Summary")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Discharge_Summary(LicenseModel job)
        {
            MySqlDataReader myReader;
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            try
            {
                connection.Open();
                // The @UserName parameter is compared with empno, so callers must send the
                // employee number in the UserName field.
                MySqlCommand command = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and (Discharge_Summary='1' or Discharge_Summary='2' or Discharge_Summary='3' or Discharge_Summary='4') ", connection);
                command.Parameters.AddWithValue("@UserName", job.UserName);

                myReader = command.ExecuteReader();
                while (myReader.Read())
                {
                    job.EmpName = myReader["empname"].ToString();
                }
                connection.Close();
            }
            catch (Exception ex) { }
            return job;
        }
    }
}
