// Ad-service stand-in (not an ad SDK): no video plays here. A requested video is reported as
// watched; a test may set FailWith to have it reported as failed with that error text.
using System;

public class AdsManager
{
    public static AdsManager Instance { get; } = new AdsManager();

    /// <summary>Stand-in only: when set, every video reports this error instead of being watched.</summary>
    public string FailWith { get; set; }

    public void LoadVideo(string code, Action onSuccess, Action<string> onError)
    {
        if (FailWith != null)
        {
            onError?.Invoke(FailWith);
            return;
        }
        onSuccess?.Invoke();
    }
}
