/*
 * Exposes HTTP POST actions on the partial LicenseController that read and write MySQL tables for
 * several separate features: antibiotic tracking records, a monthly doctors' duty rota, outpatient
 * refund acknowledgements, visit and cath-lab counts over date ranges, and dashboard user login
 * and password change. Each action builds its own MySqlConnection from CommonClass.getconnection
 * and opens it only around each command. Rows are mapped by column name into HallBookingModel,
 * RotaModel or LicenseModel objects. The actions share no state. The refund lookup and the refund
 * report read the acknowledgement table that the refund insert writes, and the dashboard login
 * reads the user table that the password change updates. Most actions catch every exception and
 * return whatever result they had built so far, while the two single-record insert actions
 * rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web.Http;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    [EnableCorsAttribute("*", "*", "*")]
    public partial class LicenseController: ApiController
    {
        #region ANTIBIOTIC
        /// <summary>
        /// Inserts one antibiotic tracking row built from q and returns the same q object
        /// unchanged, so the caller gets no generated id back. Created_By is filled from
        /// q.Uploaded_By, and Created_Time is set by the database server's clock rather than by
        /// anything the client sends.
        /// </summary>
        [HttpPost]
        [Route("api/License/Add_Antibiotic_Tracking_Data_Collection")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Add_Antibiotic_Tracking_Data_Collection(HallBookingModel q)
        {
            // Any failure, whether opening the connection or running the insert, is rethrown at
            // the bare throw below, so the caller never receives q for a failed insert.
            try
            {
                MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // The 24 listed columns match the 23 placeholders plus the current_timestamp()
                // subquery in the same order. Adding a column therefore needs an entry in both
                // lists and a matching AddWithValue call.
                MySqlCommand cmd1 = new MySqlCommand(" insert into Antibiotic_Tracking_Data_Collection (`UHID`,Age,`Sex`,Location,`Consultant_Name`,`High_End_antibiotic_Form`,`Form_Compliance`,`Dignosis`,`Culture_Sent`,`Date_of_Culture`,`Specimen`,Others_Pls,`Organisms`,`Treatment`,Date_of_starting_Antibiotic,Antibiotic_Allergy,If_Yes,Name_of_Antibiotic_Dose_Frequency,ID_Involved,Compile_with_Policy,Action,Date_on_which_action_taken,`Created_By`,`Created_Time`) values (@UHID,@Age,@Sex,@Location,@Consultant_Name,@High_End_antibiotic_Form,@Form_Compliance,@Dignosis,@Culture_Sent,@Date_of_Culture,@Specimen,@Others_Pls,@Organisms,@Treatment,@Date_of_starting_Antibiotic,@Antibiotic_Allergy,@If_Yes,@Name_of_Antibiotic_Dose_Frequency,@ID_Involved,@Compile_with_Policy,@Action,@Date_on_which_action_taken,@Created_By,(Select current_timestamp()) ) ", objcon);
                cmd1.CommandType = CommandType.Text;
                // AddWithValue infers each MySQL parameter type from the runtime value of the
                // property, so the stored format of the date fields depends on what the client
                // posted into q.
                cmd1.Parameters.AddWithValue("@UHID", q.UHID);
                cmd1.Parameters.AddWithValue("@Age", q.Age);
                cmd1.Parameters.AddWithValue("@Sex", q.Sex);
                cmd1.Parameters.AddWithValue("@Location", q.Location);
                cmd1.Parameters.AddWithValue("@Consultant_Name", q.Consultant_Name);
                cmd1.Parameters.AddWithValue("@High_End_antibiotic_Form", q.High_End_antibiotic_Form);
                cmd1.Parameters.AddWithValue("@Form_Compliance", q.Form_Compliance);
                cmd1.Parameters.AddWithValue("@Dignosis", q.Dignosis);
                cmd1.Parameters.AddWithValue("@Culture_Sent", q.Culture_Sent);
                cmd1.Parameters.AddWithValue("@Date_of_Culture", q.Date_of_Culture);
                cmd1.Parameters.AddWithValue("@Specimen", q.Specimen);
                cmd1.Parameters.AddWithValue("@Others_Pls", q.Others_Pls);
                cmd1.Parameters.AddWithValue("@Organisms", q.Organisms);
                cmd1.Parameters.AddWithValue("@Treatment", q.Treatment);
                cmd1.Parameters.AddWithValue("@Date_of_starting_Antibiotic", q.Date_of_starting_Antibiotic);
                cmd1.Parameters.AddWithValue("@Antibiotic_Allergy", q.Antibiotic_Allergy);
                cmd1.Parameters.AddWithValue("@If_Yes", q.If_Yes);
                cmd1.Parameters.AddWithValue("@Name_of_Antibiotic_Dose_Frequency", q.Name_of_Antibiotic_Dose_Frequency);
                cmd1.Parameters.AddWithValue("@ID_Involved", q.ID_Involved);
                cmd1.Parameters.AddWithValue("@Compile_with_Policy", q.Compile_with_Policy);
                cmd1.Parameters.AddWithValue("@Action", q.Action);
                cmd1.Parameters.AddWithValue("@Date_on_which_action_taken", q.Date_on_which_action_taken);
                // The creator column is filled from Uploaded_By; the model has no separately named
                // Created_By value here.
                cmd1.Parameters.AddWithValue("@Created_By", q.Uploaded_By);

                objcon.Open();
                int uresult = cmd1.ExecuteNonQuery();
                objcon.Close();
            }
            catch (Exception eq)
            {
                // A bare throw keeps the original stack trace, so the MySQL exception reaches the
                // Web API pipeline unchanged.
                throw;
                
            }
            return q;
        }

        /// <summary>
        /// Returns every antibiotic tracking row whose Created_Time falls between From_Date and
        /// To_Date, with both ends inclusive. Date() drops the time of day, so a row created late
        /// on the To_Date day is still included. Passing the same day as both bounds returns that
        /// one day's rows.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Antibiotic_tracking_data_collection_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_Antibiotic_tracking_data_collection_Details(HallBookingModel q)
        {
            List<HallBookingModel> rHallBookingModels = new List<HallBookingModel>();
            MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                // The connection is opened before Fill. A data adapter leaves an already open
                // connection open, which is why it is closed explicitly after the fill.
                objcon.Open();
                DataTable dsg = new DataTable();
                MySqlCommand cmdcompdetails;
                MySqlDataAdapter adgdetails;

                DataSet dgdetails = new DataSet();

                {
                    cmdcompdetails = new MySqlCommand("SELECT * FROM his_db.antibiotic_tracking_data_collection where Date(Created_Time) between @From_Date and @To_Date  ", objcon);
                    cmdcompdetails.Parameters.AddWithValue("@From_Date", q.From_Date);
                    cmdcompdetails.Parameters.AddWithValue("@To_Date", q.To_Date);

                    adgdetails = new MySqlDataAdapter(cmdcompdetails);
                    // The table name passed to Fill is only a label inside the DataSet; the result
                    // is read back by index as Tables[0].
                    adgdetails.Fill(dgdetails, "mhc_process_flow_data");
                    dsg = dgdetails.Tables[0];
                    objcon.Close();



                    // Each column is turned into text with ToString, so a NULL column becomes an
                    // empty string and date columns become culture-formatted strings, not the
                    // original database values.
                    for (int PatRowCount = 0; PatRowCount < dsg.Rows.Count; PatRowCount++)
                    {
                        HallBookingModel objOnlineMOdel = new HallBookingModel();

                        // SNo is the 1-based position in the result set. For example, the third
                        // row, where PatRowCount is 2, gets SNo 3. It is not the database id,
                        // which is copied separately.
                        objOnlineMOdel.SNo = PatRowCount + 1;
                        objOnlineMOdel.id = dsg.Rows[PatRowCount]["id"].ToString();
                        objOnlineMOdel.UHID = dsg.Rows[PatRowCount]["UHID"].ToString();
                        objOnlineMOdel.Age = dsg.Rows[PatRowCount]["Age"].ToString();
                        objOnlineMOdel.Sex = dsg.Rows[PatRowCount]["Sex"].ToString();
                        objOnlineMOdel.Location = dsg.Rows[PatRowCount]["Location"].ToString();
                        objOnlineMOdel.Consultant_Name = dsg.Rows[PatRowCount]["Consultant_Name"].ToString();
                        objOnlineMOdel.High_End_antibiotic_Form = dsg.Rows[PatRowCount]["High_End_antibiotic_Form"].ToString();
                        objOnlineMOdel.Form_Compliance = dsg.Rows[PatRowCount]["Form_Compliance"].ToString();
                        objOnlineMOdel.Dignosis = dsg.Rows[PatRowCount]["Dignosis"].ToString();
                        objOnlineMOdel.Culture_Sent = dsg.Rows[PatRowCount]["Culture_Sent"].ToString();
                        objOnlineMOdel.Date_of_Culture = dsg.Rows[PatRowCount]["Date_of_Culture"].ToString();
                        objOnlineMOdel.Specimen = dsg.Rows[PatRowCount]["Specimen"].ToString();
                        objOnlineMOdel.Others_Pls = dsg.Rows[PatRowCount]["Others_Pls"].ToString();
                        objOnlineMOdel.Organisms = dsg.Rows[PatRowCount]["Organisms"].ToString();
                        objOnlineMOdel.Treatment = dsg.Rows[PatRowCount]["Treatment"].ToString();
                        objOnlineMOdel.Date_of_starting_Antibiotic = dsg.Rows[PatRowCount]["Date_of_starting_Antibiotic"].ToString();
                        objOnlineMOdel.Antibiotic_Allergy = dsg.Rows[PatRowCount]["Antibiotic_Allergy"].ToString();
                        objOnlineMOdel.If_Yes = dsg.Rows[PatRowCount]["If_Yes"].ToString();
                        objOnlineMOdel.Name_of_Antibiotic_Dose_Frequency = dsg.Rows[PatRowCount]["Name_of_Antibiotic_Dose_Frequency"].ToString();
                        objOnlineMOdel.ID_Involved = dsg.Rows[PatRowCount]["ID_Involved"].ToString();
                        objOnlineMOdel.Compile_with_Policy = dsg.Rows[PatRowCount]["Compile_with_Policy"].ToString();
                        objOnlineMOdel.Action = dsg.Rows[PatRowCount]["Action"].ToString();
                        objOnlineMOdel.Date_on_which_action_taken = dsg.Rows[PatRowCount]["Date_on_which_action_taken"].ToString();



                        rHallBookingModels.Add(objOnlineMOdel);
                    }
                }
            }
            catch (Exception eq)
            {


            }
            // If any step throws, the catch above discards the exception. The caller then receives
            // the rows mapped before the failure, often none, and cannot tell this apart from an
            // empty date range.
            return rHallBookingModels;
        }
        #endregion

        #region ACTIVE_ROTA
        /// <summary>
        /// Saves a whole month's rota for one department in a single transaction, unless rows for
        /// that month and department already exist. Status is "1" when the rows were inserted and
        /// "-1" when a rota already existed. If anything throws, for example an empty or null list
        /// at Ques[0], Status is left as a new RotaModel has it.
        /// </summary>
        [HttpPost]
        [Route("api/License/Add_Doctors_Duty_Roaster")]
        [ActionName("CurrentMonth")]
        public RotaModel Add_Doctors_Duty_Roaster(List<RotaModel> Ques)
        {
            RotaModel Result = new RotaModel();
            try
            {
                MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=rota"));
                // The duplicate check uses only the first entry's Month_of_Rota and Department.
                // Later entries that carry a different month or department are inserted without
                // being checked on their own.
                MySqlCommand cmd1 = new MySqlCommand("SELECT Count(*) FROM rota.rotadetails where Month_of_Rota=@Month_of_Rota and Department = @Department ", objcon);
                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@Month_of_Rota", Ques[0].Month_of_Rota);
                cmd1.Parameters.AddWithValue("@Department", Ques[0].Department);
                objcon.Open();
                object UserAvailable = cmd1.ExecuteScalar();
                // COUNT(*) always returns one row, so the null guard only defaults to 0 if no
                // value comes back.
                if (UserAvailable == null) UserAvailable = 0;
                objcon.Close();
                // Exactly 0 existing rows allows the insert. Any positive count takes the "-1"
                // branch below, and nothing is written.
                int CountFields = Convert.ToInt32(UserAvailable.ToString());
                if (CountFields == 0)
                {
                    objcon.Open();
                    // All rows commit together at Commit. If one insert throws, Commit is skipped
                    // and disposing the uncommitted transaction rolls back the rows already sent,
                    // so a failed save leaves no partial month behind.
                    using (MySqlTransaction tran = objcon.BeginTransaction())
                    {
                    foreach (RotaModel listem in Ques)
                    {
                        // A new command is built for each entry and bound to tran, so every insert
                        // belongs to the batch committed after the loop. The RotaDay value is
                        // stored in the Day column.
                        cmd1 = new MySqlCommand(" insert into rotadetails (Department,RotaDate,Day,1st_on_Call,2nd_on_Call,3rd_on_Call,Month_of_Rota) values (@Department,@RotaDate,@RotaDay,@First_on_Call,@Second_on_Call,@Third_on_Call,@Month_of_Rota ) ", objcon);
                        cmd1.CommandType = CommandType.Text;
                        cmd1.Transaction = tran;
                        cmd1.Parameters.AddWithValue("@Department", listem.Department);
                        cmd1.Parameters.AddWithValue("@RotaDate", listem.RotaDate);
                        cmd1.Parameters.AddWithValue("@RotaDay", listem.RotaDay);
                        cmd1.Parameters.AddWithValue("@First_on_Call", listem.First_on_Call);
                        cmd1.Parameters.AddWithValue("@Second_on_Call", listem.Second_on_Call);
                        cmd1.Parameters.AddWithValue("@Third_on_Call", listem.Third_on_Call);
                        cmd1.Parameters.AddWithValue("@Month_of_Rota", listem.Month_of_Rota);

                        int uresult = cmd1.ExecuteNonQuery();

                    }
                    tran.Commit();
                    }
                    objcon.Close();
                    // Status "1" is set only after Commit and Close have both completed without
                    // throwing.
                    Result.Status = "1";
                }
                else if(CountFields >= 1)
                {
                    // "-1" reports that this month and department already had rows; the incoming
                    // list is ignored entirely.
                    Result.Status = "-1";
                }
            }
            catch (Exception eq)
            {
                
            }
            // Callers see "1" for inserted, "-1" for already present, or the default Status when
            // an exception was swallowed.
            return Result;
        }
        #endregion

        #region OP_REFUND
        /// <summary>
        /// Echoes each posted refund item back as a new model and adds RecordCount, the number of
        /// acknowledgement rows stored for the same UHID. One COUNT query runs per item, opening
        /// and closing the connection each time. RecordCount 0 means that UHID has no
        /// acknowledgement row yet. Because the count is keyed on UHID alone, one earlier
        /// acknowledgement makes every bill of that patient show a nonzero count.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_OP_Refund_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_OP_Refund_Details(List<HallBookingModel> Ques)
        {
            List<HallBookingModel> rHallBookingModel = new List<HallBookingModel>();
            MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                MySqlCommand cmd1;
                // j tracks the loop index, so SNo numbers the output 1, 2, 3 in input order.
                int j = 0;
                foreach (HallBookingModel listem in Ques)
                {
                    HallBookingModel HallBookingModel = new HallBookingModel();

                    cmd1 = new MySqlCommand("SELECT Count(*) from his_db.op_refund_acknowledment_details where `UHID`=@UHID ", objcon);
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@UHID", listem.UHID);

                    objcon.Open();
                    object count = cmd1.ExecuteScalar();
                    // COUNT(*) returns a single row, so this guard just defaults the count to 0 if
                    // no value comes back.
                    if (count == null) count = 0;
                    objcon.Close();

                    HallBookingModel.SNo = (j + 1);
                    HallBookingModel.UHID = listem.UHID;
                    // BillDate is filled from BILL_DATE_DUMMY; the other *_DUMMY fields keep their
                    // own names in the output.
                    HallBookingModel.BillDate = listem.BILL_DATE_DUMMY;
                    HallBookingModel.ENCOUNTER_NO_DUMMY = listem.ENCOUNTER_NO_DUMMY;
                    HallBookingModel.PATIENT_NAME_DUMMY = listem.PATIENT_NAME_DUMMY;
                    HallBookingModel.BILLING_TYPE_DUMMY = listem.BILLING_TYPE_DUMMY;
                    HallBookingModel.BILL_AMOUNT_DUMMY = listem.BILL_AMOUNT_DUMMY;
                    HallBookingModel.CREDIT_NOTE_AMOUNT_DUMMY = listem.CREDIT_NOTE_AMOUNT_DUMMY;
                    HallBookingModel.PAYMENT_TYPE_DUMMY = listem.PAYMENT_TYPE_DUMMY;
                    HallBookingModel.CREDIT_NOTE_REMARKS_DUMMY = listem.CREDIT_NOTE_REMARKS_DUMMY;
                    HallBookingModel.ITEM_CODE_DUMMY = listem.ITEM_CODE_DUMMY;
                    HallBookingModel.ITEM_NAME_DUMMY = listem.ITEM_NAME_DUMMY;
                    HallBookingModel.ITEM_AMOUNT_DUMMY = listem.ITEM_AMOUNT_DUMMY;

                    HallBookingModel.RecordCount = Convert.ToInt32(count.ToString());
                    rHallBookingModel.Add(HallBookingModel);
                    // If a query fails partway through, the catch below returns only the items
                    // processed before the failure. A null input list yields an empty list.
                    j += 1;
                    
                }
            }
            catch (Exception eq)
            {
            }
            return rHallBookingModel;
        }
        /// <summary>
        /// Stores one refund acknowledgement, stamped with the database server's current time in
        /// Acknowledgement_Time. It writes the row that Get_OP_Refund_Details counts by UHID and
        /// that Get_OP_Refund_Acknowledment_Details lists by date. Bill_Date is taken from
        /// q.BillDate, and errors are rethrown to the caller.
        /// </summary>
        [HttpPost]
        [Route("api/License/Add_OP_Refund_Acknowledment_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Add_OP_Refund_Acknowledment_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Nine placeholders plus the timestamp subquery match the ten listed columns in
                // order. A new column needs an entry in both lists and a parameter.
                MySqlCommand cmd1 = new MySqlCommand(" insert into op_refund_acknowledment_details (`EncounterNo`,UHID,Patient_Name,`Bill_Date`,Bill_Type,`Bill_Amount`,`Credit_Note_Amount`,`Credit_Note_Remarks`,`Acknowledgement_Received_By`,`Acknowledgement_Time`) values (@EncounterNo,@UHID,@Patient_Name,@Bill_Date,@Bill_Type,@Bill_Amount,@Credit_Note_Amount,@Credit_Note_Remarks,@Acknowledgement_Received_By,(Select current_timestamp()) ) ", objcon);
                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
                cmd1.Parameters.AddWithValue("@UHID", q.UHID);
                cmd1.Parameters.AddWithValue("@Patient_Name", q.Patient_Name);
                cmd1.Parameters.AddWithValue("@Bill_Date", q.BillDate);
                cmd1.Parameters.AddWithValue("@Bill_Type", q.Bill_Type);
                cmd1.Parameters.AddWithValue("@Bill_Amount", q.Bill_Amount);
                cmd1.Parameters.AddWithValue("@Credit_Note_Amount", q.Credit_Note_Amount);
                cmd1.Parameters.AddWithValue("@Credit_Note_Remarks", q.Credit_Note_Remarks);
                cmd1.Parameters.AddWithValue("@Acknowledgement_Received_By", q.Acknowledgement_Received_By);

                objcon.Open();
                int uresult = cmd1.ExecuteNonQuery();
                objcon.Close();
            }
            catch (Exception eq)
            {
                throw;
                
            }
            return q;
        }
        /// <summary>
        /// Lists the acknowledgements whose Acknowledgement_Time date lies in the inclusive range
        /// From_Date to To_Date. Values are mapped to strings the same way as in the antibiotic
        /// report. The Bill_Date column is mapped back to the BillDate property.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_OP_Refund_Acknowledment_Details")]
        [ActionName("CurrentMonth")]
        public List<HallBookingModel> Get_OP_Refund_Acknowledment_Details(HallBookingModel q)
        {
            List<HallBookingModel> rHallBookingModels = new List<HallBookingModel>();
            MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                // The connection is opened before the adapter fills, so the adapter leaves it open
                // and it is closed explicitly after the fill.
                objcon.Open();
                DataTable dsg = new DataTable();
                MySqlCommand cmdcompdetails;
                MySqlDataAdapter adgdetails;

                DataSet dgdetails = new DataSet();

                {
                    cmdcompdetails = new MySqlCommand("SELECT * FROM his_db.op_refund_acknowledment_details where Date(Acknowledgement_Time) between @From_Date and @To_Date  ", objcon);
                    cmdcompdetails.Parameters.AddWithValue("@From_Date", q.From_Date);
                    cmdcompdetails.Parameters.AddWithValue("@To_Date", q.To_Date);

                    adgdetails = new MySqlDataAdapter(cmdcompdetails);
                    adgdetails.Fill(dgdetails, "mhc_process_flow_data");
                    dsg = dgdetails.Tables[0];
                    objcon.Close();



                    for (int PatRowCount = 0; PatRowCount < dsg.Rows.Count; PatRowCount++)
                    {
                        HallBookingModel objOnlineMOdel = new HallBookingModel();

                        // SNo is the 1-based row position in this result, not the stored id.
                        objOnlineMOdel.SNo = PatRowCount + 1;
                        objOnlineMOdel.id = dsg.Rows[PatRowCount]["id"].ToString();
                        objOnlineMOdel.EncounterNo = dsg.Rows[PatRowCount]["EncounterNo"].ToString();
                        objOnlineMOdel.UHID = dsg.Rows[PatRowCount]["UHID"].ToString();
                        objOnlineMOdel.Patient_Name = dsg.Rows[PatRowCount]["Patient_Name"].ToString();
                        objOnlineMOdel.BillDate = dsg.Rows[PatRowCount]["Bill_Date"].ToString();
                        objOnlineMOdel.Bill_Type = dsg.Rows[PatRowCount]["Bill_Type"].ToString();
                        objOnlineMOdel.Bill_Amount = dsg.Rows[PatRowCount]["Bill_Amount"].ToString();
                        objOnlineMOdel.Credit_Note_Amount = dsg.Rows[PatRowCount]["Credit_Note_Amount"].ToString();
                        objOnlineMOdel.Credit_Note_Remarks = dsg.Rows[PatRowCount]["Credit_Note_Remarks"].ToString();
                        objOnlineMOdel.Acknowledgement_Received_By = dsg.Rows[PatRowCount]["Acknowledgement_Received_By"].ToString();
                        objOnlineMOdel.Acknowledgement_Time = dsg.Rows[PatRowCount]["Acknowledgement_Time"].ToString();

                        rHallBookingModels.Add(objOnlineMOdel);
                    }
                }
            }
            catch (Exception eq)
            {

               
            }
            // Exceptions are swallowed, so a failed query returns the rows mapped so far, often an
            // empty list.
            return rHallBookingModels;
        }
        #endregion


        /// <summary>
        /// Fills q with eight visit counts from the `patient visit` table for one fixed location.
        /// Four visit categories are each counted once for the current range (From_Date to To_Date)
        /// and once for the previous range (From_Date_Pre to To_Date_Pre). Each category's variance
        /// is current minus previous, so 120 now and 100 before gives 20, and 90 now gives -10.
        /// Each query opens and closes the connection on its own. If one throws, the counts set
        /// before it remain in q and the later fields keep their posted values.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Patient_Visit_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Patient_Visit_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<db-password>;Convert Zero Datetime=True"));
                // This total counts every visit type except 'Inpatient'. Emergency, Outpatient and
                // Services are subsets of it, so for the same range the total is at least the sum
                // of those three counts.
                MySqlCommand cmd1 = new MySqlCommand(@"SELECT Count(*) from `patient visit` WHERE DATE(`Visit Date`) between @From_Date and @To_Date and `Patient Visit Type`  NOT IN ('Inpatient') AND Locationame='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date);
                objcon.Open();

                object count = cmd1.ExecuteScalar();
                if (count == null) count = 0;

                objcon.Close();
                q.Total_Encounter_No = Convert.ToInt32(count.ToString());

                // The SQL text is the same as the first query; only the parameters change, here to
                // the previous-period bounds.
                cmd1 = new MySqlCommand(@"SELECT Count(*) from `patient visit` WHERE DATE(`Visit Date`) between @From_Date and @To_Date and `Patient Visit Type`  NOT IN ('Inpatient') AND Locationame='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date_Pre);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date_Pre);
                objcon.Open();

                count = cmd1.ExecuteScalar();
                if (count == null) count = 0;

                objcon.Close();
                q.Total_Encounter_No_Pre = Convert.ToInt32(count.ToString());

                // A positive variance means more visits in the current range than in the previous
                // one.
                q.Total_Encounter_No_Variance = Convert.ToInt32(q.Total_Encounter_No) - Convert.ToInt32(q.Total_Encounter_No_Pre);

                // Counts only the 'Emergency' type for the current range; the next query repeats
                // this for the previous range.
                cmd1 = new MySqlCommand(@"SELECT Count(*) from `patient visit` WHERE DATE(`Visit Date`) between @From_Date and @To_Date and `Patient Visit Type`  IN ('Emergency') AND Locationame='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date);
                objcon.Open();

                count = cmd1.ExecuteScalar();
                if (count == null) count = 0;

                objcon.Close();
                q.Total_Emergency_Visits = Convert.ToInt32(count.ToString());

                cmd1 = new MySqlCommand(@"SELECT Count(*) from `patient visit` WHERE DATE(`Visit Date`) between @From_Date and @To_Date and `Patient Visit Type`  IN ('Emergency') AND Locationame='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date_Pre);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date_Pre);
                objcon.Open();

                count = cmd1.ExecuteScalar();
                if (count == null) count = 0;

                objcon.Close();
                q.Total_Emergency_Visits_Pre = Convert.ToInt32(count.ToString());

                q.Total_Emergency_Visits_Variance = Convert.ToInt32(q.Total_Emergency_Visits) - Convert.ToInt32(q.Total_Emergency_Visits_Pre);

                // Counts only the 'Outpatient' type, first for the current range and then for the
                // previous range.
                cmd1 = new MySqlCommand(@"SELECT Count(*) from `patient visit` WHERE DATE(`Visit Date`) between @From_Date and @To_Date and `Patient Visit Type`  IN ('Outpatient') AND Locationame='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date);
                objcon.Open();

                count = cmd1.ExecuteScalar();
                if (count == null) count = 0;

                objcon.Close();
                q.Total_OP_Visits = Convert.ToInt32(count.ToString());

                cmd1 = new MySqlCommand(@"SELECT Count(*) from `patient visit` WHERE DATE(`Visit Date`) between @From_Date and @To_Date and `Patient Visit Type`  IN ('Outpatient') AND Locationame='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date_Pre);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date_Pre);
                objcon.Open();

                count = cmd1.ExecuteScalar();
                if (count == null) count = 0;

                objcon.Close();
                q.Total_OP_Visits_Pre = Convert.ToInt32(count.ToString());

                q.Total_OP_Visits_Variance = Convert.ToInt32(q.Total_OP_Visits) - Convert.ToInt32(q.Total_OP_Visits_Pre);

                // Counts only the 'Services' type, in the same current-then-previous pattern.
                cmd1 = new MySqlCommand(@"SELECT Count(*) from `patient visit` WHERE DATE(`Visit Date`) between @From_Date and @To_Date and `Patient Visit Type`  IN ('Services') AND Locationame='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date);
                objcon.Open();

                count = cmd1.ExecuteScalar();
                if (count == null) count = 0;

                objcon.Close();
                q.Total_Services_Visits = Convert.ToInt32(count.ToString());

                cmd1 = new MySqlCommand(@"SELECT Count(*) from `patient visit` WHERE DATE(`Visit Date`) between @From_Date and @To_Date and `Patient Visit Type`  IN ('Services') AND Locationame='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date_Pre);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date_Pre);
                objcon.Open();

                count = cmd1.ExecuteScalar();
                if (count == null) count = 0;

                objcon.Close();
                q.Total_Services_Visits_Pre = Convert.ToInt32(count.ToString());

                // The last variance is computed only if all eight queries succeeded.
                q.Total_Services_Visits_Variance = Convert.ToInt32(q.Total_Services_Visits) - Convert.ToInt32(q.Total_Services_Visits_Pre);
            }
            catch (Exception eq)
            {
                
            }
            return q;
        }




        #region DASHBOARD_HELP_DESK
        /// <summary>
        /// Looks up the employee name whose empno equals the posted UserName and whose Dashboard
        /// flag is 1. If several rows match, the last one read wins. If none match or the query
        /// fails, EmpName keeps whatever value was posted.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_User_Name_Dashboard_Details")]
        [ActionName("CurrentMonth")]
        public LicenseModel Get_User_Name_Dashboard_Details(LicenseModel job)
        {
            MySqlDataReader reader;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            
            try
            {
                conn.Open();
                // Unlike the login check, this lookup matches on empno rather than the Username
                // column.
                MySqlCommand cmnd1 = new MySqlCommand("Select empname from userdetails_complaint where empno=@UserName and ( Dashboard=1)", conn);
                cmnd1.Parameters.AddWithValue("@UserName", job.UserName);
                reader = cmnd1.ExecuteReader();
                while (reader.Read())
                {
                    job.EmpName = reader["empname"].ToString();
                }
                conn.Close();
            }
            catch (Exception eq)
            {
                
            }
            return job;
        }
        /// <summary>
        /// Dashboard login. Exactly one row must match the user name and password, with Blocked '0'
        /// and Dashboard '1'. On success ReturnStatus becomes 1, and the name, department and
        /// Dashboard flag are loaded. Any other count, including 0 or a duplicate match of 2, gives
        /// ReturnStatus 0 with "Invalid Login".
        /// </summary>
        [HttpPost]
        [Route("api/License/LoginCheck_for_Dashboard")]
        [ActionName("CurrentMonth")]
        public LicenseModel LoginCheck_for_Dashboard(LicenseModel job)
        {

            MySqlDataReader reader;
            MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySqlCommand cmd1 = new MySqlCommand();
            // The count query runs before the try block, so a failure while opening the connection
            // or executing this query propagates to the caller.
            cmd1 = new MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Blocked='0' and (Dashboard='1')", conn);
            cmd1.CommandType = CommandType.Text;
            cmd1.Parameters.AddWithValue("@UserName", job.UserName);
            cmd1.Parameters.AddWithValue("@Password", job.Password);
            conn.Open();
            object count = cmd1.ExecuteScalar();
            if (count == null) count = 0;
            conn.Close();
            try
            {
                int CountFields = Convert.ToInt32(count.ToString());
                // The test is for exactly 1, not at least 1, so duplicate user rows with the same
                // password are rejected.
                if (CountFields == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The details query filters by username only; the password check has already
                    // been done by the count above.
                    cmd1 = new MySqlCommand("Select empname,Department,Dashboard from userdetails_complaint where username=@UserName", conn);
                    cmd1.Parameters.AddWithValue("@UserName", job.UserName);

                    conn.Open();
                    reader = cmd1.ExecuteReader();
                    while (reader.Read())
                    {
                        job.EmpName = reader["empname"].ToString();
                        job.Department = reader["Department"].ToString();
                        // AdminPriority receives the raw Dashboard column value as text.
                        job.AdminPriority = reader["Dashboard"].ToString();
                    }
                    conn.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (SqlException e)
            {

            }
            return job;
        }

        /// <summary>
        /// Sets a new Password for every userdetails_complaint row with the posted username. It
        /// then reports ReturnStatus 1 and a success message. If an exception occurs, the catch
        /// leaves ReturnStatus and ReturnMessage as they were posted.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails_for_Dashboard_details")]
        [ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails_for_Dashboard_details(LicenseModel lic)
        {
            try

            {

                MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                MySqlCommand cmd1 = new MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName", objcon);
                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@NewPassword", lic.NewPassword);
                cmd1.Parameters.AddWithValue("@UserName", lic.UserName);

                objcon.Open();
                int uresult = cmd1.ExecuteNonQuery();
                // The status is set once ExecuteNonQuery returns; uresult, the number of rows
                // changed, is not consulted.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                objcon.Close();
            }
            catch (Exception e)
            {

            }
            return lic;
        }
        #endregion

        #region CATH_LAB
        /// <summary>
        /// Counts the `daily patient orders` rows for the fixed location with itemstatus 'BILLED'
        /// whose OrderDate falls in the inclusive From_Date to To_Date range. The count is stored
        /// in Total_Cath_Lab. If the query fails, Total_Cath_Lab keeps its posted value because the
        /// exception is swallowed.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Cath_Lab_Details")]
        [ActionName("CurrentMonth")]
        public HallBookingModel Get_Cath_Lab_Details(HallBookingModel q)
        {
            try
            {
                MySqlConnection objcon = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<db-password>;Convert Zero Datetime=True"));
                MySqlCommand cmd1 = new MySqlCommand(@"SELECT Count(*) from `daily patient orders` WHERE DATE(`OrderDate`) between @From_Date and @To_Date and itemstatus='BILLED' AND locname='VALRALIN' ", objcon);

                cmd1.CommandType = CommandType.Text;
                cmd1.Parameters.AddWithValue("@From_Date", q.From_Date);
                cmd1.Parameters.AddWithValue("@To_Date", q.To_Date);
                objcon.Open();

                object count = cmd1.ExecuteScalar();
                // COUNT(*) yields a single row, so this only defaults the value to 0 when nothing
                // comes back.
                if (count == null) count = 0;

                objcon.Close();
                q.Total_Cath_Lab = Convert.ToInt32(count.ToString());
            }
            catch (Exception eq)
            {
                
            }
            return q;
        }
        #endregion
    }
}
