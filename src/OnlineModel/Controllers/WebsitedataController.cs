/*
 * Accepts a posted WebsiteModel, passes each of its form fields to a MySQL stored procedure that
 * stores one website enquiry record, and returns the same object with ReturnStatus set. The
 * connection string comes from CommonClass.getconnection. That method keeps the database named
 * here and takes server, user and password from the Web.config entry named after the server.
 * ReturnStatus is 1 only when the procedure reports exactly one affected row. Any other count or
 * any exception gives -1.
 */
using MySql.Data.MySqlClient;
using OnlineModel;
using System;
using System.Data;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace OnlineModel
{
    public class WebsitedataController : ApiController
    {
        /// <summary>
        /// Reached by POST at the explicit route below, with the posted body bound to q.
        /// </summary>
        [HttpPost]
        [Route("api/Websitedata/Insert_records_Website_Data")]
        [ActionName("CurrentMonth")]

        public WebsiteModel Insert_records_Website_Data(WebsiteModel q)
        {
            try
            {
                // getconnection throws if Web.config has no connection string for this server; the
                // throw lands in the catch below and yields -1.
                MySqlConnection conn = new MySqlConnection(CommonClass.getconnection("server=172.16.16.94;user id=root;database=his_db;Password=<db-password>"));
                MySqlCommand cmd = new MySqlCommand("sp_web_site_digispoc_data_insert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // Parameter names must match those the procedure declares, and each value is taken
                // from the posted model as is.
                cmd.Parameters.Add(new MySqlParameter("f_headerfrm", q.f_headerfrm));
                cmd.Parameters.Add(new MySqlParameter("f_name", q.f_name));
                cmd.Parameters.Add(new MySqlParameter("f_email", q.f_email));
                cmd.Parameters.Add(new MySqlParameter("f_phnno", q.f_phnno));
                cmd.Parameters.Add(new MySqlParameter("f_msgstatus", q.f_msgstatus));
                cmd.Parameters.Add(new MySqlParameter("f_Msg_content_if_yes", q.f_Msg_content_if_yes));
                cmd.Parameters.Add(new MySqlParameter("f_Source", q.f_Source));
                cmd.Parameters.Add(new MySqlParameter("f_Campaign", q.f_Campaign));
                cmd.Parameters.Add(new MySqlParameter("f_Medium", q.f_Medium));
                cmd.Parameters.Add(new MySqlParameter("f_URL", q.f_URL));
                cmd.Parameters.Add(new MySqlParameter("f_Dept", q.f_Dept));
                cmd.Parameters.Add(new MySqlParameter("f_loc", q.f_loc));
                cmd.Parameters.Add(new MySqlParameter("f_Org", q.f_Org));
                cmd.Parameters.Add(new MySqlParameter("f_country", q.f_country));
                cmd.Parameters.Add(new MySqlParameter("f_state", q.f_state));
                cmd.Parameters.Add(new MySqlParameter("f_city", q.f_city));
                cmd.Parameters.Add(new MySqlParameter("f_speciality", q.f_speciality));
                cmd.Parameters.Add(new MySqlParameter("f_pastvisited", q.f_pastvisited));
                cmd.Parameters.Add(new MySqlParameter("f_Formname", q.f_Formname));
                cmd.Parameters.Add(new MySqlParameter("f_age", q.f_age));
                cmd.Parameters.Add(new MySqlParameter("f_procedure", q.f_procedure));
                cmd.Parameters.Add(new MySqlParameter("f_Designation", q.f_Designation));
                cmd.Parameters.Add(new MySqlParameter("f_Activitycodes", q.f_Activitycodes));

                // A null f_Activitycodes is not equal to the empty string, so it takes this first
                // branch. Both branches run the procedure once and map the count the same way.
                if (q.f_Activitycodes != "")
                {
                    conn.Open();
                    int count= cmd.ExecuteNonQuery();
                    conn.Close();
                    // Only exactly one affected row counts as success; for example a count of 0 or
                    // 2 gives -1.
                    if (count == 1)
                    {
                        q.ReturnStatus = 1;
                    }
                    else
                    {
                        q.ReturnStatus = -1;
                    }
                }
                else
                {
                    q.f_Activitycodes = "";
                    conn.Open();
                    int count = cmd.ExecuteNonQuery();
                    conn.Close();
                    if (count == 1)
                    {
                        q.ReturnStatus = 1;
                    }
                    else
                    {
                        q.ReturnStatus = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are written to trace output and reported only through ReturnStatus, and
                // the caller still receives its own model back.
                System.Diagnostics.Trace.TraceError(ex.ToString());
                q.ReturnStatus = -1;
            }
            return q;
        }
    }
}
