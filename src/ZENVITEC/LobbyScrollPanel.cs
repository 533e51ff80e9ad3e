/*
 * Instantiates the lobby's scrolling panel prefab under a parent and gives access to its scroll
 * view and its named child areas. Each accessor looks its child up by name on first use and caches
 * it, repeating the lookup whenever the cached value tests as null. The deck sub-areas are
 * searched under DeckArea, which is itself searched under the scroll view's content, so reading
 * any of them resolves the whole chain first.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC
{
    public class LobbyScrollPanel : SolnemexBehaviour
    {
        /// <summary>
        /// Builds a new panel from the lobby scroll panel resource, placed under the given parent.
        /// </summary>
        public static LobbyScrollPanel Create(Transform parent)
        => Util.InstantiateUI<LobbyScrollPanel>(Environment.Resource.LobbyScrollPanel, parent);

        /// <summary>
        /// Backing cache for ScrollRect; read the property instead, since this stays null until the
        /// first lookup.
        /// </summary>
        private ScrollPanelController ScrollController;
        /// <sumarry>
        /// ScrollView
        /// </sumarry>
        public ScrollPanelController ScrollRect => ScrollController.IsNull() ?
                                                   ScrollController = Util.FindReference<ScrollPanelController>(this.gameObject, "ScrollView") :
                                                   ScrollController;

        /// <summary>
        /// Searched under the scroll content rather than under this object, so the ScrollView child
        /// must be found before the first read.
        /// </summary>
        private Transform deckArea;
        /// <sumarry>
        /// DeckArea
        /// </sumarry>
        public Transform DeckArea => deckArea.IsNull() ?
                                     deckArea = Util.FindReference(ScrollRect.content.gameObject, "DeckArea").transform :
                                     deckArea;

        private Transform battleArea;
        /// <sumarry>
        /// BattleArea
        /// </sumarry>
        public Transform BattleArea => battleArea.IsNull() ?
                                       battleArea = Util.FindReference(ScrollRect.content.gameObject, "BattleArea").transform :
                                       battleArea;
        private Transform friendArea;
        /// <sumarry>
        /// FriendArea
        /// </sumarry>
        public Transform FriendArea => friendArea.IsNull() ?
                                       friendArea = Util.FindReference(ScrollRect.content.gameObject, "FriendArea").transform :
                                       friendArea;
        /// <summary>
        /// Searched under DeckArea by the shorter name MenuArea; the first read also resolves
        /// DeckArea and the scroll view.
        /// </summary>
        private Transform deckMenuArea;
        /// <sumarry>
        /// DeckMenuArea
        /// </sumarry>
        public Transform DeckMenuArea => deckMenuArea.IsNull() ?
                                         deckMenuArea = Util.FindReference(DeckArea, "MenuArea").transform :
                                         deckMenuArea;
        private Transform deckStatusArea;
        /// <sumarry>
        /// DeckStatusArea
        /// </sumarry>
        public Transform DeckStatusArea => deckStatusArea.IsNull() ?
                                           deckStatusArea = Util.FindReference(DeckArea, "StatusArea").transform :
                                           deckStatusArea;
        /// <summary>
        /// Despite its general name, this is searched under DeckArea, like the other deck
        /// sub-areas.
        /// </summary>
        private Transform otherArea;
        /// <sumarry>
        /// OtherArea
        /// </sumarry>
        public Transform OtherArea => otherArea.IsNull() ?
                                        otherArea = Util.FindReference(DeckArea, "OtherArea").transform :
                                        otherArea;
    }
}
