// Stand-in for BJNetComm of the cloud platform's library (BlowJobs), which can't be had here; only
// what the code calls. encString_SIMPLE_CHANGE is this stand-in's own plain, reversible change of
// the text, not the platform's: Base64 of the UTF-8 bytes, with each letter rotated by 13 places.
using System;
using System.Text;

namespace BlowJobs
{
    public class BJNetComm
    {
        public static string encString_SIMPLE_CHANGE(string str)
        {
            char[] chars = Convert.ToBase64String(Encoding.UTF8.GetBytes(str)).ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (c >= 'a' && c <= 'z') chars[i] = (char)('a' + (c - 'a' + 13) % 26);
                else if (c >= 'A' && c <= 'Z') chars[i] = (char)('A' + (c - 'A' + 13) % 26);
            }
            return new string(chars);
        }
    }
}
