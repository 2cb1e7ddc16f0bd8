namespace DailyGoalsLibrary
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Thin layer over IDataSource fixing the element type to Goal.
	/// </summary>
	public class GoalRepository
	{
		IDataSource source;

		public GoalRepository(IDataSource source)
		{
			this.source = source;
		}

		public void AddGoal(Goal goal)
		{
			this.source.Insert<Goal>(goal);
		}

		public IEnumerable<Goal> GetGoals(Func<Goal, bool> filter = null)
		{
			var goals = this.source.GetAll<Goal>(filter);
			return goals;
		}

		public void UpdateGoal(Goal goal)
		{
			// Goal.Id must be set, or the concatenation shows nothing after the word.
			System.Console.WriteLine("Updating " + goal.Id);
			this.source.Update<Goal>(goal);
		}
	}
}
