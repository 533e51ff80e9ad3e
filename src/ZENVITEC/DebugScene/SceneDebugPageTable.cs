/*
 * A drop-down list split into pages. The show button moves the list panel under the root canvas
 * and opens it; picking a cell records the cell's index, updates the selected label and puts the
 * panel back. SetListElements sets the element count and page size, then SetListElementsInternal
 * rebuilds only the current page's cells from a template, calling the caller's fill callback for
 * each overall index. The table keeps no callback, so MoveNext and MovePrev must be given it
 * again. After each rebuild ChangeSelecting pulls selectIndex into the visible page, so the
 * selection always names a shown row.
 */
using System;
using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    /// <summary>
    /// ページで分割可能なテーブル。
    /// </summary>
    public class SceneDebugPageTable : SceneDebugMenuItem
    {
        //タイトル
        [SerializeField]
        private Text _listTitle;
        protected virtual Text listTitle { get { return this._listTitle; } }

        //現在の回答テキスト
        [SerializeField]
        private Text _selectItemTitle;
        public virtual Text selectItemTitle { get { return this._selectItemTitle; } }

        //リストを開くボタン
        [SerializeField]
        private Button _showButton;
        protected virtual Button showButton { get { return this._showButton; } }

        //リストを閉じるボタン
        [SerializeField]
        private Button _closeButton;
        protected virtual Button closeButton { get { return this._closeButton; } }

        //リストのパネルObj
        [SerializeField]
        private GameObject _listPanelObject;
        protected virtual GameObject listPanelObject { get { return this._listPanelObject; } }

        //ページ内のアイテムを追加するContent
        [SerializeField]
        private GameObject _cellContentObject;
        protected virtual GameObject cellContentObject { get { return this._cellContentObject; } }

        //テーブル要素
        [SerializeField]
        private SceneDebugTableCell _tableCell;
        protected virtual SceneDebugTableCell tableCell { get { return this._tableCell; } }

        //一番親のCanvas
        [SerializeField]
        private Canvas _rootCanvas;
        protected virtual Canvas rootCanvas { get { return this._rootCanvas; } }

        //現在選択しているアイテム（ページ無しのindex）
        private int _selectIndex;
        /// <summary>
        /// An overall index, not a position within the page. ChangeSelecting keeps it inside the
        /// current page's range, so changing the page can move the selection.
        /// </summary>
        public virtual int selectIndex
        {
            get { return this._selectIndex; }
            protected set { this._selectIndex = value; }
        }

        //現在のページ数
        [SerializeField]
        private Text _stateText;
        public virtual Text stateText
        {
            get { return this._stateText; }
            protected set { this._stateText = value; }
        }

        //ページ数を増やすボタン
        [SerializeField]
        private Button _countUpButton;
        public virtual Button countUpButton
        {
            get { return this._countUpButton; }
            protected set { this._countUpButton = value; }
        }

        //ページ数を減らすボタン
        [SerializeField]
        private Button _countDownButton;
        public virtual Button countDownButton
        {
            get { return this._countDownButton; }
            protected set { this._countDownButton = value; }
        }

        //ページ内に登録する数
        [SerializeField]
        private int _countInPage = 10;
        /// <summary>
        /// The number of rows per page; it must be nonzero because SetListElements divides by it.
        /// </summary>
        public virtual int countInPage
        {
            get { return this._countInPage; }
            set { this._countInPage = value; }
        }

        //全要素数
        private int _countElements;
        public virtual int countElements
        {
            get { return this._countElements; }
            protected set { this._countElements = value; }
        }

        //現在のページ番号
        private int _currentPageIndex;
        public virtual int currentPageIndex
        {
            get { return this._currentPageIndex; }
            protected set { this._currentPageIndex = value; }
        }

        //最小ページ番号
        private int _minPageIndex;
        /// <summary>
        /// Stays 0 unless a subclass sets it, so MovePrev stops at page 0.
        /// </summary>
        protected virtual int minPageIndex { get { return this._minPageIndex; } set { this._minPageIndex = value; } }

        //最大ページ番号
        private int _maxPageIndex;
        protected virtual int maxPageIndex { get { return this._maxPageIndex; } set { this._maxPageIndex = value; } }

        //ページ変更時の増減値
        private int _pageChangeValue = 1;
        protected virtual int pageChangeValue { get { return this._pageChangeValue; } set { this._pageChangeValue = value; } }

        protected virtual void Awake()
        {
            this.showButton.onClick.AddListener(this.OnSelectShow);
            this.closeButton.onClick.AddListener(this.OnSelectClose);
        }

        protected virtual void Start()
        {
            // Copies the menu item title into the list panel heading.
            this.listTitle.text = this.title;
        }

        public virtual void SetListElementsInternal<CellT>(Action<int, CellT> dst, int startIndex, int selectedIndex = 0) where CellT : SceneDebugTableCell
        {
            // Removes the old cells before this page's cells are created, so the child scan in
            // ChangeSelecting sees only this page's cells.
            this.cellContentObject.DestroyAllChildrenWithImmediate();

            //ページの開始 / 終了位置を修正
            var startLocalIndex = this.currentPageIndex * this.countInPage;
            // Page bounds are overall indexes: with 10 per page and 25 elements, page 2 covers 20
            // to 24 because its end is clamped from 30 to 25.
            var endLocalIndex = (this.currentPageIndex + 1) * this.countInPage;
            if (endLocalIndex > this.countElements) { endLocalIndex = this.countElements; }

            //リストのカウントを最大値まで回す
            for (var tableIndex = startLocalIndex; tableIndex < endLocalIndex; ++tableIndex)
            {
                // Each cell is a copy of the template. dst fills it before its index is assigned,
                // so dst must use its index argument rather than cell.index.
                var cell = SolnemexBehaviour.Util.InstantiateUI<CellT>(this.tableCell.gameObject);
                dst(tableIndex, cell);
                cell.index = tableIndex;
                cell.SelectedEvent += this.OnSelectCell;
                // Passing false keeps the cell's local layout rather than its world position.
                cell.transform.SetParent(this.cellContentObject.transform, false);
            }

            // selectedIndex is clamped into this page inside ChangeSelecting.
            this.ChangeSelecting(selectedIndex);
        }

        public virtual void SetListElements<CellT>(Action<int, CellT> dst, int elementCount, int pageEelementCount = 10, int selectedIndex = 0) where CellT : SceneDebugTableCell
        {
            // Replaces the page size and the element count; pageEelementCount must be nonzero.
            this.countInPage = pageEelementCount;
            this.countElements = elementCount;
            // Integer division: 25 elements at 10 per page gives 2, so the pages are 0 to 2.
            this.maxPageIndex = this.countElements / this.countInPage;

            // currentPageIndex is not reset, so a new list opens on the page last shown,
            // clamped to the new last page.
            if (this.currentPageIndex > this.maxPageIndex) { this.currentPageIndex = this.maxPageIndex; this.UpdateStateText(); }
            this.SetListElementsInternal(dst, 0, selectedIndex);
        }

        public virtual void MoveNext<CellT>(Action<int, CellT> dst) where CellT : SceneDebugTableCell
        {
            // Steps by pageChangeValue, which is 1 by default, and stops at maxPageIndex. The
            // stored selectIndex is then pulled onto the new page.
            this.currentPageIndex += this.pageChangeValue;
            if (this.currentPageIndex > this.maxPageIndex) { this.currentPageIndex = this.maxPageIndex; }
            this.UpdateStateText();

            this.SetListElementsInternal(dst, 0, this.selectIndex);
        }

        public virtual void MovePrev<CellT>(Action<int, CellT> dst) where CellT : SceneDebugTableCell
        {
            // Steps back by pageChangeValue and stops at minPageIndex, then rebuilds the page in
            // the same way as MoveNext.
            this.currentPageIndex -= this.pageChangeValue;
            if (this.currentPageIndex < this.minPageIndex) { this.currentPageIndex = this.minPageIndex; }
            this.UpdateStateText();

            this.SetListElementsInternal(dst, 0, this.selectIndex);
        }

        private void ChangeSelecting(int selectIndex)
        {
            //ページの開始 / 終了位置を修正
            var startLocalIndex = this.currentPageIndex * this.countInPage;
            var endLocalIndex = (this.currentPageIndex + 1) * this.countInPage;
            if (endLocalIndex > this.countElements) { endLocalIndex = this.countElements; }

            //現在選択しているアイテムのインデックスをチェック
            if (selectIndex < startLocalIndex) { selectIndex = startLocalIndex; }
            // Example: on page 1 with 10 per page the range is 10 to 19, so a stored 3 becomes 10
            // and a stored 25 becomes 19. On an empty page the end equals the start, which leaves
            // the start minus 1.
            if (selectIndex >= endLocalIndex) { selectIndex = endLocalIndex - 1; }
            this.selectIndex = selectIndex;


            {
                // Every child is re-activated and marked selected only if its overall index
                // matches; the selected child's text becomes the label.
                var childObjectList = SolnemexBehaviour.Util.GetChildrenTry(this.cellContentObject);
                for (var childIndex = 0; childIndex < childObjectList.Length; ++childIndex)
                {
                    var childObject = childObjectList[childIndex];
                    childObject.SetActive(true);

                    //選択状態をインデックスで変更
                    var cell = SolnemexBehaviour.Util.GetComponent<SceneDebugTableCell>(childObject);
                    cell.isSelecting = cell.index == this.selectIndex;
                    if (cell.isSelecting) { this.selectItemTitle.text = cell.text; }
                }
            }
        }

        protected virtual void OnSelectCell(SceneDebugTableCell cell)
        {
            // Sets the label first, lets ChangeSelecting mark the chosen cell, and then closes the
            // panel.
            this.selectItemTitle.text = cell.text;
            this.ChangeSelecting(cell.index);
            this.OnSelectClose();
        }

        protected virtual void OnSelectShow()
        {
            // Moves the panel under the root canvas before it is shown. OnSelectClose hides it
            // before moving it back under this item.
            this.listPanelObject.transform.SetParent(this.rootCanvas.transform, false);
            this.listPanelObject.SetActive(true);
        }

        protected virtual void OnSelectClose()
        {
            this.listPanelObject.SetActive(false);
            this.listPanelObject.transform.SetParent(this.transform, false);
        }

        //表示更新
        protected virtual void UpdateStateText()
        {
            // Shows the zero-based page index, so the first page reads 0.
            this.stateText.text = this.currentPageIndex.ToString();
        }
    }
}
