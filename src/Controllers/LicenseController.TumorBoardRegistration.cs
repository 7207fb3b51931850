/*
 * Serves HTTP POST endpoints that read training-return records and tumor-board data from MySQL,
 * and that register tumor-board patients and their uploaded documents. Each action builds its own
 * connection from a string passed through CommonClass.getconnection, runs a parameterized query or
 * stored procedure, and copies each result row into a new QMSModel, reformatting date columns into
 * display strings. Registration takes two calls: Insert_Tumor_Board_Details works out the next
 * request number from the highest stored RID and inserts the patient row. The Request_ID it
 * returns must then be carried in the first element sent to Insert_Tumor_Board_Upload_Details,
 * which adds upload rows and sets that patient's Status to '1'.
 * Insert_Tumor_Board_Details_Without_Files does all of this in one call, using a single
 * placeholder upload row. The dashboard read merges these tables per patient by running extra
 * count and max queries inside its row loop.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;
using System.Data;
using OnlineModel;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Web.Hosting;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {


        /// <summary>
        /// Returns each employee_details row whose training both starts and ends inside the
        /// requested FromDate..ToDate range. Rows are numbered from 1 in the order MySQL returns
        /// them. A training that overlaps the range but starts before FromDate or ends after ToDate
        /// is left out.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Training_Returns")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Training_Returns(QMSModel q)
        {
            List<QMSModel> oQMSModelList = new List<QMSModel>();
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                // open connection
                connection.Open();
                DataTable dt = new DataTable();
                // BETWEEN includes both ends, and both conditions must hold. With a range of day 1
                // to day 10, a training from day 3 to day 5 is kept, one from day 10 to day 10 is
                // kept, and one from day 8 to day 12 is dropped.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM hall_booking.employee_details where (From_Date between @FromDate and @ToDate) and (To_Date between @FromDate and @ToDate) ", connection);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                // The name given to Fill only labels the table inside the DataSet; the rows are
                // read back through Tables[0].
                da.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                // No rows gives an empty list, not an error.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel temp = new QMSModel();
                    // SNo is the 1-based position within this result, not a database key, so it
                    // changes whenever the filter changes.
                    temp.SNo = i + 1;
                    temp.Training_Return_ID = dt.Rows[i]["Training_Return_ID"].ToString();
                    
                    // The column is turned into text and parsed again under the current culture.
                    // The date part is then printed as two-digit day, two-digit month and
                    // four-digit year, followed by a space and the raw FromTime text. A NULL
                    // From_Date becomes an empty string, which makes Parse throw.
                    DateTime myDate = DateTime.Parse(dt.Rows[i]["From_Date"].ToString());
                    temp.From_Date = myDate.ToString("dd/MM/yyyy")+ " "+ dt.Rows[i]["FromTime"].ToString();
                    DateTime myDate1 = DateTime.Parse(dt.Rows[i]["To_Date"].ToString());
                    temp.To_Date = myDate1.ToString("dd/MM/yyyy") + " " + dt.Rows[i]["ToTime"].ToString();
                    temp.Name_of_the_Training = dt.Rows[i]["Name_of_the_Training"].ToString();
                    temp.Area_of_Training = dt.Rows[i]["Area_of_Training"].ToString();
                    temp.Type_of_Training = dt.Rows[i]["Type_of_Training"].ToString();
                    temp.Department = dt.Rows[i]["Department"].ToString();
                    temp.Training_hrs = dt.Rows[i]["Training_hrs"].ToString();
                    temp.No_of_participants = dt.Rows[i]["No_of_participants"].ToString();
                    temp.Emp_Type = dt.Rows[i]["Emp_Type"].ToString();
                    temp.Trainer_EmpID = dt.Rows[i]["Trainer_EmpID"].ToString();
                    temp.Trainer_Name = dt.Rows[i]["Trainer_Name"].ToString();
                    temp.Training_source = dt.Rows[i]["Training_source"].ToString();
                    temp.RegisteredBy = dt.Rows[i]["RegisteredBy"].ToString();
                    temp.RegisteredDate = dt.Rows[i]["RegisteredDate"].ToString();
                    temp.Training_Vendor_Name = dt.Rows[i]["Training_Vendor_Name"].ToString();
                    // Column and property names differ here: EmpID fills EmpNo, and further down
                    // Assessment_Score fills Score.
                    temp.EmpNo = dt.Rows[i]["EmpID"].ToString();
                    temp.EmpName = dt.Rows[i]["EmpName"].ToString();
                    temp.Score = dt.Rows[i]["Assessment_Score"].ToString();
                    temp.Assessment_Type = dt.Rows[i]["Assessment_Type"].ToString();
                    temp.Location = dt.Rows[i]["Location"].ToString();
                    oQMSModelList.Add(temp);
                }
             
                connection.Close();

            }
            catch (Exception ex)
            {
                // Rethrowing keeps the original stack trace, so the caller sees the failure
                // instead of a partial list.
                throw;
            }

            return oQMSModelList;
        }

        /// <summary>
        /// Uses the same row mapping as Get_Training_Returns, but selects every employee row of one
        /// training return, matched on q.id. Assessment_Type is not copied, so it keeps QMSModel's
        /// default value.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Training_Returns_for_Individuals")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Training_Returns_for_Individuals(QMSModel q)
        {
            List<QMSModel> oQMSModelList = new List<QMSModel>();
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                // open connection
                connection.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM hall_booking.employee_details where Training_Return_ID=@Training_Return_ID ", connection);
                // The request's generic id field is what carries the Training_Return_ID to match.
                cmd.Parameters.AddWithValue("@Training_Return_ID", q.id);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel temp = new QMSModel();
                    temp.SNo = i + 1;
                    temp.Training_Return_ID = dt.Rows[i]["Training_Return_ID"].ToString();

                    DateTime myDate = DateTime.Parse(dt.Rows[i]["From_Date"].ToString());
                    temp.From_Date =myDate.ToString("dd/MM/yyyy")+ " "+ dt.Rows[i]["FromTime"].ToString();
                    DateTime myDate1 = DateTime.Parse(dt.Rows[i]["To_Date"].ToString());
                    temp.To_Date = myDate1.ToString("dd/MM/yyyy") + " "+ dt.Rows[i]["ToTime"].ToString();
                    temp.Name_of_the_Training = dt.Rows[i]["Name_of_the_Training"].ToString();
                    temp.Area_of_Training = dt.Rows[i]["Area_of_Training"].ToString();
                    temp.Type_of_Training = dt.Rows[i]["Type_of_Training"].ToString();
                    temp.Department = dt.Rows[i]["Department"].ToString();
                    temp.Training_hrs = dt.Rows[i]["Training_hrs"].ToString();
                    temp.No_of_participants = dt.Rows[i]["No_of_participants"].ToString();
                    temp.Emp_Type = dt.Rows[i]["Emp_Type"].ToString();
                    temp.Trainer_EmpID = dt.Rows[i]["Trainer_EmpID"].ToString();
                    temp.Trainer_Name = dt.Rows[i]["Trainer_Name"].ToString();
                    temp.Training_source = dt.Rows[i]["Training_source"].ToString();
                    temp.RegisteredBy = dt.Rows[i]["RegisteredBy"].ToString();
                    temp.RegisteredDate = dt.Rows[i]["RegisteredDate"].ToString();
                    temp.Training_Vendor_Name = dt.Rows[i]["Training_Vendor_Name"].ToString();
                    temp.EmpNo = dt.Rows[i]["EmpID"].ToString();
                    temp.EmpName = dt.Rows[i]["EmpName"].ToString();
                    temp.Score = dt.Rows[i]["Assessment_Score"].ToString();
                   
                    temp.Location = dt.Rows[i]["Location"].ToString();
                    oQMSModelList.Add(temp);
                }

                connection.Close();

            }
            catch (Exception ex)
            {
                throw;
            }

            return oQMSModelList;
        }

        /// <summary>
        /// Reads the training_returns table instead of employee_details and also filters on
        /// Location. It copies the row's id, not Training_Return_ID, and fills none of the
        /// per-employee fields such as EmpNo or Score.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Dashboard_Details")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Dashboard_Details(QMSModel q)
        {
            List<QMSModel> oQMSModelList = new List<QMSModel>();
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                // open connection
                connection.Open();
                DataTable dt = new DataTable();
                // Every condition is joined by AND, so the inner parentheses do not change the
                // result. Start date, end date and Location must all match.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM hall_booking.training_returns where (From_Date between @FromDate and @ToDate) and (To_Date between @FromDate and @ToDate and Location=@Location) ", connection);
                cmd.Parameters.AddWithValue("@FromDate", q.FromDate);
                cmd.Parameters.AddWithValue("@ToDate", q.ToDate);
                cmd.Parameters.AddWithValue("@Location", q.Location);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "hall_details");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel temp = new QMSModel();
                    temp.SNo = i + 1;
                    // The id set here is the key a client would pass back as q.id to
                    // Get_Training_Returns_for_Individuals.
                    temp.id = dt.Rows[i]["id"].ToString();
                    DateTime myDate = DateTime.Parse(dt.Rows[i]["From_Date"].ToString());
                    temp.From_Date = myDate.ToString("dd/MM/yyyy")+ " "+ dt.Rows[i]["FromTime"].ToString();
                    DateTime myDate1 = DateTime.Parse(dt.Rows[i]["To_Date"].ToString());
                    temp.To_Date = myDate1.ToString("dd/MM/yyyy") + " "+ dt.Rows[i]["ToTime"].ToString();
                    temp.Name_of_the_Training = dt.Rows[i]["Name_of_the_Training"].ToString();
                    temp.Area_of_Training = dt.Rows[i]["Area_of_Training"].ToString();
                    temp.Type_of_Training = dt.Rows[i]["Type_of_Training"].ToString();
                    temp.Department = dt.Rows[i]["Department"].ToString();
                    temp.Training_hrs = dt.Rows[i]["Training_hrs"].ToString();
                    temp.No_of_participants = dt.Rows[i]["No_of_participants"].ToString();
                    temp.Emp_Type = dt.Rows[i]["Emp_Type"].ToString();
                    temp.Trainer_EmpID = dt.Rows[i]["Trainer_EmpID"].ToString();
                    temp.Trainer_Name = dt.Rows[i]["Trainer_Name"].ToString();
                    temp.Training_source = dt.Rows[i]["Training_source"].ToString();
                    temp.RegisteredBy = dt.Rows[i]["RegisteredBy"].ToString();
                    temp.RegisteredDate = dt.Rows[i]["RegisteredDate"].ToString();
                    temp.Training_Vendor_Name = dt.Rows[i]["Training_Vendor_Name"].ToString();

                    oQMSModelList.Add(temp);
                }

                connection.Close();

            }
            catch (Exception ex)
            {
                throw;
            }

            return oQMSModelList;
        }




        /// <summary>
        /// Finds visits in the patient visit table whose Visit ID equals q.EncounterNo. For each
        /// match it returns UHID, PatientName, Age and Gender, which the tumor-board registration
        /// form can prefill from.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Encounter_Details_for_Tumor_Board")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Encounter_Details_for_Tumor_Board(QMSModel q)
        {
            List<QMSModel> oQMSModelList = new List<QMSModel>();
            try
            {
                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_PASSWORD;Convert Zero Datetime=True"));



                // Column and table names containing spaces or slashes must stay wrapped in
                // backticks for MySQL to parse them.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE `Visit ID`=@VisitID ", connection);
                cmd.Parameters.AddWithValue("@VisitID", q.EncounterNo);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                // DbDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, which is why this method never calls Open. The later Close has
                // nothing left to close.
                da.Fill(ds, "LicensePath");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel temp = new QMSModel();
                    temp.UHID = dt.Rows[i]["UHID"].ToString();
                    temp.PatientName = dt.Rows[i]["PatientName"].ToString();
                    temp.Age = dt.Rows[i]["Age"].ToString();
                    temp.Gender = dt.Rows[i]["Gender"].ToString();
                    oQMSModelList.Add(temp);
                }
                connection.Close();

            }
            catch (Exception ex)
            {

            }

            // On any exception the catch block is empty, so the caller receives the list built so
            // far, which is empty if the query itself failed.
            return oQMSModelList;
        }


        /// <summary>
        /// Lists active doctors at one fixed location whose DepartmentName contains "Oncology"
        /// anywhere. The LIKE pattern has % on both sides, so partial matches also qualify.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Active_Oncology_Doctor_List_for_Tumor_Board")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Active_Oncology_Doctor_List_for_Tumor_Board(QMSModel q)
        {
            List<QMSModel> oQMSModelList = new List<QMSModel>();

            try
            {
                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_PASSWORD;Convert Zero Datetime=True"));



                // GROUP BY DoctorID keeps one row per doctor, so a doctor listed under several
                // oncology departments appears only once.
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM `doctor masters` WHERE Locationame='PELMELIX' AND `Active/Inactive`='active' AND DepartmentName LIKE '%Oncology%' GROUP BY DoctorID " , connection);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel temp = new QMSModel();
                    // The Name column fills DoctorName; DoctorID is passed through as text.
                    temp.DoctorName = dt.Rows[i]["Name"].ToString();
                    temp.DoctorID = dt.Rows[i]["DoctorID"].ToString();
                    oQMSModelList.Add(temp);
                }
                connection.Close();

            }
            catch (Exception ex)
            {

            }

            return oQMSModelList;
        }

        /// <summary>
        /// Returns at most ten visits for q.UHID, newest first, leaving out rows whose Locationame
        /// is 'MGMAD'. These are the encounters a user can pick from when registering a tumor-board
        /// case.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Encounter_Number_Details_for_Tumor_Board")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Encounter_Number_Details_for_Tumor_Board(QMSModel q)
        {
            List<QMSModel> oQMSModelList = new List<QMSModel>();

            try
            {
                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=YOUR_PASSWORD;Convert Zero Datetime=True"));



                MySqlCommand cmd = new MySqlCommand("SELECT `Visit Date`,`Visit ID` FROM `patient visit` WHERE UHID=@UHID AND Locationame!='MGMAD' ORDER BY `Visit Date` DESC LIMIT 10 ", connection);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel temp = new QMSModel();
                    // Visit_Date keeps the raw ToString form of the column, whose layout depends
                    // on the server culture. The combined field below is the fixed-format version.
                    temp.Visit_Date = dt.Rows[i]["Visit Date"].ToString();
                    temp.VisitID = dt.Rows[i]["Visit ID"].ToString();
                    DateTime myDate = DateTime.Parse(dt.Rows[i]["Visit Date"].ToString());
                    // Joins the visit id, a hyphen and the visit date as dd-MM-yyyy. For example,
                    // visit id V12 gives "V12-" followed by the two-digit day, month and
                    // four-digit year, separated by hyphens.
                    temp.VisitID_with_Date = dt.Rows[i]["Visit ID"].ToString()+"-"+ myDate.ToString("dd-MM-yyyy");
                    oQMSModelList.Add(temp);
                }
                connection.Close();

            }
            catch (Exception ex)
            {

            }

            return oQMSModelList;
        }


        /// <summary>
        /// Assigns the next request number and inserts one tumor-board patient row through a stored
        /// procedure, returning the same model with Request_ID filled in. ReturnStatus becomes 1
        /// only when both steps finish. If anything throws, the empty catch returns q with
        /// ReturnStatus unchanged, and Request_ID may already be set even though nothing was
        /// inserted.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Tumor_Board_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Tumor_Board_Details(QMSModel q)
        {
            try
            {

                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
              
                // MAX over an empty table yields NULL, and ExecuteScalar hands it back as
                // DBNull.Value.
                MySqlCommand cmd = new MySqlCommand("SELECT max(RID) FROM his_db.tumor_board_patient_details ", connection);
                connection.Open();
                Object oValue = cmd.ExecuteScalar();
                // DBNull.Value.ToString() is an empty string, so an empty table starts numbering
                // at 1001.
                if (oValue.ToString() == "")
                {

                    q.Request_ID = "1001";
                }
                else
                {

                    // Otherwise the next number is the highest stored RID plus one. For example, a
                    // stored maximum of 1005 gives Request_ID "1006".
                    int counting = Convert.ToInt32(oValue.ToString()) + 1;
                    q.Request_ID = counting.ToString();

                }
                connection.Close();
                
                //Create Command
                var query = "Insert_Tumor_Board_details";

                 // The command is replaced but the same connection object is reused. It was closed
                 // just above, so it is opened again before executing.
                 cmd = new MySqlCommand(query, connection);
                cmd.CommandType = CommandType.StoredProcedure;
                // These parameters are bound to the stored procedure by name, so they must match
                // the procedure's own parameter names. Renaming one on either side breaks the
                // insert.
                cmd.Parameters.Add(new MySqlParameter("RID", q.Request_ID));
                cmd.Parameters.Add(new MySqlParameter("EncounterNo", q.EncounterNo));
                cmd.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                cmd.Parameters.Add(new MySqlParameter("Patient_Name", q.Patient_Name));
                cmd.Parameters.Add(new MySqlParameter("Primary_Consultant", q.Primary_Consultant));
                cmd.Parameters.Add(new MySqlParameter("RegisteredBy", q.RegisteredBy));
                cmd.Parameters.Add(new MySqlParameter("Age", q.Age));
                cmd.Parameters.Add(new MySqlParameter("Gender", q.Gender));
                cmd.Parameters.Add(new MySqlParameter("Tumor_Area", q.Tumor_Area));
                
                connection.Open();
                int temp = cmd.ExecuteNonQuery();
                connection.Close();

                q.ReturnStatus = 1;
            }
            catch(Exception e)
            {

            }
            return q;
        }

        /// <summary>
        /// Registers a patient exactly as Insert_Tumor_Board_Details does, then records one
        /// placeholder upload row and sets the patient's Status to '1'. This lets a case be marked
        /// as submitted without real files. The three statements run on separate opens of one
        /// connection, in order.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Tumor_Board_Details_Without_Files")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Tumor_Board_Details_Without_Files(QMSModel q)
        {
            try
            {

                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                MySqlCommand cmd = new MySqlCommand("SELECT max(RID) FROM his_db.tumor_board_patient_details ", connection);
                connection.Open();
                Object oValue = cmd.ExecuteScalar();
                // An empty result means no RID exists yet, so the first request number is 1001;
                // otherwise the highest RID is increased by one.
                if (oValue.ToString() == "")
                {
                    q.Request_ID = "1001";
                }
                else
                {
                    int counting = Convert.ToInt32(oValue.ToString()) + 1;
                    q.Request_ID = counting.ToString();
                }
                connection.Close();

                //Create Command
                var query = "Insert_Tumor_Board_details";

                cmd = new MySqlCommand(query, connection);
                cmd.CommandType = CommandType.StoredProcedure;
               
                cmd.Parameters.Add(new MySqlParameter("RID", q.Request_ID));
                cmd.Parameters.Add(new MySqlParameter("EncounterNo", q.EncounterNo));
                cmd.Parameters.Add(new MySqlParameter("UHID", q.UHID));
                cmd.Parameters.Add(new MySqlParameter("Patient_Name", q.Patient_Name));
                cmd.Parameters.Add(new MySqlParameter("Primary_Consultant", q.Primary_Consultant));
                cmd.Parameters.Add(new MySqlParameter("RegisteredBy", q.RegisteredBy));
                cmd.Parameters.Add(new MySqlParameter("Age", q.Age));
                cmd.Parameters.Add(new MySqlParameter("Gender", q.Gender));
                cmd.Parameters.Add(new MySqlParameter("Tumor_Area", q.Tumor_Area));

                connection.Open();
                int temp = cmd.ExecuteNonQuery();
                connection.Close();

                // Copies the registration fields into the upload field names. The following insert
                // reads them from there, and the returned model carries both.
                q.PatientName = q.Patient_Name;
                q.Uploaded_By = q.RegisteredBy;

                // The upload row uses '-' for visit id, topic and date of visit, and empty strings
                // for file path and original filename. The upload time comes from the database
                // clock via current_timestamp().
                cmd = new MySqlCommand(" insert into tumor_board_upload_details (Request_ID,UHID,Patient_Name,Upload_VisitID,Topic,Date_of_Visit,FilePath,Original_Filename,Uploaded_By,Uplaoded_Date) values(@Request_ID,@UHID,@Patient_Name,'-','-','-','','',@Uploaded_By,(Select current_timestamp()) ) ", connection);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@Request_ID", q.Request_ID);
                cmd.Parameters.AddWithValue("@UHID", q.UHID);
                cmd.Parameters.AddWithValue("@Patient_Name", q.PatientName);
                cmd.Parameters.AddWithValue("@Uploaded_By", q.Uploaded_By);
                connection.Open();
                int dtYetToPick = cmd.ExecuteNonQuery();
                connection.Close();

                // Status '1' is the same value the file-upload path sets. On the dashboard, a case
                // registered without files therefore looks the same as one with uploads.
                cmd = new MySqlCommand(" update tumor_board_patient_details Set Status='1' where RID=@RID ", connection);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@RID", q.Request_ID);
                connection.Open();
                int dtYetToPick1 = cmd.ExecuteNonQuery();
                connection.Close();

                // Set last, so a value of 1 means all three statements ran without throwing.
                q.ReturnStatus = 1;
            }
            catch (Exception e)
            {

            }
            return q;
        }


        /// <summary>
        /// Inserts one upload row per element of Ques, then sets Status to '1' for the request. The
        /// result is a fresh, empty QMSModel that carries no status.
        /// </summary>
        [HttpPost]
        [Route("api/License/Insert_Tumor_Board_Upload_Details")]
        [ActionName("CurrentMonth")]
        public QMSModel Insert_Tumor_Board_Upload_Details(List<QMSModel> Ques)
        {
            QMSModel oMyGATEPassListModel1 = new QMSModel();
            try
            {
                MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));

                // A null Ques throws here. An empty list skips the loop and then fails at Ques[0]
                // below; both exceptions are rethrown by the catch.
                foreach (QMSModel q in Ques)
                {
                    //Create Command
                    MySqlCommand cmd = new MySqlCommand(" insert into tumor_board_upload_details (Request_ID,UHID,Patient_Name,Upload_VisitID,Topic,Date_of_Visit,FilePath,Original_Filename,Uploaded_By,Uplaoded_Date) values(@Request_ID,@UHID,@Patient_Name,@Upload_VisitID,@Topic,@Date_of_Visit,@FilePath,@Original_Filename,@Uploaded_By,(Select current_timestamp()) ) ", connection);
                    cmd.CommandType = CommandType.Text;
                    // Every row takes its Request_ID from the first element, so the whole batch is
                    // attached to Ques[0]'s request whatever the later elements hold.
                    cmd.Parameters.AddWithValue("@Request_ID", Ques[0].Request_ID);
                    cmd.Parameters.AddWithValue("@UHID", q.UHID);
                    cmd.Parameters.AddWithValue("@Patient_Name", q.PatientName);
                    cmd.Parameters.AddWithValue("@Upload_VisitID", q.VisitID);
                    // The model's Subject property is stored in the Topic column.
                    cmd.Parameters.AddWithValue("@Topic", q.Subject);
                    cmd.Parameters.AddWithValue("@Date_of_Visit", q.Date_of_Visit);
                    cmd.Parameters.AddWithValue("@FilePath", q.FilePath);
                    cmd.Parameters.AddWithValue("@Original_Filename", q.Original_Filename);
                    cmd.Parameters.AddWithValue("@Uploaded_By", q.Uploaded_By);
                    // The connection is opened and closed around each row, so rows inserted before
                    // a failure stay in the table when a later row throws.
                    connection.Open();
                    int temp = cmd.ExecuteNonQuery();

                    connection.Close();
                }

                //Create Command
                MySqlCommand cmd1 = new MySqlCommand(" update tumor_board_patient_details Set Status='1' where RID=@RID ", connection);
                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@RID", Ques[0].Request_ID);
                connection.Open();
                int dtYetToPick = cmd1.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception e)
            {
                throw;
            }

            return oMyGATEPassListModel1;
        }

        /// <summary>
        /// Lists every registered tumor-board patient, highest RID first. For each patient it adds
        /// the number of discussion rows and, when there is at least one, the highest
        /// T_Encounter_ID. This issues up to two extra queries per patient.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Tumor_Board_Patient_Details_for_Dashboard")]
        [ActionName("CurrentMonth")]
        public List<QMSModel> Get_Tumor_Board_Patient_Details_for_Dashboard(QMSModel q)
        {
            List<QMSModel> oQMSModelList = new List<QMSModel>();
            MySqlConnection connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                // open connection
                connection.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM his_db.tumor_board_patient_details order by RID desc", connection);
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "tumor_board_patient_details");
                dt = ds.Tables[0];
                // Closed before the loop because each per-row query below opens and closes the
                // same connection.
                connection.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    QMSModel temp = new QMSModel();
                    temp.SNo = i + 1;
                    temp.id = dt.Rows[i]["RID"].ToString();
                    temp.EncounterNo = dt.Rows[i]["EncounterNo"].ToString();
                    temp.UHID = dt.Rows[i]["UHID"].ToString();
                    temp.Tumor_Area = dt.Rows[i]["Tumor_Area"].ToString();
                    temp.Patient_Name = dt.Rows[i]["Patient_Name"].ToString();
                    // RegisteredDate is parsed under the current culture and re-emitted as
                    // yyyy-MM-dd, so a NULL column makes Parse throw.
                    DateTime myDate = DateTime.Parse(dt.Rows[i]["RegisteredDate"].ToString());
                    temp.RegisteredDate = myDate.ToString("yyyy-MM-dd");

                    // Discussion rows are matched on Request_ID, which holds the patient row's
                    // RID.
                    cmd = new MySqlCommand("SELECT Count(*) FROM his_db.tumor_board_discussion_details where Request_ID=@Request_ID ", connection);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@Request_ID", dt.Rows[i]["RID"].ToString());
                    connection.Open();
                    Object oValue = cmd.ExecuteScalar();
                    if (oValue == null)
                        oValue = 0;
                    temp.Tumor_Board_discussion_Count = Convert.ToInt32(oValue.ToString());
                    connection.Close();

                    // With a count of 0, T_Encounter_ID is set to the text "0".
                    if (temp.Tumor_Board_discussion_Count > 0)
                    {
                        // MAX returns one row even when the RID has no encounter rows. Its NULL
                        // value becomes an empty string in the loop below, which is a different
                        // result from the "0" used when there are no discussions.
                        cmd = new MySqlCommand("SELECT Max(T_Encounter_ID) as T_Encounter_ID  FROM his_db.tumor_board_t_encounter_details where RID=@RID ", connection);
                        cmd.Parameters.AddWithValue("@RID", dt.Rows[i]["RID"].ToString());
                        connection.Open();
                        MySqlDataReader reader12 = cmd.ExecuteReader();
                        // The aggregate query returns a single row, so this loop assigns at most
                        // once.
                        while (reader12.Read())
                        {
                            temp.T_Encounter_ID =  reader12["T_Encounter_ID"].ToString();
                        }
                        connection.Close();
                    }
                    else
                        temp.T_Encounter_ID = "0";

                    // Status is passed through as stored; the upload endpoints set it to '1'.
                    temp.Status = dt.Rows[i]["Status"].ToString();
                    oQMSModelList.Add(temp);
                }
            }
            catch (Exception ex)
            {

            }

            // On any exception the empty catch returns the patients mapped so far. An error part
            // way through therefore yields a shortened list rather than a failure.
            return oQMSModelList;
        }


    }
}
