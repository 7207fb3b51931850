/*
 * Seeds rows into three tables directly and checks that the License routes read them back. Rows
 * not starting with T17H are filtered out of the replies, and each test deletes its own T17H rows
 * first, so reruns start from the same data.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License read-only lists: CRB competency checklist (crb_checklist), Vizag patients and the drug formulary's
    // brand names (his_db); every seeded value starts with T17H.
    public class HospitalListTests
    {
        [Fact]
        public void CRB_competency_checklist_per_employee()
        {
            Site.Sql("delete from crb_checklist.employee_details_for_crb where Employee_No like 'T17H%';" +
                     "insert into crb_checklist.employee_details_for_crb (Applicant_Name,Employee_No,Designation,Contact_No,Department,Vitals,BLS,Patient_with_breathing_difficulty,CVC_Care,Communication_Attitude,Part2_Status,Part3_Status,Part4_Status,Part5_Status) values " +
                     "('Anu','T17H-1','Staff Nurse','900','ICU','Done','Done','Pending','Done','Good',3,2,1,0),('Babu','T17H-2','Staff Nurse','901','Ward','Pending','Done','Done','Pending','Fair',1,0,0,0)");
            // The route lists every employee, so the result is narrowed to T17H and sorted by
            // Employee_No before comparing.
            var all = Site.Post("api/License/Get_Patient_Details_for_CRB", new { }).Where(e => ((string)e["Employee_No"]).StartsWith("T17H")).OrderBy(e => (string)e["Employee_No"]).ToList();
            Assert.Equal(new[] { "Anu ICU Done Done Pending", "Babu Ward Pending Done Done" },
                         all.Select(e => e["Applicant_Name"] + " " + e["Department"] + " " + e["Vitals"] + " " + e["BLS"] + " " + e["Patient_with_breathing_difficulty"]));

            var one = Site.Post("api/License/Get_Patient_Details_for_CRB_for_Particular", new { Employee_No = "T17H-1" }).Single();
            Assert.Equal(new[] { "Anu", "Staff Nurse", "900", "Done", "Good" }, new[] { "Applicant_Name", "Designation", "Contact_No", "CVC_Care", "Communication_Attitude" }.Select(f => (string)one[f]));
            // The PartN_Status columns come back as numbers under PartN_Status_Count names.
            Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { "Part2_Status_Count", "Part3_Status_Count", "Part4_Status_Count", "Part5_Status_Count" }.Select(f => (int)one[f]));
            // An unknown employee number gives an empty list.
            Assert.Empty(Site.Post("api/License/Get_Patient_Details_for_CRB_for_Particular", new { Employee_No = "T17H-none" }));
        }

        [Fact]
        public void Vizag_patient_list()
        {
            Site.Sql("delete from his_db.vizag_patient_details where EMR_CODE like 'T17H%';" +
                     "insert into his_db.vizag_patient_details (EMR_CODE,`Kranium UHID`,FIRST_NAME,MID_NAME,LAST_NAME,GENDER) values ('T17H-E1','K1','Anu','R','Rao','F'),('T17H-E2','K2','Babu',null,'Naidu','M')");
            var list = Site.Post("api/License/Get_Vizag_Patient_Details", new { }).Where(p => ((string)p["EMR_CODE"]).StartsWith("T17H")).OrderBy(p => (string)p["EMR_CODE"]);
            // The `Kranium UHID` column comes back as Kranium_UHID. A null MID_NAME yields nothing
            // between its spaces, hence the double space in the second entry.
            Assert.Equal(new[] { "K1 Anu R Rao F", "K2 Babu  Naidu M" },
                         list.Select(p => p["Kranium_UHID"] + " " + p["FIRST_NAME"] + " " + p["MID_NAME"] + " " + p["LAST_NAME"] + " " + p["GENDER"]));
        }

        [Fact]
        public void Drug_formulary_brand_names()
        {
            Site.Sql("delete from his_db.drug_fomulary where `Brand Name` like 'T17H%';" +
                     "insert into his_db.drug_fomulary (`Brand Name`) values ('T17H Zincovit'),('T17H Augmentin'),('T17H Dolo')");
            // Names come back under Brand_Name, and sorted alphabetically rather than in the order
            // inserted.
            var names = Site.Post("api/License/Get_Brand_Name_from_Drug_Formulary", new { }).Select(d => (string)d["Brand_Name"]).Where(n => n.StartsWith("T17H"));
            Assert.Equal(new[] { "T17H Augmentin", "T17H Dolo", "T17H Zincovit" }, names);
        }
    }
}
