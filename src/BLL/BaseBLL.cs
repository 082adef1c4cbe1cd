/*
 * Generic data access over MySQL. DbHelperMySQL opens a fresh connection for each call, binds
 * positional @pN parameters and runs one command. BaseBLL<T> turns a model class into that SQL by
 * reflection: table from the class, columns from its simple-typed properties, key from RecordId or
 * the first column. Query results come back as DataSets, and DataRowToModel maps them back onto
 * new T instances. The column order found once per T builds both the column list and the parameter
 * numbering, so the two always line up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using DormeVo.Commons.AppConfig;
using MySql.Data.MySqlClient;

namespace DormeVo.BLL
{
    /// <summary>
    /// 执行 SQL 的帮助类。连接串取自 ConntionConfig.ConString()；参数按顺序写作 @p0、@p1 …，
    /// null 作 DBNull，枚举作 int。
    /// </summary>
    public static class DbHelperMySQL
    {
        /// <summary>
        /// Shared body of the three public helpers. The action runs while the connection is still
        /// open, so each caller reads its result fully inside it (a filled DataSet, a scalar)
        /// before the connection is disposed.
        /// </summary>
        static T Run<T>(string sql, object[] args, Func<MySqlCommand, T> action)
        {
            using (MySqlConnection conn = new MySqlConnection(ConntionConfig.ConString()))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                // Parameter i is named @p{i}, so the SQL text must number its placeholders in the
                // same order as args.
                for (int i = 0; i < args.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, args[i] == null ? DBNull.Value : args[i] is Enum ? Convert.ToInt32(args[i]) : args[i]);
                conn.Open();
                return action(cmd);
            }
        }

        /// <summary>执行语句，返回影响的行数</summary>
        public static int ExecuteSql(string sql, params object[] args)
        {
            // Result is the affected row count, which callers compare with 0 to get a bool.
            return Run(sql, args, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>查询，返回 DataSet（Tables[0] 总是存在）</summary>
        public static DataSet Query(string sql, params object[] args)
        {
            return Run(sql, args, cmd =>
            {
                DataSet ds = new DataSet();
                // The adapter uses the already opened connection of cmd, and Fill reads every row
                // before Run disposes it.
                new MySqlDataAdapter(cmd).Fill(ds);
                return ds;
            });
        }

        /// <summary>查询第一行第一列；无行或为 NULL 时返回 null</summary>
        public static object GetSingle(string sql, params object[] args)
        {
            return Run(sql, args, cmd =>
            {
                object obj = cmd.ExecuteScalar();
                // Mapping DBNull to null lets callers use Convert.ToInt32(obj), which turns a null
                // object into 0.
                return obj == null || obj is DBNull ? null : obj;
            });
        }
    }

    /// <summary>
    /// 代码生成器式的通用成员。表名 = Model 类名，列名 = 属性名；主键是名为 RecordId 的属性
    /// （不分大小写），没有时是第一个属性（与 db/schema.sql 一致）。
    /// 调用方拼好的 where / order 文本原样放进 SQL。
    /// </summary>
    public abstract class BaseBLL<T> where T : new()
    {
        /// <summary>
        /// Static fields are computed once per closed type BaseBLL&lt;T&gt;, so every subclass gets
        /// its own table, columns and key.
        /// </summary>
        protected static readonly string TableName = typeof(T).Name;
        /// <summary>
        /// Properties that are not read/write or not a simple type (for example lists or nested
        /// models) are left out of every statement.
        /// </summary>
        protected static readonly PropertyInfo[] Columns = typeof(T).GetProperties()
            .Where(p => p.CanRead && p.CanWrite && IsColumnType(p.PropertyType)).ToArray();
        /// <summary>
        /// Null only when T has no column properties at all.
        /// </summary>
        protected static readonly PropertyInfo Key = Columns.FirstOrDefault(p => string.Equals(p.Name, "RecordId", StringComparison.OrdinalIgnoreCase)) ?? Columns.FirstOrDefault();

        static bool IsColumnType(Type t)
        {
            // Unwrapping Nullable makes int? or DateTime? count as columns, like int and DateTime.
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        static string Where(string strWhere)
        {
            // Null, "" or whitespace adds no where clause, so the whole table is read.
            return strWhere != null && strWhere.Trim() != "" ? " where " + strWhere : "";
        }

        /// <summary>按条件（可带 @p0… 参数）取实体列表</summary>
        protected List<T> Select(string where, params object[] args)
        {
            // Parameters in the condition must start at @p0, because args are numbered from the
            // start.
            return DataTableToList(DbHelperMySQL.Query("select * from " + TableName + Where(where), args).Tables[0]);
        }

        /// <summary>按条件（可带 @p0… 参数）取第一个实体，没有时为 null</summary>
        protected T SelectOne(string where, params object[] args)
        {
            // " limit 1" is appended after the caller's text, so a condition may end with an order
            // by to choose which row comes first.
            return Select(where + " limit 1", args).FirstOrDefault();
        }

        public bool Exists(int id)
        {
            // count(1) always yields one row, so GetSingle never returns null here.
            return DbHelperMySQL.GetSingle("select count(1) from " + TableName + " where " + Key.Name + "=@p0", id).ToString() != "0";
        }

        /// <summary>主键最大值 + 1（空表为 1）</summary>
        public int GetMaxId()
        {
            // ifnull turns an empty table's max into 0, giving 1; with a largest key of 41 the
            // result is 42.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select ifnull(max(" + Key.Name + "),0)+1 from " + TableName));
        }

        /// <summary>
        /// 新增一行，返回主键。主键为 0 时由 AUTO_INCREMENT 生成，否则按给定值写入（回滚、备份用）。
        /// </summary>
        public int Add(T model)
        {
            object id = Key.GetValue(model, null);
            // A zero key means "let the database choose"; any other value is written as given.
            bool autoId = Convert.ToInt64(id) == 0;
            // For an auto key the key parameter is null, which Run binds as DBNull so
            // AUTO_INCREMENT fills it.
            object[] args = Columns.Select(p => p == Key && autoId ? null : p.GetValue(model, null)).ToArray();
            string sql = "insert into " + TableName + "(" + string.Join(",", Columns.Select(p => p.Name)) + ") values ("
                + string.Join(",", Columns.Select((p, i) => "@p" + i)) + ")";
            if (!autoId)
            {
                DbHelperMySQL.ExecuteSql(sql, args);
                return Convert.ToInt32(id);
            }
            // Both statements run in one command on one connection, and LAST_INSERT_ID is kept per
            // connection, so the key read is the one this insert generated.
            return Convert.ToInt32(DbHelperMySQL.GetSingle(sql + ";select LAST_INSERT_ID()", args));
        }

        /// <summary>按主键更新其余各列</summary>
        public bool Update(T model)
        {
            PropertyInfo[] cols = Columns.Where(p => p != Key).ToArray();
            // With three non-key columns A, B, C this builds "A=@p0,B=@p1,C=@p2 where Key=@p3", so
            // the key parameter always comes last.
            string sql = "update " + TableName + " set " + string.Join(",", cols.Select((p, i) => p.Name + "=@p" + i))
                + " where " + Key.Name + "=@p" + cols.Length;
            // Values are gathered in the same order as cols, with the key value appended as the
            // last parameter.
            object[] args = cols.Select(p => p.GetValue(model, null)).Concat(new[] { Key.GetValue(model, null) }).ToArray();
            return DbHelperMySQL.ExecuteSql(sql, args) > 0;
        }

        public bool Delete(int id)
        {
            return DbHelperMySQL.ExecuteSql("delete from " + TableName + " where " + Key.Name + "=@p0", id) > 0;
        }

        public T GetModel(int id)
        {
            return SelectOne(Key.Name + "=@p0", id);
        }

        public DataSet GetList(string strWhere)
        {
            return DbHelperMySQL.Query("select * from " + TableName + Where(strWhere));
        }

        /// <summary>前 Top 行（Top ≤ 0 为全部），filedOrder 为空时不排序</summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return DbHelperMySQL.Query("select * from " + TableName + Where(strWhere)
                + (string.IsNullOrWhiteSpace(filedOrder) ? "" : " order by " + filedOrder)
                + (Top > 0 ? " limit " + Top : ""));
        }

        public List<T> GetModelList(string strWhere)
        {
            // Converts each row of the result through DataRowToModel.
            return DataTableToList(GetList(strWhere).Tables[0]);
        }

        public List<T> GetModelList(int Top, string strWhere, string filedOrder)
        {
            return DataTableToList(GetList(Top, strWhere, filedOrder).Tables[0]);
        }

        /// <summary>
        /// 分页查询任意表或视图：返回第 PageIndex 页（从 1 起，每页 PageSize 行；PageSize ≤ 0 时不取行），
        /// recordCount 为满足条件的总行数。
        /// </summary>
        public DataSet Get_RecordPage(int PageSize, int PageIndex, string strWhere, out int recordCount, string tableName, string orderby)
        {
            // The count uses the same condition as the page query, so it counts all matching rows
            // and not just the current page.
            recordCount = Convert.ToInt32(DbHelperMySQL.GetSingle("select count(1) from " + tableName + Where(strWhere)));
            // The returned DataSet has no tables, while recordCount is still set.
            if (PageSize <= 0) return new DataSet();
            // Offset = PageSize × (PageIndex − 1), so PageSize 20 and PageIndex 3 give limit 20
            // offset 40; PageIndex 0 or 1 both give offset 0.
            return DbHelperMySQL.Query("select * from " + tableName + Where(strWhere)
                + (string.IsNullOrWhiteSpace(orderby) ? "" : " order by " + orderby)
                + " limit " + PageSize + " offset " + PageSize * Math.Max(PageIndex - 1, 0));
        }

        /// <summary>
        /// 行转实体：只取行里有的列；DBNull 留默认值；数值、tinyint→bool、枚举、可空类型按属性类型转换。
        /// </summary>
        public T DataRowToModel(DataRow row)
        {
            if (row == null) return default(T);
            T model = new T();
            foreach (PropertyInfo p in Columns)
            {
                // Skipping columns that are absent from the row lets partial selects and views
                // fill only the properties they carry; a DBNull keeps the property's default
                // value.
                if (!row.Table.Columns.Contains(p.Name) || row[p.Name] is DBNull) continue;
                object v = row[p.Name];
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // Enums are stored as ints, so the value is read as an int and mapped back to the
                // enum type.
                if (t.IsEnum) v = Enum.ToObject(t, Convert.ToInt32(v));
                else if (t == typeof(string)) v = v.ToString();
                else v = Convert.ChangeType(v, t);
                p.SetValue(model, v, null);
            }
            return model;
        }

        public List<T> DataTableToList(DataTable dt)
        {
            List<T> list = new List<T>();
            // A null table gives an empty list rather than null.
            if (dt != null)
                foreach (DataRow row in dt.Rows) list.Add(DataRowToModel(row));
            return list;
        }
    }
}
