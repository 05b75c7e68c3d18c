// Example host: does the host application's part for the plug-in. It creates both wrappers,
// hands over the host's stand-ins, puts the CAN tree into its panel and makes the host's calls
// from its menu. Arguments: the applications loaded on the boards, as pairs "<sdf file> <board>".
using System;
using System.Windows.Forms;
using BusManagerWrapper;

static class Program
{
    static DsBusManagerDocWrapper doc = new DsBusManagerDocWrapper();
    static DsBusManagerWrapper wrapper = new DsBusManagerWrapper();
    static CANMMMonitorDAQ_4dNET.LoopbackCanBus bus = new CANMMMonitorDAQ_4dNET.LoopbackCanBus();
    static Timer daq = new Timer { Interval = 200 };
    static string[] sdfs, boards;
    static int[] running;

    [STAThread]
    static void Main(string[] args)
    {
        // An odd argument count drops the last argument. Five arguments give 5 / 2 = 2 pairs, and
        // the fifth argument is ignored.
        sdfs = new string[args.Length / 2];
        boards = new string[args.Length / 2];
        // One state per application, all 0 at first. The same array goes to the document calls and
        // to SetCurrentAppBoardStatus, and SetRunning changes it in place.
        running = new int[args.Length / 2];
        // Pair i takes args[2i] as SDF file and args[2i+1] as board. For example, "a.sdf Board1
        // b.sdf Board2" gives sdfs {a.sdf, b.sdf} and boards {Board1, Board2}.
        for (int i = 0; i < sdfs.Length; i++) { sdfs[i] = args[2 * i]; boards[i] = args[2 * i + 1]; }
        // Board1 and Board2 go into DSPlatformHelperClass.Registered before any wrapper or
        // document call runs.
        DSParAccessAssembly.DSPlatformHelperClass.Registered.AddRange(new[] { "Board1", "Board2" });

        Form form = new Form { Text = "Example host", Width = 640, Height = 520 };
        Panel panel = new Panel { Dock = DockStyle.Fill };
        form.Controls.Add(panel);
        MenuStrip menu = new MenuStrip();
        form.Controls.Add(menu);
        // New and Open pass the running states the Application menu last set, or all 0 before
        // either entry is used.
        Add(menu, "&File", "&New", () => doc.OnNewDocument(sdfs.Length, sdfs, boards, running, 0));
        Add(menu, "&File", "&Open", () => doc.OnOpenDocument(sdfs.Length, sdfs, boards, running, 0));
        Add(menu, "&File", "&Save", () => doc.OnSaveDocument());
        Add(menu, "&File", "Save &As", () => doc.OnSaveDocumentAs());
        Add(menu, "&File", "&Close", () => doc.OnCloseDocument());
        Add(menu, "&Application", "&Running", () => SetRunning(1));
        Add(menu, "&Application", "&Stopped", () => SetRunning(0));
        Add(menu, "&Monitoring", "&Start", () =>
        {
            // The pre, start and post calls run in this order, and the DAQ timer starts polling
            // only after all three.
            wrapper.OnPreStartCANMonitoring();
            wrapper.OnStartCANMonitoring();
            wrapper.OnPostStartCANMonitoring();
            daq.Start();
        });
        // The timer stops before the wrapper hears of the stop, so no fetch tick follows
        // OnStopBusMonitoring.
        Add(menu, "&Monitoring", "S&top", () => { daq.Stop(); wrapper.OnStopBusMonitoring(EInitiator.CONTROLDESKUSER); });
        Add(menu, "&Replay", "&Start", () => { wrapper.PreStartCanReplay(); wrapper.StartCanReplay(); });
        Add(menu, "&Replay", "S&top", () => wrapper.StopCanReplay());
        // While the timer runs, each 200 ms tick first prepares and then completes one DAQ data
        // fetch.
        daq.Tick += (s, e) => { wrapper.OnPrepareDAQDataFetch(); wrapper.OnCompleteDAQDataFetch(); };

        BusMonitorViewHelper.BusMonitorViewHelperStub views = new BusMonitorViewHelper.BusMonitorViewHelperStub();
        // The view reports width before height, but OnReSizeBusMonitorWindow takes height before
        // width, so the two are swapped here.
        views.ViewResized += (h, width, height) => wrapper.OnReSizeBusMonitorWindow(h, height, width);
        views.ViewClosed += h => wrapper.OnCloseBusMonitorWindow(h);
        // The loopback bus looks up CAN unique IDs through the wrapper by controller name, and
        // this delegate is set before the bus is handed over.
        bus.ResolveCANUniqueID = wrapper.GetCANUniqueIDOnControllerName;
        doc.SetBusManagerWrapper(wrapper, new ErrorModuleSupporter.ConsoleErrorModuleSupporter(), bus,
            views, bus, new BusManagerDynamicalPart.DynamicCanMessageHost());
        // Reading panel.Handle creates the panel's window if it does not exist yet, so Create
        // always gets a real handle.
        wrapper.Create(new SwampAssembly._Application(), panel.Handle.ToInt32());
        // The wrapper window is made to fill the panel's client area from 0,0, both when the form
        // first shows and on every later resize.
        panel.Resize += (s, e) => wrapper.SetWindowPos(0, 0, panel.ClientSize.Width, panel.ClientSize.Height);
        form.Shown += (s, e) => wrapper.SetWindowPos(0, 0, panel.ClientSize.Width, panel.ClientSize.Height);
        // The timer stops first, so no tick reaches a disposed wrapper. The wrapper is disposed
        // before the document.
        form.FormClosed += (s, e) => { daq.Stop(); wrapper.Dispose(); doc.Dispose(); };
        Application.Run(form);
    }

    /// <summary>
    /// Gives every application the same state (1 running, 0 stopped), reports the updated per-board
    /// states, and then sets the overall running flag from the same value.
    /// </summary>
    static void SetRunning(int state)
    {
        for (int i = 0; i < running.Length; i++) running[i] = state;
        wrapper.SetCurrentAppBoardStatus(sdfs.Length, sdfs, boards, running);
        wrapper.SetApplicationRunning(state != 0);
    }

    /// <summary>
    /// Looks for a top-level item whose text equals top, adding it at the end if there is none,
    /// then adds an entry that runs action on click. If several items share the text, the last one
    /// wins.
    /// </summary>
    static void Add(MenuStrip menu, string top, string text, Action action)
    {
        ToolStripMenuItem parent = null;
        foreach (ToolStripMenuItem item in menu.Items)
            if (item.Text == top) parent = item;
        if (parent == null) menu.Items.Add(parent = new ToolStripMenuItem(top));
        parent.DropDownItems.Add(text, null, (s, e) => action());
    }
}
