/*
 * Holds one record's values in public settable properties, with no validation or behaviour of its
 * own.
 */
namespace OnlineModel
{
    public class QMSOncoModel
    {
        public string AppointmentTime { get; set; }
        public string Department { get; set; }
        public string DoctorName { get; set; }
        public string Qualification { get; set; }
        public string RoomNo { get; set; }
        /// <summary>
        /// The only property that is not a string, so an unset instance reads 0 here but null
        /// everywhere else.
        /// </summary>
        public int SNo { get; set; }
        public string Status { get; set; }
        public string TV { get; set; }
        public string TokenNo { get; set; }
        public string UHID { get; set; }
    }
}
