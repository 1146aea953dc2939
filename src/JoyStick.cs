/*
 * A horizontal drag stick that steers the car. A drag moves the knob along x, clamped to ±80 units
 * from where the touch began. While the touch lasts, FixedUpdate turns the car by the side of the
 * knob. Releasing the touch eases the knob back to the centre and stops the turn.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class JoyStick : MonoBehaviour , IDragHandler,IBeginDragHandler,IEndDragHandler
{
    public Transform Stick;

    bool isTouch;

    /// <summary>
    /// The screen position where the current drag began. Offsets are measured from it.
    /// </summary>
    Vector3 TouchPosition;

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("BeginDrag");

        isTouch = true;

        TouchPosition = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The offset is clamped to 0..80 or -80..0 depending on its sign. A 120-pixel drag to the
        // right puts the knob at x = 80.
        if (eventData.position.x - TouchPosition.x > 0)
        {
            Stick.localPosition = new Vector3(Mathf.Clamp((eventData.position.x - TouchPosition.x), 0, 80), 0, 0);
        }
        else
        {
            Stick.localPosition = new Vector3(Mathf.Clamp((eventData.position.x - TouchPosition.x), -80, 0), 0, 0);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("EndDrag");

        isTouch = false;

        Stick.DOLocalMove(Vector3.zero, 0.2f);

        GameSceneManager.instance.Car.StopTurning();
    }


    void FixedUpdate()
    {
        if (isTouch)
        {
            // A knob at exactly x = 0 falls into the else branch and turns left.
            if (Stick.localPosition.x > 0)
            {
                GameSceneManager.instance.Car.TurningRight();
            }
            else
            {
                GameSceneManager.instance.Car.TurningLeft();
            }
        }
    }
}
