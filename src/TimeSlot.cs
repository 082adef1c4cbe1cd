/*
 * Billing periods as TimeSlot values, each a start and end with a charge rule ID, a priority and a
 * special flag, cut against other periods. GetListFrom splits one slot around another, and the
 * overlap goes to the other slot unless this slot has the smaller priority number. GetListFromList
 * applies that against a sorted target list one target at a time, feeding the last piece into the
 * next cut, and ListToList does this for every source slot. SortList orders slots by start and
 * merges neighbours with the same ID. HolidayTimeSlot turns holiday records into HolidayPriority
 * slots and cuts a charge period with them.
 */
using System;
using Util;
using System.Collections.Generic;
using DormeVo.Model;
using System.Linq;
namespace DormeVo.Commons
{
    /// <summary>
    /// 时段
    ///</summary>
    public  class TimeSlot
    {
        /// <summary>
        /// The gap in seconds that SortList still treats as contiguous when merging same-ID slots.
        /// GetListFrom compares the priority constants below as numbers, and the smaller number
        /// keeps its time: ZeroMoneyPriority 0 outranks HolidayPriority 3, which outranks the
        /// common 8 to 10.
        /// </summary>
        public const int adjustTime = 1;//调整时间
        /// <summary>
        /// 免费优先级。时段0金额
        /// </summary>
        public const int ZeroMoneyPriority = 0;

        /// <summary>
        /// 节假日优先级.节假日 第二优先级
        /// </summary>
        public const int HolidayPriority = 3;

        /// <summary>
        /// 移动放假优先级 
        /// </summary>
        public const int WeekRulePriority = 5;

        /// <summary>
        /// 共用优先级
        /// </summary>
        public const int CommonPriority3 = 8;

        /// <summary>
        /// 共用优先级
        /// </summary>
        public const int CommonPriority2 = 9;

        /// <summary>
        /// 共用优先级
        /// </summary>
        public const int CommonPriority = 10;

        /*------------------------私有变量---------------------------*/
        DateTime _starttime;
        DateTime _endtime;
        int _ID;
        int _priority;
        bool _IsSpecial;
        /*-----------------------公共属性-----------------------------*/
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime startTime { get { return _starttime; } set { _starttime = value; } }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endTime { get { return _endtime; } set { _endtime = value; } }
        /// <summary>
        /// 时段ID。标识是那个收费规则的
        /// </summary>
        public int ID { get { return _ID; } set { _ID = value; } }
        /// <summary>
        /// 优先级别。用于区分节假日收费规则和平日收费规则
        /// </summary>
        public int Priority { get { return _priority; } set { _priority = value; } }
        /// <summary>
        /// 是否是特殊时段。只有平日？用于计算累加时使用 true的时候不计算小时数。false的时候计算小时数
        /// </summary>
        public bool IsSpecial { get { return _IsSpecial; } set { _IsSpecial = value; } }



         /// <summary>
        /// 构造 
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="ID"></param>
        /// <param name="Priority"></param>
        /// <param name="IsSpecial"></param>
       public TimeSlot(DateTime startTime, DateTime endTime, int ID, int Priority, bool IsSpecial)
       {
           this.startTime = startTime;
           this.endTime = endTime;
           this.ID = ID;
           this.IsSpecial = IsSpecial;
           this.Priority = Priority;
       }

       /// <summary>
       /// 根据一个对象得到另外一个时段对象
       /// </summary>
       /// <param name="startTime"></param>
       /// <param name="endTime"></param>
       /// <param name="ts"></param>
       public TimeSlot(DateTime startTime, DateTime endTime, TimeSlot ts)
       {
           // Takes new times but keeps the ID, IsSpecial and Priority of ts; GetListFrom labels
           // each piece it cuts this way.
           this.startTime = startTime;
           this.endTime = endTime;
           this.ID = ts.ID;
           this.IsSpecial = ts.IsSpecial;
           this.Priority = ts.Priority;
       }

       /// <summary>
       /// 根据一个对象得到时段对象 ,时间部分为当前对象数据 
       /// </summary>
       /// <param name="ts"></param>
       /// <param name="ts2"></param>
       public TimeSlot(TimeSlot ts, TimeSlot ts2)
       {
           // The reverse of the previous constructor: times come from ts and labels from ts2.
           // GetListFrom uses it to relabel a slot lying wholly inside another, and new
           // TimeSlot(this, this) uses it to make a copy.
           this.startTime = ts.startTime;
           this.endTime = ts.endTime;
           this.ID = ts2.ID;
           this.IsSpecial = ts2.IsSpecial;
           this.Priority = ts2.Priority;
       }
        /// <summary>
        /// 取得变化后的
        /// 得到当前时段和另一个时段的交叉时段（返回结束行为还存在的时段组）
        /// 本时段和外部时段交叉得到的新时段。
        /// </summary>
        /// <param name="ts">另一个时段</param>
        /// <returns>当前时段和另一个时段的交叉时段（返回行为还存在的所有时段组）</returns>
        public List<TimeSlot> GetListFrom(TimeSlot ts)
        {
            List<TimeSlot> re = new List<TimeSlot>();
            // Endpoints are inclusive to the second, so neighbouring pieces are one second apart.
            // A smaller priority number keeps this slot whole; an equal or larger one gives the
            // overlap ts's labels.
            if (this.Priority < ts.Priority)//优先级
            {
                re.Add(this);
            }
            else
            {
                if (this.startTime < ts.startTime)
                {
                    // A slot ending at or before the start of ts does not overlap it and stays
                    // whole.
                    if (this.endTime <= ts.startTime)
                    {
                        re.Add(this);
                    }
                    else if (this.endTime <= ts.endTime)
                    {
                        re.Add(new TimeSlot(this.startTime, ts.startTime.AddSeconds(-1), this));
                        re.Add(new TimeSlot(ts.startTime, this.endTime, ts));
                    }
                    else
                    {
                        // This slot 08:00–12:00 at priority 10 against ts 09:00–10:00 at priority
                        // 3 gives 08:00–08:59:59 (this), 09:00–10:00 (ts) and 10:00:01–12:00
                        // (this).
                        re.Add(new TimeSlot(this.startTime, ts.startTime.AddSeconds(-1), this));
                        re.Add(new TimeSlot(ts.startTime, ts.endTime, ts));
                        re.Add(new TimeSlot(ts.endTime.AddSeconds(1), this.endTime, this));
                    }
                }
                else if (this.startTime >= ts.startTime && this.startTime < ts.endTime)
                {
                    // The slot starts inside ts: it is either covered wholly and relabelled, or
                    // split at ts.endTime.
                    if (this.endTime <= ts.endTime)
                    {
                        re.Add(new TimeSlot(this, ts));
                    }
                    else
                    {
                        re.Add(new TimeSlot(this.startTime, ts.endTime, ts));
                        re.Add(new TimeSlot(ts.endTime.AddSeconds(1), this.endTime, this));
                    }
                }
                else
                {
                    // Starting at or after ts.endTime means no overlap, so a slot beginning
                    // exactly at ts.endTime stays whole.
                    re.Add(this);
                }
            }
            // Pieces are added in time order, so the last one is always the latest part;
            // GetListFromList relies on that.
            return re;
        }
        

        /// <summary>
        /// 得到交叉后的内部时段。
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        public List<TimeSlot> GetListFromList(List<TimeSlot> ts)
        {
            List<TimeSlot> re = new List<TimeSlot>();
            List<TimeSlot> pieces = new List<TimeSlot>();
            // Works on a copy, so the returned list never holds the caller's own instance;
            // tsItemSourse is then replaced as the cuts go on.
            TimeSlot tsItemSourse = new TimeSlot(this, this);

            
            if (ts != null && ts.Count > 0)
            {
                // For a non-empty list, SortList keeps at least one slot, so index 0 below exists.
                List<TimeSlot> listTargetTem = TimeSlot.SortList(ts);//排序 
              
                #region 先取得外部存在的列表范围
                int listend =0;//结束，为最大可能范围
                int liststart = 0;//start开始，为最小可能范围
                int i=0;
                // liststart becomes the first target ending at or after the source start, or Count
                // when none does.
                while (listTargetTem[i].endTime < tsItemSourse.startTime)
                {
                    i++;
                    if(!(i<listTargetTem.Count))
                    {
                        break;
                    }
                }
                liststart = i;
                if (liststart > listTargetTem.Count)
                {
                    re.Add(tsItemSourse);
                    return re;
                }
                i=0;
                // listend becomes the last target starting before the source end. -1 means every
                // target starts at or after it, so the source is returned whole. If liststart
                // passes listend, the loop below runs no times.
                while (tsItemSourse.endTime > listTargetTem[i].startTime)
                {
                    i++;
                    if(!(i<listTargetTem.Count))
                    {
                        break;
                    }
                }
                listend = i-1;
                if (listend < 0)
                {
                    re.Add(tsItemSourse);
                    return re;
                }
                #endregion


                // Each cut's pieces except the last are final, and the last is the remainder for
                // the next target. Source 08:00–18:00 at priority 10 against targets 09:00–10:00
                // and 12:00–13:00 at priority 3 yields 08:00–08:59:59, 09:00–10:00,
                // 10:00:01–11:59:59, 12:00–13:00 and 13:00:01–18:00.
                for (int j = liststart; j <= listend; j++)
                {
                    pieces =  tsItemSourse.GetListFrom(listTargetTem[j]);
                    if (pieces.Count > 1)
                    {
                        for (int k = 0; k < pieces.Count - 1; k++)
                        {
                            re.Add(pieces[k]);
                        }
                    }
                    tsItemSourse = pieces[pieces.Count - 1];
                }

                re.Add(tsItemSourse);//最后一个要加上,确保其存在
               
            }
            else 
            {
                re.Add(tsItemSourse);  
            }                    

            // The final SortList joins pieces with the same ID that now lie within a second of
            // each other.
            return TimeSlot.SortList(re);  
        }


        /// <summary>
        /// 全部交叉之后的。最终结果
        /// </summary>
        /// <param name="tsSourse"></param>
        /// <param name="tsTarget"></param>
        /// <returns></returns>
        public static List<TimeSlot> ListToList(List<TimeSlot> tsSourse, List<TimeSlot> tsTarget)
        {
            List<TimeSlot> re = new List<TimeSlot>();
            // Both lists are sorted and merged first. Each source slot is cut by the whole target
            // list, and the joined result is merged again.
            tsSourse = SortList(tsSourse);
            tsTarget = SortList(tsTarget);  

            for (int i = 0; i < tsSourse.Count; i++)
            {
                re.AddRange(tsSourse[i].GetListFromList(tsTarget));   
            }

            return TimeSlot.SortList(re);  
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static List<TimeSlot> SortList(List<TimeSlot> ts)
        {
            List<TimeSlot> re = new List<TimeSlot>();
            if(ts!=null && ts.Count>0)
            {
                // OrderBy is stable, so slots with equal starts keep their input order.
                re.AddRange(ts.OrderBy(b => b.startTime));//按时间升序
                for (int i = 0; i < re.Count - 1; i++)
                {
                    bool done = false;
                    // The loop stays on index i after a merge, so a chain like 08:00–08:59:59,
                    // 09:00–09:59:59, 10:00–11:00 with one ID collapses into 08:00–11:00. Slots
                    // with different IDs are never merged, even when they overlap.
                    while (!done)
                    {
                        if (i<re.Count-1 && re[i].endTime.AddSeconds(TimeSlot.adjustTime)>=re[i+1].startTime && re[i].ID == re[i+1].ID) // 如果前一个的结束时间和后一个的开头时间或者结束时间和后一个的开始时间加上调整时间大于等于后一个的开始Endtime时间，且他们的ID相等则他们是一个时间段
                        {
                            // The merged slot keeps the earlier slot's Priority and IsSpecial and
                            // takes the later of the two ends.
                            re[i] = new TimeSlot(re[i].startTime, re[i + 1].endTime > re[i].endTime ? re[i + 1].endTime : re[i].endTime, re[i]); //前一个的开始作为时间段的开始，两者中较晚的结束作为结束， ID为ts的ID
                            re.RemoveAt(i + 1);//去除后一个时间段
                        }
                        else
                        {
                            done = true;
                        }
                    }
                }
            }
            else
            {
                // Null or empty input is returned as the same reference, so null stays null.
                re = ts;
            }
            
            return re;
        }

        /// <summary>
        /// 转换为小时 
        /// </summary>
        /// <returns></returns>
        public double GetHours()
        {
            // Partial hours round up: 1 h 1 min gives 2, exactly 2 h gives 2 and a zero-length
            // slot gives 0.
            return Math.Ceiling((endTime - startTime).TotalHours); ;
        }

        public double GetSeconds()
        {
            // Rounds up fractional seconds, and the inclusive end second is not added, so
            // 08:00:00–08:00:59 gives 59.
            return Math.Ceiling((endTime - startTime).TotalSeconds);
        }
    }

    public class HolidayTimeSlot
    {


        private static List<DormeVo.Commons.TimeSlot> GetListFromHolidayInfo(List<pb_holidayinfo> list_HolidayInfo)
        {
            // Each holiday record becomes a slot labelled with its ChargeRuleId and
            // HolidayPriority. A null StartDate, EndDate or ChargeRuleId makes .Value throw, and a
            // null list throws on Count.
            List<DormeVo.Commons.TimeSlot> holidayTsList = new List<TimeSlot>();//节假日时段列表
            //首先从节假日信息表里面得到进行排序。在拿着排序的进行交叉
            if (list_HolidayInfo.Count > 0)
            {

                DormeVo.Commons.TimeSlot timeSlot;
                foreach (pb_holidayinfo info in list_HolidayInfo)
                {
                    timeSlot = new DormeVo.Commons.TimeSlot(info.StartDate.Value, info.EndDate.Value, info.ChargeRuleId.Value, DormeVo.Commons.TimeSlot.HolidayPriority, false);
                    holidayTsList.Add(timeSlot);
                }
            }
            // Sorting merges touching holidays that share a charge rule into one slot.
            return DormeVo.Commons.TimeSlot.SortList(holidayTsList);
        }
        /// <summary>
        /// 将收费时间切分节假日等断
        /// </summary>
        /// <param name="tsBeforeCut">切分之前的时段</param>
        /// <param name="list_HolidayInfo"></param>
        /// <returns></returns>
        public static List<TimeSlot> GetCutTimeList(DormeVo.Commons.TimeSlot tsBeforeCut, List<pb_holidayinfo> list_HolidayInfo)
        {
            List<DormeVo.Commons.TimeSlot> holidayTsList = DormeVo.Commons.HolidayTimeSlot.GetListFromHolidayInfo(list_HolidayInfo);//从节假日信息按时间顺序排序

            // HolidayPriority 3 is a smaller number than the common priorities 8 to 10, so holiday
            // slots take over the parts of such a period that they overlap. A ZeroMoneyPriority
            // period stays whole.
            List<DormeVo.Commons.TimeSlot> re=tsBeforeCut.GetListFromList(holidayTsList);  

            return re;
        }

     

        
    }


}
