// Stand-in for the host application's automation object: hands out the host's components by
// name, one instance each, created on first request.
using System;
using System.Collections.Generic;

namespace SwampAssembly
{
    public class _Application
    {
        readonly Dictionary<string, object> components = new Dictionary<string, object>();

        public object get_GetComponent(string name)
        {
            object component;
            if (!components.TryGetValue(name, out component))
                components[name] = component = Create(name);
            return component;
        }

        object Create(string name)
        {
            switch (name)
            {
                case "Instrumentation.Component": return new InstAutoAssembly.InstrumentationComponent();
                case "HierarchyBrowser.Component": return new ComponentAssembly.HierarchyBrowserComponent();
                case "TrcParser.Component":
                    var browser = (ComponentAssembly.HierarchyBrowserComponent)get_GetComponent("HierarchyBrowser.Component");
                    return new TrcParserComponentAssembly.TrcParserComponent(browser.VariableBrowser);
            }
            throw new ArgumentException("The host has no component " + name);
        }
    }
}
