/*
 * Turns textures stored under Resources into UI sprites for heads, cards, game prompts, tab
 * buttons, claim buttons and faces. Each method picks a path from its arguments, loads a Texture2D
 * and wraps the whole texture in a new Sprite with its pivot at the bottom-left corner. A path
 * with no texture leaves the cast null, and reading its width then throws.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LoadRes
{
    public static Sprite GetHeadImage(byte type, bool man, bool dizhu = false, bool left = false)
    {
        // The path is fixed, so every combination of type, man, dizhu and left returns the same
        // default head.
        string spriteStr = "Head/default_image";

        Texture2D tempTex = Resources.Load(spriteStr) as Texture2D;

        return Sprite.Create(tempTex, new Rect(0, 0, tempTex.width, tempTex.height), Vector2.zero);
    }


    public static Sprite GetCardSprite(string name)
    {
        // The name is a file under Resources/Card given without extension: a name of x loads
        // Card/x.
        string cardPath = "Card/" + name;
        Texture2D cardTex = Resources.Load(cardPath) as Texture2D;
        return Sprite.Create(cardTex, new Rect(0, 0, cardTex.width, cardTex.height), Vector2.zero);
    }

    public static Sprite GetSmallCard_Rear()
    {
        Texture2D cardTex = Resources.Load("Card/Small/lord_card_backface_small") as Texture2D; ;
        return Sprite.Create(cardTex, new Rect(0, 0, cardTex.width, cardTex.height), Vector2.zero);
    }

    //特效

    public static Sprite GetPrompt(PlayGamePrompt prompt)
    {
        Texture2D cardTex = null;

        // Only these five prompts have a texture; any other value leaves cardTex null.
        switch (prompt)
        {
            case PlayGamePrompt.Jiaodizhu:
                cardTex = Resources.Load("UI/Game/lordhl_play_speak_call_lord") as Texture2D;
                break;
            case PlayGamePrompt.Qiangdizhu:
                cardTex = Resources.Load("UI/Game/lordhl_play_speak_rob") as Texture2D;
                break;
            case PlayGamePrompt.Bujiao:
                cardTex = Resources.Load("UI/Game/lord_speak_no_call") as Texture2D;
                break;
            case PlayGamePrompt.Buqiang:
                cardTex = Resources.Load("UI/Game/lordhl_play_speak_no_rob") as Texture2D;
                break;
            case PlayGamePrompt.Buchu:
                cardTex = Resources.Load("UI/Game/lord_speak_pass") as Texture2D;
                break;
        }

        return Sprite.Create(cardTex, new Rect(0, 0, cardTex.width, cardTex.height), Vector2.zero);
    }

    public static Sprite GetShowIndex(bool down)
    {
        Texture2D cardTex = null;

        // Picks between two images under UI/Game/Talk: pic4 when down is true and pic3 otherwise.
        if (down)
        {
            cardTex = Resources.Load("UI/Game/Talk/pic4") as Texture2D;
        }
        else
        {
            cardTex = Resources.Load("UI/Game/Talk/pic3") as Texture2D;
        }

        return Sprite.Create(cardTex, new Rect(0, 0, cardTex.width, cardTex.height), Vector2.zero);
    }

    public static Sprite GetShowIndex(bool down, byte index)
    {
        Texture2D cardTex = null;

        // Index 0, 1 and 2 are the left, centre and right tab, and down picks the pressed image
        // over the normal one. UI_Task passes false for the tab being closed and true for the tab
        // being opened.
        if (down)
        {
            switch (index)
            {
                case 0:
                    cardTex = Resources.Load("UI/Game/Button/left_btn_pressed") as Texture2D;
                    break;
                case 1:
                    cardTex = Resources.Load("UI/Game/Button/center_btn_pressed") as Texture2D;
                    break;
                case 2:
                    cardTex = Resources.Load("UI/Game/Button/rigth_btn_pressed") as Texture2D;
                    break;
            }
        }
        else
        {
            switch (index)
            {
                case 0:
                    cardTex = Resources.Load("UI/Game/Button/left_btn_normal") as Texture2D;
                    break;
                case 1:
                    cardTex = Resources.Load("UI/Game/Button/center_btn_normal") as Texture2D;
                    break;
                case 2:
                    cardTex = Resources.Load("UI/Game/Button/right_btn_normal") as Texture2D;
                    break;
            }
        }

        return Sprite.Create(cardTex, new Rect(0, 0, cardTex.width, cardTex.height), Vector2.zero);
    }

    public static Sprite GetButtonIndex(byte index)
    {
        Texture2D cardTex = null;

        // The index is a task state from UI_Task: 0 loads btn_no_pressed, 1 loads btn_normal and 2
        // loads btn_yes_pressed. Other values leave cardTex null.
        switch (index)
        {
            case 0:
                cardTex = Resources.Load("UI/Main/Button/btn_no_pressed") as Texture2D;
                break;
            case 1:
                cardTex = Resources.Load("UI/Main/Button/btn_normal") as Texture2D;
                break;
            case 2:
                cardTex = Resources.Load("UI/Main/Button/btn_yes_pressed") as Texture2D;
                break;
        }
        return Sprite.Create(cardTex, new Rect(0, 0, cardTex.width, cardTex.height), Vector2.zero);

    }



    //表情
    public static Sprite GetFace(int index)
    {
        // The face index becomes the file name, so index 3 loads Face/3.
        string spriteStr = "Face/" + index;

        Texture2D tempTex = Resources.Load(spriteStr) as Texture2D;

        return Sprite.Create(tempTex, new Rect(0, 0, tempTex.width, tempTex.height), Vector2.zero);
    }
}
