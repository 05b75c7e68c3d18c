/*
 * Drives the bus manager wrapper's filter commands the way a user would through its tree view.
 * Each test opens a new document in a Host and queues a scripted answer for the filter dialog
 * before the click that opens it. It then selects a tree node and calls the wrapper's private
 * click handler by name. Assertions read the tree node text and image index, the filter data kept
 * by the static data handler, and the message boxes Host records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BusManagerWrapper.Tests
{
    public class FilterTests
    {
        /// <summary>
        /// Controller nodes such as CAN1 and CAN2, and global filters, hang directly under this
        /// first node.
        /// </summary>
        static TreeNode Root(Host host) { return host.Tree.Nodes[0]; }
        /// <summary>
        /// First throws when no controller has that text, so a missing controller fails the test at
        /// once; Child returns null instead, so tests can assert that a filter node is gone.
        /// </summary>
        static TreeNode Ctrl(Host host, string name) { return Root(host).Nodes.Cast<TreeNode>().First(n => n.Text == name); }
        static TreeNode Child(TreeNode parent, string text) { return parent.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text); }

        static void Click(Host host, TreeNode node, string handler)
        {
            // The handler gets a null sender, so the selected node is the only target the test
            // gives it; it must be set before the call.
            host.Tree.SelectedNode = node;
            Host.Call(host.Wrapper, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// When the filter dialog opens, the name and rows (name, from, to, direction, mode, type)
        /// are typed in and OK is pressed; a dialog that stays open is cancelled.
        /// </summary>
        static void FilterDialog(string name, params string[][] rows)
        {
            Host.OnDialog<DsFilterSettingsDlg>(d =>
            {
                ((TextBox)Host.Get(d, "txtFilterName")).Text = name;
                ((CheckBox)Host.Get(d, "chkLogActive")).Checked = false;
                // Clearing first means only the scripted rows reach OK, even when an edit opens
                // the dialog with the stored items already in the grid.
                DataGridView grid = (DataGridView)Host.Get(d, "gridFilterItems");
                grid.Rows.Clear();
                foreach (string[] r in rows)
                    grid.Rows.Add(r[0], r[1], r[2], r[3], r[4], r[5]);
                // Each row holds six cells in the order named in the summary above.
                Host.Call(d, "btnOK_Click", d, EventArgs.Empty);
                // The second test depends on this: rejected input ends with Cancel and no stored
                // change.
                if (d.DialogResult != DialogResult.OK) d.DialogResult = DialogResult.Cancel;
            });
        }

        [Fact]
        public void FiltersAreCreatedEditedSwitchedDeletedAndSaved()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                FilterDialog("Engine", new[] { "Low", "0x100", "0x1FF", "RX", "Pass", GUIResource.STR_FILTERNODE_TYPE_RANGE });
                Click(host, Ctrl(host, "CAN1"), "toolStripFSCreateCANMonitorFilter_Click");
                TreeNode engine = Child(Ctrl(host, "CAN1"), "Engine");
                Assert.NotNull(engine);
                // 38 marks an active filter and 37 an inactive one, as the deactivate and activate
                // steps below show.
                Assert.Equal(38, engine.ImageIndex);
                FilterDialog("All", new[] { "Any", "0", "7FF", "RX/TX", "Blocking", GUIResource.STR_FILTERNODE_TYPE_RANGE });
                Click(host, Root(host), "tsCreateGlobalMonitorFilter_Click");
                TreeNode all = Child(Root(host), "All");
                Assert.NotNull(all);
                Assert.Equal(38, all.ImageIndex);

                // Edit: new name and a second item; the node follows.
                FilterDialog("Engine2", new[] { "Low", "100", "1FF", "RX", "Pass", GUIResource.STR_FILTERNODE_TYPE_RANGE },
                    new[] { "Body", "200", "", "TX", "Blocking", GUIResource.STR_FILTERNODE_TYPE_MESSAGE });
                Click(host, engine, "toolStripFSEditFilterSetting_Click");
                Assert.Equal("Engine2", engine.Text);
                // The handler is a static field, and it is fetched again after the reopen below
                // rather than kept.
                var handler = DsBusManagerWrapper.m_BusMonitorHelper.m_FilterSettingsDataHandler;
                DsFilterSettingsData data = handler.GetFilterSetting("CAN1", Convert.ToUInt16(engine.Name));
                // Identifiers are read as hex with or without 0x. "100" to "1FF" gives 0x100 and
                // 0x1FF. The message row with a blank To and From "200" is stored as 0x200 to
                // 0x200.
                Assert.Equal(new uint[] { 0x100, 0x1FF, 0x200, 0x200 }, data.FilterItemData.SelectMany(i => new[] { i.IdentifierRangeFrom, i.IdentifierRangeTo }));

                Click(host, engine, "toolStripFSDeactivateFilter_Click");
                Assert.Equal(37, engine.ImageIndex);
                Assert.False(data.FilterActive);
                Click(host, engine, "toolStripFSActivateFilter_Click");
                Assert.Equal(38, engine.ImageIndex);
                // Deactivating all filters of CAN1 reaches Engine2 even though it was just
                // activated on its own.
                Click(host, Ctrl(host, "CAN1"), "toolStripFSDeactivateAllFilters_Click");
                Assert.Equal(37, engine.ImageIndex);
                Click(host, Root(host), "toolStripGlobalDeactivateAllFilters_Click");
                Assert.Equal(37, all.ImageIndex);
                Click(host, Root(host), "toolStripGlobalActivateAllFilters_Click");
                Assert.Equal(38, all.ImageIndex);
                // None of the create, edit or switch steps above shows a message box.
                Assert.Empty(Host.MessageBoxes);

                // Saved with the document and back after Close and Open.
                string xml = host.File_("Filters.xml");
                // The queued path answers the Save As file dialog.
                Host.OnFileDialog(xml);
                Assert.True(host.Doc.OnSaveDocumentAs());
                Assert.True(host.Doc.OnCloseDocument());
                // Opening asks for the file through this dialog, which is given the saved path and
                // a platform name.
                Host.OnDialog<DsSDFFileDialog>(d =>
                {
                    ((TextBox)Host.Get(d, "txtPathName")).Text = xml;
                    ((TextBox)Host.Get(d, "txtPlatform")).Text = "Board1";
                    Host.Call(d, "btnOK_Click", d, EventArgs.Empty);
                });
                Assert.True(host.Doc.OnOpenDocument(0, new string[0], new string[0], new int[0], 0));
                engine = Child(Ctrl(host, "CAN1"), "Engine2");
                all = Child(Root(host), "All");
                // After the reload, Engine2 is still inactive and All is still active, so the
                // active state is saved for each filter.
                Assert.Equal(37, engine.ImageIndex);
                Assert.Equal(38, all.ImageIndex);
                handler = DsBusManagerWrapper.m_BusMonitorHelper.m_FilterSettingsDataHandler;
                Assert.Equal(2, handler.GetFilterSetting("CAN1", Convert.ToUInt16(engine.Name)).FilterItemData.Length);
                // A new filter on another controller does not reuse a loaded ID.
                FilterDialog("Body", new[] { "Low", "0x200", "0x2FF", "RX", "Pass", GUIResource.STR_FILTERNODE_TYPE_RANGE });
                Click(host, Ctrl(host, "CAN2"), "toolStripFSCreateCANMonitorFilter_Click");
                // A node's Name holds the numeric filter ID, which GetFilterSetting takes as a
                // UInt16. The new filter's ID must differ from both loaded ones.
                Assert.DoesNotContain(Child(Ctrl(host, "CAN2"), "Body").Name, new[] { engine.Name, all.Name });

                // Delete one, then all of the root's (each asks first; the box is confirmed).
                Click(host, engine, "toolStripFSDeleteFilterSetting_Click");
                Assert.Null(Child(Ctrl(host, "CAN1"), "Engine2"));
                // With Engine2 deleted, CAN1 has no filters left.
                Assert.Equal(0, handler.GetFilterCountForController("CAN1"));
                Click(host, Root(host), "toolStripGlobalDeleteAllFilters_Click");
                Assert.Null(Child(Root(host), "All"));
                // Global filters are counted under the root node's text, used as the controller
                // name.
                Assert.Equal(0, handler.GetFilterCountForController(Root(host).Text));
                // Each delete shows one confirmation box, which gives two in all.
                Assert.Equal(2, Host.MessageBoxes.Count);
            }
        }

        [Fact]
        public void FilterDialogRefusesBlankNameAndBadIdentifiersAndWritesNothing()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                var handler = DsBusManagerWrapper.m_BusMonitorHelper.m_FilterSettingsDataHandler;
                // A name of a single space counts as blank.
                FilterDialog(" ", new[] { "Low", "100", "1FF", "RX", "Pass", GUIResource.STR_FILTERNODE_TYPE_RANGE });
                Click(host, Ctrl(host, "CAN1"), "toolStripFSCreateCANMonitorFilter_Click");
                // From 200 is greater than To 100, so the range is refused.
                FilterDialog("Engine", new[] { "Low", "200", "100", "RX", "Pass", GUIResource.STR_FILTERNODE_TYPE_RANGE });
                Click(host, Ctrl(host, "CAN1"), "toolStripFSCreateCANMonitorFilter_Click");
                FilterDialog("All", new[] { "Any", "0", "20000000", "RX", "Pass", GUIResource.STR_FILTERNODE_TYPE_RANGE });
                Click(host, Root(host), "tsCreateGlobalMonitorFilter_Click");
                // None of the three refused dialogs left a filter in the handler or a node in the
                // tree.
                Assert.Equal(0, handler.GetFilterCountForController("CAN1"));
                Assert.Equal(0, handler.GetFilterCountForController(Root(host).Text));
                Assert.Null(Child(Ctrl(host, "CAN1"), "Engine"));
                Assert.Null(Child(Root(host), "All"));

                // An edit with a wrong identifier leaves the stored filter as it was.
                FilterDialog("Engine", new[] { "Low", "100", "1FF", "RX", "Pass", GUIResource.STR_FILTERNODE_TYPE_RANGE });
                Click(host, Ctrl(host, "CAN1"), "toolStripFSCreateCANMonitorFilter_Click");
                TreeNode engine = Child(Ctrl(host, "CAN1"), "Engine");
                // "xyz" is not a hex value, so the edit is refused.
                FilterDialog("Renamed", new[] { "Low", "xyz", "1FF", "RX", "Pass", GUIResource.STR_FILTERNODE_TYPE_RANGE });
                Click(host, engine, "toolStripFSEditFilterSetting_Click");
                DsFilterSettingsData data = handler.GetFilterSetting("CAN1", Convert.ToUInt16(engine.Name));
                Assert.Equal("Engine", data.FilterName);
                Assert.Equal(0x1FFu, data.FilterItemData[0].IdentifierRangeTo);
                Assert.Equal("Engine", engine.Text);

                // The same range message, formatted with a newline, is expected once for each of
                // the two refused ranges.
                string range = string.Format(GUIResource.STR_MSG_GRIDROW_INVALID_IDENTIFIER_RANGE, Environment.NewLine);
                // The boxes come in the order of the attempts: blank name, two bad ranges, then
                // the unreadable value in the refused edit.
                Assert.Equal(new[] { GUIResource.STR_MSG_FILTER_BLANK_FILTER_NAME, range, range,
                    GUIResource.STR_MSG_GRIDROW_INVALID_IDENTIFIER_RANGE_VALUES }, Host.MessageBoxes);
            }
        }
    }
}
