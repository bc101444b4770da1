namespace XiuXian
{
    /// <summary>
    /// Shown when no years are left: the reward video extends the run by Constant.ADDYEAR years
    /// and counts one more extension; closing the prompt ends the run.
    /// </summary>
    public class ADTimeUI : ShowADUI
    {
        protected override void AfterInit()
        {
            base.AfterInit();

            adDesc = $"寿元已尽，观看视频可延寿{Constant.ADDYEAR}年";
            adCode = "ADTime";
            successCB = OnExtend;
            closeBtn.onClick.AddListener(() => Game.PresenterManager.Get<GamePresenter>().OnGameOver());
        }

        protected void OnExtend()
        {
            var gameInfos = Game.PresenterManager.Get<GamePresenter>().GameInfos;
            gameInfos.Value.ADTimeCount++;
            gameInfos.Value.Year += Constant.ADDYEAR;
            gameInfos.Save();
        }
    }
}
