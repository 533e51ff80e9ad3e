/*
 * Gives Unity code one shared helper object for scene work: finding children and components,
 * adding and removing components, creating, instantiating and destroying GameObjects, and a few
 * uGUI and EventSystem tasks. The abstract members take a GameObject, or a Type plus a GameObject,
 * and do the real work. The virtual members here only adapt arguments and forward to them:
 * Component, Behaviour and GameObject arguments become a GameObject or Transform, generic forms
 * add typeof(T) and an `as T` cast, path forms load a prefab with Resources.Load, and count forms
 * loop over the single-object form. Names ending in Try hand back null or an empty array on
 * failure, and the same name without Try calls the Try form and throws the Exception built by
 * CreateException. Callers reach the object through the static instance property, which creates a
 * UtilInternal on first read unless a subclass has already assigned one.
 */
using UnityEngine;
using System;
using Solnemex;
using Solnemex.Extension.Standard;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Solnemex
{
	/// <summary>
	/// A concrete subclass must implement every abstract member below and may override any virtual
	/// overload. For example, it can change how a null Component is handed on, since every wrapper
	/// here makes that choice inline with IsNull.
	/// </summary>
	public abstract class UtilAbstract
	{
		/*
		        static   field
		   */

		//自身のインスタンス
		private static UtilAbstract _instance;


		/*
		        abstract   method
		   */


		public abstract GameObject   GetChildTry( GameObject obj, string name );
		/// <summary>
		/// isSelf is passed through unchanged by every FindChild and FindChildTry overload. How
		/// isSelf and name pick a match is decided entirely by the implementation.
		/// </summary>
		public abstract GameObject   FindChildTry( GameObject obj, string name, bool isSelf = false );
		/// <summary>
		/// GetChildren reads the Length of this result directly and throws when it is 0. An
		/// implementation reports "nothing found" with an empty array, and the throwing wrapper
		/// turns that into the exception.
		/// </summary>
		public abstract GameObject[] GetChildrenTry( GameObject obj, string name = null );
		/// <summary>
		/// The Component overload further down reduces its argument to a GameObject and lands here.
		/// name defaults to null in both forms.
		/// </summary>
		public abstract void         RemoveAllChildren( GameObject obj, string name = null );
		/// <summary>
		/// HasComponent&lt;T&gt; and the Component overloads all end here with typeof(T) or the
		/// given Type. None of them checks the type before forwarding.
		/// </summary>
		public abstract bool         HasComponent( Type type, GameObject obj, string name = null );
		/// <summary>
		/// The non-generic Component overload returns null itself for a null component and never
		/// reaches this member with a null GameObject from that path.
		/// </summary>
		public abstract GameObject   FindReference( GameObject obj, string name = null );
		/// <summary>
		/// InstantiateGameObject&lt;T&gt; and InstantiateUI&lt;T&gt; call this on every fresh
		/// instance with isAutoAdd left at its default of true. What they return for T is therefore
		/// whatever this member gives back for the new object.
		/// </summary>
		public abstract T            FindReference<T>( GameObject obj, string name = null, bool isAutoAdd = true ) where T : Component;
		/// <summary>
		/// Every single-component Get wrapper ends here. The generic forms cast the result with `as
		/// T`, so a returned component of another type reaches the caller as null instead of
		/// throwing.
		/// </summary>
		public abstract Component    GetComponentTry( Type type, GameObject obj, string name = null );
		public abstract Component    FindComponentTry( Type type, GameObject obj, string name = null, bool isSelf = false );
		/// <summary>
		/// Generic callers convert the result with Array.ConvertAll and `as T`, which keeps the
		/// array length. Any element that is not a T becomes null.
		/// </summary>
		public abstract Component[]  GetComponentsTry( Type type, GameObject obj, string name = null );
		/// <summary>
		/// The IgnoreSelf variants are separate abstract members. Nothing in this class derives one
		/// from the other, so each pair must be kept consistent by the implementation.
		/// </summary>
		public abstract Component    GetComponentInParentTry( Type type, GameObject obj, string name = null );
		public abstract Component    GetComponentInParentIgnoreSelfTry( Type type, GameObject obj, string name = null );
		/// <summary>
		/// includeNonActive defaults to true in every wrapper of this and the other plural search
		/// members and is passed through untouched.
		/// </summary>
		public abstract Component[]  GetComponentsInParentTry( Type type, GameObject obj, string name = null, bool includeNonActive = true );
		public abstract Component[]  GetComponentsInParentIgnoreSelfTry( Type type, GameObject obj, string name = null, bool includeNonActive = true );
		public abstract Component    GetComponentInChildrenTry( Type type, GameObject obj, string name = null );
		public abstract Component    GetComponentInChildrenIgnoreSelfTry( Type type, GameObject obj, string name = null );
		public abstract Component[]  GetComponentsInChildrenTry( Type type, GameObject obj, string name = null, bool includeNonActive = true );
		public abstract Component[]  GetComponentsInChildrenIgnoreSelfTry( Type type, GameObject obj, string name = null, bool includeNonActive = true );
		/// <summary>
		/// CreateGameObject&lt;T&gt; and CreateEmptyUguiGameObject&lt;T&gt; call this through
		/// AddComponent&lt;T&gt; with isRedundance left at its default of true.
		/// </summary>
		public abstract Component    AddComponent( Type type, GameObject obj, string name = null, bool isRedundance = true );
		public abstract void         RemoveComponent( Type type, GameObject obj, string name = null );
		/// <summary>
		/// All CreateGameObject overloads end at this Transform form. The parameterless and
		/// null-argument overloads pass a null parent, and isWorldConver is never changed on the
		/// way.
		/// </summary>
		public abstract GameObject   CreateGameObject( Transform parent, string name = null, bool isWorldConver = false );
		/// <summary>
		/// Instantiate(obj, count) calls this once per copy and treats a null result as the signal
		/// to stop.
		/// </summary>
		public abstract UnityEngine.Object Instantiate( UnityEngine.Object obj, string name = null );
		/// <summary>
		/// The path overloads hand this member whatever Resources.Load returned, which is null when
		/// nothing is found at the path. The null case is therefore decided here.
		/// </summary>
		public abstract GameObject   InstantiateGameObject( GameObject obj, Transform parent, string name = null, bool isWorldConver = false );
		/// <summary>
		/// Every CreateEmptyUguiGameObject overload ends at this form. name, isWorldConver and
		/// toFit are forwarded as given.
		/// </summary>
		public abstract GameObject   CreateEmptyUguiGameObject( Transform parent, string name = null, bool isWorldConver = false, bool toFit = false );
		/// <summary>
		/// The string overloads name the last flag isFit rather than toFit, but pass it into this
		/// same parameter.
		/// </summary>
		public abstract GameObject   InstantiateUI( GameObject obj, Transform parent, string name = null, bool toFit = false );
		/// <summary>
		/// The array overload below calls this once per element, in order, including for null
		/// elements.
		/// </summary>
		public abstract void         DestroyUnityObject( UnityEngine.Object obj );
		public abstract void         DestroyGameObject( GameObject obj, string name = null );
		/// <summary>
		/// The GameObject form takes ignoreObjects as GameObject[]. The Type form below takes
		/// object[], which is where the generic component-based wrappers end up.
		/// </summary>
		public abstract void         DestroyAllChildren( GameObject obj, string name = null, params GameObject[] ignoreObjects );
		public abstract void         DestroyAllChildren( Type type, GameObject obj, string name = null, params object[] ignoreObjects );
		public abstract bool         IsPrefabOf( GameObject obj, GameObject prefab );
		public abstract bool         IsPrefab( GameObject prefab );
		/// <summary>
		/// CreateScriptableObject(string) can reach this with a null Type when the name does not
		/// resolve.
		/// </summary>
		public abstract ScriptableObject CreateScriptableObject( Type type );
		/// <summary>
		/// null is the default for both name arrays. The one-string overloads further down never
		/// pass a null array; they wrap a single value, even a null one, into a one-element array.
		/// </summary>
		public abstract T            FindResourceWithName<T>( string path, string[] matchNames = null, string[] ignoreNames = null ) where T : UnityEngine.Object;
		/// <summary>
		/// name and isResearch are passed by no wrapper in this class. Only direct callers set
		/// them.
		/// </summary>
		public abstract Canvas       FindCanvas( string name = null, bool isResearch = false );
		/// <summary>
		/// The Component overload near the end reduces its argument to a GameObject and forwards
		/// here.
		/// </summary>
		public abstract void         RectTransformToFit( GameObject obj );
		public abstract void         SetActiveInChildrenIgnoreSelf( GameObject obj, string name, bool active );
		/// <summary>
		/// The three sizes are nullable, so a caller can leave any of them out. The Component
		/// overload forwards all three unchanged.
		/// </summary>
		public abstract void         SetLayoutElementToChildren( GameObject obj, string name = null, Vector2? minSize = null, Vector2? preferredSize = null, Vector2? flexibleSize = null );


		/*
		        static   property
		   */


		//自身のインスタンスのゲッター・セッター
		public static UtilAbstract instance
		{
			// Creates the shared object lazily on first read. After that the same object is
			// returned to every caller until some code assigns another through the setter.
			get
			{
				//ヌルならインスタンス化
				if( _instance.IsNull() ) InitializeInstance();
				// At this point _instance is whatever the last assignment stored, either from
				// InitializeInstance or from a subclass.
				return _instance;
			}

			// Only this class and its subclasses can replace the shared object. A subclass that
			// assigns it before the first read keeps InitializeInstance from ever running.
			protected set
			{
				// _instance is a single static slot for the whole class hierarchy, so the last
				// assignment made by any subclass wins for every caller.
				_instance = value;
			}
		}


		//ユーティリティのコンフィグの取得
		protected static ConfigAbstract Config
		{
			// Reads ConfigAbstract.instance on every access instead of caching it. Derived classes
			// therefore always see whatever object ConfigAbstract currently returns.
			get
			{
				return ConfigAbstract.instance;
			}
		}



		/*
		        static   method
		   */



		//例外メッセージ生成
		protected static string CreateExceptionMessage( UnityEngine.Object obj, string name, string optional = null )
		{
			// Builds the text line by line. With obj named "Panel", name "Button" and optional
			// "x", the result is "Object:Panel\nName:Button\nDesc:x".
			string message = string.Empty;

			// A null obj is written as the word null instead of reading obj.name. A null name
			// concatenates as empty text, giving a bare "Name:" line.
			message += "Object:" + ( obj.IsNull() == false ? obj.name : "null" );
			message += "\nName:" + name;

			// Only a null optional leaves out the Desc line. An empty string still appends
			// "\nDesc:" with nothing after it, and that is exactly what CreateException produces
			// when called with its default.
			if( optional != null ) message += "\nDesc:" + optional;

			return message;
		}

		//例外生成
		protected static Exception CreateException( UnityEngine.Object obj, string name, string optional = "" )
		{
			// Wraps the message in a plain System.Exception, so every throwing wrapper in this
			// class can only be caught as Exception, not as a narrower type.
			return new Exception( CreateExceptionMessage( obj, name, optional ) );
		}



		/*
		        Public   method
		   */


		//子取得
		public virtual GameObject GetChildTry( Component com, string name ){ return this.GetChildTry( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// A null component becomes a null GameObject and is handed to the throwing GameObject form
		/// rather than rejected here. Whether it then throws depends on what GetChildTry returns
		/// for null.
		/// </summary>
		public virtual GameObject GetChild   ( Component com, string name ){ return this.GetChild   ( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Throwing counterpart of the abstract GetChildTry: same arguments, same lookup, but a
		/// missing child becomes an exception.
		/// </summary>
		public virtual GameObject GetChild   ( GameObject obj, string name )
		{
			// The lookup itself is entirely the abstract member's. This method adds nothing but
			// the null check below.
			GameObject child = this.GetChildTry( obj, name );

			if( child.IsNull() == true )
			{
				// The exception carries obj and the requested name, so the message says which
				// parent was searched for which child.
				throw CreateException( obj, name, "子GameObject取得失敗" );
			}

			return child;
		}



		//子取得
		public virtual GameObject FindChildTry( Component com, string name, bool isSelf = false ){ return this.FindChildTry( ( com.IsNull() == false ? com.gameObject : null ), name, isSelf ); }
		/// <summary>
		/// Forwards isSelf unchanged along with the reduced GameObject, so the Component and
		/// GameObject entry points behave alike.
		/// </summary>
		public virtual GameObject FindChild   ( Component com, string name, bool isSelf = false ){ return this.FindChild   ( ( com.IsNull() == false ? com.gameObject : null ), name, isSelf ); }
		public virtual GameObject FindChild   ( GameObject obj, string name, bool isSelf = false )
		{
			// Same shape as GetChild but built on FindChildTry. A maintainer changing the failure
			// message should keep the two in step.
			GameObject child = this.FindChildTry( obj, name, isSelf );
			
			if( child.IsNull() == true )
			{
				// The Desc text differs from GetChild's, which lets the message tell a Find
				// failure from a Get failure.
				throw CreateException( obj, name, "子GameObject検索失敗" );
			}

			return child;
		}



		//子たち取得
		public virtual GameObject[] GetChildrenTry( Component com, string name = null ){ return this.GetChildrenTry( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Reduces the component and goes to the throwing array form, so an empty result from
		/// either entry point ends in the same exception.
		/// </summary>
		public virtual GameObject[] GetChildren   ( Component com, string name = null ){ return this.GetChildren   ( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		public virtual GameObject[] GetChildren   ( GameObject obj, string name = null )
		{
			// GetChildrenTry must return an array, not null, because its Length is read on the
			// next check.
			GameObject[] children = this.GetChildrenTry( obj, name );

			// Length <= 0 is true only for an empty array, so any non-empty result passes through,
			// however many elements it has.
			if( children.Length <= 0 )
			{
				throw CreateException( obj, name, "子GameObject検索失敗" );
			}

			return children;
		}



		//子を全部消す
		public virtual void RemoveAllChildren( Component com, string name = null ){ this.RemoveAllChildren( ( com.IsNull() == false ? com.gameObject : null ), name ); }



		//指定コンポーネントを持っているか判定
		public virtual bool HasComponent<T>( Component com, string name = null ) where T : Component { return this.HasComponent( typeof( T ), ( com.IsNull() == false ? com : null ), name ); }
		/// <summary>
		/// Adds typeof(T) and goes straight to the abstract Type form. The T constraint to
		/// Component is the only type check made here.
		/// </summary>
		public virtual bool HasComponent<T>( GameObject obj, string name = null ) where T : Component { return this.HasComponent( typeof( T ), obj, name ); }
		/// <summary>
		/// Reduces the Component to its GameObject. The generic Component overload above reaches
		/// this method, because it passes a Component, not a GameObject.
		/// </summary>
		public virtual bool HasComponent   ( Type type, Component com, string name = null ){ return this.HasComponent( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }



		//参照関係のアタリを探す
		public virtual GameObject FindReference   ( Component com, string name = null ){ return ( com.IsNull() == false ? this.FindReference( com.gameObject, name ) : null ); }
		/// <summary>
		/// Unlike the non-generic overload just above, which returns null itself for a null
		/// component, this one forwards a null GameObject to FindReference&lt;T&gt; with isAutoAdd
		/// unchanged.
		/// </summary>
		public virtual T         FindReference<T> ( Component com, string name = null, bool isAutoAdd = true ) where T : Component { return this.FindReference<T>( ( com.IsNull() == false ? com.gameObject : null ), name, isAutoAdd ); }



		//アイテム取得
		public virtual T           GetComponentTry<T>( Component com, string name = null ) where T : Component { return this.GetComponentTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// The abstract call decides which component is found. `as T` then turns a non-T result
		/// into null rather than an InvalidCastException.
		/// </summary>
		public virtual T           GetComponentTry<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentTry( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentTry   ( Type type, Component com, string name = null ){ return this.GetComponentTry( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }

		public virtual T           GetComponent<T>( Component com, string name = null ) where T : Component { return this.GetComponent<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// The Type form below already throws when nothing is found. A null from this method
		/// therefore means a component was returned that is not a T.
		/// </summary>
		public virtual T           GetComponent<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponent( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponent   ( Type type, Component com, string name = null ){ return this.GetComponent( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Every throwing single-component wrapper (GetComponent, FindComponent, the InParent and
		/// InChildren forms) follows this shape: call the Try member, throw if the result tests as
		/// null, otherwise return it.
		/// </summary>
		public virtual Component GetComponent   ( Type type, GameObject obj, string name = null )
		{
			Component com = this.GetComponentTry( type, obj, name );

			if( com.IsNull() == true )
			{
				// type.Name appears in the Desc line; for example, a missing Image gives
				// "Desc:Component(Image取得失敗)".
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return com;
		}



		// 子検索
		public virtual T           FindComponentTry<T>( Component com, string name = null, bool isSelf = false ) where T : Component { return this.FindComponentTry<T>( com.IsNull() == false ? com.gameObject : null, name, isSelf ); }
		/// <summary>
		/// Passes isSelf through, then casts with `as T` exactly as GetComponentTry&lt;T&gt; does.
		/// </summary>
		public virtual T           FindComponentTry<T>( GameObject obj, string name = null, bool isSelf = false ) where T : Component { return ( this.FindComponentTry( typeof( T ), obj, name, isSelf ) ) as T; }
		public virtual Component FindComponentTry   ( Type type, Component com, string name = null, bool isSelf = false ){ return this.FindComponentTry( type, ( com.IsNull() == false ? com.gameObject : null ), name, isSelf ); }

		public virtual T           FindComponent<T>( Component com, string name = null, bool isSelf = false ) where T : Component { return this.FindComponent<T>( com.IsNull() == false ? com.gameObject : null, name, isSelf ); }
		public virtual T           FindComponent<T>( GameObject obj, string name = null, bool isSelf = false ) where T : Component { return ( this.FindComponent( typeof( T ), obj, name, isSelf ) ) as T; }
		public virtual Component FindComponent   ( Type type, Component com, string name = null, bool isSelf = false ){ return this.FindComponent( type, ( com.IsNull() == false ? com.gameObject : null ), name, isSelf ); }
		/// <summary>
		/// Throwing form of FindComponentTry. The "検索" wording in the message separates it from the
		/// "取得" failures of the Get family.
		/// </summary>
		public virtual Component FindComponent   ( Type type, GameObject obj, string name = null, bool isSelf = false )
		{
			Component com = this.FindComponentTry( type, obj, name, isSelf );

			if( com.IsNull() == true )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "検索失敗)" );
			}

			return com;
		}



		//アイテム複数取得
		public virtual T[]           GetComponentsTry<T>( Component com, string name = null ) where T : Component { return this.GetComponentsTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Array.ConvertAll keeps the length and order. For example, [Image, Text, Image] converted
		/// to Image gives [Image, null, Image].
		/// </summary>
		public virtual T[]           GetComponentsTry<T>( GameObject obj, string name = null ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsTry( typeof( T ), obj, name ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsTry   ( Type type, Component com, string name = null ){ return this.GetComponentsTry( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }

		public virtual T[]           GetComponents<T>( Component com, string name = null ) where T : Component { return this.GetComponents<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// The throwing form checks only the length before conversion. A non-empty array whose
		/// elements are not T still passes the check and comes back full of nulls.
		/// </summary>
		public virtual T[]           GetComponents<T>( GameObject obj, string name = null ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponents( typeof( T ), obj, name ), item => { return item as T; } ); }
		public virtual Component[] GetComponents   ( Type type, Component com, string name = null ){ return this.GetComponents( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }
		public virtual Component[] GetComponents   ( Type type, GameObject obj, string name = null )
		{
			// This result's Length is read at once, so GetComponentsTry must return an empty array
			// rather than null on failure.
			Component[] coms = this.GetComponentsTry( type, obj, name );

			if( coms.Length <= 0 )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return coms;
		}



		//親取得
		public virtual T           GetComponentInParentTry<T>( Component com, string name = null ) where T : Component { return this.GetComponentInParentTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Same cast as the other generic single-component wrappers. Only the abstract member
		/// decides how far up the hierarchy to look.
		/// </summary>
		public virtual T           GetComponentInParentTry<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentInParentTry( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentInParentTry   ( Type type, Component com, string name = null ){ return this.GetComponentInParentTry( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }

		public virtual T           GetComponentInParent<T>( Component com, string name = null ) where T : Component { return this.GetComponentInParent<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		public virtual T           GetComponentInParent<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentInParent( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentInParent   ( Type type, Component com, string name = null ){ return this.GetComponentInParent( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Throws with the same Desc wording as GetComponent, so the message alone does not show
		/// that a parent search was made.
		/// </summary>
		public virtual Component GetComponentInParent   ( Type type, GameObject obj, string name = null )
		{
			Component parent = this.GetComponentInParentTry( type, obj, name );

			if( parent.IsNull() == true )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return parent;
		}



		//親取得
		public virtual T           GetComponentInParentIgnoreSelfTry<T>( Component com, string name = null ) where T : Component { return this.GetComponentInParentIgnoreSelfTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// The IgnoreSelf generic form has its own chain to its own abstract member. It never calls
		/// GetComponentInParentTry.
		/// </summary>
		public virtual T           GetComponentInParentIgnoreSelfTry<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentInParentIgnoreSelfTry( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentInParentIgnoreSelfTry   ( Type type, Component com, string name = null ){ return this.GetComponentInParentIgnoreSelfTry( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }

		public virtual T           GetComponentInParentIgnoreSelf<T>( Component com, string name = null ) where T : Component { return this.GetComponentInParentIgnoreSelf<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		public virtual T           GetComponentInParentIgnoreSelf<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentInParentIgnoreSelf( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentInParentIgnoreSelf   ( Type type, Component com, string name = null ){ return this.GetComponentInParentIgnoreSelf( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Throwing counterpart of GetComponentInParentIgnoreSelfTry. The shape is the same as the
		/// non-IgnoreSelf version.
		/// </summary>
		public virtual Component GetComponentInParentIgnoreSelf   ( Type type, GameObject obj, string name = null )
		{
			Component parent = this.GetComponentInParentIgnoreSelfTry( type, obj, name );

			if( parent.IsNull() == true )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return parent;
		}



		//親たち取得
		public virtual T[]           GetComponentsInParentTry<T>( Component com, string name = null, bool includeNonActive = true ) where T : Component { return this.GetComponentsInParentTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		/// <summary>
		/// includeNonActive is forwarded to the abstract member. The elements are then converted
		/// with `as T`, keeping the array length.
		/// </summary>
		public virtual T[]           GetComponentsInParentTry<T>( GameObject obj, string name = null, bool includeNonActive = true ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsInParentTry( typeof( T ), obj, name, includeNonActive ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsInParentTry   ( Type type, Component com, string name = null, bool includeNonActive = true ){ return this.GetComponentsInParentTry( type, ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }

		public virtual T[]           GetComponentsInParent<T>( Component com, string name = null, bool includeNonActive = true ) where T : Component { return this.GetComponentsInParent<T>( ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		public virtual T[]           GetComponentsInParent<T>( GameObject obj, string name = null, bool includeNonActive = true ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsInParent( typeof( T ), obj, name, includeNonActive ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsInParent   ( Type type, Component com, string name = null, bool includeNonActive = true ){ return this.GetComponentsInParent( type, ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		/// <summary>
		/// Throws only on an empty array. Setting includeNonActive to false can narrow the result
		/// enough to reach that case.
		/// </summary>
		public virtual Component[] GetComponentsInParent   ( Type type, GameObject obj, string name = null, bool includeNonActive = true )
		{
			Component[] parents = this.GetComponentsInParentTry( type, obj, name, includeNonActive );

			if( parents.Length <= 0 )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return parents;
		}



		//親たち取得
		public virtual T[]           GetComponentsInParentIgnoreSelfTry<T>( Component com, string name = null, bool includeNonActive = true ) where T : Component { return this.GetComponentsInParentIgnoreSelfTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		/// <summary>
		/// Forwards both name and includeNonActive unchanged to the IgnoreSelf abstract member
		/// before the cast.
		/// </summary>
		public virtual T[]           GetComponentsInParentIgnoreSelfTry<T>( GameObject obj, string name = null, bool includeNonActive = true ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsInParentIgnoreSelfTry( typeof( T ), obj, name, includeNonActive ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsInParentIgnoreSelfTry   ( Type type, Component com, string name = null, bool includeNonActive = true ){ return this.GetComponentsInParentIgnoreSelfTry( type, ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }

		public virtual T[]           GetComponentsInParentIgnoreSelf<T>( Component com, string name = null, bool includeNonActive = true ) where T : Component { return this.GetComponentsInParentIgnoreSelf<T>( ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		public virtual T[]           GetComponentsInParentIgnoreSelf<T>( GameObject obj, string name = null, bool includeNonActive = true ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsInParentIgnoreSelf( typeof( T ), obj, name, includeNonActive ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsInParentIgnoreSelf   ( Type type, Component com, string name = null, bool includeNonActive = true ){ return this.GetComponentsInParentIgnoreSelf( type, ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		public virtual Component[] GetComponentsInParentIgnoreSelf   ( Type type, GameObject obj, string name = null, bool includeNonActive = true )
		{
			// The rule that the Try member returns a non-null array applies here as for every
			// plural wrapper, because Length is read directly.
			Component[] parents = this.GetComponentsInParentIgnoreSelfTry( type, obj, name, includeNonActive );

			if( parents.Length <= 0 )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return parents;
		}



		//子取得
		public virtual T           GetComponentInChildrenTry<T>( Component com, string name = null ) where T : Component { return this.GetComponentInChildrenTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Casts the abstract result with `as T`. The child-search depth is decided by the
		/// implementation, not here.
		/// </summary>
		public virtual T           GetComponentInChildrenTry<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentInChildrenTry( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentInChildrenTry   ( Type type, Component com, string name = null ){ return this.GetComponentInChildrenTry( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }

		public virtual T           GetComponentInChildren<T>( Component com, string name = null ) where T : Component { return this.GetComponentInChildren<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		public virtual T           GetComponentInChildren<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentInChildren( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentInChildren   ( Type type, Component com, string name = null ){ return this.GetComponentInChildren( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Same throw-on-null shape as GetComponent, with the same Desc wording.
		/// </summary>
		public virtual Component GetComponentInChildren   ( Type type, GameObject obj, string name = null )
		{
			Component child = this.GetComponentInChildrenTry( type, obj, name );

			if( child.IsNull() == true )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return child;
		}



		//子取得
		public virtual T           GetComponentInChildrenIgnoreSelfTry<T>( Component com, string name = null ) where T : Component { return this.GetComponentInChildrenIgnoreSelfTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Routes to the separate IgnoreSelf abstract member. The non-IgnoreSelf chain is never
		/// involved.
		/// </summary>
		public virtual T           GetComponentInChildrenIgnoreSelfTry<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentInChildrenIgnoreSelfTry( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentInChildrenIgnoreSelfTry   ( Type type, Component com, string name = null ){ return this.GetComponentInChildrenIgnoreSelfTry( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }

		public virtual T           GetComponentInChildrenIgnoreSelf<T>( Component com, string name = null ) where T : Component { return this.GetComponentInChildrenIgnoreSelf<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		public virtual T           GetComponentInChildrenIgnoreSelf<T>( GameObject obj, string name = null ) where T : Component { return ( this.GetComponentInChildrenIgnoreSelf( typeof( T ), obj, name ) ) as T; }
		public virtual Component GetComponentInChildrenIgnoreSelf   ( Type type, Component com, string name = null ){ return this.GetComponentInChildrenIgnoreSelf( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Throwing counterpart of GetComponentInChildrenIgnoreSelfTry.
		/// </summary>
		public virtual Component GetComponentInChildrenIgnoreSelf   ( Type type, GameObject obj, string name = null )
		{
			Component child = this.GetComponentInChildrenIgnoreSelfTry( type, obj, name );

			if( child.IsNull() == true )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return child;
		}



		//子たち取得
		public virtual T[]           GetComponentsInChildrenTry<T>( Component com, string name = null, bool includeNonActive = true ) where T : Component { return this.GetComponentsInChildrenTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		/// <summary>
		/// Converts with `as T` after the abstract call. includeNonActive defaults to true as
		/// everywhere else in this class.
		/// </summary>
		public virtual T[]           GetComponentsInChildrenTry<T>( GameObject obj, string name = null, bool includeNonActive = true ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsInChildrenTry( typeof( T ), obj, name, includeNonActive ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsInChildrenTry   ( Type type, Component com, string name = null, bool includeNonActive = true ){ return this.GetComponentsInChildrenTry( type, ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }

		public virtual T[]           GetComponentsInChildren<T>( Component com, string name = null, bool includeNonActive = true ) where T : Component { return this.GetComponentsInChildren<T>( ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		public virtual T[]           GetComponentsInChildren<T>( GameObject obj, string name = null, bool includeNonActive = true ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsInChildren( typeof( T ), obj, name, includeNonActive ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsInChildren   ( Type type, Component com, string name = null, bool includeNonActive = true ){ return this.GetComponentsInChildren( type, ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		/// <summary>
		/// Throws on an empty array. Nothing is thrown for an array that contains null entries.
		/// </summary>
		public virtual Component[] GetComponentsInChildren   ( Type type, GameObject obj, string name = null, bool includeNonActive = true )
		{
			Component[] children = this.GetComponentsInChildrenTry( type, obj, name, includeNonActive );

			if( children.Length <= 0 )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return children;
		}



		//子たち取得
		public virtual T[]           GetComponentsInChildrenIgnoreSelfTry<T>( Component com, string name = null, bool includeNonActive = true ) where T : Component { return this.GetComponentsInChildrenIgnoreSelfTry<T>( ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		/// <summary>
		/// Uses the same conversion as the other plural generics, with the IgnoreSelf abstract
		/// member as its source.
		/// </summary>
		public virtual T[]           GetComponentsInChildrenIgnoreSelfTry<T>( GameObject obj, string name = null, bool includeNonActive = true ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsInChildrenIgnoreSelfTry( typeof( T ), obj, name, includeNonActive ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsInChildrenIgnoreSelfTry   ( Type type, Component com, string name = null, bool includeNonActive = true ){ return this.GetComponentsInChildrenIgnoreSelfTry( type, ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }

		public virtual T[]           GetComponentsInChildrenIgnoreSelf<T>( Component com, string name = null, bool includeNonActive = true ) where T : Component { return this.GetComponentsInChildrenIgnoreSelf<T>( ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		public virtual T[]           GetComponentsInChildrenIgnoreSelf<T>( GameObject obj, string name = null, bool includeNonActive = true ) where T : Component { return Array.ConvertAll<Component, T>( this.GetComponentsInChildrenIgnoreSelf( typeof( T ), obj, name, includeNonActive ), item => { return item as T; } ); }
		public virtual Component[] GetComponentsInChildrenIgnoreSelf   ( Type type, Component com, string name = null, bool includeNonActive = true ){ return this.GetComponentsInChildrenIgnoreSelf( type, ( com.IsNull() == false ? com.gameObject : null ), name, includeNonActive ); }
		/// <summary>
		/// Throwing counterpart of GetComponentsInChildrenIgnoreSelfTry.
		/// </summary>
		public virtual Component[] GetComponentsInChildrenIgnoreSelf   ( Type type, GameObject obj, string name = null, bool includeNonActive = true )
		{
			Component[] children = this.GetComponentsInChildrenIgnoreSelfTry( type, obj, name, includeNonActive );

			if( children.Length <= 0 )
			{
				throw UtilAbstract.CreateException( obj, name, "Component(" + type.Name + "取得失敗)" );
			}

			return children;
		}



		//アイテム追加
		public virtual T           AddComponent<T>( Component com, string name = null, bool isRedundance = true ) where T : Component { return this.AddComponent<T>( ( com.IsNull() == false ? com.gameObject : null ), name, isRedundance ); }
		/// <summary>
		/// isRedundance is forwarded as given. A result that is not a T, or null, reaches the
		/// caller as null through `as T`.
		/// </summary>
		public virtual T           AddComponent<T>( GameObject obj, string name = null, bool isRedundance = true ) where T : Component { return ( this.AddComponent( typeof( T ), obj, name, isRedundance ) ) as T; }
		public virtual Component AddComponent   ( Type type, Component com, string name = null, bool isRedundance = true ){ return this.AddComponent( type, ( com.IsNull() == false ? com.gameObject : null ), name, isRedundance ); }



		//アイテム削除
		public virtual void RemoveComponent<T>( Component com, string name = null ) where T : Component { this.RemoveComponent<T>( ( com.IsNull() == false ? com.gameObject : null ), name ); }
		/// <summary>
		/// Adds typeof(T) and calls the abstract Type form. There is no result to check or return.
		/// </summary>
		public virtual void RemoveComponent<T>( GameObject obj, string name = null ) where T : Component { this.RemoveComponent( typeof( T ), obj, name ); }
		/// <summary>
		/// Reduces the Component to its GameObject. A null component is forwarded as a null
		/// GameObject.
		/// </summary>
		public virtual void RemoveComponent   ( Type type, Component com, string name = null ){ this.RemoveComponent( type, ( com.IsNull() == false ? com.gameObject : null ), name ); }



		//CreateGameObject
		public virtual GameObject CreateGameObject   ( string name = null, bool isWorldConver = false ){ return this.CreateGameObject( ( Transform )null, name, isWorldConver ); }
		/// <summary>
		/// A Behaviour or GameObject parent is turned into its Transform. A parent that tests as
		/// null becomes a null Transform, the same as the parameterless overload.
		/// </summary>
		public virtual GameObject CreateGameObject   ( Behaviour parent, string name = null, bool isWorldConver = false ){ return this.CreateGameObject( ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual GameObject CreateGameObject   ( GameObject parent, string name = null, bool isWorldConver = false ){ return this.CreateGameObject( ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }



		//CreateGameObject
		public virtual T CreateGameObject<T>( string name = null, bool isWorldConver = false ) where T : Component { return this.CreateGameObject<T>( ( Transform )null, name, isWorldConver ); }
		public virtual T CreateGameObject<T>( Behaviour parent, string name = null, bool isWorldConver = false ) where T : Component { return this.CreateGameObject<T>( ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual T CreateGameObject<T>( GameObject parent, string name = null, bool isWorldConver = false ) where T : Component { return this.CreateGameObject<T>( ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// Creates the object through the Transform overload and then adds T to it with
		/// isRedundance left at true.
		/// </summary>
		public virtual T CreateGameObject<T>( Transform parent, string name = null, bool isWorldConver = false ) where T : Component
		{
			GameObject ins = this.CreateGameObject( parent, name, isWorldConver );

			// No component is added when creation fails, and null is returned.
			if( ins.IsNull() == true ) return null;

			// If AddComponent<T> yields null, that null is returned, while the created GameObject
			// stays in place.
			T com = this.AddComponent<T>( ins );
			return com;
		}



		//CreateGameObject
		public virtual GameObject[] CreateGameObject( int count, string name = null, bool isWorldConver = false ){ return this.CreateGameObject( count, ( Transform )null, name, isWorldConver ); }
		public virtual GameObject[] CreateGameObject( int count, Behaviour parent, string name = null, bool isWorldConver = false ){ return this.CreateGameObject( count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual GameObject[] CreateGameObject( int count, GameObject parent, string name = null, bool isWorldConver = false ){ return this.CreateGameObject( count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// Creates count objects one at a time. count 0 returns an empty array without calling
		/// CreateGameObject, and a negative count throws when the array is allocated.
		/// </summary>
		public virtual GameObject[] CreateGameObject( int count, Transform parent, string name = null, bool isWorldConver = false )
		{
			GameObject[] ins = new GameObject[ count ];

			for( int i = 0; i < count; i++ )
			{
				GameObject con = this.CreateGameObject( parent, name, isWorldConver );

				// On the first failure the whole call returns an empty array. For count 3 with a
				// failure on the second call, the first object has already been created and is not
				// removed.
				if( con.IsNull() == true ) return new GameObject[ 0 ];

				// Each slot is filled only after a non-null check, so a returned array of length
				// count never holds null.
				ins[ i ] = con;
			}

			return ins;
		}



		//CreateGameObject
		public virtual T[] CreateGameObject<T>( int count, string name = null, bool isWorldConver = false ) where T : Component { return this.CreateGameObject<T>( count, ( Transform )null, name, isWorldConver ); }
		public virtual T[] CreateGameObject<T>( int count, Behaviour parent, string name = null, bool isWorldConver = false ) where T : Component { return this.CreateGameObject<T>( count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual T[] CreateGameObject<T>( int count, GameObject parent, string name = null, bool isWorldConver = false ) where T : Component { return this.CreateGameObject<T>( count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual T[] CreateGameObject<T>( int count, Transform parent, string name = null, bool isWorldConver = false ) where T : Component
		{
			// The same allocation rules apply as in the GameObject array form: count 0 gives an
			// empty array, and a negative count throws.
			T[] ins = new T[ count ];

			for( int i = 0; i < count; i++ )
			{
				GameObject con = this.CreateGameObject( parent, name, isWorldConver );

				// Returns null on failure, whereas the GameObject array form returns an empty
				// array. Callers of this form must check for null.
				if( con.IsNull() == true ) return null;

				// A null AddComponent result is stored as is, so the array can contain null slots
				// without the loop stopping.
				T com = this.AddComponent<T>( con );

				ins[ i ] =  com;
			}

			return ins;
		}



		/*
		        Instantiate   method
		   */



		//作成
		public virtual UnityEngine.Object[] Instantiate( UnityEngine.Object obj, int count, string name = null )
		{
			// Allocates all count slots up front and fills them in order. count 0 returns the
			// empty array immediately.
			UnityEngine.Object[] objs = new UnityEngine.Object[ count ];

			for( int i = 0; i < count; i++ )
			{
				UnityEngine.Object o = this.Instantiate( obj, name );

				// A null copy ends the call with an empty array. Copies made before it are already
				// instantiated.
				if( o.IsNull() == true ) return new UnityEngine.Object[ 0 ];
				objs[ i ] = o;
			}

			return objs;
		}



		//Instantiate
		public virtual UnityEngine.GameObject InstantiateGameObject      ( GameObject        obj,                       string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( obj, ( Transform )null,                      name, isWorldConver ); }
		public virtual UnityEngine.GameObject InstantiateGameObject      ( GameObject        obj, Behaviour parent,     string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( obj, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual UnityEngine.GameObject InstantiateGameObject      ( GameObject        obj, GameObject parent,    string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( obj, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual UnityEngine.GameObject InstantiateGameObject      ( string            path,                      string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( path, ( Transform )null,                      name, isWorldConver ); }
		public virtual UnityEngine.GameObject InstantiateGameObject      ( string            path, Behaviour parent,    string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( path, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual UnityEngine.GameObject InstantiateGameObject      ( string            path, GameObject parent,   string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( path, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// Loads the prefab with Resources.Load&lt;GameObject&gt;, so path is relative to a
		/// Resources folder and written without a file extension. A missing asset arrives at the
		/// GameObject overload as null.
		/// </summary>
		public virtual UnityEngine.GameObject InstantiateGameObject      ( string            path, Transform parent,    string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( Resources.Load<GameObject>( path ), parent,  name, isWorldConver ); }
		public virtual T                      InstantiateGameObject<T>   ( GameObject        obj,                       string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( obj, ( Transform )null,                      name, isWorldConver ); }
		public virtual T                      InstantiateGameObject<T>   ( GameObject        obj, Behaviour parent,     string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( obj, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual T                      InstantiateGameObject<T>   ( GameObject        obj, GameObject parent,    string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( obj, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// The generic result comes from FindReference&lt;T&gt; on the new instance with isAutoAdd
		/// at its default of true, not from GetComponent. A null instance is passed straight to it.
		/// </summary>
		public virtual T                      InstantiateGameObject<T>   ( GameObject        obj, Transform parent,     string name = null, bool isWorldConver = false ) where T : Component { return this.FindReference<T>( this.InstantiateGameObject( obj, parent, name, isWorldConver ) ); }
		public virtual T                      InstantiateGameObject<T>   ( string            path,                      string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( path, ( Transform )null,                      name, isWorldConver ); }
		public virtual T                      InstantiateGameObject<T>   ( string            path, Behaviour parent,    string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( path, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual T                      InstantiateGameObject<T>   ( string            path, GameObject parent,   string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( path, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// Loads the prefab and hands it, possibly null, to the GameObject generic overload above.
		/// </summary>
		public virtual T                      InstantiateGameObject<T>   ( string            path, Transform parent,    string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( Resources.Load<GameObject>( path ), parent, name, isWorldConver ); }
		public virtual UnityEngine.GameObject[] InstantiateGameObject      ( GameObject        obj,    int count,                       string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( obj, count, ( Transform )null,                      name, isWorldConver ); }
		public virtual UnityEngine.GameObject[] InstantiateGameObject      ( GameObject        obj,    int count, Behaviour parent,     string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( obj, count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual UnityEngine.GameObject[] InstantiateGameObject      ( GameObject        obj,    int count, GameObject parent,    string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( obj, count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// Clones obj count times under the same parent, and every copy gets the same name
		/// argument.
		/// </summary>
		public virtual UnityEngine.GameObject[] InstantiateGameObject      ( GameObject        obj,    int count, Transform parent,     string name = null, bool isWorldConver = false )
		{
			GameObject[] ins = new GameObject[ count ];

			for( int i = 0; i < count; i++ )
			{
				GameObject go = this.InstantiateGameObject( obj, parent, name, isWorldConver );

				// An empty array on the first null copy. The earlier copies are not destroyed and
				// keep their parent.
				if( go.IsNull() == true ) return new GameObject[ 0 ];

				ins[ i ] = go;
			}

			return ins;
		}
		public virtual UnityEngine.GameObject[] InstantiateGameObject      ( string            path,   int count,                       string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( path, count, ( Transform )null,                      name, isWorldConver ); }
		public virtual UnityEngine.GameObject[] InstantiateGameObject      ( string            path,   int count, Behaviour parent,     string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( path, count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual UnityEngine.GameObject[] InstantiateGameObject      ( string            path,   int count, GameObject parent,    string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( path, count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// Loads the prefab once and reuses it for all count copies, rather than loading once per
		/// copy as repeated single-path calls would.
		/// </summary>
		public virtual UnityEngine.GameObject[] InstantiateGameObject      ( string            path,   int count, Transform parent,     string name = null, bool isWorldConver = false ){ return this.InstantiateGameObject( Resources.Load<GameObject>( path ), count, parent, name, isWorldConver ); }
		public virtual T[]                      InstantiateGameObject<T>   ( GameObject        obj,    int count,                       string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( obj, count, ( Transform )null,                      name, isWorldConver ); }
		public virtual T[]                      InstantiateGameObject<T>   ( GameObject        obj,    int count, Behaviour parent,     string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( obj, count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual T[]                      InstantiateGameObject<T>   ( GameObject        obj,    int count, GameObject parent,    string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( obj, count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// Fills each slot with FindReference&lt;T&gt; on a fresh copy. Only a null copy stops the
		/// loop.
		/// </summary>
		public virtual T[]                      InstantiateGameObject<T>   ( GameObject        obj,    int count, Transform parent,     string name = null, bool isWorldConver = false ) where T : Component
		{
			T[] ins = new T[ count ];

			for( int i = 0; i < count; i++ )
			{
				GameObject go = this.InstantiateGameObject( obj, parent, name, isWorldConver );

				if( go.IsNull() == true ) return new T[ 0 ];

				// A null result from FindReference<T> is stored without stopping the loop, so the
				// array can hold null slots.
				ins[ i ] = this.FindReference<T>( go );
			}

			return ins;
		}
		public virtual T[]                      InstantiateGameObject<T>   ( string            path,   int count,                       string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( path, count, ( Transform )null,                      name, isWorldConver ); }
		public virtual T[]                      InstantiateGameObject<T>   ( string            path,   int count, Behaviour parent,     string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( path, count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		public virtual T[]                      InstantiateGameObject<T>   ( string            path,   int count, GameObject parent,    string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( path, count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver ); }
		/// <summary>
		/// Loads once, then the GameObject count form above makes every copy from the same loaded
		/// prefab.
		/// </summary>
		public virtual T[]                      InstantiateGameObject<T>   ( string            path,   int count, Transform parent,     string name = null, bool isWorldConver = false ) where T : Component { return this.InstantiateGameObject<T>( Resources.Load<GameObject>( path ), count, parent, name, isWorldConver ); }



		//CreateEmptyUguiGameObject
		public virtual GameObject CreateEmptyUguiGameObject   ( string name = null, bool isWorldConver = false, bool toFit = false ){ return this.CreateEmptyUguiGameObject( ( Transform )null, name, isWorldConver, toFit ); }
		public virtual GameObject CreateEmptyUguiGameObject   ( Behaviour parent, string name = null, bool isWorldConver = false, bool toFit = false ){ return this.CreateEmptyUguiGameObject( ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver, toFit ); }
		public virtual GameObject CreateEmptyUguiGameObject   ( GameObject parent, string name = null, bool isWorldConver = false, bool toFit = false ){ return this.CreateEmptyUguiGameObject( ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver, toFit ); }



		//CreateEmptyUguiGameObject
		public virtual T CreateEmptyUguiGameObject<T>( string name = null, bool isWorldConver = false, bool toFit = false ) where T : Component { return this.CreateEmptyUguiGameObject<T>( ( Transform )null, name, isWorldConver, toFit ); }
		public virtual T CreateEmptyUguiGameObject<T>( Behaviour parent, string name = null, bool isWorldConver = false, bool toFit = false ) where T : Component { return this.CreateEmptyUguiGameObject<T>( ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver, toFit ); }
		public virtual T CreateEmptyUguiGameObject<T>( GameObject parent, string name = null, bool isWorldConver = false, bool toFit = false ) where T : Component { return this.CreateEmptyUguiGameObject<T>( ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver, toFit ); }
		/// <summary>
		/// Builds the uGUI object through the Transform overload and then adds T with isRedundance
		/// at its default of true.
		/// </summary>
		public virtual T CreateEmptyUguiGameObject<T>( Transform parent, string name = null, bool isWorldConver = false, bool toFit = false ) where T : Component
		{
			GameObject ins = this.CreateEmptyUguiGameObject( parent, name, isWorldConver, toFit );

			// Returns null without calling AddComponent when the uGUI object could not be made.
			if( ins.IsNull() == true ) return null;

			T com = this.AddComponent<T>( ins );
			return com;
		}



		//CreateEmptyUguiGameObject
		public virtual GameObject[] CreateEmptyUguiGameObject( int count, string name = null, bool isWorldConver = false, bool toFit = false ){ return this.CreateEmptyUguiGameObject( count, ( Transform )null, name, isWorldConver, toFit ); }
		public virtual GameObject[] CreateEmptyUguiGameObject( int count, Behaviour parent, string name = null, bool isWorldConver = false, bool toFit = false ){ return this.CreateEmptyUguiGameObject( count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver, toFit ); }
		public virtual GameObject[] CreateEmptyUguiGameObject( int count, GameObject parent, string name = null, bool isWorldConver = false, bool toFit = false ){ return this.CreateEmptyUguiGameObject( count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver, toFit ); }
		/// <summary>
		/// This is the only count overload in the class whose Transform parent has a default
		/// (null). The overloads that take no parent pass an explicit null anyway.
		/// </summary>
		public virtual GameObject[] CreateEmptyUguiGameObject( int count, Transform parent = null, string name = null, bool isWorldConver = false, bool toFit = false )
		{
			GameObject[] ins = new GameObject[ count ];

			for( int i = 0; i < count; i++ )
			{
				GameObject ui = this.CreateEmptyUguiGameObject( parent, name, isWorldConver, toFit );

				// An empty array on the first failure. uGUI objects made before it remain in the
				// scene.
				if( ui.IsNull() == true ) return new GameObject[ 0 ];

				ins[ i ] = ui;
			}

			return ins;
		}



		//CreateEmptyUguiGameObject
		public virtual T[] CreateEmptyUguiGameObject<T>( int count, string name = null, bool isWorldConver = false, bool toFit = false ) where T : Component { return this.CreateEmptyUguiGameObject<T>( count, ( Transform )null, name, isWorldConver, toFit ); }
		public virtual T[] CreateEmptyUguiGameObject<T>( int count, Behaviour parent, string name = null, bool isWorldConver = false, bool toFit = false ) where T : Component { return this.CreateEmptyUguiGameObject<T>( count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver, toFit ); }
		public virtual T[] CreateEmptyUguiGameObject<T>( int count, GameObject parent, string name = null, bool isWorldConver = false, bool toFit = false ) where T : Component { return this.CreateEmptyUguiGameObject<T>( count, ( parent.IsNull() == false? parent.transform : null ), name, isWorldConver, toFit ); }
		/// <summary>
		/// Same loop as the GameObject array version, but each slot receives the
		/// AddComponent&lt;T&gt; result for its object.
		/// </summary>
		public virtual T[] CreateEmptyUguiGameObject<T>( int count, Transform parent, string name = null, bool isWorldConver = false, bool toFit = false ) where T : Component
		{
			T[] ins = new T[ count ];

			for( int i = 0; i < count; i++ )
			{
				GameObject ui = this.CreateEmptyUguiGameObject( parent, name, isWorldConver, toFit );

				// Returns null rather than an empty array on failure, matching
				// CreateGameObject<T>(count) and not the GameObject array forms.
				if( ui.IsNull() == true ) return null;

				T com = this.AddComponent<T>( ui );
				ins[ i ] =  com;
			}

			return ins;
		}



		//Instantiate
		public virtual GameObject InstantiateUI        ( GameObject        obj,                       string name = null, bool toFit = false ){ return this.InstantiateUI( obj, ( Transform )null,                      name, toFit ); }
		public virtual GameObject InstantiateUI        ( GameObject        obj, Behaviour parent,     string name = null, bool toFit = false ){ return this.InstantiateUI( obj, ( parent.IsNull() == false? parent.transform : null ), name, toFit ); }
		public virtual GameObject InstantiateUI        ( GameObject        obj, GameObject parent,    string name = null, bool toFit = false ){ return this.InstantiateUI( obj, ( parent.IsNull() == false? parent.transform : null ), name, toFit ); }
		/// <summary>
		/// The path overloads call the last flag isFit instead of toFit. It is forwarded into the
		/// same toFit parameter of the abstract member.
		/// </summary>
		public virtual GameObject InstantiateUI        ( string            path,                      string name = null, bool isFit = false ){ return this.InstantiateUI( path, ( Transform )null,                      name, isFit ); }
		public virtual GameObject InstantiateUI        ( string            path, Behaviour parent,    string name = null, bool isFit = false ){ return this.InstantiateUI( path, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		public virtual GameObject InstantiateUI        ( string            path, GameObject parent,   string name = null, bool isFit = false ){ return this.InstantiateUI( path, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		/// <summary>
		/// Loads the prefab with Resources.Load&lt;GameObject&gt;. A missing asset reaches the
		/// abstract InstantiateUI as null.
		/// </summary>
		public virtual GameObject InstantiateUI        ( string            path, Transform parent,    string name = null, bool isFit = false ){ return this.InstantiateUI( Resources.Load<GameObject>( path ), parent, name, isFit ); }
		public virtual T          InstantiateUI<T>     ( GameObject        obj,                       string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( obj, ( Transform )null,                      name, isFit ); }
		public virtual T          InstantiateUI<T>     ( GameObject        obj, Behaviour parent,     string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( obj, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		public virtual T          InstantiateUI<T>     ( GameObject        obj, GameObject parent,    string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( obj, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		/// <summary>
		/// The copy is made by InstantiateUI and the T comes from FindReference&lt;T&gt; with
		/// isAutoAdd at true. A null copy is passed through to FindReference&lt;T&gt;.
		/// </summary>
		public virtual T          InstantiateUI<T>     ( GameObject        obj, Transform parent,     string name = null, bool isFit = false ) where T : Component { return this.FindReference<T>( InstantiateUI( obj, parent, name, isFit ) ); }
		public virtual T          InstantiateUI<T>     ( string            path,                      string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( path, ( Transform )null,                      name, isFit ); }
		public virtual T          InstantiateUI<T>     ( string            path, Behaviour parent,    string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( path, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		public virtual T          InstantiateUI<T>     ( string            path, GameObject parent,   string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( path, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		public virtual T          InstantiateUI<T>     ( string            path, Transform parent,    string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( Resources.Load<GameObject>( path ), parent, name, isFit ); }
		public virtual GameObject[] InstantiateUI        ( GameObject        obj,    int count,                       string name = null, bool isFit = false ){ return this.InstantiateUI( obj, count, ( Transform )null,                      name, isFit ); }
		public virtual GameObject[] InstantiateUI        ( GameObject        obj,    int count, Behaviour parent,     string name = null, bool isFit = false ){ return this.InstantiateUI( obj, count, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		public virtual GameObject[] InstantiateUI        ( GameObject        obj,    int count, GameObject parent,    string name = null, bool isFit = false ){ return this.InstantiateUI( obj, count, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		/// <summary>
		/// Makes count UI copies under the same parent, and each gets the same name and isFit
		/// value.
		/// </summary>
		public virtual GameObject[] InstantiateUI        ( GameObject        obj,    int count, Transform parent,     string name = null, bool isFit = false )
		{
			GameObject[] ins = new GameObject[ count ];

			for( int i = 0; i < count; i++ )
			{
				GameObject go = this.InstantiateUI( obj, parent, name, isFit );

				// Stops at the first null copy with an empty array. The earlier copies are left as
				// they are.
				if( go.IsNull() == true ) return new GameObject[ 0 ];

				ins[ i ] = go;
			}

			return ins;
		}
		public virtual GameObject[] InstantiateUI        ( string            path,   int count,                       string name = null, bool isFit = false ){ return this.InstantiateUI( path, count, ( Transform )null,                      name, isFit ); }
		public virtual GameObject[] InstantiateUI        ( string            path,   int count, Behaviour parent,     string name = null, bool isFit = false ){ return this.InstantiateUI( path, count, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		public virtual GameObject[] InstantiateUI        ( string            path,   int count, GameObject parent,    string name = null, bool isFit = false ){ return this.InstantiateUI( path, count, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		/// <summary>
		/// Loads the prefab once for all count copies and hands it, possibly null, to the
		/// GameObject count overload.
		/// </summary>
		public virtual GameObject[] InstantiateUI        ( string            path,   int count, Transform parent,     string name = null, bool isFit = false ){ return this.InstantiateUI( Resources.Load<GameObject>( path ), count, parent, name, isFit );}
		public virtual T[]          InstantiateUI<T>     ( GameObject        obj,    int count,                       string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( obj, count, ( Transform )null,                      name, isFit ); }
		public virtual T[]          InstantiateUI<T>     ( GameObject        obj,    int count, Behaviour parent,     string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( obj, count, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		public virtual T[]          InstantiateUI<T>     ( GameObject        obj,    int count, GameObject parent,    string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( obj, count, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		/// <summary>
		/// Same loop as InstantiateGameObject&lt;T&gt;(count): FindReference&lt;T&gt; per copy,
		/// stopping only on a null copy.
		/// </summary>
		public virtual T[]          InstantiateUI<T>     ( GameObject        obj,    int count, Transform parent,     string name = null, bool isFit = false ) where T : Component
		{
			T[] ins = new T[ count ];

			for( int i = 0; i < count; i++ )
			{
				GameObject go = this.InstantiateUI( obj, parent, name, isFit );

				if( go.IsNull() == true ) return new T[ 0 ];

				// A null from FindReference<T> is kept in the slot, so callers may find nulls in
				// an otherwise full array.
				ins[ i ] = this.FindReference<T>( go );
			}

			return ins;
		}
		public virtual T[]          InstantiateUI<T>     ( string            path,   int count,                       string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( path, count, ( Transform )null,                      name, isFit ); }
		public virtual T[]          InstantiateUI<T>     ( string            path,   int count, Behaviour parent,     string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( path, count, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		public virtual T[]          InstantiateUI<T>     ( string            path,   int count, GameObject parent,    string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( path, count, ( parent.IsNull() == false? parent.transform : null ), name, isFit ); }
		/// <summary>
		/// Loads once, then every copy comes from that single loaded prefab.
		/// </summary>
		public virtual T[]          InstantiateUI<T>     ( string            path,   int count, Transform parent,     string name = null, bool isFit = false ) where T : Component { return this.InstantiateUI<T>( Resources.Load<GameObject>( path ), count, parent, name, isFit ); }



		//配列にしてるだけ
		public virtual void DestroyUnityObject( UnityEngine.Object[] obj )
		{
			// Array.ForEach throws ArgumentNullException for a null array. Each element, including
			// a null one, goes to the abstract DestroyUnityObject in index order.
			Array.ForEach( obj, item => { this.DestroyUnityObject( item ); } );
		}



		//GameObject破棄
		public virtual void DestroyGameObject( Component com, string name = null )
		{
			// Returning here means the abstract DestroyGameObject never receives null from this
			// overload. The null branch of the ternary below can therefore never be taken.
			if( com.IsNull() == true ) return;
			this.DestroyGameObject( ( com.IsNull() == false ? com.gameObject : null ), name );
		}



		//GameObject破棄
		public virtual void DestroyGameObject( Component[] com )
		{
			// Each component's GameObject is destroyed through the Component overload, so null
			// entries are skipped by its early return. name is always null.
			Array.ForEach( com, item => { this.DestroyGameObject( item, null ); } );
		}



		//GameObject破棄
		public virtual void DestroyGameObject( GameObject[] obj )
		{
			// Each element goes to the abstract GameObject form with a null name. Unlike the
			// Component array, null elements are not filtered here.
			Array.ForEach( obj, item => { this.DestroyGameObject( item, null ); } );
		}



		//自分以外の子消す
		public virtual void DestroyAllChildren( Component com, string name = null, params GameObject[] ignoreObjects )
		{
			// Reduces the component and passes ignoreObjects as the same array, not wrapped into
			// another one.
			this.DestroyAllChildren( ( com.IsNull() == false ? com.gameObject : null ), name, ignoreObjects );
		}
		public virtual void DestroyAllChildren<T>( Component com, string name = null, params T[] ignoreObjects ) where T : Component
		{
			// T[] converts to object[] because T is a reference type. It is therefore passed as
			// the params array itself, and each ignored component stays a separate element.
			this.DestroyAllChildren( typeof( T ), ( com.IsNull() == false ? com.gameObject : null ), name, ignoreObjects );
		}
		public virtual void DestroyAllChildren<T>( GameObject obj, string name = null, params T[] ignoreObjects ) where T : Component
		{
			// Same T[]-to-object[] pass-through as the Component overload, with typeof(T) as the
			// type filter.
			this.DestroyAllChildren( typeof( T ), obj, name, ignoreObjects );
		}
		public virtual void DestroyAllChildren( Type type, Component com, string name = null, params object[] ignoreObjects )
		{
			// Reduces the component and forwards type and ignoreObjects unchanged to the abstract
			// Type form.
			this.DestroyAllChildren( type, ( com.IsNull() == false ? com.gameObject : null ), name, ignoreObjects );
		}



		public virtual T CreateScriptableObject<T>() where T : ScriptableObject
		{
			// Creates through the Type form and casts with `as T`. A result of another type, or
			// null, reaches the caller as null.
			return this.CreateScriptableObject( typeof( T ) ) as T;
		}
		public virtual ScriptableObject CreateScriptableObject( string type )
		{
			// Type.GetType returns null when the name does not resolve. Types outside the calling
			// assembly and mscorlib need an assembly-qualified name, so a short name can send null
			// on to the Type overload.
			return this.CreateScriptableObject( System.Type.GetType( type ) );
		}



		//配列にしてるだけ
		public virtual T FindResourceWithName<T>( string path, string matchName, string[] ignoreNames ) where T : UnityEngine.Object { return this.FindResourceWithName<T>( path, new string[] { matchName }, ignoreNames ); }
		/// <summary>
		/// A null ignoreName becomes a one-element array holding null, not a null array. The
		/// implementation therefore sees a different value than when the parameter is simply left
		/// out.
		/// </summary>
		public virtual T FindResourceWithName<T>( string path, string[] matchNames, string ignoreName ) where T : UnityEngine.Object { return this.FindResourceWithName<T>( path, matchNames, new string[] { ignoreName } ); }



		//カレントセレクタブルゲームオブジェクトを取得
		public virtual GameObject CurrentSelectableGameObject()
		{
			// EventSystem.current is null when no EventSystem is active, so this line throws in
			// that case. currentSelectedGameObject is null when nothing is selected.
			return EventSystem.current.currentSelectedGameObject;
		}



		//カレントセレクタブルゲームオブジェクトを取得してGetComponentしたいだけ
		public virtual T CurrentSelectable<T>() where T : Selectable
		{
			// Passes the selected GameObject, possibly null, to GetComponentTry<T>. T is limited
			// to Selectable, so the cast fails to null for any other selected component.
			return this.GetComponentTry<T>( this.CurrentSelectableGameObject() );
		}



		//RectTransformをゲーム画面に合うようにサイズを調整する
		public virtual void RectTransformToFit( Component com ) { this.RectTransformToFit( ( com.IsNull() == false ? com.gameObject : null ) ); }



		//自分の子だけSetActive
		public virtual void SetActiveInChildrenIgnoreSelf( Component      com, string name, bool active ) { this.SetActiveInChildrenIgnoreSelf( ( com.IsNull() == false ? com.gameObject : null ), name, active ); }



		//LayoutElementを子に設定
		public virtual void SetLayoutElementToChildren( Component com, string name = null, Vector2? minSize = null, Vector2? preferredSize = null, Vector2? flexibleSize = null ) { this.SetLayoutElementToChildren( ( com.IsNull() == false ? com.gameObject : null ), name, minSize, preferredSize, flexibleSize ); }





		//インスタンスを作成
		private static void InitializeInstance()
		{
			// Goes through the protected setter, so the new UtilInternal is stored in the same
			// static slot a subclass would use and is returned by every later read of instance.
			instance = new UtilInternal();
		}
	}
}
