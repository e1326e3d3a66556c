/*
 * Base class that gives every test its own working folder and HTTP stub, plus helpers to write and
 * read ini.xml, copy stub data, and reach controls or private fields. Parallel runs are switched
 * off because the current directory and WebRequest.DefaultWebProxy are shared by the whole
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace weather.Tests
{
    // Each test works in a fresh temp folder made current, with stubs/server.py serving on a free port
    // from that folder as WebRequest.DefaultWebProxy.
    public abstract class Workspace : IDisposable
    {
        protected static readonly string stubs = Path.Combine(root(), "stubs");
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a new random folder.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Process server;

        protected Workspace() : this(stubs) { }

        protected Workspace(string from)
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            // server.py is taken from the chosen stubs folder but runs with the temp folder as its
            // working directory. Its first stdout line is the port, and ReadLine blocks until that
            // line is printed.
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(from, "server.py") + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir });
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.StandardOutput.ReadLine());
        }

        // A copy of stubs/ whose update server names the given version, or has none (null).
        protected static string stubsWith(string version)
        {
            string copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(copy, "data"));
            File.Copy(Path.Combine(stubs, "server.py"), Path.Combine(copy, "server.py"));
            foreach (string file in Directory.GetFiles(Path.Combine(stubs, "data")))
                File.Copy(file, Path.Combine(copy, "data", Path.GetFileName(file)));
            if (version == null)
                File.Delete(Path.Combine(copy, "data", "getv.html"));
            else
                File.WriteAllText(Path.Combine(copy, "data", "getv.html"), version);
            return copy;
        }

        /// <summary>
        /// Walks up from the test binaries' folder until a parent contains stubs.
        /// </summary>
        private static string root()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(d, "stubs")))
                d = Path.GetDirectoryName(d);
            return d;
        }

        protected static void ini(string name, string system, string zip)
        {
            File.WriteAllText("ini.xml", "<ini><name>" + name + "</name><system>" + system + "</system><zip>" + zip + "</zip></ini>");
        }

        protected static string read(string element)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load("ini.xml");
            return doc.SelectSingleNode("ini/" + element).InnerText;
        }

        protected static void copy(string file)
        {
            File.Copy(Path.Combine(stubs, "data", file), file);
        }

        protected static T find<T>(Form form, string name) where T : Control
        {
            // Find also searches nested controls, and the first match is taken.
            return (T)form.Controls.Find(name, true)[0];
        }

        protected static T field<T>(object owner, string name)
        {
            // Reads a non-public instance field by name, for members such as notifyIcon1 that are
            // not controls.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public void Dispose()
        {
            // The server is killed and awaited before the next test starts its own.
            server.Kill();
            server.WaitForExit();
        }
    }
}
