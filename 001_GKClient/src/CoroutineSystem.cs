/*
 * A persistent singleton MonoBehaviour that runs coroutines and downloads for callers that are not
 * components. The first instance to wake registers itself and survives scene loads; any later one
 * destroys its GameObject, and Instance throws until one has woken. It can post a notification at
 * the end of the frame, load two GDS tables a frame apart, and fetch a URL either through BestHTTP
 * or through WWW with a frame-counted timeout. Both download paths fill a DownLoadResponse that
 * echoes the request's tag and type, and they set result to 1 only on success.
 */
using UnityEngine;
using System.Collections;
using System;
using BestHTTP;
using SELSAVIO.MVC;

/// <summary>
/// CoroutineSystem.cs
/// </summary>
public class CoroutineSystem : MonoBehaviour
{
    private static CoroutineSystem m_CoroutineSystem = null;
    /// <summary>
    /// The WWW budget is counted as 0.033 per frame, so 30 allows about 909 frames. That is close
    /// to 30 seconds only near 30 fps, the rate FPS requests.
    /// </summary>
    const int TIME_OUT = 30;
    int delayTime = -1;

    /**
     * 构造函数
     * */
    private CoroutineSystem() { }

    /**
     * 获取Instance
     * */
    public static CoroutineSystem Instance
    {
        get
        {
            if (null == m_CoroutineSystem)
            {
                throw new Exception("you should put it on gameobject in scene!");
            }

            return m_CoroutineSystem;
        }
    }

    /**
     * CoroutineSystem Awake
     * */
    void Awake()
    {
        // Singleton guard: a duplicate component removes its whole GameObject, not just itself.
        if (null == m_CoroutineSystem)
        {
            m_CoroutineSystem = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    /// <summary>
    /// Delay notice.
    /// </summary>
    public void DelaySendNotification(string notification)
    {
        StartCoroutine(DelayNotification(notification));
    }
    IEnumerator DelayNotification(string notification)
    {
        // The notification is sent after the current frame finishes rendering, not during the
        // caller's frame.
        yield return new WaitForEndOfFrame();
        Facade.Instance.SendNotification(new DefaultNotication(notification));
    }

    public void PollingLoadGDS(Action completeCallback)//加载GDS
    {
        StartCoroutine(LoadGDS(completeCallback));
    }
    /// <summary>
    /// The filter table loads first, then the language table one frame later, and the callback runs
    /// on the frame after that, with no null check.
    /// </summary>
    IEnumerator LoadGDS(Action CallBack)
    {
        GDSManager.Instance.LoadGDS("GDS_filter_char");
        yield return null;
        GDSManager.Instance.LoadGDS(GDS.GDS_language);
        yield return null;
        CallBack();
    }

    #region  下载module

    void BestHttpDownload(string url, Action<DownLoadResponse> callback, DownLoadRequest request)
    {
        // The callback is invoked after the state switch whatever the state. Only Finished with
        // IsSuccess sets result to 1 and fills data. This switch has no BUNDLE case, so a
        // successful bundle request here returns null data.
        var req = new HTTPRequest(new Uri(url), (HTTPRequest reqs, HTTPResponse res) =>
       {
           DownLoadResponse param = new DownLoadResponse();
           param.tag = request.tag;
           param.Type = request.Type;
           switch (reqs.State)
           {
              case HTTPRequestStates.Finished:
                   if (res.IsSuccess)
                   {
                       param.result = 1;
                       switch (request.Type)
                       {
                           case DownLoadType.IMAGE:
                               param.data = res.DataAsTexture2D;
                               break;
                           case DownLoadType.TXT:
                               param.data = res.DataAsText;
                               break;
                           case DownLoadType.BINARY:
                               param.data = res.Data;
                               break;
                       }
                       GKLog.Printf("download from=>" + url);
                   }
                   else
                   {
                       GKLog.PrintfError("download from=>" + url + " Error =>" + res.Message);
                   }
                   break;

               case HTTPRequestStates.Error:
                   GKLog.PrintfError(string.Format("Request Finished with Error! {0} Url = {1}", reqs.Exception != null ? (reqs.Exception.Message + "\n" + reqs.Exception.StackTrace) : "No Exception", url));
                   break;
               case HTTPRequestStates.Aborted:
                   GKLog.PrintfError(string.Format("Request Abort Url = {0}", url));
                   break;
               case HTTPRequestStates.ConnectionTimedOut:
                   GKLog.PrintfError(string.Format("Connection Timed Out! Url = {0}", url));
                   break;
               case HTTPRequestStates.TimedOut:
                   GKLog.PrintfError(string.Format("Processing the request Timed Out! Url = {0}", url));
                   break;
           }
           callback(param);
           return;
       });
        // Each request skips BestHTTP's cache and goes to the network.
        req.DisableCache = true;
        req.Send();
    }
    IEnumerator Download(string url, Action<DownLoadResponse> callback, DownLoadRequest request)
    {
        WWW www = new WWW(url);
        float timer = 0;
        float endtime = timer + TIME_OUT;
        bool failed = true;
        DownLoadResponse param = new DownLoadResponse();
        param.tag = request.tag;
        param.Type = request.Type;
        // The loop leaves through a break once the request completes, or when timer passes
        // endtime. On a timeout, result keeps its default of 0 and data stays null.
        while (endtime > timer)
        {
            if (!www.isDone)
            {
                timer += 0.033f;
                yield return null;
            }
            else
            {
                if (www.error == null)
                {
                    failed = false;
                    param.result = 1;
                    switch (request.Type)
                    {
                        case DownLoadType.IMAGE:
                            param.data = www.texture;
                            break;
                        case DownLoadType.TXT:
                            param.data = www.text;
                            break;
                        case DownLoadType.BINARY:
                            param.data = www.bytes;
                            break;
                        case DownLoadType.BUNDLE:
                            param.data = www.assetBundle;
                            break;
                    }
                    // Response headers are filled only on this WWW path; the BestHTTP path leaves
                    // headers null.
                    param.headers = www.responseHeaders;
                    GKLog.Printf("download from=>" + url + "costtime=>" + timer);
                    break;
                }
                else
                {
                    param.result = 0;
                    GKLog.PrintfError(url + www.error);
                    break;
                }
            }
        }

        // The WWW is disposed only when no successful result was read, meaning on error or
        // timeout.
        if (failed)
            www.Dispose();

        callback.Invoke(param);
    }
    /// <summary>
    /// Both modes return at once; the response arrives later through callback.
    /// </summary>
    public void SyncDownload(string url, Action<DownLoadResponse> callback, DownLoadRequest request, bool useWWW = false)
    {
        if (useWWW)
            StartCoroutine(Download(url, callback, request));
        else
            BestHttpDownload(url, callback, request);
    }

    public void CallBackPing(double time)
    {
        // Convert.ToInt32 rounds to the nearest integer, with halves going to even: 2.5 becomes 2
        // and 3.5 becomes 4.
        delayTime = Convert.ToInt32(time);
    }
    #endregion
}

/// <summary>
/// result is 1 on success and 0 otherwise. data holds a Texture2D, string, byte[] or AssetBundle
/// depending on Type.
/// </summary>
public class DownLoadResponse
{
    public object data;
    public string tag;
    public DownLoadType Type;
    public short result;
    public System.Collections.Generic.Dictionary<string, string> headers;
}

public class DownLoadRequest
{
    public string tag;
    public DownLoadType Type;
    public System.Collections.Generic.Dictionary<string, string> headers;
}
