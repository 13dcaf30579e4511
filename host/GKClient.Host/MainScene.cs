// Part of the program's start (the engine's part; scenes are not written): puts the objects of the
// "Main" scene in place when the game loads it: MainGame with the objects its fields name and the
// cameras that GKScreen blurs, and GKScreen with its overlays. The chrome, the city, the map and the
// monitors start hidden (MainGame's Awake hides them too) and come up when the game shows them;
// their own child objects (the chrome's buttons, the city's buildings...) are not built here.
using UnityEngine;

namespace GKClient.Host
{
    public static class MainScene
    {
        public static MainGame Build()
        {
            var root = new GameObject("MainGame");
            root.SetActive(false);
            MainGame main = root.AddComponent<MainGame>();
            main.frame = Frame(root);
            main.chrome = Hidden<Chrome>(root, "Chrome");
            main.chrome.chromeCamera = LoadingScene.Child<Camera>(main.chrome.gameObject, "ChromeCamera");
            main.chrome.chromeCamera.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            main.city = Hidden<City>(root, "City");
            main.city.cityCamera = LoadingScene.Child<CityCamera>(main.city.gameObject, "CityCamera");
            main.city.cityCamera.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            main.map = Hidden<Map>(root, "Map");
            main.map.mapCamera = LoadingScene.Child<CityCamera>(main.map.gameObject, "MapCamera");
            main.map.mapCamera.gameObject.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
            main.worldList = Hidden<WorldList>(root, "WorldList");
            main.currentMenuList = Hidden<MenuList>(root, "MenuList");
            main.hitEffect = Hidden<ParticleSystem>(root, "HitEffect");
            main.questMonitor = Hidden<QuestTutorialMonitor>(root, "QuestMonitor");
            main.smallFteMonitor = Hidden<SmallFTEMonitor>(root, "SmallFteMonitor");

            root.SetActive(true);
            return main;
        }

        /// <summary>
        /// The window frame with its chrome panels, and beside it under root GKScreen with its
        /// overlays.
        /// </summary>
        public static GKFrame Frame(GameObject root)
        {
            GKFrame frame = LoadingScene.Child<GKFrame>(root, "Frame");
            GKScreen screen = LoadingScene.Child<GKScreen>(root, "Screen");
            GameObject s = screen.gameObject;
            screen.root = s.AddComponent<UIRoot>();
            screen.mask = LoadingScene.Child<UIPanel>(s, "Mask");
            screen.maskCollider = screen.mask.gameObject.AddComponent<BoxCollider>();
            screen.imgMask = LoadingScene.Child<UISprite>(screen.mask.gameObject, "ImgMask");
            screen.blurPanel = LoadingScene.Child<UIPanel>(s, "BlurPanel");
            screen.blurMask = LoadingScene.Child<UITexture>(screen.blurPanel.gameObject, "BlurMask");
            screen.transTween = LoadingScene.Child<TweenAlpha>(s, "Transfer");
            screen.indicatorMask = new GameObject("IndicatorMask");
            screen.indicatorMask.transform.SetParent(s.transform, false);
            frame.screen = screen;
            frame.top = LoadingScene.Child<UIPanel>(frame.gameObject, "Top");
            frame.topright = LoadingScene.Child<UIPanel>(frame.gameObject, "TopRight");
            return frame;
        }

        private static T Hidden<T>(GameObject parent, string name) where T : Component
        {
            T c = LoadingScene.Child<T>(parent, name);
            c.gameObject.SetActive(false);
            return c;
        }
    }
}
