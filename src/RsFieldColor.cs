/*
 * Tints whichever renderers sit on its object (tk2d sprite, SpriteRenderer, skeleton animation,
 * particle system). Each present one receives the visible color times TintColor; the cached
 * lookups in Awake must run first.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsFieldColor : MonoBehaviour
{
    protected tk2dBaseSprite tk2dSprite = null;
    protected SpriteRenderer unitySprite = null;
    protected SkeletonAnimation skeleton = null;
    protected Color VisibleColor = RsColor.white;
    protected ParticleSystem particle = null;

    public Color TintColor = RsColor.white;
    protected Color EditorUpdateTintColor = RsColor.white;

    private void Awake()
    {
        this.tk2dSprite = this.gameObject.GetComponent<tk2dBaseSprite>();
        unitySprite = this.gameObject.GetComponent<SpriteRenderer>();
        skeleton = this.gameObject.GetComponent<SkeletonAnimation>();
        particle = this.gameObject.GetComponent<ParticleSystem>();
    }

    public Color GetSpriteVisibleColor()
    {
        return VisibleColor;
    }

    /// <summary>
    /// The same product is written to every renderer that was found; renderers missing from the
    /// object are skipped.
    /// </summary>
    public void SetSpriteVisibleColor(Color newVisibleColor)
    {
        this.VisibleColor = newVisibleColor;
        if (tk2dSprite != null)
        {
            this.tk2dSprite.color = (newVisibleColor * this.TintColor);
        }
        if (unitySprite != null)
        {
            unitySprite.color = (newVisibleColor * this.TintColor);
        }
        if (skeleton != null)
        {
            skeleton.TintColor = (newVisibleColor * this.TintColor);
        }
        if(particle != null)
        {
            particle.startColor = (newVisibleColor * this.TintColor);
        }
    }
}
