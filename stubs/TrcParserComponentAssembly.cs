// Stand-in for the host application's trace-file parser component: components hand out their
// interfaces by identifier, and the parser loads a variable description file into the browser.
using System;

namespace TrcParserComponentAssembly
{
    public interface DSIComponent
    {
        object GetComponentInterfaceByString(string iid);
    }

    public interface DSIParserInterface
    {
        void Load(string fileName);
    }

    // The component the host hands out as "TrcParser.Component".
    public class TrcParserComponent : DSIComponent, DSIParserInterface
    {
        readonly ComponentAssembly.VariableBrowser browser;

        public TrcParserComponent(ComponentAssembly.VariableBrowser browser) { this.browser = browser; }

        public object GetComponentInterfaceByString(string iid)
        {
            if (iid == "{20285603-5749-11D1-9806-00609777269C}") return this;
            throw new ArgumentException("The parser component has no interface " + iid);
        }

        public void Load(string fileName) { browser.SignalTrees.Add(fileName); }
    }
}
