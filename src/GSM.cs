/*
 * Declares a generic single-argument callback delegate and an interface for receiving messages,
 * executing JSON and deferring execution.
 */
using UnityEngine;


public delegate void GSMHandler<GSM>( GSM req );


public interface IGSMDelegate
{
	void RecvMessage(System.Object valueObj);
	void Execute( string json);

	//실행유보함수
	void ExecuteLater(bool clear, bool kindChange,eGSMExecuteKind nextKind);
	void SetExecuteKind( eGSMExecuteKind kind );
}
