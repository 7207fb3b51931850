/*
 * Holds one inpatient handover entry for a doctor: patient identifiers, bed and ward, complaints,
 * issues, the last 24 hours' update and the day's plan, who registered it and when, plus a
 * ReturnStatus for the caller.
 */
using System.Web;

namespace OnlineModel
{
    public class DoctorsHandingOverModel
    {
        public string id { get; set; }
        /// <summary>
        /// Sno and SNo are separate properties that differ only by letter case, and dates such as
        /// DOA and DATE are plain strings.
        /// </summary>
        public int Sno { get; set; }
        public int SNo { get; set; }
        public string UHID { get; set; }
        public string EncounterNo { get; set; }
        public string Patient_Name { get; set; }
        public string Age { get; set; }
        public string Sex { get; set; }
        public string Room { get; set; }
        public string Ward { get; set; }
        public string DOA { get; set; }
        public string DoctorName { get; set; }
        public string Department { get; set; }
        public string DATE { get; set; }
        public string Presenting_Complaints { get; set; }
        public string Issue { get; set; }
        public string Update_24_Hrs { get; set; }
        public string Plan_for_the_Day { get; set; }
        public string Registered_By { get; set; }
        public string Registered_Date { get; set; }
        public string Background_Details { get; set; }
        public string Bed { get; set; }
        public string Status { get; set; }
        public int ReturnStatus { get; set; }
    }
}
