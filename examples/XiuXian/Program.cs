// The host's part for the trading game: lays out the scene's EventSystem and Game objects, runs
// frames until the start stage has begun a run, and prints what the run shows.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using XiuXian;

static class Program
{
    static void Main()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Game").AddComponent<Game>();
        for (int frame = 0; frame < 10 && !(Game.StageManager.Current is StartStage); frame++)
        {
            Engine.Frame();
        }

        var game = Game.PresenterManager.Get<GamePresenter>();
        Console.WriteLine($"stage {Game.StageManager.Current?.GetType().Name}: {game.Year} years left, {game.EnergyStone} stones, space {game.Space}");
        foreach (var sell in game.Sells)
        {
            Console.WriteLine($"  market: {sell.Name} at {sell.Price} (price band {sell.Level})");
        }
    }
}
