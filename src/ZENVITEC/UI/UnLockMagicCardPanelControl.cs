/*
 * Drives the magic-card slot unlock dialog for both screen orientations at once. LandscapeMenu and
 * PortraitMenu look up their UnLockMagicCardPanel from the orientation prefab objects on first use
 * and cache it. Initialize stores the slot index and, for each panel, adds button listeners,
 * resets the cost text and shows the locked frame. ChangeUnLock then shows the unlocked frame
 * instead. Button clicks only raise events on lobbyDataManager, and OK passes the slot index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Solnemex;
using Solnemex.UI;
using DesignScriptEditor;
using Solnemex.Extension.Standard;

using ZENVITEC.UI;
using ZENVITEC.Context;
using ZENVITEC.Unit;

namespace ZENVITEC.UI
{
	/// <summary>
	/// パネルを扱います
	/// </summary>
	public class UnLockMagicCardPanelControl : UIVariablePanel , IDesignScript
	{
		/// <summary>
		/// The OK listener reads this when clicked, not when added, so changing it after Initialize
		/// changes which slot is requested.
		/// </summary>
		public int SlotIdx{ get; set; }
		private L10NString okButtonLocalize;
		private L10NString cancelButtonLocalize;
		private L10NString lockDescLocalize;
		private L10NString unlockDescLocalize;
		private UnLockMagicCardPanel menuLandScape;
		public UnLockMagicCardPanel LandscapeMenu
		{
			get
			{
				// The lookup runs only while the cache is null by IsNull; a null result is stored
				// as null, so the next access searches again.
				UnLockMagicCardPanel checkMenu = menuLandScape;
				if( checkMenu.IsNull() )
				{
					menuLandScape = checkMenu = SolnemexBehaviour.Util.FindReference<UnLockMagicCardPanel>( landscapePrefabObject );
				}
				return checkMenu;
			}
		}
		private UnLockMagicCardPanel menuPortrait;
		public UnLockMagicCardPanel PortraitMenu
		{
			get
			{
				// Same lazy lookup as LandscapeMenu, using the portrait prefab object.
				UnLockMagicCardPanel checkMenu = menuPortrait;
				if( checkMenu.IsNull() )
				{
					menuPortrait = checkMenu = SolnemexBehaviour.Util.FindReference<UnLockMagicCardPanel>( portraitPrefabObject );
				}
				return checkMenu;
			}
		}
		
		public void Initialize( int slotIdx )
		{
			SlotIdx = slotIdx;
			
			// Both panels share this control, so OK on either orientation requests the same
			// SlotIdx. Listeners are added, not replaced, so a second Initialize call makes each
			// click raise its event twice.
			InternalContext.Initialize( this , LandscapeMenu );
			InternalContext.Initialize( this , PortraitMenu );
		}
		
		public void ChangeUnLock()
		{
			// Both panels change together, so the unlocked state shows in either orientation.
			InternalContext.ChangeUnlock( LandscapeMenu );
			InternalContext.ChangeUnlock( PortraitMenu );
		}
		
		private void InitializeText()
		{
			// Each handler writes to both orientation panels through the lazy getters. Assigning
			// an L10NString to Text.text relies on its conversion to string.
			okButtonLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString( "OK" );
			okButtonLocalize.onStringChanged += () => 
			{
				LandscapeMenu.lockOkText.text = okButtonLocalize;
				LandscapeMenu.unlockOkText.text = okButtonLocalize;
				PortraitMenu.lockOkText.text = okButtonLocalize;
				PortraitMenu.unlockOkText.text = okButtonLocalize;
			};
			cancelButtonLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString( "キャンセル" );
			cancelButtonLocalize.onStringChanged += () => 
			{
				LandscapeMenu.cancelText.text = cancelButtonLocalize;
				PortraitMenu.cancelText.text = cancelButtonLocalize;
			};
			lockDescLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString( "マジックカード枠を魔石で開放します" );
			lockDescLocalize.onStringChanged += () => 
			{
				LandscapeMenu.lockDescriptionText.text = lockDescLocalize;
				PortraitMenu.lockDescriptionText.text = lockDescLocalize;
			};
			unlockDescLocalize = SolnemexSingletonBehaviour<SystemManager>.instance.localizeManager.LocalizeString( "マジックカード枠が開放されました" );
			unlockDescLocalize.onStringChanged += () => 
			{
				LandscapeMenu.unlockDescriptionText.text = unlockDescLocalize;
				PortraitMenu.unlockDescriptionText.text = unlockDescLocalize;
			};
		}
		
		protected abstract class InternalContext : LobbyContextAbstract
		{
			public static void Initialize( UnLockMagicCardPanelControl control , UnLockMagicCardPanel panel )
			{
				// Order: listeners first, then the cost text, then the frames, leaving the locked
				// frame visible and the unlocked one hidden.
				AddEvent( control , panel );
				InitializeText( panel );
				panel.unLockFrame.SetActive( false );
				panel.lockFrame.SetActive( true );
			}
			
			public static void InitializeText( UnLockMagicCardPanel panel )
			{
				panel.gem.text = "0";
			}
			
			public static void AddEvent( UnLockMagicCardPanelControl control , UnLockMagicCardPanel panel )
			{
				// Every cancel button raises the same event as the return button.
				for( int i = 0 ; i < panel.cancelButton.Length ; ++i )
				{
					panel.cancelButton[i].onClick.AddListener(
						() => 
						{
							lobbyDataManager.onClickOpenMagicSlot_ToMagicMenu.Invoke();
						}
					);
				}
				
				panel.returnButton.onClick.AddListener(
					() => 
					{
						lobbyDataManager.onClickOpenMagicSlot_ToMagicMenu.Invoke();
					}
				);
				
				panel.okButton.onClick.AddListener(
					() => 
					{
						// Passes the slot index as it stands at click time.
						lobbyDataManager.onClickOpenMagicSlot_OpenSlot.Invoke( control.SlotIdx );
					}
				);
			}
			
			/// <summary>
			/// Changes the unlock.
			/// </summary>
			public static void ChangeUnlock( UnLockMagicCardPanel panel )
			{
				// Reverses the frame state that Initialize sets.
				panel.unLockFrame.SetActive( true );
				panel.lockFrame.SetActive( false );
			}
		}
	}
}
