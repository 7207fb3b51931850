/*
 * Serves HTTP POST endpoints that read and write rows of the MySQL table mosc_score_card_details,
 * plus a per-agent follow-up call summary drawn from phc_followup_details. Each action opens its
 * own connection, runs parameterized SQL and copies the result rows into QMSModel or
 * HallBookingModel objects, numbering them from 1 in SNo. The three insert actions share one
 * column list and bind their values through AddScoreCardParameters, differing only in the Location
 * literal they store. The three score-card read actions filter on that same literal, so a row
 * comes back only from the read action whose literal matches the insert that wrote it. Every
 * action catches all exceptions and still returns, so a failure shows up as an empty or partial
 * list, or as a model whose ReturnStatus was not set to 1.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Web.Http;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using System.Web;
using System.Net.Http;
using System.Net.Mail;
using System.Net.Http.Headers;
using MySql.Data.MySqlClient;
using System.Data;


namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns one summary row per agent for follow-ups whose Visit Date falls within an
        /// inclusive month range set by Year1/Month1 and Year2/Month2. The Route attribute gives
        /// the URL.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Summary_Report_MHC_Followup_Agent_wise")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Summary_Report_MHC_Followup_Agent_wise(QMSModel q)
        {
            // Stays empty if the query fails before the loop, and holds only the rows already
            // copied if a later row fails.
            List<QMSModel> all = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            // Any exception from Open, Fill or a column lookup lands in the empty catch below, and
            // the method then returns whatever the list holds at that point.
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                // Year and month are folded into one number, year*100+month, and because a month
                // never reaches 100 the numbers sort in calendar order across a year boundary:
                // December of year Y gives Y*100+12, which is below (Y+1)*100+1 for the next
                // January. COUNT of a column counts only non-null values, so the call total adds
                // the non-null first-attempt and second-attempt dispositions. The SUM counts a row
                // once if either attempt reads 'Appointment booked', even when both do. Rows are
                // grouped by the Agent alias, which MySQL accepts in GROUP BY.
                MySqlCommand ncmd = new MySqlCommand(" Select Called_By as 'Agent',Count(Disposition_2nd_Chance) + Count(Disposition) as 'No of Calls made ( Both 1st & 2nd attempt)',SUM(case when(Disposition = 'Appointment booked' or Disposition_2nd_Chance = 'Appointment booked') then 1 else 0 end) as 'Total Appointment booked' FROM his_db.phc_followup_details where ((YEAR(`Visit Date`) * 100 + MONTH(`Visit Date`)) between (@Year1 * 100 + @Month1) and (@Year2 * 100 + @Month2)) group by Agent ", conn);
                // The four values are bound by name, so the order of these calls does not matter
                // as long as each name matches a placeholder in the query.
                ncmd.Parameters.AddWithValue("@Month1", q.Month1);
                ncmd.Parameters.AddWithValue("@Month2", q.Month2);
                ncmd.Parameters.AddWithValue("@Year1", q.Year1);
                ncmd.Parameters.AddWithValue("@Year2", q.Year2);
                MySqlDataAdapter adptr = new MySqlDataAdapter(ncmd);
                DataSet ds = new DataSet();
                // The connection is already open, so Fill leaves it open. The table name given
                // here is only a label inside the DataSet, and the rows are read back from
                // Tables[0].
                adptr.Fill(ds, "patient_visit");
                dt = ds.Tables[0];
                // One output entry is made per grouped agent, in the order the database returned
                // the groups.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel w = new QMSModel();
                    // SNo is the 1-based position in this result, not a database key.
                    w.SNo = i + 1;
                    w.Agent = dt.Rows[i]["Agent"].ToString();
                    // Columns are looked up by their SQL aliases, so an alias changed in the query
                    // must be changed here as well. Otherwise the lookup throws and the list ends
                    // at the rows already added. ToString turns a DBNull count into an empty
                    // string.
                    w.No_of_calls_attempt = dt.Rows[i]["No of Calls made ( Both 1st & 2nd attempt)"].ToString();
                    w.No_of_appointment_booked = dt.Rows[i]["Total Appointment booked"].ToString();
                    all.Add(w);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return all;
        }

        /// <summary>
        /// For each admission passed in, counts how many score-card rows already exist for its
        /// encounter number and returns a copy of the admission with that count in RecordCount.
        /// Output order follows input order.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Admission_Done_List_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Admission_Done_List_Details(List<QMSModel> Ques)
        {
            List<QMSModel> all = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            // A null Ques throws inside the foreach and is caught, which gives an empty list. A
            // failure partway through returns the entries processed so far.
            try
            {
                MySqlCommand ncmd;
                // Kept separately from the foreach so SNo runs 1, 2, 3 in input order.
                int i = 0;
                foreach (var q in Ques)
                {
                    QMSModel Q = new QMSModel();

                    // A new command is built for each entry, and each one is bound to the same
                    // connection object.
                    ncmd = new MySqlCommand("SELECT Count(*) from his_db.mosc_score_card_details where `ENCOUNTER_NO`=@ENCOUNTER_NO ", conn);
                    ncmd.Parameters.AddWithValue("@ENCOUNTER_NO", q.ENCOUNTER_NO_DUMMY);
                    ncmd.CommandType = CommandType.Text;
                    // The connection is opened and closed around each single count, so a list of n
                    // admissions makes n separate round trips. Opening an already-open connection
                    // throws, so the Close below must run before the next iteration opens it
                    // again.
                    conn.Open();
                    // COUNT(*) returns one row even when nothing matches, so the result is
                    // normally a boxed number such as 0. The null check covers only a scalar with
                    // no row at all.
                    object Return_count = ncmd.ExecuteScalar();
                    if (Return_count == null)
                        Return_count = 0;
                    conn.Close();
                   
                    Q.SNo = i + 1;
                    Q.UHID = q.UHID;
                    // The input's ENCOUNTER_NO_DUMMY, PATIENTNAME, DATE and DEPARTMENT are renamed
                    // onto ENCOUNTER_NO, Patient_Name, DOA and Department. The two _DUMMY
                    // consultant and doctor fields keep their names.
                    Q.ENCOUNTER_NO = q.ENCOUNTER_NO_DUMMY;
                    Q.Patient_Name = q.PATIENTNAME;
                    Q.CONSULTANT_NAME_DUMMY = q.CONSULTANT_NAME_DUMMY;
                    Q.DOA = q.DATE;
                    Q.Department = q.DEPARTMENT;
                    Q.DoctorID_DUMMY = q.DoctorID_DUMMY;
                    // The scalar is converted through its string form, so a count of 3 becomes "3"
                    // and then the int 3.
                    Q.RecordCount = Convert.ToInt32(Return_count.ToString());
                    all.Add(Q);
                    i++;

                }

               
            }
            catch (Exception ex)
            {
            }
            return all;
        }


        /// <summary>
        /// Stores one score-card row tagged with Location 'MGMHC' and returns the same model.
        /// ReturnStatus is set to 1 once the insert has run. If any step throws, the model comes
        /// back with ReturnStatus as the caller sent it, so the value 1 is the only success signal
        /// in the response.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_MOSC_Score_Card_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_MOSC_Score_Card_Details(HallBookingModel q)
        {

            try
            {
                // The connection is created inside the try, so an error while building it also
                // ends in the catch.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // TOTAL_SCORE is the sum of the four ratings, each converted with Convert.ToInt32,
                // so ratings of 3, 2, 4 and 1 give 10. A null rating converts to 0. If the ratings
                // are strings, text that is not a whole number throws a FormatException and the
                // insert is skipped.
                Int32 TOTAL_SCORE = Convert.ToInt32(q.STATED_SURGICAL_OUTCOME) + Convert.ToInt32(q.IN_HOSPITAL_COMPLICATIONS) + Convert.ToInt32(q.RESOURCE_UTILISATION) + Convert.ToInt32(q.PATIENT_SATISFACTION_WITH_OUTCOME);
                // Registered_Time comes from the database server's current_timestamp(), not from
                // the web server's clock, and Location is a fixed literal. Every other placeholder
                // must match a name bound in AddScoreCardParameters.
                MySqlCommand myCommand = new MySqlCommand("Insert into mosc_score_card_details(UHID,ENCOUNTER_NO,PATIENT_NAME,CONSULTANT_NAME,ADMISSION_DIAGNOSIS,DOA,STATED_SURGICAL_OUTCOME,STATED_SURGICAL_OUTCOME_REMARKS,IN_HOSPITAL_COMPLICATIONS,IN_HOSPITAL_COMPLICATIONS_REMARKS,RESOURCE_UTILISATION,RESOURCE_UTILISATION_REMARKS,PATIENT_SATISFACTION_WITH_OUTCOME,PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS,TOTAL_SCORE,Registered_By,Registered_Time,Location) values (@UHID,@ENCOUNTER_NO,@PATIENT_NAME,@CONSULTANT_NAME,@ADMISSION_DIAGNOSIS,@DOA,@STATED_SURGICAL_OUTCOME,@Remaks1,@IN_HOSPITAL_COMPLICATIONS,@Remaks2,@RESOURCE_UTILISATION,@Remaks3,@PATIENT_SATISFACTION_WITH_OUTCOME,@Remaks4,@TOTAL_SCORE,@Registered_By,(Select current_timestamp()),'MGMHC')", conn);
                // Binds the sixteen named values, including the computed total, before the
                // connection is opened.
                AddScoreCardParameters(myCommand, q, TOTAL_SCORE);
                myCommand.CommandType = CommandType.Text;
                conn.Open();
                int Return_val = myCommand.ExecuteNonQuery();
                // Set only after ExecuteNonQuery returns without throwing; it does not depend on
                // the affected-row count.
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }


        /// <summary>
        /// Same insert as Insert_MOSC_Score_Card_Details, except that the row is tagged with
        /// Location 'PELMELIX', the value Get_MOSC_Score_Card_Details_for_CI filters on.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_MOSC_Score_Card_Details_for_CI")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_MOSC_Score_Card_Details_for_CI(HallBookingModel q)
        {

            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The same four-rating sum as the other inserts; a null rating adds 0.
                Int32 TOTAL_SCORE = Convert.ToInt32(q.STATED_SURGICAL_OUTCOME) + Convert.ToInt32(q.IN_HOSPITAL_COMPLICATIONS) + Convert.ToInt32(q.RESOURCE_UTILISATION) + Convert.ToInt32(q.PATIENT_SATISFACTION_WITH_OUTCOME);
                MySqlCommand myCommand = new MySqlCommand("Insert into mosc_score_card_details(UHID,ENCOUNTER_NO,PATIENT_NAME,CONSULTANT_NAME,ADMISSION_DIAGNOSIS,DOA,STATED_SURGICAL_OUTCOME,STATED_SURGICAL_OUTCOME_REMARKS,IN_HOSPITAL_COMPLICATIONS,IN_HOSPITAL_COMPLICATIONS_REMARKS,RESOURCE_UTILISATION,RESOURCE_UTILISATION_REMARKS,PATIENT_SATISFACTION_WITH_OUTCOME,PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS,TOTAL_SCORE,Registered_By,Registered_Time,Location) values (@UHID,@ENCOUNTER_NO,@PATIENT_NAME,@CONSULTANT_NAME,@ADMISSION_DIAGNOSIS,@DOA,@STATED_SURGICAL_OUTCOME,@Remaks1,@IN_HOSPITAL_COMPLICATIONS,@Remaks2,@RESOURCE_UTILISATION,@Remaks3,@PATIENT_SATISFACTION_WITH_OUTCOME,@Remaks4,@TOTAL_SCORE,@Registered_By,(Select current_timestamp()),'PELMELIX')", conn);
                AddScoreCardParameters(myCommand, q, TOTAL_SCORE);
                myCommand.CommandType = CommandType.Text;
                conn.Open();
                int Return_val = myCommand.ExecuteNonQuery();
                // As in the other inserts, this is reached only when the INSERT did not throw.
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }


        /// <summary>
        /// Same insert again, tagged 'MGMAD' and read back only by
        /// Get_MOSC_Score_Card_Details_for_AD.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_MOSC_Score_Card_Details_for_AD")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Insert_MOSC_Score_Card_Details_for_AD(HallBookingModel q)
        {

            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                Int32 TOTAL_SCORE = Convert.ToInt32(q.STATED_SURGICAL_OUTCOME) + Convert.ToInt32(q.IN_HOSPITAL_COMPLICATIONS) + Convert.ToInt32(q.RESOURCE_UTILISATION) + Convert.ToInt32(q.PATIENT_SATISFACTION_WITH_OUTCOME);
                MySqlCommand myCommand = new MySqlCommand("Insert into mosc_score_card_details(UHID,ENCOUNTER_NO,PATIENT_NAME,CONSULTANT_NAME,ADMISSION_DIAGNOSIS,DOA,STATED_SURGICAL_OUTCOME,STATED_SURGICAL_OUTCOME_REMARKS,IN_HOSPITAL_COMPLICATIONS,IN_HOSPITAL_COMPLICATIONS_REMARKS,RESOURCE_UTILISATION,RESOURCE_UTILISATION_REMARKS,PATIENT_SATISFACTION_WITH_OUTCOME,PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS,TOTAL_SCORE,Registered_By,Registered_Time,Location) values (@UHID,@ENCOUNTER_NO,@PATIENT_NAME,@CONSULTANT_NAME,@ADMISSION_DIAGNOSIS,@DOA,@STATED_SURGICAL_OUTCOME,@Remaks1,@IN_HOSPITAL_COMPLICATIONS,@Remaks2,@RESOURCE_UTILISATION,@Remaks3,@PATIENT_SATISFACTION_WITH_OUTCOME,@Remaks4,@TOTAL_SCORE,@Registered_By,(Select current_timestamp()),'MGMAD')", conn);
                AddScoreCardParameters(myCommand, q, TOTAL_SCORE);
                myCommand.CommandType = CommandType.Text;
                conn.Open();
                // The returned row count plays no part in the result sent back.
                int Return_val = myCommand.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;
        }

        /// <summary>
        /// Binds the values shared by all three insert actions, so a column added to their INSERT
        /// statements needs its parameter added here once. Remaks1 to Remaks4 feed the four
        /// *_REMARKS columns, each paired with the rating bound just before it.
        /// </summary>
        private static void AddScoreCardParameters(MySqlCommand cmd, HallBookingModel q, int totalScore)
        {
            cmd.Parameters.AddWithValue("@UHID", q.UHID);
            // The insert reads the encounter from ENCOUNTER_NO and the names from Patient_Name and
            // Consultant_Name. The read actions fill EncounterNo, PatientName and DoctorName
            // instead, so a row written and read back does not land in the same model properties.
            cmd.Parameters.AddWithValue("@ENCOUNTER_NO", q.ENCOUNTER_NO);
            cmd.Parameters.AddWithValue("@PATIENT_NAME", q.Patient_Name);
            cmd.Parameters.AddWithValue("@CONSULTANT_NAME", q.Consultant_Name);
            cmd.Parameters.AddWithValue("@ADMISSION_DIAGNOSIS", q.ADMISSION_DIAGNOSIS);
            cmd.Parameters.AddWithValue("@DOA", q.DOA);
            cmd.Parameters.AddWithValue("@STATED_SURGICAL_OUTCOME", q.STATED_SURGICAL_OUTCOME);
            cmd.Parameters.AddWithValue("@Remaks1", q.Remaks1);
            cmd.Parameters.AddWithValue("@IN_HOSPITAL_COMPLICATIONS", q.IN_HOSPITAL_COMPLICATIONS);
            cmd.Parameters.AddWithValue("@Remaks2", q.Remaks2);
            cmd.Parameters.AddWithValue("@RESOURCE_UTILISATION", q.RESOURCE_UTILISATION);
            cmd.Parameters.AddWithValue("@Remaks3", q.Remaks3);
            cmd.Parameters.AddWithValue("@PATIENT_SATISFACTION_WITH_OUTCOME", q.PATIENT_SATISFACTION_WITH_OUTCOME);
            cmd.Parameters.AddWithValue("@Remaks4", q.Remaks4);
            // The total is passed in rather than read from the model, so any TOTAL_SCORE the
            // client sends is not what gets stored.
            cmd.Parameters.AddWithValue("@TOTAL_SCORE", totalScore);
            cmd.Parameters.AddWithValue("@Registered_By", q.Registered_By);
        }

        /// <summary>
        /// Lists score-card rows tagged 'MGMHC' whose Registered_Time date lies between From_Date
        /// and To_Date, with both ends included. AdminPriority "2" returns every such row, and "1"
        /// keeps only rows whose Registered_By contains EmpName. Any other value, including null,
        /// runs no query and returns an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_MOSC_Score_Card_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_MOSC_Score_Card_Details(HallBookingModel q)
        {
            List<HallBookingModel> all = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                if (q.AdminPriority == "2")
                {
                    // Date() drops the time part of Registered_Time, so a row registered late on
                    // To_Date still matches. Comparing the full timestamp against a plain date
                    // would stop at that date's midnight.
                    MySqlCommand ncmd = new MySqlCommand("SELECT * FROM his_db.mosc_score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='MGMHC' ", conn);
                    ncmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    ncmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    MySqlDataAdapter adptr = new MySqlDataAdapter(ncmd);
                    DataSet ds = new DataSet();
                    adptr.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    // Each row is copied field by field; Registered_By, Registered_Time and
                    // Location are fetched by SELECT * but not copied to the model.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel w = new HallBookingModel();
                        w.SNo = i + 1;
                        w.UHID = dt.Rows[i]["UHID"].ToString();
                        // The column names here must match the table exactly. A misspelt name
                        // throws, and the list ends with the rows already added.
                        w.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        w.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        w.DoctorName = dt.Rows[i]["CONSULTANT_NAME"].ToString();
                        w.ADMISSION_DIAGNOSIS = dt.Rows[i]["ADMISSION_DIAGNOSIS"].ToString();
                        w.DOA = dt.Rows[i]["DOA"].ToString();
                        w.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        w.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        w.IN_HOSPITAL_COMPLICATIONS = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS"].ToString();
                        w.Remaks2 = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS_REMARKS"].ToString();
                        w.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        w.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        w.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        w.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        // The total is returned as stored at insert time, not recomputed from the
                        // four ratings.
                        w.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();
                       
                        all.Add(w);
                    }
                    conn.Close();
                }
                else if (q.AdminPriority == "1")
                {
                    // Same as the branch above, with an added Registered_By filter.
                    MySqlCommand ncmd = new MySqlCommand("SELECT * FROM his_db.mosc_score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Registered_By like @EmpName and Location='MGMHC' ", conn);
                    ncmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    ncmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    // The name is wrapped in % wildcards, so LIKE matches it anywhere in
                    // Registered_By, and "abc" matches "xabcy". A null EmpName gives "%%", which
                    // matches every non-null Registered_By. Any % or _ inside EmpName also acts as
                    // a wildcard.
                    ncmd.Parameters.AddWithValue("@EmpName", "%" + q.EmpName + "%");
                    MySqlDataAdapter adptr = new MySqlDataAdapter(ncmd);
                    DataSet ds = new DataSet();
                    adptr.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel w = new HallBookingModel();
                        w.SNo = i + 1;
                        w.UHID = dt.Rows[i]["UHID"].ToString();
                        w.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        w.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        w.DoctorName = dt.Rows[i]["CONSULTANT_NAME"].ToString();
                        w.ADMISSION_DIAGNOSIS = dt.Rows[i]["ADMISSION_DIAGNOSIS"].ToString();
                        w.DOA = dt.Rows[i]["DOA"].ToString();
                        w.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        w.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        w.IN_HOSPITAL_COMPLICATIONS = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS"].ToString();
                        w.Remaks2 = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS_REMARKS"].ToString();
                        w.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        w.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        w.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        w.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        w.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();
                        
                        all.Add(w);
                    }
                    conn.Close();
                }
                
            }
            catch (Exception ex)
            {
            }
            return all;
        }

        
        /// <summary>
        /// Same as Get_MOSC_Score_Card_Details but limited to rows with Location 'PELMELIX', the
        /// tag written by Insert_MOSC_Score_Card_Details_for_CI.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_MOSC_Score_Card_Details_for_CI")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_MOSC_Score_Card_Details_for_CI(HallBookingModel q)
        {
            List<HallBookingModel> all = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                // "2" lists all rows in the date range and "1" narrows them to a matching
                // Registered_By; any other value returns an empty list.
                if (q.AdminPriority == "2")
                {
                    // Both dates are bound as given. If From_Date is later than To_Date, BETWEEN
                    // matches nothing and the list is empty.
                    MySqlCommand ncmd = new MySqlCommand("SELECT * FROM his_db.mosc_score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='PELMELIX' ", conn);
                    ncmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    ncmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    MySqlDataAdapter adptr = new MySqlDataAdapter(ncmd);
                    DataSet ds = new DataSet();
                    adptr.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel w = new HallBookingModel();
                        w.SNo = i + 1;
                        w.UHID = dt.Rows[i]["UHID"].ToString();
                        w.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        w.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        w.DoctorName = dt.Rows[i]["CONSULTANT_NAME"].ToString();
                        w.ADMISSION_DIAGNOSIS = dt.Rows[i]["ADMISSION_DIAGNOSIS"].ToString();
                        w.DOA = dt.Rows[i]["DOA"].ToString();
                        w.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        w.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        w.IN_HOSPITAL_COMPLICATIONS = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS"].ToString();
                        w.Remaks2 = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS_REMARKS"].ToString();
                        w.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        w.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        w.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        w.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        w.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();
                        all.Add(w);
                    }
                    conn.Close();
                }
                else if (q.AdminPriority == "1")
                {
                    MySqlCommand ncmd = new MySqlCommand("SELECT * FROM his_db.mosc_score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Registered_By like @EmpName and Location='PELMELIX' ", conn);
                    ncmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    ncmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    // Same containment match on Registered_By as in the other read actions: a null
                    // EmpName matches every non-null registrant.
                    ncmd.Parameters.AddWithValue("@EmpName", "%" + q.EmpName + "%");
                    MySqlDataAdapter adptr = new MySqlDataAdapter(ncmd);
                    DataSet ds = new DataSet();
                    adptr.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel w = new HallBookingModel();
                        w.SNo = i + 1;
                        w.UHID = dt.Rows[i]["UHID"].ToString();
                        w.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        w.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        w.DoctorName = dt.Rows[i]["CONSULTANT_NAME"].ToString();
                        w.ADMISSION_DIAGNOSIS = dt.Rows[i]["ADMISSION_DIAGNOSIS"].ToString();
                        w.DOA = dt.Rows[i]["DOA"].ToString();
                        w.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        w.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        w.IN_HOSPITAL_COMPLICATIONS = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS"].ToString();
                        w.Remaks2 = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS_REMARKS"].ToString();
                        w.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        w.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        w.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        w.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        w.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();
                        all.Add(w);
                    }
                    conn.Close();
                }

            }
            catch (Exception ex)
            {
            }
            return all;
        }

        /// <summary>
        /// Same as Get_MOSC_Score_Card_Details but limited to Location 'MGMAD', the tag written by
        /// Insert_MOSC_Score_Card_Details_for_AD.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_MOSC_Score_Card_Details_for_AD")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_MOSC_Score_Card_Details_for_AD(HallBookingModel q)
        {
            List<HallBookingModel> all = new List<HallBookingModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                if (q.AdminPriority == "2")
                {
                    MySqlCommand ncmd = new MySqlCommand("SELECT * FROM his_db.mosc_score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Location='MGMAD' ", conn);
                    ncmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    ncmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    MySqlDataAdapter adptr = new MySqlDataAdapter(ncmd);
                    DataSet ds = new DataSet();
                    adptr.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel w = new HallBookingModel();
                        w.SNo = i + 1;
                        w.UHID = dt.Rows[i]["UHID"].ToString();
                        w.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        w.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        w.DoctorName = dt.Rows[i]["CONSULTANT_NAME"].ToString();
                        w.ADMISSION_DIAGNOSIS = dt.Rows[i]["ADMISSION_DIAGNOSIS"].ToString();
                        w.DOA = dt.Rows[i]["DOA"].ToString();
                        w.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        w.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        w.IN_HOSPITAL_COMPLICATIONS = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS"].ToString();
                        w.Remaks2 = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS_REMARKS"].ToString();
                        w.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        w.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        w.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        w.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        w.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();

                        all.Add(w);
                    }
                    conn.Close();
                }
                else if (q.AdminPriority == "1")
                {
                    // The employee filter is added to the date and location conditions, so a row
                    // must satisfy all three to be listed.
                    MySqlCommand ncmd = new MySqlCommand("SELECT * FROM his_db.mosc_score_card_details where Date(`Registered_Time`) between @From_Date and @To_Date and Registered_By like @EmpName and Location='MGMAD' ", conn);
                    ncmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                    ncmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                    ncmd.Parameters.AddWithValue("@EmpName", "%" + q.EmpName + "%");
                    MySqlDataAdapter adptr = new MySqlDataAdapter(ncmd);
                    DataSet ds = new DataSet();
                    adptr.Fill(ds, "score_card_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        HallBookingModel w = new HallBookingModel();
                        w.SNo = i + 1;
                        w.UHID = dt.Rows[i]["UHID"].ToString();
                        w.EncounterNo = dt.Rows[i]["ENCOUNTER_NO"].ToString();
                        w.PatientName = dt.Rows[i]["PATIENT_NAME"].ToString();
                        w.DoctorName = dt.Rows[i]["CONSULTANT_NAME"].ToString();
                        w.ADMISSION_DIAGNOSIS = dt.Rows[i]["ADMISSION_DIAGNOSIS"].ToString();
                        w.DOA = dt.Rows[i]["DOA"].ToString();
                        w.STATED_SURGICAL_OUTCOME = dt.Rows[i]["STATED_SURGICAL_OUTCOME"].ToString();
                        w.Remaks1 = dt.Rows[i]["STATED_SURGICAL_OUTCOME_REMARKS"].ToString();
                        w.IN_HOSPITAL_COMPLICATIONS = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS"].ToString();
                        w.Remaks2 = dt.Rows[i]["IN_HOSPITAL_COMPLICATIONS_REMARKS"].ToString();
                        w.RESOURCE_UTILISATION = dt.Rows[i]["RESOURCE_UTILISATION"].ToString();
                        w.Remaks3 = dt.Rows[i]["RESOURCE_UTILISATION_REMARKS"].ToString();
                        w.PATIENT_SATISFACTION_WITH_OUTCOME = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME"].ToString();
                        w.Remaks4 = dt.Rows[i]["PATIENT_SATISFACTION_WITH_OUTCOME_REMARKS"].ToString();
                        w.TOTAL_SCORE = dt.Rows[i]["TOTAL_SCORE"].ToString();
                        all.Add(w);
                    }
                    conn.Close();
                }

            }
            catch (Exception ex)
            {
            }
            // Empty when AdminPriority is neither "1" nor "2" or when the query fails before any
            // row is copied.
            return all;
        }
    }
}
