/*
 * Covers the licence register routes: login and the staff pick list, the master pick lists, and
 * document uploads through multipart Site.Send. It also covers saving a licence, listing licences
 * with their days to expiry, and the template routes. Each test deletes its T15 rows before
 * seeding. The upload tests write into folders under Site.Checkout and remove those files in
 * finally blocks, so a failing assertion does not leave them behind. Licence inserts one
 * licensedetails row in which only the name, department, end date and location vary.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace EVVOTEC.Tests
{
    // api/License routes of VALRALIN_API's LicenseController: the licence register's login and pick lists, adding a
    // licence with its documents, the licence list with days to expiry, more documents and the template routes.
    // Values start with T15.
    public class ValralinLicenseRegisterTests
    {
        /// <summary>
        /// The end date is written to both EndDate and AlertDate. An end date of "-" therefore
        /// shows as "-" in both.
        /// </summary>
        static void Licence(string name, string department, string location, string endDate)
        {
            Site.Sql("insert into license.licensedetails (Type,ResponsiblePerson1,ResponsiblePerson2,LicenceName,Department,StartDate,EndDate,AlertDays,AlertDate,LicenseNo,RegisterBy,RegisterDate,IssuingAuthority,Category,Location) " +
                     "values ('Fire','T15 Anu','T15 Babu',@p0,@p1,'2025-04-01',@p2,'15',@p2,'F-1','T15 Reg','2025-04-02 10:00:00','T15 Fire Dept','Safety',@p3)", name, department, endDate, location);
        }

        [Fact]
        public void Licence_register_login_and_staff_list()
        {
            // V1 is an unblocked admin, V2 is blocked in the same department, and V3 is an
            // unblocked non-admin in another department.
            Site.Sql("delete from license.userdetails_license where empno like 'T15%';" +
                     "insert into license.userdetails_license (empno,empname,Username,Password,Blocked,department,adminpriority) values " +
                     "('T15-V1','T15 Anu','t15v1','pw','0','T15 Stores','1'),('T15-V2','T15 Babu','t15v2','pw','1','T15 Stores','0'),('T15-V3','T15 Chitra','t15v3','pw','0','T15 Lab','0');");
            // A good login returns ReturnStatus "1" with the employee name and admin priority.
            var ok = Site.Post("api/License/LoginCheck", new { UserName = "t15v1", Password = "pw" });
            Assert.Equal(new[] { "1", "T15 Anu", "1" }, new[] { (string)ok["ReturnStatus"], (string)ok["EmpName"], (string)ok["AdminPriority"] });
            // A blocked user gets "Invalid Login" even with the right password.
            Assert.Equal("Invalid Login", (string)Site.Post("api/License/LoginCheck", new { UserName = "t15v2", Password = "pw" })["ReturnMessage"]);
            Assert.Equal(0, (int)Site.Post("api/License/LoginCheck", new { UserName = "t15v3", Password = "bad" })["ReturnStatus"]);

            // V2 is listed despite being blocked, and V3 from T15 Lab is not. UserName holds the
            // employee number, and EmpName is formatted as "empno - empname".
            var staff = Site.Post("api/License/GetUserNameDetails", new { Dept = "T15 Stores" }).OrderBy(s => (string)s["UserName"]).ToList();
            Assert.Equal(new[] { "T15-V1:T15-V1 - T15 Anu", "T15-V2:T15-V2 - T15 Babu" }, staff.Select(s => (string)s["UserName"] + ":" + (string)s["EmpName"]));
        }

        [Fact]
        public void Licence_masters()
        {
            // Each master row carries a trailing flag. The rows flagged '1' (T15 Old and T15 Gone)
            // are the ones the pick lists must leave out.
            Site.Sql("delete from license.license_to_department_addition where department like 'T15%'; delete from license.issuingauthority_license where IssuingAuthority like 'T15%';" +
                     "delete from license.category_license where Category like 'T15%'; delete from license.department_license where department like 'T15%';" +
                     "insert into license.license_to_department_addition values ('T15 Stores','0'),('T15 Lab','0'),('T15 Old','1');" +
                     "insert into license.issuingauthority_license values ('T15 Fire Dept','0'),('T15 Drugs Control','0'),('T15 Gone','1');" +
                     "insert into license.category_license values ('T15 Statutory','0'),('T15 Gone','1');" +
                     "insert into license.department_license values ('T15 Pharmacy','0'),('T15 IT','0'),('T15 Gone','1');");
            // There is no OrderBy here, so each assertion also checks the route's own order, which
            // is alphabetical in every expected list.
            Func<string, string, string[]> values = (route, field) => Site.Get("api/License/" + route).Select(d => (string)d[field]).Where(v => v.StartsWith("T15")).ToArray();
            Assert.Equal(new[] { "T15 Lab", "T15 Stores" }, values("GetDepartmentDetailsforLicenseAddition", "Department"));
            Assert.Equal(new[] { "T15 Drugs Control", "T15 Fire Dept" }, values("GetIssuingAuthority", "IssuingAuthority"));
            Assert.Equal(new[] { "T15 Statutory" }, values("GetCategoryDetails", "Category"));
            // The parameterless GET on api/License returns the department_license rows.
            Assert.Equal(new[] { "T15 IT", "T15 Pharmacy" }, Site.Get("api/License").Select(d => (string)d["Department"]).Where(v => v.StartsWith("T15")));
        }

        [Fact]
        public void Add_a_licence_with_its_document()
        {
            Site.Sql("delete from license.licensedetails where LicenceName like 'T15%'; delete from license.licensepath where LicenseName like 'T15%';");
            string temp = Path.Combine(Site.Checkout, "src", "temp", "T15-EMP");
            try
            {
                // The EmpNo header picks the subfolder under src/temp, and each TempPath is that
                // folder plus the file name.
                var files = Site.Send("api/License/import_temporarily", null, "T15", new[] { "T15-a.pdf", "T15-b.pdf" }, "EmpNo: T15-EMP");
                Assert.Equal(new[] { "T15-EMP/T15-a.pdf", "T15-EMP/T15-b.pdf" }, files.Select(f => (string)f["TempPath"]));
                Assert.Equal(new[] { "T15-a.pdf", "T15-EMP" }, new[] { (string)files[0]["TempPath_FileName"], (string)files[0]["UserName"] });
                // The saved file holds exactly the body Site.Send generated for it.
                Assert.Equal("T15 T15-b.pdf", File.ReadAllText(Path.Combine(temp, "T15-b.pdf")));
            }
            finally { if (Directory.Exists(temp)) Directory.Delete(temp, true); }

            // LicencePath names the document uploaded above. It ends up in licensepath as the
            // licence's first, non-renewal document.
            var res = Site.Post("api/License/SaveLicenseDetails", new { Type = "Fire", Responsible1 = "T15 Anu", Responsible2 = "T15 Babu", LicenceName = "T15 Fire NOC", Department = "T15 Stores", StartDate = "2026-04-01",
                EndDate = "2027-03-31", AlertDays = "30", AlertDate = "2027-03-01", LicenceNo = "NOC-9", LicencePath = "T15-a.pdf", RegisterBy = "T15 Anu", IssuingAuthority = "T15 Fire Dept", Category = "Safety", Location = "VALRALIN" });
            Assert.Equal(new[] { "1", "License Details Added Successfully!" }, new[] { (string)res["ReturnStatus"], (string)res["ReturnMessage"] });
            // LicenceId returned by the save is the new row's Sno.
            var row = Site.Query("select Type,ResponsiblePerson2,Department,EndDate,AlertDate,LicenseNo,RegisterBy,IssuingAuthority,Location,IsRenewalApplied from license.licensedetails where Sno=@p0", (string)res["LicenceId"]).Rows[0];
            // Dates are stored as the posted yyyy-MM-dd strings, and a new licence starts with
            // IsRenewalApplied "0".
            Assert.Equal(new object[] { "Fire", "T15 Babu", "T15 Stores", "2027-03-31", "2027-03-01", "NOC-9", "T15 Anu", "T15 Fire Dept", "VALRALIN", "0" }, row.ItemArray);
            Assert.Equal("T15-a.pdf:0:T15 Fire NOC", Site.Query("select concat(Path,':',isRenewal,':',LicenseName) from license.licensepath where LicenseID=@p0", (string)res["LicenceId"]).Rows[0][0]);
        }

        [Fact]
        public void Licence_list_with_days_to_expiry()
        {
            Site.Sql("delete from license.licensedetails where LicenceName like 'T15%';");
            // The three licences end 40 days ahead, with no end date, and 5 days ago.
            Licence("T15 Fire NOC", "T15 Stores", "VALRALIN", DateTime.Today.AddDays(40).ToString("yyyy-MM-dd"));
            Licence("T15 Pollution", "T15 Lab", "VALRALIN", "-");
            Licence("T15 Lift", "T15 Stores", "PELMELIX", DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"));
            // Marks the expired licence as modified and renewal-applied, so the list shows these
            // fields filled for one row and empty for another.
            Site.Sql("update license.licensedetails set LastModifiedBy='T15 Babu',LastModifiedDate='2025-05-06 15:30:00',IsRenewalApplied='1' where LicenceName='T15 Lift'");

            // With AdminPriority 1 the list is filtered, and T15 Pollution in T15 Lab is left out.
            var stores = Site.Post("api/License/GetLicenseDetails", new { AdminPriority = "1", Department = "T15 Stores" }).OrderBy(l => (string)l["LicenceName"]).ToList();
            Assert.Equal(new[] { "T15 Fire NOC", "T15 Lift" }, stores.Select(l => (string)l["LicenceName"]));
            // Stored dates come back as dd/MM/yyyy. An unset LastModifiedDate gives an empty
            // string. DueDate is the days from today to EndDate, here 40.
            Assert.Equal(new[] { "Fire", "T15 Anu", "T15 Babu", "01/04/2025", DateTime.Today.AddDays(40).ToString("dd/MM/yyyy"), "15", "F-1", "T15 Reg", "02/04/2025", "T15 Fire Dept", "Safety", "", "40", "0" },
                new[] { "Type", "Responsible1", "Responsible2", "StartDate", "EndDate", "AlertDays", "LicenceNo", "RegisterBy", "RegisterDate", "IssuingAuthority", "Category", "LastModifiedDate", "DueDate", "IsRenewalApplied" }.Select(f => (string)stores[0][f]));
            // A past end date gives a negative DueDate (-5), and LastModifiedDate '2025-05-06
            // 15:30:00' is shown in 12-hour form.
            Assert.Equal(new[] { "-5", "T15 Babu", "06/05/2025 03:30 PM", "1" }, new[] { "DueDate", "LastModifiedBy", "LastModifiedDate", "IsRenewalApplied" }.Select(f => (string)stores[1][f]));

            // Filtering by "PELMELIX" finds T15 Lift, whose department is T15 Stores but whose
            // Location is PELMELIX. The filter therefore also matches the location.
            Assert.Equal(new[] { "T15 Lift" }, Site.Post("api/License/GetLicenseDetails", new { AdminPriority = "1", Department = "PELMELIX" }).Select(l => (string)l["LicenceName"]).Where(n => n.StartsWith("T15")));
            // AdminPriority 0 returns every licence, whatever its department.
            var all = Site.Post("api/License/GetLicenseDetails", new { AdminPriority = "0" }).Where(l => ((string)l["LicenceName"]).StartsWith("T15")).OrderBy(l => (string)l["LicenceName"]).ToList();
            Assert.Equal(new[] { "T15 Fire NOC", "T15 Lift", "T15 Pollution" }, all.Select(l => (string)l["LicenceName"]));
            // For the licence with "-" as its end date, EndDate and AlertDate stay "-" and DueDate
            // is 0.
            Assert.Equal(new[] { "-", "-", "0" }, new[] { "EndDate", "AlertDate", "DueDate" }.Select(f => (string)all[2][f]));
        }

        [Fact]
        public void More_licence_documents_and_their_list()
        {
            Site.Sql("delete from license.licensepath where LicenseName like 'T15%';");
            string folder = Path.Combine(Site.Checkout, "src", "LicenseUpload");
            try
            {
                // The import route answers with an empty list and takes the licence id, department
                // and name from headers.
                Assert.Empty(Site.Send("api/License/import", null, "T15", new[] { "T15-noc1.pdf", "T15-noc2.pdf" }, "LicenseId: 915", "Department: T15 Stores", "LicenseName: T15 Fire NOC", "LicensePath: x"));
                Assert.Equal("T15 T15-noc2.pdf", File.ReadAllText(Path.Combine(folder, "T15-noc2.pdf")));
            }
            finally { foreach (var f in new[] { "T15-noc1.pdf", "T15-noc2.pdf" }) File.Delete(Path.Combine(folder, f)); }
            // A renewal document for 915 and a document of another licence are added directly. The
            // list must leave both out.
            Site.Sql("insert into license.licensepath values ('915','T15 Stores','T15 Fire NOC','T15-renewal.pdf','1'),('916','T15 Lab','T15 Pollution','T15-p.pdf','0')");

            var docs = Site.Post("api/License/DownloadUploadedFiles", new { LicenceName = "T15 Fire NOC" }).OrderBy(d => (string)d["LicencePath"]).ToList();
            // Only the two imported files are returned. This shows the import wrote a licensepath
            // row per file, because the T15 rows were deleted first. The isRenewal '1' row is not
            // listed.
            Assert.Equal(new[] { "T15-noc1.pdf", "T15-noc2.pdf" }, docs.Select(d => (string)d["LicencePath"]));
            Assert.Equal(new[] { "915", "T15 Stores", "T15 Fire NOC" }, new[] { "LicenceId", "Department", "LicenceName" }.Select(f => (string)docs[0][f]));
        }

        [Fact]
        public void Template_routes()
        {
            // GET with an id returns the literal string "value".
            Assert.Equal("value", (string)Site.Get("api/License/915"));
            using (var client = new HttpClient())
                foreach (var method in new[] { HttpMethod.Post, HttpMethod.Put, HttpMethod.Delete })
                {
                    // POST goes to the collection route; PUT and DELETE go to the id route.
                    var request = new HttpRequestMessage(method, Site.BaseAddress + (method == HttpMethod.Post ? "api/License" : "api/License/915"));
                    // A raw HttpClient bypasses Site, so the API key header has to be added by
                    // hand.
                    request.Headers.Add("AppApiKey", Site.ApiKeyHeader);
                    if (method != HttpMethod.Delete) request.Content = new StringContent("\"T15\"", System.Text.Encoding.UTF8, "application/json");
                    // Each of the three template routes answers 204 with no body.
                    Assert.Equal(204, (int)client.SendAsync(request).Result.StatusCode);
                }
        }
    }
}
