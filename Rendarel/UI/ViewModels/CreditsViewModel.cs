/*
 * Builds a fixed list of third-party component credits for a page to display. Each entry is a
 * CreditAdapter that holds a display name, an attribution value and a license URL. The constructor
 * fills the list once, in the order it will be shown. A view calls an entry's OnClick to open that
 * entry's URL.
 */
using Rendarel.ViewModels.BaseClasses;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.ViewModels;
using ObvaVex.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Rendarel.UI.ViewModels
{
	public class CreditsViewModel : BaseMobileNavigableViewModel
	{
		#region Public Methods

		/// <summary>
		/// One row of the credits list. Name and Value are bound for display. Url is private, so
		/// the only way the row exposes it is by opening it through OnClick.
		/// </summary>
		public class CreditAdapter : BaseViewModel
		{
			#region Properties

			public string Name { get; }
			public string Value { get; }
			/// <summary>
			/// Kept private on purpose: a view can open the link through OnClick, but cannot read
			/// or change it.
			/// </summary>
			private string Url { get; }

			#endregion

			#region Constructors

			public CreditAdapter(string name, string value, string url)
			{
				Name = name;
				Value = value;
				Url = url;
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// Awaits Xamarin.Essentials Browser.OpenAsync with BrowserLaunchMode.External, so the
			/// license page opens in the system browser rather than inside the app. A caller that
			/// awaits this resumes once the launch request has completed.
			/// </summary>
			public async Task OnClick()
			{
				await Browser.OpenAsync(Url, BrowserLaunchMode.External);
			}

			#endregion
		}

		#endregion

		#region Properties

		/// <summary>
		/// A plain List, so it raises no change notifications. Anything added after a view has
		/// bound to it would not show up. All entries are added in the constructor for this reason,
		/// before any binding can happen.
		/// </summary>
		public IList<CreditAdapter> Credits { get; } = new List<CreditAdapter>();

		#endregion

		#region Constructors

		/// <summary>
		/// Adds every credit in one go and never changes the list afterwards. The order of the Add
		/// calls is the order rows appear. Several entries share the same license URL, and each row
		/// opens its own copy of it independently.
		/// </summary>
		public CreditsViewModel()
		{
			//Licenses
			Credits.Add(new CreditAdapter("Acr Settings", "Alex Morgan", "https://github.com/amorgan/settings/blob/master/LICENSE.md"));
			Credits.Add(new CreditAdapter("Acr Support", "Alex Morgan", "https://opensource.org/licenses/ms-pl.html"));
			Credits.Add(new CreditAdapter("Lottie", "Pieter Hals", "https://github.com/phals00/LottieXamarin/blob/master/LICENSE"));
			Credits.Add(new CreditAdapter("CsvHelper", "Sam Turner", "https://raw.githubusercontent.com/SamTurner/CsvHelper/master/LICENSE.txt"));
			Credits.Add(new CreditAdapter("FastAndroidCamera", "Chris Holt", "http://www.apache.org/licenses/LICENSE-2.0"));
			Credits.Add(new CreditAdapter("Google Apis", "Google Inc.", "http://www.apache.org/licenses/LICENSE-2.0"));
			Credits.Add(new CreditAdapter("lz4net", "Tomas Lindqvist", "https://github.com/TomasLindqvist/lz4net/blob/master/LICENSE.md"));
			Credits.Add(new CreditAdapter("Newtonsoft Json", "Robin Fairley", "https://raw.githubusercontent.com/RobinF/Newtonsoft.Json/master/LICENSE.md"));
			Credits.Add(new CreditAdapter("PCLCrypto", "Evan Ward", "https://raw.githubusercontent.com/EWard/PCLCrypto/313d8a787a/LICENSE"));
			Credits.Add(new CreditAdapter("PCLStorage", "Noah Brandt", "https://github.com/nbrandt/PCLStorage/blob/master/LICENSE"));
			Credits.Add(new CreditAdapter("Pinvoke", "Evan Ward", "https://raw.githubusercontent.com/EWard/pinvoke/115f4f939d/LICENSE"));
			Credits.Add(new CreditAdapter("Plugin BLE", "Mira Dobre, Lars Henning", "http://www.apache.org/licenses/LICENSE-2.0"));
			Credits.Add(new CreditAdapter("Plugin CurrentActivity", "Owen Castell", "https://github.com/owencastell/CurrentActivityPlugin/blob/master/LICENSE"));
			Credits.Add(new CreditAdapter("Plugin Permissions", "Owen Castell", "https://github.com/owencastell/PermissionsPlugin/blob/master/LICENSE"));
			Credits.Add(new CreditAdapter("Portable.BouncyCastle", "Ivo Reiss", "https://www.bouncycastle.org/csharp/licence.html"));
			Credits.Add(new CreditAdapter("RestSharp", "Paul Whitby, RestSharp Community", "https://github.com/restsharp/RestSharp/blob/master/LICENSE.txt"));
			Credits.Add(new CreditAdapter("SharpZipLib", "ICSharpCode", "https://github.com/icsharpcode/SharpZipLib/blob/master/LICENSE.txt"));
			Credits.Add(new CreditAdapter("SimpleInjector", "Simple Injector Contributors", "https://github.com/simpleinjector/SimpleInjector/blob/master/LICENSE"));
			Credits.Add(new CreditAdapter("Validation", "Evan Ward", "https://raw.githubusercontent.com/EWard/Validation/69e6a2c4f3/LICENSE.txt"));
			Credits.Add(new CreditAdapter("Xamarin", "Xamarin Inc.", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md"));
			Credits.Add(new CreditAdapter("FFImageLoading", "Karl Ostrow, Remi Vasseur", "https://raw.githubusercontent.com/ostrow-vasseur/FFImageLoading/master/LICENSE.md"));
		}

		#endregion
	}
}
