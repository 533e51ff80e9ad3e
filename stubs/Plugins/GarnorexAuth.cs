// Stand-in for the Garnorex sign-in SDK: Login succeeds at once with an id and a token made here; no account service is asked.
using System;
using UnityEngine;

namespace com.garnorex.auth
{
	public class GarnorexAuth : Solnemex.SolnemexSingletonBehaviour<GarnorexAuth>
	{
		public event Action<AuthResultCode, bool> onAuthFinish;
		public string GarnorexID { get; private set; }
		public string GarnorexToken { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			DontDestroyOnLoad(gameObject);
		}

		// The account service's address: there is no account service here to ask.
		public void SetupWebAddress(Data.Environment environment) { }

		/// <summary>Signs in: the first sign-in makes the id (and says so); each one makes a new token.</summary>
		public void Login(SystemLanguage language)
		{
			bool isChangeId = this.GarnorexID == null;
			if(isChangeId) { this.GarnorexID = (Math.Abs(Guid.NewGuid().GetHashCode()) % 900000000 + 100000000).ToString(); }
			this.NewToken(isChangeId);
		}

		public void RefreshToken() { this.NewToken(false); }

		void NewToken(bool isChangeId)
		{
			this.GarnorexToken = Guid.NewGuid().ToString("N");
			this.onAuthFinish?.Invoke(AuthResultCode.SUCCESS, isChangeId);
		}
	}
}
