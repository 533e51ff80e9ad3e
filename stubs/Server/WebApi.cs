// Stand-in for the game's web API (the ignition checks, the terms agreement and the shop login page of the in-game web view).
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using LitJson;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
	public static class WebApi
	{
		public static async Task Answer(ServerHost host, HttpContext context, string api)
		{
			IFormCollection form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
			string id = form?["garnorex_id"].ToString() ?? "";
			string token = form?["garnorex_token"].ToString() ?? "";
			host.Log("[Web] " + api + " garnorex_id=" + id);
			// Every request of the game carries the signed-in account.
			if(id.Length == 0 || token.Length == 0)
			{
				context.Response.StatusCode = 401;
				return;
			}
			var answer = new Dictionary<string, object>();
			switch(api.Trim('/'))
			{
				case "ignition/reviewinformation": answer["is_under_review"] = host.Store.Environment.review_flag; answer["review_version"] = host.Store.Environment.review_version; break;
				case "ignition/gamemaintenance": answer["is_game_maintenance"] = host.Options.WebMaintenance; break;
				case "ignition/openbrowser": answer["is_open_browser"] = false; answer["open_browser_parameter"] = ""; break;
				case "ignition/displaytitle": answer["is_display_title"] = true; break;
				case "ignition/registerreviewuser": answer["result"] = true; break;
				case "terms/agreement": answer["result"] = true; break;
				case "shop/login":
					context.Response.ContentType = "text/html; charset=utf-8";
					await context.Response.WriteAsync("<html><body>" + WebUtility.HtmlEncode(form?["redirect_page"].ToString() ?? "") + "</body></html>");
					return;
				default:
					context.Response.StatusCode = 404;
					return;
			}
			context.Response.ContentType = "application/json";
			await context.Response.WriteAsync(JsonMapper.ToJson(answer));
		}
	}
}
