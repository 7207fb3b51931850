/*
 * Serves the diet module's attender and patient food orders from a MySQL database, from placing an
 * order through billing to printing the bill. Save_Food_Order_Details writes a header through a
 * stored procedure and one line row per item with Status '0'.
 * Get_Attender_Food_Details_for_Edit_Purpose lists those unbilled lines, and the master lookups
 * supply menus and prices. Update_Food_Service_Details bills a UHID, date and session group by
 * giving it the next bill number and setting Status '2'. The print methods then read billed lines
 * back and apply a 5% reduction to prices. Each method builds its own MySqlConnection through
 * CommonClass.getconnection and opens and closes it around each command, so no connection state is
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Data.SqlClient;
using System.DirectoryServices;
using OnlineModel;
using MySql.Data.MySqlClient;
namespace EVVOTEC.Controllers
{
    public partial class DietController : ApiController
    {
        /// <summary>
        /// Static, so one lock object is shared by every DietController instance in the application
        /// domain. Update_Food_Service_Details holds it from reading the highest bill number until
        /// its last update, so two billing requests in the same process cannot read the same
        /// maximum and stamp the same number.
        /// </summary>
        internal static readonly object BillLock = new object();

        /// <summary>
        /// Maps null to an empty string and anything else to its ToString text. Every AddWithValue
        /// call goes through it, so a missing model field binds as '' instead of DBNull. For
        /// example, a null UHID makes a WHERE clause compare against '' rather than fail.
        /// </summary>
        private static string AsSqlText(object value)
        {
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Bills one order group. All attender lines for the given patient type, date, session and
        /// UHID get a new bill number and Status '2'. The matching session flag in
        /// food_order_details is set to '2', and billing user, time and steward are stamped.
        /// Returns the same model with ReturnStatus 1, or 0 if any step throws.
        /// </summary>
        [HttpPost,ActionName("CurrentMonth"), Route("api/Diet/Update_Food_Service_Details")]
        public FoodModel Update_Food_Service_Details(FoodModel q)
        {
            try
            { 

             // The lock spans the maximum lookup and every following update. Releasing it before
             // the updates would let a second caller compute the same Bill_No before the first
             // caller's rows carry it.
             lock (BillLock)
             {
             MySqlConnection connection1 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
             // Next bill number is one past the highest existing one: an empty table gives 0 + 1 =
             // 1, and a highest Bill_No of 41 gives 42. COALESCE covers the empty case, where MAX
             // returns NULL.
             MySqlCommand command1 = new MySqlCommand("Select COALESCE(MAX(Bill_No), 0) + 1  from diet.attender_food_order_details", connection1);
             command1.CommandType = CommandType.Text;
             connection1.Open();
             Object billid = command1.ExecuteScalar();
             // The aggregate query always yields one row, so this only guards a null result; if it
             // were taken, Bill_No would become 0.
             if (billid == null) { billid = 0; }
             connection1.Close();
             // Goes through ToString because ExecuteScalar returns an object whose numeric type
             // depends on the column type.
             int Bill_No = Convert.ToInt32(billid.ToString());
                    
             // Stamps the group for whatever session q.Food_Session names, including a value
             // outside the four handled below. The integer bill number is placed directly into the
             // statement text as a quoted literal.
             command1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2', Bill_No='" + Bill_No + "' where  Patient_Type=@Patient_Type and Food_Date=@Food_Date and Session=@Food_Session and UHID=@UHID", connection1);
             command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
             command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
             command1.Parameters.AddWithValue("@Food_Session", AsSqlText(q.Food_Session));
             command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
             command1.CommandType = CommandType.Text;
             connection1.Open();
             int insertQueryExecuted2 = command1.ExecuteNonQuery();
             // ReturnStatus is set to 1 after each statement, but any exception later jumps to the
             // catch, which overwrites it with 0. The caller only sees 1 when every statement has
             // run.
             q.ReturnStatus = 1;
             connection1.Close();
             // Each branch matches the session by exact, case-sensitive comparison; a session
             // outside these four names gets only the update above. food_order_details keeps one
             // billing column per session, so its update filters by date, UHID and patient type
             // but not by session.
             if (q.Food_Session == "Morning")
             {
                 // Marks the morning billing flag on the patient's order row and records who
                 // billed it, using the database server's current timestamp.
                 command1 = new MySqlCommand("Update diet.food_order_details Set Morning_Billing='2',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()) where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type ", connection1);
                 command1.Parameters.AddWithValue("@Billed_By", AsSqlText(q.Billed_By));
                 command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 command1.CommandType = CommandType.Text;
                 connection1.Open();
                 insertQueryExecuted2 = command1.ExecuteNonQuery();
                 q.ReturnStatus = 1;
                 connection1.Close();
                 // Repeats the Status and Bill_No stamp on the morning attender lines and adds
                 // billing user, time and the assigned steward. The Session='Morning' filter
                 // selects the same rows as the earlier update when the session is Morning.
                 command1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2', Bill_No='" + Bill_No + "',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()),Assigned_Steward=@Steward where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type and Session='Morning' ", connection1);
                 command1.Parameters.AddWithValue("@Billed_By", AsSqlText(q.Billed_By));
                 command1.Parameters.AddWithValue("@Steward", AsSqlText(q.Steward));
                 command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 command1.CommandType = CommandType.Text;
                 connection1.Open();
                 insertQueryExecuted2 = command1.ExecuteNonQuery();
                 q.ReturnStatus = 1;
                 connection1.Close();
             }
             // Same two-step pattern as the morning branch, but for the Lunch_Billing flag and
             // attender lines with Session 'Lunch'.
             if (q.Food_Session == "Lunch")
             {
                 command1 = new MySqlCommand("Update diet.food_order_details Set Lunch_Billing='2',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()) where Food_Date=@Food_Date and UHID=@UHID and Patient_Type = @Patient_Type ", connection1);
                 command1.Parameters.AddWithValue("@Billed_By", AsSqlText(q.Billed_By));
                 command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 command1.CommandType = CommandType.Text;
                 connection1.Open();
                 insertQueryExecuted2 = command1.ExecuteNonQuery();
                 q.ReturnStatus = 1;
                 connection1.Close();
                 command1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2',Bill_No='" + Bill_No + "',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()),Assigned_Steward=@Steward where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type and Session='Lunch'", connection1);
                 command1.Parameters.AddWithValue("@Billed_By", AsSqlText(q.Billed_By));
                 command1.Parameters.AddWithValue("@Steward", AsSqlText(q.Steward));
                 command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 command1.CommandType = CommandType.Text;
                 connection1.Open();
                 insertQueryExecuted2 = command1.ExecuteNonQuery();
                 q.ReturnStatus = 1;
                 connection1.Close();
             }
             // Same two-step pattern for the Evening_Billing flag and attender lines with Session
             // 'Evening'.
             if (q.Food_Session == "Evening")
             {
                 command1 = new MySqlCommand("Update diet.food_order_details Set Evening_Billing='2',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()) where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type", connection1);
                 command1.Parameters.AddWithValue("@Billed_By", AsSqlText(q.Billed_By));
                 command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 command1.CommandType = CommandType.Text;
                 connection1.Open();
                 insertQueryExecuted2 = command1.ExecuteNonQuery();
                 q.ReturnStatus = 1;
                 connection1.Close();
                 command1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2',Bill_No='" + Bill_No + "', Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()),Assigned_Steward=@Steward where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type and Session='Evening'", connection1);
                 command1.Parameters.AddWithValue("@Billed_By", AsSqlText(q.Billed_By));
                 command1.Parameters.AddWithValue("@Steward", AsSqlText(q.Steward));
                 command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 command1.CommandType = CommandType.Text;
                 connection1.Open();
                 insertQueryExecuted2 = command1.ExecuteNonQuery();
                 q.ReturnStatus = 1;
                 connection1.Close();
             }
             // Same two-step pattern for the Dinner_Billing flag and attender lines with Session
             // 'Dinner'.
             if (q.Food_Session == "Dinner")
             {
                 command1 = new MySqlCommand("Update diet.food_order_details Set Dinner_Billing='2',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()) where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type", connection1);
                 command1.Parameters.AddWithValue("@Billed_By", AsSqlText(q.Billed_By));
                 command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 command1.CommandType = CommandType.Text;
                 connection1.Open();
                 insertQueryExecuted2 = command1.ExecuteNonQuery();
                 q.ReturnStatus = 1;
                 connection1.Close();
                 command1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2',Bill_No='" + Bill_No + "', Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()),Assigned_Steward=@Steward where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type and Session='Dinner'", connection1);
                 command1.Parameters.AddWithValue("@Billed_By", AsSqlText(q.Billed_By));
                 command1.Parameters.AddWithValue("@Steward", AsSqlText(q.Steward));
                 command1.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 command1.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 command1.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 command1.CommandType = CommandType.Text;
                 connection1.Open();
                 insertQueryExecuted2 = command1.ExecuteNonQuery();
                 q.ReturnStatus = 1;
                 connection1.Close();
             }

       


            }
             }
            catch (Exception ex) { q.ReturnStatus = 0; }
            // Each statement runs on its own with no transaction around them. If one fails,
            // updates that already ran stay in the database while ReturnStatus reports 0.
            return q;
        }
 
        /// <summary>
        /// Returns the billed (Status '2') item lines of one patient type, date, session and UHID
        /// for printing. Each entry carries a serial number, item name, quantity, stored price, a
        /// price reduced by 5%, and a line total.
        /// </summary>
        [HttpPost, ActionName("CurrentMonth"), Route("api/Diet/Get_Attender_Food_Details_for_Print")]
        public List<FoodModel> Get_Attender_Food_Details_for_Print(FoodModel q)
        {
            List<FoodModel> foodlists = new List<FoodModel>();
             MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));  
            try{
                 DataTable tasks = new DataTable();
                 MySqlCommand cmd = new MySqlCommand("(SELECT ROW_NUMBER() OVER(ORDER BY Order_Details)  AS Sno,Order_Details,Qty,Price FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=@Food_Date and Session=@Food_Session and Status='2' and UHID=@UHID )  ", Connection);
                 cmd.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 cmd.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                 cmd.Parameters.AddWithValue("@Food_Session", AsSqlText(q.Food_Session));
                 cmd.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 Connection.Open();
                 MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                 DataSet ab = new DataSet();
                 da.Fill(ab, "food_menu_master");
                 tasks = ab.Tables[0];
                 for (var i = 0; i < tasks.Rows.Count; i++)
                 {
                     FoodModel iq = new FoodModel();
                     iq.ID = tasks.Rows[i]["Sno"].ToString();
                     iq.Food_Name = tasks.Rows[i]["Order_Details"].ToString();
                     iq.Qty = tasks.Rows[i]["Qty"].ToString();
                     iq.Food_Price = tasks.Rows[i]["Price"].ToString();
                     // Price is the stored price less 5%. For example, "120" gives 120 - 6.0 =
                     // 114.0. A price text Convert.ToInt32 cannot parse, such as one with
                     // decimals, throws and ends the loop; the lines added so far are returned.
                     iq.Price = Convert.ToInt32(iq.Food_Price) - (Convert.ToInt32(iq.Food_Price) * 0.05);
                     // Convert.ToInt32 on the double rounds to the nearest integer, with halves
                     // going to the even neighbour. For example, price 105 becomes 99.75, which
                     // rounds to 100, and 100 × Qty 3 = 300. Price 110 becomes 104.5, which rounds
                     // to 104.
                     iq.Total_Price = Convert.ToInt32(iq.Price) * Convert.ToInt32(iq.Qty);
                     
                     foodlists.Add(iq);
                 }
                 Connection.Close();

            }
            catch (Exception ex) { }
            // Any exception is swallowed, so the caller gets an empty or partial list instead of
            // an error.
            return foodlists;
        }

        /// <summary>
        /// Returns the header details of a UHID's lines for printing: name, bill number, diet,
        /// ward, room, billing user and time, and steward. The date is the database server's
        /// current date, so q.Food_Date is ignored. Status is not filtered, and one entry is
        /// produced per line row, each repeating the same header fields.
        /// </summary>
        [HttpPost, ActionName("CurrentMonth"), Route("api/Diet/Get_Attender_Food_Details_for_Print_New")]
        public List<FoodModel> Get_Attender_Food_Details_for_Print_New(FoodModel q)
        {
            List<FoodModel> foodlists = new List<FoodModel>();
            MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable tasks = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=(Select Current_Date()) and Session=@Food_Session and UHID=@UHID   ", Connection);
                cmd.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                cmd.Parameters.AddWithValue("@Food_Session", AsSqlText(q.Food_Session));
                cmd.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                Connection.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ab = new DataSet();
                da.Fill(ab, "food_menu_master");
                tasks = ab.Tables[0];
                for (var i = 0; i < tasks.Rows.Count; i++)
                {
                    FoodModel iq = new FoodModel();
                    iq.UHID = tasks.Rows[i]["UHID"].ToString();
                    iq.Name = tasks.Rows[i]["Name"].ToString();
                    iq.Bill_No = tasks.Rows[i]["Bill_No"].ToString();
                    iq.Diet_Details = tasks.Rows[i]["Diet_Order"].ToString();
                    iq.Ward_Details = tasks.Rows[i]["Ward_Details"].ToString();
                    iq.Room = tasks.Rows[i]["Room"].ToString();
                    iq.Patient_Type = tasks.Rows[i]["Patient_Type"].ToString();
                    iq.Billed_By = tasks.Rows[i]["Billed_By"].ToString();
                    // Billed_time is parsed with the server's current culture. A NULL Billed_time
                    // becomes an empty string, which DateTime.Parse rejects; the exception stops
                    // the loop, and only rows read before it are returned.
                    DateTime TimeConvert = DateTime.Parse(tasks.Rows[i]["Billed_time"].ToString());
                    // Format is day/month/year with a 12-hour clock and an AM/PM designator.
                    iq.Billed_time = TimeConvert.ToString("dd/MM/yyyy hh:mm tt");
                    iq.Steward = tasks.Rows[i]["Assigned_Steward"].ToString();
                    foodlists.Add(iq);
                }
                Connection.Close();

            }
            catch (Exception ex) { }
            return foodlists;
        }
        /// <summary>
        /// Returns the billed total for a UHID, patient type and session on the server's current
        /// date, both with and without the 5% reduction.
        /// </summary>
        [HttpPost, ActionName("CurrentMonth"), Route("api/Diet/Get_Attender_Food_Details_Sum_Value_for_Print")]
        public List<FoodModel> Get_Attender_Food_Details_Sum_Value_for_Print(FoodModel q)
        {
            List<FoodModel> foodlists = new List<FoodModel>();
           MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try{
                 DataTable tasks = new DataTable();
                 // With SUM and no GROUP BY the query yields a single row. When no line matches,
                 // Price is NULL; its empty text makes Convert.ToInt32 throw, so the caller
                 // receives an empty list.
                 MySqlCommand cmd = new MySqlCommand("SELECT Sum(Price*qty) as 'Price',Qty FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=(Select Current_Date()) and Session=@Food_Session and Status='2' and UHID=@UHID ", Connection);
                 cmd.Parameters.AddWithValue("@Patient_Type", AsSqlText(q.Patient_Type));
                 cmd.Parameters.AddWithValue("@Food_Session", AsSqlText(q.Food_Session));
                 cmd.Parameters.AddWithValue("@UHID", AsSqlText(q.UHID));
                 Connection.Open();
                 MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                 DataSet ab = new DataSet();
                 da.Fill(ab, "food_menu_master");
                 tasks = ab.Tables[0];
                 for (var i = 0; i < tasks.Rows.Count; i++)
                 {
                     FoodModel iq = new FoodModel();
                     iq.Food_Price = tasks.Rows[i]["Price"].ToString();
                     iq.Qty = tasks.Rows[i]["Qty"].ToString();
                     // Example: a summed Price of 300 gives 300 - 15.0 = 285.0.
                     iq.Price = Convert.ToInt32(iq.Food_Price) - (Convert.ToInt32(iq.Food_Price) * 0.05);
                     // Total_Price holds the reduced amount rounded to an integer. Total_Price_New
                     // holds the unreduced sum.
                     iq.Total_Price = Convert.ToInt32(iq.Price);
                     iq.Total_Price_New = Convert.ToInt32(iq.Food_Price);
                     foodlists.Add(iq);
                 }
                 Connection.Close();

            }
            catch (Exception ex) { }
            return foodlists;
        }
       
        /// <summary>
        /// Saves one order. The first list element supplies the header fields for the
        /// Insert_Food_Order_Details procedure. Each element is then inserted as an attender line
        /// with Status '0' and an empty Bill_No; Update_Food_Service_Details fills the bill number
        /// in later. An empty list throws on Food[0], which is caught, so the returned model has no
        /// Order_Id and ReturnStatus is never set to 1.
        /// </summary>
        [HttpPost, ActionName("CurrentMonth"), Route("api/Diet/Save_Food_Order_Details")]
        public FoodModel Save_Food_Order_Details(List<FoodModel> Food)
        {
            FoodModel ftd = new FoodModel();
            try
            {
               MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
               MySqlCommand command = new MySqlCommand("Insert_Food_Order_Details", Connection);
               command.CommandType = CommandType.StoredProcedure;
               command.Parameters.Add(new MySqlParameter("UHID", Food[0].UHID));
               command.Parameters.Add(new MySqlParameter("Name", Food[0].Name));
               command.Parameters.Add(new MySqlParameter("Ward_Details", Food[0].Ward_Details));
               command.Parameters.Add(new MySqlParameter("Room", Food[0].Room));
               command.Parameters.Add(new MySqlParameter("Diet_Order", Food[0].Diet_Order));
               command.Parameters.Add(new MySqlParameter("Patient_Type", Food[0].Patient_Type));
               command.Parameters.Add(new MySqlParameter("IsJainFood", Food[0].Jain_Food));
               command.Parameters.Add(new MySqlParameter("Food_Date", Food[0].Food_Date));
               command.Parameters.Add(new MySqlParameter("Food_Session", Food[0].Food_Session));
               // Passes a char '0' as the status for the header.
               command.Parameters.Add(new MySqlParameter("Status", '0'));
               command.Parameters.Add(new MySqlParameter("Order_Taken_By", Food[0].Ordered_By));
               // The procedure hands back the new order's id through this output parameter. It can
               // be read after ExecuteNonQuery returns.
               command.Parameters.Add(new MySqlParameter("Order_Id", MySqlDbType.Int32));
               command.Parameters["Order_Id"].Direction = ParameterDirection.Output;
               Connection.Open();
               int st = command.ExecuteNonQuery();
               Connection.Close();
               // Item rows are inserted only when the procedure's reported affected count is
               // exactly 1. Any other count skips every item, yet ReturnStatus below still becomes
               // 1.
               if (st == 1)
               {
                   
                   // The order id is returned to the caller only. The line rows below do not carry
                   // it; they relate to the header through UHID, date, session and patient type.
                   ftd.Order_Id = command.Parameters["Order_Id"].Value.ToString();
                   foreach (var item in Food)
                   {
                       // Overwrites the client-supplied price with the attender master price for
                       // the item name. If several master rows match, the last one read wins. If
                       // none match, the client's Food_Price is kept.
                       command = new MySqlCommand("SELECT * FROM diet.food_master_attender where Order_Type='Attender' and Food_Menu=@Order_Details", Connection);
                       command.Parameters.AddWithValue("@Order_Details", AsSqlText(item.Order_Details));
                       Connection.Open();
                       MySqlDataReader q1 = command.ExecuteReader();
                       while (q1.Read())
                       {
                           item.Food_Price = q1["Price"].ToString();
                       }
                       Connection.Close();
                       if(item.Time_of_Service == null){item.Time_of_Service="";}
                       // Each line starts unbilled with Status '0' and an empty Bill_No, and
                       // Ordered_Time comes from the database server's clock. Qty and Price are
                       // bound as text and left to MySQL to convert.
                       command = new MySqlCommand("insert into Attender_food_order_details (Bill_No,UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,IsJainFood,Food_Date,Food_Setup,Session,Order_Details,Order_Remarks,Qty,Price,Status,Ordered_By,Ordered_Time,Attender_Diet,Food_Spice_Level,Time_of_Service,Salt_Level,Location) values ('',@UHID,@Name,@Ward_Details,@Room,@Diet_Order,@Patient_Type,@Jain_Food,@Food_Date,@Food_Setup,@Food_Session,@Order_Details,@Attender_Remarks,@Qty,@Food_Price,'0',@Ordered_By,(Select Current_Timestamp()),@Attender_Diet,@Food_Spice_Level,@Time_of_Service,@Salt_Level,@Location )", Connection);
                       command.Parameters.AddWithValue("@UHID", AsSqlText(item.UHID));
                       command.Parameters.AddWithValue("@Name", AsSqlText(item.Name));
                       command.Parameters.AddWithValue("@Ward_Details", AsSqlText(item.Ward_Details));
                       command.Parameters.AddWithValue("@Room", AsSqlText(item.Room));
                       command.Parameters.AddWithValue("@Diet_Order", AsSqlText(item.Diet_Order));
                       command.Parameters.AddWithValue("@Patient_Type", AsSqlText(item.Patient_Type));
                       command.Parameters.AddWithValue("@Jain_Food", AsSqlText(item.Jain_Food));
                       command.Parameters.AddWithValue("@Food_Date", AsSqlText(item.Food_Date));
                       command.Parameters.AddWithValue("@Food_Setup", AsSqlText(item.Food_Setup));
                       command.Parameters.AddWithValue("@Food_Session", AsSqlText(item.Food_Session));
                       command.Parameters.AddWithValue("@Order_Details", AsSqlText(item.Order_Details));
                       command.Parameters.AddWithValue("@Attender_Remarks", AsSqlText(item.Attender_Remarks));
                       command.Parameters.AddWithValue("@Qty", AsSqlText(item.Qty));
                       command.Parameters.AddWithValue("@Food_Price", AsSqlText(item.Food_Price));
                       command.Parameters.AddWithValue("@Ordered_By", AsSqlText(item.Ordered_By));
                       command.Parameters.AddWithValue("@Attender_Diet", AsSqlText(item.Attender_Diet));
                       command.Parameters.AddWithValue("@Food_Spice_Level", AsSqlText(item.Food_Spice_Level));
                       command.Parameters.AddWithValue("@Time_of_Service", AsSqlText(item.Time_of_Service));
                       command.Parameters.AddWithValue("@Salt_Level", AsSqlText(item.Salt_Level));
                       command.Parameters.AddWithValue("@Location", AsSqlText(item.Location));
                       command.CommandType = CommandType.Text;
                       Connection.Open();
                       int q = command.ExecuteNonQuery();
                       Connection.Close();
                   }
               }
               // Set only after the header and every item insert finish. Any exception before this
               // leaves ReturnStatus unset and is swallowed.
               ftd.ReturnStatus = 1;
            }
            catch (Exception ex) { }
            return ftd;
        }
        /// <summary>
        /// Lists all stewards from steward_details with a serial number, id, employee number and
        /// name. The request model is not read.
        /// </summary>
        [HttpPost, ActionName("CurrentMonth"), Route("api/Diet/Get_Steward_Details")]
        public List<FoodModel> Get_Steward_Details(FoodModel q)
        {
            List<FoodModel> foodlists = new List<FoodModel>();
             MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try{
                 DataTable tasks = new DataTable();
                 MySqlCommand cmd = new MySqlCommand("SELECT * FROM diet.steward_details ", Connection);
                 Connection.Open();
                 MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                 DataSet ab = new DataSet();
                 da.Fill(ab, "steward_details");
                 tasks = ab.Tables[0];
                 for (var i = 0; i < tasks.Rows.Count; i++)
                 {
                     FoodModel iq = new FoodModel();
                     // SNo is the 1-based position in the result, not a database value.
                     iq.SNo = i + 1;
                     iq.ID = tasks.Rows[i]["id"].ToString();
                     iq.EmpNo = tasks.Rows[i]["EmployeeNo"].ToString();
                     iq.Name = tasks.Rows[i]["Name"].ToString();
                     foodlists.Add(iq);
                 }
                 Connection.Close();

            }
            catch (Exception ex) { }
            return foodlists;
        }
        
       /// <summary>
       /// Returns the unbilled (Status '0') lines of every UHID for a date and session, for
       /// editing. Which rows come back depends on q.Patient_Type, matched exactly against the
       /// stored spellings "Attendar Food" and "Patient Food". Any other value returns an empty
       /// list.
       /// </summary>
       [HttpPost, ActionName("CurrentMonth"), Route("api/Diet/Get_Attender_Food_Details_for_Edit_Purpose")]
        public List<FoodModel> Get_Attender_Food_Details_for_Edit_Purpose(FoodModel q)
        {
            List<FoodModel> foodlists = new List<FoodModel>();
            MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable tasks = new DataTable();
                MySqlCommand cmd;
                if (q.Patient_Type == "Attendar Food")
                {
                    cmd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Patient_Type='Attendar Food' and Food_Date=@Food_Date and Session=@Food_Session and Status='0' ", Connection);
                    cmd.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                    cmd.Parameters.AddWithValue("@Food_Session", AsSqlText(q.Food_Session));
                    Connection.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ab = new DataSet();
                    da.Fill(ab, "food_menu_master");
                    tasks = ab.Tables[0];
                    for (var i = 0; i < tasks.Rows.Count; i++)
                    {
                        FoodModel iq = new FoodModel();
                        iq.ID = tasks.Rows[i]["id"].ToString();
                        iq.UHID = tasks.Rows[i]["UHID"].ToString();
                        iq.Name = tasks.Rows[i]["Name"].ToString();
                        iq.Ward_Details = tasks.Rows[i]["Ward_Details"].ToString();
                        iq.Diet_Order = tasks.Rows[i]["Diet_Order"].ToString();
                        iq.Food_Date1 = tasks.Rows[i]["Food_Date"].ToString();
                        // The parsed date is not stored. A Food_Date text that DateTime.Parse
                        // rejects still throws, which ends the list at that row.
                        DateTime Converted_FoodDate = DateTime.Parse(tasks.Rows[i]["Food_Date"].ToString());
                        iq.ID = tasks.Rows[i]["id"].ToString();
                        iq.Qty = tasks.Rows[i]["Qty"].ToString();
                        iq.Food_Session = tasks.Rows[i]["Session"].ToString();
                        iq.Food_Name = tasks.Rows[i]["Order_Details"].ToString();
                        iq.Food_Price = tasks.Rows[i]["Price"].ToString();
                        foodlists.Add(iq);
                    }
                    Connection.Close();
                }
                else if (q.Patient_Type == "Patient Food")
                {
                    // The patient branch reads the same table and filter but does not copy Price
                    // into the result.
                    cmd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Patient_Type='Patient Food' and Food_Date=@Food_Date and Session=@Food_Session and Status='0' ", Connection);
                    cmd.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                    cmd.Parameters.AddWithValue("@Food_Session", AsSqlText(q.Food_Session));
                    Connection.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ab = new DataSet();
                    da.Fill(ab, "food_menu_master");
                    tasks = ab.Tables[0];
                    for (var i = 0; i < tasks.Rows.Count; i++)
                    {
                        FoodModel iq = new FoodModel();
                        iq.ID = tasks.Rows[i]["id"].ToString();
                        iq.UHID = tasks.Rows[i]["UHID"].ToString();
                        iq.Name = tasks.Rows[i]["Name"].ToString();
                        iq.Ward_Details = tasks.Rows[i]["Ward_Details"].ToString();
                        iq.Diet_Order = tasks.Rows[i]["Diet_Order"].ToString();
                        iq.Food_Date1 = tasks.Rows[i]["Food_Date"].ToString();
                        DateTime Converted_FoodDate = DateTime.Parse(tasks.Rows[i]["Food_Date"].ToString());
                        iq.ID = tasks.Rows[i]["id"].ToString();
                        iq.Qty = tasks.Rows[i]["Qty"].ToString();
                        iq.Food_Session = tasks.Rows[i]["Session"].ToString();
                        iq.Food_Name = tasks.Rows[i]["Order_Details"].ToString();
                        foodlists.Add(iq);
                    }
                    Connection.Close();

                }
            }
            catch (Exception ex) { }
            return foodlists;
        }

       /// <summary>
       /// Returns menu choices for an order screen. Patient food comes from the weekday menu and
       /// attender food from the priced attender master.
       /// </summary>
       [HttpPost, ActionName("CurrentMonth"), Route("api/Diet/Get_Patient_Food_Master_Details_For_Edit")]
        public List<FoodModel> Get_Patient_Food_Master_Details_For_Edit(FoodModel q)
        {
            List<FoodModel> foodlists = new List<FoodModel>();
            MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable tasks = new DataTable();
                // Lets MySQL turn the requested date into a weekday name, such as "Monday". An
                // empty or invalid date gives NULL, so q.Day becomes an empty string and the
                // weekday-menu query below finds no rows unless some menu row has an empty Day.
                MySqlCommand cmd = new MySqlCommand("SELECT DAYNAME(@Food_Date)  as Day", Connection);
                cmd.Parameters.AddWithValue("@Food_Date", AsSqlText(q.Food_Date));
                Connection.Open();
                MySqlDataReader id = cmd.ExecuteReader();
                while (id.Read())
                {
                    q.Day = id["Day"].ToString();
                }
                Connection.Close();
                // Patient menus are filtered by menu type and weekday. The attender branch below
                // ignores the day and also returns each item's price. Any other Patient_Type
                // returns an empty list.
                if (q.Patient_Type == "Patient Food")
                {
                    cmd = new MySqlCommand("SELECT * FROM diet.food_menu_master where Menu_Type=@Menu_Type and Day=@Day ", Connection);
                    cmd.Parameters.AddWithValue("@Menu_Type", AsSqlText(q.Menu_Type));
                    cmd.Parameters.AddWithValue("@Day", AsSqlText(q.Day));
                    Connection.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ab = new DataSet();
                    da.Fill(ab, "food_menu_master");
                    tasks = ab.Tables[0];
                    for (var i = 0; i < tasks.Rows.Count; i++)
                    {
                        FoodModel iq = new FoodModel();
                        iq.Food_Name = tasks.Rows[i]["Food_Name"].ToString();
                        iq.Menu_Type = tasks.Rows[i]["Menu_Type"].ToString();
                        foodlists.Add(iq);
                    }
                    Connection.Close();
                }
                else if (q.Patient_Type == "Attendar Food")
                {
                    cmd = new MySqlCommand("SELECT * FROM diet.food_master_attender where Menu_Type=@Menu_Type  ", Connection);
                    cmd.Parameters.AddWithValue("@Menu_Type", AsSqlText(q.Menu_Type));
                    Connection.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ab = new DataSet();
                    da.Fill(ab, "food_menu_master");
                    tasks = ab.Tables[0];
                    for (var i = 0; i < tasks.Rows.Count; i++)
                    {
                        FoodModel iq = new FoodModel();
                        iq.Food_Name = tasks.Rows[i]["Food_Menu"].ToString();
                        iq.Menu_Type = tasks.Rows[i]["Menu_Type"].ToString();
                        iq.Food_Price = tasks.Rows[i]["Price"].ToString();
                        foodlists.Add(iq);
                    }
                    Connection.Close();

                }

            }
            catch (Exception ex) { }
            return foodlists;
        }

        /// <summary>
        /// Looks up an attender menu item by exact name. It returns its stored price and a copy
        /// reduced by 5%, so 80 gives 80 - 4.0 = 76.0. Several master rows with the same name
        /// produce several entries, and no match gives an empty list.
        /// </summary>
        [HttpPost, ActionName("CurrentMonth"), Route("api/Diet/Get_Price_Details")]
        public List<FoodModel> Get_Price_Details(FoodModel q)
        {
            List<FoodModel> foodlists = new List<FoodModel>();
           MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                 DataTable tasks = new DataTable();
                 MySqlCommand cmd = new MySqlCommand("SELECT * FROM diet.food_master_attender where Food_Menu=@Food_Name ", Connection);
                 cmd.Parameters.AddWithValue("@Food_Name", AsSqlText(q.Food_Name));
                 Connection.Open();
                 MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                 DataSet ab = new DataSet();
                 da.Fill(ab, "steward_details");
                 tasks = ab.Tables[0];
                 for (var i = 0; i < tasks.Rows.Count; i++)
                 {
                     FoodModel iq = new FoodModel();
                     iq.Food_Price = tasks.Rows[i]["Price"].ToString();
                     // Uses the same 5% reduction as the print methods, but keeps the result as a
                     // double without rounding.
                     iq.Food_Price_Dummy = Convert.ToInt32(iq.Food_Price) - (Convert.ToInt32(iq.Food_Price) * 0.05);
                     foodlists.Add(iq);
                 }
                 Connection.Close();

            }
            catch (Exception ex) { }
            return foodlists;
        }
    }
}
