/*
 * Holds a phone-directory entry (floor, name, extension, CUG and mobile numbers, short code),
 * login and password-change fields, and doctor-availability slots, all as plain properties with no
 * logic. Times and dates stay strings, so any comparison or slot arithmetic happens in the
 * callers.
 */
namespace OnlineModel
{
    public class HelpDeskModel
    {
        public string id { get; set; }
        /// <summary>
        /// Sno and ReturnStatus are ints that read 0 until set.
        /// </summary>
        public int Sno { get; set; }
        public string Floor { get; set; }
        public string Name { get; set; }
        public string ExtnNos { get; set; }
        public string ModifiedBy { get; set; }
        public int ReturnStatus { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Function { get; set; }
        public string Department { get; set; }
        public string CUGNo { get; set; }
        public string Designation { get; set; }
        public string MobileNo { get; set; }
        public string ShortCode { get; set; }
        public string NewPassword { get; set; }
        public string ReturnMessage { get; set; }
        //doctorAvailability
        public string Area { get; set; }
        public string Doctor_Name { get; set; }
        /// <summary>
        /// Monday is the only day with its own column and slot-duration member here.
        /// </summary>
        public string Monday { get; set; }
        public string Monday_Slot_Duration { get; set; }
        public string From_Time { get; set; }
        public string To_Time { get; set; }
        public string Actual_Date { get; set; }
        public string Appointment_Date { get; set; }
        public string Selected_Date { get; set; }
        public string Selected_Day { get; set; }
        /// <summary>
        /// The break and block windows are separate string start and end pairs, and nothing checks
        /// that a start comes before its end.
        /// </summary>
        public string BreakTime { get; set; }
        public string BreakTime_Start_Time { get; set; }
        public string BreakTime_End_Time { get; set; }
        public string New_Appointment_Date { get; set; }
        public string Block_Start_Time { get; set; }
        public string Block_End_Time { get; set; }
    }
}
