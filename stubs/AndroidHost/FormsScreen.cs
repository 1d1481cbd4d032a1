/*
 * Stand-in host (the phone's part, not the app's): the phone's screen and finger for the app's Forms pages. It
 * prints the page in front as a phone shows it, numbers what a finger can act on, and acts on it as a finger does.
 * For the app's CustomWebView, whose Android renderer is not rebuilt, it does that renderer's plain part: it loads
 * the view's address when the view comes on screen, tells the view that the page loaded (or that it did not), and
 * prints each script that the app runs in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Rendarel.UI.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    /// <summary>
    /// Prints the Forms page in front when what it shows changes: the top modal page, else the flyout's detail (its
    /// menu while it is open) down to a navigation page's current page. Each element that can be acted on gets a
    /// number, which <see cref="Tap"/> and <see cref="Type"/> take.
    /// </summary>
    internal class FormsScreen
    {
        #region Fields

        private static readonly HttpClient Browser = new HttpClient();

        private readonly ConditionalWeakTable<CustomWebView, string> loaded = new ConditionalWeakTable<CustomWebView, string>();
        private List<object> numbered = new List<object>();
        private List<object> printing;
        private string shown;

        #endregion

        #region Methods

        /// <summary>
        /// Prints the page in front if it shows something else than when it was printed last; on the UI thread.
        /// </summary>
        public void Watch()
        {
            var application = Application.Current;
            if (application == null)
                return;
            Page page = application.NavigationProxy.ModalStack.LastOrDefault() ?? application.MainPage;
            var pages = new List<Page>();
            for (; page != null; page = page is FlyoutPage flyout ? (flyout.IsPresented ? flyout.Flyout : flyout.Detail) : (page as IPageContainer<Page>)?.CurrentPage)
                pages.Add(page);
            if (pages.Count == 0)
                return;

            printing = new List<object>();
            Page front = pages.Last();
            var lines = new List<string> { $"page: {front.GetType().FullName} {front.Title}".TrimEnd() + (pages.Any(p => (p as FlyoutPage)?.IsPresented == true) ? " (menu open)" : "") };
            lines.AddRange(Describe(front).Select(part => "  " + part));
            lines.AddRange(pages.SelectMany(p => p.ToolbarItems).Select(item => "  " + Number(item, $"toolbar \"{item.Text}\"" + (item.IsEnabled ? "" : " (disabled)"))));
            string text = string.Join(Environment.NewLine, lines);
            if (text != shown)
            {
                Console.WriteLine(text);
                shown = text;
                numbered = printing;
            }
        }

        /// <summary>
        /// Taps the element numbered <paramref name="number"/>, as a finger does; on the UI thread.
        /// </summary>
        public void Tap(int number)
        {
            switch (Numbered(number))
            {
                case VisualElement element when !element.IsEnabled:
                case MenuItem item when !item.IsEnabled:
                    Console.WriteLine("that is disabled");
                    break;
                case Button button:
                    ((IButtonController)button).SendClicked();
                    break;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case MenuItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case (ListView list, int row):
                    list.NotifyRowTapped(row, ((ITemplatedItemsView<Cell>)list).TemplatedItems[row]); // the row's cell as it is now: its item may have changed since it was printed
                    break;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(gesture => gesture.SendTapped(view));
                    break;
                default:
                    Console.WriteLine($"{number} can't be tapped");
                    break;
            }
        }

        /// <summary>
        /// Types <paramref name="text"/> in the entry numbered <paramref name="number"/>, then presses the keyboard's action key; on the UI thread.
        /// </summary>
        public void Type(int number, string text)
        {
            if (!(Numbered(number) is Entry entry))
                throw new ArgumentException($"{number} is not an entry");
            entry.Text = text;
            ((IEntryController)entry).SendCompleted();
        }

        private object Numbered(int number) =>
            number > 0 && number <= numbered.Count ? numbered[number - 1] : throw new ArgumentException($"No element {number} on the screen");

        private string Number(object target, string text)
        {
            printing.Add(target);
            return $"[{printing.Count}] {text}";
        }

        // What a visible element shows, then what its children show, each a part (a web view loads while hidden too)
        private IEnumerable<string> Describe(Element element)
        {
            if (element is CustomWebView hidden)
                Load(hidden);
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.FormattedText?.ToString() ?? label.Text):
                    yield return label.FormattedText?.ToString() ?? label.Text;
                    break;
                case Button button:
                    yield return Number(button, $"button \"{button.Text}\"" + (button.IsEnabled ? "" : " (disabled)"));
                    break;
                case Entry entry:
                    string typed = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    yield return Number(entry, string.IsNullOrEmpty(typed) ? $"entry ({entry.Placeholder})" : $"entry \"{typed}\"");
                    break;
                case Switch toggle:
                    yield return Number(toggle, "switch " + (toggle.IsToggled ? "on" : "off"));
                    break;
                case ListView list:
                    var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int i = 0; i < rows.Count; i++)
                    {
                        Cell cell = rows[i];
                        string row = Number((list, i), "row: ");
                        yield return row + string.Join(" | ", cell is TextCell textCell ? new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)) : Describe(cell));
                    }
                    yield break;
                case CustomWebView web:
                    yield return "web page: " + web.Uri;
                    break;
                case WebView web:
                    yield return "web page: " + ((web.Source as UrlWebViewSource)?.Url ?? (web as PdfWebView)?.PdfFilePath);
                    break;
            }
            if (element is View view && !(view is Button) && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                yield return Number(view, "tap area");
            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                foreach (string part in Describe(child))
                    yield return part;
        }

        // The renderer's plain part: the page at the view's address is asked for once it is on screen, and the view told
        private void Load(CustomWebView web)
        {
            if (string.IsNullOrEmpty(web.Uri) || loaded.TryGetValue(web, out string uri) && uri == web.Uri)
                return;
            loaded.AddOrUpdate(web, web.Uri);
            web.RegisterJavaScriptExecuter(script => Console.WriteLine("script: " + script));
            string address = web.Uri;
            Task.Run(async () =>
            {
                try
                {
                    (await Browser.GetAsync(address)).EnsureSuccessStatusCode();
                    Console.WriteLine("web page loaded: " + address);
                    Device.BeginInvokeOnMainThread(web.NotifyPageContentLoaded);
                }
                catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is TaskCanceledException)
                {
                    Console.WriteLine($"web page not loaded: {address} ({e.Message})");
                    Device.BeginInvokeOnMainThread(web.NotifyError);
                }
            });
        }

        #endregion
    }
}
