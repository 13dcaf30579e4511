// Part of the program's start (the engine's part; scenes are not written): puts the objects of the
// "Loading" scene in place: the UI root with StartUp and what StartUp and its components use, their
// public fields wired as the scene wires them, and the systems that the game finds in the scene
// (CoroutineSystem, UploadSystem; they stay across scene loads). Built inactive and then switched on, so that every
// component is there before the first Awake, as when the engine loads a scene.
using UnityEngine;

namespace GKClient.Host
{
    public static class LoadingScene
    {
        public static StartUp Build()
        {
            var systems = new GameObject("Systems");
            systems.SetActive(false);
            systems.AddComponent<CoroutineSystem>();
            systems.AddComponent<UploadSystem>();
            systems.SetActive(true);

            var root = new GameObject("UI Root");
            root.SetActive(false);
            root.AddComponent<UIRoot>();
            StartUp startUp = root.AddComponent<StartUp>();

            LoadingBG loadingBG = Child<LoadingBG>(root, "LoadingBG");
            loadingBG.bg = Child<UITexture>(loadingBG.gameObject, "bg");
            loadingBG.logo = Child<UITexture>(loadingBG.gameObject, "logo").gameObject;
            loadingBG.logo1 = Child<UITexture>(loadingBG.gameObject, "logo1").gameObject;
            loadingBG.logo1.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
            startUp.loadingBG = loadingBG;

            startUp.loadingTip = Child<UILabel>(root, "LoadingTip");

            ProgressBar progress = Child<ProgressBar>(root, "ProgressBar");
            progress.slider = Child<UISlider>(progress.gameObject, "slider");
            progress.zhip = new GameObject("zhip");
            progress.zhip.transform.SetParent(progress.transform, false);
            progress.gameObject.SetActive(false);
            startUp.progress = progress;

            Alert alert = Child<Alert>(root, "Alert");
            alert.lblTitle = Child<UILabel>(alert.gameObject, "lblTitle");
            alert.titleBg = Child<UISprite>(alert.gameObject, "titleBg");
            alert.lblContent = Child<UILabel>(alert.gameObject, "lblContent");
            alert.lblOK = Child<UILabel>(alert.gameObject, "lblOK");
            alert.lblCancel = Child<UILabel>(alert.gameObject, "lblCancel");
            alert.btnOk = Child<UIButton>(alert.gameObject, "btnOk");
            alert.btnCanel = Child<UIButton>(alert.gameObject, "btnCancel");
            alert.btnOk.onClick.Add(new EventDelegate(alert, "OnOK"));
            alert.btnCanel.onClick.Add(new EventDelegate(alert, "OnCancel"));
            alert.red = Child<UISprite>(alert.gameObject, "red");
            alert.normal = Child<UISprite>(alert.gameObject, "normal");
            startUp.alert = alert;

            DevLogin devLogin = Child<DevLogin>(root, "DevLogin");
            devLogin.popServer = Child<UIPopupList>(devLogin.gameObject, "popServer");
            devLogin.lblName = Child<UIInput>(devLogin.gameObject, "lblName");
            devLogin.lblUser = Child<UIInput>(devLogin.gameObject, "lblUser");
            devLogin.popLan = Child<UIPopupList>(devLogin.gameObject, "popLan");
            devLogin.localGDS = Child<UIToggle>(devLogin.gameObject, "localGDS");
            devLogin.skipFTE = Child<UIToggle>(devLogin.gameObject, "skipFTE");
            startUp.devLogin = devLogin;

            root.SetActive(true);
            return startUp;
        }

        /// <summary>A child object of parent holding a new T.</summary>
        internal static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
