/*
 * Carries the fields of one record, including bill figures, approval names and times, document
 * paths and bank details, as mutable auto-properties with no logic. Money values such as
 * Total_Bill_Amount, Refund and Net_Amount are strings, so nothing here checks that Net_Amount
 * matches the other figures. Only SNo and ReturnStatus are integers, and they default to 0.
 */
namespace OnlineModel
{
	public class RefundModel
	{
		#region Member Variables

		/// <summary>
		/// id and ID are distinct properties, since C# is case-sensitive, and each keeps its own
		/// value.
		/// </summary>
		public string id { get; set; }
		public string ID { get; set; }
		public int SNo { get; set; }
		public string UHID { get; set; }
		public string EncounterNo { get; set; }
		public string PatientName { get; set; }
		public string Insurance_TPA { get; set; }
		public string Individual_Corporate { get; set; }
		public string Total_Bill_Amount { get; set; }
		public string Approved_Amount { get; set; }
		public string Discount { get; set; }
		public string Advance { get; set; }
		public string Deductions { get; set; }
		public string Nme_Others { get; set; }
		public string Other_Deductions { get; set; }
		public string Refund { get; set; }
		public string Net_Amount { get; set; }
		public string Entered_By { get; set; }
		public string Entered_Time { get; set; }



		public int ReturnStatus { get; set; }
		public string UserName { get; set; }
		public string ReturnMessage { get; set; }
		public string EmpName { get; set; }
		public string AdminPriority { get; set; }
		public string Department { get; set; }
		public string Password { get; set; }
		public string NewPassword { get; set; }
		public string Status { get; set; }
		/// <summary>
		/// Each approving team has a By string and a matching Time string, set independently;
		/// nothing ties a name to its timestamp or enforces an order between teams.
		/// </summary>
		public string Insurance_Team_Approved_By { get; set; }
		public string Billing_Team_Approved_By { get; set; }
		public string Accounts_Team_Approved_By { get; set; }
		public string VP_Finance_Approved_By { get; set; }
		/// <summary>
		/// Five fixed document path slots rather than a collection, so a sixth path has no place to
		/// go; slots that are never assigned remain null.
		/// </summary>
		public string Document1_Path { get; set; }
		public string Document2_Path { get; set; }
		public string Document3_Path { get; set; }
		public string Document4_Path { get; set; }
		public string Document5_Path { get; set; }
		public string Account_Holder_Name { get; set; }
		public string Account_Number { get; set; }
		public string Bank_Name { get; set; }
		public string Branch_Name { get; set; }
		public string IFSC_Code { get; set; }
		public string Print_Taken_By { get; set; }
		public string Insurance_Team_Approved_Time { get; set; }
		public string Billing_Team_Approved_Time { get; set; }
		public string Accounts_Team_Approved_Time { get; set; }
		public string VP_Finance_Approved_Time { get; set; }

		/// <summary>
		/// Bill_Date and Bill_Date_New are independent strings; setting one does not update the
		/// other.
		/// </summary>
		public string Bill_Date { get; set; }
		public string Bill_Date_New { get; set; }

		public string CASH { get; set; }
		public string CHEQUE { get; set; }
		public string NEFT { get; set; }

		public string FromDate { get; set; }
		public string UTR { get; set; }
		public string UTR_Entered_By { get; set; }
		public string UTR_Entered_Date { get; set; }
		public string Discharge_Date { get; set; }
		public string Payor_Name { get; set; }
		public string Payor_Type { get; set; }
		public string MobileNo { get; set; }

		#endregion
	}

}
