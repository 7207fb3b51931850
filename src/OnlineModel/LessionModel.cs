/*
 * Holds one reported mistake and its follow-up: the reporter, the assignment to a department,
 * paired answers for each factor group, and login and result fields. Text values start as null,
 * while the int counters and AdminPriority start at 0. SubjectItemList is a public field rather
 * than a property and is not initialised here, so it stays null until a caller assigns a list.
 */
using System.Collections.Generic;
using System.Web;

namespace OnlineModel
{
    public class LessionModel
    {
        /// <summary>
        /// id is a string and ID is an int. C# treats them as two members, so each must be set on
        /// its own.
        /// </summary>
        public string id { get; set; }
        public int ID { get; set; }
        public int SNo { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int ReturnStatus { get; set; }
        public string ReturnMessage { get; set; }
        public string EmpName { get; set; }
        public string mistake_happen { get; set; }
        public string Time { get; set; }
        public string Location { get; set; }
        public string Story_behind_the_mistake { get; set; }
        public string immediate_action { get; set; }
        public string mistake_affect { get; set; }
        public string Status { get; set; }
        public string User1_Submitted_By { get; set; }
        public string User1_Submitted_Time { get; set; }
        public string User1_Department { get; set; }
        public string Assigned_To_Department { get; set; }
        public string Assigned_By { get; set; }
        public string Department { get; set; }
        public string Assigned_To_Department_Status { get; set; }
        /// <summary>
        /// Each of the eleven factor groups has exactly two answer strings, Answer1 and Answer2, so
        /// adding a group means adding both.
        /// </summary>
        public string Patient_factors_Answer1 { get; set; }
        public string Patient_factors_Answer2 { get; set; }
        public string Process_factors_Answer1 { get; set; }
        public string Process_factors_Answer2 { get; set; }
        public string Staff_factors_Answer1 { get; set; }
        public string Staff_factors_Answer2 { get; set; }
        public string Team_factors_Answer1 { get; set; }
        public string Team_factors_Answer2 { get; set; }
        public string Environment_factors_Answer1 { get; set; }
        public string Environment_factors_Answer2 { get; set; }
        public string Management_factors_Answer1 { get; set; }
        public string Management_factors_Answer2 { get; set; }
        public string Context_factors_Answer1 { get; set; }
        public string Context_factors_Answer2 { get; set; }
        public string Communication_factors_Answer1 { get; set; }
        public string Communication_factors_Answer2 { get; set; }
        public string IT_factors_Answer1 { get; set; }
        public string IT_factors_Answer2 { get; set; }
        public string Performance_factors_Answer1 { get; set; }
        public string Performance_factors_Answer2 { get; set; }
        public string Workforce_factors_Answer1 { get; set; }
        public string Workforce_factors_Answer2 { get; set; }
        public string Updated_By { get; set; }
        /// <summary>
        /// These counters and AdminPriority are ints that read 0 when unset. This differs from the
        /// string AdminPriority in IPReviewModel and NPSModel.
        /// </summary>
        public int Assinged_Department_Total_Count { get; set; }
        public int AdminPriority { get; set; }
        public int Pending_Department_Count { get; set; }

        /// <summary>
        /// Because it is a field, code that enumerates properties through reflection does not see
        /// it.
        /// </summary>
        public List<SubjectModel> SubjectItemList;
    }
}
