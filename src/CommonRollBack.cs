/*
 * Saves the charge-rule rows into a rollback table as JSON snapshots and later writes them back
 * into the charge-rule table. Backup sends a key to BackUp_Tem. BackUp_Tem reads the backup type
 * value from the dictionary, deletes the earlier snapshots of that type, then stores one snapshot
 * row per selected rule. RollBack sends a key to Tem_RollBack. Tem_RollBack reads rows shaped like
 * those snapshots and updates or inserts each rule. Exceptions inside the worker methods are
 * logged and turned into a false result.
 */
using DormeVo.Model;
using System;
using System.Data;
using Util;

namespace DormeVo.Commons
{
    public class CommonRollBack
    {
        /// <summary>
        /// These business-layer objects belong to the instance and are shared by all the methods
        /// below.
        /// </summary>
        BLL.tc_chargerule bll_chargerule = new BLL.tc_chargerule();
        BLL.pb_dictype bll_dictype = new BLL.pb_dictype();
        BLL.tc_rollback_backup bll_rollback = new BLL.tc_rollback_backup();

        /// <summary>
        /// 执行回滚
        /// </summary>
        /// <param name="ds_Tem"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public bool RollBack(DataSet ds_Tem, string Type)
        {
            bool BackFlg = false;

            // Only the "TempRuleInfo" key is handled, so any other Type string returns false
            // without touching the database.
            switch (Type)
            {
                case "TempRuleInfo":
                    //参数设置--》临停规则
                    if (Tem_RollBack(ds_Tem))
                    {
                        BackFlg = true;
                    }
                    break;
            }
            return BackFlg;

        }

        /// <summary>
        /// Returns true only when at least one row was written and no row failed. A null DataSet,
        /// one with no tables, or an empty first table all give false. The first failing row
        /// returns false at once, and rows already written before it stay written.
        /// </summary>
        public bool Tem_RollBack(DataSet ds_Tem)
        {
            bool TemFlg = false;
            try
            {
                if (ds_Tem != null && ds_Tem.Tables.Count > 0)
                {
                    DataSet ds_TemBack = bll_chargerule.GetList(" ChargeRuleID < 1000 ");
                    if (ds_TemBack != null && ds_TemBack.Tables.Count > 0)
                    {
                        // Each row must carry an OldRecordid column holding the original
                        // ChargeRuleID and a BackUp column holding its JSON, as BackUp_Tem stores
                        // them. A non-numeric OldRecordid makes int.Parse throw, and the catch
                        // turns that into false.
                        for (int i = 0; i < ds_Tem.Tables[0].Rows.Count; i++)
                        {
                            //无则插入，有则更新
                            if (bll_chargerule.Exists(int.Parse(ds_Tem.Tables[0].Rows[i]["OldRecordid"].ToString())))
                            {
                                //更新
                                tc_chargerule temModel = new tc_chargerule();
                                // For example, a row with OldRecordid 3 whose rule 3 still exists
                                // is deserialized here and passed to Update. If rule 3 was
                                // deleted, the else branch passes the same JSON to Add instead.
                                temModel = JSONConvert.JsonDeserialize<tc_chargerule>(ds_Tem.Tables[0].Rows[i]["BackUp"].ToString());
                                if (temModel != null)
                                {
                                    if (bll_chargerule.Update(temModel))
                                    {
                                        TemFlg = true;
                                        LogFile.WriteLogMessage("回滚更新成功：" + temModel.ChargeRuleName);
                                    }
                                    else
                                    {
                                        return TemFlg = false;
                                    }
                                }
                                else
                                {
                                    return TemFlg = false;
                                }
                            }
                            else
                            {
                                //插入
                                tc_chargerule temModel = new tc_chargerule();
                                temModel = JSONConvert.JsonDeserialize<tc_chargerule>(ds_Tem.Tables[0].Rows[i]["BackUp"].ToString());
                                if (temModel != null)
                                {
                                    // Add reports success as a count or id greater than zero,
                                    // unlike Update, which returns a bool.
                                    if (bll_chargerule.Add(temModel) > 0)
                                    {
                                        TemFlg = true;
                                        LogFile.WriteLogMessage("回滚新增成功：" + temModel.ChargeRuleName);
                                    }
                                    else
                                    {
                                        return TemFlg = false;
                                    }
                                }
                                else
                                {
                                    return TemFlg = false;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("临停规则回滚失败：" + ex.ToString());
                TemFlg = false;
            }
            return TemFlg;
        }

        /// <summary>
        /// 备份
        /// </summary>
        /// <param name="mothed"></param>
        /// <returns></returns>
        public bool Backup(string mothed)
        {
            bool BackFlg = false;
            try
            {
                // Only the "IssuedTempUserRuleInfo" key triggers a backup. Any other string
                // returns false.
                switch (mothed)
                {
                    case "IssuedTempUserRuleInfo":
                        //参数设置--》临停规则
                        if (BackUp_Tem())
                        {
                            BackFlg = true;
                        }
                        break;
                
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage(mothed + "备份数据出错：" + ex.ToString());
            }
            return BackFlg;

        }

        /// <summary>
        /// 备份临停规则信息
        /// </summary>
        /// <returns></returns>
        public bool BackUp_Tem()
        {
            // Returns true when at least one snapshot was saved, or when the rule query returns an
            // empty table.
            bool BackFlg = false;
            int temId = 0;
            try
            {
                tc_chargerule temModel = new tc_chargerule();
                tc_rollback_backup back_tm = new tc_rollback_backup();

                //获取类型标识
                pb_dictype dic_Model = new pb_dictype();
                // The backup type value comes from the dictionary entry. If the entry is missing,
                // temId stays 0, and both the delete and the new rows use type 0. A non-numeric
                // ItemValue throws and gives false.
                dic_Model = bll_dictype.GetDicTypeModelByItemTypeName("回滚备份类型", "临时规则回滚备份");
                if (dic_Model != null)
                {
                    temId = int.Parse(dic_Model.ItemValue.ToString());
                }

                //先删除
                DataSet ds_del = bll_rollback.GetList(" type = " + temId);
                if (ds_del != null && ds_del.Tables.Count > 0 && ds_del.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds_del.Tables[0].Rows.Count; i++)
                    {
                        bll_rollback.Delete(int.Parse(ds_del.Tables[0].Rows[i]["Recordid"].ToString()));
                    }
                }

                // Only rules with ChargeRuleID below 5 are snapshotted here.
                DataSet ds_Tem = bll_chargerule.GetList(" ChargeRuleID < 5 ");              
                if (ds_Tem != null && ds_Tem.Tables.Count > 0 && ds_Tem.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds_Tem.Tables[0].Rows.Count; i++)
                    {
                        back_tm = new tc_rollback_backup();
                        // The full model is fetched again by id. A rule that returns null is
                        // skipped without affecting the result.
                        temModel = bll_chargerule.GetModel(int.Parse(ds_Tem.Tables[0].Rows[i]["ChargeRuleID"].ToString()));
                        if (temModel != null)
                        {
                            // GetMaxId is called again for every row, after the previous row's
                            // Add, to get the new Recordid.
                            back_tm.Recordid = bll_rollback.GetMaxId();
                            back_tm.CreateTime = DateTime.Now;
                            // BackUp holds the JSON that Tem_RollBack deserializes. OldRecordid is
                            // the id it passes to Exists to choose between update and insert.
                            back_tm.BackUp = JSONConvert.GetJson<tc_chargerule>(temModel);
                            back_tm.Type = temId;
                            back_tm.OldRecordid = int.Parse(ds_Tem.Tables[0].Rows[i]["ChargeRuleID"].ToString());

                            // A row that fails to save throws, and the catch below makes the
                            // result false.
                            if (bll_rollback.Add(back_tm))
                            {
                                BackFlg = true;
                            }
                        }
                    }
                }
                else if (ds_Tem.Tables[0].Rows.Count == 0)
                {
                    // An empty rule table counts as a successful backup with nothing to store.
                    BackFlg = true;
                }

            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("备份临停规则数据出错：" + ex.ToString());
                BackFlg = false;
            }
            return BackFlg;
        }
    }
}
