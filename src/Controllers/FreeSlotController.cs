/*
 * ASP.NET Web API endpoints behind a doctor free-slot booking screen, plus a login check, a
 * password change and a birthday list. The booking path runs in steps: departments, then the
 * doctors of one department with their id and fee, then the chosen weekday's consulting hours,
 * slot length and break, then the blocked range, and finally the free slot times. The methods
 * share no state. Each one opens its own connection, so whatever one call returns must be passed
 * back in the request model of the next. Most bodies sit in try/catch blocks with empty handlers,
 * so a failure returns the model unchanged or the list built so far.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.UI;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Every action carries the same ActionName, so the explicit Route attributes are what tell the
    /// endpoints apart.
    /// </summary>
    public class FreeSlotController : ApiController
    {
        /// <summary>
        /// Fills the request model in place for one doctor, one department and one date. The first
        /// query only turns the date into a weekday name. The second picks that day's columns from
        /// the schedule row. For a date that falls on a Wednesday, WEDNESDAY, WED_TIMEPERPATIENT
        /// and WED_BREAK_1 are copied out.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/FreeSlot/Get_Doctor_Consulting_Schedule_Report")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public HelpDeskModel Get_Doctor_Consulting_Schedule_Report(HelpDeskModel h)
        {
            MySqlDataReader r;
            MySqlConnection sqlCon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
            MySqlCommand cmdDb = new MySqlCommand();
            try
            {
                // The database works out the weekday from the date string, so the string
                // comparisons below depend on the exact spelling it returns. A NULL result becomes
                // an empty string and matches no branch.
                cmdDb = new MySqlCommand("SELECT DAYNAME(@selectedDate) as Day", sqlCon);
                cmdDb.Parameters.AddWithValue("@selectedDate", h.Selected_Date);
                sqlCon.Open();
                r = cmdDb.ExecuteReader();


                while (r.Read())
                {
                    h.Selected_Day = r["Day"].ToString();
                }

                // Closing the connection also ends the open reader, and that must happen before
                // another command can run on this connection.
                sqlCon.Close();


                // The column name contains a space, so it has to be backtick-quoted.
                cmdDb = new MySqlCommand("SELECT * FROM his_db.doctor_consulting_schedule_report where `doctor name`=@doctorName and Department=@department", sqlCon);
                cmdDb.Parameters.AddWithValue("@doctorName", h.Doctor_Name);
                cmdDb.Parameters.AddWithValue("@department", h.Department);
                sqlCon.Open();
                r = cmdDb.ExecuteReader();


                while (r.Read())
                {
                    // The caller's Doctor_Name is replaced with the stored spelling. If several
                    // rows match, the last row's values win.
                    h.Doctor_Name = r["DOCTOR NAME"].ToString();

                    // Every weekday writes into the Monday, Monday_Slot_Duration and BreakTime
                    // fields, so callers read those as the selected day's values. Sunday has no
                    // branch, so a Sunday date leaves all three fields as the caller sent them.
                    if (h.Selected_Day == "Monday")
                    {
                        h.Monday = r["MONDAY"].ToString();
                        h.Monday_Slot_Duration = r["MON_TIMEPERPATIENT"].ToString();
                        h.BreakTime = r["MON_BREAK_1"].ToString();
                    }
                    else if (h.Selected_Day == "Tuesday")
                    {
                        h.Monday = r["TUESDAY"].ToString();
                        h.Monday_Slot_Duration = r["TUE_TIMEPERPATIENT"].ToString();
                        h.BreakTime = r["TUE_BREAK_1"].ToString();
                    }
                    else if (h.Selected_Day == "Wednesday")
                    {
                        h.Monday = r["WEDNESDAY"].ToString();
                        h.Monday_Slot_Duration = r["WED_TIMEPERPATIENT"].ToString();
                        h.BreakTime = r["WED_BREAK_1"].ToString();
                    }
                    else if (h.Selected_Day == "Thursday")
                    {
                        h.Monday = r["THURSDAY"].ToString();
                        h.Monday_Slot_Duration = r["THU_TIMEPERPATIENT"].ToString();
                        h.BreakTime = r["THU_BREAK_1"].ToString();
                    }
                    else if (h.Selected_Day == "Friday")
                    {
                        h.Monday = r["FRIDAY"].ToString();
                        h.Monday_Slot_Duration = r["FRI_TIMEPERPATIENT"].ToString();
                        h.BreakTime = r["FRI_BREAK_1"].ToString();
                    }
                    else if (h.Selected_Day == "Saturday")
                    {
                        h.Monday = r["SATURDAY"].ToString();
                        h.Monday_Slot_Duration = r["SAT_TIMEPERPATIENT"].ToString();
                        h.BreakTime = r["SAT_BREAK_1"].ToString();
                    }
                }

                sqlCon.Close();
            }
            catch (SqlException SQLex)
            {
            }
            // The same instance that came in is returned, with the fields filled in by the reads
            // above.
            return h;

        }

        /// <summary>
        /// Builds the free slot times for one doctor on one date and numbers them from 1. The slot
        /// times come from recursive CTEs that start at a time and keep adding Monday_Slot_Duration
        /// minutes. Times already booked in the appointment list are removed, and so are times not
        /// later than the server's now().
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/FreeSlot/Generate_Time_Slot")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<HelpDeskModel> Generate_Time_Slot(HelpDeskModel q)
        {
            List<HelpDeskModel> result = new List<HelpDeskModel>();

            MySqlConnection sqlCon5 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));

            try
            {
                DataTable dt3 = new DataTable();


                sqlCon5.Open();
                // When there is a break, two runs are unioned: From_Time up to the break start,
                // then break end up to To_Time. Example with a 15-minute slot, 09:00–11:00 and a
                // break from 10:00 to 10:30: the first run gives 09:00, 09:15, 09:30 and 09:45,
                // since 10:00 is not below the break start. The second run gives 10:30 and 10:45.
                if (q.BreakTime_Start_Time != null)
                {
                    // Booked times are rebuilt as APP DATE, a space and SLOT TIME, so every time
                    // parameter must use that same date-space-time form to compare equal. The
                    // blocked range ends at Block_End_Time plus one duration, so the slot at the
                    // block end is excluded too. For a 10:00–10:30 block with 15-minute slots,
                    // 10:00, 10:15 and 10:30 are removed.
                    MySqlCommand cmdDb5 = new MySqlCommand("Select * from (select * from (WITH RECURSIVE Table1 as(select @fromTime as Slot_Time  UNION SELECT DATE_ADD(Table1.Slot_Time, INTERVAL @slotDuration MINUTE) FROM Table1 WHERE DATE_ADD(Table1.Slot_Time, INTERVAL @slotDuration MINUTE) < DATE_ADD(@breakStartTime, INTERVAL 0 MINUTE)) Select* from Table1 order by Slot_Time ) t union select* from( WITH RECURSIVE Table1 as (select @breakEndTime as Slot_Time  UNION SELECT DATE_ADD(Table1.Slot_Time, INTERVAL @slotDuration MINUTE) FROM Table1 WHERE DATE_ADD(Table1.Slot_Time, INTERVAL @slotDuration MINUTE) < DATE_ADD(@toTime, INTERVAL 0 MINUTE) ) Select* from Table1 order by Slot_Time ) t2 ) t3 where `Slot_Time` not in (Select CONCAT(`APP DATE`,' ',`SLOT TIME`) as Slot_Time from qms.his_appointment_list_call_center_for_doctors_appointment where `CONSULTANT NAME`=@doctorName and `APP DATE`=@appointmentDate) and `Slot_Time` not in (@breakStartTime) and `Slot_Time` not in (select * from (WITH RECURSIVE Table1 as  (select @blockStartTime as Slot_Time  UNION  SELECT DATE_ADD(Table1.Slot_Time, INTERVAL @slotDuration MINUTE) FROM Table1 WHERE DATE_ADD(Table1.Slot_Time, INTERVAL @slotDuration MINUTE) < DATE_ADD(@blockEndTime, INTERVAL @slotDuration MINUTE)) Select * from Table1 order by Slot_Time ) t) and Slot_Time>(Select now())", sqlCon5);
                    cmdDb5.Parameters.AddWithValue("@fromTime", q.From_Time);
                    cmdDb5.Parameters.AddWithValue("@slotDuration", q.Monday_Slot_Duration);
                    cmdDb5.Parameters.AddWithValue("@breakStartTime", q.BreakTime_Start_Time);
                    cmdDb5.Parameters.AddWithValue("@breakEndTime", q.BreakTime_End_Time);
                    cmdDb5.Parameters.AddWithValue("@toTime", q.To_Time);
                    cmdDb5.Parameters.AddWithValue("@doctorName", q.Doctor_Name);
                    cmdDb5.Parameters.AddWithValue("@appointmentDate", q.New_Appointment_Date);
                    cmdDb5.Parameters.AddWithValue("@blockStartTime", q.Block_Start_Time);
                    cmdDb5.Parameters.AddWithValue("@blockEndTime", q.Block_End_Time);
                    MySqlDataAdapter da3 = new MySqlDataAdapter(cmdDb5);
                    DataSet ds3 = new DataSet();
                    da3.Fill(ds3, "nps_grooming_details");
                    dt3 = ds3.Tables[0];
                }
                else if (q.BreakTime_Start_Time == null)
                {
                    // Without a break, one run goes from From_Time to To_Time. Unlike the break
                    // branch, the booked-time filter here also matches DEPARTMENT NAME, and no
                    // blocked range is subtracted.
                    MySqlCommand cmdDb5 = new MySqlCommand("select * from ( WITH RECURSIVE Table1 as  (select @fromTime as Slot_Time  UNION  SELECT DATE_ADD(Table1.Slot_Time, INTERVAL @slotDuration MINUTE) FROM Table1 WHERE DATE_ADD(Table1.Slot_Time, INTERVAL @slotDuration MINUTE) < DATE_ADD(@toTime, INTERVAL 0 MINUTE)) Select * from Table1 order by Slot_Time ) t where `Slot_Time` not in (Select CONCAT(`APP DATE`,' ',`SLOT TIME`) as Slot_Time from qms.his_appointment_list_call_center_for_doctors_appointment where `CONSULTANT NAME`=@doctorName and `DEPARTMENT NAME`=@department and `APP DATE`=@appointmentDate) and Slot_Time>(Select now())", sqlCon5);
                    cmdDb5.Parameters.AddWithValue("@fromTime", q.From_Time);
                    cmdDb5.Parameters.AddWithValue("@slotDuration", q.Monday_Slot_Duration);
                    cmdDb5.Parameters.AddWithValue("@toTime", q.To_Time);
                    cmdDb5.Parameters.AddWithValue("@doctorName", q.Doctor_Name);
                    cmdDb5.Parameters.AddWithValue("@department", q.Department);
                    cmdDb5.Parameters.AddWithValue("@appointmentDate", q.New_Appointment_Date);

                    MySqlDataAdapter da3 = new MySqlDataAdapter(cmdDb5);
                    DataSet ds3 = new DataSet();
                    da3.Fill(ds3, "nps_grooming_details");
                    dt3 = ds3.Tables[0];
                }

                // Sno is the position in the sorted result, not a stored id.
                for (int i = 0; i < dt3.Rows.Count; i++)
                {
                    HelpDeskModel p = new HelpDeskModel();
                    p.Sno = i + 1;
                    // Substring(11) drops a ten-character date and the space and keeps the time. A
                    // value shorter than eleven characters throws, and the catch then returns only
                    // the slots added before it.
                    p.Actual_Date = dt3.Rows[i]["Slot_Time"].ToString().Substring(11);
                    // Joining a single string gives back that same string, so Floor holds the same
                    // text as Actual_Date.
                    p.Floor = string.Join(",", p.Actual_Date);
                    result.Add(p);
                }

                sqlCon5.Close();


            }
            catch (Exception ex)
            {

            }

            return result;

        }

        /// <summary>
        /// Lists the distinct departments found in the consulting schedule table. The request body
        /// is not used.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/FreeSlot/Get_Department_Info")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info(QMSModel q)
        {
            List<QMSModel> result = new List<QMSModel>();

            MySqlConnection sqlCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));


            try
            {

                sqlCon2.Open();

                DataTable dt = new DataTable();

                MySqlCommand cmdDb;
                MySqlDataAdapter da;


                DataSet ds = new DataSet();

                // GROUP BY makes the values distinct before trimming. Two values that differ only
                // in surrounding spaces therefore both come back, each trimmed to the same text.
                cmdDb = new MySqlCommand("SELECT DEPARTMENT FROM his_db.doctor_consulting_schedule_report GROUP BY DEPARTMENT", sqlCon2);

                da = new MySqlDataAdapter(cmdDb);


                da.Fill(ds, "doctormapping_to_user");
                dt = ds.Tables[0];

                sqlCon2.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel p = new QMSModel();

                    // Trimming keeps the returned names apart from any padding in the stored
                    // values.
                    p.Department = dt.Rows[i]["DEPARTMENT"].ToString().Trim();
                    result.Add(p);
                }
            }
            catch (Exception ex)
            {

            }

            return result;

        }

        /// <summary>
        /// Lists the doctors of one department, each with a 1-based SNo, an id looked up by name
        /// and a fee looked up by that id. Each doctor costs two extra round trips, so N doctors
        /// take 1 + 2N queries on the one connection. It is closed and reopened around every
        /// reader.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/FreeSlot/Get_Particular_Doctor_Info")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Info(QMSModel q)
        {
            List<QMSModel> result = new List<QMSModel>();

            MySqlConnection sqlCon2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));


            try
            {

                sqlCon2.Open();

                DataTable dt = new DataTable();

                MySqlCommand cmdDb;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();
                // Rows are grouped by name and department, so a doctor listed more than once in a
                // department shows up once. The order follows the table's SNO column, while the
                // SNo returned is just the position in this list.
                cmdDb = new MySqlCommand("SELECT * FROM his_db.doctor_list_for_free_slot where DEPARTMENT=@department" + " GROUP BY Name,DEPARTMENT Order by SNO", sqlCon2);
                cmdDb.Parameters.AddWithValue("@department", q.Department);

                da = new MySqlDataAdapter(cmdDb);


                da.Fill(ds, "doctormapping_to_user");
                dt = ds.Tables[0];

                sqlCon2.Close();
                int i;
                for (i = 0; i < dt.Rows.Count; i++)
                {
                    MySqlDataReader r;
                    QMSModel p = new QMSModel();
                    p.SNo = i + 1;
                    p.Department = dt.Rows[i]["DEPARTMENT"].ToString();
                    p.DoctorName = dt.Rows[i]["NAME"].ToString();

                    // The lookup is by name, so it only matches when the name is stored with the
                    // same spelling. If several rows match, the last DoctorID read wins.
                    cmdDb = new MySqlCommand("SELECT * FROM qms.doctormaster where Name=@doctorName", sqlCon2);
                    cmdDb.Parameters.AddWithValue("@doctorName", p.DoctorName);

                    sqlCon2.Open();
                    r = cmdDb.ExecuteReader();

                    while (r.Read())
                    {
                        p.DoctorId = r["DoctorID"].ToString();
                    }
                    sqlCon2.Close();

                    // The tariff Code is matched against the doctor id found above. If no doctor
                    // row was found, DoctorId stays unset and DoctorFee stays unset as well.
                    cmdDb = new MySqlCommand("SELECT * FROM qms.tariff_master where Code=@doctorId", sqlCon2);
                    cmdDb.Parameters.AddWithValue("@doctorId", p.DoctorId);

                    sqlCon2.Open();
                    r = cmdDb.ExecuteReader();

                    while (r.Read())
                    {
                        // The fee is the tariff row's OP column, kept as text.
                        p.DoctorFee = r["OP"].ToString();
                    }
                    sqlCon2.Close();

                    result.Add(p);
                }

            }
            catch (Exception ex)
            {

            }

            return result;

        }

        /// <summary>
        /// Reads from SQL Server instead of MySQL. It returns employees whose birth month and day
        /// match today's date and who have a non-resigned attendance record in the current month
        /// and year.
        /// </summary>
        [HttpGet]
        [System.Web.Http.Route("api/FreeSlot/Get_Birthday_List")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Birthday_List()
        {
            List<QMSModel> result = new List<QMSModel>();

            SqlConnection sqlCon2 = new SqlConnection(CommonClass.getconnection("Data Source=10.10.1.17;Initial Catalog=eliteHRMS_VALRALIN06102022;User ID=sa;Password=YOUR_PASSWORD"));


            try
            {

                sqlCon2.Open();

                DataTable dt = new DataTable();

                SqlCommand cmdDb;
                SqlDataAdapter da;


                DataSet ds = new DataSet();

                // The salutation id picks the title put in front of the name, and an id outside
                // the four listed gives a NULL name. DISTINCT collapses the many attendance rows
                // per person into one line per name and department.
                cmdDb = new SqlCommand("select distinct (case when b.Salutationid=5761 then 'Dr ' + + b.EmployeeName when b.Salutationid=5758 then 'Mr ' + + b.EmployeeName	when b.Salutationid=5759 then 'Ms ' + + b.EmployeeName	when b.Salutationid=5760 then 'Mrs ' + + b.EmployeeName end )		as EmployeeName,y.StructureName as Department	from eliteHRMS_VALRALIN_Live.dbo.Attendance_Data a(NOLOCK), eliteHRMS_VALRALIN_Live.dbo.EmployeeDB_Employees b(NOLOCK),eliteHRMS_VALRALIN_Live.dbo.Org_structure y(NOLOCK) where a.EmployeeID=b.EmployeesID and y.structureID=b.Departmentid and a.PresentType<>'Resigned' and year(a.AttendanceDate)=year((select getdate())) and month(a.AttendanceDate)=month((select getdate())) and month(b.DOB)=month((select getdate())) and day(b.dob)=day((select getdate()))", sqlCon2);



                da = new SqlDataAdapter(cmdDb);


                da.Fill(ds, "doctormapping_to_user");
                dt = ds.Tables[0];

                sqlCon2.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel p = new QMSModel();

                    p.EmployeeName = dt.Rows[i]["EmployeeName"].ToString();

                    p.Department = dt.Rows[i]["Department"].ToString();
                    // Builds the display form as name, a spaced dash, then department.
                    p.EmployeeName_with_Department = dt.Rows[i]["EmployeeName"].ToString() + " - " + dt.Rows[i]["Department"].ToString();


                    result.Add(p);
                }
            }
            catch (Exception ex)
            {

            }

            return result;

        }

        /// <summary>
        /// Finds the blocked range for a doctor and department on Appointment_Date, then expands it
        /// into slot times. It uses the same recursion as the blocked-range filter in
        /// Generate_Time_Slot, so the times shown here are the ones that method leaves out.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/FreeSlot/Get_Blocked_Slots")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<HelpDeskModel> Get_Blocked_Slots(HelpDeskModel q)
        {
            List<HelpDeskModel> result_1 = new List<HelpDeskModel>();

            MySqlConnection sqlCon5 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));

            try
            {
                DataTable dt3 = new DataTable();

                MySqlCommand cmdDb5;
                MySqlDataReader r;
                MySqlDataAdapter da3;


                DataSet ds3 = new DataSet();



                // The block is matched only on its start date. Start and end are each rebuilt as
                // date, a space and time.
                cmdDb5 = new MySqlCommand("Select CONCAT(`BLOCKING STARTDATE`,' ',`BLOCKING STARTTIME`) as Block_Start_Time,CONCAT(`BLOCKING ENDDATE`,' ',`BLOCKING ENDTIME`) as Block_End_Time from qms.blocked_slots where `DOCTOR`=@doctorName and `DEPARTMENT`=@department and `BLOCKING STARTDATE`=@appointmentDate", sqlCon5);
                cmdDb5.Parameters.AddWithValue("@doctorName", q.Doctor_Name);
                cmdDb5.Parameters.AddWithValue("@department", q.Department);
                cmdDb5.Parameters.AddWithValue("@appointmentDate", q.Appointment_Date);

                sqlCon5.Open();
                r = cmdDb5.ExecuteReader();
                while (r.Read())
                {
                    // Only one range is kept: with several matching rows, the last one read wins.
                    // With no row, the fields keep the caller's values. The results are written
                    // back into the request model, which the expansion below then reads.
                    q.Block_Start_Time = r["Block_Start_Time"].ToString();
                    q.Block_End_Time = r["Block_End_Time"].ToString();
                }
                sqlCon5.Close();

                // The connection is reopened because closing it was what ended the reader above.
                sqlCon5.Open();

                // The stop condition adds one duration to the end, so the end time itself is
                // included. A 10:00–10:30 block with 15-minute slots yields 10:00, 10:15 and
                // 10:30.
                cmdDb5 = new MySqlCommand("WITH RECURSIVE Table3 as  (select @blockStartTime as Slot_Time  UNION  SELECT DATE_ADD(Table3.Slot_Time, INTERVAL @slotDuration MINUTE) FROM Table3 WHERE DATE_ADD(Table3.Slot_Time, INTERVAL @slotDuration MINUTE) < DATE_ADD(@blockEndTime, INTERVAL @slotDuration MINUTE)) Select * from Table3 order by Slot_Time ", sqlCon5);
                cmdDb5.Parameters.AddWithValue("@blockStartTime", q.Block_Start_Time);
                cmdDb5.Parameters.AddWithValue("@slotDuration", q.Monday_Slot_Duration);
                cmdDb5.Parameters.AddWithValue("@blockEndTime", q.Block_End_Time);


                da3 = new MySqlDataAdapter(cmdDb5);
                ds3 = new DataSet();
                da3.Fill(ds3, "nps_grooming_details");
                dt3 = ds3.Tables[0];

                for (int i = 0; i < dt3.Rows.Count; i++)
                {
                    HelpDeskModel p = new HelpDeskModel();

                    p.Sno = i + 1;
                    // As in Generate_Time_Slot, the first eleven characters (date and space) are
                    // cut off to leave the time.
                    p.Actual_Date = dt3.Rows[i]["Slot_Time"].ToString().Substring(11);
                    p.Floor = string.Join(",", p.Actual_Date);
                    result_1.Add(p);
                }

                sqlCon5.Close();
            }
            catch (Exception ex)
            {

            }

            return result_1;

        }

        /// <summary>
        /// Accepts a login only when exactly one user row matches the name and password and has
        /// Free_Slot set to '1' and Blocked set to '0'. It then copies the employee name and the
        /// IP_Review_Admin value into the reply.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/FreeSlot/LoginCheck")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public IPReviewModel LoginCheck(IPReviewModel job)
        {
            MySqlDataReader r;

            MySqlConnection sqlCon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmdDb = new MySqlCommand();
            // The count query runs before the try block, so its exceptions are not caught here.
            // They reach the Web API pipeline instead.
            cmdDb = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@userName and Password=@password and Free_Slot='1' and Blocked='0'", sqlCon);
            cmdDb.Parameters.AddWithValue("@userName", job.UserName);
            cmdDb.Parameters.AddWithValue("@password", job.Password);
            cmdDb.CommandType = CommandType.Text;
            sqlCon.Open();
            var count = cmdDb.ExecuteScalar();
            // A null scalar is turned into 0 so the conversion below does not fail.
            if (count == null)
            {
                count = 0;
            }
            sqlCon.Close();
            try
            {
                var value = Convert.ToInt32(count.ToString());
                // Success needs a count of exactly 1. Two matching rows give 2 and produce
                // "Invalid Login".
                if (value == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // This second read matches on the user name alone. If several rows share the
                    // name, the last one's values are kept.
                    cmdDb = new MySqlCommand("Select * from userdetails_complaint where username=@userName", sqlCon);
                    cmdDb.Parameters.AddWithValue("@userName", job.UserName);

                    sqlCon.Open();
                    r = cmdDb.ExecuteReader();

                    while (r.Read())
                    {
                        job.EmpName = r["empname"].ToString();
                        job.AdminPriority = r["IP_Review_Admin"].ToString();
                    }
                    sqlCon.Close();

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
        /// Overwrites the stored password for the given user name with NewPassword.
        /// </summary>
        [HttpPost]
        [System.Web.Http.Route("api/FreeSlot/ChangePasswordDetails")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public RotaModel ChangePasswordDetails(RotaModel lic)
        {
            MySqlConnection sqlCon;
            MySqlCommand cmdDb;

            try
            {
                sqlCon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                cmdDb = new MySqlCommand("Update userdetails_complaint set Password=@newPassword where username=@userName", sqlCon);
                cmdDb.Parameters.AddWithValue("@newPassword", lic.NewPassword);
                cmdDb.Parameters.AddWithValue("@userName", lic.UserName);
                cmdDb.CommandType = CommandType.Text;
                sqlCon.Open();
                // The affected-row count is not checked. Once the update runs without throwing,
                // the success status and message are set even when no user matched and rows is 0.
                int rows = cmdDb.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                sqlCon.Close();


            }
            catch (Exception ex3)
            {

            }


            // If the update throws, the model comes back with whatever ReturnStatus and
            // ReturnMessage the caller sent.
            return lic;
        }

    }
}
