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
		public Data.Environment environment { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			DontDestroyOnLoad(gameObject);
		}

		public void SetupWebAddress(Data.Environment environment) { this.environment = environment; }

		public void Login(SystemLanguage language)
		{
			bool isChangeId = this.GarnorexID == null;
			if(isChangeId) { this.GarnorexID = (Math.Abs(Guid.NewGuid().GetHashCode()) % 900000000 + 100000000).ToString(); }
			this.RefreshToken();
		}

		public void RefreshToken()
		{
			this.GarnorexToken = Guid.NewGuid().ToString("N");
			this.onAuthFinish?.Invoke(AuthResultCode.SUCCESS, false);
		}
	}
}
