/*
 * Selects whether a date-time editor edits the date, the time, or both.
 */
namespace MobileClientObjectsShared.Controls
{
	public enum DateTimeEditorMode
	{
		Date,
		Time,
		DateAndTime
	}
}
