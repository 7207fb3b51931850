/*
 * Checks the api/License Quametro directory and PHC follow-up routes by seeding helpdesk and
 * his/his_db tables with T19Q rows, calling the routes through the Site helper and comparing field
 * strings. The follow-up test goes from last year's visits through a first and a second call,
 * feeding values the month list returns back into the insert. The summary test counts calls per
 * agent over a month range.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of Controllers/LicenseController.PhcFollowupCallBack.cs: the Quametro phone directory and the
    // preventive health check (PHC) follow-up calls and their summary. Seeded values start with T19Q.
    public class QuametroPhcTests
    {
        [Fact]
        public void Quametro_phone_directory()
        {
            // Seeds two rows in each of the four directory tables; Dr A appears both in the short
            // code table and in the doctor list.
            Site.Sql("delete from helpdesk.quametro_doctor_short_code where Doctor_Name like 'T19Q%'; delete from helpdesk.quametro_staff_short_code where Name like 'T19Q%';" +
                     "delete from helpdesk.quametro_doctor_list where Name like 'T19Q%'; delete from helpdesk.quametro_extension_list where Name like 'T19Q%';" +
                     "insert into helpdesk.quametro_doctor_short_code (Doctor_Name,Speciality,Short_Code,Mobile_No) values ('T19Q Dr A','Cardiology','501','9190000111'),('T19Q Dr B','Neurology','502','9190000112');" +
                     "insert into helpdesk.quametro_staff_short_code (Name,Department,Short_Code,Mobile_No) values ('T19Q Sister C','Nursing','601','9190000113'),('T19Q Mr D','Security','602','9190000114');" +
                     "insert into helpdesk.quametro_doctor_list (Name,Department,Mobile_No) values ('T19Q Dr A','Cardiology','9190000111'),('T19Q Dr E','Urology','9190000115');" +
                     "insert into helpdesk.Quametro_Extension_List (Name,Call_No,DID) values ('T19Q Pharmacy','2001','04430002001'),('T19Q Lab','2002','04430002002')");
            // Keeps the T19Q rows from a GET route, joins the named fields with spaces, sorts
            // those strings and joins them with "|", so the route's row order does not matter.
            string Mine(string route, params string[] fields) => string.Join("|", Site.Get("api/License/" + route).Where(r => ((string)r["Name"]).StartsWith("T19Q"))
                .Select(r => string.Join(" ", fields.Select(f => (string)r[f]))).OrderBy(s => s));
            // The route renames Doctor_Name, Speciality and Short_Code to Name, Department and
            // ShortCode.
            Assert.Equal("T19Q Dr A Cardiology 501 9190000111|T19Q Dr B Neurology 502 9190000112", Mine("Get_Doctor_Short_Code_Quametro", "Name", "Department", "ShortCode", "MobileNo"));
            Assert.Equal("T19Q Mr D Security 602 9190000114|T19Q Sister C Nursing 601 9190000113", Mine("Get_Staff_Short_Code_Quametro", "Name", "Department", "ShortCode", "MobileNo"));
            Assert.Equal("T19Q Dr A Cardiology 9190000111|T19Q Dr E Urology 9190000115", Mine("Get_Doctor_List_Quametro", "Name", "Department", "MobileNo"));
            Assert.Equal("T19Q Lab 2002 04430002002|T19Q Pharmacy 2001 04430002001", Mine("Get_Extension_List_Quametro", "Name", "Call_No", "DID"));
        }

        [Fact]
        public void PHC_annual_follow_up_calls()
        {
            // the call-back lists show last year's visits of this month
            var visit = DateTime.Today.AddYears(-1);
            // Seeds five Preventive Health Care visits a year ago: P3 pays by insurance, P4 is in
            // Kerala, P9 has an empty Age, and only P1 already has a follow-up row (booked, Status
            // 1).
            Site.Sql("delete from his.`patient visit` where UHID like 'T19Q%'; delete from his_db.phc_followup_details where UHID like 'T19Q%';" +
                     "insert into his.`patient visit` (UHID,`Visit ID`,`Visit Date`,PatientName,Age,Gender,Careprovider,Department,Payor,State,`Mobile number`,Locationame) values " +
                     "('T19Q-P1','T19Q-V1',@p0,'Anu','045Y 03M 02D','F','Dr K','Preventive Health Care','Selfpay','Tamil Nadu','9190000101','VALRALIN')," +
                     "('T19Q-P2','T19Q-V2',@p0,'Bala','061Y 01M 10D','M','Dr K','Preventive Health Care','Selfpay','Tamil Nadu','9190000102','VALRALIN')," +
                     "('T19Q-P3','T19Q-V3',@p0,'Chitra','050Y 00M 01D','F','Dr K','Preventive Health Care','Insurance','Tamil Nadu','9190000103','VALRALIN')," +
                     "('T19Q-P4','T19Q-V4',@p0,'Dev','033Y 00M 01D','M','Dr K','Preventive Health Care','Selfpay','Kerala','9190000104','VALRALIN')," +
                     "('T19Q-P9','T19Q-V9',@p0,'Isai','','F','Dr K','Preventive Health Care','Selfpay','Tamil Nadu','9190000109','VALRALIN');" +
                     "insert into his_db.phc_followup_details (`Encounter No`,UHID,PatientName,`Visit Date`,Disposition,Called_By,Called_Date,Call_Back_Date,Appointment_Date,Status) values " +
                     "('T19Q-V1','T19Q-P1','Anu',@p0,'Appointment booked','T19Q agent','2031-01-02','','2031-01-05','1')", visit.ToString("yyyy-MM-dd 10:00"));

            var month = Site.Post("api/License/Get_PHC_Details_for_PHC_Followup", new { Month = visit.Month.ToString(), Year = visit.Year.ToString() })
                .Where(r => ((string)r["UHID"]).StartsWith("T19Q")).OrderBy(r => (string)r["UHID"]).ToList();
            // V3 and V4 are missing, so only self-pay Tamil Nadu visits are expected. DOB is the
            // first eight characters of Age, and visits without a follow-up show Status 0 and an
            // empty Disposition.
            Assert.Equal(new[] { "T19Q-V1 045Y 03M 1 Appointment booked", "T19Q-V2 061Y 01M 0 ", "T19Q-V9  0 " }, month.Select(r => r["EncounterNo"] + " " + r["DOB"] + " " + r["Status"] + " " + r["Disposition"]));
            var v2 = month[1];
            // Visit_Date is MM-dd-yyyy and Visit_Date_Dummy is dd-MM-yyyy.
            Assert.Equal((visit.ToString("MM-dd-yyyy"), visit.ToString("dd-MM-yyyy"), "9190000102"), ((string)v2["Visit_Date"], (string)v2["Visit_Date_Dummy"], (string)v2["MobileNo"]));
            var one = Site.Post("api/License/Get_PHC_Details_for_PHC_Followup_for_Individual", new { EncounterNo = "T19Q-V2" }).Single();
            // The single-visit route gives Visit_Date as dd/MM/yyyy and takes DoctorName from
            // Careprovider.
            Assert.Equal(("Bala", "M", "Dr K", visit.ToString("dd/MM/yyyy")), ((string)one["PatientName"], (string)one["Gender"], (string)one["DoctorName"], (string)one["Visit_Date"]));

            // the agent's first call, with the visit date as the month list gives it
            Site.Post("api/License/Insert_PHC_Followup_Details", new { EncounterNo = "T19Q-V2", UHID = "T19Q-P2", PatientName = "Bala", DOB = (string)v2["DOB"], Gender = "M", Visit_Date = (string)v2["Visit_Date"],
                Department = "Preventive Health Care", Payor = "Selfpay", State = "Tamil Nadu", MobileNo = "9190000102", Location = "VALRALIN", Called_Date = "2031-01-03", Called_By = "T19Q agent",
                Disposition = "Call back", Call_Back_Date = "2031-01-10", Appointment_Date = "", Comments = "busy" });
            // The MM-dd-yyyy Visit_Date posted above is stored as the original visit day, and the
            // new follow-up gets Status "1".
            Assert.Equal(new object[] { visit.Date, "Call back", "1" }, Site.Query("select `Visit Date`,Disposition,Status from his_db.phc_followup_details where `Encounter No`='T19Q-V2'").Rows[0].ItemArray);

            // Posts an empty body, keeps the T19Q rows ordered by UHID, and joins seven fields, so
            // empty fields leave runs of spaces.
            string CallBacks(string route) => string.Join("|", Site.Post("api/License/" + route, new { }).Where(r => ((string)r["UHID"]).StartsWith("T19Q")).OrderBy(r => (string)r["UHID"])
                .Select(r => r["EncounterNo"] + " " + r["Disposition"] + " " + r["Called_Date"] + " " + r["Call_Back_Date"] + " " + r["Appointment_Date"] + " " + r["Disposition_2nd_Time_Chance"] + " " + r["Call_Back_Date_2nd_Chance"]));
            // The full list holds V1 and V2 with dates as dd-MM-yyyy. V1 has no call-back date,
            // which is why two spaces sit between its dates.
            Assert.Equal("T19Q-V1 Appointment booked 02-01-2031  05-01-2031  |T19Q-V2 Call back 03-01-2031 10-01-2031   ", CallBacks("Get_PHC_Details_for_Call_Back_Patient_List"));
            // The updated list leaves out V1, whose appointment is booked.
            Assert.Equal("T19Q-V2 Call back 03-01-2031 10-01-2031   ", CallBacks("Get_PHC_Details_for_Call_Back_Patient_List_Updated"));

            // the second call
            Site.Post("api/License/Update_PHC_Followup_Details", new { EncounterNo = "T19Q-V2", Disposition = "No response", Call_Back_Date = "2031-01-20", Appointment_Date = "", Comments = "no answer",
                Called_Date = "2031-01-10", Called_By = "T19Q agent 2" });
            // The second call fills the second-chance disposition and call-back date while the
            // first call's fields stay as they were.
            Assert.Equal("T19Q-V2 Call back 03-01-2031 10-01-2031  No response 20-01-2031", CallBacks("Get_PHC_Details_for_Call_Back_Patient_List_Updated"));
            // The second call's comment, date and agent land in their own second-chance columns.
            Assert.Equal(new object[] { "no answer", "2031-01-10", "T19Q agent 2" }, Site.Query("select Comments_2nd_Chance,Called_Date_2nd_Chance,Called_By_2nd_Chance from his_db.phc_followup_details where `Encounter No`='T19Q-V2'").Rows[0].ItemArray);
        }

        [Fact]
        public void PHC_follow_up_agent_summary_report()
        {
            // Agent A has S1 (booked) and S2 (call back, then no response) in July. Agent B has S3
            // (not interested) in July and S4 in September, which was booked on the second chance.
            Site.Sql("delete from his_db.phc_followup_details where UHID like 'T19Q%';" +
                     "insert into his_db.phc_followup_details (`Encounter No`,UHID,`Visit Date`,Called_By,Disposition,Disposition_2nd_Chance) values " +
                     "('T19Q-S1','T19Q-S1','2032-07-03','T19Q Agent A','Appointment booked',null),('T19Q-S2','T19Q-S2','2032-07-09','T19Q Agent A','Call back','No response')," +
                     "('T19Q-S3','T19Q-S3','2032-07-11','T19Q Agent B','Not Interested',null),('T19Q-S4','T19Q-S4','2032-09-11','T19Q Agent B','Call back','Appointment booked')");
            // The range runs from month 7 to month 8 of one year.
            var rows = Site.Post("api/License/Get_Summary_Report_MHC_Followup", new { Month1 = "7", Month2 = "8", Year1 = "2032", Year2 = "2032" }).Where(r => ((string)r["Agent"]).StartsWith("T19Q")).OrderBy(r => (string)r["Agent"]);
            // A gives 2 customers, 2 first attempts, 1 second attempt (S2) and 1 booking (S1). B
            // counts only S3, giving 1 1 0 0, since S4 falls outside the months.
            Assert.Equal(new[] { "T19Q Agent A July 2 2 1 1", "T19Q Agent B July 1 1 0 0" }, rows.Select(r => r["Agent"] + " " + r["MonthName"] + " " + r["No_of_Customers"] + " " + r["No_of_calls_1st_attempt"] + " " +
                r["No_of_calls_2nd_attempt"] + " " + r["No_of_appointment_booked"]));
        }
    }
}
