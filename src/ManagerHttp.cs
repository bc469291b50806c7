/*
 * Coroutines that fetch a URL with WWW, wait for it to finish, and pass its text or bytes to the
 * callback.
 */
using UnityEngine;
using System.Collections;
using System;


public class ManagerHttp
{
    public static IEnumerator GetText(string path, Action<string> callback)
    {
        WWW www = new WWW(path);
        yield return www;
        callback(www.text);
    }

    public static IEnumerator GetBytes(string path, Action<byte[]> callback)
    {
        WWW www = new WWW(path);
        yield return www;
        callback(www.bytes);
    }
}
