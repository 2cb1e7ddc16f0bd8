/*
 * Presents a day's goals as GoalEntryViewModels, together with the date as text and the
 * day-navigation commands. It subscribes to every entry's GoalChanged and raises it again with
 * itself as sender, so listeners need a single subscription. EventArgs<T> carries that one goal.
 */
namespace DailyGoalsLibrary
{
	using System.Collections.Generic;
	using System.Windows.Input;
	using System;

	public class MainViewModel : BaseViewModel
	{
		DateTime currentDate;
		List<GoalEntryViewModel> goalEntries;
		public event EventHandler<EventArgs<Goal>> GoalChanged;

		public MainViewModel(List<Goal> goals, DateTime currentDate)
		{
			this.goalEntries = new List<GoalEntryViewModel>();
			// Entries keep the order of the given goals.
			foreach (var goal in goals)
			{
				var vm = new GoalEntryViewModel(goal);
				vm.GoalChanged += this.HandleGoalChanged;
				this.goalEntries.Add(vm);
			}
			this.currentDate = currentDate;
		}

		public string CurrentDate
		{
			get
			{
				return this.currentDate.ToLongDateString();
			}
			set
			{
				DateTime parsedDate;
				// A value equal to the current long date, or one that fails to parse, is ignored
				// without notification.
				if (this.currentDate.ToLongDateString() != value && DateTime.TryParse(value, out parsedDate))
				{
					this.currentDate = parsedDate;
					this.RaisePropertyChanged("CurrentDate");
				}
			}
		}

		public List<GoalEntryViewModel> GoalEntries
		{
			get
			{
				return this.goalEntries;
			}
			set
			{
				if (this.goalEntries != value)
				{
					this.goalEntries = value;
					this.RaisePropertyChanged("GoalEntries");
				}
			}
		}

		public ICommand PreviousDay { get; set; }
		public ICommand NextDay { get; set; }

		void HandleGoalChanged(object sender, EventArgs<Goal> e)
		{
			if (this.GoalChanged != null)
			{
				this.GoalChanged(this, e);
			}
		}
	}

	public class EventArgs<T> : System.EventArgs
	{
		public T Data { get; set; }
	}
}
