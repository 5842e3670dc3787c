/*
 * Case-insensitive string helpers: each method upper-cases both sides with the current culture
 * before comparing, and none checks for null, so a null list, item or argument throws.
 */
using System;
using System.Collections.Generic;

namespace Sony.PELVOVAN.Utility.VCFS
{
    /// <summary>
    /// 比较工具类
    /// </summary>
    class Compare
    {
        /// <summary>
        /// 判断List中是否含有某个字符串
        /// </summary>
        public bool IsListContainsString(List<string> lList, string sString)
        {
            bool bRet = false;
            sString = sString.ToUpper();

            // Linear scan that stops at the first match; an empty list returns false.
            for (int i = 0; i < lList.Count; i++)
            {
                string str1 = lList[i].ToUpper();

                if (0 == str1.CompareTo(sString))
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 判断string1中是否含有string2
        /// </summary>
        public bool IsString1ContainsString2(string string1, string string2)
        {
            bool bRet = false;
            // An empty string2 always gives true, since every string contains the empty string.
            if (string1.ToUpper().Contains( string2.ToUpper()))
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// 比较字符串是否相等
        /// </summary>
        public int CompareStringToString(string string1, string string2)
        {
            int iRet = 1;
            // Returns only 0 or 1, never negative like CompareTo; for example, "abc" against "ABD"
            // gives 1.
            if (0 == string1.ToUpper().CompareTo(string2.ToUpper()))
            {
                iRet = 0;
            }
            return iRet;
        }
    }
}
