/*
 * Runs first-time setup: when ini.xml is absent it writes a default settings file, fetches
 * index.xml, and shows a small window whose buttons open the station picker, open the options form
 * with argument 1, or close.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace weather
{
    public class setup : System.Windows.Forms.Form
    {
        public setup()
        {
            // An existing ini.xml means setup already ran, so the form disposes itself and callers
            // must check IsDisposed before showing it.
            if (File.Exists("ini.xml"))
            {
                Dispose();
                return;
            }
            this.InitializeComponent();
            File.WriteAllText("ini.xml", "<ini><name /><system>f</system><zip /></ini>");
            download down = new download();
            down.setfile("index.xml");
            down.downloadf();
        }
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "Welcome to Light Rain.\nChoose your station and options, then press Done.";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 62);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(104, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Change Station";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(122, 62);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Options";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(203, 62);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(69, 23);
            this.button3.TabIndex = 3;
            this.button3.Text = "Done";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // setup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 97);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Name = "setup";
            this.Text = "Light Rain Setup";
            this.ResumeLayout(false);

        }

        private void button1_Click(object sender, EventArgs e)
        {
            Form stations = new Stations();
            stations.Visible = true;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Form opts = new options(1);
            opts.Visible = true;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Close();
        }

        Label label1;
        Button button1;
        Button button2;
        Button button3;
    }
}
