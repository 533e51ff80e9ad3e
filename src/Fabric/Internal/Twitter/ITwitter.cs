/*
 * Internal contract for a Twitter bridge: log in or out, read the session, then pass it to email
 * requests and card posts.
 */
namespace Fabric.Internal.Twitter
{
	internal interface ITwitter {
		void LogIn();
		void LogOut();
		Fabric.Twitter.TwitterSession Session();
		void RequestEmail(Fabric.Twitter.TwitterSession session);
		void Compose(Fabric.Twitter.TwitterSession session, Fabric.Twitter.Card card);
	}
}
