/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the renderers of the elements,
 * and the pages on screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Keeps the renderer of each element shown, and shows an application's pages as the renderers do: each page
    /// that comes on screen gets <c>Appearing</c>, each page that leaves it or is covered gets <c>Disappearing</c>.
    /// On screen are the top modal page, else the main page, and within each of them the flyout's detail and a
    /// navigation page's current page. It is the application's navigation for modal pages.
    /// </summary>
    public class Platform : INavigation
    {
        #region Fields

        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        private readonly Application application;
        private readonly List<Page> modalStack = new List<Page>();
        private List<Page> shown = new List<Page>();
        private bool refreshing;
        private bool changed;

        #endregion

        #region Constructors

        /// <summary>
        /// Shows the pages of <paramref name="application"/> from now on.
        /// </summary>
        public Platform(Application application)
        {
            this.application = application;
            application.PropertyChanged += OnPropertyChanged;
            application.NavigationProxy.Inner = this;
            Refresh();
        }

        #endregion

        #region Properties

        public IReadOnlyList<Page> ModalStack => modalStack.ToList();

        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        #endregion

        #region Methods

        /// <summary>
        /// The renderer of <paramref name="bindable"/>, made the first time it is asked for.
        /// </summary>
        public static IVisualElementRenderer GetRenderer(VisualElement bindable) =>
            renderers.GetValue(bindable, element => new ElementRenderer(element));

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            lock (modalStack)
                modalStack.Add(page);
            Refresh();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            Page page;
            lock (modalStack)
            {
                page = modalStack.Last();
                modalStack.RemoveAt(modalStack.Count - 1);
            }
            Refresh();
            return Task.FromResult(page);
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated) => throw NotANavigationPage();

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated) => throw NotANavigationPage();

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated) => throw NotANavigationPage();

        public void InsertPageBefore(Page page, Page before) => throw NotANavigationPage();

        public void RemovePage(Page page) => throw NotANavigationPage();

        /// <summary>
        /// Hands the back key to the page in front (a flyout closes its menu, a navigation page pops its page), else
        /// pops the top modal page; false when nothing took it.
        /// </summary>
        public bool SendBackButtonPressed()
        {
            Page page;
            lock (modalStack)
                page = modalStack.LastOrDefault() ?? application.MainPage;
            if (page?.SendBackButtonPressed() == true)
                return true;
            if (modalStack.Count == 0)
                return false;
            PopModalAsync();
            return true;
        }

        private static Exception NotANavigationPage() =>
            new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        // The pages on screen, from the outermost
        private IEnumerable<Page> OnScreen()
        {
            Page page;
            lock (modalStack)
                page = modalStack.LastOrDefault() ?? application.MainPage;
            while (page != null)
            {
                yield return page;
                page = page is FlyoutPage flyout ? flyout.Detail : (page as IPageContainer<Page>)?.CurrentPage;
            }
        }

        // Pages that left the screen disappear (the innermost first), then those that came appear; a change that
        // one of them makes meanwhile, or another thread, is shown next
        private void Refresh()
        {
            lock (modalStack)
            {
                changed = true;
                if (refreshing)
                    return;
                refreshing = true;
            }
            try
            {
                while (TakeChange())
                {
                    var now = OnScreen().ToList();
                    foreach (var page in shown.Except(now).Reverse())
                    {
                        page.PropertyChanged -= OnPropertyChanged;
                        ((IPageController)page).SendDisappearing();
                    }
                    var came = now.Except(shown).ToList();
                    shown = now;
                    foreach (var page in came)
                    {
                        page.PropertyChanged += OnPropertyChanged;
                        ((IPageController)page).SendAppearing();
                    }
                }
            }
            catch
            {
                lock (modalStack)
                    refreshing = false;
                throw;
            }
        }

        // True when there is a change to show; else the refresh ends
        private bool TakeChange()
        {
            lock (modalStack)
            {
                refreshing = changed;
                changed = false;
                return refreshing;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage) || e.PropertyName == nameof(FlyoutPage.Detail) || e.PropertyName == nameof(NavigationPage.CurrentPage))
                Refresh();
        }

        #endregion
    }
}
