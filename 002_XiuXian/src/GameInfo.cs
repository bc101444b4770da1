/*
 * Mutable per-session player state: counters, current stage, an AttriDef, item lists and a bool
 * list. The reference-typed properties stay null until assigned.
 */
using System.Collections.Generic;

namespace XiuXian
{
    public class GameInfo
    {
        public int Year { get; set; }       //年份
        public int EnergyStone { get; set; }    //能源石
        public int Exe { get; set; }    //款项
        public int Space { get; set; }      //仓库空间
        public int ADTimeCount { get; set; }    //观看广告次数
        public int PocketAdTime { get; set; }       //储物袋广告观看次数
        public int CurrStateId { get; set; }    //当前阶段
        public AttriDef Attribute { get; set; }
        public List<ItemInfo> Sells { get; set; }
        public List<ItemInfo> Items { get; set; }
        public List<bool> Events { get; set; }  //成就
    }
}
