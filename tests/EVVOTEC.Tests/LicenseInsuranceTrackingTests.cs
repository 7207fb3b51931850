/*
 * Seeds T18N users, discharge summaries, payor and room lists and insurance records, then drives
 * the CRB name lookup, the three approval updates, the insurance tracking login and records, and
 * the discharge medication saves. Users resets the three accounts that the login and name tests
 * share. The medication routes read the encounter and the employee from request headers, so
 * PostFor sends them through its own HttpClient instead of Site.Post, and Meds reads the rows back
 * as strings for comparison. Every test deletes its tagged rows before seeding.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Xunit;

namespace EVVOTEC.Tests
{
    // Controllers/LicenseController.InsuranceTracking.cs: the CRB name lookup, discharge summary approvals, the insurance tracking login
    // and records, and saving discharge medications; every seeded value starts with T18N.
    public class LicenseInsuranceTrackingTests
    {
        /// <summary>
        /// Three accounts: E1 is active with CRB 3 and Insurance_Tracking 1, E2 is active with no
        /// rights in either column, and E3 is blocked while holding both rights.
        /// </summary>
        static void Users()
        {
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T18N%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,Username,Password,empname,Department,Blocked,CRB,Insurance_Tracking) values " +
                     "('T18N-E1','t18n-ins','pw1','T18N Indu','Insurance','0','3','1'),('T18N-E2','t18n-crb','pw2','T18N Cyril','Nursing','0','0','0'),('T18N-E3','t18n-gone','pw3','T18N Gone','Insurance','1','1','1')");
        }

        [Fact]
        public void CRB_app_user_name_for_an_employee_with_CRB_rights()
        {
            Users();
            Assert.Equal("T18N Indu", (string)Site.Post("api/License/Get_User_Name_CRB", new { UserName = "T18N-E1" })["EmpName"]);
            // With CRB 0 the name lookup gives a null EmpName.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_CRB", new { UserName = "T18N-E2" })["EmpName"]);
        }

        [Fact]
        public void Discharge_summary_reviewer_CP_and_final_approval()
        {
            // Two summaries at Status 0 and one at Status 1, so each of the three approvals below
            // starts from the status it moves on from.
            Site.Sql("delete from his_db.discharge_summary_details where UHID like 'T18N%';" +
                     "insert into his_db.discharge_summary_details (IP_No,UHID,Status) values ('T18N-IP1','T18N-1','0'),('T18N-IP2','T18N-2','0'),('T18N-IP3','T18N-3','1')");
            Assert.Equal("T18N-IP1", (string)Site.Post("api/License/Update_Reviewer_Approval_Status", new { IP_No = "T18N-IP1", Reviewed_By = "T18N Rev", Reviewer_Remarks = "ok" })["IP_No"]);
            Site.Post("api/License/Update_CP_Approval_Status", new { IP_No = "T18N-IP2", CP_Update_By = "T18N CP" });
            Site.Post("api/License/Update_Final_Approval_Status", new { IP_No = "T18N-IP3", Final_Updated_by = "T18N Final" });

            // The three "is not null" columns come back as 1 or 0, and joining with | turns null
            // columns into empty fields.
            var rows = Site.Query("select IP_No,Status,Reviewed_By,Reviewer_Remarks,Reviewed_Date is not null,CP_Update_By,CP_Updated_Date is not null,Final_Updated_by,Final_Updated_Date is not null from his_db.discharge_summary_details where UHID like 'T18N%' order by IP_No")
                .Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray)).ToList();
            // Reviewer and CP approvals each take Status 0 to 1 and set only their own name,
            // remarks and date columns; final approval takes 1 to 2.
            Assert.Equal(new[] { "T18N-IP1|1|T18N Rev|ok|1||0||0", "T18N-IP2|1|||0|T18N CP|1||0", "T18N-IP3|2|||0||0|T18N Final|1" }, rows);
        }

        [Fact]
        public void Insurance_tracking_login()
        {
            Users();
            var ok = Site.Post("api/License/LoginCheck_for_Insurance_Tracking", new { UserName = "t18n-ins", Password = "pw1" });
            // EmpName, Department and the Insurance_Tracking level 1 come back together with
            // ReturnStatus 1.
            Assert.Equal("1|T18N Indu|Insurance|1", ok["ReturnStatus"] + "|" + ok["EmpName"] + "|" + ok["Department"] + "|" + ok["AdminPriority"]);
            // The blocked account is refused with the right password.
            Assert.Equal("Invalid Login", (string)Site.Post("api/License/LoginCheck_for_Insurance_Tracking", new { UserName = "t18n-gone", Password = "pw3" })["ReturnMessage"]);
            // The right user name with another account's password gives ReturnStatus 0.
            Assert.Equal(0, (int)Site.Post("api/License/LoginCheck_for_Insurance_Tracking", new { UserName = "t18n-ins", Password = "pw2" })["ReturnStatus"]);
            Assert.Equal("T18N Indu", (string)Site.Post("api/License/Get_User_Name_for_Insurance_Tracking", new { UserName = "T18N-E1" })["EmpName"]);
            // Without the Insurance_Tracking right the name lookup gives null.
            Assert.Null((string)Site.Post("api/License/Get_User_Name_for_Insurance_Tracking", new { UserName = "T18N-E2" })["EmpName"]);
        }

        [Fact]
        public void Insurance_tracking_record_and_list_insurance_details()
        {
            Site.Sql("delete from his_db.payor_details where Payor_Name like 'T18N%'; delete from his_db.bed_eligible_details where Eligible_Details like 'T18N%'; delete from his_db.insurance_tracking_details where UHID like 'T18N%';" +
                     "insert into his_db.payor_details values ('T18N Star Health'),('T18N Care'); insert into his_db.bed_eligible_details values ('T18N Single Room'),('T18N Twin Sharing')");
            // The reply renames the payor column to Payor and, on the next route, the room column
            // to Room.
            Assert.Equal(new[] { "T18N Care", "T18N Star Health" }, Site.Post("api/License/Get_payor_details", new { }).Select(p => (string)p["Payor"]).Where(p => p.StartsWith("T18N")).OrderBy(p => p));
            Assert.Equal(new[] { "T18N Single Room", "T18N Twin Sharing" }, Site.Post("api/License/Get_Room_Eligible_details", new { }).Select(p => (string)p["Room"]).Where(p => p.StartsWith("T18N")).OrderBy(p => p));

            // Inserts two records; each reply echoes back the ENCOUNTERNO that was saved.
            foreach (var n in new[] { "1", "2" })
                Assert.Equal("T18N-EN" + n, (string)Site.Post("api/License/Insert_Insurance_Tracking_Data", new { UHID = "T18N-" + n, ENCOUNTERNO = "T18N-EN" + n, PATIENT_NAME = "Pat " + n, GENDER = "F", AGE = "3" + n, DOCTOR_NAME = "Dr A", SPECIALITY_DEPARTMENT = "Ortho",
                    MOBILE_NUMBER = "950" + n, ATTENDER_NUMBER = "960" + n, EMAIL_ID = "p" + n + "@mail.example", BILL_TYPE = "Insurance", INSURANCE_COMPANY_NAME = "T18N Star Health", TPA_NAME = "TPA " + n, POLICY_DETAIL = "POL" + n,
                    CORPORATE_NAME = "", TREATMENT_PLAN = "TKR", ROOM_ELIGIBILITY = "T18N Single Room", SUM_INSURED_VALUE = "500000", POLICY_INCEPTION = "2020-01-01", PACKAGE_CODE = "PK" + n, FILE_UPLOADE_NAME = "card" + n + ".pdf", ENTERED_BY = "T18N Indu" })["ENCOUNTERNO"]);

            var all = Site.Post("api/License/Get_Insurance_Tracking_Details", new { }).Where(r => ((string)r["UHID"]).StartsWith("T18N")).OrderBy(r => (string)r["UHID"]).ToList();
            // Both records are listed, and TPA_NAME tells them apart.
            Assert.Equal(new[] { "TPA 1", "TPA 2" }, all.Select(r => (string)r["TPA_NAME"]));
            // The lookup by encounter returns a list, which here holds exactly one record.
            var one = Site.Post("api/License/Get_Insurance_Tracking_Details_for_Individual", new { ENCOUNTERNO = "T18N-EN2" }).Single();
            Assert.Equal("Pat 2", (string)one["PATIENT_NAME"]);
            Assert.Equal("9502", (string)one["MOBILE_NUMBER"]);
            Assert.Equal("T18N Single Room", (string)one["ROOM_ELIGIBILITY"]);
            Assert.Equal("card2.pdf", (string)one["FILE_UPLOADE_NAME"]);
            Assert.Equal("T18N Indu", (string)one["ENTERED_BY"]);
            // An unknown encounter gives an empty list, not an error.
            Assert.Empty(Site.Post("api/License/Get_Insurance_Tracking_Details_for_Individual", new { ENCOUNTERNO = "T18N-none" }));
        }

        // POSTs with the EncounterNo and EmpName headers that the medication routes read
        static void PostFor(string encounter, string route, object body)
        {
            // A new client for each call, disposed when the call ends; it carries the same
            // AppApiKey value that Site uses.
            using (var client = new HttpClient { BaseAddress = new Uri(Site.BaseAddress) })
            {
                client.DefaultRequestHeaders.Add("AppApiKey", Site.ApiKeyHeader);
                client.DefaultRequestHeaders.Add("EncounterNo", encounter);
                client.DefaultRequestHeaders.Add("EmpName", "T18N Doc");
                // Blocks on the POST and checks only that the status code is a success; the
                // response body is ignored.
                Assert.True(client.PostAsync(route, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);
            }
        }

        /// <summary>
        /// One line per medication, in the route's display-number order, built from the display
        /// number, brand, generic name, duration and indication.
        /// </summary>
        static string[] Meds(string encounter)
        {
            return Site.Post("api/License/Get_discharge_summary_discharge_medication_details", new { IP_No = encounter })
                .Select(m => m["Order_Display_No"] + " " + m["Brand_Name"] + " " + m["GenericName"] + " " + m["Durations"] + " " + m["Indication"]).ToArray();
        }

        [Fact]
        public void Discharge_summary_save_discharge_medications()
        {
            Site.Sql("delete from his_db.discharge_summary_discharge_medication_details where EncounterNo like 'T18N%'");
            // The items have no display numbers; the route numbers them 1 and 2 in array order,
            // saves Drug as Brand_Name and Types_of_Drug as Indication, and takes the encounter
            // from the header.
            PostFor("T18N-IP7", "api/License/Insert_Discharge_summary_Discharge_Medication_Details", new[] {
                new { Drug = "Dolo", GenericName = "Paracetamol", Dose = "650mg", Frequency = "TDS", Route = "Oral", Instructions = "After food", Durations = "3d", Types_of_Drug = "Fever" },
                new { Drug = "Pan", GenericName = "Pantoprazole", Dose = "40mg", Frequency = "OD", Route = "Oral", Instructions = "Before food", Durations = "5d", Types_of_Drug = "Gastritis" } });
            Assert.Equal(new[] { "1 Dolo Paracetamol 3d Fever", "2 Pan Pantoprazole 5d Gastritis" }, Meds("T18N-IP7"));
            // Both rows carry the EmpName header as Updated_By and keep the dose and route values
            // that Meds doesn't show.
            Assert.Equal(2, Site.Query("select * from his_db.discharge_summary_discharge_medication_details where EncounterNo='T18N-IP7' and Updated_By='T18N Doc' and Dose like '%mg' and Route='Oral'").Rows.Count);

            // Each item rewrites the row whose number matches SNo, so row 1 gets new brand,
            // generic, duration and indication values and row 2 becomes the first drug with a
            // shorter duration.
            PostFor("T18N-IP7", "api/License/Update_Discharge_summary_Discharge_Medication_Details", new[] {
                new { SNo = 1, Brand_Name = "Augmentin", GenericName = "Amoxiclav", Durations = "7d", Indication = "Infection" },
                new { SNo = 2, Brand_Name = "Dolo", GenericName = "Paracetamol", Durations = "2d", Indication = "Fever" } });
            Assert.Equal(new[] { "1 Augmentin Amoxiclav 7d Infection", "2 Dolo Paracetamol 2d Fever" }, Meds("T18N-IP7"));

            // This variant matches rows by Order_Display_No, so items sent in reverse order still
            // land on their own rows.
            PostFor("T18N-IP7", "api/License/Update_Discharge_summary_Discharge_Medication_Details_New", new[] {
                new { Order_Display_No = "2", Brand_Name = "Pan", GenericName = "Pantoprazole", Durations = "5d", Indication = "Gastritis" },
                new { Order_Display_No = "1", Brand_Name = "Dolo", GenericName = "Paracetamol", Durations = "2d", Indication = "Fever" } });
            Assert.Equal(new[] { "1 Dolo Paracetamol 2d Fever", "2 Pan Pantoprazole 5d Gastritis" }, Meds("T18N-IP7"));
            // Rows are kept per encounter, so another encounter has none.
            Assert.Empty(Meds("T18N-IP8"));
        }
    }
}
