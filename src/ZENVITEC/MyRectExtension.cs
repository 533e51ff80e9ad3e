/*
 * Runs a fixed-step screen shake and keeps the registry of battle units and modules.
 * ShakerAbstract's SetShake arms a shared ShakeScreen state. FixedUpdate then moves its vertical
 * and horizontal offsets back and forth between plus and minus their amplitudes until the end
 * time, and zeroes them. UnitControllerManager keeps unit controllers and modules in lists and
 * parents each module under a root object. It sorts them into ally and enemy sets by comparing
 * each teamType with myTeamType, and also holds the unit camera, a charge-effect pool and preload
 * coroutine lists.
 */
namespace ZENVITEC
{
	using UnityEngine;
	using Solnemex;
	using Solnemex.Extension.Standard;
	public abstract class ShakerAbstract {
		/// <summary>
		/// A mutable struct held in a field, so assigning its properties through this.shake changes
		/// the stored state in place; SetShake and FixedUpdate both work on this one copy.
		/// </summary>
		protected ShakerAbstract.ShakeScreen shake;

		protected bool isShakeEnable{ get; set; }
		protected bool enableFrameEnd{ get; set; }


		/// <summary>
		/// Each per-step increment is amplitude divided by the number of fixed steps in one
		/// interval. With vamp 0.2, vinterval 0.1 and fixedDeltaTime 0.02 there are 5 steps, so
		/// verticalDir is 0.04 and the offset climbs from 0 to 0.2 in five FixedUpdate calls.
		/// </summary>
		public void SetShake(float time,float vamp,float vinterval,float hamp,float hinterval)
		{
			this.isShakeEnable = true;
			if( !this.isShakeEnable ){
				return;
			}
			this.shake.endTime = Time.fixedTime + time;
			
			this.shake.verticalAmp  	= vamp;
			this.shake.horizontalAmp 	= hamp;
			// Offsets restart at the centre, so calling this during a running shake restarts it
			// rather than continuing from the current position.
			this.shake.verticalVal  	= 0;
			this.shake.horizontalVal 	= 0;
			this.shake.verticalDir  	= vamp/(vinterval/Time.fixedDeltaTime);
			this.shake.horizontalDir 	= hamp/(hinterval/Time.fixedDeltaTime);
			
			this.shake.isShaking = true;
		}
		
		/// <summary>
		/// The increments are scaled to fixedDeltaTime, so this must run once per physics step for
		/// the intervals passed to SetShake to hold.
		/// </summary>
		public virtual void FixedUpdate()
		{
			if( !this.shake.isShaking ){
				return;
			}
			
			//バイブレーションみたいな振動をローカル平行移動に適応.
			this.shake.verticalVal += this.shake.verticalDir;
			// The bound is tested after adding, so the offset can pass the amplitude by up to one
			// step before turning. With amp 0.2 and dir 0.03 it goes 0.18, 0.21, then reverses.
			if(this.shake.verticalVal >= this.shake.verticalAmp) {//上限の場合.
				this.shake.verticalDir = -this.shake.verticalDir;
			}
			else if(this.shake.verticalVal <= -this.shake.verticalAmp) {//下限の場合.
				this.shake.verticalDir = -this.shake.verticalDir;
			}
			this.shake.horizontalVal += this.shake.horizontalDir;
			if(this.shake.horizontalVal >= this.shake.horizontalAmp) {//上限の場合.
				this.shake.horizontalDir = -this.shake.horizontalDir;
			}
			else if(this.shake.horizontalVal <= -this.shake.horizontalAmp) {//下限の場合.
				this.shake.horizontalDir = -this.shake.horizontalDir;
			}
			//時間ないならぶれないようにする
			if(Time.fixedTime >= this.shake.endTime ){
				this.shake.isShaking = false;
				this.shake.verticalVal = 0;
				this.shake.horizontalVal = 0;
			}
		}
		
		public abstract void RevertShake(Transform targetTransform);

		/// <summary>
		/// Holds a triangle-wave shake: Amp is the peak offset, Dir the signed change per fixed
		/// step, Val the current offset, and endTime a Time.fixedTime value.
		/// </summary>
		protected struct ShakeScreen {
			public float verticalAmp{ get; set; }
			public float horizontalAmp{ get; set; }
			public float endTime{ get; set; }
			public float verticalDir{ get; set; }
			public float horizontalDir{ get; set; }
			public float verticalVal{ get; set; }
			public float horizontalVal{ get; set; }
			public bool isShaking{ get; set; }
		}

	}



	public class UnitControllerManager : BattleManagerAbstract
	{
		/// <summary>
		/// Sets up empty unit and module lists and empty preload task lists. chargeEffects gets one
		/// slot per entry in Environment.Unit.ChargeEffectIds, and every slot starts null.
		/// </summary>
		public UnitControllerManager(MonoBehaviour ownerBehaviour):base(ownerBehaviour)
		{
			this.rootObj = UtilAbstract.instance.CreateGameObject("UnitRoot", false);
			this.allModuleList		= new System.Collections.Generic.List<Unit.UnitModule>();
			this.allUnitList 		= new System.Collections.Generic.List<Unit.UnitControllerAbstract>();
			this.playerInputter     = new PlayerInputter();
			this.effectCacheRoot    = new GameObject("ChargeEffectPool");
			this.chargeEffects      = new GameObject[Environment.Unit.ChargeEffectIds.Length];
			
			this.playerPreloadTasks      = new System.Collections.Generic.List<System.Collections.IEnumerator>();
			this.allyMotionPreloadTasks  = new System.Collections.Generic.List<System.Collections.IEnumerator>();
			this.allyEffectPreloadTasks  = new System.Collections.Generic.List<System.Collections.IEnumerator>();
			this.enemyMotionPreloadTasks = new System.Collections.Generic.List<System.Collections.IEnumerator>();
			this.enemyEffectPreloadTasks = new System.Collections.Generic.List<System.Collections.IEnumerator>();
			
		}
		
		
		public GameObject rootObj{ get; protected set; }
		
		protected System.Collections.Generic.List<Unit.UnitControllerAbstract>		allUnitList 		{ get; set; }
		protected System.Collections.Generic.List<Unit.UnitModule>  				allModuleList		{ get; set; }
		public Unit.PlayerUnitController   											playerUnitController{ get; set; }
		public PlayerInputter     													playerInputter{ get; protected set; }

		public UnityEngine.Camera unitCamera { get; set; }
		/// <summary>
		/// Caches unitCamera's transform on first read. If unitCamera is reassigned later, the
		/// cached transform is kept unless IsNull reports it as null.
		/// </summary>
		public		Transform			unitCameraTra{
			get{
				return this._unitCameraTra.IsNull () ? this._unitCameraTra = this.unitCamera.transform : this._unitCameraTra;
			}
		}
		private	Transform			_unitCameraTra;
		
		
		public Unit.UnitCameraController  unitCameraController{ get; set; }

		
		public virtual UnityEngine.Vector3 WorldToScreenPoint(UnityEngine.Vector3 worldPosition){
			return this.unitCamera.WorldToScreenPoint (worldPosition);
		}
		public virtual UnityEngine.Vector3 WorldToViewportPoint(UnityEngine.Vector3 worldPosition){
			return this.unitCamera.WorldToViewportPoint (worldPosition);
		}

		//エフェクトキャッシュ系.
		public	GameObject    				effectCacheRoot{ get; protected set; }
		public	GameObject[]  			    chargeEffects  { get; protected set; }
		
		
		//プリロード用のコルーチンチャンク
		public System.Collections.Generic.List<System.Collections.IEnumerator> playerPreloadTasks      { get; set; }
		public System.Collections.Generic.List<System.Collections.IEnumerator> allyMotionPreloadTasks  { get; set; }
		public System.Collections.Generic.List<System.Collections.IEnumerator> allyEffectPreloadTasks  { get; set; }
		public System.Collections.Generic.List<System.Collections.IEnumerator> enemyMotionPreloadTasks { get; set; }
		public System.Collections.Generic.List<System.Collections.IEnumerator> enemyEffectPreloadTasks { get; set; }
		//プリロードのコルーチン
		public UnityEngine.Coroutine backGroundPreloadCoroutine{ get; set; }
		
		//---------------------------------------
		//自軍と別
		public int myTeamType{ get; set; }

		public int playerNoNow  { get; set; }
		public int playerNoFirst{ get; set; }
		public bool isMovable{ get; set; }

		//---------------------------------------
		public void     AddUnitController(Unit.UnitControllerAbstract  unit)
		{
			this.allUnitList.Add(unit);
		}
		public void 	AddModule(Unit.UnitModule module)
		{
			this.allModuleList.Add(module);
			// Reparents the module's object under rootObj, so every registered module sits beneath
			// that one root.
			module.transform.SetParent( this.rootObj.transform );
		}

		/// <summary>
		/// Each read builds a new array from the list, so changing the returned array leaves the
		/// registry unchanged.
		/// </summary>
		public Unit.UnitControllerAbstract[]   allUnits{ get{ return this.allUnitList.ToArray();} }
		public Unit.UnitControllerAbstract[]   allUnitsNotSystemHide{ get{ return this.allUnitList.FindAll(delegate(Unit.UnitControllerAbstract unit) {return !unit.isSystemHide;} ).ToArray();} }
		/// <summary>
		/// Returns null when no registered unit has playerNoNow, since List.Find yields the default
		/// value on no match.
		/// </summary>
		public Unit.UnitControllerAbstract	   playerUnitNow { get{ return this.Find(this.playerNoNow); } }
		public Unit.UnitControllerAbstract[]   allyUnits  { get{ return this.allUnitList.FindAll(delegate(Unit.UnitControllerAbstract unit) {return unit.teamType == this.myTeamType;} ).ToArray(); } }
		public Unit.UnitControllerAbstract[]   enemyUnits { get{ return this.allUnitList.FindAll(delegate(Unit.UnitControllerAbstract unit) {return unit.teamType != this.myTeamType;} ).ToArray(); } }
		/// <summary>
		/// When several units share a unitNo, the one added first is returned.
		/// </summary>
		public Unit.UnitControllerAbstract	   Find(int unitNo){ return this.allUnitList.Find(delegate(Unit.UnitControllerAbstract unit) {return unit.unitNo == unitNo;} );}
		// allyはunitNoが対象の味方全部
		public Unit.UnitControllerAbstract[]   GetAllyUnits(int unitNo){ return this.Find(unitNo).teamType != this.myTeamType ? this.enemyUnits : this.allyUnits ;}
		// enemyはunitNoが対象の敵全部
		public Unit.UnitControllerAbstract[]   GetEnemyUnits(int unitNo){ return this.Find(unitNo).teamType != this.myTeamType ? this.allyUnits : this.enemyUnits ;}


		
		/// <summary>
		/// Like the other int overloads, this needs unitNo to resolve to a registered unit before
		/// teamType is read.
		/// </summary>
		public bool IsAllyUnit(int     unitNo){ return this.IsAllyUnit	( this.Find(unitNo) ); }
		public bool IsAllyUnit(Unit.UnitControllerAbstract unit){ return unit.teamType == this.myTeamType; }
		
		public bool IsEnemyUnit(int unitNo){ return this.IsEnemyUnit( this.Find(unitNo) ); }
		public bool IsEnemyUnit(Unit.UnitControllerAbstract unit){ return unit.teamType != this.myTeamType; }
		
		/// <summary>
		/// Compares numbers only, with no lookup, so it also answers for unitNo values that were
		/// never registered.
		/// </summary>
		public bool IsPlayerUnit(int unitNo){ return unitNo == this.playerNoNow; }
		public bool IsPlayerUnit(Unit.UnitControllerAbstract unit){ return this.IsPlayerUnit(unit.unitNo); }
		

		
		public Unit.UnitModule[]   allModules  { get{ return this.allModuleList.ToArray();} }
		/// <summary>
		/// Keeps only modules whose isSystemHide is false.
		/// </summary>
		public Unit.UnitModule[]   allModulesNotSystemHide  { get{ return this.allModuleList.FindAll(delegate(Unit.UnitModule unit) {return !unit.isSystemHide;} ).ToArray();} }
		
		public Unit.UnitModule 	   GetModule(int unitNo){ return this.allModuleList.Find(delegate(Unit.UnitModule unit) {return unit.unitNo == unitNo;} );}
		/// <summary>
		/// Looks up the module by playerNoNow, not playerNoFirst, so it follows whichever player
		/// number is current.
		/// </summary>
		public Unit.UnitModule	   playerModule { get{ return this.GetModule(this.playerNoNow); } }
		public Unit.UnitModule[]   allyModules  { get{ return this.allModuleList.FindAll(delegate(Unit.UnitModule unit) {return unit.teamType == this.myTeamType;} ).ToArray(); } }
		public Unit.UnitModule[]   allyModulesNotSystemHide  { get{ return this.allModuleList.FindAll(delegate(Unit.UnitModule unit) {return (unit.teamType == this.myTeamType && !unit.isSystemHide);} ).ToArray(); } }
		// allyはunitNoが対象の味方全部
		public Unit.UnitModule[] GetAllyModules(int unitNo){ return this.GetModule(unitNo).teamType != this.myTeamType ? this.enemyModules : this.allyModules ;}

		public Unit.UnitModule[]   enemyModules { get{ return this.allModuleList.FindAll(delegate(Unit.UnitModule unit) {return unit.teamType != this.myTeamType;} ).ToArray(); } }
		public Unit.UnitModule[]   enemyModuleNotSystemHide { get{ return this.allModuleList.FindAll(delegate(Unit.UnitModule unit) {return (unit.teamType != this.myTeamType && !unit.isSystemHide);} ).ToArray(); } }
		// enemyはunitNoが対象の敵全部
		public Unit.UnitModule[] GetEnemyModules(int unitNo){ return this.GetModule(unitNo).teamType != this.myTeamType ? this.allyModules : this.enemyModules ;}
		
		/// <summary>
		/// Resolves through GetModule, so unitNo must match a registered module.
		/// </summary>
		public bool IsAllyModule(int     unitNo){ return this.IsAllyModule	( this.GetModule(unitNo) ); }
		public bool IsAllyModule(Unit.UnitModule unit){ return unit.teamType == this.myTeamType; }
		
		public bool IsEnemyModule(int unitNo){ return this.IsEnemyModule( this.GetModule(unitNo) ); }
		public bool IsEnemyModule(Unit.UnitModule unit){ return unit.teamType != this.myTeamType; }
	}
}
