/*
 * Distribution store, platform and web API result codes. The result codes reuse HTTP status
 * numbers, such as 404 for not found.
 */
namespace ZENVITEC.Web
{
	public enum DistributionCode : int {
		Garnorex = 0,
		GooglePlay = 1,
		Amazon = 2,
		Lguplus = 3,
		TStore = 4,
		KT = 5,
	}

	public enum PlatformCode : int {
		Android = 0,
		iPhone = 1,
		Facebook = 2,
	}

	public enum WebAPIResultCode : int {
		Unknown = 0,
		OK = 200,
		ErrorRequest = 400,
		ErrorAuthFail = 401,
		ErrorAuthority = 403,
		ErrorNotFound = 404,
		ErrorAPIExecute = 500,
	}
}
