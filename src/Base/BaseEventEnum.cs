/*
 * Declares one event code, UnKnownErr, fixed at 1048576.
 */
namespace BraroNia.Base
{
	public enum BaseEventEnum
	{
		UnKnownErr = 1048576
	}
}
