/*
 * Carries one record's fields as mutable auto-properties with no behaviour; every property is a
 * string except Sno, which defaults to 0. Dates, times, durations and Chargable_Amount are all
 * stored as text, so formatting and arithmetic belong to the caller.
 */
namespace OnlineModel
{
    public class VehicleModel
    {
		#region Member Variables

		public string id { get; set; }
		public int Sno { get; set; }
		public string Type_of_Travel { get; set; }
		public string Date_of_Journey { get; set; }
		public string From { get; set; }
		public string To { get; set; }
		public string Mode_of_Transportation { get; set; }
		public string Purpose { get; set; }
		public string Time_of_Dept { get; set; }
		public string Time_of_Arrival { get; set; }
		public string TravellerName { get; set; }
		public string TravellerContactNo { get; set; }
		public string ApprovedStatus { get; set; }
		public string Employee_Name { get; set; }
		public string Usage_Type { get; set; }
		public string Employee_ID { get; set; }
		public string Department { get; set; }
		/// <summary>
		/// Vehicle_Type and Given_Vehicle_Type are independent strings; setting one leaves the
		/// other unchanged.
		/// </summary>
		public string Vehicle_Type { get; set; }
		public string Place_to_Visit { get; set; }
		public string Duration { get; set; }
		public string Time_of_Requirement { get; set; }
		public string If_Guest_Usage { get; set; }
		public string Complimentary_Reason { get; set; }
		public string Purpose_of_Visit { get; set; }
		public string Requested_By { get; set; }
		public string Requested_Date { get; set; }
		public string Contact_Number { get; set; }
		public string MailID { get; set; }
		public string Given_Vehicle_Type { get; set; }
		/// <summary>
		/// Vehicle_Number and Vehicle_No are two distinct properties; neither mirrors the other, so
		/// readers must use whichever one the caller filled.
		/// </summary>
		public string Vehicle_Number { get; set; }
		public string Driver_Name { get; set; }
		public string Driver_Number { get; set; }
		public string Details_Sent_By { get; set; }
		public string Details_Sent_Time { get; set; }
		public string AdminPriority { get; set; }
		public string Requested_Name { get; set; }
		public string Requested_for { get; set; }
		public string Passengers_details { get; set; }
		public string Pickup_Point { get; set; }
		public string Drop_Point { get; set; }
		public string Category { get; set; }
		/// <summary>
		/// Duration and Total_Duration are separate strings; nothing here computes one from the
		/// other or from the departure and arrival times.
		/// </summary>
		public string Total_Duration { get; set; }
		public string Chargable_Amount { get; set; }
		public string Requested_Time { get; set; }
		public string Call_Closed_By { get; set; }
		public string Vehicle_No { get; set; }


		#endregion
	}


}
