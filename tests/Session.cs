using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Connects to the stand-in server the way a host does, on a fresh copy of its archive.</summary>
	public static class Session
	{
		public const string URL = "http://localhost:9090/ix-Archiv/ix";

		/// <summary>Fresh archive copy on the stand-in server, and no connection.</summary>
		public static void Reset()
		{
			IndexServerStandIn.Reset();
			AppEngine.IXWrapperInterface = null;
		}

		public static UIAppEngine Login(string user = "Administrator", string password = "admin")
		{
			Reset();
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

		/// <summary>The content of a document's work version on the server.</summary>
		public static byte[] Content(string objId)
		{
			IXServicePortIFAuth ix = ((ELOIXWrapper)AppEngine.IXWrapperInterface).IndexServer;
			DocVersion work = ix.checkoutDoc(objId).docs.First(d => d.workVersion);
			return ix.readDocumentContent(work.id, 0, (int)work.size);
		}

		/// <summary>What a mail client offers for one dragged mail (outlook: with Outlook's private formats).</summary>
		public static DataObject MailData(string fileName, byte[] content, bool outlook = true)
		{
			byte[] descriptor = new byte[4 + 592];
			BitConverter.GetBytes(1).CopyTo(descriptor, 0);
			System.Text.Encoding.Unicode.GetBytes(fileName).CopyTo(descriptor, 4 + 72);
			DataObject data = new DataObject();
			data.SetData("FileGroupDescriptorW", new MemoryStream(descriptor));
			data.SetData("FileContents", new MemoryStream(content));
			if (outlook)
				data.SetData("RenPrivateMessages", new MemoryStream(new byte[4]));
			return data;
		}

		/// <summary>Clicks the button with the given text on a form.</summary>
		public static void Click(Form form, string buttonText)
		{
			Button button = FindAll<Button>(form).First(b => b.Text == buttonText);
			button.PerformClick();
		}

		/// <summary>Calls a control's protected On... method, as if the event had happened.</summary>
		public static void Raise(Control control, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		/// <summary>Reads an instance field of the object's own type, private or public.</summary>
		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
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
