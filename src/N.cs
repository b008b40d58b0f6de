/// <summary>
/// よく使う数値。
/// </summary>
public static class N
{
	public const int NUM_9 = 9;
	public const int NUM_18 = 18;
	public const int NUM_100 = 100;
}
