/*
 * Serves HTTP POST endpoints for outpatient follow-up. The lookups read the `patient visit` table
 * in one MySQL database. Department names come first. A department plus the date FromDate then
 * yields its care providers. Department, provider name and date then yield that provider's visits.
 * Each visit is flagged by whether op_followup_data in the qms database already has a row for its
 * visit ID. The two save endpoints write follow-up entries through stored procedures in qms. Every
 * method builds its own connections, so nothing is shared between calls. Every method also catches
 * all exceptions and still returns: a list that may be empty or partial, or the request object.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Data;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using EVVOTEC.Models;
using System.Data.Odbc;
using System.Data.SqlClient;
using OnlineModel;
namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {

        /// <summary>
        /// Lists the distinct department names that had visits at one fixed location in the seven
        /// days ending yesterday. It leaves out a fixed set of department names and the empty name.
        /// The request body q is not read.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Department_Info_for_OP_Followup_Updated_Quametro")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info_for_OP_Followup_Updated_Quametro(QMSModel q)
        {
            // The list is created before the try, so the return after the catch always has a list
            // to give back: empty if the query fails, partial if mapping fails midway.
            List<QMSModel> qms = new List<QMSModel>();
            MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));

            try
            {
                mycon.Open();
                DataTable dt = new DataTable();

                // BETWEEN is inclusive at both ends, so the window runs from CURDATE()-7 to
                // CURDATE()-1. Run on the 10th of a month, it covers the 3rd through the 9th:
                // seven days, with today excluded. GROUP BY returns each department once, and
                // ORDER BY sorts them by name.
                MySqlCommand mycmd = new MySqlCommand("SELECT Department FROM `patient visit` WHERE Locationame='MGMAD' AND Department NOT IN ('550','Emergency Medicine','Paediatrics Emergency','Rehabilitation Medicine','Anaesthesiology and Surgical ICU','Anesthesiology','Blood Bank','Cardiac Anaesthesia','Cardiac Anaesthesia and CT ICU','Home Care','Laboratory Services and Transfusion Medicine','Multidisciplinary ICU','Neuro Anaesthesia','Neuro Rehabilitation','Paediatric Rehabilitation','Paediatrics Home Care','Physiotherapy','') AND DATE(`Visit Date`) BETWEEN (DATE_SUB(CURDATE(), INTERVAL 7 DAY))  AND (DATE_SUB(CURDATE(), INTERVAL 1 DAY))  GROUP BY Department ORDER BY Department", mycon);


                MySqlDataAdapter myAdp = new MySqlDataAdapter(mycmd);
                DataSet ds = new DataSet();
                // The table name given to Fill only labels the DataTable. The code reads the
                // single result set back by position as ds.Tables[0].
                myAdp.Fill(ds, "doctormapping_to_user");
                dt = ds.Tables[0];
                // The connection can be closed before the mapping loop because the DataTable
                // already holds the whole result in memory.
                mycon.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    // Each row becomes a QMSModel with only Department set, trimmed of surrounding
                    // spaces. Every other field keeps its default.
                    m.Department = (dt.Rows[i]["Department"].ToString().Trim());
                    qms.Add(m);
                }

            }
            catch (Exception Ex)
            {

            }
            return qms;
        }

        /// <summary>
        /// Returns each distinct pair of department and care provider that had a visit in
        /// q.Department on the date q.FromDate, at any location. Rows with an empty provider name
        /// are excluded.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Particular_Doctor_Info_New_Updated")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Info_New_Updated(QMSModel q)
        {
            List<QMSModel> qms = new List<QMSModel>();
            MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));


            try
            {
                mycon.Open();
                DataTable dt = new DataTable();

                MySqlCommand mycmd = new MySqlCommand("SELECT DISTINCT DEPARTMENT,CAREPROVIDER FROM `patient visit` WHERE DEPARTMENT=@Department AND CAREPROVIDER!='' AND DATE(`Visit Date`)=@FromDate ", mycon);
                // A null Department is sent as an empty string, so the query then only matches
                // rows whose own department is empty.
                mycmd.Parameters.AddWithValue("@Department", q.Department ?? "");
                // DATE() drops the time part of `Visit Date`, so every visit on that calendar day
                // matches, whatever its hour.
                mycmd.Parameters.AddWithValue("@FromDate", q.FromDate);


                MySqlDataAdapter myAdp = new MySqlDataAdapter(mycmd);
                DataSet ds = new DataSet();
                myAdp.Fill(ds, "doctormapping_to_user");
                dt = ds.Tables[0];
                mycon.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    m.Department = dt.Rows[i]["DEPARTMENT"].ToString();
                    m.DoctorName = dt.Rows[i]["CAREPROVIDER"].ToString();
                    qms.Add(m);
                }

            }
            catch (Exception Ex)
            {

            }
            return qms;
        }

        /// <summary>
        /// Same lookup as Get_Particular_Doctor_Info_New_Updated, but limited to the same fixed
        /// location code that the department list above uses.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Particular_Doctor_Info_New_Updated_VALRALINQuametro")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Info_New_Updated_VALRALINQuametro(QMSModel q)
        {
            List<QMSModel> qms = new List<QMSModel>();
            MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));

            try
            {
                mycon.Open();
                DataTable dt = new DataTable();

                MySqlCommand mycmd = new MySqlCommand("SELECT DISTINCT DEPARTMENT,CAREPROVIDER FROM `patient visit` WHERE DEPARTMENT=@Department AND CAREPROVIDER!='' AND DATE(`Visit Date`)=@FromDate  and Locationame='MGMAD'", mycon);
                mycmd.Parameters.AddWithValue("@Department", q.Department ?? "");
                mycmd.Parameters.AddWithValue("@FromDate", q.FromDate);


                MySqlDataAdapter myAdp = new MySqlDataAdapter(mycmd);
                DataSet ds = new DataSet();
                myAdp.Fill(ds, "doctormapping_to_user");
                dt = ds.Tables[0];
                mycon.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    m.Department = dt.Rows[i]["DEPARTMENT"].ToString();
                    m.DoctorName = dt.Rows[i]["CAREPROVIDER"].ToString();
                    qms.Add(m);
                }

            }
            catch (Exception Ex)
            {

            }
            return qms;
        }

        /// <summary>
        /// Returns one care provider's outpatient visits in one department on q.FromDate at a fixed
        /// location, newest first. Each visit is marked with Status "1" or "0" depending on whether
        /// op_followup_data holds any row for its visit ID. Two connections are used: the visit
        /// database for the list and the qms database for the per-row count.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated(QMSModel q)
        {
            List<QMSModel> qms = new List<QMSModel>();

            try
            {

                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));

                MySqlConnection mycon_qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

                MySqlCommand mycmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE CAREPROVIDER=@DoctorName AND Department=@Department AND DATE(`Visit Date`)=@FromDate  AND Locationame = 'VALRALIN' AND `Patient Visit Type`='Outpatient'  order by `Visit Date` desc", mycon);
                mycmd.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                // Unlike the doctor lookups, Department is trimmed here but not null-checked. A
                // null Department throws, and the catch returns the still-empty list.
                mycmd.Parameters.AddWithValue("@Department", q.Department.Trim());
                mycmd.Parameters.AddWithValue("@FromDate", q.FromDate);

                MySqlDataAdapter mda = new MySqlDataAdapter(mycmd);
                // The visit connection is open only while Fill runs and is closed as soon as the
                // rows are loaded. The qms connection is handled separately, per row.
                mycon.Open();
                mda = new MySqlDataAdapter(mycmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                mda.Fill(ds, "patientdetails_qms");

                dt = ds.Tables[0];
                mycon.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    // SNo numbers the rows from 1 in the query's order, so the newest visit of the
                    // day is 1.
                    m.SNo = i + 1;
                    m.UHID = dt.Rows[i]["UHID"].ToString();
                    m.PatientName = dt.Rows[i]["PATIENTNAME"].ToString();
                    m.DoctorName = dt.Rows[i]["CAREPROVIDER"].ToString();
                    m.Department = dt.Rows[i]["DEPARTMENT"].ToString();
                    // The column is read here as "VISIT ID" and as "Visit ID" for the count below.
                    // DataRow lookup by name falls back to a case-insensitive match when no exact
                    // match exists, so both reach the same column.
                    m.EncounterNo = dt.Rows[i]["VISIT ID"].ToString();
                    // DateTime.Parse reads the visit date text using the server's current culture.
                    // If it fails, the exception ends the loop, and the rows added before it are
                    // returned.
                    DateTime BiilDate = DateTime.Parse(dt.Rows[i]["Visit Date"].ToString());
                    // hh is the 12-hour hour with no AM/PM marker, so a visit at 14:05 is written
                    // with the time 02:05. BILL_DATE below keeps the unformatted text.
                    m.BILL_DATE_Dummy = BiilDate.ToString("dd/MM/yyyy hh:mm");
                    m.BILL_DATE = dt.Rows[i]["Visit Date"].ToString();
                    m.MOBILE_NO = dt.Rows[i]["Mobile Number"].ToString();
                    m.Sex = dt.Rows[i]["Gender"].ToString();
                    m.Age = dt.Rows[i]["Age"].ToString();
                    m.REFERRED_BY_NAME = dt.Rows[i]["Referred By"].ToString();
                    m.REFERRED_TYPE = dt.Rows[i]["Referral Type"].ToString();
                    m.PAYOR_NAME = dt.Rows[i]["Payor"].ToString();
                    m.State = dt.Rows[i]["State"].ToString();
                    m.Country = dt.Rows[i]["Country"].ToString();


                    // One COUNT query runs for each visit row, and it opens and closes the qms
                    // connection each time. A list of 20 visits therefore makes 20 extra round
                    // trips. The match is on visit ID alone, with no location condition.
                    MySqlCommand mycmd1 = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where ENCOUNTERNO=@EncounterNo ", mycon_qms);
                    mycmd1.CommandType = CommandType.Text;
                    mycmd1.Parameters.AddWithValue("@EncounterNo", dt.Rows[i]["Visit ID"].ToString());
                    mycon_qms.Open();
                    object count = mycmd1.ExecuteScalar();

                    // COUNT(*) always returns one row, so the null check is only a guard. The
                    // value goes through its string form to reach an int.
                    if (count == null)
                        count = 0;
                    int CountNo = Convert.ToInt32(count.ToString());
                    // Status is "1" when one or more follow-up rows exist for the visit and "0"
                    // when none do. A visit with three saved follow-ups still shows "1". COUNT
                    // cannot be negative, so these two branches cover every result.
                    if (CountNo >= 1)
                        m.Status = "1";

                    if (CountNo == 0)
                        m.Status = "0";

                    mycon_qms.Close();

                    qms.Add(m);
                }
                mycon.Close();

            }
            catch (Exception Ex)
            {

            }
            return qms;
        }
        /// <summary>
        /// Same steps as the method above, but for a different fixed location code. BILL_DATE_Dummy
        /// is left unset here, so only the raw BILL_DATE text reaches the caller.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated_for_PELMELIX")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated_for_PELMELIX(QMSModel q)
        {
            List<QMSModel> qms = new List<QMSModel>();

            try
            {

                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));

                MySqlConnection mycon_qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

                // Only visits whose type is exactly 'Outpatient' match, as in the previous method.
                MySqlCommand mycmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE CAREPROVIDER=@DoctorName AND Department=@Department AND DATE(`Visit Date`)=@FromDate  AND Locationame = 'PELMELIX' AND `Patient Visit Type`='Outpatient'  order by `Visit Date` desc", mycon);
                mycmd.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                mycmd.Parameters.AddWithValue("@Department", q.Department.Trim());
                mycmd.Parameters.AddWithValue("@FromDate", q.FromDate);

                MySqlDataAdapter mda = new MySqlDataAdapter(mycmd);
                mycon.Open();
                mda = new MySqlDataAdapter(mycmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                mda.Fill(ds, "patientdetails_qms");

                dt = ds.Tables[0];
                mycon.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    m.SNo = i + 1;
                    m.UHID = dt.Rows[i]["UHID"].ToString();
                    m.PatientName = dt.Rows[i]["PATIENTNAME"].ToString();
                    m.DoctorName = dt.Rows[i]["CAREPROVIDER"].ToString();
                    m.Department = dt.Rows[i]["DEPARTMENT"].ToString();
                    m.EncounterNo = dt.Rows[i]["VISIT ID"].ToString();
                    m.BILL_DATE = dt.Rows[i]["Visit Date"].ToString();
                    m.MOBILE_NO = dt.Rows[i]["Mobile Number"].ToString();
                    m.Sex = dt.Rows[i]["Gender"].ToString();
                    m.Age = dt.Rows[i]["Age"].ToString();
                    m.REFERRED_BY_NAME = dt.Rows[i]["Referred By"].ToString();
                    m.REFERRED_TYPE = dt.Rows[i]["Referral Type"].ToString();
                    m.PAYOR_NAME = dt.Rows[i]["Payor"].ToString();
                    m.State = dt.Rows[i]["State"].ToString();
                    m.Country = dt.Rows[i]["Country"].ToString();


                    // Status comes from the same op_followup_data table as the other patient
                    // lookups and uses the same rule.
                    MySqlCommand mycmd1 = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where ENCOUNTERNO=@EncounterNo ", mycon_qms);
                    mycmd1.CommandType = CommandType.Text;
                    mycmd1.Parameters.AddWithValue("@EncounterNo", dt.Rows[i]["Visit ID"].ToString());
                    mycon_qms.Open();
                    object count = mycmd1.ExecuteScalar();

                    if (count == null)
                        count = 0;
                    int CountNo = Convert.ToInt32(count.ToString());
                    if (CountNo >= 1)
                        m.Status = "1";

                    if (CountNo == 0)
                        m.Status = "0";

                    mycon_qms.Close();

                    qms.Add(m);
                }
                mycon.Close();

            }
            catch (Exception Ex)
            {

            }
            return qms;
        }
        /// <summary>
        /// Visit list for the location used by the department list and the ...VALRALINQuametro
        /// doctor lookup. The visit type filter is != 'Inpatient', so every other type matches.
        /// Rows whose visit type is NULL are left out, because comparing NULL in SQL yields unknown
        /// rather than true.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated_for_VALRALINQuametro")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit_Updated_for_VALRALINQuametro(QMSModel q)
        {
            List<QMSModel> qms = new List<QMSModel>();

            try
            {

                MySqlConnection mycon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));

                MySqlConnection mycon_qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));

                MySqlCommand mycmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE CAREPROVIDER=@DoctorName AND Department=@Department AND DATE(`Visit Date`)=@FromDate  AND Locationame = 'MGMAD' AND (`Patient Visit Type`!='Inpatient')  order by `Visit Date` desc", mycon);
                mycmd.Parameters.AddWithValue("@DoctorName", q.DoctorName ?? "");
                mycmd.Parameters.AddWithValue("@Department", q.Department.Trim());
                mycmd.Parameters.AddWithValue("@FromDate", q.FromDate);

                MySqlDataAdapter mda = new MySqlDataAdapter(mycmd);
                mycon.Open();
                mda = new MySqlDataAdapter(mycmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                mda.Fill(ds, "patientdetails_qms");

                dt = ds.Tables[0];
                mycon.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel m = new QMSModel();
                    m.SNo = i + 1;
                    m.UHID = dt.Rows[i]["UHID"].ToString();
                    m.PatientName = dt.Rows[i]["PATIENTNAME"].ToString();
                    m.DoctorName = dt.Rows[i]["CAREPROVIDER"].ToString();
                    m.Department = dt.Rows[i]["DEPARTMENT"].ToString();
                    m.EncounterNo = dt.Rows[i]["VISIT ID"].ToString();
                    m.BILL_DATE = dt.Rows[i]["Visit Date"].ToString();
                    m.MOBILE_NO = dt.Rows[i]["Mobile Number"].ToString();
                    m.Sex = dt.Rows[i]["Gender"].ToString();
                    m.Age = dt.Rows[i]["Age"].ToString();
                    m.REFERRED_BY_NAME = dt.Rows[i]["Referred By"].ToString();
                    m.REFERRED_TYPE = dt.Rows[i]["Referral Type"].ToString();
                    m.PAYOR_NAME = dt.Rows[i]["Payor"].ToString();
                    m.State = dt.Rows[i]["State"].ToString();
                    m.Country = dt.Rows[i]["Country"].ToString();


                    // Same per-row count against op_followup_data as above: "1" for one or more
                    // rows, "0" for none.
                    MySqlCommand mycmd1 = new MySqlCommand("SELECT Count(*) FROM qms.op_followup_data where ENCOUNTERNO=@EncounterNo ", mycon_qms);
                    mycmd1.CommandType = CommandType.Text;
                    mycmd1.Parameters.AddWithValue("@EncounterNo", dt.Rows[i]["Visit ID"].ToString());
                    mycon_qms.Open();
                    object count = mycmd1.ExecuteScalar();

                    if (count == null)
                        count = 0;
                    int CountNo = Convert.ToInt32(count.ToString());
                    if (CountNo >= 1)
                        m.Status = "1";

                    if (CountNo == 0)
                        m.Status = "0";

                    mycon_qms.Close();

                    qms.Add(m);
                }
                mycon.Close();

            }
            catch (Exception Ex)
            {

            }
            return qms;
        }





        /// <summary>
        /// Fills defaults on the request, then calls SP_Save_OP_Followup_Details in qms with its
        /// fields. It returns the same object, including the defaults and the reformatted
        /// EncounterDate set here, whether or not the save succeeded.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Save_OP_Followup_Data")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public HallBookingModel Save_OP_Followup_Data(HallBookingModel q)
        {
            try
            {
                // Null file names and null cross-referral details become "-", so the procedure
                // receives a placeholder instead of a null value.
                if (q.FileName == null)
                    q.FileName = "-";

                if (q.FileName2 == null)
                    q.FileName2 = "-";

                if (q.Cross_Referral_Details_1 == null)
                    q.Cross_Referral_Details_1 = "-";

                if (q.Cross_Referral_Details_2 == null)
                    q.Cross_Referral_Details_2 = "-";

                // Only the exact, case-sensitive string "No" triggers this. It overwrites both the
                // admission remarks and the admission date with "-", whatever the client sent.
                // "no", "Yes" or null pass both fields through unchanged.
                if (q.Admission_Details == "No")
                {
                    q.Admission_Remarks = "-";
                    q.Admission_Date = "-";
                }

                // The same "No" rule applies to radiology remarks here and lab remarks below.
                // Procedure and Pharmacy get no such handling.
                if (q.Radiology_Details == "No")
                    q.Radiology_Remarks = "-";

                if (q.Lab == "No")
                    q.Lab_Remarks = "-";

                MySqlConnection mycon_qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                MySqlCommand mycmd1 = new MySqlCommand("SP_Save_OP_Followup_Details", mycon_qms);
                mycmd1.CommandType = CommandType.StoredProcedure;

                mycmd1.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                mycmd1.Parameters.Add(new MySqlParameter("PatientName", q.PatientName));
                mycmd1.Parameters.Add(new MySqlParameter("ENCOUNTERNO", q.EncounterNo));


                // Parsed with the server culture and rewritten as day-month-year with a 24-hour
                // clock, so a visit at 14:05 on the 9th of the 3rd month becomes "09-03-<year>
                // 14:05". A null or unparseable EncounterDate throws before anything is executed.
                // The caller then gets the object with the defaults above applied but
                // EncounterDate unchanged.
                DateTime StartDate = DateTime.Parse(q.EncounterDate);

                q.EncounterDate = StartDate.ToString("dd-MM-yyyy HH:mm");
                mycmd1.Parameters.Add(new MySqlParameter("VISIT_DATE", q.EncounterDate));
                mycmd1.Parameters.Add(new MySqlParameter("Doctor_Name", q.Doctor_Name));
                mycmd1.Parameters.Add(new MySqlParameter("Department", q.Department));
                mycmd1.Parameters.Add(new MySqlParameter("Cross_Referral_Details_1", q.Cross_Referral_Details_1));
                mycmd1.Parameters.Add(new MySqlParameter("Cross_Referral_Details_2", q.Cross_Referral_Details_2));
                mycmd1.Parameters.Add(new MySqlParameter("Admission_Details", q.Admission_Details));
                mycmd1.Parameters.Add(new MySqlParameter("Admission_Date", q.Admission_Date));

                mycmd1.Parameters.Add(new MySqlParameter("Admission_Remarks", q.Admission_Remarks));
                mycmd1.Parameters.Add(new MySqlParameter("Radiology_Details", q.Radiology_Details));
                mycmd1.Parameters.Add(new MySqlParameter("Lab", q.Lab));
                // The procedure parameter Procedure_Details is fed from the model property
                // Procedure. The two names differ, unlike the other parameters.
                mycmd1.Parameters.Add(new MySqlParameter("Procedure_Details", q.Procedure));
                mycmd1.Parameters.Add(new MySqlParameter("Pharmacy", q.Pharmacy));
                mycmd1.Parameters.Add(new MySqlParameter("FileName", q.FileName));
                mycmd1.Parameters.Add(new MySqlParameter("FileName2", q.FileName2));
                mycmd1.Parameters.Add(new MySqlParameter("Uploaded_By", q.Uploaded_By));
                mycmd1.Parameters.Add(new MySqlParameter("Radiology_Remarks", q.Radiology_Remarks));
                mycmd1.Parameters.Add(new MySqlParameter("Lab_Remarks", q.Lab_Remarks));
                mycmd1.Parameters.Add(new MySqlParameter("Pay_Type", q.Pay_Type));
                mycmd1.Parameters.Add(new MySqlParameter("Referred_By_Name", q.Referred_By_Name));
                mycmd1.Parameters.Add(new MySqlParameter("Referred_Type", q.Referred_Type));

                mycmd1.Parameters.Add(new MySqlParameter("Age", q.Age));
                mycmd1.Parameters.Add(new MySqlParameter("Sex", q.Sex));
                mycmd1.Parameters.Add(new MySqlParameter("State", q.State));
                mycmd1.Parameters.Add(new MySqlParameter("Country", q.Country));
                mycmd1.Parameters.Add(new MySqlParameter("Location", q.Location));

                if (q.CR1_Consultation_Date == null)
                {
                    q.CR1_Consultation_Date = "";
                }
                // The connection opens only just before execution, because adding parameters needs
                // no open connection. The whole save is the single ExecuteNonQuery call.
                mycon_qms.Open();
                int a = mycmd1.ExecuteNonQuery();
                mycon_qms.Close();

            }
            catch (Exception Ex)
            {

            }

            return q;
        }

        /// <summary>
        /// Same steps as Save_OP_Followup_Data, with the same defaults and date rewrite, but it
        /// calls SP_Save_OP_Followup_Details_PELMELIX. It also binds three extra fields:
        /// Mammogram_Advised, Chemotheraphy_Advised and Surgery_Advised.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Save_OP_Followup_Data_for_PELMELIX")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public HallBookingModel Save_OP_Followup_Data_for_PELMELIX(HallBookingModel q)
        {
            try
            {
                if (q.FileName == null)
                    q.FileName = "-";

                if (q.FileName2 == null)
                    q.FileName2 = "-";

                if (q.Cross_Referral_Details_1 == null)
                    q.Cross_Referral_Details_1 = "-";

                if (q.Cross_Referral_Details_2 == null)
                    q.Cross_Referral_Details_2 = "-";

                if (q.Admission_Details == "No")
                {
                    q.Admission_Remarks = "-";
                    q.Admission_Date = "-";
                }

                if (q.Radiology_Details == "No")
                    q.Radiology_Remarks = "-";

                if (q.Lab == "No")
                    q.Lab_Remarks = "-";

                MySqlConnection mycon_qms = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                MySqlCommand mycmd1 = new MySqlCommand("SP_Save_OP_Followup_Details_PELMELIX", mycon_qms);
                mycmd1.CommandType = CommandType.StoredProcedure;

                mycmd1.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                mycmd1.Parameters.Add(new MySqlParameter("PatientName", q.PatientName));
                mycmd1.Parameters.Add(new MySqlParameter("ENCOUNTERNO", q.EncounterNo));


                // Same parse and 24-hour rewrite as in Save_OP_Followup_Data. A bad or missing
                // date skips the save, and the object is returned as the defaults left it.
                DateTime StartDate = DateTime.Parse(q.EncounterDate);

                q.EncounterDate = StartDate.ToString("dd-MM-yyyy HH:mm");
                mycmd1.Parameters.Add(new MySqlParameter("VISIT_DATE", q.EncounterDate));
                mycmd1.Parameters.Add(new MySqlParameter("Doctor_Name", q.Doctor_Name));
                mycmd1.Parameters.Add(new MySqlParameter("Department", q.Department));
                mycmd1.Parameters.Add(new MySqlParameter("Cross_Referral_Details_1", q.Cross_Referral_Details_1));
                mycmd1.Parameters.Add(new MySqlParameter("Cross_Referral_Details_2", q.Cross_Referral_Details_2));
                mycmd1.Parameters.Add(new MySqlParameter("Admission_Details", q.Admission_Details));
                mycmd1.Parameters.Add(new MySqlParameter("Admission_Date", q.Admission_Date));

                mycmd1.Parameters.Add(new MySqlParameter("Admission_Remarks", q.Admission_Remarks));
                mycmd1.Parameters.Add(new MySqlParameter("Radiology_Details", q.Radiology_Details));
                mycmd1.Parameters.Add(new MySqlParameter("Lab", q.Lab));
                mycmd1.Parameters.Add(new MySqlParameter("Procedure_Details", q.Procedure));
                mycmd1.Parameters.Add(new MySqlParameter("Pharmacy", q.Pharmacy));
                mycmd1.Parameters.Add(new MySqlParameter("FileName", q.FileName));
                mycmd1.Parameters.Add(new MySqlParameter("FileName2", q.FileName2));
                mycmd1.Parameters.Add(new MySqlParameter("Uploaded_By", q.Uploaded_By));
                mycmd1.Parameters.Add(new MySqlParameter("Radiology_Remarks", q.Radiology_Remarks));
                mycmd1.Parameters.Add(new MySqlParameter("Lab_Remarks", q.Lab_Remarks));
                mycmd1.Parameters.Add(new MySqlParameter("Pay_Type", q.Pay_Type));
                mycmd1.Parameters.Add(new MySqlParameter("Referred_By_Name", q.Referred_By_Name));
                mycmd1.Parameters.Add(new MySqlParameter("Referred_Type", q.Referred_Type));

                mycmd1.Parameters.Add(new MySqlParameter("Age", q.Age));
                mycmd1.Parameters.Add(new MySqlParameter("Sex", q.Sex));
                mycmd1.Parameters.Add(new MySqlParameter("State", q.State));
                mycmd1.Parameters.Add(new MySqlParameter("Country", q.Country));
                mycmd1.Parameters.Add(new MySqlParameter("Location", q.Location));
                // The three extra fields get no defaulting, so whatever the client sent, null
                // included, is handed to MySqlParameter as it is.
                mycmd1.Parameters.Add(new MySqlParameter("Mammogram_Advised", q.Mammogram_Advised));
                mycmd1.Parameters.Add(new MySqlParameter("Chemotheraphy_Advised", q.Chemotheraphy_Advised));
                mycmd1.Parameters.Add(new MySqlParameter("Surgery_Advised", q.Surgery_Advised));

                if (q.CR1_Consultation_Date == null)
                {
                    q.CR1_Consultation_Date = "";
                }
                mycon_qms.Open();
                int a = mycmd1.ExecuteNonQuery();
                mycon_qms.Close();

            }
            catch (Exception Ex)
            {

            }

            return q;
        }

    }
}
