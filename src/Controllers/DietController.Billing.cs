/*
 * Serves the POST endpoints for canteen billing on a MySQL database. They read today's attender
 * food orders by room, save a bill as one header row plus one row per item, and list credit
 * employees. They also list bills and total them by payment type over a date range, run a summary
 * stored procedure, and move a bill through cancel ('1') and approved cancel ('-1'). Each endpoint
 * opens its own connection from CommonClass.getconnection and maps rows into FoodModel objects,
 * mostly as strings. Read endpoints swallow exceptions and return what they built, while write
 * endpoints report through ReturnStatus or ReturnMessage. Listings and totals skip bills whose
 * Is_Cancel is '-1', so approving a cancellation is what takes a bill out of the reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Net.NetworkInformation;
using System.Net.Mail;
using System.Data;
using MySql.Data.MySqlClient;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    public partial class DietController : ApiController
    {
        /// <summary>
        /// Converts any parameter value to text and turns null into an empty string, so a missing
        /// field is bound as "" rather than as null. For example, a null Bill_No binds as "" and a
        /// numeric 12 binds as "12". Every value bound through this helper therefore reaches MySQL
        /// as a string, and the server converts it to the column's type.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Returns today's rows from attender_food_order_details whose Room contains
        /// q.Ward_Details, numbered from 1 in SNo. Every endpoint in this controller has the same
        /// ActionName, "CurrentMonth", so only the Route template tells them apart.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Kranium_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Kranium_Patient_Details(FoodModel q)
        {
            List<FoodModel> menu_list = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                con.Open();

                DataTable dt = new DataTable();
                // Food_Date is compared with MySQL's CURRENT_DATE, so "today" follows the database
                // server's clock, not the web server's.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Food_Date=(Select Current_Date()) and Room like @Room", con);
                // Ward_Details is wrapped in % for a substring match. A value of "2" becomes "%2%"
                // and also matches rooms such as "12" or "201". A null or empty Ward_Details
                // becomes "%%", which matches every non-null Room.
                cmd.Parameters.AddWithValue("@Room", "%" + q.Ward_Details + "%");
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "food_order_details");
                dt = ds.Tables[0];
                // The connection is closed once the DataTable is filled, and the loop below works
                // only on the in-memory rows.
                con.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel home = new FoodModel();
                    // SNo is a 1-based display position within this result, not a database key.
                    home.SNo = i + 1;
                    home.ID = dt.Rows[i]["id"].ToString();
                    home.UHID = dt.Rows[i]["UHID"].ToString();
                    home.Name = dt.Rows[i]["Name"].ToString();
                    home.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                    home.Room = dt.Rows[i]["Room"].ToString();
                    home.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();
                    home.Food_Date1 = dt.Rows[i]["Food_Date"].ToString();
                    home.Patient_Type = dt.Rows[i]["Patient_Type"].ToString();
                    // Model and column names differ here: Session maps to Food_Session and Status
                    // maps to Billing_Status.
                    home.Food_Session = dt.Rows[i]["Session"].ToString();
                    home.Billing_Status = dt.Rows[i]["Status"].ToString();
                    home.Delete_Status = dt.Rows[i]["Delete_Status"].ToString();
                    home.Modified_Qty = dt.Rows[i]["Modified_Qty"].ToString();
                    menu_list.Add(home);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }

            // If any step throws, the exception is discarded and the list is returned with
            // whatever rows were added before the failure, usually none.
            return menu_list;
        }

       /// <summary>
       /// Saves one bill from a list in which Food[0] carries the header values (totals, payment,
       /// payer, location) and every element, including Food[0], is one line item. The stored
       /// procedure Insert_Billing_Details writes the header and returns the new bill number in
       /// Bill_Id. Each item is then inserted under that number in the same transaction. An empty
       /// or null list fails at Food[0] before any database work and comes back with ReturnMessage
       /// set.
       /// </summary>
       [HttpPost]
        [Route("api/Diet/Save_Billing_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_Billing_Details(List<FoodModel> Food)
        {
            FoodModel event_item = new FoodModel();
            MySqlTransaction tran = null;
            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                MySqlCommand cmd = new MySqlCommand("Insert_Billing_Details", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new MySqlParameter("Total_Items", Food[0].Total_Items));
                cmd.Parameters.Add(new MySqlParameter("Total_Amount", Food[0].Total_Amount));
                cmd.Parameters.Add(new MySqlParameter("Payment_Mode", Food[0].Payment_Mode));
                cmd.Parameters.Add(new MySqlParameter("Transaction_ID", Food[0].Transaction_ID));
                cmd.Parameters.Add(new MySqlParameter("Received_Amount", Food[0].Received_Amount));
                cmd.Parameters.Add(new MySqlParameter("Balance_Amount", Food[0].Balance_Amount));
                // The procedure's Billed_By comes from Ordered_By of the first element, not from a
                // Billed_By field.
                cmd.Parameters.Add(new MySqlParameter("Billed_By", Food[0].Ordered_By));
                cmd.Parameters.Add(new MySqlParameter("Billed_By_EmpNo", Food[0].Billed_By_EmpNo));
                cmd.Parameters.Add(new MySqlParameter("Pay_Type", Food[0].Pay_Type));
                cmd.Parameters.Add(new MySqlParameter("Employee_Number", Food[0].Employee_Number));
                cmd.Parameters.Add(new MySqlParameter("Employee_Name", Food[0].Employee_Name));
                cmd.Parameters.Add(new MySqlParameter("Department", Food[0].Department));
                cmd.Parameters.Add(new MySqlParameter("Location", Food[0].Location));
                // Bill_Id is an Int32 output parameter, and its value can be read only after
                // ExecuteNonQuery has run.
                cmd.Parameters.Add(new MySqlParameter("Bill_Id", MySqlDbType.Int32));
                cmd.Parameters["Bill_Id"].Direction = ParameterDirection.Output;


                con.Open();
                // The header command joins this transaction, and each item command below joins it
                // too, so the header and its items commit or roll back together.
                tran = con.BeginTransaction();
                cmd.Transaction = tran;
                MySqlDataReader dr;
                int Inserted = cmd.ExecuteNonQuery();
                // Items are inserted only when the procedure call reports exactly one affected
                // row. For any other count, no items are written, but the transaction is still
                // committed below.
                if (Inserted == 1)
                {
                    // The output id is taken as text and reused as Bill_No on every item row. It
                    // is also returned to the caller as Bill_Id.
                    var Bill_No = cmd.Parameters["Bill_Id"].Value.ToString();
                    event_item.Bill_Id = cmd.Parameters["Bill_Id"].Value.ToString();
                    foreach (var item in Food)
                    {
                        // Each item gets a fresh command on the same connection and transaction.
                        // Item name, quantity, unit and net price, and Billed_By come from the
                        // item itself. Totals, payment details, Billed_By_EmpNo, Pay_Type and
                        // Location are copied from Food[0] onto every line. Bill_Date is the
                        // database timestamp at insert.
                        cmd = new MySqlCommand("insert into billing_entry_details (Item_Name,Quantity,Unit_Price,Net_Price,Total_Amount,Payment_Mode,Transaction_ID,Received_Amount,Balance_Amount,Bill_No,Bill_Date,Billed_By,Billed_By_EmpNo,Pay_Type,Location) values (@Item_Name,@Quantity,@Unit_Price,@Net_Price,@Total_Amount,@Payment_Mode,@Transaction_ID,@Received_Amount,@Balance_Amount,@Bill_No,(Select current_timestamp()),@Billed_By,@Billed_By_EmpNo,@Pay_Type,@Location )", con, tran);
                        cmd.Parameters.AddWithValue("@Item_Name", SqlText(item.Item_Name));
                        // Model fields map to columns under different names: Qty to Quantity,
                        // UnitPrice to Unit_Price, Sale_Price to Net_Price.
                        cmd.Parameters.AddWithValue("@Quantity", SqlText(item.Qty));
                        cmd.Parameters.AddWithValue("@Unit_Price", SqlText(item.UnitPrice));
                        cmd.Parameters.AddWithValue("@Net_Price", SqlText(item.Sale_Price));
                        cmd.Parameters.AddWithValue("@Total_Amount", SqlText(Food[0].Total_Amount));
                        cmd.Parameters.AddWithValue("@Payment_Mode", SqlText(Food[0].Payment_Mode));
                        cmd.Parameters.AddWithValue("@Transaction_ID", SqlText(Food[0].Transaction_ID));
                        cmd.Parameters.AddWithValue("@Received_Amount", SqlText(Food[0].Received_Amount));
                        cmd.Parameters.AddWithValue("@Balance_Amount", SqlText(Food[0].Balance_Amount));
                        cmd.Parameters.AddWithValue("@Bill_No", SqlText(Bill_No));
                        cmd.Parameters.AddWithValue("@Billed_By", SqlText(item.Ordered_By));
                        cmd.Parameters.AddWithValue("@Billed_By_EmpNo", SqlText(Food[0].Billed_By_EmpNo));
                        cmd.Parameters.AddWithValue("@Pay_Type", SqlText(Food[0].Pay_Type));
                        cmd.Parameters.AddWithValue("@Location", SqlText(Food[0].Location));
                        cmd.CommandType = CommandType.Text;
                        int Inserted1 = cmd.ExecuteNonQuery();
                    }
                }
                // After the commit, tran is cleared so that a failure in the read-back below does
                // not try to roll back a transaction that is already committed.
                tran.Commit();
                tran = null;
                // The connection is closed and reopened for the read-back, which runs outside the
                // transaction and sees the committed header.
                con.Close();
                cmd = new MySqlCommand("Select Bill_Date,Payment_Mode from billing_details where Bill_No=@Bill_No", con);
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(event_item.Bill_Id));
                con.Open();
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    DateTime sPay = DateTime.Parse(dr["Bill_Date"].ToString());
                    // Bill_Date is parsed from its string form with the current culture. It is
                    // rendered as day/month/year, 12-hour time with AM/PM, then the full weekday
                    // name.
                    event_item.Bill_Date = sPay.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(dr["Bill_Date"].ToString()).ToString("dddd");
                    event_item.Payment_Mode = dr["Payment_Mode"].ToString();
                }
                con.Close();

                // ReturnStatus becomes 1 only if the read-back also succeeds. If the read-back
                // throws after the commit, the bill stays saved but the caller gets ReturnMessage
                // instead.
                event_item.ReturnStatus = 1;
            }
            catch (Exception e)
            {
                // A rollback happens only while tran is still set, that is, when the failure came
                // after BeginTransaction and before Commit.
                if (tran != null)
                    tran.Rollback();
                event_item.ReturnMessage = e.Message;
            }

            return event_item;
        }

       /// <summary>
       /// Lists every row of credit_employee_details, filling only SNo and Employee_Number for
       /// each.
       /// </summary>
       [HttpPost]
        [Route("api/Diet/Get_Credit_Members_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Members_Details(FoodModel q)
        {
            List<FoodModel> fetch_list = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from credit_employee_details", con);
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel home = new FoodModel();
                    home.SNo = i + 1;
                    home.Employee_Number = dt.Rows[i]["Employee_No"].ToString();
                    fetch_list.Add(home);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }

            return fetch_list;
        }

       /// <summary>
       /// Looks up credit employees by exact Employee_No, returning number, name, department and
       /// mobile for each match. A null Employee_Number is bound as "", and like any unknown number
       /// it normally yields an empty list.
       /// </summary>
       [HttpPost]
        [Route("api/Diet/Get_Credit_Particular_Members_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Particular_Members_Details(FoodModel q)
        {
            List<FoodModel> fetch_list = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from credit_employee_details where Employee_No=@Employee_No ", con);
                cmd.Parameters.AddWithValue("@Employee_No", SqlText(q.Employee_Number));
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel home = new FoodModel();
                    home.SNo = i + 1;
                    home.Employee_Number = dt.Rows[i]["Employee_No"].ToString();
                    home.Employee_Name = dt.Rows[i]["Employee_Name"].ToString();
                    home.Department = dt.Rows[i]["Department"].ToString();
                    home.Mobile_No = dt.Rows[i]["Mobile_No"].ToString();
                    fetch_list.Add(home);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }

            return fetch_list;
        }

       /// <summary>
       /// Lists bill headers whose Bill_Date falls between FromDate and ToDate, leaving out bills
       /// whose cancellation was approved (Is_Cancel '-1'). Bills with a pending cancel ('1') stay
       /// in the list with IS_Cancel filled. AdminPriority "2" or "3" sees every biller's bills,
       /// and "1" sees only bills whose Billed_By_EmpNo equals q.Billed_By. Any other value,
       /// including null, runs no query and returns an empty list.
       /// </summary>
       [HttpPost]
        [Route("api/Diet/Get_Billing_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details(FoodModel q)
        {
            List<FoodModel> fetch_list = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();
                MySqlCommand cmd;
                if (q.AdminPriority == "2" || q.AdminPriority =="3" )
                {
                    // Date(Bill_Date) drops the time part, and BETWEEN is inclusive. The same day
                    // given as both FromDate and ToDate therefore returns all of that day's bills.
                    cmd = new MySqlCommand("Select * from billing_details where Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // The table name given to Fill only labels the in-memory table; the code
                    // always reads ds.Tables[0].
                    da.Fill(ds, "credit_employee_details");
                    dt = ds.Tables[0];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel home = new FoodModel();
                        home.SNo = i + 1;
                        home.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                        home.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                        home.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                        home.Pay_Type = dt.Rows[i]["Pay_Type"].ToString();
                        home.Payment_Mode = dt.Rows[i]["Payment_Mode"].ToString();
                        home.Transaction_ID = dt.Rows[i]["Transaction_ID"].ToString();
                        home.Received_Amount = dt.Rows[i]["Received_Amount"].ToString();
                        home.Balance_Amount = dt.Rows[i]["Balance_Amount"].ToString();
                        // Bill_Date_Dummy holds only the weekday name, while Bill_Date below holds
                        // the date, the time and the weekday.
                        home.Bill_Date_Dummy = DateTime.Parse(dt.Rows[i]["Bill_Date"].ToString()).ToString("dddd");
                        DateTime sPay = DateTime.Parse(dt.Rows[i]["Bill_Date"].ToString());
                        home.Bill_Date = sPay.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(dt.Rows[i]["Bill_Date"].ToString()).ToString("dddd");
                        home.Billed_By = dt.Rows[i]["Billed_By"].ToString();
                        // Only this branch copies Billed_By_EmpNo. In the "1" branch every row
                        // already matches q.Billed_By through the WHERE clause.
                        home.Billed_By_EmpNo = dt.Rows[i]["Billed_By_EmpNo"].ToString();
                        home.Employee_Number = dt.Rows[i]["Employee_Number"].ToString();
                        home.Employee_Name = dt.Rows[i]["Employee_Name"].ToString();
                        home.Department = dt.Rows[i]["Department"].ToString();
                        home.IS_Cancel = dt.Rows[i]["Is_Cancel"].ToString();
                        home.Location = dt.Rows[i]["Location"].ToString();
                        fetch_list.Add(home);
                    }
                    con.Close();
                }
                else if (q.AdminPriority == "1")
                {
                    // q.Billed_By is compared with the Billed_By_EmpNo column, so in this mode the
                    // caller passes an employee number in Billed_By.
                    cmd = new MySqlCommand("Select * from billing_details where Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By  ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    cmd.Parameters.AddWithValue("@Billed_By", SqlText(q.Billed_By));
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "credit_employee_details");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel home = new FoodModel();
                        home.SNo = i + 1;
                        home.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                        home.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                        home.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                        home.Pay_Type = dt.Rows[i]["Pay_Type"].ToString();
                        home.Payment_Mode = dt.Rows[i]["Payment_Mode"].ToString();
                        home.Transaction_ID = dt.Rows[i]["Transaction_ID"].ToString();
                        home.Received_Amount = dt.Rows[i]["Received_Amount"].ToString();
                        home.Balance_Amount = dt.Rows[i]["Balance_Amount"].ToString();
                        DateTime sPay = DateTime.Parse(dt.Rows[i]["Bill_Date"].ToString());
                        home.Bill_Date = sPay.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(dt.Rows[i]["Bill_Date"].ToString()).ToString("dddd");
                        home.Bill_Date_Dummy = DateTime.Parse(dt.Rows[i]["Bill_Date"].ToString()).ToString("dddd");
                        home.Billed_By = dt.Rows[i]["Billed_By"].ToString();
                        home.Employee_Number = dt.Rows[i]["Employee_Number"].ToString();
                        home.Employee_Name = dt.Rows[i]["Employee_Name"].ToString();
                        home.Department = dt.Rows[i]["Department"].ToString();
                        home.IS_Cancel = dt.Rows[i]["Is_Cancel"].ToString();
                        home.Location = dt.Rows[i]["Location"].ToString();
                        fetch_list.Add(home);
                    }
                    con.Close();
                }
            }
            catch (Exception e)
            {
            }

            return fetch_list;
        }

       /// <summary>
       /// Computes four figures for FromDate through ToDate and writes them onto q itself, which is
       /// then returned. They are the sum of Total_Amount for 'Self' bills, the same sum for
       /// 'Credit' bills, and the count of each. Every query counts only bills whose Is_Cancel is
       /// not '-1' and whose Type is null or 'KOT'. AdminPriority scopes the queries as in
       /// Get_Billing_Details, and any other value returns q unchanged.
       /// </summary>
       [HttpPost]
        [Route("api/Diet/Get_Transaction_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Get_Transaction_Details(FoodModel q)
        {
            List<FoodModel> fetch_list = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();
                MySqlCommand cmd;
                 MySqlDataReader dr;
                if (q.AdminPriority == "2" || q.AdminPriority =="3" )
                {
                    // SUM over zero rows gives NULL, and COALESCE turns that into 0, so an empty
                    // range reports "0" rather than an empty string.
                    cmd = new MySqlCommand("SELECT COALESCE(Sum(`Total_Amount`), 0)  as Total_Amount FROM diet.billing_details where Pay_Type='Self' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and (Type is null or Type='KOT') ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    con.Open();
                    // An aggregate query returns exactly one row, so the loop assigns once. The
                    // connection is closed after each reader because the next command reuses it,
                    // and a connection allows only one open reader at a time.
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        q.Total_Amount_Received = dr["Total_Amount"].ToString();
                    }
                    con.Close();

                    cmd = new MySqlCommand("SELECT  COALESCE(Sum(`Total_Amount`), 0) as Total_Amount FROM diet.billing_details where Pay_Type='Credit' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and (Type is null or Type='KOT') ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    con.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        q.Total_Credit_Received = dr["Total_Amount"].ToString();
                    }
                    con.Close();

                    // Count(*) always returns a number, 0 when nothing matches, so
                    // Total_Self_Bills is always set when this query succeeds.
                    cmd = new MySqlCommand("SELECT Count(*) as Total_Bills FROM diet.billing_details where Pay_Type='Self' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and (Type is null or Type='KOT') ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    con.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        q.Total_Self_Bills = dr["Total_Bills"].ToString();
                    }
                    con.Close();
                    cmd = new MySqlCommand("SELECT Count(*) as Total_Bills FROM diet.billing_details where Pay_Type='Credit' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and (Type is null or Type='KOT') ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    con.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        q.Total_Credit_Bills = dr["Total_Bills"].ToString();
                    }
                    con.Close();
                }
                else if (q.AdminPriority == "1")
                {
                    // Same four queries as above, each further limited to bills whose
                    // Billed_By_EmpNo equals q.Billed_By.
                    cmd = new MySqlCommand("SELECT COALESCE(Sum(`Total_Amount`), 0)  as Total_Amount FROM diet.billing_details where Pay_Type='Self' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By and (Type is null or Type='KOT') ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    cmd.Parameters.AddWithValue("@Billed_By", SqlText(q.Billed_By));
                    con.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        q.Total_Amount_Received = dr["Total_Amount"].ToString();
                    }
                    con.Close();

                    cmd = new MySqlCommand("SELECT  COALESCE(Sum(`Total_Amount`), 0) as Total_Amount FROM diet.billing_details where Pay_Type='Credit' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By and (Type is null or Type='KOT') ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    cmd.Parameters.AddWithValue("@Billed_By", SqlText(q.Billed_By));
                    con.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        q.Total_Credit_Received = dr["Total_Amount"].ToString();
                    }
                    con.Close();

                    cmd = new MySqlCommand("SELECT Count(*) as Total_Bills FROM diet.billing_details where Pay_Type='Self' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By and (Type is null or Type='KOT') ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    cmd.Parameters.AddWithValue("@Billed_By", SqlText(q.Billed_By));
                    con.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        q.Total_Self_Bills = dr["Total_Bills"].ToString();
                    }
                    con.Close();
                    cmd = new MySqlCommand("SELECT Count(*) as Total_Bills FROM diet.billing_details where Pay_Type='Credit' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By and (Type is null or Type='KOT') ", con);
                    cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                    cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));
                    cmd.Parameters.AddWithValue("@Billed_By", SqlText(q.Billed_By));
                    con.Open();
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        q.Total_Credit_Bills = dr["Total_Bills"].ToString();
                    }
                    con.Close();
                }
            }
            catch (Exception e)
            {

            }
            // If any query throws, q keeps the figures assigned before the failure, and the
            // remaining fields stay as the caller sent them.
            return q;
        }

       /// <summary>
       /// Runs the stored procedure Get_Billing_Details_for_Summary with FromDate, ToDate and
       /// ToDate1 typed as DATE. Its result rows map into summary items whose source column names
       /// contain spaces and punctuation, such as "No. of Covers".
       /// </summary>
       [HttpPost]
        [Route("api/Diet/Get_Transaction_Details_for_Summary")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Transaction_Details_for_Summary(FoodModel q)
        {
            List<FoodModel> fetch_list = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();
                MySqlCommand cmd;

                DataSet ds = new DataSet();
                cmd = new MySqlCommand("Get_Billing_Details_for_Summary", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("FromDate", MySqlDbType.Date).Value = q.FromDate;
                cmd.Parameters.Add("ToDate", MySqlDbType.Date).Value = q.ToDate;
                cmd.Parameters.Add("ToDate1", MySqlDbType.Date).Value = q.ToDate1;
                con.Open();
                // The procedure runs here once through ExecuteNonQuery, and Fill below runs it
                // again to read the rows. With the connection closed by then, the adapter opens
                // and closes it itself.
                int Insert = cmd.ExecuteNonQuery();
                con.Close();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                da = new MySqlDataAdapter(cmd);
                da.Fill(ds, "credit_employee_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel home = new FoodModel();
                    home.SNo = i + 1;
                    home.Bill_Date = dt.Rows[i]["Bill Date"].ToString();
                    home.BreakFast = dt.Rows[i]["Break Fast"].ToString();
                    home.No_of_Covers = dt.Rows[i]["No. of Covers"].ToString();
                    // The cover count is compared as text, so only the exact string "0" skips the
                    // two conversions. For such a row, Total_Sale_Value and Average_Per_cover keep
                    // their defaults. Math.Round uses banker's rounding: 12.345 becomes 12.34 and
                    // 12.355 becomes 12.36.
                    if (home.No_of_Covers != "0")
                    {
                        home.Total_Sale_Value = Math.Round(Convert.ToDecimal(dt.Rows[i]["Total Sale Value"]), 2);
                    }
                    if (home.No_of_Covers != "0")
                    {
                        home.Average_Per_cover = Math.Round(Convert.ToDecimal(dt.Rows[i]["Average Per cover"]), 2);
                    }
                    fetch_list.Add(home);
                }
                con.Close();
            }
            catch (Exception e)
            {
            }

            return fetch_list;
        }

       /// <summary>
       /// Marks a bill as pending cancellation. It sets Is_Cancel to '1' with remarks, the
       /// canceller and the database timestamp, first on the header in billing_details and then on
       /// every item row in billing_entry_details. The two updates run separately, without a
       /// transaction. The affected-row count is not checked, so a Bill_No that matches nothing
       /// still returns ReturnStatus 1. Any exception sets ReturnStatus back to 0, even if the
       /// header update already ran.
       /// </summary>
       [HttpPost]
        [Route("api/Diet/Cancel_Bill")]
        [ActionName("CurrentMonth")]
        public FoodModel Cancel_Bill(FoodModel q)
        {

            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                MySqlCommand cmd = new MySqlCommand("Update billing_details set Is_Cancel='1',Canceled_Remarks=@Remarks,Canceled_By=@Canceled_By,Canceled_Time=(Select current_timestamp()) where Bill_No=@Bill_No", con);
                cmd.Parameters.AddWithValue("@Remarks", SqlText(q.Cancelled_Remarks));
                cmd.Parameters.AddWithValue("@Canceled_By", SqlText(q.Cancelled_By));
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(q.Bill_No));
                cmd.CommandType = CommandType.Text;
                con.Open();
                int Insert = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                con.Close();

                 cmd = new MySqlCommand("Update billing_entry_details set Is_Cancel='1',Canceled_Remarks=@Remarks,Canceled_By=@Canceled_By,Canceled_Time=(Select current_timestamp()) where Bill_No=@Bill_No", con);
                cmd.Parameters.AddWithValue("@Remarks", SqlText(q.Cancelled_Remarks));
                cmd.Parameters.AddWithValue("@Canceled_By", SqlText(q.Cancelled_By));
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(q.Bill_No));
                cmd.CommandType = CommandType.Text;
                con.Open();
                 Insert = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                con.Close();
            }

            catch (Exception e)
            {
                q.ReturnStatus = 0;
            }

            return q;
        }

       /// <summary>
       /// Finalises a cancellation by setting Is_Cancel to '-1' with the approver and timestamp,
       /// header first and then items. From then on the bill drops out of Get_Billing_Details and
       /// Get_Transaction_Details, which both filter out '-1'. The update has no condition on the
       /// current Is_Cancel value, so it applies to any bill with that number.
       /// </summary>
       [HttpPost]
        [Route("api/Diet/Approve_Cancel_Bill")]
        [ActionName("CurrentMonth")]
        public FoodModel Approve_Cancel_Bill(FoodModel q)
        {

            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                MySqlCommand cmd = new MySqlCommand("Update billing_details set Is_Cancel='-1',Approved_By=@Approved_By,Approved_Time=(Select current_timestamp()) where Bill_No=@Bill_No", con);
                cmd.Parameters.AddWithValue("@Approved_By", SqlText(q.Approved_By));
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(q.Bill_No));
                cmd.CommandType = CommandType.Text;
                con.Open();
                int Insert = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                con.Close();


                cmd = new MySqlCommand("Update billing_entry_details set Is_Cancel='-1',Approved_By=@Approved_By,Approved_Time=(Select current_timestamp()) where Bill_No=@Bill_No", con);
                cmd.Parameters.AddWithValue("@Approved_By", SqlText(q.Approved_By));
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(q.Bill_No));
                cmd.CommandType = CommandType.Text;
                con.Open();
                Insert = cmd.ExecuteNonQuery();

                q.ReturnStatus = 1;
                con.Close();
            }

            catch (Exception e)
            {
                q.ReturnStatus = 0;
            }

            return q;
        }

       
    }
}
