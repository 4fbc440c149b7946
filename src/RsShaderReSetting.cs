/*
 * In Awake, replaces the material shader of this object's SpriteRenderer with the shader named by
 * ShaderName. Nothing changes when no name is set or no such shader exists.
 */
using UnityEngine;

public class RsShaderReSetting : MonoBehaviour
{
	private SpriteRenderer targetSprite;
	[HideInInspector]
	public string ShaderName;
	
	void Awake()
	{
		if (!string.IsNullOrEmpty(ShaderName))
		{
			targetSprite = GetComponent<SpriteRenderer>();
			if (targetSprite.material != null)
			{
				Shader shader = Shader.Find(ShaderName);
				if (shader != null)
				{
					targetSprite.material.shader = shader;
				}
			}
		}
	}
}
