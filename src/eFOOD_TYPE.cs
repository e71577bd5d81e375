/// <summary>
/// s_lunchbox_objects.type: a plain piece, or a piece that joins to the pieces it touches.
/// </summary>
public enum eFOOD_TYPE
{
	NORMAL = 0,
	JOIN = 1,
}
