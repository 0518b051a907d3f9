using System;
using System.IO;
using PeltaVik.Stores;
using Xunit;

namespace PeltaVik.Tests.Core
{
	public class FileStoreTests
	{
		[Fact]
		public void SavedObjectTreeLoadsBackFromTheFile()
		{
			// A unique file name keeps runs apart. The finally block deletes the file even when an
			// assert fails.
			string fileName = Path.Combine(Path.GetTempPath(), "store_" + Guid.NewGuid() + ".xml");
			try
			{
				var store = new FileStore { FileName = fileName };
				store.StoredObjectBase = new StoredObjectBase { Name = "Root" };
				var child = new ObjectBase { Name = "Child" };
				store.StoredObjectBase.Items.Add(child);
				Assert.True(store.Save());

				var loaded = new FileStore { FileName = fileName };
				loaded.Load();

				Assert.Equal("Root", loaded.StoredObjectBase.Name);
				Assert.Equal("Child", loaded.StoredObjectBase.FindItem("Child").Name);
				// A store that has just been loaded is not out of date.
				Assert.False(loaded.IsOutOfDate);
			}
			finally
			{
				File.Delete(fileName);
			}
		}
	}
}
