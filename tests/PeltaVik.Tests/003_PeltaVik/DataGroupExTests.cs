using System;
using System.Linq;
using PeltaVik.Data;
using Xunit;

namespace PeltaVik.Tests.Core
{
	public class DataGroupExTests
	{
		private static DataSetEx MakeSet(string server, int rows, DataMessageEx message)
		{
			var table = new DataTableEx();
			table.Columns.Add(new DataColumnEx("Id", 0, 4, typeof(int)));
			table.Rows.BeginAdd();
			for (int i = 0; i < rows; i++)
				table.Rows.Add(new object[] { i });
			table.Rows.EndAdd();

			var set = new DataSetEx { ServerName = server, DatabaseName = "db" };
			set.Tables.Add(table);
			set.Messages.Add(message);
			return set;
		}

		[Fact]
		public void AggregateJoinsTheTablesAndMessagesOfAllSets()
		{
			using (var group = new DataGroupEx { Name = "Run" })
			{
				group.Sets.Add(MakeSet("s1", 2, new DataMessageEx("(2 rows affected)")));
				group.Sets.Add(MakeSet("s2", 3, new DataMessageEx("(3 rows affected)")));

				group.Aggregate();

				Assert.Equal(1, group.AggregatedTables.Count);
				Assert.Equal(5, group.AggregatedTables[0].Rows.Count);
				Assert.Equal(2, group.AggregatedTables[0].Rows[4][0]);
				Assert.Equal(2, group.AggregatedMessages.Count);
				var second = Assert.IsType<AggregatedDataMessageEx>(group.AggregatedMessages[1]);
				Assert.Equal("s2", second.ServerName);
				Assert.Equal(2, group.AllAggregatedMessages.Count);
				Assert.False(group.HasErrors);
			}
		}

		[Fact]
		public void AnErrorMessageInASubGroupMarksTheGroupAsFailed()
		{
			using (var group = new DataGroupEx())
			{
				var script = new ScriptDataGroupEx { Name = "a.sql" };
				script.Sets.Add(MakeSet("s1", 1, new DataMessageEx("Invalid object name") { IsError = true }));
				group.SubGroups.Add(script);

				group.Aggregate();

				Assert.True(script.HasErrors);
				Assert.True(group.HasErrors);
				// The script's messages come under a header naming it.
				Assert.IsType<HeaderScriptAggregatedDataMessageEx>(group.AllAggregatedMessages[0]);
				Assert.Equal("a.sql", group.AllAggregatedMessages[0].Message);
			}
		}

		[Fact]
		public void EachMessageOfAScriptCarriesThePathOfItsHeader()
		{
			using (var group = new DataGroupEx { Name = "Pkg" })
			{
				group.SubGroups.Add(new ScriptDataGroupEx { Name = "a.sql" });
				group.SubGroups[0].Sets.Add(MakeSet("s1", 1, new DataMessageEx("(1 row affected)")));

				group.Aggregate();

				var message = Assert.IsType<ScriptAggregatedDataMessageEx>(group.AllAggregatedMessages[1]);
				Assert.Equal("Pkg\\a.sql", message.ScriptRelativePath);
				Assert.Equal("s1", message.ServerName);
				Assert.Equal("(1 row affected)", message.Message);
			}
		}

		[Fact]
		public void ColumnsInsertedAddedTogetherOrReplacedKeepNamesThatFindThem()
		{
			var columns = new DataColumnExCollection();
			columns.Add(new DataColumnEx("Id", 0, 4, typeof(int)));
			columns.Add(new DataColumnEx("Name", 1, 50, typeof(string)));
			columns.Add(new DataColumnEx("Total", 2, 4, typeof(int)));

			columns.Insert(0, new DataColumnEx("Total", 0, 4, typeof(int)));
			columns.AddRange(new[] { new DataColumnEx("Code", 4, 4, typeof(int)), new DataColumnEx("Code", 5, 4, typeof(int)) });
			columns["Id"] = new DataColumnEx("Id", 1, 8, typeof(long));

			Assert.Equal(new[] { "Total_", "Id", "Name", "Total", "Code", "Code_" }, columns.Cast<DataColumnEx>().Select(c => c.Name));
			Assert.Equal(3, columns.IndexOf("Total"));
			Assert.Equal(typeof(long), columns["Id"].Type);
		}

		[Fact]
		public void CapacityCanBeSetOnANewOrClearedObjectBaseCollection()
		{
			var collection = new ObjectBaseCollection { Capacity = 40 };
			Assert.Equal(40, collection.Capacity);

			collection.Clear();
			collection.Capacity = 8;
			Assert.Equal(8, collection.Capacity);
		}

		private class Named : ObjectBase
		{
			public override bool IsDuplicateItem(ObjectBase item) => item is Named other && other.Name == Name;
		}

		[Fact]
		public void ASynchronizedObjectBaseCollectionWorksOnTheSharedList()
		{
			var list = new ObjectBaseCollection();
			var a = new Named { Name = "a" };
			list.Add(a);
			var sync = ObjectBaseCollection.Synchronized(list);

			Assert.True(sync.ContainsKey(a.Key));
			Assert.Same(a, sync.GetAllOfType(typeof(Named), false, null, false)[0]);
			sync.Merge(new ObjectBaseCollection(new ObjectBase[] { new Named { Name = "a" }, new Named { Name = "b" } }));
			sync.Add(new Named { Name = "c" }, true);
			Assert.Equal(new[] { "a", "b", "c" }, list.Cast<Named>().Select(n => n.Name));
			Assert.Same(a, list[0]);

			var owner = new ObjectBase { Items = sync };
			sync.Add(new Named { Name = "d" });
			Assert.Same(owner, list[3].Parent);
		}

		[Fact]
		public void AReadOnlyObjectBaseCollectionReadsTheSharedListAndRefusesAdds()
		{
			var a = new Named { Name = "a" };
			var readOnly = ObjectBaseCollection.ReadOnly(new ObjectBaseCollection(new ObjectBase[] { a }));

			Assert.True(readOnly.ContainsKey(a.Key));
			Assert.Same(a, readOnly.FindDuplicate(new Named { Name = "a" }));
			Assert.Throws<NotSupportedException>(() => readOnly.Add(new Named { Name = "b" }, true));
		}
	}
}
