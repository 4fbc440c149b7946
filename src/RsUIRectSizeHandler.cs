using UnityEngine;

/// <summary>
/// UI의 사이즈를 동일하게 맞추는 핸들러.
/// 편한 사용을 위해 Onable 이 기본 갱신주기이고 Update , Start로 각각 조절 가능하다.
/// </summary>
[ExecuteInEditMode]
public class RsUIRectSizeHandler : MonoBehaviour
{
    public enum eUpdateKind
    {
		onEnable,
		/// <summary>
		/// Also the default, since refreshing in OnEnable can miss size changes.
		/// </summary>
		onUpdate,		// OnEnable에서 하면 갱신이 안된됨.
		onStart,
    }

    // 타겟 이미지 오브젝트
    public UIRect TargetRect = null;

    // 갱신 시점
    public eUpdateKind UpdateKind = eUpdateKind.onUpdate;
    protected UIWidget myWidget;

    protected UIPanel targetPanel = null;
    protected UIWidget targetWidget = null;
	
    // 초기화
    public void Awake()
    {
		myWidget = gameObject.GetComponent<UIWidget>();

        // The target components are cached once, so changing TargetRect at runtime has no effect.
        if(TargetRect != null)
        {
			targetPanel = TargetRect.gameObject.GetComponent<UIPanel>();
			targetWidget = TargetRect.gameObject.GetComponent<UIWidget>();
        }
    }

	public void Start()
	{
		if( UpdateKind == eUpdateKind.onStart )
			UpdateRectSize();
	}

	// 활성화때 갱신
	protected virtual void OnEnable()
	{
		if( UpdateKind == eUpdateKind.onEnable )
			UpdateRectSize();
	}

    // 갱신
    public void Update()
    {
		if( UpdateKind == eUpdateKind.onUpdate )
			UpdateRectSize();
    }

	// 수동갱신
	public void UpdateRectSize()
	{
		if( myWidget != null )
		{
			// A target widget takes priority over a panel on the same object.
			if(targetWidget != null)
			{
				myWidget.width = targetWidget.width;
				myWidget.height = targetWidget.height;
			}
			else if(targetPanel != null)
			{
                // 소수점때문에 FloorToInt 실행
                myWidget.width = Mathf.FloorToInt(targetPanel.width);
                // Panel sizes are floats; for example a width of 300.7 becomes 300.
                myWidget.height = Mathf.FloorToInt(targetPanel.height);
			}
		}
	}
}
