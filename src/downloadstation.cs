/*
 * Downloads weather files over HTTP into the current working directory. setfile and setpic choose
 * the names first. downloadf saves the station file under its own name, downloadpic always saves
 * as pic.jpg, and downloadradar always saves a fixed image as radar.gif.
 */
using System;
using System.Net;

namespace weather
{
    public class download
    {
        
        public string file = "";
        public string path = "http://www.weather.gov/xml/current_obs/";
        public string picp = "http://weather.gov/weather/images/fcicons/";
        public string pic = "";
        public string radar = "http://radar.weather.gov/Conus/Loop/NatLoop_Small.gif";
        public void setfile(string fle)
        {
            file = fle;
        }
        public void setpic(string pc)
        {
            pic = pc;
        }

        public void downloadf()
        {
            WebClient client = new WebClient();
            // An empty name skips the request; existing local copies are overwritten.
            if (file == "")
                return;
            client.DownloadFile(path + file, Environment.CurrentDirectory + "/" + file);
        }
        public void downloadpic()
        {
            WebClient client = new WebClient();
            if (pic == "")
                return;
            client.DownloadFile(picp + pic, Environment.CurrentDirectory + "/" + "pic.jpg");
        }
        public void downloadradar()
        {
            WebClient client = new WebClient();
            client.DownloadFile(radar, Environment.CurrentDirectory + "/" + "radar.gif");
        }
    }
}
