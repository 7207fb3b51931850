/*
 * Web API actions that read and write license records, renewal file paths, user passwords and
 * responsible-person rows in a MySQL database, store multipart file uploads under folders named in
 * app settings, and update queue check-in state in a second database. Each database action builds
 * its own MySqlConnection through CommonClass.getconnection, runs parameterized SQL or a stored
 * procedure, and reports through status fields on the LicenseModel or QMSModel it returns. Every
 * action catches all exceptions and returns whatever result object it had built so far, so a
 * failure shows up only as unset status fields, a false ResultValue or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using MySql.Data.MySqlClient;
using OnlineModel;

namespace EVVOTEC.Controllers
{
    [EnableCors(origins: "*", headers: "*", methods: "*")]
    public partial class LicenseController : ApiController
    {
        /// <summary>
        /// Returns the stored renewal file records (isRenewal='1') for one license name, mapping
        /// LicenseID, Department, LicenseName and Path into new LicenseModel objects; any failure,
        /// including a null LicenceName, yields an empty list.
        /// </summary>
        [HttpPost]
        [Route("api/License/DownloadRenewalFiles")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> DownloadRenewalFiles(LicenseModel lic)
        {
            // Created before the try so the catch path still returns a list, empty when the query
            // or mapping fails.
            List<LicenseModel> lst = new List<LicenseModel>();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
                // The connection is opened explicitly; the data adapter then uses it as is and
                // leaves it open, which is why Close is called after the loop.
                conn.Open();
                DataTable dt = new DataTable();
                MySqlCommand cmd = new MySqlCommand("Select * from LicensePath where LicenseName=@LicenseName and isRenewal='1'", conn);
                // Trim removes surrounding whitespace from the requested name, so ' ABC ' matches
                // a stored 'ABC'; the stored column value itself is compared as it is.
                cmd.Parameters.Add(new MySqlParameter("@LicenseName", lic.LicenceName.Trim()));
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "LicensePath");
                // Only the first table of the DataSet is read; the name passed to Fill just labels
                // it.
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel obj = new LicenseModel();
                    obj.LicenceId = dt.Rows[i]["LicenseID"].ToString();
                    obj.Department = dt.Rows[i]["Department"].ToString();
                    obj.LicenceName = dt.Rows[i]["LicenseName"].ToString();
                    // The Path column is copied into LicencePath as stored, without any folder
                    // prefix.
                    obj.LicencePath = dt.Rows[i]["Path"].ToString();
                    lst.Add(obj);
                }
                conn.Close();
            }
            catch (Exception)
            {
            }
            return lst;
        }

        /// <summary>
        /// Calls the UpdateLicense stored procedure with the edited fields, then optionally records
        /// an attachment path from the LicensePath request header (isRenewal '0') and a renewal
        /// file from RenewalFileName (isRenewal '1'); the renewal case also flags the license row
        /// as renewal applied.
        /// </summary>
        [HttpPost]
        [Route("api/License/UpdateLicenseDetails")]
        [ActionName("CurrentMonth")]
        public LicenseModel UpdateLicenseDetails(LicenseModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
                // One connection object is reused for every command in this action and is opened
                // and closed around each ExecuteNonQuery.
                MySqlCommand cmd = new MySqlCommand("UpdateLicense", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new MySqlParameter("Type", lic.Type));
                cmd.Parameters.Add(new MySqlParameter("LicenseID", lic.LicenceId));
                // A single dash is the sentinel for no date and is passed to the procedure
                // unchanged.
                string startdate = "-";
                string enddate = "-";

                if (lic.StartDate != "-")
                {
                    // Converts day-first input to ISO order: text in dd/MM/yyyy form becomes
                    // yyyy-MM-dd. Any other format, or a null value, makes ParseExact throw; the
                    // catch then returns lic without ReturnStatus or ReturnMessage set, and
                    // nothing is written because the procedure has not run yet.
                    startdate = DateTime.ParseExact(lic.StartDate, "dd/MM/yyyy", null).ToString("yyyy-MM-dd");
                }
                else
                    startdate = "-";
                if (lic.EndDate != "-")
                {
                    enddate = DateTime.ParseExact(lic.EndDate, "dd/MM/yyyy", null).ToString("yyyy-MM-dd");
                }
                else
                    enddate = "-";
                cmd.Parameters.Add(new MySqlParameter("StartDate", startdate));
                cmd.Parameters.Add(new MySqlParameter("EndDate", enddate));
                cmd.Parameters.Add(new MySqlParameter("AlertDays", lic.AlertDays));
                cmd.Parameters.Add(new MySqlParameter("LicenseNo", lic.LicenceNo));
                cmd.Parameters.Add(new MySqlParameter("LastModifiedBy", lic.LastModifiedBy));
                // A null remark is replaced with an empty string before it becomes a procedure
                // parameter.
                if (lic.LastModifiedRemarks == null)
                    lic.LastModifiedRemarks = "";
                cmd.Parameters.Add(new MySqlParameter("LastModifiedRemarks", lic.LastModifiedRemarks));
                cmd.Parameters.Add(new MySqlParameter("IssuingAuthority", lic.IssuingAuthority));
                cmd.Parameters.Add(new MySqlParameter("Category", lic.Category));
                conn.Open();
                // i is overwritten by each later command, so the success check at the end reflects
                // only the last statement executed.
                int i = cmd.ExecuteNonQuery();
                conn.Close();
                string imagepath = lic.RenewalFileName;
                // The attachment path arrives in a request header rather than in the body.
                string attachImg = HttpContext.Current.Request.Headers.Get("LicensePath");
                // The literal strings 'undefined' and '[object Object]' are treated the same as a
                // missing header, so no path row is inserted for them.
                if (attachImg != "undefined" && attachImg != "[object Object]" && attachImg != null)
                {
                    // Replacing cmd discards the UpdateLicense parameters; each new command gets
                    // its own parameter set.
                    cmd = new MySqlCommand("InsertLicensePath", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new MySqlParameter("LicenseID", lic.LicenceId));
                    cmd.Parameters.Add(new MySqlParameter("Department", lic.Department));
                    cmd.Parameters.Add(new MySqlParameter("LicenseName", lic.LicenceName));
                    cmd.Parameters.Add(new MySqlParameter("LicensePath", attachImg.ToString()));
                    // '0' marks a non-renewal attachment; DownloadRenewalFiles only returns rows
                    // marked '1'.
                    cmd.Parameters.Add(new MySqlParameter("isRenewal", '0'));
                    conn.Open();
                    i = cmd.ExecuteNonQuery();
                    conn.Close();
                }
                string icheck = lic.RenewalFileName;
                // Same filter as for the header: a null renewal file name or one of those two
                // literal strings skips both the renewal insert and the flag update.
                if (icheck != "undefined" && icheck != "[object Object]" && icheck != null)
                {
                    cmd = new MySqlCommand("InsertLicensePath", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new MySqlParameter("LicenseID", lic.LicenceId));
                    cmd.Parameters.Add(new MySqlParameter("Department", lic.Department));
                    cmd.Parameters.Add(new MySqlParameter("LicenseName", lic.LicenceName));
                    cmd.Parameters.Add(new MySqlParameter("LicensePath", icheck.ToString()));
                    // '1' marks the path as a renewal file, which makes it visible to
                    // DownloadRenewalFiles.
                    cmd.Parameters.Add(new MySqlParameter("isRenewal", '1'));
                    conn.Open();
                    i = cmd.ExecuteNonQuery();
                    conn.Close();
                    //apply renewal
                    cmd = new MySqlCommand("Update licensedetails set isRenewalApplied='1' where Sno=@Sno", conn);
                    cmd.CommandType = CommandType.Text;
                    // LicenceId is matched against the Sno column here, while the procedures above
                    // receive it as LicenseID.
                    cmd.Parameters.Add(new MySqlParameter("@Sno", lic.LicenceId));
                    conn.Open();
                    i = cmd.ExecuteNonQuery();
                    conn.Close();
                }
                // Worked cases: with a renewal file, i is the row count of the isRenewalApplied
                // update; with only the header, the InsertLicensePath result; with neither, the
                // UpdateLicense result. Only exactly 1 counts as success, so 0 or several affected
                // rows report not updated.
                if (i == 1)
                {
                    lic.ReturnMessage = "License Details Updated Successfully!";
                    lic.ReturnStatus = 1;
                }
                else
                {
                    lic.ReturnMessage = "License Details is not Updated!";
                    lic.ReturnStatus = 0;
                }
            }
            catch (Exception)
            {
            }
            return lic;
        }

        /// <summary>
        /// Deletes an uploaded license file from the LicenseUpload folder under Department and
        /// LicenceName, then removes the LicensePath rows whose Path equals the given LicencePath.
        /// </summary>
        [HttpPost]
        [Route("api/License/DeleteFilefromDisk")]
        [ActionName("CurrentMonth")]
        public LicenseModel DeleteFilefromDisk(LicenseModel lic)
        {


            List<LicenseModel> lst = new List<LicenseModel>();
            try
            {
                // The path is plain concatenation of the mapped LicenseUpload folder, Department,
                // a backslash, LicenceName, a backslash and LicencePath; for example Department
                // HR, LicenceName Fire and LicencePath a.pdf end in HR\Fire\a.pdf under that
                // folder.
                string imagepath = HttpContext.Current.Server.MapPath("~/LicenseUpload/") + lic.Department + "\\" + lic.LicenceName + "\\" + lic.LicencePath;
                // When the file is absent nothing else happens: the database row stays and lic
                // comes back without ReturnStatus or ReturnMessage set.
                if (File.Exists(imagepath))
                {
                    // The file is removed before the database delete, so if the delete query fails
                    // the row remains while the file is gone.
                    File.Delete(imagepath);
                    //delete from db
                    MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
                    MySqlCommand cmd = new MySqlCommand("Delete from LicensePath where Path=@Path", conn);
                    cmd.CommandType = CommandType.Text;
                    // Only the stored Path value is matched, not department or license name, so
                    // every row with that path is deleted.
                    cmd.Parameters.Add(new MySqlParameter("@Path", lic.LicencePath));
                    conn.Open();
                    int i = cmd.ExecuteNonQuery();
                    conn.Close();
                    // Status is set only when exactly one row was deleted; zero or several leave
                    // lic's status fields as they came in.
                    if (i == 1)
                    {
                        lic.ReturnMessage = "The requested file is deleted";
                        lic.ReturnStatus = 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            return lic;
        }

        /// <summary>
        /// Overwrites the Password column of the row whose username matches UserName, storing
        /// NewPassword as given.
        /// </summary>
        [HttpPost]
        [Route("api/License/ChangePasswordDetails")]
        [ActionName("CurrentMonth")]
        public LicenseModel ChangePasswordDetails(LicenseModel lic)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
                MySqlCommand cmd = new MySqlCommand("Update UserDetails_License set Password=@Password where username=@UserName", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add(new MySqlParameter("@Password", lic.NewPassword));
                cmd.Parameters.Add(new MySqlParameter("@UserName", lic.UserName));
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                // ReturnStatus and the success message are set without checking the affected
                // count, so a user name that matches no row still reports success; only an
                // exception leaves them unset.
                lic.ReturnStatus = 1;
                lic.ReturnMessage = "Password Changed Successfully";
                conn.Close();
            }
            catch (Exception)
            {
            }
            return lic;
        }

        /// <summary>
        /// Lists the Responsible1 and Responsible2 values of every responsible_person_details row
        /// for one department.
        /// </summary>
        [HttpPost]
        [Route("api/License/Get_Responsible_Person_Details")]
        [ActionName("CurrentMonth")]
        public List<LicenseModel> Get_Responsible_Person_Details(LicenseModel lic)
        {
            List<LicenseModel> lst = new List<LicenseModel>();
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.16;user id=root;database=license"));
                MySqlCommand cmd = new MySqlCommand("Select * from responsible_person_details where Department=@Department", conn);
                cmd.Parameters.Add(new MySqlParameter("@Department", lic.Department));
                // The connection is never opened here; the data adapter opens and closes it itself
                // during Fill, so the later Close has nothing left to close.
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                DataSet ds = new DataSet();
                // The table label 'LicensePath' only names the DataSet table; the rows come from
                // responsible_person_details.
                da.Fill(ds, "LicensePath");
                dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LicenseModel obj = new LicenseModel();
                    // DBNull values become empty strings through ToString.
                    obj.Responsible1 = dt.Rows[i]["Responsible1"].ToString();
                    obj.Responsible2 = dt.Rows[i]["Responsible2"].ToString();
                    lst.Add(obj);
                }
                conn.Close();
            }
            catch (Exception)
            {
            }
            return lst;
        }

        /// <summary>
        /// Streams a multipart upload into the folder from the Licence_Renewal app setting and
        /// renames the first file part to a fresh GUID plus the client file's extension. The five
        /// upload actions below repeat these steps with a different app-setting key each.
        /// </summary>
        [HttpPost]
        [Route("api/License/Upload")]
        [ActionName("CurrentMonth")]
        public async Task<LicenseModel> Upload()
        {
            LicenseModel Test = new LicenseModel();
            try
            {
                // The GUID keeps saved names unique regardless of what the client called the file;
                // trimming quotes from it has no effect.
                var fileId = Guid.NewGuid();
                var EmpNo = fileId.ToString();

                // A trailing backslash is added so names can be appended directly; CreateDirectory
                // does nothing if the folder already exists.
                var fileuploadPath = ConfigurationManager.AppSettings["Licence_Renewal"] + "\\";
                Directory.CreateDirectory(fileuploadPath);
                // The provider writes every file part to this folder under its own generated name;
                // the code then uses only the first of them.
                var provider = new MultipartFormDataStreamProvider(fileuploadPath);
                // The raw request body is read without buffering, and passing true lifts the
                // configured request length limit. The request's content headers are copied over
                // so ReadAsMultipartAsync can find the multipart boundary in Content-Type.
                var content = new StreamContent(HttpContext.Current.Request.GetBufferlessInputStream(true));
                foreach (var header in Request.Content.Headers)
                {
                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                await content.ReadAsMultipartAsync(provider);
                // FirstOrDefault gives null when no file part was sent; File.Move then throws and
                // the catch returns Test with ResultValue left at its default.
                var uploadingFileName = provider.FileData.Select(x => x.LocalFileName).FirstOrDefault();
                // The Content-Disposition file name arrives quoted, so the quotes are trimmed: a
                // header value of "scan.pdf" yields scan.pdf.
                Test.ShortFilePath = provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                string originalFileName = fileuploadPath + EmpNo.Trim('\"');
                // This path is built only so FileInfo can extract the extension of the client's
                // file name; no file is created at it.
                string originalFileName_Dummy = fileuploadPath + provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                FileInfo fi = new FileInfo(originalFileName_Dummy);
                Test.Extension = fi.Extension;
                // Example: client name scan.pdf and GUID g give Extension .pdf, FileName_To_Save
                // g.pdf and FilePath folder\g.pdf. A name without a dot gives an empty extension
                // and a bare GUID name.
                Test.FileName_To_Save = EmpNo + Test.Extension;
                Test.FilePath = originalFileName.ToString() + fi.Extension;
                // An existing file at the target is deleted first, because File.Move throws when
                // the destination exists.
                if (File.Exists(Test.FilePath))
                {
                    File.Delete(Test.FilePath);
                }
                File.Move(uploadingFileName, Test.FilePath);
                // ResultValue becomes true only after the move succeeds.
                Test.ResultValue = true;
                return Test;
            }
            catch (Exception)
            {
                return Test;
            }
        }

        /// <summary>
        /// Same upload flow as Upload, storing into the folder from the Licence_Upload app setting.
        /// </summary>
        [HttpPost]
        [Route("api/License/Upload_New")]
        [ActionName("CurrentMonth")]
        public async Task<LicenseModel> Upload_New()
        {
            LicenseModel Test = new LicenseModel();
            try
            {
                var fileId = Guid.NewGuid();
                var EmpNo = fileId.ToString();

                var fileuploadPath = ConfigurationManager.AppSettings["Licence_Upload"] + "\\";
                Directory.CreateDirectory(fileuploadPath);
                var provider = new MultipartFormDataStreamProvider(fileuploadPath);
                var content = new StreamContent(HttpContext.Current.Request.GetBufferlessInputStream(true));
                foreach (var header in Request.Content.Headers)
                {
                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                await content.ReadAsMultipartAsync(provider);
                var uploadingFileName = provider.FileData.Select(x => x.LocalFileName).FirstOrDefault();
                Test.ShortFilePath = provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                string originalFileName = fileuploadPath + EmpNo.Trim('\"');
                string originalFileName_Dummy = fileuploadPath + provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                FileInfo fi = new FileInfo(originalFileName_Dummy);
                Test.Extension = fi.Extension;
                Test.FileName_To_Save = EmpNo + Test.Extension;
                Test.FilePath = originalFileName.ToString() + fi.Extension;
                if (File.Exists(Test.FilePath))
                {
                    File.Delete(Test.FilePath);
                }
                File.Move(uploadingFileName, Test.FilePath);
                Test.ResultValue = true;
                return Test;
            }
            catch (Exception)
            {
                return Test;
            }
        }

        /// <summary>
        /// Same upload flow as Upload, storing into the folder from the Incident_User_Upload app
        /// setting.
        /// </summary>
        [HttpPost]
        [Route("api/License/Incident_User_Upload")]
        [ActionName("CurrentMonth")]
        public async Task<LicenseModel> Incident_User_Upload()
        {
            LicenseModel Test = new LicenseModel();
            try
            {
                var fileId = Guid.NewGuid();
                var EmpNo = fileId.ToString();

                var fileuploadPath = ConfigurationManager.AppSettings["Incident_User_Upload"] + "\\";
                Directory.CreateDirectory(fileuploadPath);
                var provider = new MultipartFormDataStreamProvider(fileuploadPath);
                var content = new StreamContent(HttpContext.Current.Request.GetBufferlessInputStream(true));
                foreach (var header in Request.Content.Headers)
                {
                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                await content.ReadAsMultipartAsync(provider);
                var uploadingFileName = provider.FileData.Select(x => x.LocalFileName).FirstOrDefault();
                Test.ShortFilePath = provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                string originalFileName = fileuploadPath + EmpNo.Trim('\"');
                string originalFileName_Dummy = fileuploadPath + provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                FileInfo fi = new FileInfo(originalFileName_Dummy);
                Test.Extension = fi.Extension;
                Test.FileName_To_Save = EmpNo + Test.Extension;
                Test.FilePath = originalFileName.ToString() + fi.Extension;
                if (File.Exists(Test.FilePath))
                {
                    File.Delete(Test.FilePath);
                }
                File.Move(uploadingFileName, Test.FilePath);
                Test.ResultValue = true;
                return Test;
            }
            catch (Exception)
            {
                return Test;
            }
        }

        /// <summary>
        /// Same upload flow as Upload, storing into the folder from the Tumor_Board_User_Upload app
        /// setting.
        /// </summary>
        [HttpPost]
        [Route("api/License/Tumor_Board_User_Upload")]
        [ActionName("CurrentMonth")]
        public async Task<LicenseModel> Tumor_Board_User_Upload()
        {
            LicenseModel Test = new LicenseModel();
            try
            {
                var fileId = Guid.NewGuid();
                var EmpNo = fileId.ToString();

                var fileuploadPath = ConfigurationManager.AppSettings["Tumor_Board_User_Upload"] + "\\";
                Directory.CreateDirectory(fileuploadPath);
                var provider = new MultipartFormDataStreamProvider(fileuploadPath);
                var content = new StreamContent(HttpContext.Current.Request.GetBufferlessInputStream(true));
                foreach (var header in Request.Content.Headers)
                {
                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                await content.ReadAsMultipartAsync(provider);
                var uploadingFileName = provider.FileData.Select(x => x.LocalFileName).FirstOrDefault();
                Test.ShortFilePath = provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                string originalFileName = fileuploadPath + EmpNo.Trim('\"');
                string originalFileName_Dummy = fileuploadPath + provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                FileInfo fi = new FileInfo(originalFileName_Dummy);
                Test.Extension = fi.Extension;
                Test.FileName_To_Save = EmpNo + Test.Extension;
                Test.FilePath = originalFileName.ToString() + fi.Extension;
                if (File.Exists(Test.FilePath))
                {
                    File.Delete(Test.FilePath);
                }
                File.Move(uploadingFileName, Test.FilePath);
                Test.ResultValue = true;
                return Test;
            }
            catch (Exception)
            {
                return Test;
            }
        }

        /// <summary>
        /// Same upload flow as Upload, storing into the folder from the
        /// Incident_Assigned_Department_Upload app setting.
        /// </summary>
        [HttpPost]
        [Route("api/License/Incident_Assigned_Department_Upload")]
        [ActionName("CurrentMonth")]
        public async Task<LicenseModel> Incident_Assigned_Department_Upload()
        {
            LicenseModel Test = new LicenseModel();
            try
            {
                var fileId = Guid.NewGuid();
                var EmpNo = fileId.ToString();

                var fileuploadPath = ConfigurationManager.AppSettings["Incident_Assigned_Department_Upload"] + "\\";
                Directory.CreateDirectory(fileuploadPath);
                var provider = new MultipartFormDataStreamProvider(fileuploadPath);
                var content = new StreamContent(HttpContext.Current.Request.GetBufferlessInputStream(true));
                foreach (var header in Request.Content.Headers)
                {
                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                await content.ReadAsMultipartAsync(provider);
                var uploadingFileName = provider.FileData.Select(x => x.LocalFileName).FirstOrDefault();
                Test.ShortFilePath = provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                string originalFileName = fileuploadPath + EmpNo.Trim('\"');
                string originalFileName_Dummy = fileuploadPath + provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                FileInfo fi = new FileInfo(originalFileName_Dummy);
                Test.Extension = fi.Extension;
                Test.FileName_To_Save = EmpNo + Test.Extension;
                Test.FilePath = originalFileName.ToString() + fi.Extension;
                if (File.Exists(Test.FilePath))
                {
                    File.Delete(Test.FilePath);
                }
                File.Move(uploadingFileName, Test.FilePath);
                Test.ResultValue = true;
                return Test;
            }
            catch (Exception)
            {
                return Test;
            }
        }

        /// <summary>
        /// Same upload flow as Upload, storing into the folder from the Incident_Quality_Upload app
        /// setting.
        /// </summary>
        [HttpPost]
        [Route("api/License/Incident_Quality_Upload")]
        [ActionName("CurrentMonth")]
        public async Task<LicenseModel> Incident_Quality_Upload()
        {
            LicenseModel Test = new LicenseModel();
            try
            {
                var fileId = Guid.NewGuid();
                var EmpNo = fileId.ToString();

                var fileuploadPath = ConfigurationManager.AppSettings["Incident_Quality_Upload"] + "\\";
                Directory.CreateDirectory(fileuploadPath);
                var provider = new MultipartFormDataStreamProvider(fileuploadPath);
                var content = new StreamContent(HttpContext.Current.Request.GetBufferlessInputStream(true));
                foreach (var header in Request.Content.Headers)
                {
                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                await content.ReadAsMultipartAsync(provider);
                var uploadingFileName = provider.FileData.Select(x => x.LocalFileName).FirstOrDefault();
                Test.ShortFilePath = provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                string originalFileName = fileuploadPath + EmpNo.Trim('\"');
                string originalFileName_Dummy = fileuploadPath + provider.Contents[0].Headers.ContentDisposition.FileName.Trim('\"');
                FileInfo fi = new FileInfo(originalFileName_Dummy);
                Test.Extension = fi.Extension;
                Test.FileName_To_Save = EmpNo + Test.Extension;
                Test.FilePath = originalFileName.ToString() + fi.Extension;
                if (File.Exists(Test.FilePath))
                {
                    File.Delete(Test.FilePath);
                }
                File.Move(uploadingFileName, Test.FilePath);
                Test.ResultValue = true;
                return Test;
            }
            catch (Exception)
            {
                return Test;
            }
        }
        #region doctor time display
        /// <summary>
        /// Moves a doctor's queue to the next patient in a separate qms database: patients
        /// currently checked in (Status '1') for that doctor on today's appointments are set to
        /// Status '2' with checkout user and time, then the given encounter is set to Status '1'
        /// with check-in user and time.
        /// </summary>
        [HttpPost]
        [Route("api/License/CheckinProcess")]
        [ActionName("CurrentMonth")]
        public QMSModel CheckinProcess(QMSModel q)
        {
            try
            {
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=qms"));
                // Today's date and the timestamps come from the database server's curdate and
                // current_timestamp, not from the web server's clock.
                MySqlCommand cmd = new MySqlCommand("Update patientdetails_qms Set Status='2',Checkout_By=@UserName,Checkout_Time=(Select current_timestamp()) where DoctorName=@DoctorName and Status='1' and Date_of_Appointment=(Select curdate())", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add(new MySqlParameter("@UserName", q.UserName));
                cmd.Parameters.Add(new MySqlParameter("@DoctorName", q.DoctorName));
                conn.Open();
                int i = cmd.ExecuteNonQuery();
                // ReturnStatus is set to 1 regardless of how many rows either update touched; no
                // ReturnMessage is set.
                q.ReturnStatus = 1;
                conn.Close();
                // This must run after the checkout: done first, the new encounter, if it is that
                // doctor's appointment today, would itself match the checkout update and end at
                // Status '2'. It is matched by EncounterNo alone, without doctor or date.
                cmd = new MySqlCommand("Update patientdetails_qms Set Status='1',Checkin_By=@UserName,Checkin_Time=(Select current_timestamp()) where EncounterNo=@EncounterNo", conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add(new MySqlParameter("@UserName", q.UserName));
                cmd.Parameters.Add(new MySqlParameter("@EncounterNo", q.EncounterNo));
                conn.Open();
                i = cmd.ExecuteNonQuery();
                q.ReturnStatus = 1;
                conn.Close();
            }
            catch (Exception)
            {
            }
            return q;
        }
        #endregion
    }
}
