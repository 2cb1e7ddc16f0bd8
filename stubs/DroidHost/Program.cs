// Stand-in for the Android host (Xamarin.Android and the Xamarin.Forms platform), which can't run here:
// it starts the app, draws the page as text and passes on taps and typing read from standard input.
namespace DroidHost
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Text;
	using System.Threading;
	using DailyGoals;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;

	public class Host
	{
		const string Usage = "commands: prev, next, type N [TEXT], leave N, tap N, done N\n";

		App app;

		public Host(string path)
		{
			var services = new PlatformServices();
			Device.PlatformServices = services;
			DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
			this.app = new App(path);
		}

		Layout<View> Root
		{
			get { return (Layout<View>)((ContentPage)this.app.MainPage).Content; }
		}

		IList<View> Goals
		{
			get { return ((Layout<View>)this.Root.Children[3]).Children; }
		}

		public static void Main(string[] args)
		{
			var host = new Host(args.Length > 0 ? args[0] : "goals.db3");
			Console.Write(host.Draw());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.Write(host.Do(line));
			}

			// Waits out the one-second save delay, so the last edit is saved.
			Thread.Sleep(1500);
		}

		public string Draw()
		{
			var text = new StringBuilder(((Label)this.Root.Children[1]).Text + "\n");
			var goals = this.Goals;
			for (int i = 0; i < goals.Count; i++)
			{
				var view = (GoalEntryView)goals[i];
				var entry = view.FindByName<Entry>("entry");
				var done = view.Children.OfType<CheckBox>().Single().IsChecked ? "x" : " ";
				text.AppendFormat("{0} [{1}] {2}\n", i + 1, done, entry.IsVisible ? "edit: " + entry.Text : view.FindByName<Label>("label").Text);
			}

			return text.ToString();
		}

		public string Do(string line)
		{
			var words = line.Split(new[] { ' ' }, 3);
			var goals = this.Goals;
			int number;
			if (words[0] == "prev" || words[0] == "next")
			{
				((Button)this.Root.Children[words[0] == "prev" ? 0 : 2]).SendClicked();
				return this.Draw();
			}

			if (words.Length < 2 || !int.TryParse(words[1], out number) || number < 1 || number > goals.Count)
			{
				return Usage;
			}

			var view = (GoalEntryView)goals[number - 1];
			var entry = view.FindByName<Entry>("entry");
			var label = view.FindByName<Label>("label");
			// As the entry's renderer does, a focus request focuses it.
			entry.FocusChangeRequested -= HandleFocusChangeRequested;
			entry.FocusChangeRequested += HandleFocusChangeRequested;
			switch (words[0])
			{
				case "type":
					entry.Focus();
					entry.Text = words.Length > 2 ? words[2] : string.Empty;
					break;
				case "leave":
					entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
					break;
				case "tap":
					foreach (var tap in label.GestureRecognizers.OfType<TapGestureRecognizer>())
					{
						tap.SendTapped(label);
					}
					break;
				case "done":
					view.Children.OfType<Button>().Single().SendClicked();
					break;
				default:
					return Usage;
			}

			return this.Draw();
		}

		static void HandleFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
		{
			((VisualElement)sender).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus);
			e.Result = true;
		}
	}

	/// <summary>
	/// The platform services that Xamarin.Forms asks of the host; members the app never reaches throw.
	/// </summary>
	class PlatformServices : IPlatformServices, ISystemResourcesProvider
	{
		/// <summary>
		/// Always false here, whereas the Android platform reports whether the caller is off the
		/// main thread.
		/// </summary>
		public bool IsInvokeRequired => false;
		/// <summary>
		/// Fixed at Light in this stub, whereas the Android platform reports the device's current
		/// light or dark setting.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;
		public string RuntimePlatform => throw new NotSupportedException();
		public void BeginInvokeOnMainThread(Action action) => throw new NotSupportedException();
		public Ticker CreateTicker() => throw new NotSupportedException();
		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
		public string GetHash(string input) => throw new NotSupportedException();
		public string GetMD5Hash(string input) => throw new NotSupportedException();
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
		public Color GetNamedColor(string name) => throw new NotSupportedException();
		public System.Threading.Tasks.Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
		public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
		public void OpenUriAction(Uri uri) => throw new NotSupportedException();
		public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
		public void QuitApplication() => throw new NotSupportedException();
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}
}
