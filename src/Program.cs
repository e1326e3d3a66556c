/*
 * Starts the Windows Forms application and sends unhandled exceptions to a plain-text debug.log.
 * Main installs two handlers, runs the setup form in its own message loop and, once that form
 * closes, runs MainForm in a second loop. Both handlers write a framed block through debug. The
 * UI-thread handler then closes the application, while the AppDomain handler first empties the
 * log, uploads the new block through errormail and ends the process.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Web;
using System.Net;

namespace weather
{
    internal sealed class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            


            // This must run before any form or control is created. With CatchException, exceptions
            // on the UI thread raise Application.ThreadException instead of ending the process.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The two ohno overloads split the work: this one sees UI-thread exceptions, and the
            // AppDomain one sees exceptions from other threads.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(ohno);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ohno);
            setup t = new setup();
            if (t != null && !t.IsDisposed)
            {
                Application.Run(t);
            }
     
            Application.Run(new MainForm());
        }
        /// <summary>
        /// Appends to whatever debug.log already holds, so earlier blocks stay in the file. If
        /// logging itself throws, the catch shows that message and Application.Exit is skipped.
        /// </summary>
        private static void ohno(object sender, System.Threading.ThreadExceptionEventArgs e){
            try
            {
                Exception ex = e.Exception;
                if (ex != null)
                {
                    debug("", 1);
                    debug(ex.Message, 0);
                    debug(ex.Source, 0);
                    debug(ex.StackTrace, 0);
                    debug(ex.TargetSite.Attributes.ToString(), 0);
                    debug("", 2);
                    MessageBox.Show("An error has occurred.\nA log of this error has been created named debug.log.\nPlease send it to support@mailhost.example");
                    Application.Exit();
                }
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.Message);
            }
        }
        private static void ohno(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject can be any object; when it is not an Exception the cast gives
                // null and nothing is logged.
                Exception ex = e.ExceptionObject as Exception;
                // Opening without append truncates debug.log, so the upload carries only this
                // crash.
                StreamWriter sw = new StreamWriter("debug.log", false, Encoding.ASCII);
                sw.Close();
                if (ex != null)
                {
                    debug("", 1);
                    debug(ex.Message, 0);
                    debug(ex.Source, 0);
                    debug(ex.StackTrace, 0);
                    debug(ex.TargetSite.Attributes.ToString(), 0);
                    debug("", 2);
                    errormail();
                    MessageBox.Show("An error has occurred.\nA log of this error has been created named debug.log.\nPlease wait for an update of this program for this error to cease.\nTo make sure this is not a one time event please restart Light Rain after you read this message.\nThis program will now exit.");
                    Environment.Exit(1);
                }
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.Message);
            }
        }
        /// <summary>
        /// startend 1 writes the header, 2 writes the footer, and 0 writes "time: message". The
        /// message is ignored for 1 and 2. The file is opened and closed on each call, so every
        /// entry is on disk before the next.
        /// </summary>
        public static void debug(String message, int startend)
        {
            int proceed = 1;
            if (proceed == 1)
            {
                StreamWriter sw = new StreamWriter("debug.log", true, Encoding.ASCII);
                if (startend == 1)
                {
                    sw.WriteLine("");
                    sw.WriteLine("-------------Debug Log-------------");
                    sw.WriteLine(DateTime.Now);
                    sw.WriteLine("-----------------------------------");
                    sw.WriteLine("|                                 |");
                }
                else if (startend == 2)
                {
                    sw.WriteLine("|                                 |");
                    sw.WriteLine("-----------End Debug Log-----------");
                    sw.WriteLine(DateTime.Now);
                    sw.WriteLine("-----------------------------------");
                    sw.WriteLine("");
                }
                else if (startend == 0)
                {
                    sw.Write(DateTime.Now + ": ");
                    sw.WriteLine(message);
                }
                sw.Close();
            }
        }
        
        /// <summary>
        /// Reads the whole log, URL-encodes it and sends it as a query parameter of one GET
        /// request. Returns true when the reply has any bytes; file or network errors throw to the
        /// caller.
        /// </summary>
        public static bool errormail()
        {
            WebClient client = new WebClient();
            StreamReader log = new StreamReader("debug.log");
            string logs = (log.ReadToEnd());
            logs = HttpUtility.UrlEncode(logs);
            byte[] response = client.DownloadData("http://crashlogs.example/?name=LR0405&log=" + logs);
            if(response.Length != 0)
                return true;
            else
                return false;
        }
    }
}
