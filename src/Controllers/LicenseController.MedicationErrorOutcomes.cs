/*
 * Serves HTTP POST endpoints that read a MySQL database and return either tallies or lists. Four
 * count endpoints each take a HallBookingModel, run one COUNT(*) query per category over a single
 * text column of the medication_chart_review_checklist table, and write each result into a
 * matching property of that same model before returning it. Three list endpoints build QMSModel
 * lists instead: one maps filtered patient-detail rows, and two return the distinct departments
 * seen at one location within a recent window of visit dates. No state is shared between calls,
 * since each action makes its own connection, and the actions can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using System.Net.Http.Headers;

using Newtonsoft.Json.Linq;
using OnlineModel;
namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]

    public partial class LicenseController : ApiController
    {

        /// <summary>
        /// Fills only the outcome-of-event counts on the posted model and returns that same
        /// instance, so any other properties the client sent come back unchanged. The nine queries
        /// run one after another, and each scans the Outcome_of_the_Event column for one phrase.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Outcome_of_the_event_Count")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Outcome_of_the_event_Count(HallBookingModel q)
        {

            // The catch below only rethrows. A failure in any query therefore ends the action with
            // an error, and the partly filled model is never returned.
            try
            {
                // One connection object serves all nine commands. It is opened just before each
                // ExecuteScalar and closed just after, so only one query holds the connection at a
                // time. The text given to CommonClass.getconnection decides where the queries run.
                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                object countValue;
                // LIKE with '%' on both sides matches the phrase anywhere in the column. A row
                // whose text holds several outcome phrases is counted once in each matching
                // category, so the nine totals can add up to more than the number of rows.
                MySqlCommand cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%Event have potential to cause harm%'", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                // COUNT(*) never returns NULL and yields 0 when nothing matches, so the property
                // is set to 0 rather than left unset. Convert.ToInt32 throws OverflowException
                // only if a count exceeds int.MaxValue.
                q.Event_have_potential_to_cause_harm_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%Error did not reach patient.%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Error_did_not_reach_patient_Count = Convert.ToInt32(countValue);
                // "No Harm" is also a prefix of "No Harm but requires monitoring", so rows
                // containing the longer phrase are excluded here. For example, a row reading "No
                // Harm but requires monitoring" counts 0 here and 1 in the next query, while a row
                // reading "No Harm" counts 1 here.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%No Harm%' and Outcome_of_the_Event not like '%No Harm but requires monitoring%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.No_Harm_Count = Convert.ToInt32(countValue);
                // No exclusion is needed in this direction, because the shorter "No Harm" text
                // alone cannot contain this longer phrase.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%No Harm but requires monitoring%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.No_Harm_but_requires_monitoring_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%Temporary Harm requiring treatments%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Temporary_Harm_requiring_treatments_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%Temporary harm requiring hospitalization%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Temporary_harm_requiring_hospitalization_Count = Convert.ToInt32(countValue);
                // "Permanent Harm" has no overlapping longer option in this method, so a plain
                // substring match is enough.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%Permanent Harm%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Permanent_Harm_Count = Convert.ToInt32(countValue);
                // Counts rows containing "Near Death Event". The Death query below removes these
                // same rows so that they are not counted twice.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%Near Death Event%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Near_Death_Event_Count = Convert.ToInt32(countValue);
                // Any text containing "Death" matches the first condition, including "Near Death
                // Event". The second condition removes such rows, so "Death" counts here and "Near
                // Death Event" counts only above. A row that contains both "Death" and "Near Death
                // Event" is left out of this total.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Outcome_of_the_Event like '%Death%' and Outcome_of_the_Event not like '%Near Death Event%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Death_Count = Convert.ToInt32(countValue);
            }
            catch (Exception e)
            {
                // A bare throw keeps the original stack trace. Web API then turns the exception
                // into an error response for the caller.
                throw;
            }
            // Returns the same object that was posted, now carrying the nine outcome counts.
            return q;

        }
        /// <summary>
        /// Uses the same pattern as the outcome counts, but applies it to the
        /// Possible_Causes_Contributing_Factors column with nine cause phrases. It fills and
        /// returns the posted model.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Possible_causes_and_contributing_factors_Count")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Possible_causes_and_contributing_factors_Count(HallBookingModel q)
        {

            try
            {
                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                object countValue;
                // Every cause is counted on its own with a substring match, so a row naming two
                // causes adds one to each count. None of these phrases contains another, so no
                // exclusions are needed.
                MySqlCommand cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Lack of Knowledge/Experience%'", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Lack_of_Knowledge_Experience_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Illegible Prescription%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Illegible_Prescription_Count = Convert.ToInt32(countValue);
                // The pattern must match the stored text character for character, including the
                // space after the slash. If the stored wording differs, this count stays at 0 and
                // no error is raised.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Look alike/ Sound alike medication%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Look_alike_Sound_alike_medication_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Wrong Labeling/ Instruction%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Wrong_Labeling_Instruction_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Use of abbreviations%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Use_of_abbreviations_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Unavailable patient information%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Unavailable_patient_information_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Peak hour%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Peak_hour_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Miscommunication%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Miscommunication_Count = Convert.ToInt32(countValue);
                // Like every query here, this one has no date or location filter, so each count
                // covers the whole table.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Possible_Causes_Contributing_Factors like '%Failure to Adhere to work procedure%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Failure_to_Adhere_to_work_procedure_Count = Convert.ToInt32(countValue);
            }
            catch (Exception e)
            {
                // The exception is rethrown unchanged, so callers never get a model holding only
                // some of the cause counts.
                throw;
            }
            return q;

        }
        /// <summary>
        /// Counts intervention categories from the Interventions column into the posted model,
        /// using the same open, count and close cycle for each phrase.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Interventions_Count")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Interventions_Count(HallBookingModel q)
        {

            try
            {
                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                object countValue;
                // Each of the eight queries reads the whole table, so a row listing several
                // interventions adds to each matching total.
                MySqlCommand cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Interventions like '%Administered antidote%'", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administered_antidote_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Interventions like '%Changed to Correct drug/dose/frequency%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Changed_to_Correct_drug_dose_frequency_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Interventions like '%Education/ Training Provided%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Education_Training_Provided_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Interventions like '%Communication process improved%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Communication_process_improved_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Interventions like '%Informed to staff who made error%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Informed_to_staff_who_made_error_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Interventions like '%Policy/Procedure changed/ Instituted%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Policy_Procedure_changed_Instituted_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Interventions like '%No action needed%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.No_action_needed_Count = Convert.ToInt32(countValue);
                // This pattern matches "Other" anywhere in the Interventions text, including where
                // it appears inside a longer value. The total is therefore every row whose text
                // holds that substring, not only rows where "Other" was the single entry.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Interventions like '%Other%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Other_Count = Convert.ToInt32(countValue);
            }
            catch (Exception e)
            {
                throw;
            }
            return q;

        }
        /// <summary>
        /// Counts twelve administration-error categories from the Administration_Error column into
        /// properties prefixed Administration_error_ on the posted model.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Administration_error_Count")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Administration_error_Count(HallBookingModel q)
        {

            try
            {
                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                object countValue;
                // Substring matching applies here as well, so a row holding several error types is
                // counted in each one.
                MySqlCommand cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Wrong patient%'", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Wrong_patient_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Dose omission%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Dose_omission_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Improper dose%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Improper_dose_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Wrong drug%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Wrong_drug_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Wrong dosage form%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Wrong_dosage_form_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Wrong route of administration%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Wrong_route_of_administration_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Wrong rate%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Wrong_rate_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Wrong time%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Wrong_time_Count = Convert.ToInt32(countValue);
                // The phrase is kept exactly as it is written here because LIKE compares it to the
                // stored text. Changing its spelling would change which rows match.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%No documentation of drug adminstration%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_No_documentation_of_drug_adminstration_Count = Convert.ToInt32(countValue);
                // The spaces around the slash are part of the pattern and must match the stored
                // text.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Incomplete / Improper documentation by nursing staff%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Incomplete_Improper_documentation_by_nursing_staff_Count = Convert.ToInt32(countValue);
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Documentation without administration%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Documentation_without_administration_Count = Convert.ToInt32(countValue);
                // As in the interventions method, "Other" matches wherever that substring occurs
                // in Administration_Error.
                cmd = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Administration_Error like '%Other%' ", connection);
                cmd.CommandType = CommandType.Text;
                connection.Open();
                countValue = cmd.ExecuteScalar();
                connection.Close();
                q.Administration_error_Other_Count = Convert.ToInt32(countValue);
            }
            catch (Exception e)
            {
                throw;
            }
            // Returns the posted model with the twelve administration-error counts set.
            return q;

        }

        /// <summary>
        /// Returns one QMSModel per row of ixrarex_patient_details whose visit type is 'Services',
        /// with a 1-based serial number. The posted model q is not read.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_for_IXRAREX_Corporate")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_IXRAREX_Corporate(QMSModel q)
        {
            List<QMSModel> oModelList = new List<QMSModel>();
            // The connection is created before the try block and opened inside it, so a failure to
            // open is rethrown in the same way as a query failure.
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<password>"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // Exact equality on the backtick-quoted column `Patient Visit Type` keeps only
                // rows whose value is 'Services'.
                var sql = "SELECT * FROM his_db.ixrarex_patient_details WHERE  `Patient Visit Type`='Services'";

                MySqlCommand cmd = new MySqlCommand(sql, con);

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet dd = new DataSet();
                // The connection is already open, so Fill leaves it open. The explicit Close below
                // releases it before any row is mapped.
                da.Fill(dd, "patient visit");
                // The single SELECT yields one result table, so Tables[0] is that table whatever
                // name was passed to Fill.
                dt = dd.Tables[0];

                con.Close();

                // The loop runs over every returned row in the order the database supplied them.
                // With zero rows it does not run, and an empty list is returned.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel oModel = new QMSModel();
                    // The serial number comes from the loop position, so the rows are numbered 1,
                    // 2, 3 and so on in result order.
                    oModel.SNo = i + 1;
                    oModel.UHID = dt.Rows[i]["UHID"].ToString();
                    oModel.EncounterNo = dt.Rows[i]["Visit ID"].ToString();
                    oModel.PatientName = dt.Rows[i]["PatientName"].ToString();

                    // DateTime.Parse reads the stored value through its string form using the
                    // current culture. An empty or unparseable Visit Date throws FormatException,
                    // and the catch rethrows it, so one bad row fails the whole request.
                    DateTime date1 = DateTime.Parse(dt.Rows[i]["Visit Date"].ToString());
                    // The custom format gives a two-digit day and month and a 24-hour time. For
                    // example, a visit on the 3rd of April at 9:05 pm renders as 03/04/<year>
                    // 21:05. The '/' here is replaced by the current culture's date separator.
                    oModel.Visit_Date = date1.ToString("dd/MM/yyyy HH:mm");

                    oModel.DoctorName = dt.Rows[i]["Careprovider"].ToString();
                    oModel.Department = dt.Rows[i]["Department"].ToString();
                    // The column name Locationame is used exactly as it appears in the table.
                    oModel.Location = dt.Rows[i]["Locationame"].ToString();

                    oModelList.Add(oModel);


                }
            }
            catch (Exception e)
            {
                // Rethrows, so the caller gets an error instead of a list that stops partway.
                throw;

            }

            // ToList returns a new list holding the same QMSModel objects.
            return oModelList.ToList();
        }

      
        /// <summary>
        /// Lists the distinct departments that had visits at location VALRALIN during a window
        /// ending today. Each QMSModel has only Department set, and q is not read.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Department_Info_for_OP_Followup_Updated")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info_for_OP_Followup_Updated(QMSModel q)
        {
            List<QMSModel> oModelList = new List<QMSModel>();
            // Convert Zero Datetime=True is a Connector/NET option that returns zero dates as
            // DateTime.MinValue instead of throwing when they are read.
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // BETWEEN is inclusive at both ends, so INTERVAL 7 DAY to INTERVAL 0 DAY spans
                // eight calendar days. If today is day 15, visits on days 8 through 15 count.
                // Departments in the NOT IN list, including the empty string, are dropped. A NULL
                // Department is also dropped, because NULL NOT IN (...) is never true. GROUP BY
                // with ORDER BY returns one row per department, sorted by name.
                var sql = "SELECT Department FROM `patient visit` WHERE  Locationame='VALRALIN' AND Department NOT IN ('550','Emergency Medicine','Paediatrics Emergency','Rehabilitation Medicine','Anaesthesiology and Surgical ICU','Anesthesiology','Blood Bank','Cardiac Anaesthesia','Cardiac Anaesthesia and CT ICU','Home Care','Laboratory Services and Transfusion Medicine','Multidisciplinary ICU','Neuro Anaesthesia','Neuro Rehabilitation','Paediatric Rehabilitation','Paediatrics Home Care','Physiotherapy','') AND DATE(`Visit Date`) BETWEEN (DATE_SUB(CURDATE(), INTERVAL 7 DAY))  AND (DATE_SUB(CURDATE(), INTERVAL 0 DAY))  GROUP BY Department ORDER BY Department";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet dd = new DataSet();
                da.Fill(dd, "doctormapping_to_user");
                dt = dd.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel oModel = new QMSModel();
                    // Trim removes leading and trailing whitespace from each name. Two stored
                    // names that differ only in such whitespace can therefore come back as
                    // identical entries.
                    oModel.Department = dt.Rows[i]["Department"].ToString().Trim();
                    oModelList.Add(oModel);
                }
            }
            catch (Exception e)
            {
            }
            // This line is also reached after an exception, because the catch above is empty. The
            // caller then gets whatever departments were added before the failure, often an empty
            // list, with no error.
            return oModelList.ToList();
        }
        /// <summary>
        /// Works like the VALRALIN version, but filters on location PELMELIX and uses a window that
        /// leaves out today.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Department_Info_for_OP_Followup_Updated_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info_for_OP_Followup_Updated_PELMELIX(QMSModel q)
        {
            List<QMSModel> oModelList = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();

                // The window runs from INTERVAL 7 DAY to INTERVAL 1 DAY, which is seven days
                // ending yesterday. If today is day 15, only visits on days 8 through 14 count.
                // The department exclusion list matches the VALRALIN query.
                var sql = "SELECT Department FROM `patient visit` WHERE  Locationame='PELMELIX' AND Department NOT IN ('550','Emergency Medicine','Paediatrics Emergency','Rehabilitation Medicine','Anaesthesiology and Surgical ICU','Anesthesiology','Blood Bank','Cardiac Anaesthesia','Cardiac Anaesthesia and CT ICU','Home Care','Laboratory Services and Transfusion Medicine','Multidisciplinary ICU','Neuro Anaesthesia','Neuro Rehabilitation','Paediatric Rehabilitation','Paediatrics Home Care','Physiotherapy','') AND DATE(`Visit Date`) BETWEEN (DATE_SUB(CURDATE(), INTERVAL 7 DAY))  AND (DATE_SUB(CURDATE(), INTERVAL 1 DAY))  GROUP BY Department ORDER BY Department";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet dd = new DataSet();
                da.Fill(dd, "doctormapping_to_user");
                dt = dd.Tables[0];
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel oModel = new QMSModel();
                    // Only the trimmed department name is set. Every other QMSModel property keeps
                    // its default.
                    oModel.Department = dt.Rows[i]["Department"].ToString().Trim();
                    oModelList.Add(oModel);
                }
            }
            catch (Exception e)
            {
            }
            // The empty catch above means any failure, including a failure to connect, returns a
            // possibly empty list instead of an error.
            return oModelList.ToList();
        }
    }







}
