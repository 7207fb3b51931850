/*
 * Web API actions that record, list, bill and print meal orders kept in the diet schema, mostly in
 * attender_food_order_details. Save_Food_Order_Details calls a stored procedure for the order
 * header, then inserts one detail row per item with Status '0' and an empty Bill_No, priced from
 * food_master_attender. The edit endpoints list Status '0' rows and the menu items to pick from.
 * Update_Food_Service_Details then gives a patient's rows for one date and session a new bill
 * number, sets Status '2' and marks that session as billed in food_order_details. The print
 * endpoints read these rows back, and several prices are cut by 5% before being returned.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public partial class DietPMController : ApiController
    {
        /// <summary>
        /// Bills one patient's orders for one date and session. It gives all matching rows a single
        /// new bill number and stamps who billed them and when. The result is the request object
        /// itself, with ReturnStatus set to 1 on success or 0 if anything throws.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Update_Food_Service_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Food_Service_Details(FoodModel q)
        {
            // The lock covers the whole body, so reading MAX(Bill_No)+1 and writing that number
            // cannot interleave with other code in this process that takes
            // DietController.BillLock. Without it, two concurrent billings could read the same
            // maximum and share a bill number.
            lock (DietController.BillLock)
            try
            {
                // One connection object is reused for every command below, and each command is
                // bracketed by its own Open and Close.
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));

                // COALESCE turns an empty table's NULL maximum into 0, so the first bill is 1; if
                // the highest Bill_No is 41, this yields 42.
                MySqlCommand com1 = new MySqlCommand("Select COALESCE(MAX(Bill_No), 0) + 1  from diet.attender_food_order_details", con);
                com1.CommandType = CommandType.Text;
                con.Open();
                object get_batch_num1 = com1.ExecuteScalar();
                // A null scalar falls back to 0, so the conversion below still gets a number.
                if (get_batch_num1 == null) get_batch_num1 = 0;
                con.Close();

                // The scalar goes through ToString before Convert.ToInt32, so any numeric type the
                // server returns for MAX+1 is accepted.
                int WorkOrder = Convert.ToInt32(get_batch_num1.ToString());

                // This first pass bills every row for the patient, type, date and session,
                // whatever the session name. The rows-affected count is not checked, so
                // ReturnStatus becomes 1 even when no row matched.
                com1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2', Bill_No='" + WorkOrder + "' where  Patient_Type=@Patient_Type and Food_Date=@Food_Date and Session=@Food_Session and UHID=@UHID", con);
                com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                com1.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                com1.Parameters.AddWithValue("@UHID", q.UHID);

                com1.CommandType = CommandType.Text;
                con.Open();
                int ret1 = com1.ExecuteNonQuery();
                q.ReturnStatus = 1;
                con.Close();
                // The four session branches compare exact, case-sensitive strings. A session
                // spelled any other way gets only the update above, with no billing flag and no
                // Billed_By, Billed_time or steward.
                if (q.Food_Session == "Morning")
                {
                    // Marks the morning column of the patient's daily row in food_order_details as
                    // billed ('2'). The other session columns on that row are left unchanged.
                    com1 = new MySqlCommand("Update diet.food_order_details Set Morning_Billing='2',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()) where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type ", con);
                    com1.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    com1.Parameters.AddWithValue("@UHID", q.UHID);
                    com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    com1.CommandType = CommandType.Text;
                    con.Open();
                    ret1 = com1.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();

                    // This repeats the first update on the same rows, because Session='Morning'
                    // equals q.Food_Session here. It also records the biller, the server timestamp
                    // and the assigned steward.
                    com1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2', Bill_No='" + WorkOrder + "',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()),Assigned_Steward=@Steward where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type and Session='Morning' ", con);
                    com1.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    com1.Parameters.AddWithValue("@Steward", q.Steward);
                    com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    com1.Parameters.AddWithValue("@UHID", q.UHID);
                    com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    com1.CommandType = CommandType.Text;
                    con.Open();
                    ret1 = com1.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();

                }
                // Same two steps as the morning branch, but writing Lunch_Billing and the rows
                // whose Session is 'Lunch'.
                if (q.Food_Session == "Lunch")
                {
                    com1 = new MySqlCommand("Update diet.food_order_details Set Lunch_Billing='2',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()) where Food_Date=@Food_Date and UHID=@UHID and Patient_Type = @Patient_Type ", con);
                    com1.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    com1.Parameters.AddWithValue("@UHID", q.UHID);
                    com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    com1.CommandType = CommandType.Text;
                    con.Open();
                    ret1 = com1.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();

                    com1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2',Bill_No='" + WorkOrder + "',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()),Assigned_Steward=@Steward where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type and Session='Lunch'", con);
                    com1.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    com1.Parameters.AddWithValue("@Steward", q.Steward);
                    com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    com1.Parameters.AddWithValue("@UHID", q.UHID);
                    com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    com1.CommandType = CommandType.Text;
                    con.Open();
                    ret1 = com1.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();
                }
                // Same two steps as the morning branch, for Evening_Billing and Session 'Evening'.
                if (q.Food_Session == "Evening")
                {
                    com1 = new MySqlCommand("Update diet.food_order_details Set Evening_Billing='2',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()) where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type", con);
                    com1.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    com1.Parameters.AddWithValue("@UHID", q.UHID);
                    com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    com1.CommandType = CommandType.Text;
                    con.Open();
                    ret1 = com1.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();

                    com1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2',Bill_No='" + WorkOrder + "', Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()),Assigned_Steward=@Steward where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type and Session='Evening'", con);
                    com1.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    com1.Parameters.AddWithValue("@Steward", q.Steward);
                    com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    com1.Parameters.AddWithValue("@UHID", q.UHID);
                    com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    com1.CommandType = CommandType.Text;
                    con.Open();
                    ret1 = com1.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();
                }
                // Same two steps as the morning branch, for Dinner_Billing and Session 'Dinner'.
                if (q.Food_Session == "Dinner")
                {
                    com1 = new MySqlCommand("Update diet.food_order_details Set Dinner_Billing='2',Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()) where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type", con);
                    com1.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    com1.Parameters.AddWithValue("@UHID", q.UHID);
                    com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    com1.CommandType = CommandType.Text;
                    con.Open();
                    ret1 = com1.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();

                    com1 = new MySqlCommand("Update diet.attender_food_order_details Set Status='2',Bill_No='" + WorkOrder + "', Billed_By=@Billed_By,Billed_time=(Select Current_Timestamp()),Assigned_Steward=@Steward where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type and Session='Dinner'", con);
                    com1.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    com1.Parameters.AddWithValue("@Steward", q.Steward);
                    com1.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    com1.Parameters.AddWithValue("@UHID", q.UHID);
                    com1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    com1.CommandType = CommandType.Text;
                    con.Open();
                    ret1 = com1.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    con.Close();
                }
            }
            catch (Exception ex)
            { q.ReturnStatus = 0; }
            // The caller's object is returned, carrying only the ReturnStatus this method set; the
            // new bill number is not copied onto it.
            return q;
        }

        /// <summary>
        /// Lists the billed (Status '2') items of one patient, type, date and session as numbered
        /// print lines. Each line shows the unit price after a 5% cut and the line total.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Attender_Food_Details_for_Print")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Details_for_Print(FoodModel q)
        {
            List<FoodModel> food_menu_list = new List<FoodModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("(SELECT ROW_NUMBER() OVER(ORDER BY Order_Details)  AS Sno,Order_Details,Qty,Price FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=@Food_Date and Session=@Food_Session and Status='2' and UHID=@UHID )  ", con);
                cmd.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                cmd.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                cmd.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "food_menu_master");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel _alloc_recv_qp = new FoodModel();
                    _alloc_recv_qp.ID = dt.Rows[i]["Sno"].ToString();
                    _alloc_recv_qp.Food_Name = dt.Rows[i]["Order_Details"].ToString();
                    _alloc_recv_qp.Qty = dt.Rows[i]["Qty"].ToString();
                    _alloc_recv_qp.Food_Price = dt.Rows[i]["Price"].ToString();
                    // The stored price is cut by 5%. For example, a Price of "30" gives 30 − 1.5 =
                    // 28.5. Convert.ToInt32 only accepts whole-number text here, so a price string
                    // with a decimal point throws and stops the list.
                    _alloc_recv_qp.Price = Convert.ToInt32(_alloc_recv_qp.Food_Price) - Convert.ToInt32(_alloc_recv_qp.Food_Price) * 0.05;
                    // Convert.ToInt32 on the discounted double rounds half to even before
                    // multiplying. So 28.5 becomes 28, and with Qty 3 the total is 84, not 85.5.
                    _alloc_recv_qp.Total_Price = Convert.ToInt32(_alloc_recv_qp.Price) * Convert.ToInt32(_alloc_recv_qp.Qty);
                    food_menu_list.Add(_alloc_recv_qp);
                }

                // If any row throws, the catch below returns only the items added before it, and
                // this Close is skipped.
                con.Close();
            }
            catch (Exception ex)
            {

            }
            return food_menu_list;
        }

        /// <summary>
        /// Returns header details for a patient's orders in one session, for example bill number,
        /// ward, biller and steward. Food_Date is taken from the database server's current date
        /// rather than from the request. Rows are not filtered by Status.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Attender_Food_Details_for_Print_New")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Details_for_Print_New(FoodModel q)
        {
            List<FoodModel> food_menu_list = new List<FoodModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                // Every matching row is returned, one per ordered item, so the same header fields
                // repeat once for each item.
                MySqlCommand cmd = new MySqlCommand("Select * FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=(Select Current_Date()) and Session=@Food_Session and UHID=@UHID   ", con);
                cmd.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                cmd.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "food_menu_master");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel _alloc_recv_qp = new FoodModel();
                    _alloc_recv_qp.UHID = dt.Rows[i]["UHID"].ToString();
                    _alloc_recv_qp.Name = dt.Rows[i]["Name"].ToString();
                    _alloc_recv_qp.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    _alloc_recv_qp.Diet_Details = dt.Rows[i]["Diet_Order"].ToString();
                    _alloc_recv_qp.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                    _alloc_recv_qp.Room = dt.Rows[i]["Room"].ToString();
                    _alloc_recv_qp.Patient_Type = dt.Rows[i]["Patient_Type"].ToString();
                    _alloc_recv_qp.Billed_By = dt.Rows[i]["Billed_By"].ToString();
                    // A NULL Billed_time (a row not yet billed) becomes an empty string and
                    // DateTime.Parse throws. The catch then returns only the rows read before it.
                    DateTime temp_date = DateTime.Parse(dt.Rows[i]["Billed_time"].ToString());
                    // The format uses a 12-hour clock with an AM/PM marker, e.g. 14:05 on 3 March
                    // becomes "03/03/yyyy 02:05 PM" in that year.
                    _alloc_recv_qp.Billed_time = temp_date.ToString("dd/MM/yyyy hh:mm tt");
                    _alloc_recv_qp.Steward = dt.Rows[i]["Assigned_Steward"].ToString();
                    food_menu_list.Add(_alloc_recv_qp);
                }

                con.Close();
            }
            catch (Exception ex)
            {

            }
            return food_menu_list;
        }

        /// <summary>
        /// Returns the billed total for a patient's session on the server's current date, both
        /// undiscounted and with the 5% cut.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Attender_Food_Details_Sum_Value_for_Print")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Details_Sum_Value_for_Print(FoodModel q)
        {
            List<FoodModel> food_menu_list = new List<FoodModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                // SUM without GROUP BY yields a single row, and Qty comes from the same row set
                // rather than being summed.
                MySqlCommand cmd = new MySqlCommand("SELECT Sum(Price*qty) as 'Price',Qty FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=(Select Current_Date()) and Session=@Food_Session and Status='2' and UHID=@UHID ", con);
                cmd.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                cmd.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "food_menu_master");
                dt = ds.Tables[0];

                // When nothing matches, SUM is NULL and Price becomes an empty string.
                // Convert.ToInt32 then throws, so the returned list is empty rather than holding a
                // zero total.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel _alloc_recv_qp = new FoodModel();
                    _alloc_recv_qp.Food_Price = dt.Rows[i]["Price"].ToString();
                    _alloc_recv_qp.Qty = dt.Rows[i]["Qty"].ToString();
                    // For a sum of 250, Price is 250 − 12.5 = 237.5. Total_Price then rounds it
                    // half to even to 238.
                    _alloc_recv_qp.Price = Convert.ToInt32(_alloc_recv_qp.Food_Price) - Convert.ToInt32(_alloc_recv_qp.Food_Price) * 0.05;
                    _alloc_recv_qp.Total_Price = Convert.ToInt32(_alloc_recv_qp.Price);
                    // Total_Price_New keeps the undiscounted sum, 250 in the example above, so the
                    // caller receives both figures.
                    _alloc_recv_qp.Total_Price_New = Convert.ToInt32(_alloc_recv_qp.Food_Price);
                    food_menu_list.Add(_alloc_recv_qp);
                }

                con.Close();
            }
            catch (Exception ex)
            {

            }
            return food_menu_list;
        }

        /// <summary>
        /// Saves a multi-item order sent as a list. The first element supplies the header fields
        /// for the stored procedure, and every element becomes one detail row. An empty list throws
        /// on Food[0], and the returned object then has no ReturnStatus of 1.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Save_Food_Order_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_Food_Order_Details(List<FoodModel> Food)
        {
            FoodModel min = new FoodModel();
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                // Insert_Food_Order_Details is called as a stored procedure with named parameters.
                // Its Order_Id output is read back after execution.
                MySqlCommand com1 = new MySqlCommand("Insert_Food_Order_Details", con);
                com1.CommandType = CommandType.StoredProcedure;
                com1.Parameters.Add(new MySqlParameter("UHID", Food[0].UHID));
                com1.Parameters.Add(new MySqlParameter("Name", Food[0].Name));
                com1.Parameters.Add(new MySqlParameter("Ward_Details", Food[0].Ward_Details));
                com1.Parameters.Add(new MySqlParameter("Room", Food[0].Room));
                com1.Parameters.Add(new MySqlParameter("Diet_Order", Food[0].Diet_Order));
                com1.Parameters.Add(new MySqlParameter("Patient_Type", Food[0].Patient_Type));
                com1.Parameters.Add(new MySqlParameter("IsJainFood", Food[0].Jain_Food));
                com1.Parameters.Add(new MySqlParameter("Food_Date", Food[0].Food_Date));
                com1.Parameters.Add(new MySqlParameter("Food_Session", Food[0].Food_Session));
                // Status is passed as the character '0', the same unbilled code the detail rows
                // get below.
                com1.Parameters.Add(new MySqlParameter("Status", '0'));
                com1.Parameters.Add(new MySqlParameter("Order_Taken_By", Food[0].Ordered_By));
                com1.Parameters.Add(new MySqlParameter("Order_Id", MySqlDbType.Int32));
                com1.Parameters["Order_Id"].Direction = ParameterDirection.Output;
                con.Open();
                int ret1 = com1.ExecuteNonQuery();
                con.Close();
                // Detail rows are inserted only when the procedure reports exactly one affected
                // row. Otherwise the header call stands alone, yet ReturnStatus is still set to 1
                // below.
                if (ret1 == 1)
                {
                    // The output parameter holds the new order's id once ExecuteNonQuery has
                    // returned, and it is handed back to the caller. The detail rows inserted
                    // below do not store it.
                    min.Order_Id = com1.Parameters["Order_Id"].Value.ToString();
                    foreach (FoodModel child in Food)
                    {
                        // The price is looked up by the item's name among attender menu entries
                        // only.
                        com1 = new MySqlCommand("SELECT * FROM diet.food_master_attender where Order_Type='Attender' and Food_Menu=@Order_Details", con);
                        com1.Parameters.AddWithValue("@Order_Details", child.Order_Details);
                        con.Open();
                        MySqlDataReader ret22 = com1.ExecuteReader();
                        // If several menu rows match, the last one read sets the price. If none
                        // match, Food_Price keeps whatever value the caller sent.
                        while (ret22.Read())
                        {
                            child.Food_Price = ret22["Price"].ToString();
                        }
                        con.Close();
                        // A missing Time_of_Service is stored as an empty string rather than a
                        // database NULL.
                        if(child.Time_of_Service == null) child.Time_of_Service = "";
                        // Each item is inserted with an empty Bill_No and Status '0'.
                        // Update_Food_Service_Details later fills the bill number and sets Status
                        // '2'. Ordered_Time comes from the database server's clock.
                        com1 = new MySqlCommand("insert into Attender_food_order_details (Bill_No,UHID,Name,Ward_Details,Room,Diet_Order,Patient_Type,IsJainFood,Food_Date,Food_Setup,Session,Order_Details,Order_Remarks,Qty,Price,Status,Ordered_By,Ordered_Time,Attender_Diet,Food_Spice_Level,Time_of_Service,Salt_Level,Location) values ('',@UHID,@Name,@Ward_Details,@Room,@Diet_Order,@Patient_Type,@Jain_Food,@Food_Date,@Food_Setup,@Food_Session,@Order_Details,@Attender_Remarks,@Qty,@Food_Price,'0',@Ordered_By,(Select Current_Timestamp()),@Attender_Diet,@Food_Spice_Level,@Time_of_Service,@Salt_Level,@Location )", con);
                        com1.Parameters.AddWithValue("@UHID", child.UHID);
                        com1.Parameters.AddWithValue("@Name", child.Name);
                        com1.Parameters.AddWithValue("@Ward_Details", child.Ward_Details);
                        com1.Parameters.AddWithValue("@Room", child.Room);
                        com1.Parameters.AddWithValue("@Diet_Order", child.Diet_Order);
                        com1.Parameters.AddWithValue("@Patient_Type", child.Patient_Type);
                        com1.Parameters.AddWithValue("@Jain_Food", child.Jain_Food);
                        com1.Parameters.AddWithValue("@Food_Date", child.Food_Date);
                        com1.Parameters.AddWithValue("@Food_Setup", child.Food_Setup);
                        com1.Parameters.AddWithValue("@Food_Session", child.Food_Session);
                        com1.Parameters.AddWithValue("@Order_Details", child.Order_Details);
                        com1.Parameters.AddWithValue("@Attender_Remarks", child.Attender_Remarks);
                        com1.Parameters.AddWithValue("@Qty", child.Qty);
                        com1.Parameters.AddWithValue("@Food_Price", child.Food_Price);
                        com1.Parameters.AddWithValue("@Ordered_By", child.Ordered_By);
                        com1.Parameters.AddWithValue("@Attender_Diet", child.Attender_Diet);
                        com1.Parameters.AddWithValue("@Food_Spice_Level", child.Food_Spice_Level);
                        com1.Parameters.AddWithValue("@Time_of_Service", child.Time_of_Service);
                        com1.Parameters.AddWithValue("@Salt_Level", child.Salt_Level);
                        com1.Parameters.AddWithValue("@Location", child.Location);
                        com1.CommandType = CommandType.Text;
                        con.Open();
                        ret1 = com1.ExecuteNonQuery();
                        con.Close();
                    }
                }
                // This runs whenever no exception occurred, whether or not the detail rows were
                // written.
                min.ReturnStatus = 1;

            }
            catch (Exception ex)
            { }
            // On any exception the catch swallows it, and the object returns with only the fields
            // set before the failure.
            return min;
        }

        /// <summary>
        /// Lists every row of steward_details with a 1-based serial number. The request argument is
        /// not used.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Steward_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Steward_Details(FoodModel q)
        {
            List<FoodModel> food_menu_list = new List<FoodModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM diet.steward_details ", con);
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "steward_details");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel _alloc_recv_qp = new FoodModel();
                    // SNo is the list position plus one, so the first steward is 1 regardless of
                    // its stored id.
                    _alloc_recv_qp.SNo = i + 1;
                    _alloc_recv_qp.ID = dt.Rows[i]["id"].ToString();
                    _alloc_recv_qp.EmpNo = dt.Rows[i]["EmployeeNo"].ToString();
                    _alloc_recv_qp.Name = dt.Rows[i]["Name"].ToString();
                    food_menu_list.Add(_alloc_recv_qp);
                }

                con.Close();
            }
            catch (Exception ex)
            {

            }
            return food_menu_list;
        }

        /// <summary>
        /// Lists unbilled (Status '0') items of one patient type for a date and session, across all
        /// patients, for editing. Patient types other than the two exact strings give an empty
        /// list.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Attender_Food_Details_for_Edit_Purpose")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Details_for_Edit_Purpose(FoodModel q)
        {
            List<FoodModel> food_menu_list = new List<FoodModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd;


                // The match is exact, including the spelling "Attendar Food", which is also the
                // literal stored in Patient_Type.
                if (q.Patient_Type == "Attendar Food")
                {
                    // There is no UHID filter, so rows for every patient of this type on that date
                    // and session are returned.
                    cmd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Patient_Type='Attendar Food' and Food_Date=@Food_Date and Session=@Food_Session and Status='0' ", con);
                    cmd.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    cmd.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel _alloc_recv_qp = new FoodModel();
                        _alloc_recv_qp.ID = dt.Rows[i]["id"].ToString();
                        _alloc_recv_qp.UHID = dt.Rows[i]["UHID"].ToString();
                        _alloc_recv_qp.Name = dt.Rows[i]["Name"].ToString();
                        _alloc_recv_qp.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                        _alloc_recv_qp.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();
                        _alloc_recv_qp.Food_Date1 = dt.Rows[i]["Food_Date"].ToString();
                        DateTime temp_date = DateTime.Parse(dt.Rows[i]["Food_Date"].ToString());
                        _alloc_recv_qp.ID = dt.Rows[i]["id"].ToString();
                        _alloc_recv_qp.Qty = dt.Rows[i]["Qty"].ToString();
                        _alloc_recv_qp.Food_Session = dt.Rows[i]["Session"].ToString();
                        _alloc_recv_qp.Food_Name = dt.Rows[i]["Order_Details"].ToString();
                        _alloc_recv_qp.Food_Price = dt.Rows[i]["Price"].ToString();
                        food_menu_list.Add(_alloc_recv_qp);
                    }

                    con.Close();
                }
                else if (q.Patient_Type == "Patient Food")
                {
                    // This branch mirrors the attender one but leaves Food_Price unset on each
                    // result.
                    cmd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Patient_Type='Patient Food' and Food_Date=@Food_Date and Session=@Food_Session and Status='0' ", con);
                    cmd.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                    cmd.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel _alloc_recv_qp = new FoodModel();
                        _alloc_recv_qp.ID = dt.Rows[i]["id"].ToString();
                        _alloc_recv_qp.UHID = dt.Rows[i]["UHID"].ToString();
                        _alloc_recv_qp.Name = dt.Rows[i]["Name"].ToString();
                        _alloc_recv_qp.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                        _alloc_recv_qp.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();
                        _alloc_recv_qp.Food_Date1 = dt.Rows[i]["Food_Date"].ToString();
                        DateTime temp_date = DateTime.Parse(dt.Rows[i]["Food_Date"].ToString());
                        _alloc_recv_qp.ID = dt.Rows[i]["id"].ToString();
                        _alloc_recv_qp.Qty = dt.Rows[i]["Qty"].ToString();
                        _alloc_recv_qp.Food_Session = dt.Rows[i]["Session"].ToString();
                        _alloc_recv_qp.Food_Name = dt.Rows[i]["Order_Details"].ToString();
                        food_menu_list.Add(_alloc_recv_qp);
                    }

                    con.Close();
                }
            }
            catch (Exception ex)
            {

            }
            return food_menu_list;
        }

        /// <summary>
        /// Returns the menu items that can be chosen when editing an order. Patient meals come from
        /// the weekday menu for the given date, and attender meals come from the priced attender
        /// menu.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Patient_Food_Master_Details_For_Edit")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Patient_Food_Master_Details_For_Edit(FoodModel q)
        {
            List<FoodModel> food_menu_list = new List<FoodModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // MySQL's DAYNAME turns the requested date into the English weekday name, e.g.
                // 'Monday'. That name is stored on q.Day and matched against food_menu_master.Day
                // below.
                cmd = new MySqlCommand("SELECT DAYNAME(@Food_Date)  as Day", con);
                cmd.Parameters.AddWithValue("@Food_Date", q.Food_Date);
                con.Open();
                MySqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    q.Day = reader["Day"].ToString();
                }
                con.Close();

                // Only the patient branch uses the computed weekday; the attender branch filters
                // by Menu_Type alone.
                if (q.Patient_Type == "Patient Food")
                {
                    // Both Menu_Type and the weekday must match, so the same menu type can list
                    // different items on different days.
                    cmd = new MySqlCommand("SELECT * FROM diet.food_menu_master where Menu_Type=@Menu_Type and Day=@Day ", con);
                    cmd.Parameters.AddWithValue("@Menu_Type", q.Menu_Type);
                    cmd.Parameters.AddWithValue("@Day", q.Day);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel _alloc_recv_qp = new FoodModel();
                        _alloc_recv_qp.Food_Name = dt.Rows[i]["Food_Name"].ToString();
                        _alloc_recv_qp.Menu_Type = dt.Rows[i]["Menu_Type"].ToString();
                        food_menu_list.Add(_alloc_recv_qp);
                    }

                    con.Close();
                }
                else if (q.Patient_Type == "Attendar Food")
                {
                    // The attender menu carries a Price column, so only this branch fills
                    // Food_Price; its item names come from Food_Menu.
                    cmd = new MySqlCommand("SELECT * FROM diet.food_master_attender where Menu_Type=@Menu_Type  ", con);
                    cmd.Parameters.AddWithValue("@Menu_Type", q.Menu_Type);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel _alloc_recv_qp = new FoodModel();
                        _alloc_recv_qp.Food_Name = dt.Rows[i]["Food_Menu"].ToString();
                        _alloc_recv_qp.Menu_Type = dt.Rows[i]["Menu_Type"].ToString();
                        _alloc_recv_qp.Food_Price = dt.Rows[i]["Price"].ToString();
                        food_menu_list.Add(_alloc_recv_qp);
                    }

                    con.Close();
                }
            }
            catch (Exception ex)
            {

            }
            return food_menu_list;
        }

        /// <summary>
        /// Looks up an item's price in food_master_attender by name and returns it with a 5%
        /// reduction. Every row sharing that name yields one entry, and no Order_Type filter is
        /// applied.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Price_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Price_Details(FoodModel q)
        {
            List<FoodModel> food_menu_list = new List<FoodModel>();

            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM diet.food_master_attender where Food_Menu=@Food_Name ", con);
                cmd.Parameters.AddWithValue("@Food_Name", q.Food_Name);
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The name given to Fill only labels the DataTable; the rows come from
                // food_master_attender and are read back through Tables[0].
                da.Fill(ds, "steward_details");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel _alloc_recv_qp = new FoodModel();
                    _alloc_recv_qp.Food_Price = dt.Rows[i]["Price"].ToString();
                    // The reduced price goes to Food_Price_Dummy, and Food_Price keeps the stored
                    // value, so a price of 60 returns 60 and 57.
                    _alloc_recv_qp.Food_Price_Dummy = Convert.ToInt32(_alloc_recv_qp.Food_Price) - Convert.ToInt32(_alloc_recv_qp.Food_Price) * 0.05;
                    food_menu_list.Add(_alloc_recv_qp);
                }

                con.Close();
            }
            catch (Exception ex)
            {

            }
            return food_menu_list;
        }

    }
}
