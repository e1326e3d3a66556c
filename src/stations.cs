/*
 * A form for choosing a weather station by state. Construction prepares a 50-by-200 name table,
 * lists the fifty state codes on the left, and fills the table from the station entries of
 * index.xml, using each entry's second child as the state and its third child as the station name.
 * Picking a state lists its names on the right, and picking a name shows it in the label.
 * Save/Exit looks that name up again in index.xml and writes the entry's first child plus ".xml"
 * into ini.xml.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace weather
{
    public class Stations : System.Windows.Forms.Form
    {
        /// <summary>
        /// stats[i] holds the station names for the state at index i of initstates; slots left null
        /// mark where that state's list ends.
        /// </summary>
        public string[][] stats = new string[50][];
        public Stations()
        {
            this.InitializeComponent();
            // filljag has to come before fill, because fill writes into the inner arrays that
            // filljag creates.
            filljag();
            string[] states = initstates();
            listBox1.Items.AddRange(states);
            fill();
        }
        public void fill()
        {
            string[] states = initstates();
            XmlDocument xm = new XmlDocument();
            xm.Load("index.xml");
            XmlNodeList xmlnode;
            string line = "";
            xmlnode = xm.SelectNodes("wx_station_index/station");
            // j is the next free slot for the current state, so a state's stations must be
            // contiguous in index.xml. For entries AK, AK, AL the names go to AK slots 0 and 1,
            // then j resets and AL starts at slot 0. A state seen again later restarts at 0 and
            // overwrites its earlier names.
            int j = 0;
            foreach (XmlNode x in xmlnode)
            {
                if (line != x.ChildNodes.Item(1).InnerText)
                {
                    j = 0;
                }
                for (int i = 0; i < 50; i++)
                {
                    // A state code outside the fifty stores nothing, yet j still grows. More than
                    // 200 stations for one state overruns the inner array.
                    if (states[i] == x.ChildNodes.Item(1).InnerText)
                    {
                        stats[i][j] = x.ChildNodes.Item(2).InnerText;
                        line = x.ChildNodes.Item(1).InnerText;
                        // Setting i to 50 ends the search after the first matching state.
                        i = 50;
                    }
                }
                j++;
               
            }
        }
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.stat = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(25, 12);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(51, 160);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.change);
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(82, 12);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(190, 160);
            this.listBox2.TabIndex = 1;
            this.listBox2.SelectedIndexChanged += new System.EventHandler(this.changestat);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(100, 211);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "Save/Exit";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(100, 240);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 185);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Station Selected:";
            // 
            // stat
            // 
            this.stat.AutoSize = true;
            this.stat.Location = new System.Drawing.Point(106, 185);
            this.stat.Name = "stat";
            this.stat.Size = new System.Drawing.Size(0, 13);
            this.stat.TabIndex = 5;
            // 
            // Stations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.Controls.Add(this.stat);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.listBox1);
            this.Name = "Stations";
            this.Text = "Stations";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        ListBox listBox1;
        ListBox listBox2;
        Button button1;
        Button button2;
        Label label1;
        Label stat;

        private IContainer components;

        #region initstuff
        private string[] initstates()
        {
            string[] states = new string[50];
            states.SetValue("AL", 0);
            states.SetValue("AK", 1);
            states.SetValue("AZ", 2);
            states.SetValue("AR", 3);
            states.SetValue("CA", 4);
            states.SetValue("CO", 5);
            states.SetValue("CT", 6);
            states.SetValue("DE", 7);
            states.SetValue("FL", 8);
            states.SetValue("GA", 9);
            states.SetValue("HI", 10);
            states.SetValue("ID", 11);
            states.SetValue("IL", 12);
            states.SetValue("IN", 13);
            states.SetValue("IA", 14);
            states.SetValue("KS", 15);
            states.SetValue("KY", 16);
            states.SetValue("LA", 17);
            states.SetValue("ME", 18);
            states.SetValue("MD", 19);
            states.SetValue("MA", 20);
            states.SetValue("MI", 21);
            states.SetValue("MN", 22);
            states.SetValue("MS", 23);
            states.SetValue("MO", 24);
            states.SetValue("MT", 25);
            states.SetValue("NE", 26);
            states.SetValue("NV", 27);
            states.SetValue("NH", 28);
            states.SetValue("NJ", 29);
            states.SetValue("NM", 30);
            states.SetValue("NY", 31);
            states.SetValue("NC", 32);
            states.SetValue("ND", 33);
            states.SetValue("OH", 34);
            states.SetValue("OK", 35);
            states.SetValue("OR", 36);
            states.SetValue("PA", 37);
            states.SetValue("RI", 38);
            states.SetValue("SC", 39);
            states.SetValue("SD", 40);
            states.SetValue("TN", 41);
            states.SetValue("TX", 42);
            states.SetValue("UT", 43);
            states.SetValue("VT", 44);
            states.SetValue("VA", 45);
            states.SetValue("WA", 46);
            states.SetValue("WV", 47);
            states.SetValue("WI", 48);
            states.SetValue("WY", 49);
            return states;
               
        }
        #endregion
        #region changestation
        private void change(object sender, System.EventArgs e)
        {
            listBox2.Items.Clear();
            
            // Lists names until the first null slot, which is where fill stopped for that state.
            foreach(string st in stats[listBox1.SelectedIndex])
            {
                if (st == null)
                    return;
                listBox2.Items.Add(st);
            }
            
            return;
        }
        private void filljag()
        {
            for(int i =0; i < 50;i++)
            {
                stats[i] = new string[200];
            }
        }
        #endregion

        private void change2(object sender, MouseEventArgs e)
        {
            
            listBox2.Items.Clear();

            listBox2.Items.AddRange(stats[listBox1.SelectedIndex]);
        }

        private void changestat(object sender, EventArgs e)
        {
            // SelectedItem can be null, for example after change clears listBox2.
            if (listBox2.SelectedItem == null)
                return;
            stat.Text = listBox2.SelectedItem.ToString();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The first entry whose name equals the label wins. If none matches, ini.xml is left
            // untouched but the form still closes.
            XmlDocument xm = new XmlDocument();
            xm.Load("index.xml");
            XmlNodeList xmlnode;
            String s = "";
            xmlnode = xm.SelectNodes("wx_station_index/station");
            foreach (XmlNode x in xmlnode)
            {
                if (x.ChildNodes.Item(2).InnerText == stat.Text)
                {
                    s = x.ChildNodes.Item(0).InnerText + ".xml";
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load("ini.xml");
                    // ini.xml must already contain /ini/name; otherwise nde is null and
                    // RemoveChild throws.
                    XmlNode nde = xmldoc.SelectSingleNode("/ini/name");
                    nde.ParentNode.RemoveChild(nde);

                    XmlNode node1 = xmldoc.CreateNode(XmlNodeType.Element, "name", "");
                    node1.InnerText = s;
                    // The replacement is appended as the last child of the root, so its position
                    // can differ from that of the removed element.
                    xmldoc.DocumentElement.AppendChild(node1);

                    xmldoc.Save("ini.xml");
                    break;
                }
            }

            Close();
        }
    }
}
