// Stand-in for the host application's hierarchy browser component: the variable browser with the
// signal trees of the loaded files, the platforms assigned to them and the parameter access.
using System;
using System.Collections.Generic;

namespace ComponentAssembly
{
    // The component the host hands out as "HierarchyBrowser.Component".
    public class HierarchyBrowserComponent : TrcParserComponentAssembly.DSIComponent
    {
        public VariableBrowser VariableBrowser { get; } = new VariableBrowser();
        readonly ParameterEditor parameterEditor = new ParameterEditor();

        public object GetComponentInterfaceByString(string iid)
        {
            if (iid == "{F760D744-0B39-11D2-9546-00609777269C}") return VariableBrowser;
            if (iid == "{25A91C53-8D10-11D3-9B80-009027412686}") return parameterEditor;
            throw new ArgumentException("The hierarchy browser component has no interface " + iid);
        }
    }

    public class ParameterEditor
    {
    }

    public class SignalTree
    {
        public SignalTree(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public class SignalTrees
    {
        readonly Dictionary<string, SignalTree> trees = new Dictionary<string, SignalTree>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string fileName) { trees[fileName] = new SignalTree(fileName); }

        public SignalTree Item(string fileName)
        {
            SignalTree tree;
            return trees.TryGetValue(fileName, out tree) ? tree : null;
        }
    }

    public class VariableBrowser
    {
        DSParAccessAssembly.DSParAccess parAccess;
        readonly Dictionary<string, string> platforms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public SignalTrees SignalTrees { get; } = new SignalTrees();

        public object GetInterfaceByString(string iid)
        {
            if (iid != "{86DB47F6-E6D9-4B49-8800-C9700D06DA1C}")
                throw new ArgumentException("The variable browser has no interface " + iid);
            return parAccess ?? (parAccess = new DSParAccessAssembly.DSParAccess(this));
        }

        // Assigns a platform to a loaded file; false if the file is not loaded or no platform is named.
        public bool AssignPlatform(string fileName, string platform)
        {
            if (SignalTrees.Item(fileName) == null || string.IsNullOrEmpty(platform)) return false;
            platforms[fileName] = platform;
            return true;
        }

        internal string PlatformOf(string fileName)
        {
            string platform;
            return fileName != null && platforms.TryGetValue(fileName, out platform) ? platform : "";
        }
    }
}
