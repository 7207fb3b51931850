/*
 * Holds one entry's details as mutable properties with no logic. TokenNo, SNo and ReturnStatus are
 * integers defaulting to 0, so an unassigned token reads as 0 rather than null.
 */
namespace OnlineModel
{
	public class TokenGenerationModel
	{
		#region Member Variables

		/// <summary>
		/// id and ID are separate case-sensitive properties, each set independently.
		/// </summary>
		public string id { get; set; }
		public string ID { get; set; }
		public int SNo { get; set; }
		public string UHID { get; set; }
		public string MobileNo { get; set; }
		public string PatientName { get; set; }
		public string Status { get; set; }
		public int TokenNo { get; set; }
		public string Token_Generated_By { get; set; }
		public int ReturnStatus { get; set; }
		public string DoctorName { get; set; }
		public string DoctorId { get; set; }

		
		public string ReturnMessage { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string EmpName { get; set; }
		public string Token_Called_By { get; set; }
		public string Token_Closed_By { get; set; }
		public string Current_Time { get; set; }
		public string Current_Date { get; set; }
		public string NewPassword { get; set; }
		#endregion

	}
}
