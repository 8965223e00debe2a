using UnityEngine;

/// <summary>
/// The scene table: what each scene the code loads holds - the root objects and the components the
/// code finds there. No layout and no art: the tree creates the rest when the code asks for it.
/// </summary>
static class Scenes
{
    public static readonly string[] Names = { "Welcome", "Login", "Main", "PlayGame" };

    public static void Build(string name)
    {
        switch (name)
        {
            case "Welcome":
                new GameObject("UI_Welcome").AddComponent<UI_Welcome>();
                break;
        }
    }
}
