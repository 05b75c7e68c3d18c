using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BusManagerWrapper.Tests
{
    public class DocumentTests
    {
        static string Texts(TreeView tree)
        {
            return string.Join("|", Flatten(tree.Nodes).Select(n => n.Text));
        }

        static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in Flatten(n.Nodes)) yield return c;
            }
        }

        /// <summary>Fills the new/open dialog, presses OK and tells whether the dialog stayed open.</summary>
        static bool[] FillSdfDialog(string path, string board)
        {
            bool[] stayedOpen = new bool[1];
            Host.OnDialog<DsSDFFileDialog>(d =>
            {
                ((TextBox)Host.Get(d, "txtPathName")).Text = path;
                ((TextBox)Host.Get(d, "txtPlatform")).Text = board;
                Host.Call(d, "btnOK_Click", d, EventArgs.Empty);
                stayedOpen[0] = d.Visible && d.DialogResult != DialogResult.OK;
                if (stayedOpen[0])
                    d.DialogResult = DialogResult.Cancel;
            });
            return stayedOpen;
        }

        bool Open(Host host, string path)
        {
            FillSdfDialog(path, "Board1");
            return host.Doc.OnOpenDocument(0, new string[0], new string[0], new int[0], 0);
        }

        [Fact]
        public void NewWithoutPathOrPlatformReportsAndKeepsTheDialogOpen()
        {
            using (Host host = new Host())
            {
                bool[] stayed = FillSdfDialog("", "Board1");
                Assert.False(host.Doc.OnNewDocument(0, new string[0], new string[0], new int[0], 0));
                Assert.True(stayed[0]);
                Assert.Contains(host.Errors.Entries, e => e.Kind == "error" && e.Id == DSErrorConstants.IDS_FILEEMPTY_ERROR);

                stayed = FillSdfDialog(host.File_("Sample.sdf"), "");
                Assert.False(host.Doc.OnNewDocument(0, new string[0], new string[0], new int[0], 0));
                Assert.True(stayed[0]);
                Assert.Contains(host.Errors.Entries, e => e.Kind == "error" && e.Id == DSErrorConstants.IDS_PLATFORMEMPTY_ERROR);
            }
        }

        [Fact]
        public void SaveAsCloseAndOpenBringBackTreeAndSettings()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                // The user sets the view filter of CAN1 to RX messages only.
                host.Tree.SelectedNode = Flatten(host.Tree.Nodes).First(n => n.Text == "CAN1");
                Host.Call(host.Wrapper, "toolStripVFShowOnlyRXMessages_Click", null, EventArgs.Empty);
                Assert.True(host.Wrapper.GetModified());
                string tree = Texts(host.Tree);

                string xml = host.File_("Saved.xml");
                Host.OnFileDialog(xml);
                Assert.True(host.Doc.OnSaveDocumentAs());
                Assert.True(File.Exists(xml));
                Assert.False(host.Wrapper.GetModified());

                Assert.True(host.Doc.OnCloseDocument());
                Assert.Empty(host.Tree.Nodes);

                Assert.True(Open(host, xml), string.Join(";", Host.MessageBoxes) + string.Join(";", host.Errors.Entries.Select(e => e.Kind + e.Id + e.Text1 + e.Text2)));
                Assert.Equal(tree, Texts(host.Tree));
                Assert.Equal("Board1", host.Wrapper.GetCurrentBoard());
                IDictionary filters = (IDictionary)Host.Get(host.Wrapper, "m_dictControllerNameVsEMessageDirection");
                Assert.Equal("ERXmessage", filters["CAN1"].ToString());
            }
        }
    }
}
