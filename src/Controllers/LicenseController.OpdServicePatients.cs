/*
 * Marks outpatient follow-up flags as completed by checking whether matching activity has been
 * recorded in a second reporting database. Each GET endpoint reads rows from a QMS table where one
 * detail column is 'Yes'. For each row it counts matching records in the other source, by UHID or
 * encounter number and usually within a recent date window. When at least one is found, it sets
 * that column to 'Completed'. The GET endpoints return one QMSModel per row read, numbered from 1
 * and carrying only the UHID, whether or not that row was updated. The POST endpoint instead
 * returns registration and address details for one UHID, and in every method an exception ends the
 * work and returns the list built so far.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Http;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {

		/// <summary>
		/// Marks pending radiology follow-ups as done when a radiology investigation billed in the
		/// last week exists for the same encounter number. The QMS side reads every 'Yes' row with
		/// no date filter, unlike the lab and pharmacy endpoints, which only take rows uploaded
		/// today.
		/// </summary>
		[HttpGet]
        [Route("api/License/Get_Radiology_Patients_Details_OPD_New_Changes")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Radiology_Patients_Details_OPD_New_Changes()
        {
            // The list starts empty and is returned as it stands, so a failure on the first query
            // gives the caller an empty list.
            List<QMSModel> li = new List<QMSModel>();
            // Two connections are needed because the flagged rows and the evidence sit in
            // different databases; the QMS connection serves both the initial read and the per-row
            // updates.
            MySqlConnection QMSConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            MySqlConnection ReportConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            
			try
            {
                QMSConn.Open();
                DataTable Dt = new DataTable();
                // All columns are selected, but only UHID and Encounter No are read below; if
                // either column is absent, the row indexer throws and the catch returns whatever
                // has been listed.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.phc_patient_visit_for_opd_followup where Radiology_Details='Yes'", QMSConn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The name passed to Fill only labels the DataTable; the code takes ds.Tables[0]
                // regardless.
                da.Fill(ds, "phc_patient_visit_for_opd_followup");
                Dt = ds.Tables[0];

                // Fill has already copied every row into memory, so the connection is closed here
                // and reopened for each update inside the loop.
                QMSConn.Close();


                // Each row costs one count query and at most one update, so n flagged rows mean up
                // to 2n round trips.
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    // SNo is the 1-based position among the rows read, so the third row gets 3
                    // whether or not it is updated.
                    subdttable.SNo = i + 1;
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();

                    // BILL DATE is text in day, full month name, year form. STR_TO_DATE parses it
                    // and DATE_FORMAT turns it back into yyyy-mm-dd text for comparison with the
                    // date bounds. BETWEEN is inclusive, so INTERVAL 7 spans today and the seven
                    // days before it, eight days in all. A value that does not fit the format
                    // parses to NULL and is not counted.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.radiology_investigations where `Encounter No`=@EncounterNo and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", ReportConn);

                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@EncounterNo", Dt.Rows[i]["Encounter No"].ToString());
                    ReportConn.Open();
                    // COUNT(*) yields one number; a null result is treated as 0 so the conversion
                    // below always has a value.
                    object value = cmd.ExecuteScalar();
                    if (value == null)
                        value = 0;
                    ReportConn.Close();
                    // Going through the string form lets Convert.ToInt32 accept whatever numeric
                    // type the driver returns; a count of 2 becomes "2" and then 2, which passes
                    // the check below.
                    int val1 = Convert.ToInt32(value.ToString());

                    if (val1 >= 1)
                    {
                        // Matching on encounter number plus the still-'Yes' status means completed
                        // rows are left alone, so rerunning the endpoint changes nothing for them.
                        // Every other 'Yes' row with the same encounter number is completed in the
                        // same statement.
                        cmd = new MySqlCommand("Update qms.phc_patient_visit_for_opd_followup Set Radiology_Details='Completed' where `Encounter No`=@EncounterNo and Radiology_Details='Yes'", QMSConn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@EncounterNo", Dt.Rows[i]["Encounter No"].ToString());

                        QMSConn.Open();
                        // The affected-row count is not used; the row is listed whether zero or
                        // more rows changed.
                        int update = cmd.ExecuteNonQuery();
                        QMSConn.Close();
                    }
                    li.Add(subdttable);
                }


            }

            catch (Exception ex)
            {

            }

            return li;
        }

		
		/// <summary>
		/// Same flow for lab follow-ups. Here only rows whose Uploaded_Time falls on today are
		/// read, and matching is by UHID instead of encounter number. DATE_SUB with INTERVAL 0 is
		/// simply today's date.
		/// </summary>
		[HttpGet]
        [Route("api/License/Get_Lab_Patients_Details_OPD_New_Changes")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Lab_Patients_Details_OPD_New_Changes()
        {
            List<QMSModel> li = new List<QMSModel>();
            MySqlConnection ReportConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            MySqlConnection QMSConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            
			try
            {
                QMSConn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.phc_patient_visit_for_opd_followup where Lab_Details='Yes' and Date(Uploaded_Time)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", QMSConn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "doctors_op_followup_files_uploaded_details");
                Dt = ds.Tables[0];

                QMSConn.Close();


                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    subdttable.SNo = i + 1;
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();

                    // Because matching is by UHID, any lab bill for the patient in the inclusive
                    // eight-day window counts, not only one tied to this visit.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.lab_investigations where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", ReportConn);

                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());
                    ReportConn.Open();
                    object value = cmd.ExecuteScalar();
                    if (value == null)
                        value = 0;
                    ReportConn.Close();
                    int val1 = Convert.ToInt32(value.ToString());

                    if (val1 >= 1)
                    {
                        // Completes every still-'Yes' lab row for this UHID at once. A later row
                        // in Dt with the same UHID is still counted and listed even though an
                        // earlier pass already completed it.
                        cmd = new MySqlCommand("Update qms.phc_patient_visit_for_opd_followup Set Lab_Details='Completed' where UHID=@UHID and Lab_Details='Yes'", QMSConn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());

                        QMSConn.Open();
                        int update = cmd.ExecuteNonQuery();
                        QMSConn.Close();
                    }
                    li.Add(subdttable);
                }


            }

            catch (Exception ex)
            {

            }

            return li;
        }

		
		/// <summary>
		/// Pharmacy version: today's uploaded rows with Pharmacy_Details='Yes' are checked against
		/// pharmacy sales whose PATIENT ID column holds the UHID.
		/// </summary>
		[HttpGet]
        [Route("api/License/Get_Pharmacy_Patients_Details_OPD_New_Changes")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Pharmacy_Patients_Details_OPD_New_Changes()
        {
            List<QMSModel> li = new List<QMSModel>();
            MySqlConnection ReportConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            MySqlConnection QMSConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            
			try
            {
                QMSConn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.phc_patient_visit_for_opd_followup where Pharmacy_Details='Yes' and Date(Uploaded_Time)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", QMSConn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "phc_patient_visit_for_opd_followup");
                Dt = ds.Tables[0];

                QMSConn.Close();


                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    subdttable.SNo = i + 1;
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();

                    // Uses the same inclusive eight-day BILL DATE window and text-date parsing as
                    // the radiology check.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.pharmacy_daily_sales_for_op_followup where `PATIENT ID`=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", ReportConn);

                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());
                    ReportConn.Open();
                    object value = cmd.ExecuteScalar();
                    if (value == null)
                        value = 0;
                    ReportConn.Close();
                    int val1 = Convert.ToInt32(value.ToString());

                    if (val1 >= 1)
                    {
                        // Only rows still marked 'Yes' for this UHID change, so repeated runs
                        // leave completed rows as they are.
                        cmd = new MySqlCommand("Update qms.phc_patient_visit_for_opd_followup Set Pharmacy_Details='Completed' where UHID=@UHID and Pharmacy_Details='Yes'", QMSConn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());

                        QMSConn.Open();
                        int update = cmd.ExecuteNonQuery();
                        QMSConn.Close();
                    }
                    li.Add(subdttable);
                }


            }

            catch (Exception ex)
            {

            }

            return li;
        }

		
		/// <summary>
		/// Reads today's rows flagged in Procedure_Details, the same column the procedure endpoint
		/// reads and updates, and checks them against dialysis records by encounter number.
		/// </summary>
		[HttpGet]
        [Route("api/License/Get_Dialysis_Details_OPD_New_Changes")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Dialysis_Details_OPD_New_Changes()
        {
            List<QMSModel> li = new List<QMSModel>();
            MySqlConnection ReportConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            MySqlConnection QMSConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            
			try
            {
                QMSConn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.phc_patient_visit_for_opd_followup where Procedure_Details='Yes' and Date(Uploaded_Time)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", QMSConn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "doctors_op_followup_files_uploaded_details");
                Dt = ds.Tables[0];

                QMSConn.Close();


                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    subdttable.SNo = i + 1;
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();

                    // There is no date window here: any dialysis record ever stored for the
                    // encounter number makes the count at least 1.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.dialysis_details where `ENCOUNTER NO.`=@EncounterNo", ReportConn);

                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@EncounterNo", Dt.Rows[i]["Encounter No"].ToString());
                    ReportConn.Open();
                    object value = cmd.ExecuteScalar();
                    if (value == null)
                        value = 0;
                    ReportConn.Close();
                    int val1 = Convert.ToInt32(value.ToString());

                    if (val1 >= 1)
                    {
                        // The lookup uses the encounter number but the update uses the UHID, so
                        // every still-'Yes' Procedure_Details row for that patient becomes
                        // 'Completed'.
                        cmd = new MySqlCommand("Update qms.phc_patient_visit_for_opd_followup Set Procedure_Details='Completed' where UHID=@UHID and Procedure_Details='Yes'", QMSConn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());

                        QMSConn.Open();
                        int update = cmd.ExecuteNonQuery();
                        QMSConn.Close();
                    }
                    li.Add(subdttable);
                }


            }

            catch (Exception ex)
            {

            }

            return li;
        }

		
		/// <summary>
		/// Reads the same today's Procedure_Details rows as the dialysis endpoint, but takes a lab
		/// investigation billed in the last eight days for the UHID as evidence. Whichever of the
		/// two endpoints completes a row first, the other no longer selects that row, because it
		/// only reads 'Yes' rows.
		/// </summary>
		[HttpGet]
        [Route("api/License/Get_Procedure_Patients_Details_New_Changes")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Procedure_Patients_Details_New_Changes()
        {
            List<QMSModel> li = new List<QMSModel>();
            MySqlConnection ReportConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            MySqlConnection QMSConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            
            try
            {
                QMSConn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.phc_patient_visit_for_opd_followup where Procedure_Details='Yes' and Date(Uploaded_Time)=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", QMSConn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "phc_patient_visit_for_opd_followup");
                Dt = ds.Tables[0];

                QMSConn.Close();


                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    subdttable.SNo = i + 1;
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();

                    // Same lab_investigations count by UHID and inclusive eight-day window as the
                    // OPD lab endpoint.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.lab_investigations where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", ReportConn);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());
                    ReportConn.Open();
                    object value = cmd.ExecuteScalar();
                    if (value == null)
                        value = 0;
                    ReportConn.Close();
                    int val1 = Convert.ToInt32(value.ToString());

                    if (val1 >= 1)
                    {
                        // Only the Procedure_Details column is set; Lab_Details on the same row
                        // keeps its value even though lab data was the evidence.
                        cmd = new MySqlCommand("Update qms.phc_patient_visit_for_opd_followup Set Procedure_Details='Completed' where UHID=@UHID and Procedure_Details='Yes'", QMSConn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());

                        QMSConn.Open();
                        int update = cmd.ExecuteNonQuery();
                        QMSConn.Close();
                    }
                    li.Add(subdttable);
                }


            }

            catch (Exception ex)
            {

            }

            return li;
        }

		
		/// <summary>
		/// The QMS side filters on Admission_Date within the inclusive eight-day window. The HIS
		/// check below counts only entries whose Admission Date is today, so a row completes only
		/// on a day when that admission appears there with today's date.
		/// </summary>
		[HttpGet]
        [Route("api/License/Get_Admission_Details_New_Changes")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Admission_Details_New_Changes()
        {
            List<QMSModel> li = new List<QMSModel>();
            MySqlConnection HISConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            MySqlConnection QMSConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            
            try
            {
                QMSConn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.phc_patient_visit_for_opd_followup where Admission_Details='Yes' and Date(Admission_Date) between (SELECT DATE_SUB(CURDATE(), INTERVAL 7 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", QMSConn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "phc_patient_visit_for_opd_followup");
                Dt = ds.Tables[0];

                QMSConn.Close();


                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    subdttable.SNo = i + 1;
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();

                    // The table name contains spaces and is therefore quoted with backticks; its
                    // Admission Date text is parsed the same way as BILL DATE elsewhere.
                    cmd = new MySqlCommand("SELECT Count(*) FROM his_db.`discharged patient list_for_wifi_service` where UHID=@UHID and DATE_FORMAT(STR_TO_DATE(`Admission Date`,'%d-%M-%Y'),'%Y-%m-%d')=(SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY)) ", HISConn);

                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());
                    HISConn.Open();
                    object value = cmd.ExecuteScalar();
                    if (value == null)
                        value = 0;
                    HISConn.Close();
                    int val1 = Convert.ToInt32(value.ToString());

                    if (val1 >= 1)
                    {
                        // All still-'Yes' admission rows for the UHID are completed together,
                        // including ones admitted on other days within the window.
                        cmd = new MySqlCommand("Update qms.phc_patient_visit_for_opd_followup Set Admission_Details='Completed' where UHID=@UHID and Admission_Details='Yes'", QMSConn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@UHID", Dt.Rows[i]["UHID"].ToString());

                        QMSConn.Open();
                        int update = cmd.ExecuteNonQuery();
                        QMSConn.Close();
                    }
                    li.Add(subdttable);
                }


            }

            catch (Exception ex)
            {

            }

            return li;
        }	

		
		/// <summary>
		/// POST endpoint that looks up registration and address details for the UHID in the request
		/// body and maps each result row into a QMSModel.
		/// </summary>
		[HttpPost]
        [Route("api/License/Get_UHID_Details_for_Admissions")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_UHID_Details_for_Admissions(QMSModel q)
        {
            List<QMSModel> li = new List<QMSModel>();
            // This endpoint reads only from the HIS database and makes no QMS changes.
            MySqlConnection HISConn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=his_reader;password=<PASSWORD>;database=HIS"));

			try
            {
                HISConn.Open();
                DataTable Dt = new DataTable();
                // GROUP BY uhid collapses duplicate registration rows, so at most one row comes
                // back for the requested UHID; MySQL decides which duplicate supplies the other
                // columns.
                MySqlCommand cmd = new MySqlCommand("SELECT UHID,`Patient Name`,Gender,Address,Landmark,`City/Town`,District,State,Country FROM `new registration report` WHERE UHID=@UHID GROUP BY uhid", HISConn);
                cmd.CommandType = CommandType.Text;
                // A null request body makes q.UHID throw before any query runs, and the catch then
                // returns the empty list. An unknown UHID returns zero rows and also an empty
                // list.
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "Department");
                Dt = ds.Tables[0];

				for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    subdttable.SNo = i + 1;
                    // Columns holding DBNull become empty strings through ToString, so missing
                    // address parts reach the caller as "" rather than null.
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();
					subdttable.PatientName = Dt.Rows[i]["Patient Name"].ToString();
					subdttable.Gender = Dt.Rows[i]["Gender"].ToString();
					subdttable.Address = Dt.Rows[i]["Address"].ToString();
					subdttable.Landmark = Dt.Rows[i]["Landmark"].ToString();
					subdttable.City = Dt.Rows[i]["City/Town"].ToString();
					subdttable.District = Dt.Rows[i]["District"].ToString();
					subdttable.State = Dt.Rows[i]["State"].ToString();
					subdttable.Country = Dt.Rows[i]["Country"].ToString();
                    li.Add(subdttable);
                }

				// The connection stays open while rows are mapped; if mapping throws, the catch
				// returns the rows mapped so far.
				HISConn.Close();
			}
            catch (Exception ex)
            {

            }

            return li;
        }		
		
		/// <summary>
		/// Applies the radiology check to qms.daily_revenue_op_report rows in the PREVENTIVE HEALTH
		/// CARE department with PHC_Folowup '1'. It uses a wider window and writes the update back
		/// to that report table.
		/// </summary>
		[HttpGet]
        [Route("api/License/Get_Radiology_Patients_Details_OPD_New_Changes_PHC")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Radiology_Patients_Details_OPD_New_Changes_PHC()
        {
            List<QMSModel> li = new List<QMSModel>();
            MySqlConnection QMSConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            MySqlConnection ReportConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            
			try
            {
                QMSConn.Open();
                DataTable Dt = new DataTable();
                // No upload-date filter is applied, so every pending preventive-care row is
                // re-examined on each call until it is completed.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.daily_revenue_op_report where Department = 'PREVENTIVE HEALTH CARE' and PHC_Folowup = '1' and Radiology_Details='Yes' ", QMSConn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "phc_patient_visit_for_opd_followup");
                Dt = ds.Tables[0];

                QMSConn.Close();


                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    subdttable.SNo = i + 1;
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();

                    // INTERVAL 17 with the inclusive BETWEEN gives an eighteen-day window: today
                    // and the seventeen days before it.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.radiology_investigations where `Encounter No`=@EncounterNo and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 17 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", ReportConn);

                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@EncounterNo", Dt.Rows[i]["Encounter No"].ToString());
                    ReportConn.Open();
                    object value = cmd.ExecuteScalar();
                    if (value == null)
                        value = 0;
                    ReportConn.Close();
                    int val1 = Convert.ToInt32(value.ToString());

                    if (val1 >= 1)
                    {
                        // The match uses encounter number and still-'Yes' status, so only this
                        // visit's pending rows in the report table change.
                        cmd = new MySqlCommand("Update qms.daily_revenue_op_report Set Radiology_Details='Completed' where `ENCOUNTER NO`=@EncounterNo and Radiology_Details='Yes'", QMSConn);
                        cmd.CommandType = CommandType.Text;
                        // The column is read as "ENCOUNTER NO" here and as "Encounter No" above.
                        // DataRow name lookup falls back to a case-insensitive match, so both
                        // resolve to the same column as long as only one column matches.
                        cmd.Parameters.AddWithValue("@EncounterNo", Dt.Rows[i]["ENCOUNTER NO"].ToString());

                        QMSConn.Open();
                        int update = cmd.ExecuteNonQuery();
                        QMSConn.Close();
                    }
                    li.Add(subdttable);
                }


            }

            catch (Exception ex)
            {

            }

            return li;
        }

		
		/// <summary>
		/// Lab counterpart of the preventive-care radiology endpoint. Unlike the OPD lab endpoint,
		/// lab bills are matched by encounter number here, over the same eighteen-day window.
		/// </summary>
		[HttpGet]
        [Route("api/License/Get_Lab_Patients_Details_OPD_New_Changes_PHC")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Lab_Patients_Details_OPD_New_Changes_PHC()
        {
            List<QMSModel> li = new List<QMSModel>();
            MySqlConnection QMSConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
            MySqlConnection ReportConn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=qms"));
            
			try
            {
                QMSConn.Open();
                DataTable Dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM qms.daily_revenue_op_report where Department = 'PREVENTIVE HEALTH CARE' and PHC_Folowup = '1' and Lab_Details='Yes' ", QMSConn);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "phc_patient_visit_for_opd_followup");
                Dt = ds.Tables[0];

                QMSConn.Close();


                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel subdttable = new QMSModel();
                    subdttable.SNo = i + 1;
                    subdttable.UHID = Dt.Rows[i]["UHID"].ToString();

                    // Matching by encounter number ties the evidence to this visit; a lab bill on
                    // another visit of the same patient does not count.
                    cmd = new MySqlCommand("SELECT Count(*) FROM reports.lab_investigations where `Encounter No`=@EncounterNo and DATE_FORMAT(STR_TO_DATE(`BILL DATE`,'%d-%M-%Y'),'%Y-%m-%d') between (SELECT DATE_SUB(CURDATE(), INTERVAL 17 DAY)) and (SELECT DATE_SUB(CURDATE(), INTERVAL 0 DAY))", ReportConn);

                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@EncounterNo", Dt.Rows[i]["Encounter No"].ToString());
                    ReportConn.Open();
                    object value = cmd.ExecuteScalar();
                    if (value == null)
                        value = 0;
                    ReportConn.Close();
                    int val1 = Convert.ToInt32(value.ToString());

                    if (val1 >= 1)
                    {
                        // Completes Lab_Details only for still-'Yes' rows with this encounter
                        // number, leaving the other detail columns of the report row unchanged.
                        cmd = new MySqlCommand("Update qms.daily_revenue_op_report Set Lab_Details='Completed' where `ENCOUNTER NO`=@EncounterNo and Lab_Details='Yes'", QMSConn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@EncounterNo", Dt.Rows[i]["ENCOUNTER NO"].ToString());

                        QMSConn.Open();
                        int update = cmd.ExecuteNonQuery();
                        QMSConn.Close();
                    }
                    li.Add(subdttable);
                }


            }

            catch (Exception ex)
            {

            }

            return li;
        }
    }
}
