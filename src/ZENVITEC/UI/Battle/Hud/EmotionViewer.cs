using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVITEC.UI.Battle.Hud
{
    /// <summary>
    /// エモーション表示
    /// Shows the stamp the player sent and the one the opponent sent, each while stampData holds
    /// it. A stamp whose time ran out is set back to null there, which hides it here.
    /// </summary>
    public class EmotionViewer : Solnemex.SolnemexBehaviour
    {
        [SerializeField]
        GameObject _playerStampObj;
        [SerializeField]
        Image _playerStampImage;
        [SerializeField]
        GameObject _opponentStampObj;
        [SerializeField]
        Image _opponentStampImage;

        public GameObject playerStampObj
        {
            get { return _playerStampObj; }
        }

        public Image playerStampImage
        {
            get { return _playerStampImage; }
        }

        public GameObject opponentStampObj
        {
            get { return _opponentStampObj; }
        }

        public Image opponentStampImage
        {
            get { return _opponentStampImage; }
        }

        /// <summary>
        /// Shows the stamps on display now, then follows their changes. Calling it twice adds each
        /// listener twice.
        /// </summary>
        public void Initialize()
        {
            StampData stampData = BattleSceneManager.instance.battleGameDataManager.stampData;

            UpdatePlayerStamp(stampData.playerDispStamp);
            UpdateOpponentStamp(stampData.opponentDispStamp);

            stampData.onPlayerStampUpdate.AddListener(UpdatePlayerStamp);
            stampData.onOpponentStampUpdate.AddListener(UpdateOpponentStamp);
        }

        protected void UpdatePlayerStamp(StampData.DispStampInfo info)
        {
            InternalContext.DispStamp(playerStampObj, playerStampImage, info);
        }

        protected void UpdateOpponentStamp(StampData.DispStampInfo info)
        {
            InternalContext.DispStamp(opponentStampObj, opponentStampImage, info);
        }

        /// <summary>
        /// スタンプ画像を読み込む
        /// The image comes from the stamp master's path; an unknown stamp id leaves the sprite as
        /// it was.
        /// </summary>
        public static void LoadStampSprite(Image image, int stampId)
        {
            InternalContext.LoadStampSprite(image, stampId);
        }

        protected abstract class InternalContext : Context.BattleContextAbstract
        {
            public static void DispStamp(GameObject stampObj, Image stampImage, StampData.DispStampInfo info)
            {
                if (info.IsNull())
                {
                    stampObj.SetActive(false);
                    return;
                }

                stampObj.SetActive(true);
                LoadStampSprite(stampImage, info.stampId);
            }

            public static void LoadStampSprite(Image image, int stampId)
            {
                Data.ChatStanp stamp = masterDataManager.chatStanp.Find(stampId);
                if (stamp.IsNull())
                {
                    return;
                }

                // The sprite arrives through a callback, so the image may be gone by then.
                Context.Load.LoadSpriteFromLocalResource((spr) =>
                {
                    if (!image.IsNull())
                    {
                        image.sprite = spr;
                    }
                }, stamp.stanp_path);
            }
        }
    }
}
