/*
 * Maps a status index from 0 to 6 to an icon path constant in Constants. Any other index,
 * including a negative one, returns null, so callers must handle that.
 */
using Solnemex;
using UnityEngine;


namespace ZENVITEC.Context
{
	public class UtilConst : ContextAbstract
	{
		public UtilConst() { }

		public static string GetUnitStatusIconPath(int index)
		{
			switch(index)
			{
				case 0: return Constants.HPIcon;
				case 1: return Constants.SPIcon;
				case 2: return Constants.PhysicsAtkIcon;
				case 3: return Constants.PhysocsDefIcon;
				case 4: return Constants.MagicAtkIcon;
				case 5: return Constants.MagicDefIcon;
				case 6: return Constants.CriticalIcon;
				default: return default(string);
			}
		}
	}
}
