using System;
using System.Threading;
using System.Threading.Tasks;

namespace Rendarel.Utils {
	public class EventHandlerAwaiter<TEventArgs> {
		private readonly SemaphoreSlim signal;

		public EventHandlerAwaiter(Action<EventHandler<TEventArgs>> attachEventHandler, Action<EventHandler<TEventArgs>> detachEventHandler, Func<TEventArgs, Task> actionToExecute) {
			if(attachEventHandler == null) {
				throw new ArgumentNullException(nameof(attachEventHandler));
			}
			if(detachEventHandler == null) {
				throw new ArgumentNullException(nameof(detachEventHandler));
			}
			signal = new SemaphoreSlim(0, 1);
			EventHandler<TEventArgs> eventHandler = null;
			eventHandler = async (sender, headerEventArgs) => {
				await actionToExecute(headerEventArgs);
				detachEventHandler(eventHandler);
				signal.Release();
			};
			attachEventHandler(eventHandler);
		}

		public EventHandlerAwaiter(Action<EventHandler<TEventArgs>> attachEventHandler, Action<EventHandler<TEventArgs>> detachEventHandler, Action<TEventArgs> actionToExecute) {
			if(attachEventHandler == null) {
				throw new ArgumentNullException(nameof(attachEventHandler));
			}
			if(detachEventHandler == null) {
				throw new ArgumentNullException(nameof(detachEventHandler));
			}
			signal = new SemaphoreSlim(0, 1);
			EventHandler<TEventArgs> eventHandler = null;
			eventHandler = (sender, headerEventArgs) => {
				actionToExecute(headerEventArgs);
				detachEventHandler(eventHandler);
				signal.Release();
			};
			attachEventHandler(eventHandler);
		}

		public Task WaitAsync() => signal.WaitAsync();
		public void Wait() => signal.Wait();
	}
}
