/*
 * Serves the web API behind a department on-call rota, plus a vehicle booking list, user login and
 * password endpoints, doctor activity figures and an Excel upload of rota rows. Each action builds
 * its own MySqlConnection from a description passed to CommonClass.getconnection, runs
 * parameterized SQL and copies the rows into OnlineModel.RotaModel, VehicleModel or LicenseModel
 * objects that go back as JSON. In the rota flow, Update_Empty_Rota creates blank day rows and a
 * department-month record, and the read actions return those rows with RotaDate_Dummy in
 * yyyy-MM-dd form. InserRotaDetails then writes the on-call names back, keyed by that value and
 * the department, and Approve_Rota_Details marks the department-month record. Vehicle requests are
 * stored with Status 0 and moved to 1 by Approve_First_Level. Most actions catch their exceptions
 * and return whatever they had built so far, so a caller gets a partial or default result rather
 * than an error status.
 */
using EVVOTEC.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using OnlineModel;
using MySql.Data.MySqlClient;
using System.Data;
using System.Web;
using System.IO;
using System.Net.Http;
using System.Net.Mail;
using static EVVOTEC.Models.ListmachineModel;
using Newtonsoft.Json;
using System.Dynamic;
using System.Data.OleDb;
using System.Net.Http.Headers;
using System.Security.Policy;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Rota tables live in the rota database, logins and passwords in helpdesk_it, vehicle requests
    /// in Vehicle_Booking and the doctor activity figures in his_db. Every action is reached at the
    /// path in its own Route attribute, and all but Get_User_Name_Vehicle sit under api/Rota. Apart
    /// from the static table below, no instance or shared state is kept between requests, so
    /// actions can be called in any order, except that the rota actions expect rows created by
    /// Update_Empty_Rota.
    /// </summary>
    public class RotaController : ApiController
    {
        /// <summary>
        /// Class-level table, so a single instance is shared by every request that reaches this
        /// controller. Only Import_To_Grid uses it. Each other action declares its own local dt,
        /// which hides this field inside that method, so changing one of those locals has no effect
        /// on the import.
        /// </summary>
        static DataTable dt = new DataTable();

        private static string Value(object value)
        {
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Saves on-call names for a batch of rota days. The caller sends the rows it got from a
        /// read action, and each row updates the rotadetails row with the same date and department.
        /// The returned object is a new RotaModel, not one of the inputs. Only its ReturnStatus is
        /// set, and only when at least one update ran.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/InserRotaDetails")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel InserRotaDetails(List<OnlineModel.RotaModel> que)
        {
            OnlineModel.RotaModel obj = new OnlineModel.RotaModel();
            try
            {
                // Each entry is handled on its own, with its own connection and its own command.
                // If entry three of five throws, the first two updates are already committed, the
                // last two never run, and ReturnStatus stays 1 from the earlier passes. A null
                // list throws on entering the loop and is caught, and an empty list returns the
                // object with ReturnStatus left at its default.
                foreach (OnlineModel.RotaModel q in que)
                {
                    // A fresh connection is opened and closed for every entry rather than once for
                    // the batch. A batch of 31 days therefore means 31 open, update and close
                    // round trips.
                    MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
                    // The row is located by date and department only. Every rotadetails row that
                    // shares both values gets the same three names, and the other columns of the
                    // row are not touched.
                    MySqlCommand cmd = new MySqlCommand("Update RotaDetails Set 1st_on_Call=@first,2nd_on_Call=@second,3rd_on_Call=@third where RotaDate=@rotaDate and Department=@department", consettings);
                    cmd.Parameters.AddWithValue("@first", Value(q.First_on_Call));
                    cmd.Parameters.AddWithValue("@second", Value(q.Second_on_Call));
                    cmd.Parameters.AddWithValue("@third", Value(q.Third_on_Call));
                    // The key is RotaDate_Dummy, the yyyy-MM-dd text produced by
                    // Get_Rota_Details_for_Date and Get_Rota_Details_for_Department_for_Approval.
                    // It is not the dd/MM/yyyy display text in RotaDate. Rows sent back without
                    // RotaDate_Dummy are sent as "", which matches no real date, so the update
                    // changes nothing.
                    cmd.Parameters.AddWithValue("@rotaDate", Value(q.RotaDate_Dummy));
                    cmd.Parameters.AddWithValue("@department", Value(q.Department));
                    cmd.CommandType = CommandType.Text;
                    consettings.Open();
                    int i = cmd.ExecuteNonQuery();
                    // Set after ExecuteNonQuery returns, whatever the affected-row count in i was.
                    // An update that matched no row still reports 1.
                    obj.ReturnStatus = 1;
                    consettings.Close();
                }
            }
            catch (Exception e)
            {

            }

            // No exception reaches the caller from this action. Failures show up only as a
            // ReturnStatus that was never set to 1, or as rows that were not changed.
            return obj;
        }

        /// <summary>
        /// Returns all rotadetails rows for one department and one rota month, both taken from the
        /// posted model. Sno numbers the rows 1, 2, 3 in the order the database returned them, and
        /// the query has no ORDER BY. RotaDate is passed through as the database's text form,
        /// unlike the other rota reads, which reformat it.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Get_Rota_Details_for_Department")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Rota_Details_for_Department(OnlineModel.RotaModel q)
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            // The connection object is built before the try block, so an exception thrown while
            // CommonClass.getconnection runs or the connection is constructed leaves this action
            // uncaught. Everything from opening the connection onward is inside the try.
            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
            
            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                // The month filter is an exact text match against Month_of_Rota. It has to be
                // written in the same form that Update_Empty_Rota stored for the rows to be found.
                MySqlCommand cmd = new MySqlCommand("Select * from rotadetails where Department=@department and Month_of_Rota=@month ", consettings);
                cmd.Parameters.AddWithValue("@department", Value(q.Department));
                cmd.Parameters.AddWithValue("@month", Value(q.Month_of_Rota));

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The table name passed to Fill only labels the DataTable inside the DataSet. The
                // code reads it back as Tables[0] in any case.
                da.Fill(ds, "cugnos");
                dt = ds.Tables[0];                
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    // A display counter. It is not the database id, which is copied separately
                    // into id.
                    reg.Sno = i + 1;
                    reg.id = (dt.Rows[i]["id"].ToString());
                    reg.Department = (dt.Rows[i]["Department"].ToString());
                    // Copied as the database value's ToString text, with no parsing or
                    // reformatting. This row also leaves RotaDate_Dummy unset, so rows from this
                    // action cannot be saved back through InserRotaDetails without filling that
                    // field first.
                    reg.RotaDate = dt.Rows[i]["RotaDate"].ToString();
                    reg.First_on_Call = (dt.Rows[i]["1st_on_Call"].ToString());
                    reg.Second_on_Call = (dt.Rows[i]["2nd_on_Call"].ToString());
                    reg.Third_on_Call = (dt.Rows[i]["3rd_on_Call"].ToString());
                    reg.ModifiedBy = (dt.Rows[i]["ModifiedBy"].ToString());
                    reg.ModifiedDate = (dt.Rows[i]["ModifiedTime"].ToString());
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }
           
            // On an exception the list holds every row mapped before the failure. A missing
            // column, for example, returns an empty list, because the failure happens on the first
            // row.
            return que;
        }

        /// <summary>
        /// Returns the rows of every department for one date, taken from the posted FromDate, which
        /// is compared for equality with RotaDate. The dates are shown as dd/MM/yyyy, and the
        /// yyyy-MM-dd copy in RotaDate_Dummy is the form InserRotaDetails expects when these rows
        /// are posted back.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Get_Rota_Details_for_Date")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Rota_Details_for_Date(OnlineModel.RotaModel q)
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from rotadetails where RotaDate=@fromDate", consettings);
                // FromDate is sent as text, and MySQL compares it with the RotaDate column. A
                // value in a different layout than the column's own date text finds no rows, and
                // the result is then an empty list rather than an error.
                cmd.Parameters.AddWithValue("@fromDate", Value(q.FromDate));

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "cugnos");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    reg.Sno = i + 1;
                    reg.id = (dt.Rows[i]["id"].ToString());
                    reg.Department = (dt.Rows[i]["Department"].ToString());
                    // The column's text form is parsed under the server's current culture. A null
                    // RotaDate gives "", which DateTime.Parse rejects, so the exception is caught
                    // and the list stops at the row before it.
                    DateTime DOA = DateTime.Parse(dt.Rows[i]["RotaDate"].ToString());
                    reg.RotaDate = DOA.ToString("dd/MM/yyyy");
                    // Kept next to the display form so the client can post the row straight back
                    // to InserRotaDetails. That method matches rows on this value.
                    reg.RotaDate_Dummy = DOA.ToString("yyyy-MM-dd");
                    reg.First_on_Call = (dt.Rows[i]["1st_on_Call"].ToString());
                    reg.Second_on_Call = (dt.Rows[i]["2nd_on_Call"].ToString());
                    reg.Third_on_Call = (dt.Rows[i]["3rd_on_Call"].ToString());
                    reg.ModifiedBy = (dt.Rows[i]["ModifiedBy"].ToString());
                    reg.ModifiedDate = (dt.Rows[i]["ModifiedTime"].ToString());
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }
            
            return que;
        }


        /// <summary>
        /// Returns every row of rotadetails for all departments and months, with no filter and no
        /// paging, so the response grows with the whole table. RotaDate carries the dd/MM/yyyy
        /// display form. Date carries the untouched database text, and RotaDate_Dummy is not set.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Rota/Get_Rota_Details_for_All_Department")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Rota_Details_for_All_Department()
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
            

            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from rotadetails", consettings);

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "cugnos");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    reg.Sno = i + 1;
                    reg.id = (dt.Rows[i]["id"].ToString());
                    reg.Department = (dt.Rows[i]["Department"].ToString());
                    DateTime DOA = DateTime.Parse(dt.Rows[i]["RotaDate"].ToString());
                    reg.RotaDate = DOA.ToString("dd/MM/yyyy");
                    // The same column is read twice. The raw text is kept here for clients that
                    // need the value as the database gives it, next to the reformatted RotaDate
                    // above.
                    reg.Date = (dt.Rows[i]["RotaDate"].ToString());
                    reg.First_on_Call = (dt.Rows[i]["1st_on_Call"].ToString());
                    reg.Second_on_Call = (dt.Rows[i]["2nd_on_Call"].ToString());
                    reg.Third_on_Call = (dt.Rows[i]["3rd_on_Call"].ToString());
                    reg.ModifiedBy = (dt.Rows[i]["ModifiedBy"].ToString());
                    reg.ModifiedDate = (dt.Rows[i]["ModifiedTime"].ToString());
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }

            
            return que;
        }




        /// <summary>
        /// Checks a rota login against userdetails_complaint in helpdesk_it. On success it returns
        /// the posted object with ReturnStatus 1, the user's name, department and the Online_Rota
        /// value in AdminPriority. On failure it returns ReturnStatus 0 and "Invalid Login". The
        /// password that was posted stays on the returned object.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/LoginCheck")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.LicenseModel LoginCheck(OnlineModel.LicenseModel job)
        {
            MySqlDataReader read;
            MySqlConnection cnn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            // A user passes only if the name and password match, Online_Rota is '1' or '2', and
            // Blocked is '0'. A user with Online_Rota '0', or a blocked one, counts as zero rows
            // and is refused.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@userName and Password=@password and (Online_Rota='1' or Online_Rota='2') and Blocked='0'", cnn);
            cmd.Parameters.AddWithValue("@userName", Value(job.UserName));
            cmd.Parameters.AddWithValue("@password", Value(job.Password));
            cmd.CommandType = CommandType.Text;
            cnn.Open();
            // This count step runs before the try block. A connection or SQL error here leaves the
            // action as an exception rather than as an "Invalid Login" result. The null check
            // turns a missing scalar into 0 so the conversion below has a value to work on.
            object numb = cmd.ExecuteScalar();
            if (numb == null)
                numb = 0;
            cnn.Close();
            // The catch below handles only System.Data.SqlClient.SqlException. Exceptions of other
            // types thrown in this block, including those raised by the MySQL client, leave the
            // method.
            try
            {
                int count = Convert.ToInt32(numb.ToString());
                // Exactly one matching row is needed. If two rows carried the same name and
                // password, the count would be 2 and the login would be refused as invalid.
                if (count == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The details are fetched by username alone, without the password, Online_Rota
                    // or Blocked filters. Any other row with the same username would also be read
                    // here.
                    cmd = new MySqlCommand("Select * from userdetails_complaint where username=@userName", cnn);
                    cmd.Parameters.AddWithValue("@userName", Value(job.UserName));
                    cnn.Open();
                    read = cmd.ExecuteReader();
                    // Each matching row overwrites the three fields, so when several rows share
                    // the username the values of the last one read are returned.
                    while (read.Read())
                    {
                        job.EmpName = read["empname"].ToString();
                        job.Department = read["Department"].ToString();
                        // The raw Online_Rota text, '1' or '2' for any user that passed the check
                        // above, is handed back as AdminPriority for the client to branch on.
                        job.AdminPriority = (read["Online_Rota"].ToString());
                    }
                    cnn.Close();

                }
                else
                {
                    // The message is the same whether the user is unknown, the password differs,
                    // the user is blocked or the user lacks rota access.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {

            }
            return job;
        }



        /// <summary>
        /// Sets a new password for the posted UserName in userdetails_complaint. LoginCheck and
        /// LoginCheck_Vehicle_Booking both read that table, so the new password applies to both
        /// logins. The current password is not checked in this method.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/ChangePasswordDetails")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel ChangePasswordDetails(OnlineModel.RotaModel lic)
        {
            try
            {
                MySqlConnection cnn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@newPassword where username=@userName", cnn);
                cmd.Parameters.AddWithValue("@newPassword", Value(lic.NewPassword));
                cmd.Parameters.AddWithValue("@userName", Value(lic.UserName));
                cmd.CommandType = CommandType.Text;
                cnn.Open();
                int i = cmd.ExecuteNonQuery();
                // Set once the update returns, whatever the affected-row count in i was. An
                // unknown username still gets ReturnStatus 1 and the success message. On an
                // exception both fields keep the values the caller sent.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                cnn.Close();

            }
            catch (Exception e)
            {

            }
            return lic;
        }
        /// <summary>
        /// Looks up the employee name for an employee number. The number travels in the UserName
        /// property of the posted model, and the result is written into EmpName of the same object,
        /// which is then returned.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Get_User_Name")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.LicenseModel Get_User_Name(OnlineModel.LicenseModel job)
        {
            MySqlDataReader read;
            MySqlConnection cnn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
           
            try
            {
                cnn.Open();
                
                // Matched against the empno column, not username. A caller has to put the employee
                // number, not the login name, into UserName.
                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_complaint where empno=@empNo", cnn);
                cmd.Parameters.AddWithValue("@empNo", Value(job.UserName));
                read = cmd.ExecuteReader();
                // When no row matches, EmpName keeps whatever the caller sent. When several rows
                // match, the last one read wins.
                while (read.Read())
                {
                    job.EmpName = read["empname"].ToString();
                }
                cnn.Close();

            }
            catch (System.Data.SqlClient.SqlException ex)
            {

            }
            return job;
        }

        /// <summary>
        /// Lists every row of the department table as id and Department pairs, numbered from 1 in
        /// Sno, in the order the database returns them. Insert_Dept_Details adds the rows this
        /// action reads.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Rota/Get_Dept_Info")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Dept_Info()
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from department", consettings);

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "cugnos");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    reg.Sno = i + 1;
                    reg.id = (dt.Rows[i]["id"].ToString());
                    reg.Department = (dt.Rows[i]["Department"].ToString());                    
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }
           
            return que;
        }


        /// <summary>
        /// Adds a doctor to Doctor_Details for a department unless that exact doctor and department
        /// pair already exists. ReturnStatus 1 means a row was inserted, -1 means the pair was
        /// already present. When an exception occurs, ReturnStatus keeps the value the caller sent.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Inser_Doctor_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel Inser_Doctor_Details(OnlineModel.RotaModel q)
        {
            try
            {
                MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
                // The department column is spelled Deprtment in both this query and the insert
                // below. Renaming it in one statement only would make the count or the insert
                // fail.
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from Doctor_Details where Doctor=@doctor and Deprtment=@department", consettings);
                cmd.Parameters.AddWithValue("@doctor", Value(q.Doctor));
                cmd.Parameters.AddWithValue("@department", Value(q.Department));
                consettings.Open();
                

                object numb = cmd.ExecuteScalar();
                // COUNT(*) always returns a row, so numb is a number here and the conversion
                // yields the number of existing pairs, zero when there are none.
                int count = Convert.ToInt32(numb.ToString());
                consettings.Close();
                // Only a count of zero leads to an insert. The check and the insert run on
                // separate opens of the connection, with no transaction joining them.
                if (count==0)
                {
                    cmd = new MySqlCommand("insert into Doctor_Details(Doctor,Deprtment,Short_Code) values(@doctor,@department,@shortCode)", consettings);
                    cmd.Parameters.AddWithValue("@doctor", Value(q.Doctor));
                    cmd.Parameters.AddWithValue("@department", Value(q.Department));
                    cmd.Parameters.AddWithValue("@shortCode", Value(q.Short_Code));
                    cmd.CommandType = CommandType.Text;
                    consettings.Open();

                    int i = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    consettings.Close();
                }
                else
                {
                    // The existing row is left as it is, so a different Short_Code sent for an
                    // existing pair is not stored.
                    q.ReturnStatus = -1;
                }
               
            }

            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Stores the footer text for a department. If the department has no Footer row, one is
        /// inserted. Otherwise every Footer row of that department is overwritten with the new
        /// text. Either branch sets ReturnStatus 1, so the caller cannot tell an insert from an
        /// update.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Inser_Footer_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel Inser_Footer_Details(OnlineModel.RotaModel q)
        {
            try
            {


                MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
                MySqlCommand cmd = new MySqlCommand("Select Count(*) from Footer where Department=@department", consettings);
                cmd.Parameters.AddWithValue("@department", Value(q.Department));
                consettings.Open();


                object numb = cmd.ExecuteScalar();
                int count = Convert.ToInt32(numb.ToString());
                consettings.Close();
                // Since rows are only inserted when none exist, a department written only through
                // this action has at most one Footer row. Get_Footer_details can therefore be
                // expected to return a single item for it.
                if (count == 0)
                {
                    cmd = new MySqlCommand("insert into Footer(Department,Footer) values(@department,@footer)", consettings);
                    cmd.Parameters.AddWithValue("@department", Value(q.Department));
                    cmd.Parameters.AddWithValue("@footer", Value(q.Footer));
                    cmd.CommandType = CommandType.Text;
                    consettings.Open();

                    int i = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    consettings.Close();
                }
                else
                {
                    // The update has no id filter, so if the table ever held several rows for the
                    // department they would all receive the same text.
                    cmd = new MySqlCommand("Update Footer Set Footer=@footer where Department=@department", consettings);
                    cmd.Parameters.AddWithValue("@footer", Value(q.Footer));
                    cmd.Parameters.AddWithValue("@department", Value(q.Department));
                    cmd.CommandType = CommandType.Text;
                    consettings.Open();

                    int i = cmd.ExecuteNonQuery();
                    q.ReturnStatus = 1;
                    consettings.Close();
                }

                
            }

            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Lists doctors of one department from the `doctor masters` table, whose DepartmentName
        /// column is matched against the posted Department. Only Sno and Doctor are filled, and
        /// Doctor carries both the name and the mobile number.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Get_Doctor_Details_Deptwise")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Doctor_Details_Deptwise(OnlineModel.RotaModel q)
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from `doctor masters` where DepartmentName=@department", consettings);
                cmd.Parameters.AddWithValue("@department", Value(q.Department));

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "cugnos");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    reg.Sno = i + 1;
                    // The two columns are joined with a spaced dash. A Name of "A" and a Mobile of
                    // "123" give "A - 123". A null column turns into an empty side, which gives "A
                    // - " for a missing mobile.
                    reg.Doctor = (dt.Rows[i]["Name"].ToString())+" - "+ (dt.Rows[i]["Mobile"].ToString());    
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }
            
            return que;
        }
        /// <summary>
        /// Stores one vehicle request in Vehicle_Requisition_Details in the Vehicle_Booking
        /// database. The Status column is always set to '0' here. Approve_First_Level later moves
        /// it to 1, and Get_Vehicle_Booking_Details reports it as ApprovedStatus.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Insert_Vehicle_Booking_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.VehicleModel Insert_Vehicle_Booking_Details(OnlineModel.VehicleModel q)
        {
            try
            {
                MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=Vehicle_Booking"));
                // The model's From and To properties are stored in From_Location and To_Location.
                // Every value, the date and times included, is passed as text from Value, so MySQL
                // converts it to the column types.
                MySqlCommand cmd = new MySqlCommand("insert into Vehicle_Requisition_Details(Type_of_Travel,Date_of_Journey,From_Location,To_Location,Mode_of_Transportation,Purpose,Time_of_Dept,Time_of_Arrival,TravellerName,TravellerContactNo,Status) values(@typeOfTravel,@dateOfJourney,@from,@to,@mode,@purpose,@timeOfDept,@timeOfArrival,@travellerName,@travellerContactNo,'0')", consettings);
                cmd.Parameters.AddWithValue("@typeOfTravel", Value(q.Type_of_Travel));
                cmd.Parameters.AddWithValue("@dateOfJourney", Value(q.Date_of_Journey));
                cmd.Parameters.AddWithValue("@from", Value(q.From));
                cmd.Parameters.AddWithValue("@to", Value(q.To));
                cmd.Parameters.AddWithValue("@mode", Value(q.Mode_of_Transportation));
                cmd.Parameters.AddWithValue("@purpose", Value(q.Purpose));
                cmd.Parameters.AddWithValue("@timeOfDept", Value(q.Time_of_Dept));
                cmd.Parameters.AddWithValue("@timeOfArrival", Value(q.Time_of_Arrival));
                cmd.Parameters.AddWithValue("@travellerName", Value(q.TravellerName));
                cmd.Parameters.AddWithValue("@travellerContactNo", Value(q.TravellerContactNo));
                cmd.CommandType = CommandType.Text;
                consettings.Open();

                int i = cmd.ExecuteNonQuery();
                consettings.Close();
            }

            catch (Exception e)
            {

            }
            // The posted object comes back unchanged. No status field is set, so a caller cannot
            // tell from the response whether the insert succeeded or an exception was swallowed.
            return q;
        }
        /// <summary>
        /// Returns every vehicle request, with no filter, numbered from 1 in Sno. The journey date
        /// is reformatted to dd/MM/yyyy, and the id needed by Approve_First_Level is included.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Rota/Get_Vehicle_Booking_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.VehicleModel> Get_Vehicle_Booking_Details()
        {
            List<OnlineModel.VehicleModel> que = new List<OnlineModel.VehicleModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=Vehicle_Booking"));
            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from vehicle_requisition_details", consettings);

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "Vehicle_Requisition_Details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.VehicleModel reg = new OnlineModel.VehicleModel();
                    reg.Sno = i + 1;
                    reg.id = (dt.Rows[i]["id"].ToString());
                    reg.Type_of_Travel = (dt.Rows[i]["Type_of_Travel"].ToString());
                    // Parsed under the server's current culture. A null or unparseable
                    // Date_of_Journey throws, is caught, and the list ends at the row before it.
                    DateTime DOA = DateTime.Parse(dt.Rows[i]["Date_of_Journey"].ToString());
                    reg.Date_of_Journey = DOA.ToString("dd/MM/yyyy");
                    reg.From = (dt.Rows[i]["From_Location"].ToString());
                    reg.To = (dt.Rows[i]["To_Location"].ToString());
                    reg.Mode_of_Transportation = (dt.Rows[i]["Mode_of_Transportation"].ToString());
                    reg.Purpose = (dt.Rows[i]["Purpose"].ToString());
                    reg.Time_of_Dept = (dt.Rows[i]["Time_of_Dept"].ToString());
                    reg.Type_of_Travel = (dt.Rows[i]["Type_of_Travel"].ToString());
                    reg.Time_of_Arrival = (dt.Rows[i]["Time_of_Arrival"].ToString());
                    reg.TravellerName = (dt.Rows[i]["TravellerName"].ToString());
                    reg.TravellerContactNo = (dt.Rows[i]["TravellerContactNo"].ToString());
                    // The raw Status text, "0" for a new request and "1" after
                    // Approve_First_Level, as the database returns it.
                    reg.ApprovedStatus= (dt.Rows[i]["Status"].ToString());
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }
            
            return que;
        }

        /// <summary>
        /// The vehicle booking version of LoginCheck. It reads the same userdetails_complaint
        /// table, but gates on Vehicle_Booking being '1' or '2' instead of Online_Rota, and it
        /// returns that Vehicle_Booking value in AdminPriority. As in LoginCheck, the count step
        /// sits outside the try block, and exactly one match is required.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/LoginCheck_Vehicle_Booking")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.LicenseModel LoginCheck_Vehicle_Booking(OnlineModel.LicenseModel job)
        {
            MySqlDataReader read;
            MySqlConnection cnn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd = new MySqlCommand();
            // A user can pass one login and fail the other, because each checks its own access
            // column while sharing the name, password and Blocked checks.
            cmd = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@userName and Password=@password and Blocked='0' and (Vehicle_Booking='1' or Vehicle_Booking='2')", cnn);
            cmd.Parameters.AddWithValue("@userName", Value(job.UserName));
            cmd.Parameters.AddWithValue("@password", Value(job.Password));
            cmd.CommandType = CommandType.Text;
            cnn.Open();
            object numb = cmd.ExecuteScalar();
            if (numb == null)
                numb = 0;
            cnn.Close();
            try
            {
                int count = Convert.ToInt32(numb.ToString());
                if (count == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // Only the three needed columns are fetched, unlike LoginCheck, which selects
                    // every column. When several rows share the username, the last row read sets
                    // the values.
                    cmd = new MySqlCommand("Select empname,Department,Vehicle_Booking from userdetails_complaint where username=@userName", cnn);
                    cmd.Parameters.AddWithValue("@userName", Value(job.UserName));
                    cnn.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        job.EmpName = read["empname"].ToString();
                        job.Department = read["Department"].ToString();
                        job.AdminPriority = (read["Vehicle_Booking"].ToString());
                    }
                    cnn.Close();

                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {

            }
            return job;
        }
        /// <summary>
        /// Route is under api/License rather than api/Rota. It reads userdetails_vehicle in the
        /// Vehicle_Booking database, not userdetails_complaint as Get_User_Name does. As there, the
        /// employee number is taken from UserName and the result is written into EmpName, which
        /// keeps its posted value when nothing matches.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/License/Get_User_Name_Vehicle")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.LicenseModel Get_User_Name_Vehicle(OnlineModel.LicenseModel job)
        {
            MySqlDataReader read;
            MySqlConnection cnn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=Vehicle_Booking"));
            try
            {
                cnn.Open();

                MySqlCommand cmd = new MySqlCommand("Select * from userdetails_vehicle where empno=@empNo", cnn);
                cmd.Parameters.AddWithValue("@empNo", Value(job.UserName));
                read = cmd.ExecuteReader();
                while (read.Read())
                {
                    job.EmpName = read["empname"].ToString();
                }
                cnn.Close();

            }
            catch (System.Data.SqlClient.SqlException ex)
            {

            }
            return job;
        }



        /// <summary>
        /// Same statement and same table as ChangePasswordDetails, so calling either endpoint
        /// changes the one password used by both login checks. ReturnStatus 1 and the success
        /// message are set even when no username matched.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/ChangePasswordDetails_Vehicle")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel ChangePasswordDetails_Vehicle(OnlineModel.RotaModel lic)
        {
            try
            {
                MySqlConnection cnn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd = new MySqlCommand("Update userdetails_complaint set Password=@newPassword where username=@userName", cnn);
                cmd.Parameters.AddWithValue("@newPassword", Value(lic.NewPassword));
                cmd.Parameters.AddWithValue("@userName", Value(lic.UserName));
                cmd.CommandType = CommandType.Text;
                cnn.Open();
                int i = cmd.ExecuteNonQuery();
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                cnn.Close();

            }
            catch (Exception e)
            {

            }
            return lic;
        }

        /// <summary>
        /// Prepares a month of rota for one department. It inserts one rotadetails row per calendar
        /// day from FromDate through ToDate, tagged with the department and Month_of_Rota, and
        /// leaves the on-call columns unset. It then records the department and month in
        /// rota_details_departmentwise for the approval screens.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Update_Empty_Rota")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel Update_Empty_Rota(OnlineModel.RotaModel q)
        {
            try 
            {
                MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
                // A recursive query that produces one row per day. It starts at @fromDate and adds
                // a day while the next day is still on or before @toDate. A range from the 1st to
                // the 3rd gives three rows, and a ToDate earlier than FromDate still gives the
                // single start row, because the first SELECT has no condition.
                MySqlCommand cmd = new MySqlCommand("WITH RECURSIVE t as ( select @fromDate as dt " +
                        " UNION " +
                        " SELECT DATE_ADD(t.dt, INTERVAL 1 DAY) FROM t WHERE DATE_ADD(t.dt, INTERVAL 1 DAY) <= @toDate" +
                        ")select* FROM t; ", consettings);
                cmd.Parameters.AddWithValue("@fromDate", Value(q.FromDate));
                cmd.Parameters.AddWithValue("@toDate", Value(q.ToDate));
                MySqlDataAdapter da;

                DataTable dt = new DataTable();
                da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // Fill runs the date generator. The connection was never opened explicitly in this
                // method, so the adapter opens it and closes it again around the query.
                da.Fill(ds, "rotadetails");
                dt = ds.Tables[0];
                dt = ds.Tables[0];
                consettings.Close();
                // One insert runs per generated day, each on its own open and close of the
                // connection. No existing rows are checked for, so calling this twice for the same
                // range and department adds the days again unless a table key refuses them.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    cmd = new MySqlCommand("insert into rotadetails(Department,RotaDate,Month_of_Rota) values(@department,@rotaDate,@month)", consettings);
                    cmd.Parameters.AddWithValue("@department", Value(q.Department));
                    // The date is taken from the generated dt column as the text ToString gives
                    // for whatever type the driver returned for it, not through Value.
                    cmd.Parameters.AddWithValue("@rotaDate", dt.Rows[i]["dt"].ToString());
                    cmd.Parameters.AddWithValue("@month", Value(q.Month_of_Rota));
                    cmd.CommandType = CommandType.Text;
                    consettings.Open();

                    int k = cmd.ExecuteNonQuery();
                    // Set after every insert, so it reads 1 as soon as any day row has been
                    // written, even if a later step throws.
                    q.ReturnStatus = 1;
                    consettings.Close();

                }
                // Exactly one department-month record is added per call, and only after all day
                // rows went in. An exception during the loop skips it, which leaves the day rows
                // without their approval record.
                cmd = new MySqlCommand("insert into rota_details_departmentwise(Department,Month_of_Rota) values(@department,@month)", consettings);
                cmd.Parameters.AddWithValue("@department", Value(q.Department));
                cmd.Parameters.AddWithValue("@month", Value(q.Month_of_Rota));
                cmd.CommandType = CommandType.Text;
                consettings.Open();

                int i1 = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                consettings.Close();
            }

            catch (Exception e)
            {

            }

            // The posted object is returned with ReturnStatus 1 when anything was inserted. On an
            // exception before the first insert, ReturnStatus keeps the caller's value.
            return q;
        }
        /// <summary>
        /// Returns the Footer rows of one department, with only Sno and Footer set. When the footer
        /// was written only through Inser_Footer_Details, the list holds at most one item, and an
        /// empty list means no footer yet.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Get_Footer_details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Footer_details(OnlineModel.RotaModel q)
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
            
            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from footer where Department=@department", consettings);
                cmd.Parameters.AddWithValue("@department", Value(q.Department));
               
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "footer");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    reg.Sno = i + 1;
                    reg.Footer = (dt.Rows[i]["Footer"].ToString());
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }

            return que;
        }

        /// <summary>
        /// Marks one vehicle request as approved by setting Status to 1 for the posted id. The
        /// posted object is returned unchanged, with no sign of whether a row matched.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Approve_First_Level")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.VehicleModel Approve_First_Level(OnlineModel.VehicleModel q)
        {
            try
            {
                MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=Vehicle_Booking"));
                MySqlCommand cmd = new MySqlCommand("Update Vehicle_Requisition_Details Set Status=1 where id=@id", consettings);
                cmd.Parameters.AddWithValue("@id", Value(q.id));
                cmd.CommandType = CommandType.Text;
                consettings.Open();

                int i = cmd.ExecuteNonQuery();
                consettings.Close();
            }

            catch (Exception e)
            {

            }
            return q;
        }
        /// <summary>
        /// Builds a daily activity sheet per doctor from his_db. The doctor list comes from Book1,
        /// ordered by Department. For each doctor, twenty-four date-named columns are then read
        /// from each of the occupancy, `ip admission` and discharge tables, and their values fill
        /// o1 to o24, a1 to a24 and d1 to d24 in the same positions.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Rota/Get_Doctors_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Doctors_Details()
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=his_db"));
            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                MySqlDataReader read;
                // Only DoctorName and Department are used from Book1. The DoctorName value is
                // later matched exactly against the `Doctor Name` column of the three figure
                // tables.
                MySqlCommand cmd = new MySqlCommand("Select * from Book1 order by Department", consettings);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "occupancy");
                dt = ds.Tables[0];
                // The doctor list is fully loaded before the loop, so the connection can be closed
                // here and then reopened for each figure query below.
                consettings.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    reg.Sno = i + 1;
                    // Each doctor costs 72 single-column queries, 24 per table, each with its own
                    // open and close. Ten doctors therefore mean 720 round trips after the first
                    // list query.
                    reg.Doctor = (dt.Rows[i]["DoctorName"].ToString());
                    reg.Department = (dt.Rows[i]["Department"].ToString());
                    //1 - Occupancy
                    cmd = new MySqlCommand("Select `01-07-2022` as o1 from occupancy where `Doctor Name`=@doctor", consettings);
                    // Every block below has the same shape: a query for one date-named column
                    // aliased to the field's own name, bound to this doctor, read, then the
                    // connection closed. Changing a column name means editing the SQL text of that
                    // block alone, since the alias is what the reader indexes.
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        // If the doctor has no row in the table, the field stays unset. If several
                        // rows share the name, the last one read wins.
                        reg.o1 = (read["o1"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `02-07-2022` as o2 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o2 = (read["o2"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `03-07-2022` as o3 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o3 = (read["o3"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `04-07-2022` as o4 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o4 = (read["o4"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `05-07-2022` as o5 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o5 = (read["o5"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `06-07-2022` as o6 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o6 = (read["o6"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `07-07-2022` as o7 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o7 = (read["o7"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `08-07-2022` as o8 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o8 = (read["o8"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `09-07-2022` as o9 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o9 = (read["o9"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `10-07-2022` as o10 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o10 = (read["o10"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `11-07-2022` as o11 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o11 = (read["o11"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `12-07-2022` as o12 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o12 = (read["o12"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `13-07-2022` as o13 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o13 = (read["o13"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `14-07-2022` as o14 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o14 = (read["o14"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `15-07-2022` as o15 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o15 = (read["o15"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `16-07-2022` as o16 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o16 = (read["o16"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `17-07-2022` as o17 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o17 = (read["o17"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `18-07-2022` as o18 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o18 = (read["o18"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `19-07-2022` as o19 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o19 = (read["o19"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `20-07-2022` as o20 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o20 = (read["o20"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `21-07-2022` as o21 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o21 = (read["o21"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `22-07-2022` as o22 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o22 = (read["o22"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `23-07-2022` as o23 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o23 = (read["o23"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `24-07-2022` as o24 from occupancy where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.o24 = (read["o24"].ToString());
                    }
                    consettings.Close();
                    read.Close();


                    //2 - ip admission
                    cmd = new MySqlCommand("Select `01-07-2022` as a1 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    // The admission figures follow the same pattern, with the same twenty-four
                    // column names, read from the `ip admission` table into a1 to a24.
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a1 = (read["a1"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `02-07-2022` as a2 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a2 = (read["a2"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `03-07-2022` as a3 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a3 = (read["a3"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `04-07-2022` as a4 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a4 = (read["a4"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `05-07-2022` as a5 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a5 = (read["a5"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `06-07-2022` as a6 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a6 = (read["a6"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `07-07-2022` as a7 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a7 = (read["a7"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `08-07-2022` as a8 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a8 = (read["a8"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `09-07-2022` as a9 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a9 = (read["a9"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `10-07-2022` as a10 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a10 = (read["a10"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `11-07-2022` as a11 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a11 = (read["a11"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `12-07-2022` as a12 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a12 = (read["a12"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `13-07-2022` as a13 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a13 = (read["a13"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `14-07-2022` as a14 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a14 = (read["a14"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `15-07-2022` as a15 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a15 = (read["a15"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `16-07-2022` as a16 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a16 = (read["a16"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `17-07-2022` as a17 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a17 = (read["a17"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `18-07-2022` as a18 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a18 = (read["a18"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `19-07-2022` as a19 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a19 = (read["a19"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `20-07-2022` as a20 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a20 = (read["a20"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `21-07-2022` as a21 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a21 = (read["a21"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `22-07-2022` as a22 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a22 = (read["a22"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `23-07-2022` as a23 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a23 = (read["a23"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `24-07-2022` as a24 from `ip admission` where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.a24 = (read["a24"].ToString());
                    }
                    consettings.Close();
                    read.Close();




                    //3 - discharge
                    cmd = new MySqlCommand("Select `01-07-2022` as d1 from discharge where `Doctor Name`=@doctor", consettings);
                    // The discharge figures repeat the pattern once more, into d1 to d24, again
                    // with the same twenty-four column names.
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d1 = (read["d1"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `02-07-2022` as d2 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d2 = (read["d2"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `03-07-2022` as d3 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d3 = (read["d3"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `04-07-2022` as d4 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d4 = (read["d4"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `05-07-2022` as d5 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d5 = (read["d5"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `06-07-2022` as d6 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d6 = (read["d6"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `07-07-2022` as d7 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d7 = (read["d7"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `08-07-2022` as d8 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d8 = (read["d8"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `09-07-2022` as d9 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d9 = (read["d9"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `10-07-2022` as d10 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d10 = (read["d10"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `11-07-2022` as d11 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d11 = (read["d11"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `12-07-2022` as d12 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d12 = (read["d12"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `13-07-2022` as d13 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d13 = (read["d13"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `14-07-2022` as d14 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d14 = (read["d14"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `15-07-2022` as d15 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d15 = (read["d15"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `16-07-2022` as d16 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d16 = (read["d16"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `17-07-2022` as d17 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d17 = (read["d17"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `18-07-2022` as d18 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d18 = (read["d18"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `19-07-2022` as d19 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d19 = (read["d19"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `20-07-2022` as d20 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d20 = (read["d20"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `21-07-2022` as d21 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d21 = (read["d21"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `22-07-2022` as d22 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d22 = (read["d22"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `23-07-2022` as d23 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d23 = (read["d23"].ToString());
                    }
                    consettings.Close();
                    read.Close();
                    cmd = new MySqlCommand("Select `24-07-2022` as d24 from discharge where `Doctor Name`=@doctor", consettings);
                    cmd.Parameters.AddWithValue("@doctor", reg.Doctor);
                    consettings.Open();
                    read = cmd.ExecuteReader();
                    while (read.Read())
                    {
                        reg.d24 = (read["d24"].ToString());
                    }
                    consettings.Close();
                    read.Close();

                    // The doctor is added only after all 72 queries succeed. If any of them
                    // throws, the current doctor is dropped, and the list built so far is returned
                    // without the rest.
                    que.Add(reg);
                }

            }

            catch (Exception e)
            {

            }
            // Returns whatever doctors were fully built. On a failure while loading Book1, the
            // list is empty.
            return que;
        }

        /// <summary>
        /// Lists the department-month records created by Update_Empty_Rota for one department, with
        /// their Status. Approve_Rota_Details sets that Status to 1 using the id returned here.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Get_rota_Details_for_Approval")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_rota_Details_for_Approval(OnlineModel.RotaModel q)
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));

            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM rota_details_departmentwise where Department=@department", consettings);
                cmd.Parameters.AddWithValue("@department", Value(q.Department));
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "rota_details_departmentwise");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    reg.Sno = i + 1;
                    reg.id = (dt.Rows[i]["id"].ToString());
                    reg.Department = (dt.Rows[i]["Department"].ToString());
                    reg.Month_of_Rota = (dt.Rows[i]["Month_of_Rota"].ToString());
                    // Status is returned as the database's text. A record that has not been
                    // approved yet holds whatever default the column gives, since
                    // Update_Empty_Rota does not set it.
                    reg.Status= (dt.Rows[i]["Status"].ToString());
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }
            return que;
        }

        /// <summary>
        /// Approves a department-month record by setting Status to 1 for the posted id. The day
        /// rows in rotadetails are not touched, and the posted object is returned unchanged.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Approve_Rota_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel Approve_Rota_Details(OnlineModel.RotaModel q)
        {
            try
            {
                
                   MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
                    MySqlCommand cmd = new MySqlCommand("Update rota_details_departmentwise Set Status=1 where id=@id", consettings);
                    cmd.Parameters.AddWithValue("@id", Value(q.id));
                    cmd.CommandType = CommandType.Text;
                    consettings.Open();

                    int i = cmd.ExecuteNonQuery();
                    consettings.Close();
              
            }

            catch (Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Returns the same department and month rows as Get_Rota_Details_for_Department, but in
        /// the display form. Dates are shown as dd/MM/yyyy, RotaDate_Dummy holds the yyyy-MM-dd key
        /// for InserRotaDetails, and each row carries its weekday name in RotaDay.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Get_Rota_Details_for_Department_for_Approval")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Rota_Details_for_Department_for_Approval(OnlineModel.RotaModel q)
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));

            try
            {
                consettings.Open();
                DataTable dt = new DataTable();
                // DAYNAME is computed by MySQL from RotaDate, so the weekday text follows the
                // database session's language setting, for example Monday, not the web server's
                // culture.
                MySqlCommand cmd = new MySqlCommand("Select *,DAYNAME(RotaDate) as RotaDay from rotadetails where Department=@department and Month_of_Rota=@month", consettings);
                cmd.Parameters.AddWithValue("@department", Value(q.Department));
                cmd.Parameters.AddWithValue("@month", Value(q.Month_of_Rota));
                
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "cugnos");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
                    reg.Sno = i + 1;
                    reg.id = (dt.Rows[i]["id"].ToString());
                    reg.Department = (dt.Rows[i]["Department"].ToString());
                    DateTime DOA = DateTime.Parse(dt.Rows[i]["RotaDate"].ToString());
                    reg.RotaDate = DOA.ToString("dd/MM/yyyy");
                    // Filled so the approval screen can post edited rows straight back to
                    // InserRotaDetails, which looks rows up by this value.
                    reg.RotaDate_Dummy = DOA.ToString("yyyy-MM-dd");
                    reg.First_on_Call = (dt.Rows[i]["1st_on_Call"].ToString());
                    reg.Second_on_Call = (dt.Rows[i]["2nd_on_Call"].ToString());
                    reg.Third_on_Call = (dt.Rows[i]["3rd_on_Call"].ToString());
                    reg.ModifiedBy = (dt.Rows[i]["ModifiedBy"].ToString());
                    reg.ModifiedDate = (dt.Rows[i]["ModifiedTime"].ToString());
                    reg.RotaDay= (dt.Rows[i]["RotaDay"].ToString());
                    que.Add(reg);
                }
                consettings.Close();
            }

            catch (Exception e)
            {

            }
            return que;
        }
        /// <summary>
        /// Accepts an Excel workbook as the raw request body and returns its rows as rota entries
        /// for the client to show. Nothing is written to the rota tables here. The upload is saved
        /// under ~/KRAImport with a new GUID name before it is read, and that saved copy remains in
        /// the folder afterwards.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/import")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public async Task<List<OnlineModel.RotaModel>> import()
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();
            string filename = "";
            string Extension = ".xlsx";
            // The whole body is taken as the file's bytes, so the client has to post the workbook
            // itself rather than a multipart form.
            var fileContents = await Request.Content.ReadAsByteArrayAsync();
            // CreateDirectory does nothing when the folder already exists, so calling it on every
            // upload is harmless.
            string root = HttpContext.Current.Server.MapPath("~/KRAImport/");
            Directory.CreateDirectory(root);
            // A body of 50 bytes or fewer is treated as no upload, and the empty list is returned
            // without touching the disk.
            if (fileContents.Length > 50)
            {
                Guid fileId = Guid.NewGuid();
                // The GUID keeps each upload's name unique, so two uploads in a row never
                // overwrite each other. Its default text form holds only hex digits and dashes,
                // which matters for the String.Format call in Import_To_Grid.
                filename = "DutyImport__" + fileId + ".xlsx";
                File.WriteAllBytes(root + "/" + filename, fileContents);
                string FilePath = root + filename;
                // Extension is fixed to .xlsx above, so the ACE provider branch is always the one
                // taken, whatever the uploaded bytes really are.
                que = Import_To_Grid(FilePath, Extension);
            }
            // Empty when the body was too small or when Import_To_Grid failed.
            return que;
        }

        /// <summary>
        /// Opens a saved workbook through OLE DB, reads the first table listed in its schema into
        /// the shared class-level table, and maps each row to a RotaModel with RotaDate, the three
        /// on-call names and RotaDay. Department, id and RotaDate_Dummy are left unset.
        /// </summary>
        public List<OnlineModel.RotaModel> Import_To_Grid(string FilePath, string Extension)
        {
            // The older provider string carries a {0} placeholder that String.Format below fills
            // with the file path. The newer string already has the path concatenated in.
            string conStr = " Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties='Excel 8.0;";;
            string conStr_New = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FilePath + ";Extended Properties='Excel 12.0;'";
            string sheetName = "";
            List<OnlineModel.RotaModel> gridlist = new List<OnlineModel.RotaModel>();
            try
            {
                // Only .xls and .xlsx are recognized. Any other extension leaves the connection
                // string empty, so opening the connection throws, the error is caught, and an
                // empty list is returned.
                switch (Extension)
                {
                    case ".xls": //Excel 97-03
                        sheetName = conStr;
                        break;
                    case ".xlsx": //Excel 07
                        sheetName = conStr_New;
                        break;
                }
                // Fills the placeholder for the .xls case. The .xlsx string has no placeholder and
                // passes through unchanged, as long as the path contains no brace characters,
                // which String.Format would try to parse.
                sheetName = String.Format(sheetName, FilePath);
                OleDbConnection connExcel = new OleDbConnection(sheetName);
                OleDbCommand cmdExcel = new OleDbCommand();
                OleDbDataAdapter oda = new OleDbDataAdapter();
                cmdExcel.Connection = connExcel;
                connExcel.Open();
                DataTable dtExcelSchema;
                dtExcelSchema = connExcel.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                // The first row of the schema table names the sheet to read, in the order the
                // provider lists them. A workbook whose wanted sheet is not listed first is read
                // from the wrong sheet.
                string SheetName = dtExcelSchema.Rows[0]["TABLE_NAME"].ToString();
                connExcel.Close();
                connExcel.Open();
                // Clear removes the rows left from an earlier import but keeps the columns,
                // because the table is the class-level one. Fill then adds any new column names
                // beside the old ones.
                dt.Clear();
                // The sheet name from the schema is placed in brackets, so names containing spaces
                // or a trailing $ can be queried.
                cmdExcel.CommandText = "SELECT * From [" + SheetName + "]"; ;
                oda.SelectCommand = cmdExcel;
                oda.Fill(dt);
             
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        OnlineModel.RotaModel que = new OnlineModel.RotaModel();
                        // The sheet's header row must have the columns Date, 1st_on_Call,
                        // 2nd_on_Call, 3rd_on_Call and Day. A missing one throws on the first row,
                        // which is caught and returns an empty list.
                        que.RotaDate= (dt.Rows[i]["Date"].ToString());
                        que.First_on_Call = (dt.Rows[i]["1st_on_Call"].ToString());
                        que.Second_on_Call = (dt.Rows[i]["2nd_on_Call"].ToString());
                        que.Third_on_Call = (dt.Rows[i]["3rd_on_Call"].ToString());
                        que.RotaDay = (dt.Rows[i]["Day"].ToString());
                        gridlist.Add(que);
                    }

                }
                connExcel.Close();

            }
            catch (Exception ex)
            {

            }
            // Holds one entry per sheet row read before any failure. On an exception the
            // connection may be left open.
            return gridlist;
        }


        /// <summary>
        /// Returns the value of the rota_month column, read from rota.rota_month and placed in
        /// Month_of_Rota of each item. Update_Current_Rota_Month writes the same column, so in
        /// normal use the list holds a single current month.
        /// </summary>
        [System.Web.Http.HttpGet]
        [System.Web.Http.Route("api/Rota/Get_Rota_Month_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public List<OnlineModel.RotaModel> Get_Rota_Month_Details()
        {
            List<OnlineModel.RotaModel> que = new List<OnlineModel.RotaModel>();

            MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));

            try
            {
                consettings.Open();
                
                DataTable dt = new DataTable();
                MySqlCommand cmd;
                MySqlDataAdapter da;
                DataSet ds = new DataSet();                               

                // Names the database explicitly, although the connection already points at rota.
                // The connection is closed right after the fill because the rows are mapped from
                // memory.
                cmd = new MySqlCommand(" SELECT rota_month FROM rota.rota_month ", consettings);
                da = new MySqlDataAdapter(cmd);
                da.Fill(ds, "rota_month");
                dt = ds.Tables[0];
                consettings.Close();                
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OnlineModel.RotaModel reg = new OnlineModel.RotaModel();                    
                    reg.Month_of_Rota = (dt.Rows[i]["rota_month"].ToString());
                    que.Add(reg);
                }
            }

            catch (Exception e)
            {

            }
            return que;
        }


        /// <summary>
        /// Sets the current rota month by writing the posted Month_of_Rota into every row of
        /// rota_month. It returns a new, empty RotaModel, so the response carries no indication of
        /// success.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Update_Current_Rota_Month")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel Update_Current_Rota_Month(OnlineModel.RotaModel q)
        {
            OnlineModel.RotaModel reg = new OnlineModel.RotaModel();
            try
            {
                
                MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
                              
                // There is no WHERE clause, so every row of the table takes the new month. An
                // empty table stays empty, because this action does not insert a row.
                MySqlCommand cmd = new MySqlCommand(" Update rota_month Set rota_month=@month ", consettings);
                cmd.Parameters.AddWithValue("@month", Value(q.Month_of_Rota));
                cmd.CommandType = CommandType.Text;
                consettings.Open();

                int i = cmd.ExecuteNonQuery();
                consettings.Close();
            }

            catch (Exception e)
            {

            }

            // This is the fresh object created at the start, not the posted q, so none of the
            // caller's values come back.
            return reg;
        }

        /// <summary>
        /// Adds a department name to the department table unless it is already there. Status "1"
        /// means a row was inserted, "-1" means the name exists. On an exception, Status keeps the
        /// value the caller sent.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/Rota/Insert_Dept_Details")]
        [System.Web.Http.ActionName("CurrentMonth")]
        public OnlineModel.RotaModel Insert_Dept_Details(OnlineModel.RotaModel q)
        {
            try
            {
                MySqlConnection consettings = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
                // The name is compared as text with MySQL's usual collation rules, so the result
                // depends on the column's case and accent settings.
                MySqlCommand cmd = new MySqlCommand("SELECT Count(*) from department where `department`=@department ", consettings);
                cmd.Parameters.AddWithValue("@department", Value(q.Department));
                cmd.CommandType = CommandType.Text;
                consettings.Open();
                object numb = cmd.ExecuteScalar();
                if (numb == null)
                    numb = 0;
                consettings.Close();
                int count = Convert.ToInt32(numb.ToString());
                // COUNT cannot be negative, so the two branches cover every count. A zero count
                // inserts the name, and one or more sets Status to "-1".
                if(count==0)
                {
                     cmd = new MySqlCommand("insert into department(department) values (@department)", consettings);
                    cmd.Parameters.AddWithValue("@department", Value(q.Department));
                    cmd.CommandType = CommandType.Text;
                    consettings.Open();

                    int i = cmd.ExecuteNonQuery();
                    q.Status = "1";
                    consettings.Close();
                }
                else if(count >= 1)
                {
                    // The table is left as it is. Status is a string here, unlike the int
                    // ReturnStatus used by the other insert actions.
                    q.Status = "-1";
                }
            }


            catch (Exception e)
            {

            }
            // Returns the posted object with only Status changed, so the client gets back the
            // department name it sent.
            return q;
        }

    }
}
