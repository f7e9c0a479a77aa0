// Stand-ins for the device plug-ins: haptic feedback and the Android share sheet. Each prints
// what the device would do.
using System;

public enum ImpactFeedback { Light, Medium, Heavy }

public static class TapticManager
{
    public static void Impact(ImpactFeedback feedback) => Console.WriteLine("[device] haptic " + feedback);
}

public static class AndroidBridge
{
    public static void ShowSocialSharing(string subject, string text, string imagePath) =>
        Console.WriteLine($"[device] share sheet: \"{subject}\" / \"{text}\" with {imagePath}");
}
