/*
 * Handles employee credit accounts, canteen menu lookups and non-chargeable KOT billing on the
 * diet database. A credit bill is a billing_details row with Pay_Type 'Credit', and
 * Is_Credit_Payment_Paid '0' marks it unpaid. The listing endpoints sum or list those unpaid rows
 * per employee. The two payment endpoints set the flag to '1', one for all of an employee's credit
 * bills and the other for chosen bill numbers. Parameters are bound with ?? "" so null fields
 * become empty strings, and read endpoints return an empty or partial list on any exception.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.DirectoryServices;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public partial class DietController : ApiController
    {

        /// <summary>
        /// Returns every credit employee, with Total_Amount set to the sum of that employee's
        /// unpaid credit bills. Employees are matched by Employee_No in credit_employee_details
        /// against Employee_Number in billing_details. For example, unpaid bills of 120 and 80 plus
        /// a paid bill of 50 give "200". An employee with no unpaid bills gets "0" through
        /// COALESCE.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Credit_Billing_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Billing_Details(FoodModel q)
        {
            List<FoodModel> obj = new List<FoodModel>();
            var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable Dt = new DataTable();
                var cmd = new MySqlCommand("SELECT *,(SELECT COALESCE(Sum(`Total_Amount`), 0) FROM diet.billing_details b where Pay_Type='Credit' and a.Employee_No=b.Employee_Number and b.Is_Credit_Payment_Paid='0') as `Total_Amount`,(SELECT b.Is_Credit_Payment_Paid FROM diet.billing_details b where Pay_Type='Credit' and a.Employee_No=b.Employee_Number and b.Is_Credit_Payment_Paid='0' limit 1) as 'Is_Credit_Payment_Paid'  FROM diet.credit_employee_details a ", connection);
                connection.Open();
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "credit_employee_details");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    FoodModel item = new FoodModel();
                    item.SNo = i + 1;
                    item.Employee_Number = Dt.Rows[i]["Employee_No"].ToString();
                    item.Employee_Name = Dt.Rows[i]["Employee_Name"].ToString();
                    item.Department = Dt.Rows[i]["Department"].ToString();
                    item.Mobile_No = Dt.Rows[i]["Mobile_No"].ToString();
                    item.Total_Amount = Dt.Rows[i]["Total_Amount"].ToString();
                    obj.Add(item);
                }
                connection.Close();
            }
            catch (Exception)
            {

            }
            return obj;
        }


        /// <summary>
        /// Lists the unpaid credit bills of the employee in q.EmpNo. Bill_Date is returned as the
        /// column value's plain ToString, not in the day/month/year format used by the other
        /// billing endpoints.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Particular_Credit_Billing_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Particular_Credit_Billing_Details(FoodModel q)
        {
            List<FoodModel> obj = new List<FoodModel>();
            var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable Dt = new DataTable();
                var cmd = new MySqlCommand("SELECT * FROM diet.billing_details where Pay_Type='Credit' and Employee_Number=@EmpNo and Is_Credit_Payment_Paid='0' ", connection);
                // Convert.ToString turns EmpNo into text whatever its declared type, and ?? ""
                // covers the case where that still yields null.
                cmd.Parameters.AddWithValue("@EmpNo", Convert.ToString(q.EmpNo) ?? "");
                connection.Open();
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "billing_details");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    FoodModel item = new FoodModel();
                    item.SNo = i + 1;
                    item.Bill_No = Dt.Rows[i]["Bill_No"].ToString();
                    item.Total_Items = Dt.Rows[i]["Total_Items"].ToString();
                    item.Total_Amount = Dt.Rows[i]["Total_Amount"].ToString();
                    item.Bill_Date = Dt.Rows[i]["Bill_Date"].ToString();
                    item.Billed_By = Dt.Rows[i]["Billed_By"].ToString();
                    item.Location = Dt.Rows[i]["Location"].ToString();
                    
                    obj.Add(item);
                }
                connection.Close();
            }
            catch (Exception)
            {

            }
            return obj;
        }

        /// <summary>
        /// Same per-employee unpaid total as Get_Credit_Billing_Details, but only for
        /// credit_employee_details rows whose Employee_No equals q.EmpNo. An unknown number gives
        /// an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Credit_Billing_Details_for_Payment")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Billing_Details_for_Payment(FoodModel q)
        {
            List<FoodModel> obj = new List<FoodModel>();
            var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable Dt = new DataTable();
                var cmd = new MySqlCommand("SELECT *,(SELECT COALESCE(Sum(`Total_Amount`), 0) FROM diet.billing_details b where Pay_Type='Credit' and a.Employee_No=b.Employee_Number and b.Is_Credit_Payment_Paid='0') as `Total_Amount` FROM diet.credit_employee_details a  where a.Employee_No=@EmpNo ", connection);
                cmd.Parameters.AddWithValue("@EmpNo", Convert.ToString(q.EmpNo) ?? "");
                connection.Open();
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "credit_employee_details");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    FoodModel item = new FoodModel();
                    item.SNo = i + 1;
                    item.Employee_Number = Dt.Rows[i]["Employee_No"].ToString();
                    item.Employee_Name = Dt.Rows[i]["Employee_Name"].ToString();
                    item.Department = Dt.Rows[i]["Department"].ToString();
                    item.Mobile_No = Dt.Rows[i]["Mobile_No"].ToString();
                    item.Total_Amount = Dt.Rows[i]["Total_Amount"].ToString();
                    obj.Add(item);
                }
                connection.Close();
            }
            catch (Exception)
            {

            }
            return obj;
        }



        /// <summary>
        /// Records one settlement row in credit_payment_details with the database timestamp, then
        /// sets Is_Credit_Payment_Paid to '1' on all of that employee's credit bills. The two
        /// statements run on separate opens without a transaction. If the second one throws,
        /// ReturnStatus becomes 0 although the payment row is already stored.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Insert_Credit_Payment_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Insert_Credit_Payment_Details(FoodModel q)
        {
            try
            {
                var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                var cmd = new MySqlCommand("insert into credit_payment_details (Employee_No,Employee_Name,Department,Total_Amount,Paid_Amount,Billing_User,Paid_Time,Payment_Mode,TransactionID) values (@Employee_No,@Employee_Name,@Department,@Total_Amount,@Paid_Amount,@Billing_User,(Select current_timestamp()),@Payment_Mode,@TransactionID) ", connection);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_Number ?? "");
                cmd.Parameters.AddWithValue("@Employee_Name", q.Employee_Name ?? "");
                cmd.Parameters.AddWithValue("@Department", q.Department ?? "");
                // Total_Amount and Paid_Amount are stored exactly as the caller sent them; nothing
                // here compares them with each other or with the bills.
                cmd.Parameters.AddWithValue("@Total_Amount", q.Total_Amount ?? "");
                cmd.Parameters.AddWithValue("@Paid_Amount", Convert.ToString(q.Paid_Amount) ?? "");
                cmd.Parameters.AddWithValue("@Billing_User", Convert.ToString(q.Billing_User) ?? "");
                cmd.Parameters.AddWithValue("@Payment_Mode", q.Payment_Mode ?? "");
                cmd.Parameters.AddWithValue("@TransactionID", Convert.ToString(q.TransactionID) ?? "");
                cmd.CommandType = System.Data.CommandType.Text;
                connection.Open();
                int res = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                connection.Close();

                // The update matches every credit bill of the employee, whatever its current paid
                // flag or date.
                cmd = new MySqlCommand("update diet.billing_details Set Is_Credit_Payment_Paid='1' where Pay_Type='Credit' and Employee_Number=@Employee_Number ", connection);
                cmd.Parameters.AddWithValue("@Employee_Number", q.Employee_Number ?? "");
                cmd.CommandType = System.Data.CommandType.Text;
                connection.Open();
                res = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                connection.Close();

            }
            catch (Exception)
            {
                q.ReturnStatus = 0;
            }
            return q;
        }

        /// <summary>
        /// Settles selected credit bills. For each element with Credit_Status true, it marks that
        /// Bill_No paid and records the paying user from the element, the database timestamp, and
        /// the Payment_Mode and Transaction_ID from Food[0]. Each update opens and closes the
        /// connection on its own, with no transaction, so a failure partway leaves earlier bills
        /// updated and ReturnStatus not set to 1. An empty list writes nothing and returns
        /// ReturnStatus 1.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Save_Credit_Billing_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_Credit_Billing_Details(List<FoodModel> Food)
        {
            FoodModel mobj = new FoodModel();
            try
            {
                var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));

                foreach (FoodModel Element in Food)
                {
                    // Elements whose Credit_Status is not true are skipped, so the client chooses
                    // which bills to settle by flagging them.
                    if (Element.Credit_Status == true)
                    {
                        var cmd = new MySqlCommand("Update billing_details Set Is_Credit_Payment_Paid='1',Credit_Bill_Billing_User=@Billing_User,Credit_Bill_Paid_Time=(Select current_timestamp()),Credi_Bill_Payment_Mode=@Payment_Mode,Credit_Bill_Trasaction_ID=@Transaction_ID where Bill_No=@Bill_No  ", connection);
                        cmd.Parameters.AddWithValue("@Billing_User", Convert.ToString(Element.Credit_Bill_Billing_User) ?? "");
                        cmd.Parameters.AddWithValue("@Payment_Mode", Food[0].Payment_Mode ?? "");
                        cmd.Parameters.AddWithValue("@Transaction_ID", Food[0].Transaction_ID ?? "");
                        cmd.Parameters.AddWithValue("@Bill_No", Element.Bill_No ?? "");
                        cmd.CommandType = System.Data.CommandType.Text;
                        connection.Open();
                        int res = cmd.ExecuteNonQuery();
                        connection.Close();
                    }
                }
                mobj.ReturnStatus = 1;

            }
            catch (Exception)
            {

            }
            return mobj;
        }

        [HttpPost]
        [Route("api/Diet/Get_Food_Master_Details_for_Canteen")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Master_Details_for_Canteen(FoodModel q)
        {
            List<FoodModel> obj = new List<FoodModel>();
            var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable Dt = new DataTable();
                var cmd = new MySqlCommand("SELECT * FROM diet.food_menu_canteen where Location=@Location" , connection);
                cmd.Parameters.AddWithValue("@Location", q.Location ?? "");
                connection.Open();
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "food_menu_master");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    FoodModel item = new FoodModel();
                    item.SNo = i + 1;
                    item.Food_Name = Dt.Rows[i]["Menu"].ToString();
                    item.Price = Convert.ToDouble(Dt.Rows[i]["Price"].ToString());
                    item.Food_Name_with_Price = Dt.Rows[i]["Menu"].ToString();
                    obj.Add(item);
                }
                connection.Close();
            }
            catch (Exception)
            {

            }
            return obj;
        }

        /// <summary>
        /// Looks up the price of one menu item by exact name and location. Food_Price keeps the
        /// stored text, and Food_Price_Dummy is that price less 5%: 100 gives 95 and 210 gives
        /// 199.5. Several rows with the same name and location each produce an entry.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Price_Details_for_Canteen")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Price_Details_for_Canteen(FoodModel q)
        {
            List<FoodModel> obj = new List<FoodModel>();
            var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable Dt = new DataTable();
                var cmd = new MySqlCommand("SELECT * FROM diet.food_menu_canteen where Menu=@Menu and Location=@Location", connection);
                cmd.Parameters.AddWithValue("@Menu", q.Food_Name ?? "");
                cmd.Parameters.AddWithValue("@Location", q.Location ?? "");
                connection.Open();
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "steward_details");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    FoodModel item = new FoodModel();
                    item.Food_Price = Dt.Rows[i]["Price"].ToString();
                    item.Food_Price_Dummy = Convert.ToDouble(item.Food_Price) - Convert.ToDouble( item.Food_Price)*0.05;

                    obj.Add(item);
                }
                connection.Close();
            }
            catch (Exception)
            {

            }
            return obj;
        }

        /// <summary>
        /// Returns the item rows of one bill from billing_entry_details. Total_Amount on each row
        /// is the whole bill's total, because both save methods copy Food[0].Total_Amount onto
        /// every line. Bill_Date is formatted as day/month/year with 12-hour time, without the
        /// weekday that the header read-backs add.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Particular_Billing_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Particular_Billing_Details(FoodModel q)
        {
            List<FoodModel> obj = new List<FoodModel>();
            var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable Dt = new DataTable();
                var cmd = new MySqlCommand("Select * from billing_entry_details where Bill_No=@Bill_No" , connection);
                cmd.Parameters.AddWithValue("@Bill_No", q.Bill_No ?? "");
                connection.Open();
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds, "credit_employee_details");
                Dt = ds.Tables[0];
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    FoodModel item = new FoodModel();
                    item.SNo = i + 1;
                    item.Item_Name = Dt.Rows[i]["Item_Name"].ToString();
                    item.Quantity = Dt.Rows[i]["Quantity"].ToString();
                    item.Unit_Price = Dt.Rows[i]["Unit_Price"].ToString();
                    // Price is Net_Price less 5%, so a Net_Price of 60 gives 57. A Net_Price that
                    // cannot be converted throws and ends the list at that row.
                    item.Price = Convert.ToDouble(Dt.Rows[i]["Net_Price"]) - Convert.ToDouble(Dt.Rows[i]["Net_Price"]) * 0.05;
                    item.Total_Amount = Dt.Rows[i]["Total_Amount"].ToString();
                    item.Pay_Type = Dt.Rows[i]["Pay_Type"].ToString();
                    item.Payment_Mode = Dt.Rows[i]["Payment_Mode"].ToString();
                    item.Transaction_ID = Dt.Rows[i]["Transaction_ID"].ToString();
                    DateTime billDate = DateTime.Parse(Dt.Rows[i]["Bill_Date"].ToString());
                    item.Bill_Date = billDate.ToString("dd/MM/yyyy hh:mm tt");
                    item.Received_Amount = Dt.Rows[i]["Received_Amount"].ToString();
                    item.Balance_Amount = Dt.Rows[i]["Balance_Amount"].ToString();
                    item.Bill_No = Dt.Rows[i]["Bill_No"].ToString();
                    item.Billed_By = Dt.Rows[i]["Billed_By"].ToString();
                    item.Location = Dt.Rows[i]["Location"].ToString();
                    obj.Add(item);
                }
                connection.Close();
            }
            catch (Exception)
            {

            }
            return obj;
        }




        /// <summary>
        /// Lists today's attender food orders for q.Patient_Type and q.Food_Session, for label
        /// printing. With a null or empty UHID it returns every matching patient, otherwise only
        /// that UHID. Diet_Order is returned as Diet_Details here, where
        /// Get_Kranium_Patient_Details returns it as Diet_Order.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Attender_Food_Details_for_Barcode_Label")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Details_for_Barcode_Label(FoodModel q)
        {
            List<FoodModel> obj = new List<FoodModel>();
            var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable Dt = new DataTable();
                MySqlCommand cmd;
                if (q.UHID == null || q.UHID == "")
                {
                    cmd = new MySqlCommand("Select * FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=(Select Current_Date()) and Session=@Session   ", connection);
                    cmd.Parameters.AddWithValue("@Patient_Type", q.Patient_Type ?? "");
                    // Food_Session is compared as text with the Session column, so its string form
                    // must match what is stored.
                    cmd.Parameters.AddWithValue("@Session", Convert.ToString(q.Food_Session) ?? "");
                    connection.Open();
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "food_menu_master");
                    Dt = ds.Tables[0];
                    for (int i = 0; i < Dt.Rows.Count; i++)
                    {
                        FoodModel item = new FoodModel();
                        item.SNo = i + 1;
                        item.UHID = Dt.Rows[i]["UHID"].ToString();
                        item.Name = Dt.Rows[i]["Name"].ToString();
                        item.Diet_Details = Dt.Rows[i]["Diet_Order"].ToString();
                        item.Ward_Details = Dt.Rows[i]["Ward_Details"].ToString();
                        item.Room = Dt.Rows[i]["Room"].ToString();
                        item.Patient_Type = Dt.Rows[i]["Patient_Type"].ToString();
                        item.Order_Details = Dt.Rows[i]["Order_Details"].ToString();
                        obj.Add(item);
                    }
                    connection.Close();
                }
                else if (q.UHID != null || q.UHID != "")
                {
                    cmd = new MySqlCommand("Select * FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=(Select Current_Date()) and Session=@Session and UHID=@UHID   ", connection);
                    cmd.Parameters.AddWithValue("@Patient_Type", q.Patient_Type ?? "");
                    cmd.Parameters.AddWithValue("@Session", Convert.ToString(q.Food_Session) ?? "");
                    cmd.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                    connection.Open();
                    MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "food_menu_master");
                    Dt = ds.Tables[0];
                    for (int i = 0; i < Dt.Rows.Count; i++)
                    {
                        FoodModel item = new FoodModel();
                        item.SNo = i + 1;
                        item.UHID = Dt.Rows[i]["UHID"].ToString();
                        item.Name = Dt.Rows[i]["Name"].ToString();
                        item.Diet_Details = Dt.Rows[i]["Diet_Order"].ToString();
                        item.Ward_Details = Dt.Rows[i]["Ward_Details"].ToString();
                        item.Room = Dt.Rows[i]["Room"].ToString();
                        item.Patient_Type = Dt.Rows[i]["Patient_Type"].ToString();
                        item.Order_Details = Dt.Rows[i]["Order_Details"].ToString();
                        obj.Add(item);
                    }
                    connection.Close();
                }
               
            }
            catch (Exception)
            {

            }
            return obj;
        }



        /// <summary>
        /// Saves a bill in the same two stages as Save_Billing_Details. The header goes through
        /// Insert_Billing_Details_for_NCKOT, which also receives charge-to, session, covers and
        /// remarks from Food[0], and the items go into billing_entry_details in the same
        /// transaction. Returns Bill_Id, the formatted Bill_Date and Payment_Mode with ReturnStatus
        /// 1, or ReturnMessage on failure. An empty or null list fails at Food[0] before any
        /// database work.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Save_Billing_Details_for_NCKOT")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_Billing_Details_for_NCKOT(List<FoodModel> Food)
        {
            FoodModel mobj = new FoodModel();
            MySqlTransaction tran = null;
            try
            {
                var connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                var cmd = new MySqlCommand("Insert_Billing_Details_for_NCKOT", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                // _Type is always the literal "NCKOT". Stored procedure parameters are bound by
                // name, so these names must match the procedure's own parameter names.
                cmd.Parameters.Add(new MySqlParameter("_Type", "NCKOT"));
                cmd.Parameters.Add(new MySqlParameter("_Charge_To", Food[0].Charge_To));
                cmd.Parameters.Add(new MySqlParameter("_Session", Food[0].Session));
                cmd.Parameters.Add(new MySqlParameter("_Covers", Food[0].Covers));
                cmd.Parameters.Add(new MySqlParameter("_Bill_Remarks", Food[0].Bill_Remarks));
                cmd.Parameters.Add(new MySqlParameter("Total_Items", Food[0].Total_Items));
                cmd.Parameters.Add(new MySqlParameter("Total_Amount", Food[0].Total_Amount));
                cmd.Parameters.Add(new MySqlParameter("Payment_Mode", Food[0].Payment_Mode));
                cmd.Parameters.Add(new MySqlParameter("Transaction_ID", Food[0].Transaction_ID));
                cmd.Parameters.Add(new MySqlParameter("Received_Amount", Food[0].Received_Amount));
                cmd.Parameters.Add(new MySqlParameter("Balance_Amount", Food[0].Balance_Amount));
                cmd.Parameters.Add(new MySqlParameter("Billed_By", Food[0].Ordered_By));
                cmd.Parameters.Add(new MySqlParameter("Billed_By_EmpNo", Food[0].Billed_By_EmpNo));
                cmd.Parameters.Add(new MySqlParameter("Pay_Type", Food[0].Pay_Type));
                cmd.Parameters.Add(new MySqlParameter("Employee_Number", Food[0].Employee_Number));
                cmd.Parameters.Add(new MySqlParameter("Employee_Name", Food[0].Employee_Name));
                cmd.Parameters.Add(new MySqlParameter("Department", Food[0].Department));
                cmd.Parameters.Add(new MySqlParameter("Location",Food[0].Location));
                cmd.Parameters.Add(new MySqlParameter("Bill_Id", MySqlDbType.Int32));
                cmd.Parameters["Bill_Id"].Direction = ParameterDirection.Output;
                connection.Open();
                tran = connection.BeginTransaction();
                cmd.Transaction = tran;
                int res = cmd.ExecuteNonQuery();
                // Items are inserted only when the procedure call reports exactly one affected
                // row. With any other count the transaction still commits, leaving the bill
                // without items.
                if (res == 1)
                {
                    string Bill_ID = cmd.Parameters["Bill_Id"].Value.ToString();
                    mobj.Bill_Id = cmd.Parameters["Bill_Id"].Value.ToString();
                    foreach (FoodModel Element in Food)
                    {
                        // Each item row takes its name, quantity, prices and Billed_By from the
                        // element, and copies totals, payment fields, Billed_By_EmpNo, Pay_Type
                        // and Location from Food[0].
                        cmd = new MySqlCommand("insert into billing_entry_details (Item_Name,Quantity,Unit_Price,Net_Price,Total_Amount,Payment_Mode,Transaction_ID,Received_Amount,Balance_Amount,Bill_No,Bill_Date,Billed_By,Billed_By_EmpNo,Pay_Type,Location) values (@Item_Name,@Quantity,@Unit_Price,@Net_Price,@Total_Amount,@Payment_Mode,@Transaction_ID,@Received_Amount,@Balance_Amount,@Bill_No,(Select current_timestamp()),@Billed_By,@Billed_By_EmpNo,@Pay_Type,@Location )", connection, tran);
                        cmd.Parameters.AddWithValue("@Item_Name", Element.Item_Name ?? "");
                        cmd.Parameters.AddWithValue("@Quantity", Convert.ToString(Element.Qty) ?? "");
                        cmd.Parameters.AddWithValue("@Unit_Price", Convert.ToString(Element.UnitPrice) ?? "");
                        cmd.Parameters.AddWithValue("@Net_Price", Convert.ToString(Element.Sale_Price) ?? "");
                        cmd.Parameters.AddWithValue("@Total_Amount", Food[0].Total_Amount ?? "");
                        cmd.Parameters.AddWithValue("@Payment_Mode", Food[0].Payment_Mode ?? "");
                        cmd.Parameters.AddWithValue("@Transaction_ID", Food[0].Transaction_ID ?? "");
                        cmd.Parameters.AddWithValue("@Received_Amount", Food[0].Received_Amount ?? "");
                        cmd.Parameters.AddWithValue("@Balance_Amount", Food[0].Balance_Amount ?? "");
                        cmd.Parameters.AddWithValue("@Bill_No", Bill_ID);
                        cmd.Parameters.AddWithValue("@Billed_By", Convert.ToString(Element.Ordered_By) ?? "");
                        cmd.Parameters.AddWithValue("@Billed_By_EmpNo", Convert.ToString(Food[0].Billed_By_EmpNo) ?? "");
                        cmd.Parameters.AddWithValue("@Pay_Type", Food[0].Pay_Type ?? "");
                        cmd.Parameters.AddWithValue("@Location", Food[0].Location ?? "");
                        cmd.CommandType = CommandType.Text;
                        int res2 = cmd.ExecuteNonQuery();
                    }
                }


                // Once committed, tran is cleared so that a failure during the read-back does not
                // attempt a rollback.
                tran.Commit();
                tran = null;
                connection.Close();
                // The read-back runs on a reopened connection outside the transaction and fills
                // Bill_Date and Payment_Mode from the stored header.
                cmd = new MySqlCommand("Select Bill_Date,Payment_Mode from billing_details where Bill_No=@Bill_No", connection);
                cmd.Parameters.AddWithValue("@Bill_No", mobj.Bill_Id ?? "");
                connection.Open();
                MySqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DateTime dt = DateTime.Parse(dr["Bill_Date"].ToString());
                    mobj.Bill_Date = dt.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(dr["Bill_Date"].ToString()).ToString("dddd");
                    mobj.Payment_Mode = dr["Payment_Mode"].ToString();
                }
                connection.Close();
                mobj.ReturnStatus = 1;

            }
            catch (Exception ex)
            {
                // A rollback runs only while tran is set, that is, for failures between
                // BeginTransaction and Commit.
                if (tran != null)
                    tran.Rollback();
                mobj.ReturnMessage = ex.Message;
            }
            return mobj;
        }



    }

}
