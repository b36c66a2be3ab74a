/// <summary>
/// Two ad network queue orders, numbered from one: round robin and priority.
/// </summary>
public enum AdNetworkQueueType
{
	RoundRobin = 1,
	Priority = 2
}
