/*
 * Tracks the displayed day and builds a new MainViewModel for it. Goals are loaded for that date,
 * and a new group is generated when none exist. Changes that bubble up as GoalChanged are saved
 * through GoalsManager. The previous-day and next-day commands move the date by one day and ask
 * for a refresh.
 */
namespace DailyGoalsLibrary
{
	using Xamarin.Forms;
	using System;
	using System.Collections.Generic;

	public class MainController : BaseController
	{
		GoalsManager goalsManager;
		List<Goal> goals;
		DateTime currentDate;

		public MainController(GoalsManager goalsManager)
		{
			this.goalsManager = goalsManager;
		}

		public MainViewModel ViewModel { get; set; }

		public void GoToCurrentDay()
		{
			// currentDate starts at DateTime's default value, so the first call always builds the
			// view model; later calls on the same day do nothing.
			if (this.currentDate != DateTime.Today)
			{
				this.currentDate = DateTime.Today;
				this.SetupViewModel();
				this.RaiseRefreshRequested();
			}
		}

		private void GoToNextDay()
		{
			this.currentDate += TimeSpan.FromDays(1);
			this.SetupViewModel();
			this.RaiseRefreshRequested();
		}

		private void GoToPreviousDay()
		{
			this.currentDate -= TimeSpan.FromDays(1);
			this.SetupViewModel();
			this.RaiseRefreshRequested();
		}

		void SetupViewModel()
		{
			this.goals = this.goalsManager.GetGoalGroup(this.currentDate);
			if (this.goals.Count == 0)
			{
				this.goals = this.goalsManager.GenerateGoalGroup(this.currentDate);
			}

			this.ViewModel = new MainViewModel(this.goals, this.currentDate);
			// Each rebuild wires its own handler, so edits on any displayed day reach UpdateGoal.
			this.ViewModel.GoalChanged += (sender, e) =>
			{
				this.goalsManager.UpdateGoal(e.Data);
			};
			this.ViewModel.PreviousDay = new Command(this.GoToPreviousDay);
			this.ViewModel.NextDay = new Command(this.GoToNextDay);
		}
	}
}
