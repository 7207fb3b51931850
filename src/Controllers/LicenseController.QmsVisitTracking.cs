/*
 * Web API endpoints over MySQL tables for outpatient queue tracking, contact directories,
 * appointment SMS lists and a login check. Each action builds its own connection from a connection
 * string passed through CommonClass.getconnection, runs parameterised or fixed SQL, and copies
 * rows into QMSModel, LicenseModel, QMSOncoModel or IncidentModel objects; no state is shared
 * between calls. Several endpoints work as pairs through the database: Insert_Patient_Visit_QMS
 * writes today's out_patient_visit rows that the Oncology display query filters on, and the Varam
 * list endpoint only returns rows that Update_SMS_Status_for_Varam has not yet marked. Most
 * actions catch every exception and return whatever they had built, so an empty result can mean
 * either no data or a failed query.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
       
        /// <summary>
        /// Returns the distinct doctors configured for free slots in the requested department, one
        /// QMSModel per doctor carrying only Department and DoctorName.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Particular_Doctor_Info_for_Free_Slot")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Info_for_Free_Slot(QMSModel q)
        {
            List<QMSModel> Roomfacility = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=his_db"));

            try
            {
                conn.Open();
                DataTable t = new DataTable();


                MySql.Data.MySqlClient.MySqlCommand cmddoctortobed;

                MySql.Data.MySqlClient.MySqlDataAdapter adddoctortobed;

                DataSet dtougoingdoctortobed = new DataSet();


                // DISTINCT over Department and Name collapses repeated rows for the same doctor
                // into one entry; the Department match is exact, so a value with extra spaces
                // finds nothing.
                cmddoctortobed = new MySql.Data.MySqlClient.MySqlCommand("SELECT DISTINCT Department,Name FROM doctor_list_for_free_slot where Department=@Department", conn);
                cmddoctortobed.Parameters.AddWithValue("@Department", q.Department);

                adddoctortobed = new MySql.Data.MySqlClient.MySqlDataAdapter(cmddoctortobed);

                adddoctortobed.Fill(dtougoingdoctortobed, "doctormapping_to_user");
                t = dtougoingdoctortobed.Tables[0];

                // The DataSet is disconnected once filled, so the connection can be closed before
                // the rows are copied.
                conn.Close();

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    QMSModel addLicense = new QMSModel();

                    addLicense.Department = t.Rows[i]["Department"].ToString();
                    addLicense.DoctorName = t.Rows[i]["Name"].ToString();

                    Roomfacility.Add(addLicense);
                }


            }
            catch (Exception ex)
            {
            }
            // An error while opening or filling lands in the empty catch and the caller gets an
            // empty list, indistinguishable from a department with no doctors.
            return Roomfacility;
        }

        /// <summary>
        /// Records a batch of patient visits in out_patient_visit on two databases, skipping any
        /// visit already recorded today for the same encounter number and doctor; the returned
        /// object carries only the overall ReturnStatus.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Patient_Visit_QMS")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Patient_Visit_QMS(List<QMSModel> que)
        {
            QMSModel q = new QMSModel();
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=qms"));
                // The second connection string names a different server; the second loop writes
                // the same visits there, so both tables are meant to end up with matching rows.
                MySql.Data.MySqlClient.MySqlConnection conn1 = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=qms"));
                MySql.Data.MySqlClient.MySqlCommand cmd;

                MySql.Data.MySqlClient.MySqlCommand cmd1;

                foreach (var Encounter in que)
                {
                    // Counts today's rows for this encounter and doctor. The stored `DATE - TIME`
                    // text is parsed as day, full month name and year separated by hyphens,
                    // reformatted to year-month-day and compared with CURDATE() minus zero days,
                    // that is today.
                    cmd = new MySql.Data.MySqlClient.MySqlCommand("Select count(*) from out_patient_visit where `ENCOUNTER NO`=@EncounterNo and DATE_FORMAT(STR_TO_DATE(`DATE - TIME`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY)) and `DOCTOR`=@Doctor", conn);
                    cmd.Parameters.AddWithValue("@EncounterNo", Encounter.ENCOUNTER_NO_DUMMY);
                    cmd.Parameters.AddWithValue("@Doctor", Encounter.DOCTOR);
                    conn.Open();
                    object val = cmd.ExecuteScalar();
                    // count(*) always yields a number, so converting through ToString does not
                    // meet a null here.
                    int a = Convert.ToInt32(val.ToString());
                    conn.Close();

                    // Only a count of zero inserts, so resending the same batch later the same day
                    // adds nothing; the same encounter with a different doctor is treated as a new
                    // visit.
                    if (a == 0)
                    {
                        cmd = new MySql.Data.MySqlClient.MySqlCommand("insert into out_patient_visit(`DATE - TIME`,`UHID`,`ENCOUNTER NO`,`PATIENT NAME`,`AGE`,`SEX`,`DOCTOR`,`DEPARTMENT`,`VISIT TYPE BY DEPARTMENT`) values(@VisitDate,@UHID,@EncounterNo,@PatientName,@Age,@Sex,@Doctor,@Department,@VisitType)", conn);
                        // VISIT_DATE_DUMMY is stored as-is in `DATE - TIME`; for the duplicate
                        // check above to find this row later, the value must be in the
                        // day-monthname-year shape that STR_TO_DATE expects.
                        cmd.Parameters.AddWithValue("@VisitDate", Encounter.VISIT_DATE_DUMMY);
                        cmd.Parameters.AddWithValue("@UHID", Encounter.UHID);
                        cmd.Parameters.AddWithValue("@EncounterNo", Encounter.ENCOUNTER_NO_DUMMY);
                        cmd.Parameters.AddWithValue("@PatientName", Encounter.PATIENT_NAME_DUMMY);
                        cmd.Parameters.AddWithValue("@Age", Encounter.Age);
                        cmd.Parameters.AddWithValue("@Sex", Encounter.SEX);
                        cmd.Parameters.AddWithValue("@Doctor", Encounter.DOCTOR);
                        cmd.Parameters.AddWithValue("@Department", Encounter.DEPARTMENT);
                        cmd.Parameters.AddWithValue("@VisitType", Encounter.VISIT_TYPE_BY_DEPARTMENT);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        int a3 = cmd.ExecuteNonQuery();
                        // This flag is set on the caller's list element, not on the object
                        // returned, so it only marks which items were newly inserted on the first
                        // database.
                        Encounter.ReturnStatus = 1;
                        conn.Close();
                    }

                }

                // Repeats the check-then-insert against the second connection with its own count,
                // so a visit already present on one server but missing on the other is inserted
                // only where it is missing.
                foreach (var Encounter in que)
                {
                    cmd1 = new MySql.Data.MySqlClient.MySqlCommand("Select count(*) from out_patient_visit where `ENCOUNTER NO`=@EncounterNo and DATE_FORMAT(STR_TO_DATE(`DATE - TIME`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY)) and `DOCTOR`=@Doctor", conn1);
                    cmd1.Parameters.AddWithValue("@EncounterNo", Encounter.ENCOUNTER_NO_DUMMY);
                    cmd1.Parameters.AddWithValue("@Doctor", Encounter.DOCTOR);
                    conn1.Open();
                    object va = cmd1.ExecuteScalar();
                    int a1 = Convert.ToInt32(va.ToString());
                    conn1.Close();

                    if (a1 == 0)
                    {
                        cmd1 = new MySql.Data.MySqlClient.MySqlCommand("insert into out_patient_visit(`DATE - TIME`,`UHID`,`ENCOUNTER NO`,`PATIENT NAME`,`AGE`,`SEX`,`DOCTOR`,`DEPARTMENT`,`VISIT TYPE BY DEPARTMENT`) values(@VisitDate,@UHID,@EncounterNo,@PatientName,@Age,@Sex,@Doctor,@Department,@VisitType)", conn1);
                        cmd1.Parameters.AddWithValue("@VisitDate", Encounter.VISIT_DATE_DUMMY);
                        cmd1.Parameters.AddWithValue("@UHID", Encounter.UHID);
                        cmd1.Parameters.AddWithValue("@EncounterNo", Encounter.ENCOUNTER_NO_DUMMY);
                        cmd1.Parameters.AddWithValue("@PatientName", Encounter.PATIENT_NAME_DUMMY);
                        cmd1.Parameters.AddWithValue("@Age", Encounter.Age);
                        cmd1.Parameters.AddWithValue("@Sex", Encounter.SEX);
                        cmd1.Parameters.AddWithValue("@Doctor", Encounter.DOCTOR);
                        cmd1.Parameters.AddWithValue("@Department", Encounter.DEPARTMENT);
                        cmd1.Parameters.AddWithValue("@VisitType", Encounter.VISIT_TYPE_BY_DEPARTMENT);
                        cmd1.CommandType = CommandType.Text;
                        conn1.Open();
                        int a33 = cmd1.ExecuteNonQuery();
                        Encounter.ReturnStatus = 1;
                        conn1.Close();
                    }
                
                }




                // Reached only after both loops finish; it is 1 whether every visit was inserted
                // or all were skipped as duplicates.
                q.ReturnStatus = 1;
            }
            catch (Exception ex)
            {
                // Any failure sets 0, but no transaction wraps the loops, so rows inserted before
                // the failure stay in place.
                q.ReturnStatus = 0;
            }
            return q;
        }


        /// <summary>
        /// Lists today's billed visits for one doctor and department in queue order, then
        /// auto-checks-out every patient who has been checked in for about twenty minutes or more.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_QMS_Original_New_Update")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_QMS_Original_New_Update(QMSModel q)
        {

            List<QMSModel> RoomName = new List<QMSModel>();

            try
            {

                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=qms"));

                // Selects today's rows for the doctor and department whose encounter also appears
                // in today's non-SERVICES visits in phc_patient_visit_for_opd_followup, ordered by
                // bill time, then token number, then Time, which gives the queue order the caller
                // displays.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * from his_revenue_daily_revenue_op_report where DOCTOR=@Doctor and Department=@Department and CURRENTDATE=(Select curdate()) and `ENCOUNTER NO` in (SELECT `ENCOUNTER NO` FROM qms.phc_patient_visit_for_opd_followup where `VISIT TYPE BY DEPARTMENT`!='SERVICES' and DATE_FORMAT(STR_TO_DATE(`DATE - TIME`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))) order by `BILL TIME`,TokenNo, Time", conn);
                cmd.Parameters.AddWithValue("@Doctor", q.DoctorName);
                // Department is trimmed but DoctorName is not; a null Department throws here and
                // the method returns an empty list.
                cmd.Parameters.AddWithValue("@Department", q.Department.Trim());
                conn.Open();
                MySql.Data.MySqlClient.MySqlDataAdapter ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);


                DataTable t = new DataTable();

                DataTable t1 = new DataTable();
                DataSet dtougoing = new DataSet();
                DataSet dtougoing1 = new DataSet();

                ad.Fill(dtougoing, "patientdetails_qms");

                t = dtougoing.Tables[0];

                conn.Close();

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    QMSModel addLicense = new QMSModel();

                    
                    // SNo is the 1-based position in the sorted result, so the first patient in
                    // the queue has SNo 1.
                    addLicense.SNo = i + 1;
                    addLicense.id = t.Rows[i]["id"].ToString();
                    addLicense.UHID = t.Rows[i]["UHID"].ToString();
                    addLicense.PatientName = t.Rows[i]["PATIENT NAME"].ToString();
                    addLicense.DoctorName = t.Rows[i]["DOCTOR"].ToString();
                    addLicense.Department = t.Rows[i]["DEPARTMENT"].ToString();
                    addLicense.Status = t.Rows[i]["STATUS"].ToString();
                    addLicense.EncounterNo = t.Rows[i]["ENCOUNTER NO"].ToString();
                    addLicense.AppointmentDateTime = t.Rows[i]["APPOINTMENTTIME"].ToString();
                    addLicense.BILL_TIME = t.Rows[i]["BILL TIME"].ToString();
                    addLicense.TokenNo = t.Rows[i]["TOKENNO"].ToString();


                    RoomName.Add(addLicense);
                }

                conn.Close();

                // This second phase is not limited to the requested doctor: it reads every row
                // with Status '1' in the table and computes minutes since Checkin_Time rounded to
                // the nearest whole minute.
                cmd = new MySql.Data.MySqlClient.MySqlCommand("Select *,ROUND(time_to_sec((TIMEDIFF(NOW(), Checkin_Time))) / 60) as Duration from his_revenue_daily_revenue_op_report where Status='1'", conn);
                conn.Open();
                ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);

                ad.Fill(dtougoing1, "patientdetails_qms");

                t = dtougoing1.Tables[0];

                conn.Close();

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    QMSModel addLicense = new QMSModel();

                    addLicense.EncounterNo = t.Rows[i]["ENCOUNTER NO"].ToString();
                    // Example: a check-in 1176 seconds ago gives 1176 / 60 = 19.6, rounded to 20;
                    // a check-in 1140 seconds ago gives 19. A null Duration makes Convert.ToInt32
                    // throw, which ends the loop, and the list already built is still returned.
                    addLicense.Duration = Convert.ToInt32(t.Rows[i]["Duration"]);

                    // At 20 minutes or more the patient is moved to Status '2' with Checkout_By
                    // 'Auto Checkout' and the current timestamp.
                    if (addLicense.Duration >= 20)
                    {
                        // The update matches on encounter number alone, so every row carrying that
                        // encounter number is set to checked out.
                        cmd = new MySql.Data.MySqlClient.MySqlCommand("Update his_revenue_daily_revenue_op_report Set Status='2',Checkout_By='Auto Checkout',Checkout_Time=(Select current_timestamp()) where `ENCOUNTER NO`=@EncounterNo", conn);
                        cmd.Parameters.AddWithValue("@EncounterNo", addLicense.EncounterNo);
                        cmd.CommandType = CommandType.Text;
                        conn.Open();
                        int a = cmd.ExecuteNonQuery();
                        q.ReturnStatus = 1;
                        conn.Close();
                    }
                }


                conn.Close();
            }
            catch (Exception ex)
            {
            }
            // The list was filled before the auto checkout, so statuses in it show the state read
            // at the start of the call.
            return RoomName;
        }

        /// <summary>
        /// Returns the unblocked CI contact entries from the helpdesk database, numbered from 1 in
        /// the order the query returns them.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_CI_Contact_Numbers")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Get_CI_Contact_Numbers()
        {
            List<LicenseModel> lic = new List<LicenseModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=helpdesk"));
            try
            {
                conn.Open();
                DataTable t = new DataTable();

                // Only rows with blocked '0' are returned; no ORDER BY is given, so row order is
                // whatever the server produces.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("Select * from ci_contact_numbers where blocked='0'", conn);

                MySql.Data.MySqlClient.MySqlDataAdapter ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);

                DataSet dtougoing = new DataSet();

                ad.Fill(dtougoing, "ci_contact_numbers");
                t = dtougoing.Tables[0];

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    var textInfo = Thread.CurrentThread.CurrentCulture.TextInfo;
                    LicenseModel addLicense = new LicenseModel();

                    addLicense.Sno = i + 1;
                    addLicense.id = t.Rows[i]["id"].ToString();
                    addLicense.Name = t.Rows[i]["Name"].ToString();
                    addLicense.Designation = t.Rows[i]["Designation"].ToString();
                    addLicense.Department = t.Rows[i]["Department"].ToString();
                    addLicense.MobileNo = t.Rows[i]["MobileNo"].ToString();
                    addLicense.blocked = t.Rows[i]["blocked"].ToString();
                    addLicense.Remarks = t.Rows[i]["Remarks"].ToString();
                    // The model's LastModifiedBy and LastModifiedDate come from the ModifiedBy and
                    // ModifiedTime columns.
                    addLicense.LastModifiedBy = t.Rows[i]["ModifiedBy"].ToString();
                    addLicense.LastModifiedDate = t.Rows[i]["ModifiedTime"].ToString();
                    
                    lic.Add(addLicense);
                }

                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return lic;
        }

        /// <summary>
        /// Returns tomorrow's paediatric and gynaecology appointments that still need an SMS; the
        /// request body is not used by the query.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_List_for_Varam_SMS")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_List_for_Varam_SMS(QMSModel q)
        {
            List<QMSModel> lic = new List<QMSModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=qms"));
            try
            {
                conn.Open();
                DataTable t = new DataTable();

                // Subtracting an interval of minus one day from CURDATE() gives tomorrow. LIKE
                // with wildcards matches any department name containing PAEDIATRICS or GYNA,
                // cancelled appointments are excluded, and STATUS=0 keeps only rows that the SMS
                // status endpoint has not yet set to 1.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM qms.his_appointment_list_for_varam_sms where `APP DATE`=(SELECT DATE_SUB(CURDATE(), INTERVAL -1 DAY)) AND (`DEPARTMENT NAME` LIKE '%PAEDIATRICS%' or `DEPARTMENT NAME` LIKE '%GYNA%') and `APPIONTMENT STATUS`!='CANCELLED' and STATUS=0", conn);

                MySql.Data.MySqlClient.MySqlDataAdapter ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);

                DataSet dtougoing = new DataSet();

                ad.Fill(dtougoing, "his_appointment_list_for_varam_sms");
                t = dtougoing.Tables[0];

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    QMSModel addLicense = new QMSModel();

                    addLicense.SNo = i + 1;
                    addLicense.id = t.Rows[i]["id"].ToString();
                    addLicense.PatientName = t.Rows[i]["PATIENT NAME"].ToString();
                    addLicense.DoctorName = t.Rows[i]["CONSULTANT NAME"].ToString();
                    // AppointmentDate joins the APP DATE1 and SLOT TIME columns with one space; a
                    // slot of "10:30 AM" makes the value end in " 10:30 AM", and a null column
                    // contributes an empty string.
                    addLicense.AppointmentDate = t.Rows[i]["APP DATE1"].ToString()+" "+ t.Rows[i]["SLOT TIME"].ToString();
                    addLicense.MobileNo = t.Rows[i]["MOBILE NO"].ToString();

                    lic.Add(addLicense);
                }

                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return lic;
        }

        /// <summary>
        /// Clients call this through the Update_SMS_Status_for_Varam route; it marks one Varam SMS
        /// row as sent so that Get_Patient_List_for_Varam_SMS stops returning it.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_SMS_Status_for_Varam")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_HOD_Approve_Status(QMSModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=qms"));

                // Setting Status to '1' and stamping SMS_SENT_TIME with the server's current
                // timestamp is what removes the row from the STATUS=0 filter of the list query.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("Update his_appointment_list_for_varam_sms set Status='1',SMS_SENT_TIME=(SELECT CURRENT_TIMESTAMP) where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", lic.id);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int a = cmd.ExecuteNonQuery();
                // ReturnStatus becomes 1 whenever the statement runs without error, even if no row
                // has the given id; on an exception the object comes back with whatever
                // ReturnStatus the caller sent.
                lic.ReturnStatus = 1;
                conn.Close();

            }
            catch (Exception ex)
            {
            }
            return lic;
        }

        /// <summary>
        /// Returns the unblocked extension-number entries, numbered from 1, with floor, name,
        /// extension and area.
        /// </summary>
        [HttpGet]
        [Route("api/License/GetExtNos_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetExtNos_PELMELIX()
        {
            List<LicenseModel> lic = new List<LicenseModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=helpdesk"));
            try
            {
                conn.Open();
                DataTable t = new DataTable();

                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("Select * from extensionnos_pelmelix where blocked='0'", conn);

                MySql.Data.MySqlClient.MySqlDataAdapter ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);

                DataSet dtougoing = new DataSet();

                ad.Fill(dtougoing, "extensionnos");
                t = dtougoing.Tables[0];

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    LicenseModel addLicense = new LicenseModel();

                    addLicense.Sno = i + 1;
                    addLicense.id = t.Rows[i]["id"].ToString();
                    addLicense.Floor = t.Rows[i]["Floor"].ToString();
                    addLicense.Name = t.Rows[i]["Name"].ToString();
                    addLicense.ExtnNos = t.Rows[i]["ExtnNos"].ToString();
                    addLicense.Area = t.Rows[i]["Area"].ToString();

                    lic.Add(addLicense);
                }

                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return lic;
        }

        /// <summary>
        /// Returns every visit billed between FromDate and ToDate, with appointment, bill, check-in
        /// and checkout times reduced to a 12-hour clock time for turnaround reporting.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_QMS_for_TAT")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_QMS_for_TAT(QMSModel q)
        {

            List<QMSModel> RoomName = new List<QMSModel>();

            try
            {

                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=qms"));

                // `BILL DATE` is stored as day-monthname-year text and converted to year-month-day
                // before the inclusive BETWEEN, so FromDate and ToDate need the year-month-day
                // form to compare correctly; rows whose text does not parse become NULL and are
                // left out.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * from his_revenue_daily_revenue_op_report where (DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between @FromDate and @ToDate)", conn);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                
                conn.Open();
                MySql.Data.MySqlClient.MySqlDataAdapter ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);


                DataTable t = new DataTable();

                DataTable t1 = new DataTable();
                DataSet dtougoing = new DataSet();
                DataSet dtougoing1 = new DataSet();

                ad.Fill(dtougoing, "patientdetails_qms");

                t = dtougoing.Tables[0];

                conn.Close();

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    QMSModel addLicense = new QMSModel();


                    addLicense.SNo = i + 1;
                    addLicense.id = t.Rows[i]["id"].ToString();
                    addLicense.UHID = t.Rows[i]["UHID"].ToString();
                    addLicense.PatientName = t.Rows[i]["PATIENT NAME"].ToString();
                    addLicense.DoctorName = t.Rows[i]["DOCTOR"].ToString();
                    addLicense.Department = t.Rows[i]["DEPARTMENT"].ToString();

                    addLicense.EncounterNo = t.Rows[i]["ENCOUNTER NO"].ToString();
                    // This raw value is replaced a few lines below by either an empty string or
                    // the formatted time.
                    addLicense.AppointmentDateTime = t.Rows[i]["APPOINTMENTTIME"].ToString();
                    addLicense.BILL_DATE = t.Rows[i]["BILL DATE"].ToString();
                    addLicense.CheckIn= t.Rows[i]["Checkin_By"].ToString();
                    // A NULL column is a DBNull whose ToString is an empty string, so both NULL
                    // and empty text give an empty result instead of reaching DateTime.Parse.
                    if (Convert.ToString(t.Rows[i]["APPOINTMENTTIME"].ToString()) == "")
                        addLicense.AppointmentDateTime = "";
                    else
                    {
                        DateTime dtFrom = DateTime.Parse(t.Rows[i]["APPOINTMENTTIME"].ToString());
                        // Only the time of day survives: a value holding 14:05 becomes "02:05"
                        // followed by the current culture's PM designator. Text that
                        // DateTime.Parse cannot read throws, which ends the loop and returns the
                        // rows gathered so far.
                        addLicense.AppointmentDateTime = dtFrom.ToString("hh:mm tt");
                    }

                    if (Convert.ToString(t.Rows[i]["BILL TIME"].ToString()) == "")
                        addLicense.BILL_TIME = "";
                    else
                    {
                        DateTime dtFrom = DateTime.Parse(t.Rows[i]["BILL TIME"].ToString());
                        addLicense.BILL_TIME = dtFrom.ToString("hh:mm tt");
                    }

                    // Checkin_Time and Checkout_Time are the columns the auto checkout in
                    // Get_Patient_Details_QMS_Original_New_Update reads and writes; an open visit
                    // has an empty checkout time here.
                    if (Convert.ToString(t.Rows[i]["Checkin_Time"].ToString()) == "")
                        addLicense.Checkin_Time = "";
                    else
                    {
                        DateTime dtFrom = DateTime.Parse(t.Rows[i]["Checkin_Time"].ToString());
                        addLicense.Checkin_Time = dtFrom.ToString("hh:mm tt");
                    }

                    if (Convert.ToString(t.Rows[i]["Checkout_Time"].ToString()) == "")
                        addLicense.Checkout_Time = "";
                    else
                    {
                        DateTime dtFrom = DateTime.Parse(t.Rows[i]["Checkout_Time"].ToString());
                        addLicense.Checkout_Time = dtFrom.ToString("hh:mm tt");
                    }

                    addLicense.TokenNo = t.Rows[i]["TOKENNO"].ToString();


                    RoomName.Add(addLicense);
                }

                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return RoomName;
        }

        /// <summary>
        /// Returns the unblocked CUG number entries, numbered from 1, with Function and Department
        /// converted to title case.
        /// </summary>
        [HttpGet]
        [Route("api/License/GetCUGNos_PELMELIX")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> GetCUGNos_PELMELIX()
        {
            List<LicenseModel> lic = new List<LicenseModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=helpdesk"));
            try
            {
                conn.Open();
                DataTable t = new DataTable();

                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("Select * from cugnos_pelmelix where blocked='0'", conn);

                MySql.Data.MySqlClient.MySqlDataAdapter ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);

                DataSet dtougoing = new DataSet();

                ad.Fill(dtougoing, "cugnos");
                t = dtougoing.Tables[0];

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    var textInfo = Thread.CurrentThread.CurrentCulture.TextInfo;
                    LicenseModel addLicense = new LicenseModel();

                    addLicense.Sno = i + 1;
                    addLicense.id = t.Rows[i]["id"].ToString();
                    // ToTitleCase uses the current thread culture, so "front office" becomes
                    // "Front Office"; words written entirely in capitals are left unchanged.
                    addLicense.Function = textInfo.ToTitleCase(t.Rows[i]["Function"].ToString());
                    addLicense.Department = textInfo.ToTitleCase(t.Rows[i]["Department"].ToString());
                    addLicense.Floor = t.Rows[i]["Floor"].ToString();
                    addLicense.CUGNumbers = t.Rows[i]["CUGNumbers"].ToString();
                    addLicense.blocked = t.Rows[i]["blocked"].ToString();
                    addLicense.LastModifiedBy = t.Rows[i]["ModifiedBy"].ToString();
                    addLicense.LastModifiedDate = t.Rows[i]["ModifiedTime"].ToString();

                    lic.Add(addLicense);
                }

                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return lic;
        }

        /// <summary>
        /// Returns today's open oncology queue with each patient's doctor, room and TV from
        /// doctor_tv_mapping, for queue display.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_QMS_Data_for_Oncology")]
        [ActionName("CurrentMonth")]
        public List<QMSOncoModel> Get_QMS_Data_for_Oncology()
        {
            List<QMSOncoModel> qms = new List<QMSOncoModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.16;user id=root;database=qms"));
            try
            {
                conn.Open();
                DataTable t = new DataTable();

                // Keeps oncology rows for today that are not yet checked out (Status below 2),
                // already have a token, and whose encounter is among today's non-SERVICES visits
                // in out_patient_visit, which Insert_Patient_Visit_QMS fills. Grouping by
                // encounter and room collapses repeats produced by the two-table FROM, and the
                // order puts each doctor's status-1 patients before status-0 ones, then by token.
                MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand("select A.UHID, A.Doctor as DoctorName, A.Department, B.Qualification, A.APPOINTMENTTIME, A.TokenNo, A.Status, B.RoomNo,B.TV from his_revenue_daily_revenue_op_report A , doctor_tv_mapping b where A.DEPARTMENT like '%Oncology%' and  A.Doctor in (select B.DoctorName from doctor_tv_mapping) and A.CURRENTDATE=(Select current_date()) and A.Status<2 and A.TokenNo is not null and A.`ENCOUNTER NO` in (SELECT `ENCOUNTER NO` FROM qms.out_patient_visit where `VISIT TYPE BY DEPARTMENT`!='SERVICES' and DATE_FORMAT(STR_TO_DATE(`DATE - TIME`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))) group by `Encounter No`, RoomNo order by A.Doctor,A.Department asc, A.Status desc, A.TokenNo asc", conn);

                MySql.Data.MySqlClient.MySqlDataAdapter ad = new MySql.Data.MySqlClient.MySqlDataAdapter(cmd);

                DataSet dtougoing = new DataSet();

                ad.Fill(dtougoing, "QMS_Oncology");
                t = dtougoing.Tables[0];

                for (int i = 0; i < t.Rows.Count; i++)
                {
                    QMSOncoModel addLicense = new QMSOncoModel();

                    addLicense.SNo = i + 1;
                    addLicense.UHID = t.Rows[i]["UHID"].ToString();
                    addLicense.DoctorName = t.Rows[i]["DoctorName"].ToString();
                    addLicense.Department = t.Rows[i]["Department"].ToString();
                    addLicense.Qualification = t.Rows[i]["Qualification"].ToString();
                    // DataRow column lookup ignores case when no exact match exists, so
                    // "AppointmentTime" reads the APPOINTMENTTIME column and "TokenNo" reads
                    // TokenNo.
                    addLicense.AppointmentTime = t.Rows[i]["AppointmentTime"].ToString();
                    addLicense.TokenNo = t.Rows[i]["TokenNo"].ToString();
                    addLicense.Status = t.Rows[i]["Status"].ToString();
                    addLicense.RoomNo = t.Rows[i]["RoomNo"].ToString();
                    addLicense.TV = t.Rows[i]["TV"].ToString();
                   
                    qms.Add(addLicense);
                }

                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return qms;
        }
            
        /// <summary>
        /// Checks a username and password against userdetails_complaint for users with Knowledge
        /// access and, on success, fills in the user's name, department and Knowledge value.
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_for_Knowledge")]
        [ActionName("CurrentMonth")]
        public IncidentModel LoginCheck_for_Knowledge(IncidentModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader sqlReader;
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection(@"server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand();

            // The count includes only accounts whose Knowledge is '1' and Blocked is '0', so a
            // blocked account or one without that access counts as zero.
            cmd = new MySql.Data.MySqlClient.MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and (Knowledge='1') and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", job.UserName);
            cmd.Parameters.AddWithValue("@Password", job.Password);
            cmd.CommandType = CommandType.Text;

            conn.Open();
            object a = cmd.ExecuteScalar();
            // The open and count run outside the try block, so a connection or query error here
            // leaves the method without reaching the return.
            if (a == null) a = 0;
            conn.Close();
            try
            {
                int i = Convert.ToInt32(a.ToString());
                // Success needs a count of exactly one; two matching accounts with the same
                // credentials are reported as an invalid login.
                if (i == 1)
                {


                    job.ReturnStatus = 1;

                    job.ReturnMessage = "";
                    // The detail query filters on username only, and if several rows match, each
                    // pass of the loop overwrites the fields, so the last row read wins.
                    cmd = new MySql.Data.MySqlClient.MySqlCommand("Select * from userdetails_complaint where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", job.UserName);
                    conn.Open();
                    sqlReader = cmd.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        job.EmpName = sqlReader["empname"].ToString();
                        job.Department = sqlReader["Department"].ToString();
                        // AdminPriority carries the Knowledge column value, which is '1' for any
                        // login that passed the check above.
                        job.AdminPriority = sqlReader["Knowledge"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    // ReturnMessage is empty on success and "Invalid Login" on failure, so callers
                    // can test either field.
                    job.ReturnMessage = "Invalid Login";

                }

            }
            catch (System.Data.SqlClient.SqlException ex)
            { }
            return job;
        }
    }
}
