/*
 * Builds the data chain and the goals page, rebinds the page to the controller's view model on
 * each refresh, then opens the current day.
 */
namespace DailyGoals
{
	using DailyGoalsLibrary;
	using Xamarin.Forms;

	public class App : Application
	{
		public App(string path)
		{
			var controller = new MainController(new GoalsManager(new GoalRepository(new SQLiteDataSource(path))));
			var page = new GoalsPage();
			this.MainPage = page;
			controller.RefreshRequested += (sender, e) =>
			{
				page.BindingContext = controller.ViewModel;
			};
			controller.GoToCurrentDay();
		}
	}
}
