/*
 * Exposes HTTP POST endpoints that save kitchen order bills and read billing rows back from the
 * MySQL diet database. Saving calls the stored procedure Insert_Billing_Details_for_KOT to write a
 * header row and gets the new bill number from its output parameter. It then inserts one
 * billing_entry_details row per item in the same transaction and reads back the stored date and
 * payment mode. The other endpoints query billing_details and billing_entry_details by date range,
 * employee, bill number, room or the Is_Cancel flag, and turn each row into a FoodModel numbered
 * from 1 in SNo. Each method opens its own connection, and the two tables are linked only through
 * Bill_No.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    public partial class DietController : ApiController
    {
        #region Diet

        /// <summary>
        /// Header values come only from Food[0], and the remaining elements are used only as item
        /// rows. An empty or null list throws inside the try, so the catch sets ReturnMessage and
        /// ReturnStatus keeps its default. On success ReturnStatus is 1, and Bill_Id, Bill_Date and
        /// Payment_Mode are filled.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Save_Billing_Details_for_KOT")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_Billing_Details_for_KOT(List<FoodModel> Food)
        {
            FoodModel modal = new FoodModel();
            // Declared outside the try so the catch can roll back. It stays null until
            // BeginTransaction runs and is set back to null after Commit, so a failure during the
            // later read-back never calls Rollback on a committed transaction.
            MySqlTransaction tran = null;


            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                MySqlCommand cmd = new MySqlCommand("Insert_Billing_Details_for_KOT", conn);
                cmd.CommandType = CommandType.StoredProcedure;


                // The type is fixed to "KOT". The NCKOT report filters on Type 'NCKOT', so bills
                // saved here never appear in that report.
                cmd.Parameters.Add(new MySqlParameter("_Type", "KOT"));
                cmd.Parameters.Add(new MySqlParameter("_Charge_To", Food[0].Charge_To));
                cmd.Parameters.Add(new MySqlParameter("_Session", Food[0].Session));
                cmd.Parameters.Add(new MySqlParameter("_Covers", Food[0].Covers));
                cmd.Parameters.Add(new MySqlParameter("_Bill_Remarks", Food[0].Bill_Remarks));
                cmd.Parameters.Add(new MySqlParameter("_Food_Order_for", Food[0].Food_Order_for));
                cmd.Parameters.Add(new MySqlParameter("_Ward", Food[0].Ward));
                cmd.Parameters.Add(new MySqlParameter("_Room_No", Food[0].Room_No));
                cmd.Parameters.Add(new MySqlParameter("_Steward_Name", Food[0].Steward_Name));
                cmd.Parameters.Add(new MySqlParameter("_Discount", Food[0].Discount));
                cmd.Parameters.Add(new MySqlParameter("Total_Items", Food[0].Total_Items));
                cmd.Parameters.Add(new MySqlParameter("Total_Amount", Food[0].Total_Amount));
                cmd.Parameters.Add(new MySqlParameter("Payment_Mode", Food[0].Payment_Mode));
                cmd.Parameters.Add(new MySqlParameter("Transaction_ID", Food[0].Transaction_ID));
                cmd.Parameters.Add(new MySqlParameter("Received_Amount", Food[0].Received_Amount));
                cmd.Parameters.Add(new MySqlParameter("Balance_Amount", Food[0].Balance_Amount));
                // The procedure's Billed_By receives the first item's Ordered_By value, not a
                // separate billed-by field.
                cmd.Parameters.Add(new MySqlParameter("Billed_By", Food[0].Ordered_By));
                cmd.Parameters.Add(new MySqlParameter("Billed_By_EmpNo", Food[0].Billed_By_EmpNo));
                cmd.Parameters.Add(new MySqlParameter("Pay_Type", Food[0].Pay_Type));
                cmd.Parameters.Add(new MySqlParameter("Employee_Number", Food[0].Employee_Number));
                cmd.Parameters.Add(new MySqlParameter("Employee_Name", Food[0].Employee_Name));
                cmd.Parameters.Add(new MySqlParameter("Department", Food[0].Department));
                cmd.Parameters.Add(new MySqlParameter("Location", Food[0].Location));


                // Output parameter that the procedure fills with the new bill number. It is read
                // only after ExecuteNonQuery returns.
                cmd.Parameters.Add(new MySqlParameter("Bill_Id", MySqlDbType.Int32));
                cmd.Parameters["Bill_Id"].Direction = ParameterDirection.Output;

                conn.Open();
                // The transaction starts after Open and is attached to the procedure call before
                // it runs. Each item insert below joins it, so the header and its items commit or
                // roll back together.
                tran = conn.BeginTransaction();
                cmd.Transaction = tran;
                int x = cmd.ExecuteNonQuery();


                // Item rows are written only when the procedure reports exactly one affected row.
                // If it reports 0 or 2, no items are inserted, Bill_Id stays unset, the header is
                // still committed, and the read-back looks up an unset bill number.
                if (x == 1)
                {
                    // If the output value is null, ToString throws here. The catch then rolls back
                    // the header row.
                    String Bill_No = cmd.Parameters["Bill_Id"].Value.ToString();

                    modal.Bill_Id = cmd.Parameters["Bill_Id"].Value.ToString();
                    foreach (var items in Food)
                    {
                        // Each item gets a new command on the same connection and transaction.
                        // Item name, quantity, unit price, sale price and orderer come from the
                        // item, while payment fields and totals come from Food[0]. The database
                        // supplies Bill_Date through current_timestamp.
                        cmd = new MySqlCommand("insert into billing_entry_details (Item_Name,Quantity,Unit_Price,Net_Price,Total_Amount,Payment_Mode,Transaction_ID,Received_Amount,Balance_Amount,Bill_No,Bill_Date,Billed_By,Billed_By_EmpNo,Pay_Type,Location) values (@Item_Name,@Quantity,@Unit_Price,@Net_Price,@Total_Amount,@Payment_Mode,@Transaction_ID,@Received_Amount,@Balance_Amount,@Bill_No,(Select current_timestamp()),@Billed_By,@Billed_By_EmpNo,@Pay_Type,@Location )", conn, tran);
                        cmd.Parameters.AddWithValue("@Item_Name", SqlText(items.Item_Name));
                        cmd.Parameters.AddWithValue("@Quantity", SqlText(items.Qty));
                        cmd.Parameters.AddWithValue("@Unit_Price", SqlText(items.UnitPrice));
                        cmd.Parameters.AddWithValue("@Net_Price", SqlText(items.Sale_Price));
                        // Total_Amount is the whole bill's total repeated on every item row, and
                        // the per-item price goes in Net_Price. For three items on a bill of 300,
                        // each of the three rows stores 300, so summing this column over one
                        // bill's rows gives 900.
                        cmd.Parameters.AddWithValue("@Total_Amount", SqlText(Food[0].Total_Amount));
                        cmd.Parameters.AddWithValue("@Payment_Mode", SqlText(Food[0].Payment_Mode));
                        cmd.Parameters.AddWithValue("@Transaction_ID", SqlText(Food[0].Transaction_ID));
                        cmd.Parameters.AddWithValue("@Received_Amount", SqlText(Food[0].Received_Amount));
                        cmd.Parameters.AddWithValue("@Balance_Amount", SqlText(Food[0].Balance_Amount));
                        cmd.Parameters.AddWithValue("@Bill_No", SqlText(Bill_No));
                        cmd.Parameters.AddWithValue("@Billed_By", SqlText(items.Ordered_By));
                        cmd.Parameters.AddWithValue("@Billed_By_EmpNo", SqlText(Food[0].Billed_By_EmpNo));
                        cmd.Parameters.AddWithValue("@Pay_Type", SqlText(Food[0].Pay_Type));
                        cmd.Parameters.AddWithValue("@Location", SqlText(Food[0].Location));
                        cmd.CommandType = CommandType.Text;
                        // The affected-row count is not checked. A failing insert throws, and the
                        // catch rolls back the header and every item already inserted.
                        int x1 = cmd.ExecuteNonQuery();
                    }
                }

                tran.Commit();
                tran = null;
                // The connection is closed after Commit and reopened for the read-back, which runs
                // outside the transaction.
                conn.Close();
                // Reads back the timestamp and payment mode as stored, so the response carries
                // database values rather than the request's.
                cmd = new MySqlCommand("Select Bill_Date,Payment_Mode from billing_details where Bill_No=@Bill_No", conn);
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(modal.Bill_Id));

                conn.Open();
                MySqlDataReader sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    // The column is converted to text and parsed again using the current culture.
                    // If several rows share the bill number, the last one read wins.
                    DateTime date = DateTime.Parse(sdr["Bill_Date"].ToString());
                    // Formats as day/month/year with 12-hour time and an AM/PM designator, then a
                    // space and the full weekday name taken from the same value.
                    modal.Bill_Date = date.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(sdr["Bill_Date"].ToString()).ToString("dddd");
                    modal.Payment_Mode = sdr["Payment_Mode"].ToString();
                }
                conn.Close();


                // Set only after the read-back succeeds. An exception during the read-back leaves
                // ReturnStatus at its default even though the bill is already committed.
                modal.ReturnStatus = 1;

            }
            catch (Exception ex)
            {
                if (tran != null)
                    tran.Rollback();
                // The exception text is the caller's only sign of what failed.
                modal.ReturnMessage = ex.Message;
            }
            return modal;
        }


        /// <summary>
        /// Returns NCKOT bills whose date part lies between FromDate and ToDate, both ends included
        /// by BETWEEN. Cancelled bills (Is_Cancel '-1') are excluded, and so are rows whose
        /// Is_Cancel is NULL, because a comparison with NULL is never true in SQL.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Billing_Details_for_NCKOT")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_for_NCKOT(FoodModel q)
        {
            List<FoodModel> modal = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt1 = new DataTable();
                // The correlated subquery joins each bill's items as name-quantity pairs separated
                // by commas; items Tea×2 and Idli×3 give "Tea-2,Idli-3". TIME_FORMAT gives 24-hour
                // HH:MM:SS, and Charge_To is selected twice.
                MySqlCommand cmd = new MySqlCommand("Select Date(Bill_Date) as Bill_Date,Charge_To,Charge_To,TIME_FORMAT(Bill_Date, '%H:%i:%s') as Time,Covers,Bill_No,Total_Amount,Billed_By,(Select group_concat(concat(Trim(Item_Name), '-', Quantity)) from billing_entry_details b where a.Bill_No = b.Bill_No) as Item_Name, Bill_Remarks FROM diet.billing_details a where Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Type='NCKOT' ", conn);
                cmd.Parameters.AddWithValue("@FromDate", SqlText(q.FromDate));
                cmd.Parameters.AddWithValue("@ToDate", SqlText(q.ToDate));

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The table name given to Fill is only a label. The rows are read through
                // Tables[0].
                da.Fill(ds, "credit_employee_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    FoodModel FM = new FoodModel();
                    FM.SNo = i + 1;
                    // Bill_Date holds only a date here because the query applies Date(), so only
                    // day/month/year is kept.
                    DateTime date = DateTime.Parse(dt1.Rows[i]["Bill_Date"].ToString());
                    FM.Bill_Date = date.ToString("dd/MM/yyyy");
                    FM.Charge_To = dt1.Rows[i]["Charge_To"].ToString();
                    FM.Time_of_Service = dt1.Rows[i]["Time"].ToString();
                    FM.Covers = dt1.Rows[i]["Covers"].ToString();
                    FM.Bill_No = dt1.Rows[i]["Bill_No"].ToString();
                    FM.Total_Amount = dt1.Rows[i]["Total_Amount"].ToString();
                    FM.Billed_By = dt1.Rows[i]["Billed_By"].ToString();
                    FM.Item_Name = dt1.Rows[i]["Item_Name"].ToString();
                    FM.Bill_Remarks = dt1.Rows[i]["Bill_Remarks"].ToString();

                    modal.Add(FM);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            // If an exception occurs partway through, the rows mapped so far are returned and the
            // caller gets no error indication.
            return modal;
        }


        /// <summary>
        /// Returns item rows of Credit bills whose header Employee_Number equals q.EmpNo, across
        /// all dates.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Credit_Billing_Details_for_Report")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Billing_Details_for_Report(FoodModel q)
        {
            List<FoodModel> modal = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt1 = new DataTable();

                // The Pay_Type filter applies to the copy stored on each item row. Three scalar
                // subqueries bring EmpNo, EmpName and Department from the header. If more than one
                // header row shares a Bill_No, MySQL raises a subquery error, and the catch
                // returns an empty list.
                MySqlCommand cmd = new MySqlCommand("SELECT *,(Select Employee_Number from diet.Billing_Details b where a.Bill_No=b.Bill_No) as 'EmpNo',(Select Employee_Name from diet.Billing_Details b where a.Bill_No = b.Bill_No) as 'EmpName',(Select Department from diet.Billing_Details b where a.Bill_No = b.Bill_No) as 'Department' FROM diet.billing_entry_details a where Pay_Type = 'Credit'  and (Select Employee_Number from diet.Billing_Details b where a.Bill_No=b.Bill_No)=@EmpNo ", conn);
                cmd.Parameters.AddWithValue("@EmpNo", SqlText(q.EmpNo));

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    FoodModel FM = new FoodModel();
                    FM.SNo = i + 1;
                    FM.Item_Name = dt1.Rows[i]["Item_Name"].ToString();
                    FM.Quantity = dt1.Rows[i]["Quantity"].ToString();
                    FM.Bill_No = dt1.Rows[i]["Bill_No"].ToString();
                    // Bill_Date is passed through unformatted, in the culture's default DateTime
                    // text. Total_Amount is the bill total repeated on each item row.
                    FM.Bill_Date = dt1.Rows[i]["Bill_Date"].ToString();
                    FM.Billed_By = dt1.Rows[i]["Billed_By"].ToString();
                    FM.Total_Amount = dt1.Rows[i]["Total_Amount"].ToString();
                    FM.EmpNo = dt1.Rows[i]["EmpNo"].ToString();
                    FM.EmpName = dt1.Rows[i]["EmpName"].ToString();
                    FM.Department = dt1.Rows[i]["Department"].ToString();

                    modal.Add(FM);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return modal;
        }


        /// <summary>
        /// Lists every bill with a Room_No that is not marked '-1' in Is_Cancel, with no date
        /// filter. The request body is not read.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Billing_Details_for_Room_Service")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_for_Room_Service(FoodModel q)
        {
            List<FoodModel> modal = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select Bill_No,Bill_Date,Ward,Room_No,Steward_Name,Food_Order_for,Order_Time,Order_By_Name,Total_Items,Total_Amount FROM diet.billing_details where (Room_No is not null and Is_Cancel!='-1') ", conn);

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    FoodModel FM = new FoodModel();

                    FM.SNo = i + 1;

                    FM.Bill_No = dt1.Rows[i]["Bill_No"].ToString();
                    // Column and property names cross here. Order_Time receives the raw Bill_Date
                    // text, while Bill_Date below receives the formatted Order_Time column, and
                    // callers read them in that arrangement.
                    FM.Order_Time = dt1.Rows[i]["Bill_Date"].ToString();
                    FM.Ward = dt1.Rows[i]["Ward"].ToString();
                    FM.Room_No = dt1.Rows[i]["Room_No"].ToString();
                    FM.Steward_Name = dt1.Rows[i]["Steward_Name"].ToString();
                    FM.Food_Order_for = dt1.Rows[i]["Food_Order_for"].ToString();
                    // A NULL Order_Time converts to an empty string and DateTime.Parse throws. The
                    // catch then ends the loop and returns only the rows before it.
                    DateTime date = DateTime.Parse(dt1.Rows[i]["Order_Time"].ToString());
                    // Uses 24-hour time with dashes, unlike the slash and AM/PM format of the save
                    // response.
                    FM.Bill_Date = date.ToString("dd-MM-yyyy HH:mm");

                    FM.Billed_By = dt1.Rows[i]["Order_By_Name"].ToString();
                    FM.Total_Items = dt1.Rows[i]["Total_Items"].ToString();
                    FM.Total_Amount = dt1.Rows[i]["Total_Amount"].ToString();
                    modal.Add(FM);

                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return modal;
        }


        /// <summary>
        /// Returns the room-service fields for one Bill_No, with no Room_No or cancellation filter.
        /// Bill_Date is not selected, so Order_Time is the only timestamp.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Billing_Details_for_Room_Service_for_Individual")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_for_Room_Service_for_Individual(FoodModel q)
        {
            List<FoodModel> modal = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select Bill_No,Ward,Room_No,Steward_Name,Food_Order_for,Order_Time,Order_By_Name,Total_Items,Total_Amount FROM diet.billing_details where Bill_No=@Bill_No ", conn);
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(q.Bill_No));

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    FoodModel FM = new FoodModel();

                    FM.SNo = i + 1;

                    FM.Bill_No = dt1.Rows[i]["Bill_No"].ToString();
                    FM.Ward = dt1.Rows[i]["Ward"].ToString();
                    FM.Room_No = dt1.Rows[i]["Room_No"].ToString();
                    FM.Steward_Name = dt1.Rows[i]["Steward_Name"].ToString();
                    FM.Food_Order_for = dt1.Rows[i]["Food_Order_for"].ToString();

                    // The same NULL Order_Time rule as in the room-service list applies: a NULL
                    // makes this parse throw, and an empty list is returned.
                    DateTime date = DateTime.Parse(dt1.Rows[i]["Order_Time"].ToString());
                    FM.Bill_Date = date.ToString("dd-MM-yyyy HH:mm");


                    FM.Billed_By = dt1.Rows[i]["Order_By_Name"].ToString();
                    FM.Total_Items = dt1.Rows[i]["Total_Items"].ToString();
                    FM.Total_Amount = dt1.Rows[i]["Total_Amount"].ToString();

                    modal.Add(FM);

                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return modal;
        }


        /// <summary>
        /// Updates the payment fields of an existing bill by Bill_No and resets Bill_Date to the
        /// database's current timestamp. Billed_By and Billed_By_EmpNo come from q.Employee_Name
        /// and q.EmpNo.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Save_KOT_Billing_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Save_KOT_Billing_Details(FoodModel q)
        {
            FoodModel modal = new FoodModel();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
                MySqlCommand cmd = new MySqlCommand("Update billing_details Set Payment_Mode=@Payment_Mode,Received_Amount=@Received_Amount,Balance_Amount=@Balance_Amount,Bill_Date=(Select current_timestamp()),Billed_By=@Billed_By,Billed_By_EmpNo=@Billed_By_EmpNo where Bill_No=@Bill_No  ", conn);
                cmd.Parameters.AddWithValue("@Payment_Mode", SqlText(q.Payment_Mode));
                cmd.Parameters.AddWithValue("@Received_Amount", SqlText(q.Received_Amount));
                cmd.Parameters.AddWithValue("@Balance_Amount", SqlText(q.Balance_Amount));
                cmd.Parameters.AddWithValue("@Billed_By", SqlText(q.Employee_Name));
                cmd.Parameters.AddWithValue("@Billed_By_EmpNo", SqlText(q.EmpNo));
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(q.Bill_No));

                cmd.CommandType = CommandType.Text;
                conn.Open();
                // The affected-row count is not checked, so ReturnStatus becomes 1 even when no
                // bill matches Bill_No. On an exception ReturnStatus keeps its default and no
                // message is set.
                int x = cmd.ExecuteNonQuery();
                conn.Close();

                modal.ReturnStatus = 1;



            }
            catch (Exception ex)
            {

            }
            return modal;
        }


        /// <summary>
        /// Returns summary fields of one bill from every billing_details column. Order_Time is
        /// formatted as dd-MM-yyyy HH:mm.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Billing_Details_Particular")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_Particular(FoodModel q)
        {
            List<FoodModel> modal = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * FROM diet.billing_details where Bill_No=@Bill_No ", conn);
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(q.Bill_No));

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    FoodModel FM = new FoodModel();

                    FM.SNo = i + 1;

                    FM.Total_Items = dt1.Rows[i]["Total_Items"].ToString();
                    FM.Total_Amount = dt1.Rows[i]["Total_Amount"].ToString();
                    FM.Pay_Type = dt1.Rows[i]["Pay_Type"].ToString();
                    FM.Food_Order_for = dt1.Rows[i]["Food_Order_for"].ToString();
                    // Joins room and ward with a slash, so Room_No 12 and Ward A give "12/A". A
                    // NULL on either side becomes an empty string, as in "/A".
                    FM.Ward = dt1.Rows[i]["Room_No"].ToString() + "/" + dt1.Rows[i]["Ward"].ToString();
                    DateTime date = DateTime.Parse(dt1.Rows[i]["Order_Time"].ToString());
                    FM.Order_Time = date.ToString("dd-MM-yyyy HH:mm");
                    FM.Order_By_Name = dt1.Rows[i]["Order_By_Name"].ToString();

                    modal.Add(FM);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return modal;
        }

        /// <summary>
        /// Same query and mapping as Get_Billing_Details_Particular, except that Order_Time is
        /// neither parsed nor returned. A NULL Order_Time therefore cannot end this loop.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Billing_Details_Particular_New")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_Particular_New(FoodModel q)
        {
            List<FoodModel> modal = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * FROM diet.billing_details where Bill_No=@Bill_No ", conn);
                cmd.Parameters.AddWithValue("@Bill_No", SqlText(q.Bill_No));

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    FoodModel FM = new FoodModel();

                    FM.SNo = i + 1;

                    FM.Total_Items = dt1.Rows[i]["Total_Items"].ToString();
                    FM.Total_Amount = dt1.Rows[i]["Total_Amount"].ToString();
                    FM.Pay_Type = dt1.Rows[i]["Pay_Type"].ToString();
                    FM.Food_Order_for = dt1.Rows[i]["Food_Order_for"].ToString();
                    FM.Ward = dt1.Rows[i]["Room_No"].ToString() + "/" + dt1.Rows[i]["Ward"].ToString();
                    FM.Order_By_Name = dt1.Rows[i]["Order_By_Name"].ToString();


                    modal.Add(FM);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return modal;
        }


        /// <summary>
        /// Returns every bill with Is_Cancel '-1', across all dates and rooms. Order_Time and
        /// Canceled_Time are passed through as raw text.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Cancelled_Report")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Cancelled_Report(FoodModel q)
        {
            List<FoodModel> modal = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select Bill_No,Total_Items,Total_Amount,Pay_Type,Food_Order_for,Ward,Room_No,Order_By_Name,Order_Time,Canceled_By,Canceled_Time,Canceled_Remarks FROM diet.billing_details where Is_Cancel='-1' ", conn);

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    FoodModel FM = new FoodModel();

                    FM.SNo = i + 1;

                    FM.Bill_No = dt1.Rows[i]["Bill_No"].ToString();
                    FM.Total_Items = dt1.Rows[i]["Total_Items"].ToString();
                    FM.Total_Amount = dt1.Rows[i]["Total_Amount"].ToString();
                    FM.Pay_Type = dt1.Rows[i]["Pay_Type"].ToString();
                    FM.Food_Order_for = dt1.Rows[i]["Food_Order_for"].ToString();
                    FM.Ward = dt1.Rows[i]["Ward"].ToString();
                    FM.Room_No = dt1.Rows[i]["Room_No"].ToString();
                    FM.Order_By_Name = dt1.Rows[i]["Order_By_Name"].ToString();
                    FM.Order_Time = dt1.Rows[i]["Order_Time"].ToString();
                    // The database columns are spelled Canceled_*, while the model properties are
                    // Cancelled_*. Both spellings must be kept as they are.
                    FM.Cancelled_By = dt1.Rows[i]["Canceled_By"].ToString();
                    FM.Cancelled_Time = dt1.Rows[i]["Canceled_Time"].ToString();
                    FM.Cancelled_Remarks = dt1.Rows[i]["Canceled_Remarks"].ToString();


                    modal.Add(FM);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return modal;
        }



        /// <summary>
        /// Returns bills with Is_Cancel '1' that have a Room_No, and includes Is_Cancel itself in
        /// IS_Cancel. Bills marked '-1' by the cancelled report are not part of this set.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Billing_Cancellation_Pending_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Cancellation_Pending_Details(FoodModel q)
        {
            List<FoodModel> modal = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt1 = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select Bill_No,Is_Cancel,Total_Items,Total_Amount,Pay_Type,Food_Order_for,Ward,Room_No,Order_By_Name,Order_Time,Canceled_By,Canceled_Time,Canceled_Remarks FROM diet.billing_details where Is_Cancel='1' and Room_No is not null ", conn);

                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "credit_employee_details");
                dt1 = ds.Tables[0];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    FoodModel FM = new FoodModel();

                    FM.SNo = i + 1;

                    FM.Bill_No = dt1.Rows[i]["Bill_No"].ToString();
                    FM.Total_Items = dt1.Rows[i]["Total_Items"].ToString();
                    FM.Total_Amount = dt1.Rows[i]["Total_Amount"].ToString();
                    FM.Pay_Type = dt1.Rows[i]["Pay_Type"].ToString();
                    FM.Food_Order_for = dt1.Rows[i]["Food_Order_for"].ToString();
                    FM.Ward = dt1.Rows[i]["Ward"].ToString();
                    FM.Room_No = dt1.Rows[i]["Room_No"].ToString();
                    FM.Order_By_Name = dt1.Rows[i]["Order_By_Name"].ToString();
                    FM.Order_Time = dt1.Rows[i]["Order_Time"].ToString();
                    FM.Cancelled_By = dt1.Rows[i]["Canceled_By"].ToString();
                    FM.Cancelled_Time = dt1.Rows[i]["Canceled_Time"].ToString();
                    FM.Cancelled_Remarks = dt1.Rows[i]["Canceled_Remarks"].ToString();
                    FM.IS_Cancel = dt1.Rows[i]["Is_Cancel"].ToString();

                    modal.Add(FM);
                }
                conn.Close();
            }
            catch (Exception ex)
            {

            }
            return modal;
        }



        #endregion
    }


}
