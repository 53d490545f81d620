namespace Input.Observer.Config.Core.Plugins;

/// <summary>What adding a purchase file did.</summary>
public enum StylePurchaseOutcome
{
    /// <summary>
    /// SavedOtherLicense and SavedNoLicense still saved the file; only NotAPurchase and SaveFailed
    /// saved nothing.
    /// </summary>
    Saved = 0,
    AlreadyAdded = 1,
    NotAPurchase = 2,
    SaveFailed = 3,
    SavedOtherLicense = 4,
    SavedNoLicense = 5,
}
