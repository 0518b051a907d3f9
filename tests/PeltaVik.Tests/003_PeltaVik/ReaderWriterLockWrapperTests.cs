using System;
using System.Threading;
using PeltaVik.Threading;
using Xunit;

namespace PeltaVik.Tests.Core
{
	/// <summary>
	/// The lock side held by a ReaderWriterLockWrapper lasts until it is disposed.
	/// </summary>
	public class ReaderWriterLockWrapperTests
	{
		private static bool OtherThreadCanRead(ReaderWriterLock rwLock)
		{
			bool canRead = false;
			var thread = new Thread(() =>
			{
				try
				{
					// A timeout of 0 makes ReaderWriterLock throw ApplicationException at once if
					// the lock cannot be taken.
					rwLock.AcquireReaderLock(0);
					rwLock.ReleaseReaderLock();
					canRead = true;
				}
				catch (ApplicationException)
				{
				}
			});
			thread.Start();
			// Join ensures canRead is read only after the thread has finished.
			thread.Join();
			return canRead;
		}

		[Fact]
		public void TheWriteSideShutsOutReadersUntilDisposedAndTheReadSideDoesNot()
		{
			var rwLock = new ReaderWriterLock();
			// A held read side still lets other threads read.
			using (new ReaderWriterLockWrapper(rwLock, false))
				Assert.True(OtherThreadCanRead(rwLock));

			// A timeout of -1 waits without limit.
			var writer = new ReaderWriterLockWrapper(rwLock, true, -1);
			Assert.False(OtherThreadCanRead(rwLock));
			writer.Dispose();
			// A second Dispose must not release the lock again.
			writer.Dispose();
			Assert.True(OtherThreadCanRead(rwLock));
			Assert.False(rwLock.IsWriterLockHeld);
		}
	}
}
