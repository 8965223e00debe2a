// Stand-in for the ShareSDK sign-in and share service (not ShareSDK itself): WeChat sign-in answers
// with the user named by the WECHAT_USER setting (Cancel without one); a share is logged and succeeds.
using System;
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat }

    public enum ResponseState { Success, Fail, Cancel }

    public static class ContentType
    {
        public const int Image = 2;
    }

    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareSDK : MonoBehaviour
    {
        static readonly string token = Guid.NewGuid().ToString("N");
        int reqID;
        public EventHandler authHandler;
        public EventHandler showUserHandler;
        public EventHandler shareHandler;

        static string User { get { return Environment.GetEnvironmentVariable("WECHAT_USER"); } }

        public void GetUserInfo(PlatformType type)
        {
            int id = ++reqID;
            Hashtable user = string.IsNullOrEmpty(User) ? null : new Hashtable { { "openid", User }, { "nickname", User } };
            Engine.RunOnMainThread(() => showUserHandler(id, user == null ? ResponseState.Cancel : ResponseState.Success, type, user));
        }

        public Hashtable GetAuthInfo(PlatformType type)
        {
            return new Hashtable { { "userID", User }, { "token", token } };
        }

        public void ShareContent(PlatformType type, ShareContent content)
        {
            int id = ++reqID;
            System.Console.WriteLine("[share] " + type + " " + MiniJSON.jsonEncode(content.shareParams));
            Engine.RunOnMainThread(() => shareHandler(id, ResponseState.Success, type, new Hashtable()));
        }
    }

    public class ShareContent
    {
        internal readonly Hashtable shareParams = new Hashtable();
        public void SetShareType(int type) { shareParams["type"] = type; }
        public void SetUrl(string url) { shareParams["url"] = url; }
        public void SetTitle(string title) { shareParams["title"] = title; }
        public void SetText(string text) { shareParams["text"] = text; }
        public void SetImagePath(string imagePath) { shareParams["imagePath"] = imagePath; }
    }
}
