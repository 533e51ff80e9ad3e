/*
 * Exposes the owner MonoBehaviour's coroutine calls so that code without a MonoBehaviour of its
 * own can start and stop coroutines. Each coroutine runs on the owner and lives only as long as
 * the owner's GameObject stays active.
 */
using System;
using System.Collections;
using Solnemex.Extension.Standard;
using UnityEngine;

namespace ZENVITEC
{
    /// <summary>
    /// アプリケーションコルーチンスタブ
    /// </summary>
    [Serializable]
    public class CoroutineManager : AppManagerAbstract
    {
        public CoroutineManager(MonoBehaviour ownerBehaviour) : base(ownerBehaviour)
        {
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return ownerBehaviour.StartCoroutine(routine);
        }

        /// <summary>
        /// The string overloads start a method by name on the owner behaviour itself. Only
        /// coroutines started by name can be stopped with StopCoroutine(string).
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return ownerBehaviour.StartCoroutine(methodName);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return ownerBehaviour.StartCoroutine(methodName, value);
        }

        public void StopCoroutine(Coroutine routine)
        {
            ownerBehaviour.StopCoroutine(routine);
        }

        public void StopCoroutine(string methodName)
        {
            ownerBehaviour.StopCoroutine(methodName);
        }
    }
}
