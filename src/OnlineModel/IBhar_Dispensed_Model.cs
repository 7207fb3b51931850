/*
 * Carries one dispensed-drug row, keyed by UHID and EncounterNo, as plain text. Every property is
 * a string that starts as null, so quantities and dates stay unparsed.
 */
using System.Web;

namespace OnlineModel
{
    public class IBhar_Dispensed_Model
    {
        public string UHID { get; set; }

        public string Drug { get; set; }

        public string Drug_Generic_Name { get; set; }

        public string Qty { get; set; }

        public string Dose { get; set; }

        public string DispensedDate { get; set; }

        public string ReturnDate { get; set; }

        public string Clinician { get; set; }

        public string UOM { get; set; }

        public string Bill_Date { get; set; }

        public string EncounterNo { get; set; }
    }
}
