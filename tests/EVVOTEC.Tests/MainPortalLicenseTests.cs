/*
 * Exercises the main portal's licence routes against the database and the checked-out source tree.
 * Tests seed T15 rows with SQL, call routes through Site.Post, or through Site.Send when a request
 * carries files, and then inspect both tables and files on disk. The licence test is one sequence:
 * update, blank update, renewal list, file delete. Later steps depend on the path rows the first
 * update writes. Uploads_to is shared by the upload tests and deletes each file it checks.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of MainPortal's LicenseController: licence updates with their renewal papers, the licence portal's
    // password, the document uploads (licences, incidents, tumor board) and a doctor's check-in of the next patient.
    // Values start with T15.
    public class MainPortalLicenseTests
    {
        [Fact]
        public void Licence_update_renewal_papers_and_responsible_persons()
        {
            Site.Sql("delete from license.licensedetails where LicenceName like 'T15%'; delete from license.licensepath where LicenseName like 'T15%'; delete from license.responsible_person_details where Department like 'T15%';" +
                     "insert into license.responsible_person_details values ('T15 Pharmacy','T15 Anu','T15 Babu'),('T15 Lab','T15 Chitra','');");
            // Seeds the licence directly and takes its generated Sno from last_insert_id(), which
            // has to run in the same batch as the insert.
            string id = Site.Query("insert into license.licensedetails (Type,LicenceName,Department,StartDate,EndDate,AlertDays,AlertDate,LicenseNo,RegisterBy,RegisterDate) values ('Drug','T15 Drug Licence','T15 Pharmacy','2025-02-01','2026-01-31','30','2026-01-01','DL-1','T15 Reg',NOW()); select last_insert_id()").Rows[0][0].ToString();
            // Dates are sent as dd/MM/yyyy and are expected back as yyyy-MM-dd. The alert date is
            // derived as the end date less AlertDays, 30 days before the new end date.
            var update = new { Type = "Drug", LicenceId = id, StartDate = "01/02/2026", EndDate = "31/01/2027", AlertDays = "30", LicenceNo = "DL-2", LastModifiedBy = "T15 Anu", LastModifiedRemarks = "renewed",
                               IssuingAuthority = "T15 Drugs Control", Category = "Statutory", Department = "T15 Pharmacy", LicenceName = "T15 Drug Licence", RenewalFileName = "T15-renewal.pdf" };
            // The last argument names the main licence file and RenewalFileName names the renewal
            // file. Both end up as licensepath rows, with isRenewal 0 and 1.
            var res = Site.Send("api/License/UpdateLicenseDetails", update, "T15", null, "LicensePath: T15-licence.pdf");
            Assert.Equal(new[] { "1", "License Details Updated Successfully!" }, new[] { (string)res["ReturnStatus"], (string)res["ReturnMessage"] });
            var row = Site.Query("select StartDate,EndDate,AlertDate,LicenseNo,LastModifiedBy,LastModifiedRemarks,IssuingAuthority,IsRenewalApplied from license.licensedetails where Sno=@p0", id).Rows[0];
            // After the update IsRenewalApplied reads '1'.
            Assert.Equal(new object[] { "2026-02-01", "2027-01-31", "2027-01-01", "DL-2", "T15 Anu", "renewed", "T15 Drugs Control", "1" }, row.ItemArray);
            Assert.Equal(new[] { "T15-licence.pdf:0", "T15-renewal.pdf:1" }, Site.Query("select concat(Path,':',isRenewal) from license.licensepath where LicenseID=@p0 order by Path", id).Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));

            // Start and end dates of '-' are stored as they are, and the alert date becomes '-'
            // rather than a computed date.
            Assert.Equal(1, (int)Site.Post("api/License/UpdateLicenseDetails", new { Type = "Drug", LicenceId = id, StartDate = "-", EndDate = "-", AlertDays = "0", LicenceNo = "DL-2", LastModifiedBy = "T15 Babu" })["ReturnStatus"]);
            Assert.Equal(new object[] { "-", "-", "-" }, Site.Query("select StartDate,EndDate,AlertDate from license.licensedetails where Sno=@p0", id).Rows[0].ItemArray);

            // The name matches despite its trailing space. Only the renewal path is listed, not
            // the main licence file.
            var renewals = Site.Post("api/License/DownloadRenewalFiles", new { LicenceName = "T15 Drug Licence " }).Single();
            Assert.Equal(new[] { id, "T15 Pharmacy", "T15-renewal.pdf" }, new[] { (string)renewals["LicenceId"], (string)renewals["Department"], (string)renewals["LicencePath"] });

            // The delete route is expected to find files under src/LicenseUpload, then department,
            // then licence name, inside the checkout. The test creates that folder and file first.
            string folder = Path.Combine(Site.Checkout, "src", "LicenseUpload", "T15 Pharmacy", "T15 Drug Licence");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "T15-renewal.pdf"), "T15");
            // The try/finally removes the department folder even when an assertion fails, so
            // reruns start without it.
            try
            {
                var del = Site.Post("api/License/DeleteFilefromDisk", new { Department = "T15 Pharmacy", LicenceName = "T15 Drug Licence", LicencePath = "T15-renewal.pdf" });
                // The delete answers 1, the file is gone from disk, and the renewal list is empty
                // afterwards.
                Assert.Equal(new[] { "1", "The requested file is deleted" }, new[] { (string)del["ReturnStatus"], (string)del["ReturnMessage"] });
                Assert.False(File.Exists(Path.Combine(folder, "T15-renewal.pdf")));
                Assert.Empty(Site.Post("api/License/DownloadRenewalFiles", new { LicenceName = "T15 Drug Licence" }));
                // Deleting a file that was never written to disk answers 0.
                Assert.Equal(0, (int)Site.Post("api/License/DeleteFilefromDisk", new { Department = "T15 Pharmacy", LicenceName = "T15 Drug Licence", LicencePath = "T15-licence.pdf" })["ReturnStatus"]);
            }
            finally { Directory.Delete(Path.Combine(Site.Checkout, "src", "LicenseUpload", "T15 Pharmacy"), true); }

            // The department's row supplies its two names as Responsible1 and Responsible2.
            var persons = Site.Post("api/License/Get_Responsible_Person_Details", new { Department = "T15 Pharmacy" }).Single();
            Assert.Equal(new[] { "T15 Anu", "T15 Babu" }, new[] { (string)persons["Responsible1"], (string)persons["Responsible2"] });
        }

        [Fact]
        public void Licence_portal_password_change()
        {
            // Two users start with the same old password, so the check below shows that only the
            // named user changed.
            Site.Sql("delete from license.userdetails_license where empno like 'T15%';" +
                     "insert into license.userdetails_license (empno,empname,Username,Password,Blocked) values ('T15-L1','T15 Anu','t15lic1','old','0'),('T15-L2','T15 Babu','t15lic2','old','0');");
            // The change is keyed by Username alone; no old password is sent.
            var res = Site.Post("api/License/ChangePasswordDetails", new { UserName = "t15lic2", NewPassword = "new2" });
            Assert.Equal(new[] { "1", "Password Changed Successfully" }, new[] { (string)res["ReturnStatus"], (string)res["ReturnMessage"] });
            Assert.Equal(new[] { "old", "new2" }, Site.Query("select Password from license.userdetails_license where empno like 'T15%' order by empno").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
        }

        // uploads one file to the route and checks the answer and the file it names
        static void Uploads_to(string route, string name)
        {
            // Sends one file and no JSON body. The file's expected content is 'T15 ' followed by
            // its name, as the read-back below checks.
            var res = Site.Send("api/License/" + route, null, "T15", new[] { name });
            Assert.True((bool)res["ResultValue"], route);
            Assert.Equal(new[] { name, ".pdf" }, new[] { (string)res["ShortFilePath"], (string)res["Extension"] });
            // The saved name is a 36-character string of hex digits and dashes plus the extension,
            // so it differs from ShortFilePath.
            Assert.Matches(@"^[0-9a-f-]{36}\.pdf$", (string)res["FileName_To_Save"]);
            // FilePath is resolved relative to the checkout root.
            string file = Path.Combine(Site.Checkout, (string)res["FilePath"]);
            Assert.EndsWith((string)res["FileName_To_Save"], file);
            Assert.Equal("T15 " + name, File.ReadAllText(file));
            // Deleted so repeated runs leave no uploaded files behind.
            File.Delete(file);
        }

        [Fact]
        public void Licence_document_uploads()
        {
            Uploads_to("Upload", "T15-renewal.pdf");
            Uploads_to("Upload_New", "T15-licence.pdf");
        }

        [Fact]
        public void Incident_and_tumor_board_uploads()
        {
            foreach (var route in new[] { "Incident_User_Upload", "Tumor_Board_User_Upload", "Incident_Assigned_Department_Upload", "Incident_Quality_Upload" })
                Uploads_to(route, "T15-" + route + ".pdf");
            // A post with no file reports ResultValue false.
            Assert.False((bool)Site.Post("api/License/Incident_User_Upload", new { })["ResultValue"]);
        }

        [Fact]
        public void Doctor_checks_in_the_next_patient()
        {
            // Q1 checked in today, Q2 waiting, and Q3 checked in the day before, all for the first
            // doctor. Q4 checked in today for a second doctor.
            Site.Sql("delete from qms.patientdetails_qms where DoctorName like 'T15%';" +
                     "insert into qms.patientdetails_qms (UHID,DoctorName,EncounterNo,Status,Date_of_Appointment,Checkin_Time) values ('T15-Q1','T15 Dr Ravi','T15-QE1','1',CURDATE(),NOW()),('T15-Q2','T15 Dr Ravi','T15-QE2','0',CURDATE(),null)," +
                     "('T15-Q3','T15 Dr Ravi','T15-QE3','1',CURDATE() - INTERVAL 1 DAY,NOW() - INTERVAL 1 DAY),('T15-Q4','T15 Dr Sita','T15-QE4','1',CURDATE(),NOW());");
            // Checking in Q2 checks out the doctor's patient already checked in today (Q1) with
            // the desk user as Checkout_By, and checks in Q2.
            Assert.Equal(1, (int)Site.Post("api/License/CheckinProcess", new { UserName = "T15 Desk", DoctorName = "T15 Dr Ravi", EncounterNo = "T15-QE2" })["ReturnStatus"]);
            var rows = Site.Query("select Status,Checkout_By,Checkin_By,Checkin_Time is not null from qms.patientdetails_qms where DoctorName like 'T15%' order by UHID").Rows;
            Assert.Equal(new object[] { "2", "T15 Desk" }, new[] { rows[0][0], rows[0][1] });
            // 'Checkin_Time is not null' comes back as a number, so Convert.ToInt32 turns it into
            // 1 for the comparison.
            Assert.Equal(new object[] { "1", "T15 Desk", 1 }, new[] { rows[1][0], rows[1][2], Convert.ToInt32(rows[1][3]) });
            // Q3, checked in the day before, and the other doctor's Q4 both stay at '1'.
            Assert.Equal(new object[] { "1", "1" }, new[] { rows[2][0], rows[3][0] });
        }
    }
}
