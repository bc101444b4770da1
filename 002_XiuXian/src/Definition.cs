using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace XiuXian
{
    public class ItemInfo
    {
        //编号
        public int Id { get; set; }

        //名字
        public string Name { get; set; }

        //买入价或卖出价
        public int Price { get; set; }

        //数量
        public int Count { get; set; }

        //物品级别(高级凌厉,中级蝙蝠,初级长草)
        public int Level { get; set; }
    }

    public class PlayerInfo
    {
        public bool HaveGame { get; set; } = false;

        public bool IsNewPlayer { get; set; } = false;

        //已保存的灵石
        public int StoreEnergyStone { get; set; }

        //初始灵石
        public int InitEnergyStone { get; set; }

        //已点的属性
        public List<int> SelectedAttributes { get; set; }

        //属性池
        public List<int> AttributePool { get; set; }

        /// <summary>
        /// One entry per level, in the order of the level config.
        /// </summary>
        public List<AchievementDef> Achievements { get; set; }
    }

    public class AchievementDef
    {
        public int LevelId { get; set; }
        public DateTime FirstTime { get; set; }
        /// <summary>
        /// How many times the level has been passed; 0 means never.
        /// </summary>
        public int GetTime { get; set; }
    }

    [Serializable]
    public class PriceDef
    {
        /// <summary>
        /// Lower bound of the price range, stored in JSON under the short key N.
        /// </summary>
        [JsonProperty("N")] public int Min;

        /// <summary>
        /// Upper bound of the price range, stored in JSON under the short key M.
        /// </summary>
        [JsonProperty("M")] public int Max;

        [JsonProperty("D")] public string Description;
    }
}
