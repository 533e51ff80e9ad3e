/*
 * Abstract lobby scene context adding nothing to the shared accessors.
 */
using UnityEngine;
using Solnemex;
using Network;

namespace ZENVITEC.Context
{
	public abstract class LobbyScene : LobbyContextAbstract
	{
		
	}
}
