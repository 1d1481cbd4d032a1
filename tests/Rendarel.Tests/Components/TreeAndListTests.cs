/*
 * Tests tree view models and the binding-list update helper. Node adds itself to its parent's
 * Items in its constructor, so creating nodes parent-first builds the tree; Walk then flattens it
 * depth-first into slash-joined paths. OnNameChanged counts which Name assignments register as
 * changes. The second test checks that Update turns [a, b, c] into [b, d] without raising a Reset
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ObvaVex.Components.Contracts;
using ObvaVex.Components.Utils;
using ObvaVex.Components.ViewModels;
using Xunit;

namespace Rendarel.Tests.Components
{
    public class TreeAndListTests
    {
        private class Node : TreeItemViewModel
        {
            public readonly List<Node> Items = new List<Node>();
            public int Renamed;
            public Node(string name, Node parent = null) : base(name, parent) { parent?.Items.Add(this); }
            public override IEnumerable Children => Items;
            protected override void OnNameChanged() => Renamed++;
        }

        private static IEnumerable<string> Walk(ITreeItem item, string path = "")
        {
            yield return path + item.Name;
            // A null Children is treated as having no children, so leaves end the recursion.
            foreach (ITreeItem child in item.Children ?? new ITreeItem[0])
                foreach (string line in Walk(child, path + item.Name + "/"))
                    yield return line;
        }

        [Fact]
        public void TreeIsBuiltAndWalked()
        {
            var root = new Node("Plant");
            var unit = new Node("Unit 1", root);
            var probe = new Node("Probe", unit);
            Assert.Equal(new[] { "Plant", "Plant/Unit 1", "Plant/Unit 1/Probe" }, Walk(root));
            Assert.Same(root, probe.ParentElement is Node n ? n.ParentElement : null);
            // Assigning the name the node already has does not count; only the rename to "Probe
            // B1" does, so Renamed ends at 1.
            probe.Name = "Probe";
            probe.Name = "Probe B1";
            Assert.Equal(1, probe.Renamed);
        }

        [Fact]
        public void BindingListIsUpdatedInPlace()
        {
            string a = "a", b = "b", c = "c", d = "d";
            var list = new BindingList<string> { a, b, c };
            var changes = new List<ListChangedType>();
            list.ListChanged += (s, e) => changes.Add(e.ListChangedType);
            BindingListUtils.Update(list, new[] { b, d });
            Assert.Equal(new[] { b, d }, list.ToArray());
            // With no Reset in the recorded events, the list was changed item by item, so bound
            // views keep their untouched rows.
            Assert.DoesNotContain(ListChangedType.Reset, changes);
        }
    }
}
