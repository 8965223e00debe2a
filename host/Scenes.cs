/*
 * Builds each scene by name when the engine loads it. Names gives the scene numbers (0 Welcome, 1
 * Login, 2 Main, 3 PlayGame), and Build creates the roots, the screen scripts and the panels that
 * start hidden. A path passed to FindChild creates the objects it names that are not there yet, so
 * the order of the calls sets the order of children that code reaches by index. Login, Main and
 * PlayGame each start with the shared UI_Message root, then their own root with its screen script
 * and a second component assigned to that script's ssdk field.
 */
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene table: what each scene the code loads holds - the root objects, the components the
/// code finds there and the panels that start hidden. No layout and no art: the tree creates the
/// rest when the code asks for it.
/// </summary>
static class Scenes
{
    /// <summary>
    /// An index here is the scene number: Program loads 0, and AppManage treats 1 as the scene
    /// where the back key quits.
    /// </summary>
    public static readonly string[] Names = { "Welcome", "Login", "Main", "PlayGame" };

    public static void Build(string name)
    {
        switch (name)
        {
            case "Welcome":
                new GameObject("UI_Welcome").AddComponent<UI_Welcome>();
                break;
            case "Login":
                Message();
                Transform login = new GameObject("UI_Login").transform;
                // AddComponent returns the new component, so the screen script is added and its
                // ssdk field set in one statement, before any panel is hidden.
                login.gameObject.AddComponent<UI_Login>().ssdk = login.gameObject.AddComponent<ShareSDK>();
                // Login/start and Login/Mess are created by this call as children of Login, and
                // start hidden.
                Off(login, "Login/start", "update", "Login/Mess");
                break;
            case "Main":
                Message();
                Transform main = new GameObject("UI_GameMain").transform;
                main.gameObject.AddComponent<UI_GameMain>().ssdk = main.gameObject.AddComponent<ShareSDK>();
                // A panel and its child can both be listed, as CreateGame and CreateGame/ErrorMess
                // are, so the child is still hidden when the panel is shown.
                Off(main, "NewPlayer", "HeadMainInfo", "NameChange", "Shopping", "Achievement", "Trade", "ServiceChat",
                    "Message", "Ranking", "checkvideo", "CreateGame", "CreateGame/ErrorMess", "JionGame", "JionGame/ErrorMess",
                    "GamePlay", "GameRecord", "GameRecordInfo", "AddCard", "QuitGame", "QuitGameToLogin",
                    "Main_Game/moreImag", "Main_Game/middleground/room3", "Main_Game/middleground/room4");
                // No Off call names these, so each template row keeps its own active flag while
                // the panel above it stays hidden.
                Rows(main, "Trade/TradeCont/Scroll View/Viewport/Content/Trade", "ServiceChat/Talk/Scroll View/Viewport/Content/TalkCont",
                    "GameRecord/Scroll View/Viewport/Content/1", "GameRecordInfo/backGround2/Scroll View/Viewport/Content/1",
                    "Achievement/Scroll View0/Viewport/Content/Achievement1", "Achievement/Scroll View1/Viewport/Content/Achievement1",
                    "Achievement/Scroll View2/Viewport/Content/Achievement1");
                // The object that the set command types into; since it holds an InputField, Set
                // writes through the field, not through the child Text.
                main.FindChild("checkvideo/accountPass").gameObject.AddComponent<InputField>();
                main.FindChild("checkvideo/accountPass/Text").gameObject.AddComponent<Text>();
                // These screen scripts go on panels that Off has already hidden.
                main.FindChild("HeadMainInfo").gameObject.AddComponent<UI_MyInfo>();
                main.FindChild("Achievement").gameObject.AddComponent<UI_Task>();
                main.FindChild("GameRecord").gameObject.AddComponent<UI_Main_Record>();
                main.FindChild("GameRecordInfo").gameObject.AddComponent<UI_Main_RecordInfo>();
                break;
            case "PlayGame":
                Message();
                Transform play = new GameObject("UI_PlayGame").transform;
                play.gameObject.AddComponent<UI_PlayGame>().ssdk = play.gameObject.AddComponent<ShareSDK>();
                play.gameObject.AddComponent<StepPlayGame>();
                // Named before the Off call below hides Players/HeadInfo and the Info children, so
                // self, right and left are children 0, 1 and 2 of Players.
                Children(play.FindChild("Players"), "self", "right", "left");
                foreach (string slots in new[] { "CardAni", "CardAni/Effect/bomb", "CardAni/Effect/straight", "CardAni/Effect/chainpairs" })
                {
                    // Each of the four slots gets first, second and third as its children 0 to 2.
                    Children(play.FindChild(slots), "first", "second", "third");
                }
                // Named in this order before Off hides them, so jiaodizhu to yaobuqi are
                // PlayButton's children 0 to 3.
                Children(play.FindChild("PlayButton"), "jiaodizhu", "qiangdizhu", "chupai", "yaobuqi");
                // The card slots are created in order, so the child at index i is named i, and all
                // of them start hidden.
                for (int i = 0; i < 20; i++) Off(play, "SelfCard/" + i);
                for (int i = 0; i < 20; i++) Off(play, "Players/right/ShowCard/" + i, "Players/left/ShowCard/" + i);
                Off(play, "ShareDesk", "rightview/CreaterDeleGame", "titilebar/del", "rightview/talk", "rightview/record",
                    "Setting", "ChatInterface", "DeleGame_Creater", "DeleGame_Gaming", "DeleGame_Gaming_result",
                    "DeleGame_NoCreate", "GameAllOver", "GameOver", "QuitGame", "QuitGame_StepPlay", "StepGameManage",
                    "Players/HeadInfo", "Players/self/Info", "Players/right/Info", "Players/left/Info", "message2", "PlayButton/jiaodizhu", "PlayButton/qiangdizhu", "PlayButton/chupai",
                    "PlayButton/yaobuqi");
                Rows(play, "ChatInterface/Record/Scroll View/Viewport/Content/Text");
                play.FindChild("CardAni").gameObject.AddComponent<CardAni>();
                play.FindChild("TimeClock").gameObject.AddComponent<TimeClockManage>();
                play.FindChild("DeleGame_Gaming").gameObject.AddComponent<DeleGame_Time>();
                play.FindChild("rightview/record").gameObject.AddComponent<Button_plus>();
                // The controls that the set command moves and flips, under the Setting panel,
                // which starts hidden.
                play.FindChild("Setting/Volume1").gameObject.AddComponent<Slider>();
                play.FindChild("Setting/Volume2").gameObject.AddComponent<Slider>();
                play.FindChild("Setting/Audio1").gameObject.AddComponent<Toggle>();
                play.FindChild("Setting/Audio2").gameObject.AddComponent<Toggle>();
                break;
        }
    }

    /// <summary>The template rows that lists clone, each the first child of its list.</summary>
    static void Rows(Transform root, params string[] paths)
    {
        // Called only so that each path exists; each row is the first object created under its
        // list.
        foreach (string path in paths) root.FindChild(path);
    }

    /// <summary>Names the children that the code reaches both by name and by index, in their order.</summary>
    static void Children(Transform parent, params string[] names)
    {
        foreach (string name in names) parent.FindChild(name);
    }

    /// <summary>The message box every scene holds (UI_Message), its box and connect panel hidden.</summary>
    static void Message()
    {
        Transform message = new GameObject("UI_Message").transform;
        // Hidden before UI_Message is added, so the script starts with mesBox and Connect already
        // off.
        Off(message, "mesBox", "Connect");
        message.gameObject.AddComponent<UI_Message>();
    }

    static void Off(Transform root, params string[] paths)
    {
        foreach (string path in paths) root.FindChild(path).gameObject.SetActive(false);
    }
}
