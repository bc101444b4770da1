using System.Collections.Generic;
using System.Linq;
using Origine;

namespace XiuXian
{
    /// <summary>
    /// 玩家模块 - Presenter 层
    /// 职责：承载玩家存档(初始灵石、属性、成就)
    /// </summary>
    public class PlayerPresenter : PresenterBase
    {
        public IStorageItem<PlayerInfo> PlayerInfo { get; protected set; }

        /// <summary>
        /// Loads the saved player; a new one starts with the initial stones, empty attribute lists
        /// and one achievement, not yet passed, per configured level.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            PlayerInfo = Game.StorageManager.GetOrCreateItem<PlayerInfo>();
            if (PlayerInfo.IsNullOrEmpty)
            {
                PlayerInfo.Value = new PlayerInfo
                {
                    InitEnergyStone = Constant.INITENERGYSTONE,
                    SelectedAttributes = new List<int>(),
                    AttributePool = new List<int>(),
                    Achievements = Game.ConfigManager.Get<LevelConf>().List.Select(l => new AchievementDef { LevelId = l.Id }).ToList()
                };
                PlayerInfo.Save();
            }
        }
    }
}
