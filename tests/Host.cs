using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BusManagerWrapper.Tests
{
    /// <summary>
    /// Does the host's part as the example host does: both wrappers, the host's stand-ins, the
    /// tree inside a panel of a form; dialogs that the plug-in opens are filled by the test.
    /// </summary>
    public sealed class Host : IDisposable
    {
        public readonly DsBusManagerDocWrapper Doc = new DsBusManagerDocWrapper();
        public readonly DsBusManagerWrapper Wrapper = new DsBusManagerWrapper();
        public readonly CANMMMonitorDAQ_4dNET.LoopbackCanBus Bus = new CANMMMonitorDAQ_4dNET.LoopbackCanBus();
        public readonly ErrorModuleSupporter.ConsoleErrorModuleSupporter Errors = new ErrorModuleSupporter.ConsoleErrorModuleSupporter();
        public readonly BusMonitorViewHelper.BusMonitorViewHelperStub Views = new BusMonitorViewHelper.BusMonitorViewHelperStub();
        public readonly BusManagerDynamicalPart.DynamicCanMessageHost Dynamic = new BusManagerDynamicalPart.DynamicCanMessageHost();
        public readonly Form Form = new Form();
        public readonly Panel Panel = new Panel { Dock = DockStyle.Fill };
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "bmw" + Guid.NewGuid().ToString("N"));
        public string[] Sdfs = new string[0], Boards = new string[0];
        public int[] Running = new int[0];

        /// <summary>Texts of the message boxes the plug-in showed; each is answered with its first button.</summary>
        public static readonly System.Collections.Generic.List<string> MessageBoxes = new System.Collections.Generic.List<string>();
        readonly Timer Closer;

        public Host()
        {
            // Timers tick on the thread that starts them: each host closes the boxes of its own test.
            Closer = Poll(f =>
            {
                if (f.GetType().FullName != "System.Windows.Forms.MessageBox+MessageBoxForm") return false;
                MessageBoxes.Add((string)Get(f, "msgbox_text"));
                f.DialogResult = DialogResult.OK;
                return false;
            });
            MessageBoxes.Clear();
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Environment.SetEnvironmentVariable(GUIResource.STR_XSD_dSPACE_Root, bin);
            if (!DSParAccessAssembly.DSPlatformHelperClass.Registered.Contains("Board1"))
                DSParAccessAssembly.DSPlatformHelperClass.Registered.AddRange(new[] { "Board1", "Board2" });
            Directory.CreateDirectory(Dir);
            // Mono's file dialogs start in the desktop folder and refuse a name while it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            foreach (string f in Directory.GetFiles(Path.Combine(bin, "Data")))
                File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
            Form.Controls.Add(Panel);
            Form.Show();
            Bus.ResolveCANUniqueID = Wrapper.GetCANUniqueIDOnControllerName;
            Views.ViewResized += (h, width, height) => Wrapper.OnReSizeBusMonitorWindow(h, height, width);
            Doc.SetBusManagerWrapper(Wrapper, Errors, Bus, Views, Bus, Dynamic);
            Wrapper.Create(new SwampAssembly._Application(), Panel.Handle.ToInt32());
        }

        public string File_(string name) { return Path.Combine(Dir, name); }

        /// <summary>When a form of type T opens, fill runs on it (once).</summary>
        public static void OnDialog<T>(Action<T> fill) where T : Form
        {
            Poll(f =>
            {
                T dlg = f as T;
                if (dlg == null) return false;
                fill(dlg);
                return true;
            });
        }

        /// <summary>
        /// Every 50 ms, handle runs on each visible form until it returns true. Forms that other
        /// threads open or close meanwhile are looked at on the next tick.
        /// </summary>
        static Timer Poll(Func<Form, bool> handle)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form[] forms;
                try { forms = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)); }
                catch (InvalidOperationException) { return; }
                foreach (Form f in forms)
                    if (f.Visible && handle(f))
                    {
                        timer.Stop();
                        return;
                    }
            };
            timer.Start();
            return timer;
        }

        public static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static)
                .Invoke(o, args);
        }

        /// <summary>The user chooses New, names the file and the board, and confirms.</summary>
        public bool New(string sdf = "Sample.sdf", string board = "Board1")
        {
            OnDialog<DsSDFFileDialog>(d =>
            {
                ((TextBox)Get(d, "txtPathName")).Text = sdf == "" ? "" : File_(sdf);
                ((TextBox)Get(d, "txtPlatform")).Text = board;
                Call(d, "btnOK_Click", d, EventArgs.Empty);
                if (d.Visible && d.DialogResult != DialogResult.OK)
                    d.DialogResult = DialogResult.Cancel;
            });
            return Doc.OnNewDocument(Sdfs.Length, Sdfs, Boards, Running, 0);
        }

        public TreeView Tree { get { return (TreeView)Get(Wrapper, "m_TreeControl"); } }

        public void Dispose()
        {
            Closer.Dispose();
            Wrapper.Dispose();
            Doc.Dispose();
            Form.Dispose();
        }

        /// <summary>When a file dialog (Open or Save) opens, path is typed into it and confirmed.</summary>
        public static void OnFileDialog(string path)
        {
            Poll(f =>
            {
                if (f.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm") return false;
                object dlg = Get(f, "owner");
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dlg)).Text = path;
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", flags).Invoke(dlg, new object[] { null, EventArgs.Empty });
                return true;
            });
        }

        /// <summary>The parameter access of the host's variable browser (the application's variables).</summary>
        public DSParAccessAssembly.DSParAccess ParAccess
        {
            get
            {
                var app = (SwampAssembly._Application)Get(Wrapper, "m_Application");
                var browser = ((ComponentAssembly.HierarchyBrowserComponent)app.get_GetComponent("HierarchyBrowser.Component")).VariableBrowser;
                return (DSParAccessAssembly.DSParAccess)browser.GetInterfaceByString("{86DB47F6-E6D9-4B49-8800-C9700D06DA1C}");
            }
        }
    }
}
