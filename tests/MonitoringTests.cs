/*
 * Tests the bus monitor windows: a Host builds a document, a context menu opens a monitor window,
 * monitoring is started, frames are replayed on the loopback bus, and a DAQ fetch carries them
 * into the window's tree list. Window digs the list view out of the wrapper's monitoring settings,
 * keyed by controller name and filter id, so it works only once that window is open. Fetch and
 * Expand pump Windows messages and poll, because rows arrive from another thread. The internal
 * helpers are shared with other test classes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SComponents.Controls;
using Xunit;

namespace BusManagerWrapper.Tests
{
    public class MonitoringTests
    {
        /// <summary>The tree list of the monitor window of this controller and filter.</summary>
        internal static STreeListView Window(Host host, string controller, uint filter)
        {
            // The helper is reached through the wrapper class rather than the host; its settings
            // handler maps controller name to filter id to monitor thread, whose BMWTreeListView
            // field is the window's list.
            object helper = DsBusManagerWrapper.m_BusMonitorHelper;
            var settings = (DSBusMonitoringSettingsHandler)Host.Get(helper, "m_BusMonitoringSettingsHandler");
            return (STreeListView)Host.Get(settings.m_dicCIDVsdictFIDVsBusMonitorThread[controller][filter], "BMWTreeListView");
        }

        /// <summary>The host fetches the bus until the window shows at least this many rows.</summary>
        internal static void Fetch(Host host, STreeListView view, int rows)
        {
            // Prepare and complete make one fetch from the bus; rows are added asynchronously, so
            // the loop pumps messages for up to 100 × 50 ms, 5 s, stops early once enough rows
            // show, and does not fail if they never come.
            Assert.True(host.Wrapper.OnPrepareDAQDataFetch());
            Assert.True(host.Wrapper.OnCompleteDAQDataFetch());
            for (int i = 0; i < 100 && view.Items.Count < rows; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>The user selects the row's line and presses Right to expand it.</summary>
        internal static void Expand(STreeListView view, int line)
        {
            // The line must exist in the virtual list before it can be selected, so this waits up
            // to 20 × 50 ms; Right on the selected row expands it.
            for (int i = 0; i < 20 && view.VirtualListSize <= line; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            view.SelectedIndices.Add(line);
            Host.Call(view, "OnKeyDown", new KeyEventArgs(Keys.Right));
        }

        internal static string[] Cells(STreeItem item)
        {
            // The row's own text, the identifier, comes first and then each subitem trimmed, so
            // index 6 is the data column.
            return new[] { item.Text }.Concat(item.m_TreeListItem.SubItems.Select(s => s.Text.Trim())).ToArray();
        }

        // A known TX message, a known RX message (replayed frames are sent, so it does not show) and an unknown id.
        internal static readonly string[] Frames = { "0.100,512,2,0X0132L", "0.200,256,8,0X1027000000000000L", "0.300,1000,1,0X07L" };

        [Fact]
        public void UnfilteredWindowShowsReplayedFramesWithSignals()
        {
            using (Host host = new Host())
            {
                TreeNode controller = MonitoringTests.NewWithUnfilteredMonitor(host);
                // The monitor window is the document's only open view; its key is the handle later
                // passed to close it.
                object handle = host.Views.OpenViews.Single().Key;

                Assert.True(host.Wrapper.OnPreStartCANMonitoring());
                Assert.True(host.Wrapper.OnStartCANMonitoring());
                Assert.True(host.Wrapper.OnPostStartCANMonitoring());
                // The frames are replayed after the three start calls, so monitoring sees them.
                host.Bus.ReplayMessages(controller.Text, "", "", null, Frames, Frames.Length, true);
                STreeListView view = Window(host, controller.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID);
                Fetch(host, view, 2);

                // BodyStatus at 0x200 and the unknown 0x3E8 appear; the received EngineData does
                // not.
                Assert.Equal(new[] { "0x200", "0x3E8" }, view.Items.Select(i => i.Text));
                string[] row = Cells(view.Items[0]);   // id, delta, time, name, direction, length, data
                // Name, direction and length are cells 3 to 5.
                Assert.Equal(new[] { "BodyStatus", "TX", "2" }, row.Skip(3).Take(3));
                Assert.StartsWith("01 32", row[6]);

                Expand(view, 0);
                // Name and decoded value (the sample's one-bit signals at bits 0 and 8 of 01 32).
                Assert.Equal(new[] { "DoorOpen=1", "Speed=0" }, view.Items[0].SubItems.Select(s => s.SubItems[0].Text + "=" + s.SubItems[5].Text));

                Assert.True(host.Wrapper.OnStopBusMonitoring(EInitiator.CONTROLDESKUSER));
                Assert.True(host.Wrapper.OnCloseBusMonitorWindow(handle));
                // After closing, the thread stays in the dictionary but reports its window closed.
                object thread = ((DSBusMonitoringSettingsHandler)Host.Get(DsBusManagerWrapper.m_BusMonitorHelper, "m_BusMonitoringSettingsHandler"))
                    .m_dicCIDVsdictFIDVsBusMonitorThread[controller.Text][DsBusManagerWrapperDefines.UnFilteredBMWFilterID];
                Assert.False(((DSBusMonitoringWindowThread)thread).IsBusMonitoringWindowOpen());
            }
        }

        /// <summary>New document, then CAN1's menu opens its unfiltered monitor window.</summary>
        internal static TreeNode NewWithUnfilteredMonitor(Host host)
        {
            Assert.True(host.New());
            TreeNode controller = ReplayTests.Controller(host);
            ReplayTests.ClickMenu(host, controller, GUIResource.STR_BMW_OpenUnfilteredCANMonitor);
            return controller;
        }

        /// <summary>The host starts monitoring.</summary>
        internal static void Start(Host host)
        {
            Assert.True(host.Wrapper.OnPreStartCANMonitoring());
            Assert.True(host.Wrapper.OnStartCANMonitoring());
            Assert.True(host.Wrapper.OnPostStartCANMonitoring());
        }

        /// <summary>The user creates a filter on the controller with one identifier range (hex) through the menu; more fills the log settings.</summary>
        internal static TreeNode CreateRangeFilter(Host host, TreeNode controller, string name, string from, string to, Action<DsFilterSettingsDlg> more = null)
        {
            Host.OnDialog<DsFilterSettingsDlg>(d =>
            {
                ((TextBox)Host.Get(d, "txtFilterName")).Text = name;
                ((CheckBox)Host.Get(d, "chkFilterActive")).Checked = true;
                DataGridView grid = (DataGridView)Host.Get(d, "gridFilterItems");
                // The row gives the range's name and bounds, read as hex; the caller may pass a
                // bound with or without 0x.
                grid.Rows.Add("Range1", from, to);
                ((CheckBox)Host.Get(d, "chkLogActive")).Checked = false;   // a new filter starts with logging on
                if (more != null) more(d);
                Host.Call(d, "btnOK_Click", d, EventArgs.Empty);
                // A refused OK leaves the dialog open, so Cancel closes it and the click returns;
                // the name lookup below then throws.
                if (d.DialogResult != DialogResult.OK) d.DialogResult = DialogResult.Cancel;
            });
            ReplayTests.ClickMenu(host, controller, GUIResource.STR_FS_CreateCANMonitorFilter);
            // The filter appears as a child of the controller named after it; First throws if it
            // was not created.
            return controller.Nodes.Cast<TreeNode>().First(n => n.Text == name);
        }

        [Fact]
        public void FilteredWindowShowsOnlyTheRangeAndGlobalWindowEveryController()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                TreeNode can1 = ReplayTests.Controller(host);
                TreeNode root = host.Tree.Nodes[0];
                TreeNode can2 = root.Nodes.Cast<TreeNode>().First(n => n.Text == "CAN2");
                // 0x1F0 to 0x2FF takes 0x200 and leaves out 0x3E8.
                TreeNode filter = CreateRangeFilter(host, can1, "Body", "0x1F0", "2FF");
                Assert.Empty(Host.MessageBoxes);
                ReplayTests.ClickMenu(host, filter, GUIResource.STR_BMW_OpenFilteredCANMonitor);
                ReplayTests.ClickMenu(host, root, GUIResource.STR_Global_Unfiltered_Monitoring);
                // The filtered CAN1 window and the global window opened from the root.
                Assert.Equal(2, host.Views.OpenViews.Count);

                Start(host);
                host.Bus.ReplayMessages(can1.Text, "", "", null, Frames, Frames.Length, true);
                // 768 is 0x300, a CAN2 frame that only the global window can show.
                host.Bus.ReplayMessages(can2.Text, "", "", null, new[] { "0.400,768,1,0X05L" }, 1, true);
                // The filter node's Name holds its numeric filter id.
                STreeListView filtered = Window(host, can1.Text, Convert.ToUInt32(filter.Name));
                STreeListView global = Window(host, root.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID);
                // Each Fetch call makes a new fetch from the bus before polling its own window.
                Fetch(host, global, 3);
                Fetch(host, filtered, 1);

                Assert.Equal(new[] { "0x200" }, filtered.Items.Select(i => i.Text));
                // The global window names each row's controller in its last column.
                Assert.Equal(new[] { "0x200 CAN1", "0x300 CAN2", "0x3E8 CAN1" }, global.Items.Select(i => i.Text + " " + Cells(i).Last()));
                Assert.True(host.Wrapper.OnStopBusMonitoring(EInitiator.CONTROLDESKUSER));
            }
        }

        [Fact]
        public void ViewAndSortModesRearrangeTheRowsAndTheWindowFollowsTheHostsSize()
        {
            using (Host host = new Host())
            {
                TreeNode controller = MonitoringTests.NewWithUnfilteredMonitor(host);
                // The monitor form just opened is the last of the application's open forms.
                Form viewForm = Application.OpenForms.Cast<Form>().Last();
                STreeListView view = Window(host, controller.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID);
                // The first window of the session fills its view without a resize.
                Application.DoEvents();
                Assert.Equal(viewForm.ClientSize, view.Size);
                Start(host);
                // Two frames share 512, 0x200, with data 01 32 and then 02 32, so the modes differ
                // in how they group them.
                host.Bus.ReplayMessages(controller.Text, "", "", null, new[] { "0.100,512,2,0X0132L", "0.300,1000,1,0X07L", "0.500,512,2,0X0232L" }, 3, true);
                Fetch(host, view, 2);
                object thread = ((DSBusMonitoringSettingsHandler)Host.Get(DsBusManagerWrapper.m_BusMonitorHelper, "m_BusMonitoringSettingsHandler"))
                    .m_dicCIDVsdictFIDVsBusMonitorThread[controller.Text][DsBusManagerWrapperDefines.UnFilteredBMWFilterID];
                // Clicks a mode item held in a private field of the monitor thread, then returns
                // the row texts as the view shows them.
                Func<string, string[]> choose = item =>
                {
                    ((ToolStripMenuItem)Host.Get(thread, item)).PerformClick();
                    return view.Items.Select(i => i.Text).ToArray();
                };

                // Static (the default): one row per identifier with its latest data.
                Assert.Equal(new[] { "0x200", "0x3E8" }, view.Items.Select(i => i.Text));
                Assert.StartsWith("02 32", Cells(view.Items[0])[6]);
                // Floating normal: every frame a row.
                Assert.Equal(new[] { "0x200", "0x200", "0x3E8" }, choose("toolStripMenuNormal").OrderBy(x => x));
                // By identifier: a row per identifier holding its frames.
                Assert.Equal(new[] { "0x200", "0x3E8" }, choose("toolStripMenuByMessageID").OrderBy(x => x));
                // In identifier mode the 0x200 row holds its two frames and the 0x3E8 row holds
                // one.
                Assert.Equal(new[] { 2, 1 }, view.Items.OrderBy(i => i.Text).Select(i => i.SubItems.Count));
                // By time: a row per time stamp, each holding its frame.
                Assert.Equal(3, choose("toolStripMenuByTime").Distinct().Count());
                Assert.All(view.Items, i => Assert.Single(i.SubItems));
                Assert.Equal(new[] { "0x200", "0x3E8" }, choose("toolStripMenuStaticMode"));

                // Resizing the host's form must resize the list view to the same client size.
                viewForm.ClientSize = new System.Drawing.Size(500, 300);
                Application.DoEvents();
                Assert.Equal(new System.Drawing.Size(500, 300), view.Size);
                Assert.True(host.Wrapper.OnStopBusMonitoring(EInitiator.CONTROLDESKUSER));
            }
        }
    }
}
