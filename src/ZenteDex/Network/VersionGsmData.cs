namespace ZenteDex.Network
{
	// 인포데스크 환경설정 조회
	public class InfodeskOptionReq : Req_Valrinor
	{
		public string appVer;		// 앱 버전
		public string os;		// OS(Android, iOS)
		/// <summary>
		/// Sent together with appVer and os, so the server can answer with appVerStatus and
		/// appLatestVersion.
		/// </summary>
		public int revisionNum;		// 리비전 넘버
	
		public InfodeskOptionReq()
		{
		}

		public override string Url
		{
			get { return "myhome_game://v1/version/infodeskOption"; }
		}
	}
	
	public class InfodeskOptionRes : Res_Valrinor
	{
		public string cdnAddress1;
		public string cdnAddress2;
		public string imageServerAddress;
		/// <summary>
		/// Delays are given in whole seconds.
		/// </summary>
		public int reLoginSeconds;              
		public int reConnectSeconds;            
		public string appUpdateUrl1;
		public string appUpdateUrl2;
		public bool appReview;
		public string termsServiceUrl;
		public string appVerStatus;
		public string appLatestVersion;

		public InfodeskOptionRes()
		{
		}
	}
}
