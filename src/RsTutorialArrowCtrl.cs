/*
 * Keeps a tutorial arrow on a field tile. Every frame it turns myCoord into a world position, adds
 * a 2D offset, sets z to zero, and converts the result to an NGUI position. The other methods set
 * the offset, flip the arrow left or right, or rotate it around z.
 */
using UnityEngine;

public class RsTutorialArrowCtrl : MonoBehaviour {

	private bool isAttatchField = false;

	public GameObject ArrowObject;
	
	public TileCoord myCoord;

	public Vector2 targetPos = Vector3.zero;
	public Vector2 offset = Vector2.zero;

	private void Update() {
		SetCoord( myCoord );
	}

	// 유니티에 있는 화살표를 제어 하는 함수


	public void SetCoord( TileCoord coord ) {
		// Any exception from the tile lookup is swallowed, so the arrow stays where it was last
		// placed.
		try {
			targetPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord( coord , eRsFieldZValue.Zero );
			SetPosition( targetPos );
		}
		catch (System.Exception) {
		}
	}

	public void SetPosition(Vector3 pos) {
		Vector3 newPos = pos;
		newPos.x += offset.x;
		newPos.y += offset.y;
		// Example: a position of (3, 2, 5) with offset (1, -0.5) becomes (4, 1.5, 0) before
		// conversion.
		newPos.z = 0;
		transform.position = RsUtil.CalcWorldToNgui(newPos);
	}

	public void SetAttatchField(bool flag) {
		isAttatchField = flag;
	}

	public void SetActive(bool flag) {
		gameObject.SetActive( flag );
	}

	/// <summary>
	/// The offset is stored in world space, and SetPosition adds it to the world
	/// position before converting.
	/// </summary>
	public void SetOffset(Vector2 mOffset) {
		offset = mOffset;
	}
	
	public void SetDirection(TArrowDirection direction) {
		// LEFT sets the x scale to 1 and RIGHT sets it to -1, which mirrors the arrow. Any other
		// value leaves the scale as it is.
		switch(direction) {
		case TArrowDirection.LEFT : 
			transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
			break;
		case TArrowDirection.RIGHT : 
			transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.z);
			break;
		}
	}

	public void SetArrowAngle(float ang) {
		transform.rotation = Quaternion.Euler( 0f, 0f, ang);
	}
}
