/*
 * Runs the stage flow of one game. The loading stage passes straight to the start stage, which
 * either resumes a saved run or begins a new one. The over stage ends the run and shows its
 * result. The saved player info is the shared state: its HaveGame flag decides at start between
 * resuming and a new run, the over stage clears it, and each change is saved at once.
 */
using System.Linq;
using Origine;
using UnityEngine;

namespace XiuXian
{
    /// <summary>
    /// 加载阶段：配置、音频与界面已加载，进入开始阶段
    /// </summary>
    public class LoadingStage : StageBase
    {
        protected override void OnEnter()
        {
            base.OnEnter();
            Game.StageManager.Switch<StartStage>();
        }
    }

    /// <summary>
    /// 开始阶段：没有进行中的游戏时开新局，否则继续存档中的一局
    /// </summary>
    public class StartStage : StageBase
    {
        protected override void OnEnter()
        {
            base.OnEnter();

            var playerInfo = Game.PresenterManager.Get<PlayerPresenter>().PlayerInfo;
            var gamePresenter = Game.PresenterManager.Get<GamePresenter>();
            if (playerInfo.Value.HaveGame)
            {
                Debug.Log($"[StartStage] 继续游戏, 剩余{gamePresenter.Year}年, 灵石{gamePresenter.EnergyStone}");
                return;
            }

            Game.PresenterManager.Get<LevelPresenter>().OnStartGame();
            gamePresenter.OnStartGame(playerInfo.Value.InitEnergyStone);
            // The flag is set and saved before the event is published, so the next start resumes
            // this run instead of beginning another.
            playerInfo.Value.HaveGame = true;
            playerInfo.Save();
            Debug.Log($"[StartStage] 新的一局, 剩余{gamePresenter.Year}年, 灵石{gamePresenter.EnergyStone}");
            Game.EventManager.Publish(this, ReferencePool.Take<OnStartGameArgs>());
        }
    }

    /// <summary>
    /// 结束阶段：本局结束，显示结果(本局渡过的仙劫名，失败时为空)
    /// </summary>
    public class OverStage : StageBase
    {
        protected override void OnEnter()
        {
            base.OnEnter();

            var playerInfo = Game.PresenterManager.Get<PlayerPresenter>().PlayerInfo;
            playerInfo.Value.HaveGame = false;
            playerInfo.Save();

            var levelPresenter = Game.PresenterManager.Get<LevelPresenter>();
            // When no level was passed, LastOrDefault gives null and the name stays empty. First
            // throws if no config row has the passed LevelId.
            var passed = levelPresenter.CurrGameLevels.LastOrDefault();
            string levelName = passed == null ? string.Empty : levelPresenter.LevelConfs.First(l => l.Id == passed.LevelId).Name;
            Game.UIManager.Show<OverUI, string>(levelName);
        }
    }
}
