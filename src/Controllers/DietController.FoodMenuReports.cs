/*
 * Serves Web API actions that read ward patients, per-session meal-order counts and food menus
 * from MySQL, and that cancel an order. Each action takes a FoodModel as the request body and
 * opens its own MySqlConnection from CommonClass.getconnection. It binds any input values as
 * command parameters, loads the rows into a DataSet or reader, and maps each row into a new
 * FoodModel. The actions share no state apart from that connection helper. Exceptions are caught
 * inside each action, so callers get whatever list was built before the failure, or ReturnStatus 0
 * when cancelling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Data;
using OnlineModel;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

using System.Net.NetworkInformation;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace EVVOTEC.Controllers
{
    public partial class DietController : ApiController
    {
        /// <summary>
        /// Lists patients from the `inpatient expenses` table whose locname is fixed to 'VALRALIN'
        /// and whose ward and room both equal q.Ward_Details and q.Room. If either value does not
        /// match, the list is empty.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Ward_Information_Particular")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Ward_Information_Particular(FoodModel q)
        {
            List<FoodModel> s = new List<FoodModel>();
            // The connection is created before the try block, so an exception thrown while
            // building it is not caught by this action.
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=HIS"));
            try
            {
                cn.Open();
                DataTable dt = new DataTable();

                // The table name contains a space, so it must stay wrapped in backticks for MySQL
                // to parse it.
                MySqlCommand cmd = new MySqlCommand("SELECT *  FROM `inpatient expenses` WHERE locname='VALRALIN' AND  ward=@ward and Room=@room ", cn);
                cmd.Parameters.AddWithValue("@ward", q.Ward_Details);
                cmd.Parameters.AddWithValue("@room", q.Room);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // "food_order_details" only names the DataTable inside the DataSet. The rows come
                // from the inpatient query, and Tables[0] is that single filled table.
                da.Fill(ds, "food_order_details");
                dt = ds.Tables[0];
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    FoodModel m = new FoodModel();

                    // SNo is a 1-based display position, not a database key. The first row (j = 0)
                    // gets SNo 1, the second gets 2, and so on.
                    m.SNo = j + 1;
                    m.Ward_Details = dt.Rows[j]["ward"].ToString();
                    m.UHID = dt.Rows[j]["UHID"].ToString();
                    m.Name = dt.Rows[j]["patientname"].ToString();
                    m.Age = dt.Rows[j]["age"].ToString();
                    m.Room = dt.Rows[j]["Room"].ToString();
                    s.Add(m);
                }
                cn.Close();
            }
            catch (Exception ex) { }
            // After an exception, this returns the rows mapped before the failure, which may be
            // none.
            return s;
        }
        /// <summary>
        /// Cancels in two separate statements with no transaction. The first marks the
        /// food_order_details row whose id equals q.ID. The second marks the
        /// attender_food_order_details rows whose Bill_No equals the same q.ID. If the second
        /// statement throws, ReturnStatus becomes 0, but the first update has already run.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Cancel_Service")]
        [ActionName("CurrentMonth")]

        public FoodModel Cancel_Service(FoodModel q)
        {

            try
            {
                MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                // Status '-1' marks a row as cancelled. Get_Attender_Food_Details only returns
                // rows with Status '0', so rows cancelled here drop out of it. The cancel time
                // comes from the database server's clock, not the caller's.
                MySqlCommand cmd = new MySqlCommand("Update food_order_details set Status='-1',Cancelled_By=@cancelledBy,Cancelled_Time=(Select current_timestamp()) where id=@id", cn);
                cmd.Parameters.AddWithValue("@cancelledBy", q.Cancelled_By);
                cmd.Parameters.AddWithValue("@id", q.ID);
                cmd.CommandType = CommandType.Text;
                cn.Open();
                // The affected-row count is not checked, so ReturnStatus is 1 even when no row has
                // this id.
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                cn.Close();
                // Reuses the same connection object, which can be opened again after Close. The
                // column names here (Cancelled_Remarks, Canceled_By, Canceled_Time) are spelled as
                // this table defines them, which differs from the first table.
                cmd = new MySqlCommand("Update attender_food_order_details set Status='-1',Cancelled_Remarks=@remarks,Canceled_By=@cancelledBy,Canceled_Time=(Select current_timestamp()) where Bill_No=@id", cn);
                cmd.Parameters.AddWithValue("@remarks", q.Cancelled_Remarks);
                cmd.Parameters.AddWithValue("@cancelledBy", q.Cancelled_By);
                cmd.Parameters.AddWithValue("@id", q.ID);
                cmd.CommandType = CommandType.Text;
                cn.Open();
                i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                cn.Close();

            }
            catch (Exception ex) { q.ReturnStatus = 0; }
            // Returns the same object it received, holding the caller's values plus ReturnStatus.
            return q;
        }

            
            /// <summary>
            /// Builds a per-food count report for one date. q.Food_Session selects which of eight
            /// order-detail columns to group by. The eight branches differ only in that column name
            /// and in the Patient_Type filter. A session string that matches no branch returns an
            /// empty list.
            /// </summary>
            [HttpPost]
        [Route("api/Diet/Get_Food_Order_Details_Session_Based_For_Report")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Food_Order_Details_Session_Based_For_Report(FoodModel q)
        {
            List<FoodModel> s = new List<FoodModel>();
            

            MySqlConnection  cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));

            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand();
                if (q.Food_Session == "Early Morning")
                {
                  // Normal is COUNT(*), so it counts every order for that food, Jain ones
                  // included. The CASE has no ELSE, so it yields NULL for non-Jain rows, and COUNT
                  // skips NULLs, which counts only the IsJainFood = 'Yes' rows. Example: 5 'Milk'
                  // orders, 2 of them Jain, gives Normal 5 and Jain Food 2.
                  cmd = new MySqlCommand("Select Early_Morning_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Early_Morning_Order_Details!='' and Food_Date=@foodDate and Patient_Type!='Running Order' group by Early_Morning_Order_Details ", cn);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    // The adapter opens nothing itself here because cn is opened on the next line.
                    // The connection is closed before the rows are mapped, since the DataTable
                    // already holds them in memory.
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    cn.Open();
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_order_details");
                    dt = ds.Tables[0];
                    cn.Close();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        // Numbering restarts at 1 for each report, in the order the grouped rows
                        // arrive.
                        m.SNo = j + 1;
                        m.Food = dt.Rows[j]["Food"].ToString();
                        // The counts are stored as strings. ToString turns the numeric COUNT
                        // results into text such as "5".
                        m.Normal = dt.Rows[j]["Normal"].ToString();
                        m.Jain_Food = dt.Rows[j]["Jain Food"].ToString();
                        s.Add(m);
                    }
                }
                else if (q.Food_Session == "Morning")
                {
                  // Same query shape as the Early Morning branch, grouped on
                  // Morning_Order_Details. Rows with an empty value in that column are left out.
                  cmd = new MySqlCommand("Select Morning_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Morning_Order_Details!='' and Food_Date=@foodDate and Patient_Type!='Running Order' group by Morning_Order_Details ", cn);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    cn.Open();
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_order_details");
                    dt = ds.Tables[0];
                    cn.Close();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        m.SNo = j + 1;
                        m.Food = dt.Rows[j]["Food"].ToString();
                        m.Normal = dt.Rows[j]["Normal"].ToString();
                        m.Jain_Food = dt.Rows[j]["Jain Food"].ToString();
                        s.Add(m);
                    }
                }
                else if (q.Food_Session == "Pre Lunch")
                {
                   // Same shape again, for Pre_Lunch_Order_Details.
                   cmd = new MySqlCommand("Select Pre_Lunch_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Pre_Lunch_Order_Details!='' and Food_Date=@foodDate and Patient_Type!='Running Order' group by Pre_Lunch_Order_Details ", cn);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    cn.Open();
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_order_details");
                    dt = ds.Tables[0];
                    cn.Close();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        m.SNo = j + 1;
                        m.Food = dt.Rows[j]["Food"].ToString();
                        m.Normal = dt.Rows[j]["Normal"].ToString();
                        m.Jain_Food = dt.Rows[j]["Jain Food"].ToString();
                        s.Add(m);
                    }
                }
                else if (q.Food_Session == "Lunch")
                {
                  // Same shape, for Lunch_Order_Details.
                  cmd = new MySqlCommand("Select Lunch_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Lunch_Order_Details!='' and Food_Date=@foodDate and Patient_Type!='Running Order' group by Lunch_Order_Details ", cn);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    cn.Open();
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_order_details");
                    dt = ds.Tables[0];
                    cn.Close();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        m.SNo = j + 1;
                        m.Food = dt.Rows[j]["Food"].ToString();
                        m.Normal = dt.Rows[j]["Normal"].ToString();
                        m.Jain_Food = dt.Rows[j]["Jain Food"].ToString();
                        s.Add(m);
                    }
                }
                else if (q.Food_Session == "Evening")
                {
                  // Same shape, for Evening_Order_Details.
                  cmd = new MySqlCommand("Select Evening_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Evening_Order_Details!='' and Food_Date=@foodDate and Patient_Type!='Running Order' group by Evening_Order_Details ", cn);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    cn.Open();
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_order_details");
                    dt = ds.Tables[0];
                    cn.Close();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        m.SNo = j + 1;
                        m.Food = dt.Rows[j]["Food"].ToString();
                        m.Normal = dt.Rows[j]["Normal"].ToString();
                        m.Jain_Food = dt.Rows[j]["Jain Food"].ToString();
                        s.Add(m);
                    }
                }
                else if (q.Food_Session == "Dinner")
                {
                 // Same shape, for Dinner_Order_Details.
                 cmd = new MySqlCommand("Select Dinner_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Dinner_Order_Details!='' and Food_Date=@foodDate and Patient_Type!='Running Order' group by Dinner_Order_Details ", cn);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    cn.Open();
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_order_details");
                    dt = ds.Tables[0];
                    cn.Close();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        m.SNo = j + 1;
                        m.Food = dt.Rows[j]["Food"].ToString();
                        m.Normal = dt.Rows[j]["Normal"].ToString();
                        m.Jain_Food = dt.Rows[j]["Jain Food"].ToString();
                        s.Add(m);
                    }
                }
                else if (q.Food_Session == "Bed Time")
                {
                  // Same shape, for Bed_Time_Order_Details.
                  cmd = new MySqlCommand("Select Bed_Time_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Bed_Time_Order_Details!='' and Food_Date=@foodDate and Patient_Type!='Running Order' group by Bed_Time_Order_Details ", cn);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    cn.Open();
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_order_details");
                    dt = ds.Tables[0];
                    cn.Close();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        m.SNo = j + 1;
                        m.Food = dt.Rows[j]["Food"].ToString();
                        m.Normal = dt.Rows[j]["Normal"].ToString();
                        m.Jain_Food = dt.Rows[j]["Jain Food"].ToString();
                        s.Add(m);
                    }
                }
                else if (q.Food_Session == "Running Order")
                {
                   // This is the only branch that keeps Patient_Type = 'Running Order'. Every
                   // other session excludes those rows, so running orders are counted only in this
                   // report.
                   cmd = new MySqlCommand("Select Running_Order_Details as 'Food',Count(*) as 'Normal',COUNT((CASE WHEN (IsJainFood = 'Yes') THEN IsJainFood END)) as 'Jain Food' from diet.food_order_details where Running_Order_Details!='' and Food_Date=@foodDate and Patient_Type='Running Order' group by Running_Order_Details ", cn);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    cn.Open();
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_order_details");
                    dt = ds.Tables[0];
                    cn.Close();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        m.SNo = j + 1;
                        m.Food = dt.Rows[j]["Food"].ToString();
                        m.Normal = dt.Rows[j]["Normal"].ToString();
                        m.Jain_Food = dt.Rows[j]["Jain Food"].ToString();
                        s.Add(m);
                    }
                }

            }
            catch (Exception ex) { }
            // Any exception, including a failed open or fill, ends in this return with the rows
            // mapped so far.
            return s;

        }

        /// <summary>
        /// Returns the attender menu rows for one Menu_Type, taking the name from the Food_Menu
        /// column.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Attender_Food_Master_Details")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Attender_Food_Master_Details(FoodModel q)
        {
            List<FoodModel> s = new List<FoodModel>();


            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));

            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM diet.food_master_attender where Menu_Type=@menuType ", cn);
                cmd.Parameters.AddWithValue("@menuType", q.Menu_Type);
                cn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The "food_menu_master" label only names the in-memory table. The rows actually
                // come from food_master_attender.
                da.Fill(ds, "food_menu_master");
                dt = ds.Tables[0];
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    FoodModel m = new FoodModel();
                    // The column is Food_Menu here, but the patient menu action reads Food_Name.
                    // Each mapping follows its own table's column.
                    m.Food_Name = dt.Rows[j]["Food_Menu"].ToString();
                    m.Menu_Type = dt.Rows[j]["Menu_Type"].ToString();
                    s.Add(m);
                }
                cn.Close();

            }
            catch (Exception ex) { }
            return s;

        }

        /// <summary>
        /// Works in two steps. It asks MySQL for the weekday name of q.Food_Date, then loads
        /// food_menu_master rows for that Menu_Type and Day. The menu table is therefore keyed by
        /// weekday name, for example 'Monday', and not by calendar date.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Patient_Food_Master_Details")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Patient_Food_Master_Details(FoodModel q)
        {
            List<FoodModel> s = new List<FoodModel>();
            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));

            try
            {
                DataTable dt = new DataTable();
                // DAYNAME runs on the server, so the weekday name follows the server's conversion
                // of the bound date value.
                MySqlCommand cmd = new MySqlCommand("SELECT DAYNAME(@foodDate)  as Day", cn);
                cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                cn.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                // The query returns one row. If more rows were ever read, the last one would set
                // q.Day.
                while (dr.Read())
                {
                    // Writes the day onto the request object, which the next query then binds as
                    // @day.
                    q.Day = dr["Day"].ToString();
                }
                // Closing the connection also ends the open reader. That must happen before the
                // same connection runs the menu query.
                cn.Close();

                // Both filters must match, so a Menu_Type with no entry for that weekday returns
                // an empty list.
                cmd = new MySqlCommand("SELECT * FROM diet.food_menu_master where Menu_Type=@menuType and Day=@day ", cn);
                cmd.Parameters.AddWithValue("@menuType", q.Menu_Type);
                cmd.Parameters.AddWithValue("@day", q.Day);
                cn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "food_menu_master");
                dt = ds.Tables[0];
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    FoodModel m = new FoodModel();
                    m.Food_Name = dt.Rows[j]["Food_Name"].ToString();
                    m.Menu_Type = dt.Rows[j]["Menu_Type"].ToString();
                    s.Add(m);
                }
                cn.Close();

            }
            catch (Exception ex) { }
            return s;
        }

        /// <summary>
        /// Ignores q entirely. It returns each distinct Food_Menu name among Order_Type =
        /// 'Attender' rows, because GROUP BY Food_Menu collapses repeated names into one row.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Attender_Food_Master_Details_New")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Master_Details_New(FoodModel q)
        {
            List<FoodModel> s = new List<FoodModel>();


            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));

            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM diet.food_master_attender where Order_Type='Attender' group by Food_Menu ", cn);
                cn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "food_menu_master");
                dt = ds.Tables[0];
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    FoodModel m = new FoodModel();

                    // Only the name is mapped; Menu_Type is not set on these results.
                    m.Food_Name = dt.Rows[j]["Food_Menu"].ToString();
                    s.Add(m);
                }
                cn.Close();

            }
            catch (Exception ex) { }
            return s;

        }

        /// <summary>
        /// Returns one UHID's active (Status '0') orders for a session. q.Patient_Type chooses
        /// between a priced attender bill and a patient order list. Any other value returns an
        /// empty list.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Attender_Food_Details")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Attender_Food_Details(FoodModel q)
        {
            List<FoodModel> s = new List<FoodModel>();


            MySqlConnection cn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));

            try
            {
                DataTable dt = new DataTable();
                if (q.Patient_Type == "Attendar Food")
                {
                    // The first SELECT gives one numbered line per item, with Price as the line
                    // total (Price*Qty) and Unit_Price as the stored price. The UNION appends a
                    // single row labelled 'Total Price' that sums the line totals and has empty
                    // Sno, Unit_Price and Qty. Example: 2 teas at 10 and 1 coffee at 15 give lines
                    // of 20 and 15, then a total of 35.
                    MySqlCommand cmd = new MySqlCommand("(SELECT ROW_NUMBER() OVER(ORDER BY Order_Details)  AS Sno,Order_Details,Price*Qty as Price,Price as Unit_Price,Qty FROM diet.attender_food_order_details where Patient_Type='Attendar Food' and UHID=@uhid and  Food_Date=@foodDate and Session=@session and Status='0') union (SELECT '','Total Price', Sum(Price*Qty),'' as Unit_Price,'' FROM diet.attender_food_order_details where Patient_Type = 'Attendar Food' and UHID=@uhid and Food_Date = @foodDate and Session = @session and Status='0') ", cn);
                    cmd.Parameters.AddWithValue("@uhid", q.UHID);
                    cmd.Parameters.AddWithValue("@session", q.Food_Session);
                    cmd.Parameters.AddWithValue("@foodDate", q.Food_Date);
                    cn.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                      // The item rows get their ROW_NUMBER, so ID is "1", "2" and so on. The total
                      // row gets an empty ID.
                      m.ID = dt.Rows[j]["Sno"].ToString();
                        m.Food_Name = dt.Rows[j]["Order_Details"].ToString();
                        m.Qty = dt.Rows[j]["Qty"].ToString();
                        // If no items match, SUM returns NULL on the total row. Convert.ToInt32
                        // then throws on the DBNull, and the catch returns the list built so far.
                        // Decimal prices are rounded to whole numbers here.
                        m.Price = Convert.ToInt32(dt.Rows[j]["Price"]);
                        m.Unit_Price = dt.Rows[j]["Unit_Price"].ToString();
                        s.Add(m);
                    }
                    cn.Close();
                }
                else if (q.Patient_Type == "Patient Food")
                
                {
                    // This branch filters on the server's current date and ignores q.Food_Date, so
                    // it only ever shows today's patient orders.
                    MySqlCommand cmd = new MySqlCommand("SELECT *,ROW_NUMBER() OVER(ORDER BY Order_Details)  AS Sno FROM diet.attender_food_order_details where Patient_Type='Patient Food' and Food_Date=(Select Current_Date()) and Session=@session and UHID=@uhid and Status='0' ", cn);
                    cmd.Parameters.AddWithValue("@session", q.Food_Session);
                    cmd.Parameters.AddWithValue("@uhid", q.UHID);
                    cn.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel m = new FoodModel();
                        m.ID = dt.Rows[j]["Sno"].ToString();
                        // m.ID ends up holding the table's id column, because this assignment and
                        // the later one replace the Sno value set above.
                        m.ID = dt.Rows[j]["id"].ToString();
                        m.UHID = dt.Rows[j]["UHID"].ToString();
                        m.Name = dt.Rows[j]["Name"].ToString();
                        m.Ward_Details = dt.Rows[j]["Ward_Details"].ToString();
                        m.Diet_Order = dt.Rows[j]["Diet_Order"].ToString();
                        // Food_Date1 keeps the date as text, in the format ToString produces for
                        // the stored value.
                        m.Food_Date1 = dt.Rows[j]["Food_Date"].ToString();
                        // DateTime.Parse throws FormatException on a value it cannot read. That
                        // ends the loop through the catch, and the rows mapped so far are
                        // returned.
                        DateTime date = DateTime.Parse(dt.Rows[j]["Food_Date"].ToString());
                        m.ID = dt.Rows[j]["id"].ToString();
                        m.Qty = dt.Rows[j]["Qty"].ToString();
                        // Session is copied back from the row, so it equals the requested
                        // q.Food_Session for every returned item.
                        m.Food_Session = dt.Rows[j]["Session"].ToString();
                        m.Food_Name = dt.Rows[j]["Order_Details"].ToString();
                        s.Add(m);
                    }
                    cn.Close();

                }


            }
            catch (Exception ex) { }
            // Returns an empty list when Patient_Type is neither expected value or when the query
            // fails before any row is mapped.
            return s;

        }
    }
}
