/*
 * Shows a closable warning message. Initialize keeps the text in a field and AfterShow writes it
 * to descText. AfterInit wires the close button so that it plays the button sound and then closes
 * the dialog.
 */
using Origine;
using UnityEngine.UI;

namespace XiuXian
{
    /// <summary>
    /// Warning dialog; Initialize takes the text to show.
    /// </summary>
    public class WarnningUI : BaseUI, IInitializer<string>
    {
        [AutoRef]
        protected Text descText;
        [AutoRef]
        protected Button closeBtn;

        protected string warnning;

        public void Initialize(string text)
        {
            warnning = text;
        }

        protected override void AfterInit()
        {
            base.AfterInit();
            closeBtn.onClick.AddListener(() =>
            {
                Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
                Close();
            });
        }

        protected override void AfterShow()
        {
            base.AfterShow();
            descText.text = warnning;
        }
    }
}
