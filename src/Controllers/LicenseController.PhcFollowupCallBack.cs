/*
 * Web API actions that read and write a call follow-up workflow kept in MySQL. The lookup actions
 * read a whole directory table and map each row into a LicenseModel. The PHC actions list patient
 * visits from the `patient visit` table and mark each visit with whether a row for its encounter
 * already exists in his_db.phc_followup_details. Callers insert a first-attempt row there and
 * later fill the same row's 2nd-chance columns by Encounter No. The call-back lists and the
 * summary report read that table back. Every read action ignores exceptions and returns the list
 * built so far, while insert and update rethrow.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
	[EnableCors(origins: "*", headers: "*", methods: "*")]
	public partial class LicenseController : ApiController
	{

		//Get Doctor ShortCode Behind List
		[HttpGet]
		[Route("api/License/Get_Doctor_Short_Code_Quametro")]
		[ActionName("CurrentMonth")]
		public List<LicenseModel> Get_Doctor_Short_Code_Quametro()
		{
			// Starts empty, so a failed open or query makes the action return an empty list rather
			// than an error.
			List<LicenseModel> objList = new List<LicenseModel>();
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk.quametro_doctor_short_code", con);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DataSet ds = new DataSet();
				// Fill creates a single table under the name "extensionnos", and Tables[0] is that
				// table. The name does not affect the column lookups below.
				da.Fill(ds, "extensionnos");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					LicenseModel rm = new LicenseModel();
					// Sno is the 1-based position in the result set, e.g. the third row read gets
					// Sno 3. The SELECT has no ORDER BY, so this numbering follows whatever order
					// the server returns.
					rm.Sno = k + 1;
					rm.id = dt.Rows[k]["id"].ToString();
					// Doctor_Name and Speciality are mapped onto Name and Department, so the
					// doctor and staff short-code lists come back with the same fields filled.
					rm.Name = dt.Rows[k]["Doctor_Name"].ToString();
					rm.Department = dt.Rows[k]["Speciality"].ToString();
					rm.ShortCode = dt.Rows[k]["Short_Code"].ToString();
					rm.MobileNo = dt.Rows[k]["Mobile_No"].ToString();
					objList.Add(rm);
				}
				con.Close();
			}
			catch (Exception ex)
			{

			}
			return objList;
		}

		//Get Staff shortCode
		[HttpGet]
		[Route("api/License/Get_Staff_Short_Code_Quametro")]
		[ActionName("CurrentMonth")]
		public List<LicenseModel> Get_Staff_Short_Code_Quametro()
		{
			// Same read-and-map loop as the doctor short-code list, but against the staff table,
			// whose columns are already called Name and Department.
			List<LicenseModel> objList = new List<LicenseModel>();
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk.quametro_staff_short_code", con);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DataSet ds = new DataSet();
				da.Fill(ds, "extensionnos");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					LicenseModel rm = new LicenseModel();
					rm.Sno = k + 1;
					rm.id = dt.Rows[k]["id"].ToString();
					rm.Name = dt.Rows[k]["Name"].ToString();
					rm.Department = dt.Rows[k]["Department"].ToString();
					rm.ShortCode = dt.Rows[k]["Short_Code"].ToString();
					rm.MobileNo = dt.Rows[k]["Mobile_No"].ToString();
					objList.Add(rm);
				}
				con.Close();
			}
			catch (Exception ex)
			{

			}
			return objList;
		}


		//Get Doctor List
		[HttpGet]
		[Route("api/License/Get_Doctor_List_Quametro")]
		[ActionName("CurrentMonth")]
		public List<LicenseModel> Get_Doctor_List_Quametro()
		{
			// Reads the doctor list table. It has no Short_Code column read here, so ShortCode
			// keeps the LicenseModel default.
			List<LicenseModel> objList = new List<LicenseModel>();
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk.quametro_doctor_list", con);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DataSet ds = new DataSet();
				da.Fill(ds, "extensionnos");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					LicenseModel rm = new LicenseModel();
					rm.Sno = k + 1;
					rm.id = dt.Rows[k]["id"].ToString();
					rm.Name = dt.Rows[k]["Name"].ToString();
					rm.Department = dt.Rows[k]["Department"].ToString();
					rm.MobileNo = dt.Rows[k]["Mobile_No"].ToString();
					objList.Add(rm);
				}
				con.Close();
			}
			catch (Exception ex)
			{

			}
			return objList;
		}


		//Get Extension Number 
		[HttpGet]
		[Route("api/License/Get_Extension_List_Quametro")]
		[ActionName("CurrentMonth")]
		public List<LicenseModel> Get_Extension_List_Quametro()
		{
			// Extension rows fill Name, Call_No and DID only. Department and MobileNo are left at
			// their defaults.
			List<LicenseModel> objList = new List<LicenseModel>();
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=helpdesk"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				MySqlCommand cmd = new MySqlCommand("SELECT * FROM helpdesk.Quametro_Extension_List", con);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DataSet ds = new DataSet();
				da.Fill(ds, "extensionnos");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					LicenseModel rm = new LicenseModel();
					rm.Sno = k + 1;
					rm.id = dt.Rows[k]["id"].ToString();
					rm.Name = dt.Rows[k]["Name"].ToString();
					rm.Call_No = dt.Rows[k]["Call_No"].ToString();
					rm.DID = dt.Rows[k]["DID"].ToString();
					objList.Add(rm);
				}
				con.Close();
			}
			catch (Exception ex)
			{

			}
			return objList;
		}


		//Get PHC Patient Details For Followup Month Wise
		[HttpPost]
		[Route("api/License/Get_PHC_Details_for_PHC_Followup")]
		[ActionName("CurrentMonth")]
		public List<QMSModel> Get_PHC_Details_for_PHC_Followup(QMSModel q)
		{
			// The rows come from the visit database and each row's status from his_db, so two
			// connections are used. The second is opened and closed twice for every visit row.
			List<QMSModel> objList = new List<QMSModel>();
			// With Convert Zero Datetime=True, MySql.Data returns all-zero dates as
			// DateTime.MinValue instead of failing conversion. The Visit Date parse below
			// therefore gets a real value for such rows.
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));
			MySqlConnection con2 = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				// Matches visits whose Visit Date falls in the caller's Month and Year, e.g.
				// Month=3 keeps only visits in March of the given year. The other fixed filters
				// narrow it further. GROUP BY UHID returns one row per patient, so for a patient
				// with several matching visits MySQL fills the other columns from one of those
				// visits.
				MySqlCommand cmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE MONTH(`Visit Date`)=@Month AND YEAR(`Visit Date`)=@Year AND Department='Preventive Health Care' AND Payor='Selfpay' AND State LIKE '%Tamil%' AND Locationame='VALRALIN' GROUP BY UHID order by `Visit ID`", con);
				cmd.Parameters.AddWithValue("@Month", q.Month);
				cmd.Parameters.AddWithValue("@Year", q.Year);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DateTime stm;
				DataSet ds = new DataSet();
				da.Fill(ds, "patient_visit");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					QMSModel rm = new QMSModel();
					rm.SNo = k + 1;
					rm.UHID = dt.Rows[k]["UHID"].ToString();
					// The value is turned to text and parsed back under the server's culture. It
					// is then emitted twice: Visit_Date as MM-dd-yyyy and Visit_Date_Dummy as
					// dd-MM-yyyy, so 5 March gives 03-05-… and 05-03-… respectively.
					stm = DateTime.Parse(dt.Rows[k]["Visit Date"].ToString());
					rm.Visit_Date = stm.ToString("MM-dd-yyyy");
					rm.Visit_Date_Dummy = stm.ToString("dd-MM-yyyy");
					rm.EncounterNo = dt.Rows[k]["Visit ID"].ToString();
					rm.PatientName = dt.Rows[k]["PatientName"].ToString();
					// DOB holds the first 8 characters of the Age column, e.g. "45 Years 3 Months"
					// becomes "45 Years". Shorter text is kept whole.
					rm.DOB = new string(dt.Rows[k]["Age"].ToString().Take(8).ToArray());
					rm.Department = dt.Rows[k]["Department"].ToString();
					rm.Payor = dt.Rows[k]["Payor"].ToString();
					rm.State = dt.Rows[k]["State"].ToString();
					rm.MobileNo = dt.Rows[k]["Mobile number"].ToString();
					rm.Location = dt.Rows[k]["Locationame"].ToString();
					// Status
					cmd = new MySqlCommand("Select Count(*) from his_db.phc_followup_details where `Encounter No`=@EncounterNo ", con2);
					cmd.Parameters.AddWithValue("@EncounterNo", rm.EncounterNo);
					cmd.CommandType = System.Data.CommandType.Text;
					con2.Open();
					// A null scalar is treated as a count of 0 before the text-to-int conversion.
					object num = cmd.ExecuteScalar();
					if (num == null)
						num = 0;
					// con2 is closed before the next Open, because opening an already open
					// connection throws. Every row opens it again.
					con2.Close();
					int result = Convert.ToInt32(num.ToString());
					if (result >= 1)
						rm.Status = "1";
					else
						rm.Status = "0";

					con2.Open();
					// Each matching follow-up row overwrites Disposition, so the last one read
					// wins. With no row, Disposition stays unset and Status is "0".
					cmd = new MySqlCommand("SELECT * FROM his_db.phc_followup_details WHERE `Encounter No`=@EncounterNo ", con2);
					cmd.Parameters.AddWithValue("@EncounterNo", rm.EncounterNo);
					MySqlDataReader dr = cmd.ExecuteReader();
					while (dr.Read())
					{
						rm.Disposition = dr["Disposition"].ToString();
					}
					con2.Close();

					// One entry is added per grouped visit, in `Visit ID` order.
					objList.Add(rm);
				}
				con.Close();
			}
			catch (Exception ex)
			{

			}
			return objList;
		}



		//Get PHC Patient Details For Followup
		[HttpPost]
		[Route("api/License/Get_PHC_Details_for_PHC_Followup_for_Individual")]
		[ActionName("CurrentMonth")]
		public List<QMSModel> Get_PHC_Details_for_PHC_Followup_for_Individual(QMSModel q)
		{
			// Looks up a single encounter, so the list normally holds zero or one entry. An
			// unknown Visit ID gives an empty list.
			List<QMSModel> objList = new List<QMSModel>();
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=172.16.16.73;user id=mgmit;database=his;password=<password>;Convert Zero Datetime=True"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				MySqlCommand cmd = new MySqlCommand("SELECT * FROM `patient visit` WHERE `Visit ID`=@EncounterNo", con);
				cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DateTime stm;
				DataSet ds = new DataSet();
				da.Fill(ds, "patient_visit");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					QMSModel rm = new QMSModel();
					rm.SNo = k + 1;
					rm.UHID = dt.Rows[k]["UHID"].ToString();
					rm.EncounterNo = dt.Rows[k]["Visit ID"].ToString();
					rm.PatientName = dt.Rows[k]["PatientName"].ToString();
					rm.Gender = dt.Rows[k]["Gender"].ToString();
					// Unlike the monthly list, this fills Gender and DoctorName (from
					// Careprovider). It does not fill DOB or the follow-up Status.
					rm.DoctorName = dt.Rows[k]["Careprovider"].ToString();
					stm = DateTime.Parse(dt.Rows[k]["Visit Date"].ToString());
					// The date format here is dd/MM/yyyy, with slashes, unlike both formats
					// produced by the monthly list.
					rm.Visit_Date = stm.ToString("dd/MM/yyyy");
					rm.Department = dt.Rows[k]["Department"].ToString();
					rm.Payor = dt.Rows[k]["Payor"].ToString();
					rm.State = dt.Rows[k]["State"].ToString();
					rm.MobileNo = dt.Rows[k]["Mobile number"].ToString();
					rm.Location = dt.Rows[k]["Locationame"].ToString();
					objList.Add(rm);
				}
				con.Close();
			}
			catch (Exception ex)
			{

			}
			return objList;
		}


		//Insert PHC Followup
		[HttpPost]
		[Route("api/License/Insert_PHC_Followup_Details")]
		[ActionName("CurrentMonth")]
		public QMSModel Insert_PHC_Followup_Details(QMSModel q)
		{
			try
			{
				// Visit_Date is parsed under the server culture and rewritten as yyyy-MM-dd before
				// the insert. The later MONTH/YEAR filters on `Visit Date` depend on that. A null
				// or unparseable Visit_Date throws here and is rethrown, so nothing is inserted.
				DateTime stm = DateTime.Parse(q.Visit_Date);
				q.Visit_Date = stm.ToString("yyyy-MM-dd");
				MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
				// Status is written as the literal '1'. Called_Date, Call_Back_Date and
				// Appointment_Date are stored exactly as the caller sent them. Nothing checks for
				// an existing row, so a second insert for one encounter stores another row, and
				// the monthly list's Status stays "1".
				MySqlCommand cmd = new MySqlCommand("insert into phc_followup_details(`Encounter No`,UHID,PatientName,DOB,Gender,`Visit Date`,Department,Payor,State,MobileNo,Location,Called_Date,Called_By,Disposition,Call_Back_Date,Appointment_Date,Comments,Status) values (@EncounterNo,@UHID,@PatientName,@DOB,@Gender,@VisitDate,@Department,@Payor,@State,@MobileNo,@Location,@CalledDate,@CalledBy,@Disposition ,@CallBackDate,@AppointmentDate,@Comments,'1')", con);
				// Each null field is stored as an empty string rather than NULL. An empty
				// Disposition still counts toward the summary's first-attempt total.
				cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
				cmd.Parameters.AddWithValue("@UHID", q.UHID ?? "");
				cmd.Parameters.AddWithValue("@PatientName", q.PatientName ?? "");
				cmd.Parameters.AddWithValue("@DOB", q.DOB ?? "");
				cmd.Parameters.AddWithValue("@Gender", q.Gender ?? "");
				cmd.Parameters.AddWithValue("@VisitDate", q.Visit_Date ?? "");
				cmd.Parameters.AddWithValue("@Department", q.Department ?? "");
				cmd.Parameters.AddWithValue("@Payor", q.Payor ?? "");
				cmd.Parameters.AddWithValue("@State", q.State ?? "");
				cmd.Parameters.AddWithValue("@MobileNo", q.MobileNo ?? "");
				cmd.Parameters.AddWithValue("@Location", q.Location ?? "");
				cmd.Parameters.AddWithValue("@CalledDate", q.Called_Date ?? "");
				cmd.Parameters.AddWithValue("@CalledBy", q.Called_By ?? "");
				cmd.Parameters.AddWithValue("@Disposition", q.Disposition ?? "");
				cmd.Parameters.AddWithValue("@CallBackDate", q.Call_Back_Date ?? "");
				cmd.Parameters.AddWithValue("@AppointmentDate", q.Appointment_Date ?? "");
				cmd.Parameters.AddWithValue("@Comments", q.Comments ?? "");
				cmd.CommandType = System.Data.CommandType.Text;
				con.Open();
				int result = cmd.ExecuteNonQuery();
				con.Close();

			}
			catch (Exception ex)
			{
				// The exception goes back up to the Web API pipeline unchanged, so the caller gets
				// an error response instead of the model.
				throw;
			}
			// The returned model carries Visit_Date in its rewritten yyyy-MM-dd form, not the
			// value the caller sent.
			return q;

		}

		//Get Call Back Patient List updated
		[HttpPost]
		[Route("api/License/Get_PHC_Details_for_Call_Back_Patient_List_Updated")]
		[ActionName("CurrentMonth")]
		public List<QMSModel> Get_PHC_Details_for_Call_Back_Patient_List_Updated(QMSModel q)
		{
			// Lists follow-up rows still open after the first attempt: Disposition is 'No
			// response' or 'Call back'.
			List<QMSModel> objList = new List<QMSModel>();
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				// Matches visits in the current calendar month of the previous year. Run in June,
				// it returns June visits from one year earlier.
				MySqlCommand cmd = new MySqlCommand("SELECT * FROM phc_followup_details  WHERE MONTH(`Visit Date`)=(SELECT MONTH(current_date())) and YEAR(`Visit Date`)=(SELECT YEAR(DATE_SUB(CURDATE(), INTERVAL 1 YEAR))) and Disposition in ('No response','Call back')", con);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DateTime stm, stm2, stm3, stm4, stm5;
				DataSet ds = new DataSet();
				da.Fill(ds, "patient_visit");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					QMSModel rm = new QMSModel();
					rm.SNo = k + 1;
					rm.UHID = dt.Rows[k]["UHID"].ToString();
					rm.EncounterNo = dt.Rows[k]["Encounter No"].ToString();
					rm.PatientName = dt.Rows[k]["PatientName"].ToString();
					rm.Gender = dt.Rows[k]["Gender"].ToString();
					// Visit Date is passed through as the column's default ToString text. Every
					// other date here is reformatted to dd-MM-yyyy.
					rm.Visit_Date = dt.Rows[k]["Visit Date"].ToString();
					rm.Department = dt.Rows[k]["Department"].ToString();
					rm.Payor = dt.Rows[k]["Payor"].ToString();
					rm.State = dt.Rows[k]["State"].ToString();
					rm.MobileNo = dt.Rows[k]["MobileNo"].ToString();
					rm.Disposition = dt.Rows[k]["Disposition"].ToString();
					rm.Called_By = dt.Rows[k]["Called_By"].ToString();
					rm.Called_Date = dt.Rows[k]["Called_Date"].ToString();
					// A NULL column reads as an empty string through ToString, so the empty check
					// covers missing dates and skips DateTime.Parse for them.
					if (dt.Rows[k]["Called_Date"].ToString() != "")
					{
						stm4 = DateTime.Parse(dt.Rows[k]["Called_Date"].ToString());
						rm.Called_Date = stm4.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Called_Date = "";
					}
					if (dt.Rows[k]["Appointment_Date"].ToString() != "")
					{
						stm = DateTime.Parse(dt.Rows[k]["Appointment_Date"].ToString());
						rm.Appointment_Date = stm.ToString("dd-MM-yyyy");
					}
					if (dt.Rows[k]["Call_Back_Date"].ToString() != "")
					{
						stm5 = DateTime.Parse(dt.Rows[k]["Call_Back_Date"].ToString());
						rm.Call_Back_Date = stm5.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Call_Back_Date = "";
					}

					// An empty Appointment_Date ends as "" rather than staying unset.
					if (dt.Rows[k]["Appointment_Date"].ToString() != "")
					{
						stm = DateTime.Parse(dt.Rows[k]["Appointment_Date"].ToString());
						rm.Appointment_Date = stm.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Appointment_Date = "";
					}
					rm.Comments = dt.Rows[k]["Comments"].ToString();
					// The column Disposition_2nd_Chance maps to the property
					// Disposition_2nd_Time_Chance, not one named after the column.
					rm.Disposition_2nd_Time_Chance = dt.Rows[k]["Disposition_2nd_Chance"].ToString();
					// The 2nd-chance dates follow the same rule: dd-MM-yyyy when present, "" when
					// NULL or empty.
					if (dt.Rows[k]["Appointment_Date_2nd_Chance"].ToString() != "")
					{
						stm2 = DateTime.Parse(dt.Rows[k]["Appointment_Date_2nd_Chance"].ToString());
						rm.Appointment_Date_2nd_Chance = stm2.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Appointment_Date_2nd_Chance = "";
					}
					if (dt.Rows[k]["Call_Back_Date_2nd_Chance"].ToString() != "")
					{
						stm3 = DateTime.Parse(dt.Rows[k]["Call_Back_Date_2nd_Chance"].ToString());
						rm.Call_Back_Date_2nd_Chance = stm3.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Call_Back_Date_2nd_Chance = "";
					}
					rm.Comments_2nd_Chance = dt.Rows[k]["Comments_2nd_Chance"].ToString();
					// Entries are numbered in the order the unordered SELECT returns them.
					objList.Add(rm);
				}
				con.Close();

			}
			catch (Exception ex)
			{

			}
			return objList;
		}


		//Update PHC Followup 2nd TimeChance
		[HttpPost]
		[Route("api/License/Update_PHC_Followup_Details")]
		[ActionName("CurrentMonth")]
		public QMSModel Update_PHC_Followup_Details(QMSModel q)
		{
			try
			{
				MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
				// The caller's Disposition, Call_Back_Date, Appointment_Date, Comments,
				// Called_Date and Called_By are written into the _2nd_Chance columns. Every row
				// with that Encounter No is changed. No match updates nothing and raises no error,
				// since the affected-row count is not checked.
				MySqlCommand cmd = new MySqlCommand("Update phc_followup_details Set Disposition_2nd_Chance=@Disposition,Call_Back_Date_2nd_Chance=@CallBackDate,Appointment_Date_2nd_Chance=@AppointmentDate,Comments_2nd_Chance=@Comments,Called_Date_2nd_Chance=@CalledDate,Called_By_2nd_Chance=@CalledBy where `Encounter No`=@EncounterNo ", con);
				cmd.Parameters.AddWithValue("@Disposition", q.Disposition ?? "");
				cmd.Parameters.AddWithValue("@CallBackDate", q.Call_Back_Date ?? "");
				cmd.Parameters.AddWithValue("@AppointmentDate", q.Appointment_Date ?? "");
				cmd.Parameters.AddWithValue("@Comments", q.Comments ?? "");
				cmd.Parameters.AddWithValue("@CalledDate", q.Called_Date ?? "");
				cmd.Parameters.AddWithValue("@CalledBy", q.Called_By ?? "");
				// A null EncounterNo becomes "" and then matches only rows stored with an empty
				// encounter number.
				cmd.Parameters.AddWithValue("@EncounterNo", q.EncounterNo ?? "");
				cmd.CommandType = System.Data.CommandType.Text;
				con.Open();
				int result = cmd.ExecuteNonQuery();
				con.Close();
			}
			catch (Exception ex)
			{
				// As with the insert, a database failure reaches the caller instead of returning
				// q.
				throw;
			}
			return q;


		}

		/// <summary>
		/// Same projection as the call-back list above, but with no Disposition filter. It returns
		/// every follow-up row whose visit falls in the current month of the previous year,
		/// whatever its outcome.
		/// </summary>
		[HttpPost]
		[Route("api/License/Get_PHC_Details_for_Call_Back_Patient_List")]
		[ActionName("CurrentMonth")]
		public List<QMSModel> Get_PHC_Details_for_Call_Back_Patient_List(QMSModel q)
		{
			List<QMSModel> objList = new List<QMSModel>();
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				// The Visit Date window works as above, e.g. run in June it matches June visits
				// from one year earlier.
				MySqlCommand cmd = new MySqlCommand("SELECT * FROM phc_followup_details  WHERE MONTH(`Visit Date`)=(SELECT MONTH(current_date())) and YEAR(`Visit Date`)=(SELECT YEAR(DATE_SUB(CURDATE(), INTERVAL 1 YEAR)))", con);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DateTime stm, stm2, stm3, stm4, stm5;
				DataSet ds = new DataSet();
				da.Fill(ds, "patient_visit");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					QMSModel rm = new QMSModel();
					rm.SNo = k + 1;
					rm.UHID = dt.Rows[k]["UHID"].ToString();
					rm.EncounterNo = dt.Rows[k]["Encounter No"].ToString();
					rm.PatientName = dt.Rows[k]["PatientName"].ToString();
					rm.Gender = dt.Rows[k]["Gender"].ToString();
					rm.Visit_Date = dt.Rows[k]["Visit Date"].ToString();
					rm.Department = dt.Rows[k]["Department"].ToString();
					rm.Payor = dt.Rows[k]["Payor"].ToString();
					rm.State = dt.Rows[k]["State"].ToString();
					rm.MobileNo = dt.Rows[k]["MobileNo"].ToString();
					rm.Disposition = dt.Rows[k]["Disposition"].ToString();
					rm.Called_By = dt.Rows[k]["Called_By"].ToString();
					rm.Called_Date = dt.Rows[k]["Called_Date"].ToString();
					// Dates are converted with the same rules: parsed and shown as dd-MM-yyyy when
					// present, "" when NULL or empty.
					if (dt.Rows[k]["Called_Date"].ToString() != "")
					{
						stm4 = DateTime.Parse(dt.Rows[k]["Called_Date"].ToString());
						rm.Called_Date = stm4.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Called_Date = "";
					}
					if (dt.Rows[k]["Appointment_Date"].ToString() != "")
					{
						stm = DateTime.Parse(dt.Rows[k]["Appointment_Date"].ToString());
						rm.Appointment_Date = stm.ToString("dd-MM-yyyy");
					}
					if (dt.Rows[k]["Call_Back_Date"].ToString() != "")
					{
						stm5 = DateTime.Parse(dt.Rows[k]["Call_Back_Date"].ToString());
						rm.Call_Back_Date = stm5.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Call_Back_Date = "";
					}

					if (dt.Rows[k]["Appointment_Date"].ToString() != "")
					{
						stm = DateTime.Parse(dt.Rows[k]["Appointment_Date"].ToString());
						rm.Appointment_Date = stm.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Appointment_Date = "";
					}
					rm.Comments = dt.Rows[k]["Comments"].ToString();
					rm.Disposition_2nd_Time_Chance = dt.Rows[k]["Disposition_2nd_Chance"].ToString();
					if (dt.Rows[k]["Appointment_Date_2nd_Chance"].ToString() != "")
					{
						stm2 = DateTime.Parse(dt.Rows[k]["Appointment_Date_2nd_Chance"].ToString());
						rm.Appointment_Date_2nd_Chance = stm2.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Appointment_Date_2nd_Chance = "";
					}
					if (dt.Rows[k]["Call_Back_Date_2nd_Chance"].ToString() != "")
					{
						stm3 = DateTime.Parse(dt.Rows[k]["Call_Back_Date_2nd_Chance"].ToString());
						rm.Call_Back_Date_2nd_Chance = stm3.ToString("dd-MM-yyyy");
					}
					else
					{
						rm.Call_Back_Date_2nd_Chance = "";
					}
					rm.Comments_2nd_Chance = dt.Rows[k]["Comments_2nd_Chance"].ToString();
					objList.Add(rm);
				}
				con.Close();

			}
			catch (Exception ex)
			{

			}
			return objList;
		}

		/// <summary>
		/// Builds a per-agent summary of follow-up rows whose visit month lies in a caller-given
		/// range.
		/// </summary>
		[HttpPost]
		[Route("api/License/Get_Summary_Report_MHC_Followup")]
		[ActionName("CurrentMonth")]
		public List<QMSModel> Get_Summary_Report_MHC_Followup(QMSModel q)
		{
			List<QMSModel> objList = new List<QMSModel>();
			MySqlConnection con = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=his_db"));
			try
			{
				con.Open();
				System.Data.DataTable dt = new System.Data.DataTable();
				// Year*100+month turns each month into one comparable number. Year1 10 with Month1
				// 11 gives 1011, and Year2 11 with Month2 2 gives 1102, so months 11–12 of year 10
				// and 1–2 of year 11 match inclusively. Rows are grouped by Called_By. When the
				// range spans several months, MySQL takes the Month name from one row of each
				// agent's group.
				MySqlCommand cmd = new MySqlCommand(" Select Monthname(`Visit Date`) as 'Month',Count(*) as 'No of Customers', Count(Disposition)  as 'No of calls 1st attempt',SUM(case when(Disposition_2nd_Chance = 'No response' or Disposition_2nd_Chance = 'Call back' or Disposition_2nd_Chance = 'Not Interested') then 1 else 0 end) as 'No of calls 2nd attempt', SUM(case when(Disposition = 'Appointment booked' or Disposition_2nd_Chance = 'Appointment booked') then 1 else 0 end) as 'No of appointment booked', Called_By as 'Agent' FROM his_db.phc_followup_details where ((YEAR(`Visit Date`) * 100 + MONTH(`Visit Date`)) between (@Year1 * 100 + @Month1) and (@Year2 * 100 + @Month2))  group by Agent ", con);
				cmd.Parameters.AddWithValue("@Month1", q.Month1);
				cmd.Parameters.AddWithValue("@Month2", q.Month2);
				cmd.Parameters.AddWithValue("@Year1", q.Year1);
				cmd.Parameters.AddWithValue("@Year2", q.Year2);
				MySqlDataAdapter da = new MySqlDataAdapter(cmd);
				DataSet ds = new DataSet();
				da.Fill(ds, "patient_visit");
				dt = ds.Tables[0];
				for (int k = 0; k < dt.Rows.Count; k++)
				{
					QMSModel rm = new QMSModel();
					rm.SNo = k + 1;
					rm.MonthName = dt.Rows[k]["Month"].ToString();
					// No of Customers counts all the agent's rows. The first-attempt count is
					// COUNT(Disposition), which skips only NULLs, so empty strings stored by the
					// insert still count.
					rm.No_of_Customers = dt.Rows[k]["No of Customers"].ToString();
					rm.No_of_calls_1st_attempt = dt.Rows[k]["No of calls 1st attempt"].ToString();
					// The 2nd-attempt total counts rows whose 2nd-chance disposition is 'No
					// response', 'Call back' or 'Not Interested'. A booking in either attempt
					// counts once toward appointments booked.
					rm.No_of_calls_2nd_attempt = dt.Rows[k]["No of calls 2nd attempt"].ToString();
					rm.No_of_appointment_booked = dt.Rows[k]["No of appointment booked"].ToString();
					rm.Agent = dt.Rows[k]["Agent"].ToString();
					objList.Add(rm);
				}
				// Counts come back as text via ToString. SNo numbers the agent rows in returned
				// order.
				con.Close();
			}
			catch (Exception ex)
			{

			}
			return objList;
		}


	}
}
