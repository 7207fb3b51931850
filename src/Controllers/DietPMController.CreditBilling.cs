/*
 * Serves HTTP POST endpoints for canteen billing. They cover employee credit (pay-later) balances
 * and their settlement, menu and price lookups by location, the line items of one bill, today's
 * attender food orders, and saving non-charge KOT bills. Each action opens its own MySqlConnection
 * from CommonClass.getconnection, runs parameterized SQL and maps the rows into FoodModel objects,
 * numbering them through SNo from 1. In the credit flow, bills with Pay_Type 'Credit' and
 * Is_Credit_Payment_Paid '0' make up the outstanding amount. Insert_Credit_Payment_Details and
 * Save_Credit_Billing_Details set that flag to '1', which removes the bills from every credit
 * listing here. The list actions have empty catch blocks, so a failure returns whatever rows were
 * mapped before it, often none.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public partial class DietPMController : ApiController
    {  
       

        #region Employee Type Employee =BILLING/PAY LATER

        /// <summary>
        /// Returns one entry per row of credit_employee_details, each carrying the sum of that
        /// employee's unpaid credit bills. For example, unpaid credit bills of 120 and 80 give a
        /// Total_Amount of 200. COALESCE turns an employee with no unpaid bills into 0 instead of
        /// null.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Credit_Billing_Details")]
        [ActionName("CurrentMonth")]
       public List<FoodModel> Get_Credit_Billing_Details(FoodModel q)
        {
            List<FoodModel> FoodList = new List<FoodModel>();
            // Each action builds and opens its own connection, so no connection state is shared
            // between requests or between the actions in this class.
            string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
            MySqlConnection con = new MySqlConnection(conn);
            try
            {
                DataTable dt = new DataTable();
                // Both subqueries are correlated on Employee_No = Employee_Number, so they run
                // once for each employee row. Without an ORDER BY, the order of the rows is
                // whatever MySQL returns.
                MySqlCommand cmd1 = new MySqlCommand("SELECT *,(SELECT COALESCE(Sum(`Total_Amount`), 0) FROM diet.billing_details b where Pay_Type='Credit' and a.Employee_No=b.Employee_Number and b.Is_Credit_Payment_Paid='0') as `Total_Amount`,(SELECT b.Is_Credit_Payment_Paid FROM diet.billing_details b where Pay_Type='Credit' and a.Employee_No=b.Employee_Number and b.Is_Credit_Payment_Paid='0' limit 1) as 'Is_Credit_Payment_Paid'  FROM diet.credit_employee_details a ", con);
                con.Open();
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet dsa1 = new DataSet();
                // The DataSet is new, so the table filled here is always Tables[0], whatever name
                // is passed to Fill.
                sda1.Fill(dsa1, "credit_employee_details");
                dt = dsa1.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel FF = new FoodModel();

                    // SNo is the 1-based position of the row in this result, not a database key.
                    // It changes if the rows come back in a different order.
                    FF.SNo= i + 1;
                    FF.Employee_Number = dt.Rows[i]["Employee_No"].ToString();
                    FF.Employee_Name = dt.Rows[i]["Employee_Name"].ToString();
                    FF.Department = dt.Rows[i]["Department"].ToString();
                    FF.Mobile_No = dt.Rows[i]["Mobile_No"].ToString();
                    // Total_Amount is read from the subquery alias and sent as text, so the client
                    // receives the SUM in MySQL's string form.
                    FF.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    FoodList.Add(FF);
                }
                con.Close();


            }
            catch (Exception)
            {
            }
            return FoodList;
        }



        /// <summary>
        /// Lists the individual unpaid credit bills of the employee in q.EmpNo. These are the same
        /// rows whose Total_Amount values are summed for that employee in
        /// Get_Credit_Billing_Details, so the two results agree while the bills stay unpaid.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Particular_Credit_Billing_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Particular_Credit_Billing_Details(FoodModel q)
        {
            List<FoodModel> FoodList = new List<FoodModel>();
            string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
            MySqlConnection con = new MySqlConnection(conn);
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM diet.billing_details where Pay_Type='Credit' and Employee_Number=@EmpNo and Is_Credit_Payment_Paid='0' ", con);
                // EmpNo is compared with Employee_Number. A null EmpNo becomes SQL NULL, and "=
                // NULL" matches nothing, so an empty list is returned.
                cmd1.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                con.Open();
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet dsa1 = new DataSet();
                sda1.Fill(dsa1, "billing_details");
                dt = dsa1.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel FF = new FoodModel();
                  
                   
                    FF.SNo = i + 1;
                    FF.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    FF.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                    FF.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    // Bill_Date is the column's plain ToString, so its format follows the server
                    // culture. Get_Particular_Billing_Details instead applies a fixed pattern.
                    FF.Bill_Date = dt.Rows[i]["Bill_Date"].ToString();
                    FF.Billed_By = dt.Rows[i]["Billed_By"].ToString();
                    FF.Location = dt.Rows[i]["Location"].ToString();
                 
                    FoodList.Add(FF);
                }
                con.Close();


            }
            catch (Exception)
            {
            }
            return FoodList;
        }


        /// <summary>
        /// Computes the same unpaid credit total as Get_Credit_Billing_Details, restricted to
        /// q.EmpNo. It gives the amount due before a payment is recorded, with one entry for each
        /// matching credit_employee_details row.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Credit_Billing_Details_for_Payment")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Billing_Details_for_Payment(FoodModel q)
        {
            List<FoodModel> FoodList = new List<FoodModel>();
            string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
            MySqlConnection con = new MySqlConnection(conn);
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT *,(SELECT COALESCE(Sum(`Total_Amount`), 0) FROM diet.billing_details b where Pay_Type='Credit' and a.Employee_No=b.Employee_Number and b.Is_Credit_Payment_Paid='0') as `Total_Amount` FROM diet.credit_employee_details a  where a.Employee_No=@EmpNo ", con);
                cmd1.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                con.Open();
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet dsa1 = new DataSet();
                sda1.Fill(dsa1, "credit_employee_details");
                dt = dsa1.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel FF = new FoodModel();

                    FF.SNo = i + 1;
                    FF.Employee_Number = dt.Rows[i]["Employee_No"].ToString();
                    FF.Employee_Name = dt.Rows[i]["Employee_Name"].ToString();
                    FF.Department = dt.Rows[i]["Department"].ToString();
                    FF.Mobile_No = dt.Rows[i]["Mobile_No"].ToString();
                    FF.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    FoodList.Add(FF);
                }
                con.Close();


            }
            catch (Exception)
            {
            }
            return FoodList;
        }


        /// <summary>
        /// Settles all of an employee's credit in two separate statements. It first records a
        /// credit_payment_details row stamped with the server's current_timestamp, then marks every
        /// Credit bill for that Employee_Number as paid. The two statements do not share a
        /// transaction. If the update throws, the payment row is already stored and ReturnStatus
        /// becomes 0.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Insert_Credit_Payment_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Insert_Credit_Payment_Details(FoodModel q)
        {
            try
            {
                string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
                MySqlConnection con = new MySqlConnection(conn);
                // Total_Amount and Paid_Amount are stored exactly as sent. Nothing here compares
                // them, so a partial payment still leads to every credit bill being marked paid
                // below.
                MySqlCommand cmd = new MySqlCommand("insert into credit_payment_details (Employee_No,Employee_Name,Department,Total_Amount,Paid_Amount,Billing_User,Paid_Time,Payment_Mode,TransactionID) values (@Employee_No,@Employee_Name,@Department,@Total_Amount,@Paid_Amount,@Billing_User,(Select current_timestamp()),@Payment_Mode,@TransactionID) ", con);
                cmd.Parameters.AddWithValue("@Employee_No", q.Employee_Number);
                cmd.Parameters.AddWithValue("@Employee_Name", q.Employee_Name);
                cmd.Parameters.AddWithValue("@Department", q.Department);
                cmd.Parameters.AddWithValue("@Total_Amount", q.Total_Amount);
                cmd.Parameters.AddWithValue("@Paid_Amount", q.Paid_Amount);
                cmd.Parameters.AddWithValue("@Billing_User", q.Billing_User);
                cmd.Parameters.AddWithValue("@Payment_Mode", q.Payment_Mode);
                cmd.Parameters.AddWithValue("@TransactionID", q.TransactionID);
                cmd.CommandType = CommandType.Text;
                con.Open();
                int id = cmd.ExecuteNonQuery();
                // ReturnStatus is set to 1 again after the update. Only the catch sets it to 0, so
                // a final 1 means both statements ran without throwing.
                q.ReturnStatus = 1;
                con.Close();


                // This update does not filter on Is_Credit_Payment_Paid, so bills already at '1'
                // match too and keep the same value. An employee with no credit bills updates zero
                // rows and still gets ReturnStatus 1.
                cmd = new MySqlCommand("update diet.billing_details Set Is_Credit_Payment_Paid='1' where Pay_Type='Credit' and Employee_Number=@Employee_Number ", con);
                cmd.Parameters.AddWithValue("@Employee_Number", q.Employee_Number);
                cmd.CommandType = CommandType.Text;
                con.Open();
                id = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                con.Close();
            }
            catch (Exception)
            {
                q.ReturnStatus = 0;
            }
            return q;
        }


        /// <summary>
        /// Settles individual bills chosen by the client: only entries with Credit_Status true are
        /// updated, one Bill_No at a time. The billing user is taken from each entry, but
        /// Payment_Mode and Transaction_ID always come from Food[0]. For example, with [A true, B
        /// false, C true], A and C are updated using Food[0]'s mode and ID, and B is left
        /// untouched.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Save_Credit_Billing_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_Credit_Billing_Details(List<FoodModel> Food)
        {
            FoodModel res = new FoodModel();
            try
            {
                string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
                MySqlConnection con = new MySqlConnection(conn);
                MySqlCommand cmd;

                // An empty list skips the loop and still returns ReturnStatus 1. A null list
                // throws here, and the catch leaves ReturnStatus at the value a new FoodModel has.
                // Each update opens and closes the connection by itself, so a failure partway
                // keeps the bills already updated.
                foreach (FoodModel s in Food)
                {
                    if(s.Credit_Status==true)
                    {
                        cmd = new MySqlCommand("Update billing_details Set Is_Credit_Payment_Paid='1',Credit_Bill_Billing_User=@Billing_User,Credit_Bill_Paid_Time=(Select current_timestamp()),Credi_Bill_Payment_Mode=@Payment_Mode,Credit_Bill_Trasaction_ID=@Transaction_ID where Bill_No=@Bill_No  ", con);
                        cmd.Parameters.AddWithValue("@Billing_User", s.Credit_Bill_Billing_User);
                        // Food[0] supplies these values even when Food[0] itself has Credit_Status
                        // false and is not updated.
                        cmd.Parameters.AddWithValue("@Payment_Mode", Food[0].Payment_Mode);
                        cmd.Parameters.AddWithValue("@Transaction_ID", Food[0].Transaction_ID);
                        cmd.Parameters.AddWithValue("@Bill_No", s.Bill_No);
                        cmd.CommandType = CommandType.Text;
                        con.Open();
                        int id = cmd.ExecuteNonQuery();
                        con.Close();

                    }
                   

                }
                // Reached only if every selected update ran without throwing. The affected-row
                // count is not checked, so a Bill_No that matches no row still counts as success.
                res.ReturnStatus = 1;
            }
            catch (Exception)
            {
            }
            return res;
        }

        #endregion Employee Type Employee =BILLING/PAY LATER



        #region Food Order To Billing Details
        /// <summary>
        /// Returns the canteen menu for q.Location. Food_Name and Food_Name_with_Price both carry
        /// the Menu text alone, and Price is parsed to a double.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Master_Details_for_Canteen")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Master_Details_for_Canteen(FoodModel q)
        {
            List<FoodModel> FoodList = new List<FoodModel>();
            string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
            MySqlConnection con = new MySqlConnection(conn);
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM diet.food_menu_canteen where Location=@Location" ,con);
                cmd1.Parameters.AddWithValue("@Location", q.Location);
                con.Open();
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet dsa1 = new DataSet();
                sda1.Fill(dsa1, "food_menu_master");
                dt = dsa1.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel FF = new FoodModel();

                
               
                    FF.SNo = i + 1;
                    FF.Food_Name = dt.Rows[i]["Menu"].ToString();
                    FF.Price =Convert.ToDouble(dt.Rows[i]["Price"].ToString());
                    FF.Food_Name_with_Price = dt.Rows[i]["Menu"].ToString() ;
                    FoodList.Add(FF);
                }
                con.Close();


            }
            catch (Exception)
            {
            }
            return FoodList;
        }


        /// <summary>
        /// Looks up the price of one menu item at one location. If the menu name appears more than
        /// once for that location, one entry is returned per row. SNo is not set in this action.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Price_Details_for_Canteen")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Price_Details_for_Canteen(FoodModel q)
        {
            List<FoodModel> FoodList = new List<FoodModel>();
            string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
            MySqlConnection con = new MySqlConnection(conn);
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("SELECT * FROM diet.food_menu_canteen where Menu=@Menu and Location=@Location", con); 
                cmd1.Parameters.AddWithValue("@Menu", q.Food_Name);
                cmd1.Parameters.AddWithValue("@Location", q.Location);
                con.Open();
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet dsa1 = new DataSet();
                sda1.Fill(dsa1, "steward_details");
                dt = dsa1.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel FF = new FoodModel();

                    FF.Food_Price = dt.Rows[i]["Price"].ToString();
                    // Food_Price_Dummy is the price less 5%. For example, a Price of 100 gives 100
                    // - 100 * 0.05 = 95. A non-numeric Food_Price throws here and ends the
                    // mapping.
                    FF.Food_Price_Dummy =Convert.ToDouble(FF.Food_Price) - (Convert.ToDouble(FF.Food_Price)) * 0.05;
                    FoodList.Add(FF);
                }
                con.Close();


            }
            catch (Exception)
            {
            }
            return FoodList;
        }



        /// <summary>
        /// Returns the stored line items of one bill from billing_entry_details. Each line also
        /// repeats the bill-level fields (totals, payment, dates), which
        /// Save_Billing_Details_for_NCKOT writes onto every entry row.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Particular_Billing_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Particular_Billing_Details(FoodModel q)
        {
            List<FoodModel> FoodList = new List<FoodModel>();
            string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
            MySqlConnection con = new MySqlConnection(conn);
            try
            {
                // Reused for each row's Bill_Date. It is declared outside the loop only because
                // the loop assigns it before every use.
                DateTime myDate ;
                DataTable dt = new DataTable();
                MySqlCommand cmd1 = new MySqlCommand("Select * from billing_entry_details where Bill_No=@Bill_No" , con); 
                cmd1.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                con.Open();
                MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                DataSet dsa1 = new DataSet();
                sda1.Fill(dsa1, "credit_employee_details");
                dt = dsa1.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel FF = new FoodModel();


                    FF.SNo = i + 1;
                    FF.Item_Name = dt.Rows[i]["Item_Name"].ToString();
                    FF.Quantity = dt.Rows[i]["Quantity"].ToString();
                    FF.Unit_Price = dt.Rows[i]["Unit_Price"].ToString();
                    FF.Price = Convert.ToDouble(dt.Rows[i]["Net_Price"])-Convert.ToDouble(dt.Rows[i]["Net_Price"])*0.05;
                    FF.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    FF.Pay_Type = dt.Rows[i]["Pay_Type"].ToString();
                    FF.Payment_Mode = dt.Rows[i]["Payment_Mode"].ToString();
                    FF.Transaction_ID = dt.Rows[i]["Transaction_ID"].ToString();
                    // The column is turned into text and parsed again with the current culture. A
                    // NULL Bill_Date becomes "" and DateTime.Parse throws FormatException.
                    myDate = DateTime.Parse(dt.Rows[i]["Bill_Date"].ToString());
                    // The output is day/month/year with a 12-hour clock (hh) and the current
                    // culture's AM/PM designator (tt).
                    FF.Bill_Date = myDate.ToString("dd/MM/yyyy hh:mm tt");
                    FF.Received_Amount = dt.Rows[i]["Received_Amount"].ToString();
                    FF.Balance_Amount = dt.Rows[i]["Balance_Amount"].ToString();
                    FF.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    FF.Billed_By = dt.Rows[i]["Billed_By"].ToString();
                    FF.Location = dt.Rows[i]["Location"].ToString();

                    FoodList.Add(FF);
                }
                con.Close();


            }
            catch (Exception)
            {
            }
            return FoodList;
        }


        /// <summary>
        /// Returns today's attender food orders for q.Patient_Type and q.Food_Session, narrowed to
        /// one patient when a UHID is given. Food_Date is compared with MySQL's Current_Date(), so
        /// the database server's date decides what "today" is. Both branches map the same columns.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Attender_Food_Details_for_Barcode_Label")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Attender_Food_Details_for_Barcode_Label(FoodModel q)
        {
            List<FoodModel> FoodList = new List<FoodModel>();
            string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
            MySqlConnection con = new MySqlConnection(conn);
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd1;
                // A null or empty UHID selects every order for the type and session. Any other
                // value takes the UHID-filtered branch below.
                if ((q.UHID == null || q.UHID== ""))
                {
                    cmd1 = new MySqlCommand("Select * FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=(Select Current_Date()) and Session=@Session   ", con);
                    cmd1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    // The session filter comes from Food_Session, while
                    // Save_Billing_Details_for_NCKOT reads a field named Session.
                    cmd1.Parameters.AddWithValue("@Session", q.Food_Session);
                    con.Open();
                    MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                    DataSet dsa1 = new DataSet();
                    sda1.Fill(dsa1, "food_menu_master");
                    dt = dsa1.Tables[0];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel FF = new FoodModel();



                        FF.SNo = i + 1;
                        FF.UHID = dt.Rows[i]["UHID"].ToString();
                        FF.Name = dt.Rows[i]["Name"].ToString();
                        // Diet_Details is filled from the Diet_Order column, and Order_Details is
                        // filled from its own column.
                        FF.Diet_Details = dt.Rows[i]["Diet_Order"].ToString();
                        FF.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                        FF.Room = dt.Rows[i]["Room"].ToString();
                        FF.Patient_Type = dt.Rows[i]["Patient_Type"].ToString();
                        FF.Order_Details = dt.Rows[i]["Order_Details"].ToString();
                       
                        FoodList.Add(FF);
                    }
                    con.Close();
                }
                else if ((q.UHID != null & q.UHID != ""))
                {
                    // This branch is reached exactly when UHID is non-null and non-empty, the
                    // complement of the first test. It adds UHID=@UHID to the same query.
                    cmd1 = new MySqlCommand("Select * FROM diet.attender_food_order_details where Patient_Type=@Patient_Type and Food_Date=(Select Current_Date()) and Session=@Session and UHID=@UHID   ", con);
                    cmd1.Parameters.AddWithValue("@Patient_Type", q.Patient_Type);
                    cmd1.Parameters.AddWithValue("@Session", q.Food_Session);
                    cmd1.Parameters.AddWithValue("@UHID", q.UHID);
                    con.Open();
                    MySqlDataAdapter sda1 = new MySqlDataAdapter(cmd1);
                    DataSet dsa1 = new DataSet();
                    sda1.Fill(dsa1, "food_menu_master");
                    dt = dsa1.Tables[0];

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel FF = new FoodModel();



                        FF.SNo = i + 1;
                        FF.UHID = dt.Rows[i]["UHID"].ToString();
                        FF.Name = dt.Rows[i]["Name"].ToString();
                        FF.Diet_Details = dt.Rows[i]["Diet_Order"].ToString();
                        FF.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                        FF.Room = dt.Rows[i]["Room"].ToString();
                        FF.Patient_Type = dt.Rows[i]["Patient_Type"].ToString();
                        FF.Order_Details = dt.Rows[i]["Order_Details"].ToString();

                        FoodList.Add(FF);
                    }
                    con.Close();
                }


            }
            catch (Exception)
            {
            }
            return FoodList;
        }
        #endregion Food Order To Billing Details



        #region NCKOT NON CHARGE KOT ORDERS
        /// <summary>
        /// Creates a bill and its line items inside one transaction. The
        /// Insert_Billing_Details_for_NCKOT procedure receives the bill-level fields from Food[0]
        /// and returns the new Bill_Id. One billing_entry_details row is then inserted for each
        /// list element under that id. After commit, Bill_Date and Payment_Mode are read back from
        /// billing_details for the response. On failure, the transaction is rolled back if it is
        /// still open and the exception message is returned.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Save_Billing_Details_for_NCKOT")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_Billing_Details_for_NCKOT(List<FoodModel> Food)
        {
            FoodModel res = new FoodModel();
            MySqlTransaction tran = null;
            try
            {
                string conn = CommonClass.getconnection("server=localhost;user id=root;database=diet");
                MySqlConnection con = new MySqlConnection(conn);
               

                // With CommandType.StoredProcedure, the connector passes parameters by name. The
                // names added below, some with a leading underscore and some without, must match
                // the procedure's parameter names.
                MySqlCommand cmd = new MySqlCommand("Insert_Billing_Details_for_NCKOT", con);
                cmd.CommandType = CommandType.StoredProcedure;

                // _Type is always the literal "NCKOT", whatever the client sends.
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
                // The bill header's Billed_By takes Food[0].Ordered_By, while each entry row below
                // uses its own item's Ordered_By.
                cmd.Parameters.Add(new MySqlParameter("Billed_By", Food[0].Ordered_By));
                cmd.Parameters.Add(new MySqlParameter("Billed_By_EmpNo", Food[0].Billed_By_EmpNo));
                cmd.Parameters.Add(new MySqlParameter("Pay_Type", Food[0].Pay_Type));

                cmd.Parameters.Add(new MySqlParameter("Employee_Number", Food[0].Employee_Number));
                cmd.Parameters.Add(new MySqlParameter("Employee_Name", Food[0].Employee_Name));
                cmd.Parameters.Add(new MySqlParameter("Department", Food[0].Department));

                // Bill_Id is the procedure's output, read after execution and used as Bill_No for
                // every entry row and for the readback.
                cmd.Parameters.Add(new MySqlParameter("Bill_Id", MySqlDbType.Int32));
                cmd.Parameters["Bill_Id"].Direction = ParameterDirection.Output;

                con.Open();
                // The transaction starts on the open connection. The procedure call gets it
                // through cmd.Transaction, and each entry insert receives it in its constructor,
                // so all of them commit or roll back together.
                tran = con.BeginTransaction();
                cmd.Transaction = tran;
                MySqlDataReader rdr;
                int i = cmd.ExecuteNonQuery();

                // Entry rows are written only when the procedure reports exactly one affected row.
                // For any other count, no entries are inserted, yet the transaction still commits
                // and ReturnStatus ends as 1.
                if ( i== 1)
                {
                    string id = cmd.Parameters["Bill_Id"].Value.ToString();
                    res.Bill_Id = cmd.Parameters["Bill_Id"].Value.ToString();

                    foreach (FoodModel s in Food)
                    {


                        // Item_Name, Qty, UnitPrice and Sale_Price come from each element. Totals,
                        // payment details, Pay_Type and Location are copied from Food[0] onto
                        // every line. Bill_Date is the server's current_timestamp.
                        cmd = new MySqlCommand("insert into billing_entry_details (Item_Name,Quantity,Unit_Price,Net_Price,Total_Amount,Payment_Mode,Transaction_ID,Received_Amount,Balance_Amount,Bill_No,Bill_Date,Billed_By,Billed_By_EmpNo,Pay_Type,Location) values " +
                             "(@Item_Name,@Quantity,@Unit_Price,@Net_Price,@Total_Amount,@Payment_Mode,@Transaction_ID,@Received_Amount,@Balance_Amount,@Bill_No,(Select current_timestamp()),@Billed_By,@Billed_By_EmpNo,@Pay_Type,@Location )", con, tran);
                        cmd.Parameters.AddWithValue("@Item_Name", s.Item_Name);
                        cmd.Parameters.AddWithValue("@Quantity", s.Qty);
                        cmd.Parameters.AddWithValue("@Unit_Price", s.UnitPrice);
                        cmd.Parameters.AddWithValue("@Net_Price", s.Sale_Price);
                        cmd.Parameters.AddWithValue("@Total_Amount", Food[0].Total_Amount);
                        cmd.Parameters.AddWithValue("@Payment_Mode", Food[0].Payment_Mode);
                        cmd.Parameters.AddWithValue("@Transaction_ID", Food[0].Transaction_ID);
                        cmd.Parameters.AddWithValue("@Received_Amount", Food[0].Received_Amount);
                        cmd.Parameters.AddWithValue("@Balance_Amount", Food[0].Balance_Amount);
                        cmd.Parameters.AddWithValue("@Bill_No", id);
                        cmd.Parameters.AddWithValue("@Billed_By", s.Ordered_By);
                        cmd.Parameters.AddWithValue("@Billed_By_EmpNo", Food[0].Billed_By_EmpNo);
                        cmd.Parameters.AddWithValue("@Pay_Type", Food[0].Pay_Type);
                        cmd.Parameters.AddWithValue("@Location", Food[0].Location);
                        cmd.CommandType = CommandType.Text;
                        int q = cmd.ExecuteNonQuery();

                    }
                }



                // Clearing tran after commit stops the catch from calling Rollback on a committed
                // transaction if the readback below throws.
                tran.Commit();
                tran = null;
                con.Close();
                // This readback runs on a fresh open, outside the transaction. If no
                // billing_details row has the new Bill_No, Bill_Date and Payment_Mode stay unset,
                // yet ReturnStatus is still 1.
                cmd = new MySqlCommand("Select Bill_Date,Payment_Mode from billing_details where Bill_No=@Bill_No", con);
                cmd.Parameters.AddWithValue("@Bill_No", res.Bill_Id);
                con.Open();
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    DateTime myDate = DateTime.Parse(rdr["Bill_Date"].ToString());
                    // Produces the dd/MM/yyyy hh:mm tt form followed by a space and the full
                    // weekday name from "dddd", such as Monday, in the current culture.
                    res.Bill_Date = myDate.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(rdr["Bill_Date"].ToString()).ToString("dddd");
                    res.Payment_Mode=rdr["Payment_Mode"].ToString();
                }
                con.Close();

                res.ReturnStatus = 1;
            }
            catch (Exception ex)
            {
                // tran is non-null only if the failure came before commit. An empty Food list
                // throws ArgumentOutOfRangeException at Food[0] before any transaction exists, so
                // nothing is rolled back.
                if (tran != null)
                    tran.Rollback();
                // Only ReturnMessage is set on failure, so ReturnStatus keeps the value of a new
                // FoodModel and Bill_Id may already hold the generated id.
                res.ReturnMessage = ex.Message;
            }
            return res;
        }
        #endregion NCKOT NON CHARGE KOT ORDERS
    }
}
