/*
 * Serves POST endpoints for a diet-ordering system backed by MySQL. The endpoints read food menus
 * and orders, edit or soft-cancel attender food orders, check logins and change passwords in a
 * separate user database, and list wards and rooms from a third database. Every action builds its
 * own MySqlConnection through CommonClass.getconnection, runs parameterized SQL, and copies result
 * columns into new FoodModel objects, or fills the TicketModel/FoodModel it was given. Nothing is
 * shared between calls. Update_Food_Order_Details writes the order change and then an audit row in
 * food_order_editing_details, which Get_Diet_Changed_Information later reads back by the date of
 * its Modified_Time. The list readers rethrow failures, while the write and login actions catch
 * them inside their try block and return the model with ReturnStatus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Http;
using OnlineModel;
using System.Web.Http.Cors;
using System.Web;
using MySql.Data.MySqlClient;

namespace EVVOTEC.Controllers
{
    public partial class DietPMController : ApiController
    {
        /// <summary>
        /// Returns menu items, with only name and type filled. It first asks MySQL for the weekday
        /// name of q.Food_Date and stores it in q.Day, so the caller's model is changed as a side
        /// effect. That day then filters food_menu_master together with Menu_Type and Order_type
        /// 'Patient'. For example, a Food_Date falling on a Monday sets q.Day to "Monday" and
        /// returns that day's patient items of the requested type.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Master_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Master_Details(FoodModel q)
        {
            List<FoodModel> vList = new List<FoodModel>();
            // A fresh connection per request; each query below opens and closes it explicitly
            // around its own use.
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                // DAYNAME is evaluated by MySQL, so Food_Date must be a string MySQL reads as a
                // date. If MySQL yields NULL, DBNull's ToString gives "" and q.Day becomes empty.
                // The filtered query then matches only rows whose Day is empty.
                MySqlCommand comd = new MySqlCommand("SELECT DAYNAME(@Food_Date)  as Day", Conn);
                comd.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                Conn.Open();
                MySqlDataReader reader1 = comd.ExecuteReader();
                // The query yields one row, so this loop sets q.Day once.
                while (reader1.Read())
                {
                    q.Day = reader1["Day"].ToString();
                }
                // The connection is closed here because each branch below reopens it for its own
                // command.
                Conn.Close();
                // The C# comparison is exact and case-sensitive: "all" or a null Menu_Type takes
                // this filtered path, with null sent as "".
                if (q.Menu_Type != "All")
                {
                   // Order_type is fixed to 'Patient' here, so menu rows of other order types
                   // never appear in filtered results.
                   comd = new MySqlCommand("SELECT * FROM diet.food_menu_master where Menu_Type=@Menu_Type and Day=@Day and Order_type='Patient' ", Conn);
                   comd.Parameters.AddWithValue("@Menu_Type", q.Menu_Type ?? "");
                   comd.Parameters.AddWithValue("@Day", q.Day ?? "");
                   Conn.Open();
                   MySqlDataAdapter da = new MySqlDataAdapter(comd);
                   DataSet dtset = new DataSet();
                   // Fill names the table, but only one table is produced, so Tables[0] is that
                   // result.
                   da.Fill(dtset, "food_menu_master");
                   dt = dtset.Tables[0];
                       for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            FoodModel U = new FoodModel();
                            // Only Food_Name and Menu_Type are copied; all other menu columns are
                            // discarded.
                            U.Food_Name = dt.Rows[i]["Food_Name"].ToString();                          
                            U.Menu_Type = dt.Rows[i]["Menu_Type"].ToString();                        
                            vList.Add(U);
                        }
                        Conn.Close();
                }
                else if(q.Menu_Type =="All")
                {
                   // This query ignores Day and Order_type, so it returns every row of the menu
                   // table regardless of the date's weekday.
                   comd = new MySqlCommand("SELECT * FROM diet.food_menu_master ", Conn);
                   Conn.Open();
                   MySqlDataAdapter da = new MySqlDataAdapter(comd);
                   DataSet dtset = new DataSet();
                   da.Fill(dtset, "food_menu_master");
                   dt = dtset.Tables[0];
                       for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            FoodModel U = new FoodModel();
                            U.Food_Name = dt.Rows[i]["Food_Name"].ToString();                        
                            U.Menu_Type = dt.Rows[i]["Menu_Type"].ToString();
                            vList.Add(U);
                        }
                        Conn.Close();
                }

            }
            catch (Exception Ex)
            {
                throw;
            }
            return vList;
        }
        /// <summary>
        /// Returns every row of food_order_details whose Food_Date equals the string sent. Each row
        /// carries a 1-based SNo, the raw date in Food_Date1 and a reformatted date in Food_Date.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Order_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Details(FoodModel q)
        {
            List<FoodModel> vList = new List<FoodModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                // The connection is opened before Fill, so the adapter uses it as-is and the
                // explicit Close below releases it.
                Conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand comd = new MySqlCommand("SELECT * FROM diet.food_order_details where Food_Date=@Food_Date",Conn);
                comd.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(comd);
                DataSet dtset = new DataSet();
                da.Fill(dtset, "food_order_details");
                dt = dtset.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel U = new FoodModel();
                    // SNo is only the row's position in this result (1, 2, 3...), not a database
                    // key; ID carries the table's id.
                    U.SNo = (i + 1);
                    U.ID = dt.Rows[i]["id"].ToString();
                    U.UHID = dt.Rows[i]["UHID"].ToString();
                    U.Name = dt.Rows[i]["Name"].ToString();
                    U.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                    U.Room = dt.Rows[i]["Room"].ToString();
                    U.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();
                    U.Patient_Type = dt.Rows[i]["Patient_Type"].ToString();
                    U.Food_Date1 = dt.Rows[i]["Food_Date"].ToString();
                    // DateTime.Parse reads the column's ToString output under the current culture.
                    // A NULL column gives "", which throws FormatException, and the catch below
                    // rethrows it to the caller.
                    DateTime s = DateTime.Parse(dt.Rows[i]["Food_Date"].ToString());
                    // Day and month get leading zeros: day 5 of month 3 renders as "05/03/"
                    // followed by the four-digit year.
                    U.Food_Date = s.ToString("dd/MM/yyyy");
                    U.Order_Taken_By = dt.Rows[i]["Order_Taken_By"].ToString();
                    DateTime time = DateTime.Parse(dt.Rows[i]["Order_Taken_Time"].ToString());
                    // hh is the 12-hour clock and tt the AM/PM designator, so 14:05 renders as
                    // "02:05 PM" in cultures using that designator.
                    U.Order_Taken_Time = time.ToString("dd/MM/yyyy hh:mm tt");
                    U.Status = dt.Rows[i]["Status"].ToString();
                    vList.Add(U);
                }
                Conn.Close();

            }
            catch (Exception Ex)
            {
                throw;

            }
            return vList;
        }
        /// <summary>
        /// Lists one patient's attender food orders for a given date, across every session, matched
        /// on UHID, Patient_Type and the exact date string.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Order_Details_by_Individual_Without_Session")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Details_by_Individual_Without_Session(FoodModel q)
        {
            List<FoodModel> vList = new List<FoodModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                Conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand comd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Food_Date=@Food_Date and UHID=@UHID and Patient_Type=@Patient_Type", Conn);
                comd.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                comd.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                comd.Parameters.AddWithValue("@Patient_Type", q.Patient_Type ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(comd);
                DataSet dtset = new DataSet();
                da.Fill(dtset, "food_order_details");
                dt = dtset.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel U = new FoodModel();
                    U.SNo = (i + 1);
                    U.UHID = dt.Rows[i]["UHID"].ToString();
                    U.Name = dt.Rows[i]["Name"].ToString();
                    U.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                    U.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();
                    U.Patient_Type = dt.Rows[i]["Patient_Type"].ToString();
                    // The IsJainFood column is exposed to clients as Jain_Food, copied as text.
                    U.Jain_Food = dt.Rows[i]["IsJainFood"].ToString();
                    U.Food_Date1 = dt.Rows[i]["Food_Date"].ToString();
                    DateTime s = DateTime.Parse(dt.Rows[i]["Food_Date"].ToString());
                    U.Food_Date = s.ToString("dd/MM/yyyy");
                    U.Food_Session = dt.Rows[i]["Session"].ToString();
                    U.Order_Details = dt.Rows[i]["Order_Details"].ToString();
                    U.Order_Remarks = dt.Rows[i]["Order_Remarks"].ToString();
                    U.Qty = dt.Rows[i]["Qty"].ToString();
                    U.Ordered_By = dt.Rows[i]["Ordered_By"].ToString();
                    // Order_Taken_By is filled from the same Ordered_By column, so both fields
                    // carry the same value. Order_Taken_Time likewise comes from Ordered_Time.
                    U.Order_Taken_By = dt.Rows[i]["Ordered_By"].ToString();
                    DateTime time = DateTime.Parse(dt.Rows[i]["Ordered_Time"].ToString());
                    U.Order_Taken_Time = time.ToString("dd/MM/yyyy hh:mm tt");
                    vList.Add(U);
                }
                Conn.Close();

            }
            catch (Exception Ex)
            {
                throw;
            }
            return vList;
        }
        /// <summary>
        /// Same table as the method above, but the date is the MySQL server's CURRENT_DATE, not one
        /// sent by the client. Only identity, diet and ward fields are returned.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Order_Details_for_Individual")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Details_for_Individual(FoodModel q)
        {
            List<FoodModel> vList = new List<FoodModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                Conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand comd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where UHID=@UHID and Food_Date=(Select Current_Date()) and Patient_Type=@Patient_Type", Conn);
                comd.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                comd.Parameters.AddWithValue("@Patient_Type", q.Patient_Type ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(comd);
                DataSet dtset = new DataSet();
                da.Fill(dtset, "food_order_details");
                dt = dtset.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel U = new FoodModel();
                    U.UHID = dt.Rows[i]["UHID"].ToString();
                    U.Name = dt.Rows[i]["Name"].ToString();
                    // Unlike the other readers, Food_Date is returned as the column's raw ToString
                    // text, without dd/MM/yyyy formatting, and no SNo is set.
                    U.Food_Date = dt.Rows[i]["Food_Date"].ToString();
                    U.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                    U.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();
                    vList.Add(U);
                }
                Conn.Close();

            }
            catch (Exception Ex)
            {
                throw;
            }
            return vList;
        }
        /// <summary>
        /// Edits one attender food order by id and then records the change in
        /// food_order_editing_details. The two statements run separately, without a transaction. If
        /// the audit insert fails, the order update has already been written, and the catch still
        /// reports ReturnStatus 0.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Update_Food_Order_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Food_Order_Details(FoodModel q)
        {

            try
            {             
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                MySqlCommand comd;
                MySqlDataReader reader;
                // Patient_Type must match "Attendar Food" exactly. For "Patient Food" the price is
                // cleared. Any other value keeps whatever Food_Price the caller sent.
                if (q.Patient_Type == "Attendar Food")
                {
                    Conn.Open();
                    comd = new MySqlCommand("SELECT * FROM diet.food_master_attender where Food_Menu=@Food_Name", Conn);
                    comd.Parameters.AddWithValue("@Food_Name", q.Food_Name ?? "");
                    reader = comd.ExecuteReader();
                    // The price comes from the attender food master whose Food_Menu equals the new
                    // Food_Name. If several rows match, the last one read wins. If none match, the
                    // caller's Food_Price is kept.
                    while (reader.Read())
                    {
                        q.Food_Price = reader["Price"].ToString();
                    }
                    Conn.Close();
                }
                else if (q.Patient_Type == "Patient Food")
                {
                    q.Food_Price = "";
                }

                // The command reuses the same connection object, which is closed or was never
                // opened at this point, so it is opened again just before execution. q.Qty is
                // written to Modified_Qty. The modification time is taken from the database
                // server's clock. Edit_Status '1' is the flag Get_Food_Order_Details_Session_Based
                // returns to clients.
                comd = new MySqlCommand("Update diet.attender_food_order_details Set Order_Details=@Food_Name,Price=@Food_Price,Modified_by=@Modified_By,Modified_Qty=@Qty,Modified_Time=(Select current_timestamp()),Modified_Remarks=@Modified_Remarks,Edit_Status='1' where id=@ID", Conn);
                comd.Parameters.AddWithValue("@Food_Name", q.Food_Name ?? "");
                comd.Parameters.AddWithValue("@Food_Price", q.Food_Price ?? "");
                comd.Parameters.AddWithValue("@Modified_By", q.Modified_By ?? "");
                comd.Parameters.AddWithValue("@Qty", q.Qty ?? "");
                comd.Parameters.AddWithValue("@Modified_Remarks", q.Modified_Remarks ?? "");
                // An empty ID matches no row.
                comd.Parameters.AddWithValue("@ID", q.ID ?? "");
                comd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                // The affected-row count in Status is not inspected. ReturnStatus 1 means the
                // statement ran without error, not that a row changed.
                int Status = comd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();

                // The audit row stores Previous_Food and Modified_Food exactly as the caller sends
                // them. These are separate from Food_Name, which drove the update above.
                // Get_Diet_Changed_Information reads these rows back.
                comd = new MySqlCommand("insert into food_order_editing_details (UHID,Name,Ward_Details,Diet_Details,Food_Date,Food_Session,Previous_Food,Modified_Food,Remarks,Modified_By,Modified_Time) values (@UHID,@Name,@Ward_Details,@Diet_Details,@Food_Date,@Food_Session,@Previous_Food,@Modified_Food,@Remarks,@Modified_By,(Select current_timestamp())) ", Conn);
                comd.Parameters.AddWithValue("@UHID", q.UHID ?? "");
                comd.Parameters.AddWithValue("@Name", q.Name ?? "");
                comd.Parameters.AddWithValue("@Ward_Details", q.Ward_Details ?? "");
                comd.Parameters.AddWithValue("@Diet_Details", q.Diet_Details ?? "");
                comd.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                comd.Parameters.AddWithValue("@Food_Session", q.Food_Session ?? "");
                comd.Parameters.AddWithValue("@Previous_Food", q.Previous_Food ?? "");
                comd.Parameters.AddWithValue("@Modified_Food", q.Modified_Food ?? "");
                comd.Parameters.AddWithValue("@Remarks", q.Remarks ?? "");
                comd.Parameters.AddWithValue("@Modified_By", q.Modified_By ?? "");
                comd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                Status = comd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception ex)
            {
                // Any exception from either lookup, update or insert lands here. The model is
                // still returned, possibly with Food_Price already replaced.
                q.ReturnStatus = 0;

            }
            return q;

        }
        /// <summary>
        /// Soft-cancels an attender food order by id. The row stays in the table with Status '-1'
        /// and Delete_Status '1', so readers still return it with those flags.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Update_Food_Order_Details_for_Delete_Process")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Food_Order_Details_for_Delete_Process(FoodModel q)
        {

            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                // The caller's Modified_By and Modified_Remarks are stored as Canceled_By and
                // Cancelled_Remarks. The cancel time comes from the database server.
                MySqlCommand comd = new MySqlCommand("Update diet.attender_food_order_details Set Status='-1',Canceled_By=@Modified_By,Canceled_Time=(Select current_timestamp()),Cancelled_Remarks=@Modified_Remarks,Delete_Status='1' where id=@ID", Conn);
                comd.Parameters.AddWithValue("@Modified_By", q.Modified_By ?? "");
                comd.Parameters.AddWithValue("@Modified_Remarks", q.Modified_Remarks ?? "");
                comd.Parameters.AddWithValue("@ID", q.ID ?? "");
                comd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                int Status = comd.ExecuteNonQuery();
                // ReturnStatus is set only after the statement runs. On an exception the catch
                // leaves it as the caller sent it.
                q.ReturnStatus = 1;
                Conn.Close();
            }
            catch (Exception ex)
            {

            }
            return q;

        }
        /// <summary>
        /// Lists attender orders for one date, either across all sessions or for a single session.
        /// The GROUP BY on UHID, Session and Patient_Type makes each combination appear once. The
        /// non-grouped columns come from one row of each group as MySQL picks it.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Order_Details_Session_Based")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Details_Session_Based(FoodModel q)
        {
            List<FoodModel> vList = new List<FoodModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand comd;
                // A null or empty Food_Session selects the all-sessions query. Any other value
                // filters by that exact session.
                if (q.Food_Session == null || q.Food_Session == "")
                {
                    comd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Food_Date=@Food_Date group by UHID,Session,Patient_Type", Conn);
                    comd.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                    MySqlDataAdapter da = new MySqlDataAdapter(comd);
                    Conn.Open();
                    DataSet dtset = new DataSet();
                    da.Fill(dtset, "food_order_details");
                    dt = dtset.Tables[0];
                    // The DataTable holds the rows after Fill, so the connection can be closed
                    // before the loop.
                    Conn.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel U = new FoodModel();
                        U.SNo = (i + 1);
                        U.ID = dt.Rows[i]["id"].ToString();
                        U.UHID = dt.Rows[i]["UHID"].ToString();
                        U.Name = dt.Rows[i]["Name"].ToString();
                        U.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                        U.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();
                        U.Room = dt.Rows[i]["Room"].ToString();
                        U.Food_Date1 = dt.Rows[i]["Food_Date"].ToString();
                        U.Patient_Type = dt.Rows[i]["Patient_Type"].ToString();
                        DateTime s = DateTime.Parse(dt.Rows[i]["Food_Date"].ToString());
                        U.Food_Date = s.ToString("dd/MM/yyyy");
                        U.Food_Session = dt.Rows[i]["Session"].ToString();
                        // The Status column, which cancellation sets to '-1', is exposed as
                        // Billing_Status.
                        U.Billing_Status = dt.Rows[i]["Status"].ToString();
                        U.Bill_No = dt.Rows[i]["Bill_No"].ToString();
                        U.Delete_Status = dt.Rows[i]["Delete_Status"].ToString();
                        U.Edit_Status = dt.Rows[i]["Edit_Status"].ToString();
                        U.Modified_Qty = dt.Rows[i]["Modified_Qty"].ToString();
                        vList.Add(U);
                    }
                }
                else
                {
                    // This session-filtered branch does not copy Room, Bill_No or Edit_Status, so
                    // those fields stay at their defaults in its results.
                    comd = new MySqlCommand("SELECT * FROM diet.attender_food_order_details where Food_Date=@Food_Date and Session=@Food_Session group by UHID,Session,Patient_Type", Conn);
                    comd.Parameters.AddWithValue("@Food_Date", q.Food_Date ?? "");
                    comd.Parameters.AddWithValue("@Food_Session", q.Food_Session ?? "");
                    MySqlDataAdapter da = new MySqlDataAdapter(comd);
                    Conn.Open();
                    DataSet dtset = new DataSet();
                    da.Fill(dtset, "food_order_details");
                    dt = dtset.Tables[0];
                    Conn.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel U = new FoodModel();
                        U.SNo = (i + 1);
                        U.ID = dt.Rows[i]["id"].ToString();
                        U.UHID = dt.Rows[i]["UHID"].ToString();
                        U.Name = dt.Rows[i]["Name"].ToString();
                        U.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                        U.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();                        
                        U.Food_Date1 = dt.Rows[i]["Food_Date"].ToString();
                        U.Patient_Type = dt.Rows[i]["Patient_Type"].ToString();
                        DateTime s = DateTime.Parse(dt.Rows[i]["Food_Date"].ToString());
                        U.Food_Date = s.ToString("dd/MM/yyyy");
                        U.Food_Session = dt.Rows[i]["Session"].ToString();
                        U.Billing_Status = dt.Rows[i]["Status"].ToString();
                        U.Delete_Status = dt.Rows[i]["Delete_Status"].ToString();
                        U.Modified_Qty = dt.Rows[i]["Modified_Qty"].ToString();
                        vList.Add(U);
                    }
                }

            }
            catch (Exception Ex)
            {
                throw;
            }
            return vList;
        }
        /// <summary>
        /// Checks a login against the user table of a separate database. Exactly one matching
        /// account counts as success. It must be unblocked, have the given password, and have
        /// Diet_Module '1', '2' or '3'. A count of 0 or more than 1 returns "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/LoginCheck_Diet")]
        [ActionName("CurrentMonth")]
        public FoodModel LoginCheck_Diet(FoodModel job)
        {
            MySqlDataReader reader;
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=helpdesk_it"));
            MySqlCommand comd = new MySqlCommand();
            // The password is compared as sent against the stored column value.
            comd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Diet_Module='1' or Diet_Module='2' or Diet_Module='3')", con);
            comd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
            comd.Parameters.AddWithValue("@Password", job.Password ?? "");
            comd.CommandType = System.Data.CommandType.Text;
            // The open and count run before the try block, so connection or query errors propagate
            // to the caller instead of setting ReturnStatus.
            con.Open();
            object obj = comd.ExecuteScalar();
            // COUNT(*) returns a row, but a null scalar is still mapped to 0 so the conversion
            // below gets "0".
            if (obj == null) obj = 0;
            con.Close();
            try
            {
                int Result = System.Convert.ToInt32(obj.ToString());
                if (Result == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile is looked up by username alone. If several rows share it, the
                    // last one read supplies the name, module level and department.
                    comd = new MySqlCommand("Select * from userdetails_complaint where username=@UserName", con);
                    comd.Parameters.AddWithValue("@UserName", job.UserName ?? "");
                    con.Open();
                    reader = comd.ExecuteReader();
                    while (reader.Read())
                    {
                        job.EmpName = reader["empname"].ToString();
                        // The Diet_Module value ('1', '2' or '3' after the check above) is
                        // returned to clients as AdminPriority.
                        job.AdminPriority = reader["Diet_Module"].ToString();
                        job.Department = reader["Department"].ToString();
                    }
                    con.Close();                    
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
            return job;
        }
        /// <summary>
        /// Sets a new password for every user row whose username matches, in the separate user
        /// database.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public TicketModel ChangePasswordDetails(TicketModel lic)
        {
            try
            {
                MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=helpdesk_it"));

                MySqlCommand comd = new MySqlCommand("Update userdetails_complaint set Password=@newpassword where username=@UserName", Conn);
                comd.Parameters.AddWithValue("@newpassword", lic.newpassword ?? "");
                comd.Parameters.AddWithValue("@UserName", lic.UserName ?? "");
                comd.CommandType = System.Data.CommandType.Text;
                Conn.Open();
                int Status = comd.ExecuteNonQuery();
                // ReturnStatus and the success message follow any error-free execution. The
                // affected-row count in Status is not examined, so an unknown username also
                // reports success. On an exception, the caught error leaves both fields as sent.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";                
                Conn.Close();              
            }
            catch (Exception ex)
            {

            }
            return lic;

        }
        /// <summary>
        /// Reads the audit rows written by Update_Food_Order_Details whose modification date equals
        /// q.Modified_Time. For the DATE() comparison to match, the input must be a date string
        /// MySQL compares to a date, such as year-month-day.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Diet_Changed_Information")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Diet_Changed_Information(FoodModel q)
        {
            List<FoodModel> vList = new List<FoodModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                Conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand comd = new MySqlCommand("SELECT * FROM diet.food_order_editing_details where Date(Modified_Time)=@Modified_Time", Conn);
                comd.Parameters.AddWithValue("@Modified_Time", q.Modified_Time ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(comd);
                DataSet dtset = new DataSet();
                da.Fill(dtset, "food_order_details");
                dt = dtset.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel U = new FoodModel();
                    U.SNo = (i + 1);
                    U.UHID = dt.Rows[i]["UHID"].ToString();
                    U.Name = dt.Rows[i]["Name"].ToString();
                    U.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                    // The audit column Diet_Details is exposed as Diet_Order, matching the field
                    // name the order readers use.
                    U.Diet_Order = dt.Rows[i]["Diet_Details"].ToString();                    
                    U.Food_Date1 = dt.Rows[i]["Food_Date"].ToString();
                    DateTime s = DateTime.Parse(dt.Rows[i]["Food_Date"].ToString());
                    U.Food_Date = s.ToString("dd/MM/yyyy");
                    U.Food_Session = dt.Rows[i]["Food_Session"].ToString();
                    U.Previous_Food = dt.Rows[i]["Previous_Food"].ToString();
                    U.Modified_Food = dt.Rows[i]["Modified_Food"].ToString();
                    U.Remarks = dt.Rows[i]["Remarks"].ToString();
                    U.Modified_By = dt.Rows[i]["Modified_By"].ToString();
                    DateTime time = DateTime.Parse(dt.Rows[i]["Modified_Time"].ToString());
                    // Each returned object gets its own formatted timestamp. The input q is not
                    // changed.
                    U.Modified_Time = time.ToString("dd/MM/yyyy hh:mm tt");
                    vList.Add(U);
                }
                Conn.Close();

            }
            catch (Exception Ex)
            {
                throw;
            }
            return vList;
        }
        /// <summary>
        /// Lists the rooms of one ward from a different database, restricted by the fixed locname
        /// value in the query.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Room_Information")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Room_Information(FoodModel q)
        {
            List<FoodModel> vList = new List<FoodModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.10;user id=his_reader;password=<password>;database=HIS"));
            try
            {
                Conn.Open();
                DataTable dt = new DataTable();
                // No grouping or DISTINCT is applied, so a room appears once per matching row and
                // can repeat.
                MySqlCommand comd = new MySqlCommand("SELECT room  FROM `inpatient expenses` WHERE locname='VALRALIN' AND Ward=@Ward_Details", Conn);
                comd.Parameters.AddWithValue("@Ward_Details", q.Ward_Details ?? "");
                MySqlDataAdapter da = new MySqlDataAdapter(comd);
                DataSet dtset = new DataSet();
                da.Fill(dtset, "food_order_details");
                dt = dtset.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel U = new FoodModel();
                    U.SNo = (i + 1);
                    U.Room = dt.Rows[i]["room"].ToString();
                    vList.Add(U);
                }
                Conn.Close();

            }
            catch (Exception Ex)
            {
                throw;
            }
            return vList;
        }
        /// <summary>
        /// Lists the wards under the same fixed locname, one per ward thanks to GROUP BY, in
        /// ascending order.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Ward_Information")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Ward_Information(FoodModel q)
        {
            List<FoodModel> vList = new List<FoodModel>();
            MySqlConnection Conn = new MySqlConnection(CommonClass.getconnection("server=203.0.113.10;user id=his_reader;password=<password>;database=HIS"));
            try
            {
                Conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand comd = new MySqlCommand("SELECT ward  FROM `inpatient expenses` WHERE locname='VALRALIN'  GROUP BY Ward ORDER BY ward", Conn);
                MySqlDataAdapter da = new MySqlDataAdapter(comd);
                DataSet dtset = new DataSet();
                da.Fill(dtset, "food_order_details");
                dt = dtset.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel U = new FoodModel();
                    U.SNo = (i + 1);
                    // DataRow column lookup is case-insensitive when names do not differ only by
                    // case, so "Ward" finds the selected ward column.
                    U.Ward_Details = dt.Rows[i]["Ward"].ToString();
                    vList.Add(U);
                }
                Conn.Close();

            }
            catch (Exception Ex)
            {
                throw;
            }
            return vList;
        }
    }
}
