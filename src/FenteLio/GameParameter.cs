/*
 * Stores game parameters as string key-value pairs in a private dictionary. Three overloads of
 * GetParameter read them back as raw text, as integers or as floats. Each overload returns whether
 * the read succeeded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenteLio
{
    /// <summary>
    /// 游戏参数
    /// </summary>
    public class GameParameter : SingleMonoBehaviour<GameParameter>
    {
        /// <summary>
        /// Named parameter keys. They are numbered from 0 upward, so COMMUNICATION_DURATION is 0,
        /// DEFAULT_PLANTER_NUM is 1, MAX_PLANTER_NUM is 2 and ITEM_RECOVER_DURATION is 3.
        /// </summary>
        public enum GAME_PARAMETER_KEYS
        {
            COMMUNICATION_DURATION = 0,
            DEFAULT_PLANTER_NUM,
            MAX_PLANTER_NUM,
            ITEM_RECOVER_DURATION,
        }
        /// <summary>
        /// Parameter table keyed by string. Every GetParameter overload reads it, and none of them
        /// writes to it.
        /// </summary>
        private Dictionary<string, string> mParameterDic;
        protected override void Awake()
        {
            base.Awake();
        }
        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool GetParameter(string key, out string value)
        {
            return mParameterDic.TryGetValue(key, out value);
        }
        /// <summary>
        /// A missing key gives -1 and false. If the key exists but its text is not an integer,
        /// int.TryParse leaves 0, so "abc" gives 0 and false. Callers must check the bool, not the
        /// value.
        /// </summary>
        public bool GetParameter(string key, out int value)
        {
            string str;
            if (mParameterDic.TryGetValue(key, out str))
            {
                if (int.TryParse(str, out value))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                value = -1;
                return false;
            }
        }

        /// <summary>
        /// A missing key gives -1.0f and false, and text that does not parse gives 0 and false.
        /// float.TryParse follows the current culture, so "1,5" may parse differently on different
        /// locales.
        /// </summary>
        public bool GetParameter(string key, out float value)
        {
            string str;
            if (mParameterDic.TryGetValue(key, out str))
            {
                if (float.TryParse(str, out value))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                value = -1.0f;
                return false;
            }
        }
    }
}
