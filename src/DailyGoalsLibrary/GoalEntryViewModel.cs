/*
 * Wraps one Goal for binding and writes Text and IsDone straight into it. Each property change
 * restarts a timer, so GoalChanged fires only after a second passes with no further changes. It
 * fires only when text or completion differs from a snapshot, which is then refreshed. The timer
 * callback runs on a thread-pool thread.
 */
namespace DailyGoalsLibrary
{
	using System.Windows.Input;
	using Xamarin.Forms;
	using System.Threading;

	public class GoalEntryViewModel : BaseViewModel
	{
		Timer changeTimer;
		Goal goal;
		Goal previousGoal;
		public event System.EventHandler<EventArgs<Goal>> GoalChanged;

		public GoalEntryViewModel(Goal goal)
		{
			this.changeTimer = new Timer((state) =>
			{
				this.RaiseGoalChanged();
			});
			this.goal = goal;
			// Only Text and IsComplete are copied, as these are the two fields RaiseGoalChanged
			// compares.
			this.previousGoal = new Goal { Text = goal.Text, IsComplete = goal.IsComplete };
			this.Done = new Command(() =>
			{
				// Going through the IsDone setter makes a toggle raise notification and restart
				// the timer.
				this.IsDone = !goal.IsComplete;
			});
		}

		public ICommand Done { get; set; }

		public string Text
		{
			get
			{
				return this.goal.Text;
			}
			set
			{
				if (this.goal.Text != value)
				{
					this.goal.Text = value;
					this.RaisePropertyChanged("Text");
				}
			}
		}

		public bool IsDone
		{
			get
			{
				return this.goal.IsComplete;
			}
			set
			{
				if (this.goal.IsComplete != value)
				{
					this.goal.IsComplete = value;
					this.RaisePropertyChanged("IsDone");
				}
			}
		}

		protected override void RaisePropertyChanged(string name)
		{
			base.RaisePropertyChanged(name);
			// A due time of 1000 ms and a period of 0 run the callback once; every new change
			// pushes it back.
			this.changeTimer.Change(1000, 0);
		}

		void RaiseGoalChanged()
		{
			if (this.goal.Text != this.previousGoal.Text || this.goal.IsComplete != this.previousGoal.IsComplete)
			{
				this.previousGoal.Text = this.goal.Text;
				this.previousGoal.IsComplete = this.goal.IsComplete;
				if (this.GoalChanged != null)
				{
					this.GoalChanged(this, new EventArgs<Goal> { Data = this.goal });
				}
			}
		}
	}
}
