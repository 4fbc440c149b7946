using UnityEngine;
using ZenteDex.GameContext;

/// <summary>
/// Crop popup of the profile photo (Profile_ImageCrop): shows the picked or shot picture, and on
/// confirm cuts the centred square out of it and hands it to the photo preview for the upload.
/// </summary>
public class RsUIWindowPopupImageCrop : RsUIWindow
{
	public UITexture image;

	private string m_ImagePath;
	private Texture2D m_SourceTexture;

	public void ShowImageCrop(string imgPath, Texture2D tex)
	{
		m_ImagePath = imgPath;
		m_SourceTexture = tex;

		if (image != null)
			image.mainTexture = tex;

		ShowWindow();
	}

	/// <summary>
	/// The centred square of the source picture, as a new texture.
	/// </summary>
	public static Texture2D CropSquare(Texture2D source)
	{
		int size = Mathf.Min(source.width, source.height);
		int x = (source.width - size) / 2;
		int y = (source.height - size) / 2;

		Texture2D result = new Texture2D(size, size, source.format, false);
		result.SetPixels(source.GetPixels(x, y, size, size));
		result.Apply();

		return result;
	}

	public void OnButton_Crop()
	{
		if (m_SourceTexture == null)
			return;

		Texture2D cropped = CropSquare(m_SourceTexture);

		if (image != null)
			image.mainTexture = null;

		RsUtil.DestroyTexture(ref m_SourceTexture, true);
		m_SourceTexture = null;

		CloseWindow();

		RsUIMode.WindowPhotoPreview.UploadImage(m_ImagePath, cropped);
	}

	public void OnButton_Cancel()
	{
		if (image != null)
			image.mainTexture = null;

		RsUtil.DestroyTexture(ref m_SourceTexture, true);
		m_SourceTexture = null;

		CloseWindow();
	}
}
