// Stand-in for the framework's System.DirectoryServices (Mono's throws NotImplementedException from
// DirectoryEntry.NativeObject): only what the site calls. The bind goes to the LDAP server the entry's path names,
// as one LDAP simple bind request over a plain socket (Mono's Novell.Directory.Ldap reads on a thread of its own
// that can end the whole process when the connection is closed under it).
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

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
                int resultCode;
                try
                {
                    using (TcpClient client = new TcpClient(uri.Host, uri.Port == -1 ? 389 : uri.Port))
                    {
                        NetworkStream stream = client.GetStream();
                        // BindRequest: SEQUENCE { messageID 1, [APPLICATION 0] { version 3, name, [0] simple password } }
                        byte[] request = Ber(0x30, Ber(0x02, new byte[] { 1 }), Ber(0x60, Ber(0x02, new byte[] { 3 }),
                            Ber(0x04, Encoding.UTF8.GetBytes(username ?? "")), Ber(0x80, Encoding.UTF8.GetBytes(password ?? ""))));
                        stream.Write(request, 0, request.Length);
                        // BindResponse: SEQUENCE { messageID, [APPLICATION 1] { resultCode ENUMERATED, ... } }
                        stream.ReadByte();
                        byte[] response = new BinaryReader(stream).ReadBytes(Length(stream));
                        MemoryStream content = new MemoryStream(response);
                        content.ReadByte();
                        int idLength = Length(content);
                        content.Position += idLength;
                        content.ReadByte();
                        Length(content);
                        content.ReadByte();
                        Length(content);
                        resultCode = content.ReadByte();
                    }
                }
                catch (Exception e) when (e is SocketException || e is IOException)
                {
                    throw new DirectoryServicesCOMException(e.Message, 81);
                }
                if (resultCode != 0) throw new DirectoryServicesCOMException("LDAP bind refused, result code " + resultCode, resultCode);
                return uri;
            }
        }

        static byte[] Ber(byte tag, params byte[][] parts)
        {
            byte[] content = parts.SelectMany(p => p).ToArray();
            byte[] length = content.Length < 0x80 ? new[] { (byte)content.Length }
                : new byte[] { 0x82, (byte)(content.Length >> 8), (byte)content.Length };
            return new[] { tag }.Concat(length).Concat(content).ToArray();
        }

        static int Length(Stream stream)
        {
            int first = stream.ReadByte(), length = first & 0x7f;
            if (first < 0) throw new IOException("the LDAP server closed the connection");
            if (first < 0x80) return length;
            int value = 0;
            for (int i = 0; i < length; i++) value = (value << 8) | stream.ReadByte();
            return value;
        }
    }

    public class DirectoryServicesCOMException : COMException
    {
        public DirectoryServicesCOMException(string message, int errorCode) : base(message, errorCode)
        {
        }
    }
}
