/*
 * Abstract base for tree nodes. It keeps a name, a parent fixed at construction, and checked and
 * expanded flags for binding. Derived classes decide children, checkability, selectability and key
 * by overriding the virtual members. Name changes go through OnNameChanged, so subclasses can
 * react after the new name is stored.
 */
using ObvaVex.Components.Contracts;
using ObvaVex.Components.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Components.ViewModels
{
    /// <summary>
    /// Represents a tree item for the file explorer user interface
    /// </summary>
    public abstract class TreeItemViewModel : NotificableEntity, ITreeItem
	{
		#region Fields / Attributes

		/// <summary>
		/// Nodes start expanded and unchecked.
		/// </summary>
		private bool isExpanded = true;
		private bool isChecked;
		private string name;

		#endregion

		#region Constructors

		public TreeItemViewModel(string name, ITreeItem parent = null)
		{
			// The constructor writes the field directly, so OnNameChanged does not run and no
			// change is raised for the initial name.
			this.name = name;
            this.ParentElement = parent;
		}

		#endregion

		#region Getters / Setters

		/// <summary>
		/// Gets a collection of childrens from the current element
		/// </summary>
		public virtual IEnumerable Children
		{
			// No children by default; derived nodes override this.
			get { return null; }
		}
		/// <summary>
		/// Gets if the item is checkecable or not
		/// </summary>
		public virtual bool IsCheckable
		{
			get { return false; }
		}
		/// <summary>
		/// Gets or sets if the item is checked or not
		/// </summary>
		public bool IsChecked
		{
			get { return isChecked; }
			set { SetProperty(ref isChecked, value); }
		}
		/// <summary>
		/// Gets or sets if the folder item is expanded or not
		/// </summary>
		public bool IsExpanded
		{
			get { return isExpanded; }
			set { SetProperty(ref isExpanded, value); }
		}
        /// <summary>
        /// Gets a key value that represents the path/key of the item
        /// </summary>
		public virtual string Key
		{
			// Builds a fresh GUID on every read, so two reads of the same node never match unless
			// a subclass overrides Key.
			get { return GetType().Name + "_" + Guid.NewGuid(); }
		}
		/// <summary>
		/// Gets or sets the file name
		/// </summary>
		public string Name
		{
			get { return name; }
			set
			{
				// OnNameChanged runs only when SetProperty reports that the value changed.
				if (SetProperty(ref name, value))
					OnNameChanged();
			}
		}
		/// <summary>
		/// Gets the parent element
		/// </summary>
		public IHierarchyElement ParentElement { get; private set; }
		/// <summary>
		/// Gets if a folder can be selected in the user interface
		/// </summary>
		public virtual bool Selectable
		{
			get { return true; }
		}

        #endregion

        #region Methods

        /// <summary>
        /// Executed when the name is changed
        /// </summary>
        protected virtual void OnNameChanged()
        {
        }

		#endregion
    }
}
