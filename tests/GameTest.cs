using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Origine;
using UnityEngine;
using UnityEngine.EventSystems;
using XiuXian;

/// <summary>
/// Starts the game as its scene does: an EventSystem object and a Game object, then one frame.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected GamePresenter game;
    protected LevelPresenter level;
    protected PlayerInfo player;
    protected GameInfo info;

    protected void StartGame(int seed = 7)
    {
        UnityEngine.Random.InitState(seed);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Game").AddComponent<Game>();
        Engine.Frame();
        game = Game.PresenterManager.Get<GamePresenter>();
        level = Game.PresenterManager.Get<LevelPresenter>();
        player = Game.PresenterManager.Get<PlayerPresenter>().PlayerInfo.Value;
        info = game.GameInfos.Value;
    }

    /// <summary>A save written before the start, as an earlier session of the game would leave it.</summary>
    protected void Save<T>(T value)
    {
        Directory.CreateDirectory(DataPath);
        File.WriteAllText(Path.Combine(DataPath, typeof(T).Name + ".json"), JsonConvert.SerializeObject(value));
    }

    protected static T UI<T>() where T : BaseUI => Game.ObjectResolver.Resolve<T>();
    protected static T Part<T>(BaseUI ui, string name) => ui.View.transform.Find<T>(name);
    protected static void Click(BaseUI ui, string name) => Part<IPointerClickHandler>(ui, name).OnPointerClick(new PointerEventData());
    protected static bool Shown(BaseUI ui, string name) => ui.View.transform.Find(name).gameObject.activeSelf;

    protected List<string> Messages<T>() where T : GameEventArgs
    {
        var messages = new List<string>();
        Game.EventManager.Subscribe<T>((sender, e) => messages.Add((e as ChangePriceEventArgs)?.Message ?? typeof(T).Name));
        return messages;
    }

    /// <summary>Sets the market and the held goods, as earlier turns would have left them.</summary>
    protected void Market(params ItemInfo[] sells) => info.Sells = sells.ToList();
    protected void Held(params ItemInfo[] items) => info.Items = items.ToList();
    protected static ItemInfo Item(int id, int price, int count = 0) => new ItemInfo { Id = id, Price = price, Count = count, Level = 2 };

    public override void Dispose()
    {
        AdsManager.Instance.FailWith = null;
        base.Dispose();
    }
}
