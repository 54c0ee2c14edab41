// Stand-in for the 2D Toolkit add-on's text mesh and UI controls (only the members this game calls): they hold
// their values; the example types into them and clicks them.
using System.Collections.Generic;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;
}

public class tk2dUITextInput : MonoBehaviour {
	public string Text = string.Empty;
}

/// <summary>A click flips IsOn and sends the named method, with the button, to the target.</summary>
public class tk2dUIToggleButton : MonoBehaviour {
	public bool IsOn;
	public GameObject sendMessageTarget;
	public string SendMessageOnToggleMethodName = string.Empty;
}

public class tk2dUIScrollbar : MonoBehaviour {
	public float Value;
}

/// <summary>The selected item is held as its text, as the game reads it.</summary>
public class tk2dUIDropDownMenu : MonoBehaviour {
	public List<string> ItemList = new List<string>();
	public string SelectedItem;
	public void UpdateList() {
		if (SelectedItem == null && ItemList.Count > 0) SelectedItem = ItemList[0];
	}
}
