/*
 * Gathers the game's fixed tuning values, digit-icon and sound paths. It also holds EaseExeToStr,
 * which shortens a decimal digit string into Chinese groups marked 亿 (10^8) and 万 (10^4). All
 * members are static, and the method keeps no state.
 */
namespace XiuXian
{
    public static class Constant
    {
        public const int ADDENERGYSTONE = 10000;    //每次广告增加的能源石数量
        public const int INITENERGYSTONELIMIT = 100000; //初始化能源石储量上限
        public const int INITENERGYSTONE = 3000;        //初始化能源石数量
        public const int INITPOCKET = 100;      //初始化储物袋上限  
        public const int ADDTIMELIMIT = 3;      //观看广告延寿的次数上限
        public const int INITYEAR = 60;         //游戏初始化年份
        public const int ADDYEAR = 10;          //每次广告延寿的年份
        public const int ADDPOCKET = 20;         //增加的储物袋上限
        public const int SPACELIMIT = 1000;     //破产清理的仓库空间
        public const int ADDPOCKETPRICE = 10000; //增加储物袋的价格

        //金属图集
        public const string NUM_0 = "Icons/jin_0.png";
        public const string NUM_1 = "Icons/jin_1.png";
        public const string NUM_2 = "Icons/jin_2.png";
        public const string NUM_3 = "Icons/jin_3.png";
        public const string NUM_4 = "Icons/jin_4.png";
        public const string NUM_5 = "Icons/jin_5.png";
        public const string NUM_6 = "Icons/jin_6.png";
        public const string NUM_7 = "Icons/jin_7.png";
        public const string NUM_8 = "Icons/jin_8.png";
        public const string NUM_9 = "Icons/jin_9.png";

        //音效
        public const string BUTTON = "Audios/Click.mp3";    //按键
        public const string EVENT = "Audios/Event.mp3";     //随机事件
        public const string LOSEMONEY = "Audios/LoseMoney.mp3";     //扣钱的声音

        /// <summary>
        /// Splits the string by length. Over 8 characters gives three groups (亿, 万, units), 5 to 8
        /// gives two, and up to 4 is returned unchanged. A null argument throws at Length. For
        /// example, "1234567890" becomes "12亿3456万7890".
        /// </summary>
        public static string EaseExeToStr(string exeStr)
        {
            // TrimStart drops every leading zero at once, so the loop makes at most one pass. A
            // group that was all zeros ends up empty and gets no unit.
            string TrimStartZero(string str, string unit)
            {
                while (str.StartsWith("0"))
                {
                    str = str.TrimStart('0');
                }

                if (str.Length > 0)
                {
                    str += unit;
                }

                return str;
            }

            string outStr = string.Empty;
            if (exeStr.Length > 8)
            {
                // The 亿 group is everything before the last 8 digits and may be longer than four
                // digits.
                outStr += TrimStartZero(exeStr.Substring(0, exeStr.Length - 8), "亿");
                // Example "100050000": the groups "1", "0005" and "0000" give "1亿", "5万" and "",
                // so the result is "1亿5万".
                outStr += TrimStartZero(exeStr.Substring(exeStr.Length - 8, 4), "万");
                outStr += TrimStartZero(exeStr.Substring(exeStr.Length - 4, 4), "");
            }
            else if (exeStr.Length > 4)
            {
                // The leading 万 part is not trimmed, so "120000" gives "12万" and "10005" gives
                // "1万5". Inner zeros are dropped without any marker.
                outStr = exeStr.Substring(0, exeStr.Length - 4) + "万" + TrimStartZero(exeStr.Substring(exeStr.Length - 4, 4), "");
            }
            else
            {
                outStr = exeStr;
            }

            return outStr;
        }
    }
}
