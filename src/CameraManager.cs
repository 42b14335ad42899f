/*
 * Moves the camera horizontally, by touch drag or by easing toward a target, within limits set per
 * sub-location. Update returns at once in timelapse mode and blocks scrolling while UI or a
 * blackout is active. It then acts on camMode: Free turns touch movement into a smoothed delta
 * that pans the camera once a drag passes a threshold, while FocusX and Items ease toward a target
 * x or a fixed y. LocationCheck finds the borders entry for the current sub-location, and
 * BorderCheck clamps the camera to it, zeroing the pan delta whenever it clamps. Focus and FreeCam
 * switch modes; Locked and Panning have no case in Update, so the camera does not move in them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraManager : MonoBehaviour
{
    public bool NoScroll;
    private Vector3 mousePos;
    private Vector2 touchDeltaPosition;
    private bool dragging;
    private bool dragLock;
    public Camera thisCam;

    [System.Serializable]
    public struct LocationBorders 
    {
        public GameManager.SubLocation subLocation;
        public float minX;
        public float maxX;
        public bool fixedPosition;
    }
    /// <summary>
    /// Set to androidPanSpeed in Start; it scales the pixel delta into world units moved per frame.
    /// </summary>
    private float panSpeed = 0.01f;

    public float iosPanSpeed = 0.005f;
    public float androidPanSpeed = 0.002f;

    public LocationBorders[] borders;
    public float focusedX;

    public enum CamMode
    {
        Free,
        FocusX,
        Locked,
        Items,
        Panning
    }

    public CamMode camMode;

    // Start is called before the first frame update
    void Start()
    {
        panSpeed = androidPanSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.timelapseMode)
        {
            return;
        }

        // Zeroing the delta stops any leftover glide; dragging stays set, but a zero delta moves
        // nothing.
        if (UIController.instance.UIActive() || UIController.instance.blackOut)
        {
            NoScroll = true;
            touchDeltaPosition = Vector3.zero;
        } 
        else
        {
            NoScroll = false;
        }

        switch (camMode)
        {
            case CamMode.Free:



                if (!NoScroll)
                {
                    if (Input.touchCount > 0)
                    {
                        // A touch that starts on a UI element sets dragLock, so the rest of that
                        // touch does not pan. Otherwise the start point is recorded and dragging
                        // waits for enough movement.
                        if (Input.GetTouch(0).phase == TouchPhase.Began)
                        {                            
                            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                            {
                                dragLock = true;
                            }
                            else
                            {
                                UIController.instance.ToggleMenu(true);
                                mousePos = Input.mousePosition;
                                dragging = false;
                                dragLock = false;
                            }
                        }

                        else if (Input.GetTouch(0).phase == TouchPhase.Moved ||
                            Input.GetTouch(0).phase == TouchPhase.Stationary)
                        {
                            if (dragLock == false)
                            {
                                // The delta is measured from mousePos, which trails the finger by
                                // closing 15 × deltaTime of the gap each frame. At 60 fps that is
                                // a quarter of the gap, so holding still lets the delta shrink
                                // gradually.
                                touchDeltaPosition = (Vector2)Input.mousePosition - (Vector2)mousePos;

                                // Only past 5 pixels does the touch count as a drag, so a tap does
                                // not move the camera.
                                if (touchDeltaPosition.magnitude > 5f)
                                {
                                    dragging = true;
                                }

                                mousePos = Vector2.Lerp(
                                    (Vector2)mousePos,
                                    (Vector2)Input.mousePosition,
                                    Time.deltaTime * 15);
                            }

                        }
                    }
                    else
                    {
                        if (!dragLock)
                        {
                            // After release the delta eases toward zero, so the camera glides and
                            // slows down.
                            touchDeltaPosition = Vector2.Lerp(touchDeltaPosition, Vector2.zero, Time.deltaTime * 15);
                        }
                    }

                }

                if (dragging)
                {
                    // The x value is negated so the scene follows the finger. For example, a
                    // 100-pixel delta at 0.002 moves the camera 0.2 units left that frame.
                    transform.Translate(-touchDeltaPosition.x * panSpeed, 0, 0);
                }

                // In Free mode the camera is clamped every frame, except during a blackout.
                if (!UIController.instance.blackOut)
                {
                    LocationCheck();
                }

                break;
            case CamMode.FocusX:
                // Each frame closes 5 × deltaTime of the remaining gap, so the camera approaches
                // focusedX ever more slowly. No borders are applied in this mode.
                transform.position = Vector3.Lerp(transform.position, new Vector3(focusedX, transform.position.y, transform.position.z), Time.deltaTime * 5f);
                break;
            case CamMode.Items:
                // Only y eases, toward -3.5; x stays where it was.
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, -3.5f, transform.position.z), Time.deltaTime * 5f);
                break;
        }

    }

    public void Focus (float _x)
    {
        focusedX = _x;
        camMode = CamMode.FocusX;
    }

    public void FreeCam ()
    {
        camMode = CamMode.Free;
    }

    public void FindTsuki()
    {
        if (GameManager.instance.timelapseMode)
        {
            return;
        }
        GameObject charTsuki = GameObject.FindWithTag("Tsuki");
        // Centres on the object tagged Tsuki, using y 0 and z -10, then clamps to the current
        // borders.
        transform.position = new Vector3(charTsuki.transform.position.x, 0,-10);
        LocationCheck();
    }

    public bool LocationCheck()
    {
        // The first entry matching the current sub-location is used; if none match it throws, so
        // each sub-location reached in Free mode or through FindTsuki needs an entry.
        for (int i=0;i<borders.Length; i++)
        {

            
            if (GameManager.instance.GetCurrentActivity().location == borders[i].subLocation)
            {
                return BorderCheck(borders[i]);
            }
        }
        throw new System.Exception("no borders defined or activity location doesnt exist");
    }

    public bool BorderCheck(LocationBorders border)
    {
        return BorderCheck(border.minX, border.maxX, border.fixedPosition);
    }

    public bool BorderCheck (float min, float max, bool fixedPosition = false)
    {
        // This is half the visible world width, measured between the screen's bottom-left and
        // bottom-right corners. If the view is 20 units wide, camWidth is 10, so with min -30 the
        // camera x cannot go below -20.
        float camWidth = Vector2.Distance(
            (Vector2)thisCam.ScreenToWorldPoint(new Vector2(0, 0)),
            (Vector2)thisCam.ScreenToWorldPoint(new Vector2(Screen.width, 0))) * 0.5f;

        // A fixed position ignores max and the view width and puts the camera's centre exactly on
        // min.
        if (fixedPosition)
        {
            transform.position = new Vector3(min, transform.position.y, transform.position.z);
            touchDeltaPosition = Vector2.zero;
            return true;
        }

        // The method returns true only when it moves the camera; the left edge is checked before
        // the right.
        if (transform.position.x - (camWidth) < min )
        {
            transform.position = new Vector3(min + (camWidth), transform.position.y, transform.position.z);
            touchDeltaPosition = Vector2.zero;
            return true;
        }

        if (transform.position.x + (camWidth) > max)
        {
            transform.position = new Vector3(max - (camWidth), transform.position.y, transform.position.z);
            touchDeltaPosition = Vector2.zero;
            return true;
        }

        return false;
    }
}
