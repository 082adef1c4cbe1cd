/*
 * Extension methods for a List of pb_sysparam settings, found by ParamName or RecordId through a
 * linear scan that stops at the first match, plus a plate-pattern check on strings. The setters
 * change matching items in place, and only SetSettingsByName adds a new item when nothing matches.
 */
using System;
using System.Collections.Generic;
using DormeVo.Model;

namespace DormeVo.Commons
{
    public static class Extend
    {
        /// <summary>
        /// The scan tracks the largest RecordId seen so far. That maximum is only complete when no
        /// item matches, because the loop then runs to the end. A new item gets that maximum plus
        /// one, for example ids 3, 7 and 5 give 8, and an empty list gives 1.
        /// </summary>
        public static void SetSettingsByName(this List<pb_sysparam> sysParamList, string ParamName, int intParam,string VarCharParam="",bool allowEmptyVarChar=false)
        {
            bool found = false;
            int recordId = 0;
            foreach (pb_sysparam item in sysParamList)
            {
                if (item.RecordId > recordId)
                    recordId = item.RecordId;
                if (item.ParamName == ParamName)
                {
                    item.IntParam = intParam;
                    // An empty VarCharParam leaves the existing text untouched unless
                    // allowEmptyVarChar is set, so a caller can update just the integer.
                    if(allowEmptyVarChar || !String.IsNullOrEmpty(VarCharParam))
                        item.VarCharParam = VarCharParam;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                var item = new pb_sysparam();
                item.RecordId = recordId + 1;
                item.ParamName = ParamName;
                item.IntParam =intParam;
                if (allowEmptyVarChar || !String.IsNullOrEmpty(VarCharParam))
                    item.VarCharParam = VarCharParam;
                sysParamList.Add(item);
            }
        }

        /// <summary>
        /// Only the first item with this RecordId is changed, and a missing id is silently ignored.
        /// The string overload below behaves the same way.
        /// </summary>
        public static void SetSettingsById(this List<pb_sysparam> sysParamList,int id, int intParam)
        {
            foreach (pb_sysparam item in sysParamList)
            {
                if(item.RecordId==id)
                {
                    item.IntParam = intParam;
                    break;
                }
            }
        }

        public static void SetSettingsById(this List<pb_sysparam> sysParamList, int id, string VarCharParam)
        {
            foreach (pb_sysparam item in sysParamList)
            {
                if (item.RecordId == id)
                {
                    item.VarCharParam =VarCharParam;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first match or null, so callers must null-check before using the result.
        /// </summary>
        public static pb_sysparam FindSettingsById(this List<pb_sysparam> sysParamList,int id)
        {
            foreach (pb_sysparam item in sysParamList)
            {
                if (item.RecordId == id)
                    return item;
            }
            return null;
        }

        public static pb_sysparam FindSettingsByName(this List<pb_sysparam> sysParamList, string ParamName)
        {
            foreach (pb_sysparam item in sysParamList)
            {
                if (item.ParamName == ParamName)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// 判断是否为新能源车牌
        /// </summary>
        /// <param name="carCode">车牌</param>
        /// <returns></returns>
        public static bool isNewEnergyCar(this string carCode)
        {
            if (String.IsNullOrEmpty(carCode))
                return false;
            else
            {//正则表达式就可以判断了
                string pattern = "[京津沪渝冀豫云辽黑湘皖鲁新苏浙赣鄂桂甘晋蒙陕吉闽贵粤青藏川宁琼使领A-Z]{1}[A-Z]{1}(([0-9]{5}[DF])|([DF][A-HJ-NP-Z0-9][0-9]{4}))";

                var reg = new System.Text.RegularExpressions.Regex(pattern);
                return reg.IsMatch(carCode);
            }
        }
    }
}
