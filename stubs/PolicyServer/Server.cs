// Stand-in for the PolicyServer (see Program.cs): the HTTPS front and the enterprise it holds.
// Each call is a POST to ".../Admin.asmx/SEGMENT[/ID]?action=ACTION&..." with a JSON body; the
// method marked [Action("SEGMENT/ACTION")] answers it, and its result goes back as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using CydaNia.Client.Admin.Communications;

namespace PolicyServer
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// One call: the path after Admin.asmx, its query, the JSON body and the caller's headers.
    /// </summary>
    public class Request
    {
        public string[] Segments;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public string Body;
        public string UserID;
        public string DeviceID;
        public string ClientName;
        public string RemoteAddress;

        /// <summary>The segment after the first one ("/policy/12": "12"), or null.</summary>
        public string Id
        {
            get { return Segments.Length > 1 ? Segments[1] : null; }
        }

        public T BodyAs<T>()
        {
            return TMEEClient.ConvertFromJson<T>(Body);
        }
    }

    public partial class Server
    {
        private readonly Dictionary<string, MethodInfo> actions = new Dictionary<string, MethodInfo>();
        private HttpListener listener;
        private Thread thread;
        private readonly string tlsFolder;

        /// <summary>
        /// Reads the seed file: one "key value..." line each, '#' starts a comment.
        ///   enterprise NAME INDEX
        ///   admin USERID PASSWORD [CERTIFICATE-FILE]   (a certificate file is relative to the seed)
        /// </summary>
        public Server(string seedFile)
        {
            foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ActionAttribute action = (ActionAttribute)Attribute.GetCustomAttribute(method, typeof(ActionAttribute));
                if (action != null)
                    actions[action.Name] = method;
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(seedFile));
            tlsFolder = Path.Combine(folder, "tls");
            foreach (string line in File.ReadAllLines(seedFile))
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                if (words[0] == "enterprise")
                {
                    EnterpriseName = words[1];
                    EnterpriseIndex = int.Parse(words[2]);
                }
                else if (words[0] == "admin")
                {
                    Admin admin = new Admin { UserID = words[1], Password = words[2] };
                    if (words.Length > 3)
                        admin.Certificate = File.ReadAllBytes(Path.Combine(folder, words[3]));
                    Admins[admin.UserID] = admin;
                }
            }
        }

        public string EnterpriseName { get; private set; }

        public int EnterpriseIndex { get; private set; }

        /// <summary>The enterprise's administrators by user ID.</summary>
        public Dictionary<string, Admin> Admins = new Dictionary<string, Admin>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// For an https prefix, Mono's HttpListener takes the certificate and key (made by tls.sh
        /// beside the seed file) from its own folder, named after the port.
        /// </summary>
        public void Start(string prefix)
        {
            Uri uri = new Uri(prefix);
            if (uri.Scheme == Uri.UriSchemeHttps)
            {
                string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
                Directory.CreateDirectory(store);
                foreach (string extension in new[] { ".cer", ".pvk" })
                    File.Copy(Path.Combine(tlsFolder, "server" + extension), Path.Combine(store, uri.Port + extension), true);
            }
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        /// <summary>
        /// Answers one call at a time, so the enterprise needs no locking.
        /// </summary>
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    try
                    {
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest http = context.Request;
            string path = http.Url.AbsolutePath;
            int asmx = path.IndexOf(".asmx", StringComparison.OrdinalIgnoreCase);
            if (asmx >= 0)
                path = path.Substring(asmx + ".asmx".Length);
            Request request = new Request();
            request.Segments = path.Trim('/').Split('/');
            foreach (string key in http.QueryString.AllKeys)
                if (key != null)
                    request.Query[key.ToLowerInvariant()] = http.QueryString[key];
            using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
                request.Body = reader.ReadToEnd();
            request.UserID = http.Headers["UserID"];
            request.DeviceID = http.Headers["DeviceID"];
            request.ClientName = http.Headers["ClientName"];
            request.RemoteAddress = http.RemoteEndPoint.Address.ToString();

            string action;
            request.Query.TryGetValue("action", out action);
            string name = action == null ? request.Segments[0] : request.Segments[0] + "/" + action;
            MethodInfo method;
            HttpListenerResponse response = context.Response;
            if (!actions.TryGetValue(name.ToLowerInvariant(), out method))
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            object result = method.Invoke(this, new object[] { request });
            byte[] body = Encoding.UTF8.GetBytes(TMEEClient.ConvertToJson(result, result == null ? typeof(object) : result.GetType()));
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        [Action("connect")]
        private object Connect(Request request)
        {
            return true;
        }
    }

    public class Admin
    {
        public string UserID;
        public string Password;
        public byte[] Certificate;
    }
}
