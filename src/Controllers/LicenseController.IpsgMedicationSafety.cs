/*
 * Serves HTTP POST endpoints that read hospital patient and audit records from MySQL, and two that
 * write checklist rows. Each reader opens a connection and fills a DataSet through a parameterized
 * date-range query. It then closes the connection and copies each row's columns, as strings, into
 * a new model object numbered from 1. Get_Patient_Details_for_IPSG works differently: it reads
 * inpatient visits over a second connection, then counts the matching ipsg_details rows for each
 * visit on the local database. The two Add methods insert one row stamped with the database
 * server's current time, and their Get counterparts filter on that stamp by day. Every method
 * catches any exception and still returns its result object, so a failure shows up as an empty or
 * shorter list, or as the echoed request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Http;
using OnlineModel;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController : ApiController
    {
        #region "Get Patient List"

        /// <summary>
        /// Returns the flow-data rows uploaded within From_Date to To_Date whose PatientType is
        /// anything except SELFPAY. In SQL, a NULL PatientType fails both != and =, so such rows
        /// appear neither here nor in Get_Non_Corporate_Patient_List.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Corporate_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Corporate_Patient_List(HallBookingModel q)
        {
            // The list is created before the try, so a failed open or query still returns it,
            // empty.
            List<HallBookingModel> st_room = new List<HallBookingModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                cn.Open();
                DataTable dt_Patient = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();
               

                // Date() strips the time of day and BETWEEN includes both ends. For example, if
                // From_Date and To_Date are the same day, every row uploaded at any time on that
                // day matches.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and PatientType!='SELFPAY' ", cn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                // The DataSet is new, so the table Fill creates here is the only one, and
                // Tables[0] picks it up.
                da.Fill(ds, "mhc_process_flow_data");
                dt_Patient = ds.Tables[0];
                // The connection is closed before mapping. The rows already sit in memory, so the
                // loop below needs no open connection.
                cn.Close();

                for (int r = 0; r < dt_Patient.Rows.Count; r++)
                {
                    HallBookingModel st = new HallBookingModel();
                    // SNo is the 1-based position in this result, not the stored id: the first row
                    // gets 1 and the fifth gets 5. With no ORDER BY, the numbering follows
                    // whatever order the server returns.
                    st.SNo = r + 1;
                    // A NULL column comes back as DBNull, whose ToString gives an empty string. A
                    // column name missing from the table throws, and the catch then returns only
                    // the rows mapped before it.
                    st.id = dt_Patient.Rows[r]["id"].ToString();
                    st.UHID = dt_Patient.Rows[r]["UHID"].ToString();
                    st.EncounterNo = dt_Patient.Rows[r]["EncounterNo"].ToString();
                    st.PatientName = dt_Patient.Rows[r]["PatientName"].ToString();
                    st.DoctorName = dt_Patient.Rows[r]["DoctorName"].ToString();
                    st.Department = dt_Patient.Rows[r]["Department"].ToString();
                    st.BillDate = dt_Patient.Rows[r]["BillDate"].ToString();
                    st.ServiceCode = dt_Patient.Rows[r]["ServiceCode"].ToString();
                    st.CountryType = dt_Patient.Rows[r]["CountryType"].ToString();
                    st.PatientType = dt_Patient.Rows[r]["PatientType"].ToString();
                    st.PackageName = dt_Patient.Rows[r]["PackageName"].ToString();
                    st.Registration_Bill = dt_Patient.Rows[r]["Registration_Bill"].ToString();
                    st_room.Add(st);
                }
            }

            catch (Exception ex)
            {

            }
            return st_room;
        }

        /// <summary>
        /// Same query and mapping as Get_Corporate_Patient_List, but keeps only rows whose
        /// PatientType equals SELFPAY. Together the two lists cover every non-NULL PatientType in
        /// the date range.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Non_Corporate_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Non_Corporate_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> st_room = new List<HallBookingModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                cn.Open();
                DataTable dt_Patient = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();

                // This is an exact match on SELFPAY, the inverse of the != filter in the corporate
                // query.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and PatientType='SELFPAY' ", cn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(ds, "mhc_process_flow_data");
                dt_Patient = ds.Tables[0];
                cn.Close();

                for (int r = 0; r < dt_Patient.Rows.Count; r++)
                {
                    HallBookingModel st = new HallBookingModel();
                    st.SNo = r + 1;
                    st.id = dt_Patient.Rows[r]["id"].ToString();
                    st.UHID = dt_Patient.Rows[r]["UHID"].ToString();
                    st.EncounterNo = dt_Patient.Rows[r]["EncounterNo"].ToString();
                    st.PatientName = dt_Patient.Rows[r]["PatientName"].ToString();
                    st.DoctorName = dt_Patient.Rows[r]["DoctorName"].ToString();
                    st.Department = dt_Patient.Rows[r]["Department"].ToString();
                    st.BillDate = dt_Patient.Rows[r]["BillDate"].ToString();
                    st.ServiceCode = dt_Patient.Rows[r]["ServiceCode"].ToString();
                    st.CountryType = dt_Patient.Rows[r]["CountryType"].ToString();
                    st.PatientType = dt_Patient.Rows[r]["PatientType"].ToString();
                    st.PackageName = dt_Patient.Rows[r]["PackageName"].ToString();
                    st.Registration_Bill = dt_Patient.Rows[r]["Registration_Bill"].ToString();
                    st_room.Add(st);
                }
            }

            catch (Exception ex)
            {

            }
            return st_room;
        }

        /// <summary>
        /// Selects rows in the date range whose PFT column is Available, whatever the patient type.
        /// A row can therefore also appear in one of the two lists above.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_PFT_Consultation_Patient_List")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_PFT_Consultation_Patient_List(HallBookingModel q)
        {
            List<HallBookingModel> st_room = new List<HallBookingModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                cn.Open();
                DataTable dt_Patient = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();

                // Only the PFT filter differs from the other two queries. Uploaded_Time and the
                // inclusive BETWEEN behave the same way.
                cmd = new MySqlCommand("SELECT * FROM his_db.mhc_process_flow_data where Date(Uploaded_Time) between @From_Date and @To_Date and PFT='Available' ", cn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(ds, "mhc_process_flow_data");
                dt_Patient = ds.Tables[0];
                cn.Close();

                for (int r = 0; r < dt_Patient.Rows.Count; r++)
                {
                    HallBookingModel st = new HallBookingModel();
                    st.SNo = r + 1;
                    st.id = dt_Patient.Rows[r]["id"].ToString();
                    st.UHID = dt_Patient.Rows[r]["UHID"].ToString();
                    st.EncounterNo = dt_Patient.Rows[r]["EncounterNo"].ToString();
                    st.PatientName = dt_Patient.Rows[r]["PatientName"].ToString();
                    st.DoctorName = dt_Patient.Rows[r]["DoctorName"].ToString();
                    st.Department = dt_Patient.Rows[r]["Department"].ToString();
                    st.BillDate = dt_Patient.Rows[r]["BillDate"].ToString();
                    st.ServiceCode = dt_Patient.Rows[r]["ServiceCode"].ToString();
                    st.CountryType = dt_Patient.Rows[r]["CountryType"].ToString();
                    st.PatientType = dt_Patient.Rows[r]["PatientType"].ToString();
                    st.PackageName = dt_Patient.Rows[r]["PackageName"].ToString();
                    st.Registration_Bill = dt_Patient.Rows[r]["Registration_Bill"].ToString();
                    st_room.Add(st);
                }
            }

            catch (Exception ex)
            {

            }
            return st_room;
        }



        #endregion

        #region "IPSG"

        /// <summary>
        /// Lists every inpatient-expense visit at location VALRALIN, with no date filter. Each
        /// visit carries the number of ipsg_details rows already stored under its visit number.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Details_for_IPSG")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Patient_Details_for_IPSG(QMSModel q)
        {
            List<QMSModel> st_QMWDischarge = new List<QMSModel>();
            // Two connections are used: mspathcon reads the visit view, and cn runs the per-visit
            // count against his_db.
            MySqlConnection mspathcon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=views_reader;database=HIS;Password=YOUR_PASSWORD;"));
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                DataTable dt_vw_dis = new DataTable();
                mspathcon.Open();
                // The table name contains a space, so MySQL needs the backtick quoting. Only the
                // location filter narrows the rows.
                MySqlCommand sqlviewcmd = new MySqlCommand("SELECT UHID,`VisitID`,PatientName,Age,`doa`,doctor,deptname,locname FROM `inpatient expenses` WHERE locname='VALRALIN'", mspathcon);
                MySqlDataAdapter adview = new MySqlDataAdapter(sqlviewcmd);
                DataSet dsview = new DataSet();
                adview.Fill(dsview, "patient visit");
                dt_vw_dis = dsview.Tables[0];
                // mspathcon is released before the loop. cn, by contrast, is opened and closed
                // once per visit, so N visits mean N separate open-query-close cycles.
                mspathcon.Close();
                for (int r = 0; r < dt_vw_dis.Rows.Count; r++)
                {
                    QMSModel qm_dis = new QMSModel();
                    qm_dis.SNo = r + 1;
                    qm_dis.UHID = dt_vw_dis.Rows[r]["UHID"].ToString();
                    qm_dis.EncounterNo = dt_vw_dis.Rows[r]["VisitID"].ToString();
                    qm_dis.PatientName = dt_vw_dis.Rows[r]["PatientName"].ToString();
                    qm_dis.Age = dt_vw_dis.Rows[r]["Age"].ToString();
                    // DateTime.Parse reads doa with the current culture. An unreadable value
                    // throws, and the catch returns the visits gathered so far. Readable values
                    // are rewritten as day/month/four-digit year.
                    DateTime date_va = DateTime.Parse(dt_vw_dis.Rows[r]["doa"].ToString());
                    qm_dis.Visit_Date = date_va.ToString("dd/MM/yyyy");
                    qm_dis.DoctorName = dt_vw_dis.Rows[r]["doctor"].ToString();
                    // Every row is labelled Inpatient because the source view is queried only for
                    // inpatient expenses.
                    qm_dis.Patient_Type = "Inpatient";
                    qm_dis.Department = dt_vw_dis.Rows[r]["deptname"].ToString();
                    qm_dis.Location = dt_vw_dis.Rows[r]["locname"].ToString();
                    // The command variable is reused for a different query on the other
                    // connection. The view's VisitID is matched against EncounterNo in
                    // ipsg_details.
                    sqlviewcmd = new MySqlCommand("SELECT Count(*) FROM his_db.ipsg_details where `EncounterNo`=@EncounterNo ", cn);
                    sqlviewcmd.Parameters.AddWithValue("@EncounterNo", dt_vw_dis.Rows[r]["VisitID"].ToString());
                    sqlviewcmd.CommandType = CommandType.Text;
                    cn.Open();
                    Object view_data = sqlviewcmd.ExecuteScalar();
                    // ExecuteScalar yields null when there is no result row, and this maps that
                    // case to 0 before conversion.
                    if (view_data == null) view_data = 0;
                    cn.Close();
                    // RecordCount is the number of ipsg_details rows sharing this encounter
                    // number, for example 0 when none exist and 2 when two rows were saved.
                    qm_dis.RecordCount = Convert.ToInt32(view_data.ToString());
                    st_QMWDischarge.Add(qm_dis);
                }
            }
            catch (Exception ex)
            {
               
            }
            return st_QMWDischarge;
        }

        /// <summary>
        /// Returns every ipsg_details row whose Uploaded_Time falls on a day within From_Date to
        /// To_Date inclusive, with all of its checklist columns copied across.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Report_IPSG_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Report_IPSG_Details(HallBookingModel q)
        {
            List<HallBookingModel> st_quarter = new List<HallBookingModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                cn.Open();
                DataTable dt_Patient = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();

                cmd = new MySqlCommand("SELECT * FROM his_db.ipsg_details where Date(Uploaded_Time) between @From_Date and @To_Date  ", cn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                // The DataSet table label is only a name. The rows come from ipsg_details, not
                // from the flow-data table.
                da.Fill(ds, "mhc_process_flow_data");
                dt_Patient = ds.Tables[0];
                cn.Close();

                for (int r = 0; r < dt_Patient.Rows.Count; r++)
                {
                    HallBookingModel st = new HallBookingModel();
                    st.SNo = r + 1;
                    st.id = dt_Patient.Rows[r]["id"].ToString();
                    st.UHID = dt_Patient.Rows[r]["UHID"].ToString();
                    st.EncounterNo = dt_Patient.Rows[r]["EncounterNo"].ToString();
                    st.PatientName = dt_Patient.Rows[r]["PatientName"].ToString();
                    // The database column is Patient_Type, but the model property is PatientType.
                    // Doctor and Doctors are separate columns mapped to separate properties.
                    st.PatientType = dt_Patient.Rows[r]["Patient_Type"].ToString();
                    st.Age = dt_Patient.Rows[r]["Age"].ToString();
                    st.Location = dt_Patient.Rows[r]["Location"].ToString();
                    st.Doctor = dt_Patient.Rows[r]["Doctor"].ToString();
                    st.Diagnosis = dt_Patient.Rows[r]["Diagnosis"].ToString();
                    st.SurgeryDetails = dt_Patient.Rows[r]["SurgeryDetails"].ToString();
                    st.Patient_ID_Band = dt_Patient.Rows[r]["Patient_ID_Band"].ToString();
                    st.Procedure = dt_Patient.Rows[r]["Procedure"].ToString();
                    st.Blood_Sampling = dt_Patient.Rows[r]["Blood_Sampling"].ToString();
                    st.Diet_Service = dt_Patient.Rows[r]["Diet_Service"].ToString();
                    st.Drug_Administration = dt_Patient.Rows[r]["Drug_Administration"].ToString();
                    st.Patient_Name_Label_Missing_in_Document = dt_Patient.Rows[r]["Patient_Name_Label_Missing_in_Document"].ToString();
                    // From here on, most checklist items are followed by a matching _Path column,
                    // and both are copied as plain strings.
                    st.Others = dt_Patient.Rows[r]["Others"].ToString();
                    st.Others_Path = dt_Patient.Rows[r]["Others_Path"].ToString();
                    st.Doctors = dt_Patient.Rows[r]["Doctors"].ToString();
                    st.Doctors_Path = dt_Patient.Rows[r]["Doctors_Path"].ToString();
                    st.Nurses = dt_Patient.Rows[r]["Nurses"].ToString();
                    st.Nurses_Path = dt_Patient.Rows[r]["Nurses_Path"].ToString();
                    st.Concluded_Document_Date = dt_Patient.Rows[r]["Concluded_Document_Date"].ToString();
                    st.Concluded_Document_Date_Path = dt_Patient.Rows[r]["Concluded_Document_Date_Path"].ToString();
                    st.Concluded_Document_Signature = dt_Patient.Rows[r]["Concluded_Document_Signature"].ToString();
                    st.Concluded_Document_Signature_Path = dt_Patient.Rows[r]["Concluded_Document_Signature_Path"].ToString();
                    st.Concluded_Document_Reassesment = dt_Patient.Rows[r]["Concluded_Document_Reassesment"].ToString();
                    st.Concluded_Document_Reassesment_Path = dt_Patient.Rows[r]["Concluded_Document_Reassesment_Path"].ToString();
                    st.Concluded_Document_Pain_Score = dt_Patient.Rows[r]["Concluded_Document_Pain_Score"].ToString();
                    st.Concluded_Document_Pain_Score_Path = dt_Patient.Rows[r]["Concluded_Document_Pain_Score_Path"].ToString();
                    st.Reg_No_Emp_No = dt_Patient.Rows[r]["Reg_No_Emp_No"].ToString();
                    st.Reg_No_Emp_No_Path = dt_Patient.Rows[r]["Reg_No_Emp_No_Path"].ToString();
                    st.Read_Back_Policy = dt_Patient.Rows[r]["Read_Back_Policy"].ToString();
                    st.Read_Back_Policy_Path = dt_Patient.Rows[r]["Read_Back_Policy_Path"].ToString();
                    st.Critical_Alert_Seal = dt_Patient.Rows[r]["Critical_Alert_Seal"].ToString();
                    st.Critical_Alert_Seal_Path = dt_Patient.Rows[r]["Critical_Alert_Seal_Path"].ToString();
                    st.Escalation_Document_for_Critical_Alert_Doctors = dt_Patient.Rows[r]["Escalation_Document_for_Critical_Alert_Doctors"].ToString();
                    st.Escalation_Document_for_Critical_Alert_Doctors_Path = dt_Patient.Rows[r]["Escalation_Document_for_Critical_Alert_Doctors_Path"].ToString();
                    st.Escalation_Document_for_Critical_Alert_Nurses = dt_Patient.Rows[r]["Escalation_Document_for_Critical_Alert_Nurses"].ToString();
                    st.Escalation_Document_for_Critical_Alert_Nurses_Path = dt_Patient.Rows[r]["Escalation_Document_for_Critical_Alert_Nurses_Path"].ToString();
                    st.Intervention_Taken = dt_Patient.Rows[r]["Intervention_Taken"].ToString();
                    st.Intervention_Taken_Path = dt_Patient.Rows[r]["Intervention_Taken_Path"].ToString();
                    st.IPSG2_Others = dt_Patient.Rows[r]["IPSG2_Others"].ToString();
                    st.IPSG2_Others_Path = dt_Patient.Rows[r]["IPSG2_Others_Path"].ToString();
                    // These columns start the medication-storage and labelling items. Like the
                    // rest, each is copied as text, with NULL turning into an empty string.
                    st.Storage_of_HA_Medication = dt_Patient.Rows[r]["Storage_of_HA_Medication"].ToString();
                    st.Storage_of_HA_Medication_Path = dt_Patient.Rows[r]["Storage_of_HA_Medication_Path"].ToString();
                    st.Are_HAM_Labelled_in_Red_Color = dt_Patient.Rows[r]["Are_HAM_Labelled_in_Red_Color"].ToString();
                    st.Are_HAM_Labelled_in_Red_Color_Path = dt_Patient.Rows[r]["Are_HAM_Labelled_in_Red_Color_Path"].ToString();
                    st.Are_LASA_Drug_in_TALL_MAN_Label = dt_Patient.Rows[r]["Are_LASA_Drug_in_TALL_MAN_Label"].ToString();
                    st.Are_LASA_Drug_in_TALL_MAN_Label_Path = dt_Patient.Rows[r]["Are_LASA_Drug_in_TALL_MAN_Label_Path"].ToString();
                    st.Double_Check_Witness = dt_Patient.Rows[r]["Double_Check_Witness"].ToString();
                    st.Double_Check_Witness_Path = dt_Patient.Rows[r]["Double_Check_Witness_Path"].ToString();
                    st.Con_Electrolytes_Storage = dt_Patient.Rows[r]["Con_Electrolytes_Storage"].ToString();
                    st.Con_Electrolytes_Storage_Path = dt_Patient.Rows[r]["Con_Electrolytes_Storage_Path"].ToString();
                    st.Con_Electrolytes_Labelling = dt_Patient.Rows[r]["Con_Electrolytes_Labelling"].ToString();
                    st.Con_Electrolytes_Labelling_Path = dt_Patient.Rows[r]["Con_Electrolytes_Labelling_Path"].ToString();
                    st.Con_Electrolytes_Dilution_Protocol_Displayed = dt_Patient.Rows[r]["Con_Electrolytes_Dilution_Protocol_Displayed"].ToString();
                    st.Con_Electrolytes_Dilution_Protocol_Displayed_Path = dt_Patient.Rows[r]["Con_Electrolytes_Dilution_Protocol_Displayed_Path"].ToString();
                    st.List_of_Conc_Electrolyte_Displayed = dt_Patient.Rows[r]["List_of_Conc_Electrolyte_Displayed"].ToString();
                    st.List_of_Conc_Electrolyte_Displayed_Path = dt_Patient.Rows[r]["List_of_Conc_Electrolyte_Displayed_Path"].ToString();
                    // The IPSG4_ prefix keeps these surgery and procedure items apart from the
                    // Procedure and SurgeryDetails columns read earlier.
                    st.IPSG4_Surgery = dt_Patient.Rows[r]["IPSG4_Surgery"].ToString();
                    st.IPSG4_Surgery_Path = dt_Patient.Rows[r]["IPSG4_Surgery_Path"].ToString();
                    st.Anaesthesia = dt_Patient.Rows[r]["Anaesthesia"].ToString();
                    st.Anaesthesia_Path = dt_Patient.Rows[r]["Anaesthesia_Path"].ToString();
                    st.IPSG4_Procedure = dt_Patient.Rows[r]["IPSG4_Procedure"].ToString();
                    st.IPSG4_Procedure_Path = dt_Patient.Rows[r]["IPSG4_Procedure_Path"].ToString();
                    st.Site_Marking = dt_Patient.Rows[r]["Site_Marking"].ToString();
                    st.Site_Marking_Path = dt_Patient.Rows[r]["Site_Marking_Path"].ToString();
                    st.Time_Out_OT = dt_Patient.Rows[r]["Time_Out_OT"].ToString();
                    st.Time_Out_OT_Path = dt_Patient.Rows[r]["Time_Out_OT_Path"].ToString();
                    st.Cath_Lab = dt_Patient.Rows[r]["Cath_Lab"].ToString();
                    st.Cath_Lab_Path = dt_Patient.Rows[r]["Cath_Lab_Path"].ToString();
                    st.Endoscopy = dt_Patient.Rows[r]["Endoscopy"].ToString();
                    st.Endoscopy_Path = dt_Patient.Rows[r]["Endoscopy_Path"].ToString();
                    st.Surgery_Check_List_Equipment = dt_Patient.Rows[r]["Surgery_Check_List_Equipment"].ToString();
                    st.Surgery_Check_List_Equipment_Path = dt_Patient.Rows[r]["Surgery_Check_List_Equipment_Path"].ToString();
                    st.Implants = dt_Patient.Rows[r]["Implants"].ToString();
                    st.Implants_Path = dt_Patient.Rows[r]["Implants_Path"].ToString();
                    // The fall-related items close the row. Their _Path companions follow the same
                    // pairing as every item above.
                    st.Fall_Prevention_Measures = dt_Patient.Rows[r]["Fall_Prevention_Measures"].ToString();
                    st.Fall_Prevention_Measures_Path = dt_Patient.Rows[r]["Fall_Prevention_Measures_Path"].ToString();
                    st.Fall_Risk_Assessment_Morse_Humpty_Dumpty = dt_Patient.Rows[r]["Fall_Risk_Assessment_Morse_Humpty_Dumpty"].ToString();
                    st.Fall_Risk_Assessment_Morse_Humpty_Dumpty_Path = dt_Patient.Rows[r]["Fall_Risk_Assessment_Morse_Humpty_Dumpty_Path"].ToString();
                    st.Reassessment_Followed_by_fall = dt_Patient.Rows[r]["Reassessment_Followed_by_fall"].ToString();
                    st.Reassessment_Followed_by_fall_Path = dt_Patient.Rows[r]["Reassessment_Followed_by_fall_Path"].ToString();
                    // Rows are appended in query order, so SNo matches the list position plus one.
                    st_quarter.Add(st);
                }
            }

            catch (Exception ex)
            {

            }
            return st_quarter;
        }


        #endregion

        #region "IPSG-2 Safety of high-alert medications checklist"

        /// <summary>
        /// Inserts one high-alert medication checklist row built from the posted model and returns
        /// that model unchanged. Created_Time is set by the database server, and the matching Get
        /// method filters on it.
        /// </summary>
        [HttpPost]
        [Route("api/License/Add_Safety_of_high_alert_medications")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Add_Safety_of_high_alert_medications(HallBookingModel q)
        {
            try
            {
                // The connection is created inside the try, so a bad connection string is caught
                // like any other failure.
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The column list and the placeholder list are positional. Adding a field needs a
                // column, a matching @ placeholder and an AddWithValue call, all at the same
                // position.
                MySqlCommand cmd = new MySqlCommand(" insert into safety_of_high_alert_medications_checklist " +
                    "(`Audited_By`,Unit,`Field1`,Field2,`Field3`,`Field4`,`Field5`,`Field6`,`Field7`,`Field8`,`Field9`,`Field10`,`Field11`,`Created_By`,`Created_Time`) values (" +
                    "@Audited_By,@Unit,@Field1,@Field2,@Field3,@Field4,@Field5,@Field6,@Field7,@Field8,@Field9,@Field10,@Field11,@Created_By," +
                  "  (Select current_timestamp())    ) ", cn);
                cmd.Parameters.AddWithValue("@Audited_By", q.Audited_By);
                // The Unit column is filled from Unit_Name, and Created_By from Uploaded_By, so
                // model names and table names differ here.
                cmd.Parameters.AddWithValue("@Unit", q.Unit_Name);
                cmd.Parameters.AddWithValue("@Field1", q.Field1);
                cmd.Parameters.AddWithValue("@Field2", q.Field2);
                cmd.Parameters.AddWithValue("@Field3", q.Field3);
                cmd.Parameters.AddWithValue("@Field4", q.Field4);
                cmd.Parameters.AddWithValue("@Field5", q.Field5);
                cmd.Parameters.AddWithValue("@Field6", q.Field6);
                cmd.Parameters.AddWithValue("@Field7", q.Field7);
                cmd.Parameters.AddWithValue("@Field8", q.Field8);
                cmd.Parameters.AddWithValue("@Field9", q.Field9);
                cmd.Parameters.AddWithValue("@Field10", q.Field10);
                cmd.Parameters.AddWithValue("@Field11", q.Field11);
                cmd.Parameters.AddWithValue("@Created_By", q.Uploaded_By);
                cmd.CommandType = CommandType.Text;
                // The connection opens only once the command is fully built, and it closes right
                // after the single insert.
                cn.Open();
                int i = cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception exc)
            {

            }
            // The response is the posted object itself. It carries no new id and no Created_Time
            // from the insert.
            return q;
        }

        /// <summary>
        /// Returns the high-alert checklist rows whose Created_Time falls on a day within From_Date
        /// to To_Date inclusive. These are the rows written by
        /// Add_Safety_of_high_alert_medications.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Safety_of_high_alert_medications_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Safety_of_high_alert_medications_Details(HallBookingModel q)
        {
            List<HallBookingModel> st_room = new List<HallBookingModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                cn.Open();
                DataTable dt_Patient = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();


                // Created_Time comes from the server's current_timestamp on insert, so the day
                // boundaries follow the database server's clock.
                cmd = new MySqlCommand("SELECT * FROM his_db.safety_of_high_alert_medications_checklist where Date(Created_Time) between @From_Date and @To_Date  ", cn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                // The table label reuses the flow-data name. The rows come from
                // safety_of_high_alert_medications_checklist.
                da.Fill(ds, "mhc_process_flow_data");
                dt_Patient = ds.Tables[0];
                cn.Close();

                for (int r = 0; r < dt_Patient.Rows.Count; r++)
                {
                    HallBookingModel st = new HallBookingModel();
                    st.SNo = r + 1;
                    st.id = dt_Patient.Rows[r]["id"].ToString();
                    st.Audited_By = dt_Patient.Rows[r]["Audited_By"].ToString();
                    // The stored Unit column goes back into Unit_Name, mirroring the insert
                    // mapping.
                    st.Unit_Name = dt_Patient.Rows[r]["Unit"].ToString();
                    st.Field1= dt_Patient.Rows[r]["Field1"].ToString();
                    st.Field2 = dt_Patient.Rows[r]["Field2"].ToString();
                    st.Field3 = dt_Patient.Rows[r]["Field3"].ToString();
                    st.Field4 = dt_Patient.Rows[r]["Field4"].ToString();
                    st.Field5 = dt_Patient.Rows[r]["Field5"].ToString();
                    st.Field6 = dt_Patient.Rows[r]["Field6"].ToString();
                    st.Field7 = dt_Patient.Rows[r]["Field7"].ToString();
                    st.Field8 = dt_Patient.Rows[r]["Field8"].ToString();
                    st.Field9 = dt_Patient.Rows[r]["Field9"].ToString();
                    st.Field10 = dt_Patient.Rows[r]["Field10"].ToString();
                    st.Field11 = dt_Patient.Rows[r]["Field11"].ToString();
                    st.Field12 = dt_Patient.Rows[r]["Field12"].ToString();
                    st.Field13 = dt_Patient.Rows[r]["Field13"].ToString();
                    st.Field14 = dt_Patient.Rows[r]["Field14"].ToString();
                    st.Field15 = dt_Patient.Rows[r]["Field15"].ToString();
                    st.Field16 = dt_Patient.Rows[r]["Field16"].ToString();
                    st.Field17 = dt_Patient.Rows[r]["Field17"].ToString();
                    st.Field18 = dt_Patient.Rows[r]["Field18"].ToString();
                    st.Field19 = dt_Patient.Rows[r]["Field19"].ToString();
                    st.Field20 = dt_Patient.Rows[r]["Field20"].ToString();
                    st.Field21 = dt_Patient.Rows[r]["Field21"].ToString();
                    st_room.Add(st);
                }
            }

            catch (Exception ex)
            {

            }
            return st_room;
        }

        #endregion

        #region "IPSG-4  Safe Use of Concentrated Electrolytes Checklist"

        /// <summary>
        /// Inserts one concentrated-electrolytes checklist row for a patient and returns the posted
        /// model unchanged. Unlike the high-alert checklist, it stores UHID instead of a unit and
        /// takes ten fields.
        /// </summary>
        [HttpPost]
        [Route("api/License/Add_Safe_Use_of_Concentrated_Electrolytes")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Add_Safe_Use_of_Concentrated_Electrolytes(HallBookingModel q)
        {
            try
            {
                // The connection is built inside the try, so an open or insert failure lands in
                // the catch and the model is still returned.
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The fourteen columns and fourteen values line up by position. The last value is
                // the server timestamp, not a parameter.
                MySqlCommand cmd = new MySqlCommand(" insert into safe_use_of_concentrated_electrolytes " +
                    "(`Audited_By`,UHID,`Field1`,Field2,`Field3`,`Field4`,`Field5`,`Field6`,`Field7`,`Field8`,`Field9`,`Field10`,`Created_By`,`Created_Time`) values (" +
                    "@Audited_By,@UHID,@Field1,@Field2,@Field3,@Field4,@Field5,@Field6,@Field7,@Field8,@Field9,@Field10,@Created_By," +
                  "  (Select current_timestamp())    ) ", cn);
                cmd.Parameters.AddWithValue("@Audited_By", q.Audited_By);
                // UHID takes the place the Unit column holds in the high-alert insert.
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.Parameters.AddWithValue("@Field1", q.Field1);
                cmd.Parameters.AddWithValue("@Field2", q.Field2);
                cmd.Parameters.AddWithValue("@Field3", q.Field3);
                cmd.Parameters.AddWithValue("@Field4", q.Field4);
                cmd.Parameters.AddWithValue("@Field5", q.Field5);
                cmd.Parameters.AddWithValue("@Field6", q.Field6);
                cmd.Parameters.AddWithValue("@Field7", q.Field7);
                cmd.Parameters.AddWithValue("@Field8", q.Field8);
                cmd.Parameters.AddWithValue("@Field9", q.Field9);
                cmd.Parameters.AddWithValue("@Field10", q.Field10);
                // Created_By takes Uploaded_By from the model, the same mapping the high-alert
                // insert uses.
                cmd.Parameters.AddWithValue("@Created_By", q.Uploaded_By);
                cmd.CommandType = CommandType.Text;
                cn.Open();
                int i = cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception exc)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns the concentrated-electrolytes rows whose Created_Time falls on a day within
        /// From_Date to To_Date inclusive. These are the rows written by
        /// Add_Safe_Use_of_Concentrated_Electrolytes.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Safe_Use_of_Concentrated_Electrolytes_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Safe_Use_of_Concentrated_Electrolytes_Details(HallBookingModel q)
        {
            List<HallBookingModel> st_room = new List<HallBookingModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                cn.Open();
                DataTable dt_Patient = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;

                DataSet ds = new DataSet();


                // Only the table name differs from the high-alert query. The date filter on the
                // server-set Created_Time is the same.
                cmd = new MySqlCommand("SELECT * FROM his_db.safe_use_of_concentrated_electrolytes where Date(Created_Time) between @From_Date and @To_Date  ", cn);
                cmd.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd.Parameters.AddWithValue("@To_Date", q.To_Date);
                da = new MySqlDataAdapter(cmd);
                da.Fill(ds, "mhc_process_flow_data");
                dt_Patient = ds.Tables[0];
                cn.Close();

                for (int r = 0; r < dt_Patient.Rows.Count; r++)
                {
                    HallBookingModel st = new HallBookingModel();
                    st.SNo = r + 1;
                    st.id = dt_Patient.Rows[r]["id"].ToString();
                    st.Audited_By = dt_Patient.Rows[r]["Audited_By"].ToString();
                    // UHID is read back into the same property the insert took it from, and Field1
                    // to Field10 match the inserted columns one to one.
                    st.UHID = dt_Patient.Rows[r]["UHID"].ToString();
                    st.Field1 = dt_Patient.Rows[r]["Field1"].ToString();
                    st.Field2 = dt_Patient.Rows[r]["Field2"].ToString();
                    st.Field3 = dt_Patient.Rows[r]["Field3"].ToString();
                    st.Field4 = dt_Patient.Rows[r]["Field4"].ToString();
                    st.Field5 = dt_Patient.Rows[r]["Field5"].ToString();
                    st.Field6 = dt_Patient.Rows[r]["Field6"].ToString();
                    st.Field7 = dt_Patient.Rows[r]["Field7"].ToString();
                    st.Field8 = dt_Patient.Rows[r]["Field8"].ToString();
                    st.Field9 = dt_Patient.Rows[r]["Field9"].ToString();
                    st.Field10 = dt_Patient.Rows[r]["Field10"].ToString();
                    st_room.Add(st);
                }
            }

            catch (Exception ex)
            {

            }
            // An empty list means either no rows in the range or a failure caught above; the two
            // cases look the same to the caller.
            return st_room;
        }
        #endregion
    }
}
