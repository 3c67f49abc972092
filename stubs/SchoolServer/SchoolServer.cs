// Stand-in for the school's SOAP web services (UserService.svc, AdministrativeService.svc, ...): SOAP 1.1 document/literal over HttpListener on loopback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace SchoolStandIn
{
    /// <summary>
    /// Serves SOAP 1.1 requests over HttpListener by reflection over the generated client proxies:
    /// each SoapHttpClientProtocol subclass in the proxy assembly is a service named by its type
    /// name, implemented by a class in this namespace named after it plus "Handlers" and built with
    /// the shared School. Start loads the data, listens at BaseUrl and runs a background loop that
    /// hands each request to the thread pool. Serve takes the service from the last URL path
    /// segment and the method from the first element inside the SOAP Body, while FindOp builds and
    /// caches serializers from the proxy method's SOAP attributes. Call binds handler parameters by
    /// name, ignoring case, and runs every handler under a lock on State; faults return status 500.
    /// </summary>
    public class SchoolServer
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Op> ops = new Dictionary<string, Op>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Type> services = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, object> handlers = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public School State { get; }
        public string BaseUrl { get; }
        public Action<string> Log = s => { };

        class Op
        {
            public MethodInfo Proxy, Impl;
            public object Handler;
            public XmlSerializer In, Out;
            public ParameterInfo[] Params;
        }

        SchoolServer(string baseUrl, School state)
        {
            BaseUrl = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
            State = state;
            foreach (var t in typeof(VelbeTix.UserService).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(SoapHttpClientProtocol))))
            {
                services[t.Name] = t;
                var h = Type.GetType(typeof(SchoolServer).Namespace + "." + t.Name + "Handlers");
                if (h != null)
                {
                    handlers[t.Name] = Activator.CreateInstance(h, state);
                }
            }
        }

        public static SchoolServer Start(string baseUrl, string dataFile = null)
        {
            var server = new SchoolServer(baseUrl, School.Load(dataFile));
            server.listener.Prefixes.Add(server.BaseUrl);
            server.listener.Start();
            new Thread(server.Loop) { IsBackground = true, Name = "SchoolServer" }.Start();
            return server;
        }

        public void Stop()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>Web methods of the proxies that have no implementation here (for checking coverage).</summary>
        public IEnumerable<string> Unimplemented()
        {
            foreach (var s in services)
            {
                foreach (var m in ProxyMethods(s.Value))
                {
                    var op = FindOp(s.Key, ElementName(m));
                    if (op.Impl == null)
                    {
                        yield return s.Key + "." + m.Name;
                    }
                    else
                    {
                        foreach (var p in op.Impl.GetParameters().Where(p => !op.Params.Any(q => string.Equals(q.Name, p.Name, StringComparison.OrdinalIgnoreCase))))
                        {
                            yield return s.Key + "." + m.Name + ": no parameter " + p.Name;
                        }
                    }
                }
            }
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        static IEnumerable<MethodInfo> ProxyMethods(Type proxy)
        {
            return proxy.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.GetCustomAttribute<SoapDocumentMethodAttribute>() != null);
        }

        static string ElementName(MethodInfo m)
        {
            var a = m.GetCustomAttribute<SoapDocumentMethodAttribute>();
            return string.IsNullOrEmpty(a.RequestElementName) ? m.Name : a.RequestElementName;
        }

        Op FindOp(string service, string element)
        {
            lock (ops)
            {
                Op op;
                if (ops.TryGetValue(service + "/" + element, out op))
                {
                    return op;
                }
                Type proxy;
                if (!services.TryGetValue(service, out proxy))
                {
                    return null;
                }
                var pm = ProxyMethods(proxy).FirstOrDefault(m => ElementName(m) == element);
                if (pm == null)
                {
                    return null;
                }
                op = new Op { Proxy = pm, Params = pm.GetParameters() };
                object h;
                if (handlers.TryGetValue(service, out h))
                {
                    op.Handler = h;
                    op.Impl = h.GetType().GetMethod(pm.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                var a = pm.GetCustomAttribute<SoapDocumentMethodAttribute>();
                var importer = new XmlReflectionImporter();
                var inM = new List<XmlReflectionMember>();
                var outM = new List<XmlReflectionMember>();
                if (pm.ReturnType != typeof(void))
                {
                    outM.Add(new XmlReflectionMember { MemberName = pm.Name + "Result", MemberType = pm.ReturnType, IsReturnValue = true, XmlAttributes = new XmlAttributes(pm.ReturnTypeCustomAttributes) });
                }
                foreach (var p in op.Params)
                {
                    var m = new XmlReflectionMember { MemberName = p.Name, MemberType = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType, XmlAttributes = new XmlAttributes(p) };
                    if (!p.IsOut)
                    {
                        inM.Add(m);
                    }
                    if (p.ParameterType.IsByRef)
                    {
                        outM.Add(m);
                    }
                }
                bool wrapped = a.ParameterStyle != SoapParameterStyle.Bare;
                var maps = new XmlMapping[]
                {
                    importer.ImportMembersMapping(element, a.RequestNamespace, inM.ToArray(), wrapped),
                    importer.ImportMembersMapping(string.IsNullOrEmpty(a.ResponseElementName) ? pm.Name + "Response" : a.ResponseElementName, a.ResponseNamespace, outM.ToArray(), wrapped)
                };
                var sers = XmlSerializer.FromMappings(maps);
                op.In = sers[0];
                op.Out = sers[1];
                ops[service + "/" + element] = op;
                return op;
            }
        }

        /// <summary>Calls the implementation, binding its parameters to the web method's by name; out values go back by name, with their Specified flags set.</summary>
        object Call(Op op, object[] args)
        {
            var hp = op.Impl.GetParameters();
            var hargs = new object[hp.Length];
            int[] idx = hp.Select(p => Array.FindIndex(op.Params, q => string.Equals(q.Name, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
            for (int i = 0; i < hp.Length; i++)
            {
                var t = hp[i].ParameterType.IsByRef ? hp[i].ParameterType.GetElementType() : hp[i].ParameterType;
                var v = idx[i] < 0 || hp[i].IsOut ? null : args[idx[i]];
                var u = Nullable.GetUnderlyingType(t) ?? t;
                hargs[i] = v == null ? (t.IsValueType && u == t ? Activator.CreateInstance(t) : null) : u.IsInstanceOfType(v) ? v : Convert.ChangeType(v, u);
            }
            object result;
            lock (State)
            {
                result = op.Impl.Invoke(op.Handler, hargs);
            }
            for (int i = 0; i < hp.Length; i++)
            {
                if (hp[i].ParameterType.IsByRef && idx[i] >= 0)
                {
                    args[idx[i]] = hargs[i];
                    int s = Array.FindIndex(op.Params, q => q.Name == op.Params[idx[i]].Name + "Specified");
                    if (s >= 0)
                    {
                        args[s] = true;
                    }
                }
            }
            return result;
        }

        void Serve(HttpListenerContext ctx)
        {
            string service = Path.GetFileNameWithoutExtension(ctx.Request.Url.AbsolutePath.TrimEnd('/'));
            string method = "?";
            if (service == "ip")
            {
                // Stands in for the public address echo the app asks at sign-in (the ip_lookup_url setting).
                byte[] address = Encoding.ASCII.GetBytes(ctx.Request.RemoteEndPoint.Address + "\n");
                ctx.Response.OutputStream.Write(address, 0, address.Length);
                ctx.Response.Close();
                return;
            }
            try
            {
                var body = new MemoryStream();
                ctx.Request.InputStream.CopyTo(body);
                body.Position = 0;
                using (var reader = XmlReader.Create(body))
                {
                    if (!reader.ReadToFollowing("Body", SoapNs))
                    {
                        throw new SoapException("No SOAP body", SoapException.ClientFaultCode);
                    }
                    reader.Read();
                    reader.MoveToContent();
                    method = reader.LocalName;
                    var op = FindOp(service, method);
                    if (op == null || op.Impl == null)
                    {
                        throw new SoapException((op == null ? "Unknown web method " : "Web method not implemented by the stand-in ") + service + "." + method, SoapException.ClientFaultCode);
                    }
                    var inVals = (object[])op.In.Deserialize(reader);
                    var args = new object[op.Params.Length];
                    int k = 0;
                    for (int i = 0; i < args.Length; i++)
                    {
                        args[i] = op.Params[i].IsOut ? null : inVals[k++];
                    }
                    object result = Call(op, args);
                    var outVals = new List<object>();
                    if (op.Proxy.ReturnType != typeof(void))
                    {
                        outVals.Add(result);
                    }
                    for (int i = 0; i < args.Length; i++)
                    {
                        if (op.Params[i].ParameterType.IsByRef)
                        {
                            outVals.Add(args[i]);
                        }
                    }
                    Log(service + "." + method);
                    Reply(ctx, 200, w => op.Out.Serialize(w, outVals.ToArray()));
                }
            }
            catch (Exception ex)
            {
                var e = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Log(service + "." + method + " fault: " + e.Message);
                var se = e as SoapException;
                Reply(ctx, 500, w =>
                {
                    w.WriteStartElement("soap", "Fault", SoapNs);
                    w.WriteElementString("faultcode", "", "soap:" + (se != null && se.Code == SoapException.ClientFaultCode ? "Client" : "Server"));
                    w.WriteElementString("faultstring", "", e.Message);
                    w.WriteEndElement();
                });
            }
        }

        static void Reply(HttpListenerContext ctx, int status, Action<XmlWriter> writeBody)
        {
            try
            {
                var ms = new MemoryStream();
                using (var w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("soap", "Envelope", SoapNs);
                    w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                    w.WriteStartElement("soap", "Body", SoapNs);
                    writeBody(w);
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.ContentLength64 = ms.Length;
                ctx.Response.OutputStream.Write(ms.GetBuffer(), 0, (int)ms.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        [DllImport("libc", SetLastError = true)]
        static extern int readlink(string path, byte[] buf, int size);

        /// <summary>The base URL: the first argument, else the app's service_url string resource.</summary>
        public static string ServiceUrl(string[] args)
        {
            if (args.Length > 0)
            {
                return args[0];
            }
            var dir = Path.GetDirectoryName(typeof(SchoolServer).Assembly.Location);
            foreach (var f in new[] { Path.Combine(dir, "Resources/values/strings.xml"), Path.Combine(dir, "../../../../src/ParentPlus_Android/Resources/values/strings.xml") })
            {
                if (File.Exists(f))
                {
                    var url = XDocument.Load(f).Root.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == "service_url");
                    if (url != null)
                    {
                        return url.Value.Trim();
                    }
                }
            }
            return "http://127.0.0.1:5390/";
        }

        /// <summary>Runs until SIGTERM, or until standard input closes when it is a pipe.</summary>
        public static int Main(string[] args)
        {
            var url = ServiceUrl(args);
            var server = Start(url, args.Length > 1 ? args[1] : null);
            server.Log = s => Console.Error.WriteLine("[school] " + s);
            Console.Error.WriteLine("[school] listening on " + server.BaseUrl);
            foreach (var m in server.Unimplemented())
            {
                Console.Error.WriteLine("[school] not implemented: " + m);
            }
            var buf = new byte[256];
            int n = readlink("/proc/self/fd/0", buf, buf.Length);
            if (n > 0 && Encoding.ASCII.GetString(buf, 0, n).StartsWith("pipe:"))
            {
                Console.In.ReadToEnd();
                server.Stop();
                return 0;
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
