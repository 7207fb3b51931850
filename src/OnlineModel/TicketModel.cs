/*
 * Carries one record's fields plus report aggregates as mutable auto-properties with no logic, so
 * the same type can carry both single entries and summary rows. Most values, including dates and
 * times, are strings. SNo, ReturnStatus and the count properties are integers and TotalMinutes is
 * a double, all defaulting to 0 when not assigned.
 */
namespace OnlineModel
{
	public class TicketModel
	{
		#region Member Variables

		/// <summary>
		/// id and ID are distinct because C# is case-sensitive; each holds its own value.
		/// </summary>
		public string id { get; set; }
		public string ID { get; set; }
		public int SNo { get; set; }
		public string Department { get; set; }
		public string UserName { get; set; }
		public string UHID { get; set; }
		public string MGMID { get; set; }
		public string Password { get; set; }

		public int ReturnStatus { get; set; }
		public string ReturnMessage { get; set; }
		public string AdminPriority { get; set; }
		public string EmpNo { get; set; }
		public string EmpName { get; set; }
		public string EmpName1 { get; set; }

		public string Dept { get; set; }
		public string ComplaintType { get; set; }
		public string Priority { get; set; }
		public string OrderBy { get; set; }
		public string OrderDept { get; set; }
		public string RequestedDept { get; set; }
		public string SubDept { get; set; }


		public string ComplaintTypeOthers { get; set; }
		public string ComplainantName { get; set; }
		public string MobileNo { get; set; }
		public string Complaint { get; set; }
		public string OrderNo { get; set; }
		public string DeptMobileNo { get; set; }
		public string OrderDate { get; set; }

		
		/// <summary>
		/// TotalMinutes is the only double, so fractional minutes such as 12.5 are kept rather than
		/// truncated.
		/// </summary>
		public double TotalMinutes { get; set; }
		public string Status { get; set; }
		public string AcknowledgeDate { get; set; }
		public string AcknowledgeBy { get; set; }
		public string AllottedBy { get; set; }
		public string WorkStatus { get; set; }

		/// <summary>
		/// Each lifecycle step pairs a By string with a Date string, set independently with no
		/// check on ordering, so a CompletedDate can be present without a PendingDate.
		/// </summary>
		public string PendingBy { get; set; }
		public string PendingDate { get; set; }
		public string CompletedBy { get; set; }
		public string CompletedDate { get; set; }
		public string ClosedDate { get; set; }
		public string ClosedBy { get; set; }
		public string CanceledBy { get; set; }
		public string CanceledDate { get; set; }
		public string CanceledReason { get; set; }
		public string ComplaintStatus { get; set; }
		public string PendingReason { get; set; }
		public string ETCTime { get; set; }

		public string newpassword { get; set; }
		public string StartTime { get; set; }
		public string Endtime { get; set; }
		public string FromDate { get; set; }
		public string ToDate { get; set; }
		public string AtoB { get; set; }
		/// <summary>
		/// These four are strings, unlike the integer Total_ and Count properties below, so they
		/// hold text as supplied rather than numbers that can be added.
		/// </summary>
		public string Time_below_10 { get; set; }
		public string Time_10_20 { get; set; }
		public string Time_20_30 { get; set; }
		public string Time_above_30 { get; set; }
		public string SelfComplaint { get; set; }
		public int Total_Dept_Calls { get; set; }

		public int Total_Completed_Dept_Calls { get; set; }

		public int Total_Pending_Dept_Calls { get; set; }

		public int Total_Cancel_Dept_Calls { get; set; }

		public int Total_Overall_Pending_Calls { get; set; }

		/// <summary>
		/// These counters are plain ints filled by the caller; TotalCount is not computed from the
		/// others here.
		/// </summary>
		public int NewComplaintCount { get; set; }
		public int AcknowledgementCount { get; set; }
		public int PendingCount { get; set; }
		public int CompletedCount { get; set; }
		public int ClosedCount { get; set; }
		public int TotalCount { get; set; }
        /// <summary>
        /// Collection amounts are strings, so a value like "4500.00" is stored as text.
        /// </summary>
        public string Collection_Date { get; set; }
        public string Collection_Date_Dummy { get; set; }
        public string Total_Collection { get; set; }
        public string OP_IP_Collection { get; set; }
        public string TPA_Collection { get; set; }
        public int Total_ReOpen { get; set; }

		public string Location { get; set; }
		public string Branch { get; set; }


		#endregion
	}

}
