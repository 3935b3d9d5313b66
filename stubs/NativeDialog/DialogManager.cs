// Stands in for the NativeDialog plugin's DialogManager: the phone's native dialogs. The open dialog is shown
// by the host (Current) and answered there (Answer); the callback runs on the next frame, as a native one does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager
{
	public class OpenDialog
	{
		public string Title, Message;
		public string[] Buttons;
		internal Action<bool> Callback;
	}

	// Dialogs stack as on the phone: the newest is on top and is answered first.
	static readonly List<OpenDialog> open = new List<OpenDialog>();

	public static readonly DialogManager Instance = new DialogManager();

	public static OpenDialog Current { get { return open.Count > 0 ? open[open.Count - 1] : null; } }

	string decide = "Yes", cancel = "No", close = "Close";

	public void SetLabel(string decide, string cancel, string close)
	{
		this.decide = decide;
		this.cancel = cancel;
		this.close = close;
	}

	public void ShowSelectDialog(string msg, Action<bool> callback) { Show(string.Empty, msg, new[] { decide, cancel }, callback); }

	public void ShowSubmitDialog(string msg, Action<bool> callback) { Show(string.Empty, msg, new[] { close }, callback); }

	public void ShowSubmitDialog(string title, string msg, Action<bool> callback) { Show(title, msg, new[] { close }, callback); }

	static void Show(string title, string msg, string[] buttons, Action<bool> callback)
	{
		Debug.Log("Dialog: " + title + " " + msg + " [" + string.Join("/", buttons) + "]");
		open.Add(new OpenDialog { Title = title, Message = msg, Buttons = buttons, Callback = callback });
	}

	// A one-button dialog's button is its yes.
	public static void Answer(bool yes)
	{
		var d = Current;
		if (d == null) return;
		open.Remove(d);
		bool result = yes || d.Buttons.Length == 1;
		Debug.Log("Dialog answered: " + (result ? d.Buttons[0] : d.Buttons[1]));
		Engine.Post(() => d.Callback(result));
	}
}
