/*
 * Subclass of RsUIUrlImageLoader that only adds a UIWidget reference.
 */
using UnityEngine;

public class RsUIUrlImageLoaderField : RsUIUrlImageLoader
{
  public UIWidget m_Widget;

}
