// Stand-in for the native dialog plug-in (MobileNativeDialog, MobileNativeMessage): a dialog writes
// itself to the console and stays open until answered (by the host or a test).
using System;

public enum MNDialogResult { PRIMARY_BTN_TAPPED, SECONDARY_BTN_TAPPED }

public class MobileNativeDialog
{
    /// <summary>The dialog that waits for an answer, if any.</summary>
    public static MobileNativeDialog Open;

    public Action<MNDialogResult> OnComplete;

    /// <summary>The game labels the button that answers SECONDARY_BTN_TAPPED first.</summary>
    public MobileNativeDialog(string title, string message, string secondaryButton, string primaryButton)
    {
        Console.WriteLine("[dialog] " + title + ": " + message + " (primary: " + primaryButton + ", secondary: " + secondaryButton + ")");
        Open = this;
    }

    public void Answer(MNDialogResult result)
    {
        Open = null;
        OnComplete?.Invoke(result);
    }
}

public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message)
    {
        Console.WriteLine("[message] " + title + ": " + message);
    }
}
