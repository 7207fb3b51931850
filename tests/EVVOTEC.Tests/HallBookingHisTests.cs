/*
 * Seeds the HIS mapping, tariff and patient tables and the two audit checklist tables with T9
 * rows, then reads them back through the hall booking routes and checks field names and value
 * formats. Mapping and tariff routes return whole tables, so results are narrowed to T9 rows,
 * while lookups by UHID or code are expected to give exactly one row. The audit tests add
 * checklists through the routes and then read dashboards by date range, showing which date each
 * dashboard filters on. Each test first deletes the T9 rows it owns, so runs repeat cleanly.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/HallBooking routes over the HIS copies: Quametro/Kranium service, tariff and pharmacy mappings, patient registration
    // lookups, and the MERP and POPP audit checklists; every seeded value starts with T9.
    public class HallBookingHisTests
    {
        [Fact]
        public void Quametro_service_tariff_and_pharmacy_mapping()
        {
            // The value-only inserts rely on each table's column order: the service map takes (HIS
            // name, mapped name), the OP tariff (code, description, fee), the billing prices
            // (code, description, effective from, expiry, fee) and the pharmacy map (item name,
            // item code, mapped item name, mapped item code).
            Site.Sql("delete from his_db.servicename_quametro where `Lanratra HIS Service Name` like 'T9%'; delete from his_db.quametro_opd_tariff where `Lanratra HIS Service Code` like 'T9%';" +
                     "delete from his_db.quametro_ip_tariff where `Lanratra HIS Service Code` like 'T9%'; delete from his_db.billing_prices_kranium where Code like 'T9%'; delete from his_db.quametro_pharmacy_data where `Item Code` like 'T9%';" +
                     "insert into his_db.servicename_quametro values ('T9 CBC','T9 Complete Blood Count'),('T9 ECG','T9 Electrocardiogram');" +
                     "insert into his_db.quametro_opd_tariff values ('T9-S1','T9 Consult','500'),('T9-S2','T9 Dressing','150');" +
                     "insert into his_db.quametro_ip_tariff values ('T9-S3','T9 Room Rent','100','200','300','250','400','600','800','1500','1200','2000','Rooms','Bed','Ward','T9 Class');" +
                     "insert into his_db.billing_prices_kranium values ('T9-K1','T9 X-Ray','2022-04-01','2023-03-31','450'),('T9-K2','T9 MRI','2022-04-01','2023-03-31','6000');" +
                     "insert into his_db.quametro_pharmacy_data values ('T9 Paracetamol','T9-Q1','T9 Dolo','T9-V1');");
            // The lookup matches the HIS service name exactly and returns its mapped name; an
            // unknown name gives an empty list, not an error.
            var one = Site.Post("api/HallBooking/Get_Service_Name_Details_Quametro", new { Service_Name = "T9 ECG" }).Single();
            Assert.Equal("T9 Electrocardiogram", (string)one["Service_Name_Quametro"]);
            Assert.Empty(Site.Post("api/HallBooking/Get_Service_Name_Details_Quametro", new { Service_Name = "T9 none" }));
            // The _New route takes no filter and returns the whole map, so the T9 rows are picked
            // out here.
            var all = Site.Post("api/HallBooking/Get_Service_Name_Details_Quametro_New", new { }).Where(s => ((string)s["Service_Name_Lanratra"]).StartsWith("T9"));
            Assert.Equal(new[] { "T9 CBC=T9 Complete Blood Count", "T9 ECG=T9 Electrocardiogram" }, all.Select(s => (string)s["Service_Name_Lanratra"] + "=" + (string)s["Service_Name_Quametro"]).OrderBy(s => s));

            // The OP tariff returns every row; the code, description and fee are joined and sorted
            // so the check doesn't depend on route order.
            var op = Site.Post("api/HallBooking/Get_Quametro_OP_Details", new { }).Where(s => ((string)s["Service_Code"]).StartsWith("T9"));
            Assert.Equal(new[] { "T9-S1 T9 Consult 500", "T9-S2 T9 Dressing 150" }, op.Select(s => s["Service_Code"] + " " + s["Service_Description"] + " " + s["OPD_Tariff"]).OrderBy(s => s));
            // The IP tariff row's ten price columns map in order to the ten class fields, from 100
            // for EMERGENCY through 2000 for SUITE, followed by four grouping fields.
            var ip = Site.Post("api/HallBooking/Get_Quametro_IP_Details", new { }).Single(s => (string)s["Service_Code"] == "T9-S3");
            Assert.Equal(new[] { "100", "200", "300", "250", "400", "600", "800", "1500", "1200", "2000" },
                new[] { "EMERGENCY", "DAYCARE_GENERAL", "DAYCARE_SINGLE", "DAYCARE_TWIN", "GENERAL_WARD", "TWIN_SHARING", "SINGLE_ROOM", "ICU", "DELUXE_ROOM", "SUITE" }.Select(c => (string)ip[c]));
            Assert.Equal("Rooms/Bed/Ward/T9 Class", ip["Category_Group_for_VALRALIN_HIS"] + "/" + ip["Report_Main_Group"] + "/" + ip["Report_Sub_Group"] + "/" + ip["Lanratra_Billing_Class_Name"]);

            // Dates here come back as yyyy-MM-dd text, unlike the dashboards' dd/MM/yyyy.
            var kranium = Site.Post("api/HallBooking/Get_VALRALIN_OP_Details", new { }).Single(s => (string)s["Code"] == "T9-K2");
            Assert.Equal("T9 MRI", (string)kranium["Description"]);
            Assert.Equal("6000", (string)kranium["OPD_Tariff"]);
            Assert.Equal("2022-04-01", (string)kranium["Effective_From"]);
            Assert.Equal("2023-03-31", (string)kranium["Expiry_Date"]);
            var item = Site.Post("api/HallBooking/Get_Quametro_Pharmacy_Details", new { }).Single(s => (string)s["Item_Code_Quametro"] == "T9-Q1");
            Assert.Equal("T9 Paracetamol|T9 Dolo|T9-V1", item["Item_Name_Quametro"] + "|" + item["Item_Name_VALRALIN"] + "|" + item["Item_Code_VALRALIN"]);
        }

        [Fact]
        public void Patient_registration_lookup()
        {
            Site.Sql("delete from his_db.quametro_db where UHID like 'T9%'; delete from his.`new registration report` where UHID like 'T9%'; delete from his_db.vizag_patient_details where EMR_CODE like 'T9%';" +
                     "insert into his_db.quametro_db (UHID,Current_UHID,OldUHID,title,firstname,middlename,LastName,DateOfBirth,gender,CountryName,address,LCity,State,LPINCode,Country,MobileNo,EMail) values " +
                     "('T9-Q1','T9-C1','T9-O1','Mr.','Ravi','K','Kumar','1980-02-03','Male','India','1 Main St','Chennai','TN','600001','IN','9000000091','ravi@t9.example')," +
                     "('T9-Q2','T9-C2','T9-O2','Ms.','Uma','','Devi','1990-05-06','Female','India','2 Lake Rd','Madurai','TN','625001','IN','9000000092','uma@t9.example');" +
                     "insert into his.`new registration report` (UHID,`Patient Name`,DOB,Gender,Address,District,State,Pincode,Country,`Mobile No`,Email) values ('T9-K1','T9 Latha','1975-01-01','Female','3 Hill Rd','Salem','TN','636001','India','9000000093','latha@t9.example');" +
                     "insert into his_db.vizag_patient_details values ('T9-V1','T9-KR1','Sita','R','Rao','Female');");
            // Patient_Name is the title joined straight to the first name, then a space before
            // each of the middle and last names, so a title ending in a dot sits against the first
            // name.
            var q = Site.Post("api/HallBooking/Get_Registration_Details_Quametro", new { UHID = "T9-Q1" }).Single();
            Assert.Equal("Mr.Ravi K Kumar", (string)q["Patient_Name"]);
            Assert.Equal("T9-C1", (string)q["Current_UHID"]);
            Assert.Equal("T9-O1", (string)q["OldUHID"]);
            // LCity and LPINCode come back as City and PinCode; Country and CountryName are
            // separate columns and both are returned.
            Assert.Equal("Chennai|TN|600001|IN|India", q["City"] + "|" + q["State"] + "|" + q["PinCode"] + "|" + q["Country"] + "|" + q["CountryName"]);
            Assert.Equal("1980-02-03", (string)q["DOB"]);
            // the "old UHID" lookup goes by mobile number
            Assert.Equal("T9-Q2", (string)Site.Post("api/HallBooking/Get_Registration_Details_Quametro_Old_UHID", new { UHID = "9000000092" }).Single()["UHID"]);
            // An unknown UHID gives an empty list.
            Assert.Empty(Site.Post("api/HallBooking/Get_Registration_Details_Quametro", new { UHID = "T9-none" }));

            // This source stores the full name in one column and keeps the city as District, which
            // is returned as City.
            var k = Site.Post("api/HallBooking/Get_Registration_Details_from_Kranium", new { UHID = "T9-K1" }).Single();
            Assert.Equal("T9 Latha", (string)k["Patient_Name"]);
            Assert.Equal("Salem|TN|636001|9000000093|latha@t9.example", k["City"] + "|" + k["State"] + "|" + k["PinCode"] + "|" + k["MobileNo"] + "|" + k["EMail"]);

            // This source's first, middle and last names are joined with single spaces.
            var v = Site.Post("api/HallBooking/Get_Registration_Details_Vizag", new { UHID = "T9-V1" }).Single();
            Assert.Equal("Sita R Rao", (string)v["Patient_Name"]);
            Assert.Equal("T9-KR1", (string)v["Kranium_UHID"]);
            Assert.Equal("Female", (string)v["Gender"]);
        }

        [Fact]
        public void Medication_chart_review_audit()
        {
            Site.Sql("delete from his_db.medication_chart_review_checklist where UHID like 'T9%'");
            // Added with every field filled; the reply echoes the saved record, checked here by
            // its UHID.
            var added = Site.Post("api/HallBooking/Add_Medication_Chart_Review_Checklist", new { UHID = "T9-M1", Auditor_Name = "T9 Auditor", No_of_Medications = "4", Date_of_Audit = "2031-01-05", Location = "T9 Ward",
                Drug_Name_Description = "Insulin", Prescribing_Error = "Wrong dose", Transcription_Error = "No", Dispensing_Error = "No", Administration_Error = "Missed", Did_the_error_reach_the_patient = "Yes",
                Outcome_of_the_Event = "No harm", Interventions = "Informed", Monitoring_Errors = "None", Created_By = "T9 Nurse" });
            Assert.Equal("T9-M1", (string)added["UHID"]);
            // A second checklist with only UHID, auditor, audit date and creator is accepted, so
            // the other fields may be left out.
            Site.Post("api/HallBooking/Add_Medication_Chart_Review_Checklist", new { UHID = "T9-M2", Auditor_Name = "T9 Auditor", Date_of_Audit = "2031-02-01", Created_By = "T9 Nurse" });

            // The dashboard filters on Date_of_Audit: the January window holds only the first
            // checklist, and its audit date comes back as dd/MM/yyyy.
            var jan = Site.Post("api/HallBooking/Get_MERP_Dashboard_Details", new { From_Date = "2031-01-01", To_Date = "2031-01-31" }).Single();
            Assert.Equal("T9-M1", (string)jan["UHID"]);
            Assert.Equal("05/01/2031", (string)jan["Date_of_Audit"]);
            Assert.Equal("Wrong dose|Missed|Yes|No harm|Informed", jan["Prescribing_Error"] + "|" + jan["Administration_Error"] + "|" + jan["Did_the_error_reach_the_patient"] + "|" + jan["Outcome_of_the_Event"] + "|" + jan["Interventions"]);
            Assert.Equal("T9 Nurse", (string)jan["Created_By"]);
            // Created_Time is set when the record is added, not posted, so it starts with today's
            // date in dd/MM/yyyy.
            Assert.StartsWith(DateTime.Today.ToString("dd/MM/yyyy"), (string)jan["Created_Time"]);
            // Widening the window to February brings in the second checklist; the exact count of 2
            // holds only while no other rows fall in that range.
            Assert.Equal(2, Site.Post("api/HallBooking/Get_MERP_Dashboard_Details", new { From_Date = "2031-01-01", To_Date = "2031-02-28" }).Count());
        }

        [Fact]
        public void Pharmacy_out_patient_prescription_audit()
        {
            Site.Sql("delete from his_db.pharmacy_out_patient_prescription_checklist where UHID like 'T9%'");
            // The first checklist fills every field; the second sends only a few.
            Site.Post("api/HallBooking/Pharmacy_Out_Patient_Prescription_Checklist", new { Auditor_By = "T9 Pharmacist", Location = "T9 OP", Patient_Name = "T9 Hari", UHID = "T9-P1", Age = "40", Gender = "Male",
                Body_Weight = "70", Date = "2031-01-06", Department = "Cardiology", Dignosis = "HTN", Brand_Name = "Yes", Generic_Name = "Yes", Capital_Letters = "No", Dose = "Yes", Dosage_Instruction = "Yes",
                Duration = "Yes", Time_of_Administration = "Yes", Doctor_Name = "Yes", Doctor_Sign = "No", Doctor_Registration_Number = "Yes", Created_By = "T9 Pharmacist" });
            Site.Post("api/HallBooking/Pharmacy_Out_Patient_Prescription_Checklist", new { UHID = "T9-P2", Patient_Name = "T9 Indu", Date = "2031-01-07", Created_By = "T9 Pharmacist" });

            // Site.Today is the day both checklists were added, so both come back; sorting by UHID
            // fixes the order for the checks.
            var today = Site.Post("api/HallBooking/Get_POPP_Dashboard_Details", new { From_Date = Site.Today, To_Date = Site.Today }).Where(p => ((string)p["UHID"]).StartsWith("T9")).OrderBy(p => (string)p["UHID"]).ToList();
            Assert.Equal(new[] { "T9-P1", "T9-P2" }, today.Select(p => (string)p["UHID"]));
            Assert.Equal("06/01/2031", (string)today[0]["Date"]);
            // Yes/No answers such as Capital_Letters and Doctor_Sign come back as posted; the
            // field name Dignosis is used as the route spells it.
            Assert.Equal("T9 Hari|40|Male|70|HTN|No|No", today[0]["Patient_Name"] + "|" + today[0]["Age"] + "|" + today[0]["Gender"] + "|" + today[0]["Body_Weight"] + "|" + today[0]["Dignosis"] + "|" + today[0]["Capital_Letters"] + "|" + today[0]["Doctor_Sign"]);
            Assert.Equal("T9 Pharmacist", (string)today[0]["Auditor_By"]);
            // the dashboard goes by the day the audit was entered, not the prescription date
            Assert.DoesNotContain(Site.Post("api/HallBooking/Get_POPP_Dashboard_Details", new { From_Date = "2031-01-01", To_Date = "2031-01-31" }), p => ((string)p["UHID"]).StartsWith("T9"));
        }
    }
}
