/*
 * Applies the Korean or the English texture, chosen by the current language, to a named material
 * property on this object's renderer when it wakes. In play mode it then drops the reference to
 * the texture not chosen.
 */
using UnityEngine;
using ZenteDex.GameData;



[ExecuteInEditMode]
public class RsLanguageTextureControl : MonoBehaviour {
	public Texture2D tex_Kor = null;
	public Texture2D tex_Eng = null;
	public string propertyName = "_MainTex";


	private void Awake() {
		Renderer rdr = null;
		ParticleSystem prtSys = this.gameObject.GetComponent<ParticleSystem>();
		if(prtSys != null)
		{
			rdr = prtSys.GetComponent<Renderer>();
		}
		else
		{
			rdr = this.GetComponent<Renderer>();
		}

		if(rdr != null)
		{
			Material mat = null;
			// Renderer.material gives this renderer its own material instance, so other objects
			// sharing the material keep their texture.
			mat = rdr.material;
			if (mat != null)
			{
				Texture2D tex = GetTexture2D(RsLanguage.CurrentLanguage);
				// A null texture leaves the material and both fields untouched.
				if (tex != null)
				{
					mat.SetTexture(propertyName, tex);
					RemoveUnUsedTexture(tex);
				}
			}
		}
	}

    public Texture2D GetTexture2D(RsLanguage.eDefine define)
    {
        switch (RsLanguage.CurrentLanguage)
        {
            case RsLanguage.eDefine.KOREA:
                return tex_Kor;
            default:
                return tex_Eng;
        }
    }
	private void RemoveUnUsedTexture(Texture2D selectedTex)
	{
		if (Application.isPlaying)
		{
			if (tex_Kor != selectedTex)
				tex_Kor = null;
			if (tex_Eng != selectedTex)
				tex_Eng = null;
		}
	}
}
