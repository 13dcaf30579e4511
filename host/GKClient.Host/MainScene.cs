// Part of the program's start (the engine's part; scenes are not written): puts the objects of the
// "Main" scene in place when the game loads it, MainGame with the objects its fields name. The
// chrome, the city, the map and the monitors start hidden (MainGame's Awake hides them too) and
// come up when the game shows them; their own child objects are not built here.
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
            main.frame = LoadingScene.Child<GKFrame>(root, "Frame");
            main.chrome = Hidden<Chrome>(root, "Chrome");
            main.city = Hidden<City>(root, "City");
            main.map = Hidden<Map>(root, "Map");
            main.worldList = Hidden<WorldList>(root, "WorldList");
            main.currentMenuList = Hidden<MenuList>(root, "MenuList");
            main.hitEffect = Hidden<ParticleSystem>(root, "HitEffect");
            main.questMonitor = Hidden<QuestTutorialMonitor>(root, "QuestMonitor");
            main.smallFteMonitor = Hidden<SmallFTEMonitor>(root, "SmallFteMonitor");
            root.SetActive(true);
            return main;
        }

        private static T Hidden<T>(GameObject parent, string name) where T : Component
        {
            T c = LoadingScene.Child<T>(parent, name);
            c.gameObject.SetActive(false);
            return c;
        }
    }
}
