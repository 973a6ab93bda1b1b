// The scenes of the game's build settings, each made by its builder when the code loads it by name
// or index. Builders make the GameObjects a scene holds, add the game's components and link what
// the inspector links. Missing art is a blank placeholder.
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Scenes
{
    public static readonly string[] Names =
        { "Menu Utama", "CharacterCustomisations2", "LoaderScene", "Globalmain", "Loby", "GoresStudio", "Dalam Gedung", "RuangKelas", "MiniGame1" };

    public static void Register()
    {
        Engine.BuildScenes = Names;
        Engine.SceneBuilder = Build;
    }

    static void Build(string name)
    {
        switch (name)
        {
            case "Menu Utama": Menu(); break;
            case "CharacterCustomisations2": Avatar(); break;
            case "LoaderScene": B.Add<SceneLoader>("SceneLoader"); break;
            case "MiniGame1": MiniGame(); break;
            default: World(name); break;
        }
    }

    static void EventSystem()
    {
        var es = B.Obj("EventSystem");
        es.AddComponent<EventSystem>();
        es.AddComponent<StandaloneInputModule>();
    }

    static partial void Menu();
    static partial void Avatar();
    static partial void MiniGame();
}
