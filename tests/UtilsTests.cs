/*
 * Exercises the static helpers in Utils and two UI controls with xUnit tests, each building its
 * own input (temp files, forms, streams) and checking what comes back. Dialog-driven calls are
 * answered by a handler registered through Session.Answer before the call runs. The shell test
 * writes a script and marks it executable, so it needs sh and chmod on the host.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using Xunit;

namespace Tests
{
	public class UtilsTests
	{
		[Fact]
		public void TheTypeListOffersTheArchivesTypesWithTheirIcons()
		{
			Session.Login();
			using (Form host = new Form())
			{
				TypeListComboBoxEdit edit = new TypeListComboBoxEdit();
				host.Controls.Add(edit);
				host.Show();

				List<ImageComboBoxItem> items = edit.Properties.Items.Cast<ImageComboBoxItem>().ToList();
				Assert.Equal(new[] { "Schrank", "Ordner", "Register", "Dokument", "Text", "PDF-Dokument", "Word-Dokument", "E-Mail", "Tabelle" },
					items.Select(i => i.Description));
				Assert.Equal(items.Count, edit.Items.Count);
				foreach (ImageComboBoxItem item in items)
				{
					Assert.True(item.ImageIndex >= 0);
					// Each item's image must sit in the shared tree-view image list under the key
					// "Type" plus its value plus "_0", so value 5 looks up "Type5_0".
					Assert.Equal(AppEngine.TreeViewImages.Images.IndexOfKey("Type" + item.Value + "_0"), item.ImageIndex);
				}
				Assert.Same(AppEngine.TreeViewImages, edit.Properties.SmallImages);

				RepositoryItemImageComboBox column = new RepositoryItemImageComboBox();
				// AttachItems must fill a separate repository item with the same descriptions in
				// the same order.
				TypeListComboBoxEdit.AttachItems(column);
				Assert.Equal(items.Select(i => i.Description), column.Items.Select(i => i.Description));
			}
		}

		[Fact]
		public void TheColourConversionsKeepTheirByteOrders()
		{
			Color c = Color.FromArgb(0x12, 0x34, 0x56);
			// With R=0x12, G=0x34, B=0x56, red lands in the high byte (0x123456), while the
			// reversed form puts blue there (0x563412).
			Assert.Equal(0x123456, Utils.ConvertToRGBInt(c));
			Assert.Equal(0x563412, Utils.ConvertToRGBIntRev(c));
			Assert.Equal(c.ToArgb(), Utils.ConvertRGBColorRev(0x563412).ToArgb());
			// Both readers turn 0x563412 back into the same colour, so each treats the low byte as
			// red; 255 alone is pure red.
			Assert.Equal(c.ToArgb(), Utils.ConvertRGBColor(0x563412).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), Utils.ConvertRGBColor(255).ToArgb());
			// Alpha 128 is dropped, and R, G and B become upper-case hex: 255, 128, 0 gives
			// "FF8000".
			Assert.Equal("FF8000", Utils.ConvertToRGB(Color.FromArgb(128, 255, 128, 0)));
		}

		/// <summary>
		/// The empty string counts as numeric, while signs, separators, spaces, letters and
		/// Arabic-Indic digits do not.
		/// </summary>
		[Theory]
		[InlineData("4711", true)]
		[InlineData("", true)]
		[InlineData("-1", false)]
		[InlineData("1,5", false)]
		[InlineData(" 1", false)]
		[InlineData("12a", false)]
		[InlineData("\u0661\u0662", false)]
		public void OnlyAsciiDigitsAreNumeric(string value, bool numeric)
		{
			Assert.Equal(numeric, Utils.IsNumeric(value));
		}

		[Fact]
		public void MD5GivesTheLowerCaseHexHashOfAFile()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "abc");
			// The expected value is the standard MD5 of the three ASCII bytes "abc", in lower
			// case.
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.MD5(file));
			File.Delete(file);
		}

		[Theory]
		[InlineData("OK", "Neuer Name")]
		[InlineData("&Abbrechen", null)]
		public void ThePromptGivesTheTypedTextOrNullOnCancel(string button, string expected)
		{
			string caption = null, shown = null;
			// The handler records the caption and the prefilled text, types a new value, then
			// presses the named button.
			Session.Answer(f => f is FormPrompt, f =>
			{
				caption = f.Text;
				shown = Session.FindAll<TextBox>(f).First().Text;
				Session.FindAll<TextBox>(f).First().Text = "Neuer Name";
				Session.Click(f, button);
			});
			// OK returns the typed text and the cancel button returns null.
			Assert.Equal(expected, Utils.PromptText("Name:", "Umbenennen", "Vorgabe"));
			Assert.Equal("Umbenennen", caption);
			Assert.Equal("Vorgabe", shown);
		}

		[Fact]
		public void TheRegistryLookupsAnswerWithoutARegistry()
		{
			// Only non-null is checked, so an empty list passes.
			Assert.NotNull(Utils.GetDataSourceNames());
			// With no registry entry the text falls back to the upper-cased extension, with or
			// without the leading dot.
			Assert.Equal("Unbekannter Dateityp PDF", Utils.GetFileTypeDescription("pdf"));
			Assert.Equal("Unbekannter Dateityp PDF", Utils.GetFileTypeDescription(".pdf"));
		}

		[Fact]
		public void AStreamGoesToTheClipboardAsBase64()
		{
			Utils.SetClipboardBase64(new MemoryStream(Encoding.ASCII.GetBytes("Hallo")));
			// The five ASCII bytes encode to eight Base64 characters with one pad.
			Assert.Equal("SGFsbG8=", Clipboard.GetText());
		}

		[Fact]
		public void ACloneSharesNothingWithTheOriginal()
		{
			Dictionary<string, List<int>> original = new Dictionary<string, List<int>> { { "a", new List<int> { 1, 2 } } };
			Dictionary<string, List<int>> clone = (Dictionary<string, List<int>>)Utils.CloneObject(original);
			// Adding to the cloned list must leave the original's list alone, so the copy has to
			// reach the nested lists.
			clone["a"].Add(3);
			Assert.Equal(new[] { 1, 2 }, original["a"]);
			Assert.Equal(new[] { 1, 2, 3 }, clone["a"]);
		}

		[Fact]
		public void ShellExecuteStartsTheFile()
		{
			string dir = Path.Combine(Path.GetTempPath(), "shellopen");
			Directory.CreateDirectory(dir);
			string script = Path.Combine(dir, "run.sh");
			string marker = Path.Combine(dir, "ran");
			File.Delete(marker);
			File.WriteAllText(script, "#!/bin/sh\ntouch '" + marker + "'\n");
			// Waiting for chmod ensures the script is executable before ShellExecute starts it.
			System.Diagnostics.Process.Start("chmod", "+x '" + script + "'").WaitForExit();

			Utils.ShellExecute(script);

			// The start is not awaited, so the marker is polled up to 50 times at 100 ms, five
			// seconds in all.
			for (int i = 0; i < 50 && !File.Exists(marker); i++)
				Thread.Sleep(100);
			Assert.True(File.Exists(marker));
		}

		[Fact]
		public void TheThumbnailViewerOpensAsAnEmptyShell()
		{
			using (Form host = new Form())
			{
				ThumbnailViewerControl viewer = new ThumbnailViewerControl();
				host.Controls.Add(viewer);
				host.Show();
				Assert.True(viewer.Visible);
				// A new viewer, once shown, must have no child controls.
				Assert.Empty(viewer.Controls.Cast<Control>());
			}
		}
	}
}
