/*
 * Exposes HTTP POST endpoints over a MySQL database for food billing: today's ward food orders,
 * saving a bill with its item lines, credit employee lookups, bill listings, payment totals, a
 * per-day summary, and a two-step bill cancellation. Each action builds its own connection from
 * the result of CommonClass.getconnection, runs parameterised SQL or a stored procedure, and
 * copies columns into FoodModel objects, mostly as strings. Saving a bill writes its header and
 * item lines in one transaction and then reads the stored bill date back. Cancel_Bill sets
 * Is_Cancel to '1' and Approve_Cancel_Bill sets it to '-1'; the listing and total queries leave
 * out only '-1' rows, so a bill stays counted until its cancellation is approved.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;
using System.DirectoryServices;
using Newtonsoft.Json;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
{
    public partial class DietPMController : ApiController
    {

        [HttpPost]
        [Route("api/DietPM/Get_Kranium_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Kranium_Patient_Details(FoodModel q)
        {
            // Filled row by row and returned; if an exception is thrown, the rows added so far are
            // still returned, since the catch block only swallows it.
            List<FoodModel> res = new List<FoodModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                conn.Open();
                DataTable dt = new DataTable();
                // Keeps only rows dated the server's current day whose Room contains the requested
                // text, so a Ward_Details of "2" matches rooms such as "12" or "201".
                MySqlCommand comm = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Food_Date=(Select Current_Date()) and Room like @Ward_Details", conn);
                // Concatenating a null Ward_Details gives "%%", which matches every non-null Room
                // for the day, and so does an empty string.
                comm.Parameters.AddWithValue("@Ward_Details", "%" + q.Ward_Details + "%");

                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataSet ds = new DataSet();
                da.Fill(ds, "food_order_details");
                dt = ds.Tables[0];


                conn.Close();
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    FoodModel empMdl = new FoodModel();
                    // SNo is a 1-based position in this result, not a value from the table.
                    empMdl.SNo = j + 1;

                    empMdl.ID = dt.Rows[j]["id"].ToString();
                    empMdl.UHID = dt.Rows[j]["UHID"].ToString();
                    empMdl.Name = dt.Rows[j]["Name"].ToString();
                    empMdl.Ward_Details = dt.Rows[j]["Ward_Details"].ToString();
                    empMdl.Room = dt.Rows[j]["Room"].ToString();
                    empMdl.Diet_Order = dt.Rows[j]["Diet_Order"].ToString();
                    empMdl.Food_Date1 = dt.Rows[j]["Food_Date"].ToString();
                    empMdl.Patient_Type = dt.Rows[j]["Patient_Type"].ToString();
                    empMdl.Food_Session = dt.Rows[j]["Session"].ToString();
                    // The Status column is returned to the caller as Billing_Status.
                    empMdl.Billing_Status = dt.Rows[j]["Status"].ToString();
                    empMdl.Delete_Status = dt.Rows[j]["Delete_Status"].ToString();
                    empMdl.Modified_Qty = dt.Rows[j]["Modified_Qty"].ToString();

                    res.Add(empMdl);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return res;
        }

        [HttpPost]
        [Route("api/DietPM/Save_Billing_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_Billing_Details(List<FoodModel> Food)
        {
            // Carries the new Bill_Id, the stored bill date and payment mode on success, or
            // ReturnMessage with the exception text on failure.
            FoodModel empMdl = new FoodModel();
            // Kept null until the transaction starts and set back to null after commit, so the
            // catch block only rolls back work that was never committed.
            MySqlTransaction tran = null;
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                MySqlCommand comm = new MySqlCommand("Insert_Billing_Details", conn);
                comm.CommandType = CommandType.StoredProcedure;
                // Header values all come from the first list element, so an empty or null list
                // throws here, before any transaction exists, and the call returns only
                // ReturnMessage.
                comm.Parameters.Add(new MySqlParameter("Total_Items", Food[0].Total_Items));
                comm.Parameters.Add(new MySqlParameter("Total_Amount", Food[0].Total_Amount));
                comm.Parameters.Add(new MySqlParameter("Payment_Mode", Food[0].Payment_Mode));
                comm.Parameters.Add(new MySqlParameter("Transaction_ID", Food[0].Transaction_ID));
                comm.Parameters.Add(new MySqlParameter("Received_Amount", Food[0].Received_Amount));
                comm.Parameters.Add(new MySqlParameter("Balance_Amount", Food[0].Balance_Amount));
                // The header's Billed_By comes from Ordered_By, while the employee number comes
                // from Billed_By_EmpNo.
                comm.Parameters.Add(new MySqlParameter("Billed_By", Food[0].Ordered_By));
                comm.Parameters.Add(new MySqlParameter("Billed_By_EmpNo", Food[0].Billed_By_EmpNo));
                comm.Parameters.Add(new MySqlParameter("Pay_Type", Food[0].Pay_Type));
                comm.Parameters.Add(new MySqlParameter("Employee_Number", Food[0].Employee_Number));
                comm.Parameters.Add(new MySqlParameter("Employee_Name", Food[0].Employee_Name));
                comm.Parameters.Add(new MySqlParameter("Department", Food[0].Department));
                comm.Parameters.Add(new MySqlParameter("Location", Food[0].Location));
                comm.Parameters.Add(new MySqlParameter("SGST", Food[0].SGST));
                comm.Parameters.Add(new MySqlParameter("CGST", Food[0].CGST));
                // The stored procedure sets this output parameter to the new bill's id, which
                // links the item lines to the header.
                comm.Parameters.Add("Bill_Id", MySqlDbType.Int32);
                comm.Parameters["Bill_Id"].Direction = ParameterDirection.Output;


                conn.Open();
                tran = conn.BeginTransaction();
                comm.Transaction = tran;
                // ExecuteNonQuery reports the rows affected by the stored procedure; the item
                // lines are written only when this is exactly 1.
                int rows = comm.ExecuteNonQuery();

                if (rows == 1)
                {
                    // The output value is read after execution, once the procedure has assigned
                    // it.
                    string BillNo = comm.Parameters["Bill_Id"].Value.ToString();
                    empMdl.Bill_Id = comm.Parameters["Bill_Id"].Value.ToString();
                    foreach(FoodModel f in Food)
                    {
                        // Each item line repeats the bill-level totals, payment and location from
                        // the first element, while name, quantity and prices come from the item
                        // itself; Bill_Date is the database server's current timestamp.
                        comm = new MySqlCommand("insert into billing_entry_details (Item_Name,Quantity,Unit_Price,Net_Price,Total_Amount,Payment_Mode,Transaction_ID,Received_Amount,Balance_Amount,Bill_No,Bill_Date,Billed_By,Billed_By_EmpNo,Pay_Type,Location) values (@Item_Name,@Quantity,@Unit_Price,@Net_Price,@Total_Amount,@Payment_Mode,@Transaction_ID,@Received_Amount,@Balance_Amount,@Bill_No,(Select current_timestamp()),@Billed_By,@Billed_By_EmpNo,@Pay_Type,@Location )", conn, tran);
                        comm.Parameters.AddWithValue("@Item_Name", f.Item_Name);
                        comm.Parameters.AddWithValue("@Quantity", f.Qty);
                        comm.Parameters.AddWithValue("@Unit_Price", f.UnitPrice);
                        comm.Parameters.AddWithValue("@Net_Price", f.Sale_Price);
                        comm.Parameters.AddWithValue("@Total_Amount", Food[0].Total_Amount);
                        comm.Parameters.AddWithValue("@Payment_Mode", Food[0].Payment_Mode);
                        comm.Parameters.AddWithValue("@Transaction_ID", Food[0].Transaction_ID);
                        comm.Parameters.AddWithValue("@Received_Amount", Food[0].Received_Amount);
                        comm.Parameters.AddWithValue("@Balance_Amount", Food[0].Balance_Amount);
                        comm.Parameters.AddWithValue("@Bill_No", BillNo);
                        // Unlike the header, each line's Billed_By uses that item's own
                        // Ordered_By.
                        comm.Parameters.AddWithValue("@Billed_By", f.Ordered_By);
                        comm.Parameters.AddWithValue("@Billed_By_EmpNo", Food[0].Billed_By_EmpNo);
                        comm.Parameters.AddWithValue("@Pay_Type", Food[0].Pay_Type);
                        comm.Parameters.AddWithValue("@Location", Food[0].Location);
                        comm.CommandType = CommandType.Text;
                        int rows1 = comm.ExecuteNonQuery();
                    }
                    
                }




                // Commit runs whether or not the item loop ran, and ReturnStatus later becomes 1
                // in both cases.
                tran.Commit();
                tran = null;
                conn.Close();
                // Reads back the header's Bill_Date and Payment_Mode so the response shows the
                // timestamp the database stored rather than the web server's clock.
                comm = new MySqlCommand("Select Bill_Date,Payment_Mode from billing_details where Bill_No=@Bill_No", conn);
                comm.Parameters.AddWithValue("@Bill_No", empMdl.Bill_Id);
                conn.Open();
                MySqlDataReader reader;
                reader = comm.ExecuteReader();
                while (reader.Read())
                {

                    DateTime fromDate = DateTime.Parse(reader["Bill_Date"].ToString());
                    // Formats as day/month/year with a 12-hour clock plus the weekday name, so a
                    // bill at 14:05 ends in "02:05 PM" followed by the day, such as "Monday".
                    empMdl.Bill_Date = fromDate.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(reader["Bill_Date"].ToString()).ToString("dddd");
                    empMdl.Payment_Mode = reader["Payment_Mode"].ToString();


                }
                conn.Close();

                empMdl.ReturnStatus = 1;
            }
            catch (Exception ex)
            {
                // A failure during the header or item inserts undoes the whole bill; after commit
                // tran is null, so a failure while reading back the date leaves the bill saved.
                if (tran != null)
                    tran.Rollback();
                empMdl.ReturnMessage = ex.Message;
            }
            return empMdl;
        }

        [HttpPost]
        [Route("api/DietPM/Get_Credit_Members_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Members_Details(FoodModel q)
        {
            // Returns only the employee numbers of every credit employee; the request object is
            // not used.
            List<FoodModel> res = new List<FoodModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand comm = new MySqlCommand("Select * from credit_employee_details", conn);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt = ds.Tables[0];
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    FoodModel empMdl = new FoodModel();
                    empMdl.SNo = j + 1;
                    empMdl.Employee_Number = dt.Rows[j]["Employee_No"].ToString();
                    res.Add(empMdl);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return res;
        }


        [HttpPost]
        [Route("api/DietPM/Get_Credit_Particular_Members_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Particular_Members_Details(FoodModel q)
        {
            List<FoodModel> res = new List<FoodModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                // Exact match on Employee_No; no match gives an empty list.
                MySqlCommand comm = new MySqlCommand("Select * from credit_employee_details where Employee_No=@Employee_No ", conn);
                comm.Parameters.AddWithValue("@Employee_No", q.Employee_Number);

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(comm);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt = ds.Tables[0];
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    FoodModel empMdl = new FoodModel();
                    empMdl.SNo = j + 1;
                    empMdl.Employee_Number = dt.Rows[j]["Employee_No"].ToString();
                    empMdl.Employee_Name = dt.Rows[j]["Employee_Name"].ToString();
                    empMdl.Department = dt.Rows[j]["Department"].ToString();
                    // Unlike Get_Credit_Members_Details, this also returns name, department and
                    // mobile number.
                    empMdl.Mobile_No = dt.Rows[j]["Mobile_No"].ToString();
                    res.Add(empMdl);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return res;
        }


        [HttpPost]
        [Route("api/DietPM/Get_Billing_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details(FoodModel q)
        {
            // AdminPriority picks the scope: "2" or "3" list all bills in the date range, "1"
            // lists only those billed by q.Billed_By, and any other value returns an empty list.
            List<FoodModel> res = new List<FoodModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand comm;
                if (q.AdminPriority == "2" || q.AdminPriority == "3")
                {
                    // Date() drops the time part, so BETWEEN includes both whole end days; bills
                    // whose cancellation was approved ('-1') are left out, while pending
                    // cancellations ('1') are still listed.
                    comm = new MySqlCommand("Select * from billing_details where Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    conn.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(comm);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "credit_employee_details");
                    dt = ds.Tables[0];
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        FoodModel empMdl = new FoodModel();
                        empMdl.SNo = j + 1;
                        empMdl.Bill_No = dt.Rows[j]["Bill_No"].ToString();
                        empMdl.Total_Items = dt.Rows[j]["Total_Items"].ToString();
                        empMdl.Total_Amount = dt.Rows[j]["Total_Amount"].ToString();
                        empMdl.Pay_Type = dt.Rows[j]["Pay_Type"].ToString();
                        empMdl.Payment_Mode = dt.Rows[j]["Payment_Mode"].ToString();
                        empMdl.Transaction_ID = dt.Rows[j]["Transaction_ID"].ToString();
                        empMdl.Received_Amount = dt.Rows[j]["Received_Amount"].ToString();
                        empMdl.Balance_Amount = dt.Rows[j]["Balance_Amount"].ToString();
                        // Bill_Date_Dummy holds only the weekday name of the bill date.
                        empMdl.Bill_Date_Dummy = DateTime.Parse(dt.Rows[j]["Bill_Date"].ToString()).ToString("dddd");
                        DateTime fromDate = DateTime.Parse(dt.Rows[j]["Bill_Date"].ToString());
                        // DateTime.Parse reads the column's string form with the server's culture;
                        // a value it cannot parse throws and ends the listing with only the
                        // earlier rows.
                        empMdl.Bill_Date = fromDate.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(dt.Rows[j]["Bill_Date"].ToString()).ToString("dddd");
                        empMdl.Billed_By = dt.Rows[j]["Billed_By"].ToString();
                        empMdl.Billed_By_EmpNo = dt.Rows[j]["Billed_By_EmpNo"].ToString();
                        empMdl.Employee_Number = dt.Rows[j]["Employee_Number"].ToString();
                        empMdl.Employee_Name = dt.Rows[j]["Employee_Name"].ToString();
                        empMdl.Department = dt.Rows[j]["Department"].ToString();
                        empMdl.IS_Cancel = dt.Rows[j]["Is_Cancel"].ToString();
                        empMdl.Location = dt.Rows[j]["Location"].ToString();
                        empMdl.SGST = dt.Rows[j]["SGST"].ToString();
                        empMdl.CGST = dt.Rows[j]["CGST"].ToString();
                        res.Add(empMdl);
                    }
                    conn.Close();
                }
                else if (q.AdminPriority == "1")
                {
                    // Filters by Billed_By_EmpNo using the caller's Billed_By value, so that field
                    // must carry the employee number.
                    comm = new MySqlCommand("Select * from billing_details where Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By  ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    comm.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    conn.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(comm);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "credit_employee_details");
                    dt = ds.Tables[0];
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        // This branch does not fill Billed_By_EmpNo, SGST or CGST, so those fields
                        // stay unset for this priority.
                        FoodModel empMdl = new FoodModel();
                        empMdl.SNo = j + 1;
                        empMdl.Bill_No = dt.Rows[j]["Bill_No"].ToString();
                        empMdl.Total_Items = dt.Rows[j]["Total_Items"].ToString();
                        empMdl.Total_Amount = dt.Rows[j]["Total_Amount"].ToString();
                        empMdl.Pay_Type = dt.Rows[j]["Pay_Type"].ToString();
                        empMdl.Payment_Mode = dt.Rows[j]["Payment_Mode"].ToString();
                        empMdl.Transaction_ID = dt.Rows[j]["Transaction_ID"].ToString();
                        empMdl.Received_Amount = dt.Rows[j]["Received_Amount"].ToString();
                        empMdl.Balance_Amount = dt.Rows[j]["Balance_Amount"].ToString();
                        DateTime fromDate1 = DateTime.Parse(dt.Rows[j]["Bill_Date"].ToString());
                        empMdl.Bill_Date = fromDate1.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(dt.Rows[j]["Bill_Date"].ToString()).ToString("dddd");
                        empMdl.Bill_Date_Dummy = DateTime.Parse(dt.Rows[j]["Bill_Date"].ToString()).ToString("dddd");
                        empMdl.Billed_By = dt.Rows[j]["Billed_By"].ToString();
                        empMdl.Employee_Number = dt.Rows[j]["Employee_Number"].ToString();
                        empMdl.Employee_Name = dt.Rows[j]["Employee_Name"].ToString();
                        empMdl.Department = dt.Rows[j]["Department"].ToString();
                        empMdl.IS_Cancel = dt.Rows[j]["Is_Cancel"].ToString();
                        empMdl.Location = dt.Rows[j]["Location"].ToString();
                        res.Add(empMdl);
                    }
                    conn.Close();
                }

            }
            catch (Exception ex)
            {

            }
            return res;
        }

        [HttpPost]
        [Route("api/DietPM/Get_Transaction_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Get_Transaction_Details(FoodModel q)
        {
            // This list is not used; the totals are written into the request object q, which is
            // returned.
            List<FoodModel> res = new List<FoodModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand comm;
                // The same priority rule as Get_Billing_Details applies: "2"/"3" cover all
                // billers, "1" only q.Billed_By, and other values return q unchanged.
                if (q.AdminPriority == "2" || q.AdminPriority == "3")
                {
                    // Sums Self-paid bills in the range that are not approved as cancelled and
                    // whose Type is null or 'KOT'; COALESCE turns an empty set into 0 instead of
                    // NULL.
                    comm = new MySqlCommand("SELECT COALESCE(Sum(`Total_Amount`), 0)  as Total_Amount FROM diet.billing_details where Pay_Type='Self' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and (Type is null or Type='KOT') ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    conn.Open();
                    MySqlDataReader reader;
                    reader = comm.ExecuteReader();
                    while (reader.Read())
                    {

                        q.Total_Amount_Received = reader["Total_Amount"].ToString();

                    }
                    // Closing the connection also ends the reader, which is needed before the same
                    // connection can run the next command.
                    conn.Close();

                    // Same filter as the Self total, for Credit bills.
                    comm = new MySqlCommand("SELECT  COALESCE(Sum(`Total_Amount`), 0) as Total_Amount FROM diet.billing_details where Pay_Type='Credit' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and (Type is null or Type='KOT') ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    conn.Open();
                    MySqlDataReader reader1;
                    reader1 = comm.ExecuteReader();
                    while (reader1.Read())
                    {
                        q.Total_Credit_Received = reader1["Total_Amount"].ToString();
                    }
                    conn.Close();
                    // Counts, rather than sums, the Self bills under the same filter, so
                    // Total_Self_Bills is "0" when none match.
                    comm = new MySqlCommand("SELECT Count(*) as Total_Bills FROM diet.billing_details where Pay_Type='Self' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and (Type is null or Type='KOT') ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    conn.Open();
                    MySqlDataReader reader2;
                    reader2 = comm.ExecuteReader();
                    while (reader2.Read())
                    {
                        q.Total_Self_Bills = reader2["Total_Bills"].ToString();

                    }
                    conn.Close();
                    // Counts the Credit bills under the same filter.
                    comm = new MySqlCommand("SELECT Count(*) as Total_Bills FROM diet.billing_details where Pay_Type='Credit' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and (Type is null or Type='KOT') ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    conn.Open();
                    MySqlDataReader reader3;
                    reader3 = comm.ExecuteReader();
                    while (reader3.Read())
                    {
                        q.Total_Credit_Bills = reader3["Total_Bills"].ToString();
                    }
                    conn.Close();
                }
                else if (q.AdminPriority == "1")
                {
                    // Adds Billed_By_EmpNo = q.Billed_By to each of the four queries below so the
                    // totals cover only that biller.
                    comm = new MySqlCommand("SELECT COALESCE(Sum(`Total_Amount`), 0)  as Total_Amount FROM diet.billing_details where Pay_Type='Self' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By and (Type is null or Type='KOT') ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    comm.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    conn.Open();
                    MySqlDataReader reader;
                    reader = comm.ExecuteReader();
                    while (reader.Read())
                    {

                        q.Total_Amount_Received = reader["Total_Amount"].ToString();

                    }
                    conn.Close();

                    comm = new MySqlCommand("SELECT  COALESCE(Sum(`Total_Amount`), 0) as Total_Amount FROM diet.billing_details where Pay_Type='Credit' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By and (Type is null or Type='KOT') ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    comm.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    conn.Open();
                    MySqlDataReader reader1;
                    reader1 = comm.ExecuteReader();
                    while (reader1.Read())
                    {

                        q.Total_Credit_Received = reader1["Total_Amount"].ToString();

                    }
                    conn.Close();
                    comm = new MySqlCommand("SELECT Count(*) as Total_Bills FROM diet.billing_details where Pay_Type='Self' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By and (Type is null or Type='KOT') ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    comm.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    conn.Open();
                    MySqlDataReader reader2;
                    reader2 = comm.ExecuteReader();
                    while (reader2.Read())
                    {
                        q.Total_Self_Bills = reader2["Total_Bills"].ToString();

                    }
                    conn.Close();
                    comm = new MySqlCommand("SELECT Count(*) as Total_Bills FROM diet.billing_details where Pay_Type='Credit' and Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Billed_By_EmpNo=@Billed_By and (Type is null or Type='KOT') ", conn);
                    comm.Parameters.AddWithValue("@FromDate", q.FromDate);
                    comm.Parameters.AddWithValue("@ToDate", q.ToDate);
                    comm.Parameters.AddWithValue("@Billed_By", q.Billed_By);
                    conn.Open();
                    MySqlDataReader reader3;
                    reader3 = comm.ExecuteReader();
                    while (reader3.Read())
                    {
                        q.Total_Credit_Bills = reader3["Total_Bills"].ToString();
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {

            }
            return q;
        }


        [HttpPost]
        [Route("api/DietPM/Get_Transaction_Details_for_Summary")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Transaction_Details_for_Summary(FoodModel q)
        {
            List<FoodModel> res = new List<FoodModel>();

            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();
                MySqlCommand comm;
                DataSet ds = new DataSet();


                // The stored procedure takes FromDate, ToDate and ToDate1 as text and returns one
                // row per day with column names that contain spaces.
                comm = new MySqlCommand("Get_Billing_Details_for_Summary", conn);
                comm.CommandType = CommandType.StoredProcedure;
                comm.Parameters.Add("FromDate", MySqlDbType.Text).Value = q.FromDate;
                comm.Parameters.Add("ToDate", MySqlDbType.Text).Value = q.ToDate;
                comm.Parameters.Add("ToDate1", MySqlDbType.Text).Value = q.ToDate1;
                conn.Open();
                // This call executes the procedure once without keeping its rows; the adapter
                // below executes it again to read them.
                int rows = comm.ExecuteNonQuery();
                conn.Close();

                MySqlDataAdapter da = new MySqlDataAdapter(comm);

                da = new MySqlDataAdapter(comm);
                // Fill opens and closes the connection by itself, since it is closed at this
                // point.
                da.Fill(ds, "credit_employee_details");
                dt = ds.Tables[0];
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    FoodModel empMdl = new FoodModel();
                    empMdl.SNo = j + 1;

                    empMdl.Bill_Date = dt.Rows[j]["Bill Date"].ToString();
                    empMdl.BreakFast = dt.Rows[j]["Break Fast"].ToString();
                    empMdl.No_of_Covers = dt.Rows[j]["No. of Covers"].ToString();
                    // The sale value and per-cover average are read only when No. of Covers is not
                    // "0"; otherwise they keep their default values.
                    if (empMdl.No_of_Covers != "0")
                    { empMdl.Total_Sale_Value = System.Math.Round(Convert.ToDecimal(dt.Rows[j]["Total Sale Value"]), 2); }
                    if (empMdl.No_of_Covers != "0")
                    { empMdl.Average_Per_cover = System.Math.Round(Convert.ToDecimal(dt.Rows[j]["Average Per cover"]), 2); }
                    res.Add(empMdl);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return res;
        }

        [HttpPost]
        [Route("api/DietPM/Cancel_Bill")]
        [ActionName("CurrentMonth")]
        public FoodModel Cancel_Bill(FoodModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                // Marks a cancellation request: Is_Cancel becomes '1' with remarks, user and
                // server timestamp; such bills still appear in listings and totals until approved.
                MySqlCommand comm = new MySqlCommand("Update billing_details set Is_Cancel='1',Canceled_Remarks=@Canceled_Remarks,Canceled_By=@Canceled_By,Canceled_Time=(Select current_timestamp()) where Bill_No=@Bill_No", conn);
                comm.Parameters.AddWithValue("@Canceled_Remarks", q.Cancelled_Remarks);
                comm.Parameters.AddWithValue("@Canceled_By", q.Cancelled_By);
                comm.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                comm.CommandType = CommandType.Text;
                conn.Open();
                // The affected row count is not checked, so a Bill_No that matches nothing still
                // yields ReturnStatus 1.
                int rows = comm.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();

                // The item lines are updated in a second command with no shared transaction; if
                // this one fails, the header stays marked and ReturnStatus becomes 0.
                comm = new MySqlCommand("Update billing_entry_details set Is_Cancel='1',Canceled_Remarks=@Canceled_Remarks,Canceled_By=@Canceled_By,Canceled_Time=(Select current_timestamp()) where Bill_No=@Bill_No", conn);
                comm.Parameters.AddWithValue("@Canceled_Remarks", q.Cancelled_Remarks);
                comm.Parameters.AddWithValue("@Canceled_By", q.Cancelled_By);
                comm.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                comm.CommandType = CommandType.Text;
                conn.Open();

                 rows = comm.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();


            }
            catch (Exception ex)
            {
                // Any failure in either update gives ReturnStatus 0; the exception text is not
                // passed back.
                q.ReturnStatus = 0;
            }

            return q;
        }

        [HttpPost]
        [Route("api/DietPM/Approve_Cancel_Bill")]
        [ActionName("CurrentMonth")]
        public FoodModel Approve_Cancel_Bill(FoodModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                // Approval sets Is_Cancel to '-1', the value the listing and total queries
                // exclude, so only from now on does the bill drop out of them.
                MySqlCommand comm = new MySqlCommand("Update billing_details set Is_Cancel='-1',Approved_By=@Approved_By,Approved_Time=(Select current_timestamp()) where Bill_No=@Bill_No", conn);
                comm.Parameters.AddWithValue("@Approved_By", q.Approved_By);
                comm.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                comm.CommandType = CommandType.Text;
                conn.Open();
                int rows = comm.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();

                // Applies the same approval to the bill's item lines in a separate command; a
                // failure here leaves the header approved and returns ReturnStatus 0.
                comm = new MySqlCommand("Update billing_entry_details set Is_Cancel='-1',Approved_By=@Approved_By,Approved_Time=(Select current_timestamp()) where Bill_No=@Bill_No", conn);
                comm.Parameters.AddWithValue("@Approved_By", q.Approved_By);
                comm.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                comm.CommandType = CommandType.Text;
                conn.Open();
                // As in Cancel_Bill, the row count is ignored, so a status of 1 does not mean any
                // row matched.
                rows = comm.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();


            }
            catch (Exception ex)
            {
                q.ReturnStatus = 0;
            }
            return q;
        }
    }
}
