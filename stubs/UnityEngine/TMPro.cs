// Engine stand-in (not Unity's TextMeshPro): the text, dropdown and input field the project's
// scripts call. The dropdown's value setter clamps, refreshes its caption and fires on a new value.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged { get; } = new DropdownEvent();
        public List<OptionData> options { get; } = new List<OptionData>();
        public TMP_Text captionText { get; set; }
        int current;

        public int value
        {
            get => current;
            set
            {
                if (value == current || options.Count == 0) return;
                current = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(current);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = options.Count > 0 ? options[Mathf.Clamp(current, 0, options.Count - 1)].text : "";
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
            RefreshShownValue();
        }

        // Unity's default dropdown holds a child "Label" that shows the chosen option.
        internal protected override void OnAdded()
        {
            var label = new GameObject("Label");
            label.transform.SetParent(transform);
            captionText = label.AddComponent<TextMeshProUGUI>();
        }
    }

    public class TMP_InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>A load that completes at once: a callback added to Completed runs straight away.</summary>
    public struct AsyncOperationHandle<TObject>
    {
        public TObject Result { get; internal set; }

        public bool IsValid() => Result is Object asset && AddressableAssets.Addressables.Loaded.Contains(asset);

        public event System.Action<AsyncOperationHandle<TObject>> Completed
        {
            add => value(this);
            remove { }
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    /// <summary>
    /// The project's art is not here: every load gives a blank placeholder asset named by its key.
    /// A loaded asset stays in Loaded until its handle is released.
    /// </summary>
    public static class Addressables
    {
        internal static readonly System.Collections.Generic.HashSet<Object> Loaded = new System.Collections.Generic.HashSet<Object>();

        public static AsyncOperationHandle<TObject> LoadAsset<TObject>(object key) where TObject : Object
        {
            var asset = (TObject)System.Activator.CreateInstance(typeof(TObject), true);
            asset.name = key?.ToString();
            Loaded.Add(asset);
            return new AsyncOperationHandle<TObject> { Result = asset };
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            if (!Loaded.Remove(handle.Result as Object)) Debug.LogError("Releasing an invalid handle");
        }
    }
}
