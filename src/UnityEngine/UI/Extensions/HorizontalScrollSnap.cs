/*
 * Snaps a horizontal ScrollRect between pages, turns off page elements that drift away from a
 * center marker, and shows arrow buttons that point back toward the last unlocked level. Awake
 * samples the content's local position at evenly spaced normalized scroll values into _positions
 * and derives PositionsLevels from it. Every later snap, swipe and button check looks up its
 * targets in those two lists rather than recomputing them. Drags pass through OnDrag, which runs
 * OnBeginDrag once per gesture, and then OnEndDrag, which either steps one page on a fast swipe or
 * snaps to the nearest page. Update then eases the content toward _lerp_target each frame until it
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof(ScrollRect))]
	[AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
	public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler 
	{
		/// <summary>
		/// Zero-based index into _positions for the page the control treats as current; drags,
		/// NextScreen, PreviousScreen and CurrentScreen all rewrite it.
		/// </summary>
		[Tooltip("The currently active page")]
		[SerializeField]
		private int _currentScreen;

        /// <summary>
        /// Frames counted while _fastSwipeTimer is on; OnEndDrag compares the count with
        /// _fastSwipeTarget to decide whether a swipe was quick.
        /// </summary>
        private int _fastSwipeCounter = 0;
        private bool _fastSwipeTimer = false;

        /// <summary>
        /// While true, Update moves the content toward _lerp_target; OnDrag clears it so easing
        /// never fights the finger.
        /// </summary>
        private bool _lerp;

		private Vector3 _lerp_target;

		/// <summary>
		/// Content local position for each page, with the list index as the page number; filled
		/// once in Awake.
		/// </summary>
		private List<Vector3> _positions;

        private readonly int _fastSwipeTarget = 30;
        private ScrollRect _scroll_rect;
		/// <summary>
		/// Lets OnDrag run the begin-drag bookkeeping only on the first drag event of a gesture;
		/// OnEndDrag sets it again.
		/// </summary>
		private bool _startDrag = true;

		private int _screens = 1;

		private Vector3 _startPosition = new Vector3 ();

        /// <summary>
        /// Reused buffer of each element's horizontal distance to center, sized once from
        /// elements.Length.
        /// </summary>
        private float[] distancesForAllElements;

        private int elementsLength;

        private bool fastSwipe = false;

        /// <summary>
        /// Minimum horizontal travel, in content local units, for a quick drag to count as a swipe.
        /// </summary>
        public int FastSwipeThreshold = 10;

        public GameObject[] elements;

        /// <summary>
        /// Its length bounds how many unlock flags GetLastUnlockedLevelNumber reads.
        /// </summary>
        public GameObject[] elementsLevels;

        public GameObject center;

        public bool UseFastSwipe = true;

		/// <summary>
		/// One-based; Awake resets it to 1, so the inspector value only feeds the clamp in
		/// OnValidate.
		/// </summary>
		[Tooltip("The screen / page to start the control on")]
		public int StartingScreen = 1;

        public GameObject leftButton;
        public GameObject rightButton;

        /// <summary>
        /// When left at 0, Start sets it to three times the ScrollRect's width, truncated to an
        /// int.
        /// </summary>
        [Tooltip("The distance between two pages, by default 3 times the height of the control")]
		public int PageStep;

        [Tooltip("Transition speed between pages. (optional)")]
		public float transitionSpeed = 7.5f; 

        /// <summary>
        /// Container world x from the last culling pass; Update reruns culling only when this
        /// changes.
        /// </summary>
        private float previousScreensContainerPosX = 0;

		public Transform ScreensContainer 
		{
			get;
			set;
		}

        /// <summary>
        /// Subset of _positions with one entry per level slot; Awake decides which pages are kept.
        /// </summary>
        public List<Vector3> PositionsLevels
        {
            get;
            private set;
        }

        public int CurrentPage
		{
			get
			{
				return _currentScreen;
			}
		}

        /// <summary>
        /// Editor-time clamp of StartingScreen to the range 1 to the number of content children. It
        /// is skipped for prefab assets, which have no scene name, and for objects whose parent
        /// name contains World.
        /// </summary>
        void OnValidate()
        {
            if (string.IsNullOrEmpty(gameObject.scene.name))
            {
                return;
            }
            if (transform.parent.name.Contains("World") == true)
            {
                return;
            }

            int pageCount = gameObject.GetComponent<ScrollRect>().content.childCount;
            if (StartingScreen > pageCount)
            {
                StartingScreen = pageCount;
            }
            if (StartingScreen < 1)
            {
                StartingScreen = 1;
            }
        }

        void Awake () 
		{
            // Cached once, so Update's loop assumes the elements array keeps this size.
            elementsLength = elements.Length;
            distancesForAllElements = new float[elementsLength];

            _scroll_rect = gameObject.GetComponent<ScrollRect>();
		
			ScreensContainer = _scroll_rect.content;
			_screens = ScreensContainer.childCount;
			StartingScreen = 1;
            _lerp = false;

            _positions = new List<Vector3>();

			// Setting each page's normalized fraction and reading back the content's localPosition
			// records exact snap targets; with 5 pages the fractions are 0, 0.25, 0.5, 0.75 and 1.
			if (_screens > 0)
			{
                for (int i = 0; i < _screens; i++)
                {
                    _scroll_rect.horizontalNormalizedPosition = i / (float)Mathf.Max(_screens - 1, 1);
                    _positions.Add(ScreensContainer.localPosition);
                }
            }


            // Keeps pages whose index mod 3 is 0 or 1, dropping every third page and compacting in
            // place, so pages 0 to 5 become 0, 1, 3 and 4. Adding 3 before the modulo does not
            // change the result for non-negative i.
            PositionsLevels = new List<Vector3>(_positions);
            int j = 0;
            for (int i = 0; i < PositionsLevels.Count; i++)
            {
                if ((i + 3) % 3 == 0 || (i + 3) % 3 == 1)
                {
                    PositionsLevels[j] = PositionsLevels[i];
                    j++;
                }
            }
            // Trims the tail left behind by the in-place compaction.
            PositionsLevels.RemoveRange(j, PositionsLevels.Count - j);


            // StartingScreen is 1 at this point, so the content is parked on the first page.
            _scroll_rect.horizontalNormalizedPosition = (StartingScreen - 1) / (float)Mathf.Max(_screens - 1, 1);
		}

		void Start ()
		{
            if (PageStep == 0)
				PageStep = (int)_scroll_rect.GetComponent<RectTransform> ().rect.width * 3;

            _lerp = false;
            // _currentScreen is resynced from the content's real position by CurrentScreen
            // whenever a drag begins.
            _currentScreen = StartingScreen - 1;
		}

		void Update () 
		{
            // World-space x, compared with the previous value so distances are not recomputed
            // while the content is still.
            var containerPosX = ScreensContainer.transform.position.x;
            if (Variables.startHorizontalScroll)
            {
                if (containerPosX != previousScreensContainerPosX)
                {
                    for (int i = 0; i < elementsLength; i++)
                    {
                        distancesForAllElements[i] = Mathf.Abs(center.transform.position.x - elements[i].transform.position.x);

                        // Elements more than 25 world units from center horizontally are
                        // deactivated and nearer ones reactivated; the activeInHierarchy checks
                        // avoid redundant SetActive calls.
                        if (distancesForAllElements[i] > 25.0f)
                        {
                            if (elements[i].activeInHierarchy)
                                elements[i].SetActive(false);
                        }
                        else
                        {
                            if (!elements[i].activeInHierarchy)
                                elements[i].SetActive(true);
                        }
                    }
                    previousScreensContainerPosX = containerPosX;
                }
            }

            if (_lerp)
            {
                // A lerp factor of transitionSpeed * deltaTime closes a fixed share of the
                // remaining gap each frame, so the motion slows near the target. At 7.5 and 60 fps
                // that share is about 12.5% per frame.
                ScreensContainer.localPosition = Vector3.Lerp(ScreensContainer.localPosition, _lerp_target, transitionSpeed * Time.deltaTime);
                // Lerping alone never closes the gap completely, so easing stops once the content
                // is within 0.005 units.
                if (Vector3.Distance(ScreensContainer.localPosition, _lerp_target) < 0.005f)
                {
                    _lerp = false;
                }
            }

            // Counts frames rather than seconds, so the fast-swipe window depends on frame rate:
            // 30 frames is half a second at 60 fps.
            if (_fastSwipeTimer)
            {
                _fastSwipeCounter++;
            }

            // Button visibility is re-evaluated every frame from the content's current position.
            ToggleLeftButton();
            ToggleRightButton();
        }

		/// <summary>
		/// Advances _currentScreen and eases toward the new page; it does nothing on the last page.
		/// PreviousScreen mirrors this and stops at page 0.
		/// </summary>
		public void NextScreen()
		{
			if (_currentScreen < _screens - 1)
			{
                _currentScreen++;
				_lerp = true;
				_lerp_target = _positions [_currentScreen];
			}
		}

		public void PreviousScreen()
		{
			if (_currentScreen > 0)
			{
                _currentScreen--;
				_lerp = true;
				_lerp_target = _positions [_currentScreen];
			}
		}

        /// <summary>
        /// Jumps instantly, without easing, and indexes the level slots in PositionsLevels rather
        /// than _positions; _currentScreen is left unchanged.
        /// </summary>
        public void GoToScreen(int screenIndex)
        {
            ScreensContainer.localPosition = PositionsLevels[screenIndex];
        }

        /// <summary>
        /// Unlike NextScreen, this leaves _currentScreen as it is; the index is recomputed from the
        /// position when the next drag begins.
        /// </summary>
        private void NextScreenCommand()
        {
            if (_currentScreen < _screens - 1)
            {
                _lerp = true;
                _lerp_target = _positions [_currentScreen + 1];
            }
        }

        private void PrevScreenCommand()
        {
            if (_currentScreen > 0)
            {
                _lerp = true;
                _lerp_target = _positions [_currentScreen - 1];
            }
        }

        /// <summary>
        /// Linear search for the nearest entry. On a tie the earlier entry wins, and an empty list
        /// yields Vector3.zero.
        /// </summary>
        private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
        {
            Vector3 closest = Vector3.zero;
            float distance = Mathf.Infinity;

            foreach (Vector3 position in positions)
            {
                if (Vector3.Distance(start, position) < distance)
                {
                    distance = Vector3.Distance(start, position);
                    closest = position;
                }
            }

            return closest;
        }

        /// <summary>
        /// Derives the page from where the content actually sits, stores it in _currentScreen and
        /// also returns it.
        /// </summary>
        public int CurrentScreen()
        {
            Vector3 closest = FindClosestFrom(ScreensContainer.localPosition, _positions);
            return _currentScreen = GetPageforPosition(closest, _positions);
        }

        /// <summary>
        /// Returns the index of the first entry equal to pos under Vector3 equality, or 0 if none
        /// matches.
        /// </summary>
        private int GetPageforPosition(Vector3 pos, List<Vector3> listOfPositions)
        {
            for (int i = 0; i < listOfPositions.Count; i++)
            {
                if (listOfPositions[i] == pos)
                {
                    return i;
                }
            }
            return 0;
        }

        public void AddChild(GameObject GO)
		{
			// Resetting to 0 before reparenting and restoring afterwards keeps the current page in
			// view. The restore divides by the page count taken in Awake.
			this._scroll_rect.horizontalNormalizedPosition = 0;
			GO.transform.SetParent(this.ScreensContainer);
			this._scroll_rect.horizontalNormalizedPosition = this._currentScreen / ((float)Mathf.Max(this._screens - 1, 1));  // keeps current page
		}

		public void RemoveChild(int index, out GameObject ChildRemoved)
		{
			// ChildRemoved stays null when the index is rejected.
			ChildRemoved = null;
			if (index < 0 || index > this.ScreensContainer.childCount)
				return;
			
			this._scroll_rect.horizontalNormalizedPosition = 0;
            Transform container = ScreensContainer.transform;
			int count = 0;

            // Walks the children in sibling order to the index-th one and detaches it to the scene
            // root.
            foreach (Transform child in container)
            {
                if (count == index)
                {
                    child.SetParent(null);
                    ChildRemoved = child.gameObject;
                    break;
                }
                count++;
            }

			// Pulls the current page back onto the last page if it now lies past it.
			this._screens = this.ScreensContainer.childCount;
			if (this._currentScreen > this._screens - 1)
				this._currentScreen = this._screens - 1;

			this._scroll_rect.horizontalNormalizedPosition = this._currentScreen / ((float)Mathf.Max(this._screens - 1, 1));  // keeps current page
		}

        /// <summary>
        /// Eases to the level slot of the last unlocked level; ScrollRightToUnlocked uses the same
        /// target with its own guard.
        /// </summary>
        public void ScrollLeftToUnlocked()
        {
            if (_currentScreen > 0)
            {
                _lerp = true;
                _lerp_target = PositionsLevels [GetLastUnlockedLevelNumber()];
            }
        }

        public void ScrollRightToUnlocked()
        {
            if (_currentScreen <= elementsLength)
            {
                _lerp = true;
                _lerp_target = PositionsLevels[GetLastUnlockedLevelNumber()];
            }
        }


        /// <summary>
        /// Returns the highest index below elementsLevels.Length whose unlock flag equals 1, or 0
        /// if none is set; flags 1, 1, 0, 1 give 3.
        /// </summary>
        public int GetLastUnlockedLevelNumber()
        {
            int lastUnlockedLevel = 0;

            for (int i = 0; i <= elementsLevels.Length - 1; i++)
            {
                if (Variables.isLevelUnlocked[GeneralSettings.currentWorld * 10 + i] == 1)
                {
                    lastUnlockedLevel = i;
                }
            }
            return lastUnlockedLevel;
        }

        /// <summary>
        /// Index into PositionsLevels of the level slot nearest the content.
        /// </summary>
        private int CurrentScreenBetweenLevels()
        {
            Vector3 closest = FindClosestFrom(ScreensContainer.localPosition, PositionsLevels);
            return GetPageforPosition(closest, PositionsLevels);
        }

        /// <summary>
        /// The left button shows when the nearest slot is two or more past the last unlocked level.
        /// Slot 5 with level 2 unlocked gives 3, so it shows; slots 2 and 3 hide it.
        /// </summary>
        public void ToggleLeftButton()
        {
            if (leftButton != null)
            {
                if (CurrentScreenBetweenLevels() - GetLastUnlockedLevelNumber() > 1)
                {
                    leftButton.SetActive(true);
                }
                else
                {
                    leftButton.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The right button shows when the nearest slot is two or more before the last unlocked
        /// level, mirroring ToggleLeftButton.
        /// </summary>
        public void ToggleRightButton()
        {
            if (rightButton != null)
            {
                if (CurrentScreenBetweenLevels() - GetLastUnlockedLevelNumber() < -1)
                {
                    rightButton.SetActive(true);
                }
                else
                {
                    rightButton.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Records the start position and starts the frame counter that OnEndDrag reads.
        /// </summary>
        public void OnBeginDrag (PointerEventData eventData)
		{
            _startPosition = ScreensContainer.localPosition;
            _fastSwipeCounter = 0;
            _fastSwipeTimer = true;
            
            _currentScreen = CurrentScreen();
        }


		public void OnEndDrag (PointerEventData eventData)
		{
            _startDrag = true;
            // Snapping happens only while the ScrollRect scrolls horizontally; otherwise the
            // content stays where it was released.
            if (_scroll_rect.horizontal)
            {
                if (UseFastSwipe)
                {
                    fastSwipe = false;
                    _fastSwipeTimer = false;
                    // A swipe counts as fast only if it ends within _fastSwipeTarget frames and
                    // moved more than FastSwipeThreshold. For example, 40 units in 20 frames with
                    // a threshold of 10 qualifies.
                    if (_fastSwipeCounter <= _fastSwipeTarget)
                    {
                        if (System.Math.Abs(_startPosition.x - ScreensContainer.localPosition.x) > FastSwipeThreshold)
                        {
                            fastSwipe = true;
                        }
                    }
                    
                    if (fastSwipe)
                    {
                        // A positive start minus end means the content moved left, that is, toward
                        // later pages.
                        if (_startPosition.x - ScreensContainer.localPosition.x > 0)
                        {
                            NextScreenCommand();
                        }
                        else
                        {
                            PrevScreenCommand();
                        }

                        // Stopping first makes the scroll sound restart on quick consecutive
                        // swipes.
                        if (SoundManager.Instance.soundMenusScroll.isPlaying)
                        {
                            SoundManager.Instance.soundMenusScroll.Stop();
                        }
                        SoundManager.Instance.SoundMenusScroll();

                    }
                    else
                    {
                        // Slow drags snap to the nearest recorded page and update the current
                        // index right away.
                        _lerp = true;
                        _lerp_target = FindClosestFrom(ScreensContainer.localPosition, _positions);
                        _currentScreen = GetPageforPosition(_lerp_target, _positions);
                    }
                }
                else
                {
                    _lerp = true;
                    _lerp_target = FindClosestFrom(ScreensContainer.localPosition, _positions);
                    _currentScreen = GetPageforPosition(_lerp_target, _positions);
                }
            }
        }

		public void OnDrag(PointerEventData eventData)
		{
			// Cancels easing so the content follows the finger; the _startDrag guard makes the
			// begin-drag bookkeeping run once per gesture.
			_lerp = false;
			if (_startDrag)
			{
				OnBeginDrag (eventData);
				_startDrag = false;
			}
		}
    }
}
