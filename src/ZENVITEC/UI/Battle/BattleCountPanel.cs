/*
 * Shows one of the READY, FIGHT or FINISH banners for one second at a time. Every Disp call stops
 * the previous display coroutine, and DispTask hides all three before showing its target, so at
 * most one banner is visible.
 */
using Solnemex.Extension.Standard;
using Solnemex;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace ZENVITEC.UI.Battle
{
    // スタートとフィニッシュの画像表示用．
    public class BattleCountPanel : SolnemexBehaviour
    {
        // READY/FIGHT/FINISH
        [SerializeField]
        private GameObject _readyObj = null;
        [SerializeField]
        private GameObject _fightObj = null;
        [SerializeField]
        private GameObject _finishObj = null;

        protected GameObject readyObj
        {
            get
            {
                return _readyObj;
            }
        }

        protected GameObject fightObj
        {
            get
            {
                return _fightObj;
            }
        }

        protected GameObject finishObj
        {
            get
            {
                return _finishObj;
            }
        }

        protected Coroutine dispCoroutine { get; set; }

        /// <summary>
        /// All banners start hidden, and dispCoroutine starts null, so the first Disp has nothing
        /// to stop.
        /// </summary>
        protected virtual void Awake()
        {
            dispCoroutine = null;
            AllClose();
        }

        protected virtual void AllClose()
        {
            readyObj.SetActive(false);
            fightObj.SetActive(false);
            finishObj.SetActive(false);
        }

        public virtual void DispReady()
        {
            Disp(readyObj, 1);
        }

        public virtual void DispFight()
        {
            Disp(fightObj, 1);
        }

        public virtual void DispFinish()
        {
            Disp(finishObj, 1);
        }


        protected virtual void Disp(GameObject target, float time)
        {
            // A stopped DispTask never reaches its SetActive(false), which is why DispTask begins
            // with AllClose. For example, DispFight 0.4 s after DispReady hides READY and shows
            // FIGHT for a full second.
            if (!dispCoroutine.IsNull())
            {
                StopCoroutine(dispCoroutine);
                dispCoroutine = null;
            }
            dispCoroutine = StartCoroutine(DispTask(target, time));
        }

        protected virtual IEnumerator DispTask(GameObject target, float time)
        {
            AllClose();
            target.SetActive(true);
            yield return new WaitForSecondsRealTime(time);
            target.SetActive(false);
        }
    }
}
