// Part of the program's start (the engine's part; scenes are not written): puts the objects of the
// "Main" scene in place when the game loads it: MainGame with the objects its fields name (the touch
// plug-in's object among them), the views that the scene holds being prefab files (Prefabs/Main/: the
// window frame with GKScreen and the quick and top windows, the chrome, the city, the map, the world
// list, the menu list, the monitors, the tutorial's view under its UI root with its camera). The chrome, the city, the map and the monitors start hidden (MainGame's Awake hides
// them too); they come up when the game shows them.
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
            main.touch = LoadingScene.Child<EasyTouch>(root, "EasyTouch");
            main.questMonitor = Place<QuestTutorialMonitor>(root, "QuestTutorialMonitor");
            main.smallFteMonitor = Place<SmallFTEMonitor>(root, "SmallFTEMonitor");
            // The tutorial's view stands under a UI root of its own with its (orthographic) camera, which its highlights are placed by.
            GameObject tutorial = LoadingScene.Child<UIRoot>(root, "Tutorial").gameObject;
            LoadingScene.Child<Camera>(tutorial, "Camera").orthographic = true;
            Place<TutorialView>(tutorial, "TutorialView");
            // The scene holds these hidden; the game shows them (MainGame's Awake hides them too).
            foreach (Component hidden in new Component[] { main.chrome, main.city, main.map, main.questMonitor, main.smallFteMonitor })
                hidden.gameObject.SetActive(false);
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
        /// The window frame (Prefabs/Main/Frame): GKFrame with its chrome panels, GKScreen with its
        /// overlays, and the quick and top windows that views open contents in.
        /// </summary>
        public static GKFrame Frame(GameObject root)
        {
            return Place<GKFrame>(root, "Frame");
        }
    }
}
