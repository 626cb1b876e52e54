// Stand-ins for the plug-ins the scripts use: FingerGestures (the drag sent as the OnDrag message),
// ZenvirixCMS (an ad service: it prints the ads it would show) and SmartLocalization (the
// namespace only; nothing of it is called).
using System;
using UnityEngine;

public class FingerGestures
{
    public class Finger
    {
        public int Index;
    }
}

public enum ContinuousGesturePhase { Started, Updated, Ended }

public class DragGesture
{
    public FingerGestures.Finger[] Fingers = { new FingerGestures.Finger() };
    public ContinuousGesturePhase Phase;
    public GameObject Selection;
    public Vector2 Position;

    public DragGesture(ContinuousGesturePhase phase, GameObject selection, Vector2 position)
    {
        Phase = phase;
        Selection = selection;
        Position = position;
    }
}

public class ZenvirixCMS
{
    public const string cms_app_start_id = "app_start";
    public const string cms_app_exit_id = "app_exit";
    public const string cms_banner_id = "banner";
    public const string cms_back = "back";
    public const string cms_end_level_id = "end_level";

    public static ZenvirixCMS Instance { get; } = new ZenvirixCMS();
    public static bool showAppStart;

    public void ShowBanner(string id) => Console.WriteLine("[ad] banner " + id);
    public void HideBanner() => Console.WriteLine("[ad] banner hidden");
    public void ShowInterstitial(string id) => Console.WriteLine("[ad] interstitial " + id);
}

namespace SmartLocalization { internal static class Placeholder { } }
