/*
 * Runs one trading run of the game over a saved GameInfo record: it seeds or resets the record,
 * rolls a market each step, handles buying, selling, converting stones to Exe and enlarging the
 * pocket, and fires scripted events. Every state change is written back with GameInfos.Save() and
 * announced through Game.EventManager so listeners can refresh. Initialize must run first, because
 * it loads the storage item and registers the callbacks that event condition scripts call.
 * OnStartGame resets the run and enters the first state, and TryGoToState then advances one year
 * per call until the years run out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Origine;
using UnityEngine;

namespace XiuXian
{
    /// <summary>
    /// 游戏模块 - Presenter 层
    /// 职责：承载游戏核心业务逻辑
    /// </summary>
    public class GamePresenter : PresenterBase
    {
        /// <summary>
        /// Persisted run state; every getter below falls back to a default while this storage item
        /// is empty.
        /// </summary>
        public IStorageItem<GameInfo> GameInfos { get; protected set; }
        public IReadOnlyList<GamesConfData> GameConfs => Game.ConfigManager.Get<GamesConf>().List;
        public IReadOnlyList<EventsConfData> EventConfs => Game.ConfigManager.Get<EventsConf>().List;
        
        /// <summary>
        /// Current market offer. After each TryGoToState it holds six entries, and held items come
        /// first in the order of Items.
        /// </summary>
        public IReadOnlyList<ItemInfo> Sells { 
            get
            {
                if (GameInfos.IsNullOrEmpty)
                {
                    return new List<ItemInfo>();
                }

                return GameInfos.Value.Sells;
            } 
        }
        public IReadOnlyList<ItemInfo> Items { 
            get
            {
                if (GameInfos.IsNullOrEmpty)
                {
                    return new List<ItemInfo>();
                }

                return GameInfos.Value.Items;
            } 
        }
        public int EnergyStone { 
            get
            {
                if (GameInfos.IsNullOrEmpty)
                {
                    return 0;
                }

                return GameInfos.Value.EnergyStone;
            } 
        }
        /// <summary>
        /// Pocket capacity, counted as the total Count over all held items (see GetMaxBuyCount).
        /// </summary>
        public int Space { 
            get
            {
                if (GameInfos.IsNullOrEmpty)
                {
                    return Constant.INITPOCKET;
                }

                return GameInfos.Value.Space;
            } 
        }
        public int Year { 
            get
            {
                if (GameInfos.IsNullOrEmpty)
                {
                    return Constant.INITYEAR;
                }

                return GameInfos.Value.Year;
            } 
        }
        public AttriDef Attribute { 
            get
            {
                if (GameInfos.IsNullOrEmpty)
                {
                    return new AttriDef();
                }

                return GameInfos.Value.Attribute;
            } 
        }
        
        /// <summary>
        /// Script context for event conditions; Initialize exposes this presenter and the
        /// attribute, item and clamp callbacks under the names given there.
        /// </summary>
        public IScriptScope ScriptScope { get; set; }
        

        /// <summary>
        /// A missing save gets a fresh GameInfo, is reset and is saved before any script callback
        /// is registered.
        /// </summary>
        public override void Initialize()
        {
	        base.Initialize();

	        GameInfos = Game.StorageManager.GetOrCreateItem<GameInfo>();
	        if (GameInfos.IsNullOrEmpty)
	        {
		        GameInfos.Value = new GameInfo();
				ResetGame();
				
				GameInfos.Save();
	        }
	        
	        ScriptScope = Game.Interpreter.GetOrCreate("GamePresenter");
	        ScriptScope.SetValue("Self", this);
	        ScriptScope.SetValue("Energy", new Action<int, bool>(Energy));
	        ScriptScope.SetValue("Smart", new Action<int, bool>(Smart));
	        ScriptScope.SetValue("Lucky", new Action<int, bool>(Lucky));
	        ScriptScope.SetValue("Healthy", new Action<int, bool>(Healthy));
	        ScriptScope.SetValue("GetItem", new Action<int, int>(GetItem));
	        
	        ScriptScope.SetValue("FaceClamp", new Func<int, int,bool>(FaceClamp));
	        ScriptScope.SetValue("HealthyClamp", new Func<int, int,bool>(HealthyClamp));
	        ScriptScope.SetValue("LuckyClamp", new Func<int, int, bool>(LuckyClamp));
	        ScriptScope.SetValue("SmartClamp", new Func<int, int,bool>(SmartClamp));
        }

		/// <summary>
		/// Clears every per-run field and the lists to their start values and saves. It does
		/// nothing when no record is loaded.
		/// </summary>
		public void ResetGame()
        {
	        if (GameInfos.IsNullOrEmpty || GameInfos.Value == null)
	        {
		        return;
	        }

	        GameInfos.Value.Year = Constant.INITYEAR;
	        GameInfos.Value.ADTimeCount = 0;
	        GameInfos.Value.Exe = 0;
	        GameInfos.Value.EnergyStone = 0;
	        GameInfos.Value.Space = Constant.INITPOCKET;
	        GameInfos.Value.PocketAdTime = 0;

	        GameInfos.Value.Attribute = new AttriDef();
	        GameInfos.Value.Sells = new List<ItemInfo>();
	        GameInfos.Value.Items = new List<ItemInfo>();
	        GameInfos.Value.Events = new List<bool>();
	        
	        GameInfos.Save();
	        
        }
        
        /// <summary>
        /// Resets the run, sets the starting stones and adds the attribute bonuses of at most the
        /// first three attributes chosen on the player. Each chosen id must exist in AttrisConf,
        /// because a missing one leaves FirstOrDefault null.
        /// </summary>
        public void OnStartGame(int startEnergyStone)
        {
	        ResetGame();
	        
	        GameInfos.Value.EnergyStone = startEnergyStone;
	        
	        IReadOnlyList<AttrisConfData> attrConfs = Game.ConfigManager.Get<AttrisConf>().List;
	        var playerPresenter = Game.PresenterManager.Get<PlayerPresenter>();
	        List<int> selectedAttributes = playerPresenter.PlayerInfo.Value.SelectedAttributes;
	        for (int i = 0; i < 3 && i < selectedAttributes.Count; i++)
	        {
		        GameInfos.Value.Attribute += attrConfs.FirstOrDefault(a => a.Id == selectedAttributes[i]).Attribute;
	        }
	        
	        GameInfos.Save();

	        // Unity's integer Random.Range excludes its upper bound, so the first state is 0 to 3.
	        int stateIdx = UnityEngine.Random.Range(0, 4);
	        TryGoToState(stateIdx);
        }

        /// <summary>
        /// Advances one year: rolls six market items, orders them against held items, may apply one
        /// price swing, saves, may trigger an event every eighth year and publishes GoToStateArgs.
        /// When no years are left it changes nothing and returns false. In that case it ends the
        /// game if the ad extension limit is reached, or else offers the ad screen.
        /// </summary>
        public bool TryGoToState(int stateIdx)
        {
	        if (Year <= 0)
	        {
		        if (GameInfos.Value.ADTimeCount >= Constant.ADDTIMELIMIT)
		        {
			        OnGameOver();
		        }
		        else
		        {
			        Game.UIManager.Show<ADTimeUI>();	
		        }
		        return false;
	        }

	        GameInfos.Value.CurrStateId = stateIdx;
	        // Year is decremented before the price and event checks, so those checks see the new
	        // year.
	        GameInfos.Value.Year--;
	        
	        List<int> itemIds = GetRandomItems();
	        List<ItemInfo> randomSell = new List<ItemInfo>();
	        
	        //初始化ItemInfo
	        foreach (var id in itemIds)
	        {
		        var conf = GameConfs.FirstOrDefault(i => i.Id == id);
		        var sell = new ItemInfo();
		        sell.Id = id;
		        sell.Name = conf.Name;
		        
		        int rand = UnityEngine.Random.Range(0, 100);
		        // Level 2 has a 50% chance, and levels 1 and 3 have 25% each. The level indexes
		        // the config Price table, and the roll comes from Random.Range(Min, Max) with Max
		        // excluded.
		        sell.Level =  rand < 50 ? 2 : UnityEngine.Random.Range(0, 100) < 50 ? 1 : 3;
		        
		        PriceDef price = conf.Price[sell.Level];
		        sell.Price = UnityEngine.Random.Range(price.Min, price.Max);
		        
		        randomSell.Add(sell);
	        }
	        
	        //随机商品中玩家尚未持有的物品ID
	        List<int> exceptLs = randomSell.Select(i => i.Id).Except(Items.Select(i=> i.Id)).ToList();
	        
	        GameInfos.Value.Sells.Clear();
	        foreach (var item in Items)
	        {
		        ItemInfo sell = randomSell.FirstOrDefault(i => i.Id == item.Id); //Sells根据ID进行匹配需要购买的商品
                if (sell == null)
                {
	                // Once every unheld offer has been used, further held items with no offer
	                // simply get no slot.
	                if (exceptLs.Count == 0)
	                {
		                continue;    
	                }
	                sell = randomSell.FirstOrDefault(i => i.Id == exceptLs[0]);
	                exceptLs.RemoveAt(0);
                }
                
                GameInfos.Value.Sells.Add(sell);
                randomSell.Remove(sell);
	        }
	        
	        randomSell.ForEach(i =>
	        {
		        GameInfos.Value.Sells.Add(i);
	        });

	        //物品价格，满足条件时60%概率出现价格波动，暴涨与暴跌各半
	        int level = UnityEngine.Random.Range(0, 100) < 60 ? UnityEngine.Random.Range(0, 2) > 0 ? 4 : 0 : -1;
	        if (GameInfos.Value.Year < 59 && level > -1)
	        {
		        int index = UnityEngine.Random.Range(0, GameInfos.Value.Sells.Count);
		        var item = GameInfos.Value.Sells[index];
		        GamesConfData conf = GameConfs.FirstOrDefault(i => i.Id == item.Id);
		        item.Price = UnityEngine.Random.Range(conf.Price[level].Min, conf.Price[level].Max);
		        item.Level = level;
		        
		        Game.EventManager.Publish(this, ReferencePool.Take<ChangePriceEventArgs>(m =>
		        {
			        m.Message = conf.Price[level].Description;
		        }));
	        }
	        
	        
	        GameInfos.Save();
	        // True after 8, 16 and so on years have passed since INITYEAR.
	        if ((Constant.INITYEAR - Year) % 8 == 0)
	        {
		        SomethingHappen();
	        }
	        Game.EventManager.Publish(this, ReferencePool.Take<GoToStateArgs>());

	        return true;
        }

        /// <summary>
        /// Draws six distinct ids without replacement by removing each pick from the candidate
        /// list. GamesConf needs at least six entries, or the index goes out of range.
        /// </summary>
        public List<int> GetRandomItems()
        {
	        List<int> itemIds = GameConfs.Select(i=> i.Id).ToList();
	        List<int> randomIds = new List<int>();

	        for (int i = 0; i < 6; i++)
	        {
		        int index = UnityEngine.Random.Range(0, itemIds.Count);
		        randomIds.Add(itemIds[index]);
		        itemIds.RemoveAt(index);
	        }

	        return randomIds;
        }

        /// <summary>
        /// Returns the largest count the player can afford and fit. Example: with 100 stones, price
        /// 30 and 5 free slots, this gives min(100/30, 5) = 3. It returns 0 when the item is not
        /// offered or the pocket is full.
        /// </summary>
        public int GetMaxBuyCount(int buyId)
        {
	        ItemInfo findItem = Sells.FirstOrDefault(i => i.Id == buyId);
	        if (findItem == null)
	        {
		        return 0;
	        }
	        
	        int total = Items.Sum(i => i.Count);
	        int surplus = Space - total;
	        if (surplus <= 0)
	        {
		        return 0;
	        }
	        
	        return Mathf.Min(EnergyStone / findItem.Price, surplus);
        }
        
        /// <summary>
        /// Validates the item and count against GetMaxBuyCount, deducts the cost, then either adds
        /// the offer as a new holding or merges it into the existing one.
        /// </summary>
        public bool TryBuyItem(int buyId, int count, out string error)
		{
			error = String.Empty;
			ItemInfo buyItem = Sells.FirstOrDefault(i => i.Id == buyId);
			if (buyItem == null || count <= 0)
			{
				error = "物品信息错误";
				return false;
			}

			int maxCount = GetMaxBuyCount(buyId);
			if(count > maxCount)
			{
				error = $"没有足够灵石或空间, 最多只可购买{maxCount}个";
				return false;
			}
			
			int price = buyItem.Price * count;
			if (EnergyStone < price)
			{
				error = $"没有足够灵石, 最多只可购买{maxCount}个";
				return false;
			}

			GameInfos.Value.EnergyStone -= price;
			
			var item = GameInfos.Value.Items.FirstOrDefault(i => i.Id == buyItem.Id);
			if (item == null)
			{
				buyItem.Count = count;
				GameInfos.Value.Items.Add(buyItem);
			}
			else
			{
				GamesConfData conf = GameConfs.FirstOrDefault(i => i.Id == item.Id);
				// Weighted average cost in integer division. Example: holding 2 at 10 and buying 3
				// for 60 gives (20+60)/5 = 16.
				item.Price = (item.Price * item.Count + price) / (item.Count + count);
				item.Count += count;
				
				// The level becomes the first Price tier whose Max is at least the averaged price.
				// If no tier fits, the level equals Price.Length.
				int level = 0;
				for (; level < conf.Price.Length; level++)
				{
					if (item.Price <= conf.Price[level].Max)
					{
						break;
					}
				}

				item.Level = level;
			}
			
			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<EnergyChangeEventArgs>());
			return true;
		}
        
        /*
		*    TrySellItem
		*    出售物品
		*/
		public bool TrySellItem(int sellId, int count, out string error)
		{
			error = String.Empty;
			ItemInfo sellItem = GameInfos.Value.Sells.FirstOrDefault(i => i.Id == sellId);
			ItemInfo item = GameInfos.Value.Items.FirstOrDefault(i => i.Id == sellId);
			
			if (item == null || sellItem == null)
			{
				error = "市场没有这种货物，你无法出售";
				return false;
			}

			if (item.Count < count)
			{
				error = $"物品数量不足，你最多可以卖出{item.Count}个";
				return false;
			}

			GameInfos.Value.EnergyStone += sellItem.Price * count;
			
			item.Count -= count;
			if (item.Count <= 0)
			{
				GameInfos.Value.Items.Remove(item);
			}
			
			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<EnergyChangeEventArgs>());

			return true;
		}

		/// <summary>
		/// Spends the given number of stones one to one as Exe. It refuses if the stones fall
		/// short.
		/// </summary>
		public bool TryEnergyToExe(int exe)
		{
			if (EnergyStone < exe)
			{
				return false;
			}

			GameInfos.Value.EnergyStone -= exe;
			GameInfos.Value.Exe += exe;

			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<EnergyChangeEventArgs>());

			return true;
		}
		
		/// <summary>
		/// Each enlargement adds 50 slots plus 20 for every earlier one, capped at SPACELIMIT.
		/// Example: with PocketAdTime 2 the step is 90. Outside ads the step costs ADDPOCKETPRICE
		/// per slot, and the counter grows either way.
		/// </summary>
		public void TryAddPocket(bool isAd)
		{
			if (Constant.SPACELIMIT <= GameInfos.Value.Space)
			{
				return;
			}

			int addPocket = Mathf.Clamp(GameInfos.Value.Space + 50 + GameInfos.Value.PocketAdTime * 20, 0, Constant.SPACELIMIT)  - GameInfos.Value.Space;
			if (!isAd)
			{
				if (EnergyStone < addPocket * Constant.ADDPOCKETPRICE)
				{
					return;
				}
				GameInfos.Value.EnergyStone -= addPocket * Constant.ADDPOCKETPRICE;
			}

			GameInfos.Value.Space += addPocket;
			GameInfos.Value.PocketAdTime++;
			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<AddPocketEventArgs>());
		}
		
		/// <summary>
		/// Converts all remaining stones into Exe before switching to the over stage.
		/// </summary>
		public void OnGameOver()
		{
			GameInfos.Value.Exe += GameInfos.Value.EnergyStone;
			GameInfos.Value.EnergyStone = 0;

			Game.StageManager.Switch<OverStage>();
			Game.EventManager.Publish(this, ReferencePool.Take<GameOverEventArgs>());
		}

		/// <summary>
		/// Weighted random pick over EventsConf: each event covers a slice of [0,1] sized by its
		/// Rarity share. Example: rarities 1 and 3 give ranges up to 0.25 and 1.0, so a roll of 0.1
		/// picks event 0. Events that have already fired are passed over for the next range that
		/// covers the roll. Only the first candidate is tried, whether or not its condition holds.
		/// </summary>
		protected void SomethingHappen()
		{
			int weight = EventConfs.Sum(i => i.Rarity);
			float randWeight = UnityEngine.Random.Range(0f,1f);
			
			float range = 0;
			for (var i = 0; i < EventConfs.Count; i++)
			{
				EventsConfData conf = EventConfs[i];
				float rarity = conf.Rarity / (float)weight;
				range += rarity;
				
				// The fired-flags list is grown lazily so it stays index-aligned with EventsConf.
				if (i >= GameInfos.Value.Events.Count)
				{
					GameInfos.Value.Events.Add(false);
				}
				
				if (randWeight <= range && !GameInfos.Value.Events[i])
				{
					try
					{
						// Full-width commas in the config text are turned into ASCII commas before
						// the condition script runs.
						string condition = conf.Condition.Replace('，', ',');
						if (ScriptScope.TryExecute(condition, out bool result) && result)
						{
							GameInfos.Value.Events[i] = true;
							Game.UIManager.Show<EventUI, int>(i);	
						}
						
					}
					catch (Exception e)
					{
						Debug.LogError(e);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Script callback. It adds a flat amount, or with isPercent adds num percent of the
		/// current stones, and clamps at zero. Example: 200 stones with -25 percent loses 50,
		/// leaving 150.
		/// </summary>
		protected void Energy(int num, bool isPercent = false)
		{
			Debug.Log($"AddEnergy {num} {isPercent}");
			
			if (isPercent)
			{
				GameInfos.Value.EnergyStone += Mathf.RoundToInt(GameInfos.Value.EnergyStone * num / 100f);
			}
			else
			{
				GameInfos.Value.EnergyStone += num;
			}
			GameInfos.Value.EnergyStone = Mathf.Max(0, GameInfos.Value.EnergyStone);
			
			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<EnergyChangeEventArgs>());
		}
		
		/// <summary>
		/// Same flat or percent rule as Energy, applied to Smart and floored at zero. Lucky and
		/// Healthy below follow it too.
		/// </summary>
		protected void Smart(int num, bool isPercent = false)
		{
			Debug.Log($"AddSmart {num} {isPercent}");
			
			AttriDef attrDef = GameInfos.Value.Attribute;
			if (isPercent)
			{
				attrDef.Smart += Mathf.RoundToInt(attrDef.Smart * num / 100f);
			}
			else
			{
				attrDef.Smart += num;	
			}
			
			attrDef.Smart = Mathf.Max(0, attrDef.Smart);
			
			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<OnSelectedAttriArgs>());
		}
		
		protected void Lucky(int num, bool isPercent = false)
		{
			Debug.Log($"AddLucky {num} {isPercent}");
			
			AttriDef attrDef = GameInfos.Value.Attribute;
			if (isPercent)
			{
				attrDef.Lucky += Mathf.RoundToInt(attrDef.Lucky * num / 100f);
			}
			else
			{
				attrDef.Lucky += num;	
			}
			
			attrDef.Lucky = Mathf.Max(0, attrDef.Lucky);
			
			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<OnSelectedAttriArgs>());
		}
		
		protected void Healthy(int num, bool isPercent = false)
		{
			Debug.Log($"AddHealthy {num} {isPercent}");
			
			AttriDef attrDef = GameInfos.Value.Attribute;
			if (isPercent)
			{
				attrDef.Healthy += Mathf.RoundToInt(attrDef.Healthy * num / 100f);
			}
			else
			{
				attrDef.Healthy += num;	
			}

			attrDef.Healthy = Mathf.Max(0, attrDef.Healthy);
			
			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<OnSelectedAttriArgs>());
		}
		
		/// <summary>
		/// Script callback that adds or removes count of an item that exists in GamesConf. A new
		/// holding gets a cost rolled from the level 2 price range.
		/// </summary>
		protected void GetItem(int itemId, int count)
		{
			GamesConfData conf = GameConfs.FirstOrDefault(i => i.Id == itemId);
			if (conf == null)
			{
				return;
			}
			Debug.Log($"GetItem {conf.Name} {count}");
			
			ItemInfo item = GameInfos.Value.Items.FirstOrDefault(i => i.Id == itemId);
			if (item != null)
			{
				item.Count += count;
				// A held item used up by a negative count leaves the list, as after a sale.
				if (item.Count <= 0)
				{
					GameInfos.Value.Items.Remove(item);
				}
			}
			else
			{
				// A negative count on an item not yet held does nothing.
				if (count <= 0)
				{
					return;
				}
				
				item = new ItemInfo();
				item.Id = itemId;
				item.Count = count;
				item.Price = UnityEngine.Random.Range(conf.Price[2].Min, conf.Price[2].Max);
				GameInfos.Value.Items.Add(item);
			}

			GameInfos.Save();
			Game.EventManager.Publish(this, ReferencePool.Take<EnergyChangeEventArgs>());
		}

		/// <summary>
		/// Condition callback that is true when Face lies within min to max inclusive. The other
		/// clamp callbacks do the same for their attribute.
		/// </summary>
		protected bool FaceClamp(int min, int max)
		{
			Debug.Log($"FaceClamp {min} {max}");
			AttriDef attrDef = GameInfos.Value.Attribute;
			if (attrDef.Face < min)
			{
				return false;
			}
			
			return !(attrDef.Face > max);
		}

		protected bool HealthyClamp(int min, int max)
		{
			Debug.Log($"HealthyClamp {min} {max}");
			AttriDef attrDef = GameInfos.Value.Attribute;
			if (attrDef.Healthy < min)
			{
				return false;
			}
			
			return !(attrDef.Healthy > max);
		}
		
		protected bool LuckyClamp(int min, int max)
		{
			Debug.Log($"LuckyClamp {min} {max}");
			AttriDef attrDef = GameInfos.Value.Attribute;
			if (attrDef.Lucky < min)
			{
				return false;
			}
			
			return !(attrDef.Lucky > max);
		}
		
		protected bool SmartClamp(int min, int max)
		{
			Debug.Log($"SmartClamp {min} {max}");
			AttriDef attrDef = GameInfos.Value.Attribute;
			if (attrDef.Smart < min)
			{
				return false;
			}
			
			return !(attrDef.Smart > max);
		}
	}
}
