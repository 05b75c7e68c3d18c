// Stand-in for the host application's instrumentation automation library: the instrumentation
// component with its layouts, the instruments placed on them and the data connections.
using System;
using System.Collections;
using System.Collections.Generic;

namespace InstAutoAssembly
{
    public enum CDWindowState
    {
        Normal, Maximized,
        CDWindowStateNormal = Normal, CDWindowStateMaximized = Maximized,
        dsCDWSNormal = Normal, dsCDWSMaximized = Maximized
    }

    // The component the host hands out as "Instrumentation.Component".
    public class InstrumentationComponent : TrcParserComponentAssembly.DSIComponent
    {
        readonly Instrumentation instrumentation = new Instrumentation();

        public object GetComponentInterfaceByString(string iid)
        {
            if (iid == "{E9014B14-91C0-11D3-9BB5-00104B6A208F}") return instrumentation;
            throw new ArgumentException("The instrumentation component has no interface " + iid);
        }
    }

    public class Instrumentation
    {
        public Layouts Layouts { get; } = new Layouts();
        public DSIConnectionController DataKernel { get; } = new DSIConnectionController();
    }

    // Keeps the connections between model variables and instrument properties.
    public class DSIConnectionController
    {
        public List<string[]> Connections { get; } = new List<string[]>();

        public void AddConnection(string sdfFile, string variable, string readLayout, string readTarget, string readArgument,
            string trigger, string writeLayout, string writeSource, string writeArgument)
        {
            Connections.Add(new[] { sdfFile, variable, readLayout, readTarget, readArgument, trigger, writeLayout, writeSource, writeArgument });
        }
    }

    public class Layouts : IEnumerable
    {
        readonly List<Layout> layouts = new List<Layout>();

        public Layout Add(string name)
        {
            var layout = new Layout(this, name);
            layouts.Add(layout);
            Console.WriteLine("Layout created: " + name);
            return layout;
        }

        public Layout Item(string name)
        {
            return layouts.Find(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void Remove(string name)
        {
            Layout layout = Item(name);
            if (layout == null) return;
            layouts.Remove(layout);
            Console.WriteLine("Layout closed: " + name + " (" + layout.Instruments.Count + " instruments)");
        }

        // A copy, so that callers may remove layouts while they go through them.
        public IEnumerator GetEnumerator() { return layouts.ToArray().GetEnumerator(); }
    }

    public class Document
    {
        public bool Temporary { get; set; }
    }

    public class Layout : Document
    {
        readonly Layouts owner;

        internal Layout(Layouts owner, string name) { this.owner = owner; Name = name; }

        public string Name { get; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int GridWidth { get; set; }
        public int GridHeight { get; set; }
        public uint AmbientBackColor { get; set; }
        public bool Active { get; set; }
        public CDWindowState WindowState { get; set; }
        public Instruments Instruments { get; } = new Instruments();

        public void Close() { owner.Remove(Name); }
    }

    public class Instruments
    {
        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            { "Virtual Instruments:StaticText", typeof(StaticTextLib.StaticText) },
            { "Virtual Instruments:CheckButton", typeof(CheckButtonLib.CheckButton) },
            { "Virtual Instruments:MultiStateLED", typeof(MultiStateLEDLib.MultiStateLED) },
            { "Virtual Instruments:SelectionBox", typeof(SelectionBoxLib.SelectionBox) },
            { "Virtual Instruments:Display", typeof(displayLib.Display) },
            { "Virtual Instruments:NumericInput", typeof(NumericInputLib.NumericInput) },
            { "Virtual Instruments:Message", typeof(MessageLib.Message) },
            { "Virtual Instruments:PushButton", typeof(pushbuttonLib.DSIPushButton) },
            { "Virtual Instruments:RadioButton", typeof(pushbuttonLib.DSIRadioButton) },
        };

        readonly Dictionary<string, InstrumentParts.Instrument> instruments = new Dictionary<string, InstrumentParts.Instrument>();

        public int Count { get { return instruments.Count; } }

        // Places a new instrument of the given kind; a name already in use gets a number appended.
        public string Add(string kind, string name, int x, int y, int width, int height)
        {
            Type type;
            if (!kinds.TryGetValue(kind, out type)) throw new ArgumentException("Unknown instrument kind " + kind);
            string unique = name;
            for (int i = 1; instruments.ContainsKey(unique); i++) unique = name + "_" + i;
            var instrument = (InstrumentParts.Instrument)Activator.CreateInstance(type);
            instrument.Name = unique;
            instrument.X = x;
            instrument.Y = y;
            instrument.Width = width;
            instrument.Height = height;
            instruments.Add(unique, instrument);
            return unique;
        }

        public object Item(string name)
        {
            InstrumentParts.Instrument instrument;
            return instruments.TryGetValue(name, out instrument) ? instrument : null;
        }
    }
}
