// Part of the program's start (the engine's part; scenes are not written): puts the objects of the
// "Main" scene in place when the game loads it: MainGame with the objects its fields name, the
// window frame with GKScreen and its overlays, and the views that the scene holds as prefab files
// (Prefabs/Main/: the chrome, the city, the map, the world list, the menu list, the monitors, the
// quick and top windows). MainGame's Awake hides the chrome, the city, the map and the monitors;
// they come up when the game shows them.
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
            main.chrome = Place<Chrome>(root, "Chrome");
            main.city = Place<City>(root, "City");
            main.map = Place<Map>(root, "Map");
            main.worldList = Place<WorldList>(root, "WorldList");
            main.currentMenuList = Place<MenuList>(root, "MenuList");
            main.hitEffect = LoadingScene.Child<ParticleSystem>(root, "HitEffect");
            main.hitEffect.gameObject.SetActive(false);
            main.questMonitor = Place<QuestTutorialMonitor>(root, "QuestTutorialMonitor");
            main.smallFteMonitor = Place<SmallFTEMonitor>(root, "SmallFTEMonitor");
            Place<QuickWindow>(main.frame.gameObject, "QuickWindow");
            Place<TopWindow>(main.frame.gameObject, "TopWindow");
            root.SetActive(true);
            return main;
        }

        /// <summary>The scene's instance of the prefab file Prefabs/Main/name under parent.</summary>
        private static T Place<T>(GameObject parent, string name) where T : Component
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Main/" + name);
            return EngineLoop.PlacePrefab(prefab, parent.transform).GetComponent<T>();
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

    }
}
