/*
 * Serves the diet module's lookup and report endpoints. One endpoint lists inpatients in a ward
 * and room. Another cancels an order. Others count ordered items per meal session, list menu items
 * by menu type or weekday, and itemise attender or patient food orders. Each endpoint builds its
 * own MySqlConnection from CommonClass.getconnection, runs parameterised SQL, and maps each result
 * row onto a fresh FoodModel; no state is shared between calls. Cancel_Service writes Status '-1'
 * into attender_food_order_details, and Get_Attender_Food_Details reads only Status '0' rows, so
 * cancelled attender orders drop out of that listing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Web.Http;
using MySql.Data.MySqlClient;
using System.Web;
using System.DirectoryServices;
using EVVOTEC.Models;
using System.Web.Http.Cors;
using OnlineModel;
namespace EVVOTEC.Controllers
{
    public partial class DietPMController : ApiController
    {
        /// <summary>
        /// Returns the rows of `inpatient expenses` whose ward and Room equal the request's
        /// Ward_Details and Room, restricted to the fixed locname literal in the query. Each row
        /// becomes a FoodModel carrying ward, UHID, patient name, age and room, numbered in the
        /// order the database returns them.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Ward_Information_Particular")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Ward_Information_Particular(FoodModel q)
        {
            List<FoodModel> result = new List<FoodModel>();
            // This endpoint uses its own connection string, not the diet one used by the other
            // endpoints in this class, so these rows come from a different database.
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection(@"server=172.16.16.73;user id=mgmit;password=<password>;database=HIS"));
            try
            {
                conn.Open();
                DataTable dt3 = new DataTable();
                // Both filters are bound as parameters, so the ward and room text are never
                // spliced into the SQL. A row appears only when both values match exactly.
                MySqlCommand cmd6 = new MySqlCommand(@"SELECT *  FROM `inpatient expenses` WHERE locname='VALRALIN' AND  ward=@Ward_Details and Room=@Room ", conn);
                cmd6.Parameters.AddWithValue("@Ward_Details", q.Ward_Details);
                cmd6.Parameters.AddWithValue("@Room", q.Room);
                MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                DataSet ds3 = new DataSet();
                // The "food_order_details" name only labels the DataSet table. The code reads it
                // back by position through Tables[0], so the name has no effect on which rows are
                // returned.
                adapt3.Fill(ds3, "food_order_details");
                dt3 = ds3.Tables[0];
                for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                {
                    FoodModel predata_Getdata = new FoodModel();
                    // SNo is the 1-based position in the result, e.g. the third patient returned
                    // gets SNo 3.
                    predata_Getdata.SNo = i3 + 1;
                    predata_Getdata.Ward_Details = dt3.Rows[i3]["ward"].ToString();
                    predata_Getdata.UHID = dt3.Rows[i3]["UHID"].ToString();
                    predata_Getdata.Name = dt3.Rows[i3]["patientname"].ToString();
                    predata_Getdata.Age = dt3.Rows[i3]["age"].ToString();                   
                    predata_Getdata.Room = dt3.Rows[i3]["Room"].ToString();
                    result.Add(predata_Getdata);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the original exception with its stack trace, so a
                // database failure reaches the Web API pipeline instead of returning an empty
                // list.
                throw;
            }
            return result;
        }
        /// <summary>
        /// Cancels in two separate UPDATE statements that share one connection object, which is
        /// closed and reopened between them. The first marks the food_order_details row whose id
        /// equals q.ID. The second marks the attender_food_order_details rows whose Bill_No equals
        /// that same q.ID. No transaction spans the two, so if the second statement throws, the
        /// first stays applied and the caller still receives ReturnStatus 0.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Cancel_Service")]
        [ActionName("CurrentMonth")]
        public FoodModel Cancel_Service(FoodModel q)
        {
            try
            {
                MySqlConnection cn2 = new MySqlConnection(CommonClass.getconnection(@"server=localhost;user id=root;database=diet"));
                // The cancel time comes from the database server's current_timestamp(), not from
                // the web server clock. The row is matched on id only.
                MySqlCommand cmd2 = new MySqlCommand(@"Update food_order_details set Status='-1',Cancelled_By=@Cancelled_By,Cancelled_Time=(Select current_timestamp()) where id=@ID", cn2);
                cmd2.Parameters.AddWithValue("@Cancelled_By", q.Cancelled_By);
                cmd2.Parameters.AddWithValue("@ID", q.ID);
                cmd2.CommandType = CommandType.Text;
                cn2.Open();
                // The affected-row count is not inspected, so an ID that matches no row still
                // yields ReturnStatus 1.
                int i2 = cmd2.ExecuteNonQuery();
                q.ReturnStatus = 1;
                cn2.Close();
                // A fresh command replaces the first one, so parameters are not carried over and
                // are added again. This table spells the columns Canceled_By and Canceled_Time and
                // also stores Cancelled_Remarks, which the first table does not receive.
                cmd2 = new MySqlCommand(@"Update attender_food_order_details set Status='-1',Cancelled_Remarks=@Cancelled_Remarks,Canceled_By=@Cancelled_By,Canceled_Time=(Select current_timestamp()) where Bill_No=@ID", cn2);
                cmd2.Parameters.AddWithValue("@Cancelled_Remarks", q.Cancelled_Remarks);
                cmd2.Parameters.AddWithValue("@Cancelled_By", q.Cancelled_By);
                cmd2.Parameters.AddWithValue("@ID", q.ID);
                cmd2.CommandType = CommandType.Text;
                cn2.Open();
                i2 = cmd2.ExecuteNonQuery();
                q.ReturnStatus = 1;


                cn2.Close();
            }
            catch (Exception ex)
            {
                // ReturnStatus 0 is the only failure signal the caller gets; the exception text is
                // not passed back.
                q.ReturnStatus = 0;
            }
            // The request object itself is returned, with only ReturnStatus changed.
            return q;
        }


        /// <summary>
        /// Builds a per-item count for one meal session on one Food_Date. Food_Session selects
        /// which order-details column is grouped. COUNT(*) gives every order of an item as
        /// "Normal", and the CASE yields NULL for non-Jain rows, which COUNT skips, so "Jain Food"
        /// counts only IsJainFood = 'Yes' rows. Example: three Lunch orders of one item, one of
        /// them Jain, give Normal "3" and Jain Food "1"; Normal includes the Jain order.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Order_Details_Session_Based_For_Report")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Details_Session_Based_For_Report(FoodModel q)
        {
            List<FoodModel> result = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection(@"server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt3 = new DataTable();
                MySqlCommand cmd6;
                // Session names are compared with case-sensitive ==, so a value such as "lunch" or
                // an unlisted session matches no branch, and an empty list is returned.
                if (q.Food_Session == "Early Morning")
                {
                    // The != '' test drops empty strings, and it also drops NULLs because NULL
                    // compared with '' is not true. Excluding Patient_Type 'Running Order' keeps
                    // those rows for the Running Order branch alone.
                    cmd6 = new MySqlCommand(@"Select Early_Morning_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Early_Morning_Order_Details!='' and Food_Date=@Food_Date and Patient_Type!='Running Order' group by Early_Morning_Order_Details ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    conn.Open();
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_order_details");
                    dt3 = ds3.Tables[0];
                    conn.Close();
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.SNo = i3 + 1;
                        predata_Getdata.Food = dt3.Rows[i3]["Food"].ToString();
                        // The counts arrive as numbers and are stored as strings on the model.
                        predata_Getdata.Normal = dt3.Rows[i3]["Normal"].ToString();
                        predata_Getdata.Jain_Food = dt3.Rows[i3]["Jain Food"].ToString();
                        result.Add(predata_Getdata);
                    }
                }
                else if(q.Food_Session == "Morning")
                {
                    // Every timed session branch repeats the Early Morning shape; only the grouped
                    // column changes. A new session therefore needs its own branch with the
                    // matching column name in the SELECT, WHERE and GROUP BY.
                    cmd6 = new MySqlCommand(@"Select Morning_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Morning_Order_Details!='' and Food_Date=@Food_Date and Patient_Type!='Running Order' group by Morning_Order_Details ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    conn.Open();
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_order_details");
                    dt3 = ds3.Tables[0];
                    conn.Close();
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.SNo = i3 + 1;
                        predata_Getdata.Food = dt3.Rows[i3]["Food"].ToString();
                        predata_Getdata.Normal = dt3.Rows[i3]["Normal"].ToString();
                        predata_Getdata.Jain_Food = dt3.Rows[i3]["Jain Food"].ToString();
                        result.Add(predata_Getdata);
                    }
                }
                else if (q.Food_Session == "Pre Lunch")
                {
                    cmd6 = new MySqlCommand(@"Select Pre_Lunch_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Pre_Lunch_Order_Details!='' and Food_Date=@Food_Date and Patient_Type!='Running Order' group by Pre_Lunch_Order_Details ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    conn.Open();
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_order_details");
                    dt3 = ds3.Tables[0];
                    conn.Close();
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.SNo = i3 + 1;
                        predata_Getdata.Food = dt3.Rows[i3]["Food"].ToString();
                        predata_Getdata.Normal = dt3.Rows[i3]["Normal"].ToString();
                        predata_Getdata.Jain_Food = dt3.Rows[i3]["Jain Food"].ToString();
                        result.Add(predata_Getdata);
                    }
                }
                else if (q.Food_Session == "Lunch")
                {
                    cmd6 = new MySqlCommand(@"Select Lunch_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Lunch_Order_Details!='' and Food_Date=@Food_Date and Patient_Type!='Running Order' group by Lunch_Order_Details ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    conn.Open();
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_order_details");
                    dt3 = ds3.Tables[0];
                    conn.Close();
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.SNo = i3 + 1;
                        predata_Getdata.Food = dt3.Rows[i3]["Food"].ToString();
                        predata_Getdata.Normal = dt3.Rows[i3]["Normal"].ToString();
                        predata_Getdata.Jain_Food = dt3.Rows[i3]["Jain Food"].ToString();
                        result.Add(predata_Getdata);
                    }
                }
                else if (q.Food_Session == "Evening")
                {
                    cmd6 = new MySqlCommand(@"Select Evening_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Evening_Order_Details!='' and Food_Date=@Food_Date and Patient_Type!='Running Order' group by Evening_Order_Details ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    conn.Open();
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_order_details");
                    dt3 = ds3.Tables[0];
                    conn.Close();
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.SNo = i3 + 1;
                        predata_Getdata.Food = dt3.Rows[i3]["Food"].ToString();
                        predata_Getdata.Normal = dt3.Rows[i3]["Normal"].ToString();
                        predata_Getdata.Jain_Food = dt3.Rows[i3]["Jain Food"].ToString();
                        result.Add(predata_Getdata);
                    }
                }
                else if (q.Food_Session == "Dinner")
                {
                    cmd6 = new MySqlCommand(@"Select Dinner_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Dinner_Order_Details!='' and Food_Date=@Food_Date and Patient_Type!='Running Order' group by Dinner_Order_Details ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    conn.Open();
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_order_details");
                    dt3 = ds3.Tables[0];
                    conn.Close();
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.SNo = i3 + 1;
                        predata_Getdata.Food = dt3.Rows[i3]["Food"].ToString();
                        predata_Getdata.Normal = dt3.Rows[i3]["Normal"].ToString();
                        predata_Getdata.Jain_Food = dt3.Rows[i3]["Jain Food"].ToString();
                        result.Add(predata_Getdata);
                    }
                }
                else if (q.Food_Session == "Bed Time")
                {
                    cmd6 = new MySqlCommand(@"Select Bed_Time_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Bed_Time_Order_Details!='' and Food_Date=@Food_Date and Patient_Type!='Running Order' group by Bed_Time_Order_Details ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    conn.Open();
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_order_details");
                    dt3 = ds3.Tables[0];
                    conn.Close();
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.SNo = i3 + 1;
                        predata_Getdata.Food = dt3.Rows[i3]["Food"].ToString();
                        predata_Getdata.Normal = dt3.Rows[i3]["Normal"].ToString();
                        predata_Getdata.Jain_Food = dt3.Rows[i3]["Jain Food"].ToString();
                        result.Add(predata_Getdata);
                    }
                }
                else if(q.Food_Session == "Running Order")
                {
                    // This branch inverts the Patient_Type filter to = 'Running Order'. Each order
                    // row is therefore counted either here or in the timed sessions, and never in
                    // both.
                    cmd6 = new MySqlCommand(@"Select Running_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Running_Order_Details!='' and Food_Date=@Food_Date and Patient_Type='Running Order' group by Running_Order_Details ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    conn.Open();
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_order_details");
                    dt3 = ds3.Tables[0];
                    conn.Close();
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.SNo = i3 + 1;
                        predata_Getdata.Food = dt3.Rows[i3]["Food"].ToString();
                        predata_Getdata.Normal = dt3.Rows[i3]["Normal"].ToString();
                        predata_Getdata.Jain_Food = dt3.Rows[i3]["Jain Food"].ToString();
                        result.Add(predata_Getdata);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures propagate to the caller unchanged, unlike the master-list endpoints
                // below, which return whatever was collected.
                throw;
            }
            // When the date has no qualifying orders, the list is empty, not null.
            return result;
        }
        /// <summary>
        /// Lists food_master_attender rows whose Menu_Type equals the request's. The table's
        /// Food_Menu column is exposed as Food_Name. Any exception is caught and discarded, so the
        /// caller gets the rows mapped up to that point, or an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Attender_Food_Master_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Master_Details(FoodModel q)
        {
            List<FoodModel> result = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection(@"server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt3 = new DataTable();
                MySqlCommand cmd6 = new MySqlCommand(@"SELECT * FROM diet.food_master_attender where Menu_Type=@Menu_Type ", conn);
                cmd6.Parameters.AddWithValue("@Menu_Type", q.Menu_Type);
                // The connection is opened before Fill. The adapter then uses it as it is and
                // leaves it open, so the explicit Close after the loop is what releases it.
                conn.Open();
                MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                DataSet ds3 = new DataSet();
                adapt3.Fill(ds3, "food_menu_master");
                dt3 = ds3.Tables[0];
                for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                {
                    FoodModel predata_Getdata = new FoodModel();
                    predata_Getdata.Food_Name = dt3.Rows[i3]["Food_Menu"].ToString();
                    predata_Getdata.Menu_Type = dt3.Rows[i3]["Menu_Type"].ToString();
                    result.Add(predata_Getdata);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return result;
        }

        /// <summary>
        /// Works in two dependent steps on one connection. First the database turns Food_Date into
        /// a weekday name with DAYNAME, and that name is written into q.Day. Then food_menu_master
        /// is filtered by Menu_Type and that Day. The first step must run before the second,
        /// because q.Day is only set there. Example: a Food_Date falling on a Monday gives Day
        /// 'Monday', so only that day's menu rows are returned.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Patient_Food_Master_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Patient_Food_Master_Details(FoodModel q)
        {
            List<FoodModel> result = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection(@"server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt3 = new DataTable();
                // The weekday is computed by MySQL, so its spelling follows the server's locale
                // for day names. The Day values stored in food_menu_master must use the same
                // spelling to match.
                MySqlCommand cmd6 = new MySqlCommand(@"SELECT DAYNAME(@Food_Date)  as Day", conn);
                cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                conn.Open();
                MySqlDataReader Da1 = cmd6.ExecuteReader();
                while (Da1.Read())
                {
                    // DAYNAME returns a single row. If the date cannot be read as a date, the
                    // column is NULL, which ToString turns into an empty q.Day, and the second
                    // query then matches only rows whose Day is empty.
                    q.Day = Da1["Day"].ToString();

                }
                // Closing the connection also releases the open reader. That is needed before the
                // second command can run on the same connection, because a MySqlConnection serves
                // only one open reader at a time.
                conn.Close();
                // This is a new command, so only Menu_Type and the computed Day are bound here.
                cmd6 = new MySqlCommand(@"SELECT * FROM diet.food_menu_master where Menu_Type=@Menu_Type and Day=@Day ", conn);
                cmd6.Parameters.AddWithValue("@Menu_Type", q.Menu_Type);
                cmd6.Parameters.AddWithValue("@Day", q.Day);
                conn.Open();
                MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                DataSet ds3 = new DataSet();
                adapt3.Fill(ds3, "food_menu_master");
                dt3 = ds3.Tables[0];
                for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                {
                    FoodModel predata_Getdata = new FoodModel();
                    predata_Getdata.Food_Name = dt3.Rows[i3]["Food_Name"].ToString();
                    predata_Getdata.Menu_Type = dt3.Rows[i3]["Menu_Type"].ToString();
                    result.Add(predata_Getdata);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Lists the distinct attender menu names. GROUP BY Food_Menu collapses repeated names to
        /// one row each, and only the name is copied out. Failures are swallowed and produce an
        /// empty or partial list.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Attender_Food_Master_Details_New")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Master_Details_New(FoodModel q)
        {
            List<FoodModel> result = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection(@"server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt3 = new DataTable();
                MySqlCommand cmd6 = new MySqlCommand(@"SELECT * FROM diet.food_master_attender where Order_Type='Attender' group by Food_Menu ", conn);
                conn.Open();
                MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                DataSet ds3 = new DataSet();
                adapt3.Fill(ds3, "food_menu_master");
                dt3 = ds3.Tables[0];
                for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                {
                    FoodModel predata_Getdata = new FoodModel();
                    predata_Getdata.Food_Name = dt3.Rows[i3]["Food_Menu"].ToString();
                    result.Add(predata_Getdata);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
            }
            return result;
        }

        /// <summary>
        /// Patient_Type picks one of two queries; any other value, including a differently spelled
        /// "Attender Food", returns an empty list. Both queries read only Status '0' rows, so rows
        /// set to '-1' by Cancel_Service are left out. Any exception closes the connection and
        /// returns the rows mapped so far.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Attender_Food_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Details(FoodModel q)
        {
            List<FoodModel> result = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection(@"server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt3 = new DataTable();
                MySqlCommand cmd6;
                if(q.Patient_Type == "Attendar Food")
                {
                    // The UNION appends a summary row to the item rows. It has an empty Sno,
                    // 'Total Price' as its description, and the sum of Price*Qty over the same
                    // filter. Example: item A at 50 with Qty 2 and item B at 30 with Qty 1 give
                    // rows with Price 100 and 30, plus a total row of 130 whose Unit_Price and Qty
                    // are empty.
                    cmd6 = new MySqlCommand(@"(SELECT ROW_NUMBER() OVER(ORDER BY Order_Details)  AS Sno,Order_Details,Price*Qty as Price,Price as Unit_Price,Qty FROM diet.attender_food_order_details where Patient_Type='Attendar Food' and UHID=@UHID and  Food_Date=@Food_Date and Session=@Food_Session and Status='0') union (SELECT '','Total Price', Sum(Price*Qty),'' as Unit_Price,'' FROM diet.attender_food_order_details where Patient_Type = 'Attendar Food' and UHID=@UHID and Food_Date = @Food_Date and Session = @Food_Session and Status='0') ", conn);
                    cmd6.Parameters.AddWithValue("@UHID", q.UHID);
                    cmd6.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                    cmd6.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    conn.Open();
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_menu_master");
                    dt3 = ds3.Tables[0];
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.ID = dt3.Rows[i3]["Sno"].ToString();
                        predata_Getdata.Food_Name = dt3.Rows[i3]["Order_Details"].ToString();
                        predata_Getdata.Qty = dt3.Rows[i3]["Qty"].ToString();

                        // Price is converted to an int, unlike the other fields, which stay
                        // strings. When no items match, the total row's SUM is NULL,
                        // Convert.ToInt32 throws on it, and the catch returns an empty list.
                        predata_Getdata.Price = Convert.ToInt32(dt3.Rows[i3]["Price"]);
                        predata_Getdata.Unit_Price = dt3.Rows[i3]["Unit_Price"].ToString();
                        result.Add(predata_Getdata);
                    }
                    conn.Close();
                }
                else if(q.Patient_Type == "Patient Food")
                {
                    // This branch filters on the database server's current date rather than the
                    // request's Food_Date, and selects every column so that the patient details
                    // below can be copied out.
                    cmd6 = new MySqlCommand(@"SELECT *,ROW_NUMBER() OVER(ORDER BY Order_Details)  AS Sno FROM diet.attender_food_order_details where Patient_Type='Patient Food' and Food_Date=(Select Current_Date()) and Session=@Food_Session and UHID=@UHID and Status='0' ", conn);
                    cmd6.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                    cmd6.Parameters.AddWithValue("@UHID", q.UHID);
                    conn.Open();
                    MySqlDataAdapter adapt3 = new MySqlDataAdapter(cmd6);
                    DataSet ds3 = new DataSet();
                    adapt3.Fill(ds3, "food_menu_master");
                    dt3 = ds3.Tables[0];
                    for (int i3 = 0; i3 < dt3.Rows.Count; i3++)
                    {
                        FoodModel predata_Getdata = new FoodModel();
                        predata_Getdata.ID = dt3.Rows[i3]["Sno"].ToString();
                        // ID is assigned more than once. The last assignment wins, so ID ends up
                        // holding the row's id column, not the ROW_NUMBER Sno.
                        predata_Getdata.ID = dt3.Rows[i3]["id"].ToString();
                        predata_Getdata.UHID = dt3.Rows[i3]["UHID"].ToString();
                        predata_Getdata.Name = dt3.Rows[i3]["Name"].ToString();
                        predata_Getdata.Ward_Details = dt3.Rows[i3]["Ward_Details"].ToString();
                        predata_Getdata.Diet_Order = dt3.Rows[i3]["Diet_Order"].ToString();
                        predata_Getdata.Food_Date1 = dt3.Rows[i3]["Food_Date"].ToString();
                        // DateTime.Parse throws if Food_Date does not parse under the server
                        // culture. The catch then ends the loop, and the rows mapped before it are
                        // returned.
                        DateTime getdt = DateTime.Parse( dt3.Rows[i3]["Food_Date"].ToString());
                        predata_Getdata.ID = dt3.Rows[i3]["id"].ToString();
                        predata_Getdata.Qty = dt3.Rows[i3]["Qty"].ToString();
                        predata_Getdata.Food_Session = dt3.Rows[i3]["Session"].ToString();
                        predata_Getdata.Food_Name = dt3.Rows[i3]["Order_Details"].ToString();
                        result.Add(predata_Getdata);
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Closing here covers the failure path, since the normal Close calls inside each
                // branch are skipped once an exception is thrown.
                conn.Close();
            }
            return result;
        }
    }
}
