using System.Collections;

namespace ZENVITEC.AI
{
	/// <summary>
	/// AIで利用するクラス
	/// </summary>
	public abstract class Task : AIComponentAbstract
	{
		/// <summary>
		/// コールチン
		/// </summary>
		protected virtual IEnumerator taskCoroutine { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="unitController"></param>
		public Task(Unit.AllyUnitController unitController) : base(unitController)
		{
			this.unitController = unitController;
			// The coroutine is created once in the constructor, so a Task runs through only once.
			taskCoroutine = TaskInternal();
		}

		/// <summary>
		/// コルーチン
		/// </summary>
		/// <returns></returns>
		protected abstract IEnumerator TaskInternal();

		/// <summary>
		/// タスク実行
		/// </summary>
		public virtual bool Excecute()
		{
			if (Solnemex.Extension.Standard.ObjectExtension_Standard.IsNull(taskCoroutine))
			{
				return false;
			}

			// After the coroutine ends the reference is dropped, and every later call returns
			// false.
			var result = taskCoroutine.MoveNext();
			if (!result)
			{
				taskCoroutine = null;
			}
			return result;
		}
	}
}
