/*
 * Buy or sell dialog for one item. Initialize looks up the item's config, its market entry (Sells)
 * and the player's held entry (Items) from the presenter. AfterShow rebinds the trade button, sets
 * a starting quantity and loads the icon through Addressables. The quantity lives only as text in
 * numText: the add and subtract buttons, the slider and typed input each rewrite that text and
 * then call RefreshUI, which derives the slider position and, when selling, the profit tip from
 * it. BeforeClose releases the icon and clears all state, so Initialize has to run before every
 * show.
 */
using Origine;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

namespace XiuXian
{
    public class ShoppingUI : BaseUI, IInitializer<int, bool>
    {
        [AutoRef]
        protected Image itemImg;
        [AutoRef]
        protected Text tipsText;
        [AutoRef]
        protected TMP_InputField numText;
        [AutoRef]
        protected Slider slider;
        [AutoRef]
        protected Button transBtn;
        [AutoRef]
        protected Button cancelBtn;
        [AutoRef]
        protected Button addBtn;
        [AutoRef]
        protected Button subBtn;
        [Inject]
        protected GamePresenter gamePrestr;

        /// <summary>
        /// Reset to -1 at close, which matches no item.
        /// </summary>
        protected int currItemId;
        /// <summary>
        /// Market entry whose Price is what the item sells for; null when the market does not list
        /// the item.
        /// </summary>
        protected ItemInfo sellItem;
        /// <summary>
        /// The player's held entry; its Price is compared with the market price to work out profit
        /// or loss.
        /// </summary>
        protected ItemInfo storeItem;
        protected GamesConfData itemConf;
        protected bool isBuy;
        /// <summary>
        /// Released in BeforeClose, so each show loads its own icon.
        /// </summary>
        protected AsyncOperationHandle<Sprite> iconHandle;

        protected override void AfterInit()
        {
            base.AfterInit();

            cancelBtn.onClick.AddListener(Close);
            addBtn.onClick.AddListener(AddNum);
            subBtn.onClick.AddListener(SubNum);
            slider.onValueChanged.AddListener(OnSlider);
            numText.onEndEdit.AddListener(OnEditNum);
        }

        public void Initialize(int itemId, bool buyOrSell)
        {
            currItemId = itemId;
            isBuy = buyOrSell;
            // With no matching config, the other lookups are skipped and AfterShow closes the
            // dialog at once.
            itemConf = gamePrestr.GameConfs.FirstOrDefault(i => i.Id == currItemId);
            if (itemConf == null)
            {
                return;
            }
            sellItem = gamePrestr.Sells.FirstOrDefault(i => i.Id == currItemId);
            storeItem = gamePrestr.Items.FirstOrDefault(i => i.Id == currItemId);
        }

        protected override void AfterShow()
        {
            base.AfterShow();

            if (itemConf == null)
            {
                Close();
                return;
            }

            // One button serves both modes, so the previous OnBuy or OnSell listener is removed
            // before the current one is bound.
            transBtn.onClick.RemoveAllListeners();
            if (isBuy)
            {
                transBtn.onClick.AddListener(OnBuy);
                transBtn.transform.Find<Text>("Text").text = "买入";

                // Buying starts at the largest count the presenter reports as affordable.
                numText.text = gamePrestr.GetMaxBuyCount(currItemId).ToString();
                tipsText.text = "你最多可以购买" + numText.text + "个" + itemConf.Name;

                // The sprite is set only when the load completes, which can be after RefreshUI has
                // already run.
                iconHandle = Addressables.LoadAsset<Sprite>(itemConf.SellIcon);
                iconHandle.Completed += (h) =>
                {
                    itemImg.sprite = h.Result;
                };
            }
            else
            {
                transBtn.onClick.AddListener(OnSell);
                transBtn.transform.Find<Text>("Text").text = "卖出";
                //默认全部值
                numText.text = storeItem.Count.ToString();

                iconHandle = Addressables.LoadAsset<Sprite>(itemConf.StoreIcon);
                iconHandle.Completed += (h) =>
                {
                    itemImg.sprite = h.Result;
                };
            }
            RefreshUI();
        }

        protected void RefreshUI()
        {
            if (isBuy)
            {
                // Slider shows chosen over maximum, e.g. 3 of 12 gives 0.25, and a maximum of 0
                // gives 0 instead of dividing by zero. Assigning slider.value raises
                // onValueChanged when the value changes, so OnSlider rewrites numText from the
                // rounded product and calls RefreshUI again. The second pass sets the same value,
                // which ends the chain.
                slider.value = gamePrestr.GetMaxBuyCount(currItemId) > 0 ? float.Parse(numText.text) / gamePrestr.GetMaxBuyCount(currItemId) : 0;
            }
            else
            {
                if (sellItem == null)
                {
                    tipsText.text = "市场没有这种货物，你无法出售";
                }
                else
                {
                    // Profit per unit is market price minus held price, e.g. 30 - 20 = 10, and
                    // with 4 units the total is 40. The count is clamped to [0, stock], so the tip
                    // never counts more units than are held.
                    var sub = sellItem.Price - storeItem.Price;
                    var count = Mathf.Clamp(int.Parse(numText.text), 0, storeItem.Count);
                    tipsText.text = sub > 0 ? $"单件盈利{sub}灵石,卖出总盈利{Constant.EaseExeToStr((sub * count).ToString())}灵石" : $"单件亏损{sub}灵石,卖出总亏损{Constant.EaseExeToStr((sub * count).ToString())}灵石";
                }
                // Same ratio as in buy mode, with held stock as the maximum.
                slider.value = storeItem.Count > 0 ? float.Parse(numText.text) / storeItem.Count : 0;
            }
        }

        protected override void BeforeClose()
        {
            base.BeforeClose();

            // The icon loaded at show is released at close; the next show loads it again.
            if (iconHandle.IsValid())
            {
                Addressables.Release(iconHandle);
            }

            currItemId = -1;
            sellItem = null;
            storeItem = null;
            itemConf = null;
            isBuy = false;
        }

        protected void OnBuy()
        {
            Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
            var num = int.Parse(numText.text);
            // A quantity of zero or less does nothing and leaves the dialog open.
            if (num <= 0)
            {
                return;
            }
            if (gamePrestr.TryBuyItem(currItemId, num, out var msg))
            {
                Close();
            }
            else
            {
                // On failure the dialog stays open and shows the presenter's message in the tip
                // line.
                numText.text = num.ToString();
                tipsText.text = msg;
            }
        }

        protected void OnSell()
        {
            // The loss sound plays only when the item is on the market and its market price is
            // below the held price.
            if (sellItem != null && sellItem.Price - storeItem.Price < 0)
            {
                Game.AudioManager.GetGroup<SEGroup>().Play(Constant.LOSEMONEY);
            }
            else
            {
                Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
            }
            if (gamePrestr.TrySellItem(currItemId, int.Parse(numText.text), out var msg))
            {
                Close();
            }
            else
            {
                // After a failed sale the stock is read again from the presenter rather than from
                // storeItem, and the quantity is reset to that stock.
                var item = gamePrestr.Items.FirstOrDefault(i => i.Id == currItemId);
                if (item == null)
                {
                    return;
                }
                numText.text = item.Count.ToString();
                tipsText.text = msg;
            }
        }

        protected void AddNum()
        {
            Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
            if (isBuy)
            {
                var item = gamePrestr.Sells.FirstOrDefault(i => i.Id == currItemId);
                if (item == null)
                {
                    return;
                }
                var num = int.Parse(numText.text);
                // Stops when one more unit would cost more than EnergyStone, e.g. at price 25 with
                // 100 stones and 4 chosen, 5 × 25 = 125 > 100, so the count stays at 4.
                if ((num + 1) * item.Price > gamePrestr.EnergyStone)
                {
                    return;
                }
                numText.text = (num + 1).ToString();
            }
            else
            {
                var item = gamePrestr.Items.FirstOrDefault(i => i.Id == currItemId);
                if (item == null)
                {
                    return;
                }
                var num = int.Parse(numText.text);
                // Selling can never go above the held count.
                if (num + 1 > item.Count)
                {
                    return;
                }
                numText.text = (num + 1).ToString();
            }
            RefreshUI();
        }

        protected void SubNum()
        {
            Game.AudioManager.GetGroup<SEGroup>().Play(Constant.BUTTON);
            var num = int.Parse(numText.text);
            // The count never drops below 0.
            if (num <= 0)
            {
                return;
            }
            numText.text = (num - 1).ToString();
            RefreshUI();
        }

        protected void OnEditNum(string value)
        {
            // Non-numeric input counts as 0, so the field never keeps text that the buttons cannot
            // read.
            if (!int.TryParse(value, out var n))
            {
                n = 0;
            }
            if (isBuy)
            {
                // Typed amounts above the affordable maximum are cut down to it.
                var max = gamePrestr.GetMaxBuyCount(currItemId);
                n = Mathf.Min(n, max);
                numText.text = n.ToString();
            }
            else
            {
                var item = gamePrestr.Items.FirstOrDefault(i => i.Id == currItemId);
                if (item == null)
                {
                    return;
                }
                n = Mathf.Min(n, item.Count);
                numText.text = n.ToString();
            }
            RefreshUI();
        }

        protected void OnSlider(float value)
        {
            if (isBuy)
            {
                // In buy mode, slider moves are ignored while the market does not list the item.
                var sliderItem = gamePrestr.Sells.FirstOrDefault(i => i.Id == currItemId);
                if (sliderItem == null)
                {
                    return;
                }
                var max = gamePrestr.GetMaxBuyCount(currItemId);
                // Maps slider position to a whole count, e.g. 0.25 × 12 = 3.
                var n = Mathf.RoundToInt(value * max);
                numText.text = n.ToString();
            }
            else
            {
                var sliderItem = gamePrestr.Items.FirstOrDefault(i => i.Id == currItemId);
                if (sliderItem == null)
                {
                    return;
                }
                var n = Mathf.RoundToInt(value * sliderItem.Count);
                numText.text = n.ToString();
            }
            RefreshUI();
        }
    }
}
