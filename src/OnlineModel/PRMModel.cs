/*
 * Holds one patient record with sixteen numbered question answers, form details and result fields.
 * Everything is a string except SNo, Sno and ReturnStatus, which are ints starting at 0. Dates
 * such as DOA, DOD and PLANNED_DISCHARGE_DATE stay unparsed text.
 */
using System.Web;

namespace OnlineModel
{
    public class PRMModel
    {
        /// <summary>
        /// SNo and Sno are two distinct ints because C# names are case-sensitive, so each must be
        /// set separately.
        /// </summary>
        public int SNo { get; set; }

        public int Sno { get; set; }

        public string UHID { get; set; }

        public string EncounterNo { get; set; }

        public string Patient_Name { get; set; }

        public string Age { get; set; }

        public string DOA { get; set; }

        public string DOD { get; set; }

        public string Diagnosis { get; set; }

        public string POD { get; set; }

        /// <summary>
        /// Answers are kept by position in Question1 through Question16. Which form they belong to
        /// is given only by Form_Type and Form_Name. Adding a question means adding another
        /// numbered property.
        /// </summary>
        public string Question1 { get; set; }

        public string Question2 { get; set; }

        public string Question3 { get; set; }

        public string Question4 { get; set; }

        public string Question5 { get; set; }

        public string Question6 { get; set; }

        public string Question7 { get; set; }

        public string Question8 { get; set; }

        public string Question9 { get; set; }
        public string Question10 { get; set; }

        public string Question11 { get; set; }

        public string Question12 { get; set; }

        public string Question13 { get; set; }

        public string Question14 { get; set; }

        public string Question15 { get; set; }

        public string Question16 { get; set; }

        public string Form_Type { get; set; }

        public string DATE { get; set; }

        public string STATUS { get; set; }

        public string PLANNED_DISCHARGE_DATE { get; set; }

        public string MOBILE_NO { get; set; }

        public int ReturnStatus { get; set; }
        public string ContractStartDate { get; set; }

        public string Department { get; set; }

        public string Form_Name { get; set; }
        public string Medicine_Order { get; set; }
        public string Medicine_Order_Status { get; set; }
        public string Form_Details { get; set; }
        public string Reviewer_Remarks { get; set; }

        public string Payor { get; set; }

        public string Registered_Time { get; set; }


    }
}
