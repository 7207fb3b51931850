/*
 * Serves the diet module's POST endpoints over MySQL. They track bill print counts, maintain
 * steward names, approve delete and edit requests on food orders, list floors and wards, and
 * rebuild the list of current patients. Each action builds its own connection and command per
 * request, fills a DataSet, and maps the rows into FoodModel objects, so actions share no state
 * between calls. Two calls must be paired: Get_Print_Details returns a bill's stored Print_Status,
 * and Update_Print_Status expects that value back to advance it. Most actions catch every
 * exception and return what they have built so far, while Insert_Current_Patient_Details rolls
 * back and rethrows.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    public partial class DietPMController : ApiController
    {
        /// <summary>
        /// Returns one FoodModel per row with the given Bill_No, with only Print_Status filled in.
        /// Callers read this value and pass it to Update_Print_Status as the print step to advance
        /// from. A bill with no rows gives an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Print_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Print_Details(FoodModel q)
        {
            List<FoodModel> p = new List<FoodModel>();

            MySqlConnection conn;
            conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            MySqlCommand cmd;
            try
            {
                conn.Open();

                DataTable dt = new DataTable();
                MySqlDataAdapter da;
                DataSet ds;
                // Bill_No is bound as a parameter, so the value is never spliced into the SQL
                // text.
                cmd = new MySqlCommand("SELECT Print_Status FROM diet.attender_food_order_details where Bill_No=@Bill_No", conn);
                cmd.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                da = new MySqlDataAdapter(cmd);
                ds = new DataSet();
                da.Fill(ds, "food_order_details");
                dt = ds.Tables[0];
                // Any other FoodModel fields stay at their defaults, because only Print_Status is
                // selected.
                for (int ss = 0; ss < dt.Rows.Count; ss++)
                {
                    FoodModel food = new FoodModel();
                    food.Print_Status = dt.Rows[ss]["Print_Status"].ToString();
                    p.Add(food);
                }
                conn.Close();
            }
            catch (Exception e)
            {

            }
            // If opening the connection or the query throws, the empty catch lets control reach
            // here, so the caller gets an empty or partly filled list instead of an error.
            return p;
        }


        /// <summary>
        /// Advances a bill's print counter by one step, using the status the client sends rather
        /// than re-reading the stored one. Sending "0" sets Print_Status to '1' and writes Print1
        /// and Print1_Time. Sending "1" moves it to '2' with Print2, and "2" moves it to '3' with
        /// Print3. Any other value, including "3" or null, runs no statement and returns q with
        /// ReturnStatus untouched.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Update_Print_Status")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Print_Status(FoodModel q)
        {
            try
            {
                MySqlConnection conn;
                conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                MySqlCommand cmd;
                // The string comparison is exact, so a value such as " 0" or "00" matches no
                // branch.
                if (q.Print_Status == "0")
                {
                    // The database clock supplies the timestamp, so the application server's time
                    // zone and clock do not affect Print1_Time.
                    cmd = new MySqlCommand("Update attender_food_order_details set Print_Status='1',Print1=@Print_By,Print1_Time=(Select current_timestamp()) where Bill_No=@Bill_No", conn);
                    cmd.Parameters.AddWithValue("@Print_By", q.Print_By);
                    cmd.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                    cmd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    int rows = cmd.ExecuteNonQuery();
                    // ReturnStatus is set to 1 once ExecuteNonQuery returns, whether or not any
                    // row matched Bill_No. The affected-row count is not checked.
                    q.ReturnStatus = 1;
                    conn.Close();
                }
                else if (q.Print_Status == "1")
                {
                    // Second print: same shape as the first branch, writing to the Print2 columns.
                    // Example: a bill fetched with Print_Status "1" ends with Print_Status '2',
                    // Print2 set to Print_By and Print2_Time set to now.
                    cmd = new MySqlCommand("Update attender_food_order_details set Print_Status='2',Print2=@Print_By,Print2_Time=(Select current_timestamp()) where Bill_No=@Bill_No", conn);
                    cmd.Parameters.AddWithValue("@Print_By", q.Print_By);
                    cmd.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                    cmd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    int rows = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    conn.Close();
                }
                else if (q.Print_Status == "2")
                {
                    // Third print, the last step; a later call with "3" falls through every branch
                    // and changes nothing.
                    cmd = new MySqlCommand("Update attender_food_order_details set Print_Status='3',Print3=@Print_By,Print3_Time=(Select current_timestamp()) where Bill_No=@Bill_No", conn);
                    cmd.Parameters.AddWithValue("@Print_By", q.Print_By);
                    cmd.Parameters.AddWithValue("@Bill_No", q.Bill_No);
                    cmd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    int rows = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    conn.Close();
                }
            }
            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Renames the steward_details row whose id equals q.ID and echoes q back with ReturnStatus
        /// 1 when the statement runs. An unknown ID updates nothing but still reports 1.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Update_Steward_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Steward_Details(FoodModel q)
        {
            try
            {
                MySqlConnection conn;
                conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                MySqlCommand cmd;
                cmd = new MySqlCommand("Update steward_details set Name =@Name where id=@ID", conn);
                cmd.Parameters.AddWithValue("@Name", q.Name);
                cmd.Parameters.AddWithValue("@ID", q.ID);
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int rows = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Inserts a steward_details row with only Name supplied. q is returned with ReturnStatus 1
        /// once the insert executes, and q.ID is not filled with any new key.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Add_Steward_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Add_Steward_Details(FoodModel q)
        {
            try
            {
                MySqlConnection conn;
                conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                MySqlCommand cmd;
                cmd = new MySqlCommand("Insert into steward_details (Name) values (@Name) ", conn);
                cmd.Parameters.AddWithValue("@Name", q.Name);
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int rows = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return q;
        }




        /// <summary>
        /// Replaces current_patient_list with a fresh copy of the HIS inpatient rows, then returns
        /// the patients who have no 'Patient Food' order for today in the requested session,
        /// numbered from 1 and sorted by ward. Unlike the other actions, a failure here rolls back
        /// and propagates to the caller.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Insert_Current_Patient_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Insert_Current_Patient_Details(FoodModel q)
        {
            List<FoodModel> p = new List<FoodModel>();
            // Declared outside the try so that the catch can see whether a transaction is still
            // open.
            MySqlTransaction tran = null;

            try
            {
                MySqlConnection conn;
                MySqlConnection conn1;
                // This connection reads the HIS inpatient source; conn1 below writes to the diet
                // database. The two are separate, so the HIS read is not part of the transaction.
                conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=YOUR_PASSWORD;database=HIS"));
                conn1 = new MySqlConnection(CommonClass.getconnection("server=10.10.25.72;user id=root;database=diet"));

                MySqlCommand cmd;
                conn1.Open();
                // The delete and all inserts share this transaction, so readers never see
                // current_patient_list half rebuilt. Either the whole new list commits, or the
                // rollback restores the old one.
                tran = conn1.BeginTransaction();
                cmd = new MySqlCommand("delete from current_patient_list", conn1, tran);
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.ExecuteNonQuery();
                // conn is never opened explicitly: the data adapter opens a closed connection for
                // Fill and closes it again afterwards.
                cmd = new MySqlCommand("SELECT *  FROM `inpatient expenses` WHERE locname='VALRALIN'", conn);

                MySqlDataAdapter da;
                DataSet ds;
                da = new MySqlDataAdapter(cmd);
                ds = new DataSet();
                da.Fill(ds, "inpatient expenses");
                DataTable dt = ds.Tables[0];
                // The source rows are already buffered in dt at this point, so the HIS connection
                // can be closed before the inserts run.
                conn.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The VALUES list is positional, so current_patient_list must keep its columns
                    // in the order uhid, patientname, room, ward.
                    cmd = new MySqlCommand("insert into current_patient_list values (@uhid,@patientname,@room,@ward )", conn1, tran);
                    cmd.Parameters.AddWithValue("@uhid", dt.Rows[i]["uhid"].ToString());
                    cmd.Parameters.AddWithValue("@patientname", dt.Rows[i]["patientname"].ToString());
                    cmd.Parameters.AddWithValue("@room", dt.Rows[i]["room"].ToString());
                    cmd.Parameters.AddWithValue("@ward", dt.Rows[i]["ward"].ToString());
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.ExecuteNonQuery();
                }
                // After the commit the list is rebuilt. Clearing tran keeps the catch from calling
                // Rollback on a transaction that has already committed.
                tran.Commit();
                tran = null;
                conn1.Close();
                DataTable dt1 = new DataTable();
                // Filters out any UHID that already has a 'Patient Food' order dated today for the
                // same session. Example: five patients are copied in and two have an order for
                // q.Food_Session today, so three rows come back with SNo 1 to 3.
                cmd = new MySqlCommand("SELECT * FROM diet.current_patient_list where UHID not in (SELECT UHID FROM diet.attender_food_order_details where Food_Date=(Select Current_Date()) and Patient_Type='Patient Food' and Session=@Food_Session) order by ward ", conn1);
                // Food_Session must match the stored Session text exactly, or no orders are
                // excluded.
                cmd.Parameters.AddWithValue("@Food_Session", q.Food_Session);
                conn1.Open();
                MySqlDataAdapter da1;
                DataSet ds1;
                da1 = new MySqlDataAdapter(cmd);
                ds1 = new DataSet();
                da1.Fill(ds1, "food_menu_master");
                dt1 = ds1.Tables[0];

                for (int ss = 0; ss < dt1.Rows.Count; ss++)
                {
                    FoodModel food = new FoodModel();
                    // SNo is a display sequence based on the ordering by ward, not a database key.
                    food.SNo = ss + 1;
                    food.UHID = dt1.Rows[ss]["UHID"].ToString();
                    food.Name = dt1.Rows[ss]["patientname"].ToString();
                    food.Room = dt1.Rows[ss]["room"].ToString();
                    food.Ward_Details = dt1.Rows[ss]["ward"].ToString();
                    p.Add(food);
                }
                conn1.Close();
            }
            catch (Exception e)
            {
                // Rollback runs only if the failure came before the commit. Failures during the
                // read-back after the commit leave the new list in place.
                if (tran != null)
                    tran.Rollback();
                // The exception is rethrown unchanged, so the Web API pipeline produces the error
                // response instead of an empty list.
                throw;
            }
            return p;
        }


        /// <summary>
        /// Builds today's kitchen summary: one row per distinct pair of Order_Details and Session,
        /// ordered by Session, with six counts split by serving setup and diet variant. Results are
        /// always limited to orders whose Food_Date is the current date.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Order_Summary_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Summary_Details(FoodModel q)
        {
            List<FoodModel> p = new List<FoodModel>();

            MySqlConnection conn;
            conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // Each COUNT(CASE WHEN … THEN col END) has no ELSE, so rows that fail the test
                // yield NULL and are not counted. The LIKE tests match substrings, so any value
                // containing 'Normal' counts. The Jain columns are counted independently, so one
                // Jain casserole with normal salt adds to both Casserole_Normal and
                // Casserole_Jain. Example: three casserole rows for an item, two Normal and one
                // Low Salt, one marked Jain, give 2, 1 and 1.
                cmd = new MySqlCommand("SELECT Order_Details,Session,COUNT(CASE WHEN (Salt_Level like '%Normal%' and Food_Setup='Casserole') THEN Diet_Order END) AS `Casserole_Normal`,COUNT(CASE WHEN (Salt_Level like '%Low Salt%' and Food_Setup='Casserole') THEN Diet_Order END) AS `Casserole_With_out_Salt`,COUNT(CASE WHEN (isJainFood='Yes' and Food_Setup='Casserole') THEN isJainFood END) AS `Casserole_Jain`,COUNT(CASE WHEN(Diet_Order like '%Normal%' and Food_Setup = 'CompartmentTray') THEN Diet_Order END) AS `CompartmentTray_Normal`, COUNT(CASE WHEN(Diet_Order like '%low salt%' and Food_Setup = 'CompartmentTray') THEN Diet_Order END) AS `CompartmentTray_With_out_Salt`, COUNT(CASE WHEN(isJainFood = 'Yes' and Food_Setup = 'CompartmentTray') THEN isJainFood END) AS `CompartmentTray_Jain` FROM diet.attender_food_order_details where Food_Date = (Select Current_Date()) group by Order_Details,Session order by Session ", conn);
                conn.Open();
                MySqlDataAdapter da;
                DataSet ds;
                da = new MySqlDataAdapter(cmd);
                ds = new DataSet();
                da.Fill(ds, "attender_food_order_details");
                dt = ds.Tables[0];

                for (int ss = 0; ss < dt.Rows.Count; ss++)
                {
                    FoodModel food = new FoodModel();
                    // Order_Details goes into Food_Name. The counts are carried as strings,
                    // because each column is read with ToString.
                    food.SNo = ss + 1;
                    food.Food_Name = dt.Rows[ss]["Order_Details"].ToString();
                    food.Food_Session = dt.Rows[ss]["Session"].ToString();
                    // Column lookups by name in a DataTable ignore case, but the names must match
                    // the aliases in the SELECT above.
                    food.Casserole_Normal = dt.Rows[ss]["Casserole_Normal"].ToString();
                    food.Casserole_With_out_Salt = dt.Rows[ss]["Casserole_With_out_Salt"].ToString();
                    food.Casserole_Jain = dt.Rows[ss]["Casserole_Jain"].ToString();
                    food.CompartmentTray_Normal = dt.Rows[ss]["CompartmentTray_Normal"].ToString();
                    food.CompartmentTray_With_out_Salt = dt.Rows[ss]["CompartmentTray_With_out_Salt"].ToString();
                    food.CompartmentTray_Jain = dt.Rows[ss]["CompartmentTray_Jain"].ToString();

                    p.Add(food);
                }
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return p;
        }



        /// <summary>
        /// Approves a delete request on the attender_food_order_details row with id q.ID. It sets
        /// Delete_Status to '2' and records the approver and the database time. ReturnStatus
        /// becomes 1 whenever the update executes.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Update_Approval_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Approval_Details(FoodModel q)
        {
            try
            {
                MySqlConnection conn;
                conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                MySqlCommand cmd;
                // Only the status, approver and time change here. The row itself is not removed.
                cmd = new MySqlCommand("Update attender_food_order_details set Delete_Status ='2',Approved_By=@Approved_By,Approval_Time=(Select Current_Timestamp()) where id=@ID", conn);
                cmd.Parameters.AddWithValue("@Approved_By", q.Approved_By);
                cmd.Parameters.AddWithValue("@ID", q.ID);
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int rows = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return q;
        }


        /// <summary>
        /// Approves an edit request on one order row by id. It sets Edit_Status to '2', records the
        /// approver and time, and writes q.Modified_Qty into Qty in the same statement. The
        /// quantity change and the approval therefore happen together.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Update_Edit_Approval_Details")]
        [ActionName("CurrentMonth")]
        public FoodModel Update_Edit_Approval_Details(FoodModel q)
        {
            try
            {
                MySqlConnection conn;
                conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
                MySqlCommand cmd;
                // Qty is overwritten with whatever Modified_Qty holds, including null or an empty
                // value, because no check runs before the update.
                cmd = new MySqlCommand("Update attender_food_order_details set Edit_Status ='2',Edit_Approved_By=@Approved_By,Edit_Approved_Time=(Select Current_Timestamp()),Qty=@Modified_Qty where id=@ID", conn);
                cmd.Parameters.AddWithValue("@Approved_By", q.Approved_By);
                cmd.Parameters.AddWithValue("@Modified_Qty", q.Modified_Qty);
                cmd.Parameters.AddWithValue("@ID", q.ID);
                cmd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int rows = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return q;
        }


        /// <summary>
        /// Lists each distinct Floor_ID from floor_master, numbered from 1 in the order MySQL
        /// returns them, since the query has no ORDER BY.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Floor_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Floor_Details(FoodModel q)
        {
            List<FoodModel> p = new List<FoodModel>();

            MySqlConnection conn;
            conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            MySqlCommand cmd;
            try
            {
                DataTable dt = new DataTable();
                // DISTINCT removes repeated floor ids that appear on several floor_master rows.
                cmd = new MySqlCommand("Select distinct Floor_ID from floor_master", conn);
                conn.Open();
                MySqlDataAdapter da;
                DataSet ds;
                da = new MySqlDataAdapter(cmd);
                ds = new DataSet();
                da.Fill(ds, "food_menu_master");
                dt = ds.Tables[0];

                for (int ss = 0; ss < dt.Rows.Count; ss++)
                {
                    FoodModel food = new FoodModel();
                    // Only Floor holds data; the request body q is not used.
                    food.SNo = ss + 1;
                    food.Floor = dt.Rows[ss]["Floor_ID"].ToString();
                    p.Add(food);
                }
                conn.Close();
            }
            catch (Exception e)
            {

            }
            return p;
        }



        /// <summary>
        /// Maps a floor code in q.Ward_Details to a fixed list of HIS ward names and returns each
        /// inpatient row's room and ward, sorted by ward then room. The recognised codes are "G",
        /// "2", "3", "4", "6", "7", "8", "9", "10" and "11". Any other code runs no query, so dt
        /// stays empty and the result is an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Ward_Details")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Ward_Details(FoodModel q)
        {
            List<FoodModel> p = new List<FoodModel>();

            MySqlConnection conn;
            conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;password=YOUR_PASSWORD;database=HIS"));
            MySqlCommand cmd;
            try
            {
                DataTable dt = new DataTable();

                // Every branch repeats the same open, fill and close steps and differs only in the
                // ward name list. Adding a floor means adding a branch with its exact ward
                // strings, because IN compares whole values, including any double spaces.
                if (q.Ward_Details == "G")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('ER WARD - GROUND FLOOR') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "2")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('CHEMOTHERAPY','GASTROENTEROLOGY','RENAL UNIT') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "3")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('BMT','CATH RECOVERY CATH','CARDIO THORACIC ICU (CTVS ICU)','CHEMOTHERAPY DAYCARE','CORONARY CARE UNIT (CCU)','COVID DAYCARE','HIGH DEPENDENCY UNIT','ISOLATION ICU','MEDICAL INTENSIVE CARE UNIT (MICU)','PEDIATRIC ICU (PICU)') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "4")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('PRE OPERATIVE WARD','POST OPERATIVE WARD','POST ANESTHESIA CARE UNIT (PACU)','POST SURGICAL ICU (PSICU)') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "6")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('NEONATAL ICU','HLT-STEP DOWN','PRE LABOUR ROOM','POST OP-WARD','PRE OP-WARD','B TYPE 6TH NORTH','A TYPE 6TH NORTH','HEART AND LUNG TRANSPLANT ICU','PREPARATION ROOM','DELIVERY ROOM') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "7")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('TRIPLE SHARE 7TH SOUTH','GW 4B 7TH SOUTH','GW 6 BEDS 7TH SOUTH','GW 4B 7TH NORTH') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "8")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('A TYPE 8TH NORTH','B TYPE 8TH NORTH','B TYPE 8TH SOUTH','C TYPE 8TH SOUTH','LIVER TRANSPLANT ICU (LTICU/HDU)','TWIN SHARE 8TH SOUTH','TWIN SHARE 8TH WEST') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "9")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('A TYPE 9TH NORTH','B TYPE 9TH NORTH','C TYPE 9TH SOUTH','ECMO ICU','TWIN SHARE 9TH SOUTH') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "10")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('ISOLATION WARD 10TH SOUTH','B TYPE  10TH NORTH','B TYPE 10TH WEST','A TYPE 10TH WEST') order by ward,room", conn);
                    // Only the "10" query raises the command timeout to 120 seconds; every other
                    // branch uses the default.
                    cmd.CommandTimeout = 120;
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }
                else if (q.Ward_Details == "11")
                {
                    cmd = new MySqlCommand("SELECT * FROM `inpatient expenses` WHERE ward IN ('SUITE  11TH NORTH','SUITE  11TH SOUTH','SUITE  11TH WEST') order by ward,room", conn);
                    conn.Open();
                    MySqlDataAdapter da;
                    DataSet ds;
                    da = new MySqlDataAdapter(cmd);
                    ds = new DataSet();
                    da.Fill(ds, "food_menu_master");
                    dt = ds.Tables[0];
                    conn.Close();
                }

                // SELECT * returns every inpatient column, but only room and ward are copied out.
                // SNo restarts at 1 for each call.
                for (int ss = 0; ss < dt.Rows.Count; ss++)
                {
                    FoodModel food = new FoodModel();
                    food.SNo = ss + 1;
                    food.Room = dt.Rows[ss]["room"].ToString();
                    // "Ward" and "room" differ in case from each other, but DataTable column
                    // lookup ignores case, so both resolve.
                    food.Ward_Details = dt.Rows[ss]["Ward"].ToString();
                    p.Add(food);
                }

            }
            catch (Exception e)
            {

            }
            return p;
        }



        /// <summary>
        /// Runs the stored procedure Get_Food_Order_Details_Room_Wise for one room and ward and
        /// maps each result row to a FoodModel numbered from 1. Nothing is returned if the
        /// procedure fails, because the catch leaves the list empty.
        /// </summary>
        [HttpPost]
        [Route("api/DietPM/Get_Food_Order_Details__Ward_Wise_Session_Based")]
        [ActionName("CurrentMonth")]
        public List<FoodModel> Get_Food_Order_Details__Ward_Wise_Session_Based(FoodModel q)
        {
            List<FoodModel> p = new List<FoodModel>();

            MySqlConnection conn;
            conn = new MySqlConnection(CommonClass.getconnection("server=localhost;user id=root;database=diet"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                // Setting CommandType to StoredProcedure below makes the command text a procedure
                // name rather than SQL.
                cmd = new MySqlCommand("Get_Food_Order_Details_Room_Wise", conn);
                // With StoredProcedure commands, these parameter names must match the procedure's
                // declared parameter names.
                cmd.Parameters.Add("RoomNo", MySqlDbType.VarChar).Value = q.Room;
                cmd.Parameters.Add("Ward_Details", MySqlDbType.VarChar).Value = q.Ward_Details;
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter();
                DataSet ds = new DataSet();
                mySqlDataAdapter.SelectCommand = cmd;
                // The adapter opens the closed connection itself for Fill and closes it
                // afterwards. That is why there is no Open call before this line.
                mySqlDataAdapter.Fill(ds);
                dt = ds.Tables[0];
                conn.Close();

                for (int ss = 0; ss < dt.Rows.Count; ss++)
                {
                    FoodModel food = new FoodModel();
                    food.SNo = ss + 1;
                    food.UHID = dt.Rows[ss]["UHID"].ToString();
                    food.Name = dt.Rows[ss]["Name"].ToString();
                    food.Ward_Details = dt.Rows[ss]["Ward_Details"].ToString();
                    food.Room = dt.Rows[ss]["Room"].ToString();
                    // The procedure returns columns named with spaces ("Patient Food", "Food
                    // Session"); those exact names are read here into Patient_Type and
                    // Food_Session.
                    food.Patient_Type = dt.Rows[ss]["Patient Food"].ToString();
                    food.Food_Session = dt.Rows[ss]["Food Session"].ToString();
                    food.Diet_Order = dt.Rows[ss]["Diet_Order"].ToString();
                    food.Order_Details = dt.Rows[ss]["Order_Details"].ToString();
                    // The procedure's Status column is exposed to callers as Billing_Status.
                    food.Billing_Status = dt.Rows[ss]["Status"].ToString();
                    p.Add(food);
                }
            }
            catch (Exception e)
            {

            }
            return p;
        }
    }
}
