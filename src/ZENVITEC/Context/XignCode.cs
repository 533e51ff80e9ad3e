/*
 * Authenticates a user through XignCode by registering the given id and requesting a seed from the
 * lobby server. It then derives a cookie code from that seed and sends the code back for
 * verification.
 */
using Solnemex.Extension.Standard;
using ZENVITEC.UI;

namespace ZENVITEC.Context
{
	public abstract class XignCode : LobbyContextAbstract
	{
		protected XignCode() { }

		public static void XignCodeAuth(string garnorexId)
		{
			ZENVITEC.XignCode xigncode = new ZENVITEC.XignCode();
			xigncode.SetUserInfoToXignCode(garnorexId);

			//XignCode認証
			LobbyServerAPI.SeedXignCookie((PacketXignCodeSeedResult result) =>
			{
				//XignCookie生成
				string cookieCode = xigncode.GetCookieCode(result._Seed);

				LobbyServerAPI.AuthXignCookie((PacketXignCodeAuthResult xignResult) =>
				{
					if (xignResult._Result != (int)PacketXignCodeAuthResult.Result.SUCCESS)
					{
					}
				}, cookieCode);
			});
		}

	}
}
