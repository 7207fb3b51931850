/*
 * Carries dashboard figures: registrations, admissions, discharges, visits, bed occupancy,
 * procedures, service counts and revenue, plus the FromDate and ToDate bounds of a reporting
 * range. Only auto-properties are declared. Every string therefore starts as null and every number
 * as 0 until a caller sets it.
 */
using System.Web;

namespace OnlineModel
{
    public class DashboardModel
    {

        /// <summary>
        /// id and ID are separate properties that differ only by letter case.
        /// </summary>
        public string id { get; set; }
        public string ID { get; set; }
        public int SNo { get; set; }
        public int Total_New_Registrations { get; set; }
        public int Total_IPS_Registrations { get; set; }
        public int Total_Domestic_Registrations { get; set; }
        /// <summary>
        /// Total_Admissions is a string whereas the admission breakdown that follows is int, so
        /// comparing or adding them needs a parse first.
        /// </summary>
        public string Total_Admissions { get; set; }
        public int ERIP_Admission { get; set; }
        public int Emergency_Admission { get; set; }
        public int Daycare_Admission { get; set; }
        public int Discharge_Count { get; set; }
        public int Normal_Discharge_Count { get; set; }
        public int IPD_Death { get; set; }
        public int Daycare_Discharge { get; set; }
        public int Total_Visits { get; set; }
        public int Outpatient_Visits { get; set; }
        public int Service_Visits { get; set; }
        public int Emergency_Visits { get; set; }
        public int PHC_Visits { get; set; }
        
        public string Location { get; set; }

        /// <summary>
        /// From here most figures, including visit, admission and discharge counts, are held as
        /// strings rather than numbers.
        /// </summary>
        public string Total_OP_Visits { get; set; }
        public string New_Patient_Visits { get; set; }
        public string Review_Patient_Visits { get; set; }
        public string New_Registration_Count { get; set; }
        public string Video_Consultation { get; set; }
        public string Master_Health_Checkups { get; set; }
        public string Date_of_Visit { get; set; }
        public string Regular_Admissions { get; set; }
        public string ER_to_IP_Conversion { get; set; }
        public string Others_Admission { get; set; }
        public string Total_Discharge { get; set; }
        public string Regular_Discharge { get; set; }
        public string DAMA { get; set; }
        public string Death { get; set; }




        /// <summary>
        /// Occupancy values are strings, so any percentage or number format is whatever the
        /// producer wrote.
        /// </summary>
        public string Day_Name { get; set; }
        public string Total_Occupancy { get; set; }
        public string ICU_Occupancy { get; set; }
        public string Cradle_Occupancy { get; set; }
        public string Corporate_Occupancy { get; set; }
        public string Insurance_Occupancy { get; set; }
        public string SelfPay_Occupancy { get; set; }

        public string Cath_Procedures { get; set; }
        public string Total_Surgeries { get; set; }
        public string Total_Services_Count { get; set; }
        public string Laboratory_Count { get; set; }
        public string Radiology_Count { get; set; }
        public string Cardiology_Count { get; set; }

        public string Revenue_Reffered_Type { get; set; }
        /// <summary>
        /// Count is a string and Count1 an int, and they are independent properties.
        /// </summary>
        public string Count { get; set; }
        public int Count1 { get; set; }
        /// <summary>
        /// The date range is kept as text; no format, and no order between FromDate and ToDate, is
        /// enforced here.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string Visit_Month { get; set; }

        /// <summary>
        /// Revenue fields in this group are strings, unlike OP_Revenue, IP_Revenue, ER_Revenue and
        /// Total_Revenue below, which are double.
        /// </summary>
        public string Net_Revenue { get; set; }

        public string OP_Net_Revenue_Total { get; set; }
        public string OP_SelfPay { get; set; }
        public string OP_Credit { get; set; }

        public string IP_Net_Revenue_Total { get; set; }
        public string IP_SelfPay { get; set; }
        public string IPCredit { get; set; }
        public string International_Net_Revenue { get; set; }

        public string IPS_OP_International { get; set; }
        public string IPS_IP_International { get; set; }
        public string OP_Pharmacy { get; set; }
        public string IP_Pharmacy { get; set; }

        public string Time { get; set; }
        /// <summary>
        /// Nothing here makes Total_Count or Total_Revenue equal the sum of the OP, IP and ER
        /// values, so whoever fills the model must keep them consistent.
        /// </summary>
        public int OP_Count { get; set; }
        public int OP_Count1 { get; set; }
        public int OP_Count2 { get; set; }
        public double OP_Revenue { get; set; }
        public int IP_Count { get; set; }
        public double IP_Revenue { get; set; }
        public int ER_Count { get; set; }
        public double ER_Revenue { get; set; }
        public int Total_Count { get; set; }
        public double Total_Revenue { get; set; }



    }
}
