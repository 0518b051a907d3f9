using System;
using System.Threading;
using System.Threading.Tasks;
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
			return Task.Run(() =>
			{
				try
				{
					rwLock.AcquireReaderLock(0);
					rwLock.ReleaseReaderLock();
					return true;
				}
				catch (ApplicationException)
				{
					return false;
				}
			}).Result;
		}

		[Fact]
		public void TheWriteSideShutsOutReadersUntilDisposedAndTheReadSideDoesNot()
		{
			var rwLock = new ReaderWriterLock();
			using (new ReaderWriterLockWrapper(rwLock, false))
				Assert.True(OtherThreadCanRead(rwLock));

			var writer = new ReaderWriterLockWrapper(rwLock, true, -1);
			Assert.False(OtherThreadCanRead(rwLock));
			writer.Dispose();
			writer.Dispose();
			Assert.True(OtherThreadCanRead(rwLock));
			Assert.False(rwLock.IsWriterLockHeld);
		}
	}
}
