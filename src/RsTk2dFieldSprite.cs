using UnityEngine;

/// <summary>
/// 필드 영역(바닥/벽)에 맞춰 늘린 tk2d 스프라이트 - 네 모서리(RectPoints, 월드 좌표)에 스프라이트를 펴고,
/// UVScale 만큼 (타일 개수대로) 반복한다
/// </summary>
public class RsTk2dFieldSprite : tk2dBaseSprite
{
	/// <summary>
	/// 네 모서리 (월드 좌표): 왼쪽 아래, 왼쪽 위, 오른쪽 아래, 오른쪽 위
	/// </summary>
	public Vector3[] RectPoints = new Vector3[4];

	/// <summary>
	/// UV 반복 횟수
	/// </summary>
	public Vector2 UVScale = Vector2.one;

	public bool IsWall = false;
	public int TileWidth = 1;
	public int TileHeight = 1;

	private Vector3[] mLocalVertices = new Vector3[4];
	private Vector2[] mUVs = new Vector2[4];
	private Color mVertexColor = Color.white;

	public Vector3[] LocalVertices { get { return mLocalVertices; } }
	public Vector2[] UVs { get { return mUVs; } }

	/// <summary>
	/// 평평한 타일 정보 (벽 여부, 모서리, UV 반복, 타일 개수)
	/// </summary>
	public void SetFlatTileInfo(bool isWall, Vector3[] rectPoints, Vector2 uvScale, int width, int height)
	{
		IsWall = isWall;
		if (rectPoints != null && rectPoints != RectPoints)
		{
			for (int i = 0; i < 4 && i < rectPoints.Length; ++i)
				RectPoints[i] = rectPoints[i];
		}
		UVScale = uvScale;
		TileWidth = width;
		TileHeight = height;
		Build();
	}

	/// <summary>
	/// 영역의 월드 모서리(RsFieldTileMgr.GetAreaWorldCorners 순서)에 맞춘다
	/// </summary>
	public void SetSpriteInfoByAreaWorldCorners(Vector3[] corners)
	{
		if (corners == null || corners.Length < 4)
			return;
		// 모서리 2, 3 은 사각형을 도는 순서에서 스프라이트 정점 순서로 바꾼다
		RectPoints[0] = corners[0];
		RectPoints[1] = corners[1];
		RectPoints[2] = corners[3];
		RectPoints[3] = corners[2];
		Build();
	}

	protected override void UpdateGeometry()
	{
		UpdateVertices();
		UpdateColors();
	}

	protected override void UpdateVertices()
	{
		for (int i = 0; i < 4; ++i)
			mLocalVertices[i] = transform.InverseTransformPoint(RectPoints[i]);

		mUVs[0] = new Vector2(0f, 0f);
		mUVs[1] = new Vector2(0f, UVScale.y);
		mUVs[2] = new Vector2(UVScale.x, 0f);
		mUVs[3] = new Vector2(UVScale.x, UVScale.y);
	}

	protected override void UpdateColors()
	{
		mVertexColor = color;
	}
}
