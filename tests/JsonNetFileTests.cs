/*
 * Checks JsonNetFile. It reads a named JSON resource and, when a file name is given, a saved copy
 * in the data path. Its typed getters convert what they can and otherwise fall back to defaults. A
 * second resource that is not a JSON object leaves its layer empty.
 */
using Xunit;

public class JsonNetFileTests : World
{
	[Fact]
	public void TheBundledAdTuningIsReadThroughTheTypedGetters()
	{
		JsonNetFile ads = new JsonNetFile("Ads");

		Assert.Equal(JsonNetFile.RequestState.SUCCEEDED, ads.GetRemoteRequestState());
		Assert.Equal(4, ads.GetIntValue("Level_Ends_Between_Ads"));
		Assert.Equal(10, ads.GetIntValue("Show_Upsell_Interval"));
	}

	[Fact]
	public void TheSavedCopyWinsOverTheBundledOne()
	{
		BootToMainMenu();
		System.IO.File.WriteAllText(System.IO.Path.Combine(dataPath, "bag_ads.txt"), "{ \"Level_Ends_Between_Ads\": 2 }");

		JsonNetFile ads = new JsonNetFile("Ads", "bag_ads.txt");

		// The saved copy overrides only the key it holds, and other keys still come from the
		// bundled file. GetKeyValues lists both sources for that key, hence a count of 2.
		Assert.Equal(2, ads.GetIntValue("Level_Ends_Between_Ads"));
		Assert.Equal(10, ads.GetIntValue("Show_Upsell_Interval"));
		Assert.Equal(2, ads.GetKeyValues("Level_Ends_Between_Ads").Count);
	}

	[Fact]
	public void TypedGettersConvertWhatTheyCanAndDefaultTheRest()
	{
		JsonNetFile file = new JsonNetFile("TestData/typed-values");

		// GetIntValue turns 2.9 into 2, so the value is truncated rather than rounded.
		Assert.Equal(2, file.GetIntValue("fraction"));
		Assert.Equal(2.9, file.GetDoubleValue("fraction"));
		Assert.Equal(7.0, file.GetDoubleValue("whole"));
		Assert.Equal("hello", file.GetStringValue("text"));
		// A number read as a string gives empty, a string read as an int gives 0, and a missing
		// key gives 0.
		Assert.Equal(string.Empty, file.GetStringValue("whole"));
		Assert.Equal(0, file.GetIntValue("text"));
		Assert.Equal(0, file.GetIntValue("missing"));
		// The raw whole number is stored as a long, 7L, under the LOCAL source.
		Assert.Equal(7L, file.GetKeyValues("whole")[JsonNetFile.JsonDataSource.LOCAL]);
	}

	[Fact]
	public void TextThatIsNotAJsonObjectLeavesTheLayerEmpty()
	{
		JsonNetFile file = new JsonNetFile("TestData/not-an-object");

		Assert.Equal(0, file.GetIntValue("whole"));
		Assert.Empty(file.GetKeyValues("whole"));
	}
}
