/*
 * Runs a subclass's DoWork once on a background thread and delivers progress, error and finish
 * events through the SynchronizationContext captured by Start. DoWork sets the step and item
 * properties and then calls OnCountValuesChanged or OnItemValuesChanged; handlers read those
 * properties when the posted call runs. Terminate only sets a flag that DoWork has to poll through
 * IsTerminated.
 */
using System;
using System.Threading;

namespace ECMCommander.UI
{
	public delegate void ErrorOccuredHandler(object sender, ErrorEventArgs e);

	public class ErrorEventArgs : EventArgs
	{
		public ErrorEventArgs(object affectedObject, Exception exception)
		{
			AffectedObject = affectedObject;
			Exception = exception;
		}

		public object AffectedObject { get; private set; }

		public Exception Exception { get; private set; }
	}

	/// <summary>
	/// Runs DoWork on a background thread and raises its events on the thread that called Start
	/// (through its SynchronizationContext; directly when there is none).
	/// </summary>
	public abstract class WorkerThread
	{
		private SynchronizationContext m_context = null;
		private Thread m_thread = null;
		/// <summary>
		/// Volatile so the worker's reads of IsTerminated see a Terminate call made from another
		/// thread.
		/// </summary>
		private volatile bool m_terminated = false;

		public event EventHandler CountValuesChanged;
		public event EventHandler ItemValuesChanged;
		public event ErrorOccuredHandler ErrorOccured;
		public event EventHandler ThreadFinished;

		public int StepIndex { get; protected set; }
		public int StepCount { get; protected set; }
		public int ItemIndex { get; protected set; }
		public int ItemCount { get; protected set; }
		public string StepCaption { get; protected set; }
		public string ItemCaption { get; protected set; }

		protected bool IsTerminated
		{
			get { return m_terminated; }
		}

		public void Start()
		{
			// m_thread is never reset, so an instance runs only once and later Start calls do
			// nothing.
			if (m_thread != null)
			{
				return;
			}
			m_context = SynchronizationContext.Current;
			m_thread = new Thread(run);
			// A background thread does not keep the process alive.
			m_thread.IsBackground = true;
			m_thread.Start();
		}

		/// <summary>
		/// Asks the work to stop after the current item.
		/// </summary>
		public void Terminate()
		{
			m_terminated = true;
		}

		protected abstract void DoWork();

		protected void OnCountValuesChanged()
		{
			raise(() => CountValuesChanged?.Invoke(this, EventArgs.Empty));
		}

		protected void OnItemValuesChanged()
		{
			raise(() => ItemValuesChanged?.Invoke(this, EventArgs.Empty));
		}

		protected void OnErrorOccured(object affectedObject, Exception exception)
		{
			ErrorEventArgs e = new ErrorEventArgs(affectedObject, exception);
			raise(() => ErrorOccured?.Invoke(this, e));
		}

		private void run()
		{
			try
			{
				DoWork();
			}
			catch (Exception ex)
			{
				// An exception escaping DoWork is reported with no affected object instead of
				// ending the thread unhandled.
				OnErrorOccured(null, ex);
			}
			finally
			{
				// Raised even after an error; since posted calls run in order, ErrorOccured
				// arrives first.
				raise(() => ThreadFinished?.Invoke(this, EventArgs.Empty));
			}
		}

		private void raise(Action action)
		{
			if (m_context != null)
			{
				// Post does not wait, so the worker goes on and handlers may see property values
				// newer than those at the time of the call.
				m_context.Post(delegate { action(); }, null);
			}
			else
			{
				action();
			}
		}
	}
}
