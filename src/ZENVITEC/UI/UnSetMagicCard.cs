/*
 * Holds Inspector references for an empty magic-card slot: a button to set a card and an image
 * that marks selection, each a serialized field behind a virtual property.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Solnemex;
using Solnemex.Extension.Standard;
using DesignScriptEditor;

using ZENVITEC.Context;

namespace ZENVITEC.UI
{
	/// <summary>
	/// <para>パネルデータを扱います</para>
	/// </summary>
	public class UnSetMagicCard : SolnemexBehaviour , IDesignScript
	{
		[SerializeField]
		private Button _setButton;
		public virtual Button setButton{ get{ return _setButton; }set{ _setButton = value; } }
		[SerializeField]
		private Image _selectImage;
		public virtual Image selectImage{ get{ return _selectImage; }set{ _selectImage = value; } }
	}
}
