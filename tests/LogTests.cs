/*
 * Tests the bus monitor's CSV logs end to end: saving a monitor window's rows and loading them
 * back, a filter's log written first timed and appended, then continuous and overwritten, and the
 * refusal of files that cannot be loaded. Each test builds a Host, sets up monitoring with the
 * MonitoringTests and ReplayTests helpers, replays frames on the loopback bus and fetches them.
 * Menu items of the monitor thread are reached by reflection. A file or settings dialog handler is
 * registered before the click that opens the dialog, because the dialog is modal and is filled by
 * the polling timer. Every message box shown is collected in Host.MessageBoxes and checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SComponents.Controls;
using Xunit;

namespace BusManagerWrapper.Tests
{
    public class LogTests
    {
        /// <summary>
        /// The first line of every saved or logged file. A record has one field per column, 12 in
        /// all, which AssertRecords checks.
        /// </summary>
        const string Header = "MsgID,Direction,DataLen,CANUnqiueID,MsgData1,MsgData2,Time,Deltatime,Dppf,Prio,Source,Ps";

        /// <summary>
        /// Looks up the monitor thread through the wrapper's static helper: a dictionary keyed by
        /// controller name, then by filter id. It throws if that controller or filter has no
        /// monitor.
        /// </summary>
        static object Thread(string controller, uint filter)
        {
            return ((DSBusMonitoringSettingsHandler)Host.Get(DsBusManagerWrapper.m_BusMonitorHelper, "m_BusMonitoringSettingsHandler"))
                .m_dicCIDVsdictFIDVsBusMonitorThread[controller][filter];
        }

        /// <summary>
        /// Joins each row's cells with "|", so the window's content before the save and after the
        /// load compare as plain strings.
        /// </summary>
        static string[] Rows(STreeListView view)
        {
            return view.Items.Select(i => string.Join("|", MonitoringTests.Cells(i))).ToArray();
        }

        [Fact]
        public void SavedRowsLoadBackIntoTheWindow()
        {
            using (Host host = new Host())
            {
                TreeNode controller = MonitoringTests.NewWithUnfilteredMonitor(host);
                MonitoringTests.Start(host);
                host.Bus.ReplayMessages(controller.Text, "", "", null, MonitoringTests.Frames, MonitoringTests.Frames.Length, true);
                STreeListView view = MonitoringTests.Window(host, controller.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID);
                MonitoringTests.Fetch(host, view, 2);
                Assert.True(host.Wrapper.OnStopBusMonitoring(EInitiator.CONTROLDESKUSER));
                string[] shown = Rows(view);
                Assert.Equal(2, shown.Length);

                object thread = Thread(controller.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID);
                string csv = host.File_("rows.csv");
                // The save item's click opens a file dialog that blocks, so OnFileDialog must be
                // registered before PerformClick.
                ToolStripMenuItem save = (ToolStripMenuItem)Host.Get(thread, "toolStripMenuSave");
                Host.OnFileDialog(csv);
                save.PerformClick();
                string[] lines = File.ReadAllLines(csv);
                Assert.Equal(Header, lines[0]);
                // Only the first field of each record is checked here: the ids of the two replayed
                // frames, in the order they were shown.
                Assert.Equal(new[] { "512", "1000" }, lines.Skip(1).Select(l => l.Split(',')[0]));
                // Saved again over that file, on a system whose decimal separator is a comma: the file holds the same rows once.
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // In French formatting the decimal separator is a comma, the same character as the
                // CSV separator. The lines must still equal the first save's lines.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
                try { Host.OnFileDialog(csv); save.PerformClick(); }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
                Assert.Equal(lines, File.ReadAllLines(csv));
                // Saving over the existing file asks whether to replace it. The Host's closer
                // answers with the first button, so the save goes ahead.
                Assert.Single(Host.MessageBoxes);   // the question to replace the file
                Host.MessageBoxes.Clear();

                // Closed and opened again, the window is empty until the file is loaded.
                Assert.True(host.Wrapper.OnCloseBusMonitorWindow(host.Views.OpenViews.Single().Key));
                // After the window is closed and reopened, the thread's earlier rows are not
                // shown. Only the loaded file fills the window again.
                ReplayTests.ClickMenu(host, controller, GUIResource.STR_BMW_OpenUnfilteredCANMonitor);
                view = MonitoringTests.Window(host, controller.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID);
                Assert.Empty(view.Items);
                Host.OnFileDialog(csv);
                ((ToolStripMenuItem)Host.Get(thread, "toolStripMenuLoad")).PerformClick();
                Assert.Equal(shown, Rows(view));
                Assert.Empty(Host.MessageBoxes);
            }
        }

        /// <summary>Waits until the log holds these records (id, direction, length, unique id, data 0-3) under the header, each in the header's format.</summary>
        static void AssertRecords(string path, params string[] records)
        {
            string[] lines = new string[0];
            // Logging is asynchronous, so this polls the file up to 100 times, 50 ms apart (about
            // 5 s). DoEvents lets the UI thread's timers and messages run meanwhile. Reading can
            // fail while the writer holds the file, and the loop then just tries again. Only the
            // first five fields are compared, because times and the other columns vary. On a
            // timeout the loop ends and the asserts below report the difference.
            for (int i = 0; i < 100; i++)
            {
                try { lines = File.ReadAllLines(path); } catch (IOException) { }
                if (lines.Skip(1).Select(l => string.Join(",", l.Split(',').Take(5))).SequenceEqual(records)) break;
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Assert.Equal(Header, lines[0]);
            Assert.All(lines.Skip(1), l => { Assert.EndsWith(";", l); Assert.Equal(12, l.Split(',').Length); });
            Assert.Equal(records, lines.Skip(1).Select(l => string.Join(",", l.Split(',').Take(5))));
        }

        [Fact]
        public void FilterLogAppendsTimedThenOverwritesContinuously()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                TreeNode controller = ReplayTests.Controller(host);
                uint uid = host.Wrapper.GetCANUniqueIDOnControllerName(controller.Text);
                string log = host.File_("filter.csv");
                // The file already holds one record, so append mode is visible: that record must
                // stay first.
                File.WriteAllLines(log, new[] { Header, "291,1,2,1,513,0,0.100,0,0,0,0,0;" });
                // The range 1F0 to 2FF (hex) is 496 to 767, so the frame with id 512 passes the
                // filter and the one with id 1000 does not.
                TreeNode filter = MonitoringTests.CreateRangeFilter(host, controller, "Body", "1F0", "2FF", d =>
                {
                    ((CheckBox)Host.Get(d, "chkLogActive")).Checked = true;
                    ((RadioButton)Host.Get(d, "rdoTimed")).Checked = true;
                    ((TextBox)Host.Get(d, "txtLogDuration")).Text = "1";
                    ((TextBox)Host.Get(d, "txtLogFileName")).Text = log;
                    ((RadioButton)Host.Get(d, "rdoAppend")).Checked = true;
                });
                // These are the records expected for the replayed frames with id 512 (a) and for
                // frameB (b).
                string a = "512,1,2," + uid + ",12801", b = "512,1,2," + uid + ",12802";
                string[] frameB = { "0.100,512,2,0X0232L" };

                // Timed (one second), appended: the frame within the second follows the file's record, the later one is not logged.
                MonitoringTests.Start(host);
                host.Bus.ReplayMessages(controller.Text, "", "", null, MonitoringTests.Frames, MonitoringTests.Frames.Length, true);
                // The prepare and complete fetch calls push the replayed frames to the monitor
                // threads, which write the log.
                host.Wrapper.OnPrepareDAQDataFetch(); host.Wrapper.OnCompleteDAQDataFetch();
                AssertRecords(log, "291,1,2,1,513", a);
                // The wait goes past the one-second timed window, so frameB arrives after logging
                // has ended. The unchanged log checked below shows it was not written.
                System.Threading.Thread.Sleep(1500);
                host.Bus.ReplayMessages(controller.Text, "", "", null, frameB, 1, true);
                host.Wrapper.OnPrepareDAQDataFetch(); host.Wrapper.OnCompleteDAQDataFetch();
                System.Threading.Thread.Sleep(500);
                Assert.True(host.Wrapper.OnStopBusMonitoring(EInitiator.CONTROLDESKUSER));
                AssertRecords(log, "291,1,2,1,513", a);

                // Continuous, overwritten: the next run's frames only.
                Host.OnDialog<DsFilterSettingsDlg>(d =>
                {
                    ((RadioButton)Host.Get(d, "rdoContinuous")).Checked = true;
                    ((RadioButton)Host.Get(d, "rdoOverwrite")).Checked = true;
                    // Confirming validates and applies the settings. If validation did not accept
                    // them, the dialog is cancelled so that it closes and does not block the test.
                    Host.Call(d, "btnOK_Click", d, EventArgs.Empty);
                    if (d.DialogResult != DialogResult.OK) d.DialogResult = DialogResult.Cancel;
                });
                // The OnDialog handler above fills the settings dialog that this menu click opens.
                ReplayTests.ClickMenu(host, filter, GUIResource.STR_FS_EditFilterSetting);
                MonitoringTests.Start(host);
                host.Bus.ReplayMessages(controller.Text, "", "", null, MonitoringTests.Frames, MonitoringTests.Frames.Length, true);
                host.Bus.ReplayMessages(controller.Text, "", "", null, frameB, 1, true);
                host.Wrapper.OnPrepareDAQDataFetch(); host.Wrapper.OnCompleteDAQDataFetch();
                // The overwrite dropped both the old record and a from the earlier run. Continuous
                // logging kept both of this run's frames.
                AssertRecords(log, a, b);
                Assert.True(host.Wrapper.OnStopBusMonitoring(EInitiator.CONTROLDESKUSER));
                Assert.Empty(Host.MessageBoxes);
            }
        }

        [Fact]
        public void LoadingAnEmptyFileOrAnotherControllersFramesIsRefused()
        {
            using (Host host = new Host())
            {
                TreeNode controller = MonitoringTests.NewWithUnfilteredMonitor(host);
                object thread = Thread(controller.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID);
                // This gets a different controller's unique id, so the record written below
                // belongs to CAN2 and not to the monitored controller.
                uint other = host.Wrapper.GetCANUniqueIDOnControllerName("CAN2");
                File.WriteAllText(host.File_("empty.csv"), "");
                File.WriteAllLines(host.File_("can2.csv"), new[] { Header, "512,1,2," + other + ",12801,0,0.1,0,0,0,0,0;" });
                // Each file is loaded through the load item, and each load is expected to show one
                // message box, in this order.
                foreach (string name in new[] { "empty.csv", "can2.csv" })
                {
                    Host.OnFileDialog(host.File_(name));
                    ((ToolStripMenuItem)Host.Get(thread, "toolStripMenuLoad")).PerformClick();
                }
                Assert.Equal(new[] { GUIResource.STR_MSG_BMW_LOG_INVALID_FILE, GUIResource.STR_MSG_BMW_LOG_INVALID_MESSAGES }, Host.MessageBoxes);
                // Neither refused load put any rows into the window.
                Assert.Empty(MonitoringTests.Window(host, controller.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID).Items);
            }
        }
    }
}
