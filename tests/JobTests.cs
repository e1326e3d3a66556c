/*
 * Exercises the forms and parsers end to end inside a Workspace. Each test seeds ini.xml or copies
 * stub feeds, drives controls found by name or private members reached by reflection, and then
 * reads ini.xml or label texts back. The update tests rebuild the stub server's data so that it
 * serves a newer version or no version at all.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using xml;

namespace weather.Tests
{
    public class SetupTests : Workspace
    {
        [Fact]
        public void FirstRunWritesIniAndFetchesTheStationIndex()
        {
            using (setup form = new setup())
            {
                // Without ini.xml the constructor carries on, so the default file holds system f
                // and an empty name, and index.xml has already been downloaded.
                Assert.False(form.IsDisposed);
                Assert.Equal("f", read("system"));
                Assert.Equal("", read("name"));
                Assert.Contains("<station_id>KJFK</station_id>", File.ReadAllText("index.xml"));
                form.Show();
                find<Button>(form, "button2").PerformClick();
                // Opened from setup with argument 1, the options form hides its button1. The form
                // is found through Application.OpenForms because the click handler keeps no
                // reference to it.
                using (options opts = Application.OpenForms.OfType<options>().Single())
                    Assert.False(find<Button>(opts, "button1").Visible);
            }
        }

        [Fact]
        public void WithIniPresentSetupIsSkipped()
        {
            ini("KSFO.xml", "c", "");
            // Because ini.xml already exists, the constructor disposes at once and never downloads
            // index.xml.
            Assert.True(new setup().IsDisposed);
            Assert.False(File.Exists("index.xml"));
        }
    }

    public class OptionsTests : Workspace
    {
        [Fact]
        public void SaveWritesTheSystemAndAFiveDigitZip()
        {
            ini("KSFO.xml", "f", "");
            options form = new options(0);
            form.Show();
            // Checking the cel radio button and pressing ext saves c and the zip, while the
            // station name already in ini.xml is kept.
            find<RadioButton>(form, "cel").Checked = true;
            find<MaskedTextBox>(form, "zipc").Text = "94128";
            find<Button>(form, "ext").PerformClick();
            Assert.Equal("c", read("system"));
            Assert.Equal("94128", read("zip"));
            Assert.Equal("KSFO.xml", read("name"));
        }

        [Fact]
        public void AShorterZipLeavesTheOldOne()
        {
            ini("KSFO.xml", "c", "10001");
            options form = new options(0);
            form.Show();
            Assert.True(find<RadioButton>(form, "cel").Checked);
            // The box holds only three digits, so the save keeps the stored 10001 rather than
            // writing a partial zip.
            find<MaskedTextBox>(form, "zipc").Text = "941";
            find<Button>(form, "ext").PerformClick();
            Assert.Equal("10001", read("zip"));
        }
    }

    public class StationsTests : Workspace
    {
        [Fact]
        public void ChoosingAStationWritesItsFeedName()
        {
            ini("", "f", "");
            copy("index.xml");
            using (Stations form = new Stations())
            {
                form.Show();
                ListBox states = find<ListBox>(form, "listBox1"), names = find<ListBox>(form, "listBox2");
                // The indices follow the entry order of the stub index.xml. Entry 4 lists two
                // airports and entry 31 lists one, and each selection refills listBox2.
                states.SelectedIndex = 4;
                Assert.Equal(new object[] { "Los Angeles International Airport", "San Francisco International Airport" }, names.Items.Cast<object>());
                states.SelectedIndex = 31;
                Assert.Equal(new object[] { "New York/John F. Kennedy Intl Airport" }, names.Items.Cast<object>());
                names.SelectedIndex = 0;
                find<Button>(form, "button1").PerformClick();
            }
            // This is read after the form is disposed, and the feed name is the station id plus
            // .xml.
            Assert.Equal("KJFK.xml", read("name"));
        }
    }

    public class ObservationTests : Workspace
    {
        [Fact]
        public void LabelsAndSummaryTakeTheElementsOfTheUnit()
        {
            copy("KJFK.xml");
            // parse.Main with 0 returns a two-column table whose column 1 holds element values;
            // row 5 is the location and row 35 the icon file.
            string[,] weather = parse.Main("KJFK.xml", 0);
            Assert.Equal("New York/John F. Kennedy Intl Airport, NY", weather[5, 1]);
            Assert.Equal("sn.jpg", weather[35, 1]);

            // getarray puts a caption and a newline before each value, at fixed positions: 0
            // weather, 1 temperature, 2 humidity, 11 dewpoint, 12 heat index, 13 wind chill, 14
            // visibility. With f the temperature is 30, and with c it is -1, since 30 °F is about
            // -1.1 °C.
            string[] f = new combine().getarray(weather, "f");
            Assert.Equal(new[] { "Weather:\nLight Snow", "Temperature:\n30", "Dewpoint:\n25", "Heat Index:\nNA", "Wind Chill:\n17", "Visibility:\n1.25" },
                new[] { f[0], f[1], f[11], f[12], f[13], f[14] });
            string[] c = new combine().getarray(weather, "c");
            Assert.Equal(new[] { "Temperature:\n-1", "Dewpoint:\n-4", "Wind Chill:\n-8", "Humidity:\n80" }, new[] { c[1], c[11], c[13], c[2] });

            // combinetostr joins the same pairs into one text, with a colon and a space in place
            // of the newline and the pairs separated by newlines.
            Assert.Contains("Temperature: 30\nHumidity: 80\n", new combine().combinetostr(weather, "f"));
            string summary = new combine().combinetostr(weather, "c");
            Assert.StartsWith("Weather: Light Snow\nTemperature: -1\n", summary);
            Assert.Contains("Dewpoint: -4\nHeat Index: NA\nWind Chill: -8\nVisibility: 1.25", summary);
        }

        [Fact]
        public void ALongerFeedIsReadWholeAndTheIniAfterItAlone()
        {
            ini("KSFO.xml", "f", "");
            // Two extra elements are spliced in before the closing tag, so the feed runs past its
            // usual length. Row 42 holding hourly shows that none of them are dropped.
            File.WriteAllText("KSFO.xml", File.ReadAllText(Path.Combine(stubs, "data", "KSFO.xml"))
                .Replace("</current_observation>", "<ob_source>ASOS</ob_source><ob_type>hourly</ob_type></current_observation>"));
            Assert.Equal("hourly", parse.Main("KSFO.xml", 0)[42, 1]);
            // With 1, the same parser reads ini.xml: row 1 is the system, and row 5 stays null
            // because the ini has fewer elements than a feed.
            string[,] settings = parse.Main("ini.xml", 1);
            Assert.Equal("f", settings[1, 1]);
            Assert.Null(settings[5, 1]);
        }
    }

    public class MainFormTests : Workspace
    {
        [Fact]
        public void ShowsTheStationInTheUnitOfIni()
        {
            ini("KSFO.xml", "c", "");
            using (MainForm form = new MainForm())
            {
                Assert.Equal("San Francisco International Airport, CA", find<Label>(form, "location").Text);
                // With system c the labels show Celsius values, here 14, and the weather icon is
                // loaded into pic.
                Assert.Equal("Temperature:\n14", find<Label>(form, "current_temp").Text);
                Assert.Equal("Weather:\nFog", find<Label>(form, "weather_label").Text);
                Assert.NotNull(find<PictureBox>(form, "pic").Image);
            }
        }

        [Fact]
        public void TimerShowsANewStationAndUnit()
        {
            ini("KSFO.xml", "f", "");
            using (MainForm form = new MainForm())
            {
                // ini.xml is rewritten after construction. The loop pumps messages for up to 15
                // seconds until MainForm's timer reloads and the location no longer starts with
                // San.
                ini("KJFK.xml", "c", "");
                Label location = find<Label>(form, "location"), temperature = find<Label>(form, "current_temp");
                DateTime end = DateTime.Now.AddSeconds(15);
                while (location.Text.StartsWith("San") && DateTime.Now < end)
                    Application.DoEvents();
                Assert.Equal("New York/John F. Kennedy Intl Airport, NY", location.Text);
                Assert.Equal("Temperature:\n-1", temperature.Text);
            }
        }

        [Fact]
        public void MinimizeGoesToTheTrayAndShowComesBack()
        {
            ini("KSFO.xml", "f", "");
            using (MainForm form = new MainForm())
            {
                form.Show();
                // notifyIcon1 is a private field rather than a control, so it is read by
                // reflection. Menu item 0 of its context menu restores the window.
                NotifyIcon tray = field<NotifyIcon>(form, "notifyIcon1");
                find<Button>(form, "mini").PerformClick();
                Assert.False(form.Visible);
                Assert.True(tray.Visible);
                tray.ContextMenu.MenuItems[0].PerformClick();
                Assert.True(form.Visible);
                Assert.False(tray.Visible);
            }
        }

        [Fact]
        public void RadarButtonOpensAndClosesTheRadarImage()
        {
            ini("KSFO.xml", "f", "");
            using (MainForm form = new MainForm())
            {
                Button radar = find<Button>(form, "radar");
                PictureBox rad = find<PictureBox>(form, "rad");
                // The radar button is driven through the protected OnMouseUp rather than Click.
                // Each call toggles between opening a 120-pixel-wide image and clearing it.
                MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
                mouseUp.Invoke(radar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.Equal("Close RADAR", radar.Text);
                Assert.Equal(120, rad.Image.Width);
                mouseUp.Invoke(radar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.Equal("Open RADAR", radar.Text);
                Assert.Null(rad.Image);
            }
        }
    }

    public class UpdateCheckTests : Workspace
    {
        public UpdateCheckTests() : base(stubsWith("1.1.0.0\n")) { }

        [Fact]
        public void ANewerVersionAsksAndNoKeepsRunning()
        {
            ini("KSFO.xml", "f", "");
            Form asked = null;
            // The prompt appears while MainForm's constructor is still running. A WinForms timer
            // started beforehand is therefore what finds the form titled Update and clicks No.
            Timer answer = new Timer();
            answer.Interval = 200;
            answer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms)
                    if (box.Text == "Update")
                        asked = box;
                if (asked != null)
                {
                    answer.Stop();
                    asked.Controls.OfType<Button>().Single(b => b.Text == "No").PerformClick();
                }
            };
            answer.Start();
            using (MainForm form = new MainForm())
                Assert.Equal("San Francisco International Airport, CA", find<Label>(form, "location").Text);
            Assert.NotNull(asked);
        }
    }

    public class UpdateServerDownTests : Workspace
    {
        /// <summary>
        /// Deleting getv.html leaves the update check with no version to read, yet the form must
        /// still load the station.
        /// </summary>
        public UpdateServerDownTests() : base(stubsWith(null)) { }

        [Fact]
        public void TheStationStillShowsAndARefreshWithNoServerKeepsIt()
        {
            ini("KSFO.xml", "f", "");
            using (MainForm form = new MainForm())
            {
                Assert.Equal("San Francisco International Airport, CA", find<Label>(form, "location").Text);
                // Nothing listens on port 1 of localhost, so every request made by the private
                // tick handler fails, and the station already shown must stay.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
                typeof(MainForm).GetMethod("tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal("San Francisco International Airport, CA", find<Label>(form, "location").Text);
            }
        }
    }

    public class ExitTests : Workspace
    {
        [Fact]
        public void TrayExitEndsTheProgramLoop()
        {
            ini("KSFO.xml", "f", "");
            MainForm form = new MainForm();
            NotifyIcon tray = field<NotifyIcon>(form, "notifyIcon1");
            // Application.Run blocks, so this timer acts from inside the message loop. It
            // minimizes to the tray and then clicks menu item 1, which must end Run with the icon
            // hidden and the form disposed.
            Timer user = new Timer();
            user.Interval = 100;
            user.Tick += delegate
            {
                user.Stop();
                find<Button>(form, "mini").PerformClick();
                tray.ContextMenu.MenuItems[1].PerformClick();
            };
            user.Start();
            Application.Run(form);
            Assert.False(tray.Visible);
            Assert.True(form.IsDisposed);
        }
    }

    public class CrashReportTests : Workspace
    {
        [Fact]
        public void TheDebugLogReachesTheCollector()
        {
            // Three debug calls with codes 1, 0 and 2 surround one message. errormail then reports
            // success, and crashlogs.txt in the temp folder holds that message.
            Program.debug("", 1);
            Program.debug("feed could not be read", 0);
            Program.debug("", 2);
            Assert.True(Program.errormail());
            Assert.Contains("feed could not be read", File.ReadAllText("crashlogs.txt"));
        }
    }
}
