/*
 * Holds one patient encounter row as twelve string properties: identity, bed and ward, consultant,
 * specialty, admission and bill dates, and encounter type and number. Age and the dates stay as
 * text, so callers must parse them.
 */
namespace OnlineModel
{
    public class IBharModel
    {
        public string PatientUHID { get; set; }
        public string PatientName { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }
        public string Bed { get; set; }
        public string WardCode { get; set; }
        public string Consultant { get; set; }
        public string Specialty { get; set; }
        public string AdmissionDate { get; set; }
        public string BillDate { get; set; }
        public string EncounterType { get; set; }
        public string EncounterNo { get; set; }

    }
}
