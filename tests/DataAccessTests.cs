/*
 * Checks DataAccess against a fresh temporary database file per test. OpenJoints builds a two-row
 * joint table, and each test applies one operation, then compares the rows read back, the file
 * size, or the return value and busy flag. xUnit builds a new instance per test, so Dispose
 * deletes only that test's file.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace DataAccess.Tests
{
    public class DataAccessTests : IDisposable
    {
        string path = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(path);
        }

        DataAccess OpenJoints()
        {
            DataAccess db = new DataAccess(path);
            db.UpdateTable("create table joint (name text, angle integer)");
            Assert.True(db.InsertTable("insert into joint values ('shoulder', 10), ('elbow', 45)"));
            return db;
        }

        string Rows(DataAccess db, string tableName = "joint")
        {
            // Ordering by name keeps the string stable. The first argument only names the returned
            // table, so InsertAndRead reads joint under the name joints.
            DataTable table = db.ReadTable(tableName, "select name, angle from joint order by name");
            string text = table.TableName + ":";
            foreach (DataRow row in table.Rows)
            {
                text += row["name"] + "=" + row["angle"] + ";";
            }
            return text;
        }

        [Fact]
        public void InsertAndRead()
        {
            Assert.Equal("joints:elbow=45;shoulder=10;", Rows(OpenJoints(), "joints"));
        }

        [Fact]
        public void Update()
        {
            DataAccess db = OpenJoints();
            Assert.True(db.UpdateTable("update joint set angle = 30 where name = 'shoulder'"));
            Assert.Equal("joint:elbow=45;shoulder=30;", Rows(db));
        }

        [Fact]
        public void DeleteWithOpenQuote()
        {
            DataAccess db = OpenJoints();
            // The condition has only an opening quote, and the test expects the elbow row to be
            // deleted anyway.
            Assert.True(db.DeleteTable("joint", "name='elbow"));
            Assert.Equal("joint:shoulder=10;", Rows(db));
        }

        [Fact]
        public void ZipShrinksFileAfterDelete()
        {
            DataAccess db = OpenJoints();
            db.InsertTable("insert into joint values ('blob', randomblob(500000))");
            db.DeleteTable("joint", "name='blob");
            // Size is taken after the 500000-byte blob is deleted, so only ExecuteZip itself can
            // make the file smaller.
            long before = new FileInfo(path).Length;
            Assert.True(db.ExecuteZip());
            Assert.True(new FileInfo(path).Length < before);
        }

        [Fact]
        public void BadStatementsFailAndClearBusy()
        {
            DataAccess db = OpenJoints();
            Assert.False(db.InsertTable("insert into missing values (1)"));
            Assert.False(db.busy);
            Assert.False(db.UpdateTable("update joint set nothing = 1"));
            Assert.False(db.busy);
            Assert.False(db.DeleteTable("missing", "name='elbow"));
            Assert.False(db.busy);
            // ReadTable reports a bad query by throwing instead of returning false, and busy must
            // still end cleared.
            Assert.Throws<System.Data.SQLite.SQLiteException>(() => db.ReadTable("joint", "select nothing from joint"));
            Assert.False(db.busy);
        }
    }
}
