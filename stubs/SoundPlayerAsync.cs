// Stand-in for SoundPlayerAsync, the sound output (Win32 PlaySound, winmm mciSendString and
// kernel32 GetShortPathName), which can't be had here; only what PlaySound.cs calls. It plays
// nothing: it keeps, in order, the sound data it was asked to play, in Played (a test reads and
// clears it).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DormeVo.Commons
{
    public class SoundPlayerAsync
    {
        /// <summary>The bytes of each sound asked for, in order.</summary>
        public static readonly List<byte[]> Played = new List<byte[]>();

        private static readonly Dictionary<string, string> openFiles = new Dictionary<string, string>();

        /// <summary>
        /// There are no short (8.3) names here, so the short path is the long one. As on Windows:
        /// 0 when the file does not exist; the length needed, terminator included, when the buffer
        /// is too small; else the length copied.
        /// </summary>
        public static int GetShortPathName(string longPath, StringBuilder shortPath, int capacity)
        {
            if (!File.Exists(longPath) && !Directory.Exists(longPath))
                return 0;
            if (longPath.Length + 1 > capacity)
                return longPath.Length + 1;
            shortPath.Clear().Append(longPath);
            return longPath.Length;
        }

        /// <summary>
        /// Takes the MCI commands PlaySound.cs sends: "open FILE alias NAME", "play NAME", "close all".
        /// "play" keeps the bytes of the file opened under that alias. Returns 0, or 1 for a command
        /// it can't carry out.
        /// </summary>
        public static int mciSendString(string command, StringBuilder buffer, int bufferSize, int hwndCallback)
        {
            string[] words = command.Split(' ');
            if (words.Length == 4 && words[0] == "open" && words[2] == "alias" && File.Exists(words[1]))
                openFiles[words[3]] = words[1];
            else if (words.Length == 2 && words[0] == "play" && openFiles.ContainsKey(words[1]))
                Played.Add(File.ReadAllBytes(openFiles[words[1]]));
            else if (command == "close all")
                openFiles.Clear();
            else
                return 1;
            return 0;
        }

        public static void PlaySound(MemoryStream mstr)
        {
            Played.Add(mstr.ToArray());
        }
    }
}
