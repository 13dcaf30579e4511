/*
 * Links the player's profile and the city background music to the KTPlay SDK. Reading Instance
 * registers sound start and stop delegates that pause and resume the "mx_city" track, then returns
 * the proxy from the facade. Avatar and name changes write the avatar PNG into the cache and
 * resend the profile through UpdateUserProfile.
 */
using System;
using UnityEngine;
using SELSAVIO.MVC;

public class KtProxy: SELSAVIO.MVC.Proxy
{
    public const string NAME = "KtProxy";

    public KtProxy() : base(NAME, null)
    {
        
    }

    public static KtProxy Instance
    {
        get
        {
            // Music counts as on when the "music_toggle" key is absent or holds a nonzero value.
            // In that case the city track stops while the SDK plays its own sound. With the
            // setting at 0, nothing changes.
            KTPlay.SetSoundStartDelegate(() => {
                if (PlayerPrefs.HasKey ("music_toggle") && !PlayerPrefs.GetInt ("music_toggle").Equals (0)) {
                    SoundManager.Instance.StopSound ("mx_city");
                } else if (!PlayerPrefs.HasKey ("music_toggle")) {
                    SoundManager.Instance.StopSound ("mx_city");
                }
            });

            // Uses the same music-on test to restart "mx_city" once the SDK sound ends.
            KTPlay.SetSoundStopDelegate(() => {
                if (PlayerPrefs.HasKey ("music_toggle") && !PlayerPrefs.GetInt ("music_toggle").Equals (0)) {
                    SoundManager.Instance.PlaySound ("mx_city", "bgm", 0, true);
                } else if (!PlayerPrefs.HasKey ("music_toggle")) {
                    SoundManager.Instance.PlaySound ("mx_city", "bgm", 0, true);
                }
            });
            return Facade.Instance.RetrieveProxy(NAME) as KtProxy;
        }
    }


    public void UpdateUserProfile()
    {
        // Sends the current player name and the cached avatar.png path. The callback only logs the
        // outcome, so a failed update is not retried.
        KTAccountManager.UpdateProfile (PlayerProxy.Instance.playerVO.name, FileSystem.root_avatar+"avatar.png", 0, (isSuccess, user, error) => {
            if(isSuccess){
                Debug.Log("update game user profile sucess  "+user.headerUrl);
            }else{
                Debug.Log("update game user profile fail");
            }
        });
    }

    public void InitAvatar()
    {
        FileSystem.CreateCacheDir (FileSystem.root_avatar);
        // Writes the avatar only when the cached file is missing, so later calls skip both the
        // encoding and the profile upload.
        if (!FileSystem.IsFileExists (FileSystem.root_avatar + "avatar.png")) {
            Texture2D ava = PlayerProxy.Instance.loadIcoTexture (PlayerProxy.Instance.Avatar);
            byte[] bytes = ava.EncodeToPNG ();
            FileSystem.WriteToCacheFile (FileSystem.root_avatar + "avatar.png", bytes, string.Empty, false);
            UpdateUserProfile ();
        }

    }

    public void ChangeAvatar()
    {
        FileSystem.CreateCacheDir (FileSystem.root_avatar);
        Texture2D ava = PlayerProxy.Instance.loadIcoTexture (PlayerProxy.Instance.Avatar);
        byte[] bytes = ava.EncodeToPNG ();
        FileSystem.WriteToCacheFile (FileSystem.root_avatar + "avatar.png", bytes, string.Empty, false);
        UpdateUserProfile ();
    }

    public void ChangeName()
    {
        UpdateUserProfile ();
    }
}
