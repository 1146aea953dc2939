// Stands for what the Unity editor would hold (the project's scenes and prefabs), built in code:
// the one entry point that registers them all with the host before the first scene loads.
public static class GameContent
{
    public static void Register()
    {
        UiPrefabs.Register();
        GamePrefabs.Register();
        GameScenes.Register();
    }
}
