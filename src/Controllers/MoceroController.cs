/*
 * Returns every row of the item_master table as a list of MoceroModel objects, copying nine text
 * columns whose database names contain spaces into underscore-named properties. Unlike the License
 * endpoints, it rethrows errors, so a failed query reaches the caller as an error response rather
 * than an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using OnlineModel;
using System.Data;
using MySql.Data.MySqlClient;
using System.Net.Http.Headers;
using System.Web.Http.Controllers;
using System.Net.NetworkInformation;
using System.Web.Hosting;
using System.DirectoryServices;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Net.Mime;
using Newtonsoft.Json;
using System.Web.Http.Cors;

namespace EVVOTEC.Controllers
{
    public class MoceroController : ApiController
    {
        /// <summary>
        /// Takes a MoceroModel parameter but never reads it; the whole table is returned with no
        /// filter or paging.
        /// </summary>
        [HttpPost]
        [Route("api/Mocero/Get_Item_Master_for_Mocero")]
        [ActionName("CurrentMonth")]

        public List<MoceroModel> Get_Item_Master_for_Mocero(MoceroModel q)
        {
            List<MoceroModel> Return_Data = new List<MoceroModel>();

            // Created outside the try. Fill opens and closes it, so the Close call below finds it
            // already closed.
            MySqlConnection Connection = new MySqlConnection(CommonClass.getconnection("server=10.10.1.72;user id=root;database=revenue_details"));
            try
            {
                DataTable dt = new DataTable();
                MySqlCommand Command = new MySqlCommand("SELECT * from item_master ", Connection);
                MySqlDataAdapter da = new MySqlDataAdapter(Command);
                DataSet ds = new DataSet();
                da.Fill(ds, "item_master");
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    MoceroModel tem = new MoceroModel ();
                    
                    tem.CATEGORY = dt.Rows[i]["CATEGORY"].ToString();
                    // Column names with spaces, such as PRODUCT TYPE, must match item_master
                    // exactly; a missing column makes the DataRow indexer throw ArgumentException,
                    // which is rethrown.
                    tem.PRODUCT_TYPE = dt.Rows[i]["PRODUCT TYPE"].ToString();
                    tem.ITEM_CODE = dt.Rows[i]["ITEM CODE"].ToString();
                    tem.ITEM_NAME = dt.Rows[i]["ITEM NAME"].ToString();
                    tem.GENERIC_NAME = dt.Rows[i]["GENERIC NAME"].ToString();
                    tem.MANUFACTURER_NAME = dt.Rows[i]["MANUFACTURER NAME"].ToString();
                    tem.ITEM_STATUS = dt.Rows[i]["ITEM STATUS"].ToString();
                    tem.CONSIGNMENT_TYPE = dt.Rows[i]["CONSIGNMENT TYPE"].ToString();
                    tem.SATELLITE_LOCATION_NAME = dt.Rows[i]["SATELLITE LOCATION NAME"].ToString();
                    
                    Return_Data.Add(tem);
                }
                Connection.Close();

            }
            catch (Exception ex)
            {
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
            return Return_Data;
        }
    }
}
