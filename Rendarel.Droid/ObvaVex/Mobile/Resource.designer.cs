/*
 * The resource ids of this library's layouts (Resources/layout), in the form of the generated
 * resource designer. The ids are unique in the app: the app's own Resource class takes others.
 */
#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute("ObvaVex.Mobile.Resource", IsApplication=false)]

namespace ObvaVex.Mobile
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		public partial class Id
		{
			// aapt resource value: 0x7F050000
			public static int entryDialogEditText = 2131034112;

			// aapt resource value: 0x7F050001
			public static int firstEntryItemLayout_textView = 2131034113;

			// aapt resource value: 0x7F050002
			public static int firstEntryItemLayout_editText = 2131034114;

			// aapt resource value: 0x7F050003
			public static int secondEntryItemLayout_textView = 2131034115;

			// aapt resource value: 0x7F050004
			public static int secondEntryItemLayout_editText = 2131034116;
		}

		public partial class Layout
		{
			// aapt resource value: 0x7F030000
			public static int DoubleEntryDialogLayout = 2130903040;

			// aapt resource value: 0x7F030001
			public static int EntryDialogLayout = 2130903041;
		}
	}
}
#pragma warning restore 1591
