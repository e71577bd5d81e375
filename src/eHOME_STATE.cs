/// <summary>
/// States of the home screen (HomeStateManagement). The cooking states follow each other from
/// COOKING_MANAITA, one per cookware: CookingArrow steps through them by adding to the value.
/// </summary>
public enum eHOME_STATE
{
	INVALID = 0,
	INITIALIZE = 1,
	IDLE_LEFT = 2,
	IDLE_RIGHT = 3,
	COOKING_MANAITA = 4,
	COOKING_FLYPAN = 5,
	COOKING_NABE = 6,
	COOKING_MICROWAVE = 7,
}
