/*
 * Drives the bus manager wrapper's tree menus and dialogs the way a user would, through a Host
 * that builds a new document. The tests then check the layouts, parameters, registry values and
 * tree contents that result. Helpers find tree nodes by text path or level, select a node and
 * invoke the named private click handler on the wrapper, and read the names of open layouts from
 * the instrumentation component of the wrapper's application. Dialog tests first give
 * Host.OnDialog an action that fills and confirms the next dialog of a type, then click the item
 * that shows it, so the action is registered before the click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BusManagerWrapper.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Walks the tree depth first, yielding each node before its children, so callers see nodes
        /// in display order; being an iterator, it reads the tree only while the result is
        /// enumerated.
        /// </summary>
        static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in All(n.Nodes)) yield return c;
            }
        }

        /// <summary>
        /// Follows the path one text per level, starting at the roots; First throws if a level has
        /// no node with that text, and an empty path returns null.
        /// </summary>
        static TreeNode Node(Host host, params string[] path)
        {
            TreeNodeCollection nodes = host.Tree.Nodes;
            TreeNode node = null;
            foreach (string p in path)
            {
                node = nodes.Cast<TreeNode>().First(n => n.Text == p);
                nodes = node.Nodes;
            }
            return node;
        }

        /// <summary>
        /// The document's root is the first top-level node; controllers are its direct children.
        /// </summary>
        static TreeNode Root(Host host) { return host.Tree.Nodes[0]; }
        static TreeNode Ctrl(Host host, string name) { return Root(host).Nodes.Cast<TreeNode>().First(n => n.Text == name); }
        /// <summary>
        /// Level counts from the root at 0, controller at 1 and the node holding the messages at 2,
        /// so Level 3 matches only message nodes, however deep All walks.
        /// </summary>
        static TreeNode Msg(Host host, string ctrl, string msg) { return All(Ctrl(host, ctrl).Nodes).First(n => n.Level == 3 && n.Text == msg); }

        /// <summary>
        /// The wrapper's handlers act on the tree's selected node, so the selection is set before
        /// the handler is invoked by name with a null sender.
        /// </summary>
        static void Click(Host host, TreeNode node, string handler)
        {
            host.Tree.SelectedNode = node;
            Host.Call(host.Wrapper, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Reaches the layouts through the wrapper's m_Application field, its instrumentation
        /// component and the interface looked up by that identifier string; each call walks the
        /// chain again, so every result reflects the layouts open at that moment.
        /// </summary>
        static InstAutoAssembly.Layouts Layouts(Host host)
        {
            var app = (SwampAssembly._Application)Host.Get(host.Wrapper, "m_Application");
            var comp = (InstAutoAssembly.InstrumentationComponent)app.get_GetComponent("Instrumentation.Component");
            return ((InstAutoAssembly.Instrumentation)comp.GetComponentInterfaceByString("{E9014B14-91C0-11D3-9BB5-00104B6A208F}")).Layouts;
        }

        static string[] LayoutNames(Host host) { return Layouts(host).Cast<InstAutoAssembly.Layout>().Select(l => l.Name).ToArray(); }

        /// <summary>
        /// Prepares the next layout-name dialog to take these two templates and press OK.
        /// </summary>
        static void LayoutNamesDialog(string tx, string rx)
        {
            Host.OnDialog<DsLayoutNameConfigurationDlg>(d =>
            {
                ((TextBox)Host.Get(d, "txtTXLayoutName")).Text = tx;
                ((TextBox)Host.Get(d, "txtRXLayoutName")).Text = rx;
                Host.Call(d, "btnOk_Click", d, EventArgs.Empty);
                // When OK refuses the input, the dialog's result stays other than OK, so it is set
                // to Cancel to close the dialog and let the menu click return.
                if (d.DialogResult != DialogResult.OK) d.DialogResult = DialogResult.Cancel;
            });
        }

        [Fact]
        public void LayoutNameTemplatesNameTheViewsOpenedAfterwards()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                LayoutNamesDialog("tx%can%msgid", "rx%controller%msgname");
                Click(host, Root(host), "tsConfigureLayoutNames_Click");
                // No message box means both templates were accepted.
                Assert.Empty(Host.MessageBoxes);

                // Macros expand in lower case with a leading underscore: rx, %controller and
                // %msgname give rx_can1_enginedata, and tx, %can and %msgid give tx_can1_0x200 for
                // BodyStatus, id 512.
                Click(host, Msg(host, "CAN1", "EngineData"), "MSGOpenRXView_Click");
                Click(host, Msg(host, "CAN1", "BodyStatus"), "MSGOpenTXView_Click");
                Assert.Contains("rx_can1_enginedata", LayoutNames(host));
                Assert.Contains("tx_can1_0x200", LayoutNames(host));

                // Reopened, the dialog shows each template in its own box.
                string shownTx = null, shownRx = null;
                Host.OnDialog<DsLayoutNameConfigurationDlg>(d =>
                {
                    // Reads the two templates the dialog shows, then cancels so nothing is stored
                    // again.
                    shownTx = d.TXLayoutName; shownRx = d.RXLayoutName;
                    d.DialogResult = DialogResult.Cancel;
                });
                Click(host, Root(host), "tsConfigureLayoutNames_Click");
                Assert.Equal("tx%can%msgid", shownTx);
                Assert.Equal("rx%controller%msgname", shownRx);
            }
        }

        [Fact]
        public void LayoutNameTemplateWithSpaceOrWithoutMessageMacroIsRefused()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                // A space in the TX template is refused as an invalid character.
                LayoutNamesDialog("tx %msgname", "rx%msgname");
                Click(host, Root(host), "tsConfigureLayoutNames_Click");
                // A TX template with %can but no message macro is refused for lacking it.
                LayoutNamesDialog("tx%can", "rx%msgname");
                Click(host, Root(host), "tsConfigureLayoutNames_Click");
                Assert.Equal(new[] { GUIResource.STR_CONFIGURE_LAYOUTNAME_InvalidCharacters, GUIResource.STR_CONFIGURE_LAYOUTNAME_ContainsMacro }, Host.MessageBoxes);
                string rx, tx;
                var dm = DsBusManagerWrapper.m_DocumentManager;
                // Both refusals leave no template stored; the out parameters come in the order rx,
                // then tx.
                dm.GetLayoutNameConfig(out rx, out tx);
                Assert.Equal(new string[] { null, null }, new[] { rx, tx });
            }
        }
            [Fact]
        public void DecodingFramesGivesIntelAndMotorolaSignalValues()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                // Signals are looked up by the controller's unique id and the message id, so the
                // id is taken from CAN1 of this document.
                uint can1 = host.Wrapper.GetCANUniqueIDOnControllerName("CAN1");
                List<BusManagerWrapper.CanCoding.SignalInfo> signals;
                // EngineData, Intel: EngineSpeed = 0x2710 * 0.25, EngineTemp = 100 - 40.
                Assert.True(BusManagerWrapper.CanCoding.CanCodingWrapper.GetSignalsInfo(
                    new MessageStruct { m_ui32CANUnqiueID = can1, m_ui32MsgID = 256, m_ui32MsgData1 = 0x00642710 }, out signals));
                // 0x2710 is 10000, times 0.25 gives 2500; the byte above it, 0x64, is 100, and
                // minus 40 gives 60.
                Assert.Equal(new[] { "EngineSpeed=2500", "EngineTemp=60" }, signals.Select(x => x.SignalName + "=" + x.SignalValue));
                // BodyStatus, Motorola: DoorOpen at bit 0; Speed from bit 8 (most significant) down: 0x1234 * 0.01.
                Assert.True(BusManagerWrapper.CanCoding.CanCodingWrapper.GetSignalsInfo(
                    new MessageStruct { m_ui32CANUnqiueID = can1, m_ui32MsgID = 512, m_ui32MsgData1 = 0x68240001 }, out signals));
                // 0x1234 is 4660, times 0.01 gives 46.6; the lowest bit of the data, 1, is
                // DoorOpen.
                Assert.Equal(new[] { "DoorOpen=1", "Speed=46.6" }, signals.Select(x => x.SignalName + "=" + x.SignalValue));
                // An id with no message behind it makes GetSignalsInfo return false.
                Assert.False(BusManagerWrapper.CanCoding.CanCodingWrapper.GetSignalsInfo(
                    new MessageStruct { m_ui32CANUnqiueID = can1, m_ui32MsgID = 999 }, out signals));
            }
        }

        [Fact]
        public void PropertiesKeepAuthorAndDescription()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                // Fills author and description on the document's property page and confirms it.
                Host.OnDialog<DsPropPageCAN>(d =>
                {
                    ((TextBox)Host.Get(d, "txtAuthor")).Text = "Ann";
                    ((TextBox)Host.Get(d, "txtDescription")).Text = "Bench car";
                    Host.Call(d, "btnOK_Click", d, EventArgs.Empty);
                });
                Click(host, Root(host), "OnProperties_Click");
                string author, description, file, path;
                DsBusManagerWrapper.m_DocumentManager.GetDocumentInfo(out author, out description, out file, out path);
                Assert.Equal("Ann", author);
                Assert.Equal("Bench car", description);
                // Changing the properties marks the document modified.
                Assert.True(host.Wrapper.GetModified());
            }
        }

        /// <summary>
        /// Texts of the message nodes under one controller in tree order, read afresh on each call
        /// so the result follows the view filter.
        /// </summary>
        static string[] MsgTexts(Host host, string ctrl)
        {
            return All(Ctrl(host, ctrl).Nodes).Where(n => n.Level == 3).Select(n => n.Text).ToArray();
        }

        [Fact]
        public void ViewFilterShowsOnlyTxMessagesThenAllAgain()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                string[] all = MsgTexts(host, "CAN1");
                Assert.Equal(new[] { "EngineData", "BodyStatus" }, all);
                // The filter is chosen on CAN1, yet CAN2's tree changes too: it keeps only
                // EngineData, its sent message.
                Click(host, Ctrl(host, "CAN1"), "toolStripVFShowOnlyTXMessages_Click");
                Assert.Equal(new[] { "BodyStatus" }, MsgTexts(host, "CAN1"));
                Assert.Equal(new[] { "EngineData" }, MsgTexts(host, "CAN2"));
                Click(host, Ctrl(host, "CAN1"), "toolStripVFShowAllMessages_Click");
                Assert.Equal(all, MsgTexts(host, "CAN1"));
            }
        }

        /// <summary>The user Ctrl-clicks the further nodes after selecting the first.</summary>
        static void SelectMany(Host host, params TreeNode[] nodes)
        {
            // The selected node is set first and the list filled after it, so the multi-selection
            // ends up exactly as given, whatever the setter did to the list.
            host.Tree.SelectedNode = nodes[0];
            // SelectedNodes is found by reflection on the tree's actual type and used as a
            // List<TreeNode>; Clear and AddRange change the selection in place.
            var selected = (List<TreeNode>)host.Tree.GetType().GetProperty("SelectedNodes").GetValue(host.Tree);
            selected.Clear();
            selected.AddRange(nodes);
        }

        [Fact]
        public void ViewsOfSeveralMessagesOpenAndCloseByDirection()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                // EngineData is received on CAN1 and sent on CAN2, while BodyStatus is sent on
                // CAN1; this decides which views each direction opens.
                TreeNode engine1 = Msg(host, "CAN1", "EngineData"), body1 = Msg(host, "CAN1", "BodyStatus"), engine2 = Msg(host, "CAN2", "EngineData");
                // RX: only the received message of the two gets a view.
                SelectMany(host, engine1, body1);
                Host.Call(host.Wrapper, "MSGOpenAllRXView_Click", null, EventArgs.Empty);
                // With no templates set, a view is named controller, two underscores, message and
                // direction, all in lower case.
                Assert.Equal(new[] { "can1__enginedata_rx" }, LayoutNames(host));
                // TX: both sent messages, on two controllers.
                SelectMany(host, body1, engine2);
                Host.Call(host.Wrapper, "MSGOpenAllTXView_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "can1__enginedata_rx", "can1__bodystatus_tx", "can2__enginedata_tx" }, LayoutNames(host));
                // Closing the TX views removes both TX layouts and keeps the RX one.
                Host.Call(host.Wrapper, "MSGCloseAllTXView_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "can1__enginedata_rx" }, LayoutNames(host));
                SelectMany(host, engine1, body1);
                Host.Call(host.Wrapper, "MSGCloseAllRXView_Click", null, EventArgs.Empty);
                Assert.Empty(LayoutNames(host));
                // An entry of kind error would show that one of the handlers failed.
                Assert.Empty(host.Errors.Entries.Where(e => e.Kind == "error"));
            }
        }

        [Fact]
        public void SingleMessageViewClosesAndStatusWindowOpensOnce()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                Click(host, Msg(host, "CAN1", "BodyStatus"), "MSGOpenTXView_Click");
                Click(host, Msg(host, "CAN1", "EngineData"), "MSGOpenRXView_Click");
                // One layout each for the TX view and the RX view.
                Assert.Equal(2, LayoutNames(host).Length);
                Click(host, Msg(host, "CAN1", "BodyStatus"), "MSGCloseTXView_Click");
                Click(host, Msg(host, "CAN1", "EngineData"), "MSGCloseRXView_Click");
                Assert.Empty(LayoutNames(host));

                // The status window is opened from the node that holds CAN1's messages.
                TreeNode block = Msg(host, "CAN1", "EngineData").Parent;
                Click(host, block, "CTRLTXStatusWindow_Click");
                // The second click does not build another layout, so only _all_msg_can1 is open.
                Click(host, block, "CTRLTXStatusWindow_Click");
                Assert.Equal(new[] { "_all_msg_can1" }, LayoutNames(host));
                Assert.Empty(host.Errors.Entries.Where(e => e.Kind == "error"));
            }
        }

        [Fact]
        public void MessagePropertiesShowIdConfigurationDatabaseAndKeepReadOnly()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                string[] shown = null;
                // Captures the caption, the id, configuration and database labels and the
                // read-only box, then confirms.
                Host.OnDialog<DsMessageProperties>(d =>
                {
                    shown = new[] { d.Text, ((Label)Host.Get(d, "lblIDValue")).Text, ((Label)Host.Get(d, "lblConfigVal")).Text,
                        ((Label)Host.Get(d, "lblDatabaseVal")).Text, ((CheckBox)Host.Get(d, "checkReadOnly")).Checked.ToString() };
                    Host.Call(d, "btnOK_Click", d, EventArgs.Empty);
                });
                Click(host, Msg(host, "CAN1", "BodyStatus"), "OnProperties_Click");
                // Id 512 is shown as 200, its hex digits without a prefix.
                Assert.Equal(new[] { "BodyStatus Properties", "200", "Static", "Sample", "True" }, shown);
                dSPACE.CANMMGUI.DSElements.DSRTIMessage msg = null;
                // The document still holds the message as read-only after OK.
                Assert.True(DsBusManagerWrapper.m_DocumentManager.GetRTIMessageByName("CAN1", "Sample", "can1", "BodyStatus", ref msg));
                Assert.Equal("True", msg.m_sIsReadOnly);
            }
        }

        [Fact]
        public void ActivatingADatabaseWritesSwitchAndVariationThatTheTimerReadsBack()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                // CAN1's first child is its database node, whose image index changes once the
                // database is active.
                TreeNode db = Ctrl(host, "CAN1").Nodes[0];
                // The application runs with another variation than the database's (0).
                host.ParAccess.WriteParameter2("\"CAN1\"/\"_Variation\"", (byte)1, 1);
                // Board status and the running flag are set before the click, since the assertions
                // below expect activation to write the application's parameters.
                host.Wrapper.SetCurrentAppBoardStatus(1, new[] { host.File_("Sample.sdf") }, new[] { "Board1" }, new[] { 1 });
                host.Wrapper.SetApplicationRunning(true);
                int inactive = db.ImageIndex;
                Click(host, db, "RTDBActivate_Click");
                object sw, variation;
                host.ParAccess.ReadParameter2("\"CAN1\"/\"_VariationSwitch\"", out sw, 1);
                host.ParAccess.ReadParameter2("\"CAN1\"/\"_Variation\"", out variation, 1);
                // Activation sets the switch to 1 and puts the variation back to the database's 0.
                Assert.Equal(new object[] { (byte)1, (byte)0 }, new[] { sw, variation });
                // The image changes only after the timer reads the parameters back, so messages
                // are pumped every 20 ms for up to six seconds until the index moves.
                DateTime end = DateTime.Now.AddSeconds(6);
                while (db.ImageIndex == inactive && DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                Assert.Equal(2, db.ImageIndex);
                host.Wrapper.SetApplicationRunning(false);
            }
        }

        [Fact]
        public void MonitoringSettingsAreStoredInTheRegistryShownAgainAndOutOfRangeRefused()
        {
            // Settings live under this subkey of the current user's hive, where any values the
            // user already had are kept too.
            string path = GUIResource.STR_GLOBALCAN_RegistrySubKeyPath;
            // Whatever the user had stored is put back at the end.
            var saved = new Dictionary<string, object>();
            // (Values are removed rather than the key: Mono keeps a deleted key marked as such.)
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                foreach (string n in key.GetValueNames()) { saved[n] = key.GetValue(n); key.DeleteValue(n); }
            // The finally block puts the user's values back even when an assertion fails.
            try
            {
                using (Host host = new Host())
                {
                    Assert.True(host.New());
                    // Chooses a time buffer of 5000 with both options checked and confirms.
                    Host.OnDialog<DsGlobalCanMonitoringDlg>(d =>
                    {
                        ((RadioButton)Host.Get(d, "rdbtnTimeBuffer")).Checked = true;
                        ((NumericUpDown)Host.Get(d, "spinValue")).Value = 5000;
                        ((CheckBox)Host.Get(d, "chkboxSynchronizeToGlobalTime")).Checked = true;
                        ((CheckBox)Host.Get(d, "chkboxStartCANReplay")).Checked = true;
                        Host.Call(d, "btnOk_Click", d, EventArgs.Empty);
                    });
                    Click(host, Root(host), "toolStripConfigureBMSettings_Click");
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
                    {
                        Assert.Equal("5000", Convert.ToString(key.GetValue(GUIResource.STR_GLOBALCAN_TimeBuffer)));
                        // With the time buffer chosen, no record-size value is written.
                        Assert.Null(key.GetValue(GUIResource.STR_GLOBALCAN_RecordSizeBuffer));
                        Assert.Equal("True", Convert.ToString(key.GetValue(GUIResource.STR_GLOBALCAN_SynchToGlobalTime)));
                        Assert.Equal("True", Convert.ToString(key.GetValue(GUIResource.STR_GLOBALCAN_StartCANReplay)));
                    }
                    // The bus gets the same settings the registry holds.
                    Assert.Equal(new object[] { 5000, true, true }, new object[] { host.Bus.BufferSize, host.Bus.SynchronizeToGlobalTime, host.Bus.StartCANReplay });

                    // Reopened, the dialog shows what was stored; a buffer beyond the maximum and
                    // then a record buffer below the minimum are refused with the label's message.
                    object[] shown = null;
                    string[] labels = new string[2];
                    bool stayedOpen = false;
                    Host.OnDialog<DsGlobalCanMonitoringDlg>(d =>
                    {
                        NumericUpDown spin = (NumericUpDown)Host.Get(d, "spinValue");
                        Label label = (Label)Host.Get(d, "lblBufferErrMessage");
                        shown = new object[] { ((RadioButton)Host.Get(d, "rdbtnTimeBuffer")).Checked, spin.Value,
                            ((CheckBox)Host.Get(d, "chkboxSynchronizeToGlobalTime")).Checked, ((CheckBox)Host.Get(d, "chkboxStartCANReplay")).Checked };
                        // 3000000000 exceeds int.MaxValue, 2147483647, so OK is refused and the
                        // label names that limit.
                        spin.Value = 3000000000;
                        Host.Call(d, "btnOk_Click", d, EventArgs.Empty);
                        labels[0] = label.Text;
                        ((RadioButton)Host.Get(d, "rdbtnRecordSizeBuffer")).Checked = true;
                        // 10 is below the record buffer's minimum of 200, refused with the
                        // resource message followed by the limit.
                        spin.Value = 10;
                        Host.Call(d, "btnOk_Click", d, EventArgs.Empty);
                        labels[1] = label.Text;
                        // Both refusals keep the dialog open with a result other than OK; Cancel
                        // then closes it.
                        stayedOpen = d.Visible && d.DialogResult != DialogResult.OK;
                        d.DialogResult = DialogResult.Cancel;
                    });
                    Click(host, Root(host), "toolStripConfigureBMSettings_Click");
                    // NumericUpDown.Value is a decimal, hence 5000m.
                    Assert.Equal(new object[] { true, 5000m, true, true }, shown);
                    Assert.Equal(new[] { "Enter the value less than 2147483647", GUIResource.STR_ERRMSG_RECORDSIZE_BUFFER + " 200" }, labels);
                    Assert.True(stayedOpen);
                    // The refused values left the stored settings unchanged.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
                    {
                        Assert.Equal("5000", Convert.ToString(key.GetValue(GUIResource.STR_GLOBALCAN_TimeBuffer)));
                        Assert.Null(key.GetValue(GUIResource.STR_GLOBALCAN_RecordSizeBuffer));
                    }
                }
            }
            finally
            {
                // Every value is deleted first, including those the test wrote, before the saved
                // ones are written back.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                {
                    foreach (string n in key.GetValueNames()) key.DeleteValue(n);
                    foreach (var kv in saved) key.SetValue(kv.Key, kv.Value);
                }
            }
        }

        [Fact]
        public void GatewayNodeOpensAndClosesItsLayout()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                // The gateway node sits under the RT-CAN HW node.
                TreeNode gateway = Node(host, "RT-CAN HW", "Gateway1[CAN1-CAN2]");
                Assert.Equal(40, gateway.ImageIndex);
                var menu = gateway.ContextMenuStrip;
                ToolStripItem close = menu.Items["tsCloseGatewayLayout"];

                // Close Layout is offered only while the layout is open.
                host.Tree.SelectedNode = gateway;
                // The menu's Opening handler decides whether Close Layout is enabled, so it is
                // invoked again before each check.
                Host.Call(host.Wrapper, "m_mnuGatewayNode_Opening", menu, new System.ComponentModel.CancelEventArgs());
                Assert.False(close.Enabled);
                Click(host, gateway, "GatewayCreateLayout_Click");
                Assert.Equal(new[] { "gateway1" }, LayoutNames(host));
                // The two direction headlines of a gateway without filters.
                Assert.Equal(2, Layouts(host).Item("gateway1").Instruments.Count);
                Host.Call(host.Wrapper, "m_mnuGatewayNode_Opening", menu, new System.ComponentModel.CancelEventArgs());
                Assert.True(close.Enabled);
                // Open again brings the open layout to the front instead of building a second one.
                Layouts(host).Item("gateway1").Active = false;
                Click(host, gateway, "GatewayCreateLayout_Click");
                Assert.True(Layouts(host).Item("gateway1").Active);
                Assert.Single(LayoutNames(host));

                // Closing removes the gateway's layout without logging an error.
                Click(host, gateway, "GatewayCloseLayout_Click");
                Assert.Empty(LayoutNames(host));
                Assert.Empty(host.Errors.Entries.Where(e => e.Kind == "error"));
            }
        }
    }
}
