/// <summary>
/// The app markets a rating prompt can target: Google Play or Amazon.
/// </summary>
public enum UniRateMarketType
{
	GooglePlay,
	AmazonAppstore
}
