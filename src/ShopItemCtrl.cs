/*
 * Displays one shop item: a title label, a sprite chosen by name, and a stored prefab name. init
 * picks the sprite, then scales it to 70% of its current scale when its rendered bounds are at
 * least 0.3 wide or more than 0.4 tall. Otherwise it restores the scale captured in Awake.
 */
using UnityEngine;


/// <summary>
/// ショップ商品コントロール
/// </summary>
public class ShopItemCtrl : MonoBehaviour
{
    public string           spriteName;
    public string           prefabName;
    public UILabel          itemTitle;
    public tk2dSprite       itemSprite ;
    private Vector3         defaultScale;


    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Captured before init can shrink the sprite, so the else branch in init restores the
        // original scale.
        defaultScale = this.itemSprite.scale;
    }


    /// <summary>
    /// UI初期設定
    /// </summary>
    /// <param name="itemName">アイテム名</param>
    /// <param name="spriteName">画像ファイル名</param>
    /// <param name="prefabName">不使用</param>
    public void init(string itemName, string spName, string preName)
    {
        itemTitle.text    = itemName;
        itemSprite.spriteId = itemSprite.GetSpriteIdByName(spName);
        prefabName        = preName;

        // Bounds are measured after the sprite change. The shrink multiplies the current scale, so
        // repeated init calls with large sprites compound, for example 1.0 to 0.7 to 0.49, while z
        // is reset to 1.
        if ( this.itemSprite.GetComponent<Renderer>().bounds.size.x >= 0.3f )
        {
            Vector3 scl  = this.itemSprite.scale * 0.7f;   // 70%へ拡大率を下げる
                    scl.z= 1;
            this.itemSprite.scale = scl;
        }
        else if ( this.itemSprite.GetComponent<Renderer>().bounds.size.y > 0.4f )
        {
            Vector3 scl  = this.itemSprite.scale * 0.7f;   // 70%へ拡大率を下げる
                    scl.z= 1;
            this.itemSprite.scale = scl;
        }
        else
        {
            this.itemSprite.scale = this.defaultScale;
        }
    }

    public void PopItem()
    {
    }
};
