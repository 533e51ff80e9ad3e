/*
 * Holds the Inspector-assigned references for the unit collection screen: the unit total text, a
 * sort button with its label, a scroll view with a redirector, separate areas for collected and
 * locked units, a grid layout, a cancel button and titles. Each member pairs a serialized private
 * field with a virtual property so other code can read or replace the reference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Solnemex;
using Solnemex.Extension.Standard;
using Solnemex.UI;
using DesignScriptEditor;

using ZENVITEC.Context;

namespace ZENVITEC.UI
{
	/// <summary>
	/// <para>パネルデータを扱います</para>
	/// </summary>
	public class UnitCollectionMenu : SolnemexBehaviour , IDesignScript
	{
		[SerializeField]
		private Text _totalUnitNumber;
		public virtual Text totalUnitNumber{ get{ return _totalUnitNumber; }set{ _totalUnitNumber = value; } }
		
		[SerializeField]
		private Button _sortButton;
		public virtual Button sortButton{ get{ return _sortButton; }set{ _sortButton = value; } }
		
		[SerializeField]
		private Text _sortText;
		public virtual Text sortText{ get{ return _sortText; }set{ _sortText = value; } }
		
		[SerializeField]
		private ScrollRect _scrollRect;
		/// <summary>
		/// The ScrollRect and the ScrollRectRedirector are assigned separately so that each can be
		/// reached on its own.
		/// </summary>
		public virtual ScrollRect scrollRect{ get{ return _scrollRect; }set{ _scrollRect = value; } }
		[SerializeField]
		private ScrollRectRedirector _scrollRectRedirector;
		public virtual ScrollRectRedirector scrollRectRedirector{ get{ return _scrollRectRedirector; }set{ _scrollRectRedirector = value; } }
		/// <summary>
		/// collectionAreaRect and unLockAreaRect are separate containers, so collected and locked
		/// entries can be laid out apart.
		/// </summary>
		[SerializeField]
		private RectTransform _collectionAreaRect;
		public virtual RectTransform collectionAreaRect{ get{ return _collectionAreaRect; }set{ _collectionAreaRect = value; } }
		[SerializeField]
		private RectTransform _unLockAreaRect;
		public virtual RectTransform unLockAreaRect{ get{ return _unLockAreaRect; }set{ _unLockAreaRect = value; } }
		[SerializeField]
		private Button _cancelButton;
		public virtual Button cancelButton{ get{ return _cancelButton; }set{ _cancelButton = value; } }
		[SerializeField]
		private Text _unitCollectionText;
		public virtual Text unitCollectionText{ get{ return _unitCollectionText; }set{ _unitCollectionText = value; } }
		[SerializeField]
		private Text _lockText;
		public virtual Text lockText{ get{ return _lockText; }set{ _lockText = value; } }
		/// <summary>
		/// Grid that arranges the entries inside the collection area.
		/// </summary>
		[SerializeField]
		private GridLayoutGroup _collectionGridLayoutGroup;
		public virtual GridLayoutGroup collectionGridLayoutGroup{ get{ return _collectionGridLayoutGroup; }set{ _collectionGridLayoutGroup = value; } }
	}
}
