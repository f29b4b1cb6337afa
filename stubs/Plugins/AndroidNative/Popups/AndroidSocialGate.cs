// Stand-in for the Android native plug-in's sharing gate: no mail app here, so SendMail only logs.
using UnityEngine;

public static class AndroidSocialGate
{
    public static void SendMail(string chooserTitle, string body, string subject, string recipients, Texture2D image)
    {
        Debug.Log("AndroidSocialGate.SendMail to " + recipients + ": " + subject);
    }
}
