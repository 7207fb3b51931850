/*
 * Holds twelve string properties with no logic or identifier: a department, two status strings and
 * two parallel groups of action, responsibility, target date and completion date.
 */
namespace OnlineModel
{
	public class SubjectModel
	{
		#region Member Variables

		public string Department { get; set; }
		public string Incident_Assinged_Department_Filled__Status { get; set; }
		public string Assinged_Department_Filled__Status { get; set; }
		/// <summary>
		/// The Corrective and Preventive groups mirror each other field for field.
		/// </summary>
		public string Action_Taken_Corrective_Action { get; set; }
		public string Responsibility_Corrective_Action { get; set; }
		public string Target_Date_Corrective_Action { get; set; }
		public string Completion_Date_Corrective_Action { get; set; }
		public string Action_Taken_Preventive_Action { get; set; }
		public string Responsibility_Preventive_Action { get; set; }
		public string Target_Date_Preventive_Action { get; set; }
		public string Completion_Date_Preventive_Action { get; set; }
		public string Form2_Submitted_By { get; set; }

		#endregion
	}
}
