using System.Web;
using System.Data.SqlClient;
using System.Configuration;
using System.Data.Common;

namespace OnlineModel
{
    public class CommonClass
    {
        /// <summary>
        /// Resolves through the Web.config entry named after the server in this literal. A missing
        /// entry throws ConfigurationErrorsException.
        /// </summary>
        public static string getconnection()
        {
            string connectstring = getconnection(@"server=10.10.1.16;user id=root;database=helpdesk_it");
            return connectstring;

        }

        public static string getconnection_72_Server()
        {
            string connectstring = getconnection(@"server=10.10.25.72;user id=root;database=helpdesk_it");
            return connectstring;
        }

        // A connection string written for a fixed server (server=... or Data Source=...) keeps its database and
        // options; server, user and password come from the Web.config connection string named after that server.
        public static string getconnection(string connectstring)
        {
            DbConnectionStringBuilder literal = new DbConnectionStringBuilder();
            literal.ConnectionString = connectstring;
            // Keys compare case-insensitively, so Server= and SERVER= both match. A literal with
            // neither server nor Data Source throws here, before the Web.config lookup runs.
            string server = literal.ContainsKey("server") ? literal["server"].ToString() : literal["Data Source"].ToString();
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[server.Trim()];
            if (setting == null)
            {
                throw new ConfigurationErrorsException("No connection string in Web.config for server " + server);
            }
            DbConnectionStringBuilder mapped = new DbConnectionStringBuilder();
            mapped.ConnectionString = setting.ConnectionString;
            // Removed before the merge so a password written in the literal never reaches the
            // result. Only the Web.config entry can supply one.
            literal.Remove("password");
            // Every key of the Web.config entry overwrites the literal's, including database when
            // the entry sets one. Example: literal server=A;database=incident with entry
            // server=B;user id=app;password=p gives server B, user app, password p, database
            // incident.
            foreach (string key in mapped.Keys)
            {
                literal[key] = mapped[key];
            }
            return literal.ConnectionString;
        }

        // A mail server named in the code (host and port) is reached at the host:port that the Web.config
        // appSetting named after that host gives.
        public static System.Net.Mail.SmtpClient getsmtpclient(string host, int port)
        {
            string setting = ConfigurationManager.AppSettings[host];
            if (setting == null)
            {
                throw new ConfigurationErrorsException("No appSetting in Web.config for mail server " + host);
            }
            // The setting must read host:port, e.g. relay:25. Without a colon mapped[1] throws
            // IndexOutOfRangeException, and a non-numeric port throws FormatException.
            string[] mapped = setting.Split(':');
            return new System.Net.Mail.SmtpClient(mapped[0], int.Parse(mapped[1]));
        }

    }
}
