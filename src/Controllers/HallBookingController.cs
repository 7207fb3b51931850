/*
 * Serves a hall-booking web API plus several unrelated lookup and checklist endpoints. Each action
 * builds its own MySQL connection, runs one or a few parameterised statements, and maps DataTable
 * rows onto HallBookingModel objects. The booking path runs through CheckHallExists (an overlap
 * test against pending and approved rows), then Inser_Hall_Booking_Details (one stored-procedure
 * call per calendar day), then Insert_Generel_Requirement_Details (item rows plus a flag on the
 * booking), then the Update_* actions that set isApproved to '1' or '-1', or IsImportant to '1'.
 * Read actions hide rows whose isApproved is '-1', except the lookup by id, and most hall actions
 * have a _PELMELIX twin that points at its own tables. Exceptions are mostly caught and dropped,
 * so callers get a partial list or their own request back.
 */
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace EVVOTEC.Controllers
{
    /// <summary>
    /// Holds no fields. Every value an action needs arrives in the posted HallBookingModel (or a
    /// list of them), and all lasting state lives in the MySQL tables, so actions share nothing in
    /// memory and can be called in any order. Each routed action carries the same ActionName value
    /// and is reached through its own Route template. The HttpPost or HttpGet attribute on each one
    /// fixes its verb.
    /// </summary>
    public class HallBookingController : ApiController
    {
        /// <summary>
        /// Turns a possibly null model property into the value bound to a MySQL parameter: null
        /// becomes the empty string, anything else its ToString text. Every parameter built through
        /// it is therefore a string, and MySQL converts it to the column type when comparing or
        /// storing. For example, a null HallName binds as '' and matches only rows whose HallName
        /// is empty, while an int 5 binds as '5'.
        /// </summary>
        private static string SqlValue(object value)
        {
            return value == null ? "" : value.ToString();
        }

        #region Hall_Booking
        /// <summary>
        /// Returns every row of the event-type table as id and Event_Type pairs, numbered from 1 in
        /// the order the server returns them; the posted model is not read. If a database error
        /// occurs, the list built so far (usually empty) is returned instead of an error response.
        /// </summary>
        [Route("api/HallBooking/Get_Event_Type")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Event_Type(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            // The connection is built from the descriptor passed to CommonClass.getconnection.
            // Here it names the hall_booking schema; the login actions pass helpdesk_it and the
            // report actions pass his_db.
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from type_of_event_details", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                // Fill runs the query and materialises the rows. The name given to Fill only
                // labels the DataTable inside the DataSet, and the result is read back by index 0,
                // so the label has no effect on which rows are mapped.
                adp.Fill(ds, "type_of_event_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    // SNo is a 1-based display counter over the result rows, not a database key:
                    // the third row returned gets SNo 3 whatever its id is.
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.Event_Type = DT.Rows[i]["Event_Type"].ToString();
                    details.Add(pc);
                }
                // Close sits inside the try, so it runs only when every row was mapped without
                // throwing.
                conn.Close();
            }
            catch (Exception ex)
            {
                // The exception text is produced and discarded, and control falls through to the
                // return with whatever rows were added before the failure.
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Lists the halls for the main booking table, copying each row's Name_of_Hall into
        /// HallName. CheckHallExists only runs a query when the posted HallName equals one of its
        /// seven literal names, so a hall name stored here must match one of those literals to get
        /// an overlap check.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Name")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Name(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_details", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    // The hall table stores the name in Name_of_Hall, while booking rows store it
                    // in HallName; the value is copied across unchanged.
                    pc.HallName = DT.Rows[i]["Name_of_Hall"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Same listing as Get_Hall_Name, but over the _PELMELIX hall table.
        /// CheckHallExists_PELMELIX recognises only 'Tumor Board Room', 'Room no : 419' and 'ICU2',
        /// so any other name returned here gets no overlap check.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Name_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Name_PELMELIX(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_details_PELMELIX", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                // The DataTable label 'hall_details' is reused from the other listing; the SQL
                // text, not this label, decides which table is read.
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.HallName = DT.Rows[i]["Name_of_Hall"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Creates one booking row per calendar day from From_Date to To_Date, each row carrying
        /// that day's FromTime-to-ToTime window. It first asks MySQL to list the days, then calls
        /// the hall_booking_details stored procedure once per day. The posted model is returned
        /// with ReturnStatus set to 1 if at least one call succeeded. No overlap test happens here;
        /// CheckHallExists is a separate call.
        /// </summary>
        [Route("api/HallBooking/Inser_Hall_Booking_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Inser_Hall_Booking_Details(OnlineModel.HallBookingModel q)
        {
            OnlineModel.HallBookingModel details = new OnlineModel.HallBookingModel();
            try
            {
                // The connection is created inside the try and shared by the day query and every
                // per-day procedure call below.
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                // A recursive CTE yields one row per day. The anchor selects @From_Date itself,
                // and each step adds one day while the result stays on or before @To_Date. For
                // example, a To_Date three days after From_Date gives four rows: D, D+1, D+2 and
                // D+3. If To_Date is earlier than From_Date, the anchor row still comes back, so
                // exactly one day is booked. The column is named dt and is read by that name
                // below.
                MySql.Data.MySqlClient.MySqlCommand comdss = new MySql.Data.MySqlClient.MySqlCommand("WITH RECURSIVE t as ( select @From_Date as dt " +
                                                                                                     " UNION " +
                                                                                                     " SELECT DATE_ADD(t.dt, INTERVAL 1 DAY) FROM t WHERE DATE_ADD(t.dt, INTERVAL 1 DAY) <= @To_Date" +
                                                                                                     ")" +
                                                                                                     "select * FROM t; ", conn);
                // Both bounds go in as strings through SqlValue and should be date-only text. The
                // anchor row echoes @From_Date verbatim into dt, and dt is then prefixed to the
                // time text in the loop.
                comdss.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                comdss.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                MySql.Data.MySqlClient.MySqlDataAdapter adpss; adpss = new MySql.Data.MySqlClient.MySqlDataAdapter(comdss);
                System.Data.DataTable rotas = new System.Data.DataTable();
                System.Data.DataSet dsss = new System.Data.DataSet();
                // Fill opens the closed connection, runs the CTE, closes it again, and leaves the
                // day list in the first table of the DataSet.
                adpss.Fill(dsss, "rotadetails");
                rotas = dsss.Tables[0];
                rotas = dsss.Tables[0];
                // The connection is already closed after Fill. This keeps it closed before the
                // loop, which opens and closes it around each procedure call.
                conn.Close();
                // Makes one stored-procedure call per listed day, in ascending date order. There
                // is no transaction around the loop, so a failure on day k leaves the days before
                // k inserted and skips the rest.
                for (int I = 0; I < rotas.Rows.Count; I++)
                {
                    // Builds each day's start and end by appending the posted time text to the
                    // day's string form. For example, day D with FromTime '09:00' and ToTime
                    // '11:30' gives 'D 09:00' and 'D 11:30'. A three-day range therefore produces
                    // three separate 09:00–11:30 bookings, not one continuous block.
                    string Start_Date = rotas.Rows[I]["dt"].ToString() + " " + q.FromTime;
                    string End_Date = rotas.Rows[I]["dt"].ToString() + " " + q.ToTime;
                    // The stored procedure performs the actual insert. The command is rebuilt on
                    // each iteration, so its parameter collection starts empty every time.
                    MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("hall_booking_details", conn);
                    comd.CommandType = System.Data.CommandType.StoredProcedure;
                    // Parameters are named without the @ prefix and are matched to the procedure's
                    // parameter names. Unlike most statements in this class, the raw property
                    // values are passed here without going through SqlValue.
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("HallName", q.HallName));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("EventName", q.EventName));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Type_of_Event", q.Type_of_Event));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("From_Date", Start_Date));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("To_Date", End_Date));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Booking_Department", q.Booking_Department));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Booking_Person_ContactNo", q.Booking_Person_ContactNo));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Booking_Person_MailID", q.Booking_Person_MailID));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("ParticipationCount", q.ParticipationCount));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Booking_Source", q.Booking_Source));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Sponcer", q.Sponcer));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Remarks", q.Remarks));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("BookedBy", q.BookedBy));
                    // The connection is opened for each day and closed right after, so each call
                    // runs on a freshly opened connection from the same object.
                    conn.Open();
                    // The affected-row count is read but not compared with anything; reaching the
                    // next line only means the call did not throw.
                    int count = comd.ExecuteNonQuery();
                    // Set after every successful call, so it is 1 once any day has been stored,
                    // even if a later day then fails. If the day query returns nothing or the
                    // first call throws, ReturnStatus keeps the value the client posted.
                    q.ReturnStatus = 1;
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the returned object does not show whether all
                // days or only some were stored.
                ex.ToString();
            }
            // Returns the request object rather than a fresh model, so every field the client sent
            // comes back alongside ReturnStatus.
            return q;
        }
        /// <summary>
        /// Twin of Inser_Hall_Booking_Details that calls the hall_booking_details_pelmelix
        /// procedure instead. The day listing, time concatenation, per-day open and close, and
        /// partial-failure behaviour are the same.
        /// </summary>
        [Route("api/HallBooking/Inser_Hall_Booking_Details_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Inser_Hall_Booking_Details_PELMELIX(OnlineModel.HallBookingModel q)
        {
            OnlineModel.HallBookingModel details = new OnlineModel.HallBookingModel();
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));


                // Same inclusive day listing as the main insert: one row for the start day and one
                // for each following day up to To_Date.
                MySql.Data.MySqlClient.MySqlCommand comdss = new MySql.Data.MySqlClient.MySqlCommand("WITH RECURSIVE t as ( select @From_Date as dt " +
                                                                                                      " UNION " +
                                                                                                      " SELECT DATE_ADD(t.dt, INTERVAL 1 DAY) FROM t WHERE DATE_ADD(t.dt, INTERVAL 1 DAY) <= @To_Date" +
                                                                                                      ")" +
                                                                                                      "select * FROM t; ", conn);
                comdss.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                comdss.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                MySql.Data.MySqlClient.MySqlDataAdapter adpss; adpss = new MySql.Data.MySqlClient.MySqlDataAdapter(comdss);
                System.Data.DataTable rotas = new System.Data.DataTable();
                System.Data.DataSet dsss = new System.Data.DataSet();
                adpss.Fill(dsss, "rotadetails");
                rotas = dsss.Tables[0];
                rotas = dsss.Tables[0];
                conn.Close();
                for (int I = 0; I < rotas.Rows.Count; I++)
                {
                    string Start_Date = rotas.Rows[I]["dt"].ToString() + " " + q.FromTime;
                    string End_Date = rotas.Rows[I]["dt"].ToString() + " " + q.ToTime;
                    // Only the procedure name differs from the main insert; the procedure must
                    // accept the thirteen parameter names bound below.
                    MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("hall_booking_details_pelmelix", conn);
                    comd.CommandType = System.Data.CommandType.StoredProcedure;
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("HallName", q.HallName));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("EventName", q.EventName));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Type_of_Event", q.Type_of_Event));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("From_Date", Start_Date));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("To_Date", End_Date));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Booking_Department", q.Booking_Department));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Booking_Person_ContactNo", q.Booking_Person_ContactNo));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Booking_Person_MailID", q.Booking_Person_MailID));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("ParticipationCount", q.ParticipationCount));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Booking_Source", q.Booking_Source));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Sponcer", q.Sponcer));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("Remarks", q.Remarks));
                    comd.Parameters.Add(new MySql.Data.MySqlClient.MySqlParameter("BookedBy", q.BookedBy));

                    conn.Open();
                    int count = comd.ExecuteNonQuery();
                    // As in the main insert, this flag reports that at least one day was stored,
                    // not that all of them were.
                    q.ReturnStatus = 1;
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return q;
        }

        /// <summary>
        /// Returns all non-cancelled bookings for one hall, newest id first, with From_Date and
        /// To_Date reformatted for display. Pending ('0') and approved ('1') rows both appear, as
        /// would any other isApproved value apart from '-1'.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Booking_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Booking_Details(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // isApproved!='-1' drops rows cancelled by Update_Canceled_Status. Ordering by id
                // descending puts the row with the highest id at SNo 1.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_booking_details where HallName=@HallName and isApproved!='-1' order by id desc", conn);
                // HallName is matched by equality with the posted value; a null name binds as ''
                // and returns rows only if some booking has an empty hall name.
                comd.Parameters.AddWithValue("@HallName", SqlValue(q.HallName));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.HallName = DT.Rows[i]["HallName"].ToString();
                    pc.EventName = DT.Rows[i]["EventName"].ToString();
                    pc.Type_of_Event = DT.Rows[i]["Type_of_Event"].ToString();
                    // DateTime.Parse reads the cell's text using the server's current culture. A
                    // value it cannot parse throws, which ends the loop and returns only the
                    // bookings mapped before that row.
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    // The custom format gives day/month/year with 24-hour time, so the fifth day
                    // of the first month at 14:30 becomes 05/01/<year> 14:30. The '/' stands for
                    // the culture's date separator, so a culture that uses '.' would produce dots.
                    pc.From_Date = Dt1.ToString("dd/MM/yyyy HH:mm");
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    pc.To_Date = Dt2.ToString("dd/MM/yyyy HH:mm");
                    pc.Booking_Department = DT.Rows[i]["Booking_Department"].ToString();
                    pc.Booking_Person_ContactNo = DT.Rows[i]["Booking_Person_ContactNo"].ToString();
                    pc.Booking_Person_MailID = DT.Rows[i]["Booking_Person_MailID"].ToString();
                    pc.ParticipationCount = DT.Rows[i]["ParticipationCount"].ToString();
                    pc.Booking_Source = DT.Rows[i]["Booking_Source"].ToString();
                    pc.Sponcer = DT.Rows[i]["Sponcer"].ToString();
                    pc.Remarks = DT.Rows[i]["Remarks"].ToString();
                    pc.BookedBy = DT.Rows[i]["BookedBy"].ToString();
                    // BookedDate is passed through in the cell's default string form, not
                    // reformatted like the event dates.
                    pc.BookedDate = DT.Rows[i]["BookedDate"].ToString();
                    pc.General_Requirements = DT.Rows[i]["General_Requirements"].ToString();
                    // The column is isApproved in the table and IsApproved on the model. The
                    // values the code writes or tests are '0', '1' and '-1', and the query has
                    // already filtered out '-1'.
                    pc.IsApproved = DT.Rows[i]["isApproved"].ToString();
                    // IsImportant is '1' once Update_Directors_Office_Status has run for this row.
                    pc.IsImportant = DT.Rows[i]["IsImportant"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Same per-hall listing over hall_booking_details_pelmelix. The mapping and date formats
        /// match Get_Hall_Booking_Details, so a row that fails DateTime.Parse truncates this list
        /// in the same way.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Booking_Details_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Booking_Details_PELMELIX(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // Cancelled rows here are the ones set to '-1' by Update_Canceled_Status_PELMELIX.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_booking_details_pelmelix where HallName=@HallName and isApproved!='-1' order by id desc", conn);
                comd.Parameters.AddWithValue("@HallName", SqlValue(q.HallName));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.HallName = DT.Rows[i]["HallName"].ToString();
                    pc.EventName = DT.Rows[i]["EventName"].ToString();
                    pc.Type_of_Event = DT.Rows[i]["Type_of_Event"].ToString();
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    pc.From_Date = Dt1.ToString("dd/MM/yyyy HH:mm");
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    pc.To_Date = Dt2.ToString("dd/MM/yyyy HH:mm");
                    pc.Booking_Department = DT.Rows[i]["Booking_Department"].ToString();
                    pc.Booking_Person_ContactNo = DT.Rows[i]["Booking_Person_ContactNo"].ToString();
                    pc.Booking_Person_MailID = DT.Rows[i]["Booking_Person_MailID"].ToString();
                    pc.ParticipationCount = DT.Rows[i]["ParticipationCount"].ToString();
                    pc.Booking_Source = DT.Rows[i]["Booking_Source"].ToString();
                    pc.Sponcer = DT.Rows[i]["Sponcer"].ToString();
                    pc.Remarks = DT.Rows[i]["Remarks"].ToString();
                    pc.BookedBy = DT.Rows[i]["BookedBy"].ToString();
                    pc.BookedDate = DT.Rows[i]["BookedDate"].ToString();
                    pc.General_Requirements = DT.Rows[i]["General_Requirements"].ToString();
                    pc.IsApproved = DT.Rows[i]["isApproved"].ToString();
                    pc.IsImportant = DT.Rows[i]["IsImportant"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Lists non-cancelled bookings from every hall in the main table whose start day falls
        /// inside the posted range, newest id first, with the same display formatting as the
        /// per-hall listing.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Booking_Details_for_Admin")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Booking_Details_for_Admin(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // Date(From_Date) strips the time, so both bounds are inclusive whole days. With
                // From_Date D and To_Date D+2, a booking starting at D+2 23:00 is included. Only
                // the start counts, so a booking that starts on D-1 and runs into D is left out.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_booking_details where Date(From_Date) between @From_Date and @To_Date and isApproved!='-1' order by id desc", conn);
                // Both bounds are bound as text. For BETWEEN to act as a date range, they need to
                // be in a form MySQL compares against a DATE, such as year-month-day.
                comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.HallName = DT.Rows[i]["HallName"].ToString();
                    pc.EventName = DT.Rows[i]["EventName"].ToString();
                    pc.Type_of_Event = DT.Rows[i]["Type_of_Event"].ToString();
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    pc.From_Date = Dt1.ToString("dd/MM/yyyy HH:mm");
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    pc.To_Date = Dt2.ToString("dd/MM/yyyy HH:mm");
                    pc.Booking_Department = DT.Rows[i]["Booking_Department"].ToString();
                    pc.Booking_Person_ContactNo = DT.Rows[i]["Booking_Person_ContactNo"].ToString();
                    pc.Booking_Person_MailID = DT.Rows[i]["Booking_Person_MailID"].ToString();
                    pc.ParticipationCount = DT.Rows[i]["ParticipationCount"].ToString();
                    pc.Booking_Source = DT.Rows[i]["Booking_Source"].ToString();
                    pc.Sponcer = DT.Rows[i]["Sponcer"].ToString();
                    pc.Remarks = DT.Rows[i]["Remarks"].ToString();
                    pc.BookedBy = DT.Rows[i]["BookedBy"].ToString();
                    pc.BookedDate = DT.Rows[i]["BookedDate"].ToString();
                    pc.General_Requirements = DT.Rows[i]["General_Requirements"].ToString();
                    pc.IsApproved = DT.Rows[i]["isApproved"].ToString();
                    pc.IsImportant = DT.Rows[i]["IsImportant"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Date-range listing over the _PELMELIX bookings, with the same inclusive whole-day rule
        /// on the start date and the same newest-first order.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Booking_Details_for_Admin_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Booking_Details_for_Admin_PELMELIX(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_booking_details_pelmelix where Date(From_Date) between @From_Date and @To_Date and isApproved!='-1' order by id desc", conn);
                comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.HallName = DT.Rows[i]["HallName"].ToString();
                    pc.EventName = DT.Rows[i]["EventName"].ToString();
                    pc.Type_of_Event = DT.Rows[i]["Type_of_Event"].ToString();
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    pc.From_Date = Dt1.ToString("dd/MM/yyyy HH:mm");
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    pc.To_Date = Dt2.ToString("dd/MM/yyyy HH:mm");
                    pc.Booking_Department = DT.Rows[i]["Booking_Department"].ToString();
                    pc.Booking_Person_ContactNo = DT.Rows[i]["Booking_Person_ContactNo"].ToString();
                    pc.Booking_Person_MailID = DT.Rows[i]["Booking_Person_MailID"].ToString();
                    pc.ParticipationCount = DT.Rows[i]["ParticipationCount"].ToString();
                    pc.Booking_Source = DT.Rows[i]["Booking_Source"].ToString();
                    pc.Sponcer = DT.Rows[i]["Sponcer"].ToString();
                    pc.Remarks = DT.Rows[i]["Remarks"].ToString();
                    pc.BookedBy = DT.Rows[i]["BookedBy"].ToString();
                    pc.BookedDate = DT.Rows[i]["BookedDate"].ToString();
                    pc.General_Requirements = DT.Rows[i]["General_Requirements"].ToString();
                    pc.IsApproved = DT.Rows[i]["isApproved"].ToString();
                    pc.IsImportant = DT.Rows[i]["IsImportant"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Fetches bookings by id from the main table and returns them as a list, which is empty if
        /// nothing matches. Unlike the other readers, it does not filter on isApproved, so a
        /// cancelled booking still comes back with IsApproved '-1'.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Booking_Details_By_ID")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Booking_Details_By_ID(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // The posted id arrives as text through SqlValue and is compared with the id
                // column; MySQL converts it for the comparison.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_booking_details where id=@id ", conn);
                comd.Parameters.AddWithValue("@id", SqlValue(q.id));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.HallName = DT.Rows[i]["HallName"].ToString();
                    pc.EventName = DT.Rows[i]["EventName"].ToString();
                    pc.Type_of_Event = DT.Rows[i]["Type_of_Event"].ToString();
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    pc.From_Date = Dt1.ToString("dd/MM/yyyy HH:mm");
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    pc.To_Date = Dt2.ToString("dd/MM/yyyy HH:mm");
                    pc.Booking_Department = DT.Rows[i]["Booking_Department"].ToString();
                    pc.Booking_Person_ContactNo = DT.Rows[i]["Booking_Person_ContactNo"].ToString();
                    pc.Booking_Person_MailID = DT.Rows[i]["Booking_Person_MailID"].ToString();
                    pc.ParticipationCount = DT.Rows[i]["ParticipationCount"].ToString();
                    pc.Booking_Source = DT.Rows[i]["Booking_Source"].ToString();
                    pc.Sponcer = DT.Rows[i]["Sponcer"].ToString();
                    pc.Remarks = DT.Rows[i]["Remarks"].ToString();
                    pc.BookedBy = DT.Rows[i]["BookedBy"].ToString();
                    pc.BookedDate = DT.Rows[i]["BookedDate"].ToString();
                    pc.General_Requirements = DT.Rows[i]["General_Requirements"].ToString();
                    pc.IsApproved = DT.Rows[i]["isApproved"].ToString();
                    pc.IsImportant = DT.Rows[i]["IsImportant"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Shapes one hall's non-cancelled bookings for a calendar view. Each entry gets title,
        /// start, end and allDay fields, typed From_Date_New and To_Date_New values, and, for
        /// bookings flagged with general requirements, the list of requested items. One extra query
        /// runs per flagged booking, so round trips grow with the number of such bookings.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Booking_Details_for_Calendar_View")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Booking_Details_for_Calendar_View(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                System.Data.DataTable DTdetails = new System.Data.DataTable();
                // There is no ORDER BY, so rows come back in whatever order the server chooses,
                // and SNo numbers them in that order.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_booking_details where HallName=@HallName and isApproved!='-1'", conn);
                comd.Parameters.AddWithValue("@HallName", SqlValue(q.HallName));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                // The connection is closed before the loop, and each requirements query below
                // relies on Fill to open and close it again.
                conn.Close();
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    // A fresh item list is created for each booking, so a booking without
                    // requirements still gets an empty, non-null HallBookingItemList.
                    System.Collections.Generic.List<OnlineModel.HallBookingSubModel> ListSubModel = new System.Collections.Generic.List<OnlineModel.HallBookingSubModel>();

                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.HallName = DT.Rows[i]["HallName"].ToString();
                    // EventName is exposed as title rather than EventName, alongside the start,
                    // end and allDay fields set below.
                    pc.title = DT.Rows[i]["EventName"].ToString();
                    pc.Type_of_Event = DT.Rows[i]["Type_of_Event"].ToString();
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    // Start and end use year-month-day with 24-hour time, a sortable text form,
                    // unlike the day/month/year text the list endpoints return.
                    pc.start = Dt1.ToString("yyyy-MM-dd HH:mm");
                    // The same cell is parsed again into a DateTime, so callers get both the
                    // formatted text and a typed value for the start and the end.
                    pc.From_Date_New = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    pc.To_Date_New = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    pc.end = Dt2.ToString("yyyy-MM-dd HH:mm");
                    pc.Booking_Department = DT.Rows[i]["Booking_Department"].ToString();
                    pc.Booking_Person_ContactNo = DT.Rows[i]["Booking_Person_ContactNo"].ToString();
                    pc.Booking_Person_MailID = DT.Rows[i]["Booking_Person_MailID"].ToString();
                    pc.ParticipationCount = DT.Rows[i]["ParticipationCount"].ToString();
                    pc.Booking_Source = DT.Rows[i]["Booking_Source"].ToString();
                    pc.Sponcer = DT.Rows[i]["Sponcer"].ToString();
                    pc.Remarks = DT.Rows[i]["Remarks"].ToString();
                    pc.BookedBy = DT.Rows[i]["BookedBy"].ToString();
                    pc.BookedDate = DT.Rows[i]["BookedDate"].ToString();
                    pc.General_Requirements = DT.Rows[i]["General_Requirements"].ToString();
                    pc.IsApproved = DT.Rows[i]["isApproved"].ToString();
                    pc.IsImportant = DT.Rows[i]["IsImportant"].ToString();
                    // Every entry is marked as timed, never all-day, whatever its length.
                    pc.allDay = false;
                    // The flag is set to '1' by Insert_Generel_Requirement_Details; any other
                    // value, including an empty cell, skips the item query.
                    if (pc.General_Requirements == "1")
                    {
                        // Reuses the comd and adp variables for the per-booking item query, keyed
                        // by the booking's id as text.
                        comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from general_requirements_details where Booking_ID=@Booking_ID", conn);
                        comd.Parameters.AddWithValue("@Booking_ID", DT.Rows[i]["id"].ToString());
                        adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                        System.Data.DataSet dsss = new System.Data.DataSet();
                        // Fill opens the closed connection, reads the items and closes it again.
                        // DTdetails is replaced for each flagged booking, so items never carry
                        // over from one booking to the next.
                        adp.Fill(dsss, "hall_details"); DTdetails = dsss.Tables[0];
                        conn.Close();
                        for (int j = 0; j < DTdetails.Rows.Count; j++)
                        {
                            OnlineModel.HallBookingSubModel obj = new OnlineModel.HallBookingSubModel();
                            // The item columns Details, Department and Qty map to the *_New fields
                            // of the sub-model, and Qty stays text.
                            obj.Item_Details_New = DTdetails.Rows[j]["Details"].ToString();
                            obj.Department_New = DTdetails.Rows[j]["Department"].ToString();
                            obj.Count_New = DTdetails.Rows[j]["Qty"].ToString();
                            ListSubModel.Add(obj);
                        }
                        conn.Close();
                    }
                    pc.HallBookingItemList = ListSubModel;
                    details.Add(pc);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a date that will not parse on one row, ends the whole
                // listing and returns the bookings already added.
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Calendar feed for the _PELMELIX bookings. Items come from
        /// general_requirements_details_pelmelix, which is written by
        /// Insert_Generel_Requirement_Details_PELMELIX.
        /// </summary>
        [Route("api/HallBooking/Get_Hall_Booking_Details_for_Calendar_View_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Hall_Booking_Details_for_Calendar_View_PELMELIX(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                System.Data.DataTable DTdetails = new System.Data.DataTable();
                // Uses the same cancelled-row filter as the main feed, again with no ordering.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from hall_booking_details_pelmelix where HallName=@HallName and isApproved!='-1'", conn);
                comd.Parameters.AddWithValue("@HallName", SqlValue(q.HallName));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                conn.Close();
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    System.Collections.Generic.List<OnlineModel.HallBookingSubModel> ListSubModel = new System.Collections.Generic.List<OnlineModel.HallBookingSubModel>();
                    pc.SNo = i + 1;
                    pc.id = DT.Rows[i]["id"].ToString();
                    pc.HallName = DT.Rows[i]["HallName"].ToString();
                    pc.title = DT.Rows[i]["EventName"].ToString();
                    pc.Type_of_Event = DT.Rows[i]["Type_of_Event"].ToString();
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    pc.start = Dt1.ToString("yyyy-MM-dd HH:mm");
                    pc.From_Date_New = DateTime.Parse(DT.Rows[i]["From_Date"].ToString());
                    pc.To_Date_New = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["To_Date"].ToString());
                    pc.end = Dt2.ToString("yyyy-MM-dd HH:mm");
                    pc.Booking_Department = DT.Rows[i]["Booking_Department"].ToString();
                    pc.Booking_Person_ContactNo = DT.Rows[i]["Booking_Person_ContactNo"].ToString();
                    pc.Booking_Person_MailID = DT.Rows[i]["Booking_Person_MailID"].ToString();
                    pc.ParticipationCount = DT.Rows[i]["ParticipationCount"].ToString();
                    pc.Booking_Source = DT.Rows[i]["Booking_Source"].ToString();
                    pc.Sponcer = DT.Rows[i]["Sponcer"].ToString();
                    pc.Remarks = DT.Rows[i]["Remarks"].ToString();
                    pc.BookedBy = DT.Rows[i]["BookedBy"].ToString();
                    pc.BookedDate = DT.Rows[i]["BookedDate"].ToString();
                    pc.General_Requirements = DT.Rows[i]["General_Requirements"].ToString();
                    pc.IsApproved = DT.Rows[i]["isApproved"].ToString();
                    pc.IsImportant = DT.Rows[i]["IsImportant"].ToString();
                    pc.allDay = false;
                    // Only bookings flagged '1' by the _PELMELIX requirements insert trigger the
                    // extra item query.
                    if (pc.General_Requirements == "1")
                    {
                        comd = new MySql.Data.MySqlClient.MySqlCommand("Select * from general_requirements_details_pelmelix where Booking_ID=@Booking_ID", conn);
                        comd.Parameters.AddWithValue("@Booking_ID", DT.Rows[i]["id"].ToString());
                        adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                        System.Data.DataSet dsss = new System.Data.DataSet();
                        adp.Fill(dsss, "hall_details"); DTdetails = dsss.Tables[0];
                        conn.Close();
                        for (int j = 0; j < DTdetails.Rows.Count; j++)
                        {
                            OnlineModel.HallBookingSubModel obj = new OnlineModel.HallBookingSubModel();
                            obj.Item_Details_New = DTdetails.Rows[j]["Details"].ToString();
                            obj.Department_New = DTdetails.Rows[j]["Department"].ToString();
                            obj.Count_New = DTdetails.Rows[j]["Qty"].ToString();
                            ListSubModel.Add(obj);
                        }
                        conn.Close();
                    }
                    pc.HallBookingItemList = ListSubModel;
                    details.Add(pc);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }


        /// <summary>
        /// Checks a username and password against the user table in the helpdesk_it schema,
        /// requiring the Hall_Booking permission flag to be '1' and Blocked to be '0'. On success
        /// it fills EmpName, Department and AdminPriority from the user's row and sets ReturnStatus
        /// to 1. Otherwise it sets ReturnStatus to 0 with 'Invalid Login'. The posted model is
        /// returned, including the password field the client sent.
        /// </summary>
        [Route("api/HallBooking/LoginCheck")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel LoginCheck(OnlineModel.HallBookingModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader SDR;
            MySql.Data.MySqlClient.MySqlConnection SDC = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySql.Data.MySqlClient.MySqlCommand SCMD = new MySql.Data.MySqlClient.MySqlCommand();
            // Counts matching rows rather than fetching one, so the result is a plain number;
            // Hall_Booking and Blocked are compared as text.
            SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Hall_Booking='1' and Blocked='0'", SDC);
            SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
            SCMD.Parameters.AddWithValue("@Password", SqlValue(job.Password));
            SCMD.CommandType = System.Data.CommandType.Text;
            // This first query runs outside the try, so a connection or SQL error here propagates
            // out of the action instead of being swallowed.
            SDC.Open();
            object count = SCMD.ExecuteScalar();
            // A COUNT(*) query returns a row, so null is not expected; the guard maps it to 0,
            // which leads to 'Invalid Login'.
            if (count == null)
                count = 0;
            SDC.Close();
            // Only the steps after the count are protected by this try.
            try
            {
                int countResult = Convert.ToInt32(count.ToString());
                // Exactly one match is required. Zero rows fails, and two rows with the same
                // username and password also fail rather than one being picked.
                if (countResult == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // The profile lookup filters by username only; the password and permission
                    // checks were already passed by the count above.
                    SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select * from userdetails_complaint where username=@UserName", SDC);
                    SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                    SDC.Open();
                    SDR = SCMD.ExecuteReader();
                    // If several rows share the username, each Read overwrites the fields, so the
                    // last row returned wins.
                    while (SDR.Read())
                    {
                        job.EmpName = SDR["empname"].ToString();
                        job.Department = SDR["Department"].ToString();
                        // HallBooking_Priority is returned as AdminPriority; the text is passed
                        // through without being interpreted here.
                        job.AdminPriority = SDR["HallBooking_Priority"].ToString();
                    }
                    SDC.Close();
                }
                else
                {
                    // ReturnStatus 0 and this message are the only failure signal; EmpName and
                    // Department stay as posted.
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (MySql.Data.MySqlClient.MySqlException e)
            {
                // Only MySqlException is caught here, so a failure in Convert.ToInt32 or a missing
                // column in the reader propagates out of the action.
                e.ToString();
            }
            return job;
        }
        /// <summary>
        /// Same login check, but keyed on the hall_booking_PELMELIX permission flag and returning
        /// HallBooking_Priority_PELMELIX as AdminPriority. One user row can therefore carry
        /// separate permissions and priorities for the two hall sets.
        /// </summary>
        [Route("api/HallBooking/LoginCheck_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel LoginCheck_PELMELIX(OnlineModel.HallBookingModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader SDR;
            MySql.Data.MySqlClient.MySqlConnection SDC = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySql.Data.MySqlClient.MySqlCommand SCMD = new MySql.Data.MySqlClient.MySqlCommand();
            // Only the permission column differs from LoginCheck; the username, password and
            // Blocked rules are the same.
            SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and hall_booking_PELMELIX='1' and Blocked='0'", SDC);
            SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
            SCMD.Parameters.AddWithValue("@Password", SqlValue(job.Password));
            SCMD.CommandType = System.Data.CommandType.Text;
            SDC.Open();
            object count = SCMD.ExecuteScalar();
            if (count == null)
                count = 0;
            SDC.Close();
            try
            {
                int countResult = Convert.ToInt32(count.ToString());
                if (countResult == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select * from userdetails_complaint where username=@UserName", SDC);
                    SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                    SDC.Open();
                    SDR = SCMD.ExecuteReader();
                    while (SDR.Read())
                    {
                        job.EmpName = SDR["empname"].ToString();
                        job.Department = SDR["Department"].ToString();
                        job.AdminPriority = SDR["HallBooking_Priority_PELMELIX"].ToString();
                    }
                    SDC.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (MySql.Data.MySqlClient.MySqlException e)
            {
                e.ToString();
            }
            return job;
        }
        /// <summary>
        /// Login check gated on the Training_Returns flag. It reads domain_name into EmpName before
        /// validating the password. On a failed login, EmpName therefore holds the user's
        /// domain_name, or the posted value if the username is unknown; on success it is
        /// overwritten with empname.
        /// </summary>
        [Route("api/HallBooking/LoginCheck_Training_Returns")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel LoginCheck_Training_Returns(OnlineModel.HallBookingModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader SDR;
            MySql.Data.MySqlClient.MySqlConnection SDC = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySql.Data.MySqlClient.MySqlCommand SCMD = new MySql.Data.MySqlClient.MySqlCommand();
            // This pre-read runs for any username, whether or not the password turns out to be
            // valid.
            SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select domain_name from userdetails_complaint where username=@UserName", SDC);
            SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
            SDC.Open();
            SDR = SCMD.ExecuteReader();
            while (SDR.Read())
            {
                // If several rows share the username, the last domain_name read is the one left in
                // EmpName.
                job.EmpName = SDR["domain_name"].ToString();
            }
            SDC.Close();
            // The permission test is Training_Returns='1', and the same column is read back below
            // as AdminPriority, so a successful login returns that flag's value.
            SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Training_Returns='1' and Blocked='0'", SDC);
            SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
            SCMD.Parameters.AddWithValue("@Password", SqlValue(job.Password));
            SCMD.CommandType = System.Data.CommandType.Text;
            SDC.Open();
            object count = SCMD.ExecuteScalar();
            if (count == null)
                count = 0;
            SDC.Close();
            try
            {
                int countResult = Convert.ToInt32(count.ToString());
                if (countResult == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    // Reads three named columns instead of SELECT *, so only these three have to
                    // exist.
                    SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select empname,Department,Training_Returns from userdetails_complaint where username=@UserName", SDC);
                    SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                    SDC.Open();
                    SDR = SCMD.ExecuteReader();
                    while (SDR.Read())
                    {
                        job.EmpName = SDR["empname"].ToString();
                        job.Department = SDR["Department"].ToString();
                        job.AdminPriority = SDR["Training_Returns"].ToString();
                    }
                    SDC.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (MySql.Data.MySqlClient.MySqlException e)
            {
                e.ToString();
            }
            return job;
        }
        /// <summary>
        /// Tries to bind to a directory server with the given path, user and password. It returns
        /// the text 'true' if the bind works and 'false' otherwise, a string rather than a bool. No
        /// other action in this class calls it.
        /// </summary>
        public string IsAuthenticated(string srvr, string usr, string pwd)
        {
            string status = "false";
            try
            {
                // Creating the DirectoryEntry on its own does not contact the server.
                System.DirectoryServices.DirectoryEntry entry = new System.DirectoryServices.DirectoryEntry(srvr, usr, pwd);
                // Reading NativeObject forces the bind with the supplied credentials. A rejected
                // login or an unreachable server throws here, before status becomes 'true'.
                object nativeObject = entry.NativeObject;
                status = "true";
            }
            catch (System.DirectoryServices.DirectoryServicesCOMException cex)
            {
                cex.ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return status;
        }

        /// <summary>
        /// Sets a new password for a username whose Hall_Booking flag is '1'. The affected-row
        /// count is ignored, so a username with no matching row still gets ReturnStatus 1 and
        /// 'Password Changed Successfully'.
        /// </summary>
        [Route("api/HallBooking/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel ChangePasswordDetails(OnlineModel.HallBookingModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
                // Users without the Hall_Booking flag are left untouched even when the username
                // matches.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Update userdetails_complaint set Password=@NewPassword where username=@UserName and Hall_Booking='1'", conn);
                comd.Parameters.AddWithValue("@NewPassword", SqlValue(lic.NewPassword));
                comd.Parameters.AddWithValue("@UserName", SqlValue(lic.UserName));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                // Set only when ExecuteNonQuery did not throw. If an exception occurs, the model
                // comes back with whatever status the client posted.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return lic;
        }
        #endregion


        #region Hall_Booking_General_Requirements
        /// <summary>
        /// Lists the distinct departments that have general-requirement items; it takes no input
        /// and answers GET.
        /// </summary>
        [Route("api/HallBooking/Get_Department_List_for_Requirements")]
        [ActionName("CurrentMonth")]
        [HttpGet]
        public List<OnlineModel.HallBookingModel> Get_Department_List_for_Requirements()
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // GROUP BY Department collapses the master items to one row per department. The
                // table is qualified with the hall_booking schema, the same database the
                // connection names.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT Department FROM hall_booking.general_requirements_master group by Department", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Department = DT.Rows[i]["Department"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Runs the same query against the same hall_booking.general_requirements_master table as
        /// the non-suffixed action, so both return the same departments.
        /// </summary>
        [Route("api/HallBooking/Get_Department_List_for_Requirements_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpGet]
        public List<OnlineModel.HallBookingModel> Get_Department_List_for_Requirements_PELMELIX()
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT Department FROM hall_booking.general_requirements_master group by Department", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Department = DT.Rows[i]["Department"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Lists the requirement items of one department from the master table, numbered by SNo;
        /// only the Details text is returned, as Item_Details.
        /// </summary>
        [Route("api/HallBooking/Get_Item_wise_List_for_Requirements")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Item_wise_List_for_Requirements(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // Department is compared with the posted value; a null department binds as '' and
                // returns items only if rows with an empty department exist.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM hall_booking.general_requirements_master where Department=@Department", conn);
                comd.Parameters.AddWithValue("@Department", SqlValue(q.Department));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Item_Details = DT.Rows[i]["Details"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Reads the same master table as Get_Item_wise_List_for_Requirements, so both return the
        /// same items for a department.
        /// </summary>
        [Route("api/HallBooking/Get_Item_wise_List_for_Requirements_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Item_wise_List_for_Requirements_PELMELIX(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM hall_booking.general_requirements_master where Department=@Department", conn);
                comd.Parameters.AddWithValue("@Department", SqlValue(q.Department));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Item_Details = DT.Rows[i]["Details"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Stores a batch of requirement items against bookings and marks each target booking as
        /// having requirements, which is what makes the calendar feed load them. Each element names
        /// its booking through HallID. A fresh model is returned with ReturnStatus set to 1 once an
        /// element has been fully processed; the posted list itself is not returned.
        /// </summary>
        [Route("api/HallBooking/Insert_Generel_Requirement_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Insert_Generel_Requirement_Details(List<OnlineModel.HallBookingModel> que)
        {
            OnlineModel.HallBookingModel details = new OnlineModel.HallBookingModel();
            try
            {
                // One connection object is created per element and opened and closed twice, once
                // for the insert and once for the flag update. An empty list skips the loop, so
                // the fresh model keeps its default ReturnStatus. A null list throws inside the
                // try and the exception is swallowed.
                foreach (OnlineModel.HallBookingModel q in que)
                {
                    MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                    // HallID holds the booking id and goes into Booking_ID, the column that the
                    // calendar feed and Get_Requirements_List query by.
                    MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Insert into general_requirements_Details (Booking_ID,Department,Details,Qty) values (" +
                                                                                                        "@HallID,@Department,@Detail,@Count)", conn);
                    comd.Parameters.AddWithValue("@HallID", SqlValue(q.HallID));
                    comd.Parameters.AddWithValue("@Department", SqlValue(q.Department));
                    comd.Parameters.AddWithValue("@Detail", SqlValue(q.Detail));
                    comd.Parameters.AddWithValue("@Count", SqlValue(q.Count));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    // Items are appended, not replaced, so posting the same item twice stores two
                    // rows.
                    int count = comd.ExecuteNonQuery();
                    conn.Close();
                    // Runs for every element, so a booking listed several times is set to '1'
                    // several times with the same result.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Update hall_booking_details Set General_Requirements='1' where id=@HallID", conn);
                    comd.Parameters.AddWithValue("@HallID", SqlValue(q.HallID));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    int counts = comd.ExecuteNonQuery();
                    // Set inside the loop, so a failure on a later element still returns
                    // ReturnStatus 1, and the earlier items stay stored.
                    details.ReturnStatus = 1;
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Twin that writes items to general_requirements_details_pelmelix and sets the flag on
        /// hall_booking_details_pelmelix, the tables read by the _PELMELIX calendar feed.
        /// </summary>
        [Route("api/HallBooking/Insert_Generel_Requirement_Details_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Insert_Generel_Requirement_Details_PELMELIX(List<OnlineModel.HallBookingModel> que)
        {
            OnlineModel.HallBookingModel details = new OnlineModel.HallBookingModel();
            try
            {
                foreach (OnlineModel.HallBookingModel q in que)
                {
                    MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                    MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Insert into general_requirements_details_pelmelix (Booking_ID,Department,Details,Qty) values (" +
                                                                                                        "@HallID,@Department,@Detail,@Count)", conn);
                    comd.Parameters.AddWithValue("@HallID", SqlValue(q.HallID));
                    comd.Parameters.AddWithValue("@Department", SqlValue(q.Department));
                    comd.Parameters.AddWithValue("@Detail", SqlValue(q.Detail));
                    comd.Parameters.AddWithValue("@Count", SqlValue(q.Count));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    int count = comd.ExecuteNonQuery();
                    conn.Close();
                    // The flag update targets the _PELMELIX bookings table; an id with no row
                    // there updates nothing and raises no error.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Update hall_booking_details_pelmelix Set General_Requirements='1' where id=@HallID", conn);
                    comd.Parameters.AddWithValue("@HallID", SqlValue(q.HallID));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    int counts = comd.ExecuteNonQuery();
                    details.ReturnStatus = 1;
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }

        /// <summary>
        /// Returns the stored requirement items for one booking from the main items table:
        /// Department, Details as Item_Details, and Qty as Count.
        /// </summary>
        [Route("api/HallBooking/Get_Requirements_List")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Requirements_List(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // Booking_ID here is the same value that Insert_Generel_Requirement_Details
                // received as HallID.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM hall_booking.general_requirements_details where Booking_ID=@Booking_ID", conn);
                comd.Parameters.AddWithValue("@Booking_ID", SqlValue(q.Booking_ID));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "hall_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Department = DT.Rows[i]["Department"].ToString();
                    pc.Item_Details = DT.Rows[i]["Details"].ToString();
                    pc.Count = DT.Rows[i]["Qty"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        #endregion


        #region Hall_Booking_Administration
        /// <summary>
        /// Tells whether a requested time window collides with any pending or approved booking on
        /// the requested space, or on any combined booking that includes it. Each known hall name
        /// has its own query listing the names that share space with it. ReturnStatus 1 means a
        /// clash and 0 means free, while RecordCount carries the summed counts. A name outside the
        /// seven literals runs no query and returns the model unchanged.
        /// </summary>
        [Route("api/HallBooking/CheckHallExists")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel CheckHallExists(OnlineModel.HallBookingModel q)
        {
            try
            {
                // One connection serves whichever branch runs, and that branch opens and closes it
                // once.
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                MySql.Data.MySqlClient.MySqlCommand comd;
                // Hall 1 clashes with bookings on Hall 1 itself and on the combined names that
                // contain it: 'Hall 1 & 2', 'Hall1 & Atrium' and 'Both Halls & Atrium'. The names
                // must match the stored text, including 'Hall1 & Atrium', which has no space after
                // Hall.
                if (q.HallName == "Hall 1")
                {
                    // Each subquery counts the rows for one hall name whose window overlaps
                    // [@From_Date, @To_Date], using three tests: the existing start lies inside
                    // the new window, the existing end lies inside it, or the existing booking
                    // spans the whole new window. Together these catch every overlap. BETWEEN is
                    // inclusive, so touching counts: an existing 10:00–12:00 booking blocks a new
                    // 12:00–13:00 request because its end equals the new start. Only isApproved
                    // '0' and '1' count, so cancelled rows free the slot.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall 1' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall 1 & 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall1 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Both Halls & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    // Both bounds are full date-time text compared against the From_Date and
                    // To_Date columns, so they need a form MySQL reads as a DATETIME for the
                    // comparison to run in time order.
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    // SUM over the per-name counts; each subquery always yields one row, so the
                    // sum is a number rather than NULL.
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    // The subqueries are joined with UNION, which drops duplicate rows, so equal
                    // counts collapse before summing. Per-name counts of 1, 1, 0 and 0 reach SUM
                    // as {1, 0} and give a RecordCount of 1. The result is above zero exactly when
                    // some count is, so the clash decision is the same as a plain total would
                    // give.
                    q.RecordCount = Convert.ToInt32(count);
                    // Any clash at all yields ReturnStatus 1; the count is not compared with any
                    // capacity.
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
                else if (q.HallName == "Hall 2")
                {
                    // Hall 2 mirrors Hall 1: it clashes with Hall 2, 'Hall 1 & 2', 'Hall2 &
                    // Atrium' and 'Both Halls & Atrium'.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count ) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall 1 & 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall2 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Both Halls & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
                else if (q.HallName == "Atrium")
                {
                    // Atrium clashes with itself and with the three combined names that include
                    // it: 'Hall1 & Atrium', 'Hall2 & Atrium' and 'Both Halls & Atrium'. A 'Hall 1
                    // & 2' booking does not block it.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count ) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall1 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall2 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Both Halls & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
                else if (q.HallName == "Hall 1 & 2")
                {
                    // 'Hall 1 & 2' occupies both halls, so six names block it: Hall 1, Hall 2,
                    // itself, 'Hall1 & Atrium', 'Hall2 & Atrium' and 'Both Halls & Atrium'. Only a
                    // plain Atrium booking can coexist with it.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count ) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 1' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 1 & 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall1 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall2 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Both Halls & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    // With six subqueries, the UNION collapse makes RecordCount the sum of the
                    // distinct counts. For example, counts of 2, 0, 2, 0, 1 and 0 give 3, and
                    // ReturnStatus still becomes 1.
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
                else if (q.HallName == "Both Halls & Atrium")
                {
                    // 'Both Halls & Atrium' is blocked by any pending or approved booking on any
                    // of the seven names that overlaps the window.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count ) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 1' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 1 & 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall1 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall2 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Both Halls & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
                else if (q.HallName == "Hall1 & Atrium")
                {
                    // 'Hall1 & Atrium' is blocked by Hall 1, Atrium and every combined name that
                    // shares either one: 'Hall 1 & 2', itself, 'Hall2 & Atrium' (which shares the
                    // Atrium) and 'Both Halls & Atrium'. Only a plain Hall 2 booking is left free.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count ) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 1' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 1 & 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall1 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall2 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Both Halls & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
                else if (q.HallName == "Hall2 & Atrium")
                {
                    // 'Hall2 & Atrium' is the mirror case: it is blocked by Hall 2, Atrium, 'Hall
                    // 1 & 2', 'Hall1 & Atrium', itself and 'Both Halls & Atrium', leaving only a
                    // plain Hall 1 booking free.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName='Hall 1 & 2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall1 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "UNION (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Hall2 & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        "union (Select Count(*) as Count from hall_booking.hall_booking_details where HallName = 'Both Halls & Atrium' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // A swallowed failure, such as a date parameter MySQL cannot read, leaves
                // ReturnStatus and RecordCount at the values the client posted.
                ex.ToString();
            }
            return q;
        }
        /// <summary>
        /// Overlap check for the _PELMELIX rooms. Unlike the main halls, each room is blocked only
        /// by its own bookings, so each branch has a single subquery wrapped in the same SUM form.
        /// An unknown room name runs nothing and returns the model as posted.
        /// </summary>
        [Route("api/HallBooking/CheckHallExists_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel CheckHallExists_PELMELIX(OnlineModel.HallBookingModel q)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                MySql.Data.MySqlClient.MySqlCommand comd;
                if (q.HallName == "Tumor Board Room")
                {
                    // Uses the same three-way inclusive overlap test and the same '0'/'1' status
                    // filter as CheckHallExists, restricted to 'Tumor Board Room'.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details_PELMELIX where HallName = 'Tumor Board Room' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1'))  " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    // With a single subquery there is no UNION collapse, so RecordCount is the
                    // actual number of overlapping bookings.
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
                else if (q.HallName == "Room no : 419")
                {
                    // The same test for the room stored as 'Room no : 419'; the name must match
                    // that text, including its spaces and colon.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count ) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details_PELMELIX where HallName='Room no : 419' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
                else if (q.HallName == "ICU2")
                {
                    // The same single-room test for 'ICU2'.
                    comd = new MySql.Data.MySqlClient.MySqlCommand("Select Sum(Count ) from " +
                                                                        "((Select Count(*) as Count from hall_booking.hall_booking_details_PELMELIX where HallName='ICU2' and " +
                                                                            "((From_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(To_Date BETWEEN @From_Date AND @To_Date) OR " +
                                                                            "(From_Date <= @From_Date AND To_Date >= @To_Date)) and isApproved in ('0','1')) " +
                                                                        ")t", conn);
                    comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                    comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                    comd.CommandType = System.Data.CommandType.Text;
                    conn.Open();
                    object count = comd.ExecuteScalar();
                    conn.Close();
                    q.RecordCount = Convert.ToInt32(count);
                    if (q.RecordCount > 0)
                    {
                        q.ReturnStatus = 1;
                    }
                    else if (q.RecordCount == 0)
                    {
                        q.ReturnStatus = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return q;
        }
        /// <summary>
        /// Marks one main-table booking as approved by setting isApproved to '1'. It records no
        /// approver or time and returns the posted model untouched, so success and failure look the
        /// same to the caller.
        /// </summary>
        [Route("api/HallBooking/Update_Approved_Status")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Update_Approved_Status(OnlineModel.HallBookingModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                // An id with no row updates nothing and raises no error. A cancelled row ('-1') is
                // switched to approved, which also makes it count again in CheckHallExists and
                // appear again in the listings.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Update hall_booking_details set isApproved='1' where id=@id", conn);
                comd.Parameters.AddWithValue("@id", SqlValue(lic.id));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return lic;
        }
        /// <summary>
        /// Approval for the _PELMELIX table, which also records ApprovedBy from EmpNo and
        /// ApprovedDate from the database clock.
        /// </summary>
        [Route("api/HallBooking/Update_Approved_Status_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Update_Approved_Status_PELMELIX(OnlineModel.HallBookingModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                // (Select current_timestamp()) takes the database server's time, not the web
                // server's, so all approval stamps come from one clock.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Update hall_booking_details_pelmelix set isApproved='1',ApprovedBy=@EmpNo,ApprovedDate=(Select current_timestamp()) where id=@id", conn);
                comd.Parameters.AddWithValue("@EmpNo", SqlValue(lic.EmpNo));
                comd.Parameters.AddWithValue("@id", SqlValue(lic.id));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return lic;
        }

        /// <summary>
        /// Cancels a booking by setting isApproved to '-1'. The row stays in the table, but every
        /// listing except the id lookup hides it and CheckHallExists no longer counts it, so the
        /// slot can be booked again.
        /// </summary>
        [Route("api/HallBooking/Update_Canceled_Status")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Update_Canceled_Status(OnlineModel.HallBookingModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                // Overwrites any previous status, pending or approved, and nothing stops the same
                // row being cancelled twice.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Update hall_booking_details set isApproved='-1' where id=@id", conn);
                comd.Parameters.AddWithValue("@id", SqlValue(lic.id));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return lic;
        }
        /// <summary>
        /// Cancellation for the _PELMELIX table, stamping CancellationBy with EmpNo and
        /// CancellationTime with the database clock.
        /// </summary>
        [Route("api/HallBooking/Update_Canceled_Status_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Update_Canceled_Status_PELMELIX(OnlineModel.HallBookingModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                // A null EmpNo binds as '' through SqlValue, so CancellationBy becomes an empty
                // string rather than NULL.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Update hall_booking_details_pelmelix set isApproved='-1',CancellationBy=@EmpNo,CancellationTime=(Select current_timestamp()) where id=@id", conn);
                comd.Parameters.AddWithValue("@EmpNo", SqlValue(lic.EmpNo));
                comd.Parameters.AddWithValue("@id", SqlValue(lic.id));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return lic;
        }

        /// <summary>
        /// Sets IsImportant to '1' on a main-table booking, and the listings return that value as
        /// IsImportant. This action only sets the flag; no action in this class clears it.
        /// </summary>
        [Route("api/HallBooking/Update_Directors_Office_Status")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Update_Directors_Office_Status(OnlineModel.HallBookingModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Update hall_booking_details set IsImportant='1' where id=@id", conn);
                comd.Parameters.AddWithValue("@id", SqlValue(lic.id));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return lic;
        }
        /// <summary>
        /// Sets the same flag on the _PELMELIX bookings. Unlike the approve and cancel twins, it
        /// stores no user or time.
        /// </summary>
        [Route("api/HallBooking/Update_Directors_Office_Status_PELMELIX")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Update_Directors_Office_Status_PELMELIX(OnlineModel.HallBookingModel lic)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("Update hall_booking_details_pelmelix set IsImportant='1' where id=@id", conn);
                comd.Parameters.AddWithValue("@id", SqlValue(lic.id));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return lic;
        }
        #endregion
        #region Hall_Booking_KRIT_Mail_Send
        /// <summary>
        /// Returns every address in the mail_list table as MailID entries, without SNo numbering;
        /// the q parameter is not read.
        /// </summary>
        [Route("api/HallBooking/Get_Mail_List_for_Mail_Send")]
        [ActionName("CurrentMonth")]
        [HttpGet]
        public List<OnlineModel.HallBookingModel> Get_Mail_List_for_Mail_Send(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // No filter or ordering is applied, so the whole table is returned in server
                // order.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM mail_list", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "mail_list"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.MailID = DT.Rows[i]["Mail_ID"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Sends one HTML notification mail about a booking to the posted To_Mail_ID, with
        /// CC_Mail_ID copied and a fixed BCC address. It uses the SMTP client built by
        /// CommonClass.getsmtpclient on port 587 with encryption enabled. The posted model is
        /// returned as is and no status field is set, so a failed send is invisible to the caller.
        /// </summary>
        [Route("api/HallBooking/Mail_Send_for_Hall_Booking")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Mail_Send_for_Hall_Booking(OnlineModel.HallBookingModel q)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=hall_booking"));
                // Both recipient addresses come from the request. MailMessage and MailAddress
                // parse them, so a null, empty or malformed address throws and ends the method
                // before anything is sent.
                string To_Mail_ID = q.To_Mail_ID;
                string CC_Mail_ID = q.CC_Mail_ID;
                string BCC_Mail_ID = "bcc.archive@hospital.example";
                string From_Mail_ID = "donotreply@hospital.example";
                var msg = new System.Net.Mail.MailMessage(From_Mail_ID, To_Mail_ID);
                // Exactly one CC address is added; the string is parsed as a single address, and a
                // comma-separated list is not split here.
                msg.CC.Add(new System.Net.Mail.MailAddress(CC_Mail_ID));
                msg.Bcc.Add(new System.Net.Mail.MailAddress(BCC_Mail_ID));
                // ServicePointManager.SecurityProtocol is process-wide, so this setting also
                // affects outgoing TLS connections that other code in the same process makes
                // afterwards.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                // Body values are inserted as received, and the dates appear in whatever text form
                // the client posted because nothing here reformats them.
                string MSG = "Dear Team, <br/><br/>Kindly find the Hall Booking Details and do the needful.<br/>" +
                                                         "<br/><table><tr><td>Hall Name:</td><td>" + q.HallName + "</td></tr><tr><td>Event Name:</td><td>" + q.EventName + "</td></tr>" +
                                                         "<tr><td>Event Start Date:</td><td>" + q.From_Date + "</td></tr><tr><td>Event End Date:</td><td>" + q.To_Date + "</td></tr>" +
                                                         "<tr><td>Contact Mail ID:</td><td>" + q.Booking_Person_MailID + "</td></tr><tr><td>Contact Number:</td><td>" + q.Booking_Person_ContactNo + "</td></tr></table>" +
                                                         "<br/><br/>Regards,<br/><br/>Hall Scheduler Team<br/>VALRALIN Healthcare<br/><br/>";
                msg.Subject = "Hall Booking Details - Intimation";
                msg.Body = MSG;
                msg.IsBodyHtml = true;
                // Port 587 with EnableSsl set below means SmtpClient upgrades the plain connection
                // with STARTTLS before authenticating.
                System.Net.Mail.SmtpClient smtp = CommonClass.getsmtpclient("smtp.office365.com", 587);
                System.Net.NetworkCredential NetworkCred = new System.Net.NetworkCredential("donotreply@hospital.example", "<SMTP_PASSWORD>");
                smtp.EnableSsl = true;
                // Default credentials are turned off, and the Credentials set next make the fixed
                // sender account the one that authenticates with the server.
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = NetworkCred;
                // Send is synchronous, so the request waits for the whole SMTP exchange, and any
                // SmtpException is swallowed by the catch below.
                smtp.Send(msg);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return q;
        }
        #endregion
        #region Payable_Report
        /// <summary>
        /// Login check for the payable report, keyed on the Payable_Report_Intimation flag. It uses
        /// the same exactly-one-match rule as LoginCheck but fills only EmpName and Department,
        /// leaving AdminPriority as posted.
        /// </summary>
        [Route("api/HallBooking/LoginCheck_for_Payable_Report")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel LoginCheck_for_Payable_Report(OnlineModel.HallBookingModel job)
        {
            MySql.Data.MySqlClient.MySqlDataReader SDR;
            MySql.Data.MySqlClient.MySqlConnection SDC = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=helpdesk_it"));
            MySql.Data.MySqlClient.MySqlCommand SCMD = new MySql.Data.MySqlClient.MySqlCommand();
            // As in the other login checks, this counting query runs before the try, so a database
            // error here surfaces as a failed action rather than as 'Invalid Login'.
            SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select Count(*) from userdetails_complaint where Username=@UserName and Password=@Password and Payable_Report_Intimation='1' and Blocked='0'", SDC);
            SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
            SCMD.Parameters.AddWithValue("@Password", SqlValue(job.Password));
            SCMD.CommandType = System.Data.CommandType.Text;
            SDC.Open();
            object count = SCMD.ExecuteScalar();
            if (count == null)
                count = 0;
            SDC.Close();
            try
            {
                int countResult = Convert.ToInt32(count.ToString());
                if (countResult == 1)
                {
                    job.ReturnStatus = 1;
                    job.ReturnMessage = "";
                    SCMD = new MySql.Data.MySqlClient.MySqlCommand("Select empname,Department from userdetails_complaint where username=@UserName", SDC);
                    SCMD.Parameters.AddWithValue("@UserName", SqlValue(job.UserName));
                    SDC.Open();
                    SDR = SCMD.ExecuteReader();
                    while (SDR.Read())
                    {
                        job.EmpName = SDR["empname"].ToString();
                        job.Department = SDR["Department"].ToString();
                    }
                    SDC.Close();
                }
                else
                {
                    job.ReturnStatus = 0;
                    job.ReturnMessage = "Invalid Login";
                }
            }
            catch (MySql.Data.MySqlClient.MySqlException e)
            {
                e.ToString();
            }
            return job;
        }
        /// <summary>
        /// Looks up the description mapped to one service name in a his_db mapping table. The
        /// posted Service_Name is matched against one name column, and each matching row's
        /// description column becomes the returned service-name field.
        /// </summary>
        [Route("api/HallBooking/Get_Service_Name_Details_Quametro")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Service_Name_Details_Quametro(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // The column names contain spaces, so they are back-quoted in SQL; the DataRow
                // indexer uses the same names without quotes.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.servicename_quametro where `Lanratra HIS Service Name`=@Service_Name ", conn);
                comd.Parameters.AddWithValue("@Service_Name", SqlValue(q.Service_Name));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "servicename_quametro"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.Service_Name_Quametro = DT.Rows[i]["VALRALIN HIS Service Description"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Returns the whole mapping table with both name columns per row, numbered by SNo and
        /// ignoring the posted model.
        /// </summary>
        [Route("api/HallBooking/Get_Service_Name_Details_Quametro_New")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Service_Name_Details_Quametro_New(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.servicename_quametro ", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "servicename_quametro"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Service_Name_Quametro = DT.Rows[i]["VALRALIN HIS Service Description"].ToString();
                    pc.Service_Name_Lanratra = DT.Rows[i]["Lanratra HIS Service Name"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }

        /// <summary>
        /// Inserts one medication chart review checklist row into his_db from the posted fields.
        /// Every value is bound as text through SqlValue, so null fields become empty strings, and
        /// Created_Time comes from the database clock. Nothing on the model is updated, so the
        /// caller gets its request back whether or not the insert ran.
        /// </summary>
        [Route("api/HallBooking/Add_Medication_Chart_Review_Checklist")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Add_Medication_Chart_Review_Checklist(OnlineModel.HallBookingModel q)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Binds nineteen columns plus Created_Time. INSERT pairs columns with VALUES by
                // position, so the two lists must stay in the same order.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("insert into medication_chart_review_checklist(UHID,Auditor_Name,No_of_Medications,Date_of_Audit,Location," +
                                                                                                    "Drug_Name_Description,Prescribing_Error,Transcription_Error,Dispensing_Error,Administration_Error,Other_Administration_Error,Did_the_error_reach_the_patient,Outcome_of_the_Event,Possible_Causes_Contributing_Factors,Other_Possible_Causes_Contributing_Factors," +
                                                                                                    "Interventions,Other_Interventions,Monitoring_Errors,Created_By,Created_Time) values (@UHID,@Auditor_Name,@No_of_Medications,@Date_of_Audit,@Location," +
                                                                                                    "@Drug_Name_Description,@Prescribing_Error,@Transcription_Error,@Dispensing_Error,@Administration_Error,@Other_Administration_Error,@Did_the_error_reach_the_patient,@Outcome_of_the_Event,@Possible_Causes_Contributing_Factors,@Other_Possible_Causes_Contributing_Factors," +
                                                                                                    "@Interventions,@Other_Interventions,@Monitoring_Errors,@Created_By,(Select current_timestamp()))", conn);
                comd.Parameters.AddWithValue("@UHID", SqlValue(q.UHID));
                comd.Parameters.AddWithValue("@Auditor_Name", SqlValue(q.Auditor_Name));
                comd.Parameters.AddWithValue("@No_of_Medications", SqlValue(q.No_of_Medications));
                // Date_of_Audit is stored as sent. Get_MERP_Dashboard_Details later filters on
                // Date(Date_of_Audit) and parses it back, so it needs a date form MySQL accepts.
                comd.Parameters.AddWithValue("@Date_of_Audit", SqlValue(q.Date_of_Audit));
                comd.Parameters.AddWithValue("@Location", SqlValue(q.Location));
                comd.Parameters.AddWithValue("@Drug_Name_Description", SqlValue(q.Drug_Name_Description));
                comd.Parameters.AddWithValue("@Prescribing_Error", SqlValue(q.Prescribing_Error));
                comd.Parameters.AddWithValue("@Transcription_Error", SqlValue(q.Transcription_Error));
                comd.Parameters.AddWithValue("@Dispensing_Error", SqlValue(q.Dispensing_Error));
                comd.Parameters.AddWithValue("@Administration_Error", SqlValue(q.Administration_Error));
                comd.Parameters.AddWithValue("@Other_Administration_Error", SqlValue(q.Other_Administration_Error));
                comd.Parameters.AddWithValue("@Did_the_error_reach_the_patient", SqlValue(q.Did_the_error_reach_the_patient));
                comd.Parameters.AddWithValue("@Outcome_of_the_Event", SqlValue(q.Outcome_of_the_Event));
                comd.Parameters.AddWithValue("@Possible_Causes_Contributing_Factors", SqlValue(q.Possible_Causes_Contributing_Factors));
                comd.Parameters.AddWithValue("@Other_Possible_Causes_Contributing_Factors", SqlValue(q.Other_Possible_Causes_Contributing_Factors));
                comd.Parameters.AddWithValue("@Interventions", SqlValue(q.Interventions));
                comd.Parameters.AddWithValue("@Other_Interventions", SqlValue(q.Other_Interventions));
                comd.Parameters.AddWithValue("@Monitoring_Errors", SqlValue(q.Monitoring_Errors));
                comd.Parameters.AddWithValue("@Created_By", SqlValue(q.Created_By));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return q;
        }
        /// <summary>
        /// Lists checklist rows whose audit date falls in the posted inclusive day range.
        /// Date_of_Audit is reformatted as day/month/year and Created_Time as day/month/year with
        /// hours and minutes.
        /// </summary>
        [Route("api/HallBooking/Get_MERP_Dashboard_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_MERP_Dashboard_Details(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // Date() drops any time part of Date_of_Audit, so both ends of the range count as
                // whole days; no ORDER BY is given.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.medication_chart_review_checklist where Date(Date_of_Audit) between @From_Date and @To_Date ", conn);
                comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "medication_chart_review_checklist"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.UHID = DT.Rows[i]["UHID"].ToString();
                    pc.Auditor_Name = DT.Rows[i]["Auditor_Name"].ToString();
                    pc.No_of_Medications = DT.Rows[i]["No_of_Medications"].ToString();
                    pc.Location = DT.Rows[i]["Location"].ToString();
                    // Parsed with the current culture and written out again as dd/MM/yyyy. A row
                    // whose date cannot be parsed stops the loop, and the rows mapped so far are
                    // returned.
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["Date_of_Audit"].ToString());
                    pc.Date_of_Audit = Dt1.ToString("dd/MM/yyyy");
                    pc.Drug_Name_Description = DT.Rows[i]["Drug_Name_Description"].ToString();
                    pc.Prescribing_Error = DT.Rows[i]["Prescribing_Error"].ToString();
                    pc.Transcription_Error = DT.Rows[i]["Transcription_Error"].ToString();
                    pc.Dispensing_Error = DT.Rows[i]["Dispensing_Error"].ToString();
                    pc.Administration_Error = DT.Rows[i]["Administration_Error"].ToString();
                    pc.Other_Administration_Error = DT.Rows[i]["Other_Administration_Error"].ToString();
                    pc.Did_the_error_reach_the_patient = DT.Rows[i]["Did_the_error_reach_the_patient"].ToString();
                    pc.Outcome_of_the_Event = DT.Rows[i]["Outcome_of_the_Event"].ToString();
                    pc.Possible_Causes_Contributing_Factors = DT.Rows[i]["Possible_Causes_Contributing_Factors"].ToString();
                    pc.Other_Possible_Causes_Contributing_Factors = DT.Rows[i]["Other_Possible_Causes_Contributing_Factors"].ToString();
                    pc.Interventions = DT.Rows[i]["Interventions"].ToString(); ;
                    pc.Other_Interventions = DT.Rows[i]["Other_Interventions"].ToString();
                    pc.Monitoring_Errors = DT.Rows[i]["Monitoring_Errors"].ToString();
                    pc.Created_By = DT.Rows[i]["Created_By"].ToString();
                    // A NULL cell turns into '' and fails DateTime.Parse, which truncates the list
                    // at that row.
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["Created_Time"].ToString());
                    pc.Created_Time = Dt2.ToString("dd/MM/yyyy HH:mm");
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Returns the whole OPD tariff table as code, description and OPD price text, numbered by
        /// SNo.
        /// </summary>
        [Route("api/HallBooking/Get_Quametro_OP_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Quametro_OP_Details(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.quametro_opd_tariff ", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "quametro_opd_tariff"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Service_Code = DT.Rows[i]["Lanratra HIS Service Code"].ToString();
                    pc.Service_Description = DT.Rows[i]["Lanratra HIS Service Description"].ToString();
                    pc.OPD_Tariff = DT.Rows[i]["OPD"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Returns the whole IP tariff table with one price text per room or care category, plus
        /// the grouping columns. The values are copied as text and not converted to numbers.
        /// </summary>
        [Route("api/HallBooking/Get_Quametro_IP_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Quametro_IP_Details(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.quametro_ip_tariff ", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "quametro_opd_tariff"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Service_Code = DT.Rows[i]["Lanratra HIS Service Code"].ToString();
                    pc.Service_Description = DT.Rows[i]["Lanratra HIS Service Description"].ToString();
                    pc.EMERGENCY = DT.Rows[i]["EMERGENCY"].ToString();
                    pc.DAYCARE_GENERAL = DT.Rows[i]["DAYCARE GENERAL"].ToString();
                    pc.DAYCARE_SINGLE = DT.Rows[i]["DAYCARE SINGLE"].ToString();
                    pc.DAYCARE_TWIN = DT.Rows[i]["DAYCARE TWIN"].ToString();
                    pc.GENERAL_WARD = DT.Rows[i]["GENERAL WARD"].ToString();
                    pc.TWIN_SHARING = DT.Rows[i]["TWIN SHARING"].ToString();
                    pc.SINGLE_ROOM = DT.Rows[i]["SINGLE ROOM"].ToString();
                    pc.ICU = DT.Rows[i]["ICU"].ToString();
                    pc.DELUXE_ROOM = DT.Rows[i]["DELUXE ROOM"].ToString();
                    pc.SUITE = DT.Rows[i]["SUITE"].ToString();
                    // Column names with spaces map to property names with underscores. A renamed
                    // column makes the indexer throw, which the catch swallows, ending the list.
                    pc.Category_Group_for_VALRALIN_HIS = DT.Rows[i]["Group for VALRALIN HIS"].ToString();
                    pc.Report_Main_Group = DT.Rows[i]["Report Main Group"].ToString();
                    pc.Report_Sub_Group = DT.Rows[i]["Report Sub Group"].ToString();
                    pc.Lanratra_Billing_Class_Name = DT.Rows[i]["Lanratra Billing Class Name"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Looks up patient registration rows by UHID in his_db and returns demographic fields;
        /// several rows with the same UHID give several entries.
        /// </summary>
        [Route("api/HallBooking/Get_Registration_Details_Quametro")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Registration_Details_Quametro(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.quametro_db where UHID=@UHID ", conn);
                comd.Parameters.AddWithValue("@UHID", SqlValue(q.UHID));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "servicename_quametro"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    // The full name joins title and first name with no space between them, then
                    // adds single spaces before the middle and last names. For example, title
                    // 'Mr.', first 'A', an empty middle name and last 'B' give 'Mr.A  B', with two
                    // spaces.
                    pc.Patient_Name = DT.Rows[i]["title"].ToString() + DT.Rows[i]["firstname"].ToString() + " " + DT.Rows[i]["middlename"].ToString() + " " + DT.Rows[i]["LastName"].ToString();
                    pc.UHID = DT.Rows[i]["UHID"].ToString();
                    pc.Current_UHID = DT.Rows[i]["Current_UHID"].ToString();
                    // DateOfBirth is passed through in its default string form, not reformatted.
                    pc.DOB = DT.Rows[i]["DateOfBirth"].ToString();
                    pc.Gender = DT.Rows[i]["gender"].ToString();
                    // CountryName and Country come from separate columns here, whereas the lookup
                    // on the other server fills both from a single Country column.
                    pc.CountryName = DT.Rows[i]["CountryName"].ToString();
                    pc.address = DT.Rows[i]["address"].ToString();
                    pc.City = DT.Rows[i]["LCity"].ToString();
                    pc.State = DT.Rows[i]["State"].ToString();
                    pc.PinCode = DT.Rows[i]["LPINCode"].ToString();
                    pc.Country = DT.Rows[i]["Country"].ToString();
                    pc.MobileNo = DT.Rows[i]["MobileNo"].ToString();
                    pc.EMail = DT.Rows[i]["EMail"].ToString();
                    pc.OldUHID = DT.Rows[i]["OldUHID"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Same registration lookup, but matched on MobileNo: the value sent in the UHID field is
        /// compared with the mobile-number column, so one number can return several patients.
        /// </summary>
        [Route("api/HallBooking/Get_Registration_Details_Quametro_Old_UHID")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Registration_Details_Quametro_Old_UHID(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // The parameter is still named @UHID even though it filters on MobileNo.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.quametro_db where MobileNo=@UHID ", conn);
                comd.Parameters.AddWithValue("@UHID", SqlValue(q.UHID));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "servicename_quametro"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.Patient_Name = DT.Rows[i]["title"].ToString() + DT.Rows[i]["firstname"].ToString() + " " + DT.Rows[i]["middlename"].ToString() + " " + DT.Rows[i]["LastName"].ToString();
                    pc.UHID = DT.Rows[i]["UHID"].ToString();
                    pc.Current_UHID = DT.Rows[i]["Current_UHID"].ToString();
                    pc.DOB = DT.Rows[i]["DateOfBirth"].ToString();
                    pc.Gender = DT.Rows[i]["gender"].ToString();
                    pc.CountryName = DT.Rows[i]["CountryName"].ToString();
                    pc.address = DT.Rows[i]["address"].ToString();
                    pc.City = DT.Rows[i]["LCity"].ToString();
                    pc.State = DT.Rows[i]["State"].ToString();
                    pc.PinCode = DT.Rows[i]["LPINCode"].ToString();
                    pc.Country = DT.Rows[i]["Country"].ToString();
                    pc.MobileNo = DT.Rows[i]["MobileNo"].ToString();
                    pc.EMail = DT.Rows[i]["EMail"].ToString();
                    pc.OldUHID = DT.Rows[i]["OldUHID"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Reads registration details by UHID from a separate MySQL server and schema that use
        /// their own account, mapping that table's spaced column names onto the same model fields
        /// as the his_db lookup.
        /// </summary>
        [Route("api/HallBooking/Get_Registration_Details_from_Kranium")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Registration_Details_from_Kranium(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            // 'Convert Zero Datetime=True' is a MySQL Connector/NET option that returns all-zero
            // dates as DateTime.MinValue instead of throwing when rows are read.
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=his_reader;database=his;password=<DB_PASSWORD>;Convert Zero Datetime=True"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // The source table name contains spaces, so it is back-quoted.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM `new registration report` where UHID=@UHID ", conn);
                comd.Parameters.AddWithValue("@UHID", SqlValue(q.UHID));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "servicename_quametro"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.Patient_Name = DT.Rows[i]["Patient Name"].ToString();
                    pc.UHID = DT.Rows[i]["UHID"].ToString();
                    pc.DOB = DT.Rows[i]["DOB"].ToString();
                    pc.Gender = DT.Rows[i]["Gender"].ToString();
                    // The single Country column feeds both CountryName and Country, District is
                    // returned as City, and no Current_UHID or OldUHID is filled here.
                    pc.CountryName = DT.Rows[i]["Country"].ToString();
                    pc.address = DT.Rows[i]["Address"].ToString();
                    pc.City = DT.Rows[i]["District"].ToString();
                    pc.State = DT.Rows[i]["State"].ToString();
                    pc.PinCode = DT.Rows[i]["Pincode"].ToString();
                    pc.Country = DT.Rows[i]["Country"].ToString();
                    pc.MobileNo = DT.Rows[i]["Mobile No"].ToString();
                    pc.EMail = DT.Rows[i]["Email"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Returns the whole pharmacy item mapping table, with the item name and code on each side
        /// of the mapping, numbered by SNo.
        /// </summary>
        [Route("api/HallBooking/Get_Quametro_Pharmacy_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Quametro_Pharmacy_Details(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.quametro_pharmacy_data ", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "servicename_quametro"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Item_Name_Quametro = DT.Rows[i]["Item Name Quametro"].ToString();
                    pc.Item_Code_Quametro = DT.Rows[i]["Item Code"].ToString();
                    pc.Item_Name_VALRALIN = DT.Rows[i]["Item Name VALRALIN"].ToString();
                    pc.Item_Code_VALRALIN = DT.Rows[i]["Item Code VALRALIN"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Inserts one outpatient prescription audit row into his_db. Like the medication checklist
        /// insert, it binds every field as text, stamps Created_Time from the database clock and
        /// returns the request unchanged.
        /// </summary>
        [Route("api/HallBooking/Pharmacy_Out_Patient_Prescription_Checklist")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public OnlineModel.HallBookingModel Pharmacy_Out_Patient_Prescription_Checklist(OnlineModel.HallBookingModel q)
        {
            try
            {
                MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
                // Binds twenty-one values plus Created_Time. Columns and VALUES are paired by
                // position, so the two lists must stay in the same order.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("insert into Pharmacy_Out_Patient_Prescription_Checklist(Auditor_By,Location,Patient_Name,UHID,Age,Gender,Body_Weight,Date,Department," +
                                                                                                    "Dignosis,Brand_Name,Generic_Name,Capital_Letters,Dose,Dosage_Instruction,Duration,Time_of_Administration,Doctor_Name,Doctor_Sign,Doctor_Registration_Number,Created_By,Created_Time) values " +
                                                                                                    "(@Auditor_By,@Location,@Patient_Name,@UHID,@Age,@Gender,@Body_Weight,@Date,@Department," +
                                                                                                    "@Dignosis,@Brand_Name,@Generic_Name,@Capital_Letters,@Dose,@Dosage_Instruction,@Duration,@Time_of_Administration,@Doctor_Name," +
                                                                                                    "@Doctor_Sign,@Doctor_Registration_Number,@Created_By,(Select current_timestamp()))", conn);
                comd.Parameters.AddWithValue("@Auditor_By", SqlValue(q.Auditor_By));
                comd.Parameters.AddWithValue("@Location", SqlValue(q.Location));
                comd.Parameters.AddWithValue("@Patient_Name", SqlValue(q.Patient_Name));
                comd.Parameters.AddWithValue("@UHID", SqlValue(q.UHID));
                comd.Parameters.AddWithValue("@Age", SqlValue(q.Age));
                comd.Parameters.AddWithValue("@Gender", SqlValue(q.Gender));
                comd.Parameters.AddWithValue("@Body_Weight", SqlValue(q.Body_Weight));
                // Date is stored as sent. Get_POPP_Dashboard_Details parses it back, so a value
                // that will not parse there truncates that listing.
                comd.Parameters.AddWithValue("@Date", SqlValue(q.Date));
                comd.Parameters.AddWithValue("@Department", SqlValue(q.Department));
                comd.Parameters.AddWithValue("@Dignosis", SqlValue(q.Dignosis));
                comd.Parameters.AddWithValue("@Brand_Name", SqlValue(q.Brand_Name));
                comd.Parameters.AddWithValue("@Generic_Name", SqlValue(q.Generic_Name));
                comd.Parameters.AddWithValue("@Capital_Letters", SqlValue(q.Capital_Letters));
                comd.Parameters.AddWithValue("@Dose", SqlValue(q.Dose));
                comd.Parameters.AddWithValue("@Dosage_Instruction", SqlValue(q.Dosage_Instruction));
                comd.Parameters.AddWithValue("@Duration", SqlValue(q.Duration));
                comd.Parameters.AddWithValue("@Time_of_Administration", SqlValue(q.Time_of_Administration));
                comd.Parameters.AddWithValue("@Doctor_Name", SqlValue(q.Doctor_Name));
                comd.Parameters.AddWithValue("@Doctor_Sign", SqlValue(q.Doctor_Sign));
                comd.Parameters.AddWithValue("@Doctor_Registration_Number", SqlValue(q.Doctor_Registration_Number));
                comd.Parameters.AddWithValue("@Created_By", SqlValue(q.Created_By));
                comd.CommandType = System.Data.CommandType.Text;
                conn.Open();
                int count = comd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return q;
        }
        /// <summary>
        /// Lists prescription audit rows created within the posted inclusive day range. Date is
        /// shown as day/month/year and Created_Time with hours and minutes.
        /// </summary>
        [Route("api/HallBooking/Get_POPP_Dashboard_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_POPP_Dashboard_Details(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // The range applies to Created_Time, when the row was saved, not to the Date field
                // the auditor entered.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.pharmacy_out_patient_prescription_checklist where Date(Created_Time) between @From_Date and @To_Date ", conn);
                comd.Parameters.AddWithValue("@From_Date", SqlValue(q.From_Date));
                comd.Parameters.AddWithValue("@To_Date", SqlValue(q.To_Date));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "medication_chart_review_checklist"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Auditor_By = DT.Rows[i]["Auditor_By"].ToString();
                    pc.Location = DT.Rows[i]["Location"].ToString();
                    pc.Patient_Name = DT.Rows[i]["Patient_Name"].ToString();
                    pc.UHID = DT.Rows[i]["UHID"].ToString();
                    pc.Age = DT.Rows[i]["Age"].ToString();
                    pc.Gender = DT.Rows[i]["Gender"].ToString();
                    pc.Body_Weight = DT.Rows[i]["Body_Weight"].ToString();
                    // A NULL or non-date Date cell throws in DateTime.Parse, which ends the loop
                    // and returns the rows before it.
                    DateTime Dt1 = DateTime.Parse(DT.Rows[i]["Date"].ToString());
                    pc.Date = Dt1.ToString("dd/MM/yyyy");
                    pc.Department = DT.Rows[i]["Department"].ToString();
                    pc.Dignosis = DT.Rows[i]["Dignosis"].ToString();
                    pc.Brand_Name = DT.Rows[i]["Brand_Name"].ToString();
                    pc.Generic_Name = DT.Rows[i]["Generic_Name"].ToString();
                    pc.Capital_Letters = DT.Rows[i]["Capital_Letters"].ToString();
                    pc.Dose = DT.Rows[i]["Dose"].ToString();
                    pc.Dosage_Instruction = DT.Rows[i]["Dosage_Instruction"].ToString();
                    pc.Duration = DT.Rows[i]["Duration"].ToString();
                    pc.Time_of_Administration = DT.Rows[i]["Time_of_Administration"].ToString();
                    pc.Doctor_Name = DT.Rows[i]["Doctor_Name"].ToString();
                    pc.Doctor_Sign = DT.Rows[i]["Doctor_Sign"].ToString();
                    pc.Doctor_Registration_Number = DT.Rows[i]["Doctor_Registration_Number"].ToString();
                    pc.Created_By = DT.Rows[i]["Created_By"].ToString();
                    DateTime Dt2 = DateTime.Parse(DT.Rows[i]["Created_Time"].ToString());
                    pc.Created_Time = Dt2.ToString("dd/MM/yyyy HH:mm");
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Returns the whole billing price table with code, description, validity dates and one
        /// price column copied into OPD_Tariff.
        /// </summary>
        [Route("api/HallBooking/Get_VALRALIN_OP_Details")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_VALRALIN_OP_Details(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.billing_prices_kranium ", conn);
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "quametro_opd_tariff"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    pc.SNo = i + 1;
                    pc.Code = DT.Rows[i]["Code"].ToString();
                    pc.Description = DT.Rows[i]["Description"].ToString();
                    // Effective From and Expiry Date are passed through in their default string
                    // form, and no rows are filtered out by these dates.
                    pc.Effective_From = DT.Rows[i]["Effective From"].ToString();
                    pc.Expiry_Date = DT.Rows[i]["Expiry Date"].ToString();
                    // OPD_Tariff is filled from the price column named in the indexer, the same
                    // property that the OPD tariff listing fills from its OPD column.
                    pc.OPD_Tariff = DT.Rows[i]["RJ22STANDARD"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return details;
        }
        /// <summary>
        /// Looks up patient details by EMR_CODE in a his_db table and returns the name, the gender
        /// and the mapped UHID column as Kranium_UHID.
        /// </summary>
        [Route("api/HallBooking/Get_Registration_Details_Vizag")]
        [ActionName("CurrentMonth")]
        [HttpPost]
        public List<OnlineModel.HallBookingModel> Get_Registration_Details_Vizag(OnlineModel.HallBookingModel q)
        {
            List<OnlineModel.HallBookingModel> details = new List<OnlineModel.HallBookingModel>();
            MySql.Data.MySqlClient.MySqlConnection conn = new MySql.Data.MySqlClient.MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
            try
            {
                conn.Open();
                System.Data.DataTable DT = new System.Data.DataTable();
                // The value posted in the UHID field is compared with EMR_CODE.
                MySql.Data.MySqlClient.MySqlCommand comd = new MySql.Data.MySqlClient.MySqlCommand("SELECT * FROM his_db.vizag_patient_details where EMR_CODE=@UHID ", conn);
                comd.Parameters.AddWithValue("@UHID", SqlValue(q.UHID));
                MySql.Data.MySqlClient.MySqlDataAdapter adp; adp = new MySql.Data.MySqlClient.MySqlDataAdapter(comd);
                System.Data.DataSet ds = new System.Data.DataSet();
                adp.Fill(ds, "vizag_patient_details"); DT = ds.Tables[0];
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    OnlineModel.HallBookingModel pc = new OnlineModel.HallBookingModel();
                    // The name parts are joined with single spaces, so an empty middle name leaves
                    // a double space: first 'A', middle '' and last 'B' give 'A  B'.
                    pc.Patient_Name = DT.Rows[i]["FIRST_NAME"].ToString() + " " + DT.Rows[i]["MID_NAME"].ToString() + " " + DT.Rows[i]["LAST_NAME"].ToString();
                    pc.Kranium_UHID = DT.Rows[i]["Kranium UHID"].ToString();
                    pc.Gender = DT.Rows[i]["GENDER"].ToString();
                    details.Add(pc);
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                // As in the other lookups, an error ends this one and returns the rows found so
                // far.
                ex.ToString();
            }
            return details;
        }

        #endregion
    }
}
