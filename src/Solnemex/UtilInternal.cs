/*
 * Wraps Unity's scene-graph calls in null-tolerant helpers for finding children by name or
 * slash-style path, fetching and adding components, creating, instantiating and destroying
 * objects, and setting up uGUI rects. Most methods first resolve a target with GetChildTry, where
 * an empty name means obj itself. They then stop early, returning null, false or nothing, when
 * that target is missing. FindChildTry and FindComponentTry instead search the whole subtree
 * depth-first. FindReference picks between the direct and deep lookups by the name's first
 * character. UI creation falls back to the screen-space overlay canvas found by FindCanvas, which
 * is cached in canvasCache across calls.
 */
using UnityEngine;
using System;
using Solnemex.Extension.Standard;
using System.Linq;

namespace  Solnemex{
    public class UtilInternal : UtilAbstract {
        /// <summary>
        /// Last canvas chosen by FindCanvas, reused until a caller asks for a fresh search; it may
        /// hold null when no overlay canvas was found.
        /// </summary>
        private Canvas canvasCache;

        /// <summary>
        /// Direct lookup: a null or empty name yields obj itself, otherwise the name is handed to
        /// Transform.FindChild, which resolves it relative to obj's transform. A miss returns null
        /// instead of throwing.
        /// </summary>
        public override GameObject GetChildTry (GameObject obj, string name) {
            if (obj.IsNull ()) {
                return null;
            }
            if (name.IsNullOrEmpty ()) {
                return obj;
            }
            Transform target = obj.transform.FindChild (name);
            return target != null ? target.gameObject : null;
        }

        /// <summary>
        /// Depth-first search of obj's descendants for a name or path, checking each child before
        /// descending into it. The first match in sibling order wins. With isSelf set, obj itself
        /// is tested first, but only against the whole name string. The recursive calls pass false,
        /// so the starting object is never matched.
        /// </summary>
        public override GameObject FindChildTry (GameObject obj, string name, bool isSelf = false) {
            if (obj.IsNull ()) {
                return null;
            }
            if (name.IsNullOrEmpty ()) {
                return null;
            }
            if (isSelf && obj.name == name) {
                return obj;
            }
            GameObject target = null;
            // Splitting "Panel/Button" gives ["Panel", "Button"]; a name without the separator
            // gives one segment, so only the candidate's own name is compared.
            string[] findNames = name.Split (Config.pathSeparatorChar);
            for (int i = 0; i < obj.transform.childCount; i++) {
                GameObject child = obj.transform.GetChild (i).gameObject;
                GameObject findChild = child;
                bool isEqual = true;
                // Walks the path segments from last to first while climbing from the candidate
                // toward obj. With "A/B", a child named "B" matches only when its parent is named
                // "A". Each step reads transform.parent, and a path with more segments than the
                // child's depth above the scene root does not match.
                for (int j = findNames.Length - 1; j >= 0; j--) {
                    if (findChild.name != findNames[j]) {
                        isEqual = false;
                        break;
                    }
                    if (j == 0) {
                        break;
                    }
                    if (findChild.transform.parent == null) {
                        isEqual = false;
                        break;
                    }
                    findChild = findChild.transform.parent.gameObject;
                }
                // A child whose path does not match still has its own subtree searched, so a match
                // found deeper replaces the null target and ends the sibling loop below.
                if (isEqual) {
                    target = child;
                } else {
                    if (child.transform.childCount > 0) {
                        target = FindChildTry (child, name, false);
                    }
                }
                if (!target.IsNull ()) {
                    break;
                }
            }
            return target;
        }

        /// <summary>
        /// Returns a new array of the direct children of the resolved parent, in sibling order. It
        /// is a snapshot, so callers can destroy or reparent entries while iterating it.
        /// </summary>
        public override GameObject[] GetChildrenTry (GameObject obj, string name = null) {
            if (obj.IsNull ()) {
                return null;
            }
            GameObject parent = GetChildTry (obj, name);
            if (parent.IsNull ()) {
                return null;
            }
            GameObject[] childs = new GameObject[parent.transform.childCount];
            for (int i = 0; i < parent.transform.childCount; i++) {
                childs[i] = parent.transform.GetChild (i).gameObject;
            }
            return childs;
        }

        /// <summary>
        /// DetachChildren only unparents the direct children to the scene root; they stay alive and
        /// keep their world positions.
        /// </summary>
        public override void RemoveAllChildren (GameObject obj, string name = null) {
            GameObject parent = GetChildTry (obj, name);
            if (parent.IsNull ()) {
                return;
            }
            parent.transform.DetachChildren ();
        }

        /// <summary>
        /// Checks only the resolved object itself; components on its children or parents do not
        /// count.
        /// </summary>
        public override bool HasComponent (Type type, GameObject obj, string name = null) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return false;
            }
            Component component = child.GetComponent (type);
            return !component.IsNull ();
        }

        /// <summary>
        /// An empty name, or one starting with Config.pathSeparator, takes the direct GetChildTry
        /// path. Any other name triggers the deep FindChildTry search. For example "Icon" would be
        /// found anywhere below obj.
        /// </summary>
        public override GameObject FindReference (GameObject obj, string name = null) {
            return !name.IsNullOrEmpty () && !name.StartsWith (Config.pathSeparator) ? FindChildTry (obj, name) : GetChildTry (obj, name);
        }

        /// <summary>
        /// Same routing as the non-generic FindReference. When no T is found and isAutoAdd is true,
        /// the host object is resolved again by the same rule and T is added to it. A missing host
        /// still yields null.
        /// </summary>
        public override T FindReference<T> (GameObject obj, string name =null, bool isAutoAdd = true) {
            if(obj.IsNull()) {
                return null;
            }
            T t = !name.IsNullOrEmpty () && !name.StartsWith (Config.pathSeparator) ? FindComponentTry<T> (obj, name) : GetComponentTry<T> (obj, name);
            if (t.IsNull ()) {
                if (isAutoAdd) {
                    var hostObject = !name.IsNullOrEmpty () && !name.StartsWith (Config.pathSeparator) ? FindChildTry (obj, name) : GetChildTry (obj, name);
                    if (hostObject.IsNull ()) {
                        return null;
                    }
                    t = AddComponent<T> (hostObject);
                }
            }
            return t;
        }

        public override Component GetComponentTry (Type type, GameObject obj, string name = null) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            return child.GetComponent (type);
        }

        /// <summary>
        /// Mirrors FindChildTry's path matching, but a child counts only if it both matches the
        /// path and carries a component of the given type. A matching child without one still has
        /// its subtree searched. The type check uses GetComponent, so it looks at the child alone.
        /// </summary>
        public override Component FindComponentTry (Type type, GameObject obj, string name = null, bool isSelf = false) {
            if (obj.IsNull ()) {
                return null;
            }
            if (name.IsNullOrEmpty ()) {
                return null;
            }
            if (isSelf && obj.name == name && HasComponent (type, obj)) {
                return GetComponentTry (type, obj);
            }
            Component target = null;
            string[] findNames = name.Split (Config.pathSeparatorChar);
            for (int i = 0; i < obj.transform.childCount; i++) {
                GameObject child = obj.transform.GetChild (i).gameObject;
                GameObject findChild = child;
                bool isEqual = true;
                for (int j = findNames.Length - 1; j >= 0; j--) {
                    if (findChild.name != findNames[j]) {
                        isEqual = false;
                        break;
                    }
                    if (j == 0) {
                        break;
                    }
                    if (findChild.transform.parent == null) {
                        isEqual = false;
                        break;
                    }
                    findChild = findChild.transform.parent.gameObject;
                }
                if (isEqual && HasComponent (type, child)) {
                    target = GetComponentTry (type, child);
                } else {
                    if (child.transform.childCount > 0) {
                        target = FindComponentTry (type, child, name, false);
                    }
                }
                if (!target.IsNull ()) {
                    break;
                }
            }
            return target;
        }

        /// <summary>
        /// Returns every component of the type on the resolved object only, not on its descendants.
        /// </summary>
        public override Component[] GetComponentsTry (Type type, GameObject obj, string name = null) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            return child.GetComponents (type);
        }

        /// <summary>
        /// Unity's GetComponentInParent starts at the object itself, so a component on the resolved
        /// object is returned before any ancestor's.
        /// </summary>
        public override Component GetComponentInParentTry (Type type, GameObject obj, string name = null) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            return child.GetComponentInParent (type);
        }

        /// <summary>
        /// Collects all components up the parent chain, inactive ones included, then returns the
        /// first whose owner is not the resolved object. It returns null when nothing is found or
        /// every hit sits on the object itself.
        /// </summary>
        public override Component GetComponentInParentIgnoreSelfTry (Type type, GameObject obj, string name = null) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            Component[] components = GetComponentsInParentTry (type, child, null, true);
            if (components.Length <= 0) {
                return null;
            }
            return Array.Find (components, item => item.gameObject != child);
        }

        public override Component[] GetComponentsInParentTry (Type type, GameObject obj, string name = null, bool includeNonActive = true) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            return child.GetComponentsInParent (type, includeNonActive);
        }

        /// <summary>
        /// Returns null when the chain has no such component at all. It returns an empty array when
        /// every match is on the resolved object, so callers may need to handle both cases.
        /// </summary>
        public override Component[] GetComponentsInParentIgnoreSelfTry (Type type, GameObject obj, string name = null, bool includeNonActive = true) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            Component[] components = GetComponentsInParentTry (type, child, null, includeNonActive);
            if (components.Length <= 0) {
                return null;
            }
            return Array.FindAll (components, item => item.gameObject != child);
        }

        /// <summary>
        /// Like the parent variant, Unity's GetComponentInChildren checks the object itself first,
        /// so its own component wins over any child's.
        /// </summary>
        public override Component GetComponentInChildrenTry (Type type, GameObject obj, string name = null) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            return child.GetComponentInChildren (type);
        }

        /// <summary>
        /// Always includes inactive children in the search, whatever the caller's needs. It then
        /// skips components on the resolved object and keeps the first remaining one in Unity's
        /// traversal order.
        /// </summary>
        public override Component GetComponentInChildrenIgnoreSelfTry (Type type, GameObject obj, string name = null) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            Component[] components = GetComponentsInChildrenTry (type, child, null, true);
            if (components.Length <= 0) {
                return null;
            }
            return Array.Find (components, item => item.gameObject != child);
        }

        public override Component[] GetComponentsInChildrenTry (Type type, GameObject obj, string name = null, bool includeNonActive = true) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            return child.GetComponentsInChildren (type, includeNonActive);
        }

        /// <summary>
        /// Same shape as the parent version: null when nothing matches anywhere, an empty array
        /// when only the resolved object itself matched.
        /// </summary>
        public override Component[] GetComponentsInChildrenIgnoreSelfTry (Type type, GameObject obj, string name = null, bool includeNonActive = true) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            Component[] components = GetComponentsInChildrenTry (type, child, null, includeNonActive);
            if (components.Length <= 0) {
                return null;
            }
            return Array.FindAll (components, item => item.gameObject != child);
        }

        /// <summary>
        /// With isRedundance true, the default, a new component is always added even if one exists.
        /// With false, an existing component of the type is returned instead of adding a duplicate.
        /// </summary>
        public override Component AddComponent (Type type, GameObject obj, string name = null, bool isRedundance = true) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return null;
            }
            Component component = GetComponentTry (type, child);
            if (!component.IsNull () && !isRedundance) {
                return component;
            }
            return child.AddComponent (type);
        }

        /// <summary>
        /// Removes only the first component of the type found on the resolved object. Destruction
        /// goes through DestroyUnityObject, so it is deferred like any other Destroy call.
        /// </summary>
        public override void RemoveComponent (Type type, GameObject obj, string name = null) {
            GameObject child = GetChildTry (obj, name);
            if (child.IsNull ()) {
                return;
            }
            Component component = GetComponentTry (type, child);
            if (component.IsNull ()) {
                return;
            }
            DestroyUnityObject (component);
        }

        /// <summary>
        /// A null name keeps Unity's default name, while an empty string is applied as given.
        /// isWorldConver is passed as SetParent's worldPositionStays flag.
        /// </summary>
        public override GameObject CreateGameObject (Transform parent = null, string name = null, bool isWorldConver = false) {
            GameObject child = new GameObject ();
            if (child.IsNull ()) {
                return null;
            }
            if (!name.IsNull ()) {
                child.name = name;
            }
            if (!parent.IsNull ()) {
                child.transform.SetParent (parent, isWorldConver);
            }
            return child;
        }

        /// <summary>
        /// The clone is cast with 'as GameObject', so instantiating any other kind of object gives
        /// null and the method returns null.
        /// </summary>
        public override UnityEngine.Object Instantiate (UnityEngine.Object obj, string name = null) {
            UnityEngine.Object target = (UnityEngine.Object.Instantiate (obj) as GameObject);
            if (target.IsNull ()) {
                return null;
            }
            // Renaming to the source's name drops the "(Clone)" suffix Unity appends, unless a
            // non-empty name is supplied.
            target.name = !name.IsNullOrEmpty () ? name : obj.name;
            return target;
        }

        public override GameObject InstantiateGameObject (GameObject obj, Transform parent = null, string name = null, bool isWorldConver = false) {
            GameObject target = GameObject.Instantiate (obj);
            if (target.IsNull ()) {
                return null;
            }
            target.name = !name.IsNullOrEmpty () ? name : obj.name;
            // Always calls SetParent, so a null parent moves the clone to the scene root.
            target.transform.SetParent (parent, isWorldConver);
            return target;
        }

        /// <summary>
        /// When no parent is given, the overlay canvas from FindCanvas is used. If none exists, the
        /// object is created at the scene root. Adding a RectTransform swaps out the plain
        /// Transform so uGUI layout applies.
        /// </summary>
        public override GameObject CreateEmptyUguiGameObject (Transform parent = null, string name = null, bool isWorldConver = false, bool toFit = false) {
            if (parent.IsNull ()) {
                var canvasTry = FindCanvas ();
                if (!canvasTry.IsNull ()) {
                    parent = canvasTry.transform;
                }
            }
            var target = CreateGameObject (parent, name, isWorldConver);
            AddComponent<RectTransform> (target);
            if (toFit) {
                RectTransformToFit (target);
            }
            return target;
        }

        /// <summary>
        /// Parenting with worldPositionStays false keeps the prefab's local RectTransform values
        /// under the new parent. toFit applies the same stretch as RectTransformToFit.
        /// </summary>
        public override GameObject InstantiateUI (GameObject obj, Transform parent = null, string name = null, bool toFit = false) {
            GameObject target = GameObject.Instantiate (obj);
            if (target.IsNull ()) {
                return null;
            }
            if (parent.IsNull ()) {
                var canvasTry = FindCanvas ();
                if (!canvasTry.IsNull ()) {
                    parent = canvasTry.transform;
                }
            }
            target.name = !name.IsNullOrEmpty () ? name : obj.name;
            target.transform.SetParent (parent, false);
            if (toFit) {
                var rectTransformTry = GetComponentTry<RectTransform> (target);
                if (!rectTransformTry.IsNull ()) {
                    rectTransformTry.anchorMin = new Vector2 (0f, 0f);
                    rectTransformTry.anchorMax = new Vector2 (1f, 1f);
                    rectTransformTry.sizeDelta = new Vector2 (0f, 0f);
                }
            }
            return target;
        }

        /// <summary>
        /// Unity's Destroy is deferred until the end of the current frame, so destroyed objects
        /// remain reachable for the rest of the frame.
        /// </summary>
        public override void DestroyUnityObject (UnityEngine.Object obj) {
            GameObject.Destroy (obj);
        }

        public override void DestroyGameObject (GameObject obj, string name = null) {
            var objectTry = GetChildTry (obj, name);
            if (objectTry.IsNull ()) {
                return;
            }
            DestroyUnityObject (objectTry);
        }

        /// <summary>
        /// Iterates a snapshot from GetChildrenTry and destroys each direct child not listed in
        /// ignoreObjects. The comparison uses LINQ Contains, so ignored entries must be the same
        /// child instances.
        /// </summary>
        public override void DestroyAllChildren (GameObject obj, string name = null, params GameObject[] ignoreObjects) {
            GameObject parent = GetChildTry (obj, name);
            if (parent.IsNull ()) {
                return;
            }
            GameObject[] childs = GetChildrenTry (parent, null);
            foreach (var item in childs) {
                if (item.IsNull ()) {
                    continue;
                }
                if (ignoreObjects.Length > 0 && ignoreObjects.Contains (item)) {
                    continue;
                }
                DestroyUnityObject (item);
            }
        }

        /// <summary>
        /// Only children carrying a component of the type are destroyed; others are left alone. The
        /// ignore list is compared against that first component, not the child GameObject, so
        /// passing the GameObject itself will not spare it.
        /// </summary>
        public override void DestroyAllChildren (Type type, GameObject obj, string name = null, params object[] ignoreObjects) {
            GameObject parent = GetChildTry (obj, name);
            if (parent.IsNull ()) {
                return;
            }
            GameObject[] childs = GetChildrenTry (parent, null);
            foreach (var item in childs) {
                if (item.IsNull ()) {
                    continue;
                }
                Component component = GetComponentTry (type, item);
                if (component.IsNull ()) {
                    continue;
                }
                if (ignoreObjects.Length > 0 && ignoreObjects.Contains (component)) {
                    continue;
                }
                DestroyUnityObject (item);
            }
        }

        /// <summary>
        /// A pure name test: "Enemy" or "Enemy(Clone)" both match a prefab named "Enemy". Clones
        /// renamed by Instantiate or InstantiateGameObject above also match, since they keep the
        /// source name.
        /// </summary>
        public override bool IsPrefabOf (GameObject obj, GameObject prefab) {
            if (obj.IsNull ()) {
                return false;
            }
            if (prefab.IsNull ()) {
                return false;
            }
            return obj.name == prefab.name || obj.name == prefab.name + "(Clone)";
        }

        /// <summary>
        /// Treats any object not active in the hierarchy as a prefab, so a deactivated scene object
        /// also returns true.
        /// </summary>
        public override bool IsPrefab (GameObject prefab) {
            return !prefab.activeInHierarchy;
        }

        public override ScriptableObject CreateScriptableObject (Type type) {
            return ScriptableObject.CreateInstance (type);
        }

        /// <summary>
        /// Loads everything of type T under the Resources path. With no filters, the first loaded
        /// asset is returned. Otherwise it returns the first asset whose name appears in
        /// matchNames, when given, and not in ignoreNames, when given. It returns null if none
        /// qualifies or the folder is empty.
        /// </summary>
        public override T FindResourceWithName<T> (string path, string[] matchNames = null, string[] ignoreNames = null) {
            T t = null;
            T[] arrayT = Resources.LoadAll<T> (path);
            if (!arrayT.IsNullOrEmpty () && matchNames.IsNullOrEmpty () && ignoreNames.IsNullOrEmpty ()) {
                return arrayT[0];
            }
            foreach (var item in arrayT) {
                // Array.Find over strings returns null when no entry equals the asset name, so a
                // null result means "not listed".
                if (!matchNames.IsNullOrEmpty () && Array.Find (matchNames, mathItem => item.name == mathItem).IsNull ()) {
                    continue;
                }
                if (!ignoreNames.IsNullOrEmpty () && !Array.Find (ignoreNames, ignoreItem => item.name == ignoreItem).IsNull ()) {
                    continue;
                }
                t = item;
                break;
            }
            return t;
        }


        /// <summary>
        /// Protected so subclasses can preset or clear the cached canvas; setting it to null forces
        /// the next FindCanvas call to rescan.
        /// </summary>
        protected Canvas CanvasCache {
            get { return canvasCache; }
            set { canvasCache = value; }
        }

        /// <summary>
        /// A cached canvas is returned without checking name unless isResearch is true. A rescan
        /// keeps only screen-space overlay canvases, filtered by name when one is given, and
        /// chooses the highest sortingOrder. Ties go to the later canvas, so orders 0, 5, 5 select
        /// the second 5.
        /// </summary>
        public override Canvas FindCanvas (string name = null, bool isResearch = false) {
            if (!CanvasCache.IsNull () && !isResearch) {
                return CanvasCache;
            }
            Canvas[] canvass = UnityEngine.Object.FindObjectsOfType<Canvas> ();
            Canvas target = null;
            foreach (var item in canvass) {
                if (!name.IsNullOrEmpty () && item.name != name) {
                    continue;
                }
                if (item.renderMode != RenderMode.ScreenSpaceOverlay) {
                    continue;
                }
                if (!target.IsNull () && target.sortingOrder > item.sortingOrder) {
                    continue;
                }
                target = item;
            }
            // The result is cached even when null, so a later call without isResearch still
            // rescans because the cache check treats null as empty.
            CanvasCache = target;
            return target;
        }

        /// <summary>
        /// Stretches the rect over its whole parent: anchors at (0,0) and (1,1) with a zero
        /// sizeDelta make its size equal the parent's. anchoredPosition is left unchanged, so an
        /// existing offset still shifts it.
        /// </summary>
        public override void RectTransformToFit (GameObject obj) {
            RectTransform target = GetComponentTry<RectTransform> (obj);
            if (target.IsNull ()) {
                return;
            }
            target.anchorMin = new Vector2 (0f, 0f);
            target.anchorMax = new Vector2 (1f, 1f);
            target.sizeDelta = new Vector2 (0f, 0f);
        }

        /// <summary>
        /// Toggles only the direct children of the resolved object; the object itself and deeper
        /// descendants keep their own active flags.
        /// </summary>
        public override void SetActiveInChildrenIgnoreSelf (GameObject obj, string name, bool active) {
            GameObject parent = GetChild (obj, name);
            if (parent.IsNull ()) {
                return;
            }
            foreach (Transform item in parent.transform) {
                item.gameObject.SetActive (active);
            }
        }

        /// <summary>
        /// Adds a LayoutElement to each direct child that lacks one and leaves existing ones
        /// untouched. Min and flexible sizes are set only when supplied. The preferred size
        /// defaults to the child's current rect, so a 200x50 child gets preferredWidth 200 and
        /// preferredHeight 50.
        /// </summary>
        public override void SetLayoutElementToChildren (GameObject obj, string name = null, Vector2? minSize = null, Vector2? preferredSize = null, Vector2? flexibleSize = null) {
            GameObject parent = GetChild (obj, name);
            if (parent.IsNull ()) {
                return;
            }
            foreach (Transform item in parent.transform) {
                if (HasComponent<UnityEngine.UI.LayoutElement> (item)) {
                    continue;
                }
                var targetLayoutElement = AddComponent<UnityEngine.UI.LayoutElement> (item);
                if (minSize.HasValue) {
                    targetLayoutElement.minWidth = minSize.Value.x;
                    targetLayoutElement.minHeight = minSize.Value.y;
                }
                Vector2 tempSize = preferredSize.HasValue ? preferredSize.Value : item.RectTransform ().rect.size;
                targetLayoutElement.preferredWidth = tempSize.x;
                targetLayoutElement.preferredHeight = tempSize.y;
                if (flexibleSize.HasValue) {
                    targetLayoutElement.flexibleWidth = flexibleSize.Value.x;
                    targetLayoutElement.flexibleHeight = flexibleSize.Value.y;
                }
            }
        }
    }
}
