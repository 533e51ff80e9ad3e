/*
 * Adds no members of its own, so all its behavior is inherited from UIVariablePanel.
 */
using UnityEngine;

using Solnemex;
using DesignScriptEditor;

namespace ZENVITEC.UI
{
	public class BeforeBattleControl : UIVariablePanel, IDesignScript
	{
	}
}
