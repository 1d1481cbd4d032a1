/*
 * A node of a hierarchy that knows its parent.
 */
namespace ObvaVex.Components.Contracts
{
    public interface IHierarchyElement
    {
        /// <summary>
        /// Gets the parent element (null at the root)
        /// </summary>
        IHierarchyElement ParentElement { get; }
    }
}
