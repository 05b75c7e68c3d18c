/*
 * Tests CAN replay: trace files are parsed and sent to a loopback bus, the replay dialog refuses
 * bad input, the controller menu greys items while a replay runs, and the parser rejects unknown
 * or missing files. Fetch reads the bus back by polling. The menu helpers raise a node's Opening
 * event before items are read or clicked, so enabled states are those the wrapper sets for the
 * selected node. These helpers are internal and used by MonitoringTests too.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CanReplay;
using Xunit;

namespace BusManagerWrapper.Tests
{
    public class ReplayTests
    {
        /// <summary>Frames the loopback bus returns, waited for up to a few seconds.</summary>
        internal static uint[] Fetch(CANMMMonitorDAQ_4dNET.LoopbackCanBus bus, out uint[] lengthAndDir, out uint[] data1)
        {
            // Polls for up to 100 × 50 ms and returns the first batch holding any frame, or empty
            // arrays when none came.
            for (int i = 0; i < 100; i++)
            {
                int n = 0;
                object ids = null, times = null, lad = null, d1 = null, d2 = null;
                // The bus hands its arrays back through object references; only ids,
                // length-and-direction and the first data word are kept.
                bus.GetNewMessages(ref n, ref ids, ref times, ref lad, ref d1, ref d2);
                if (n > 0) { lengthAndDir = (uint[])lad; data1 = (uint[])d1; return (uint[])ids; }
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            lengthAndDir = data1 = new uint[0];
            return new uint[0];
        }

        /// <summary>
        /// Rows: 291 (0x123) with two bytes, 513 (0x0201), at 0.100 s, and 1110 with one byte, 255,
        /// at 0.200 s; the path is returned so calls can be nested.
        /// </summary>
        internal static string WriteCsv(string path)
        {
            // Header, then per message: id, direction, length, unique id, data 0-3, data 4-7, time, and five more fields.
            File.WriteAllLines(path, new[] {
                "MsgID,Direction,DataLen,CANUniqueID,MsgData1,MsgData2,Time,Deltatime,Dppf,Prio,Source,Ps",
                "291,1,2,1,513,0,0.100,0,0,0,0,0;",
                "1110,1,1,1,255,0,0.200,0.1,0,0,0,0" });
            return path;
        }

        [Fact]
        public void CsvAndVectorTracesReachTheBus()
        {
            using (Host host = new Host())
            {
                // A fresh loopback bus driven directly, not through the host.
                var bus = new CANMMMonitorDAQ_4dNET.LoopbackCanBus();
                string asc = host.File_("trace.asc");
                // Vector ASC lines give time, channel, hex id (a trailing x marks an extended id),
                // direction, d, length and data bytes, after one header line.
                File.WriteAllLines(asc, new[] { "date Mon Jan 1", "0.100 1 1A2 Rx d 2 01 02", "0.150 1 18FF00x Tx d 1 7F" });
                foreach (string file in new[] { WriteCsv(host.File_("trace.csv")), asc })
                {
                    // ControllerId 7 travels into each frame, as the check on bits 17 and up
                    // shows.
                    ReplayManager.instance.StartReplay(new CANReplayInfo { ControllerId = "7", FilterId = file, FileName = file, CANReplay = bus, IsFinished = true });
                    uint[] lad, data1;
                    uint[] ids = Fetch(bus, out lad, out data1);
                    if (file == asc)
                    {
                        Assert.Equal(new uint[] { 0x1A2, 0x18FF00 }, ids);
                        // Bytes 01 02 land with the first byte lowest, 0x0201, the same value as
                        // 513 in the CSV.
                        Assert.Equal(new uint[] { 0x0201, 0x7F }, data1);
                    }
                    else
                    {
                        Assert.Equal(new uint[] { 291, 1110 }, ids);
                        Assert.Equal(new uint[] { 513, 255 }, data1);
                    }
                    // Length in bits 1-8, the controller's unique id in bits 17-24.
                    Assert.Equal(2u, (lad[0] >> 1) & 0xFF);
                    Assert.Equal(7u, lad[1] >> 17);
                }
            }
        }

        /// <summary>The user selects the node and opens its context menu.</summary>
        internal static ContextMenuStrip OpenMenu(Host host, TreeNode node)
        {
            // The node is selected before the menu opens, as the wrapper's handlers act on the
            // selected node.
            host.Tree.SelectedNode = node;
            ContextMenuStrip menu = node.ContextMenuStrip;
            // OnOpening raises the Opening event, so the handlers set each item's state as a real
            // right-click would.
            Host.Call(menu, "OnOpening", new System.ComponentModel.CancelEventArgs());
            return menu;
        }

        /// <summary>The user opens the node's context menu and clicks the item with this text.</summary>
        internal static void ClickMenu(Host host, TreeNode node, string text)
        {
            // First throws if no item has that text.
            OpenMenu(host, node).Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
        }

        internal static TreeNode Controller(Host host)
        {
            // The controller is the first node in tree order that carries the wrapper's controller
            // menu.
            return Flatten(host.Tree.Nodes).First(n => n.ContextMenuStrip == (ContextMenuStrip)Host.Get(host.Wrapper, "m_mnuController"));
        }

        internal static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in Flatten(n.Nodes)) yield return c;
            }
        }

        [Fact]
        public void UnfilteredReplayFromTheControllerMenu()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                TreeNode controller = Controller(host);
                string csv = WriteCsv(host.File_("trace.csv"));
                Host.OnDialog<DsCANReplayDlg>(d =>
                {
                    TextBox file = (TextBox)Host.Get(d, "txtLogFile"), passes = (TextBox)Host.Get(d, "custPasses"), interval = (TextBox)Host.Get(d, "custInterval");
                    Action ok = () => Host.Call(d, "btnOk_Click", d, EventArgs.Empty);
                    ok();                                         // no file
                    file.Text = host.File_("none.csv"); ok();     // missing file
                    file.Text = csv;
                    passes.Text = "2147483648"; ok();             // passes out of range
                    ((RadioButton)Host.Get(d, "rdbtnInterval")).Checked = true;
                    interval.Text = "0"; ok();                    // interval zero
                    ((RadioButton)Host.Get(d, "rdbtnPasses")).Checked = true;
                    passes.Text = "2";
                    ((CheckBox)Host.Get(d, "chkboxActivate")).Checked = true;
                    ok();
                });
                // The click shows the dialog, and the action runs each refused OK before the
                // accepted one.
                ClickMenu(host, controller, GUIResource.STR_OpenUnfilteredCANReplay);
                // Each refused OK shows one message box, compared after trimming trailing
                // whitespace.
                Assert.Equal(new[] {
                    GUIResource.STR_CANReplay_LogFilePath_Blank,
                    host.File_("none.csv") + Environment.NewLine + GUIResource.STR_CANReplay_LogFileNotExist + Environment.NewLine + GUIResource.STR_CANReplay_VerifyFileName,
                    GUIResource.STR_CANReplay_PassesValueLimit,
                    GUIResource.STR_CANReplay_ZeroOrLessValue }, Host.MessageBoxes.Select(m => m.TrimEnd()));

                // The running application has made the controller's database active (its variation read).
                var docs = DsBusManagerWrapper.m_DocumentManager;
                // The controller's first main block gives the database and block names passed to
                // SetActiveDatabase.
                var block = docs.GetControllerCANMMMainBlock(controller.Text)[0];
                docs.SetActiveDatabase(controller.Text, block.m_DBLink.m_sDBCName, block.m_sName, false);

                // Pre-start and then start send the configured CSV to the host's bus.
                Assert.True(host.Wrapper.PreStartCanReplay());
                Assert.True(host.Wrapper.StartCanReplay());
                // While it replays, the controller's unfiltered monitor and replay are greyed, and a filter can still be created.
                Func<string, bool> enabled = text => OpenMenu(host, controller).Items.Cast<ToolStripItem>().First(i => i.Text == text).Enabled;
                Assert.False(enabled(GUIResource.STR_BMW_OpenUnfilteredCANMonitor));
                Assert.False(enabled(GUIResource.STR_OpenUnfilteredCANReplay));
                Assert.True(enabled(GUIResource.STR_FS_CreateCANMonitorFilter));
                uint[] lad, data1;
                // The CSV's two ids come back, tagged in bits 17 and up with the controller's
                // unique id.
                Assert.Equal(new uint[] { 291, 1110 }, Fetch(host.Bus, out lad, out data1));
                Assert.Equal(host.Wrapper.GetCANUniqueIDOnControllerName(controller.Text), lad[0] >> 17);
                // With the application running, a database that is not active can be activated only once the replay has stopped.
                host.Wrapper.SetCurrentAppBoardStatus(1, new[] { host.File_("Sample.sdf") }, new[] { "Board1" }, new[] { 1 });
                host.Wrapper.SetApplicationRunning(true);
                // The first CAN2 child with a context menu: the database node of another
                // controller.
                TreeNode other = Flatten(host.Tree.Nodes).First(n => n.Parent != null && n.Parent.Text == "CAN2" && n.ContextMenuStrip != null);
                // The check reads whether the third item of that node's menu is enabled.
                Func<bool> activate = () => OpenMenu(host, other).Items[2].Enabled;
                Assert.False(activate());
                Assert.True(host.Wrapper.StopCanReplay());
                Assert.True(activate());
                host.Wrapper.SetApplicationRunning(false);
            }
        }

        [Fact]
        public void ParserRejectsUnknownExtensionAndMissingFile()
        {
            using (Host host = new Host())
            {
                File.WriteAllText(host.File_("trace.txt"), "x");
                // GetParserObject throws for a .txt file, carrying the resource message.
                Exception e = Assert.ThrowsAny<Exception>(() => CanReplayFileParser.GetParserObject(host.File_("trace.txt")));
                Assert.Equal(GUIResource.STR_CANREPLAY_FILEPARSER_InvalidExtension, e.Message);
                Assert.Throws<FileNotFoundException>(() => CanReplayFileParser.GetParserObject(host.File_("none.csv")));

                // Through a replay: the missing file is reported, and an empty list still goes to the bus.
                var bus = new CANMMMonitorDAQ_4dNET.LoopbackCanBus();
                // The missing file is reported as an error entry from the replay's thread, so the
                // test polls for it below.
                ReplayManager.instance.StartReplay(new CANReplayInfo { ControllerId = "8", FilterId = "0", FileName = host.File_("none.csv"), CANReplay = bus });
                // The replay's thread adds to the list while it is read: read a copy taken under its lock.
                Func<ErrorModuleSupporter.ConsoleErrorModuleSupporter.Entry[]> entries = () => { lock (host.Errors.Entries) return host.Errors.Entries.ToArray(); };
                // Polls for up to 100 × 50 ms until the not-found entry appears.
                for (int i = 0; i < 100 && !entries().Any(x => x.Id == DSErrorConstants.IDS_REPLAY_FILENOTFOUND_ERROR); i++)
                { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                Assert.Contains(entries(), x => x.Kind == "error" && x.Id == DSErrorConstants.IDS_REPLAY_FILENOTFOUND_ERROR);
            }
        }
    }
}
