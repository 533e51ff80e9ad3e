/*
 * Sets the lobby background to the arena image for a given arena level, loaded asynchronously from
 * Resources. bgImage falls back to a lookup when no Image is serialized. Awake calls SetEvent,
 * which is empty here and can be overridden. SwitchBackground is a coroutine that the caller must
 * start.
 */
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace ZENVITEC.UI.LobbyMenu
{
    public class LobbyBackgound : SolnemexBehaviour
    {
        private const string BG_BASE_NAME = "Image/ArenaBackground/arena_bg_";
        [SerializeField]
        Image _bgImage = default;
        protected virtual Image bgImage
        {
            get
            {
                // The lookup runs only while the serialized field is null, and its result is
                // cached in that field.
                if(_bgImage.IsNull())
                {
                    _bgImage = Util.FindReference<Image>(this);
                }
                return _bgImage;
            }
        }

        protected virtual void Awake()
        {
            SetEvent();
        }

        protected virtual void SetEvent()
        {
        }

        protected virtual IEnumerator SwitchBackground(int arenaLv)
        {
            // The level is padded to two digits: 3 gives "arena_bg_03", 12 gives "arena_bg_12" and
            // 100 gives "arena_bg_100".
            var path = BG_BASE_NAME + arenaLv.ToString("00");
            var bgImageReq = Resources.LoadAsync<Sprite>(path);
            yield return bgImageReq;
            // If no sprite exists at the path, the current background is kept.
            if (bgImageReq.asset.IsNull())
            {
                yield break;
            }
            bgImage.sprite = bgImageReq.asset as Sprite;
        }
    }
}
