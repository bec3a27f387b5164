using System.Collections;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// Tree control handing on to the Windows Forms tree.
    /// </summary>
    public class TreeControl : TreeView
    {
    }

    /// <summary>
    /// A tree node whose children are seen as a NodeCollection.
    /// </summary>
    public class Node : TreeNode
    {
        private NodeCollection _Nodes;

        public Node(string text)
            : base(text)
        {
        }

        public new NodeCollection Nodes
        {
            get
            {
                if (_Nodes == null)
                    _Nodes = new NodeCollection(base.Nodes);
                return _Nodes;
            }
        }
    }

    /// <summary>
    /// The child nodes of a Node, the same items the tree shows.
    /// </summary>
    public class NodeCollection : IEnumerable
    {
        private readonly TreeNodeCollection _Items;

        internal NodeCollection(TreeNodeCollection items)
        {
            _Items = items;
        }

        public void Add(Node node)
        {
            _Items.Add(node);
        }

        public IEnumerator GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
    }
}
