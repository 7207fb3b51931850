/*
 * Web API endpoints that turn follow-up records in MySQL into lists of report models for the
 * caller. Get_Dashboard_Details_for_PHC reads per-care-provider patient counts from one database.
 * For each provider it then runs fourteen COUNT queries against qms.op_followup_data on a second
 * connection, opened and closed around each query, to fill request and completion counts for
 * admission, radiology, lab, procedures and pharmacy. The three Get_Uploaded_Reports_Details
 * methods each load one filtered table and copy every row field by field into a QMSModel,
 * reformatting dates, converting numeric value columns and marking a service "Completed" when its
 * value column holds a value. Every method builds its list in order and returns whatever it holds
 * when an exception ends the work.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Data;
using System.Web;
using System.Web.Http;
using OnlineModel;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.DirectoryServices.AccountManagement;
using MySql.Data.MySqlClient;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using System.Web.Http.Results;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Configuration;
using System.Web.Http.Cors;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography.X509Certificates;

namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Answers POST on its own route; all four actions here share the ActionName
        /// "CurrentMonth", so the Route attribute is what tells them apart. Reads FromDate and
        /// ToDate from the posted model and returns one IncidentModel per care provider found in
        /// the visit data.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Dashboard_Details_for_PHC")]
        [ActionName("CurrentMonth")]

        public List<IncidentModel> Get_Dashboard_Details_for_PHC(IncidentModel q)
        {
            // Filled in the order the first query returns providers; on an exception it still
            // holds every provider finished before the failure.
            List<IncidentModel> li = new List<IncidentModel>();
            // dcon only serves the distinct-patient query below; every follow-up count runs on
            // dcon1.
            MySqlConnection dcon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=his_reader;database=his;password=<password>;Convert Zero Datetime=True"));
            // dcon1 is not opened here; each count query opens it just before ExecuteScalar and
            // closes it right after, so it is closed between queries when they succeed.
            MySqlConnection dcon1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                // The first query reads visits from dcon, while all follow-up counts read rows
                // from qms.op_followup_data on dcon1.
                dcon.Open();
                DataTable dt = new DataTable();
                // Counts distinct UHIDs per Careprovider for the Preventive Health Care
                // department, leaving out inpatient visits. DATE() drops the time part so the
                // inclusive BETWEEN covers whole days: a visit late on ToDate still counts.
                // DEPARTMENT is not grouped, but the WHERE clause fixes it to one value.
                MySqlCommand cmd = new MySqlCommand("SELECT Careprovider,DEPARTMENT,COUNT(DISTINCT UHID) AS 'Total_Patient_Count' FROM `patient visit` WHERE DATE(`Visit Date`) between @FromDate and @ToDate AND Department='Preventive Health Care' AND `Patient Visit Type`!='Inpatient' GROUP BY Careprovider ", dcon);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The table name given to Fill is only a label; the code reads the first table of
                // the DataSet.
                sda.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                // Each pass runs fourteen scalar queries for one provider, so with 10 providers
                // the method makes 141 database calls.
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    IncidentModel m = new IncidentModel();
                    // SNo is a 1-based running number: the third provider row gets 3.
                    m.SNo = i + 1;
                    m.DoctorName = dt.Rows[i]["Careprovider"].ToString();
                    m.Total_Patients = dt.Rows[i]["Total_Patient_Count"].ToString();
                    // Reads "Department" while the query aliases nothing for DEPARTMENT; DataRow
                    // column lookup ignores case here, so this finds that column.
                    m.Department = dt.Rows[i]["Department"].ToString();                    
                    // VISIT_DATE in the follow-up table is day-month-year text, so STR_TO_DATE
                    // parses it and DATE_FORMAT rewrites it as year-month-day. Only then can
                    // BETWEEN compare it with FromDate and ToDate the same way as the visit query
                    // above.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate  ", dcon1);
                    // Doctor must equal the Careprovider text from the other database exactly; a
                    // provider spelled differently there gets zero for every count.
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    object iss = cmd.ExecuteScalar();
                    // Guards ToString against a null scalar by turning it into 0, so the count
                    // fields never receive a null.
                    if (iss == null) { iss = 0; }
                    // Entry_Count1 is the total of follow-up rows for this doctor in range and is
                    // stored as an int, unlike the other counts, which are stored as strings.
                    m.Entry_Count1 = Convert.ToInt32(iss.ToString());
                    dcon1.Close();

                    // Admission_Count counts rows whose Admission_Details is 'Yes' or 'Completed'.
                    // The next query counts only 'Completed', so Admission_Done can never exceed
                    // Admission_Count.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Admission_Details = 'Yes' or Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Admission_Count = iss.ToString();
                    dcon1.Close();

                    // Admission_Done is the 'Completed' subset of the rows counted just above.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Admission_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Admission_Done = iss.ToString();
                    dcon1.Close();

                    //Radiology starts here

                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Radiology_Details = 'Yes' or Radiology_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Radiology_Count = iss.ToString();
                    dcon1.Close();

                    // Radiology_Done is based on the value column rather than the status column: a
                    // row counts when Radiology_Value is non-empty. In SQL a NULL value fails the
                    // != '' test, so rows with no value at all are not counted either.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Radiology_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Radiology_Done = iss.ToString();
                    dcon1.Close();

                    //Radiology ends here
                    //Lab starts here

                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Lab_Details = 'Yes' or Lab_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Lab_Count = iss.ToString();
                    dcon1.Close();

                    // Lab done count: rows whose Lab_Value is neither empty nor NULL.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Lab_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Lab_Done = iss.ToString();
                    dcon1.Close();
                    //Lab ends here

                    //Procedures starts here

                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Procedure_Details = 'Yes' or Procedure_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Procedures_Count = iss.ToString();
                    dcon1.Close();

                    // Procedures done count: rows whose Procedure_Value is neither empty nor NULL.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Procedure_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Procedures_Done = iss.ToString();
                    dcon1.Close();
                    //Procedures ends here
                    //Pharmacy starts here

                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (Pharmacy_Details = 'Yes' or Pharmacy_Details = 'Completed') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Pharmacy_Count = iss.ToString();
                    dcon1.Close();

                    // Pharmacy done count reads the OP_Pharmacy_Value column, which the
                    // uploaded-report methods also read.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where Doctor=@Doctor and (OP_Pharmacy_Value != '') and  DATE_FORMAT(STR_TO_DATE(`VISIT_DATE`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate ", dcon1);
                    cmd.Parameters.AddWithValue("@Doctor", dt.Rows[i]["Careprovider"].ToString());
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    cmd.CommandType = CommandType.Text;
                    dcon1.Open();
                    iss = cmd.ExecuteScalar();
                    if (iss == null) { iss = 0; }
                    m.Pharmacy_Done = iss.ToString();
                    dcon1.Close();
                    //Pharmacy ends here
                    li.Add(m);
                }

                // Reached only when every provider has been processed; an exception jumps past
                // this call straight to the empty catch.
                dcon.Close();


            }
            catch (Exception es)
            {

            }
            // On success the list holds every provider; after a failure it holds only the
            // providers added before it, and the caller gets no error.
            return li;
        }

        /// <summary>
        /// Returns every row of qms.er_followup_data whose upload day falls in the posted range,
        /// mapped to QMSModel. Numeric value columns are converted to double into the *_Value1
        /// fields.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Uploaded_Reports_Details_ER")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Uploaded_Reports_Details_ER(QMSModel q)
        {
            // One QMSModel per table row, in the order the query returns them.
            List<QMSModel> li = new List<QMSModel>();

            // The connection is closed right after the fill, so the mapping loop works only on the
            // in-memory DataTable.
            MySqlConnection qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            DateTime dateTime, date_time;
            DataTable dt2;
            try
            {
                qms.Open();
                dt2 = new DataTable();
                // Filters on the upload date, not the visit date; Date() drops the time so the
                // whole ToDate day is included.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.er_followup_data where Date(Uploaded_Time) between  @FromDate and @ToDate ", qms);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                MySqlDataAdapter adap = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adap.Fill(ds, "er_followup_data");
                dt2 = ds.Tables[0];

                qms.Close();
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    // 1-based row position, so the first row gets SNo 1.
                    m.SNo = i + 1;
                    m.UHID = dt2.Rows[i]["UHID"].ToString();
                    // Column names such as "PATIENT NAME" contain spaces and must match the table
                    // exactly; a missing column throws, which ends mapping for this row and all
                    // later rows.
                    m.PatientName = dt2.Rows[i]["PATIENT NAME"].ToString();
                    m.DoctorName = dt2.Rows[i]["DOCTOR"].ToString();
                    m.Department = dt2.Rows[i]["DEPARTMENT"].ToString();
                    m.EncounterNo = dt2.Rows[i]["ENCOUNTERNO"].ToString();
                    m.Age = dt2.Rows[i]["AGE"].ToString();
                    m.Sex = dt2.Rows[i]["SEX"].ToString();
                    m.MobileNo = dt2.Rows[i]["MobileNo"].ToString();
                    m.Payor = dt2.Rows[i]["PAY TYPE"].ToString();
                    m.REFERRED_TYPE = dt2.Rows[i]["REFERRED TYPE"].ToString();
                    m.REFERRED_BY_NAME = dt2.Rows[i]["REFERRED BY NAME"].ToString();
                    m.Country = dt2.Rows[i]["COUNTRY"].ToString();
                    m.Cross_Referral_Details_1 = dt2.Rows[i]["Cross_Referral_Details_1"].ToString();
                    m.Cross_Referral_Details_2 = dt2.Rows[i]["Cross_Referral_Details_2"].ToString();
                    m.Admission = dt2.Rows[i]["Admission_Details"].ToString();
                    m.Admitted_Under = dt2.Rows[i]["Admitted_Under"].ToString();
                    // BillDate takes VISIT_DATE as stored text, with no parsing or reformatting.
                    m.BillDate = dt2.Rows[i]["VISIT_DATE"].ToString();
                    m.Country = dt2.Rows[i]["Country"].ToString();
                    m.Procedure = dt2.Rows[i]["Procedure_Details"].ToString();
                    m.Admission_Remarks = dt2.Rows[i]["Admission_Remarks"].ToString();
                    // Admission_Date is set only for "Yes" or "No". Any other value, such as
                    // "Completed", leaves it at the model's default. For "Yes" the stored date is
                    // parsed with the current culture and rewritten as day-month-year; a value
                    // that will not parse throws and stops the whole mapping.
                    if (m.Admission == "Yes")
                    {
                        dateTime = DateTime.Parse(dt2.Rows[i]["Admission_Date"].ToString());
                        m.Admission_Date = dateTime.ToString("dd-MM-yyyy");
                    }
                    else if (m.Admission == "No")
                    {
                        // A dash marks that no admission took place.
                        m.Admission_Date = "-";
                    }
                    m.Radiology = dt2.Rows[i]["Radiology_Details"].ToString();
                    m.Lab = dt2.Rows[i]["Lab_Details"].ToString();
                    m.Pharmacy = dt2.Rows[i]["Pharmacy_Details"].ToString();
                    m.Procedure = dt2.Rows[i]["Procedure_Details"].ToString();
                    m.Uploaded_By = dt2.Rows[i]["Uploaded_By"].ToString();
                    m.Cross_Referral = dt2.Rows[i]["Cross_Referral_Details_1"].ToString();
                    // Uploaded_Time is reformatted with a 24-hour clock, so a mid-afternoon upload
                    // shows as 15:xx.
                    date_time = DateTime.Parse(dt2.Rows[i]["Uploaded_Time"].ToString());
                    m.Uploaded_Date = date_time.ToString("dd-MM-yyyy HH:mm");
                    // FileName and FileName2 carry the two stored upload paths unchanged.
                    m.FileName = dt2.Rows[i]["Upload_File_Path1"].ToString();
                    m.FileName2 = dt2.Rows[i]["Upload_File_Path2"].ToString();
                    // A NULL column gives an empty string from ToString, so both NULL and blank
                    // values skip the conversion and leave the *_Value1 field at its default. Any
                    // other text must convert to double.
                    if (dt2.Rows[i]["OP_Pharmacy_Value"].ToString() != "") { m.OP_Pharmacy_Value1 = Convert.ToDouble(dt2.Rows[i]["OP_Pharmacy_Value"]); }
                    if (dt2.Rows[i]["Bill_Value"].ToString() != "") { m.Bill_Value1 = Convert.ToDouble(dt2.Rows[i]["Bill_Value"]); }
                    if (dt2.Rows[i]["Radiology_Value"].ToString() != "") { m.Radiology_Value1 = Convert.ToDouble(dt2.Rows[i]["Radiology_Value"]); }
                    if (dt2.Rows[i]["Lab_Value"].ToString() != "") { m.Lab_Value1 = Convert.ToDouble(dt2.Rows[i]["Lab_Value"]); }
                    if (dt2.Rows[i]["Procedure_Value"].ToString() != "") { m.Procedure_Value1 = Convert.ToDouble(dt2.Rows[i]["Procedure_Value"]); }
                    // Sets "Completed" when the raw OP_Pharmacy_Value text is non-empty and the
                    // model's OP_Pharmacy_Value is not negative. The other three checks below
                    // follow the same rule for their own columns.
                    if (m.OP_Pharmacy_Value >= 0 && dt2.Rows[i]["OP_Pharmacy_Value"].ToString() != "")
                    {
                        m.Pharmacy_Done = "Completed";
                    }
                    if (m.Radiology_Value >= 0 && dt2.Rows[i]["Radiology_Value"].ToString() != "")
                    {
                        m.Radiology_Done = "Completed";
                    }
                    if (m.Lab_Value >= 0 && dt2.Rows[i]["Lab_Value"].ToString() != "")
                    {
                        m.Lab_Done = "Completed";
                    }
                    if (m.Procedure_Value >= 0 && dt2.Rows[i]["Procedure_Value"].ToString() != "")
                    {
                        m.Procedure_Done = "Completed";
                    }
                    qms.Close();
                    li.Add(m);
                }
                qms.Close();
            }
            catch (Exception es)
            {

            }
            // Holds all mapped rows, or only those mapped before an exception.
            return li;
        }

        /// <summary>
        /// OP variant limited to Location 'MGMHC' and filtered by visit date rather than upload
        /// time. Value columns are converted to int into the *_Value fields.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Uploaded_Reports_Details_OP")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Uploaded_Reports_Details_OP(QMSModel q)
        {
            List<QMSModel> li = new List<QMSModel>();

            MySqlConnection qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

            try
            {
                qms.Open();
                DateTime dateTime, date_time;

                DataTable dt2 = new DataTable();
                // Visit_Date is day-month-year text, so it is converted to year-month-day before
                // the inclusive BETWEEN. GROUP BY ENCOUNTERNO returns one row per encounter; MySQL
                // fills the other columns from one row in each group, so the code cannot choose
                // which upload's values appear.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.op_followup_data where   DATE_FORMAT(STR_TO_DATE(`Visit_Date`,'%d-%m-%Y'),'%Y-%m-%d')   between  @FromDate and @ToDate and Location='MGMHC' group by  ENCOUNTERNO", qms);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                MySqlDataAdapter adap = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adap.Fill(ds, "er_followup_data");
                dt2 = ds.Tables[0];
                qms.Close();

                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    // SNo counts encounters from 1, not raw table rows, because of the grouping
                    // above.
                    m.SNo = i + 1;
                    m.UHID = dt2.Rows[i]["UHID"].ToString();
                    m.PatientName = dt2.Rows[i]["PATIENT NAME"].ToString();
                    m.DoctorName = dt2.Rows[i]["DOCTOR"].ToString();
                    m.Department = dt2.Rows[i]["DEPARTMENT"].ToString();
                    m.EncounterNo = dt2.Rows[i]["ENCOUNTERNO"].ToString();
                    m.Admission = dt2.Rows[i]["Admission_Details"].ToString();
                    // BillDate is the visit date text as stored, in day-month-year form.
                    m.BillDate = dt2.Rows[i]["VISIT_DATE"].ToString();
                    m.Country = dt2.Rows[i]["Country"].ToString();
                    m.Procedure = dt2.Rows[i]["Procedure_Details"].ToString();
                    m.Admission_Remarks = dt2.Rows[i]["Admission_Remarks"].ToString();
                    // Same admission-date rule as the ER method: reformatted for "Yes", a dash for
                    // "No", unset otherwise.
                    if (m.Admission == "Yes")
                    {
                        dateTime = DateTime.Parse(dt2.Rows[i]["Admission_Date"].ToString());
                        m.Admission_Date = dateTime.ToString("dd-MM-yyyy");
                    }
                    else if (m.Admission == "No")
                    {
                        m.Admission_Date = "-";
                    }
                    m.Radiology = dt2.Rows[i]["Radiology_Details"].ToString();
                    m.Lab = dt2.Rows[i]["Lab_Details"].ToString();
                    m.Pharmacy = dt2.Rows[i]["Pharmacy_Details"].ToString();
                    m.Procedure = dt2.Rows[i]["Procedure_Details"].ToString();
                    m.Uploaded_By = dt2.Rows[i]["Uploaded_By"].ToString();
                    m.Cross_Referral = dt2.Rows[i]["Cross_Referral_Details_1"].ToString();
                    // Upload time shown as day-month-year with a 24-hour clock.
                    date_time = DateTime.Parse(dt2.Rows[i]["Uploaded_Time"].ToString());
                    m.Uploaded_Date = date_time.ToString("dd-MM-yyyy HH:mm");
                    m.FileName = dt2.Rows[i]["Upload_File_Path1"].ToString();
                    m.FileName2 = dt2.Rows[i]["Upload_File_Path2"].ToString();
                    // Blank or NULL columns are skipped. Other values go through Convert.ToInt32,
                    // which throws on text that is not a whole number and so stops the mapping.
                    if (dt2.Rows[i]["OP_Pharmacy_Value"].ToString() != "") { m.OP_Pharmacy_Value = Convert.ToInt32(dt2.Rows[i]["OP_Pharmacy_Value"]); }
                    if (dt2.Rows[i]["Bill_Value"].ToString() != "") { m.Bill_Value = Convert.ToInt32(dt2.Rows[i]["Bill_Value"]); }
                    if (dt2.Rows[i]["Radiology_Value"].ToString() != "") { m.Radiology_Value = Convert.ToInt32(dt2.Rows[i]["Radiology_Value"]); }
                    if (dt2.Rows[i]["Lab_Value"].ToString() != "") { m.Lab_Value = Convert.ToInt32(dt2.Rows[i]["Lab_Value"]); }
                    if (dt2.Rows[i]["Procedure_Value"].ToString() != "") { m.Procedure_Value = Convert.ToInt32(dt2.Rows[i]["Procedure_Value"]); }
                    // "Completed" needs a non-empty column and a value of zero or more. A stored 0
                    // counts as completed, while -5 leaves Pharmacy_Done unset. The next three
                    // checks apply the same rule to radiology, lab and procedure.
                    if (m.OP_Pharmacy_Value >= 0 && dt2.Rows[i]["OP_Pharmacy_Value"].ToString() != "")
                    {
                        m.Pharmacy_Done = "Completed";
                    }
                    if (m.Radiology_Value >= 0 && dt2.Rows[i]["Radiology_Value"].ToString() != "")
                    {
                        m.Radiology_Done = "Completed";
                    }
                    if (m.Lab_Value >= 0 && dt2.Rows[i]["Lab_Value"].ToString() != "")
                    {
                        m.Lab_Done = "Completed";
                    }
                    if (m.Procedure_Value >= 0 && dt2.Rows[i]["Procedure_Value"].ToString() != "")
                    {
                        m.Procedure_Done = "Completed";
                    }
                    qms.Close();
                    li.Add(m);
                }
                qms.Close();
            }
            catch (Exception es)
            {

            }
            // Returns the encounters mapped so far; an exception anywhere leaves the rest out with
            // no signal to the caller.
            return li;
        }

        /// <summary>
        /// Variant for Location 'PELMELIX' that filters by upload day, like the ER method, and maps
        /// each row exactly as the MGMHC method does, including int conversion.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Uploaded_Reports_Details_OP_PELMELIX")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Uploaded_Reports_Details_OP_PELMELIX(QMSModel q)
        {
            List<QMSModel> li = new List<QMSModel>();

            MySqlConnection qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

            try
            {
                qms.Open();
                DateTime dateTime, date_time;

                DataTable dt2 = new DataTable();
                // There is no GROUP BY here, so an encounter with several uploads in range appears
                // once per upload row.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.op_followup_data where Date(Uploaded_Time) between  @FromDate and @ToDate and Location='PELMELIX' ", qms);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                MySqlDataAdapter adap = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adap.Fill(ds, "er_followup_data");
                dt2 = ds.Tables[0];
                qms.Close();

                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    // SNo numbers raw rows from 1, so repeated encounters get separate numbers.
                    m.SNo = i + 1;
                    m.UHID = dt2.Rows[i]["UHID"].ToString();
                    m.PatientName = dt2.Rows[i]["PATIENT NAME"].ToString();
                    m.DoctorName = dt2.Rows[i]["DOCTOR"].ToString();
                    m.Department = dt2.Rows[i]["DEPARTMENT"].ToString();
                    m.EncounterNo = dt2.Rows[i]["ENCOUNTERNO"].ToString();
                    m.Admission = dt2.Rows[i]["Admission_Details"].ToString();
                    m.BillDate = dt2.Rows[i]["VISIT_DATE"].ToString();
                    m.Country = dt2.Rows[i]["Country"].ToString();
                    m.Procedure = dt2.Rows[i]["Procedure_Details"].ToString();
                    m.Admission_Remarks = dt2.Rows[i]["Admission_Remarks"].ToString();
                    // Admission date formatting follows the same three-way rule as the other
                    // report methods.
                    if (m.Admission == "Yes")
                    {
                        dateTime = DateTime.Parse(dt2.Rows[i]["Admission_Date"].ToString());
                        m.Admission_Date = dateTime.ToString("dd-MM-yyyy");
                    }
                    else if (m.Admission == "No")
                    {
                        m.Admission_Date = "-";
                    }
                    m.Radiology = dt2.Rows[i]["Radiology_Details"].ToString();
                    m.Lab = dt2.Rows[i]["Lab_Details"].ToString();
                    m.Pharmacy = dt2.Rows[i]["Pharmacy_Details"].ToString();
                    m.Procedure = dt2.Rows[i]["Procedure_Details"].ToString();
                    m.Uploaded_By = dt2.Rows[i]["Uploaded_By"].ToString();
                    m.Cross_Referral = dt2.Rows[i]["Cross_Referral_Details_1"].ToString();
                    // Uploaded_Time must parse under the current culture; a row with an empty or
                    // unreadable time throws and ends the mapping.
                    date_time = DateTime.Parse(dt2.Rows[i]["Uploaded_Time"].ToString());
                    m.Uploaded_Date = date_time.ToString("dd-MM-yyyy HH:mm");
                    m.FileName = dt2.Rows[i]["Upload_File_Path1"].ToString();
                    m.FileName2 = dt2.Rows[i]["Upload_File_Path2"].ToString();
                    // Same int conversion as the MGMHC method: blank or NULL columns keep the
                    // model default, and other text must be a whole number.
                    if (dt2.Rows[i]["OP_Pharmacy_Value"].ToString() != "") { m.OP_Pharmacy_Value = Convert.ToInt32(dt2.Rows[i]["OP_Pharmacy_Value"]); }
                    if (dt2.Rows[i]["Bill_Value"].ToString() != "") { m.Bill_Value = Convert.ToInt32(dt2.Rows[i]["Bill_Value"]); }
                    if (dt2.Rows[i]["Radiology_Value"].ToString() != "") { m.Radiology_Value = Convert.ToInt32(dt2.Rows[i]["Radiology_Value"]); }
                    if (dt2.Rows[i]["Lab_Value"].ToString() != "") { m.Lab_Value = Convert.ToInt32(dt2.Rows[i]["Lab_Value"]); }
                    if (dt2.Rows[i]["Procedure_Value"].ToString() != "") { m.Procedure_Value = Convert.ToInt32(dt2.Rows[i]["Procedure_Value"]); }
                    // Each service is marked "Completed" only when its value column is non-empty
                    // and the converted value is zero or more.
                    if (m.OP_Pharmacy_Value >= 0 && dt2.Rows[i]["OP_Pharmacy_Value"].ToString() != "")
                    {
                        m.Pharmacy_Done = "Completed";
                    }
                    if (m.Radiology_Value >= 0 && dt2.Rows[i]["Radiology_Value"].ToString() != "")
                    {
                        m.Radiology_Done = "Completed";
                    }
                    if (m.Lab_Value >= 0 && dt2.Rows[i]["Lab_Value"].ToString() != "")
                    {
                        m.Lab_Done = "Completed";
                    }
                    if (m.Procedure_Value >= 0 && dt2.Rows[i]["Procedure_Value"].ToString() != "")
                    {
                        m.Procedure_Done = "Completed";
                    }
                    qms.Close();
                    li.Add(m);
                }
                qms.Close();
            }
            catch (Exception es)
            {

            }
            // The list may be partial if any row failed to map.
            return li;
        }


    }
}
