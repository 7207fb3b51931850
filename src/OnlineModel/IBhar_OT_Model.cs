/*
 * Holds one surgery record as five string properties, each null until set, including an unparsed
 * SurgeryDate.
 */
using System.Web;

namespace OnlineModel
{
    public class IBhar_OT_Model
    {
        public string PatientUHID { get; set; }

        public string SurgeryType { get; set; }

        public string SurgeryDate { get; set; }

        public string Surgery { get; set; }

        public string OT_Name { get; set; }
    }
}
