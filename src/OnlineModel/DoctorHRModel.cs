/*
 * Holds one doctor's HR record: employment documents, contract and registration dates,
 * qualifications, indemnity details and paths to uploaded files. It also carries ReturnStatus and
 * ReturnMessage for reporting an operation's outcome, and the UserName, NewPassword and
 * AdminPriority account fields.
 */
using System.Web;

namespace OnlineModel
{
    public class DoctorHRModel
    {
        /// <summary>
        /// SNo and Sno are separate properties that differ only by letter case.
        /// </summary>
        public int SNo { get; set; }
        public int Sno { get; set; }
        public string DoctorName { get; set; }
        public string Department { get; set; }
        public string DESIGNATION { get; set; }
        public string EmployeeID { get; set; }
        public string OfferLetter { get; set; }
        /// <summary>
        /// Every date here is a string, so nothing checks its format or that an expiry follows its
        /// start.
        /// </summary>
        public string ContractStartDate { get; set; }
        public string Expiry_date { get; set; }
        public string Renewed_Contract_Letter { get; set; }
        public string Confidentiality_Agreement { get; set; }
        public string Job_Description { get; set; }
        public string Under_Graduation { get; set; }
        public string Degree_Diploma_Post_Graduation { get; set; }
        public string Degree_Diploma { get; set; }
        public string Additional_Qualification { get; set; }
        public string TNMC_number { get; set; }
        public string TNMC_expiry_date { get; set; }
        public string Credentialing_Privileging { get; set; }
        public string Indeminity_Start_Date { get; set; }
        public string Indeminity_Amount { get; set; }
        public string Indeminity_Expiry_date { get; set; }
        public string Annual_Performance_Appraisal { get; set; }
        public int ReturnStatus { get; set; }
        public string ReturnMessage { get; set; }
        public string NewPassword { get; set; }
        public string UserName { get; set; }
        public string AdminPriority { get; set; }
        
        /// <summary>
        /// The FilePath properties hold paths as text, and this class neither checks nor opens
        /// them.
        /// </summary>
        public string Qualification_FilePath { get; set; }
        public string OfferLetter_FilePath { get; set; }
        public string ContractLetter_FilePath { get; set; }
        public string Indeminity_FilePath { get; set; }
        public string Others_FilePath { get; set; }
    }
}
