/// <summary>
/// Holds four float settings per category, with defaults of 15 for girl01 and boy01, 1 for npc and
/// -1 for objs.
/// </summary>
public class RsTk2dMaterialDestroyInfo
{
    public float girl01;
    public float boy01;
    public float npc;
    public float objs;

    public RsTk2dMaterialDestroyInfo()
    {
        girl01  = 15.0f;
        boy01   = 15.0f;
        npc     = 1.0f;
        objs    = -1.0f;
    }
}
