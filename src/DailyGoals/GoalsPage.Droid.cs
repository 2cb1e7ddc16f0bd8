/*
 * Builds the Android goals screen from XAML: whenever the binding context of goalEntriesLayout
 * changes, GoalsPage clears the layout and adds one GoalEntryView per item in that context. Each
 * GoalEntryView, once bound to a GoalEntryViewModel, shows its label when the goal already has
 * text and its entry otherwise. Tapping the label switches to the entry and focuses it, and
 * leaving the entry with non-empty text switches back to the label.
 */
namespace DailyGoals
{
	using Android.App;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	public class GoalsPage : ContentPage
	{
		StackLayout goalEntriesLayout;

		public GoalsPage()
		{
			this.InitializeComponent();
			// InitializeComponent must run first, or goalEntriesLayout is still null when the
			// handler is attached.
			this.goalEntriesLayout.BindingContextChanged += this.HandleViewModelChanged;
		}

		void HandleViewModelChanged(object sender, System.EventArgs e)
		{
			this.goalEntriesLayout.Children.Clear();
			// A context that is not a collection, or is null, leaves the layout empty.
			var viewModels = this.goalEntriesLayout.BindingContext as System.Collections.IEnumerable;
			if (viewModels != null)
			{
				foreach (var viewModel in viewModels)
				{
					var view = new GoalEntryView();
					view.BindingContext = viewModel;
					this.goalEntriesLayout.Children.Add(view);
				}
			}
		}

		void InitializeComponent()
		{
			this.LoadFromXaml(typeof(GoalsPage));
			this.goalEntriesLayout = this.FindByName<StackLayout>("goalEntriesLayout");
		}
	}

	public class GoalEntryView : StackLayout
	{
		Entry entry;
		Label label;

		public GoalEntryView()
		{
			this.InitializeComponent();
			this.BindingContextChanged += this.HandleContextChanged;
		}

		void HandleContextChanged(object sender, System.EventArgs e)
		{
			var viewModel = this.BindingContext as DailyGoalsLibrary.GoalEntryViewModel;
			if (viewModel != null)
			{
				// Unsubscribing here means the visibility choice and the tap and unfocus handlers
				// are attached once, even if the context changes again.
				this.BindingContextChanged -= this.HandleContextChanged;
				if (viewModel.Text != null && viewModel.Text.Length > 0)
				{
					this.label.IsVisible = true;
				}
				else
				{
					this.entry.IsVisible = true;
				}

				var tap = new TapGestureRecognizer();
				tap.Tapped += this.HandleLabelTapped;
				this.label.GestureRecognizers.Add(tap);
				this.entry.Unfocused += this.HandleEntryUnfocused;
			}
		}

		void HandleLabelTapped(object sender, System.EventArgs e)
		{
			this.label.IsVisible = false;
			this.entry.IsVisible = true;
			this.entry.Focus();
			var text = this.entry.Text;
			this.entry.Text = string.Empty;
			this.entry.Text = text;
		}

		void HandleEntryUnfocused(object sender, FocusEventArgs e)
		{
			// With empty text the entry stays visible, so a blank goal is never shown as an empty
			// label.
			if (!string.IsNullOrEmpty(this.entry.Text))
			{
				this.label.IsVisible = true;
				this.entry.IsVisible = false;
			}
		}

		void InitializeComponent()
		{
			this.LoadFromXaml(typeof(GoalEntryView));
			this.entry = this.FindByName<Entry>("entry");
			this.label = this.FindByName<Label>("label");
		}
	}
}
