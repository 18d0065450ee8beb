/*
 * Drives an orthographic camera from touch input: a two-finger pinch changes orthographicSize
 * within 2.5 to 5.1 and drifts the camera toward the pinch midpoint, while a one-finger drag pans
 * it. Every move keeps the view inside the background collider's bounds. SetCameraZoom must run
 * first, because it sizes that collider to the view, stores its bounds and derives the DPI scaling
 * that every movement formula uses. Once Variables.startGame is set, Update runs ZoomFunction then
 * MoveFunction each frame, and they share the isZooming and isMovingZoomedImage flags in
 * Variables.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {
    public GameObject background;

    /// <summary>
    /// Multiplies per-frame pan and zoom steps together with the frame's delta time.
    /// </summary>
    private readonly float timeMultiplier = 1.3f;
    /// <summary>
    /// World-space bounds of the background collider captured in SetCameraZoom; every clamp keeps
    /// the camera's half-width and half-height inside them.
    /// </summary>
    private Bounds areaBounds;
    private BoxCollider2D boxCollider;

    private float cachedDeltaTime;
    private float deltaMagnitudeDiff;
    /// <summary>
    /// Dots per centimetre (dpi / 2.54), used to turn swipe lengths in pixels into centimetres.
    /// </summary>
    private float dpcm;

    private float swipeCm;
    private float dpi;

    /// <summary>
    /// dpi / 50 on tablets and dpi / 100 otherwise; it divides every pan and zoom step, so a higher
    /// value means slower movement.
    /// </summary>
    private float dpiMultiplier;
    /// <summary>
    /// Seconds accumulated by ZoomOut, reset to zero when it finishes.
    /// </summary>
    private float elapsedTime;

    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    /// <summary>
    /// World point the camera drifts toward during a pinch, fixed once per gesture.
    /// </summary>
    private Vector2 midPoint = HelperClass.vec2_zero;

    /// <summary>
    /// Latches midPoint for the current pinch; cleared when touch 0 ends and in Wait.
    /// </summary>
    private bool isMidPointCalculated;
    private Camera linkedCamera;
    private Vector3 origin;


    private Vector3 difference;

    private Vector2 realPosition;

    /// <summary>
    /// Set when a finger lifts so that pan (smoothEnd) or zoom (smoothZoom) keeps decaying on later
    /// frames.
    /// </summary>
    private bool smoothEnd = false, smoothZoom = false;

    private Vector2 touchDeltaPosition;


    private readonly float orthoZoomSpeed = 0.6f;
    /// <summary>
    /// Orthographic size range; maxCameraSize is the fully zoomed-out view, and Wait reports
    /// isZoomedIn whenever the size differs from it.
    /// </summary>
    private const float minCameraSize = 2.5f;

    private const float maxCameraSize = 5.1f;
    private const float defaultDPI = 72f;

    private const float dpcmFactor = 2.54f;
    /// <summary>
    /// Distance in centimetres from the touch-down point that a drag must exceed before panning
    /// starts.
    /// </summary>
    private const float minSwipeLength = 0.25f;
    /// <summary>
    /// Length of the ZoomOut animation in seconds.
    /// </summary>
    private readonly float totalTime = 0.5f;
    private Vector3 velocity = HelperClass.vec3_zero;

    /// <summary>
    /// Multiplied by delta time to form the SmoothDamp smoothing time, about 0.16 s at 60 fps.
    /// </summary>
    private readonly int zoomMovementSpeed = 10;

    private void OnValidate() {
        if (gameObject.scene.name.Contains("Level")) {
            return;
        }
    }

    private void Update() {
        if (Variables.startGame) {
            cachedDeltaTime = Time.deltaTime;
            // Zoom runs before move so that isZooming, which stays set until every finger lifts,
            // keeps a leftover single finger from panning after a pinch.
            ZoomFunction();
            MoveFunction();

            if (Input.touchCount > 0) {
                // Lifting the first finger ends the gesture, so the next pinch computes a fresh
                // midpoint.
                if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                    isMidPointCalculated = false;
                }
            }
        }
    }

    /// <summary>
    /// Sizes the background's collider to exactly the current view: orthographicSize 5 on a
    /// 1920x1080 screen gives height 10 and width 10 * 1920 / 1080 ≈ 17.78.
    /// </summary>
    public void SetCameraZoom() {
        boxCollider = background.GetComponent<BoxCollider2D>();

        linkedCamera = GetComponent<Camera>();
        var cameraSize = linkedCamera.orthographicSize * 2f;
        var cameraWidth = cameraSize * Screen.width / Screen.height;
        boxCollider.size = new Vector2(cameraWidth, cameraSize);
        // Screen.dpi reports 0 when the device gives no value, so 72 is used instead.
        dpi = Mathf.Approximately(Screen.dpi, 0f) ? defaultDPI : Screen.dpi;
        dpcm = dpi / dpcmFactor;
        dpiMultiplier = HelperClass.IsTablet() ? dpi / 50f : dpi / 100f;
        Input.multiTouchEnabled = true;
        isMidPointCalculated = false;
        // Bounds are read after the resize so they reflect the new collider size.
        areaBounds = boxCollider.bounds;
    }

    /// <summary>
    /// Pans with one finger only when not fully zoomed out and not mid-pinch; otherwise plays out
    /// the inertia left by the last drag.
    /// </summary>
    private void MoveFunction() {
        if (Input.touchCount == 1 && linkedCamera.orthographicSize < maxCameraSize && !Variables.isZooming) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                // realPosition is the target the drag accumulates into; the camera then lerps 20%
                // of the way toward it each frame.
                realPosition = linkedCamera.transform.position;
                firstPressPos = Input.GetTouch(0).position;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                secondPressPos = Input.GetTouch(0).position;
                currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                swipeCm = currentSwipe.magnitude / dpcm;

                // At 160 dpi, dpcm ≈ 63, so the drag must move about 16 pixels from the first
                // press before the camera follows.
                if (swipeCm > minSwipeLength) {
                    Variables.isMovingZoomedImage = true;

                    touchDeltaPosition = Input.GetTouch(0).deltaPosition;

                    // dpcm cancels out, so each step is delta * dt * 1.3 / dpiMultiplier; a
                    // 20-pixel delta at dt 0.016 and dpiMultiplier 1.6 moves 0.26 world units.
                    realPosition -= new Vector2(
                        touchDeltaPosition.x / dpcm * (cachedDeltaTime * timeMultiplier *
                                                       (dpcm / dpiMultiplier)),
                        touchDeltaPosition.y / dpcm * (cachedDeltaTime * timeMultiplier *
                                                       (dpcm / dpiMultiplier)));

                    linkedCamera.transform.position = Vector3.Lerp(linkedCamera.transform.position,
                        new Vector3(realPosition.x, realPosition.y, linkedCamera.transform.position.z), 0.2f);

                    var orthoSize = linkedCamera.orthographicSize;
                    var cameraWidth = orthoSize * Screen.width / Screen.height;

                    var pos = linkedCamera.transform.position;

                    // orthoSize is the half-height and orthoSize * aspect the half-width, so the
                    // centre stays at least that far from each edge of areaBounds.
                    pos = new Vector3(Mathf.Clamp(pos.x, areaBounds.min.x + cameraWidth,
                            areaBounds.max.x - cameraWidth),
                        Mathf.Clamp(pos.y, areaBounds.min.y + orthoSize, areaBounds.max.y - orthoSize),
                        pos.z);
                    linkedCamera.transform.position = pos;
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                smoothEnd = true;
            }
        } else {
            // Inertia: the last touch delta shrinks by 20% per frame and is applied as a
            // translation until its length falls to 0.01 or below.
            if (smoothEnd) {
                touchDeltaPosition = Vector3.Lerp(touchDeltaPosition, HelperClass.vec3_zero, 0.2f);
                linkedCamera.transform.Translate(
                    -touchDeltaPosition.x / dpcm * (cachedDeltaTime * timeMultiplier *
                                                    (dpcm / dpiMultiplier)),
                    -touchDeltaPosition.y / dpcm * (cachedDeltaTime * timeMultiplier *
                                                    (dpcm / dpiMultiplier)),
                    0f);

                var orthoSize = linkedCamera.orthographicSize;
                var cameraWidth = orthoSize * Screen.width / Screen.height;

                var pos = linkedCamera.transform.position;
                pos = new Vector3(
                    Mathf.Clamp(pos.x, areaBounds.min.x + cameraWidth, areaBounds.max.x - cameraWidth),
                    Mathf.Clamp(pos.y, areaBounds.min.y + orthoSize, areaBounds.max.y - orthoSize), pos.z);
                linkedCamera.transform.position = pos;

                if (Vector3.Magnitude(touchDeltaPosition) >= -0.01f &&
                    Vector3.Magnitude(touchDeltaPosition) <= 0.01f) {
                    smoothEnd = false;
                }
            }

            // Wait clears the gesture flags only after all fingers have lifted.
            StartCoroutine(Wait());
        }
    }

    /// <summary>
    /// Pinch zoom: fingers closing gives a positive deltaMagnitudeDiff, which enlarges
    /// orthographicSize and so zooms out.
    /// </summary>
    private void ZoomFunction() {
        if (Input.touchCount == 2) {
            Variables.isZooming = true;
            var touchZero = Input.GetTouch(0);
            var touchOne = Input.GetTouch(1);

            // deltaPosition is the move since last frame, so subtracting it recovers each finger's
            // previous position.
            var touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            var touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            var prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            var touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // If the spread is unchanged, the last difference is kept when a finger is ending so
            // it can feed smoothZoom; otherwise it is zeroed.
            if (!Mathf.Approximately(prevTouchDeltaMag, touchDeltaMag)) {
                deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            } else if (touchZero.phase != TouchPhase.Ended && touchOne.phase != TouchPhase.Ended) {
                deltaMagnitudeDiff = 0f;
            }

            // Fingers spreading 30 pixels gives diff -30; at dt 0.016 and dpiMultiplier 1.6 the
            // size changes by -30 * 0.6 * 0.016 * 1.3 / 1.6 ≈ -0.23.
            linkedCamera.orthographicSize +=
                deltaMagnitudeDiff * (orthoZoomSpeed / (dpcm) * (cachedDeltaTime * timeMultiplier *
                                                                 (dpcm / dpiMultiplier)));
            linkedCamera.orthographicSize = Mathf.Clamp(linkedCamera.orthographicSize, minCameraSize, maxCameraSize);

            // At or below 2.6 the camera holds its position instead of drifting to the midpoint.
            if (linkedCamera.orthographicSize >= 2.6f) {
                if (!isMidPointCalculated) {
                    isMidPointCalculated = true;

                    midPoint = new Vector2(touchZero.position.x + (touchOne.position.x - touchZero.position.x) / 2,
                        touchZero.position.y + (touchOne.position.y - touchZero.position.y) / 2);

                    // Converted to world space once per gesture, so the target does not shift as
                    // the camera moves.
                    midPoint = linkedCamera.ScreenToWorldPoint(midPoint);
                }

                linkedCamera.transform.position = Vector3.SmoothDamp(linkedCamera.transform.position,
                    new Vector3(midPoint.x, midPoint.y, linkedCamera.transform.position.z),
                    ref velocity, zoomMovementSpeed * cachedDeltaTime);
            }

            // Re-clamped after resizing because a larger view narrows the range of allowed
            // centres.
            var orthoSize = linkedCamera.orthographicSize;
            var cameraWidth = orthoSize * Screen.width / Screen.height;

            var validatedPos = linkedCamera.transform.position;
            validatedPos = new Vector3(
                Mathf.Clamp(validatedPos.x, areaBounds.min.x + cameraWidth, areaBounds.max.x - cameraWidth),
                Mathf.Clamp(validatedPos.y, areaBounds.min.y + orthoSize, areaBounds.max.y - orthoSize),
                validatedPos.z);
            linkedCamera.transform.position = validatedPos;

            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                smoothZoom = true;
            }
        } else {
            // After the pinch ends the last difference decays by 10% per frame until it lies
            // within ±0.1.
            if (smoothZoom) {
                deltaMagnitudeDiff = Mathf.Lerp(deltaMagnitudeDiff, 0f, 0.1f);
                linkedCamera.orthographicSize +=
                    deltaMagnitudeDiff * (orthoZoomSpeed / (dpcm) * (cachedDeltaTime * timeMultiplier *
                                                                     (dpcm / dpiMultiplier)));
                linkedCamera.orthographicSize =
                    Mathf.Clamp(linkedCamera.orthographicSize, minCameraSize, maxCameraSize);

                var orthoSize = linkedCamera.orthographicSize;
                var cameraWidth = orthoSize * Screen.width / Screen.height;

                var validatedPos = linkedCamera.transform.position;
                validatedPos = new Vector3(
                    Mathf.Clamp(validatedPos.x, areaBounds.min.x + cameraWidth, areaBounds.max.x - cameraWidth),
                    Mathf.Clamp(validatedPos.y, areaBounds.min.y + orthoSize, areaBounds.max.y - orthoSize),
                    validatedPos.z);
                linkedCamera.transform.position = validatedPos;

                if (deltaMagnitudeDiff >= -0.1f && deltaMagnitudeDiff <= 0.1f) {
                    smoothZoom = false;
                }
            }

            StartCoroutine(Wait());
        }
    }

    /// <summary>
    /// Mouse-drag panning: origin is the world point under the cursor at press, and each frame the
    /// camera is placed at origin minus the cursor's offset from the camera, keeping the grabbed
    /// point under the cursor.
    /// </summary>
    private void PanZoomedCamera() {
        if (Input.GetMouseButton(0)) {
            difference = linkedCamera.ScreenToWorldPoint(Input.mousePosition) - linkedCamera.transform.position;

            if (!Variables.isMovingZoomedImage) {
                Variables.isMovingZoomedImage = true;
                origin = linkedCamera.ScreenToWorldPoint(Input.mousePosition);
            }
        } else {
            Variables.isMovingZoomedImage = false;
        }

        if (Variables.isMovingZoomedImage) {
            linkedCamera.transform.position = origin - difference;

            var orthoSize = linkedCamera.orthographicSize;
            var cameraWidth = orthoSize * Screen.width / Screen.height;

            var validatedPos = linkedCamera.transform.position;
            linkedCamera.transform.position = new Vector3(
                Mathf.Clamp(validatedPos.x, areaBounds.min.x + cameraWidth, areaBounds.max.x - cameraWidth),
                Mathf.Clamp(validatedPos.y, areaBounds.min.y + orthoSize, areaBounds.max.y - orthoSize),
                validatedPos.z);
        }
    }

    /// <summary>
    /// Up zooms in and Down zooms out by 0.1 per frame while held; each guard only passes while
    /// there is room to move in that direction.
    /// </summary>
    private void ZoomWithArrowKeys() {
        if (Input.GetKey(KeyCode.UpArrow) && linkedCamera.orthographicSize <= maxCameraSize &&
            linkedCamera.orthographicSize > minCameraSize) {
            linkedCamera.orthographicSize -= 0.1f;

            if (linkedCamera.orthographicSize < minCameraSize) {
                linkedCamera.orthographicSize = minCameraSize;
            }

            var orthoSize = linkedCamera.orthographicSize;
            var cameraWidth = orthoSize * Screen.width / Screen.height;

            var pos = linkedCamera.transform.position;
            linkedCamera.transform.position = new Vector3(
                Mathf.Clamp(pos.x, areaBounds.min.x + cameraWidth, areaBounds.max.x - cameraWidth),
                Mathf.Clamp(pos.y, areaBounds.min.y + orthoSize, areaBounds.max.y - orthoSize),
                pos.z);
        } else if (Input.GetKey(KeyCode.DownArrow) && linkedCamera.orthographicSize >= minCameraSize &&
                   linkedCamera.orthographicSize < maxCameraSize) {
            linkedCamera.orthographicSize += 0.1f;

            if (linkedCamera.orthographicSize > maxCameraSize) {
                linkedCamera.orthographicSize = maxCameraSize;
            }

            var orthoSize = linkedCamera.orthographicSize;
            var cameraWidth = orthoSize * Screen.width / Screen.height;

            var pos = linkedCamera.transform.position;
            linkedCamera.transform.position = new Vector3(
                Mathf.Clamp(pos.x, areaBounds.min.x + cameraWidth, areaBounds.max.x - cameraWidth),
                Mathf.Clamp(pos.y, areaBounds.min.y + orthoSize, areaBounds.max.y - orthoSize),
                pos.z);
        }
    }

    /// <summary>
    /// Yields each frame until no touches remain, then clears gesture flags and sets isZoomedIn
    /// whenever the size is not at the maximum.
    /// </summary>
    private System.Collections.IEnumerator Wait() {
        while (Input.touchCount > 0) {
            yield return null;
        }

        Variables.isMovingZoomedImage = Variables.isZooming = isMidPointCalculated = false;
        Variables.isZoomedIn = !Mathf.Approximately(linkedCamera.orthographicSize, maxCameraSize);
    }

    /// <summary>
    /// The callback must not be null: the wrapping lambda invokes it directly when the animation
    /// ends.
    /// </summary>
    public void StartZoomingOut(System.Action callback) {
        StartCoroutine(ZoomOut(() => { callback.Invoke(); }));
    }

    /// <summary>
    /// Each frame lerps from the current size with t = elapsed / 0.5, so growth compounds; at t =
    /// 0.5 a size of 3 becomes 4.05, and once t reaches 1 the size equals the maximum.
    /// </summary>
    private System.Collections.IEnumerator ZoomOut(System.Action callback) {
        while (elapsedTime < totalTime) {
            elapsedTime += cachedDeltaTime;
            var newSize = Mathf.Lerp(linkedCamera.orthographicSize, maxCameraSize, (elapsedTime / totalTime));

            if (linkedCamera.orthographicSize < maxCameraSize) {
                linkedCamera.orthographicSize = newSize;

                var orthoSize = linkedCamera.orthographicSize;
                var cameraWidth = orthoSize * Screen.width / Screen.height;

                var pos = linkedCamera.transform.position;
                linkedCamera.transform.position = new Vector3(
                    Mathf.Clamp(pos.x, areaBounds.min.x + cameraWidth, areaBounds.max.x - cameraWidth),
                    Mathf.Clamp(pos.y, areaBounds.min.y + orthoSize, areaBounds.max.y - orthoSize),
                    pos.z);
            }

            yield return null;
        }

        // Reset so the next StartZoomingOut call animates from the beginning.
        elapsedTime = 0f;
        if (callback != null) {
            callback();
        }
    }
}
