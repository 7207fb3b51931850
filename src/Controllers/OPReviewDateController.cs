/*
 * Serves a call-center workflow over op_next_review_date rows keyed by encounter number, which
 * carry encounter and follow-up dates, review remarks and appointment details. The list actions
 * return rows due on a follow-up date, rows for one encounter number, or rows in an encounter-date
 * range; one action gives a per-date summary of calling progress, and another returns the distinct
 * follow-up dates. Dates are stored as text, so filters and sort orders parse them with
 * STR_TO_DATE and reformat them to yyyy-mm-dd before comparing them with strings sent by the
 * caller. Two update actions record the first and second review calls, moving Status to '2' and
 * '3'. A separate login check against the helpdesk_it user table admits only unblocked users with
 * OP_Review='1'.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public class OPReviewDateController : ApiController
    {
        /// <summary>
        /// Returns rows whose Followup Date equals q.EncounterDate, which must be sent as
        /// yyyy-mm-dd. The stored text is tried in both dd-mm-yyyy and dd/mm/yyyy layouts. A value
        /// written with slashes gives NULL in the first branch and matches through the second, so
        /// either layout is found. A null EncounterDate is sent as '' and matches nothing.
        /// </summary>
        [HttpPost]
        [Route("api/OPReviewDate/Get_OP_List")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_OP_List(IPReviewModel q)
        {
            List<IPReviewModel> l = new List<IPReviewModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // If STR_TO_DATE cannot parse a value, it returns NULL, and the comparison for
                // that row is not true rather than raising an error.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.op_next_review_date  where (DATE_FORMAT(STR_TO_DATE(`Followup Date`,'%d-%m-%Y'),'%Y-%m-%d')=@EncounterDate) or (DATE_FORMAT(STR_TO_DATE(`Followup Date`,'%d/%m/%Y'),'%Y-%m-%d')=@EncounterDate) ", con);
                cmd.Parameters.AddWithValue("@EncounterDate", (object)q.EncounterDate ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "op_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IPReviewModel m = new IPReviewModel();
                    // SNo is the 1-based position within this result, not a stored column, so the
                    // same row can get a different SNo under another filter.
                    m.SNo = i + 1;
                    m.UHID = dt.Rows[i]["UHID"].ToString();
                    m.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    m.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    m.MobileNo = dt.Rows[i]["MOBILE NO"].ToString();
                    // Two similar columns stay apart here. 'Doctor Name' fills Doctor, while the
                    // 'Doctor' column, which the update actions write from the posted Doctor, is
                    // read back below as Appointment_Consultant_Name.
                    m.Doctor = dt.Rows[i]["Doctor Name"].ToString();
                    m.Department = dt.Rows[i]["Department"].ToString();
                    m.Encounter_Date = dt.Rows[i]["Encounter Date"].ToString();
                    m.Review_Date = dt.Rows[i]["Followup Date"].ToString();
                    m.Status = dt.Rows[i]["Status"].ToString();
                    m.First_Review_Remarks = dt.Rows[i]["1st_Review_Remarks"].ToString();
                    m.Second_Review_Remarks = dt.Rows[i]["2nd_Review_Remarks"].ToString();
                    m.UpdatedBy = dt.Rows[i]["UPDATEDBY"].ToString();
                    m.UpdatedTime = dt.Rows[i]["UPDATEDTIME"].ToString();
                    m.Status = dt.Rows[i]["Status"].ToString();
                    m.Final_Status = dt.Rows[i]["FINAL_STATUS"].ToString();
                    m.Review_Date_Entered_By = dt.Rows[i]["ENTERED BY"].ToString();
                    m.Review_Date_Entered_Date = dt.Rows[i]["ENTERED DATE"].ToString();
                    m.Appointment_Date = dt.Rows[i]["Appointment_Date"].ToString();
                    m.Appointment_Consultant_Name = dt.Rows[i]["Doctor"].ToString();
                    // DepartmentName is the column the update actions fill from the posted
                    // Department, so a consultant department saved there comes back here and not
                    // in Department.
                    m.Appointment_Consultant_Department = dt.Rows[i]["DepartmentName"].ToString();
                    m.Slot_Time = dt.Rows[i]["SlotTime"].ToString();
                    m.First_Review_Comments = dt.Rows[i]["First_Review_Comments"].ToString();
                    m.Second_Review_Comments = dt.Rows[i]["Second_Review_Comments"].ToString();
                    
                    l.Add(m);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller gets the error instead of an empty list.
                throw;
            }
            return l;
        }
        /// <summary>
        /// Builds one summary row per Encounter Date text within the range. Total base counts the
        /// rows, Calling Done counts rows whose 1st_Review_Remarks is non-empty, Calls to be done
        /// counts rows where it is null or empty, and Appointment counts rows with a non-empty
        /// Appointment_Date. MySQL evaluates a comparison as 1 or 0, so SUM over it is a count. For
        /// example, a date with 10 rows, 7 of them with remarks, gives 10, 7 and 3. Because the two
        /// remark tests are exact complements, Calling Done plus Calls to be done always equals
        /// Total base.
        /// </summary>
        [HttpPost]
        [Route("api/OPReviewDate/Get_Report_Details")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Report_Details(IPReviewModel q)
        {
            List<IPReviewModel> l = new List<IPReviewModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // FromDate and ToDate must be yyyy-mm-dd strings. BETWEEN compares the reformatted
                // text, which sorts like dates only in that layout, and it includes both ends.
                // Only the dash layout is parsed, so rows whose Encounter Date uses slashes become
                // NULL and fall outside the range. Groups form on the raw text, while the ORDER BY
                // parses it so that the newest date comes first.
                MySqlCommand cmd = new MySqlCommand("SELECT `Encounter Date`, COUNT(*) AS `Total base`, sum(coalesce(1st_Review_Remarks,'') <> '') AS `Calling Done`, sum(1st_Review_Remarks is null OR 1st_Review_Remarks = '') AS `Calls to be done`, sum((Appointment_Date != '' and Appointment_Date is not null)) AS `Appointment` FROM  op_next_review_date where DATE_FORMAT(STR_TO_DATE(`Encounter Date`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate group by `Encounter Date` ORDER BY DATE_FORMAT(STR_TO_DATE(`Encounter Date`, '%d-%m-%Y'), '%Y-%m-%d') DESC", con);
                cmd.Parameters.AddWithValue("@FromDate", (object)q.FromDate ?? "");
                cmd.Parameters.AddWithValue("@ToDate", (object)q.ToDate ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "op_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IPReviewModel m = new IPReviewModel();
                    // Numbered by position, so SNo 1 is the newest encounter date in the range.
                    m.SNo = i + 1;
                    m.EncounterDate = dt.Rows[i]["Encounter Date"].ToString();
                    m.Total_Base = dt.Rows[i]["Total base"].ToString();
                    m.Calling_Done = dt.Rows[i]["Calling Done"].ToString();
                    m.Calls_to_be_done = dt.Rows[i]["Calls to be done"].ToString();
                    m.Appointment = dt.Rows[i]["Appointment"].ToString();
                    l.Add(m);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            return l;
        }
        /// <summary>
        /// Returns every row for one encounter number, mapped column for column the same way as
        /// Get_OP_List. An unmatched EncounterNo, or a null one sent as '', gives an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/OPReviewDate/Get_OP_List_Particular")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_OP_List_Particular(IPReviewModel q)
        {
            List<IPReviewModel> l = new List<IPReviewModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.op_next_review_date where `ENCOUNTER NO`=@EncounterNo", con);
                cmd.Parameters.AddWithValue("@EncounterNo", (object)q.EncounterNo ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "op_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IPReviewModel m = new IPReviewModel();
                    // Usually 1, since the filter is one encounter number; it goes higher only if
                    // that number appears on several rows.
                    m.SNo = i + 1;
                    m.UHID = dt.Rows[i]["UHID"].ToString();
                    m.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    m.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    m.MobileNo = dt.Rows[i]["MOBILE NO"].ToString();
                    m.Doctor = dt.Rows[i]["Doctor Name"].ToString();
                    m.Department = dt.Rows[i]["Department"].ToString();
                    m.Encounter_Date = dt.Rows[i]["Encounter Date"].ToString();
                    m.Review_Date = dt.Rows[i]["Followup Date"].ToString();
                    m.Status = dt.Rows[i]["Status"].ToString();
                    m.First_Review_Remarks = dt.Rows[i]["1st_Review_Remarks"].ToString();
                    m.Second_Review_Remarks = dt.Rows[i]["2nd_Review_Remarks"].ToString();
                    m.UpdatedBy = dt.Rows[i]["UPDATEDBY"].ToString();
                    m.UpdatedTime = dt.Rows[i]["UPDATEDTIME"].ToString();
                    m.Status = dt.Rows[i]["Status"].ToString();
                    m.Final_Status = dt.Rows[i]["FINAL_STATUS"].ToString();
                    m.Review_Date_Entered_By = dt.Rows[i]["ENTERED BY"].ToString();
                    m.Review_Date_Entered_Date = dt.Rows[i]["ENTERED DATE"].ToString();
                    m.Appointment_Date = dt.Rows[i]["Appointment_Date"].ToString();
                    m.Appointment_Consultant_Name = dt.Rows[i]["Doctor"].ToString();
                    m.Appointment_Consultant_Department = dt.Rows[i]["DepartmentName"].ToString();
                    m.Slot_Time = dt.Rows[i]["SlotTime"].ToString();
                    m.First_Review_Comments = dt.Rows[i]["First_Review_Comments"].ToString();
                    m.Second_Review_Comments = dt.Rows[i]["Second_Review_Comments"].ToString();

                    l.Add(m);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            return l;
        }
        /// <summary>
        /// Records the first review call on every row with the given encounter number. It writes
        /// both remark columns, the final status, the appointment fields and First_Review_Comments,
        /// stamps UPDATEDTIME from the server clock, and sets Status to '2'. Null inputs are sent
        /// as '', so a field left out of the request clears the stored value rather than keeping
        /// it.
        /// </summary>
        [HttpPost]
        [Route("api/OPReviewDate/Update_Call_Center_Details")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_Call_Center_Details(IPReviewModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Appointment_Date, Doctor, DepartmentName and SlotTime are the columns the list
                // actions read back as Appointment_Date, Appointment_Consultant_Name,
                // Appointment_Consultant_Department and Slot_Time.
                MySqlCommand cmd = new MySqlCommand("Update op_next_review_date Set `1st_Review_Remarks`=@FirstRemarks,`2nd_Review_Remarks`=@SecondRemarks,`UPDATEDBY`=@UpdatedBy,Final_Status=@FinalStatus,Appointment_Date=@AppointmentDate,Doctor=@Doctor,DepartmentName=@Department,SlotTime=@SlotTime,First_Review_Comments=@FirstComments,Status='2',`UPDATEDTIME`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", con);
                cmd.Parameters.AddWithValue("@FirstRemarks", (object)q.First_Review_Remarks ?? "");
                cmd.Parameters.AddWithValue("@SecondRemarks", (object)q.Second_Review_Remarks ?? "");
                cmd.Parameters.AddWithValue("@UpdatedBy", (object)q.UpdatedBy ?? "");
                cmd.Parameters.AddWithValue("@FinalStatus", (object)q.Final_Status ?? "");
                cmd.Parameters.AddWithValue("@AppointmentDate", (object)q.Appointment_Date ?? "");
                cmd.Parameters.AddWithValue("@Doctor", (object)q.Doctor ?? "");
                cmd.Parameters.AddWithValue("@Department", (object)q.Department ?? "");
                cmd.Parameters.AddWithValue("@SlotTime", (object)q.Slot_Time ?? "");
                cmd.Parameters.AddWithValue("@FirstComments", (object)q.First_Review_Comments ?? "");
                cmd.Parameters.AddWithValue("@EncounterNo", (object)q.EncounterNo ?? "");
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                // ReturnStatus 1 means only that the statement ran. i is not checked, so an
                // encounter number that matches no row still reports 1.
                q.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception ex)
            { }
            return q;
        }
        /// <summary>
        /// Records the second review call. It writes 2nd_Review_Remarks, Second_Review_Comments,
        /// the final status and the appointment fields, and sets Status to '3', leaving
        /// 1st_Review_Remarks and First_Review_Comments as they were. It does not read the current
        /// Status, so calling it on a row that never had a first review moves that row straight to
        /// '3'.
        /// </summary>
        [HttpPost]
        [Route("api/OPReviewDate/Update_Call_Center_Details_for_Second_Review")]
        [ActionName("CurrentMonth")]
        public IPReviewModel Update_Call_Center_Details_for_Second_Review(IPReviewModel q)
        {
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The appointment columns are overwritten again here, so any value stored by the
                // first review is replaced, with '' for a null input.
                MySqlCommand cmd = new MySqlCommand("Update op_next_review_date Set `2nd_Review_Remarks`=@SecondRemarks,`UPDATEDBY`=@UpdatedBy,Final_Status=@FinalStatus,Appointment_Date=@AppointmentDate,Doctor=@Doctor,DepartmentName=@Department,SlotTime=@SlotTime,Second_Review_Comments=@SecondComments,Status='3',`UPDATEDTIME`=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", con);
                cmd.Parameters.AddWithValue("@SecondRemarks", (object)q.Second_Review_Remarks ?? "");
                cmd.Parameters.AddWithValue("@UpdatedBy", (object)q.UpdatedBy ?? "");
                cmd.Parameters.AddWithValue("@FinalStatus", (object)q.Final_Status ?? "");
                cmd.Parameters.AddWithValue("@AppointmentDate", (object)q.Appointment_Date ?? "");
                cmd.Parameters.AddWithValue("@Doctor", (object)q.Doctor ?? "");
                cmd.Parameters.AddWithValue("@Department", (object)q.Department ?? "");
                cmd.Parameters.AddWithValue("@SlotTime", (object)q.Slot_Time ?? "");
                cmd.Parameters.AddWithValue("@SecondComments", (object)q.Second_Review_Comments ?? "");
                cmd.Parameters.AddWithValue("@EncounterNo", (object)q.EncounterNo ?? "");
                cmd.CommandType = CommandType.Text;
                con.Open();
                int i = cmd.ExecuteNonQuery();
                // As in the first-review update, 1 is reported whether or not any row matched.
                q.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception ex)
            { }
            return q;
        }
        /// <summary>
        /// Same two-step check as the grooming login, but against OP_Review='1'. Only an exact
        /// count of 1 succeeds, and only empname is copied back on success; anything else yields
        /// ReturnStatus 0 with "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/OPReviewDate/LoginCheck")]
        [ActionName("CurrentMonth")]
        public IPReviewModel LoginCheck(IPReviewModel job)
        {
            MySqlDataReader dt;
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and OP_Review='1' and Blocked='0'", con);
            cmd.Parameters.AddWithValue("@UserName", (object)job.UserName ?? "");
            cmd.Parameters.AddWithValue("@Password", (object)job.Password ?? "");
            cmd.CommandType = CommandType.Text;
            // The count query sits outside the try, so an exception here propagates out of the
            // action.
            con.Open();
            object Del = cmd.ExecuteScalar();
            // A null scalar is turned into 0 so that the conversion below treats it as a failed
            // login.
            if (Del == null)
                Del = 0;
            con.Close();
            try
            {


                int count = Convert.ToInt32(Del.ToString());
                if (count == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // Filtered by username only; with duplicate usernames the last row read
                    // supplies EmpName.
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", con);
                    cmd.Parameters.AddWithValue("@UserName", (object)job.UserName ?? "");
                    con.Open();
                    dt = cmd.ExecuteReader();
                    while (dt.Read())
                    {
                        job.EmpName = dt["empname"].ToString();
                    }
                    con.Close();
                }
                else
                {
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
        /// Returns full rows whose Encounter Date, parsed in the dash layout, lies between FromDate
        /// and ToDate inclusive. Both bounds must be yyyy-mm-dd. The WHERE clause matches
        /// Get_Report_Details, so these are the same rows that action counts per date.
        /// </summary>
        [HttpPost]
        [Route("api/OPReviewDate/Get_Patient_Details_for_Report2")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Patient_Details_for_Report2(IPReviewModel q)
        {
            List<IPReviewModel> l = new List<IPReviewModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Slash-layout Encounter Date values parse to NULL here and are left out, just as
                // in the summary.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.op_next_review_date  where DATE_FORMAT(STR_TO_DATE(`Encounter Date`,'%d-%m-%Y'),'%Y-%m-%d') between @FromDate and @ToDate", con);
                cmd.Parameters.AddWithValue("@FromDate", (object)q.FromDate ?? "");
                cmd.Parameters.AddWithValue("@ToDate", (object)q.ToDate ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "op_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IPReviewModel m = new IPReviewModel();
                    m.SNo = i + 1;
                    m.UHID = dt.Rows[i]["UHID"].ToString();
                    m.EncounterNo = dt.Rows[i]["ENCOUNTER NO"].ToString();
                    m.Patient_Name = dt.Rows[i]["Patient Name"].ToString();
                    m.MobileNo = dt.Rows[i]["MOBILE NO"].ToString();
                    m.Doctor = dt.Rows[i]["Doctor Name"].ToString();
                    m.Department = dt.Rows[i]["Department"].ToString();
                    m.Encounter_Date = dt.Rows[i]["Encounter Date"].ToString();
                    m.Review_Date = dt.Rows[i]["Followup Date"].ToString();
                    m.Status = dt.Rows[i]["Status"].ToString();
                    m.First_Review_Remarks = dt.Rows[i]["1st_Review_Remarks"].ToString();
                    m.Second_Review_Remarks = dt.Rows[i]["2nd_Review_Remarks"].ToString();
                    m.UpdatedBy = dt.Rows[i]["UPDATEDBY"].ToString();
                    m.UpdatedTime = dt.Rows[i]["UPDATEDTIME"].ToString();
                    m.Status = dt.Rows[i]["Status"].ToString();
                    m.Final_Status = dt.Rows[i]["FINAL_STATUS"].ToString();
                    m.Review_Date_Entered_By = dt.Rows[i]["ENTERED BY"].ToString();
                    m.Review_Date_Entered_Date = dt.Rows[i]["ENTERED DATE"].ToString();
                    m.Appointment_Date = dt.Rows[i]["Appointment_Date"].ToString();
                    m.Appointment_Consultant_Name = dt.Rows[i]["Doctor"].ToString();
                    m.Appointment_Consultant_Department = dt.Rows[i]["DepartmentName"].ToString();
                    m.Slot_Time = dt.Rows[i]["SlotTime"].ToString();
                    m.First_Review_Comments = dt.Rows[i]["First_Review_Comments"].ToString();
                    m.Second_Review_Comments = dt.Rows[i]["Second_Review_Comments"].ToString();

                    l.Add(m);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            return l;
        }
        /// <summary>
        /// Returns one follow-up date per distinct parsed date, newest first. Each entry carries
        /// the stored Followup Date text in its original layout, not reformatted, and places it in
        /// EncounterDate. Values that do not parse as dd-mm-yyyy, including slash-layout dates, all
        /// become NULL, fall into a single group, and sort last under DESC.
        /// </summary>
        [HttpPost]
        [Route("api/OPReviewDate/Get_Encounter_Dates_Details")]
        [ActionName("CurrentMonth")]
        public List<IPReviewModel> Get_Encounter_Dates_Details(IPReviewModel q)
        {
            List<IPReviewModel> l = new List<IPReviewModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // Only the Followup Date column is selected, so the mapping below fills nothing
                // else on each model.
                MySqlCommand cmd = new MySqlCommand("SELECT `Followup Date` FROM his_db.op_next_review_date group by DATE_FORMAT(STR_TO_DATE(`Followup Date`, '%d-%m-%Y'), '%Y-%m-%d') order by DATE_FORMAT(STR_TO_DATE(`Followup Date`, '%d-%m-%Y'), '%Y-%m-%d') desc",con);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The name given to Fill only labels the DataTable inside ds. The SQL alone
                // decides which database table is read.
                da.Fill(ds, "er_next_review_date");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IPReviewModel m = new IPReviewModel();
                    m.EncounterDate = dt.Rows[i]["Followup Date"].ToString();
                    l.Add(m);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            return l;
        }
    }
}
