/*
 * Exposes POST endpoints that turn lead and appointment records into comma-separated phone-number
 * lists, map such number lists to UHIDs, and total or list billing rows for UHID lists within a
 * date range. The three Get_Mobile_Nos endpoints fill a count and a space-stripped GROUP_CONCAT
 * list on the incoming QMSModel, in the same comma-separated shape that
 * Get_UHID_for_requested_MobileNos and the revenue endpoints read from Mobile_No or UHID. Those
 * list-taking endpoints depend on InListNames and AddInList being given the same string for the
 * same command, so that each "@inItemN" placeholder has a matching parameter. Every endpoint opens
 * and closes its connection around each query. On any exception it returns whatever it had filled
 * so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Timers;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Web;
using OnlineModel;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Fills two fields on q. The first query counts distinct India_ContactNo values for the
        /// Sub_Source filter with +91 numbers. The second joins the same numbers into one string
        /// with spaces removed, leaving out any number that also appears in five other sets for the
        /// same dates: completed web appointments by one booking account, leads from the other two
        /// sources, visits from outside India, corporate-referral visits, and ci_lead_master leads.
        /// </summary>
        [Route("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Practo")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public QMSModel Get_Mobile_Nos_for_Leads_MGMHC_Practo(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lead_management"));

            try
            {
                DataTable Dt = new DataTable();

                // Date(Entered_On) compares only the date part, so an entry made late on the
                // ToDate day still matches.
                MySqlCommand cmd = new MySqlCommand(" SELECT Count(distinct India_ContactNo) FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and Sub_Source='504' and `Country_Code`='+91' and India_ContactNo is not null and India_ContactNo!='' ", mySqlConnection);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                object value = cmd.ExecuteScalar();
                // Guards the ToString below against a null scalar; a COUNT query always yields one
                // row, so normally the value is a number.
                if (value == null) value = 0;
                // The connection is closed here so that the next command can open it again.
                mySqlConnection.Close();
                // A count beyond int range makes Convert.ToInt32 throw; the catch then returns q
                // with only the fields set before it.
                q.Leads_MGMHC_Practo_Count = Convert.ToInt32(value.ToString());

                // Exclusion compares stored numbers exactly as held, while the output strips
                // spaces. With no qualifying numbers, GROUP_CONCAT yields NULL. Its length is
                // bounded by the server's group_concat_max_len setting.
                cmd = new MySqlCommand("SELECT GROUP_CONCAT(replace(India_ContactNo,' ', '')) as Mobile_No  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and Sub_Source='504' and `Country_Code`='+91' and India_ContactNo is not null and India_ContactNo!='' and India_ContactNo not in ( Select * from((SELECT `MOBILE NO` FROM test.appointment_details_from_website  where `app date` between @FromDate and @ToDate and `MOBILE NO`!='0' and UHID!='NR' and `APP BOOKED BY USER NAME`='WEBTEST@BOOKING.EXAMPLE' and `APPIONTMENT STATUS` in ('CHECKEDIN','DONE')) union(SELECT India_ContactNo  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and `Country_Code`= '+91' and India_ContactNo is not null and India_ContactNo != '' and(Source = '9' or Source = '7')) union (SELECT `Mobile number` FROM reports.`patient visit` where Date(`Visit Date`) between @FromDate and @ToDate and Country!='India') union(SELECT distinct `Mobile number` FROM reports.`patient visit` where `Referral Type`= 'Corporate Client' and Date(`Visit Date`) between @FromDate and @ToDate) union(SELECT mobile_no FROM test.ci_lead_master where Date(lead_created_date) between @FromDate and @ToDate)) as a ) ", mySqlConnection);
                // A new MySqlCommand has an empty parameter collection, so both dates are bound
                // again.
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataReader Reader;
                Reader = cmd.ExecuteReader();
                // An aggregate without GROUP BY returns exactly one row, so this loop runs once. A
                // NULL result becomes "" through DBNull's ToString.
                while (Reader.Read())
                {
                    q.Mobile_No = Reader["Mobile_No"].ToString();
                }
                mySqlConnection.Close();

            }
            catch (Exception)
            { }
            // Returns the caller's own object, now with Leads_MGMHC_Practo_Count and Mobile_No
            // set.
            return q;
        }


        /// <summary>
        /// Same two-step shape as the endpoint above, but filtered on Source '7'. The count is
        /// taken over distinct MobileNo, while the filter and the list use India_ContactNo.
        /// </summary>
        [Route("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Website")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public QMSModel Get_Mobile_Nos_for_Leads_MGMHC_Website(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lead_management"));

            try
            {
                DataTable Dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand(" SELECT count(distinct MobileNo)  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and Source='7' and `Country_Code`='+91' and India_ContactNo is not null and India_ContactNo!='' ", mySqlConnection);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                object value = cmd.ExecuteScalar();
                if (value == null) value = 0;
                mySqlConnection.Close();
                // Stored in Leads_MGMHC_Website_Count, not the Practo field, so results from both
                // endpoints can live on one model.
                q.Leads_MGMHC_Website_Count = Convert.ToInt32(value.ToString());

                // The lead-source branch of the exclusion union swaps in Source '9' or Sub_Source
                // '504'. Each lead source therefore drops numbers that the other two sources
                // already hold.
                cmd = new MySqlCommand("SELECT GROUP_CONCAT(replace(India_ContactNo,' ', '')) as Mobile_No  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and Source='7' and `Country_Code`='+91' and India_ContactNo is not null and India_ContactNo!='' and India_ContactNo not in ( Select * from((SELECT `MOBILE NO` FROM test.appointment_details_from_website  where `app date` between @FromDate and @ToDate and `MOBILE NO`!='0' and UHID!='NR' and `APP BOOKED BY USER NAME`='WEBTEST@BOOKING.EXAMPLE' and `APPIONTMENT STATUS` in ('CHECKEDIN','DONE')) union(SELECT India_ContactNo  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and `Country_Code`= '+91' and India_ContactNo is not null and India_ContactNo != '' and(Source = '9' or Sub_Source = '504')) union (SELECT `Mobile number` FROM reports.`patient visit` where Date(`Visit Date`) between @FromDate and @ToDate and Country!='India') union(SELECT distinct `Mobile number` FROM reports.`patient visit` where `Referral Type`= 'Corporate Client' and Date(`Visit Date`) between @FromDate and @ToDate) union(SELECT mobile_no FROM test.ci_lead_master where Date(lead_created_date) between @FromDate and @ToDate)) as a ) ", mySqlConnection);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataReader Reader;
                Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    q.Mobile_No = Reader["Mobile_No"].ToString();
                }
                mySqlConnection.Close();

            }
            catch (Exception)
            { }
            return q;
        }


        /// <summary>
        /// The count takes every completed appointment (CHECKEDIN or DONE, UHID not 'NR') in the
        /// range, whatever the booking account. The number list is narrower: it keeps only the one
        /// booking account and excludes numbers found in ci_lead_master, in any of the three lead
        /// sources, or among corporate-referral visits.
        /// </summary>
        [Route("api/License/Get_Mobile_Nos_for_Leads_MGMHC_Website_Appointment_Bookings")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public QMSModel Get_Mobile_Nos_for_Leads_MGMHC_Website_Appointment_Bookings(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lead_management"));

            try
            {
                DataTable Dt = new DataTable();

                // `APP DATE` is compared without Date(), unlike the lead queries, so the column's
                // own type decides how the ToDate bound treats times.
                MySqlCommand cmd = new MySqlCommand(" SELECT Count(*) FROM test.appointment_details_from_website where `APP DATE` between @FromDate and @ToDate and `APPIONTMENT STATUS` in ('CHECKEDIN','DONE') and UHID!='NR' ", mySqlConnection);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                object value = cmd.ExecuteScalar();
                if (value == null) value = 0;
                mySqlConnection.Close();
                q.Website_Booking_Appointment_Count = Convert.ToInt32(value.ToString());

                // `MOBILE NO`!='0' drops rows that hold zero in place of a number.
                cmd = new MySqlCommand("SELECT GROUP_CONCAT(replace(`MOBILE NO`,' ', '')) as Mobile_No FROM test.appointment_details_from_website where `app date` between @FromDate and @ToDate and `MOBILE NO`!='0' and UHID!='NR'  and `APP BOOKED BY USER NAME`='WEBTEST@BOOKING.EXAMPLE' and `APPIONTMENT STATUS` in ('CHECKEDIN','DONE') and  `MOBILE NO` not in (Select * from ((SELECT mobile_no FROM test.ci_lead_master where Date(lead_created_date) between @FromDate and @ToDate) union (SELECT India_ContactNo  FROM lead_management.lead_crm_data where Date(Entered_On) between @FromDate and @ToDate and `Country_Code`='+91' and India_ContactNo is not null and India_ContactNo!='' and (Source='9' or Sub_Source='504' or Source='7')) union (SELECT distinct `Mobile number` FROM reports.`patient visit` where `Referral Type`='Corporate Client' and Date(`Visit Date`) between @FromDate and @ToDate) union (SELECT mobile_no FROM test.ci_lead_master where Date(lead_created_date) between @FromDate and @ToDate)) as a)  ", mySqlConnection);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataReader Reader;
                Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    // One aggregate row, so Mobile_No ends up holding the whole joined list, or ""
                    // when none remain.
                    q.Mobile_No = Reader["Mobile_No"].ToString();
                }
                mySqlConnection.Close();

            }
            catch (Exception)
            { }
            return q;
        }


        /// <summary>
        /// Looks up registrations on a second server whose `Mobile No` is in the comma-separated
        /// q.Mobile_No list. It returns one QMSModel per distinct UHID, with that group's
        /// GROUP_CONCAT carried in the Mobile_No field.
        /// </summary>
        [Route("api/License/Get_UHID_for_requested_MobileNos")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<QMSModel> Get_UHID_for_requested_MobileNos(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=lead_management"));
            // A second connection is used because registrations live on a different server from
            // the lead data.
            MySqlConnection his = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));

            try
            {
                DataTable Dt = new DataTable();

                // GROUP BY UHID together with GROUP_CONCAT(UHID) repeats the UHID once per
                // matching registration row. For example, a UHID registered under two listed
                // numbers yields "U1,U1". InListNames and AddInList receive the same string, so
                // "a,b" becomes "@inItem0,@inItem1", and both parameters are bound.
                MySqlCommand cmd = new MySqlCommand("SELECT GROUP_CONCAT(UHID) AS Mobile_No FROM `new registration report` WHERE `Mobile No` IN ("+ InListNames(q.Mobile_No) + ") GROUP BY UHID ", his);
                AddInList(cmd, q.Mobile_No);

                // Opening before Fill means the adapter leaves the connection open, so it is
                // closed explicitly after Fill.
                his.Open();
                MySqlDataAdapter _da = new MySqlDataAdapter(cmd);

                DataSet foml = new DataSet();
                // The table name passed to Fill is only a label; the result is read back by index
                // 0.
                _da.Fill(foml, "drug_fomulary");
                Dt = foml.Tables[0];

                his.Close();

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel pat = new QMSModel();

                    // SNo is 1-based, in the row order the server returned.
                    pat.SNo = i + 1;
                    pat.Mobile_No = Dt.Rows[i]["Mobile_No"].ToString();

                    List_data.Add(pat);
                }

            }
            catch (Exception)
            { }
            // Empty when nothing matched, when the list was empty (the empty IN clause fails), or
            // on any other error.
            return List_data;
        }


        /// <summary>
        /// Sets Revenue to a bill-level total and Patient_Count to a row count for the UHIDs in
        /// q.UHID. A bill is chosen if any of its rows falls in the date range for a listed UHID
        /// outside Oncology. Then every row of that bill is summed. For example, a bill with a
        /// Cardiology row of 100 and an Oncology row of 50 contributes 150.
        /// </summary>
        [Route("api/License/Get_Revenue_for_Given_UHID")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public QMSModel Get_Revenue_for_Given_UHID(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=test"));

            try
            {
                DataTable Dt = new DataTable();

                // The inner GROUP BY only removes duplicate bill numbers. The outer query has no
                // date, UHID or department filter, which is why whole bills are summed.
                MySqlCommand cmd = new MySqlCommand("Select Sum(revenue_bill_amount) as revenue_bill_amount from test.ci_revenue where revenue_bill_no in (Select revenue_bill_no from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") and revenue_department not like '%Oncology%' group by revenue_bill_no) ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataReader Reader;
                Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    // SUM over no rows is NULL, so Revenue becomes "" rather than "0" when no bill
                    // qualifies.
                    q.Revenue = Reader["revenue_bill_amount"].ToString();
                }
                mySqlConnection.Close();




                // Counts every ci_revenue row in range for the UHIDs, including Oncology rows, so
                // it counts bill lines rather than distinct patients or bills. AddInList runs
                // again because this is a fresh command.
                cmd = new MySqlCommand("Select Count(*) as Patient_Count from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    q.Patient_Count = Reader["Patient_Count"].ToString();
                }
                mySqlConnection.Close();


            }
            catch (Exception)
            { }
            return q;
        }



        /// <summary>
        /// Same two results as Get_Revenue_for_Given_UHID, but read from reports.ci_revenue on
        /// another server. The revenue sum has no department filter, while the count keeps only
        /// Oncology rows, so the two figures cover different row sets.
        /// </summary>
        [Route("api/License/Get_Revenue_for_Given_UHID_for_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public QMSModel Get_Revenue_for_Given_UHID_for_PELMELIX(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports"));

            try
            {
                DataTable Dt = new DataTable();

                // Bill selection works as before: any bill with a row in range for a listed UHID
                // is summed in full, across all its rows.
                MySqlCommand cmd = new MySqlCommand("Select Sum(revenue_bill_amount) as revenue_bill_amount from reports.ci_revenue where revenue_bill_no in (Select revenue_bill_no from reports.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") group by revenue_bill_no) ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataReader Reader;
                Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    q.Revenue = Reader["revenue_bill_amount"].ToString();
                }
                mySqlConnection.Close();




                // Only rows whose department contains "Oncology" are counted here. The sum above
                // includes every department.
                cmd = new MySqlCommand("Select Count(*) as Patient_Count from reports.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") and revenue_department like '%Oncology%' ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                Reader = cmd.ExecuteReader();
                while (Reader.Read())
                {
                    q.Patient_Count = Reader["Patient_Count"].ToString();
                }
                mySqlConnection.Close();


            }
            catch (Exception)
            { }
            return q;
        }




        /// <summary>
        /// Returns the individual rows of the same bills that Get_Revenue_for_Given_UHID sums, from
        /// the same table and with the same filter. Adding up revenue_bill_amount over this list
        /// therefore gives that endpoint's Revenue for the same input.
        /// </summary>
        [Route("api/License/Get_Revenue_for_Given_UHID_Raw_Data")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<QMSModel> Get_Revenue_for_Given_UHID_Raw_Data(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=test"));

            try
            {
                DataTable Dt = new DataTable();

                // Rows are chosen per bill, so a bill with one non-Oncology row in range also
                // returns its Oncology rows and its rows outside the range.
                MySqlCommand cmd = new MySqlCommand("Select revenue_bill_date,revenue_bill_no,revenue_mrn,revenue_patient_name,revenue_adm_doctor,revenue_department,revenue_encounter_type,revenue_bill_amount from test.ci_revenue where revenue_bill_no in (Select revenue_bill_no from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") and revenue_department not like '%Oncology%' group by revenue_bill_no) ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataAdapter _da = new MySqlDataAdapter(cmd);

                DataSet foml = new DataSet();
                _da.Fill(foml, "drug_fomulary");
                // Every column is copied as a string; dates and amounts take the format their .NET
                // types give under the current culture.
                Dt = foml.Tables[0];

                mySqlConnection.Close();

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel pat = new QMSModel();

                    // SNo numbers rows from 1 in the order the server returned them. No ORDER BY
                    // is given.
                    pat.SNo = i + 1;
                    pat.revenue_bill_date = Dt.Rows[i]["revenue_bill_date"].ToString();
                    pat.revenue_bill_no = Dt.Rows[i]["revenue_bill_no"].ToString();
                    pat.revenue_mrn = Dt.Rows[i]["revenue_mrn"].ToString();
                    pat.revenue_patient_name = Dt.Rows[i]["revenue_patient_name"].ToString();
                    pat.revenue_adm_doctor = Dt.Rows[i]["revenue_adm_doctor"].ToString();
                    pat.revenue_department = Dt.Rows[i]["revenue_department"].ToString();
                    pat.revenue_encounter_type = Dt.Rows[i]["revenue_encounter_type"].ToString();
                    pat.revenue_bill_amount = Dt.Rows[i]["revenue_bill_amount"].ToString();
                    
                    List_data.Add(pat);
                }

            }
            catch (Exception)
            { }
            return List_data;
        }


        /// <summary>
        /// Uses the same query and mapping as Get_Revenue_for_Given_UHID_Raw_Data, so both routes
        /// return identical lists for identical input.
        /// </summary>
        [Route("api/License/Get_Revenue_for_Given_UHID_Raw_Data_for_EMail")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<QMSModel> Get_Revenue_for_Given_UHID_Raw_Data_for_EMail(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=test"));

            try
            {
                DataTable Dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("Select revenue_bill_date,revenue_bill_no,revenue_mrn,revenue_patient_name,revenue_adm_doctor,revenue_department,revenue_encounter_type,revenue_bill_amount from test.ci_revenue where revenue_bill_no in (Select revenue_bill_no from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") and revenue_department not like '%Oncology%' group by revenue_bill_no) ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataAdapter _da = new MySqlDataAdapter(cmd);

                DataSet foml = new DataSet();
                _da.Fill(foml, "drug_fomulary");
                Dt = foml.Tables[0];

                mySqlConnection.Close();

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel pat = new QMSModel();

                    pat.SNo = i + 1;
                    pat.revenue_bill_date = Dt.Rows[i]["revenue_bill_date"].ToString();
                    pat.revenue_bill_no = Dt.Rows[i]["revenue_bill_no"].ToString();
                    pat.revenue_mrn = Dt.Rows[i]["revenue_mrn"].ToString();
                    pat.revenue_patient_name = Dt.Rows[i]["revenue_patient_name"].ToString();
                    pat.revenue_adm_doctor = Dt.Rows[i]["revenue_adm_doctor"].ToString();
                    pat.revenue_department = Dt.Rows[i]["revenue_department"].ToString();
                    pat.revenue_encounter_type = Dt.Rows[i]["revenue_encounter_type"].ToString();
                    pat.revenue_bill_amount = Dt.Rows[i]["revenue_bill_amount"].ToString();

                    List_data.Add(pat);
                }

            }
            catch (Exception)
            { }
            return List_data;
        }



        /// <summary>
        /// Unlike the Oncology-filtered list endpoints, this one has no subquery. It takes rows in
        /// range for the UHIDs and groups them by revenue_bill_no, so it yields one row per bill.
        /// The other columns come from a single row of that bill. For a bill with rows of 100 and
        /// 50, revenue_bill_amount shows one of those values, not 150, so the list need not add up
        /// to the PELMELIX Revenue total.
        /// </summary>
        [Route("api/License/Get_Revenue_for_Given_UHID_for_PELMELIX_Raw_Data")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<QMSModel> Get_Revenue_for_Given_UHID_for_PELMELIX_Raw_Data(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports"));

            try
            {
                DataTable Dt = new DataTable();

                // Selecting non-grouped columns under GROUP BY works only when the server's
                // ONLY_FULL_GROUP_BY mode is off. Otherwise the query errors and an empty list is
                // returned.
                MySqlCommand cmd = new MySqlCommand("Select revenue_bill_date,revenue_bill_no,revenue_mrn,revenue_patient_name,revenue_adm_doctor,revenue_department,revenue_encounter_type,revenue_bill_amount from reports.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") group by revenue_bill_no ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataAdapter _da = new MySqlDataAdapter(cmd);

                DataSet foml = new DataSet();
                _da.Fill(foml, "drug_fomulary");
                Dt = foml.Tables[0];

                mySqlConnection.Close();

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel pat = new QMSModel();

                    pat.SNo = i + 1;
                    pat.revenue_bill_date = Dt.Rows[i]["revenue_bill_date"].ToString();
                    pat.revenue_bill_no = Dt.Rows[i]["revenue_bill_no"].ToString();
                    pat.revenue_mrn = Dt.Rows[i]["revenue_mrn"].ToString();
                    pat.revenue_patient_name = Dt.Rows[i]["revenue_patient_name"].ToString();
                    pat.revenue_adm_doctor = Dt.Rows[i]["revenue_adm_doctor"].ToString();
                    pat.revenue_department = Dt.Rows[i]["revenue_department"].ToString();
                    pat.revenue_encounter_type = Dt.Rows[i]["revenue_encounter_type"].ToString();
                    pat.revenue_bill_amount = Dt.Rows[i]["revenue_bill_amount"].ToString();

                    List_data.Add(pat);
                }

            }
            catch (Exception)
            { }
            return List_data;
        }


        /// <summary>
        /// Same query, server and mapping as Get_Revenue_for_Given_UHID_for_PELMELIX_Raw_Data, so
        /// the two routes return the same one-row-per-bill list.
        /// </summary>
        [Route("api/License/Get_Revenue_for_Given_UHID_for_PELMELIX_Raw_Data_Inbound")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<QMSModel> Get_Revenue_for_Given_UHID_for_PELMELIX_Raw_Data_Inbound(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=reports"));

            try
            {
                DataTable Dt = new DataTable();

                // Only the date part of revenue_bill_date is compared, so the whole ToDate day is
                // included.
                MySqlCommand cmd = new MySqlCommand("Select revenue_bill_date,revenue_bill_no,revenue_mrn,revenue_patient_name,revenue_adm_doctor,revenue_department,revenue_encounter_type,revenue_bill_amount from reports.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") group by revenue_bill_no ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataAdapter _da = new MySqlDataAdapter(cmd);

                DataSet foml = new DataSet();
                _da.Fill(foml, "drug_fomulary");
                Dt = foml.Tables[0];

                mySqlConnection.Close();

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel pat = new QMSModel();

                    pat.SNo = i + 1;
                    pat.revenue_bill_date = Dt.Rows[i]["revenue_bill_date"].ToString();
                    pat.revenue_bill_no = Dt.Rows[i]["revenue_bill_no"].ToString();
                    pat.revenue_mrn = Dt.Rows[i]["revenue_mrn"].ToString();
                    pat.revenue_patient_name = Dt.Rows[i]["revenue_patient_name"].ToString();
                    pat.revenue_adm_doctor = Dt.Rows[i]["revenue_adm_doctor"].ToString();
                    pat.revenue_department = Dt.Rows[i]["revenue_department"].ToString();
                    pat.revenue_encounter_type = Dt.Rows[i]["revenue_encounter_type"].ToString();
                    pat.revenue_bill_amount = Dt.Rows[i]["revenue_bill_amount"].ToString();

                    List_data.Add(pat);
                }

            }
            catch (Exception)
            { }
            return List_data;
        }



        /// <summary>
        /// Same query and mapping as Get_Revenue_for_Given_UHID_Raw_Data. It returns the full rows
        /// of every bill that has a non-Oncology row in range for the listed UHIDs.
        /// </summary>
        [Route("api/License/Get_Revenue_for_Given_UHID_Raw_Data_for_Website")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<QMSModel> Get_Revenue_for_Given_UHID_Raw_Data_for_Website(QMSModel q)
        {
            List<QMSModel> List_data = new List<QMSModel>();

            MySqlConnection mySqlConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=test"));

            try
            {
                DataTable Dt = new DataTable();

                MySqlCommand cmd = new MySqlCommand("Select revenue_bill_date,revenue_bill_no,revenue_mrn,revenue_patient_name,revenue_adm_doctor,revenue_department,revenue_encounter_type,revenue_bill_amount from test.ci_revenue where revenue_bill_no in (Select revenue_bill_no from test.ci_revenue where Date(revenue_bill_date) between @FromDate and @ToDate and revenue_mrn in (" + InListNames(q.UHID) + ") and revenue_department not like '%Oncology%' group by revenue_bill_no) ", mySqlConnection);
                AddInList(cmd, q.UHID);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);

                mySqlConnection.Open();
                MySqlDataAdapter _da = new MySqlDataAdapter(cmd);

                DataSet foml = new DataSet();
                _da.Fill(foml, "drug_fomulary");
                Dt = foml.Tables[0];

                mySqlConnection.Close();

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    QMSModel pat = new QMSModel();

                    pat.SNo = i + 1;
                    pat.revenue_bill_date = Dt.Rows[i]["revenue_bill_date"].ToString();
                    pat.revenue_bill_no = Dt.Rows[i]["revenue_bill_no"].ToString();
                    pat.revenue_mrn = Dt.Rows[i]["revenue_mrn"].ToString();
                    pat.revenue_patient_name = Dt.Rows[i]["revenue_patient_name"].ToString();
                    pat.revenue_adm_doctor = Dt.Rows[i]["revenue_adm_doctor"].ToString();
                    pat.revenue_department = Dt.Rows[i]["revenue_department"].ToString();
                    pat.revenue_encounter_type = Dt.Rows[i]["revenue_encounter_type"].ToString();
                    pat.revenue_bill_amount = Dt.Rows[i]["revenue_bill_amount"].ToString();

                    List_data.Add(pat);
                }

            }
            catch (Exception)
            { }
            return List_data;
        }



        private static string InListNames(string list)
        {
            if (string.IsNullOrWhiteSpace(list)) return "";   // an empty list stays "in ()", which fails as before
            // The count uses a plain Split with no trimming or removal of empty items. "a,,b"
            // still gives three placeholders, matching the three parameters AddInList binds for
            // it.
            int count = list.Split(',').Length;
            return string.Join(",", Enumerable.Range(0, count).Select(i => "@inItem" + i));
        }

        private static void AddInList(MySqlCommand cmd, string list)
        {
            // A null list becomes one empty item, bound as @inItem0. InListNames returns no
            // placeholder for null, so that parameter is never referenced.
            string[] items = (list ?? "").Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Trimming lets lists written with spaces after commas match stored values, for
                // example " 102" binds as "102".
                string item = items[i].Trim();
                // Removes one pair of matching outer quotes, so 'U1' or "U1" binds as U1. The
                // length check keeps a lone quote character as it is. Mismatched ends such as 'U1"
                // are left unchanged.
                if (item.Length >= 2 && (item[0] == '\'' || item[0] == '"') && item[item.Length - 1] == item[0])
                    item = item.Substring(1, item.Length - 2);
                // Values are bound as strings, so quoting and escaping are left to the driver
                // instead of being built into the SQL text.
                cmd.Parameters.AddWithValue("@inItem" + i, item);
            }
        }

    }
}
