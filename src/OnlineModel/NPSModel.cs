/*
 * Combines three record shapes in one class. The first is a staff check with one field per item
 * from Uniform through IDCard plus a Total. The second is a patient feedback form with ratings and
 * identifying fields. The third is the login and result fields. Data values are strings that start
 * as null, so scores and ratings are unparsed text. Only Sno, SNo and ReturnStatus are ints, and
 * they start at 0.
 */
using System.Web;

namespace OnlineModel
{
    public class NPSModel
    {
        public string id { get; set; }
        /// <summary>
        /// Sno and SNo differ only in case. C# keeps them as two ints, so setting one leaves the
        /// other at 0.
        /// </summary>
        public int Sno { get; set; }
        public int SNo { get; set; }

        public string EmployeeID { get; set; }

        public string Name { get; set; }

        public string Department { get; set; }

        public string Uniform { get; set; }

        public string Shave { get; set; }

        public string Hair { get; set; }

        public string Face { get; set; }

        public string Accessories { get; set; }

        public string Shoes { get; set; }

        public string Nails { get; set; }

        public string IDCard { get; set; }

        public string Remarks { get; set; }
        /// <summary>
        /// Total is a string, and nothing here sums the item fields above. It can disagree with
        /// them unless the caller computes it.
        /// </summary>
        public string Total { get; set; }
        public string Entered_By { get; set; }
        public string Entered_Time { get; set; }
        /// <summary>
        /// FromDate and ToDate are plain strings, and no check here ensures FromDate is not after
        /// ToDate.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }

        public int ReturnStatus { get; set; }


        /// <summary>
        /// Each feedback answer from here through fb_created_date is a separate string with no
        /// fixed set of values. An unanswered question reads null rather than a default rating.
        /// </summary>
        public string refer_valralin { get; set; }
        public string reason { get; set; }
        public string recognize_staff { get; set; }
        public string regular_source { get; set; }
        public string book_appointment { get; set; }
        public string ease_of_appointment { get; set; }
        public string know_about_VALRALIN { get; set; }
        public string cleanliness { get; set; }
        public string resolving_queries { get; set; }
        public string swiftness_in_processing { get; set; }
        public string security_staff { get; set; }
        public string exp_with_doc { get; set; }
        public string response_time { get; set; }
        public string treatment_involvement { get; set; }
        public string getting_appointment { get; set; }
        public string waiting_time { get; set; }
        public string reports_ready { get; set; }
        public string rate_nurse { get; set; }
        public string rate_blood_collection { get; set; }
        public string rate_radiology { get; set; }
        public string rate_clean_rooms { get; set; }
        public string rate_quality_food { get; set; }
        public string rate_comfort { get; set; }
        public string reception_exp { get; set; }
        public string waitingtime_exp { get; set; }
        public string consultation_exp { get; set; }
        public string billing_exp { get; set; }
        public string future_medical_needs { get; set; }
        public string recommendVALRALIN { get; set; }
        public string home_care_clinical_exp { get; set; }
        public string other_opinion { get; set; }
        public string value_for_money { get; set; }
        public string patient_name { get; set; }
        public string mrn_no { get; set; }
        public string patient_type { get; set; }
        public string room { get; set; }
        public string doctor { get; set; }
        public string control_number { get; set; }
        public string mobile_number { get; set; }
        public string fb_created_date { get; set; }




        public string UserName { get; set; }
        public string Password { get; set; }
        public string ReturnMessage { get; set; }
        public string EmpName { get; set; }
        public string AdminPriority { get; set; }
    }
}
