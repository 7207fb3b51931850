/*
 * Exposes HTTP POST endpoints over MySQL for a diet ordering workflow. They read and advance a
 * bill's print count, maintain steward names, approve deletions and quantity edits of food orders,
 * summarise today's orders, and list floors, wards, rooms and patients. Each action builds its own
 * connection from a literal passed through CommonClass.getconnection and runs one parameterised
 * statement or stored procedure. It then maps DataTable rows into FoodModel objects, or echoes the
 * request model back with ReturnStatus set. Patient and ward rows come from the HIS database,
 * while orders, stewards and the current patient list are in the diet database. Apart from
 * Insert_Current_Patient_Details, every action catches all exceptions and returns the list or
 * model as it stood when the failure happened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using MySql.Data.MySqlClient;
using System.Web.Http.Cors;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    public partial class DietController : ApiController
    {
      /// <summary>
      /// Returns the print state of a bill so a client can tell how many times it has been printed
      /// before calling Update_Print_Status.
      /// </summary>
      [HttpPost]
        [Route("api/Diet/Get_Print_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Print_Details(FoodModel q)
        {
            List<FoodModel> vfromhistory = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                con.Open();
                DataTable dt = new DataTable();
                // The filter is only on Bill_No, so a bill stored as several order rows yields one
                // entry per row, and an unknown bill yields an empty list.
                MySqlCommand cmd = new MySqlCommand("SELECT Print_Status FROM diet.attender_food_order_details where Bill_No=@billno",con);
                cmd.Parameters.AddWithValue("@billno", q.Bill_No);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet dss = new DataSet();
                da.Fill(dss, "food_order_details");
                dt = dss.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel scl = new FoodModel();
                    // Only Print_Status is filled in each returned model; a NULL column becomes an
                    // empty string through ToString on DBNull.
                    scl.Print_Status = dt.Rows[i]["Print_Status"].ToString();
                    vfromhistory.Add(scl);
                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return vfromhistory;
        }
      /// <summary>
      /// Advances a bill's print counter by one step and stamps who printed it and when, using the
      /// current status the client sends rather than re-reading it.
      /// </summary>
      [HttpPost]
        [Route("api/Diet/Update_Print_Status")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Print_Status(FoodModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
              
                // The incoming status picks the step: "0" writes Print1 and sets status '1', "1"
                // writes Print2 and sets '2', "2" writes Print3 and sets '3'. For example, a
                // client that read "1" from Get_Print_Details and sends it back records the second
                // print under Print2. Any other value, including "3" or null, matches no branch,
                // runs no SQL and returns q unchanged.
                if (q.Print_Status=="0")
                {
                    // The timestamp comes from the database server, not the web server, and every
                    // row with this Bill_No is updated together.
                    String query = "Update attender_food_order_details set Print_Status='1',Print1=@printby,Print1_Time=(Select current_timestamp()) where Bill_No=@billno";
                    MySqlCommand cmd = new MySqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("@printby", q.Print_By);
                    cmd.Parameters.AddWithValue("@billno", q.Bill_No);
                    cmd.CommandType = CommandType.Text;
                    conn.Open();
                    int i = cmd.ExecuteNonQuery();
                    // ReturnStatus is set to 1 once ExecuteNonQuery returns, even when no row had
                    // the given Bill_No; the affected count in i is not checked.
                    q.ReturnStatus = 1;
                    conn.Close();
                }
               else if (q.Print_Status == "1")
                {
                    String query = "Update attender_food_order_details set Print_Status='2',Print2=@printby,Print2_Time=(Select current_timestamp()) where Bill_No=@billno";
                    MySqlCommand cmd = new MySqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("@printby", q.Print_By);
                    cmd.Parameters.AddWithValue("@billno", q.Bill_No);
                    cmd.CommandType = CommandType.Text;
                    conn.Open();
                    int i = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    conn.Close();
                }
               else if (q.Print_Status == "2")
                {
                    // This is the last step of the chain; a bill already at status "3" cannot be
                    // advanced further by this method.
                    String query = "Update attender_food_order_details set Print_Status='3',Print3=@printby,Print3_Time=(Select current_timestamp()) where Bill_No=@billno";
                    MySqlCommand cmd = new MySqlCommand(query, conn);
                    cmd.Parameters.AddWithValue("@printby", q.Print_By);
                    cmd.Parameters.AddWithValue("@billno", q.Bill_No);
                    cmd.CommandType = CommandType.Text;
                    conn.Open();
                    int i = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    conn.Close();
                }
                
            }
            catch (Exception ex)
            {
            }
            return q;
        }
        /// <summary>
        /// Renames one steward row chosen by ID and echoes the request back with ReturnStatus 1 on
        /// success, or with the caller's ReturnStatus on failure.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Update_Steward_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Steward_Details(FoodModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));


                // An ID that matches nothing updates zero rows but still reports ReturnStatus 1.
                String query = "Update steward_details set Name =@name where id=@id";
                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@name", q.Name);
                cmd.Parameters.AddWithValue("@id", q.ID);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();


            }
            catch (Exception ex)
            {
            }
            return q;
        }
        /// <summary>
        /// Adds a steward with only a Name; any other columns of steward_details take their table
        /// defaults, and this code does not check whether the name already exists.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Add_Steward_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Add_Steward_Details(FoodModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));


                String query = "Insert into steward_details (Name) values (@name) ";
                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@name", q.Name);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
                

            }
            catch (Exception ex)
            {
            }
            return q;
        }
        /// <summary>
        /// Refreshes the diet database's current_patient_list from HIS inpatients, then returns the
        /// patients who have no 'Patient Food' order yet for today and the requested session.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Insert_Current_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Insert_Current_Patient_Details(FoodModel q)
        {
            List<FoodModel> vfromhistory = new List<FoodModel>();
            try
            { 
                // Two connections are used: conn reads from HIS, con writes to and reads from the
                // diet database.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=HIS"));
                
                MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.25.72;user id=root;database=diet"));
                DataTable dt, dt1;
                // Only HIS rows whose locname equals this literal are copied.
                String query = "SELECT *  FROM `inpatient expenses` WHERE locname='VALRALIN'";
                    MySqlDataAdapter hisda = new MySqlDataAdapter(query, conn);
                    DataSet hisds = new DataSet();
                    // The adapter opens the closed HIS connection for Fill and closes it again, so
                    // no explicit Open is needed before this call.
                    hisda.Fill(hisds, "inpatient expenses");
                    dt = hisds.Tables[0];
                    conn.Close();
                // The list is emptied before the copy, so it always holds just the latest HIS
                // snapshot; a failure part way through the inserts leaves it partly filled.
                String deletequery = "truncate table current_patient_list";
                MySqlCommand cmd2 = new MySqlCommand(deletequery, con);
                cmd2.CommandType = CommandType.Text;
                con.Open();
                cmd2.ExecuteNonQuery();
                con.Close();
                    for (int i = 0; i < dt.Rows.Count; i++)
                     {
                        // The insert names no columns, so the table's column order must be uhid,
                        // patient name, room, ward to match these four values.
                        MySqlCommand cmd1 = new MySqlCommand("insert into current_patient_list values (@uhid,@patientname,@room,@ward)", con);
                        cmd1.Parameters.AddWithValue("@uhid", dt.Rows[i]["uhid"].ToString());
                        cmd1.Parameters.AddWithValue("@patientname", dt.Rows[i]["patientname"].ToString());
                        cmd1.Parameters.AddWithValue("@room", dt.Rows[i]["room"].ToString());
                        cmd1.Parameters.AddWithValue("@ward", dt.Rows[i]["ward"].ToString());
                        cmd1.CommandType = CommandType.Text;
                        // The connection is opened and closed around each row, so n HIS rows cost
                        // n separate round trips.
                        con.Open();
                        cmd1.ExecuteNonQuery();
                        con.Close();
                     }



                // Patients are excluded by UHID when any of today's orders is a 'Patient Food'
                // order for the same session. For example, with patients A, B and C listed and
                // only B ordered for @session today, A and C are returned sorted by ward.
                query = "SELECT * FROM diet.current_patient_list where UHID not in (SELECT UHID FROM diet.attender_food_order_details where Food_Date=(Select Current_Date()) and Patient_Type='Patient Food' and Session=@session) order by ward " ;
                con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(query, con);
                    // q.Food_Session must match the Session values stored on the order rows
                    // exactly, or every listed patient is returned.
                    da.SelectCommand.Parameters.AddWithValue("@session", q.Food_Session);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        FoodModel scl = new FoodModel();
                        // SNo is a 1-based running number in ward order, not a database key.
                        scl.SNo = i + 1;
                        scl.UHID = dt.Rows[i]["UHID"].ToString();
                        scl.Name = dt.Rows[i]["patientname"].ToString();
                        scl.Room = dt.Rows[i]["room"].ToString();
                        scl.Ward_Details = dt.Rows[i]["ward"].ToString();
                       
                        vfromhistory.Add(scl);
                    }
                    con.Close();
            }
            catch (Exception ex)
            {
                // Unlike the other actions, failures here are rethrown to the Web API pipeline
                // instead of being turned into an empty result.
                throw;
            }

            return vfromhistory;
        }
        /// <summary>
        /// Builds today's kitchen summary: one row per distinct Order_Details and Session pair,
        /// with counts split by serving setup and diet type.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Food_Order_Summary_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Summary_Details(FoodModel q)
        {
            List<FoodModel> vfromhistory = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();

                // Each COUNT wraps a CASE that yields NULL when its condition fails, and COUNT
                // skips NULLs, so each column counts only the matching rows of its group. Jain
                // columns are counted independently, so one row can add to both a Normal or Low
                // Salt column and a Jain column. For example, a group with two Casserole rows
                // whose Salt_Level contains 'Normal', one of them isJainFood 'Yes', gives
                // Casserole_Normal 2 and Casserole_Jain 1.
                MySqlCommand cmd = new MySqlCommand("SELECT Order_Details,Session," +
                    "COUNT(CASE WHEN (Salt_Level like '%Normal%' and Food_Setup='Casserole') THEN Diet_Order END) AS `Casserole_Normal`," +

                    "COUNT(CASE WHEN (Salt_Level like '%Low Salt%' and Food_Setup='Casserole') THEN Diet_Order END) AS `Casserole_With_out_Salt`," +
                    "COUNT(CASE WHEN (isJainFood='Yes' and Food_Setup='Casserole') THEN isJainFood END) AS `Casserole_Jain`," +
                    "COUNT(CASE WHEN(Diet_Order like '%Normal%' and Food_Setup = 'CompartmentTray') THEN Diet_Order END) AS `CompartmentTray_Normal`, " +

                    "COUNT(CASE WHEN(Diet_Order like '%low salt%' and Food_Setup = 'CompartmentTray') THEN Diet_Order END) AS `CompartmentTray_With_out_Salt`, " +

                    "COUNT(CASE WHEN(isJainFood = 'Yes' and Food_Setup = 'CompartmentTray') THEN isJainFood END) AS `CompartmentTray_Jain` " +

                    "FROM diet.attender_food_order_details " +
                    "where Food_Date = (Select Current_Date()) "+
                    "group by Order_Details,Session "+
                    "order by Session ", con);
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "attender_food_order_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel scl = new FoodModel();
                    // SNo follows the Session ordering of the query, starting at 1.
                    scl.SNo = i + 1;
                    scl.Food_Name = dt.Rows[i]["Order_Details"].ToString();
                    scl.Food_Session = dt.Rows[i]["Session"].ToString();
                    // The counts are passed on as strings; a group with no match in a column gives
                    // "0", not an empty string.
                    scl.Casserole_Normal= dt.Rows[i]["Casserole_Normal"].ToString();
                    scl.Casserole_With_out_Salt = dt.Rows[i]["Casserole_With_out_Salt"].ToString();
                    scl.Casserole_Jain = dt.Rows[i]["Casserole_Jain"].ToString();
                    scl.CompartmentTray_Normal = dt.Rows[i]["CompartmentTray_Normal"].ToString();
                    scl.CompartmentTray_With_out_Salt = dt.Rows[i]["CompartmentTray_With_out_Salt"].ToString();
                    scl.CompartmentTray_Jain = dt.Rows[i]["CompartmentTray_Jain"].ToString();
                    vfromhistory.Add(scl);
                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return vfromhistory;
        }
        /// <summary>
        /// Marks one order row, chosen by ID, as approved for deletion by setting Delete_Status '2'
        /// and recording the approver and server time.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Update_Approval_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Approval_Details(FoodModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));


                // The row is only flagged; nothing is removed here, and an unknown ID still
                // returns ReturnStatus 1.
                String query = "Update attender_food_order_details set Delete_Status ='2',Approved_By=@approvedby,Approval_Time=(Select Current_Timestamp()) where id=@id";
                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@approvedby", q.Approved_By);
                cmd.Parameters.AddWithValue("@id", q.ID);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();


            }
            catch (Exception ex)
            {
            }
            return q;
        }
        /// <summary>
        /// Approves a pending quantity edit on one order row: it sets Edit_Status '2', records the
        /// approver and time, and replaces Qty with the client's Modified_Qty.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Update_Edit_Approval_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Edit_Approval_Details(FoodModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));


                // Qty is overwritten with whatever Modified_Qty holds, so the caller must send the
                // new quantity, not a difference.
                String query = "Update attender_food_order_details set Edit_Status ='2',Edit_Approved_By=@approvedby,Edit_Approved_Time=(Select Current_Timestamp()),Qty=@qty where id=@id";
                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@approvedby", q.Approved_By);
                cmd.Parameters.AddWithValue("@qty", q.Modified_Qty);
                cmd.Parameters.AddWithValue("@id", q.ID);
                cmd.CommandType = CommandType.Text;
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();


            }
            catch (Exception ex)
            {
            }
            return q;
        }
        /// <summary>
        /// Lists the distinct floor identifiers from floor_master, numbered from 1 in the order the
        /// database returns them.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Floor_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Floor_Details(FoodModel q)
        {
            List<FoodModel> vfromhistory = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select distinct Floor_ID from floor_master", con);
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The DataSet table name is only a label; the rows are read back through
                // Tables[0].
                da.Fill(ds, "food_menu_master");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel scl = new FoodModel();
                    scl.SNo = i + 1;
                    scl.Floor = dt.Rows[i]["Floor_ID"].ToString();
                    vfromhistory.Add(scl);
                }
                con.Close();
            }
            catch (Exception ex)
            {
            }
            return vfromhistory;
        }
        /// <summary>
        /// Lists occupied rooms for one floor code by reading HIS inpatient rows whose ward is in a
        /// fixed list for that code.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Ward_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Ward_Details(FoodModel q)
        {
            List<FoodModel> vfromhistory = new List<FoodModel>();
            MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=<password>;database=HIS"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd;

                // Recognised codes are "G", "2", "3", "4", "6", "7", "8", "9", "10" and "11". Any
                // other code, such as "5", matches no branch, leaves dt as the empty table created
                // above, and returns an empty list.
                if (q.Ward_Details == "G")//Ground
                {
                    // Ward names are compared by exact string equality in SQL, so each literal,
                    // including doubled spaces in some names, must match the HIS ward text as
                    // stored.
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('ER WARD - GROUND FLOOR') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if(q.Ward_Details=="2")
                {
                    cmd= new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('CHEMOTHERAPY','GASTROENTEROLOGY','RENAL UNIT') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if(q.Ward_Details=="3")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('BMT','CATH RECOVERY CATH','CARDIO THORACIC ICU (CTVS ICU)','CHEMOTHERAPY DAYCARE','CORONARY CARE UNIT (CCU)','COVID DAYCARE','HIGH DEPENDENCY UNIT','ISOLATION ICU','MEDICAL INTENSIVE CARE UNIT (MICU)','PEDIATRIC ICU (PICU)') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if(q.Ward_Details=="4")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('PRE OPERATIVE WARD','POST OPERATIVE WARD','POST ANESTHESIA CARE UNIT (PACU)','POST SURGICAL ICU (PSICU)') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if(q.Ward_Details=="6")
                {
                     cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('NEONATAL ICU','HLT-STEP DOWN','PRE LABOUR ROOM','POST OP-WARD','PRE OP-WARD','B TYPE 6TH NORTH','A TYPE 6TH NORTH','HEART AND LUNG TRANSPLANT ICU','PREPARATION ROOM','DELIVERY ROOM') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();

                }
                else if(q.Ward_Details=="7")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('TRIPLE SHARE 7TH SOUTH','GW 4B 7TH SOUTH','GW 6 BEDS 7TH SOUTH','GW 4B 7TH NORTH') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if(q.Ward_Details=="8")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('A TYPE 8TH NORTH','B TYPE 8TH NORTH','B TYPE 8TH SOUTH','C TYPE 8TH SOUTH','LIVER TRANSPLANT ICU (LTICU/HDU)','TWIN SHARE 8TH SOUTH','TWIN SHARE 8TH WEST') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if(q.Ward_Details=="9")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('A TYPE 9TH NORTH','B TYPE 9TH NORTH','C TYPE 9TH SOUTH','ECMO ICU','TWIN SHARE 9TH SOUTH') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if(q.Ward_Details=="10")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('ISOLATION WARD 10TH SOUTH','B TYPE  10TH NORTH','B TYPE 10TH WEST','A TYPE 10TH WEST') order by ward,room", con);
                    con.Open();
                    // Only this floor's query sets a command timeout, of 120 seconds; the other
                    // branches use the provider default.
                    cmd.CommandTimeout = 120;
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }
                else if(q.Ward_Details=="11")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('SUITE  11TH NORTH','SUITE  11TH SOUTH','SUITE  11TH WEST') order by ward,room", con);
                    con.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    con.Close();
                }


                // Each row gives one entry with Room and Ward, ordered by ward and room as in the
                // SQL.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel scl = new FoodModel();
                    scl.SNo = i + 1;
                    scl.Room = dt.Rows[i]["room"].ToString();
                    scl.Ward_Details = dt.Rows[i]["Ward"].ToString();
                    vfromhistory.Add(scl);
                }
            }
            catch (Exception ex)
            {
            }
            return vfromhistory;
        }
        /// <summary>
        /// Returns order lines for one room and ward from the stored procedure
        /// Get_Food_Order_Details_Room_Wise, numbered from 1.
        /// </summary>
        [HttpPost]
        [Route("api/Diet/Get_Food_Order_Details__Ward_Wise_Session_Based")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Details__Ward_Wise_Session_Based(FoodModel q)
        {
            List<FoodModel> vfromhistory = new List<FoodModel>();
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Get_Food_Order_Details_Room_Wise", conn);
                // The parameter names must match the procedure's parameter names, since the call
                // uses CommandType.StoredProcedure.
                cmd.Parameters.Add("RoomNo", MySqlDbType.VarChar).Value = q.Room;
                cmd.Parameters.Add("Ward_Details", MySqlDbType.VarChar).Value = q.Ward_Details;
                cmd.CommandType = CommandType.StoredProcedure;
                MySqlDataAdapter adapter = new MySqlDataAdapter();
                DataSet dssd = new DataSet();
                adapter.SelectCommand = cmd;
                // Fill opens the closed connection for the call and closes it afterwards; the
                // Close that follows has no further effect.
                adapter.Fill(dssd);
                dt = dssd.Tables[0];
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    FoodModel scl = new FoodModel();
                    scl.SNo = i + 1;
                    scl.UHID = dt.Rows[i]["UHID"].ToString();
                    scl.Name = dt.Rows[i]["Name"].ToString();
                    scl.Ward_Details = dt.Rows[i]["Ward_Details"].ToString();
                    scl.Room = dt.Rows[i]["Room"].ToString();
                    // The procedure's result must include columns named "Patient Food", "Food
                    // Session" and "Status"; a missing column throws, and the catch then returns
                    // the entries mapped so far.
                    scl.Patient_Type = dt.Rows[i]["Patient Food"].ToString();
                    scl.Food_Session = dt.Rows[i]["Food Session"].ToString();
                    scl.Diet_Order = dt.Rows[i]["Diet_Order"].ToString();
                    scl.Order_Details = dt.Rows[i]["Order_Details"].ToString();
                    scl.Billing_Status = dt.Rows[i]["Status"].ToString();
                    vfromhistory.Add(scl);
                }

            }
            catch (Exception ex)
            {
            }
            return vfromhistory;
        }
    }
}
