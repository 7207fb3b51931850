/*
 * Serves HTTP POST endpoints that read and update the er_next_review_date MySQL table, which
 * tracks encounters whose ENCOUNTER TYPE is 'er' through a follow-up workflow. It also offers a
 * login check and two lookups into a separate visit database. Each method creates and opens its
 * own MySqlConnection, runs parameterised SQL and maps DataTable or reader rows onto IPReviewModel
 * objects, so no state is shared between requests. The ER update endpoints set Status to '2' and
 * stamp Updated_Time_ER. Update_CT_Team_Details later sets Status to '3' and stamps
 * Updated_Time_CT, choosing which columns to write from the APPOINTMENT FIXED_STATUS the ER step
 * left. Get_Report_Details then counts rows by whether Called_By_Aget and Appointment_Date are
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Web.Http.Description;
using OnlineModel;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.DirectoryServices;
using System.Web.UI.WebControls;

#region Added
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
#endregion
using System.Security.Cryptography;

namespace EVVOTEC.Controllers
    {
    /// <summary>
    /// Web API controller whose actions are bound through attribute routes. Most routes start with
    /// api/EPReviewDate, but LoginCheck and the two date-list actions start with api/ERReviewDate,
    /// so callers must use the exact prefix shown on each action.
    /// </summary>
    public class EPReviewDateController : System.Web.Http.ApiController
        {
        /// <summary>
        /// Returns every 'er' row whose ENCOUNTER DATE falls on the requested day, with all
        /// ER-side, agent-side and extra appointment columns copied as strings. Read failures and
        /// unparsable appointment dates are rethrown, so the request fails instead of returning a
        /// partial list.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Get_ER_List")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_ER_List(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            // The connection is created per call and closed at the end of the try block. Nothing
            // here is pooled or reused by other methods in this controller.
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // ENCOUNTER DATE is stored as text in day, full month name, four-digit year order.
                // STR_TO_DATE parses it and DATE_FORMAT rewrites it as zero-padded year-month-day,
                // so q.EncounterDate must arrive in that year-month-day text form to match. Rows
                // whose text does not parse become NULL and never match.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.er_next_review_date where `ENCOUNTER TYPE`='er' and DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`,'%d-%M-%Y'),'%Y-%m-%d')=@EncounterDate", getConnection);
                cmd.Parameters.AddWithValue("@EncounterDate", q.EncounterDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                // The query has no ORDER BY, so SNo is only the 1-based position of each row in
                // the order the server returned it. The first row gets 1, the second 2, and so on.
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    GetAllPatient.SNo = i + 1;
                    GetAllPatient.EncounterDate = dt.Rows[i]["ENCOUNTER DATE"].ToString();
                    GetAllPatient.UHID = dt.Rows[i]["UHID"].ToString();
                    GetAllPatient.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    GetAllPatient.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    GetAllPatient.Age = dt.Rows[i]["AGE"].ToString();
                    GetAllPatient.Sex = dt.Rows[i]["SEX"].ToString();
                    GetAllPatient.Doctor = dt.Rows[i]["Doctor Name"].ToString();
                    GetAllPatient.Department = dt.Rows[i]["Department"].ToString();
                    GetAllPatient.Visit_Type_By_Patient = dt.Rows[i]["VISIT TYPE BY PATIENT"].ToString();
                    GetAllPatient.EncounterType = dt.Rows[i]["ENCOUNTER TYPE"].ToString();
                    GetAllPatient.Pay_Type = dt.Rows[i]["PAY TYPE"].ToString();
                    GetAllPatient.Referred_Type = dt.Rows[i]["REFERRED TYPE"].ToString();
                    GetAllPatient.Referred_By_Name = dt.Rows[i]["REFERRED BY NAME"].ToString();
                    GetAllPatient.MobileNo = dt.Rows[i]["CONTACT NUMBER"].ToString();
                    GetAllPatient.Country = dt.Rows[i]["COUNTRY NAME"].ToString();
                    GetAllPatient.Outcome = dt.Rows[i]["OUTCOME"].ToString();
                    GetAllPatient.Diagnosis = dt.Rows[i]["Diagnosis"].ToString();
                    GetAllPatient.Staff_Details = dt.Rows[i]["STAFFS DETAILS"].ToString();
                    GetAllPatient.DAMA_Reasons = dt.Rows[i]["DAMA REASONS"].ToString();
                    GetAllPatient.Review_Date = dt.Rows[i]["Review_Date"].ToString();
                    GetAllPatient.Remarks = dt.Rows[i]["Remarks"].ToString();
                    GetAllPatient.ER_Person_name = dt.Rows[i]["ER_Person_name"].ToString();
                    GetAllPatient.MLC_Status = dt.Rows[i]["MLC STATUS"].ToString();
                    
                    GetAllPatient.Appointment_Fixed_Status = dt.Rows[i]["APPOINTMENT FIXED_STATUS"].ToString();
                    // Appointment_Date is treated as empty when it holds "" or "-". A NULL column
                    // also gives "" through ToString. Otherwise the text goes through
                    // DateTime.Parse under the server's current culture and is re-emitted as
                    // day/month/year, so a value that culture cannot read throws and aborts the
                    // whole list.
                    if (Convert.ToString(dt.Rows[i]["Appointment_Date"].ToString()) == ""||Convert.ToString(dt.Rows[i]["Appointment_Date"].ToString())== "-")
                        GetAllPatient.Appointment_Date = "";
                    else
                        {
                        DateTime date = DateTime.Parse(dt.Rows[i]["Appointment_Date"].ToString());
                        GetAllPatient.Appointment_Date = date.ToString("dd/MM/yyyy");
                        }
                    GetAllPatient.Appointment_Time = dt.Rows[i]["Appointment_Time"].ToString();
                    GetAllPatient.Doctor_Name_ER = dt.Rows[i]["Doctor_Name_ER"].ToString();
                    GetAllPatient.Called_By = dt.Rows[i]["CALLED BY"].ToString();

                    GetAllPatient.Calling_Date = dt.Rows[i]["CALLING DATE"].ToString();
                    GetAllPatient.Called_Time_ER = dt.Rows[i]["Called_Time_ER"].ToString();
                    
                    // The `1st Followup` column is filled by Update_CT_Team_Details from
                    // First_Review_Remarks, and this list exposes it as Followup_Remarks.
                    GetAllPatient.Followup_Remarks = dt.Rows[i]["1st Followup"].ToString();
                    // `Called Date` and `Calling Time` are the agent-side call columns written by
                    // Update_CT_Team_Details. They are separate from the ER-side CALLING DATE and
                    // Called_Time_ER read just above.
                    GetAllPatient.Called_Date_Agent = dt.Rows[i]["Called Date"].ToString();
                    GetAllPatient.Called_Time = dt.Rows[i]["Calling Time"].ToString();
                    GetAllPatient.Appointment_booked_Status_Agent = dt.Rows[i]["Appointment_booked_Status_Agent"].ToString();

                    GetAllPatient.Status = dt.Rows[i]["Status"].ToString();

                    GetAllPatient.Final_Status = dt.Rows[i]["Final_Status"].ToString();
                    



                    // The second and third appointment dates follow the same rule as
                    // Appointment_Date: "" or "-" become "", and anything else is parsed and
                    // reformatted as day/month/year.
                    if (Convert.ToString(dt.Rows[i]["Appointment_Date2"].ToString()) == "" || Convert.ToString(dt.Rows[i]["Appointment_Date2"].ToString()) == "-")
                        GetAllPatient.Appointment_Date2 = "";
                    else
                        {
                        DateTime date = DateTime.Parse(dt.Rows[i]["Appointment_Date2"].ToString());
                        GetAllPatient.Appointment_Date2 = date.ToString("dd/MM/yyyy");
                        }

                    if (Convert.ToString(dt.Rows[i]["Appointment_Date3"].ToString()) == "" || Convert.ToString(dt.Rows[i]["Appointment_Date3"].ToString()) == "-")
                        GetAllPatient.Appointment_Date3 = "";
                    else
                        {
                        DateTime date = DateTime.Parse(dt.Rows[i]["Appointment_Date3"].ToString());
                        GetAllPatient.Appointment_Date3 = date.ToString("dd/MM/yyyy");
                        }

                    // Times and doctor names for the second and third appointments are passed
                    // through as stored, without the date normalisation applied above.
                    GetAllPatient.Appointment_Time2 = dt.Rows[i]["Appointment_Time2"].ToString();

                    GetAllPatient.Doctor_Name2 = dt.Rows[i]["Doctor_Name2"].ToString();

                    GetAllPatient.Appointment_Time3 = dt.Rows[i]["Appointment_Time3"].ToString();

                    GetAllPatient.Doctor_Name3 = dt.Rows[i]["Doctor_Name3"].ToString();

                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {
                // The bare throw rethrows the original exception with its stack trace, so the Web
                // API pipeline turns it into an error response.
                throw;
                }
            return pnlist;
            }

        /// <summary>
        /// Lists 'er' rows by appointment day rather than encounter day. The per-row mapping
        /// matches Get_ER_List, except that the second and third appointment fields are left unset
        /// on each returned item.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Get_ER_List_for_Appointment")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_ER_List_for_Appointment(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // Here the stored Appointment_Date is year-month-day text and is rewritten as day,
                // full month name, four-digit year for the comparison. q.Appointment_Date must
                // therefore be in that day-monthname-year form, which is the form
                // Get_Appointment_Dates_Details returns.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.er_next_review_date where `ENCOUNTER TYPE`='er' and DATE_FORMAT(STR_TO_DATE(`Appointment_Date`,'%Y-%m-%d'),'%d-%M-%Y')=@Appointment_Date", getConnection);
                cmd.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    GetAllPatient.SNo = i + 1;
                    GetAllPatient.EncounterDate = dt.Rows[i]["ENCOUNTER DATE"].ToString();
                    GetAllPatient.UHID = dt.Rows[i]["UHID"].ToString();
                    GetAllPatient.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    GetAllPatient.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    GetAllPatient.Age = dt.Rows[i]["AGE"].ToString();
                    GetAllPatient.Sex = dt.Rows[i]["SEX"].ToString();
                    GetAllPatient.Doctor = dt.Rows[i]["Doctor Name"].ToString();
                    GetAllPatient.Department = dt.Rows[i]["Department"].ToString();
                    GetAllPatient.Visit_Type_By_Patient = dt.Rows[i]["VISIT TYPE BY PATIENT"].ToString();
                    GetAllPatient.EncounterType = dt.Rows[i]["ENCOUNTER TYPE"].ToString();
                    GetAllPatient.Pay_Type = dt.Rows[i]["PAY TYPE"].ToString();
                    GetAllPatient.Referred_Type = dt.Rows[i]["REFERRED TYPE"].ToString();
                    GetAllPatient.Referred_By_Name = dt.Rows[i]["REFERRED BY NAME"].ToString();
                    GetAllPatient.MobileNo = dt.Rows[i]["CONTACT NUMBER"].ToString();
                    GetAllPatient.Country = dt.Rows[i]["COUNTRY NAME"].ToString();
                    GetAllPatient.Outcome = dt.Rows[i]["OUTCOME"].ToString();
                    GetAllPatient.Diagnosis = dt.Rows[i]["Diagnosis"].ToString();
                    GetAllPatient.Staff_Details = dt.Rows[i]["STAFFS DETAILS"].ToString();
                    GetAllPatient.DAMA_Reasons = dt.Rows[i]["DAMA REASONS"].ToString();
                    GetAllPatient.Review_Date = dt.Rows[i]["Review_Date"].ToString();
                    GetAllPatient.Remarks = dt.Rows[i]["Remarks"].ToString();
                    GetAllPatient.ER_Person_name = dt.Rows[i]["ER_Person_name"].ToString();
                    GetAllPatient.MLC_Status = dt.Rows[i]["MLC STATUS"].ToString();

                    GetAllPatient.Appointment_Fixed_Status = dt.Rows[i]["APPOINTMENT FIXED_STATUS"].ToString();
                    // The parameter matched the day-monthname-year form, but the returned
                    // Appointment_Date is rebuilt from the stored column as day/month/year. The
                    // value sent in and the value returned are therefore in different formats.
                    if (Convert.ToString(dt.Rows[i]["Appointment_Date"].ToString()) == "" || Convert.ToString(dt.Rows[i]["Appointment_Date"].ToString()) == "-")
                        GetAllPatient.Appointment_Date = "";
                    else
                        {
                        DateTime date = DateTime.Parse(dt.Rows[i]["Appointment_Date"].ToString());
                        GetAllPatient.Appointment_Date = date.ToString("dd/MM/yyyy");
                        }
                    GetAllPatient.Appointment_Time = dt.Rows[i]["Appointment_Time"].ToString();
                    GetAllPatient.Doctor_Name_ER = dt.Rows[i]["Doctor_Name_ER"].ToString();
                    GetAllPatient.Called_By = dt.Rows[i]["CALLED BY"].ToString();

                    GetAllPatient.Calling_Date = dt.Rows[i]["CALLING DATE"].ToString();
                    GetAllPatient.Called_Time_ER = dt.Rows[i]["Called_Time_ER"].ToString();

                    // These agent-side fields let the appointment view show what the follow-up
                    // call recorded next to the ER entry.
                    GetAllPatient.Followup_Remarks = dt.Rows[i]["1st Followup"].ToString();
                    GetAllPatient.Called_Date_Agent = dt.Rows[i]["Called Date"].ToString();
                    GetAllPatient.Called_Time = dt.Rows[i]["Calling Time"].ToString();
                    GetAllPatient.Appointment_booked_Status_Agent = dt.Rows[i]["Appointment_booked_Status_Agent"].ToString();

                    GetAllPatient.Status = dt.Rows[i]["Status"].ToString();

                    GetAllPatient.Final_Status = dt.Rows[i]["Final_Status"].ToString();

                    

                    // Each item is added after its fields are copied. An exception partway through
                    // discards the list, because the catch rethrows.
                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {
                throw;
                }
            return pnlist;
            }


        /// <summary>
        /// Fetches the 'er' row or rows for one encounter number to pre-fill an edit form. Unlike
        /// the other lists it swallows exceptions and returns whatever was collected.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Get_ER_List_Particular")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_ER_List_Particular(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // ENCOUNTER NO is matched exactly. If several rows share the number, each one
                // comes back with its own SNo.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.er_next_review_date where `ENCOUNTER TYPE`='er' and `ENCOUNTER NO`=@EncounterNo", getConnection);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    GetAllPatient.SNo = i + 1;
                    GetAllPatient.EncounterDate = dt.Rows[i]["ENCOUNTER DATE"].ToString();
                    GetAllPatient.UHID = dt.Rows[i]["UHID"].ToString();
                    GetAllPatient.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    GetAllPatient.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    GetAllPatient.Age = dt.Rows[i]["AGE"].ToString();
                    GetAllPatient.Sex = dt.Rows[i]["SEX"].ToString();
                    GetAllPatient.Doctor = dt.Rows[i]["Doctor Name"].ToString();
                    GetAllPatient.Department = dt.Rows[i]["Department"].ToString();
                    GetAllPatient.Visit_Type_By_Patient = dt.Rows[i]["VISIT TYPE BY PATIENT"].ToString();
                    GetAllPatient.EncounterType = dt.Rows[i]["ENCOUNTER TYPE"].ToString();
                    GetAllPatient.Pay_Type = dt.Rows[i]["PAY TYPE"].ToString();
                    GetAllPatient.Referred_Type = dt.Rows[i]["REFERRED TYPE"].ToString();
                    GetAllPatient.Referred_By_Name = dt.Rows[i]["REFERRED BY NAME"].ToString();
                    GetAllPatient.MobileNo = dt.Rows[i]["CONTACT NUMBER"].ToString();
                    GetAllPatient.Country = dt.Rows[i]["COUNTRY NAME"].ToString();

                    GetAllPatient.Status = dt.Rows[i]["Status"].ToString();
                    GetAllPatient.Review_Date = dt.Rows[i]["Review_Date"].ToString();
                    // An empty Review_Date is replaced by "-" here, while Get_ER_List turns "-"
                    // back into "" for appointment dates. Both "" and "-" therefore appear as the
                    // empty marker in this workflow.
                    if(dt.Rows[i]["Review_Date"].ToString()=="")
                        GetAllPatient.Review_Date= "-";
                    GetAllPatient.Appointment_Fixed_Status = dt.Rows[i]["APPOINTMENT FIXED_STATUS"].ToString();
                    // The raw stored Appointment_Date is returned unparsed, so an edit form sees
                    // the same text the update methods write back.
                    GetAllPatient.Appointment_Date = dt.Rows[i]["Appointment_Date"].ToString();
                    if (dt.Rows[i]["Appointment_Date"].ToString() == "")
                        GetAllPatient.Appointment_Date = "-";
                    // Appointment_Time is exposed as Slot_Time and Doctor_Name_ER as
                    // Appointment_Consultant_Name. Those property names are what
                    // Update_ER_Details, Update_ER_Details_for_Admin and Update_CT_Team_Details
                    // read when writing the same columns back.
                    GetAllPatient.Slot_Time = dt.Rows[i]["Appointment_Time"].ToString();
                    GetAllPatient.Appointment_Consultant_Name = dt.Rows[i]["Doctor_Name_ER"].ToString();
                    // DataRow lookup by column name falls back to a case-insensitive match, so
                    // "Outcome" reaches the OUTCOME column used elsewhere.
                    GetAllPatient.Outcome = dt.Rows[i]["Outcome"].ToString();
                    

                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {

                }
            // If the query or mapping throws, the exception is discarded and the rows mapped
            // before the failure are returned, possibly none.
            return pnlist;
            }

        /// <summary>
        /// Saves the full ER-side review for an encounter, including the second and third
        /// appointments. It returns the same model object, with ReturnStatus set to 1 when the
        /// update statement ran.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Update_ER_Details")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_ER_Details(IPReviewModel q)
            {
            try
                {
                MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                // Besides the bound values, the statement fixes Status to '2' and sets
                // Updated_Time_ER to the database server's current timestamp. Every row with the
                // given ENCOUNTER NO is overwritten, and columns not listed, such as the
                // agent-side ones, are left untouched.
                MySqlCommand cmd = new MySqlCommand("Update er_next_review_date Set `OUTCOME`=@Outcome,`Diagnosis`=@Diagnosis,`STAFFS DETAILS`=@Staff_Details,`DAMA REASONS`=@DAMA_Reasons,`Review_Date`=@Review_Date,Remarks=@Remarks,`ER_Person_name`=@ER_Person_name,`MLC STATUS`=@MLC_Status,`CALLING DATE`=@Calling_Date,`CALLED BY`=@Called_By,`APPOINTMENT FIXED_STATUS`=@Appointment_Fixed_Status,`Appointment_Date`=@Appointment_Date,Appointment_Time=@Slot_Time,Doctor_Name_ER=@Doctor,Called_Time_ER=@Called_Time_ER,Status='2',Appointment_Date2=@Appointment_Date2,Appointment_Date3=@Appointment_Date3,Appointment_Time2=@Appointment_Time2,Appointment_Time3=@Appointment_Time3,Doctor_Name2=@Doctor_Name2,Doctor_Name3=@Doctor_Name3,`Updated_Time_ER`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", getConnection);
                cmd.Parameters.AddWithValue("@Outcome", q.Outcome);
                cmd.Parameters.AddWithValue("@Diagnosis", q.Diagnosis);
                cmd.Parameters.AddWithValue("@Staff_Details", q.Staff_Details);
                cmd.Parameters.AddWithValue("@DAMA_Reasons", q.DAMA_Reasons);
                cmd.Parameters.AddWithValue("@Review_Date", q.Review_Date);
                cmd.Parameters.AddWithValue("@Remarks", q.Remarks);
                cmd.Parameters.AddWithValue("@ER_Person_name", q.ER_Person_name);
                cmd.Parameters.AddWithValue("@MLC_Status", q.MLC_Status);
                cmd.Parameters.AddWithValue("@Calling_Date", q.Calling_Date);
                cmd.Parameters.AddWithValue("@Called_By", q.Called_By);
                cmd.Parameters.AddWithValue("@Appointment_Fixed_Status", q.Appointment_Fixed_Status);
                cmd.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date);
                // Slot_Time is written to Appointment_Time, matching how Get_ER_List_Particular
                // exposes that column.
                cmd.Parameters.AddWithValue("@Slot_Time", q.Slot_Time);
                // The @Doctor value fills Doctor_Name_ER, not the `Doctor Name` column that the
                // lists read into Doctor. A Doctor value read from a list and sent back unchanged
                // would copy the encounter doctor into the appointment doctor.
                cmd.Parameters.AddWithValue("@Doctor", q.Doctor);
                cmd.Parameters.AddWithValue("@Called_Time_ER", q.Called_Time_ER);
                // AddWithValue infers the parameter type from the C# value. These date fields are
                // strings, so they are stored as sent, and the list methods must be able to parse
                // them later.
                cmd.Parameters.AddWithValue("@Appointment_Date2", q.Appointment_Date2);
                cmd.Parameters.AddWithValue("@Appointment_Date3", q.Appointment_Date3);
                cmd.Parameters.AddWithValue("@Appointment_Time2", q.Appointment_Time2);
                cmd.Parameters.AddWithValue("@Appointment_Time3", q.Appointment_Time3);
                cmd.Parameters.AddWithValue("@Doctor_Name2", q.Doctor_Name2);
                cmd.Parameters.AddWithValue("@Doctor_Name3", q.Doctor_Name3);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.CommandType = CommandType.Text;
                getConnection.Open();
                // The affected-row count is captured but not checked. ReturnStatus becomes 1
                // whenever ExecuteNonQuery returns, including when no row matched the encounter
                // number.
                int ReturnCount = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;

                getConnection.Close();
                }
            catch (Exception ex)
                {

                }
            // If opening the connection or executing the update throws, the exception is discarded
            // and q is returned with the ReturnStatus it arrived with.
            return q;

            }

        /// <summary>
        /// Narrower ER-side save that writes only the review date, appointment fields, ER person
        /// name and remarks. Outcome, diagnosis, MLC status, call details and the second and third
        /// appointments keep their stored values.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Update_ER_Details_for_Admin")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_ER_Details_for_Admin(IPReviewModel q)
            {
            try
                {
                MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                // Status is fixed to '2' and Updated_Time_ER is restamped here too, so this update
                // and Update_ER_Details leave a row in the same workflow state.
                MySqlCommand cmd = new MySqlCommand("Update er_next_review_date Set `Review_Date`=@Review_Date,`APPOINTMENT FIXED_STATUS`=@Appointment_Fixed_Status,`Appointment_Date`=@Appointment_Date,Doctor_Name_ER=@Doctor,Appointment_Time=@Slot_Time,`ER_Person_name`=@ER_Person_name,Remarks=@Remarks,Status='2',`Updated_Time_ER`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", getConnection);
                cmd.Parameters.AddWithValue("@Review_Date", q.Review_Date);
                cmd.Parameters.AddWithValue("@Appointment_Fixed_Status", q.Appointment_Fixed_Status);
                cmd.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date);
                cmd.Parameters.AddWithValue("@Doctor", q.Doctor);
                cmd.Parameters.AddWithValue("@Slot_Time", q.Slot_Time);
                cmd.Parameters.AddWithValue("@ER_Person_name", q.ER_Person_name);
                cmd.Parameters.AddWithValue("@Remarks", q.Remarks);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd.CommandType = CommandType.Text;
                getConnection.Open();
                int ReturnCount = cmd.ExecuteNonQuery();
                // As in Update_ER_Details, success is reported once the statement runs, regardless
                // of how many rows changed.
                q.ReturnStatus = 1;

                getConnection.Close();
                }
            catch (Exception ex)
                {

                }
            return q;

            }

        /// <summary>
        /// Saves the agent's follow-up call for an encounter in two steps. It first reads the
        /// ER-side APPOINTMENT FIXED_STATUS, then runs one of two updates. Both updates set Status
        /// to '3' and stamp Updated_Time_CT, and they differ only in whether the appointment date
        /// and time may be overwritten.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Update_CT_Team_Details")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_CT_Team_Details(IPReviewModel q)
            {
            try
                {
                MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // MySQL column names are case-insensitive, so `Encounter No` here addresses the
                // same column as `ENCOUNTER NO` in the updates.
                MySqlCommand cmd = new MySqlCommand("Select `APPOINTMENT FIXED_STATUS` FROM HIS_DB.er_next_review_date WHERE `Encounter No`=@EncounterNo",getConnection);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                getConnection.Open();
                MySqlDataReader reader = cmd.ExecuteReader();
                string ER_Fixed_Status = "";
                // If several rows share the encounter number, the last one read decides the
                // branch. With no matching row the value stays "".
                while (reader.Read())
                    {
                    ER_Fixed_Status = reader["APPOINTMENT FIXED_STATUS"].ToString();
                    }
                getConnection.Close();




                // The comparison is ordinal and case-sensitive, so only exactly "No" or "Yes"
                // select an update. For any other stored value, including "" when no row exists,
                // nothing is written and ReturnStatus keeps its incoming value.
                if (ER_Fixed_Status =="No")
                    {
                    // With no ER appointment fixed, the agent's Appointment_Date and Slot_Time
                    // become the row's Appointment_Date and Appointment_Time. The Appointment
                    // count in Get_Report_Details then includes this row once the date is
                    // non-empty.
                    cmd = new MySqlCommand("Update er_next_review_date Set `1st Followup`=@First_Review_Remarks,`Called Date`=@Calling_Date,`Calling Time`=@Called_Time,`Appointment_booked_Status_Agent`=@Appointment_Fixed_Status,`Appointment_Date`=@Appointment_Date,Appointment_Time=@Slot_Time,`Doctor_Name_ER`=@Appointment_Consultant_Name,`Called_By_Aget`=@Called_By_Aget,Final_Status=@Final_Status,Status='3',`Updated_Time_CT`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", getConnection);
                    cmd.Parameters.AddWithValue("@First_Review_Remarks", q.First_Review_Remarks);
                    cmd.Parameters.AddWithValue("@Calling_Date", q.Calling_Date);
                    cmd.Parameters.AddWithValue("@Called_Time", q.Called_Time);
                    // The agent's Appointment_Fixed_Status goes to
                    // Appointment_booked_Status_Agent. The ER-side APPOINTMENT FIXED_STATUS that
                    // chose this branch is never changed here.
                    cmd.Parameters.AddWithValue("@Appointment_Fixed_Status", q.Appointment_Fixed_Status);
                    cmd.Parameters.AddWithValue("@Appointment_Date", q.Appointment_Date);
                    cmd.Parameters.AddWithValue("@Slot_Time", q.Slot_Time);
                    cmd.Parameters.AddWithValue("@Appointment_Consultant_Name", q.Appointment_Consultant_Name);
                    // Called_By_Aget is the column Get_Report_Details uses to split rows into
                    // calls done and calls still to be done.
                    cmd.Parameters.AddWithValue("@Called_By_Aget", q.Called_By_Aget);
                    cmd.Parameters.AddWithValue("@Final_Status", q.Final_Status);
                    cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                    cmd.CommandType = CommandType.Text;
                    getConnection.Open();
                    int ReturnCount = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;

                    getConnection.Close();
                    }
                else if(ER_Fixed_Status == "Yes")
                    {
                    // When the ER already fixed an appointment, the stored date and time are kept.
                    // Doctor_Name_ER is still overwritten from Appointment_Consultant_Name, so the
                    // consultant name should be sent unchanged if it is not meant to move.
                    cmd = new MySqlCommand("Update er_next_review_date Set `1st Followup`=@First_Review_Remarks,`Called Date`=@Calling_Date,`Calling Time`=@Called_Time,`Appointment_booked_Status_Agent`=@Appointment_Fixed_Status,`Doctor_Name_ER`=@Appointment_Consultant_Name,`Called_By_Aget`=@Called_By_Aget,Final_Status=@Final_Status,Status='3',`Updated_Time_CT`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", getConnection);
                    cmd.Parameters.AddWithValue("@First_Review_Remarks", q.First_Review_Remarks);
                    cmd.Parameters.AddWithValue("@Calling_Date", q.Calling_Date);
                    cmd.Parameters.AddWithValue("@Called_Time", q.Called_Time);
                    cmd.Parameters.AddWithValue("@Appointment_Fixed_Status", q.Appointment_Fixed_Status);
                    cmd.Parameters.AddWithValue("@Appointment_Consultant_Name", q.Appointment_Consultant_Name);
                    cmd.Parameters.AddWithValue("@Called_By_Aget", q.Called_By_Aget);
                    cmd.Parameters.AddWithValue("@Final_Status", q.Final_Status);
                    cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                    cmd.CommandType = CommandType.Text;
                    getConnection.Open();
                    // As in the other updates, ReturnStatus is set to 1 whenever the statement
                    // executes, whatever the row count.
                    int ReturnCount = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;

                    getConnection.Close();
                    }
                
                }
            catch (Exception ex)
                {

                }
            // Exceptions from either the status read or the update are discarded, and q is
            // returned with whatever ReturnStatus was set before the failure.
            return q;

            }

        /// <summary>
        /// Checks a username and password against userdetails_complaint in the helpdesk_it
        /// database. On success it fills EmpName and AdminPriority from that user's row; on failure
        /// it sets ReturnStatus 0 with the message "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/ERReviewDate/LoginCheck")]
        [ActionName("CurrentMonth")]
        public IPReviewModel LoginCheck(IPReviewModel job)
            {
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));

            MySqlCommand cmd = new MySqlCommand();
            
                // A login counts only for an unblocked user whose ER_Review is one of '1' to '4'.
                // The credentials go in as parameters and are compared directly to the stored
                // columns.
                cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and (ER_Review='1' or ER_Review='2' or ER_Review='3' or ER_Review='4') and Blocked='0'", getConnection);
                cmd.Parameters.AddWithValue("@UserName", job.UserName);
                cmd.Parameters.AddWithValue("@Password", job.Password);
            
            cmd.CommandType = CommandType.Text;
            getConnection.Open();
            // COUNT(*) returns a single number, which MySQL Connector/NET delivers as a long. The
            // null guard turns a missing value into 0. This first query runs outside the try, so
            // connection or query errors here propagate to the caller.
            Object returnValue = cmd.ExecuteScalar();
            if (returnValue == null)
                returnValue = 0;
            getConnection.Close();
            
            try
                {
                int retu = Convert.ToInt32(returnValue.ToString());
                // Only a count of exactly 1 logs in. Two matching rows for the same credentials
                // give a count of 2 and fall to "Invalid Login", like zero rows.
                if (retu == 1)
                    {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The detail lookup filters by username alone, without the password, ER_Review
                    // or Blocked conditions. If other rows share the username, the last row read
                    // supplies EmpName and AdminPriority.
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", getConnection);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    getConnection.Open();
                    MySqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                        {
                        job.EmpName = reader["empname"].ToString();

                        

                        // AdminPriority carries the raw ER_Review value as text, for example "3".
                        // Callers decide access from it.
                        job.AdminPriority = reader["ER_Review"].ToString();
                        

                        }
                    getConnection.Close();
                    }
                else
                    {
                    // ReturnMessage is set only on this path, and the success path clears it to
                    // "". Errors inside the try are swallowed, leaving the status as set by the
                    // last completed step.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                    }
            }
            catch (Exception ex)
                {

                }
            
            
            return job;
            }

        /// <summary>
        /// Returns the distinct encounter days in the table, newest first, as one IPReviewModel per
        /// day with only EncounterDate set. The request body is not used.
        /// </summary>
        [HttpPost]
        [Route("api/ERReviewDate/Get_Encounter_Dates_Details")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Encounter_Dates_Details(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // Grouping and ordering use the parsed year-month-day form, so days sort
                // chronologically rather than alphabetically by month name. The returned text is
                // day, full month name, four-digit year, which must be converted to year-month-day
                // before it is passed to Get_ER_List. This query has no ENCOUNTER TYPE filter.
                MySqlCommand cmd = new MySqlCommand("SELECT DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`,'%d-%M-%Y'),'%d-%M-%Y') as `ENCOUNTER DATE` FROM his_db.er_next_review_date group by DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`, '%d-%M-%Y'), '%Y-%m-%d') order by DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`, '%d-%M-%Y'), '%Y-%m-%d') desc ", getConnection);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    // Rows whose ENCOUNTER DATE does not parse form one NULL group, which reaches
                    // this line as DBNull and becomes an empty EncounterDate entry.
                    GetAllPatient.EncounterDate = dt.Rows[i]["ENCOUNTER DATE"].ToString();
                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {

                }
            return pnlist;
            }

        /// <summary>
        /// Returns the distinct appointment days, newest first, with only Appointment_Date set.
        /// Exceptions are swallowed and yield an empty or partial list.
        /// </summary>
        [HttpPost]
        [Route("api/ERReviewDate/Get_Appointment_Dates_Details")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Appointment_Dates_Details(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // Appointment_Date is parsed as year-month-day text and returned as
                // day-monthname-year, the exact form Get_ER_List_for_Appointment compares against.
                // The IS NOT NULL filter drops empty, "-" and unparsable values, so no blank entry
                // appears.
                MySqlCommand cmd = new MySqlCommand("SELECT DATE_FORMAT(STR_TO_DATE(`Appointment_Date`,'%Y-%m-%d'),'%d-%M-%Y') as `Appointment Date` FROM his_db.er_next_review_date where DATE_FORMAT(STR_TO_DATE(`Appointment_Date`,'%Y-%m-%d'),'%d-%M-%Y') is not null group by DATE_FORMAT(STR_TO_DATE(`Appointment_Date`, '%Y-%m-%d'), '%Y-%m-%d') order by DATE_FORMAT(STR_TO_DATE(`Appointment_Date`, '%Y-%m-%d'), '%Y-%m-%d') desc", getConnection);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    GetAllPatient.Appointment_Date = dt.Rows[i]["Appointment Date"].ToString();
                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {

                }
            return pnlist;
            }

        /// <summary>
        /// Range version of Get_ER_List for reports. It uses the same full row mapping, including
        /// the second and third appointments, and the same rethrow on failure.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Get_ER_List_for_Appointment_For_Report")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_ER_List_for_Appointment_For_Report(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // The parsed encounter day is compared as zero-padded year-month-day text, so
                // string order matches date order and BETWEEN includes both ends. FromDate and
                // ToDate must use that same text form. A FromDate later than ToDate returns no
                // rows.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.er_next_review_date where `ENCOUNTER TYPE`='er' and DATE_FORMAT(STR_TO_DATE(`ENCOUNTER DATE`,'%d-%M-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", getConnection);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    GetAllPatient.SNo = i + 1;
                    GetAllPatient.EncounterDate = dt.Rows[i]["ENCOUNTER DATE"].ToString();
                    GetAllPatient.UHID = dt.Rows[i]["UHID"].ToString();
                    GetAllPatient.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    GetAllPatient.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    GetAllPatient.Age = dt.Rows[i]["AGE"].ToString();
                    GetAllPatient.Sex = dt.Rows[i]["SEX"].ToString();
                    GetAllPatient.Doctor = dt.Rows[i]["Doctor Name"].ToString();
                    GetAllPatient.Department = dt.Rows[i]["Department"].ToString();
                    GetAllPatient.Visit_Type_By_Patient = dt.Rows[i]["VISIT TYPE BY PATIENT"].ToString();
                    GetAllPatient.EncounterType = dt.Rows[i]["ENCOUNTER TYPE"].ToString();
                    GetAllPatient.Pay_Type = dt.Rows[i]["PAY TYPE"].ToString();
                    GetAllPatient.Referred_Type = dt.Rows[i]["REFERRED TYPE"].ToString();
                    GetAllPatient.Referred_By_Name = dt.Rows[i]["REFERRED BY NAME"].ToString();
                    GetAllPatient.MobileNo = dt.Rows[i]["CONTACT NUMBER"].ToString();
                    GetAllPatient.Country = dt.Rows[i]["COUNTRY NAME"].ToString();
                    GetAllPatient.Outcome = dt.Rows[i]["OUTCOME"].ToString();
                    GetAllPatient.Diagnosis = dt.Rows[i]["Diagnosis"].ToString();
                    GetAllPatient.Staff_Details = dt.Rows[i]["STAFFS DETAILS"].ToString();
                    GetAllPatient.DAMA_Reasons = dt.Rows[i]["DAMA REASONS"].ToString();
                    GetAllPatient.Review_Date = dt.Rows[i]["Review_Date"].ToString();
                    GetAllPatient.Remarks = dt.Rows[i]["Remarks"].ToString();
                    GetAllPatient.ER_Person_name = dt.Rows[i]["ER_Person_name"].ToString();
                    GetAllPatient.MLC_Status = dt.Rows[i]["MLC STATUS"].ToString();

                    GetAllPatient.Appointment_Fixed_Status = dt.Rows[i]["APPOINTMENT FIXED_STATUS"].ToString();
                    if (Convert.ToString(dt.Rows[i]["Appointment_Date"].ToString()) == "" || Convert.ToString(dt.Rows[i]["Appointment_Date"].ToString()) == "-")
                        GetAllPatient.Appointment_Date = "";
                    else
                        {
                        DateTime date = DateTime.Parse(dt.Rows[i]["Appointment_Date"].ToString());
                        GetAllPatient.Appointment_Date = date.ToString("dd/MM/yyyy");
                        }
                    GetAllPatient.Appointment_Time = dt.Rows[i]["Appointment_Time"].ToString();
                    GetAllPatient.Doctor_Name_ER = dt.Rows[i]["Doctor_Name_ER"].ToString();
                    GetAllPatient.Called_By = dt.Rows[i]["CALLED BY"].ToString();

                    GetAllPatient.Calling_Date = dt.Rows[i]["CALLING DATE"].ToString();
                    GetAllPatient.Called_Time_ER = dt.Rows[i]["Called_Time_ER"].ToString();

                    GetAllPatient.Followup_Remarks = dt.Rows[i]["1st Followup"].ToString();
                    GetAllPatient.Called_Date_Agent = dt.Rows[i]["Called Date"].ToString();
                    GetAllPatient.Called_Time = dt.Rows[i]["Calling Time"].ToString();
                    GetAllPatient.Appointment_booked_Status_Agent = dt.Rows[i]["Appointment_booked_Status_Agent"].ToString();

                    // Status holds the workflow value written by the update methods, '2' after an
                    // ER save and '3' after an agent save, or whatever the row held before either
                    // ran.
                    GetAllPatient.Status = dt.Rows[i]["Status"].ToString();
                    GetAllPatient.Final_Status = dt.Rows[i]["Final_Status"].ToString();



                    if (Convert.ToString(dt.Rows[i]["Appointment_Date2"].ToString()) == "" || Convert.ToString(dt.Rows[i]["Appointment_Date2"].ToString()) == "-")
                        GetAllPatient.Appointment_Date2 = "";
                    else
                        {
                        DateTime date = DateTime.Parse(dt.Rows[i]["Appointment_Date2"].ToString());
                        GetAllPatient.Appointment_Date2 = date.ToString("dd/MM/yyyy");
                        }

                    if (Convert.ToString(dt.Rows[i]["Appointment_Date3"].ToString()) == "" || Convert.ToString(dt.Rows[i]["Appointment_Date3"].ToString()) == "-")
                        GetAllPatient.Appointment_Date3 = "";
                    else
                        {
                        DateTime date = DateTime.Parse(dt.Rows[i]["Appointment_Date3"].ToString());
                        GetAllPatient.Appointment_Date3 = date.ToString("dd/MM/yyyy");
                        }

                    GetAllPatient.Appointment_Time2 = dt.Rows[i]["Appointment_Time2"].ToString();

                    GetAllPatient.Doctor_Name2 = dt.Rows[i]["Doctor_Name2"].ToString();

                    GetAllPatient.Appointment_Time3 = dt.Rows[i]["Appointment_Time3"].ToString();

                    GetAllPatient.Doctor_Name3 = dt.Rows[i]["Doctor_Name3"].ToString();



                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {
                throw;
                }
            return pnlist;
            }
        /// <summary>
        /// Builds a per-day summary over the encounter range: total rows, calls done, calls still
        /// to be done and rows with an appointment date. Unlike the lists, it counts rows of every
        /// ENCOUNTER TYPE, and exceptions are swallowed.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Get_Report_Details")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Report_Details(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // A non-empty Called_By_Aget counts as done, and NULL or "" counts as to be done,
                // so the two always add up to Total base. For example, 10 rows with 6 agent names,
                // 3 empty strings and 1 NULL give 6 done and 4 to do. NULL or empty
                // Appointment_Date rows add 0 to Appointment. Days are grouped by a two-digit-year
                // label but ordered by the full date.
                MySqlCommand cmd = new MySqlCommand("SELECT DATE_FORMAT(STR_TO_DATE(`Encounter Date`, '%d-%M-%Y'), '%d-%M-%y') as `Encounter Date`, COUNT(*) AS `Total base`,sum(coalesce(`Called_By_Aget`,'') <> '') AS `Calling Done`,sum(`Called_By_Aget` is null OR `Called_By_Aget`= '') AS `Calls to be done`, sum((Appointment_Date != '' and Appointment_Date is not null)) AS `Appointment` FROM  er_next_review_date where DATE_FORMAT(STR_TO_DATE(`Encounter Date`,'%d-%M-%Y'),'%Y-%m-%d') between @FromDate and @ToDate group by DATE_FORMAT(STR_TO_DATE(`Encounter Date`, '%d-%M-%Y'), '%d-%M-%y') ORDER BY DATE_FORMAT(STR_TO_DATE(`Encounter Date`, '%d-%M-%Y'), '%Y-%m-%d') DESC", getConnection);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The DataSet table name is only a label, since the rows are read back through
                // Tables[0].
                da.Fill(ds, "op_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    GetAllPatient.SNo = i + 1;
                    GetAllPatient.EncounterDate= dt.Rows[i]["Encounter Date"].ToString();
                    // Aggregate results are copied as text, so callers receive counts such as "10"
                    // as strings.
                    GetAllPatient.Total_Base = dt.Rows[i]["Total base"].ToString();
                    GetAllPatient.Calling_Done = dt.Rows[i]["Calling Done"].ToString();
                    GetAllPatient.Calls_to_be_done=dt.Rows[i]["Calls to be done"].ToString();
                    GetAllPatient.Appointment = dt.Rows[i]["Appointment"].ToString();
                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {

                }
            return pnlist;
            }

        /// <summary>
        /// Lists the visits on one day in the two named emergency departments from the separate his
        /// visit database, newest first. Each visit is flagged with whether any follow-up record
        /// already exists for it in qms.er_followup_data.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Get_ER_List_for_Document_Uploading")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_ER_List_for_Document_Uploading(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            // Two connections are used: one to the visit database for the list, and one to qms
            // that is opened and closed for every visit row. Convert Zero Datetime=True is a
            // Connector/NET option that returns zero dates as DateTime.MinValue instead of
            // failing.
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_PASSWORD;Convert Zero Datetime=True"));
            MySqlConnection getConnection_QMS = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            

            MySqlDataReader reader;
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // DATE() drops the time of day, so q.FromDate must be a day-only value for the
                // equality to match. The ORDER BY on the full timestamp puts the latest visit
                // first, and SNo numbers them from 1 in that order.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE DATE(`Visit Date`)=@FromDate AND Department in ('Emergency Medicine','Paediatrics Emergency') order by `Visit Date` desc ", getConnection);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    GetAllPatient.SNo = i + 1;
                    // Visit Date is parsed from its string form under the current culture and
                    // re-emitted with hours and minutes. A value that cannot be parsed throws, and
                    // the catch rethrows it.
                    DateTime datev = DateTime.Parse(dt.Rows[i]["Visit Date"].ToString());
                    GetAllPatient.EncounterDate = datev.ToString("dd/MM/yyyy HH:mm");
                    GetAllPatient.UHID = dt.Rows[i]["UHID"].ToString();
                    // Visit ID is exposed as EncounterNo, and the same value is the key looked up
                    // in qms.er_followup_data.
                    GetAllPatient.EncounterNo = dt.Rows[i]["Visit ID"].ToString();
                    GetAllPatient.Patient_Name = dt.Rows[i]["PatientName"].ToString();
                    GetAllPatient.Age = dt.Rows[i]["Age"].ToString();
                    GetAllPatient.Sex = dt.Rows[i]["Gender"].ToString();
                    GetAllPatient.Doctor = dt.Rows[i]["Careprovider"].ToString();

                    GetAllPatient.Department = dt.Rows[i]["Department"].ToString();
                    GetAllPatient.Visit_Type_By_Patient = dt.Rows[i]["Patient Visit Type"].ToString();
                    
                    GetAllPatient.Pay_Type = dt.Rows[i]["Payor"].ToString();
                    GetAllPatient.Referred_Type = dt.Rows[i]["Referral Type"].ToString();
                    GetAllPatient.Referred_By_Name = dt.Rows[i]["Referred By"].ToString();
                    GetAllPatient.MobileNo = dt.Rows[i]["Mobile number"].ToString();
                    GetAllPatient.State = dt.Rows[i]["State"].ToString();
                    GetAllPatient.Country = dt.Rows[i]["Country"].ToString();

                    // One count query runs per visit, so a day with 40 visits makes 40 extra round
                    // trips, each opening and closing the qms connection.
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.er_followup_data where ENCOUNTERNO=@EncounterNo ", getConnection_QMS);
                    cmd.Parameters.AddWithValue("@EncounterNo", dt.Rows[i]["Visit ID"].ToString());
                    cmd.CommandType = CommandType.Text;
                    getConnection_QMS.Open();
                    Object returnValue = cmd.ExecuteScalar();
                    if (returnValue == null)
                        returnValue = 0;
                    int retu = Convert.ToInt32(returnValue.ToString());
                    // COUNT(*) cannot be negative, so exactly one branch applies: any matching
                    // follow-up row gives Status "1", none gives "0".
                    if (retu>=1)
                        GetAllPatient.Status = "1";
                    if (retu == 0)
                        GetAllPatient.Status = "0";

                    // The qms connection is closed before the next row so it can be reopened
                    // cleanly on the following iteration.
                    getConnection_QMS.Close();

                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {
                throw;
                }
            return pnlist;
            }

        /// <summary>
        /// Single-visit version of Get_ER_List_for_Document_Uploading. It looks the visit up by
        /// Visit ID instead of by day and department, then applies the same mapping and follow-up
        /// flag.
        /// </summary>
        [HttpPost]
        [Route("api/EPReviewDate/Get_ER_List_for_Document_Uploading_Particular")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_ER_List_for_Document_Uploading_Particular(IPReviewModel q)
            {
            List<IPReviewModel> pnlist = new List<IPReviewModel>();
            MySqlConnection getConnection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_PASSWORD;Convert Zero Datetime=True"));
            MySqlConnection getConnection_QMS = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));


            MySqlDataReader reader;
            try
                {
                getConnection.Open();
                DataTable dt = new DataTable();
                // No department filter applies here, so any visit ID can be returned regardless of
                // its department.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE `Visit ID`=@EncounterNo order by `Visit Date` desc ", getConnection);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                    {
                    IPReviewModel GetAllPatient = new IPReviewModel();
                    GetAllPatient.SNo = i + 1;
                    DateTime datev = DateTime.Parse(dt.Rows[i]["Visit Date"].ToString());
                    GetAllPatient.EncounterDate = datev.ToString("dd/MM/yyyy HH:mm");
                    GetAllPatient.UHID = dt.Rows[i]["UHID"].ToString();
                    GetAllPatient.EncounterNo = dt.Rows[i]["Visit ID"].ToString();
                    GetAllPatient.Patient_Name = dt.Rows[i]["PatientName"].ToString();
                    GetAllPatient.Age = dt.Rows[i]["Age"].ToString();
                    GetAllPatient.Sex = dt.Rows[i]["Gender"].ToString();
                    GetAllPatient.Doctor = dt.Rows[i]["Careprovider"].ToString();

                    GetAllPatient.Department = dt.Rows[i]["Department"].ToString();
                    GetAllPatient.Visit_Type_By_Patient = dt.Rows[i]["Patient Visit Type"].ToString();

                    GetAllPatient.Pay_Type = dt.Rows[i]["Payor"].ToString();
                    GetAllPatient.Referred_Type = dt.Rows[i]["Referral Type"].ToString();
                    GetAllPatient.Referred_By_Name = dt.Rows[i]["Referred By"].ToString();
                    GetAllPatient.MobileNo = dt.Rows[i]["Mobile number"].ToString();
                    GetAllPatient.State = dt.Rows[i]["State"].ToString();
                    GetAllPatient.Country = dt.Rows[i]["Country"].ToString();

                    // The follow-up check is identical to the day list: Status "1" if
                    // qms.er_followup_data holds a row for this Visit ID, otherwise "0".
                    cmd = new MySqlCommand("SELECT Count(*) FROM qms.er_followup_data where ENCOUNTERNO=@EncounterNo ", getConnection_QMS);
                    cmd.Parameters.AddWithValue("@EncounterNo", dt.Rows[i]["Visit ID"].ToString());
                    cmd.CommandType = CommandType.Text;
                    getConnection_QMS.Open();
                    Object returnValue = cmd.ExecuteScalar();
                    if (returnValue == null)
                        returnValue = 0;
                    int retu = Convert.ToInt32(returnValue.ToString());
                    if (retu >= 1)
                        GetAllPatient.Status = "1";
                    if (retu == 0)
                        GetAllPatient.Status = "0";

                    getConnection_QMS.Close();

                    pnlist.Add(GetAllPatient);
                    }
                getConnection.Close();
                }
            catch (Exception ex)
                {
                throw;
                }
            // Exceptions from either database were rethrown above. Reaching this return means
            // every matched visit was mapped, and an unknown ID returns an empty list.
            return pnlist;
            }
        }
    }
