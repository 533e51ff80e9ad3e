/*
 * Panel type that joins UIVariablePanel with the design script interface and adds no members of
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Solnemex;

namespace ZENVITEC.UI {
	public class ControllerConfigPanelControl : UIVariablePanel , DesignScriptEditor.IDesignScript {
	}
}
