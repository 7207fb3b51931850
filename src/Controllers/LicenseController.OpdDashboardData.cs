/*
 * Three POST endpoints build one outpatient dashboard row per doctor and department for the
 * FromDate–ToDate range in the posted IncidentModel. The first two group the `patient visit` table
 * by department and care provider for one Locationame each, then run ten COUNT queries per group
 * against qms.op_followup_data on a second connection and store each result as text on the row.
 * The third reads the same fields from one call to the stored procedure Get_Dash_Board_Data_OPD.
 * Every method catches any exception and returns the list as built up to that point, which may be
 * empty.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.DirectoryServices;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Data;
using MySql.Data.MySqlClient;
using System.Web.Http;
using System.Data.SqlClient;
using System.Web.Http.Cors;


namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Builds the dashboard for Locationame 'VALRALIN'. It makes one grouped read over Con,
        /// then loops over the groups and runs ten follow-up counts on Con1 for each one. A range
        /// of N doctor/department groups therefore costs 1 + 10·N queries. Only the entry count is
        /// narrowed by department. The admission, radiology, lab, procedure and pharmacy counts
        /// match on doctor alone, so a doctor listed under two departments gets the same values for
        /// those eight fields in both rows.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Data_for_Dashboard_OPD_New_Changes_Updated")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.IncidentModel> Get_Data_for_Dashboard_OPD_New_Changes_Updated(OnlineModel.IncidentModel q)
        {
            // Result list. The try block fills it and the method returns it, including when the
            // catch block is reached part-way through.
            List<OnlineModel.IncidentModel> Cnt = new List<OnlineModel.IncidentModel>();

            // Con serves only the grouped `patient visit` read and stays open for the whole loop.
            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_PASSWORD;Convert Zero Datetime=True"));
            // Con1 serves the per-row counts and is opened and closed around each one.
            MySqlConnection Con1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                // Only Con is opened here. Con1 stays closed until the first count inside the
                // loop.
                Con.Open();

                DataTable dt = new DataTable();
                // Each output row is one DEPARTMENT and Careprovider pair within the range,
                // excluding inpatient visits, the listed departments and blank providers.
                // Total_Patient_Count counts distinct UHIDs, so one patient seen three times by a
                // doctor adds 1. In Service_count the CASE yields NULL for any visit type other
                // than 'SERVICES', and COUNT skips NULLs, so only SERVICES rows add to it.
                MySqlCommand com = new MySqlCommand("SELECT `Visit ID`,Careprovider AS Doctor,DEPARTMENT,COUNT(DISTINCT UHID) AS 'Total_Patient_Count',(SELECT COUNT(CASE WHEN(`Patient Visit Type`='SERVICES') THEN `Patient Visit Type` END)) AS `Service_count`  FROM `patient visit` WHERE DATE(`Visit Date`) BETWEEN @FromDate AND @ToDate AND Locationame = 'VALRALIN' AND `Patient Visit Type`!='Inpatient' AND DEPARTMENT != 'PREVENTIVE HEALTH CARE' AND DEPARTMENT NOT IN('', 'Emergency Medicine', 'Paediatrics Emergency', 'Rehabilitation Medicine', 'Anaesthesiology and Surgical ICU', 'Anesthesiology', 'Blood Bank', 'Cardiac Anaesthesia', 'Cardiac Anaesthesia and CT ICU', 'Home Care', 'Laboratory Services and Transfusion Medicine', 'Multidisciplinary ICU', 'Neuro Anaesthesia', 'Neuro Rehabilitation', 'Paediatric Rehabilitation', 'Paediatrics Home Care', 'Physiotherapy') AND Careprovider != '' GROUP BY DEPARTMENT, Careprovider; ", Con);
                com.CommandType = CommandType.Text;
                // MySqlCommand.CommandTimeout is in seconds, so this allows the grouped query up
                // to 300000 seconds.
                com.CommandTimeout = 300000;
                // FromDate and ToDate are bound as parameters rather than spliced into the SQL.
                // The same two values are reused in every count below.
                com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                MySqlDataAdapter sda = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();
                // Fill runs the query on the already-open Con and leaves it open, because an
                // adapter leaves a connection in the state it found it. The rows land in a table
                // named "Department".
                sda.Fill(ds, "Department");

                // Tables[0] is the "Department" table filled above. An empty result gives zero
                // rows, so the loop is skipped and an empty list is returned.
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.IncidentModel c = new OnlineModel.IncidentModel();
                    // Sno is a 1-based position in the order the grouped query returned. The third
                    // row gets Sno 3.
                    c.Sno = i + 1;
                    c.DoctorName = dt.Rows[i]["Doctor"].ToString();
                    // The query returns the column as DEPARTMENT. DataTable falls back to a
                    // case-insensitive column lookup, so "Department" still finds it.
                    c.Department = dt.Rows[i]["Department"].ToString();
                    c.Total_Patients = dt.Rows[i]["Total_Patient_Count"].ToString();
                    // Both counts are copied as text. A DBNull value would become an empty string.
                    c.Service_Count = dt.Rows[i]["Service_count"].ToString();


                    // Entry count for this doctor in this department. STR_TO_DATE parses the
                    // stored day-month-year text, and DATE_FORMAT rewrites it as year-month-day
                    // text, which BETWEEN then compares with the two parameters. A Visit_Date that
                    // does not parse gives NULL, so that row is not counted.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where DATE_FORMAT(STR_TO_DATE(`Visit_Date`,'%d-%m-%Y'),'%Y-%m-%d') BETWEEN @FromDate AND @ToDate and Doctor= @Doctor and Department=@Department ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    // The doctor and department values come from the current grouped row, so the
                    // match is on exact text as the visit table stores it.
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    com.Parameters.Add(new MySqlParameter("@Department", dt.Rows[i]["Department"].ToString()));
                    // Con1 is opened right before the scalar read and closed right after it.
                    // Opening a MySqlConnection that is already open throws, so each Open must be
                    // paired with the Close that follows the read before the next query starts.
                    Con1.Open();
                    // ExecuteScalar returns the single COUNT(*) value. When it gives null, the
                    // next line substitutes 0, so the field holds "0" instead of failing on
                    // ToString.
                    Object Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Entry_Count = Id.ToString();
                    Con1.Close();


                    // Admission count: rows for this doctor whose Admission_Details is 'Yes' or
                    // 'Completed'. The same date conversion and range apply. The department is not
                    // part of this filter.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Admission_Details = 'Yes' or Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Admission_Count = Id.ToString();
                    Con1.Close();


                    // Admission done: only 'Completed'. That value is also included in the count
                    // above, so for the same doctor and range Admission_Done never exceeds
                    // Admission_Count.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Admission_Done = Id.ToString();
                    Con1.Close();


                    // Radiology count: Radiology_Details equal to 'Yes' or 'Completed' for this
                    // doctor within the range.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Radiology_Details = 'Yes' or Radiology_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Radiology_Count = Id.ToString();
                    Con1.Close();


                    // Radiology done counts rows with a non-empty Radiology_Value. In SQL, NULL !=
                    // '' is NULL rather than true, so rows with a NULL value are left out as well
                    // as those with an empty string.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Radiology_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Radiology_Done = Id.ToString();
                    Con1.Close();


                    // Lab count uses the same 'Yes' or 'Completed' test on Lab_Details.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Lab_Details = 'Yes' or Lab_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Lab_Count = Id.ToString();
                    Con1.Close();


                    // Lab done counts rows whose Lab_Value is neither empty nor NULL.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Lab_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Lab_Done = Id.ToString();
                    Con1.Close();


                    // Procedures count uses the 'Yes' or 'Completed' test on Procedure_Details.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Procedure_Details = 'Yes' or Procedure_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Procedures_Count = Id.ToString();
                    Con1.Close();


                    // Procedures done counts rows whose Procedure_Value is neither empty nor NULL.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Procedure_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Procedures_Done = Id.ToString();
                    Con1.Close();


                    // Pharmacy count uses the 'Yes' or 'Completed' test on Pharmacy_Details.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Pharmacy_Details = 'Yes' or Pharmacy_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Pharmacy_Count = Id.ToString();
                    Con1.Close();


                    // Pharmacy done reads the column OP_Pharmacy_Value, not one named
                    // Pharmacy_Value. It counts rows where that column is neither empty nor NULL.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (OP_Pharmacy_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.CommandTimeout = 300000;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Pharmacy_Done = Id.ToString();
                    Con1.Close();


                    // The row is added only after all ten counts succeed. An exception in any of
                    // them skips this add, and rows added earlier stay in the list.
                    Cnt.Add(c);


                }

                // Con is closed only after the loop finishes without an exception.
                Con.Close();
            }
            catch (Exception)
            {
            }
            // Reached both after success and after the catch block, so callers get either the full
            // list or a partial one with no sign of the failure.
            return Cnt;
        }

        /// <summary>
        /// Same flow as the 'VALRALIN' endpoint, but for Locationame 'PELMELIX'. No CommandTimeout
        /// is set here, so every query uses the command's default. The entry count matches on
        /// doctor only, while the other endpoint matches on doctor and department.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Data_for_Dashboard_OPD_New_Changes_Updated_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.IncidentModel> Get_Data_for_Dashboard_OPD_New_Changes_Updated_PELMELIX(OnlineModel.IncidentModel q)
        {
            List<OnlineModel.IncidentModel> Cnt = new List<OnlineModel.IncidentModel>();

            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_PASSWORD;Convert Zero Datetime=True"));
            MySqlConnection Con1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                Con.Open();

                DataTable dt = new DataTable();
                // Identical to the other grouped query except for the Locationame value. The same
                // exclusions, distinct-UHID count and SERVICES count apply.
                MySqlCommand com = new MySqlCommand("SELECT `Visit ID`,Careprovider AS Doctor,DEPARTMENT,COUNT(DISTINCT UHID) AS 'Total_Patient_Count',(SELECT COUNT(CASE WHEN(`Patient Visit Type`='SERVICES') THEN `Patient Visit Type` END)) AS `Service_count`  FROM `patient visit` WHERE DATE(`Visit Date`) BETWEEN @FromDate AND @ToDate AND Locationame = 'PELMELIX' AND `Patient Visit Type`!='Inpatient' AND DEPARTMENT != 'PREVENTIVE HEALTH CARE' AND DEPARTMENT NOT IN('', 'Emergency Medicine', 'Paediatrics Emergency', 'Rehabilitation Medicine', 'Anaesthesiology and Surgical ICU', 'Anesthesiology', 'Blood Bank', 'Cardiac Anaesthesia', 'Cardiac Anaesthesia and CT ICU', 'Home Care', 'Laboratory Services and Transfusion Medicine', 'Multidisciplinary ICU', 'Neuro Anaesthesia', 'Neuro Rehabilitation', 'Paediatric Rehabilitation', 'Paediatrics Home Care', 'Physiotherapy') AND Careprovider != '' GROUP BY DEPARTMENT, Careprovider; ", Con);
                com.CommandType = CommandType.Text;
                // With no timeout assigned above, the grouped read is bound by the provider's
                // default command timeout.
                com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                MySqlDataAdapter sda = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();
                // Fill leaves Con open for the loop, just as it does in the first endpoint.
                sda.Fill(ds, "Department");

                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.IncidentModel c = new OnlineModel.IncidentModel();
                    // Sno numbering restarts at 1 for each request.
                    c.Sno = i + 1;
                    c.DoctorName = dt.Rows[i]["Doctor"].ToString();
                    c.Department = dt.Rows[i]["Department"].ToString();
                    c.Total_Patients = dt.Rows[i]["Total_Patient_Count"].ToString();
                    c.Service_Count = dt.Rows[i]["Service_count"].ToString();


                    // Entry count filtered by date and doctor only. A doctor who appears under two
                    // departments gets the same Entry_Count in both rows.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where DATE_FORMAT(STR_TO_DATE(`Visit_Date`,'%d-%m-%Y'),'%Y-%m-%d') BETWEEN @FromDate AND @ToDate and Doctor= @Doctor ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    // Same open/close pairing on Con1 as in the first endpoint, repeated for each
                    // of the ten counts.
                    Con1.Open();
                    Object Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Entry_Count = Id.ToString();
                    Con1.Close();


                    // Admission count for 'Yes' or 'Completed'. The following nine counts mirror
                    // the first endpoint field for field.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Admission_Details = 'Yes' or Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Admission_Count = Id.ToString();
                    Con1.Close();


                    // 'Completed' alone, so this value never exceeds the admission count above.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Admission_Done = Id.ToString();
                    Con1.Close();


                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Radiology_Details = 'Yes' or Radiology_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Radiology_Count = Id.ToString();
                    Con1.Close();


                    // NULL and empty Radiology_Value rows are both excluded.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Radiology_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Radiology_Done = Id.ToString();
                    Con1.Close();


                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Lab_Details = 'Yes' or Lab_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Lab_Count = Id.ToString();
                    Con1.Close();


                    // NULL and empty Lab_Value rows are both excluded.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Lab_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Lab_Done = Id.ToString();
                    Con1.Close();


                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Procedure_Details = 'Yes' or Procedure_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Procedures_Count = Id.ToString();
                    Con1.Close();


                    // NULL and empty Procedure_Value rows are both excluded.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Procedure_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Procedures_Done = Id.ToString();
                    Con1.Close();


                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Pharmacy_Details = 'Yes' or Pharmacy_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Pharmacy_Count = Id.ToString();
                    Con1.Close();


                    // Pharmacy done again reads OP_Pharmacy_Value.
                    com = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (OP_Pharmacy_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", Con1);
                    com.CommandType = CommandType.Text;
                    com.Parameters.Add(new MySqlParameter("@FromDate", q.FromDate));
                    com.Parameters.Add(new MySqlParameter("@ToDate", q.ToDate));
                    com.Parameters.Add(new MySqlParameter("@Doctor", dt.Rows[i]["Doctor"].ToString()));
                    Con1.Open();
                    Id = com.ExecuteScalar();
                    if (Id == null)
                        Id = 0;
                    c.Pharmacy_Done = Id.ToString();
                    Con1.Close();


                    // Added only after all ten counts succeed.
                    Cnt.Add(c);


                }

                Con.Close();
            }
            catch (Exception)
            {
            }
            // Returns the full list or the rows built before an exception.
            return Cnt;
        }


        /// <summary>
        /// Loads all dashboard fields from the result of one stored procedure call on the qms
        /// connection, with no per-row queries. It filters by no Locationame itself. Every field is
        /// copied as text from the procedure's columns by name.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Data_for_Dashboard_OPD_New_Changes")]
        [ActionName("CurrentMonth")]
        public List<OnlineModel.IncidentModel> Get_Data_for_Dashboard_OPD_New_Changes(OnlineModel.IncidentModel q)
        {
            List<OnlineModel.IncidentModel> Cnt = new List<OnlineModel.IncidentModel>();

            // A single connection serves the procedure call.
            MySqlConnection Con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {

                Con.Open();
                DataTable dt = new DataTable();
                // Get_Dash_Board_Data_OPD is called as a stored procedure, so the command text is
                // the procedure name and not SQL.
                MySqlCommand com = new MySqlCommand("Get_Dash_Board_Data_OPD", Con);
                com.CommandType = CommandType.StoredProcedure;
                // The names carry no "@", and the provider matches them to the procedure's
                // parameters by name. FromDate and ToDate are passed as given in q.
                com.Parameters.Add(new MySqlParameter("FromDate", q.FromDate));
                com.Parameters.Add(new MySqlParameter("ToDate", q.ToDate));
                MySqlDataAdapter sda = new MySqlDataAdapter(com);
                DataSet ds = new DataSet();
                // Fill on the open connection keeps it open until the Close after the loop.
                sda.Fill(ds, "Department");

                // The procedure's first result set is the only one read. If it returns no rows,
                // the list comes back empty.
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.IncidentModel c = new OnlineModel.IncidentModel();
                    c.Sno = i + 1;
                    // Each column is looked up by name. A column missing from the procedure's
                    // result makes the indexer throw, the catch block swallows it, and the list
                    // returned holds only the rows completed before that.
                    c.DoctorName = dt.Rows[i]["Doctor"].ToString();
                    c.Total_Patients = dt.Rows[i]["Total_Patient_Count"].ToString();
                    c.Service_Count = dt.Rows[i]["Service_count"].ToString();
                    // Entry_count is read already aggregated, so the doctor/department rules used
                    // by the other two endpoints do not apply here.
                    c.Entry_Count = dt.Rows[i]["Entry_count"].ToString();
                    c.Department = dt.Rows[i]["Department"].ToString();
                    c.Admission_Count = dt.Rows[i]["Admission_Count"].ToString();
                    // The procedure's "_Done_Count" columns fill the model's "_Done" fields. The
                    // names differ, so a renamed column must be changed here as well.
                    c.Admission_Done = dt.Rows[i]["Admission_Done_Count"].ToString();
                    c.Radiology_Count = dt.Rows[i]["Radiology_Count"].ToString();
                    c.Radiology_Done = dt.Rows[i]["Radiology_Done_Count"].ToString();
                    c.Lab_Count = dt.Rows[i]["Lab_Count"].ToString();
                    c.Lab_Done = dt.Rows[i]["Lab_Done_Count"].ToString();
                    // The "Procedure_" columns map to the model's "Procedures_" fields.
                    c.Procedures_Count = dt.Rows[i]["Procedure_Count"].ToString();
                    c.Procedures_Done = dt.Rows[i]["Procedure_Done_Count"].ToString();
                    c.Pharmacy_Count = dt.Rows[i]["Pharmacy_Count"].ToString();
                    c.Pharmacy_Done = dt.Rows[i]["Pharmacy_Done_Count"].ToString();


                    Cnt.Add(c);


                }

                // Con is closed only when the loop completes without an exception.
                Con.Close();
            }
            catch (Exception)
            {
            }
            // Returns the full list or a partial or empty one, with no error reported to the
            // caller.
            return Cnt;
        }
    }
}
