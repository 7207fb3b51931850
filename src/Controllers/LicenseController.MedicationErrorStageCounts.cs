/*
 * Serves POST endpoints of the License API that report on two MySQL datasets. Two methods read
 * follow-up rows from qms.op_followup_data for one fixed location within an upload-date range.
 * They turn each row into a QMSModel with reformatted dates, parsed amounts and "Completed" flags.
 * Four methods count rows of his_db.medication_chart_review_checklist whose error column contains
 * each listed label, write every count into the HallBookingModel they were sent, and return it.
 * Each method builds its own connection from CommonClass.getconnection, shares no state with the
 * others, and on any exception returns whatever it had built before the failure.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Net.Http.Headers;
using System.Web;
using System.DirectoryServices;
using Newtonsoft.Json;
using System.Web.Http.Cors;
using System.Net.NetworkInformation;
using MySql.Data.MySqlClient;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    [EnableCors("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns follow-up uploads for location VALRALIN_Quametro whose upload day falls between
        /// q.FromDate and q.ToDate, both bounds inclusive. Only those two members of q are read.
        /// The result is empty when either date is null, when no rows match, or when the query
        /// itself fails.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Uploaded_Reports_Details_OP_Quametro")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Uploaded_Reports_Details_OP_Quametro(QMSModel q)
        {
            // Created before the try so that the path after the catch can still return it, holding
            // whichever rows were added before an exception.
            List<QMSModel> lstmodel = new List<QMSModel>();
            MySqlConnection MyConn2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                // Opening inside the try means a failure to connect yields an empty list rather
                // than an error response.
                MyConn2.Open();
                DateTime dt, dt2;
                DataTable dt1 = new DataTable();
                // Date() drops the time of day from Uploaded_Time before the inclusive BETWEEN
                // comparison, so an upload at any hour of the ToDate day matches when ToDate
                // carries no time part.
                MySqlCommand query = new MySqlCommand("SELECT * FROM qms.op_followup_data where Date(Uploaded_Time) between  @FromDate and @ToDate and Location='VALRALIN_Quametro' ", MyConn2);
                // A null date is sent as DBNull, and BETWEEN with a NULL bound is never true, so
                // the query then returns no rows at all.
                query.Parameters.AddWithValue("@FromDate", (object)q.FromDate ?? DBNull.Value);
                query.Parameters.AddWithValue("@ToDate", (object)q.ToDate ?? DBNull.Value);
                // Fill loads every matching row into memory; the table name given to Fill is only
                // a label, and the code reads the first table by index.
                MySqlDataAdapter da = new MySqlDataAdapter(query); DataSet ds = new DataSet(); da.Fill(ds, "er_followup_data"); dt1 = ds.Tables[0];
                // Closed once the rows are in memory; everything after this works on the DataTable
                // alone, so the loop needs no open connection.
                MyConn2.Close();
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel obj = new QMSModel();
                    // SNo is a 1-based position in the result; the query has no ORDER BY, so the
                    // numbering follows whatever order the database returns.
                    obj.SNo = i + 1;
                    obj.UHID = dt1.Rows[i]["UHID"].ToString();
                    // Column names must match op_followup_data exactly, including the space in
                    // PATIENT NAME; a missing column makes the indexer throw, which ends the list
                    // at the previous row.
                    obj.PatientName = dt1.Rows[i]["PATIENT NAME"].ToString();
                    obj.DoctorName = dt1.Rows[i]["DOCTOR"].ToString();
                    obj.Department = dt1.Rows[i]["DEPARTMENT"].ToString();
                    obj.EncounterNo = dt1.Rows[i]["ENCOUNTERNO"].ToString();
                    obj.Admission = dt1.Rows[i]["Admission_Details"].ToString();
                    // VISIT_DATE is passed through as its ToString text, so its format follows the
                    // column type and server culture, unlike the admission and upload dates below,
                    // which are reformatted.
                    obj.BillDate = dt1.Rows[i]["VISIT_DATE"].ToString();
                    obj.Country = dt1.Rows[i]["Country"].ToString();
                    obj.Procedure = dt1.Rows[i]["Procedure_Details"].ToString();
                    obj.Admission_Remarks = dt1.Rows[i]["Admission_Remarks"].ToString();
                    // Admission_Date depends on Admission_Details: "Yes" parses the stored date
                    // with the server's current culture and reformats it, so day 5 of month 3
                    // becomes "05-03-" plus the four-digit year; "No" gives "-"; any other value
                    // leaves Admission_Date unset. A date Parse cannot read throws, ending the
                    // loop and returning only the earlier rows.
                    if (obj.Admission == "Yes")
                    { dt = DateTime.Parse(dt1.Rows[i]["Admission_Date"].ToString()); obj.Admission_Date = dt.ToString("dd-MM-yyyy"); }
                    else if (obj.Admission == "No") { obj.Admission_Date = "-"; }
                    obj.Radiology = dt1.Rows[i]["Radiology_Details"].ToString();
                    obj.Lab = dt1.Rows[i]["Lab_Details"].ToString();
                    obj.Pharmacy = dt1.Rows[i]["Pharmacy_Details"].ToString();
                    obj.Procedure = dt1.Rows[i]["Procedure_Details"].ToString();
                    obj.Uploaded_By = dt1.Rows[i]["Uploaded_By"].ToString();
                    obj.Cross_Referral = dt1.Rows[i]["Cross_Referral_Details_1"].ToString();
                    // Uploaded_Time is formatted with a 24-hour clock, so 2:07 pm on day 9 of
                    // month 11 becomes "09-11-" plus the year and " 14:07". As with the admission
                    // date, a value that fails to parse stops the list at this row.
                    dt2 = DateTime.Parse(dt1.Rows[i]["Uploaded_Time"].ToString());
                    obj.Uploaded_Date = dt2.ToString("dd-MM-yyyy HH:mm");
                    // Both stored file paths are returned as plain text; a NULL path becomes an
                    // empty string.
                    obj.FileName = dt1.Rows[i]["Upload_File_Path1"].ToString();
                    obj.FileName2 = dt1.Rows[i]["Upload_File_Path2"].ToString();
                    // A NULL column turns into "" through ToString, so the empty check skips
                    // conversion and the model keeps its default amount. If the column yields a
                    // decimal, Convert.ToInt32 rounds to the nearest even integer, so 12.5 becomes
                    // 12 and 13.5 becomes 14; text that is not a whole number throws.
                    if (dt1.Rows[i]["OP_Pharmacy_Value"].ToString() != "") { obj.OP_Pharmacy_Value = Convert.ToInt32(dt1.Rows[i]["OP_Pharmacy_Value"]); }
                    // Bill_Value is read like the other amounts but, unlike them, has no matching
                    // Done flag below.
                    if (dt1.Rows[i]["Bill_Value"].ToString() != "") { obj.Bill_Value = Convert.ToInt32(dt1.Rows[i]["Bill_Value"]); }
                    if (dt1.Rows[i]["Radiology_Value"].ToString() != "") { obj.Radiology_Value = Convert.ToInt32(dt1.Rows[i]["Radiology_Value"]); }
                    if (dt1.Rows[i]["Lab_Value"].ToString() != "") { obj.Lab_Value = Convert.ToInt32(dt1.Rows[i]["Lab_Value"]); }
                    if (dt1.Rows[i]["Procedure_Value"].ToString() != "") { obj.Procedure_Value = Convert.ToInt32(dt1.Rows[i]["Procedure_Value"]); }
                    // A flag becomes "Completed" only when the column has a value and the parsed
                    // amount is zero or more: 0 gives Completed, while -5 or a NULL column leaves
                    // the flag unset. Repeating the empty check keeps the model's default amount
                    // from counting as done when the column was NULL.
                    if (obj.OP_Pharmacy_Value >= 0 && dt1.Rows[i]["OP_Pharmacy_Value"].ToString() != "") { obj.Pharmacy_Done = "Completed"; }
                    if (obj.Radiology_Value >= 0 && dt1.Rows[i]["Radiology_Value"].ToString() != "") { obj.Radiology_Done = "Completed"; }
                    if (obj.Lab_Value >= 0 && dt1.Rows[i]["Lab_Value"].ToString() != "") { obj.Lab_Done = "Completed"; }
                    if (obj.Procedure_Value >= 0 && dt1.Rows[i]["Procedure_Value"].ToString() != "") { obj.Procedure_Done = "Completed"; }
                    MyConn2.Close();
                    lstmodel.Add(obj);
                }
                MyConn2.Close();
            }
            catch (Exception ex) { }
            // Reached both on success and after any exception discarded by the empty catch, so a
            // failed query and a range with no uploads both come back as an empty list.
            return lstmodel;
        }
        /// <summary>
        /// Same row mapping as the Quametro endpoint, differing only in the location filter
        /// MGMHC-PHC; a change to column handling in one method must be repeated in the other to
        /// keep both reports alike.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Uploaded_Reports_Details_PHC")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Uploaded_Reports_Details_PHC(QMSModel q)
        {
            List<QMSModel> lstmodel = new List<QMSModel>();
            MySqlConnection MyConn2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                MyConn2.Open();
                DateTime dt, dt2;
                DataTable dt1 = new DataTable();
                // Only the Location literal differs from the Quametro query; null or inclusive
                // date bounds behave the same way.
                MySqlCommand query = new MySqlCommand("SELECT * FROM qms.op_followup_data where Date(Uploaded_Time) between  @FromDate and @ToDate and Location='MGMHC-PHC' ", MyConn2);
                query.Parameters.AddWithValue("@FromDate", (object)q.FromDate ?? DBNull.Value);
                query.Parameters.AddWithValue("@ToDate", (object)q.ToDate ?? DBNull.Value);
                MySqlDataAdapter da = new MySqlDataAdapter(query); DataSet ds = new DataSet(); da.Fill(ds, "er_followup_data"); dt1 = ds.Tables[0];
                MyConn2.Close();
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    QMSModel obj = new QMSModel();
                    obj.SNo = i + 1;
                    obj.UHID = dt1.Rows[i]["UHID"].ToString();
                    obj.PatientName = dt1.Rows[i]["PATIENT NAME"].ToString();
                    obj.DoctorName = dt1.Rows[i]["DOCTOR"].ToString();
                    obj.Department = dt1.Rows[i]["DEPARTMENT"].ToString();
                    obj.EncounterNo = dt1.Rows[i]["ENCOUNTERNO"].ToString();
                    obj.Admission = dt1.Rows[i]["Admission_Details"].ToString();
                    obj.BillDate = dt1.Rows[i]["VISIT_DATE"].ToString();
                    obj.Country = dt1.Rows[i]["Country"].ToString();
                    obj.Procedure = dt1.Rows[i]["Procedure_Details"].ToString();
                    obj.Admission_Remarks = dt1.Rows[i]["Admission_Remarks"].ToString();
                    if (obj.Admission == "Yes")
                    { dt = DateTime.Parse(dt1.Rows[i]["Admission_Date"].ToString()); obj.Admission_Date = dt.ToString("dd-MM-yyyy"); }
                    else if (obj.Admission == "No") { obj.Admission_Date = "-"; }
                    obj.Radiology = dt1.Rows[i]["Radiology_Details"].ToString();
                    obj.Lab = dt1.Rows[i]["Lab_Details"].ToString();
                    obj.Pharmacy = dt1.Rows[i]["Pharmacy_Details"].ToString();
                    obj.Procedure = dt1.Rows[i]["Procedure_Details"].ToString();
                    obj.Uploaded_By = dt1.Rows[i]["Uploaded_By"].ToString();
                    obj.Cross_Referral = dt1.Rows[i]["Cross_Referral_Details_1"].ToString();
                    dt2 = DateTime.Parse(dt1.Rows[i]["Uploaded_Time"].ToString());
                    obj.Uploaded_Date = dt2.ToString("dd-MM-yyyy HH:mm");
                    obj.FileName = dt1.Rows[i]["Upload_File_Path1"].ToString();
                    obj.FileName2 = dt1.Rows[i]["Upload_File_Path2"].ToString();
                    if (dt1.Rows[i]["OP_Pharmacy_Value"].ToString() != "") { obj.OP_Pharmacy_Value = Convert.ToInt32(dt1.Rows[i]["OP_Pharmacy_Value"]); }
                    if (dt1.Rows[i]["Bill_Value"].ToString() != "") { obj.Bill_Value = Convert.ToInt32(dt1.Rows[i]["Bill_Value"]); }
                    if (dt1.Rows[i]["Radiology_Value"].ToString() != "") { obj.Radiology_Value = Convert.ToInt32(dt1.Rows[i]["Radiology_Value"]); }
                    if (dt1.Rows[i]["Lab_Value"].ToString() != "") { obj.Lab_Value = Convert.ToInt32(dt1.Rows[i]["Lab_Value"]); }
                    if (dt1.Rows[i]["Procedure_Value"].ToString() != "") { obj.Procedure_Value = Convert.ToInt32(dt1.Rows[i]["Procedure_Value"]); }
                    if (obj.OP_Pharmacy_Value >= 0 && dt1.Rows[i]["OP_Pharmacy_Value"].ToString() != "") { obj.Pharmacy_Done = "Completed"; }
                    if (obj.Radiology_Value >= 0 && dt1.Rows[i]["Radiology_Value"].ToString() != "") { obj.Radiology_Done = "Completed"; }
                    if (obj.Lab_Value >= 0 && dt1.Rows[i]["Lab_Value"].ToString() != "") { obj.Lab_Done = "Completed"; }
                    if (obj.Procedure_Value >= 0 && dt1.Rows[i]["Procedure_Value"].ToString() != "") { obj.Procedure_Done = "Completed"; }
                    MyConn2.Close();
                    lstmodel.Add(obj);
                }
                MyConn2.Close();
            }
            catch (Exception ex) { }
            return lstmodel;
        }
        /// <summary>
        /// Fills q with how many checklist rows mention each prescribing-error label, then returns
        /// that same object. No field of q is used as a filter, so each count covers the whole
        /// table regardless of any dates the caller sends.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Prescribing_Error_Count")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Prescribing_Error_Count(HallBookingModel q)
        {
            try
            {
                // One connection object is reused for all fifteen queries, opened just before and
                // closed just after each ExecuteScalar call.
                MySqlConnection MyConn2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db")); object count;
                // LIKE with wildcards on both sides matches the label anywhere in the column, so a
                // row listing several errors adds one to each of their counts, and the counts can
                // sum to more than the number of rows.
                MySqlCommand SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Incorrect drug selection%'", MyConn2);
                // count(*) comes back as a 64-bit integer; Convert.ToInt32 narrows it and throws
                // only for a count above Int32.MaxValue.
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Incorrect_drug_selection_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%No/ Wrong dose%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.No_Wrong_dose_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%No/ Wrong Frequency%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.No_Wrong_Frequency_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%No/ wrong Route%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.No_Wrong_Route_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%No/ Wrong Concentration%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.No_Wrong_Concentration_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%No/ Wrong rate of administration%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.No_Wrong_rate_of_administration_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Drug allergies not documented%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Drug_allergies_not_documented_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Illegible Handwriting%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Illegible_Handwriting_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Non approved abbreviations%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Non_approved_abbreviations_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Non usage of capital letters%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Non_usage_of_capital_letters_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Non usage of Generic names%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Non_usage_of_Generic_names_Count = Convert.ToInt32(count);


                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Non modification of drug dose keeping in mind drug-drug interaction%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Non_modification_of_drug_dose_keeping_in_mind_drug_drug_interaction_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Non modification of time of drug administration/ dose/ food drug interaction%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Non_modification_of_time_of_drug_administration_dose_food_drug_interaction_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%Non authorized or Not signed%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Non_authorized_or_Not_signed_Count = Convert.ToInt32(count);

                // Any row whose Prescribing_Error contains "None" anywhere, even inside longer
                // text, lands in None_Count; labels such as "Non usage" do not contain that word
                // and are not counted here.
                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Prescribing_Error like '%None%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.None_Count = Convert.ToInt32(count);

            }
            catch (Exception ex) { }
            // If a query fails, the counts set before it keep their new values, the rest keep
            // whatever the caller sent, and q is returned either way.
            return q;
        }

        /// <summary>
        /// Counts rows per dispensing-error label across the whole checklist table with seven
        /// queries, writing each result into q.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Dispensing_Error_Count")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Dispensing_Error_Count(HallBookingModel q)
        {
            try
            {
                MySqlConnection MyConn2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db")); object count;
                MySqlCommand SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Dispensing_Error like '%Wrong drug dispensed%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Wrong_drug_dispensed_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Dispensing_Error like '%Wrong dose dispensed%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Wrong_dose_dispensed_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Dispensing_Error like '%Wrong formulation dispensed%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Wrong_formulation_dispensed_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Dispensing_Error like '%Expired/near expiry drugs dispensed%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Expired_near_expiry_drugs_dispensed_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Dispensing_Error like '%No/ wrong labelling%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.No_wrong_labelling_Count = Convert.ToInt32(count);

                // This result goes into a field without the _Count suffix the other counters use;
                // the value stored is still a row count.
                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Dispensing_Error like '%Generic or class substitute done without consultation with the prescribing doctor%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Generic_or_class_substitute_done_without_consultation_with_the_prescribing_doctor = Convert.ToInt32(count);

                // Counted independently of the Prescribing_Error None count, so one row can add to
                // both.
                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Dispensing_Error like '%None%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Dispensing_Error_None_Count = Convert.ToInt32(count);

            }
            catch (Exception ex) { }
            return q;
        }

        /// <summary>
        /// Counts rows per monitoring-error label in Monitoring_Errors with five queries run one
        /// after another on the same connection, again over the whole table.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Monitoring_Error_Count")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Monitoring_Error_Count(HallBookingModel q)
        {
            try
            {
                MySqlConnection MyConn2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db")); object count;
                // Hyphens are literal in LIKE, since only % and _ are wildcards, so this matches
                // any text containing Drug-Drug Interaction.
                MySqlCommand SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Monitoring_Errors like '%Drug-Drug Interaction%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Drug_Drug_Interaction_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Monitoring_Errors like '%Drug-Food Interaction%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Drug_Food_Interaction_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Monitoring_Errors like '%Serum Electrolytes%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close();
                q.Serum_Electrolytes_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Monitoring_Errors like '%ECG Changes%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.ECG_Changes_Count = Convert.ToInt32(count);

                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Monitoring_Errors like '%None%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Monitoring_Errors_None_Count = Convert.ToInt32(count);

            }
            catch (Exception ex) { }
            return q;
        }

        /// <summary>
        /// Counts rows by whether Did_the_error_reach_the_patient contains Yes or No. The two
        /// queries run independently, so a value holding both substrings is counted twice and one
        /// holding neither is counted in neither; the totals need not add up to the row count.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Error_reach_the_patient_Count")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Error_reach_the_patient_Count(HallBookingModel q)
        {
            try
            {
                MySqlConnection MyConn2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db")); object count;
                MySqlCommand SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Did_the_error_reach_the_patient like '%Yes%'", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Error_reach_the_patient_Yes_Count = Convert.ToInt32(count);

                // '%No%' is a substring test, so any value with No inside it is counted too; a
                // value of None, for example, would match here.
                SqlCom = new MySqlCommand("Select count(*) FROM his_db.medication_chart_review_checklist where Did_the_error_reach_the_patient like '%No%' ", MyConn2);
                SqlCom.CommandType = CommandType.Text; MyConn2.Open(); count = SqlCom.ExecuteScalar(); MyConn2.Close(); q.Error_reach_the_patient_No_Count = Convert.ToInt32(count);
            }
            catch (Exception ex) { }
            // Returns q after both counts, or after the first failure with only the counts set
            // before it updated.
            return q;
        }

    }
}
