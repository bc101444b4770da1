// Replacement for the game framework Origine (not the framework itself): its UI layer. The game's
// UI prefabs are missing, so the manager builds each view from the UI's [AutoRef] fields: a child
// named after the field, holding a component of the field's type (Unity's default control).
using System;
using System.Reflection;
using UniRx.Async;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Origine
{
    /// <summary>A UI field bound to the view's child of the same name.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AutoRefAttribute : Attribute { }

    public interface IInitializer<A> { void Initialize(A a); }
    public interface IInitializer<A, B> { void Initialize(A a, B b); }
    public interface IInitializer<A, B, C> { void Initialize(A a, B b, C c); }

    /// <summary>
    /// A screen: AfterInit once, on its first show; then at every show Initialize with the show's
    /// arguments and AfterShow. Close runs BeforeClose and hides the view.
    /// </summary>
    public abstract class BaseUI
    {
        public GameObject View { get; internal set; }
        public bool IsShowing => View != null && View.activeSelf;
        bool initialized;

        protected virtual void AfterInit() { }
        protected virtual void AfterShow() { }
        protected virtual void BeforeClose() { }

        internal void Open(Action initialize)
        {
            View.SetActive(true);
            if (!initialized)
            {
                initialized = true;
                AfterInit();
            }
            initialize?.Invoke();
            AfterShow();
        }

        public void Close()
        {
            if (!IsShowing) return;
            BeforeClose();
            View.SetActive(false);
        }

        protected void RegisterEventClick(Transform target, Action<PointerEventData> onClick) =>
            target.gameObject.AddComponent<ClickHandler>().onClick += onClick;
    }

    /// <summary>Receives the pointer click of a view child that is not a button.</summary>
    public class ClickHandler : MonoBehaviour, IPointerClickHandler
    {
        public Action<PointerEventData> onClick;
        public void OnPointerClick(PointerEventData eventData) => onClick?.Invoke(eventData);
    }

    public interface IUIManager
    {
        UniTask InitializeAsync(string rootName, Transform parent);
        T Show<T>() where T : BaseUI;
        T Show<T, A>(A a, bool closeOthers = false) where T : BaseUI, IInitializer<A>;
        T Show<T, A, B>(A a, B b) where T : BaseUI, IInitializer<A, B>;
        T Show<T, A, B, C>(A a, B b, C c) where T : BaseUI, IInitializer<A, B, C>;
    }

    public class UIManager : GameModule, IUIManager
    {
        [Inject] IObjectResolver resolver;
        GameObject root;

        public UniTask InitializeAsync(string rootName, Transform parent)
        {
            root = new GameObject(rootName);
            root.transform.SetParent(parent);
            return UniTask.CompletedTask;
        }

        public T Show<T>() where T : BaseUI => Open<T>(null);

        public T Show<T, A>(A a, bool closeOthers = false) where T : BaseUI, IInitializer<A> => Open<T>(ui => ui.Initialize(a));

        public T Show<T, A, B>(A a, B b) where T : BaseUI, IInitializer<A, B> => Open<T>(ui => ui.Initialize(a, b));

        public T Show<T, A, B, C>(A a, B b, C c) where T : BaseUI, IInitializer<A, B, C> => Open<T>(ui => ui.Initialize(a, b, c));

        T Open<T>(Action<T> initialize) where T : BaseUI
        {
            var ui = resolver.Resolve<T>();
            if (ui.View == null) ui.View = BuildView(ui);
            ui.Open(() => initialize?.Invoke(ui));
            return ui;
        }

        GameObject BuildView(BaseUI ui)
        {
            var view = new GameObject(ui.GetType().Name);
            view.transform.SetParent(root.transform);
            for (var t = ui.GetType(); t != typeof(BaseUI); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(AutoRefAttribute))) continue;
                    var child = new GameObject(field.Name);
                    child.transform.SetParent(view.transform);
                    field.SetValue(ui, field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType));
                    // A default button holds a child "Text" with its label.
                    if (field.FieldType == typeof(Button)) new GameObject("Text").AddComponent<Text>().transform.SetParent(child.transform);
                }
            }
            return view;
        }

        public override void OnDispose() => UnityEngine.Object.Destroy(root);
    }

    public static class TransformExtensions
    {
        public static T Find<T>(this Transform transform, string name) => transform.Find(name).GetComponent<T>();
        public static void SetActive(this Transform transform, bool active) => transform.gameObject.SetActive(active);
    }
}
