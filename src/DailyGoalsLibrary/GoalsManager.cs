/*
 * Reads and creates a day's goals through a repository, keyed by calendar date without time, and
 * passes edits straight through.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DailyGoalsLibrary
{
    public class GoalsManager
    {
        GoalRepository repository;

        public GoalsManager(GoalRepository repository)
        {
            this.repository = repository;
        }

        public List<Goal> GetGoalGroup(DateTime date)
        {
            // Generated goals store date.Date, so any time on that day finds them.
            return repository.GetGoals(g => g.Date == date.Date).ToList();
        }

        public List<Goal> GenerateGoalGroup(DateTime date)
        {
            const int numGoalsPerGoalGroup = 3;
            
            List<Goal> result = new List<Goal>();

            for (int i = 0; i < numGoalsPerGoalGroup; i++)
            {
                result.Add(new Goal()
                {
                    Id = Guid.NewGuid().ToString(),
                    Date = date.Date
                });

                // Each goal is saved as it is built, so a second call for the same day adds three
                // more goals.
                repository.AddGoal(result[i]);
            }


            return result;
        }

        public void UpdateGoal(Goal goal)
        {
            repository.UpdateGoal(goal);
        }

    }
}
