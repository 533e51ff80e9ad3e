/*
 * Builds a selectable list for a debug menu item from a cell template and shows it as a drop-down
 * panel. A caller passes SetListElements a callback that fills each new cell. The table then
 * numbers the cells, listens for their clicks and marks one as selected. The show button lifts the
 * list panel under the root canvas. Picking a cell records its position in selectIndex, copies its
 * text to selectItemTitle and puts the panel back under this object.
 */
using Solnemex;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.DebugScene
{
    public class SceneDebugTable : SceneDebugMenuItem
    {
        [SerializeField]
        private Text _listTitle;

        [SerializeField]
        private Text _selectItemTitle;

        [SerializeField]
        private Button _showButton;

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private GameObject _listPanelObject;

        [SerializeField]
        private GameObject _cellContentObject;

        [SerializeField]
        private SceneDebugTableCell _tableCell;

        [SerializeField]
        private Canvas _rootCanvas;

        protected virtual Text listTitle { get { return _listTitle; } }

        public virtual Text selectItemTitle { get { return _selectItemTitle; } }
        protected virtual Button showButton { get { return _showButton; } }
        protected virtual Button closeButton { get { return _closeButton; } }
        protected virtual GameObject listPanelObject { get { return _listPanelObject; } }
        protected virtual GameObject cellContentObject { get { return _cellContentObject; } }
        protected virtual SceneDebugTableCell tableCell { get { return _tableCell; } }

        protected virtual Canvas rootCanvas { get { return _rootCanvas; } }
        /// <summary>
        /// Position of the selected cell among the children of cellContentObject; it is written
        /// only through ChangeSelecting.
        /// </summary>
        public virtual int selectIndex { get; protected set; }

        // Use this for initialization
        protected virtual void Awake()
        {
            showButton.onClick.AddListener(OnSelectShow);
            closeButton.onClick.AddListener(OnSelectClose);
        }

        // Use this for initialization
        protected virtual void Start()
        {
            listTitle.text = title;
        }

        public virtual void SetListElements<CellT>(System.Action<int, CellT> dst, int elementCount, int selectedIndex = 0)
            where CellT : SceneDebugTableCell
        {
            SolnemexBehaviour.Util.DestroyAllChildren(cellContentObject, null);
            for (int i = 0; i < elementCount; i++)
            {
                var cell = SolnemexBehaviour.Util.InstantiateUI<CellT>(tableCell.gameObject, null, false);
                // The callback fills the new cell before the cell gets its index and click
                // handler. With elementCount 0 no cell is made.
                dst(i, cell);
                cell.index = i;
                cell.SelectedEvent += OnSelectCell;
                // Passing false keeps the cell's local layout values when it moves under the
                // content object.
                cell.transform.SetParent(cellContentObject.transform, false);
            }
            ChangeSelecting(selectedIndex);
        }

        private void ChangeSelecting(int selectIndex)
        {
            this.selectIndex = selectIndex;
            // Selection is decided by child order, not by cell.index. With three cells and
            // selectIndex 1, the second child is highlighted and its text is shown. An index
            // outside the range highlights nothing and leaves selectItemTitle as it was.
            var cells = SolnemexBehaviour.Util.GetChildrenTry(cellContentObject, null);
            for (int i = 0; i < cells.Length; i++)
            {
                var v = cells[i];
                v.SetActive(true);
                var cell = SolnemexBehaviour.Util.GetComponent<SceneDebugTableCell>(v, null);
                cell.isSelecting = (i == selectIndex);
                if (cell.isSelecting)
                {
                    selectItemTitle.text = cell.text;
                }
            }
        }

        protected virtual void OnSelectCell(SceneDebugTableCell cell)
        {
            selectItemTitle.text = cell.text;
            ChangeSelecting(cell.index);
            // Picking a cell also closes the list.
            OnSelectClose();
        }

        protected virtual void OnSelectShow()
        {
            // While it is open, the panel sits under the root canvas, so it is laid out there
            // rather than inside this menu item.
            listPanelObject.transform.SetParent(rootCanvas.transform, false);
            listPanelObject.SetActive(true);
        }

        protected virtual void OnSelectClose()
        {
            // The panel is hidden before it moves back under this object, which is the reverse of
            // the order in OnSelectShow.
            listPanelObject.SetActive(false);
            listPanelObject.transform.SetParent(this.transform, false);
        }
    }
}
