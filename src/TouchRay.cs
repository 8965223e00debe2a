/*
 * Casts a ray from the main camera through the mouse position, up to length units (50 by default),
 * against all layers or only the "Card" layer, and keeps the hit in RayHit. Other COLLIDERLAYER
 * values return false and leave the last hit in place.
 */
using UnityEngine;
using UnityEngine.UI;
//射线检测

public class TouchRay
{
    private static RaycastHit rayHit;

    public static RaycastHit RayHit { get { return rayHit; } }

    public static bool GetTouchRayToObj(COLLIDERLAYER type = COLLIDERLAYER.All, float length = 50)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        LayerMask nullMask;
        switch (type)
        {
            case COLLIDERLAYER.All:
                return Physics.Raycast(ray, out rayHit,length);
            case COLLIDERLAYER.Card:
                nullMask = 1 << LayerMask.NameToLayer("Card");
                return Physics.Raycast(ray, out rayHit, length, nullMask.value);
        }
        return false;
    } 
}
