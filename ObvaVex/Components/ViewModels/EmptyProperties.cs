/*
 * Null object for the properties panel. Its title and type are both the fixed text "Empty", and
 * both are marked Browsable(false), so property listings that honour that attribute leave them
 * out.
 */
using ObvaVex.Components.Descriptors.Properties;
using ObvaVex.Components.Resources;
using System.ComponentModel;

namespace ObvaVex.Components.ViewModels
{
	/// <summary>
	/// Class that represents an empty properties object
	/// </summary>
	public class EmptyProperties : IProperties
	{
		#region IProperties

		/// <summary>
		/// Title of the settings
		/// </summary>
		[Browsable(false)]
		public string PropertyTitle
		{
			get { return "Empty"; }
		}
		/// <summary>
		/// Settings type
		/// </summary>
		[Browsable(false)]
		public string PropertyType
		{
			get { return "Empty"; }
		}

		#endregion
	}
}
