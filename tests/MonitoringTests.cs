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
            object helper = DsBusManagerWrapper.m_BusMonitorHelper;
            var settings = (DSBusMonitoringSettingsHandler)Host.Get(helper, "m_BusMonitoringSettingsHandler");
            return (STreeListView)Host.Get(settings.m_dicCIDVsdictFIDVsBusMonitorThread[controller][filter], "BMWTreeListView");
        }

        /// <summary>The host fetches the bus until the window shows at least this many rows.</summary>
        internal static void Fetch(Host host, STreeListView view, int rows)
        {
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
            for (int i = 0; i < 20 && view.VirtualListSize <= line; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            view.SelectedIndices.Add(line);
            Host.Call(view, "OnKeyDown", new KeyEventArgs(Keys.Right));
        }

        internal static string[] Cells(STreeItem item)
        {
            return new[] { item.Text }.Concat(item.m_TreeListItem.SubItems.Select(s => s.Text.Trim())).ToArray();
        }

        // A known TX message, a known RX message (replayed frames are sent, so it does not show) and an unknown id.
        internal static readonly string[] Frames = { "0.100,512,2,0X0132L", "0.200,256,8,0X1027000000000000L", "0.300,1000,1,0X07L" };

        [Fact]
        public void UnfilteredWindowShowsReplayedFramesWithSignals()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                TreeNode controller = ReplayTests.Controller(host);
                ReplayTests.ClickMenu(host, controller, GUIResource.STR_BMW_OpenUnfilteredCANMonitor);
                object handle = host.Views.OpenViews.Single().Key;

                Assert.True(host.Wrapper.OnPreStartCANMonitoring());
                Assert.True(host.Wrapper.OnStartCANMonitoring());
                Assert.True(host.Wrapper.OnPostStartCANMonitoring());
                host.Bus.ReplayMessages(controller.Text, "", "", null, Frames, Frames.Length, true);
                STreeListView view = Window(host, controller.Text, DsBusManagerWrapperDefines.UnFilteredBMWFilterID);
                Fetch(host, view, 2);

                Assert.Equal(new[] { "0x200", "0x3E8" }, view.Items.Select(i => i.Text));
                string[] row = Cells(view.Items[0]);   // id, delta, time, name, direction, length, data
                Assert.Equal(new[] { "BodyStatus", "TX", "2" }, row.Skip(3).Take(3));
                Assert.StartsWith("01 32", row[6]);

                Expand(view, 0);
                // Name and decoded value (the sample's one-bit signals at bits 0 and 8 of 01 32).
                Assert.Equal(new[] { "DoorOpen=1", "Speed=0" }, view.Items[0].SubItems.Select(s => s.SubItems[0].Text + "=" + s.SubItems[5].Text));

                Assert.True(host.Wrapper.OnStopBusMonitoring(EInitiator.CONTROLDESKUSER));
                Assert.True(host.Wrapper.OnCloseBusMonitorWindow(handle));
                object thread = ((DSBusMonitoringSettingsHandler)Host.Get(DsBusManagerWrapper.m_BusMonitorHelper, "m_BusMonitoringSettingsHandler"))
                    .m_dicCIDVsdictFIDVsBusMonitorThread[controller.Text][DsBusManagerWrapperDefines.UnFilteredBMWFilterID];
                Assert.False(((DSBusMonitoringWindowThread)thread).IsBusMonitoringWindowOpen());
            }
        }
    }
}
