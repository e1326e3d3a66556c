/*
 * Lets the user choose the temperature system and zip code stored in ini.xml, and opens the
 * station picker. The constructor reads ini/system and ini/zip to preset the radio buttons and the
 * masked zip box. Save/Exit reloads the file, replaces the system element and, when the zip was
 * fully entered, the zip element, then saves and disposes the form. Cancel closes without writing.
 * Both paths load ini.xml from the current directory, so it must already hold those elements.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;


namespace weather
{
	public class options : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton fah;
		private System.Windows.Forms.RadioButton cel;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Button can;
		private System.Windows.Forms.Button ext;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MaskedTextBox zipc;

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
			this.can = new System.Windows.Forms.Button();
			this.ext = new System.Windows.Forms.Button();
			this.fah = new System.Windows.Forms.RadioButton();
			this.cel = new System.Windows.Forms.RadioButton();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.button1 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.zipc = new System.Windows.Forms.MaskedTextBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// can
			// 
			this.can.Location = new System.Drawing.Point(289, 181);
			this.can.Name = "can";
			this.can.Size = new System.Drawing.Size(75, 23);
			this.can.TabIndex = 1;
			this.can.Text = "Cancel";
			this.can.UseVisualStyleBackColor = true;
			this.can.Click += new System.EventHandler(canit);
			// 
			// ext
			// 
			this.ext.Location = new System.Drawing.Point(289, 152);
			this.ext.Name = "ext";
			this.ext.Size = new System.Drawing.Size(75, 23);
			this.ext.TabIndex = 2;
			this.ext.Text = "Save/Exit";
			this.ext.UseVisualStyleBackColor = true;
			this.ext.Click += new System.EventHandler(savex);
			// 
			// fah
			// 
			this.fah.Location = new System.Drawing.Point(42, 19);
			this.fah.Name = "fah";
			this.fah.Size = new System.Drawing.Size(104, 24);
			this.fah.TabIndex = 3;
			this.fah.TabStop = true;
			this.fah.Text = "Fahrenhiet";
			this.fah.UseVisualStyleBackColor = true;
			// 
			// cel
			// 
			this.cel.Location = new System.Drawing.Point(42, 49);
			this.cel.Name = "cel";
			this.cel.Size = new System.Drawing.Size(104, 24);
			this.cel.TabIndex = 4;
			this.cel.TabStop = true;
			this.cel.Text = "Celsius";
			this.cel.UseVisualStyleBackColor = true;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Location = new System.Drawing.Point(82, 27);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(200, 76);
			this.flowLayoutPanel1.TabIndex = 5;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.fah);
			this.groupBox1.Controls.Add(this.cel);
			this.groupBox1.Location = new System.Drawing.Point(82, 27);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 87);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "System";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(124, 152);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(104, 23);
			this.button1.TabIndex = 6;
			this.button1.Text = "Change Station";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(93, 123);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(52, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Zip code:";
			// 
			// zipc
			// 
			this.zipc.Location = new System.Drawing.Point(151, 120);
			this.zipc.Mask = "00000";
			this.zipc.Name = "zipc";
			this.zipc.Size = new System.Drawing.Size(40, 20);
			this.zipc.TabIndex = 9;
			this.zipc.ValidatingType = typeof(int);
			// 
			// options
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(376, 203);
			this.Controls.Add(this.zipc);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.ext);
			this.Controls.Add(this.can);
			this.Name = "options";
			this.Text = "options";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(dexit);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		public options(int nostations)
		{
			InitializeComponent();
			// A caller passing 1 hides the Change Station button; the main window passes 0, which
			// leaves it shown.
			if (nostations==1)
			{
				button1.Visible=false;
			}
			XmlDocument doc = new XmlDocument();
			doc.Load("ini.xml");
			XmlNodeList nodeList;
			nodeList=doc.SelectNodes("ini/system");
			// Only the exact text f selects Fahrenheit; any other value, including an empty
			// element, selects Celsius.
			if(nodeList[0].InnerText.Equals("f"))
			{
				fah.Select();
			}
			else
			{
				cel.Select();
			}
			nodeList=doc.SelectNodes("ini/zip");
			zipc.Text=nodeList.Item(0).InnerText;
		}		
		private void canit(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		private void savex(object sender, System.EventArgs e)
		{
		    string t="";
		    
		    // If neither button is checked, t stays empty and an empty system element is written.
		    if(fah.Checked)
			{t="f";}
		    else if(cel.Checked)
		    {t="c";}
		    
		    XmlDocument doc2 = new XmlDocument();
		    doc2.Load("ini.xml");
		    XmlNode node;
		    node = doc2.SelectSingleNode("/ini/system");
		    // Removing the old element and appending a fresh one leaves system as the last child
		    // of the root.
		    node.ParentNode.RemoveChild(node);
		    XmlNode node2 = doc2.CreateNode(XmlNodeType.Element, "system", "");
		    node2.InnerText=t;
		    doc2.DocumentElement.AppendChild(node2);
		    
		    // Only a full five-digit entry replaces the zip element; anything shorter leaves the
		    // stored zip as it was.
		    if (zipc.Text.Length==5)
		    {XmlNode node3 = doc2.SelectSingleNode("/ini/zip");
		    node3.ParentNode.RemoveChild(node3);
		    XmlNode node4 = doc2.CreateNode(XmlNodeType.Element, "zip", "");
		    node4.InnerText=zipc.Text;
		    doc2.DocumentElement.AppendChild(node4);}
			doc2.Save("ini.xml");
			
			// Disposing ends the form once the file is saved, whereas Cancel only calls Close and
			// writes nothing.
			this.Dispose(true);
		}
		
		public void debug(string message, int startend)
		{
		    int errorlog = 0;
			if (errorlog == 1)
			{
		        StreamWriter log = new StreamWriter("debug.log", true, System.Text.Encoding.ASCII);
		        if (startend == 1)
				{
		            log.WriteLine("");
		            log.WriteLine("-------------Debug Log-------------");
		            log.WriteLine(DateTime.Now);
		            log.WriteLine("-----------------------------------");
		            log.WriteLine("|                                 |");
		        }
				else if (startend == 2)
				{
		            log.WriteLine("|                                 |");
		            log.WriteLine("-----------End Debug Log-----------");
		            log.WriteLine(DateTime.Now);
		            log.WriteLine("-----------------------------------");
		            log.WriteLine("");
		        }
				else if (startend == 0)
		        {
		            log.Write(DateTime.Now+": ");
		            log.WriteLine(message);
		        }
		        log.Close();
            }
        }
			
		private void dexit(object sender, System.Windows.Forms.FormClosedEventArgs e)
			{
			}
			
		/// <summary>
		/// Opens the station picker without blocking, so this form stays usable beside it.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			Form stations = new Stations();
			stations.Visible=true;
		}
	}
}
