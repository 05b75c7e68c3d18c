/*
 * Checks that New on a Host returns true and that the first root node of its tree then has
 * descendants whose text includes CAN2 and EngineSpeed.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BusManagerWrapper.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewFromSdfShowsControllersMessagesAndSignals()
        {
            using (Host host = new Host())
            {
                Assert.True(host.New());
                TreeNode root = host.Tree.Nodes[0];
                // Joining all descendant texts lets Contains match at any depth; the root's own
                // text is left out.
                string all = string.Join("|", Flatten(root.Nodes).Select(n => n.Text));
                Assert.Contains("CAN2", all);
                Assert.Contains("EngineSpeed", all);
            }
        }

        /// <summary>
        /// Walks depth-first in pre-order, yielding each node before recursing into its children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in Flatten(n.Nodes)) yield return c;
            }
        }
    }
}
