using System;
using System.Collections.Generic;
using Origine;
using Origine.Unity;
using UniRx.Async;
using UnityEngine;

namespace XiuXian
{
    /// <summary>
    /// Builds the game's dependency container and exposes the resolved managers as static
    /// properties for the rest of the code. Configure registers every manager as a singleton, most
    /// under both an interface and GameModule. A build callback then fills the statics and collects
    /// the modules. Start runs the async initialisation as a coroutine: config, audio and UI load
    /// concurrently, then presenters initialise, then the loading stage starts. Each frame ticks
    /// every collected module, and destruction disposes them.
    /// </summary>
    public class Game : LifetimeScope
    {
        public static IStorageManager StorageManager { get; private set; }
        public static IStageManager StageManager { get; private set; }
        public static IConfigManager ConfigManager { get; private set; }
        public static IEventManager EventManager { get; private set; }
        public static IPresenterManager PresenterManager { get; private set; }
        public static IUIManager UIManager { get; private set; }
        public static IAudioManager AudioManager { get; private set; }
        public static IInterpreter Interpreter { get; private set; }
        public static IObjectResolver ObjectResolver { get; private set; }
        public static AdsManager AdsManager { get; private set; }
        protected readonly List<GameModule> _gameModules = new List<GameModule>();

        protected override void Awake()
        {
            base.Awake();

            // Keeps this object and the object named EventSystem alive across scene loads, so the
            // static managers and UI input survive scene changes.
            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(GameObject.Find("EventSystem"));
        }

        protected override void Configure(IContainerBuilder builder)
        {
            base.Configure(builder);
            // Registering under both the interface and GameModule lets ConfigureModules resolve
            // the interface singly and also gather every module through IReadOnlyList<GameModule>.
            builder.Register<IPresenterManager, GameModule, PresenterManager>(Lifetime.Singleton);
            builder.RegisterAllSubclassOfType<PresenterBase>(Lifetime.Singleton);
            builder.Register<IEventManager, GameModule, EventManager>(Lifetime.Singleton);
            builder.Register<IStorageManager, GameModule, StorageManager>(Lifetime.Singleton);
            builder.Register<IStageManager, GameModule, StageManager>(Lifetime.Singleton);
            builder.Register<IConfigManager, GameModule, ConfigManager>(Lifetime.Singleton);
            builder.Register<IAudioManager, GameModule, AudioManager>(Lifetime.Singleton);
            builder.Register<IFsmManager, GameModule, FsmManager>(Lifetime.Singleton);
            builder.Register<IUIManager, GameModule, UIManager>(Lifetime.Singleton);
            builder.Register<IInterpreter, GameModule, ScriptInterpreter>(Lifetime.Singleton);
            builder.RegisterAllSubclassOfType<BaseUI>(Lifetime.Singleton);
            // ConfigureModules runs only once the container is built, so the static properties
            // stay unset until then.
            builder.RegisterBuildCallback(ConfigureModules);
        }

        public virtual void ConfigureModules(IObjectResolver container)
        {
            ObjectResolver = container;
            ConfigManager = container.Resolve<IConfigManager>();
            StorageManager = container.Resolve<IStorageManager>();
            PresenterManager = container.Resolve<IPresenterManager>();
            AudioManager = container.Resolve<IAudioManager>();
            StageManager = container.Resolve<IStageManager>();
            UIManager = container.Resolve<IUIManager>();
            EventManager = container.Resolve<IEventManager>();
            Interpreter = container.Resolve<IInterpreter>();
            // This list drives the per-frame ticks in Update and the disposal in OnDestroy.
            _gameModules.AddRange(container.Resolve<IReadOnlyList<GameModule>>());
        }

        public virtual async UniTask InitializeAsync()
        {
            var tasks = new List<UniTask>();
            tasks.Add(ConfigManager.InitializeAsync("ConfigFiles"));
            tasks.Add(AudioManager.InitializeAsync("Settings"));
            tasks.Add(UIManager.InitializeAsync("UIManager", null));

            // Presenters are initialised only after config, audio and UI have all finished
            // loading.
            await UniTask.WhenAll(tasks);
            Debug.Log("[Game] 开始初始化:PresenterManager");
            PresenterManager.Initialize();

            Debug.Log("[Game] 初始化完成,进入开始流程!");
            // The loading stage is entered last, once every manager is ready.
            StageManager.Start<LoadingStage>();
        }

        protected virtual System.Collections.IEnumerator Start()
        {
            // An exception during initialisation is logged instead of escaping the coroutine.
            yield return InitializeAsync().ToCoroutine(exc => { Debug.LogError(exc); });
        }

        public virtual void Update()
        {
            for (var i = 0; i < _gameModules.Count; i++)
            {
                // Each module receives the same frame delta, in the order the container returned
                // them.
                _gameModules[i].OnUpdate(Time.deltaTime);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Disposes every collected module after the base scope has been torn down.
            _gameModules.ForEach(g => g.OnDispose());
        }
    }
}
