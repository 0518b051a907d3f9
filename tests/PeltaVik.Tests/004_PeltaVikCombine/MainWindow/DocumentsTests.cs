using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PeltaVik.Combine;
using PeltaVik.Combine.Documents;
using Xunit;

namespace PeltaVik.Tests.CombineMainWindow
{
	/// <summary>
	/// The documents the script windows edit (Combine.Documents) and the save prompt of closing windows.
	/// </summary>
	[Collection("Windows Forms")]
	public class DocumentsTests
	{
		[Fact]
		public void ANewScriptSavedAsAFileTakesTheFilesNameAndLoadsBack()
		{
			TestHost.Ensure();
			string path = Path.Combine(Path.GetTempPath(), "peltavik-doc-" + Guid.NewGuid().ToString("N") + ".sql");
			try
			{
				var document = new FileOpenDocument();
				int nameChanges = 0;
				document.AfterNameChanged += (s, e) => nameChanges++;
				document.Modified = true;
				// A modified document shows " *" after its name.
				Assert.EndsWith(" *", document.DisplayName);

				// Saving to a path gives an unnamed document the file's name and raises
				// AfterNameChanged exactly once.
				Assert.True(document.Save("select 1", path, null));

				Assert.False(document.Modified);
				Assert.Equal(Path.GetFileName(path), document.Name);
				Assert.Equal(1, nameChanges);
				Assert.False(document.IsOutOfDate);
				// A second document opened on the same path reads back what was written.
				Assert.Equal("select 1", new FileOpenDocument(path).Load());

				// Moving the write time a minute ahead makes the document out of date, as a change
				// by another program would.
				File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddMinutes(1));
				Assert.True(document.IsOutOfDate);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void AUtf16LittleEndianFileSavesBackInItsOwnEncoding()
		{
			TestHost.Ensure();
			string path = Path.Combine(Path.GetTempPath(), "peltavik-doc-" + Guid.NewGuid().ToString("N") + ".sql");
			// UnicodeEncoding(false, true) is little-endian with a byte order mark, so the file
			// starts with FF FE.
			File.WriteAllText(path, "select 3", new System.Text.UnicodeEncoding(false, true));
			try
			{
				var document = new FileOpenDocument(path);
				Assert.True(document.Save(document.Load() + " -- saved"));

				byte[] bytes = File.ReadAllBytes(path);
				// After the save the file still starts with the little-endian mark, and 's' still
				// takes two bytes.
				Assert.Equal(new byte[] { 0xFF, 0xFE, (byte)'s', 0 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void BeginLoadFinishesWithTheTextOrTheLoadsError()
		{
			string path = Path.Combine(Path.GetTempPath(), "peltavik-doc-" + Guid.NewGuid().ToString("N") + ".sql");
			TestHost.Ensure();
			File.WriteAllText(path, "select 2");
			try
			{
				var document = new FileOpenDocument(path);
				var finished = new ManualResetEvent(false);
				document.LoadFinished += (s, e) => finished.Set();
				document.BeginLoad();
				// The wait gives up after 5 seconds, so a load that never finishes fails the test
				// instead of hanging it.
				Assert.True(finished.WaitOne(5000));
				Assert.Equal("select 2", document.EndLoad());

				File.Delete(path);
				finished.Reset();
				document.BeginLoad();
				Assert.True(finished.WaitOne(5000));
				// With the file deleted, the failure comes out of EndLoad as
				// InvalidOperationException, not out of BeginLoad.
				Assert.Throws<InvalidOperationException>(() => document.EndLoad());
			}
			finally
			{
				// File.Delete does nothing for a missing file, so this is harmless after the
				// delete above.
				File.Delete(path);
			}
		}

		[Fact]
		public void TheSavePromptKeepsTheAnswerInEachListedDocument()
		{
			TestHost.Ensure();
			var first = new FileOpenDocument { Modified = true };
			var second = new FileOpenDocument { Modified = true };
			var unmodified = new FileOpenDocument();
			using (var firstForm = new Form())
			using (var secondForm = new Form())
			{
				DocumentManager.Instance.AddDocument(first, firstForm);
				DocumentManager.Instance.AddDocument(second, secondForm);
				DocumentManager.Instance.AddDocument(unmodified, new Form());
				try
				{
					// The count for a closing form leaves out that form's own document.
					Assert.Equal(DocumentManager.Instance.GetModifiedCount() - 1, DocumentManager.Instance.GetModifiedCount(secondForm));

					// The prompt for closing secondForm lists only the other modified documents.
					using (var prompt = new SaveChangesForm(false, secondForm))
					{
						Assert.Contains(first, prompt.Documents);
						Assert.DoesNotContain(second, prompt.Documents);
						Assert.DoesNotContain(unmodified, prompt.Documents);
						// No marks each listed document DoNotSave. The closing form's own document
						// keeps Prompt.
						Assert.Equal(DialogResult.No, Click(prompt, "noButton"));
					}
					Assert.Equal(SaveOnCloseAction.DoNotSave, first.SaveOnCloseAction);
					Assert.Equal(SaveOnCloseAction.Prompt, second.SaveOnCloseAction);

					using (var prompt = new SaveChangesForm(typeof(FileOpenDocument)))
					{
						// Cancelling the prompt for the document type leaves second at Prompt.
						Assert.Equal(DialogResult.Cancel, Click(prompt, "cancelButton"));
					}
					Assert.Equal(SaveOnCloseAction.Prompt, second.SaveOnCloseAction);

					using (var prompt = new SaveChangesForm(second))
					{
						Assert.Equal(DialogResult.Cancel, Click(prompt, "cancelButton"));
					}
					// Cancelling a single document's prompt marks it CancelClose.
					Assert.Equal(SaveOnCloseAction.CancelClose, second.SaveOnCloseAction);
				}
				finally
				{
					// DocumentManager is a singleton, so the documents are removed for later tests
					// even when an assert fails.
					DocumentManager.Instance.RemoveDocument(first);
					DocumentManager.Instance.RemoveDocument(second);
					DocumentManager.Instance.RemoveDocument(unmodified);
				}
			}
		}

		private static DialogResult Click(Form prompt, string buttonName)
		{
			prompt.Show();
			((Button)prompt.Controls[buttonName]).PerformClick();
			DialogResult result = prompt.DialogResult;
			prompt.Hide();
			return result;
		}
	}
}
