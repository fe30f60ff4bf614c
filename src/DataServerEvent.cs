/// <summary>
/// One timed event of the game server with its rewards; compIdx is the Idx of reward_table.
/// </summary>
public class DataServerEvent : CouponServerData
{
}
