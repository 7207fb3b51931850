/*
 * Moves outpatient billing, appointment and doctor records between MySQL databases and assigns
 * per-day queue token numbers per doctor. The POST actions take posted rows and either skip,
 * insert or update each one. The GET actions read today's rows from one table and write them into
 * another, one row at a time. Each command opens and closes its shared connection around itself,
 * so connections are reused serially within a request. A token is the day's current maximum for
 * the doctor (and department) plus one, so the order rows are processed in fixes the token order.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    [EnableCors("*", "*", "*")]
    public partial class LicenseController : ApiController
    {      
        /// <summary>
        /// For each posted billing row, looks up its encounter number in
        /// his_revenue_daily_revenue_op_report and inserts it only when absent, stamping today's
        /// date and the next token for its doctor and department. Encounters already present are
        /// skipped, so reposting the same list adds nothing twice. Success is written as
        /// ReturnStatus 1 onto each inserted input item. The returned model gets -1 only if an
        /// exception occurs, and rows inserted before the failure stay written.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Data_for_Revenue_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Data_for_Revenue_Details(List<QMSModel> que)
        {
            List<QMSModel> objlist = new List<QMSModel>();
            QMSModel obj = new QMSModel();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));

                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

                MySqlCommand com;
                foreach (QMSModel lic in que)
                {
                    com = new MySqlCommand("Select count(*) from his_revenue_daily_revenue_op_report where `ENCOUNTER NO`=@EncounterNo ", con);
                    AddParameter(com, "@EncounterNo", lic.ENCOUNTER_NO_DUMMY);
                    // The same connection object serves every command in the loop, so it must be
                    // closed before the next Open; opening an already open MySqlConnection throws.
                    con.Open();
                    var dataCount = com.ExecuteScalar();
                    int countdata = Convert.ToInt32(dataCount.ToString());
                    con.Close();
                    if (countdata == 0)
                    {
                        // The token scope is today's CURRENTDATE plus the same doctor and
                        // department. Example: if Dr A in department X already holds tokens 1 to 4
                        // today, MAX returns 4 and the new row gets 5.
                        com = new MySqlCommand("Select max(tokenNo) from his_revenue_daily_revenue_op_report where CURRENTDATE=(Select current_date()) and DOCTOR=@Doctor and DEPARTMENT=@Department", con);
                        AddParameter(com, "@Doctor", lic.DOCTOR);
                        AddParameter(com, "@Department", lic.DEPARTMENT);
                        con.Open();
                        var result = com.ExecuteScalar();
                        con.Close();
                        // MAX over no rows yields SQL NULL, which arrives as DBNull, so the first
                        // patient of the day for a doctor and department gets 0 + 1 = 1.
                        int maxtokenno = result != null && result != DBNull.Value ? Convert.ToInt32(result) : 0;
                        int tokentno = maxtokenno + 1;

                        // CURRENTDATE is filled by the database's current_date() rather than a
                        // client value, so it matches the current_date() filters used in the token
                        // lookups and the daily sync queries.
                        com = new MySqlCommand("insert into his_revenue_daily_revenue_op_report(`UHID`,`ENCOUNTER NO`,`PATIENT NAME`,`DOCTOR`,`DEPARTMENT`,`BILL DATE`,`BILL TIME`,CURRENTDATE,TOKENNO) values(@UHID,@EncounterNo,@PatientName,@Doctor,@Department,@BillDate,@BillTime,(Select current_date()),@TokenNo)", con);
                        AddParameter(com, "@UHID", lic.UHID);
                        AddParameter(com, "@EncounterNo", lic.ENCOUNTER_NO_DUMMY);
                        AddParameter(com, "@PatientName", lic.PATIENT_NAME_DUMMY);
                        AddParameter(com, "@Doctor", lic.DOCTOR);
                        AddParameter(com, "@Department", lic.DEPARTMENT);
                        AddParameter(com, "@BillDate", lic.BILL_DATE_DUMMY);
                        AddParameter(com, "@BillTime", lic.BILL_TIME_DUMMY);
                        AddParameter(com, "@TokenNo", tokentno);
                        com.CommandType = CommandType.Text;
                        con.Open();
                        int j = com.ExecuteNonQuery();
                        lic.ReturnStatus = 1;
                        con.Close();
                    }
                }                
            }
            catch (Exception ex)
            {
                // No transaction wraps the loop, so any row that failed leaves earlier inserts in
                // place while the caller only sees -1.
                obj.ReturnStatus = -1;
            }
            return obj;
        }

        /// <summary>
        /// Copies today's billing into patientdetails_qms: for every revenue row of today it sets
        /// BillingTime and the next token on the patient row with that encounter number, but only
        /// if that row has no token yet. Rows are taken ordered by bill time, so earlier billed
        /// patients receive lower tokens. Running it again does not renumber patients who already
        /// have a token. Errors are swallowed, and the returned list is always empty.
        /// </summary>
        [HttpGet]
        [Route("api/License/Update_Bill_No")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Update_Bill_No()
        {
            List<LicenseModel> objlist = new List<LicenseModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            
            try
            {
                conn.Open();
                DataTable DT = new DataTable();
                // The whole day's set is loaded into a DataTable and the connection closed before
                // the loop, because the same connection is then reopened for each per-row command.
                MySqlCommand com = new MySqlCommand("SELECT * FROM his_revenue_daily_revenue_op_report where `CURRENTDATE`=(Select Current_Date()) order by `BILL TIME`, DOCTOR", conn);

                MySqlDataAdapter MA1 = new MySqlDataAdapter(com);

                DataSet ds1 = new DataSet();
                MA1.Fill(ds1, "his_revenue_daily_revenue_op_report");
                DT = ds1.Tables[0];
                conn.Close();

                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    LicenseModel lic = new LicenseModel();
                    // Only rows that already have a BillingTime count toward the maximum, so
                    // patient rows without a billing time do not push up the next token.
                    com = new MySqlCommand("Select max(tokenNo) from patientdetails_qms where Date_of_Appointment=(Select current_date()) and DoctorName=@DoctorName and Department=@Department and BillingTime is not null", conn);
                    AddParameter(com, "@DoctorName", DT.Rows[i]["DOCTOR"].ToString());
                    AddParameter(com, "@Department", DT.Rows[i]["DEPARTMENT"].ToString());
                    conn.Open();
                    var result = com.ExecuteScalar();
                    conn.Close();
                    int maxtokenno = result != null && result != DBNull.Value ? Convert.ToInt32(result) : 0;
                    int tokentno = maxtokenno + 1;

                    // The TokenNo IS NULL condition makes the update a no-op for encounters
                    // already tokened; k is 0 in that case and also when no patient row has the
                    // encounter.
                    com = new MySqlCommand("Update patientdetails_qms set BillingTime=@BillingTime, TokenNo=@TokenNo where EncounterNo=@EncounterNo and TokenNo is null", conn);
                    AddParameter(com, "@BillingTime", DT.Rows[i]["BILL TIME"].ToString());
                    AddParameter(com, "@TokenNo", tokentno);
                    AddParameter(com, "@EncounterNo", DT.Rows[i]["ENCOUNTER NO"].ToString());
                    com.CommandType = CommandType.Text;
                    conn.Open();
                    int k = com.ExecuteNonQuery();
                    conn.Close();
                }                
            }
            catch (Exception)
            {
            }
            return objlist;
        }

        /// <summary>
        /// Reads today's call-center appointments and writes each slot time into AppointmentTime of
        /// today's revenue rows with the same UHID and doctor name. The call-center table's
        /// CONSULTANT NAME is matched against the revenue table's Doctor column. Rows are processed
        /// by ascending slot time and each update overwrites the last, so a patient with two slots
        /// today with one doctor ends up with the later slot. Errors are swallowed and an empty
        /// list is returned.
        /// </summary>
        [HttpGet]
        [Route("api/License/Update_Appointment_No")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Update_Appointment_No()
        {
            List<LicenseModel> objlist = new List<LicenseModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            
            try
            {
                conn.Open();
                DataTable DT = new DataTable();
                // DATE_SUB with INTERVAL 0 DAY is simply today's date.
                MySqlCommand com = new MySqlCommand("SELECT * FROM his_appointment_list_call_center where `APP DATE`=(DATE_SUB(CURDATE(), INTERVAL 0 DAY))  order by `SLOT TIME`", conn);

                MySqlDataAdapter MA1 = new MySqlDataAdapter(com);

                DataSet ds1 = new DataSet();
                MA1.Fill(ds1, "his_appointment_list");
                DT = ds1.Tables[0];
                conn.Close();

                for (int i = 0; i < DT.Rows.Count; i++)
                {                    
                    com = new MySqlCommand("Update his_revenue_daily_revenue_op_report set AppointmentTime=@AppointmentTime where UHID=@UHID and Doctor=@Doctor  and CURRENTDATE=(DATE_SUB(CURDATE(), INTERVAL 0 DAY)) ", con);
                    AddParameter(com, "@AppointmentTime", DT.Rows[i]["SLOT TIME"].ToString());
                    AddParameter(com, "@UHID", DT.Rows[i]["UHID"].ToString());
                    AddParameter(com, "@Doctor", DT.Rows[i]["CONSULTANT NAME"].ToString());
                    com.CommandType = CommandType.Text;
                    con.Open();
                    int k = com.ExecuteNonQuery();
                    con.Close();
                    
                }                
            }
            catch (Exception)
            {
            }
            return objlist;
        }


        /// <summary>
        /// Upserts posted appointments into HIS_Appointment_List keyed on consultant, today's date
        /// and slot time. The existence check ignores CANCELLED rows, so a slot whose only rows are
        /// cancelled counts as free and gets a new row beside them. The update branch instead
        /// matches on consultant, department and slot and does not look at status, so it rewrites
        /// status, UHID and patient name on every matching row for that slot today. The returned
        /// model gets -1 only on an exception.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Appointment_Details_QMS")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Appointment_Details_QMS(List<QMSModel> que)
        {
            QMSModel obj = new QMSModel();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

                MySqlCommand com;
                foreach (QMSModel lic in que)
                {

                    com = new MySqlCommand("Select count(*) from HIS_Appointment_List where `CONSULTANT NAME`=@ConsultantName and `APP DATE`=(Select Current_Date()) and `SLOT TIME`=@SlotTime and `APPIONTMENT STATUS`!='CANCELLED' ", conn);
                    AddParameter(com, "@ConsultantName", lic.CONSULTANT_NAME_DUMMY);
                    AddParameter(com, "@SlotTime", lic.SLOT_TIME_DUMMY);
                    conn.Open();
                    var result = com.ExecuteScalar();
                    // COUNT(*) always returns one numeric value, converted here through its text
                    // form.
                    int countdata = Convert.ToInt32(result.ToString());
                    conn.Close();
                    if (countdata == 0)
                    {
                        com = new MySqlCommand("insert into HIS_Appointment_List(`AGE`,`APP DATE`,`APPIONTMENT STATUS`,`CONSULTANT NAME`,`DEPARTMENT NAME`,`MOBILE NO`,`PATIENT NAME`,`SEX`,`SLOT TIME`,`UHID`,`encounter`,SNo) values(@Age,(Select current_date()),@AppointmentStatus,@ConsultantName,@DepartmentName,@MobileNo,@PatientName,@Sex,@SlotTime,@UHID,@Encounter,@SNo)", conn);
                        AddParameter(com, "@Age", lic.Age);
                        AddParameter(com, "@AppointmentStatus", lic.APPIONTMENT_STATUS_DUMMY);
                        AddParameter(com, "@ConsultantName", lic.CONSULTANT_NAME_DUMMY);
                        AddParameter(com, "@DepartmentName", lic.DEPARTMENT_NAME_DUMMY);
                        AddParameter(com, "@MobileNo", lic.MOBILE_NO_DUMMY);
                        AddParameter(com, "@PatientName", lic.PATIENT_NAME_DUMMY);
                        AddParameter(com, "@Sex", lic.SEX);
                        AddParameter(com, "@SlotTime", lic.SLOT_TIME_DUMMY);
                        AddParameter(com, "@UHID", lic.UHID);
                        AddParameter(com, "@Encounter", lic.encounter);
                        AddParameter(com, "@SNo", lic.SNo);
                        com.CommandType = CommandType.Text;
                        conn.Open();
                        int j = com.ExecuteNonQuery();
                        lic.ReturnStatus = 1;
                        conn.Close();
                    }
                    else
                    {
                        com = new MySqlCommand("Update HIS_Appointment_List Set `APPIONTMENT STATUS`=@AppointmentStatus, UHID=@UHID, `PATIENT NAME`=@PatientName where `CONSULTANT NAME`=@ConsultantName and `DEPARTMENT NAME`=@DepartmentName and `APP DATE`=(Select Current_Date()) and `SLOT TIME`=@SlotTime", conn);
                        AddParameter(com, "@AppointmentStatus", lic.APPIONTMENT_STATUS_DUMMY);
                        AddParameter(com, "@UHID", lic.UHID);
                        AddParameter(com, "@PatientName", lic.PATIENT_NAME_DUMMY);
                        AddParameter(com, "@ConsultantName", lic.CONSULTANT_NAME_DUMMY);
                        AddParameter(com, "@DepartmentName", lic.DEPARTMENT_NAME_DUMMY);
                        AddParameter(com, "@SlotTime", lic.SLOT_TIME_DUMMY);
                        com.CommandType = CommandType.Text;
                        conn.Open();
                        int j = com.ExecuteNonQuery();
                        lic.ReturnStatus = 1;
                        conn.Close();
                    }
                }                
            }
            catch (Exception ex)
            {
                obj.ReturnStatus = -1;
            }
            return obj;
        }

        /// <summary>
        /// Swaps tokens between two of a doctor's patients today. If some row already holds
        /// NewTokenNo, that row is given q.TokenNo and row q.id is given NewTokenNo. Example: row
        /// 10 holds 3 and asks for 7, held by row 22; row 22 becomes 3 and row 10 becomes 7. The
        /// code takes q.TokenNo as supplied and does not read row q.id's current token. If nobody
        /// holds NewTokenNo, nothing changes and ReturnStatus is -1.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Token_No")]
        [ActionName("CurrentMonth")]
        public QMSModel Update_Token_No(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                MySqlCommand com = new MySqlCommand("Select Count(*) from patientdetails_qms where DoctorName=@DoctorName and TokenNo=@NewTokenNo and Date_of_Appointment=(Select curdate())", conn);
                AddParameter(com, "@DoctorName", q.DoctorName);
                AddParameter(com, "@NewTokenNo", q.NewTokenNo);

                conn.Open();
                var result = com.ExecuteScalar();
                // COUNT(*) returns a row even when nothing matches, so this null branch only
                // guards the conversion below.
                if (result == null)
                    result = 0;
                int GetCount = Convert.ToInt32(result.ToString());
                conn.Close();
                if (GetCount >= 1)
                {
                    com = new MySqlCommand("Select id from patientdetails_qms where TokenNo=@NewTokenNo and  DoctorName=@DoctorName and Date_of_Appointment=(Select curdate())", conn);
                    AddParameter(com, "@NewTokenNo", q.NewTokenNo);
                    AddParameter(com, "@DoctorName", q.DoctorName);
                    conn.Open();
                    MySqlDataReader MYDR = com.ExecuteReader();
                    // If several rows hold the same token, every read overwrites newid, so the
                    // last row returned is the one that gets moved.
                    while (MYDR.Read())
                    {
                        q.newid = MYDR["id"].ToString();
                    }
                    conn.Close();

                    // The other patient is moved off NewTokenNo first; the second update then
                    // gives that token to q.id, so both rows never share it after the pair
                    // completes.
                    com = new MySqlCommand("Update patientdetails_qms Set TokenNo=@TokenNo where id=@id", conn);                    
                    AddParameter(com, "@TokenNo", q.TokenNo);
                    AddParameter(com, "@id", q.newid);
                    com.CommandType = CommandType.Text;
                    conn.Open();
                    int j = com.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    conn.Close();
                    
                    com = new MySqlCommand("Update patientdetails_qms Set TokenNo=@NewTokenNo where id=@id", conn);
                    AddParameter(com, "@NewTokenNo", q.NewTokenNo);
                    AddParameter(com, "@id", q.id);
                    com.CommandType = CommandType.Text;
                    conn.Open();
                    j = com.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    conn.Close();

                }
                else
                    q.ReturnStatus = -1;

            }
            catch (Exception ex)
            {
            }
            // Exceptions are swallowed, and q comes back with whatever ReturnStatus was set before
            // the failure.
            return q;
        }

        /// <summary>
        /// Returns one doctor's patient rows with Date_of_Appointment between FromDate and ToDate,
        /// both ends inclusive under SQL BETWEEN. Times are reformatted to HH:mm, and elapsed times
        /// between appointment (A), billing (B), check-in (C) and checkout (D) are added as text.
        /// Unlike the other actions, exceptions are rethrown to the caller.
        /// </summary>
        [HttpPost]
        [Route("api/License/GetPatientDetailsDateWise")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> GetPatientDetailsDateWise(HttpRequestMessage request, QMSModel q)
        {
            List<QMSModel> objlist = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            
            try
            {
                conn.Open();
                DataTable DT = new DataTable();
                MySqlCommand com = new MySqlCommand("SELECT * FROM patientdetails_qms where DoctorName=@DoctorName and Date_of_Appointment between @FromDate and @ToDate", conn);
                AddParameter(com, "@DoctorName", q.DoctorName);
                AddParameter(com, "@FromDate", q.FromDate);
                AddParameter(com, "@ToDate", q.ToDate);

                MySqlDataAdapter MA = new MySqlDataAdapter(com);

                DataSet ds = new DataSet();
                MA.Fill(ds, "patientdetails_qms");
                DT = ds.Tables[0];

                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();
                    // SNo is the 1-based position in the order the query returns rows; the query
                    // has no ORDER BY.
                    lic.SNo = i + 1;
                    lic.UHID = DT.Rows[i]["UHID"].ToString();
                    lic.PatientName = DT.Rows[i]["PatientName"].ToString();
                    lic.EncounterNo = DT.Rows[i]["EncounterNo"].ToString();
                    lic.Age = DT.Rows[i]["Age"].ToString();
                    lic.MobileNo = DT.Rows[i]["MobileNo"].ToString();
                    lic.AppointmentTime = DT.Rows[i]["AppointmentTime"].ToString();                    
                    lic.BillingTime = DT.Rows[i]["BillingTime"].ToString();
                    lic.Checkin_Time = DT.Rows[i]["Checkin_Time"].ToString();
                    lic.Checkout_Time = DT.Rows[i]["Checkout_Time"].ToString();

                    if (Convert.ToString(DT.Rows[i]["BillingTime"].ToString()) != "")
                    {
                        lic.BillDate = DT.Rows[i]["BillingTime"].ToString();
                        DateTime BillDate = DateTime.Parse(lic.BillDate);
                        lic.BillDate = BillDate.ToString("HH:mm");
                    }

                    // Parsing a value that has only a time fills in today's date, which is enough
                    // here because only the HH:mm part is kept.
                    if (Convert.ToString(DT.Rows[i]["AppointmentTime"].ToString()) != "")
                    {
                        lic.AppointmentTime = DT.Rows[i]["AppointmentTime"].ToString();
                        DateTime Apptime = DateTime.Parse(lic.AppointmentTime);
                        lic.AppointmentTime = Apptime.ToString("HH:mm");

                        DateTime AppDate = DateTime.Parse(lic.AppointmentTime);
                    }

                    // BillDate briefly holds the raw billing text so it can be parsed, then is
                    // reset to HH:mm at the end of the block. BtoC is check-in minus billing; only
                    // the Hours and Minutes components are used, so whole days are dropped.
                    // Example: billed 09:40, checked in 10:05, gives "0 :25 ".
                    if (Convert.ToString(DT.Rows[i]["Checkin_Time"].ToString()) != "" && Convert.ToString(DT.Rows[i]["BillingTime"].ToString()) != "")
                    {
                        lic.BillDate = DT.Rows[i]["BillingTime"].ToString();
                        DateTime BillDate = DateTime.Parse(lic.BillDate);
                        DateTime CheckInDate = DateTime.Parse(DT.Rows[i]["Checkin_Time"].ToString());
                        lic.CheckIn = CheckInDate.ToString("HH:mm");

                        TimeSpan diff1 = CheckInDate.Subtract(BillDate);
                        lic.BtoC = diff1.Hours.ToString() + " :" + diff1.Minutes.ToString() + " ";

                        lic.BillDate = BillDate.ToString("HH:mm");
                    }
                    // The D-based spans need billing, check-in and checkout all present, and the
                    // A-based spans also need an appointment time. As a result AtoC is filled only
                    // when checkout is recorded too. A span that runs backwards gives negative
                    // components: an appointment at 10:15 with billing at 10:00 makes AtoB "0 :-15
                    // ".
                    if (Convert.ToString(DT.Rows[i]["Checkout_Time"].ToString()) != "" && Convert.ToString(DT.Rows[i]["Checkin_Time"].ToString()) != "" && Convert.ToString(DT.Rows[i]["BillingTime"].ToString()) != "")
                    {
                        lic.BillDate = DT.Rows[i]["BillingTime"].ToString();
                        DateTime BillDate = DateTime.Parse(lic.BillDate);
                        DateTime CheckInDate = DateTime.Parse(DT.Rows[i]["Checkin_Time"].ToString());
                        lic.CheckIn = CheckInDate.ToString("HH:mm");

                        DateTime CheckOutDate = DateTime.Parse(DT.Rows[i]["Checkout_Time"].ToString());
                        lic.CheckOut = CheckOutDate.ToString("HH:mm");

                        TimeSpan diff3 = CheckOutDate.Subtract(CheckInDate);
                        lic.CtoD = diff3.Hours.ToString() + " :" + diff3.Minutes.ToString() + " ";

                        if (Convert.ToString(DT.Rows[i]["AppointmentTime"].ToString()) != "")
                        {
                            // The appointment is parsed from the raw column, not from the HH:mm
                            // copy stored in lic.AppointmentTime.
                            DateTime Apptime = DateTime.Parse(DT.Rows[i]["AppointmentTime"].ToString());
                            TimeSpan AtoB = BillDate.Subtract(Apptime);
                            lic.AtoB = AtoB.Hours.ToString() + " :" + AtoB.Minutes.ToString() + " ";

                            TimeSpan AtoD = CheckOutDate.Subtract(Apptime);
                            lic.AtoD = AtoD.Hours.ToString() + " :" + AtoD.Minutes.ToString() + " ";
                        }

                        TimeSpan diff4 = CheckOutDate.Subtract(BillDate);
                        lic.BtoD = diff4.Hours.ToString() + " :" + diff4.Minutes.ToString() + " ";

                        if (Convert.ToString(DT.Rows[i]["AppointmentTime"].ToString()) != "")
                        {
                            DateTime Apptime = DateTime.Parse(DT.Rows[i]["AppointmentTime"].ToString());
                            TimeSpan diff2 = CheckInDate.Subtract(Apptime);
                            lic.AtoC = diff2.Hours.ToString() + " :" + diff2.Minutes.ToString() + " ";
                        }
                        lic.BillDate = BillDate.ToString("HH:mm");
                    }
                    objlist.Add(lic);
                    
                }
                conn.Close();                
            }
            catch (Exception ex)
            {
                throw;
            }
            return objlist;
        }

        

        /// <summary>
        /// Sets doctormaster.Password for the row whose MGMID equals the posted UserName.
        /// ReturnStatus 1 and the success message are set once the statement runs, independent of
        /// the affected-row count j. On an exception, the model returns as received.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_QMS")]
        [ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_for_QMS(LicenseModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
                MySqlCommand com = new MySqlCommand("Update doctormaster set Password=@Password where MGMID=@UserName", conn);
                AddParameter(com, "@Password", lic.NewPassword);
                AddParameter(com, "@UserName", lic.UserName);
                com.CommandType = CommandType.Text;
                conn.Open();
                int j = com.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return lic;
        }
        /// <summary>
        /// Reads every row of `doctor masters` from the his database and returns them as models.
        /// Each doctor whose MGMID is not yet in the qms doctormaster table is inserted there with
        /// a fixed default password. Doctors already present are left unchanged, so edits in the
        /// source are not copied over. Errors are swallowed, and the list then holds the doctors
        /// mapped before the failure.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Doctors_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Doctors_Details()
        {
            List<QMSModel> objlist = new List<QMSModel>();
            // Convert Zero Datetime=True makes the MySQL connector return zero dates as
            // DateTime.MinValue instead of throwing while filling the table.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_PASSWORD;Convert Zero Datetime=True;"));
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            
            try
            {
                conn.Open();
                DataTable DT = new DataTable();
                MySqlCommand com = new MySqlCommand("SELECT * FROM `doctor masters`", conn);
                
                MySqlDataAdapter MA1 = new MySqlDataAdapter(com);

                DataSet ds1 = new DataSet();
                MA1.Fill(ds1, "doctor_masters");
                DT = ds1.Tables[0];

                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    QMSModel lic = new QMSModel();

                    lic.UHID = DT.Rows[i]["UHID"].ToString();
                    lic.DoctorID = DT.Rows[i]["DoctorID"].ToString();
                    lic.MGMID = DT.Rows[i]["MGMID"].ToString();
                    lic.DoctorName = DT.Rows[i]["Name"].ToString();
                    lic.Gender = DT.Rows[i]["Gender"].ToString();
                    lic.Designation = DT.Rows[i]["Designation"].ToString();
                    lic.Qualification = DT.Rows[i]["Qualification"].ToString();
                    lic.MobileNo = DT.Rows[i]["Mobile"].ToString();
                    lic.Email = DT.Rows[i]["Email"].ToString();
                    lic.JobType = DT.Rows[i]["JobType"].ToString();
                    lic.JobTypeName = DT.Rows[i]["JobTypeName"].ToString();
                    lic.RegistrationNo = DT.Rows[i]["RegistrationNo"].ToString();
                    lic.JoinDate = DT.Rows[i]["JoinDate"].ToString();
                    lic.ContractStart = DT.Rows[i]["ContractStart"].ToString();
                    lic.DepartmentNo = DT.Rows[i]["DepartmentNo"].ToString();
                    lic.DepartmentName = DT.Rows[i]["DepartmentName"].ToString();
                    lic.Specialty = DT.Rows[i]["Specialty"].ToString();
                    // IsActive is taken from the column literally named "Active/Inactive" and
                    // stored into doctormaster.Active.
                    lic.IsActive = DT.Rows[i]["Active/Inactive"].ToString();
                    // The doctor is added to the response before the sync check, so it is returned
                    // whether or not the insert below runs or succeeds.
                    objlist.Add(lic);

                    com = new MySqlCommand("Select count(*) from doctormaster where MGMID=@MGMID",con);
                    AddParameter(com, "@MGMID", DT.Rows[i]["MGMID"].ToString());
                    con.Open();
                    var result = com.ExecuteScalar();
                    int count = Convert.ToInt32(result.ToString());
                    con.Close();

                    if (count == 0)
                    {
                        com = new MySqlCommand("insert into doctormaster(UHID,DoctorID,MGMID,Name,Gender,Designation,Qualification,Mobile,Email,JobType,JobTypeName,RegistrationNo,JoinDate,ContractStart,DepartmentNo,DepartmentName,Specialty,Active,password) values(@UHID,@DoctorID,@MGMID,@Name,@Gender,@Designation,@Qualification,@Mobile,@Email,@JobType,@JobTypeName,@RegistrationNo,@JoinDate,@ContractStart,@DepartmentNo,@DepartmentName,@Specialty,@Active,'111')", con);
                        AddParameter(com, "@UHID", lic.UHID);
                        AddParameter(com, "@DoctorID", lic.DoctorID);
                        AddParameter(com, "@MGMID", lic.MGMID);
                        AddParameter(com, "@Name", lic.DoctorName);
                        AddParameter(com, "@Gender", lic.Gender);
                        AddParameter(com, "@Designation", lic.Designation);
                        AddParameter(com, "@Qualification", lic.Qualification);
                        AddParameter(com, "@Mobile", lic.MobileNo);
                        AddParameter(com, "@Email", lic.Email);
                        AddParameter(com, "@JobType", lic.JobType);
                        AddParameter(com, "@JobTypeName", lic.JobTypeName);
                        AddParameter(com, "@RegistrationNo", lic.RegistrationNo);
                        AddParameter(com, "@JoinDate", lic.JoinDate);
                        AddParameter(com, "@ContractStart", lic.ContractStart);
                        AddParameter(com, "@DepartmentNo", lic.DepartmentNo);
                        AddParameter(com, "@DepartmentName", lic.DepartmentName);
                        AddParameter(com, "@Specialty", lic.Specialty);
                        AddParameter(com, "@Active", lic.IsActive);
                        com.CommandType = CommandType.Text;
                        con.Open();
                        int j = com.ExecuteNonQuery();

                        con.Close();
                    }


                   
                }

                conn.Close();
            }
            catch (Exception)
            {
            }
            return objlist;
        }

        /// <summary>
        /// Binds every parameter as text through Convert.ToString, so tokens, ages and dates reach
        /// MySQL as strings, and the server converts them to the column types. For example, token 5
        /// is sent as "5".
        /// </summary>
        private static void AddParameter(MySqlCommand com, string name, object value)
        {
            com.Parameters.AddWithValue(name, Convert.ToString(value));
        }
        
    }
}
