/*
 * Offers a rewarded video ad. Initialize stores the description, ad code and success callback, and
 * AfterShow shows the description. The ad button asks AdsManager to load the video for that code.
 * It runs the callback on success, or shows a WarnningUI with the error on failure.
 */
using Origine;
using System;
using UnityEngine.UI;

namespace XiuXian
{
    public class ShowADUI : BaseUI, IInitializer<string, string, Action>
    {
        [AutoRef]
        protected Text descText;
        [AutoRef]
        protected Button adBtn;
        [AutoRef]
        protected Button closeBtn;

        protected string adDesc;
        protected string adCode;
        protected Action successCB;

        public void Initialize(string desc, string code, Action action)
        {
            adDesc = desc;
            adCode = code;
            successCB = action;
        }

        protected override void AfterInit()
        {
            base.AfterInit();
            closeBtn.onClick.AddListener(() => 
            {
                Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
                Close();
            });
            adBtn.onClick.AddListener(() => 
            {
                Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
                AdsManager.Instance.LoadVideo(adCode, () => 
                {
                    // The field is read when the ad finishes, so a later Initialize call before
                    // then would change which callback runs.
                    successCB?.Invoke();
                }, (error) => 
                {
                    Game.UIManager.Show<WarnningUI, string>(error, false);
                });
                // The panel closes right after the request, without waiting for the ad result;
                // AdsManager runs the result callbacks afterwards.
                Close();
            });
        }

        protected override void AfterShow()
        {
            base.AfterShow();
            descText.text = adDesc;
        }
    }
}
