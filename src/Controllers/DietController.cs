/*
 * Web API endpoints, all POST, that read and write diet ordering data in a MySQL diet database,
 * check and change user accounts in a helpdesk database, and list wards and rooms from a third
 * database. Each action opens its own MySqlConnection, runs parameterized SQL, copies rows column
 * by column into FoodModel or TicketModel objects and returns them as the response body. The list
 * actions rethrow any exception, while the update, cancel, login and password actions catch
 * failures and report through ReturnStatus on the returned model. Most list actions reformat dates
 * to day-first strings and keep the database text in Food_Date1. No state is shared between
 * actions, so each call stands alone.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Security.Principal;
using System.Web;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public partial class DietController : ApiController

    {

        /// <summary>
        /// Returns menu items for a date's weekday. It first asks MySQL for DAYNAME of q.Food_Date
        /// and stores the result in q.Day. It then either filters food_menu_master by Menu_Type,
        /// that day and the Patient order type, or, when Menu_Type is exactly "All", returns every
        /// row of the table with no day or order-type filter. For example, a Food_Date that falls
        /// on a Monday gives Day "Monday", so only Monday rows of the requested menu type are
        /// listed.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Food_Master_Details")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Food_Master_Details(FoodModel q)
        {


            List<FoodModel> CustList = new List<FoodModel>();
            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {


                DataTable dt = new DataTable();

                MySqlCommand cmdum1 = new MySqlCommand("SELECT DAYNAME(@Food_Date)  as Day", DBConnection);
                // A null Food_Date is sent as an empty string. If MySQL cannot read the value as a
                // date, DAYNAME gives NULL, which ToString turns into an empty q.Day, so the
                // filtered query only matches rows whose Day column is empty.
                cmdum1.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");

                DBConnection.Open();
                MySqlDataReader DBReader11 = cmdum1.ExecuteReader();
                while (DBReader11.Read())
                {
                    q.Day = DBReader11["Day"].ToString();

                }
                // The day lookup needs its own open and close because the same connection object
                // is opened again for the menu query below.
                DBConnection.Close();
                // Any value other than exactly "All", null included, takes this filtered branch,
                // so the else-if test below is always true when it is reached.
                if (q.Menu_Type != "All")
                {
                    // Only Patient rows are returned here. The "All" branch has no such filter, so
                    // it also returns rows of every other order type and day.
                    cmdum1 = new MySqlCommand("SELECT * FROM diet.food_menu_master" + " where Menu_Type=@Menu_Type and Day=@Day and Order_type='Patient' ", DBConnection);
                    cmdum1.Parameters.AddWithValue("@Menu_Type", q.Menu_Type ?? "");
                    cmdum1.Parameters.AddWithValue("@Day", q.Day ?? "");

                    DBConnection.Open();

                    MySqlDataAdapter da = new MySqlDataAdapter(cmdum1);
                    DataSet ds = new DataSet();

                    // The connection is already open, so Fill leaves it open, which is why it is
                    // closed explicitly after the loop.
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];



                    // Only Food_Name and Menu_Type are copied. Every other column fetched by
                    // SELECT * is dropped.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel list = new FoodModel();

                        list.Food_Name = dt.Rows[i]["Food_Name"].ToString();
                        list.Menu_Type = dt.Rows[i]["Menu_Type"].ToString();


                        CustList.Add(list);


                    }
                    DBConnection.Close();
                }
                else if (q.Menu_Type == "All")
                {
                    cmdum1 = new MySqlCommand("SELECT * FROM diet.food_menu_master" + " ", DBConnection);

                    DBConnection.Open();

                    MySqlDataAdapter da = new MySqlDataAdapter(cmdum1);
                    DataSet ds = new DataSet();

                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];



                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel list = new FoodModel();

                        list.Food_Name = dt.Rows[i]["Food_Name"].ToString();
                        list.Menu_Type = dt.Rows[i]["Menu_Type"].ToString();


                        CustList.Add(list);


                    }
                    DBConnection.Close();
                }

            }
            catch (Exception ex)
            {
                // The catch only rethrows, so any database or conversion error leaves the action
                // as an exception instead of a partial list.
                throw;
            }


            return CustList;






        }
        /// <summary>
        /// Lists every food_order_details row whose Food_Date equals the given value exactly and
        /// numbers the rows from 1 in SNo. Food_Date and Order_Taken_Time are parsed with
        /// DateTime.Parse and returned as day-first strings, while Food_Date1 keeps the database
        /// text as read.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Food_Order_Details")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Food_Order_Details(FoodModel q)
        {


            List<FoodModel> CustList = new List<FoodModel>();
            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {


                DataTable dates = new DataTable();
                // The connection is opened before Fill, so the adapter leaves it open until the
                // Close after the loop.
                DBConnection.Open();
                MySqlCommand cmdum3 = new MySqlCommand("SELECT * FROM diet.food_order_details" + " where Food_Date=@Food_Date", DBConnection);
                cmdum3.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");

                MySqlDataAdapter da3 = new MySqlDataAdapter(cmdum3);
                DataSet ds3 = new DataSet();

                DateTime DateString;

                da3.Fill(ds3, "food_order_details");
                dates = ds3.Tables[0];

                for (int i = 0; i < dates.Rows.Count; i++)
                {
                    FoodModel date = new FoodModel();
                    // SNo is the position in this result, not a stored value, so it shifts
                    // whenever the query returns rows in a different order.
                    date.SNo = i + 1;
                    date.ID = dates.Rows[i]["id"].ToString();
                    date.UHID = dates.Rows[i]["UHID"].ToString();
                    date.Name = dates.Rows[i]["Name"].ToString();
                    date.Ward_Details = dates.Rows[i]["Ward_Details"].ToString();
                    date.Room = dates.Rows[i]["Room"].ToString();
                    date.Diet_Order = dates.Rows[i]["Diet_Order"].ToString();
                    date.Patient_Type = dates.Rows[i]["Patient_Type"].ToString();
                    date.Food_Date1 = dates.Rows[i]["Food_Date"].ToString();
                    // DateTime.Parse and ToString use the server's current culture. A NULL column
                    // becomes an empty string, Parse throws on it, and the whole request then
                    // fails through the rethrow.
                    DateString = DateTime.Parse(dates.Rows[i]["Food_Date"].ToString());
                    date.Food_Date = DateString.ToString("dd/MM/yyyy");
                    date.Order_Taken_By = dates.Rows[i]["Order_Taken_By"].ToString();
                    DateString = DateTime.Parse(dates.Rows[i]["Order_Taken_Time"].ToString());
                    // hh is the 12-hour clock and tt adds the AM/PM designator, so an order time
                    // of 14:05 is returned as 02:05 PM.
                    date.Order_Taken_Time = DateString.ToString("dd/MM/yyyy hh:mm tt");
                    date.Status  = dates.Rows[i]["Status"].ToString();
                    

                    CustList.Add(date);
                }
                DBConnection.Close();
            }
            catch (Exception ex)
            {
                throw;
            }


            return CustList;






        }

        /// <summary>
        /// Returns one person's attender_food_order_details rows for a given date, UHID and
        /// Patient_Type across all sessions. Each row carries its session, order text, remarks,
        /// quantity, Jain food flag and orderer. Dates are reformatted the same way as in
        /// Get_Food_Order_Details.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Food_Order_Details_by_Individual_Without_Session")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Food_Order_Details_by_Individual_Without_Session(FoodModel q)
        {


            List<FoodModel> CustList = new List<FoodModel>();
            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {

                DBConnection.Open();

                DataTable dates = new DataTable();

                // All three filters are exact matches. A null field becomes an empty string, so
                // leaving out UHID or Patient_Type narrows the match to rows where that column is
                // empty instead of widening the search.
                MySqlCommand cmdum3 = new MySqlCommand("SELECT * FROM diet.attender_food_order_details" + " where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type", DBConnection);
                cmdum3.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                cmdum3.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                cmdum3.Parameters.AddWithValue("@Patient_Type", q.Patient_Type ?? "");


                MySqlDataAdapter da3 = new MySqlDataAdapter(cmdum3);
                DataSet ds3 = new DataSet();

                DateTime DateString;

                // The DataSet table name has no effect because only Tables[0] is read back.
                da3.Fill(ds3, "food_order_details");
                dates = ds3.Tables[0];

                for (int i = 0; i < dates.Rows.Count; i++)
                {
                    FoodModel date = new FoodModel();
                    date.SNo = i + 1;

                    date.UHID = dates.Rows[i]["UHID"].ToString();
                    date.Name = dates.Rows[i]["Name"].ToString();
                    date.Ward_Details = dates.Rows[i]["Ward_Details"].ToString();
                    date.Diet_Order = dates.Rows[i]["Diet_Order"].ToString();
                    date.Patient_Type = dates.Rows[i]["Patient_Type"].ToString();
                    date.Jain_Food = dates.Rows[i]["IsJainFood"].ToString();
                    date.Food_Date1 = dates.Rows[i]["Food_Date"].ToString();
                    DateString = DateTime.Parse(dates.Rows[i]["Food_Date"].ToString());
                    date.Food_Date = DateString.ToString("dd/MM/yyyy");
                    date.Food_Session = dates.Rows[i]["Session"].ToString();
                    date.Order_Details = dates.Rows[i]["Order_Details"].ToString();
                    date.Order_Remarks = dates.Rows[i]["Order_Remarks"].ToString();
                    date.Qty = dates.Rows[i]["Qty"].ToString();
                    date.Ordered_By = dates.Rows[i]["Ordered_By"].ToString();
                    // Order_Taken_By is filled from the same Ordered_By column, so clients reading
                    // either field see the same value. Ordered_Time is likewise returned under
                    // Order_Taken_Time.
                    date.Order_Taken_By = dates.Rows[i]["Ordered_By"].ToString();
                    DateString = DateTime.Parse(dates.Rows[i]["Ordered_Time"].ToString());
                    date.Order_Taken_Time = DateString.ToString("dd/MM/yyyy hh:mm tt");

                    CustList.Add(date);
                }
                DBConnection.Close();
            }
            catch (Exception ex)
            {
                throw;
            }


            return CustList;

        }

        /// <summary>
        /// Returns today's orders for a UHID and Patient_Type. "Today" is taken from the database
        /// server's CURRENT_DATE, not from the web server's clock. Unlike the other list actions,
        /// this one returns Food_Date as raw database text and sets no SNo.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Food_Order_Details_for_Individual")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Food_Order_Details_for_Individual(FoodModel q)
        {


            List<FoodModel> CustList = new List<FoodModel>();
            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DBConnection.Open();

                DataTable dates = new DataTable();

                MySqlCommand cmdum3 = new MySqlCommand("SELECT * FROM diet.attender_food_order_details" + " where UHID=@UHID and Food_Date=(Select Current_Date()) and Patient_Type=@Patient_Type", DBConnection);
                cmdum3.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                cmdum3.Parameters.AddWithValue("@Patient_Type", q.Patient_Type ?? "");



                MySqlDataAdapter da3 = new MySqlDataAdapter(cmdum3);
                DataSet ds3 = new DataSet();

                da3.Fill(ds3, "food_order_details");
                dates = ds3.Tables[0];

                for (int i = 0; i < dates.Rows.Count; i++)
                {
                    FoodModel date = new FoodModel();

                    date.UHID = dates.Rows[i]["UHID"].ToString();
                    date.Name = dates.Rows[i]["Name"].ToString();
                    date.Food_Date = dates.Rows[i]["Food_Date"].ToString();
                    date.Ward_Details = dates.Rows[i]["Ward_Details"].ToString();
                    date.Diet_Order = dates.Rows[i]["Diet_Order"].ToString();
                    CustList.Add(date);
                }
                DBConnection.Close();
            }
            catch (Exception ex)
            {
                throw;
            }


            return CustList;

        }

        /// <summary>
        /// Replaces the order text of one attender_food_order_details row, picked by ID, and then
        /// logs the change in food_order_editing_details. For Patient_Type "Attendar Food" the
        /// price is looked up in food_master_attender by the new Food_Name. For "Patient Food" the
        /// price is blanked, and for any other type q.Food_Price is written as sent. ReturnStatus
        /// is 1 once both statements have run, whatever number of rows they affect, and 0 if any
        /// step throws.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Update_Food_Order_Details")]
        [ActionName("CurrentMonth")]

        public FoodModel Update_Food_Order_Details(FoodModel q)
        {

            try
            {


                MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));

                // The comparison is exact and case-sensitive, so callers must send the spelling
                // "Attendar Food" as written here.
                if (q.Patient_Type == "Attendar Food")
                {

                    DBConnection.Open();
                    MySqlCommand da = new MySqlCommand("SELECT * FROM diet.food_master_attender" + " where Food_Menu=@Food_Menu", DBConnection);
                    da.Parameters.AddWithValue("@Food_Menu", q.Food_Name ?? "");
                    MySqlDataReader DBReader1 = da.ExecuteReader();

                    // If several master rows share the menu name, the last row read sets the
                    // price. If none matches, q.Food_Price keeps the value the caller sent.
                    while (DBReader1.Read())
                    {

                        q.Food_Price = DBReader1["Price"].ToString();


                    }
                    DBConnection.Close();
                }
                else if (q.Patient_Type == "Patient Food")
                {
                    q.Food_Price = "";

                }


                // The new quantity goes into Modified_Qty and the time comes from the database
                // clock. Edit_Status '1' is the flag that Get_Food_Order_Details_Session_Based
                // returns as Edit_Status.
                MySqlCommand cmd = new MySqlCommand("Update diet.attender_food_order_details Set Order_Details=@Order_Details,Price=@Price,Modified_by=@Modified_By,Modified_Qty=@Modified_Qty,Modified_Time=(Select current_timestamp()),Modified_Remarks=@Modified_Remarks,Edit_Status='1' where id=@ID", DBConnection);
                cmd.Parameters.AddWithValue("@Order_Details", q.Food_Name ?? "");
                cmd.Parameters.AddWithValue("@Price", q.Food_Price ?? "");
                cmd.Parameters.AddWithValue("@Modified_By", q.Modified_By ?? "");
                cmd.Parameters.AddWithValue("@Modified_Qty", q.Qty ?? "");
                cmd.Parameters.AddWithValue("@Modified_Remarks", q.Modified_Remarks ?? "");
                cmd.Parameters.AddWithValue("@ID", q.ID ?? "");
                cmd.CommandType = CommandType.Text;
                // In the attender branch the connection was closed after the price lookup, and in
                // the other branches it was never opened, so Open starts from a closed connection
                // on every path.
                DBConnection.Open();
                int result = cmd.ExecuteNonQuery();

                



                q.ReturnStatus = 1;


                DBConnection.Close();

                // The audit insert runs only after the update. No transaction spans the two, so if
                // the insert fails the update stays applied while the catch sets ReturnStatus back
                // to 0.
                cmd = new MySqlCommand("insert into food_order_editing_details (UHID,Name,Ward_Details,Diet_Details,Food_Date,Food_Session,Previous_Food,Modified_Food,Remarks,Modified_By,Modified_Time) values (@UHID,@Name,@Ward_Details,@Diet_Details,@Food_Date,@Food_Session,@Previous_Food,@Modified_Food,@Remarks,@Modified_By,(Select current_timestamp())) ", DBConnection);
                cmd.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                cmd.Parameters.AddWithValue("@Name", q.Name ?? "");
                cmd.Parameters.AddWithValue("@Ward_Details", q.Ward_Details ?? "");
                cmd.Parameters.AddWithValue("@Diet_Details", q.Diet_Details ?? "");
                cmd.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                cmd.Parameters.AddWithValue("@Food_Session", q.Food_Session ?? "");
                // Previous_Food and Modified_Food are logged as the caller supplies them and are
                // separate from the Food_Name written into Order_Details above.
                cmd.Parameters.AddWithValue("@Previous_Food", q.Previous_Food ?? "");
                cmd.Parameters.AddWithValue("@Modified_Food", q.Modified_Food ?? "");
                cmd.Parameters.AddWithValue("@Remarks", q.Remarks ?? "");
                cmd.Parameters.AddWithValue("@Modified_By", q.Modified_By ?? "");
                cmd.CommandType = CommandType.Text;
                DBConnection.Open();
                result = cmd.ExecuteNonQuery();


                q.ReturnStatus = 1;

                DBConnection.Close();





            }
            catch
            {
                // Any failure, including one in the price lookup, ends here, and q is returned
                // with ReturnStatus 0.
                q.ReturnStatus = 0;
            }



            return q;

        }
        /// <summary>
        /// Cancels one order row without removing it. It sets Status to '-1' and Delete_Status to
        /// '1' and records who cancelled, when, by the database clock, and why. The canceller and
        /// the remarks are taken from the Modified_By and Modified_Remarks fields. The catch is
        /// empty, so on failure q comes back with whatever ReturnStatus the caller sent.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Update_Food_Order_Details_for_Delete_Process")]
        [ActionName("CurrentMonth")]

        public FoodModel Update_Food_Order_Details_for_Delete_Process(FoodModel q)
        {

            try
            {


                MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));






                // Status is returned as Billing_Status and Delete_Status as Delete_Status by
                // Get_Food_Order_Details_Session_Based, which is how a cancelled order shows up to
                // clients.
                MySqlCommand cmd = new MySqlCommand("Update diet.attender_food_order_details Set Status='-1',Canceled_By=@Canceled_By,Canceled_Time=(Select current_timestamp()),Cancelled_Remarks=@Cancelled_Remarks,Delete_Status='1' where id=@ID", DBConnection);
                cmd.Parameters.AddWithValue("@Canceled_By", q.Modified_By ?? "");
                cmd.Parameters.AddWithValue("@Cancelled_Remarks", q.Modified_Remarks ?? "");
                cmd.Parameters.AddWithValue("@ID", q.ID ?? "");
                cmd.CommandType = CommandType.Text;
                DBConnection.Open();
                int result = cmd.ExecuteNonQuery();





                // ReturnStatus becomes 1 even when no row has the given ID, because the
                // affected-row count in result is not examined.
                q.ReturnStatus = 1;


                DBConnection.Close();



            }
            catch
            {

            }



            return q;

        }


        /// <summary>
        /// Lists attender orders for a date, one row per UHID, Session and Patient_Type, and can be
        /// narrowed to one session. A null or empty Food_Session lists all sessions and also
        /// returns Room, Bill_No and Edit_Status. The session branch leaves those three fields
        /// unset. In both branches the Status column is returned as Billing_Status.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Food_Order_Details_Session_Based")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Food_Order_Details_Session_Based(FoodModel q)
        {


            List<FoodModel> CustList = new List<FoodModel>();
            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {

                DataTable dates = new DataTable();
                if (q.Food_Session == null || q.Food_Session == "")
                {


                    // With SELECT * and GROUP BY, MySQL picks which row of each group supplies id
                    // and the other ungrouped columns. The statement only runs when the server's
                    // ONLY_FULL_GROUP_BY mode is off.
                    MySqlCommand cmdum3 = new MySqlCommand("SELECT * FROM diet.attender_food_order_details" + " where Food_Date=@Food_Date group by UHID,Session,Patient_Type", DBConnection);
                    cmdum3.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");

                    MySqlDataAdapter da3 = new MySqlDataAdapter(cmdum3);

                    // The connection is opened before Fill, so the adapter leaves it open. It is
                    // closed right after filling, before the rows are mapped.
                    DBConnection.Open();
                    DataSet ds3 = new DataSet();

                    DateTime DateString;

                    da3.Fill(ds3, "food_order_details");
                    dates = ds3.Tables[0];
                    DBConnection.Close();

                    for (int i = 0; i < dates.Rows.Count; i++)
                    {
                        FoodModel date = new FoodModel();
                        // SNo numbers the grouped rows, so each UHID, session and patient-type
                        // group counts once.
                        date.SNo = i + 1;
                        date.ID = dates.Rows[i]["id"].ToString();
                        date.UHID = dates.Rows[i]["UHID"].ToString();
                        date.Name = dates.Rows[i]["Name"].ToString();
                        date.Ward_Details = dates.Rows[i]["Ward_Details"].ToString();
                        date.Diet_Order = dates.Rows[i]["Diet_Order"].ToString();
                        date.Room = dates.Rows[i]["Room"].ToString();
                        date.Food_Date1 = dates.Rows[i]["Food_Date"].ToString();
                        date.Patient_Type = dates.Rows[i]["Patient_Type"].ToString();
                        DateString = DateTime.Parse(dates.Rows[i]["Food_Date"].ToString());
                        date.Food_Date = DateString.ToString("dd/MM/yyyy");
                        date.Food_Session = dates.Rows[i]["Session"].ToString();
                        // Status '-1' here marks an order cancelled through
                        // Update_Food_Order_Details_for_Delete_Process.
                        date.Billing_Status = dates.Rows[i]["Status"].ToString();
                        date.Bill_No = dates.Rows[i]["Bill_No"].ToString();
                        date.Delete_Status = dates.Rows[i]["Delete_Status"].ToString();
                        date.Edit_Status = dates.Rows[i]["Edit_Status"].ToString();

                        date.Modified_Qty = dates.Rows[i]["Modified_Qty"].ToString();






                        CustList.Add(date);
                    }
                }
                else
                {


                    // Session is an exact match on the same grouped query, so an unknown session
                    // name returns an empty list.
                    MySqlCommand cmdum3 = new MySqlCommand("SELECT * FROM diet.attender_food_order_details" + " where Food_Date=@Food_Date and Session=@Session group by UHID,Session,Patient_Type", DBConnection);
                    cmdum3.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                    cmdum3.Parameters.AddWithValue("@Session", q.Food_Session ?? "");

                    MySqlDataAdapter da3 = new MySqlDataAdapter(cmdum3);

                    DBConnection.Open();
                    DataSet ds3 = new DataSet();

                    DateTime DateString;

                    da3.Fill(ds3, "food_order_details");
                    dates = ds3.Tables[0];
                    DBConnection.Close();

                    for (int i = 0; i < dates.Rows.Count; i++)
                    {
                        FoodModel date = new FoodModel();
                        date.SNo = i + 1;
                        date.ID = dates.Rows[i]["id"].ToString();
                        date.UHID = dates.Rows[i]["UHID"].ToString();
                        date.Name = dates.Rows[i]["Name"].ToString();
                        date.Ward_Details = dates.Rows[i]["Ward_Details"].ToString();
                        date.Diet_Order = dates.Rows[i]["Diet_Order"].ToString();
                        date.Food_Date1 = dates.Rows[i]["Food_Date"].ToString();
                        date.Patient_Type = dates.Rows[i]["Patient_Type"].ToString();
                        DateString = DateTime.Parse(dates.Rows[i]["Food_Date"].ToString());
                        date.Food_Date = DateString.ToString("dd/MM/yyyy");
                        date.Food_Session = dates.Rows[i]["Session"].ToString();
                        date.Billing_Status = dates.Rows[i]["Status"].ToString();
                        date.Delete_Status = dates.Rows[i]["Delete_Status"].ToString();
                        date.Modified_Qty = dates.Rows[i]["Modified_Qty"].ToString();





                        CustList.Add(date);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }


            return CustList;





        }


        /// <summary>
        /// Checks a login against userdetails_complaint in the helpdesk database. It counts rows
        /// whose Username and Password match exactly, whose Blocked is '0' and whose Diet_Module is
        /// '1', '2' or '3'. Only a count of exactly 1 counts as success. In that case empname,
        /// Diet_Module and Department are copied onto job, with Diet_Module going into
        /// AdminPriority. A count of 0, or of 2 or more, gives ReturnStatus 0 and "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/Diet/LoginCheck_Diet")]
        [ActionName("CurrentMonth")]

        public FoodModel LoginCheck_Diet(FoodModel job)
        {

            MySqlDataReader DBReader;

            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));




            MySqlCommand cmdum1 = new MySqlCommand();
            // This count query runs outside the try, so a connection or query error here leaves
            // the action as an exception. Only errors after it are swallowed by the empty catch.
            cmdum1 = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@Username and Password=@Password and Blocked='0' and (Diet_Module='1' or Diet_Module='2' or Diet_Module='3')", DBConnection);
            cmdum1.Parameters.AddWithValue("@Username", job.UserName ?? "");
            cmdum1.Parameters.AddWithValue("@Password", job.Password ?? "");
            cmdum1.CommandType = CommandType.Text;

            DBConnection.Open();

            object obj = cmdum1.ExecuteScalar();
            // COUNT(*) always yields one row, so obj is normally a number. The guard maps a
            // missing result to 0, which means a failed login.
            if (obj == null) obj = 0;


            DBConnection.Close();


            try
            {


                int count = Convert.ToInt32(obj.ToString());




                // Duplicate matching accounts give a count of 2 or more and are treated as a
                // failed login.
                if (count == 1)
                {


                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The detail query filters by username only, without the password, Blocked and
                    // Diet_Module conditions. If several rows share the username, the last one
                    // read fills job.
                    cmdum1 = new MySqlCommand("Select * from userdetails_complaint where username=@Username", DBConnection);
                    cmdum1.Parameters.AddWithValue("@Username", job.UserName ?? "");
                    DBConnection.Open();

                    DBReader = cmdum1.ExecuteReader();

                    while (DBReader.Read())
                    {

                        job.EmpName = DBReader["empname"].ToString();
                        job.AdminPriority = DBReader["Diet_Module"].ToString();
                        job.Department = DBReader["Department"].ToString(); ;


                    }
                    DBConnection.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";


                }




            }
            catch (Exception ex)
            {



            }

            // job is returned on every path. If the detail read throws, ReturnStatus 1 has already
            // been set while the detail fields may be empty.
            return job;
        }


        /// <summary>
        /// Sets Password to lic.newpassword on every userdetails_complaint row whose username
        /// equals lic.UserName. ReturnStatus 1 and the success message are set once the update has
        /// executed, whatever number of rows it changed, zero included. On an exception the empty
        /// catch returns lic without those values.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]

        public TicketModel ChangePasswordDetails(TicketModel lic)
        {

            try
            {


                MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));




                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@Password where username=@Username", DBConnection);
                // A null newpassword is stored as an empty string.
                cmd.Parameters.AddWithValue("@Password", lic.newpassword ?? "");
                cmd.Parameters.AddWithValue("@Username", lic.UserName ?? "");
                cmd.CommandType = CommandType.Text;
                DBConnection.Open();
                int result = cmd.ExecuteNonQuery();





                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";




                DBConnection.Close();



            }
            catch
            {

            }



            return lic;

        }

        /// <summary>
        /// Reads the change log that Update_Food_Order_Details writes, for one calendar day.
        /// Date(Modified_Time) drops the time part before the comparison, so q.Modified_Time has to
        /// be a date MySQL can compare, such as YYYY-MM-DD. The stored Diet_Details column is
        /// returned in Diet_Order.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Diet_Changed_Information")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Diet_Changed_Information(FoodModel q)
        {


            List<FoodModel> CustList = new List<FoodModel>();
            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {

                DBConnection.Open();

                DataTable dates = new DataTable();

                MySqlCommand cmdum3 = new MySqlCommand("SELECT * FROM diet.food_order_editing_details" + " where Date(Modified_Time)=@Modified_Time", DBConnection);
                cmdum3.Parameters.AddWithValue("@Modified_Time", q.Modified_Time ?? "");


                MySqlDataAdapter da3 = new MySqlDataAdapter(cmdum3);
                DataSet ds3 = new DataSet();

                DateTime DateString;

                da3.Fill(ds3, "food_order_details");
                dates = ds3.Tables[0];

                for (int i = 0; i < dates.Rows.Count; i++)

                {
                    FoodModel date = new FoodModel();
                    date.SNo = i + 1;
                    date.UHID = dates.Rows[i]["UHID"].ToString();
                    date.Name = dates.Rows[i]["Name"].ToString();
                    date.Ward_Details = dates.Rows[i]["Ward_Details"].ToString();
                    date.Diet_Order = dates.Rows[i]["Diet_Details"].ToString();
                    date.Food_Date1 = dates.Rows[i]["Food_Date"].ToString();
                    DateString = DateTime.Parse(dates.Rows[i]["Food_Date"].ToString());
                    date.Food_Date = DateString.ToString("dd/MM/yyyy");
                    date.Food_Session = dates.Rows[i]["Food_Session"].ToString();
                    date.Previous_Food = dates.Rows[i]["Previous_Food"].ToString();
                    date.Modified_Food = dates.Rows[i]["Modified_Food"].ToString();
                    date.Remarks = dates.Rows[i]["Remarks"].ToString();
                    date.Modified_By = dates.Rows[i]["Modified_By"].ToString();
                    // The returned Modified_Time is rewritten as dd/MM/yyyy hh:mm tt, so its
                    // format differs from the date value the caller sent.
                    DateString = DateTime.Parse(dates.Rows[i]["Modified_Time"].ToString());
                    date.Modified_Time = DateString.ToString("dd/MM/yyyy hh:mm tt");


                    CustList.Add(date);
                }
                DBConnection.Close();
            }
            catch (Exception ex)
            {
                throw;
            }


            return CustList;

        }
        /// <summary>
        /// Returns the room column of `inpatient expenses` rows in the HIS database for the given
        /// ward, limited to a fixed locname value. There is no GROUP BY or DISTINCT, so a room
        /// appears once per matching row and can repeat.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Room_Information")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Room_Information(FoodModel q)
        {


            List<FoodModel> CustList = new List<FoodModel>();
            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=HIS"));
            try
            {

                DBConnection.Open();

                DataTable dates = new DataTable();

                MySqlCommand cmdum3 = new MySqlCommand("SELECT room  FROM `inpatient expenses` WHERE locname='VALRALIN' AND Ward=@Ward", DBConnection);
                cmdum3.Parameters.AddWithValue("@Ward", q.Ward_Details ?? "");


                MySqlDataAdapter da3 = new MySqlDataAdapter(cmdum3);
                DataSet ds3 = new DataSet();

                DateTime DateString;

                da3.Fill(ds3, "food_order_details");
                dates = ds3.Tables[0];

                for (int i = 0; i < dates.Rows.Count; i++)

                {
                    FoodModel date = new FoodModel();
                    date.SNo = i + 1;
                    // The column is read by the lowercase name used in the SELECT.
                    date.Room=dates.Rows[i]["room"].ToString();
                  

                    CustList.Add(date);
                }
                DBConnection.Close();
            }
            catch (Exception ex)
            {
                throw;
            }


            return CustList;

        }

        /// <summary>
        /// Lists each ward once, sorted, for the same fixed locname. The request body is not used.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Ward_Information")]
        [ActionName("CurrentMonth")]

        public List<FoodModel> Get_Ward_Information(FoodModel q)
        {


            List<FoodModel> CustList = new List<FoodModel>();
            MySqlConnection DBConnection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=HIS"));
            try
            {

                DBConnection.Open();

                DataTable dates = new DataTable();

                MySqlCommand cmdum3 = new MySqlCommand("SELECT ward  FROM `inpatient expenses` WHERE locname='VALRALIN'  GROUP BY Ward ORDER BY ward", DBConnection);


                MySqlDataAdapter da3 = new MySqlDataAdapter(cmdum3);
                DataSet ds3 = new DataSet();

                DateTime DateString;

                da3.Fill(ds3, "food_order_details");
                dates = ds3.Tables[0];

                for (int i = 0; i < dates.Rows.Count; i++)

                {
                    FoodModel date = new FoodModel();
                    date.SNo = i + 1;
                    // The SELECT names the column "ward" while it is read here as "Ward". This
                    // works because DataTable column lookup by name falls back to a
                    // case-insensitive match.
                    date.Ward_Details = dates.Rows[i]["Ward"].ToString();


                    CustList.Add(date);
                }
                DBConnection.Close();
            }
            catch (Exception ex)
            {
                throw;
            }


            return CustList;

        }
    }
}
