/*
 * Scrolls a notice label from the panel's right side toward the left, and uses curState to report
 * when a following item may start and when this one has left view. Init resets the offset and sets
 * the state to None. SetText measures the text and starts Flow. LateUpdate then advances the
 * offset each frame while the caller watches curState and answers ShowNextItem with DoneNextItem.
 */
using UnityEngine;

public class RsUINoticeBarItem : MonoBehaviour {
	
	public UILabel m_NoticeBarTextLabel;
	
	private Transform m_tsm;
	private float m_speed = 1f;

	private float m_pos;				// 현재 위치
	private float m_width;				// 전체 텍스트 길이( 위치용 - 시작점 w/2, 끝점 w/2 )
	private float m_panelWidth;			// 가로

	private State m_state;

	public enum State : int{
		None = 0, Flow, ShowNextItem, DoneNextItem, Finish
	};

	public State curState{
		get{ return m_state; }
	}

	public void Init( float panelWidth, float speed ){

		m_pos = 0f;
		m_width = 0f;
		m_speed = speed;
		m_panelWidth = panelWidth;
		m_state = State.None;
		
		UpdatePosition();
	}

	public void SetText( string txt ){

		RsUtil.SetLabelText( m_NoticeBarTextLabel, txt );
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_tsm);

		// Note: Anchor로 위치(포지션)가 보정되므로, e.g. 좌우Anchoring 상태면 bounds.center.x = 0 이 되므로 위치 계산에 사용하지 못함.
		m_width = bounds.size.x + 20f;  

		m_pos = 0f;
		
		m_state = State.Flow;
		UpdatePosition();
	}

	public void SetSpeed( float speed ){
		m_speed = speed;
	}

	public void DoneNextItem(){
		m_state = State.DoneNextItem;
	}

	void Awake(){
		m_tsm = transform;
	}

	void LateUpdate () {
		
		if(m_state == State.None || m_state == State.Finish ){
			return;
		}

		// 프레임속도(50fps로 환산) X 초당속도
		m_pos += RealTime.deltaTime * m_speed * 50f;

		// Nothing changes while in ShowNextItem, so Finish needs DoneNextItem first. For example,
		// with panelWidth 400 and width 300, ShowNextItem starts at offset 300 and Finish at 700.
		if(m_state != State.ShowNextItem ){
			
			if( m_width <= m_pos && m_state != State.DoneNextItem ){
				m_state = State.ShowNextItem;
			}
			else if( m_width + m_panelWidth <= m_pos ){
				m_state = State.Finish;
			}
		}

		UpdatePosition();
		
	}
	
	void UpdatePosition(){

		Vector3 pos = m_tsm.localPosition;
		pos.x = m_panelWidth - m_pos;
		m_tsm.localPosition = pos;
	}

}
