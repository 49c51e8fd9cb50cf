using System;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace Todo
{
    /// <summary>
    /// Tooltip of the action text: the action's full text, which the column may trim.
    /// </summary>
    public class NodeToolTip : IToolTipProvider
    {
        public String GetToolTip(TreeNodeAdv node, NodeControl nodeControl)
        {
            return ((Node)node.Tag).Text;
        }
    }
}
