// Plays the engine's part: builds the scene that the editor would hold, runs frames, and hands the
// commands typed on standard input to the scripts, as a button's onClick or the native plugin's message does.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program stays uncommented at its declaration because the file's first line of code is a using
/// directive without a number.
/// </summary>
public static class Program
{
	/// <summary>
	/// One frame runs before any input so every script's Start has run. After that, lines are read
	/// until input ends or Application.Quit sets Engine.quit.
	/// </summary>
	public static void Main ()
	{
		BuildScene ();
		Engine.Frame ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			try {
				Command (line);
			} catch (Exception e) {
				// A failing command prints its message and the loop goes on. Call invokes with
				// DoNotWrapExceptions, so the message is the script's own.
				Console.WriteLine ("Error: " + e.Message);
			}
		}
	}

	public static void BuildScene ()
	{
		// Reset marks the previous scene's objects destroyed, so old references compare equal to
		// null. It also clears coroutines, invokes and the clock.
		Engine.Reset ();
		// AddComponent runs each script's Awake at once, so every static Instance is set before
		// the first frame calls any Start.
		Add<AdmobHandler> ();
		Add<UnityVideoHandler> ();
		Add<VungleAdsHandler> ();
		Add<CaltaVoLibHandler> ();
		Add<FacebookHandler> ();
		Add<PlayGameServicesHandler> ();
		Add<Purchaser> ();
		GameObject moreGameButton = new GameObject ("MoreGameButton");
		moreGameButton.SetActive (false);
		Add<MoreGamesPopupHandler> ().MoreGameButton = moreGameButton;
		Add<AdsManager> ();
		Add<BtnAct_AdsRelated> ();
		Add<TrainSelectionHandler> ().selectedTrain = 2;
		Add<GamePlayManager> ();
		Add<MenuPageHandler> ().signInText = new GameObject ("SignInText").AddComponent<Text> ();
		FreeCoinsManager freeCoins = Add<FreeCoinsManager> ();
		freeCoins.Btn_Like = new GameObject ("Btn_Like");
		freeCoins.Btn_Sub = new GameObject ("Btn_Sub");
		freeCoins.Btn_Follow = new GameObject ("Btn_Follow");
		freeCoins.Btn_Download = new GameObject ("Btn_Download");
		StoreBtn_Price prices = Add<StoreBtn_Price> ();
		prices.AdValue = 3;
		// Range(3, 5) yields 3 through 7, giving five labels named Price3 to Price7.
		prices.InAppTexts = Enumerable.Range (3, 5).Select (i => new GameObject ("Price" + i).AddComponent<Text> ()).ToArray ();
		Dinos_Controller dino = new GameObject ("Dino").AddComponent<Dinos_Controller> ();
		dino.gameObject.AddComponent<Animator> ();
		dino.Target = new GameObject ("Target");
		dino.Target.transform.position = new Vector3 (0, 0, 4);
		dino.Endpoint = new GameObject ("Endpoint");
		dino.Endpoint.transform.position = new Vector3 (4, 0, 4);
		dino.mf_WalkSpeed = 2;
		dino.mf_RunSpeed = 4;
		dino.mf_StartDelay = 1;
		dino.mf_WaitTime = 3;
		dino.Animspeed_Walk = 1;
		dino.Animspeed_Run = 1.5f;
	}

	/// <summary>
	/// Each object is named after its script type, which is how Engine.Find and commands such as
	/// "AdsManager AddCoins 100" reach it.
	/// </summary>
	static T Add<T> () where T : Component, new()
	{
		return new GameObject (typeof (T).Name).AddComponent<T> ();
	}

	public static void Command (string line)
	{
		// Empty entries are dropped, so an empty argument has to be typed as two quote marks (see
		// Convert).
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words [0] == "wait") {
			// The frame count is seconds over the fixed 0.02 s step, rounded: wait 1 runs 50
			// frames and wait 61 runs 3050.
			Engine.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
			return;
		}
		if (words.Length == 1 && words [0] == "prefs") {
			foreach (var pref in PlayerPrefs.saved) {
				Console.WriteLine (pref.Key + " = " + pref.Value);
			}
		} else if (words.Length == 2 && words [0] == "show") {
			Show (Find (words [1]));
		} else if (words.Length > 1) {
			// Words after the method name become its arguments. A lone word other than prefs does
			// nothing but still gets a frame.
			Call (Find (words [0]), words [1], words.Skip (2).ToArray ());
		}
		// A frame after each command lets Start run for new scripts and moves due coroutines and
		// invokes on.
		Engine.Frame ();
	}

	static GameObject Find (string name)
	{
		return Engine.Find (name) ?? throw new ArgumentException ("no object named " + name);
	}

	static void Call (GameObject target, string method, string[] args)
	{
		bool called = false;
		// The list is copied so a called method may add components. Every component with a
		// matching method is called, not just the first.
		foreach (Component component in target.components.ToArray ()) {
			// A candidate needs at least its required parameters and at most all of them. Among
			// several, the one with the fewest parameters wins, and missing trailing arguments
			// take their defaults.
			MethodInfo m = component.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where (i => i.Name == method && args.Length <= i.GetParameters ().Length && args.Length >= i.GetParameters ().Count (p => !p.IsOptional))
				.OrderBy (i => i.GetParameters ().Length).FirstOrDefault ();
			if (m != null) {
				object[] values = m.GetParameters ().Select ((p, i) => i < args.Length ? Convert (args [i], p.ParameterType) : p.DefaultValue).ToArray ();
				m.Invoke (component, BindingFlags.DoNotWrapExceptions, null, values, null);
				called = true;
			}
		}
		if (!called) {
			throw new ArgumentException ("no method " + method + " with " + args.Length + " arguments on " + target.name);
		}
	}

	static object Convert (string arg, Type type)
	{
		// Two quote characters stand for an empty string, which the space split can't produce.
		if (arg == "\"\"") {
			return string.Empty;
		}
		// Enums parse ignoring case, so "ingame" gives ReachedPage.InGame. Other types use
		// invariant culture, so decimals need a dot.
		return type.IsEnum ? Enum.Parse (type, arg, true) : System.Convert.ChangeType (arg, type, CultureInfo.InvariantCulture);
	}

	static void Show (GameObject target)
	{
		Console.WriteLine (target.name + (target.activeSelf ? " (active)" : " (inactive)"));
		foreach (Component component in target.components) {
			foreach (FieldInfo field in component.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				object value = field.GetValue (component);
				// Strings are enumerable too, so they are excluded to print whole rather than as a
				// list of chars.
				if (value is IEnumerable list && !(value is string)) {
					value = "[" + string.Join (", ", list.Cast<object> ()) + "]";
				}
				Console.WriteLine ("  " + component.GetType ().Name + "." + field.Name + " = " + value);
			}
		}
	}
}
