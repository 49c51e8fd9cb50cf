/*
 * Tests two rules of the Node tree. Contains is true only for nodes strictly below a node, never
 * for the node itself or an ancestor. Adding a node to another's Nodes removes it from wherever it
 * was, so each node has a single parent and sibling order and NextNode links stay consistent.
 */
using Todo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules of the model that the filters, alerts and drag and drop rest on.
    /// </summary>
    public class NodeTests
    {
        [Fact]
        public void ContainsIsTrueOnlyForNodesBelow()
        {
            Node parent = new Node("p"), child = new Node("c"), grandchild = new Node("g");
            grandchild.Parent = child;
            child.Parent = parent;
            Assert.True(parent.Contains(grandchild));
            Assert.False(parent.Contains(parent));
            Assert.False(child.Contains(parent));
        }

        [Fact]
        public void AddingANodeTakesItFromItsOldPlace()
        {
            Node a = new Node("a"), b = new Node("b"), x = new Node("x"), y = new Node("y");
            a.Nodes.Add(x);
            a.Nodes.Add(y);
            b.Nodes.Add(x);
            Assert.Equal(new[] { y }, a.Nodes);
            Assert.Same(b, x.Parent);
            // At this point a holds [y]. Adding x gives [y, x]; adding y again takes y from index
            // 0 and appends it, so the list becomes [x, y].
            a.Nodes.Add(x);
            a.Nodes.Add(y);
            Assert.Equal(new[] { x, y }, a.Nodes);
            Assert.Null(y.NextNode);
            Assert.Same(y, x.NextNode);
        }
    }
}
