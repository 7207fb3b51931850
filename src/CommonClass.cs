using System.Web;
using System.Data.SqlClient;

namespace OnlineModel
{
    public class CommonClass
    {
        public static string getconnection()
        {
            string connectstring = @"server=10.10.1.16;user id=root;database=helpdesk_it";
            return connectstring;

        }

        public static string getconnection_72_Server()
        {
            string connectstring = @"server=10.10.25.72;user id=root;database=helpdesk_it";
            return connectstring;
        }

    }
}
