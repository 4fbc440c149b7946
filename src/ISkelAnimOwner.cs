using UnityEngine;

	
//SkelAnimControl을 가지는 객체 인터페이스
public interface ISkelAnimOwner
{
	RsSkelAnimControl	  GetSkelAnimControl();

	GameObject 		  MyObject();
	MonoBehaviour 	  MyMonoBehaviour();

	Vector3			GetLossyScale();

	/// <summary>
	/// Scale and facing are set together by one call.
	/// </summary>
	void			SetLocalScale( Vector3 scale, bool isDirLeft );
	Vector3			GetLocalScale();


	//wait 제어
	bool			IsAllowWaitState{ get; }
	//wait 또는 default 상태 변경일때
	void 			OnSkelAnimEvent( eSkelAnimEvent animEvent, string prevStateName, string nextStateName );


	//캐싱 모드
	bool IsCashingMode{ get; }
	bool IsCashingClearAtReset { get; } 
	//캐싱에 대한 종류 구별
	int CashingKind { get; }
	/// <summary>
	/// A plain int. No range is fixed here.
	/// </summary>
	int CashingInstID{ get; }
}
