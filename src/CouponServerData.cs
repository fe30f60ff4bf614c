/// <summary>
/// A game server answer with rewards: result is "OK" or the server's error code, desc its text.
/// </summary>
public class CouponServerData
{
	public string result = string.Empty;
	public string desc = string.Empty;
	public Reward[] compList = new Reward[0];

	/// <summary>
	/// compIdx says what is given (for coupons 0 = compCnt gold, 1 = the pre-order costume), compDesc
	/// the message shown with it.
	/// </summary>
	public class Reward
	{
		public int compIdx = 0;
		public int compCnt = 0;
		public string compDesc = string.Empty;
	}
}
