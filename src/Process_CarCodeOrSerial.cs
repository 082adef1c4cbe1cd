/*
 * Keeps an in-memory, process-wide record of recently handled plates or card ids, so the same
 * vehicle isn't handled twice within ConfigInfo.RepeatRecordTime seconds, whether the event came
 * from plate recognition or from a card read. A true result from InsertCarCodeList means the code
 * is new or its entry had expired; false means it is a repeat or an error occurred.
 * RemoveCarCodeList with a code drops that entry at once, and the parameterless RemoveCarCodeList
 * sweeps expired entries, which InsertCarCodeList triggers during minutes 20 and 50 of each hour.
 * Entries are read and changed under a lock on the shared dictionary.
 */
using System;
using System.Collections.Generic;
using Util; 

namespace DormeVo.Commons
{
    /// <summary>
    /// 进入车场车辆这出车场车辆如果车牌一样，多长时间处理
    /// </summary>
    public class CarCodeOrSerialInfo
    {
        public string CarCode;
        /// <summary>
        /// Time the entry was added or last accepted, compared against ConfigInfo.RepeatRecordTime
        /// in seconds.
        /// </summary>
        public DateTime EventDate;
        /// <summary>
        /// Set only when a plate event arrives as a repeat; a card read never sets it, and
        /// AddCarCodeInfo leaves it false.
        /// </summary>
        public bool IsAlreadyPlate;//如果对应的模式已经处理过，此值为true，直接抛弃不处理。
    }


    public class Process_CarCodeOrSerial
    {
        /// <summary>
        /// 处理过的 车牌或卡ID列表
        /// Key=车牌或卡Id
        /// </summary>
        public static Dictionary<string, CarCodeOrSerialInfo> CarCodeOrSerialList = new Dictionary<string, CarCodeOrSerialInfo>();

        /// <summary>
        ///添加车牌或卡Id到禁止车牌缓存中
        /// </summary>
        /// <param name="CarCode">车牌</param>
        /// <returns></returns>
        public static bool InsertCarCodeList(bool IsReadCard, string CarCode)
        {
            bool accepted = false;

            // An empty code is accepted without being recorded.
            if (string.IsNullOrEmpty(CarCode)) return true;

            // The list is made when the class loads; this only remakes it after it was set to
            // null.
            if (CarCodeOrSerialList == null) CarCodeOrSerialList = new Dictionary<string, CarCodeOrSerialInfo>();
            try
            {
                lock (CarCodeOrSerialList)
                {
                    // With an empty list the sweep and the lookup are skipped and the code is
                    // simply added.
                    if (CarCodeOrSerialList.Count > 0)
                    {
                        DateTime dateTimeNow = DateTime.Now;
                       
                        //每隔半小时扫描清除一次过期的车辆
                        if (dateTimeNow.Minute == 20 || dateTimeNow.Minute == 50)
                        {
                            RemoveCarCodeList();
                        }

                        // An entry removed by the sweep just above is gone by now, so an expired
                        // code is added again as new here instead of being refreshed.
                        if (CarCodeOrSerialList.ContainsKey(CarCode))//判断列表中是否已存在相同车牌或卡Id
                        {
                            //如果存在相同车牌或卡Id，但是发生时间已经超过设置的时间，更新时间
                            if ((dateTimeNow - CarCodeOrSerialList[CarCode].EventDate).TotalSeconds > ConfigInfo.RepeatRecordTime)
                            {
                                LogFile.WriteLogMessage(string.Format("车牌或卡模式，过间隔时间的车牌号:{0},发生时间:{1}", CarCode, dateTimeNow));
                                CarCodeOrSerialList[CarCode].EventDate = dateTimeNow;
                                accepted = true;
                            }
                            else //如果车牌或卡Id，但是发生时间没有超过设置的时间
                            {
                                if (IsReadCard)
                                {
                                    LogFile.WriteLogMessage("长期车，车牌或卡模式，正在处理车牌识别，车牌号：" + CarCode);
                                }
                                else
                                {
                                    // Only a plate repeat marks the entry; a card repeat is just
                                    // logged. Both are rejected.
                                    CarCodeOrSerialList[CarCode].IsAlreadyPlate = true;
                                    LogFile.WriteLogMessage("长期车，车牌或卡模式，正在处理读卡数据，车牌号：" + CarCode);
                                }
 
                                accepted = false;//记录重复，不处理
                            }
                        }
                        else
                        {
                            AddCarCodeInfo(IsReadCard, CarCode);
                            accepted = true;
                        }
                    }
                    else
                    {
                        AddCarCodeInfo(IsReadCard, CarCode);
                        accepted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception rejects the event.
                accepted = false;
                LogFile.WriteErrorLogMessage("添加车牌或卡模式列表中车牌号失败," + ex.ToString());
            }

            return accepted;
        }
        /// <summary>
        /// Assigning through the indexer replaces any entry with the same key and so resets
        /// IsAlreadyPlate to false. The only caller holds the lock on the dictionary.
        /// </summary>
        private static void AddCarCodeInfo( bool IsReadCard, string CarCode)
        {
            try
            {
                CarCodeOrSerialInfo info = new CarCodeOrSerialInfo();
                info.CarCode = CarCode;
                info.EventDate = DateTime.Now;
                CarCodeOrSerialList[CarCode] = info;
                if (IsReadCard)
                {
                    LogFile.WriteLogMessage("长期车，车牌或卡模式，正在读卡数据，添加车牌号" + CarCode);
                }
                else
                {
                    LogFile.WriteLogMessage("长期车，车牌或卡模式，正在处理车牌识别，添加车牌号" + CarCode);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("添加车牌或卡模式列表中车牌号失败," + ex.ToString());
            }
        }

        /// <summary>
        /// 从处理过的 车牌或卡Id列表中，移除车牌
        /// </summary>
        /// <param name="CarCode"></param>
        /// <returns></returns> 
        public static bool RemoveCarCodeList(bool IsReadCard,string CarCode)
        {
            // Also returns true when the code is empty, the list is empty or the code isn't
            // present; only an exception gives false.
            bool succeeded = true;
            try
            {
                if (string.IsNullOrEmpty(CarCode)) return succeeded;
                if (CarCodeOrSerialList != null && CarCodeOrSerialList.Count > 0)
                {
                    lock (CarCodeOrSerialList)
                    {
                        //移除指定的车牌
                        CarCodeOrSerialList.Remove(CarCode);
                        // Dictionary.Remove does nothing for a missing key, yet the completion
                        // message below is still logged.
                        string log = string.Empty;
                        if (IsReadCard)
                        {
                            log = string.Format("长期车，车牌或卡模式，读卡数据完成，移除车牌号,车牌号:{0}",  CarCode);
                        }
                        else
                        {
                            log = string.Format("长期车，车牌或卡模式，车牌识别处理完成，移除车牌号,车牌号:{0}", CarCode);
                        }
                        LogFile.WriteLogMessage(log); 
                    }
                }
            }
            catch (Exception ex)
            {
                succeeded = false;
                LogFile.WriteErrorLogMessage("移除车牌或卡模式列表中车牌号失败," + ex.ToString());
            }

            return succeeded;
        }
        /// <summary>
        /// 从处理过的 车牌或卡Id列表中，移除车牌
        /// 发生时间超过重复记录间隔时间
        /// </summary>
        public static void RemoveCarCodeList()
        {
            // Throws NullReferenceException, which is caught and logged, if the list was set to
            // null and no insert has remade it.
            try
            {
                lock (CarCodeOrSerialList)
                {
                    if (CarCodeOrSerialList.Count > 0)
                    {
                        // Keys are gathered first and removed after the loop, because changing a
                        // Dictionary while enumerating its Values throws
                        // InvalidOperationException.
                        List<string> deleteCarCodeList = new List<string>();
                         
                        DateTime dateTimeNow = DateTime.Now;
                        foreach (CarCodeOrSerialInfo info in CarCodeOrSerialList.Values)
                        {
                            // Same threshold as in InsertCarCodeList: only entries older than
                            // RepeatRecordTime seconds are removed.
                            if ((dateTimeNow - info.EventDate).TotalSeconds > ConfigInfo.RepeatRecordTime)
                            {
                                deleteCarCodeList.Add(info.CarCode);
                                LogFile.WriteLogMessage(string.Format("车牌或卡模式，移除超过间隔时间的车牌号:{0},发生时间:{1}", info.CarCode, info.EventDate));
                            }
                        }
                        for (int i = 0; i < deleteCarCodeList.Count; i++)
                        {
                            CarCodeOrSerialList.Remove(deleteCarCodeList[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("移除车牌或卡模式列表失败," + ex.ToString());
            }
        }
    }
}
