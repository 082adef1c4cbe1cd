/*
 * Key/value access to pb_public_param by param_name. The defaulting getter creates a missing
 * parameter row the first time it is read. The plain getter only reads. The setter updates the
 * value and falls back to an insert.
 */
using System.Data;

namespace DormeVo.BLL
{
    /// <summary>
    /// pb_public_param:公共参数（param_name → param_value），没有 Model 类
    /// </summary>
    public partial class pb_public_param
    {
        /// <summary>
        /// 取参数值。参数还没有行时，新增一行（param_value 为空，default_value 记下传入的默认值；
        /// 隐藏参数传入的是 ""），并返回默认值。
        /// </summary>
        public string GetValueByName(string name, string log_default_value)
        {
            // Query rather than GetSingle, so that an existing row whose param_value is NULL still
            // counts as present.
            DataTable dt = DbHelperMySQL.Query("select param_value from pb_public_param where param_name=@p0 limit 1", name).Tables[0];
            // A NULL param_value converts to "" here.
            if (dt.Rows.Count > 0)
                return dt.Rows[0][0].ToString();
            // The new row stores "" as its value, so later calls find the row and return "" rather
            // than the default until SetValueByName writes a value.
            DbHelperMySQL.ExecuteSql("insert into pb_public_param(param_name,param_value,default_value) values(@p0,@p1,@p2)", name, "", log_default_value);
            return log_default_value;
        }

        /// <summary>
        /// 取参数值，没有时为 ""
        /// </summary>
        public string GetValueByName(string name)
        {
            // Never creates a row; a missing row and a NULL value both come back as "".
            object obj = DbHelperMySQL.GetSingle("select param_value from pb_public_param where param_name=@p0 limit 1", name);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 设置参数值，没有该参数时新增
        /// </summary>
        public bool SetValueByName(string name, string value)
        {
            // The update is tried first; only when it touches no row does the insert below run.
            if (DbHelperMySQL.ExecuteSql("update pb_public_param set param_value=@p1 where param_name=@p0", name, value) > 0)
                return true;
            return DbHelperMySQL.ExecuteSql("insert into pb_public_param(param_name,param_value) values(@p0,@p1)", name, value) > 0;
        }
    }
}
