// Win32 error codes Patcher looks for in the low word of an IOException's HRESULT.
public enum ERROR_CODE
{
	ERROR_HANDLE_DISK_FULL = 39,
	ERROR_DISK_FULL = 112,
}
