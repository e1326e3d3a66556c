/*
 * Shows current weather observations in a window and keeps them fresh. The constructor reads the
 * station name from ini.xml, runs update once, fetches the radar image, checks for a newer
 * version, and then starts a five-second timer whose ticks rerun update. update downloads the
 * observation file through the shared download object, flattens it with parse.Main into name/value
 * rows, fetches the condition picture, and fills fifteen labels from strings that combine builds
 * for the chosen unit system. Minimizing hides the window behind a tray icon; a left click on the
 * icon shows a balloon summary, and its menu restores the window or exits.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Xml;
using xml;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace weather
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label weather_label;
		private System.Windows.Forms.Label windspeed_and_dir;
		private System.Windows.Forms.Label update_time;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label current_temp;
		private System.Windows.Forms.Label temp;
		private System.Windows.Forms.Label dewpoint;
		private System.Windows.Forms.Label feelslike;
		private System.Windows.Forms.Label humidity;
		private System.Windows.Forms.Label feelsliketemp;
		private System.Windows.Forms.Label humiditylabel;
		private System.Windows.Forms.Label dewpointtemp;
		private System.Windows.Forms.Label windspeedlabel;
		private System.Windows.Forms.Label visibility;
		private System.Windows.Forms.Label pressure;
		private System.Windows.Forms.Label visibilitylabel;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.Button ex;
		private System.Windows.Forms.Button mini;
		private System.Windows.Forms.Button opt;
		private System.Windows.Forms.Label location;
		private System.Windows.Forms.PictureBox pic;
		private System.Windows.Forms.Button radar;
		private System.Windows.Forms.PictureBox rad;

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		 private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.location = new System.Windows.Forms.Label();
			this.weather_label = new System.Windows.Forms.Label();
			this.opt = new System.Windows.Forms.Button();
			this.mini = new System.Windows.Forms.Button();
			this.ex = new System.Windows.Forms.Button();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.current_temp = new System.Windows.Forms.Label();
			this.temp = new System.Windows.Forms.Label();
			this.dewpoint = new System.Windows.Forms.Label();
			this.feelslike = new System.Windows.Forms.Label();
			this.humidity = new System.Windows.Forms.Label();
			this.windspeed_and_dir = new System.Windows.Forms.Label();
			this.update_time = new System.Windows.Forms.Label();
			this.feelsliketemp = new System.Windows.Forms.Label();
			this.humiditylabel = new System.Windows.Forms.Label();
			this.dewpointtemp = new System.Windows.Forms.Label();
			this.windspeedlabel = new System.Windows.Forms.Label();
			this.visibility = new System.Windows.Forms.Label();
			this.pressure = new System.Windows.Forms.Label();
			this.visibilitylabel = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.pic = new System.Windows.Forms.PictureBox();
			this.radar = new System.Windows.Forms.Button();
			this.rad = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rad)).BeginInit();
			this.SuspendLayout();
			// 
			// location
			// 
			this.location.AccessibleDescription = "";
			this.location.AccessibleName = "";
			this.location.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.location.Location = new System.Drawing.Point(2, 9);
			this.location.Name = "location";
			this.location.Size = new System.Drawing.Size(567, 30);
			this.location.TabIndex = 0;
			this.location.Tag = "";
			this.location.Text = "Location";
			this.location.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// weather_label
			// 
			this.weather_label.BackColor = System.Drawing.Color.Transparent;
			this.weather_label.Location = new System.Drawing.Point(24, 71);
			this.weather_label.Name = "weather_label";
			this.weather_label.Size = new System.Drawing.Size(163, 39);
			this.weather_label.TabIndex = 1;
			this.weather_label.Text = "1";
			// 
			// opt
			// 
			this.opt.Location = new System.Drawing.Point(486, 222);
			this.opt.Name = "opt";
			this.opt.Size = new System.Drawing.Size(75, 23);
			this.opt.TabIndex = 3;
			this.opt.Text = "Options";
			this.opt.UseVisualStyleBackColor = true;
			this.opt.Click += new System.EventHandler(openopt);
			// 
			// mini
			// 
			this.mini.Location = new System.Drawing.Point(486, 261);
			this.mini.Name = "mini";
			this.mini.Size = new System.Drawing.Size(75, 23);
			this.mini.TabIndex = 4;
			this.mini.Text = "Minimize";
			this.mini.UseVisualStyleBackColor = true;
			this.mini.Click += new System.EventHandler(minime);
			// 
			// ex
			// 
			this.ex.Location = new System.Drawing.Point(486, 302);
			this.ex.Name = "ex";
			this.ex.Size = new System.Drawing.Size(75, 23);
			this.ex.TabIndex = 5;
			this.ex.Text = "Exit";
			this.ex.UseVisualStyleBackColor = true;
			this.ex.Click += new System.EventHandler(exi);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Tag = "";
			this.notifyIcon1.MouseUp += new System.Windows.Forms.MouseEventHandler(balshow);
			// 
			// current_temp
			// 
			this.current_temp.BackColor = System.Drawing.Color.Transparent;
			this.current_temp.Location = new System.Drawing.Point(24, 110);
			this.current_temp.Name = "current_temp";
			this.current_temp.Size = new System.Drawing.Size(163, 38);
			this.current_temp.TabIndex = 6;
			this.current_temp.Text = "2";
			// 
			// temp
			// 
			this.temp.BackColor = System.Drawing.Color.Transparent;
			this.temp.Location = new System.Drawing.Point(24, 152);
			this.temp.Name = "temp";
			this.temp.Size = new System.Drawing.Size(163, 48);
			this.temp.TabIndex = 7;
			this.temp.Text = "3";
			// 
			// dewpoint
			// 
			this.dewpoint.BackColor = System.Drawing.Color.Transparent;
			this.dewpoint.Location = new System.Drawing.Point(24, 200);
			this.dewpoint.Name = "dewpoint";
			this.dewpoint.Size = new System.Drawing.Size(163, 45);
			this.dewpoint.TabIndex = 8;
			this.dewpoint.Text = "4";
			// 
			// feelslike
			// 
			this.feelslike.BackColor = System.Drawing.Color.Transparent;
			this.feelslike.Location = new System.Drawing.Point(24, 245);
			this.feelslike.Name = "feelslike";
			this.feelslike.Size = new System.Drawing.Size(163, 39);
			this.feelslike.TabIndex = 9;
			this.feelslike.Text = "5";
			// 
			// humidity
			// 
			this.humidity.BackColor = System.Drawing.Color.Transparent;
			this.humidity.Location = new System.Drawing.Point(193, 110);
			this.humidity.Name = "humidity";
			this.humidity.Size = new System.Drawing.Size(205, 42);
			this.humidity.TabIndex = 10;
			this.humidity.Text = "8";
			// 
			// windspeed_and_dir
			// 
			this.windspeed_and_dir.BackColor = System.Drawing.Color.Transparent;
			this.windspeed_and_dir.Location = new System.Drawing.Point(193, 158);
			this.windspeed_and_dir.Name = "windspeed_and_dir";
			this.windspeed_and_dir.Size = new System.Drawing.Size(205, 37);
			this.windspeed_and_dir.TabIndex = 11;
			this.windspeed_and_dir.Text = "9";
			// 
			// update_time
			// 
			this.update_time.BackColor = System.Drawing.Color.Transparent;
			this.update_time.Location = new System.Drawing.Point(193, 195);
			this.update_time.Name = "update_time";
			this.update_time.Size = new System.Drawing.Size(139, 50);
			this.update_time.TabIndex = 12;
			this.update_time.Text = "10";
			// 
			// feelsliketemp
			// 
			this.feelsliketemp.BackColor = System.Drawing.Color.Transparent;
			this.feelsliketemp.Location = new System.Drawing.Point(193, 245);
			this.feelsliketemp.Name = "feelsliketemp";
			this.feelsliketemp.Size = new System.Drawing.Size(139, 39);
			this.feelsliketemp.TabIndex = 13;
			this.feelsliketemp.Text = "11";
			// 
			// humiditylabel
			// 
			this.humiditylabel.BackColor = System.Drawing.Color.Transparent;
			this.humiditylabel.Location = new System.Drawing.Point(193, 293);
			this.humiditylabel.Name = "humiditylabel";
			this.humiditylabel.Size = new System.Drawing.Size(139, 32);
			this.humiditylabel.TabIndex = 14;
			this.humiditylabel.Text = "12";
			// 
			// dewpointtemp
			// 
			this.dewpointtemp.BackColor = System.Drawing.Color.Transparent;
			this.dewpointtemp.Location = new System.Drawing.Point(24, 293);
			this.dewpointtemp.Name = "dewpointtemp";
			this.dewpointtemp.Size = new System.Drawing.Size(163, 32);
			this.dewpointtemp.TabIndex = 15;
			this.dewpointtemp.Text = "6";
			// 
			// windspeedlabel
			// 
			this.windspeedlabel.BackColor = System.Drawing.Color.Transparent;
			this.windspeedlabel.Location = new System.Drawing.Point(193, 71);
			this.windspeedlabel.Name = "windspeedlabel";
			this.windspeedlabel.Size = new System.Drawing.Size(205, 39);
			this.windspeedlabel.TabIndex = 16;
			this.windspeedlabel.Text = "7";
			// 
			// visibility
			// 
			this.visibility.BackColor = System.Drawing.Color.Transparent;
			this.visibility.Location = new System.Drawing.Point(404, 71);
			this.visibility.Name = "visibility";
			this.visibility.Size = new System.Drawing.Size(157, 39);
			this.visibility.TabIndex = 17;
			this.visibility.Text = "13";
			// 
			// pressure
			// 
			this.pressure.BackColor = System.Drawing.Color.Transparent;
			this.pressure.Location = new System.Drawing.Point(404, 110);
			this.pressure.Name = "pressure";
			this.pressure.Size = new System.Drawing.Size(157, 38);
			this.pressure.TabIndex = 18;
			this.pressure.Text = "14";
			// 
			// visibilitylabel
			// 
			this.visibilitylabel.BackColor = System.Drawing.Color.Transparent;
			this.visibilitylabel.Location = new System.Drawing.Point(404, 148);
			this.visibilitylabel.Name = "visibilitylabel";
			this.visibilitylabel.Size = new System.Drawing.Size(157, 37);
			this.visibilitylabel.TabIndex = 19;
			this.visibilitylabel.Text = "15";
			// 
			// timer1
			// 
			this.timer1.Interval = 5000;
			this.timer1.Tick += new System.EventHandler(tick);
			// 
			// pic
			// 
			this.pic.Location = new System.Drawing.Point(321, 207);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size(125, 100);
			this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pic.TabIndex = 20;
			this.pic.TabStop = false;
			// 
			// radar
			// 
			this.radar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radar.Location = new System.Drawing.Point(483, 188);
			this.radar.Name = "radar";
			this.radar.Size = new System.Drawing.Size(83, 23);
			this.radar.TabIndex = 21;
			this.radar.Text = "Open RADAR";
			this.radar.UseVisualStyleBackColor = true;
			this.radar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radar_MouseUp);
			// 
			// rad
			// 
			this.rad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.rad.Location = new System.Drawing.Point(0, 12);
			this.rad.Name = "rad";
			this.rad.Size = new System.Drawing.Size(477, 313);
			this.rad.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.rad.TabIndex = 22;
			this.rad.TabStop = false;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(578, 344);
			this.Controls.Add(this.radar);
			this.Controls.Add(this.pic);
			this.Controls.Add(this.visibilitylabel);
			this.Controls.Add(this.pressure);
			this.Controls.Add(this.visibility);
			this.Controls.Add(this.windspeedlabel);
			this.Controls.Add(this.dewpointtemp);
			this.Controls.Add(this.humiditylabel);
			this.Controls.Add(this.feelsliketemp);
			this.Controls.Add(this.update_time);
			this.Controls.Add(this.windspeed_and_dir);
			this.Controls.Add(this.humidity);
			this.Controls.Add(this.feelslike);
			this.Controls.Add(this.dewpoint);
			this.Controls.Add(this.temp);
			this.Controls.Add(this.current_temp);
			this.Controls.Add(this.ex);
			this.Controls.Add(this.mini);
			this.Controls.Add(this.opt);
			this.Controls.Add(this.weather_label);
			this.Controls.Add(this.location);
			this.Controls.Add(this.rad);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "Light Rain";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dexit);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rad)).EndInit();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Shared by the constructor, update and every timer tick, so its current file and picture
		/// settings are whatever the last call set.
		/// </summary>
		private download down=new download();
		
		public MainForm()
		{
			InitializeComponent();
			debug("", 1);
			// The tray icon's menu offers Show and Exit, which reuse the same handlers as the
			// form's own buttons.
			MenuItem[] items = new MenuItem[] { new MenuItem("Show", new EventHandler(this.show)), new MenuItem("Exit", new EventHandler(this.exi)) };
			ContextMenu cm = new ContextMenu(items);
			notifyIcon1.ContextMenu = cm;
			
			XmlDocument doc = new XmlDocument();
			doc.Load("ini.xml");
			XmlNodeList names = doc.SelectNodes("ini/name");
			// The first update runs here, before the timer starts, and is not wrapped in a try, so
			// a failed download stops construction.
			update(names[0].InnerText);
			down.downloadradar();
			checkver();
			this.timer1.Enabled = true;
		}
		
		/// <summary>
		/// Hiding the icon first removes it from the tray before the message loop stops.
		/// </summary>
		private void exi(object sender, System.EventArgs e)
		{
			notifyIcon1.Visible=false;
			Application.Exit();
		}
		
		private void minime(object sender, System.EventArgs e)
		{
			Visible=false;
			notifyIcon1.Visible=true;
		}
		
		private void show(object sender, System.EventArgs e)
		{
			this.BringToFront();
			this.WindowState = FormWindowState.Normal;
			Visible=true;
			notifyIcon1.Visible=false;
		}
		
		/// <summary>
		/// Passing 0 keeps Change Station visible; because update reloads ini.xml on every call,
		/// saved options take effect on the next tick.
		/// </summary>
		private void openopt(object sender, System.EventArgs e)
		{
			
			Form opts = new options(0);
			opts.Visible=true;
		}
		
	    /// <summary>
	    /// A TCP connect to port 80 counts as being online; any exception is logged and yields
	    /// false.
	    /// </summary>
	    private bool ConnectionExists()
	    {
	      try
	      {
			  TcpClient pingtec=new TcpClient("www.google.com",80);
			  pingtec.Close();
	        return true;
	      }
	      catch (Exception err)
	      {
			   debug(err.Source+"("+err.Message+")", 0);
	        return false;
	      }
	    }
	 
	    /// <summary>
	    /// Appends to debug.log in ASCII: startend 1 writes an opening banner with the time, 2 a
	    /// closing banner, and 0 one timestamped message line; the block runs only when errorlog
	    /// equals 1.
	    /// </summary>
	    public void debug(string message, int startend)
		{
		 int errorlog=0;
			if(errorlog==1)
			{   StreamWriter log = new StreamWriter("debug.log", true, System.Text.Encoding.ASCII);
			    if(startend==1)
			    {
			    log.WriteLine("");
			    log.WriteLine("-------------Debug Log-------------");
			    log.WriteLine(DateTime.Now);
			    log.WriteLine("-----------------------------------");
			    log.WriteLine("|                                 |");
			    }

			    else if(startend==2)
			    {
			    log.WriteLine("|                                 |");
			    log.WriteLine("-----------End Debug Log-----------");
			    log.WriteLine(DateTime.Now);
			    log.WriteLine("-----------------------------------");
			    log.WriteLine("");
			    }

			    else if(startend==0)
			    {
			    log.Write(DateTime.Now+": ");
			    log.WriteLine(message);
			    }
			    log.Close();
			}
		}
		
			/// <summary>
			/// Pairs with the opening banner that the constructor requests.
			/// </summary>
			private void dexit(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{debug("", 2);
			
		}
			
			private void Process1Exited(object sender,EventArgs e)
		{debug("Oh,No!", 0);
		}
	/// <summary>
	/// setfile must come before downloadf so that parse.Main reads the file just fetched. Rows are
	/// positional: row 35 supplies the picture name and row 5 the location. The array has at least
	/// 41 rows, so a shorter file yields null values there rather than an index error.
	/// </summary>
	private void update(String file){
	down.setfile(file);
	down.downloadf();

			string[,] weather;
			weather=parse.Main(file, 0);

			down.setpic(weather[35, 1]);
			down.downloadpic();
			System.IO.Stream InputStream = System.IO.File.Open(System.Environment.CurrentDirectory+"/pic.jpg",System.IO.FileMode.Open);
			// Copying into a new Bitmap lets the stream close right away, because an image made by
			// FromStream needs its stream kept open.
			pic.Image=new System.Drawing.Bitmap(System.Drawing.Image.FromStream (InputStream));
			InputStream.Close();
			location.Text=weather[5, 1];
			this.ConnectionExists();
			combine arraytostr = new combine();
			XmlDocument doc = new XmlDocument();
			doc.Load("ini.xml");
			XmlNodeList systems = doc.SelectNodes("ini/system");
			// The system text from ini.xml, such as f, tells combine which units to format; labels
			// must hold at least 15 entries.
			string[] labels=arraytostr.getarray(weather, systems[0].InnerText);
			weather_label.Text=labels[0];
			current_temp.Text=labels[1];
			temp.Text=labels[2];
			dewpoint.Text=labels[3];
			feelslike.Text=labels[4];
			dewpointtemp.Text=labels[5];
			windspeedlabel.Text=labels[6];
			humidity.Text=labels[7];
			windspeed_and_dir.Text=labels[8];
			update_time.Text=labels[9];
			feelsliketemp.Text=labels[10];
			humiditylabel.Text=labels[11];
			visibility.Text=labels[12];
			pressure.Text=labels[13];
			visibilitylabel.Text=labels[14];
	}
		
		private void tick(object sender, System.EventArgs e)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load("ini.xml");
			XmlNodeList names = doc.SelectNodes("ini/name");
			try
			{
			// Only WebException is caught, so a parse or file error still escapes the tick.
			update(names[0].InnerText);
			}
			catch (WebException)
			{
				// the last observation stays shown; the next tick tries again
			}
		}
		
		private void balshow(object sender, MouseEventArgs e)
		{
			// Only a left click shows the balloon. It reparses the file already on disk without
			// downloading, so it shows the latest observation fetched.
			if (e.Button == MouseButtons.Left)
			{
			    debug(sender.ToString(), 0);
			    debug(e.ToString(), 0);
				XmlDocument doc2 = new XmlDocument();
				doc2.Load("ini.xml");
				XmlNodeList names=doc2.SelectNodes("ini/name");
				string[,]weather;
				weather=parse.Main(names[0].InnerText, 0);
				combine arraytostr=new combine();
				XmlNodeList systems = doc2.SelectNodes("ini/system");
				string popup=arraytostr.combinetostr(weather, systems[0].InnerText);
				notifyIcon1.ShowBalloonTip(20,weather[5, 1],popup,ToolTipIcon.Info);
			}
		}
		
		
		private void radar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The button text holds the toggle state. Opening loads radar.gif and raises the
			// picture over the labels; closing clears it and sends it behind them.
			if (radar.Text=="Open RADAR")
			{
				radar.Text="Close RADAR";
				rad.Image=System.Drawing.Image.FromFile(System.Environment.CurrentDirectory+"/radar.gif");
				rad.BringToFront();
			}
			else if (radar.Text=="Close RADAR")
			{
				radar.Text="Open RADAR";
				rad.Image=null;
				rad.SendToBack();
			}
		}
		protected override void OnResize(EventArgs e)
		{
		    // Minimizing is turned into hiding to the tray, and the base handler is skipped for
		    // that case.
		    if (this.WindowState == FormWindowState.Minimized)
		    {
		        minime("sender", new EventArgs());
		        return;
		    }
		    base.OnResize(e);
		}
		public void checkver()
		{
		WebClient client = new WebClient();
		try
		{
		client.DownloadFile("http://updates.example/getv.html",System.Environment.CurrentDirectory+"/ver.txt");
		}
		catch (WebException)
		{
			return;
		}
		String ver = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        StreamReader str= new StreamReader("ver.txt");
		String latest=str.ReadToEnd();
		str.Close();
		latest=latest.Replace("\n","");
			if (ver!=latest)
			{
				if (MessageBox.Show("A new version is available.\nDo you want to update?","Update",MessageBoxButtons.YesNo)==DialogResult.Yes)
				{
  					Process UPDATER=new Process();
					UPDATER.StartInfo.FileName="updater.exe";
					UPDATER.Start();
					// Ends the process at once with code 1 after starting updater.exe, without the
					// normal form closing.
					System.Environment.Exit(1); 
				}
			}
		}
	}
}
