/*
 * Tests of Forms.Init off a phone: the main thread and bindings.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace Rendarel.Tests.Forms
{
    public class FormsInitTests
    {
        private class Model : INotifyPropertyChanged
        {
            private string name;
            public event PropertyChangedEventHandler PropertyChanged;
            public string Name
            {
                get => name;
                set { name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
            }
        }

        [Fact]
        public async Task MainThreadRunsQueuedActionsAndBindingsFollowTheModel()
        {
            FormsFixture.Init();
            var ran = new TaskCompletionSource<(int thread, bool invokeRequired)>();
            Device.BeginInvokeOnMainThread(() => ran.SetResult((Thread.CurrentThread.ManagedThreadId, Device.IsInvokeRequired)));
            var (mainThread, invokeRequired) = await ran.Task.WaitAsync(System.TimeSpan.FromSeconds(5));
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, mainThread);
            Assert.False(invokeRequired);
            Assert.True(Device.IsInvokeRequired);

            var model = new Model { Name = "first" };
            var label = new Label { BindingContext = model };
            label.SetBinding(Label.TextProperty, nameof(Model.Name));
            var page = new ContentPage { Content = label };
            Assert.Equal("first", label.Text);
            model.Name = "second"; // off the main thread: Forms moves the update onto it
            Assert.Equal("second", await Device.InvokeOnMainThreadAsync(() => label.Text));
        }
    }
}
