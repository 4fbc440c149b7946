using UnityEngine;

/// <summary>
/// 게이지 - fillAmount 를 주면 그 값까지 차오르고, fillAmountForce 는 바로 그 값으로
/// </summary>
public class RsUIGauge : MonoBehaviour
{
	public UIBasicSprite FillSprite;
	public UIProgressBar ProgressBar;

	/// <summary>
	/// 초당 차오르는 양
	/// </summary>
	public float FillSpeed = 1f;

	private float mCurrent = 0f;
	private float mGoal = 0f;

	public float fillAmount
	{
		get { return mGoal; }
		set { mGoal = Mathf.Clamp01(value); }
	}

	public float fillAmountForce
	{
		get { return mCurrent; }
		set
		{
			mGoal = mCurrent = Mathf.Clamp01(value);
			Apply();
		}
	}

	/// <summary>
	/// start 에서 goal 까지 차오르게
	/// </summary>
	public void UpdateAmount(float start, float goal)
	{
		fillAmountForce = start;
		fillAmount = goal;
	}

	void Update()
	{
		if (Mathf.Approximately(mCurrent, mGoal))
			return;
		mCurrent = Mathf.MoveTowards(mCurrent, mGoal, FillSpeed * Time.deltaTime);
		Apply();
	}

	private void Apply()
	{
		if (FillSprite != null)
			FillSprite.fillAmount = mCurrent;
		if (ProgressBar != null)
			ProgressBar.value = mCurrent;
	}
}
