/*
 * Holds one lab sample record as six string properties, each null until set, with dates kept as
 * unparsed text.
 */
using System.Web;

namespace OnlineModel
{
    public class IBhar_Lab_Model
    {
        public string PatientUHID { get; set; }

        public string OrderDate { get; set; }

        public string SampleNo { get; set; }

        public string SampleType { get; set; }

        public string TestName { get; set; }

        public string SampleCollectionDate { get; set; }
    }
}
