/*
 * Text binding that passes the bound string to the image loader on the same object as a profile
 * image source.
 */
using UnityEngine;

[RequireComponent(typeof(RsUIUrlImageLoader))]
public class RsNguiUrlImageBinding : NguiTextBinding
{
	protected RsUIUrlImageLoader ImageLoader;
	
	public RsNguiUrlImageBinding()
	{
	}

	public override void Awake()
	{
		base.Awake();
		// The loader is looked up once here; if it is missing, later values are dropped.
		ImageLoader = gameObject.GetComponent<RsUIUrlImageLoader>();
	}

	protected override void ApplyNewValue(string newValue)
	{
		if (ImageLoader != null)
		{
			RsUtil.SetProfileImage(newValue, ImageLoader);
		}
	}
}
