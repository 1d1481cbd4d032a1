/*
 * Tests the loading, text-message and properties view models against a container that each test's
 * constructor refills. RecordingDialogService is registered as the dialog service, so the dialogs
 * shown can be read back as strings from Shown. Pump, PumpDescriptor and Provider are the small
 * types the properties panel works on. Provider hands out a target. PumpDescriptor receives the
 * refresher and the component in Initialize and drops the refresher in Deinitialize. xUnit runs
 * tests in the "IoC" collection one at a time because they reset and refill the shared container.
 */
using System.ComponentModel;
using System.Linq;
using ObvaVex;
using ObvaVex.Components.Contracts;
using ObvaVex.Components.Descriptors;
using ObvaVex.Components.Descriptors.Properties;
using ObvaVex.Components.Messages;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using Xunit;

namespace Rendarel.Tests.Components
{
    public class Pump : IResettable
    {
        /// <summary>
        /// Speed starts at 5 and Reset sets it to 0, so a changed value shows that the panel's
        /// reset reached the pump.
        /// </summary>
        public int Speed = 5;
        public bool CanReset => true;
        public void Reset() => Speed = 0;
    }
    /// <summary>Shows a <see cref="Pump"/>, found by DescriptorHelper by its name.</summary>
    public class PumpDescriptor : IPropertiesDescriptor
    {
        /// <summary>
        /// Set between Initialize and Deinitialize and null afterwards, which lets a test see when
        /// the panel has released this descriptor.
        /// </summary>
        public IRefreshPropertyDescriptor Refresher;
        public object Value { get; private set; }
        public string PropertyTitle => "Pump";
        public string PropertyType => "Device";
        public void Initialize(IRefreshPropertyDescriptor refresher, object component) { Refresher = refresher; Value = component; }
        public void Deinitialize() => Refresher = null;
    }
    public class Provider : IPropertiesProvider
    {
        public object Target;
        public object GetProperties() => Target;
    }

    [Collection("IoC")]
    public class ViewModelTests
    {
        private readonly RecordingDialogService dialogs;

        public ViewModelTests()
        {
            // Reset comes before the registrations, so each test rebuilds the container's entries
            // itself.
            IoC.Reset();
            IoC.Instance.Register<IDispatcherService, DefaultDispatcherService>(true);
            IoC.Instance.Register<ILoadingService, DefaultLoadingService>(true);
            IoC.Instance.Register<IDialogService, RecordingDialogService>(true);
            IoC.Instance.Register<LoadingViewModel>(true);
            IoC.Instance.Register<TextMessageViewModel>(true);
            // The cast holds because RecordingDialogService is the type registered for
            // IDialogService.
            dialogs = (RecordingDialogService)IoC.Instance.Resolve<IDialogService>();
        }

        [Fact]
        public void LoadingOperationIsShownFollowedAndHidden()
        {
            var loading = IoC.Instance.Resolve<ILoadingService>();
            var viewModel = IoC.Instance.Resolve<LoadingViewModel>();
            var operation = new LoadingOperation("Reading", "Device", 0, 10) { Cancelable = true };
            // Inside the operation body the view model is already shown and tracks this operation
            // as its current one.
            loading.ExecuteOperation(operation, () =>
            {
                Assert.True(viewModel.IsShown);
                Assert.Same(operation, viewModel.CurrentOperation);
                operation.UpdateProgress(4, 10);
                // The pushed state uses the format "{0}/{1}", so progress 1 of 3 reads "1/3".
                // PopState then returns to the earlier state.
                operation.PushState(null, format: "{0}/{1}");
                operation.UpdateProgress(1, 3);
                Assert.Equal("1/3", operation.FormattedProgress);
                operation.PopState();
                viewModel.CmdCancelOperation.Execute(operation);
            });
            // The cancel command leaves the operation both canceled and completed, and the view
            // model is hidden once the body returns.
            Assert.True(operation.IsCanceled && operation.IsCompleted);
            Assert.False(viewModel.IsShown);
            // The first record carries 0/10 from the operation's constructor. The records for 4/10
            // and 1/3 follow the progress updates, and "hide" comes last.
            Assert.Equal("dialog Device|Reading|False|0/10|", dialogs.Shown.First());
            Assert.Contains("dialog Device|Reading|False|4/10|", dialogs.Shown);
            Assert.Contains("dialog Device|Reading|False|1/3|1/3", dialogs.Shown);
            Assert.Equal("hide", dialogs.Shown.Last());
        }

        [Fact]
        public void TextMessageReturnsTheChosenResult()
        {
            var viewModel = IoC.Instance.Resolve<TextMessageViewModel>();
            viewModel.Title = "Firmware";
            viewModel.Message = "Update now?";
            viewModel.Type = DialogMessageType.Question;
            // Passing "Sì" replaces only the first button's text; the other buttons of YesNoAll
            // keep their default texts.
            viewModel.SetButtons(DialogButton.YesNoAll, "Sì");
            Assert.Equal(new[] { "Sì", "Yes to all", "No", "No to all" }, viewModel.Options.Select(o => o.Text));
            Assert.Equal("32x32/Question.png", viewModel.Image);
            // The recording service answers OK until Answer is set, then returns Cancel.
            Assert.Equal(DialogResult.OK, viewModel.AppearDialog());
            dialogs.Answer = DialogResult.Cancel;
            Assert.Equal(DialogResult.Cancel, viewModel.AppearDialog());
            Assert.Contains("message Information Update now?", dialogs.Shown);
        }

        [Fact]
        public void PropertiesPanelShowsAndResetsWhatItIsSent()
        {
            using (var viewModel = new PropertiesViewModel())
            {
                var pump = new Pump();
                // The panel takes the object from the provider and shows it through
                // PumpDescriptor, passing itself to Initialize as the refresher.
                Messenger.Instance.Send(new PropertiesMessage(new Provider { Target = pump }));
                var descriptor = Assert.IsType<PumpDescriptor>(viewModel.Properties);
                Assert.Same(pump, descriptor.Value);
                Assert.Same(viewModel, descriptor.Refresher);
                viewModel.CmdResetToDefault.Execute(null);
                Assert.Equal(0, pump.Speed);

                pump.Speed = 5;
                // A message with no provider clears the selection, so the following reset no
                // longer reaches the pump and Speed stays 5.
                Messenger.Instance.Send(new PropertiesMessage(null));
                viewModel.CmdResetToDefault.Execute(null);
                Assert.Equal(5, pump.Speed);

                // Refreshing with EmptyProperties deinitializes the previous descriptor and
                // switches Resettable to EmptyResettable.
                viewModel.RefreshValue(new EmptyProperties());
                Assert.Null(descriptor.Refresher);
                Assert.IsType<EmptyResettable>(viewModel.Resettable);
                viewModel.FilterText = "sp";
                Assert.True(viewModel.IsFilterActive);
            }
            // This message carries a Pump rather than a provider and is sent after the panel is
            // disposed. The test fails if this send throws.
            Messenger.Instance.Send(new PropertiesMessage(new Pump()));
        }
    }
}
