using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;


namespace xml
{
    /// <summary>
    /// main xml file parser.
    /// </summary>
    public class parse
    {
        /// <summary>
        /// Shared by every call, and kept at 41 rows or more so callers can read fixed rows such as
        /// 35.
        /// </summary>
        private static string[,] weather = new string[41, 2];
        /// <summary>
        /// Parses main xml file and returns it in a string[,] format.
        /// </summary>
        /// <param name="file">The main xml file.</param>
        /// <returns>The associate lines in the file in string[,] format.</returns>

        public static string[,] Main(String file, int type)
        {


            // A missing file returns the array from the last call unchanged, or 41 empty rows on
            // the first call.
            if (!System.IO.File.Exists(file))
            {
                MessageBox.Show("Error. Cannot find main xml file");
                return weather;
            }

            file = System.Environment.CurrentDirectory + "/" + file;
            XmlDocument doc = new XmlDocument();
            doc.Load(file);

            XmlNodeList tagnames;
            // Type 1 reads the children of ini, any other type reads current_observation; only the
            // first matching element is used.
            if (type == 1)
            {
                tagnames = doc.GetElementsByTagName("ini");
            }
            else
            {
                tagnames = doc.GetElementsByTagName("current_observation");
            }
            XmlNodeList nodeList = tagnames[0].ChildNodes;
            // For example, 30 child nodes give 41 rows, and rows 30 to 40 stay null.
            weather = new string[Math.Max(41, nodeList.Count), 2];
            for (int count = 0; count < nodeList.Count; count++)
            {
                weather[count, 0] = nodeList[count].Name;
                weather[count, 1] = nodeList[count].InnerText;
            }
            return weather;
        }


    }
}
