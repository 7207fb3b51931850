/*
 * Checks the IBhar feeds against rows the tests seed themselves. Each test first deletes its own
 * rows, then inserts fresh ones with Site.Sql. It then calls an endpoint with a bill, surgery or
 * order date (and, for drugs, an encounter) and keeps only its own UHIDs, so other rows in the
 * same tables cannot change the result. Most seeded rows come in pairs that differ in one field,
 * such as the date, department, OP/IP type, sales header or discharge flag, so each assertion pins
 * down one filter. The tests share no state and can run in any order.
 */
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/IBhar: the feeds for the IBhar infection-control system (in-patients and micro OP patients, OT bookings, lab
    // samples, antibiotics). Every seeded UHID starts with T12-IB.
    public class IBharTests
    {
        [Fact]
        public void IBhar_in_patient_and_micro_OP_patient_list()
        {
            // T12-IB1 sits in ward B room 702 in the HIS expenses table but in ward A room 701 in
            // admission_details, so the expected ward and bed show which source wins. In the lab
            // table only IB4 passes every filter: IB5 is Biochemistry, IB6 is IP and IB7 is billed
            // on 03-13.
            Site.Sql("delete from his.`inpatient expenses` where UHID like 'T12-IB%'; delete from doctors_handingover.admission_details where UHID like 'T12-IB%'; delete from revenue_details.`lab statistical summary report` where UHID like 'T12-IB%';" +
                     "insert into his.`inpatient expenses` (UHID,patientname,age,sex,ward,room,locname,VisitID,doa,doctor,deptname) values " +
                     "('T12-IB1','Anu','40','F','T12 WARD B','702','VALRALIN','T12-IBE1','2001-03-10 08:00','Dr Rao','Cardiology');" +
                     "insert into doctors_handingover.admission_details (UHID,Patient_Name,Sex,Age,Room,Ward,DoctorName,Department,Admission_Date,Encounter_No,Obsolute) values " +
                     "('T12-IB1','Anu','F','40','701','T12 WARD A','Dr Rao','Cardiology','2001-03-10 08:00','T12-IBE1','0'),('T12-IB3','Chitra','F','30','601','T12 WARD A','Dr Rao','Cardiology','2001-03-01','T12-IBE3','1');" +
                     "insert into revenue_details.`lab statistical summary report` (UHID,`PATIENT NAME`,SEX,AGE,DEPARTMENT,`ENCOUNTER NO`,`PATIENT TYPE`,`Bill Date`) values " +
                     "('T12-IB4','Devi','F','25','Microbiology','T12-IBE4','OP','2001-03-12'),('T12-IB5','Esha','F','26','Biochemistry','T12-IBE5','OP','2001-03-12')," +
                     "('T12-IB6','Fahad','M','27','Microbiology','T12-IBE6','IP','2001-03-12'),('T12-IB7','Gopi','M','28','Microbiology','T12-IBE7','OP','2001-03-13')");
            // Results are narrowed to seeded UHIDs and sorted by encounter, so the comparison does
            // not depend on how the endpoint orders rows. E1 was admitted on 03-10 yet is still
            // expected for BillDate 03-12.
            var rows = Site.Post("api/IBhar/Get_Patient_List_for_IBhar", new { BillDate = "2001-03-12" }).Where(r => ((string)r["PatientUHID"]).StartsWith("T12-IB")).OrderBy(r => (string)r["EncounterNo"]).ToList();
            // the ward update moved E1 to the HIS's ward and room; E3 is discharged
            Assert.Equal(new[] { "T12-IBE1|IPD|T12 WARD B|702", "T12-IBE4|OP||" }, rows.Select(r => r["EncounterNo"] + "|" + r["EncounterType"] + "|" + r["WardCode"] + "|" + r["Bed"]));
            // Both seed tables give Anu the same name, sex, age, doctor and department, so this
            // pins the field names Gender, Consultant and Specialty but not which table they come
            // from.
            Assert.Equal(new[] { "Anu", "F", "40", "Dr Rao", "Cardiology" }, new[] { "PatientName", "Gender", "Age", "Consultant", "Specialty" }.Select(f => (string)rows[0][f]));
            // For the OP row, Specialty comes from the lab report's DEPARTMENT column.
            Assert.Equal("Microbiology", (string)rows[1]["Specialty"]);
        }

        [Fact]
        public void IBhar_OT_bookings_and_lab_samples_of_a_day()
        {
            // The OT insert has no column list, so it depends on the table having exactly these
            // five columns in this order. IB3's surgery on 03-13 is the date-filter control.
            Site.Sql("delete from revenue_details.ot_booking_details where UHID like 'T12-IB%'; delete from revenue_details.lab_turn_around_time_report where UHID like 'T12-IB%';" +
                     "insert into revenue_details.ot_booking_details values ('T12-IB1','Major','2001-03-12 09:00','Appendectomy','OT-1'),('T12-IB2','Minor','2001-03-12 14:00','Excision','OT-2'),('T12-IB3','Major','2001-03-13 09:00','CABG','OT-1');" +
                     "insert into revenue_details.lab_turn_around_time_report (UHID,`LAB NO`,`TEST NAME`,`ORDER DATE - TIME`,`SAMPLE COLLECTED DATE - TIME`) values " +
                     "('T12-IB1','T12-L1','Blood culture','2001-03-12 08:00','2001-03-12 08:30'),('T12-IB1','T12-L1','Blood culture','2001-03-12 08:00','2001-03-12 08:30')," +
                     "('T12-IB2','T12-L2','Urine culture','2001-03-12 11:00','2001-03-12 11:20'),('T12-IB3','T12-L3','Sputum culture','2001-03-13 08:00','2001-03-13 08:10')");
            // Only UHID, type, surgery name and theatre are compared exactly.
            var ot = Site.Post("api/IBhar/Get_OT_Booking_List_for_IBhar", new { SurgeryDate = "2001-03-12" }).Where(r => ((string)r["PatientUHID"]).StartsWith("T12-IB")).OrderBy(r => (string)r["PatientUHID"]).ToList();
            Assert.Equal(new[] { "T12-IB1|Major|Appendectomy|OT-1", "T12-IB2|Minor|Excision|OT-2" }, ot.Select(r => r["PatientUHID"] + "|" + r["SurgeryType"] + "|" + r["Surgery"] + "|" + r["OT_Name"]));
            // Only the year is checked, so the endpoint may return SurgeryDate in any date or
            // date-time format.
            Assert.Contains("2001", (string)ot[0]["SurgeryDate"]);

            // T12-L1 is seeded twice with identical values, and the next assertion expects it only
            // once, so duplicate lab rows must collapse. L3, ordered on 03-13, must be left out.
            var samples = Site.Post("api/IBhar/Get_Culture_Information_for_IBhar", new { OrderDate = "2001-03-12" }).Where(r => ((string)r["PatientUHID"]).StartsWith("T12-IB")).OrderBy(r => (string)r["SampleNo"]).ToList();
            Assert.Equal(new[] { "T12-L1|Blood culture", "T12-L2|Urine culture" }, samples.Select(r => r["SampleNo"] + "|" + r["TestName"]));
        }

        [Fact]
        public void IBhar_antibiotics_dispensed_and_returned()
        {
            // Header separates sales ('A:SALES') from refunds ('B:REFUNDS'). IB1 has two sales and
            // one refund on 03-12 and a sale on 03-13, and IB2's Amikacin sale is the
            // other-patient control.
            Site.Sql("delete from revenue_details.`pharmacy daily sales` where `PATIENT ID` like 'T12-IB%';" +
                     "insert into revenue_details.`pharmacy daily sales` (Header,`Bill Date`,`PATIENT ID`,`ITEM NAME`,UNITS,UCP) values " +
                     "('A:SALES','2001-03-12 10:00','T12-IB1','Ceftriaxone 1g','2','VIAL'),('A:SALES','2001-03-12 18:00','T12-IB1','Meropenem 1g','3','VIAL')," +
                     "('B:REFUNDS','2001-03-12 19:00','T12-IB1','Ceftriaxone 1g','1','VIAL'),('A:SALES','2001-03-12 10:00','T12-IB2','Amikacin','1','AMP'),('A:SALES','2001-03-13 10:00','T12-IB1','Linezolid','1','TAB')");
            // EncounterNo is given the patient ID T12-IB1, and the rows are matched on `PATIENT
            // ID`.
            var given = Site.Post("api/IBhar/Get_Antibiotic_Dispensed_Information", new { Bill_Date = "2001-03-12", EncounterNo = "T12-IB1" }).OrderBy(r => (string)r["Drug"]).ToList();
            // Ceftriaxone is still expected with Qty 2, so the 19:00 refund is not netted against
            // the sale. The 18:00 Meropenem sale counts for the day, and DispensedDate carries
            // only the date part.
            Assert.Equal(new[] { "T12-IB1|Ceftriaxone 1g|2|VIAL|2001-03-12", "T12-IB1|Meropenem 1g|3|VIAL|2001-03-12" }, given.Select(r => r["UHID"] + "|" + r["Drug"] + "|" + r["Qty"] + "|" + r["UOM"] + "|" + r["DispensedDate"]));
            var back = Site.Post("api/IBhar/Get_Antibiotic_Returns_Information", new { Bill_Date = "2001-03-12", EncounterNo = "T12-IB1" }).Single();
            // The refund comes back as its own row with its own quantity and a date-only
            // ReturnDate.
            Assert.Equal("Ceftriaxone 1g|1|2001-03-12", back["Drug"] + "|" + back["Qty"] + "|" + back["ReturnDate"]);
            // IB2 has a sale on 03-12 but no refund, so the returns list is empty rather than
            // showing sales.
            Assert.Empty(Site.Post("api/IBhar/Get_Antibiotic_Returns_Information", new { Bill_Date = "2001-03-12", EncounterNo = "T12-IB2" }));
        }
    }
}
