/*
 * Loads the UTF-8 asset Language.ini as a list of trimmed lines and looks up display strings in
 * it. The file holds "[Name]" section headers, each followed by "id=text" lines. An optional first
 * line "CurrentLanguage=Name" picks the starting section when the class is first used. StringByID
 * scans only the section matching CurrentLanguage, and GetAllLanguage lists every header name.
 */
using Android.Content.Res;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using String = System.String;

/// <summary>
/// 用于配置相应的文字。
/// </summary>
namespace Shared
{
    public static class Language
    {
        /// <summary>
        /// 存储语言信息的地方。
        /// </summary>
        static List<string> currentStringList;

        /// <summary>
        /// 当前语言对应的字符串(默认为英文)。
        /// </summary>
        public static string CurrentLanguage = "English";
        /// <summary>
        /// Runs once before first use; CurrentLanguage changes only if the very first line carries
        /// the key.
        /// </summary>
        static Language()
        {
            UpdateLanguage();
            if (0 < currentStringList.Count && currentStringList[0].StartsWith("CurrentLanguage="))
            {
                CurrentLanguage = currentStringList[0].Substring("CurrentLanguage=".Length);
            }
        }
        /// <summary>
        /// Any failure to open or read returns the lines read so far, possibly none, instead of
        /// throwing; a missing asset makes every lookup return an empty string.
        /// </summary>
        static List<string> readStringList(string fileName, Encoding encoding)//读取某个文件所包含的字符串
        {
            List<string> str = new List<string>();//存储
            StreamReader read = null;
            try
            {
                Stream assetsFile = Application.Activity.Assets.Open(fileName);
                read = new StreamReader(assetsFile, encoding);//按编码读取这个文件。
                string s;//一行一行进行读取。
                while ((s = read.ReadLine()) != null)
                {
                    // Lines are trimmed, so headers and keys match even with surrounding spaces in
                    // the file.
                    str.Add(s.Trim());
                }
                assetsFile.Close();
                return str;
            }
            catch
            {
                return str;
            }
            finally
            {
                try
                {
                    if (read != null)
                    {
                        read.Close();
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Can be called again to reload the lines; it does not re-read the CurrentLanguage line.
        /// </summary>
        public static void UpdateLanguage()//更新语言种类。
        {
            currentStringList = readStringList("Language.ini", Encoding.UTF8);//会获得所有语言种类对应的所有字符串。
        }
        /// <summary>
        /// 根据id获取当前语言对应的字符串。
        /// </summary>
        /// <param name="id">Identifier.</param>
        public static string StringByID(int id)
        {
            bool startSearch = false;
            for (int i = 0; i < currentStringList.Count; i++)
            {
                string s = currentStringList[i];
                // Once the current section is found the scan stops at the next section header,
                // so an id absent from it never matches in a following language.
                if (startSearch)
                {
                    if (s.StartsWith("[") && s.EndsWith("]"))
                    {
                        break;
                    }
                    // The prefix includes "=", so for id 12 a line "12=Hello" returns "Hello" but
                    // "120=..." does not match; the first match wins.
                    if (s.Contains("=") && s.StartsWith(id + "="))
                    {
                        return s.Substring(id.ToString().Length + 1);
                    }
                }
                else
                {
                    if (s == "[" + CurrentLanguage + "]")//找到当前是哪一种语言。
                    {
                        startSearch = true;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            // Empty when the section or the id is not found.
            return String.Empty;
        }
        public static String[] GetAllLanguage()
        {
            List<string> list = new List<string>();
            for (int i = 0; i < currentStringList.Count; i++)//对每一个字符串进行判断
            {
                string s = currentStringList[i].Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))//如果这个字符串前后均是[],就认为是语言种类字符串。
                {
                    // "[English]" becomes "English".
                    list.Add(s.Substring(1, s.Length - 2));
                }
            }
            return list.ToArray();
        }
    }
}
