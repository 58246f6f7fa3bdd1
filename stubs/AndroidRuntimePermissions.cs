// Stand-in for the Android runtime permissions plug-in: the device. A permission is asked for once and
// remembered; the player answers NextAnswer (Granted unless the host sets Denied). A granted
// permission is not asked again.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidRuntimePermissions
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    // Set by the host: how the player answers the permission requests from now on.
    public static Permission NextAnswer = Permission.Granted;

    private static readonly Dictionary<string, Permission> states = new Dictionary<string, Permission>();

    public static Permission CheckPermission(string permission)
    {
        return states.TryGetValue(permission, out Permission state) ? state : Permission.ShouldAsk;
    }

    public static Permission RequestPermission(string permission)
    {
        if (CheckPermission(permission) == Permission.Granted)
        {
            return Permission.Granted;
        }
        states[permission] = NextAnswer;
        Debug.Log("Permission request " + permission + ": " + NextAnswer);
        return NextAnswer;
    }
}
