// Stand-in for the framework's System.DirectoryServices (Mono's throws NotImplementedException from
// DirectoryEntry.NativeObject): only what the site calls. The bind goes to the LDAP server the entry's path names.
using System.Runtime.InteropServices;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    public class DirectoryEntry
    {
        readonly string path, username, password;

        public DirectoryEntry(string path, string username, string password)
        {
            this.path = path;
            this.username = username;
            this.password = password;
        }

        // Binds to the host and port of the path (LDAP://host:port/...) as the entry's user; throws
        // DirectoryServicesCOMException when the server can't be reached or refuses the login.
        public object NativeObject
        {
            get
            {
                Uri uri = new Uri(path);
                LdapConnection connection = new LdapConnection();
                try
                {
                    connection.Connect(uri.Host, uri.Port == -1 ? LdapConnection.DEFAULT_PORT : uri.Port);
                    connection.Bind(LdapConnection.Ldap_V3, username, password);
                    return connection;
                }
                catch (LdapException e)
                {
                    throw new DirectoryServicesCOMException(e.Message, e.ResultCode);
                }
                finally
                {
                    if (connection.Connected) connection.Disconnect();
                }
            }
        }
    }

    public class DirectoryServicesCOMException : COMException
    {
        public DirectoryServicesCOMException(string message, int errorCode) : base(message, errorCode)
        {
        }
    }
}
