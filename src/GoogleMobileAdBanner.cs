/*
 * Contract for a banner ad: show, hide and refresh it, read its load state, size and anchor, and
 * attach named event listeners with or without CEvent data.
 */
using UnityEngine;

public interface GoogleMobileAdBanner
{
    void Hide();
    void Show();
    void Refresh();
    void addEventListener(string eventName, EventHandlerFunction handler);
    void addEventListener(string eventName, DataEventHandlerFunction handler);

    int id { get; }
    bool IsLoaded { get; }
    bool IsOnScreen { get; }
    bool ShowOnLoad { get; set; }
    GADBannerSize size { get; }
    TextAnchor anchor { get; }
}
