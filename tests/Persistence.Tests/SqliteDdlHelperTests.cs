using Xunit;

namespace Persistence.Tests
{
	public class SqliteDdlHelperTests
	{
		[Fact]
		public void DropColumnWithConstraints_RewritesTheTableSqlWithoutTheColumnAndKeepsRowsAndIndexes()
		{
			using (var db = new SqliteTestDatabase())
			{
				var sessionManager = db.SessionManager;
				sessionManager.ExecuteNativeUpdate("CREATE TABLE Item (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, Amount INTEGER CHECK (Amount >= 0), Note TEXT)");
				sessionManager.ExecuteNativeUpdate("CREATE INDEX IX_Item_Name ON Item (Name)");
				sessionManager.ExecuteNativeUpdate("INSERT INTO Item (Id, Name, Amount, Note) VALUES (1, 'tea', 5, 'hot')");

				db.Factory.GetDdlHelper().DropColumnWithConstraints(sessionManager, "Item", "Amount");

				var tableSql = sessionManager.ExecuteNativeGetUniqueResult<string>("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = 'Item'");
				Assert.DoesNotContain("Amount", tableSql);
				Assert.Contains("Name TEXT NOT NULL", tableSql);
				Assert.Equal("tea|hot", sessionManager.ExecuteNativeGetUniqueResult<string>("SELECT Name || '|' || Note FROM Item WHERE Id = 1"));
				Assert.True(sessionManager.CallTransacted(s => db.Factory.GetMetaTablesHelper().IndexExistsForTable(s, "IX_Item_Name", "Item")));
			}
		}

		[Fact]
		public void DropColumnWithConstraints_KeepsEveryIndexOfATableWithSeveral()
		{
			using (var db = new SqliteTestDatabase())
			{
				var sessionManager = db.SessionManager;
				sessionManager.ExecuteNativeUpdate("CREATE TABLE Item (Id INTEGER PRIMARY KEY, Name TEXT, Code TEXT, Price INTEGER)");
				sessionManager.ExecuteNativeUpdate("CREATE INDEX IX_Item_Name ON Item (Name)");
				sessionManager.ExecuteNativeUpdate("CREATE INDEX IX_Item_Code ON Item (Code)");

				db.Factory.GetDdlHelper().DropColumnWithConstraints(sessionManager, "Item", "Price");

				Assert.True(sessionManager.CallTransacted(s => db.Factory.GetMetaTablesHelper().IndexExistsForTable(s, "IX_Item_Name", "Item")));
				Assert.True(sessionManager.CallTransacted(s => db.Factory.GetMetaTablesHelper().IndexExistsForTable(s, "IX_Item_Code", "Item")));
			}
		}

		[Fact]
		public void CheckConstraintExists_IsFalseWhenTheTableEndsBeforeTheName()
		{
			using (var db = new SqliteTestDatabase())
			{
				var sessionManager = db.SessionManager;
				sessionManager.ExecuteNativeUpdate("CREATE TABLE Item (Id INTEGER PRIMARY KEY, CK_Item_Amount_Note TEXT, Code TEXT CONSTRAINT U UNIQUE)");

				Assert.False(sessionManager.CallTransacted(s => db.Factory.GetMetaTablesHelper().CheckConstraintExists(s, "CK_Item_Amount")));
			}
		}
	}
}
