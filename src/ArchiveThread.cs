/*
 * Checks in each given item as a document below one parent folder, with one progress step per item
 * and two item phases. Each item is either a file path string or a DragObject. A drag object
 * without a file name has its bytes written to a temporary folder first, and that folder is
 * deleted after the check-in. The outcome of every item is recorded in ArchiveItems in input
 * order, and an error is reported for its item only, so the loop moves on to the next one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ECMCommander.Interfaces;

namespace ECMCommander.UI
{
	/// <summary>
	/// Archives files (paths) and drag objects below one folder. Each step is one item; the item
	/// bar shows its two phases (prepare, check in).
	/// </summary>
	public class ArchiveThread : WorkerThread
	{
		public class ArchiveItem
		{
			public object Data { get; internal set; }
			/// <summary>
			/// The new object id, "" when the item was not archived.
			/// </summary>
			public string ObjectID { get; internal set; }
		}

		private object[] m_data;
		private int m_parentId;
		private string[] m_names;
		private List<ArchiveItem> m_archiveItems = new List<ArchiveItem>();

		public ArchiveThread(object[] data, int parentId, string[] names)
		{
			// A null data array is treated as empty, so DoWork then runs no steps.
			m_data = data ?? new object[0];
			m_parentId = parentId;
			m_names = names;
			foreach (object o in m_data)
			{
				// Entries are created up front, so ArchiveItems matches data in length and order
				// even for items that fail or are skipped when the work is terminated.
				m_archiveItems.Add(new ArchiveItem { Data = o, ObjectID = "" });
			}
		}

		public List<ArchiveItem> ArchiveItems
		{
			get { return m_archiveItems; }
		}

		protected override void DoWork()
		{
			StepCount = m_data.Length;
			ItemCount = 2;
			OnCountValuesChanged();
			// IsTerminated is checked only between items, so a check-in already under way is
			// finished first.
			for (int i = 0; i < m_data.Length && !IsTerminated; i++)
			{
				ArchiveItem item = m_archiveItems[i];
				string tempDir = null;
				try
				{
					string filePath;
					string name;
					DragObject dragObject = m_data[i] as DragObject;
					if (dragObject != null)
					{
						// Name order: the drag object's name, else the file name from its path; a
						// non-empty entry in names overrides both further down.
						name = string.IsNullOrEmpty(dragObject.Name) ? Path.GetFileName(dragObject.FileName) : dragObject.Name;
						filePath = dragObject.FileName;
						if (string.IsNullOrEmpty(filePath))
						{
							// A new GUID-named folder lets the file keep its intended name without
							// clashing with other temporary files.
							tempDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
							Directory.CreateDirectory(tempDir);
							// With no name either, the file is called "document".
							filePath = Path.Combine(tempDir, string.IsNullOrEmpty(name) ? "document" : name);
							File.WriteAllBytes(filePath, dragObject.Content ?? new byte[0]);
						}
					}
					else
					{
						// Any element that is not a DragObject must be a string; anything else
						// throws InvalidCastException, which the catch reports as that item's
						// error.
						filePath = (string)m_data[i];
						name = Path.GetFileName(filePath);
					}
					if (m_names != null && i < m_names.Length && !string.IsNullOrEmpty(m_names[i]))
					{
						name = m_names[i];
					}
					// Only the last extension is dropped, e.g. "report.final.pdf" becomes
					// "report.final".
					string shortName = Path.GetFileNameWithoutExtension(name);

					StepIndex = i;
					StepCaption = string.Format("{0} von {1}", i + 1, m_data.Length);
					ItemIndex = 1;
					ItemCaption = name;
					OnItemValuesChanged();

					// A null id from the server is stored as "", the same value a failed item
					// keeps.
					item.ObjectID = AppEngine.IXWrapperInterface.CheckinDocument(m_parentId.ToString(), filePath, shortName) ?? "";
				}
				catch (Exception ex)
				{
					OnErrorOccured(m_data[i], ex);
				}
				finally
				{
					// Cleanup runs whether or not the check-in failed. An IOException while
					// deleting is swallowed, so it neither replaces the reported error nor stops
					// the loop.
					if (tempDir != null)
					{
						try
						{
							Directory.Delete(tempDir, true);
						}
						catch (IOException)
						{
						}
					}
				}
				// Step and item advance after every item, failed or not, so the bars still reach
				// the end.
				StepIndex = i + 1;
				ItemIndex = 2;
				OnItemValuesChanged();
			}
		}
	}
}
