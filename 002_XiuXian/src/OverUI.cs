/*
 * Shows the end-of-game panel. Initialize stores a level name before the panel is shown. AfterShow
 * picks the success view for a non-empty name and the failure view for an empty one, and the close
 * button returns to the start stage. BeforeClose clears the name, so a later show that skips
 * Initialize displays the failure view.
 */
using Origine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace XiuXian
{
    public class OverUI : BaseUI, IInitializer<string>
    {
        [AutoRef]
        protected Text levelText;
        [AutoRef]
        protected Transform success;
        [AutoRef]
        protected Transform faild;
        [AutoRef]
        protected Transform close;

        protected string level;

        protected override void AfterInit()
        {
            base.AfterInit();

            RegisterEventClick(close, (_) =>
            {
                Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
                Close();
                Game.StageManager.Switch<StartStage>();
            });
        }

        public void Initialize(string levelName)
        {
            level = levelName;
        }

        protected override void AfterShow()
        {
            base.AfterShow();

            // Empty means failure: for any non-null name, exactly one of the two views is active.
            success.SetActive(level != string.Empty);
            faild.SetActive(level == string.Empty);

            levelText.text = level;
        }

        protected override void BeforeClose()
        {
            base.BeforeClose();

            level = string.Empty;
        }
    }
}
