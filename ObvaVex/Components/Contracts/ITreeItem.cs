/*
 * A node shown in a tree view.
 */
using System.Collections;

namespace ObvaVex.Components.Contracts
{
    /// <summary>
    /// Adds to the parent link of IHierarchyElement what a tree view binds: children, key, name,
    /// and check, expansion and selection state.
    /// </summary>
    public interface ITreeItem : IHierarchyElement
    {
        IEnumerable Children { get; }
        bool IsCheckable { get; }
        bool IsChecked { get; set; }
        bool IsExpanded { get; set; }
        string Key { get; }
        string Name { get; set; }
        bool Selectable { get; }
    }
}
