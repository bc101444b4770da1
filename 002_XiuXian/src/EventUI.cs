using Origine;
using UnityEngine;
using UnityEngine.UI;

namespace XiuXian
{
    /// <summary>
    /// Random event screen; Initialize takes the index of the event in EventConfs. Each option gets
    /// a button, and choosing one runs its Result script, then closes the screen.
    /// </summary>
    public class EventUI : BaseUI, IInitializer<int>
    {
        [AutoRef]
        protected Text nameText;
        [AutoRef]
        protected Text descText;
        [AutoRef]
        protected Transform options;
        [Inject]
        protected GamePresenter gamePrestr;

        protected EventsConfData eventConf;

        public void Initialize(int index)
        {
            eventConf = gamePrestr.EventConfs[index];
        }

        protected override void AfterShow()
        {
            base.AfterShow();

            Game.AudioManager.GetGroup<SEGroup>().Play(Constant.EVENT);
            nameText.text = eventConf.Name;
            descText.text = eventConf.Description;

            // The option buttons of the last event shown are replaced.
            foreach (Transform old in options)
            {
                Object.Destroy(old.gameObject);
            }
            foreach (var option in eventConf.Options)
            {
                var optionBtn = new GameObject(option.Name).AddComponent<Button>();
                optionBtn.transform.SetParent(options);
                new GameObject("Text").AddComponent<Text>().transform.SetParent(optionBtn.transform);
                optionBtn.transform.Find<Text>("Text").text = option.Name + "\n" + option.Desc;
                optionBtn.onClick.AddListener(() => OnChoose(option));
            }
        }

        protected void OnChoose(EventOptionDef option)
        {
            Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
            // Full-width commas are turned into ASCII ones, as for the event's condition.
            gamePrestr.ScriptScope.TryExecute(option.Result.Replace('，', ','), out object _);
            Close();
        }
    }
}
