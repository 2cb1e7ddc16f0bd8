/*
 * Passes Goal inserts, reads and updates to an IDataSource. A null filter returns every goal, and
 * each update logs the goal's Id to the console.
 */
namespace DailyGoalsLibrary
{
	using System;
	using System.Collections.Generic;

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
			return this.source.GetAll<Goal>(filter);
		}

		public void UpdateGoal(Goal goal)
		{
			System.Console.WriteLine("Updating " + goal.Id);
			this.source.Update<Goal>(goal);
		}
	}
}
