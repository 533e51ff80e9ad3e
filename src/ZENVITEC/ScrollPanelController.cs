/*
 * Turns a horizontal ScrollRect into a three-page pager that comes to rest on one whole panel. The
 * drag callbacks let the base class move the content and track a possible flick. On release they
 * pick the next panel either by flick (one step) or by drag distance, and both paths end in
 * SetScrollAnimInternal. That method tweens horizontalNormalizedPosition to the panel's stop and
 * only then records the panel in CurActivePanel, which notifies the lobby data manager. The grid
 * cell size is reset to the camera canvas size on start and on every device rotation, then the
 * current panel is snapped again.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using Solnemex.Task;
using Solnemex.Tween.Value;

using System.Collections;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ZENVITEC
{
    public class ScrollPanelController : ScrollRect
    {
        /// <summary>
        /// Page indices match ActivePanelID values, so the clamps allow only Deck (1), Battle (2)
        /// and Friend (3) and exclude None (0); scrollOffset is one page's normalized width, 1/3.
        /// </summary>
        private static readonly int minPageIdx = 1;
        private static readonly int maxPageIdx = 3;
        private static readonly float scrollOffset = 1.0f / maxPageIdx;

        /// <summary>
        /// Fraction of the screen width that a release must cover for each panel step; portrait
        /// needs a longer drag than landscape.
        /// </summary>
        private static readonly float landScapeSwipeRatio = 0.3f;
        private static readonly float portritSwipeRatio = 0.5f;

        private GridLayoutGroup GridLayout;

        #region Getter & Setter

        private LobbyCanvasManager lobbyCanvasManager => SolnemexSingletonBehaviour<LobbySceneManager>.instance.lobbyCanvasManager;

        public enum ActivePanelID
        {
            None, Deck, Battle, Friend
        }

        /// <summary>
        /// Starts on the middle panel; the ChangeContentSize call in Start snaps the view there.
        /// </summary>
        private ActivePanelID ActivePanel = ActivePanelID.Battle;
        public virtual bool scrollEnable { get; set; }
        public ActivePanelID CurActivePanel
        {
            get
            {
                return ActivePanel;
            }
            set
            {
                ActivePanel = value;
                // Every assignment fires the change event with the panel's integer value, even
                // when the panel is the same as before.
                SolnemexSingletonBehaviour<LobbySceneManager>.instance.lobbyDataManager._OnChangedActivePanel.Invoke((int)ActivePanel);
            }
        }

        /// <summary>
        /// Handle of the running snap coroutine; stopping it leaves CurActivePanel as it was,
        /// because that assignment comes after the wait.
        /// </summary>
        private Coroutine curAnimatino { get; set; }
        #endregion

        #region UnityCallBack
        protected override void Awake()
        {
            base.Awake();

            GridLayout = UtilAbstract.instance.FindReference<GridLayoutGroup>(content.gameObject);
            curAnimatino = null;

            // While this is false, the drag handlers and SetScrollAnim do nothing, but internal
            // snaps such as the one after a resize still run.
            scrollEnable = true;
        }

        protected override void Start()
        {
            ChangeContentSize(DeviceRotateProvider.activeRotateType);
            // Removed again in OnDestroy, so rotation events stop reaching this panel once it is
            // destroyed.
            DeviceRotateProvider.onRotateDevice.AddListener(ChangeContentSize);
        }

        protected override void OnDestroy()
        {
            DeviceRotateProvider.onRotateDevice.RemoveListener(ChangeContentSize);
            base.OnDestroy();
        }
        #endregion

        #region Size
        public void ChangeContentSize()
        {
            ChangeContentSize(DeviceRotateProvider.activeRotateType);
        }

        private void ChangeContentSize(DeviceRotateType rotateType)
        {
            var cameraCanvasRect = SolnemexSingletonBehaviour<LobbySceneManager>.instance.
                                   lobbyCanvasManager.CameraCanvas.RectTransform();

            // Each grid cell spans the whole camera canvas, so one panel fills the view in the new
            // orientation.
            GridLayout.cellSize = new Vector2(cameraCanvasRect.sizeDelta.x, cameraCanvasRect.sizeDelta.y);

            if (!curAnimatino.IsNull())
                StopCoroutine(curAnimatino);

            // Snaps to the current panel again after the resize.
            SetScrollAnimCR(this.ActivePanel);
        }
        #endregion

        #region Scroll
        /// <summary>
        /// Content 드래그 중에 호출됨.
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnDrag(PointerEventData eventData)
        {
            if (!scrollEnable)
                return;

            // Flick tracking sees every drag event before the base class moves the content.
            RegistFlicStartPos(eventData);

            if (!lobbyCanvasManager.IsNull())
            {
                var moveData = eventData.position - eventData.pressPosition;

                // Compares squared components; a drag that is mostly horizontal since the press
                // asks the canvas manager to lock its other scrolling.
                if (moveData.x * moveData.x > moveData.y * moveData.y)
                    lobbyCanvasManager.SubScrollLock();
            }

            base.OnDrag(eventData);

            // Cancels any snap in progress so the finger, not the tween, drives the content.
            if (!curAnimatino.IsNull())
                StopCoroutine(curAnimatino);
        }

        /// <summary>
        /// Content 드래그가 시작될 때 호출 
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (!scrollEnable)
                return;

            base.OnBeginDrag(eventData);
            // Each new drag starts with a fresh flick candidate.
            ResetFlick();

            if (!curAnimatino.IsNull())
                StopCoroutine(curAnimatino);
        }

        /// <summary>
        /// Content 드래그가 끝날 때 호출
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnEndDrag(PointerEventData eventData)
        {
            if (!scrollEnable)
                return;

            base.OnEndDrag(eventData);

            #region 중간 멈춤 Animation 정지
            if (!curAnimatino.IsNull())
                StopCoroutine(curAnimatino);
            #endregion
            #region Flick Aim Key Event

            // 중간 지점 계산 완료하면 계산 종료하고 Return
            if (CheckFlick(eventData))
                return;
            #endregion

            #region 이전, 다음 Panel로 넘어감. 일반적인 Swipe
            float distance;

            // Normal Swipe
            #region NormalSwipe

            //데이터 pivit 좌표계: 좌측으로 갈 수록 음수 값
            var endEventDataPos = eventData.position;
            // Positive when the finger moved right.
            distance = endEventDataPos.x - eventData.pressPosition.x;

            // The step count is the drag distance divided by this share of the screen width,
            // truncated toward zero, and subtracted from the panel index, so dragging left moves
            // forward. Example in landscape with a width of 1000: a step needs 300 px, so a 350 px
            // drag left gives -1.17, truncated to -1, and Battle (2) becomes Friend (3). A 250 px
            // drag gives 0 and snaps back. The clamp keeps the result within 1..3.
            var swipeRatio = !DeviceRotateProvider.isActivePortrait ? landScapeSwipeRatio : portritSwipeRatio;

            //Swipe의 경우 -1~1값 중 하나로 설정해준다.
            SetScrollAnimCR((ActivePanelID)Mathf.Clamp((int)ActivePanel - (int)(distance / (Screen.width * swipeRatio)),
                            minPageIdx, maxPageIdx));
            #endregion
            #endregion

            // Releases the scroll lock requested in OnDrag; the flick path returns before reaching
            // this point.
            if (!lobbyCanvasManager.IsNull())
                lobbyCanvasManager.UnLockScroll();
        }
        #endregion

        #region Flick

        /// <summary>
        /// The flick speed threshold is 300 pixels per second, checked per event by scaling with
        /// unscaledDeltaTime, and a flick's travel must stay under 100 pixels.
        /// </summary>
        private int flickEnableValue { get { return 300; } }
        private int flickEnableDistance { get { return 100; } }

        private bool isEnableFlick;
        private PointerEventData flickStartEvent;

        private void ResetFlick()
        {
            isEnableFlick = true;
            flickStartEvent = null;
        }

        /// <summary>
        /// The first fast, mostly horizontal drag event becomes the flick start; after that, any
        /// event that is vertical-dominant or too slow disables the flick for the rest of the drag.
        /// Example: at 60 fps the threshold is 300 × 0.0167 ≈ 5 px of horizontal delta per event.
        /// </summary>
        private void RegistFlicStartPos(PointerEventData eventData)
        {
            if (!isEnableFlick)
                return;

            if (flickStartEvent.IsNull())
            {
                // Delta가 최소 단위 이상인지 계산해 주어야 한다(한 프레임에 이동한 값이 300의 절대값보다 크면)
                if (Mathf.Abs(eventData.delta.x) >= flickEnableValue * Time.unscaledDeltaTime)
                {
                    if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
                        flickStartEvent = eventData;
                }
            }

            else
            {
                //계산 중에 세로 방향 Swipe가 찍히거나 Delta가 최소 단위보다 작아지면 Flick을 끊는다
                bool endDragState = Mathf.Abs(eventData.delta.x) <= Mathf.Abs(eventData.delta.y);
                bool isTooSlowForFlick = Mathf.Abs(eventData.delta.x) < flickEnableValue * Time.unscaledDeltaTime;

                // 임계 값 계산 종료하는 조건
                if (endDragState || isTooSlowForFlick)
                    isEnableFlick = false;
            }
        }

        /// <summary>
        /// Accepts a flick only if tracking stayed enabled, a start was recorded, the release lies
        /// under 100 px horizontally from that start, and the last delta is still horizontal. The
        /// step goes opposite to the delta sign, matching the swipe rule, and true is returned once
        /// the snap has started.
        /// </summary>
        private bool CheckFlick(PointerEventData eventData)
        {
            if (!isEnableFlick || flickStartEvent.IsNull())
                return false;

            // 이동 거리 계산
            var startEventDataPos = flickStartEvent.position;
            var calDistance = Mathf.Abs(startEventDataPos.x - eventData.position.x);

            // 범위 이상의 이동은 Flick 판정 하지 않음.
            if (calDistance >= flickEnableDistance)
                return false;

            // Flick 세로
            if (Mathf.Abs(eventData.delta.x) <= Mathf.Abs(eventData.delta.y))
                return false;

            if (!curAnimatino.IsNull())
                StopCoroutine(curAnimatino);

            if (eventData.delta.x > 0)
                SetScrollAnimCR((ActivePanelID)Mathf.Clamp((int)ActivePanel - 1, //이 부분이 다음 패널ID가 된다.
                                minPageIdx, maxPageIdx));
            else if (eventData.delta.x < 0)
                SetScrollAnimCR((ActivePanelID)Mathf.Clamp((int)ActivePanel + 1, //이 부분이 다음 패널ID가 된다.
                                minPageIdx, maxPageIdx));

            return true;
        }

        /// <summary>
        /// Internal entry that ignores scrollEnable and returns the new coroutine handle.
        /// </summary>
        private Coroutine SetScrollAnimCR(ActivePanelID nextActive)
        {
            SetScrollAnimInternal(nextActive);
            return curAnimatino;
        }

        /// <summary>
        /// Public way to move to a panel from outside; ignored while scrolling is disabled.
        /// </summary>
        public void SetScrollAnim(ActivePanelID nextActive)
        {
            if(!scrollEnable)
                return;
            SetScrollAnimInternal(nextActive);
        }
        private void SetScrollAnimInternal(ActivePanelID nextActive)
        {
            if (!curAnimatino.IsNull())
                StopCoroutine(curAnimatino);

            curAnimatino = StartCoroutine(ScrollAnimTask(nextActive));
        }
        private IEnumerator ScrollAnimTask(ActivePanelID nextActive)
        {
            var pageIdx = (int)nextActive;
            // Each page's stop starts at the centre of its third, and the end pages are then
            // pushed to the edges: page 1 gives 1/6 - 1/6 = 0, page 2 gives 2/3 - 1/6 = 0.5, page
            // 3 gives 5/6 + 1/6 = 1.
            var end = scrollOffset * pageIdx - scrollOffset * 0.5f;

            if (pageIdx == minPageIdx)
                end -= scrollOffset * 0.5f;
            else if (pageIdx == maxPageIdx)
                end += scrollOffset * 0.5f;

            var task = TweenTask
            (
                horizontalNormalizedPosition, /* Start */
                end, /* End */
                0.2f /* Duration */
            );

            // Polls once per frame until the tween reports finished; a null task ends the wait at
            // once.
            while (!task.IsNull() && !task.isFinish)
                yield return null;

            CurActivePanel = nextActive;
        }
        protected virtual TaskAbstract TweenTask(float start, float end, float duration)
        {
            // Each call adds a new FloatTweenTask component to this object, and its listener
            // writes every tweened value into horizontalNormalizedPosition.
            var valueTween = UtilAbstract.instance.AddComponent<FloatTweenTask>(this);
            valueTween.startValue = start;
            valueTween.endValue = end;
            valueTween.duration = duration;
            valueTween.onTweenUpdate.AddListener((value) => this.horizontalNormalizedPosition = value);

            return valueTween;
        }
        #endregion
    }
}
