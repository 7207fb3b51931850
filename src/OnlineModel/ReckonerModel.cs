/*
 * Carries one record's fields as a flat bag of mutable auto-properties with no logic or
 * validation, so whatever a caller assigns is kept as given. Nearly every value is a string,
 * including amounts, prices and dates, so parsing and arithmetic happen outside this class. Only
 * SNo and ReturnStatus are integers, and they default to 0 when unset.
 */
namespace OnlineModel
{
	public class ReckonerModel
	{
		#region Member Variables

		/// <summary>
		/// id and ID are two separate properties because C# names are case-sensitive; setting one
		/// leaves the other null.
		/// </summary>
		public string id { get; set; }
		public string ID { get; set; }
		public int SNo { get; set; }
		public string UHID { get; set; }
		public string MobileNo { get; set; }
		public string EmpName { get; set; }
		public int ReturnStatus{ get; set; }
		public string ReturnMessage { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string NewPassword { get; set; }
		public string Specialty { get; set; }
		public string DoctorName { get; set; }
		public string Bed_Category { get; set; }
		public string Particulars { get; set; }
		/// <summary>
		/// Units_Prices, Total_Prices and the amount fields are strings, so a value such as
		/// "1,200.50" is stored verbatim and never summed here.
		/// </summary>
		public string Units_Prices { get; set; }
		public string Measurements { get; set; }
		public string Total_Prices { get; set; }
		public string PatientName { get; set; }
		public string Department { get; set; }
		public string Admitting_Doctor_Name { get; set; }
		public string Cash_Insurance { get; set; }
		public string TPA { get; set; }
		public string Corporate { get; set; }
		public string Insurance_Approval_Amount { get; set; }
		public string Billing_Type { get; set; }
		public string Ward { get; set; }
		public string ICU { get; set; }
		public string LOS { get; set; }
		public string Admission_Type { get; set; }
		public string Billable_Category { get; set; }
		public string Total_Amount { get; set; }
		public string Registered_By { get; set; }
		public string Probable_DOA { get; set; }
		public string Registered_Time { get; set; }
		public string Date_of_Counselling { get; set; }
		public string Item_Name { get; set; }
		public string List_of_Excluded_Items { get; set; }
		public string Estimated_Amount { get; set; }
		public string Billed_Amount { get; set; }
		public string FromDate { get; set; }
		public string ToDate { get; set; }
		public string DOA { get; set; }
		

		#endregion
	}
}
