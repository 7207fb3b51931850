/*
 * Gathers a licence record in one flat class: number, issuing authority, start and end dates,
 * alert settings, and paths for uploaded and renewal files. The class also holds login fields,
 * extension and phone fields, and result flags. Most values are strings that start as null. Sno,
 * DueDate, AdminPriority_QMS, ReturnStatus, Technology and Count are ints starting at 0, and
 * ResultValue is a bool starting false. No member validates or links another, so callers must keep
 * related fields consistent.
 */
using System;
using System.Web;

namespace OnlineModel
{
    public class LicenseModel
    {
        /// <summary>
        /// Sno is an int, while id and LicenceId are strings; nothing here keeps them in step.
        /// </summary>
        public int Sno { get; set; }
        public string id { get; set; }
        public string LicenceName { get; set; }
        public string Department { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// AlertDays and AlertDate are both strings, and nothing here derives one from EndDate or
        /// from the other. A caller that computes the alert date must parse them.
        /// </summary>
        public string AlertDays { get; set; }
        public string AlertDate { get; set; }
        public string LicenceNo { get; set; }
        public string LicencePath { get; set; }
        public string LicenceId { get; set; }
        public string RegisterBy { get; set; }
        public string RegisterDate { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedDate { get; set; }
        public string LastModifiedRemarks { get; set; }
        public string IssuingAuthority { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// DueDate is an int, unlike every other date field here, so it holds a number rather than
        /// date text and reads 0 when not set.
        /// </summary>
        public int DueDate { get; set; }
        public string UserName { get; set; }
        public string NewPassword { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// AdminPriority is text, while AdminPriority_QMS is an int. They are separate values, and
        /// setting one leaves the other untouched.
        /// </summary>
        public string AdminPriority { get; set; }
        public int AdminPriority_QMS { get; set; }
        /// <summary>
        /// TempPath and TempPath_FileName form a pair. The Radiology, Lab and Pharmacy pairs below
        /// repeat the pattern, and each pair is independent.
        /// </summary>
        public string TempPath { get; set; }
        public string TempPath_FileName { get; set; }
        public string EmpName { get; set; }
        public string Dept { get; set; }
        public int ReturnStatus { get; set; }
        public string ReturnMessage { get; set; }
        public string FilePath { get; set; }
        public string FileName_To_Save { get; set; }
        public string ShortFilePath { get; set; }
        public string originalFileName_Dummy { get; set; }
        /// <summary>
        /// ResultValue starts false, so a result that was never written reads the same as a false
        /// one.
        /// </summary>
        public bool ResultValue { get; set; }
        public string Extension { get; set; }

        public int Technology { get; set; }
        public string Type { get; set; }
        public string Responsible1 { get; set; }
        public string Responsible2 { get; set; }
        public string Floor { get; set; }
        public string Name { get; set; }
        public string ExtnNos { get; set; }
        public string Function { get; set; }
        public string CUGNumbers { get; set; }
        public string blocked { get; set; }
        public string Designation { get; set; }
        public string ShortCode { get; set; }
        public string MobileNo { get; set; }
        public string IsRenewalApplied { get; set; }
        public string Area { get; set; }
        public string NewFilePath { get; set; }
        public string RenewalFileName { get; set; }
        public string Remarks { get; set; }
        public string Empno { get; set; }
        public string Status { get; set; }
        public string Domain { get; set; }
        public string Date { get; set; }
        public string Registrar { get; set; }

        public string TempPath_Radiology { get; set; }
        public string TempPath_FileName_Radiology { get; set; }
        public string TempPath_FileName_Lab { get; set; }
        public string TempPath_Lab { get; set; }
        public string TempPath_FileName_Pharmacy { get; set; }
        public string TempPath_Pharmacy { get; set; }
        public string Call_No { get; set; }

        public string DID { get; set; }
        public string DoctorID { get; set; }

        public int Count { get; set; }
    }
}
