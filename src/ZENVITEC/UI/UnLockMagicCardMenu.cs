/*
 * Keeps a set of UnLockCollection items under a parent RectTransform matched to a requested count.
 * Create stores the parent. Each UpdateUnLockMagicData call passes the owned list, the count and
 * the parent to the nested context, which destroys surplus items from the end of the list or
 * creates new ones until the list length equals the count. The list lasts between calls, so each
 * call changes only the difference.
 */
using UnityEngine;
using System.Collections.Generic;

using ZENVITEC.Context;
using ZENVITEC.Unit;

namespace ZENVITEC.UI
{
	public class UnLockMagicCardMenu
	{
		private RectTransform parent;
		/// <summary>
		/// Count is the number of items now under the parent; only UpdateUnLockMagicCardList adds
		/// to it or removes from it.
		/// </summary>
		private List<UnLockCollection> unLockMagicList = new List<UnLockCollection>();
		
		public RectTransform Parent
		{
			set{ parent = value; }
		}
		
		public static UnLockMagicCardMenu Create( RectTransform parent )
		{
			var newSelf = new UnLockMagicCardMenu();
			newSelf.Parent = parent;
			
			return newSelf;
		}

		public void UpdateUnLockMagicData( int unLockNum )
		{
			UnLockMagicCardMenuContext.UpdateUnLockMagicCardList( unLockMagicList , unLockNum , parent );
		}
		
		protected abstract class UnLockMagicCardMenuContext : ContextAbstract
		{
			public static void UpdateUnLockMagicCardList( List<UnLockCollection> unLockMagicCardList , int unLockMagicCardNum , RectTransform parent )
			{
				// Already at the target size, so nothing is created or destroyed.
				if( unLockMagicCardList.Count == unLockMagicCardNum )
				{
					return;
				}
				else
				{
					if( unLockMagicCardList.Count > unLockMagicCardNum )
					{
						// Example: 5 items and a target of 2 gives 3 to remove; the loop destroys
						// indices 2, 3 and 4, then RemoveRange(2, 3) drops them.
						int removeMagicCardNum = unLockMagicCardList.Count - unLockMagicCardNum;
						for( int i = unLockMagicCardNum; i < unLockMagicCardList.Count ; ++i )
						{
							// Null entries skip Destroy but are still removed by the RemoveRange
							// below.
							if( unLockMagicCardList[i] != null )
							{
								GameObject.Destroy( unLockMagicCardList[i].gameObject );
							}
						}
						// Removal comes after the loop so the indices stay valid while the objects
						// are destroyed.
						unLockMagicCardList.RemoveRange( unLockMagicCardNum , removeMagicCardNum );
					}
					else if( unLockMagicCardList.Count < unLockMagicCardNum )
					{
						int addMagicCardNum = unLockMagicCardNum - unLockMagicCardList.Count;
						for( int i = 0; i < addMagicCardNum ; ++i )
						{
							// New items are appended at the end under parent, so parent must be
							// set before the list grows; Innitialize(false) is the magic-card
							// setting.
							UnLockCollection newMagicCard = Util.InstantiateUI<UnLockCollection>( Environment.Resource.LobbyUnLockUnit , parent );
							newMagicCard.Innitialize( false );
							unLockMagicCardList.Add( newMagicCard );
						}
					}
				}
			}
		}
	}
}
