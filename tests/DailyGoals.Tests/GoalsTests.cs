/*
 * Drives the app through the text host over a temporary SQLite file, and polls that file because
 * edits are saved after a delay. Other tests exercise the view models, the controller and the
 * manager directly.
 */
namespace DailyGoals.Tests
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using DailyGoalsLibrary;
	using DroidHost;
	using Xunit;

	public class GoalsTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own new database file.
		/// </summary>
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");

		/// <summary>
		/// Reads the stored goals until they meet the condition, for a few seconds at the most.
		/// </summary>
		List<Goal> Stored(Func<List<Goal>, bool> condition)
		{
			List<Goal> goals;
			// Rereads the whole table up to 51 times with 100 ms gaps, about five seconds in all.
			// It returns the last read even if the condition never held, so the assertion that
			// follows reports the failure.
			for (int i = 0; !condition(goals = new SQLiteDataSource(this.path).GetAll<Goal>().ToList()) && i < 50; i++)
			{
				Thread.Sleep(100);
			}

			return goals;
		}

		[Fact]
		public void OpensOnTodayAndRestartsOnTheSameGoals()
		{
			var page = new Host(this.path).Draw();
			// A new day shows three blank goals, all still in edit mode.
			Assert.Equal(DateTime.Today.ToLongDateString() + "\n1 [ ] edit: \n2 [ ] edit: \n3 [ ] edit: \n", page);
			// A second host on the same file draws the same page, and the store still holds three
			// goals, so reopening reuses the day's goals instead of adding more.
			Assert.Equal(page, new Host(this.path).Draw());
			Assert.Equal(3, this.Stored(goals => true).Count);
		}

		[Fact]
		public void WritesAGoalASecondAfterTyping()
		{
			var host = new Host(this.path);
			host.Do("type 1 Run 5k");
			// Waits for the delayed save to reach the file before the text is checked.
			Assert.Contains(this.Stored(goals => goals.Any(g => g.Text == "Run 5k")), g => g.Text == "Run 5k");
			Assert.Contains("1 [ ] Run 5k\n", host.Do("leave 1"));
			Assert.Contains("1 [ ] edit: Run 5k\n", host.Do("tap 1"));
			host.Do("type 2");
			// Leaving goal 2 with empty text keeps it in edit mode, unlike goal 1 above.
			Assert.Contains("2 [ ] edit: \n", host.Do("leave 2"));
		}

		[Fact]
		public void MarksAGoalDoneAndUndone()
		{
			var host = new Host(this.path);
			Assert.Contains("1 [x] edit: \n", host.Do("done 1"));
			Assert.Contains(this.Stored(goals => goals.Any(g => g.IsComplete)), g => g.IsComplete);
			host.Do("done 1");
			Assert.DoesNotContain(this.Stored(goals => !goals.Any(g => g.IsComplete)), g => g.IsComplete);
		}

		[Fact]
		public void StepsToTheNextAndPreviousDay()
		{
			var host = new Host(this.path);
			host.Do("type 1 Run 5k");
			this.Stored(goals => goals.Any(g => g.Text == "Run 5k"));
			Assert.Equal(DateTime.Today.AddDays(1).ToLongDateString() + "\n1 [ ] edit: \n2 [ ] edit: \n3 [ ] edit: \n", host.Do("next"));
			// The next day adds three goals of its own, so the store holds six.
			Assert.Equal(6, this.Stored(goals => true).Count);
			Assert.StartsWith(DateTime.Today.ToLongDateString() + "\n1 [ ] Run 5k\n", host.Do("prev"));
		}

		[Fact]
		public void GoalChangedIsRaisedOnceAfterABurstAndNotForAnUndoneEdit()
		{
			var viewModel = new GoalEntryViewModel(new Goal());
			int raised = 0;
			viewModel.GoalChanged += (sender, e) => raised++;
			viewModel.Text = "R";
			viewModel.Text = "Run";
			// 1.5 s outlasts the one-second delay, so the two quick edits must have raised
			// GoalChanged just once.
			Thread.Sleep(1500);
			Assert.Equal(1, raised);
			viewModel.IsDone = true;
			viewModel.IsDone = false;
			Thread.Sleep(1500);
			// IsDone set and reset within the delay raises nothing more.
			Assert.Equal(1, raised);
		}

		[Fact]
		public void GoingToTheCurrentDayTwiceRefreshesOnce()
		{
			var controller = new MainController(new GoalsManager(new GoalRepository(new SQLiteDataSource(this.path))));
			int refreshes = 0;
			controller.RefreshRequested += (sender, e) => refreshes++;
			controller.GoToCurrentDay();
			controller.GoToCurrentDay();
			Assert.Equal(1, refreshes);
		}

		[Fact]
		public void FindsADaysGoalsAtAnyTimeOfThatDay()
		{
			var source = new SQLiteDataSource(this.path);
			var manager = new GoalsManager(new GoalRepository(source));
			var goals = manager.GenerateGoalGroup(new DateTime(2026, 3, 1, 23, 59, 0));
			// A group generated at 23:59 is found again at 06:00 on the same day, with the same
			// ids in the same order.
			Assert.Equal(goals.Select(g => g.Id), manager.GetGoalGroup(new DateTime(2026, 3, 1, 6, 0, 0)).Select(g => g.Id));
			var read = source.GetAll<Goal>(g => true);
			source.Insert(new Goal { Id = "later" });
			// A GetAll result taken before the insert must not show the row inserted afterwards.
			Assert.DoesNotContain(read, g => g.Id == "later");
		}

		[Fact]
		public void CurrentDateIgnoresAStringThatIsNotADate()
		{
			var viewModel = new MainViewModel(new List<Goal>(), new DateTime(2026, 3, 1));
			viewModel.CurrentDate = "not a date";
			// An unparsable string leaves the date unchanged, while a long date string is taken.
			Assert.Equal(new DateTime(2026, 3, 1).ToLongDateString(), viewModel.CurrentDate);
			viewModel.CurrentDate = new DateTime(2026, 3, 2).ToLongDateString();
			Assert.Equal(new DateTime(2026, 3, 2).ToLongDateString(), viewModel.CurrentDate);
		}
	}
}
