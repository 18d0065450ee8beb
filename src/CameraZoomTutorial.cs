/*
 * Runs the camera part of the tutorial. The phase moves through a two-finger zoom toward the
 * larger orthographic size, a one-finger pan, and a two-finger zoom back to the smaller size. Each
 * step ends by showing the tutorial menu, and the phase advances when this component is disabled.
 * While that menu is open, Update does nothing. Zooms animate over half a second. Every move
 * clamps the camera so its view stays inside the background's collider, which Start sizes to the
 * camera's starting view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CameraZoomTutorial : MonoBehaviour
{
    public GameObject background;
    public GameControllerTutorial gameController;
    /// <summary>
    /// The zoom coroutines end exactly on these values, and CheckForMultiTouch compares against
    /// them with ==, so a zoom only starts from one of the two ends.
    /// </summary>
    private const float minCameraSize = 2.5f;
    private const float maxCameraSize = 5.1f;
    private BoxCollider2D boxCollider;
    private float elapsedTime;
    private bool isMidPointCalculated;
    private bool isStartZoomingIn;
    private bool isDragging;
    private bool isStartZoomingOut;
    private bool isMousePressed;
    private Camera linkedCamera;
    private Vector3 origin;
    private Vector3 difference;
    private const float totalTime = 0.5f;
    private Enums.TutorialPhases tutorialPhase = Enums.TutorialPhases.ZOOM_IN;

    private void OnValidate()
    {
    }
    void Start()
    {
        linkedCamera = GetComponent<Camera>();
        boxCollider = background.GetComponent<BoxCollider2D>();

        // orthographicSize is half the view height. At size 5 on a 1080 by 1920 screen, the
        // collider becomes 10 high and 5.625 wide.
        float screenHeight = linkedCamera.orthographicSize * 2;
        float screenWidth = screenHeight * Screen.width / Screen.height;
        boxCollider.size = new Vector2(screenWidth, screenHeight);

        Input.multiTouchEnabled = true;
        isMousePressed = isStartZoomingIn = isDragging = isStartZoomingOut = false;
    }
    void Update()
    {
        if (gameController.firstOtherRunElements.tutorialMenu.activeInHierarchy) return;

        if (tutorialPhase == Enums.TutorialPhases.ZOOM_IN || tutorialPhase == Enums.TutorialPhases.ZOOM_OUT)
            CheckForMultiTouch();

        else if (tutorialPhase == Enums.TutorialPhases.PAN) DragImage();
    }
    void DragImage()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isMousePressed = true;
        }

        else if (Input.GetMouseButtonUp(0) && isDragging)
        {
            // This branch needs isDragging, so only lifting the finger after an actual drag
            // completes the pan step; a plain tap does not.
            isMousePressed = false;
            gameController.menuManager.ShowMenu(gameController.firstOtherRunElements.tutorialMenu);
        }

        // Panning needs a single moving touch and a camera smaller than the largest size.
        if (isMousePressed == true && Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved && linkedCamera.orthographicSize < maxCameraSize)
        {
            isDragging = true;

            difference = (linkedCamera.ScreenToWorldPoint(Input.mousePosition)) - linkedCamera.transform.position;

            // The grabbed world point is stored once per drag behind a shared flag. Placing the
            // camera at origin minus difference keeps that point under the finger.
            if (!Variables.isMovingZoomedImage)
            {
                Variables.isMovingZoomedImage = true;
                origin = linkedCamera.ScreenToWorldPoint(Input.mousePosition);
            }

            if (Variables.isMovingZoomedImage)
            {
                linkedCamera.transform.position = origin - difference;

                float cameraHeight = linkedCamera.orthographicSize;
                float cameraWidth = cameraHeight * Screen.width / Screen.height;
                Vector3 current = linkedCamera.transform.position;
                Bounds clampedBounds = boxCollider.bounds;

                // cameraWidth and cameraHeight are half-extents, so the view's edges stay inside
                // the bounds. With bounds from -2.8 to 2.8 in x and a half-width of 1.4, x is
                // clamped to -1.4 through 1.4.
                linkedCamera.transform.position = new Vector3(Mathf.Clamp(current.x, clampedBounds.min.x + cameraWidth, clampedBounds.max.x - cameraWidth),
                                           Mathf.Clamp(current.y, clampedBounds.min.y + cameraHeight, clampedBounds.max.y - cameraHeight),
                                           current.z);
            }
        }
        else StartCoroutine(Wait());
    }
    void CheckForMultiTouch()
    {
        // Both fingers must be moving. The two busy flags keep a second zoom from starting while
        // one runs, since both zooms share elapsedTime.
        if (Input.touchCount == 2 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
        {
            if (linkedCamera.orthographicSize == minCameraSize && isStartZoomingOut == false && isStartZoomingIn == false)
            {
                isStartZoomingIn = true;
                StartCoroutine(ZoomIn());
            }
            else if (linkedCamera.orthographicSize == maxCameraSize && isStartZoomingIn == false && isStartZoomingOut == false)
            {
                isStartZoomingOut = true;
                StartCoroutine(ZoomOut());
            }
        }
        // When either finger ends, Wait holds until all touches lift and then clears the busy
        // flags.
        if (Input.touchCount == 2 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(1).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Canceled))
        {
            StartCoroutine(Wait());
        }
    }
    private IEnumerator ZoomIn()
    {
        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            // Each frame lerps from the current size with a growing fraction, so the change eases
            // out. Once elapsedTime reaches 0.5, the fraction is at least 1 and the size lands
            // exactly on maxCameraSize.
            float newSize = Mathf.Lerp(linkedCamera.orthographicSize, maxCameraSize, (elapsedTime / totalTime));
            if (linkedCamera.orthographicSize < maxCameraSize)
            {
                linkedCamera.orthographicSize = newSize;

                float cameraHeight = linkedCamera.orthographicSize;
                float cameraWidth = cameraHeight * Screen.width / Screen.height;
                Vector3 current = linkedCamera.transform.position;
                Bounds clampedBounds = boxCollider.bounds;
                linkedCamera.transform.position = new Vector3(Mathf.Clamp(current.x, clampedBounds.min.x + cameraWidth, clampedBounds.max.x - cameraWidth),
                                           Mathf.Clamp(current.y, clampedBounds.min.y + cameraHeight, clampedBounds.max.y - cameraHeight),
                                           current.z);
            }

            yield return null;
        }
        // elapsedTime is reset for the next zoom before the menu is shown.
        elapsedTime = 0;
        isStartZoomingIn = false;
        gameController.menuManager.ShowMenu(gameController.firstOtherRunElements.tutorialMenu);
    }
    private IEnumerator ZoomOut()
    {
        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            // Mirrors ZoomIn, ending exactly on minCameraSize.
            float newSize = Mathf.Lerp(linkedCamera.orthographicSize, minCameraSize, (elapsedTime / totalTime));
            if (linkedCamera.orthographicSize > minCameraSize)
            {
                linkedCamera.orthographicSize = newSize;

                float cameraHeight = linkedCamera.orthographicSize;
                float cameraWidth = cameraHeight * Screen.width / Screen.height;
                Vector3 current = linkedCamera.transform.position;
                Bounds clampedBounds = boxCollider.bounds;
                linkedCamera.transform.position = new Vector3(Mathf.Clamp(current.x, clampedBounds.min.x + cameraWidth, clampedBounds.max.x - cameraWidth),
                                           Mathf.Clamp(current.y, clampedBounds.min.y + cameraHeight, clampedBounds.max.y - cameraHeight),
                                           current.z);
            }

            yield return null;
        }
        elapsedTime = 0;
        isStartZoomingOut = false;
        gameController.menuManager.ShowMenu(gameController.firstOtherRunElements.tutorialMenu);
    }
    private IEnumerator Wait()
    {
        while (Input.touchCount > 0)
        {
            yield return null;
        }
        isStartZoomingIn = isDragging = isStartZoomingOut = false;
    }
    /// <summary>
    /// Each disable moves the phase one step, from ZOOM_IN to PAN to ZOOM_OUT and back to ZOOM_IN,
    /// so the next enable runs the next step.
    /// </summary>
    void OnDisable()
    {
        switch (tutorialPhase)
        {
            case Enums.TutorialPhases.ZOOM_IN:
                tutorialPhase = Enums.TutorialPhases.PAN;
                break;
            case Enums.TutorialPhases.PAN:
                tutorialPhase = Enums.TutorialPhases.ZOOM_OUT;
                break;
            case Enums.TutorialPhases.ZOOM_OUT:
                tutorialPhase = Enums.TutorialPhases.ZOOM_IN;
                break;
            default:
                tutorialPhase = Enums.TutorialPhases.ZOOM_IN;
                break;
        }
    }
}
