/*
 * Serves five authorized POST endpoints that read hospital records from MySQL and return them as
 * lists of model objects. Each action builds its own connection, runs one parameterized query with
 * values from the posted model, fills a DataSet, and copies each row of the first table into a new
 * model by column name. The patient list first runs a stored procedure on the same connection
 * before it queries. The two pharmacy actions read the same table and differ only in the header
 * filter and in which date field they fill. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Http;
using MySql.Data.MySqlClient;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    public class IBharController : ApiController
    {
        [HttpPost]
        [Authorize]
        [Route("api/IBhar/Get_Patient_List_for_IBhar")]
        [ActionName("CurrentMonth")]
        public List<IBharModel> Get_Patient_List_for_IBhar(IBharModel q)
        {
            List<IBharModel> QueryList = new List<IBharModel>();
            // The connection string is whatever CommonClass.getconnection returns for the given
            // text; the object is only created here, and nothing is opened yet.
            MySql.Data.MySqlClient.MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));
            
            try
            {
                DataTable dt = new DataTable();


                // The stored procedure runs to completion before the select below reads
                // admission_details. Its row count in out1 is not used afterwards.
                MySqlCommand cmd = new MySqlCommand("Ward_Updatation_new", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                int out1 = cmd.ExecuteNonQuery();
                // The connection is closed again on purpose: MySqlDataAdapter.Fill opens a closed
                // connection itself and closes it when done.
                conn.Close();




                // UNION takes its result column names from the first SELECT, so OP rows are also
                // read through "Patient_Name", "Encounter_No" and "Encounter Type". OP rows carry
                // empty strings for Room, Ward, DoctorName and Admission_Date, so Bed, WardCode,
                // Consultant and AdmissionDate come back empty for them. Plain UNION also drops
                // rows that are identical across both halves. IPD rows need Obsolute='0'; OP rows
                // need a department containing "Micro" and a bill date equal to q.BillDate.
                cmd = new MySqlCommand("(SELECT UHID,Patient_Name,Sex,Age,Room,Ward,DoctorName,Department,Admission_Date,'IPD' as `Encounter Type`,Encounter_No FROM doctors_handingover.admission_details where Obsolute='0') union (SELECT UHID,`PATIENT NAME`, SEX, AGE, '', '', '', DEPARTMENT, '', 'OP',`ENCOUNTER NO` FROM revenue_details.`lab statistical summary report` where `PATIENT TYPE`= 'OP' and DEPARTMENT like '%Micro%' and `Bill Date`= @BillDate)  ", conn);
                cmd.Parameters.AddWithValue("@BillDate", q.BillDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "list_for_wifi_service");
                // The table name passed to Fill is only a label; the rows are read from Tables[0],
                // which Fill creates under that name.
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IBharModel per = new IBharModel();
                    // ToString on a DBNull cell yields an empty string, so a NULL column becomes
                    // "" rather than throwing.
                    per.PatientUHID = dt.Rows[i]["UHID"].ToString();
                    per.PatientName = dt.Rows[i]["Patient_Name"].ToString();                  
                    per.Gender = dt.Rows[i]["Sex"].ToString();           
                    per.Age = dt.Rows[i]["Age"].ToString();                 
                    per.Bed = dt.Rows[i]["Room"].ToString();                    
                    per.WardCode = dt.Rows[i]["Ward"].ToString();
                    per.Consultant = dt.Rows[i]["DoctorName"].ToString();
                    per.Specialty = dt.Rows[i]["Department"].ToString();
                    per.AdmissionDate = dt.Rows[i]["Admission_Date"].ToString();
                    per.EncounterType = dt.Rows[i]["Encounter Type"].ToString();
                    per.EncounterNo = dt.Rows[i]["Encounter_No"].ToString();                  
                    QueryList.Add(per);
                }
                // This close is reached only when every row was copied; by then Fill has already
                // closed the connection.
                conn.Close();



            }
            catch (Exception ex)
            {
                // The bare throw rethrows with the original stack, so callers see the database or
                // mapping failure unchanged. A partial list is never returned.
                throw;
            }
            return QueryList;
        }


        [HttpPost]
        [Authorize]
        [Route("api/IBhar/Get_OT_Booking_List_for_IBhar")]
        [ActionName("CurrentMonth")]
        public List<IBhar_OT_Model> Get_OT_Booking_List_for_IBhar(IBhar_OT_Model q)
        {
            List<IBhar_OT_Model> QueryList = new List<IBhar_OT_Model>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                DataTable dt = new DataTable();

                // Date() strips the time of day, so every booking on the posted calendar day
                // matches whatever its time.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM revenue_details.ot_booking_details where Date(BOOKING_DATE)=@SurgeryDate ", conn);
                cmd.Parameters.AddWithValue("@SurgeryDate", q.SurgeryDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "ot_booking_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IBhar_OT_Model per = new IBhar_OT_Model();
                    per.PatientUHID = dt.Rows[i]["UHID"].ToString();
                    per.SurgeryType = dt.Rows[i]["SURGERY CATEGORY"].ToString();
                    // SurgeryDate is returned as the full BOOKING_DATE value converted to text,
                    // time included, not as the date the caller posted.
                    per.SurgeryDate = dt.Rows[i]["BOOKING_DATE"].ToString();
                    per.Surgery = dt.Rows[i]["PROCEDURE NAME"].ToString();
                    per.OT_Name = dt.Rows[i]["OT NAME"].ToString();                   
                    QueryList.Add(per);
                }
                conn.Close();



            }
            catch (Exception ex)
            {
                throw;
            }
            return QueryList;
        }

        [HttpPost]
        [Authorize]
        [Route("api/IBhar/Get_Culture_Information_for_IBhar")]
        [ActionName("CurrentMonth")]
        public List<IBhar_Lab_Model> Get_Culture_Information_for_IBhar(IBhar_Lab_Model q)
        {
            List<IBhar_Lab_Model> QueryList = new List<IBhar_Lab_Model>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                DataTable dt = new DataTable();

                // GROUP BY `LAB NO` yields one row per sample. A sample with several tests still
                // returns once, with the other columns taken from one row of that group as MySQL
                // picks it.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM revenue_details.lab_turn_around_time_report where Date(`ORDER DATE - TIME`)=@OrderDate group by `LAB NO` ", conn);
                cmd.Parameters.AddWithValue("@OrderDate", q.OrderDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "lab_turn_around_time_report");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IBhar_Lab_Model per = new IBhar_Lab_Model();
                    per.PatientUHID = dt.Rows[i]["UHID"].ToString();
                    per.SampleNo = dt.Rows[i]["LAB NO"].ToString();
                    per.TestName = dt.Rows[i]["TEST NAME"].ToString();
                    per.SampleCollectionDate = dt.Rows[i]["SAMPLE COLLECTED DATE - TIME"].ToString();                   
                    QueryList.Add(per);
                }
                conn.Close();



            }
            catch (Exception ex)
            {
                throw;
            }
            return QueryList;
        }

        [HttpPost]
        [Authorize]
        [Route("api/IBhar/Get_Antibiotic_Dispensed_Information")]
        [ActionName("CurrentMonth")]
        public List<IBhar_Dispensed_Model> Get_Antibiotic_Dispensed_Information(IBhar_Dispensed_Model q)
        {
            List<IBhar_Dispensed_Model> QueryList = new List<IBhar_Dispensed_Model>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                DataTable dt = new DataTable();

                // Rows are matched where `PATIENT ID` equals the posted EncounterNo and the bill
                // falls on the posted day. Only rows whose Header is 'A:SALES' count as dispensed.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM revenue_details.`pharmacy daily sales` where Date(`Bill Date`)=@BillDate and Header='A:SALES' and `PATIENT ID`=@EncounterNo ", conn);
                cmd.Parameters.AddWithValue("@BillDate", q.Bill_Date);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The table label repeats the lab report name but has no effect, since Tables[0]
                // is read.
                da.Fill(ds, "lab_turn_around_time_report");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IBhar_Dispensed_Model per = new IBhar_Dispensed_Model();
                    per.UHID = dt.Rows[i]["PATIENT ID"].ToString();
                    per.Drug = dt.Rows[i]["ITEM NAME"].ToString();
                    // Generic name, dose and clinician have no source column in this query and are
                    // always sent as empty strings.
                    per.Drug_Generic_Name = "";
                    per.Qty = dt.Rows[i]["UNITS"].ToString();
                    per.Dose = "";
                    // DateTime.Parse uses the current culture and throws on an empty or unreadable
                    // BILL DATE, which fails the whole request through the rethrow below. A parsed
                    // value is re-emitted as year-month-day with no time part.
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["BILL DATE"].ToString());
                    per.DispensedDate = dt1.ToString("yyyy-MM-dd");                    
                    per.Clinician = "";
                    // UOM is filled from the UCP column.
                    per.UOM = dt.Rows[i]["UCP"].ToString();
                    QueryList.Add(per);
                }
                conn.Close();



            }
            catch (Exception ex)
            {
                throw;
            }
            return QueryList;
        }

        [HttpPost]
        [Authorize]
        [Route("api/IBhar/Get_Antibiotic_Returns_Information")]
        [ActionName("CurrentMonth")]
        public List<IBhar_Dispensed_Model> Get_Antibiotic_Returns_Information(IBhar_Dispensed_Model q)
        {
            List<IBhar_Dispensed_Model> QueryList = new List<IBhar_Dispensed_Model>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                DataTable dt = new DataTable();

                // The same table as the dispensed query, but only 'B:REFUNDS' rows, so a sale and
                // its refund on one day come from two separate calls.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM revenue_details.`pharmacy daily sales` where Date(`Bill Date`)=@BillDate and Header='B:REFUNDS' and `PATIENT ID`=@EncounterNo ", conn);
                cmd.Parameters.AddWithValue("@BillDate", q.Bill_Date);
                cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "lab_turn_around_time_report");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IBhar_Dispensed_Model per = new IBhar_Dispensed_Model();
                    per.UHID = dt.Rows[i]["PATIENT ID"].ToString();
                    per.Drug = dt.Rows[i]["ITEM NAME"].ToString();
                    per.Drug_Generic_Name = "";
                    per.Qty = dt.Rows[i]["UNITS"].ToString();
                    per.Dose = "";
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["BILL DATE"].ToString());
                    // Returns fill ReturnDate, while DispensedDate is left unset on these models.
                    per.ReturnDate = dt1.ToString("yyyy-MM-dd");                   
                    per.Clinician = "";
                    per.UOM = dt.Rows[i]["UCP"].ToString();
                    QueryList.Add(per);
                }
                conn.Close();



            }
            catch (Exception ex)
            {
                throw;
            }
            return QueryList;
        }
    }
}
