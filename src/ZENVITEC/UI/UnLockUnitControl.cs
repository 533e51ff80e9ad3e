/*
 * Keeps a set of UnLockCollection unit items under a parent RectTransform matched to a requested
 * count. The sync logic is the same as the magic-card menu: surplus items are destroyed from the
 * end of the list, and missing ones are created and appended. New items get Innitialize(true).
 */
using UnityEngine;
using System.Collections.Generic;

using ZENVITEC.Context;
using ZENVITEC.Unit;

namespace ZENVITEC.UI
{
	public class UnLockUnitControl
	{
		private RectTransform parent;
		/// <summary>
		/// Kept between calls, so each update changes only the difference in count.
		/// </summary>
		private List<UnLockCollection> unLockUnitList = new List<UnLockCollection>();
		
		public RectTransform Parent
		{
			set{ parent = value; }
		}
		
		public static UnLockUnitControl Create( RectTransform parent )
		{
			var newSelf = new UnLockUnitControl();
			newSelf.Parent = parent;
			
			return newSelf;
		}

		public void UpdateUnLockUnitData( int unLockNum )
		{
			UnLockUnitControlContext.UpdateUnLockUnitList( unLockUnitList , unLockNum , parent );
		}
		
		protected abstract class UnLockUnitControlContext : ContextAbstract
		{
			public static void UpdateUnLockUnitList( List<UnLockCollection> unLockUnitList , int unLockUnitNum , RectTransform parent )
			{
				if( unLockUnitList.Count == unLockUnitNum )
				{
					//何も差し込まない
					return;
				}
				else
				{
					if( unLockUnitList.Count > unLockUnitNum )
					{
						int removeUnitNum = unLockUnitList.Count - unLockUnitNum;
						// Example: 4 items and a target of 1 destroys indices 1 to 3, then
						// RemoveRange(1, 3); null entries are removed without Destroy.
						for( int i = unLockUnitNum; i < unLockUnitList.Count ; ++i )
						{
							if( unLockUnitList[i] != null )
							{
								UnityEngine.Object.Destroy( unLockUnitList[i].gameObject );
							}
						}
						unLockUnitList.RemoveRange( unLockUnitNum , removeUnitNum );
					}
					else if( unLockUnitList.Count < unLockUnitNum )
					{
						// Example: 2 items and a target of 5 creates 3 new items under parent.
						int addUnitNum = unLockUnitNum - unLockUnitList.Count;
						for( int i = 0; i < addUnitNum ; ++i )
						{
							UnLockCollection newUnit = Util.InstantiateUI<UnLockCollection>( Environment.Resource.LobbyUnLockUnit , parent );
							// true is the unit setting; the magic-card menu passes false to the
							// same method.
							newUnit.Innitialize( true );
							unLockUnitList.Add( newUnit );
						}
					}
				}
			}
		}
	}
}
