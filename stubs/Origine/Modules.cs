// Replacement for the game framework Origine (not the framework itself): the game modules that
// Game registers (storage, config, events, presenters, stages, audio, FSM, script interpreter),
// with the members the game calls. Scripts run on Jint, JSON goes through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UniRx.Async;
using UnityEngine;

namespace Origine
{
    public interface IStorageItem<T>
    {
        T Value { get; set; }
        bool IsNullOrEmpty { get; }
        void Save();
    }

    public interface IStorageManager
    {
        IStorageItem<T> GetOrCreateItem<T>() where T : class;
    }

    /// <summary>
    /// One item per type, shared by every caller, saved as JSON in the persistent data folder and
    /// read back from there when first asked for.
    /// </summary>
    public class StorageManager : GameModule, IStorageManager
    {
        readonly Dictionary<Type, object> items = new Dictionary<Type, object>();

        public IStorageItem<T> GetOrCreateItem<T>() where T : class
        {
            if (!items.TryGetValue(typeof(T), out var item))
            {
                items[typeof(T)] = item = new StorageItem<T>(Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"));
            }
            return (IStorageItem<T>)item;
        }

        class StorageItem<T> : IStorageItem<T> where T : class
        {
            readonly string path;
            public T Value { get; set; }
            public bool IsNullOrEmpty => Value == null;

            public StorageItem(string path)
            {
                this.path = path;
                if (File.Exists(path)) Value = JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
            }

            public void Save() => File.WriteAllText(path, JsonConvert.SerializeObject(Value, Formatting.Indented));
        }
    }

    /// <summary>Marks a config asset: a ScriptableObject whose rows load from a JSON file.</summary>
    public interface IConfigReference { }

    public interface IConfigManager
    {
        UniTask InitializeAsync(string folder);
        T Get<T>() where T : ScriptableObject, IConfigReference;
    }

    /// <summary>
    /// Loads every config type from the folder beside the program: the file named after the type
    /// holds a JSON array of its rows, in the keys the row class declares.
    /// </summary>
    public class ConfigManager : GameModule, IConfigManager
    {
        readonly Dictionary<Type, ScriptableObject> configs = new Dictionary<Type, ScriptableObject>();

        public UniTask InitializeAsync(string folder)
        {
            foreach (var type in ContainerBuilder.ConcreteTypes(typeof(IConfigReference)))
            {
                var rowType = type.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
                var rows = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                               .First(f => f.FieldType == typeof(List<>).MakeGenericType(rowType));
                var config = (ScriptableObject)Activator.CreateInstance(type, true);
                config.name = type.Name;
                var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, folder, type.Name + ".json"));
                rows.SetValue(config, JsonConvert.DeserializeObject(json, rows.FieldType));
                configs[type] = config;
            }
            return UniTask.CompletedTask;
        }

        public T Get<T>() where T : ScriptableObject, IConfigReference => (T)configs[typeof(T)];
    }

    public abstract class GameEventArgs : EventArgs { }

    public abstract class GameEventArgs<T> : GameEventArgs where T : GameEventArgs<T> { }

    /// <summary>Reuses objects of a type: Take gives a released one (or a new one), then runs init on it.</summary>
    public static class ReferencePool
    {
        static readonly Dictionary<Type, Stack<object>> pools = new Dictionary<Type, Stack<object>>();

        public static T Take<T>(Action<T> init = null) where T : class, new()
        {
            var reference = pools.TryGetValue(typeof(T), out var pool) && pool.Count > 0 ? (T)pool.Pop() : new T();
            init?.Invoke(reference);
            return reference;
        }

        public static void Release(object reference)
        {
            if (!pools.TryGetValue(reference.GetType(), out var pool)) pools[reference.GetType()] = pool = new Stack<object>();
            pool.Push(reference);
        }
    }

    public interface IEventManager
    {
        void Subscribe<T>(EventHandler<T> handler) where T : GameEventArgs;
        void Publish(object sender, GameEventArgs e);
    }

    /// <summary>Hands a published event to the handlers of its type, then returns it to the pool.</summary>
    public class EventManager : GameModule, IEventManager
    {
        readonly Dictionary<Type, List<Action<object, GameEventArgs>>> handlers = new Dictionary<Type, List<Action<object, GameEventArgs>>>();

        public void Subscribe<T>(EventHandler<T> handler) where T : GameEventArgs
        {
            if (!handlers.TryGetValue(typeof(T), out var list)) handlers[typeof(T)] = list = new List<Action<object, GameEventArgs>>();
            list.Add((sender, e) => handler(sender, (T)e));
        }

        public void Publish(object sender, GameEventArgs e)
        {
            if (handlers.TryGetValue(e.GetType(), out var list))
            {
                foreach (var handler in list.ToArray()) handler(sender, e);
            }
            ReferencePool.Release(e);
        }

        public override void OnDispose() => handlers.Clear();
    }

    public abstract class PresenterBase
    {
        public virtual void Initialize() { }
    }

    public interface IPresenterManager
    {
        void Initialize();
        T Get<T>() where T : PresenterBase;
    }

    public class PresenterManager : GameModule, IPresenterManager
    {
        [Inject] IObjectResolver resolver;

        public void Initialize()
        {
            foreach (var presenter in resolver.Resolve<IReadOnlyList<PresenterBase>>()) presenter.Initialize();
        }

        public T Get<T>() where T : PresenterBase => resolver.Resolve<T>();
    }

    public abstract class StageBase
    {
        protected internal virtual void OnEnter() { }
    }

    public interface IStageManager
    {
        StageBase Current { get; }
        void Start<T>() where T : StageBase, new();
        void Switch<T>() where T : StageBase, new();
    }

    /// <summary>One stage at a time: a switch leaves the current stage and enters the next.</summary>
    public class StageManager : GameModule, IStageManager
    {
        readonly Dictionary<Type, StageBase> stages = new Dictionary<Type, StageBase>();
        public StageBase Current { get; private set; }

        /// <summary>Enters the first stage, with fresh stages.</summary>
        public void Start<T>() where T : StageBase, new()
        {
            stages.Clear();
            Current = null;
            Switch<T>();
        }

        public void Switch<T>() where T : StageBase, new()
        {
            if (!stages.TryGetValue(typeof(T), out var next)) stages[typeof(T)] = next = new T();
            Current = next;
            next.OnEnter();
        }
    }

    /// <summary>A group of sounds. No audio device here: a group keeps the name of the last clip played.</summary>
    public abstract class AudioGroup
    {
        public string LastPlayed { get; private set; }
        public void Play(string path) => LastPlayed = path;
    }

    public class SEGroup : AudioGroup { }

    public interface IAudioManager
    {
        UniTask InitializeAsync(string settings);
        T GetGroup<T>() where T : AudioGroup, new();
    }

    public class AudioManager : GameModule, IAudioManager
    {
        readonly Dictionary<Type, AudioGroup> groups = new Dictionary<Type, AudioGroup>();

        public UniTask InitializeAsync(string settings)
        {
            groups.Clear();
            return UniTask.CompletedTask;
        }

        public T GetGroup<T>() where T : AudioGroup, new()
        {
            if (!groups.TryGetValue(typeof(T), out var group)) groups[typeof(T)] = group = new T();
            return (T)group;
        }
    }

    public interface IFsmManager { }

    /// <summary>Registered by the game; the game calls none of its members.</summary>
    public class FsmManager : GameModule, IFsmManager { }

    public interface IScriptScope
    {
        void SetValue(string name, object value);
        bool TryExecute<T>(string script, out T result);
    }

    public interface IInterpreter
    {
        IScriptScope GetOrCreate(string name);
    }

    /// <summary>Named script scopes, each a JavaScript engine (Jint) holding the values set on it.</summary>
    public class ScriptInterpreter : GameModule, IInterpreter
    {
        readonly Dictionary<string, IScriptScope> scopes = new Dictionary<string, IScriptScope>();

        public IScriptScope GetOrCreate(string name)
        {
            if (!scopes.TryGetValue(name, out var scope)) scopes[name] = scope = new ScriptScope();
            return scope;
        }

        class ScriptScope : IScriptScope
        {
            readonly Jint.Engine engine = new Jint.Engine();

            public void SetValue(string name, object value) => engine.SetValue(name, value);

            /// <summary>False when the script fails in the interpreter; else its value as T.</summary>
            public bool TryExecute<T>(string script, out T result)
            {
                try
                {
                    var value = engine.Evaluate(script).ToObject();
                    result = value == null ? default : value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
                    return true;
                }
                catch (Jint.Runtime.JavaScriptException e)
                {
                    Debug.LogError(e.Message);
                    result = default;
                    return false;
                }
            }
        }
    }
}
