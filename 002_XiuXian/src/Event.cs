/*
 * Declares the argument types for game events, each deriving from GameEventArgs parameterised by
 * itself. Most carry no data and act only as signals; two carry a value.
 */
using Origine;

namespace XiuXian
{
    public class OnStartGameArgs : GameEventArgs<OnStartGameArgs>
    {
    }

    public class OnRestartGameArgs : GameEventArgs<OnRestartGameArgs>
    {
    }

    public class GameOverEventArgs : GameEventArgs<GameOverEventArgs>
    {
    }

    public class GoToStateArgs : GameEventArgs<GoToStateArgs>
    {
        /// <summary>
        /// Identifier of the state this event requests.
        /// </summary>
        public int StateId { get; set; }
    }

    public class EnergyChangeEventArgs : GameEventArgs<EnergyChangeEventArgs>
    {
    }

    public class AddPocketEventArgs : GameEventArgs<AddPocketEventArgs>
    {
    }

    public class OnSelectedAttriArgs : GameEventArgs<OnSelectedAttriArgs>
    {
    }

    public class ChangePriceEventArgs : GameEventArgs<ChangePriceEventArgs>
    {
        /// <summary>
        /// Text describing the price change.
        /// </summary>
        public string Message { get; set; }
    }

    public class LevelUpEventArgs : GameEventArgs<LevelUpEventArgs>
    {
    }
}
