/*
 * Holds one goal's text, completion flag and date, stored as a SQLite row.
 */
namespace DailyGoalsLibrary
{
	using System;

	public class Goal
	{
		public string Id { get; set; }
		public string Text { get; set; }
		public bool IsComplete { get; set; }
		public DateTime Date { get; set; }
	}
}
