using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using Solnemex.Extension.Standard;

namespace Solnemex.UI
{
	/// <summary>
	/// Layout element.
	/// </summary>
	[AddComponentMenu("Solnemex/UI/LayoutElement")]
	public class UILayoutElement : LayoutElement
	{
		/// <summary>
		/// 対象トランスフォーム
		/// </summary>
		[SerializeField] private RectTransform _targetTransform;
		/// <summary>
		/// 高さ基準フラグ
		/// </summary>
		[SerializeField] private bool isHeightRatio;
		/// <summary>
		/// 幅基準フラグ
		/// </summary>
		[SerializeField] private bool isWidthRatio;

		/// <summary>
		/// 対象トランスフォーム.
		/// </summary>
		public virtual RectTransform targetTransform
		{
			// When no target is set, ratios are taken from the parent's rect, or from this element's own rect when it has no parent.
			get { return _targetTransform.IsNull() ? (transform.parent as RectTransform) ?? transform as RectTransform : _targetTransform; }
			set { _targetTransform = value; }
		}
		/// <summary>
		/// 高さを割合で指定するかどうか.
		/// </summary>
		public virtual bool IsHeightRatio
		{
			get { return isHeightRatio; }
			set
			{
				// Layout is marked dirty only on a real change, which avoids rebuild loops when
				// the same value is set each frame.
				if(isHeightRatio != value)
				{
					isHeightRatio = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// 幅を割合で指定するかどうか.
		/// </summary>
		public virtual bool IsWidthRatio
		{
			get { return isWidthRatio; }
			set
			{
				if(isWidthRatio != value)
				{
					isWidthRatio = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// レイアウト制御で指定されない時の最小の高さ.
		/// </summary>
		public virtual float _minHeight { get { return base.minHeight; } }
		/// <summary>
		/// With the ratio flag on, the stored value is a share of the target's height; 0.5 on a 400
		/// high target gives 200. Negative values keep their meaning of "unset" and pass through
		/// unscaled.
		/// </summary>
		public override float minHeight
		{
			get { return (IsHeightRatio && 0 <= base.minHeight) ? targetTransform.rect.height * base.minHeight : base.minHeight; }
			set { base.minHeight = value; }
		}
		/// <summary>
		/// レイアウト制御で指定されない時の最小の幅.
		/// </summary>
		public virtual float _minWidth { get { return base.minWidth; } }
		/// <summary>
		/// Same rule as minHeight, using the target's width.
		/// </summary>
		public override float minWidth
		{
			get { return (IsWidthRatio && 0 <= base.minWidth) ? targetTransform.rect.width * base.minWidth : base.minWidth; }
			set { base.minWidth = value; }
		}
		/// <summary>
		/// 加工されてない要素の優先高さ.
		/// </summary>
		public virtual float _preferredHeight { get { return base.preferredHeight; } }
		/// <summary>
		/// Same ratio rule as minHeight. The _preferredHeight getter exposes the raw stored share.
		/// </summary>
		public override float preferredHeight
		{
			get { return (IsHeightRatio && 0 <= base.preferredHeight) ? targetTransform.rect.height * base.preferredHeight : base.preferredHeight; }
			set { base.preferredHeight = value; }
		}
		/// <summary>
		///  加工されてない要素の優先幅.
		/// </summary>
		public virtual float _preferredWidth { get { return base.preferredWidth; } }
		/// <summary>
		/// Same ratio rule as minWidth.
		/// </summary>
		public override float preferredWidth
		{
			get { return (IsWidthRatio && 0 <= base.preferredWidth) ? targetTransform.rect.width * base.preferredWidth : base.preferredWidth; }
			set { base.preferredWidth = value; }
		}
	}
}
