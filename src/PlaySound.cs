/*
 * Plays voice prompts and reads money amounts aloud from WAV files in the VideoFile folder beside
 * the executable. getRMB turns an amount into Chinese uppercase numerals, checkandplaySound maps
 * each character to a file, and SoundPlayerAsync plays it. The reading pauses between characters,
 * so it does not return until every character has been handled. The static IsStop flag, which any
 * other thread can set, lets the object overload of ReadRMBAmount end early. readinterval sets the
 * pause for the decimal overload, and for SayPayAmount when it is given zero. playInSound instead
 * sends MCI command strings through SoundPlayerAsync.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms; 
using System.IO;
using System.Threading;
namespace DormeVo.Commons
{
    public class PlaySound
    {
        /// <summary>
        /// 标记是否需要停止读金额
        /// </summary>
        public static bool IsStop;
         
        /// <summary>
        /// Pause in milliseconds after each character in the decimal ReadRMBAmount overload, and
        /// the default pause for SayPayAmount.
        /// </summary>
        public static int readinterval = 550;

        #region 播放语音

        /// <summary>
        /// 播放进场提示语音
        /// </summary>
        /// <param name="VideoFileName"></param>
        public static void playInSound(string VideoFileName,int timer)
        {
                string filePath = Application.StartupPath +@"\VideoFile\"+ VideoFileName;    //媒体文件的路径和名称
                System.Text.StringBuilder shortPath = new System.Text.StringBuilder(80);
                // A short path has no spaces, which keeps the space-separated arguments of the MCI
                // open command intact. The short path must fit the 80-character buffer.
                SoundPlayerAsync.GetShortPathName(filePath, shortPath, shortPath.Capacity);  //获得指定长路径短路径
                filePath = shortPath.ToString();
                // Closing every MCI device first frees the "song" alias, so the open below can
                // reuse it.
                SoundPlayerAsync.mciSendString("close all", null, 0, 0);
                SoundPlayerAsync.mciSendString("open " + filePath + " alias song", null, 0, 0);
                SoundPlayerAsync.mciSendString("play song", null, 0, 0);   //播放
        }

        public static void PlayVoiceFile(string VideoFileName)
        {
            // A missing file is skipped without error. Otherwise the whole file is read into
            // memory and handed to SoundPlayerAsync as a stream.
            string filePath = Application.StartupPath + @"\VideoFile\" + VideoFileName;
             if (File.Exists(filePath))
             {
                 byte[] buffer = File.ReadAllBytes(filePath);
                 MemoryStream mstr = new MemoryStream(buffer);
                 SoundPlayerAsync.PlaySound(mstr);
             }
        }

        public static void PlayVoiceFile(object VideoFileName)
        {
            // ToString is called on the argument, so a null argument throws
            // NullReferenceException. A string argument binds to the string overload instead.
            string filePath = Application.StartupPath + @"\VideoFile\" + VideoFileName.ToString();
            if (File.Exists(filePath))
            {
                byte[] buffer = File.ReadAllBytes(filePath);
                MemoryStream mstr = new MemoryStream(buffer);
                SoundPlayerAsync.PlaySound(mstr);
            }
        }

        #endregion
        #region 播放金额读音
        /// <summary>
        /// Stoppable reader. It plays the prompt, waits about 800 ms, then plays one file per
        /// character with about 450 ms between them. IsStop is checked during each wait and before
        /// and after each character. Nothing here resets IsStop, so it must be cleared before
        /// another reading, or this method returns right after the prompt.
        /// </summary>
        public static void ReadRMBAmount(object moneyAmount)
        {
            PlayVoiceFile("请付款.wav");
            int i = 0;
            // Elapsed time is TickCount minus start in int arithmetic, which stays correct when
            // TickCount wraps.
            int start = Environment.TickCount;
            while (true)
            {
                if (Environment.TickCount - start > 800)    //  如果时间到了，则跳出循环
                {
                    break;
                }
                if (IsStop)
                {
                    break;
                }
                // Thread.Sleep(1) can last longer than 1 ms, so the wait is measured by the clock,
                // not by the loop count.
                System.Threading.Thread.Sleep(1);
            }
            if (IsStop)
            {
                return;
            }
            string RMB = getRMB(Convert.ToDecimal(moneyAmount));
            // For zero, getRMB strips every character because none is a digit from 1 to 9, so an
            // empty result is read as 零元.
            if (RMB == string.Empty)
                RMB = "零元";
            for (i = 0; i < RMB.Length; i++)
            {

                if (IsStop)
                {
                    return;
                }
                checkandplaySound(RMB[i]);
                start = Environment.TickCount;
                while (true)
                {
                    if (Environment.TickCount - start > 450)    //  如果时间到了，则跳出循环
                    {
                        break;
                    }
                    if (IsStop)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(1);
                }
                if (IsStop)
                {
                    break;
                }
                
            }
        }

        /// <summary>
        /// Non-stoppable variant. It waits a fixed 1500 ms after the prompt and readinterval ms
        /// after each character, ignores IsStop, and always returns true.
        /// </summary>
        public static bool ReadRMBAmount(decimal moneyAmount)
        {
            PlayVoiceFile("请付款.wav");
            System.Threading.Thread.Sleep(1500);
            string RMB = getRMB(moneyAmount);
            if (RMB == string.Empty)
                RMB = "零元";
            for (int i = 0; i < RMB.Length; i++)
            {
                checkandplaySound(RMB[i]);
                System.Threading.Thread.Sleep(readinterval);
            }
            return true;
        }

        public static void Test()
        {
            PlayVoiceFile("请付款.wav");
        }

        /// <summary>
        /// 播放 请支付提示
        /// </summary>
        public static void SayPayAmount(int _readinterval)
        {
            // Unlike PlayVoiceFile, there is no existence check here, so a missing revamount.wav
            // makes ReadAllBytes throw FileNotFoundException.
            string filePath = Application.StartupPath + @"\VideoFile\" +"revamount.wav";
             byte[] buffer = File.ReadAllBytes(filePath);
             MemoryStream mstr = new MemoryStream(buffer);
             SoundPlayerAsync.PlaySound(mstr);
             if(_readinterval==0)
                 _readinterval = readinterval;
            System.Threading.Thread.Sleep(_readinterval);
        }

        #endregion

        /// <summary>
        /// 播放一个金额
        /// </summary>
        /// <param name="soundflag"></param>
        private static void checkandplaySound(char soundflag)
        {
            #region
            // An unlisted character, such as 负 or 空 from getRMB, leaves sound_file empty.
            // PlayVoiceFile then tests the folder path itself, File.Exists is false for a
            // directory, and nothing plays.
            string sound_file = string.Empty;
            switch (soundflag)
            {
                case '壹':
                    sound_file = "一.wav"; break;
                case '贰':
                    sound_file = "二.wav"; break;
                case '叁':
                    sound_file = "三.wav"; break;
                case '肆':
                    sound_file = "四.wav"; break;
                case '伍':
                    sound_file = "五.wav"; break;
                case '陆':
                    sound_file = "六.wav"; break;
                case '柒':
                    sound_file = "七.wav"; break;
                case '捌':
                    sound_file = "八.wav"; break;
                case '玖':
                    sound_file = "九.wav"; break;
                case '拾':
                    sound_file = "十.wav"; break;
                case '佰':
                    sound_file = "百.wav"; break;
                case '仟':
                    sound_file = "千.wav"; break;
                case '萬':
                    sound_file = "万.wav"; break;
                case '億':
                    sound_file = "亿.wav"; break;
                case '元':
                    sound_file = "元.wav"; break;
                case '角':
                    sound_file = "角.wav"; break;
                case '分':
                    sound_file = "分.wav"; break;
                case '整':
                    sound_file = "整.wav"; break;
                case '零':
                    sound_file = "零.wav"; break;
                default:break;
            }
            PlayVoiceFile(sound_file);
            #endregion
        }

        /// <summary>
        /// 把金额变成人民币大写
        /// </summary>
        /// <param name="moneyAmount"></param>
        /// <returns></returns>
        public static string getRMB(decimal moneyAmount)
        {
            // In this custom numeric format the # placeholders take the integer digits, the
            // letters between them are literal unit markers, and ".0B0A" gives two fractional
            // digits. A decimal with more fractional places is therefore rounded to two.
            string strAmount = moneyAmount.ToString("#L#E#D#C#K#E#D#C#J#E#D#C#I#E#D#C#H#E#D#C#G#E#D#C#F#E#D#C#.0B0A");
            // The first alternative strips everything before the first nonzero digit. The second
            // collapses a run of zeros and small unit letters (A to E) into one zero when a
            // nonzero digit follows, and drops the run otherwise. The third keeps a group letter
            // from F to L before such a run, adding one zero only when a nonzero digit follows.
            string strRMB = Regex.Replace(strAmount, @"((?<=-|^)[^1-9]*)|((?'z'0)[0A-E]*((?=[1-9])|(?'-z'(?=[F-L\.]|$))))|((?'b'[F-L])(?'z'0)[0A-L]*((?=[1-9])|(?'-z'(?=[\.]|$))))", "${b}${z}");
            // Each character's code minus '-' indexes the lookup string. So '-' becomes 负, '.'
            // becomes 元, '0' to '9' become 零 to 玖, and 'A' upward becomes 分, 角, 拾, 佰, 仟 and the
            // larger units.
            return Regex.Replace(strRMB, ".", m => "负元空零壹贰叁肆伍陆柒捌玖空空空空空空空分角拾佰仟萬億兆京垓秭穰"[m.Value[0] - '-'].ToString());
        }

        public static string checkandDXplaySound(char soundflag)
        {
            #region
            // Returns a file name instead of playing it. Some characters map to R-suffixed names,
            // others to the same names checkandplaySound uses, and 两 is also handled. An unlisted
            // character gives an empty string.
            string sound_file = string.Empty;
            switch (soundflag)
            {
                case '壹':
                    sound_file = "一R.wav"; break;
                case '贰':
                    sound_file = "二R.wav"; break;
                case '叁':
                    sound_file = "三R.wav"; break;
                case '肆':
                    sound_file = "四R.wav"; break;
                case '伍':
                    sound_file = "五R.wav"; break;
                case '陆':
                    sound_file = "六R.wav"; break;
                case '柒':
                    sound_file = "七R.wav"; break;
                case '捌':
                    sound_file = "八R.wav"; break;
                case '玖':
                    sound_file = "九R.wav"; break;
                case '拾':
                    sound_file = "十R.wav"; break;
                case '佰':
                    sound_file = "百R.wav"; break;
                case '仟':
                    sound_file = "千.wav"; break;
                case '萬':
                    sound_file = "万.wav"; break;
                case '億':
                    sound_file = "亿.wav"; break;
                case '元':
                    sound_file = "天R.wav"; break;
                case '角':
                    sound_file = "角.wav"; break;
                case '分':
                    sound_file = "分.wav"; break;
                case '整':
                    sound_file = "整.wav"; break;
                case '零':
                    sound_file = "零R.wav"; break;
                case '两':
                    sound_file = "两R.wav"; break;
                default: break;
            }
            return sound_file;
            #endregion
        }
    }
}
