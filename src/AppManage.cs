/*
 * Maps the Escape key to leaving. In scene 1 the app quits; elsewhere the view stored in
 * CurrentGameView picks the matching quit dialog.
 */
using UnityEngine;

// The back key, per view.
public enum GameView
{
    Main,
    HeadInfo,
    Play
}

public class AppManage : MonoBehaviour
{
    public static GameView CurrentGameView;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetDownEsc();
        }
    }

    public void SetDownEsc()
    {
        if (Application.loadedLevel == 1)
        {
            Application.Quit();
            return;
        }
        // HeadInfo has no case, so Escape does nothing in that view.
        switch (CurrentGameView)
        {
            case GameView.Main:
                UI_GameMain.isEscQuit = true;
                UI_DialogManage.Quit_Main(true);
                break;
            case GameView.Play:
                if (StepPlayGame.isStepPlayGame)
                    UI_DialogManage.Quit_PlayGame_StepPlay(true);
                else
                    UI_DialogManage.Quit_PlayGame(true);
                break;
        }
    }
}
