// Stand-in for the MobileNativeMessage plug-in (a native pop-up): writes its title and text to the log.
using UnityEngine;

public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message)
    {
        Debug.Log(title + ": " + message);
    }
}
