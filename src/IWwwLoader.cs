/*
 * Loads a texture from a URL and passes the result to a callback.
 */
using UnityEngine;



public interface IWwwLoader {

	void LoadTexture( string url, System.Action<Texture2D>  callback );

}
