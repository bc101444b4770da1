/*
 * Tracks breakthrough trials: the player picks a target level, then TryUpgrade spends Exe on it,
 * pays its reward into the next run's starting stones, records the achievement and ends the run.
 * CurrGameLevels lists the levels passed during the current run and is cleared by OnStartGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Origine;

namespace XiuXian
{
    /// <summary>
    /// 渡劫模块 - Presenter 层
    /// 职责：承载渡劫突破的业务逻辑
    /// </summary>
    public class LevelPresenter : PresenterBase
    {
		public List<AchievementDef> CurrGameLevels = new List<AchievementDef>();
	    public IStorageItem<PlayerInfo> PlayerInfo { get; protected set; }
	    public IStorageItem<GameInfo> GameInfos { get; protected set; }
	    public IReadOnlyList<LevelConfData> LevelConfs => Game.ConfigManager.Get<LevelConf>().List;
	    
	    public int TargetLevelId { get; set; }
	    
		public override void Initialize()
        {
	        base.Initialize();

	        GameInfos = Game.StorageManager.GetOrCreateItem<GameInfo>();
	        PlayerInfo = Game.StorageManager.GetOrCreateItem<PlayerInfo>();
        }
		public void OnStartGame()
        {
	        CurrGameLevels = new List<AchievementDef>();
        }

        public void OnSelectedTarget(int levelId)
        {
	        TargetLevelId = levelId;
        }

        /// <summary>
        /// Achievements form groups of three. A level is open when it is in the first group, or
        /// when every achievement before its group has a GetTime above zero. Example: index 4
        /// rounds down to 3, so entries 0 to 2 must be earned. An id that is not found uses
        /// Achievements.Count as its index.
        /// </summary>
        public bool CheckLevelIsUnlock(int levelId)
        {
	        int index = 0;
	        for (; index < PlayerInfo.Value.Achievements.Count; index++)
	        {
		        if (PlayerInfo.Value.Achievements[index].LevelId == levelId)
		        {
			        break;
		        }
	        }
	        
	        int lastIndex = index/3 * 3;
	        if (lastIndex == 0)
	        {
		        return true;
	        }
	        
	        bool isUnlock = true;
	        for (int i = 0; i < lastIndex; i++)
	        {
		        isUnlock &= PlayerInfo.Value.Achievements[i].GetTime > 0;
	        }

	        return isUnlock;
        }
        
        /// <summary>
        /// Checks run in order: target chosen, enough Exe, not already passed this run, achievement
        /// present, and level unlocked. Only then does it deduct Exe, grant the reward, stamp the
        /// first clear time, count the clear, save both records and switch to the over stage.
        /// </summary>
        public bool TryUpgrade(out string error)
        {
	        error = String.Empty;
	        LevelConfData conf = LevelConfs.FirstOrDefault(i => i.Id == TargetLevelId);
	        if (conf == null)
	        {
		        error = "选择你的仙劫";
		        return false;
	        }
	        
	        if (GameInfos.Value.Exe < conf.Level)
	        {
		        string required = Constant.EaseExeToStr(conf.Level.ToString());
		        string curr = Constant.EaseExeToStr(GameInfos.Value.Exe.ToString());

		        error = $"渡劫突破{conf.Name}需要{required}，你只有{curr}";
		        return false;
	        }

	        if (CurrGameLevels.FirstOrDefault(i=>i.LevelId == TargetLevelId) != null)
	        {
		        error = "你已经渡过此劫";
		        return false;
	        }

	        AchievementDef achievementDef = PlayerInfo.Value.Achievements.FirstOrDefault(i=>i.LevelId == TargetLevelId);
	        if (achievementDef == null)
	        {
		        error = "数据错误，没有这个仙劫";
		        return false;
	        }
	        if (!CheckLevelIsUnlock(TargetLevelId))
	        {
		        error = "仙劫还没解锁";
		        return false;
	        }
	        
	        PlayerInfo.Value.HaveGame = false;
	        GameInfos.Value.Exe -= conf.Level;
	        PlayerInfo.Value.InitEnergyStone += conf.Reward;
	        
	        if (achievementDef.FirstTime == default)
	        {
		        achievementDef.FirstTime = DateTime.Now;	       
	        }
	        
	        achievementDef.GetTime++;
	        CurrGameLevels.Add(achievementDef);
	        
	        GameInfos.Save();
	        PlayerInfo.Save();
	        Game.EventManager.Publish(this, ReferencePool.Take<LevelUpEventArgs>()); 
	        
	        Game.StageManager.Switch<OverStage>();
	        return true;
        }

    }
}
