namespace SyriRen.Evrotec
{
	/// <summary>
	/// How many video windows a layout shows (also an index into the array of layouts).
	/// </summary>
	public enum ImageLayoutStyle
	{
		Undefined = -1,
		OneImage = 0,
		FourImages = 1,
		SixImages = 2,
		NineImages = 3
	}
}
