using System;
using System.Collections.Generic;

namespace Util
{
    /// <summary>
    /// 取业务类实例
    /// </summary>
    public class Ioc
    {
        /// <summary>
        /// 登记业务类所在的命名空间（ConfigInfo 传 "DormeVo.BLL"）。
        /// GetService 直接用 T 的公共无参构造函数新建实例，不需要查找登记，故这里无事可做。
        /// </summary>
        public static void RegisterCustomControllerFactory(List<string> namespaces)
        {
        }

        /// <summary>
        /// 新建一个 T（公共无参构造函数），每次调用得到新实例
        /// </summary>
        public static T GetService<T>()
        {
            return Activator.CreateInstance<T>();
        }
    }
}
