/*
 * Tests the document side of the bus manager wrapper through a test Host: each test builds a fresh
 * Host, drives new, open, save, close, reload and experiment calls on its document and wrapper,
 * and checks the resulting tree, stored settings and logged errors. Dialog answers are registered
 * before the document call that shows the dialog, so the order of setup and call matters. Tree
 * contents are compared as one pipe-joined string of node texts in pre-order. Tests that run the
 * application pump the message loop until a timer changes a database node's image index.
 */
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
        /// <summary>
        /// Joins every node's text in pre-order with "|". For a root "Bus" with children "CAN1" and
        /// "CAN2", the result is "Bus|CAN1|CAN2". Two snapshots are equal only when both the texts
        /// and their order match.
        /// </summary>
        static string Texts(TreeView tree)
        {
            return string.Join("|", Flatten(tree.Nodes).Select(n => n.Text));
        }

        /// <summary>
        /// Walks the tree depth-first and lazily. Each node is yielded before its children, and the
        /// recursion is as deep as the tree.
        /// </summary>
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
            // This is a one-element array so the lambda can report its result after it runs. The
            // handler only fires when a later document call shows the dialog, so callers read the
            // flag after that call, not when this method returns.
            bool[] stayedOpen = new bool[1];
            Host.OnDialog<DsSDFFileDialog>(d =>
            {
                ((TextBox)Host.Get(d, "txtPathName")).Text = path;
                ((TextBox)Host.Get(d, "txtPlatform")).Text = board;
                // Invokes the dialog's own OK handler so its validation runs on the filled fields.
                Host.Call(d, "btnOK_Click", d, EventArgs.Empty);
                // The dialog counts as kept open when validation refused to close it: it is still
                // visible and has no OK result.
                stayedOpen[0] = d.Visible && d.DialogResult != DialogResult.OK;
                // A refused dialog is ended with Cancel so the document call that showed it can
                // return.
                if (stayedOpen[0])
                    d.DialogResult = DialogResult.Cancel;
            });
            return stayedOpen;
        }

        /// <summary>
        /// Queues the dialog answer first; OnOpenDocument then gets the path from that dialog, not
        /// from its empty argument arrays.
        /// </summary>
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
                // An empty path is refused first. The second case below supplies a real path but
                // an empty platform, so each refusal logs its own error id.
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
                // The filter click applies to the tree's selected node, so CAN1 is selected before
                // the handler is invoked.
                Host.Call(host.Wrapper, "toolStripVFShowOnlyRXMessages_Click", null, EventArgs.Empty);
                Assert.True(host.Wrapper.GetModified());
                // Snapshot taken before saving, to compare with the tree rebuilt after reopening.
                string tree = Texts(host.Tree);

                // Saved in a folder below the SDF's: the document keeps the SDF's path relative to its own.
                string xml = Path.Combine(Directory.CreateDirectory(host.File_("out")).FullName, "Saved.xml");
                // The save dialog's answer must be queued before OnSaveDocumentAs shows it.
                Host.OnFileDialog(xml);
                Assert.True(host.Doc.OnSaveDocumentAs());
                Assert.True(File.Exists(xml));
                Assert.False(host.Wrapper.GetModified());

                Assert.True(host.Doc.OnCloseDocument());
                // Closing the document empties the tree, so the later equality proves the reopen
                // rebuilt it.
                Assert.Empty(host.Tree.Nodes);

                // On failure, the assertion message lists the captured message boxes and error
                // entries to show why the open failed.
                Assert.True(Open(host, xml), string.Join(";", Host.MessageBoxes) + string.Join(";", host.Errors.Entries.Select(e => e.Kind + e.Id + e.Text1 + e.Text2)));
                Assert.Equal(tree, Texts(host.Tree));
                Assert.Equal("Board1", host.Wrapper.GetCurrentBoard());
                // Saved.xml lies in "out" below the SDF's folder, so the stored path climbs one
                // level. Path.Combine gives "../Sample.sdf" or "..\Sample.sdf" depending on the
                // platform's separator.
                Assert.Equal(Path.Combine("..", "Sample.sdf"), DsBusManagerWrapper.m_DocumentManager.SourceFileRelativePath);
                Assert.Equal(host.File_("Sample.sdf"), host.Wrapper.GetSourceSDF());
                // Reads the wrapper's private map from controller name to message direction. The
                // RX-only choice made before saving must come back as ERXmessage.
                IDictionary filters = (IDictionary)Host.Get(host.Wrapper, "m_dictControllerNameVsEMessageDirection");
                Assert.Equal("ERXmessage", filters["CAN1"].ToString());
            }
        }
    

        [Fact]
        public void NewWithAnRtiDocumentThatBreaksTheSchemaShowsTheErrorReport()
        {
            using (Host host = new Host())
            {
                // Writes a copy of the sample SDF plus an RTI document whose root element is
                // wrong.
                File.WriteAllText(host.File_("Broken.sdf"), File.ReadAllText(host.File_("Sample.sdf")));
                File.WriteAllText(host.File_("Broken_RTICANMM.cancfg"), "<?xml version=\"1.0\"?>\n<WrongRoot GUID=\"1\" />");
                bool[] stayed = FillSdfDialog(host.File_("Broken.sdf"), "Board1");
                Assert.False(host.Doc.OnNewDocument(0, new string[0], new string[0], new int[0], 0));
                Assert.True(stayed[0]);
                // The schema error report reaches the user in a message box that names the
                // offending root element. No bus manager is created.
                Assert.Contains(Host.MessageBoxes, m => m.Contains("WrongRoot"));
                Assert.False(host.Wrapper.BusManagerExists());
            }
        }

        [Fact]
        public void SdfAndPlatformQueries()
        {
            using (Host host = new Host())
            {
                string sdf = host.File_("Sample.sdf"), cancfg = host.File_("Sample_RTICANMM.cancfg");
                string[] docs, platforms;
                Assert.True(host.Doc.GetRTIDocuments(sdf, out docs, out platforms));
                Assert.Equal(new[] { cancfg }, docs);
                Assert.Equal(new[] { "Board1" }, platforms);
                // A missing SDF and an SDF without a SystemType entry both return false. Only the
                // second logs IDS_SDFSYSTEMTYPE_ERROR.
                Assert.False(host.Doc.GetRTIDocuments(host.File_("Missing.sdf"), out docs, out platforms));
                File.WriteAllText(host.File_("NoType.sdf"), "[System]\nRTP=RTP1\n");
                Assert.False(host.Doc.GetRTIDocuments(host.File_("NoType.sdf"), out docs, out platforms));
                Assert.Contains(host.Errors.Entries, e => e.Kind == "error" && e.Id == DSErrorConstants.IDS_SDFSYSTEMTYPE_ERROR);
                // A multi-processor SDF gives the RTI documents that exist and each board once.
                File.Copy(cancfg, host.File_("Second_RTICANMM.cancfg"));
                // The three RTP sections each name a board and a file. RTP1 (Board1, Sample.dbc)
                // maps to Sample_RTICANMM.cancfg, which exists. RTP2 (Board1, Missing.dbc) has no
                // document and is skipped. RTP3 (Board2, Second.dbc) maps to the file copied
                // above. The result is two documents, and Board1 appears once although two
                // sections name it.
                File.WriteAllText(host.File_("Multi.sdf"), "[System]\nSystemType=MultiProcessorSystem\nRTP1=RTP1\nRTP2=RTP2\nRTP3=RTP3\n" +
                    "[RTP1]\nBoardName=Board1\nFile=Sample.dbc\n[RTP2]\nBoardName=Board1\nFile=Missing.dbc\n[RTP3]\nBoardName=Board2\nFile=Second.dbc\n");
                Assert.True(host.Doc.GetRTIDocuments(host.File_("Multi.sdf"), out docs, out platforms));
                Assert.Equal(new[] { cancfg, host.File_("Second_RTICANMM.cancfg") }, docs);
                Assert.Equal(new[] { "Board1", "Board2" }, platforms);

                // With a configured board the registered platforms are Board1 and Board2. An empty
                // input gives null and logs IDS_CONFIGPLATFORM_ERROR.
                Assert.Equal(new[] { "Board1", "Board2" }, host.Doc.GetRegisteredPlatforms(new[] { "Board1" }, DIALOGTYPE.ESDFDialog));
                Assert.Null(host.Doc.GetRegisteredPlatforms(new string[0], DIALOGTYPE.ESDFDialog));
                Assert.Contains(host.Errors.Entries, e => e.Id == DSErrorConstants.IDS_CONFIGPLATFORM_ERROR);

                Assert.False(host.Wrapper.BusManagerExists());
                // No bus manager exists until New succeeds. After that, the board and both SDF
                // paths come from the dialog answer queued by host.New.
                Assert.True(host.New());
                Assert.True(host.Wrapper.BusManagerExists());
                Assert.Equal(new[] { "Board1" }, host.Doc.GetConfiguredPlatforms());
                Assert.Equal("Board1", host.Wrapper.GetCurrentBoard());
                Assert.Equal(sdf, host.Wrapper.GetSourceSDF());
                Assert.Equal(sdf, host.Wrapper.GetCurrentSDFFilePath());
                // A new document counts as modified until it is saved.
                Assert.True(host.Wrapper.GetModified());

                bool exists; string file;
                // An unsaved document reports no bus manager file. After the save, the file is the
                // path chosen in the save dialog.
                host.Wrapper.GetBusManagerFile(out exists, out file);
                Assert.False(exists);
                string xml = host.File_("Saved.xml");
                Host.OnFileDialog(xml);
                Assert.True(host.Doc.OnSaveDocument());
                host.Wrapper.GetBusManagerFile(out exists, out file);
                Assert.True(exists);
                Assert.Equal(xml, file);
                bool isBm = false;
                // isBm is passed by ref and reused. The second call has to set it back to false
                // for the cancfg file.
                host.Wrapper.CheckWhetherBusManagerFile(xml, ref isBm);
                Assert.True(isBm);
                host.Wrapper.CheckWhetherBusManagerFile(cancfg, ref isBm);
                Assert.False(isBm);

                // Marking the SDF absent disables the tree; marking it present enables the tree
                // again.
                host.Wrapper.SetSDFFilePresent(false);
                Assert.False(host.Wrapper.GetSDFFilePresent());
                Assert.False(host.Tree.Enabled);
                host.Wrapper.SetSDFFilePresent(true);
                Assert.True(host.Tree.Enabled);
            }
        }

        [Fact]
        public void LoadFromExperimentOpensTheSavedConfiguration()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                string tree = Texts(host.Tree);
                string xml = host.File_("Saved.xml");
                Host.OnFileDialog(xml);
                Assert.True(host.Doc.OnSaveDocumentAs());

                // A return of 1 is success. Loading also records the experiment name as the owner.
                Assert.Equal(1, host.Wrapper.LoadBusManagerFromExperiment("Exp1", xml, 0));
                Assert.True(host.Wrapper.BusManagerExists());
                Assert.Equal(tree, Texts(host.Tree));
                string owner = null;
                host.Wrapper.GetOwningExperiment(ref owner);
                Assert.Equal("Exp1", owner);

                // The second variant also takes one SDF, one board and one status, all given as
                // arrays with a count. It replaces the owner with Exp2 and sets the current board.
                Assert.Equal(1, host.Wrapper.LoadBusManagerFromExperiment2("Exp2", xml, 1,
                    new[] { host.File_("Sample.sdf") }, new[] { "Board1" }, new[] { 0 }, 0));
                Assert.Equal(tree, Texts(host.Tree));
                Assert.Equal("Board1", host.Wrapper.GetCurrentBoard());
                host.Wrapper.GetOwningExperiment(ref owner);
                Assert.Equal("Exp2", owner);

                // With nothing modified, LoadBusManager still loads the file.
                Assert.True(host.Doc.OnCloseDocument());
                // After the close, LoadBusManager is expected to rebuild the same tree from the
                // saved file.
                host.Wrapper.LoadBusManager(xml, 0);
                Assert.Equal(tree, Texts(host.Tree));
            }
        }

        [Fact]
        public void SdfReloadFollowsTheChangedRtiDocument()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                Host.OnFileDialog(host.File_("Saved.xml"));
                Assert.True(host.Doc.OnSaveDocumentAs());
                Assert.Contains("BodyStatus", Texts(host.Tree));

                // The RTI build writes the document anew: a message less and a new GUID.
                string cancfg = host.File_("Sample_RTICANMM.cancfg");
                // The non-greedy pattern stops at the first closing tag after BodyStatus's opening
                // tag. Singleline lets "." cross newlines, so exactly that message element is
                // removed.
                string text = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(cancfg),
                    "<Message m_sName=\"BodyStatus\".*?</Message>", "", System.Text.RegularExpressions.RegexOptions.Singleline);
                // Swaps the document's GUID string for a different one to imitate a new RTI build.
                File.WriteAllText(cancfg, text.Replace("6f1c2a4e-3b7d-4c8e-9a21-5d0e7f3b9c11", "7a2d3b5f-0000-4c8e-9a21-5d0e7f3b9c12"));

                // The reload rebuilds the tree from the changed document. BodyStatus is gone and
                // the other messages stay.
                Assert.Equal(1, host.Wrapper.OnSDFFileReloaded(0));
                Assert.DoesNotContain("BodyStatus", Texts(host.Tree));
                Assert.Contains("EngineSpeed", Texts(host.Tree));

                // Opened again, the document finds its SDF and follows the next build.
                Assert.True(host.Doc.OnCloseDocument());
                Assert.True(Open(host, host.File_("Saved.xml")));
                // Matching only the "7a2d3b5f-0000" prefix works because the GUID written above
                // starts with it. The second build also renames EngineTemp to OilTemp.
                File.WriteAllText(cancfg, File.ReadAllText(cancfg).Replace("7a2d3b5f-0000", "8b3e4c6a-0000").Replace("EngineTemp", "OilTemp"));
                Assert.Equal(1, host.Wrapper.OnSDFFileReloaded(0));
                Assert.Contains("OilTemp", Texts(host.Tree));
                Assert.DoesNotContain("EngineTemp", Texts(host.Tree));
            }
        }

        /// <summary>
        /// The host starts the application with CAN1's variation variable at 0 (the variation of
        /// CAN1's database) and lets the wrapper's timer tick; returns that database's node.
        /// </summary>
        static TreeNode RunApplication(Host host)
        {
            // The database node is the first child of the CAN1 node. Its current image index is
            // the baseline the loop waits to see change.
            TreeNode db = Flatten(host.Tree.Nodes).First(n => n.Text == "CAN1").Nodes[0];
            int normal = db.ImageIndex;
            var app = (SwampAssembly._Application)Host.Get(host.Wrapper, "m_Application");
            var browser = ((ComponentAssembly.HierarchyBrowserComponent)app.get_GetComponent("HierarchyBrowser.Component")).VariableBrowser;
            var access = (DSParAccessAssembly.DSParAccess)browser.GetInterfaceByString("{86DB47F6-E6D9-4B49-8800-C9700D06DA1C}");
            // Sets CAN1's variation variable to 0 through the browser's parameter-access
            // interface, before the board is reported running.
            access.WriteParameter2("\"CAN1\"/\"_Variation\"", (byte)0, 1);

            // One SDF and one board are given, with status 1, which reports the application as
            // running on that board.
            host.Wrapper.SetCurrentAppBoardStatus(1, new[] { host.File_("Sample.sdf") }, new[] { "Board1" }, new[] { 1 });
            host.Wrapper.SetApplicationRunning(true);
            DateTime end = DateTime.Now.AddSeconds(6);
            // DoEvents processes pending window messages so the timer's UI updates can run on this
            // thread. The loop stops when the image changes or after six seconds; on timeout the
            // caller's assertion fails.
            while (db.ImageIndex == normal && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return db;
        }

        [Fact]
        public void RunningApplicationMarksTheActiveDatabase()
        {
            // The wrapper leaves the cross-thread check on, and the timer's ticks pass it.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                using (Host host = new Host())
                {
                    // Creating the Host does not switch the cross-thread check off.
                    Assert.True(Control.CheckForIllegalCrossThreadCalls);
                    Assert.True(host.New());
                    TreeNode db = RunApplication(host);
                    // Index 2 marks the running database. Stopping the application turns it to 3.
                    Assert.Equal(2, db.ImageIndex);

                    host.Wrapper.SetApplicationRunning(false);
                    Assert.Equal(3, db.ImageIndex);
                }
            }
            finally { Control.CheckForIllegalCrossThreadCalls = false; }
        }

        [Fact]
        public void ExperimentOwnershipIsKeptAndRemoved()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                host.Wrapper.SetOwningExperiment("Exp1");
                host.Wrapper.SetOwningOpenStatus(true);
                Assert.True(host.Wrapper.GetModified());
                string owner = null;
                bool open = false;
                host.Wrapper.GetOwningExperiment(ref owner);
                host.Wrapper.GetOwningOpenStatus(ref open);
                Assert.Equal("Exp1", owner);
                Assert.True(open);

                // Removing the document from its experiment clears the owner to null and the open
                // status to false.
                host.Wrapper.RemoveFromExperiment();
                host.Wrapper.GetOwningExperiment(ref owner);
                host.Wrapper.GetOwningOpenStatus(ref open);
                Assert.Null(owner);
                Assert.False(open);
            }
        }

        [Fact]
        public void DynamicMessagesGoToTheHostUnderTheControllersTrcPrefix()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                // The application is run first; the start path for free raw messages is then the
                // controller's path under "Model Root".
                RunApplication(host);
                string start = host.Wrapper.GetStartPathFreeRawMessages("CAN1");
                Assert.Equal("Model Root/CAN1/", start);

                string path;
                // A created message gets a path under the start path and is recorded once by the
                // host's dynamic-message list. Deleting it empties that list again.
                Assert.True(host.Wrapper.CreateMessage(start, host.File_("Sample.sdf"), null, true, out path));
                Assert.StartsWith(start, path);
                Assert.Single(host.Dynamic.Messages);
                Assert.True(host.Wrapper.DeleteMessage(path, host.File_("Sample.sdf"), true));
                Assert.Empty(host.Dynamic.Messages);
            }
        }

        static ComponentAssembly.VariableBrowser Browser(Host host)
        {
            var app = (SwampAssembly._Application)Host.Get(host.Wrapper, "m_Application");
            // Same component lookup as in RunApplication, returning only the variable browser.
            return ((ComponentAssembly.HierarchyBrowserComponent)app.get_GetComponent("HierarchyBrowser.Component")).VariableBrowser;
        }

        [Fact]
        public void SdfReload2TakesTheHostsApplicationStateAndAlignmentRereadsTheRtiDocument()
        {
            // The host reports the application stopped, then running, on Board1 (each in a fresh session).
            foreach (int running in new[] { 0, 1 })
                using (Host host = new Host())
                {
                    Assert.True(host.New());
                    Host.OnFileDialog(host.File_("Saved.xml"));
                    Assert.True(host.Doc.OnSaveDocumentAs());
                    string sdf = host.File_("Sample.sdf"), cancfg = host.File_("Sample_RTICANMM.cancfg");
                    string text = File.ReadAllText(cancfg);
                    // The variation variable is written before the reload so a running application
                    // can mark CAN1's database.
                    host.ParAccess.WriteParameter2("\"CAN1\"/\"_Variation\"", (byte)0, 1);

                    // The RTI build gave the document a new GUID. In mode 1 a stopped application
                    // means animation mode, which the user is told; a running one starts the timer,
                    // which marks CAN1's database active.
                    File.WriteAllText(cancfg, text.Replace("6f1c2a4e-3b7d-4c8e-9a21-5d0e7f3b9c11", "7a2d3b5f-0000-4c8e-9a21-5d0e7f3b9c12"));
                    Assert.Equal(1, host.Wrapper.OnSDFFileReloaded2(1, new[] { sdf }, new[] { "Board1" }, new[] { running }, 1));
                    // Only a stopped application logs the animation-mode info, and only a running
                    // one enables the active-database timer.
                    Assert.Equal(running == 0, host.Errors.Entries.Any(e => e.Id == DSErrorConstants.IDS_INANIMATIONMODE_INFO));
                    Assert.Equal(running == 1, ((System.Timers.Timer)Host.Get(host.Wrapper, "m_TimerActiveDatabase")).Enabled);
                    // The stopped case ends here. The running case waits for the timer to set
                    // index 2.
                    if (running == 0) continue;
                    TreeNode db = Flatten(host.Tree.Nodes).First(n => n.Text == "CAN1").Nodes[0];
                    DateTime end = DateTime.Now.AddSeconds(6);
                    while (db.ImageIndex != 2 && DateTime.Now < end)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    Assert.Equal(2, db.ImageIndex);
                    // The application is stopped before aligning. The rewrite below starts from
                    // the text read earlier and drops BodyStatus.
                    host.Wrapper.SetApplicationRunning(false);

                    // Aligning re-reads the RTI documents into the configuration (the tree is not rebuilt).
                    File.WriteAllText(cancfg, System.Text.RegularExpressions.Regex.Replace(text,
                        "<Message m_sName=\"BodyStatus\".*?</Message>", "", System.Text.RegularExpressions.RegexOptions.Singleline));
                    string[] docs = { cancfg };
                    Assert.Equal("", host.Wrapper.AlignBusManagerToSDF(ref docs));
                    dSPACE.CANMMGUI.DSElements.DSRTIMessage msg = null;
                    // After aligning, the configuration no longer finds BodyStatus, while
                    // EngineData is still found.
                    Assert.False(DsBusManagerWrapper.m_DocumentManager.GetRTIMessageByName("CAN1", "Sample", "can1", "BodyStatus", ref msg));
                    Assert.True(DsBusManagerWrapper.m_DocumentManager.GetRTIMessageByName("CAN1", "Sample", "can1", "EngineData", ref msg));
                }
        }

        [Fact]
        public void NewBoardAssignedByTheHostBecomesCurrentAndSimulinkStopsTheApplication()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                string sdf = host.File_("Sample.sdf");
                // A board other than the one the variable browser has is refused.
                Assert.Equal(0, host.Wrapper.OnNewBoardAssigned("Board2"));
                Assert.Equal("Board1", host.Wrapper.GetCurrentBoard());

                // Once the browser is assigned Board2, the same call returns 1, and both the
                // current board and the configured platforms follow.
                Browser(host).AssignPlatform(sdf, "Board2");
                Assert.Equal(1, host.Wrapper.OnNewBoardAssigned("Board2"));
                Assert.Equal("Board2", host.Wrapper.GetCurrentBoard());
                Assert.Equal(new[] { "Board2" }, host.Doc.GetConfiguredPlatforms());

                TreeNode db = RunApplication(host);
                Assert.Equal(2, db.ImageIndex);
                Browser(host).AssignPlatform(sdf, "NoBoard");
                // The name SIMULINK is not taken as the board. The current board becomes the
                // browser's NoBoard, and the database image changes to 3, as it does when the
                // application stops.
                Assert.Equal(1, host.Wrapper.OnNewBoardAssigned("SIMULINK"));
                Assert.Equal("NoBoard", host.Wrapper.GetCurrentBoard());
                Assert.Equal(3, db.ImageIndex);
            }
        }
    }
}
