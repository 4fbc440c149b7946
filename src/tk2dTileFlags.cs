/// <summary>
/// Tile flag bits in the top byte of a 32-bit value: FlipX, FlipY and Rot90, which combine by OR.
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
    None    = 0x00000000,
    FlipX   = 0x01000000,
    FlipY   = 0x02000000,
    Rot90   = 0x04000000,
}
