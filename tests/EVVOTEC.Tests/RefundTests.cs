/*
 * Exercises the refund portal routes. Logins and password changes use helpdesk_it users holding a
 * refund level. Discharged IP bills are listed by payor type and turned into refund requests.
 * Requests are read back, one is moved through the numbered approval statuses with their mails,
 * and the print list is checked. The Request helper inserts a full refund.patient_details row in a
 * chosen status, so the review, approval and print tests can start from that status without the
 * save routes. Every test deletes its T15 rows first. The approval test also uses a fresh UHID so
 * its mail search only finds mails sent in that run.
 */
using System;
using System.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/Refund routes (2EVVOTEC's RefundController): the refund portal's login, raising refund requests from discharged
    // IP bills, reviewing them, the approval chain with its mails, and the print list. Values start with T15.
    public class RefundTests
    {
        // a refund request of the encounter in the given status
        static void Request(string encounter, string status, string uhid = "T15-U1")
        {
            // The trailing arguments bind in order to @p0 (encounter), @p1 (status) and @p2
            // (UHID). The amounts, bank details and dates are the same in every request, and later
            // asserts expect them reformatted. For example, Entered_Time '2004-03-12 09:05:00' is
            // read back as "12/03/2004 09:05".
            Site.Sql("insert into refund.patient_details (UHID,EncounterNo,PatientName,Insurance_TPA,Individual_Corporate,Total_Bill_Amount,Approved_Amount,Refund,Net_Amount,Entered_By,Entered_Time,Status," +
                     "Document1_Path,Account_Holder_Name,Account_Number,Bank_Name,Branch_Name,IFSC_Code,DOD,Payor_Name,BILLDATE) values " +
                     "(@p2,@p0,'T15 Anu','T15 TPA','Individual','52000','50000','2000','2000','T15 Biller','2004-03-12 09:05:00',@p1,'T15-bill.pdf','Anu','0012345','T15 Bank','Guntur','T15B0000123','2004-03-11','T15 Star Health','2004-03-12')",
                     encounter, status, uhid);
        }

        [Fact]
        public void Refund_login_user_name_and_password_change()
        {
            // Three users hold refund levels 1, 3 and 0. The level-0 user has a correct password
            // but is expected to be refused.
            Site.Sql("delete from helpdesk_it.userdetails_complaint where empno like 'T15-RF%';" +
                     "insert into helpdesk_it.userdetails_complaint (empno,empname,Username,Password,Blocked,Department,Refund) values " +
                     "('T15-RF1','T15 Anu','t15rf1','pw','0','Billing','1'),('T15-RF3','T15 Babu','t15rf3','pw','0','Accounts','3'),('T15-RF0','T15 Chitra','t15rf0','pw','0','Billing','0');");
            var ok = Site.Post("api/Refund/LoginCheck_Refund", new { UserName = "t15rf3", Password = "pw" });
            // On success, Department and AdminPriority come back from the user row, with
            // AdminPriority equal to the refund level "3".
            Assert.Equal(new[] { "1", "T15 Babu", "Accounts", "3" }, new[] { "ReturnStatus", "EmpName", "Department", "AdminPriority" }.Select(f => (string)ok[f]));
            var noRight = Site.Post("api/Refund/LoginCheck_Refund", new { UserName = "t15rf0", Password = "pw" });
            Assert.Equal(new[] { "0", "Invalid Login" }, new[] { (string)noRight["ReturnStatus"], (string)noRight["ReturnMessage"] });
            Assert.Equal(0, (int)Site.Post("api/Refund/LoginCheck_Refund", new { UserName = "t15rf1", Password = "bad" })["ReturnStatus"]);

            // The name lookup takes the employee number T15-RF1, not the login name t15rf1.
            Assert.Equal("T15 Anu", (string)Site.Post("api/Refund/Get_User_Name_Refund", new { UserName = "T15-RF1" })["EmpName"]);
            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/Refund/ChangePasswordDetails", new { UserName = "t15rf1", NewPassword = "new1" })["ReturnMessage"]);
            Assert.Equal(1, (int)Site.Post("api/Refund/LoginCheck_Refund", new { UserName = "t15rf1", Password = "new1" })["ReturnStatus"]);
            // a user of any refund level 1 to 5 changes the password the login reads
            Assert.Equal("Password Changed Successfully", (string)Site.Post("api/Refund/ChangePasswordDetails", new { UserName = "t15rf3", NewPassword = "new3" })["ReturnMessage"]);
            // After the second change, only new3 is accepted for t15rf3 and the old pw is refused.
            Assert.Equal(new[] { 1, 0 }, new[] { "new3", "pw" }.Select(pw => (int)Site.Post("api/Refund/LoginCheck_Refund", new { UserName = "t15rf3", Password = pw })["ReturnStatus"]));
        }

        [Fact]
        public void Refund_request_from_discharged_bills()
        {
            Site.Sql("delete from refund.ip_finalised_bill_details where UHID like 'T15%'; delete from refund.patient_details where UHID like 'T15%';" +
                     "insert into refund.ip_finalised_bill_details (UHID,`ENCOUNTER NO`,`PATIENT NAME`,`PAYOR TYPE`,`PAYOR NAME`,`BILL DATE`,`BILL NET AMOUNT`,CASH,NEFT,CHEQUE,`DATE OF DISCHARGE`,STATUS) values " +
                     "('T15-B1','T15-BE1','T15 Anu','CASH','Self','12-Mar-2004 14:20','45000',-1500,0,0,'11-Mar-2004','0')," +
                     "('T15-B2','T15-BE2','T15 Babu','CREDIT','T15 Star Health','13-Mar-2004 10:00','90000',0,-200,0,'12-Mar-2004','0')," +
                     "('T15-B3','T15-BE3','T15 Chitra','CASH','Self','13-Mar-2004 11:00','30000',0,0,0,'12-Mar-2004','0')," +
                     "('T15-B4','T15-BE4','T15 Devi','CREDIT','T15 TPA','13-Mar-2004 12:00','10000',0,-100,0,'12-Mar-2004','1');");
            // Returns the sorted encounter numbers of the T15 bills listed for one payor type.
            Func<string, string[]> bills = type => Site.Post("api/Refund/Get_Discharged_Patient_Details", new { Payor_Type = type }).Where(b => ((string)b["UHID"]).StartsWith("T15")).Select(b => (string)b["EncounterNo"]).OrderBy(e => e).ToArray();
            // ALL covers both payor types, CASH and CREDIT each return their own bill, and an
            // unknown type returns nothing.
            Assert.Equal(new[] { "T15-BE1", "T15-BE2" }, bills("ALL"));
            Assert.Equal(new[] { "T15-BE1" }, bills("CASH"));
            Assert.Equal(new[] { "T15-BE2" }, bills("CREDIT"));
            Assert.Empty(bills("OTHER"));
            var cash = Site.Post("api/Refund/Get_Discharged_Patient_Details", new { Payor_Type = "CASH" }).Single(b => (string)b["UHID"] == "T15-B1");
            // Bill_Date is reformatted to "12/03/2004" while Bill_Date_New keeps the raw text. The
            // zero NEFT and CHEQUE amounts come back as empty strings, while the non-zero CASH
            // keeps "-1500".
            Assert.Equal(new[] { "T15 Anu", "CASH", "12/03/2004", "12-Mar-2004 14:20", "45000", "-1500", "", "", "0", "11-Mar-2004", "Self" },
                new[] { "PatientName", "Payor_Type", "Bill_Date", "Bill_Date_New", "Total_Bill_Amount", "CASH", "NEFT", "CHEQUE", "Status", "Discharge_Date", "Payor_Name" }.Select(f => (string)cash[f]));

            var request = new { UHID = "T15-B2", EncounterNo = "T15-BE2", PatientName = "T15 Babu", Insurance_TPA = "T15 Star Health", Individual_Corporate = "Corporate", Total_Bill_Amount = "90000", Approved_Amount = "89800",
                                Refund = "200", Net_Amount = "200", Account_Holder_Name = "Babu", Account_Number = "0099", Bank_Name = "T15 Bank", Branch_Name = "Guntur", IFSC_Code = "T15B0000001",
                                Document1_Path = "T15-d1.pdf", Discharge_Date = "12-Mar-2004", Payor_Name = "T15 Star Health", Bill_Date = "13/03/2004", Entered_By = "T15 Biller" };
            // The route name Save_Pateint_Details is used as it stands. This credit request
            // carries bank details, a document and dates.
            Assert.Equal(1, (int)Site.Post("api/Refund/Save_Pateint_Details", request)["ReturnStatus"]);
            // The cash route takes only the identity fields, the refund amount and who entered it.
            Assert.Equal(1, (int)Site.Post("api/Refund/Save_Details_for_Cash_Patients", new { UHID = "T15-B1", EncounterNo = "T15-BE1", PatientName = "T15 Anu", Refund = "1500", Entered_By = "T15 Biller" })["ReturnStatus"]);
            var rows = Site.Query("select EncounterNo,Status,Approved_Amount,IFSC_Code,Document1_Path,Document2_Path,DOD,BILLDATE,Entered_By from refund.patient_details where UHID like 'T15%' order by EncounterNo").Rows;
            // The cash request is stored straight at Status 5, with its approval, bank, document
            // and date columns empty.
            Assert.Equal(new object[] { "T15-BE1", "5", "", "", "", "", "", "", "T15 Biller" }, rows[0].ItemArray);
            // The credit request starts at Status 0. Discharge_Date lands in DOD and Bill_Date in
            // BILLDATE, unchanged.
            Assert.Equal(new object[] { "T15-BE2", "0", "89800", "T15B0000001", "T15-d1.pdf", "", "12-Mar-2004", "13/03/2004", "T15 Biller" }, rows[1].ItemArray);
            // Bill STATUS in UHID order after saving: B1 becomes 2 (cash), B2 becomes 1 (credit),
            // and B3 and B4 keep 0 and 1.
            Assert.Equal(new[] { "2", "1", "0", "1" }, Site.Query("select STATUS from refund.ip_finalised_bill_details where UHID like 'T15%' order by UHID").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
            // Neither saved bill is listed any more, because listing takes only STATUS '0' bills
            // with a refund.
            Assert.Empty(bills("ALL"));
        }

        [Fact]
        public void Review_refund_requests()
        {
            Site.Sql("delete from refund.patient_details where UHID like 'T15%'; delete from his.`patient visit` where UHID like 'T15%';" +
                     "insert into his.`patient visit` (UHID,`Visit ID`,`Visit Date`,`Mobile number`) values ('T15-U1','T15-VE2','2004-03-10 09:00:00','9000000015');");
            Request("T15-VE1", "0");
            Request("T15-VE2", "2");
            // Approval names and times are written directly so that the read routes can be checked
            // without running the approval chain.
            Site.Sql("update refund.patient_details set Billing_Team_Approved_By='T15 Billing',Billing_Team_Approved_Time='2004-03-13 10:15:00',Accounts_Team_Approved_By='T15 Accounts',Accounts_Team_Approved_Time='2004-03-14 16:45:00' where EncounterNo='T15-VE2'");
            var all = Site.Post("api/Refund/Get_Patient_Details", new { }).Where(r => ((string)r["UHID"]).StartsWith("T15")).OrderBy(r => (string)r["EncounterNo"]).ToList();
            Assert.Equal(new[] { "T15-VE1", "T15-VE2" }, all.Select(r => (string)r["EncounterNo"]));
            // For the untouched VE1 row, the unset approval time and UTR fields come back as empty
            // strings, not nulls. DOD '2004-03-11' is read as Discharge_Date "11/03/2004".
            Assert.Equal(new[] { "T15 Anu", "T15 TPA", "52000", "50000", "2000", "12/03/2004 09:05", "0", "T15-bill.pdf", "0012345", "T15B0000123", "11/03/2004", "T15 Star Health", "", "", "" },
                new[] { "PatientName", "Insurance_TPA", "Total_Bill_Amount", "Approved_Amount", "Refund", "Entered_Time", "Status", "Document1_Path", "Account_Number", "IFSC_Code", "Discharge_Date", "Payor_Name", "Billing_Team_Approved_Time", "UTR", "UTR_Entered_Date" }.Select(f => (string)all[0][f]));
            // Approval times are formatted dd/MM/yyyy HH:mm. The VP finance time was never set, so
            // it is empty.
            Assert.Equal(new[] { "T15 Billing", "13/03/2004 10:15", "T15 Accounts", "14/03/2004 16:45", "" },
                new[] { "Billing_Team_Approved_By", "Billing_Team_Approved_Time", "Accounts_Team_Approved_By", "Accounts_Team_Approved_Time", "VP_Finance_Approved_Time" }.Select(f => (string)all[1][f]));

            var one = Site.Post("api/Refund/Get_Particular_Patient_Details", new { EncounterNo = "T15-VE2" }).Single();
            Assert.Equal(new[] { "9000000015", "2", "T15 Bank", "13/03/2004 10:15" }, new[] { "MobileNo", "Status", "Bank_Name", "Billing_Team_Approved_Time" }.Select(f => (string)one[f]));
            // An unknown encounter yields an empty list rather than an error.
            Assert.Empty(Site.Post("api/Refund/Get_Particular_Patient_Details", new { EncounterNo = "T15-none" }));
        }

        [Fact]
        public void Refund_approval_chain_with_its_mails()
        {
            string uhid = "T15-" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The bill for T15-AE1 starts at STATUS '1', the state a saved credit request leaves
            // it in.
            Site.Sql("delete from refund.patient_details where UHID like 'T15%'; delete from refund.ip_finalised_bill_details where UHID like 'T15%';" +
                     "insert into refund.ip_finalised_bill_details (UHID,`ENCOUNTER NO`,CASH,NEFT,CHEQUE,STATUS) values (@p0,'T15-AE1',0,-500,0,'1');", uhid);
            Request("T15-AE1", "0", uhid);
            Request("T15-AE2", "0", uhid);
            Func<string> status = () => (string)Site.Query("select Status from refund.patient_details where EncounterNo='T15-AE1'").Rows[0][0];

            // Each approval step raises the request's Status by one: billing to 1, finance to 2
            // and finance head to 3. The steps are called in that order.
            Assert.Equal(1, (int)Site.Post("api/Refund/Update_Billing_Team_Status", new { EncounterNo = "T15-AE1", UHID = uhid, Billing_Team_Approved_By = "T15 Billing" })["ReturnStatus"]);
            Assert.Equal("1", status());
            Assert.Equal(1, (int)Site.Post("api/Refund/Update_Finance_Team_Status", new { EncounterNo = "T15-AE1", UHID = uhid, Accounts_Team_Approved_By = "T15 Accounts" })["ReturnStatus"]);
            Assert.Equal("2", status());
            Assert.Equal(1, (int)Site.Post("api/Refund/Update_Finance_Head_Status", new { EncounterNo = "T15-AE1", UHID = uhid, VP_Finance_Approved_By = "T15 VP" })["ReturnStatus"]);
            Assert.Equal("3", status());
            // Finance head approval also moves the source bill's STATUS from 1 to 2.
            Assert.Equal("2", Site.Query("select STATUS from refund.ip_finalised_bill_details where `ENCOUNTER NO`='T15-AE1'").Rows[0][0]);
            // The corporate office step records the UTR and takes the request to Status 4.
            Assert.Equal(1, (int)Site.Post("api/Refund/Update_Corporate_Office_Status", new { EncounterNo = "T15-AE1", UHID = uhid, UTR = "T15UTR0001", UTR_Entered_By = "T15 CO" })["ReturnStatus"]);

            var row = Site.Query("select Status,Billing_Team_Approved_By,Accounts_Team_Approved_By,VP_Finance_Approved_By,UTR_No,UTR_Entered_By,VP_Finance_Approved_Time is not null,UTR_Entered_Time is not null from refund.patient_details where EncounterNo='T15-AE1'").Rows[0];
            // The two "is not null" columns come back as integers whose exact type depends on the
            // driver. Long and int are converted to int so they compare equal to 1.
            Assert.Equal(new object[] { "4", "T15 Billing", "T15 Accounts", "T15 VP", "T15UTR0001", "T15 CO", 1, 1 }, row.ItemArray.Select(v => v is long || v is int ? (object)Convert.ToInt32(v) : v));
            Assert.Equal("0", Site.Query("select Status from refund.patient_details where EncounterNo='T15-AE2'").Rows[0][0]);

            var mails = Site.Mails("UHID " + uhid + ".");
            // Exactly two mails mention this UHID: one from the billing step and one from the
            // finance step. The finance head and corporate office steps add none with this text.
            Assert.Equal(2, mails.Count);
            // All matching mails must share the same sender, recipient and subject header lines.
            Assert.All(mails, m => Assert.Contains("From: donotreply@hospital.example", m));
            Assert.All(mails, m => Assert.Contains("X-RcptTo: intranet.developer@hospital.example", m));
            Assert.All(mails, m => Assert.Contains("Subject: Refund Process Approval - Intimation", m));
            // The billing mail greets "Team" and the finance mail greets "Sir". Each body must
            // appear in exactly one mail.
            Assert.Single(mails, m => m.Contains("Dear Team, <br/><br/>Billing Team is approved for UHID " + uhid + ". Kindly check the portal for more information."));
            Assert.Single(mails, m => m.Contains("Dear Sir, <br/><br/>Finance Team is approved for UHID " + uhid + ". Kindly check the portal for more information."));
        }

        [Fact]
        public void Refund_print_list_and_print_marking()
        {
            Site.Sql("delete from refund.patient_details where UHID like 'T15%';");
            // Seeds one request in each status from 2 to 6, named by status, for example T15-PE4
            // in Status 4.
            foreach (var s in new[] { "2", "3", "4", "5", "6" }) Request("T15-PE" + s, s);
            Site.Sql("update refund.patient_details set UTR_No='T15UTR4',UTR_Entered_Time='2004-03-20 11:00:00' where EncounterNo='T15-PE4'");
            var list = Site.Post("api/Refund/Get_Patient_Details_for_Print", new { }).Where(r => ((string)r["UHID"]).StartsWith("T15")).OrderBy(r => (string)r["EncounterNo"]).ToList();
            // The print list holds statuses 3 to 6 and leaves out Status 2.
            Assert.Equal(new[] { "T15-PE3", "T15-PE4", "T15-PE5", "T15-PE6" }, list.Select(r => (string)r["EncounterNo"]));
            // UTR_Entered_Time '2004-03-20 11:00:00' comes back as "20/03/2004 11:00", and DOD as
            // "11/03/2004".
            Assert.Equal(new[] { "T15 Star Health", "T15UTR4", "20/03/2004 11:00", "11/03/2004" }, new[] { "Insurance_TPA", "UTR", "UTR_Entered_Date", "Discharge_Date" }.Select(f => (string)list[1][f]));

            // The body is an array, so one call marks several encounters.
            var marked = Site.Post("api/Refund/Update_Print_Status", new[] { new { EncounterNo = "T15-PE3", Print_Taken_By = "T15 Cashier" }, new { EncounterNo = "T15-PE4", Print_Taken_By = "T15 Cashier" } });
            Assert.Equal(1, (int)marked["ReturnStatus"]);
            var rows = Site.Query("select EncounterNo,Status,Print_Taken_By,Print_Taken_Time is not null from refund.patient_details where UHID like 'T15%' order by EncounterNo").Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + ":" + r[1] + ":" + r[2] + ":" + r[3]);
            // PE3 (was 3) and PE4 (was 4) both end at Status 5 with the printer's name and a print
            // time. PE2, PE5 and PE6 keep their status and have no print data, shown as an empty
            // name and 0.
            Assert.Equal(new[] { "T15-PE2:2::0", "T15-PE3:5:T15 Cashier:1", "T15-PE4:5:T15 Cashier:1", "T15-PE5:5::0", "T15-PE6:6::0" }, rows);
        }
    }
}
