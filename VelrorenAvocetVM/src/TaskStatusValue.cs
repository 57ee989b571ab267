/// <summary>
/// String constants for the task status values OK and ERROR.
/// </summary>
public static class TaskStatusValue
{
	public const string Ok = "OK";
	public const string Error = "ERROR";
}
