/*
 * The kinds of grocery. The real kinds are the values 1 to 10, which Bag uses as indices when it
 * counts one of each kind; NONE is no kind and ALL, outside that range, matches every kind in the
 * goals.
 */
public enum GroceryType
{
	NONE = 0,
	MILK = 1,
	EGGS = 2,
	BREAD = 3,
	BANANA_L = 4,
	BANANA_R = 5,
	CAN = 6,
	JAR = 7,
	CEREAL = 8,
	SODA = 9,
	WATERMELON = 10,
	ALL = 11
}
