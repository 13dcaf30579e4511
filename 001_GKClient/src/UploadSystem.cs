using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// UploadSystem.cs
/// </summary>
public class UploadSystem : MonoBehaviour
{

    const string UPLOAD_PHOTO_IP = "www.baidu.com";

    static UploadSystem m_UploadSystem = null;

    Action<Texture2D> m_callback;

    /**
     * 构造函数
     * */
    private UploadSystem() { }
    
    /**
     * 获取Intance
     * */
    public static UploadSystem Instance
    {
        get
        {
            if (null == m_UploadSystem)
            {
                throw new Exception("you should put it on gameobject in scene!");
            }

            return m_UploadSystem;
        }
    }
    
    /**
	 * Awake
	 * */
	void Awake()
	{
		// Each new instance replaces the singleton, and no duplicate is destroyed, unlike
		// CoroutineSystem.
		m_UploadSystem = this;
        DontDestroyOnLoad(this);
	}

    /// <summary>
    /// Opens the action sheet.
    /// </summary>
    public void OpenActionSheet(Action<Texture2D> callback)
    {
    }

    /// <summary>
    /// Picks the image call back. base64
    /// </summary>
    private void PickImageCallBack_Base64(string base64)
    {
        // Without a registered callback the picked image is dropped.
        if (m_callback == null) return;
        m_callback(Base64StringToTexture2D(base64));
    }

    /// <summary>
    /// Saves the image to photos album call back.
    /// </summary>
    private void SaveImageToPhotosAlbumCallBack(string msg)
    {
    }

    /// <summary>
    /// Converts the base64 string to texture 2D.
    /// </summary>
    /// <returns>The base64 string to texture2 d.</returns>
    /// <param name="base64">Base64.</param>
    public static Texture2D Base64StringToTexture2D(string base64)
    {
        // 4×4 placeholder that LoadImage resizes. Bad or null base64 is logged and the placeholder
        // returned, so the result is never null.
        Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        try
        {
            // 取得原始图片数据
            byte[] resultBytes = System.Convert.FromBase64String(base64);
            // 转成texture
            tex.LoadImage(resultBytes);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return tex;
    }

    /// <summary>
    /// UpLoad the File - www.
    /// </summary>
    IEnumerator UpLoadFile(Texture2D tex)
    {
        // EncodeToPNG needs a readable texture.
        byte[] bytes = tex.EncodeToPNG();

        WWWForm form = new WWWForm();
        // This adds an ordinary field; WWWForm switches to multipart on its own once binary data
        // is added.
        form.AddField("enctype", "multipart/form-data");
        form.AddBinaryData("fileUpload", bytes, "filename", "image/png");

        WWW www = new WWW(UPLOAD_PHOTO_IP, form);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("www.error" + www.error);
        }
        else
        {
            Debug.Log("Finish");
        }
    }


    /// <summary>
    /// Opens the photo.
    /// </summary>
    public void OpenPhoto()
    {
    }

    /// <summary>
    /// Opens the camera.
    /// </summary>
    public void OpenCamera()
    {
    }
}
