/*
 * Holds one patient entry's component scores, total and identifying details as mutable string
 * properties with no logic; only Sno and ReturnStatus are integers.
 */
namespace OnlineModel
{
	public class SofaModel
	{
		#region Member Variables

		public string id { get; set; }
		public int Sno { get; set; }
		public string Department { get; set; }
		public string MailID {get; set; }
		public string SubDepartment { get; set; }
		public string Patient_Name { get; set; }
		public string UHID { get; set; }
		public string Date_of_Entry { get; set; }
		/// <summary>
		/// The six component values and Total_Score are all strings, and nothing in this class
		/// derives the total from the components, so callers must keep them consistent.
		/// </summary>
		public string Respiration { get; set; }
		public string Coagulation { get; set; }
		public string Liver { get; set; }
		public string Cardiovascular { get; set; }
		public string Central_Nervous_System { get; set; }
		public string Renal { get; set; }
		public string Mobile { get; set; }
		public string Total_Score { get; set; }
		public string RegisteredBy { get; set; }


		public int ReturnStatus { get; set; }
		public string Room { get; set; }
		public string DOA { get; set; }
		public string Doctor { get; set; }
		public string UserName { get; set; }
		public string EmpName { get; set; }
		public string FromDate { get; set; }
		public string ToDate { get; set; }
		public string Encounter_No { get; set; }
		public string Ward { get; set; }
		public string Reference_Details { get; set; }

		#endregion
	}
}
