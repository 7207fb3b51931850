/*
 * Serves a web API for tracking follow-up review of discharged inpatients, reading and updating
 * rows of two MySQL discharge tables that have the same columns. Read actions fill a DataTable
 * from one table and copy each row into an IPReviewModel, turning the REVIEW DATE text into a
 * display form. Write actions take an IPReviewModel keyed by ENCOUNTER NO and overwrite a set of
 * columns, moving Status to '1' when a review date is entered, to '2' after a first call-center
 * update and to '3' after a second. A separate login check reads a user table in another database.
 * Every action opens and closes its own connection, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Data;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Web API controller whose actions are reached by their Route attributes. Each action whose
    /// name ends in Quametro does the same work as its partner without that suffix, but against the
    /// table discharge_list_for_ip_review_valralin_quametro instead of
    /// discharge_list_for_ip_review.
    /// </summary>
    public class IPReviewController : ApiController
    {

        /// <summary>
        /// Returns every row whose discharge day equals q.Discharge_Date, in table order, as a list
        /// numbered from 1. An empty list comes back when nothing matches. Any database or parsing
        /// error is rethrown to the caller after the connection is closed.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Get_Discharge_List")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Discharge_List(IPReviewModel q)
        {
            List<IPReviewModel> list = new List<IPReviewModel>();

            // The connection string comes from CommonClass.getconnection. A new connection is made
            // on each call and is not shared with other actions.
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                con.Open();
                DataTable batchpatient = new DataTable();

                // The stored `DOD - TIME` text is read with the day-fullmonthname-year pattern and
                // written back out in that same pattern. The request's Discharge_Date must
                // therefore match it exactly as text, with a two-digit day, the full English month
                // name and a four-digit year. Get_Discharge_Dates_Details returns dates already in
                // this form.
                var sql = "SELECT * FROM his_db.discharge_list_for_ip_review  where DATE_FORMAT(STR_TO_DATE(`DOD - TIME`,'%d-%M-%Y'),'%d-%M-%Y')=@Discharge_Date";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                cmd.Parameters.AddWithValue("@Discharge_Date", q.Discharge_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The name given to Fill only labels the DataTable; the code reads the result by
                // position as Tables[0], so renaming it changes nothing here.
                adapt.Fill(ds, "discharge_list_for_ip_review");
                batchpatient = ds.Tables[0];

                for (int i = 0; i < batchpatient.Rows.Count; i++)
                {
                    IPReviewModel cd = new IPReviewModel();
                    // SNo is a display counter, not a database key: the first row gets 1, the
                    // fifth gets 5, and the numbers restart on every call.
                    cd.SNo = i + 1;
                    cd.UHID = batchpatient.Rows[i]["UHID"].ToString();
                    cd.EncounterNo = batchpatient.Rows[i]["ENCOUNTER NO"].ToString();
                    cd.Patient_Name = batchpatient.Rows[i]["Patient Name"].ToString();
                    cd.Doctor = batchpatient.Rows[i]["DoctorName"].ToString();
                    cd.Ward = batchpatient.Rows[i]["WardName"].ToString();
                    cd.Department = batchpatient.Rows[i]["Department"].ToString();
                    cd.DOD = batchpatient.Rows[i]["DOD - TIME"].ToString();
                    cd.Appointment_Date = batchpatient.Rows[i]["Appointment_Date"].ToString();
                 
                    // A NULL column becomes "" through DBNull.ToString, so NULL and empty text
                    // both fall into this branch. Both are sent back as a single space rather than
                    // an empty string.
                    if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "")
                    {
                        cd.Review_Date = " ";
                    }
                    else if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "No Review Date")
                    {
                        cd.Review_Date = "No Review Date";
                    }
                    else
                    {
                        // Any other text is parsed with the server's current culture and sent out
                        // as day/month/year with a four-digit year. Text that cannot be parsed
                        // throws here, and that fails the whole request.
                        DateTime TP_Time = DateTime.Parse(batchpatient.Rows[i]["REVIEW DATE"].ToString());
                        cd.Review_Date = TP_Time.ToString("dd/MM/yyyy");
                    }


                    // Columns read from here on are filled in by the Update_Call_Center_Details
                    // actions; rows not yet handled by the call center return empty strings for
                    // them.
                    cd.MobileNo = batchpatient.Rows[i]["MOBILE NO"].ToString();
                    cd.Remarks= batchpatient.Rows[i]["REMARKS"].ToString();
                    cd.First_Review_Remarks = batchpatient.Rows[i]["1st_Review_Remarks"].ToString();
                    cd.Second_Review_Remarks = batchpatient.Rows[i]["2nd_Review_Remarks"].ToString();
                    cd.UpdatedBy = batchpatient.Rows[i]["UPDATEDBY"].ToString();
                    cd.UpdatedTime = batchpatient.Rows[i]["UPDATEDTIME"].ToString();
                    cd.Status = batchpatient.Rows[i]["Status"].ToString();
                    cd.Final_Status = batchpatient.Rows[i]["FINAL_STATUS"].ToString();
                    cd.Review_Date_Entered_By = batchpatient.Rows[i]["ENTERED BY"].ToString();
                    cd.Review_Date_Entered_Date = batchpatient.Rows[i]["ENTERED DATE"].ToString();


                    cd.Appointment_Date = batchpatient.Rows[i]["Appointment_Date"].ToString();
                    // The Doctor and DepartmentName columns hold the appointment consultant set by
                    // the call-center updates. They are separate from DoctorName and Department,
                    // which are read into Doctor and Department above.
                    cd.Appointment_Consultant_Name = batchpatient.Rows[i]["Doctor"].ToString();
                    cd.Appointment_Consultant_Department = batchpatient.Rows[i]["DepartmentName"].ToString();
                    cd.Slot_Time = batchpatient.Rows[i]["SlotTime"].ToString();
                    cd.First_Review_Comments = batchpatient.Rows[i]["First_Review_Comments"].ToString();
                    cd.Second_Review_Comments = batchpatient.Rows[i]["Second_Review_Comments"].ToString();

                    list.Add(cd);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the same exception with its original stack trace; the
                // catch adds nothing beyond that.
                throw;
            }
            finally
            {
                // This close runs on every path, including when Fill or DateTime.Parse throws, so
                // the connection is released even on failure.
                con.Close();
            }
            return list;
        }

        /// <summary>
        /// Returns rows discharged between q.Discharge_Date1 and q.Discharge_Date2, both ends
        /// included, for the call-center view. Each row is mapped the same way as in
        /// Get_Discharge_List, except that Remarks is not filled.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Get_Discharge_List_Call_Center")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Discharge_List_Call_Center(IPReviewModel q)
        {
            List<IPReviewModel> list = new List<IPReviewModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                con.Open();
                DataTable batchpatient = new DataTable();

                // Here the stored date is rewritten as year-month-day with zero-padded numbers and
                // compared as text. BETWEEN is then correct only if both parameters are also
                // zero-padded year-month-day, because text in that form sorts in calendar order.
                // If Discharge_Date1 is later than Discharge_Date2, no rows match.
                var sql = "SELECT * FROM his_db.discharge_list_for_ip_review  where DATE_FORMAT(STR_TO_DATE(`DOD - TIME`,'%d-%M-%Y'),'%Y-%m-%d') between @Discharge_Date1 and @Discharge_Date2 ";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                cmd.Parameters.AddWithValue("@Discharge_Date1", q.Discharge_Date1);
                cmd.Parameters.AddWithValue("@Discharge_Date2", q.Discharge_Date2);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "discharge_list_for_ip_review");
                batchpatient = ds.Tables[0];

                for (int i = 0; i < batchpatient.Rows.Count; i++)
                {
                    IPReviewModel cd = new IPReviewModel();
                    cd.SNo = i + 1;
                    cd.UHID = batchpatient.Rows[i]["UHID"].ToString();
                    cd.EncounterNo = batchpatient.Rows[i]["ENCOUNTER NO"].ToString();
                    cd.Patient_Name = batchpatient.Rows[i]["Patient Name"].ToString();
                    cd.Doctor = batchpatient.Rows[i]["DoctorName"].ToString();
                    cd.Ward = batchpatient.Rows[i]["WardName"].ToString();
                    cd.Department = batchpatient.Rows[i]["Department"].ToString();
                    cd.DOD = batchpatient.Rows[i]["DOD - TIME"].ToString();
                    cd.Appointment_Date = batchpatient.Rows[i]["Appointment_Date"].ToString();
                    // Same review date rule as in Get_Discharge_List: NULL or empty gives a single
                    // space, the marker text is kept, and anything else is parsed and written as
                    // day/month/year.
                    if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "")
                    {
                        cd.Review_Date = " ";
                    }
                    else if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "No Review Date")
                    {
                        cd.Review_Date = "No Review Date";
                    }
                    else
                    {
                        DateTime TP_Time = DateTime.Parse(batchpatient.Rows[i]["REVIEW DATE"].ToString());
                        cd.Review_Date = TP_Time.ToString("dd/MM/yyyy");
                    }


                    // REMARKS is deliberately not copied in this call-center list, so Remarks
                    // stays at the model's default.
                    cd.MobileNo = batchpatient.Rows[i]["MOBILE NO"].ToString();
                    cd.First_Review_Remarks = batchpatient.Rows[i]["1st_Review_Remarks"].ToString();
                    cd.Second_Review_Remarks = batchpatient.Rows[i]["2nd_Review_Remarks"].ToString();
                    cd.UpdatedBy = batchpatient.Rows[i]["UPDATEDBY"].ToString();
                    cd.UpdatedTime = batchpatient.Rows[i]["UPDATEDTIME"].ToString();
                    cd.Status = batchpatient.Rows[i]["Status"].ToString();
                    cd.Final_Status = batchpatient.Rows[i]["FINAL_STATUS"].ToString();
                    cd.Review_Date_Entered_By = batchpatient.Rows[i]["ENTERED BY"].ToString();
                    cd.Review_Date_Entered_Date = batchpatient.Rows[i]["ENTERED DATE"].ToString();


                    cd.Appointment_Date = batchpatient.Rows[i]["Appointment_Date"].ToString();
                    // These appointment fields are what Update_Call_Center_Details and its
                    // second-review form write back, so this list shows the call center its own
                    // earlier entries.
                    cd.Appointment_Consultant_Name = batchpatient.Rows[i]["Doctor"].ToString();
                    cd.Appointment_Consultant_Department = batchpatient.Rows[i]["DepartmentName"].ToString();
                    cd.Slot_Time = batchpatient.Rows[i]["SlotTime"].ToString();
                    cd.First_Review_Comments = batchpatient.Rows[i]["First_Review_Comments"].ToString();
                    cd.Second_Review_Comments = batchpatient.Rows[i]["Second_Review_Comments"].ToString();

                    list.Add(cd);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                con.Close();
            }
            return list;
        }




        /// <summary>
        /// Date-range call-center list for the valralin_quametro table. Its parameters and mapping
        /// are the same as Get_Discharge_List_Call_Center: both bounds are inclusive and must be
        /// zero-padded year-month-day text.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Get_Discharge_List_Call_Center_Quametro")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Discharge_List_Call_Center_Quametro(IPReviewModel q)
        {
            List<IPReviewModel> list = new List<IPReviewModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                con.Open();
                DataTable batchpatient = new DataTable();

                // The rows come from the valralin_quametro table, which must carry the same column
                // names read below or the indexers throw.
                var sql = "SELECT * FROM his_db.discharge_list_for_ip_review_valralin_quametro  where DATE_FORMAT(STR_TO_DATE(`DOD - TIME`,'%d-%M-%Y'),'%Y-%m-%d') between @Discharge_Date1 and @Discharge_Date2 ";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                cmd.Parameters.AddWithValue("@Discharge_Date1", q.Discharge_Date1);
                cmd.Parameters.AddWithValue("@Discharge_Date2", q.Discharge_Date2);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The table label passed to Fill is the same as in the other lists; only Tables[0]
                // is read, so the label has no effect.
                adapt.Fill(ds, "discharge_list_for_ip_review");
                batchpatient = ds.Tables[0];

                for (int i = 0; i < batchpatient.Rows.Count; i++)
                {
                    IPReviewModel cd = new IPReviewModel();
                    cd.SNo = i + 1;
                    cd.UHID = batchpatient.Rows[i]["UHID"].ToString();
                    cd.EncounterNo = batchpatient.Rows[i]["ENCOUNTER NO"].ToString();
                    cd.Patient_Name = batchpatient.Rows[i]["Patient Name"].ToString();
                    cd.Doctor = batchpatient.Rows[i]["DoctorName"].ToString();
                    cd.Ward = batchpatient.Rows[i]["WardName"].ToString();
                    cd.Department = batchpatient.Rows[i]["Department"].ToString();
                    cd.DOD = batchpatient.Rows[i]["DOD - TIME"].ToString();
                    cd.Appointment_Date = batchpatient.Rows[i]["Appointment_Date"].ToString();
                    // NULL or empty review dates become a single space, and the marker text passes
                    // through. Any other value must parse as a date under the server culture, or
                    // the request fails.
                    if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "")
                    {
                        cd.Review_Date = " ";
                    }
                    else if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "No Review Date")
                    {
                        cd.Review_Date = "No Review Date";
                    }
                    else
                    {
                        DateTime TP_Time = DateTime.Parse(batchpatient.Rows[i]["REVIEW DATE"].ToString());
                        cd.Review_Date = TP_Time.ToString("dd/MM/yyyy");
                    }


                    cd.MobileNo = batchpatient.Rows[i]["MOBILE NO"].ToString();
                    cd.First_Review_Remarks = batchpatient.Rows[i]["1st_Review_Remarks"].ToString();
                    cd.Second_Review_Remarks = batchpatient.Rows[i]["2nd_Review_Remarks"].ToString();
                    cd.UpdatedBy = batchpatient.Rows[i]["UPDATEDBY"].ToString();
                    cd.UpdatedTime = batchpatient.Rows[i]["UPDATEDTIME"].ToString();
                    cd.Status = batchpatient.Rows[i]["Status"].ToString();
                    cd.Final_Status = batchpatient.Rows[i]["FINAL_STATUS"].ToString();
                    cd.Review_Date_Entered_By = batchpatient.Rows[i]["ENTERED BY"].ToString();
                    cd.Review_Date_Entered_Date = batchpatient.Rows[i]["ENTERED DATE"].ToString();


                    // The appointment fields shown here are those saved by
                    // Update_Call_Center_Details_Quametro and its second-review form.
                    cd.Appointment_Date = batchpatient.Rows[i]["Appointment_Date"].ToString();
                    cd.Appointment_Consultant_Name = batchpatient.Rows[i]["Doctor"].ToString();
                    cd.Appointment_Consultant_Department = batchpatient.Rows[i]["DepartmentName"].ToString();
                    cd.Slot_Time = batchpatient.Rows[i]["SlotTime"].ToString();
                    cd.First_Review_Comments = batchpatient.Rows[i]["First_Review_Comments"].ToString();
                    cd.Second_Review_Comments = batchpatient.Rows[i]["Second_Review_Comments"].ToString();

                    list.Add(cd);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                con.Close();
            }
            return list;
        }

        /// <summary>
        /// Returns up to two distinct discharge days from discharge_list_for_ip_review, newest
        /// first, each in the day-fullmonthname-year form. These strings can be sent back unchanged
        /// as Discharge_Date to Get_Discharge_List. An empty table gives an empty list.
        /// </summary>
        [HttpGet]
        [Route("api/IPReview/Get_Discharge_Dates_Details")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Discharge_Dates_Details()
        {
            List<IPReviewModel> list = new List<IPReviewModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                con.Open();
                DataTable batchpatient = new DataTable();

                // Each stored `DOD - TIME` is turned into a day-fullmonthname-year string, with
                // one row per calendar day, sorted by its year-month-day form so the newest comes
                // first. The limit keeps at most 2 days; with days 3, 2 and 1 present, days 3 and
                // 2 are returned.
                var sql = "SELECT DATE_FORMAT(STR_TO_DATE(`DOD - TIME`,'%d-%M-%Y'),'%d-%M-%Y') as `ENCOUNTER DATE` FROM his_db.discharge_list_for_ip_review group by DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`, '%d-%M-%Y'), '%Y-%m-%d') order by DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`, '%d-%M-%Y'), '%Y-%m-%d') desc limit 2";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "er_next_review_date");
                batchpatient = ds.Tables[0];

                for (int i = 0; i < batchpatient.Rows.Count; i++)
                {
                    IPReviewModel cd = new IPReviewModel();
                    // Only EncounterDate is set on these models; every other property keeps its
                    // default.
                    cd.EncounterDate = batchpatient.Rows[i]["ENCOUNTER DATE"].ToString();
                    list.Add(cd);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                con.Close();
            }
            return list;
        }

        /// <summary>
        /// Returns the rows for one encounter number, for example to show one patient's review
        /// record. Usually this is zero or one row, but every match is returned, numbered from 1.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Get_Discharge_List_for_Individual")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Discharge_List_for_Individual(IPReviewModel q)
        {
            List<IPReviewModel> list = new List<IPReviewModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                con.Open();
                DataTable batchpatient = new DataTable();

                // MySQL column names are not case-sensitive, so `Encounter No` matches the
                // ENCOUNTER NO column that the update actions use.
                var sql = "SELECT * FROM his_db.discharge_list_for_ip_review where `Encounter No`=@EncounterNo";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "discharge_list_for_ip_review");
                batchpatient = ds.Tables[0];

                for (int i = 0; i < batchpatient.Rows.Count; i++)
                {
                    IPReviewModel cd = new IPReviewModel();
                    cd.SNo = i + 1;
                    cd.UHID = batchpatient.Rows[i]["UHID"].ToString();
                    cd.EncounterNo = batchpatient.Rows[i]["ENCOUNTER NO"].ToString();
                    cd.Patient_Name = batchpatient.Rows[i]["Patient Name"].ToString();
                    cd.Doctor = batchpatient.Rows[i]["DoctorName"].ToString();
                    cd.Department = batchpatient.Rows[i]["Department"].ToString();
                    // Unlike the date-based lists, the discharge text goes into Discharge_Date,
                    // not DOD. Ward, Status, the appointment fields and the second-review comments
                    // are not filled here.
                    cd.Discharge_Date = batchpatient.Rows[i]["DOD - TIME"].ToString();
                    // Same review date handling as the lists: a single space for NULL or empty,
                    // the marker kept, and other values reformatted to day/month/year.
                    if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "")
                    {
                        cd.Review_Date = " ";
                    }
                    else if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "No Review Date")
                    {
                        cd.Review_Date = "No Review Date";
                    }
                    else
                    {
                        DateTime TP_Time = DateTime.Parse(batchpatient.Rows[i]["REVIEW DATE"].ToString());
                        cd.Review_Date = TP_Time.ToString("dd/MM/yyyy");
                    }
                    cd.MobileNo = batchpatient.Rows[i]["MOBILE NO"].ToString();
                    cd.First_Review_Remarks = batchpatient.Rows[i]["1st_Review_Remarks"].ToString();
                    cd.Second_Review_Remarks = batchpatient.Rows[i]["2nd_Review_Remarks"].ToString();
                    cd.First_Review_Comments = batchpatient.Rows[i]["First_Review_Comments"].ToString();

                    list.Add(cd);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                con.Close();
            }
            return list;
        }


        /// <summary>
        /// Saves a review date, remarks and the name of whoever entered them for one encounter, but
        /// refuses dates that fall on a Sunday. It returns the same model with Review_Day set to
        /// MySQL's weekday name. ReturnStatus is -1 for a Sunday and 1 after the update runs.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Update_Review_Date")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_Review_Date(IPReviewModel q)
        {
            try
            {
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                MySqlCommand comm;
                // MySQL works out the weekday, so q.Review_Date must be text MySQL reads as a
                // date, such as year-month-day. Text it cannot read gives NULL. That reads back as
                // an empty Review_Day, which is not "Sunday", so the update still runs.
                comm = new MySqlCommand("SELECT DAYNAME(@Review_Date) AS DAY", conn1);
                comm.Parameters.AddWithValue("@Review_Date", q.Review_Date);

                conn1.Open();
                MySqlDataReader reader1 = comm.ExecuteReader();

                // The SELECT without FROM returns exactly one row, so this loop body runs once.
                while (reader1.Read())
                {
                    q.Review_Day= reader1["DAY"].ToString();
                    if (q.Review_Day == "Sunday")
                    {
                        q.ReturnStatus = -1;
                    }
                }
                conn1.Close();


                // The Sunday check compares against the exact English name DAYNAME returns; any
                // other weekday goes on to the update.
                if (q.Review_Day != "Sunday")
                {
                    MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                    // Status '1' marks that a review date has been entered. The entry time is
                    // taken from the database clock, not the web server. Every row with this
                    // ENCOUNTER NO is updated.
                    MySqlCommand myCommand = new MySqlCommand("Update discharge_list_for_ip_review Set `REVIEW DATE`=@Review_Date,`ENTERED BY`=@Entered_By,Remarks=@Remarks,Status='1',`ENTERED DATE`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", conn);
                    // Null request properties are written as empty strings, so leaving Remarks out
                    // of the request clears the stored remarks.
                    myCommand.Parameters.AddWithValue("@Review_Date", q.Review_Date ?? "");
                    myCommand.Parameters.AddWithValue("@Entered_By", q.Entered_By ?? "");
                    myCommand.Parameters.AddWithValue("@Remarks", q.Remarks ?? "");
                    myCommand.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                    myCommand.CommandType = CommandType.Text;
                    conn.Open();
                    int rdr = myCommand.ExecuteNonQuery();
                    // ReturnStatus is set to 1 once the statement runs without error, even if no
                    // row matched the encounter number; the affected-row count in rdr is not
                    // checked.
                    q.ReturnStatus = 1;
                    conn.Close();
                }
            }
            catch (Exception ex) { }
            // If any step throws, the exception is dropped and q comes back as it stood at that
            // point. ReturnStatus may then still hold whatever value the request carried.
            return q;
        }



        /// <summary>
        /// Sunday-checked review date entry for the valralin_quametro table. Like
        /// Update_Review_Date, it returns ReturnStatus -1 for Sundays and 1 after the update.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Update_Review_Date_Quametro")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_Review_Date_Quametro(IPReviewModel q)
        {
            try
            {
                MySqlConnection conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                MySqlCommand comm;
                // DAYNAME decides the weekday, so the date text must be in a form MySQL accepts;
                // unreadable text yields an empty Review_Day and the update proceeds.
                comm = new MySqlCommand("SELECT DAYNAME(@Review_Date) AS DAY", conn1);
                comm.Parameters.AddWithValue("@Review_Date", q.Review_Date);

                conn1.Open();
                MySqlDataReader reader1 = comm.ExecuteReader();

                while (reader1.Read())
                {
                    q.Review_Day = reader1["DAY"].ToString();
                    if (q.Review_Day == "Sunday")
                    {
                        q.ReturnStatus = -1;
                    }
                }
                conn1.Close();


                if (q.Review_Day != "Sunday")
                {
                    MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                    // This form sets the review date, entered-by name, Status '1' and entry time,
                    // but unlike Update_Review_Date it leaves the Remarks column unchanged.
                    MySqlCommand myCommand = new MySqlCommand("Update discharge_list_for_ip_review_valralin_quametro Set `REVIEW DATE`=@Review_Date,`ENTERED BY`=@Entered_By,Status='1',`ENTERED DATE`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", conn);
                    myCommand.Parameters.AddWithValue("@Review_Date", q.Review_Date ?? "");
                    myCommand.Parameters.AddWithValue("@Entered_By", q.Entered_By ?? "");
                    myCommand.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                    myCommand.CommandType = CommandType.Text;
                    conn.Open();
                    int rdr = myCommand.ExecuteNonQuery();
                    // It reports success without checking how many rows were changed.
                    q.ReturnStatus = 1;
                    conn.Close();
                }
            }
            catch (Exception ex) { }
            // Exceptions are swallowed, so on failure the caller gets the request model back,
            // possibly with Review_Day or ReturnStatus already changed.
            return q;
        }




        /// <summary>
        /// Checks a username and password against userdetails_complaint in the helpdesk_it
        /// database. Login succeeds only for a user with IP_Review='1' and Blocked='0'. On success
        /// it sets ReturnStatus 1 and an empty ReturnMessage and fills EmpName and AdminPriority;
        /// otherwise ReturnStatus is 0 with "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/LoginCheck")]
        [ActionName("CurrentMonth")]
        public IPReviewModel LoginCheck(IPReviewModel job)
        {
            MySqlDataReader reader2;
            // Unlike every other action here, this one connects to the helpdesk_it database, not
            // his_db.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand myCommand = new MySqlCommand();

            // Password is compared as given, inside the query. The IP_Review and Blocked flags are
            // text values, so both conditions must hold in the same row to count.
            myCommand = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and IP_Review='1' and Blocked='0'", conn);
            myCommand.Parameters.AddWithValue("@UserName", job.UserName);
            myCommand.Parameters.AddWithValue("@Password", job.Password);

            myCommand.CommandType = CommandType.Text;
            conn.Open();
            object count = myCommand.ExecuteScalar();
            // The null check makes the later int conversion read 0 when no scalar comes back,
            // which leads to the invalid-login path.
            if (count == null)
                count = 0;
            conn.Close();
            // The count query, open and close above are outside this try, so a connection or SQL
            // failure there goes back to the caller as an exception; failures after this point are
            // swallowed.
            try
            {
                int icount = Convert.ToInt32(count.ToString());
                // Login passes only on exactly one matching row: a count of 0, or of 2 or more
                // duplicate rows, both give "Invalid Login".
                if (icount == 1)
                {

                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile lookup filters only by username, not by password or flags. It
                    // runs only after the check above has passed.
                    myCommand = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", conn);
                    myCommand.Parameters.AddWithValue("@UserName", job.UserName);

                    conn.Open();
                    reader2 = myCommand.ExecuteReader();
                    // If several rows share the username, the values from the last row read are
                    // the ones kept.
                    while (reader2.Read())
                    {
                        job.EmpName = reader2["empname"].ToString();
                        // AdminPriority holds the IP_Review_Admin column as text; this action does
                        // not interpret its value.
                        job.AdminPriority = reader2["IP_Review_Admin"].ToString();

                    }
                    conn.Close();

                }
                else
                {
                    // A failed login leaves EmpName and AdminPriority as they came in the request.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }


            }
            catch (Exception ex)
            {

            }
            // The same model object that came in is returned, with the status fields filled in;
            // Password stays on it as sent.
            return job;
        }





        /// <summary>
        /// Records the first call-center follow-up for one encounter on
        /// discharge_list_for_ip_review. It sets both review remarks, the final status, the booked
        /// appointment and the first-review comments, and moves Status to '2'. ReturnStatus is 1
        /// when the statement runs, and errors are swallowed.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Update_Call_Center_Details")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_Call_Center_Details(IPReviewModel q)
        {
            try
            {
                
                    MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                    // Doctor, Department and Slot_Time from the request go to the Doctor,
                    // DepartmentName and SlotTime columns. The list actions read these back as
                    // Appointment_Consultant_Name, Appointment_Consultant_Department and
                    // Slot_Time. UPDATEDTIME comes from the database clock.
                    MySqlCommand myCommand = new MySqlCommand("Update discharge_list_for_ip_review Set `1st_Review_Remarks`=@First_Review_Remarks,`2nd_Review_Remarks`=@Second_Review_Remarks,`UPDATEDBY`=@UpdatedBy,Final_Status=@Final_Status,Appointment_Date=@Appointment_Date,Doctor=@Doctor,DepartmentName=@Department,SlotTime=@Slot_Time,First_Review_Comments=@First_Review_Comments,Status='2',`UPDATEDTIME`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", conn);
                    // Every property left null in the request is written as an empty string, so a
                    // partial request clears the columns it leaves out.
                    myCommand.Parameters.AddWithValue("@First_Review_Remarks", q.First_Review_Remarks ?? "");
                    myCommand.Parameters.AddWithValue("@Second_Review_Remarks", q.Second_Review_Remarks ?? "");
                    myCommand.Parameters.AddWithValue("@UpdatedBy", q.UpdatedBy ?? "");
                    myCommand.Parameters.AddWithValue("@Final_Status", q.Final_Status ?? "");
                    // Appointment_Date is stored as the text supplied, with no date parsing, so
                    // the list actions return it unchanged.
                    myCommand.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date ?? "");
                    myCommand.Parameters.AddWithValue("@Doctor", q.Doctor ?? "");
                    myCommand.Parameters.AddWithValue("@Department", q.Department ?? "");
                    myCommand.Parameters.AddWithValue("@Slot_Time", q.Slot_Time ?? "");
                    myCommand.Parameters.AddWithValue("@First_Review_Comments", q.First_Review_Comments ?? "");
                    myCommand.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                    myCommand.CommandType = CommandType.Text;
                    conn.Open();
                    int rdr = myCommand.ExecuteNonQuery();
                    // ReturnStatus 1 means only that no exception was thrown; zero matched rows
                    // are still reported as 1.
                    q.ReturnStatus = 1;
                    conn.Close();
                
            }
            catch (Exception ex) { }
            // On an exception, q comes back without ReturnStatus being set here, so the caller
            // sees whatever value the request carried.
            return q;
        }


        /// <summary>
        /// First call-center follow-up for the valralin_quametro table, setting Status '2'. Its
        /// column list and null-to-empty rule are the same as Update_Call_Center_Details.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Update_Call_Center_Details_Quametro")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_Call_Center_Details_Quametro(IPReviewModel q)
        {
            try
            {

                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                // The SET list is identical to the one for discharge_list_for_ip_review, so both
                // tables must have the same appointment and review columns.
                MySqlCommand myCommand = new MySqlCommand("Update discharge_list_for_ip_review_valralin_quametro Set `1st_Review_Remarks`=@First_Review_Remarks,`2nd_Review_Remarks`=@Second_Review_Remarks,`UPDATEDBY`=@UpdatedBy,Final_Status=@Final_Status,Appointment_Date=@Appointment_Date,Doctor=@Doctor,DepartmentName=@Department,SlotTime=@Slot_Time,First_Review_Comments=@First_Review_Comments,Status='2',`UPDATEDTIME`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", conn);
                myCommand.Parameters.AddWithValue("@First_Review_Remarks", q.First_Review_Remarks ?? "");
                myCommand.Parameters.AddWithValue("@Second_Review_Remarks", q.Second_Review_Remarks ?? "");
                myCommand.Parameters.AddWithValue("@UpdatedBy", q.UpdatedBy ?? "");
                myCommand.Parameters.AddWithValue("@Final_Status", q.Final_Status ?? "");
                myCommand.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date ?? "");
                myCommand.Parameters.AddWithValue("@Doctor", q.Doctor ?? "");
                myCommand.Parameters.AddWithValue("@Department", q.Department ?? "");
                myCommand.Parameters.AddWithValue("@Slot_Time", q.Slot_Time ?? "");
                myCommand.Parameters.AddWithValue("@First_Review_Comments", q.First_Review_Comments ?? "");
                myCommand.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                myCommand.CommandType = CommandType.Text;
                conn.Open();
                int rdr = myCommand.ExecuteNonQuery();
                // Success is reported once the statement runs, whatever the affected-row count.
                q.ReturnStatus = 1;
                conn.Close();

            }
            catch (Exception ex) { }
            // Exceptions are dropped and the request model is returned.
            return q;
        }


        /// <summary>
        /// Records the second call-center follow-up for one encounter and moves Status to '3'.
        /// 1st_Review_Remarks and First_Review_Comments are not in its SET list, so the
        /// first-review entries are kept.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Update_Call_Center_Details_for_Second_Review")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_Call_Center_Details_for_Second_Review(IPReviewModel q)
        {
            try
            {

                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                // The appointment columns are overwritten again here, so a second follow-up
                // replaces the appointment booked in the first.
                MySqlCommand myCommand = new MySqlCommand("Update discharge_list_for_ip_review Set `2nd_Review_Remarks`=@Second_Review_Remarks,`UPDATEDBY`=@UpdatedBy,Final_Status=@Final_Status,Appointment_Date=@Appointment_Date,Doctor=@Doctor,DepartmentName=@Department,SlotTime=@Slot_Time,Second_Review_Comments=@Second_Review_Comments,Status='3',`UPDATEDTIME`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", conn);
                // Null properties become empty strings, so leaving out Second_Review_Remarks or
                // the appointment fields clears them.
                myCommand.Parameters.AddWithValue("@Second_Review_Remarks", q.Second_Review_Remarks ?? "");
                myCommand.Parameters.AddWithValue("@UpdatedBy", q.UpdatedBy ?? "");
                myCommand.Parameters.AddWithValue("@Final_Status", q.Final_Status ?? "");
                myCommand.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date ?? "");
                myCommand.Parameters.AddWithValue("@Doctor", q.Doctor ?? "");
                myCommand.Parameters.AddWithValue("@Department", q.Department ?? "");
                myCommand.Parameters.AddWithValue("@Slot_Time", q.Slot_Time ?? "");
                myCommand.Parameters.AddWithValue("@Second_Review_Comments", q.Second_Review_Comments ?? "");
                myCommand.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                myCommand.CommandType = CommandType.Text;
                conn.Open();
                int rdr = myCommand.ExecuteNonQuery();
                // ReturnStatus 1 is set without checking whether any row matched the encounter
                // number.
                q.ReturnStatus = 1;
                conn.Close();

            }
            catch (Exception ex) { }
            // On an exception, the model comes back unchanged apart from fields already set before
            // the failure.
            return q;
        }


        /// <summary>
        /// Second call-center follow-up for the valralin_quametro table, setting Status '3' and
        /// leaving the first-review remarks and comments as stored.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Update_Call_Center_Details_for_Second_Review_Quametro")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_Call_Center_Details_for_Second_Review_Quametro(IPReviewModel q)
        {
            try
            {

                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                // The SET list matches Update_Call_Center_Details_for_Second_Review, applied to
                // the valralin_quametro table.
                MySqlCommand myCommand = new MySqlCommand("Update discharge_list_for_ip_review_valralin_quametro Set `2nd_Review_Remarks`=@Second_Review_Remarks,`UPDATEDBY`=@UpdatedBy,Final_Status=@Final_Status,Appointment_Date=@Appointment_Date,Doctor=@Doctor,DepartmentName=@Department,SlotTime=@Slot_Time,Second_Review_Comments=@Second_Review_Comments,Status='3',`UPDATEDTIME`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", conn);
                myCommand.Parameters.AddWithValue("@Second_Review_Remarks", q.Second_Review_Remarks ?? "");
                myCommand.Parameters.AddWithValue("@UpdatedBy", q.UpdatedBy ?? "");
                myCommand.Parameters.AddWithValue("@Final_Status", q.Final_Status ?? "");
                myCommand.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date ?? "");
                myCommand.Parameters.AddWithValue("@Doctor", q.Doctor ?? "");
                myCommand.Parameters.AddWithValue("@Department", q.Department ?? "");
                myCommand.Parameters.AddWithValue("@Slot_Time", q.Slot_Time ?? "");
                myCommand.Parameters.AddWithValue("@Second_Review_Comments", q.Second_Review_Comments ?? "");
                myCommand.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                myCommand.CommandType = CommandType.Text;
                conn.Open();
                int rdr = myCommand.ExecuteNonQuery();
                // As in the other updates, 1 means only that no exception was thrown.
                q.ReturnStatus = 1;
                conn.Close();

            }
            catch (Exception ex) { }
            // Errors are swallowed and the request model is returned.
            return q;
        }




        /// <summary>
        /// Single-day discharge list for the valralin_quametro table. q.Discharge_Date must be
        /// day-fullmonthname-year text, as returned by Get_Discharge_Dates_Details_Quametro.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Get_Discharge_List_Quametro")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Discharge_List_Quametro(IPReviewModel q)
        {
            List<IPReviewModel> list = new List<IPReviewModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                con.Open();
                DataTable batchpatient = new DataTable();

                // The same format-and-compare as in Get_Discharge_List: the stored date is
                // normalised to day-fullmonthname-year and must match the parameter exactly as
                // text.
                var sql = "SELECT * FROM his_db.discharge_list_for_ip_review_valralin_quametro  where DATE_FORMAT(STR_TO_DATE(`DOD - TIME`,'%d-%M-%Y'),'%d-%M-%Y')=@Discharge_Date";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                cmd.Parameters.AddWithValue("@Discharge_Date", q.Discharge_Date);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "discharge_list_for_ip_review");
                batchpatient = ds.Tables[0];

                for (int i = 0; i < batchpatient.Rows.Count; i++)
                {
                    IPReviewModel cd = new IPReviewModel();
                    // Rows are numbered from 1 in the order the table returns them.
                    cd.SNo = i + 1;
                    cd.UHID = batchpatient.Rows[i]["UHID"].ToString();
                    cd.EncounterNo = batchpatient.Rows[i]["ENCOUNTER NO"].ToString();
                    cd.Patient_Name = batchpatient.Rows[i]["Patient Name"].ToString();
                    cd.Doctor = batchpatient.Rows[i]["DoctorName"].ToString();
                    cd.Ward = batchpatient.Rows[i]["WardName"].ToString();
                    cd.Department = batchpatient.Rows[i]["Department"].ToString();
                    cd.DOD = batchpatient.Rows[i]["DOD - TIME"].ToString();
                    cd.Appointment_Date = batchpatient.Rows[i]["Appointment_Date"].ToString();
                    // NULL or empty review dates become a single space, and the marker text is
                    // kept. Other text is parsed under the server culture, and a value that cannot
                    // be parsed fails the whole list.
                    if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "")
                    {
                        cd.Review_Date = " ";
                    }
                    else if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "No Review Date")
                    {
                        cd.Review_Date = "No Review Date";
                    }
                    else
                    {
                        DateTime TP_Time = DateTime.Parse(batchpatient.Rows[i]["REVIEW DATE"].ToString());
                        cd.Review_Date = TP_Time.ToString("dd/MM/yyyy");
                    }


                    // Unlike Get_Discharge_List, REMARKS is not copied in this version.
                    cd.MobileNo = batchpatient.Rows[i]["MOBILE NO"].ToString();
                    cd.First_Review_Remarks = batchpatient.Rows[i]["1st_Review_Remarks"].ToString();
                    cd.Second_Review_Remarks = batchpatient.Rows[i]["2nd_Review_Remarks"].ToString();
                    cd.UpdatedBy = batchpatient.Rows[i]["UPDATEDBY"].ToString();
                    cd.UpdatedTime = batchpatient.Rows[i]["UPDATEDTIME"].ToString();
                    cd.Status = batchpatient.Rows[i]["Status"].ToString();
                    cd.Final_Status = batchpatient.Rows[i]["FINAL_STATUS"].ToString();
                    cd.Review_Date_Entered_By = batchpatient.Rows[i]["ENTERED BY"].ToString();
                    cd.Review_Date_Entered_Date = batchpatient.Rows[i]["ENTERED DATE"].ToString();
                    cd.Appointment_Date = batchpatient.Rows[i]["Appointment_Date"].ToString();
                    // These appointment values are the ones saved by the Quametro call-center
                    // update actions.
                    cd.Appointment_Consultant_Name = batchpatient.Rows[i]["Doctor"].ToString();
                    cd.Appointment_Consultant_Department = batchpatient.Rows[i]["DepartmentName"].ToString();
                    cd.Slot_Time = batchpatient.Rows[i]["SlotTime"].ToString();
                    cd.First_Review_Comments = batchpatient.Rows[i]["First_Review_Comments"].ToString();
                    cd.Second_Review_Comments = batchpatient.Rows[i]["Second_Review_Comments"].ToString();

                    list.Add(cd);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                // The exception is rethrown unchanged, and the finally below still closes the
                // connection.
                throw;
            }
            finally
            {
                con.Close();
            }
            return list;
        }


        /// <summary>
        /// Returns up to two distinct discharge days from the valralin_quametro table, newest
        /// first, in the day-fullmonthname-year form that Get_Discharge_List_Quametro expects.
        /// </summary>
        [HttpGet]
        [Route("api/IPReview/Get_Discharge_Dates_Details_Quametro")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Discharge_Dates_Details_Quametro()
        {
            List<IPReviewModel> list = new List<IPReviewModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                con.Open();
                DataTable batchpatient = new DataTable();

                // Each stored date becomes a day-fullmonthname-year string, grouped and sorted by
                // its year-month-day form in descending order. The limit keeps only the two most
                // recent days, or fewer if the table holds fewer.
                var sql = "SELECT DATE_FORMAT(STR_TO_DATE(`DOD - TIME`,'%d-%M-%Y'),'%d-%M-%Y') as `ENCOUNTER DATE` FROM his_db.discharge_list_for_ip_review_valralin_quametro group by DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`, '%d-%M-%Y'), '%Y-%m-%d') order by DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`, '%d-%M-%Y'), '%Y-%m-%d') desc limit 2";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "er_next_review_date");
                batchpatient = ds.Tables[0];

                for (int i = 0; i < batchpatient.Rows.Count; i++)
                {
                    IPReviewModel cd = new IPReviewModel();
                    // Only EncounterDate is filled; an empty table gives an empty list.
                    cd.EncounterDate = batchpatient.Rows[i]["ENCOUNTER DATE"].ToString();
                    list.Add(cd);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                con.Close();
            }
            return list;
        }


        /// <summary>
        /// Returns the rows of the valralin_quametro table for one encounter number, numbered from
        /// 1, with the same reduced set of fields as Get_Discharge_List_for_Individual.
        /// </summary>
        [HttpPost]
        [Route("api/IPReview/Get_Discharge_List_for_Individual_Quametro")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Discharge_List_for_Individual_Quametro(IPReviewModel q)
        {
            List<IPReviewModel> list = new List<IPReviewModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

            try
            {
                con.Open();
                DataTable batchpatient = new DataTable();

                // The lowercase `Encounter No` still matches the ENCOUNTER NO column, because
                // MySQL column names are not case-sensitive.
                var sql = "SELECT * FROM his_db.discharge_list_for_ip_review_valralin_quametro where `Encounter No`=@EncounterNo";
                MySqlCommand cmd = new MySqlCommand(sql, con);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter adapt = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adapt.Fill(ds, "discharge_list_for_ip_review");
                batchpatient = ds.Tables[0];

                for (int i = 0; i < batchpatient.Rows.Count; i++)
                {
                    IPReviewModel cd = new IPReviewModel();
                    cd.SNo = i + 1;
                    cd.UHID = batchpatient.Rows[i]["UHID"].ToString();
                    cd.EncounterNo = batchpatient.Rows[i]["ENCOUNTER NO"].ToString();
                    cd.Patient_Name = batchpatient.Rows[i]["Patient Name"].ToString();
                    cd.Doctor = batchpatient.Rows[i]["DoctorName"].ToString();
                    cd.Department = batchpatient.Rows[i]["Department"].ToString();
                    // The discharge text is returned in Discharge_Date; DOD, Ward, Status and the
                    // appointment fields are left at their defaults.
                    cd.Discharge_Date = batchpatient.Rows[i]["DOD - TIME"].ToString();
                    // The review date rules match the other reads: NULL or empty gives a single
                    // space, the marker text is kept, and any other value is reformatted to
                    // day/month/year or fails the request.
                    if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "")
                    {
                        cd.Review_Date = " ";
                    }
                    else if (Convert.ToString(batchpatient.Rows[i]["REVIEW DATE"].ToString()) == "No Review Date")
                    {
                        cd.Review_Date = "No Review Date";
                    }
                    else
                    {
                        DateTime TP_Time = DateTime.Parse(batchpatient.Rows[i]["REVIEW DATE"].ToString());
                        cd.Review_Date = TP_Time.ToString("dd/MM/yyyy");
                    }
                    cd.MobileNo = batchpatient.Rows[i]["MOBILE NO"].ToString();
                    cd.First_Review_Remarks = batchpatient.Rows[i]["1st_Review_Remarks"].ToString();
                    cd.Second_Review_Remarks = batchpatient.Rows[i]["2nd_Review_Remarks"].ToString();
                    cd.First_Review_Comments = batchpatient.Rows[i]["First_Review_Comments"].ToString();

                    list.Add(cd);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                // Errors are rethrown after the finally block closes the connection, so the caller
                // sees the original exception.
                throw;
            }
            finally
            {
                con.Close();
            }
            return list;
        }



    }
}
