/*
 * Turns the first raising of an event into something a caller can wait on. Each constructor builds
 * a handler and attaches it. On its first call the handler runs the given action, detaches itself
 * and releases a semaphore; Wait and WaitAsync block until that release. An Interlocked flag makes
 * later or overlapping raisings return at once, so the action runs at most once per instance.
 */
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
			// Starts at zero so a wait blocks until the handler releases it, and the cap of one
			// matches the single release.
			signal = new SemaphoreSlim(0, 1);
			EventHandler<TEventArgs> eventHandler = null;
			int handled = 0;
			eventHandler = async (sender, headerEventArgs) => {
				if(Interlocked.Exchange(ref handled, 1) != 0) {
					return;
				}
				// The handler awaits the action before detaching and releasing, so a wait finishes
				// only after the returned task completes.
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
			int handled = 0;
			eventHandler = (sender, headerEventArgs) => {
				if(Interlocked.Exchange(ref handled, 1) != 0) {
					return;
				}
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
