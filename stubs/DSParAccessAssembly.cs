// Stand-in for the host application's parameter access library: keeps the values written to
// model variables (by variable path) and reads them back, and lists the registered platforms.
using System;
using System.Collections.Generic;

namespace DSParAccessAssembly
{
    public interface IDSParAccess2
    {
        void GetPlatformName(out string platformName);
        void PrepareToReadAndWrite2(string fileName);
        void WriteParameter2(string variable, object value, int mode);
        void ReadParameter2(string variable, out object value, int mode);
    }

    public class DSParAccess : IDSParAccess2
    {
        readonly ComponentAssembly.VariableBrowser browser;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        string fileName;

        internal DSParAccess(ComponentAssembly.VariableBrowser browser) { this.browser = browser; }

        public void GetPlatformName(out string platformName) { platformName = browser.PlatformOf(fileName); }

        public void PrepareToReadAndWrite2(string fileName)
        {
            if (browser.SignalTrees.Item(fileName) == null)
                throw new InvalidOperationException("The file is not loaded: " + fileName);
            this.fileName = fileName;
        }

        public void WriteParameter2(string variable, object value, int mode)
        {
            // A variable keeps its type: a value of another type (such as text) is converted to
            // the type of the value the variable holds. A new variable written as text of an
            // 8-bit number (the switch and variation variables) holds a byte.
            object old;
            byte b;
            if (values.TryGetValue(variable, out old) && old != null && value != null && old.GetType() != value.GetType())
                value = Convert.ChangeType(value, old.GetType(), System.Globalization.CultureInfo.InvariantCulture);
            else if (old == null && value is string && byte.TryParse((string)value, out b))
                value = b;
            values[variable] = value;
        }

        public void ReadParameter2(string variable, out object value, int mode)
        {
            if (!values.TryGetValue(variable, out value)) value = null;
        }
    }

    public interface DSPlatformHelper
    {
        void Init();
        void GetRegisteredProcessorPlatforms(out object platforms);
    }

    public class DSPlatformHelperClass : DSPlatformHelper
    {
        // The platforms registered with the host; the host adds them.
        public static readonly List<string> Registered = new List<string>();
        bool initialized;

        public void Init() { initialized = true; }

        public void GetRegisteredProcessorPlatforms(out object platforms)
        {
            if (!initialized) throw new InvalidOperationException("Init was not called.");
            platforms = Registered.ToArray();
        }
    }
}
