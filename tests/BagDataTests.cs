using System.Collections.Generic;
using Xunit;

public class BagDataTests
{
	[Fact]
	public void FullnessIsTheShareOfGridCellsTheShapesCover()
	{
		BagData bag = new BagData();
		bag.Init(null);
		bag.groceries.Add(new GroceryData { shape = new[] { "11" } });
		bag.groceries.Add(new GroceryData { shape = new[] { "10", "11" }, orientation = Orientation.LEFT });

		Assert.Equal(5f / 12f * 100f, bag.GetFullnessPercentage(3, 4), 3);
		// Without an owning bag there is no grid to measure against.
		Assert.Equal(0f, bag.GetFullnessPercentage());
	}
}
