/*
 * Carries a review record keyed by UHID and EncounterNo as a flat property bag with no logic of
 * its own. Nearly all properties are strings, so every date, time, count and status is held as
 * unparsed text and starts as null. Only SNo, SNo1 and ReturnStatus are ints and start at 0. The
 * same object also holds login fields and a ReturnStatus with ReturnMessage, so one instance can
 * carry both the input values and a result.
 */
using System.Web;

namespace OnlineModel
{
    public class IPReviewModel
    {
        /// <summary>
        /// SNo and SNo1 are ints, so a row that never sets them reads 0 rather than null.
        /// </summary>
        public int SNo { get; set; }
        public int SNo1 { get; set; }
        public string UHID { get; set; }
        public string EncounterNo { get; set; }
        /// <summary>
        /// EncounterDate, EncounterDate_Dummy and the later Encounter_Date are three separate
        /// strings. Setting one leaves the others null.
        /// </summary>
        public string EncounterDate { get; set; }
        public string EncounterDate_Dummy { get; set; }
        public string Patient_Name { get; set; }
        public string Doctor { get; set; }
        public string Department { get; set; }
        public string DOD { get; set; }
        public string Age { get; set; }
        public string Sex { get; set; }
        /// <summary>
        /// Discharge_Date, Discharge_Date1 and Discharge_Date2 are independent strings with no
        /// format check. Each can hold any text or stay null.
        /// </summary>
        public string Discharge_Date { get; set; }
        public string Discharge_Date1 { get; set; }
        public string Discharge_Date2 { get; set; }
        public string Review_Date { get; set; }
        public string Review_Day { get; set; }
        public string Entered_By { get; set; }
        /// <summary>
        /// ReturnStatus starts at 0, so by value alone a caller cannot tell an unset status from a
        /// returned 0.
        /// </summary>
        public int ReturnStatus { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ReturnMessage { get; set; }
        public string EmpName { get; set; }
        public string AdminPriority { get; set; }
        public string First_Review_Remarks { get; set; }
        public string Second_Review_Remarks { get; set; }
        public string UpdatedBy { get; set; }
        public string UpdatedTime { get; set; }
        public string MobileNo { get; set; }
        public string Status { get; set; }
        public string Ward { get; set; }
        public string Final_Status { get; set; }
        public string Review_Date_Entered_By { get; set; }
        public string Review_Date_Entered_Date { get; set; }
        public string Appointment_Date { get; set; }
        public string Slot_Time { get; set; }
        public string Appointment_Consultant_Name { get; set; }
        public string Appointment_Consultant_Department { get; set; }
        public string Encounter_Date { get; set; }
        public string Second_Review_Comments { get; set; }
        public string First_Review_Comments { get; set; }
        public string State { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string Bill_Date { get; set; }
        public string Visit_Type_By_Patient { get; set; }
        public string EncounterType { get; set; }
        public string Pay_Type { get; set; }
        public string Referred_Type { get; set; }
        public string Referred_By_Name { get; set; }
        public string Country { get; set; }
        public string Outcome { get; set; }
        public string Diagnosis { get; set; }
        public string Staff_Details { get; set; }

        public string DAMA_Reasons { get; set; }
        public string Remarks { get; set; }
        public string ER_Person_name { get; set; }
        public string MLC_Status { get; set; }

        public string Calling_Date { get; set; }
        public string Called_By { get; set; }
        public string Appointment_Fixed_Status { get; set; }
        public string Called_Time_ER { get; set; }
        public string Called_Time { get; set; }
        public string Called_By_Aget { get; set; }
        public string Appointment_Time { get; set; }
        public string Doctor_Name_ER { get; set; }
        public string Followup_Remarks { get; set; }

        public string Called_Date_Agent { get; set; }
        public string Appointment_booked_Status_Agent { get; set; }
        /// <summary>
        /// The second and third appointment slots repeat date, time, doctor and department as
        /// numbered strings. Nothing ties the numbered fields together, so a slot can be partly
        /// filled.
        /// </summary>
        public string Appointment_Date2 { get; set; }
        public string Appointment_Time2 { get; set; }
        public string Doctor_Name2 { get; set; }
        public string Appointment_Date3 { get; set; }
        public string Appointment_Time3 { get; set; }
        public string Doctor_Name3 { get; set; }
        public string Department2 { get; set; }
        public string Department3 { get; set; }
        /// <summary>
        /// Although these read like totals, they are strings. Any arithmetic on them needs a parse
        /// that handles null or non-numeric text.
        /// </summary>
        public string Total_Base { get; set; }
        public string Calling_Done { get; set; }
        public string Calls_to_be_done { get; set; }
        public string Appointment { get; set; }
        public string AdmissionDate { get; set; }
        public string EmpNo { get; set; }
        public string Designation { get; set; }
        public string SMS_Sent_Time { get; set; }
        public string Location { get; set; }
        public string Modified_By { get; set; }
    }
}
