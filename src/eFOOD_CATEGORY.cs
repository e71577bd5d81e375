/// <summary>
/// s_lunchbox_objects.category. The food panel lists FOOD and ADDITION pieces, which the
/// diagnosis and fortune count as OKAZU and STAMP: the same values under two names.
/// </summary>
public enum eFOOD_CATEGORY
{
	INVALID = 0,
	LUNCHBOX = 1,
	GUDETAMA = 2,
	OKAZU = 3,
	FOOD = OKAZU,
	STAMP = 4,
	ADDITION = STAMP,
	BG = 5,
}
