using System;
using System.Linq;
using System.Windows.Forms;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using EloixClient.IndexServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Connects to the stand-in server the way a host does, on a fresh copy of its archive.</summary>
	public static class Session
	{
		public const string URL = "http://localhost:9090/ix-Archiv/ix";

		public static UIAppEngine Login(string user = "Administrator", string password = "admin")
		{
			IndexServerStandIn.Reset();
			AppEngine.IXWrapperInterface = null;
			UIAppEngine engine = new UIAppEngine();
			engine.Login(user, password, URL, null);
			return engine;
		}

		/// <summary>
		/// Answers the next modal dialog whose type or text matches: runs <paramref name="answer"/> on it
		/// from a timer of the calling (UI) thread while that thread sits in ShowDialog.
		/// </summary>
		public static void Answer(Func<Form, bool> match, Action<Form> answer)
		{
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && match(f));
				if (form == null)
					return;
				timer.Stop();
				timer.Dispose();
				answer(form);
			};
			timer.Start();
		}

		/// <summary>Clicks the button with the given text on a form.</summary>
		public static void Click(Form form, string buttonText)
		{
			Button button = FindAll<Button>(form).First(b => b.Text == buttonText);
			button.PerformClick();
		}

		public static System.Collections.Generic.IEnumerable<T> FindAll<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T)
					yield return (T)c;
				foreach (T inner in FindAll<T>(c))
					yield return inner;
			}
		}
	}
}
