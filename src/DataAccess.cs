/*
 * Wraps one SQLite database file. The constructor opens a connection at once and creates a single
 * command object that every method reuses, setting its CommandText before each run. ReadTable
 * fills a DataTable from a query the caller supplies. The update, insert, delete and VACUUM
 * methods run non-query statements and report success as a bool. Every method sets the public busy
 * flag while its statement runs and clears it on success and on failure.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data;

namespace DataAccess
{
    public class DataAccess
    {
        #region 字段和属性
        String m_FileName;
        /// <summary>
        /// The connection stays open for the life of the object; no method here closes it.
        /// </summary>
        SQLiteConnection con;
        /// <summary>
        /// Shared by all methods, so each call overwrites the CommandText left by the previous one.
        /// </summary>
        SQLiteCommand command;
        /// <summary>
        /// True only from the start of a statement until it completes or throws.
        /// </summary>
        public bool busy = false;
        #endregion
        /// <summary>
        /// 构造  加载数据库文件+测试连接                                                         
        /// </summary>
        public DataAccess(String aFileName)
        {
            m_FileName = aFileName;
            string connstr = "Data Source=" + m_FileName;
            con = new SQLiteConnection(connstr);
            command = con.CreateCommand();
            // Opening here means a connection failure is thrown from the constructor rather than
            // from a later call.
            con.Open();
        }
        /// <summary>
        /// 查询数据表
        /// </summary>
        /// <param name="tableName">数据库表名字</param>
        /// <param name="tiaojian">查询条件和内容</param>
        /// <returns></returns>
        public System.Data.DataTable ReadTable(string tableName, string tiaojian)
        {
            // The name only labels the DataTable; the rows come entirely from the SQL in tiaojian.
            System.Data.DataTable myDataTable = new System.Data.DataTable(tableName);
            try
            {
                busy = true;
                command.CommandText = tiaojian;
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);
                adapter.Fill(myDataTable);
                busy = false;
            }
            catch (Exception)
            {
                busy = false;
                // Unlike the write methods, a read failure is rethrown after busy is cleared.
                throw;
            }
            return myDataTable;
        }
        /// <summary>
        /// UPDATE 表名，更新数据
        /// </summary>
        /// <param name="sql">表名+更新条件</param>
        public bool UpdateTable(string sql)
        {
            bool ret = false;
            try
            {
                busy = true;
                command.CommandText = sql;
                command.ExecuteNonQuery();
                ret = true;
                busy = false;
            }
            catch (Exception exa)
            {
                busy = false;
            }
            return ret;
        }
        /// <summary>
        /// INSERT INTO 表名，插入数据表
        /// </summary>
        /// <param name="sql">表名+插入内容</param>
        public bool InsertTable(string sql)
        {
            bool ret = false;
            try
            {
                busy = true;
                command.CommandText = sql;
                command.ExecuteNonQuery();
                ret = true;
                busy = false;
            }
            catch (Exception exa)
            {
                busy = false;
            }
            return ret;
        }
        /// <summary>
        /// DELETE FROM 表名，删除表数据
        /// </summary>
        /// <param name="table">表名+删除条件</param>
        public bool DeleteTable(string table, string srcTable)
        {
            bool ret = false;
            try
            {
                busy = true;
                command.CommandText = "delete from " + table + " where " + srcTable + "'";
                command.ExecuteNonQuery();
                ret = true;
                busy = false;
            }
            catch (Exception exa)
            {
                busy = false;
            }
            return ret;
        }
        /// <summary>
        /// 数据库压缩
        /// </summary>
        /// <returns></returns>
        public bool ExecuteZip()
        {
            bool ret = false;
            try
            {
                busy = true;
                // VACUUM rebuilds the database file to reclaim unused space.
                command.CommandText = "VACUUM";
                command.ExecuteNonQuery();
                ret = true;
                busy = false;
            }
            catch (Exception exa)
            {
                busy = false;
            }
            return ret;
        }
    }
}
