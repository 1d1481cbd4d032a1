/*
 * Feeds a property panel from PropertiesMessage notifications. Each message hands over an object:
 * UpdateInstance skips it when it is the same reference already shown, and otherwise
 * UpdateProperties turns it into the IProperties and IResettable the panel binds to. The object
 * may be a provider of properties, or it may be wrapped by a descriptor found through
 * DescriptorHelper. A descriptor is initialized with this view model so it can call back through
 * RefreshValue, and it is deinitialized before it is replaced. Messenger registration happens at
 * construction and is undone in OnDispose.
 */
using ObvaVex.Components.Commands;
using ObvaVex.Components.Contracts;
using ObvaVex.Components.Descriptors;
using ObvaVex.Components.Descriptors.Properties;
using ObvaVex.Components.Messages;
using ObvaVex.Components.Resources;
using ObvaVex.Components.Services;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace ObvaVex.Components.ViewModels
{
	/// <summary>
	/// Model view for properties
	/// </summary>
	public class PropertiesViewModel : BaseNavigableViewModel, IRefreshPropertyDescriptor
	{
		#region Fields / Attributes

		//Internal fields
		private readonly EmptyProperties EmptyProperties = new EmptyProperties();
		/// <summary>
		/// This field and EmptyProperties above are the fallbacks returned by the Properties and
		/// Resettable getters, so bindings never get null from them.
		/// </summary>
		private readonly EmptyResettable EmptyResettable = new EmptyResettable();

		//Private fields
		private bool isCategorized = true;

		/// <summary>
		/// Last object passed to UpdateInstance, compared by reference so that a repeated message
		/// for the same object causes no rebuild.
		/// </summary>
		private object instance;
		private IProperties properties;
		private IResettable resettable;
		private string filterText;

		private ICommand cmdResetToDefault;

		#endregion
		#region Constructors

		public PropertiesViewModel()
		{
			// InitializeMessages is virtual and runs from this constructor, so an override
			// executes before any derived constructor body has run.
			InitializeMessages();
		}

		#endregion

		#region Getter / Setters

		/// <summary>
		/// Gets or sets the properties
		/// </summary>
		public IProperties Properties
		{
			// Never returns null: an unset value, or an object that turned out not to be
			// IProperties, yields the shared EmptyProperties.
			get { return properties ?? EmptyProperties; }
			set { SetProperty(ref properties, value); }
		}
		/// <summary>
		/// Gets or sets the object that can reset the properties
		/// </summary>
		public IResettable Resettable
		{
			get { return resettable ?? EmptyResettable; }
			set { SetProperty(ref resettable, value); }
		}
		/// <summary>
		/// Gets or sets the filter text
		/// </summary>
		public string FilterText
		{
			get { return filterText; }
			set
			{
                // IsFilterActive is derived from FilterText, so its change is announced only when
                // the filter text actually changes.
                if (SetProperty(ref filterText, value))
                {
                    OnPropertyChanged(nameof(IsFilterActive));
                }
			}
		}
		/// <summary>
		/// Gets or sets if the properties are categorized or not
		/// </summary>
		public bool IsCategorized
		{
			get { return isCategorized; }
			set { SetProperty(ref isCategorized, value); }
		}
		/// <summary>
		/// Gets if the properties has any filter
		/// </summary>
		public bool IsFilterActive
		{
			// Any non-empty text, whitespace included, counts as an active filter; null and empty
			// do not.
			get { return !String.IsNullOrEmpty(FilterText); }
		}
		/// <summary>
		/// Gets a Command to reset the properties to default value
		/// </summary>
		public ICommand CmdResetToDefault
		{
			get
			{
				// Created on first read and reused afterwards.
				return cmdResetToDefault ??
                    (cmdResetToDefault = new DelegateCommand(ResetToDefault));
			}
		}

		#endregion

		#region Messages

		/// <summary>
		/// Executed on the view is unloaded and disposed
		/// </summary>
		protected override void OnDispose()
		{
			// Drops every message registration held for this instance before base disposal, so no
			// further PropertiesMessage reaches a disposed view.
			Messenger.Instance.Unregister(this);

			base.OnDispose();
		}
		/// <summary>
		/// Initialize all Messages
		/// </summary>
		protected virtual void InitializeMessages()
		{
			Messenger.Instance.Register<PropertiesMessage>(this, OnPropertiesMessage);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Update the specified instance
		/// </summary>
		/// <param name="instance">Instance to update</param>
		protected void UpdateInstance(object instance)
		{
			//Update instance?
			if (this.instance != instance)
			{
				this.instance = instance;
				//Update properties
				UpdateProperties(instance);
			}
		}
		/// <summary>
		/// Executed when the a Properties messages is received
		/// </summary>
        /// <param name="message">Received message</param>
		private void OnPropertiesMessage(PropertiesMessage message)
		{
			//Update instance
			UpdateInstance(message.Properties);

			//Activate this view?
			if (message.Activate)
				Appear();
		}
		/// <summary>
		/// Executed when the user requests to reset to default the properties
		/// </summary>
		private void ResetToDefault()
		{
			// Reads the backing field, so with no resettable set nothing happens and the
			// EmptyResettable fallback is never called; CanReset is not consulted.
			if (resettable != null)
				resettable.Reset();
		}
		/// <summary>
		/// Updates the properties
		/// </summary>
		/// <param name="component">Component to update</param>
		private void UpdateProperties(object component)
		{
			//Release the current properties?
			if (properties != null)
			{
				// A descriptor from the previous update is detached before the panel drops it, so
				// it no longer refers to this view model.
				if (properties is IPropertiesDescriptor)
					((IPropertiesDescriptor)properties).Deinitialize();
				// Cleared first so that, if the new object yields nothing usable, the getter falls
				// back to EmptyProperties. When the new object is null, only this release happens
				// and Resettable is cleared below as well.
				Properties = null;
			}
			Resettable = null;

			//Update properties
			if (component != null)
			{
				// A provider supplies the object to show; everything below, including the
				// Resettable check, works on that object instead of the provider.
				if (component is IPropertiesProvider)
					component = ((IPropertiesProvider)component).GetProperties();

                //Update the resetter
                Resettable = component as IResettable;

                //Update the descriptor
                IPropertiesDescriptor descriptor = DescriptorHelper.GetDescriptor<IPropertiesDescriptor>(component);
				// When DescriptorHelper finds a descriptor for the object, the panel shows the
				// descriptor instead. The descriptor is initialized with this view model as its
				// refresh target and the object as its subject.
				if (descriptor != null)
				{
					descriptor.Initialize(this, component);
					component = descriptor;
				}
                
                //Default case
				Properties = component as IProperties;
			}
		}

		#endregion

		#region Interface IRefreshPropertyDescriptor

		/// <summary>
		/// Executed on a descriptor value changed
		/// </summary>
		/// <param name="component">Component of the descriptor that has been updated</param>
		public void RefreshValue(object component)
		{
			//Is a settings descriptor?
			if (component is IPropertiesDescriptor)
				UpdateProperties(((IPropertiesDescriptor)component).Value);
			else //No settings descriptor
				UpdateProperties(component);
		}

		#endregion
	}
}
