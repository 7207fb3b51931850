/*
 * Serves HTTP POST endpoints for a dashboard: daily and month-by-month operational and finance
 * figures, the top referral types, live intraday snapshots, and a login check. Each data endpoint
 * gets a connection from CommonClass.getconnection and runs a parameterized query. The location,
 * and the date range where one is used, come from the posted DashboardModel. The endpoint fills a
 * DataSet, closes the connection, then copies each row into a new DashboardModel numbered from 1.
 * Methods share no state; each builds, opens and closes its own connections, and any exception
 * inside the try returns only the rows mapped so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http.Cors;
using OnlineModel;
using System.Data;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.DirectoryServices;
using System.Net.NetworkInformation;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Web API controller. Every action is POST-only and has its own Route template. Every data
    /// action takes and returns DashboardModel; the login action uses LicenseModel.
    /// </summary>
    public class DashboardController : System.Web.Http.ApiController
    {
        /// <summary>
        /// Returns one entry per mis_data row for the posted Location whose bill date falls in
        /// FromDate..ToDate inclusive, ordered by bill date.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/Get_MIS_Data_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public List<DashboardModel> Get_MIS_Data_Details(DashboardModel q)
        {
            // Result list. It is returned even when the query or mapping throws, so callers get an
            // empty or partial list rather than an error.
            List<DashboardModel> jList = new List<DashboardModel>();
            // The string passed here is handed to CommonClass.getconnection, which supplies the
            // actual connection string; its result is used as is.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                conn.Open();


                DataTable dt = new DataTable();
                MySqlCommand sqlComm;
                MySqlDataAdapter sda;
                DataSet ds = new DataSet();


                DateTime Record_Billdate;

                // Date() strips the time from Record_Billdate so BETWEEN compares whole days. A
                // row stamped late on ToDate is still included. DAYNAME is computed by MySQL, so
                // the day name follows the server's locale rather than .NET culture.
                sqlComm = new MySqlCommand("SELECT Record_Billdate,DAYNAME(Record_Billdate) as DayName,Total_OP_Visits,New_Patient_Visits,Review_Patient_Visits,New_Registration_Count,Video_Consultation,Master_Health_Checkups,Total_Admissions,Regular_Admissions,ER_to_IP_Conversion,Others_Admission,Total_Discharge,Regular_Discharge,DAMA,Death,Total_Occupancy,ICU_Occupancy,Cradle_Occupancy,SelfPay_Occupancy,Corporate_Occupancy,Insurance_Occupancy,Cath_Procedures,Total_Surgeries,Total_Services_Count,Laboratory_Count,Radiology_Count,Cardiology_Count FROM revenue_details.mis_data where Date(Record_Billdate) between @FromDate and @ToDate and  Branch=@Location order by Record_Billdate ", conn);
                sqlComm.Parameters.AddWithValue("@FromDate", q.FromDate);
                sqlComm.Parameters.AddWithValue("@ToDate", q.ToDate);
                sqlComm.Parameters.AddWithValue("@Location", q.Location);

                sda = new MySqlDataAdapter(sqlComm);
                // The table name given to Fill is not used afterwards. The code reads the first
                // table of the DataSet, so the name can change without effect.
                sda.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];

                // The rows are already copied into dt, so closing here before the mapping loop is
                // safe; the loop touches only memory.
                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DashboardModel details = new DashboardModel();
                    // SNo is 1-based and follows the query's ORDER BY, so the earliest bill date
                    // gets 1.
                    details.SNo = i + 1;

                    // Each count is passed through as a string. A NULL column becomes an empty
                    // string because DBNull.ToString() returns "", so the client must handle
                    // blanks as well as numbers.
                    details.Total_OP_Visits = dt.Rows[i]["Total_OP_Visits"].ToString();
                    details.New_Patient_Visits = dt.Rows[i]["New_Patient_Visits"].ToString();
                    details.Review_Patient_Visits = dt.Rows[i]["Review_Patient_Visits"].ToString();
                    // Parsing uses the server's current culture to read the text form of the date.
                    // If parsing fails, the catch ends the whole request with only the earlier
                    // rows in the list.
                    Record_Billdate = DateTime.Parse(dt.Rows[i]["Record_Billdate"].ToString());
                    details.New_Registration_Count = dt.Rows[i]["New_Registration_Count"].ToString();
                    details.Video_Consultation = dt.Rows[i]["Video_Consultation"].ToString();
                    details.Master_Health_Checkups = dt.Rows[i]["Master_Health_Checkups"].ToString();
                    details.Total_Admissions = dt.Rows[i]["Total_Admissions"].ToString();
                    details.Regular_Admissions = dt.Rows[i]["Regular_Admissions"].ToString();
                    details.ER_to_IP_Conversion = dt.Rows[i]["ER_to_IP_Conversion"].ToString();
                    details.Others_Admission = dt.Rows[i]["Others_Admission"].ToString();
                    details.Total_Discharge = dt.Rows[i]["Total_Discharge"].ToString();
                    details.Regular_Discharge = dt.Rows[i]["Regular_Discharge"].ToString();
                    details.DAMA = dt.Rows[i]["DAMA"].ToString();
                    details.Death = dt.Rows[i]["Death"].ToString();
                    details.Total_Occupancy = dt.Rows[i]["Total_Occupancy"].ToString();
                    details.ICU_Occupancy = dt.Rows[i]["ICU_Occupancy"].ToString();
                    details.Cradle_Occupancy = dt.Rows[i]["Cradle_Occupancy"].ToString();
                    details.SelfPay_Occupancy = dt.Rows[i]["SelfPay_Occupancy"].ToString();
                    details.Corporate_Occupancy = dt.Rows[i]["Corporate_Occupancy"].ToString();
                    details.Insurance_Occupancy = dt.Rows[i]["Insurance_Occupancy"].ToString();
                    details.Cath_Procedures = dt.Rows[i]["Cath_Procedures"].ToString();
                    details.Total_Surgeries = dt.Rows[i]["Total_Surgeries"].ToString();
                    details.Total_Services_Count = dt.Rows[i]["Total_Services_Count"].ToString();
                    details.Laboratory_Count = dt.Rows[i]["Laboratory_Count"].ToString();
                    details.Radiology_Count = dt.Rows[i]["Radiology_Count"].ToString();
                    details.Cardiology_Count = dt.Rows[i]["Cardiology_Count"].ToString();

                    // "dd-MMM" gives a two-digit day and the abbreviated month name with no year.
                    // Dates from different years in one range therefore show identical labels.
                    details.Date_of_Visit = Record_Billdate.ToString("dd-MMM");
                    // The day name comes straight from the SQL DAYNAME alias, not from
                    // Record_Billdate.
                    details.Day_Name = dt.Rows[i]["DayName"].ToString();


                    jList.Add(details);
                }
            }
            catch (Exception e)
            {

            }
            // Empty list when no rows match or when the failure happens before the loop.
            return jList;
        }

        /// <summary>
        /// Returns up to five outpatient referral types with their visit counts, largest first, for
        /// the posted Location and inclusive date range.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/Get_Referred_Type_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public List<DashboardModel> Get_Referred_Type_Details(DashboardModel q)
        {
            List<DashboardModel> jList = new List<DashboardModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                conn.Open();


                DataTable dt = new DataTable();
                MySqlCommand sqlComm;
                MySqlDataAdapter sda;
                DataSet ds = new DataSet();


                // Only ci_revenue rows with Report_Name 'OutPatients_Visits' and a non-empty
                // referral type are counted. GROUP BY gives one row per type, and LIMIT 5 caps the
                // result. Ties at the fifth place are cut in whatever order MySQL returns them.
                sqlComm = new MySqlCommand("SELECT Revenue_Reffered_Type,count(Revenue_Reffered_Type) as Count FROM revenue_details.ci_revenue where Report_Name='OutPatients_Visits' and Revenue_Reffered_Type!='' and Date(Record_Billdate) between @FromDate and @ToDate and  Branch=@Location  group by Revenue_Reffered_Type order by count(Revenue_Reffered_Type) desc limit 5 ", conn);
                sqlComm.Parameters.AddWithValue("@FromDate", q.FromDate);
                sqlComm.Parameters.AddWithValue("@ToDate", q.ToDate);
                sqlComm.Parameters.AddWithValue("@Location", q.Location);

                sda = new MySqlDataAdapter(sqlComm);
                sda.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DashboardModel details = new DashboardModel();
                    details.SNo = i + 1;

                    // The Revenue_Reffered_Type spelling must match both the column name and the
                    // model property exactly.
                    details.Revenue_Reffered_Type = dt.Rows[i]["Revenue_Reffered_Type"].ToString();
                    // COUNT never yields NULL, so this conversion always receives a number. Count1
                    // holds it as an int, unlike the string-typed counters of the MIS endpoints.
                    details.Count1 = Convert.ToInt32(dt.Rows[i]["Count"]);

                    jList.Add(details);
                }
            }
            catch (Exception e)
            {

            }
            return jList;
        }

        /// <summary>
        /// Returns one entry per calendar month of the server's current year for the posted
        /// Location. Each entry holds the MIS counters summed over that month; FromDate and ToDate
        /// are ignored.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/Get_MTD_MIS_Data_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public List<DashboardModel> Get_MTD_MIS_Data_Details(DashboardModel q)
        {
            List<DashboardModel> jList = new List<DashboardModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                conn.Open();


                DataTable dt = new DataTable();
                MySqlCommand sqlComm;
                MySqlDataAdapter sda;
                DataSet ds = new DataSet();


                DateTime Record_Billdate;

                // The year comes from the database clock via YEAR(NOW()), not from the request.
                // Rows group by MonthName and sort by Month, so January comes first.
                // Record_Billdate is not aggregated, so any date from the month may be returned;
                // only its month is used below.
                sqlComm = new MySqlCommand("SELECT Record_Billdate as Record_Billdate,Sum(Total_OP_Visits) as Total_OP_Visits,Sum(New_Patient_Visits) as New_Patient_Visits,Sum(Review_Patient_Visits) as Review_Patient_Visits,Sum(New_Registration_Count) as New_Registration_Count,Sum(Video_Consultation) as Video_Consultation,Sum(Master_Health_Checkups) as Master_Health_Checkups,Sum(Total_Admissions) as Total_Admissions,Sum(Regular_Admissions) as Regular_Admissions,Sum(ER_to_IP_Conversion) as ER_to_IP_Conversion,Sum(Others_Admission) as Others_Admission,Sum(Total_Discharge) as Total_Discharge,Sum(Regular_Discharge) as Regular_Discharge,Sum(DAMA) as DAMA,Sum(Death) as Death,Sum(Total_Occupancy) as Total_Occupancy,Sum(ICU_Occupancy) as ICU_Occupancy,Sum(Cradle_Occupancy) as Cradle_Occupancy,Sum(SelfPay_Occupancy) as SelfPay_Occupancy,Sum(Corporate_Occupancy) as Corporate_Occupancy,Sum(Insurance_Occupancy) as Insurance_Occupancy,Sum(Cath_Procedures) as Cath_Procedures,Sum(Total_Surgeries) as Total_Surgeries,Sum(Total_Services_Count) as Total_Services_Count,Sum(Laboratory_Count) as Laboratory_Count,Sum(Radiology_Count) Radiology_Count,Sum(Cardiology_Count) as Cardiology_Count FROM revenue_details.mis_data where Year(Record_Billdate) = (SELECT YEAR(NOW())) and Branch = @Location group by MonthName(Record_Billdate) order by Month(Record_Billdate) ", conn);
                // Only Location is bound. Dates posted by the client have no effect on this query.
                sqlComm.Parameters.AddWithValue("@Location", q.Location);

                sda = new MySqlDataAdapter(sqlComm);
                sda.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DashboardModel details = new DashboardModel();
                    details.SNo = i + 1;

                    // Values are SUM results rendered as strings. A month whose rows are all NULL
                    // for a column sums to NULL and becomes an empty string.
                    details.Total_OP_Visits = dt.Rows[i]["Total_OP_Visits"].ToString();
                    details.New_Patient_Visits = dt.Rows[i]["New_Patient_Visits"].ToString();
                    details.Review_Patient_Visits = dt.Rows[i]["Review_Patient_Visits"].ToString();
                    details.New_Registration_Count = dt.Rows[i]["New_Registration_Count"].ToString();
                    details.Video_Consultation = dt.Rows[i]["Video_Consultation"].ToString();
                    details.Master_Health_Checkups = dt.Rows[i]["Master_Health_Checkups"].ToString();
                    details.Total_Admissions = dt.Rows[i]["Total_Admissions"].ToString();
                    details.Regular_Admissions = dt.Rows[i]["Regular_Admissions"].ToString();
                    details.ER_to_IP_Conversion = dt.Rows[i]["ER_to_IP_Conversion"].ToString();
                    details.Others_Admission = dt.Rows[i]["Others_Admission"].ToString();
                    details.Total_Discharge = dt.Rows[i]["Total_Discharge"].ToString();
                    details.Regular_Discharge = dt.Rows[i]["Regular_Discharge"].ToString();
                    details.DAMA = dt.Rows[i]["DAMA"].ToString();
                    details.Death = dt.Rows[i]["Death"].ToString();
                    details.Total_Occupancy = dt.Rows[i]["Total_Occupancy"].ToString();
                    details.ICU_Occupancy = dt.Rows[i]["ICU_Occupancy"].ToString();
                    details.Cradle_Occupancy = dt.Rows[i]["Cradle_Occupancy"].ToString();
                    details.SelfPay_Occupancy = dt.Rows[i]["SelfPay_Occupancy"].ToString();
                    details.Corporate_Occupancy = dt.Rows[i]["Corporate_Occupancy"].ToString();
                    details.Insurance_Occupancy = dt.Rows[i]["Insurance_Occupancy"].ToString();
                    details.Cath_Procedures = dt.Rows[i]["Cath_Procedures"].ToString();
                    details.Total_Surgeries = dt.Rows[i]["Total_Surgeries"].ToString();
                    details.Total_Services_Count = dt.Rows[i]["Total_Services_Count"].ToString();
                    details.Laboratory_Count = dt.Rows[i]["Laboratory_Count"].ToString();
                    details.Radiology_Count = dt.Rows[i]["Radiology_Count"].ToString();
                    details.Cardiology_Count = dt.Rows[i]["Cardiology_Count"].ToString();

                    // The date is parsed only to recover the month; the day and year of whichever
                    // row MySQL picked do not matter.
                    Record_Billdate = DateTime.Parse(dt.Rows[i]["Record_Billdate"].ToString());

                    // "MMM" yields only the abbreviated month name, which becomes the label for
                    // the monthly point.
                    details.Date_of_Visit = Record_Billdate.ToString("MMM");


                    jList.Add(details);
                }
            }
            catch (Exception e)
            {

            }
            return jList;
        }

        /// <summary>
        /// Returns every mis_finance column for the posted Location and inclusive date range, one
        /// entry per row ordered by Date.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/Get_MIS_Finance_Data_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public List<DashboardModel> Get_MIS_Finance_Data_Details(DashboardModel q)
        {
            List<DashboardModel> jList = new List<DashboardModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                conn.Open();


                DataTable dt = new DataTable();
                MySqlCommand sqlComm;
                MySqlDataAdapter sda;
                DataSet ds = new DataSet();

                DateTime Date;

                // SELECT * means the mapping below depends on these exact column names. A renamed
                // column throws on lookup and stops the list at that row.
                sqlComm = new MySqlCommand("SELECT * FROM revenue_details.mis_finance where Date(Date) between @FromDate and @ToDate and  Location=@Location order by Date ", conn);
                sqlComm.Parameters.AddWithValue("@FromDate", q.FromDate);
                sqlComm.Parameters.AddWithValue("@ToDate", q.ToDate);
                sqlComm.Parameters.AddWithValue("@Location", q.Location);

                sda = new MySqlDataAdapter(sqlComm);
                // The DataSet table name is unused, as in the other endpoints; only Tables[0] is
                // read.
                sda.Fill(ds, "mis_finance");
                dt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DashboardModel details = new DashboardModel();
                    details.SNo = i + 1;

                    // All finance amounts are copied as raw strings with no rounding. Number
                    // formatting is left to the client.
                    details.Net_Revenue = dt.Rows[i]["Net_Revenue"].ToString();
                    details.OP_Net_Revenue_Total = dt.Rows[i]["OP_Net_Revenue_Total"].ToString();
                    details.OP_SelfPay = dt.Rows[i]["OP_SelfPay"].ToString();
                    details.OP_Credit = dt.Rows[i]["OP_Credit"].ToString();
                    details.IP_Net_Revenue_Total = dt.Rows[i]["IP_Net_Revenue_Total"].ToString();
                    details.IP_SelfPay = dt.Rows[i]["IP_SelfPay"].ToString();
                    details.IPCredit = dt.Rows[i]["IPCredit"].ToString();
                    details.International_Net_Revenue = dt.Rows[i]["International_Net_Revenue"].ToString();
                    details.IPS_OP_International = dt.Rows[i]["IPS_OP_International"].ToString();
                    details.IPS_IP_International = dt.Rows[i]["IPS_IP_International"].ToString();
                    details.OP_Pharmacy = dt.Rows[i]["OP_Pharmacy"].ToString();
                    details.IP_Pharmacy = dt.Rows[i]["IP_Pharmacy"].ToString();
                    // Location is returned only by this finance endpoint, copied from the row
                    // rather than the request.
                    details.Location = dt.Rows[i]["Location"].ToString();

                    // A local named Date shadows nothing here but has the same name as the SQL
                    // column it is parsed from.
                    Date = DateTime.Parse(dt.Rows[i]["Date"].ToString());

                    // Same day-and-month label format as the daily MIS endpoint.
                    details.Date_of_Visit = Date.ToString("dd-MMM");


                    jList.Add(details);
                }
            }
            catch (Exception e)
            {

            }
            return jList;
        }

        /// <summary>
        /// Monthly totals of the finance columns for the server's current year and the posted
        /// Location. This is the finance counterpart of Get_MTD_MIS_Data_Details, and FromDate and
        /// ToDate are ignored.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/Get_MTD_MIS_Finance_Data_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public List<DashboardModel> Get_MTD_MIS_Finance_Data_Details(DashboardModel q)
        {
            List<DashboardModel> jList = new List<DashboardModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                conn.Open();


                DataTable dt = new DataTable();
                MySqlCommand sqlComm;
                MySqlDataAdapter sda;
                DataSet ds = new DataSet();

                DateTime Date;

                // Grouping by MonthName and ordering by Month gives at most twelve rows. The year
                // comes from the database clock. The non-aggregated Date column supplies only the
                // month used for the label.
                sqlComm = new MySqlCommand("SELECT Date,Sum(Net_Revenue) as 'Net_Revenue',Sum(OP_Net_Revenue_Total) as 'OP_Net_Revenue_Total',Sum(OP_SelfPay) as 'OP_SelfPay',Sum(OP_Credit) as 'OP_Credit', Sum(IP_Net_Revenue_Total) as 'IP_Net_Revenue_Total', Sum(IP_SelfPay) as 'IP_SelfPay', Sum(IPCredit) as 'IPCredit', Sum(International_Net_Revenue) as 'International_Net_Revenue', Sum(IPS_OP_International) as 'IPS_OP_International', Sum(IPS_IP_International) as 'IPS_IP_International', Sum(OP_Pharmacy) as 'OP_Pharmacy', Sum(IP_Pharmacy) as 'IP_Pharmacy'  FROM revenue_details.mis_finance where Year(Date) = (SELECT YEAR(NOW())) and Location = @Location group by MonthName(Date) order by Month(Date) ", conn);
                sqlComm.Parameters.AddWithValue("@Location", q.Location);



                sda = new MySqlDataAdapter(sqlComm);
                sda.Fill(ds, "mis_finance");
                dt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DashboardModel details = new DashboardModel();
                    details.SNo = i + 1;

                    // Sums are copied as strings, so a month where every value is NULL for a
                    // column produces an empty string.
                    details.Net_Revenue = dt.Rows[i]["Net_Revenue"].ToString();
                    details.OP_Net_Revenue_Total = dt.Rows[i]["OP_Net_Revenue_Total"].ToString();
                    details.OP_SelfPay = dt.Rows[i]["OP_SelfPay"].ToString();
                    details.OP_Credit = dt.Rows[i]["OP_Credit"].ToString();
                    details.IP_Net_Revenue_Total = dt.Rows[i]["IP_Net_Revenue_Total"].ToString();
                    details.IP_SelfPay = dt.Rows[i]["IP_SelfPay"].ToString();
                    details.IPCredit = dt.Rows[i]["IPCredit"].ToString();
                    details.International_Net_Revenue = dt.Rows[i]["International_Net_Revenue"].ToString();
                    details.IPS_OP_International = dt.Rows[i]["IPS_OP_International"].ToString();
                    details.IPS_IP_International = dt.Rows[i]["IPS_IP_International"].ToString();
                    details.OP_Pharmacy = dt.Rows[i]["OP_Pharmacy"].ToString();
                    details.IP_Pharmacy = dt.Rows[i]["IP_Pharmacy"].ToString();



                    // Only the month of this parsed date is used, so which row's date MySQL
                    // returned does not matter.
                    Date = DateTime.Parse(dt.Rows[i]["Date"].ToString());

                    // The label is the abbreviated month name alone.
                    details.Date_of_Visit = Date.ToString("MMM");


                    jList.Add(details);
                }
            }
            catch (Exception e)
            {

            }
            return jList;
        }

        /// <summary>
        /// Returns the live snapshot rows for the posted Location as read from mis_live_data, with
        /// counts as ints and revenues as rounded doubles.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/Get_Live_MIS_Data")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public List<DashboardModel> Get_Live_MIS_Data(DashboardModel q)
        {
            List<DashboardModel> jList = new List<DashboardModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                conn.Open();


                DataTable dt = new DataTable();
                MySqlCommand sqlComm;
                MySqlDataAdapter sda;
                DataSet ds = new DataSet();

                // No date or time filter is applied; every row for the location with a non-empty
                // OP_Count is returned. There is no ORDER BY, so row order is whatever MySQL
                // returns.
                sqlComm = new MySqlCommand("SELECT * FROM revenue_details.mis_live_data where OP_Count!='' and Location=@Location ", conn);
                sqlComm.Parameters.AddWithValue("@Location", q.Location);

                sda = new MySqlDataAdapter(sqlComm);
                sda.Fill(ds, "mis_live_data");
                dt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DashboardModel details = new DashboardModel();
                    details.SNo = i + 1;

                    details.Time = dt.Rows[i]["Time"].ToString();
                    // OP_Count, IP_Count and Total_Count are converted with Convert.ToInt32. A
                    // NULL or non-numeric value throws, and the catch then returns only the rows
                    // mapped before it.
                    details.OP_Count = Convert.ToInt32(dt.Rows[i]["OP_Count"]);
                    // OP and IP revenue are rounded to 2 decimals. For example, 1234.567 becomes
                    // 1234.57.
                    details.OP_Revenue = Math.Round( Convert.ToDouble(dt.Rows[i]["OP_Revenue"]),2);
                    details.IP_Count = Convert.ToInt32(dt.Rows[i]["IP_Count"]);
                    details.IP_Revenue = Math.Round(Convert.ToDouble(dt.Rows[i]["IP_Revenue"]), 2);

                    // A NULL ER_Count sets both ER fields to zero. ER_Revenue is read only when
                    // ER_Count is present.
                    if (dt.Rows[i]["ER_Count"] != DBNull.Value)
                    {
                        details.ER_Count = Convert.ToInt32(dt.Rows[i]["ER_Count"]);
                        // ER revenue is rounded to 3 decimals here, while the other revenues use
                        // 2.
                        details.ER_Revenue = Math.Round(Convert.ToDouble(dt.Rows[i]["ER_Revenue"]), 3);
                    }
                    else
                    {
                        details.ER_Count = 0;
                        details.ER_Revenue = 0;
                    }
                    
                    // Total_Count and Total_Revenue are read from the row, not summed from the OP,
                    // IP and ER values.
                    details.Total_Count = Convert.ToInt32(dt.Rows[i]["Total_Count"]);
                    details.Total_Revenue = Math.Round(Convert.ToDouble(dt.Rows[i]["Total_Revenue"]), 2);

                    jList.Add(details);
                }
            }
            catch (Exception e)
            {

            }
            return jList;
        }

        /// <summary>
        /// Reads the same live rows as Get_Live_MIS_Data but turns them into per-interval figures.
        /// It assumes each row holds running totals.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/Get_Live_MIS_Data_for_Hourly")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public List<DashboardModel> Get_Live_MIS_Data_for_Hourly(DashboardModel q)
        {
            List<DashboardModel> jList = new List<DashboardModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                conn.Open();


                DataTable dt = new DataTable();
                MySqlCommand sqlComm;
                MySqlDataAdapter sda;
                DataSet ds = new DataSet();

                // The differences below depend on row order. The query has no ORDER BY, so they
                // follow whatever order MySQL returns.
                sqlComm = new MySqlCommand("SELECT * FROM revenue_details.mis_live_data where OP_Count!='' and Location=@Location ", conn);
                sqlComm.Parameters.AddWithValue("@Location", q.Location);

                sda = new MySqlDataAdapter(sqlComm);
                sda.Fill(ds, "mis_live_data");
                dt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DashboardModel details = new DashboardModel();
                    details.SNo = i + 1;

                    // The first row has no predecessor, so its values are reported as they are,
                    // using the same rounding and ER null handling as Get_Live_MIS_Data.
                    if (i == 0)
                    {
                        details.Time = dt.Rows[i]["Time"].ToString();
                        details.OP_Count = Convert.ToInt32(dt.Rows[i]["OP_Count"]);
                        details.OP_Revenue = Math.Round(Convert.ToDouble(dt.Rows[i]["OP_Revenue"]), 2);
                        details.IP_Count = Convert.ToInt32(dt.Rows[i]["IP_Count"]);
                        details.IP_Revenue = Math.Round(Convert.ToDouble(dt.Rows[i]["IP_Revenue"]), 2);

                        if (dt.Rows[i]["ER_Count"] != DBNull.Value)
                        {
                            details.ER_Count = Convert.ToInt32(dt.Rows[i]["ER_Count"]);
                            details.ER_Revenue = Math.Round(Convert.ToDouble(dt.Rows[i]["ER_Revenue"]), 3);
                        }
                        else
                        {
                            details.ER_Count = 0;
                            details.ER_Revenue = 0;
                        }

                        details.Total_Count = Convert.ToInt32(dt.Rows[i]["Total_Count"]);
                        details.Total_Revenue = Math.Round(Convert.ToDouble(dt.Rows[i]["Total_Revenue"]), 2);
                    }
                    else
                    {
                        // Each later row reports its value minus the previous row's value. For
                        // example, an OP_Count of 55 after 40 gives 15. A drop between rows gives
                        // a negative result, which is passed through as is.
                        details.Time = dt.Rows[i]["Time"].ToString();
                        // A NULL ER_Count on either row counts as 0. For example, a NULL previous
                        // value and a current 7 gives 7.
                        details.ER_Count = (dt.Rows[i]["ER_Count"] != DBNull.Value ? Convert.ToInt32(dt.Rows[i]["ER_Count"]) : 0) - (dt.Rows[i - 1]["ER_Count"] != DBNull.Value ? Convert.ToInt32(dt.Rows[i - 1]["ER_Count"]) : 0);
                        // Both ER revenues are rounded to 2 decimals before subtracting, and the
                        // difference is rounded again. For example, 1200.456 becomes 1200.46,
                        // minus 1000.10 gives 200.36.
                        details.ER_Revenue = Math.Round((dt.Rows[i]["ER_Revenue"] != DBNull.Value ? Math.Round(Convert.ToDouble(dt.Rows[i]["ER_Revenue"]), 2) : 0) - (dt.Rows[i - 1]["ER_Revenue"] != DBNull.Value ? Math.Round(Convert.ToDouble(dt.Rows[i - 1]["ER_Revenue"]), 2) : 0), 2);
                        details.OP_Count = Convert.ToInt32(dt.Rows[i]["OP_Count"]) - Convert.ToInt32(dt.Rows[i - 1]["OP_Count"]);
                        // Rounding each side first keeps floating-point noise out of the result.
                        // Without the outer round, 0.3 − 0.1 would give 0.19999999999999998
                        // instead of 0.2.
                        details.OP_Revenue = Math.Round(Math.Round(Convert.ToDouble(dt.Rows[i]["OP_Revenue"]), 2) - Math.Round(Convert.ToDouble(dt.Rows[i - 1]["OP_Revenue"]), 2), 2);
                        details.IP_Count = Convert.ToInt32(dt.Rows[i]["IP_Count"]) - Convert.ToInt32(dt.Rows[i - 1]["IP_Count"]);
                        details.IP_Revenue = Math.Round(Math.Round(Convert.ToDouble(dt.Rows[i]["IP_Revenue"]), 2) - Math.Round(Convert.ToDouble(dt.Rows[i - 1]["IP_Revenue"]), 2), 2);
                        // The total is differenced directly from Total_Count, not rebuilt from the
                        // OP, IP and ER differences.
                        details.Total_Count = Convert.ToInt32(dt.Rows[i]["Total_Count"]) - Convert.ToInt32(dt.Rows[i - 1]["Total_Count"]);
                        details.Total_Revenue = Math.Round(Math.Round(Convert.ToDouble(dt.Rows[i]["Total_Revenue"]), 2) - Math.Round(Convert.ToDouble(dt.Rows[i - 1]["Total_Revenue"]), 2), 2);
                    }
                    // Each entry is added whichever branch filled it. Entry i therefore always
                    // corresponds to row i.
                    jList.Add(details);
                }
            }
            catch (Exception e)
            {

            }
            return jList;
        }

        /// <summary>
        /// Checks the posted credentials against helpdesk_it and returns the same LicenseModel with
        /// ReturnStatus, ReturnMessage and, on success, user details filled in. Every attempt that
        /// passes the first query is written to a log table in doctors_handingover.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/LoginCheck_For_Dashboard")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_For_Dashboard(LicenseModel job)
        {
            MySqlDataReader dr;
            // Two connections are used: this one for the user lookup, and the next one for writing
            // the usage log to a separate database.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlConnection conn_for_Log = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=doctors_handingover"));


            MySqlCommand sqlComm;

            // A user matches only if Blocked is '0' and Dashboard_VALRALIN is '1'. The password is
            // compared as stored, inside the query.
            sqlComm = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and Dashboard_VALRALIN='1' ",conn);
            sqlComm.Parameters.AddWithValue("@UserName", job.UserName);
            sqlComm.Parameters.AddWithValue("@Password", job.Password);

            sqlComm.CommandType = CommandType.Text;
            // This first query runs outside the try, so a connection or query error here reaches
            // the Web API pipeline as an error response.
            conn.Open();
            // COUNT(*) always returns one row. The null guard below only covers a scalar that does
            // not come back.
            object cnt_check = sqlComm.ExecuteScalar();
            if (cnt_check == null)
                cnt_check = 0;
            conn.Close();

            try
            {
                // The scalar goes through ToString and then int, which handles the long that MySQL
                // returns for COUNT.
                int count = Convert.ToInt32(cnt_check.ToString());
                // Exactly one match is required. Zero matches, or two or more rows with the same
                // credentials, take the failure branch.
                if (count == 1)
                {
                    // The status is set before the detail lookup and log insert. An exception in
                    // either still returns ReturnStatus 1 with whatever details were already
                    // filled.
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";

                    // The detail lookup filters on username alone. If several rows share it, the
                    // loop below keeps the values of the last one read.
                    sqlComm = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", conn);
                    sqlComm.Parameters.AddWithValue("@UserName", job.UserName);
                    conn.Open();
                    dr = sqlComm.ExecuteReader();
                    while (dr.Read())
                    {
                        job.EmpName = dr["empname"].ToString();
                        // AdminPriority receives the raw Dashboard_VALRALIN value. After the check
                        // above, that is '1' for the matching row.
                        job.AdminPriority = dr["Dashboard_VALRALIN"].ToString();
                        job.Department = dr["Department"].ToString();
                    }
                    conn.Close();

                    // The log row stores the username, the looked-up name, the database's current
                    // timestamp, an empty password column and 'Success'.
                    sqlComm = new MySqlCommand(" Insert into Login_Usage_log (EmpID,EmpName,Time_of_Use,Password,Login_Details) values(@UserName,@EmpName,(Select current_timestamp()),'','Success' )", conn_for_Log);
                    sqlComm.Parameters.AddWithValue("@UserName", job.UserName);
                    sqlComm.Parameters.AddWithValue("@EmpName", job.EmpName);

                    sqlComm.CommandType = CommandType.Text;
                    conn_for_Log.Open();
                    int n_cnt2 = sqlComm.ExecuteNonQuery();
                    conn_for_Log.Close();
                }
                else
                {
                    // On failure the EmpName logged is whatever the caller posted, since no lookup
                    // was done.
                    sqlComm = new MySqlCommand(" Insert into Login_Usage_log (EmpID,EmpName,Time_of_Use,Password,Login_Details) values(@UserName,@EmpName,(Select current_timestamp()),'','Failure' )", conn_for_Log);
                    sqlComm.Parameters.AddWithValue("@UserName", job.UserName);
                    sqlComm.Parameters.AddWithValue("@EmpName", job.EmpName);

                    sqlComm.CommandType = CommandType.Text;
                    conn_for_Log.Open();
                    int n_cnt2 = sqlComm.ExecuteNonQuery();
                    conn_for_Log.Close();

                    // Status 0 and the message are set only after the log insert succeeds. An
                    // exception there returns the job with ReturnStatus unchanged from the
                    // request.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (Exception ex)
            {

            }

            // The same object that was posted is returned, so any fields the client sent and this
            // method did not set come back unchanged.
            return job;
        }

        /// <summary>
        /// Runs the same top-five outpatient referral query as Get_Referred_Type_Details and maps
        /// it the same way, under its own route.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        [System.Web.Http.Route("api/Dashboard/Get_Referred_Type_for_Revenue")]
        [System.Web.Http.ActionName("CurrentMonth")]

        public List<DashboardModel> Get_Referred_Type_for_Revenue(DashboardModel q)
        {
            List<DashboardModel> jList = new List<DashboardModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));

            try
            {
                conn.Open();


                DataTable dt = new DataTable();
                MySqlCommand sqlComm;
                MySqlDataAdapter sda;
                DataSet ds = new DataSet();


                // The filters are the same as above: 'OutPatients_Visits' rows with a non-empty
                // referral type in the inclusive date range, grouped and ranked by count, limited
                // to five.
                sqlComm = new MySqlCommand("SELECT Revenue_Reffered_Type,count(Revenue_Reffered_Type) as Count FROM revenue_details.ci_revenue where Report_Name='OutPatients_Visits' and Revenue_Reffered_Type!='' and Date(Record_Billdate) between @FromDate and @ToDate and  Branch=@Location  group by Revenue_Reffered_Type order by count(Revenue_Reffered_Type) desc limit 5 ", conn);
                sqlComm.Parameters.AddWithValue("@FromDate", q.FromDate);
                sqlComm.Parameters.AddWithValue("@ToDate", q.ToDate);
                sqlComm.Parameters.AddWithValue("@Location", q.Location);

                sda = new MySqlDataAdapter(sqlComm);
                sda.Fill(ds, "mhc_process_flow_data");
                dt = ds.Tables[0];

                conn.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    DashboardModel details = new DashboardModel();
                    details.SNo = i + 1;

                    details.Revenue_Reffered_Type = dt.Rows[i]["Revenue_Reffered_Type"].ToString();
                    // The count comes from COUNT, so it is never NULL and always fits the int
                    // conversion for realistic row volumes.
                    details.Count1 = Convert.ToInt32(dt.Rows[i]["Count"]);

                    jList.Add(details);
                }
            }
            catch (Exception e)
            {

            }
            // Empty when nothing matches or the query fails, otherwise at most five entries with
            // SNo 1 for the most frequent type.
            return jList;
        }
    }
}
