// Stand-in for an Android phone: the text-mode device that runs the app here. It gives Xamarin.Forms its platform
// services (one main thread with its message loop, timers, an animation ticker, named sizes, Application.Properties
// kept in a file of the app's data folder), shows the app's pages, and takes one command a line:
// show, tap NAME, back, wait SECONDS, quit; while an alert is open, the line answers it with a button's text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
	public sealed class Phone : INavigation
	{
		private const double ScreenWidth = 540, ScreenHeight = 960;
		private readonly TextWriter output;
		private readonly MainLoop loop;
		private readonly List<Page> modalStack = new List<Page>();
		private readonly List<AlertArguments> alerts = new List<AlertArguments>();
		private Context context;

		public Phone(TextWriter output, string dataDirectory)
		{
			this.output = output;
			DataDirectory = dataDirectory;
			loop = new MainLoop(this);
			Current = this;
		}

		public static Phone Current { get; private set; }
		public string DataDirectory { get; }
		public Application Application { get; private set; }
		public Page Top => modalStack.LastOrDefault() ?? Application?.MainPage;

		// Starts the activity marked MainLauncher, as Android does when the app's icon is tapped.
		public void Launch(Assembly app)
		{
			var activity = app.GetTypes().Single(t => t.GetCustomAttribute<global::Android.App.ActivityAttribute>()?.MainLauncher == true);
			Invoke(() => ((global::Android.App.Activity)Activator.CreateInstance(activity)).Create(null));
		}

		// Runs code on the main thread, as the app's own code runs, and waits for it.
		public void Invoke(Action action) => loop.Send(_ => action(), null);

		public T Invoke<T>(Func<T> func)
		{
			var result = default(T);
			Invoke(() => { result = func(); });
			return result;
		}

		// One line of input; false once the phone has stopped.
		public bool Run(string line)
		{
			var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			var command = words.FirstOrDefault() ?? "";
			var argument = words.Length > 1 ? words[1].Trim() : "";
			if (alerts.Count > 0)
				Invoke(() => Answer(line.Trim()));
			else if (command == "show")
				Invoke(Print);
			else if (command == "tap")
				Invoke(() => Tap(argument));
			else if (command == "back")
				Invoke(Back);
			else if (command == "wait" && double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
				Thread.Sleep(TimeSpan.FromSeconds(seconds));
			else if (command == "quit")
				Quit();
			else if (command != "")
				Write("unknown command: " + line.Trim() + " (show, tap NAME, back, wait SECONDS, quit)");
			Invoke(() => { });
			return !loop.Stopped;
		}

		// The app goes to sleep (its properties are saved) and the phone stops.
		public void Quit()
		{
			if (loop.Stopped)
				return;
			Invoke(() =>
			{
				Application?.SendSleep();
				Top?.SendDisappearing();
				MessagingCenter.Unsubscribe<Page, AlertArguments>(this, "Xamarin.SendAlert");
			});
			loop.Stop();
		}

		internal void InitForms(Context activity)
		{
			context = activity;
			// Forces the en-US culture on every thread, where an Android app takes the phone's own
			// locale.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Device.PlatformServices = new PlatformServices(this, loop);
			Ticker.SetDefault(new PhoneTicker(loop));
			Device.Info = new PhoneInfo();
			Device.SetIdiom(TargetIdiom.Phone);
			DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStore(DataDirectory));
			DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, alert) =>
			{
				alerts.Add(alert);
				Write($"ALERT {alert.Title}: {alert.Message} " + string.Join(" ", Buttons(alert).Select(b => "[" + b + "]")));
			});
		}

		internal void Show(Application application)
		{
			Application = application;
			application.NavigationProxy.Inner = this;
			application.SendStart();
			Appear(application.MainPage);
		}

		internal void Write(string text)
		{
			lock (output)
				output.WriteLine(text);
		}

		private void Appear(Page page)
		{
			page.IsPlatformEnabled = true;
			var renderers = new List<IVisualElementRenderer>();
			foreach (var element in page.Descendants().OfType<VisualElement>())
			{
				if (Platform.GetRenderer(element) == null && Registrar.Registered.GetHandlerType(element.GetType()) != null)
					Platform.SetRenderer(element, Platform.CreateRendererWithContext(element, context));
				else
					element.IsPlatformEnabled = true;
				if (Platform.GetRenderer(element) is IVisualElementRenderer renderer)
					renderers.Add(renderer);
			}
			page.Layout(new Rectangle(0, 0, ScreenWidth, ScreenHeight));
			foreach (var renderer in renderers)
			{
				renderer.UpdateLayout();
				renderer.View.Draw(new global::Android.Graphics.Canvas());
			}
			page.SendAppearing();
		}

		private static IEnumerable<string> Buttons(AlertArguments alert) => new[] { alert.Accept, alert.Cancel }.Where(b => b != null);

		private void Answer(string button)
		{
			var alert = alerts.Last();
			if (!Buttons(alert).Contains(button))
			{
				Write("answer the alert with: " + string.Join(", ", Buttons(alert)));
				return;
			}
			alerts.Remove(alert);
			alert.SetResult(button == alert.Accept && alert.Cancel != null);
		}

		// Each element's name: the page's field that x:Name made for it, else a button's text.
		private static Dictionary<Element, string> Names(Page page)
		{
			var names = new Dictionary<Element, string>();
			foreach (var field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
				if (field.GetValue(page) is Element element && !names.ContainsKey(element))
					names[element] = field.Name;
			foreach (var button in page.Descendants().OfType<Button>())
				if (!names.ContainsKey(button) && !string.IsNullOrEmpty(button.Text))
					names[button] = button.Text;
			return names;
		}

		private static bool IsSeen(Element element)
		{
			for (var e = element; e != null; e = e.Parent)
				if (e is VisualElement v && (!v.IsVisible || v.Opacity <= 0))
					return false;
			return true;
		}

		private void Print()
		{
			var page = Top;
			var names = Names(page);
			Write($"-- {page.GetType().Name} --");
			foreach (var element in page.Descendants().OfType<VisualElement>().Where(IsSeen))
			{
				names.TryGetValue(element, out var name);
				var prefix = name == null ? "  " : name + ": ";
				switch (element)
				{
					case Label label when name != null || !string.IsNullOrEmpty(label.Text):
						Write(prefix + label.Text);
						break;
					case Button button:
						Write(prefix + "[" + button.Text + "]" + (button.IsEnabled ? "" : " [off]"));
						break;
					case ImageButton imageButton when name != null:
						Write(prefix + "[" + Describe(imageButton.Source) + "]" + (imageButton.IsEnabled ? "" : " [off]"));
						break;
					case Image image when name != null && image.Source != null:
						Write(prefix + Describe(image.Source));
						break;
				}
			}
		}

		// The file an image shows, or the embedded resource that ImageSource.FromResource reads.
		private static string Describe(ImageSource source)
		{
			switch (source)
			{
				case null:
					return "";
				case FileImageSource file:
					return file.File;
				case StreamImageSource stream:
					return FindString(stream.Stream?.Target, 4) ?? "(stream)";
				default:
					return source.ToString();
			}
		}

		private static string FindString(object closure, int depth)
		{
			if (closure == null || depth == 0)
				return null;
			foreach (var field in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var value = field.GetValue(closure);
				var found = value as string ?? FindString((value as Delegate)?.Target, depth - 1);
				if (found != null)
					return found;
			}
			return null;
		}

		private void Tap(string name)
		{
			var page = Top;
			var element = Names(page).Where(n => n.Value == name).Select(n => n.Key).OfType<VisualElement>().FirstOrDefault();
			if (element is IButtonController button)
			{
				if (!IsSeen(element))
					Write($"{name} can't be tapped: it is not visible");
				else if (!element.IsEnabled)
					Write($"{name} can't be tapped: it is disabled");
				else
					button.SendClicked();
			}
			else
				Write($"no button named {name} on {page.GetType().Name}");
		}

		private void Back()
		{
			if (Top.SendBackButtonPressed())
				return;
			if (modalStack.Count > 0)
				PopModalAsync();
			else
				Quit();
		}

		IReadOnlyList<Page> INavigation.ModalStack => modalStack;
		IReadOnlyList<Page> INavigation.NavigationStack => new Page[0];

		public Task PushModalAsync(Page page) => PushModalAsync(page, true);

		/// <summary>
		/// The animated flag is ignored and the returned task is already complete, where
		/// Xamarin.Forms on Android finishes it only after the page is shown, animated if asked.
		/// </summary>
		public Task PushModalAsync(Page page, bool animated)
		{
			var below = Top;
			modalStack.Add(page);
			below.SendDisappearing();
			Appear(page);
			return Task.CompletedTask;
		}

		public Task<Page> PopModalAsync() => PopModalAsync(true);

		/// <summary>
		/// The animated flag is ignored here too, and the task is complete as soon as the page is
		/// removed.
		/// </summary>
		public Task<Page> PopModalAsync(bool animated)
		{
			var page = modalStack.Last();
			modalStack.Remove(page);
			page.SendDisappearing();
			Top.SendAppearing();
			return Task.FromResult(page);
		}

		void INavigation.InsertPageBefore(Page page, Page before) => throw new NotSupportedException();
		Task<Page> INavigation.PopAsync() => throw new NotSupportedException();
		Task<Page> INavigation.PopAsync(bool animated) => throw new NotSupportedException();
		Task INavigation.PopToRootAsync() => throw new NotSupportedException();
		Task INavigation.PopToRootAsync(bool animated) => throw new NotSupportedException();
		Task INavigation.PushAsync(Page page) => throw new NotSupportedException();
		Task INavigation.PushAsync(Page page, bool animated) => throw new NotSupportedException();
		void INavigation.RemovePage(Page page) => throw new NotSupportedException();

		// The main thread and its message loop: all app code, timers and awaited continuations run here.
		private sealed class MainLoop : SynchronizationContext
		{
			private readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
			private readonly Thread thread;
			private readonly Phone phone;

			public MainLoop(Phone phone)
			{
				this.phone = phone;
				thread = new Thread(Run) { IsBackground = true, Name = "main" };
				thread.Start();
			}

			public bool Stopped => queue.IsAddingCompleted;
			public bool IsMainThread => Thread.CurrentThread == thread;

			public void Stop() => queue.CompleteAdding();

			public override void Post(SendOrPostCallback callback, object state)
			{
				if (!queue.IsAddingCompleted)
					queue.Add((callback, state));
			}

			public override void Send(SendOrPostCallback callback, object state)
			{
				if (IsMainThread)
				{
					callback(state);
					return;
				}
				if (Stopped)
					return;
				ExceptionDispatchInfo error = null;
				using (var done = new ManualResetEventSlim())
				{
					Post(_ =>
					{
						try
						{
							callback(state);
						}
						catch (Exception e)
						{
							error = ExceptionDispatchInfo.Capture(e);
						}
						finally
						{
							done.Set();
						}
					}, null);
					done.Wait();
				}
				error?.Throw();
			}

			public override SynchronizationContext CreateCopy() => this;

			private void Run()
			{
				SetSynchronizationContext(this);
				foreach (var (callback, state) in queue.GetConsumingEnumerable())
				{
					try
					{
						callback(state);
					}
					catch (Exception e)
					{
						// The exception is only written out and the loop goes on with the next
						// message, unlike Android, where an uncaught exception on the main thread
						// ends the app.
						phone.Write("the app crashed: " + e);
					}
				}
			}
		}

		private sealed class PlatformServices : IPlatformServices
		{
			private readonly Phone phone;
			private readonly MainLoop loop;

			public PlatformServices(Phone phone, MainLoop loop)
			{
				this.phone = phone;
				this.loop = loop;
			}

			public bool IsInvokeRequired => !loop.IsMainThread;
			/// <summary>
			/// Always Light whatever the device is set to, where Xamarin.Forms on Android reads the
			/// system's night mode.
			/// </summary>
			public OSAppTheme RequestedTheme => OSAppTheme.Light;
			public string RuntimePlatform => Device.Android;

			public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

			public Ticker CreateTicker() => new PhoneTicker(loop);

			public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

			public string GetHash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

			public string GetMD5Hash(string input) => GetHash(input);

			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
			{
				switch (size)
				{
					case NamedSize.Micro: return 10;
					case NamedSize.Small: return 14;
					case NamedSize.Medium: return 17;
					case NamedSize.Large: return 22;
					case NamedSize.Title: return 24;
					case NamedSize.Subtitle: return 16;
					case NamedSize.Caption: return 12;
					default: return 14;
				}
			}

			public Color GetNamedColor(string name) => Color.Default;

			/// <summary>
			/// Throws for every address, unlike Xamarin.Forms on Android, which downloads the
			/// stream over HTTP.
			/// </summary>
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("this phone has no web access");

			/// <summary>
			/// Throws, unlike Xamarin.Forms on Android, which gives the app its isolated storage.
			/// </summary>
			public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

			/// <summary>
			/// Only writes the address to the output, where Xamarin.Forms on Android starts an
			/// activity to view it.
			/// </summary>
			public void OpenUriAction(Uri uri) => phone.Write("open " + uri.OriginalString);

			public void StartTimer(TimeSpan interval, Func<bool> callback)
			{
				Timer timer = null;
				timer = new Timer(_ =>
				{
					if (loop.Stopped)
						timer.Dispose();
					loop.Post(__ =>
					{
						if (!callback())
							timer.Dispose();
					}, null);
				}, null, interval, interval);
			}

			public void QuitApplication() => phone.Quit();

			// A renderer measures its own view; an element without one takes a small fixed size (there is no text or image engine).
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
			{
				var renderer = Platform.GetRenderer(view);
				if (renderer == null)
					return new SizeRequest(new Size(40, 20));
				var density = renderer.View.Context.Resources.DisplayMetrics.Density;
				int Spec(double dp) => double.IsPositiveInfinity(dp)
					? global::Android.Views.MeasureSpec.MakeMeasureSpec(0, global::Android.Views.MeasureSpecMode.Unspecified)
					: global::Android.Views.MeasureSpec.MakeMeasureSpec((int)(dp * density), global::Android.Views.MeasureSpecMode.AtMost);
				var size = renderer.GetDesiredSize(Spec(widthConstraint), Spec(heightConstraint));
				return new SizeRequest(new Size(size.Request.Width / density, size.Request.Height / density));
			}
		}

		private sealed class PhoneTicker : Ticker
		{
			private readonly MainLoop loop;
			private Timer timer;

			public PhoneTicker(MainLoop loop)
			{
				this.loop = loop;
			}

			// Ticks while the phone runs; a stopped phone's ticker stops too.
			protected override void EnableTimer() => timer = new Timer(_ =>
			{
				if (loop.Stopped)
					timer.Dispose();
				loop.Post(__ => SendSignals(), null);
			}, null, 16, 16);

			protected override void DisableTimer() => timer?.Dispose();
		}

		private sealed class PhoneInfo : DeviceInfo
		{
			/// <summary>
			/// Fixed sizes for a 540 by 960 screen at scale 2, where Xamarin.Forms on Android reads
			/// the device's display metrics.
			/// </summary>
			public override Size PixelScreenSize => new Size(ScreenWidth * 2, ScreenHeight * 2);
			public override Size ScaledScreenSize => new Size(ScreenWidth, ScreenHeight);
			public override double ScalingFactor => 2;
		}

		private sealed class SystemResources : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		}

		// Application.Properties, kept in a file of the app's data folder and read back on the next start.
		private sealed class PropertiesStore : IDeserializer
		{
			private readonly string file;
			private readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

			public PropertiesStore(string dataDirectory)
			{
				file = Path.Combine(dataDirectory, "PropertyStore.forms");
			}

			public Task<IDictionary<string, object>> DeserializePropertiesAsync()
			{
				if (!File.Exists(file))
					return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
				using (var stream = File.OpenRead(file))
					return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)serializer.ReadObject(stream));
			}

			public Task SerializePropertiesAsync(IDictionary<string, object> properties)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				using (var stream = File.Create(file))
					serializer.WriteObject(stream, new Dictionary<string, object>(properties));
				return Task.CompletedTask;
			}
		}
	}
}
