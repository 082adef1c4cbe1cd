/*
 * Formats the length of a parking stay as text with Chinese day, hour, minute or second units. The
 * order of the two times does not matter, because Duration makes the difference positive.
 */
using System;
using DormeVo.Model;
using Util;
namespace DormeVo.Commons
{
   public class TimeClass
    {
       /// <summary>
       /// 获取停车时间
       /// </summary>
       /// <param name="OutTime">出场时间</param>
       /// <param name="InTime">入场时间</param>
       /// <returns></returns>
       public static string Get_StopTime(DateTime OutTime, DateTime InTime)
       {
           string StopTime = null;
           TimeSpan endTime = new TimeSpan(OutTime.Ticks);
           TimeSpan beginTime = new TimeSpan(InTime.Ticks);
           TimeSpan ts = endTime.Subtract(beginTime).Duration();
           // Units shrink with the length. 1 d 2 h 5 min shows days, hours and minutes; 3 h 0 min
           // gives "3小时0分钟"; 45 s gives "45秒". Seconds are dropped otherwise.
           if (ts.Days == 0)
           {
               StopTime = ts.Hours.ToString() + "小时"+ts.Minutes.ToString()+"分钟";
               if (ts.Hours == 0)
               {
                   StopTime = ts.Minutes.ToString()+"分钟";
                   if (ts.Minutes == 0)
                   {
                       StopTime = ts.Seconds.ToString()+"秒";
                   }
               }
           }
           else
           {
               StopTime = ts.Days.ToString() + "天" + ts.Hours.ToString() + "小时" + ts.Minutes.ToString() + "分钟";
           }
           return StopTime;
       }
    }

      
	
   
}
