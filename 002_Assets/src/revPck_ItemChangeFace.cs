/// <summary>
/// A result byte plus the full new look: hair, colors, tattoo, four custom face parts and face
/// type.
/// </summary>
public class revPck_ItemChangeFace
{
	public byte byResult;
	public byte byHairType;
	public byte byHairColor;
	public byte byEyeColor;
	public byte bySkinColor;
	public byte byTatooType;
	public int nCustomEyeShadow;
	public int nCustomEyelashes;
	public int nCustomBrush;
	public int nCustomLib;
	public int nFaceType;
}
