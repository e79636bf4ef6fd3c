/*
 * Demonstrates DataAccess on the database file named by the first argument: it creates and fills a
 * joint table, updates one row, deletes another, prints the remaining rows, then prints
 * ExecuteZip's result.
 */
using System;
using System.Data;

namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no argument, args[0] throws IndexOutOfRangeException.
            DataAccess.DataAccess db = new DataAccess.DataAccess(args[0]);
            Console.WriteLine("create: " + db.UpdateTable("create table if not exists joint (name text, angle real)"));
            Console.WriteLine("insert: " + db.InsertTable("insert into joint values ('shoulder', 10), ('elbow', 45)"));
            Console.WriteLine("update: " + db.UpdateTable("update joint set angle = 30 where name = 'shoulder'"));
            Console.WriteLine("delete: " + db.DeleteTable("joint", "name='elbow"));
            foreach (DataRow row in db.ReadTable("joint", "select name, angle from joint").Rows)
            {
                Console.WriteLine(row["name"] + " " + row["angle"]);
            }
            Console.WriteLine("zip: " + db.ExecuteZip());
        }
    }
}
