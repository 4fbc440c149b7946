using UnityEngine;


public interface IFieldPlane {

	Plane Field_Plane();

	/// <summary>
	/// Each conversion has a float overload and a Vector3 overload. Implementations should give the
	/// same result for both.
	/// </summary>
	Vector3 Field_LocalToWorld( float x, float y, float z );
	Vector3 Field_LocalToWorld( Vector3 localPos );
	Vector3 Field_WorldToLocal( float x, float y, float z );
	Vector3 Field_WorldToLocal( Vector3 worldPos );

	//필드 객체와 같은 평면에 있는 가상의 월드 위치
	Vector3 Field_PlaneWorldPos();
}
