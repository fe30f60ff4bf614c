/*
 * Selects the Adjust SDK environment, sandbox or production.
 */
namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox = 0,
		Production = 1
	}
}
