/*
 * Serves HTTP POST endpoints for a hospital reception and outpatient follow-up workflow. Each
 * endpoint builds its own MySQL connection, runs one query or stored procedure, and maps the
 * result rows into QMSModel or IncidentModel objects. The reception part lists today's admissions,
 * optionally narrowed to one encounter number, and records when a patient arrived. The follow-up
 * part lets a client drill down from a department list to the doctors seen on a date, then to that
 * doctor's visits still flagged 0 in PHC_Folowup, save follow-up details, and list records flagged
 * 1 by upload date. Methods share no state: the client carries department, doctor and date from
 * one call to the next, and every method catches any exception and returns what it had built so
 * far.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Net;
using System.Net.Mail;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
    #region Reception Admission
        /// <summary>
        /// Returns every admission_list row in his_db whose DATE text falls on the database
        /// server's current date, one QMSModel per row.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Admission_Details")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Admission_Details(QMSModel job)
        {     
            List<QMSModel> Getdetailsforlisting = new List<QMSModel>();
            MySqlConnection con12 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con12.Open();
                DataTable dsViewall = new DataTable();
                // DATE is stored as text in day-monthname-year form. STR_TO_DATE with %d-%M-%Y
                // turns it into a date, and DATE_FORMAT renders it as yyyy-mm-dd for comparison
                // with CURDATE() minus zero days, which is today on the server. A row whose text
                // does not fit that format yields NULL and drops out, since NULL never compares
                // equal.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.admission_list where DATE_FORMAT(STR_TO_DATE(`DATE`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", con12);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "admission_list");
                dsViewall = ds.Tables[0];
                // SNo numbers rows from 1 in the order the query returned them; with no ORDER BY,
                // that order is whatever the server produces.
                for (int p = 0; p < dsViewall.Rows.Count; p++)
                {
                    QMSModel json = new QMSModel();
                    json.SNo = p + 1;
                    // Admission_Date joins the Date and Time columns with a single space between
                    // them; the time alone also goes into Admission_Time.
                    json.Admission_Date = dsViewall.Rows[p]["Date"].ToString() + " " + dsViewall.Rows[p]["Time"].ToString();
                    json.Patient_Arraival_Time = dsViewall.Rows[p]["Patient_Arraival_Time"].ToString();
                    json.Admission_Time = dsViewall.Rows[p]["Time"].ToString();
                    json.UHID = dsViewall.Rows[p]["UHID"].ToString();
                    json.PatientName = dsViewall.Rows[p]["PATIENTNAME"].ToString();
                    // Column names containing spaces and slashes, such as "ENCOUNTER NO" and "WARD
                    // / ROOM / BED", must match admission_list exactly. DataRow indexing throws on
                    // an unknown name, which ends the loop through the catch below.
                    json.EncounterNo = dsViewall.Rows[p]["ENCOUNTER NO"].ToString();
                    json.Age = dsViewall.Rows[p]["Age"].ToString();
                    json.Sex = dsViewall.Rows[p]["Sex"].ToString();
                    json.DoctorName = dsViewall.Rows[p]["CONSULTANT NAME"].ToString();
                    json.Department = dsViewall.Rows[p]["DEPARTMENT"].ToString();
                    json.Ward = dsViewall.Rows[p]["WARD / ROOM / BED"].ToString();
                    Getdetailsforlisting.Add(json);
                }

                con12.Close();
            }
            catch (Exception ex)
            {
            }
            // On any exception, including a failed Open, the catch leaves the list as it stood, so
            // the caller gets an empty or partly filled list rather than an error.
            return Getdetailsforlisting;

        }

        /// <summary>
        /// Uses the same query and row mapping as Get_Admission_Details, narrowed to today's rows
        /// with one encounter number. The list is normally empty or holds one entry, but holds more
        /// if several of today's rows share that number.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Admission_Details_Particular")]
        [ActionName("CurrentMonth")]

        public List<QMSModel> Get_Admission_Details_Particular(QMSModel q)
        {
            List<QMSModel> Getdetailsforlisting = new List<QMSModel>();
            MySqlConnection con12 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                con12.Open();
                DataTable dsViewall = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.admission_list where DATE_FORMAT(STR_TO_DATE(`DATE`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY)) and `ENCOUNTER NO`=@EncounterNo", con12);
                // A null EncounterNo is sent as an empty string, which matches only rows whose
                // encounter number is itself empty.
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "admission_list");
                dsViewall = ds.Tables[0];
                for (int p = 0; p < dsViewall.Rows.Count; p++)
                {
                    QMSModel json = new QMSModel();
                    json.SNo = p + 1;
                    json.Admission_Date = dsViewall.Rows[p]["Date"].ToString() + " " + dsViewall.Rows[p]["Time"].ToString();
                    json.Patient_Arraival_Time = dsViewall.Rows[p]["Patient_Arraival_Time"].ToString();
                    json.Admission_Time = dsViewall.Rows[p]["Time"].ToString();
                    json.UHID = dsViewall.Rows[p]["UHID"].ToString();
                    json.PatientName = dsViewall.Rows[p]["PATIENTNAME"].ToString();
                    json.EncounterNo = dsViewall.Rows[p]["ENCOUNTER NO"].ToString();
                    json.Age = dsViewall.Rows[p]["Age"].ToString();
                    json.Sex = dsViewall.Rows[p]["Sex"].ToString();
                    json.DoctorName = dsViewall.Rows[p]["CONSULTANT NAME"].ToString();
                    json.Department = dsViewall.Rows[p]["DEPARTMENT"].ToString();
                    json.Ward = dsViewall.Rows[p]["WARD / ROOM / BED"].ToString();
                    Getdetailsforlisting.Add(json);
                }

                con12.Close();
            }
            catch (Exception ex)
            {
            }
            return Getdetailsforlisting;

        }

        /// <summary>
        /// Writes the arrival time, the entering user and the server's current timestamp onto every
        /// admission_list row with the given encounter number, whatever that row's date, and
        /// returns the same model it received.
        /// </summary>
        [HttpPost]
        [Route("api/License/Update_Patient_Arrival_Time")]
        [ActionName("CurrentMonth")]

        public QMSModel Update_Patient_Arrival_Time(QMSModel q)
        {
            try
            {
                MySqlConnection con1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                MySqlCommand cmd1 = new MySqlCommand("Update his_db.admission_list Set Patient_Arraival_Time=@Patient_Arraival_Time,Entered_By=@Entered_By,Entered_Time=(SELECT CURRENT_TIMESTAMP) where `ENCOUNTER NO`=@EncounterNo", con1);
                cmd1.Parameters.AddWithValue("@Patient_Arraival_Time", q.Patient_Arraival_Time ?? "");
                cmd1.Parameters.AddWithValue("@Entered_By", q.Entered_By ?? "");
                cmd1.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
                cmd1.CommandType = CommandType.Text;
                con1.Open();
                int dsData1 = cmd1.ExecuteNonQuery();
                // ReturnStatus becomes 1 once ExecuteNonQuery returns, even when no row had that
                // encounter number and the updated count is zero. If the open or the update
                // throws, ReturnStatus keeps whatever value the caller sent.
                q.ReturnStatus = 1;
                con1.Close();
            }
            catch (Exception ex)
            {
            }
            return q;
        }
    #endregion

    #region OP Followup Approval
        /// <summary>
        /// Runs the Get_Dash_Board_Data_PHC stored procedure in the qms database for a date range
        /// and returns one IncidentModel per result row, numbered from 1.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Data_for_Dashboard_PHC")]
        [ActionName("CurrentMonth")]

        public List<IncidentModel> Get_Data_for_Dashboard_PHC(IncidentModel q)
        {
            List<IncidentModel> VerificationDetailsList = new List<IncidentModel>();
            MySqlConnection con11 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                con11.Open();
                DataTable dsViewall = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Get_Dash_Board_Data_PHC", con11);
                cmd.CommandType = CommandType.StoredProcedure;
                // FromDate and ToDate are passed as they arrive on the model; the procedure
                // decides how the range is applied and whether its ends are included.
                cmd.Parameters.Add(new MySqlParameter("FromDate", q.FromDate));
                cmd.Parameters.Add(new MySqlParameter("ToDate", q.ToDate));
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds, "Department");
                dsViewall = ds.Tables[0];

                // Each row carries a doctor and department with paired totals and done counts for
                // admissions, radiology, lab, procedures and pharmacy. Every count is copied as
                // text through ToString, so a NULL count becomes an empty string.
                for (int p = 0; p < dsViewall.Rows.Count; p++)
                {
                    IncidentModel video_Join_Link = new IncidentModel();
                    video_Join_Link.Sno = p + 1;
                    video_Join_Link.DoctorName = dsViewall.Rows[p]["Doctor"].ToString();
                    video_Join_Link.Total_Patients = dsViewall.Rows[p]["Total_Patient_Count"].ToString();
                    video_Join_Link.Entry_Count = dsViewall.Rows[p]["Entry_count"].ToString();
                    video_Join_Link.Department = dsViewall.Rows[p]["Department"].ToString();
                    video_Join_Link.Admission_Count = dsViewall.Rows[p]["Admission_Count"].ToString();
                    video_Join_Link.Admission_Done = dsViewall.Rows[p]["Admission_Done_Count"].ToString();
                    video_Join_Link.Radiology_Count = dsViewall.Rows[p]["Radiology_Count"].ToString();
                    video_Join_Link.Radiology_Done = dsViewall.Rows[p]["Radiology_Done_Count"].ToString();
                    video_Join_Link.Lab_Count = dsViewall.Rows[p]["Lab_Count"].ToString();
                    video_Join_Link.Lab_Done = dsViewall.Rows[p]["Lab_Done_Count"].ToString();
                    video_Join_Link.Procedures_Count = dsViewall.Rows[p]["Procedure_Count"].ToString();
                    video_Join_Link.Procedures_Done = dsViewall.Rows[p]["Procedure_Done_Count"].ToString();
                    video_Join_Link.Pharmacy_Count = dsViewall.Rows[p]["Pharmacy_Count"].ToString();
                    video_Join_Link.Pharmacy_Done = dsViewall.Rows[p]["Pharmacy_Done_Count"].ToString();

                    VerificationDetailsList.Add(video_Join_Link);
                }

                con11.Close();
            }
            catch (Exception ex)
            {
            }
            return VerificationDetailsList;
        }


        /// <summary>
        /// Returns the distinct follow-up departments in alphabetical order, leaving out the names
        /// in the NOT IN list and empty names.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Department_Info_for_OP_Followup_New")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Department_Info_for_OP_Followup_New(QMSModel q)
        {
            List<QMSModel> DepartmentList = new List<QMSModel>();

            MySqlConnection con1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                con1.Open();

                DataTable dsViewall;
                MySqlCommand cmd;
                MySqlDataAdapter adp;
                DataSet ds = new DataSet();
                // GROUP BY gives one row per department. Rows with a NULL Department are also left
                // out, because NULL NOT IN (...) evaluates to NULL rather than true. Editing the
                // NOT IN list changes which departments the client can pick.
                cmd = new MySqlCommand("SELECT Department " +
                    " FROM qms.phc_patient_visit_for_opd_followup where Department not in ('550','Emergency Medicine','Paediatrics Emergency','Rehabilitation Medicine','Anaesthesiology and Surgical ICU','Anesthesiology','Blood Bank','Cardiac Anaesthesia','Cardiac Anaesthesia and CT ICU','Home Care','Laboratory Services and Transfusion Medicine','Multidisciplinary ICU','Neuro Anaesthesia','Neuro Rehabilitation','Paediatric Rehabilitation','Paediatrics Home Care','Physiotherapy','') group by Department order by Department", con1);
                adp = new MySqlDataAdapter(cmd);
                adp.Fill(ds, "doctormapping_to_user");
                dsViewall = ds.Tables[0];
                // The connection closes right after the fill, because the DataTable already holds
                // every row and the mapping loop needs no database access.
                con1.Close();

                for (int p = 0; p < dsViewall.Rows.Count; p++)
                {
                    QMSModel get_data = new QMSModel();
                    // Trimmed so the client receives names without surrounding spaces;
                    // Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit also trims the
                    // department it is sent before querying.
                    get_data.Department = dsViewall.Rows[p]["Department"].ToString().Trim();
                    DepartmentList.Add(get_data);
                }
            }
            catch (Exception ex)
            {
            }
            return DepartmentList;
        }

        /// <summary>
        /// Lists the doctors with visits in the given department on the given day, one entry per
        /// distinct department and doctor pair.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Particular_Doctor_Info_New")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Particular_Doctor_Info_New(QMSModel q)
        {
            List<QMSModel> ParticularDoctorList = new List<QMSModel>();

            MySqlConnection con1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                con1.Open();

                DataTable dsViewall;
                MySqlCommand cmd;
                MySqlDataAdapter adp;
                DataSet ds = new DataSet();

                cmd = new MySqlCommand("SELECT DISTINCT DEPARTMENT,DOCTOR " +
                   " FROM qms.phc_patient_visit_for_opd_followup where DEPARTMENT=@Department and Doctor!='' and DATE_FORMAT(STR_TO_DATE(`DATE - TIME`,'%d-%M-%Y'),'%Y-%m-%d')=@FromDate", con1);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                // FromDate is compared with the yyyy-mm-dd string built from the `DATE - TIME`
                // column, so the client must send exactly that form; any other layout matches
                // nothing and yields an empty list. Doctor!='' drops empty doctors, and it also
                // drops NULL ones, since a comparison with NULL is never true.
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                adp = new MySqlDataAdapter(cmd);
                adp.Fill(ds, "doctormapping_to_user");
                dsViewall = ds.Tables[0];
                con1.Close();

                for (int p = 0; p < dsViewall.Rows.Count; p++)
                {
                    QMSModel get_data = new QMSModel();
                    get_data.Department = dsViewall.Rows[p]["DEPARTMENT"].ToString();
                    get_data.DoctorName = dsViewall.Rows[p]["DOCTOR"].ToString();
                    ParticularDoctorList.Add(get_data);
                }
            }
            catch (Exception ex)
            {
            }
            return ParticularDoctorList;
        }

        /// <summary>
        /// Returns one doctor's visits in one department on one day that still have PHC_Folowup =
        /// '0', each numbered from 1.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_OP_Followup_New_Basen_on_OP_Visit(QMSModel q)
        {
            List<QMSModel> PatientDetailsList = new List<QMSModel>();
            try
            {
                MySqlConnection con2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                // The ORDER BY sorts the raw `DATE - TIME` text, not a parsed date, so entries
                // follow the string order of that column.
                MySqlCommand cmd1 = new MySqlCommand("SELECT * " +
                    " from phc_patient_visit_for_opd_followup where DOCTOR=@DoctorName " +
                    "and Department=@Department and PHC_Folowup='0' and DATE_FORMAT(STR_TO_DATE(`DATE - TIME`,'%d-%M-%Y'),'%Y-%m-%d')=@FromDate   order by `DATE - TIME`", con2);
                cmd1.Parameters.AddWithValue("@DoctorName", q.DoctorName);
                // Department is trimmed before binding, so a client value with stray spaces still
                // matches. A null Department throws here, and the catch returns the empty list.
                cmd1.Parameters.AddWithValue("@Department", q.Department.Trim());
                cmd1.Parameters.AddWithValue("@FromDate", q.FromDate);
                
                con2.Open();
                MySqlDataAdapter adp1 = new MySqlDataAdapter(cmd1);
                DataTable dsViewall1;
                DataSet ds1;
                adp1 = new MySqlDataAdapter(cmd1);
                dsViewall1 = new DataTable();
                ds1 = new DataSet();
                adp1.Fill(ds1, "patientdetails_qms");
                dsViewall1 = ds1.Tables[0];
                con2.Close();

                for (int p = 0; p < dsViewall1.Rows.Count; p++)
                {
                    QMSModel get_data = new QMSModel();
                    get_data.SNo = p + 1;
                    get_data.UHID = dsViewall1.Rows[p]["UHID"].ToString();
                    get_data.PatientName = dsViewall1.Rows[p]["PATIENT NAME"].ToString();
                    get_data.DoctorName = dsViewall1.Rows[p]["DOCTOR"].ToString();
                    get_data.Department = dsViewall1.Rows[p]["DEPARTMENT"].ToString();
                    get_data.EncounterNo = dsViewall1.Rows[p]["ENCOUNTER NO"].ToString();
                    // BILL_DATE carries the `DATE - TIME` text unchanged.
                    get_data.BILL_DATE = dsViewall1.Rows[p]["DATE - TIME"].ToString();
                    PatientDetailsList.Add(get_data);
                }
                con2.Close();
            }
            catch (Exception ex)
            {
            }
            return PatientDetailsList;
        }
    #endregion

    #region NEW OP FOllowup
        /// <summary>
        /// Saves one follow-up record through the SP_Save_File_Path_for_Uploads_OPD_New_Changes
        /// stored procedure, then sends an HTML notice mail when admission was advised, and returns
        /// the model it was given.
        /// </summary>
        [HttpPost]
        [Route("api/License/Save_File_Path_for_Uploads_OPD_New_Changes")]
        [ActionName("CurrentMonth")]
        public QMSModel Save_File_Path_for_Uploads_OPD_New_Changes(QMSModel q)
        {
            try
            {
                MySqlConnection con11 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                MySqlCommand cmd = new MySqlCommand("SP_Save_File_Path_for_Uploads_OPD_New_Changes", con11);
                cmd.CommandType = CommandType.StoredProcedure;
                // Parameter names must match the procedure's declared parameters. The model's
                // Procedure value travels under the name Procedure_Details, while the other values
                // keep their own names.
                cmd.Parameters.Add(new MySqlParameter("Cross_Referral_Details_1", q.Cross_Referral_Details_1));
                cmd.Parameters.Add(new MySqlParameter("Cross_Referral_Details_2", q.Cross_Referral_Details_2));
                cmd.Parameters.Add(new MySqlParameter("Admission_Details", q.Admission_Details));
                cmd.Parameters.Add(new MySqlParameter("Admission_Date", q.Admission_Date));
                cmd.Parameters.Add(new MySqlParameter("Admission_Remarks", q.Admission_Remarks));
                cmd.Parameters.Add(new MySqlParameter("Radiology_Details", q.Radiology_Details));
                cmd.Parameters.Add(new MySqlParameter("Lab", q.Lab));
                cmd.Parameters.Add(new MySqlParameter("Procedure_Details", q.Procedure));
                cmd.Parameters.Add(new MySqlParameter("Pharmacy", q.Pharmacy));
                cmd.Parameters.Add(new MySqlParameter("FileName", q.FileName));
                cmd.Parameters.Add(new MySqlParameter("FileName2", q.FileName2));
                cmd.Parameters.Add(new MySqlParameter("Uploaded_By", q.Uploaded_By));
                cmd.Parameters.Add(new MySqlParameter("Radiology_Remarks", q.Radiology_Remarks));
                cmd.Parameters.Add(new MySqlParameter("Lab_Remarks", q.Lab_Remarks));
                cmd.Parameters.Add(new MySqlParameter("EncounterNo", q.EncounterNo));

                // On the returned model, a null CR1_Consultation_Date comes back as an empty
                // string.
                if(q.CR1_Consultation_Date == null)
                {
                    q.CR1_Consultation_Date = "";
                }

                con11.Open();
                // The procedure runs and the connection closes before any mail is attempted. A
                // failed mail send therefore leaves the saved record in place, and the catch below
                // still returns the model.
                int n = cmd.ExecuteNonQuery();

                #region Mail
                con11.Close();

                // This is an exact, case-sensitive string comparison, so values such as "yes" or
                // "Yes " send no mail.
                if (q.Admission_Details == "Yes")
                {
                    string fromMail = "admission.desk@clinic.example";
                    string ToMail = "noreply@clinic.example";
                    // MailMessage takes the sender first and the recipient second, so the value
                    // held in ToMail is the sender and fromMail is the recipient.
                    MailMessage mail = new MailMessage(ToMail, fromMail);
                    // The HTML body is built by concatenating the patient name, UHID, doctor name
                    // and admission date from the request, each wrapped in single quotes.
                    string mailBody = "Dear Team, <br/><br/>Patient '" + q.PatientName + "', UHID '" + q.UHID + "', has been advised for admission by '" + q.DoctorName + "' to undergo surgery name/ medical management on '" + q.Admission_Date + "'.<br/><br/>Regards,<br/><br/>OPD Team.<br/><br/>";
                    mail.Subject = "Admission Trigger - Intimation";
                    mail.Body = mailBody;
                    mail.IsBodyHtml = true;

                    // The client comes from CommonClass.getsmtpclient with a host and port. The
                    // lines below turn on TLS and replace the default credentials with the sending
                    // account's credentials before Send, which blocks until the server accepts or
                    // rejects the message.
                    SmtpClient smtp = CommonClass.getsmtpclient("smtp.office365.com", 587);

                    NetworkCredential nc = new NetworkCredential("noreply@clinic.example", "SMTP_PASSWORD");

                    smtp.EnableSsl = true;
                    smtp.UseDefaultCredentials = false;
                    smtp.Credentials = nc;

                    smtp.Send(mail);
                }
                #endregion

            }
            catch (Exception ex)
            {
            }

            return q;
        }

        /// <summary>
        /// Lists saved follow-up records with PHC_Folowup = 1 whose upload date falls between
        /// FromDate and ToDate, and reformats their dates for display.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Uploaded_Reports_Details_OPD_New_Changes")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Uploaded_Reports_Details_OPD_New_Changes(QMSModel q)
        {
            List<QMSModel> ActivityDetailsList = new List<QMSModel>();
            MySqlConnection con11 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            try
            {
                con11.Open();
                    DataTable dsViewall;
                    // Date() drops the time part of Uploaded_Time, so BETWEEN covers whole days
                    // with both ends included; sending the same value as FromDate and ToDate
                    // returns that single day's uploads.
                    MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.phc_patient_visit_for_opd_followup where Date(Uploaded_Time) between  @FromDate and @ToDate and PHC_Folowup=1", con11);
                    cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                    cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                    MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    adp.Fill(ds, "doctors_op_followup_files_uploaded_details");
                    dsViewall = ds.Tables[0];
                    con11.Close();

                    for (int p = 0; p < dsViewall.Rows.Count; p++)
                    {
                        QMSModel video_Join_Link = new QMSModel();
                        video_Join_Link.SNo = p + 1;
                        video_Join_Link.UHID = dsViewall.Rows[p]["UHID"].ToString();
                        video_Join_Link.PatientName = dsViewall.Rows[p]["PATIENT NAME"].ToString();
                        video_Join_Link.DoctorName = dsViewall.Rows[p]["DOCTOR"].ToString();
                        video_Join_Link.Department = dsViewall.Rows[p]["DEPARTMENT"].ToString();
                        video_Join_Link.EncounterNo = dsViewall.Rows[p]["ENCOUNTER NO"].ToString();
                        video_Join_Link.Admission = dsViewall.Rows[p]["Admission_Details"].ToString();
                        video_Join_Link.BillDate = dsViewall.Rows[p]["DATE - TIME"].ToString();
                        video_Join_Link.Country = dsViewall.Rows[p]["Country"].ToString();
                        video_Join_Link.Procedure = dsViewall.Rows[p]["Procedure_Details"].ToString();
                        video_Join_Link.Admission_Remarks = dsViewall.Rows[p]["Admission_Remarks"].ToString();

                        // Only "Yes" gets a parsed admission date and "No" gets "-"; any other
                        // value leaves Admission_Date at the model's default.
                        if (video_Join_Link.Admission == "Yes")
                        {
                            // DateTime.Parse reads the stored text using the server's current
                            // culture, and the result is rewritten as dd-MM-yyyy. Text it cannot
                            // read throws, which ends the loop, so the caller gets only the rows
                            // mapped before that one.
                            DateTime dt1 = DateTime.Parse(dsViewall.Rows[p]["Admission_Date"].ToString());
                            video_Join_Link.Admission_Date = dt1.ToString("dd-MM-yyyy");
                        }
                        else if (video_Join_Link.Admission == "No")
                        {
                            video_Join_Link.Admission_Date = "-";
                        }
                        video_Join_Link.Radiology = dsViewall.Rows[p]["Radiology_Details"].ToString();
                        video_Join_Link.Lab = dsViewall.Rows[p]["Lab_Details"].ToString();
                        video_Join_Link.Pharmacy = dsViewall.Rows[p]["Pharmacy_Details"].ToString();
                        video_Join_Link.Procedure = dsViewall.Rows[p]["Procedure_Details"].ToString();
                        video_Join_Link.Uploaded_By = dsViewall.Rows[p]["Uploaded_By"].ToString();
                        video_Join_Link.Cross_Referral = dsViewall.Rows[p]["Cross_Referral_Details_1"].ToString();
                        // Rows with a NULL Uploaded_Time never reach this line, because the WHERE
                        // clause drops them. The value is shown with a 24-hour clock, so an upload
                        // at half past two in the afternoon reads 14:30.
                        DateTime dt = DateTime.Parse(dsViewall.Rows[p]["Uploaded_Time"].ToString());
                        video_Join_Link.Uploaded_Date = dt.ToString("dd-MM-yyyy HH:mm");

                        // The two stored paths come back in FileName and FileName2, the same model
                        // properties that Save_File_Path_for_Uploads_OPD_New_Changes binds as its
                        // FileName and FileName2 parameters.
                        video_Join_Link.FileName = dsViewall.Rows[p]["Upload_File_Path1"].ToString(); ;
                        video_Join_Link.FileName2 = dsViewall.Rows[p]["Upload_File_Path2"].ToString(); ;

                        con11.Close();
                        ActivityDetailsList.Add(video_Join_Link);
                    }

                    con11.Close();
            }
            catch (Exception ex)
            {
            }
            return ActivityDetailsList;
        }
    #endregion
    }
}
