public enum SERVICE_RESULTS
{
	SUCCESSFUL,
	CANCELLED,
	FAILED,
	// FacebookConnectButton tests OK for a successful login: the same value under a second name.
	OK = SUCCESSFUL,
}
