/*
 * Turns touch input into card selection. InputLisen runs the press, move and release checks in
 * that order each time it is called. A touch that begins over an EventSystem object while a ray
 * hits a Card-layer object within 50 units selects that card. Once accumulated movement passes a
 * threshold, each moved frame selects the card under the touch, so dragging sweeps across cards;
 * release ends the selection and resets the state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Contro_Input {

    /// <summary>
    /// mInputDown is true from a press that hit a card until release; mInputMove turns true once
    /// the drag threshold is crossed.
    /// </summary>
    bool mInputDown;
    bool mInputMove;
    Vector2 mDownPos;

    public void InputLisen()
    {
        PhoneDown();

        PhoneMove();

        PhoneChangeZ();

        PhoneUp();
    }
    void StandaloneDown()
    {
        if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject() && TouchRay.GetTouchRayToObj(COLLIDERLAYER.Card, 50f))
        {
                mInputDown = true;
                UI_PlayGame.GetSingle().SetSelectCard(TouchRay.RayHit.transform);
        }
    }
    void PhoneDown()
    {
        if (Input.touchCount >0)
        {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && TouchRay.GetTouchRayToObj(COLLIDERLAYER.Card, 50f))
                    {
                        mInputDown = true;
                        UI_PlayGame.GetSingle().SetSelectCard(TouchRay.RayHit.transform);
                    }
                }
        }
    }
    float PhoneStandaTemp;
    void StandaloneMove()
    {
        if (!mInputDown) return;
        if (!mInputMove)
        {
            PhoneStandaTemp += Mathf.Abs(Input.GetAxis("Mouse X"));
            PhoneStandaTemp += Mathf.Abs(Input.GetAxis("Mouse Y"));
            // Sums absolute mouse axis changes; a total over 0.3 switches to dragging.
            if (PhoneStandaTemp > 0.3f) 
                mInputMove = true;
        }
        else
        {

            if (TouchRay.GetTouchRayToObj(COLLIDERLAYER.Card, 50f))
            {
                UI_PlayGame.GetSingle().SetSelectCard(TouchRay.RayHit.transform);
            }

        }
    }
    Vector2 PhoneMoveTemp=Vector2.zero;
    void PhoneMove()
    {
        if (!mInputDown) return;
        if (!mInputMove)
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {                  
                        // Adds deltaPosition as a vector, so opposite moves cancel; dragging
                        // starts once the net length exceeds 1.
                        PhoneMoveTemp += Input.GetTouch(0).deltaPosition;
                    if (Vector2.Distance(PhoneMoveTemp,Vector2.zero)>1)
                        mInputMove = true;
                }
            }              
        }
        else
        { 
            // While dragging, only a single moving touch reselects.
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (TouchRay.GetTouchRayToObj(COLLIDERLAYER.Card, 50f))
                    {
                        UI_PlayGame.GetSingle().SetSelectCard(TouchRay.RayHit.transform);
                    }
                }
            }           
        }
    }

    void StandaloneChangeZ()
    {
        float d = Input.GetAxis("Mouse ScrollWheel");
        if (d != 0)
        {
        }
    }

    void PhoneChangeZ()
    {
    }



    void StandaloneUp()
    {
        if (!mInputDown) return;
        if (Input.GetMouseButtonUp(0)) InputUp();
    }
    void PhoneUp()
    {
        if (!mInputDown) return;
        // Checks touch 0 only after a press hit a card.
        if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) InputUp();
    }
    /// <summary>
    /// Clears both flags and both accumulators so the next press starts a fresh threshold.
    /// </summary>
    void InputUp()
    {
        mInputDown = false;
        mInputMove = false;
        PhoneMoveTemp = Vector2.zero;
        PhoneStandaTemp = 0;
        UI_PlayGame.GetSingle().SetEndOfSelectCard();
    }


}
