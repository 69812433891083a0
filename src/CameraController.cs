/*
 * Each LateUpdate, routes touches to Click components found by a 2D raycast at the touch point. On
 * Awake, sets the main camera's orthographic size from the screen aspect. When a touch begins,
 * hits are tried in order until a ClickDown returns true. When a touch ends, every hit Click gets
 * ClickUp, or DoubleClick if it was also the previous item released within 0.3 seconds.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// ClickDown returns true to consume the press, which stops the remaining hits from being
    /// offered it.
    /// </summary>
    public interface Click
    {
        bool ClickDown(bool _click=false);
        void ClickUp();
        void DoubleClick();
    }

    private new Camera camera;
    private Vector2 worldPoint;
    private RaycastHit2D[] hit;
    private Click clickItem;
    /// <summary>
    /// Last released item and its Time.time, used to detect a double click.
    /// </summary>
    private Click previusClick;
    private float lastClick;
    private bool click;

    [SerializeField]
    private float defaultOrthographicSize;
    private float height;
    private float width;
    private float targetZoom;
    private float defaultZoomOut;
    [SerializeField]
    private float defaultAspect9_16;
    [SerializeField]
    private float defaultAspect9_18;

    private void Awake()
    {
        camera = Camera.main;
        SetDefaultCameraZoom();
    }

    private void LateUpdate()
    {
        ChekMouse();
    }

    private void ChekMouse()
    {
        for (int a = 0; a < Input.touchCount; a++)
        {
            var cash = Input.GetTouch(a);
            if (cash.phase == TouchPhase.Began)
            {
                click = false;
                worldPoint = camera.ScreenToWorldPoint(cash.position);
                // A zero direction turns the cast into a point query that returns every collider
                // under the touch.
                hit = Physics2D.RaycastAll(worldPoint, Vector2.zero);
                for (int b = 0, i = hit.Length; b < i && !click; b++)
                {
                    if (hit[b].collider != null)
                    {
                        clickItem = hit[b].transform.GetComponent<Click>();
                        if (clickItem != null)
                        {
                            click = clickItem.ClickDown(true);
                        }
                    }
                }
            }

            if (cash.phase == TouchPhase.Ended)
            {
                worldPoint = camera.ScreenToWorldPoint(cash.position);
                hit = Physics2D.RaycastAll(worldPoint, Vector2.zero);
                for (int b = 0, i = hit.Length; b < i; b++)
                {
                    if (hit[b].collider != null)
                    {
                        clickItem = hit[b].transform.GetComponent<Click>();
                        if (clickItem != null)
                        {
                            // For example, releases on the same item at 10.0 and 10.25 give a
                            // DoubleClick, while 10.0 and 10.4 give a ClickUp.
                            if (previusClick == clickItem && Time.time - lastClick <= 0.3f)
                            {
                                clickItem.DoubleClick();
                            }
                            else
                            {
                                clickItem.ClickUp();
                            }
                            previusClick = clickItem;
                            lastClick = Time.time;
                        }
                    }
                }
            }


        }
    }

    /// <summary>
    /// For example, 1080x1920 gives 0.5625 and takes defaultAspect9_16, while 1080x2340 gives about
    /// 0.46, which is nearer 0.5 and takes defaultAspect9_18.
    /// </summary>
    private void SetDefaultCameraZoom()
    {
        // Width over height, compared with 0.5625 (9/16) and 0.5 (9/18); the closer one wins.
        float aspect = Screen.width * 1f / Screen.height;

        if (Mathf.Abs(aspect - 0.5625f) < Mathf.Abs(aspect - 0.5f))
            Camera.main.orthographicSize = defaultAspect9_16;
        else
            Camera.main.orthographicSize = defaultAspect9_18;
    }
}
