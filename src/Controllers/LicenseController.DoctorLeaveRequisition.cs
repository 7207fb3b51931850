/*
 * Runs clinic follow-up reconciliation jobs and the doctor leave requisition endpoints of a Web
 * API controller, all through hand-built MySQL commands on connections made per request from
 * CommonClass.getconnection. Three GET actions read preventive-health-care rows flagged 'Yes' in
 * qms.daily_revenue_op_report, count matching pharmacy, lab or admission records from the last 17
 * days through a second connection, and set each matched flag to 'Completed'. The leave actions
 * look up doctors billed on a date, insert requisitions with status 0, check logins against
 * userdetails_doctor_leave_request and list requisitions by AdminPriority. No state is shared
 * between actions; each opens and closes its own connections, and most catch errors and return
 * whatever was built before the failure.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Security;
using MySql.Data.MySqlClient;
using MySql.Data;
using System.Security.Cryptography;
using System.Web.Http.Cors;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Marks pharmacy follow-ups as done. For every flagged PHC row it counts pharmacy sales
        /// for the same UHID billed from 17 days ago through today, which is 18 calendar days
        /// inclusive, and updates the flag when at least one sale exists. It returns one QMSModel
        /// per flagged row carrying only SNo and UHID, whether or not that row was updated, so the
        /// list shows what was checked rather than what changed.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Pharmacy_Patients_Details_OPD_New_Changes_PHC")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Pharmacy_Patients_Details_OPD_New_Changes_PHC()
        { 
             // Built outside the try so it can still be returned when a query throws; in that case
             // it holds only the rows processed before the failure.
             List<QMSModel> listTable = new List<QMSModel>();
            // con runs only the per-row count queries against the reports schemas. The next
            // connection supplies the flagged rows and takes the updates, so the read and the
            // write of each flag go to the same qms database.
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));   //MYQMS
            MySqlConnection conDALTELIXRecords = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));   //daltelix Records Updation Server Connection
            
            try
            {
                conDALTELIXRecords.Open();
                DataTable dss = new DataTable();
                // Only rows still marked 'Yes' are loaded, so rows set to 'Completed' by an
                // earlier run drop out and are not checked again.
                MySqlCommand commm = new MySqlCommand("SELECT * FROM qms.daily_revenue_op_report where Department = 'PREVENTIVE HEALTH CARE' and PHC_Folowup = '1' and Pharmacy_Details='Yes' ", conDALTELIXRecords);   //DALTELIX SERVER SALES           
                MySqlDataAdapter Datapaterr = new MySqlDataAdapter(commm);
                    DataSet Dss = new DataSet();
                    Datapaterr.Fill(Dss, "phc_patient_visit_for_opd_followup");
                    // Fill loads the whole result into memory, so the connection can be closed
                    // here before the loop reopens connections per row.
                    dss = Dss.Tables[0];
                conDALTELIXRecords.Close();

                // Runs once per flagged row, even when several rows share a UHID. After the first
                // match completes them all, later iterations still count and rerun the update,
                // which then changes nothing.
                for (int j = 0; j < dss.Rows.Count; j++)
                {
                    QMSModel q = new QMSModel();
                    // 1-based position in the loaded table; for example, the third flagged row
                    // gets SNo 3.
                    q.SNo = j + 1;
                    q.UHID = dss.Rows[j]["UHID"].ToString();
                    

                  
                       // BILL DATE is stored as text in day-fullmonthname-year form. STR_TO_DATE
                       // parses it and DATE_FORMAT rewrites it as year-month-day so it can be
                       // ranged against the last 17 days. Text that does not parse yields NULL and
                       // is not counted.
                       commm = new MySqlCommand("SELECT Count(*) FROM reports.pharmacy_daily_sales_for_op_followup where `PATIENT ID`=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 17 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);    //MYQMS DD SERVER LICENSE
                        commm.Parameters.AddWithValue("@UHID", dss.Rows[j]["UHID"].ToString());

                        commm.CommandType = CommandType.Text;
                        // The connection is opened and closed around each row's count, so a table
                        // of n rows costs n separate open/close pairs on con.
                        con.Open();
                        var cnt = commm.ExecuteScalar();
                        // The null guard keeps Convert from failing if the scalar is ever missing;
                        // the value 0 then means no matching sale.
                        if (cnt == null) cnt = 0;
                        con.Close();
                        int iCount = Convert.ToInt32(cnt.ToString());
                        // Any positive count is enough: 1 sale or 5 sales in the window both lead
                        // to the same single update.
                        if (iCount >= 1)
                        {

                            // The extra Pharmacy_Details='Yes' condition means rerunning the
                            // update for a UHID changes nothing once the flag is 'Completed'. It
                            // matches by UHID alone, so every 'Yes' row for that patient in the
                            // table is completed, not only the PHC row being looped over.
                            commm = new MySqlCommand("Update qms.daily_revenue_op_report Set Pharmacy_Details='Completed' where UHID=@UHID and Pharmacy_Details='Yes'",conDALTELIXRecords);   //DALTELIX SERVER SALES
                            commm.Parameters.AddWithValue("@UHID", dss.Rows[j]["UHID"].ToString());
                            commm.CommandType = CommandType.Text;
                            conDALTELIXRecords.Open();
                            int icno = commm.ExecuteNonQuery();
                            conDALTELIXRecords.Close();
                        }
                    // Added after the optional update so every flagged row appears in the result,
                    // whether it matched or not.
                    listTable.Add(q);

                }
                }
                catch (Exception Ex)
                {
            }
            // After a swallowed exception this returns the rows added so far. Updates made before
            // the failure stay applied, because they run as separate statements outside any
            // transaction.
            return listTable;
        }

        /// <summary>
        /// Follows the same flow as the pharmacy check, but for rows whose Procedure_details flag
        /// is 'Yes', and it matches by encounter rather than by patient. A row is completed when
        /// reports.lab_investigations has at least one bill for its Encounter No dated from 17 days
        /// ago through today.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Dialysis_Details_OPD_New_Changes_PHC")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Dialysis_Details_OPD_New_Changes_PHC()
        {
            List<QMSModel> listTable = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));   //MYQMS
            MySqlConnection conDALTELIXRecords = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));   //daltelix Records Updation Server Connection

            try
            {   
                conDALTELIXRecords.Open();
                DataTable dss = new DataTable();
                // Unlike the admission query, only the flag is filtered here; the date window is
                // applied on the lab side for each encounter.
                MySqlCommand commm = new MySqlCommand("SELECT * FROM qms.daily_revenue_op_report where Department='PREVENTIVE HEALTH CARE' and PHC_Folowup='1' and Procedure_details='Yes' ", conDALTELIXRecords);   //DALTELIX SERVER SALES           
                MySqlDataAdapter Datapaterr = new MySqlDataAdapter(commm);
                DataSet Dss = new DataSet();
                Datapaterr.Fill(Dss, "daily_revenue_op_report");
                dss = Dss.Tables[0];
                conDALTELIXRecords.Close();

                for (int j = 0; j < dss.Rows.Count; j++)
                {
                    QMSModel q = new QMSModel();
                    q.SNo = j + 1;
                    q.UHID = dss.Rows[j]["UHID"].ToString();



                    // Keyed on the encounter, so two visits by the same patient are matched and
                    // completed independently.
                    commm = new MySqlCommand("SELECT Count(*) FROM reports.lab_investigations where `Encounter No`=@EncounterNo and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 17 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con);    //MYQMS DD SERVER LICENSE
                    commm.Parameters.AddWithValue("@EncounterNo", dss.Rows[j]["Encounter No"].ToString());

                    commm.CommandType = CommandType.Text;
                    con.Open();
                    var cnt = commm.ExecuteScalar();
                    if (cnt == null) cnt = 0;
                    con.Close();
                    int iCount = Convert.ToInt32(cnt.ToString());
                    if (iCount >= 1)
                    {

                        // Restricting to Procedure_details='Yes' keeps reruns from touching
                        // completed rows. Every 'Yes' row sharing this encounter number is
                        // completed together.
                        commm = new MySqlCommand("Update qms.daily_revenue_op_report Set Procedure_details='Completed' where `ENCOUNTER NO`=@EncounterNo and Procedure_details='Yes'", conDALTELIXRecords);   //DALTELIX SERVER SALES
                        commm.Parameters.AddWithValue("@EncounterNo", dss.Rows[j]["ENCOUNTER NO"].ToString());
                        commm.CommandType = CommandType.Text;
                        conDALTELIXRecords.Open();
                        int icno = commm.ExecuteNonQuery();
                        conDALTELIXRecords.Close();
                    }
                    listTable.Add(q);

                }
            }
            catch (Exception Ex)
            {
            }
            return listTable;
        }

        /// <summary>
        /// Completes admission follow-ups. Flagged PHC rows whose own Admission_Date falls in the
        /// last 17 days are checked against the discharged patient list, and a row is completed
        /// when that list holds an admission for the same UHID in the same window.
        /// </summary>
        [HttpGet]
        [Route("api/License/Get_Admission_Details_New_Changes_PHC")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Admission_Details_New_Changes_PHC()
        {
            List<QMSModel> listTable = new List<QMSModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));   //MYQMS
            MySqlConnection conDALTELIXRecords = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));    //daltelix Records Updation Server Connection

            try
            {
                conDALTELIXRecords.Open();
                DataTable dss = new DataTable();
                // Date() drops the time part of Admission_Date, so a row admitted later today
                // still falls inside the window ending at CURDATE(). Both the source rows and the
                // lookup use the same 18-day inclusive window, so a row older than 17 days is
                // never loaded here and keeps its 'Yes' flag.
                MySqlCommand commm = new MySqlCommand("SELECT * FROM qms.daily_revenue_op_report where Department='PREVENTIVE HEALTH CARE' and PHC_Folowup='1' and Admission_Details='Yes' and Date(Admission_Date) between (SELECT DATE_SUB(CURDATE(), INTERVAL 17 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", conDALTELIXRecords);   //DALTELIX SERVER SALES           
                MySqlDataAdapter Datapaterr = new MySqlDataAdapter(commm);
                DataSet Dss = new DataSet();
                Datapaterr.Fill(Dss, "phc_patient_visit_for_opd_followup");
                dss = Dss.Tables[0];
                conDALTELIXRecords.Close();

                for (int j = 0; j < dss.Rows.Count; j++)
                {
                    QMSModel q = new QMSModel();
                    q.SNo = j + 1;
                    q.UHID = dss.Rows[j]["UHID"].ToString();



                    // The discharged list stores Admission Date as day-fullmonthname-year text; it
                    // is parsed and reformatted the same way as the bill dates in the other two
                    // checks.
                    commm = new MySqlCommand("SELECT Count(*) FROM his_db.`discharged patient list_for_wifi_service` where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`Admission Date`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 17 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY)) ", con);    //MYQMS DD SERVER LICENSE
                    commm.Parameters.AddWithValue("@UHID", dss.Rows[j]["UHID"].ToString());

                    commm.CommandType = CommandType.Text;
                    con.Open();
                    var cnt = commm.ExecuteScalar();
                    if (cnt == null) cnt = 0;
                    con.Close();
                    int iCount = Convert.ToInt32(cnt.ToString());
                    if (iCount >= 1)
                    {

                        // Completes all 'Yes' admission rows for the UHID, so several flagged rows
                        // for one patient are resolved by a single match.
                        commm = new MySqlCommand("Update qms.daily_revenue_op_report Set Admission_Details='Completed' where UHID=@UHID and Admission_Details='Yes'", conDALTELIXRecords);   //DALTELIX SERVER SALES
                        commm.Parameters.AddWithValue("@UHID", dss.Rows[j]["UHID"].ToString());
                        commm.CommandType = CommandType.Text;
                        conDALTELIXRecords.Open();
                        int icno = commm.ExecuteNonQuery();
                        conDALTELIXRecords.Close();
                    }
                    listTable.Add(q);

                }
            }
            catch (Exception Ex)
            {
            }
            return listTable;
        }

        //.....................
        //Leave Requisition
        //....................
        //http://localhost:49173/api/License/Get_Particular_Doctor_Info_New_72_Server    - Export To 10.10.1.72
        [HttpPost]
        [Route("api/License/Get_Particular_Doctor_Info_New_72_Server")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Info_New_72_Server(QMSModel q)
        {
            // Returns the distinct department and doctor pairs billed in the given department on
            // one day, one QMSModel per pair with only Department and DoctorName set. An empty
            // list means either no billing or a failure.
            List<QMSModel> listTable = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand comms;
                MySqlDataAdapter dAD;
                DataSet ds = new DataSet();
                // FromDate is compared as text against the reformatted bill date, so it must
                // arrive as a four-digit year, two-digit month and two-digit day joined by
                // hyphens; any other shape matches nothing. Rows with an empty Doctor are left
                // out.
                comms = new MySqlCommand("SELECT DISTINCT DEPARTMENT,DOCTOR FROM qms.his_revenue_daily_revenue_op_report where DEPARTMENT=@Department and Doctor!='' and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d')=@FromDate", conn);
                // Prefixing with "" turns a null property into an empty string, so the parameter
                // is never null; an empty Department matches only rows whose department is blank.
                comms.Parameters.AddWithValue("@Department", "" + q.Department);
                comms.Parameters.AddWithValue("@FromDate", "" + q.FromDate);
                dAD = new MySqlDataAdapter(comms);

                dAD.Fill(ds, "doctormapping_to_user");
                dt = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel MM = new QMSModel();
                    
                    MM.Department = dt.Rows[i]["DEPARTMENT"].ToString();
                    MM.DoctorName = dt.Rows[i]["DOCTOR"].ToString();
                    listTable.Add(MM);
                }
            }
            catch (Exception Ex)
            {
            }
            return listTable;
        }

        /// <summary>
        /// Inserts one leave requisition built from the posted model and echoes the model back.
        /// Status starts at 0, and Registered_Time comes from the database clock, not from the
        /// caller. ReturnStatus is set to 1 only after the insert runs; if anything throws, the
        /// model returns with whatever ReturnStatus the caller sent.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_Leave_Requisition_Form")]
        [ActionName("CurrentMonth")]
        public QMSModel Save_Leave_Requisition_Form(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=your_password"));
                MySqlCommand cmddsv;

                // Eighteen columns are listed but only sixteen parameters are bound, because
                // Registered_Time and Status are filled in by the SQL itself.
                cmddsv = new MySqlCommand("insert into doctors_leave_requisition (From_Date,To_Date,OP_Covered_By,OP_Covered_MGMID,IP_Covered_By,IP_Covered_MGMID,Requisition_Type,Reason,Telephone_No,Mobile_No,Email_ID,Registered_By,Registered_Time,Request_Doctor_Name,Status,Registered_Empno,Head_EmpNo,Head_MobileNo) values (@From_Date,@To_Date,@OP_Covered_By,@OP_Covered_MGMID,@IP_Covered_By,@IP_Covered_MGMID,@Requisition_Type,@Reason,@Telephone_No,@Mobile_No,@Email_ID,@Registered_By,(Select current_timestamp()),@Request_Doctor_Name,0,@Registered_Empno,@Head_EmpNo,@Head_MobileNo )", conn);
                // Every value is concatenated with "", so null model properties are stored as
                // empty strings rather than NULL.
                cmddsv.Parameters.AddWithValue("@From_Date", "" + q.From_Date);
                cmddsv.Parameters.AddWithValue("@To_Date", "" + q.To_Date);
                cmddsv.Parameters.AddWithValue("@OP_Covered_By", "" + q.OP_Covered_By);
                cmddsv.Parameters.AddWithValue("@OP_Covered_MGMID", "" + q.OP_Covered_MGMID);
                cmddsv.Parameters.AddWithValue("@IP_Covered_By", "" + q.IP_Covered_By);
                cmddsv.Parameters.AddWithValue("@IP_Covered_MGMID", "" + q.IP_Covered_MGMID);
                cmddsv.Parameters.AddWithValue("@Requisition_Type", "" + q.Requisition_Type);
                cmddsv.Parameters.AddWithValue("@Reason", "" + q.Reason);
                cmddsv.Parameters.AddWithValue("@Telephone_No", "" + q.Telephone_No);
                cmddsv.Parameters.AddWithValue("@Mobile_No", "" + q.Mobile_No);
                cmddsv.Parameters.AddWithValue("@Email_ID", "" + q.Email_ID);
                cmddsv.Parameters.AddWithValue("@Registered_By", "" + q.Registered_By);
                cmddsv.Parameters.AddWithValue("@Request_Doctor_Name", "" + q.Request_Doctor_Name);
                cmddsv.Parameters.AddWithValue("@Registered_Empno", "" + q.Registered_Empno);
                cmddsv.Parameters.AddWithValue("@Head_EmpNo", "" + q.Head_EmpNo);
                cmddsv.Parameters.AddWithValue("@Head_MobileNo", "" + q.Head_MobileNo);
                cmddsv.CommandType = CommandType.Text;
                conn.Open();
                int savedispatch = cmddsv.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception Ex)
            {
            }

            return q;
        }

        /// <summary>
        /// Writes the same requisition to the other server's his_db with a shorter column set: the
        /// MGMID, Registered_Empno, Head_EmpNo and Head_MobileNo values are not stored here. Status
        /// again starts at 0 and the timestamp comes from the database.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_Leave_Requisition_Form_72_Server")]
        [ActionName("CurrentMonth")]
        public QMSModel Save_Leave_Requisition_Form_72_Server(QMSModel q)
        {
            try
            {

                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
                MySqlCommand cmddsv;
                cmddsv = new MySqlCommand("insert into doctors_leave_requisition (From_Date,To_Date,OP_Covered_By,IP_Covered_By,Requisition_Type,Reason,Telephone_No,Mobile_No,Email_ID,Registered_By,Registered_Time,Request_Doctor_Name,Status) values (@From_Date,@To_Date,@OP_Covered_By,@IP_Covered_By,@Requisition_Type,@Reason,@Telephone_No,@Mobile_No,@Email_ID,@Registered_By,(Select current_timestamp()),@Request_Doctor_Name,0 )", conn);
                cmddsv.Parameters.AddWithValue("@From_Date", "" + q.From_Date);
                cmddsv.Parameters.AddWithValue("@To_Date", "" + q.To_Date);
                cmddsv.Parameters.AddWithValue("@OP_Covered_By", "" + q.OP_Covered_By);
                cmddsv.Parameters.AddWithValue("@IP_Covered_By", "" + q.IP_Covered_By);
                cmddsv.Parameters.AddWithValue("@Requisition_Type", "" + q.Requisition_Type);
                cmddsv.Parameters.AddWithValue("@Reason", "" + q.Reason);
                cmddsv.Parameters.AddWithValue("@Telephone_No", "" + q.Telephone_No);
                cmddsv.Parameters.AddWithValue("@Mobile_No", "" + q.Mobile_No);
                cmddsv.Parameters.AddWithValue("@Email_ID", "" + q.Email_ID);
                cmddsv.Parameters.AddWithValue("@Registered_By", "" + q.Registered_By);
                cmddsv.Parameters.AddWithValue("@Request_Doctor_Name", "" + q.Request_Doctor_Name);
                cmddsv.CommandType = CommandType.Text;
                // q.Query receives a text copy of the insert with the values written inline and is
                // returned to the caller in the model. It is not executed here; only the
                // parameterized cmddsv runs.
                q.Query = "insert into doctors_leave_requisition (From_Date,To_Date,OP_Covered_By,IP_Covered_By,Requisition_Type,Reason,Telephone_No,Mobile_No,Email_ID,Registered_By,Registered_Time,Request_Doctor_Name,Status) values ('" + q.From_Date + "','" + q.To_Date + "','" + q.OP_Covered_By + "','" + q.IP_Covered_By + "','" + q.Requisition_Type + "','" + q.Reason + "','" + q.Telephone_No + "','" + q.Mobile_No + "','" + q.Email_ID + "','" + q.Registered_By + "',(Select current_timestamp()),'" + q.Request_Doctor_Name + "','0')";
                conn.Open();
                int savedispatch = cmddsv.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception Ex)
            {
            }

            return q;
        }
        /// <summary>
        /// Fills EmpName for the employee whose empno equals the posted UserName and returns the
        /// same model. If no row matches, EmpName keeps the value the caller sent; if several rows
        /// match, the last one read wins.
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/GetUserName_for_Leave_requisition")]
        [ActionName("CurrentMonth")]
        public QMSModel GetUserName_for_Leave_requisition(QMSModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=your_password"));
            try
            {
                conn.Open();
                MySqlCommand comm1 = new MySqlCommand("Select * from userdetails_doctor_leave_request where empno=@UserName ", conn);
                comm1.Parameters.AddWithValue("@UserName", "" + job.UserName);
                dr = comm1.ExecuteReader();
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                conn.Close();
            }
            catch (SqlException s)
            {
            }
            return job;
        }

        /// <summary>
        /// Performs the same lookup as GetUserName_for_Leave_requisition against the other server's
        /// his_db, with the same no-match and last-row-wins behaviour.
        /// </summary>
        [HttpPost]
        [Route("api/License/GetUserName_for_Leave_requisition_72_Server")]
        [ActionName("CurrentMonth")]
        public QMSModel GetUserName_for_Leave_requisition_72_Server(QMSModel job)
        {
            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db;"));
            try
            {
                conn.Open();
                MySqlCommand comm1 = new MySqlCommand("Select * from userdetails_doctor_leave_request where empno=@UserName ", conn);
                comm1.Parameters.AddWithValue("@UserName", "" + job.UserName);
                dr = comm1.ExecuteReader();
                while (dr.Read())
                {
                    job.EmpName = dr["empname"].ToString();
                }
                conn.Close();
            }
            catch (SqlException s)
            {
            }
            return job;
        }

        /// <summary>
        /// Validates a leave-portal login and, on success, fills the model with the user's profile.
        /// The credentials must match exactly one unblocked row: a count of 0, or a count of 2 for
        /// a duplicated username and password pair, both return ReturnStatus 0 with "Invalid
        /// Login".
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/LoginCheckfor_Leave_requisition")]
        [ActionName("CurrentMonth")]
        public QMSModel LoginCheckfor_Leave_requisition(QMSModel job)
        {

            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=your_password"));  //Orgnl Server
            MySqlCommand cmd = new MySqlCommand();
            // Blocked='0' makes a blocked account fail the count exactly as a wrong password does.
            cmd = new MySqlCommand("Select Count(*) from userdetails_doctor_leave_request where Username=@UserName and Password=@Password and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
            cmd.Parameters.AddWithValue("@Password", "" + job.Password);
            cmd.CommandType = CommandType.Text;

            // The count runs before the try block, so a failure to connect or query reaches the
            // caller as an exception instead of a model.
            conn.Open();
            var cnt = cmd.ExecuteScalar();
            if (cnt == null) cnt = 0;
            conn.Close();
            try
            {
                int iCount = Convert.ToInt32(cnt.ToString());
                if (iCount == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile is then read by username alone. If other rows share the
                    // username, the last one read supplies the profile fields.
                    cmd = new MySqlCommand("Select * from userdetails_doctor_leave_request where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.EmpNo = dr["empno"].ToString();
                        job.Department = dr["Department"].ToString();
                        // A DBNull column also converts to "", so both a missing and an empty
                        // Mail_ID become "-".
                        if (dr["Mail_ID"].ToString() == "")
                            job.Email_ID = "-";
                        else
                            job.Email_ID = dr["Mail_ID"].ToString();
                        job.AdminPriority = dr["adminpriority"].ToString();
                        job.Head_EmpNo = dr["Head_EmpNo"].ToString();
                        job.Head_MobileNo = dr["Head_MobileNo"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    // Only the status and message change here; the posted profile fields are
                    // returned as sent.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (SqlException s)
            {
            }
            return job;
        }

        /// <summary>
        /// Uses the same profile lookup as LoginCheckfor_Leave_requisition, but the count checks
        /// only that the username exists once and is not blocked; no password is compared.
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [Route("api/License/LoginCheckfor_Leave_requisition_for_API")]
        [ActionName("CurrentMonth")]
        public QMSModel LoginCheckfor_Leave_requisition_for_API(QMSModel job)
        {

            MySqlDataReader dr;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=your_password"));  //Orgnl Server
            MySqlCommand cmd = new MySqlCommand();
            cmd = new MySqlCommand("Select Count(*) from userdetails_doctor_leave_request where Username=@UserName and Blocked='0'", conn);
            cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
            cmd.CommandType = CommandType.Text;

            conn.Open();
            var cnt = cmd.ExecuteScalar();
            if (cnt == null) cnt = 0;
            conn.Close();
            try
            {
                int iCount = Convert.ToInt32(cnt.ToString());
                // Exactly one match is required here too, so a username present on two rows
                // returns "Invalid Login".
                if (iCount == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    cmd = new MySqlCommand("Select * from userdetails_doctor_leave_request where username=@UserName", conn);
                    cmd.Parameters.AddWithValue("@UserName", "" + job.UserName);
                    conn.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        job.EmpNo = dr["empno"].ToString();
                        job.Department = dr["Department"].ToString();
                        if (dr["Mail_ID"].ToString() == "")
                            job.Email_ID = "-";
                        else
                            job.Email_ID = dr["Mail_ID"].ToString();
                        job.AdminPriority = dr["adminpriority"].ToString();
                        job.Head_EmpNo = dr["Head_EmpNo"].ToString();
                        job.Head_MobileNo = dr["Head_MobileNo"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (SqlException s)
            {
            }
            return job;
        }

        //http://localhost:49173/api/License/Select_Dashboard_Details_for_OP
        [HttpPost]
        [Route("api/License/Select_Dashboard_Details_for_OP")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Select_Dashboard_Details_for_OP(QMSModel q)
        {
            // Lists leave requisitions for the dashboard, scoped by the caller's AdminPriority.
            // "0" sees only requests it registered or is named in as OP cover. "1" and "2" see
            // every request, with the registration time and requesting doctor added. Any other
            // value, including null, gets an empty list.
            List<QMSModel> listTable = new List<QMSModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=your_password"));

            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand comms;
                MySqlDataAdapter dAD;
                DataSet ds = new DataSet();
                if (q.AdminPriority == "0")
                {
                    // LIKE with wildcards on both sides is a substring match: an EmpNo of "12"
                    // also matches "112" or "1203" in either column. An empty EmpNo becomes '%%'
                    // and matches every row with a non-null value in either column.
                    comms = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition where OP_Covered_By like CONCAT('%', @EmpNo, '%')  or Registered_By like CONCAT('%', @EmpNo, '%')", conn);
                    comms.Parameters.AddWithValue("@EmpNo", "" + q.EmpNo);
                    dAD = new MySqlDataAdapter(comms);

                    dAD.Fill(ds, "doctormapping_to_user");
                    dt = ds.Tables[0];
                    conn.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel MM = new QMSModel();
                        // SNo numbers the rows in the order the query returned them, starting at
                        // 1.
                        MM.SNo = i + 1;
                        MM.id = dt.Rows[i]["id"].ToString();
                        // The stored value is turned into text and parsed back with DateTime.Parse
                        // under the server's current culture, then reformatted as day/month/year.
                        // A value that fails to parse throws, which ends the loop and returns the
                        // rows built so far.
                        DateTime a = System.DateTime.Parse(dt.Rows[i]["From_Date"].ToString());
                        MM.From_Date = a.ToString("dd/MM/yyyy");
                        DateTime b = System.DateTime.Parse(dt.Rows[i]["To_Date"].ToString());
                        MM.To_Date = b.ToString("dd/MM/yyyy");
                        MM.Registered_By = dt.Rows[i]["Registered_By"].ToString();
                        MM.OP_Covered_By = dt.Rows[i]["OP_Covered_By"].ToString();
                        MM.IP_Covered_By = dt.Rows[i]["IP_Covered_By"].ToString();
                        MM.Requisition_Type = dt.Rows[i]["Requisition_Type"].ToString();
                        MM.Reason = dt.Rows[i]["Reason"].ToString();
                        MM.OP_Acknowledged_By = dt.Rows[i]["OP_Acknowledged_By"].ToString();
                        MM.IP_Acknowledged_By = dt.Rows[i]["IP_Acknowledged_By"].ToString();
                        MM.Status = dt.Rows[i]["Status"].ToString();
                        listTable.Add(MM);
                    }
                }
                else if (q.AdminPriority == "1" || q.AdminPriority == "2")
                {
                    // Applies no filter and no ORDER BY, so administrators get every requisition
                    // in whatever order the server returns.
                    comms = new MySqlCommand("SELECT * FROM his_db.doctors_leave_requisition", conn);
                    dAD = new MySqlDataAdapter(comms);

                    dAD.Fill(ds, "doctormapping_to_user");
                    dt = ds.Tables[0];
                    conn.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        QMSModel MM = new QMSModel();
                        MM.SNo = i + 1;
                        MM.id = dt.Rows[i]["id"].ToString();
                        DateTime a = System.DateTime.Parse(dt.Rows[i]["From_Date"].ToString());
                        MM.From_Date = a.ToString("dd/MM/yyyy");
                        DateTime b = System.DateTime.Parse(dt.Rows[i]["To_Date"].ToString());
                        MM.To_Date = b.ToString("dd/MM/yyyy");
                        MM.Registered_By = dt.Rows[i]["Registered_By"].ToString();
                        // Keeps hours and minutes in 24-hour form, so a request registered at five
                        // past two in the afternoon shows 14:05 after the date.
                        DateTime c = System.DateTime.Parse(dt.Rows[i]["Registered_Time"].ToString());
                        MM.Registered_Time = c.ToString("dd/MM/yyyy HH:mm");
                        MM.OP_Covered_By = dt.Rows[i]["OP_Covered_By"].ToString();
                        MM.IP_Covered_By = dt.Rows[i]["IP_Covered_By"].ToString();
                        MM.Requisition_Type = dt.Rows[i]["Requisition_Type"].ToString();
                        MM.Request_Doctor_Name = dt.Rows[i]["Request_Doctor_Name"].ToString();
                        MM.Reason = dt.Rows[i]["Reason"].ToString();
                        MM.OP_Acknowledged_By = dt.Rows[i]["OP_Acknowledged_By"].ToString();
                        MM.IP_Acknowledged_By = dt.Rows[i]["IP_Acknowledged_By"].ToString();
                        MM.Status = dt.Rows[i]["Status"].ToString();
                        listTable.Add(MM);
                    }
                }
            }
            catch (Exception Ex)
            {
            }
            // Returns the list whatever happened above; an exception mid-loop leaves it partly
            // filled.
            return listTable;
        }
    }
}
