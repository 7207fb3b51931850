/*
 * Handles kitchen order ticket (KOT) billing in the diet database. Save_Billing_Details_for_KOT
 * creates a bill header through the Insert_Billing_Details_for_KOT procedure and its item rows in
 * billing_entry_details inside one transaction, then reads back the stored date. The other
 * endpoints report on billing_details and its item rows, joined by Bill_No, or update a bill's
 * payment fields. The reports split bills by Is_Cancel: '-1' rows appear in the cancelled report
 * and are filtered out of the NCKOT, room-service and Particular_New listings, while '1' rows with
 * a room appear in the pending-cancellation list.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Http;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
{
    public partial class DietPMController : ApiController
    {
        #region Food_Order_Registration

        /// <summary>
        /// Element 0 of the list supplies every bill-level value, and each element contributes one
        /// item row. An empty list makes Food[0] throw, which lands in the catch with no database
        /// work done. On success ReturnStatus is 1 and Bill_Id, Bill_Date and Payment_Mode are
        /// filled. On failure only ReturnMessage is set.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Save_Billing_Details_for_KOT")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public FoodModel Save_Billing_Details_for_KOT(List<FoodModel> Food)
        {
          
            FoodModel k = new FoodModel();
            MySqlTransaction tran = null;

            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));             
                MySqlCommand command = new MySqlCommand("Insert_Billing_Details_for_KOT", con);
                command.CommandType = CommandType.StoredProcedure;
                // Parameters are bound by name to the stored procedure's parameters. That is why
                // some names carry a leading underscore and others do not; each must match the
                // procedure's own name exactly. _Type is fixed to "KOT" for every bill saved here.
                command.Parameters.Add(new MySqlParameter("_Type", "KOT")); 
                command.Parameters.Add(new MySqlParameter("_Charge_To", Food[0].Charge_To));
                command.Parameters.Add(new MySqlParameter("_Session", Food[0].Session));
                command.Parameters.Add(new MySqlParameter("_Covers", Food[0].Covers));
                command.Parameters.Add(new MySqlParameter("_Bill_Remarks", Food[0].Bill_Remarks));
                command.Parameters.Add(new MySqlParameter("_Food_Order_for", Food[0].Food_Order_for));
                command.Parameters.Add(new MySqlParameter("_Ward", Food[0].Ward));
                command.Parameters.Add(new MySqlParameter("_Room_No", Food[0].Room_No));
                command.Parameters.Add(new MySqlParameter("_Steward_Name", Food[0].Steward_Name));
                command.Parameters.Add(new MySqlParameter("_Discount", Food[0].Discount));
                command.Parameters.Add(new MySqlParameter("Total_Items", Food[0].Total_Items));
                command.Parameters.Add(new MySqlParameter("Total_Amount", Food[0].Total_Amount));
                command.Parameters.Add(new MySqlParameter("Payment_Mode", Food[0].Payment_Mode));
                command.Parameters.Add(new MySqlParameter("Transaction_ID", Food[0].Transaction_ID));
                command.Parameters.Add(new MySqlParameter("Received_Amount", Food[0].Received_Amount));
                command.Parameters.Add(new MySqlParameter("Balance_Amount", Food[0].Balance_Amount));
                // The header's Billed_By is taken from the first element's Ordered_By, not from a
                // Billed_By field.
                command.Parameters.Add(new MySqlParameter("Billed_By", Food[0].Ordered_By));
                command.Parameters.Add(new MySqlParameter("Billed_By_EmpNo", Food[0].Billed_By_EmpNo));
                command.Parameters.Add(new MySqlParameter("Pay_Type", Food[0].Pay_Type));
                command.Parameters.Add(new MySqlParameter("Employee_Number", Food[0].Employee_Number));
                command.Parameters.Add(new MySqlParameter("Employee_Name", Food[0].Employee_Name));
                command.Parameters.Add(new MySqlParameter("Department", Food[0].Department));
                command.Parameters.Add(new MySqlParameter("Location", Food[0].Location));
                // The procedure fills Bill_Id as an output parameter. It can be read only after
                // ExecuteNonQuery, and it becomes the Bill_No that links the item rows to this
                // header.
                command.Parameters.Add("Bill_Id", MySqlDbType.Int32).Direction = ParameterDirection.Output;

                con.Open();
                // The procedure call and every item insert are enlisted in the same transaction,
                // so a failure partway through rolls back the header together with any items
                // already inserted.
                tran = con.BeginTransaction();
                command.Transaction = tran;
                MySqlDataReader l;

                var output = command.ExecuteNonQuery();

                // Items are inserted only when the procedure reports exactly one affected row.
                // With any other count, no items are written, the transaction still commits,
                // k.Bill_Id stays unset, the read-back finds nothing, and ReturnStatus is still 1.
                if (output == 1)

                {
                    var Bill_Id = command.Parameters["Bill_Id"].Value.ToString();
                    k.Bill_Id = command.Parameters["Bill_Id"].Value.ToString();
                    foreach (FoodModel Data in Food)
                    {

                        // Each item row repeats the bill-wide totals, payment and location from
                        // element 0, and takes its name, quantity, unit price, net price and
                        // Billed_By from its own element. Example: three items give three rows
                        // sharing one Bill_No and one Total_Amount.
                        command = new MySqlCommand("insert into billing_entry_details (Item_Name,Quantity,Unit_Price,Net_Price,Total_Amount,Payment_Mode,Transaction_ID,Received_Amount,Balance_Amount,Bill_No,Bill_Date,Billed_By,Billed_By_EmpNo,Pay_Type,Location) values (@Item_Name,@Quantity,@Unit_Price,@Net_Price,@Total_Amount,@Payment_Mode,@Transaction_ID,@Received_Amount,@Balance_Amount,@Bill_No,(Select current_timestamp()),@Billed_By,@Billed_By_EmpNo,@Pay_Type,@Location )", con, tran);
                        command.Parameters.AddWithValue("@Item_Name", Data.Item_Name);
                        command.Parameters.AddWithValue("@Quantity", Data.Qty);
                        command.Parameters.AddWithValue("@Unit_Price", Data.UnitPrice);
                        command.Parameters.AddWithValue("@Net_Price", Data.Sale_Price);
                        command.Parameters.AddWithValue("@Total_Amount", Food[0].Total_Amount);
                        command.Parameters.AddWithValue("@Payment_Mode", Food[0].Payment_Mode);
                        command.Parameters.AddWithValue("@Transaction_ID", Food[0].Transaction_ID);
                        command.Parameters.AddWithValue("@Received_Amount", Food[0].Received_Amount);
                        command.Parameters.AddWithValue("@Balance_Amount", Food[0].Balance_Amount);
                        command.Parameters.AddWithValue("@Bill_No", Bill_Id);
                        command.Parameters.AddWithValue("@Billed_By", Data.Ordered_By);
                        command.Parameters.AddWithValue("@Billed_By_EmpNo", Food[0].Billed_By_EmpNo);
                        command.Parameters.AddWithValue("@Pay_Type", Food[0].Pay_Type);
                        command.Parameters.AddWithValue("@Location", Food[0].Location);

                        command.CommandType = CommandType.Text;
                        var result = command.ExecuteNonQuery();
                    }
                   
                }




                // Setting tran to null after Commit keeps the catch from calling Rollback on a
                // transaction that has already committed.
                tran.Commit();
                tran = null;
                con.Close();
                // The stored Bill_Date is read back after the commit on a reopened connection,
                // because the procedure sets it on the server and it is not returned as an output
                // parameter.
                command = new MySqlCommand("Select Bill_Date,Payment_Mode from billing_details where Bill_No=@Bill_No", con);
                command.Parameters.AddWithValue("@Bill_No", k.Bill_Id);
                con.Open();
                l = command.ExecuteReader();
                while (l.Read())
                {
                    DateTime Bill_Date = DateTime.Parse(l["Bill_Date"].ToString());

                    // The date is shown as day/month/year, 12-hour time and the weekday name, e.g.
                    // a 2:05 PM bill on a Tuesday ends with "02:05 PM Tuesday". The AM/PM marker
                    // and day name follow the web server's current culture.
                    k.Bill_Date = Bill_Date.ToString("dd/MM/yyyy hh:mm tt") + " " + DateTime.Parse(l["Bill_Date"].ToString()).ToString("dddd");
                    k.Payment_Mode = l["Payment_Mode"].ToString();
                }
                con.Close();

                k.ReturnStatus = 1;


            }
            catch (Exception ex)
            {
                // Rollback runs only while tran is non-null, that is, when the failure happened
                // before Commit.
                if (tran != null)
                    tran.Rollback();
                // Only the exception message is passed back, so a failed save is recognised by
                // ReturnStatus being left unset and ReturnMessage being present.
                k.ReturnMessage = ex.Message;
            }

            return k;
        }

        /// <summary>
        /// Lists the NCKOT-type bills whose Bill_Date falls within FromDate to ToDate, with both
        /// ends included because Date() drops the time before BETWEEN. Bills with Is_Cancel '-1'
        /// are excluded. For each bill, the correlated group_concat joins its items as
        /// Name-Quantity pairs separated by commas, e.g. "Tea-2,Coffee-1". Failures are swallowed,
        /// returning the rows mapped so far.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Billing_Details_for_NCKOT")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_for_NCKOT(FoodModel q)
        {

            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();


                MySqlCommand command;

                command = new MySqlCommand("Select Date(Bill_Date) as Bill_Date,Charge_To,Charge_To,TIME_FORMAT(Bill_Date, '%H:%i:%s') as Time,Covers,Bill_No,Total_Amount,Billed_By,(Select group_concat(concat(Trim(Item_Name), '-', Quantity)) from billing_entry_details b where a.Bill_No = b.Bill_No) as Item_Name, Bill_Remarks FROM diet.billing_details a where Date(Bill_Date) between @FromDate and @ToDate and Is_Cancel!='-1' and Type='NCKOT' ", con);
                command.Parameters.AddWithValue("@FromDate", q.FromDate);
                command.Parameters.AddWithValue("@ToDate", q.ToDate);
                con.Open();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    // Date(Bill_Date) has no time part, and it is reformatted as dd/MM/yyyy. The
                    // time of day comes separately from the 24-hour TIME_FORMAT column.
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Bill_Date"].ToString());
                    data.Bill_Date = dt1.ToString("dd/MM/yyyy");
                    data.Charge_To = dt.Rows[i]["Charge_To"].ToString();
                    data.Time_of_Service = dt.Rows[i]["Time"].ToString();
                    data.Covers = dt.Rows[i]["Covers"].ToString();
                    data.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    data.Billed_By = dt.Rows[i]["Billed_By"].ToString();
                    data.Item_Name = dt.Rows[i]["Item_Name"].ToString();
                    data.Bill_Remarks = dt.Rows[i]["Bill_Remarks"].ToString();


                    OrderHist.Add(data);
                }

                con.Close();

            }
            catch (Exception ex)
            {

            }

            return OrderHist;
        }

        /// <summary>
        /// Returns one row per credit-paid item line, not per bill, for the bills whose header
        /// Employee_Number equals EmpNo. Each correlated subquery looks up one employee field from
        /// billing_details by the item's Bill_No.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Credit_Billing_Details_for_Report")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Credit_Billing_Details_for_Report(FoodModel q)
        {
            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();

                MySqlCommand command;

                command = new MySqlCommand("SELECT *,(Select Employee_Number from diet.Billing_Details b where a.Bill_No=b.Bill_No) as 'EmpNo',(Select Employee_Name from diet.Billing_Details b where a.Bill_No = b.Bill_No) as 'EmpName',(Select Department from diet.Billing_Details b where a.Bill_No = b.Bill_No) as 'Department' FROM diet.billing_entry_details a where Pay_Type = 'Credit'  and (Select Employee_Number from diet.Billing_Details b where a.Bill_No=b.Bill_No)=@EmpNo ", con);
                command.Parameters.AddWithValue("@EmpNo", q.EmpNo);
                con.Open();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    data.Item_Name = dt.Rows[i]["Item_Name"].ToString();
                    data.Quantity = dt.Rows[i]["Quantity"].ToString();
                    data.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    // Bill_Date is passed on as the database value's raw ToString, unlike the
                    // formatted dates in the other reports.
                    data.Bill_Date = dt.Rows[i]["Bill_Date"].ToString();
                    data.Billed_By = dt.Rows[i]["Billed_By"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    data.EmpNo = dt.Rows[i]["EmpNo"].ToString();
                    data.EmpName = dt.Rows[i]["EmpName"].ToString();
                    data.Department = dt.Rows[i]["Department"].ToString();

                    OrderHist.Add(data);
                }

                con.Close();

            }
            catch (Exception ex)
            {
            }

            return OrderHist;
        }

        /// <summary>
        /// Lists every bill that has a Room_No and is not marked '-1', with no date filter, so the
        /// result grows with the table.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Billing_Details_for_Room_Service")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_for_Room_Service(FoodModel q)
        {

            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();


                MySqlCommand command;

                command = new MySqlCommand("Select Bill_No,Bill_Date,Ward,Room_No,Steward_Name,Food_Order_for,Order_Time,Order_By_Name,Total_Items,Total_Amount FROM diet.billing_details where (Room_No is not null and Is_Cancel!='-1') ", con);

                con.Open();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    data.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    // The model's Order_Time receives the raw Bill_Date column, while Bill_Date
                    // below receives the Order_Time column formatted as dd-MM-yyyy HH:mm.
                    // Billed_By holds Order_By_Name.
                    data.Order_Time = dt.Rows[i]["Bill_Date"].ToString();
                    data.Ward = dt.Rows[i]["Ward"].ToString();
                    data.Room_No = dt.Rows[i]["Room_No"].ToString();
                    data.Steward_Name = dt.Rows[i]["Steward_Name"].ToString();
                    data.Food_Order_for = dt.Rows[i]["Food_Order_for"].ToString();
                    // A NULL Order_Time becomes an empty string, which DateTime.Parse rejects. The
                    // catch then stops the listing at that row.
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Order_Time"].ToString());
                    data.Bill_Date = dt1.ToString("dd-MM-yyyy HH:mm");
                    data.Billed_By = dt.Rows[i]["Order_By_Name"].ToString();
                    data.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    OrderHist.Add(data);
                }

                con.Close();

            }
            catch (Exception ex)
            {

            }

            return OrderHist;
        }

        /// <summary>
        /// Looks up one bill by Bill_No regardless of its Is_Cancel state, using the same field
        /// mapping as the room-service list apart from the raw Bill_Date.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Billing_Details_for_Room_Service_for_Individual")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_for_Room_Service_for_Individual(FoodModel q)
        {

            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();


                MySqlCommand command;

                command = new MySqlCommand("Select Bill_No,Ward,Room_No,Steward_Name,Food_Order_for,Order_Time,Order_By_Name,Total_Items,Total_Amount FROM diet.billing_details where Bill_No=@Bill_No ", con);
                command.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                con.Open();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    data.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    data.Ward = dt.Rows[i]["Ward"].ToString();
                    data.Room_No = dt.Rows[i]["Room_No"].ToString();
                    data.Steward_Name = dt.Rows[i]["Steward_Name"].ToString();
                    data.Food_Order_for = dt.Rows[i]["Food_Order_for"].ToString();
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Order_Time"].ToString());
                    data.Bill_Date = dt1.ToString("dd-MM-yyyy HH:mm");
                    data.Billed_By = dt.Rows[i]["Order_By_Name"].ToString();
                    data.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    OrderHist.Add(data);
                }

                con.Close();

            }
            catch (Exception ex)
            {

            }

            return OrderHist;
        }

        /// <summary>
        /// Records payment on an existing bill. It sets the payment mode and amounts, sets
        /// Billed_By and Billed_By_EmpNo from the request's Employee_Name and EmpNo, and replaces
        /// Bill_Date with the server's current time. ReturnStatus becomes 1 even when no bill
        /// matched. On any exception it is left unset and no message is given.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Save_KOT_Billing_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public FoodModel Save_KOT_Billing_Details(FoodModel q)
        {

            FoodModel k = new FoodModel();

            try
            {
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
               
                MySqlCommand command = new MySqlCommand("Update billing_details Set Payment_Mode=@Payment_Mode,Received_Amount=@Received_Amount,Balance_Amount=@Balance_Amount,Bill_Date=(Select current_timestamp()),Billed_By=@Billed_By,Billed_By_EmpNo=@Billed_By_EmpNo where Bill_No=@Bill_No  ", con);
                command.Parameters.AddWithValue("@Payment_Mode", q.Payment_Mode);
                command.Parameters.AddWithValue("@Received_Amount", q.Received_Amount);
                command.Parameters.AddWithValue("@Balance_Amount", q.Balance_Amount);
                command.Parameters.AddWithValue("@Billed_By", q.Employee_Name);
                command.Parameters.AddWithValue("@Billed_By_EmpNo", q.EmpNo);
                command.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                command.CommandType = CommandType.Text;
                con.Open();
                var output = command.ExecuteNonQuery();
                con.Close();

                k.ReturnStatus = 1;


            }
            catch (Exception ex)
            {
            }

            return k;
        }

        /// <summary>
        /// Returns a bill's summary fields whatever its Is_Cancel state.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Billing_Details_Particular")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_Particular(FoodModel q)
        {
            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();

                MySqlCommand command;

                command = new MySqlCommand("Select * FROM diet.billing_details where Bill_No=@Bill_No ", con);
                command.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                con.Open();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    data.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    data.Pay_Type = dt.Rows[i]["Pay_Type"].ToString();
                    data.Food_Order_for = dt.Rows[i]["Food_Order_for"].ToString();
                    // Ward combines room and ward as "Room/Ward", e.g. Room_No "204" and Ward "W1"
                    // give "204/W1".
                    data.Ward = dt.Rows[i]["Room_No"].ToString() + "/" + dt.Rows[i]["Ward"].ToString();
                    DateTime dt1 = DateTime.Parse(dt.Rows[i]["Order_Time"].ToString());
                    data.Order_Time = dt1.ToString("dd-MM-yyyy HH:mm");
                    data.Order_By_Name = dt.Rows[i]["Order_By_Name"].ToString();
                    OrderHist.Add(data);
                }

                con.Close();

            }
            catch (Exception ex)
            {
            }

            return OrderHist;
        }

        /// <summary>
        /// Like Get_Billing_Details_Particular, but a bill marked '-1' yields an empty list, and
        /// only the item count, amount and pay type are returned.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Billing_Details_Particular_New")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Details_Particular_New(FoodModel q)
        {
            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();

                MySqlCommand command;

                command = new MySqlCommand("Select * FROM diet.billing_details where Bill_No=@Bill_No and Is_Cancel!='-1' ", con);
                command.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                con.Open();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    data.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    data.Pay_Type = dt.Rows[i]["Pay_Type"].ToString();
           
                    OrderHist.Add(data);
                }

                con.Close();

            }
            catch (Exception ex)
            {
            }

            return OrderHist;
        }

        /// <summary>
        /// Lists every bill with Is_Cancel '-1', with no date filter. The table's Canceled_*
        /// columns are copied into the model's Cancelled_* fields.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Cancelled_Report")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Cancelled_Report(FoodModel q)
        {
            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();

                MySqlCommand command;

                command = new MySqlCommand("Select Bill_No,Total_Items,Total_Amount,Pay_Type,Canceled_By,Canceled_Time,Canceled_Remarks FROM diet.billing_details where Is_Cancel='-1' ", con);
                con.Open();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    data.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    data.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    data.Cancelled_By = dt.Rows[i]["Canceled_By"].ToString();
                    data.Cancelled_Time = dt.Rows[i]["Canceled_Time"].ToString();
                    data.Cancelled_Remarks = dt.Rows[i]["Canceled_Remarks"].ToString();
                    OrderHist.Add(data);
                }

                con.Close();

            }
            catch (Exception ex)
            {
            }

            return OrderHist;
        }

        /// <summary>
        /// Lists bills with Is_Cancel '1' that carry a Room_No, along with any cancellation fields
        /// already stored. Is_Cancel is passed through as IS_Cancel.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Billing_Cancellation_Pending_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Billing_Cancellation_Pending_Details(FoodModel q)
        {
            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {

                DataTable dt = new DataTable();

                MySqlCommand command;

                command = new MySqlCommand("Select Bill_No,Is_Cancel,Total_Items,Total_Amount,Pay_Type,Food_Order_for,Ward,Room_No,Order_By_Name,Order_Time,Canceled_By,Canceled_Time,Canceled_Remarks FROM diet.billing_details where Is_Cancel='1' and Room_No is not null ", con);
                con.Open();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                DataSet ds = new DataSet();
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];



                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    data.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                    data.Total_Items = dt.Rows[i]["Total_Items"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total_Amount"].ToString();
                    data.Pay_Type = dt.Rows[i]["Pay_Type"].ToString();
                    data.Food_Order_for = dt.Rows[i]["Food_Order_for"].ToString();
                    data.Ward = dt.Rows[i]["Ward"].ToString();
                    data.Room_No = dt.Rows[i]["Room_No"].ToString();
                    data.Order_By_Name = dt.Rows[i]["Order_By_Name"].ToString();
                    data.Order_Time = dt.Rows[i]["Order_Time"].ToString();
                    data.Cancelled_By = dt.Rows[i]["Canceled_By"].ToString();
                    data.Cancelled_Time = dt.Rows[i]["Canceled_Time"].ToString();
                    data.Cancelled_Remarks = dt.Rows[i]["Canceled_Remarks"].ToString();
                    data.IS_Cancel = dt.Rows[i]["Is_Cancel"].ToString();
                    OrderHist.Add(data);
                }

                con.Close();

            }
            catch (Exception ex)
            {
            }

            return OrderHist;
        }

        /// <summary>
        /// Runs the Get_Night_Audit_Report_Details procedure for FromDate and copies three named
        /// columns from its first result set. Unlike most endpoints in this class, it rethrows
        /// failures.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Night_Audit_Report_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<FoodModel> Get_Night_Audit_Report_Details(FoodModel q)
        {
            List<FoodModel> OrderHist = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();

                MySqlCommand command;

                DataSet ds = new DataSet();

                command = new MySqlCommand("Get_Night_Audit_Report_Details", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("FromDate", MySqlDbType.Text).Value = q.FromDate;
                con.Open();
                // ExecuteNonQuery runs the procedure once and its result is discarded. Fill below
                // executes the same command again, and only that second run's rows are read.
                var output = command.ExecuteNonQuery();
                con.Close();
                MySqlDataAdapter da1 = new MySqlDataAdapter(command);
                da1 = new MySqlDataAdapter(command);
                // The connection is closed at this point, so Fill opens it for the call and closes
                // it afterwards.
                da1.Fill(ds, "credit_employee_details");

                dt = ds.Tables[0];
                

               
                for (int i = 0;i<dt.Rows.Count;i++)
                {
                    FoodModel data = new FoodModel();

                    data.SNo = i + 1;
                    // These column names must match the procedure's result aliases exactly, spaces
                    // and punctuation included. A missing column makes the row indexer throw, and
                    // that exception reaches the caller through the rethrow. The "CAFE-Food &
                    // Beverage" value is stored in BreakFast.
                    data.Bill_Date = dt.Rows[i]["Bill Date"].ToString();
                    data.BreakFast = dt.Rows[i]["CAFE-Food & Beverage"].ToString();
                    data.Total_Amount = dt.Rows[i]["Total Sale Value"].ToString();
                    
                    OrderHist.Add(data);
                }
                con.Close();
            }
            catch (Exception ex)
            {
                throw;
            }

            return OrderHist;
        }

        #endregion



    }
}
