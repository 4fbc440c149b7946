/*
 * Ties a drawn grid line to its zone and placement flags, for toggling and destruction.
 */
using Vectrosity;

public class RsGridObject
{
    public int ZoneId;

    public eRsPlaceOption placeOption;

    public VectorLine gridObject;

    public RsGridObject(int zoneId, eRsPlaceOption p, VectorLine o)
    {
        this.ZoneId = zoneId;
        this.placeOption = p;
        this.gridObject = o;
    }

    public bool CheckProper(eRsPlaceOption p)
    {
        // True when p contains every flag of this grid, so a grid of IsFloor | IsCanMove fails
        // against IsFloor alone.
        return (this.placeOption & p) == this.placeOption;
    }

    public void SetActiveGrid(bool flag)
    {
        if (this.gridObject != null)
        {
            this.gridObject.vectorObject.SetActive(flag);
        }
    }

    public void Destory()
    {
        VectorLine.Destroy(ref this.gridObject);
    }
}
